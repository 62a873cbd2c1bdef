/*
 * Static helpers for the portal: putting two integers in order, case-insensitive lookups in string
 * arrays, recursive directory copying and file listing, path checks and trimming, XML entity
 * escaping, splitting a "host,port" address, localized resource lookup, table-cell border styles,
 * bit and boolean conversion, menu-name tokens on URLs, finding the active theme, line heights and
 * font-family lists. StringInArrayString and PathTrim are reused by the directory, exclusion and
 * font helpers. Most methods catch exceptions and return a default or their input. Both
 * GetResourceString overloads share the class-level PortalResourceManager, which is created on
 * first use.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Web;
using System.Security.Cryptography;
using System.Xml;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Resources;
using PortalComponent.BL.PortalFuscator;

namespace PortalComponent
{
	/// <summary>
	/// CommonHelper 的摘要描述。
	/// </summary>
	public partial class CommonHelper
	{
		#region "交換兩個變數的值"
		/// <summary>
		/// Leaves the smaller value in pFrom and the larger in pTo, so pFrom=9, pTo=3 ends as
		/// pFrom=3, pTo=9; equal values stay as they are.
		/// </summary>
		public static void Resort(ref int pFrom, ref int pTo)
		{
			int FirstValue = pFrom;
			int SecondValue = pTo;
			#region "如果交換錯誤，則會返回原值"
			try
			{
				if (pFrom <= pTo)
				{
					FirstValue = pFrom;
					SecondValue = pTo;
				}
				else
				{
					FirstValue = pTo;
					SecondValue = pFrom;
				}
			}
			catch
			{
			}
			#endregion
			pFrom = FirstValue;
			pTo = SecondValue;
		}
		#endregion

		#region "判斷字串是否在字串陣列之內"
		/// <summary>
		/// Both sides are trimmed and lowercased before comparing, so " Foo " matches "foo"; the
		/// loop stops at the first match, and an empty array gives false.
		/// </summary>
		public static bool StringInArrayString(string pString, string[] pArrayString)
		{
			bool Result = false;
			for (int i = 0; i <= pArrayString.Length - 1; i++)
			{
				if (pString.Trim().ToLower() == pArrayString[i].Trim().ToLower())
				{
					Result = true;
					break;
				}
			}
			return Result;
		}
		#endregion

		#region "目錄複製"
		/// <summary>
		/// 目錄複製
		/// </summary>
		/// <param name="pSourceDirectory">來源目錄</param>
		/// <param name="pDestDirectory">目的目錄</param>
		#region "目錄複製"
		public static void DirectoryCopy(string pSourceDirectory, string pDestDirectory)
		{
			// Copies each entry of the source into the destination, overwriting existing files,
			// and creates each subdirectory before recursing into it; the destination root itself
			// must already exist, because only subdirectories are created here.
			DirectoryInfo SourceDirectoryInfo = new DirectoryInfo(pSourceDirectory);
			foreach (FileSystemInfo SourceFileSystemInfo in SourceDirectoryInfo.GetFileSystemInfos())
			{
				string SourceFileSystemProperty = Path.Combine(pDestDirectory, SourceFileSystemInfo.Name);
				// The type test is exact, so any entry that is not a FileInfo is handled as a
				// directory.
				if (SourceFileSystemInfo.GetType() == typeof(FileInfo))
				{
					File.Copy(SourceFileSystemInfo.FullName, SourceFileSystemProperty, true);
				}
				else
				{
					if (!Directory.Exists(SourceFileSystemProperty))
					{
						Directory.CreateDirectory(SourceFileSystemProperty);
					}
					DirectoryCopy(SourceFileSystemInfo.FullName, SourceFileSystemProperty);
				}
			}
		}
		#endregion
		#endregion

		#region "目錄複製(排除)"
		/// <summary>
		/// 目錄複製
		/// </summary>
		/// <param name="pSourceDirectory">來源目錄</param>
		/// <param name="pDestDirectory">目的目錄</param>
		/// <param name="pExclude">排除</param>
		#region "目錄複製(排除)"
		public static void DirectoryCopy(string pSourceDirectory, string pDestDirectory, string[] pExclude)
		{
			DirectoryInfo SourceDirectoryInfo = new DirectoryInfo(pSourceDirectory);
			foreach (FileSystemInfo SourceFileSystemInfo in SourceDirectoryInfo.GetFileSystemInfos())
			{
				// The entry's full path is lowercased and stripped of trailing backslashes before
				// the lookup, so pExclude must hold full paths without a trailing backslash; an
				// entry such as c:\site\temp skips that folder and everything under it, and the
				// same list is passed down to every level.
				if (!StringInArrayString(PathTrim(SourceFileSystemInfo.FullName.Trim().ToLower(), "\\"), pExclude))
				{
					string SourceFileSystemProperty = Path.Combine(pDestDirectory, SourceFileSystemInfo.Name);
					if (SourceFileSystemInfo.GetType() == typeof(FileInfo))
					{
						File.Copy(SourceFileSystemInfo.FullName, SourceFileSystemProperty, true);
					}
					else
					{
						if (!Directory.Exists(SourceFileSystemProperty))
						{
							Directory.CreateDirectory(SourceFileSystemProperty);
						}
						DirectoryCopy(SourceFileSystemInfo.FullName, SourceFileSystemProperty, pExclude);
					}
				}
			}
		}
		#endregion

		#endregion

		#region "取得目錄底下所有檔案資訊(加入遞迴選項)"

		#region "目錄底下所有檔案(可選遞迴)"
		/// <summary>
		/// 目錄底下所有檔案(可選遞迴)
		/// </summary>
		/// <param name="pDirectory">指定目錄</param>
		/// <param name="pArrayListFile">目錄檔案儲存的陣列</param>
		/// <param name="pIncludeSubdirectory">是否包括子目錄</param>
		public static void DirectoryGetFiles(string pDirectory, ref ArrayList pArrayListFile, bool pIncludeSubdirectory)
		{
			// Adds FileInfo objects, not path strings, to the caller's list without clearing it,
			// so repeated calls accumulate; subdirectories are walked depth-first only when
			// pIncludeSubdirectory is set.
			DirectoryInfo DirectoryProperty = new DirectoryInfo(pDirectory);
			FileSystemInfo[] FileSystemInfoProperty = DirectoryProperty.GetFileSystemInfos();
			foreach (FileSystemInfo FileSystemInfoProperty1 in FileSystemInfoProperty)
			{
				if (FileSystemInfoProperty1.GetType() == typeof(FileInfo))
				{
					pArrayListFile.Add(FileSystemInfoProperty1);
				}
				else if (pIncludeSubdirectory)
				{
					DirectoryGetFiles(FileSystemInfoProperty1.FullName, ref pArrayListFile, pIncludeSubdirectory);
				}
			}
		}
		#endregion

		#region "目錄底下所有檔案(包含子目錄)"
		/// <summary>
		/// 目錄底下所有檔案(包含子目錄)
		/// </summary>
		/// <param name="pDirectory">指定目錄</param>
		/// <param name="pArrayListFile">目錄檔案儲存的陣列</param>
		public static void DirectoryGetFiles(string pDirectory, ref ArrayList pArrayListFile)
		{
			DirectoryGetFiles(pDirectory, ref pArrayListFile, true);
		}
		#endregion

		#endregion

		#region "取得目錄底下所有檔案資訊(加入遞迴選項，附加濾波器"

		#region "目錄底下所有檔案(含過濾樣式特定條件)(可選遞迴)"
		/// <summary>
		/// 目錄底下所有檔案(可選遞迴)
		/// </summary>
		/// <param name="pDirectory">指定目錄</param>
		/// <param name="pPattern">過濾樣式</param>
		/// <param name="pExclude">排除</param>
		/// <param name="pArrayListFile">目錄檔案儲存的陣列</param>
		/// <param name="pIncludeSubdirectory">是否包括子目錄</param>
		public static void DirectoryGetFiles(string pDirectory, string pPattern, string pExclude, ref ArrayList pArrayListFile, bool pIncludeSubdirectory)
		{
			// pPattern filters files only and is applied at every level. pExclude is a
			// comma-separated list of directory names, not paths, matched case-insensitively:
			// "bin,obj" skips every folder named bin or obj at any depth, together with all files
			// inside it.
			DirectoryInfo DirectoryProperty = new DirectoryInfo(pDirectory);
			//檔案
			FileInfo[] FileList = DirectoryProperty.GetFiles(pPattern);
			foreach (FileInfo FileListProperty in FileList)
			{
				pArrayListFile.Add(FileListProperty);
			}
			//子目錄
			if (pIncludeSubdirectory)
			{
				DirectoryInfo[] Directorys = DirectoryProperty.GetDirectories();
				foreach (DirectoryInfo DirectorysProperty in Directorys)
				{
					if (!StringInArrayString(DirectorysProperty.Name, pExclude.Split(',')))
					{
						DirectoryGetFiles(DirectorysProperty.FullName, pPattern, pExclude, ref pArrayListFile, pIncludeSubdirectory);
					}
				}
			}
		}
		#endregion

		#region "目錄底下所有檔案(含過濾樣式特定條件)(包含子目錄)"
		/// <summary>
		/// 目錄底下所有檔案(包含子目錄)
		/// </summary>
		/// <param name="pDirectory">指定目錄</param>
		/// <param name="pPattern">過濾樣式</param>
		/// <param name="pExclude">排除</param>
		/// <param name="pArrayListFile">目錄檔案儲存的陣列</param>
		public static void DirectoryGetFiles(string pDirectory, string pPattern, string pExclude, ref ArrayList pArrayListFile)
		{
			DirectoryGetFiles(pDirectory, pPattern, pExclude, ref pArrayListFile, true);
		}
		#endregion

		#endregion

		#region "判斷路徑是否有效"
		/// <summary>
		/// 判斷路徑是否有效
		/// </summary>
		/// <param name="pPath">判斷路徑是否有效</param>
		/// <returns></returns>
		public static bool PathValid(string pPath)
		{
			#region "try~catch~finally"
			try
			{
				// GetFullPath throws for an empty path or one with invalid characters, and the
				// catch turns that into false; the method does not check that the path exists.
				string PathProperty = System.IO.Path.GetFullPath(pPath);
				if (PathProperty.Trim().Length > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			#endregion
		}
		#endregion

		#region "修剪路徑"
		/// <summary>
		/// 修剪路徑(頭尾去空白&預設符號)
		/// </summary>
		/// <param name="pPath">欲修剪的路徑</param>
		/// <param name="pDirectorySeparatorChar">路徑符號</param>
		/// <returns></returns>
		public static string PathTrim(string pPath, string pDirectorySeparatorChar)
		{
			// Trims whitespace, then removes one trailing character per pass and recurses until
			// the path no longer ends with the separator, so " c:\dir\\ " with "\" becomes
			// "c:\dir". Because only one character is removed per pass, the separator is taken to
			// be one character long.
			string Path = pPath.Trim();
			if (Path.EndsWith(pDirectorySeparatorChar))
			{
				Path = Path.Substring(0, Path.Length - 1);
			}
			Path = Path.Trim();
			if (Path.EndsWith(pDirectorySeparatorChar))
			{
				return PathTrim(Path, pDirectorySeparatorChar);
			}
			else
			{
				return Path;
			}
		}
		#endregion

		#region "修剪網頁虛擬路徑中站台的部分(Physical的部分)"
		public static string PathTrimBase(string pBaseUrl, string pPhysicalPath)
		{
			string PhysicalPath = pPhysicalPath;
			try
			{
				 // Maps pBaseUrl to its physical folder and removes that prefix from the start of
				 // pPhysicalPath, ignoring case. Regex.Escape makes the backslashes and dots of
				 // the mapped path match literally. A path without the prefix, a missing HTTP
				 // context or a failed mapping returns the input unchanged.
				 PhysicalPath = Regex.Replace(pPhysicalPath, String.Format("^{0}", Regex.Escape(HttpContext.Current.Server.MapPath(pBaseUrl)))
					, ""
					, RegexOptions.IgnoreCase
					);
			}
			catch
			{
				PhysicalPath = pPhysicalPath;
			}
			return PhysicalPath;
		}
		#endregion

		#region "XmlSafe(編碼、解碼)"

		#region "XmlSafe(編碼)"
		/// <summary>
		/// XmlSafe
		/// </summary>
		/// <param name="pClearText">辨識明碼</param>
		/// <returns></returns>
		public static string XmlEscape(string pClearText)
		{
			// "&" must be escaped first. Otherwise the "&" inside the entities added below would
			// be escaped again, e.g. "<" would become "&amp;lt;".
			if (pClearText.IndexOf("&") >= 0)
			{
				pClearText =  pClearText.Replace("&", "&amp;");
			}
			// Together these replacements escape the five predefined XML entity characters, so a<b
			// & 'c' becomes a&lt;b &amp; &apos;c&apos;.
			if (pClearText.IndexOf("<") >= 0)
			{
				pClearText =  pClearText.Replace("<", "&lt;");
			}
			if (pClearText.IndexOf(">") >= 0)
			{
				pClearText =  pClearText.Replace(">", "&gt;");
			}
			if (pClearText.IndexOf("'") >= 0)
			{
				pClearText =  pClearText.Replace("'", "&apos;");
			}

			if (pClearText.IndexOf("\"") >= 0)
			{
				pClearText =  pClearText.Replace("\"", "&quot;");
			}
			return pClearText;
		}
		#endregion

		#region "XmlUnEscape(解碼)"
		/// <summary>
		/// XmlUnEscape
		/// </summary>
		/// <param name="pUnClearText">非辨識明碼</param>
		/// <returns></returns>
		public static string XmlUnEscape(string pUnClearText)
		{
			// Reverses XmlEscape for the same five entities only; numeric character references are
			// left as they are.
			if (pUnClearText.IndexOf("&lt;") >= 0)
			{
				pUnClearText =  pUnClearText.Replace("&lt;", "<");
			}
			if (pUnClearText.IndexOf("&gt;") >= 0)
			{
				pUnClearText =  pUnClearText.Replace("&gt;", ">");
			}
			if (pUnClearText.IndexOf("&apos;") >= 0)
			{
				pUnClearText =  pUnClearText.Replace("&apos;", "'");
			}

			if (pUnClearText.IndexOf("&quot;") >= 0)
			{
				pUnClearText =  pUnClearText.Replace("&quot;", "\"");
			}
			// "&amp;" must be decoded last. Decoding it first would turn "&amp;lt;" into "<"
			// instead of "&lt;".
			if (pUnClearText.IndexOf("&amp;") >= 0)
			{
				pUnClearText =  pUnClearText.Replace("&amp;", "&");
			}
			return pUnClearText;
		}
		#endregion

		#endregion

		#region "取出Server的Address"{Regex}
		#region "取出Server的Host"
		/// <summary>
		/// 取出Server的Host
		/// </summary>
		/// <param name="pServerAddress">ServerName,Port(逗號區隔)</param>
		/// <returns>ServerName</returns>
		/// <example>
		/// 請參考下列:
		///  string[] Server = "ServerName,1433".Split(',');
		///  ServerString = Server[0];
		/// </example>
		public static string GetHost(string pServerAddress)
		{
			string Host = "";
			try
			{
				pServerAddress = pServerAddress.Trim();
				// Removes a comma and the digits after it, along with any spaces around the comma,
				// so "db01 , 1433" gives "db01" and an address without a port comes back trimmed;
				// a null address ends in the catch and returns an empty string.
				Host = System.Text.RegularExpressions.Regex.Replace(pServerAddress, "\\s*,\\s*\\d+", "", RegexOptions.IgnoreCase);
			}
			catch
			{
			}
			return Host;
		}
		#endregion

		#region "取出Server的Port"
		/// <summary>
		/// 取出Server的Port
		/// </summary>
		/// <param name="pServerAddress">ServerName,Port(逗號區隔)</param>
		/// <param name="pDefaultPort">預設Port</param>
		/// <returns>1433</returns>
		/// <example>
		/// 請參考下列:
		///  string[] Server = "ServerName,1433".Split(',');
		///  ServerString = Server[1];
		/// </example>
		public static int GetPort(string pServerAddress, int pDefaultPort)
		{
			int Port = pDefaultPort;
			try
			{
				pServerAddress = pServerAddress.Trim();
				// The lookbehind requires a comma before the digits, so "db01,1433" yields 1433,
				// converted through ReplaceNullInt, while "db01" or a null address keeps
				// pDefaultPort; only the first run of digits after a comma is used.
				Match PortMatch = System.Text.RegularExpressions.Regex.Match(pServerAddress, @"(?<=\s*,\s*)\d+", RegexOptions.IgnoreCase);
				if (PortMatch.Success)
				{
					Port = ReplaceNullInt(PortMatch.Value);
				}
			}
			catch
			{
			}
			return Port;
		}
		#endregion
		#endregion

		#region "iks_dic_resource"
		#region "iks_dic_resource"

		#region "取得Resources.Strings.resx,定義字串(當前文化)"
		/// <summary>
		/// 取得Resources.Strings.resx,定義字串(當前文化)
		/// </summary>
		/// <param name="pResourceName">資源名稱(結構:業務範圍_檔名或類別名稱_資源關鍵字)(建議將類別名稱納入命名)</param>
		/// <param name="pReplacement">資源取代值</param>
		/// <returns></returns>
		public static string GetResourceString(string pResourceName, string pReplacement)
		{
			string Value = "";
			try
			{
				// Both overloads use this one manager, which reads the
				// PortalComponent.UI.Resources.Strings resources embedded in this assembly.
				if (PortalResourceManager == null)
				{
					PortalResourceManager = new ResourceManager("PortalComponent.UI.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
				}
				// Uses the calling thread's culture, so the text depends on the culture set for
				// the current request thread.
				Value = PortalResourceManager.GetString(pResourceName, Thread.CurrentThread.CurrentCulture);
			}
			catch
			{
				Value = "";
			}
			// A missing key returns null and a blank value counts as missing; both, like any
			// exception, fall back to pReplacement, so GetResourceString("X", "Save") returns
			// "Save" when X is absent.
			if (Value != null)
			{
				if (Value.Trim().Length == 0)
				{
					Value = pReplacement;
				}
			}
			else
			{
				Value = pReplacement;
			}
			// OEM is applied to the fallback text as well as to resource values.
			Value = OEM(Value);
			return Value;
		}
		#endregion

		#region "取得Resources.Strings.resx,定義字串(指定文化)"
		/// <summary>
		/// 取得Resources.Strings.resx,定義字串(指定文化)
		/// </summary>
		/// <param name="pCulture">文化</param>
		/// <param name="pResourceName">資源名稱(結構:業務範圍_檔名或類別名稱_資源關鍵字)(建議將類別名稱納入命名)</param>
		/// <param name="pReplacement">資源取代值</param>
		/// <returns></returns>
		public static string GetResourceString(string pCulture, string pResourceName, string pReplacement)
		{
			string Value = "";
			try
			{
				if (PortalResourceManager == null)
				{
					PortalResourceManager = new ResourceManager("PortalComponent.UI.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
				}
				// An unknown culture name makes the CultureInfo constructor throw, which leads to
				// the pReplacement fallback.
				System.Globalization.CultureInfo CultureInfoProperty = new System.Globalization.CultureInfo(pCulture);
				Value = PortalResourceManager.GetString(pResourceName, CultureInfoProperty);
			}
			catch
			{
				Value = "";
			}
			if (Value != null)
			{
				if (Value.Trim().Length == 0)
				{
					Value = pReplacement;
				}
			}
			else
			{
				Value = pReplacement;
			}
			Value = OEM(Value);
			return Value;
		}
		#endregion

		#endregion
		#region "Method:取得多國語有哪幾國語言"
		/// <summary>
		/// Method:取得多國語有哪幾國語言
		/// </summary>
		/// <returns></returns>
		public static System.Collections.ArrayList EnumerateCultures()
		{
			System.Collections.ArrayList MultiLanguageCultureListResult = new System.Collections.ArrayList();
			try
			{
				System.Reflection.Assembly CurrentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				// Checks each neutral and specific culture the system knows for a satellite
				// assembly of this assembly and lists each one found as DictionaryEntry(name,
				// display name). A FileNotFoundException for a culture without a satellite is
				// ignored so the scan continues; any other error ends the scan, and the cultures
				// gathered so far are returned.
				foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures))
				{
					try
					{
						if (CurrentAssembly.GetSatelliteAssembly(ci) != null)
						{
							MultiLanguageCultureListResult.Add(new System.Collections.DictionaryEntry(ci.Name, ci.DisplayName));
						}
					}
					catch (System.IO.FileNotFoundException)
					{
					}
				}
			}
			catch
			{
			}
			return MultiLanguageCultureListResult;
		}
		#endregion
		#endregion
		#region "Cell:邊框寬度與樣式"
		public static string TableCellBorderWidthStyle(string pBorder, string pMiscStyle)
		{
			string BorderWidthStyleResult = "";
			/*
			 * TBLR
			 * border-width:
			 * top right bottom left;
			 * */
			/*
			 * Format-C
			 * 	style='border-width:1px 1px 1px 1px;{0}'
			 * */
			try
			{
				// pBorder is a set of side letters T, R, B and L in any order and case; each
				// letter present sets its side to 1px and the other sides stay 0px, with the array
				// kept in CSS order top, right, bottom, left. "tb" with "color:red" gives
				// style='border-width:1px 0px 1px 0px;color:red'. A blank pBorder returns an empty
				// string instead of a style.
				if (pBorder.Trim().Length > 0)
				{
					string[] BorderWidthStyleCommand = new string[4] { "0", "0", "0", "0" };
					string BorderWidthStyle = "style='border-width:{0}px {1}px {2}px {3}px;{4}'";
					#region "puedo"
					if (pBorder.Trim().ToUpper().IndexOf('T') >= 0)
					{
						BorderWidthStyleCommand[0] = "1";
					}
					if (pBorder.Trim().ToUpper().IndexOf('B') >= 0)
					{
						BorderWidthStyleCommand[2] = "1";
					}
					if (pBorder.Trim().ToUpper().IndexOf('L') >= 0)
					{
						BorderWidthStyleCommand[3] = "1";
					}
					if (pBorder.Trim().ToUpper().IndexOf('R') >= 0)
					{
						BorderWidthStyleCommand[1] = "1";
					}

					if (pBorder.Trim() == "0")
					{
						BorderWidthStyleCommand[0] = "0";
						BorderWidthStyleCommand[1] = "0";
						BorderWidthStyleCommand[2] = "0";
						BorderWidthStyleCommand[3] = "0";
					}
					#endregion
					#region "mueve"
					BorderWidthStyleResult = String.Format(BorderWidthStyle
						, BorderWidthStyleCommand[0]
						, BorderWidthStyleCommand[1]
						, BorderWidthStyleCommand[2]
						, BorderWidthStyleCommand[3]
						, pMiscStyle
						);
					#endregion
				}
			}
			catch
			{
				BorderWidthStyleResult = "";
			}
			return BorderWidthStyleResult;
		}
		public static string TableCellBorderWidthStyle(string pBorder)
		{
			return TableCellBorderWidthStyle(pBorder, "");
		}
		#endregion
		#region "Boolean轉換成1/0對應到Bit"
		/// <summary>
		/// Boolean轉換成1/0對應到Bit
		/// </summary>
		/// <param name="pBooleanValue"></param>
		/// <returns></returns>
		public static int Boolean2Bit(bool pBooleanValue)
		{
			int Result = 0;
			try
			{
				if (pBooleanValue)
				{
					Result = 1;
				}
				else
				{
					Result = 0;
				}
			}
			catch
			{
				Result = 0;
			}
			return Result;
		}
		#endregion
		#region "1/0轉換成Boolean對應到Bit"
		/// <summary>
		/// 1/0轉換成Boolean對應到Bit
		/// </summary>
		/// <param name="pBitValue"></param>
		/// <returns></returns>
		public static bool Bit2Boolean(int pBitValue)
		{
			bool Result = false;
			try
			{
				// Only exactly 1 maps to true; 0, 2 and -1 all give false.
				if (pBitValue == 1)
				{
					Result = true;
				}
				else
				{
					Result = false;
				}
			}
			catch
			{
				Result = false;
			}
			return Result;
		}
		#endregion
		#region "附加ActivePageMenuName到Url"
		/// <summary>
		/// 目前活化中的網頁名稱附加
		/// </summary>
		/// <param name="pUrl"></param>
		/// <returns></returns>
		public static string ActivePageMenuNameAttachToken(string pUrl)
		{
			string Result = pUrl;
			try
			{
				// Reads the ActivePageMenuName query value up to the next &, URL-decodes it, wraps
				// it in square brackets and adds its fuscated form as a Token parameter through
				// AttachQueryString2Url. Without the parameter the token is built from "[]". Any
				// failure, such as having no HTTP context, returns pUrl unchanged.
				string ActivePageMenuName = HttpContext.Current.Server.UrlDecode(Regex.Match(pUrl, @"(?<=[\?\&]ActivePageMenuName\=)[^\&]+", RegexOptions.IgnoreCase).Value.Trim());
				Result = AttachQueryString2Url(pUrl, "Token", PortalFuscator.UrlSafeFuscate(String.Format("[{0}]", ActivePageMenuName)));
			}
			catch
			{
				Result = pUrl;
			}
			return Result;
		}
		#endregion
		#region "比對某網頁的選單名稱是否與令牌一致"
		/// <summary>
		/// 比對某網頁的選單名稱是否與令牌一致
		/// </summary>
		/// <param name="pActivePageMenuName"></param>
		/// <param name="pToken"></param>
		/// <returns></returns>
		public static bool ActivePageMenuNameMatchToken(string pActivePageMenuName, string pToken)
		{
			bool Result = false;
			try
			{
				// This is the check for tokens made by ActivePageMenuNameAttachToken: the decoded
				// menu name in brackets must equal the unfuscated token after trimming and
				// lowercasing, so "News" matches a token that unfuscates to "[news]"; any
				// exception gives false.
				if (String.Format("[{0}]", HttpContext.Current.Server.UrlDecode(pActivePageMenuName)).Trim().ToLower() == PortalFuscator.UrlSafeUnFuscate(pToken).Trim().ToLower())
				{
					Result = true;
				}
			}
			catch
			{
				Result = false;
			}
			return Result;
		}
		#endregion
		#region "目前套版(by an XML)"
		/// <summary>
		/// 目前套版(by an XML)
		/// </summary>
		/// <param name="pXmlThemeFile"></param>
		/// <returns></returns>
		public static int ActiveThemeSerial(string pXmlThemeFile)
		{
			int Result = 1;
			try
			{
				// Returns a 1-based position, not an id. The root's first child holds an active
				// attribute, and the result is the position of its child whose name attribute
				// matches that value, ignoring case: children A, B, C with active="b" give 2. A
				// missing file, no match or a parse error gives 1, and with duplicate names the
				// last match wins.
				if (File.Exists(pXmlThemeFile))
				{
					System.Xml.XmlDocument XmlThemeFileDocument = new System.Xml.XmlDocument();
					// With a null XmlResolver the document does not resolve external entities or
					// DTDs while loading.
					XmlThemeFileDocument.XmlResolver = null;
					XmlThemeFileDocument.Load(pXmlThemeFile);
					System.Xml.XmlNode ForeachNode = XmlThemeFileDocument.DocumentElement.ChildNodes[0];
					string ActiveThemeValue = ForeachNode.Attributes["active"].Value.ToString().Trim();
					int ThemeSerial = 0;
					foreach (XmlNode ForeachNodeChild in ForeachNode.ChildNodes)
					{
						ThemeSerial++;
						string Name = ForeachNodeChild.Attributes["name"].Value.ToString().Trim();
						if (Name.Trim().ToLower() == ActiveThemeValue.Trim().ToLower())
						{
							Result = ThemeSerial;
						}
					}
				}
			}
			catch
			{
				Result = 1;
			}
			return Result;
		}
		#endregion
		#region "字體以點數為單位計算行高"
		public static string CalculateLineHeightByFontSize(int pFontSize)
		{
			// Sizes up to 11 get 22px; above that, 2px are added for each point, so 14 gives
			// (14-11)*2+22 = 28px.
			int Height = 22;
			if (pFontSize <= 11)
			{
				Height = 22;
			}
			else
			{
				Height = (pFontSize - 11) * 2 + 22;
			}
			return String.Format("{0}px", Height);
		}
		public static string CalculateLineHeightByFontSize(string pFontSize)
		{
			// Uses the first run of digits in the text, so "14pt" and "14px" both give 28px;
			// ReplaceNullInt receives 22 as its second argument, and an empty match is passed when
			// the text has no digits.
			return CalculateLineHeightByFontSize(ReplaceNullInt(Regex.Match(pFontSize, @"\d+", RegexOptions.IgnoreCase).Value, 22));
		}
		#endregion
		#region "FontFamily驗證"
		/// <summary>
		/// FontFamily驗證
		/// </summary>
		/// <param name="pFontFamily"></param>
		/// <returns></returns>
		public static string FontFamilyValidation(string pFontFamily)
		{
			string FontFamily = pFontFamily;
			StringBuilder FontFamilyStringBuilder = new StringBuilder("");
			  
			// Only comma-separated lists are rebuilt, and a single name is returned as given. Each
			// name is trimmed and stripped of single and double quotes, then wrapped in double
			// quotes if it has an inner space, so Arial, 'Times New Roman',serif becomes
			// Arial,"Times New Roman",serif.
			string[] FontFamilyStringArray = pFontFamily.Split(',');
			if (FontFamilyStringArray.Length > 1)
			{
				for (int i = 0; i <= FontFamilyStringArray.Length - 1; i++)
				{
					if (FontFamilyStringArray[i].Trim().IndexOf(" ") > 0)
					{
						FontFamilyStringBuilder.AppendFormat("\"{0}\",",FontFamilyStringArray[i].Trim().Replace("\"", "").Replace("'",""));
					}
					else
					{
						FontFamilyStringBuilder.AppendFormat("{0},", FontFamilyStringArray[i].Trim().Replace("\"", "").Replace("'",""));
					}
				}
				// PathTrim with "," removes the trailing comma left by the last AppendFormat.
				FontFamily = PathTrim(FontFamilyStringBuilder.ToString(), ",");
			}
			else
			{
				FontFamily = pFontFamily;
			} 
			return FontFamily;
		}
		#endregion
	}
}
