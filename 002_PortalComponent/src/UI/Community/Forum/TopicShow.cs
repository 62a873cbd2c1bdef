/*
 * Builds the HTML for one forum topic page: the topic, its follow-ups and a reply form at the end.
 * Render calls the TopicFollowUpSelect stored procedure with the topic id, user name and current
 * culture, and reads back three tables: command labels, topics and follow-ups. It links topics to
 * follow-ups through a DataRelation, then writes each topic's title bar, author header and
 * content, followed by that topic's follow-ups in the same layout. Which action links appear
 * depends on per-row flags the procedure returns. Callers set the properties or use a constructor,
 * call Render, then read TopicExist.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Threading;
using ICSharpCode.SharpZipLib;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Community.Forum
{
  /// <summary>
  /// Renders a topic thread as an HTML string. The base class supplies UserName, BaseUrl and
  /// ThisContextPage, which are used for the query and for every generated link.
  /// </summary>
  public class TopicShow : PortalComponentBase
  {
    /// <summary>
    /// Image URL prefix. Render appends file names to it directly, so it must end with a path
    /// separator. For example, "/img/" plus "tsi/" plus icon "hot" plus "_gt.png" gives
    /// "/img/tsi/hot_gt.png".
    /// </summary>
    private string mClientImagesLogicalPath = "";

    /// <summary>
    /// Passed as-is to RenderResource and FollowUpUI. Every use inside an HTML attribute goes
    /// through HtmlEscape first.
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
    /// The topic id sent as the TopicID parameter of TopicFollowUpSelect. The default of 0 is sent
    /// unchanged if it is never set.
    /// </summary>
    private int mTopicID = 0;

    public int TopicID
    {
      get
      {
        return mTopicID;
      }
      set
      {
        mTopicID = value;
      }
    }

    /// <summary>
    /// Search term whose presence switches title and content output to the highlight helpers. It
    /// must not be null, because Render calls Trim on it.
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

    /// <summary>
    /// Read this after Render. Render sets it to false when the topic table is missing or has no
    /// rows, and never sets it back to true.
    /// </summary>
    public bool TopicExist = true;

    /// <summary>
    /// Leaves every setting at its default. Set the properties before calling Render.
    /// </summary>
    public TopicShow()
    {
    }

    /// <summary>
    /// Copies the context values into the base properties and the fields that Render reads. The
    /// keyword stays empty, so no highlighting is applied.
    /// </summary>
    public TopicShow(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pTopicID)
    {
      this.UserName = pUserName;
      this.BaseUrl = pBaseUrl;
      this.ThisContextPage = pThisContextPage;
      this.mClientImagesLogicalPath = pClientImagesLogicalPath;
      this.mTopicID = pTopicID;
    }

    /// <summary>
    /// Chains to the five-argument constructor, then stores the keyword so Render routes title and
    /// content through the search highlight helpers.
    /// </summary>
    public TopicShow(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pTopicID, string pKeyword)
      : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pTopicID)
    {
      this.mKeyword = pKeyword;
    }

    /// <summary>
    /// Returns the full page fragment. The fragment starts with the UiBookmark anchor, and every
    /// generated link ends in #UiBookmark. Any exception is rethrown to the caller.
    /// </summary>
    public string Render()
    {
      StringBuilder mSB = null;
      // Names of the DataSet tables that are read below, listed in this order: labels, topics,
      // follow-ups. Render looks each table up by these exact strings.
      String[] mDataRotation = new String[] { "TopicCommand", "Topic", "FollowUp" };
      ExecuteStoredProcedure mESP = null;
      DataSet mDS = null;
      PortalHashTable mHT = null;
      DataTable mDT_TopicCommand = null;
      String mTopicCommandSetEliteTopic = null;
      String mTopicCommandSetTabooTopic = null;
      String mTopicCommandSetStickyTopic = null;
      DataTable mDT_Topic = null;
      DataTable mDT_FollowUp = null;
      DataColumn mDC_Topic_ID = null;
      DataColumn mDC_FollowUp_TopicID = null;
      DataRelation mDR_Topic_FollowUp = null;
      Int32 mRecNo_Topic = 0;
      Int32 mRecNo_FollowUp = 0;
      Int32 mForumID = 0;
      Int32 mCurrentTopicID = 0;
      Int32 mFollowUpID = 0;
      String mLink_TopicSetElite = null;
      String mLink_TopicSetTaboo = null;
      String mLink_TopicSetSticky = null;
      String mLink_TopicSetRevoke = null;
      String mLink_TopicMove = null;
      String mAction_TopicSetStatus = null;
      String mSplit = null;
      StringBuilder mTopicSB = null;
      String mLink_TopicDelete = null;
      String mLink_TopicModify = null;
      String mAction_TopicPrivilege = null;
      String mLink_User = null;
      String mUsonline = null;
      StringBuilder mUserSB = null;
      PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mPCRCG_UserHeader = null;
      String mTopicAttachmentName = null;
      StringBuilder mTopicContentSB = null;
      String mTopicAttachmentPath = null;
      String mTopicAttachmentNamePath = null;
      String mLink_TopicAttachmentMove = null;
      String mAction_FollowUpPrivilege = null;
      String mLink_FollowUpUser = null;
      String mUserOnline = null;
      StringBuilder mFollowUpUserSB = null;
      PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid mPCRCG_FollowUpUserHeader = null;
      String mFollowUpAttachmentName = null;
      StringBuilder mFollowUpContentSB = null;
      String mFollowUpAttachmentPath = null;
      String mFollowUpAttachmentNamePath = null;
      String mLink_FollowUpAttachmentMove = null;
      FollowUpUI mFollowUpUI = null;
  
      try
      {
        mSB = new StringBuilder();
        // The anchor that the #UiBookmark fragment on every action link points to. It is written
        // before any data is fetched, so it appears even when no topic is found.
        mSB.Append("<a name='UiBookmark' id='UiBookmark'></a>");

        // Stored procedure parameters: the topic id, the viewing user and the thread culture name
        // (for example "en-US"). The per-row Can* and Online flags read later come back from this
        // query.
        mHT = new PortalHashTable("TopicID", mTopicID);
        mHT.Add("User", UserName);
        mHT.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);

        mESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                          "TopicFollowUpSelect",
                                          mHT,
                                          mDataRotation);
        // Requests the result as a DataSet, which is needed so the three tables can be related
        // below.
        mDS = (DataSet)mESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);

        // Optional table of custom labels for the sticky, elite and taboo commands. Only its first
        // row is read.
        mDT_TopicCommand = mDS.Tables["TopicCommand"];

        // Start empty so that the blank check below applies both when the table is absent and when
        // a column holds null or spaces.
        mTopicCommandSetEliteTopic = "";
        mTopicCommandSetTabooTopic = "";
        mTopicCommandSetStickyTopic = "";
        if ((mDT_TopicCommand != null) && (mDT_TopicCommand.Rows.Count > 0))
        {
          mTopicCommandSetEliteTopic = CommonHelper.ReplaceNullString(mDT_TopicCommand.Rows[0]["TopicCommandSetEliteTopic"].ToString());
          mTopicCommandSetTabooTopic = CommonHelper.ReplaceNullString(mDT_TopicCommand.Rows[0]["TopicCommandSetTabooTopic"].ToString());
          mTopicCommandSetStickyTopic = CommonHelper.ReplaceNullString(mDT_TopicCommand.Rows[0]["TopicCommandSetStickyTopic"].ToString());
        }

        // A label that is empty or only whitespace falls back to the resource string, with the
        // built-in text as the final default. For example, a stored "  " is trimmed to length 0
        // and replaced.
        if (mTopicCommandSetEliteTopic.Trim().Length == 0) mTopicCommandSetEliteTopic = CommonHelper.GetResourceString("TopicShow_CS_Render_TopicSetElite", "设为精华");
        if (mTopicCommandSetTabooTopic.Trim().Length == 0) mTopicCommandSetTabooTopic = CommonHelper.GetResourceString("TopicShow_CS_Render_TopicSetTaboo", "设为违禁");
        if (mTopicCommandSetStickyTopic.Trim().Length == 0) mTopicCommandSetStickyTopic = CommonHelper.GetResourceString("TopicShow_CS_Render_TopicSetSticky", "置顶");

        // Both tables must be present. Their columns are dereferenced right away to build the
        // relation.
        mDT_Topic = mDS.Tables["Topic"];
        mDT_FollowUp = mDS.Tables["FollowUp"];

        mDC_Topic_ID = mDT_Topic.Columns["ID"];
        mDC_FollowUp_TopicID = mDT_FollowUp.Columns["TopicID"];

        // Parent Topic.ID maps to child FollowUp.TopicID. With the default constructor this also
        // creates a unique constraint on Topic.ID and a foreign key on FollowUp.TopicID. Duplicate
        // topic ids or follow-ups whose topic row is absent make the Add throw.
        mDR_Topic_FollowUp = new DataRelation("DataRelationTopicFollowUp", mDC_Topic_ID, mDC_FollowUp_TopicID);

        // The relation has to be registered before GetChildRows is used in the loop.
        mDT_Topic.ChildRelations.Add(mDR_Topic_FollowUp);

        mRecNo_Topic = 0;
        mRecNo_FollowUp = 0;
        mForumID = 0;
        mCurrentTopicID = 0;
        mFollowUpID = 0;

        if (mDT_Topic != null)
        {
          if (mDT_Topic.Rows.Count > 0)
          {
            // The procedure is keyed on a single topic id, but every row returned is rendered,
            // each with its own follow-ups.
            foreach (DataRow mDR_Topic in mDT_Topic.Rows)
            {
              mRecNo_Topic += 1;
              // Drives every topic link below. ForumID is needed only for the move link, so the
              // target page knows the source forum.
              mCurrentTopicID = CommonHelper.ReplaceNullInt(mDR_Topic["ID"].ToString());
              mForumID = CommonHelper.ReplaceNullInt(mDR_Topic["ForumID"].ToString());

              // Each status link is the same SetStatusTopic.aspx base URL, carrying the current
              // menu context in UI mode. Only the TopicStatus value differs: Elite, Taboo, Sticky
              // or Revoke.
              mLink_TopicSetElite = CommonHelper.AttachMenuContextPageMode2Url("SetStatusTopic.aspx",
                                                                               CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                               PageModeEnum.UI);
              mLink_TopicSetElite = string.Format("{0}&TopicID={1}&TopicStatus=Elite#UiBookmark",
                                                  mLink_TopicSetElite,
                                                  mCurrentTopicID);

              mLink_TopicSetTaboo = CommonHelper.AttachMenuContextPageMode2Url("SetStatusTopic.aspx",
                                                                               CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                               PageModeEnum.UI);
              mLink_TopicSetTaboo = string.Format("{0}&TopicID={1}&TopicStatus=Taboo#UiBookmark",
                                                  mLink_TopicSetTaboo,
                                                  mCurrentTopicID);

              mLink_TopicSetSticky = CommonHelper.AttachMenuContextPageMode2Url("SetStatusTopic.aspx",
                                                                                CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                PageModeEnum.UI);
              mLink_TopicSetSticky = string.Format("{0}&TopicID={1}&TopicStatus=Sticky#UiBookmark",
                                                   mLink_TopicSetSticky,
                                                   mCurrentTopicID);

              mLink_TopicSetRevoke = CommonHelper.AttachMenuContextPageMode2Url("SetStatusTopic.aspx",
                                                                                CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                PageModeEnum.UI);
              mLink_TopicSetRevoke = string.Format("{0}&TopicID={1}&TopicStatus=Revoke#UiBookmark",
                                                   mLink_TopicSetRevoke,
                                                   mCurrentTopicID);

              // The move/copy link also carries ForumID. For example, topic 42 in forum 7 gives
              // "...&TopicID=42&ForumID=7#UiBookmark".
              mLink_TopicMove = CommonHelper.AttachMenuContextPageMode2Url("MoveTopic.aspx",
                                                                           CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                           PageModeEnum.UI);
              mLink_TopicMove = string.Format("{0}&TopicID={1}&ForumID={2}#UiBookmark",
                                              mLink_TopicMove,
                                              mCurrentTopicID,
                                              mForumID);

              mAction_TopicSetStatus = "";
              // Only a flag value of exactly 1 shows the moderator bar. Any other value leaves the
              // cell empty.
              if (CommonHelper.ReplaceNullInt(mDR_Topic["CanSetStatus"].ToString()) == 1)
              {
                // The revoke fragment is reused as placeholder {4} in the next format. It appears
                // after Sticky, after Elite and after Taboo, so each status has its own undo link
                // next to it.
                mSplit = string.Format("&nbsp;(&nbsp;<a class='GridTitle' href='{0}'><b>{1}</b></a>&nbsp;)",
                                       mLink_TopicSetRevoke,
                                       CommonHelper.GetResourceString("TopicShow_CS_Render_TopicSetRevoke", "撤销"));

                // Order in the bar: move/copy, sticky, elite, taboo. Sticky is separated from move
                // by a bar, elite sits after a plain spacer, and the last two use the highlight
                // style.
                mAction_TopicSetStatus = string.Format("<a class='GridTitle' href='{0}'><b>{1}</b></a><span class='SeparatorS'>|</span><a class='GridTitle' href='{2}'><b>{3}</b></a>{4}<span class='Separator'>&nbsp;</span><a class='GridTitleHighlight' href='{5}'><b>{6}</b></a>{4}<span class='SeparatorS'>|</span><a class='GridTitleHighlight' href='{7}'><b>{8}</b></a>{4}",
                                                       mLink_TopicMove,
                                                       CommonHelper.GetResourceString("TopicShow_CS_Render_TopicMove", "移动/复制"),
                                                       mLink_TopicSetSticky,
                                                       mTopicCommandSetStickyTopic,
                                                       mSplit,
                                                       mLink_TopicSetElite,
                                                       mTopicCommandSetEliteTopic,
                                                       mLink_TopicSetTaboo,
                                                       mTopicCommandSetTabooTopic);
              }
              else
              {
                mAction_TopicSetStatus = "";
              }

              // Title bar: an icon cell filling 99% of the width, and a non-wrapping right cell
              // for the moderator actions.
              mTopicSB = new StringBuilder("");
              mTopicSB.AppendFormat("<table {0}><tr>",
                                     "width='100%' border='0' cellspacing='0' cellpadding='0'");
              // With a keyword, the title goes through SearchHighlightGridTitle instead of
              // HtmlEscape. The icon path and description are escaped either way.
              if (mKeyword.Trim().Length > 0)
              {
                mTopicSB.AppendFormat("<td style='width:99%;text-align:left;'><img src='{0}tsi/{1}_gt.png' alt='{2}' title='{2}' style='position:relative;top:3px;margin-right:15px;' /><span class='GridTitle' style='position:relative;top:2px;'><b>{3}</b></span></td>",
                                       CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                       CommonHelper.HtmlEscape(mDR_Topic["IconName"].ToString()),
                                       CommonHelper.HtmlEscape(mDR_Topic["DescriptionC"].ToString()),
                                       CommonHelper.SearchHighlightGridTitle(mDR_Topic["Title"].ToString(), mKeyword.Trim()));
              }
              else
              {
                mTopicSB.AppendFormat("<td style='width:99%;text-align:left;'><img src='{0}tsi/{1}_gt.png' alt='{2}' title='{2}' style='position:relative;top:3px;margin-right:15px;' /><span class='GridTitle' style='position:relative;top:2px;'><b>{3}</b></span></td>",
                                       CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                       CommonHelper.HtmlEscape(mDR_Topic["IconName"].ToString()),
                                       CommonHelper.HtmlEscape(mDR_Topic["DescriptionC"].ToString()),
                                       CommonHelper.HtmlEscape(mDR_Topic["Title"].ToString()));
              }
              // mAction_TopicSetStatus is inserted without escaping. Its links are built from
              // internal values and resource text.
              mTopicSB.AppendFormat("<td style='text-align:right;white-space:nowrap;'>{0}</td>",
                                     mAction_TopicSetStatus);
              mTopicSB.Append("<tr></table>");

              // Wraps the title bar in its own padded table, followed by a line break, before the
              // author header.
              mSB.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

              mSB.Append("<tr><td class='GridTitle'>\n");
              mSB.AppendFormat("{0}\n", mTopicSB.ToString());
              mSB.Append("</td></tr>\n");

              mSB.Append("</table>\n");

              mSB.Append("<br/>\n");

              // Delete uses the Confirm page mode. Modify, profile and status links use UI mode.
              mLink_TopicDelete = CommonHelper.AttachMenuContextPageMode2Url("DeleteTopic.aspx",
                                                                              CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                              PageModeEnum.Confirm);
              mLink_TopicDelete = string.Format("{0}&TopicID={1}#UiBookmark",
                                                mLink_TopicDelete,
                                                mCurrentTopicID);

              mLink_TopicModify = CommonHelper.AttachMenuContextPageMode2Url("ModifyTopic.aspx",
                                                                             CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                             PageModeEnum.UI);
              mLink_TopicModify = string.Format("{0}&TopicID={1}#UiBookmark",
                                                mLink_TopicModify,
                                                mCurrentTopicID);

              mAction_TopicPrivilege = "";
              // Delete and modify are shown together, and only when the row's CanModify flag is 1.
              if (CommonHelper.ReplaceNullInt(mDR_Topic["CanModify"].ToString()) == 1)
              {
                mAction_TopicPrivilege = string.Format("<a class='GridTitle' href='{0}'>{1}</a><span class='SeparatorS'>|</span><a class='GridTitle' href='{2}'>{3}</a>",
                                                       mLink_TopicDelete,
                                                       CommonHelper.GetResourceString("TopicShow_CS_Render_TopicDelete", "删除"),
                                                       mLink_TopicModify,
                                                       CommonHelper.GetResourceString("TopicShow_CS_Render_TopicModify", "编辑"));
              }
              else
              {
                mAction_TopicPrivilege = "";
              }

              // The user name is URL-encoded into the query string. The whole link is then
              // HTML-escaped again when placed in the href.
              mLink_User = CommonHelper.AttachMenuContextPageMode2Url("ShowUserProfile.aspx",
                                                                      CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                      PageModeEnum.UI);
              mLink_User = string.Format("{0}&Name={1}#UiBookmark",
                                         mLink_User,
                                         HttpContext.Current.Server.UrlEncode(CommonHelper.ReplaceNullString(mDR_Topic["User"].ToString())));

              // The online icon is added only when the row's Online flag is 1. Its file name comes
              // from SystemElementGridTitleOnlineIconNaming under the image prefix.
              mUsonline = "";
              if (CommonHelper.ReplaceNullInt(mDR_Topic["Online"].ToString()) == 1)
              {
                mUsonline = string.Format("<img style='border:solid 0px black;margin-left:2px;' src='{0}{1}' alt='{2}' title='{2}' />",
                                          CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                          CommonHelper.HtmlEscape(CommonHelper.SystemElementGridTitleOnlineIconNaming()),
                                          CommonHelper.HtmlEscape(CommonHelper.GetResourceString("TopicShow_CS_Render_UserOnline", "该用户在线")));
              }
              else
              {
                mUsonline = "";
              }

              mUserSB = new StringBuilder("");
              mUserSB.AppendFormat("<table {0}><tr>",
                                   "width='100%' border='0' cellspacing='0' cellpadding='0'");
              // Author header: the label, a profile link showing the capitalised user name, the
              // optional online icon, a separator and the post time. The text colour comes from
              // the GridTitleFontColor option.
              mUserSB.AppendFormat("<td style='width:99%;text-align:left;color:{0}'>{1}<a class='GridTitle' href='{2}'>{3}</a>{4}<span class='SeparatorS'>|</span>{5}{6}</td>",
                     CommonHelper.GetOption("GridTitleFontColor"),
                     CommonHelper.GetResourceString("TopicShow_CS_TopicUser", "发帖："),
                     CommonHelper.HtmlEscape(mLink_User),
                     CommonHelper.HtmlEscape(CommonHelper.Capital(CommonHelper.ReplaceNullString(mDR_Topic["User"].ToString()))),
                     mUsonline,
                     CommonHelper.GetResourceString("TopicShow_CS_TopicPostTime", "发帖时间："),
                     mDR_Topic["PostTime"].ToString());
              mUserSB.AppendFormat("<td style='text-align:right;white-space:nowrap;'>{0}</td>",
                                   mAction_TopicPrivilege);
              mUserSB.Append("<tr></table>");
              // The header markup is wrapped in the rounded-corner grid header and appended to the
              // output.
              mPCRCG_UserHeader = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                                                                                                      mUserSB.ToString());
              mSB.Append(mPCRCG_UserHeader.Render());

              // The attachment path is normalised through ReplaceNullString. It is used both for
              // inline rendering and for the file-existence check.
              mTopicAttachmentName = CommonHelper.ReplaceNullString(mDR_Topic["AttachmentName"].ToString());

              mTopicContentSB = new StringBuilder("");
              // A non-empty keyword routes the content through SearchHighlightGridNormal with the
              // trimmed keyword. Otherwise the stored content is inserted as it is. In both cases
              // RenderResource output for the attachment follows after a line break.
              if (mKeyword.Trim().Length > 0)
              {
                mTopicContentSB.AppendFormat("{0}<br/>{1}\n",
                                             CommonHelper.SearchHighlightGridNormal(mDR_Topic["Content"].ToString(), mKeyword.Trim()),
                                             CommonHelper.RenderResource(mClientImagesLogicalPath, mTopicAttachmentName, true, true, true, false));
              }
              else
              {
                mTopicContentSB.AppendFormat("{0}<br/>{1}\n",
                                             mDR_Topic["Content"].ToString(),
                                             CommonHelper.RenderResource(mClientImagesLogicalPath, mTopicAttachmentName, true, true, true, false));
              }

              // The copy-to-resource-tree option is offered only when the attachment maps to an
              // existing file on the server.
              if (File.Exists(HttpContext.Current.Server.MapPath(mTopicAttachmentName)))
              {
                // With CanMoveResource equal to 1 a working link is shown. Otherwise the same text
                // appears as an inert span whose tooltip gives the permission message.
                if (CommonHelper.ReplaceNullInt(mDR_Topic["CanMoveResource"].ToString()) == 1)
                {
                  // Splits the attachment path at its last slash. For "~/Upload/File/a.zip" the
                  // lazy match stops before "/a.zip", so the result is "~/Upload/File" plus "/".
                  // When there is no slash the match is empty and the result is just "/".
                  mTopicAttachmentPath = string.Format("{0}/",
                                                       Regex.Match(mTopicAttachmentName, @"[\s\S]+?(?=\/[^\/]+$)", RegexOptions.IgnoreCase).Value);
                  // Everything after the last slash, such as "a.zip". With no slash this is the
                  // whole name.
                  mTopicAttachmentNamePath = Regex.Match(mTopicAttachmentName, @"[^\/]+$", RegexOptions.IgnoreCase).Value;

                  // This target is built from BaseUrl and not relative to the current folder, so
                  // it resolves to the admin resource page from any forum page.
                  mLink_TopicAttachmentMove = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/MoveResource.aspx",
                                                                                                       BaseUrl),
                                                                                         CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                         PageModeEnum.UI);
                  // Clone=1 is sent together with the File directory kind and the split path and
                  // name, each URL-encoded.
                  mLink_TopicAttachmentMove = string.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}&Clone=1#UiBookmark",
                                                            mLink_TopicAttachmentMove,
                                                            HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
                                                            HttpContext.Current.Server.UrlEncode(mTopicAttachmentPath),
                                                            HttpContext.Current.Server.UrlEncode(mTopicAttachmentNamePath));

                  mTopicContentSB.Append("<br/>");
                  mTopicContentSB.AppendFormat("<a class='GridNormalHighlight' href='{0}'>{1}</a>",
                                               CommonHelper.HtmlEscape(mLink_TopicAttachmentMove),
                                               CommonHelper.GetResourceString("TopicShow_CS_AttachmentMove", "将附件复制到资源树"));
                }
                else
                {
                  mTopicContentSB.Append("<br/>");
                  mTopicContentSB.AppendFormat("<span title='{0}' style='cursor:pointer;'>{1}</span>",
                                               CommonHelper.HtmlEscape(CommonHelper.GetResourceString("TopicShow_CS_AttachmentMoveWarn", "需要系统管理员或编辑权限")),
                                               CommonHelper.GetResourceString("TopicShow_CS_AttachmentMove", "将附件复制到资源树"));
                }
              }

              // Content table: 20px padding, with the border widths produced by
              // TableCellBorderWidthStyle("BRL").
              mSB.AppendFormat("<table {0}>\n",
                                "width='100%' border='0' cellspacing='0' cellpadding='20'");

              mSB.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                                CommonHelper.TableCellBorderWidthStyle("BRL"));
              mSB.AppendFormat("{0}\n", mTopicContentSB.ToString());
              mSB.Append("</td></tr>\n");

              mSB.Append("</table>\n");

              mSB.Append("<br/>\n");

              // GetChildRows uses the relation to return only the follow-ups whose TopicID equals
              // this topic's ID. A topic with none skips straight to the next topic.
              foreach (DataRow mDR_FollowUp in mDR_Topic.GetChildRows(mDR_Topic_FollowUp))
              {
                mRecNo_FollowUp += 1;
                mFollowUpID = CommonHelper.ReplaceNullInt(mDR_FollowUp["ID"].ToString());

                // The topic link variables are reused for follow-up delete and modify, keyed by
                // FollowUpID instead of TopicID. They are rebuilt on each pass, so no topic link
                // leaks into a follow-up.
                mLink_TopicDelete = CommonHelper.AttachMenuContextPageMode2Url("DeleteFollowUp.aspx",
                                                                                CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                PageModeEnum.Confirm);
                mLink_TopicDelete = string.Format("{0}&FollowUpID={1}#UiBookmark",
                                                  mLink_TopicDelete,
                                                  mFollowUpID);

                mLink_TopicModify = CommonHelper.AttachMenuContextPageMode2Url("ModifyFollowUp.aspx",
                                                                               CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                               PageModeEnum.UI);
                mLink_TopicModify = string.Format("{0}&FollowUpID={1}#UiBookmark",
                                                  mLink_TopicModify,
                                                  mFollowUpID);

                // Each follow-up has its own CanModify flag, so edit rights are decided per reply.
                mAction_FollowUpPrivilege = "";
                if (CommonHelper.ReplaceNullInt(mDR_FollowUp["CanModify"].ToString()) == 1)
                {
                  mAction_FollowUpPrivilege = string.Format("<a class='GridTitle' href='{0}'>{1}</a><span class='SeparatorS'>|</span><a class='GridTitle' href='{2}'>{3}</a>",
                                                            mLink_TopicDelete,
                                                            CommonHelper.GetResourceString("TopicShow_CS_Render_FollowUpDelete", "删除"),
                                                            mLink_TopicModify,
                                                            CommonHelper.GetResourceString("TopicShow_CS_Render_FollowUpModify", "编辑"));
                }
                else
                {
                  mAction_FollowUpPrivilege = "";
                }

                // Same profile link scheme as the topic author: URL-encoded name in the query,
                // HTML-escaped in the href.
                mLink_FollowUpUser = CommonHelper.AttachMenuContextPageMode2Url("ShowUserProfile.aspx",
                                                                                CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                PageModeEnum.UI);
                mLink_FollowUpUser = string.Format("{0}&Name={1}#UiBookmark",
                                                   mLink_FollowUpUser,
                                                   HttpContext.Current.Server.UrlEncode(CommonHelper.ReplaceNullString(mDR_FollowUp["User"].ToString())));

                // The online marker depends on the follow-up row's own Online flag, not on the
                // topic author's.
                mUserOnline = "";
                if (CommonHelper.ReplaceNullInt(mDR_FollowUp["Online"].ToString()) == 1)
                {
                  mUserOnline = string.Format("<img style='border:solid 0px black;margin-left:2px;' src='{0}{1}' alt='{2}' title='{2}' />",
                                              CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                              CommonHelper.HtmlEscape(CommonHelper.SystemElementGridTitleOnlineIconNaming()),
                                              CommonHelper.HtmlEscape(CommonHelper.GetResourceString("TopicShow_CS_Render_UserOnline", "该用户在线")));
                }
                else
                {
                  mUserOnline = "";
                }

                // Same header layout as the topic author header, using the follow-up labels for
                // author and post time.
                mFollowUpUserSB = new StringBuilder("");
                mFollowUpUserSB.AppendFormat("<table {0}><tr>",
                                             "width='100%' border='0' cellspacing='0' cellpadding='0'");
                mFollowUpUserSB.AppendFormat("<td style='width:99%;text-align:left;color:{0}'>{1}<a class='GridTitle' href='{2}'>{3}</a>{4}<span class='SeparatorS'>|</span>{5}{6}</td>",
                       CommonHelper.GetOption("GridTitleFontColor"),
                       CommonHelper.GetResourceString("TopicShow_CS_FollowUpUser", "跟帖："),
                       CommonHelper.HtmlEscape(mLink_FollowUpUser),
                       CommonHelper.HtmlEscape(CommonHelper.Capital(CommonHelper.ReplaceNullString(mDR_FollowUp["User"].ToString()))),
                       mUserOnline,
                       CommonHelper.GetResourceString("TopicShow_CS_FollowUpPostTime", "跟帖时间："),
                       mDR_FollowUp["PostTime"].ToString());
                mFollowUpUserSB.AppendFormat("<td style='text-align:right;white-space:nowrap;'>{0}</td>",
                                             mAction_FollowUpPrivilege);
                mFollowUpUserSB.Append("<tr></table>");
                mPCRCG_FollowUpUserHeader = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                                                                                                                 mFollowUpUserSB.ToString());
                mSB.Append(mPCRCG_FollowUpUserHeader.Render());

                // The follow-up's own attachment is rendered and checked on disk the same way as
                // the topic attachment.
                mFollowUpAttachmentName = CommonHelper.ReplaceNullString(mDR_FollowUp["AttachmentName"].ToString());

                // Follow-up content is highlighted when a keyword is set, and inserted as stored
                // otherwise.
                mFollowUpContentSB = new StringBuilder("");
                if (mKeyword.Trim().Length > 0)
                {
                  mFollowUpContentSB.AppendFormat("{0}<br/>{1}\n",
                                                  CommonHelper.SearchHighlightGridNormal(mDR_FollowUp["Content"].ToString(), mKeyword),
                                                  CommonHelper.RenderResource(mClientImagesLogicalPath, mFollowUpAttachmentName, true, true, true, false));
                }
                else
                {
                  mFollowUpContentSB.AppendFormat("{0}<br/>{1}\n",
                                                  mDR_FollowUp["Content"].ToString(),
                                                  CommonHelper.RenderResource(mClientImagesLogicalPath, mFollowUpAttachmentName, true, true, true, false));
                }

                // The copy option appears only when the follow-up attachment exists as a file. The
                // permission flag is read from the parent topic row.
                if (File.Exists(HttpContext.Current.Server.MapPath(mFollowUpAttachmentName)))
                {
                  if (CommonHelper.ReplaceNullInt(mDR_Topic["CanMoveResource"].ToString()) == 1)
                  {

                    // Same last-slash split as for the topic attachment. For example,
                    // "~/Upload/File/b.png" gives "~/Upload/File/" and "b.png".
                    mFollowUpAttachmentPath = string.Format("{0}/",
                                                            Regex.Match(mFollowUpAttachmentName, @"[\s\S]+?(?=\/[^\/]+$)", RegexOptions.IgnoreCase).Value);
                    mFollowUpAttachmentNamePath = Regex.Match(mFollowUpAttachmentName, @"[^\/]+$", RegexOptions.IgnoreCase).Value;

                    mLink_FollowUpAttachmentMove = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/MoveResource.aspx",
                                                                                                            BaseUrl),
                                                                                              CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),
                                                                                              PageModeEnum.UI);
                    mLink_FollowUpAttachmentMove = string.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}&Clone=1#UiBookmark",
                                                               mLink_FollowUpAttachmentMove,
                                                               HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
                                                               HttpContext.Current.Server.UrlEncode(mFollowUpAttachmentPath),
                                                               HttpContext.Current.Server.UrlEncode(mFollowUpAttachmentNamePath));

                    mFollowUpContentSB.Append("<br/>");
                    mFollowUpContentSB.AppendFormat("<a class='GridNormalHighlight' href='{0}'>{1}</a>",
                                                    CommonHelper.HtmlEscape(mLink_FollowUpAttachmentMove),
                                                    CommonHelper.GetResourceString("TopicShow_CS_AttachmentMove", "将附件复制到资源树"));
                  }
                  else
                  {
                    mFollowUpContentSB.Append("<br/>");
                    mFollowUpContentSB.AppendFormat("<span title='{0}' style='cursor:pointer;'>{1}</span>",
                                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("TopicShow_CS_AttachmentMoveWarn", "需要系统管理员或编辑权限")),
                                                    CommonHelper.GetResourceString("TopicShow_CS_AttachmentMove", "将附件复制到资源树"));
                  }
                }

                // Same padded, bordered content table as the topic body, followed by a line break
                // before the next follow-up.
                mSB.AppendFormat("<table {0}>\n",
                                  "width='100%' border='0' cellspacing='0' cellpadding='20'");

                mSB.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                                  CommonHelper.TableCellBorderWidthStyle("BRL"));
                mSB.AppendFormat("{0}\n", mFollowUpContentSB.ToString());
                mSB.Append("</td></tr>\n");

                mSB.Append("</table>\n");

                mSB.Append("<br/>\n");
              }
              // Resets the follow-up counter before the next topic row.
              mRecNo_FollowUp = 0;
            }
            // Spacing before the reply form, which is added once after all topics.
            mSB.Append("<br/><br/>");

            // The reply form is rendered in Input mode with the same image prefix. It is added
            // only when at least one topic row exists.
            mFollowUpUI = new FollowUpUI(mClientImagesLogicalPath);
            mSB.Append(mFollowUpUI.Render(PageModeEnum.Input));
          }
          else
          {
            // An empty topic table leaves the output as the bookmark anchor alone.
            TopicExist = false;
          }
        }
        else
        {
          TopicExist = false;
        }
        // With no topic rows, the returned string contains only the anchor, and TopicExist tells
        // the caller.
        return (mSB.ToString());
      }
      catch (Exception e)
      {
        throw (e);
      }
    }

    /// <summary>
    /// Returns the stored procedure parameters that a fresh FollowUpUI builds, so a page holding a
    /// TopicShow can get the reply form's values without creating the form itself.
    /// </summary>
    public PortalHashTable BuildStoredProcedureParameterValues()
    {
      FollowUpUI mFollowUpUI = new FollowUpUI();
      return (mFollowUpUI.BuildStoredProcedureParameterValues());
    }

  }
}
