/*
 * Deletes resource files under a resource folder, together with their thumbnail, full-size,
 * preview-image and preview-video companions, and removes each item's record through BLHelper. The
 * constructors only decide the list of logical paths: from DeleteConfirm's comma-separated list,
 * from one directory and name, or from a comma-separated name. Execute then maps each path to
 * disk, skips any that falls outside the folder from GetResourceFolderPhysicalPath, and deletes
 * whatever exists.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Resource
{
    public class RandomResourceDelete : PortalComponentBase, IDelete
    {
        /// <summary>
        /// Logical paths to delete; while this is null, Execute does nothing.
        /// </summary>
        private string[] mArrayDeleteList = null;
        private string mRandomResourceLogicalPath = "";
        public string RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath = value; }
        }
        private string mQueryPersistString = "";
        public string QueryPersistString
        {
            get { return mQueryPersistString; }
            set { mQueryPersistString = value; }
        }

        public RandomResourceDelete()
        {
            // null constructor
        }
        public RandomResourceDelete(string pUserName, string pRandomResourceLogicalPath)
        {
            UserName = pUserName;
            mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            DeleteConfirm DelConfirm = new DeleteConfirm();
            DelConfirm.BuildStoredProcedureParameterValues();
            // A blank list leaves the array null instead of holding one empty entry, so Execute
            // deletes nothing.
            if (DelConfirm.DeleteList.Trim().Length > 0)
            {
                mArrayDeleteList = DelConfirm.DeleteList.Split(',');
            }
            // QueryPersistString is filled only by this constructor.
            mQueryPersistString = DelConfirm.QueryPersistString;
        }
        public RandomResourceDelete(string pUserName, string pRandomResourceLogicalPath, string pRandomResourceDirectory, string pRandomResourceName)
        {
            UserName = pUserName;
            mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            // Joins the parts into one path: "~/Random/" + "photos" + "a.jpg" gives
            // "~/Random/photos/a.jpg", so the logical path is expected to end with '/'. Because
            // the result is split on ',', a name containing commas becomes several entries.
            mArrayDeleteList = string.Format("{0}{1}/{2}", pRandomResourceLogicalPath, pRandomResourceDirectory, pRandomResourceName).Split(',');
        }
        public RandomResourceDelete(string pUserName, string pRandomResourceLogicalPath, string pRandomResourceName)
        {
            UserName = pUserName;
            mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            // Each comma-separated piece is treated as a full logical path, not as a name relative
            // to the folder.
            mArrayDeleteList = pRandomResourceName.Split(',');
        }

        public void Execute()
        {
            try
            {
                if (mArrayDeleteList != null && mArrayDeleteList.Length >= 1)
                {
                    string ResourceFolderPhysicalPath = GetResourceFolderPhysicalPath();
                    for (int i = 0; i <= mArrayDeleteList.Length - 1; i++)
                    {
                        string RandomResourceLogicalPath = mArrayDeleteList[i].Trim();
                        string RandomResourcePhysicalPath = HttpContext.Current.Server.MapPath(RandomResourceLogicalPath);

                        FileInfo FilInfo = new FileInfo(RandomResourcePhysicalPath);
                        // Entries whose mapped path does not begin with the folder path (compared
                        // ignoring case) are skipped, and neither their files nor their records
                        // are touched.
                        if (!FilInfo.FullName.StartsWith(ResourceFolderPhysicalPath, StringComparison.OrdinalIgnoreCase)) continue;
                        // Companion paths are derived from the main file's full path. Each is
                        // deleted only if it exists, so a missing companion causes no exception.
                        FileInfo ThumbFilInfo = new FileInfo(CommonHelper.ThumbnailResourcePath(FilInfo.FullName));
                        FileInfo FullSizeFilInfo = new FileInfo(CommonHelper.FullSizeResourcePath(FilInfo.FullName));
                        FileInfo PreviewImageFilInfo = new FileInfo(CommonHelper.PreviewImageResourcePath(FilInfo.FullName));
                        FileInfo PreviewVideoFilInfo = new FileInfo(CommonHelper.PreviewVideoResourcePath(FilInfo.FullName));

                        if (FilInfo.Exists) FilInfo.Delete();
                        if (ThumbFilInfo.Exists) ThumbFilInfo.Delete();
                        if (FullSizeFilInfo.Exists) FullSizeFilInfo.Delete();
                        if (PreviewImageFilInfo.Exists) PreviewImageFilInfo.Delete();
                        if (PreviewVideoFilInfo.Exists) PreviewVideoFilInfo.Delete();

                        // The record is removed even when none of the files existed.
                        BLHelper.ResourcesDelete(UserName, RandomResourceLogicalPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop. Entries already processed stay deleted, and the
                // exception reaches the caller.
                throw ex;
            }
        }

        private string GetResourceFolderPhysicalPath()
        {
            // A blank logical path falls back to the application root. GetFullPath normalizes the
            // mapped path so it can be compared with FileInfo.FullName.
            string BasePath = Path.GetFullPath(mRandomResourceLogicalPath.Trim().Length > 0
                ? HttpContext.Current.Server.MapPath(mRandomResourceLogicalPath)
                : HttpRuntime.AppDomainAppPath);
            // The trailing separator stops a sibling folder from matching. With the base
            // "C:\site\Random\", the path "C:\site\RandomOld\x.jpg" fails the StartsWith check,
            // though it would pass if the separator were missing.
            if (!BasePath.EndsWith(Path.DirectorySeparatorChar.ToString())) BasePath += Path.DirectorySeparatorChar;
            return BasePath;
        }
    }
}
