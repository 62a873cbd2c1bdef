/*
 * Renders the form fields for the change-password and forget-password dialogs. On postback it
 * reads those same fields back into a named parameter table for a stored procedure. The input ids
 * written by Render (textName, textOldPassword, textNewPassword, textNewPasswordRetype,
 * textEmailAddress) are the keys BuildStoredProcedureParameterValues looks up in Request.Form, so
 * the two methods must change together. Render only builds markup and does not read the request.
 */
namespace PortalComponent.UI
{
	using System;
	using System.Data.SqlClient;
	using System.Text;
	using System.Web;

	using PortalComponent.BL.DataAccess;
	using PortalComponent.BL.Portal;
	using PortalComponent.BL.PortalFuscator;

		
	public class PortalPasswordUI : PortalComponentBase
	{
		[WebControlFriendlyProperty(false, 2)]
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}

		
		private	string mClientImagesLogicalPath = "";	

		
		public PortalPasswordUI()
		{
		}

		
		public PortalPasswordUI(string pBaseUrl, string pClientImagesLogicalPath)
		{
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}



 	//
		// User controls to perform functions
 	//


		public virtual string Render(PageModeEnum pPageMode)
		{
			string tResult = "";
			StringBuilder tHtmlBuilder = new StringBuilder("");
			
			try
			{

				// ChangePasswordUI builds the change form; ForgetPasswordUI and every other mode
				// fall through to the forget form.
				switch (pPageMode)
				{
					case PageModeEnum.ChangePasswordUI:
						tHtmlBuilder.Append(CommonHelper.GetResourceString("PortalUserUI_CS_ChangePassword", "修改密码"));
						tHtmlBuilder.Append("<div class='lightboxHrTop'></div>");
						// Image URLs are built from BaseUrl, which must end with a slash for
						// "images/..." to resolve under it.
						tHtmlBuilder.AppendFormat("<img class='lightboxLogin' src='{0}images/LightboxChangePassword.jpg' />", BaseUrl);
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_Name", "用户名"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='text' id='textName' name='textName' /><br/>");
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_ChangePasswordOldPassword", "旧密码"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='password' id='textOldPassword' name='textOldPassword' /><br/>");
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_ChangePasswordNewPassword", "新密码"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='password' id='textNewPassword' name='textNewPassword' /><br/>");
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_ChangePasswordNewPasswordRetype", "新密码（再输一遍）"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='password' id='textNewPasswordRetype' name='textNewPasswordRetype' /><br/>");
						tHtmlBuilder.Append("<div class='lightboxHrBottom'></div>");
						tResult = tHtmlBuilder.ToString();
						break;

					case PageModeEnum.ForgetPasswordUI:
					default:
						tHtmlBuilder.Append(CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPassword", "忘记密码"));
						tHtmlBuilder.Append("<div class='lightboxHrTop'></div>");
						tHtmlBuilder.AppendFormat("<img class='lightboxLogin' src='{0}images/LightboxForgetPassword.jpg' />", BaseUrl);
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_Name", "用户名"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='text' id='textName' name='textName' /><br/>");
						tHtmlBuilder.AppendFormat("{0}<br/>", CommonHelper.GetResourceString("PortalUserUI_CS_ForgetPasswordEmailAddress", "注册时使用的邮箱"));
						tHtmlBuilder.AppendFormat("<input class='lightboxLogin' type='text' id='textEmailAddress' name='textEmailAddress' /><br/><br/>");
						tHtmlBuilder.Append("<div class='lightboxHrBottom'></div>");
						tResult = tHtmlBuilder.ToString();
						break;
				}
			}
			catch (Exception ex)
			{
				tResult = "";
				// Any failure is rethrown to the caller after the result is cleared, so no partial
				// markup is returned.
				throw ex;
			}

			return tResult;
		}


		/// <summary>
		/// Reads the posted form for the given mode and returns the parameter table. The modes
		/// checked here are ChangePassword and ForgetPassword, not the UI modes used by Render.
		/// This method needs a current HttpContext.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
		{
			HttpRequest tRequest = HttpContext.Current.Request;
			
			PortalHashTable tParameters = new PortalHashTable();
			
			string tName = "";
			string tEmailAddress = "";
			string tOldPassword = "";
			string tNewPassword = "";
			string tNewPasswordRetype = "";
			string tOldEncryptedPassword = "";
			string tNewEncryptedPassword = "";
			string tNewEncryptedPasswordRetype = "";			
			
			switch (pPageMode)
			{
				case PageModeEnum.ChangePassword:				
					// Each field goes through ReplaceNullString before Trim, since Request.Form
					// gives null for a field absent from the post.
					tName = CommonHelper.ReplaceNullString(tRequest.Form["textName"]).Trim();

					tOldPassword = CommonHelper.ReplaceNullString(tRequest.Form["textOldPassword"]).Trim();
					tNewPassword = CommonHelper.ReplaceNullString(tRequest.Form["textNewPassword"]).Trim();
					tNewPasswordRetype = CommonHelper.ReplaceNullString(tRequest.Form["textNewPasswordRetype"]).Trim();
				
					// The old, new and retyped passwords are each trimmed and passed through
					// PortalFuscator.Fuscate. The table carries these results alongside the
					// trimmed new password and its retype.
					tOldEncryptedPassword = PortalFuscator.Fuscate(CommonHelper.ReplaceNullString(tRequest.Form["textOldPassword"]).Trim());
					tNewEncryptedPassword = PortalFuscator.Fuscate(CommonHelper.ReplaceNullString(tRequest.Form["textNewPassword"]).Trim());
					tNewEncryptedPasswordRetype = PortalFuscator.Fuscate(CommonHelper.ReplaceNullString(tRequest.Form["textNewPasswordRetype"]).Trim());

					tParameters.Add("Name",tName);
					
					tParameters.Add("OldEncryptedPassword",tOldEncryptedPassword);
					tParameters.Add("NewEncryptedPassword",tNewEncryptedPassword);
					tParameters.Add("NewEncryptedPasswordRetype",tNewEncryptedPasswordRetype);				

					// Both the plain new password and its retype are added, so the stored
					// procedure receives the new value in both forms.
					tParameters.Add("NewPassword",tNewPassword);
					tParameters.Add("NewPasswordRetype",tNewPasswordRetype);
					break;

				case PageModeEnum.ForgetPassword:
				// Any mode other than ChangePassword is treated as a forget-password request, with
				// name and email only.
				default:
					tName = CommonHelper.ReplaceNullString(tRequest.Form["textName"]).Trim();
					tEmailAddress = CommonHelper.ReplaceNullString(tRequest.Form["textEmailAddress"]).Trim();
					tParameters.Add("Name",tName);
					tParameters.Add("EmailAddress",tEmailAddress);
					break;
			}

			return tParameters;
		}

	
		
	}
}
