/*
 * Records the approval of an uploaded resource. It starts from the posted form values of
 * ResourceApproveUI, adds the approver and the file's date, size and image dimensions, and saves
 * them through the "ResourcesApproveSave" stored procedure. When the form asks for notification,
 * it emails an HTML pass or fail notice. When the form names a different target directory, it then
 * moves the file and its thumbnail, full-size and preview companions there, updates the resource
 * record, and points Name at the new location. The stored procedure always runs before the mail
 * and the move, so a failure in either leaves the approval already saved.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Web;
using System.Collections;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Resource {
	public class ResourceApproveSave : PortalComponentBase {

		private string mClientImagesLogicalPath = "";
		public string ClientImagesLogicalPath {
			get {
				return mClientImagesLogicalPath;
			}
			set {
				mClientImagesLogicalPath = value;
			}
		}

		/// <summary>
		/// Virtual path of the resource file, resolved with Server.MapPath. After a successful
		/// move, Execute overwrites it with the new logical path, so callers reading Name
		/// afterwards see where the file went.
		/// </summary>
		private string mName = "";
		public string Name {
			get {
				return mName;
			}
			set {
				mName = value;
			}
		}

		public ResourceApproveSave() {}
		public ResourceApproveSave(string pUserName, string pClientImagesLogicalPath, string pName) {
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mName = pName;
		}
		public void Execute() {
			try {
				ResourceApproveUI oResource = new ResourceApproveUI();
				// The form's own parameter values seed the hash, and the file and user values
				// below are added on top of them.
				PortalHashTable oHash = new PortalHashTable(oResource.BuildStoredProcedureParameterValues());

				// The FileInfo is taken before any move, and its Name and Directory drive the
				// target-path logic later. Length throws FileNotFoundException when the file is
				// missing, which stops the whole approval.
				FileInfo fInfo = new FileInfo(HttpContext.Current.Server.MapPath(mName));
				Size oImageSize = CommonHelper.MeasureClientImages(mName, false);

				oHash.Add("User", UserName);
				oHash.Add("Name", mName);
				oHash.Add("FileDate", fInfo.LastWriteTime);
				oHash.Add("DimensionWidth", oImageSize.Width);
				oHash.Add("DimensionHeight", oImageSize.Height);
				oHash.Add("FileSize", fInfo.Length);

				ExecuteStoredProcedure dAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesApproveSave", oHash);
				Hashtable oResult = (Hashtable)dAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				// 通知用户
				if (oResource.Notify == 1) {
					// The subject has the form "[title] [file date] label", with the label read
					// from resources.
					string subject = string.Format("[{0}] [{1}] {2}",
						oResource.Title,
						oResource.FileDate, 
						CommonHelper.GetResourceString("KnowledgeApproveSave_CS_Execute_NotifySubject", "审核结果")
						);

					// message
					string message= "";
					// Approved equal to 1 renders the green "passed" text. Any other value,
					// including 0, falls to the red "failed" text, and both branches use the same
					// layout.
					if (oResource.Approved == 1) {
						message= string.Format("<p><b>{0}: </b><span style='color:#00aa00;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultPassed", "审核通过"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"),
							UserName,
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"),
							oResource.ApproveMessage
							);
					}
					else {
						message = string.Format("<p><b>{0}: </b><span style='color:#ff0000;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultFailed", "审核没有通过"),
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"),
							UserName,
							CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"),
							oResource.ApproveMessage
							);
					}

					// The approver's profile supplies the signature names and one of the two
					// addresses passed to PortalMail.
					UserProfile oProfile = UIHelper.GetUserProfile(UserName);
					StringBuilder sbBody = new StringBuilder();

					// The body order is title, then file date, then the result block, then a
					// timestamp with the approver's name.
					sbBody.AppendFormat("<p><b>{0}: </b>{1}</p>",
						CommonHelper.GetResourceString("ResourceApproveSave_CS_Execute_NotifyBodyResourceTitle", "文件名称"),
						oResource.Title	
						);
					sbBody.AppendFormat("<p><b>{0}: </b>{1}</p>",
						CommonHelper.GetResourceString("ResourceApproveQuery_CS_Render_FileDate", "文件日期"),
						oResource.FileDate	
						);

					sbBody.Append(message);

					sbBody.AppendFormat("<p>{0}<br/>{1} {2}</p>",
						DateTime.Now.ToString(),
						oProfile.FirstName,
						oProfile.LastName		
						);

					string attachment = "";

					// Both the primary and the backup SMTP settings are passed, followed by the
					// form's notify address, the approver's email, subject, body and an empty
					// attachment.
					PortalMail pMail = new PortalMail(
									CommonHelper.SmtpServer,
									CommonHelper.SmtpServerPort,
									CommonHelper.SmtpServerAuthenticationUserName,
									CommonHelper.SmtpServerAuthenticationPassword,
									CommonHelper.SmtpServerUseSsl,
									CommonHelper.SmtpServerBackup,
									CommonHelper.SmtpServerBackupPort,
									CommonHelper.SmtpServerBackupAuthenticationUserName,
									CommonHelper.SmtpServerBackupAuthenticationPassword,
									CommonHelper.SmtpServerBackupUseSsl,
									oResource.NotifyEmail,
									oProfile.Email,
									subject,
									sbBody.ToString(),
									attachment
									);
					// An exception here propagates and skips the file move, although the stored
					// procedure has already saved the approval.
					pMail.Execute();
				}

				// 移动资源文件
				DirectoryInfo dInfoCurrent = fInfo.Directory;
				DirectoryInfo dInfoTarget = new DirectoryInfo(HttpContext.Current.Server.MapPath(oResource.MoveTarget));

				// The move happens only when MoveTarget is non-blank and resolves to a directory
				// other than the current one. Trailing separators are stripped and case is
				// ignored, so "C:\Site\Res\" and "c:\site\res" count as the same directory and
				// nothing moves.
				if (oResource.MoveTarget.Trim().Length > 0 && !string.Equals(dInfoTarget.FullName.TrimEnd(Path.DirectorySeparatorChar), dInfoCurrent.FullName.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase)) {
					string sourceRefResourceLogicalPath = mName;
					string sourcePhysicalFilePath = HttpContext.Current.Server.MapPath(mName);

					string targetRefResourceLogicalPath = oResource.MoveTarget;
					string targetPhysicalPath = HttpContext.Current.Server.MapPath(oResource.MoveTarget);

					// The logical target file is the trimmed MoveTarget and the original file name
					// joined with "/". This value is what BLHelper.ResourcesMove stores and what
					// Name becomes.
					string targetRefResourceLogicalFile = string.Format("{0}/{1}",
						CommonHelper.PathTrim(targetRefResourceLogicalPath, "/"),
						fInfo.Name
						);
					string targetPhysicalFilePath = string.Format("{0}\\{1}",
						CommonHelper.PathTrim(targetPhysicalPath, "\\"),
						fInfo.Name
						);


					// If the source file or the target directory is missing, nothing moves and
					// Name keeps its old value.
					if (File.Exists(sourcePhysicalFilePath) && Directory.Exists(targetPhysicalPath)) {
						// The companion paths are derived from the source path before the main
						// file moves, and their target counterparts from the target file path.
						string thumbnailFilePath = CommonHelper.ThumbnailResourcePath(sourcePhysicalFilePath);
						string fullSizeFilePath = CommonHelper.FullSizeResourcePath(sourcePhysicalFilePath);
						string previewFilePath = CommonHelper.PreviewImageResourcePath(sourcePhysicalFilePath);
						string previewVideoFilePath = CommonHelper.PreviewVideoResourcePath(sourcePhysicalFilePath);

						string tfThumbnailFilePath = CommonHelper.ThumbnailResourcePath(targetPhysicalFilePath);
						string tfFullSizeFilePath = CommonHelper.FullSizeResourcePath(targetPhysicalFilePath);
						string tfPreviewFilePath = CommonHelper.PreviewImageResourcePath(targetPhysicalFilePath);
						string tfPreviewVideoFilePath = CommonHelper.PreviewVideoResourcePath(targetPhysicalFilePath);

						// File.Move throws IOException if a file with the same name already exists
						// in the target. The record update follows only after a successful move.
						File.Move(sourcePhysicalFilePath, targetPhysicalFilePath);
						BLHelper.ResourcesMove(this.UserName, sourceRefResourceLogicalPath, targetRefResourceLogicalFile);

						if (File.Exists(thumbnailFilePath)) {
							// The companion subdirectory may not yet exist under the target, so it
							// is created before the move.
							if(!Directory.Exists(Path.GetDirectoryName(tfThumbnailFilePath))) Directory.CreateDirectory(Path.GetDirectoryName(tfThumbnailFilePath));
							File.Move(thumbnailFilePath, tfThumbnailFilePath);
						}

						if (File.Exists(fullSizeFilePath)) {
							if(!Directory.Exists(Path.GetDirectoryName(tfFullSizeFilePath))) Directory.CreateDirectory(Path.GetDirectoryName(tfFullSizeFilePath));
							File.Move(fullSizeFilePath, tfFullSizeFilePath);
						}

						if (File.Exists(previewFilePath)) {
							if(!Directory.Exists(Path.GetDirectoryName(tfPreviewFilePath))) Directory.CreateDirectory(Path.GetDirectoryName(tfPreviewFilePath));
							File.Move(previewFilePath, tfPreviewFilePath);
						}

						if (File.Exists(previewVideoFilePath)) {
							if(!Directory.Exists(Path.GetDirectoryName(tfPreviewVideoFilePath))) Directory.CreateDirectory(Path.GetDirectoryName(tfPreviewVideoFilePath));
							File.Move(previewVideoFilePath, tfPreviewVideoFilePath);
						}

						mName = targetRefResourceLogicalFile;
					}
				}
			}
			catch (Exception ex) {
				throw ex;
			}
		}
	}
}
