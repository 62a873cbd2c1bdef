/*
 * Records an approval decision for one knowledge content item and can mail the result. Execute
 * copies the parameters returned by KnowledgeApproveUI.BuildStoredProcedureParameterValues, adds
 * the content ID and the acting user, and runs the KnowledgeApproveSave stored procedure. When
 * that same UI object reports Notify equal to 1, Execute builds an HTML message and sends it
 * through PortalMail, with both the primary and backup SMTP settings. The message holds a link to
 * the entry, its date and author, the verdict and message, and a signature from the acting user's
 * profile.
 */
using System;
using System.Web;
using System.Collections;
using System.Text;
using PortalComponent;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Knowledge;


namespace PortalComponent.BL.Admin.Knowledge
{
	public class KnowledgeApproveSave: PortalComponentBase
	{
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public int KnowledgeContentID
		{
			get { return mKnowledgeContentID; }
			set { mKnowledgeContentID = value; }
		}

		private string mClientImagesLogicalPath = "";
		private int mKnowledgeContentID = 0;

		public KnowledgeApproveSave()
		{
		}

		/// <summary>
		/// pUserName is both the User parameter sent to the stored procedure and the name shown as
		/// approver in the mail.
		/// </summary>
		public KnowledgeApproveSave(string pUserName, string pClientImagesLogicalPath, int pKnowledgeContentID)
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mKnowledgeContentID = pKnowledgeContentID;
		}

		public void Execute()
		{
			try
			{
				KnowledgeApproveUI vKnowledgeApproveUI = new KnowledgeApproveUI();
				// The UI object's parameters are copied into a new table, and KnowledgeContentID
				// and User are added on top. The same object is read again below for Notify,
				// Approved, Title, Culture, PageDirectoryName and KnowledgeID.
				PortalHashTable vParameters = new PortalHashTable(vKnowledgeApproveUI.BuildStoredProcedureParameterValues());
				vParameters.Add("KnowledgeContentID", mKnowledgeContentID);
				vParameters.Add("User", UserName);
				ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeApproveSave", vParameters);
				Hashtable vHashtable = (Hashtable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				// Mail is sent only when Notify is exactly 1; any other value ends Execute right
				// after the save.
				if (vKnowledgeApproveUI.Notify == 1)
				{
					string vSubject = string.Format("[{0}] [{1}] {2}",
						vKnowledgeApproveUI.Title, vKnowledgeApproveUI.UpdateTime, CommonHelper.GetResourceString("KnowledgeApproveSave_CS_Execute_NotifySubject", "审核结果"));
					string vApprove = "";
					// Approved equal to 1 selects the green passed verdict; 0 or any other value
					// selects the red failed one. Both branches HTML-escape the approver name and
					// the approval message.
					if (vKnowledgeApproveUI.Approved == 1)
					{
						vApprove = string.Format("<p><b>{0}: </b><span style='color:#00aa00;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"), CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultPassed", "审核通过"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"), CommonHelper.HtmlEscape(UserName),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"), CommonHelper.HtmlEscape(vKnowledgeApproveUI.ApproveMessage));
					}
					else
					{
						vApprove = string.Format("<p><b>{0}: </b><span style='color:#ff0000;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"), CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultFailed", "审核没有通过"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"), CommonHelper.HtmlEscape(UserName),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"), CommonHelper.HtmlEscape(vKnowledgeApproveUI.ApproveMessage));
					}
					
					UserProfile vUserProfile = UIHelper.GetUserProfile(UserName);
					// The link is absolute and always uses http with the current request's
					// SERVER_NAME, since it is opened from a mail rather than a portal page.
					// Culture and page directory are URL-encoded; for example, culture "en-US"
					// stays "Culture=en-US".
					string vKnowledgeUrl = string.Format("http://{0}/GetKnowledge.aspx?Culture={1}&ActivePageMenuName={2}&KnowledgeID={3}",
							HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),
							HttpContext.Current.Server.UrlEncode(vKnowledgeApproveUI.Culture),
							HttpContext.Current.Server.UrlEncode(vKnowledgeApproveUI.PageDirectoryName),
							vKnowledgeApproveUI.KnowledgeID.ToString());
					StringBuilder vContentBuilder = new StringBuilder();
					vContentBuilder.AppendFormat("<p><b>{0}: </b><a href='{1}'>{2}</a></p>",
						CommonHelper.GetResourceString("KnowledgeApproveSave_CS_Execute_NotifyBodyContentTitle", "标题"), CommonHelper.HtmlEscape(vKnowledgeUrl), CommonHelper.HtmlEscape(vKnowledgeApproveUI.Title));
					vContentBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
						CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_UpdateTime", "发布日期"), vKnowledgeApproveUI.UpdateTime);
					vContentBuilder.AppendFormat("<p><b>{0}: </b>{1}</p>",
						CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Author", "作者"),CommonHelper.HtmlEscape(vKnowledgeApproveUI.Author));
					vContentBuilder.Append(vApprove);
					// Signs the message with the current server time and the acting user's first
					// and last name from their profile, both HTML-escaped.
					vContentBuilder.AppendFormat("<p>{0}<br/>{1} {2}</p>", DateTime.Now.ToString(), CommonHelper.HtmlEscape(vUserProfile.FirstName), CommonHelper.HtmlEscape(vUserProfile.LastName));
					string vAttachments = "";
					// The backup SMTP values accompany the primary ones. NotifyEmail from the UI
					// object and the acting user's profile email are the two addresses handed to
					// PortalMail.
					PortalMail vPortalMail = new PortalMail(CommonHelper.SmtpServer, CommonHelper.SmtpServerPort, 
						CommonHelper.SmtpServerAuthenticationUserName, CommonHelper.SmtpServerAuthenticationPassword, CommonHelper.SmtpServerUseSsl,
						CommonHelper.SmtpServerBackup, CommonHelper.SmtpServerBackupPort, 
						CommonHelper.SmtpServerBackupAuthenticationUserName, CommonHelper.SmtpServerBackupAuthenticationPassword, CommonHelper.SmtpServerBackupUseSsl,
						vKnowledgeApproveUI.NotifyEmail, vUserProfile.Email, vSubject, vContentBuilder.ToString(), vAttachments);
					vPortalMail.Execute();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
