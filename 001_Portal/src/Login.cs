/*
 * Handles sign-in, sign-out and password flows for the portal by dispatching on
 * CurrentBase.PageMode inside a fixed frame: PageFrameOpen writes the page head, one handler runs,
 * and PageFrameClose writes the tail. Most handlers report through PageClose.LightboxMessage,
 * LightboxOn and LightboxType, which show up only because PageFrameClose renders PageClose after
 * them. The form-building handlers post back to this same page with a new PageMode, pairing each
 * display mode with a save mode: LoginUI with LoginAuthentication, ForgetPasswordUI with
 * EmailPasswordSave, ChangePasswordUI with UserPasswordSave. The RedirectBack query value is
 * captured once and shared by the login form and the authentication redirect.
 */
using System;
using System.Web;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.Resources;
using System.Web.Security;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal
{
	public class Login : TemplateBase
	{
		/// <summary>
		/// Trimmed RedirectBack query value, or empty when none is given. It is set in Page_Load
		/// before any handler runs, then reused by the authentication redirect and sent again,
		/// URL-encoded, in the login form's action so that it survives the post.
		/// </summary>
		private string mStringRedirectBack = "";

		/// <summary>
		/// RemoveCache runs first, then the frame is opened, a single branch is chosen by PageMode,
		/// and the frame is closed. The LoginUI/UserInterFace branch and the final else both call
		/// UserInterFace, so any mode not listed shows the login form.
		/// </summary>
		private void Page_Load(Object sender, EventArgs e)
		{
			RemoveCache();

			// UsersLogout - Constrain Current User before Page Control
			if (CurrentBase.PageMode == PageModeEnum.UsersLogout)
			{
				// The user fields on Menu are blanked here, ahead of PageFrameOpen, so they are
				// already empty when the opening frame is written; the ticket itself is cleared
				// later in BusinessLogicLogout.
				Menu.UserName = "";
				Menu.UserRoles = null;
				Menu.UserAdmin = 0;
				Menu.UserAdminEditor = 0;
			}

			PageFrameInitialization();
			PageFrameOpen();

			// Read after the frame is open but before dispatch; because of Trim, a value of only
			// spaces counts as no target.
			mStringRedirectBack = GetQueryString("RedirectBack").Trim();

			// LoginAuthentication
			if (CurrentBase.PageMode == PageModeEnum.LoginAuthentication)
				BusinessLogicLoginAuthentication();

				// LoginWelcomeMenu
			else if (CurrentBase.PageMode == PageModeEnum.LoginWelcomeMenu)
				BusinessLogicLoginWelcomeMenu();

				// UserRoleUnmatch
			else if (CurrentBase.PageMode == PageModeEnum.UserRoleUnmatch)
				BusinessLogicUserRoleUnmatch();

				// UsersLogout
			else if (CurrentBase.PageMode == PageModeEnum.UsersLogout)
				BusinessLogicLogout();

				// EmailPasswordSave
			else if (CurrentBase.PageMode == PageModeEnum.EmailPasswordSave)
				BusinessLogicForgetPassword();

				// UserPasswordSave
			else if (CurrentBase.PageMode == PageModeEnum.UserPasswordSave)
				BusinessLogicChangePassword();

				// ForgetPasswordUI
			else if (CurrentBase.PageMode == PageModeEnum.ForgetPasswordUI)
				ForgetPasswordUI();

				// ChangePasswordUI
			else if (CurrentBase.PageMode == PageModeEnum.ChangePasswordUI)
				ChangePasswordUI();

				// LoginUI / UserInterFace
			else if (CurrentBase.PageMode == PageModeEnum.UserInterFace || CurrentBase.PageMode == PageModeEnum.LoginUI)
				UserInterFace();

				// Others / UserInterFace
			else
				UserInterFace();
			PageFrameClose();
		}

		#region Business Logic Layer

		/// <summary>
		/// Loads the user named by UserName, then issues a forms ticket: version 1, issued now,
		/// persistent, expiring after the CookieExpireInMinute option or 480 minutes when that
		/// option gives no value. The user data packs five values joined by '|' in a fixed order:
		/// connection string, roles, admin flag, editor flag and moderated forums. With UserAdmin 1
		/// and UserAdminEditor 0 the middle reads '|1|0|'. Success ends in a redirect, either back
		/// to an accepted local address or to this page in LoginWelcomeMenu mode.
		/// </summary>
		private void BusinessLogicLoginAuthentication()
		{
			// Response.Redirect with true ends the request by throwing ThreadAbortException; the
			// empty catch for it keeps a successful redirect from being reported as a login error.
			try
			{
				PortalUser iPortalUser = new PortalUser(UserName);
				iPortalUser.Execute();

				string iUserData = string.Format
					("{0}|{1}|{2}|{3}|{4}"
					, iPortalUser.ConnectionString
					, iPortalUser.UserRoles
					, iPortalUser.UserAdmin
					, iPortalUser.UserAdminEditor
					, iPortalUser.ModeratorForums
					);

				AuthenticationTicket = new FormsAuthenticationTicket
					(1
					, iPortalUser.UserName
					, DateTime.Now
					, DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CookieExpireInMinute"), 480))
					, true
					, iUserData
					);

				// The RedirectBack target is used only when it is non-empty and accepted by
				// IsLocalRedirectUrl; anything else falls through to the welcome menu.
				if (mStringRedirectBack.Length > 0 && IsLocalRedirectUrl(mStringRedirectBack))
					Response.Redirect(mStringRedirectBack, true);
				else
				{
					string iUrl = CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.LoginWelcomeMenu);
					Response.Redirect(iUrl, true);
				}
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				// Any other failure, whether from loading the user or from building the ticket, is
				// shown as an error lightbox with the exception text and a prompt to log in again.
				// No redirect happens, so the close frame still renders.
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Login_ASPX_LoginAuthentication", "用户登录验证"), e.Message, CommonHelper.GetResourceString("Login_ASPX_LoginAuthenticationMessage", "请重新登录"));
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// Accepts a redirect target only if it stays on this site. A control character such as a
		/// tab or newline rejects it, as does text that Uri cannot parse. Relative text, and
		/// anything starting with '/' even if parsed as absolute, passes unless it begins with
		/// '//', '/\' or '\', which browsers can read as another host. An absolute address must be
		/// http or https and have the request's host, compared case-insensitively. So
		/// '/Forum.aspx?id=3' passes, '//host/x' fails, and ftp on the same host fails.
		/// </summary>
		private bool IsLocalRedirectUrl(string pUrl)
		{
			foreach (char iChar in pUrl)
			{
				if (char.IsControl(iChar))
					return false;
			}
			Uri iUri;
			if (!Uri.TryCreate(pUrl, UriKind.RelativeOrAbsolute, out iUri))
				return false;
			if (!iUri.IsAbsoluteUri || pUrl.StartsWith("/"))
				return !pUrl.StartsWith("//") && !pUrl.StartsWith("/\\") && !pUrl.StartsWith("\\");
			return (iUri.Scheme == Uri.UriSchemeHttp || iUri.Scheme == Uri.UriSchemeHttps)
				&& string.Equals(iUri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Writes the rendered welcome menu straight into the response between the open and close
		/// frames, with no lightbox.
		/// </summary>
		private void BusinessLogicLoginWelcomeMenu()
		{
			Response.Write(Menu.RenderLoginWelcomeMenu());
		}

		/// <summary>
		/// Reports that the requested module's role, UserRole, lies outside the user's roles,
		/// UserRoles; both are placed in the message. The lightbox link steps one page back in the
		/// browser history.
		/// </summary>
		private void BusinessLogicUserRoleUnmatch()
		{
			Exclaim iExclaim = new Exclaim(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Login_ASPX_UserRoleUnmatch", "角色不匹配"), string.Format("{0} {1} {2} {3}", CommonHelper.GetResourceString("Login_ASPX_UserRoleUnmatchMessage1", "当前模块"), UserRole, CommonHelper.GetResourceString("Login_ASPX_UserRoleUnmatchMessage2", "不在你的角色范围之内<br /><br />您的角色范围为"), UserRoles), "javascript:history.go(-1);");
			PageClose.LightboxMessage = iExclaim.Render();
			PageClose.LightboxOn = true;
			PageClose.LightboxType = LightboxTypeEnum.Competent;
		}

		/// <summary>
		/// Clears the ticket and stores the RedirectBack value in the RedirectBackPageBeforeLogin
		/// cookie, using the same option and 480-minute fallback as the login ticket. The lightbox
		/// then offers a link to this page in UserInterFace mode to log in again, and a link that
		/// only calls LightboxOff.
		/// </summary>
		private void BusinessLogicLogout()
		{
			AuthenticationTicket = null;

			HttpCookie iHttpCookie = new HttpCookie("RedirectBackPageBeforeLogin", CommonHelper.RedirectBack());
			iHttpCookie.Expires = DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CookieExpireInMinute"), 480));
			Response.Cookies.Add(iHttpCookie);

			string iUrl = CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UserInterFace);
			PageClose.LightboxMessage = string.Format("{0}<br/><br/><a href='{1}' style='margin-right:20px;'>{2}</a><a href='javascript:LightboxOff();'>{3}</a>", CommonHelper.GetResourceString("Login_ASPX_LoginPromptLogout", "您已经登出系统"), iUrl, CommonHelper.GetResourceString("Login_ASPX_LogoutReLoginCation", "重新登陆"), CommonHelper.GetResourceString("Login_ASPX_LogoutClose", "关闭该窗口"));
			PageClose.LightboxOn = true;
			PageClose.LightboxType = LightboxTypeEnum.Login;
		}

		/// <summary>
		/// Shows the login form. The ticket is cleared first, so arriving here signs the visitor
		/// out, and the return-page cookie is refreshed with the ticket's expiry rule.
		/// </summary>
		private void UserInterFace()
		{
			AuthenticationTicket = null;
			// If the previous page was itself a logout request, the existing cookie value is kept,
			// so the return target never becomes the logout page. A missing request cookie gives
			// an empty value.
			if (Regex.IsMatch(CommonHelper.RedirectBack().Trim().ToLower(), @"login\.aspx[\s\S]+\&PageMode\=Logout", RegexOptions.IgnoreCase))
			{
				HttpCookie iHttpCookie = new HttpCookie("RedirectBackPageBeforeLogin", HttpContext.Current.Request.Cookies["RedirectBackPageBeforeLogin"] != null ? HttpContext.Current.Request.Cookies["RedirectBackPageBeforeLogin"].Value : "");
				iHttpCookie.Expires = DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CookieExpireInMinute"), 480));
				Response.Cookies.Add(iHttpCookie);
			}
			else
			{
				HttpCookie iHttpCookie = new HttpCookie("RedirectBackPageBeforeLogin", CommonHelper.RedirectBack());
				iHttpCookie.Expires = DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CookieExpireInMinute"), 480));
				Response.Cookies.Add(iHttpCookie);
			}
			string iLoginAuthenticationPrompt = CommonHelper.GetResourceString("Login_ASPX_LoginPromptTimeOut", "你还没有登录，或您的进程因长时间闲置而失效，请先登录 ...");
			string iLoginUserDescription = CommonHelper.GetResourceString("Login_ASPX_LoginDescription", "&lt;ul class='Description'&gt;&lt;li&gt;如果您是社区用户，登录后，您可以发帖和跟贴&lt;/li&gt;&lt;li&gt;如果您是版主，登录后可以参与社区管理&lt;/li&gt;&lt;li&gt;如果您是系统管理员，登录后，可以访问管理菜单进行系统管理&lt;/li&gt;&lt;/ul&gt;");
			StringBuilder iLightboxMessage = new StringBuilder("");
			PortalUserUI iPortalUserUI = new PortalUserUI(BaseUrl, ClientImagesLogicalPath, iLoginAuthenticationPrompt, iLoginUserDescription);
			iPortalUserUI.ActivePageMenuName = ActivePageMenuName;

			// The form posts back in LoginAuthentication mode and carries RedirectBack again.
			// URL-encoding keeps it a single parameter, so '/a.aspx?x=1&y=2' travels with its '&'
			// as %26 rather than starting a new y parameter.
			string iFormAction = string.Format("{0}&RedirectBack={1}", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.LoginAuthentication), Server.UrlEncode(mStringRedirectBack));
			SubmitButton iSubmitButton = new SubmitButton(BaseUrl, new string[,] { { "submitLogin", CommonHelper.GetResourceString("Login_ASPX_LoginSubmit", "Login") } }, "border='0' cellspacing='0' cellpadding='0'");
			iSubmitButton.CssClass = "lightboxSubmit";
			string iFormOnSubmit = "";
			// The action is HTML-escaped because it sits inside a single-quoted attribute and
			// holds '&' separators; the onsubmit handler is left empty, so no client-side check
			// runs.
			iLightboxMessage.AppendFormat("<form name='formLogin' id='formLogin' method='post' action='{0}' onsubmit='{1}'>\n", @CommonHelper.HtmlEscape(iFormAction), iFormOnSubmit);
			iLightboxMessage.Append(iPortalUserUI.Render());
			iLightboxMessage.Append(iSubmitButton.Render());
			iLightboxMessage.Append("</form>\n\n");

			PageClose.LightboxMessage = iLightboxMessage.ToString();
			PageClose.LightboxOn = true;
			PageClose.LightboxType = LightboxTypeEnum.Login;
		}

		/// <summary>
		/// Runs the forgotten-password step. A Result of 0 gives a success lightbox and any other
		/// value gives an error lightbox; both show ResultMessage as returned.
		/// </summary>
		private void BusinessLogicForgetPassword()
		{
			try
			{
				PortalPasswordExecute iPortalPasswordExecute = new PortalPasswordExecute();
				iPortalPasswordExecute.Execute(PageModeEnum.ForgetPassword);

				int iResult = iPortalPasswordExecute.Result;
				string iResultMessage = iPortalPasswordExecute.ResultMessage;

				if (iResult == 0)
				{
					SuccessReport iSuccessReport = new SuccessReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码"), iResultMessage);
					PageClose.LightboxMessage = iSuccessReport.Render();
					PageClose.LightboxOn = true;
					PageClose.LightboxType = LightboxTypeEnum.Done;
				}
				else
				{
					ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码"), iResultMessage);
					PageClose.LightboxMessage = iErrorReport.Render();
					PageClose.LightboxOn = true;
					PageClose.LightboxType = LightboxTypeEnum.Error;
				}
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				// Like the other handlers, this one shows only the exception message to the user.
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// Builds the forgotten-password form, which posts to EmailPasswordSave mode; Page_Load
		/// routes that mode to BusinessLogicForgetPassword. Failures while rendering become an
		/// error lightbox.
		/// </summary>
		private void ForgetPasswordUI()
		{
			try
			{
				StringBuilder iLightboxMessage = new StringBuilder("");
				PortalPasswordUI iPortalPasswordUI = new PortalPasswordUI(BaseUrl, ClientImagesLogicalPath);

				string iFormAction = string.Format("{0}", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.EmailPasswordSave));
				SubmitButton iSubmitButton = new SubmitButton(BaseUrl, new string[,] { { "submitForgetPassword", CommonHelper.GetResourceString("Login_ASPX_ForgetPasswordSubmit", "找回密码") } }, "border='0' cellspacing='0' cellpadding='0'");
				iSubmitButton.CssClass = "lightboxSubmit";
				string iFormOnSubmit = "";
				iLightboxMessage.AppendFormat("<form name='formForgetPassword' id='formForgetPassword' method='post' action='{0}' onsubmit='{1}'>\n", @CommonHelper.HtmlEscape(iFormAction), iFormOnSubmit);
				iLightboxMessage.Append(iPortalPasswordUI.Render(PageModeEnum.ForgetPasswordUI));
				iLightboxMessage.Append(iSubmitButton.Render());
				iLightboxMessage.Append("</form>\n\n");

				PageClose.LightboxMessage = iLightboxMessage.ToString();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Login;
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// Follows the same pattern as BusinessLogicForgetPassword with ChangePassword mode. The
		/// success report also links to Login.aspx in UserInterFace mode with the active menu, for
		/// signing in with the new password.
		/// </summary>
		private void BusinessLogicChangePassword()
		{
			try
			{
				PortalPasswordExecute iPortalPasswordExecute = new PortalPasswordExecute();
				iPortalPasswordExecute.Execute(PageModeEnum.ChangePassword);

				int iResult = iPortalPasswordExecute.Result;
				string iResultMessage = iPortalPasswordExecute.ResultMessage;

				if (iResult == 0)
				{
					SuccessReport iSuccessReport = new SuccessReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"), iResultMessage, CommonHelper.GetResourceString("Login_ASPX_ReLogin", "以新密码登录"), CommonHelper.AttachMenuContextPageMode2Url("Login.aspx", ActivePageMenuName, PageModeEnum.UserInterFace));
					PageClose.LightboxMessage = iSuccessReport.Render();
					PageClose.LightboxOn = true;
					PageClose.LightboxType = LightboxTypeEnum.Done;
				}
				else
				{
					ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"), iResultMessage);
					PageClose.LightboxMessage = iErrorReport.Render();
					PageClose.LightboxOn = true;
					PageClose.LightboxType = LightboxTypeEnum.Error;
				}
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// Builds the change-password form, which posts to UserPasswordSave mode; Page_Load routes
		/// that mode to BusinessLogicChangePassword.
		/// </summary>
		private void ChangePasswordUI()
		{
			try
			{
				StringBuilder iLightboxMessage = new StringBuilder("");
				PortalPasswordUI iPortalPasswordUI = new PortalPasswordUI(BaseUrl, ClientImagesLogicalPath);

				string iFormAction = string.Format("{0}", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UserPasswordSave));
				SubmitButton iSubmitButton = new SubmitButton(BaseUrl, new string[,] { { "submitChangePassword", CommonHelper.GetResourceString("Login_ASPX_ChangePasswordSubmit", "修改密码") } }, "border='0' cellspacing='0' cellpadding='0'");
				iSubmitButton.CssClass = "lightboxSubmit";
				string iFormOnSubmit = "";
				iLightboxMessage.AppendFormat("<form name='formChangePassword' id='formChangePassword' method='post' action='{0}' onsubmit='{1}'>\n", @CommonHelper.HtmlEscape(iFormAction), iFormOnSubmit);
				iLightboxMessage.Append(iPortalPasswordUI.Render(PageModeEnum.ChangePasswordUI));
				iLightboxMessage.Append(iSubmitButton.Render());
				iLightboxMessage.Append("</form>\n\n");

				PageClose.LightboxMessage = iLightboxMessage.ToString();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Login;
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				ErrorReport iErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"), e.Message);
				PageClose.LightboxMessage = iErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		#endregion

		#region Page Frame

		/// <summary>
		/// The scripts are added before PageFrameOpen calls PageOpen.Render, which happens straight
		/// after this in Page_Load.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			// Rendered last, so the lightbox fields set by the chosen handler are included.
			Response.Write(PageClose.Render());
		}

		#endregion

		#region Web Form Designer generated code

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the Need flags are
		/// in place before the base class initializes.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Wires Page_Load and sets NeedLogin, NeedAdmin and NeedAdminEditor to false, since the
		/// login form has to be shown to visitors who are signed out.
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
