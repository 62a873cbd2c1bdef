/*
 * Edits an existing forum follow-up in two steps. Without DataModify mode, UserInterFace loads the
 * follow-up into an editable form that posts back to this page in DataModify mode. That request
 * runs BusinessLogicSave, which stores the change, looks up the parent topic and redirects to
 * ShowTopic. PageOpen is set up for the HtmlEdit control before it renders. Any failure is shown
 * as a Message lightbox set on PageClose, which PageFrameClose writes last.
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
	/// ModifyFollowUp 的摘要说明。
	/// </summary>
	public class ModifyFollowUp : Template
	{
		private int mFollowUpID = 0;

		/// <summary>
		/// FollowUpID is read without a default value or trimming, unlike the delete pages.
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
			mFollowUpID = CommonHelper.ReplaceNullInt(GetQueryString("FollowUpID"));

			// DataModify saves; View and any other mode show the edit form.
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
		/// The parent topic ID is looked up after FollowUpModify has run, then used for the
		/// ShowTopic redirect.
		/// </summary>
		private void BusinessLogicSave()
		{
			try
			{
				// 数据库中存储本次修改
				PortalComponent.BL.Community.Forum.FollowUpModify followUpModify = new PortalComponent.BL.Community.Forum.FollowUpModify(UserName, CommunityAttachmentLogicalPath, mFollowUpID);
				followUpModify.Execute();

				// 本次编辑的跟帖的父主题ID
				int topicID = BLHelper.GetTopicIDFromFollowUpID(UserName, mFollowUpID);

				// 编辑完成后，回到查看模式
				string url = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowTopic.aspx", ActivePageMenuName, PageModeEnum.View), topicID);
				// The redirect keeps the print-friendly setting of the current request.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly));

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyFollowUp_ASPX_SaveErrorTitle", "编辑跟帖"), ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// The form is assembled in buf and written only after every part has rendered. An
		/// exception therefore leaves no half-built form, only the error lightbox.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder buf = new StringBuilder("");
			try
			{
				// 创建UI实例
				FollowUpUI followUpUI = new FollowUpUI(UserName, ClientImagesLogicalPath, mFollowUpID);
				//绑定
				followUpUI.DataBind();

				// 提交按钮
				SubmitButton submitButton = new SubmitButton(BaseUrl,
					new string[,]{{"submitFollowUpModify", CommonHelper.GetResourceString("ModifyFollowUp_ASPX_SubmitButtonCaption", "编辑")}},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// 页面输出
				string action = string.Format("{0}&FollowUpID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.DataModify), mFollowUpID);
				// The action posts back here in DataModify mode with the follow-up ID, which
				// routes the submit to BusinessLogicSave.
				action = CommonHelper.AttachPrintFriendly2Url(action, this.CurrentBase.PrintFriendly);

				// multipart/form-data lets the form carry file uploads. The action is HTML-escaped
				// because it sits in a single-quoted attribute and contains & separators.
				buf.AppendFormat("<form enctype='multipart/form-data' name='formFollowUpModify' id='formFollowUpModify' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(action));
				// The follow-up is rendered in Modify mode after DataBind has been called on it.
				buf.Append(followUpUI.Render(PageModeEnum.Modify));
				buf.Append(submitButton.Render());
				buf.Append("</form>\n\n");
				Response.Write(buf.ToString());

			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ModifyFollowUp_ASPX_UserInterfaceErrorTitle", "编辑跟帖"), ex.Message);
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
		/// HtmlEdit and Convert_urls have to be set before PageOpen.Render, since only the rendered
		/// header reflects them.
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
			NeedLogin = true;						// 编辑跟帖(屏蔽标题)
			NeedAdmin = false;
			NeedAdminEditor = false;
		}
		#endregion Web 窗体设计器生成的代码
	}
}
