/*
 * Holds the setup helpers: a reversible text scrambler and SQL Server utilities. PortalFuscator
 * turns text into Base64 Rijndael ciphertext and back, rebuilding key and IV from one constant
 * through InitKey on every call, and FileNameFuscate reshapes that output for file names.
 * Helper.RunSqlScript splits a script at GO lines and runs the batches on one connection. Db_Owner
 * falls back to it when the login is not listed in db_owner. MigrateFlag tells the setup pages
 * whether a migrate.flag file marks migration mode.
 */
#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Security.Principal;
using PortalComponent;
using PortalComponent.BL;

#endregion

namespace Portal.Setup
{
	#region Class PortalFuscator
	public class PortalFuscator
	{
		/// <summary>
		/// Both key and IV are the UTF-16 bytes of this constant, so its length must suit Rijndael
		/// or every Fuscate and UnFuscate call returns an empty string; changing it also leaves
		/// earlier output undecryptable.
		/// </summary>
		private static string ConstCryptographyPassword = "CHANGEME";	
		/// <summary>
		/// Static state rewritten by InitKey at the start of every Fuscate and UnFuscate call.
		/// </summary>
		internal static byte[] mKey;
		internal static byte[] mIV;

		internal PortalFuscator()
		{
		}
		internal static bool InitKey()
		{ 
			bool sResult = false;

			try
			{
				UnicodeEncoding sUnicodeEncoding = new UnicodeEncoding();
				mKey = sUnicodeEncoding.GetBytes(ConstCryptographyPassword);
				mIV = sUnicodeEncoding.GetBytes(ConstCryptographyPassword);

				sResult = true;
			}
			catch (System.Exception)
			{
				sResult = false;
			}

			return sResult;
		}
		internal static string Fuscate(string pUnFuscatedText)
		{
			string sResult = "";

			if (InitKey())
			{
				try
				{
					// 字符编码类 
					UnicodeEncoding sUnicodeEncoding = new UnicodeEncoding();

					// 获取待加密字节数组
					Byte[] sUnFuscatedBytes = sUnicodeEncoding.GetBytes(pUnFuscatedText);

					// 加密类
					RijndaelManaged sRijndaelManaged = new RijndaelManaged();
					ICryptoTransform sICryptoTransform = sRijndaelManaged.CreateEncryptor(PortalFuscator.mKey, PortalFuscator.mIV);

					// 输入流
					MemoryStream sMemoryStreamInput = new MemoryStream(sUnFuscatedBytes);
					// 输出流
					MemoryStream sMemoryStreamOutput = new MemoryStream();


					// Reading the encryptor stream until -1 also yields the final padded block, so
					// the ciphertext length is a whole number of 16-byte blocks.
					CryptoStream sCryptoStream = new CryptoStream(sMemoryStreamInput, sICryptoTransform, CryptoStreamMode.Read);

					int sByteOne = 0;
					while((sByteOne = sCryptoStream.ReadByte()) != -1)
						sMemoryStreamOutput.WriteByte((Byte)sByteOne);


					// Base64 keeps the result printable, e.g. 16 bytes become 24 characters ending
					// in '=='.
					if (sMemoryStreamOutput.Length == 0) sResult = "";
					else sResult = System.Convert.ToBase64String(sMemoryStreamOutput.ToArray());

					sCryptoStream.Close();
					sMemoryStreamInput.Close();
					sMemoryStreamOutput.Close();
				}
				catch
				{ 
					// Any failure, such as a rejected key length, returns an empty string instead
					// of throwing.
					sResult = ""; 
				}
			}
			else sResult = "";

			return sResult;
		}
		internal static string UnFuscate(string pFuscatedText)
		{
			string sResult = "";
	
			if (InitKey())
			{
				try
				{
					// 字符编码类 
					UnicodeEncoding sUnicodeEncoding = new UnicodeEncoding();

					// 获取加密字节数组
					Byte[] sFuscatedBytes = System.Convert.FromBase64String(pFuscatedText);

					// 解密类
					MemoryStream sMemoryStream = new MemoryStream();
					RijndaelManaged sRijndaelManaged = new RijndaelManaged();
					ICryptoTransform sICryptoTransform = sRijndaelManaged.CreateDecryptor(PortalFuscator.mKey, PortalFuscator.mIV);

					// 输入流
					MemoryStream sMemoryStreamInput = new MemoryStream(sFuscatedBytes);
					// 输出流
					MemoryStream sMemoryStreamOutput = new MemoryStream();

					// Padding is checked and removed while draining; ciphertext from another key,
					// or cut short, usually fails that check and ends in the catch as an empty
					// string, as does input that is not valid Base64.
					CryptoStream sCryptoStream = new CryptoStream(sMemoryStreamInput, sICryptoTransform, CryptoStreamMode.Read);

					int sByteOne = 0;
					while((sByteOne = sCryptoStream.ReadByte()) != -1)
						sMemoryStreamOutput.WriteByte((Byte)sByteOne);


					sResult = sUnicodeEncoding.GetString(sMemoryStreamOutput.ToArray());

					sCryptoStream.Close();
					sMemoryStreamInput.Close();
					sMemoryStreamOutput.Close();
				}
				catch
				{ 
					sResult = "";
				}
			}
			else sResult = "";

			return sResult;
		}
		/// <summary>
		/// Encrypts the trimmed name, then replaces every character outside a-z, A-Z and 0-9 with
		/// its code between underscores, so Base64's '+', '/' and '=' become _43_, _47_ and _61_. A
		/// null name throws from Trim, outside any catch.
		/// </summary>
		internal static string FileNameFuscate(string pFileName)
		{
			string sResult = "";

			// 混淆字符
			sResult = PortalFuscator.Fuscate(pFileName.Trim());

			System.Text.RegularExpressions.Regex sRegexObj = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9]");
			System.Text.RegularExpressions.MatchCollection sMatches = sRegexObj.Matches(sResult);
			System.Text.RegularExpressions.MatchEvaluator sMach = new System.Text.RegularExpressions.MatchEvaluator(Match2CharCode);
			sResult = sRegexObj.Replace(sResult, sMach);

			return sResult;
		}

		/// <summary>
		/// The pattern matches one character at a time, so the first char is the whole match; its
		/// UTF-16 code is formatted as _N_.
		/// </summary>
		private static string Match2CharCode(System.Text.RegularExpressions.Match match)
		{
			ushort sTempValue = Convert.ToUInt16(match.Value.ToCharArray()[0]);

			string sResult = string.Format("_{0}_", sTempValue);
			return sResult;
		}
	}
	#endregion

	#region Class Helper
	public class Helper
	{
		/// <summary>
		/// pSqlScript is a file path when pFromFile is true, else the script itself. Every failure
		/// is rethrown, so a returned HTML fragment, naming pSqlScriptName with the current time,
		/// means all batches ran.
		/// </summary>
		public static string RunSqlScript(string pConnectionString, string pSqlScriptName, string pSqlScript, bool pFromFile)
		{
			StringBuilder buf = new StringBuilder("");
			string sResult = "";

			try
			{
				string sqlCommand = "";
				if (pFromFile)
				{
					FileStream fs = File.OpenRead(pSqlScript);
					// Decoded as UTF-16, so script files must be saved in that encoding.
					StreamReader myReader = new StreamReader(fs, Encoding.Unicode);
					sqlCommand = myReader.ReadToEnd();
					myReader.Close();
				}
				else sqlCommand = pSqlScript;


				// 修正指定COLLATE name的情况
				Regex sCollateRegExp = new Regex(@"[cC][oO][lL][lL][aA][tT][eE]\s+[a-zA-Z0-9_]+");
				// Every COLLATE clause, in any letter case, is rewritten, e.g. 'COLLATE
				// SQL_Latin1_General_CP1_CI_AS' becomes 'COLLATE database_default', so columns
				// take the target database's collation.
				sqlCommand = sCollateRegExp.Replace(sqlCommand, "COLLATE database_default");


				// GO is a batch separator the server itself does not accept, so the script is cut
				// at lines holding only GO; \s also spans line breaks, so blank lines beside it go
				// too.
				Regex sGORegExp = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				string[] splitSqlCmd = sGORegExp.Split(sqlCommand);

				SqlConnection myConnection = new SqlConnection(pConnectionString);
				myConnection.Open();

				SqlCommand myCommand = new SqlCommand();
				myCommand.Connection = myConnection;
				myCommand.CommandType = CommandType.Text; 
				myCommand.CommandTimeout = CommonHelper.SqlCommandTimeout;

				// Empty pieces, such as text after a trailing GO, are skipped; batches run in
				// order without a transaction, so those before a failing one stay applied.
				foreach (string str in splitSqlCmd)
					if (str.Trim().Length>0)
					{
						myCommand.CommandText = str; 
						myCommand.ExecuteNonQuery();
					}

				if (myConnection != null)
				{
					if (myConnection.State != ConnectionState.Closed) myConnection.Close();
					myConnection.Dispose();
					myConnection = null;
				}


				buf.AppendFormat("<h1 class=\"success\">{0}</h1>\n", pSqlScriptName);
				buf.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
				buf.AppendFormat("<p class=\"success\">{0}运行成功。</p>\n", pSqlScriptName);
				sResult = buf.ToString();
			}
			catch (Exception ex)
			{
				sResult = "";
				throw(ex);
			}
	
			return sResult;
		}

		/// <summary>
		/// Checks owner rights two ways: first the user id, trimmed and compared
		/// case-insensitively, among the db_owner members sp_helprolemember lists; otherwise a run
		/// of DatabaseConnectionTest.txt from the request's folder, whose non-empty result counts
		/// as success. Exceptions give false with their message in pErrorMessage, which is cleared
		/// otherwise.
		/// </summary>
		public static bool Db_Owner(string pDatabaseDataSource, string pDatabaseInitialCatalog, string pDatabaseUserId, string pDatabasePassword, ref string pErrorMessage)
		{
			bool sResult = false;

			try
			{
				// Quoting each value keeps a ';' or '=' inside, for example in a password, from
				// splitting the connection string.
				string sConnectionString = string.Format("data source={0};user id={1};password={2};Initial Catalog={3}", QuoteConnectionStringValue(pDatabaseDataSource), QuoteConnectionStringValue(pDatabaseUserId), QuoteConnectionStringValue(pDatabasePassword), QuoteConnectionStringValue(pDatabaseInitialCatalog));

				PortalComponent.BL.DataAccess.ExecuteSQL sDataAccess = new PortalComponent.BL.DataAccess.ExecuteSQL(sConnectionString, "exec dbo.sp_helprolemember N'db_owner' ");
				DataTable sDataTable = (DataTable) sDataAccess.Execute(ExecuteSQLReturnObjectTypeEnum.DataTable);

				if (sDataTable.Rows.Count>0)
				{
					foreach (DataRow sDataRow in sDataTable.Rows)
					{
						string sTempString = CommonHelper.ReplaceNullString(sDataRow["MemberName"].ToString());
						if (sTempString.Trim().ToLower() == pDatabaseUserId.Trim().ToLower())
						{
							sResult = true;
							break;
						}
					}
				}

				if (sResult == false)
				{
					string sqlFile = HttpContext.Current.Server.MapPath("DatabaseConnectionTest.txt");
					string sqlResult = Portal.Setup.Helper.RunSqlScript(sConnectionString, "DatabaseConnectionTest", sqlFile, true);

					if (sqlResult.Trim().Length >0 ) sResult = true;
				}



				pErrorMessage = "";
			}
			catch (Exception ex)
			{
				pErrorMessage = ex.Message;
				sResult = false;
			}

			return sResult;
		}

		/// <summary>
		/// Null becomes an empty quoted value and inner quotes are doubled, e.g. ab"c becomes
		/// "ab""c".
		/// </summary>
		private static string QuoteConnectionStringValue(string pValue)
		{
			string sValue = (pValue == null) ? "" : pValue;
			return "\"" + sValue.Replace("\"", "\"\"") + "\"";
		}
		/// <summary>
		/// True when migrate.flag exists under the application path; any exception, such as running
		/// without an HttpContext, gives false.
		/// </summary>
		public static bool MigrateFlag()
		{
			bool sResult = false;

			try
			{
				string sMigrateFlagPath = string.Format("{0}/migrate.flag", CommonHelper.PathTrim(CommonHelper.ReplaceNullString(HttpContext.Current.Request.ApplicationPath), "/"));
				string sTempFile = HttpContext.Current.Server.MapPath(sMigrateFlagPath);

				if (File.Exists(sTempFile) == true) sResult = true;
			}
			catch
			{
				sResult = false;
			}

			return sResult;
		}
	}
	#endregion
}
