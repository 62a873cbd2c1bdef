/*
 * Checks whether a resource item still has a file on disk, and removes the item's record through
 * BLHelper when it does not. The outcome is left in Message for the caller to read after Execute:
 * "dim" means the file is present and nothing changed, "orphan" means the record was removed, and
 * "error" means an exception occurred.
 */
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ICSharpCode.SharpZipLib.Zip;


using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;

namespace PortalComponent.BL.Admin.Resource
{
    public class DatabaseSyncResource : PortalComponentBase
    {
        private string mResourceItem = "";
        public string ResourceItem
        {
            get { return mResourceItem; }
            set { mResourceItem = value; }
        }

        /// <summary>
        /// Stays empty until Execute has run.
        /// </summary>
        public string Message = "";

        public DatabaseSyncResource()
        {
            // null constructor
        }
        public DatabaseSyncResource(string pUserName, string pBaseUrl, string pResourceItem)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mResourceItem = pResourceItem;
        }

        public void Execute()
        {
            try
            {
                if (File.Exists(HttpContext.Current.Server.MapPath(mResourceItem)))
                {
                    Message = "dim";
                }
                else
                {
                    BLHelper.ResourcesDelete(UserName, mResourceItem);
                    Message = "orphan";
                }
            }
            catch
            {
                // Any exception, whether from MapPath or from the delete, is swallowed and
                // reported only through this value.
                Message = "error";
            }
        }
    }
}
