/*
 * Lets an administrator choose contact-card options and generate the result on the same page. The
 * UserInterface mode renders an option form whose action reloads the page in BusinessLogicGenerate
 * mode and jumps to the #Result anchor. Generate mode runs ContactCardGenerate first. It then
 * rebuilds the same form from the generator's users, columns and style sheets, and appends the
 * generated markup under the anchor. Errors from either mode are not written inline; they are
 * stored in PageClose as an error lightbox, which PageFrameClose renders after the body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI;

namespace Portal.Admin.UserAccount
{
	public class GenerateContactCard : Template
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();
			PageFrameOpen();

			switch (this.Current.PageMode)
			{
				case PageModeEnum.BusinessLogicGenerate:
					BusinessLogicGenerate();
					break;
				case PageModeEnum.UserInterface:
				default:
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		#region ***Page_Load***
		/// <summary>
		/// Writes the option form followed by the generated card. The card is produced before the
		/// form is built, so a failure in Generate leaves no form on the page, only the error
		/// lightbox.
		/// </summary>
		private void BusinessLogicGenerate()
		{
			try
			{
				StringBuilder mStringBuilder = new StringBuilder("");
				ContactCardGenerate mContactCardGenerate = new ContactCardGenerate(UserName, BaseUrl, ThisContextPage);

				string mContactCard = mContactCardGenerate.Generate();

				// Unlike UserInterFace, the form here is built from the generator's Users, Cols,
				// StyleSheet and StyleSheetDetail values, not from the three-argument constructor.
				ContactCardUI mContactCardUI = new ContactCardUI(UserName,
					BaseUrl,
					ClientImagesLogicalPath,
					mContactCardGenerate.Users,
					mContactCardGenerate.Cols,
					mContactCardGenerate.StyleSheet,
					mContactCardGenerate.StyleSheetDetail);

				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitGenerate", CommonHelper.GetResourceString("GenerateContactCard_ASPX_UserInterFace_ButtonGenerateCaption", "生成") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// The action switches the page into generate mode, and the #Result fragment makes
				// the browser scroll to the anchor written after the form.
				string mActionUrl = string.Format("{0}#Result", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicGenerate));
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.CurrentBase.PrintFriendly);

				// Left empty, so no client-side check runs before the form posts.
				string mOnSubmit = "";

				// The URL is escaped because it sits inside a single-quoted HTML attribute.
				mStringBuilder.AppendFormat("<form name='formGenerateContactCard' id='formGenerateContactCard' method='post' action='{0}' onsubmit='{1}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl),
					mOnSubmit);
				mStringBuilder.Append(mContactCardUI.Render());
				mStringBuilder.Append(mButtonSubmit.Render());
				mStringBuilder.Append("</form>\n\n");

				mStringBuilder.Append("<p>&nbsp;</p> \n");
				mStringBuilder.Append("<a name='Result' id='Result'></a>");
				// The generated card is appended as is, directly after the anchor the action URL
				// points to.
				mStringBuilder.Append(mContactCard);

				Response.Write(mStringBuilder.ToString());
			}
			catch (System.Threading.ThreadAbortException te)
			{
				// Only touches the variable; the block does nothing else.
				te.GetType();
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("GenerateContactCard_ASPX_BusinessLogicGenerate_ErrorTitle", "生成通讯录"),
					ex.Message);
				// PageClose is rendered later in PageFrameClose, so setting the lightbox here is
				// enough for it to appear.
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		/// <summary>
		/// Shows the empty option form. It posts to the same generate-mode URL as
		/// BusinessLogicGenerate, so submitting it always leads to a generate request.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				StringBuilder mStringBuilder = new StringBuilder("");

				ContactCardUI mContactCardUI = new ContactCardUI(UserName, BaseUrl, ClientImagesLogicalPath);
				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitGenerate", CommonHelper.GetResourceString("GenerateContactCard_ASPX_UserInterFace_ButtonGenerateCaption", "生成") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				string mActionUrl = string.Format("{0}#Result", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicGenerate));
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.CurrentBase.PrintFriendly);

				string mOnSubmit = "";

				mStringBuilder.AppendFormat("<form name='formGenerateContactCard' id='formGenerateContactCard' method='post' action='{0}' onsubmit='{1}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl),
					mOnSubmit);
				mStringBuilder.Append(mContactCardUI.Render());
				mStringBuilder.Append(mButtonSubmit.Render());
				mStringBuilder.Append("</form>\n\n");

				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("GenerateContactCard_ASPX_UserInterFace_ErrorTitle", "生成通讯录"),
					ex.Message);
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		#endregion

		#region ***Page Frame***
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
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

		#region ***Web Form Designer generated code***
		/// <summary>
		/// Registers Page_Load and sets the login, admin and editor flags before the base class
		/// runs its own OnInit.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = true;
			NeedAdmin = true;
			NeedAdminEditor = false;
		}
		#endregion
	}
}
