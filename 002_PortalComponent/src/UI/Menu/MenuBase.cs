namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 菜单基类
	/// </summary>
	public class MenuBase
	{
		#region 成员
		private bool mNewWindow = false;
		private string mUserRole = "";
		private string mUrl = "";
		private bool mThisIsLink = false;
		private string mName = "";
		private string mTitle = "";
		private string mDescription = "";
		private bool mHidden = false;
		private bool mHiddenInNavigationOnly = false;
		#endregion

		#region 属性
		/// <summary>
		/// 是否是另起一个窗口
		/// </summary>
		public bool NewWindow
		{
			get { return mNewWindow; }
			set { mNewWindow = value; }
		}
		/// <summary>
		/// 用户角色
		/// </summary>
		public string UserRole
		{
			get { return mUserRole; }
			set { mUserRole = value; }
		}
		/// <summary>
		/// URL地址
		/// </summary>
		public string Url
		{
			get { return mUrl; }
			set { mUrl = value; }
		}
		/// <summary>
		/// 是否是超链
		/// </summary>
		public bool ThisIsLink
		{
			get { return mThisIsLink; }
			set { mThisIsLink = value; }
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		/// <summary>
		/// 描述
		/// </summary>
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}
		/// <summary>
		/// 是否隐藏
		/// </summary>
		public bool Hidden
		{
			get { return mHidden; }
			set { mHidden = value; }
		}
		/// <summary>
		/// 是否仅在导航中隐藏
		/// </summary>
		public bool HiddenInNavigationOnly
		{
			get { return mHiddenInNavigationOnly; }
			set { mHiddenInNavigationOnly = value; }
		}
		#endregion

		#region 成员
		/// <summary>
		/// 编辑权限，1 为可编辑
		/// </summary>
		public int EditorPermission = 0;
		/// <summary>
		/// 目录类别（如 MainDirectory、SubDirectory、PageDirectory）
		/// </summary>
		public string Directory = "";
		/// <summary>
		/// 目录编号
		/// </summary>
		public int Item = 0;
		/// <summary>
		/// 上级目录编号
		/// </summary>
		public int Parent = 0;
		#endregion

		#region 构造
		/// <summary>
		/// 初始构造函数
		/// </summary>
		public MenuBase()
		{
		}
		/// <summary>
		/// 对应于用 new 创建的对象而进行的构造函数调用
		/// </summary>
		public MenuBase(bool pNewWindow, string pUserRole, string pUrl, bool pThisIsLink, string pName, string pTitle, string pDescription, bool pHidden, bool pHiddenInNavigationOnly)
		{
			mNewWindow = pNewWindow;
			mUserRole = pUserRole;
			mUrl = pUrl;
			mThisIsLink = pThisIsLink;
			mName = pName;
			mTitle = pTitle;
			mDescription = pDescription;
			mHidden = pHidden;
			mHiddenInNavigationOnly = pHiddenInNavigationOnly;
		}
		#endregion
	}
}
