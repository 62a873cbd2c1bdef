/*
 * Sends one message to a resolved group of users and reports the outcome in a lightbox. The
 * UserInterface mode writes a compose form that posts back in BusinessLogicSendMail mode. Send
 * mode reads the posted fields through PortalMailUI. It passes the current user and the To value
 * to the GroupMailResolve stored procedure and sends a separate PortalMail to the Email of each
 * returned row, using the primary and backup SMTP settings. A failed recipient does not stop the
 * loop. After every row has been tried, the last failure is rethrown and turned into an error
 * report; otherwise a success report is shown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.UserAccount;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI;

namespace Portal.Admin.UserAccount
{
	public class GroupMail : Template
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			
			PageFrameInitialization();
			PageFrameOpen();

			switch (this.Current.PageMode)
			{
				case PageModeEnum.BusinessLogicSendMail:
					BusinessLogicSendMail();
					break;
				case PageModeEnum.UserInterface:
				default:
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		#region ***Page_Load***
		private void BusinessLogicSendMail()
		{
			try
			{
				PortalMailUI mPortalMailUI = new PortalMailUI();
				// Called before the To, From, Subject, Body and PhysicalAttachment properties are
				// read below.
				mPortalMailUI.BuildStoredProcedureParameterValues();

				// The SMTP settings are read once here and reused for every message in the loop.
				string mSmtpServer = CommonHelper.SmtpServer;
				int mSmtpServerPort = CommonHelper.SmtpServerPort;
				string mSmtpServerAuthenticationUserName = CommonHelper.SmtpServerAuthenticationUserName;
				string mSmtpServerAuthenticationPassword = CommonHelper.SmtpServerAuthenticationPassword;
				bool mSmtpServerUseSsl = CommonHelper.SmtpServerUseSsl;
				string mSmtpServerBackup = CommonHelper.SmtpServerBackup;
				int mSmtpServerBackupPort = CommonHelper.SmtpServerBackupPort;
				string mSmtpServerBackupAuthenticationUserName = CommonHelper.SmtpServerBackupAuthenticationUserName;
				string mSmtpServerBackupAuthenticationPassword = CommonHelper.SmtpServerBackupAuthenticationPassword;
				bool mSmtpServerBackupUseSsl = CommonHelper.SmtpServerBackupUseSsl;

				//Input Value
				string mTo = mPortalMailUI.To;
				string mFrom = mPortalMailUI.From;
				string mSubject = mPortalMailUI.Subject;
				string mBody = mPortalMailUI.Body;
				string mPhysicalAttachment = mPortalMailUI.PhysicalAttachment;

				// The procedure receives two values: User, the signed-in name, and To, the raw
				// recipient text from the form.
				PortalHashTable mPortalHashTable = new PortalHashTable("User", UserName);
				mPortalHashTable.Add("To", mPortalMailUI.To);
				ExecuteStoredProcedure mExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "GroupMailResolve", mPortalHashTable);
				// Each returned row must have an Email column; the rows decide who actually
				// receives the message.
				DataTable mDataTable = (DataTable)mExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				PortalMail mGroupMail = null;
				Exception mSendException = null;
				// If the procedure returns no rows, nothing is sent, no exception arises, and the
				// success report is still shown.
				foreach (DataRow mDataRow in mDataTable.Rows)
				{
					// A database null in Email becomes an empty string through ToString before it
					// reaches ReplaceNullString.
					string mTo1 = CommonHelper.ReplaceNullString(mDataRow["Email"].ToString());
					// A try around each send keeps one bad address or server error from skipping
					// the remaining recipients.
					try
					{
						// A new PortalMail is built per row, and only the recipient differs
						// between rows.
						mGroupMail = new PortalMail(mSmtpServer,
							mSmtpServerPort,
							mSmtpServerAuthenticationUserName,
							mSmtpServerAuthenticationPassword,
							mSmtpServerUseSsl,
							mSmtpServerBackup,
							mSmtpServerBackupPort,
							mSmtpServerBackupAuthenticationUserName,
							mSmtpServerBackupAuthenticationPassword,
							mSmtpServerBackupUseSsl,
							mTo1,
							mFrom,
							mSubject,
							mBody,
							mPhysicalAttachment);

						mGroupMail.Execute();
					}
					catch (Exception mSendError)
					{
						// Only the most recent failure is kept. For example, with 10 rows where
						// rows 3 and 7 fail, all 10 are attempted and row 7's exception is the one
						// reported.
						mSendException = mSendError;
					}
				}
				if (mSendException != null)
				{
					// Rethrowing sends control to the outer catch, so the success report below is
					// skipped and the error report shows this exception's message.
					throw mSendException;
				}

				SuccessReport mSuccessReport = new SuccessReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("GroupMailUI_CS_Render_Title", "站内邮件群发"),
					CommonHelper.GetResourceString("GroupMail_ASPX_BusinessLogicSendMail_SuccessMessage", "站内邮件群发顺利完成。"));
				PageClose.LightboxMessage = mSuccessReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Info;
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("GroupMailUI_CS_Render_Title", "站内邮件群发"),
					string.Format("{0}<br /><br />{1}", CommonHelper.GetResourceString("GroupMail_ASPX_BusinessLogicSendMail_ErrorMessage", "站内邮件群发中发生错误。"), ex.Message));
				PageClose.LightboxMessage = mErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}
		private void UserInterFace()
		{
			try
			{
				StringBuilder mStringBuilder = new StringBuilder("");

				GroupMailUI mGroupMailUI = new GroupMailUI(BaseUrl, ClientImagesLogicalPath, UserName);
				SubmitButton mButtonSubmit = new SubmitButton(BaseUrl,
					new string[,] {
						{ "submitGroupMail", CommonHelper.GetResourceString("PageClose_CS_Render_EmailToButton", "发送") }
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				string mActionUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BusinessLogicSendMail));
				mActionUrl = CommonHelper.AttachPrintFriendly2Url(mActionUrl, this.Current.PrintFriendly);

				// The form submits only if LightboxOn(false) returns true in the browser.
				string mOnSubmit = "javascript:return LightboxOn(false);";

				// The message and type are set without setting LightboxOn, unlike the report
				// paths; the lightbox is opened by the onsubmit script above while the send runs.
				PageClose.LightboxMessage = CommonHelper.GetResourceString("EmailTo_ASPX_PageFrameOpen_WaitMessage", "邮件发送可能需要很长时间的运行，请耐心等待...");
				PageClose.LightboxType = LightboxTypeEnum.Wait;

				mStringBuilder.AppendFormat("<form name='formGroupMail' id='formGroupMail' method='post' action='{0}' onsubmit='{1}'>\n", 
					CommonHelper.HtmlEscape(mActionUrl),
					mOnSubmit);
				mStringBuilder.Append(mGroupMailUI.Render());
				mStringBuilder.Append(mButtonSubmit.Render());
				mStringBuilder.Append("</form>\n\n");

				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception ex)
			{
				ErrorReport mErrorReport = new ErrorReport(BaseUrl,
					ClientImagesLogicalPath,
					CommonHelper.GetResourceString("GroupMailUI_CS_Render_Title", "站内邮件群发"),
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
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
		}
		private void PageFrameOpen()
		{
			// Both settings are assigned before PageOpen.Render so that they apply to the header
			// it writes.
			PageOpen.HtmlEdit = HtmlEditEnum.SpecifyByLanguage;
			PageOpen.Convert_urls = false;
			Response.Write(PageOpen.Render());
		}
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}
		#endregion

		#region ***Web Form Designer generated code***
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
