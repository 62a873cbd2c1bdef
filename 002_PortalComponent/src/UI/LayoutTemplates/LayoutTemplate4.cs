/*
 * Builds the HTML frame of one portal page layout, and the CSS that styles it, as plain strings. A
 * caller builds the template with the active Menu, URLs, logo, banner and texture-upload data. It
 * appends RenderPageOpen before the page's own content and RenderPageClose after it. The first
 * leaves the outer WorkPlace table, the content cell, the inner content table and a knowledge-area
 * cell open, and the second closes them in reverse. Both methods read site options through
 * CommonHelper.GetOption and the hide flags on Menu.ActivePageMenu, and both build a
 * UIHelper.WorkPlacePadding from the same option so their rows have matching column counts. The
 * static RenderCss emits the td and table class rules whose names that markup uses.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.WebControls;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.LayoutTemplates
{
    #region LayoutTemplate4
    
    /// <summary>
    /// Holds the inputs for one page render in fields set by a constructor or by the properties;
    /// the render methods only read them. Menu must be assigned before any render method runs,
    /// because every one of them dereferences it without a null check, and the two parameterised
    /// constructors already read pMenu.ActivePageMenuName while running.
    /// </summary>
    public class LayoutTemplate4 : PortalComponentBase
    {
        /// <summary>
        /// Source of the active page and main menu, of the user's rights (UserAdmin,
        /// UserAdminEditor, UserName) and of every menu fragment written into the page: system
        /// menu, main menu, breadcrumb and the side bar panels. Stays null after the parameterless
        /// constructor until the Menu property is set.
        /// </summary>
        private Menu.Menu mMenu = null;
        public Menu.Menu Menu
        {
            get { return mMenu; }
            set { mMenu = value; }
        }
        private string mWholeUrl = "";
        public string WholeUrl
        {
            get { return mWholeUrl; }
            set { mWholeUrl = value; }
        }
        /// <summary>
        /// Client image path handed to KnowledgeUI and KnowledgeReference during rendering; the
        /// static RenderCss does not see this field and takes its own path argument instead.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        /// <summary>
        /// When true the page is laid out without the side bar. Every test in this class pairs it
        /// with ActivePageMenu.PageMenuHide as !a &amp;&amp; !b, so either flag being true removes
        /// the side bar column and switches the content cell to its WithoutSideBar class.
        /// </summary>
        private bool mPageMenuHide = false;
        public bool PageMenuHide
        {
            get { return mPageMenuHide; }
            set { mPageMenuHide = value; }
        }
        private bool mPrintFriendly = false;
        public bool PrintFriendly
        {
            get { return mPrintFriendly; }
            set { mPrintFriendly = value; }
        }
        /// <summary>
        /// Extra gate for the FastTag side bar panel: RenderSideBar shows tags only when this is
        /// true and the FastTagHidden option is "false". Only the first constructor sets it, so it
        /// stays false after the second one.
        /// </summary>
        private bool mFastTag = false;
        public bool FastTag
        {
            get { return mFastTag; }
            set { mFastTag = value; }
        }
        /// <summary>
        /// Markup placed verbatim as the inner HTML of the logo link in the default header; it is
        /// ignored when LogoCustomizedContent is set, because that content replaces the whole
        /// default logo table.
        /// </summary>
        private string mLogo = "";
        public string Logo
        {
            get { return mLogo; }
            set { mLogo = value; }
        }
        /// <summary>
        /// Banner markup written after the admin texture UI inside a BannerContainerCenter cell,
        /// either in the full-width banner row of RenderPageOpen or, when BannerPosition is "2", at
        /// the top of the knowledge area.
        /// </summary>
        private string mBanner = "";
        public string Banner
        {
            get { return mBanner; }
            set { mBanner = value; }
        }
        private string mCopyrightIcon = "";
        public string CopyrightIcon
        {
            get { return mCopyrightIcon; }
            set { mCopyrightIcon = value; }
        }
        /// <summary>
        /// Page bar content that RenderPageClose writes after the admin texture UI in whichever
        /// page bar cell it chooses; only the second constructor sets it.
        /// </summary>
        private string mPageBar = "";
        public string PageBar
        {
            get { return mPageBar; }
            set { mPageBar = value; }
        }
        /// <summary>
        /// Lookup of admin-only strings keyed by a container name plus "Action" or "UI". The Action
        /// value is placed inside a td's opening tag, where it reads as attributes, and the UI
        /// value becomes the first content of that cell. Entries are read only when Menu.UserAdmin
        /// is 1 and ShowFreeTextureElementUploads is "true"; otherwise the render methods never
        /// touch this table.
        /// </summary>
        private PortalHashTable mTextureElementUploads = new PortalHashTable();
        public PortalHashTable TextureElementUploads
        {
            get { return mTextureElementUploads; }
            set { mTextureElementUploads = value; }
        }

        #region LayoutTemplate4()

        /// <summary>
        /// Leaves Menu null and every string empty, and does not derive PageMenuHide from the
        /// active page the way the other constructors do; Menu has to be set through its property
        /// before any render method is called.
        /// </summary>
        public LayoutTemplate4() { }
        
        #endregion

        #region LayoutTemplate4(...)

        public LayoutTemplate4(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, bool pPrintFriendly, bool pFastTag, string pLogo, string pBanner, PortalHashTable pTextureElementUploads)
        {
            UserName = pUserName;
            mMenu = pMenu;
            BaseUrl = pBaseUrl;
            mWholeUrl = pWholeUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            mFastTag = pFastTag;
            mLogo = pLogo;
            mBanner = pBanner;
            mTextureElementUploads = pTextureElementUploads;
            // Seven system pages always render without the side bar, whatever their own
            // PageMenuHide flag says. The test compares the active page name with each enum
            // member's name string, so it is an exact, case-sensitive match. Example: an active
            // page named System_Search sets mPageMenuHide, and RenderPageOpen then emits
            // ContentContainerCenterWithoutSideBar and the KnowledgeAreaWithPageMenuHidden cell.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
                mPageMenuHide = true;
        }
        
        #endregion

        #region LayoutTemplate4(...)

        public LayoutTemplate4(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pClientImagesLogicalPath, bool pPrintFriendly, string pCopyrightIcon, string pPageBar, PortalHashTable pTextureElementUploads)
        {
            UserName = pUserName;
            mMenu = pMenu;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            mCopyrightIcon = pCopyrightIcon;
            mPageBar = pPageBar;
            mTextureElementUploads = pTextureElementUploads;
            // The same seven-page rule as the other constructor; both lists have to change
            // together when a system page is added, or the two ways of building the template will
            // disagree about the side bar.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString()
                || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
                mPageMenuHide = true;
        }
        
        #endregion

        #region RenderPageOpen()

        /// <summary>
        /// Emits everything from the body tag down to the start of the page's own content: top
        /// margin, top border, logo and system menu row, strip under the logo, the main menu and
        /// banner groups in LayoutOrder, then the content row. It returns with the WorkPlace table,
        /// the content cell, the inner content table, its first row and a knowledge-area cell still
        /// open. RenderPageClose must be appended after the content, with the same options and
        /// padding in force, to close them.
        /// </summary>
        public string RenderPageOpen()
        {
            StringBuilder Contribution = new StringBuilder("");

            // Padding decision shared by every row. Without padding each WorkPlace row has three
            // cells (left, center, right). With padding it has five, adding CenterPaddingLeft and
            // CenterPaddingRight around the center. RenderPageClose rebuilds this object from the
            // same option, so the option must not change between the two calls or the closing rows
            // will not line up with the opening ones.
            UIHelper.WorkPlacePadding wpp = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));

            // The outer WorkPlace table opened here is closed only at the end of RenderPageClose;
            // every row between them has to keep the three- or five-column layout.
            Contribution.Append("<body class='NormalPage'>\n\n");
            Contribution.Append("<table class='WorkPlaceShadow' id='WorkPlace' cellspacing='0' cellpadding='0' border='0'>\n");
            // The top margin row carries a Separator image inside a SolidPage table in its center
            // cell. The padded form repeats the image in each padding cell as img.SolidPaddingLeft
            // and img.SolidPaddingRight, which RenderCss sizes to 1px high and to the padding
            // widths.
            if (!wpp.NeedPadding)
            {
                //Beginning of top margin
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='TopMarginContainerLeft'></td>\n");
                // BaseUrl is placed directly before "Images/", so it has to end with a path
                // separator; for example "/portal/" gives "/portal/Images/Separator.gif".
                Contribution.AppendFormat("<td class='TopMarginContainerCenter' id='TopMarginContainer'><table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table></td>\n", BaseUrl);
                Contribution.Append("<td class='TopMarginContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            else
            {
                //Beginning of top margin
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='TopMarginContainerLeft'></td>\n");
                Contribution.AppendFormat("<td class='TopMarginContainerCenterPaddingLeft'><img class='SolidPaddingLeft' src='{0}Images/Separator.gif'/></td>\n", BaseUrl);
                Contribution.AppendFormat("<td class='TopMarginContainerCenter' id='TopMarginContainer'><table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table></td>\n", BaseUrl);
                Contribution.AppendFormat("<td class='TopMarginContainerCenterPaddingRight'><img class='SolidPaddingRight' src='{0}Images/Separator.gif'/></td>\n", BaseUrl);
                Contribution.Append("<td class='TopMarginContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            // Without padding, the top border center is a nested two-cell table, so the left and
            // right corner images (TopBorderContainerCenterLeft and ...Right in RenderCss) sit at
            // either end of the workplace width. With padding the corner images move into the two
            // padding cells and the center becomes a plain filled cell.
            if (!wpp.NeedPadding)
            {
                //Beginning of top border
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='TopBorderContainerLeft'></td>\n");
                // The &nbsp; keeps each corner cell from collapsing. RenderCss gives these cells a
                // 4px font size and line height, matching the 4px height it sets on
                // TopBorderContainerLeft for the unpadded layout.
                Contribution.Append("<td><table width='100%' height='100%' border='0' cellspacing='0' cellpadding='0'><tr><td class='TopBorderContainerCenterLeft'>&nbsp;</td><td class='TopBorderContainerCenterRight'>&nbsp;</td></tr></table></td>\n");
                Contribution.Append("<td class='TopBorderContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            else
            {
                //Beginning of top border
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='TopBorderContainerLeft'></td>\n");
                Contribution.Append("<td class='TopBorderContainerCenterPaddingLeft'></td>\n");
                Contribution.Append("<td class='TopBorderContainerCenter'></td>\n");
                Contribution.Append("<td class='TopBorderContainerCenterPaddingRight'></td>\n");
                Contribution.Append("<td class='TopBorderContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            // The whole logo and system menu row is skipped when the active page hides its logo;
            // the strip under the logo further down is skipped for the same flag, so a hidden logo
            // never leaves an orphan strip.
            if (!mMenu.ActivePageMenu.LogoHide)
            {
                //Begining of Logo
                string LogoSystemMenuContainerCenterAction = "";
                string LogoSystemMenuContainerCenterUI = "";
                // Admin texture hook. The Action and UI strings are fetched only when
                // Menu.UserAdmin is exactly 1 and the option trims and lower-cases to "true";
                // otherwise both stay empty and the formatted td tag gets an empty attribute slot
                // and no extra content. The same pattern repeats for every container below, with
                // keys named after the container.
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    LogoSystemMenuContainerCenterAction = (string)TextureElementUploads["LogoSystemMenuContainerCenterAction"];
                    LogoSystemMenuContainerCenterUI = (string)TextureElementUploads["LogoSystemMenuContainerCenterUI"];
                }
                if (!wpp.NeedPadding)
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerLeft' id='LogoSystemMenuContainerLeft'></td>\n");
                    // The center td is left open here. Its content, custom or default, follows,
                    // and the cell is closed after the Ending of Logo marker. The {0} slot sits
                    // inside the tag, so the Action text reads as attributes of this cell.
                    Contribution.AppendFormat("<td class='LogoSystemMenuContainerCenter' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", LogoSystemMenuContainerCenterAction, LogoSystemMenuContainerCenterUI);
                }
                else
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerLeft' id='LogoSystemMenuContainerLeft'></td>\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerCenterPaddingLeft' id='LogoSystemMenuContainerCenterPaddingLeft'></td>\n");
                    Contribution.AppendFormat("<td class='LogoSystemMenuContainerCenter' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", LogoSystemMenuContainerCenterAction, LogoSystemMenuContainerCenterUI);
                }
                // A LogoCustomizedContent option that is not blank replaces the default logo link
                // and the system menu entirely; because of the Trim, content made only of
                // whitespace counts as blank and the default table is used.
                string LogoCustomizedContent = CommonHelper.GetOption("LogoCustomizedContent");
                if (LogoCustomizedContent.Trim().Length > 0)
                {
                    // The customised text is passed to KnowledgeReference together with the user,
                    // both URLs, the image path and the menu, and whatever
                    // ResolveKnowledgeReference returns is written into the cell as is.
                    KnowledgeReference kr = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, LogoCustomizedContent, "");
                    Contribution.Append(kr.ResolveKnowledgeReference());
                }
                else{
                    // Default header content: a full-width one-row table, with the logo cell first
                    // and the system menu cell after it.
                    Contribution.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n", " width='100%' border='0' cellspacing='0' cellpadding='0'");
                    Contribution.Append("<tr>\n");
                    // Only the value "false" (after trim, in any case) selects the plain logo
                    // cell. Any other value, including an empty option, takes the layered branch,
                    // which wraps the logo link in an absolutely positioned div.
                    if (CommonHelper.GetOption("LogoLayered").Trim().ToLower() == "false")
                    {
                        Contribution.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
                        Contribution.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), Logo);
                        Contribution.Append("</td>\n");
                    }
                    else
                    {
                        Contribution.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
                        // LogoOffset is read by position: part 0 becomes margin-top and part 3
                        // margin-left, in the same top, right, bottom, left order that
                        // FastSearchOffset and MainMenuOffset use; parts 1 and 2 do not affect the
                        // logo.
                        Contribution.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3), CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), Logo);
                        Contribution.Append("</td> \n");
                    }
                    Contribution.Append("<td class='SystemMenu'>\n");
                    // The system menu is rendered with WholeUrl, which is an empty string when the
                    // instance came from the second constructor.
                    Contribution.AppendFormat("{0}\n", Menu.RenderSystemMenu(WholeUrl));
                    Contribution.Append("</td>\n");
                    Contribution.Append("</tr>\n");
                    Contribution.Append("</table>\n\n");
                }
                //Ending of Logo
                if (!wpp.NeedPadding)
                {
                    // Closes the center td opened before the logo content. It then adds the right
                    // shadow cell, plus the right padding cell when padded, so this row keeps the
                    // same column count as the rows above.
                    Contribution.Append("</td>\n\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerRight' id='LogoSystemMenuContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
                else
                {
                    Contribution.Append("</td>\n\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerCenterPaddingRight' id='LogoSystemMenuContainerCenterPaddingRight'></td>\n");
                    Contribution.Append("<td class='LogoSystemMenuContainerRight' id='LogoSystemMenuContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
            }
            //Begining of Strip Under Logo
            if (CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0px"
                && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0%"
                && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != ""
                && !mMenu.ActivePageMenu.LogoHide)
            {
                // The strip row is drawn only when StripUnderLogoHeight, after trimming, is not
                // "0px", "0%" or empty and the logo is not hidden. Other zero spellings such as
                // "0" or "0em" still draw a row. Example: "3px" draws the row, and RenderCss sets
                // that height on StripUnderLogoContainerLeft.
                string StripUnderLogoContainerCenterAction = "";
                string StripUnderLogoContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    StripUnderLogoContainerCenterAction = (string)TextureElementUploads["StripUnderLogoContainerCenterAction"];
                    StripUnderLogoContainerCenterUI = (string)TextureElementUploads["StripUnderLogoContainerCenterUI"];
                }
                // Unlike the logo row, the strip's center cell is closed at once; it holds only
                // the admin texture UI and gets its look from the CSS background and texture
                // rules.
                if (!wpp.NeedPadding)
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='StripUnderLogoContainerLeft'></td>\n");
                    Contribution.AppendFormat("<td class='StripUnderLogoContainerCenter' id='StripUnderLogoContainerCenter' {0}>{1}</td>\n", StripUnderLogoContainerCenterAction, StripUnderLogoContainerCenterUI);
                    Contribution.Append("<td class='StripUnderLogoContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
                else
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='StripUnderLogoContainerLeft'></td>\n");
                    Contribution.Append("<td class='StripUnderLogoContainerCenterPaddingLeft'></td>\n");
                    Contribution.AppendFormat("<td class='StripUnderLogoContainerCenter' id='StripUnderLogoContainerCenter' {0}>{1}</td>\n", StripUnderLogoContainerCenterAction, StripUnderLogoContainerCenterUI);
                    Contribution.Append("<td class='StripUnderLogoContainerCenterPaddingRight'></td>\n");
                    Contribution.Append("<td class='StripUnderLogoContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
            }
            // Main menu rows and banner rows are collected separately, so LayoutOrder can decide
            // which group comes first before either is appended to the page.
            StringBuilder MainMenuSegment = new StringBuilder("");
            StringBuilder BannerSegment = new StringBuilder("");
            //Begining of Main Menu
            if (!mMenu.ActivePageMenu.MainMenuHide)
            {
                // The menu row is omitted when the active page hides its main menu; the strip
                // under the main menu below is tied to the same flag.
                string MainMenuContainerCenterAction = "";
                string MainMenuContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    MainMenuContainerCenterAction = (string)TextureElementUploads["MainMenuContainerCenterAction"];
                    MainMenuContainerCenterUI = (string)TextureElementUploads["MainMenuContainerCenterUI"];
                }
                // Render option "4" differs only in the center cell class,
                // MainMenuContainerCenterTexture instead of MainMenuContainerCenter; RenderCss
                // also switches the separator rules for that option. The four branches here are
                // otherwise the same markup with or without padding cells, so a change to one has
                // to be copied to the other three.
                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4")
                {
                    if (!wpp.NeedPadding)
                    {
                        MainMenuSegment.Append("<tr>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        // The center cell stays open while the menu and the optional search form
                        // are written into it.
                        MainMenuSegment.AppendFormat("<td class='MainMenuContainerCenterTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", MainMenuContainerCenterAction, MainMenuContainerCenterUI);
                        // The menu markup itself always comes from RenderMainMenuTraditional,
                        // whatever the render option; only the surrounding cell class changes.
                        MainMenuSegment.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        // FastSearchPosition "3" places the knowledge search form inside the main
                        // menu cell; position "1" places it in the side bar instead (see
                        // RenderSideBar). The comparison is not trimmed, so " 3" matches neither
                        // place.
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            // A KnowledgeUI for the Knowledge directory supplies the search form,
                            // rendered in Query mode and wrapped in a floated table.
                            KnowledgeUI kui = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            // MainMenuAlign "1" floats the search table right, and any other value
                            // floats it left. RenderCss floats the menu items right only for "2".
                            // So with "1" the items sit left and the search right, with "2" the
                            // items sit right and the search left, and with any other value both
                            // float left. FastSearchOffset parts 0 to 3 become the search table's
                            // top, right, bottom and left margins.
                            if(CommonHelper.GetOption("MainMenuAlign") == "1")
                                MainMenuSegment.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                            else
                                MainMenuSegment.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                        }
                        // Closes the menu center cell and finishes the row with the right shadow
                        // cell, matching the three cells of the unpadded rows.
                        MainMenuSegment.Append("</td>\n\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        MainMenuSegment.Append("</tr>\n\n");
                    }
                    else
                    {
                        // Padded form of the same row: CenterPaddingLeft and CenterPaddingRight
                        // cells surround the center, so the row has five columns like the other
                        // padded rows.
                        MainMenuSegment.Append("<tr>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerCenterPaddingLeft' id='MainMenuContainerCenterPaddingLeft'></td>\n");
                        MainMenuSegment.AppendFormat("<td class='MainMenuContainerCenterTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", MainMenuContainerCenterAction, MainMenuContainerCenterUI);
                        MainMenuSegment.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            KnowledgeUI kui = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                                MainMenuSegment.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                            else
                                MainMenuSegment.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                        }
                        MainMenuSegment.Append("</td>\n\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerCenterPaddingRight' id='MainMenuContainerCenterPaddingRight'></td>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        MainMenuSegment.Append("</tr>\n\n");
                    }
                }
                else
                {
                    // Any render option other than "4" uses the MainMenuContainerCenter class; the
                    // rest of the markup, including the embedded search, is the same as in the
                    // option "4" branches.
                    if (!wpp.NeedPadding)
                    {
                        MainMenuSegment.Append("<tr>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        MainMenuSegment.AppendFormat("<td class='MainMenuContainerCenter' id='MainMenuContainerCenter' {0}>{1}\n\n", MainMenuContainerCenterAction, MainMenuContainerCenterUI);
                        MainMenuSegment.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            KnowledgeUI kui = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                                MainMenuSegment.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                            else
                                MainMenuSegment.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                        }
                        MainMenuSegment.Append("</td>\n\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        MainMenuSegment.Append("</tr>\n\n");
                    }
                    else
                    {
                        MainMenuSegment.Append("<tr>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerCenterPaddingLeft' id='MainMenuContainerCenterPaddingLeft'></td>\n");
                        MainMenuSegment.AppendFormat("<td class='MainMenuContainerCenter' id='MainMenuContainerCenter' {0}>{1}\n\n", MainMenuContainerCenterAction, MainMenuContainerCenterUI);
                        MainMenuSegment.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            KnowledgeUI kui = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                                MainMenuSegment.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                            else
                                MainMenuSegment.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", kui.Render(PageModeEnum.Query));
                        }
                        MainMenuSegment.Append("</td>\n\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerCenterPaddingRight' id='MainMenuContainerCenterPaddingRight'></td>\n");
                        MainMenuSegment.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        MainMenuSegment.Append("</tr>\n\n");
                    }
                }
                //Ending of Main Menu
            }
            //Begining of Strip Under Main Menu
            if (CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0px"
                && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0%"
                && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != ""
                && !mMenu.ActivePageMenu.MainMenuHide)
            {
                // The strip under the main menu goes into MainMenuSegment, so it stays directly
                // below the menu even when LayoutOrder puts the banner first. It follows the same
                // zero-height rule as the strip under the logo and appears only when the main menu
                // does.
                if (!wpp.NeedPadding)
                {
                    MainMenuSegment.Append("<tr>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerLeft' id='StripUnderMainMenuContainerLeft'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerCenter' id='StripUnderMainMenuContainerCenter'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerRight' id='StripUnderMainMenuContainerRight'></td>\n");
                    MainMenuSegment.Append("</tr>\n\n");
                }
                else
                {
                    MainMenuSegment.Append("<tr>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerLeft' id='StripUnderMainMenuContainerLeft'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerCenterPaddingLeft' id='StripUnderMainMenuContainerCenterPaddingLeft'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerCenter' id='StripUnderMainMenuContainerCenter'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerCenterPaddingRight' id='StripUnderMainMenuContainerCenterPaddingRight'></td>\n");
                    MainMenuSegment.Append("<td class='StripUnderMainMenuContainerRight' id='StripUnderMainMenuContainerRight'></td>\n");
                    MainMenuSegment.Append("</tr>\n\n");
                }
            }
            //Begining of Banner
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px"
               && CommonHelper.GetOption("BannerHeight").Trim() != "0%"
               && CommonHelper.GetOption("BannerHeight").Trim() != ""
               && CommonHelper.GetOption("BannerPosition").Trim() != "2"
               && !mMenu.ActivePageMenu.BannerHide)
            {
                // The header banner row needs a BannerHeight other than "0px", "0%" or empty, a
                // BannerPosition other than "2", and a page that does not hide its banner. With
                // BannerPosition "2" the banner is drawn inside the knowledge area instead, by
                // RenderContentOpenArea or by the page-menu-hidden branch further down.
                string BannerContainerCenterAction = "";
                string BannerContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    BannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                    BannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                }
                if (!wpp.NeedPadding)
                {
                    BannerSegment.Append("<tr>\n");
                    BannerSegment.Append("<td class='BannerContainerLeft' id='BannerContainerLeft'></td>\n");
                    // Inside the cell the admin texture UI comes first and the Banner markup
                    // follows it.
                    BannerSegment.AppendFormat("<td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td>\n", BannerContainerCenterAction, BannerContainerCenterUI, mBanner);
                    BannerSegment.Append("<td class='BannerContainerRight' id='BannerContainerRight'></td>\n");
                    BannerSegment.Append("</tr>\n\n");
                }
                else
                {
                    // Padded banner row; the padding cells get the content background colour from
                    // RenderCss, so the banner appears inset by the padding widths.
                    BannerSegment.Append("<tr>\n");
                    BannerSegment.Append("<td class='BannerContainerLeft' id='BannerContainerLeft'></td>\n");
                    BannerSegment.Append("<td class='BannerContainerCenterPaddingLeft' id='BannerContainerCenterPaddingLeft'></td>\n");
                    BannerSegment.AppendFormat("<td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td>\n", BannerContainerCenterAction, BannerContainerCenterUI, mBanner);
                    BannerSegment.Append("<td class='BannerContainerCenterPaddingRight' id='BannerContainerCenterPaddingRight'></td>\n");
                    BannerSegment.Append("<td class='BannerContainerRight' id='BannerContainerRight'></td>\n");
                    BannerSegment.Append("</tr>\n\n");
                }

            }
            if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px"
               && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%"
               && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != ""
               && CommonHelper.GetOption("BannerHeight").Trim() != "0px"
               && CommonHelper.GetOption("BannerHeight").Trim() != "0%"
               && CommonHelper.GetOption("BannerHeight").Trim() != ""
               && CommonHelper.GetOption("BannerPosition").Trim() != "2"
               && !mMenu.ActivePageMenu.BannerHide)
            {
                // The strip under the banner repeats every banner condition and adds its own
                // height test, so it never appears without the header banner row. In the
                // BannerPosition "2" layout a strip is drawn inside the knowledge area instead.
                if (!wpp.NeedPadding)
                {
                    BannerSegment.Append("<tr>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerLeft' id='StripUnderBannerContainerLeft'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerRight' id='StripUnderBannerContainerRight'></td>\n");
                    BannerSegment.Append("</tr>\n\n");
                }
                else
                {
                    BannerSegment.Append("<tr>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerLeft' id='StripUnderBannerContainerLeft'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerCenterPaddingLeft' id='StripUnderBannerContainerCenterPaddingLeft'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerCenterPaddingRight' id='StripUnderBannerContainerCenterPaddingRight'></td>\n");
                    BannerSegment.Append("<td class='StripUnderBannerContainerRight' id='StripUnderBannerContainerRight'></td>\n");
                    BannerSegment.Append("</tr>\n\n");
                }
            }
            // LayoutOrder "2" puts the banner group above the main menu group; any other value,
            // including empty, keeps the menu first. Each group carries its own strip, so a strip
            // always follows its element.
            if (CommonHelper.GetOption("LayoutOrder").Trim().ToLower() == "2")
            {
                Contribution.Append(BannerSegment.ToString());
                Contribution.Append(MainMenuSegment.ToString());
            }
            else
            {
                Contribution.Append(MainMenuSegment.ToString());
                Contribution.Append(BannerSegment.ToString());
            }
            //Beginning of Content
            if (!wpp.NeedPadding)
            {
                // The content row opens the cell that will hold the optional full-width
                // breadcrumb, the inner content table and the page's own content; RenderPageClose
                // closes the cell.
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='ContentContainerLeft'></td>\n");
                // With the side bar in use the cell gets ContentContainerCenter, and otherwise
                // ContentContainerCenterWithoutSideBar. Both keep the id ContentContainerCenter.
                // RenderCss gives the two classes the same width and colour but separate texture
                // rules, and the texture upload keys follow the class name.
                if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                {
                    string ContentContainerCenterAction = "";
                    string ContentContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        ContentContainerCenterAction = (string)TextureElementUploads["ContentContainerCenterAction"];
                        ContentContainerCenterUI = (string)TextureElementUploads["ContentContainerCenterUI"];
                    }
                    Contribution.AppendFormat("<td class='ContentContainerCenter' id='ContentContainerCenter' {0}>{1}\n\n", ContentContainerCenterAction, ContentContainerCenterUI);
                }
                else
                {
                    string ContentContainerCenterWithoutSideBarAction = "";
                    string ContentContainerCenterWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        ContentContainerCenterWithoutSideBarAction = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                        ContentContainerCenterWithoutSideBarUI = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                    }
                    Contribution.AppendFormat("<td class='ContentContainerCenterWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", ContentContainerCenterWithoutSideBarAction, ContentContainerCenterWithoutSideBarUI);
                }
            }
            else
            {
                // Padded form: a CenterPaddingLeft cell comes before the content cell, and
                // RenderPageClose adds the matching CenterPaddingRight cell after the content.
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='ContentContainerLeft'></td>\n");
                Contribution.Append("<td class='ContentContainerCenterPaddingLeft'></td>\n");
                if(!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                {
                    string ContentContainerCenterAction = "";
                    string ContentContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        ContentContainerCenterAction = (string)TextureElementUploads["ContentContainerCenterAction"];
                        ContentContainerCenterUI = (string)TextureElementUploads["ContentContainerCenterUI"];
                    }
                    Contribution.AppendFormat("<td class='ContentContainerCenter' id='ContentContainerCenter' {0}>{1}\n\n", ContentContainerCenterAction, ContentContainerCenterUI);
                }
                else
                {
                    string ContentContainerCenterWithoutSideBarAction = "";
                    string ContentContainerCenterWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        ContentContainerCenterWithoutSideBarAction = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                        ContentContainerCenterWithoutSideBarUI = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                    }
                    Contribution.AppendFormat("<td class='ContentContainerCenterWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", ContentContainerCenterWithoutSideBarAction, ContentContainerCenterWithoutSideBarUI);
                }
            }
            //Breadcrumb
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px"
               && CommonHelper.GetOption("BannerHeight").Trim() != "0%"
               && CommonHelper.GetOption("BannerHeight").Trim() != ""
               && CommonHelper.GetOption("BannerPosition").Trim() != "2"
               && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "3"
               && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "4"
               && !mMenu.ActivePageMenu.BreadcrumbHide)
            {
                // The full-width breadcrumb above the content table appears only when the header
                // banner is enabled (non-zero BannerHeight, BannerPosition not "2") and
                // BreadcrumbStyle is neither "3" nor "4". In every other case the knowledge-area
                // code draws it, so a visible breadcrumb is drawn in at most one of the two
                // places. Example: BannerHeight "100px", BannerPosition "1" and BreadcrumbStyle
                // "1" draw it here; changing BreadcrumbStyle to "3" moves it into the knowledge
                // area.
                Contribution.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                string BreadcrumbContainerWithoutSideBarAction = "";
                string BreadcrumbContainerWithoutSideBarUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // This position always uses the WithoutSideBar class and upload keys, whether
                    // or not the side bar is shown, because the breadcrumb spans the whole content
                    // cell.
                    BreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                    BreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                }
                Contribution.Append("<tr>\n");
                Contribution.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", BreadcrumbContainerWithoutSideBarAction, BreadcrumbContainerWithoutSideBarUI);
                // RenderBreadcrumb output is written into the cell as is; the cell is closed right
                // after it.
                Contribution.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                Contribution.Append("</td>\n");
                Contribution.Append("</tr>\n\n");
                // A second row holding the BreadcrumbContainerBottom cell follows the breadcrumb;
                // the knowledge-area form of the breadcrumb adds the same row.
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
                Contribution.Append("</tr>\n\n");
                Contribution.Append("</table>\n\n");
            }

            // Inner content table. Its height comes straight from the ContentAreaHeight option,
            // the same value RenderCss gives ContentContainerLeft. It is closed by RenderPageClose
            // after the page bar rows.
            Contribution.AppendFormat("<table {0} style='height:{1};'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetOption("ContentAreaHeight"));
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                // SideBarPosition "2" puts the side bar on the right: only the knowledge area
                // opens here, and RenderPageClose adds the side bar after the content. Any other
                // value renders the side bar cell first, on the left.
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append(RenderContentOpenArea());
                }
                else
                {
                    Contribution.Append("<tr>\n");
                    // RenderSideBar returns a complete td, while RenderContentOpenArea returns an
                    // open KnowledgeArea td that the page content fills; the order of the two
                    // calls sets the side of the side bar.
                    Contribution.Append(RenderSideBar());
                    Contribution.Append(RenderContentOpenArea());
                }
            }
            else
            {
                //Knowledge Area
                Contribution.Append("<tr>\n");
                // Without the side bar the row holds a single KnowledgeAreaWithPageMenuHidden
                // cell, left open for the page content. The banner and breadcrumb code below
                // repeats RenderContentOpenArea's logic inline with this class.
                Contribution.Append("<td class='KnowledgeAreaWithPageMenuHidden' style='text-align:left;vertical-align:top;'>\n");
                //Banner for Knowledge Area
                if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" 
                    || CommonHelper.GetOption("BannerHeight").Trim() == "0%" 
                    || CommonHelper.GetOption("BannerHeight").Trim() == "" 
                    || CommonHelper.GetOption("BannerPosition").Trim() == "2" 
                    || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" 
                    || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
                {
                    // The outer test is the negation of the banner and style part of the
                    // full-width breadcrumb condition, so this block runs exactly when that
                    // breadcrumb was not drawn for those reasons. Inside, the banner is drawn only
                    // when it has a height, BannerPosition is "2" and the page does not hide it.
                    // Example: BannerHeight "0px" skips this banner but still allows the
                    // breadcrumb.
                    if (CommonHelper.GetOption("BannerHeight").Trim() != "0px"
                        && CommonHelper.GetOption("BannerHeight").Trim() != "0%"
                        && CommonHelper.GetOption("BannerHeight").Trim() != ""
                        && CommonHelper.GetOption("BannerPosition").Trim() == "2"
                        && !mMenu.ActivePageMenu.BannerHide)
                    {
                        string BannerContainerCenterAction = "";
                        string BannerContainerCenterUI = "";
                        // The same banner upload keys as the header row are used, since the cell
                        // keeps the BannerContainerCenter class and id.
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            BannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                            BannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                        }
                        // The inline banner gets its own full-width table, so it spans only the
                        // knowledge area rather than the workplace.
                        Contribution.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        Contribution.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", BannerContainerCenterAction, BannerContainerCenterUI, mBanner);
                        // The strip under this inline banner needs only its own non-zero height;
                        // the banner conditions have already been met on entry to this block.
                        if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px"
                            && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%"
                            && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                            Contribution.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                        Contribution.Append("</table>");
                    }
                    // The breadcrumb is drawn here unless the page hides it, in a table of its own
                    // followed by a <br/> spacer before the page content.
                    if (!mMenu.ActivePageMenu.BreadcrumbHide)
                    {
                        Contribution.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        string BreadcrumbContainerAction = "";
                        string BreadcrumbContainerUI = "";
                        string BreadcrumbContainerWithoutSideBarAction = "";
                        string BreadcrumbContainerWithoutSideBarUI = "";
                        // Both the side bar and the WithoutSideBar key pairs are fetched, because
                        // the class choice below decides which pair is used.
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            BreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
                            BreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
                            BreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                            BreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                        }
                        // The choice matches RenderContentOpenArea's; inside this branch the side
                        // bar is hidden, so the test selects BreadcrumbContainerWithoutSideBar and
                        // its upload strings.
                        if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                            Contribution.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", BreadcrumbContainerAction, BreadcrumbContainerUI);
                        else
                            Contribution.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", BreadcrumbContainerWithoutSideBarAction, BreadcrumbContainerWithoutSideBarUI);
                        Contribution.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                        Contribution.Append("</td></tr>\n\n");
                        Contribution.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                        Contribution.Append("</table>");
                        Contribution.Append("<br/>");
                    }
                }
            }

            // The returned markup ends inside an open knowledge-area cell. The page content is
            // appended next, and then RenderPageClose completes the structure.
            return Contribution.ToString();
        }

        #endregion

        #region RenderPageClose()

        public string RenderPageClose()
        {
            StringBuilder Contribution = new StringBuilder("");
            // Rebuilt from the same option as in RenderPageOpen, so the closing rows use the same
            // three- or five-column layout as the opening ones.
            UIHelper.WorkPlacePadding wpp = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));

            string PageBarAction = "";
            string PageBarUI = "";
            string PageBarWithoutSideBarAction = "";
            string PageBarWithoutSideBarUI = "";
            // The page bar texture strings for both cell variants are fetched once here, under the
            // same admin and option check used for every other container.
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                PageBarAction = (string)TextureElementUploads["PageBarAction"];
                PageBarUI = (string)TextureElementUploads["PageBarUI"];
                PageBarWithoutSideBarAction = (string)TextureElementUploads["PageBarWithoutSideBarAction"];
                PageBarWithoutSideBarUI = (string)TextureElementUploads["PageBarWithoutSideBarUI"];
            }
            // This side bar test must give the same result as in RenderPageOpen, since it decides
            // whether the inner content table has two columns or one and therefore how the page
            // bar row is built.
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    // For a right-hand side bar the knowledge-area td is closed and the side bar
                    // td is appended to the same row before the row ends.
                    Contribution.Append("</td>\n");
                    Contribution.Append(RenderSideBar());
                    Contribution.Append("</tr>\n\n");
                    //Beginning of Page Bar
                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        // PageBarStyle "3" or "4" puts the page bar beside a SideBarBlow filler
                        // cell that sits under the side bar column. Other styles use one
                        // PageBarWithoutSideBar cell with colspan 2, spanning both columns.
                        // Example: style "1" with a right side bar gives a single page bar as wide
                        // as content plus side bar.
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            Contribution.Append("<tr>\n");
                            Contribution.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", PageBarAction, PageBarUI, mPageBar);
                            // Filler cell under the right-hand side bar, so the page bar stays in
                            // the content column.
                            Contribution.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            Contribution.Append("</tr>\n\n");
                        }
                        else
                        {
                            Contribution.Append("<tr>\n");
                            // The spanning variant uses the WithoutSideBar upload strings, because
                            // its cell takes that class.
                            Contribution.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", PageBarWithoutSideBarAction, PageBarWithoutSideBarUI, mPageBar);
                            Contribution.Append("</tr>\n\n");
                        }
                    }
                    //Ending of Page Bar
                }
                else
                {
                    // With the side bar on the left, its cell was already emitted by
                    // RenderPageOpen, so only the knowledge-area cell and the row close here.
                    Contribution.Append("</td>\n");
                    Contribution.Append("</tr>\n\n");
                    //Beginning of Page Bar
                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            Contribution.Append("<tr>\n");
                            // With a left side bar the filler cell comes first, so it lines up
                            // under the side bar column.
                            Contribution.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            Contribution.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", PageBarAction, PageBarUI, mPageBar);
                            Contribution.Append("</tr>\n\n");
                        }
                        else
                        {
                            Contribution.Append("<tr>\n");
                            Contribution.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", PageBarWithoutSideBarAction, PageBarWithoutSideBarUI, mPageBar);
                            Contribution.Append("</tr>\n\n");
                        }
                    }
                    //Ending of Page Bar
                }
            }
            else
            {
                //Page Area
                Contribution.Append("</td>\n");
                // Without a side bar the inner table has a single column, so the page bar cell
                // needs no colspan.
                Contribution.Append("</tr>\n\n");
                //Beginning of Page Bar
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    // The page bar row is still subject to the page's PageBarHide flag here, as in
                    // the side bar layouts.
                    Contribution.Append("<tr>\n");
                    Contribution.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n", PageBarWithoutSideBarAction, PageBarWithoutSideBarUI, mPageBar);
                    Contribution.Append("</tr>\n\n");
                }
                //Ending of Page Bar
            }
            // Closes the inner content table opened in RenderPageOpen.
            Contribution.Append("</table>\n\n");
            //Ending of Content
            if (!wpp.NeedPadding)
            {
                // Closes the content cell and completes the content row with the right shadow
                // cell.
                Contribution.Append("</td>\n");
                Contribution.AppendFormat("<td class='ContentContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            else
            {
                // The padded form adds ContentContainerCenterPaddingRight to match the left
                // padding cell emitted in RenderPageOpen.
                Contribution.Append("</td>\n");
                Contribution.Append("<td class='ContentContainerCenterPaddingRight'></td>\n");
                Contribution.AppendFormat("<td class='ContentContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            //Beginning of Copyright
            if (!mMenu.ActivePageMenu.CopyrightHide)
            {
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    string StripAboveCopyrightContainerCenterAction = "";
                    string StripAboveCopyrightContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        StripAboveCopyrightContainerCenterAction = (string)TextureElementUploads["StripAboveCopyrightContainerCenterAction"];
                        StripAboveCopyrightContainerCenterUI = (string)TextureElementUploads["StripAboveCopyrightContainerCenterUI"];
                    }
                    // The strip's center cell is closed at once and carries only admin texture UI;
                    // its height and colours come from RenderCss.
                    if (!wpp.NeedPadding)
                    {
                        Contribution.Append("<tr>\n");
                        Contribution.Append("<td class='StripAboveCopyrightContainerLeft' id='StripAboveCopyrightContainerLeft'></td>\n");
                        Contribution.AppendFormat("<td class='StripAboveCopyrightContainerCenter' id='StripAboveCopyrightContainerCenter' {0}>{1}</td>\n", StripAboveCopyrightContainerCenterAction, StripAboveCopyrightContainerCenterUI);
                        Contribution.Append("<td class='StripAboveCopyrightContainerRight' id='StripAboveCopyrightContainerRight'></td>\n");
                        Contribution.Append("</tr>\n\n");
                    }
                    else
                    {
                        Contribution.Append("<tr>\n");
                        Contribution.Append("<td class='StripAboveCopyrightContainerLeft' id='StripAboveCopyrightContainerLeft'></td>\n");
                        Contribution.Append("<td class='StripAboveCopyrightContainerCenterPaddingLeft' id='StripAboveCopyrightContainerCenterPaddingLeft'></td>\n");
                        Contribution.AppendFormat("<td class='StripAboveCopyrightContainerCenter' id='StripAboveCopyrightContainerCenter' {0}>{1}</td>\n", StripAboveCopyrightContainerCenterAction, StripAboveCopyrightContainerCenterUI);
                        Contribution.Append("<td class='StripAboveCopyrightContainerCenterPaddingRight' id='StripAboveCopyrightContainerCenterPaddingRight'></td>\n");
                        Contribution.Append("<td class='StripAboveCopyrightContainerRight' id='StripAboveCopyrightContainerRight'></td>\n");
                        Contribution.Append("</tr>\n\n");
                    }
                }

                string CopyrightContainerCenterAction = "";
                string CopyrightContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    CopyrightContainerCenterAction = (string)TextureElementUploads["CopyrightContainerCenterAction"];
                    CopyrightContainerCenterUI = (string)TextureElementUploads["CopyrightContainerCenterUI"];
                }
                if (!wpp.NeedPadding)
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='CopyrightContainerLeft' id='CopyrightContainerLeft'></td>\n");
                    Contribution.AppendFormat("<td class='CopyrightContainerCenter' id='CopyrightContainerCenter' {0}>{1}\n\n", CopyrightContainerCenterAction, CopyrightContainerCenterUI);
                }
                else
                {
                    Contribution.Append("<tr>\n");
                    Contribution.Append("<td class='CopyrightContainerLeft' id='CopyrightContainerLeft'></td>\n");
                    Contribution.Append("<td class='CopyrightContainerCenterPaddingLeft' id='CopyrightContainerCenterPaddingLeft'></td>\n");
                    Contribution.AppendFormat("<td class='CopyrightContainerCenter' id='CopyrightContainerCenter' {0}>{1}\n\n", CopyrightContainerCenterAction, CopyrightContainerCenterUI);
                }
                string CopyrightCustomizedContent = CommonHelper.GetOption("CopyrightCustomizedContent");
                if (CopyrightCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference kr = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, CopyrightCustomizedContent, "");
                    Contribution.Append(kr.ResolveKnowledgeReference());
                }
                else
                {
                    // Default footer content: a full-height, full-width one-row table of three
                    // cells.
                    Contribution.AppendFormat("<table height='100%' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                    {
                        Contribution.Append("<tr>\n");
                        Contribution.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        Contribution.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        Contribution.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", CopyrightIcon);
                        Contribution.Append("</tr>\n\n");
                    }
                    else
                    {
                        Contribution.Append("<tr>\n");
                        Contribution.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", CopyrightIcon);
                        Contribution.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        Contribution.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        Contribution.Append("</tr>\n\n");
                    }
                    Contribution.Append("</table>\n\n");
                }
                if (!wpp.NeedPadding)
                {
                    Contribution.Append("</td>\n");
                    Contribution.Append("<td class='CopyrightContainerRight' id='CopyrightContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
                else
                {
                    Contribution.Append("</td>\n");
                    Contribution.Append("<td class='CopyrightContainerCenterPaddingRight' id='CopyrightContainerCenterPaddingRight'></td>\n");
                    Contribution.Append("<td class='CopyrightContainerRight' id='CopyrightContainerRight'></td>\n");
                    Contribution.Append("</tr>\n\n");
                }
            }
            //Ending of Copyright
            //Beginning of bottom border
            if (!wpp.NeedPadding)
            {
                // The bottom border mirrors the top border: a nested corner table without padding,
                // or corner images in the padding cells with padding.
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='BottomBorderContainerLeft'></td>\n");
                Contribution.Append("<td><table width='100%' height='100%' border='0' cellspacing='0' cellpadding='0'><tr><td class='BottomBorderContainerCenterLeft'>&nbsp;</td><td class='BottomBorderContainerCenterRight'>&nbsp;</td></tr></table></td>\n");
                Contribution.Append("<td class='BottomBorderContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            else
            {
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='BottomBorderContainerLeft'></td>\n");
                Contribution.Append("<td class='BottomBorderContainerCenterPaddingLeft'></td>\n");
                Contribution.Append("<td class='BottomBorderContainerCenter'></td>\n");
                Contribution.Append("<td class='BottomBorderContainerCenterPaddingRight'></td>\n");
                Contribution.Append("<td class='BottomBorderContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            //Beginning of bottom margin
            if (!wpp.NeedPadding)
            {
                // Bottom margin row. RenderCss sets its height from part 2 of WorkPlaceOffset,
                // where the top margin uses part 0.
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='BottomMarginContainerLeft'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerCenter' id='BottomMarginContainer'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            else
            {
                Contribution.Append("<tr>\n");
                Contribution.Append("<td class='BottomMarginContainerLeft'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerCenterPaddingLeft'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerCenter' id='BottomMarginContainer'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerCenterPaddingRight'></td>\n");
                Contribution.Append("<td class='BottomMarginContainerRight'></td>\n");
                Contribution.Append("</tr>\n\n");
            }
            // Closes the WorkPlace table opened at the start of RenderPageOpen.
            Contribution.Append("</table>\n\n");

            return Contribution.ToString();
        }

        #endregion

        #region RenderSideBar()

        /// <summary>
        /// Builds the complete side bar td: an opening tag carrying the admin texture hooks, then
        /// one panel for each FastPanelSerials entry whose name and options allow it, then the
        /// closing tag. Panels appear in the order the collection enumerates its entries, and each
        /// entry matches at most one of the eight panel names.
        /// </summary>
        private string RenderSideBar()
        {
            StringBuilder Contribution = new StringBuilder("");

            string SideBarAction = "";
            string SideBarUI = "";
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                SideBarAction = (string)TextureElementUploads["SideBarAction"];
                SideBarUI = (string)TextureElementUploads["SideBarUI"];
            }
            // SideBarColumnStyle "2" or "3" wraps each panel in a plain table whose cell has the
            // panel's container class. Any other style wraps the panel in a PortalRoundCornerGrid.
            // In both styles a configured customised container switches to a plain table whose
            // cell has no class.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2" || CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                Contribution.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", SideBarAction, SideBarUI);
                // Each key has to be a string and each value an int, or the casts throw. Keys are
                // compared after trim and lower-casing, so " FastSearch " and "fastsearch" both
                // match, and a key matching none of the eight names adds nothing.
                foreach (DictionaryEntry de in CommonHelper.FastPanelSerials)
                {
                    string FastPanelCategory = (string)de.Key;
                    int FastPanelSerial = (int)de.Value;
                    // The search panel shows when FastSearchHidden is "false" and
                    // FastSearchPosition is exactly "1"; position "3" moves it into the main menu
                    // row. It is drawn even if its markup is empty.
                    if (FastPanelCategory.Trim().ToLower() == "FastSearch".Trim().ToLower()
                        && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false"
                        && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        string FastSearch = mMenu.RenderFastSearch();
                        // A non-blank result from SideBarCustomizedContainerX for the panel's
                        // container name selects the cell without a class; a blank result keeps
                        // the class.
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            Contribution.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td class='FastSearchContainer'>{0}</td>\n", FastSearch);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                        else
                        {
                            Contribution.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td>{0}</td>\n", FastSearch);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        // The page menu shows when PageMenuHidden is "false", or when it is "true"
                        // and the active main menu is an admin menu; any other value hides it
                        // everywhere. Empty output from RenderSubMenuPageMenu produces no panel.
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false"
                            || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            string PageMenu = mMenu.RenderSubMenuPageMenu();
                            // The nested if has no braces, so the whole inner if/else is the body
                            // of the length test; blank output skips both wrappers.
                            if (PageMenu.Trim().Length > 0)
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    Contribution.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td class='PageMenuContainer'>{0}</td>\n", PageMenu);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                                else
                                {
                                    Contribution.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td>{0}</td>\n", PageMenu);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                        }
                    }
                    // Tags need both FastTagHidden "false" and the FastTag flag, and a panel is
                    // drawn only for non-blank output.
                    if (FastPanelCategory.Trim().ToLower() == "FastTag".Trim().ToLower()
                        && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false"
                        && mFastTag)
                    {
                        string FastTag = mMenu.RenderFastTag();
                        if (FastTag.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                Contribution.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td class='FastTagContainer'>{0}</td>\n", FastTag);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastTag);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastLogin".Trim().ToLower())
                    {
                        // The login panel follows the page menu's rule, with community menus in
                        // place of admin menus, and it is drawn only when Menu.UserName is blank.
                        if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false"
                            || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu))
                        {
                            if (mMenu.UserName.Trim().Length == 0)
                            {
                                string FastLogin = mMenu.RenderFastLogin();
                                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                                {
                                    Contribution.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td class='FastLoginContainer'>{0}</td>\n", FastLogin);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                                else
                                {
                                    Contribution.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td>{0}</td>\n", FastLogin);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    // The access panel needs FastAccessHidden "false" and non-blank output; the
                    // content and link panels below follow the same rule with their own options.
                    if (FastPanelCategory.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        string FastAccess = mMenu.RenderFastAccess();
                        if (FastAccess.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                Contribution.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td class='FastAccessContainer'>{0}</td>\n", FastAccess);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastAccess);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    // The info panel needs FastInfoHidden "false" and UserAdminEditor equal to 1,
                    // and it is drawn even when its output is empty.
                    if (FastPanelCategory.Trim().ToLower() == "FastInfo".Trim().ToLower()
                        && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false"
                        && mMenu.UserAdminEditor == 1)
                    {
                        string FastInfo = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            Contribution.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td class='FastInfoContainer'>{0}</td>\n", FastInfo);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                        else
                        {
                            Contribution.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td>{0}</td>\n", FastInfo);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                    }
                    // The content panel: the FastContentHidden option, a blank check, then the
                    // wrapper choice.
                    if (FastPanelCategory.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        string FastContent = mMenu.RenderFastContent();
                        if (FastContent.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                Contribution.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td class='FastContentContainer'>{0}</td>\n", FastContent);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastContent);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    // The link panel follows the same pattern as the content panel.
                    if (FastPanelCategory.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string FastLink = mMenu.RenderFastLink();
                        if (FastLink.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                Contribution.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td class='FastLinkContainer'>{0}</td>\n", FastLink);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastLink);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                }
                // Closes the side bar td opened above this panel loop.
                Contribution.Append("</td>\n");
            }
            else
            {
                // Same panel rules as the column-style branch; only the wrapper differs.
                Contribution.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", SideBarAction, SideBarUI);
                foreach (DictionaryEntry de in CommonHelper.FastPanelSerials)
                {
                    string FastPanelCategory = (string)de.Key;
                    int FastPanelSerial = (int)de.Value;
                    if(FastPanelCategory.Trim().ToLower() == "FastSearch".Trim().ToLower() 
                        && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false"
                        && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        string FastSearch = mMenu.RenderFastSearch();
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            // The round-corner grid kind is chosen per panel, here
                            // FastSearchPanel, and its rendered output is followed by a bare <br/>
                            // spacer.
                            PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel, FastSearch);
                            Contribution.Append(prcg.Render());
                            Contribution.Append("<br/>");
                        }
                        else
                        {
                            Contribution.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td>{0}</td>\n", FastSearch);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false"
                            || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            string PageMenu = mMenu.RenderSubMenuPageMenu();
                            if (PageMenu.Trim().Length > 0)
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    // The page menu panel uses the PageMenuPanel grid kind; a
                                    // customised container falls back to the plain unclassed
                                    // table.
                                    PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel, PageMenu);
                                    Contribution.Append(prcg.Render());
                                    Contribution.Append("<br/>");
                                }
                                else
                                {
                                    Contribution.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td>{0}</td>\n", PageMenu);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                        }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastTag".Trim().ToLower()
                        && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false"
                        && mFastTag)
                    {
                        string FastTag = mMenu.RenderFastTag();
                        if (FastTag.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                // The tag panel uses the FastTagPanel grid kind.
                                PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel, FastTag);
                                Contribution.Append(prcg.Render());
                                Contribution.Append("<br/>");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastTag);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastLogin".Trim().ToLower())
                    {
                        if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false"
                            || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu))
                        {
                            if (mMenu.UserName.Trim().Length == 0)
                            {
                                string FastLogin = mMenu.RenderFastLogin();
                                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                                {
                                    // The login panel uses the FastLoginPanel grid kind, still
                                    // only for a blank user name.
                                    PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel, FastLogin);
                                    Contribution.Append(prcg.Render());
                                    Contribution.Append("<br/>");
                                }
                                else
                                {
                                    Contribution.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    Contribution.AppendFormat("<td>{0}</td>\n", FastLogin);
                                    Contribution.Append("</tr></table>\n");
                                    Contribution.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        string FastAccess = mMenu.RenderFastAccess();
                        if (FastAccess.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                // The access panel uses the FastAccessPanel grid kind.
                                PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel, FastAccess);
                                Contribution.Append(prcg.Render());
                                Contribution.Append("<br/>");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastAccess);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastInfo".Trim().ToLower()
                        && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" 
                        && mMenu.UserAdminEditor == 1)
                    {
                        string FastInfo = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            // The info panel uses the FastInfoPanel grid kind, drawn even for
                            // empty output.
                            PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel, FastInfo);
                            Contribution.Append(prcg.Render());
                            Contribution.Append("<br/>");
                        }
                        else
                        {
                            Contribution.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            Contribution.AppendFormat("<td>{0}</td>\n", FastInfo);
                            Contribution.Append("</tr></table>\n");
                            Contribution.Append("<br/>\n\n");
                        }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        string FastContent = mMenu.RenderFastContent();
                        if (FastContent.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                // The content panel uses the FastContentPanel grid kind.
                                PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel, FastContent);
                                Contribution.Append(prcg.Render());
                                Contribution.Append("<br/>");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastContent);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                    if (FastPanelCategory.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string FastLink = mMenu.RenderFastLink();
                        if (FastLink.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                // The link panel uses the FastLinkPanel grid kind.
                                PortalRoundCornerGrid prcg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel, FastLink);
                                Contribution.Append(prcg.Render());
                                Contribution.Append("<br/>");
                            }
                            else
                            {
                                Contribution.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                Contribution.AppendFormat("<td>{0}</td>\n", FastLink);
                                Contribution.Append("</tr></table>\n");
                                Contribution.Append("<br/>\n\n");
                            }
                    }
                }
                Contribution.Append("</td>\n");
            }
            // Returns a complete td, so the caller places it directly inside an open row, before
            // or after the knowledge area.
            return Contribution.ToString();
        }

        #endregion

        #region RenderContentOpenArea()

        /// <summary>
        /// Opens the KnowledgeArea td used when the side bar is shown. It adds the BannerPosition
        /// "2" banner and the breadcrumb at its top only when RenderPageOpen did not draw the
        /// full-width breadcrumb. The td is returned open for the page content and is closed by
        /// RenderPageClose.
        /// </summary>
        private string RenderContentOpenArea()
        {
            StringBuilder Contribution = new StringBuilder("");
            //Knowledge Area
            Contribution.Append("<td class='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");
            //Banner for Knowledge Area
            if (CommonHelper.GetOption("BannerHeight").Trim() == "0px"
                || CommonHelper.GetOption("BannerHeight").Trim() == "0%"
                || CommonHelper.GetOption("BannerHeight").Trim() == ""
                || CommonHelper.GetOption("BannerPosition").Trim() == "2"
                || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3"
                || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
            {
                // The banner is drawn here only with a non-zero BannerHeight, BannerPosition "2"
                // and a visible banner. Example: BannerHeight "80px" with BannerPosition "2" draws
                // it here and not in the header rows.
                if (CommonHelper.GetOption("BannerHeight").Trim() != "0px"
                   && CommonHelper.GetOption("BannerHeight").Trim() != "0%"
                   && CommonHelper.GetOption("BannerHeight").Trim() != ""
                   && CommonHelper.GetOption("BannerPosition").Trim() == "2"
                   && !mMenu.ActivePageMenu.BannerHide)
                {
                    string BannerContainerCenterAction = "";
                    string BannerContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        BannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                        BannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                    }
                    Contribution.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    // The same BannerContainerCenter class and id as the header row, so one CSS
                    // rule styles the banner in either place.
                    Contribution.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", BannerContainerCenterAction, BannerContainerCenterUI, mBanner);
                    if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px"
                        && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%"
                        && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                        Contribution.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                    Contribution.Append("</table>");
                }
                // The breadcrumb goes in its own full-width table unless the page hides it.
                if (!mMenu.ActivePageMenu.BreadcrumbHide)
                {
                    Contribution.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    string BreadcrumbContainerAction = "";
                    string BreadcrumbContainerUI = "";
                    string BreadcrumbContainerWithoutSideBarAction = "";
                    string BreadcrumbContainerWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        BreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
                        BreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
                        BreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                        BreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                    }
                    // This method runs only when the side bar is shown, so the test picks
                    // BreadcrumbContainer and its upload strings.
                    if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                        Contribution.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", BreadcrumbContainerAction, BreadcrumbContainerUI);
                    else
                        Contribution.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", BreadcrumbContainerWithoutSideBarAction, BreadcrumbContainerWithoutSideBarUI);
                    Contribution.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                    Contribution.Append("</td></tr>\n\n");
                    Contribution.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                    Contribution.Append("</table>");
                    // The <br/> separates the breadcrumb block from the page content that follows.
                    Contribution.Append("<br/>");
                }
            }
            
            return Contribution.ToString();
        }

        #endregion

        #region RenderCss()

        /// <summary>
        /// Builds a run of CSS rules, one per td or table class used by the template markup, from
        /// site options alone; it reads no instance state, so it can run without a template object.
        /// Each row region gets rules for its left shadow, center and right shadow cells, plus the
        /// two padding cells when padding is on. The doubled braces in the format strings produce
        /// literal braces in the CSS.
        /// </summary>
        public static string RenderCss(string pClientImagesLogicalPath)
        {
            StringBuilder objStringBuilder = new StringBuilder("");
            // Reads the same WorkPlacePadding option as the render methods; the padding classes
            // emitted here have to match the columns those methods produce.
            UIHelper.WorkPlacePadding wpp = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));
            string LeftSideWidth = "";
            string RightSideWidth = "";
            // WorkPlaceFloat sets the widths of the two outer margin columns. "2" gives 0% left
            // and 100% right, so the workplace sits at the left edge; "3" the reverse; anything
            // else 50% each, which centres it. Only the top margin cells carry these widths, and
            // the other rows follow the table columns.
            if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "2")
            {
                LeftSideWidth = "0%";
                RightSideWidth = "100%";
            }
            else if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "3")
            {
                LeftSideWidth = "100%";
                RightSideWidth = "0%";
            }
            else
            {
                LeftSideWidth = "50%";
                RightSideWidth = "50%";
            }
            // A colour option without a comma is one colour: the center uses it and the side
            // shadows use ColorDarker of it with amount 64. With a comma, part 0 colours the
            // center and part 1 the sides. Example: "#336699" gives the sides a computed darker
            // shade, while "#336699,#112233" gives them #112233. The same rule repeats for every
            // region below.
            if (CommonHelper.GetOption("LogoBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    //Begining of top margin
                    objStringBuilder.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), LeftSideWidth, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), CommonHelper.RenderBackgroundBlendingCss());
                    // Shadow image file names come from the CommonHelper naming helpers and are
                    // appended to pClientImagesLogicalPath plus "sdi/", so the path has to end
                    // with a separator. The top margin image repeats along the bottom edge of the
                    // cell.
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}sdi/{3}) repeat-x bottom;{4}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};{2}}}", RightSideWidth, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top margin
                    //Beginning of top border
                    objStringBuilder.AppendFormat("td.TopBorderContainerLeft{{height:4px;background:{0} url({1}sdi/{2}) repeat-y right;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The corner cells use the logo colour itself, like
                    // LogoSystemMenuContainerCenter, while the outer side cells use the darker
                    // shade.
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat top left;}}", CommonHelper.GetOption("LogoBackgroundColor"), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopLeftNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat top right;}}", CommonHelper.GetOption("LogoBackgroundColor"), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopRightNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top border
                    //Beginning of Logo
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // RenderLogoTextureCss adds any texture declarations after the logo colour.
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("LogoBackgroundColor"), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Logo
                }
                else
                {
                    //Begining of top margin
                    objStringBuilder.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), LeftSideWidth, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64),CommonHelper.RenderBackgroundBlendingCss());
                    // The padding widths are numbers from WorkPlacePadding with "px" appended
                    // here; for example, PaddingLeft 10 gives width:10px.
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenterPaddingLeft{{width:{0}px;background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}",wpp.PaddingLeft, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(),CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenterPaddingRight{{width:{0}px;background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}",wpp.PaddingRight, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(),CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};font-size:4px;line-height:4px;{2}}}", RightSideWidth, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64),CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top margin
                    objStringBuilder.AppendFormat("img.SolidPaddingLeft{{border:0px;height:1px;width:{0}px;}}", wpp.PaddingLeft);
                    // Sizes the Separator images that RenderPageOpen places in the padded top
                    // margin cells.
                    objStringBuilder.AppendFormat("img.SolidPaddingRight{{border:0px;height:1px;width:{0}px;}}", wpp.PaddingRight);
                    //Beginning of top border
                    objStringBuilder.AppendFormat("td.TopBorderContainerLeft{{height:{0}px;background:{1} url({2}sdi/{3}) repeat-y right;font-size:4px;line-height:4px;{4}}}",wpp.PaddingTop, CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(),CommonHelper.RenderBackgroundBlendingCss());
                    // In the padded layout the top border takes PaddingTop as its height. Its
                    // inner cells use part 0 of ContentBackgroundColor, so the padded frame takes
                    // the content colour rather than the logo colour.
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) no-repeat top left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopLeftNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) no-repeat top right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopRightNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;font-size:4px;line-height:4px;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top border
                    //Beginning of Logo
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The padding cells beside the logo use the content colour, so the logo center
                    // is framed by it.
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("LogoBackgroundColor"), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("LogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Logo
                }
            }
            else
            {
                // Two-colour form of the same logo rules: part 1 for the shadow cells and margins,
                // part 0 for the center and corner cells.
                if (!wpp.NeedPadding)
                {
                    //Begining of top margin
                    objStringBuilder.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), LeftSideWidth, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}sdi/{3}) repeat-x bottom;{4}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};{2}}}", RightSideWidth, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top margin

                    //Beginning of top border
                    objStringBuilder.AppendFormat("td.TopBorderContainerLeft{{height:4px;background:{0} url({1}sdi/{2}) repeat-y right;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The corner cells take part 0, matching the center, as in the single-colour
                    // form.
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat top left;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopLeftNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat top right;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopRightNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top border

                    //Beginning of Logo
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Logo
                }
                else
                {
                    //Begining of top margin
                    objStringBuilder.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), LeftSideWidth, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenterPaddingLeft{{width:{0}px;background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}", wpp.PaddingLeft, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopMarginContainerCenterPaddingRight{{width:{0}px;background:{1} url({2}sdi/{3}) repeat-x bottom;font-size:4px;line-height:4px;{4}}}", wpp.PaddingRight, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // Only the outer margin cells carry the LeftSideWidth and RightSideWidth
                    // percentages; the padding cells have fixed pixel widths.
                    objStringBuilder.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};font-size:4px;line-height:4px;{2}}}", RightSideWidth, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top margin
                    objStringBuilder.AppendFormat("img.SolidPaddingLeft{{border:0px;height:1px;width:{0}px;}}", wpp.PaddingLeft);
                    objStringBuilder.AppendFormat("img.SolidPaddingRight{{border:0px;height:1px;width:{0}px;}}", wpp.PaddingRight);
                    //Beginning of top border
                    objStringBuilder.AppendFormat("td.TopBorderContainerLeft{{height:{0}px;background:{1} url({2}sdi/{3}) repeat-y right;font-size:4px;line-height:4px;{4}}}", wpp.PaddingTop, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) no-repeat top left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopLeftNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.TopBorderContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) no-repeat top right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoTopRightNaming());
                    objStringBuilder.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of top border

                    //Beginning of Logo
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Logo
                }
            }
            // The strip under the logo follows the logo's colour rule. Its height goes on the left
            // cell from StripUnderLogoHeight, the same option RenderPageOpen tests to decide
            // whether the strip is drawn.
            if (CommonHelper.GetOption("StripUnderLogoBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    //Begining of Strip Under Logo
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderLogoBackgroundColor"), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    //Begining of Strip Under Logo
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // In the padded layout the strip's padding cells take the content colour, like
                    // every other padded row.
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderLogoBackgroundColor"), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    //Begining of Strip Under Logo
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    //Begining of Strip Under Logo
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderLogoRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Begining of Main Menu
            if (CommonHelper.GetOption("MainMenuAreaBackgroundColor").IndexOf(',') == -1)
            {
                // The main menu center padding comes from MainMenuOffset parts 0 to 3, in top,
                // right, bottom, left order. MainMenuContainerCenterTexture gets the same rule, so
                // render option "4" matches in colour and spacing apart from its class.
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("MainMenuAreaBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3),CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("MainMenuAreaBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("MainMenuAreaBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("MainMenuAreaBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else 
            {
                if (!wpp.NeedPadding)
                {
                    // Two-colour main menu: part 1 for the shadow cells, part 0 for both center
                    // classes.
                    objStringBuilder.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Main Menu
            //Begining of Strip Under Main Menu
            if (CommonHelper.GetOption("StripUnderMainMenuBackgroundColor").IndexOf(',') == -1)
            {
                // The strip under the main menu uses the same scheme, with its height from
                // StripUnderMainMenuHeight and its own texture helper.
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderMainMenuRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Strip Under Main Menu            
            //Begining of Banner
            if (CommonHelper.GetOption("BannerBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    // BannerContainerCenter is aligned to the top and left, with padding from
                    // BannerOffset parts 0 to 3. The one class serves both the header banner row
                    // and the inline banner in the knowledge area.
                    objStringBuilder.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("BannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("BannerBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3),CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.BannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("BannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("BannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOption("BannerBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.BannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("BannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.BannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.BannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Banner
            //Begining of Strip Under Banner
            if (CommonHelper.GetOption("StripUnderBannerBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    // The strip under the banner follows the same scheme, with its height from
                    // StripUnderBannerHeight; the center rule also styles the inline strip drawn
                    // in the knowledge area.
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderBannerBackgroundColor"), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripUnderBannerBackgroundColor"), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripUnderBannerRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Strip Under Banner
            //Begining of Content          
            if (CommonHelper.GetOption("ContentBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    // The content cells take their height from ContentAreaHeight and their width
                    // from WorkPlaceWidth, the same width as the top margin center. The side bar
                    // and no-side-bar center classes differ only in their texture helper.
                    objStringBuilder.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.ColorDarker(CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageContentLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageContentRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.ColorDarker(CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageContentLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The content padding cells get explicit widths from PaddingLeft and
                    // PaddingRight, like the top margin padding cells, so the columns stay aligned
                    // down the page.
                    objStringBuilder.AppendFormat("td.ContentContainerCenterPaddingLeft{{width:{0}px;background-color:{1};}}", wpp.PaddingLeft, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterPaddingRight{{width:{0}px;background-color:{1};}}", wpp.PaddingRight, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.ContentContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageContentRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    // Two-colour content: part 1 for the shadows, part 0 for the centers.
                    objStringBuilder.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageContentLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageContentRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageContentLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.ContentContainerCenterPaddingLeft{{width:{0}px;background-color:{1};}}", wpp.PaddingLeft, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.ContentContainerCenterPaddingRight{{width:{0}px;background-color:{1};}}", wpp.PaddingRight, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.ContentContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageContentRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Content
            //Begining of Strip Above Copyright
            if (CommonHelper.GetOption("StripAboveCopyrightBackgroundColor").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageStripAboveCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of Strip Above Copyright
            //Begining of bottom border, bottom margin and copyright            
            if (CommonHelper.GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
            {
                if (!wpp.NeedPadding)
                {
                    //Beginning of Copyright
                    objStringBuilder.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Copyright
                    objStringBuilder.AppendFormat("td.BottomBorderContainerLeft{{height:4px;background:{0} url({1}sdi/{2}) repeat-y right;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The bottom corner images sit at the bottom left and bottom right, mirroring
                    // the top border corners.
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat bottom left;}}", CommonHelper.GetOption("CopyrightBackgroundColorLeft"), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomLeftNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat bottom right;}}", CommonHelper.GetOption("CopyrightBackgroundColorLeft"), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomRightNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // The bottom margin height is part 2 of WorkPlaceOffset, while the top margin
                    // height is part 0.
                    objStringBuilder.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), CommonHelper.RenderBackgroundBlendingCss());
                    // The bottom margin image repeats along the top edge of the cell, under the
                    // workplace.
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}sdi/{2}) repeat-x top;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    //Beginning of Copyright
                    objStringBuilder.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Copyright
                    objStringBuilder.AppendFormat("td.BottomBorderContainerLeft{{height:{0}px;background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", wpp.PaddingBottom, CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) no-repeat bottom left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomLeftNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) no-repeat bottom right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomRightNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), CommonHelper.RenderBackgroundBlendingCss());
                    // In the padded layout all three center cells of the bottom margin share the
                    // same repeating image and colour.
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.ColorDarker(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 64), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            else
            {
                if (!wpp.NeedPadding)
                {
                    //Beginning of Copyright
                    objStringBuilder.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Copyright
                    objStringBuilder.AppendFormat("td.BottomBorderContainerLeft{{height:4px;background:{0} url({1}sdi/{2}) repeat-y right;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    // Two-colour footer: the corners take part 0 and the shadows and margins part
                    // 1.
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat bottom left;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomLeftNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}sdi/{2}) no-repeat bottom right;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomRightNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}sdi/{2}) repeat-x top;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderBackgroundBlendingCss());
                }
                else
                {
                    //Beginning of Copyright
                    objStringBuilder.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                    objStringBuilder.AppendFormat("td.CopyrightContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    //Ending of Copyright
                    objStringBuilder.AppendFormat("td.BottomBorderContainerLeft{{height:{0}px;background:{1} url({2}sdi/{3}) repeat-y right;{4}}}", wpp.PaddingBottom, CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightLeftNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) no-repeat bottom left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomLeftNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                    objStringBuilder.AppendFormat("td.BottomBorderContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) no-repeat bottom right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomRightNaming());
                    objStringBuilder.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}sdi/{2}) repeat-y left;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightRightNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenterPaddingLeft{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerCenterPaddingRight{{background:{0} url({1}sdi/{2}) repeat-x top;font-size:4px;line-height:4px;{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), pClientImagesLogicalPath, CommonHelper.ShadowImageCopyrightBottomNaming(), CommonHelper.RenderBackgroundBlendingCss());
                    objStringBuilder.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderBackgroundBlendingCss());
                }
            }
            //Ending of bottom border, bottom margin and copyright
            //Begining of css class for the options of main menu
            string MainMenuFloat="left";
            // Main menu items float left unless MainMenuAlign is exactly "2". The float applies to
            // the item, hover, active, texture and separator tables alike.
            if (CommonHelper.GetOption("MainMenuAlign") == "2")
                MainMenuFloat = "right";
            // When the main menu area has a texture, normal items get no background or border, and
            // the active item is styled like the hover item. Without a texture, items get
            // MainMenuBackgroundColor and a border. The active item then keeps the normal colours
            // and adds a pointer image from SystemElementMainMenuPointerNaming at the bottom
            // centre.
            if (CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath).Trim().Length > 0)
            {
                // MainMenuHeight sets both height and line-height, so the label is centred
                // vertically in the item.
                objStringBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};color:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;float:{2};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuInActiveFontColor"), MainMenuFloat);
                objStringBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;float:{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), MainMenuFloat);
                objStringBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;float:{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), MainMenuFloat);
            }
            else
            {
                objStringBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;float:{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), MainMenuFloat);
                objStringBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;float:{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), MainMenuFloat);
                objStringBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background:{1} url({2}) no-repeat bottom center;border:solid 1px {3};color:{4};margin-right:1px;margin-bottom:1px;float:{5};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.SystemElementMainMenuPointerNaming(), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), MainMenuFloat);
            }
            // The padding of the traditional and texture menu cells does not depend on whether the
            // area has a texture.
            objStringBuilder.AppendFormat("td.MainMenuTraditional{{padding:3px;white-space:nowrap;}}");
            objStringBuilder.AppendFormat("table.MainMenuTraditionalTexture{{width:1px;height:{0};float:{1};}}", CommonHelper.GetOption("MainMenuHeight"), MainMenuFloat);
            objStringBuilder.AppendFormat("td.MainMenuTraditionalTexture{{padding:0px;white-space:nowrap;}}");
            string strFontBold = "";
            // MainMenuFontBold "true", in any case, adds bold to the separator text.
            if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true")
                strFontBold = "font-weight:bold;";
            // Render option "4" removes the separator margins and cell padding. Other options keep
            // 1px and 2px margins and 3px vertical padding, matching the traditional item tables.
            // The separator line height comes from CalculateLineHeightByFontSize applied to
            // MainMenuFontSize.
            if (CommonHelper.GetOption("MainMenuRenderOption").Trim() != "4")
            {
                objStringBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;float:{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), MainMenuFloat);
                objStringBuilder.AppendFormat("td.MainMenuSeparator{{padding-top:3px;padding-bottom:3px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), strFontBold);
            }
            else
            {
                objStringBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};float:{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), MainMenuFloat);
                objStringBuilder.AppendFormat("td.MainMenuSeparator{{padding:0px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), strFontBold);
            }
            //Ending of css class for the options of main menu

            return objStringBuilder.ToString();
        }

        #endregion
        
    }
    
    #endregion
}
