/*
 * Saves one upload taken from RandomResourceUI into a folder named after today's date under
 * RandomResourceLogicalPath, then records it through BLHelper.ResourcesSave. Execute creates the
 * physical day folder when it is missing and writes the upload there. It fills Directory, Url,
 * FileType and FileName for the caller to read after the call. A zip upload with the Zip option on
 * is unpacked into the same folder, and each picture found in it is scaled with AutoScale; a
 * single picture upload is scaled directly.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Collections;
using PortalComponent.UI.Admin.Resource;

namespace PortalComponent.BL.Admin.Resource
{
    //// 新建图片和文件伪静态保存
    public class RandomResourceSave : PortalComponentBase
    {
        /// <summary>
        /// Logical folder prefix that is joined to the day folder with no separator, so it needs a
        /// trailing slash for the joined paths to form.
        /// </summary>
        public String RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath = value; }
        }

        /// <summary>
        /// Day folder name chosen by the last Execute; it stays empty until Execute has found an
        /// upload.
        /// </summary>
        public String Directory
        {
            get { return mDirectory; }
            set { mDirectory = value; }
        }

        /// <summary>
        /// Logical URL of the stored file, set by Execute; it stays empty when no upload was
        /// present.
        /// </summary>
        public String Url = String.Empty;

        public String FileType = String.Empty;

        public String FileName = String.Empty;

        private String mRandomResourceLogicalPath = String.Empty;

        private String mDirectory = String.Empty;

        public RandomResourceSave()
        {
            //// Default constructor
        }

        /// <summary>
        /// UserName is inherited from PortalComponentBase and is passed to ResourcesSave with the
        /// new record.
        /// </summary>
        public RandomResourceSave(String pUserName, String pRandomResourceLogicalPath)
        {
            //// Constructor
            UserName = pUserName;
            mRandomResourceLogicalPath = pRandomResourceLogicalPath;
        }

        public void Execute()
        {
            try
            {
                RandomResourceUI ui = new RandomResourceUI();

                ui.BuildStoredProcedureParameterValues();

                // With no upload, nothing is written and the output fields keep their previous
                // values.
                if (ui.RandomResource != null)
                {
                    // The custom format pads month and day to two digits, so a month of 3 becomes
                    // 03 and the folder names sort in date order.
                    String directory = String.Format("{0:####}-{1:0#}-{2:0#}", DateTime.Today.Year,
                                                                                DateTime.Today.Month,
                                                                                DateTime.Today.Day);
                    String realPath = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mRandomResourceLogicalPath,
                                                                                                  directory));

                    mDirectory = directory;

                    if (!System.IO.Directory.Exists(realPath)) System.IO.Directory.CreateDirectory(realPath);

                    // Only the file name part of the UploadLogicalPath result is kept, and this
                    // same storedName is used for the disk path, Url and saved record so the three
                    // agree.
                    String storedName = Path.GetFileName(BLHelper.UploadLogicalPath(String.Format("{0}{1}", mRandomResourceLogicalPath, directory), ui.RandomResource.FileName));

                    String localFilename = String.Format("{0}\\{1}", CommonHelper.PathTrim(realPath, "\\"),
                                                                      storedName);

                    Url = String.Format("{0}{1}/{2}", mRandomResourceLogicalPath, 
                                                      directory, 
                                                      storedName);

                    // FileType and FileName come from the client's original name, not storedName,
                    // so they can differ from the name on disk.
                    FileType = Path.GetExtension(ui.RandomResource.FileName);

                    FileName = ui.RandomResource.FileName;

                    ui.RandomResource.SaveAs(localFilename);

                    //// 检查此文件，如果是zip文件，则解压，将所有图片自动缩放

                    FileInfo resource = new FileInfo(localFilename);

                    // A zip uploaded with Zip off falls to the else branch, is not a picture
                    // there, and is kept unextracted.
                    if (ui.Zip && CommonHelper.ResourceType(resource) == ResourceTypeEnum.Zip)  // zip文件
                    {
                        // Extracts into the day folder; each entry is cast to String below and
                        // used as a file path.
                        ArrayList fs = CommonHelper.UnzipFile(localFilename, realPath, false);

                        if (fs != null && fs.Count > 0) {

                            foreach (Object fileInfoObject in fs)
                            {
                                String fileInfoFullName = (String)fileInfoObject;

                                FileInfo fileInfo = new FileInfo(fileInfoFullName);

                                if (CommonHelper.ResourceType(fileInfo) == ResourceTypeEnum.Picture)  // 图片文件
                                {
                                    //// 尝试去缩放图片
                                    CommonHelper.ScalePicture(fileInfo.FullName, ui.AutoScale);
                                }
                            }
                        }
                    }
                    else if (CommonHelper.ResourceType(resource) == ResourceTypeEnum.Picture)  // 图片文件
                    {
                        //// 尝试去缩放图片
                        CommonHelper.ScalePicture(resource.FullName, ui.AutoScale);
                    }

                    // The logical path given here is the same value as Url; the remaining
                    // arguments are fixed values with empty distribution group fields and a sort
                    // order of 0.
                    BLHelper.ResourcesSave(UserName,
                                           String.Format("{0}{1}/{2}", mRandomResourceLogicalPath, 
                                                                       directory, 
                                                                       storedName), // 资源的Logical Path
                                           ui.Tag,                                                     // Tag
                                           String.Empty,                                               // 分发组ID
                                           String.Empty,                                               // 分发组短名称
                                           String.Empty,													 // 分发资源夹ID
                                           false,                                                      // 具有回复的权限
                                           1,															 // IsPermitted
                                           String.Empty,												 // EmployeeTitles
									       0							 								// SortOrder
                                         );
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
