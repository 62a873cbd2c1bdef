/*
 * Renders the admin screen that builds a knowledge-reference code, a bracketed string such as
 * [%p12(5|2):title(20)(wc)(c...):d(30lt)ai%], and also turns a posted form back into that string.
 * Render stitches three HTML fragments together: a jQuery file tree for picking the item, an
 * options table prefilled by parsing ReferenceCode with regular expressions, and a text area that
 * shows the code. BuildStoredProcedureParameterValues reads the posted fields and rewrites
 * ReferenceCode, so calling it before Render shows the freshly generated code. The Dialogue flag
 * swaps the rounded-corner page layout for a compact layout wrapped in a posting form. Menu must
 * be set before rendering, because the icon link and some tree paths read it.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI.Admin.Knowledge
{
	public class KnowledgeReferenceUI:PortalComponentBase
	{
		/// <summary>
		/// Menu tree used to rebuild the path to the remembered tree node and to look up the custom
		/// bullet icon page. If it is null, RenderReferenceOption returns an empty string, and
		/// RenderKnowledgeTree throws for page-directory and knowledge nodes.
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu = null;

		private string mClientImagesLogicalPath="";
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath;}
			set { mClientImagesLogicalPath=value;}
		}

		/// <summary>
		/// When true, section headers become plain GridTitle tables, the rounded-corner footers are
		/// dropped, and the tree and options are wrapped in a form that posts back in Generate
		/// mode. When false, the code text area is shown below the options instead of a submit
		/// button.
		/// </summary>
		private bool mDialogue=false;
		public bool Dialogue
		{
			get { return mDialogue;}
			set { mDialogue=value;}
		}

		/// <summary>
		/// Holds the code in the [%p...%] format. Render parses it to prefill the tree selection
		/// and every option, and BuildStoredProcedureParameterValues overwrites it when a knowledge
		/// item was posted. An empty value means defaults everywhere.
		/// </summary>
		private string mReferenceCode="";
		public string ReferenceCode
		{
			get { return mReferenceCode;}
			set { mReferenceCode=value;}
		}

		public KnowledgeReferenceUI()
		{
		}

		/// <summary>
		/// BaseUrl is concatenated directly in front of relative paths such as
		/// JavaScript/jQuery.js, so it needs its trailing slash.
		/// </summary>
		public KnowledgeReferenceUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath)
		{
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;

			mClientImagesLogicalPath=pClientImagesLogicalPath;
		}

		/// <summary>
		/// Chains to the four-argument constructor so the shared fields are set before the dialogue
		/// flag is stored.
		/// </summary>
		public KnowledgeReferenceUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,bool pDialogue):this(pUserName,pBaseUrl,pThisContextPage,pClientImagesLogicalPath)
		{
			mDialogue=pDialogue;
		}
		
		/// <summary>
		/// Output order is: a bookmark anchor, an optional copy of the current code at the top, the
		/// tree, the options, and then either the code box (page mode) or a submit button (dialogue
		/// mode). The form opened in the dialogue branch is closed only in the matching dialogue
		/// branch below, so both branches must stay paired.
		/// </summary>
		public string Render()
		{
			StringBuilder fStringBuilder=new StringBuilder("");

			fStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>\n");
			// The top copy appears only when a code exists, for example right after a Generate
			// post has filled it. Trim makes a whitespace-only code count as empty.
			if (mReferenceCode.Trim().Length>0)
			{
				fStringBuilder.Append(RenderReferenceCode(true));
				fStringBuilder.Append("<br/>\n");
			}
			if (mDialogue)
			{
				// The form action is the context page in Generate mode plus
				// ReferenceCategory=Knowledge. It is HTML-escaped when placed in the attribute,
				// while the onsubmit script is inserted as it stands.
				string formKnowledgeReferenceGenerateAction=string.Format("{0}&ReferenceCategory={1}",CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.Generate),ReferenceCategoryEnum.Knowledge);
				// The submit handler checks the radio group radioKnowledgeItem, which is the same
				// field BuildStoredProcedureParameterValues reads as the chosen item.
				string formKnowledgeReferenceGenerateOnSubmit="javascript:return RadioValidate(\"radioKnowledgeItem\");";
				fStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/CommonJavaScript.js'></script> \n",BaseUrl);
				fStringBuilder.AppendFormat("<form name='formKnowledgeReferenceGenerate' id='formKnowledgeReferenceGenerate' method='post' action='{0}' onsubmit='{1}'>\n",CommonHelper.HtmlEscape(formKnowledgeReferenceGenerateAction),formKnowledgeReferenceGenerateOnSubmit);
			}

			fStringBuilder.Append(RenderKnowledgeTree());
			fStringBuilder.Append(RenderReferenceOption());

			// Page mode ends with the code box and its footer. Dialogue mode ends with the
			// Generate button and closes the form opened above.
			if (!mDialogue)
				fStringBuilder.Append(RenderReferenceCode(false));
			else
			{
				fStringBuilder.AppendFormat("<input type='submit' name='submitKnowledgeReferenceGenerate' id='submitKnowledgeReferenceGenerate' value='{0}' title='{0}' style='margin-top:12px;width:150px;height:25px;'> \n",CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_UserInterFace_ButtonGenerateCaption","生成引用代码")));
				fStringBuilder.Append("</form> \n");
			}

			return fStringBuilder.ToString();
		}

		/// <summary>
		/// Builds the tree panel and its startup script from three inputs: ReferenceCode for the
		/// selected item id, the CurrentTreeNode cookie for the node to reopen, and Menu to turn
		/// that node into its list of ancestor paths. Any exception is rethrown after clearing the
		/// result, so unlike the other render helpers, a failure here aborts Render.
		/// </summary>
		private string RenderKnowledgeTree()
		{
			string fKnowledgeTreeHtml="";
			try
			{
				StringBuilder fStringBuilder=new StringBuilder("");

				// The active submenu name comes from the context page and is carried into the tree
				// service URL through AttachMenuContext2Url.
				string fActiveLeftSubMenuName=CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);		

				fStringBuilder.Append("\n\n");
				if (!mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid fPortalRoundCornerGridHeader=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderKnowledgeTree_Title","内容引用"));
					fStringBuilder.Append(fPortalRoundCornerGridHeader.Render());
				}
				else
				{
					fStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='6'");
					fStringBuilder.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderKnowledgeTree_Title","内容引用"));
					fStringBuilder.Append("</table>\n\n");
				}

				fStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='4'");
				fStringBuilder.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");
				fStringBuilder.Append("<a name='aSelectRadioItem'></a>\n");
				fStringBuilder.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n",CommonHelper.GetOption("GridNormalHoverFontColor"));
				fStringBuilder.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderKnowledgeTree_SelectItem","请选择一个引用项目"));
				fStringBuilder.Append("</div>\n\n");
				// Empty container that the fileTree plugin fills on document ready, using the
				// service URL built below.
				fStringBuilder.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");
				fStringBuilder.Append("</td></tr>\n");
				fStringBuilder.Append("</table>\n\n");

				if (!mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid fPortalRoundCornerGridFooter=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderKnowledgeTree_Description","内容引用描述"));
					fStringBuilder.Append(fPortalRoundCornerGridFooter.Render());
				}

				fStringBuilder.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

				// Pulls the item number out of the code prefix. For '[%p12(5|2):...' the
				// lookbehind needs '[%p' and the lookahead needs '(digits|digits):', so the match
				// is 12. Any other shape yields an empty match, and radioID stays 0.
				string radioValue=Regex.Match(mReferenceCode,"(?<=\\[\\%p)\\d+(?=\\(\\d+\\|\\d+\\)\\:)",RegexOptions.IgnoreCase).Value;			
				int radioID=0;
				if (radioValue!=null && radioValue.Trim().Length>0) 
					radioID=CommonHelper.ReplaceNullInt(radioValue,0);

				// The tree is requested from RetrieveKnowledgeTree.aspx with the menu context,
				// EditTool=false, the Reference scenario and the selected item, for example
				// SelectedRadioID=12, or 0 when no code is loaded.
				string fServiceUrl=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Knowledge/RetrieveKnowledgeTree.aspx",BaseUrl),fActiveLeftSubMenuName);
				fServiceUrl=string.Format("{0}&EditTool=false&KnowledgeTreeScenario={1}&SelectedRadioID={2}",fServiceUrl,KnowledgeTreeScenarioEnum.Reference.ToString(),radioID.ToString());

				string fCookieKnowledgeTreeValue="";
				try
				{
					// The cookie holds a node key such as 'SubDirectory:3'. Any exception while
					// reading or unescaping it, including a missing cookie, leaves the value
					// empty, and the tree path then falls back to the root.
					fCookieKnowledgeTreeValue=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
				}
				catch
				{}

				KnowledgeDirectoryEnum fParentID=KnowledgeDirectoryEnum.MainDirectory;
				int fItemID=0;
				try
				{
					// Takes the first node type name found in the cookie and parses it
					// case-insensitively. An empty match makes Enum.Parse throw, which falls back
					// to MainDirectory.
					fParentID=(KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum),Regex.Match(fCookieKnowledgeTreeValue,"MainDirectory|SubDirectory|PageDirectory|Knowledge",RegexOptions.IgnoreCase).Value,true);
				}
				catch
				{
					fParentID=KnowledgeDirectoryEnum.MainDirectory;
				}	
				// The id is the digits right after 'Type:'. The trailing lookahead is quantified
				// with *, so a following '<%pN%>' part is allowed but not required. For
				// 'PageDirectory:7' this gives 7, and no match gives 0.
				fItemID=CommonHelper.ReplaceNullInt(Regex.Match(fCookieKnowledgeTreeValue,"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\\:)\\d+(?=\\<\\%p\\d+\\%\\>)*",RegexOptions.IgnoreCase).Value,0);

				// Builds a JavaScript array of node paths from the root to the remembered node,
				// published as window.TreeNodesOnTheWay. It starts as the root alone and stays
				// that way when the node is not found in Menu.
				string fNodesOnTheWay=string.Format("['{0}:0/']",KnowledgeDirectoryEnum.MainDirectory.ToString());
				switch ((int)fParentID)
				{
					case (int)KnowledgeDirectoryEnum.MainDirectory:
						fNodesOnTheWay=string.Format("['{0}:0/']",KnowledgeDirectoryEnum.MainDirectory.ToString());
						break;
					// A SubDirectory node sits directly under the root, so its path needs no menu
					// lookup. For example, id 3 gives ['MainDirectory:0/','SubDirectory:3/'].
					case (int)KnowledgeDirectoryEnum.SubDirectory:
						fNodesOnTheWay=string.Format("['{0}:0/','{1}:{2}/']",
							KnowledgeDirectoryEnum.MainDirectory.ToString(),
							KnowledgeDirectoryEnum.SubDirectory.ToString(),fItemID);
						break;
					// Page directories map to SubMenu items, and the MainMenu that owns the
					// matching SubMenu supplies the SubDirectory id. For id 7 under main menu 3
					// the result is ['MainDirectory:0/','SubDirectory:3/','PageDirectory:7/']. The
					// flag ends the outer loop at the first match.
					case (int)KnowledgeDirectoryEnum.PageDirectory:
						bool fFlagOutOfLoop0=false;
						foreach (MainMenu fMainMenu in this.Menu.MainMenus)
						{
							foreach (SubMenu fSubMenu in fMainMenu.SubMenus)
							{
								if (fSubMenu.Item==fItemID)
								{
									fNodesOnTheWay=string.Format("['{0}:0/','{1}:{2}/','{3}:{4}/']",
										KnowledgeDirectoryEnum.MainDirectory.ToString(),
										KnowledgeDirectoryEnum.SubDirectory.ToString(),fMainMenu.Item,
										KnowledgeDirectoryEnum.PageDirectory.ToString(),fSubMenu.Item);
									fFlagOutOfLoop0=true;
									break;
								}
							}	
							if (fFlagOutOfLoop0)
							{
								break;
							}
						}
						break;
					// Reached for Knowledge nodes. The id is looked up among PageMenu items, and
					// the owning SubMenu and MainMenu supply the two middle levels, giving a
					// four-entry path. Flags are needed to leave all three loops after the first
					// match.
					default:
						bool fFlagOutOfLoop1=false;
						foreach (MainMenu fMainMenu in this.Menu.MainMenus)
						{
							foreach (SubMenu fSubMenu in fMainMenu.SubMenus)
							{
								foreach (PageMenu pPageMenu in fSubMenu.PageMenus)
								{
									if (pPageMenu.Item==fItemID)
									{
										fNodesOnTheWay=string.Format("['{0}:0/','{1}:{2}/','{3}:{4}/','{5}:{6}/']",
											KnowledgeDirectoryEnum.MainDirectory.ToString(),
											KnowledgeDirectoryEnum.SubDirectory.ToString(),fMainMenu.Item,
											KnowledgeDirectoryEnum.PageDirectory.ToString(),fSubMenu.Item,
											KnowledgeDirectoryEnum.Knowledge.ToString(),pPageMenu.Item);
										fFlagOutOfLoop1=true;
										break;
									}
								}	
								if (fFlagOutOfLoop1)
								{
									break;
								}
							}	
							if (fFlagOutOfLoop1)
							{
								break;
							}
						}
						break;
				}
					
				fStringBuilder.Append("\n\n");
				fStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
				fStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",BaseUrl);
				fStringBuilder.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",BaseUrl);
				fStringBuilder.Append("\n\n");
				fStringBuilder.Append("<script type='text/javascript'> \n");
				fStringBuilder.Append("<!-- <![CDATA[ \n");
				// TreeNodesOnTheWay is assigned before the ready handler is registered, so it is
				// set by the time the tree starts loading. The plugin starts at 'MainDirectory:0/'
				// and asks the service URL for children. Clicking a leaf escapes its path and
				// loads it into the iFrameLightbox frame.
				fStringBuilder.AppendFormat("window.TreeNodesOnTheWay={0}; \n",fNodesOnTheWay);
				fStringBuilder.Append("$(document).ready( function() { \n");
				fStringBuilder.Append("$('#jQueryFileTree').fileTree({ \n");
				fStringBuilder.AppendFormat("root: '{0}:0/', \n",KnowledgeDirectoryEnum.MainDirectory.ToString());
				fStringBuilder.AppendFormat("script: '{0}', \n",fServiceUrl);
				fStringBuilder.Append("expandSpeed: 10, \n");
				fStringBuilder.Append("collapseSpeed: 10, \n");
				fStringBuilder.Append("multiFolder: false \n");
				fStringBuilder.Append("}, function(file) { \n");
				fStringBuilder.AppendFormat("var PreviewKnowledgeUrl=escape(file); \n");
				fStringBuilder.Append("$('#iFrameLightbox').attr('src',PreviewKnowledgeUrl); \n");
				fStringBuilder.Append("LightboxOn(true); \n");
				fStringBuilder.Append("}); \n");
				fStringBuilder.Append("}); \n");
				fStringBuilder.Append("// ]]> --> \n");
				fStringBuilder.Append("</script> \n");
				fStringBuilder.Append("\n\n");

				fKnowledgeTreeHtml=fStringBuilder.ToString();
			}
			catch(Exception ex)
			{
				// The partial HTML is discarded, and the exception goes on to Render's caller.
				fKnowledgeTreeHtml="";
				throw ex;
			}

			return fKnowledgeTreeHtml;
		}

		/// <summary>
		/// Builds the options table and prefills every control by parsing ReferenceCode. Defaults
		/// are declared first and replaced only where the code yields a match, so an empty or
		/// malformed code renders the default options. Any exception, including a null Menu at the
		/// icon row, makes the whole section come back empty instead of failing Render.
		/// </summary>
		private string RenderReferenceOption()
		{
			string fReferenceOptionHtml="";
			try
			{
				StringBuilder fStringBuilder=new StringBuilder("");

				fStringBuilder.Append("\n\n");
				fStringBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryColorPicker/colorpicker.js'></script> \n",BaseUrl);
				fStringBuilder.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryColorPicker/colorpicker.css' media='screen' /> \n",BaseUrl);
				fStringBuilder.Append("<br/>");

				PortalComponent.UI.PortalInput.PortalInput fPortalInput=new PortalComponent.UI.PortalInput.PortalInput();

				if (!mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid fPortalRoundCornerGridHeader=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Header","引用选项"));
					fStringBuilder.Append(fPortalRoundCornerGridHeader.Render());
				}
				else
				{
					fStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='6'");
					fStringBuilder.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Header","引用选项"));
					fStringBuilder.Append("</table>\n\n");
				}

				// Defaults used when ReferenceCode is empty or lacks a part: 5 records, 1 column,
				// title presentation, 30 fresh days, date before the title, 50 digest words,
				// current window and no icon. The string flags hold 'checked' or '' and are
				// written straight into the input tags.
				int fTopN=5;
				int fCols=1;
				string fPresentationTitle="checked";
				string fCheckAdhcibe_d="";
				string fCheckAdhcibe_a="";
				string fCheckAdhcibe_h="";
				string fCheckAdhcibe_c="";
				string fTextTitleWords="0";
				string fFreshDays="30";
				string fDatePosition_l="checked";
				string fDatePosition_r="";
				string fTimeIncluded_t="checked";
				string fTimeIncluded_="";
				string fPresentationDigest="";
				string fTextReadMoreLinkLabel=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文");
				string fTextDigestWords="50";
				string fRadioIcon_i="";
				string fRadioIcon_ib="";
				string fRadioIcon_ie="";
				string fRadioIcon="checked";
				string fRadioWindow_wn="";
				string fRadioWindow_wc="checked";
				string fTextTitleColor="";
				string fTextTitleHoverColor="";
				string fTextDateColor="";
				string fTextDateHoverColor="";
				string fTextLabelColor="";
				string fTextDigestColor="";
				string fTextReadMoreLinkLabelColor="";
				string fTextReadMoreLinkLabelHoverColor="";
				// Swatch colours for the eight colour previews. Grey is used when a colour slot is
				// empty, while the text boxes themselves show the raw parsed value.
				string fColorValue1="#808080";
				string fColorValue2="#808080";
				string fColorValue3="#808080";
				string fColorValue4="#808080";
				string fColorValue5="#808080";
				string fColorValue6="#808080";
				string fColorValue7="#808080";
				string fColorValue8="#808080";

				// Top N is the first number inside the parentheses, so '[%p12(5|2):' gives 5.
				// Columns match as '|2', and the bar is stripped before conversion, giving 2.
				// Empty matches fall back to 5 and 1.
				fTopN=CommonHelper.ReplaceNullInt(Regex.Match(mReferenceCode,"(?<=\\[\\%p\\d+\\()\\d+(?=\\|\\d+\\)\\:)",RegexOptions.IgnoreCase).Value,5);
				fCols=CommonHelper.ReplaceNullInt(Regex.Match(mReferenceCode,"(?<=\\[\\%p\\d+\\(\\d+)\\|\\d+(?=\\)\\:)",RegexOptions.IgnoreCase).Value.Replace("|","").Trim(),1);

				// Extracts the presentation segment, either 'title(words)(wc|wn)(cColours)' or
				// 'digest(label)(words)(wc|wn)(cColours)'. The colour group needs at least one
				// character after 'c', which the generator always supplies because it writes the
				// separating commas even for empty colours.
				string fAdhcibe=Regex.Match(mReferenceCode,"title\\(\\d+\\)\\((?:wc|wn)\\)\\(c[^\\)]+\\)|digest\\([^\\)]*\\)\\(\\d+\\)\\((?:wc|wn)\\)\\(c[^\\)]+\\)",RegexOptions.IgnoreCase).Value;

				string fColorValues="";
				string[] fStringArray;
				
				// Title form: a word limit, a window target, and up to five comma-separated
				// colours in fixed order: title, title hover, date, date hover, label. An empty
				// slot leaves its text box empty and its swatch grey.
				if (Regex.IsMatch(fAdhcibe,"title\\(\\d+\\)\\((?:wc|wn)\\)\\(c[^\\)]+\\)",RegexOptions.IgnoreCase))
				{
					fPresentationTitle="checked";
					fPresentationDigest="";
					fTextTitleWords=CommonHelper.ReplaceNullString(Regex.Match(fAdhcibe,"(?<=title\\()\\d+(?=\\))",RegexOptions.IgnoreCase).Value,"0");
					if (fTextTitleWords.Trim().Length==0)
						fTextTitleWords="0";

					// A window value of wn checks the new-window radio. wc, or no match at all,
					// leaves the current-window radio checked.
					if (Regex.IsMatch(fAdhcibe,"title\\(\\d+\\)\\(wn\\)",RegexOptions.IgnoreCase))
					{
						fRadioWindow_wn="checked";
						fRadioWindow_wc="";
					}
					else if (Regex.IsMatch(fAdhcibe,"title\\(\\d+\\)\\(wc\\)",RegexOptions.IgnoreCase))
					{
						fRadioWindow_wn="";
						fRadioWindow_wc="checked";
					}

					// For 'title(20)(wc)(c#f00,,#00f,,)' the lookbehind skips past '(c', giving
					// '#f00,,#00f,,'. This splits into five slots, with slots 2, 4 and 5 empty.
					// Values are lower-cased before use.
					fColorValues=CommonHelper.ReplaceNullString(Regex.Match(fAdhcibe,"(?<=title\\(\\d+\\)\\((?:wc|wn)\\)\\(c)[^\\)]+(?=\\))",RegexOptions.IgnoreCase).Value).Trim().ToLower();
					if (fColorValues.Length>0)
					{
						fStringArray=fColorValues.Split(',');
						if (fStringArray.Length>=1)
						{
							fTextTitleColor=fStringArray[0];
							if (fTextTitleColor.Trim().Length>0)
								fColorValue1=fTextTitleColor;
						}
						if (fStringArray.Length>=2)
						{
							fTextTitleHoverColor=fStringArray[1];
							if (fTextTitleHoverColor.Trim().Length>0)
								fColorValue2=fTextTitleHoverColor;
						}
						if (fStringArray.Length>=3)
						{
							fTextDateColor=fStringArray[2];
							if (fTextDateColor.Trim().Length>0)
								fColorValue3=fTextDateColor;
						}
						if (fStringArray.Length>=4)
						{
							fTextDateHoverColor=fStringArray[3];
							if (fTextDateHoverColor.Trim().Length>0)
								fColorValue4=fTextDateHoverColor;
						}
						if (fStringArray.Length>=5)
						{
							fTextLabelColor=fStringArray[4];
							if (fTextLabelColor.Trim().Length>0)
								fColorValue5=fTextLabelColor;
						}
					}
				}
				else if (Regex.IsMatch(fAdhcibe,"digest\\([^\\)]*\\)\\(\\d+\\)\\((?:wc|wn)\\)\\(c[^\\)]+\\)",RegexOptions.IgnoreCase))
				{
					// Digest form: the label is everything inside the first parentheses, followed
					// by the digest word count, the window target, and three colours in order:
					// digest text, read-more link, read-more hover. An empty label falls back to
					// the localized read-full-content text, and an empty count falls back to 50.
					fPresentationTitle="";
					fPresentationDigest="checked";
					fTextReadMoreLinkLabel=CommonHelper.ReplaceNullString(Regex.Match(fAdhcibe,"(?<=digest\\()[^\\)]*(?=\\))",RegexOptions.IgnoreCase).Value,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文"));
					if (fTextReadMoreLinkLabel.Trim().Length==0)
						fTextReadMoreLinkLabel=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文");
					fTextDigestWords=CommonHelper.ReplaceNullString(Regex.Match(fAdhcibe,"(?<=digest\\([^\\)]*\\)\\()\\d+(?=\\))",RegexOptions.IgnoreCase).Value,"50");
					if (fTextDigestWords.Trim().Length==0)
						fTextDigestWords="50";

					if (Regex.IsMatch(fAdhcibe,"digest\\([^\\)]*\\)\\(\\d+\\)\\(wn\\)",RegexOptions.IgnoreCase))
					{
						fRadioWindow_wn="checked";
						fRadioWindow_wc="";
					}
					else if (Regex.IsMatch(fAdhcibe,"digest\\([^\\)]*\\)\\(\\d+\\)\\(wc\\)",RegexOptions.IgnoreCase))
					{
						fRadioWindow_wn="";
						fRadioWindow_wc="checked";
					}

					fColorValues=CommonHelper.ReplaceNullString(Regex.Match(fAdhcibe,"(?<=digest\\([^\\)]*\\)\\(\\d+\\)\\((?:wc|wn)\\)\\(c)[^\\)]+(?=\\))",RegexOptions.IgnoreCase).Value).Trim().ToLower();
					if (fColorValues.Length>0)
					{
						fStringArray=fColorValues.Split(',');
						if (fStringArray.Length>=1)
						{
							fTextDigestColor=fStringArray[0];
							if (fTextDigestColor.Trim().Length>0)
								fColorValue6=fTextDigestColor;
						}
						if (fStringArray.Length>=2)
						{
							fTextReadMoreLinkLabelColor=fStringArray[1];
							if (fTextReadMoreLinkLabelColor.Trim().Length>0)
								fColorValue7=fTextReadMoreLinkLabelColor;
						}
						if (fStringArray.Length>=3)
						{
							fTextReadMoreLinkLabelHoverColor=fStringArray[2];
							if (fTextReadMoreLinkLabelHoverColor.Trim().Length>0)
								fColorValue8=fTextReadMoreLinkLabelHoverColor;
						}
					}
				}

				// Reuses fColorValues for the option flags, which are the text after the second
				// colon up to '%]'. For '[%p12(5|2):title(20)(wc)(c...):d(30lt)ai%]' this is
				// 'd(30lt)ai'. Each of the letters a, d, h and c anywhere in it ticks the matching
				// checkbox. Without a second colon the match is empty and no box is ticked.
				fColorValues=CommonHelper.ReplaceNullString(Regex.Match(mReferenceCode,"(?<=\\[\\%[^\\:]+\\:[^\\:]+\\:)[^\\%]+(?=\\%\\])",RegexOptions.IgnoreCase).Value,"");
				if (fColorValues.Trim().ToLower().IndexOf('a')!=-1)
					fCheckAdhcibe_a="checked";
				if (fColorValues.Trim().ToLower().IndexOf('d')!=-1)
					fCheckAdhcibe_d="checked";
				if (fColorValues.Trim().ToLower().IndexOf('h')!=-1)
					fCheckAdhcibe_h="checked";
				if (fColorValues.Trim().ToLower().IndexOf('c')!=-1)
					fCheckAdhcibe_c="checked";

				// Icon values are checked longest first because 'ib' and 'ie' both contain 'i'. A
				// tail with no 'i' at all selects the no-icon radio.
				if (fColorValues.Trim().ToLower().IndexOf("ib")!=-1)
				{
					fRadioIcon_i="";
					fRadioIcon_ib="checked";
					fRadioIcon_ie="";
					fRadioIcon="";
				}
				else if (fColorValues.Trim().ToLower().IndexOf("ie")!=-1)
				{
					fRadioIcon_i="";
					fRadioIcon_ib="";
					fRadioIcon_ie="checked";
					fRadioIcon="";
				}
				else if (fColorValues.Trim().ToLower().IndexOf("i")!=-1)
				{
					fRadioIcon_i="checked";
					fRadioIcon_ib="";
					fRadioIcon_ie="";
					fRadioIcon="";
				}
				else
				{
					fRadioIcon_i="";
					fRadioIcon_ib="";
					fRadioIcon_ie="";
					fRadioIcon="checked";
				}

				// The fresh-days number follows 'd(' and must be followed by at least one
				// non-digit before ')'. So 'd(30lt)' gives 30, and an absent date group leaves 30.
				fFreshDays=CommonHelper.ReplaceNullString(Regex.Match(fColorValues,"(?<=d\\()\\d+(?=[^\\d]+\\))",RegexOptions.IgnoreCase).Value,"30");
				if (fFreshDays.Trim().Length==0)
					fFreshDays="30";
				// The position is the letter after the digits: l for before or r for after,
				// optionally followed by t. With neither, the before-position default stays.
				if (Regex.IsMatch(fColorValues,"d\\(\\d+l[t]*\\)",RegexOptions.IgnoreCase))
				{
					fDatePosition_l="checked";
					fDatePosition_r="";
				}
				else if (Regex.IsMatch(fColorValues,"d\\(\\d+r[t]*\\)",RegexOptions.IgnoreCase))
				{
					fDatePosition_l="";
					fDatePosition_r="checked";
				}

				// Time is shown only when 't' follows the position letter, as in 'd(30lt)'. In
				// every other case, including when there is no date group, the not-shown radio is
				// selected, which overrides the initial default.
				if (Regex.IsMatch(fColorValues,"d\\(\\d+[lr]t\\)",RegexOptions.IgnoreCase))
				{
					fTimeIncluded_t="checked";
					fTimeIncluded_="";
				}
				else
				{
					fTimeIncluded_t="";
					fTimeIncluded_="checked";
				}

				fStringBuilder.AppendFormat("<table {0} style='line-height:23px;'>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");

				fStringBuilder.Append("<tr>\n");
				// Each row adds one literal cell to the shared PortalInput and appends the
				// rendered output between its own <tr> tags.
				fPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("{0}&nbsp;<input type='text' class='GridNormalTextBox' id='textTopN' name='textTopN' value='{2}' style='width:20px;text-align:center;' />&nbsp;{1},&nbsp;{3}&nbsp;<input type='text' class='GridNormalTextBox' id='textCols' name='textCols' value='{5}' style='width:20px;text-align:center;' />&nbsp;{4}",
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_TopN1","输出最新的"),
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_TopN2","条记录"),
					fTopN,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Cols1","分"),
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Cols2","列显示"),
					fCols),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL")));
				fStringBuilder.Append(fPortalInput.Render());
				fStringBuilder.Append("</tr>\n");

				string fDivPresentationTitleDisplays;
				string fDivPresentationDigestDisplays;
				// Only one presentation panel is visible: the title panel is shown unless the
				// parsed code chose digest.
				if (fPresentationTitle.Trim().ToLower()=="checked")
				{
					fDivPresentationTitleDisplays="block";
					fDivPresentationDigestDisplays="none";
				}
				else
				{
					fDivPresentationTitleDisplays="none";
					fDivPresentationDigestDisplays="block";
				}

				StringBuilder fStringBuilderDivPresentationTitle=new StringBuilder("");
				fStringBuilderDivPresentationTitle.AppendFormat("<div id='divPresentationTitle' style='margin-top:15px;margin-bottom:10px;display:{0};'>",fDivPresentationTitleDisplays);
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='checkbox' id='checkAdhcibe_d' name='checkAdhcibe' value='d' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>",fCheckAdhcibe_d,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_ShowUpdateTime","显示发布时间"));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:36px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationFreshDays","陈化天数"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input class='GridNormalTextBox' type='text' id='textFreshDays' name='textFreshDays' value='{0}' style='width:25px;text-align:center;' /><br/>",fFreshDays);
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:36px;'>{0}</span>",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePosition","位置"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='radio' id='radioDatePosition' name='radioDatePosition' value='l' {0} class='radio' style='margin-left:10px;'>{1}",fDatePosition_l,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePositionBefore","前置"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='radio' id='radioDatePosition' name='radioDatePosition' value='r' {0} class='radio' style='margin-left:10px;'>{1}<br/>",fDatePosition_r,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePositionAfter","日期后置"));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:36px;'>{0}</span>",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncluded","时间部分:"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='radio' id='radioTimeIncluded' name='radioTimeIncluded' value='t' {0} class='radio' style='margin-left:10px;'>{1}",fTimeIncluded_t,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncludedYes","显示"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='radio' id='radioTimeIncluded' name='radioTimeIncluded' value='' {0} class='radio' style='margin-left:10px;'>{1}<br/>",fTimeIncluded_,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncludedNo","不显示"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='checkbox' id='checkAdhcibe_a' name='checkAdhcibe' value='a' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>",fCheckAdhcibe_a,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_ShowAuthor","显示作者"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='checkbox' id='checkAdhcibe_h' name='checkAdhcibe' value='h' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>",fCheckAdhcibe_h,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_ShowHitCount","显示点击量"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='checkbox' id='checkAdhcibe_c' name='checkAdhcibe' value='c' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/><br/>",fCheckAdhcibe_c,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_ShowComments","显示评论链接"));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;<input type='text' class='GridNormalTextBox' id='textTitleWords' name='textTitleWords' value='{1}' style='width:20px;text-align:center;' />&nbsp;(&nbsp;{2}&nbsp;)<br/><br/>",
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleWords","截取字数"),
					fTextTitleWords,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleWordsDescription","要保留原始标题请输入 0"));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleColor","标题链接颜色"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='GridNormalTextBox' id='textTitleColor' name='textTitleColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextTitleColor));
				// Each colour row pairs an HTML-escaped text box with a read-only swatch. The
				// swatch colour goes through HtmlJavaScriptEscape because the same value lands
				// both in the style attribute and in the quoted PickColor argument.
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='ColorPreview' id='TitleColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textTitleColor\",0,\"{0}\");' />",CommonHelper.HtmlJavaScriptEscape(fColorValue1));
				fStringBuilderDivPresentationTitle.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleHoverColor","加亮颜色"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='GridNormalTextBox' id='textTitleHoverColor' name='textTitleHoverColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextTitleHoverColor));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='ColorPreview' id='TitleHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textTitleHoverColor\",0,\"{0}\");' /><br/>",CommonHelper.HtmlJavaScriptEscape(fColorValue2));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDateColor","时间文字颜色"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDateColor' name='textDateColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextDateColor));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='ColorPreview' id='DateColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDateColor\",0,\"{0}\");' />",CommonHelper.HtmlJavaScriptEscape(fColorValue3));
				fStringBuilderDivPresentationTitle.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDateHoverColor","加亮颜色"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDateHoverColor' name='textDateHoverColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextDateHoverColor));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='ColorPreview' id='DateHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDateHoverColor\",0,\"{0}\");' /><br/>",CommonHelper.HtmlJavaScriptEscape(fColorValue4));
				fStringBuilderDivPresentationTitle.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationLabelColor","标签文字颜色"));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='GridNormalTextBox' id='textLabelColor' name='textLabelColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextLabelColor));
				fStringBuilderDivPresentationTitle.AppendFormat("<input type='text' class='ColorPreview' id='LabelColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textLabelColor\",0,\"{0}\");' />",CommonHelper.HtmlJavaScriptEscape(fColorValue5));
				fStringBuilderDivPresentationTitle.Append("</div>");

				StringBuilder fStringBuilderDivPresentationDigest=new StringBuilder("");
				fStringBuilderDivPresentationDigest.AppendFormat("<div id='divPresentationDigest' style='margin-top:15px;margin-bottom:15px;display:{0};'>",fDivPresentationDigestDisplays);
				fStringBuilderDivPresentationDigest.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestReadMoreLabel","阅读全文... 链接标签文字"));
				fStringBuilderDivPresentationDigest.AppendFormat("<input class='GridNormalTextBox' type='text' id='textReadMoreLinkLabel' name='textReadMoreLinkLabel' value='{0}' style='width:100px;text-align:center;' />&nbsp;(&nbsp;{1}&nbsp;)<br/>",
					CommonHelper.HtmlEscape(fTextReadMoreLinkLabel),
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestReadMoreDescription","使用 \\n 表示断行"));
				fStringBuilderDivPresentationDigest.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestWords","自动摘要字数"));
				fStringBuilderDivPresentationDigest.AppendFormat("<input class='GridNormalTextBox' type='text' id='textDigestWords' name='textDigestWords' value='{0}' style='width:25px;text-align:center;' /><br/><br/>",fTextDigestWords);
				fStringBuilderDivPresentationDigest.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestColor","摘要内容文字颜色"));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDigestColor' name='textDigestColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextDigestColor));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='ColorPreview' id='DigestColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDigestColor\",0,\"{0}\");' /><br/>",CommonHelper.HtmlJavaScriptEscape(fColorValue6));
				fStringBuilderDivPresentationDigest.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationReadMoreLinkLabelColor","阅读全文链接颜色"));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='GridNormalTextBox' id='textReadMoreLinkLabelColor' name='textReadMoreLinkLabelColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextReadMoreLinkLabelColor));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='ColorPreview' id='ReadMoreLinkLabelColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textReadMoreLinkLabelColor\",0,\"{0}\");' />",CommonHelper.HtmlJavaScriptEscape(fColorValue7));
				fStringBuilderDivPresentationDigest.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationReadMoreLinkLabelHoverColor","加亮颜色"));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='GridNormalTextBox' id='textReadMoreLinkLabelHoverColor' name='textReadMoreLinkLabelHoverColor' value='{0}' style='width:60px;text-align:center;' />",CommonHelper.HtmlEscape(fTextReadMoreLinkLabelHoverColor));
				fStringBuilderDivPresentationDigest.AppendFormat("<input type='text' class='ColorPreview' id='ReadMoreLinkLabelHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textReadMoreLinkLabelHoverColor\",0,\"{0}\");' />",CommonHelper.HtmlJavaScriptEscape(fColorValue8));
				fStringBuilderDivPresentationDigest.Append("</div>");

				StringBuilder fStringBuilderTr5Td2=new StringBuilder("");
				// The two radios share the name radioPresentation, with values title and digest,
				// which BuildStoredProcedureParameterValues reads. Clicking one fades its own
				// panel in and the other panel out.
				fStringBuilderTr5Td2.AppendFormat("<input type='radio' id='radioPresentationTitle' name='radioPresentation' value='title' {0} class='radio' onclick='javascript:ObjectFadein(\"divPresentationTitle\",0,\"block\");ObjectFadeout(\"divPresentationDigest\",0,\"block\");' /><b>{1}</b>",fPresentationTitle,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitle","以标题形式显示"));
				fStringBuilderTr5Td2.Append("<span class='Separator'>&nbsp;</span>");
				fStringBuilderTr5Td2.AppendFormat("<input type='radio' id='radioPresentationDigest' name='radioPresentation' value='digest' {0} class='radio' onclick='javascript:ObjectFadein(\"divPresentationDigest\",0,\"block\");ObjectFadeout(\"divPresentationTitle\",0,\"block\");' /><b>{1}</b>",fPresentationDigest,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigest","以摘要形式显示"));
				fStringBuilderTr5Td2.AppendFormat("<br/>{0}{1}",fStringBuilderDivPresentationTitle.ToString(),fStringBuilderDivPresentationDigest.ToString());

				fStringBuilderTr5Td2.Append("\n\n");
				// Runs once while the page loads and sets each panel's display from whichever
				// presentation radio is checked, matching the display values chosen on the server.
				fStringBuilderTr5Td2.Append("<script type='text/javascript'> \n");
				fStringBuilderTr5Td2.Append("<!-- <![CDATA[ \n");
				fStringBuilderTr5Td2.Append("if (document.getElementById(\"radioPresentationTitle\").checked==true) \n");
				fStringBuilderTr5Td2.Append("{ \n");
				fStringBuilderTr5Td2.Append("document.getElementById(\"divPresentationTitle\").style.display=\"block\"; \n");
				fStringBuilderTr5Td2.Append("document.getElementById(\"divPresentationDigest\").style.display=\"none\"; \n");
				fStringBuilderTr5Td2.Append("} \n");
				fStringBuilderTr5Td2.Append("if (document.getElementById(\"radioPresentationDigest\").checked==true) \n");
				fStringBuilderTr5Td2.Append("{ \n");
				fStringBuilderTr5Td2.Append("document.getElementById(\"divPresentationTitle\").style.display=\"none\"; \n");
				fStringBuilderTr5Td2.Append("document.getElementById(\"divPresentationDigest\").style.display=\"block\"; \n");
				fStringBuilderTr5Td2.Append("} \n");
				fStringBuilderTr5Td2.Append("// ]]> --> \n");
				fStringBuilderTr5Td2.Append("</script> \n");
				fStringBuilderTr5Td2.Append("\n");

				fStringBuilder.Append("<tr>\n");
				fPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(fStringBuilderTr5Td2.ToString(),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL")));
				fStringBuilder.Append(fPortalInput.Render());
				fStringBuilder.Append("</tr>\n");
				
				// The URL of the pAdminElementAddCustomizedBulletIcon page backs the upload link
				// beside the third icon option. A null Menu throws here, and the catch below then
				// empties the whole options section.
				string EditBulletIconUrl=this.Menu.GetPageMenu("pAdminElementAddCustomizedBulletIcon").Url;
				fStringBuilder.Append("<tr>\n");
				// Icon radios post i, ib, ie, or an empty value. The empty value means no icon,
				// and it is also what the parser selects when the flag tail has no 'i'.
				fPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("{0}<input type='radio' id='radioIcon' name='radioIcon' value='i' {1} class='radio' style='margin-left:10px;' />{2}<input type='radio' id='radioIcon' name='radioIcon' value='ib' {3} class='radio' style='margin-left:10px;' />{4}<input type='radio' id='radioIcon' name='radioIcon' value='ie' {5} class='radio' style='margin-left:10px;' /><a href='{6}' target='_blank'>{7}</a><input type='radio' id='radioIcon' name='radioIcon' value='' {8} class='radio' style='margin-left:10px;' />{9}",
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Icon","项目图标类型"),fRadioIcon_i,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconDefault","默认自动生成"),fRadioIcon_ib,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconBullet","Bullet"),fRadioIcon_ie,
					CommonHelper.HtmlEscape(EditBulletIconUrl),
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconElement","自己上传"),fRadioIcon,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconNo","不显示图标")),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL")));
				fStringBuilder.Append(fPortalInput.Render());
				fStringBuilder.Append("</tr>\n");
				
				fStringBuilder.Append("<tr>\n");
				// Window radios post wn or wc. The parser checks wn only when the presentation
				// segment says so; otherwise wc stays checked.
				fPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("{0}<input type='radio' id='radioWindow' name='radioWindow' value='wn' {1} class='radio' style='margin-left:10px;' />{2}<input type='radio' id='radioWindow' name='radioWindow' value='wc' {3} class='radio' style='margin-left:10px;' />{4}",
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Window","是否在新窗口打开"),fRadioWindow_wn,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_WindowNew","新窗口"),fRadioWindow_wc,
					CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_WindowCurrent","当前窗口")),
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL")));
				fStringBuilder.Append(fPortalInput.Render());
				fStringBuilder.Append("</tr>\n");

				fStringBuilder.Append("</table>\n\n");

				fReferenceOptionHtml=fStringBuilder.ToString();
			}
			catch
			{
				// Swallowing the error here means Render still completes, just without the options
				// table.
				fReferenceOptionHtml="";
			}

			return fReferenceOptionHtml;
		}

		/// <summary>
		/// Renders the text area named ReferenceCode, filled with mReferenceCode. pTop marks the
		/// copy shown above the tree: that copy skips the leading break and the footer, while the
		/// bottom copy in page mode gets both. Errors yield an empty string.
		/// </summary>
		private string RenderReferenceCode(bool pTop)
		{
			string fReferenceCodeHtml="";
			try
			{
				StringBuilder fStringBuilder=new StringBuilder("");

				if (!pTop)
					fStringBuilder.Append("<br/>");

				PortalComponent.UI.PortalInput.PortalInput fPortalInput=new PortalComponent.UI.PortalInput.PortalInput();

				if (!mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid fPortalRoundCornerGridHeader=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceCode_Header","引用代码"));
					fStringBuilder.Append(fPortalRoundCornerGridHeader.Render());
				}
				else
				{
					fStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='6'");
					fStringBuilder.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>",CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceCode_Header","引用代码"));
					fStringBuilder.Append("</table>\n\n");
				}
				
				fStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");

				fStringBuilder.Append("<tr>\n");
				fPortalInput.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea("ReferenceCode","GridNormalTextBox","100%",5,40,
					new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL"),mReferenceCode));
				fStringBuilder.Append(fPortalInput.Render());
				fStringBuilder.Append("</tr>\n");

				fStringBuilder.Append("</table>\n\n");

				// The descriptive footer appears only once, under the bottom copy in page mode,
				// and never in dialogue mode.
				if (!pTop && !mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid fPortalRoundCornerGridFooter=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceCode_Description","描述"));
					fStringBuilder.Append(fPortalRoundCornerGridFooter.Render());
				}
				
				fReferenceCodeHtml=fStringBuilder.ToString();
			}
			catch
			{
				fReferenceCodeHtml="";
			}

			return fReferenceCodeHtml;
		}

		/// <summary>
		/// Reads the posted option form and, when a knowledge item was chosen, writes a new code
		/// into mReferenceCode in the form [%pItem(TopN|Cols):Presentation:Flags%]. No entries are
		/// added to the returned PortalHashTable here; the useful output is the change to
		/// ReferenceCode. It reads HttpContext.Current, so it must run during a request.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest fRequest=HttpContext.Current.Request;

			PortalHashTable fStoredProcedureParameterValues=new PortalHashTable();

			// These defaults match the ones RenderReferenceOption uses when parsing, so an
			// unposted field and an unparsed code give the same option.
			int radioKnowledgeItemValue=0;
			int textTopNValue=5;
			int textColsValue=1;
			string radioPresentationValue="title";
			int textTitleWordsValue=0;
			int textFreshDaysValue=30;
			string radioDatePositionValue="l";
			string radioTimeIncludedValue="";
			string textReadMoreLinkLabelValue=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文");
			string radioWindowValue="wc";
			int textDigestWordsValue=50;
			string textTitleColorValue="";
			string textTitleHoverColorValue="";
			string textDateColorValue="";
			string textDateHoverColorValue="";
			string textLabelColorValue="";
			string textDigestColorValue="";
			string textReadMoreLinkLabelColorValue="";
			string textReadMoreLinkLabelHoverColorValue="";
			
			// Each numeric field is converted inside its own try, so a value that throws keeps its
			// default without affecting the others. If the item conversion throws, the item stays
			// 0 and no code is written.
			try
			{
				radioKnowledgeItemValue=CommonHelper.ReplaceNullInt(fRequest.Form["radioKnowledgeItem"]);
			}
			catch
			{}
			try
			{
				textTopNValue=CommonHelper.ReplaceNullInt(fRequest.Form["textTopN"],5);
			}
			catch
			{}
			try
			{
				textColsValue=CommonHelper.ReplaceNullInt(fRequest.Form["textCols"],1);
			}
			catch
			{}
			// A blank presentation choice keeps 'title'.
			if (CommonHelper.ReplaceNullString(fRequest.Form["radioPresentation"]).Trim().Length>0)
				radioPresentationValue=CommonHelper.ReplaceNullString(fRequest.Form["radioPresentation"]);
			try
			{
				textTitleWordsValue=CommonHelper.ReplaceNullInt(fRequest.Form["textTitleWords"],0);
			}
			catch
			{}
			try
			{
				textFreshDaysValue=CommonHelper.ReplaceNullInt(fRequest.Form["textFreshDays"],30);
			}
			catch
			{}
			// The date position falls back to l and the time flag to empty, so the date group
			// reads like 'd(30l)' unless time was chosen.
			radioDatePositionValue=CommonHelper.ReplaceNullString(fRequest.Form["radioDatePosition"],"l");
			radioTimeIncludedValue=CommonHelper.ReplaceNullString(fRequest.Form["radioTimeIncluded"],"");
			// Parentheses become square brackets and percent signs are dropped, because the code
			// uses ')' to close the label group and '%]' to end the whole code. For example, 'More
			// (full)' becomes 'More [full]'.
			if (CommonHelper.ReplaceNullString(fRequest.Form["textReadMoreLinkLabel"]).Trim().Length>0)
				textReadMoreLinkLabelValue=CommonHelper.ReplaceNullString(fRequest.Form["textReadMoreLinkLabel"]).Replace("(","[").Replace(")","]").Replace("%","");
			try
			{
				textDigestWordsValue=CommonHelper.ReplaceNullInt(fRequest.Form["textDigestWords"],50);
			}
			catch
			{}

			string textAdhcibeValue="";
			// Checkbox flags apply only to the title form. Several checkboxes named checkAdhcibe
			// post as one comma-joined value such as 'd,a,c', and removing the commas gives
			// ':dac'.
			if (CommonHelper.ReplaceNullString(fRequest.Form["checkAdhcibe"]).Trim().Length>0 && radioPresentationValue.Trim().ToLower()==("title"))
				textAdhcibeValue=string.Format(":{0}",CommonHelper.ReplaceNullString(fRequest.Form["checkAdhcibe"]).Replace(",",""));
			// The icon value is appended after any flags, or starts the flag group itself. Flags
			// 'dac' plus icon 'ib' give ':dacib', and the icon alone gives ':ib'.
			if (CommonHelper.ReplaceNullString(fRequest.Form["radioIcon"]).Trim().Length>0)
				if (textAdhcibeValue.Trim().Length>0)
					textAdhcibeValue=string.Format("{0}{1}",textAdhcibeValue,CommonHelper.ReplaceNullString(fRequest.Form["radioIcon"]));
				else
					textAdhcibeValue=string.Format(":{0}",CommonHelper.ReplaceNullString(fRequest.Form["radioIcon"]));
			radioWindowValue=CommonHelper.ReplaceNullString(fRequest.Form["radioWindow"],"wc");
			// Each colour passes through ColorValidation before it goes into the code. The format
			// below keeps every comma, so slot positions line up for the parser even when colours
			// are blank.
			textTitleColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textTitleColor"]));
			textTitleHoverColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textTitleHoverColor"]));
			textDateColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textDateColor"]));
			textDateHoverColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textDateHoverColor"]));
			textLabelColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textLabelColor"]));
			textDigestColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textDigestColor"]));
			textReadMoreLinkLabelColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textReadMoreLinkLabelColor"]));
			textReadMoreLinkLabelHoverColorValue=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(fRequest.Form["textReadMoreLinkLabelHoverColor"]));

			// Title form example: 20 words, window wc, and validated colours T, TH, D, DH, L give
			// 'title(20)(wc)(cT,TH,D,DH,L)'.
			if (radioPresentationValue.Trim().ToLower()==("title".Trim().ToLower()))
			{
				radioPresentationValue=string.Format("{0}({1})({2})(c{3},{4},{5},{6},{7})",
					radioPresentationValue,
					textTitleWordsValue.ToString(),
					radioWindowValue,
					textTitleColorValue,
					textTitleHoverColorValue,
					textDateColorValue,
					textDateHoverColorValue,
					textLabelColorValue);
			}
			// When the title branch ran, this check sees the already expanded value, so at most
			// one branch changes it. Digest example: label More, 80 words, window wn, and colours
			// X, Y, Z give 'digest(More)(80)(wn)(cX,Y,Z)'.
			if (radioPresentationValue.Trim().ToLower()==("digest".Trim().ToLower()))
			{
				radioPresentationValue=string.Format("{0}({1})({2})({3})(c{4},{5},{6})",
					radioPresentationValue,
					textReadMoreLinkLabelValue,
					textDigestWordsValue.ToString(),
					radioWindowValue,
					textDigestColorValue,
					textReadMoreLinkLabelColorValue,
					textReadMoreLinkLabelHoverColorValue);
			}

			// The single letter d is expanded into its parameter group: 30 days, position l and
			// time t turn ':dai' into ':d(30lt)ai'. Replace acts on the letter, and none of the
			// other flag letters or icon values contains a d.
			if (textAdhcibeValue.Trim().ToLower().IndexOf('d')!=-1)
			{
				string dValue=string.Format("d({0}{1}{2})",textFreshDaysValue.ToString(),radioDatePositionValue,radioTimeIncludedValue);
				textAdhcibeValue=textAdhcibeValue.Replace("d",dValue);
			}

			// Without a positive item, the previous ReferenceCode is left unchanged. An example
			// result is '[%p12(5|2):title(20)(wc)(cT,TH,D,DH,L):d(30lt)ai%]', which
			// RenderReferenceOption parses back into the same options.
			if (radioKnowledgeItemValue>0)
				mReferenceCode=string.Format("[%p{0}({1}|{2}):{3}{4}%]",
				radioKnowledgeItemValue,
				textTopNValue,
				textColsValue,
				radioPresentationValue,
				textAdhcibeValue);

			return fStoredProcedureParameterValues;
		}

		public void DataBind()
		{}
	}
}
