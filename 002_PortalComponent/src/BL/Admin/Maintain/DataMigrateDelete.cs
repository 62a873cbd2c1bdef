/*
 * Empties the migration folder, deleting every file and every subfolder with its contents, while
 * keeping the folder itself; a missing folder is left alone.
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
    /// DataMigrateDelete 的摘要说明。
    /// </summary>
    public class DataMigrateDelete : PortalComponentBase
    {
        private string mMigratePhysicalPath = "";
        public string MigratePhysicalPath
        {
            get { return mMigratePhysicalPath; }
            set { mMigratePhysicalPath = value; }
        }

        public DataMigrateDelete() { ; }

        public DataMigrateDelete(string pUserName
            , string pMigratePhysicalPath
            )
        {
            UserName = pUserName;
            mMigratePhysicalPath = pMigratePhysicalPath;
        }

        public void Execute()
        {
            try
            {
                DirectoryInfo vMigrateDirInfo = new DirectoryInfo(MigratePhysicalPath);
                if (vMigrateDirInfo.Exists)
                {
                    // FileInfo and DirectoryInfo are both sealed, so the exact type comparisons
                    // match every entry GetFileSystemInfos returns. Unlike DataMigrate, which
                    // deletes and recreates the folder, this leaves the folder in place.
                    foreach (FileSystemInfo vFileSystemInfo in vMigrateDirInfo.GetFileSystemInfos())
                        if (typeof(FileInfo) == vFileSystemInfo.GetType())
                            ((FileInfo)vFileSystemInfo).Delete();
                        else if (typeof(DirectoryInfo) == vFileSystemInfo.GetType())
                            ((DirectoryInfo)vFileSystemInfo).Delete(true);
                }
            }
            catch (Exception pErr) { throw pErr; }
        }
    }
}
