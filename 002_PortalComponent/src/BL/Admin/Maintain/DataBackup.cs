/*
 * Copies a site's writable folder and dumps each user table of the built-in database (except
 * dtproperties) into one backup instance folder. It also builds the T-SQL insert scripts that
 * DataRestore replays and DataMigrate reuses. Execute first recreates the instance folder empty.
 * It then copies the writable folder into the instance's Application subfolder, skipping the
 * configured folders plus the backup and migration roots, and finally calls BackupDatabase.
 * BackupDatabase lists the tables, asks GenerateTableInsertScripts for each table's batches and
 * writes them as UTF-16 text. GenerateTableInsertScripts turns each column value into a SQL
 * literal and hands types it does not name to FormatSqlValue.
 */
using System;
using System.Web;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using ICSharpCode.SharpZipLib.Zip;

namespace PortalComponent.BL.Admin.Maintain
{
    /// <summary>
    /// DataBackup 的摘要说明。
    /// </summary>
    public class DataBackup : PortalComponentBase
    {
        /// <summary>
        /// Source folder for the file part of the backup. Execute copies it only when it exists;
        /// otherwise only the database is backed up.
        /// </summary>
        private string mWritablePhysicalPath = "";
        public string WritablePhysicalPath
        {
            get { return mWritablePhysicalPath; }
            set{ mWritablePhysicalPath = value; }
        }

        /// <summary>
        /// Parent of all backup instance folders. Execute appends the instance folder name with no
        /// separator of its own, so this value needs a trailing backslash: "D:\Backups\" plus
        /// "Inst1" gives "D:\Backups\Inst1\".
        /// </summary>
        private string mBackupPhysicalPath = "";
        public string BackupPhysicalPath
        {
            get { return mBackupPhysicalPath; }
            set{ mBackupPhysicalPath = value; }
        }

        /// <summary>
        /// Execute reads this only to put the migration folder on the list of folders excluded from
        /// the file copy.
        /// </summary>
        private string mMigratePhysicalPath = "";
        public string MigratePhysicalPath
        {
            get { return mMigratePhysicalPath; }
            set{ mMigratePhysicalPath = value; }
        }

        /// <summary>
        /// Passed through PortalFuscator.UnFuscate to get the instance folder name under
        /// BackupPhysicalPath. The same result names the folder for both the file copy and the
        /// database script.
        /// </summary>
        private string mBackupInstance = "";
        public string BackupInstance
        {
            get { return mBackupInstance; }
            set{ mBackupInstance = value; }
        }

        public DataBackup() { ; }

        /// <summary>
        /// UserName and BaseUrl go to the base class. BaseUrl is the site-relative prefix that
        /// Execute maps to physical paths for the excluded folders.
        /// </summary>
        public DataBackup(string pUserName
            , string pBaseUrl
            , string pWritablePhysicalPath
            , string pBackupPhysicalPath
            , string pMigratePhysicalPath
            , string pBackupInstance
            )
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;

            mWritablePhysicalPath = pWritablePhysicalPath;

            mBackupPhysicalPath = pBackupPhysicalPath;

            mMigratePhysicalPath = pMigratePhysicalPath;

            mBackupInstance = pBackupInstance;
        }

        /// <summary>
        /// Overwrites one backup instance rather than adding to it. Needs HttpContext.Current,
        /// because the excluded folders are resolved through Server.MapPath.
        /// </summary>
        public void Execute()
        {
            try
            {
                if (Directory.Exists(mWritablePhysicalPath))
                {
                    string vBackupPhysicalPath = string.Format("{0}{1}\\", mBackupPhysicalPath, PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance));
                    // Deleting and then recreating the folder, rather than only creating it,
                    // clears files left by an earlier backup into the same instance. The copy
                    // below would otherwise leave those files in place.
                    if (!Directory.Exists(vBackupPhysicalPath)) Directory.CreateDirectory(vBackupPhysicalPath);
                    else
                    {
                        Directory.Delete(vBackupPhysicalPath, true);
                        Directory.CreateDirectory(vBackupPhysicalPath);
                    }
                    StringBuilder sb = new StringBuilder("");
                    // The option holds one folder name per line. Splitting on both characters of a
                    // \r\n newline leaves an empty entry between them, which the length check
                    // below skips. A blank option gives only empty entries and therefore no
                    // exclusions.
                    string[] excludeFolders = CommonHelper.GetOption("BackupExcludeFolders").Trim().Split(Environment.NewLine.ToCharArray());
                    foreach (string exludeFolder in excludeFolders)
                        if (exludeFolder.Trim().Length > 0)
                        {
                            // Each name is relative to the site's Writable folder. For example,
                            // "Temp" with BaseUrl "/portal/" maps "/portal/Writable/Temp" to its
                            // physical path, which then runs through CommonHelper.PathTrim with a
                            // backslash before joining the list.
                            string vExcludeFolder = CommonHelper.PathTrim(HttpContext.Current.Server.MapPath(string.Format("{0}Writable/{1}", BaseUrl, exludeFolder)), "\\");
                            sb.AppendFormat("{0}{1}", vExcludeFolder, Environment.NewLine);
                        }
                    // The backup and migration roots are resolved to full paths and added to the
                    // same exclusion list. The last entry gets no trailing newline, so the split
                    // below adds no blank after it.
                    string vBackupPhysicalPathTrim = CommonHelper.PathTrim(Path.GetFullPath(mBackupPhysicalPath.Trim()), Path.DirectorySeparatorChar.ToString());
                    string vMigratePhysicalPathTrim = CommonHelper.PathTrim(Path.GetFullPath(mMigratePhysicalPath.Trim()), Path.DirectorySeparatorChar.ToString());
                    sb.AppendFormat("{0}{1}", vBackupPhysicalPathTrim, Environment.NewLine);
                    sb.AppendFormat("{0}", vMigratePhysicalPathTrim);
                    string[] excludeFoldersEx = sb.ToString().Split(Environment.NewLine.ToCharArray());
                    // The Application subfolder is made before the copy into it. DataRestore later
                    // copies files back from this same subfolder.
                    Directory.CreateDirectory(string.Format("{0}Application\\", vBackupPhysicalPath));
                    CommonHelper.DirectoryCopy(mWritablePhysicalPath, string.Format("{0}Application\\", vBackupPhysicalPath), excludeFoldersEx);
                }
                // Runs even when the writable folder is missing. In that case the instance folder
                // was not cleared, so older files under its Application subfolder stay beside the
                // new script. This path must match the one DataRestore reads.
                BackupDatabase(string.Format("{0}{1}\\Database\\DatabaseBackup.txt", mBackupPhysicalPath, PortalFuscator.PortalFuscator.UnFuscate(mBackupInstance)));
            }
            catch (Exception pErr) { throw pErr; }
        }

        /// <summary>
        /// Writes the built-in database as a script of DELETE and INSERT batches at the given path,
        /// creating the folder if needed and replacing any existing file. Tables come in creation
        /// order, oldest first, and each table's block is followed by a newline. With no tables the
        /// file is still written, empty.
        /// </summary>
        public static void BackupDatabase(string pBackupScriptsFilePath)
        {
            try
            {
                StringBuilder vTableInsertScriptsBuilder = new StringBuilder("");
                // In sysobjects, type 'U' marks user tables; dtproperties is filtered out by name.
                ExecuteSQL vExecuteSQL = new ExecuteSQL(CommonHelper.BuiltInConnectionString, "select [name],crdate from dbo.sysobjects where type='U' and [name]<>N'dtproperties' order by crdate asc");
                DataTable dt = (DataTable)vExecuteSQL.Execute(ExecuteSQLReturnObjectTypeEnum.DataTable);
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    string vTblName;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // A blank table name is skipped, so no script with an empty identifier is
                        // produced.
                        vTblName = CommonHelper.ReplaceNullString(dr["name"].ToString());
                        if (vTblName.Trim().Length > 0)
                            vTableInsertScriptsBuilder.AppendFormat("{0}{1}", GenerateTableInsertScripts(vTblName), Environment.NewLine);
                    }
                }
                string vBackupScriptDirectoryName = System.IO.Path.GetDirectoryName(pBackupScriptsFilePath);
                if (!Directory.Exists(vBackupScriptDirectoryName)) Directory.CreateDirectory(vBackupScriptDirectoryName);
                // Encoding.Unicode writes UTF-16 little-endian with a byte order mark. DataRestore
                // opens the file with the same encoding, so the two must change together.
                StreamWriter sw = new StreamWriter(pBackupScriptsFilePath, false, Encoding.Unicode);
                sw.Write(vTableInsertScriptsBuilder.ToString());
                sw.Close();
            }
            catch (Exception pErr) { throw pErr; }
        }

        /// <summary>
        /// Returns one table's script in this order: disable triggers, delete all rows, one insert
        /// batch per row, re-enable triggers, with GO lines between batches. DataRestore splits on
        /// those GO lines and runs each piece as its own command, so every batch must stand alone.
        /// Returns an empty string when the loaded table is null or has no columns.
        /// </summary>
        public static string GenerateTableInsertScripts(string pTableName)
        {
            StringBuilder vTableInsertScriptsBuilder = new StringBuilder("");

            try
            {
                ExecuteTable vExecuteTable = new ExecuteTable(CommonHelper.BuiltInConnectionString, pTableName);
                DataTable vExecuteResultDataTable = (DataTable)vExecuteTable.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
                if ((null != vExecuteResultDataTable) && (vExecuteResultDataTable.Columns.Count > 0))
                {
                    bool bIsIdentityTable = false;
                    // SET IDENTITY_INSERT is emitted for every table except these four names,
                    // compared case-insensitively. SQL Server rejects SET IDENTITY_INSERT ON for a
                    // table without an identity column. So any such table added to the database
                    // must be added here, and any table named here is inserted without the
                    // setting.
                    if ((pTableName.Trim().ToLower() != "UniqueNumber".ToLower()) && (pTableName.Trim().ToLower() != "SeaParameter".ToLower()) && (pTableName.Trim().ToLower() != "Option".ToLower()) && (pTableName.Trim().ToLower() != "OptionContent".ToLower()))
                        bIsIdentityTable = true;
                    vTableInsertScriptsBuilder.AppendFormat("{0}{0}", Environment.NewLine);
                    // Triggers are disabled before the DELETE so neither the delete nor the
                    // inserts fire them. They are re-enabled after the last row.
                    vTableInsertScriptsBuilder.AppendFormat("ALTER TABLE dbo.[{0}] DISABLE TRIGGER ALL {1}", pTableName, Environment.NewLine);
                    vTableInsertScriptsBuilder.AppendFormat("GO {0}", Environment.NewLine);
                    // Every row is deleted before re-inserting, so replaying the script replaces
                    // the table's contents. An empty table still gets this block, which empties it
                    // on restore.
                    vTableInsertScriptsBuilder.AppendFormat("DELETE FROM dbo.[{0}] {1}", pTableName, Environment.NewLine);
                    vTableInsertScriptsBuilder.AppendFormat("GO {0}{0}", Environment.NewLine);
                    StringBuilder sbColNames = new StringBuilder("");
                    string strColNames = "";
                    // Builds the bracketed column list, one column per line with a comma after all
                    // but the last. Columns Id and Title give "\t[Id],\r\n\t[Title]\r\n", which
                    // the Trim below cuts to "[Id],\r\n\t[Title]".
                    for (int col = 0; col <= (vExecuteResultDataTable.Columns.Count - 1); col++)
                    {
                        if (col != (vExecuteResultDataTable.Columns.Count - 1))
                            sbColNames.AppendFormat("\t[{0}],{1}"
                                , vExecuteResultDataTable.Columns[col].ColumnName.Trim()
                                , Environment.NewLine
                                );
                        else
                            sbColNames.AppendFormat("\t[{0}]{1}"
                                , vExecuteResultDataTable.Columns[col].ColumnName.Trim()
                                , Environment.NewLine
                                );
                    }
                    strColNames = sbColNames.ToString().Trim();
                    // Each row becomes its own INSERT. The values line up with the column list
                    // because both loops walk the columns by the same index.
                    foreach (DataRow drRow in vExecuteResultDataTable.Rows)
                    {
                        StringBuilder sbValues = new StringBuilder("");
                        string strValues = "";
                        for (int col = 0; col <= (vExecuteResultDataTable.Columns.Count - 1); col++)
                        {
                            // Strings become N'…' Unicode literals with each single quote doubled,
                            // so it's is written N'it''s'.
                            if (vExecuteResultDataTable.Columns[col].DataType == typeof(System.String))
                            {
                                // A database NULL arrives as DBNull.Value and is written as the
                                // keyword NULL. Every type branch repeats this check and the
                                // comma-after-all-but-the-last rule.
                                if (col != (vExecuteResultDataTable.Columns.Count - 1))
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\tN'{0}',{1}"
                                            , drRow[col].ToString().Replace("'", "''")
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL,{0}"
                                            , Environment.NewLine
                                            );
                                else
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\tN'{0}'{1}"
                                            , drRow[col].ToString().Replace("'", "''")
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL{0}"
                                            , Environment.NewLine
                                            );
                            }
                            else if (vExecuteResultDataTable.Columns[col].DataType == typeof(System.Int32))
                            {
                                // Int32 values are written bare through ToString.
                                if (col != (vExecuteResultDataTable.Columns.Count - 1))
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0},{1}"
                                            , drRow[col].ToString()
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL,{0}"
                                            , Environment.NewLine
                                            );
                                else
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0}{1}"
                                            , drRow[col].ToString()
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL{0}"
                                            , Environment.NewLine
                                            );
                            }
                            else if (vExecuteResultDataTable.Columns[col].DataType == typeof(System.Boolean))
                            {
                                // Booleans are written unquoted, as whatever
                                // CommonHelper.Boolean2Bit returns for the value.
                                if (col != (vExecuteResultDataTable.Columns.Count - 1))
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0},{1}"
                                            , CommonHelper.Boolean2Bit((bool)drRow[col]).ToString()
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL,{0}"
                                            , Environment.NewLine
                                            );
                                else
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0}{1}"
                                            , CommonHelper.Boolean2Bit((bool)drRow[col]).ToString()
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL{0}"
                                            , Environment.NewLine
                                            );
                            }
                            else if (vExecuteResultDataTable.Columns[col].DataType == typeof(System.DateTime))
                            {
                                // Dates are written with the invariant pattern
                                // yyyy-MM-ddTHH:mm:ss.fff inside N'…'. SQL Server reads this ISO
                                // 8601 form the same way whatever the session's language or date
                                // format. Precision beyond milliseconds is dropped.
                                if (col != (vExecuteResultDataTable.Columns.Count - 1))
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\tN'{0}',{1}"
                                            , ((DateTime)drRow[col]).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL,{0}"
                                            , Environment.NewLine
                                            );
                                else
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\tN'{0}'{1}"
                                            , ((DateTime)drRow[col]).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL{0}"
                                            , Environment.NewLine
                                            );
                            }
                            else
                            {
                                // Every other column type goes through FormatSqlValue, and the
                                // result is written without added quotes.
                                if (col != (vExecuteResultDataTable.Columns.Count - 1))
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0},{1}"
                                            , FormatSqlValue(drRow[col])
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL,{0}"
                                            , Environment.NewLine
                                            );
                                else
                                    if ((drRow[col] != null) && (drRow[col] != DBNull.Value))
                                        sbValues.AppendFormat("\t{0}{1}"
                                            , FormatSqlValue(drRow[col])
                                            , Environment.NewLine
                                            );
                                    else
                                        sbValues.AppendFormat("\tNULL{0}"
                                            , Environment.NewLine
                                            );
                            }
                        }
                        // Trim drops the leading tab and the final newline, matching the column
                        // list.
                        strValues = sbValues.ToString().Trim();
                        // IDENTITY_INSERT is switched on and off inside each row's batch. So a
                        // batch that DataRestore runs on its own carries the setting it needs and
                        // leaves none behind.
                        if (bIsIdentityTable) vTableInsertScriptsBuilder.AppendFormat("SET IDENTITY_INSERT dbo.[{0}] ON {1}{1}", pTableName, Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("INSERT INTO dbo.[{0}] {1}", pTableName, Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("({0}", Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("\t{0}{1}", strColNames, Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("){0}", Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("VALUES{0}", Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("({0}", Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("\t{0}{1}", strValues, Environment.NewLine);
                        vTableInsertScriptsBuilder.AppendFormat("){0}", Environment.NewLine);
                        if (bIsIdentityTable) vTableInsertScriptsBuilder.AppendFormat("SET IDENTITY_INSERT dbo.[{0}] OFF {1}{1}", pTableName, Environment.NewLine);
                        // This GO line closes the row's batch. DataRestore's split needs GO alone
                        // on its line, with only whitespace around it, as written here.
                        vTableInsertScriptsBuilder.AppendFormat("GO {0}{0}{0}", Environment.NewLine);
                    }
                    // This second GO follows the last row's GO and leaves an empty piece between
                    // them, which DataRestore skips as blank.
                    vTableInsertScriptsBuilder.AppendFormat("GO {0}", Environment.NewLine);
                    vTableInsertScriptsBuilder.AppendFormat("ALTER TABLE dbo.[{0}] ENABLE TRIGGER ALL {1}", pTableName, Environment.NewLine);
                    vTableInsertScriptsBuilder.AppendFormat("GO {0}{0}{0}", Environment.NewLine);
                }
            }
            catch (Exception pErr) { throw pErr; }

            return vTableInsertScriptsBuilder.ToString();
        }

        /// <summary>
        /// Turns a non-null value of a type that GenerateTableInsertScripts does not name into SQL
        /// literal text.
        /// </summary>
        private static string FormatSqlValue(object pValue)
        {
            // Guid is tested before IFormattable because Guid also implements IFormattable and
            // would otherwise be written without quotes.
            if (pValue is Guid) return string.Format("'{0}'", pValue);
            // Binary data becomes a hex literal: bytes 0x0A and 0xFF give BitConverter's "0A-FF",
            // then "0x0AFF".
            if (pValue is byte[]) return "0x" + BitConverter.ToString((byte[])pValue).Replace("-", "");
            // Numbers such as decimal and double use the invariant culture, so 1.5 is written
            // "1.5" even where the current culture uses a comma as decimal separator.
            if (pValue is IFormattable) return ((IFormattable)pValue).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            // Anything else falls back to ToString, unquoted.
            return pValue.ToString();
        }
    }
}
