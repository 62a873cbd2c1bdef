using PortalComponent.BL;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 次菜单
	/// </summary>
	public class SubMenu: MenuBase
    {       
        #region 成员
        /// <see cref="Overview"/>
        private bool mOverview = false;
        /// <see cref="Wizard"/>
        private bool mWizard = false;
        /// <see cref="WizardPreviousTitle"/>
        private string mWizardPreviousTitle = "";
        /// <see cref="WizardNextTitle"/>
        private string mWizardNextTitle = "";
        /// <see cref="PageMenus"/>
        private PageMenus mPageMenus = new PageMenus();
        #endregion       

        #region 属性
        /// <summary>
        /// 是否是概览
        /// </summary>
        public bool Overview
        {
            // Overview submenus are left out of SubMenus.RealCount but still appear in the
            // sitemap, which checks only Hidden.
            get { return mOverview; }
            set { mOverview = value; }
        }
        /// <summary>
        /// 是否是向导
        /// </summary>
        public bool Wizard
        {
            get { return mWizard; }
            set { mWizard = value; }
        }
        /// <summary>
        /// 上一步标题
        /// </summary>
        public string WizardPreviousTitle
        {
            get { return mWizardPreviousTitle;}
            set { mWizardPreviousTitle = value;}
        }
        /// <summary>
        /// 下一步标题
        /// </summary>
        public string WizardNextTitle
        {
            get { return mWizardNextTitle;}
            set { mWizardNextTitle = value;}
        }
        /// <summary>
        /// 页菜单
        /// </summary>
        public PageMenus PageMenus
        {
            // Starts as an empty collection so a submenu with no pages can still be enumerated.
            // Assigning null makes the sitemap's walk over PageMenus throw.
            get { return mPageMenus;}
            set { mPageMenus = value;}
        }
        #endregion

        #region 成员
        /// <summary>
        /// 是否是主页
        /// </summary>
        public bool Home = false;
        /// <summary>
        /// 第一个打开的页菜单
        /// </summary>
        public string FirstVisiblePageMenuName = "";
        /// <summary>
        /// 概览的PageMenu
        /// </summary>
        public PageMenu OverviewPageMenu = null;
        #endregion

        #region 构造
        /// <summary>
		/// 初始构造函数
		/// </summary>
		public SubMenu(): base()
		{
		}
        /// <summary>
        /// 对应于用 new 创建的对象而进行的构造函数调用
        /// </summary>
        /// <param name="pNewWindow"></param>
        /// <param name="pUserRole"></param>
        /// <param name="pUrl"></param>
        /// <param name="pThisIsLink"></param>
        /// <param name="pName"></param>
        /// <param name="pTitle"></param>
        /// <param name="pDescription"></param>
        /// <param name="pHidden"></param>
        /// <param name="pHiddenInNavigationOnly"></param>
        /// <param name="pOverview"></param>
        /// <param name="pWizard"></param>
        /// <param name="pWizardPreviousTitle"></param>
        /// <param name="pWizardNextTitle"></param>
        public SubMenu(bool pNewWindow, string pUserRole, string pUrl, bool pThisIsLink, string pName, string pTitle, string pDescription, bool pHidden, bool pHiddenInNavigationOnly, bool pOverview, bool pWizard, string pWizardPreviousTitle, string pWizardNextTitle
            ): base(pNewWindow,pUserRole,pUrl, pThisIsLink,pName,pTitle,pDescription,pHidden,pHiddenInNavigationOnly)
        {
            // Unlike PageMenu, this constructor takes the MenuBase arguments first and its own
            // four last. Home, FirstVisiblePageMenuName and OverviewPageMenu are set by neither
            // constructor and keep their defaults.
            mOverview = pOverview;
            mWizard = pWizard;
            mWizardPreviousTitle = pWizardPreviousTitle;
            mWizardNextTitle = pWizardNextTitle;
        }
        #endregion
    }
}
