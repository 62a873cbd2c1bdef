/*
 * Builds small PNG icons for page menus and tree views pixel by pixel and saves them into an
 * images folder given as a virtual path, which Server.MapPath turns into a disk path. Each painter
 * lists pixels as "x:y" strings in a font list and a background list, tests every pixel against
 * both, colours it from options read through GetOption, and saves the bitmap as PNG. Naming
 * methods return the bare file names that the generators append to the folder path. The active
 * page-menu icon name prefers a culture-specific file found on disk over the generated default.
 * Generators need a current HTTP request and swallow every exception.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic.Logging;
using UrlRewrite;

namespace PortalComponent
{
    public partial class CommonHelper
    {
        /// <summary>
        /// Writes the inactive page-menu dot icon into the folder at pClientImagesLogicalPath,
        /// using the page-menu background colour and the inactive font colour. It differs from
        /// SystemElementActivePageMenuIconGenerate only in the font option and in taking its file
        /// name from SystemElementInActivePageMenuIconNaming.
        /// </summary>
        public static void SystemElementInActivePageMenuIconGenerate(string pClientImagesLogicalPath)
        {
            // Any failure, such as a null HttpContext.Current or a path MapPath rejects, is caught
            // and dropped, so the caller gets no sign that the file was not written.
            try
            {
                // The name is joined to the folder by plain concatenation, so
                // pClientImagesLogicalPath needs its trailing slash: "~/img/" gives "~/img/<name>"
                // while "~/img" gives "~/img<name>".
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementInActivePageMenuIconNaming()));
                SystemElementPageMenuIconGenerate(lNamePath, GetOption("PageMenuBackgroundColor"), GetOption("PageMenuInActiveFontColor"));
            }
            catch
            { }
        }

        /// <summary>
        /// Returns the bare file name the active page-menu icon should use. It tries each format
        /// for the current thread culture and returns the first customised name whose file exists,
        /// else the generated default name. Unlike the generators it has no try/catch, so a null
        /// HttpContext.Current throws to the caller.
        /// </summary>
        public static string SystemElementActivePageMenuIconNaming(string pClientImagesLogicalPath)
        {
            string lName = "";
            // lDefaultName keeps the candidate without the folder prefix and is what gets
            // returned; lName, with the prefix, is used only for the existence check.
            string lDefaultName = "";
            var bFound = false;
            
            // Enum.GetNames yields the names in value order, and the loop stops at the first hit,
            // so when files exist for two formats the earlier format hides the later one.
            foreach (var lFormat in Enum.GetNames(typeof (ClientImagesFormatEnum)))
            {
                lName = string.Format("{0}{1}", pClientImagesLogicalPath, CustomizedActivePageMenuIconNaming(lFormat, Thread.CurrentThread.CurrentCulture.Name));
                lDefaultName = CustomizedActivePageMenuIconNaming(lFormat, Thread.CurrentThread.CurrentCulture.Name);
                // File.Exists returns false instead of throwing for a missing file or a bad path,
                // so a failed probe just moves on to the next format.
                if (File.Exists(HttpContext.Current.Server.MapPath(lName)))
                {
                    bFound = true;
                    break;
                }
            }
            // With an empty enum or no file found, the last candidate left in lDefaultName is
            // discarded and the name falls back to ActivePageMenuIcon.png, the file the generator
            // writes.
            if (!bFound) lDefaultName = SystemElementActivePageMenuIconNaming();

            return lDefaultName;
        }

        /// <summary>
        /// Fixed name of the generated active icon. SystemElementActivePageMenuIconGenerate writes
        /// to it and the overload above falls back to it, so changing it moves both together.
        /// </summary>
        public static string SystemElementActivePageMenuIconNaming()
        {
            return "ActivePageMenuIcon.png";
        }

        /// <summary>
        /// for .png foramt
        /// </summary>
        public static void SystemElementActivePageMenuIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                // Always writes to the default name from the parameterless overload, not to the
                // culture-specific candidate that the other overload searches for.
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementActivePageMenuIconNaming()));
                // Uses the same background option as the inactive icon, so the two menu icons
                // differ only in the colour of their dots.
                SystemElementPageMenuIconGenerate(lNamePath, GetOption("PageMenuBackgroundColor"), GetOption("PageMenuActiveFontColor"));
            }
            catch
            { }
        }

        /// <summary>
        /// Paints a 5x5 icon and saves it as PNG at pPath, which must already be a physical path.
        /// The nine pixels whose x and y are both even (0, 2, 4) get the font colour and the other
        /// sixteen get the background, giving a 3x3 grid of dots with one-pixel gaps. Save replaces
        /// any earlier file at that path.
        /// </summary>
        private static void SystemElementPageMenuIconGenerate(string pPath, string pBackgroundColor, string pFontColor)
        {
            // Errors in parsing, painting or saving end here silently, and pPath is then left as
            // it was.
            try
            {
                var lWidth = 5;
                var lHeight = 5;
                var lBitmap = new Bitmap(lWidth, lHeight);
                // Alpha is fixed at 255, so both colours are opaque. Color.FromArgb throws for a
                // channel outside 0 to 255, and the catch then drops the whole icon.
                Color lBackgroundColor = Color.FromArgb(255, GetRed(pBackgroundColor), GetGreen(pBackgroundColor), GetBlue(pBackgroundColor));
                Color lFontColor = Color.FromArgb(255, GetRed(pFontColor), GetGreen(pFontColor), GetBlue(pFontColor));            

                // Entries are "x:y", with x matching the loop variable i (column) and y matching j
                // (row). The two lists are disjoint and together cover all 25 pixels: for example
                // 1:0 is background and 2:2 is font.
                string lBackgroundMatrix = "0:1,0:3,1:0,1:1,1:2,1:3,1:4,2:1,2:3,3:0,3:1,3:2,3:3,3:4,4:1,4:3";
                string lFontMatrix = "0:0,0:2,0:4,2:0,2:2,2:4,4:0,4:2,4:4";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                // For each pixel the key "i:j" is checked against both lists with
                // StringInArrayString. Font is set first and background second, so a key present
                // in both would end up background, and a key in neither keeps the bitmap's initial
                // value.
                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                lBitmap.Save(pPath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        /// <summary>
        /// The generator below builds its output path from this name, so renaming it here also
        /// renames the file that is written.
        /// </summary>
        public static string SystemElementTreeLinkIconNaming()
        {
            return "TreeLinkIcon.png";
        }

        /// <summary>
        /// Paints a 15x15 link icon with colours from GridNormalBackgroundColor and
        /// GridNormalFontColor. Column x = 5 carries a dotted vertical line, with font dots at the
        /// eight even rows 0 to 14 and background at the odd rows. Every other pixel is background.
        /// </summary>
        private static void SystemElementTreeLinkIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                // GetOption is called once per channel, so each colour reads its option three
                // times and the icon reads options six times.
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                // Holds 217 entries, which is all 225 pixels minus the eight font dots, so the
                // whole canvas gets painted.
                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:0,2:1,2:2,2:3,2:4,2:5,2:6,2:7,2:8,2:9,2:10,2:11,2:12,2:13,2:14,3:0,3:1,3:2,3:3,3:4,3:5,3:6,3:7,3:8,3:9,3:10,3:11,3:12,3:13,3:14,4:0,4:1,4:2,4:3,4:4,4:5,4:6,4:7,4:8,4:9,4:10,4:11,4:12,4:13,4:14,5:1,5:3,5:5,5:7,5:9,5:11,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:6,6:7,6:8,6:9,6:10,6:11,6:12,6:13,6:14,7:0,7:1,7:2,7:3,7:4,7:5,7:6,7:7,7:8,7:9,7:10,7:11,7:12,7:13,7:14,8:0,8:1,8:2,8:3,8:4,8:5,8:6,8:7,8:8,8:9,8:10,8:11,8:12,8:13,8:14,9:0,9:1,9:2,9:3,9:4,9:5,9:6,9:7,9:8,9:9,9:10,9:11,9:12,9:13,9:14,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:10,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:10,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                string lFontMatrix = "5:0,5:2,5:4,5:6,5:8,5:10,5:12,5:14";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                // Each of the 225 keys is formatted and then scanned against both lists. If the
                // size changes, both matrices must change with it, or the uncovered pixels keep
                // the initial value.
                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeLinkIconNaming()));
                // Save writes the PNG into the mapped folder and replaces any earlier file of this
                // name. A missing folder fails here and is swallowed with the rest of the work.
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        /// <summary>
        /// Bare name appended to the images folder by SystemElementTreeNodeLessIconGenerate.
        /// </summary>
        public static string SystemElementTreeNodeLessIconNaming()
        {
            return "TreeNodeLessIcon.png";
        }

        /// <summary>
        /// Draws a square outline spanning x 1 to 9 and y 6 to 14, with a horizontal bar on row 10
        /// from x 3 to 7 inside it. Above the square, column 5 has font dots at y 0, 2 and 4, and
        /// to its right row 10 has dots at x 11 and 13.
        /// </summary>
        private static void SystemElementTreeNodeLessIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                // This list is the complement of the font list over the 15x15 grid. For example,
                // column 5 is background at rows 1, 3, 5, 7 to 9 and 11 to 13, and font at the
                // remaining rows.
                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,2:0,2:1,2:2,2:3,2:4,2:5,2:7,2:8,2:9,2:10,2:11,2:12,2:13,3:0,3:1,3:2,3:3,3:4,3:5,3:7,3:8,3:9,3:11,3:12,3:13,4:0,4:1,4:2,4:3,4:4,4:5,4:7,4:8,4:9,4:11,4:12,4:13,5:1,5:3,5:5,5:7,5:8,5:9,5:11,5:12,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:7,6:8,6:9,6:11,6:12,6:13,7:0,7:1,7:2,7:3,7:4,7:5,7:7,7:8,7:9,7:11,7:12,7:13,8:0,8:1,8:2,8:3,8:4,8:5,8:7,8:8,8:9,8:10,8:11,8:12,8:13,9:0,9:1,9:2,9:3,9:4,9:5,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                // Differs from the More icon only at 5:8, 5:9, 5:11 and 5:12, which are background
                // here, so the bar through the square stays horizontal only.
                string lFontMatrix = "1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:6,2:14,3:6,3:10,3:14,4:6,4:10,4:14,5:0,5:2,5:4,5:6,5:10,5:14,6:6,6:10,6:14,7:6,7:10,7:14,8:6,8:14,9:6,9:7,9:8,9:9,9:10,9:11,9:12,9:13,9:14,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeNodeLessIconNaming()));
                // The file name comes from SystemElementTreeNodeLessIconNaming, so this writer and
                // its naming method cannot drift apart.
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        public static string SystemElementTreeNodeMoreIconNaming()
        {
            return "TreeNodeMoreIcon.png";
        }

        /// <summary>
        /// Same picture as the node Less icon, except that column 5 also has font at rows 8, 9, 11
        /// and 12. Those pixels add a vertical stroke from y 8 to 12, making a cross centred on
        /// 5:10.
        /// </summary>
        private static void SystemElementTreeNodeMoreIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                // Column 5 background shrinks to rows 1, 3, 5, 7 and 13 to match the extra font
                // pixels. The two lists must be edited together to stay disjoint and cover the
                // grid.
                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,2:0,2:1,2:2,2:3,2:4,2:5,2:7,2:8,2:9,2:10,2:11,2:12,2:13,3:0,3:1,3:2,3:3,3:4,3:5,3:7,3:8,3:9,3:11,3:12,3:13,4:0,4:1,4:2,4:3,4:4,4:5,4:7,4:8,4:9,4:11,4:12,4:13,5:1,5:3,5:5,5:7,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:7,6:8,6:9,6:11,6:12,6:13,7:0,7:1,7:2,7:3,7:4,7:5,7:7,7:8,7:9,7:11,7:12,7:13,8:0,8:1,8:2,8:3,8:4,8:5,8:7,8:8,8:9,8:10,8:11,8:12,8:13,9:0,9:1,9:2,9:3,9:4,9:5,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                string lFontMatrix = "1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:6,2:14,3:6,3:10,3:14,4:6,4:10,4:14,5:0,5:2,5:4,5:6,5:8,5:9,5:10,5:11,5:12,5:14,6:6,6:10,6:14,7:6,7:10,7:14,8:6,8:14,9:6,9:7,9:8,9:9,9:10,9:11,9:12,9:13,9:14,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeNodeMoreIconNaming()));
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        public static string SystemElementTreeRootLessIconNaming()
        {
            return "TreeRootLessIcon.png";
        }

        /// <summary>
        /// Like the node Less icon but without the dots above the square: 5:0, 5:2 and 5:4 are
        /// background here. Only the dots at x 11 and 13 on row 10 remain outside the square.
        /// </summary>
        private static void SystemElementTreeRootLessIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,2:0,2:1,2:2,2:3,2:4,2:5,2:7,2:8,2:9,2:10,2:11,2:12,2:13,3:0,3:1,3:2,3:3,3:4,3:5,3:7,3:8,3:9,3:11,3:12,3:13,4:0,4:1,4:2,4:3,4:4,4:5,4:7,4:8,4:9,4:11,4:12,4:13,5:0,5:1,5:2,5:3,5:4,5:5,5:7,5:8,5:9,5:11,5:12,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:7,6:8,6:9,6:11,6:12,6:13,7:0,7:1,7:2,7:3,7:4,7:5,7:7,7:8,7:9,7:11,7:12,7:13,8:0,8:1,8:2,8:3,8:4,8:5,8:7,8:8,8:9,8:10,8:11,8:12,8:13,9:0,9:1,9:2,9:3,9:4,9:5,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                // Matches the node Less font list with 5:0, 5:2 and 5:4 removed; the background
                // list gains exactly those three keys.
                string lFontMatrix = "1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:6,2:14,3:6,3:10,3:14,4:6,4:10,4:14,5:6,5:10,5:14,6:6,6:10,6:14,7:6,7:10,7:14,8:6,8:14,9:6,9:7,9:8,9:9,9:10,9:11,9:12,9:13,9:14,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeRootLessIconNaming()));
                // Written under SystemElementTreeRootLessIconNaming's name in the same folder as
                // the node icons.
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        public static string SystemElementTreeRootMoreIconNaming()
        {
            return "TreeRootMoreIcon.png";
        }

        /// <summary>
        /// Draws the cross-in-square picture of the node More icon without the dots above the
        /// square. Column 5 rows 0 to 5 are background and row 10 still has the dots at x 11 and
        /// 13.
        /// </summary>
        private static void SystemElementTreeRootMoreIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,2:0,2:1,2:2,2:3,2:4,2:5,2:7,2:8,2:9,2:10,2:11,2:12,2:13,3:0,3:1,3:2,3:3,3:4,3:5,3:7,3:8,3:9,3:11,3:12,3:13,4:0,4:1,4:2,4:3,4:4,4:5,4:7,4:8,4:9,4:11,4:12,4:13,5:0,5:1,5:2,5:3,5:4,5:5,5:7,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:7,6:8,6:9,6:11,6:12,6:13,7:0,7:1,7:2,7:3,7:4,7:5,7:7,7:8,7:9,7:11,7:12,7:13,8:0,8:1,8:2,8:3,8:4,8:5,8:7,8:8,8:9,8:10,8:11,8:12,8:13,9:0,9:1,9:2,9:3,9:4,9:5,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                // Equals the node More font list minus 5:0, 5:2 and 5:4, and adds the cross's
                // vertical stroke at 5:8, 5:9, 5:11 and 5:12.
                string lFontMatrix = "1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:6,2:14,3:6,3:10,3:14,4:6,4:10,4:14,5:6,5:8,5:9,5:10,5:11,5:12,5:14,6:6,6:10,6:14,7:6,7:10,7:14,8:6,8:14,9:6,9:7,9:8,9:9,9:10,9:11,9:12,9:13,9:14,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeRootMoreIconNaming()));
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        public static string SystemElementTreeTwigNodeIconNaming()
        {
            return "TreeTwigNodeIcon.png";
        }

        /// <summary>
        /// Draws a dotted vertical line at x = 5 over the full height (even rows 0 to 14) and a
        /// dotted branch on row 10 at x 7, 9, 11 and 13. The line and the branch meet at 5:10,
        /// which is itself a font dot.
        /// </summary>
        private static void SystemElementTreeTwigNodeIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:0,2:1,2:2,2:3,2:4,2:5,2:6,2:7,2:8,2:9,2:10,2:11,2:12,2:13,2:14,3:0,3:1,3:2,3:3,3:4,3:5,3:6,3:7,3:8,3:9,3:10,3:11,3:12,3:13,3:14,4:0,4:1,4:2,4:3,4:4,4:5,4:6,4:7,4:8,4:9,4:10,4:11,4:12,4:13,4:14,5:1,5:3,5:5,5:7,5:9,5:11,5:13,6:0,6:1,6:2,6:3,6:4,6:5,6:6,6:7,6:8,6:9,6:10,6:11,6:12,6:13,6:14,7:0,7:1,7:2,7:3,7:4,7:5,7:6,7:7,7:8,7:9,7:11,7:12,7:13,7:14,8:0,8:1,8:2,8:3,8:4,8:5,8:6,8:7,8:8,8:9,8:10,8:11,8:12,8:13,8:14,9:0,9:1,9:2,9:3,9:4,9:5,9:6,9:7,9:8,9:9,9:11,9:12,9:13,9:14,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                // Twelve font pixels: the eight link-icon dots in column 5 plus the four branch
                // dots on row 10. The background list omits exactly these keys.
                string lFontMatrix = "5:0,5:2,5:4,5:6,5:8,5:10,5:12,5:14,7:10,9:10,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeTwigNodeIconNaming()));
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        public static string SystemElementTreeTwigNodeLastIconNaming()
        {
            return "TreeTwigNodeLastIcon.png";
        }

        /// <summary>
        /// Like the twig icon, but the vertical line stops at row 10. Column 5 has font only at the
        /// even rows 0 to 10, and rows 11 to 14 are background, so the branch on row 10 ends the
        /// line.
        /// </summary>
        private static void SystemElementTreeTwigNodeLastIconGenerate(string pClientImagesLogicalPath)
        {
            try
            {
                var lWidth = 15;
                var lHeight = 15;
                var lBitmap = new Bitmap(lWidth, lHeight);
                Color lBackgroundColor = Color.FromArgb(255, GetRed(GetOption("GridNormalBackgroundColor")), GetGreen(GetOption("GridNormalBackgroundColor")), GetBlue(GetOption("GridNormalBackgroundColor")));
                Color lFontColor = Color.FromArgb(255, GetRed(GetOption("GridNormalFontColor")), GetGreen(GetOption("GridNormalFontColor")), GetBlue(GetOption("GridNormalFontColor")));

                string lBackgroundMatrix =
                        "0:0,0:1,0:2,0:3,0:4,0:5,0:6,0:7,0:8,0:9,0:10,0:11,0:12,0:13,0:14,1:0,1:1,1:2,1:3,1:4,1:5,1:6,1:7,1:8,1:9,1:10,1:11,1:12,1:13,1:14,2:0,2:1,2:2,2:3,2:4,2:5,2:6,2:7,2:8,2:9,2:10,2:11,2:12,2:13,2:14,3:0,3:1,3:2,3:3,3:4,3:5,3:6,3:7,3:8,3:9,3:10,3:11,3:12,3:13,3:14,4:0,4:1,4:2,4:3,4:4,4:5,4:6,4:7,4:8,4:9,4:10,4:11,4:12,4:13,4:14,5:1,5:3,5:5,5:7,5:9,5:11,5:12,5:13,5:14,6:0,6:1,6:2,6:3,6:4,6:5,6:6,6:7,6:8,6:9,6:10,6:11,6:12,6:13,6:14,7:0,7:1,7:2,7:3,7:4,7:5,7:6,7:7,7:8,7:9,7:11,7:12,7:13,7:14,8:0,8:1,8:2,8:3,8:4,8:5,8:6,8:7,8:8,8:9,8:10,8:11,8:12,8:13,8:14,9:0,9:1,9:2,9:3,9:4,9:5,9:6,9:7,9:8,9:9,9:11,9:12,9:13,9:14,10:0,10:1,10:2,10:3,10:4,10:5,10:6,10:7,10:8,10:9,10:10,10:11,10:12,10:13,10:14,11:0,11:1,11:2,11:3,11:4,11:5,11:6,11:7,11:8,11:9,11:11,11:12,11:13,11:14,12:0,12:1,12:2,12:3,12:4,12:5,12:6,12:7,12:8,12:9,12:10,12:11,12:12,12:13,12:14,13:0,13:1,13:2,13:3,13:4,13:5,13:6,13:7,13:8,13:9,13:11,13:12,13:13,13:14,14:0,14:1,14:2,14:3,14:4,14:5,14:6,14:7,14:8,14:9,14:10,14:11,14:12,14:13,14:14";
                // Drops 5:12 and 5:14 from the twig font list. The background list adds both keys
                // next to 5:11 and 5:13, which it already held.
                string lFontMatrix = "5:0,5:2,5:4,5:6,5:8,5:10,7:10,9:10,11:10,13:10";

                var lBackgroundArray = lBackgroundMatrix.Split(',');
                var lFontArray = lFontMatrix.Split(',');

                for (var i = 0; i <= lWidth - 1; i++)
                {
                    for (var j = 0; j <= lHeight - 1; j++)
                    {
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lFontArray))
                            lBitmap.SetPixel(i, j, lFontColor);
                        if (StringInArrayString(string.Format("{0}:{1}", i, j), lBackgroundArray))
                            lBitmap.SetPixel(i, j, lBackgroundColor);
                    }
                }

                // for .png foramt
                string lNamePath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementTreeTwigNodeLastIconNaming()));
                // Saved under SystemElementTreeTwigNodeLastIconNaming's name; a failure leaves any
                // earlier file in place.
                lBitmap.Save(lNamePath, ImageFormat.Png);
                lBitmap.Dispose();
            }
            catch
            { }
        }

        /// <summary>
        /// Fixed file name for the twig root icon. Like the other naming methods, it returns a bare
        /// name meant to be appended to an images folder path that ends with a slash.
        /// </summary>
        public static string SystemElementTreeTwigRootIconNaming()
        {
            return "TreeTwigRootIcon.png";
        }
    }
}
