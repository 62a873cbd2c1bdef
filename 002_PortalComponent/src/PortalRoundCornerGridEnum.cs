using System;

namespace PortalComponent {

	#region Control Enum

	/// <summary>
	/// 圆角网格大模式
	/// </summary>
	public enum PortalRoundCornerGridEnum {
		/// <summary>主选项卡
		/// </summary>
		MainMenuTab,
		/// <summary>主选项卡（ON）
		/// </summary>
		MainMenuTabHover,
		/// <summary>次选项卡
		/// </summary>
		PageMenuPanel,

		/// <summary>首屏栏目（曾经精华帖更名为“快捷标签”，后修改为“页面标签”替代原来的的“我的快捷标签”）
		/// </summary>
		FastTagPanel,
		/// <summary>首屏栏目（快捷登录）
		/// </summary>
		FastLoginPanel,
		/// <summary>首屏栏目（快捷访问）
		/// </summary>
		FastAccessPanel,
		/// <summary>首屏栏目（快捷连接）
		/// </summary>
		FastLinkPanel,
		/// <summary>首屏栏目（信息中心）
		/// </summary>
		FastInfoPanel,
		/// <summary>首屏栏目（内容模块）
		/// </summary>
		FastContentPanel,
		/// <summary>首屏栏目（搜索引擎）
		/// </summary>
		FastSearchPanel,


		/// <summary>选项卡
		/// </summary>
		Tab,


		/// <summary>网格头部
		/// </summary>
		GridHeader,
		/// <summary>网格头部（中）
		/// </summary>
		GridHeaderCap,
		/// <summary>网格脚部
		/// </summary>
		GridFooter,
		/// <summary>网格主体
		/// </summary>
		Grid,

		/// <summary>翻页器
		/// </summary>
		PagingSa,
		/// <summary>翻页器
		/// </summary>
		Paging
	}

	#endregion


}
