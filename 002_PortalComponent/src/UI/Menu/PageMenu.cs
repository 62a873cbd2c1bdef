/*
 * Holds the data of one page-level menu item on top of MenuBase. It adds SEO title, description
 * and keywords, flags for overview, fast-access and home pages, a right indent, a jQuery switch,
 * and flags that hide separate page regions. The parameterless constructor keeps the field
 * defaults, while the full constructor passes the navigation fields to MenuBase and copies the
 * rest into these fields. The sitemap code in Menu reads the inherited Url and Hidden of each page
 * menu, and PageMenus reads Hidden and Overview to count items.
 */
using PortalComponent.BL;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 页菜单
	/// </summary>
	public class PageMenu: MenuBase
	{
        #region 成员
        /// <summary>
        /// The SEO strings start as empty strings, not null, so a menu made with the parameterless
        /// constructor gives readers "" until they are set.
        /// </summary>
        private string mSeoTitle = "";
        private string mSeoDescription = "";
        private string mSeoKeywords = "";
        /// <summary>
        /// PageMenus.RealCount subtracts one for each page menu with Overview set, and one more if
        /// it is also Hidden; for example, three pages with one that is both hidden and overview
        /// count as 3 - 2 = 1.
        /// </summary>
        private bool mOverview = false;
        private bool mFastAccess = false;
        private bool mHome = false;
        /// <summary>
        /// The default is 0, and nothing in this class limits the range; any int, including a
        /// negative one, is stored.
        /// </summary>
        private int mRightIndent = 0;
        private bool mjQuery = false;
        /// <summary>
        /// All hide flags default to false, so every page region is shown unless a flag is set.
        /// </summary>
        private bool mLogoHide = false;
        private bool mMainMenuHide = false;
        private bool mBannerHide = false;
        private bool mBreadcrumbHide = false;
        private bool mPageMenuHide = false;
        private bool mPageBarHide = false;
        private bool mCopyrightHide = false;        
        #endregion

        #region 属性
        /// <summary>
        /// 页面标题
        /// </summary>
        public string SeoTitle
        {
            get { return mSeoTitle; }
            // The setter stores any value, including null, and replaces the "" default.
            set { mSeoTitle = value; }
        }
        /// <summary>
        /// 页面摘要
        /// </summary>
        public string SeoDescription
        {
            get { return mSeoDescription; }
            set { mSeoDescription = value; }
        }
        /// <summary>
        /// 页面关键字
        /// </summary>
        public string SeoKeywords
        {
            get { return mSeoKeywords; }
            set { mSeoKeywords = value; }
        }
        /// <summary>
        /// 是否是概览
        /// </summary>
        public bool Overview
        {
            // The setter takes effect in RealCount of the owning PageMenus at its next read,
            // because that count is computed on each access.
            get { return mOverview; }
            set { mOverview = value; }
        }
        /// <summary>
        /// 是否快速访问
        /// </summary>
        public bool FastAccess
        {
            get { return mFastAccess; }
            set { mFastAccess = value; }
        }
        /// <summary>
        /// 是否是主页
        /// </summary>
        public bool Home
        {
            get { return mHome; }
            set { mHome = value; }
        }
        /// <summary>
        /// 右边缩进
        /// </summary>
        public int RightIndent
        {
            // The getter returns the stored number unchanged, without any unit conversion or
            // clamping.
            get { return mRightIndent; }
            set { mRightIndent = value; }
        }
        /// <summary>
        /// 是否启用jQuery
        /// </summary>
        public bool jQuery
        {
            // The property keeps the lower-case name of the field it wraps, so callers must use
            // the exact spelling jQuery.
            get { return mjQuery; }
            set { mjQuery = value; }
        }
        /// <summary>
        /// LOGO是否隐藏
        /// </summary>
        public bool LogoHide
        {
            get { return mLogoHide; }
            set { mLogoHide = value; }
        }
        
        /// <summary>
        /// 主菜单条是否隐藏
        /// </summary>
        public bool MainMenuHide 
        { 
            get { return mMainMenuHide; } 
            set { mMainMenuHide = value; }
        }        

        /// <summary>
        /// Banner是否隐藏
        /// </summary>
        public bool BannerHide
        {
            get { return mBannerHide; }
            set { mBannerHide = value; }
        }        

        /// <summary>
        /// 面包屑是否隐藏
        /// </summary>
        public bool BreadcrumbHide
        {
            get { return mBreadcrumbHide; }
            set { mBreadcrumbHide = value; }
        }
        /// <summary>
        /// 页菜单是否隐藏
        /// </summary>
        public bool PageMenuHide
        {
            get { return mPageMenuHide; }
            set { mPageMenuHide = value; }
        }        
        /// <summary>
        /// 页标
        /// </summary>
        public bool PageBarHide
        {
            get { return mPageBarHide; }
            set { mPageBarHide = value; }
        }
        /// <summary>
        /// 版权
        /// </summary>
        public bool CopyrightHide
        {
            get { return mCopyrightHide; }
            set { mCopyrightHide = value; }
        }            
        #endregion

        #region 构造
        /// <summary>
		/// 初始构造函数
		/// </summary>
		public PageMenu(): base()
		{
		}
        /// <summary>
        /// 对应于用 new 创建的对象而进行的构造函数调用
        /// </summary>
        /// <param name="pSeoTitle">页面标题</param>
        /// <param name="pSeoDescription">页面摘要</param>
        /// <param name="pSeoKeywords">页面关键字</param>
        /// <param name="pOverview">是否是概览</param>
        /// <param name="pFastAccess">是否快速访问</param>
        /// <param name="pHome">是否是主页</param>
        /// <param name="pRightIndent">右边缩进</param>
        /// <param name="pjQuery">是否启用jQuery</param>
        /// <param name="pLogoHide">LOGO是否隐藏</param>
        /// <param name="pMainMenuHide">主菜单是否隐藏</param>
        /// <param name="pBannerHide">Banner是否隐藏</param>
        /// <param name="pBreadcrumbHide">面包屑是否隐藏</param>
        /// <param name="pPageMenuHide">页菜单是否隐藏</param>
        /// <param name="pPageBarHide">页标是否隐藏</param>
        /// <param name="pCopyrightHide">版权是否隐藏</param>
        /// <param name="pNewWindow">是否是另起一个窗口</param>
        /// <param name="pUserRole">用户角色</param>
        /// <param name="pUrl">URL地址</param>
        /// <param name="pThisIsLink">是否是超链</param>
        /// <param name="pName">名称</param>
        /// <param name="pTitle">标题</param>
        /// <param name="pDescription">描述</param>
        /// <param name="pHidden"></param>
        /// <param name="pHiddenInNavigationOnly"></param>
		public PageMenu(string pSeoTitle, string pSeoDescription, string pSeoKeywords, bool pOverview, bool pFastAccess, bool pHome,int pRightIndent,bool pjQuery,bool pLogoHide, bool pMainMenuHide, bool pBannerHide, bool pBreadcrumbHide, bool pPageMenuHide, bool pPageBarHide, bool pCopyrightHide,
            bool pNewWindow, string pUserRole, string pUrl, bool pThisIsLink, string pName, string pTitle, string pDescription, bool pHidden, bool pHiddenInNavigationOnly
            ): base(pNewWindow,pUserRole,pUrl,pThisIsLink,pName,pTitle,pDescription,pHidden,pHiddenInNavigationOnly)
		{
            // The base constructor has already stored the navigation arguments, which come last in
            // this signature but first in the base call; from here on, only the page-specific
            // values are copied, and null SEO strings are stored as given.
            mSeoTitle = pSeoTitle;
            mSeoDescription = pSeoDescription;
            mSeoKeywords = pSeoKeywords;
            mOverview = pOverview;
            mFastAccess = pFastAccess;
            mHome = pHome;
            // The indent is copied without any check, the same as through the property setter.
            mRightIndent = pRightIndent;
            mjQuery = pjQuery;
            mLogoHide = pLogoHide;
            mMainMenuHide = pMainMenuHide;
            mBannerHide = pBannerHide;
            mBreadcrumbHide = pBreadcrumbHide;
            mPageMenuHide = pPageMenuHide;
            mPageBarHide = pPageBarHide;
            mCopyrightHide = pCopyrightHide;
		}        
        #endregion            
    }
}
