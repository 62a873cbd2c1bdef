/*
 * Renders the resource-approval list page. It writes the header, then a three-tab strip chosen by
 * ApproveQueryFlag plus a link to the approval settings, then a paged ResourceApproveQuery, then
 * the footer. Page_Load reads ApproveQueryFlag and PageSize into fields, and both feed the query.
 * Current.PageMode only chooses between BusinessLogicQuery and UserInterFace. Both build the query
 * with identical arguments and pass it to Query. The page requires a logged-in admin.
 */
namespace Portal.Admin.Resource
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using PortalComponent;

	/// <summary>
	/// 资源审核
	/// </summary>
	public class QueryResourceApprove : Template
	{
		/// <summary>
		/// 文件载入处理
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();

			// Values 0 to 2 select a tab. Any other value highlights no tab but is still passed to
			// the query.
			mApproveQueryFlag = CommonHelper.ReplaceNullInt(GetQueryString("ApproveQueryFlag","0"));
			// If reading PageSize throws, the empty catch leaves mPageSize at 0 and the page
			// continues.
			try
			{
				mPageSize = CommonHelper.ReplaceNullInt(GetQueryString("PageSize","0"));
			}
			catch
			{}

			PageClose.LightboxType = LightboxTypeEnum.Chooser;
			PageClose.LightboxOn = false;

			string ActiveClassName1 = "";
			string ActiveClassName2 = "";
			string ActiveClassName3 = "";
			if (mApproveQueryFlag==0)
			{
                ActiveClassName1 = "ActiveTab";
                ActiveClassName2 = "InActiveTab";
                ActiveClassName3 = "InActiveTab";
			}
			if (mApproveQueryFlag==1)
			{
                ActiveClassName1 = "InActiveTab";
                ActiveClassName2 = "ActiveTab";
                ActiveClassName3 = "InActiveTab";
			}
			if (mApproveQueryFlag==2)
			{
                ActiveClassName1 = "InActiveTab";
                ActiveClassName2 = "InActiveTab";
                ActiveClassName3 = "ActiveTab";
			}

			// Tab links return to this page in PickupResource mode, which the switch below routes
			// to UserInterFace. The current print-friendly state is added to the URL.
			string url = CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.PickupResource);
			url = CommonHelper.AttachPrintFriendly2Url(url,CurrentBase.PrintFriendly);

			StringBuilder sb = new StringBuilder("");

			// Outside print-friendly mode, a bookmark anchor is written and each tab link ends in
			// "#UiBookmark", e.g. url + "&ApproveQueryFlag=1#UiBookmark". In print-friendly mode,
			// popTag stays empty and the links have no fragment.
			string popTag = "";
			if (!CurrentBase.PrintFriendly)
			{
				sb.Append(@"<a name='UiBookmark' id='UiBookmark'></a>");	
				popTag = "#UiBookmark";
			}

			sb.AppendFormat("<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td>\n");
            sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=0{2}'>{3}</a></div>",
                ActiveClassName1, url, popTag,
                CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab0", "等待审核"));
            sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=1{2}'>{3}</a></div>",
                ActiveClassName2, url, popTag,
                CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab1", "已审核"));
            sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ApproveQueryFlag=2{2}'>{3}</a></div>",
                ActiveClassName3, url, popTag,
                CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab2", "我的审核"));

			// The settings URL is looked up in GlobalObject.SaveOptionUrl under "ResourceApprove",
			// HTML-escaped for the attribute, and opened in a new window.
			sb.AppendFormat("<div class='CommandTab'><a class='Icon' href='{0}' target='_blank' style='position:relative;top:15px;'>{1}</a></div>",
				CommonHelper.HtmlEscape((string)GlobalObject.SaveOptionUrl["ResourceApprove"]),
				CommonHelper.GetResourceString("QueryKnowledgeApprove_ASPX_Tab3", "审核设置"));

			sb.Append("</td></tr></table>\n\n");

			Response.Write(sb.ToString());


			// The modify, delete and move approval modes go to BusinessLogicQuery. Every other
			// mode, including unknown ones, goes to UserInterFace.
			switch(Current.PageMode)
			{
				case PageModeEnum.ModifyResourceItemApprove:
				case PageModeEnum.DeleteResourceItemsApprove:
				case PageModeEnum.MoveResourceItemsApprove:
					BusinessLogicQuery();
					break;
				case PageModeEnum.PickupResource:
				case PageModeEnum.GoQueryResourceApprove:
				default:
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		/// <summary>
		/// 业务逻辑查询
		/// </summary>
		private void BusinessLogicQuery()
		{
			// The paging and sort state come from Current, and the print-friendly state comes from
			// CurrentBase, so the query follows the current request's page, sort and mode.
			PortalComponent.BL.Admin.Resource.ResourceApproveQuery query = new PortalComponent.BL.Admin.Resource.ResourceApproveQuery(UserName,BaseUrl,ThisContextPage,ClientImagesLogicalPath,
				mPageSize,
				Current.CurrentPage,Current.OrderBy,Current.OrderByOrder,Current.PageMode,
				"",
				CurrentBase.PrintFriendly,
				ResourcePhysicalPath,
				mApproveQueryFlag
				);
			Query(query);
		}

		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			PortalComponent.BL.Admin.Resource.ResourceApproveQuery query = new PortalComponent.BL.Admin.Resource.ResourceApproveQuery(UserName,BaseUrl,ThisContextPage,ClientImagesLogicalPath,
				mPageSize,
				Current.CurrentPage,Current.OrderBy,Current.OrderByOrder,Current.PageMode,
				"",
				CurrentBase.PrintFriendly,
				ResourcePhysicalPath,
				mApproveQueryFlag
				);

			Query(query);
		}

		/// <summary>
		/// 页框架初始化
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"BufDeleteItems.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"Lightbox.js"));
		}

		/// <summary>
		/// 页框架打开
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		/// <summary>
		/// 页框架关闭
		/// </summary>
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

        #region web form 设计器生成代码;此代码不能修改或删除
		/// <summary>
		/// 引发Init事件
		/// </summary>
		/// <param name="e">包含事件数据的 EventArgs 对象</param>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}		
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = true;
			NeedAdmin = true;
			NeedAdminEditor = false;
		}
		#endregion

		/// <summary>
		/// The filter flag and page size stay 0 unless Page_Load reads other values from the query
		/// string.
		/// </summary>
		private int mApproveQueryFlag = 0;
		private int mPageSize = 0;
}
}
