/*
 * Saves a new resource under the site's resource tree: it either creates a folder or stores an
 * uploaded file along with an optional preview image and preview video. Execute builds an
 * AddResourceUI from the logical path, kind and parent path, calls
 * BuildStoredProcedureParameterValues, and uses its Name as the virtual path of the new item. For
 * a file it may unzip the upload, scales pictures, records the resource through
 * BLHelper.ResourcesSave, and writes preview and thumbnail images sized from site options.
 * Afterwards, ResourceItem holds the created folder or file name.
 */
using System;
using System.Text.RegularExpressions;

namespace PortalComponent.BL.Admin.Resource
{
    /// <summary>
    /// Summary description for ResourceSave.
    /// </summary>
    public class ResourceSave : PortalComponentBase
    {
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
        public ResourceSave() { }

        /// <summary>
        /// ResourceItem is not a constructor argument; Execute fills it in.
        /// </summary>
        public ResourceSave(string pUserName, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath)
        {
            UserName = pUserName;
            mResourceLogicalPath = pResourceLogicalPath;
            mResourceDirectory = pResourceDirectory;
            mParentPath = pParentPath;
        }

        public void Execute()
        {
            // Only Folder and File are handled. Any other value does nothing and leaves
            // ResourceItem unchanged.
            switch (mResourceDirectory)
            {
                case ResourceDirectoryEnum.Folder:
                    {
                        PortalComponent.UI.Admin.Resource.AddResourceUI resourceUI = new PortalComponent.UI.Admin.Resource.AddResourceUI(mResourceLogicalPath, mResourceDirectory, mParentPath);
                        resourceUI.BuildStoredProcedureParameterValues();
                        // An empty or whitespace-only Name means nothing is created and
                        // ResourceItem keeps its previous value.
                        if (resourceUI.Name.Trim().Length > 0)
                        {
                            string sourceFolder = System.Web.HttpContext.Current.Server.MapPath(resourceUI.Name);
                            // Creating the folder only when it is missing lets the save succeed
                            // for a folder that already exists. ResourceItem then takes the last
                            // segment of the mapped path, for example "docs" for
                            // "...\resource\docs".
                            if (!System.IO.Directory.Exists(sourceFolder)) System.IO.Directory.CreateDirectory(sourceFolder);
                            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(sourceFolder);
                            mResourceItem = folder.Name;
                        }
                        break;
                    }
                case ResourceDirectoryEnum.File:
                    {
                        PortalComponent.UI.Admin.Resource.AddResourceUI resourceUI = new PortalComponent.UI.Admin.Resource.AddResourceUI(mResourceLogicalPath, mResourceDirectory, mParentPath);
                        resourceUI.BuildStoredProcedureParameterValues();
                        if (resourceUI.Name.Trim().Length > 0)
                        {
                            string sourceFile = System.Web.HttpContext.Current.Server.MapPath(resourceUI.Name);
                            string sourceFolder = System.IO.Path.GetDirectoryName(sourceFile);
                            // The upload's parent folder is created first so SaveAs has a folder
                            // to write into.
                            if (!System.IO.Directory.Exists(sourceFolder)) System.IO.Directory.CreateDirectory(sourceFolder);
                            resourceUI.Resource.SaveAs(sourceFile);

                            System.IO.FileInfo file = new System.IO.FileInfo(sourceFile);
                            mResourceItem = file.Name;

                            //针对ZIP文件是否解压
                            if (resourceUI.Zip && CommonHelper.ResourceType(file) == ResourceTypeEnum.Zip)
                            {
                                System.Collections.ArrayList filePaths = CommonHelper.UnzipFile(sourceFile, sourceFolder, true);
                                // A null or empty list from UnzipFile skips scaling, but the
                                // database save below still runs.
                                if (filePaths != null && filePaths.Count > 0)
                                {
                                    foreach (object path in filePaths)
                                    {
                                        string filePath = (string)path;
                                        System.IO.FileInfo unZipFile = new System.IO.FileInfo(filePath);
                                        //针对图像进行缩放处理
                                        if (CommonHelper.ResourceType(unZipFile) == ResourceTypeEnum.Picture) CommonHelper.ScalePicture(unZipFile.FullName, resourceUI.AutoScale);
                                    }
                                }
                            }
                            else
                            {
                                //针对图像进行缩放处理
                                if (CommonHelper.ResourceType(file) == ResourceTypeEnum.Picture) CommonHelper.ScalePicture(file.FullName, resourceUI.AutoScale);
                            }

                            //更新数据库
                            int downloadCount = 0;
                            // The database record uses Name, the uploaded file's own path, even
                            // when a zip was extracted, so this call adds no records for the
                            // extracted files. The download count starts at 0.
                            BLHelper.ResourcesSave(UserName, resourceUI.Name, resourceUI.Tag, resourceUI.Title, resourceUI.Summary, resourceUI.Description, resourceUI.Hidden, downloadCount, "", 0);

                            //预览功能
                            if (resourceUI.ResourcePreviewImage != null)
                            {
                                string sourceImage = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewImageResourceUrl(resourceUI.Name));
                                string sourceThumbnail = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.ThumbnailResourceUrl(resourceUI.Name));
                                string folderImage = System.IO.Path.GetDirectoryName(sourceImage);
                                string folderThumbnail = System.IO.Path.GetDirectoryName(sourceThumbnail);
                                if (!System.IO.Directory.Exists(folderImage)) System.IO.Directory.CreateDirectory(folderImage);
                                if (!System.IO.Directory.Exists(folderThumbnail)) System.IO.Directory.CreateDirectory(folderThumbnail);
                                resourceUI.ResourcePreviewImage.SaveAs(sourceImage);
                                resourceUI.ResourcePreviewImage.SaveAs(sourceThumbnail);

                                // Sizes come from site options, using the first run of digits in
                                // the option text: "400px" gives 400. The second argument to
                                // ReplaceNullInt is the fallback: 400 and 250 for the preview, 100
                                // and 100 for the thumbnail.
                                int previewWidth = CommonHelper.ReplaceNullInt(System.Text.RegularExpressions.Regex.Match(CommonHelper.GetOption("PreviewWidth"), @"[\d]+").Value, 400);
                                int previewHeight = CommonHelper.ReplaceNullInt(System.Text.RegularExpressions.Regex.Match(CommonHelper.GetOption("PreviewHeight"), @"[\d]+").Value, 250);
                                CommonHelper.ResizePicture(sourceImage, previewWidth, previewHeight);
                                int thumbnailWidth = CommonHelper.ReplaceNullInt(System.Text.RegularExpressions.Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"[\d]+").Value, 100);
                                int thumbnailHeight = CommonHelper.ReplaceNullInt(System.Text.RegularExpressions.Regex.Match(CommonHelper.GetOption("ThumbnailHeight"), @"[\d]+").Value, 100);
                                CommonHelper.ResizePicture(sourceThumbnail, thumbnailWidth, thumbnailHeight);
                            }

                            //动画功能
                            if (resourceUI.ResourcePreviewVideo != null)
                            {
                                string sourceVideo = System.Web.HttpContext.Current.Server.MapPath(CommonHelper.PreviewVideoResourceUrl(resourceUI.Name));
                                string folderVideo = System.IO.Path.GetDirectoryName(sourceVideo);
                                if (!System.IO.Directory.Exists(folderVideo)) System.IO.Directory.CreateDirectory(folderVideo);
                                resourceUI.ResourcePreviewVideo.SaveAs(sourceVideo);
                            }
                        }
                        break;
                    }
            }
        }
    }
}
