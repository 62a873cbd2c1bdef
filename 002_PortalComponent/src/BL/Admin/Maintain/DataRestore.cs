/*
 * Restores one backup instance made by DataBackup: it copies the instance's Application folder
 * back over the writable folder, then replays its database script batch by batch. The instance
 * folder is BackupPhysicalPath plus BackupInstance passed through PortalFuscator.UnFuscate, the
 * same rule DataBackup uses. So both classes must be given the same values for a restore to find
 * its backup.
 */
using System;
using System.Web;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataRestore 的摘要说明。
    /// </summary>
    public class DataRestore : PortalComponentBase
    {
        #region Fields
        private string mWritablePhysicalPath = "";
        public string WritablePhysicalPath
        {
            get { return mWritablePhysicalPath; }
            set { mWritablePhysicalPath = value; }
        }

        private string mBackupPhysicalPath = "";
        public string BackupPhysicalPath
        {
            get { return mBackupPhysicalPath; }
            set { mBackupPhysicalPath = value; }
        }

        private string mBackupInstance = "";
        public string BackupInstance
        {
            get { return mBackupInstance; }
            set { mBackupInstance = value; }
        }
        // The backup's folder name under BackupPhysicalPath, as Execute reads it from BackupInstance.
        public string BackupFolder { get { return PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance); } }
        #endregion

        #region Constructor
        public DataRestore() { ; }

        public DataRestore(string pUserName
            , string pWritablePhysicalPath
            , string pBackupPhysicalPath
            , string pBackupInstance
            )
        {
            UserName = pUserName;
            mWritablePhysicalPath = pWritablePhysicalPath;
            mBackupPhysicalPath = pBackupPhysicalPath;
            mBackupInstance = pBackupInstance;
        }
        #endregion

        public void Execute()
        {
            try
            {
                string vBackupInstance = string.Format("{0}{1}\\", mBackupPhysicalPath, PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance));
                // Files are copied back only when the instance folder exists, and the copy is
                // given no exclusion list.
                if (Directory.Exists(vBackupInstance)) CommonHelper.DirectoryCopy(string.Format("{0}Application\\", vBackupInstance), mWritablePhysicalPath);
                string vBackupScriptsFilePath = string.Format("{0}{1}\\Database\\DatabaseBackup.txt", mBackupPhysicalPath, PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance));
                // A missing script file skips the database step, so an instance that holds only
                // files restores only files.
                if (File.Exists(vBackupScriptsFilePath))
                {
                    // The file is read as UTF-16 to match what BackupDatabase writes.
                    StreamReader sr = new StreamReader(File.OpenText(vBackupScriptsFilePath).BaseStream, Encoding.Unicode);
                    string vBackupScriptInLine = sr.ReadToEnd();
                    sr.Close();
                    // Splits on lines that hold only GO, in any case, with surrounding whitespace.
                    // The "GO " lines DataBackup writes end in a space and \r, and \s* matches
                    // both. GO is a client batch separator rather than T-SQL, so it has to be
                    // removed before execution.
                    Regex vRegex = new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    string[] vSqlStatements = vRegex.Split(vBackupScriptInLine);
                    // Each non-blank piece runs as its own command, in file order, so each table's
                    // triggers are disabled before its rows are deleted and re-inserted. Blank
                    // pieces, such as the one between two adjacent GO lines, are skipped.
                    foreach (string vSql in vSqlStatements)
                        if (vSql.Trim().Length > 0)
                        {
                            ExecuteSQL vExecuteSQL = new ExecuteSQL(CommonHelper.BuiltInConnectionString, vSql);
                            bool vExecuteResultBoolean = (bool)vExecuteSQL.Execute(ExecuteSQLReturnObjectTypeEnum.Boolean);
                        }
                }
            }
            catch (Exception pErr) { throw pErr; }
        }
    }
}
