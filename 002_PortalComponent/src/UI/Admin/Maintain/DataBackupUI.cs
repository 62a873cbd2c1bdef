/*
 * Builds the HTML for picking a backup instance and turns the posted choice back into parameters.
 * Render lists every subdirectory of the backup folder, oldest first via BackupInstanceComparer,
 * each as a radio button with a delete link, and then adds a pre-checked row for a new instance.
 * Radio values and link parameters carry folder names passed through PortalFuscator.Fuscate.
 * BuildStoredProcedureParameterValues applies UnFuscate to the posted value, screens it with
 * IsBackupInstanceName and reads the folder's timestamp. It stores the name and date in
 * mBackupInstance and mBackupInstanceDate as well as returning them, so the properties reflect the
 * last posted request.
 */
using System;
using System.Collections;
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
	public class DataBackupUI : PortalComponentBase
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

        #region private member

        /// <summary>
        /// Passed to AttachPrintFriendly2Url so each delete link keeps the print-friendly mode of
        /// the current page.
        /// </summary>
        public bool PrintFriendly = false;

        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// Joined directly with an instance name and a trailing backslash in
        /// BuildStoredProcedureParameterValues, so it must already end with a path separator. The
        /// parameterless constructor leaves it empty, and an empty path makes the DirectoryInfo
        /// constructor throw, so it must be set before Render.
        /// </summary>
        private string mBackupPhysicalPath = "";

        private string mBackupInstance = "";
        /// <summary>
        /// Filled from the chosen folder's last write time as the short date and short time joined
        /// by one space, in the current culture's format.
        /// </summary>
        private string mBackupInstanceDate = "";

        #endregion

        public DataBackupUI()
		{
		}

        public DataBackupUI(string pUserName,
            string pBaseUrl,
            string pClientImagesLogicalPath,
            string pThisContextPage,
            string pBackupPhysicalPath)
		{
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mBackupPhysicalPath = pBackupPhysicalPath;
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
                    CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupHeader", "选择备份实例"));
                sb.Append(portalRoundCornerGrid.Render());

                sb.AppendFormat("<table {0}>\n",
                    "width='100%' border='0' cellspacing='0' cellpadding='8'");

                System.IO.DirectoryInfo dir1 = new System.IO.DirectoryInfo(mBackupPhysicalPath);
                // Creating the folder on first use lets the listing below run on a fresh install
                // instead of failing.
                if (!dir1.Exists) dir1.Create();

                if (dir1.GetDirectories().Length > 0)
                {
                    System.IO.DirectoryInfo[] subdirs = dir1.GetDirectories();
                    // Ascending LastWriteTime puts the oldest backup at the top and the most
                    // recent just above the new-instance row.
                    Array.Sort(subdirs, new BackupInstanceComparer());

                    foreach (System.IO.DirectoryInfo di in subdirs)
                    {
                        // URL-encoding is applied after fuscating, so whatever Fuscate returns
                        // travels intact as the BackupInstance query value to DeleteBackup.aspx in
                        // Confirm mode. The #UiBookmark fragment scrolls back to the anchor
                        // written at the top.
                        string urlDeleteBackup = String.Format("{0}&BackupInstance={1}#UiBookmark",
                            CommonHelper.AttachMenuContextPageMode2Url("DeleteBackup.aspx",
                                                                        CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                        PageModeEnum.Confirm),
                            System.Web.HttpContext.Current.Server.UrlEncode(PortalFuscator.PortalFuscator.Fuscate(di.Name)));
                        urlDeleteBackup = CommonHelper.AttachPrintFriendly2Url(urlDeleteBackup, PrintFriendly);

                        sb.Append("<tr>\n");
                        // The radio value is the same fuscated name, HTML-escaped for the
                        // attribute. This is what BuildStoredProcedureParameterValues reads back
                        // from radioBackupInstance.
                        sb.AppendFormat("<td class='GridNormal' style='width:1%;border-width:0px 1px 1px 1px;'><input type='radio' class='GridNormalInput' id='radioBackupInstance' name='radioBackupInstance' value='{0}' /></td>\n",
                            CommonHelper.HtmlEscape(PortalFuscator.PortalFuscator.Fuscate(di.Name)));
                        sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 0px;'>{0} {1}<a href='{2}' style='margin-left:20px;' title='{3}' alt='{3}'>{4}</a></td>\n",
                            di.LastWriteTime.ToShortDateString(),
                            di.LastWriteTime.ToShortTimeString(),
                            CommonHelper.HtmlEscape(urlDeleteBackup),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupInstanceDelete", "删除")),
                            CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupInstanceDelete", "删除"));
                        sb.Append("</tr>\n");
                    }
                }

                // Taken from the shared SaveOptionUrl table and used, HTML-escaped, as the href of
                // the exclude-folders link opened in a new window.
                string BackupExcludeFolders = (string)GlobalObject.SaveOptionUrl["BackupExcludeFolders"];

                sb.Append("<tr>\n");
                // The new-instance row is checked by default, and its value is a fresh GUID
                // fuscated like the real names. On post it unfuscates to a name that passes
                // IsBackupInstanceName but matches no existing folder, so BackupInstanceDate keeps
                // its prior value.
                sb.AppendFormat("<td class='GridNormal' style='width:1%;border-width:0px 1px 1px 1px;'><input type='radio' class='GridNormalInput' id='radioBackupInstance' name='radioBackupInstance' value='{0}' checked='true' /></td>\n",
                    CommonHelper.HtmlEscape(PortalFuscator.PortalFuscator.Fuscate(System.Guid.NewGuid().ToString())));
                sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 0px;'>{0}<span class='Separator'>(</span><a class='GridNormal' href='{1}' target='_blank'>{2}</a><span class='Separator'>)</span></td>\n",
                    CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupInstanceNew", "新建备份实例"),
                    CommonHelper.HtmlEscape(BackupExcludeFolders),
                    CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupExcludeFolders", "系统备份排除以下目录"));
                sb.Append("</tr>\n");

                sb.Append("</table>\n");

                PortalRoundCornerGrid portalRoundCornerGrid1 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,
                    CommonHelper.GetResourceString("DataBackupUI_CS_Render_BackupDescription", "备份描述"));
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

            // With an empty name this path is the backup folder itself plus a backslash. If that
            // folder exists, the date recorded is the folder's own last write time.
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
        /// entry directly under the backup folder. For example, "..\x" fails on its backslash.
        /// </summary>
        private static bool IsBackupInstanceName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name != "." && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

    }

    /// <summary>
    /// Orders DirectoryInfo objects by LastWriteTime ascending: a folder written earlier returns -1
    /// against a later one and so sorts first. Equal times return 0, and because Array.Sort is not
    /// stable, such ties may come out in either order. Arguments that are not DirectoryInfo throw
    /// InvalidCastException at the casts.
    /// </summary>
    public class BackupInstanceComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            System.IO.DirectoryInfo dx = (System.IO.DirectoryInfo)x;
            System.IO.DirectoryInfo dy = (System.IO.DirectoryInfo)y;

            DateTime cx = dx.LastWriteTime;
            DateTime cy = dy.LastWriteTime;

            if (cx > cy)
                return 1;
            else if (cx < cy)
                return -1;
            else
                return 0;
        }
    }
}
