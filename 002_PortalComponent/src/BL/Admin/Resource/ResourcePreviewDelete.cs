/*
 * Deletes up to three preview files of a resource: a preview image, a preview video and a
 * thumbnail. Their virtual paths are set through the constructor or the properties before Execute
 * is called.
 */
using System;

namespace PortalComponent.BL.Admin.Resource
{
    /// <summary>
    /// Summary description for ResourcePreviewDelete.
    /// </summary>
    public class ResourcePreviewDelete : PortalComponentBase
    {
        private string mResourcePreviewImagePath = "";
        private string mResourcePreviewVideoPath = "";
        private string mResourceThumbnailPath = "";

        public string ResourcePreviewImagePath
        {
            get
            {
                return mResourcePreviewImagePath;
            }
            set
            {
                mResourcePreviewImagePath = value;
            }
        }

        public string ResourcePreviewVideoPath
        {
            get
            {
                return mResourcePreviewVideoPath;
            }
            set
            {
                mResourcePreviewVideoPath = value;
            }
        }

        public string ResourceThumbnailPath
        {
            get
            {
                return mResourceThumbnailPath;
            }
            set
            {
                mResourceThumbnailPath = value;
            }
        }

        public ResourcePreviewDelete() { }

        /// <summary>
        /// Paths are stored as given. Mapping to disk happens only in Execute, which needs a
        /// current HTTP request.
        /// </summary>
        public ResourcePreviewDelete(string pResourcePreviewImagePath, string pResourcePreviewVideoPath, string pResourceThumbnailPath)
        {
            mResourcePreviewImagePath = pResourcePreviewImagePath;
            mResourcePreviewVideoPath = pResourcePreviewVideoPath;
            mResourceThumbnailPath = pResourceThumbnailPath;
        }

        public void Execute()
        {
            try
            {
                // An empty or whitespace-only path skips that file, and a path that maps to no
                // existing file is ignored, so any combination of the three can be supplied. A
                // null assigned through a property would throw on Trim.
                if (mResourcePreviewImagePath.Trim().Length > 0)
                {
                    string mappedPath = System.Web.HttpContext.Current.Server.MapPath(mResourcePreviewImagePath);
                    if (System.IO.File.Exists(mappedPath))
                    {
                        System.IO.File.Delete(mappedPath);
                    }
                }

                // The three files are handled one after another. An exception on one stops Execute
                // before the later ones are tried.
                if (mResourcePreviewVideoPath.Trim().Length > 0)
                {
                    string mappedPath = System.Web.HttpContext.Current.Server.MapPath(mResourcePreviewVideoPath);
                    if (System.IO.File.Exists(mappedPath))
                    {
                        System.IO.File.Delete(mappedPath);
                    }
                }

                if (mResourceThumbnailPath.Trim().Length > 0)
                {
                    string mappedPath = System.Web.HttpContext.Current.Server.MapPath(mResourceThumbnailPath);
                    if (System.IO.File.Exists(mappedPath))
                    {
                        System.IO.File.Delete(mappedPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from MapPath or File.Delete reach the caller with their original
                // type.
                throw ex;
            }
        }
    }
}
