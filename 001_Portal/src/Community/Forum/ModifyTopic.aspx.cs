/*
 * Edits an existing forum topic in the same two steps as the follow-up editor. UserInterFace
 * renders a bound, editable topic form that posts back in DataModify mode. BusinessLogicSave then
 * stores the change and redirects to ShowTopic for the same topic. Header, body and footer are
 * written to Response in that order, and errors surface as a Message lightbox that PageFrameClose
 * renders.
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
	/// ModifyTopic 的摘要说明。
	/// </summary>
	public class ModifyTopic : Template
	{
		private int mTopicID = 0;

		/// <summary>
		/// TopicID is taken from the query string as given, without a default or trimming.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 删除缓存
			RemoveCache();

			// 版面初始化
			PageFrameInitialization();

			// 版面打开
			PageFrameOpen();

			// 主体
			mTopicID = CommonHelper.ReplaceNullInt(GetQueryString("TopicID"));

			// Only DataModify saves; every other mode shows the edit form.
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
		/// TopicModify receives the community attachment path along with the topic ID. Since the
		/// topic ID is already known, the redirect needs no lookup, unlike the follow-up editor.
		/// </summary>
		private void BusinessLogicSave()
		{
			try
			{
				// 数据库中存储本次修改
				PortalComponent.BL.Community.Forum.TopicModify topicModify = new PortalComponent.BL.Community.Forum.TopicModify(UserName, CommunityAttachmentLogicalPath, mTopicID);
				topicModify.Execute();

				// 编辑完成后，回到查看模式
				string url = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowTopic.aspx", ActivePageMenuName, PageModeEnum.View), mTopicID);
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly));

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyTopic_ASPX_SaveErrorTitle", "编辑主题"), ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// All markup is collected in buf and written once at the end, so a failure partway through
		/// writes nothing but the error lightbox.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder buf = new StringBuilder("");
			try
			{
				// 创建UI实例
				TopicUI topicUI = new TopicUI(UserName, BaseUrl, ClientImagesLogicalPath, 0, mTopicID);
				//绑定
				topicUI.DataBind();

				// 提交按钮
				SubmitButton submitButton = new SubmitButton(BaseUrl,
					new string[,]{{"submitTopicModify", CommonHelper.GetResourceString("ModifyTopic_ASPX_SubmitButtonCaption", "编辑")}},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// 页面输出
				string action = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.DataModify), mTopicID);
				// The action targets this page in DataModify mode with the topic ID, keeping the
				// print-friendly flag.
				action = CommonHelper.AttachPrintFriendly2Url(action, this.CurrentBase.PrintFriendly);

				// Multipart encoding allows file fields in the posted form; the action is
				// HTML-escaped for the single-quoted attribute.
				buf.AppendFormat("<form enctype='multipart/form-data' name='formTopicModify' id='formTopicModify' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(action));
				// The topic is rendered in Modify mode after DataBind. Its constructor gets a
				// literal 0 before the topic ID, whereas NewTopic passes only the forum ID and
				// never binds.
				buf.Append(topicUI.Render(PageModeEnum.Modify));
				buf.Append(submitButton.Render());
				buf.Append("</form>\n\n");
				Response.Write(buf.ToString());
				
			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyTopic_ASPX_UserInterfaceErrorTitle", "编辑主题"), ex.Message);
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
		/// The editor settings are applied to PageOpen before it is rendered into the header.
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
			NeedLogin = true;						// 编辑主题(屏蔽标题)
			NeedAdmin = false;
			NeedAdminEditor = false;
		}
		#endregion Web 窗体设计器生成的代码
	}
}
