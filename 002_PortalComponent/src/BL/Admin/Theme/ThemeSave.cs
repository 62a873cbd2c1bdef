/*
 * Rewrites the theme list XML from posted admin form values and keeps each theme's folder, zip and
 * snapshot image on disk in step with it. Execute reads the form through ThemeUI and, for each
 * listed theme, renames or creates a folder beside the XML file. When a snapshot is uploaded for a
 * theme, it stores the image and rezips that folder. When SaveAs is set it also adds a new theme,
 * then replaces the document's content with a freshly built themes element and saves the file.
 */
namespace PortalComponent.BL.Admin.Theme
{
	using System;
	using System.Web;
	using System.Xml;
	using System.Text;
	using System.IO;

	using PortalComponent.UI.Menu;
    using PortalComponent.BL.DataAccess;
    using PortalComponent.UI.Admin.Theme;

    public class ThemeSave : PortalComponentBase
	{

        /// <summary>
        /// Virtual path prefix that is joined with the snapshot file name and mapped to a physical
        /// path, giving the place where the active theme's snapshot is copied.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return this.mClientImagesLogicalPath; }
            set { this.mClientImagesLogicalPath = value; }
        }
        /// <summary>
        /// Physical path of the theme list XML; its directory also holds one subfolder and one .zip
        /// per theme, so it has to be set before Execute runs.
        /// </summary>
        private string mXmlThemeFile = "";
		public string XmlThemeFile
		{
			get{return this.mXmlThemeFile;}
			set{this.mXmlThemeFile = value;}
		}
        /// <summary>
        /// When true, Execute also appends the theme given by ThemeUI.NewThemeName and creates its
        /// folder.
        /// </summary>
        private bool mSaveAs = false;
        public bool SaveAs
        {
            get { return this.mSaveAs; }
            set { this.mSaveAs = value; }
        }
		/// <summary>
		/// Filled from ThemeUI only after the XML file has been saved, so it stays empty if Execute
		/// throws.
		/// </summary>
		private string mRedirectBack = "";
		public string RedirectBack
		{
			get{return this.mRedirectBack;}
			set{this.mRedirectBack = value;}
		}

        /// <summary>
        /// With this constructor, UserName, ClientImagesLogicalPath and XmlThemeFile must be
        /// assigned before calling Execute.
        /// </summary>
        public ThemeSave()
        {
		}

        public ThemeSave(
            string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pXmlThemeFile)
		{
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
            this.mXmlThemeFile = pXmlThemeFile;
		}

        public ThemeSave(
            string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pXmlThemeFile
            , bool pSaveAs)
        {
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
            this.mXmlThemeFile = pXmlThemeFile;
            this.mSaveAs = pSaveAs;
        }

        public void Execute()
		{
            try
            {
                StringBuilder vContent = new StringBuilder("");
                ThemeUI vThemeUI = new ThemeUI(this.UserName, this.mXmlThemeFile);
                // Loads the posted values into ThemeUI; the Name, NameOld, Description and
                // ThemeSnap reads below depend on this call coming first.
                vThemeUI.BuildStoredProcedureParameterValues();
                XmlDocument vXmlDocument = new XmlDocument();
                // A missing file is replaced by an empty themelist root, so the same rebuild path
                // serves a first-time save.
                if (File.Exists(this.mXmlThemeFile)) vXmlDocument.Load(this.mXmlThemeFile);
                else
                {
                    StringBuilder vThemeList = new StringBuilder("");
                    vThemeList.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\"?>{0}", Environment.NewLine);
                    vThemeList.AppendFormat("<themelist>{0}", Environment.NewLine);
                    vThemeList.AppendFormat("</themelist>{0}", Environment.NewLine);
                    vXmlDocument.LoadXml(vThemeList.ToString());
                }
                ((XmlNode)vXmlDocument.DocumentElement).RemoveAll();
                // The root has just been cleared of all children and attributes, so any other
                // content under it is dropped and only the themes element built here survives.
                vContent.AppendFormat("<themes active=\"{0}\">{1}", CommonHelper.XmlEscape(vThemeUI.ActiveTheme), Environment.NewLine);
                if (vThemeUI.Name != null && vThemeUI.Name.Count > 0)
                {
                    // NameOld and Description are read at the same index as Name, so they must
                    // hold at least as many entries; ThemeSnap may be shorter and is checked
                    // below.
                    for (int i = 0; i <= vThemeUI.Name.Count - 1; i ++)
                    {
                        String vOldName = (String)vThemeUI.NameOld[i];
                        String vName = (String)vThemeUI.Name[i];
                        String vDescription = (String)vThemeUI.Description[i];
                        vContent.AppendFormat("\t<theme name=\"{0}\" description=\"{1}\" />{2}", CommonHelper.XmlEscape(vName), CommonHelper.XmlEscape(vDescription), Environment.NewLine);
                        // Example: with the trimmed directory D, NameOld "Ocean" and Name "Blue"
                        // give D\Ocean, D\Blue, D\Ocean.zip and D\Blue.zip.
                        String vOld = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vOldName.Trim());
                        String vNew = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vName.Trim());
                        String vOldZip = string.Format("{0}\\{1}.zip", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vOldName.Trim());
                        String vNewZip = string.Format("{0}\\{1}.zip", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vName.Trim());
                        // Names equal apart from letter case and surrounding spaces count as
                        // unchanged, so "Blue " against "blue" only ensures the folder exists and
                        // moves nothing.
                        if (vOldName.Trim().ToLower() == vName.Trim().ToLower())
                        {
                            if (!Directory.Exists(vNew)) Directory.CreateDirectory(vNew);
                        }
                        else
                        {
                            // On a rename the old folder is moved when present, otherwise an empty
                            // new folder is created; the zip is renamed separately.
                            if (Directory.Exists(vOld)) Directory.Move(vOld, vNew);
                            else if (!Directory.Exists(vNew)) Directory.CreateDirectory(vNew);
                            if (File.Exists(vOldZip)) File.Move(vOldZip, vNewZip);
                        }
                        String vSnap = string.Format("{0}\\{1}", vNew, CommonHelper.ThemeSnapNaming());
                        // MapPath runs on every pass, so Execute needs a current HttpContext even
                        // when no snapshot is uploaded.
                        String vActive = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.ThemeSnapNaming()));
                        if (vThemeUI.ThemeSnap != null && vThemeUI.ThemeSnap.Count > i && vThemeUI.ThemeSnap[i] != null)
                        {
                            HttpPostedFile vSnapUpload = (HttpPostedFile)vThemeUI.ThemeSnap[i];
                            // The existing snapshot is deleted first so the upload is written as a
                            // fresh file.
                            if (File.Exists(vSnap)) File.Delete(vSnap);
                            vSnapUpload.SaveAs(vSnap);
                            // The active theme's snapshot is also copied to the client images
                            // location, keeping that copy in step with the upload.
                            if (vName.Trim().ToLower() == vThemeUI.ActiveTheme.Trim().ToLower())
                            {
                                if (File.Exists(vActive)) File.Delete(vActive);
                                vSnapUpload.SaveAs(vActive);
                            }
                            // The zip is rebuilt only when a new snapshot arrives, so it includes
                            // the replaced image.
                            CommonHelper.ZipFolder(vNew, vNewZip);
                        }
                    }
                }
                if (this.mSaveAs)
                {
                    // The new theme's element is written after those of the existing themes.
                    String vName = vThemeUI.NewThemeName;
                    String vDescription = vThemeUI.NewThemeDescription;
                    vContent.AppendFormat("\t<theme name=\"{0}\" description=\"{1}\" />{2}", CommonHelper.XmlEscape(vName), CommonHelper.XmlEscape(vDescription), Environment.NewLine);
                    String vNew = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vName.Trim());
                    if (!Directory.Exists(vNew)) Directory.CreateDirectory(vNew);
                    String vSnap = string.Format("{0}\\{1}", vNew, CommonHelper.ThemeSnapNaming());
                    // Any old snapshot in the new folder is removed even when no image is
                    // uploaded.
                    if (File.Exists(vSnap)) File.Delete(vSnap);
                    if (vThemeUI.NewThemeSnap != null)
                    {
                        HttpPostedFile vSnapUpload = (HttpPostedFile)vThemeUI.NewThemeSnap;
                        vSnapUpload.SaveAs(vSnap);
                    }
                }
                vContent.AppendFormat("</themes>{0}", Environment.NewLine);
                ((XmlNode)vXmlDocument.DocumentElement).InnerXml = vContent.ToString();
                vXmlDocument.Save(this.mXmlThemeFile);

                this.mRedirectBack = vThemeUI.RedirectBack;
            }
            catch (Exception e)
            {
                throw e;
            }
		}
	}
}
