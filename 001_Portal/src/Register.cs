/*
 * Handles new-user registration inside the same open and close frame as the other pages. LoginSave
 * mode saves the posted registration through RegisterSave and reports success or the error in a
 * lightbox. Every other mode shows the registration form, or a notice when the RegisterEntryHidden
 * option is not 'false'. The form posts back to this page in LoginSave mode, which closes the
 * loop.
 */
using System;
using System.Text;
using System.Threading;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal
{
	public class Register : TemplateBase
	{
		/// <summary>
		/// Any PageMode other than LoginSave shows the form.
		/// </summary>
		private void Page_Load(Object sender, EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();
			PageFrameOpen();

			switch (CurrentBase.PageMode)
			{
					// LoginSave
				case PageModeEnum.LoginSave:
					BusinessLogicLoginSave();
					break;

					// UserInterFace
				default:
					UserInterFace();
					break;
			}
			PageFrameClose();
		}

		#region Business Logic Layer

		// Save
		private void BusinessLogicLoginSave()
		{
			try
			{
				// RegisterSave takes the portrait path and the current UserName; any exception
				// from the save becomes an error lightbox carrying its message.
				RegisterSave iRegisterSave = new RegisterSave(UserAccountPortraitLogicalPath, UserName);
				iRegisterSave.Execute();

				// Login link for the success box: the culture name and the menu name are
				// URL-encoded into the query, and PageMode=UI is passed as the login page's mode.
				string iLinkUrl = string.Format("Login.aspx?Culture={0}&ActivePageMenuName={1}&PageMode=UI", Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), Server.UrlEncode(ActivePageMenuName));
				string iButtonCaption = CommonHelper.GetResourceString("Register_ASPX_SaveLoginCaption", "现在登陆");
				SuccessReport iSuccessReport = new SuccessReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Register_ASPX_SaveTitle", "用户注册成功"), CommonHelper.GetResourceString("Register_ASPX_SaveMessage", "谢谢您！<br /><br />您已经成功注册为我们的公共社区用户，请使用您刚刚注册的用户名和密码登录社区。在本社区，您可以获得及时的技术帮助，可以同别的用户进行交流，可以对我们的产品提供反馈意见，我们欢迎并期待您的参与。<br /><br />"), iButtonCaption, iLinkUrl);
				PageClose.LightboxMessage = iSuccessReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Done;
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Register_ASPX_SaveErrorTitle", "用户注册"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		// UserInterFace
		private void UserInterFace()
		{
			StringBuilder iLightboxMessage = new StringBuilder("");
			try
			{
				// The form appears only when the option, trimmed and lower-cased, equals 'false'.
				// So ' False ' shows it, while any other text, including empty, shows the disabled
				// notice. A null option would make Trim throw into the catch below.
				if (CommonHelper.GetOption("RegisterEntryHidden").Trim().ToLower() == "false")
				{
					RegisterUI iRegisterUI = new RegisterUI(UserName, BaseUrl, ClientImagesLogicalPath);
					iRegisterUI.UserAccountPortraitLogicalPath = UserAccountPortraitLogicalPath;
					// Posts back in LoginSave mode using multipart/form-data encoding, which lets
					// a form carry file inputs. The onsubmit returns RegisterInputValidate's
					// result, so a false result stops the post.
					string iFormAction = string.Format("{0}", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.LoginSave));
					SubmitButton iSubmitButton = new SubmitButton(BaseUrl, new string[,] { { "submitRegister", CommonHelper.GetResourceString("Register_ASPX_UserInterfaceSubmit", "注册") } }, "width='100%' border='0' cellspacing='0' cellpadding='8'");

					// iFormOnSubmit
					string iFormOnSubmit = "javascript:return RegisterInputValidate();";

					// iLightboxMessage
					iLightboxMessage.AppendFormat("<form enctype='multipart/form-data' name='formRegister' id='formRegister' method='post' action='{0}' onsubmit='{1}'>\n", @CommonHelper.HtmlEscape(iFormAction), iFormOnSubmit);
					iLightboxMessage.Append(iRegisterUI.Render());
					iLightboxMessage.Append(iSubmitButton.Render());
					iLightboxMessage.Append("</form>\n\n");
					// Unlike Login, this form is written straight into the page body rather than
					// into a lightbox.
					Response.Write(iLightboxMessage.ToString());
				}
				else
				{
					PageClose.LightboxMessage = CommonHelper.GetResourceString("Register_ASPX_UserInterfaceRegisterDisabled", "注册功能已被关闭");
					PageClose.LightboxOn = true;
					PageClose.LightboxType = LightboxTypeEnum.Competent;
				}
			}
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Register_ASPX_UserInterfaceErrorTitle", "用户注册"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		#endregion

		#region Page Frame

		/// <summary>
		/// Registered before PageFrameOpen renders PageOpen; RegisterInputValidate.js is listed
		/// alongside the form whose onsubmit calls RegisterInputValidate.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "RegisterInputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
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

		#endregion

		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Registration opens without any login, admin or editor requirement.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin = false;
			NeedAdmin = false;
			NeedAdminEditor = false;
		}

		#endregion
	}
}
