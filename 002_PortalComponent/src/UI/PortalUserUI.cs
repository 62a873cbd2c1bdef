/*
 * Produces the HTML for two portal login forms and turns a posted login back into named values.
 * Render emits a lightbox fragment whose inputs are named textLoginName and textLoginPassword, and
 * BuildStoredProcedureParameterValues later reads exactly those fields from the current
 * HttpContext request, so the names must stay in step. FastLoginRender instead emits a complete
 * form that posts to Login.aspx in LoginAuthentication mode, with its inputs prefilled from
 * LoginName and LoginPassword. Each constructor fills only the fields its own form reads, and
 * BaseUrl is prepended to every URL the renderers generate.
 */
using System;
using System.Web;
using System.Text;

using PortalComponent.UI.PortalInput;

namespace PortalComponent.UI
{
	public class PortalUserUI : PortalComponentBase
	{
		/// <summary>
		/// Menu context handed to CommonHelper when the Login.aspx and Register.aspx links are
		/// built.
		/// </summary>
		private string mActivePageMenuName = "";
		public string ActivePageMenuName
		{
			get { return mActivePageMenuName; }
			set { mActivePageMenuName = value; }
		}
		/// <summary>
		/// Sent as the RedirectBack query parameter of the fast-login form; FastLoginRender
		/// URL-encodes it, so store it unencoded.
		/// </summary>
		private string mRedirectBack = "";
		public string RedirectBack
		{
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}
		private string mClientImagesLogicalPath = "";
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		/// <summary>
		/// Written first in Render as raw markup, with no encoding.
		/// </summary>
		private string mLoginPrompt = "";
		public string LoginPrompt
		{
			get { return mLoginPrompt; }
			set { mLoginPrompt = value; }
		}
        private string mLoginDescription = "";
        public string LoginDescription
        {
            get { return mLoginDescription; }
            set { mLoginDescription = value; }
        }
        /// <summary>
        /// Prefills the fast-login name box; BuildStoredProcedureParameterValues overwrites it with
        /// the trimmed posted value.
        /// </summary>
        private string mLoginName = "";
		public string LoginName
		{
			get { return mLoginName; }
			set { mLoginName = value; }
		}
		/// <summary>
		/// Prefills the fast-login password box; BuildStoredProcedureParameterValues overwrites it
		/// with the posted value after Fuscate.
		/// </summary>
		private string mLoginPassword = "";
		public string LoginPassword
		{
			get { return mLoginPassword; }
			set { mLoginPassword = value; }
		}

		public PortalUserUI()
		{
		}
		/// <summary>
		/// 构造-快速登陆份的form
		/// </summary>
		public PortalUserUI(string pBaseUrl, string pActivePageMenuName, string pRedirectBack, string pClientImagesLogicalPath, string pUserName)
		{
			// Sets only what FastLoginRender reads; LoginPrompt stays empty.
			this.BaseUrl = pBaseUrl;
			mActivePageMenuName = pActivePageMenuName;
			mRedirectBack = pRedirectBack;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mLoginName = pUserName;
		}
		/// <summary>
		/// 构造- 登陆份的form
		/// </summary>
		public PortalUserUI(string pBaseUrl, string pClientImagesLogicalPath, string pLoginPrompt,string pLoginDescription)
		{
			// Sets what Render reads; ActivePageMenuName stays empty, so the password links are
			// built with an empty menu context.
			this.BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mLoginPrompt = pLoginPrompt;
            mLoginDescription = pLoginDescription;
		}

		
		public virtual string Render()
		{
			string lResult = "";
			StringBuilder lbuilder = new StringBuilder("");
			
			try
			{
				PortalInput.PortalInput lPortalInput = new PortalInput.PortalInput();
				lbuilder.Append(mLoginPrompt);
				lbuilder.Append("<div class='lightboxHrTop'></div>");
                // BaseUrl is joined with no separator, so it must end with one: with "/portal/"
                // the image path becomes "/portal/images/LightboxLoginLarge.gif".
                lbuilder.AppendFormat("<img class='lightboxLogin' src='{0}images/LightboxLoginLarge.gif' />", this.BaseUrl);
                lbuilder.AppendFormat("{0}<br/>",CommonHelper.GetResourceString("PortalUserUI_CS_Name","用户名"));
				// These id and name values are what BuildStoredProcedureParameterValues reads
				// back; rename both together.
				lbuilder.AppendFormat("<input class='lightboxLogin' type='text' id='textLoginName' name='textLoginName' /><br/>");
				lbuilder.AppendFormat("{0}<br/>",CommonHelper.GetResourceString("PortalUserUI_CS_Password","密码"));
				lbuilder.AppendFormat("<input class='lightboxLogin' type='password' id='textLoginPassword' name='textLoginPassword' /><br/><br/>");
                
                // Placeholder {0} is used twice so BaseUrl prefixes both Login.aspx links, which
                // differ only in page mode (ForgetPasswordUI or ChangePasswordUI).
                lbuilder.AppendFormat("<a href='{0}{1}' style='margin-right:10px;'>{2}</a><span style='margin-right:10px;'>|</span><a href='{0}{3}'>{4}</a><br/>"
                    , this.BaseUrl
                    , CommonHelper.AttachMenuContextPageMode2Url("Login.aspx", ActivePageMenuName, PageModeEnum.ForgetPasswordUI)
                    , CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码")
                    , CommonHelper.AttachMenuContextPageMode2Url("Login.aspx", ActivePageMenuName, PageModeEnum.ChangePasswordUI)
                    , CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"));

				lbuilder.Append("<div class='lightboxHrBottom'></div>");
				lResult = lbuilder.ToString();
			}
			catch(Exception e)
			{
				// The exception is rethrown, so callers get an error rather than a partial
				// fragment.
				lResult = "";
				throw e;
			}
			return lResult;
		}
		/// <summary>
		/// 快速登陆窗体画主分
		/// </summary>
		/// <returns></returns>
		public virtual string FastLoginRender()
		{
			string lResult = "";
			StringBuilder lbuilder = new StringBuilder("");
			
			try
			{
				PortalInput.PortalInput lPortalInput = new PortalInput.PortalInput();
				// The & joins RedirectBack onto the URL returned by AttachMenuContextPageMode2Url;
				// encoding keeps any ?, & or = inside the redirect target from splitting it into
				// extra parameters.
				string AttachQueryString = string.Format("{0}&RedirectBack={1}"
					, CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Login.aspx", this.BaseUrl), this.ActivePageMenuName, PageModeEnum.LoginAuthentication)
					, HttpContext.Current.Server.UrlEncode(this.mRedirectBack));
				string lScript = "";
				lbuilder.AppendFormat("<form name='formLogin' id='formLogin' method='post' action='{0}' onsubmit='{1}' style='margin:0px;'>\n"
					,AttachQueryString
					,lScript);
                lbuilder.AppendFormat("<table id='tableFastLogin' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
				lbuilder.Append("<tr>\n");
				// Each table row queues its cells on the same PortalInput, and the following
				// Render call writes them between that row's tr tags, caption cell before input
				// cell.
				lPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("PortalUserUI_CS_Name",	"用户名"), new PortalTableElement("FastLoginCaption","1px",TalnodorCellOpenCloseEnum.CellOpenAndClose,true)));
				lPortalInput.AddTextBox(new PortalTextBox("LoginName", "FastLogin", "70px",new PortalTableElement("FastLoginInput",TalnodorCellOpenCloseEnum.CellOpenAndClose),mLoginName));
				lbuilder.Append(lPortalInput.Render());
				lbuilder.Append("</tr>\n");
				lbuilder.Append("<tr>\n");
                lPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("PortalUserUI_CS_Password", "密码"), new PortalTableElement("FastLoginCaption", "1px", TalnodorCellOpenCloseEnum.CellOpenAndClose, true)));
				lPortalInput.AddPassword(new PortalPassword("LoginPassword", "FastLogin", "70px",new PortalTableElement("FastLoginInput",TalnodorCellOpenCloseEnum.CellOpenAndClose),mLoginPassword));
				lbuilder.Append(lPortalInput.Render());
				lbuilder.Append("</tr>\n");
				lbuilder.Append("<tr>\n");
				// tabindex -1 takes the Register link out of keyboard tab order, so tabbing moves
				// from the password box straight to the submit button.
				lPortalInput.AddMisc(string.Format("<td class='FastLoginCaption'><a class='FastLogin' tabindex='-1' href='{0}'>[ {1} ]</a></td>", CommonHelper.AttachMenuContext2Url(CommonHelper.AttachPageMode2Url(string.Format("{0}Register.aspx", this.BaseUrl), PageModeEnum.UI), this.ActivePageMenuName), CommonHelper.GetResourceString("Menu_CS_RenderSystemMenu_SignupTitle","注册")));
				lPortalInput.AddMisc(string.Format("<td class='FastLoginInput'><input class='FastLoginSubmit' type='submit' value='[ {0} ]' /></td>", CommonHelper.GetResourceString("Login_ASPX_LoginSubmit","Login")));
				lbuilder.Append(lPortalInput.Render());
				lbuilder.Append("</tr>\n");
				lbuilder.Append("</table>\n");
				lbuilder.Append("</form>\n\n");
				
				lResult = lbuilder.ToString();
			}
			catch(Exception e)
			{
				lResult = "";
				throw e;
			}
			return lResult;
		}
		/// <summary>
		/// Must run inside an HTTP request, because it reads HttpContext.Current. It reads the
		/// lightbox fields, passes a null field through ReplaceNullString, trims each value, writes
		/// the results back into LoginName and LoginPassword, and returns them under the keys Name
		/// and Password.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest myRequestNow = HttpContext.Current.Request;
			PortalHashTable gConfigInfoHashTable = new PortalHashTable();


			string lLoginName = mLoginName;
			string lLoginPassword = mLoginPassword;

			lLoginName = CommonHelper.ReplaceNullString(myRequestNow.Form["textLoginName"]).Trim();
			// The value is trimmed before Fuscate, so " abc " and "abc" produce the same stored
			// password.
			lLoginPassword = PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(CommonHelper.ReplaceNullString(myRequestNow.Form["textLoginPassword"]).Trim());
			mLoginName = lLoginName;
			mLoginPassword = lLoginPassword;

			gConfigInfoHashTable.Add("Name", lLoginName);
			gConfigInfoHashTable.Add("Password", lLoginPassword);
			return gConfigInfoHashTable;
		}
	}
}
