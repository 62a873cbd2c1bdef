/*
 * Shows the profile of the user named by the Name query-string value to a logged-in visitor.
 * Page_Load writes the header, reads the name, renders UserProfileShow with the viewer's identity
 * and the page address, and writes the footer; a failure while rendering is turned into an error
 * lightbox in PageClose, which appears because the footer is written after it.
 */
using System;
using PortalComponent;
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using Portal.Module;
using Portal.Community;
using PortalComponent.UI;
using PortalComponent.BL.Community.Forum;
using PortalComponent.UI.Community.Forum;
using PortalComponent.UI.Page;

namespace Portal.Community.Forum
{
	/// <summary>
	/// 显示用户资料
	/// URL:/Community/Forum/ShowUserProfile.aspx  -->  设计 显示用户资料(主讲人Web界面)
	/// </summary>
	public class ShowUserProfile :Template
	{
		#region 成员变量  

		/// <summary>
		///	Name
		/// </summary>
		private string mName = "";

		#endregion		   

		#region 事件句柄

		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{		
			//没有使用Caching，用于强制刷新当前页
			RemoveCache();

			//页面框架初始化.
			PageFrameInitialization();
			
			//页面框架开始
			PageFrameOpen();

			// The Name value goes through ReplaceNullString before it reaches UserProfileShow; no
			// further checking is done here.
			mName = CommonHelper.ReplaceNullString(GetQueryString("Name"));
		
			//用户界面.
			UserInterFace();

			//页面框架结束
			PageFrameClose();
		}
				
		/// <summary>
		/// 用户界面.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				StringBuilder sb = new StringBuilder("");

				//UserProfileShow
				UserProfileShow UI1 = new UserProfileShow(
					base.UserName,
					base.BaseUrl,
					base.ThisContextPage,
					base.ClientImagesLogicalPath,
					this.mName);		


				// The profile markup is built fully before anything is written, so an exception
				// leaves no partial profile in the response.
				sb.Append(UI1.Render());
                			
				Response.Write(sb.ToString());
			}
			catch (Exception e)
			{
				// The error title comes from the resource string, falling back to the Chinese
				// text, and the exception message forms the body.
				ErrorReport UI = new ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,					
					CommonHelper.GetResourceString("ShowUserProfile_ASPX_UserInterFace_ErrorTitle","用户资料"),
					e.Message);
				PageClose.LightboxMessage = UI.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}			
		}

		#endregion

		#region 页面框架整体结构

		/// <summary>
		/// 页面框架初始化.
		/// </summary>
		private void PageFrameInitialization()
		{
			//客户端脚本.
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "Lightbox.js"));
		}
		
		/// <summary>
		/// 页面框架开始.
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(this.PageOpen.Render());
		}

		/// <summary>
		/// 页面框架结束.
		/// </summary>
		private void PageFrameClose()
		{					
			//页面框架结束.
			Response.Write(this.PageClose.Render());
		}

		#endregion
		
		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
		/// <param name="e">
		/// 一个包含事件数据的 System.EventArgs。
		/// </param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent precedes base.OnInit, so NeedLogin is already true when the base
			// init runs.
			base.OnInit(e);
		}						

		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.NeedLogin=true;
			this.NeedAdmin=false;
			this.NeedAdminEditor=false;			
		}

		#endregion
	}
}
