/*
 * Converts between Simplified and Traditional Chinese in multi-language form input and renders the
 * checkboxes that ask for it. Each convert or clone method does nothing unless
 * CommonHelper.CultureList() includes both zh-cn and zh-tw, and then reads the two form fields
 * that TranslationCheckRender emits; a field posted as "on" triggers that direction. The ArrayList
 * overloads find each language by its position in CommonHelper.Cultures, while the Hashtable
 * overload uses culture names as keys. Inputs are changed in place and returned.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace PortalComponent
{
	/// <summary>
	/// Translation 的摘要描述。
	/// </summary>
	public class Translation
	{
		#region "中文轉換"

		#region "中文简体转换为繁體"
		public static string SimplifiedChinese2TraditionalChinese(string pSimplifiedChinese)
		{
			// StrConv does the character conversion; afterwards every zh-cn in the text, in any
			// case, is rewritten to zh-tw, so a culture marker inside the content follows the
			// conversion, and lang=zh-CN becomes lang=zh-tw.
			return Regex.Replace(Microsoft.VisualBasic.Strings.StrConv(pSimplifiedChinese, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 9), "zh\\-cn", "zh-tw", RegexOptions.IgnoreCase);
		}
		#endregion

		#region "中文繁體转换为簡体"
		public static string TraditionalChinese2SimplifiedChinese(string pTraditionalChinese)
		{
			// Mirror of the method above: converts to Simplified and rewrites every zh-tw, in any
			// case, to zh-cn.
			return Regex.Replace(Microsoft.VisualBasic.Strings.StrConv(pTraditionalChinese, Microsoft.VisualBasic.VbStrConv.SimplifiedChinese, 9), "zh\\-tw", "zh-cn", RegexOptions.IgnoreCase);
		}
		#endregion

		#region "兩者智慧切換(by Collection)"

		#region "兩者智慧切換"
		public static ArrayList SimplifiedChineseTraditionalChineseConvert(ArrayList pMultiLanguageMaterial)
		{
			HttpRequest Request = HttpContext.Current.Request;
			string AvailableLanguageList = CommonHelper.CultureList();
			if (CommonHelper.StringInArrayString("zh-cn", AvailableLanguageList.Split(',')))
			{
				if (CommonHelper.StringInArrayString("zh-tw", AvailableLanguageList.Split(',')))
				{
					// A ticked checkbox posts "on"; the comparison trims and ignores case.
					if (CommonHelper.ReplaceNullString(Request.Form["checkSimplifiedChinese2TraditionalChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						string SimplifiedChinese = "";
						// Positions in pMultiLanguageMaterial must match positions in
						// CommonHelper.Cultures, whose entries carry the culture name in Value.
						// The first loop reads the zh-cn text and the second overwrites the zh-tw
						// slot with its conversion, so with Cultures [en-us, zh-cn, zh-tw], index
						// 1 is converted into index 2.
						ArrayList CultureListProperty = CommonHelper.Cultures;
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-cn".Trim().ToLower())
							{
								SimplifiedChinese = (string) pMultiLanguageMaterial[i];
								break;
							}
						}
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-tw".Trim().ToLower())
							{
								// If no zh-cn entry was found, the empty string set above is
								// converted and written here.
								pMultiLanguageMaterial[i] = SimplifiedChinese2TraditionalChinese(SimplifiedChinese);
								break;
							}
						}
					}
					// The two checkboxes are checked separately; if both were posted, the first
					// block runs, and this one then converts the newly written zh-tw text back
					// into the zh-cn slot.
					if (CommonHelper.ReplaceNullString(Request.Form["checkTraditionalChinese2SimplifiedChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						string TraditionalChinese = "";
						ArrayList CultureListProperty = CommonHelper.Cultures;
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-tw".Trim().ToLower())
							{
								TraditionalChinese = (string) pMultiLanguageMaterial[i];
								break;
							}
						}
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-cn".Trim().ToLower())
							{
								pMultiLanguageMaterial[i] = TraditionalChinese2SimplifiedChinese(TraditionalChinese);
								break;
							}
						}
					}
				}
			}
			return pMultiLanguageMaterial;
		} 
		#endregion

		#endregion

		#region "兩者智慧切換(by Hashtable)"

		#region "兩者智慧切換"
		public static Hashtable SimplifiedChineseTraditionalChineseConvert(Hashtable pMultiLanguageMaterial)
		{
			HttpRequest Request = HttpContext.Current.Request;
			string AvailableLanguageList = CommonHelper.CultureList();
			if (CommonHelper.StringInArrayString("zh-cn", AvailableLanguageList.Split(',')))
			{
				if (CommonHelper.StringInArrayString("zh-tw", AvailableLanguageList.Split(',')))
				{
					if (CommonHelper.ReplaceNullString(Request.Form["checkSimplifiedChinese2TraditionalChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						// Keys must be "zh-cn" and "zh-tw" exactly as written, since a Hashtable
						// with its default comparer matches string keys case-sensitively; a
						// missing key reads as null.
						string SimplifiedChinese = (string) pMultiLanguageMaterial["zh-cn"];
						pMultiLanguageMaterial["zh-tw"] = SimplifiedChinese2TraditionalChinese(SimplifiedChinese);
					}
					if (CommonHelper.ReplaceNullString(Request.Form["checkTraditionalChinese2SimplifiedChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						string TraditionalChinese = (string) pMultiLanguageMaterial["zh-tw"];
						pMultiLanguageMaterial["zh-cn"] = TraditionalChinese2SimplifiedChinese(TraditionalChinese);
					}
				}
			}
			return pMultiLanguageMaterial;
		} 
		#endregion

		#endregion

		#region "兩者智慧切換結果直接覆蓋對方(by Collection)"

		#region "兩者智慧切換結果直接覆蓋對方"
		/// <summary>
		/// Uses the same position matching as the ArrayList convert method, but the other
		/// language's slot gets the object itself without conversion, so after the first checkbox
		/// both slots hold the zh-cn value. Items are handled as object, so entries need not be
		/// strings.
		/// </summary>
		public static ArrayList SimplifiedChineseTraditionalChineseClone(ArrayList pMultiLanguageMaterial)
		{
			HttpRequest Request = HttpContext.Current.Request;
			string AvailableLanguageList = CommonHelper.CultureList();
			if (CommonHelper.StringInArrayString("zh-cn", AvailableLanguageList.Split(',')))
			{
				if (CommonHelper.StringInArrayString("zh-tw", AvailableLanguageList.Split(',')))
				{
					if (CommonHelper.ReplaceNullString(Request.Form["checkSimplifiedChinese2TraditionalChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						object SimplifiedChinese = null;
						ArrayList CultureListProperty = CommonHelper.Cultures;
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-cn".Trim().ToLower())
							{
								SimplifiedChinese = pMultiLanguageMaterial[i];
								break;
							}
						}
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-tw".Trim().ToLower())
							{
								// If zh-cn was not found, null is written into the zh-tw slot.
								pMultiLanguageMaterial[i] = SimplifiedChinese;
								break;
							}
						}
					}
					if (CommonHelper.ReplaceNullString(Request.Form["checkTraditionalChinese2SimplifiedChinese"]).Trim().ToLower() == "on".Trim().ToLower())
					{
						object TraditionalChinese = null;
						ArrayList CultureListProperty = CommonHelper.Cultures;
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-tw".Trim().ToLower())
							{
								TraditionalChinese = pMultiLanguageMaterial[i];
								break;
							}
						}
						for (int i = 0; i <= CultureListProperty.Count - 1; i++)
						{
							DictionaryEntry DictionaryEntryProperty = (DictionaryEntry) CultureListProperty[i];
							string CultureName = (string) DictionaryEntryProperty.Value;
							if (CultureName.Trim().ToLower() == "zh-cn".Trim().ToLower())
							{
								pMultiLanguageMaterial[i] = TraditionalChinese;
								break;
							}
						}
					}
				}
			}
			return pMultiLanguageMaterial;
		} 
		#endregion

		#endregion

		#region "未勾選轉換開關的時刻"
		/// <summary>
		/// Returns markup only when both zh-cn and zh-tw are available: two checkboxes inside a
		/// PortalRoundCornerGrid, each labelled from a resource string with a built-in fallback and
		/// framed by line breaks. In every other case, and on any error, it returns an empty
		/// string.
		/// </summary>
		public static string TranslationCheckRender()
		{
			StringBuilder TranslationCheckRenderStringBuilder = new StringBuilder("");
			try
			{
				string AvailableLanguageList = CommonHelper.CultureList();
				if (CommonHelper.StringInArrayString("zh-cn", AvailableLanguageList.Split(',')))
				{
					if (CommonHelper.StringInArrayString("zh-tw", AvailableLanguageList.Split(',')))
					{
						// The id and name must match the form fields read by the convert and clone
						// methods, and each onclick clears the other box, so at most one direction
						// is normally posted.
						string Command1 = String.Format("<input type='checkbox' onclick='javascript:document.getElementById(\"checkTraditionalChinese2SimplifiedChinese\").checked=false;' id='checkSimplifiedChinese2TraditionalChinese' name='checkSimplifiedChinese2TraditionalChinese' style='position:relative;top:2px;' />{0}", CommonHelper.GetResourceString("Translation_CS_TranslationCheck_SimplifiedChinese2TraditionalChinese", "简体中文转换为繁体中文"));
						string Command2 = String.Format("<input type='checkbox' onclick='javascript:document.getElementById(\"checkSimplifiedChinese2TraditionalChinese\").checked=false;' id='checkTraditionalChinese2SimplifiedChinese' name='checkTraditionalChinese2SimplifiedChinese' style='position:relative;top:2px;' />{0}", CommonHelper.GetResourceString("Translation_CS_TranslationCheck_TraditionalChinese2SimplifiedChinese", "繁体中文转换为简体中文"));
						string Command12 = String.Format("{0}<span style='margin-left:30px;'>&nbsp;</span>{1}", Command1, Command2);
						PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGridProperty = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, Command12);
						TranslationCheckRenderStringBuilder.Append("<br/>\n");
						TranslationCheckRenderStringBuilder.Append(PortalRoundCornerGridProperty.Render());
						TranslationCheckRenderStringBuilder.Append("<br/>\n");
					}
				}
			}
			catch
			{
				TranslationCheckRenderStringBuilder = new StringBuilder("");
			}
			return TranslationCheckRenderStringBuilder.ToString();
		}
		#endregion

		#endregion
	}
}
