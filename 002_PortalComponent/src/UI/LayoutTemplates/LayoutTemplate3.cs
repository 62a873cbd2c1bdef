namespace PortalComponent.UI.LayoutTemplates
{
    using System;
    using System.Text;
    using PortalComponent.UI;
    using PortalComponent.UI.Menu;
    using PortalComponent.UI.PortalDataPresentation;
    using System.Collections;

    /// <summary>
    /// Holds the page menu, the URLs and the prebuilt markup fragments that the render methods
    /// splice into the page. UserName and BaseUrl come from PortalComponentBase and are set by the
    /// parameterized constructors. Every render call reads GetOption afresh, with no caching. An
    /// option changed between RenderPageOpen and RenderPageClose can therefore make the closing
    /// half disagree with the opening half about side bar placement.
    /// </summary>
    public class LayoutTemplate3:PortalComponentBase
    {
        /// <summary>
        /// Supplies the active page menu's hide flags, the user's admin and editor levels, the user
        /// name and every sub-renderer (menus, breadcrumb, side panels). All instance render
        /// methods dereference it without a null check. The parameterless constructor leaves it
        /// null, so it must be assigned through the Menu property before any render call.
        /// </summary>
        private Menu mMenu = null;
        /// <summary>
        /// Passed to RenderSystemMenu and to each KnowledgeReference. The second parameterized
        /// constructor does not set it, so on such instances it stays an empty string unless
        /// WholeUrl is assigned.
        /// </summary>
        private string mWholeUrl = "";
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// When true, the page is drawn without the side bar. The parameterized constructors set it
        /// for a fixed list of system pages. Every layout decision checks it together with
        /// ActivePageMenu.PageMenuHide, so either flag alone removes the side bar and switches the
        /// cells to their WithoutSideBar classes and texture keys.
        /// </summary>
        private bool mPageMenuHide = false;
        private bool mPrintFriendly = false;
        /// <summary>
        /// Gates the FastTag side panel, together with the FastTagHidden option. Only the first
        /// parameterized constructor or the FastTag property sets it, so the panel never appears on
        /// instances built by the second overload.
        /// </summary>
        private bool mFastTag = false;
        /// <summary>
        /// Logo markup. It is inserted unescaped as the content of the logo link, in both the plain
        /// and the layered logo variants.
        /// </summary>
        private string mLogo = "";
        /// <summary>
        /// Banner markup. It is appended after the admin texture fragment inside whichever banner
        /// cell is written: the top banner row or the banner inside the content cell.
        /// </summary>
        private string mBanner = "";
        private string mCopyrightIcon = "";
        /// <summary>
        /// Page bar markup, used by every page bar cell variant in RenderPageClose. Only the second
        /// parameterized constructor sets it.
        /// </summary>
        private string mPageBar = "";
        /// <summary>
        /// Admin-only layout hooks, looked up by key. Each region reads a pair of keys ending in
        /// Action and UI, such as BannerContainerCenterAction and BannerContainerCenterUI. The
        /// Action string is written inside the region's opening td tag, so it must be attribute
        /// text. The UI string becomes the first content of that cell. They are read only when
        /// mMenu.UserAdmin is 1 and ShowFreeTextureElementUploads is 'true'. AppendFormat writes a
        /// null argument as empty text.
        /// </summary>
        private PortalHashTable mTextureElementUploads=new PortalHashTable();

        public Menu Menu
        {
            get { return this.mMenu; }
            set { this.mMenu = value; }
        }

        public string WholeUrl
        {
          get { return this.mWholeUrl; }
          set { this.mWholeUrl = value; }
        }

        public string ClientImagesLogicalPath
        {
          get { return this.mClientImagesLogicalPath; }
          set { this.mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Assigning false here does not bring the side bar back if ActivePageMenu.PageMenuHide is
        /// true, because every layout test requires both flags to be false.
        /// </summary>
        public bool PageMenuHide
        {
          get { return this.mPageMenuHide; }
          set { this.mPageMenuHide = value; }
        }

        public bool PrintFriendly
        {
          get { return this.mPrintFriendly; }
          set { this.mPrintFriendly = value; }
        }

        public bool FastTag
        {
            get { return this.mFastTag; }
            set { this.mFastTag = value; }
        }

        public string Logo
        {
          get { return this.mLogo; }
          set { this.mLogo = value; }
        }

        public string Banner
        {
          get { return this.mBanner; }
          set { this.mBanner = value; }
        }

        public string CopyrightIcon
        {
          get { return this.mCopyrightIcon; }
          set { this.mCopyrightIcon = value; }
        }

        public string PageBar
        {
          get { return this.mPageBar; }
          set { this.mPageBar = value; }
        }

        public PortalHashTable TextureElementUploads
        {
          get { return this.mTextureElementUploads; }
          set { this.mTextureElementUploads = value; }
        }
        
        /// <summary>
        /// Leaves every field at its default, including a null Menu and PageMenuHide false. The
        /// system-page check runs only in the other constructors, so callers using this overload
        /// must set Menu and, if needed, PageMenuHide through the properties before rendering.
        /// </summary>
        public LayoutTemplate3()
        {
        }

        public LayoutTemplate3(string pUserName,Menu pMenu,string pBaseUrl,string pWholeUrl,string pClientImagesLogicalPath,bool pPrintFriendly,bool pFastTag,string pLogo,string pBanner,PortalHashTable pTextureElementUploads)
        {
            UserName=pUserName;
            mMenu=pMenu;
            BaseUrl=pBaseUrl;
            mWholeUrl=pWholeUrl;
            mClientImagesLogicalPath=pClientImagesLogicalPath;
            mPrintFriendly=pPrintFriendly;
            mFastTag=pFastTag;
            mLogo=pLogo;
            mBanner=pBanner;
            mTextureElementUploads=pTextureElementUploads;

            // The active page menu name is compared with enum member names, since Enum.ToString
            // returns the member name. The side bar is therefore suppressed for the seven System_
            // pages listed. The comparison is exact and case-sensitive, and any other name leaves
            // mPageMenuHide false.
            if(pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Search.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_SiteMap.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Register.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_System_Entry.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Add_MainMenu.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Add_Community.ToString())
            {
                mPageMenuHide=true;
            }
        }

        public LayoutTemplate3(string pUserName,Menu pMenu,string pBaseUrl,string pClientImagesLogicalPath,bool pPrintFriendly,string pCopyrightIcon,string pPageBar,PortalHashTable pTextureElementUploads)
        {
            UserName=pUserName;
            mMenu=pMenu;
            BaseUrl=pBaseUrl;
            mClientImagesLogicalPath=pClientImagesLogicalPath;
            mPrintFriendly=pPrintFriendly;
            mCopyrightIcon=pCopyrightIcon;
            mPageBar=pPageBar;
            mTextureElementUploads=pTextureElementUploads;

            // Same system-page list as the other overload. If the two lists drifted apart,
            // instances built by different overloads would disagree about the side bar. Their rows
            // would then not match, for example a second side bar cell, or a page bar spanning two
            // columns under a one-cell row.
            if(pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Search.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_SiteMap.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Register.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_System_Entry.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Add_MainMenu.ToString()||
                pMenu.ActivePageMenuName==SystemPageMenuNameEnum.System_Add_Community.ToString())
            {
                mPageMenuHide=true;
            }
        }

        /// <summary>
        /// Returns the opening half of the page. From the top it writes the logo row, then the main
        /// menu and banner groups in LayoutOrder order, the content container, an optional
        /// full-width breadcrumb and the content table. It leaves open the WorkPlace table, row and
        /// cell, the WorkTable, the ContentContainer row and cell, the content-height table and its
        /// row, and the content cell. RenderPageClose closes these in reverse order.
        /// </summary>
        public string RenderPageOpen()
        {
            StringBuilder vdiv=new StringBuilder("");

            vdiv.Append("<body class='NormalPage'>\n\n");

            // WorkPlace is the outermost one-cell table, and its cell stays open until the last
            // tags of RenderPageClose. WorkTable, nested inside it, holds one row per page region.
            vdiv.Append("<table class='WorkPlace' id='WorkPlace' cellspacing='0' cellpadding='0'><tr><td>\n");
            vdiv.Append("<table class='WorkTable' id='WorkTable' cellspacing='0' cellpadding='0'>\n\n");

            //Logo
            if(mMenu.ActivePageMenu.LogoHide==false)
            {
                // Logo row, written only when the active page menu does not hide the logo. When it
                // is hidden, the else branch keeps just the separator strip in a bare row.
                string vLogoContainerCenterAction="";
                string vLogoContainerCenterUI="";
                // This admin texture test recurs for every region. The user level must be exactly
                // 1, and the option must equal 'true' after trimming and lower-casing. Otherwise
                // the Action and UI strings stay empty and the cell opens with no extra attributes
                // or content. For example, an option value of ' True ' passes, while 'yes' or an
                // empty value does not.
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vLogoContainerCenterAction=(string)TextureElementUploads["LogoSystemMenuContainerCenterAction"];
                    vLogoContainerCenterUI=(string)TextureElementUploads["LogoSystemMenuContainerCenterUI"];
                }

                // The Action fragment goes inside the td tag and the UI fragment follows it as
                // cell content. This cell stays open until the closing row tag written after the
                // logo content.
                vdiv.AppendFormat("<tr><td class='LogoSystemMenuContainer' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n",vLogoContainerCenterAction,vLogoContainerCenterUI);
                // The image URL is BaseUrl followed directly by Images/Separator.gif, with no
                // slash added, so BaseUrl must end with a slash. For example, BaseUrl '/portal/'
                // gives '/portal/Images/Separator.gif'.
                vdiv.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n",BaseUrl);
                // A non-blank LogoCustomizedContent replaces the whole built logo and system-menu
                // table. It is resolved through KnowledgeReference with the current user, URLs and
                // menu. RenderSystemMenu is not called on that path, and a value of only spaces
                // counts as blank.
                string vLogoCustomizedContent=CommonHelper.GetOption("LogoCustomizedContent");
                if(vLogoCustomizedContent.Trim().Length>0)
                {
                    KnowledgeReference kr=new KnowledgeReference(UserName,BaseUrl,mWholeUrl,mClientImagesLogicalPath,mMenu,vLogoCustomizedContent,"");
                    vdiv.Append(kr.ResolveKnowledgeReference());
                }
                else
                {
                    // The table attributes are passed in as a format argument. The result is a
                    // single-row table with the logo cell followed by the system menu cell.
                    vdiv.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='0'");
                    vdiv.Append("<tr>\n");
                    // Only the exact value 'false', after trimming and lower-casing, gives the
                    // inline logo cell. Any other value, including an empty option, takes the
                    // layered branch.
                    if(CommonHelper.GetOption("LogoLayered").Trim().ToLower()=="false")
                    {
                        vdiv.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
                        vdiv.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n",CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")),mLogo);
                        vdiv.Append("</td>\n");
                    }
                    else
                    {
                        vdiv.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
                        // Layered logo: the link sits in an absolutely positioned div, which takes
                        // it out of the row's normal flow. Its top and left margins are parts 0
                        // and 3 of LogoOffset, as returned by GetOptionInstance. This matches the
                        // top, right, bottom, left order in which RenderCss uses parts 0 to 3 of
                        // the other offset options.
                        vdiv.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n",
                                                                                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"),0),
                                                                                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"),3),
                                                                                                                                                                    CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")),
                                                                                                                                                                    mLogo);
                        vdiv.Append("</td> \n");
                    }                    
                    // The system menu fills the second cell of the logo table. RenderSystemMenu is
                    // given the whole URL, which is empty on instances built by the second
                    // parameterized constructor.
                    vdiv.Append("<td class='SystemMenu'>\n");
                    vdiv.AppendFormat("{0}\n",mMenu.RenderSystemMenu(mWholeUrl));
                    vdiv.Append("</td>\n");
                    vdiv.Append("</tr>\n");
                    vdiv.Append("</table>\n\n");
                }

                // Closes the LogoSystemMenuContainer cell and row opened above, after whichever
                // logo content was chosen.
                vdiv.Append("</td></tr>\n\n");                    
            }
            else
            {
                // Hidden-logo variant: only the separator strip is kept, in an unclassed row, with
                // the same BaseUrl rule for the image path.
                vdiv.Append("<tr><td>\n");
                vdiv.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n",BaseUrl);
                vdiv.Append("</td></tr>\n\n");
            }

            // Two buffers let the main menu group and the banner group be built separately and
            // then appended in the order LayoutOrder picks. vSbMainMenuBannerArea receives the
            // main menu row and the strip under it. vSbLayoutArea receives the top banner row and
            // its strip.
            StringBuilder vSbMainMenuBannerArea=new StringBuilder("");
            StringBuilder vSbLayoutArea=new StringBuilder("");

            //MainMenu
            if(mMenu.ActivePageMenu.MainMenuHide==false)
            {
                // Main menu row, written only when the active page menu does not hide the main
                // menu. RenderMainMenuTab's output becomes the cell content after the texture
                // fragments.
                string vMainMenuContainerCenterAction="";
                string vMainMenuContainerCenterUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vMainMenuContainerCenterAction=(string)TextureElementUploads["MainMenuContainerCenterAction"];
                    vMainMenuContainerCenterUI=(string)TextureElementUploads["MainMenuContainerCenterUI"];
                }

                vSbMainMenuBannerArea.AppendFormat("<tr><td class='MainMenuContainer' id='MainMenuContainerCenter' {0}>{1}\n\n",vMainMenuContainerCenterAction,vMainMenuContainerCenterUI);
                vSbMainMenuBannerArea.AppendFormat("{0}\n",mMenu.RenderMainMenuTab());
                vSbMainMenuBannerArea.Append("</td></tr>\n\n");
            }
            // The strip row is suppressed only by the literal values '0px', '0%' or an empty
            // option, after trimming. A height of '0' or '0em' still writes the row. The strip
            // also requires the main menu to be shown, so it is never written on its own.
            if(CommonHelper.GetOption("StripUnderMainMenuHeight").Trim()!="0px"&&
               CommonHelper.GetOption("StripUnderMainMenuHeight").Trim()!="0%"&&
               CommonHelper.GetOption("StripUnderMainMenuHeight").Trim()!=""&&
               mMenu.ActivePageMenu.MainMenuHide==false)
            {
                vSbMainMenuBannerArea.AppendFormat("<tr><td class='StripUnderMainMenuContainer' id='StripUnderMainMenuContainerCenter'></td></tr>\n\n");
            }

            // The top banner row needs a non-zero BannerHeight (same literal test), a
            // BannerPosition other than '2', and the banner not hidden. Position '2' moves the
            // banner into the content cell instead. For example, '120px' with position '1' puts it
            // here, '120px' with position '2' puts it in the content cell, and '0px' shows it
            // nowhere.
            if(CommonHelper.GetOption("BannerHeight").Trim()!="0px"&&
               CommonHelper.GetOption("BannerHeight").Trim()!="0%"&&
               CommonHelper.GetOption("BannerHeight").Trim()!=""&&
               CommonHelper.GetOption("BannerPosition").Trim()!="2"&&
               mMenu.ActivePageMenu.BannerHide==false)
            {
                string vBannerContainerCenterAction="";
                string vBannerContainerCenterUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vBannerContainerCenterAction=(string)TextureElementUploads["BannerContainerCenterAction"];
                    vBannerContainerCenterUI=(string)TextureElementUploads["BannerContainerCenterUI"];
                }

                vSbLayoutArea.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n",vBannerContainerCenterAction,vBannerContainerCenterUI,mBanner);
            }
            // The strip under the banner repeats the full top-banner test and adds its own height
            // test, so it only ever appears directly beneath a top banner row.
            if(CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0px"&&
               CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0%"&&
               CommonHelper.GetOption("StripUnderBannerHeight").Trim()!=""&&
               CommonHelper.GetOption("BannerHeight").Trim()!="0px"&&
               CommonHelper.GetOption("BannerHeight").Trim()!="0%"&&
               CommonHelper.GetOption("BannerHeight").Trim()!=""&&
               CommonHelper.GetOption("BannerPosition").Trim()!="2"&&
               mMenu.ActivePageMenu.BannerHide==false)
            {
                vSbLayoutArea.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
            }

            // LayoutOrder '2' puts the banner group above the main menu group. Any other value,
            // including an empty option, keeps the main menu first.
            if(CommonHelper.GetOption("LayoutOrder").Trim().ToLower()=="2")
            {
                vdiv.Append(vSbLayoutArea.ToString());
                vdiv.Append(vSbMainMenuBannerArea.ToString());
            }
            else
            {
                vdiv.Append(vSbMainMenuBannerArea.ToString());
                vdiv.Append(vSbLayoutArea.ToString());
            }

            //Knowledge
            if(mPageMenuHide==false&&mMenu.ActivePageMenu.PageMenuHide==false)
            {
                // Opens the ContentContainer row and cell, which stay open until RenderPageClose
                // closes them after the content table. With the side bar shown, the cell uses the
                // ContentContainer class and texture keys. Otherwise it uses
                // ContentContainerWithoutSideBar and that class's keys. Both variants keep the id
                // ContentContainerCenter.
                string vContentContainerCenterAction="";
                string vContentContainerCenterUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vContentContainerCenterAction=(string)TextureElementUploads["ContentContainerCenterAction"];
                    vContentContainerCenterUI=(string)TextureElementUploads["ContentContainerCenterUI"];
                }

                vdiv.AppendFormat("<tr><td class='ContentContainer' id='ContentContainerCenter' {0}>{1}\n\n",vContentContainerCenterAction,vContentContainerCenterUI);
            }
            else
            {
                string vContentContainerCenterWithoutSideBarAction="";
                string vContentContainerCenterWithoutSideBarUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vContentContainerCenterWithoutSideBarAction=(string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
                    vContentContainerCenterWithoutSideBarUI=(string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
                }

                vdiv.AppendFormat("<tr><td class='ContentContainerWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n",vContentContainerCenterWithoutSideBarAction,vContentContainerCenterWithoutSideBarUI);
            }

            // Full-width breadcrumb above the content table. Leaving BreadcrumbHide aside, this
            // test is the exact negation of the test used by RenderContentOpenArea and the
            // no-side-bar branch below, so the breadcrumb is drawn in at most one place. For
            // example, BannerHeight '80px', BannerPosition '1' and BreadcrumbStyle '1' render it
            // here. Changing BreadcrumbStyle to '3' moves it into the content cell.
            if(CommonHelper.GetOption("BannerHeight").Trim()!="0px"&&
                CommonHelper.GetOption("BannerHeight").Trim()!="0%"&&
                CommonHelper.GetOption("BannerHeight").Trim()!=""&&
                CommonHelper.GetOption("BannerPosition").Trim()!="2"&&
                CommonHelper.GetOption("BreadcrumbStyle").Trim()!="3"&&
                CommonHelper.GetOption("BreadcrumbStyle").Trim()!="4"&&
                mMenu.ActivePageMenu.BreadcrumbHide==false)
            {
                // This placement always uses the WithoutSideBar class and texture keys, even when
                // the side bar is shown. Its 100% wide table sits above the content table, across
                // the full width of the ContentContainer cell.
                vdiv.AppendFormat("<table {0}>\n\n","width='100%' border='0' cellspacing='0' cellpadding='0'");
                string vBreadcrumbContainerWithoutSideBarAction="";
                string vBreadcrumbContainerWithoutSideBarUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vBreadcrumbContainerWithoutSideBarAction=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                    vBreadcrumbContainerWithoutSideBarUI=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                }

                vdiv.Append("<tr>\n");
                vdiv.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n",vBreadcrumbContainerWithoutSideBarAction,vBreadcrumbContainerWithoutSideBarUI);
                vdiv.AppendFormat("{0}\n",mMenu.RenderBreadcrumb());
                vdiv.Append("</td>\n");
                vdiv.Append("</tr>\n\n");
                vdiv.Append("<tr>\n");
                // An empty bottom row closes off the breadcrumb. The same
                // BreadcrumbContainerBottom row is written in the in-content placements.
                vdiv.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
                vdiv.Append("</tr>\n\n");
                vdiv.Append("</table>\n\n");
            }

            // Content table, with ContentAreaHeight inserted unchanged as a CSS length. Its single
            // row and the cells opened below stay open until RenderPageClose. RenderCss also uses
            // this option as the ContentContainer height.
            vdiv.AppendFormat("<table {0} style='height:{1};'>\n","width='100%' border='0' cellspacing='0' cellpadding='0'",CommonHelper.GetOption("ContentAreaHeight"));            

            if(mPageMenuHide==false&&mMenu.ActivePageMenu.PageMenuHide==false)
            {                                
                // SideBarPosition '2' writes only the content cell here and leaves the side bar to
                // RenderPageClose, which appends it after the content cell, on the right. Any
                // other value writes the side bar first, on the left. RenderPageClose branches on
                // the same option to close the row to match.
                if(CommonHelper.GetOption("SideBarPosition").Trim()=="2")
                {
                    vdiv.Append("<tr>\n");
                    vdiv.Append(RenderContentOpenArea());
                }
                else
                {
                    vdiv.Append("<tr>\n");
                    vdiv.Append(RenderSideBar());
                    vdiv.Append(RenderContentOpenArea());
                }
            }
            else
            {
                // Without the side bar, the content cell is alone in the row and takes the
                // KnowledgeAreaWithPageMenuHidden class. The banner and breadcrumb handling below
                // repeats RenderContentOpenArea for this case.
                vdiv.Append("<tr>\n");
                vdiv.Append("<td class='KnowledgeAreaWithPageMenuHidden' style='text-align:left;vertical-align:top;'>\n");
                                              
                if(CommonHelper.GetOption("BannerHeight").Trim()=="0px"||
                    CommonHelper.GetOption("BannerHeight").Trim()=="0%"||
                    CommonHelper.GetOption("BannerHeight").Trim()==""||
                    CommonHelper.GetOption("BannerPosition").Trim()=="2"||
                    CommonHelper.GetOption("BreadcrumbStyle").Trim()=="3"||
                    CommonHelper.GetOption("BreadcrumbStyle").Trim()=="4")
                {
                    // Banner inside the content cell: it needs a non-zero BannerHeight,
                    // BannerPosition '2' and the banner shown. With position '2' but BannerHeight
                    // '0px', the outer test passes but no banner is written, and only the
                    // breadcrumb can follow.
                    if(CommonHelper.GetOption("BannerHeight").Trim()!="0px"&&
                        CommonHelper.GetOption("BannerHeight").Trim()!="0%"&&
                        CommonHelper.GetOption("BannerHeight").Trim()!=""&&
                        CommonHelper.GetOption("BannerPosition").Trim()=="2"&&
                        mMenu.ActivePageMenu.BannerHide==false)
                    {
                        string vBannerContainerCenterAction="";
                        string vBannerContainerCenterUI="";
                        if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                        {
                            vBannerContainerCenterAction=(string)TextureElementUploads["BannerContainerCenterAction"];
                            vBannerContainerCenterUI=(string)TextureElementUploads["BannerContainerCenterUI"];
                        }

                        vdiv.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='0'");
                        vdiv.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n",vBannerContainerCenterAction,vBannerContainerCenterUI,mBanner);
                        // This strip tests only its own height, because reaching it already means
                        // the banner test passed.
                        if(CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0px"&&
                               CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0%"&&
                               CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="") 
                        {
                            vdiv.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                        }
                        vdiv.Append("</table>");
                    }
                   
                    // Breadcrumb inside the content cell. It is reached when the outer test found
                    // no top banner, or found BreadcrumbStyle '3' or '4'. All four texture strings
                    // are fetched, and the test below picks the pair that matches the side bar
                    // state.
                    if(mMenu.ActivePageMenu.BreadcrumbHide==false)
                    {
                        vdiv.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='0'");
                        string vBreadcrumbContainerAction="";
                        string vBreadcrumbContainerUI="";
                        string vBreadcrumbContainerWithoutSideBarAction="";
                        string vBreadcrumbContainerWithoutSideBarUI="";
                        if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                        {
                            vBreadcrumbContainerAction=(string)TextureElementUploads["BreadcrumbContainerAction"];
                            vBreadcrumbContainerUI=(string)TextureElementUploads["BreadcrumbContainerUI"];
                            vBreadcrumbContainerWithoutSideBarAction=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                            vBreadcrumbContainerWithoutSideBarUI=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                        }

                        if(mPageMenuHide==false&&mMenu.ActivePageMenu.PageMenuHide==false)
                        {
                            vdiv.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n",vBreadcrumbContainerAction,vBreadcrumbContainerUI);
                        }
                        else
                        {
                            vdiv.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n",vBreadcrumbContainerWithoutSideBarAction,vBreadcrumbContainerWithoutSideBarUI);
                        }
                        vdiv.AppendFormat("{0}\n",mMenu.RenderBreadcrumb());
                        vdiv.Append("</td></tr>\n\n");
                        vdiv.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                        vdiv.Append("</table>");
                        // The line break separates the breadcrumb table from the page content that
                        // the caller writes next into this cell.
                        vdiv.Append("<br/>");
                    }
                }
            }

            // The result ends inside the open content cell. The caller writes the page content
            // next, then the output of RenderPageClose.
            return vdiv.ToString();
        }

        public string RenderPageClose()
        {
            StringBuilder vdiv=new StringBuilder("");

            // Both page bar texture pairs are fetched up front, because the branches below choose
            // between the PageBar set and the PageBarWithoutSideBar set.
            string vPageBarAction="";
            string vPageBarUI="";
            string vPageBarWithoutSideBarAction="";
            string vPageBarWithoutSideBarUI="";
            if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
            {
                vPageBarAction=(string)TextureElementUploads["PageBarAction"];
                vPageBarUI=(string)TextureElementUploads["PageBarUI"];
                vPageBarWithoutSideBarAction=(string)TextureElementUploads["PageBarWithoutSideBarAction"];
                vPageBarWithoutSideBarUI=(string)TextureElementUploads["PageBarWithoutSideBarUI"];
            }

            //KnowledgeBottom
            if(mPageMenuHide==false&&mMenu.ActivePageMenu.PageMenuHide==false)
            {
                // Right-hand side bar: the content cell left open by RenderPageOpen is closed
                // first. RenderSideBar then adds its cell to the same row before the row is
                // closed.
                if(CommonHelper.GetOption("SideBarPosition").Trim()=="2")
                {
                    vdiv.Append("</td>\n");
                    vdiv.Append(RenderSideBar());
                    vdiv.Append("</tr>\n\n");

                    if(mMenu.ActivePageMenu.PageBarHide==false)
                    {
                        // PageBarStyle '3' or '4' splits the page bar row into a PageBar cell and
                        // an empty SideBarBlow cell. The empty cell goes on the side bar's side,
                        // so the bar sits under the content column. Any other style writes a
                        // single PageBarWithoutSideBar cell with colspan 2, spanning both columns.
                        if(CommonHelper.GetOption("PageBarStyle").Trim().ToLower()=="3"||CommonHelper.GetOption("PageBarStyle").Trim().ToLower()=="4")
                        {
                            vdiv.Append("<tr>\n");

                            vdiv.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n",vPageBarAction,vPageBarUI,mPageBar);
                            vdiv.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n",BaseUrl);

                            vdiv.Append("</tr>\n\n");
                        }
                        else
                        {
                            vdiv.Append("<tr>\n");

                            vdiv.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n",vPageBarWithoutSideBarAction,vPageBarWithoutSideBarUI,mPageBar);

                            vdiv.Append("</tr>\n\n");
                        }
                    }
                }
                else
                {
                    // Left-hand side bar: RenderPageOpen already wrote it, so only the content
                    // cell and row are closed here. In the split page bar, the order is mirrored,
                    // with the empty SideBarBlow cell first.
                    vdiv.Append("</td>\n");
                    vdiv.Append("</tr>\n\n");
                    if(mMenu.ActivePageMenu.PageBarHide==false)
                    {
                        if(CommonHelper.GetOption("PageBarStyle").Trim().ToLower()=="3"||CommonHelper.GetOption("PageBarStyle").Trim().ToLower()=="4")
                        {
                            vdiv.Append("<tr>\n");

                            vdiv.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n",BaseUrl);
                            vdiv.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n",vPageBarAction,vPageBarUI,mPageBar);

                            vdiv.Append("</tr>\n\n");
                        }
                        else
                        {
                            vdiv.Append("<tr>\n");

                            vdiv.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n",vPageBarWithoutSideBarAction,vPageBarWithoutSideBarUI,mPageBar);

                            vdiv.Append("</tr>\n\n");
                        }
                    }
                }
            }
            else
            {
                // No side bar: the page bar is one cell without colspan, because the content row
                // has only one cell. PageBarStyle is not consulted in this case.
                vdiv.Append("</td>\n");
                vdiv.Append("</tr>\n\n");
                if(mMenu.ActivePageMenu.PageBarHide==false)
                {
                    vdiv.Append("<tr>\n");

                    vdiv.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n",vPageBarWithoutSideBarAction,vPageBarWithoutSideBarUI,mPageBar);

                    vdiv.Append("</tr>\n\n");
                }
            }

            // Closes the content-height table, then the ContentContainer cell and row opened by
            // RenderPageOpen. The remaining rows belong to WorkTable.
            vdiv.Append("</table>\n\n");

            vdiv.Append("</td></tr>\n\n");

            //Copyright
            if(mMenu.ActivePageMenu.CopyrightHide==false)
            {
                if(mMenu.ActivePageMenu.PageBarHide==false)
                {
                    string vStripAboveCopyrightContainerCenterAction="";
                    string vStripAboveCopyrightContainerCenterUI="";
                    if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                    {
                        vStripAboveCopyrightContainerCenterAction=(string)TextureElementUploads["StripAboveCopyrightContainerCenterAction"];
                        vStripAboveCopyrightContainerCenterUI=(string)TextureElementUploads["StripAboveCopyrightContainerCenterUI"];
                    }

                    vdiv.AppendFormat("<tr><td class='StripAboveCopyrightContainer' id='StripAboveCopyrightContainerCenter' {0}>{1}</td></tr>\n\n",vStripAboveCopyrightContainerCenterAction,vStripAboveCopyrightContainerCenterUI);                
                }

                string vCopyrightContainerCenterAction="";
                string vCopyrightContainerCenterUI="";
                if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                {
                    vCopyrightContainerCenterAction=(string)TextureElementUploads["CopyrightContainerCenterAction"];
                    vCopyrightContainerCenterUI=(string)TextureElementUploads["CopyrightContainerCenterUI"];
                }

                vdiv.AppendFormat("<tr><td class='CopyrightContainer' id='CopyrightContainerCenter' {0}>{1}\n\n",vCopyrightContainerCenterAction,vCopyrightContainerCenterUI);
                string vCopyrightCustomizedContent=CommonHelper.GetOption("CopyrightCustomizedContent");
                if(vCopyrightCustomizedContent.Trim().Length>0)
                {
                    KnowledgeReference kr=new KnowledgeReference(UserName,BaseUrl,mWholeUrl,mClientImagesLogicalPath,mMenu,vCopyrightCustomizedContent,"");
                    vdiv.Append(kr.ResolveKnowledgeReference());
                }
                else
                {
                    vdiv.AppendFormat("<table height='100%' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='0'");
                    if(CommonHelper.GetOption("SideBarPosition").Trim()=="2")
                    {
                        vdiv.Append("<tr>\n");
                        vdiv.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n",CommonHelper.ContactBuild(false));
                        vdiv.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n",CommonHelper.CopyrightBuild());
                        vdiv.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n",mCopyrightIcon);
                        vdiv.Append("</tr>\n\n");
                    }
                    else
                    {
                        vdiv.Append("<tr>\n");
                        vdiv.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n",mCopyrightIcon);
                        vdiv.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n",CommonHelper.ContactBuild(false));
                        vdiv.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n",CommonHelper.CopyrightBuild());
                        vdiv.Append("</tr>\n\n");
                    }
                    vdiv.Append("</table>\n\n");
                }
                vdiv.Append("</td></tr>\n\n");
            }

            // Closes WorkTable, then the cell, row and table of WorkPlace opened at the top of
            // RenderPageOpen.
            vdiv.Append("</table>\n\n");
            vdiv.Append("</td></tr></table>\n\n");

            return vdiv.ToString();
        }

        /// <summary>
        /// Builds the single side bar cell and fills it with panels in the order
        /// CommonHelper.FastPanelSerials enumerates its entries. SideBarColumnStyle '2' or '3'
        /// wraps each panel in a plain table whose cell carries the panel's container class. Any
        /// other value draws the panels with PortalRoundCornerGrid. In both styles, a panel whose
        /// customized-container option is non-blank gets a plain table with an unclassed cell
        /// instead.
        /// </summary>
        private string RenderSideBar()
        {
            StringBuilder vdiv=new StringBuilder("");

            string vSideBarAction="";
            string vSideBarUI="";
            if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
            {
                vSideBarAction=(string)TextureElementUploads["SideBarAction"];
                vSideBarUI=(string)TextureElementUploads["SideBarUI"];
            }

            if(CommonHelper.GetOption("SideBarColumnStyle").Trim()=="2"||CommonHelper.GetOption("SideBarColumnStyle").Trim()=="3")
            {
                vdiv.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n",vSideBarAction,vSideBarUI);
                // Each entry's key must be a string and its value a boxed int, or the casts below
                // throw InvalidCastException. Keys are matched to panel names ignoring case and
                // surrounding spaces. A key that matches no panel name adds nothing, and a key
                // listed twice renders its panel twice.
                foreach(DictionaryEntry de in CommonHelper.FastPanelSerials)
                {
                    string fastPanelX=(string)de.Key;
                    int fastPanelSerial=(int)de.Value;

                    //FastSearch
                    if(fastPanelX.Trim().ToLower()=="FastSearch".Trim().ToLower()&&CommonHelper.GetOption("FastSearchHidden").Trim().ToLower()=="false"&&CommonHelper.GetOption("FastSearchPosition")=="1")
                    {
                        // FastSearch needs FastSearchHidden to be 'false' after trimming and
                        // lower-casing, and FastSearchPosition to be exactly '1' with no trimming,
                        // so ' 1' fails. Unlike most panels, it is written even when
                        // RenderFastSearch returns blank text.
                        string vFastSearch=mMenu.RenderFastSearch();
                        if(CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length==0)
                        {
                            vdiv.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td class='FastSearchContainer'>{0}</td>\n",vFastSearch);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                        else
                        {
                            vdiv.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td>{0}</td>\n",vFastSearch);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                    }
                    //PageMenu
                    if(fastPanelX.Trim().ToLower()=="PageMenu".Trim().ToLower())
                    {
                        // PageMenu is shown when PageMenuHidden is 'false', or when it is 'true'
                        // and the active main menu is an admin menu. Any other value, including an
                        // empty one, hides it everywhere. A blank rendering writes nothing, so no
                        // empty table or line break is left behind.
                        if((CommonHelper.GetOption("PageMenuHidden").Trim().ToLower()=="false")||
                            (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower()=="true"&&mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            string vPageMenu=mMenu.RenderPageMenu();
                            if(vPageMenu.Trim().Length>0)
                            {
                                if(CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length==0)
                                {
                                    vdiv.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td class='PageMenuContainer'>{0}</td>\n",vPageMenu);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                                else
                                {
                                    vdiv.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td>{0}</td>\n",vPageMenu);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    //FastTag
                    if(fastPanelX.Trim().ToLower()=="FastTag".Trim().ToLower()&&CommonHelper.GetOption("FastTagHidden").Trim().ToLower()=="false"&&mFastTag==true)
                    {
                        // FastTag needs the FastTagHidden option set to 'false' and mFastTag set
                        // to true. A blank rendering is skipped.
                        string vFastTag=mMenu.RenderFastTag();
                        if(vFastTag.Trim().Length>0)
                        {
                            if(CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length==0)
                            {
                                vdiv.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td class='FastTagContainer'>{0}</td>\n",vFastTag);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastTag);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastLogin
                    if(fastPanelX.Trim().ToLower()=="FastLogin".Trim().ToLower())
                    {
                        // FastLogin follows the PageMenu pattern, with community menus as the
                        // exception when the option is 'true'. It is skipped whenever
                        // mMenu.UserName is non-blank. Otherwise RenderFastLogin's output is
                        // written without a blank check.
                        if((CommonHelper.GetOption("FastLoginHidden").Trim().ToLower()=="false")||
                            (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower()=="true"&&mMenu.ActiveMainMenu.IsCommunityMenu))
                        {
                            if(mMenu.UserName.Trim().Length==0)
                            {
                                string vFastLogin=mMenu.RenderFastLogin();
                                if(CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length==0)
                                {
                                    vdiv.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td class='FastLoginContainer'>{0}</td>\n",vFastLogin);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                                else
                                {
                                    vdiv.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td>{0}</td>\n",vFastLogin);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    //FastAccess
                    if(fastPanelX.Trim().ToLower()=="FastAccess".Trim().ToLower()&&CommonHelper.GetOption("FastAccessHidden").Trim().ToLower()=="false")
                    {
                        // FastAccess, and likewise FastContent and FastLink below, appear when
                        // their Hidden option is 'false' and their rendering is non-blank after
                        // trimming.
                        string vFastAccess=mMenu.RenderFastAccess();
                        if(vFastAccess.Trim().Length>0)
                        {
                            if(CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length==0)
                            {
                                vdiv.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td class='FastAccessContainer'>{0}</td>\n",vFastAccess);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastAccess);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastInfo
                    if(fastPanelX.Trim().ToLower()=="FastInfo".Trim().ToLower()&&CommonHelper.GetOption("FastInfoHidden").Trim().ToLower()=="false"&&mMenu.UserAdminEditor==1)
                    {
                        // FastInfo also requires mMenu.UserAdminEditor to be exactly 1, and its
                        // output is written without a blank check.
                        string vFastInfo=mMenu.RenderFastInfo();
                        if(CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length==0)
                        {
                            vdiv.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td class='FastInfoContainer'>{0}</td>\n",vFastInfo);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                        else
                        {
                            vdiv.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td>{0}</td>\n",vFastInfo);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                    }
                    //FastContent
                    if(fastPanelX.Trim().ToLower()=="FastContent".Trim().ToLower()&&CommonHelper.GetOption("FastContentHidden").Trim().ToLower()=="false")
                    {
                        string vFastContent=mMenu.RenderFastContent();
                        if(vFastContent.Trim().Length>0)
                        {
                            if(CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length==0)
                            {
                                vdiv.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td class='FastContentContainer'>{0}</td>\n",vFastContent);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastContent);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastLink
                    if(fastPanelX.Trim().ToLower()=="FastLink".Trim().ToLower()&&CommonHelper.GetOption("FastLinkHidden").Trim().ToLower()=="false")
                    {
                        string vFastLink=mMenu.RenderFastLink();
                        if(vFastLink.Trim().Length>0)
                        {		
                            if(CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length==0)
                            {
                                vdiv.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td class='FastLinkContainer'>{0}</td>\n",vFastLink);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastLink);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                }
                // Closes the side bar cell. The row around it is opened and closed by
                // RenderPageOpen or RenderPageClose, depending on SideBarPosition.
                vdiv.Append("</td>\n");
            }
            else
            {
                // Default column style: the same panel rules and order as above. Panels without a
                // customized container are drawn by PortalRoundCornerGrid with the matching panel
                // enum value and followed by a line break with no newline.
                vdiv.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n",vSideBarAction,vSideBarUI);                                                    
                foreach(DictionaryEntry de in CommonHelper.FastPanelSerials)
                {
                    string fastPanelX=(string)de.Key;
                    int fastPanelSerial=(int)de.Value;

                    //FastSearch
                    if(fastPanelX.Trim().ToLower()=="FastSearch".Trim().ToLower()&&CommonHelper.GetOption("FastSearchHidden").Trim().ToLower()=="false"&&CommonHelper.GetOption("FastSearchPosition")=="1")
                    {
                        string vFastSearch=mMenu.RenderFastSearch();
                        if(CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length==0)
                        {
                            // The grid is built around the panel's rendered markup, and its Render
                            // result is appended as-is in place of the plain container table.
                            PortalRoundCornerGrid fastSearchPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel,vFastSearch);
                            vdiv.Append(fastSearchPanel.Render());
                            vdiv.Append("<br/>");
                        }
                        else
                        {
                            vdiv.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td>{0}</td>\n",vFastSearch);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                    }
                    //PageMenu
                    if(fastPanelX.Trim().ToLower()=="PageMenu".Trim().ToLower())
                    {
                        if((CommonHelper.GetOption("PageMenuHidden").Trim().ToLower()=="false")||
                            (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower()=="true"&&mMenu.ActiveMainMenu.IsAdminMenu))
                        {
                            string vPageMenu=mMenu.RenderPageMenu();
                            if(vPageMenu.Trim().Length>0)
                            {
                                if(CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length==0)
                                {
                                    PortalRoundCornerGrid pageMenuPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel,vPageMenu);
                                    vdiv.Append(pageMenuPanel.Render());
                                    vdiv.Append("<br/>");
                                }
                                else
                                {
                                    vdiv.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td>{0}</td>\n",vPageMenu);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    //FastTag
                    if(fastPanelX.Trim().ToLower()=="FastTag".Trim().ToLower()&&CommonHelper.GetOption("FastTagHidden").Trim().ToLower()=="false"&&mFastTag==true)
                    {
                        string vFastTag=mMenu.RenderFastTag();
                        if(vFastTag.Trim().Length>0)
                        {		
                            if(CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length==0)
                            {
                                PortalRoundCornerGrid fastTagPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel,vFastTag);
                                vdiv.Append(fastTagPanel.Render());
                                vdiv.Append("<br/>");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastTag);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastLogin
                    if(fastPanelX.Trim().ToLower()=="FastLogin".Trim().ToLower())
                    {
                        if((CommonHelper.GetOption("FastLoginHidden").Trim().ToLower()=="false")||
                            (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower()=="true"&&mMenu.ActiveMainMenu.IsCommunityMenu))
                        {
                            if(mMenu.UserName.Trim().Length==0)
                            {
                                string vFastLogin=mMenu.RenderFastLogin();
                                if(CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length==0)
                                {
                                    PortalRoundCornerGrid fastLoginPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel,vFastLogin);
                                    vdiv.Append(fastLoginPanel.Render());
                                    vdiv.Append("<br/>");
                                }
                                else
                                {
                                    vdiv.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                    vdiv.AppendFormat("<td>{0}</td>\n",vFastLogin);
                                    vdiv.Append("</tr></table>\n");
                                    vdiv.Append("<br/>\n\n");
                                }
                            }
                        }
                    }
                    //FastAccess
                    if(fastPanelX.Trim().ToLower()=="FastAccess".Trim().ToLower()&&CommonHelper.GetOption("FastAccessHidden").Trim().ToLower()=="false")
                    {
                        string vFastAccess=mMenu.RenderFastAccess();
                        if(vFastAccess.Trim().Length>0)
                        {		
                            if(CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length==0)
                            {
                                PortalRoundCornerGrid fastAccessPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel,vFastAccess);
                                vdiv.Append(fastAccessPanel.Render());
                                vdiv.Append("<br/>");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastAccess);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastInfo
                    if(fastPanelX.Trim().ToLower()=="FastInfo".Trim().ToLower()&&CommonHelper.GetOption("FastInfoHidden").Trim().ToLower()=="false"&&mMenu.UserAdminEditor==1)
                    {
                        string vFastInfo=mMenu.RenderFastInfo();
                        if(CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length==0)
                        {
                            PortalRoundCornerGrid fastInfoPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel,vFastInfo);
                            vdiv.Append(fastInfoPanel.Render());
                            vdiv.Append("<br/>");
                        }
                        else
                        {
                            vdiv.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                            vdiv.AppendFormat("<td>{0}</td>\n",vFastInfo);
                            vdiv.Append("</tr></table>\n");
                            vdiv.Append("<br/>\n\n");
                        }
                    }
                    //FastContent
                    if(fastPanelX.Trim().ToLower()=="FastContent".Trim().ToLower()&&CommonHelper.GetOption("FastContentHidden").Trim().ToLower()=="false")
                    {
                        string vFastContent=mMenu.RenderFastContent();
                        if(vFastContent.Trim().Length>0)
                        {		
                            if(CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length==0)
                            {
                                PortalRoundCornerGrid fastContentPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel,vFastContent);
                                vdiv.Append(fastContentPanel.Render());
                                vdiv.Append("<br/>");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastContent);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }
                        }
                    }
                    //FastLink
                    if(fastPanelX.Trim().ToLower()=="FastLink".Trim().ToLower()&&CommonHelper.GetOption("FastLinkHidden").Trim().ToLower()=="false")
                    {
                        string vFastLink=mMenu.RenderFastLink();
                        if(vFastLink.Trim().Length>0)
                        {		
                            if(CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length==0)
                            {
                                PortalRoundCornerGrid fastLinkPanel=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel,vFastLink);
                                vdiv.Append(fastLinkPanel.Render());
                                vdiv.Append("<br/>");
                            }
                            else
                            {
                                vdiv.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
                                vdiv.AppendFormat("<td>{0}</td>\n",vFastLink);
                                vdiv.Append("</tr></table>\n");
                                vdiv.Append("<br/>\n\n");
                            }		
                        }
                    }
                }
                vdiv.Append("</td>\n");
            }

            return vdiv.ToString();
        }

        /// <summary>
        /// Opens the KnowledgeArea cell used when the side bar is shown. When the banner and
        /// breadcrumb are not drawn as full-width rows above, it places them at the top of this
        /// cell. The cell is left open for the page content and closed by RenderPageClose.
        /// </summary>
        private string RenderContentOpenArea()
        {
            StringBuilder vdiv=new StringBuilder("");

            vdiv.Append("<td class='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");
                        
            // This is the exact negation of RenderPageOpen's full-width breadcrumb test, so only
            // one of the two places handles the breadcrumb, still subject to BreadcrumbHide. For
            // example, an empty BannerHeight enters here, so the breadcrumb sits inside the
            // content cell.
            if(CommonHelper.GetOption("BannerHeight").Trim()=="0px"||
                CommonHelper.GetOption("BannerHeight").Trim()=="0%"||
                CommonHelper.GetOption("BannerHeight").Trim()==""||
                CommonHelper.GetOption("BannerPosition").Trim()=="2"||
                CommonHelper.GetOption("BreadcrumbStyle").Trim()=="3" || 
                CommonHelper.GetOption("BreadcrumbStyle").Trim()=="4")
            {
                // Content-area banner: it needs a non-zero BannerHeight, BannerPosition '2' and
                // the banner shown. With position '2' and BannerHeight '0px', the outer test
                // passes but no banner is written.
                if(CommonHelper.GetOption("BannerHeight").Trim()!="0px"&&
                    CommonHelper.GetOption("BannerHeight").Trim()!="0%"&&
                    CommonHelper.GetOption("BannerHeight").Trim()!=""&&
                    CommonHelper.GetOption("BannerPosition").Trim()=="2"&&
                    mMenu.ActivePageMenu.BannerHide==false)
                {
                    string vBannerContainerCenterAction="";
                    string vBannerContainerCenterUI="";
                    if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                    {
                        vBannerContainerCenterAction=(string)TextureElementUploads["BannerContainerCenterAction"];
                        vBannerContainerCenterUI=(string)TextureElementUploads["BannerContainerCenterUI"];
                    }

                    vdiv.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='0'");
                    vdiv.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n",vBannerContainerCenterAction,vBannerContainerCenterUI,mBanner);
                    // The strip under this banner tests only its own height, because the banner
                    // test has already passed.
                    if(CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0px"&&
                       CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="0%"&&
                       CommonHelper.GetOption("StripUnderBannerHeight").Trim()!="") 
                    {
                        vdiv.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
                    }
                    vdiv.Append("</table>");
                }
               
                if(mMenu.ActivePageMenu.BreadcrumbHide==false)
                {
                    vdiv.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='0'");
                    string vBreadcrumbContainerAction="";
                    string vBreadcrumbContainerUI="";
                    string vBreadcrumbContainerWithoutSideBarAction="";
                    string vBreadcrumbContainerWithoutSideBarUI="";
                    if(mMenu.UserAdmin==1&&CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower()=="true")
                    {
                        vBreadcrumbContainerAction=(string)TextureElementUploads["BreadcrumbContainerAction"];
                        vBreadcrumbContainerUI=(string)TextureElementUploads["BreadcrumbContainerUI"];
                        vBreadcrumbContainerWithoutSideBarAction=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
                        vBreadcrumbContainerWithoutSideBarUI=(string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
                    }

                    // Reached only through the side bar paths of RenderPageOpen, where both hide
                    // flags are false. This test then picks the BreadcrumbContainer class and
                    // keys.
                    if(mPageMenuHide==false&&mMenu.ActivePageMenu.PageMenuHide==false)
                    {
                        vdiv.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n",vBreadcrumbContainerAction,vBreadcrumbContainerUI);
                    }
                    else
                    {
                        vdiv.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n",vBreadcrumbContainerWithoutSideBarAction,vBreadcrumbContainerWithoutSideBarUI);
                    }
                    vdiv.AppendFormat("{0}\n",mMenu.RenderBreadcrumb());
                    vdiv.Append("</td></tr>\n\n");

                    vdiv.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
                    vdiv.Append("</table>");
                    // The line break separates the breadcrumb table from the page content that
                    // follows in this cell.
                    vdiv.Append("<br/>");
                }
            }

            return vdiv.ToString();
        }

        /// <summary>
        /// Returns a style sheet for the class names the render methods write, as one string of
        /// rules with no separators. It is static and reads only options and
        /// pClientImagesLogicalPath, which the texture and sprite helpers use. Option values go in
        /// unchanged as CSS text, so they must carry their units, for example '90px'. Doubled
        /// braces are AppendFormat's escape for literal CSS braces; a single brace would be read as
        /// a placeholder and throw FormatException.
        /// </summary>
        public static string RenderCss(string pClientImagesLogicalPath)
        {
            StringBuilder vdiv=new StringBuilder("");

            //Logo
            vdiv.AppendFormat("td.LogoSystemMenuContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                    CommonHelper.GetOption("LogoHeight"),
                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"),0),
                                                                                                    CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));
            // Background colors use part 0 of each color option through GetOptionInstance, as the
            // logo container rule does. Heights come straight from the option.
            vdiv.AppendFormat("td.StripUnderLogoContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                        CommonHelper.GetOption("StripUnderLogoHeight"),
                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"),0),
                                                                                                        CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));
            //MainMenuArea
            vdiv.AppendFormat("td.MainMenuContainer{{height:{0};background-color:{1};padding:{2} {3} {4} {5};{6}}}",
                                                                                                                            CommonHelper.GetOption("MainMenuAreaHeight"),
                                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),0),
                                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),1),
                                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),2),
                                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),3),
                                                                                                                            CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));
            // The strip height comes from the same option RenderPageOpen tests before writing this
            // row. A value of '0px' therefore both drops the row and zeroes the rule.
            vdiv.AppendFormat("td.StripUnderMainMenuContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                                    CommonHelper.GetOption("StripUnderMainMenuHeight"),
                                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"),0),
                                                                                                                    CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));

            //Banner
            vdiv.AppendFormat("td.BannerContainer{{vertical-align:top;height:{0};background-color:{1};text-align:left;padding:{2} {3} {4} {5};{6}}}",
                                                                                                                                                                CommonHelper.GetOption("BannerHeight"),
                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"),0),
                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"),0),
                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"),1),
                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"),2),
                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"),3),
                                                                                                                                                                CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));
            // Shares StripUnderBannerHeight with the row tests in RenderPageOpen and
            // RenderContentOpenArea.
            vdiv.AppendFormat("td.StripUnderBannerContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                            CommonHelper.GetOption("StripUnderBannerHeight"),
                                                                                                            CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"),0),
                                                                                                            CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));

            //Content
            vdiv.AppendFormat("td.ContentContainer{{height:{0};vertical-align:top;{1}}}",
                                                                                                CommonHelper.GetOption("ContentAreaHeight"),
                                                                                                CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));

            // Both content container classes take ContentAreaHeight, the same value as the inline
            // height on the content table. Only their texture CSS differs between the side bar and
            // no-side-bar variants.
            vdiv.AppendFormat("td.ContentContainerWithoutSideBar{{height:{0};vertical-align:top;{1}}}",
                                                                                                                        CommonHelper.GetOption("ContentAreaHeight"),
                                                                                                                        CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));
            //Copyright
            vdiv.AppendFormat("td.StripAboveCopyrightContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                                    CommonHelper.GetOption("StripAboveCopyrightHeight"),
                                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"),0),
                                                                                                                    CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));
                                                                                                        
            vdiv.AppendFormat("td.CopyrightContainer{{height:{0};background-color:{1};{2}}}",
                                                                                                        CommonHelper.GetOption("CopyrightHeight"),
                                                                                                        CommonHelper.GetOption("CopyrightBackgroundColorRight"),
                                                                                                        CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));
                                                                                                        
            //MainMenu
            string vMainMenuFloat="float:left";
            // MainMenuAlign '2' floats the tabs right, and any other value floats them left. The
            // string already includes the property name, and the format adds the semicolon.
            if(CommonHelper.GetOption("MainMenuAlign")=="2") vMainMenuFloat="float:right";
            // Main menu tab rules for a nine-cell round-corner grid. The enum value formats as its
            // member name, giving selectors such as table.RcgMainMenuTab and td.RcgMainMenuTabTd1
            // to Td9. Going by their sizes, cells 1, 3, 7 and 9 are 3px corners, 2, 4, 6 and 8 are
            // edges, and 5 holds the label.
            vdiv.AppendFormat("table.Rcg{0}{{width:1px;height:1px;border-width:0px;cursor:pointer;margin-right:2px;margin-bottom:0px;{1};}}",
                                                                                                                                    PortalRoundCornerGridEnum.MainMenuTab,
                                                                                                                                    vMainMenuFloat);
            // Corner backgrounds come from RoundCornerSpriteResolve, given the tab fill, the tab
            // border and the main menu area color behind the tab. The trailing integers are passed
            // as they stand, and across the four corners only the first two of them differ.
            vdiv.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                            CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                                                        CommonHelper.GetOption("MainMenuBorderColor"),
                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                        1,1,0,1,1,1,0));
            vdiv.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                CommonHelper.GetOption("MainMenuBorderColor"));
            vdiv.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                    CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                                                    CommonHelper.GetOption("MainMenuBorderColor"),
                                                                                                                    CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                    2,1,0,1,1,1,0));
            vdiv.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                CommonHelper.GetOption("MainMenuBorderColor"));
            // Label cell: the inactive font color on the normal tab fill. The hover set below uses
            // the highlight fill and the active font color instead.
            vdiv.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:16px;text-align:center;vertical-align:middle;background-color:{1};color:{2};padding:5px 8px 1px 8px;white-space:nowrap;}}",
                                                                                                        PortalRoundCornerGridEnum.MainMenuTab,
                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                                        CommonHelper.GetOption("MainMenuInActiveFontColor"));
            vdiv.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                CommonHelper.GetOption("MainMenuBorderColor"));
            vdiv.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                                                         CommonHelper.GetOption("MainMenuBorderColor"),
                                                                                                                         CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                         3,0,0,1,1,1,0));
            // The bottom edge gets a 0px border, while the top, left and right edges get 1px, so
            // the tab has no bottom border line.
            vdiv.AppendFormat("td.Rcg{0}Td8{{width:100%;height:3px;background-color:{1};border-bottom:solid 0px {2};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                CommonHelper.GetOption("MainMenuBorderColor"));
            vdiv.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTab,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColor"),
                                                                                                                        CommonHelper.GetOption("MainMenuBorderColor"),
                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                        4,0,0,1,1,1,0));
            // Hover variant: the same geometry and float as the normal tab, with every fill and
            // border color taken from its Highlight option.
            vdiv.AppendFormat("table.Rcg{0}{{width:1px;height:1px;border-width:0px;cursor:pointer;margin-right:2px;margin-bottom:0px;{1};}}",PortalRoundCornerGridEnum.MainMenuTabHover,vMainMenuFloat);
            vdiv.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                                                        CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                        1,1,0,1,1,1,0));
            vdiv.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                CommonHelper.GetOption("MainMenuBorderColorHighlight"));
            vdiv.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                                                        CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                        2,1,0,1,1,1,0));
            vdiv.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                CommonHelper.GetOption("MainMenuBorderColorHighlight"));
            vdiv.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:16px;text-align:center;vertical-align:middle;background-color:{1};color:{2};padding:5px 8px 1px 8px;white-space:nowrap;}}",
                                                                                                        PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                                                        CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                                        CommonHelper.GetOption("MainMenuActiveFontColor"));
            vdiv.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                CommonHelper.GetOption("MainMenuBorderColorHighlight"));
            vdiv.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                         CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                                                         CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                                                                                                         CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                         3,0,0,1,1,1,0));
            vdiv.AppendFormat("td.Rcg{0}Td8{{width:100%;height:3px;background-color:{1};border-bottom:solid 0px {2};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                                CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                CommonHelper.GetOption("MainMenuBorderColorHighlight"));
            vdiv.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}",PortalRoundCornerGridEnum.MainMenuTabHover,
                                                                        CommonHelper.RoundCornerSpriteResolve(pClientImagesLogicalPath,
                                                                                                                       CommonHelper.GetOption("MainMenuBackgroundColorHighlight"),
                                                                                                                        CommonHelper.GetOption("MainMenuBorderColorHighlight"),
                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"),0),
                                                                                                                        4,0,0,1,1,1,0));
            // MainMenuPanelTab padding repeats MainMenuOffset parts 0 to 3, in top, right, bottom,
            // left order, as in the main menu area rule.
            vdiv.AppendFormat("td.MainMenuPanelTab{{padding:{0} {1} {2} {3};width:100%;height:1px;line-height:1px;text-align:left;}}",
                                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),0),
                                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),1),
                                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),2),
                                                                                                                                        CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"),3));
            // A 2px strip filled with the main menu highlight color.
            vdiv.AppendFormat("td.MainMenuPanelTabHoverStrip{{padding:0px;width:100%;height:2px;line-height:2px;background-color:{0};}}",
                                                                                                                                                     CommonHelper.GetOption("MainMenuBackgroundColorHighlight"));
            //SubMenu
            string vSubMenuTextAlign="left";
            string vSubMenuFontWeight="";
            // SubMenuFontBold 'true' adds a bold font weight. Otherwise the last placeholder gets
            // empty text and the weight is inherited.
            if(CommonHelper.GetOption("SubMenuFontBold").Trim().ToLower()=="true") vSubMenuFontWeight="font-weight:bold;";
            // MainMenuAlign '2' right-aligns the sub menu text, matching the right-floated tabs.
            // Any other value keeps it left-aligned.
            if(CommonHelper.GetOption("MainMenuAlign")=="2") vSubMenuTextAlign="right";
            // Sub menu row: padding from SubMenuOffset parts 0 to 3, colors and font size straight
            // from the options, and a line height derived from the font size by
            // CalculateLineHeightByFontSize.
            vdiv.AppendFormat("td.SubMenuPanelTab{{padding:{0} {1} {2} {3};width:100%;height:26px;background-color:{4};color:{5};text-align:{6};vertical-align:middle;font-size:{7};line-height:{8};{9}}}",
                                                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("SubMenuOffset"),0),
                                                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("SubMenuOffset"),1),
                                                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("SubMenuOffset"),2),
                                                                                                                                                                                                CommonHelper.GetOptionInstance(CommonHelper.GetOption("SubMenuOffset"),3),
                                                                                                                                                                                                CommonHelper.GetOption("SubMenuBackgroundColor"),
                                                                                                                                                                                                CommonHelper.GetOption("SubMenuInActiveFontColor"),
                                                                                                                                                                                                vSubMenuTextAlign,
                                                                                                                                                                                                CommonHelper.GetOption("SubMenuFontSize"),
                                                                                                                                                                                                CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("SubMenuFontSize")),
                                                                                                                                                                                                vSubMenuFontWeight);
            return vdiv.ToString();
        }
    }
}
