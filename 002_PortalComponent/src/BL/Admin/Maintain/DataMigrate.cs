/*
 * Builds a site migration package: a zip of the whole site with a fresh database script, its
 * connection string blanked and a migrate.flag file added. Execute checks for the Setup folder,
 * empties the migration folder and copies the site into a new folder under the system temp path,
 * skipping configured folders and the migration folder. It then writes the database script into
 * the copy with DataBackup.BackupDatabase, edits the copy's web.config, zips the copy into the
 * migration folder and deletes the copy. Needs HttpContext.Current for path mapping.
 */
using System;
using System.Web;
using System.Text;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using ICSharpCode.SharpZipLib.Zip;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataMigrate 的摘要说明。
    /// </summary>
    public class DataMigrate : PortalComponentBase
    {
        #region
        private string mMigratePhysicalPath = "";
        public string MigratePhysicalPath
        {
            get { return mMigratePhysicalPath; }
            set { mMigratePhysicalPath = value; }
        }
        #endregion

        #region
        public DataMigrate() { ; }

        public DataMigrate(string pUserName
            , string pBaseUrl
            , string pMigratePhysicalPath
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;

            mMigratePhysicalPath = pMigratePhysicalPath;
        }
        #endregion

        public void Execute()
        {
            try
            {
                // Stops with a localized error, before any folder is touched, when the site has no
                // Setup folder.
                if (!Directory.Exists(HttpContext.Current.Server.MapPath(string.Format("{0}Setup", BaseUrl))))
                    throw new Exception(CommonHelper.GetResourceString("DataMigrate_CS_Execute_SetupFolderMissing", "系统无法找到 Setup 文件夹"));
                // A new GUID names both the temporary copy and the zip, so each run gets its own
                // work folder and package name.
                string vPathInstance = Guid.NewGuid().ToString();
                // The package is laid out outside the web root: a web.config written under it restarts the application mid-request.
                string vWorkPhysicalPath = Path.GetTempPath();
                // Recreating the migration folder empty removes earlier packages, so after a
                // successful run it holds only the package built by that run.
                if (!Directory.Exists(mMigratePhysicalPath))
                    Directory.CreateDirectory(mMigratePhysicalPath);
                else
                {
                    Directory.Delete(mMigratePhysicalPath, true);
                    Directory.CreateDirectory(mMigratePhysicalPath);
                }
                StringBuilder sb = new StringBuilder("");
                // Folder names here are relative to the site root, not to Writable as in
                // DataBackup. Empty entries from the \r\n split are skipped the same way.
                string[] excludeFolders = CommonHelper.GetOption("MigrateExcludeFolders").Trim().Split(Environment.NewLine.ToCharArray());
                foreach (string exludeFolder in excludeFolders)
                    if (exludeFolder.Trim().Length > 0)
                    {
                        string vExcludeFolder = CommonHelper.PathTrim(HttpContext.Current.Server.MapPath(string.Format("{0}{1}", BaseUrl, exludeFolder)), "\\");
                        sb.AppendFormat("{0}{1}", vExcludeFolder, Environment.NewLine);
                    }
                // The migration folder is put on the exclusion list as a full path, in case it
                // lies inside the site being copied.
                string MigratePhysicalPathTrim = CommonHelper.PathTrim(Path.GetFullPath(mMigratePhysicalPath.Trim()), Path.DirectorySeparatorChar.ToString());
                sb.AppendFormat("{0}", MigratePhysicalPathTrim);
                string[] excludeFoldersEx = sb.ToString().Split(Environment.NewLine.ToCharArray());
                // DirectoryCopy makes only the subfolders, so the package folder is made first.
                Directory.CreateDirectory(string.Format("{0}{1}\\", vWorkPhysicalPath, vPathInstance));
                CommonHelper.DirectoryCopy(HttpContext.Current.Server.MapPath(BaseUrl), string.Format("{0}{1}\\", vWorkPhysicalPath, vPathInstance), excludeFoldersEx);
                // BackupDatabase writes to this path inside the copied Setup folder, so the
                // package carries the current database content there.
                DataBackup.BackupDatabase(string.Format("{0}{1}\\Setup\\database\\6.SystemDictionaryInserts.txt", vWorkPhysicalPath, vPathInstance));
                string webconfigPhysicalPath = string.Format("{0}{1}\\web.config", vWorkPhysicalPath, vPathInstance);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(webconfigPhysicalPath);
                // Only appSettings elements directly under the root element are searched. The
                // BuiltInConnectionString entry, matched case-insensitively, gets an empty value,
                // so the package carries no connection string. Child nodes without a key
                // attribute, such as comments, are skipped.
                foreach (XmlNode xNode in xmlDoc.DocumentElement.ChildNodes)
                {
                    if (xNode.Name.Trim().ToLower() == "appSettings".ToLower())
                    {
                        foreach (XmlNode appSettingNode in xNode.ChildNodes)
                        {
                            if (appSettingNode.Attributes == null || appSettingNode.Attributes["key"] == null) continue;
                            if (appSettingNode.Attributes["key"].Value.Trim().ToLower() == "BuiltInConnectionString".ToLower()) appSettingNode.Attributes["value"].Value = "";
                        }
                    }
                }
                xmlDoc.Save(webconfigPhysicalPath);
                // An empty migrate.flag is created at the package root unless the copy already
                // brought one.
                string migrateFlagFile = string.Format("{0}{1}\\migrate.flag", vWorkPhysicalPath, vPathInstance);
                if (!File.Exists(migrateFlagFile))
                {
                    FileStream fsCreate = File.Create(migrateFlagFile);
                    fsCreate.Close();
                    fsCreate = null;
                }
                string sourceDirectoryToPack = string.Format("{0}{1}\\", vWorkPhysicalPath, vPathInstance);
                // MigratePhysicalPath needs a trailing separator, because the GUID and ".zip" are
                // appended directly.
                string destinationZipFile = string.Format("{0}{1}.zip", mMigratePhysicalPath, vPathInstance);
                CommonHelper.ZipFolder(Path.GetFullPath(sourceDirectoryToPack), destinationZipFile);
                // The temporary copy is removed once the zip is written, so only the zip remains.
                Directory.Delete(sourceDirectoryToPack, true);
            }
            catch (Exception pErr) { throw pErr; }
        }
    }
}
