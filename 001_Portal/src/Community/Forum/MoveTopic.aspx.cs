/*
 * Moves a forum topic in two steps. On a plain visit, UserInterFace shows TopicMoveUI in a form
 * whose action carries the topic ID, the forum ID and the DataMove mode. Posting that form runs
 * BusinessLogicMove, which executes TopicMove and returns to the task list of the forum carried in
 * the request. Both branches write through Response between the header and footer, and errors
 * become a Message lightbox set on PageClose.
 */
namespace Portal.Community.Forum
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using PortalComponent;
	using PortalComponent.UI;
	using PortalComponent.UI.Page;
	using PortalComponent.UI.Community.Forum;
	using PortalComponent.BL;

	/// <summary>
	/// MoveTopic 的摘要说明。
	/// </summary>
	public class MoveTopic : Template
	{
		/// <summary>
		/// 被移动的主题ID
		/// </summary>
		private int mTopicID = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 删除缓存
			RemoveCache();

			// 版面初始化
			PageFrameInitialization();

			// 版面打开
			PageFrameOpen();

			// 主体
			mTopicID = CommonHelper.ReplaceNullInt(GetQueryString("TopicID", "0").Trim());

			// DataMove performs the move; View and all other modes render the form.
			switch (this.Current.PageMode)
			{
				case PageModeEnum.DataMove:
					BusinessLogicMove();
					break;

				case PageModeEnum.View:
				default:
					UserInterFace();
					break;
			}

			// 版面关闭
			PageFrameClose();
		}

		#region 业务逻辑
		/// <summary>
		/// TopicMove receives only the user name and the topic ID.
		/// </summary>
		private void BusinessLogicMove()
		{
			try
			{
				// 数据库中移动主题
				PortalComponent.BL.Community.Forum.TopicMove topicMove = new PortalComponent.BL.Community.Forum.TopicMove(UserName, mTopicID);
				topicMove.Execute();

				// 跳转回指定版面
				string url = string.Format("{0}&ForumID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("TaskList.aspx", ActivePageMenuName, PageModeEnum.ListView), this.Current.ForumID);
				// The redirect goes to TaskList.aspx in ListView mode for Current.ForumID, the
				// same value UserInterFace writes into the form action.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly));

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MoveTopic_ASPX_SaveErrorTitle", "版面移动"), ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// Markup is built in buf and written only after TopicMoveUI and the button have rendered,
		/// so an exception writes nothing but the error lightbox.
		/// </summary>
		private void UserInterFace()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder("");

			try
			{
				// 创建UI实例
				TopicMoveUI topicMoveUI = new TopicMoveUI(UserName, ClientImagesLogicalPath, mTopicID, this.Current.ForumID);

				// 提交按钮
				SubmitButton submitButton = new SubmitButton(BaseUrl,
					new string[,]{{"submitTopicMove", CommonHelper.GetResourceString("MoveTopic_ASPX_SubmitButtonCaption", "移动")}},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// ForumID is carried alongside TopicID, so the DataMove request still has the
				// forum to return to.
				string action = string.Format("{0}&TopicID={1}&ForumID={2}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.DataMove), mTopicID, this.Current.ForumID);
				action = CommonHelper.AttachPrintFriendly2Url(action, this.CurrentBase.PrintFriendly);

				// 输出
				buf.AppendFormat("<form name='formTopicMove' id='formTopicMove' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(action));
				// Unlike the edit pages, the form is not multipart, and TopicMoveUI is rendered
				// with no DataBind call or page mode.
				buf.Append(topicMoveUI.Render());
				buf.Append(submitButton.Render());
				buf.Append("</form>\n\n");
				Response.Write(buf.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("MoveTopic_ASPX_UserInterfaceErrorTitle", "版面移动"), ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}
		#endregion 业务逻辑

		#region 版面
		private void PageFrameInitialization()
		{
			// 版面级 JavaScript
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			// Besides the shared validation and lightbox scripts, this page loads a forum-specific
			// script from Community/Forum.
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Community/Forum/MoveToCheckAllCheckNone.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
		}
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}
		#endregion 版面

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Page_Load handler and NeedLogin are
		/// set first.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			// can be replaced by web page administrator settings if authorized
			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = false;
		}
		#endregion Web 窗体设计器生成的代码
	}
}
