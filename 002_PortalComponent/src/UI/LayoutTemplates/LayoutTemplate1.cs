using System;
using System.Web;
using System.Text;
using System.Collections;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.LayoutTemplates
{
    /// <summary>
    /// Page layout with header bands stacked above a content area that may carry a side bar on
    /// either side. All state is fixed at construction or through the properties. The render
    /// methods only read fields, options and Menu, so the open and close halves stay consistent as
    /// long as that state does not change between the two calls.
    /// </summary>
    public class LayoutTemplate1 : PortalComponentBase
    {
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
        /// Image path handed to KnowledgeUI and KnowledgeReference; the static RenderCss takes its
        /// own path argument instead of reading this field.
        /// </summary>
        private string mClientImagesLogicalPath = "";

        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// When true, forces the layout without a side bar even if the active page menu would show
        /// one. Every layout check pairs it with ActivePageMenu.PageMenuHide, and the full
        /// constructors set it from the active page name.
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
        /// Extra gate for the FastTag side-bar panel: the panel appears only when this is true and
        /// the FastTagHidden option is "false". Only the first full constructor can set it, so a
        /// template built with the second constructor never shows that panel.
        /// </summary>
        private bool mFastTag = false;

        public bool FastTag
        {
            get { return mFastTag; }
            set { mFastTag = value; }
        }

        /// <summary>
        /// Inserted as markup between the anchor tags of the default logo cell, in both the inline
        /// and the layered logo variant; only the first full constructor sets it.
        /// </summary>
        private string mLogo = "";

        public string Logo
        {
            get { return mLogo; }
            set { mLogo = value; }
        }


        /// <summary>
        /// Markup written after any admin texture UI inside the BannerContainer cell, whether that
        /// cell lands in the header band or inside the content area when BannerPosition is "2".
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
        /// Markup for the page bar cell written by RenderPageClose in every page-bar layout; only
        /// the second full constructor sets it.
        /// </summary>
        private string mPageBar = "";

        public string PageBar
        {
            get { return mPageBar; }
            set { mPageBar = value; }
        }

        /// <summary>
        /// Admin-only extra markup keyed by container name plus "Action" or "UI", for example
        /// "BannerContainerCenterAction". The Action text is spliced into the container's opening
        /// td tag and the UI text starts the cell body. Entries are read only when Menu.UserAdmin
        /// is 1 and the ShowFreeTextureElementUploads option reads "true". Each value is cast to
        /// string, so a non-string value throws InvalidCastException, while a null value formats as
        /// empty text.
        /// </summary>
        private PortalHashTable mTextureElementUploads = new PortalHashTable();

        public PortalHashTable TextureElementUploads
        {
            get { return mTextureElementUploads; }
            set { mTextureElementUploads = value; }
        }

        /// <summary>
        /// Leaves every field at its initializer, including a null Menu, so Menu and the other
        /// properties must be set before any render method is called.
        /// </summary>
        public LayoutTemplate1()
        {
        }

        public LayoutTemplate1(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, bool pPrintFriendly, bool pFastTag, string pLogo, string pBanner, PortalHashTable pTextureElementUploads)
        {
            mMenu = null;
            mWholeUrl = "";
            mClientImagesLogicalPath = "";
            mPageMenuHide = false;
            mPrintFriendly = false;
            mFastTag = false;
            mLogo = "";
            mBanner = "";
            mCopyrightIcon = "";
            mPageBar = "";
            mTextureElementUploads = new PortalHashTable();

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

            // Pages whose ActivePageMenuName equals one of these enum member names drop the side
            // bar whatever the page menu's own flag says. The string comparison is case-sensitive.
            // A null pMenu throws NullReferenceException here, after the fields have already been
            // assigned.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
                mPageMenuHide = true;
        }

        public LayoutTemplate1(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pClientImagesLogicalPath, bool pPrintFriendly, string pCopyrightIcon, string pPageBar, PortalHashTable pTextureElementUploads)
        {
            mMenu = null;
            mWholeUrl = "";
            mClientImagesLogicalPath = "";
            mPageMenuHide = false;
            mPrintFriendly = false;
            mFastTag = false;
            mLogo = "";
            mBanner = "";
            mCopyrightIcon = "";
            mPageBar = "";
            mTextureElementUploads = new PortalHashTable();

            UserName = pUserName;
            mMenu = pMenu;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            mCopyrightIcon = pCopyrightIcon;
            mPageBar = pPageBar;
            mTextureElementUploads = pTextureElementUploads;

            // Same list of system pages as in the other constructor, so both construction paths
            // hide the side bar for the same pages.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
                mPageMenuHide = true;
        }

        /// <summary>
        /// Returns the upper half of the frame, from the body tag down into the content area. It
        /// leaves open the ContentContainer cell, the inner content table and its first row, plus
        /// the KnowledgeArea or KnowledgeAreaWithPageMenuHidden cell, and RenderPageClose closes
        /// exactly these. Header bands come in a fixed sequence: logo and system menu, strip under
        /// logo, then the main menu and banner groups in LayoutOrder, then the content area.
        /// </summary>
        public string RenderPageOpen()
        {
            StringBuilder vHtml = new StringBuilder("");

            vHtml.Append("<body class='NormalPage'>\n\n");

            // WorkPlace wraps WorkTable in a single cell; both stay open until the last append of
            // RenderPageClose.
            vHtml.Append("<table class='WorkPlace' id='WorkPlace' cellspacing='0' cellpadding='0'><tr><td>\n");
            vHtml.Append("<table class='WorkTable' id='WorkTable' cellspacing='0' cellpadding='0'>\n\n");

            #region logo system menu
            // With the logo shown, the row holds the separator image and then either the
            // customized content or the default logo and system-menu table. With it hidden, the
            // else branch writes only a row with the separator image.
            if (!mMenu.ActivePageMenu.LogoHide)
            {
                string vLogoSystemMenuAction = "";
                string vLogoSystemMenuUI = "";
                // Admin texture markup is used only for a UserAdmin value of exactly 1 and an
                // option that trims and lowercases to "true", so " True " counts but "yes" does
                // not. Every container in this class uses the same test.
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vLogoSystemMenuAction = (string) TextureElementUploads["LogoSystemMenuContainerCenterAction"];
                    vLogoSystemMenuUI = (string) TextureElementUploads["LogoSystemMenuContainerCenterUI"];
                }
                // The Action text lands inside the opening td tag after the id attribute, so it
                // has to be attribute markup or empty. The UI text becomes the first content of
                // the cell, which stays open until after the logo content.
                vHtml.AppendFormat("<tr><td class='LogoSystemMenuContainer' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", vLogoSystemMenuAction, vLogoSystemMenuUI);

                // The separator image sits in its own SolidPage table directly under the
                // container's opening, above both the customized and the default logo content.
                vHtml.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n", BaseUrl);

                // A non-blank LogoCustomizedContent option replaces the whole default logo and
                // system-menu table. It is resolved through KnowledgeReference with the current
                // user, URLs and menu, and the result is appended as is.
                string vLogoCustomizedContent = CommonHelper.GetOption("LogoCustomizedContent");
                if (vLogoCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference vKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, vLogoCustomizedContent, "");
                    vHtml.Append(vKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    vHtml.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    vHtml.Append("<tr>\n");
                    // Only the text "false", after trimming and lowercasing, selects the inline
                    // logo; any other value, an empty one included, selects the absolutely
                    // positioned layer.
                    if (CommonHelper.GetOption("LogoLayered").Trim().ToLower() == "false")
                    {
                        vHtml.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
                        vHtml.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        vHtml.Append("</td>\n");
                    }
                    else
                    {
                        vHtml.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
                        // Elements 0 and 3 of the LogoOffset option become margin-top and
                        // margin-left of the positioned layer. This matches the top, right,
                        // bottom, left order used for FastSearchOffset below.
                        vHtml.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3), CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        vHtml.Append("</td> \n");
                    }
                    vHtml.Append("<td class='SystemMenu'>\n");
                    // The system menu is rendered only in this default branch; customized logo
                    // content suppresses it entirely.
                    vHtml.AppendFormat("{0}\n", mMenu.RenderSystemMenu(mWholeUrl));
                    vHtml.Append("</td>\n");
                    vHtml.Append("</tr>\n");
                    vHtml.Append("</table>\n\n");
                }

                vHtml.Append("</td></tr>\n\n");
            }
            else
            {
                vHtml.Append("<tr><td>\n");
                vHtml.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n", BaseUrl);
                vHtml.Append("</td></tr>\n\n");
            }

            // A strip height of "0px", "0%" or blank counts as switched off; any other text, such
            // as "0" or "0em", still emits the row. The strip also disappears whenever the logo
            // row is hidden. The option is read and trimmed again for each comparison.
            if (CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0px" &&
                CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0%" &&
                CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "" &&
                !mMenu.ActivePageMenu.LogoHide)
            {
                string vStripUnderLogoAction = "";
                string vStripUnderLogoUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vStripUnderLogoAction = (string) TextureElementUploads["StripUnderLogoContainerCenterAction"];
                    vStripUnderLogoUI = (string) TextureElementUploads["StripUnderLogoContainerCenterUI"];
                }
                vHtml.AppendFormat("<tr><td class='StripUnderLogoContainer' id='StripUnderLogoContainerCenter' {0}>{1}</td></tr>\n\n", vStripUnderLogoAction, vStripUnderLogoUI);
            }
            #endregion

            #region main menu
            // Main menu and banner rows go into separate buffers, so LayoutOrder can decide which
            // group comes first before either is appended to the page.
            StringBuilder vMainMenuTag = new StringBuilder("");
            StringBuilder vBannerTag = new StringBuilder("");
            if (!mMenu.ActivePageMenu.MainMenuHide)
            {
                string vMainMenuAction = "";
                string vMainMenuUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vMainMenuAction = (string) TextureElementUploads["MainMenuContainerCenterAction"];
                    vMainMenuUI = (string) TextureElementUploads["MainMenuContainerCenterUI"];
                }

                // Render option "4" only changes the cell class to MainMenuContainerTexture. Both
                // branches otherwise write the same traditional main menu and optional fast
                // search. RenderCss gives the two classes identical rules but lays out the
                // separators differently for option "4".
                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4")
                {
                    vMainMenuTag.AppendFormat("<tr><td class='MainMenuContainerTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", vMainMenuAction, vMainMenuUI);
                    vMainMenuTag.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());

                    // FastSearchPosition "3" puts the search box in the main menu cell, while the
                    // side bar shows it only for "1". Any single option value therefore shows the
                    // box in at most one of the two places, and only if the main menu row itself
                    // is shown.
                    if (CommonHelper.GetOption("FastSearchPosition") == "3")
                    {
                        // KnowledgeUI is built on each call with the page context from the base
                        // class and rendered in Query mode to produce the search form.
                        KnowledgeUI vKnowledgeUI = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                        // MainMenuAlign "1" floats the search table right; any other value floats
                        // it left. RenderCss floats the menu items right only for "2". With "1"
                        // the menu therefore sits left and the search right, and with "2" the two
                        // swap sides.
                        if (CommonHelper.GetOption("MainMenuAlign") == "1")
                        {
                            // Elements 0 to 3 of FastSearchOffset feed margin-top, margin-right,
                            // margin-bottom and margin-left in that order. FastSearchWidth is
                            // inserted verbatim as the CSS width, so it must carry its own unit.
                            vMainMenuTag.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                                      CommonHelper.GetOption("FastSearchWidth"),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                                      "border='0' cellspacing='0' cellpadding='0'",
                                                      vKnowledgeUI.Render(PageModeEnum.Query));
                        }
                        else
                        {
                            vMainMenuTag.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                                      CommonHelper.GetOption("FastSearchWidth"),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                                      "border='0' cellspacing='0' cellpadding='0'",
                                                      vKnowledgeUI.Render(PageModeEnum.Query));
                        }
                    }

                    vMainMenuTag.Append("</td></tr>\n\n");
                }
                else
                {
                    // Same content as the texture branch, under the plain MainMenuContainer class;
                    // the row is closed only after the optional search table.
                    vMainMenuTag.AppendFormat("<tr><td class='MainMenuContainer' id='MainMenuContainerCenter' {0}>{1}\n\n", vMainMenuAction, vMainMenuUI);
                    vMainMenuTag.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());

                    if (CommonHelper.GetOption("FastSearchPosition") == "3")
                    {
                        KnowledgeUI vKnowledgeUI = new KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                        if (CommonHelper.GetOption("MainMenuAlign") == "1")
                        {
                            vMainMenuTag.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                                      CommonHelper.GetOption("FastSearchWidth"),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                                      "border='0' cellspacing='0' cellpadding='0'",
                                                      vKnowledgeUI.Render(PageModeEnum.Query));
                        }
                        else
                        {
                            vMainMenuTag.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                                      CommonHelper.GetOption("FastSearchWidth"),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                                      CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                                      "border='0' cellspacing='0' cellpadding='0'",
                                                      vKnowledgeUI.Render(PageModeEnum.Query));
                        }
                    }

                    vMainMenuTag.Append("</td></tr>\n\n");
                }
            }

            // The strip under the main menu goes into the menu buffer, so it moves with the menu
            // when LayoutOrder puts the banner first. It takes no admin texture markup.
            if (CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0px" &&
                    CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0%" &&
                    CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "" &&
                !mMenu.ActivePageMenu.MainMenuHide)
                vMainMenuTag.AppendFormat("<tr><td class='StripUnderMainMenuContainer' id='StripUnderMainMenuContainerCenter'></td></tr>\n\n");
            #endregion

            #region banner
            // The header banner needs a non-zero BannerHeight, a BannerPosition other than "2" and
            // a page that does not hide banners. Position "2" moves the banner into the content
            // cell instead, through RenderContentOpenArea or the branch without a side bar, so the
            // banner is written in at most one place.
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" &&
                CommonHelper.GetOption("BannerHeight").Trim() != "0%" &&
                CommonHelper.GetOption("BannerHeight").Trim() != "" &&
                CommonHelper.GetOption("BannerPosition").Trim() != "2" &&
                !mMenu.ActivePageMenu.BannerHide)
            {
                string vBannerAction = "";
                string vBannerUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vBannerAction = (string) TextureElementUploads["BannerContainerCenterAction"];
                    vBannerUI = (string) TextureElementUploads["BannerContainerCenterUI"];
                }
                // Order inside the cell: the admin Action inside the tag, then the admin UI, then
                // the Banner markup.
                vBannerTag.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", vBannerAction, vBannerUI, mBanner);
            }

            // The strip under the banner repeats all of the banner's conditions, so it never
            // appears without the header banner. For example, BannerHeight "0px" with
            // StripUnderBannerHeight "4px" yields neither row.
            if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" &&
                    CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" &&
                    CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "" &&
                    CommonHelper.GetOption("BannerHeight").Trim() != "0px" &&
                    CommonHelper.GetOption("BannerHeight").Trim() != "0%" &&
                    CommonHelper.GetOption("BannerHeight").Trim() != "" &&
                    CommonHelper.GetOption("BannerPosition").Trim() != "2" &&
                !mMenu.ActivePageMenu.BannerHide)
                vBannerTag.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");

            // LayoutOrder "2" puts the banner group above the main menu group; any other value,
            // blank included, keeps the menu first.
            if (CommonHelper.GetOption("LayoutOrder").Trim().ToLower() == "2")
            {
                vHtml.Append(vBannerTag.ToString());
                vHtml.Append(vMainMenuTag.ToString());
            }
            else
            {
                vHtml.Append(vMainMenuTag.ToString());
                vHtml.Append(vBannerTag.ToString());
            }
            #endregion

            #region content open area
            // The class of the content cell and its texture keys depend on whether the side bar is
            // shown; the id is ContentContainerCenter in both layouts.
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                string vContentAction = "";
                string vContentUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vContentAction = (string) TextureElementUploads["ContentContainerCenterAction"];
                    vContentUI = (string) TextureElementUploads["ContentContainerCenterUI"];
                }
                vHtml.AppendFormat("<tr><td class='ContentContainer' id='ContentContainerCenter' {0}>{1}\n\n", vContentAction, vContentUI);
            }
            else
            {
                string vContentAction = "";
                string vContentUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vContentAction = (string) TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                    vContentUI = (string) TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                }
                vHtml.AppendFormat("<tr><td class='ContentContainerWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", vContentAction, vContentUI);
            }

            // The breadcrumb goes above the content table only when the banner sits in the header
            // (non-zero height, position not "2") and BreadcrumbStyle is neither "3" nor "4". The
            // test for the in-content breadcrumb is the exact negation of these six option checks,
            // so a visible breadcrumb is written in exactly one place. BannerHide is not part of
            // this test, so a hidden banner with a non-zero height still puts the breadcrumb here.
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" &&
                CommonHelper.GetOption("BannerHeight").Trim() != "0%" &&
                CommonHelper.GetOption("BannerHeight").Trim() != "" &&
                CommonHelper.GetOption("BannerPosition").Trim() != "2" &&
                    CommonHelper.GetOption("BreadcrumbStyle").Trim() != "3" &&
                    CommonHelper.GetOption("BreadcrumbStyle").Trim() != "4" &&
                !mMenu.ActivePageMenu.BreadcrumbHide)
            {
                vHtml.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                string vBreadcrumbAction = "";
                string vBreadcrumbUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // This top breadcrumb uses the WithoutSideBar texture keys and class even when
                    // the side bar is shown.
                    vBreadcrumbAction = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                    vBreadcrumbUI = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                }
                vHtml.Append("<tr>\n");
                vHtml.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", vBreadcrumbAction, vBreadcrumbUI);
                vHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                vHtml.Append("</td>\n");
                vHtml.Append("</tr>\n\n");
                vHtml.Append("<tr>\n");
                // An empty BreadcrumbContainerBottom row follows every breadcrumb, both here and
                // in the in-content variants.
                vHtml.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
                vHtml.Append("</tr>\n\n");
                vHtml.Append("</table>\n\n");
            }

            // The inner content table is left open here with one open row, and RenderPageClose
            // closes both. ContentAreaHeight goes verbatim into the inline height.
            vHtml.AppendFormat("<table {0} style='height:{1};'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetOption("ContentAreaHeight"));
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                // SideBarPosition "2" puts the content on the left, and RenderPageClose appends
                // the side bar after it. Any other value writes the side bar cell first, here, and
                // then opens the content cell.
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    vHtml.Append("<tr>\n");
                    vHtml.Append(RenderContentOpenArea());
                }
                else
                {
                    vHtml.Append("<tr>\n");
                    vHtml.Append(RenderSideBar());
                    vHtml.Append(RenderContentOpenArea());
                }
            }
            else
            {
                // Without a side bar the content gets a single KnowledgeAreaWithPageMenuHidden
                // cell. A banner or breadcrumb placed inside it repeats the logic of
                // RenderContentOpenArea inline.
                vHtml.Append("<tr>\n");
                vHtml.Append("<td class='KnowledgeAreaWithPageMenuHidden' style='text-align:left;vertical-align:top;'>\n");

                // Runs when the banner is not in the header or the breadcrumb style is "3" or "4",
                // the complement of the top-breadcrumb test above.
                if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" ||
                        CommonHelper.GetOption("BannerHeight").Trim() == "0%" ||
                        CommonHelper.GetOption("BannerHeight").Trim() == "" ||
                        CommonHelper.GetOption("BannerPosition").Trim() == "2" ||
                        CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" ||
                        CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
                {
                    // Within that case the banner is drawn here only for position "2" with a
                    // non-zero height. A zero height, or breadcrumb style "3"/"4" with a header
                    // banner, skips it, because the banner is then off or already in the header.
                    if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" &&
                        CommonHelper.GetOption("BannerHeight").Trim() != "0%" &&
                        CommonHelper.GetOption("BannerHeight").Trim() != "" &&
                        CommonHelper.GetOption("BannerPosition").Trim() == "2" &&
                    !mMenu.ActivePageMenu.BannerHide)
                    {
                        string vBannerAction = "";
                        string vBannerUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            vBannerAction = (string) TextureElementUploads["BannerContainerCenterAction"];
                            vBannerUI = (string) TextureElementUploads["BannerContainerCenterUI"];
                        }

                        vHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        vHtml.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", vBannerAction, vBannerUI, mBanner);

                        // Unlike the header strip, this one checks only its own height, because
                        // the enclosing test already requires a visible banner.
                        if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" &&
                            CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" &&
                            CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                            vHtml.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");

                        vHtml.Append("</table>");
                    }

                    // Breadcrumb at the top of the content column, kept apart from the page body
                    // by a trailing line break.
                    if (!mMenu.ActivePageMenu.BreadcrumbHide)
                    {
                        vHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                        string vBreadcrumbAction = "";
                        string vBreadcrumbUI = "";
                        string vBreadcrumbWithoutSideBarAction = "";
                        string vBreadcrumbWithoutSideBarUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            vBreadcrumbAction = (string) TextureElementUploads["BreadcrumbContainerAction"];
                            vBreadcrumbUI = (string) TextureElementUploads["BreadcrumbContainerUI"];
                            vBreadcrumbWithoutSideBarAction = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                            vBreadcrumbWithoutSideBarUI = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                        }

                        if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                            vHtml.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", vBreadcrumbAction, vBreadcrumbUI);
                        else
                            vHtml.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", vBreadcrumbWithoutSideBarAction, vBreadcrumbWithoutSideBarUI);

                        vHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());

                        vHtml.Append("</td></tr>\n\n");
                        vHtml.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                        vHtml.Append("</table>");

                        vHtml.Append("<br/>");
                    }
                }
            }
            #endregion

            return vHtml.ToString();
        }


        public string RenderPageClose()
        {
            StringBuilder vHtml = new StringBuilder("");

            string vPageBarAction = "";
            string vPageBarUI = "";
            string vPageBarWithoutSideBarAction = "";
            string vPageBarWithoutSideBarUI = "";
            // Both the plain and the WithoutSideBar page-bar texture values are fetched up front,
            // because which pair is used depends on the branches below.
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                vPageBarAction = (string) TextureElementUploads["PageBarAction"];
                vPageBarUI = (string) TextureElementUploads["PageBarUI"];
                vPageBarWithoutSideBarAction = (string) TextureElementUploads["PageBarWithoutSideBarAction"];
                vPageBarWithoutSideBarUI = (string) TextureElementUploads["PageBarWithoutSideBarUI"];
            }

            #region content close area
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                // Side bar on the right: the content cell closes, the side bar cell follows in the
                // same row, and then the row closes.
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    vHtml.Append("</td>\n");
                    vHtml.Append(RenderSideBar());
                    vHtml.Append("</tr>\n\n");

                    // Without braces this if governs the whole inner if/else, so a hidden page bar
                    // skips both page-bar styles.
                    if (!mMenu.ActivePageMenu.PageBarHide)
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            vHtml.Append("<tr>\n");
                            vHtml.AppendFormat("<td class='PageBar' id='Pagebar' {0}>{1}{2}</td>\n", vPageBarAction, vPageBarUI, mPageBar);
                            vHtml.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            vHtml.Append("</tr>\n\n");
                        }
                        else
                        {
                            vHtml.Append("<tr>\n");
                            vHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", vPageBarWithoutSideBarAction, vPageBarWithoutSideBarUI, mPageBar);
                            vHtml.Append("</tr>\n\n");
                        }
                }
                else
                {
                    // With the side bar on the left, RenderPageOpen has already written it, so
                    // only the content cell and row close here.
                    vHtml.Append("</td>\n");
                    vHtml.Append("</tr>\n\n");

                    if (!mMenu.ActivePageMenu.PageBarHide)
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            // Mirror of the right-side layout: the empty SideBarBlow cell comes
                            // first so it sits under the left side bar.
                            vHtml.Append("<tr>\n");
                            vHtml.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            vHtml.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", vPageBarAction, vPageBarUI, mPageBar);
                            vHtml.Append("</tr>\n\n");
                        }
                        else
                        {
                            vHtml.Append("<tr>\n");
                            vHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", vPageBarWithoutSideBarAction, vPageBarWithoutSideBarUI, mPageBar);
                            vHtml.Append("</tr>\n\n");
                        }
                }
            }
            else
            {
                // Single-column layout: the page bar uses the WithoutSideBar class and keys, with
                // no colspan because the row has only one cell.
                vHtml.Append("</td>\n");
                vHtml.Append("</tr>\n\n");

                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    vHtml.Append("<tr>\n");
                    vHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n", vPageBarWithoutSideBarAction, vPageBarWithoutSideBarUI, mPageBar);
                    vHtml.Append("</tr>\n\n");
                }
            }

            // Closes the inner content table opened by RenderPageOpen, then the ContentContainer
            // cell and its row.
            vHtml.Append("</table>\n\n");

            vHtml.Append("</td></tr>\n\n");
            #endregion

            #region copyright
            if (!mMenu.ActivePageMenu.CopyrightHide)
            {
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    string vStripAboveCopyrightAction = "";
                    string vStripAboveCopyrightUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        vStripAboveCopyrightAction = (string) TextureElementUploads["StripAboveCopyrightContainerCenterAction"];
                        vStripAboveCopyrightUI = (string) TextureElementUploads["StripAboveCopyrightContainerCenterUI"];
                    }
                    vHtml.AppendFormat("<tr><td class='StripAboveCopyrightContainer' id='StripAboveCopyrightContainerCenter' {0}>{1}</td></tr>\n\n", vStripAboveCopyrightAction, vStripAboveCopyrightUI);
                }

                string vCopyrightAction = "";
                string vCopyrightUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    vCopyrightAction = (string) TextureElementUploads["CopyrightContainerCenterAction"];
                    vCopyrightUI = (string) TextureElementUploads["CopyrightContainerCenterUI"];
                }
                vHtml.AppendFormat("<tr><td class='CopyrightContainer' id='CopyrightContainerCenter' {0}>{1}\n\n", vCopyrightAction, vCopyrightUI);

                string vCopyrightCustomizedContent = CommonHelper.GetOption("CopyrightCustomizedContent");
                if (vCopyrightCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference vKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, vCopyrightCustomizedContent, "");
                    vHtml.Append(vKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    vHtml.AppendFormat("<table height='100%' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                    if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                    {
                        vHtml.Append("<tr>\n");
                        vHtml.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        vHtml.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        vHtml.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        vHtml.Append("</tr>\n\n");
                    }
                    else
                    {
                        vHtml.Append("<tr>\n");
                        vHtml.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        vHtml.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        vHtml.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        vHtml.Append("</tr>\n\n");
                    }

                    vHtml.Append("</table>\n\n");
                }

                vHtml.Append("</td></tr>\n\n");
            }
            #endregion

            // Closes WorkTable, then the single cell, row and table of WorkPlace opened at the
            // start of RenderPageOpen.
            vHtml.Append("</table>\n\n");
            vHtml.Append("</td></tr></table>\n\n");

            return vHtml.ToString();
        }

        /// <summary>
        /// Builds the side bar cell, with its panels in the enumeration order of
        /// CommonHelper.FastPanelSerials. Each key is trimmed, lowercased and compared with the
        /// panel names, so a key matches at most one panel and unknown keys add nothing.
        /// SideBarColumnStyle "2" or "3" wraps panels in plain tables; any other style uses
        /// PortalRoundCornerGrid. A panel whose customized-container option is non-blank gets a
        /// plain table whose inner cell has no class.
        /// </summary>
        private string RenderSideBar()
        {
            StringBuilder vHtml = new StringBuilder("");

            string vSideBarAction = "";
            string vSideBarUI = "";
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                vSideBarAction = (string) TextureElementUploads["SideBarAction"];
                vSideBarUI = (string) TextureElementUploads["SideBarUI"];
            }

            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2" ||
                CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                vHtml.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", vSideBarAction, vSideBarUI);

                // The enumeration order decides the vertical order of the panels; each entry's
                // Value is cast to int, so it must hold a boxed int.
                foreach (DictionaryEntry vEntry in CommonHelper.FastPanelSerials)
                {
                    string vKey = (string) vEntry.Key;
                    int vValue = (int) vEntry.Value;
                    // The search panel appears here only for FastSearchPosition "1". Like the info
                    // and login panels, it is added even when its rendered text is empty, whereas
                    // the page menu, tag, access, content and link panels are skipped when blank.
                    if (vKey.Trim().ToLower() == "FastSearch".Trim().ToLower() &&
                        CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" &&
                        CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        string vFastSearch = mMenu.RenderFastSearch();
                        // A non-blank customized container drops the class from the inner cell,
                        // while the outer table keeps the FastSearchContainer class.
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            vHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td class='FastSearchContainer'>{0}</td>\n", vFastSearch);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                        else
                        {
                            vHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td>{0}</td>\n", vFastSearch);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                    }
                    if (vKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" ||
                            CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu)
                        {
                            // The page menu is rendered before deciding how to wrap it; a blank
                            // result adds nothing, not even the spacing break.
                            string vPageMenu = mMenu.RenderSubMenuPageMenu();
                            if (vPageMenu.Trim().Length > 0)
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    vHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td class='PageMenuContainer'>{0}</td>\n", vPageMenu);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                                else
                                {
                                    vHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td>{0}</td>\n", vPageMenu);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                        }
                    // Needs both the option and the FastTag field; of the full constructors, only
                    // the first can make that field true.
                    if (vKey.Trim().ToLower() == "FastTag".Trim().ToLower() &&
                        CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag)
                    {
                        string vFastTag = mMenu.RenderFastTag();
                        if (vFastTag.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                vHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td class='FastTagContainer'>{0}</td>\n", vFastTag);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastTag);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastLogin".Trim().ToLower())
                        if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" ||
                            CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu)
                            if (mMenu.UserName.Trim().Length == 0)
                            {
                                string vFastLogin = mMenu.RenderFastLogin();
                                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                                {
                                    vHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td class='FastLoginContainer'>{0}</td>\n", vFastLogin);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                                else
                                {
                                    vHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td>{0}</td>\n", vFastLogin);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                            }
                    if (vKey.Trim().ToLower() == "FastAccess".Trim().ToLower() &&
                        CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        string vFastAccess = mMenu.RenderFastAccess();
                        if (vFastAccess.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                vHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td class='FastAccessContainer'>{0}</td>\n", vFastAccess);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastAccess);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastInfo".Trim().ToLower() &&
                        CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        string vFastInfo = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            vHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td class='FastInfoContainer'>{0}</td>\n", vFastInfo);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                        else
                        {
                            vHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td>{0}</td>\n", vFastInfo);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                    }
                    if (vKey.Trim().ToLower() == "FastContent".Trim().ToLower() &&
                        CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        string vFastContent = mMenu.RenderFastContent();
                        if (vFastContent.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                vHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td class='FastContentContainer'>{0}</td>\n", vFastContent);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastContent);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastLink".Trim().ToLower() &&
                        CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string vFastLink = mMenu.RenderFastLink();
                        if (vFastLink.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                vHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td class='FastLinkContainer'>{0}</td>\n", vFastLink);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastLink);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                }

                vHtml.Append("</td>\n");
            }
            else
            {
                // Rounded-corner branch: the panels follow the same order and conditions as the
                // plain branch. Each panel without a customized container is wrapped by a
                // PortalRoundCornerGrid of its panel kind and followed by a bare line break.
                vHtml.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", vSideBarAction, vSideBarUI);

                foreach (DictionaryEntry vEntry in CommonHelper.FastPanelSerials)
                {
                    string vKey = (string) vEntry.Key;
                    int vValue = (int) vEntry.Value;
                    if (vKey.Trim().ToLower() == "FastSearch".Trim().ToLower() &&
                        CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" &&
                        CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        string vFastSearch = mMenu.RenderFastSearch();

                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            // The grid receives the rendered panel HTML together with the panel
                            // kind, and its Render result is appended in place of the plain table.
                            PortalRoundCornerGrid vFastSearchRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel, vFastSearch);
                            vHtml.Append(vFastSearchRoundGrid.Render());
                            vHtml.Append("<br/>");
                        }
                        else
                        {
                            vHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td>{0}</td>\n", vFastSearch);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                    }
                    if (vKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" ||
                            CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu)
                        {
                            string vPageMenu = mMenu.RenderSubMenuPageMenu();
                            if (vPageMenu.Trim().Length > 0)
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    PortalRoundCornerGrid vPageMenuRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel, vPageMenu);
                                    vHtml.Append(vPageMenuRoundGrid.Render());
                                    vHtml.Append("<br/>");
                                }
                                else
                                {
                                    vHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td>{0}</td>\n", vPageMenu);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                        }
                    if (vKey.Trim().ToLower() == "FastTag".Trim().ToLower() &&
                        CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag)
                    {
                        string vFastTag = mMenu.RenderFastTag();
                        if (vFastTag.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                PortalRoundCornerGrid vFastTagRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel, vFastTag);
                                vHtml.Append(vFastTagRoundGrid.Render());
                                vHtml.Append("<br/>");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastTag);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastLogin".Trim().ToLower())
                        if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" ||
                            CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu)
                            if (mMenu.UserName.Trim().Length == 0)
                            {
                                string vFastLogin = mMenu.RenderFastLogin();
                                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                                {
                                    PortalRoundCornerGrid vFastLoginRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel, vFastLogin);
                                    vHtml.Append(vFastLoginRoundGrid.Render());
                                    vHtml.Append("<br/>");
                                }
                                else
                                {
                                    vHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vHtml.AppendFormat("<td>{0}</td>\n", vFastLogin);
                                    vHtml.Append("</tr></table>\n");
                                    vHtml.Append("<br/>\n\n");
                                }
                            }
                    if (vKey.Trim().ToLower() == "FastAccess".Trim().ToLower() &&
                        CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        string vFastAccess = mMenu.RenderFastAccess();
                        if (vFastAccess.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                PortalRoundCornerGrid vFastAccessRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel, vFastAccess);
                                vHtml.Append(vFastAccessRoundGrid.Render());
                                vHtml.Append("<br/>");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastAccess);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastInfo".Trim().ToLower() &&
                        CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        string vFastInfo = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            PortalRoundCornerGrid vFastInfoRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel, vFastInfo);
                            vHtml.Append(vFastInfoRoundGrid.Render());
                            vHtml.Append("<br/>");
                        }
                        else
                        {
                            vHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vHtml.AppendFormat("<td>{0}</td>\n", vFastInfo);
                            vHtml.Append("</tr></table>\n");
                            vHtml.Append("<br/>\n\n");
                        }
                    }
                    if (vKey.Trim().ToLower() == "FastContent".Trim().ToLower() &&
                        CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        string vFastContent = mMenu.RenderFastContent();
                        if (vFastContent.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                PortalRoundCornerGrid vFastContentRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel, vFastContent);
                                vHtml.Append(vFastContentRoundGrid.Render());
                                vHtml.Append("<br/>");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastContent);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                    if (vKey.Trim().ToLower() == "FastLink".Trim().ToLower() &&
                        CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string vFastLink = mMenu.RenderFastLink();
                        if (vFastLink.Trim().Length > 0)
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                PortalRoundCornerGrid vFastLinkRoundGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel, vFastLink);
                                vHtml.Append(vFastLinkRoundGrid.Render());
                                vHtml.Append("<br/>");
                            }
                            else
                            {
                                vHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vHtml.AppendFormat("<td>{0}</td>\n", vFastLink);
                                vHtml.Append("</tr></table>\n");
                                vHtml.Append("<br/>\n\n");
                            }
                    }
                }

                vHtml.Append("</td>\n");
            }

            return vHtml.ToString();
        }

        /// <summary>
        /// Opens the KnowledgeArea cell used when a side bar is shown, and leaves it open for the
        /// page body until RenderPageClose. When the banner is not in the header or the breadcrumb
        /// style is "3" or "4", it first adds the position-"2" banner and the breadcrumb at the top
        /// of the cell. It is called only from the side-bar branches of RenderPageOpen.
        /// </summary>
        private string RenderContentOpenArea()
        {
            StringBuilder vHtml = new StringBuilder("");

            vHtml.Append("<td class='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");
            // Example: BannerHeight "100px", BannerPosition "2" and BreadcrumbStyle "1" pass this
            // test through the position. The inner banner test also passes, so banner and then
            // breadcrumb appear here, and the header shows neither.
            if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" ||
                CommonHelper.GetOption("BannerHeight").Trim() == "0%" ||
                CommonHelper.GetOption("BannerHeight").Trim() == "" ||
                CommonHelper.GetOption("BannerPosition").Trim() == "2" ||
                CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" ||
                CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
            {
                if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" &&
                    CommonHelper.GetOption("BannerHeight").Trim() != "0%" &&
                    CommonHelper.GetOption("BannerHeight").Trim() != "" &&
                    CommonHelper.GetOption("BannerPosition").Trim() == "2" &&
                !mMenu.ActivePageMenu.BannerHide)
                {
                    string vBannerAction = "";
                    string vBannerUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        vBannerAction = (string) TextureElementUploads["BannerContainerCenterAction"];
                        vBannerUI = (string) TextureElementUploads["BannerContainerCenterUI"];
                    }

                    vHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    vHtml.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", vBannerAction, vBannerUI, mBanner);

                    if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" &&
                        CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" &&
                        CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                        vHtml.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");

                    vHtml.Append("</table>");
                }

                // The breadcrumb is appended after the banner table, so with both present the
                // banner is always above it.
                if (!mMenu.ActivePageMenu.BreadcrumbHide)
                {
                    vHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                    string vBreadcrumbAction = "";
                    string vBreadcrumbUI = "";
                    string vBreadcrumbWithoutSideBarAction = "";
                    string vBreadcrumbWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        vBreadcrumbAction = (string) TextureElementUploads["BreadcrumbContainerAction"];
                        vBreadcrumbUI = (string) TextureElementUploads["BreadcrumbContainerUI"];
                        vBreadcrumbWithoutSideBarAction = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                        vBreadcrumbWithoutSideBarUI = (string) TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                    }

                    if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                        vHtml.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", vBreadcrumbAction, vBreadcrumbUI);
                    else
                        vHtml.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", vBreadcrumbWithoutSideBarAction, vBreadcrumbWithoutSideBarUI);

                    vHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());

                    vHtml.Append("</td></tr>\n\n");
                    vHtml.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                    vHtml.Append("</table>");

                    vHtml.Append("<br/>");
                }
            }

            return vHtml.ToString();
        }

        /// <summary>
        /// Returns CSS rules, with nothing between them, for the container classes written by the
        /// render methods and for the main menu item tables. Doubled braces in the format strings
        /// emit literal braces. Option values are inserted verbatim, so heights and colours must
        /// already be valid CSS text. Most background colours take element 0 of their option
        /// through GetOptionInstance.
        /// </summary>
        public static string RenderCss(string pClientImagesLogicalPath)
        {
            StringBuilder vBuilder = new StringBuilder("");
            // Each Render...TextureCss helper takes the image path, and its result is placed after
            // the colour declaration inside the same rule; an empty result leaves only height and
            // colour.
            vBuilder.AppendFormat("td.LogoSystemMenuContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
            vBuilder.AppendFormat("td.StripUnderLogoContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));

            // MainMenuOffset elements 0 to 3 become the four padding values in CSS shorthand
            // order: top, right, bottom, left.
            vBuilder.AppendFormat("td.MainMenuContainer{{height:{0};background-color:{1};padding:{2} {3} {4} {5};{6}}}",
                                  CommonHelper.GetOption("MainMenuAreaHeight"),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3),
                                  CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            // Same rule under the class that RenderPageOpen writes when MainMenuRenderOption is
            // "4".
            vBuilder.AppendFormat("td.MainMenuContainerTexture{{height:{0};background-color:{1};padding:{2} {3} {4} {5};{6}}}",
                                  CommonHelper.GetOption("MainMenuAreaHeight"),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3),
                                  CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            vBuilder.AppendFormat("td.StripUnderMainMenuContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));

            vBuilder.AppendFormat("td.BannerContainer{{vertical-align:top;height:{0};background-color:{1};text-align:left;padding:{2} {3} {4} {5};{6}}}",
                                  CommonHelper.GetOption("BannerHeight"),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2),
                                  CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3),
                                  CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
            vBuilder.AppendFormat("td.StripUnderBannerContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));

            // Both content container variants get a height and top alignment and their own texture
            // CSS, but no background colour from the options.
            vBuilder.AppendFormat("td.ContentContainer{{height:{0};vertical-align:top;{1}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
            vBuilder.AppendFormat("td.ContentContainerWithoutSideBar{{height:{0};vertical-align:top;{1}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));

            vBuilder.AppendFormat("td.StripAboveCopyrightContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 0), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
            vBuilder.AppendFormat("td.CopyrightContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));

            // Menu items float right only for MainMenuAlign "2"; every other value, blank
            // included, floats left. The same float goes into the item, texture and separator
            // tables.
            string vAlign = "float:left";
            if (CommonHelper.GetOption("MainMenuAlign") == "2") vAlign = "float:right";
            // When the main menu area has texture CSS, the idle item table has no background or
            // border, and hover and active share the highlight colours. Otherwise idle uses the
            // plain colours, hover the highlight colours, and active the plain colours with the
            // pointer image at the bottom centre.
            if (CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath).Trim().Length > 0)
            {
                vBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};color:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuInActiveFontColor"),
                                      vAlign);
                vBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                      CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                      CommonHelper.GetOption("MainMenuActiveFontColor"),
                                      vAlign);
                vBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                      CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                      CommonHelper.GetOption("MainMenuActiveFontColor"),
                                      vAlign);
            }
            else
            {
                vBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuBackgroundColor"),
                                      CommonHelper.GetOption("MainMenuBorderColor"),
                                      CommonHelper.GetOption("MainMenuInActiveFontColor"),
                                      vAlign);
                vBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                      CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                      CommonHelper.GetOption("MainMenuActiveFontColor"),
                                      vAlign);
                // The url() takes whatever SystemElementMainMenuPointerNaming returns, unquoted,
                // as the image reference for the active item.
                vBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background:{1} url({2}) no-repeat bottom center;border:solid 1px {3};color:{4};margin-right:1px;margin-bottom:1px;{5};}}",
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      CommonHelper.GetOption("MainMenuBackgroundColor"),
                                      CommonHelper.SystemElementMainMenuPointerNaming(),
                                      CommonHelper.GetOption("MainMenuBorderColor"),
                                      CommonHelper.GetOption("MainMenuInActiveFontColor"),
                                      vAlign);
            }
            vBuilder.AppendFormat("td.MainMenuTraditional{{padding:3px;white-space:nowrap;}}");

            // Texture item tables carry only height and float; their cells have zero padding,
            // against 3px for the plain item cells.
            vBuilder.AppendFormat("table.MainMenuTraditionalTexture{{width:1px;height:{0};{1};}}", CommonHelper.GetOption("MainMenuHeight"), vAlign);
            vBuilder.AppendFormat("td.MainMenuTraditionalTexture{{padding:0px;white-space:nowrap;}}");

            string vFontBold = "";
            if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true") vFontBold = "font-weight:bold;";
            // Separators get 1px/2px margins and 3px vertical padding, except under render option
            // "4", where the margins are dropped and the padding is zero.
            if (CommonHelper.GetOption("MainMenuRenderOption").Trim() != "4")
            {
                vBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", 
                                      CommonHelper.GetOption("MainMenuSpace"),
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      vAlign);
                // The line height is derived from the font size option by
                // CalculateLineHeightByFontSize, and bold is added only when MainMenuFontBold
                // reads "true".
                vBuilder.AppendFormat("td.MainMenuSeparator{{padding-top:3px;padding-bottom:3px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", 
                                      CommonHelper.GetOption("MainMenuInActiveFontColor"), 
                                      CommonHelper.GetOption("MainMenuFontSize"), 
                                      CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")),
                                      vFontBold);
            }
            else
            {
                vBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};{2};}}", 
                                      CommonHelper.GetOption("MainMenuSpace"),
                                      CommonHelper.GetOption("MainMenuHeight"),
                                      vAlign);
                vBuilder.AppendFormat("td.MainMenuSeparator{{padding:0px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", 
                                      CommonHelper.GetOption("MainMenuInActiveFontColor"), 
                                      CommonHelper.GetOption("MainMenuFontSize"), 
                                      CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")),
                                      vFontBold);
            }

            return vBuilder.ToString();
        }
    }
}
