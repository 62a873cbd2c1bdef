/*
 * Static string helpers that turn raw field values into display text, icon names or small HTML
 * fragments for grids. They cover keyword or fixed-length text digests, tag stripping for
 * comments, search highlighting, quote escaping, short date formats, status and online icon names,
 * a checked flag, attachment links and localized topic-status labels. Every static method wraps
 * its work in try/catch and on failure returns the input, an empty string or the 'no' variant, so
 * callers get a string instead of an exception. Icon names, resource strings and highlighting come
 * from CommonHelper.
 */
using System;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;

namespace PortalComponent.UI.PortalDataPresentation
{
    public class ReflectionMethods
    {
        static ReflectionMethods()
        {
        }

        public ReflectionMethods()
        {
        }

        #region 自定义方法

        /// <summary>
        /// 知识文摘算法（关键字匹配法）
        /// </summary>
        public static string KnowledgeDigest(string pContent, string pKeyword)
        {
            string ReturnResult = "";

            try
            {
                // Removes anything from '<' to the next '>', so a '<' with no later '>' stays in
                // place.
                Regex RegexObj = new Regex(@"\<\s*[^\>]+\s*\>", RegexOptions.IgnoreCase); //匹配Html标记
                pContent = RegexObj.Replace(pContent, "");

                // Takes the first case-insensitive match of the keyword with up to 100 characters
                // on each side, newlines included; Regex.Escape makes the keyword literal. If the
                // keyword is absent, the match and the digest are empty. With the only keyword at
                // index 250, the window starts at 150.
                Regex RegexObj2 = new Regex(@"\b*?[\s\S]{0,100}" + Regex.Escape(pKeyword) + @"[\s\S]{0,100}\b*?", RegexOptions.IgnoreCase); // 关键字匹配正则表达式，匹配 0 到 100 个字符。
                pContent = RegexObj2.Match(pContent).Value;
                // Line breaks become spaces only after the window is cut, so they still count
                // toward the 100 characters.
                pContent = pContent.Replace(Environment.NewLine, " ");

                ReturnResult = CommonHelper.SearchHighlightGridNormal(pContent, pKeyword);

            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        /// <summary>
        /// Keeps the first pWords characters (not words) of the tag-free text. Shorter text is kept
        /// whole, and a negative count makes Substring throw, which yields an empty string.
        /// </summary>
        public static string KnowledgeDigest(string pContent, int pWords)
        {
            string ReturnResult = "";

            try
            {
                Regex RegexObj = new Regex(@"\<\s*[^\>]+\s*\>", RegexOptions.IgnoreCase); //匹配Html标记
                pContent = RegexObj.Replace(pContent, "");

                int ContentLength = pWords;
                // Tags are removed before truncating, so markup never counts toward the length.
                if (ContentLength >= pContent.Length) ContentLength = pContent.Length;

                pContent = pContent.Substring(0, ContentLength);
                pContent = pContent.Replace(Environment.NewLine, " ");

                ReturnResult = pContent;
            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        public static string KnowledgeDigest(string pContent)
        {
            string ReturnResult = "";

            try
            {
                // Default digest length of 200 characters.
                ReturnResult = KnowledgeDigest(pContent, 200);
            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        /// <summary>
        /// 清洗知识评论
        /// </summary>
        public static string KnowledgeCommentsClean(string pKnowledgeComments)
        {
            string ReturnResult = "";

            try
            {
                Regex RegexObj = new Regex(@"\<\s*[^\>]+\s*\>", RegexOptions.IgnoreCase); //匹配Html标记
                pKnowledgeComments = RegexObj.Replace(pKnowledgeComments, "");

                Regex RegexObj2 = new Regex(@"\<[a-z]+", RegexOptions.IgnoreCase);//匹配残余半成品HTML标签BEGIN
                // Runs after the first pass, so only a '<' followed by letters with no closing '>'
                // is left to drop: 'hi <b>there</b> <img' becomes 'hi there '.
                pKnowledgeComments = RegexObj2.Replace(pKnowledgeComments, "");

                ReturnResult = pKnowledgeComments;
            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        /// <summary>
        /// 清洗知识评论（HtmlEscape）
        /// </summary>
        public static string KnowledgeCommentsCleanWithHtmlEscape(string pKnowledgeComments)
        {
            string ReturnResult = "";

            try
            {
                // Cleans first, then escapes the result with CommonHelper.HtmlEscape rather than
                // this class's own HtmlEscape.
                pKnowledgeComments = CommonHelper.HtmlEscape(KnowledgeCommentsClean(pKnowledgeComments));

                ReturnResult = pKnowledgeComments;
            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        #endregion

        /// <summary>
        /// The three highlight wrappers forward to CommonHelper and return the text unchanged if
        /// the call throws.
        /// </summary>
        public static string SearchHighlight(string pOriginalString, string pKeyword)
        {
            try
            {
                return CommonHelper.SearchHighlight(pOriginalString, pKeyword);
            }
            catch
            {
                return pOriginalString;
            }
        }

        public static string SearchHighlightGridTitle(string pOriginalString, string pKeyword)
        {
            try
            {
                return CommonHelper.SearchHighlightGridTitle(pOriginalString, pKeyword);
            }
            catch
            {
                return pOriginalString;
            }
        }

        public static string SearchHighlightGridNormal(string pOriginalString, string pKeyword)
        {
            try
            {
                return CommonHelper.SearchHighlightGridNormal(pOriginalString, pKeyword);
            }
            catch
            {
                return pOriginalString;
            }
        }

        public static string HtmlEscapeUrlEncode(string pUrlString)
        {
            try
            {
                // URL-encodes through the current request's server object, then escapes quotes.
                // Outside a request HttpContext.Current is null, the call throws, and the input
                // comes back unencoded.
                return HtmlEscape(HttpContext.Current.Server.UrlEncode(pUrlString));
            }
            catch
            {
                return pUrlString;
            }
        }

        public static string DateTime2Date(string pDateTimeValue)
        {
            try
            {
                // Parses with the current culture and prints its short date; unparseable text is
                // returned as given.
                return DateTime.Parse(pDateTimeValue).ToShortDateString();
            }
            catch
            {
                return pDateTimeValue;
            }
        }

        public static string DateTime2ShortDateTime(string pDateTimeValue)
        {
            try
            {
                DateTime ReturnResult = DateTime.Parse(pDateTimeValue);
                return string.Format("{0} {1}", ReturnResult.ToShortDateString(), ReturnResult.ToShortTimeString());
            }
            catch
            {
                return pDateTimeValue;
            }
        }

        public static string HtmlEscape(string pOriginalString)
        {
            try
            {
                // Only single and double quotes are replaced, so a'b"c becomes a&#39;b&#34;c,
                // while angle brackets and ampersands pass through. A null input comes back as
                // null.
                return pOriginalString.Replace("'", "&#39;").Replace("\"", "&#34;");
            }
            catch
            {
                return pOriginalString;
            }
        }

        public static string HtmlJavaScriptEscape(string pOriginalString)
        {
            try
            {
                // Escapes quotes, then puts a backslash before each double-quote entity, so a
                // double quote ends as a backslash followed by &#34;.
                return HtmlEscape(pOriginalString).Replace("&#34;", "\\&#34;");
            }
            catch
            {
                return pOriginalString;
            }
        }

        public static string GridNormalNew(string pGivenDateTime)
        {
            string nGridNormalNew = "";
            try
            {
                // Counts whole days between now and the given time; TimeSpan.Days truncates, so 4
                // days 23 hours counts as 4.
                TimeSpan ts = DateTime.Now - DateTime.Parse(pGivenDateTime);

                //系统日期可能因为时间误差，导致结果为负数（SQL SERVER 端的系统时间有可能比前端的系统时间快）
                int result = ts.Days;
                if (result < 0) result = 0;

                // Fewer than 5 full days gets the new icon; day 5 onward, or unparseable input,
                // gets the no-new icon.
                if (result < 5)
                    nGridNormalNew = CommonHelper.SystemElementGridNormalNewIconNaming();
                else
                    nGridNormalNew = CommonHelper.SystemElementGridNormalNewNoIconNaming();
            }
            catch
            {
                nGridNormalNew = CommonHelper.SystemElementGridNormalNewNoIconNaming();//此时不要执行任何错误信息呆滞
            }
            return nGridNormalNew;
        }

        /// <summary>
        /// Returns an icon file name: StatusAlert.gif for a message with non-whitespace text,
        /// StatusAlertNo.gif for blank or null.
        /// </summary>
        public static string StatusAlert(string pStatusAlertMessage)
        {
            string nStatusAlert = "";
            try
            {
                pStatusAlertMessage = pStatusAlertMessage.Trim();
                if (pStatusAlertMessage.Length > 0)
                    nStatusAlert = "StatusAlert.gif";
                else
                    nStatusAlert = "StatusAlertNo.gif";
            }
            catch
            {
                nStatusAlert = "StatusAlertNo.gif";
            }
            return nStatusAlert;
        }

        /// <summary>
        /// Same rule as StatusAlert, with the ReturnAlert file names.
        /// </summary>
        public static string ReturnAlert(string pReturnAlertMessage)
        {
            string nReturnAlert = "";
            try
            {
                pReturnAlertMessage = pReturnAlertMessage.Trim();
                if (pReturnAlertMessage.Length > 0)
                    nReturnAlert = "ReturnAlert.gif";
                else
                    nReturnAlert = "ReturnAlertNo.gif";
            }
            catch
            {
                nReturnAlert = "ReturnAlertNo.gif";
            }
            return nReturnAlert;
        }

        public static string GridNormalOnLine(string pOnLine)
        {
            string nGridNormalOnLine = "";
            try
            {
                // Only a value that parses to 1 counts as online; other numbers, non-numeric text
                // and null give the offline icon.
                if (int.Parse(pOnLine) == 1)
                    nGridNormalOnLine = CommonHelper.SystemElementGridNormalOnlineIconNaming();
                else
                    nGridNormalOnLine = CommonHelper.SystemElementGridNormalOnlineNoIconNaming();
            }
            catch
            {
                nGridNormalOnLine = CommonHelper.SystemElementGridNormalOnlineNoIconNaming();//此时不要执行任何错误信息呆滞
            }
            return nGridNormalOnLine;
        }

        public static string GridTitleOnLine(string pOnLine)
        {
            string nGridTitleOnLine = "";
            try
            {
                if (int.Parse(pOnLine) == 1)
                    nGridTitleOnLine = CommonHelper.SystemElementGridTitleOnlineIconNaming();
                else
                    nGridTitleOnLine = CommonHelper.SystemElementGridTitleOnlineNoIconNaming();
            }
            catch
            {
                nGridTitleOnLine = CommonHelper.SystemElementGridTitleOnlineNoIconNaming();
            }
            return nGridTitleOnLine;
        }

        /// <summary>
        /// Returns 'v' for a value that parses to 1 and 'x' for anything else, including
        /// unparseable input.
        /// </summary>
        public static string RegisterDefault(string pRegisterDefault)
        {
            string nRegisterDefault = "";
            try
            {
                if (int.Parse(pRegisterDefault) == 1)
                    nRegisterDefault = "v";
                else
                    nRegisterDefault = "x";
            }
            catch
            {
                nRegisterDefault = "x";
            }
            return nRegisterDefault;
        }

        /// <summary>
        /// 附件
        /// </summary>
        public static string Attachment(string pAttachmentName, string pClientImagesLogicalPath)
        {
            string nAttachment = "";
            try
            {
                // pAttachmentName is a virtual path mapped to disk with Server.MapPath, and the
                // link is emitted only when that file exists. Any failure, such as having no
                // current request, gives an empty string.
                if (File.Exists(HttpContext.Current.Server.MapPath(pAttachmentName)))
                    nAttachment = string.Format("<a class='Icon' href='{0}'><img style='border:0px;' alt='Attachment' title='Attachment' src='{1}{2}' /></a>",
                        CommonHelper.HtmlEscape(pAttachmentName),
                        CommonHelper.HtmlEscape(pClientImagesLogicalPath),
                        CommonHelper.SystemElementAttachmentIconNaming());
                else
                    nAttachment = "";
            }
            catch
            {
                nAttachment = "";
            }
            return nAttachment;
        }

        public static string KnowledgeReferenceActivePageDirectorySelected(string pCurrentPageDirectoryID, string pActivePageDirectoryID)
        {
            string ReturnResult = "";

            try
            {
                // Returns 'checked' when the two ids match after trimming and ignoring case,
                // otherwise an empty string.
                if (pCurrentPageDirectoryID.Trim().ToLower() == pActivePageDirectoryID.Trim().ToLower())
                    ReturnResult = "checked";
                else
                    ReturnResult = "";
            }
            catch
            {
                ReturnResult = "";
            }

            return ReturnResult;
        }

        /// <summary>
        /// 没有题目
        /// </summary>
        public static string NoTitle(string pTitle)
        {
            try
            {
                // Null or whitespace-only titles are replaced by the NoTitle resource string;
                // other titles are returned untrimmed.
                if (pTitle == null)
                    pTitle = CommonHelper.GetResourceString("MenuBase_CS_MenuBase_NoTitle", "没有标题");
                else if (pTitle.Trim().Length == 0)
                    pTitle = CommonHelper.GetResourceString("MenuBase_CS_MenuBase_NoTitle", "没有标题");
            }
            catch
            { }

            return pTitle;
        }

        /// <summary>
        /// 概述小图标
        /// </summary>
        public static string OverviewIcon(string pClientImagesLogicalPath, string pOverview)
        {
            string ReturnResult = "";

            try
            {
                // Draws the overview image only when pOverview is non-null and ReplaceNullBool
                // reads it as true; otherwise the result is an empty string.
                if (pOverview != null && CommonHelper.ReplaceNullBool(pOverview))
                    ReturnResult = string.Format("<img style='margin-right:4px;position:relative;top:-3px;' src='{0}{1}' alt='{2}' title='{2}' />", CommonHelper.HtmlEscape(pClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementGridNormalOverviewIconNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeTree_CS_RenderKnowledgeTree_OverviewIcon", "概述")));
            }
            catch
            { }

            return ReturnResult;
        }

        public static string TopicStatusDescription(string pTopicStatus, string pTopicStatusDescription)
        {
            // Starts from the given description so that the catch path can return it.
            string ReturnResult = pTopicStatusDescription;
            try
            {
                // A non-blank description always wins. Otherwise status codes 1 to 6 pick a
                // resource label, and any other code falls back to the same label as 1; ('3', '')
                // gives the hot-topic label.
                if (pTopicStatusDescription.Trim().Length > 0)
                    ReturnResult = pTopicStatusDescription;
                else if (pTopicStatus.Trim() == "1")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚无跟贴");
                else if (pTopicStatus.Trim() == "2")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟贴");
                else if (pTopicStatus.Trim() == "3")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "热门贴");
                else if (pTopicStatus.Trim() == "4")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精华贴");
                else if (pTopicStatus.Trim() == "5")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "违禁贴");
                else if (pTopicStatus.Trim() == "6")
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置顶贴");
                else
                    ReturnResult = CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚无跟贴");
            }
            catch
            {
                ReturnResult = pTopicStatusDescription;
            }

            // Every outcome, including the caught one, is escaped with CommonHelper.HtmlEscape
            // before it is returned.
            return CommonHelper.HtmlEscape(ReturnResult);
        }

    }
}
