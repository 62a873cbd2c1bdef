using System;
using System.Text;

namespace PortalComponent.UI.LayoutTemplates
{
    public class LayoutTemplate6 : PortalComponentBase
    {
        #region Property
        /// <summary>
        /// Supplies the active page menu flags, the user role values, and the rendered menus,
        /// breadcrumb and sidebar panels. Every render method dereferences it, so it must be set
        /// before any of them run, including after the parameterless constructor.
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu
        {
            get { return mMenu; }
            set { mMenu = value; }
        }

        public String WholeUrl
        {
            get { return mWholeUrl; }
            set { mWholeUrl = value; }
        }

        /// <summary>
        /// Handed to KnowledgeReference and to the knowledge UI built for the fast search panel in
        /// the main menu row. RenderCss takes its own path argument instead of this value.
        /// </summary>
        public String ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// When true, the content area is laid out without a sidebar even if the active page menu
        /// would show one. The render methods show the sidebar only when both this flag and
        /// ActivePageMenu.PageMenuHide are false.
        /// </summary>
        public bool PageMenuHide
        {
            get { return mPageMenuHide; }
            set { mPageMenuHide = value; }
        }

        public bool PrintFriendly
        {
            get { return mPrintFriendly; }
            set { mPrintFriendly = value; }
        }

        /// <summary>
        /// Gates the FastTag sidebar panel in addition to its option; only the first parameterized
        /// constructor takes a value for it, and the second leaves it false.
        /// </summary>
        public bool FastTag
        {
            get { return mFastTag; }
            set { mFastTag = value; }
        }

        /// <summary>
        /// Markup placed inside the logo link when no customized logo content is configured; it is
        /// written into the page as given.
        /// </summary>
        public String Logo
        {
            get { return mLogo; }
            set { mLogo = value; }
        }

        /// <summary>
        /// Markup placed after the texture UI in the banner center cell, whether the banner sits
        /// above the content or inside the knowledge area.
        /// </summary>
        public String Banner
        {
            get { return mBanner; }
            set { mBanner = value; }
        }

        public String CopyrightIcon
        {
            get { return mCopyrightIcon; }
            set { mCopyrightIcon = value; }
        }

        /// <summary>
        /// Markup for the page bar row in RenderPageClose, appended after the texture UI text in
        /// whichever PageBar cell variant applies.
        /// </summary>
        public String PageBar
        {
            get { return mPageBar; }
            set { mPageBar = value; }
        }

        /// <summary>
        /// Maps keys such as "BannerContainerLeftAction" or "SideBarUI" to strings. The render
        /// methods read it by key and cast each value to String, so every value stored under those
        /// keys must be a string.
        /// </summary>
        public PortalHashTable TextureElementUploads
        {
            get { return mTextureElementUploads; }
            set { mTextureElementUploads = value; }
        }
        #endregion

        #region Field
        private PortalComponent.UI.Menu.Menu mMenu = null;
        private String mWholeUrl = "";
        private String mClientImagesLogicalPath = "";
        /// <summary>
        /// False by default, so the sidebar layout is the default. Only the constructors'
        /// system-page check or the property setter turn it on.
        /// </summary>
        private bool mPageMenuHide = false;
        private bool mPrintFriendly = false;
        private bool mFastTag = false;
        private String mLogo = "";
        private String mBanner = "";
        private String mCopyrightIcon = "";
        private String mPageBar = "";
        /// <summary>
        /// Starts as a new empty map; the parameterized constructors replace it with the caller's
        /// argument.
        /// </summary>
        private PortalHashTable mTextureElementUploads = new PortalHashTable();
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves every field at its default, including a null menu, so Menu and the other needed
        /// properties must be set before rendering.
        /// </summary>
        public LayoutTemplate6()
        {
        }
        #endregion


        #region Constructor
        public LayoutTemplate6(String pUserName, PortalComponent.UI.Menu.Menu pMenu, String pBaseUrl, String pWholeUrl, String pClientImagesLogicalPath, bool pPrintFriendly, bool pFastTag, String pLogo, String pBanner, PortalHashTable pTextureElementUploads)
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

            // Compares the active page menu name with the string names of seven
            // SystemPageMenuNameEnum members; on an exact, case-sensitive match the sidebar is
            // dropped for that page. For example, a name equal to System_Search.ToString() sets
            // mPageMenuHide, while one differing only in letter case does not.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
            {
                mPageMenuHide = true;
            }
        }

        public LayoutTemplate6(String pUserName, PortalComponent.UI.Menu.Menu pMenu, String pBaseUrl, String pClientImagesLogicalPath, bool pPrintFriendly, String pCopyrightIcon, String pPageBar, PortalHashTable pTextureElementUploads)
        {
            UserName = pUserName;
            mMenu = pMenu;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mPrintFriendly = pPrintFriendly;
            mCopyrightIcon = pCopyrightIcon;
            mPageBar = pPageBar;
            mTextureElementUploads = pTextureElementUploads;

            // Same seven-name check as the first constructor; both lists must stay in step so the
            // sidebar is hidden for the same system pages whichever constructor builds the
            // template.
            if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() ||
                pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
            {
                mPageMenuHide = true;
            }
        }
        #endregion

        #region Render
        /// <summary>
        /// Builds the page head and the start of the content area as one string. Rows come in a
        /// fixed order: logo and system menu (or a bare separator row), the strip under the logo,
        /// the main menu and banner groups in the order LayoutOrder picks, then the content row.
        /// The markup ends inside the knowledge area cell, so RenderPageClose must be appended
        /// after the page's own content.
        /// </summary>
        public String RenderPageOpen()
        {
            StringBuilder mStringBuilder = new StringBuilder("");
            // The body tag opens here and the WorkPlace table next; RenderPageClose ends by
            // closing that table, so the two calls must wrap the content in this order.
            mStringBuilder.Append("<body class='NormalPage'>\n\n");

            #region Page
            // Each section below adds rows of three cells (left, center, right). RenderCss gives
            // the side cells the WorkPlaceFloat widths and the center cell the work place width,
            // which centers the center column or pushes it to one side.
            mStringBuilder.Append("<table class='WorkPlaceShadow' id='WorkPlace' cellspacing='0' cellpadding='0'>\n");
            #endregion

            #region Logo-SystemMenu
            // When the active page menu hides the logo, a plain separator row replaces the whole
            // logo and system menu row, and the strip under the logo is skipped by its own check
            // below.
            if (!mMenu.ActivePageMenu.LogoHide)
            {
                #region BackgroundColor
                String mLogoSystemMenuContainerLeftOtherAction = "";
                String mLogoSystemMenuContainerLeftOtherUI = "";
                String mLogoSystemMenuContainerLeftAction = "";
                String mLogoSystemMenuContainerLeftUI = "";
                String mLogoSystemMenuContainerRightAction = "";
                String mLogoSystemMenuContainerRightUI = "";
                // The texture strings are filled only for an admin user with the
                // ShowFreeTextureElementUploads option set; otherwise each stays empty, and the
                // cells below render with only their class and id.
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // The LeftOther pair is read from the Center keys and is written into the
                    // center cell, not the left one.
                    mLogoSystemMenuContainerLeftOtherAction = (String)mTextureElementUploads["LogoSystemMenuContainerCenterAction"];
                    mLogoSystemMenuContainerLeftOtherUI = (String)mTextureElementUploads["LogoSystemMenuContainerCenterUI"];
                    mLogoSystemMenuContainerLeftAction = (String)mTextureElementUploads["LogoSystemMenuContainerLeftAction"];
                    mLogoSystemMenuContainerLeftUI = (String)mTextureElementUploads["LogoSystemMenuContainerLeftUI"];
                    mLogoSystemMenuContainerRightAction = (String)mTextureElementUploads["LogoSystemMenuContainerRightAction"];
                    mLogoSystemMenuContainerRightUI = (String)mTextureElementUploads["LogoSystemMenuContainerRightUI"];
                }

                mStringBuilder.Append("<tr>\n");
                mStringBuilder.AppendFormat("<td class='LogoSystemMenuContainerLeft' id='LogoSystemMenuContainerLeft' {0}>{1}</td>\n", mLogoSystemMenuContainerLeftAction, mLogoSystemMenuContainerLeftUI);
                // The center cell is opened but not closed here. The logo content or system-menu
                // table goes inside it, and it is closed only after that content, before the right
                // cell.
                mStringBuilder.AppendFormat("<td class='LogoSystemMenuContainerCenter' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", mLogoSystemMenuContainerLeftOtherAction, mLogoSystemMenuContainerLeftOtherUI);
                // A separator image sits at the top of the center cell, above the logo content.
                // BaseUrl is inserted as is, so for a base of "/portal/" the src is
                // "/portal/Images/Separator.gif"; the value is expected to end with a slash.
                mStringBuilder.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' id='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n", BaseUrl);
                #endregion

                // Non-blank LogoCustomizedContent replaces the default logo and system menu table
                // entirely; content that is only whitespace counts as empty and falls back to the
                // default.
                String mLogoCustomizedContent = CommonHelper.GetOption("LogoCustomizedContent");
                if (mLogoCustomizedContent.Trim().Length > 0)
                {
                    // The customized text is resolved by KnowledgeReference with the current user,
                    // URLs, image path and menu, and its result is appended without further
                    // wrapping.
                    KnowledgeReference mKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, mLogoCustomizedContent, "");
                    mStringBuilder.Append(mKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    // The default header is a two-cell table: the logo cell on the left and the
                    // rendered system menu on the right.
                    mStringBuilder.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    mStringBuilder.Append("<tr>\n");

                    #region Logo
                    // Only the exact option value "false" (after trim and lowercase) gives the
                    // inline logo. Any other value, including an empty one, takes the layered
                    // branch that positions the logo absolutely.
                    if (CommonHelper.GetOption("LogoLayered").Trim().ToLower() == "false")
                    {
                        mStringBuilder.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
                        mStringBuilder.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        mStringBuilder.Append("</td>\n");
                    }
                    else
                    {
                        mStringBuilder.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
                        // The layered logo sits in an absolutely positioned div. Its top margin is
                        // item 0 and its left margin item 3 of the LogoOffset option, as read by
                        // GetOptionInstance.
                        mStringBuilder.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3), CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
                        mStringBuilder.Append("</td> \n");
                    }
                    #endregion

                    #region SystemMenu
                    mStringBuilder.Append("<td class='SystemMenu' id='SystemMenu'>\n");
                    // The system menu is rendered with mWholeUrl, which is empty when the template
                    // was built by the footer-side constructor.
                    mStringBuilder.AppendFormat("{0}\n", mMenu.RenderSystemMenu(mWholeUrl));
                    mStringBuilder.Append("</td>\n");
                    #endregion

                    mStringBuilder.Append("</tr>\n");
                    mStringBuilder.Append("</table>\n\n");
                }

                #region BackgroundColor
                // Closes the center cell opened before the logo content, in both the customized
                // and default branches, then adds the right cell and ends the row.
                mStringBuilder.Append("</td>\n\n");
                mStringBuilder.AppendFormat("<td class='LogoSystemMenuContainerRight' id='LogoSystemMenuContainerRight' {0}>{1}</td>\n", mLogoSystemMenuContainerRightAction, mLogoSystemMenuContainerRightUI);
                mStringBuilder.Append("</tr>\n\n");
                #endregion
            }
            else
            {
                #region BackgroundColor
                // With the logo hidden, this row keeps only the separator image in the center
                // cell. Its SolidPage container classes get their widths from RenderCss, so the
                // row still spans the work place.
                mStringBuilder.Append("<tr>\n");
                mStringBuilder.Append("<td class='SolidPageContainerLeft' id='SolidPageContainerLeft'></td>\n");
                mStringBuilder.AppendFormat("<td class='SolidPageContainerCenter' id='SolidPageContainer'><table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' id='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table></td>\n", BaseUrl);
                mStringBuilder.Append("<td class='SolidPageContainerRight' id='SolidPageContainerRight'></td>\n");
                mStringBuilder.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            #region StripUnderLogo
            // The strip row is written only when StripUnderLogoHeight is not "0px", "0%" or blank
            // and the logo is shown. Only these three strings count as no height, so a value such
            // as "0" or "0em" still produces the row.
            if (CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "" && !mMenu.ActivePageMenu.LogoHide)
            {
                #region BackgroundColor
                String mStripUnderLogoContainerLeftOtherAction = "";
                String mStripUnderLogoContainerLeftOtherUI = "";
                String mStripUnderLogoContainerLeftAction = "";
                String mStripUnderLogoContainerLeftUI = "";
                String mStripUnderLogoContainerRightAction = "";
                String mStripUnderLogoContainerRightUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // As in the logo row, the LeftOther pair comes from the Center keys and fills
                    // the center cell.
                    mStripUnderLogoContainerLeftOtherAction = (String)mTextureElementUploads["StripUnderLogoContainerCenterAction"];
                    mStripUnderLogoContainerLeftOtherUI = (String)mTextureElementUploads["StripUnderLogoContainerCenterUI"];
                    mStripUnderLogoContainerLeftAction = (String)mTextureElementUploads["StripUnderLogoContainerLeftAction"];
                    mStripUnderLogoContainerLeftUI = (String)mTextureElementUploads["StripUnderLogoContainerLeftUI"];
                    mStripUnderLogoContainerRightAction = (String)mTextureElementUploads["StripUnderLogoContainerRightAction"];
                    mStripUnderLogoContainerRightUI = (String)mTextureElementUploads["StripUnderLogoContainerRightUI"];
                }

                mStringBuilder.Append("<tr>\n");
                mStringBuilder.AppendFormat("<td class='StripUnderLogoContainerLeft' id='StripUnderLogoContainerLeft' {0}>{1}</td>\n", mStripUnderLogoContainerLeftAction, mStripUnderLogoContainerLeftUI);
                mStringBuilder.AppendFormat("<td class='StripUnderLogoContainerCenter' id='StripUnderLogoContainerCenter' {0}>{1}</td>\n", mStripUnderLogoContainerLeftOtherAction, mStripUnderLogoContainerLeftOtherUI);
                mStringBuilder.AppendFormat("<td class='StripUnderLogoContainerRight' id='StripUnderLogoContainerRight' {0}>{1}</td>\n", mStripUnderLogoContainerRightAction, mStripUnderLogoContainerRightUI);
                mStringBuilder.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            // Main menu and banner rows are built into separate builders, each including the strip
            // that follows it. This lets the LayoutOrder option place the two groups in either
            // order without splitting a group.
            StringBuilder mStringBuilderMainMenu = new StringBuilder("");
            StringBuilder mStringBuilderBanner = new StringBuilder("");

            #region MainMenu
            // The whole main menu group, including its strip, is skipped when the active page menu
            // hides the main menu.
            if (!mMenu.ActivePageMenu.MainMenuHide)
            {
                #region BackgroundColor
                String mMainMenuContainerLeftOtherAction = "";
                String mMainMenuContainerLeftOtherUI = "";
                String mMainMenuContainerLeftAction = "";
                String mMainMenuContainerLeftUI = "";
                String mMainMenuContainerRightAction = "";
                String mMainMenuContainerRightUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mMainMenuContainerLeftOtherAction = (String)mTextureElementUploads["MainMenuContainerCenterAction"];
                    mMainMenuContainerLeftOtherUI = (String)mTextureElementUploads["MainMenuContainerCenterUI"];
                    mMainMenuContainerLeftAction = (String)mTextureElementUploads["MainMenuContainerLeftAction"];
                    mMainMenuContainerLeftUI = (String)mTextureElementUploads["MainMenuContainerLeftUI"];
                    mMainMenuContainerRightAction = (String)mTextureElementUploads["MainMenuContainerRightAction"];
                    mMainMenuContainerRightUI = (String)mTextureElementUploads["MainMenuContainerRightUI"];
                }

                // MainMenuRenderOption "4" swaps the center cell class to
                // MainMenuContainerCenterTexture, which RenderCss defines without the
                // text-align:right of MainMenuContainerCenter. Any other value uses the plain
                // class, and the id stays MainMenuContainerCenter in both cases.
                if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4")
                {
                    mStringBuilderMainMenu.Append("<tr>\n");
                    mStringBuilderMainMenu.AppendFormat("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft' {0}>{1}</td>\n", mMainMenuContainerLeftAction, mMainMenuContainerLeftUI);
                    mStringBuilderMainMenu.AppendFormat("<td class='MainMenuContainerCenterTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerLeftOtherAction, mMainMenuContainerLeftOtherUI);
                }
                else
                {
                    mStringBuilderMainMenu.Append("<tr>\n");
                    mStringBuilderMainMenu.AppendFormat("<td class='MainMenuContainerLeft' id='MainMenuContainerLeft' {0}>{1}</td>\n", mMainMenuContainerLeftAction, mMainMenuContainerLeftUI);
                    mStringBuilderMainMenu.AppendFormat("<td class='MainMenuContainerCenter' id='MainMenuContainerCenter' {0}>{1}\n\n", mMainMenuContainerLeftOtherAction, mMainMenuContainerLeftOtherUI);
                }
                #endregion

                #region Menu
                // The menu items are written into the still-open center cell; any fast search
                // table below is added after them in the same cell.
                mStringBuilderMainMenu.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());
                #endregion

                #region FastSearch
                // FastSearchPosition "3" puts a knowledge query panel in the main menu row, while
                // position "1" places a search panel in the sidebar instead. The comparison is
                // exact, without trimming.
                if (CommonHelper.GetOption("FastSearchPosition") == "3")
                {
                    // The panel comes from a KnowledgeUI for the Knowledge directory, rendered in
                    // query mode, with ThisContextPage as the page context.
                    PortalComponent.UI.Admin.Knowledge.KnowledgeUI mKnowledgeUI_FastSearchPanel = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);
                    
                    // MainMenuAlign "1" floats the search table right and any other value floats
                    // it left. The four margins are items 0 to 3 of FastSearchOffset in top,
                    // right, bottom, left order, and the width is the FastSearchWidth option.
                    // RenderCss tests MainMenuAlign "2" separately for the float of the menu
                    // items.
                    if (CommonHelper.GetOption("MainMenuAlign") == "1")
                    {
                        mStringBuilderMainMenu.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", mKnowledgeUI_FastSearchPanel.Render(PageModeEnum.Query));
                    }
                    else
                    {
                        mStringBuilderMainMenu.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", mKnowledgeUI_FastSearchPanel.Render(PageModeEnum.Query));
                    }
                }
                #endregion

                #region BackgroundColor
                // Closes the main menu center cell after the menu and the optional search table,
                // then adds the right cell.
                mStringBuilderMainMenu.Append("</td>\n\n");
                mStringBuilderMainMenu.AppendFormat("<td class='MainMenuContainerRight' id='MainMenuContainerRight' {0}>{1}</td>\n", mMainMenuContainerRightAction, mMainMenuContainerRightUI);
                mStringBuilderMainMenu.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            #region StripUnderMainMenu
            // The strip under the main menu uses the same three zero-height values as the other
            // strips and is hidden with the main menu. It has no texture strings, so its cells are
            // always empty.
            if (CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "" && !mMenu.ActivePageMenu.MainMenuHide)
            {
                #region BackgroundColor
                mStringBuilderMainMenu.Append("<tr>\n");
                mStringBuilderMainMenu.Append("<td class='StripUnderMainMenuContainerLeft' id='StripUnderMainMenuContainerLeft'></td>\n");
                mStringBuilderMainMenu.Append("<td class='StripUnderMainMenuContainerCenter' id='StripUnderMainMenuContainerCenter'></td>\n");
                mStringBuilderMainMenu.Append("<td class='StripUnderMainMenuContainerRight' id='StripUnderMainMenuContainerRight'></td>\n");
                mStringBuilderMainMenu.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            #region Banner
            // The top banner appears only when BannerHeight is not "0px", "0%" or blank,
            // BannerPosition is not "2", and the active page menu does not hide the banner. With
            // BannerPosition "2" the banner is drawn inside the knowledge area instead, so it
            // shows in one place at most.
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && !mMenu.ActivePageMenu.BannerHide)
            {
                #region BackgroundColor
                String mBannerContainerLeft = "";
                String mBannerContainerLeftOther = "";
                String mBannerContainerLeftAction = "";
                String mBannerContainerLeftUI = "";
                String mBannerContainerRightAction = "";
                String mBannerContainerRightUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // mBannerContainerLeft and mBannerContainerLeftOther are filled from the
                    // Center keys and are written into the center cell before mBanner.
                    mBannerContainerLeft = (String)mTextureElementUploads["BannerContainerCenterAction"];
                    mBannerContainerLeftOther = (String)mTextureElementUploads["BannerContainerCenterUI"];
                    mBannerContainerLeftAction = (String)mTextureElementUploads["BannerContainerLeftAction"];
                    mBannerContainerLeftUI = (String)mTextureElementUploads["BannerContainerLeftUI"];
                    mBannerContainerRightAction = (String)mTextureElementUploads["BannerContainerRightAction"];
                    mBannerContainerRightUI = (String)mTextureElementUploads["BannerContainerRightUI"];
                }

                mStringBuilderBanner.Append("<tr>\n");
                mStringBuilderBanner.AppendFormat("<td class='BannerContainerLeft' id='BannerContainerLeft' {0}>{1}</td>\n", mBannerContainerLeftAction, mBannerContainerLeftUI);
                mStringBuilderBanner.AppendFormat("<td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td>\n", mBannerContainerLeft, mBannerContainerLeftOther, mBanner);
                mStringBuilderBanner.AppendFormat("<td class='BannerContainerRight' id='BannerContainerRight' {0}>{1}</td>\n", mBannerContainerRightAction, mBannerContainerRightUI);
                mStringBuilderBanner.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            #region StripUnderBanner
            // The strip under the banner repeats every condition of the top banner plus its own
            // height check, so it never appears without that banner; the inline banner path writes
            // its own strip.
            if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "" && CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && !mMenu.ActivePageMenu.BannerHide)
            {
                #region Color
                mStringBuilderBanner.Append("<tr>\n");
                mStringBuilderBanner.Append("<td class='StripUnderBannerContainerLeft' id='StripUnderBannerContainerLeft'></td>\n");
                mStringBuilderBanner.Append("<td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td>\n");
                mStringBuilderBanner.Append("<td class='StripUnderBannerContainerRight' id='StripUnderBannerContainerRight'></td>\n");
                mStringBuilderBanner.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            // LayoutOrder "2" writes the banner group above the main menu group, and any other
            // value keeps the main menu first. An empty builder adds nothing, so a hidden group
            // simply drops out.
            if (CommonHelper.GetOption("LayoutOrder").Trim().ToLower() == "2")
            {
                mStringBuilder.Append(mStringBuilderBanner.ToString());
                mStringBuilder.Append(mStringBuilderMainMenu.ToString());
            }
            else
            {
                mStringBuilder.Append(mStringBuilderMainMenu.ToString());
                mStringBuilder.Append(mStringBuilderBanner.ToString());
            }

            #region Content-Open
            // Opens the content row; this row, its center cell and the inner table stay open until
            // RenderPageClose closes them.
            mStringBuilder.Append("<tr>\n");

            #region BackgroundColor
            String mContentContainerLeftAction = "";
            String mContentContainerLeftUI = "";
            // Left side cell of the content row, using the ContentContainerLeft texture keys.
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mContentContainerLeftAction = (String)mTextureElementUploads["ContentContainerLeftAction"];
                mContentContainerLeftUI = (String)mTextureElementUploads["ContentContainerLeftUI"];
            }

            mStringBuilder.AppendFormat("<td class='ContentContainerLeft' id='ContentContainerLeft' {0}>{1}</td>\n", mContentContainerLeftAction, mContentContainerLeftUI);
            #endregion

            #region Page Menu
            // The sidebar layout is used only when neither mPageMenuHide nor the active page
            // menu's PageMenuHide is set. RenderPageClose tests the same pair, so both methods
            // pick matching branches.
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                #region BackgroundColor
                String mContentContainerCenterAction = "";
                String mContentContainerCenterUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mContentContainerCenterAction = (String)mTextureElementUploads["ContentContainerCenterAction"];
                    mContentContainerCenterUI = (String)mTextureElementUploads["ContentContainerCenterUI"];
                }

                // Center cell opened with the sidebar class; it is closed in RenderPageClose.
                mStringBuilder.AppendFormat("<td class='ContentContainerCenter' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterAction, mContentContainerCenterUI);
                #endregion
            }
            else
            {
                #region BackgroundColor
                String mContentContainerCenterWithoutSideBarAction = "";
                String mContentContainerCenterWithoutSideBarUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mContentContainerCenterWithoutSideBarAction = (String)mTextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                    mContentContainerCenterWithoutSideBarUI = (String)mTextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                }

                // Without a sidebar the center cell uses ContentContainerCenterWithoutSideBar,
                // which RenderCss styles with the without-sidebar texture. The id stays
                // ContentContainerCenter.
                mStringBuilder.AppendFormat("<td class='ContentContainerCenterWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", mContentContainerCenterWithoutSideBarAction, mContentContainerCenterWithoutSideBarUI);
                #endregion
            }
            #endregion

            #region Breadcrumb
            // The breadcrumb goes above the inner content table only under four conditions:
            // BannerHeight is non-zero, BannerPosition is not "2", BreadcrumbStyle is not "3" or
            // "4", and the breadcrumb is not hidden. The knowledge-area placement tests the exact
            // opposite of the option part, so an unhidden breadcrumb is written in exactly one of
            // the two places. Unlike the top banner, this test does not read BannerHide.
            if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() != "2" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "3" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "4" && !mMenu.ActivePageMenu.BreadcrumbHide)
            {
                mStringBuilder.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                #region BackgroundColor
                String mBreadcrumbContainerWithoutSideBarAction = "";
                String mBreadcrumbContainerWithoutSideBarUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    // This placement always uses the without-sidebar breadcrumb class and texture
                    // keys, whether or not a sidebar follows.
                    mBreadcrumbContainerWithoutSideBarAction = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                    mBreadcrumbContainerWithoutSideBarUI = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                }

                mStringBuilder.Append("<tr>\n");

                mStringBuilder.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);
                mStringBuilder.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
                mStringBuilder.Append("</td>\n");

                mStringBuilder.Append("</tr>\n\n");
                mStringBuilder.Append("<tr>\n");
                // An empty BreadcrumbContainerBottom row follows the breadcrumb row, here and in
                // the knowledge-area placements alike.
                mStringBuilder.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
                mStringBuilder.Append("</tr>\n\n");
                mStringBuilder.Append("</table>\n\n");
                #endregion
            }
            #endregion
            #endregion

            #region Content
            // The inner content table takes its height from ContentAreaHeight, the same option
            // RenderCss uses for the height of ContentContainerLeft.
            mStringBuilder.AppendFormat("<table {0} style='height:{1};'>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'", CommonHelper.GetOption("ContentAreaHeight"));

            #region PageMenu
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                // SideBarPosition "2" places the sidebar after the knowledge area, so only the
                // knowledge area opens here and RenderPageClose appends the sidebar. Any other
                // value renders the sidebar first, on the left.
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    mStringBuilder.Append("<tr>\n");
                    mStringBuilder.Append(RenderContentOpenArea());
                }
                else
                {
                    mStringBuilder.Append("<tr>\n");
                    // The sidebar cell is complete here, so RenderPageClose only has to close the
                    // knowledge area and the row in this case.
                    mStringBuilder.Append(RenderSideBar());
                    mStringBuilder.Append(RenderContentOpenArea());
                }
            }
            else
            {
                #region Open
                // With no sidebar the knowledge area is the only cell in the row. It has its own
                // class, KnowledgeAreaWithPageMenuHidden, but the same id as in the sidebar
                // layout.
                mStringBuilder.Append("<tr>\n");
                mStringBuilder.Append("<td class='KnowledgeAreaWithPageMenuHidden' id='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");

                #region Banner
                // This block mirrors the inline banner and breadcrumb logic of
                // RenderContentOpenArea for the no-sidebar cell. It runs for zero or blank
                // BannerHeight, BannerPosition "2", or BreadcrumbStyle "3" or "4".
                if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "" || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
                {
                    // The banner is drawn inline only for BannerPosition "2" with a non-zero
                    // height and the banner not hidden. When the outer test passed only because of
                    // breadcrumb style "3" or "4", nothing is drawn here and only the breadcrumb
                    // follows.
                    if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() == "2" && !mMenu.ActivePageMenu.BannerHide)
                    {
                        #region BackgroundColor
                        String mBannerContainerCenterAction = "";
                        String mBannerContainerCenterUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            mBannerContainerCenterAction = (String)mTextureElementUploads["BannerContainerCenterAction"];
                            mBannerContainerCenterUI = (String)mTextureElementUploads["BannerContainerCenterUI"];
                        }
                        #endregion

                        mStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        mStringBuilder.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);

                        #region BackgroundColor
                        // The inline banner's strip checks only StripUnderBannerHeight, since the
                        // banner conditions were already met.
                        if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                        {
                            mStringBuilder.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                        }
                        #endregion

                        mStringBuilder.Append("</table>");
                    }

                    #region Breadcrumb
                    if (!mMenu.ActivePageMenu.BreadcrumbHide)
                    {
                        mStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                        #region BackgroundColor
                        String mBreadcrumbContainerAction = "";
                        String mBreadcrumbContainerUI = "";
                        String mBreadcrumbContainerWithoutSideBarAction = "";
                        String mBreadcrumbContainerWithoutSideBarUI = "";
                        if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                        {
                            mBreadcrumbContainerAction = (String)mTextureElementUploads["BreadcrumbContainerAction"];
                            mBreadcrumbContainerUI = (String)mTextureElementUploads["BreadcrumbContainerUI"];
                            mBreadcrumbContainerWithoutSideBarAction = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                            mBreadcrumbContainerWithoutSideBarUI = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                        }

                        // In this no-sidebar branch the page menu pair is already known to be
                        // hidden, so the WithoutSideBar class and keys are the ones used.
                        if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                        {
                            mStringBuilder.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerAction, mBreadcrumbContainerUI);
                        }
                        else
                        {
                            mStringBuilder.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);
                        }
                        #endregion

                        mStringBuilder.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());

                        mStringBuilder.Append("</td></tr>\n\n");
                        mStringBuilder.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                        mStringBuilder.Append("</table>");
                        // A line break separates the breadcrumb table from the page content that
                        // follows the returned markup.
                        mStringBuilder.Append("<br/>");
                    }
                    #endregion
                }
                #endregion

                #endregion
            }
            #endregion
            #endregion

            // In every branch the content row and the knowledge area cell are still open here, so
            // page content written next lands inside the knowledge area.
            return mStringBuilder.ToString();
        }

        public String RenderPageClose()
        {
            StringBuilder mStringBuilder = new StringBuilder("");

            #region Content-Close
            #region BackgroundColor
            String mPageBarAction = "";
            String mPageBarUI = "";
            String mPageBarWithoutSideBarAction = "";
            String mPageBarWithoutSideBarUI = "";
            // All four page bar texture strings are read up front, because the branches below
            // choose between the sidebar and without-sidebar variants.
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mPageBarAction = (String)mTextureElementUploads["PageBarAction"];
                mPageBarUI = (String)mTextureElementUploads["PageBarUI"];
                mPageBarWithoutSideBarAction = (String)mTextureElementUploads["PageBarWithoutSideBarAction"];
                mPageBarWithoutSideBarUI = (String)mTextureElementUploads["PageBarWithoutSideBarUI"];
            }
            #endregion

            #region PageMenu
            if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
            {
                if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                {
                    // With the sidebar on the right, it is rendered now, after the knowledge area,
                    // completing the row started in RenderPageOpen.
                    mStringBuilder.Append("</td>\n");
                    mStringBuilder.Append(RenderSideBar());
                    mStringBuilder.Append("</tr>\n\n");

                    #region PageBar
                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        // PageBarStyle "3" or "4" splits the row into the page bar and a
                        // SideBarBlow filler cell on the sidebar's side, here the right. Other
                        // styles write one PageBarWithoutSideBar cell spanning both columns.
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            mStringBuilder.Append("<tr>\n");
                            mStringBuilder.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarAction, mPageBarUI, mPageBar);
                            mStringBuilder.AppendFormat("<td class='SideBarBlow' id='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            mStringBuilder.Append("</tr>\n\n");
                        }
                        else
                        {
                            mStringBuilder.Append("<tr>\n");
                            // colspan='2' makes the single page bar cell cover both the knowledge
                            // area column and the sidebar column.
                            mStringBuilder.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                            mStringBuilder.Append("</tr>\n\n");
                        }
                    }
                    #endregion
                }
                else
                {
                    // With the sidebar on the left, already written in RenderPageOpen, only the
                    // knowledge cell and the row are closed.
                    mStringBuilder.Append("</td>\n");
                    mStringBuilder.Append("</tr>\n\n");

                    #region PageBar
                    if (!mMenu.ActivePageMenu.PageBarHide)
                    {
                        if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
                        {
                            mStringBuilder.Append("<tr>\n");
                            // Here SideBarBlow comes first, so the filler sits under the left
                            // sidebar and the page bar under the knowledge area.
                            mStringBuilder.AppendFormat("<td class='SideBarBlow' id='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
                            mStringBuilder.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarAction, mPageBarUI, mPageBar);
                            mStringBuilder.Append("</tr>\n\n");
                        }
                        else
                        {
                            mStringBuilder.Append("<tr>\n");
                            mStringBuilder.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                            mStringBuilder.Append("</tr>\n\n");
                        }
                    }
                    #endregion
                }
            }
            else
            {
                #region Close
                // Without a sidebar the knowledge area is the only column, so the page bar cell
                // below needs no colspan.
                mStringBuilder.Append("</td>\n");
                mStringBuilder.Append("</tr>\n\n");
                #endregion

                #region PageBar
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    mStringBuilder.Append("<tr>\n");
                    // The no-sidebar page bar always uses the WithoutSideBar class and texture
                    // keys, whatever the PageBarStyle.
                    mStringBuilder.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n", mPageBarWithoutSideBarAction, mPageBarWithoutSideBarUI, mPageBar);
                    mStringBuilder.Append("</tr>\n\n");
                }
                #endregion
            }
            #endregion

            #region BackgroundColor
            String mContentContainerRightAction = "";
            String mContentContainerRightUI = "";
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mContentContainerRightAction = (String)mTextureElementUploads["ContentContainerRightAction"];
                mContentContainerRightUI = (String)mTextureElementUploads["ContentContainerRightUI"];
            }
            #endregion

            // Ends the inner content table that RenderPageOpen opened with ContentAreaHeight.
            mStringBuilder.Append("</table>\n\n");

            // Closes the content center cell opened in RenderPageOpen (with or without the sidebar
            // class) before the right side cell ends the content row.
            mStringBuilder.Append("</td>\n");
            mStringBuilder.AppendFormat("<td class='ContentContainerRight' id='ContentContainerRight' {0}>{1}</td>\n", mContentContainerRightAction, mContentContainerRightUI);
            mStringBuilder.Append("</tr>\n\n");
            #endregion

            #region Copyright
            if (!mMenu.ActivePageMenu.CopyrightHide)
            {
                #region StripAboveCopyright
                if (!mMenu.ActivePageMenu.PageBarHide)
                {
                    #region BackgroundColor
                    String mStripAboveCopyrightContainerCenterAction = "";
                    String mStripAboveCopyrightContainerCenterUI = "";
                    String mStripAboveCopyrightContainerLeftAction = "";
                    String mStripAboveCopyrightContainerLeftUI = "";
                    String mStripAboveCopyrightContainerRightAction = "";
                    String mStripAboveCopyrightContainerRightUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mStripAboveCopyrightContainerCenterAction = (String)mTextureElementUploads["StripAboveCopyrightContainerCenterAction"];
                        mStripAboveCopyrightContainerCenterUI = (String)mTextureElementUploads["StripAboveCopyrightContainerCenterUI"];
                        mStripAboveCopyrightContainerLeftAction = (String)mTextureElementUploads["StripAboveCopyrightContainerLeftAction"];
                        mStripAboveCopyrightContainerLeftUI = (String)mTextureElementUploads["StripAboveCopyrightContainerLeftUI"];
                        mStripAboveCopyrightContainerRightAction = (String)mTextureElementUploads["StripAboveCopyrightContainerRightAction"];
                        mStripAboveCopyrightContainerRightUI = (String)mTextureElementUploads["StripAboveCopyrightContainerRightUI"];
                    }

                    mStringBuilder.Append("<tr>\n");
                    mStringBuilder.AppendFormat("<td class='StripAboveCopyrightContainerLeft' id='StripAboveCopyrightContainerLeft' {0}>{1}</td>\n", mStripAboveCopyrightContainerLeftAction, mStripAboveCopyrightContainerLeftUI);
                    mStringBuilder.AppendFormat("<td class='StripAboveCopyrightContainerCenter' id='StripAboveCopyrightContainerCenter' {0}>{1}</td>\n", mStripAboveCopyrightContainerCenterAction, mStripAboveCopyrightContainerCenterUI);
                    mStringBuilder.AppendFormat("<td class='StripAboveCopyrightContainerRight' id='StripAboveCopyrightContainerRight' {0}>{1}</td>\n", mStripAboveCopyrightContainerRightAction, mStripAboveCopyrightContainerRightUI);
                    mStringBuilder.Append("</tr>\n\n");
                    #endregion
                }
                #endregion

                #region BackgroundColor
                String mCopyrightContainerCenterAction = "";
                String mCopyrightContainerCenterUI = "";
                String mCopyrightContainerLeftAction = "";
                String mCopyrightContainerLeftUI = "";
                String mCopyrightContainerRightAction = "";
                String mCopyrightContainerRightUI = "";
                if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                {
                    mCopyrightContainerCenterAction = (String)mTextureElementUploads["CopyrightContainerCenterAction"];
                    mCopyrightContainerCenterUI = (String)mTextureElementUploads["CopyrightContainerCenterUI"];
                    mCopyrightContainerLeftAction = (String)mTextureElementUploads["CopyrightContainerLeftAction"];
                    mCopyrightContainerLeftUI = (String)mTextureElementUploads["CopyrightContainerLeftUI"];
                    mCopyrightContainerRightAction = (String)mTextureElementUploads["CopyrightContainerRightAction"];
                    mCopyrightContainerRightUI = (String)mTextureElementUploads["CopyrightContainerRightUI"];
                }

                mStringBuilder.Append("<tr>\n");
                mStringBuilder.AppendFormat("<td class='CopyrightContainerLeft' id='CopyrightContainerLeft' {0}>{1}</td>\n", mCopyrightContainerLeftAction, mCopyrightContainerLeftUI);
                mStringBuilder.AppendFormat("<td class='CopyrightContainerCenter' id='CopyrightContainerCenter' {0}>{1}\n\n", mCopyrightContainerCenterAction, mCopyrightContainerCenterUI);
                #endregion

                String mCopyrightCustomizedContent = CommonHelper.GetOption("CopyrightCustomizedContent");
                if (mCopyrightCustomizedContent.Trim().Length > 0)
                {
                    KnowledgeReference mKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, mCopyrightCustomizedContent, "");
                    mStringBuilder.Append(mKnowledgeReference.ResolveKnowledgeReference());
                }
                else
                {
                    mStringBuilder.AppendFormat("<table height='100%' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                    #region Left or Right
                    if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
                    {
                        mStringBuilder.Append("<tr>\n");
                        mStringBuilder.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        mStringBuilder.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        mStringBuilder.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        mStringBuilder.Append("</tr>\n\n");
                    }
                    else
                    {
                        mStringBuilder.Append("<tr>\n");
                        mStringBuilder.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
                        mStringBuilder.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
                        mStringBuilder.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
                        mStringBuilder.Append("</tr>\n\n");
                    }
                    #endregion

                    mStringBuilder.Append("</table>\n\n");
                }

                #region BackgroundColor
                mStringBuilder.Append("</td>\n");
                mStringBuilder.AppendFormat("<td class='CopyrightContainerRight' id='CopyrightContainerRight' {0}>{1}</td>\n", mCopyrightContainerRightAction, mCopyrightContainerRightUI);
                mStringBuilder.Append("</tr>\n\n");
                #endregion
            }
            #endregion

            // Closes the WorkPlace table opened at the start of RenderPageOpen.
            mStringBuilder.Append("</table>\n\n");

            return mStringBuilder.ToString();
        }

        /// <summary>
        /// Builds the whole sidebar cell. It opens a SideBar td, writes one panel for each entry of
        /// CommonHelper.FastPanelSerials whose key names a known panel and whose conditions pass,
        /// then closes the td. Panels follow the collection's enumeration order. Keys are trimmed
        /// and lowercased before comparison, so "fastsearch" and "FastSearch " both match, and
        /// unknown keys add nothing. RenderPageOpen calls it for a left sidebar, RenderPageClose
        /// for a right one.
        /// </summary>
        private String RenderSideBar()
        {
            StringBuilder mStringBuilder = new StringBuilder("");

            String mSideBarAction = "";
            String mSideBarUI = "";
            if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
            {
                mSideBarAction = (String)mTextureElementUploads["SideBarAction"];
                mSideBarUI = (String)mTextureElementUploads["SideBarUI"];
            }
            // SideBarColumnStyle "2" or "3" wraps each panel in a plain one-cell table carrying
            // the panel's container class. Any other style uses PortalRoundCornerGrid boxes unless
            // a customized container is configured for that panel.
            if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2" || CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
            {
                mStringBuilder.AppendFormat("<td class='SideBar' id='SideBar' id='SideBar' {0}>{1}\n", mSideBarAction, mSideBarUI);

                foreach (System.Collections.DictionaryEntry mDictionaryEntry in CommonHelper.FastPanelSerials)
                {
                    String mKey = (String)mDictionaryEntry.Key;
                    int mValue = (int)mDictionaryEntry.Value;

                    #region FastSearch
                    // The sidebar search panel appears only when FastSearchHidden is "false" and
                    // FastSearchPosition is exactly "1"; position "3" puts a different search
                    // panel in the main menu row instead.
                    if (mKey.Trim().ToLower() == "FastSearch".Trim().ToLower() && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        String mFastSearchPanel = mMenu.RenderFastSearch();
                        // When SideBarCustomizedContainerX returns non-blank text for the panel,
                        // the td keeps its id but has no class attribute, leaving only the outer
                        // table's class.
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            mStringBuilder.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td class='FastSearchContainer' id='FastSearchContainer'>{0}</td>\n", mFastSearchPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                        else
                        {
                            mStringBuilder.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td id='FastSearchContainer'>{0}</td>\n", mFastSearchPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region PageMenu
                    // The page menu panel has no position option; it is written whenever its key
                    // comes up and the hidden option allows it.
                    if (mKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        // PageMenuHidden "false" always shows the panel, and "true" shows it only
                        // when the active main menu is the admin menu. Any other value, including
                        // blank, hides it.
                        if ((CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false") || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            String mPageMenuPanel = mMenu.RenderSubMenuPageMenu();
                            // A panel whose rendered text is blank is skipped entirely, container
                            // and line break included. The search, login and info panels have no
                            // such check.
                            if (mPageMenuPanel.Trim().Length > 0)
                            {
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    mStringBuilder.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mStringBuilder.AppendFormat("<td class='PageMenuContainer' id='PageMenuContainer'>{0}</td>\n", mPageMenuPanel);
                                    mStringBuilder.Append("</tr></table>\n");
                                    mStringBuilder.Append("<br/>\n\n");
                                }
                                else
                                {
                                    mStringBuilder.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mStringBuilder.AppendFormat("<td id='PageMenuContainer'>{0}</td>\n", mPageMenuPanel);
                                    mStringBuilder.Append("</tr></table>\n");
                                    mStringBuilder.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    #endregion

                    #region FastTag
                    // The FastTag panel needs both FastTagHidden "false" and the mFastTag flag,
                    // which only the first parameterized constructor or the FastTag setter can
                    // turn on.
                    if (mKey.Trim().ToLower() == "FastTag".Trim().ToLower() && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag)
                    {
                        String mFastTagPanel = mMenu.RenderFastTag();
                        if (mFastTagPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                mStringBuilder.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td class='FastTagContainer' id='FastTagContainer'>{0}</td>\n", mFastTagPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastTagContainer'>{0}</td>\n", mFastTagPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLogin
                    // FastLogin is allowed when FastLoginHidden is "false", or when it is "true"
                    // and the active main menu is a community menu. It is then written only when
                    // mMenu.UserName is blank or whitespace.
                    if (mKey.Trim().ToLower() == "FastLogin".Trim().ToLower() && (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu)))
                    {
                        if (mMenu.UserName.Trim().Length == 0)
                        {

                            String mFastLoginPanel = mMenu.RenderFastLogin();
                            if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                            {
                                mStringBuilder.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td class='FastLoginContainer' id='FastLoginContainer'>{0}</td>\n", mFastLoginPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastLoginContainer'>{0}</td>\n", mFastLoginPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastAccess
                    // FastAccess shows only with FastAccessHidden "false" and non-blank rendered
                    // content; no role or menu override applies.
                    if (mKey.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        String mFastAccessPanel = mMenu.RenderFastAccess();
                        if (mFastAccessPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                mStringBuilder.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td class='FastAccessContainer' id='FastAccessContainer'>{0}</td>\n", mFastAccessPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastAccessContainer'>{0}</td>\n", mFastAccessPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastInfo
                    // FastInfo requires FastInfoHidden "false" and mMenu.UserAdminEditor equal to
                    // 1, and it is written even when its rendered text is blank.
                    if (mKey.Trim().ToLower() == "FastInfo".Trim().ToLower() && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        String mFastInfoPanel = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            mStringBuilder.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td class='FastInfoContainer' id='FastInfoContainer'>{0}</td>\n", mFastInfoPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                        else
                        {
                            mStringBuilder.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td id='FastInfoContainer'>{0}</td>\n", mFastInfoPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region FastContent
                    // FastContent follows the same rule as FastAccess: the hidden option must be
                    // "false" and the content non-blank.
                    if (mKey.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        String mFastContentPanel = mMenu.RenderFastContent();
                        if (mFastContentPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                mStringBuilder.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td class='FastContentContainer' id='FastContentContainer'>{0}</td>\n", mFastContentPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastContentContainer'>{0}</td>\n", mFastContentPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLink
                    // FastLink follows the same rule and is the last panel name checked for each
                    // key.
                    if (mKey.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        String mFastLinkPanel = mMenu.RenderFastLink();
                        if (mFastLinkPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                mStringBuilder.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td class='FastLinkContainer' id='FastLinkContainer'>{0}</td>\n", mFastLinkPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastLinkContainer'>{0}</td>\n", mFastLinkPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion
                }

                // Closes the sidebar cell in the column-style branch; the callers add no closing
                // tag of their own.
                mStringBuilder.Append("</td>\n");
            }
            else
            {
                // Default style: the same panel rules as above, but a panel without a customized
                // container is rendered as a PortalRoundCornerGrid of the matching
                // PortalRoundCornerGridEnum kind.
                mStringBuilder.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", mSideBarAction, mSideBarUI);

                foreach (System.Collections.DictionaryEntry mDictionaryEntry in CommonHelper.FastPanelSerials)
                {
                    String mKey = (String)mDictionaryEntry.Key;
                    int mValue = (int)mDictionaryEntry.Value;

                    #region FastSearch
                    if (mKey.Trim().ToLower() == "FastSearch".Trim().ToLower() && CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
                    {
                        String mFastSearchPanel = mMenu.RenderFastSearch();
                        if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
                        {
                            // The grid wraps the search panel HTML as the FastSearchPanel kind;
                            // the customized-container form below keeps the plain table with an id
                            // but no class on the cell.
                            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel, mFastSearchPanel);
                            mStringBuilder.Append(pRoundCornerGrid.Render());
                            mStringBuilder.Append("<br/>");
                        }
                        else
                        {
                            mStringBuilder.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td id='FastSearchContainer'>{0}</td>\n", mFastSearchPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region PageMenu
                    // Same PageMenuHidden rule as in the column-style branch; the grid kind here
                    // is PageMenuPanel.
                    if (mKey.Trim().ToLower() == "PageMenu".Trim().ToLower())
                    {
                        if ((CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false") || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            String mPageMenuPanel = mMenu.RenderSubMenuPageMenu();
                            if (mPageMenuPanel.Trim().Length > 0)
                            {
                                if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
                                {
                                    PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel, mPageMenuPanel);
                                    mStringBuilder.Append(pRoundCornerGrid.Render());
                                    mStringBuilder.Append("<br/>");
                                }
                                else
                                {
                                    mStringBuilder.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mStringBuilder.AppendFormat("<td id='PageMenuContainer'>{0}</td>\n", mPageMenuPanel);
                                    mStringBuilder.Append("</tr></table>\n");
                                    mStringBuilder.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    #endregion

                    #region FastTag
                    if (mKey.Trim().ToLower() == "FastTag".Trim().ToLower() && CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag)
                    {
                        String mFastTagPanel = mMenu.RenderFastTag();
                        if (mFastTagPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel, mFastTagPanel);
                                mStringBuilder.Append(pRoundCornerGrid.Render());
                                mStringBuilder.Append("<br/>");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastTagContainer'>{0}</td>\n", mFastTagPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLogin
                    // The FastLogin test is split into nested ifs here but accepts the same cases
                    // as the column-style branch: hidden "false", or hidden "true" on a community
                    // menu, and then only for a blank user name.
                    if (mKey.Trim().ToLower() == "FastLogin".Trim().ToLower())
                    {
                        if ((CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false") || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu))
                        {
                            if (mMenu.UserName.Trim().Length == 0)
                            {
                                String mFastLoginPanel = mMenu.RenderFastLogin();
                                if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
                                {
                                    PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel, mFastLoginPanel);
                                    mStringBuilder.Append(pRoundCornerGrid.Render());
                                    mStringBuilder.Append("<br/>");
                                }
                                else
                                {
                                    mStringBuilder.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    mStringBuilder.AppendFormat("<td id='FastLoginContainer'>{0}</td>\n", mFastLoginPanel);
                                    mStringBuilder.Append("</tr></table>\n");
                                    mStringBuilder.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    #endregion

                    #region FastAccess
                    if (mKey.Trim().ToLower() == "FastAccess".Trim().ToLower() && CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
                    {
                        String mFastAccessPanel = mMenu.RenderFastAccess();
                        if (mFastAccessPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel, mFastAccessPanel);
                                mStringBuilder.Append(pRoundCornerGrid.Render());
                                mStringBuilder.Append("<br/>");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastAccessContainer'>{0}</td>\n", mFastAccessPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastInfo
                    // FastInfo again requires UserAdminEditor 1 and skips the blank-content check.
                    if (mKey.Trim().ToLower() == "FastInfo".Trim().ToLower() && CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
                    {
                        String mFastInfoPanel = mMenu.RenderFastInfo();
                        if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
                        {
                            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel, mFastInfoPanel);
                            mStringBuilder.Append(pRoundCornerGrid.Render());
                            mStringBuilder.Append("<br/>");
                        }
                        else
                        {
                            mStringBuilder.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            mStringBuilder.AppendFormat("<td id='FastInfoContainer'>{0}</td>\n", mFastInfoPanel);
                            mStringBuilder.Append("</tr></table>\n");
                            mStringBuilder.Append("<br/>\n\n");
                        }
                    }
                    #endregion

                    #region FastContent
                    if (mKey.Trim().ToLower() == "FastContent".Trim().ToLower() && CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
                    {
                        String mFastContentPanel = mMenu.RenderFastContent();
                        if (mFastContentPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel, mFastContentPanel);
                                mStringBuilder.Append(pRoundCornerGrid.Render());
                                mStringBuilder.Append("<br/>");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastContentContainer'>{0}</td>\n", mFastContentPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion

                    #region FastLink
                    if (mKey.Trim().ToLower() == "FastLink".Trim().ToLower() && CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
                    {
                        String mFastLinkPanel = mMenu.RenderFastLink();
                        if (mFastLinkPanel.Trim().Length > 0)
                        {
                            if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
                            {
                                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid pRoundCornerGrid = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel, mFastLinkPanel);
                                mStringBuilder.Append(pRoundCornerGrid.Render());
                                mStringBuilder.Append("<br/>");
                            }
                            else
                            {
                                mStringBuilder.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                mStringBuilder.AppendFormat("<td id='FastLinkContainer'>{0}</td>\n", mFastLinkPanel);
                                mStringBuilder.Append("</tr></table>\n");
                                mStringBuilder.Append("<br/>\n\n");
                            }
                        }
                    }
                    #endregion
                }

                // Closes the SideBar cell opened at the start of this branch.
                mStringBuilder.Append("</td>\n");
            }

            return mStringBuilder.ToString();
        }

        /// <summary>
        /// Opens the KnowledgeArea cell for the sidebar layout and, when the banner or breadcrumb
        /// belongs inside it, writes them at its top. The cell is left open for the page content,
        /// and RenderPageClose closes it. The hidden-page-menu branch of RenderPageOpen repeats
        /// this logic for its own cell class.
        /// </summary>
        private String RenderContentOpenArea()
        {
            StringBuilder mStringBuilder = new StringBuilder("");

            #region Open
            mStringBuilder.Append("<td class='KnowledgeArea' id='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");
            #endregion

            #region Banner
            // The block runs for zero or blank BannerHeight, BannerPosition "2", or
            // BreadcrumbStyle "3" or "4", which is the opposite of the options for the top
            // breadcrumb. For example, BannerHeight "120px" with position "1" and style "3" draws
            // the banner at the top but the breadcrumb here.
            if (CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "" || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
            {
                // Only the position "2" case draws the banner here, as a single center cell
                // without the left and right banner cells, followed by its strip when the strip
                // has a height.
                if (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "" && CommonHelper.GetOption("BannerPosition").Trim() == "2" && !mMenu.ActivePageMenu.BannerHide)
                {
                    #region BackgroundColor
                    String mBannerContainerCenterAction = "";
                    String mBannerContainerCenterUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mBannerContainerCenterAction = (String)mTextureElementUploads["BannerContainerCenterAction"];
                        mBannerContainerCenterUI = (String)mTextureElementUploads["BannerContainerCenterUI"];
                    }
                    #endregion

                    mStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                    mStringBuilder.AppendFormat("<tr><td class='BannerContainerCenter' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", mBannerContainerCenterAction, mBannerContainerCenterUI, mBanner);

                    #region BackgroundColor
                    if (CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "")
                    {
                        mStringBuilder.AppendFormat("<tr><td class='StripUnderBannerContainerCenter' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                    }
                    #endregion

                    mStringBuilder.Append("</table>");
                }

                #region Breadcrumb
                // The breadcrumb is written whenever this block runs and the active page menu does
                // not hide it.
                if (!mMenu.ActivePageMenu.BreadcrumbHide)
                {
                    mStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

                    #region BackgroundColor
                    String mBreadcrumbContainerAction = "";
                    String mBreadcrumbContainerUI = "";
                    String mBreadcrumbContainerWithoutSideBarAction = "";
                    String mBreadcrumbContainerWithoutSideBarUI = "";
                    if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
                    {
                        mBreadcrumbContainerAction = (String)mTextureElementUploads["BreadcrumbContainerAction"];
                        mBreadcrumbContainerUI = (String)mTextureElementUploads["BreadcrumbContainerUI"];
                        mBreadcrumbContainerWithoutSideBarAction = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                        mBreadcrumbContainerWithoutSideBarUI = (String)mTextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                    }

                    // Both callers run only when the two page menu flags are clear, so the
                    // BreadcrumbContainer class and its sidebar texture keys are the ones used.
                    if (!mPageMenuHide && !mMenu.ActivePageMenu.PageMenuHide)
                    {
                        mStringBuilder.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerAction, mBreadcrumbContainerUI);
                    }
                    else
                    {
                        mStringBuilder.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", mBreadcrumbContainerWithoutSideBarAction, mBreadcrumbContainerWithoutSideBarUI);
                    }
                    #endregion

                    mStringBuilder.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());

                    mStringBuilder.Append("</td></tr>\n\n");
                    mStringBuilder.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                    mStringBuilder.Append("</table>");
                    // The line break separates the breadcrumb from the page content that follows.
                    mStringBuilder.Append("<br/>");
                }
                #endregion
            }
            #endregion

            // The returned markup leaves the KnowledgeArea td open.
            return mStringBuilder.ToString();
        }
        #endregion

        #region RenderCss
        /// <summary>
        /// Builds the stylesheet rules for the classes the render methods emit, from site options
        /// and texture helpers that take pClientImagesLogicalPath. It is static and reads no
        /// instance state. The rules are concatenated without separators into one string.
        /// </summary>
        public static String RenderCss(String pClientImagesLogicalPath)
        {
            StringBuilder mStringBuilder = new StringBuilder("");

            #region WorkPlaceFloat
            String mWorkPlaceFloatLeft = "";
            String mWorkPlaceFloatRight = "";

            // WorkPlaceFloat sets the widths of the left and right side cells. "2" gives 0% and
            // 100%, so the work place hugs the left edge; "3" gives 100% and 0% and pushes it
            // right; any other value gives 50% each, which centers it.
            if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "2")
            {
                mWorkPlaceFloatLeft = "0%";
                mWorkPlaceFloatRight = "100%";
            }
            else if (CommonHelper.GetOption("WorkPlaceFloat").Trim().ToLower() == "3")
            {
                mWorkPlaceFloatLeft = "100%";
                mWorkPlaceFloatRight = "0%";
            }
            else
            {
                mWorkPlaceFloatLeft = "50%";
                mWorkPlaceFloatRight = "50%";
            }
            #endregion

            #region Page-Height-Width
            // The SolidPage row, used when the logo is hidden, gets the same side widths and the
            // WorkPlaceWidth center, so the columns are sized even without the logo row.
            mStringBuilder.AppendFormat("td.SolidPageContainerLeft{{height:1px;width:{0};}}", mWorkPlaceFloatLeft);
            mStringBuilder.AppendFormat("td.SolidPageContainerCenter{{width:{0};}}", CommonHelper.GetOption("WorkPlaceWidth"));
            mStringBuilder.AppendFormat("td.SolidPageContainerRight{{width:{0};}}", mWorkPlaceFloatRight);
            #endregion

            #region Page-BackgroundColor
            // Side cells use item 1 of each background color option and center cells item 0, so
            // one option carries both the outer and inner colors. Each rule appends the texture
            // CSS for its cell, and only the left cell of each row gets a height.
            mStringBuilder.AppendFormat("td.LogoSystemMenuContainerLeft{{height:{0};width:{1};background-color:{2};{3}}}", CommonHelper.GetOption("LogoHeight"), mWorkPlaceFloatLeft, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderLogoLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.LogoSystemMenuContainerCenter{{width:{0};background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.LogoSystemMenuContainerRight{{width:{0};background-color:{1};{2}}}", mWorkPlaceFloatRight, CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 1), CommonHelper.RenderLogoRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderLogoContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), CommonHelper.RenderStripUnderLogoLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderLogoContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderLogoContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 1), CommonHelper.RenderStripUnderLogoRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.MainMenuContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), CommonHelper.RenderMainMenuAreaLeftTextureCss(pClientImagesLogicalPath));
            // MainMenuContainerCenter right-aligns its content and pads it by the four
            // MainMenuOffset items, which follow the CSS order top, right, bottom, left.
            mStringBuilder.AppendFormat("td.MainMenuContainerCenter{{background-color:{0};padding:{1} {2} {3} {4};text-align:right;{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            // The Texture variant, used for MainMenuRenderOption "4", has the same padding and
            // colors but no text alignment.
            mStringBuilder.AppendFormat("td.MainMenuContainerCenterTexture{{background-color:{0};padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.MainMenuContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 1), CommonHelper.RenderMainMenuAreaRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderMainMenuContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), CommonHelper.RenderStripUnderMainMenuAreaLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderMainMenuContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderMainMenuContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 1), CommonHelper.RenderStripUnderMainMenuAreaRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.BannerContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), CommonHelper.RenderBannerLeftTextureCss(pClientImagesLogicalPath));
            // Banner center content is aligned top-left and padded by BannerOffset items 0 to 3.
            mStringBuilder.AppendFormat("td.BannerContainerCenter{{vertical-align:top;background-color:{0};text-align:left;padding:{1} {2} {3} {4};{5}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.BannerContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 1), CommonHelper.RenderBannerRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderBannerContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), CommonHelper.RenderStripUnderBannerLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderBannerContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripUnderBannerContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 1), CommonHelper.RenderStripUnderBannerRightTextureCss(pClientImagesLogicalPath));
            // ContentAreaHeight sizes the left content cell, matching the height given to the
            // inner content table in RenderPageOpen.
            mStringBuilder.AppendFormat("td.ContentContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), CommonHelper.RenderContentAreaLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.ContentContainerCenter{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.ContentContainerCenterWithoutSideBar{{width:{0};vertical-align:top;background-color:{1};{2}}}", CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.ContentContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 1), CommonHelper.RenderContentAreaRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripAboveCopyrightContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), CommonHelper.RenderStripAboveCopyrightLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripAboveCopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 0), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.StripAboveCopyrightContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 1), CommonHelper.RenderStripAboveCopyrightRightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.CopyrightContainerLeft{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderCopyrightLeftTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.CopyrightContainerCenter{{background-color:{0};{1}}}", CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
            mStringBuilder.AppendFormat("td.CopyrightContainerRight{{background-color:{0};{1}}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 1), CommonHelper.RenderCopyrightRightTextureCss(pClientImagesLogicalPath));
            #endregion
            #region SystemMenu
            // Menu item tables float left by default and right when MainMenuAlign is "2". The
            // value follows a property that already ends with a semicolon, giving for example
            // "margin-bottom:2px;float:left;".
            String mClear = "float:left";
            if (CommonHelper.GetOption("MainMenuAlign") == "2") mClear = "float:right";

            // When the main menu area has a texture, normal items get no background or border so
            // the texture shows, and hover and active items use the highlight colors. Without a
            // texture, normal items are solid boxes.
            if (CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath).Trim().Length > 0)
            {
                mStringBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};color:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mClear);
                mStringBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mClear);
                mStringBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mClear);
            }
            else
            {
                mStringBuilder.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mClear);
                mStringBuilder.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), mClear);
                // Without a texture, the active item keeps the normal colors and is marked by the
                // pointer image from SystemElementMainMenuPointerNaming, drawn once at the bottom
                // center.
                mStringBuilder.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background:{1} url({2}) no-repeat bottom center;border:solid 1px {3};color:{4};margin-right:1px;margin-bottom:1px;{5};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.SystemElementMainMenuPointerNaming(), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), mClear);
            }

            // Traditional item cells get 3px padding and no wrapping. The 1px table widths make
            // the item tables shrink to their unwrapped content.
            mStringBuilder.AppendFormat("td.MainMenuTraditional{{padding:3px;white-space:nowrap;}}");
            mStringBuilder.AppendFormat("table.MainMenuTraditionalTexture{{width:1px;height:{0};{1};}}", CommonHelper.GetOption("MainMenuHeight"), mClear);
            mStringBuilder.AppendFormat("td.MainMenuTraditionalTexture{{padding:0px;white-space:nowrap;}}");

            String mMainMenuAreaFontStyle = "";
            if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true") mMainMenuAreaFontStyle = "font-weight:bold;";
            // Separators between menu items get padding and margins, except with
            // MainMenuRenderOption "4", where they sit flush. Line height is derived from
            // MainMenuFontSize by CalculateLineHeightByFontSize, and bold applies only when
            // MainMenuFontBold is "true".
            if (CommonHelper.GetOption("MainMenuRenderOption") != "4")
            {
                mStringBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), mClear);
                mStringBuilder.AppendFormat("td.MainMenuSeparator{{padding:3px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuAreaFontStyle);
            }
            else
            {
                mStringBuilder.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), mClear);
                mStringBuilder.AppendFormat("td.MainMenuSeparator{{padding:0px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), mMainMenuAreaFontStyle);
            }
            #endregion

            return mStringBuilder.ToString();
        }
        #endregion
    }
}
