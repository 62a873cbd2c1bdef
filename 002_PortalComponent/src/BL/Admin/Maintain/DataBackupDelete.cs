/*
 * Deletes one backup instance folder, with everything in it, under BackupPhysicalPath; the folder
 * name is BackupInstance passed through PortalFuscator.UnFuscate.
 */
using System;
using System.Web;
using System.IO;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataBackupDelete 的摘要说明。
    /// </summary>
    public class DataBackupDelete : PortalComponentBase
    {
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

        public DataBackupDelete() { ; }

        public DataBackupDelete(string pUserName
            , string pBackupPhysicalPath
            , string pBackupInstance
            )
        {
            UserName = pUserName;
            mBackupPhysicalPath = pBackupPhysicalPath;
            mBackupInstance = pBackupInstance;
        }

        public void Execute()
        {
            try
            {
                // Uses the same path rule as DataBackup.Execute, so BackupPhysicalPath needs a
                // trailing backslash and the instance value must be in the form DataBackup
                // receives. If the folder is missing, nothing happens and no error is raised.
                DirectoryInfo vDirectoryInfo = new DirectoryInfo(string.Format("{0}{1}\\", BackupPhysicalPath , PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance)));
                if (vDirectoryInfo.Exists) vDirectoryInfo.Delete(true);
            }
            catch (Exception pErr) { throw pErr; }
        }
    }
}
