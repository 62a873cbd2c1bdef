/*
 * Builds small PNG edge and corner images for the portal's page regions, loads a few site-wide
 * parameters from the database, zips and unzips files, and converts code blocks in editor HTML.
 * Each region has a naming method that fixes a file name and a generate method that maps "{images
 * path}sdi/{name}" to a physical path and reads that region's colour option. Most generate methods
 * then hand the path and colour to a shared top, left, right or bottom helper, while the four
 * corner methods draw a 4x4 bitmap themselves. The generate methods need HttpContext.Current, so
 * they work only during a request, and each swallows every exception, so a failure leaves no file
 * and no error. TinyCodeEscape and TinyMceClean are a pair: the first swaps angle brackets inside
 * brush code blocks for fullwidth forms and the second swaps them back.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using ICSharpCode.SharpZipLib.Zip;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using System.Data.SqlClient;

namespace PortalComponent
{
    public partial class CommonHelper
    {
        #region "Shadow Image for Logo Top"

        /// <summary>
        /// Writes the logo's top shadow image by passing the mapped path and the
        /// LogoBackgroundColor option to ShadowImageTopGenerate. The images path is expected to end
        /// with a separator, because "sdi/" is appended to it directly.
        /// </summary>
        public static void ShadowImageLogoTopGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                // Server.MapPath turns the virtual path into a disk path; with no current request
                // HttpContext.Current is null, and the exception is swallowed below.
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageLogoTopNaming()));

                // A value with no comma is passed whole to the two-argument helper. A
                // comma-separated value passes only its element at index 1 to the three-argument
                // overload, with 0 as the last argument.
                if (GetOption("LogoBackgroundColor").IndexOf(',') == -1)
                    ShadowImageTopGenerate(mShadowImageFilePath, GetOption("LogoBackgroundColor"));
                else
                    ShadowImageTopGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("LogoBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Logo TopLeft"

        /// <summary>
        /// The generator below builds its output path from this name, so changing it renames the
        /// file that is written.
        /// </summary>
        public static string ShadowImageLogoTopLeftNaming()
        {
            return "sdi_lg_tl.png";
        }

        /// <summary>
        /// Draws the logo's top-left corner as a 4x4 PNG with two colours: an outside colour on the
        /// border and an inside colour that fills the corner.
        /// </summary>
        public static void ShadowImageLogoTopLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
               string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageLogoTopLeftNaming()));
                // The bitmap is disposed only after Save succeeds; on an exception the catch below
                // returns without disposing it.
                Bitmap mBitmap = new Bitmap(4, 4);
                // The padding setting decides the inside colour. With padding, the corner blends
                // into the content background instead of the logo background.
                UIHelper.WorkPlacePadding.Padding wwqcx = UIHelper.WorkPlacePadding.PaddingResolve(GetOption("WorkPlacePadding"));
                string mInsideColor = "";
                string mOutsideColor = "";
                // As in the other generators, a comma in LogoBackgroundColor means the option
                // holds a list of colours instead of one colour.
                if (GetOption("LogoBackgroundColor").IndexOf(',') == -1)
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOption("LogoBackgroundColor");
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    // The outside colour is ColorDarker applied to the whole single-colour option,
                    // with 92 as its second argument.
                    mOutsideColor = ColorDarker(GetOption("LogoBackgroundColor"), 92);
                }
                else
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOptionInstance(GetOption("LogoBackgroundColor"), 0);
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    // For a list, the outside colour is taken from element 1 and passed to
                    // ColorDarker with 28, while the inside colour (without padding) comes from
                    // element 0.
                    mOutsideColor = ColorDarker(GetOptionInstance(GetOption("LogoBackgroundColor"), 1), 28);
                }

                // Alpha 255 makes both colours fully opaque. GetRed, GetGreen and GetBlue pull the
                // components out of the colour strings.
                Color mInSide = Color.FromArgb(255, GetRed(mInsideColor), GetGreen(mInsideColor), GetBlue(mInsideColor));
                Color mOutSide = Color.FromArgb(255, GetRed(mOutsideColor), GetGreen(mOutsideColor), GetBlue(mOutsideColor));

                //define outside
                mBitmap.SetPixel(0, 0, mOutSide); mBitmap.SetPixel(1, 0, mOutSide); mBitmap.SetPixel(2, 0, mOutSide); mBitmap.SetPixel(3, 0, mOutSide);
                mBitmap.SetPixel(0, 1, mOutSide); mBitmap.SetPixel(1, 1, mOutSide);
                mBitmap.SetPixel(0, 2, mOutSide);
                mBitmap.SetPixel(0, 3, mOutSide);

                //define inside
                mBitmap.SetPixel(2, 1, mInSide); mBitmap.SetPixel(3, 1, mInSide);
                mBitmap.SetPixel(1, 2, mInSide); mBitmap.SetPixel(2, 2, mInSide); mBitmap.SetPixel(3, 2, mInSide);
                mBitmap.SetPixel(1, 3, mInSide); mBitmap.SetPixel(2, 3, mInSide); mBitmap.SetPixel(3, 3, mInSide); 

                // The image is saved as PNG whatever the file name says; it goes to the path built
                // from ShadowImageLogoTopLeftNaming.
                mBitmap.Save(mShadowImageFilePath, ImageFormat.Png);
                mBitmap.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Logo TopRight"

        /// <summary>
        /// Supplies the file name used by the top-right corner generator.
        /// </summary>
        public static string ShadowImageLogoTopRightNaming()
        {
            return "sdi_lg_tr.png";
        }

        /// <summary>
        /// Draws the logo's top-right corner. It uses the same colour rules as the top-left corner,
        /// and its pixel grid is that corner flipped left to right.
        /// </summary>
        public static void ShadowImageLogoTopRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
               // Path and bitmap are created on one line; a MapPath failure happens before the
               // bitmap exists.
               string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageLogoTopRightNaming())); Bitmap mBitmap = new Bitmap(4, 4);
                // With padding, the inside colour is element 0 of ContentBackgroundColor, even
                // when the logo option is a single colour.
                UIHelper.WorkPlacePadding.Padding wwqcx = UIHelper.WorkPlacePadding.PaddingResolve(GetOption("WorkPlacePadding"));
                string mInsideColor = "";
                string mOutsideColor = "";
                // The colour selection repeats the top-left method step for step, so a change
                // there needs the same change here to keep the two corners matching.
                if (GetOption("LogoBackgroundColor").IndexOf(',') == -1)
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOption("LogoBackgroundColor");
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    mOutsideColor = ColorDarker(GetOption("LogoBackgroundColor"), 92);
                }
                else
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOptionInstance(GetOption("LogoBackgroundColor"), 0);
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    mOutsideColor = ColorDarker(GetOptionInstance(GetOption("LogoBackgroundColor"), 1), 28);
                }

                Color mInSide = Color.FromArgb(255, GetRed(mInsideColor), GetGreen(mInsideColor), GetBlue(mInsideColor));
                Color mOutSide = Color.FromArgb(255, GetRed(mOutsideColor), GetGreen(mOutsideColor), GetBlue(mOutsideColor));

                //define outside
                mBitmap.SetPixel(0, 0, mOutSide); mBitmap.SetPixel(1, 0, mOutSide); mBitmap.SetPixel(2, 0, mOutSide); mBitmap.SetPixel(3, 0, mOutSide);
                // The resulting grid, top row first, is OOOO, IIOO, IIIO, IIIO. Pixel (2,1) is
                // written with the outside colour even though it sits under the inside heading,
                // which produces the mirrored step of the top-left corner.
                mBitmap.SetPixel(3, 1, mOutSide); mBitmap.SetPixel(3, 2, mOutSide); mBitmap.SetPixel(3, 3, mOutSide);
                
                //define inside
                mBitmap.SetPixel(0, 1, mInSide); mBitmap.SetPixel(1, 1, mInSide); mBitmap.SetPixel(2, 1, mOutSide);
                mBitmap.SetPixel(0, 2, mInSide); mBitmap.SetPixel(1, 2, mInSide); mBitmap.SetPixel(2, 2, mInSide);
                mBitmap.SetPixel(0, 3, mInSide); mBitmap.SetPixel(1, 3, mInSide); mBitmap.SetPixel(2, 3, mInSide);
                
                

                // The file is written with ImageFormat.Png to the path from
                // ShadowImageLogoTopRightNaming.
                mBitmap.Save(mShadowImageFilePath, ImageFormat.Png);
                mBitmap.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under Logo Left"

        /// <summary>
        /// File name for the left shadow of the strip under the logo.
        /// </summary>
        public static string ShadowImageStripUnderLogoLeftNaming()
        {
            return "sdi_sulg_l.png";
        }

        /// <summary>
        /// Writes the left edge image for the strip under the logo via ShadowImageLeftGenerate,
        /// using the StripUnderLogoBackgroundColor option.
        /// </summary>
        public static void ShadowImageStripUnderLogoLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageStripUnderLogoLeftNaming()));

                // Single colour goes whole to the two-argument overload; a list contributes
                // element 1 plus the trailing 0.
                if (GetOption("StripUnderLogoBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("StripUnderLogoBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripUnderLogoBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under Logo Right"

        /// <summary>
        /// File name for the right shadow of the strip under the logo.
        /// </summary>
        public static string ShadowImageStripUnderLogoRightNaming()
        {
            return "sdi_sulg_r.png";
        }

        /// <summary>
        /// Mirror of the left method: same option, but handed to ShadowImageRightGenerate.
        /// </summary>
        public static void ShadowImageStripUnderLogoRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageStripUnderLogoRightNaming()));

                if (GetOption("StripUnderLogoBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("StripUnderLogoBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripUnderLogoBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for MainMenu Left"

        /// <summary>
        /// File name for the main menu's left shadow.
        /// </summary>
        public static string ShadowImageMainMenuLeftNaming()
        {
            return "sdi_mm_l.png";
        }

        /// <summary>
        /// Writes the main menu's left edge image from the MainMenuAreaBackgroundColor option.
        /// </summary>
        public static void ShadowImageMainMenuLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageMainMenuLeftNaming()));

                if (GetOption("MainMenuAreaBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("MainMenuAreaBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("MainMenuAreaBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for MainMenu Right"

        /// <summary>
        /// File name for the main menu's right shadow.
        /// </summary>
        public static string ShadowImageMainMenuRightNaming()
        {
            return "sdi_mm_r.png";
        }

        /// <summary>
        /// Writes the main menu's right edge image from the same MainMenuAreaBackgroundColor option
        /// as the left one.
        /// </summary>
        public static void ShadowImageMainMenuRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageMainMenuRightNaming()));

                if (GetOption("MainMenuAreaBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("MainMenuAreaBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("MainMenuAreaBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under MainMenu Left"

        /// <summary>
        /// File name for the left shadow of the strip under the main menu.
        /// </summary>
        public static string ShadowImageStripUnderMainMenuLeftNaming()
        {
            return "sdi_summ_l.png";
        }

        /// <summary>
        /// Writes the left edge of the strip under the main menu from
        /// StripUnderMainMenuBackgroundColor.
        /// </summary>
        public static void ShadowImageStripUnderMainMenuLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageStripUnderMainMenuLeftNaming()));

                if (GetOption("StripUnderMainMenuBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("StripUnderMainMenuBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath , GetOptionInstance(GetOption("StripUnderMainMenuBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under MainMenu Right"

        /// <summary>
        /// File name for the right shadow of the strip under the main menu.
        /// </summary>
        public static string ShadowImageStripUnderMainMenuRightNaming()
        {
            return "sdi_summ_r.png";
        }

        /// <summary>
        /// Writes the right edge of the strip under the main menu from the same option as its left
        /// counterpart.
        /// </summary>
        public static void ShadowImageStripUnderMainMenuRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageStripUnderMainMenuRightNaming()));
                
                if (GetOption("StripUnderMainMenuBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("StripUnderMainMenuBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripUnderMainMenuBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Banner Left"

        /// <summary>
        /// File name for the banner's left shadow.
        /// </summary>
        public static string ShadowImageBannerLeftNaming()
        {
            return "sdi_bn_l.png";
        }

        /// <summary>
        /// Writes the banner's left edge image from BannerBackgroundColor.
        /// </summary>
        public static void ShadowImageBannerLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageBannerLeftNaming()));

                if (GetOption("BannerBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("BannerBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("BannerBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Banner Right"

        /// <summary>
        /// File name for the banner's right shadow.
        /// </summary>
        public static string ShadowImageBannerRightNaming()
        {
            return "sdi_bn_r.png";
        }

        /// <summary>
        /// Writes the banner's right edge image from BannerBackgroundColor.
        /// </summary>
        public static void ShadowImageBannerRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageBannerRightNaming()));
                
                if (GetOption("BannerBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("BannerBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("BannerBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under Banner Left"

        /// <summary>
        /// File name for the left shadow of the strip under the banner.
        /// </summary>
        public static string ShadowImageStripUnderBannerLeftNaming()
        {
            return "sdi_subn_l.png";
        }

        /// <summary>
        /// Writes the left edge of the strip under the banner from StripUnderBannerBackgroundColor.
        /// </summary>
        public static void ShadowImageStripUnderBannerLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageStripUnderBannerLeftNaming()));

                if (GetOption("StripUnderBannerBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("StripUnderBannerBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripUnderBannerBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Under Banner Right"

        /// <summary>
        /// File name for the right shadow of the strip under the banner.
        /// </summary>
        public static string ShadowImageStripUnderBannerRightNaming()
        {
            return "sdi_subn_r.png";
        }

        /// <summary>
        /// Writes the right edge of the strip under the banner from
        /// StripUnderBannerBackgroundColor.
        /// </summary>
        public static void ShadowImageStripUnderBannerRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageStripUnderBannerRightNaming()));
                

                if (GetOption("StripUnderBannerBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("StripUnderBannerBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripUnderBannerBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Breadcrumb Left"

        /// <summary>
        /// File name for the breadcrumb's left shadow.
        /// </summary>
        public static string ShadowImageBreadcrumbLeftNaming()
        {
            return "sdi_bc_l.png";
        }

        /// <summary>
        /// Writes the breadcrumb's left edge image from BreadcrumbBackgroundColor.
        /// </summary>
        public static void ShadowImageBreadcrumbLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageBreadcrumbLeftNaming()));

                if (GetOption("BreadcrumbBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("BreadcrumbBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("BreadcrumbBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Breadcrumb Right"

        /// <summary>
        /// File name for the breadcrumb's right shadow.
        /// </summary>
        public static string ShadowImageBreadcrumbRightNaming()
        {
            return "sdi_bc_r.png";
        }

        /// <summary>
        /// Writes the breadcrumb's right edge image from BreadcrumbBackgroundColor.
        /// </summary>
        public static void ShadowImageBreadcrumbRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageBreadcrumbRightNaming()));
                
                if (GetOption("BreadcrumbBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("BreadcrumbBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("BreadcrumbBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Content Left"

        /// <summary>
        /// File name for the content area's left shadow.
        /// </summary>
        public static string ShadowImageContentLeftNaming()
        {
            return "sdi_kn_l.png";
        }

        /// <summary>
        /// Writes the content area's left edge image from ContentBackgroundColor. The choice
        /// between single colour and list differs from the other regions.
        /// </summary>
        public static void ShadowImageContentLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageContentLeftNaming()));

                
                // This test counts split parts instead of looking for a comma, and even the single
                // case goes through element 0 of GetOptionInstance. For example, "a" splits into
                // one part and takes the first branch, while "a,b" has two parts and passes
                // element 1.
                if (GetOption("ContentBackgroundColor").Trim().Split(',').Length < 2)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("ContentBackgroundColor"), 0));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("ContentBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Content Right"

        /// <summary>
        /// File name for the content area's right shadow.
        /// </summary>
        public static string ShadowImageContentRightNaming()
        {
            return "sdi_kn_r.png";
        }

        /// <summary>
        /// Writes the content area's right edge image. It tests ContentBackgroundColor with the
        /// same split rule as the left method.
        /// </summary>
        public static void ShadowImageContentRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageContentRightNaming()));
                
                
                // Fewer than two comma-separated parts takes element 0 for the two-argument call;
                // otherwise element 1 is used with the trailing 0.
                if (GetOption("ContentBackgroundColor").Trim().Split(',').Length < 2)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("ContentBackgroundColor"), 0));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("ContentBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Above Copyright Left"

        public static string ShadowImageStripAboveCopyrightLeftNaming()
        {
            return "sdi_sacr_l.png";
        }

        public static void ShadowImageStripAboveCopyrightLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageStripAboveCopyrightLeftNaming()));

                if (GetOption("StripAboveCopyrightBackgroundColor").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("StripAboveCopyrightBackgroundColor"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripAboveCopyrightBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Strip Above Copyright Right"

        public static string ShadowImageStripAboveCopyrightRightNaming()
        {
            return "sdi_sacr_r.png";
        }

        public static void ShadowImageStripAboveCopyrightRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageStripAboveCopyrightRightNaming()));

                if (GetOption("StripAboveCopyrightBackgroundColor").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("StripAboveCopyrightBackgroundColor"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("StripAboveCopyrightBackgroundColor"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Copyright Left"

        public static string ShadowImageCopyrightLeftNaming()
        {
            return "sdi_cr_l.png";
        }

        public static void ShadowImageCopyrightLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageCopyrightLeftNaming()));

                if (GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOption("CopyrightBackgroundColorLeft"));
                else
                    ShadowImageLeftGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Copyright Right"

        public static string ShadowImageCopyrightRightNaming()
        {
            return "sdi_cr_r.png";
        }

        public static void ShadowImageCopyrightRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
               string mShadowImageFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, ShadowImageCopyrightRightNaming()));

                if (GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOption("CopyrightBackgroundColorLeft"));
                else
                    ShadowImageRightGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Copyright Bottom"

        public static string ShadowImageCopyrightBottomNaming()
        {
            return "sdi_cr_b.png";
        }

        public static void ShadowImageCopyrightBottomGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageCopyrightBottomNaming()));

                if (GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
                    ShadowImageBottomGenerate(mShadowImageFilePath, GetOption("CopyrightBackgroundColorLeft"));
                else
                    ShadowImageBottomGenerate(mShadowImageFilePath, GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 1), 0);
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Copyright BottomLeft"

        public static string ShadowImageCopyrightBottomLeftNaming()
        {
            return "sdi_cr_bl.png";
        }

        public static void ShadowImageCopyrightBottomLeftGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageCopyrightBottomLeftNaming()));
                Bitmap mBitmap = new Bitmap(4, 4);
                // With padding, the inside colour comes from the content background so the corner
                // matches the padded area.
                UIHelper.WorkPlacePadding.Padding wwqcx = UIHelper.WorkPlacePadding.PaddingResolve(GetOption("WorkPlacePadding"));
                string mInsideColor = "";
                string mOutsideColor = "";
                if (GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOption("CopyrightBackgroundColorLeft");
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    // Single colour: ColorDarker of the whole option with 92. Colour list:
                    // ColorDarker of element 1 with 28, set in the else branch.
                    mOutsideColor = ColorDarker(GetOption("CopyrightBackgroundColorLeft"), 92);
                }
                else
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 0);
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    mOutsideColor = ColorDarker(GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 1), 28);
                }

                // Both colours are built fully opaque from the selected colour strings.
                Color mInSide = Color.FromArgb(255, GetRed(mInsideColor), GetGreen(mInsideColor), GetBlue(mInsideColor));
                Color mOutSide = Color.FromArgb(255, GetRed(mOutsideColor), GetGreen(mOutsideColor), GetBlue(mOutsideColor));

                //define outside
                mBitmap.SetPixel(0, 3, mOutSide); mBitmap.SetPixel(1, 3, mOutSide); mBitmap.SetPixel(2, 3, mOutSide); mBitmap.SetPixel(3, 3, mOutSide);
                // The grid, top row first, is OIII, OIII, OOII, OOOO, with the solid outside row
                // at the bottom.
                mBitmap.SetPixel(0, 2, mOutSide); mBitmap.SetPixel(1, 2, mOutSide);
                mBitmap.SetPixel(0, 1, mOutSide);
                mBitmap.SetPixel(0, 0, mOutSide);

                //define inside
                mBitmap.SetPixel(2, 2, mInSide); mBitmap.SetPixel(3, 2, mInSide);
                mBitmap.SetPixel(1, 1, mInSide); mBitmap.SetPixel(2, 1, mInSide); mBitmap.SetPixel(3, 1, mInSide);
                mBitmap.SetPixel(1, 0, mInSide); mBitmap.SetPixel(2, 0, mInSide); mBitmap.SetPixel(3, 0, mInSide);
                

                // Saved as PNG to the path from ShadowImageCopyrightBottomLeftNaming.
                mBitmap.Save(mShadowImageFilePath, ImageFormat.Png);
                mBitmap.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region "Shadow Image for Copyright BottomRight"

        public static string ShadowImageCopyrightBottomRightNaming()
        {
            return "sdi_cr_br.png";
        }

        public static void ShadowImageCopyrightBottomRightGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                string mShadowImageFilePath =
                    HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath,
                                                                     ShadowImageCopyrightBottomRightNaming()));
                Bitmap mBitmap = new Bitmap(4, 4);
                UIHelper.WorkPlacePadding.Padding wwqcx = UIHelper.WorkPlacePadding.PaddingResolve(GetOption("WorkPlacePadding"));
                string mInsideColor = "";
                string mOutsideColor = "";
                if (GetOption("CopyrightBackgroundColorLeft").IndexOf(',') == -1)
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOption("CopyrightBackgroundColorLeft");
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    mOutsideColor = ColorDarker(GetOption("CopyrightBackgroundColorLeft"), 92);
                }
                else
                {
                    //has padding
                    if (wwqcx.NeedPadding == false)
                        mInsideColor = GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 0);
                    else
                        mInsideColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);

                    mOutsideColor = ColorDarker(GetOptionInstance(GetOption("CopyrightBackgroundColorLeft"), 1), 28);
                }

                Color mInSide = Color.FromArgb(255, GetRed(mInsideColor), GetGreen(mInsideColor), GetBlue(mInsideColor));
                Color mOutSide = Color.FromArgb(255, GetRed(mOutsideColor), GetGreen(mOutsideColor), GetBlue(mOutsideColor));

                //define outside
                mBitmap.SetPixel(0, 3, mOutSide); mBitmap.SetPixel(1, 3, mOutSide); mBitmap.SetPixel(2, 3, mOutSide); mBitmap.SetPixel(3, 3, mOutSide);
                // The grid, top row first, is IIIO, IIIO, IIOO, OOOO. Pixel (2,2), set with the
                // outside colour in the inside group, forms the diagonal step.
                mBitmap.SetPixel(3, 2, mOutSide); mBitmap.SetPixel(3, 1, mOutSide); mBitmap.SetPixel(3, 0, mOutSide);
                

                //define inside
                mBitmap.SetPixel(0, 2, mInSide); mBitmap.SetPixel(1, 2, mInSide); mBitmap.SetPixel(2, 2, mOutSide);
                mBitmap.SetPixel(0, 1, mInSide); mBitmap.SetPixel(1, 1, mInSide); mBitmap.SetPixel(2, 1, mInSide);
                mBitmap.SetPixel(0, 0, mInSide); mBitmap.SetPixel(1, 0, mInSide); mBitmap.SetPixel(2, 0, mInSide);
                
                // Saved as PNG to the path from ShadowImageCopyrightBottomRightNaming.
                mBitmap.Save(mShadowImageFilePath, ImageFormat.Png);
                mBitmap.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region "application parameters"
        /// <summary>
        /// Loads site-wide verification and analytics values from the SeaParameterSelect stored
        /// procedure into the static GoogleVerification, YahooVerification and GoogleAnalyticsCode
        /// members. Any failure is swallowed, so those members keep whatever values they held
        /// before the call.
        /// </summary>
        public static void SeaParameterGet()
        {
            try
            {

                // The procedure runs on BuiltInConnectionString and its result is asked for as a
                // DataTable.
                ExecuteStoredProcedure oExecuteStoredProcedure = new ExecuteStoredProcedure(BuiltInConnectionString,
                                                                                            "SeaParameterSelect");
                DataTable dt = (DataTable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // A null or empty table changes nothing.
                if (dt != null && dt.Rows.Count >= 1)
                {
                    foreach (DataRow r in dt.Rows)
                    {
						// Parameter names are compared after trimming and lower-casing, so "
						// googleverification" matches. Rows with any other name are ignored, and
						// if a name appears in several rows the last row read wins.
						if (ReplaceNullString(r["Parameter"].ToString()).Trim().ToLower() == "GoogleVerification".ToLower())
                            GoogleVerification = ReplaceNullString(r["value"].ToString()).Trim();
                        else if (ReplaceNullString(r["Parameter"].ToString()).Trim().ToLower() == "YahooVerification".ToLower())
                            YahooVerification = ReplaceNullString(r["value"].ToString()).Trim();
                        // This check is a separate if rather than part of the else-if chain above.
                        // Each row can match only one name anyway, so the result is the same.
                        if (ReplaceNullString(r["Parameter"].ToString()).Trim().ToLower() == "GoogleAnalyticsCode".ToLower())
                            GoogleAnalyticsCode = ReplaceNullString(r["value"].ToString()).Trim();
                    }
                }
                
            }
            catch
            {
           
            }
        }
        #endregion "application parameters"

        #region "ZIP Utility"

        /// <summary>
        /// Extracts every file entry of a zip archive into the target folder and returns the full
        /// paths written, in archive order. Directory entries are skipped. Any error discards the
        /// list and is rethrown, so callers get an exception rather than null, and files already
        /// written stay on disk.
        /// </summary>
        public static ArrayList UnzipFile(string pZipFilePath, string pTargetFolder, bool pKeepFolderStructure)
        {
            // Unzips a zip file to the specified target folder
            // Parameters
            // 1. ZipFilePath: absolute path of the zip 
            // 2. TargetFolder: absolute path of the folder to which the zip is unpacked
            // Result: list of unpacked files or nothing unzipped 
            ArrayList mUnzippedFileList = null;
            try
            {
                mUnzippedFileList = new ArrayList();

                // ZipInputStream reads the archive one entry at a time; GetNextEntry positions the
                // stream at the next entry's data.
                ZipInputStream mZipInputStream = new ZipInputStream(File.OpenRead(pZipFilePath));
                ZipEntry mZipEntry = null;
                // The resolved target folder with a trailing backslash becomes the prefix every
                // output path must keep. The separator is included so that a sibling folder such
                // as C:\xy cannot pass as a match for C:\x.
                string mTargetRoot = Path.GetFullPath(string.Format("{0}\\", PathTrim(pTargetFolder, "\\")));

                while ((mZipEntry = mZipInputStream.GetNextEntry()) != null)
                {
                    // Only file entries produce output; folders are created on demand from the
                    // file paths.
                    if (mZipEntry.IsFile)
                    {
                        string mTargetFile = "";
                        if (pKeepFolderStructure == false)
                        {
                            // Flattening keeps only the file name. Two entries with the same name
                            // in different archive folders then map to one path: the later one
                            // replaces the earlier, and the path appears twice in the returned
                            // list.
                            mTargetFile = Path.GetFileName(mZipEntry.Name);
                        }
                        else
                        {
                            mTargetFile = mZipEntry.Name.Trim();
                            // A leading backslash is dropped so the entry name joins the target
                            // folder as a relative path.
                            if (mTargetFile.StartsWith("\\")) //exclude leading "\"
                                mTargetFile = mTargetFile.Substring(1, mTargetFile.Length - 1);
                        }

                        // An empty name, for example a GetFileName result for a name ending in a
                        // separator, writes nothing.
                        if (mTargetFile != string.Empty)
                        {
                            string mUnzippedFile = string.Format("{0}\\{1}", PathTrim(pTargetFolder,"\\"), mTargetFile);
                            // Entries whose resolved path leaves the target root are skipped
                            // silently. For a root of C:\x\, an entry "..\y.txt" resolves to
                            // C:\y.txt, which lacks the prefix.
                            if (Path.GetFullPath(mUnzippedFile).StartsWith(mTargetRoot, StringComparison.OrdinalIgnoreCase) == false)
                                continue;
                            // Subfolders from the archive are created before the file, since
                            // File.Create fails when the folder is missing.
                            if (Directory.Exists(Path.GetDirectoryName(mUnzippedFile)) == false)
                                Directory.CreateDirectory(Path.GetDirectoryName(mUnzippedFile));
                            // An existing file at the same path is deleted first, so extraction
                            // overwrites.
                            if (File.Exists(mUnzippedFile))
                                File.Delete(mUnzippedFile);

                            FileStream mUnzippedFileStream = File.Create(mUnzippedFile);
                            // The path is recorded as soon as the file is created, before its
                            // contents are copied.
                            mUnzippedFileList.Add(mUnzippedFile);

                            int mSize = 2048;
                            byte[] mBytes = new byte[2048];
                            while (true)
                            {
                                // Read returns bytes from the current entry only and returns 0 at
                                // its end, which ends the copy loop for that file.
                                mSize = mZipInputStream.Read(mBytes, 0, mBytes.Length);
                                if (mSize > 0)
                                    mUnzippedFileStream.Write(mBytes, 0, mSize);
                                else
                                    break;
                            }

                            mUnzippedFileStream.Close();
                            mUnzippedFileStream = null;
                        }
                    }
                }

                // The archive stream is closed only on success; on an exception the catch rethrows
                // without closing it.
                mZipInputStream.Close();
            }
            catch (Exception ex)
            {
                // Clearing the list has no effect for callers, because the throw that follows
                // means the return statement is never reached.
                mUnzippedFileList = null;
                throw ex;
            }

            return mUnzippedFileList;
        }

        /// <summary>
        /// Packs every file that DirectoryGetFiles collects under pFolderPath into a new zip at
        /// pTargetZipFilePath, with entry names relative to that folder. Errors are rethrown to the
        /// caller.
        /// </summary>
        public static void ZipFolder(string pFolderPath, string pTargetZipFilePath)
        {
            // Zip files of pFolderPath to pTargetZipFilePath
            // NOTE: if target file (zip) existed, it will be deleted before zip
            // Requirement: ICSharpCode.SharpZipLib.dll

            try
            {
                // An existing zip is removed first, so the archive always starts empty.
                if (File.Exists(pTargetZipFilePath) == true)
                    File.Delete(pTargetZipFilePath);

                //write out the zipped file
                ZipOutputStream mZipOutputStream = new ZipOutputStream(File.Create(pTargetZipFilePath));
                // Level 9 is SharpZipLib's strongest deflate setting, trading speed for size.
                mZipOutputStream.SetLevel(9);   // Highest level to compress

                //list all of the files under the current directory
                ArrayList mFiles = new ArrayList();
                // DirectoryGetFiles fills the list by reference; the loop below casts each item to
                // FileInfo, so any other item type would throw.
                DirectoryGetFiles(pFolderPath, ref mFiles);

                //iterator
                foreach (object mFile in mFiles)
                {
                    //get the next one to compress
                    System.IO.FileInfo fi = (System.IO.FileInfo)mFile;

                    //open it
                    ZipEntry mZipEntry = new ZipEntry(fi.FullName.Substring(new DirectoryInfo(pFolderPath).FullName.Length).TrimStart('\\', '/'));
                    // The entry name is the file's full path minus the folder's full path, with
                    // leading separators trimmed. For folder C:\site and file C:\site\img\a.png
                    // the entry is "img\a.png". The trim also covers a folder path given with a
                    // trailing backslash.
                    mZipOutputStream.PutNextEntry(mZipEntry);

                    //write it out
                    FileStream mFileStream = fi.OpenRead();
                    int mSize = 0;
                    byte[] mBytes = new byte[4096];

                    // The do-while writes before checking, so the last pass writes the zero bytes
                    // of the final Read, which adds nothing to the entry.
                    do
                    {
                        mSize = mFileStream.Read(mBytes, 0, mBytes.Length);
                        mZipOutputStream.Write(mBytes, 0, mSize);
                    } while (mSize > 0);

                    mFileStream.Close();
                    mFileStream = null;
                } // next iterator

                // Finish writes the archive's central directory; without it the zip would be
                // unreadable. Close then releases the underlying file.
                mZipOutputStream.Finish();
                mZipOutputStream.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void ZipReplaceFile(string pZipFilePath, string pFileToBeReplaced, string pFileToReplace)
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion "ZIP Utility"

        /// <summary>
        /// Prepares editor HTML for storage in two steps and returns the input unchanged if either
        /// step throws. The first step strips anything placed before a skype: address inside a
        /// link's href. The second restores real angle brackets inside brush code blocks.
        /// </summary>
        public static string TinyMceClean(string pDirtyWords)
        {
            string mCleanHTML = pDirtyWords;
            try
            {
                Regex mRegExSkypeClean = new Regex(@"(?<=\<\s*a\s+[^\>]*href\s*\=\s*['""])[^'""]*(?=skype\:[^\?]+\?[^'""]+['""][^\>]*\s*\>)", RegexOptions.None | RegexOptions.IgnoreCase);
                mCleanHTML = mRegExSkypeClean.Replace(mCleanHTML, @"");


                MatchEvaluator mMatchEvaluator = new MatchEvaluator(TinyCodeUnEscapeMatchEvaluator);
                // The lookbehind needs <pre class="brush:...">, and the lazy body stops at the
                // first </pre>. Only the code between the tags is passed to the evaluator, and
                // empty blocks are never matched.
                Regex mRegExCodeUnEscape = new Regex(@"(?<=\<pre\s+class\s*\=\s*['""]\s*brush\s*\:[^\>]+\>)[\s\S]+?(?=\<\/pre\s*\>)", RegexOptions.None | RegexOptions.IgnoreCase);
                mCleanHTML = mRegExCodeUnEscape.Replace(mCleanHTML, mMatchEvaluator);
            }
            catch
            {
                // Any regex failure falls back to the untouched input.
                mCleanHTML = pDirtyWords;
            }

            return mCleanHTML;
        }

        /// <summary>
        /// Turns fullwidth less-than and greater-than signs back into ASCII '&lt;' and '&gt;'
        /// inside one matched code block. Fullwidth brackets that were in the code from the start
        /// are converted too.
        /// </summary>
        static string TinyCodeUnEscapeMatchEvaluator(Match match)
        {
            string mCleanCode = "";
            mCleanCode = match.Value.Replace("＜", "<").Replace("＞", ">");
            return mCleanCode;
        }

        /// <summary>
        /// Replaces '&lt;' and '&gt;' inside brush code blocks with fullwidth look-alikes, so the
        /// block no longer contains markup; TinyMceClean reverses it. Unlike TinyMceClean, this
        /// method has no catch, so regex errors reach the caller.
        /// </summary>
        public static string TinyCodeEscape(string pSourceCode)
        {
            string mSourceCode = pSourceCode;
            MatchEvaluator mMatchEvaluator = new MatchEvaluator(TinyCodeEscapeMatchEvaluator);
            // The same pattern TinyMceClean uses, so both methods act on exactly the same
            // code-block contents.
            Regex mRegExCodeEscape = new Regex(@"(?<=\<pre\s+class\s*\=\s*['""]\s*brush\s*\:[^\>]+\>)[\s\S]+?(?=\<\/pre\s*\>)", RegexOptions.None | RegexOptions.IgnoreCase);
            mSourceCode = mRegExCodeEscape.Replace(mSourceCode, mMatchEvaluator);
            return mSourceCode;
        }

        /// <summary>
        /// Swaps ASCII angle brackets for the fullwidth forms within one matched block. For
        /// example, "a&lt;b" becomes "a＜b".
        /// </summary>
        static string TinyCodeEscapeMatchEvaluator(Match match)
        {
            string mCleanCode = "";
            mCleanCode = match.Value.Replace("<", "＜").Replace(">", "＞");
            return mCleanCode;
        }

        /// <summary>
        /// Orders two dates in place so that pFrom is never later than pTo. For example, from the
        /// 5th and to the 1st become from the 1st and to the 5th; equal dates stay as they are.
        /// </summary>
        public static void Resort(ref DateTime pFrom, ref DateTime pTo)
        {
            DateTime mFrom = pFrom;
            DateTime mTo = pTo;
            try
            {
                // A comparison only keeps the order; otherwise the two values are swapped through
                // the locals.
                if (pFrom <= pTo)
                {
                    mFrom = pFrom;
                    mTo = pTo;
                }
                else
                {
                    mFrom = pTo;
                    mTo = pFrom;
                }
            }
            catch
            {                
            }

            // Both ref parameters are assigned after the try, so the caller always receives the
            // ordered pair.
            pFrom = mFrom;
            pTo = mTo;
        }

    }
}
