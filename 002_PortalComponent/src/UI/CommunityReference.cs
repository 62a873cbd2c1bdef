/*
 * Expands forum-reference tokens embedded in a block of content into HTML lists of forum topics.
 * ResolveCommunityReference finds tokens shaped like [%f<forum>(<topN>|<columns>):<rule>:<flags>%]
 * and hands each match to CommunityReferenceMatchEvaluator. The evaluator parses the token's parts
 * with lookaround regexes and calls the CommunityReference stored procedure for the forum's
 * permissions and its topic rows. It then builds CSS scoped to a per-token class, followed by list
 * markup. The properties set beforehand feed the query, the topic links, the bullet images and
 * search highlighting, and any failure inside a token leaves that token's text as it was.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Web.UI;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI
{
	/// <summary>
	/// Holds the inputs for one content expansion; either constructor or the setters must supply
	/// them before ResolveCommunityReference runs.
	/// </summary>
	public class CommunityReference : PortalComponentBase
	{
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
		/// Concatenated directly in front of an icon file name with nothing inserted between them.
		/// </summary>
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
		/// Supplies ActivePageMenuName for every topic link; if it is null, building a link throws
		/// and the catch leaves the token unchanged.
		/// </summary>
		public Menu.Menu Menu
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

		/// <summary>
		/// Input text; ResolveCommunityReference overwrites it with the expanded result, so a
		/// second call works on already-expanded text.
		/// </summary>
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
		/// Search keyword: URL-encoded into each topic link and highlighted in titles and digests
		/// when it is not blank.
		/// </summary>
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

		
		private string mWholeUrl = "";
		
		private string mClientImagesLogicalPath = "";
		
		private Menu.Menu mMenu = null;
		
		private string mContent = "";
		
		private string mKeyword = "";


		public CommunityReference() : base()
		{
		}

		/// <summary>
		/// Sets the inherited user name and base URL, then stores the rest; UserName goes to the
		/// stored procedure and BaseUrl prefixes topic links.
		/// </summary>
		public CommunityReference(string pUserName, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, Menu.Menu pMenu, string pContent, string pKeyword) : base()
		{
			base.UserName = pUserName;
			base.BaseUrl = pBaseUrl;

			mWholeUrl = pWholeUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mMenu = pMenu;
			mContent = pContent;
			mKeyword = pKeyword;
		}

		/// <summary>
		/// Replaces every token match through the evaluator and returns the new content; on an
		/// exception it returns the content as it stands at that moment.
		/// </summary>
		public string ResolveCommunityReference()
		{
			string result = mContent;

			try
			{
				// Matches whole tokens, e.g. [%f12(5|2):title(20)(wn)(cred,blue):d(30lt)%]; the
				// body after the first colon may hold any character except %.
				Regex r = new Regex(@"\[\%f\d+\(\d+\|\d+\)\:[^\%]+\%\]",RegexOptions.IgnoreCase);
				// The IsMatch check skips the replace when no token is present; mContent is
				// updated in place.
				if(r.IsMatch(mContent)) mContent = r.Replace(mContent,new MatchEvaluator(CommunityReferenceMatchEvaluator));

				result = mContent;
			}
			catch
			{
				result = mContent;
			}

			return result;
		}

		/// <summary>
		/// Renders one token. It returns an empty string when the forum is unreadable or has no
		/// topics, and the original token text if anything throws. The steps run in order: parse
		/// the header numbers, query the data, check visibility, parse the title or digest options,
		/// emit style blocks keyed by a unique class, then emit the list items.
		/// </summary>
		private string CommunityReferenceMatchEvaluator(Match match)
		{
			string sourceValue = match.Value;
			string tempValue = sourceValue;

			try
			{
				StringBuilder sbReference = new StringBuilder("");

				// Header parts are read by lookbehind: the forum id after [%f, the top-N before
				// the |, and the column count after it. The example token gives 12, 5 and 2.
				Regex regexForumID = new Regex(@"(?<=\[\%f)\d+",RegexOptions.IgnoreCase);
				Regex regexTopN = new Regex(@"(?<=\[\%f\d+\()\d+(?=\|\d+\))",RegexOptions.IgnoreCase);
				Regex regexReadingConditions = new Regex(@"(?<=\[\%f\d+\(\d+\|)\d+(?=\))",RegexOptions.IgnoreCase);

				// The rule is either title(maxLen)(wc|wn)(c colors) or digest(text)(len)(wc|wn)(c
				// colors). Whichever matches first is used, and whether it contains title or
				// digest picks the rendering mode.
				Regex regexTitle = new Regex(@"title\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)|digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c[^\)]+\)",RegexOptions.IgnoreCase);
				// Topic-name flags are everything after the second colon, up to %]; in the example
				// that is d(30lt).
				Regex regexTopicName = new Regex(@"(?<=\[\%[^\:]+\:[^\:]+\:)[^\%]+(?=\%\])",RegexOptions.IgnoreCase);
				// The first (wn) or (wc) in the token sets the link target; wn adds
				// target='_blank'.
				Regex regexWindowOpenMethod = new Regex(@"(?<=\()(?:wn|wc)(?=\))",RegexOptions.IgnoreCase);
				
				int nForumID = CommonHelper.ReplaceNullInt(regexForumID.Match(sourceValue).Value);
				// Top-N is passed 5 as its fallback value.
				int nTopN = CommonHelper.ReplaceNullInt(regexTopN.Match(sourceValue).Value,5);

				// Parameters for the CommunityReference stored procedure; the current thread
				// culture is sent along with the user, forum and top-N.
				PortalHashTable ht = new PortalHashTable();
				ht.Add("User",UserName);
				ht.Add("Culture",Thread.CurrentThread.CurrentCulture.Name);
				ht.Add("ForumID",nForumID);
				ht.Add("TopN",nTopN);

				string[] tableNames = {"Forum","Topic"};

				// The procedure's two result sets are named Forum and Topic, in that order.
				ExecuteStoredProcedure myCommand = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"CommunityReference",ht,tableNames);

				DataSet ds = (DataSet)myCommand.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
				DataTable dtForum = ds.Tables["Forum"];
				DataTable dtTopic = ds.Tables["Topic"];

				// Defaults used when no Forum row comes back: readable and not hidden.
				int forumReadable = 1;
				int forumReadableEvenHidden = 0;
				bool forumHidden = false;

				if(dtForum != null && dtForum.Rows.Count > 0)
				{
					forumReadable = CommonHelper.ReplaceNullInt(dtForum.Rows[0]["ForumReadable"].ToString());
					forumReadableEvenHidden = CommonHelper.ReplaceNullInt(dtForum.Rows[0]["ForumReadableEvenHidden"].ToString());
					forumHidden = CommonHelper.ReplaceNullBool(dtForum.Rows[0]["ForumHidden"].ToString());
				}

				// Topics render only if the forum is readable and is either visible or flagged
				// readable while hidden. Otherwise sbReference stays empty and the token is
				// replaced by an empty string.
				if(dtTopic != null && dtTopic.Rows.Count > 0 && forumReadable == 1)
				{
					if(!forumHidden || (forumHidden && forumReadableEvenHidden == 1))
					{
						// The column count defaults to 1. Lower-casing the rule strings makes the
						// later flag checks case-insensitive.
						int readingConditions = CommonHelper.ReplaceNullInt(regexReadingConditions.Match(sourceValue).Value,1);
						string ruleTitle = CommonHelper.ReplaceNullString(regexTitle.Match(sourceValue).Value).Trim().ToLower();
						string rulesFormatForTopicName = CommonHelper.ReplaceNullString(regexTopicName.Match(sourceValue).Value).Trim().ToLower();
						string windowOpenedMethod = "";
						string repeaterTitle = CommonHelper.ReplaceNullString(regexWindowOpenMethod.Match(sourceValue).Value).Trim().ToLower();
						if(repeaterTitle == "wn") windowOpenedMethod = "target='_blank'";

						// Date-display defaults: date on the left (l), date only with no clock, a
						// 30-day highlight window, and no limit on title length.
						string priorityOrderingMethod= "l";
						string timeInterval = "";
						int privilegeP = 30;
						int maxLengthForTopicNameDisplay = 0;

						string topicDateTimeColor = "";
						string topicDateTimeHighlightColor = "";
						string topicNameColor = "";
						string topicNameHoverColor = "";
						string topicNameHighlightColor = "";

						if(ruleTitle.IndexOf("title") != -1)
						{
							// In the flags d(<days><l|r><t>), the digits become privilegeP, the l
							// or r becomes priorityOrderingMethod, and a trailing t becomes
							// timeInterval. For example, d(30lt) gives 30, l and t.
							Regex regexPriorityOrderingMethod = new Regex(@"(?<=d\()\d+(?=[lr][t]*\))",RegexOptions.IgnoreCase);
							Regex regexTimeInterval = new Regex(@"(?<=d\(\d+)[lr](?=[t]*\))",RegexOptions.IgnoreCase);
							Regex regexTimeInterval2 = new Regex(@"(?<=d\(\d+[lr])[t]*(?=\))",RegexOptions.IgnoreCase);
							// title(N) caps the displayed title at N characters; the (c...) part
							// is a comma list of up to five colors.
							Regex regexMaxLength = new Regex(@"(?<=title\()\d+(?=\))",RegexOptions.IgnoreCase);
							Regex regextopicNameProperties = new Regex(@"(?<=title\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))",RegexOptions.IgnoreCase);

							priorityOrderingMethod = CommonHelper.ReplaceNullString(regexTimeInterval.Match(sourceValue).Value,"l").Trim().ToLower();
							timeInterval = CommonHelper.ReplaceNullString(regexTimeInterval2.Match(sourceValue).Value,"").Trim().ToLower();
							privilegeP = CommonHelper.ReplaceNullInt(regexPriorityOrderingMethod.Match(sourceValue).Value.Trim(),30);
							maxLengthForTopicNameDisplay = CommonHelper.ReplaceNullInt(regexMaxLength.Match(sourceValue).Value.Trim(),0);
							
							string[] topicNameSettings;
							string topicNameSetting = CommonHelper.ReplaceNullString(regextopicNameProperties.Match(sourceValue).Value.Trim().ToLower());
							if(topicNameSetting.Length > 0)
							{
								// Color slots in order: title, title hover, date, highlighted
								// date, list-item highlight. Missing entries stay empty and
								// produce no CSS, so red,blue sets only the first two.
								topicNameSettings = topicNameSetting.Split(',');
								if(topicNameSettings.Length >= 1) topicNameColor = topicNameSettings[0];
								if(topicNameSettings.Length >= 2) topicNameHoverColor = topicNameSettings[1];
								if(topicNameSettings.Length >= 3) topicDateTimeColor = topicNameSettings[2];
								if(topicNameSettings.Length >= 4) topicDateTimeHighlightColor = topicNameSettings[3];
								if(topicNameSettings.Length >= 5) topicNameHighlightColor = topicNameSettings[4];
							}							
						}

						// Read-more link text, taken from resources with a built-in fallback. In
						// digest mode the token's own text replaces it, with a literal \n turned
						// into <br/>.
						string removeReadingAllDigestText = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent","阅读全文");
						Int32 digestLength = 50;
						string knowledgeDigestProperties = "";
						string knowledgeDigetBackColor = "";
						string knowledgeDigetHoverBackColor = "";
						string knowledgeDigetHighlightBackColor = "";

						if(ruleTitle.IndexOf("digest") != -1)
						{
							// digest(text)(length)(wc|wn)(c colors): an empty text yields no
							// read-more link, and the length defaults to 50.
							Regex regexRemoveReadingAllDigestText = new Regex(@"(?<=digest\()[^\)]*(?=\)\(\d+\))",RegexOptions.IgnoreCase);
							Regex regexDigestLength = new Regex(@"(?<=digest\([^\)]*\)\()\d+(?=\))",RegexOptions.IgnoreCase);
							Regex regexDigestStyle = new Regex(@"(?<=digest\([^\)]*\)\(\d+\)\((?:wc|wn)\)\(c)[^\)]+(?=\))",RegexOptions.IgnoreCase);

							removeReadingAllDigestText = CommonHelper.ReplaceNullString(regexRemoveReadingAllDigestText.Match(sourceValue).Value).Replace("\\n","<br/>");
							digestLength = CommonHelper.ReplaceNullInt(regexDigestLength.Match(sourceValue).Value.Trim(),50);

							knowledgeDigestProperties = CommonHelper.ReplaceNullString(regexDigestStyle.Match(sourceValue).Value.Trim().ToLower());
							if(knowledgeDigestProperties.Length > 0)
							{
								// Digest color slots: list-item highlight, then link, then link
								// hover.
								string[] digetStyles = knowledgeDigestProperties.Split(',');
								if(digetStyles.Length >= 1) knowledgeDigetHighlightBackColor = digetStyles[0];
								if(digetStyles.Length >= 2) knowledgeDigetBackColor = digetStyles[1];
								if(digetStyles.Length >= 3) knowledgeDigetHoverBackColor = digetStyles[2];
							}
						}

						// Rows per column, rounded up. For example, 7 topics in 2 columns gives
						// ceil(3.5) = 4, so the second column starts at the fifth row.
						int knTotalCountResult = (int)Math.Ceiling( (double)dtTopic.Rows.Count/readingConditions );

						// A fresh id per token scopes every generated class, so several tokens on
						// one page do not share styles.
						string uniqueId = CommonHelper.SimpleGuid();
						string refId = string.Format("Ref_{0}",uniqueId);
					
						// Multi-column output is a one-row table; this rule styles the table and
						// its cells.
						if(readingConditions >= 2)
						{
							sbReference.Append("<style type='text/css'> \n");
							sbReference.AppendFormat("table.{0}{{border:0px;width:100%;height:1px;}} \n",refId);
							sbReference.AppendFormat("td.{0}{{line-height:22px;vertical-align:top;}} \n",refId);
							sbReference.Append("</style> \n\n");
						}

						// The list-item highlight color comes from the title colors in title mode
						// and from the digest colors otherwise.
						string repeaterLTCss = "";
						if(ruleTitle.IndexOf("title") != -1)
						{
							if(topicNameHighlightColor.Trim().Length > 0) repeaterLTCss = string.Format(@"color:{0};",topicNameHighlightColor);
						}
						else
						{
							if(knowledgeDigetHighlightBackColor.Trim().Length > 0) repeaterLTCss = string.Format(@"color:{0};",knowledgeDigetHighlightBackColor);
						}


						// Bullet style is chosen from the flags. Any i selects a bullet: ib uses
						// the browser's default marker, ie the first customized icon found, and a
						// bare i the system icon. With no i there is no marker.
						if(rulesFormatForTopicName.IndexOf('i') != -1)
						{
							if(rulesFormatForTopicName.IndexOf("ib") != -1)
							{
								sbReference.Append("<style type='text/css'> \n");
								sbReference.AppendFormat("li.{0}{{list-style-type:default;line-height:24px;{1}}} \n",refId,repeaterLTCss);
								sbReference.Append("</style> \n\n");
							}
							else if(rulesFormatForTopicName.IndexOf("ie") != -1)
							{
								string bulletURL = "";
								// Tries each ClientImagesFormatEnum name in declaration order and
								// stops at the first icon file found on disk. If none exists,
								// bulletURL keeps the last candidate and its size stays 0.
								string[] arrBulletIconNaming = Enum.GetNames(typeof(ClientImagesFormatEnum));
								foreach(string iconNaming in arrBulletIconNaming)
								{
									bulletURL = string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.CustomizedBulletIconNaming(iconNaming,Thread.CurrentThread.CurrentCulture.Name));
									if(File.Exists(HttpContext.Current.Server.MapPath(bulletURL)))
									{
										break;
									}
								}
								
								int bulletWidth = 0;
								int bulletHeight = 0;
								if(File.Exists(HttpContext.Current.Server.MapPath(bulletURL)))
								{
									Size s = CommonHelper.MeasureClientImages(bulletURL,false);
									bulletWidth = s.Width;
									bulletHeight = s.Height;
								}
								// The line is at least 24px and grows to fit a taller icon, while
								// a shorter icon is centered vertically. For example, height 16
								// gives an offset of (24-16)/2 = 4. Text is padded by the icon
								// width plus 6.
								int repeaterLineHeightPX = 24;
								int repeaterIconPosiXPX = 0;
								int repeaterIconPosiYPX = 0;
								int repeaterPaddingLeftPX = bulletWidth + 6;
								if(bulletHeight > 24)
								{
									repeaterLineHeightPX = bulletHeight;
								}
								if(bulletHeight < 24)
								{
									repeaterIconPosiYPX = (24 - bulletHeight) / 2;
								}

								sbReference.Append("<style type='text/css'> \n");
								sbReference.AppendFormat("li.{0}{{list-style-type:none;background:url({1}) {2}px {3}px no-repeat;line-height:{4}px;padding-left:{5}px;{6}}} \n",refId,bulletURL,repeaterIconPosiXPX,repeaterIconPosiYPX,repeaterLineHeightPX,repeaterPaddingLeftPX,repeaterLTCss);
								sbReference.Append("</style> \n\n");
							}
							else
							{
								// Same layout math as above, but with the single system bullet
								// icon.
								string bulletURL = string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.SystemElementBulletIconNaming());
								int bulletWidth = 0;
								int bulletHeight = 0;
								if(File.Exists(HttpContext.Current.Server.MapPath(bulletURL)))
								{
									Size s = CommonHelper.MeasureClientImages(bulletURL,false);
									bulletWidth = s.Width;
									bulletHeight = s.Height;
								}
								int repeaterLineHeightPX = 24;
								int repeaterIconPosiXPX = 0;
								int repeaterIconPosiYPX = 0;
								int repeaterPaddingLeftPX = bulletWidth + 6;
								if(bulletHeight > 24)
								{
									repeaterLineHeightPX = bulletHeight;
								}
								if(bulletHeight < 24)
								{
									repeaterIconPosiYPX = (24 - bulletHeight) / 2;
								}

								sbReference.Append("<style type='text/css'> \n");
								sbReference.AppendFormat("li.{0}{{list-style-type:none;background:url({1}) {2}px {3}px no-repeat;line-height:{4}px;padding-left:{5}px;{6}}} \n",refId,bulletURL,repeaterIconPosiXPX,repeaterIconPosiYPX,repeaterLineHeightPX,repeaterPaddingLeftPX,repeaterLTCss);
								sbReference.Append("</style> \n\n");
							}
						}
						else
						{
							sbReference.Append("<style type='text/css'> \n");
							sbReference.AppendFormat("li.{0}{{list-style-type:none;line-height:24px;{1}}} \n",refId,repeaterLTCss);
							sbReference.Append("</style> \n\n");
						}


						// Title mode: link colors for the normal, link, visited and hover states,
						// plus plain and _Highlight date span classes.
						if(ruleTitle.IndexOf("title") != -1)
						{
							sbReference.Append("<style type='text/css'> \n");

							string topicNameCss = "";
							string topicHoverCss = "";
							if(topicNameColor.Trim().Length > 0) topicNameCss = string.Format(@"color:{0};",topicNameColor);
							if(topicNameHoverColor.Trim().Length > 0) topicHoverCss = string.Format(@"color:{0};",topicNameHoverColor);

							sbReference.AppendFormat("a.{0}{{{1}}} \n\n",refId,topicNameCss);
							sbReference.AppendFormat("a.{0}:link{{{1}}} \n\n",refId,topicNameCss);
							sbReference.AppendFormat("a.{0}:visited{{{1}}} \n\n",refId,topicNameCss);
							sbReference.AppendFormat("a.{0}:hover{{{1}}} \n\n",refId,topicHoverCss);

							string topicDateTimeCss = "";
							string topicDateTimeHighlightCss = "";
							if(topicDateTimeColor.Trim().Length > 0) topicDateTimeCss = string.Format(@"color:{0};",topicDateTimeColor);
							if(topicDateTimeHighlightColor.Trim().Length > 0) topicDateTimeHighlightCss = string.Format(@"color:{0};",topicDateTimeHighlightColor);

							sbReference.AppendFormat("span.{0}{{{1}}} \n\n",refId,topicDateTimeCss);
							sbReference.AppendFormat("span.{0}_Highlight{{{1}}} \n\n",refId,topicDateTimeHighlightCss);
							
							sbReference.Append("</style> \n\n");
						}
						// Digest mode uses the same link selectors with the digest colors.
						if(ruleTitle.IndexOf("digest") != -1)
						{
							sbReference.Append("<style type='text/css'> \n");

							string digestCss = "";
							string digestHoverCss = "";
							if(knowledgeDigetBackColor.Trim().Length > 0) digestCss = string.Format(@"color:{0};",knowledgeDigetBackColor);
							if(knowledgeDigetHoverBackColor.Trim().Length > 0) digestHoverCss = string.Format(@"color:{0};",knowledgeDigetHoverBackColor);

							sbReference.AppendFormat("a.{0}{{{1}}} \n\n",refId,digestCss);
							sbReference.AppendFormat("a.{0}:link{{{1}}} \n\n",refId,digestCss);
							sbReference.AppendFormat("a.{0}:visited{{{1}}} \n\n",refId,digestCss);
							sbReference.AppendFormat("a.{0}:hover{{{1}}} \n\n",refId,digestHoverCss);
							
							sbReference.Append("</style> \n\n");
						}

						// A hidden but readable forum marks the list with class Hidden.
						string isForumHidden = "";
						if(forumHidden) isForumHidden = "class='Hidden'";

						// Only ib keeps the browser's default list padding; every other style sets
						// it to zero.
						if(rulesFormatForTopicName.IndexOf("ib") != -1) sbReference.AppendFormat("<ul {0}>\n",isForumHidden); 
						else sbReference.AppendFormat("<ul {0} style='padding:0px;margin:0px;'>\n",isForumHidden);

						if(readingConditions >= 2)
						{
							sbReference.AppendFormat("<table class='{0}' cellspacing='0' cellpadding='0'><tr>\n",refId);
							sbReference.AppendFormat("<td class='{0}'>\n",refId);
						}

						// jj is the zero-based row index, used both for column breaks and to spot
						// the last row.
						int jj = -1;
						foreach(DataRow dr in dtTopic.Rows)
						{
							jj++;
							// Closes the current cell and opens a new one each time jj reaches a
							// multiple of rows per column; with 4 per column that happens at rows
							// 4, 8 and so on.
							if(readingConditions >= 2 && jj > 0 && (jj % knTotalCountResult) == 0)
							{
								sbReference.AppendFormat("</td><td class='{0}' style='padding-left:22px;'>\n",refId);
							}
						

							// The topic link is ShowTopic.aspx under BaseUrl, with menu context
							// and UI page mode, then the topic id and URL-encoded keyword, ending
							// at a bookmark. The whole URL is attribute-encoded for the href.
							string topicUrl = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Community/Forum/ShowTopic.aspx",BaseUrl),Menu.ActivePageMenuName,PageModeEnum.UI);
							topicUrl = string.Format("{0}&TopicID={1}&Keyword={2}#UiBookmark",topicUrl,CommonHelper.ReplaceNullInt(dr["ID"].ToString()),HttpUtility.UrlEncode(Keyword));
							topicUrl = HttpUtility.HtmlAttributeEncode(topicUrl);

							string topicName = CommonHelper.ReplaceNullString(dr["Title"].ToString());
							// The digest is built from the Content column at digestLength, which
							// is 50 unless the token sets it.
							string topicDigest = PortalComponent.UI.PortalDataPresentation.ReflectionMethods.KnowledgeDigest(CommonHelper.ReplaceNullString(dr["Content"].ToString()),digestLength);
							if(topicName.Trim().Length == 0) topicName = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle","没有标题");

							// Truncates before HTML encoding, so an entity is never cut in half.
							if(maxLengthForTopicNameDisplay > 0 && topicName.Length > maxLengthForTopicNameDisplay)
							{
								topicName = topicName.Substring(0,maxLengthForTopicNameDisplay);
							}

							topicName = HttpUtility.HtmlEncode(topicName);

							// The title is already encoded, so the keyword is encoded too before
							// highlighting; the digest is highlighted with the raw keyword.
							if(Keyword.Trim().Length > 0)
							{
								topicName = CommonHelper.SearchHighlight(topicName,HttpUtility.HtmlEncode(Keyword.Trim()));
								topicDigest = CommonHelper.SearchHighlight(topicDigest,Keyword.Trim());
							}

							bool showPostTime = false;
							bool showTopicUser = false;
							bool showHitCount = false;
							bool showFollowUps = false;

							// Single-letter flags: d shows the date, a the author, h the hits and
							// c the replies. Any occurrence counts, so the d in d(30lt) itself
							// turns the date on.
							if(rulesFormatForTopicName.IndexOf('d') != -1) showPostTime = true;
							if(rulesFormatForTopicName.IndexOf('a') != -1) showTopicUser = true;
							if(rulesFormatForTopicName.IndexOf('h') != -1) showHitCount = true;
							if(rulesFormatForTopicName.IndexOf('c') != -1) showFollowUps = true;
						
							// Age in whole days from today's midnight to the post time. A post
							// from yesterday at 15:00 gives 0 days 9 hours, so Days is 0 and the
							// post falls inside the window.
							DateTime nowPostTime = DateTime.Today;
							DateTime psotTime = CommonHelper.ReplaceNullDateTime(dr["PostTime"].ToString());
							TimeSpan ts = nowPostTime - psotTime;

							DateTime postTimes = CommonHelper.ReplaceNullDateTime(dr["PostTime"].ToString());
							// Date as yyyy/MM/dd with zero-padded month and day; clock as HH:mm.
							string repeaterDates = string.Format("{0:####}/{1:0#}/{2:0#}",postTimes.Year,postTimes.Month,postTimes.Day);
							string repeaterClocks = string.Format("{0:0#}:{1:0#}",postTimes.Hour,postTimes.Minute);

							string separatorR = "";
							// With l ordering, the date sits before the title as separatorR. The t
							// option adds the clock, and posts no older than privilegeP days get
							// the _Highlight class.
							if(showPostTime && priorityOrderingMethod == "l")
							{
								if(timeInterval == "t")
								{
									if(ts.Days <= privilegeP) separatorR = string.Format("<span class='SeparatorR {0}_Highlight'>{1}&nbsp;{2}</span>",refId,repeaterDates,repeaterClocks);
									else separatorR = string.Format("<span class='SeparatorR {0}'>{1}&nbsp;{2}</span>",refId,repeaterDates,repeaterClocks);
								}
								else
								{
									if(ts.Days <= privilegeP) separatorR = string.Format("<span class='SeparatorR {0}_Highlight'>{1}</span>",refId,repeaterDates);
									else separatorR = string.Format("<span class='SeparatorR {0}'>{1}</span>",refId,repeaterDates);
								}
							}

							string separatorS = "<span class='SeparatorS'>|</span>";
							string separatorT = "<span class='SeparatorS'>|</span>";
							string separatorU = "<span class='SeparatorS'>|</span>";

							// A separator precedes a field only when something comes before it. In
							// l mode or with no date, the author gets none, hits get one only
							// after an author, and replies only after an author or hits. In r mode
							// with a date, the date leads and all three separators stay.
							if(!showPostTime || priorityOrderingMethod == "l") separatorS = "";
							if(!showPostTime || priorityOrderingMethod == "l")
								if(!showTopicUser) separatorT = "";
							if(!showPostTime || priorityOrderingMethod == "l")
								if(!showTopicUser && !showHitCount) separatorU = "";

																		
							StringBuilder sbReal = new StringBuilder("");
							// In r mode the date goes into the right-floated block instead, ahead
							// of author, hits and replies.
							if(showPostTime && priorityOrderingMethod == "r")
							{
								if(timeInterval == "t")
								{
									if(ts.Days <= privilegeP) sbReal.AppendFormat("<span class='{0}_Highlight'>{1}&nbsp;{2}</span>",refId,repeaterDates,repeaterClocks);
									else sbReal.AppendFormat("<span class='{0}'>{1}&nbsp;{2}</span>",refId,repeaterDates,repeaterClocks);
								}
								else
								{
									if(ts.Days <= privilegeP) sbReal.AppendFormat("<span class='{0}_Highlight'>{1}</span>",refId,repeaterDates);
									else sbReal.AppendFormat("<span class='{0}'>{1}</span>",refId,repeaterDates);
								}
							}
							// Row values are HTML-encoded; labels come from resources with
							// built-in fallbacks.
							if(showTopicUser) sbReal.AppendFormat("{0}{1}:&nbsp;{2}",separatorS,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_TopicUserLabel","发布者"),HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(dr["TopicUser"].ToString())));
							if(showHitCount) sbReal.AppendFormat("{0}{1}:&nbsp;{2}",separatorT,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_TopicHitCountLabel","浏览数"),HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(dr["HitCount"].ToString())));
							if(showFollowUps) sbReal.AppendFormat("{0}{1}:&nbsp;{2}",separatorU,CommonHelper.GetResourceString("KnowledgeGet_CS_Render_FollowUpsCountLabel","回复数"),HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(dr["FollowUps"].ToString())));


							string liStart = string.Format("<li class='{0}'>",refId);
							string liEnd = "</li>";
						
							// Title row: right-floated details, then the optional left date, then
							// the topic link.
							if(ruleTitle.IndexOf("title") != -1)
							{
								string topicFollows = "";
								if(sbReal.ToString().Trim().Length > 0)
								{
									topicFollows = string.Format("&nbsp;&nbsp;{0}",sbReal.ToString());
								}

								sbReference.AppendFormat("{0}<span style='float:right;'>{1}</span>{2}<a class='{3}' href='{4}' {5}>{6}</a>{7}\n",
								liStart,topicFollows,separatorR,refId,topicUrl,windowOpenedMethod,topicName,liEnd);
							}
							else
							{
								// Only for the last row, trailing <br/> tags are removed from the
								// read-more text, so the list does not end in blank lines.
								if(jj == dtTopic.Rows.Count-1) removeReadingAllDigestText = Regex.Replace(removeReadingAllDigestText,@"(?:\<br\/\>)+$","",RegexOptions.IgnoreCase);

								// A blank read-more text renders the digest alone, without a link.
								if(removeReadingAllDigestText.Trim().Length > 0)
								{
									sbReference.AppendFormat("{0}{1}<a class='{2}' href='{3}' {4}>{5}</a>{6}\n",
									liStart,topicDigest,refId,topicUrl,windowOpenedMethod,removeReadingAllDigestText,liEnd);
								}
								else
								{
									sbReference.AppendFormat("{0}{1}{2}\n",
									liStart,topicDigest,liEnd);
								}
							}
						}

						// Closes the last column cell and the table opened for multi-column
						// output.
						if(readingConditions >= 2)
						{
							sbReference.Append("</td>\n");
							sbReference.Append("</tr></table>\n");
						}

						sbReference.Append("</ul>\n");
					}
				}

				// Empty when the visibility checks fail, which removes the token from the content.
				tempValue = sbReference.ToString();
			}
			catch
			{
				// Any exception restores the raw token text.
				tempValue = sourceValue;
			}

			return tempValue;
		}
	}
}
