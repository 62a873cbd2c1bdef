/*
 * Builds the HTML for choosing which backup to restore and turns the posted choice into
 * parameters. Render lists each subdirectory of the backup folder oldest first, with a radio
 * button and a delete link; when there are none, it shows a single not-found row instead. It
 * records the outcome in mBackupExists. Radio values and link parameters carry names passed
 * through PortalFuscator.Fuscate. BuildStoredProcedureParameterValues applies UnFuscate, screens
 * the result with IsBackupInstanceName and reads the folder's timestamp. BackupExists only
 * reflects the folder after Render has run on the same instance.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI.Admin.Maintain;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;
using PortalFuscator = PortalComponent.BL.PortalFuscator;

namespace PortalComponent.UI.Admin.Maintain
{
	public class DataRestoreUI : PortalComponentBase
	{
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        public string BackupPhysicalPath
        {
            get { return mBackupPhysicalPath; }
            set { mBackupPhysicalPath = value; }
        }

        public string BackupInstance
        {
            get { return mBackupInstance; }
            set { mBackupInstance = value; }
        }

        public string BackupInstanceDate
        {
            get { return mBackupInstanceDate; }
            set { mBackupInstanceDate = value; }
        }

        /// <summary>
        /// Read-only; false until a Render call on this instance finds at least one backup
        /// subdirectory.
        /// </summary>
        public bool BackupExists
        {
            get { return mBackupExists; }
        }

        #region private member

        public bool PrintFriendly = false;

        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// Joined directly with an instance name and a trailing backslash, so it must end with a
        /// path separator. It must be set before Render, since an empty path makes the
        /// DirectoryInfo constructor throw.
        /// </summary>
        private string mBackupPhysicalPath = "";

        private string mBackupInstance = "";
        private string mBackupInstanceDate = "";

        /// <summary>
        /// Set only by Render, after the rows are written. If Render throws before that point, the
        /// previous value stays.
        /// </summary>
        private bool mBackupExists = false;

        #endregion

        public DataRestoreUI()
		{
		}

        public DataRestoreUI(string pUserName,
            string pBaseUrl,
            string pClientImagesLogicalPath,
            string pThisContextPage,
            string pBackupPhysicalPath)
		{
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            // Goes through the property setter, which stores into mBackupPhysicalPath just as a
            // direct assignment would.
            BackupPhysicalPath = pBackupPhysicalPath;
		}

        public string Render()
        {
            string strRet = "";
            StringBuilder sb = new StringBuilder("");

            try
            {
                sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                PortalInput.PortalInput portalInput = new PortalInput.PortalInput();

                PortalRoundCornerGrid portalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("DataRestoreUI_CS_Render_RestoreHeader", "选择备份实例"));
                sb.Append(portalRoundCornerGrid.Render());

                sb.AppendFormat("<table {0}>\n",
                    "width='100%' border='0' cellspacing='0' cellpadding='8'");

                System.IO.DirectoryInfo dir1 = new System.IO.DirectoryInfo(mBackupPhysicalPath);
                // Creating the folder on first use means a fresh install shows the not-found row
                // instead of failing.
                if (!dir1.Exists) dir1.Create();

                if (dir1.GetDirectories().Length > 0)
                {
                    System.IO.DirectoryInfo[] subdirs = dir1.GetDirectories();
                    // Sorted with the same ascending LastWriteTime comparer as the backup page, so
                    // the newest backup is the last row.
                    Array.Sort(subdirs, new BackupInstanceComparer());

                    foreach (System.IO.DirectoryInfo di in subdirs)
                    {
                        // URL-encoding follows fuscating, so whatever Fuscate returns travels
                        // intact as the BackupInstance query value to DeleteBackup.aspx in Confirm
                        // mode.
                        string urlDeleteBackup = String.Format("{0}&BackupInstance={1}#UiBookmark",
                            CommonHelper.AttachMenuContextPageMode2Url("DeleteBackup.aspx",
                                                                        CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                        PageModeEnum.Confirm),
                            System.Web.HttpContext.Current.Server.UrlEncode(PortalFuscator.PortalFuscator.Fuscate(di.Name)));
                        urlDeleteBackup = CommonHelper.AttachPrintFriendly2Url(urlDeleteBackup, PrintFriendly);

                        sb.Append("<tr>\n");
                        // Every row is marked checked. With several checked radios in one group,
                        // browsers keep the last one, so the newest backup is preselected.
                        sb.AppendFormat("<td class='GridNormal' style='width:1%;border-width:0px 1px 1px 1px;'><input type='radio' class='GridNormalInput' id='radioBackupInstance' name='radioBackupInstance' value='{0}' checked='true' /></td>\n",
                            CommonHelper.HtmlEscape(PortalFuscator.PortalFuscator.Fuscate(di.Name)));
                        sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 0px;'>{0} {1}<a href='{2}' style='margin-left:20px;' title='{3}' alt='{3}'>{4}</a></td>\n",
                            di.LastWriteTime.ToShortDateString(),
                            di.LastWriteTime.ToShortTimeString(),
                            CommonHelper.HtmlEscape(urlDeleteBackup),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupInstanceDelete", "删除")),
                            CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupInstanceDelete", "删除"));
                        sb.Append("</tr>\n");
                    }

                    // Lets a caller that reads BackupExists after Render know that at least one
                    // backup row can be selected.
                    mBackupExists = true;
                }
                else
                {
                    // With no backups, no radio is rendered, so a post from this page carries no
                    // radioBackupInstance value; the empty result is then rejected by
                    // IsBackupInstanceName.
                    sb.Append("<tr>\n");
                    sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 1px;'>{0}</td>\n",
                            CommonHelper.GetResourceString("DataRestoreUI_CS_Render_BackupInstanceNotFound", "未发现备份"));
                    sb.Append("</tr>\n");

                    mBackupExists = false;
                }

                sb.Append("</table>\n");

                PortalRoundCornerGrid portalRoundCornerGrid1 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,
                    CommonHelper.GetResourceString("DataRestoreUI_CS_Render_RestoreDescription", "备份恢复描述"));
                sb.Append(portalRoundCornerGrid1.Render());

                strRet = sb.ToString();
            }

            catch (Exception e)
            {
                strRet = "";

                // Rethrows, so a failure in file access or resource lookup reaches the caller, and
                // the empty strRet set above is never returned.
                throw e;
            }

            return strRet;
        }

        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            HttpRequest Request = HttpContext.Current.Request;

            PortalHashTable parameterValues = new PortalHashTable();

            // Starting from the current fields means the date keeps its earlier value when the
            // posted name matches no folder.
            string LocalBackupInstance = mBackupInstance;
            string LocalBackupInstanceDate = mBackupInstanceDate;

            #region {Get POST Variables}

            // UnFuscate is applied to the trimmed form value after ReplaceNullString.
            LocalBackupInstance = PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(Request.Form["radioBackupInstance"]).Trim());
            // A rejected value becomes empty rather than being used to build a path.
            if (!IsBackupInstanceName(LocalBackupInstance)) LocalBackupInstance = "";

            // With an empty name this path is the backup folder itself plus a backslash. If it
            // exists, the date recorded is that folder's own last write time.
            System.IO.DirectoryInfo dir1 = new System.IO.DirectoryInfo(String.Format("{0}{1}\\", mBackupPhysicalPath, LocalBackupInstance));
            if (dir1.Exists) LocalBackupInstanceDate = String.Format("{0} {1}", dir1.LastWriteTime.ToShortDateString(), dir1.LastWriteTime.ToShortTimeString());

            #endregion

            #region {Save POST Variables}

            // Writing back to the fields lets the BackupInstance and BackupInstanceDate properties
            // report the posted choice after this call.
            mBackupInstance = LocalBackupInstance;
            mBackupInstanceDate = LocalBackupInstanceDate;

            parameterValues.Add("BackupInstance", LocalBackupInstance);
            parameterValues.Add("BackupInstanceDate", LocalBackupInstanceDate);

            #endregion
            
            return parameterValues;
        }

        /// <summary>
        /// Does nothing; Render reads the backup folder directly each time it runs.
        /// </summary>
        public void DataBind()
        {
        }

        /// <summary>
        /// Rejects null or empty text, '.', '..' and any name containing a character invalid in a
        /// file name, path separators among them on Windows. The value can therefore name only one
        /// entry directly under the backup folder.
        /// </summary>
        private static bool IsBackupInstanceName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name != "." && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

    }
}
