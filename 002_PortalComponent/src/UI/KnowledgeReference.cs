/*
 * Expands operator tokens written in a content part's text into HTML or URLs before the text is
 * shown. ResolveKnowledgeReference scans the text held in Content in a fixed order. First,
 * knowledge group tokens of the form [%pID(N|K):...:...%] go to KnowledgeReferenceMatchEvaluator,
 * which runs the KnowledgeReferenceP stored procedure and renders the rows as a styled list. Next,
 * [%Culture:name%] tokens go to CultureLinkMatchEvaluator, which delegates to Menu.CultureChange.
 * Last, the Login, Logout, SiteMap, Register and Search tokens become page URLs under BaseUrl that
 * carry the current thread culture. Rendering reads the menu, user name, keyword and image path
 * given through the constructor or properties, and needs HttpContext.Current.
 */
using System;
using System.Web;
using System.Text;
using System.Data;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Security.Principal;
using System.Text.RegularExpressions;

using PortalComponent.BL;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI
{
	/// <summary>
	/// Holds the inputs for one rendering pass; ResolveKnowledgeReference both returns the expanded
	/// text and overwrites Content with it, so a second call works on already expanded text.
	/// </summary>
	public class KnowledgeReference:PortalComponentBase
	{
		/// <summary>
		/// Leaves every field at its initializer, so Menu is null until set; with a null menu,
		/// culture tokens and group tokens whose query returns rows stay as written, because the
		/// resulting exception is caught in the evaluators.
		/// </summary>
		public KnowledgeReference()
		{
		}

		/// <summary>
		/// pUserName and pBaseUrl go to the base class members; pWholeUrl is what culture links
		/// pass to Menu.CultureChange, pClientImagesLogicalPath prefixes bullet icon paths, and a
		/// non-blank pKeyword is highlighted in rendered titles and abstracts.
		/// </summary>
		public KnowledgeReference(string pUserName,string pBaseUrl,string pWholeUrl,string pClientImagesLogicalPath,PortalComponent.UI.Menu.Menu pMenu,string pContent,string pKeyword)
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			mWholeUrl = pWholeUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mMenu = pMenu;
			mContent = pContent;
			mKeyword = pKeyword;
		}

		private string mWholeUrl = "";

		public string WholeUrl
		{
			get
			{
				return mWholeUrl;
			}
			set
			{
				mWholeUrl = value;
			}
		}

		/// <summary>
		/// Concatenated directly in front of bullet icon file names with no separator added, so any
		/// needed separator must already be part of this value.
		/// </summary>
		private string mClientImagesLogicalPath = "";

		public string ClientImagesLogicalPath
		{
			get
			{
				return mClientImagesLogicalPath;
			}
			set
			{
				mClientImagesLogicalPath = value;
			}
		}

		/// <summary>
		/// Its UserAdmin and UserChiefEditor flags grant edit permission, and its page entries are
		/// searched by each row's PageDirectoryID for an entry-level EditorPermission.
		/// </summary>
		private PortalComponent.UI.Menu.Menu mMenu = null;

		public PortalComponent.UI.Menu.Menu Menu
		{
			get
			{
				return mMenu;
			}
			set
			{
				mMenu = value;
			}
		}

		private string mContent = "";

		public string Content
		{
			get
			{
				return mContent;
			}
			set
			{
				mContent = value;
			}
		}

		/// <summary>
		/// Trimmed before use; a blank value turns off search highlighting.
		/// </summary>
		private string mKeyword = "";

		public string Keyword
		{
			get
			{
				return mKeyword;
			}
			set
			{
				mKeyword = value;
			}
		}

		#region 引用术语的解析和替换

		/// <summary>
		///  解析内容部件在{Render}过程中占位符指示的术语
		/// </summary>
		public string ResolveKnowledgeReference()
		{
			string RcRenderResult = mContent;

			try
			{
				#region **知识分组操作符**

				// Matches 'p', the directory ID, then (TopN|KPL), a colon and everything up to the
				// next '%', so the tail cannot contain '%'. For example
				// [%p12(5|2):title(20)(wn)(c#00f):ibda%] names directory 12, TopN 5 and 2 columns.
				// This pass runs first, so the later passes also scan the HTML it produces.
				Regex _PKGOS_RegEx = new Regex(@"\[\%p\d+\(\d+\|\d+\)\:[^\%]+\%\]",RegexOptions.IgnoreCase);

				if(_PKGOS_RegEx.IsMatch(mContent))
				{
					mContent = _PKGOS_RegEx.Replace(mContent,new MatchEvaluator(KnowledgeReferenceMatchEvaluator));
				}

				#endregion
							
				#region **内建语言选择导航操作符**

//<a name="BuiltInCultureNavLinksOperationSymbolDescription"></a>
//### 内建语言选择导航操作符 ###					
//以 **[%Culture:** 开始，以 **%]** 结束。
//
//> *完整格式："[%Culture:CultureName%]"*
//
// 示例01：[%Culture:en-us%]
//
//示例01：英语选择导航。

				Regex _BICNLOS_RegEx = new Regex(@"\[\%Culture\:[a-z\-]+\%\]",RegexOptions.IgnoreCase);

				// The culture name may contain only letters and hyphens, so en-us matches while a
				// name with digits or underscores is left as written.
				if(_BICNLOS_RegEx.IsMatch(mContent))
				{
					mContent = _BICNLOS_RegEx.Replace(mContent,new MatchEvaluator(CultureLinkMatchEvaluator));
				}																		

								#endregion

				#region **内建用户登录操作符**

//<a name="BuiltInUserLoginOperationSymbolDescription"></a>
//### 内建用户登录操作符 ###									
//以 **[%Login%]** 表示。
//
//> *完整格式：**[%Login%]***

				if(Regex.IsMatch(mContent,@"\[\%Login\%\]",RegexOptions.IgnoreCase))
				{
					// Every match becomes the same URL; with BaseUrl '/' and culture en-us,
					// [%Login%] becomes /Login.aspx?Culture=en-us&PageMode=UI.
					mContent = Regex.Replace(mContent,@"\[\%Login\%\]",String.Format("{0}Login.aspx?Culture={1}&PageMode=UI",BaseUrl,HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name)),RegexOptions.IgnoreCase);
				}

				#endregion				
			
				#region **内建用户登出操作符**

//<a name="BuiltInUserLogonOperationSymbolDescription"></a>
//### 内建用户登出操作符 ###									
//以 **[%Logout%]** 表示。
//
//> *完整格式：**[%Logout%]***

				if(Regex.IsMatch(mContent,@"\[\%Logout\%\]",RegexOptions.IgnoreCase))
				{
					// Points at the same Login page as [%Login%], told apart only by
					// PageMode=Logout.
					mContent = Regex.Replace(mContent,@"\[\%Logout\%\]",String.Format("{0}Login.aspx?Culture={1}&PageMode=Logout",BaseUrl,HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name)),RegexOptions.IgnoreCase);
				}

				#endregion	
							
				#region **内建站点地图操作符**

//<a name="BuiltInSiteMapOperationSymbolDescription"></a>
//### 内建站点地图操作符 ###									
//以 **[%SiteMap%]** 表示。
//
//> *完整格式：**[%SiteMap%]***

				if(Regex.IsMatch(mContent,@"\[\%SiteMap\%\]",RegexOptions.IgnoreCase))
				{
					// Unlike Login, Logout and Search, the SiteMap and Register URLs carry only
					// the Culture parameter.
					mContent = Regex.Replace(mContent,@"\[\%SiteMap\%\]",String.Format("{0}SiteMap.aspx?Culture={1}",BaseUrl,HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name)),RegexOptions.IgnoreCase);
				}

				#endregion	

				#region **内建用户注册操作符**

//<a name="BuiltInUserRegisterOperationSymbolDescription"></a>
//### 内建用户注册操作符 ###									
//以 **[%Register%]** 表示。
//
//> *完整格式：**[%Register%]***

				if(Regex.IsMatch(mContent,@"\[\%Register\%\]",RegexOptions.IgnoreCase))
				{
					mContent = Regex.Replace(mContent,@"\[\%Register\%\]",String.Format("{0}Register.aspx?Culture={1}",BaseUrl,HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name)),RegexOptions.IgnoreCase);
				}

				#endregion			
												
				#region **内建站内搜索操作符**

//<a name="BuiltInSearchOperationSymbolDescription"></a>
//### 内建站内搜索操作符 ###									
//以 **[%Search%]** 表示。
//
//> *完整格式：**[%Search%]***

				if(Regex.IsMatch(mContent,@"\[\%Search\%\]",RegexOptions.IgnoreCase))
				{
					string _ReplaceBuiltInSearchOperationSymbol = String.Format("{0}Search.aspx?Culture={1}&PageMode=Query",BaseUrl,HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name));
					mContent = Regex.Replace(mContent,@"\[\%Search\%\]",_ReplaceBuiltInSearchOperationSymbol,RegexOptions.IgnoreCase);
				}

				#endregion						
								
				RcRenderResult = mContent;
			}
			catch
			{
				// mContent is reassigned after each pass, so when an exception occurs the passes
				// that finished stay applied and the remaining ones are skipped.
				RcRenderResult = mContent;
			}			
						
			return RcRenderResult;
		}

		/// <summary>
		/// Turns one group token into a block of HTML. It reads the directory ID and TopN, runs
		/// KnowledgeReferenceP, and only when rows come back parses the converter and flag segments
		/// and writes styles and items. With no rows the builder stays empty, so the token is
		/// replaced by an empty string; any exception instead puts the token text back unchanged.
		/// </summary>
		private string KnowledgeReferenceMatchEvaluator(Match match)
		{
			string _KRMatchEvaluatorFrom = match.Value;			
			string _KRMatchEvaluatorTo = _KRMatchEvaluatorFrom;

			try
			{
				StringBuilder _KRMatchEvaluatorPreResult = new StringBuilder("");

				// Lookbehinds pull the three numbers out of the token head; for [%p12(5|2):...%]
				// they yield 12, 5 and 2.
				Regex _PageDirectoryIDRegEx = new Regex(@"(?<=\[\%p)\d+",RegexOptions.IgnoreCase);
				Regex _TopNRegEx = new Regex(@"(?<=\[\%p\d+\()\d+(?=\|\d+\))",RegexOptions.IgnoreCase);
				Regex _KPLRegEx = new Regex(@"(?<=\[\%p\d+\(\d+\|)\d+(?=\))",RegexOptions.IgnoreCase);

				// A title converter has the form title(LEN)(wc|wn)(cCOLORS) and a digest converter
				// digest(TEXT)(LEN)(wc|wn)(cCOLORS); only the first match in the token is used.
				Regex _ConverterRegEx = new Regex(@"title\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)|digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)",RegexOptions.IgnoreCase);	//内容部件呈现转换器及其呈现效果
				// The flag segment is everything after the second colon up to %], e.g. ibdah;
				// because [^\:]+ is used, the converter segment must not contain a colon or the
				// flags are read from the wrong place.
				Regex _OpenTargetRegEx = new Regex(@"(?<=\[\%[^\:]+\:[^\:]+\:)[^\%]+(?=\%\])",RegexOptions.IgnoreCase);						//打开方式链接颜色
				// Takes the first (wn) or (wc) anywhere in the token; wn adds target='_blank' to
				// every link, anything else leaves links opening in the same window.
				Regex _OpenTarget1RegEx = new Regex(@"(?<=\()(?:wn|wc)(?=\))",RegexOptions.IgnoreCase);												//打开方式

				int _PageDirectoryID = CommonHelper.ReplaceNullInt(_PageDirectoryIDRegEx.Match(_KRMatchEvaluatorFrom).Value);					//分组编号	
				int _TopN = CommonHelper.ReplaceNullInt(_TopNRegEx.Match(_KRMatchEvaluatorFrom).Value,5);										//TopN

				//获取目标知识
				PortalHashTable _KRParameters = new PortalHashTable();
				// The query is parameterized by the current user name and thread culture as well
				// as by the numbers from the token.
				_KRParameters.Add("User",UserName);
				_KRParameters.Add("PageDirectoryID",_PageDirectoryID);
				_KRParameters.Add("Culture",Thread.CurrentThread.CurrentCulture.Name);
				_KRParameters.Add("TopN",_TopN);
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure _KRProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeReferenceP",_KRParameters);
				DataTable _KRTable = (DataTable)_KRProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if(_KRTable != null && _KRTable.Rows.Count > 0)
				{				
					// KPL is the column count: at 2 or more the rows are laid out in a table split
					// into cells, at 1 they are simply stacked.
					int _KPL = CommonHelper.ReplaceNullInt(_KPLRegEx.Match(_KRMatchEvaluatorFrom).Value,1);											//KPL
					string _Converter = CommonHelper.ReplaceNullString(_ConverterRegEx.Match(_KRMatchEvaluatorFrom).Value).Trim().ToLower();		//内容部件呈现转换器及其呈现效果
					// Lower-cased so the flag letters tested later match regardless of how the
					// token was typed.
					string _OpenTarget = CommonHelper.ReplaceNullString(_OpenTargetRegEx.Match(_KRMatchEvaluatorFrom).Value).Trim().ToLower();		//打开方式
					string _Target = "";
					if(CommonHelper.ReplaceNullString(_OpenTarget1RegEx.Match(_KRMatchEvaluatorFrom).Value).Trim().ToLower() == "wn")
						_Target = @"target='_blank'";

					// Title defaults: date on the left, no time, 30-day highlight window, no title
					// truncation and no colors.
					string _DateShowMode = "l";
					string _DateFormat = "";
					int _ExpiredDateCount = 30;
					int _LimitKeyLength = 0;
					string _ConverterEffect = "";
					string _ConverterEffect_D = "";
					string _ConverterEffect_A = "";
					string _ConverterEffect_H = "";
					string _ConverterEffect_C = "";
					string _LinkColor = "";											//链接颜色	

					#region ** 格式化TITLE转换器呈现效果 **	

					if(_Converter.IndexOf("title") != -1)
					{
						// Date settings come from a d(DAYS l|r [t]) fragment anywhere in the
						// token; d(7rt) means highlight dates within 7 days, put the date on the
						// right and add the time.
						Regex _DateShowModeRegEx = new Regex(@"(?<=d\()\d+(?=[lr][t]*\))",RegexOptions.IgnoreCase);						
						Regex _AboutTitleDateShowColumeRegEx = new Regex(@"(?<=d\(\d+)[lr](?=[t]*\))",RegexOptions.IgnoreCase);
						Regex _AboutTitleDateShowFlagRegEx = new Regex(@"(?<=d\(\d+[lr])[t]*(?=\))",RegexOptions.IgnoreCase);
						Regex _ExpiredDateCountRegEx = new Regex(@"(?<=title\()\d+(?=\))",RegexOptions.IgnoreCase);
						Regex _TitleConverterEffectRegEx = new Regex(@"(?<=title\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))",RegexOptions.IgnoreCase);
						
						// _DateFormat is later compared with exactly "t", so tt or longer shows
						// the date without the time.
						_DateShowMode = CommonHelper.ReplaceNullString(_AboutTitleDateShowColumeRegEx.Match(_KRMatchEvaluatorFrom).Value,"l").Trim().ToLower();						
						_DateFormat = CommonHelper.ReplaceNullString(_AboutTitleDateShowFlagRegEx.Match(_KRMatchEvaluatorFrom).Value,"").Trim().ToLower();
						
						// The number inside d(...) becomes the highlight window in days, and the
						// number in title(...) becomes the maximum title length, 0 meaning no
						// truncation.
						_ExpiredDateCount = CommonHelper.ReplaceNullInt(_DateShowModeRegEx.Match(_KRMatchEvaluatorFrom).Value.Trim(),30);
						_LimitKeyLength = CommonHelper.ReplaceNullInt(_ExpiredDateCountRegEx.Match(_KRMatchEvaluatorFrom).Value.Trim(),0);
		
						_ConverterEffect = CommonHelper.ReplaceNullString(_TitleConverterEffectRegEx.Match(_KRMatchEvaluatorFrom).Value.Trim().ToLower());

						// Up to five comma-separated colors, in order: link, link hover, older
						// date, recent date, item text; missing entries stay empty. For
						// (c#00f,#f00) only link and hover get colors.
						if(_ConverterEffect.Length > 0)
						{
							//硬编码
							string[] nSplit = _ConverterEffect.Split(',');
							if(nSplit.Length >= 1 )
								_ConverterEffect_D = nSplit[0];
							if(nSplit.Length >= 2 )
								_ConverterEffect_A = nSplit[1];
							if(nSplit.Length >= 3 )
								_ConverterEffect_H = nSplit[2];
							if(nSplit.Length >= 4 )
								_ConverterEffect_C = nSplit[3];
							if(nSplit.Length >= 5 )
								_LinkColor = nSplit[4];
						}												
					}
					
					#endregion

					#region ** 格式化DIGEST转换器呈现效果 **	

					// The read-more link text defaults to a resource string and, for digest
					// tokens, is replaced by the token's own text even when that text is empty.
					string _ReadFullContent = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文");
					int _LimitKeyLength1 = 50;
					string _ConverterEffect1 = "";
					string _D_Highlight1 = "";
					string _D_Highlight2 = "";
					string _D_Highlight3 = "";

					if(_Converter.IndexOf("digest") != -1)
					{
						Regex _ReadFullContentRegEx = new Regex(@"(?<=digest\()[^\)]*(?=\)\(\d+\))",RegexOptions.IgnoreCase);
						Regex _LimitKeyLength1RegEx = new Regex(@"(?<=digest\([^\)]*\)\()\d+(?=\))",RegexOptions.IgnoreCase);
						Regex _ConverterEffect1RegEx = new Regex(@"(?<=digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))",RegexOptions.IgnoreCase);
						
						// A literal backslash-n in the text becomes <br/>, so digest(More\n) ends
						// the link text with a line break, while an empty digest() later yields no
						// link at all.
						_ReadFullContent = CommonHelper.ReplaceNullString(_ReadFullContentRegEx.Match(_KRMatchEvaluatorFrom).Value).Replace(@"\n","<br/>");
						// Digest length handed to KnowledgeDigest for rows without an abstract; 50
						// is the fallback passed to ReplaceNullInt.
						_LimitKeyLength1 = CommonHelper.ReplaceNullInt(_LimitKeyLength1RegEx.Match(_KRMatchEvaluatorFrom).Value.Trim(),50);
						_ConverterEffect1 = CommonHelper.ReplaceNullString(_ConverterEffect1RegEx.Match(_KRMatchEvaluatorFrom).Value.Trim().ToLower());
						
						// Up to three digest colors, in order: item text, read-more link, link
						// hover.
						if(_ConverterEffect1.Length > 0)
						{
							//硬编码
							string[] nSplit = _ConverterEffect1.Split(',');
							if(nSplit.Length >= 1 )
								_D_Highlight1 = nSplit[0];
							if(nSplit.Length >= 2 )
								_D_Highlight2 = nSplit[1];
							if(nSplit.Length >= 3 )
								_D_Highlight3 = nSplit[2];
						}							
					}
					
					#endregion		
		
					// Rows per table cell. With 5 rows and KPL 2, 5/2 rounds up to 3, so the cells
					// hold rows 0-2 and 3-4; with 5 rows and KPL 4 the size is 2 and only three
					// cells appear. Every returned row counts, including ones the visibility check
					// later skips.
					int _ColumnCount = (int)Math.Ceiling((double)_KRTable.Rows.Count / (double)_KPL);

					// A class name built from CommonHelper.SimpleGuid scopes every style rule
					// emitted below to this block's elements.
					string _KRGuid = CommonHelper.SimpleGuid();
					string _KRClass = String.Format("Ref_{0}",_KRGuid);

					#region ** 输出样式部分（table） **
					
					// Table styling is emitted only when rows will be split into cells.
					if(_KPL >= 2)
					{
						_KRMatchEvaluatorPreResult.Append("\n\n");
						_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
						_KRMatchEvaluatorPreResult.AppendFormat("table.{0}{{border:0px;width:100%;height:1px;}} \n",_KRClass);
						_KRMatchEvaluatorPreResult.AppendFormat("td.{0}{{line-height:22px;vertical-align:top;}} \n",_KRClass);
						_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 
					}
					
					#endregion

					// Item text color comes from the fifth title color for title tokens and from
					// the first digest color otherwise.
					string _LC = "";
					if(_Converter.IndexOf("title") != -1)
					{
						if(_LinkColor.Trim().Length > 0)
							_LC = String.Format("color:{0};",_LinkColor);						
					}
					else
					{
						if(_D_Highlight1.Trim().Length > 0)
							_LC = String.Format("color:{0};",_D_Highlight1);
					}
					
					#region ** 输出样式部分（li|div） **

					// Flag i selects bullet styling: ib uses plain ul/li bullets, ie looks for a
					// customized icon, any other i uses the system bullet icon; without i the
					// items are plain divs.
					if(_OpenTarget.IndexOf('i') != -1)
					{						
						if(_OpenTarget.IndexOf(@"ib") != -1)
						{
							//默认的列表图标
							_KRMatchEvaluatorPreResult.Append("\n\n");
							_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
							_KRMatchEvaluatorPreResult.AppendFormat("li.{0}{{list-style-type:default;line-height:24px;{1}}} \n",_KRClass,_LC);
							_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 								
						}
						else if(_OpenTarget.IndexOf(@"ie") != -1)
						{
							string _C_BulletIcon = "";
							
							// Tries each ClientImagesFormatEnum name in the order Enum.GetNames
							// returns them and stops at the first candidate file found on disk; if
							// none exists, the last candidate path stays in the style but is
							// measured as 0x0.
							foreach(string nFormat in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
							{
								//客户端自定义列表图标
								_C_BulletIcon = String.Format("{0}{1}",ClientImagesLogicalPath,CommonHelper.CustomizedBulletIconNaming(nFormat,Thread.CurrentThread.CurrentCulture.Name));
								if(File.Exists(HttpContext.Current.Server.MapPath(_C_BulletIcon)))
								{
									break;
								}										
							}

							int _C_W = 0;
							int _C_H = 0;

							if(File.Exists(HttpContext.Current.Server.MapPath(_C_BulletIcon)))
							{
								Size _IS = CommonHelper.MeasureClientImages(_C_BulletIcon,false);
								_C_W = _IS.Width;
								_C_H = _IS.Height;
							}													

							// Lines are at least 24px high; a taller icon raises the line to its
							// height, a shorter one is centered. A 16x16 icon gives offset
							// (24-16)/2 = 4px and padding 16+6 = 22px; a missing icon gives offset
							// 12px and padding 6px.
							int _LineHeight = 24;
							int _OffSetX = 0;
							int _OffSetY = 0;
							int _Padding_Left = _C_W + 6;

							if(_C_H > 24)
								_LineHeight = _C_H;				
							if(_C_H < 24)
								_OffSetY = (24 - _C_H) / 2;
				
							_KRMatchEvaluatorPreResult.Append("\n\n");
							_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
							_KRMatchEvaluatorPreResult.AppendFormat("div.{0}{{list-style-type:none;background:url({1}) {2}px {3}px no-repeat;line-height:{4}px;padding-left:{5}px;{6}}} \n",_KRClass,_C_BulletIcon,_OffSetX,_OffSetY,_LineHeight,_Padding_Left,_LC);
							_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 									
						}
						else
						{
							// Same layout rules as the customized icon, but with the single system
							// bullet file name and no search over formats.
							string _S_BulletIcon = String.Format("{0}{1}",ClientImagesLogicalPath,CommonHelper.SystemElementBulletIconNaming());							

							int _S_W = 0;								
							int _S_H = 0;

							if(File.Exists(HttpContext.Current.Server.MapPath(_S_BulletIcon)))
							{
								Size _IS = CommonHelper.MeasureClientImages(_S_BulletIcon,false);
								_S_W = _IS.Width;
								_S_H = _IS.Height;
							}

							int _LineHeight = 24;
							int _OffSetX = 0;
							int _OffSetY = 0;
							int _Padding_Left = _S_W + 6;

							if(_S_H > 24)
								_LineHeight = _S_H;				
							if(_S_H < 24)
								_OffSetY = (24 - _S_H) / 2;
				
							_KRMatchEvaluatorPreResult.Append("\n\n");
							_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
							_KRMatchEvaluatorPreResult.AppendFormat("div.{0}{{list-style-type:none;background:url({1}) {2}px {3}px no-repeat;line-height:{4}px;padding-left:{5}px;{6}}} \n",_KRClass,_S_BulletIcon,_OffSetX,_OffSetY,_LineHeight,_Padding_Left,_LC);
							_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 								
						}
					}
					else
					{
						_KRMatchEvaluatorPreResult.Append("\n\n");
						_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
						_KRMatchEvaluatorPreResult.AppendFormat("div.{0}{{list-style-type:none;line-height:24px;{1}}} \n",_KRClass,_LC);
						_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 
					}
					
					#endregion

					#region ** 输出样式部分（title） **

					// Links take the first title color and hover the second; span.{class} colors
					// older dates and span.{class}_Highlight dates inside the window. A missing
					// color still emits a rule with an empty body.
					if(_Converter.IndexOf("title") != -1)
					{
						_KRMatchEvaluatorPreResult.Append("\n\n");
						_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
						
						string _SC_H1_C = "";
						string _SC_H2_C = "";
						if(_ConverterEffect_D.Trim().Length > 0)
							_SC_H1_C = String.Format("color:{0};",_ConverterEffect_D);
						if(_ConverterEffect_A.Trim().Length > 0)
							_SC_H2_C = String.Format("color:{0};",_ConverterEffect_A);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}{{{1}}} \n",_KRClass,_SC_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:link{{{1}}} \n",_KRClass,_SC_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:visited{{{1}}} \n",_KRClass,_SC_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:hover{{{1}}} \n",_KRClass,_SC_H2_C);									
																
						string _SS_C = "";
						string _SS_H_C = "";
						if(_ConverterEffect_H.Trim().Length > 0)
							_SS_C = String.Format("color:{0};",_ConverterEffect_H);
						if(_ConverterEffect_C.Trim().Length > 0)
							_SS_H_C = String.Format("color:{0};",_ConverterEffect_C);						
						_KRMatchEvaluatorPreResult.AppendFormat("span.{0}{{{1}}} \n",_KRClass,_SS_C);
						_KRMatchEvaluatorPreResult.AppendFormat("span.{0}_Highlight{{{1}}} \n",_KRClass,_SS_H_C);													
				
						_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 								
					}
					
					#endregion

					#region ** 输出样式部分（digest） **
					
					// Digest rules color the read-more link with the second digest color and its
					// hover with the third.
					if(_Converter.IndexOf("digest") != -1)
					{
						_KRMatchEvaluatorPreResult.Append("\n\n");
						_KRMatchEvaluatorPreResult.Append("<style type='text/css'> \n");
										
						string _DL_H1_C = "";
						string _DL_H2_C = "";
						if(_D_Highlight2.Trim().Length > 0)
							_DL_H1_C = String.Format("color:{0};",_D_Highlight2);
						if(_D_Highlight3.Trim().Length > 0)
							_DL_H2_C = String.Format("color:{0};",_D_Highlight3);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}{{{1}}} \n",_KRClass,_DL_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:link{{{1}}} \n",_KRClass,_DL_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:visited{{{1}}} \n",_KRClass,_DL_H1_C);
						_KRMatchEvaluatorPreResult.AppendFormat("a.{0}:hover{{{1}}} \n",_KRClass,_DL_H2_C);
																			
						_KRMatchEvaluatorPreResult.Append("</style> \n\n"); 
					}	

					#endregion

					// ib wraps the items in ul so the li bullets render; other modes use a plain
					// div container, and the same test picks the closing tag at the end.
					if(_OpenTarget.IndexOf(@"ib") != -1)
						_KRMatchEvaluatorPreResult.Append(@"<ul>" + "\n");
					else
						_KRMatchEvaluatorPreResult.Append(@"<div style='padding:0px;margin:0px;'>" + "\n");

					// Opens the table and its first cell; later cells are opened inside the row
					// loop.
					if(_KPL >= 2)
					{
						_KRMatchEvaluatorPreResult.AppendFormat(@"<table class='{0}' cellspacing='0' cellpadding='0'><tr>" + "\n",_KRClass);						
						_KRMatchEvaluatorPreResult.AppendFormat(@"<td class='{0}'>" + "\n",_KRClass);	
					}
						
					int _index = -1;
					foreach(DataRow nKRRow in _KRTable.Rows)
					{
						_index++;

						// Opens a new cell every _ColumnCount rows counting from row 0; with a
						// cell size of 3, rows 3 and 6 start new cells.
						if(_KPL >= 2 && _index > 0 && (_index % _ColumnCount) == 0)
							_KRMatchEvaluatorPreResult.AppendFormat(@"</td><td class='{0}' style='padding-left:22px;'>" + "\n",_KRClass);

						bool _Hidden = false;

						try
						{
							// If reading the Hidden column throws, the row is treated as not
							// hidden.
							_Hidden = CommonHelper.ReplaceNullBool(nKRRow["Hidden"].ToString(),false);
						}
						catch
						{
							
						}						

						int _Approved = 0;

						try
						{
							// With the KnowledgeApprove option set to true the fallback passed to
							// ReplaceNullInt is 0 (pending), otherwise 1. If reading the column
							// throws, _Approved stays 0 and the row shows only to users with
							// permission.
							if(CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
								_Approved = CommonHelper.ReplaceNullInt(nKRRow["Approved"].ToString(),0);
							else
								_Approved = CommonHelper.ReplaceNullInt(nKRRow["Approved"].ToString(),1);
						}
						catch
						{
							
						}
									
						int _KRPageDirectoryID = CommonHelper.ReplaceNullInt(nKRRow["PageDirectoryID"].ToString());						
						string _KRPageEditor = CommonHelper.ReplaceNullString(nKRRow["Editor"].ToString());
						int _KREditorPermission = CommonHelper.ReplaceNullInt(nKRRow["EditorPermission"].ToString());
						string _UName = UserName;
						
						PageMenu _PageMenu = null;

						// Walks main menus, sub menus and page menus for the first page entry
						// whose Item equals the row's directory ID, breaking out of each level
						// once found; the result only feeds the permission check.
						for(int i = 0; i < mMenu.MainMenus.Count; i++)
						{
							PortalComponent.UI.Menu.MainMenu _MainMenu = mMenu.MainMenus[i];

							for (int m = 0; m < _MainMenu.SubMenus.Count; m++)
							{
								PortalComponent.UI.Menu.SubMenu _SubMenu = _MainMenu.SubMenus[m];

								for(int j = 0; j < _SubMenu.PageMenus.Count; j++)
								{									
									PageMenu nPageMenu = (PageMenu)_SubMenu.PageMenus[j];

									if(nPageMenu.Item == _KRPageDirectoryID)
									{
										_PageMenu = nPageMenu;
										break;
									}
								}
								if(_PageMenu != null)
								{
									break;
								}	
							}

							if(_PageMenu != null)
							{
								break;
							}
						}
					
						int _Permission = 0;

						// Permission comes from admin or chief editor rights on the menu, from the
						// row's EditorPermission when a user name is set, or from the matched page
						// entry's EditorPermission.
						if(mMenu.UserAdmin == 1 || mMenu.UserChiefEditor == 1 || ((_UName.Trim().Length > 0 && _KREditorPermission == 1) || (_PageMenu != null && _PageMenu.EditorPermission == 1)))
							_Permission = 1;

						// Shown: rows not hidden with Approved 1; hidden rows and pending rows
						// (Approved 0) only with permission. A hidden row with Approved 1 is
						// skipped without permission, and a non-hidden row with any other Approved
						// value is always skipped.
						if((!_Hidden && _Approved == 1) || (_Hidden && _Permission == 1) || (_Approved == 0 && _Permission == 1))
						{
							// Link path is BaseUrl, ContentUrlEntry, the culture, then
							// <PageDirectoryName>_k<ID>.aspx; directory News, ID 42 and culture
							// en-us end in /en-us/News_k42.aspx.
							string _Href = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",BaseUrl,CommonHelper.ContentUrlEntry,Thread.CurrentThread.CurrentCulture.Name,CommonHelper.ReplaceNullString(nKRRow["PageDirectoryName"].ToString()),CommonHelper.ReplaceNullInt(nKRRow["ID"].ToString(),0));						
							string _Title = CommonHelper.ReplaceNullString(nKRRow["Title"].ToString());
							string _AbstractW = HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(nKRRow["Abstract"].ToString()));
							if(_Title.Trim().Length == 0)
								_Title = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle","没有标题");
							// Truncation happens before HTML encoding, so an encoded entity is
							// never cut in half; a limit of 20 keeps the first 20 characters.
							if(_LimitKeyLength > 0 && (_Title.Length > _LimitKeyLength))
								_Title = _Title.Substring(0,_LimitKeyLength);
							_Title = HttpUtility.HtmlEncode(_Title);
							if(_AbstractW.Trim().Length == 0)
								_AbstractW = PortalComponent.UI.PortalDataPresentation.ReflectionMethods.KnowledgeDigest(CommonHelper.ReplaceNullString(nKRRow["Content"].ToString()),_LimitKeyLength1);
							// Highlighting is applied to the already encoded title and abstract.
							if(mKeyword.Trim().Length > 0)
							{
								_Title = CommonHelper.SearchHighlight(_Title,mKeyword.Trim());
								_AbstractW = CommonHelper.SearchHighlight(_AbstractW,mKeyword.Trim());
							}

							#region 修饰输出

							bool _ShowDate = false;
							bool _ShowAuthor = false;
							bool _ShowHitCount = false;
							bool _ShowCommentsCount = false;

							// Flag letters d, a, h and c turn on date, author, hit count and
							// comments count, and are searched anywhere in the flag segment.
							if(_OpenTarget.IndexOf('d') != -1)
								_ShowDate = true;
							if(_OpenTarget.IndexOf('a') != -1)
								_ShowAuthor = true;
							if(_OpenTarget.IndexOf('h') != -1)
								_ShowHitCount = true;
							if(_OpenTarget.IndexOf('c') != -1)
								_ShowCommentsCount = true;
							
							// _TS.Days counts whole days from the update time to midnight today
							// and is compared with <=, so with a 30-day window a gap of 30 days 14
							// hours (Days 30) is still highlighted.
							DateTime _Current = DateTime.Today;
							DateTime _R = CommonHelper.ReplaceNullDateTime(nKRRow["UpdateTime"].ToString());
							TimeSpan _TS = _Current - _R;
							DateTime _DateTimeDisplay = CommonHelper.ReplaceNullDateTime(nKRRow["UpdateTime"].ToString());
							// Month and day are zero-padded, so month 3 and day 7 print as 03 and
							// 07; the time part is hours:minutes.
							string _DateDisplay1 = String.Format("{0:####}/{1:0#}/{2:0#}",_DateTimeDisplay.Year,_DateTimeDisplay.Month,_DateTimeDisplay.Day);
							string _DateDisplay2 = String.Format("{0:0#}:{1:0#}",_DateTimeDisplay.Hour,_DateTimeDisplay.Minute);
							string _DatePreprocess = "";
							// Left placement puts the date in a SeparatorR span before the link;
							// with t the time follows after a non-breaking space.
							if(_ShowDate && _DateShowMode == "l")
							{
								if(_DateFormat == "t")							
								{
									if(_TS.Days <= _ExpiredDateCount)
										_DatePreprocess = String.Format("<span class='SeparatorR {0}_Highlight'>{1}&nbsp;{2}</span>",_KRClass,_DateDisplay1,_DateDisplay2);
									else
										_DatePreprocess = String.Format("<span class='SeparatorR {0}'>{1}&nbsp;{2}</span>",_KRClass,_DateDisplay1,_DateDisplay2);
								}
								else
								{
									if(_TS.Days <= _ExpiredDateCount)
										_DatePreprocess = String.Format("<span class='SeparatorR {0}_Highlight'>{1}</span>",_KRClass,_DateDisplay1);
									else
										_DatePreprocess = String.Format("<span class='SeparatorR {0}'>{1}</span>",_KRClass,_DateDisplay1);
								}
							}
						
							// Separators precede author, hit count and comments count, each
							// dropped when nothing would come before it on the right; with no
							// right-side date, flags ah give author | hits with no leading bar,
							// and c alone gives the count with no bar.
							string _LeftConvertion = @"<span class='SeparatorS'>|</span>";
							string _MiddleConvertion = @"<span class='SeparatorS'>|</span>";
							string _RightConvertion = @"<span class='SeparatorS'>|</span>";
						
							if(!_ShowDate || _DateShowMode == "l")
								_LeftConvertion = "";
							if(!_ShowDate || _DateShowMode == "l")
							{
								if(!_ShowAuthor)
									_MiddleConvertion = "";
							}
							if(!_ShowDate || _DateShowMode == "l")
							{
								if(!_ShowAuthor && !_ShowHitCount)
									_RightConvertion = "";
							}

							StringBuilder _RightShow = new StringBuilder("");
							
							if(_ShowDate && _DateShowMode == "r")
							{
								if(_DateFormat == "t")							
								{
									if(_TS.Days <= _ExpiredDateCount)
										_RightShow.AppendFormat("<span class='{0}_Highlight'>{1}&nbsp;{2}</span>",_KRClass,_DateDisplay1,_DateDisplay2);
									else
										_RightShow.AppendFormat("<span class='{0}'>{1}&nbsp;{2}</span>",_KRClass,_DateDisplay1,_DateDisplay2);
								}
								else
								{
									if(_TS.Days <= _ExpiredDateCount)
										_RightShow.AppendFormat("<span class='{0}_Highlight'>{1}</span>",_KRClass,_DateDisplay1);
									else
										_RightShow.AppendFormat("<span class='{0}'>{1}</span>",_KRClass,_DateDisplay1);
								}
							}

							if(_ShowAuthor)
								_RightShow.AppendFormat("{0}{1}:&nbsp;{2}",_LeftConvertion,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AuthorLabel","作者"),HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(nKRRow["Author"].ToString())));
							if(_ShowHitCount)
								_RightShow.AppendFormat("{0}{1}:&nbsp;{2}",_MiddleConvertion,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HitCountLabel","点击"),CommonHelper.ReplaceNullString(nKRRow["HitCount"].ToString()));
							if(_ShowCommentsCount)
								_RightShow.AppendFormat("{0}{1}:&nbsp;{2}",_RightConvertion,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsCountLabel","评论"),CommonHelper.ReplaceNullString(nKRRow["CommentsCount"].ToString()));					
							
							string _ContentPreStart = "";
							string _ContentPreStop = "";

							if(_OpenTarget.IndexOf(@"ib") != -1)
							{
								_ContentPreStart = String.Format("<li class='{0}'>",_KRClass);							
								_ContentPreStop = @"</li>";
							}
							else
							{
								_ContentPreStart = String.Format("<div class='{0}'>",_KRClass);							
								_ContentPreStop = @"</div>";
							}	

							if(_Converter.IndexOf("title") != -1)
							{
								string _RSP = "";
								if(_RightShow.ToString().Trim().Length > 0)
									_RSP = String.Format("&nbsp;&nbsp;{0}",_RightShow.ToString());

								// Hidden rows are wrapped in a table of class Hidden and, when
								// approval is on, unapproved rows in one of class UnApproved; the
								// wrappers nest and close in reverse order.
								if(_Hidden)
									_KRMatchEvaluatorPreResult.AppendFormat(@"<table class='Hidden'><tr><td>" + "\n");
								if(_Approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
									_KRMatchEvaluatorPreResult.AppendFormat(@"<table class='UnApproved'><tr><td>" + "\n");
								// The float:right span comes before the date and link in the
								// markup and is written even when it is empty.
								_KRMatchEvaluatorPreResult.AppendFormat(@"{0}<span style='float:right;'>{1}</span>{2}<a class='{3}' href='{4}' {5}>{6}</a>{7}" + "\n",_ContentPreStart,_RSP,_DatePreprocess,_KRClass,_Href,_Target,_Title,_ContentPreStop);
								if(_Approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
									_KRMatchEvaluatorPreResult.AppendFormat(@"</td></tr></table>" + "\n");
								if(_Hidden)
									_KRMatchEvaluatorPreResult.AppendFormat(@"</td></tr></table>" + "\n");
									
							}
							else
							{
								// On the table's last row trailing <br/> tags are stripped from
								// the read-more text so the block does not end with line breaks;
								// the test uses the row's position among all returned rows.
								if(_index == _KRTable.Rows.Count - 1)
									_ReadFullContent = Regex.Replace(_ReadFullContent,@"(?:\<br\/\>)+$","",RegexOptions.IgnoreCase);

								if(_Hidden)
									_KRMatchEvaluatorPreResult.AppendFormat(@"<table class='Hidden'><tr><td>" + "\n");
								if(_Approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
									_KRMatchEvaluatorPreResult.AppendFormat(@"<table class='UnApproved'><tr><td>" + "\n");
								// An empty read-more text renders the abstract alone, with no
								// link.
								if(_ReadFullContent.Trim().Length > 0)
									_KRMatchEvaluatorPreResult.AppendFormat(@"{0}{1}<a class='{2}' href='{3}' {4}>{5}</a>{6}" + "\n",_ContentPreStart,_AbstractW,_KRClass,_Href,_Target,_ReadFullContent,_ContentPreStop);
								else
									_KRMatchEvaluatorPreResult.AppendFormat(@"{0}{1}{2}" + "\n",_ContentPreStart,_AbstractW,_ContentPreStop);
								if(_Approved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
									_KRMatchEvaluatorPreResult.AppendFormat(@"</td></tr></table>" + "\n");
								if(_Hidden)
									_KRMatchEvaluatorPreResult.AppendFormat(@"</td></tr></table>" + "\n");
							}	
						
							#endregion
							
						}						
					}
					if(_KPL >= 2)
					{
						_KRMatchEvaluatorPreResult.Append(@"</td>" + "\n");						
						_KRMatchEvaluatorPreResult.Append(@"</tr></table>" + "\n");
					}

					if(_OpenTarget.IndexOf(@"ib") != -1)
						_KRMatchEvaluatorPreResult.Append(@"</ul>" + "\n");
					else
						_KRMatchEvaluatorPreResult.Append(@"</div>" + "\n");
				}

				// Stays empty when no rows came back, so the token vanishes from the content.
				_KRMatchEvaluatorTo = _KRMatchEvaluatorPreResult.ToString();
			}
			catch
			{
				_KRMatchEvaluatorTo = _KRMatchEvaluatorFrom;
			}

			return _KRMatchEvaluatorTo;
		}

		/// <summary>
		/// Replaces a [%Culture:name%] token with whatever Menu.CultureChange returns for WholeUrl
		/// and that culture name; on any exception the token stays as written.
		/// </summary>
		private string CultureLinkMatchEvaluator(Match match)
		{
			string _NLMatchEvaluatorFrom = match.Value;			
			string _NLMatchEvaluatorTo = _NLMatchEvaluatorFrom;
			
			try
			{
				string _ReplaceBuiltInCultureNavLinksOperationSymbol = Regex.Match(_NLMatchEvaluatorFrom,@"(?<=\:)[a-z\-]+(?=\%\])",RegexOptions.IgnoreCase).Value; 
				_NLMatchEvaluatorTo = Menu.CultureChange(mWholeUrl,_ReplaceBuiltInCultureNavLinksOperationSymbol);												
			}
			catch
			{
				_NLMatchEvaluatorTo = _NLMatchEvaluatorFrom;
			}
			
			return _NLMatchEvaluatorTo;
		}
		
		#endregion		
	}
}
