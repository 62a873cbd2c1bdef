using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Theme
{
    /// <summary>
    /// Theme Export Class.
    /// </summary>
    public class ThemeExport : PortalComponentBase
    {
        #region Private Fields
        /// <summary>
        /// Source of every copied image. Option.INS is also written here first, before it is copied
        /// into the theme folder.
        /// </summary>
        private string mClientImagesPhysicalPath = "";
        /// <summary>
        /// Only the directory part is used. Path.GetDirectoryName of this path decides where the
        /// theme folder and the zip are created, so the file itself is never opened.
        /// </summary>
        private string mXmlThemeFile = "";
        /// <summary>
        /// Trimmed before use and must not be blank, or Execute throws ArgumentException. The
        /// trimmed name names both the theme folder and the zip file.
        /// </summary>
        private string mThemeName = "";
        #endregion
        #region Public Properties
        /// <summary>
        /// ClientImagesPhysicalPath.
        /// </summary>
        public string ClientImagesPhysicalPath
        {
            get { return mClientImagesPhysicalPath; }
            set { mClientImagesPhysicalPath = value; }
        }
        /// <summary>
        /// XmlThemeFile.
        /// </summary>
        public string XmlThemeFile
        {
            get { return mXmlThemeFile; }
            set { mXmlThemeFile = value; }
        }
        /// <summary>
        /// ThemeName.
        /// </summary>
        public string ThemeName
        {
            get { return mThemeName; }
            set { mThemeName = value; }

        }
        /// <summary>
        /// Whether export Third Party Images. Default is false.
        /// </summary>
        public bool ThirdParty = false;
        /// <summary>
        /// Menu.
        /// </summary>
        public Menu Menu = null;
        #endregion
        #region Constructor of Class
        /// <summary>
        /// ThemeExport.
        /// </summary>
        public ThemeExport()
        {
        }

        /// <summary>
        /// ThemeExport.
        /// </summary>
        public ThemeExport(string pUserName, string pBaseUrl, string pClientImagesPhysicalPath, string pXmlThemeFile, string pThemeName)
        {
            // UserName and BaseUrl are inherited members. UserName is used later, when UIHelper
            // resolves the banner map of each non-admin main menu.
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            this.mClientImagesPhysicalPath = pClientImagesPhysicalPath;
            this.mXmlThemeFile = pXmlThemeFile;
            this.mThemeName = pThemeName;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Execute.
        /// </summary>
        public void Execute()
        {
            // The whole export sits in one try block whose catch passes the exception on. Any
            // failure therefore reaches the caller, and files already written or deleted by then
            // stay as they are.
            try
            {
                // This check runs before any path is built or any table is read, so a name such as
                // "   " stops the export with nothing touched.
                if (mThemeName == null || mThemeName.Trim().Length == 0) throw new ArgumentException("ThemeName must not be empty.", "ThemeName");
                // Example: XmlThemeFile "C:\Themes\theme.xml" and ThemeName " Blue " give the
                // directory "C:\Themes". If PathTrim leaves that unchanged, the theme folder is
                // "C:\Themes\Blue".
                string tThemeFolder = string.Format("{0}\\{1}",CommonHelper.PathTrim(System.IO.Path.GetDirectoryName(mXmlThemeFile),"\\"), mThemeName.Trim());
                // Built from the same directory as the folder, so the example above gives
                // "C:\Themes\Blue.zip". The zip sits beside the folder, not inside it.
                string tThemeZipFile = string.Format("{0}\\{1}.zip", CommonHelper.PathTrim(System.IO.Path.GetDirectoryName(mXmlThemeFile), "\\"), mThemeName.Trim());
                // Option keys exported whenever ThirdParty is false, even when their row is not
                // flagged ForTheme. BannerMap and AdminBannerMap are also read again later, to
                // count the banner layers to copy.
                string[] tSolidXmlThemeWithOptionSource = new string[] { 
                    "LogoMap", 
                    "AdminInActiveMainMenuIconMap", 
                    "AdminActiveMainMenuIconMap", 
                    "AdminBannerMap", 
                    "AdminBannerContentLayer", 
                    "BannerMap", 
                    "BannerContentLayer", 
                    "CopyrightIconMap"
                };
                // These are column names, not option keys. Every MainDirectory or Community column
                // with one of these names yields one UPDATE per row. BannerMap and
                // BannerContentLayer also appear in the option list above, so they are matched in
                // both places.
                string[] tSolidXmlThemeWithMainDirectoryAndCommunity = new string[] {
                    "InActiveMainMenuIconMap", 
                    "ActiveMainMenuIconMap", 
                    "BannerMap", 
                    "BannerContentLayer"
                };
                // Holds the script text. Each statement sits on its own line, ending with two tab
                // characters and Environment.NewLine.
                StringBuilder tStringBuilder = new StringBuilder("");
                #region Option
                // Reads the Option table through ExecuteTable, ordered by [ID] ascending, so the
                // option statements appear in ID order in the script.
                ExecuteTable tOptionETB = new ExecuteTable(CommonHelper.BuiltInConnectionString, "Option", "", "[ID] ASC");
                // The result is cast straight to DataTable, matching the DataTable return type
                // that was requested.
                DataTable tOptionTable = (DataTable)tOptionETB.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
                // The connection is closed as soon as the DataTable is filled. The rows below are
                // read from memory.
                tOptionETB.Close();
                // A null or empty result adds no option statements, but the export carries on with
                // the other tables and the images.
                if (tOptionTable != null && tOptionTable.Rows.Count > 0)
                {
                    foreach (DataRow tOptionRow in tOptionTable.Rows)
                    {
                        // Single quotes are doubled so the text fits inside an N'...' literal. A
                        // key or value of O'Neil is written as N'O''Neil'.
                        string tOptionKey = CommonHelper.ReplaceNullString(tOptionRow["Key"].ToString()).Replace("'", "''");
                        string tOptionValue = CommonHelper.ReplaceNullString(tOptionRow["Value"].ToString()).Replace("'", "''");
                        // "false" is passed as the fallback for this column. Only the trimmed,
                        // lower-case form is compared below, so "True " and "TRUE" both count.
                        string tOptionForTheme = CommonHelper.ReplaceNullString(tOptionRow["ForTheme"].ToString(), "false").Replace("'", "''");
                        // A row is exported when ForTheme reads true, or, when ThirdParty is
                        // false, when its key is in the fixed option list. Example: key LogoMap
                        // with ForTheme false is exported for a normal theme but skipped when
                        // ThirdParty is true.
                        if (tOptionForTheme.Trim().ToLower() == "true" || (!ThirdParty && CommonHelper.StringInArrayString(tOptionKey, tSolidXmlThemeWithOptionSource)))
                            tStringBuilder.AppendFormat("UPDATE dbo.[Option] SET Value=N'{0}' WHERE [Key]=N'{1}'\t\t{2}", tOptionValue, tOptionKey, Environment.NewLine);
                    }
                }
                #endregion

                // In third-party mode no MainDirectory or Community statements are written, so the
                // script only touches Option rows.
                if (!ThirdParty)
                {
                    #region MainDirectory
                    // Same read pattern as the Option table: the rows come back ordered by ID, and
                    // the connection is closed before they are walked.
                    ExecuteTable tMainDirectoryETB = new ExecuteTable(CommonHelper.BuiltInConnectionString, "MainDirectory", "", "[ID] ASC");
                    DataTable tMainDirectoryTable = (DataTable)tMainDirectoryETB.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
                    tMainDirectoryETB.Close();
                    // A null or empty MainDirectory table adds nothing and leaves the Community
                    // pass unaffected.
                    if (tMainDirectoryTable != null && tMainDirectoryTable.Rows.Count > 0)
                    {
                        // Every row is crossed with every column, and only matching column names
                        // produce output. Two rows that both have all four listed columns give
                        // eight UPDATE statements.
                        foreach (DataRow tRow in tMainDirectoryTable.Rows)
                        {
                            if (tMainDirectoryTable.Columns.Count > 0)
                            {
                                foreach (DataColumn tColumn in tMainDirectoryTable.Columns)
                                {
                                    // The column name itself becomes the SET target, so the
                                    // schema's spelling is carried straight into the script.
                                    string tKey = tColumn.ColumnName;
                                    // A column whose name is not in the fixed list is skipped, so
                                    // a renamed column no longer appears in the export.
                                    if (CommonHelper.StringInArrayString(tKey, tSolidXmlThemeWithMainDirectoryAndCommunity))
                                    {
                                        // The row's ID text goes through ReplaceNullInt and is
                                        // written unquoted into the WHERE clause as a number.
                                        int tValueID = CommonHelper.ReplaceNullInt(tRow["ID"].ToString());
                                        // Only the value has its quotes doubled. The column name
                                        // is inserted as it comes from the table.
                                        string tValue = CommonHelper.ReplaceNullString(tRow[tKey].ToString()).Replace("'", "''");
                                        // Example: row ID 3 with BannerMap a'b yields UPDATE
                                        // dbo.[MainDirectory] SET BannerMap=N'a''b' WHERE [ID]=3,
                                        // followed by two tabs and a newline.
                                        tStringBuilder.AppendFormat("UPDATE dbo.[MainDirectory] SET {0}=N'{1}' WHERE [ID]={2}\t\t{3}", tKey, tValue, tValueID.ToString(), Environment.NewLine);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region Community
                    // Repeats the MainDirectory pass against the Community table, with the same
                    // column list and the same ID order.
                    ExecuteTable tCommunityETB = new ExecuteTable(CommonHelper.BuiltInConnectionString, "Community", "", "[ID] ASC");
                    DataTable tCommunityTable = (DataTable)tCommunityETB.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
                    tCommunityETB.Close();
                    if (tCommunityTable != null && tCommunityTable.Rows.Count > 0)
                    {
                        foreach (DataRow tRow in tCommunityTable.Rows)
                        {
                            if (tCommunityTable.Columns.Count > 0)
                            {
                                foreach (DataColumn tColumn in tCommunityTable.Columns)
                                {
                                    string tKey = tColumn.ColumnName;
                                    // Same fixed column list as MainDirectory, so both tables
                                    // export the same icon and banner columns wherever they exist.
                                    if (CommonHelper.StringInArrayString(tKey, tSolidXmlThemeWithMainDirectoryAndCommunity))
                                    {
                                        int tValueID = CommonHelper.ReplaceNullInt(tRow["ID"].ToString());
                                        string tValue = CommonHelper.ReplaceNullString(tRow[tKey].ToString()).Replace("'", "''");
                                        // Each statement is keyed by that Community row's ID, so
                                        // running the script writes each row's own values back one
                                        // by one.
                                        tStringBuilder.AppendFormat("UPDATE dbo.[Community] SET {0}=N'{1}' WHERE [ID]={2}\t\t{3}", tKey, tValue, tValueID.ToString(), Environment.NewLine);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                #region Save Option.INS File
                // The script is written into the client images folder first. The theme folder is
                // deleted and recreated just below, so anything written there earlier would be
                // lost.
                string tOptionINSFile = string.Format("{0}\\Option.INS", CommonHelper.PathTrim(mClientImagesPhysicalPath,"\\"));
                // Any earlier Option.INS is removed, so the file holds only this run's statements.
                if (System.IO.File.Exists(tOptionINSFile)) System.IO.File.Delete(tOptionINSFile);
                // Encoding.Unicode writes UTF-16 little-endian with a byte order mark, which keeps
                // non-ASCII text in the N'...' literals intact. An empty script still produces the
                // file.
                StreamWriter tStreamWriter = new StreamWriter(tOptionINSFile, false, Encoding.Unicode);
                tStreamWriter.Write(tStringBuilder.ToString());
                // Close flushes the text to disk, and the copy below reads the file from disk, so
                // Close must come first.
                tStreamWriter.Close();
                #endregion

                // The recursive delete drops images left over from an earlier export under the
                // same name, so the folder ends up holding only what this run copies.
                if (System.IO.Directory.Exists(tThemeFolder)) System.IO.Directory.Delete(tThemeFolder, true);
                // The folder cannot exist at this point after the delete above, so this always
                // creates a fresh, empty folder.
                if (!System.IO.Directory.Exists(tThemeFolder)) System.IO.Directory.CreateDirectory(tThemeFolder);
                #region Option.INS
                if (System.IO.File.Exists(tOptionINSFile))
                {
                    // The script keeps the name Option.INS inside the theme folder, and the
                    // original copy stays in the client images folder.
                    string tOptionINSToFile = string.Format("{0}\\Option.INS", CommonHelper.PathTrim(tThemeFolder,"\\"));
                    System.IO.File.Copy(tOptionINSFile, tOptionINSToFile, true);
                }
                #endregion
                #region snap.jpg
                // The snapshot has a single name from ThemeSnapNaming and no format probing. It is
                // copied only when present, so a theme without one is still exported.
                string tSnapImageSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ThemeSnapNaming());
                string tSnapImageDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ThemeSnapNaming());
                if (System.IO.File.Exists(tSnapImageSourceFile)) System.IO.File.Copy(tSnapImageSourceFile, tSnapImageDestinationFile, true);
                #endregion
                #region PageTexture.jpg|gif|png
                // Enum.GetNames returns the format names in the order of their underlying values,
                // and the break stops at the first file found. If two formats of the page texture
                // exist, only the one whose enum name comes first is copied.
                foreach (string tPageTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    // Source and destination come from the same naming call, so the copied file
                    // keeps its exact name and extension.
                    string tPageTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.PageTextureNaming(tPageTextureFormatName));
                    string tPageTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.PageTextureNaming(tPageTextureFormatName));
                    if (System.IO.File.Exists(tPageTextureSourceFile))
                    {
                        // Overwrite is true, so the copy succeeds even if a file of that name is
                        // already in the theme folder.
                        System.IO.File.Copy(tPageTextureSourceFile, tPageTextureDestinationFile, true);
                        // This break leaves only the format loop. The export then moves on to the
                        // next texture slot.
                        break;
                    }
                }
                #endregion
                #region LogoTexture.jpg|gif|png
                // The logo texture is probed the same way. If it is missing in every format, no
                // file is copied and no error is raised.
                foreach (string tLogoTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tLogoTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.LogoTextureNaming(tLogoTextureFormatName));
                    string tLogoTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.LogoTextureNaming(tLogoTextureFormatName));
                    if (System.IO.File.Exists(tLogoTextureSourceFile))
                    {
                        System.IO.File.Copy(tLogoTextureSourceFile, tLogoTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region LogoLeftTexture.jpg|gif|png
                // Left and right logo pieces are separate slots, each probed on its own, so a
                // theme may carry one side without the other.
                foreach (string tLogoLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tLogoLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.LogoLeftTextureNaming(tLogoLeftTextureFormatName));
                    string tLogoLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.LogoLeftTextureNaming(tLogoLeftTextureFormatName));
                    if (System.IO.File.Exists(tLogoLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tLogoLeftTextureSourceFile, tLogoLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region LogoRightTexture.jpg|gif|png
                // The naming helper takes only the format, so one right logo texture serves every
                // culture, unlike the per-culture images further down.
                foreach (string tLogoRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tLogoRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.LogoRightTextureNaming(tLogoRightTextureFormatName));
                    string tLogoRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.LogoRightTextureNaming(tLogoRightTextureFormatName));
                    if (System.IO.File.Exists(tLogoRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tLogoRightTextureSourceFile, tLogoRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderLogoTexture.jpg|gif|png
                // The strip under the logo gets its own first-found format, which may differ from
                // the format picked for the logo itself.
                foreach (string tStripUnderLogoTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderLogoTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoTextureNaming(tStripUnderLogoTextureFormatName));
                    string tStripUnderLogoTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderLogoTextureNaming(tStripUnderLogoTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderLogoTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderLogoTextureSourceFile, tStripUnderLogoTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderLogoLeftTexture.jpg|gif|png
                // Left piece of that strip, probed across formats without regard to what was found
                // for the centre piece.
                foreach (string tStripUnderLogoLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderLogoLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoLeftTextureNaming(tStripUnderLogoLeftTextureFormatName));
                    string tStripUnderLogoLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderLogoLeftTextureNaming(tStripUnderLogoLeftTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderLogoLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderLogoLeftTextureSourceFile, tStripUnderLogoLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderLogoRightTexture.jpg|gif|png
                // Right piece of that strip. Each of the three strip pieces may come out in a
                // different format.
                foreach (string tStripUnderLogoRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderLogoRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderLogoRightTextureNaming(tStripUnderLogoRightTextureFormatName));
                    string tStripUnderLogoRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderLogoRightTextureNaming(tStripUnderLogoRightTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderLogoRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderLogoRightTextureSourceFile, tStripUnderLogoRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region MainMenuAreaTexture.jpg|gif|png
                // Main menu area textures follow the same pattern. A slot with no file in any
                // format is simply absent from the theme.
                foreach (string tMainMenuAreaTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tMainMenuAreaTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaTextureNaming(tMainMenuAreaTextureFormatName));
                    string tMainMenuAreaTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.MainMenuAreaTextureNaming(tMainMenuAreaTextureFormatName));
                    if (System.IO.File.Exists(tMainMenuAreaTextureSourceFile))
                    {
                        System.IO.File.Copy(tMainMenuAreaTextureSourceFile, tMainMenuAreaTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region MainMenuAreaLeftTexture.jpg|gif|png
                // Left main menu area piece, copied under the name MainMenuAreaLeftTextureNaming
                // returns for the format it found.
                foreach (string tMainMenuAreaLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tMainMenuAreaLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaLeftTextureNaming(tMainMenuAreaLeftTextureFormatName));
                    string tMainMenuAreaLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.MainMenuAreaLeftTextureNaming(tMainMenuAreaLeftTextureFormatName));
                    if (System.IO.File.Exists(tMainMenuAreaLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tMainMenuAreaLeftTextureSourceFile, tMainMenuAreaLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region MainMenuAreaRightTexture.jpg|gif|png
                // Right main menu area piece. The break inside keeps at most one format of it in
                // the theme.
                foreach (string tMainMenuAreaRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tMainMenuAreaRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.MainMenuAreaRightTextureNaming(tMainMenuAreaRightTextureFormatName));
                    string tMainMenuAreaRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.MainMenuAreaRightTextureNaming(tMainMenuAreaRightTextureFormatName));
                    if (System.IO.File.Exists(tMainMenuAreaRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tMainMenuAreaRightTextureSourceFile, tMainMenuAreaRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderMainMenuAreaTexture.jpg|gif|png
                // The strip under the main menu area is copied independently of the area texture
                // above it.
                foreach (string tStripUnderMainMenuAreaTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderMainMenuAreaTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaTextureNaming(tStripUnderMainMenuAreaTextureFormatName));
                    string tStripUnderMainMenuAreaTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderMainMenuAreaTextureNaming(tStripUnderMainMenuAreaTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderMainMenuAreaTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderMainMenuAreaTextureSourceFile, tStripUnderMainMenuAreaTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderMainMenuAreaLeftTexture.jpg|gif|png
                // Left piece of the strip under the main menu area. Its format is chosen
                // separately from the other pieces.
                foreach (string tStripUnderMainMenuAreaLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderMainMenuAreaLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(tStripUnderMainMenuAreaLeftTextureFormatName));
                    string tStripUnderMainMenuAreaLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(tStripUnderMainMenuAreaLeftTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderMainMenuAreaLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderMainMenuAreaLeftTextureSourceFile, tStripUnderMainMenuAreaLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderMainMenuAreaRightTexture.jpg|gif|png
                // Right piece of the strip under the main menu area. Overwrite is true here as in
                // every slot.
                foreach (string tStripUnderMainMenuAreaRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderMainMenuAreaRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderMainMenuAreaRightTextureNaming(tStripUnderMainMenuAreaRightTextureFormatName));
                    string tStripUnderMainMenuAreaRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderMainMenuAreaRightTextureNaming(tStripUnderMainMenuAreaRightTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderMainMenuAreaRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderMainMenuAreaRightTextureSourceFile, tStripUnderMainMenuAreaRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region BannerTexture.jpg|gif|png
                // Banner textures do not depend on a culture. The per-culture banner layers are
                // handled in the culture loop below.
                foreach (string tBannerTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tBannerTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BannerTextureNaming(tBannerTextureFormatName));
                    string tBannerTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BannerTextureNaming(tBannerTextureFormatName));
                    if (System.IO.File.Exists(tBannerTextureSourceFile))
                    {
                        System.IO.File.Copy(tBannerTextureSourceFile, tBannerTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region BannerLeftTexture.jpg|gif|png
                // Left banner texture, probed the same way as the centre banner texture.
                foreach (string tBannerLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tBannerLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BannerLeftTextureNaming(tBannerLeftTextureFormatName));
                    string tBannerLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BannerLeftTextureNaming(tBannerLeftTextureFormatName));
                    if (System.IO.File.Exists(tBannerLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tBannerLeftTextureSourceFile, tBannerLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region BannerRightTexture.jpg|gif|png
                // Right banner texture. At most one file per slot reaches the theme folder.
                foreach (string tBannerRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tBannerRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BannerRightTextureNaming(tBannerRightTextureFormatName));
                    string tBannerRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BannerRightTextureNaming(tBannerRightTextureFormatName));
                    if (System.IO.File.Exists(tBannerRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tBannerRightTextureSourceFile, tBannerRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderBannerTexture.jpg|gif|png
                // The strip under the banner has its own slot and may be missing while the banner
                // texture exists.
                foreach (string tStripUnderBannerTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderBannerTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerTextureNaming(tStripUnderBannerTextureFormatName));
                    string tStripUnderBannerTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderBannerTextureNaming(tStripUnderBannerTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderBannerTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderBannerTextureSourceFile, tStripUnderBannerTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderBannerLeftTexture.jpg|gif|png
                // Left piece of the strip under the banner, looked up across the same format list.
                foreach (string tStripUnderBannerLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderBannerLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerLeftTextureNaming(tStripUnderBannerLeftTextureFormatName));
                    string tStripUnderBannerLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderBannerLeftTextureNaming(tStripUnderBannerLeftTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderBannerLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderBannerLeftTextureSourceFile, tStripUnderBannerLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripUnderBannerRightTexture.jpg|gif|png
                // Right piece of the strip under the banner. As elsewhere, the first existing
                // format ends the search.
                foreach (string tStripUnderBannerRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripUnderBannerRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripUnderBannerRightTextureNaming(tStripUnderBannerRightTextureFormatName));
                    string tStripUnderBannerRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripUnderBannerRightTextureNaming(tStripUnderBannerRightTextureFormatName));
                    if (System.IO.File.Exists(tStripUnderBannerRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripUnderBannerRightTextureSourceFile, tStripUnderBannerRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region BreadcrumbTexture.jpg|gif|png
                // The breadcrumb texture and its without-sidebar form have different naming
                // helpers, so both can be exported side by side.
                foreach (string tBreadcrumbTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tBreadcrumbTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BreadcrumbTextureNaming(tBreadcrumbTextureFormatName));
                    string tBreadcrumbTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BreadcrumbTextureNaming(tBreadcrumbTextureFormatName));
                    if (System.IO.File.Exists(tBreadcrumbTextureSourceFile))
                    {
                        System.IO.File.Copy(tBreadcrumbTextureSourceFile, tBreadcrumbTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region BreadcrumbWithoutSideBarTexture.jpg|gif|png
                // Without-sidebar breadcrumb texture. Its format is independent of the one found
                // for the regular breadcrumb.
                foreach (string tBreadcrumbWithoutSideBarTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tBreadcrumbWithoutSideBarTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BreadcrumbWithoutSideBarTextureNaming(tBreadcrumbWithoutSideBarTextureFormatName));
                    string tBreadcrumbWithoutSideBarTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BreadcrumbWithoutSideBarTextureNaming(tBreadcrumbWithoutSideBarTextureFormatName));
                    if (System.IO.File.Exists(tBreadcrumbWithoutSideBarTextureSourceFile))
                    {
                        System.IO.File.Copy(tBreadcrumbWithoutSideBarTextureSourceFile, tBreadcrumbWithoutSideBarTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region ContentAreaTexture.jpg|gif|png
                // Content area texture. Like the breadcrumb, it also has a without-sidebar form,
                // which is copied as a separate slot.
                foreach (string tContentAreaTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tContentAreaTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaTextureNaming(tContentAreaTextureFormatName));
                    string tContentAreaTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ContentAreaTextureNaming(tContentAreaTextureFormatName));
                    if (System.IO.File.Exists(tContentAreaTextureSourceFile))
                    {
                        System.IO.File.Copy(tContentAreaTextureSourceFile, tContentAreaTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region ContentAreaWithoutSideBarTexture.jpg|gif|png
                // Without-sidebar content area texture, probed and copied on its own.
                foreach (string tContentAreaWithoutSideBarTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tContentAreaWithoutSideBarTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaWithoutSideBarTextureNaming(tContentAreaWithoutSideBarTextureFormatName));
                    string tContentAreaWithoutSideBarTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ContentAreaWithoutSideBarTextureNaming(tContentAreaWithoutSideBarTextureFormatName));
                    if (System.IO.File.Exists(tContentAreaWithoutSideBarTextureSourceFile))
                    {
                        System.IO.File.Copy(tContentAreaWithoutSideBarTextureSourceFile, tContentAreaWithoutSideBarTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region SideBarAreaTexture.jpg|gif|png
                // Sidebar area texture. Copying happens in both ThirdParty modes, since only the
                // culture-bound block below is mode-dependent.
                foreach (string tSideBarAreaTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tSideBarAreaTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.SideBarAreaTextureNaming(tSideBarAreaTextureFormatName));
                    string tSideBarAreaTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.SideBarAreaTextureNaming(tSideBarAreaTextureFormatName));
                    if (System.IO.File.Exists(tSideBarAreaTextureSourceFile))
                    {
                        System.IO.File.Copy(tSideBarAreaTextureSourceFile, tSideBarAreaTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region ContentAreaLeftTexture.jpg|gif|png
                // Left content area piece. Like every slot here, it is read from the client images
                // folder and written to the theme folder under the same name.
                foreach (string tContentAreaLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tContentAreaLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaLeftTextureNaming(tContentAreaLeftTextureFormatName));
                    string tContentAreaLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ContentAreaLeftTextureNaming(tContentAreaLeftTextureFormatName));
                    if (System.IO.File.Exists(tContentAreaLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tContentAreaLeftTextureSourceFile, tContentAreaLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region ContentAreaRightTexture.jpg|gif|png
                // Right content area piece. If it is missing, the theme simply has no file of that
                // name.
                foreach (string tContentAreaRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tContentAreaRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ContentAreaRightTextureNaming(tContentAreaRightTextureFormatName));
                    string tContentAreaRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ContentAreaRightTextureNaming(tContentAreaRightTextureFormatName));
                    if (System.IO.File.Exists(tContentAreaRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tContentAreaRightTextureSourceFile, tContentAreaRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region PageBarTexture.jpg|gif|png
                // The page bar texture and its without-sidebar form are separate slots, like the
                // breadcrumb and content area pairs.
                foreach (string tPageBarTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tPageBarTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.PageBarTextureNaming(tPageBarTextureFormatName));
                    string tPageBarTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.PageBarTextureNaming(tPageBarTextureFormatName));
                    if (System.IO.File.Exists(tPageBarTextureSourceFile))
                    {
                        System.IO.File.Copy(tPageBarTextureSourceFile, tPageBarTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region PageBarWithoutSideBarTexture.jpg|gif|png
                // Without-sidebar page bar texture, first format found wins.
                foreach (string tPageBarWithoutSideBarTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tPageBarWithoutSideBarTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.PageBarWithoutSideBarTextureNaming(tPageBarWithoutSideBarTextureFormatName));
                    string tPageBarWithoutSideBarTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.PageBarWithoutSideBarTextureNaming(tPageBarWithoutSideBarTextureFormatName));
                    if (System.IO.File.Exists(tPageBarWithoutSideBarTextureSourceFile))
                    {
                        System.IO.File.Copy(tPageBarWithoutSideBarTextureSourceFile, tPageBarWithoutSideBarTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripAboveCopyrightTexture.jpg|gif|png
                foreach (string tStripAboveCopyrightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripAboveCopyrightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightTextureNaming(tStripAboveCopyrightTextureFormatName));
                    string tStripAboveCopyrightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripAboveCopyrightTextureNaming(tStripAboveCopyrightTextureFormatName));
                    if (System.IO.File.Exists(tStripAboveCopyrightTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripAboveCopyrightTextureSourceFile, tStripAboveCopyrightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripAboveCopyrightLeftTexture.jpg|gif|png
                foreach (string tStripAboveCopyrightLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripAboveCopyrightLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightLeftTextureNaming(tStripAboveCopyrightLeftTextureFormatName));
                    string tStripAboveCopyrightLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripAboveCopyrightLeftTextureNaming(tStripAboveCopyrightLeftTextureFormatName));
                    if (System.IO.File.Exists(tStripAboveCopyrightLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripAboveCopyrightLeftTextureSourceFile, tStripAboveCopyrightLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region StripAboveCopyrightRightTexture.jpg|gif|png
                foreach (string tStripAboveCopyrightRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tStripAboveCopyrightRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.StripAboveCopyrightRightTextureNaming(tStripAboveCopyrightRightTextureFormatName));
                    string tStripAboveCopyrightRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.StripAboveCopyrightRightTextureNaming(tStripAboveCopyrightRightTextureFormatName));
                    if (System.IO.File.Exists(tStripAboveCopyrightRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tStripAboveCopyrightRightTextureSourceFile, tStripAboveCopyrightRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region CopyrightTexture.jpg|gif|png
                foreach (string tCopyrightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tCopyrightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightTextureNaming(tCopyrightTextureFormatName));
                    string tCopyrightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CopyrightTextureNaming(tCopyrightTextureFormatName));
                    if (System.IO.File.Exists(tCopyrightTextureSourceFile))
                    {
                        System.IO.File.Copy(tCopyrightTextureSourceFile, tCopyrightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region CopyrightLeftTexture.jpg|gif|png
                foreach (string tCopyrightLeftTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tCopyrightLeftTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightLeftTextureNaming(tCopyrightLeftTextureFormatName));
                    string tCopyrightLeftTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CopyrightLeftTextureNaming(tCopyrightLeftTextureFormatName));
                    if (System.IO.File.Exists(tCopyrightLeftTextureSourceFile))
                    {
                        System.IO.File.Copy(tCopyrightLeftTextureSourceFile, tCopyrightLeftTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region CopyrightRightTexture.jpg|gif|png
                foreach (string tCopyrightRightTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string tCopyrightRightTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightRightTextureNaming(tCopyrightRightTextureFormatName));
                    string tCopyrightRightTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CopyrightRightTextureNaming(tCopyrightRightTextureFormatName));
                    if (System.IO.File.Exists(tCopyrightRightTextureSourceFile))
                    {
                        System.IO.File.Copy(tCopyrightRightTextureSourceFile, tCopyrightRightTextureDestinationFile, true);
                        break;
                    }
                }
                #endregion
                #region CustomizedBulletIcon_?.*
                // Cultures is read once as an ArrayList. If it is null, every per-culture image is
                // skipped, while the textures above have already been copied.
                ArrayList tCultures = CommonHelper.Cultures;
                if (tCultures != null)
                    foreach (object tCulture in tCultures)
                    {
                        // Each element is cast to DictionaryEntry, and its Value as a string is
                        // the culture token passed to every naming helper below. An element of any
                        // other type throws InvalidCastException and ends the export.
                        DictionaryEntry tDictionaryEntry = (DictionaryEntry)tCulture;
                        // Bullet icons are probed once per culture. With two cultures, up to two
                        // bullet icon files are copied, each in its own first available format.
                        foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                        {
                            string tCustomizedBulletIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CustomizedBulletIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            string tCustomizedBulletIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CustomizedBulletIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            if (System.IO.File.Exists(tCustomizedBulletIconSourceFile))
                            {
                                System.IO.File.Copy(tCustomizedBulletIconSourceFile, tCustomizedBulletIconDestinationFile, true);
                                break;
                            }
                        }
                        #region CustomizedInActiveSubMenuIcon_?.* && CustomizedActiveSubMenuIcon_?.*
                        // Inactive sub menu icon for this culture. It is copied in both ThirdParty
                        // modes, because this block sits outside the ThirdParty check.
                        foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                        {
                            string tCustomizedInActiveSubMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CustomizedInActiveSubMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            string tCustomizedInActiveSubMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CustomizedInActiveSubMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            if (System.IO.File.Exists(tCustomizedInActiveSubMenuIconSourceFile))
                            {
                                System.IO.File.Copy(tCustomizedInActiveSubMenuIconSourceFile, tCustomizedInActiveSubMenuIconDestinationFile, true);
                                break;
                            }
                        }

                        // Active sub menu icon for this culture, probed independently of the
                        // inactive one.
                        foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                        {
                            string tCustomizedActiveSubMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CustomizedActiveSubMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            string tCustomizedActiveSubMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CustomizedActiveSubMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            if (System.IO.File.Exists(tCustomizedActiveSubMenuIconSourceFile))
                            {
                                System.IO.File.Copy(tCustomizedActiveSubMenuIconSourceFile, tCustomizedActiveSubMenuIconDestinationFile, true);
                                break;
                            }
                        }
                        
                        // Inactive page menu icon for this culture, again copied whatever
                        // ThirdParty is set to.
                        foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                        {
                            string tCustomizedInActivePageMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CustomizedInActivePageMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            string tCustomizedInActivePageMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CustomizedInActivePageMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            if (System.IO.File.Exists(tCustomizedInActivePageMenuIconSourceFile))
                            {
                                System.IO.File.Copy(tCustomizedInActivePageMenuIconSourceFile, tCustomizedInActivePageMenuIconDestinationFile, true);
                                break;
                            }
                        }

                        // Active page menu icon for this culture. Its loop is the last one that
                        // runs when ThirdParty is true.
                        foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                        {
                            string tCustomizedActivePageMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CustomizedActivePageMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            string tCustomizedActivePageMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CustomizedActivePageMenuIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                            if (System.IO.File.Exists(tCustomizedActivePageMenuIconSourceFile))
                            {
                                System.IO.File.Copy(tCustomizedActivePageMenuIconSourceFile, tCustomizedActivePageMenuIconDestinationFile, true);
                                break;
                            }
                        }
                        #endregion
                        #region Third Party's Images when importing
                        if (!ThirdParty)
                        {
                            #region LogoTexture.jpg|gif|png
                            // This naming call takes the culture, unlike the culture-independent
                            // logo texture copied earlier, so each culture's logo is looked up
                            // separately.
                            foreach (string tLogoTextureFormatName in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                string tLogoTextureSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.LogoNaming(tLogoTextureFormatName, tDictionaryEntry.Value.ToString()));
                                string tLogoTextureDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.LogoNaming(tLogoTextureFormatName, tDictionaryEntry.Value.ToString()));
                                if (System.IO.File.Exists(tLogoTextureSourceFile))
                                {
                                    System.IO.File.Copy(tLogoTextureSourceFile, tLogoTextureDestinationFile, true);
                                    break;
                                }
                            }
                            #endregion
                            #region ?.jpg|gif|png
                            // The number of default banner layers comes from the current BannerMap
                            // option, resolved for this culture. A result of 3 probes layers 1, 2
                            // and 3; a result of 0 or less copies no default banner.
                            int tLayersInIndex = CommonHelper.BannerLayersResolve(CommonHelper.GetRawOption("BannerMap"), tDictionaryEntry.Value.ToString());
                            // i runs from 1 up to and including the count, so layer numbers in the
                            // file names start at one.
                            for (int i = 1; i <= tLayersInIndex; i++)
                            {
                                foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    // DefaultBannerNaming takes the culture, then the layer, then
                                    // the format, which is a different argument order from the
                                    // single-image helpers above.
                                    string tBannerDefaultSourceImageFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.DefaultBannerNaming(tDictionaryEntry.Value.ToString(), i, tNameOfClientImagesFormatEnum));
                                    string tBannerDefaultDestinationImageFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.DefaultBannerNaming(tDictionaryEntry.Value.ToString(), i, tNameOfClientImagesFormatEnum));
                                    if (System.IO.File.Exists(tBannerDefaultSourceImageFile))
                                    {
                                        System.IO.File.Copy(tBannerDefaultSourceImageFile, tBannerDefaultDestinationImageFile, true);
                                        // The break leaves only the format loop for this layer;
                                        // the next layer is still probed.
                                        break;
                                    }
                                }
                            }
                            #endregion
                            #region CopyrightIcon_?.*
                            foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                            {
                                string tCopyrightIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.CopyrightIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                string tCopyrightIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.CopyrightIconNaming(tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                if (System.IO.File.Exists(tCopyrightIconSourceFile))
                                {
                                    System.IO.File.Copy(tCopyrightIconSourceFile, tCopyrightIconDestinationFile, true);
                                    break;
                                }
                            }
                            #endregion
                            #region MainDirectory
                            // Menu must be set before Execute in this mode. A null Menu throws
                            // NullReferenceException here, after the script and many images have
                            // already been written. The loop runs again for each culture, so icons
                            // and banners are looked up per menu and per culture.
                            foreach (MainMenu tMainMenu in Menu.MainMenus)
                            {
                                #region InActiveMainMenuIcon_?.*
                                foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    // The menu name, format and culture together form the icon
                                    // name, so each main menu can carry its own icon for each
                                    // culture.
                                    string tInActiveMainMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.InActiveMainMenuIconNaming(tMainMenu.Name, tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                    string tInActiveMainMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.InActiveMainMenuIconNaming(tMainMenu.Name, tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                    if (System.IO.File.Exists(tInActiveMainMenuIconSourceFile))
                                    {
                                        System.IO.File.Copy(tInActiveMainMenuIconSourceFile, tInActiveMainMenuIconDestinationFile, true);
                                        break;
                                    }
                                }
                                #endregion
                                #region ActiveMainMenuIcon_?.*
                                foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    // The active main menu icon is probed separately from the
                                    // inactive one, so either may exist without the other.
                                    string tActiveMainMenuIconSourceFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.ActiveMainMenuIconNaming(tMainMenu.Name, tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                    string tActiveMainMenuIconDestinationFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.ActiveMainMenuIconNaming(tMainMenu.Name, tNameOfClientImagesFormatEnum, tDictionaryEntry.Value.ToString()));
                                    if (System.IO.File.Exists(tActiveMainMenuIconSourceFile))
                                    {
                                        System.IO.File.Copy(tActiveMainMenuIconSourceFile, tActiveMainMenuIconDestinationFile, true);
                                        break;
                                    }
                                }
                                #endregion
                                #region ?.jpg|gif|png (Admin or MainDirectory Corresponded Banners.)
                                // The starting value of 1 is always replaced by one of the two
                                // branches below.
                                int tLayers = 1;
                                // Admin menus take their layer count from the AdminBannerMap
                                // option. Other menus take it from the banner map that UIHelper
                                // returns for that main directory name and the current UserName.
                                if (tMainMenu.IsAdminMenu)
                                    tLayers = CommonHelper.BannerLayersResolve(CommonHelper.GetRawOption("AdminBannerMap"), tDictionaryEntry.Value.ToString());
                                else
                                    tLayers = CommonHelper.BannerLayersResolve(UIHelper.GetBannerMapByMainDirectoryName(UserName, tMainMenu.Name), tDictionaryEntry.Value.ToString());
                                // Example: with two cultures, and a menu whose map resolves to 2
                                // layers for each, up to four banner files are copied for that
                                // menu.
                                for (int i = 1; i <= tLayers; i++)
                                {
                                    foreach (string tNameOfClientImagesFormatEnum in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                    {
                                        // BannerNaming puts the menu name in front of the culture,
                                        // layer and format, which is how these banners differ from
                                        // the default banners named by DefaultBannerNaming.
                                        string tBannerSourceImageFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(mClientImagesPhysicalPath, "\\"), CommonHelper.BannerNaming(tMainMenu.Name, tDictionaryEntry.Value.ToString(), i, tNameOfClientImagesFormatEnum));
                                        string tBannerDestinationImageFile = string.Format("{0}\\{1}", CommonHelper.PathTrim(tThemeFolder, "\\"), CommonHelper.BannerNaming(tMainMenu.Name, tDictionaryEntry.Value.ToString(), i, tNameOfClientImagesFormatEnum));
                                        if (System.IO.File.Exists(tBannerSourceImageFile))
                                        {
                                            System.IO.File.Copy(tBannerSourceImageFile, tBannerDestinationImageFile, true);
                                            break;
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                        #endregion
                    }
                #endregion
                // Any older zip of the same name is deleted before the new one is built.
                if (System.IO.File.Exists(tThemeZipFile)) System.IO.File.Delete(tThemeZipFile);
                // Zipping runs only after every copy has finished. The theme folder stays on disk
                // beside the zip afterwards.
                CommonHelper.ZipFolder(tThemeFolder, tThemeZipFile);
            }
            catch (Exception ex)
            {
                // Any failure is passed on to the caller unchanged in type. The script, the folder
                // and any zip left from the failed run are not cleaned up on this path.
                throw (ex);
            }
        }
        #endregion
    }
}
