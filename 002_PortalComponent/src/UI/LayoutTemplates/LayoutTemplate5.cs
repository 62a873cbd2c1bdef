using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI;

namespace PortalComponent.UI.LayoutTemplates
{
    /// <summary>
    /// LayoutTemplate5
    /// </summary>
    public class LayoutTemplate5 : PortalComponentBase
    {
        /// <summary>
        /// Menu
        /// </summary>
        private PortalComponent.UI.Menu.Menu mMenu = null;

        /// <summary>
        /// Menu
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu
        {
            // Holds the menu that drives nearly every rendering decision: the active page menu's
            // hide flags, the user's admin level and the HTML for system menu, main menu,
            // breadcrumb and side bar panels. RenderPageOpen, RenderPageClose and RenderSideBar
            // dereference it unconditionally, so it must be non-null before any of them runs. The
            // parameterless constructor leaves it null.
            get{ return mMenu; }
            set{ mMenu = value; }
        }

        /// <summary>
        /// WholeUrl
        /// </summary>
        private string mWholeUrl = "";
                
        /// <summary>
        /// WholeUrl
        /// </summary>
        public string WholeUrl
        {
            get{ return mWholeUrl; }
            set{ mWholeUrl = value; }
        }
      
        /// <summary>
        /// ClientImagesLogicalPath
        /// </summary>
        private string mClientImagesLogicalPath = "";
                
        /// <summary>
        /// ClientImagesLogicalPath
        /// </summary>
        public string ClientImagesLogicalPath
        {
            // This instance field is what KnowledgeReference and KnowledgeUI receive during
            // rendering. RenderCss is static and does not read it; it takes its own path
            // parameter, so a caller must pass the same value there if the CSS and the markup are
            // to agree.
            get{ return mClientImagesLogicalPath; }
            set{ mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// PageMenuHide
        /// </summary>
        private bool mPageMenuHide = false;
                
        /// <summary>
        /// PageMenuHide
        /// </summary>
        public bool PageMenuHide
        {
            // When true, the content area is laid out without a side bar, exactly as when the
            // active page menu's own PageMenuHide flag is true; either flag alone is enough. Both
            // parameterised constructors set it to true for seven system page names, and the
            // setter can change it afterwards, before rendering.
            get{ return mPageMenuHide; }
            set{ mPageMenuHide = value; }
        }

        /// <summary>
        /// PrintFriendly
        /// </summary>
        private bool mPrintFriendly = false;
                
        /// <summary>
        /// PrintFriendly
        /// </summary>
        public bool PrintFriendly
        {
            get{ return mPrintFriendly; }
            set{ mPrintFriendly = value; }
        }

        /// <summary>
        /// FastTag
        /// </summary>
        private bool mFastTag = false;
                
        /// <summary>
        /// FastTag
        /// </summary>
        public bool FastTag
        {
            // Gates the FastTag panel in both side bar variants, together with the FastTagHidden
            // option. Only the ten-argument constructor takes it from a parameter; an instance
            // built with the eight-argument constructor keeps false, so its side bar shows no
            // FastTag panel unless the setter is used.
            get{ return mFastTag; }
            set{ mFastTag = value; }
        }

        /// <summary>
        /// Logo
        /// </summary>
        private string mLogo = "";
                
        /// <summary>
        /// Logo
        /// </summary>
        public string Logo
        {
            // Inserted as-is as the content of the logo link in the default logo table, while only
            // the support URL beside it is HTML-escaped. It is not used at all when the
            // LogoCustomizedContent option is non-blank, because that content replaces the whole
            // default table.
            get{ return mLogo; }
            set{ mLogo = value; }
        }

        /// <summary>
        /// Banner
        /// </summary>
        private string mBanner = "";
                
        /// <summary>
        /// Banner
        /// </summary>
        public string Banner
        {
            // Written into the BannerContainerCenter cell after the texture upload UI. The same
            // value appears either in the top banner row or, when BannerPosition is "2", inside
            // the content area, so it is rendered in at most one of those places per page.
            get{ return mBanner; }
            set{ mBanner = value; }
        }

        /// <summary>
        /// CopyrightIcon
        /// </summary>
        private string mCopyrightIcon = "";
                
        /// <summary>
        /// CopyrightIcon
        /// </summary>
        public string CopyrightIcon
        {
            get{ return mCopyrightIcon; }
            set{ mCopyrightIcon = value; }
        }

        /// <summary>
        /// PageBar
        /// </summary>
        private string mPageBar = "";

        /// <summary>
        /// PageBar
        /// </summary>
        public string PageBar
        {
            // The HTML placed in the page bar cell by RenderPageClose in every page bar variant,
            // as long as the active page menu does not hide the page bar. Only the eight-argument
            // constructor assigns it.
            get{ return mPageBar; }
            set{ mPageBar = value; }
        }

        /// <summary>
        /// TextureElementUploads
        /// </summary>
        private PortalHashTable mTextureElementUploads = new PortalHashTable();
        
        /// <summary>
        /// TextureElementUploads
        /// </summary>
        public PortalHashTable TextureElementUploads
        {
            // A lookup keyed by container name plus "Action" or "UI", for example
            // "BannerContainerCenterAction" and "BannerContainerCenterUI". Entries are read only
            // when the menu's UserAdmin is 1 and ShowFreeTextureElementUploads is "true". Each
            // value is cast to string: the Action value lands inside the opening td tag as
            // attribute text and the UI value becomes the cell's first content.
            get{ return mTextureElementUploads; }
            set{ mTextureElementUploads = value; }
        }

        /// <summary>
        /// LayoutTemplate5
        /// </summary>
        public LayoutTemplate5()
        { 
        }

        /// <summary>
        /// LayoutTemplate5
        /// </summary>
        /// <param name="pUserName">pUserName</param>
        /// <param name="pMenu">pMenu</param>
        /// <param name="pBaseUrl">pBaseUrl</param>
        /// <param name="pWholeUrl">pWholeUrl</param>
        /// <param name="pClientImagesLogicalPath">pClientImagesLogicalPath</param>
        /// <param name="pPrintFriendly">pPrintFriendly</param>
        /// <param name="pFastTag">pFastTag</param>
        /// <param name="pLogo">pLogo</param>
        /// <param name="pBanner">pBanner</param>
        /// <param name="pTextureElementUploads">pTextureElementUploads</param>
        public LayoutTemplate5(string pUserName, PortalComponent.UI.Menu.Menu pMenu, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, bool pPrintFriendly, bool pFastTag, string pLogo, string pBanner, PortalHashTable pTextureElementUploads)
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

            // UserName and BaseUrl are members inherited from the base class rather than fields of
            // this class. BaseUrl later prefixes the separator image paths in the top rows, and
            // UserName is handed to KnowledgeReference and KnowledgeUI.
            UserName = pUserName;
            mMenu = pMenu;
            BaseUrl = pBaseUrl;
            mWholeUrl = pWholeUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            mFastTag = pFastTag;
            mLogo = pLogo;
            // Two assignments share this line; the upload table reference is stored as given, so
            // later lookups read the caller's instance.
            mBanner = pBanner;mTextureElementUploads = pTextureElementUploads;
            // Hides the side bar for seven system pages by comparing the active page menu name
            // with the enum member names as strings. For example, an ActivePageMenuName of
            // "System_SiteMap" matches SystemPageMenuNameEnum.System_SiteMap.ToString() and sets
            // the flag to true. The comparison is exact and case-sensitive, so "system_sitemap"
            // would not match. pMenu is dereferenced here, so a null menu throws at construction.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString()) mPageMenuHide = true;
        }
        
        /// <summary>
        /// LayoutTemplate5
        /// </summary>
        /// <param name="pUserName">pUserName</param>
        /// <param name="pMenu">pMenu</param>
        /// <param name="pBaseUrl">pBaseUrl</param>
        /// <param name="pClientImagesLogicalPath">pClientImagesLogicalPath</param>
        /// <param name="pPrintFriendly">pPrintFriendly</param>
        /// <param name="pCopyrightIcon">pCopyrightIcon</param>
        /// <param name="pPageBar">pPageBar</param>
        /// <param name="pTextureElementUploads">pTextureElementUploads</param>
        public LayoutTemplate5(string pUserName, PortalComponent.UI.Menu.Menu pMenu, string pBaseUrl, string pClientImagesLogicalPath, bool pPrintFriendly, string pCopyrightIcon, string pPageBar, PortalHashTable pTextureElementUploads)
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
            // Repeats the seven-name rule of the other constructor word for word. A page added to
            // or removed from the hidden-side-bar list must be changed in both places, or the two
            // overloads will lay out that page differently.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString()) mPageMenuHide = true;
        }     

        /// <summary>
        /// RenderPageOpen
        /// </summary>
        public string RenderPageOpen()
        {
            // Builds the top half of the page. It returns with these tags still open: body, the
            // WorkPlace table, the content row and its center cell, the inner content table, a row
            // in it, and a td for the knowledge area. RenderPageClose closes all of them except
            // body, so its output must follow this string and the page content.
            StringBuilder mPageOpen = new StringBuilder("");
            // Padding is parsed from the WorkPlacePadding option. NeedPadding picks between
            // three-cell and five-cell rows in the WorkPlace table. Every row written here and in
            // RenderPageClose branches on it, and RenderCss defines the padding classes only when
            // it is true, so all three must read the same option value.
            UIHelper.WorkPlacePadding mWorkPlacePadding = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));
            // The WorkPlace table opened here is the outer grid of the whole page; its closing tag
            // is the last thing RenderPageClose appends.
            mPageOpen.Append("<body class='NormalPage'>\n\n");
            mPageOpen.Append("<table class='WorkPlaceShadow' id='WorkPlace' cellspacing='0' cellpadding='0' border='0'>\n");

            #region Top
            // Without padding each band is three cells: left margin, center and right margin. The
            // first row is the top margin, whose center holds a separator image inside a SolidPage
            // table; the second is the top border row.
            if (!mWorkPlacePadding.NeedPadding)
            {
                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='TopMarginContainerLeft'></td>\n");
                mPageOpen.AppendFormat("<td class='TopMarginContainerCenter' id='TopMarginContainer'><table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table></td>\n", BaseUrl);
                mPageOpen.Append("<td class='TopMarginContainerRight'></td>\n");
                mPageOpen.Append("</tr>\n\n");

                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='TopBorderContainerLeft'></td>\n");
                // The border row's center is a nested two-cell table, so the left and right top
                // corner images styled by TopBorderContainerCenterLeft and
                // TopBorderContainerCenterRight can sit at the two ends of the work place width.
                mPageOpen.Append("<td><table width='100%' height='100%' border='0' cellspacing='0' cellpadding='0'><tr><td class='TopBorderContainerCenterLeft'>&nbsp;</td><td class='TopBorderContainerCenterRight'>&nbsp;</td></tr></table></td>\n");
                mPageOpen.Append("<td class='TopBorderContainerRight'></td>\n");
                mPageOpen.Append("</tr>\n\n");
            }
            else
            {
                // With padding, two extra cells flank the center. Each holds a separator image
                // with class SolidPaddingLeft or SolidPaddingRight, which RenderCss sizes to the
                // padding width in pixels so the column keeps that width.
                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='TopMarginContainerLeft'></td>\n");
                mPageOpen.AppendFormat("<td class='TopMarginContainerCenterPaddingLeft'><img class='SolidPaddingLeft' src='{0}Images/Separator.gif'/></td>\n", BaseUrl);
                mPageOpen.AppendFormat("<td class='TopMarginContainerCenter' id='TopMarginContainer'><table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table></td>\n", BaseUrl);
                mPageOpen.AppendFormat("<td class='TopMarginContainerCenterPaddingRight'><img class='SolidPaddingRight' src='{0}Images/Separator.gif'/></td>\n", BaseUrl);
                mPageOpen.Append("<td class='TopMarginContainerRight'></td>\n");
                mPageOpen.Append("</tr>\n\n");

                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='TopBorderContainerLeft'></td>\n");
                mPageOpen.Append("<td class='TopBorderContainerCenterPaddingLeft'></td>\n");
                mPageOpen.Append("<td class='TopBorderContainerCenter'></td>\n");
                mPageOpen.Append("<td class='TopBorderContainerCenterPaddingRight'></td>\n");
                mPageOpen.Append("<td class='TopBorderContainerRight'></td>\n");
                mPageOpen.Append("</tr>\n\n");
            }
            #endregion                       

            #region Logo            
            // The whole logo and system menu row is omitted when the active page menu sets
            // LogoHide. The strip under the logo checks the same flag, so it disappears together
            // with the logo.
            if (!mMenu.ActivePageMenu.LogoHide)
            {
                #region TextureElementUploads
                string mLogoSystemMenuContainerCenterAction = "";
                string mLogoSystemMenuContainerCenterUI = "";
                // Texture upload markup is fetched only for an admin user (UserAdmin exactly 1)
                // when ShowFreeTextureElementUploads is "true" after trim and lower-casing.
                // Otherwise both strings stay empty and the cell tag reads with a blank attribute
                // slot. The same gate is repeated before every container that accepts uploads.
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mLogoSystemMenuContainerCenterAction = (string)TextureElementUploads["LogoSystemMenuContainerCenterAction"];
                    mLogoSystemMenuContainerCenterUI = (string)TextureElementUploads["LogoSystemMenuContainerCenterUI"];
                }
                #endregion

                if (!mWorkPlacePadding.NeedPadding)
                {
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerLeft' id='LogoSystemMenuContainerLeft'></td>\n");
                    // The logo center cell is left open here. The logo content is written next,
                    // and the matching closing td is appended in the padded or unpadded branch
                    // after it, so both branch pairs must keep the same cell count.
                    mPageOpen.AppendFormat("<td class='LogoSystemMenuContainerCenter' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", mLogoSystemMenuContainerCenterAction, mLogoSystemMenuContainerCenterUI);
                }
                else
                {
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerLeft' id='LogoSystemMenuContainerLeft'></td>\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerCenterPaddingLeft' id='LogoSystemMenuContainerCenterPaddingLeft'></td>\n");
                    mPageOpen.AppendFormat("<td class='LogoSystemMenuContainerCenter' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", mLogoSystemMenuContainerCenterAction, mLogoSystemMenuContainerCenterUI);
                }

                // A non-blank LogoCustomizedContent option replaces the default logo and system
                // menu table entirely. The text is resolved through KnowledgeReference with the
                // current user, URLs, image path and menu, and an empty string as the last
                // argument. A value of only spaces counts as blank because it is trimmed before
                // the length test.
                string mLogoCustomizedContent = CommonHelper.GetOption("LogoCustomizedContent");
                if (mLogoCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference mKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, mLogoCustomizedContent, "");
                    mPageOpen.Append(mKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    // The attribute string is passed as a format argument instead of being written
                    // into the literal; the output is the same either way.
                    mPageOpen.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    mPageOpen.Append("<tr>\n");
                    // Only the exact value "false" (after trim and lower-casing) gives the inline
                    // logo cell. Any other value, including "" or "no", takes the layered branch
                    // with an absolutely positioned div. So "False " renders inline, while an
                    // unset option renders layered.
                    if (CommonHelper.GetOption("LogoLayered").Trim().ToLower() == "false")
                    {
                        mPageOpen.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
                        mPageOpen.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        mPageOpen.Append("</td>\n");
                    }
                    else
                    {
                        mPageOpen.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
                        // The layered logo takes its margins from LogoOffset: instance 0 becomes
                        // margin-top and instance 3 becomes margin-left. In the four-part offsets
                        // used elsewhere in this class, indexes 0 to 3 map to top, right, bottom
                        // and left, so 1 and 2 are left unused here.
                        mPageOpen.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3), CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        mPageOpen.Append("</td> \n");
                    }

                    mPageOpen.Append("<td class='SystemMenu'>\n");
                    // The system menu shares the logo table's single row, in a cell after the
                    // logo, and is rendered against the stored whole URL.
                    mPageOpen.AppendFormat("{0}\n", mMenu.RenderSystemMenu(mWholeUrl));
                    mPageOpen.Append("</td>\n");

                    mPageOpen.Append("</tr>\n");
                    mPageOpen.Append("</table>\n\n");
                }

                // Closes the logo center cell opened above and adds the right-hand cells, one
                // right margin cell or a padding cell plus a margin cell, so the row matches the
                // three- or five-cell width of the WorkPlace table.
                if (!mWorkPlacePadding.NeedPadding)
                {
                    mPageOpen.Append("</td>\n\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerRight' id='LogoSystemMenuContainerRight'></td>\n");
                    mPageOpen.Append("</tr>\n\n");
                }
                else
                {
                    mPageOpen.Append("</td>\n\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerCenterPaddingRight' id='LogoSystemMenuContainerCenterPaddingRight'></td>\n");
                    mPageOpen.Append("<td class='LogoSystemMenuContainerRight' id='LogoSystemMenuContainerRight'></td>\n");
                    mPageOpen.Append("</tr>\n\n");
                }
            }            

            #endregion  

            #region Strip Under Logo
            // The strip row appears only when StripUnderLogoHeight, trimmed, is none of "0px",
            // "0%" or "", and the logo is not hidden. Only those three spellings count as zero:
            // "0" or "0em" passes the test and still produces a row. The same three-value test is
            // used for every strip and for the banner height.
            if (CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "" && !mMenu.ActivePageMenu.LogoHide)
            {
                #region TextureElementUploads
                string mStripUnderLogoContainerCenterAction = "";
                string mStripUnderLogoContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mStripUnderLogoContainerCenterAction = (string)TextureElementUploads["StripUnderLogoContainerCenterAction"];
                    mStripUnderLogoContainerCenterUI = (string)TextureElementUploads["StripUnderLogoContainerCenterUI"];
                }
                #endregion

                if (!mWorkPlacePadding.NeedPadding)
                {
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append("<td class='StripUnderLogoContainerLeft'></td>\n");
                    mPageOpen.AppendFormat("<td class='StripUnderLogoContainerCenter' id='StripUnderLogoContainerCenter' {0}>{1}</td>\n", mStripUnderLogoContainerCenterAction, mStripUnderLogoContainerCenterUI);
                    mPageOpen.Append("<td class='StripUnderLogoContainerRight'></td>\n");
                    mPageOpen.Append("</tr>\n\n");
                }
                else
                {
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append("<td class='StripUnderLogoContainerLeft'></td>\n");
                    mPageOpen.Append("<td class='StripUnderLogoContainerCenterPaddingLeft'></td>\n");
                    mPageOpen.AppendFormat("<td class='StripUnderLogoContainerCenter' id='StripUnderLogoContainerCenter' {0}>{1}</td>\n", mStripUnderLogoContainerCenterAction, mStripUnderLogoContainerCenterUI);
                    mPageOpen.Append("<td class='StripUnderLogoContainerCenterPaddingRight'></td>\n");
                    mPageOpen.Append("<td class='StripUnderLogoContainerRight'></td>\n");
                    mPageOpen.Append("</tr>\n\n");
                }
            }



            #endregion

            #region MainMenu & Banner
            // Main menu and banner rows are built in separate builders so the LayoutOrder option
            // can choose their order once both are complete. Each strip row is appended to the
            // builder of the element it sits under, so it moves together with that element.
            StringBuilder mMainMenuArea = new StringBuilder("");
            StringBuilder mBannerArea = new StringBuilder("");

            // The main menu row and its fast search are skipped entirely when the active page menu
            // sets MainMenuHide.
            if (!mMenu.ActivePageMenu.MainMenuHide)
            {
                #region TextureElementUploads
                string mMainMenuContainerCenterAction = "";
                string mMainMenuContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mMainMenuContainerCenterAction = (string)TextureElementUploads["MainMenuContainerCenterAction"];
                    mMainMenuContainerCenterUI = (string)TextureElementUploads["MainMenuContainerCenterUI"];
                }
                #endregion

                // A MainMenuRenderOption of "4" (after trim) only swaps the center cell's class to
                // MainMenuContainerCenterTexture; the content is the same traditional menu either
                // way. The four blocks below differ only in that class and in the padding cells,
                // so a change to one must be copied to all four.
                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4")
                {
                    if (!mWorkPlacePadding.NeedPadding)
                    {
                        mMainMenuArea.Append("<tr>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        mMainMenuArea.AppendFormat("<td class='MainMenuContainerCenterTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerCenterAction, mMainMenuContainerCenterUI);
                        mMainMenuArea.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        // FastSearchPosition "3" puts the fast search inside the main menu cell,
                        // floated beside the menu items. Position "1" places it in the side bar
                        // instead, so the two placements exclude each other. Unlike most options
                        // here, this value is compared without trimming.
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            // The search box is a KnowledgeUI on the Knowledge directory, built
                            // with the page context inherited from the base class and rendered in
                            // Query mode.
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI mKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            // MainMenuAlign "1" floats the search table right; any other value
                            // floats it left. RenderCss floats the menu items right only for "2".
                            // So "1" puts the items on the left and the search on the right, "2"
                            // puts both on the right, and an unset value puts both on the left.
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                            {
                                // The search table takes its width from FastSearchWidth and its
                                // margins from FastSearchOffset instances 0, 1, 2 and 3, in CSS
                                // order top, right, bottom and left.
                                mMainMenuArea.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                            else
                            {
                                mMainMenuArea.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                        }
                        // Closes the main menu center cell opened before the menu content, then
                        // adds the right margin cell to complete the three-cell row.
                        mMainMenuArea.Append("</td>\n\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        mMainMenuArea.Append("</tr>\n\n");
                    }
                    else
                    {
                        // The padded variant adds a padding cell on each side of the center,
                        // keeping the row at five cells like the other padded bands.
                        mMainMenuArea.Append("<tr>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerCenterPaddingLeft' id='MainMenuContainerCenterPaddingLeft'></td>\n");
                        mMainMenuArea.AppendFormat("<td class='MainMenuContainerCenterTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerCenterAction, mMainMenuContainerCenterUI);
                        mMainMenuArea.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI mKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                            {
                                mMainMenuArea.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                            else
                            {
                                mMainMenuArea.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                        }
                        mMainMenuArea.Append("</td>\n\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerCenterPaddingRight' id='MainMenuContainerCenterPaddingRight'></td>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        mMainMenuArea.Append("</tr>\n\n");
                    }
                }
                else
                {
                    // The non-texture option, meaning any MainMenuRenderOption other than "4",
                    // uses the plain MainMenuContainerCenter class; the menu and fast search logic
                    // below is identical to the texture branch.
                    if (!mWorkPlacePadding.NeedPadding)
                    {
                        mMainMenuArea.Append("<tr>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        mMainMenuArea.AppendFormat("<td class='MainMenuContainerCenter' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerCenterAction, mMainMenuContainerCenterUI);
                        mMainMenuArea.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI mKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                            {
                                mMainMenuArea.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                            else
                            {
                                mMainMenuArea.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                        }
                        mMainMenuArea.Append("</td>\n\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        mMainMenuArea.Append("</tr>\n\n");
                    }
                    else
                    {
                        mMainMenuArea.Append("<tr>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft'></td>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerCenterPaddingLeft' id='MainMenuContainerCenterPaddingLeft'></td>\n");
                        mMainMenuArea.AppendFormat("<td class='MainMenuContainerCenter' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerCenterAction, mMainMenuContainerCenterUI);
                        mMainMenuArea.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                        if (CommonHelper.GetOption("FastSearchPosition") == "3")
                        {
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI mKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                            if (CommonHelper.GetOption("MainMenuAlign") == "1")
                            {
                                mMainMenuArea.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                            else
                            {
                                mMainMenuArea.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>",
                                    CommonHelper.GetOption("FastSearchWidth"),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2),
                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3),
                                    "border='0' cellspacing='0' cellpadding='0'",
                                    mKnowledgeUI.Render(PageModeEnum.Query)
                                );
                            }
                        }
                        mMainMenuArea.Append("</td>\n\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerCenterPaddingRight' id='MainMenuContainerCenterPaddingRight'></td>\n");
                        mMainMenuArea.Append("<td class='MainMenuContainerRight' id='MainMenuContainerRight'></td>\n");
                        mMainMenuArea.Append("</tr>\n\n");
                    }
                }
            }

            #region Strip Under MainMenu
            // The strip under the main menu is only shown when the menu itself is shown and
            // StripUnderMainMenuHeight is not one of the three zero spellings. It takes no texture
            // upload markup, unlike most other bands.
            if (CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "" && !mMenu.ActivePageMenu.MainMenuHide)
            {
                if (!mWorkPlacePadding.NeedPadding)
                {
                    mMainMenuArea.Append("<tr>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerLeft' id='StripUnderMainMenuContainerLeft'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerCenter' id='StripUnderMainMenuContainerCenter'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerRight' id='StripUnderMainMenuContainerRight'></td>\n");
                    mMainMenuArea.Append("</tr>\n\n");
                }
                else
                {
                    mMainMenuArea.Append("<tr>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerLeft' id='StripUnderMainMenuContainerLeft'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerCenterPaddingLeft' id='StripUnderMainMenuContainerCenterPaddingLeft'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerCenter' id='StripUnderMainMenuContainerCenter'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerCenterPaddingRight' id='StripUnderMainMenuContainerCenterPaddingRight'></td>\n");
                    mMainMenuArea.Append("<td class='StripUnderMainMenuContainerRight' id='StripUnderMainMenuContainerRight'></td>\n");
                    mMainMenuArea.Append("</tr>\n\n");
                }
            }
            #endregion

            // Make Banner
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && !mMenu.ActivePageMenu.BannerHide)
            {
                #region TextureElementUploads
                // The top banner row needs a non-zero BannerHeight, a BannerPosition other than
                // "2" and no BannerHide on the active page menu. With BannerPosition "2" the
                // banner is drawn inside the content area instead, either by RenderContentOpenArea
                // or by the no-side-bar branch at the end of this method.
                string mBannerContainerCenterAction = "";
                string mBannerContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                    mBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                }
                #endregion

                if (!mWorkPlacePadding.NeedPadding)
                {
                    mBannerArea.Append("<tr>\n");
                    mBannerArea.Append("<td class='BannerContainerLeft' id='BannerContainerLeft'></td>\n");
                    // Cell content order is upload attributes in the tag, then upload UI, then the
                    // stored banner HTML.
                    mBannerArea.AppendFormat("<td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td>\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);
                    mBannerArea.Append("<td class='BannerContainerRight' id='BannerContainerRight'></td>\n");
                    mBannerArea.Append("</tr>\n\n");
                }
                else
                {
                    mBannerArea.Append("<tr>\n");
                    mBannerArea.Append("<td class='BannerContainerLeft' id='BannerContainerLeft'></td>\n");
                    mBannerArea.Append("<td class='BannerContainerCenterPaddingLeft' id='BannerContainerCenterPaddingLeft'></td>\n");
                    mBannerArea.AppendFormat("<td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td>\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);
                    mBannerArea.Append("<td class='BannerContainerCenterPaddingRight' id='BannerContainerCenterPaddingRight'></td>\n");
                    mBannerArea.Append("<td class='BannerContainerRight' id='BannerContainerRight'></td>\n");
                    mBannerArea.Append("</tr>\n\n");
                }
            }
            #endregion

            #region Strip Under Banner
            // The strip under the banner repeats every condition of the top banner row and adds
            // its own height test. For example, StripUnderBannerHeight "6px" with BannerPosition
            // "2" gives no strip here, because that banner and strip are drawn inside the content
            // area instead.
            if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "" && CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && !mMenu.ActivePageMenu.BannerHide)
            {
                if (!mWorkPlacePadding.NeedPadding)
                {
                    mBannerArea.Append("<tr>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerLeft' id='StripUnderBannerContainerLeft'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerRight' id='StripUnderBannerContainerRight'></td>\n");
                    mBannerArea.Append("</tr>\n\n");
                }
                else
                {
                    mBannerArea.Append("<tr>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerLeft' id='StripUnderBannerContainerLeft'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerCenterPaddingLeft' id='StripUnderBannerContainerCenterPaddingLeft'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerCenterPaddingRight' id='StripUnderBannerContainerCenterPaddingRight'></td>\n");
                    mBannerArea.Append("<td class='StripUnderBannerContainerRight' id='StripUnderBannerContainerRight'></td>\n");
                    mBannerArea.Append("</tr>\n\n");
                }
            }

            #endregion 

            #region make MainMenuArea and BannerArea

            // LayoutOrder "2" puts the banner rows above the main menu rows; any other value,
            // including empty, keeps the main menu first. Each builder carries its own strip row
            // along.
            if (CommonHelper.GetOption("LayoutOrder").Trim().ToLower() == "2")
            {
                mPageOpen.Append(mBannerArea.ToString());
                mPageOpen.Append(mMainMenuArea.ToString());
            }
            else
            {

                mPageOpen.Append(mMainMenuArea.ToString());
                mPageOpen.Append(mBannerArea.ToString());
            }
            #endregion

            #region Content
            // Opens the content row with its left cell and leaves the center cell open.
            // RenderPageClose closes it in its Content region, adding the matching right padding
            // cell when NeedPadding is true.
            if (!mWorkPlacePadding.NeedPadding)
            {
                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='ContentContainerLeft'></td>\n");

                // The center cell's class depends on whether a side bar is shown, so
                // ContentContainerCenter and ContentContainerCenterWithoutSideBar can carry
                // different texture CSS. The id stays ContentContainerCenter in both cases, and
                // each class has its own upload key pair.
                if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                {
                    #region TextureElementUploads
                    string mContentContainerCenterAction = "";
                    string mContentContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mContentContainerCenterAction = (string)TextureElementUploads["ContentContainerCenterAction"];
                        mContentContainerCenterUI = (string)TextureElementUploads["ContentContainerCenterUI"];
                    }
                    #endregion

                    mPageOpen.AppendFormat("<td class='ContentContainerCenter' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterAction, mContentContainerCenterUI);
                }
                else
                {
                    #region TextureElementUploads
                    string mContentContainerCenterWithoutSideBarAction = "";
                    string mContentContainerCenterWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mContentContainerCenterWithoutSideBarAction = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                        mContentContainerCenterWithoutSideBarUI = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                    }
                    #endregion

                    mPageOpen.AppendFormat("<td class='ContentContainerCenterWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterWithoutSideBarAction, mContentContainerCenterWithoutSideBarUI);
                }

            }
            else
            {
                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='ContentContainerLeft'></td>\n");
                mPageOpen.Append("<td class='ContentContainerCenterPaddingLeft'></td>\n");

                if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                {
                    #region TextureElementUploads
                    string mContentContainerCenterAction = "";
                    string mContentContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mContentContainerCenterAction = (string)TextureElementUploads["ContentContainerCenterAction"];
                        mContentContainerCenterUI = (string)TextureElementUploads["ContentContainerCenterUI"];
                    }
                    #endregion

                    mPageOpen.AppendFormat("<td class='ContentContainerCenter' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterAction, mContentContainerCenterUI);
                }
                else
                {
                    #region TextureElementUploads
                    string mContentContainerCenterWithoutSideBarAction = "";
                    string mContentContainerCenterWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mContentContainerCenterWithoutSideBarAction = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                        mContentContainerCenterWithoutSideBarUI = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                    }
                    #endregion

                    mPageOpen.AppendFormat("<td class='ContentContainerCenterWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterWithoutSideBarAction, mContentContainerCenterWithoutSideBarUI);
                }
            }
            #endregion

            #region Banner and Breadcrumb
            // A breadcrumb at the top of the content cell needs a non-zero BannerHeight,
            // BannerPosition not "2", BreadcrumbStyle neither "3" nor "4", and no BreadcrumbHide.
            // The test for the breadcrumb inside the knowledge area is the exact negation of the
            // first five conditions, so each page renders the breadcrumb in one place at most.
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "3" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "4" && !mMenu.ActivePageMenu.BreadcrumbHide)
            {

                // This breadcrumb table spans the content cell above both the side bar and the
                // knowledge area, which is why it always uses the WithoutSideBar class and upload
                // keys, even when a side bar follows.
                mPageOpen.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                #region TextureElementUploads
                string mBreadcrumbContainerWithoutSideBarAction = "";
                string mBreadcrumbContainerWithoutSideBarUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                    mBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                }
                #endregion

                mPageOpen.Append("<tr>\n");
                mPageOpen.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);
                mPageOpen.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                mPageOpen.Append("</td>\n");
                mPageOpen.Append("</tr>\n\n");

                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
                mPageOpen.Append("</tr>\n\n");

                mPageOpen.Append("</table>\n\n");
            }
            #endregion

            // The inner content table takes its height from ContentAreaHeight. Its closing tag is
            // written by RenderPageClose after the page bar rows.
            mPageOpen.AppendFormat("<table {0} style='height:{1};'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetOption("ContentAreaHeight"));

            // SideBarPosition "2" leaves the side bar out here, and RenderPageClose appends it
            // after the knowledge area cell, putting it on the right. Any other value writes the
            // side bar cell first, on the left. RenderPageClose checks the same option to close
            // the row correctly.
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    // Open MainContent
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append(RenderContentOpenArea());
                }
                else
                {
                    mPageOpen.Append("<tr>\n");
                    mPageOpen.Append(RenderSideBar());
                    mPageOpen.Append(RenderContentOpenArea());
                }
            }
            else
            {
                // Without a side bar the inner table has a single column. The knowledge area cell
                // opened here is closed by the no-side-bar branch of RenderPageClose.
                mPageOpen.Append("<tr>\n");
                mPageOpen.Append("<td class='KnowledgeAreaWithPageMenuHidden' style='text-align:left;vertical-align:top;'>\n");
                // Mirrors the banner and breadcrumb logic of RenderContentOpenArea for pages
                // without a side bar. When the top banner and breadcrumb were not drawn above,
                // they are drawn here at the top of the knowledge area. Changes must be made in
                // both places.
                if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "" || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
                {
                    // The banner goes inside the content area only when it has a height,
                    // BannerPosition is exactly "2" and it is not hidden. The outer test can also
                    // be true for BreadcrumbStyle "3" or "4", and then only the breadcrumb below
                    // is written.
                    if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() == "2" && !mMenu.ActivePageMenu.BannerHide)
                    {
                        #region TextureElementUploads
                        string mBannerContainerCenterAction = "";
                        string mBannerContainerCenterUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            mBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                            mBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                        }
                        #endregion

                        mPageOpen.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        mPageOpen.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);

                        // The strip under an in-content banner depends only on its own height
                        // option; the banner conditions are already met by the enclosing test.
                        if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "") mPageOpen.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");

                        mPageOpen.Append("</table>");
                    }

                    if (!mMenu.ActivePageMenu.BreadcrumbHide)
                    {
                        #region TextureElementUploads
                        string mBreadcrumbContainerAction = "";
                        string mBreadcrumbContainerUI = "";
                        string mBreadcrumbContainerWithoutSideBarAction = "";
                        string mBreadcrumbContainerWithoutSideBarUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            mBreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
                            mBreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
                            mBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                            mBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                        }
                        #endregion

                        mPageOpen.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        // This branch only runs when one of the two hide flags is true, so the
                        // condition here is always false and the WithoutSideBar class and its
                        // upload pair are the ones written.
                        if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                            mPageOpen.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerAction, mBreadcrumbContainerUI);
                        else
                            mPageOpen.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);

                        mPageOpen.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                        mPageOpen.Append("</td></tr>\n\n");

                        mPageOpen.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                        mPageOpen.Append("</table>");
                        // The line break separates the breadcrumb table from the page content that
                        // follows inside the same knowledge area cell.
                        mPageOpen.Append("<br/>");
                    }
                }
            }

            // The returned markup ends inside an open knowledge area td. The caller's content goes
            // directly after it, and RenderPageClose must follow.
            return mPageOpen.ToString();
        }

        /// <summary>
        /// RenderPageClose
        /// </summary>
        public string RenderPageClose()
        {
            StringBuilder mPageClose = new StringBuilder("");
            // Padding is parsed again from the same option rather than kept from RenderPageOpen,
            // so both halves agree only if WorkPlacePadding does not change between the two calls.
            UIHelper.WorkPlacePadding mWorkPlacePadding = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));
            #region TextureElementUploads
            string mPageBarAction = "";
            string mPageBarUI = "";
            string mPageBarWithoutSideBarAction = "";
            string mPageBarWithoutSideBarUI = "";
            // All four page bar upload strings are fetched up front, because which pair is used
            // depends on the side bar and PageBarStyle branches below.
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mPageBarAction = (string)TextureElementUploads["PageBarAction"];
                mPageBarUI = (string)TextureElementUploads["PageBarUI"];
                mPageBarWithoutSideBarAction = (string)TextureElementUploads["PageBarWithoutSideBarAction"];
                mPageBarWithoutSideBarUI = (string)TextureElementUploads["PageBarWithoutSideBarUI"];
            }
            #endregion

            #region PageBar
            // Uses the same two hide flags as RenderPageOpen to decide whether the open row
            // contains a side bar cell, keeping the two halves in step.
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {                    
                    // With SideBarPosition "2" the knowledge area cell is closed first and the
                    // side bar cell is added after it, on the right. The row is then ended.
                    mPageClose.Append("</td>\n");
                    mPageClose.Append(RenderSideBar());
                    mPageClose.Append("</tr>\n\n");

                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        // PageBarStyle "3" or "4" gives a two-cell page bar row: the page bar
                        // under the knowledge area and a SideBarBlow filler under the side bar, in
                        // the same left-to-right order as the row above. Any other style gives one
                        // PageBarWithoutSideBar cell spanning both columns.
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            mPageClose.Append("<tr>\n");
                            mPageClose.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarAction, mPageBarUI, mPageBar);
                            mPageClose.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            mPageClose.Append("</tr>\n\n");
                        }
                        else
                        {
                            mPageClose.Append("<tr>\n");
                            mPageClose.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                            mPageClose.Append("</tr>\n\n");
                        }
                    }
                }
                else
                {
                    // With the side bar on the left it was already written by RenderPageOpen, so
                    // only the knowledge area cell and its row need closing here.
                    mPageClose.Append("</td>\n");
                    mPageClose.Append("</tr>\n\n");

                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            mPageClose.Append("<tr>\n");
                            // The filler cell comes first here because the side bar column is on
                            // the left in this layout.
                            mPageClose.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            mPageClose.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarAction, mPageBarUI, mPageBar);
                            mPageClose.Append("</tr>\n\n");
                        }
                        else
                        {
                            mPageClose.Append("<tr>\n");
                            mPageClose.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                            mPageClose.Append("</tr>\n\n");
                        }
                    }
                }
            }
            else
            {
                // Without a side bar the inner table has one column, so the page bar cell needs no
                // colspan and always uses the WithoutSideBar class and upload pair.
                mPageClose.Append("</td>\n");
                mPageClose.Append("</tr>\n\n");

                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    mPageClose.Append("<tr>\n");
                    mPageClose.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                    mPageClose.Append("</tr>\n\n");
                }
            }
            #endregion

            // Closes the inner content table opened by RenderPageOpen after its breadcrumb logic.
            mPageClose.Append("</table>\n\n");

            #region Content
            // Closes the ContentContainerCenter cell opened by RenderPageOpen and adds the
            // right-hand cells, one or two depending on padding, so the content row has the same
            // cell count as the other WorkPlace rows.
            if (!mWorkPlacePadding.NeedPadding)
            {
                mPageClose.Append("</td>\n");
                mPageClose.AppendFormat("<td class='ContentContainerRight'></td>\n");                
                mPageClose.Append("</tr>\n\n");
            }
            else
            {
                mPageClose.Append("</td>\n");
                mPageClose.Append("<td class='ContentContainerCenterPaddingRight'></td>\n");
                mPageClose.AppendFormat("<td class='ContentContainerRight'></td>\n");
                mPageClose.Append("</tr>\n\n");
            }
            #endregion

            if (!mMenu.ActivePageMenu.CopyrightHide)
            {
                #region Strip Above Copyright
                // Unlike the other strips, this one has no height check here. It is shown whenever
                // the page bar is shown, and its height comes only from the
                // StripAboveCopyrightHeight CSS rule.
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    #region TextureElementUploads
                    string mStripAboveCopyrightContainerCenterAction = "";
                    string mStripAboveCopyrightContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mStripAboveCopyrightContainerCenterAction = (string)TextureElementUploads["StripAboveCopyrightContainerCenterAction"];
                        mStripAboveCopyrightContainerCenterUI = (string)TextureElementUploads["StripAboveCopyrightContainerCenterUI"];
                    }
                    #endregion

                    if (!mWorkPlacePadding.NeedPadding)
                    {
                        mPageClose.Append("<tr>\n");
                        mPageClose.Append("<td class='StripAboveCopyrightContainerLeft' id='StripAboveCopyrightContainerLeft'></td>\n");
                        mPageClose.AppendFormat("<td class='StripAboveCopyrightContainerCenter' id='StripAboveCopyrightContainerCenter' {0}>{1}</td>\n", mStripAboveCopyrightContainerCenterAction, mStripAboveCopyrightContainerCenterUI);
                        mPageClose.Append("<td class='StripAboveCopyrightContainerRight' id='StripAboveCopyrightContainerRight'></td>\n");
                        mPageClose.Append("</tr>\n\n");
                    }
                    else
                    {
                        mPageClose.Append("<tr>\n");
                        mPageClose.Append("<td class='StripAboveCopyrightContainerLeft' id='StripAboveCopyrightContainerLeft'></td>\n");
                        mPageClose.Append("<td class='StripAboveCopyrightContainerCenterPaddingLeft' id='StripAboveCopyrightContainerCenterPaddingLeft'></td>\n");
                        mPageClose.AppendFormat("<td class='StripAboveCopyrightContainerCenter' id='StripAboveCopyrightContainerCenter' {0}>{1}</td>\n", mStripAboveCopyrightContainerCenterAction, mStripAboveCopyrightContainerCenterUI);
                        mPageClose.Append("<td class='StripAboveCopyrightContainerCenterPaddingRight' id='StripAboveCopyrightContainerCenterPaddingRight'></td>\n");
                        mPageClose.Append("<td class='StripAboveCopyrightContainerRight' id='StripAboveCopyrightContainerRight'></td>\n");
                        mPageClose.Append("</tr>\n\n");
                    }
                }
                #endregion

                #region Copyright

                #region TextureElementUploads
                string mCopyrightContainerCenterAction = "";
                string mCopyrightContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mCopyrightContainerCenterAction = (string)TextureElementUploads["CopyrightContainerCenterAction"];
                    mCopyrightContainerCenterUI = (string)TextureElementUploads["CopyrightContainerCenterUI"];
                }
                #endregion

                if (!mWorkPlacePadding.NeedPadding)
                {
                    mPageClose.Append("<tr>\n");
                    mPageClose.Append("<td class='CopyrightContainerLeft' id='CopyrightContainerLeft'></td>\n");
                    mPageClose.AppendFormat("<td class='CopyrightContainerCenter' id='CopyrightContainerCenter' {0}>{1}\n\n", mCopyrightContainerCenterAction, mCopyrightContainerCenterUI);
                }
                else
                {
                    mPageClose.Append("<tr>\n");
                    mPageClose.Append("<td class='CopyrightContainerLeft' id='CopyrightContainerLeft'></td>\n");
                    mPageClose.Append("<td class='CopyrightContainerCenterPaddingLeft' id='CopyrightContainerCenterPaddingLeft'></td>\n");
                    mPageClose.AppendFormat("<td class='CopyrightContainerCenter' id='CopyrightContainerCenter' {0}>{1}\n\n", mCopyrightContainerCenterAction, mCopyrightContainerCenterUI);
                }

                string mCopyrightCustomizedContent = CommonHelper.GetOption("CopyrightCustomizedContent");
                if (mCopyrightCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference mKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, mCopyrightCustomizedContent, "");
                    mPageClose.Append(mKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    mPageClose.AppendFormat("<table height='100%' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                    if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                    {
                        mPageClose.Append("<tr>\n");
                        mPageClose.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        mPageClose.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        mPageClose.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        mPageClose.Append("</tr>\n\n");
                    }
                    else
                    {
                        mPageClose.Append("<tr>\n");
                        mPageClose.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        mPageClose.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        mPageClose.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        mPageClose.Append("</tr>\n\n");
                    }

                    mPageClose.Append("</table>\n\n");
                }

                if (!mWorkPlacePadding.NeedPadding)
                {
                    mPageClose.Append("</td>\n");
                    mPageClose.Append("<td class='CopyrightContainerRight' id='CopyrightContainerRight'></td>\n");
                    mPageClose.Append("</tr>\n\n");
                }
                else
                {
                    mPageClose.Append("</td>\n");
                    mPageClose.Append("<td class='CopyrightContainerCenterPaddingRight' id='CopyrightContainerCenterPaddingRight'></td>\n");
                    mPageClose.Append("<td class='CopyrightContainerRight' id='CopyrightContainerRight'></td>\n");
                    mPageClose.Append("</tr>\n\n");
                }
                #endregion
            }

            #region Bottom
            // The bottom border and bottom margin rows mirror the top rows of RenderPageOpen, with
            // the corner pair in a nested table when unpadded and five cells when padded.
            if (!mWorkPlacePadding.NeedPadding)
            {
                mPageClose.Append("<tr>\n");
                mPageClose.Append("<td class='BottomBorderContainerLeft'></td>\n");
                mPageClose.Append("<td><table width='100%' height='100%' border='0' cellspacing='0' cellpadding='0'><tr><td class='BottomBorderContainerCenterLeft'>&nbsp;</td><td class='BottomBorderContainerCenterRight'>&nbsp;</td></tr></table></td>\n");
                mPageClose.Append("<td class='BottomBorderContainerRight'></td>\n");
                mPageClose.Append("</tr>\n\n");

                mPageClose.Append("<tr>\n");
                mPageClose.Append("<td class='BottomMarginContainerLeft'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerCenter' id='BottomMarginContainer'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerRight'></td>\n");
                mPageClose.Append("</tr>\n\n");
            }
            else
            {
                mPageClose.Append("<tr>\n");
                mPageClose.Append("<td class='BottomBorderContainerLeft'></td>\n");
                mPageClose.Append("<td class='BottomBorderContainerCenterPaddingLeft'></td>\n");
                mPageClose.Append("<td class='BottomBorderContainerCenter'></td>\n");
                mPageClose.Append("<td class='BottomBorderContainerCenterPaddingRight'></td>\n");
                mPageClose.Append("<td class='BottomBorderContainerRight'></td>\n");
                mPageClose.Append("</tr>\n\n");

                mPageClose.Append("<tr>\n");
                mPageClose.Append("<td class='BottomMarginContainerLeft'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerCenterPaddingLeft'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerCenter' id='BottomMarginContainer'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerCenterPaddingRight'></td>\n");
                mPageClose.Append("<td class='BottomMarginContainerRight'></td>\n");
                mPageClose.Append("</tr>\n\n");
            }
            #endregion

            // Closes the WorkPlace table opened at the start of RenderPageOpen; nothing follows it
            // in the returned string.
            mPageClose.Append("</table>\n\n");


            return mPageClose.ToString();
        }
        
        /// <summary>
        /// RenderSideBar
        /// </summary>
        private string RenderSideBar()
        {
            // Produces exactly one td holding the side bar panels. RenderPageOpen places it before
            // the knowledge area for a left side bar, and RenderPageClose places it after for
            // SideBarPosition "2".
            StringBuilder mSideBar = new StringBuilder("");

            #region TextureElementUploads
            string mSideBarAction = "";
            string mSideBarUI = "";
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mSideBarAction = (string)TextureElementUploads["SideBarAction"];
                mSideBarUI = (string)TextureElementUploads["SideBarUI"];
            }
            #endregion

            // SideBarColumnStyle "2" or "3" renders each panel in a plain table; any other value
            // wraps panels in PortalRoundCornerGrid boxes. Apart from that wrapping, the two loops
            // test the same conditions in the same order, so a panel rule must be changed in both.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2" || CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                mSideBar.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", mSideBarAction, mSideBarUI);

                #region Side Bar Panel Serialize
                // Panels appear in the enumeration order of FastPanelSerials. Each key is trimmed,
                // lower-cased and compared with seven panel names; a key matching none of them
                // adds nothing. The entry's integer value is read but does not affect the output.
                foreach (DictionaryEntry mFastPanelSerial in CommonHelper.FastPanelSerials)
                {
                    string mFastPanelSerialKey = (string)mFastPanelSerial.Key;
                    int mFastPanelSerialValue = (int)mFastPanelSerial.Value;

                    #region FastSearch
                    // FastSearch
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastSearch".Trim().ToLower() && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        // FastSearch needs FastSearchHidden "false" and FastSearchPosition exactly
                        // "1". With position "3" it is drawn in the main menu row instead, so it
                        // never appears in both places.
                        string mMenuFastSearch = mMenu.RenderFastSearch();
                        // A blank customized container name gives the td the panel's container
                        // class. A non-blank one leaves the td unclassed, while the outer table
                        // keeps the class, so custom container styling can take over the inner
                        // cell.
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            mSideBar.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td class='FastSearchContainer'>{0}</td>\n", mMenuFastSearch);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }
                        else
                        {
                            mSideBar.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastSearch);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region PageMenu(SubMenu)
                    if (mFastPanelSerialKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        // The page menu panel shows when PageMenuHidden is "false", or when it is
                        // "true" and the active main menu is an admin menu. Any other value, such
                        // as "" or "yes", hides it even on admin menus.
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && (mMenu.ActiveMainMenu.IsAdminMenu)))
                        {
                            string mMenuSubMenuPageMenu = mMenu.RenderSubMenuPageMenu();

                            // PageMenu(SubMenu) must hide when no PageMenuItem exist on each MenuItem in PageMenu(SubMenu)
                            if (mMenuSubMenuPageMenu.Trim().Length > 0)
                            {
                                // The panel is written only for non-blank rendered output, so an
                                // empty submenu leaves no container and no line break behind.
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    mSideBar.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mSideBar.AppendFormat("<td class='PageMenuContainer'>{0}</td>\n", mMenuSubMenuPageMenu);
                                    mSideBar.Append("</tr></table>\n");
                                    mSideBar.Append("<br/>\n\n");
                                }
                                else
                                {
                                    mSideBar.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mSideBar.AppendFormat("<td>{0}</td>\n", mMenuSubMenuPageMenu);
                                    mSideBar.Append("</tr></table>\n");
                                    mSideBar.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    #endregion

                    #region FastTag
                    // FastTag
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastTag".Trim().ToLower() && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag == true)
                    {
                        // FastTag needs FastTagHidden "false" and the instance flag set by the
                        // ten-argument constructor or the setter. Empty rendered output is
                        // skipped.
                        string mMenuFastTag = mMenu.RenderFastTag();
                        if (mMenuFastTag.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                mSideBar.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td class='FastTagContainer'>{0}</td>\n", mMenuFastTag);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastTag);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLogin
                    // FastLogin
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastLogin".Trim().ToLower() && (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu)))
                    {
                        // The login panel is shown only while the menu's UserName is blank after
                        // trimming. With FastLoginHidden "true" it is still shown on a community
                        // main menu.
                        if (mMenu.UserName.Trim().Length == 0)
                        {
                            string mMenuFastLogin = mMenu.RenderFastLogin();
                            if(CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                            {
                                mSideBar.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td class='FastLoginContainer'>{0}</td>\n", mMenuFastLogin);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastLogin);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastAccess
                    // FastAccess
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        // FastAccess depends only on its hidden option and on non-blank rendered
                        // output.
                        string mMenuFastAccess = mMenu.RenderFastAccess();
                        if (mMenuFastAccess.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                mSideBar.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td class='FastAccessContainer'>{0}</td>\n", mMenuFastAccess);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastAccess);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastInfo
                    // FastInfo
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastInfo".Trim().ToLower() && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        // FastInfo needs FastInfoHidden "false" and UserAdminEditor exactly 1.
                        // Unlike the other panels, its output is written even when blank.
                        string mMenuFastInfo = mMenu.RenderFastInfo();

                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            mSideBar.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td class='FastInfoContainer'>{0}</td>\n", mMenuFastInfo);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }

                        else
                        {
                            mSideBar.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastInfo);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region FastContent
                    // FastContent
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        // FastContent and FastLink below are dropped when their rendered lists are
                        // blank.
                        string mMenuFastContent = mMenu.RenderFastContent();

                        // FastContent must hide when no listed KnowledgeContent here
                        if (mMenuFastContent.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                mSideBar.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td class='FastContentContainer'>{0}</td>\n", mMenuFastContent);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastContent);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLink
                    // FastLink
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string mMenuFastLink = mMenu.RenderFastLink();

                        // FastLink must hide when no listed KnowledgeContent here
                        if (mMenuFastLink.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                mSideBar.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td class='FastLinkContainer'>{0}</td>\n", mMenuFastLink);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastLink);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion
                }
                #endregion                
                
                // Closes the side bar td opened before the loop; every panel in both variants ends
                // with a line break inside it.
                mSideBar.Append("</td>\n");
            }
            else
            {
                // The rounded-panel variant opens the same side bar cell; only the panel wrapping
                // inside the loop differs.
                mSideBar.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", mSideBarAction, mSideBarUI);

                #region Side Bar Panel Serialize
                foreach (DictionaryEntry mFastPanelSerial in CommonHelper.FastPanelSerials)
                {
                    string mFastPanelSerialKey = (string)mFastPanelSerial.Key;
                    int mFastPanelSerialValue = (int)mFastPanelSerial.Value;

                    #region FastSearch
                    // FastSearch
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastSearch".Trim().ToLower() && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        string mMenuFastSearch = mMenu.RenderFastSearch();
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            // With no customized container, the panel HTML is wrapped in a
                            // round-corner grid whose kind is given by the enum member, followed
                            // by a bare line break. With a customized container, the plain table
                            // form is used exactly as in the other variant.
                            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastSearchPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel, mMenuFastSearch);
                            mSideBar.Append(mFastSearchPanel.Render());
                            mSideBar.Append("<br/>");
                        }
                        else
                        {
                            mSideBar.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastSearch);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region PageMenu(SubMenu)
                    if (mFastPanelSerialKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && (mMenu.ActiveMainMenu.IsAdminMenu)))
                        {
                            // The local here is named differently from the first loop's, but it
                            // holds the same submenu output and goes through the same blank test.
                            string mMenuSubPageMenu = mMenu.RenderSubMenuPageMenu();

                            // PageMenu(SubMenu) must hide when no PageMenuItem exist on each MenuItem in PageMenu(SubMenu)
                            if (mMenuSubPageMenu.Trim().Length > 0)
                            {
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mPageMenuPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel, mMenuSubPageMenu);
                                    mSideBar.Append(mPageMenuPanel.Render());
                                    mSideBar.Append("<br/>");
                                }
                                else
                                {
                                    mSideBar.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mSideBar.AppendFormat("<td>{0}</td>\n", mMenuSubPageMenu);
                                    mSideBar.Append("</tr></table>\n");
                                    mSideBar.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    #endregion

                    #region FastTag
                    // FastTag
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastTag".Trim().ToLower() && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag == true)
                    {
                        string mMenuFastTag = mMenu.RenderFastTag();
                        if (mMenuFastTag.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastTagPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel, mMenuFastTag);
                                mSideBar.Append(mFastTagPanel.Render());
                                mSideBar.Append("<br/>");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastTag);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLogin
                    // FastLogin
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastLogin".Trim().ToLower() && (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && (mMenu.ActiveMainMenu.IsCommunityMenu))))
                    {
                        if (mMenu.UserName.Trim().Length == 0)
                        {
                            string mMenuFastLogin = mMenu.RenderFastLogin();
                            if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastLoginPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel, mMenuFastLogin);
                                mSideBar.Append(mFastLoginPanel.Render());
                                mSideBar.Append("<br/>");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastLogin);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastAccess
                    // FastAccess
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        string mMenuFastAccess = mMenu.RenderFastAccess();
                        if (mMenuFastAccess.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastAccessPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel, mMenuFastAccess);
                                mSideBar.Append(mFastAccessPanel.Render());
                                mSideBar.Append("<br/>");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastAccess);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastInfo
                    // FastInfo
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastInfo".Trim().ToLower() && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        string mMenuFastInfo = mMenu.RenderFastInfo();

                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastInfoPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel, mMenuFastInfo);
                            mSideBar.Append(mFastInfoPanel.Render());
                            mSideBar.Append("<br/>");
                        }

                        else
                        {
                            mSideBar.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastInfo);
                            mSideBar.Append("</tr></table>\n");
                            mSideBar.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region FastContent
                    // FastContent
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        string mMenuFastContent = mMenu.RenderFastContent();

                        // FastContent must hide when no listed KnowledgeContent here
                        if (mMenuFastContent.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastContentPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel, mMenuFastContent);
                                mSideBar.Append(mFastContentPanel.Render());
                                mSideBar.Append("<br/>");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastContent);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLink
                    // FastLink
                    if (mFastPanelSerialKey.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        string mMenuFastLink = mMenu.RenderFastLink();

                        // FastLink must hide when no listed KnowledgeContent here
                        if (mMenuFastLink.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mFastLinkPanel = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel, mMenuFastLink);
                                mSideBar.Append(mFastLinkPanel.Render());
                                mSideBar.Append("<br/>");
                            }
                            else
                            {
                                mSideBar.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mSideBar.AppendFormat("<td>{0}</td>\n", mMenuFastLink);
                                mSideBar.Append("</tr></table>\n");
                                mSideBar.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion
                }

                #endregion                

                mSideBar.Append("</td>\n");
            }      

            return mSideBar.ToString();
        }

        /// <summary>
        /// RenderContentOpenArea
        /// </summary>
        private string RenderContentOpenArea()
        {
            // Opens the knowledge area cell used when a side bar is present. Callers only reach it
            // from branches where the side bar is shown, so its breadcrumb hide test always takes
            // the BreadcrumbContainer branch.
            StringBuilder mContentOpen = new StringBuilder("");

            mContentOpen.Append("<td class='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");

            #region Banner and Breadcrumb
            // The exact negation of the top-of-content breadcrumb test in RenderPageOpen, without
            // the hide flag. Whenever the banner and breadcrumb were not placed above the content,
            // they are placed here.
            if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "" || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
            {
                // For example, BannerHeight "80px" with BannerPosition "2" and no BannerHide puts
                // the banner table at the top of the knowledge area, beside the side bar instead
                // of across the full width.
                if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() == "2" && !mMenu.ActivePageMenu.BannerHide)
                {
                    #region TextureElementUploads
                    string mBannerContainerCenterAction = "";
                    string mBannerContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
                        mBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
                    }
                    #endregion

                    mContentOpen.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    mContentOpen.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);

                    if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "") mContentOpen.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");

                    mContentOpen.Append("</table>");
                }

                // The breadcrumb is written after any in-content banner and is followed by a
                // bottom row and a line break before the page content.
                if (!mMenu.ActivePageMenu.BreadcrumbHide)
                {
                    #region TextureElementUploads
                    string mBreadcrumbContainerAction = "";
                    string mBreadcrumbContainerUI = "";
                    string mBreadcrumbContainerWithoutSideBarAction = "";
                    string mBreadcrumbContainerWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mBreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
                        mBreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
                        mBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                        mBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                    }
                    #endregion

                    mContentOpen.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                        mContentOpen.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerAction, mBreadcrumbContainerUI);
                    else
                        mContentOpen.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);

                    mContentOpen.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                    mContentOpen.Append("</td></tr>\n\n");

                    mContentOpen.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                    mContentOpen.Append("</table>");
                    mContentOpen.Append("<br/>");
                }
            }
            #endregion

            // Returns with the KnowledgeArea td still open; RenderPageClose closes it.
            return mContentOpen.ToString();
        }
        
        /// <summary>
        /// Render CSS
        /// </summary>
        public static string RenderCss(string pClientImagesLogicalPath)
        {
            // Static and independent of any instance, it builds every class rule the markup
            // methods reference from options and the given image path alone. It branches on the
            // same WorkPlacePadding option, so rules for padding cells exist only when NeedPadding
            // is true.
            StringBuilder mCss = new StringBuilder("");
            UIHelper.WorkPlacePadding mWorkPlacePadding = new UIHelper.WorkPlacePadding(CommonHelper.GetOption("WorkPlacePadding"));

            string mWorkPlaceLeftWidth = "";
            string mWorkPlaceRightWidth = "";
            // WorkPlaceFloat sets the widths of the outer margin cells. "2" gives left 0% and
            // right 100%, pushing the work place to the left edge; "3" gives 100% and 0%, pushing
            // it right. Any other value, including empty, splits 50% and 50%, which centers it.
            if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "2")
            {
                mWorkPlaceLeftWidth = "0%";
                mWorkPlaceRightWidth = "100%";
            }
            else if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "3")
            {
                mWorkPlaceLeftWidth = "100%";
                mWorkPlaceRightWidth = "0%";
            }
            else
            {
                mWorkPlaceLeftWidth = "50%";
                mWorkPlaceRightWidth = "50%";
            }

            #region Without Padding
            // The unpadded rules cover the three-cell rows. Center cells take band colours and
            // textures, and the side cells take PageBackgroundColor with vertical shadow images.
            if (!mWorkPlacePadding.NeedPadding)
            {

                #region Top
                // Top margin height comes from WorkPlaceOffset instance 0, and bottom margin
                // height from instance 2 in the Bottom region, so the offset's top and bottom
                // parts set the space above and below the work place.
                mCss.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), mWorkPlaceLeftWidth, CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                // Each shadow image URL is the image path, then the literal folder "sdi/", then a
                // helper-supplied file name. For a path of "/images/" the URL starts with
                // "/images/sdi/", so the path must end with a slash.
                mCss.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}) repeat-x bottom;{3}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};{2}}}", mWorkPlaceRightWidth, CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.TopBorderContainerLeft{{height:4px;background:{0} url({1}) repeat-y right;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                // In the unpadded layout the top corners sit on the first instance of
                // LogoBackgroundColor, so the corner images blend with the logo band beneath them.
                mCss.AppendFormat("td.TopBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}) no-repeat top left;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopLeftNaming()));
                mCss.AppendFormat("td.TopBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}) no-repeat top right;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopRightNaming()));
                mCss.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Logo & System Menu    
                // Every band follows one pattern: the left cell carries the band height and a
                // shadow image repeated down its right edge, and the right cell repeats one down
                // its left edge. Height is set only on the left cell, which is enough to size the
                // whole table row.
                mCss.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under Logo
                mCss.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region MainMenu
                mCss.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                // Both main menu center classes get identical rules in this method. The class
                // switch made by MainMenuRenderOption "4" therefore changes nothing here, and any
                // distinction would come from other CSS.
                mCss.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under MainMenu
                mCss.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Banner
                mCss.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.BannerContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under Banner
                mCss.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Content
                // ContentAreaHeight also sets the inner content table's height in RenderPageOpen,
                // so the side cells and the inner table share the same value.
                mCss.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.ContentContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Above Copyright
                mCss.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 0), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Copyright
                mCss.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Bottom
                mCss.AppendFormat("td.BottomBorderContainerLeft{{height:4px;background:{0} url({1}) repeat-y right;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomBorderContainerCenterLeft{{font-size:4px;line-height:4px;background:{0} url({1}) no-repeat bottom left;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomLeftNaming()));
                mCss.AppendFormat("td.BottomBorderContainerCenterRight{{font-size:4px;line-height:4px;background:{0} url({1}) no-repeat bottom right;}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomRightNaming()));
                mCss.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}) repeat-x top;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                #endregion        

            }
            #endregion

            #region With Padding
            else
            {
                #region Top
                // The padded rules add PaddingLeft and PaddingRight cells to every band, and use
                // the padding values for the top and bottom border heights instead of the fixed
                // 4px.
                mCss.AppendFormat("td.TopMarginContainerLeft{{height:{0};width:{1};background-color:{2};{3}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), mWorkPlaceLeftWidth, CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                // Padding values are written as bare numbers followed by "px". For example, a
                // PaddingLeft of 12 gives "width:12px". The same padding values size the separator
                // images, so the column and its image always agree.
                mCss.AppendFormat("td.TopMarginContainerCenterPaddingLeft{{width:{0}px;background:{1} url({2}) repeat-x bottom;font-size:4px;line-height:4px;{3}}}", mWorkPlacePadding.PaddingLeft, CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.TopMarginContainerCenter{{width:{0};background:{1} url({2}) repeat-x bottom;{3}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.TopMarginContainerCenterPaddingRight{{width:{0}px;background:{1} url({2}) repeat-x bottom;font-size:4px;line-height:4px;{3}}}", mWorkPlacePadding.PaddingRight, CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.TopMarginContainerRight{{width:{0};background-color:{1};{2}}}", mWorkPlaceRightWidth, CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                // The separator images in the padded top margin row are 1px high and as wide as
                // the padding, which forces the padding columns to that width.
                mCss.AppendFormat("img.SolidPaddingLeft{{border:0px;height:1px;width:{0}px;}}", mWorkPlacePadding.PaddingLeft);
                mCss.AppendFormat("img.SolidPaddingRight{{border:0px;height:1px;width:{0}px;}}", mWorkPlacePadding.PaddingRight);
                mCss.AppendFormat("td.TopBorderContainerLeft{{height:{0}px;background:{1} url({2}) repeat-y right;{3}}}", mWorkPlacePadding.PaddingTop, CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                // In the padded layout the top corners and the border center use
                // ContentBackgroundColor instead of the logo colour, because the padding cells
                // between the corners are painted in the content colour.
                mCss.AppendFormat("td.TopBorderContainerCenterPaddingLeft{{background:{0} url({1}) no-repeat top left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopLeftNaming()));
                mCss.AppendFormat("td.TopBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.TopBorderContainerCenterPaddingRight{{background:{0} url({1}) no-repeat top right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageTopRightNaming()));
                mCss.AppendFormat("td.TopBorderContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Logo & System Menu    
                mCss.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                // Padding cells in every padded band take the first instance of
                // ContentBackgroundColor, so the padding reads as one continuous frame around the
                // bands.
                mCss.AppendFormat("td.LogoSystemMenuContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.LogoSystemMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.LogoSystemMenuContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.LogoSystemMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under Logo
                mCss.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderLogoContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderLogoContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderLogoContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region MainMenu
                mCss.AppendFormat("td.MainMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.MainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.MainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.MainMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under MainMenu
                mCss.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderMainMenuContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderMainMenuContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Banner
                mCss.AppendFormat("td.BannerContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.BannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.BannerContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Under Banner
                mCss.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripUnderBannerContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripUnderBannerContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripUnderBannerContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Content
                mCss.AppendFormat("td.ContentContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                // Content padding cells carry explicit pixel widths, unlike the other bands'
                // padding cells, which inherit their widths from the column.
                mCss.AppendFormat("td.ContentContainerCenterPaddingLeft{{width:{0}px;background-color:{1};}}", mWorkPlacePadding.PaddingLeft, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.ContentContainerCenterPaddingRight{{width:{0}px;background-color:{1};}}", mWorkPlacePadding.PaddingRight, CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.ContentContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Strip Above Copyright
                mCss.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingLeft{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 0), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.StripAboveCopyrightContainerCenterPaddingRight{{background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.StripAboveCopyrightContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Copyright
                mCss.AppendFormat("td.CopyrightContainerLeft{{height:{0};background:{1} url({2}) repeat-y right;{3}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.CopyrightContainerCenterPaddingLeft{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                mCss.AppendFormat("td.CopyrightContainerCenterPaddingRight{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.CopyrightContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss());
                #endregion

                #region Bottom
                // Bottom border height is PaddingBottom pixels here, matching the PaddingTop
                // height of the top border row.
                mCss.AppendFormat("td.BottomBorderContainerLeft{{height:{0}px;background:{1} url({2}) repeat-y right;{3}}}", mWorkPlacePadding.PaddingBottom, CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageLeftNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomBorderContainerCenterPaddingLeft{{background:{0} url({1}) no-repeat bottom left;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomLeftNaming()));
                mCss.AppendFormat("td.BottomBorderContainerCenter{{background-color:{0};font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                mCss.AppendFormat("td.BottomBorderContainerCenterPaddingRight{{background:{0} url({1}) no-repeat bottom right;font-size:4px;line-height:4px;}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomRightNaming()));
                mCss.AppendFormat("td.BottomBorderContainerRight{{background:{0} url({1}) repeat-y left;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageRightNaming()), CommonHelper.RenderBackgroundBlendingCss(), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerCenterPaddingLeft{{background:{0} url({1}) repeat-x top;font-size:4px;line-height:4px;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerCenter{{background:{0} url({1}) repeat-x top;font-size:4px;line-height:4px;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerCenterPaddingRight{{background:{0} url({1}) repeat-x top;font-size:4px;line-height:4px;{2}}}", CommonHelper.GetOption("PageBackgroundColor"), string.Format("{0}sdi/{1}", pClientImagesLogicalPath, CommonHelper.ShadowImagePageBottomNaming()), CommonHelper.RenderBackgroundBlendingCss());
                mCss.AppendFormat("td.BottomMarginContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOption("PageBackgroundColor"), CommonHelper.RenderBackgroundBlendingCss());
                #endregion                
            }
            #endregion

            #region MainMenuTraditional
            // Menu items float left unless MainMenuAlign is exactly "2". The fast search placement
            // in RenderPageOpen reads the same option but treats "1" as right, so the two can end
            // up on opposite sides.
            string mFloat = "float:left";
            if (CommonHelper.GetOption("MainMenuAlign") == "2") mFloat = "float:right";
            // When the main menu area has texture CSS, items are drawn without background or
            // border and only highlight on hover or when active. Without texture, all three states
            // get a background colour and a border, and the active item gets a pointer image at
            // its bottom center.
            if (CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath).Trim().Length > 0)
            {
                mCss.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};color:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mFloat);
                mCss.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mFloat);
                mCss.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mFloat);
            }
            else
            {
                mCss.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mFloat);
                mCss.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mFloat);
                mCss.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background:{1} url({2}) no-repeat bottom center;border:solid 1px {3};color:{4};margin-right:1px;margin-bottom:1px;{5};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.SystemElementMainMenuPointerNaming(), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mFloat);
            }
            // Cell padding for plain menu items; the texture variant below uses zero padding so
            // the texture image fills the cell.
            mCss.AppendFormat("td.MainMenuTraditional{{padding:3px;white-space:nowrap;}}");

            // Rules for the texture menu item tables, which share the main menu height and float
            // direction.
            mCss.AppendFormat("table.MainMenuTraditionalTexture{{width:1px;height:{0};{1};}}", CommonHelper.GetOption("MainMenuHeight"), mFloat);
            mCss.AppendFormat("td.MainMenuTraditionalTexture{{padding:0px;white-space:nowrap;}}");
            string mMainMenuTraditionalFontBold = "";
            // Bold applies only to the separator rules below, and only when MainMenuFontBold is
            // "true" after trim and lower-casing.
            if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true") mMainMenuTraditionalFontBold = "font-weight:bold;";

            #region MainMenu Separator
            // Any render option other than "4" gives separators the same margins as plain items,
            // so they line up; option "4" uses no margins and zero padding, matching the texture
            // items. The line height is computed from MainMenuFontSize.
            if (CommonHelper.GetOption("MainMenuRenderOption") != "4")
            {
                mCss.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), mFloat);
                mCss.AppendFormat("td.MainMenuSeparator{{padding-top:3px;padding-bottom:3px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuTraditionalFontBold);
            }
            else
            {
                mCss.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), mFloat);
                mCss.AppendFormat("td.MainMenuSeparator{{padding:0px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuTraditionalFontBold);
            }
            #endregion            

            #endregion            

            // Rules are concatenated with no separators or line breaks, and the caller receives
            // one continuous stylesheet string.
            return mCss.ToString();
        }        
    }
}
