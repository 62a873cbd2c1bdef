/*
 * Builds the HTML for the site-migration page. Every file in the migration folder is shown with
 * its last write time, a download link and a delete link; when the folder is empty, a single
 * placeholder row is shown instead. A row linking to the exclude-folders URL from
 * GlobalObject.SaveOptionUrl always follows. The physical path is used to enumerate files and the
 * logical path to build download URLs, so both must point at the same folder.
 * BuildStoredProcedureParameterValues returns an empty table and DataBind does nothing, so Render
 * is the only method here that produces output.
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

namespace PortalComponent.UI.Admin.Maintain
{
	public class DataMigrateUI : PortalComponentBase
	{
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        public string MigrateLogicalPath
        {
            get { return mMigrateLogicalPath; }
            set { mMigrateLogicalPath = value; }
        }

        public string MigratePhysicalPath
        {
            get { return mMigratePhysicalPath; }
            set { mMigratePhysicalPath = value; }
        }

        #region private member

        /// <summary>
        /// Passed to AttachPrintFriendly2Url so each delete link keeps the print-friendly mode of
        /// the current page.
        /// </summary>
        public bool PrintFriendly = false;

        private string mClientImagesLogicalPath = "";

        /// <summary>
        /// Prefixed directly to each file name to form the download URL, so it must end with a
        /// slash. For example, '/migrate/' and a file 'site.zip' give '/migrate/site.zip'.
        /// </summary>
        private string mMigrateLogicalPath = "";
        /// <summary>
        /// Enumerated with GetFiles and created if missing. The parameterless constructor leaves it
        /// empty, and an empty path makes the DirectoryInfo constructor throw, so it must be set
        /// before Render.
        /// </summary>
        private string mMigratePhysicalPath = "";

        #endregion

        public DataMigrateUI()
		{
		}

        public DataMigrateUI(string pUserName,
            string pBaseUrl,
            string pClientImagesLogicalPath,
            string pThisContextPage,
            string pMigrateLogicalPath,
            string pMigratePhysicalPath)
		{
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            ThisContextPage = pThisContextPage;
            mMigrateLogicalPath = pMigrateLogicalPath;
            mMigratePhysicalPath = pMigratePhysicalPath;
		}

        public string Render()
        {
            string strRet = "";
            StringBuilder sb = new StringBuilder("");

            try
            {
                sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                PortalRoundCornerGrid portalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateHeader", "站点迁移"));
                sb.Append(portalRoundCornerGrid.Render());

                sb.AppendFormat("<table {0}>\n",
                    "width='100%' border='0' cellspacing='0' cellpadding='8'");

                System.IO.DirectoryInfo dir1 = new System.IO.DirectoryInfo(mMigratePhysicalPath);
                // Creating the folder first means a fresh install shows the placeholder row
                // instead of failing.
                if (!dir1.Exists) dir1.Create();
                
                if (dir1.GetFiles().Length > 0)
                {
                    // GetFiles does not guarantee any order and no sort is applied, so rows follow
                    // whatever order the file system reports.
                    System.IO.FileInfo[] files = dir1.GetFiles();

                    foreach (System.IO.FileInfo fi in files)
                    {
                        // The URL is the logical folder plus the file name; it is HTML-escaped
                        // when written into the href.
                        string urlDownload = String.Format("{0}{1}",
                            mMigrateLogicalPath,
                            fi.Name);

                        // The delete link names only the page, the active menu and Confirm mode,
                        // not a file, so every row gets the same URL.
                        string urlDeleteMigrate = String.Format("{0}#UiBookmark",
                            CommonHelper.AttachMenuContextPageMode2Url("DeleteMigrate.aspx",
                                                                        CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                        PageModeEnum.Confirm));
                        urlDeleteMigrate = CommonHelper.AttachPrintFriendly2Url(urlDeleteMigrate, PrintFriendly);

                        sb.Append("<tr>\n");
                        sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 1px;'>{0} {1} <a href='{2}' style='margin-left:20px;' title='{3}' alt='{3}'>{4}</a> <a href='{5}' style='margin-left:20px;' title='{6}' alt='{6}'>{7}</a></td>\n",
                            fi.LastWriteTime.ToShortDateString(),
                            fi.LastWriteTime.ToShortTimeString(),
                            CommonHelper.HtmlEscape(urlDownload),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateInstanceDownload", "下载")),
                            CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateInstanceDownload", "下载"),
                            CommonHelper.HtmlEscape(urlDeleteMigrate),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateInstanceDelete", "删除")),
                            CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateInstanceDelete", "删除"));
                        sb.Append("</tr>\n");
                    }
                }
                else
                {
                    // Shown only when the folder holds no files, so the table never appears with
                    // just the exclude-folders row.
                    sb.Append("<tr>\n");
                    sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 1px;'>{0}</td>\n",
                        CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateInstanceMissing", "尚未生成迁移安装包"));
                    sb.Append("</tr>\n");
                }

                // Taken from the shared SaveOptionUrl table and used, HTML-escaped, as the href of
                // a link opened in a new window.
                string MigrateExcludeFolders = (string)GlobalObject.SaveOptionUrl["MigrateExcludeFolders"];

                sb.Append("<tr>\n");
                sb.AppendFormat("<td class='GridNormal' style='border-width:0px 1px 1px 1px;'><a class='GridNormal' href='{0}' target='_blank'>{1}</a></td>\n",
                    CommonHelper.HtmlEscape(MigrateExcludeFolders),
                    CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateExcludeFolders", "站点迁移排除以下目录"));
                sb.Append("</tr>\n");

                sb.Append("</table>\n");

                PortalRoundCornerGrid portalRoundCornerGrid1= new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,
                    CommonHelper.GetResourceString("DataMigrateUI_CS_Render_MigrateDescription", "描述"));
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

        /// <summary>
        /// Returns an empty table: no form values are added, so callers get no parameters from this
        /// page.
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            HttpRequest Request = HttpContext.Current.Request;

            PortalHashTable parameterValues = new PortalHashTable();

            return parameterValues;
        }

        /// <summary>
        /// Does nothing; Render reads the migration folder directly each time it runs.
        /// </summary>
        public void DataBind()
        {
        }

    }
}
