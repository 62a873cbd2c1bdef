/*
 * Accepts an uploaded theme package, stores it beside the theme list XML and unpacks it into a
 * folder named after the file, while adding a matching theme entry to the list. Execute reads the
 * upload through ThemeUploadUI. It rejects a package whose zip already exists or whose name is
 * already listed. When the XML is missing it creates it with the new theme as active; otherwise it
 * inserts the entry by text replacement before saving and unzipping the upload.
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

    public class ThemeUpload : PortalComponentBase
	{
        /// <summary>
        /// Physical path of the theme list XML; its directory receives the uploaded zip and the
        /// unpacked folder.
        /// </summary>
        private string mXmlThemeFile = "";
        public string XmlThemeFile
        {
            get { return this.mXmlThemeFile; }
            set { this.mXmlThemeFile = value; }
        }
		
        /// <summary>
        /// Copied from ThemeUploadUI before any upload check, so callers can read it even when
        /// Execute throws.
        /// </summary>
        private string mRedirectBack = "";
		public string RedirectBack
		{
			get{return this.mRedirectBack;}
			set{this.mRedirectBack = value;}
		}

        public ThemeUpload()
        {
		}

        public ThemeUpload(
            string pUserName
            , string pBaseUrl
            , string pXmlThemeFile)
		{
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.mXmlThemeFile = pXmlThemeFile;
		}

        public void Execute()
		{
            try
            {
                StringBuilder vContent = new StringBuilder("");
                ThemeUploadUI vThemeUploadUI = new ThemeUploadUI(this.UserName, this.mXmlThemeFile);
                // Must run before ThemeUpload and RedirectBack are read from the UI object.
                vThemeUploadUI.BuildStoredProcedureParameterValues();
                this.mRedirectBack = vThemeUploadUI.RedirectBack;

                // With no uploaded file Execute does nothing further.
                if (vThemeUploadUI.ThemeUpload != null)
                {
                    // Example: an upload named "Blue.zip" with directory D gives D\Blue.zip as the
                    // stored package and D\Blue as the unpack folder, and the theme name is
                    // "Blue".
                    String vFileName = Path.GetFileName(vThemeUploadUI.ThemeUpload.FileName);
                    String vFileNamePrefix = Path.GetFileNameWithoutExtension(vThemeUploadUI.ThemeUpload.FileName);
                    String vAttachment = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vFileName);
                    String vPreview = string.Format("{0}\\{1}", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), vFileNamePrefix);
                    // An existing zip with this file name stops the upload with the same message
                    // as a duplicate listed name.
                    if (!File.Exists(vAttachment))
                    {
                        // A missing list is created with the uploaded theme as its only entry and
                        // as the active theme, using the file name for both name and description.
                        if (!File.Exists(this.mXmlThemeFile))
                        {
                            XmlDocument vXmlDocument = new XmlDocument();
                            StringBuilder vThemeList = new StringBuilder("");
                            vThemeList.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\"?>{0}", Environment.NewLine);
                            vThemeList.AppendFormat("<themelist>{0}", Environment.NewLine);
                            vThemeList.AppendFormat("<themes active=\"{0}\">{1}", CommonHelper.XmlEscape(vFileNamePrefix), Environment.NewLine);
                            vThemeList.AppendFormat("\t<theme name=\"{0}\" description=\"{0}\" />{1}", CommonHelper.XmlEscape(vFileNamePrefix), Environment.NewLine);
                            vThemeList.AppendFormat("</themes>{0}", Environment.NewLine);
                            vThemeList.AppendFormat("</themelist>{0}", Environment.NewLine);
                            vXmlDocument.LoadXml(vThemeList.ToString());
                            vXmlDocument.Save(this.mXmlThemeFile);
                            vThemeUploadUI.ThemeUpload.SaveAs(vAttachment);
                            CommonHelper.UnzipFile(vAttachment, vPreview, true);
                        }
                        else
                        {
                            XmlDocument vXmlDocument = new XmlDocument();
                            vXmlDocument.Load(this.mXmlThemeFile);
                            Boolean vFound = false;
                            // Only the children of the root's first child are scanned, treating it
                            // as the themes element; names match ignoring letter case and
                            // surrounding spaces.
                            foreach (XmlNode vXmlNode in ((XmlNode)vXmlDocument.DocumentElement).ChildNodes[0].ChildNodes)
                                if (((XmlNode)vXmlNode.Attributes["name"]).Value.Trim().ToLower() == vFileNamePrefix.Trim().ToLower())
                            {
                                vFound = true;
                                break;
                            }
                            // Saved even when nothing changed, before the text edit below rereads
                            // the file.
                            vXmlDocument.Save(this.mXmlThemeFile);
                            // A listed name ends the upload with an exception whose message is
                            // looked up by the ThemeUpload_CS_Execute_ThemeExists resource key,
                            // falling back to the inline text.
                            if (!vFound)
                            {
                                StreamReader vStreamReader = new StreamReader(this.mXmlThemeFile, System.Text.Encoding.UTF8);
                                String vContentFile = vStreamReader.ReadToEnd();
                                vStreamReader.Close();
                                // The new element is placed by replacing the closing themes tag in
                                // the raw text; the pattern tolerates spaces inside that tag and
                                // IgnoreCase tolerates any letter case.
                                vContentFile = System.Text.RegularExpressions.Regex.Replace(vContentFile, @"\<\/\s*themes\s*\>"
                                    , string.Format("<theme name=\"{0}\" description=\"{0}\" />{1}</themes>", CommonHelper.XmlEscape(vFileNamePrefix), Environment.NewLine)
                                    , System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                StreamWriter vStreamWriter = new StreamWriter(this.mXmlThemeFile, false, System.Text.Encoding.UTF8);
                                vStreamWriter.Write(vContentFile);
                                vStreamWriter.Close();
                                // The package is written and unpacked only after the list has been
                                // updated.
                                vThemeUploadUI.ThemeUpload.SaveAs(vAttachment);
                                CommonHelper.UnzipFile(vAttachment, vPreview, true);
                            }
                            else
                                throw new Exception(CommonHelper.GetResourceString("ThemeUpload_CS_Execute_ThemeExists", "您的站点上已经存在一个拥有相同名字的主题包，请重新命名您的主题包文件并重新上载。"));
                        }
                    }
                    else
                        throw new Exception(CommonHelper.GetResourceString("ThemeUpload_CS_Execute_ThemeExists", "您的站点上已经存在一个拥有相同名字的主题包，请重新命名您的主题包文件并重新上载。"));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
		}

	}
}
