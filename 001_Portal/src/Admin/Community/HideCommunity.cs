/*
 * Hides one community or forum item named by the query string, then redirects away. Page_Load
 * reads the directory, item id and tree flag, and Community_Hide runs CommunityHide. The redirect
 * goes back to the tree origin or to the active page menu. A failure is shown as an error lightbox
 * inside the page frame.
 */
using System;
using System.Web;
using PortalComponent;
using PortalComponent.BL.Admin.Community;
using PortalComponent.UI;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Community
{
	/// <summary>
	/// HideCommunity 的摘要说明。
	/// </summary>
	public class HideCommunity : Template
	{
		#region "Private Member Variables Declare"
		
		/// <summary>
		/// Filled only from the query string in Page_Load. A missing CommunityItem becomes 0.
		/// </summary>
		private CommunityDirectoryEnum   mCommunityDirectory = CommunityDirectoryEnum.Community;
		private int                      mCommunityItem      = 0;
		private bool                     mFromTree           = false;
		
		#endregion
		
		#region "Page_Load"
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();
			// Enum.Parse is case-sensitive and outside the try block, so an unknown directory name
			// throws from Page_Load.
			mCommunityDirectory = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), GetQueryString("CommunityDirectory", "Community"));
			mCommunityItem      = CommonHelper.ReplaceNullInt(GetQueryString("CommunityItem", "0"));
			mFromTree           = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));
			Community_Hide(mCommunityDirectory, mCommunityItem);
			PageFrameClose();
		}

		#endregion

		#region "自订功能函数区：Community_Hide"
		
		private void Community_Hide(CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			try
			{
				// The hide is executed first, and the redirect is issued only if it completes. An
				// exception skips the redirect and reaches the error handler.
				CommunityHide oCommunityHide = new CommunityHide(UserName, pCommunityDirectory, pCommunityItem);
				oCommunityHide.Execute();
				// FromTree picks CommonHelper.RedirectBack(); otherwise the user returns to the
				// active page menu's URL.
				if (mFromTree)
					HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(CommonHelper.RedirectBack(), CurrentBase.PrintFriendly), true);
				else
					HttpContext.Current.Response.Redirect(CommonHelper.AttachPrintFriendly2Url(Menu.ActivePageMenu.Url, CurrentBase.PrintFriendly), true);
			}
			catch (System.Threading.ThreadAbortException)
			{
				//Do nothing
			}
			catch (Exception ex)
			{
				// Reports the error in a lightbox whose action goes back one history entry.
				ErrorReport oErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("HideCommunity_ASPX_CommunityHide_ErrorTitle", "隐藏社区"),
					ex.Message,
					CommonHelper.GetResourceString("HideCommunity_ASPX_CommunityHide_ErrorAction", "返回"),
					"javascript:history.go(-1);");
				PageClose.LightboxMessage = oErrorReport.Render();
				PageClose.LightboxOn      = true;
				PageClose.LightboxType    = LightboxTypeEnum.MessageOrigin;
			}
		}
		
		#endregion
		
		#region "自订功能函数区：PageFrameInitialization PageFrameOpen PageFrameClose"
		
		private void PageFrameInitialization()
		{
			// Lightbox.js is registered because errors are shown through PageClose's lightbox.
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}
		
		private void PageFrameOpen()
		{
			HttpContext.Current.Response.Write(PageOpen.Render());
		}
		
		private void PageFrameClose()
		{
			HttpContext.Current.Response.Write(PageClose.Render());
		}
		
		#endregion
		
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
			NeedLogin      = true;
			NeedAdmin      = true;
			NeedAdminEditor= false;
		}
		#endregion
	}
}
