/*
 * Applies a packaged theme to the site: Execute marks the named theme active in the theme XML file
 * and deletes the current client image files for every layout slot and image format. It then
 * unzips the theme archive into the client images folder and runs the update lines it reads from
 * Option.INS in that folder against the database. Last, it refreshes cached options and
 * regenerates derived images and the client style sheet. The four path and name values, given
 * through the constructor or the properties, must be filled before Execute runs, because every
 * step builds its paths from them. When the archive is not found beside the XML file, Execute
 * changes nothing.
 */
namespace PortalComponent.BL.Admin.Theme
{
	using System;
	using System.Web;
	using System.Xml;
	using System.Text;
	using System.IO;
	using System.Collections;
	using System.Data.SqlClient;
	using System.Text.RegularExpressions;

	using PortalComponent.UI.Menu;
    using PortalComponent.BL.DataAccess;

	/// <summary>
	/// Holds the inputs for one theme import and runs it. UserName and BaseUrl come from the base
	/// class and are set by the constructor, but Execute does not read them.
	/// </summary>
	public class ThemeImport : PortalComponentBase
	{
        /// <summary>
        /// Passed only to the CommonHelper generation calls at the end of Execute; it is not used
        /// to find, delete or unzip any file.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return this.mClientImagesLogicalPath; }
            set { this.mClientImagesLogicalPath = value; }
        }
        /// <summary>
        /// Folder that is cleared of the known image names, receives the unzipped archive, and must
        /// contain Option.INS after the unzip. Each path built from it first goes through PathTrim,
        /// then gets a backslash and a file name appended.
        /// </summary>
        private string mClientImagesPhysicalPath = "";
        public string ClientImagesPhysicalPath
        {
            get { return this.mClientImagesPhysicalPath; }
            set { this.mClientImagesPhysicalPath = value; }
        }
        /// <summary>
        /// Path of the theme XML document whose first child gets the active attribute. Its
        /// directory is also where the archive named after ThemeName is looked for.
        /// </summary>
        private string mXmlThemeFile = "";
        public string XmlThemeFile
        {
            get { return this.mXmlThemeFile; }
            set { this.mXmlThemeFile = value; }
        }
		/// <summary>
		/// Trimmed when forming the archive name but written into the XML untrimmed. For example, "
		/// Blue " looks for Blue.zip yet stores " Blue " as the active value.
		/// </summary>
		private string mThemeName = "";
        public string ThemeName
        {
            get { return this.mThemeName; }
            set { this.mThemeName = value; }
        }
        /// <summary>
        /// Public field that Execute neither reads nor writes.
        /// </summary>
        public Menu Menu = null;

        /// <summary>
        /// Leaves all four paths and names as empty strings, so they must be set through the
        /// properties before Execute is called.
        /// </summary>
        public ThemeImport()
        {
		}

        /// <summary>
        /// Fills the inherited UserName and BaseUrl and writes the four backing fields directly,
        /// which has the same effect as the setters because they only store the value.
        /// </summary>
        public ThemeImport(
            string pUserName
            , string pBaseUrl
            , string pClientImagesLogicalPath
            , string pClientImagesPhysicalPath
            , string pXmlThemeFile
            , string pThemeName)
		{
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
            this.mClientImagesPhysicalPath = pClientImagesPhysicalPath;
            this.mXmlThemeFile = pXmlThemeFile;
            this.mThemeName = pThemeName;
		}

        /// <summary>
        /// Runs the import in a fixed order. The XML is activated and old images are deleted before
        /// the unzip, so the fresh files are not removed. The update lines are read after the unzip
        /// because Option.INS is opened from the extracted folder. The refresh and generation calls
        /// come last. A failure partway leaves every earlier step in place.
        /// </summary>
        public void Execute()
		{
            try
            {
                // The directory part of XmlThemeFile plus the trimmed theme name. Example:
                // XmlThemeFile C:\Site\Themes.xml with ThemeName Blue gives C:\Site\Blue.zip.
                String vThemeZipFile = string.Format("{0}\\{1}.zip", CommonHelper.PathTrim(Path.GetDirectoryName(this.mXmlThemeFile), "\\"), this.mThemeName.Trim());
                // Only built here; it is opened after the unzip, and the StreamReader throws if
                // the file is not there at that point.
                String vOptionFile = string.Format("{0}\\Option.INS", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"));
                // A missing archive is not treated as an error: the method returns without
                // touching the XML, the images or the database.
                if (File.Exists(vThemeZipFile))
                {
                    XmlDocument vXmlDocument = new XmlDocument();
                    // The next line sets the active attribute on the first child node of the root
                    // element. If that node has no such attribute, the indexer yields null and
                    // setting Value throws.
                    vXmlDocument.Load(this.mXmlThemeFile);
                    ((XmlNode)((XmlNode)vXmlDocument.DocumentElement).ChildNodes[0].Attributes["active"]).Value = this.mThemeName;
                    // Saved before any file is deleted, so if a later step throws, this theme
                    // still stays marked active in the XML.
                    vXmlDocument.Save(this.mXmlThemeFile);
                    // Each of the following loops removes one layout slot's image under every name
                    // in ClientImagesFormatEnum, since that slot's file may exist in any of the
                    // formats. The name comes from the matching CommonHelper naming method, and
                    // the exists check skips formats that are absent.
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.PageTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.LogoTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    // Left and right variants of a slot are separate files, so each gets its own
                    // pass over the formats.
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.LogoLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.LogoRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    // The banner group follows the same pattern: the base image, left and right,
                    // and the strip under the banner with its own left and right.
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.BannerTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.BannerLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.BannerRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    // Breadcrumb, content area and page bar each have a without-side-bar variant,
                    // which is removed in its own pass next to the normal one.
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.BreadcrumbTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.BreadcrumbWithoutSideBarTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaWithoutSideBarTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.SideBarAreaTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.PageBarTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.PageBarWithoutSideBarTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightLeftTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightRightTextureNaming(vImageFormatName));
                        if (File.Exists(vDelFile)) File.Delete(vDelFile);
                    }
                    // These five icon names also depend on culture, so each is deleted once per
                    // culture and per format. For example, 2 cultures and 3 formats give 2 × 5 × 3
                    // = 30 checks. A null list skips this block and leaves such icons in place.
                    ArrayList vPortalComponentCultures = CommonHelper.Cultures;
                    if (vPortalComponentCultures != null)
                    {
                        foreach (object vPortalComponentCulture in vPortalComponentCultures)
                        {
                            // Each list item must be a DictionaryEntry or this cast throws. Only
                            // its Value, converted to a string, goes into the icon file names.
                            DictionaryEntry vEntry = (DictionaryEntry)vPortalComponentCulture;
                            foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"),
                                    CommonHelper.CustomizedBulletIconNaming(vImageFormatName, vEntry.Value.ToString()));
                                if (File.Exists(vDelFile)) File.Delete(vDelFile);
                            }
                            foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"),
                                    CommonHelper.CustomizedInActiveSubMenuIconNaming(vImageFormatName, vEntry.Value.ToString()));
                                if (File.Exists(vDelFile)) File.Delete(vDelFile);
                            }
                            foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"),
                                    CommonHelper.CustomizedActiveSubMenuIconNaming(vImageFormatName, vEntry.Value.ToString()));
                                if (File.Exists(vDelFile)) File.Delete(vDelFile);
                            }
                            foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"),
                                    CommonHelper.CustomizedInActivePageMenuIconNaming(vImageFormatName, vEntry.Value.ToString()));
                                if (File.Exists(vDelFile)) File.Delete(vDelFile);
                            }
                            foreach (String vImageFormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                String vDelFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(this.mClientImagesPhysicalPath, "\\"),
                                    CommonHelper.CustomizedActivePageMenuIconNaming(vImageFormatName, vEntry.Value.ToString()));
                                if (File.Exists(vDelFile)) File.Delete(vDelFile);
                            }
                        }
                    }
                    // Extraction has to come after all the deletions; otherwise the newly unpacked
                    // images could be removed again.
                    CommonHelper.UnzipFile(vThemeZipFile, this.mClientImagesPhysicalPath, true);
                    // Decoded as UTF-16 little-endian unless a byte order mark names another
                    // encoding. Text in any other encoding would come out garbled and match no
                    // update line.
                    StreamReader vFile = new StreamReader(vOptionFile, System.Text.Encoding.Unicode);
                    String vUpdateScript = vFile.ReadToEnd();
                    vFile.Close();
                    // A blank or whitespace-only file skips the database step, but the option
                    // refresh and the image generation below still run.
                    if (vUpdateScript.Trim().Length > 0)
                    {
                        // Only the lines ThemeExport writes are run, each with its value and key as parameters.
                        using (SqlConnection vConnection = new SqlConnection(CommonHelper.BuiltInConnectionString))
                        {
                            vConnection.Open();
                            // With Multiline, ^ and $ match at each line. The first form accepts
                            // only table Option, column Value and key column Key with a quoted
                            // key. The second accepts MainDirectory or Community, one of four
                            // listed columns, and a numeric ID. Lines must end in two tabs before
                            // an optional carriage return, and any other line is ignored.
                            foreach (Match vLine in Regex.Matches(vUpdateScript, @"^UPDATE dbo\.\[(?<T>Option)\] SET (?<C>Value)=N'(?<V>(?:[^']|'')*)' WHERE \[(?<K>Key)\]=N'(?<I>(?:[^']|'')*)'\t\t\r?$"
                                + @"|^UPDATE dbo\.\[(?<T>MainDirectory|Community)\] SET (?<C>InActiveMainMenuIconMap|ActiveMainMenuIconMap|BannerMap|BannerContentLayer)=N'(?<V>(?:[^']|'')*)' WHERE \[(?<K>ID)\]=(?<I>\d+)\t\t\r?$", RegexOptions.Multiline))
                            {
                                // Table, column and key names come only from groups whose
                                // alternatives are fixed words, so the statement text can only
                                // name those. The value and the key are bound as parameters.
                                SqlCommand vCommand = new SqlCommand(string.Format("UPDATE dbo.[{0}] SET {1}=@Value WHERE [{2}]=@Key", vLine.Groups["T"].Value, vLine.Groups["C"].Value, vLine.Groups["K"].Value), vConnection);
                                // Undoes SQL quote doubling inside the quoted text. For example,
                                // N'it''s' yields V = it''s, which is bound as it's.
                                vCommand.Parameters.AddWithValue("@Value", vLine.Groups["V"].Value.Replace("''", "'"));
                                // For ID lines the key is digits bound as a string, such as "12",
                                // leaving the comparison to SQL Server's implicit conversion to
                                // the column type.
                                vCommand.Parameters.AddWithValue("@Key", vLine.Groups["I"].Value.Replace("''", "'"));
                                // Each matched line runs as its own statement with no transaction,
                                // so a failure stops at that line and keeps the rows already
                                // updated.
                                vCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    // Runs after the database updates and before the generation calls that follow.
                    CommonHelper.RefreshOptions();
                    // These calls rebuild derived images and the client style sheet from the
                    // extracted theme. Each receives the logical images path rather than the
                    // physical one.
                    CommonHelper.GenerateRoundCornerImages(this.mClientImagesLogicalPath);
                    CommonHelper.GenerateEditToolIcons(this.mClientImagesLogicalPath);
                    CommonHelper.GenerateTopicStatusIcons(this.mClientImagesLogicalPath);
                    CommonHelper.GenerateSystemElements(this.mClientImagesLogicalPath);
                    CommonHelper.GenerateShadowImages(this.mClientImagesLogicalPath);
                    CommonHelper.GenerateClientStyleSheet(this.mClientImagesLogicalPath);
                }
            }
            catch (Exception e)
            {
                // Passes every exception on to the caller. Nothing is rolled back, so deleted or
                // extracted files, the saved XML and updated rows stay as they were when the
                // failure happened.
                throw e;
            }
		}
	}
}
