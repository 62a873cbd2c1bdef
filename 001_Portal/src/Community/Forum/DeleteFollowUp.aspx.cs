/*
 * Deletes one forum follow-up over two requests. Page_Load reads FollowUpID from the query string
 * and branches on the page mode. In DataSave mode it deletes the follow-up and redirects to the
 * parent topic; any other mode shows a confirmation lightbox. The body methods do not write
 * markup. They set lightbox fields on PageClose, which PageFrameClose renders last, so the body
 * has to run between PageFrameOpen and PageFrameClose. Failures in either branch become an error
 * lightbox instead of an exception.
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
	using PortalComponent.BL;

	/// <summary>
	/// DeleteFollowUp 的摘要说明。
	/// </summary>
	public class DeleteFollowUp : Template
	{
		// business logic
		private int mFollowUpID = 0;

		/// <summary>
		/// Each step writes straight to Response, so the call order here is the order of the page's
		/// output: header, body, footer.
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
			mFollowUpID = CommonHelper.ReplaceNullInt(GetQueryString("FollowUpID", "0").Trim());

			// Only DataSave deletes. DataConfirm, DataDelete and every other mode fall through to
			// the confirmation, so a request without the save mode never deletes anything.
			switch (Current.PageMode)
			{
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
		private void BusinessLogicDelete()
		{
			// The parent topic ID is looked up before the delete, while the follow-up still
			// exists, because the redirect after the delete needs it.
			try
			{
				// 此跟帖所属于的主题ID
				int topicID = UIHelper.GetTopicIDFromFollowUpID(UserName, mFollowUpID);

				//数据库中删除跟帖
				PortalComponent.BL.Community.Forum.FollowUpDelete followUpDelete = new PortalComponent.BL.Community.Forum.FollowUpDelete(UserName, mFollowUpID);
				followUpDelete.Execute();

				// 跳转回显示指定主题
				string url = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowTopic.aspx", ActivePageMenuName, PageModeEnum.View), topicID);
				// With endResponse true, the request ends by raising ThreadAbortException. The
				// empty catch below keeps that from being shown as an error, and the rest of
				// Page_Load does not run.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(url, this.CurrentBase.PrintFriendly), true);
			}
			catch (System.Threading.ThreadAbortException)
			{}
			catch (Exception ex)
			{
				// The back link steps two entries back in browser history. The confirmation error
				// below gets a back label but no back link.
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteFollowUp_ASPX_BusinessLogicDelete_ErrorTitle", "删除跟帖"), ex.Message, CommonHelper.GetResourceString("DeleteFollowUp_ASPX_BusinessLogicDelete_ErrorAction", "返回"), "javascript:history.go(-2);");
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}

		private void BusinessLogicConfirm()
		{
			try
			{
				// The confirmation is built for ThisContextPage and appears as a Confirm-type
				// lightbox once PageFrameClose renders PageClose.
				PortalComponent.BL.Community.Forum.FollowUpDeleteConfirm followUpDeleteConfirm = new PortalComponent.BL.Community.Forum.FollowUpDeleteConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, mFollowUpID);
				PageClose.LightboxMessage = followUpDeleteConfirm.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Confirm;
			}
			catch (Exception ex)
			{
				ErrorReport er = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteFollowUp_ASPX_BusinessLogicConfirm_ErrorTitle", "跟帖删除确认"), ex.Message, CommonHelper.GetResourceString("DeleteFollowUp_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Message;
			}
		}
		#endregion 业务逻辑

		#region 版面
		/// <summary>
		/// Scripts must be added before PageFrameOpen, because PageOpen.Render is what writes them
		/// into the header.
		/// </summary>
		private void PageFrameInitialization()
		{
			// 版面级JavaScript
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
