/*
 * Saves one uploaded background texture for a named page area, then stores that area's CSS option
 * and regenerates the client stylesheet. Execute defaults the area to PageTexture, passes it and
 * the image path to a TextureUI, and calls BuildStoredProcedureParameterValues before reading the
 * upload, its target name and the Css value. When an upload is present, it deletes the area's
 * existing texture under every name in ClientImagesFormatEnum, then writes the new file and
 * creates its folder if needed. The option write, RefreshOptions and stylesheet generation run
 * whether or not a file was uploaded.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.Sockets;
using System.Web;
using System.Web.Caching;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Admin.Element;

namespace PortalComponent.BL.Admin.Element
{
    public class TextureSave : PortalComponentBase
    {
        /// <summary>
        /// Prefix that is joined directly to the naming helper output, with no separator inserted.
        /// </summary>
        public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }
        /// <summary>
        /// Area name; it is compared exactly after trimming, and used untrimmed to build the option
        /// key.
        /// </summary>
        public string Grid { get { return mGrid; } set { mGrid = value; } }
        private string mClientImagesLogicalPath = "";
        private string mGrid = "";

        public TextureSave() { }
        /// <summary>
        /// Sets the user and the image path; Grid is set through its property before Execute.
        /// </summary>
        public TextureSave(string pUserName, string pClientImagesLogicalPath)
        {
            UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        public void Execute()
        {
            try
            {
                TextureUI vTextureUI = new TextureUI();
                // The default is applied before TextureUI receives Grid, so both see PageTexture.
                // Other values keep any surrounding spaces: the branch tests below trim them, but
                // the option key at the end does not.
                if (mGrid.Trim() == "") mGrid = "PageTexture";
                vTextureUI.Grid = mGrid;
                vTextureUI.ClientImagesLogicalPath = mClientImagesLogicalPath;
                // TextureUI's Texture, TextureName and Css are read only after this call.
                vTextureUI.BuildStoredProcedureParameterValues();

                // There is a single upload here, with no split by culture.
                if (vTextureUI.Texture != null)
                {
                    HttpPostedFile vFile = vTextureUI.Texture;
                    string vLogicalFileName = vTextureUI.TextureName;
                    foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        // Stays empty when Grid matches none of the areas below. File.Exists
                        // returns false for an empty path, so nothing is deleted, but the upload
                        // is still saved.
                        string vPhysicalFile = "";

                        // Each area has its own naming helper, called once for each format name.
                        if (mGrid.Trim() == "PageTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "LogoTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "StripUnderLogoTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "MainMenuAreaTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "StripUnderMainMenuAreaTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "BannerTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "StripUnderBannerTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "BreadcrumbTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "BreadcrumbWithoutSideBarTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbWithoutSideBarTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "ContentAreaTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "ContentAreaWithoutSideBarTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaWithoutSideBarTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "SideBarAreaTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.SideBarAreaTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "PageBarTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "PageBarWithoutSideBarTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarWithoutSideBarTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "StripAboveCopyrightTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightTextureNaming(vExtensionFile)));

                        else if (mGrid.Trim() == "CopyrightTexture")
                            vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightTextureNaming(vExtensionFile)));

                        if (System.IO.File.Exists(vPhysicalFile))
                        {
                            // A failed delete is ignored and the save goes ahead.
                            try { System.IO.File.Delete(vPhysicalFile); }
                            catch { }
                        }
                    }

                    // The target name from TextureUI is mapped without the prefix, so it has to be
                    // a complete virtual path.
                    string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                    string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                    // Creates the folder on first use so SaveAs has a directory to write into.
                    if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                    vFile.SaveAs(vPhysicalFileName);

                }

                // The option key is the area name with "Css" added. For example, Grid
                // "BannerTexture" is stored as "BannerTextureCss", and an empty Grid becomes
                // "PageTextureCss".
                CommonHelper.SetOption(string.Format("{0}Css", mGrid), vTextureUI.Css);
                // Stylesheet generation is called only after the new Css option has been set and
                // RefreshOptions has run, and it is given the same image path prefix.
                CommonHelper.RefreshOptions();
                CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);

            }
            catch (Exception e)
            {
                // Any failure, including one from SaveAs or from stylesheet generation, reaches
                // the caller.
                throw e;
            }
        }
    }
}
