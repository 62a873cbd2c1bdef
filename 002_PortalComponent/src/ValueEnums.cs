namespace PortalComponent
{
	#region "Permission"
	/// <summary>
	/// 编辑权限（EditorPermission 列的值，1 可编辑）
	/// </summary>
	public enum EditorPermissionEnum
	{
		Admin = 0,
		ChiefEditor = 1
	}

	/// <summary>
	/// 权限标志（EditorPermission、UserAdmin 等位值）
	/// </summary>
	public enum PermissionEnum
	{
		True = 1,
		System = 1
	}

	/// <summary>
	/// 菜单编辑权限，与 int 型 EditorPermission 比较
	/// </summary>
	public class MenuPermissionEnum
	{
		public const int Editor = 1;
	}

	/// <summary>
	/// 用户管理员标志，与 int 型 UserAdmin 比较
	/// </summary>
	public class UserAdminEnum
	{
		public const int Admin = 1;
	}

	/// <summary>
	/// 是否（数据库中的 bit 值）
	/// </summary>
	public enum YesNo
	{
		Yes = 1
	}
	#endregion

	#region "SiteLog"
	/// <summary>
	/// 站点日志（SiteLog 表的 Activity 列）
	/// </summary>
	public class SiteLog
	{
		public enum LogActivity
		{
			LoggedOn,
			ReadArticle,
			ReadPost,
			WriteArticle,
			WriteComments,
			WritePost,
			WriteFollowUp
		}
	}
	#endregion

	#region "Option"
	/// <summary>
	/// FreeMenuStyle 选项：1 水平排布的图标
	/// </summary>
	public enum Free_Menu_Style_Enum
	{
		Default = 1
	}

	/// <summary>
	/// SideBarColumnStyle 选项：默认:1  Tab标签:2  嵌入带图标的条:3
	/// </summary>
	public enum SideBarColumnStyleEnum
	{
		Document = 2,
		Column = 3
	}

	/// <summary>
	/// SideBarColumnLegendIconOption 选项：使用带图标的条标题:1 使用文字标题:2
	/// </summary>
	public enum SideBarColumnLegendIconOption_Enum
	{
		Icon = 1,
		Literal = 2
	}

	/// <summary>
	/// PageOpen.HtmlEdit：1 简短工具栏的编辑器，2 完整工具栏的编辑器
	/// </summary>
	public class HtmlEditEnum
	{
		public const int Lite = 1;
		public const int SpecifyByLanguage = 2;
	}

	/// <summary>
	/// PortalTableElement 的 ColSpan
	/// </summary>
	public class ColumnSpanAmountEnum
	{
		public const int Two = 2;
	}
	#endregion
}
