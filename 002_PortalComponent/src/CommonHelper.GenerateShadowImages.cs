#region


#if (MODE64BIT)
using System.Drawing32Bit;
#else
#endif
using System.Web;
using System.IO;
using System.Web.Caching;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;


#endregion

namespace PortalComponent
{
    public partial class CommonHelper
    {
        public static void GenerateShadowImages(string pClientImagesLogicalPath)
        {
            var slShadowImagesLogicalDirPath =
                string.Format("{0}sdi", pClientImagesLogicalPath);
            var shadowImagesPhysicalDirPath =
                string.Format("{0}\\",
                              PathTrim(
                                  HttpContext.Current.Server.MapPath(slShadowImagesLogicalDirPath), "\\"));

            if (!Directory.Exists(shadowImagesPhysicalDirPath))
                Directory.CreateDirectory(shadowImagesPhysicalDirPath);

            var oDirInfo = new DirectoryInfo(shadowImagesPhysicalDirPath);

            foreach (var oFileInfo in oDirInfo.GetFiles())
                oFileInfo.Delete();

            ShadowImagePageLeftGenerate(pClientImagesLogicalPath);
            ShadowImagePageRightGenerate(pClientImagesLogicalPath);
            ShadowImagePageTopGenerate(pClientImagesLogicalPath);
            ShadowImagePageBottomGenerate(pClientImagesLogicalPath);
            ShadowImagePageTopLeftGenerate(pClientImagesLogicalPath);
            ShadowImagePageTopRightGenerate(pClientImagesLogicalPath);
            ShadowImagePageBottomLeftGenerate(pClientImagesLogicalPath);
            ShadowImagePageBottomRightGenerate(pClientImagesLogicalPath);

            ShadowImageLogoLeftGenerate(pClientImagesLogicalPath);
            ShadowImageLogoRightGenerate(pClientImagesLogicalPath);
            ShadowImageLogoTopGenerate(pClientImagesLogicalPath);
            ShadowImageLogoTopLeftGenerate(pClientImagesLogicalPath);
            ShadowImageLogoTopRightGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderLogoLeftGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderLogoRightGenerate(pClientImagesLogicalPath);

            ShadowImageMainMenuLeftGenerate(pClientImagesLogicalPath);
            ShadowImageMainMenuRightGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderMainMenuLeftGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderMainMenuRightGenerate(pClientImagesLogicalPath);

            ShadowImageBannerLeftGenerate(pClientImagesLogicalPath);
            ShadowImageBannerRightGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderBannerLeftGenerate(pClientImagesLogicalPath);
            ShadowImageStripUnderBannerRightGenerate(pClientImagesLogicalPath);

            ShadowImageBreadcrumbLeftGenerate(pClientImagesLogicalPath);
            ShadowImageBreadcrumbRightGenerate(pClientImagesLogicalPath);

            ShadowImageContentLeftGenerate(pClientImagesLogicalPath);
            ShadowImageContentRightGenerate(pClientImagesLogicalPath);

            ShadowImageStripAboveCopyrightLeftGenerate(pClientImagesLogicalPath);
            ShadowImageStripAboveCopyrightRightGenerate(pClientImagesLogicalPath);

            ShadowImageCopyrightLeftGenerate(pClientImagesLogicalPath);
            ShadowImageCopyrightRightGenerate(pClientImagesLogicalPath);
            ShadowImageCopyrightBottomGenerate(pClientImagesLogicalPath);
            ShadowImageCopyrightBottomLeftGenerate(pClientImagesLogicalPath);
            ShadowImageCopyrightBottomRightGenerate(pClientImagesLogicalPath);
        }
    }
}
