/*
 * Deletes a forum topic over two requests, in the same way as the follow-up delete page. TopicID
 * comes from the query string. In DataSave mode the page deletes the topic and redirects to
 * ShowTopic for that same topic; any other mode renders a confirmation lightbox. Lightbox fields
 * are set on PageClose during the body and written out by PageFrameClose, so the body has to run
 * before that call.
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

	/// <summary>
	/// DeleteTopic 的摘要说明。
	/// </summary>
	public class DeleteTopic : Template
	{
		/// <summary>
		/// 要删除的主题ID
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

			//用户点击“确定”
			switch (this.Current.PageMode)
			{
				// The delete happens only in DataSave mode; the two named modes and the default
				// branch all lead to the confirmation.
				case PageModeEnum.DataSave:
					BusinessLogicDelete();
					break;

				case PageModeEnum.DataConfirm:
				case PageModeEnum.DataDelete:
				default:
					BusinessLogicConfirm();
					break;
			}

			// 版面关闭
			PageFrameClose();
		}

		#region 业务逻辑
		/// <summary>
		/// No lookup is needed before deleting: the redirect reuses mTopicID, so the browser
		/// returns to ShowTopic for the topic just deleted.
		/// </summary>
		private void BusinessLogicDelete()
		{
			try
			{
				// 数据库中删除主题，此时主题处于删除状态
				PortalComponent.BL.Community.Forum.TopicDelete topicDelete = new PortalComponent.BL.Community.Forum.TopicDelete(UserName, ThisContextPage, mTopicID);
				// Unlike the follow-up delete, TopicDelete is also given ThisContextPage.
				topicDelete.Execute();

				// 跳转回显示指定主题
				string url = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowTopic.aspx", ActivePageMenuName, PageModeEnum.View), mTopicID.ToString());
				// Ending the response raises ThreadAbortException, which the empty catch takes so
				// the redirect is not reported through the generic handler.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly), true);
			}
			catch (System.Threading.ThreadAbortException)
			{}
			catch (Exception ex)
			{
				// The back link goes two history entries back, as on the follow-up delete page.
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteTopic_ASPX_BusinessLogicDelete_ErrorTitle", "删除主题"), ex.Message, CommonHelper.GetResourceString("DeleteTopic_ASPX_BusinessLogicDelete_ErrorAction", "返回"), "javascript:history.go(-2);");
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		private void BusinessLogicConfirm()
		{
			try
			{
				// If building the confirmation throws, a Message lightbox replaces the Confirm
				// one, with a back label but no back link.
				PortalComponent.BL.Community.Forum.TopicDeleteConfirm topicDeleteConfirm = new PortalComponent.BL.Community.Forum.TopicDeleteConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, mTopicID);
				PageClose.LightboxMessage = topicDeleteConfirm.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Confirm;
			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteTopic_ASPX_BusinessLogicConfirm_ErrorTitle", "主题删除确认"), ex.Message, CommonHelper.GetResourceString("DeleteTopic_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}
		#endregion 业务逻辑

		#region 版面
		/// <summary>
		/// Registered scripts only reach the page if they are added before PageFrameOpen renders
		/// PageOpen.
		/// </summary>
		private void PageFrameInitialization()
		{
			// 版面级 JavaScript
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "BufDeleteItems.js"));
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
		/// Page_Load is attached and NeedLogin is set to true before base.OnInit is called.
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
