/*
 * Reversibly encrypts short strings with RijndaelManaged and writes the cipher bytes as Base64
 * text, for values carried through pages and URLs. Fuscate and UnFuscate each call InitKey first,
 * which derives both key and IV from one constant. The same input therefore always gives the same
 * output, and decoding works only with the same constant. No path throws: every error returns "".
 * The URL-safe and file-name variants rewrite Fuscate's Base64 text.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace PortalComponent.BL.PortalFuscator
{
	/// <summary>
	/// PortalFuscator 混淆加密组件
	/// 这是一个 AES（Rijndael）加密算法的 C# 实现
	///
	/// 【警告】此模块为核心模块，非开发人员请勿修改
	/// </summary>
	public class PortalFuscator
	{
		internal PortalFuscator() {}
		//==========================================================================================
		/// <summary>
		/// 此模块中使用的密码
		/// 警告：修改此处会影响到相关数据加密
		/// </summary>
		private static string ConstCryptographyPassword = "CHANGEME";

		/// <summary>
		/// Shared static fields, rewritten with the same bytes on every Fuscate and UnFuscate call.
		/// </summary>
		internal static byte[] mKey;
		internal static byte[] mIV;
		//==========================================================================================
		/// <summary>
		/// 设置密钥
		/// </summary>
		/// <returns></returns>
		internal static bool InitKey()
		{
			bool b = false;

			try
			{
				UnicodeEncoding UnicodeEncoding = new UnicodeEncoding();

				mKey = UnicodeEncoding.GetBytes(ConstCryptographyPassword);
				mIV = UnicodeEncoding.GetBytes(ConstCryptographyPassword);

				b = true;
			}
			catch
			{
				b = false;
			}

			return b;
		}// void InitKey();
		//==========================================================================================
		/// <summary>
		/// 混淆函数
		/// </summary>
		/// <param name="pUnFuscatedText">未混淆串</param>
		/// <returns>混淆串</returns>
		internal static string Fuscate(string pUnFuscatedText)
		{
			string s = "";

			if (InitKey())
			{
				try
				{
					System.Text.UnicodeEncoding UnicodeEncoding = new System.Text.UnicodeEncoding();

					// Text is encoded as UTF-16, two bytes per char, and UnFuscate decodes with
					// the same encoding; changing only one side garbles every value.
					byte[] pPlainTextBytes = UnicodeEncoding.GetBytes(pUnFuscatedText);
					RijndaelManaged RijndaelManaged = new RijndaelManaged();
					ICryptoTransform ICryptoTransform = RijndaelManaged.CreateEncryptor(mKey, mIV);
					MemoryStream MemoryStreamPlainText = new MemoryStream(pPlainTextBytes);
					MemoryStream MemoryStreamScramblingText = new MemoryStream();
					CryptoStream pCryptoStream = new CryptoStream(MemoryStreamPlainText, ICryptoTransform, CryptoStreamMode.Read);
					int k = 0;

					// 加密
					while ((k = pCryptoStream.ReadByte()) != -1) MemoryStreamScramblingText.WriteByte((byte)k);

					// 将密文返回
					if (MemoryStreamScramblingText.Length == 0)
						s = "";
					else
						s = Convert.ToBase64String(MemoryStreamScramblingText.ToArray());

					pCryptoStream.Close();
					MemoryStreamPlainText.Close();
					MemoryStreamScramblingText.Close();
				}
				catch
				{
					// Null input or a key the cipher rejects ends here as "", the same result as
					// an empty cipher.
					s = "";
				}
			}
			else
				s = "";

			return s;
		}// string Fuscate();
		//==========================================================================================
		/// <summary>
		/// 反混淆函数
		/// </summary>
		/// <param name="pFuscatedText">混淆串</param>
		/// <returns>明制串</returns>
		internal static string UnFuscate(string pFuscatedText)
		{
			string s = "";

			if (InitKey())
			{
				try
				{
					System.Text.UnicodeEncoding UnicodeEncoding = new System.Text.UnicodeEncoding();

					// Input that is not valid Base64, or bytes that fail to decrypt or unpad, is
					// caught below and returns "". Callers cannot tell bad input from an empty
					// value.
					byte[] pScramblingTextBytes = Convert.FromBase64String(pFuscatedText);
					MemoryStream PlainTextStream = new MemoryStream();
					RijndaelManaged RijndaelManaged = new RijndaelManaged();
					ICryptoTransform ICryptoTransform = RijndaelManaged.CreateDecryptor(mKey, mIV);
					MemoryStream ScramblingTextStream = new MemoryStream(pScramblingTextBytes);
					MemoryStream MemoryStreamPlainText = new MemoryStream();
					CryptoStream CryptoStreamPlainText = new CryptoStream(ScramblingTextStream, ICryptoTransform, CryptoStreamMode.Read);
              
					int k = 0;

					// 解密
					while ((k = CryptoStreamPlainText.ReadByte()) != -1) MemoryStreamPlainText.WriteByte((byte)k);
      
					// 将明文返回
					s = UnicodeEncoding.GetString(MemoryStreamPlainText.ToArray());

					CryptoStreamPlainText.Close();
					ScramblingTextStream.Close();
					MemoryStreamPlainText.Close();
				}
				catch
				{
					s = "";
				}
			}
			else
				s = "";
      
			return s;
		}// string UnFuscate();
		//==========================================================================================
		/// <summary>
		/// 混淆函数，使输出适合做URL
		/// </summary>
		/// <param name="pUnFuscatedText">未混淆串</param>
		/// <returns>混淆串</returns>
		internal static string UrlSafeFuscate(string pUnFuscatedText)
		{
			// Base64 uses + / = and never * _ -, so the swap is one-to-one and UrlSafeUnFuscate
			// reverses it exactly: "ab+/==" becomes "ab*_--".
			return Fuscate(pUnFuscatedText).Replace('+', '*').Replace('/', '_').Replace('=', '-');
		}// string UrlSafeFuscate();
		//==========================================================================================
		/// <summary>
		/// 反混淆函数，使输入适合做URL
		/// </summary>
		/// <param name="pFuscatedText">混淆串</param>
		/// <returns>明制串</returns>
		internal static string UrlSafeUnFuscate(string pFuscatedText)
		{
			return UnFuscate(pFuscatedText.Replace('*', '+').Replace('_', '/').Replace('-', '='));
		}// string UrlSafeUnFuscate();
		//==========================================================================================
		/// <summary>
		/// 混淆文件名
		/// </summary>
		/// <param name="pFileName">文件名</param>
		/// <returns>混淆文件名</returns>
		internal static string FileNameFuscate(string pFileName)
		{
			string sTmp = "";

			sTmp = Fuscate(pFileName.Trim());

			// Every non-alphanumeric character of the Base64 text is replaced by its char code
			// between underscores: + becomes _43_, / becomes _47_ and = becomes _61_.
			Regex re = new Regex("[^a-zA-Z0-9]");
			MatchCollection mc = re.Matches(sTmp);
      
			MatchEvaluator HighlightWords = new MatchEvaluator(Match2CharCode);
			sTmp = re.Replace(sTmp, HighlightWords);

			return sTmp;
		}// string FileNameFuscate();
		//==========================================================================================
		/// <summary>
		/// 将匹配项转为 char 码
		/// </summary>
		/// <param name="match">匹配项</param>
		/// <returns>替换字符串</returns>
		private static string Match2CharCode(Match match)
		{
			// The pattern matches one character at a time, so the first char of each match is the
			// whole match.
			UInt16 ipt = Convert.ToUInt16(match.Value.ToCharArray()[0]);
			return string.Format("_{0}_", ipt);
		}// string Match2CharCode();
	}
}
