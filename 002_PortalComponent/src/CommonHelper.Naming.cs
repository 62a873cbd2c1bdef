namespace PortalComponent {
    public partial class CommonHelper {
        /// <summary>
        /// The result includes the main directory name, unlike DefaultBannerNaming. For example,
        /// ("Main", "en-US", 2, "png") gives "Banner_Main_en-US_2.png". pFormat must not start with
        /// a dot, because a dot is already inserted: ".png" would give "..png".
        /// </summary>
        public static string BannerNaming(string pMainDirectoryName, string pCulture, int pBannerLayer, string pFormat) {
            return $"Banner_{pMainDirectoryName}_{pCulture}_{pBannerLayer}.{pFormat}";
        }

        /// <summary>
        /// Returns the name with no extension, such as "Banner_en-US_1", so a caller that needs a
        /// file name must add one.
        /// </summary>
        public static string DefaultBannerNaming(string pCulture, int pBannerLayer) {
            return $"Banner_{pCulture}_{pBannerLayer}";
        }

        /// <summary>
        /// The format comes from the enum value's string form. The name matches the string overload
        /// below when that string is the same.
        /// </summary>
        public static string DefaultBannerNaming(string pCulture, int pBannerLayer, ClientImagesFormatEnum pFormat) {
            return $"Banner_{pCulture}_{pBannerLayer}.{pFormat}";
        }

        /// <summary>
        /// The same pattern as the enum overload, for callers that hold the format as text without
        /// a leading dot.
        /// </summary>
        public static string DefaultBannerNaming(string pCulture, int pBannerLayer, string pFormat) {
            return $"Banner_{pCulture}_{pBannerLayer}.{pFormat}";
        }

        public static string CopyrightIconNaming(string pCulture) {
            return $"Copyright_{pCulture}";
        }

        /// <summary>
        /// Format comes before culture here, which is the reverse of the banner overloads.
        /// </summary>
        public static string CopyrightIconNaming(ClientImagesFormatEnum pFormat, string pCulture) {
            return $"Copyright_{pCulture}.{pFormat}";
        }

        public static string CopyrightIconNaming(string pFormat, string pCulture) {
            return $"Copyright_{pCulture}.{pFormat}";
        }

        public static string FaviconNaming(string pCulture) {
            return $"Favicon_{pCulture}";
        }

        public static string FaviconNaming(ClientImagesFormatEnum pFormat, string pCulture) {
            return $"Favicon_{pCulture}.{pFormat}";
        }

        public static string FaviconNaming(string pFormat, string pCulture) {
            return $"Favicon_{pCulture}.{pFormat}";
        }

        /// <summary>
        /// This method and the texture methods after it share one pattern: a fixed base name, a
        /// dot, then pFormat. For example, "jpg" gives "PageTexture.jpg". No culture goes into
        /// these names, so all cultures share one file per texture.
        /// </summary>
        public static string PageTextureNaming(string pFormat) {
            return $"PageTexture.{pFormat}";
        }

        public static string LogoTextureNaming(string pFormat) {
            return $"LogoTexture.{pFormat}";
        }

        public static string LogoLeftTextureNaming(string pFormat) {
            return $"LogoLeftTexture.{pFormat}";
        }

        public static string LogoRightTextureNaming(string pFormat) {
            return $"LogoRightTexture.{pFormat}";
        }

        public static string StripUnderLogoTextureNaming(string pFormat) {
            return $"StripUnderLogoTexture.{pFormat}";
        }

        public static string StripUnderLogoLeftTextureNaming(string pFormat) {
            return $"StripUnderLogoLeftTexture.{pFormat}";
        }

        public static string StripUnderLogoRightTextureNaming(string pFormat) {
            return $"StripUnderLogoRightTexture.{pFormat}";
        }

        public static string MainMenuAreaTextureNaming(string pFormat) {
            return $"MainMenuAreaTexture.{pFormat}";
        }

        public static string MainMenuAreaLeftTextureNaming(string pFormat) {
            return $"MainMenuAreaLeftTexture.{pFormat}";
        }

        public static string MainMenuAreaRightTextureNaming(string pFormat) {
            return $"MainMenuAreaRightTexture.{pFormat}";
        }

        public static string StripUnderMainMenuAreaTextureNaming(string pFormat) {
            return $"StripUnderMainMenuAreaTexture.{pFormat}";
        }

        public static string StripUnderMainMenuAreaLeftTextureNaming(string pFormat) {
            return $"StripUnderMainMenuAreaLeftTexture.{pFormat}";
        }

        public static string StripUnderMainMenuAreaRightTextureNaming(string pFormat) {
            return $"StripUnderMainMenuAreaRightTexture.{pFormat}";
        }

        public static string BannerTextureNaming(string pFormat) {
            return $"BannerTexture.{pFormat}";
        }

        public static string BannerLeftTextureNaming(string pFormat) {
            return $"BannerLeftTexture.{pFormat}";
        }

        public static string BannerRightTextureNaming(string pFormat) {
            return $"BannerRightTexture.{pFormat}";
        }

        public static string StripUnderBannerTextureNaming(string pFormat) {
            return $"StripUnderBannerTexture.{pFormat}";
        }

        public static string StripUnderBannerLeftTextureNaming(string pFormat) {
            return $"StripUnderBannerLeftTexture.{pFormat}";
        }

        public static string StripUnderBannerRightTextureNaming(string pFormat) {
            return $"StripUnderBannerRightTexture.{pFormat}";
        }

        public static string BreadcrumbTextureNaming(string pFormat) {
            return $"BreadcrumbTexture.{pFormat}";
        }

        public static string BreadcrumbWithoutSideBarTextureNaming(string pFormat) {
            return $"BreadcrumbWithoutSideBarTexture.{pFormat}";
        }

        public static string ContentAreaTextureNaming(string pFormat) {
            return $"ContentAreaTexture.{pFormat}";
        }

        public static string ContentAreaWithoutSideBarTextureNaming(string pFormat) {
            return $"ContentAreaWithoutSideBarTexture.{pFormat}";
        }

        public static string SideBarAreaTextureNaming(string pFormat) {
            return $"SideBarAreaTexture.{pFormat}";
        }

        public static string ContentAreaLeftTextureNaming(string pFormat) {
            return $"ContentAreaLeftTexture.{pFormat}";
        }

        public static string ContentAreaRightTextureNaming(string pFormat) {
            return $"ContentAreaRightTexture.{pFormat}";
        }

        public static string PageBarTextureNaming(string pFormat) {
            return $"PageBarTexture.{pFormat}";
        }

        public static string PageBarWithoutSideBarTextureNaming(string pFormat) {
            return $"PageBarWithoutSideBarTexture.{pFormat}";
        }

        public static string StripAboveCopyrightTextureNaming(string pFormat) {
            return $"StripAboveCopyrightTexture.{pFormat}";
        }

        public static string StripAboveCopyrightLeftTextureNaming(string pFormat) {
            return $"StripAboveCopyrightLeftTexture.{pFormat}";
        }

        public static string StripAboveCopyrightRightTextureNaming(string pFormat) {
            return $"StripAboveCopyrightRightTexture.{pFormat}";
        }

        public static string CopyrightTextureNaming(string pFormat) {
            return $"CopyrightTexture.{pFormat}";
        }

        public static string CopyrightLeftTextureNaming(string pFormat) {
            return $"CopyrightLeftTexture.{pFormat}";
        }

        public static string CopyrightRightTextureNaming(string pFormat) {
            return $"CopyrightRightTexture.{pFormat}";
        }

        /// <summary>
        /// Takes no format, so this name is always a .jpg file.
        /// </summary>
        public static string ThemeSnapNaming() {
            return "ThemeSnap.jpg";
        }

        /// <summary>
        /// Expects the extension with its leading dot. A null argument throws at Trim.
        /// </summary>
        public static ResourceTypeEnum ResourceType(string pExtension) {
            ResourceTypeEnum lResourceType = ResourceTypeEnum.Picture;
            // Trimming and lowercasing let " .JPG " match ".jpg". An extension without a dot, such
            // as "jpg", matches no branch and becomes Downloadable.
            string lExtension = pExtension.Trim().ToLower();
            // Each branch below assigns lResourceType, so the starting value never reaches the
            // return.
            if (lExtension == ".gif" || lExtension == ".jpg" || lExtension == ".jpeg" || lExtension == ".bmp" ||
                lExtension == ".png" || lExtension == ".wmf" || lExtension == ".ico") {
                lResourceType = ResourceTypeEnum.Picture;
            } else if (lExtension == ".swf") {
                lResourceType = ResourceTypeEnum.Flash;
            } else if (lExtension == ".flv") {
                lResourceType = ResourceTypeEnum.WebVideo;
            } else if (lExtension == ".mp3") {
                lResourceType = ResourceTypeEnum.WebAudio;
            } else if (lExtension == ".mid" || lExtension == ".midi" || lExtension == ".wav" || lExtension == ".wma" ||
                       lExtension == ".wmv" || lExtension == ".mpeg" || lExtension == ".avi") {
                // Video extensions (.wmv, .mpeg, .avi) are grouped here with audio ones, so
                // callers get WindowsMedia for both kinds.
                lResourceType = ResourceTypeEnum.WindowsMedia;
            } else if (lExtension == ".ra" || lExtension == ".rm" || lExtension == ".ram" || lExtension == ".rmvb") {
                lResourceType = ResourceTypeEnum.RealMedia;
            } else if (lExtension == ".mov") {
                lResourceType = ResourceTypeEnum.QuickTime;
            } else if (lExtension == ".zip") {
                lResourceType = ResourceTypeEnum.Zip;
            } else {
                // The empty string and any unlisted extension, such as ".pdf", land here.
                lResourceType = ResourceTypeEnum.Downloadable;
            }
            return lResourceType;
        }

        /// <summary>
        /// FileInfo.Extension includes the dot. For example, "Photo.JPG" gives ".JPG", which
        /// becomes ".jpg" and maps to Picture. A file with no extension yields the empty string and
        /// maps to Downloadable.
        /// </summary>
        public static ResourceTypeEnum ResourceType(System.IO.FileInfo pResource) {
            return ResourceType(pResource.Extension.Trim().ToLower());
        }

        public static string RenderResource(string pClientImagesLogicalPath, string pLogicalFilePath,
            bool pLightboxView, bool pRenderInfo, bool pRenderDownload, bool pRenderEmbed) {
            // Forwards to the longer overload. Empty strings fill its first two and its last
            // string parameters, and false fills its two extra flags. The image path and file path
            // move to the third and fourth positions.
            return RenderResource("", "", pClientImagesLogicalPath, pLogicalFilePath, pLightboxView, pRenderInfo,
                pRenderDownload, pRenderEmbed, false, false, "");
        }
    }
}
