/*
 * Posts a new topic into the forum given by ForumID. Without DataModify mode, UserInterFace
 * renders a topic form in Input mode, with the submit button disabled when the user may not post
 * in that forum. The form posts back in DataModify mode, where BusinessLogicSave saves the topic
 * and redirects to the forum's task list. Output follows the same header, body, footer order as
 * the other forum pages, and errors appear as a Message lightbox.
 */
namespace Portal.Community.Forum
{
	using System;
	using System.Text;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using PortalComponent;
	using PortalComponent.UI;
	using PortalComponent.UI.Page;
	using PortalComponent.UI.Community.Forum;
	using PortalComponent.BL;

	/// <summary>
	/// NewTopic 的摘要说明。
	/// </summary>
	public class NewTopic : Template
	{
		private int mForumID = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 删除缓存
			RemoveCache();

			// 版面初始化
			PageFrameInitialization();

			// 版面打开
			PageFrameOpen();

			// 主体
			mForumID = CommonHelper.ReplaceNullInt(GetQueryString("ForumID"));

			// New topics reuse the DataModify mode for saving; any other mode shows the input
			// form.
			switch (this.Current.PageMode)
			{
				case PageModeEnum.DataModify:
					BusinessLogicSave();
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
		/// TopicSave is keyed by the forum ID, since the topic it stores has no ID yet.
		/// </summary>
		private void BusinessLogicSave()
		{
			try
			{
				// 数据库中存储本次修改
				PortalComponent.BL.Community.Forum.TopicSave topicSave = new PortalComponent.BL.Community.Forum.TopicSave(UserName, CommunityAttachmentLogicalPath, mForumID);
				topicSave.Execute();

				// 编辑完成后，回到指定版面
				string url = string.Format("{0}&ForumID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("TaskList.aspx", ActivePageMenuName, PageModeEnum.View), mForumID);
				// The redirect returns to TaskList.aspx for the same forum in View mode, where
				// MoveTopic uses ListView.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly));

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("NewTopic_ASPX_SaveErrorTitle", "发布主题"), ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		private void UserInterFace()
		{
			StringBuilder buf = new StringBuilder("");

			// When UserCanPostTopic is false, the form is still written, only with its submit
			// button disabled.
			try
			{
				// 创建UI实例
				TopicUI topicUI = new TopicUI(UserName, BaseUrl, ClientImagesLogicalPath, mForumID);

				// 屏蔽提交按钮
				bool buttonDisabled = !(UIHelper.UserCanPostTopic(UserName, mForumID));

				// 提交按钮
				SubmitButton submitButton = new SubmitButton(BaseUrl,
					new string[,]{{"submitFollowUpSave", CommonHelper.GetResourceString("NewTopic_ASPX_SubmitButtonCaption", "发布")}}, "width='100%' border='0' cellspacing='0' cellpadding='0'", buttonDisabled);

				// 页面输出
				string action = string.Format("{0}&ForumID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.DataModify), mForumID);
				// The action keeps the ForumID so the DataModify post carries the forum to save
				// into.
				action = CommonHelper.AttachPrintFriendly2Url(action, this.CurrentBase.PrintFriendly);

				// Multipart encoding lets the form post files; the action is HTML-escaped for the
				// single-quoted attribute.
				buf.AppendFormat("<form enctype='multipart/form-data' name='formTopicSave' id='formTopicSave' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(action));
				// TopicUI is rendered in Input mode without DataBind, as no topic ID is given here
				// to load from.
				buf.Append(topicUI.Render(PageModeEnum.Input));
				buf.Append(submitButton.Render());
				buf.Append("</form>\n\n");
				Response.Write(buf.ToString());

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("NewTopic_ASPX_UserInterfaceErrorTitle", "发布主题"), ex.Message);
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
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
		}
		/// <summary>
		/// HtmlEdit and Convert_urls are set before rendering so the header includes them.
		/// </summary>
		private void PageFrameOpen()
		{
			// designed specifically for the HtmlEdit control for word processing
			PageOpen.HtmlEdit = 1;
			PageOpen.Convert_urls = true;

			Response.Write(PageOpen.Render());
		}
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}
		#endregion 版面

		#region Web 窗体设计器生成的代码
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
			NeedLogin = true;						// 发布主题(屏蔽标题)
			NeedAdmin = false;
			NeedAdminEditor = false;
		}
		#endregion Web 窗体设计器生成的代码
	}
}
