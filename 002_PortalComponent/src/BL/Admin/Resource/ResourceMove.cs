/*
 * Moves or copies one folder or file under the site's resource tree, on disk and in the database,
 * on behalf of one user. Callers set ParentPath and ResourceItem, either directly or through the
 * six-argument constructor, and then call Execute. Execute reads the destination folder, the
 * cut-or-copy choice and the return address from a ResourceMoveUI instance once its
 * BuildStoredProcedureParameterValues call has run. A folder is moved or copied whole, and its
 * database records follow it by folder path. A file also carries its thumbnail, full-size, preview
 * image and preview video companions with it. After Execute, ParentPathTarget and RedirectBack
 * hold values taken from that UI object for the caller.
 */
using System;

namespace PortalComponent.BL.Admin.Resource
{
    /// <summary>
    /// Summary description for ResourceMove.
    /// </summary>
    public class ResourceMove : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        private string mResourceLogicalPath = "";
        private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
        /// <summary>
        /// 父级的路径
        /// </summary>
        private string mParentPath = "";
        /// <summary>
        /// /resource/下的文件夹名称
        /// </summary>
        private string mResourceItem = "";
        /// <summary>
        /// Set by Execute to the destination folder taken from ResourceMoveUI. The value is trimmed
        /// by CommonHelper.PathTrim and given a single trailing slash, so the caller can find where
        /// the item went.
        /// </summary>
        public string ParentPathTarget = "";

        public string ClientImagesLogicalPath
        {
            get
            {
                return mClientImagesLogicalPath;
            }
            set
            {
                mClientImagesLogicalPath = value;
            }
        }

        public string ResourceLogicalPath
        {
            get
            {
                return mResourceLogicalPath;
            }
            set
            {
                mResourceLogicalPath = value;
            }
        }

        public ResourceDirectoryEnum ResourceDirectory
        {
            get
            {
                return mResourceDirectory;
            }
            set
            {
                mResourceDirectory = value;
            }
        }

        public string ParentPath
        {
            get
            {
                return mParentPath;
            }
            set
            {
                mParentPath = value;
            }
        }

        public string ResourceItem
        {
            get
            {
                return mResourceItem;
            }
            set
            {
                mResourceItem = value;
            }
        }

        private string mRedirectBack = "";
        /// <summary>
        /// 重定向的string属性
        /// </summary>
        public string RedirectBack
        {
            get
            {
                return mRedirectBack;
            }
            set
            {
                mRedirectBack = value;
            }
        }

        public ResourceMove() { }

        /// <summary>
        /// Stores the inputs Execute needs. UserName goes to the base class and is passed to every
        /// BLHelper call, so the database records are changed on behalf of that user.
        /// </summary>
        public ResourceMove(string pUserName, string pClientImagesLogicalPath, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath, string pResourceItem)
        {
            UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mResourceLogicalPath = pResourceLogicalPath;
            mResourceDirectory = pResourceDirectory;
            mParentPath = pParentPath;
            mResourceItem = pResourceItem;
        }

        public void Execute()
        {
            try
            {
                // The virtual source path is a plain concatenation with no separator added, so
                // ParentPath must end in a slash. For example, "/resource/docs/" plus "a.jpg"
                // gives "/resource/docs/a.jpg".
                string junSource = string.Format("{0}{1}", mParentPath, mResourceItem);
                string fileSource = System.Web.HttpContext.Current.Server.MapPath(junSource);
                // ResourceMoveUI supplies ParentPathTarget, Clone and RedirectBack.
                // BuildStoredProcedureParameterValues has to run before any of them is read.
                PortalComponent.UI.Admin.Resource.ResourceMoveUI resourceMoveUI = new PortalComponent.UI.Admin.Resource.ResourceMoveUI();
                resourceMoveUI.BuildStoredProcedureParameterValues();
                string junTarget = resourceMoveUI.ParentPathTarget;
                string fileTarget = System.Web.HttpContext.Current.Server.MapPath(junTarget);
                // Only this exposed copy is trimmed and slash-terminated. The physical fileTarget
                // above is mapped from the untrimmed value.
                ParentPathTarget = string.Format("{0}/", CommonHelper.PathTrim(resourceMoveUI.ParentPathTarget, "/"));
                // Any ResourceDirectory value other than Folder or File touches nothing on disk or
                // in the database; Execute only sets ParentPathTarget and RedirectBack.
                if (mResourceDirectory == ResourceDirectoryEnum.Folder)
                {
                    // If the source folder is missing, or the target folder below is missing,
                    // Execute returns without error and without changing disk or database.
                    if (System.IO.Directory.Exists(fileSource))
                    {
                        if (resourceMoveUI.Clone == 0)			//目录剪切
                        {
                            if (System.IO.Directory.Exists(fileTarget))
                            {
                                // The moved folder keeps its own name inside the target. For
                                // example, target "...\resource\b" with item "docs" gives
                                // "...\resource\b\docs".
                                fileTarget = string.Format("{0}\\{1}", CommonHelper.PathTrim(fileTarget, "\\"), mResourceItem);
                                // Directory.Move throws if the destination already exists, and the
                                // exception skips the database update that follows. When the move
                                // succeeds, ResourcesFolderMove gets both virtual folder paths
                                // with one trailing slash, for example "/resource/docs/" and
                                // "/resource/b/docs/".
                                System.IO.Directory.Move(fileSource, fileTarget);
                                //移动数据库中的目录相关记录【代价非常大，这是为了同步的缺陷】
                                BLHelper.ResourcesFolderMove(UserName, string.Format("{0}/", CommonHelper.PathTrim(junSource, "/")), string.Format("{0}/", CommonHelper.PathTrim(string.Format("{0}/{1}", CommonHelper.PathTrim(junTarget, "/"), mResourceItem), "/")));
                            }
                        }
                        else									//目录复制
                        {
                            if (System.IO.Directory.Exists(fileTarget))
                            {
                                fileTarget = string.Format("{0}\\{1}", CommonHelper.PathTrim(fileTarget, "\\"), mResourceItem);
                                // The target folder is created when missing so DirectoryCopy
                                // always has an existing destination. An existing folder of the
                                // same name is reused rather than replaced.
                                if (!System.IO.Directory.Exists(fileTarget)) System.IO.Directory.CreateDirectory(fileTarget);
                                // The database copy of the folder's records runs only after
                                // DirectoryCopy returns without throwing.
                                CommonHelper.DirectoryCopy(fileSource, fileTarget);
                                //复制数据库中的目录相关记录【代价非常大，这是为了同步的缺陷】
                                BLHelper.ResourcesFolderCopy(UserName, string.Format("{0}/", CommonHelper.PathTrim(junSource, "/")), string.Format("{0}/", CommonHelper.PathTrim(string.Format("{0}/{1}", CommonHelper.PathTrim(junTarget, "/"), mResourceItem), "/")));
                            }
                        }
                    }
                }
                else if (mResourceDirectory == ResourceDirectoryEnum.File)
                {
                    // A missing source file, or a target that is not an existing folder, makes
                    // this branch do nothing.
                    if (System.IO.File.Exists(fileSource))
                    {
                        if (System.IO.Directory.Exists(fileTarget))
                        {
                            // fileTargetName is the physical destination and junTargetSource its
                            // virtual path. For example, target "/resource/b" with item "a.jpg"
                            // gives "/resource/b/a.jpg".
                            string fileTargetName = string.Format("{0}\\{1}", CommonHelper.PathTrim(fileTarget, "\\"), mResourceItem);
                            string junTargetSource = string.Format("{0}/{1}", CommonHelper.PathTrim(junTarget, "/"), mResourceItem);
                            // Source and target paths for all four companion files are derived
                            // from the two virtual paths through CommonHelper's URL helpers. Each
                            // companion is handled below only if its source file exists, so a
                            // resource without previews still moves.
                            string fileThumbnailResource = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(junSource));
                            string fileFullSizeFileSource = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.FullSizeResourceUrl(junSource));
                            string filePreviewImageFileSource = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(junSource));
                            string filePreviewVideoFileSource = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewVideoResourceUrl(junSource));
                            string fileThumbnailResourceTarget = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(junTargetSource));
                            string fileFullSizeFileSourceTarget = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.FullSizeResourceUrl(junTargetSource));
                            string filePreviewImageFileSourceTarget = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(junTargetSource));
                            string filePreviewVideoFileSourceTarget = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewVideoResourceUrl(junTargetSource));

                            if (resourceMoveUI.Clone == 0)			//剪切
                            {
                                // File.Move throws if a file of that name already exists in the
                                // target, which stops the cut before the database record or any
                                // companion changes.
                                System.IO.File.Move(fileSource, fileTargetName);
                                //移动数据库中的记录
                                BLHelper.ResourcesMove(UserName, junSource, junTargetSource);

                                //预览缩略图
                                if (System.IO.File.Exists(fileThumbnailResource))
                                {
                                    // The companion's target folder may not exist yet, so its
                                    // parent directory is created before the move. The full-size,
                                    // preview image and preview video blocks repeat this pattern.
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(fileThumbnailResourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileThumbnailResourceTarget));
                                    System.IO.File.Move(fileThumbnailResource, fileThumbnailResourceTarget);
                                }
                                //高分辨率图像
                                if (System.IO.File.Exists(fileFullSizeFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(fileFullSizeFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileFullSizeFileSourceTarget));
                                    System.IO.File.Move(fileFullSizeFileSource, fileFullSizeFileSourceTarget);
                                }
                                //预览大图
                                if (System.IO.File.Exists(filePreviewImageFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePreviewImageFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePreviewImageFileSourceTarget));
                                    System.IO.File.Move(filePreviewImageFileSource, filePreviewImageFileSourceTarget);
                                }
                                //预览文件
                                if (System.IO.File.Exists(filePreviewVideoFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePreviewVideoFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePreviewVideoFileSourceTarget));
                                    System.IO.File.Move(filePreviewVideoFileSource, filePreviewVideoFileSourceTarget);
                                }
                            }
                            else									//复制
                            {
                                // Copy mode passes overwrite true, so a same-named file in the
                                // target is replaced instead of raising an error. The companion
                                // copies below do the same.
                                System.IO.File.Copy(fileSource, fileTargetName, true);
                                //复制数据库中的记录
                                BLHelper.ResourcesCopy(UserName, junSource, junTargetSource);

                                //预览缩略图
                                if (System.IO.File.Exists(fileThumbnailResource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(fileThumbnailResourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileThumbnailResourceTarget));
                                    System.IO.File.Copy(fileThumbnailResource, fileThumbnailResourceTarget, true);
                                }
                                //高分辨率图像
                                if (System.IO.File.Exists(fileFullSizeFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(fileFullSizeFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileFullSizeFileSourceTarget));
                                    System.IO.File.Copy(fileFullSizeFileSource, fileFullSizeFileSourceTarget, true);
                                }
                                //预览大图
                                if (System.IO.File.Exists(filePreviewImageFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePreviewImageFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePreviewImageFileSourceTarget));
                                    System.IO.File.Copy(filePreviewImageFileSource, filePreviewImageFileSourceTarget, true);
                                }
                                //预览文件
                                if (System.IO.File.Exists(filePreviewVideoFileSource))
                                {
                                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePreviewVideoFileSourceTarget))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePreviewVideoFileSourceTarget));
                                    System.IO.File.Copy(filePreviewVideoFileSource, filePreviewVideoFileSourceTarget, true);
                                }
                            }
                        }
                    }
                }
                // RedirectBack is copied only when nothing threw, including the cases above where
                // no work was done.
                mRedirectBack = resourceMoveUI.RedirectBack;
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller. Steps already finished on disk or in the
                // database before it stay as they are.
                throw ex;
            }
        }
    }
}
