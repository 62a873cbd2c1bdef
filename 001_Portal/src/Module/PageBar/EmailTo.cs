/*
 * Lets a logged-in user email the address of a page to someone, in two steps. Outside SendMail
 * mode the page renders a form carrying the page URL; posting it in SendMail mode runs PortalMail
 * and reports the outcome. Both outcomes, and any failure building the form, are shown as a
 * lightbox set on PageClose, so PageFrameClose must run after the chosen branch. The page derives
 * from the module Template, whose Current is a Portal.Module.Current.
 */
using System;
using PortalComponent;

namespace Portal.Module.PageBar
{
	/// <summary>
	/// EmailTo 的摘要说明。
	/// </summary>
	public class EmailTo : Portal.Module.Template
	{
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

			//分界.
			switch(this.Current.PageMode)
			{
				case PageModeEnum.SendMail :					
					//0.发送邮件.
					BusinessLogicSendMail();
					break;
				case PageModeEnum.InnerUse_ModuleShow :
				default:
					//1.邮件发送界面.
					UserInterFace();
					break;
			}

			//页面框架结束
			PageFrameClose();
		}

		/// <summary>
		/// 过程:发送邮件.
		/// </summary>
		private void BusinessLogicSendMail()
		{
			try
			{
				// PortalMail is built with no arguments; nothing from this page is handed to it
				// directly.
				PortalComponent.BL.PortalMail UIemail = new PortalComponent.BL.PortalMail();
				UIemail.Execute();
			
				//本窗口传送成功.
				PortalComponent.UI.SuccessReport UIsuccess = new PortalComponent.UI.SuccessReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailTo",
					        "发送给朋友"),
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailToSuccessMessage",
							"顺利完成。"));						
				PageClose.LightboxMessage = UIsuccess.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Success;

			}
			catch (Exception e)
			{
				//本窗口传送失败.
				PortalComponent.UI.ErrorReport UIerror = new PortalComponent.UI.ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,					
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailTo",
					"发送给朋友"),
					string.Format("{0}<br /><br />{1}",
									CommonHelper.GetResourceString("PageClose_CS_Render_EmailToErrorMessage",
										"传送失败。"),
									e.Message));
				// The failure text joins the localised failure message and the exception message
				// with two line breaks.
				PageClose.LightboxMessage = UIerror.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// 把设计状态下的格式,在执行状态下显示.
		/// </summary>
		/// <returns></returns>
		private void UserInterFace()
		{
			try
			{
				System.Text.StringBuilder sb=new System.Text.StringBuilder("");

				//需要传送的URL.
				string url = string.Format("http://{0}{1}", 
					System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),
					CommonHelper.RedirectBack());

				//PortalMail
				PortalComponent.UI.Module.PageBar.EmailToUI UI1 = new
					PortalComponent.UI.Module.PageBar.EmailToUI(
					base.BaseUrl, 
					this.ClientImagesLogicalPath, 
					base.UserName,
					url);
				
				//发送的表单
				PortalComponent.UI.SubmitButton UI2 = new PortalComponent.UI.SubmitButton(
					base.BaseUrl,
					new String[,]{ {"submitMailTo", CommonHelper.GetResourceString("PageClose_CS_Render_EmailToButton","发送")} },
					"width='100%' border='0' cellspacing='0' cellpadding='0'");
                            
				//tellafriend.jsp的目的页
				string strPostUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(base.ThisContextPage, PageModeEnum.SendMail));
				// The form posts back to this page in SendMail mode, keeping the print-friendly
				// setting.
				strPostUrl = CommonHelper.AttachPrintFriendly2Url(strPostUrl,this.Current.PrintFriendly);		

				// The waiting text is stored in PageClose with the Message type while the
				// server-side LightboxOn flag stays unset in this path; the form's onsubmit calls
				// the client-side LightboxOn function from Lightbox.js when the form is sent.
				string strOnSubmitScript="javascript:return LightboxOn(false);";
				PageClose.LightboxMessage=CommonHelper.GetResourceString("EmailTo_ASPX_PageFrameOpen_WaitMessage","邮件发送可能需要很长时间的运行，请耐心等待...");
				PageClose.LightboxType=LightboxTypeEnum.Message;
				sb.AppendFormat("<form name='formEmailTo' id='formEmailTo' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(strPostUrl),strOnSubmitScript);
				sb.Append(UI1.Render());
				sb.Append(UI2.Render());
				sb.Append("</form>\n\n");

				//输出用户界面.
				Response.Write(sb.ToString());
			}
			catch (Exception e)
			{
				PortalComponent.UI.ErrorReport UI = new PortalComponent.UI.ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailTo",
					"发送给朋友"),
					e.Message);
				// An error report replaces any waiting text already stored and switches the
				// lightbox on.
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
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}
		
		/// <summary>
		/// 页面框架开始.
		/// </summary>
		private void PageFrameOpen()
		{	
			//允许HTML编辑.
			PageOpen.HtmlEdit = 1;
			//允许转化绝对URL.
			PageOpen.Convert_urls = false;
			// Convert_urls is false here, unlike ShowTopic; both settings are applied before
			// PageOpen renders.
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
			base.OnInit(e);
		}						

		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			//登入设置.
			this.NeedLogin=true;
			this.NeedAdmin=false;
			this.NeedAdminEditor=false;			
		}

		#endregion
	}
}
