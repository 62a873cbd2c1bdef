/*
 * Renames a resource folder or file under the web root and keeps the related records in step.
 * Execute branches on ResourceDirectory, and both branches build a ModifyResourceUI from the
 * logical path, kind and parent path, then read the new name from it after calling
 * BuildStoredProcedureParameterValues. The folder branch copies the directory to its new mapped
 * location, deletes the old one and moves the folder's database records. The file branch moves the
 * file and its thumbnail, full-size and preview images, saves the metadata through
 * BLHelper.ResourcesModify, can mail the approval result, and stores any uploaded preview image or
 * video. ResourceItem names the current item on entry and is overwritten with the new name after a
 * rename, so callers can read it afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;

namespace PortalComponent.BL.Admin.Resource
{
    /// <summary>
    /// Summary description for ResourcesModify.
    /// </summary>
    public class ResourceModify : PortalComponentBase
    {
        #region Custom

        /// <summary>
        /// Passed unchanged to ModifyResourceUI in both branches; this class does not read it
        /// itself.
        /// </summary>
        private string mResourceLogicalPath = "";
        public string ResourceLogicalPath
        {
            get { return mResourceLogicalPath; }
            set { mResourceLogicalPath = value; }
        }

        /// <summary>
        /// Chooses the branch in Execute; when it is left unset, Execute takes the folder branch.
        /// </summary>
        private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
        public ResourceDirectoryEnum ResourceDirectory
        {
            get { return mResourceDirectory; }
            set { mResourceDirectory = value; }
        }

        /// <summary>
        /// Relative URL of the containing folder; ParentPath + ResourceItem forms the item's
        /// current URL, so ParentPath is expected to end with a separator.
        /// </summary>
        private string mParentPath = "";
        public string ParentPath
        {
            get { return mParentPath; }
            set { mParentPath = value; }
        }

        /// <summary>
        /// Current item name on entry; Execute replaces it with the new name when a rename takes
        /// place.
        /// </summary>
        private string mResourceItem = "";
        public string ResourceItem
        {
            get { return mResourceItem; }
            set { mResourceItem = value; }
        }

        /// <summary>
        /// Leaves every property at its default, so the properties must be set before Execute is
        /// called.
        /// </summary>
        public ResourceModify()
        {
        }

        /// <summary>
        /// UserName is set on the base class and is used later for database calls, the approver
        /// shown in the mail, and the sender's profile lookup.
        /// </summary>
        public ResourceModify(
            string pUserName,
            string pResourceLogicalPath,
            ResourceDirectoryEnum pResourceDirectory, string pParentPath, string pResourceItem
            )
        {
            this.UserName = pUserName;
            this.mResourceLogicalPath = pResourceLogicalPath;
            this.mResourceDirectory = pResourceDirectory;
            this.mParentPath = pParentPath;
            this.mResourceItem = pResourceItem;
        }

        #endregion

        /// <summary>
        /// Performs the rename or update for the current ResourceDirectory; a value that matches
        /// neither case does nothing, and any exception is rethrown to the caller.
        /// </summary>
        public void Execute()
        {
            try
            {
                switch (mResourceDirectory)
                {
                    case ResourceDirectoryEnum.Folder:
                        #region Update Folder
                        // BuildStoredProcedureParameterValues is called before Name is read, so
                        // the new name is only read after that step.
                        ModifyResourceUI uiFolder = new ModifyResourceUI(
                            mResourceLogicalPath, mResourceDirectory, mParentPath);
                        uiFolder.BuildStoredProcedureParameterValues();
                        // Check different of folder modify

                        string folderPath = System.Web.HttpContext.Current.Server.MapPath(uiFolder.Name);
                        // Both the new name and the current item are mapped to physical paths so
                        // that they can be compared and passed to the Directory calls.
                        string folderOld = System.Web.HttpContext.Current.Server.MapPath(mParentPath + mResourceItem);
                        // The comparison is trimmed and lower-cased, so a blank new name or a
                        // change of letter case only (for example "Docs" to "docs") leaves the
                        // folder untouched.
                        if (uiFolder.Name.Trim().Length > 0 && folderPath.Trim().ToLower() != folderOld.Trim().ToLower())
                        {
                            // Check folder exists
                            if (Directory.Exists(folderPath))
                                throw new Exception("Folder Exists");
                            else
                            {
                                // The target folder is created empty first, and then DirectoryCopy
                                // fills it from the old folder.
                                Directory.CreateDirectory(folderPath);
                            }
                            // Copy original directory to new directory
                            if (folderOld.Trim().ToLower() != folderPath.Trim().ToLower())
                            {
                                // The contents are copied, the old tree is deleted recursively,
                                // and then the database paths are moved; each path goes through
                                // PathTrim with "/" and gets one trailing slash, so records under
                                // the folder are matched by prefix.
                                CommonHelper.DirectoryCopy(folderOld, folderPath);
                                // Delete original directory
                                Directory.Delete(folderOld, true);
                                //移动数据库中的目录相关记录
                                BLHelper.ResourcesFolderMove(UserName, string.Format("{0}/", CommonHelper.PathTrim(mParentPath + mResourceItem, "/")), string.Format("{0}/", CommonHelper.PathTrim(uiFolder.Name, "/")));
                            }

                            DirectoryInfo di = new DirectoryInfo(folderPath);
                            // DirectoryInfo.Name is the last path segment, so for example
                            // "...\res\newdocs" stores "newdocs" as the new item name.
                            mResourceItem = di.Name;
                        }

                        #endregion
                        break;
                    // In this branch filesPath is the mapped current file and fileOld is the
                    // mapped target taken from uiFile.Name.
                    case ResourceDirectoryEnum.File:
                        #region Update File
                        // Update resource
                        ModifyResourceUI uiFile = new ModifyResourceUI(
                            mResourceLogicalPath, mResourceDirectory, mParentPath);
                        uiFile.BuildStoredProcedureParameterValues();
                        // Check different of File modify
                        string filePath = mParentPath + mResourceItem;
                        string file = uiFile.Name;

                        // Both paths are mapped so that the trimmed, lower-cased comparison below
                        // is made between physical paths.
                        string filesPath = System.Web.HttpContext.Current.Server.MapPath(filePath);
                        string fileOld = System.Web.HttpContext.Current.Server.MapPath(file);

                        // A rename happens only when a non-blank new name maps to a different
                        // physical path; otherwise the file stays where it is and only the
                        // metadata below changes.
                        if (uiFile.Name.Trim().Length > 0
                            && fileOld.Trim().ToLower() != filesPath.Trim().ToLower())
                        {
                            // Check file exists
                            if (File.Exists(fileOld))
                                throw new Exception(
                                    CommonHelper.GetResourceString("ResourceModify_CS_Rename_FileExists_Warn", "新文件名已经被别的文件使用")
                                );
                            else
                            {
                                // Check Folder exists
                                if (!Directory.Exists(Path.GetDirectoryName(fileOld)))
                                {
                                    // A new name may point into a folder that does not exist yet,
                                    // so that folder is created before the copy.
                                    Directory.CreateDirectory(Path.GetDirectoryName(fileOld));
                                }
                            }
                            // Copy original file to new file
                            if (filesPath.Trim().ToLower() != fileOld.Trim().ToLower())
                            {
                                // The file is copied without overwrite and then the original is
                                // deleted, so if the copy fails the original is kept.
                                File.Copy(filesPath, fileOld, false);

                                // Delete original file
                                File.Delete(filesPath);
                                // Copy Preview

                                string fileBackupThumbnailPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(uiFile.Name));
                                // The image paths for the new name are built with the same URL
                                // helpers as those for the old location, so each image moves to
                                // the matching place under the new name.
                                string fileBackupFullSizePath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.FullSizeResourceUrl(uiFile.Name));
                                string fileBackupPreviewPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(uiFile.Name));


                                // Image paths for the current location are built from ParentPath +
                                // ResourceItem before ResourceItem is overwritten below.
                                string fileThumbnailPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(mParentPath + mResourceItem));
                                string fileFullSizePath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.FullSizeResourceUrl(mParentPath + mResourceItem));
                                string filePreviewPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(mParentPath + mResourceItem));

                                // Each of the three images is moved only if it exists;
                                // CreateDirectory does nothing when the folder is already there,
                                // and copying without overwrite throws if the target image already
                                // exists.
                                if (File.Exists(fileThumbnailPath))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(fileBackupThumbnailPath));
                                    File.Copy(fileThumbnailPath, fileBackupThumbnailPath, false);
                                    File.Delete(fileThumbnailPath);
                                }
                                if (File.Exists(fileFullSizePath))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(fileBackupFullSizePath));
                                    File.Copy(fileFullSizePath, fileBackupFullSizePath, false);
                                    File.Delete(fileFullSizePath);
                                }
                                if (File.Exists(filePreviewPath))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(fileBackupPreviewPath));
                                    File.Copy(filePreviewPath, fileBackupPreviewPath, false);
                                    File.Delete(filePreviewPath);
                                }
                            }

                            FileInfo fi = new FileInfo(fileOld);
                            // FileInfo.Name keeps only the file name and extension, which becomes
                            // the new ResourceItem.
                            mResourceItem = fi.Name;
                        }


                        // The database row is found by the old URL (ParentPath + the original
                        // item) and given the new name, which is why the file is moved before this
                        // call.
                        string resourceUrl = filePath;
                        string resourceName = uiFile.Name;

                        BLHelper.ResourcesModify(
                            this.UserName,
                            resourceUrl,
                            resourceName,
                            uiFile.Tag, uiFile.Title, uiFile.Summary, uiFile.Description, uiFile.Hidden,
                            uiFile.Approved, uiFile.ApproveMessage,
                            uiFile.Score
                        );

                        #region Notify
                        // The approval result is mailed only when Notify is 1.
                        if (uiFile.Notify == 1)
                        {
                            string subject = string.Format("[{0}] [{1}] {2}", uiFile.Title, uiFile.FileDate, CommonHelper.GetResourceString("KnowledgeApproveSave_CS_Execute_NotifySubject", "审核结果"));

                            string approveBody = "";
                            // An approved resource gets green "passed" text and any other value
                            // gets red "failed" text; both versions list the current user as the
                            // approver and include the approval message.
                            if (uiFile.Approved == (int)YesNo.Yes)
                            {
                                approveBody = string.Format(
                                    "<p><b>{0}: </b><span style='color:#00aa00;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>"

                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果")
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultPassed", "审核通过")
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者")
                                    , this.UserName
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见")
                                    , uiFile.ApproveMessage
                                    );
                            }
                            else
                            {
                                approveBody = string.Format(
                                    "<p><b>{0}: </b><span style='color:#ff0000;'>{1}</span></p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>"

                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果")
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultFailed", "审核没有通过")
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者")
                                    , this.UserName
                                    , CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见")
                                    , uiFile.ApproveMessage
                                    );
                            }

                            // The current user's profile supplies the signature name and the email
                            // address passed to PortalMail.
                            UserProfile userProfileApprove = UIHelper.GetUserProfile(this.UserName);

                            StringBuilder body = new StringBuilder();
                            body.AppendFormat(
                                "<p><b>{0}: </b>{1}</p>"
                                , CommonHelper.GetResourceString("ResourceApproveSave_CS_Execute_NotifyBodyResourceTitle", "文件名称")
                                , uiFile.Title
                            );
                            body.AppendFormat(
                                "<p><b>{0}: </b>{1}</p>"
                                , CommonHelper.GetResourceString("ResourceApproveQuery_CS_Render_FileDate", "文件日期")
                                , uiFile.FileDate
                            );
                            body.Append(approveBody);

                            // The mail ends with the server's local time and the approver's first
                            // and last name.
                            body.AppendFormat(
                                "<p>{0}<br/>{1} {2}</p>"
                                , DateTime.Now.ToString()
                                , userProfileApprove.FirstName
                                , userProfileApprove.LastName
                            );


                            string attachment = "";

                            // The primary and backup SMTP settings are both passed, along with
                            // uiFile.NotifyEmail, the approver's address, the subject, the HTML
                            // body and an empty attachment.
                            PortalMail mail = new PortalMail(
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

                                uiFile.NotifyEmail,
                                userProfileApprove.Email,
                                subject,
                                body.ToString(),
                                attachment
                            );
                            mail.Execute();
                        }
                        #endregion

                        // An uploaded preview image is stored for uiFile.Name, that is, under the
                        // new name.
                        if (uiFile.ResourcePreviewImage != null)
                        {
                            string previewPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(uiFile.Name));
                            string thumbnailPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(uiFile.Name));
                            string dPreviewDirectory = Path.GetDirectoryName(previewPath);
                            string dThumbnailDirectory = Path.GetDirectoryName(thumbnailPath);
                            if (!Directory.Exists(dPreviewDirectory)) Directory.CreateDirectory(dPreviewDirectory);
                            if (!Directory.Exists(dThumbnailDirectory)) Directory.CreateDirectory(dThumbnailDirectory);

                            // The same upload is saved twice, once to the preview path and once to
                            // the thumbnail path, and each copy is then resized to its own size.
                            uiFile.ResourcePreviewImage.SaveAs(previewPath);
                            uiFile.ResourcePreviewImage.SaveAs(thumbnailPath);

                            // The first run of digits in the option is used as the size, so
                            // "640px" becomes 640; 400 and 250 are passed as the fallback values
                            // when no number is found.
                            int previewWidth = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("PreviewWidth"), @"[\d]+").Value, 400);
                            int previewHeight = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("PreviewHeight"), @"[\d]+").Value, 250);
                            CommonHelper.ResizePicture(previewPath, previewWidth, previewHeight);

                            // The thumbnail size is read the same way as the preview size, with
                            // 100 by 100 passed as the fallback values.
                            int ThumbnailWidth = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"[\d]+").Value, 100);
                            int ThumbnailHeight = CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailHeight"), @"[\d]+").Value, 100);
                            CommonHelper.ResizePicture(thumbnailPath, ThumbnailWidth, ThumbnailHeight);
                        }

                        // An uploaded preview video is saved as it is under the new name, with no
                        // resizing, after its folder is created.
                        if (uiFile.ResourcePreviewVideo != null)
                        {
                            string previewPath = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewVideoResourceUrl(uiFile.Name));
                            string dPreviewDirectory = Path.GetDirectoryName(previewPath);
                            if (!Directory.Exists(dPreviewDirectory)) Directory.CreateDirectory(dPreviewDirectory);

                            uiFile.ResourcePreviewVideo.SaveAs(previewPath);
                        }

                        #endregion
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
