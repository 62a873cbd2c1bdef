/*
 * Builds the admin HTML for composing a community reference token such as
 * "[%f12(5|2):title(20)(wn)(c#f00,,,,):d(30rt)acib%]", and turns a posted form back into that
 * token. Render puts the page together from three private builders: a jQuery file tree for
 * choosing an item, an options panel whose controls are preset by parsing the current
 * ReferenceCode with regular expressions, and a textarea that shows the code.
 * BuildStoredProcedureParameterValues reads the current request under the same field names and
 * writes a new ReferenceCode. The form names emitted in RenderReferenceOption and the token
 * grammar parsed there must therefore stay in step with it. Dialogue switches between a
 * rounded-grid page layout and a plain-table layout wrapped in a posting form.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;

namespace PortalComponent.UI.Admin.Community
{
	public class CommunityReferenceUI : PortalComponentBase
	{
		public string ClientImagesLogicalPath
		{
			get
			{
				return this.mClientImagesLogicalPath;
			}
			set
			{
				this.mClientImagesLogicalPath=value;
			}
		}

		public bool Dialogue
		{
			get
			{
				return this.mDialogue;
			}
			set
			{
				this.mDialogue=value;
			}
		}

		public string ReferenceCode
		{
			get
			{
				return this.mReferenceCode;
			}
			set
			{
				this.mReferenceCode=value;
			}
		}

		/// <summary>
		/// Must be assigned before Render. RenderReferenceOption reads a page-menu URL from it, and
		/// if it is null that read throws inside a try block, so the whole options section renders
		/// as an empty string.
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu=null;

		private string mClientImagesLogicalPath="";

		/// <summary>
		/// Chooses the layout in every render method. False gives rounded-corner grid headers and
		/// footers, with the code textarea at the bottom. True gives plain title tables, a posting
		/// form and a submit button in place of the bottom textarea.
		/// </summary>
		private bool mDialogue=false;

		/// <summary>
		/// Holds the token that the render methods parse and BuildStoredProcedureParameterValues
		/// rebuilds. It starts empty and must not be set to null, because Render calls Trim on it
		/// and the regex calls in RenderCommunityTree and RenderReferenceOption take it as input.
		/// </summary>
		private string mReferenceCode="";

		public CommunityReferenceUI()
		{
		}

		/// <summary>
		/// Sets the shared fields; BaseUrl and ThisContextPage feed every URL and script path built
		/// below.
		/// </summary>
		public CommunityReferenceUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
		{
			this.UserName=pUserName;
			this.BaseUrl=pBaseUrl;
			this.ThisContextPage=pThisContextPage;
			this.mClientImagesLogicalPath=pClientImagesLogicalPath;
		}

		/// <summary>
		/// Chains to the four-argument constructor for the shared fields, then sets the dialogue
		/// flag, which otherwise stays false.
		/// </summary>
		public CommunityReferenceUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDialogue):this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath)
		{
			this.mDialogue=pDialogue;
		}

		/// <summary>
		/// Joins the sections in a fixed order: bookmark anchor, optional code at the top, optional
		/// form opening, tree, options, and then either the bottom code textarea or the submit
		/// button and form close. Each section comes back as a string, so the tree and options
		/// fields sit inside the form only in dialogue mode.
		/// </summary>
		public string Render()
		{
			StringBuilder lSB=new StringBuilder("");

			lSB.Append("<a name='UiBookmark' id='UiBookmark'></a>\n");

			// When a code already exists it is shown above the tree as well. Outside dialogue mode
			// this means a textarea named ReferenceCode appears twice, once here and once at the
			// bottom.
			if (this.mReferenceCode.Trim().Length>0)
			{
				lSB.Append(this.RenderReferenceCode(true));
				lSB.Append("<br/>\n");
			}

			if (this.mDialogue==true)
			{
				// The form posts back to the current context page with the page mode set to
				// Generate and ReferenceCategory set to the Community enum name, and
				// BuildStoredProcedureParameterValues reads that post.
				string lAction=string.Format("{0}&ReferenceCategory={1}", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Generate), ReferenceCategoryEnum.Community);
				// Submission goes ahead only when RadioValidate, from CommonJavaScript.js loaded
				// just below, returns true for the radioCommunityItem group.
				string lOnSubmit="javascript:return RadioValidate(\"radioCommunityItem\");";

				// BaseUrl is used as a bare prefix, so it has to end with a slash for
				// "JavaScript/..." to resolve; the same holds for every script and stylesheet path
				// in this class.
				lSB.AppendFormat("<script type='text/javascript' src='{0}JavaScript/CommonJavaScript.js'></script> \n", this.BaseUrl);
				// Only the action is HTML-escaped. lOnSubmit is a fixed literal whose double
				// quotes do not end the single-quoted attribute.
				lSB.AppendFormat("<form name='formCommunityReferenceGenerate' id='formCommunityReferenceGenerate' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(lAction), lOnSubmit);
			}

			lSB.Append(this.RenderCommunityTree());
			lSB.Append(this.RenderReferenceOption());

			if (this.mDialogue==false)
			{
				lSB.Append(this.RenderReferenceCode(false));
			}
			else
			{
				// The caption comes from resources with a default text and is HTML-escaped because
				// it is placed in both the value and the title attributes.
				lSB.AppendFormat("<input type='submit' name='submitCommunityReferenceGenerate' id='submitCommunityReferenceGenerate' value='{0}' title='{0}' style='margin-top:12px;width:150px;height:25px;'> \n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ReferenceCommunity_ASPX_UserInterFace_ButtonGenerateCaption", "生成引用代码")));
				lSB.Append("</form> \n");
			}

			return lSB.ToString();
		}

		/// <summary>
		/// Emits a titled box holding an empty div that the jQuery file tree plugin fills from
		/// RetrieveCommunityTree.aspx, plus the script that starts the plugin. It passes the forum
		/// ID found in ReferenceCode and, from the CurrentTreeNode cookie, the path of nodes to
		/// open. Unlike the other two builders, an exception here is passed on to the caller.
		/// </summary>
		private string RenderCommunityTree()
		{
			string oResult="";
			try
			{
				StringBuilder lSB=new StringBuilder("");

				// The active menu name is derived from ThisContextPage and attached to the tree
				// URL below.
				string lActivePageMenuName=CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);

				lSB.Append("\n\n");
				PortalRoundCornerGrid lPortalRoundCornerGrid;
				if (this.mDialogue==false)
				{
					// Outside dialogue mode the section gets a rounded-corner grid header and,
					// further down, a matching footer; in dialogue mode it gets only a plain
					// GridTitle table row and no footer.
					lPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderCommunityTree_Title", "社区引用"));
					lSB.Append(lPortalRoundCornerGrid.Render());
				}
				else
				{
					lSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
					lSB.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>", CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderCommunityTree_Title", "社区引用"));
					lSB.Append("</table>\n\n");
				}

				lSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
				lSB.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");

				lSB.Append("<a name='aSelectRadioItem'></a>\n");
				// The message box starts hidden, and its border colour comes from the
				// GridNormalHoverFontColor option.
				lSB.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n", CommonHelper.GetOption("GridNormalHoverFontColor"));
				lSB.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n", CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderCommunityTree_SelectItem", "请选择一个引用项目"));
				lSB.Append("</div>\n\n");
				
				// The id jQueryFileTree is what the startup script selects, so renaming one
				// without the other leaves the tree empty.
				lSB.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");
				lSB.Append("</td></tr>\n");
				lSB.Append("</table>\n\n");

				if (this.mDialogue==false)
				{
					lPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderCommunityTree_Description", "社区引用描述"));
					lSB.Append(lPortalRoundCornerGrid.Render());
				}

				// hiddenReturnValue is emitted with an empty value and is not filled in this
				// class.
				lSB.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

				// Takes the forum ID from the start of the token: the digits after "[%f", matched
				// only when "(N|N):" follows them. For "[%f12(5|2):title(0)(wc)(c,,,,)%]" this
				// gives "12"; with no code the match is empty and the ID stays 0.
				string lForumIDString=Regex.Match(this.mReferenceCode, @"(?<=\[\%f)\d+(?=\(\d+\|\d+\)\:)", RegexOptions.IgnoreCase).Value;
				int lForumID=0;
				if (lForumIDString!=null && lForumIDString.Trim().Length>0)
				{
					lForumID=CommonHelper.ReplaceNullInt(lForumIDString, 0);
				}

				string lUrl=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Community/RetrieveCommunityTree.aspx", this.BaseUrl), lActivePageMenuName);
				// The query passes EditTool=false, asks for forum-level radio options and sends
				// the parsed ID as SelectedRadioID, which is 0 when there is none.
				lUrl=string.Format("{0}&EditTool=false&CommunityTreeRadioOption={1}&SelectedRadioID={2}", lUrl, CommunityTreeRadioOptionEnum.Forum, lForumID.ToString());

				string lStringCookieTreeNode="";
				try
				{
					// When the cookie is missing, the Cookies indexer returns null and the .Value
					// access throws. The empty catch leaves the string empty, and the steps below
					// treat that as the root.
					lStringCookieTreeNode=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
				}
				catch{}
				// These defaults apply before the cookie is parsed, so an absent or unrecognised
				// cookie opens only the root node.
				CommunityDirectoryEnum lCommunityDirectoryEnum=CommunityDirectoryEnum.Community;
				int lCommunityDirectoryID=0;
				try
				{
					// Takes the first "Community" or "Forum" in the cookie text, ignoring case. An
					// empty match makes Enum.Parse throw, and the catch falls back to Community.
					string lTreeNode=Regex.Match(lStringCookieTreeNode, @"Community|Forum", RegexOptions.IgnoreCase).Value;
					lCommunityDirectoryEnum=(CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), lTreeNode, true);
				}
				catch
				{
					lCommunityDirectoryEnum=CommunityDirectoryEnum.Community;
				}
				// Reads the digits right after the first "Community:" or "Forum:". For the cookie
				// text "Forum:7/" this gives 7; with no match, ReplaceNullInt receives 0 as its
				// fallback.
				lCommunityDirectoryID=CommonHelper.ReplaceNullInt(Regex.Match(lStringCookieTreeNode, @"(?<=(?:Community|Forum)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value, 0);
				// Builds a JavaScript array literal of node paths from the root down: Community
				// gives ['Community:0/'], and Forum with ID 7 gives ['Community:0/','Forum:7/'].
				// The first assignment already covers the Community case, which the if branch
				// repeats.
				string lTreeNodesOnTheWay=string.Format("['{0}:0/']", CommunityDirectoryEnum.Community.ToString());
				if ((int)lCommunityDirectoryEnum==(int)CommunityDirectoryEnum.Community)
				{
					lTreeNodesOnTheWay=string.Format("['{0}:0/']", CommunityDirectoryEnum.Community.ToString());
				}
				else
				{
					lTreeNodesOnTheWay=string.Format("['{0}:0/','{1}:{2}/']", CommunityDirectoryEnum.Community.ToString(), CommunityDirectoryEnum.Forum.ToString(), lCommunityDirectoryID);
				}

				lSB.Append("\n\n");
				lSB.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", this.BaseUrl);
				lSB.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n", this.BaseUrl);
				lSB.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n", this.BaseUrl);

				lSB.Append("\n\n");
				lSB.Append("<script type='text/javascript'> \n");
				lSB.Append("<!-- <![CDATA[ \n");
				// The array is set on window before the document-ready handler runs, so it already
				// exists when the tree is created.
				lSB.AppendFormat("window.TreeNodesOnTheWay={0}; \n", lTreeNodesOnTheWay);
				lSB.Append("$(document).ready( function() { \n");
				lSB.Append("$('#jQueryFileTree').fileTree({ \n");
				// The root path uses the same "Name:ID/" form as the paths above. With multiFolder
				// false, only one branch stays open at a time. The selection callback is empty.
				lSB.AppendFormat("root: '{0}:0/', \n", CommunityDirectoryEnum.Community.ToString());
				lSB.AppendFormat("script: '{0}', \n", lUrl);
				lSB.Append("expandSpeed: 10, \n");
				lSB.Append("collapseSpeed: 10, \n");
				lSB.Append("multiFolder: false \n");
				lSB.Append("}, function(file) { \n");
				lSB.Append("}); \n");
				lSB.Append("}); \n");
				lSB.Append("// ]]> --> \n");
				lSB.Append("</script> \n\n");

				oResult=lSB.ToString();

			}
			catch(Exception Exp)
			{
				oResult="";
				throw(Exp);
			}
			return oResult;
		}

		/// <summary>
		/// Parses ReferenceCode to preset every option control, then emits them as table rows: item
		/// count and columns, a title/digest switch with two option panels, icon type and target
		/// window. Anything the code does not state keeps the defaults below. Any exception is
		/// swallowed and the whole section becomes an empty string.
		/// </summary>
		private string RenderReferenceOption()
		{
			string oResult="";
			try
			{
				StringBuilder lSB=new StringBuilder("");

				lSB.Append("\n\n");
				lSB.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryColorPicker/colorpicker.js'></script> \n", this.BaseUrl);
				lSB.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryColorPicker/colorpicker.css' media='screen' /> \n", this.BaseUrl);

				lSB.Append("<br/>");

				PortalComponent.UI.PortalInput.PortalInput lPortalInput=new PortalComponent.UI.PortalInput.PortalInput();
				PortalRoundCornerGrid lPortalRoundCornerGrid;
				if (this.mDialogue==false)
				{
					lPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_Header", "社区引用选项"));
					lSB.Append(lPortalRoundCornerGrid.Render());
				}
				else
				{
					lSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
					lSB.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>", CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_Header", "社区引用选项"));
					lSB.Append("</table>\n\n");
				}

				// These defaults apply when ReferenceCode is empty or lacks a part: 5 items in 1
				// column, title presentation with 0 title words, 30 fresh days, date before and
				// without time, 50 digest words, no icon and the current window. The "checked"
				// strings are written straight into the input tags.
				int lTopN=5;
				int lCols=1;
				string lIsTitle="checked";
				string lIsDigest="";
				string lIsChecked="";
				string lIsAuthorChecked="";
				string lIsHitsChecked="";
				string lIsCommentsChecked="";
				string lTitleWords="0";
				string lFreshDays="30";
				string lDateBefore="checked";
				string lDateAfter="";
				string lDateTimePartYes="";
				string lDateTimePartNo="checked";
				string lReadMoreLinkLabel=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent", "阅读全文");
				string lDigestWords="50";
				string lIconDefault="";
				string lIconBullet="";
				string lIconElement="";
				string lIconNo="checked";
				string lWindowNew="";
				string lWindowCurrent="checked";
				string lTitleColor="";
				string lTitleHoverColor="";
				string lDateColor="";
				string lDateHoverColor="";
				string lLabelColor="";
				string lDigestColor="";
				string lReadMoreLinkLabelColor="";
				string lReadMoreLinkLabelHoverColor="";
				// Each colour control has a preview swatch, which stays grey until a non-blank
				// validated colour is parsed.
				string lTitleColorPreview="#808080";
				string lTitleHoverColorPreview="#808080";
				string lDateColorPreview="#808080";
				string lDateHoverColorPreview="#808080";
				string lLabelColorPreview="#808080";
				string lDigestColorPreview="#808080";
				string lReadMoreLinkLabelColorPreview="#808080";
				string lReadMoreLinkLabelHoverColorPreview="#808080";

				// From "[%f12(5|2):..." the first match gives 5 and the second gives "|2", whose
				// bar is stripped to leave 2. ReplaceNullInt receives 5 and 1 as its fallbacks.
				lTopN=CommonHelper.ReplaceNullInt(Regex.Match(this.mReferenceCode, @"(?<=\[\%f\d+\()\d+(?=\|\d+\)\:)", RegexOptions.IgnoreCase).Value, 5);
				lCols=CommonHelper.ReplaceNullInt(Regex.Match(this.mReferenceCode, @"(?<=\[\%f\d+\(\d+)\|\d+(?=\)\:)", RegexOptions.IgnoreCase).Value.Replace("|","").Trim(), 1);

				// Finds the first presentation segment, in either the form title(words)(window)(c
				// colours) or digest(label)(words)(window)(c colours). The colour group needs at
				// least one character after "c". "(c,,,,)", as BuildStoredProcedureParameterValues
				// writes it when no colour is chosen, supplies that character.
				string lRegex=Regex.Match(this.mReferenceCode, @"title\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)|digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)", RegexOptions.IgnoreCase).Value;
				string lColor="";
				// If neither form matches, every presentation field keeps its default.
				if (Regex.IsMatch(lRegex, @"title\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)", RegexOptions.IgnoreCase)==true)
				{
					lIsTitle="checked";
					lIsDigest="";
					// For "title(20)(wn)(c#f00,#0f0,,,)" this gives "20", and a blank result is
					// reset to "0".
					lTitleWords=CommonHelper.ReplaceNullString(Regex.Match(lRegex, @"(?<=title\()\d+(?=\))", RegexOptions.IgnoreCase).Value, "0");
					if (lTitleWords.Trim().Length==0)
					{
						lTitleWords="0";
					}

					// The segment already matched wc or wn, so exactly one of these two branches
					// runs.
					if (Regex.IsMatch(lRegex, @"title\(\d+\)\(wn\)", RegexOptions.IgnoreCase)==true)
					{
						lWindowNew="checked";
						lWindowCurrent="";
					}
					else if (Regex.IsMatch(lRegex, @"title\(\d+\)\(wc\)", RegexOptions.IgnoreCase)==true)
					{
						lWindowNew="";
						lWindowCurrent="checked";
					}

					// Gets the colour list after "(c", trimmed and lower-cased, which is
					// "#f00,#0f0,,," in the example. Its comma positions map in order to title,
					// title hover, date, date hover and label colour, and a shorter list leaves
					// the later colours empty.
					lColor=CommonHelper.ReplaceNullString(Regex.Match(lRegex, @"(?<=title\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))", RegexOptions.IgnoreCase).Value).Trim().ToLower();
					if (lColor.Length>0)
					{
						string[] lColors=lColor.Split(',');
						if (lColors.Length>=1)
						{
							// Each colour is stored as ColorValidation returns it, and it replaces
							// the grey preview only when that result is non-blank.
							lTitleColor=CommonHelper.ColorValidation(lColors[0]);
							if (lTitleColor.Trim().Length>0)
							{
								lTitleColorPreview=lTitleColor;
							}
						}

						if (lColors.Length>=2)
						{
							lTitleHoverColor=CommonHelper.ColorValidation(lColors[1]);
							if (lTitleHoverColor.Trim().Length>0)
							{
								lTitleHoverColorPreview=lTitleHoverColor;
							}
						}

						if (lColors.Length>=3)
						{
							lDateColor=CommonHelper.ColorValidation(lColors[2]);
							if (lDateColor.Trim().Length>0)
							{
								lDateColorPreview=lDateColor;
							}
						}

						if (lColors.Length>=4)
						{
							lDateHoverColor=CommonHelper.ColorValidation(lColors[3]);
							if (lDateHoverColor.Trim().Length>0)
							{
								lDateHoverColorPreview=lDateHoverColor;
							}
						}

						if (lColors.Length>=5)
						{
							lLabelColor=CommonHelper.ColorValidation(lColors[4]);
							if (lLabelColor.Trim().Length>0)
							{
								lLabelColorPreview=lLabelColor;
							}
						}
					}
				}
				else if (Regex.IsMatch(lRegex, @"digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)", RegexOptions.IgnoreCase)==true)
				{
					lIsTitle="";
					lIsDigest="checked";
					// The label may be empty because the pattern allows zero characters; both an
					// empty match and a blank result fall back to the resource text.
					lReadMoreLinkLabel=CommonHelper.ReplaceNullString(Regex.Match(lRegex, @"(?<=digest\()[^\)]*(?=\))", RegexOptions.IgnoreCase).Value, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent", "阅读全文"));
					if (lReadMoreLinkLabel.Trim().Length==0)
					{
						lReadMoreLinkLabel=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent", "阅读全文");
					}

					// For "digest(More)(80)(wn)(c#333,,)" this gives 80, and "50" is restored if
					// the result is blank.
					lDigestWords=CommonHelper.ReplaceNullString(Regex.Match(lRegex, @"(?<=digest\([^\)]*\)\()\d+(?=\))", RegexOptions.IgnoreCase).Value, "50");
					if (lDigestWords.Trim().Length==0)
					{
						lDigestWords="50";
					}

					if (Regex.IsMatch(lRegex, @"digest\([^\)]*\)\(\d+\)\(wn\)", RegexOptions.IgnoreCase)==true)
					{
						lWindowNew="checked";
						lWindowCurrent="";
					}
					else if (Regex.IsMatch(lRegex, @"digest\([^\)]*\)\(\d+\)\(wc\)", RegexOptions.IgnoreCase)==true)
					{
						lWindowNew="";
						lWindowCurrent="checked";
					}

					// There are three comma positions here: digest text, read-more link and
					// read-more link hover. Each is validated the same way as the title colours.
					lColor=CommonHelper.ReplaceNullString(Regex.Match(lRegex, @"(?<=digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))", RegexOptions.IgnoreCase).Value).Trim().ToLower();
					if (lColor.Length>0)
					{
						string[] lColors=lColor.Split(',');
						if (lColors.Length>=1)
						{
							lDigestColor=CommonHelper.ColorValidation(lColors[0]);
							if (lDigestColor.Trim().Length>0)
							{
								lDigestColorPreview=lDigestColor;
							}
						}

						if (lColors.Length>=2)
						{
							lReadMoreLinkLabelColor=CommonHelper.ColorValidation(lColors[1]);
							if (lReadMoreLinkLabelColor.Trim().Length>0)
							{
								lReadMoreLinkLabelColorPreview=lReadMoreLinkLabelColor;
							}
						}

						if (lColors.Length>=3)
						{
							lReadMoreLinkLabelHoverColor=CommonHelper.ColorValidation(lColors[2]);
							if (lReadMoreLinkLabelHoverColor.Trim().Length>0)
							{
								lReadMoreLinkLabelHoverColorPreview=lReadMoreLinkLabelHoverColor;
							}
						}
					}
				}

				// Takes the flag block after the second colon, up to "%]". For
				// "[%f12(5|2):title(0)(wc)(c,,,,):d(30rt)acib%]" it is "d(30rt)acib". A token with
				// only one colon gives an empty string, so every flag below stays off.
				string lIsPrefixical=CommonHelper.ReplaceNullString(Regex.Match(this.mReferenceCode, @"(?<=\[\%[^\:]+\:[^\:]+\:)[^\%]+(?=\%\])", RegexOptions.IgnoreCase).Value, "");
				// The letters a, d, h and c, found anywhere in the block, tick the author, date,
				// hits and comments checkboxes.
				if (lIsPrefixical.Trim().ToLower().IndexOf('a')!=-1)
				{
					lIsAuthorChecked="checked";
				}
				if (lIsPrefixical.Trim().ToLower().IndexOf('d')!=-1)
				{
					lIsChecked="checked";
				}
				if (lIsPrefixical.Trim().ToLower().IndexOf('h')!=-1)
				{
					lIsHitsChecked="checked";
				}
				if (lIsPrefixical.Trim().ToLower().IndexOf('c')!=-1)
				{
					lIsCommentsChecked="checked";
				}

				// "ib" and "ie" are tested before the bare "i" because both contain it;
				// "d(30rt)acib" selects the bullet icon.
				if (lIsPrefixical.Trim().ToLower().IndexOf("ib")!=-1)
				{
					lIconDefault="";
					lIconBullet="checked";
					lIconElement="";
					lIconNo="";
				}
				else if (lIsPrefixical.Trim().ToLower().IndexOf("ie")!=-1)
				{
					lIconDefault="";
					lIconBullet="";
					lIconElement="checked";
					lIconNo="";
				}
				else if (lIsPrefixical.Trim().ToLower().IndexOf("i")!=-1)
				{
					lIconDefault="checked";
					lIconBullet="";
					lIconElement="";
					lIconNo="";
				}
				else
				{
					lIconDefault="";
					lIconBullet="";
					lIconElement="";
					lIconNo="checked";
				}

				// Gets the number after "d(" when at least one non-digit follows it before ")": 30
				// in "d(30rt)". A bare "d(30)" does not match and keeps "30".
				lFreshDays=CommonHelper.ReplaceNullString(Regex.Match(lIsPrefixical, @"(?<=d\()\d+(?=[^\d]+\))", RegexOptions.IgnoreCase).Value, "30");
				if (lFreshDays.Trim().Length==0)
				{
					lFreshDays="30";
				}

				// l means before and r means after; "d(30rt)" sets the date after, and with
				// neither letter the defaults stay.
				if (Regex.IsMatch(lIsPrefixical, @"d\(\d+l[t]*\)", RegexOptions.IgnoreCase)==true)
				{
					lDateBefore="checked";
					lDateAfter="";
				}
				else if (Regex.IsMatch(lIsPrefixical, @"d\(\d+r[t]*\)", RegexOptions.IgnoreCase)==true)
				{
					lDateBefore="";
					lDateAfter="checked";
				}

				// A t directly after l or r turns the time part on, so "d(30rt)" shows the time
				// and "d(30r)" hides it.
				if (Regex.IsMatch(lIsPrefixical, @"d\(\d+[lr]t\)", RegexOptions.IgnoreCase)==true)
				{
					lDateTimePartYes="checked";
					lDateTimePartNo="";
				}
				else
				{
					lDateTimePartYes="";
					lDateTimePartNo="checked";
				}


				lSB.AppendFormat("<table {0} style='line-height:23px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'");
				lSB.Append("<tr>\n");

				// The count and column inputs are named textTopN and textCols, and
				// BuildStoredProcedureParameterValues reads them back under those names.
				lPortalInput.AddLiteral(new PortalLiteral(string.Format("{0}&nbsp;<input type='text' class='GridNormalTextBox' id='textTopN' name='textTopN' value='{2}' style='width:20px;text-align:center;' />&nbsp;{1},&nbsp;{3}&nbsp;<input type='text' class='GridNormalTextBox' id='textCols' name='textCols' value='{5}' style='width:20px;text-align:center;' />&nbsp;{4}", CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_TopN1", "输出最新的"), CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_TopN2", "条主题"), lTopN, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Cols1", "分"), CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Cols2", "列显示"), lCols), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));

				lSB.Append(lPortalInput.Render());
				lSB.Append("</tr>\n");

				// Only the panel for the parsed presentation is shown at first. The other panel is
				// still in the page, so the radio buttons can fade it in.
				string lTitleOptionDIV="block";
				string lDigestOptionDIV="block";
				if (lIsTitle.Trim().ToLower()=="checked")
				{
					lTitleOptionDIV="block";
					lDigestOptionDIV="none";
				}
				else			
				{
					lTitleOptionDIV="none";
					lDigestOptionDIV="block";
				}

				StringBuilder lTitleOptionSB=new StringBuilder("");
				lTitleOptionSB.AppendFormat("<div id='divPresentationTitle' style='margin-top:15px;margin-bottom:10px;display:{0};'>", lTitleOptionDIV);
				// All four checkboxes share the name checkAdhcibe, with the values d, a, h and c.
				// Their checked values are posted under that one name and read back as a
				// comma-joined list, and BuildStoredProcedureParameterValues strips the commas.
				lTitleOptionSB.AppendFormat("<input type='checkbox' id='checkAdhcibe_d' name='checkAdhcibe' value='d' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>", lIsChecked, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_ShowPostTime", "显示发布时间"));
				lTitleOptionSB.AppendFormat("<span style='margin-left:36px;'>{0}</span>&nbsp;<input class='GridNormalTextBox' type='text' id='textFreshDays' name='textFreshDays' value='{1}' style='width:25px;text-align:center;' /><br/>", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationFreshDays", "陈化天数"), lFreshDays);
				// The position radios post l or r, and the time radios post t or an empty string;
				// these letters go after the fresh-day count inside "d(...)".
				lTitleOptionSB.AppendFormat("<span style='margin-left:36px;'>{0}</span><input type='radio' id='radioDatePosition' name='radioDatePosition' value='l' {1} class='radio' style='margin-left:10px;'>{2}<input type='radio' id='radioDatePosition' name='radioDatePosition' value='r' {3} class='radio' style='margin-left:10px;'>{4}<br/>", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePosition", "位置"), lDateBefore, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePositionBefore", "前置"), lDateAfter, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDatePositionAfter", "日期后置"));
				lTitleOptionSB.AppendFormat("<span style='margin-left:36px;'>{0}</span><input type='radio' id='radioTimeIncluded' name='radioTimeIncluded' value='t' {1} class='radio' style='margin-left:10px;'>{2}<input type='radio' id='radioTimeIncluded' name='radioTimeIncluded' value='' {3} class='radio' style='margin-left:10px;'>{4}<br/>", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncluded", "时间部分:"), lDateTimePartYes, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncludedYes", "显示"), lDateTimePartNo, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTimeIncludedNo", "不显示"));

				lTitleOptionSB.AppendFormat("<input type='checkbox' id='checkAdhcibe_a' name='checkAdhcibe' value='a' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>", lIsAuthorChecked, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_ShowTopicUser", "显示发布者"));
				lTitleOptionSB.AppendFormat("<input type='checkbox' id='checkAdhcibe_h' name='checkAdhcibe' value='h' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/>", lIsHitsChecked, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_ShowHitCount", "显示阅读次数"));
				lTitleOptionSB.AppendFormat("<input type='checkbox' id='checkAdhcibe_c' name='checkAdhcibe' value='c' {0} style='position:relative;top:2px;margin-left:20px;' />{1}<br/><br/>", lIsCommentsChecked, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceOption_ShowFollowUps", "显示跟贴数"));
				lTitleOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;<input type='text' class='GridNormalTextBox' id='textTitleWords' name='textTitleWords' value='{1}' style='width:20px;text-align:center;' />&nbsp;(&nbsp;{2}&nbsp;)<br/><br/>", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleWords", "截取字数"), lTitleWords, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleWordsDescription", "要保留原始标题请输入 0"));

				lTitleOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleColor", "标题链接颜色"));
				lTitleOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textTitleColor' name='textTitleColor' value='{0}' style='width:60px;text-align:center;' />", lTitleColor);
				// The swatch passes its own id, the linked text box id and the escaped preview
				// colour to PickColor, which comes from the colour picker script loaded above.
				lTitleOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='TitleColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textTitleColor\",0,\"{0}\");' />", CommonHelper.HtmlJavaScriptEscape(lTitleColorPreview));
				lTitleOptionSB.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitleHoverColor", "加亮颜色"));
				lTitleOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textTitleHoverColor' name='textTitleHoverColor' value='{0}' style='width:60px;text-align:center;' />", lTitleHoverColor);
				lTitleOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='TitleHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textTitleHoverColor\",0,\"{0}\");' /><br/>", CommonHelper.HtmlJavaScriptEscape(lTitleHoverColorPreview));

				lTitleOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDateColor", "时间文字颜色"));
				lTitleOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDateColor' name='textDateColor' value='{0}' style='width:60px;text-align:center;' />", lDateColor);
				lTitleOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='DateColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDateColor\",0,\"{0}\");' />", CommonHelper.HtmlJavaScriptEscape(lDateColorPreview));
				lTitleOptionSB.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDateHoverColor", "加亮颜色"));
				lTitleOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDateHoverColor' name='textDateHoverColor' value='{0}' style='width:60px;text-align:center;' />", lDateHoverColor);
				lTitleOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='DateHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDateHoverColor\",0,\"{0}\");' /><br/>", CommonHelper.HtmlJavaScriptEscape(lDateHoverColorPreview));

				lTitleOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationLabelColor", "标签文字颜色"));
				lTitleOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textLabelColor' name='textLabelColor' value='{0}' style='width:60px;text-align:center;' />", lLabelColor);
				lTitleOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='LabelColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textLabelColor\",0,\"{0}\");' />", CommonHelper.HtmlJavaScriptEscape(lLabelColorPreview));

				lTitleOptionSB.Append("</div>");


				StringBuilder lDigestOptionSB=new StringBuilder("");
				lDigestOptionSB.AppendFormat("<div id='divPresentationDigest' style='margin-top:15px;margin-bottom:15px;display:{0};'>", lDigestOptionDIV);

				lDigestOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestReadMoreLabel", "阅读全文... 链接标签文字"));
				// The label is HTML-escaped here because, unlike the colours and numbers, it is
				// free text taken from the code.
				lDigestOptionSB.AppendFormat("<input class='GridNormalTextBox' type='text' id='textReadMoreLinkLabel' name='textReadMoreLinkLabel' value='{0}' style='width:100px;text-align:center;' />&nbsp;(&nbsp;{1}&nbsp;)<br/>", CommonHelper.HtmlEscape(lReadMoreLinkLabel), CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestReadMoreDescription", "使用 \\n 表示断行"));
				lDigestOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;<input class='GridNormalTextBox' type='text' id='textDigestWords' name='textDigestWords' value='{1}' style='width:25px;text-align:center;' /><br/><br/>", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestWords", "自动摘要字数"), lDigestWords);

				lDigestOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigestColor", "摘要内容文字颜色"));
				lDigestOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textDigestColor' name='textDigestColor' value='{0}' style='width:60px;text-align:center;' />", lDigestColor);
				lDigestOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='DigestColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textDigestColor\",0,\"{0}\");' /><br/>", CommonHelper.HtmlJavaScriptEscape(lDigestColorPreview));

				lDigestOptionSB.AppendFormat("<span style='margin-left:20px;'>{0}</span>&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationReadMoreLinkLabelColor", "阅读全文链接颜色"));
				lDigestOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textReadMoreLinkLabelColor' name='textReadMoreLinkLabelColor' value='{0}' style='width:60px;text-align:center;' />", lReadMoreLinkLabelColor);
				lDigestOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='ReadMoreLinkLabelColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textReadMoreLinkLabelColor\",0,\"{0}\");' />", CommonHelper.HtmlJavaScriptEscape(lReadMoreLinkLabelColorPreview));
				lDigestOptionSB.AppendFormat("<span class='Separator'>|</span>{0}&nbsp;", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationReadMoreLinkLabelHoverColor", "加亮颜色"));
				lDigestOptionSB.AppendFormat("<input type='text' class='GridNormalTextBox' id='textReadMoreLinkLabelHoverColor' name='textReadMoreLinkLabelHoverColor' value='{0}' style='width:60px;text-align:center;' />", lReadMoreLinkLabelHoverColor);
				lDigestOptionSB.AppendFormat("<input type='text' class='ColorPreview' id='ReadMoreLinkLabelHoverColorPreview' readonly style='background-color:{0};' onmousemove='javascript:PickColor(this.id,\"textReadMoreLinkLabelHoverColor\",0,\"{0}\");' />", CommonHelper.HtmlJavaScriptEscape(lReadMoreLinkLabelHoverColorPreview));

				lDigestOptionSB.Append("</div>");

				StringBuilder lPresentationOptionSB=new StringBuilder("");

				// The radio values title and digest become the keyword at the start of the
				// presentation segment; clicking one fades its panel in and the other panel out.
				lPresentationOptionSB.AppendFormat("<input type='radio' id='radioPresentationTitle' name='radioPresentation' value='title' {0} class='radio' onclick='javascript:ObjectFadein(\"divPresentationTitle\",0,\"block\");ObjectFadeout(\"divPresentationDigest\",0,\"block\");' /><b>{1}</b>", lIsTitle, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationTitle", "以标题形式显示"));
				lPresentationOptionSB.Append("<span class='Separator'>&nbsp;</span>");
				lPresentationOptionSB.AppendFormat("<input type='radio' id='radioPresentationDigest' name='radioPresentation' value='digest' {0} class='radio' onclick='javascript:ObjectFadein(\"divPresentationDigest\",0,\"block\");ObjectFadeout(\"divPresentationTitle\",0,\"block\");' /><b>{1}</b>", lIsDigest, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_PresentationDigest", "以摘要形式显示"));
				lPresentationOptionSB.AppendFormat("<br/>{0}{1}", lTitleOptionSB.ToString(), lDigestOptionSB.ToString());

				lPresentationOptionSB.Append("\n\n");
				// This script runs as the page loads, after both panels exist, and sets their
				// display to match whichever radio button is checked.
				lPresentationOptionSB.Append("<script type='text/javascript'> \n");
				lPresentationOptionSB.Append("<!-- <![CDATA[ \n");
				lPresentationOptionSB.Append("if (document.getElementById(\"radioPresentationTitle\").checked==true) \n");
				lPresentationOptionSB.Append("{ \n");
				lPresentationOptionSB.Append("document.getElementById(\"divPresentationTitle\").style.display=\"block\"; \n");
				lPresentationOptionSB.Append("document.getElementById(\"divPresentationDigest\").style.display=\"none\"; \n");
				lPresentationOptionSB.Append("} \n");
				lPresentationOptionSB.Append("if (document.getElementById(\"radioPresentationDigest\").checked==true) \n");
				lPresentationOptionSB.Append("{ \n");
				lPresentationOptionSB.Append("document.getElementById(\"divPresentationTitle\").style.display=\"none\"; \n");
				lPresentationOptionSB.Append("document.getElementById(\"divPresentationDigest\").style.display=\"block\"; \n");
				lPresentationOptionSB.Append("} \n");
				lPresentationOptionSB.Append("// ]]> --> \n");
				lPresentationOptionSB.Append("</script> \n\n");

				lSB.Append("<tr>\n");
				lPortalInput.AddLiteral(new PortalLiteral(lPresentationOptionSB.ToString(), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));

				lSB.Append(lPortalInput.Render());
				lSB.Append("</tr>\n");

				// This reads Menu, so if Menu is null the read throws here and the catch turns the
				// whole options section into an empty string.
				string lMenuUrlPrefix=this.Menu.GetPageMenu("pAdminElementAddCustomizedBulletIcon").Url;
				lSB.Append("<tr>\n");
				// The icon radios post i, ib, ie, or an empty string for no icon. The ie option
				// links to the bullet-icon upload page in a new window.
				lPortalInput.AddLiteral(new PortalLiteral(string.Format("{0}<input type='radio' id='radioIcon' name='radioIcon' value='i' {1} class='radio' style='margin-left:10px;' />{2}<input type='radio' id='radioIcon' name='radioIcon' value='ib' {3} class='radio' style='margin-left:10px;' />{4}<input type='radio' id='radioIcon' name='radioIcon' value='ie' {5} class='radio' style='margin-left:10px;' /><a href='{6}' target='_blank'>{7}</a><input type='radio' id='radioIcon' name='radioIcon' value='' {8} class='radio' style='margin-left:10px;' />{9}", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Icon", "项目图标类型"), lIconDefault, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconDefault", "默认自动生成"), lIconBullet, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconBullet", "Bullet"), lIconElement, CommonHelper.HtmlEscape(lMenuUrlPrefix), CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconElement", "自己上传"), lIconNo, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_IconNo", "不显示图标")), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));

				lSB.Append(lPortalInput.Render());
				lSB.Append("</tr>\n");

				lSB.Append("<tr>\n");
				// The window radios post wn or wc, the same letters that are parsed from the
				// presentation segment.
				lPortalInput.AddLiteral(new PortalLiteral(string.Format("{0}<input type='radio' id='radioWindow' name='radioWindow' value='wn' {1} class='radio' style='margin-left:10px;' />{2}<input type='radio' id='radioWindow' name='radioWindow' value='wc' {3} class='radio' style='margin-left:10px;' />{4}", CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_Window", "是否在新窗口打开"), lWindowNew, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_WindowNew", "新窗口"), lWindowCurrent, CommonHelper.GetResourceString("KnowledgeReferenceUI_CS_RenderReferenceOption_WindowCurrent", "当前窗口")), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));

				lSB.Append(lPortalInput.Render());
				lSB.Append("</tr>\n");

				lSB.Append("</table>\n\n");

				oResult=lSB.ToString();

			}
			catch
			{
				oResult="";
			}
			return oResult;
		}

		/// <summary>
		/// pTop marks the copy placed above the tree, which skips the leading break and the footer.
		/// The description footer appears only for the bottom copy outside dialogue mode.
		/// </summary>
		private string RenderReferenceCode(bool pTop)
		{
			string oResult="";

			try
			{
				StringBuilder lSB=new StringBuilder("");
				if (pTop==false)
				{
					lSB.Append("<br/>");
				}

				PortalComponent.UI.PortalInput.PortalInput lPortalInput=new PortalComponent.UI.PortalInput.PortalInput();
				if (this.mDialogue==false)
				{
					PortalRoundCornerGrid lPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceCode_Header", "社区引用代码"));
					lSB.Append(lPortalRoundCornerGrid.Render());
				}
				else
				{
					lSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
					lSB.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr>", CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceCode_Header", "社区引用代码"));
					lSB.Append("</table>\n\n");
				}

				lSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'");
				lSB.Append("<tr>\n");

				// The current token is passed as the textarea content. The field name
				// ReferenceCode is not one of the names BuildStoredProcedureParameterValues reads.
				lPortalInput.AddTextArea(new PortalTextArea("ReferenceCode", "GridNormalTextBox", "100%", 5, 40, new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL"), this.mReferenceCode));
				lSB.Append(lPortalInput.Render());
				lSB.Append("</tr>\n");
				lSB.Append("</table>\n\n");

				if (pTop==false && this.mDialogue==false)
				{
					PortalRoundCornerGrid lPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityReferenceUI_CS_RenderReferenceCode_Description", "描述"));
					lSB.Append(lPortalRoundCornerGrid.Render());
				}

				oResult=lSB.ToString();
			}
			catch
			{
				oResult="";
			}

			return oResult;
		}

		/// <summary>
		/// Reads the posted option form and, when a community item was chosen, writes the assembled
		/// token into ReferenceCode. The PortalHashTable is created empty and nothing is added to
		/// it, so callers get the result through ReferenceCode. It must run during a request whose
		/// form uses the field names emitted by this class.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest lRequest=HttpContext.Current.Request;

			PortalHashTable lPortalHashTable=new PortalHashTable();

			// These defaults match the ones RenderReferenceOption presets, and they are kept when
			// a field is missing or its conversion throws.
			int lCommunityItemID=0;
			int lTopN=5;
			int lCols=1;
			string lPresentation="title";
			int lTitleWords=0;
			int lFreshDays=30;
			string lDatePosition="l";
			string lDateTimePart="";
			string lReadMoreLinkLabel=CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent", "阅读全文");
			int lDigestWords=50;
			string lAdhcibe="";
			string lWindow="wc";

			string lTitleColor="";
			string lTitleHoverColor="";
			string lDateColor="";
			string lDateHoverColor="";
			string lLabelColor="";
			string lDigestColor="";
			string lReadMoreLinkLabelColor="";
			string lReadMoreLinkLabelHoverColor="";

			// Each numeric conversion has its own try block, so a throwing field keeps only its
			// own default and does not affect the others.
			try
			{
				lCommunityItemID=CommonHelper.ReplaceNullInt(lRequest.Form["radioCommunityItem"]);
			}
			catch
			{
			}

			try
			{
				lTopN=CommonHelper.ReplaceNullInt(lRequest.Form["textTopN"], 5);
			}
			catch
			{
			}

			try
			{
				lCols=CommonHelper.ReplaceNullInt(lRequest.Form["textCols"], 1);
			}
			catch
			{
			}

			// A blank radioPresentation keeps "title". Any other non-blank value is used as
			// posted, and if it is neither title nor digest it is not expanded below.
			if (CommonHelper.ReplaceNullString(lRequest.Form["radioPresentation"]).Trim().Length>0)
				lPresentation=CommonHelper.ReplaceNullString(lRequest.Form["radioPresentation"]);

			try
			{
				lTitleWords=CommonHelper.ReplaceNullInt(lRequest.Form["textTitleWords"], 0);
			}
			catch
			{
			}

			try
			{
				lFreshDays=CommonHelper.ReplaceNullInt(lRequest.Form["textFreshDays"], 30);
			}
			catch
			{
			}

			// If these radio fields are absent, the position defaults to l and the time part to
			// empty.
			lDatePosition=CommonHelper.ReplaceNullString(lRequest.Form["radioDatePosition"], "l");

			lDateTimePart=CommonHelper.ReplaceNullString(lRequest.Form["radioTimeIncluded"], "");

			// Parentheses become square brackets and percent signs are removed, so the label
			// cannot close the digest(...) group or form the closing "%]". For example, "More
			// (full)" becomes "More [full]".
			if (CommonHelper.ReplaceNullString(lRequest.Form["textReadMoreLinkLabel"]).Trim().Length>0)
				lReadMoreLinkLabel=CommonHelper.ReplaceNullString(lRequest.Form["textReadMoreLinkLabel"]).Replace("(","[").Replace(")","]").Replace("%","");

			try
			{
				lDigestWords=CommonHelper.ReplaceNullInt(lRequest.Form["textDigestWords"], 50);
			}
			catch
			{
			}

			// Content flags are kept only for title presentation. Checked d, a and c post "d,a,c",
			// which gives ":dac".
			if (CommonHelper.ReplaceNullString(lRequest.Form["checkAdhcibe"]).Trim().Length>0 && lPresentation.Trim().ToLower()=="title")
				lAdhcibe=string.Format(":{0}", CommonHelper.ReplaceNullString(lRequest.Form["checkAdhcibe"]).Replace(",", ""));

			// The icon value follows the flags, or starts the block with its own colon when there
			// are no flags: ":dac" plus "ib" gives ":dacib", and no flags gives ":ib". An empty
			// icon value adds nothing.
			if (CommonHelper.ReplaceNullString(lRequest.Form["radioIcon"]).Trim().Length>0)
			{
				if (lAdhcibe.Trim().Length>0)
					lAdhcibe=string.Format("{0}{1}", lAdhcibe, CommonHelper.ReplaceNullString(lRequest.Form["radioIcon"]));
				else
					lAdhcibe=string.Format(":{0}", CommonHelper.ReplaceNullString(lRequest.Form["radioIcon"]));
			}

			// A missing window choice falls back to wc, the current window.
			lWindow=CommonHelper.ReplaceNullString(lRequest.Form["radioWindow"], "wc");

			// Colours pass through ColorValidation before they are written, and an empty result
			// leaves an empty slot between the commas.
			lTitleColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textTitleColor"]));
			lTitleHoverColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textTitleHoverColor"]));
			lDateColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textDateColor"]));
			lDateHoverColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textDateHoverColor"]));
			lLabelColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textLabelColor"]));
			lDigestColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textDigestColor"]));
			lReadMoreLinkLabelColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textReadMoreLinkLabelColor"]));
			lReadMoreLinkLabelHoverColor=CommonHelper.ColorValidation(CommonHelper.ReplaceNullString(lRequest.Form["textReadMoreLinkLabelHoverColor"]));

			// Title example: with 20 words, a new window and only a title colour that
			// ColorValidation returns as #f00, this gives "title(20)(wn)(c#f00,,,,)"; there are
			// always five comma-separated slots.
			if (lPresentation.Trim().ToLower()==("title").Trim().ToLower())
				lPresentation=string.Format("{0}({1})({2})(c{3},{4},{5},{6},{7})", lPresentation, lTitleWords.ToString(), lWindow, lTitleColor, lTitleHoverColor, lDateColor, lDateHoverColor, lLabelColor);
			// Digest example: with the label "More", 80 words, the current window and no colours,
			// this gives "digest(More)(80)(wc)(c,,)".
			if (lPresentation.Trim().ToLower()==("digest").Trim().ToLower())
				lPresentation=string.Format("{0}({1})({2})({3})(c{4},{5},{6})", lPresentation, lReadMoreLinkLabel, lDigestWords.ToString(), lWindow, lDigestColor, lReadMoreLinkLabelColor, lReadMoreLinkLabelHoverColor);

			// The d flag is expanded in place to d(days position time). With 30 days, r and t,
			// ":dacib" becomes ":d(30rt)acib", which the fresh-day and date regexes in
			// RenderReferenceOption read back.
			if (lAdhcibe.Trim().ToLower().IndexOf('d')!=-1)
			{
				string lDPart=string.Format("d({0}{1}{2})", lFreshDays.ToString(), lDatePosition, lDateTimePart);
				lAdhcibe=lAdhcibe.Replace("d", lDPart);
			}

			// When no item is selected, so the ID is 0 or could not be converted, ReferenceCode
			// keeps its previous value. A full result looks like
			// "[%f12(5|2):title(20)(wn)(c#f00,,,,):d(30rt)acib%]".
			if (lCommunityItemID>0)
			{
				this.mReferenceCode=string.Format("[%f{0}({1}|{2}):{3}{4}%]", lCommunityItemID, lTopN, lCols, lPresentation, lAdhcibe);
			} 
			return lPortalHashTable;
		}

		public void DataBind()
		{
		}
	}
}
