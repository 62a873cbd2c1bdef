/*
 * Builds inline CSS declaration strings for the portal's page regions from a texture image found
 * on disk plus a stylesheet option per region. Each Render...TextureCss method asks its naming
 * helper for a file name for each ClientImagesFormatEnum name, checks each candidate on disk
 * through the current request, and emits a background-image declaration for the first one that
 * exists. It then reads a GetOption value keyed by the region and appends it under rules that
 * differ by region. A run of three opacity declarations inside the PageTextureCss option is
 * shared: the page texture strips it out, while RenderBackgroundBlendingCss extracts it so that
 * left and right side regions can inherit it when their own option sets no opacity. Every texture
 * method reads HttpContext.Current, so it needs a live request.
 */
using System;
using System.Web;
using System.Text;
using System.Web.SessionState;
using System.Web.Profile;
using System.Security.Cryptography;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.IO;
using System.Xml.Serialization;
using Microsoft.VisualBasic;

namespace PortalComponent
{
    public partial class CommonHelper
    {
        #region "...RenderCss..."
        /// <summary>
        /// Returns the page-level texture declarations. Unlike the region methods, the option text
        /// is appended only when a texture image was found, so a page with no image file gets an
        /// empty string even when PageTextureCss is set.
        /// </summary>
        public static string RenderPageTextureCss(string pClientImagesLogicalPath)
        {
            // Accumulates the output and stays empty unless a texture file is found, which the
            // append test below relies on.
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            // Enum.GetNames returns the names ordered by their underlying values, so that order is
            // the lookup priority: a format listed earlier wins when files exist for several
            // formats.
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                // The caller's prefix is joined directly to the naming result, so it must carry
                // its own trailing separator. The same string is mapped for the disk check and
                // written inside url(), so it has to work both as a virtual path and as a browser
                // URL.
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, PageTextureNaming(pImageExtension));
                // HttpContext.Current is null outside a request, so calling this from a background
                // thread fails here.
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    // Stops at the first file that exists, so at most one background-image
                    // declaration is written.
                    break;
                }
            }
            // The same option is read again by RenderBackgroundBlendingCss; both depend on the
            // opacity run having the exact shape the pattern below expects.
            string pCss = CommonHelper.GetOption("PageTextureCss");
            // Removes the opacity run that RenderBackgroundBlendingCss hands to side regions, so
            // the page itself does not carry it. Example:
            // "color:red;opacity:0.5;-moz-opacity:0.5;filter:alpha(opacity=50);" becomes
            // "color:red;". The pattern needs three consecutive declarations that each contain
            // "opacity", so a lone opacity declaration is left in place.
            pCss = Regex.Replace(pCss, "[^;]*opacity[^;]+;[^;]*opacity[^;]+;[^;]*opacity[^;]+[;]*", "", RegexOptions.IgnoreCase);

#pragma warning disable 162
            // Both parts must be non-blank. The leftover option text is used only as an addition
            // to an image that was found.
            if (pCss.Trim().Length > 0 && pStringBuilder.ToString().Trim().Length > 0)
                pStringBuilder.Append(pCss);
#pragma warning restore 162

            // Example: with an image found and the option above, the result is
            // "background-image:url(<path>);color:red;".
            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Extracts the shared blending declarations from PageTextureCss for the left and right
        /// region methods. When no run of three opacity declarations exists, Regex.Match gives an
        /// unsuccessful match whose Value is empty, so callers get "" and not null.
        /// </summary>
        public static string RenderBackgroundBlendingCss()
        {
            string pReturnStr = "";
            string pCss = CommonHelper.GetOption("PageTextureCss");
            // Only the first, leftmost run is returned, and the trailing [;]* keeps its closing
            // semicolon when present. With the page example above this yields
            // "opacity:0.5;-moz-opacity:0.5;filter:alpha(opacity=50);".
            pReturnStr = Regex.Match(pCss, "[^;]*opacity[^;]+;[^;]*opacity[^;]+;[^;]*opacity[^;]+[;]*", RegexOptions.IgnoreCase).Value;
            return pReturnStr;
        }

        /// <summary>
        /// Logo texture. Unlike the page method, the option text is kept without an image when it
        /// contains "opacity:", so the region can still be styled as a translucent layer with no
        /// file. Nothing is inherited from PageTextureCss.
        /// </summary>
        public static string RenderLogoTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, LogoTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("LogoTextureCss");

#pragma warning disable 162
            // A blank option leaves only the background-image declaration, or nothing. Example
            // with no logo file: option "opacity:0.8;" returns "opacity:0.8;", while option
            // "color:red;" returns "". The test is case-insensitive, but "opacity :0.8" with a
            // space does not match.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left logo texture, the blended variant. When its own option has no "opacity:", it
        /// borrows the page's opacity run through RenderBackgroundBlendingCss, joined with a
        /// semicolon.
        /// </summary>
        public static string RenderLogoLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, LogoLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("LogoLeftTextureCss");
            // The check needs "opacity" followed directly by a colon, so "opacity : 0.5" counts as
            // missing and triggers the borrow. An option that does match suppresses the borrow
            // entirely; the two are never merged.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // After a borrow, pCss is never blank, because an empty option plus an empty run still
            // leaves ";". So this test always passes in that case. Example: empty option, no run
            // in PageTextureCss, image found gives "background-image:url(<path>);;". With no
            // image, the text survives only if the borrowed run contains "opacity:".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right logo texture, built the same way as the left one but with LogoRightTextureNaming
        /// and the LogoRightTextureCss option.
        /// </summary>
        public static string RenderLogoRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, LogoRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("LogoRightTextureCss");
            // Example: option "color:red" plus the page run gives
            // "color:red;opacity:0.5;-moz-opacity:0.5;filter:alpha(opacity=50);". This is returned
            // even without an image, because it now contains "opacity:".
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Strip under the logo, unblended. Its option is used without an image only when it
        /// carries its own "opacity:", since nothing is borrowed from the page.
        /// </summary>
        public static string RenderStripUnderLogoTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderLogoTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderLogoTextureCss");

#pragma warning disable 162
            // Example: no strip file and option "background-color:#eee;" returns "", because the
            // text has no "opacity:" to justify keeping it.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left end of the strip under the logo, blended. Each call re-reads PageTextureCss through
        /// RenderBackgroundBlendingCss, so the page option is read once for every side region
        /// rendered.
        /// </summary>
        public static string RenderStripUnderLogoLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderLogoLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderLogoLeftTextureCss");
            // Borrows only when StripUnderLogoLeftTextureCss lacks "opacity:"; otherwise its own
            // opacity replaces the page run.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // The joined text is appended without an image only if it ends up containing
            // "opacity:".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right end of the strip under the logo, with the same borrow rule as the left end and its
        /// own naming helper and option key.
        /// </summary>
        public static string RenderStripUnderLogoRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderLogoRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderLogoRightTextureCss");
            // If PageTextureCss has no three-declaration opacity run, the borrow adds only a
            // separating semicolon, so an option "color:red" becomes "color:red;".
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Main menu area background, unblended. The result is the found image declaration followed
        /// by MainMenuAreaTextureCss, or that option alone when it contains "opacity:".
        /// </summary>
        public static string RenderMainMenuAreaTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, MainMenuAreaTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("MainMenuAreaTextureCss");

#pragma warning disable 162
            // Example: menu image found and a blank option returns just
            // "background-image:url(<path>);".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left side of the main menu area. It inherits the page's opacity run unless
        /// MainMenuAreaLeftTextureCss already declares "opacity:".
        /// </summary>
        public static string RenderMainMenuAreaLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, MainMenuAreaLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("MainMenuAreaLeftTextureCss");
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // With neither an image nor any "opacity:" in the joined text, the method returns "",
            // whatever else the option holds.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right side of the main menu area, mirroring the left side with
        /// MainMenuAreaRightTextureNaming and its own option.
        /// </summary>
        public static string RenderMainMenuAreaRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, MainMenuAreaRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("MainMenuAreaRightTextureCss");
            // The separator is added even when the option already ends in ";", which can give
            // ";;"; CSS treats an empty declaration as harmless.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Strip under the main menu area, unblended; the option is read from
        /// StripUnderMainMenuAreaTextureCss.
        /// </summary>
        public static string RenderStripUnderMainMenuAreaTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderMainMenuAreaTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderMainMenuAreaTextureCss");

#pragma warning disable 162
            // The outer test skips the regex when the option is blank, and the inner test keeps
            // option text without an image only for an explicit "opacity:".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left end of the strip under the main menu, blended with the page's opacity run when its
        /// own option has none.
        /// </summary>
        public static string RenderStripUnderMainMenuAreaLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderMainMenuAreaLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderMainMenuAreaLeftTextureCss");
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // Example: empty option, page run present, no image gives the bare page run prefixed
            // by ";".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right end of the strip under the main menu, built the same way as the left end.
        /// </summary>
        public static string RenderStripUnderMainMenuAreaRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderMainMenuAreaRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderMainMenuAreaRightTextureCss");
            // Borrowing depends only on this option's text, not on whether an image was found
            // above.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Banner background, unblended; uses BannerTextureNaming and the BannerTextureCss option.
        /// </summary>
        public static string RenderBannerTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, BannerTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("BannerTextureCss");

#pragma warning disable 162
            // Example: banner file found and option "background-repeat:no-repeat;" gives
            // "background-image:url(<path>);background-repeat:no-repeat;".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left side of the banner. When the option sets no "opacity:", it inherits the page
        /// opacity run.
        /// </summary>
        public static string RenderBannerLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, BannerLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("BannerLeftTextureCss");
            // A case-insensitive match means "Opacity:" in the option also suppresses the borrow.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right side of the banner, blended like the left side.
        /// </summary>
        public static string RenderBannerRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, BannerRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("BannerRightTextureCss");
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // The image declaration always comes first and the option text second, so a
            // background-image inside the option overrides the found file.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Strip under the banner, unblended, keyed by StripUnderBannerTextureCss.
        /// </summary>
        public static string RenderStripUnderBannerTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderBannerTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderBannerTextureCss");

#pragma warning disable 162
            // Nothing from PageTextureCss reaches this region; an empty result means neither an
            // image nor usable option text.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left end of the strip under the banner, blended.
        /// </summary>
        public static string RenderStripUnderBannerLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderBannerLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderBannerLeftTextureCss");
            // The page run is appended after the region's own declarations, so a borrowed property
            // repeated in the option is overridden by the page run.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right end of the strip under the banner, blended the same way.
        /// </summary>
        public static string RenderStripUnderBannerRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripUnderBannerRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripUnderBannerRightTextureCss");
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // Without a strip image, only text that gained or already had "opacity:" survives.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Breadcrumb bar background, unblended; uses BreadcrumbTextureNaming and the
        /// BreadcrumbTextureCss option.
        /// </summary>
        public static string RenderBreadcrumbTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, BreadcrumbTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("BreadcrumbTextureCss");

#pragma warning disable 162
            // Option text without "opacity:" is discarded when no breadcrumb image is found.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Breadcrumb bar for the layout named without a side bar. It uses its own naming helper
        /// and option key, so it does not fall back to the plain breadcrumb texture.
        /// </summary>
        public static string RenderBreadcrumbWithoutSideBarTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, BreadcrumbWithoutSideBarTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("BreadcrumbWithoutSideBarTextureCss");

#pragma warning disable 162
            // Follows the same keep rule as the plain breadcrumb.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Content area background, unblended; uses ContentAreaTextureNaming and the
        /// ContentAreaTextureCss option.
        /// </summary>
        public static string RenderContentAreaTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, ContentAreaTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("ContentAreaTextureCss");

#pragma warning disable 162
            // Example: no content image and option "opacity:0.9;color:#333;" returns the option
            // unchanged.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Content area for the layout without a side bar, with a separate image lookup and option
        /// from the plain content area.
        /// </summary>
        public static string RenderContentAreaWithoutSideBarTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, ContentAreaWithoutSideBarTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("ContentAreaWithoutSideBarTextureCss");

#pragma warning disable 162
            // An image found for this variant is emitted even when its option is blank.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

            /// <summary>
            /// Side bar area background, unblended; uses SideBarAreaTextureNaming and the
            /// SideBarAreaTextureCss option.
            /// </summary>
            public static string RenderSideBarAreaTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, SideBarAreaTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("SideBarAreaTextureCss");

#pragma warning disable 162
            // Same keep rule as the other unblended regions: an image, or an explicit "opacity:"
            // in the option.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Left side of the content area, blended with the page opacity run.
        /// </summary>
        public static string RenderContentAreaLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, ContentAreaLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("ContentAreaLeftTextureCss");
            // The borrowed run comes from RenderBackgroundBlendingCss, which returns "" rather
            // than null, so the string joined here is never null for a missing run.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Right side of the content area, blended like the left side.
        /// </summary>
        public static string RenderContentAreaRightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, ContentAreaRightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("ContentAreaRightTextureCss");
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // Example: image found, option "color:red", no page run gives
            // "background-image:url(<path>);color:red;".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Page bar background, unblended; uses PageBarTextureNaming and the PageBarTextureCss
        /// option.
        /// </summary>
        public static string RenderPageBarTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, PageBarTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("PageBarTextureCss");

#pragma warning disable 162
            // The result is empty when there is no page bar file and the option lacks "opacity:".
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Page bar for the layout without a side bar, with its own image lookup and option key.
        /// </summary>
        public static string RenderPageBarWithoutSideBarTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, PageBarWithoutSideBarTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("PageBarWithoutSideBarTextureCss");

#pragma warning disable 162
            // Keeps the same append rule as the plain page bar.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        public static string RenderStripAboveCopyrightTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripAboveCopyrightTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripAboveCopyrightTextureCss");

#pragma warning disable 162
            // Option text without "opacity:" is used only alongside a found strip image.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        public static string RenderStripAboveCopyrightLeftTextureCss(string pClientImagesLogicalPath)
        {
            StringBuilder pStringBuilder = new StringBuilder("");
            string pImageLogicalPath = "";
            foreach (string pImageExtension in Enum.GetNames(typeof(ClientImagesFormatEnum)))
            {
                pImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, StripAboveCopyrightLeftTextureNaming(pImageExtension));
                if (File.Exists(HttpContext.Current.Server.MapPath(pImageLogicalPath)))
                {
                    pStringBuilder.AppendFormat("background-image:url({0});", pImageLogicalPath);
                    break;
                }
            }
            string pCss = CommonHelper.GetOption("StripAboveCopyrightLeftTextureCss");
            // The page run is borrowed only when StripAboveCopyrightLeftTextureCss carries no
            // "opacity:" of its own.
            if (Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase) == false)
                pCss = string.Format("{0};{1}", pCss, RenderBackgroundBlendingCss());

#pragma warning disable 162
            // Because a borrow always leaves at least ";", the blank test can fail here only when
            // the option already held "opacity:" and is blank, which cannot happen, so the inner
            // test alone decides the result.
            if (pCss.Trim().Length > 0)
                if (pStringBuilder.ToString().Trim().Length > 0 || Regex.IsMatch(pCss, "opacity\\:", RegexOptions.IgnoreCase))
                    pStringBuilder.Append(pCss);
#pragma warning restore 162

            return pStringBuilder.ToString();
        }

        #endregion
    }

}
