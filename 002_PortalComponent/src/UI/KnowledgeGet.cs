/*
 * Builds the HTML for one portal content page from a page directory and its knowledge items.
 * Render picks one of five stored procedures from the page name, item id, time tag and tag, reads
 * the Knowledge and PageDirectory result sets, and appends in order an editor bar, notices, either
 * an outline or the items in one of several layouts, comments, paging and wizard links. The public
 * properties and constructors hold the inputs Render reads, and Render writes
 * PageDirectoryMissing, ResourceReferenceExists and the active page name back.
 * BuildStoredProcedureParameterValues reads posted comment forms and sets CommentsCaptchaValid,
 * which Render later passes to Captcha.Render. GetKnowledgeTemplates lists a directory's
 * templates.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Web;
using System.Threading;
using System.Xml.Xsl;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI
{
    /// <summary>
    /// KnowledgeGet 的摘要说明
    /// </summary>
    public class KnowledgeGet : PortalComponentBase
    {
        /// <summary>
        /// KnowledgeTemplateLogicalPath
        /// </summary>
        public string KnowledgeTemplateLogicalPath = "";
        /// <summary>
        /// PageDirectoryMissing
        /// </summary>
        public bool PageDirectoryMissing = false;
        /// <summary>
        /// ResourceReferenceExists
        /// </summary>
        public bool ResourceReferenceExists = false;
        /// <summary>
        /// ResourceReferenceCounter
        /// </summary>
        public int ResourceReferenceCounter = -1;
        /// <summary>
        /// CommentsCaptchaValid
        /// </summary>
        public bool CommentsCaptchaValid = true;

        /// <summary>
        /// Page URL passed unchanged to KnowledgeReference and CommunityReference whenever Render
        /// expands an item's full content. Render reads it nowhere else, so it only affects how
        /// those resolvers build their output.
        /// </summary>
        private string mWholeUrl = "";
        /// <summary>
        /// WholeUrl
        /// </summary>
        public string WholeUrl
        {
            set { mWholeUrl = value; }
            get { return mWholeUrl; }
        }

        /// <summary>
        /// Prefix written directly in front of every icon file name that Render emits, with no
        /// separator added between them. It therefore has to end with the path separator the image
        /// URLs need, since the name from a SystemElement...IconNaming helper is appended to it as
        /// is.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// ClientImagesLogicalPath
        /// </summary>
        public string ClientImagesLogicalPath
        {
            set { mClientImagesLogicalPath = value; }
            get { return mClientImagesLogicalPath; }
        }

        /// <summary>
        /// Handed only to ResourceReference, which resolves file references inside an item's full
        /// content. Render does not use this path anywhere else.
        /// </summary>
        private string mResourceLogicalPath = "";
        /// <summary>
        /// ResourceLogicalPath
        /// </summary>
        public string ResourceLogicalPath
        {
            set { mResourceLogicalPath = value; }
            get { return mResourceLogicalPath; }
        }

        /// <summary>
        /// Navigation context that Render dereferences without null checks: it reads permissions,
        /// hidden flags, overview flags, titles and child lists of the active main, sub and page
        /// menus. Render needs it set, with all three active menus present, before it runs; it
        /// starts out null.
        /// </summary>
        private PortalComponent.UI.Menu.Menu mMenu = null;
        /// <summary>
        /// Menu
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu
        {
            set { mMenu = value; }
            get { return mMenu; }
        }

        /// <summary>
        /// Page directory name that chooses the query: blank after trimming sends Render to the
        /// home page procedure, anything else filters by this directory. Render overwrites it with
        /// the PageDirectoryName column of the first PageDirectory row, so every URL built later in
        /// Render, and any read of the property afterwards, uses the name the database returned.
        /// </summary>
        private string mActivePageMenuName = "";
        /// <summary>
        /// ActivePageMenuName
        /// </summary>
        public string ActivePageMenuName
        {
            set { mActivePageMenuName = value; }
            get { return mActivePageMenuName; }
        }

        /// <summary>
        /// Tag filter, used only when no item id is set and the time tag is incomplete. The value
        /// "[notag]", in any letter case and with surrounding spaces, is sent to the database as an
        /// empty tag, but the unmapped value is what goes into the tag paging link at the end of
        /// Render.
        /// </summary>
        private string mTag = "";
        /// <summary>
        /// Tag
        /// </summary>
        public string Tag
        {
            set { mTag = value; }
            get { return mTag; }
        }

        /// <summary>
        /// Year part of the time tag filter. It only takes effect when both it and TimeTagMonth are
        /// above zero; a positive year with month 0 falls through to the tag query or the plain
        /// directory query, and the paging link follows the same rule.
        /// </summary>
        private int mTimeTagYear = 0;
        /// <summary>
        /// TimeTagYear
        /// </summary>
        public int TimeTagYear
        {
            set { mTimeTagYear = value; }
            get { return mTimeTagYear; }
        }

        /// <summary>
        /// Month part of the time tag filter; zero or a negative value disables both the time tag
        /// query and the time tag paging link even when a year is set.
        /// </summary>
        private int mTimeTagMonth = 0;
        /// <summary>
        /// TimeTagMonth
        /// </summary>
        public int TimeTagMonth
        {
            set { mTimeTagMonth = value; }
            get { return mTimeTagMonth; }
        }

        /// <summary>
        /// Zero means a list page. A positive value makes Render call KnowledgeGetSingle, render
        /// the item in the full layout whatever the directory's presentation value, show the
        /// comments section, and use the pMixPresent meta line instead of pAuthorPresent.
        /// </summary>
        private int mKnowledgeID = 0;
        /// <summary>
        /// KnowledgeID
        /// </summary>
        public int KnowledgeID
        {
            set { mKnowledgeID = value; }
            get { return mKnowledgeID; }
        }

        /// <summary>
        /// Search term. When it is non-blank after trimming, Render highlights it through
        /// CommonHelper.SearchHighlight in titles, digests and full content, and passes it to
        /// KnowledgeReference and CommunityReference while expanding content.
        /// </summary>
        private string mKeyword = "";
        /// <summary>
        /// Keyword
        /// </summary>
        public string Keyword
        {
            set { mKeyword = value; }
            get { return mKeyword; }
        }

        /// <summary>
        /// One-based page of the item list. It is sent as the CurrentPage parameter to the home
        /// page, directory, tag and time tag procedures and set on the list Paging control;
        /// KnowledgeGetSingle does not receive it.
        /// </summary>
        private int mCurrentPage = 1;
        /// <summary>
        /// CurrentPage
        /// </summary>
        public int CurrentPage
        {
            set { mCurrentPage = value; }
            get { return mCurrentPage; }
        }

        /// <summary>
        /// One-based page of the comments list. It goes to KnowledgeCommentsGet as CurrentPage and
        /// is carried in the save, delete and batch-delete URLs, so a post comes back to the same
        /// comment page, and it is set on the comment Paging control.
        /// </summary>
        private int mCommentsCurrentPage = 1;
        /// <summary>
        /// CommentsCurrentPage
        /// </summary>
        public int CommentsCurrentPage
        {
            set { mCommentsCurrentPage = value; }
            get { return mCommentsCurrentPage; }
        }

        /// <summary>
        /// Selects the PrintFriendly CSS classes and icons, a different captcha class pair and
        /// print-friendly comment classes; it is also carried into generated links through
        /// AttachPrintFriendly2Url, a PrintFriendly query value, or a "?PrintFriendly=true" suffix.
        /// </summary>
        private bool mPrintFriendly = false;
        /// <summary>
        /// PrintFriendly
        /// </summary>
        public bool PrintFriendly
        {
            set { mPrintFriendly = value; }
            get { return mPrintFriendly; }
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet()
        {
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet(string pUserName,
                            string pBaseUrl,
                            string pThisContextPage,
                            string pWholeUrl,
                            string pClientImagesLogicalPath,
                            string pResourceLogicalPath,
                            PortalComponent.UI.Menu.Menu pMenu,
                            int pCurrentPage,
                            bool pPrintFriendly)
        {
            // This overload sets no page name, tag, time tag or item id, so unless those
            // properties are assigned before Render, the blank page name sends Render to the home
            // page procedure.
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mWholeUrl = pWholeUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mResourceLogicalPath = pResourceLogicalPath;
            mMenu = pMenu;
            mCurrentPage = pCurrentPage;
            mPrintFriendly = pPrintFriendly;
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet(string pUserName,
                            string pBaseUrl,
                            string pThisContextPage,
                            string pWholeUrl,
                            string pClientImagesLogicalPath,
                            string pResourceLogicalPath,
                            PortalComponent.UI.Menu.Menu pMenu,
                            string pActivePageMenuName,
                            string pTag,
                            int pTimeTagYear,
                            int pTimeTagMonth,
                            int pKnowledgeID,
                            int pCurrentPage,
                            bool pPrintFriendly)
        {
            // The inherited user, base URL and context page are set first, then the URL and path
            // context, then the filter values that decide which stored procedure Render calls.
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mWholeUrl = pWholeUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mResourceLogicalPath = pResourceLogicalPath;
            mMenu = pMenu;
            mCurrentPage = pCurrentPage;
            mPrintFriendly = pPrintFriendly;

            // Render applies these filters in this precedence: a blank page name beats everything,
            // then a non-zero item id, then a time tag with both parts positive, then a non-blank
            // tag, and finally the plain directory list.
            mActivePageMenuName = pActivePageMenuName;
            mTag = pTag;
            mTimeTagYear = pTimeTagYear;
            mTimeTagMonth = pTimeTagMonth;
            mKnowledgeID = pKnowledgeID;
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet(string pUserName,
                            string pBaseUrl,
                            string pThisContextPage,
                            string pWholeUrl,
                            string pClientImagesLogicalPath,
                            string pResourceLogicalPath,
                            PortalComponent.UI.Menu.Menu pMenu,
                            string pActivePageMenuName,
                            string pTag,
                            int pTimeTagYear,
                            int pTimeTagMonth,
                            int pKnowledgeID,
                            string pKeyword,
                            int pCurrentPage,
                            bool pPrintFriendly)
            : this(pUserName,
                   pBaseUrl,
                   pThisContextPage,
                   pWholeUrl,
                   pClientImagesLogicalPath,
                   pResourceLogicalPath,
                   pMenu,
                   pActivePageMenuName,
                   pTag,
                   pTimeTagYear,
                   pTimeTagMonth,
                   pKnowledgeID,
                   pCurrentPage,
                   pPrintFriendly)
        {
            // Chains to the fourteen-argument overload and then stores the keyword, so every other
            // field ends up exactly as that overload sets it.
            mKeyword = pKeyword;
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet(PortalComponent.UI.Menu.Menu pMenu)
        {
            // Only the menu is stored; the user, base URL, context page and paths keep their
            // defaults, so any links Render built from this instance would start from empty
            // prefixes.
            mMenu = pMenu;
        }

        /// <summary>
        /// KnowledgeGet
        /// </summary>
        public KnowledgeGet(string pUserName,
                            string pActivePageMenuName,
                            string pTag,
                            int pTimeTagYear,
                            int pTimeTagMonth,
                            int pKnowledgeID,
                            int pCurrentPage)
        {
            // Sets the user and filters but not BaseUrl, the context page, the image and resource
            // paths or the menu. Render dereferences the menu throughout, so the Menu property has
            // to be assigned before Render is called on an instance made this way.
            UserName = pUserName;
            mActivePageMenuName = pActivePageMenuName;
            mTag = pTag;
            mTimeTagYear = pTimeTagYear;
            mTimeTagMonth = pTimeTagMonth;
            mKnowledgeID = pKnowledgeID;
            mCurrentPage = pCurrentPage;
        }

        /// <summary>
        /// Render
        /// </summary>
        public string Render()
        {
            // Holds the finished HTML; it only receives the built page after every section has
            // been appended without an exception.
            string Result = "";
            try
            {
                // Every section is appended here in display order: editor bar and empty notice for
                // editors, the UiBookmark anchor, then either the hidden notice or header,
                // content, footer, paging and wizard, and finally the optional jump script.
                StringBuilder pResult = new StringBuilder();

                string pGetSqlCmd = "";
                PortalHashTable pGetParaAndValue = null;
                // Each branch builds its own parameter table because the five procedures take
                // different parameter sets; only the User parameter is added to all of them
                // afterwards. A page name that is blank after trimming selects the home page
                // procedure.
                if (mActivePageMenuName.Trim().Length > 0)
                {
                    if (mKnowledgeID == 0)
                    {
                        // Both parts must be positive for the time tag query; e.g. a positive year
                        // with month 0 skips this branch and the tag is checked next.
                        if (mTimeTagYear > 0 && mTimeTagMonth > 0)
                        {
                            pGetSqlCmd = "KnowledgeGetByTimeTag";
                            pGetParaAndValue = new PortalHashTable("PageDirectoryName", mActivePageMenuName);
                            pGetParaAndValue.Add("TimeTagYear", mTimeTagYear);
                            pGetParaAndValue.Add("TimeTagMonth", mTimeTagMonth);
                            // The current thread culture name, for example "en-US", is sent so the
                            // procedure can return rows for the active language; every procedure
                            // in this method receives the same value.
                            pGetParaAndValue.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                            pGetParaAndValue.Add("CurrentPage", mCurrentPage);
                        }
                        else if (mTag.Trim().Length > 0)
                        {
                            // A local copy, so the sentinel mapping below changes only the value
                            // sent to the database and leaves mTag intact for the tag paging link.
                            string pTag = mTag;
                            // Worked example: a tag of " [NoTag] " trims and lowercases to
                            // "[notag]", matches the sentinel, and is sent as an empty Tag
                            // parameter; any other tag is sent exactly as entered, including its
                            // spaces.
                            if (mTag.Trim().ToLower() == "[notag]".Trim().ToLower())
                            {
                                pTag = "";
                            }

                            pGetSqlCmd = "KnowledgeGetByTag";
                            pGetParaAndValue = new PortalHashTable("PageDirectoryName", mActivePageMenuName);
                            pGetParaAndValue.Add("Tag", pTag);
                            pGetParaAndValue.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                            pGetParaAndValue.Add("CurrentPage", mCurrentPage);
                        }
                        else
                        {
                            // No filter besides the directory itself: the directory's plain list
                            // for the requested page.
                            pGetSqlCmd = "KnowledgeGet";
                            pGetParaAndValue = new PortalHashTable("PageDirectoryName", mActivePageMenuName);
                            pGetParaAndValue.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                            pGetParaAndValue.Add("CurrentPage", mCurrentPage);
                        }
                    }
                    else
                    {
                        // A single item is requested by id within the directory; no CurrentPage
                        // parameter is sent because a single item is not paged.
                        pGetSqlCmd = "KnowledgeGetSingle";
                        pGetParaAndValue = new PortalHashTable("PageDirectoryName", mActivePageMenuName);
                        pGetParaAndValue.Add("KnowledgeID", mKnowledgeID);
                        pGetParaAndValue.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                    }
                }
                else
                {
                    // No directory name is sent on this path; if the PageDirectory result has a
                    // row, its PageDirectoryName is copied into mActivePageMenuName further down
                    // and drives every later URL.
                    pGetSqlCmd = "KnowledgeGetHomePage";
                    pGetParaAndValue = new PortalHashTable("Culture", Thread.CurrentThread.CurrentCulture.Name);
                    pGetParaAndValue.Add("CurrentPage", mCurrentPage);
                }
                // Added after the branch so all five procedures receive the current user name; an
                // empty name is what the permission checks below treat as a visitor who is not
                // logged in.
                pGetParaAndValue.Add("User", UserName);

                // The procedure's result sets are fetched below by these two names; a name that is
                // not present gives a null table from DataSet.Tables, which the following checks
                // allow for.
                string[] pTables = new String[] { "Knowledge", "PageDirectory" };
                ExecuteStoredProcedure pDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                pGetSqlCmd,
                                                                                pGetParaAndValue,
                                                                                pTables
                                                                               );
                // The DataSet return type is requested so both the item rows and the directory
                // settings come back from one call.
                DataSet pDataSet = (DataSet)pDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);

                // Either table can be null; the Knowledge table is checked before each use and the
                // PageDirectory table before its first row is read.
                DataTable pKnowledgeDataTable = pDataSet.Tables["Knowledge"];
                DataTable pPageDirectoryDataTable = pDataSet.Tables["PageDirectory"];
                // The flag is raised when the directory table is absent or empty, but Render does
                // not stop: it renders with the defaults below, and callers read the flag after
                // Render returns. Nothing in this class sets it back to false.
                if (pPageDirectoryDataTable == null)
                {
                    PageDirectoryMissing = true;
                }
                else
                {
                    if (pPageDirectoryDataTable.Rows.Count < 1)
                    {
                        PageDirectoryMissing = true;
                    }
                }

                // Defaults used when there is no directory row: empty strings, zero ids and false
                // switches, so the page renders without header, footer, template, title, labels,
                // related content or outline mode.
                string pPageDirectoryDirectory = "";
                //获取当前内容页目录ID
                int pPageDirectoryID = 0;
                //当前内容页的展现模式
                bool pIsOutlineModePresent = false;

                //当前内容页标题
                string pPageDirectoryTitle = "";
                //当前获得的知识内容采用什么模板
                string pPageDirectoryTemplate = "";
                //当前内容页横幅、导航区或者说是内容页头
                string pPageHeader = "";
                //当前内容页，横幅、导航区或者说是内容页尾
                string pPageFooter = "";

                //当前内容页的展现模式
                int pPresentation = 0;
                // Directory type code read from the Type column; Render only compares it with 1,
                // which adds the move up and move down links to each item's editor bar.
                int pType = 0;
                //当前内容页的默认滚动至内容选项
                bool pJumpToContent = false;
                //当前内容页是否显示标题内容
                bool pShowTitle = false;
                //当前内容页是否显示作者内容
                bool pShowAuthor = false;
                //当前内容页是否显示发布时间内容
                bool pShowUpdateTime = false;
                //当前内容页是否显示访问量内容
                bool pShowHitCount = false;
                //当前内容页是否显示评论量内容
                bool pShowComments = false;
                //当前内容页是否显示静态地址内容
                bool pShowStaticUrl = false;
                //当前内容页是否显示内容源码
                bool pShowKnowledgeHtml = false;
                //当前内容页是否显示相关内容模块
                bool pShowRelative = false;

                // Only the first PageDirectory row is read; any further rows are ignored.
                if (pPageDirectoryDataTable != null)
                {
                  if (pPageDirectoryDataTable.Rows.Count > 0)
                  {
                    pPageDirectoryDirectory =
                      CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["KnowledgeDirectory"].ToString());

                    // Numeric directory id, used as the Parent value in the add-content links and
                    // as PageDirectoryID in the outline toggle URL.
                    pPageDirectoryID = CommonHelper.ReplaceNullInt(pPageDirectoryDataTable.Rows[0]["PageDirectoryID"].ToString());

                    // Replaces the caller's page name with the stored one, so every later URL,
                    // edit link and paging link uses the database's spelling; on the home page
                    // path this is where the name first gets a value.
                    mActivePageMenuName =
                      CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["PageDirectoryName"].ToString());

                    // Stored outline flag. Together with an overview active page it sends Render
                    // down the outline branch, and it pre-checks the outline checkbox in the
                    // editor bar.
                    pIsOutlineModePresent =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["OutlineMode"].ToString(), false);

                    pPageDirectoryTitle
                      = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["Title"].ToString());

                    // Template name for the directory. When it is non-blank, a KnowledgeTemplate
                    // is loaded from KnowledgeTemplateLogicalPath for whichever layout is chosen,
                    // and its resolver replaces the built-in table markup.
                    pPageDirectoryTemplate =
                      CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["Template"].ToString());

                    pPageHeader
                      = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["PageHeader"].ToString());

                    pPageFooter =
                      CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["PageFooter"].ToString());

                    // Header fallback chain: the page's own header, then the sub directory header,
                    // then the main directory header. E.g. a blank page header and blank sub
                    // header with a filled main header yields the main header; a whitespace-only
                    // value counts as blank at each step.
                    if (pPageHeader.Trim().Length == 0)
                    {
                      pPageHeader
                        = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["SubDirectoryPageHeader"].ToString());
                      if (pPageHeader.Trim().Length == 0)
                      {
                        pPageHeader
                          = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["MainDirectoryPageHeader"].ToString());
                      }
                    }

                    // The footer uses the same three-level fallback independently of the header,
                    // so a page can inherit its header from one level and its footer from another.
                    if (pPageFooter.Trim().Length == 0)
                    {
                      pPageFooter
                        = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["SubDirectoryPageFooter"].ToString());
                      if (pPageFooter.Trim().Length == 0)
                      {
                        pPageFooter
                          = CommonHelper.ReplaceNullString(pPageDirectoryDataTable.Rows[0]["MainDirectoryPageFooter"].ToString());
                      }
                    }

                    // Type and presentation fall back to 0 through ReplaceNullInt when their
                    // columns are null; presentation 0 selects the full layout below.
                    pType =
                      CommonHelper.ReplaceNullInt(pPageDirectoryDataTable.Rows[0]["Type"].ToString());
                    //当前获得的知识内容采用什么展现模式
                    pPresentation =
                      CommonHelper.ReplaceNullInt(pPageDirectoryDataTable.Rows[0]["Presentation"].ToString());
                    //当前内容页标题内显示就的锚点
                    pJumpToContent =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["JumpToContent"].ToString(), false);
                    //当前内容页标题内选项
                    pShowTitle =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowTitle"].ToString(), false);
                    //当前内容页作者内选项
                    pShowAuthor =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowAuthor"].ToString(), false);
                    //当前内容页发布时间内选项
                    pShowUpdateTime =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowUpdateTime"].ToString(), false);
                    //当前内容页访问量内选项
                    pShowHitCount =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowHitCount"].ToString(), false);
                    //当前内容页评论量内选项
                    pShowComments =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowComments"].ToString(), false);
                    //当前内容页静态地址内选项
                    pShowStaticUrl =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowStaticUrl"].ToString(), false);
                    //当前内容页内容源码地址内选项
                    pShowKnowledgeHtml =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowKnowledgeHtml"].ToString(), false);
                    //当前内容页相关内容模块选项
                    pShowRelative =
                      CommonHelper.ReplaceNullBool(pPageDirectoryDataTable.Rows[0]["ShowRelative"].ToString(), false);
                  }
                }

                //显示编辑条
                if (mMenu.ActivePageMenu.EditorPermission == 1)
                {
                    // Editor links are built only when the active page grants editor permission 1.
                    // Each link starts from an admin page, gets the page name and UI mode from
                    // AttachMenuContextPageMode2Url, then extra query values, then the print flag.
                    string pAddOrdinaryContent =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/AddKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    // Ordinary content also needs the directory path. E.g. directory "a/b" and
                    // directory id 7 append "&KnowledgeDirectory=a/b&Parent=7#UiBookmark"; the
                    // path and id are inserted without URL encoding.
                    pAddOrdinaryContent = String.Format("{0}&KnowledgeDirectory={1}&Parent={2}#UiBookmark", pAddOrdinaryContent, pPageDirectoryDirectory, pPageDirectoryID);
                    pAddOrdinaryContent = CommonHelper.AttachPrintFriendly2Url(pAddOrdinaryContent, mPrintFriendly);

                    string pAddMultiMediaContent =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/AddMultiMedia.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    // The multimedia, map, online document and free code add pages take only the
                    // parent directory id, not the directory path.
                    pAddMultiMediaContent = String.Format("{0}&Parent={1}#UiBookmark", pAddMultiMediaContent, pPageDirectoryID);
                    pAddMultiMediaContent = CommonHelper.AttachPrintFriendly2Url(pAddMultiMediaContent, mPrintFriendly);

                    string pAddMapContent =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/AddMap.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    pAddMapContent = String.Format("{0}&Parent={1}#UiBookmark", pAddMapContent, pPageDirectoryID);
                    pAddMapContent = CommonHelper.AttachPrintFriendly2Url(pAddMapContent, mPrintFriendly);

                    string pAddOnlineDocContent =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/AddOnlineDoc.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    pAddOnlineDocContent = String.Format("{0}&Parent={1}#UiBookmark", pAddOnlineDocContent, pPageDirectoryID);
                    pAddOnlineDocContent = CommonHelper.AttachPrintFriendly2Url(pAddOnlineDocContent, mPrintFriendly);

                    string pAddFreeCodeContent =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/AddFreeCode.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    pAddFreeCodeContent = String.Format("{0}&Parent={1}#UiBookmark", pAddFreeCodeContent, pPageDirectoryID);
                    pAddFreeCodeContent = CommonHelper.AttachPrintFriendly2Url(pAddFreeCodeContent, mPrintFriendly);

                    string pEditPageDirectory =
                        CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                    // This link edits the directory itself rather than an item: it passes the
                    // active page menu's Directory and Item values plus
                    // OnPageModifyPageDirectory=true.
                    pEditPageDirectory =
                        String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory=true#UiBookmark",
                                      pEditPageDirectory,
                                      mMenu.ActivePageMenu.Directory,
                                      mMenu.ActivePageMenu.Item);
                    pEditPageDirectory = CommonHelper.AttachPrintFriendly2Url(pEditPageDirectory, mPrintFriendly);

                    string pPageEditBar = "";
                    #region
                    // Edit bar markup: an icon, five add links each followed by a bar separator,
                    // and the directory edit link last with no trailing separator. Only the
                    // tooltip text goes through HtmlEscape, because it sits inside a single-quoted
                    // attribute.
                    StringBuilder pPageEditBarStringBuilder = new StringBuilder("");
                    pPageEditBarStringBuilder.Append("<span style='float:left;'>");
                    pPageEditBarStringBuilder.AppendFormat("<img src='{0}{1}' style='margin-left:5px;margin-right:12px;position:relative;top:3px;'/>",
                                                            mClientImagesLogicalPath,
                                                            CommonHelper.SystemElementPageEditBarIconNaming());
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>",
                                                            pAddOrdinaryContent,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddOrdinaryContentDescription", "在当前页添加一项常规内容（使用所见即所得编辑器）")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddOrdinaryContentTitle", "在当前页添加常规内容")
                                                          );
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>",
                                                            pAddMultiMediaContent,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddMultiMediaDescription", "在当前页添加多媒体内容（视频，音频，Flash 动画等）")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddMultiMediaTitle", "多媒体内容")
                                                          );
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>",
                                                            pAddMapContent,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddMapDescription", "在当前页添加地图（谷歌地图，百度地图等）")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddMapTitle", "地图")
                                                          );
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>",
                                                            pAddOnlineDocContent,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddOnlineDocDescription", "在当前页添加在线文档（Word, Excel, PPT, PDF 等）")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddOnlineDocTitle", "在线文档")
                                                          );
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>",
                                                            pAddFreeCodeContent,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddFreeCodeDescription", "在当前页添加自由代码（任意第三方集成代码）")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AddFreeCodeTitle", "自由代码")
                                                          );
                    pPageEditBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a>",
                                                            pEditPageDirectory,
                                                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditPageDirectoryDescription", "编辑当前页属性")),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditPageDirectoryTitle", "编辑当前页属性")
                                                          );
                    // The whole bar is one left-floated span, so the outline checkbox floated
                    // right can share the same grid line.
                    pPageEditBarStringBuilder.Append("</span>\n");
                    pPageEditBar = pPageEditBarStringBuilder.ToString();
                    #endregion

                    // Outline checkbox markup. It stays empty unless the active page menu is an
                    // overview page and the level being outlined has at least two entries.
                    string pOutlineModePresent = "";
                    if (mMenu.ActivePageMenu.Overview)
                    {
                        // The checked attribute mirrors the stored OutlineMode flag, so the box
                        // shows the directory's current state when the page loads.
                        string OutlineModeChecked = "";
                        if (pIsOutlineModePresent)
                        {
                            OutlineModeChecked = "checked";
                        }
                        else
                        {
                            OutlineModeChecked = "";
                        }
                        string SetPageDirectoryContentOutlineModeUrl = CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/SetPageDirectoryContentOutlineMode.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                        // The toggle URL carries the directory id, the URL-encoded page address to
                        // return to, and the print flag; the checkbox's click script appends
                        // "&OutlineMode=" plus true or false from the box's checked state and
                        // navigates there.
                        SetPageDirectoryContentOutlineModeUrl = String.Format("{0}&PageDirectoryID={1}&RedirectBack={2}&PrintFriendly={3}", SetPageDirectoryContentOutlineModeUrl, pPageDirectoryID, System.Web.HttpContext.Current.Server.UrlEncode(mMenu.ActivePageMenu.Url), mPrintFriendly);
                        // When the active sub menu is itself an overview, the outline lists the
                        // main menu's sub menus, so at least two are required; otherwise it lists
                        // the sub menu's page menus and needs at least two of those. E.g. a main
                        // menu with a single sub menu gets no checkbox.
                        if (mMenu.ActiveSubMenu.Overview)
                        {
                            if (mMenu.ActiveMainMenu.SubMenus.Count >= 2)
                            {
                                pOutlineModePresent = String.Format("<span style='float:right;' title='{0}'><input class='radio' type='checkbox' id='checkOutlineMode' name='checkOutlineMode' style='margin-right:5px;' onclick='javascript:window.location=\"{1}&OutlineMode=\"+this.checked;' {2}/>{3}</span>",
                                                                       CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OutlineModeDescription", "将当前页设置为大纲模式")),
                                                                       SetPageDirectoryContentOutlineModeUrl,
                                                                       OutlineModeChecked,
                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OutlineModeTitle", "大纲模式")
                                                                   );
                            }
                        }
                        else
                        {
                            if (mMenu.ActivePageMenu.Overview && mMenu.ActiveSubMenu.PageMenus.Count >= 2)
                            {
                                pOutlineModePresent = String.Format("<span style='float:right;' title='{0}'><input class='radio' type='checkbox' id='checkOutlineMode' name='checkOutlineMode' style='margin-right:5px;' onclick='javascript:window.location=\"{1}&OutlineMode=\"+this.checked;' {2}/>{3}</span>",
                                                                       CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OutlineModeDescription", "将当前页设置为大纲模式")),
                                                                       SetPageDirectoryContentOutlineModeUrl,
                                                                       OutlineModeChecked,
                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OutlineModeTitle", "大纲模式")
                                                                   );
                            }
                        }
                    }

                    // The edit bar and the right-floated checkbox share one PagingSa grid,
                    // followed by a line break before the rest of the page.
                    PortalRoundCornerGrid pPageEditBarPortalRoundCornerGrid =
                        new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa,
                                                  String.Format("{0}{1}", pPageEditBar, pOutlineModePresent)
                                                 );
                    pResult.Append(pPageEditBarPortalRoundCornerGrid.Render());
                    pResult.Append("<br/>");

                    //空目录提示
                    bool IsKnowledgeContentEmpty = true;
                    // Empty-directory notice, drawn only inside the editor block: the Knowledge
                    // table counts as empty when it is null or has no rows.
                    string pKnowledgeDirectory = "";
                    string pKnowledgeDirectoryUrl = "";
                    if (pKnowledgeDataTable != null)
                    {
                        if (pKnowledgeDataTable.Rows.Count > 0)
                        {
                            IsKnowledgeContentEmpty = false;
                        }
                    }
                    // Location label for the notice. Overview sub and page means the main
                    // directory, an overview page under a normal sub means the sub directory,
                    // anything else the page directory; e.g. a normal page "Intro" under main
                    // "Docs" and sub "Guide" shows "Docs / Guide / Intro".
                    if (mMenu.ActiveSubMenu.Overview && mMenu.ActivePageMenu.Overview)
                    {
                        pKnowledgeDirectory = String.Format("{0} ({1})",
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainDirectory", "主目录"),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainMenu", "主菜单")
                                                           );
                        pKnowledgeDirectoryUrl = String.Format("{0}", mMenu.ActiveMainMenu.Title);
                    }
                    else if (!mMenu.ActiveSubMenu.Overview && mMenu.ActivePageMenu.Overview)
                    {
                        pKnowledgeDirectory = String.Format("{0} ({1})",
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubDirectory", "子目录"),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubMenu", "子菜单")
                                                           );
                        pKnowledgeDirectoryUrl = String.Format("{0} / {1}", mMenu.ActiveMainMenu.Title, mMenu.ActiveSubMenu.Title);
                    }
                    else
                    {
                        pKnowledgeDirectory = String.Format("{0} ({1})",
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageDirectory", "页目录"),
                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageMenu", "页菜单")
                                                           );
                        pKnowledgeDirectoryUrl = String.Format("{0} / {1} / {2}", mMenu.ActiveMainMenu.Title, mMenu.ActiveSubMenu.Title, mMenu.ActivePageMenu.Title);
                    }
                    // Decided from the raw row count, so a directory whose rows are all later
                    // filtered out as hidden or unapproved does not get the notice.
                    if (IsKnowledgeContentEmpty)
                    {
                        string pNormalModeEmptyPage =
                            String.Format("<div style='line-height:25px;padding:50px;padding-right:100px;'><img src='{0}{1}' style='margin-right:40px;margin-bottom:200px;float:left;' />{2} {3} <b>{4}</b> {5}<br/>{6}</div>",
                                          mClientImagesLogicalPath,
                                          CommonHelper.SystemElementGridNormalExplanationIconNaming(),
                                          CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EmptyPageInstruction1", "当前页位于"),
                                          pKnowledgeDirectory,
                                          pKnowledgeDirectoryUrl,
                                          CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EmptyPageInstruction2", "下"),
                                          CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EmptyPageInstruction3", "您可以进行以下操作...")
                                         );
                        PortalRoundCornerGrid pEmptyPagePortalRoundCornerGrid =
                            new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid,
                                                      pNormalModeEmptyPage
                                                     );
                        pResult.Append(pEmptyPagePortalRoundCornerGrid.Render());
                    }
                    //End の 空目录提示
                }

                //显示知识内容
                pResult.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                // Hidden notice: if any of the three levels is hidden, not hidden only in
                // navigation, and grants this user no editor permission, the notice replaces all
                // content. E.g. a hidden sub menu with HiddenInNavigationOnly false shows the
                // notice to a visitor, while a user with editor permission 1 on that sub menu
                // passes.
                if ((mMenu.ActiveMainMenu.Hidden &&
                     !mMenu.ActiveMainMenu.HiddenInNavigationOnly &&
                     mMenu.ActiveMainMenu.EditorPermission != 1) ||
                    (mMenu.ActiveSubMenu.Hidden &&
                     !mMenu.ActiveSubMenu.HiddenInNavigationOnly &&
                     mMenu.ActiveSubMenu.EditorPermission != 1) ||
                    (mMenu.ActivePageMenu.Hidden &&
                     !mMenu.ActivePageMenu.HiddenInNavigationOnly &&
                     mMenu.ActivePageMenu.EditorPermission != 1))
                {
                    // The notice holds only the icon and the localized explanation; header,
                    // footer, paging and wizard are all skipped on this path.
                    string pHidden = String.Format("<div style='line-height:22px;padding:15px;'><img src='{0}{1}' style='margin-right:20px;margin-bottom:20px;float:left;position:relative;top:8px;' />{2}</div>",
                                                   mClientImagesLogicalPath,
                                                   CommonHelper.SystemElementGridNormalExplanationIconNaming(),
                                                   CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MainMenuSubMenuPageMenuHiddenExplanation", "您访问的页面所在的目录或其上级目录被设置为隐藏或正在审核")
                                                  );
                    PortalRoundCornerGrid pHiddenPortalRoundCornerGrid =
                        new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid,
                                                  pHidden
                                                 );
                    pResult.Append(pHiddenPortalRoundCornerGrid.Render());
                }
                else
                {
                    // Page count for the list Paging control. It stays 1 when there are no
                    // Knowledge rows and is otherwise overwritten by each row's PageCount, so the
                    // last row's value is the one used.
                    int KnowledgePages = 1;
                    //内容页头操作区
                    if (pPageHeader.Trim().Length > 0)
                    {
                        // The page header is inserted raw into a full-width table cell ahead of
                        // the content, followed by a line break.
                        pResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pResult.AppendFormat("<tr><td>{0}</td></tr>\n", pPageHeader);
                        pResult.Append("</table>\n\n");
                        pResult.Append("<br/>");
                    }
                    //内容页操作区结束

                    KnowledgeTemplate pKnowledgeTemplate = null;
                    // Outline branch: it needs both the stored OutlineMode flag and an overview
                    // active page, and it lists links to sibling pages and their item titles
                    // instead of this directory's own items.
                    if (pIsOutlineModePresent && mMenu.ActivePageMenu.Overview)
                    {
                        if (pPageDirectoryTemplate.Trim().Length > 0)
                        {
                            // The outline is resolved through the normal-layout template, loaded
                            // in mode 1, when the directory names a template.
                            pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 1);
                        }

                        StringBuilder pOutlineStringBuilder = new StringBuilder("");
                        string pTitle = "";
                        // Main-level outline, used when both the sub and the page are overviews:
                        // each non-overview sub menu of the main menu becomes a heading followed
                        // by its page menus and their item titles.
                        if (mMenu.ActiveSubMenu.Overview && mMenu.ActivePageMenu.Overview)
                        {
                            if (mMenu.ActiveMainMenu != null)
                            {
                                // The main menu's title, passed through ReflectionMethods.NoTitle,
                                // becomes the title slot of the template.
                                pTitle = ReflectionMethods.NoTitle(mMenu.ActiveMainMenu.Title);
                                if (mMenu.ActiveMainMenu.SubMenus.Count > 0)
                                {
                                    foreach (SubMenu pSubMenu in mMenu.ActiveMainMenu.SubMenus)
                                    {
                                        if (!pSubMenu.Overview)
                                        {
                                            // A sub menu with an overview page gets a linked
                                            // heading plus its own item titles; one without gets a
                                            // plain heading and no titles of its own.
                                            if (pSubMenu.OverviewPageMenu != null)
                                            {
                                                string pDisplayNormalModeHiddenClass = "";
                                                if (pSubMenu.Hidden)
                                                {
                                                    // Hidden sub menus stay in the outline but are drawn
                                                    // at 60 percent opacity, using three alternative
                                                    // opacity declarations for different browsers.
                                                    pDisplayNormalModeHiddenClass = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                                }
                                                pOutlineStringBuilder.AppendFormat("<p class='Outline SubDirectoryOutline' {0}><a href='{1}'>{2}</a></p> \n",
                                                                                   pDisplayNormalModeHiddenClass,
                                                                                   CommonHelper.HtmlEscape(pSubMenu.Url),
                                                                                   ReflectionMethods.NoTitle(pSubMenu.Title)
                                                                                  );

                                                // One KnowledgeGetTitles call per sub menu that has
                                                // an overview page, so an outline over N such sub
                                                // menus costs N extra database round trips.
                                                PortalHashTable pGetTitlesPara = new PortalHashTable("User", UserName);
                                                pGetTitlesPara.Add("PageDirectoryName", pSubMenu.OverviewPageMenu.Name);
                                                pGetTitlesPara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                                ExecuteStoredProcedure pTitlesDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                                                      "KnowledgeGetTitles",
                                                                                                                      pGetTitlesPara
                                                                                                                     );
                                                DataTable pTitlesDataTable = (DataTable)pTitlesDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                                if (pTitlesDataTable != null)
                                                {
                                                    // Titles are listed only when the directory has at
                                                    // least two items. E.g. one row leaves just the
                                                    // heading, two rows give a two-entry list.
                                                    if (pTitlesDataTable.Rows.Count >= 2)
                                                    {
                                                        pOutlineStringBuilder.Append("<ul class='KnowledgeOutline'>");
                                                        foreach (DataRow pRow in pTitlesDataTable.Rows)
                                                        {
                                                            pOutlineStringBuilder.Append("<li>\n");

                                                            bool IsKnowledgeDataHidden = CommonHelper.ReplaceNullBool(pRow["Hidden"].ToString(), false);

                                                            int IsKnowledgeDataApproved = 0;
                                                            // With the KnowledgeApprove option "true", a null
                                                            // Approved column counts as 0, not approved; with
                                                            // the option off it counts as 1. The option is read
                                                            // again at each check in this loop.
                                                            if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                            {
                                                                IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 0);
                                                            }
                                                            else
                                                            {
                                                                IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 1);
                                                            }

                                                            // Wrappers open Hidden first, then UnApproved, and
                                                            // close in the reverse order after the link, so the
                                                            // tables nest correctly; the UnApproved wrapper is
                                                            // only used while approval is switched on.
                                                            if (IsKnowledgeDataHidden)
                                                            {
                                                                pOutlineStringBuilder.AppendFormat("<table class='Hidden'><tr><td>\n");
                                                            }
                                                            if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                            {
                                                                pOutlineStringBuilder.AppendFormat("<table class='UnApproved'><tr><td>\n");
                                                            }

                                                            // Item link pattern
                                                            // {BaseUrl}{ContentUrlEntry}/{culture}/{page}_k{id}.aspx.
                                                            // E.g. culture "en-US", page "Guide" and id 42 end
                                                            // in "/en-US/Guide_k42.aspx", pointing into the sub
                                                            // menu's overview page directory.
                                                            string pHyperLink = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                                              BaseUrl,
                                                                                              CommonHelper.ContentUrlEntry,
                                                                                              Thread.CurrentThread.CurrentCulture.Name,
                                                                                              pSubMenu.OverviewPageMenu.Name,
                                                                                              CommonHelper.ReplaceNullInt(pRow["ID"].ToString())
                                                                                             );
                                                            pOutlineStringBuilder.AppendFormat("<a href='{0}'>{1}</a>\n",
                                                                                               CommonHelper.HtmlEscape(pHyperLink),
                                                                                               ReflectionMethods.NoTitle(CommonHelper.ReplaceNullString(pRow["Title"].ToString())));

                                                            if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                            {
                                                                pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                            }
                                                            if (IsKnowledgeDataHidden)
                                                            {
                                                                pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                            }

                                                            pOutlineStringBuilder.Append("</li>\n");
                                                        }
                                                        pOutlineStringBuilder.Append("</ul> \n");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // No overview page to link to, so the heading is
                                                // plain text, still dimmed when the sub menu is
                                                // hidden.
                                                string pDisplayNormalModeHiddenClass = "";
                                                if (pSubMenu.Hidden)
                                                {
                                                    pDisplayNormalModeHiddenClass = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                                }
                                                pOutlineStringBuilder.AppendFormat("<p class='Outline SubDirectoryOutline' {0}>{1}</p> \n",
                                                                                   pDisplayNormalModeHiddenClass,
                                                                                   ReflectionMethods.NoTitle(pSubMenu.Title)
                                                                                  );
                                            }

                                            // The page menus of this sub menu are indented 10px
                                            // under its heading; overview page menus are skipped.
                                            pOutlineStringBuilder.Append("<div style='padding-left:10px;'> \n");
                                            foreach (PageMenu pPageMenu in pSubMenu.PageMenus)
                                            {
                                                if (!pPageMenu.Overview)
                                                {
                                                    string pDisplayNormalModeHiddenClass = "";
                                                    if (pPageMenu.Hidden)
                                                    {
                                                        pDisplayNormalModeHiddenClass = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                                    }
                                                    pOutlineStringBuilder.AppendFormat("<p class='Outline PageDirectoryOutline' {0}><a href='{1}'>{2}</a></p> \n",
                                                                                       pDisplayNormalModeHiddenClass,
                                                                                       CommonHelper.HtmlEscape(pPageMenu.Url),
                                                                                       ReflectionMethods.NoTitle(pPageMenu.Title)
                                                                                      );

                                                    // One titles query per non-overview page menu. The
                                                    // list follows the same rules as for sub menus: at
                                                    // least two titles, Hidden and UnApproved wrappers,
                                                    // and links into that page menu's directory.
                                                    PortalHashTable pGetTitlesPara = new PortalHashTable("User", UserName);
                                                    pGetTitlesPara.Add("PageDirectoryName", pPageMenu.Name);
                                                    pGetTitlesPara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                                    ExecuteStoredProcedure pTitlesDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                                                          "KnowledgeGetTitles",
                                                                                                                          pGetTitlesPara
                                                                                                                         );
                                                    DataTable pTitlesDataTable = (DataTable)pTitlesDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                                    if (pTitlesDataTable != null)
                                                    {
                                                        if (pTitlesDataTable.Rows.Count >= 2)
                                                        {
                                                            pOutlineStringBuilder.Append("<ul class='KnowledgeOutline'>");
                                                            foreach (DataRow pRow in pTitlesDataTable.Rows)
                                                            {
                                                                pOutlineStringBuilder.Append("<li>\n");

                                                                bool IsKnowledgeDataHidden = CommonHelper.ReplaceNullBool(pRow["Hidden"].ToString(), false);

                                                                int IsKnowledgeDataApproved = 0;
                                                                if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                                {
                                                                    IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 0);
                                                                }
                                                                else
                                                                {
                                                                    IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 1);
                                                                }

                                                                if (IsKnowledgeDataHidden)
                                                                {
                                                                    pOutlineStringBuilder.AppendFormat("<table class='Hidden'><tr><td>\n");
                                                                }
                                                                if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                                {
                                                                    pOutlineStringBuilder.AppendFormat("<table class='UnApproved'><tr><td>\n");
                                                                }

                                                                string pHyperLink = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                                                  BaseUrl,
                                                                                                  CommonHelper.ContentUrlEntry,
                                                                                                  Thread.CurrentThread.CurrentCulture.Name,
                                                                                                  pPageMenu.Name,
                                                                                                  CommonHelper.ReplaceNullInt(pRow["ID"].ToString())
                                                                                                 );

                                                                // This variant appends no newline after the anchor;
                                                                // the rendered HTML is otherwise the same as in the
                                                                // sub menu list.
                                                                pOutlineStringBuilder.AppendFormat("<a href='{0}'>{1}</a>",
                                                                                                   CommonHelper.HtmlEscape(pHyperLink),
                                                                                                   ReflectionMethods.NoTitle(CommonHelper.ReplaceNullString(pRow["Title"].ToString())));

                                                                if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                                {
                                                                    pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                                }
                                                                if (IsKnowledgeDataHidden)
                                                                {
                                                                    pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                                }

                                                                pOutlineStringBuilder.Append("</li>\n");
                                                            }
                                                            pOutlineStringBuilder.Append("</ul> \n");
                                                        }
                                                    }
                                                }
                                            }
                                            pOutlineStringBuilder.Append("</div> \n");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Sub-level outline, used when only the page is an overview: it lists
                            // the active sub menu's page menus with their item titles, and the sub
                            // menu's title fills the title slot. The main and sub menus are
                            // checked for null first.
                            if (mMenu.ActivePageMenu.Overview && mMenu.ActiveMainMenu != null && mMenu.ActiveSubMenu != null)
                            {
                                pTitle = ReflectionMethods.NoTitle(mMenu.ActiveSubMenu.Title);
                                if (mMenu.ActiveSubMenu.PageMenus.Count > 0)
                                {
                                    foreach (PageMenu pPageMenu in mMenu.ActiveSubMenu.PageMenus)
                                    {
                                        if (!pPageMenu.Overview)
                                        {
                                            string pDisplayNormalModeHiddenClass = "";
                                            if (pPageMenu.Hidden)
                                            {
                                                pDisplayNormalModeHiddenClass = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                            }
                                            pOutlineStringBuilder.AppendFormat("<p class='Outline PageDirectoryOutline' {0}><a href='{1}'>{2}</a></p> \n",
                                                                               pDisplayNormalModeHiddenClass,
                                                                               CommonHelper.HtmlEscape(pPageMenu.Url),
                                                                               ReflectionMethods.NoTitle(pPageMenu.Title)
                                                                              );

                                            PortalHashTable pGetTitlesPara = new PortalHashTable("User", UserName);
                                            pGetTitlesPara.Add("PageDirectoryName", pPageMenu.Name);
                                            pGetTitlesPara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                            ExecuteStoredProcedure pTitlesDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                                                  "KnowledgeGetTitles",
                                                                                                                  pGetTitlesPara
                                                                                                                 );
                                            DataTable pTitlesDataTable = (DataTable)pTitlesDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                            if (pTitlesDataTable != null)
                                            {
                                                if (pTitlesDataTable.Rows.Count >= 2)
                                                {
                                                    pOutlineStringBuilder.Append("<ul class='KnowledgeOutline'>");
                                                    foreach (DataRow pRow in pTitlesDataTable.Rows)
                                                    {
                                                        pOutlineStringBuilder.Append("<li>\n");

                                                        bool IsKnowledgeDataHidden = CommonHelper.ReplaceNullBool(pRow["Hidden"].ToString(), false);

                                                        int IsKnowledgeDataApproved = 0;
                                                        if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                        {
                                                            IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 0);
                                                        }
                                                        else
                                                        {
                                                            IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 1);
                                                        }

                                                        if (IsKnowledgeDataHidden)
                                                        {
                                                            pOutlineStringBuilder.AppendFormat("<table class='Hidden'><tr><td>\n");
                                                        }
                                                        if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                        {
                                                            pOutlineStringBuilder.AppendFormat("<table class='UnApproved'><tr><td>\n");
                                                        }

                                                        string pHyperLink = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                                          BaseUrl,
                                                                                          CommonHelper.ContentUrlEntry,
                                                                                          Thread.CurrentThread.CurrentCulture.Name,
                                                                                          pPageMenu.Name,
                                                                                          CommonHelper.ReplaceNullInt(pRow["ID"].ToString())
                                                                                         );

                                                        pOutlineStringBuilder.AppendFormat("<a href='{0}'>{1}</a>",
                                                                                           CommonHelper.HtmlEscape(pHyperLink),
                                                                                           ReflectionMethods.NoTitle(CommonHelper.ReplaceNullString(pRow["Title"].ToString())));

                                                        if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                                        {
                                                            pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                        }
                                                        if (IsKnowledgeDataHidden)
                                                        {
                                                            pOutlineStringBuilder.AppendFormat("</td></tr></table>\n");
                                                        }

                                                        pOutlineStringBuilder.Append("</li>\n");
                                                    }
                                                    pOutlineStringBuilder.Append("</ul> \n");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // With a template, the outline fills the eighth argument of the
                        // normal-layout resolver and the other slots stay empty; without one, the
                        // outline HTML is appended as is.
                        if (pKnowledgeTemplate != null)
                        {
                            pResult.Append(pKnowledgeTemplate.NormalModeKnowledgeTemplateResolve(pTitle,
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 pOutlineStringBuilder.ToString(),
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 "",
                                                                                                 ""
                                                                                                )
                                          );
                        }
                        else
                        {
                            pResult.Append(pOutlineStringBuilder.ToString());
                        }
                    }
                    else
                    {
                        // Item branch. Rows are rendered into pTempContentResult first, so that
                        // the title-list template can wrap the whole block once after the loop.
                        StringBuilder pTempContentResult = new StringBuilder("");
                        // Set when any row gives the user manage rights; it makes Render emit the
                        // delete-file toggle script once, before the content.
                        bool IsEditBarDisplayed = false;
                        if (pKnowledgeDataTable != null)
                        {
                            if (pKnowledgeDataTable.Rows.Count > 0)
                            {
                                foreach (DataRow pRow in pKnowledgeDataTable.Rows)
                                {
                                    // Read from every row, including rows filtered out below, so
                                    // the last row's PageCount, defaulting to 1, is what the
                                    // paging control gets.
                                    KnowledgePages = CommonHelper.ReplaceNullInt(pRow["PageCount"].ToString(), 1);
                                    bool IsKnowledgeDataHidden = CommonHelper.ReplaceNullBool(pRow["Hidden"].ToString(), false);
                                    int IsKnowledgeDataApproved = 0;
                                    if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() ==
                                        "true")
                                    {
                                        IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 0);
                                    }
                                    else
                                    {
                                        IsKnowledgeDataApproved = CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 1);
                                    }
                                    string pApproveMessage = CommonHelper.ReplaceNullString(pRow["ApproveMessage"].ToString());
                                    string pApprovedBy = CommonHelper.ReplaceNullString(pRow["ApprovedBy"].ToString());
                                    // Item type selects the edit page and any delete-file checkbox
                                    // in the editor bar; a null column counts as 1.
                                    int pKnowledgeType = CommonHelper.ReplaceNullInt(pRow["KnowledgeType"].ToString(), 1);

                                    string pKnowledgeEditor = CommonHelper.ReplaceNullString(pRow["Editor"].ToString());
                                    int pKnowledgeEditorPermission = CommonHelper.ReplaceNullInt(pRow["EditorPermission"].ToString());

                                    string pLoginedUserName = UserName;
                                    int pLoginedManagedPermission = 0;
                                    // Manage rights for this row: admin, chief editor, a logged-in
                                    // user on a row whose EditorPermission is 1, or editor
                                    // permission on the active page. E.g. a visitor with an empty
                                    // user name gets no rights from a row's EditorPermission of 1.
                                    if (mMenu.UserAdmin == 1 ||
                                        mMenu.UserChiefEditor == 1 ||
                                        (pLoginedUserName.Trim().Length > 0 &&
                                         pKnowledgeEditorPermission == 1) ||
                                        (mMenu.ActivePageMenu.EditorPermission == 1))
                                    {
                                        pLoginedManagedPermission = 1;
                                        IsEditBarDisplayed = true;
                                    }
                                    string pDirectory = CommonHelper.ReplaceNullString(pRow["KnowledgeDirectory"].ToString());
                                    int pKnowledgeID = CommonHelper.ReplaceNullInt(pRow["ID"].ToString());
                                    // Visible when not hidden and approved, or when hidden or not
                                    // approved (Approved 0) and the user manages the row. E.g. a
                                    // hidden, approved row for a user without rights matches none
                                    // of the three clauses and is skipped entirely, editor bar
                                    // included.
                                    if ((!IsKnowledgeDataHidden && IsKnowledgeDataApproved == 1) ||
                                        (IsKnowledgeDataHidden &&
                                         (pLoginedManagedPermission == 1)) ||
                                        (IsKnowledgeDataApproved == 0 &&
                                         pLoginedManagedPermission == 1))
                                    {
                                        //页静态地址代码
                                        string pStaticPageUrl = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                              BaseUrl,
                                                                              CommonHelper.ContentUrlEntry,
                                                                              Thread.CurrentThread.CurrentCulture.Name,
                                                                              mActivePageMenuName,
                                                                              pKnowledgeID
                                                                             );
                                        // The same item URL with the #CommentsStart fragment,
                                        // which matches the anchor placed before the comments
                                        // section in the single-item view.
                                        string pCommentsLink = String.Format("{0}{1}/{2}/{3}_k{4}.aspx#CommentsStart",
                                                                             BaseUrl,
                                                                             CommonHelper.ContentUrlEntry,
                                                                             Thread.CurrentThread.CurrentCulture.Name,
                                                                             mActivePageMenuName,
                                                                             pKnowledgeID
                                                                            );
                                        // Raw-HTML view link. The page name is URL-encoded here,
                                        // while the static URLs above insert it without encoding.
                                        string pGetKnowledgeHtmlLink = String.Format("{0}GetKnowledgeHtml.aspx?PageDirectoryName={1}&KnowledgeID={2}",
                                                                             BaseUrl,
                                                                             System.Web.HttpContext.Current.Server.UrlEncode(mActivePageMenuName),
                                                                             pKnowledgeID
                                                                            );
                                        // The print flag is attached before these URLs are
                                        // embedded into labels and links below.
                                        pStaticPageUrl = CommonHelper.AttachPrintFriendly2Url(pStaticPageUrl, mPrintFriendly);
                                        pCommentsLink = CommonHelper.AttachPrintFriendly2Url(pCommentsLink, mPrintFriendly);

                                        //输出格式控制 Env
                                        string pKnowledgeTitlePresentation = "";
                                        // CSS class names and icon paths for the chosen layout;
                                        // each layout branch fills only the ones it uses and the
                                        // rest stay empty.
                                        string pKnowledgeContentPresentation = "";
                                        string pKnowledgeLabelPresentation = "";
                                        string pKnowledgeLabelIcon = "";
                                        string pRelativeIcon = "";
                                        string pCommentsBar = "";
                                        string pCommentsContentBar = "";
                                        string pCommentsSeparator = "";
                                        string pCommentsTextbox = "";
                                        string pCommentsTextarea = "";
                                        string pCommentsButton = "";

                                        // Three variants of the meta line are built side by side:
                                        // pAuthorPresent for the digest and list layouts,
                                        // pUpdateTimePresent with the smaller SeparatorS bars for
                                        // the title layout, and pMixPresent for a single item,
                                        // whose static link opens in the same window.
                                        StringBuilder pAuthorPresent = new StringBuilder("");
                                        StringBuilder pUpdateTimePresent = new StringBuilder("");
                                        StringBuilder pMixPresent = new StringBuilder("");

                                        string pAuthorLabel = "";
                                        string pUpdateTimeLabel = "";
                                        string pHitCountLabel = "";
                                        string pCommentsCountLabel = "";
                                        string pCommentsCountLink = "";
                                        string pStaticPageUrlLabel = "";
                                        string pStaticPageUrlLink = "";
                                        string pShowKnowledgeHtmlLabel = "";
                                        string pShowKnowledgeHtmlLink = "";

                                        // Each separator precedes the next label and is cleared
                                        // when every earlier label is switched off, so no line
                                        // starts with a bar.
                                        string pAuthorLabelSeparator = "<span class='Separator'>|</span>";
                                        string pUpdateTimeLabelSeparator = "<span class='Separator'>|</span>";
                                        string pHitCountLabelSeparator = "<span class='Separator'>|</span>";
                                        string pCommentsCountLabelSeparator = "<span class='Separator'>|</span>";
                                        string pStaticPageUrlLabelSeparator = "<span class='Separator'>|</span>";

                                        string pMixSeparator = "<span class='SeparatorS'>|</span>";
                                        string pMixSeparatorN = "<span class='SeparatorS'>|</span>";
                                        string pMixSeparatorM = "<span class='SeparatorS'>|</span>";
                                        string pMixSeparatorH = "<span class='SeparatorS'>|</span>";
                                        string pMixSeparatorI = "<span class='SeparatorS'>|</span>";

                                        // Worked case: ShowAuthor off, ShowUpdateTime and
                                        // ShowHitCount on. The author separator is cleared, so the
                                        // line starts with the update time; the update-time
                                        // separator stays because ShowUpdateTime is on, giving
                                        // "time | hits".
                                        if (!pShowAuthor)
                                        {
                                            pAuthorLabelSeparator = "";
                                            pMixSeparator = "";
                                        }
                                        if (!pShowAuthor && !pShowUpdateTime)
                                        {
                                            pUpdateTimeLabelSeparator = "";
                                            pMixSeparatorN = "";
                                        }
                                        if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount)
                                        {
                                            pHitCountLabelSeparator = "";
                                            pMixSeparatorM = "";
                                        }
                                        if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount && !pShowComments)
                                        {
                                            pCommentsCountLabelSeparator = "";
                                            pMixSeparatorH = "";
                                        }
                                        if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount && !pShowComments && !pShowStaticUrl)
                                        {
                                            pStaticPageUrlLabelSeparator = "";
                                            pMixSeparatorI = "";
                                        }

                                        // Labels are always built, because templates receive them
                                        // as separate values even when the page hides them; only
                                        // the Show flags decide what goes into the three meta
                                        // lines.
                                        pAuthorLabel = String.Format("{0}:&nbsp;{1}",
                                                                     CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AuthorLabel", "作者"),
                                                                     CommonHelper.ReplaceNullString(pRow["Author"].ToString())
                                                                    );
                                        if (pShowAuthor)
                                        {
                                            pAuthorPresent.AppendFormat("{0}", pAuthorLabel);
                                            pUpdateTimePresent.AppendFormat("{0}", pAuthorLabel);
                                            pMixPresent.AppendFormat("{0}", pAuthorLabel);
                                        }
                                        // Date and time come from the same UpdateTime value,
                                        // formatted with the current culture's short date and
                                        // short time patterns, the time in parentheses.
                                        pUpdateTimeLabel = String.Format("{0}:&nbsp;{1}&nbsp;({2})",
                                                                     CommonHelper.GetResourceString("KnowledgeGet_CS_Render_UpdateTimeLabel", "发布时间"),
                                                                     CommonHelper.ReplaceNullDateTime(pRow["UpdateTime"].ToString()).ToShortDateString(),
                                                                     CommonHelper.ReplaceNullDateTime(pRow["UpdateTime"].ToString()).ToShortTimeString()
                                                                    );
                                        if (pShowUpdateTime)
                                        {
                                            pAuthorPresent.AppendFormat("{0}{1}", pAuthorLabelSeparator, pUpdateTimeLabel);
                                            pUpdateTimePresent.AppendFormat("{0}{1}", pMixSeparator, pUpdateTimeLabel);
                                            pMixPresent.AppendFormat("{0}{1}", pAuthorLabelSeparator, pUpdateTimeLabel);
                                        }
                                        pHitCountLabel = String.Format("{0}:&nbsp;{1}",
                                                                   CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HitCountLabel", "阅读"),
                                                                   CommonHelper.ReplaceNullString(pRow["HitCount"].ToString())
                                                                  );
                                        if (pShowHitCount)
                                        {
                                            pAuthorPresent.AppendFormat("{0}{1}", pUpdateTimeLabelSeparator, pHitCountLabel);
                                            pUpdateTimePresent.AppendFormat("{0}{1}", pMixSeparatorN, pHitCountLabel);
                                            pMixPresent.AppendFormat("{0}{1}", pUpdateTimeLabelSeparator, pHitCountLabel);
                                        }
                                        pCommentsCountLabel = String.Format("{0}:&nbsp;{1}",
                                                                             CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsCountLabel", "评论"),
                                                                             CommonHelper.ReplaceNullString(pRow["CommentsCount"].ToString())
                                                                           );
                                        // The comment count as a link to the item's CommentsStart
                                        // anchor, kept separately for templates.
                                        pCommentsCountLink = String.Format("<a class='Icon' href='{0}'>{1}</a>",
                                                                            CommonHelper.HtmlEscape(pCommentsLink),
                                                                            pCommentsCountLabel
                                                                           );
                                        if (pShowComments)
                                        {
                                            pAuthorPresent.AppendFormat("{0}<a class='Icon' href='{1}'>{2}</a>", pHitCountLabelSeparator, CommonHelper.HtmlEscape(pCommentsLink), pCommentsCountLabel);
                                            pUpdateTimePresent.AppendFormat("{0}<a class='Icon' href='{1}'>{2}</a>", pMixSeparatorM, CommonHelper.HtmlEscape(pCommentsLink), pCommentsCountLabel);
                                            pMixPresent.AppendFormat("{0}<a class='Icon' href='{1}'>{2}</a>", pHitCountLabelSeparator, CommonHelper.HtmlEscape(pCommentsLink), pCommentsCountLabel);
                                        }
                                        pStaticPageUrlLabel = String.Format("{0}",
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_StaticUrlLabel", "静态地址"));
                                        // Static URL link kept for templates; the built-in meta
                                        // lines add their own copy when ShowStaticUrl is on.
                                        pStaticPageUrlLink = String.Format("<a class='Icon' href='{0}'>{1}</a>",
                                                                            CommonHelper.HtmlEscape(pStaticPageUrl),
                                                                            pStaticPageUrlLabel
                                                                           );
                                        if (pShowStaticUrl)
                                        {
                                            pAuthorPresent.AppendFormat("{0}<a class='Icon' href='{1}' target='_blank'>{2}</a>", pCommentsCountLabelSeparator, CommonHelper.HtmlEscape(pStaticPageUrl), pStaticPageUrlLabel);
                                            pUpdateTimePresent.AppendFormat("{0}<a class='Icon' href='{1}' target='_blank'>{2}</a>", pMixSeparatorH, CommonHelper.HtmlEscape(pStaticPageUrl), pStaticPageUrlLabel);
                                            pMixPresent.AppendFormat("{0}<a class='Icon' href='{1}'>{2}</a>", pCommentsCountLabelSeparator, CommonHelper.HtmlEscape(pStaticPageUrl), pStaticPageUrlLabel);
                                        }
                                        pShowKnowledgeHtmlLabel = String.Format("{0}",
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeHtmlLabel", "内容源码"));
                                        // Opens the raw-HTML view in a 640 by 480 window through
                                        // window.open; the anchor has no href, so the pointer
                                        // cursor style marks it as clickable.
                                        pShowKnowledgeHtmlLink = String.Format("<a class='Icon' onclick='javascript:window.open(\"{0}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");'  target='_blank' style='cursor:pointer;'>{1}</a>",
                                                                            CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink),
                                                                            pShowKnowledgeHtmlLabel
                                                                           );
                                        if (pShowKnowledgeHtml)
                                        {
                                            pAuthorPresent.AppendFormat("{0}<a class='Icon' onclick='javascript:window.open(\"{1}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");'  target='_blank'>{2}</a>", pStaticPageUrlLabelSeparator, CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink), pShowKnowledgeHtmlLabel);
                                            pUpdateTimePresent.AppendFormat("{0}<a class='Icon' onclick='javascript:window.open(\"{1}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");'  target='_blank'>{2}</a>", pMixSeparatorI, CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink), pShowKnowledgeHtmlLabel);
                                            pMixPresent.AppendFormat("{0}<a class='Icon' onclick='javascript:window.open(\"{1}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");'  target='_blank'>{2}</a>", pStaticPageUrlLabelSeparator, CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink), pShowKnowledgeHtmlLabel);
                                        }
                                        // Wrappers opened here are closed after the layout
                                        // branches, in reverse order, so each item sits inside its
                                        // own tables.
                                        if (IsKnowledgeDataHidden)
                                        {
                                            pTempContentResult.AppendFormat("<table class='Hidden'><tr><td>\n");
                                        }
                                        if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                        {
                                            pTempContentResult.AppendFormat("<table class='UnApproved'><tr><td>\n");
                                        }
                                        //内容源代码
                                        if (pPresentation == 4 && mKnowledgeID == 0)
                                        {
                                            // Presentation 4 in a list: this pass emits only a
                                            // bulleted title per item with a Title{id} anchor; the
                                            // full items follow in a second pass after the list,
                                            // and each title links down to its Content{id} anchor.
                                            // The template is loaded in mode 4.
                                            if (pPageDirectoryTemplate.Trim().Length > 0)
                                            {
                                                pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 4);
                                            }
                                            // The link becomes the current raw URL plus
                                            // "#Content{id}", e.g. "/page.aspx#Content42", so the
                                            // title jumps down the same page instead of opening
                                            // the item's own page.
                                            pStaticPageUrl = String.Format("{0}#Content{1}",
                                                                           CommonHelper.HtmlEscape(System.Web.HttpContext.Current.Request.RawUrl),
                                                                           pKnowledgeID
                                                                          );
                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeTitlePresentation = "PrintFriendlyKnowledgeHeaderPresentation2";
                                                pKnowledgeContentPresentation = "PrintFriendlyKnowledgeContent";
                                                pKnowledgeLabelPresentation = "PrintFriendlyKnowledgeLabel";
                                            }
                                            else
                                            {
                                                pKnowledgeTitlePresentation = "KnowledgeHeaderPresentation2";
                                                pKnowledgeContentPresentation = "KnowledgeContent";
                                                pKnowledgeLabelPresentation = "KnowledgeLabel";
                                            }
                                            string pKnowledgeTitle =
                                                CommonHelper.ReplaceNullString(pRow["Title"].ToString()).Trim();
                                            // An untitled item in this layout shows the in-page
                                            // link text itself as its title.
                                            if (pKnowledgeTitle.Length == 0)
                                            {
                                                pKnowledgeTitle = pStaticPageUrl;
                                            }
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.SearchHighlight(pKnowledgeTitle, mKeyword.Trim());
                                            }

                                            // Target of the UP link that the second pass emits
                                            // after each full item.
                                            string pAnchor = String.Format("<a name='Title{0}' id='Title{0}'></a>", pKnowledgeID);

                                            pTempContentResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                            pTempContentResult.AppendFormat(
                                                "<tr><td class='{0}'><img src='{1}{2}' style='margin-right:6px;' /><a class='Icon' href='{3}'>{4}</a>{5}</td></tr>\n",
                                                pKnowledgeTitlePresentation,
                                                mClientImagesLogicalPath,
                                                CommonHelper.SystemElementBulletIconNaming(),
                                                pStaticPageUrl,
                                                pKnowledgeTitle,
                                                pAnchor
                                            );
                                            pTempContentResult.Append("</table>\n\n");
                                        }
                                        else if (pPresentation == 3 && mKnowledgeID == 0)
                                        {
                                            // Presentation 3 in a list: a digest per item with
                                            // title, meta line, abstract and a read-more link; a
                                            // template, when named, is loaded in mode 3 and
                                            // resolved through DigestModeKnowledgeTemplateResolve.
                                            if (pPageDirectoryTemplate.Trim().Length > 0)
                                            {
                                                pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 3);
                                            }

                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeTitlePresentation = "PrintFriendlyKnowledgeHeaderPresentation3";
                                                pKnowledgeContentPresentation = "PrintFriendlyKnowledgeContent";
                                                pKnowledgeLabelPresentation = "PrintFriendlyKnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementPrintFriendlyKnowledgeLabelIconNaming())
                                                                 );
                                            }
                                            else
                                            {
                                                pKnowledgeTitlePresentation = "KnowledgeHeaderPresentation3";
                                                pKnowledgeContentPresentation = "KnowledgeContent";
                                                pKnowledgeLabelPresentation = "KnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementKnowledgeLabelIconNaming())
                                                                 );
                                            }
                                            string pKnowledgeTitle =
                                                CommonHelper.ReplaceNullString(pRow["Title"].ToString()).Trim();
                                            if (pKnowledgeTitle.Length == 0)
                                            {
                                                // Untitled digests show a localized placeholder,
                                                // unlike the title layouts, which fall back to the
                                                // link.
                                                pKnowledgeTitle = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle", "没有标题");
                                            }
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.SearchHighlight(pKnowledgeTitle, mKeyword.Trim());
                                            }

                                            string pKnowledgeLabelMc = "";
                                            if (pAuthorPresent.ToString().Trim().Length > 0)
                                            {
                                                pKnowledgeLabelMc =
                                                    String.Format("<img src='{0}' title='Label' alt='Label' style='margin-right:5px;position:relative;top:4px;' />{1}",
                                                                  CommonHelper.HtmlEscape(pKnowledgeLabelIcon),
                                                                  pAuthorPresent.ToString()
                                                                 );
                                            }

                                            string pKnowledgeContentMc = "";
                                            // The stored Abstract wins; a blank one falls back to
                                            // ReflectionMethods.KnowledgeDigest of the full
                                            // Content column.
                                            if (CommonHelper.ReplaceNullString(pRow["Abstract"].ToString()).Trim().Length > 0)
                                            {
                                                pKnowledgeContentMc =
                                                    CommonHelper.ReplaceNullString(pRow["Abstract"].ToString());
                                            }
                                            else
                                            {
                                                pKnowledgeContentMc =
                                                    ReflectionMethods.KnowledgeDigest(CommonHelper.ReplaceNullString(pRow["Content"].ToString()));
                                            }
                                            // Highlighting runs on the digest text before the
                                            // ellipsis and the read-more link are appended, so the
                                            // link markup is not searched.
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeContentMc = CommonHelper.SearchHighlight(pKnowledgeContentMc, mKeyword.Trim());
                                            }
                                            // The read-more link opens the item's static URL in a
                                            // new window, followed by spacing before the next
                                            // digest.
                                            pKnowledgeContentMc =
                                                String.Format("{0}&nbsp;...<br/><br/><a href='{1}' target='_blank'>{2}</a><br/><br/><br/>\n",
                                                              pKnowledgeContentMc,
                                                              pStaticPageUrl,
                                                              CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ReadFullContent", "阅读全文")
                                                             );

                                            pTempContentResult.AppendFormat(
                                                "<a name='Content{0}' id='Content{0}'></a>",
                                                pKnowledgeID
                                            );

                                            if (pKnowledgeTemplate != null)
                                            {
                                                pTempContentResult.Append(pKnowledgeTemplate.DigestModeKnowledgeTemplateResolve(pKnowledgeTitle,
                                                                                                                                pAuthorLabel,
                                                                                                                                pUpdateTimeLabel,
                                                                                                                                pHitCountLabel,
                                                                                                                                pCommentsCountLink,
                                                                                                                                pStaticPageUrlLink,
                                                                                                                                pShowKnowledgeHtmlLink,
                                                                                                                                pKnowledgeContentMc
                                                                                                                               )
                                                                         );
                                            }
                                            else
                                            {
                                                pTempContentResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeTitlePresentation, pKnowledgeTitle);
                                                pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>\n", pKnowledgeLabelPresentation, pKnowledgeLabelMc);
                                                pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeContentPresentation, pKnowledgeContentMc);
                                                pTempContentResult.Append("</table>\n\n");
                                            }
                                        }
                                        else if (pPresentation == 2 && mKnowledgeID == 0)
                                        {
                                            // Presentation 2 in a list: one bulleted title row per
                                            // item with the meta line floated right. The template
                                            // is loaded in mode 2 but only applied to the whole
                                            // list after the loop.
                                            if (pPageDirectoryTemplate.Trim().Length > 0)
                                            {
                                                pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 2);
                                            }
                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeTitlePresentation = "PrintFriendlyKnowledgeHeaderPresentation2";
                                                pKnowledgeContentPresentation = "PrintFriendlyKnowledgeContent";
                                                pKnowledgeLabelPresentation = "PrintFriendlyKnowledgeLabel";
                                            }
                                            else
                                            {
                                                pKnowledgeTitlePresentation = "KnowledgeHeaderPresentation2";
                                                pKnowledgeContentPresentation = "KnowledgeContent";
                                                pKnowledgeLabelPresentation = "KnowledgeLabel";
                                            }
                                            string pKnowledgeTitle =
                                                CommonHelper.ReplaceNullString(pRow["Title"].ToString()).Trim();
                                            if (pKnowledgeTitle.Length == 0)
                                            {
                                                pKnowledgeTitle = pStaticPageUrl;
                                            }
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.SearchHighlight(pKnowledgeTitle, mKeyword.Trim());
                                            }

                                            string pKnowledgeLabelMc = "";
                                            // Both meta lines are built from the same Show flags,
                                            // so pAuthorPresent is empty exactly when
                                            // pUpdateTimePresent is; the title layout shows the
                                            // SeparatorS version.
                                            if (pAuthorPresent.ToString().Trim().Length > 0)
                                            {
                                                pKnowledgeLabelMc =
                                                    String.Format("{0}",
                                                                  pUpdateTimePresent.ToString()
                                                                 );
                                            }

                                            pTempContentResult.AppendFormat("<a name='Content{0}' id='Content{0}'></a>", pKnowledgeID);
                                            pTempContentResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                            pTempContentResult.AppendFormat(
                                                "<tr><td class='{0}'><span style='float:right;'>{1}</span><img src='{2}{3}' style='margin-right:6px;' /><a class='Icon' href='{4}' target='_blank' style='margin-right:10px;'>{5}</a></td></tr>\n",
                                                pKnowledgeTitlePresentation,
                                                pKnowledgeLabelMc,
                                                mClientImagesLogicalPath,
                                                CommonHelper.SystemElementBulletIconNaming(),
                                                pStaticPageUrl,
                                                pKnowledgeTitle
                                            );
                                            pTempContentResult.Append("</table>\n\n");
                                        }
                                        else
                                        {
                                            // Full layout: used for every single item whatever its
                                            // presentation value, and for lists whose presentation
                                            // is not 2, 3 or 4. A template, when named, is loaded
                                            // in mode 1.
                                            if (pPageDirectoryTemplate.Trim().Length > 0)
                                            {
                                                pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 1);
                                            }
                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeTitlePresentation = "PrintFriendlyKnowledgeHeaderPresentation1";
                                                pKnowledgeContentPresentation = "PrintFriendlyKnowledgeContent";
                                                pKnowledgeLabelPresentation = "PrintFriendlyKnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementPrintFriendlyKnowledgeLabelIconNaming())
                                                                 );
                                                pRelativeIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementPrintFriendlyRelativeIconNaming())
                                                                 );
                                                pCommentsBar = "print_friendly_comments_header";
                                                pCommentsContentBar = "print_friendly_comments_content";
                                                pCommentsSeparator = "print_friendly_comments_separator";
                                                pCommentsTextbox = "print_friendly_comments_textbox";
                                                pCommentsTextarea = "print_friendly_comments_textarea";
                                                pCommentsButton = "print_friendly_comments_button";
                                            }
                                            else
                                            {
                                                pKnowledgeTitlePresentation = "KnowledgeHeaderPresentation1";
                                                pKnowledgeContentPresentation = "KnowledgeContent";
                                                pKnowledgeLabelPresentation = "KnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementKnowledgeLabelIconNaming())
                                                                 );
                                                pRelativeIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementRelativeIconNaming())
                                                                 );
                                                pCommentsBar = "comments_header";
                                                pCommentsContentBar = "comments_content";
                                                pCommentsSeparator = "comments_separator";
                                                pCommentsTextbox = "comments_textbox";
                                                pCommentsTextarea = "comments_textarea";
                                                pCommentsButton = "comments_button";
                                            }
                                            string pKnowledgeTitle =
                                                CommonHelper.ReplaceNullString(pRow["Title"].ToString()).Trim();
                                            if (pKnowledgeTitle.Length == 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle", "没有标题");
                                            }
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.SearchHighlight(pKnowledgeTitle, mKeyword.Trim());
                                            }

                                            string pKnowledgeLabelMc = "";
                                            // A single item uses pMixPresent; a list item uses
                                            // pAuthorPresent, whose static link opens in a new
                                            // window.
                                            if (mKnowledgeID > 0)
                                            {
                                                if (pMixPresent.ToString().Trim().Length > 0)
                                                {
                                                    pKnowledgeLabelMc =
                                                        String.Format("<img src='{0}' title='Label' alt='Label' style='margin-right:5px;position:relative;top:4px;' />{1}",
                                                                      CommonHelper.HtmlEscape(pKnowledgeLabelIcon),
                                                                      pMixPresent.ToString()
                                                                     );
                                                }
                                            }
                                            else
                                            {
                                                if (pAuthorPresent.ToString().Trim().Length > 0)
                                                {
                                                    pKnowledgeLabelMc =
                                                        String.Format("<img src='{0}' title='Label' alt='Label' style='margin-right:5px;position:relative;top:4px;' />{1}",
                                                                      CommonHelper.HtmlEscape(pKnowledgeLabelIcon),
                                                                      pAuthorPresent.ToString()
                                                                     );
                                                }
                                            }
                                            string pKnowledgeContentMc = "";
                                            // Full content is expanded in a fixed order: item
                                            // references, then file references, then community
                                            // references, each working on the previous result.
                                            // Keyword highlighting runs last, so it also marks
                                            // text that the references inserted.
                                            pKnowledgeContentMc = CommonHelper.ReplaceNullString(pRow["Content"].ToString());

                                            //Begin の 相关内容知识内容引用解析
                                            KnowledgeReference pKnowledgeReference = new KnowledgeReference(UserName,
                                                                                                            BaseUrl,
                                                                                                            mWholeUrl,
                                                                                                            mClientImagesLogicalPath,
                                                                                                            mMenu,
                                                                                                            pKnowledgeContentMc,
                                                                                                            mKeyword
                                                                                                           );
                                            pKnowledgeContentMc = pKnowledgeReference.ResolveKnowledgeReference();
                                            //End の 相关内容知识内容引用解析

                                            //Begin の 文件引用引用解析
                                            ResourceReference pResourceReference = new ResourceReference(UserName,
                                                                                                         BaseUrl,
                                                                                                         mClientImagesLogicalPath,
                                                                                                         mResourceLogicalPath,
                                                                                                         mMenu,
                                                                                                         pKnowledgeContentMc
                                                                                                        );
                                            // The file resolver gets a back reference to this
                                            // instance before resolving.
                                            pResourceReference.ParentKnowledgeGet = this;
                                            pKnowledgeContentMc = pResourceReference.ResolveResourceReference();
                                            //End の 文件引用引用解析

                                            //Begin の 交流相关引用解析
                                            CommunityReference pCommunityReference = new CommunityReference(UserName,
                                                                                                        BaseUrl,
                                                                                                        mWholeUrl,
                                                                                                        mClientImagesLogicalPath,
                                                                                                        mMenu,
                                                                                                        pKnowledgeContentMc,
                                                                                                        mKeyword
                                                                                                       );
                                            pKnowledgeContentMc = pCommunityReference.ResolveCommunityReference();
                                            //End の 交流相关引用解析

                                            if (pResourceReference.ResourceReferenceExists)
                                            {
                                                // Stays true once any rendered item contained a file
                                                // reference; Render never resets it, so callers can
                                                // read it after Render returns.
                                                ResourceReferenceExists = true;
                                            }

                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeContentMc = CommonHelper.SearchHighlight(pKnowledgeContentMc, mKeyword.Trim());
                                            }
                                            StringBuilder pKnowledgeRelative = new StringBuilder("");
                                            // Related items are fetched when the built-in layout
                                            // has ShowRelative on, or when the template declares a
                                            // related-content entry, regardless of ShowRelative.
                                            if ((pKnowledgeTemplate == null &&
                                                 pShowRelative) ||
                                                (pKnowledgeTemplate != null &&
                                                 pKnowledgeTemplate.RelativeEntryExists))
                                            {
                                                #region GetKnowledgeRelativeStroedProcedure

                                                PortalHashTable pGetKnowledgeRelativePara = new PortalHashTable();
                                                pGetKnowledgeRelativePara.Add("User", UserName);
                                                // Related items are looked up by the row's
                                                // KnowledgeContentID and Tag in the current culture,
                                                // for the current user.
                                                pGetKnowledgeRelativePara.Add("KnowledgeContentID",
                                                                              CommonHelper.ReplaceNullInt(
                                                                                  pRow["KnowledgeContentID"].ToString()));
                                                pGetKnowledgeRelativePara.Add("Tag",
                                                                              CommonHelper.ReplaceNullString(
                                                                                  pRow["Tag"].ToString()));
                                                pGetKnowledgeRelativePara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                                ExecuteStoredProcedure pGetKnowledgeRelativeDataAccess = new ExecuteStoredProcedure(
                                                    CommonHelper.BuiltInConnectionString,
                                                    "KnowledgeRelative",
                                                    pGetKnowledgeRelativePara
                                                );
                                                DataTable pGetKnowledgeRelativeDataTable =
                                                    (DataTable)
                                                    pGetKnowledgeRelativeDataAccess.Execute(
                                                        ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                                if (pGetKnowledgeRelativeDataTable != null)
                                                {
                                                    if (pGetKnowledgeRelativeDataTable.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow pGetKnowledgeRelativeRow in
                                                            pGetKnowledgeRelativeDataTable.Rows)
                                                        {
                                                            // Each related link uses its own culture and
                                                            // directory from the result row, so it can point
                                                            // outside the current page and language.
                                                            string pResultRelativeUrl =
                                                                String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                              BaseUrl,
                                                                              CommonHelper.ContentUrlEntry,
                                                                              pGetKnowledgeRelativeRow["Culture"].ToString(),
                                                                              pGetKnowledgeRelativeRow["PageDirectoryName"].ToString(),
                                                                              CommonHelper.ReplaceNullInt(
                                                                                  pGetKnowledgeRelativeRow["KnowledgeID"]
                                                                                      .ToString())
                                                                );
                                                            string pResultRelativeTitle =
                                                                CommonHelper.ReplaceNullString(
                                                                    pGetKnowledgeRelativeRow["Title"].ToString());
                                                            // An untitled related item shows its URL as link
                                                            // text.
                                                            if (pResultRelativeTitle.Trim().Length == 0)
                                                            {
                                                                pResultRelativeTitle = pResultRelativeUrl;
                                                            }
                                                            string pResultRelativeLabel =
                                                                String.Format("<li><a href='{0}'>{1}</a></li>",
                                                                              pResultRelativeUrl,
                                                                              pResultRelativeTitle
                                                                );
                                                            pKnowledgeRelative.Append(pResultRelativeLabel);
                                                        }
                                                    }
                                                }
                                                string pResultRelative = pKnowledgeRelative.ToString();
                                                // The list is wrapped in a ul only when at least one
                                                // entry exists, so an empty result leaves
                                                // pKnowledgeRelative empty and the related block
                                                // below is skipped.
                                                if (pResultRelative.Trim().Length > 0)
                                                {
                                                    pKnowledgeRelative =
                                                        new StringBuilder(
                                                            String.Format(
                                                                "<ul style='margin-left:5px;padding-left:5px;list-style-position:inside;'>{0}</ul>",
                                                                pResultRelative));
                                                }
                                                #endregion
                                            }
                                            // Localized heading text for the related block, passed
                                            // to templates and used beside the related icon in the
                                            // built-in layout.
                                            string pKnowledgeRelativeIcon = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeRelative", "相关内容");
                                            string pKnowledgeRelativeContent = pKnowledgeRelative.ToString();

                                            string pCommentsHeader = "";
                                            string pCommentsContent = "";
                                            string pCommentsSave = "";
                                            // Comments exist only in the single-item view; list
                                            // items never build them, and the three comment
                                            // strings stay empty.
                                            if (mKnowledgeID > 0)
                                            {
                                                // Comments are built when the built-in layout has
                                                // ShowComments on, or when the template declares a
                                                // comments entry.
                                                if ((pKnowledgeTemplate == null && pShowComments) ||
                                                    (pKnowledgeTemplate != null && pKnowledgeTemplate.CommentsEntryExists))
                                                {
                                                    #region 评论引用策略

                                                    StringBuilder pCommentsHeaderStringBuilder = new StringBuilder("");
                                                    StringBuilder pCommentsContentStringBuilder = new StringBuilder("");
                                                    StringBuilder pCommentsSaveStringBuilder = new StringBuilder("");
                                                    // A template supplies its own look, so its comment
                                                    // header has no icon; the built-in header adds the
                                                    // comments icon.
                                                    if (pKnowledgeTemplate != null)
                                                    {
                                                        pCommentsHeaderStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pCommentsHeaderStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsLabel", "评论"));
                                                        pCommentsHeaderStringBuilder.Append("</table>\n");
                                                    }
                                                    else
                                                    {
                                                        pCommentsHeaderStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pCommentsHeaderStringBuilder.AppendFormat("<tr><td class='{0}'><img src='{1}{2}' title='Comments' alt='Comments' style='margin-right:5px;position:relative;top:2px;' />{3}</td></tr>", pCommentsBar, CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementCommentsIconNaming()), CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsLabel", "评论"));
                                                        pCommentsHeaderStringBuilder.Append("</table>\n");
                                                    }

                                                    //评论列表部分
                                                    PortalHashTable CommentsGetPara = new PortalHashTable();
                                                    CommentsGetPara.Add("KnowledgeID", mKnowledgeID);
                                                    CommentsGetPara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                                    // Page size comes from the QueryPageSize option,
                                                    // with 20 as the ReplaceNullInt fallback; the
                                                    // current comment page comes from
                                                    // CommentsCurrentPage.
                                                    CommentsGetPara.Add("PageSize",
                                                                        CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"), 20));
                                                    CommentsGetPara.Add("CurrentPage", mCommentsCurrentPage);

                                                    ExecuteStoredProcedure pCommentsDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                                                           "KnowledgeCommentsGet",
                                                                                                                           CommentsGetPara
                                                                                                                          );
                                                    DataTable CommentsDataTable = (DataTable)pCommentsDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                                    if (CommentsDataTable != null)
                                                    {
                                                        if (CommentsDataTable.Rows.Count > 0)
                                                        {
                                                            // Users who manage the row get a batch toolbar, a
                                                            // select-all script and a form around the comment
                                                            // table; the form opened here is closed right after
                                                            // the table.
                                                            if (pLoginedManagedPermission == 1)
                                                            {
                                                                StringBuilder pPagingMenuStringBuilder = new StringBuilder("");
                                                                pPagingMenuStringBuilder.AppendFormat("<a class='GridTitleHighlight' href='javascript:CommentsBatchDelete();' title='{0}'>{1}</a><span class='Separator'>|</span>",
                                                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeCommentsDeleteDescription", "选中希望删除的评论并按该按钮"),
                                                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeCommentsDeleteTitle", "删除选中的评论")
                                                                                                     );
                                                                pPagingMenuStringBuilder.AppendFormat("<input type='checkbox' name='checkKnowledgeCommentsSelectAll'  id='checkKnowledgeCommentsSelectAll' onclick='javascript:KnowledgeCommentsSelectAll();' style='position:relative;top:2px;' />&nbsp;{0} \n",
                                                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeCommentsSelectAll", "选中所有评论"));
                                                                PortalRoundCornerGrid pPortalGridPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, pPagingMenuStringBuilder.ToString());
                                                                pCommentsContentStringBuilder.Append(pPortalGridPortalRoundCornerGrid.Render());
                                                                pCommentsContentStringBuilder.Append("<br/><br/> \n\n");
                                                                pCommentsContentStringBuilder.Append("\n\n");
                                                                pCommentsContentStringBuilder.Append("<script type='text/javascript'> \n");
                                                                pCommentsContentStringBuilder.Append("<!-- <![CDATA[ \n\n");
                                                                pCommentsContentStringBuilder.Append("function KnowledgeCommentsSelectAll() \n");
                                                                pCommentsContentStringBuilder.Append("{ \n");
                                                                // The loop bound is the row count of this comment
                                                                // page, matching the checkbox ids numbered by the
                                                                // row loop below; e.g. 3 comments give
                                                                // checkKnowledgeCommentsToBeDeleted1 to 3.
                                                                pCommentsContentStringBuilder.AppendFormat("for (var i=1; i<={0}; i++) \n", CommentsDataTable.Rows.Count);
                                                                pCommentsContentStringBuilder.Append("{ \n");
                                                                pCommentsContentStringBuilder.Append("if (document.getElementById(\"checkKnowledgeCommentsSelectAll\").checked==true) \n");
                                                                pCommentsContentStringBuilder.Append("{ \n");
                                                                pCommentsContentStringBuilder.Append("document.getElementById(\"checkKnowledgeCommentsToBeDeleted\"+i).checked=true; \n");
                                                                pCommentsContentStringBuilder.Append("} \n");
                                                                pCommentsContentStringBuilder.Append("else \n");
                                                                pCommentsContentStringBuilder.Append("{ \n");
                                                                pCommentsContentStringBuilder.Append("document.getElementById(\"checkKnowledgeCommentsToBeDeleted\"+i).checked=false; \n");
                                                                pCommentsContentStringBuilder.Append("} \n");
                                                                pCommentsContentStringBuilder.Append("} \n");
                                                                pCommentsContentStringBuilder.Append("} \n\n");

                                                                pCommentsContentStringBuilder.Append("function CommentsBatchDelete() \n");
                                                                pCommentsContentStringBuilder.Append("{ \n");
                                                                // Submitting the form posts every ticked checkbox,
                                                                // all of which share the name
                                                                // checkKnowledgeCommentsToBeDeleted.
                                                                pCommentsContentStringBuilder.Append("document.getElementById(\"formCommentsBatchDelete\").submit(); \n");
                                                                pCommentsContentStringBuilder.Append("} \n\n");
                                                                pCommentsContentStringBuilder.Append("// ]]> --> \n");
                                                                pCommentsContentStringBuilder.Append("</script> \n\n");

                                                                // Batch delete posts back to this context page in
                                                                // BatchDelete mode, keeping the item id, comment
                                                                // page and print flag in the URL.
                                                                string pBatchDeleteAction = String.Format("{0}&KnowledgeID={1}&CommentsCurrentPage={2}&PrintFriendly={3}",
                                                                                                          CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.BatchDelete),
                                                                                                          mKnowledgeID,
                                                                                                          mCommentsCurrentPage,
                                                                                                          mPrintFriendly.ToString()
                                                                                                         );
                                                                pCommentsContentStringBuilder.AppendFormat("<form name='formCommentsBatchDelete' id='formCommentsBatchDelete' method='post' action='{0}' style='margin:0px;padding:0px;'> \n\n",
                                                                                                           CommonHelper.HtmlEscape(pBatchDeleteAction)
                                                                                                          );
                                                            }
                                                            pCommentsContentStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                            // i numbers the rows from 1; it feeds the checkbox
                                                            // ids and detects the last row.
                                                            int i = 0;
                                                            string pBottom = "";
                                                            int pCommentsPages = 1;
                                                            foreach (DataRow pRow2 in CommentsDataTable.Rows)
                                                            {
                                                                i++;
                                                                // Only the last row gets the CommentsEnd anchor and
                                                                // supplies PageCount; e.g. with 3 rows, rows 1 and 2
                                                                // get no anchor and row 3 sets pCommentsPages.
                                                                if (i != CommentsDataTable.Rows.Count)
                                                                {
                                                                    pBottom = "";
                                                                }
                                                                else
                                                                {
                                                                    pBottom = "<a name='CommentsEnd' id='CommentsEnd'>&nbsp;</a>";
                                                                    pCommentsPages = CommonHelper.ReplaceNullInt(pRow2["PageCount"].ToString(), 1);
                                                                }


                                                                string Result_CommentsUser = CommonHelper.ReplaceNullString(pRow2["CommentsUser"].ToString());
                                                                string Result_CommentsTime = CommonHelper.ReplaceNullString(pRow2["CommentsTime"].ToString());
                                                                string Result_CommentsContent = CommonHelper.ReplaceNullString(pRow2["CommentsContent"].ToString());
                                                                // A blank commenter name is shown as the localized
                                                                // anonymous label.
                                                                if (Result_CommentsUser.Trim().Length == 0)
                                                                {
                                                                    Result_CommentsUser = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsAnonymous", "匿名");
                                                                }

                                                                int CommentsID = 0;
                                                                string pBatchEnable = "";
                                                                string pDelete = "";
                                                                string pDeleteSeparator = "";
                                                                if (pLoginedManagedPermission == 1)
                                                                {
                                                                    // Comment ids are read only for users who manage the
                                                                    // row, since only they get checkboxes and delete
                                                                    // links.
                                                                    CommentsID = CommonHelper.ReplaceNullInt(pRow2["ID"].ToString());

                                                                    // The checkbox value is the comment id. With two
                                                                    // boxes ticked, say ids 5 and 9, Request.Form
                                                                    // returns "5,9" for the shared name, which
                                                                    // BuildStoredProcedureParameterValues passes on.
                                                                    pBatchEnable =
                                                                        String.Format(
                                                                            "<input type='checkbox' name='checkKnowledgeCommentsToBeDeleted' id='checkKnowledgeCommentsToBeDeleted{0}' value='{1}' style='position:relative;top:2px;margin-right:8px;' />",
                                                                            i, CommentsID);

                                                                    // A single delete links back to this context page in
                                                                    // Delete mode with the item id, comment id, comment
                                                                    // page and print flag.
                                                                    string pDeleteCommentsLink = String.Format(
                                                                        "{0}&KnowledgeID={1}&KnowledgeCommentsID={2}&CommentsCurrentPage={3}&PrintFriendly={4}",
                                                                        CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Delete),
                                                                        mKnowledgeID, CommentsID, mCommentsCurrentPage, mPrintFriendly.ToString()
                                                                    );
                                                                    pDelete = String.Format("&nbsp;&nbsp;<a href='{0}' title='{1}'>{2}</a>", CommonHelper.HtmlEscape(pDeleteCommentsLink), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsDeleteTips", "删除该评论")), CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsDelete", "删除"));
                                                                    pDeleteSeparator = "<span class='Separator'>|</span>";
                                                                }

                                                                // Comment time and content are inserted as stored;
                                                                // the meta row holds the checkbox, user, time,
                                                                // delete link and, on the last row, the end anchor.
                                                                pCommentsContentStringBuilder.AppendFormat("<tr><td class='{0}' style='padding-bottom:16px;'>{1}<b>{2}<span class='Separator'>|</span>{3}{4}{5}</b>{6}</td></tr>", pCommentsContentBar, pBatchEnable, Result_CommentsUser, Result_CommentsTime, pDeleteSeparator, pDelete, pBottom);
                                                                pCommentsContentStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, Result_CommentsContent);
                                                                pCommentsContentStringBuilder.AppendFormat("<tr><td class='{0}'>&nbsp;</td></tr>", pCommentsSeparator);
                                                            }
                                                            pCommentsContentStringBuilder.Append("</table>\n\n");
                                                            if (pLoginedManagedPermission == 1)
                                                            {
                                                                pCommentsContentStringBuilder.Append("</form>\n\n");
                                                            }

                                                            // Comment paging appears only when there is more
                                                            // than one page. The pattern ends in "_k{id}_cp"
                                                            // plus the literal <%CurrentPage%> token in the
                                                            // page-number position, and is handed to Paging with
                                                            // the page count.
                                                            if (pCommentsPages > 1)
                                                            {
                                                                string pCommentsLinkUrl =
                                                                    String.Format("{0}{1}/{2}/{3}_k{4}_cp{5}.aspx",
                                                                        BaseUrl,
                                                                        CommonHelper.ContentUrlEntry,
                                                                        Thread.CurrentThread.CurrentCulture.Name,
                                                                        mActivePageMenuName,
                                                                        mKnowledgeID,
                                                                        "<%CurrentPage%>"
                                                                    );
                                                                if (mPrintFriendly)
                                                                {
                                                                    // The print query goes before the #CommentsStart
                                                                    // fragment, so it stays part of the requested URL.
                                                                    pCommentsLinkUrl = String.Format("{0}?PrintFriendly=true#CommentsStart", pCommentsLinkUrl);
                                                                }
                                                                else
                                                                {
                                                                    pCommentsLinkUrl = String.Format("{0}#CommentsStart", pCommentsLinkUrl);
                                                                }
                                                                Paging Comments_Paging = new Paging(BaseUrl, mClientImagesLogicalPath, "100%", pCommentsPages, pCommentsLinkUrl);
                                                                Comments_Paging.StandAlone = true;
                                                                Comments_Paging.CurrentPage = mCommentsCurrentPage;
                                                                pCommentsContentStringBuilder.Append(Comments_Paging.Render());
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A comment page with no rows shows an ellipsis; a
                                                            // null table does the same below.
                                                            pCommentsContentStringBuilder.Append("...");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        pCommentsContentStringBuilder.Append("...");
                                                    }

                                                    //针对公众的挂出权限策略
                                                    int IsCommentsPermissionOn = CommonHelper.ReplaceNullInt(pRow["CommentsPermission"].ToString(), 0);
                                                    // Comment mode comes from the row's
                                                    // CommentsPermission, defaulting to 0; only 1, 2 and
                                                    // 3 produce a form. The save action posts back to
                                                    // this context page in Save mode with the item id,
                                                    // comment page and print flag.
                                                    string pActionUrl = String.Format("{0}&KnowledgeID={1}&CommentsCurrentPage={2}&PrintFriendly={3}",
                                                                                      CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save),
                                                                                      mKnowledgeID,
                                                                                      mCommentsCurrentPage,
                                                                                      mPrintFriendly.ToString()
                                                                                     );
                                                    string pNormalModeCommentsBar = "";
                                                    if (pKnowledgeTemplate != null) //如果自定义评论头，则保留空
                                                    {
                                                        pNormalModeCommentsBar = "";
                                                    }
                                                    else
                                                    {
                                                        pNormalModeCommentsBar =
                                                              String.Format("<img src='{0}{1}' title='Comments' alt='Comments' style='margin-right:5px;position:relative;top:2px;' />",
                                                                              CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                              CommonHelper.HtmlEscape(CommonHelper.SystemElementCommentsIconNaming())
                                                                             );
                                                    }

                                                    // CommentsCaptchaValid starts true and is only
                                                    // changed by BuildStoredProcedureParameterValues on
                                                    // a Save, so a failed check made earlier on this
                                                    // instance reaches Captcha.Render together with the
                                                    // error class name.
                                                    string pResultCommentsCaptcha = "";
                                                    if (mPrintFriendly)
                                                    {
                                                        pResultCommentsCaptcha = Captcha.Render(CommentsCaptchaValid,
                                                                                                "print_friendly_comments_captcha_error",
                                                                                                "print_friendly_comments_captcha"
                                                                                               );
                                                    }
                                                    else
                                                    {
                                                        pResultCommentsCaptcha = Captcha.Render(CommentsCaptchaValid,
                                                                                                "comments_captcha_error",
                                                                                                "comments_captcha"
                                                                                               );
                                                    }

                                                    // Mode 1 form: a name box and the comment text,
                                                    // followed by the captcha and the submit button.
                                                    if (IsCommentsPermissionOn == 1)
                                                    {
                                                        pCommentsSaveStringBuilder.AppendFormat("<form name='formCommentsSave' id='formCommentsSave' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(pActionUrl));
                                                        pCommentsSaveStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}{2}</td></tr>", pCommentsBar, pNormalModeCommentsBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsWrite", "发表评论"));
                                                        pCommentsSaveStringBuilder.Append("<tr><td><br/><br/></td></tr>"); //设置头尾距离
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsUser", "用户"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='text' class='{1}' name='textCommentsUser' id='textCommentsUser' /><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextbox);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsContent", "评论"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><textarea class='{1}' name='textCommentsContent' id='textCommentsContent' cols='40' rows='10'></textarea><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextarea);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>", pCommentsContentBar, pResultCommentsCaptcha);
                                                        // The hidden field sends the mode back with the
                                                        // post, so the save handler can tell which fields
                                                        // apply; BuildStoredProcedureParameterValues reads
                                                        // it.
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='hidden' name='hiddenCommentsPermission' id='hiddenCommentsPermission' value='{1}' /><input type='submit' class='{2}' name='submitSave' id='submitSave' value='{3}' /></td></tr>", pCommentsContentBar, IsCommentsPermissionOn, pCommentsButton, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsSave", "发表"));
                                                        pCommentsSaveStringBuilder.Append("</table>\n\n");
                                                        pCommentsSaveStringBuilder.Append("</form>\n\n");
                                                    }
                                                    //登录者允许评论
                                                    else if (IsCommentsPermissionOn == 2)
                                                    {
                                                        pCommentsSaveStringBuilder.AppendFormat("<form name='formCommentsSave' id='formCommentsSave' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(pActionUrl));
                                                        pCommentsSaveStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}{2}</td></tr>", pCommentsBar, pNormalModeCommentsBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsWrite", "发表评论"));
                                                        pCommentsSaveStringBuilder.Append("<tr><td><br/><br/></td></tr>"); //设置头尾距离
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsContent", "评论"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><textarea class='{1}' name='textCommentsContent' id='textCommentsContent' cols='40' rows='10'></textarea><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextarea);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>", pCommentsContentBar, pResultCommentsCaptcha);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='hidden' name='hiddenCommentsPermission' id='hiddenCommentsPermission' value='{1}' /><input type='submit' class='{2}' name='submitSave' id='submitSave' value='{3}' /></td></tr>", pCommentsContentBar, IsCommentsPermissionOn, pCommentsButton, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsSave", "发表"));
                                                        pCommentsSaveStringBuilder.Append("</table>\n\n");
                                                        pCommentsSaveStringBuilder.Append("</form>\n\n");
                                                    }
                                                    //设置评论需要审核才能生效
                                                    else if (IsCommentsPermissionOn == 3)
                                                    {
                                                        pCommentsSaveStringBuilder.AppendFormat("<form name='formCommentsSave' id='formCommentsSave' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(pActionUrl));
                                                        pCommentsSaveStringBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}{2}</td></tr>", pCommentsBar, pNormalModeCommentsBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsWrite", "发表评论"));
                                                        pCommentsSaveStringBuilder.Append("<tr><td><br/><br/></td></tr>"); //设置头尾距离
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsUser", "用户"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='text'class='{1}' name='textCommentsUser' id='textCommentsUser' /><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextbox);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsPassword", "密码"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='password'class='{1}' name='textPassword' id='textPassword' /><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextbox);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}</td></tr>", pCommentsContentBar, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsContent", "评论"));
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><textarea class='{1}' name='textCommentsContent' id='textCommentsContent' cols='40' rows='10'></textarea><br/><br/></td></tr>", pCommentsContentBar, pCommentsTextarea);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>", pCommentsContentBar, pResultCommentsCaptcha);
                                                        pCommentsSaveStringBuilder.AppendFormat("<tr><td class='{0}'><input type='hidden' name='hiddenCommentsPermission' id='hiddenCommentsPermission' value='{1}' /><input type='submit' class='{2}' name='submitSave' id='submitSave' value='{3}' /></td></tr>", pCommentsContentBar, IsCommentsPermissionOn, pCommentsButton, CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsSave", "发表"));
                                                        pCommentsSaveStringBuilder.Append("</table>\n\n");
                                                        pCommentsSaveStringBuilder.Append("</form>\n\n");
                                                    }

                                                    // All three pieces stay empty when comments are off,
                                                    // which leaves the template slots and the built-in
                                                    // comments area blank.
                                                    pCommentsHeader = pCommentsHeaderStringBuilder.ToString();
                                                    pCommentsContent = pCommentsContentStringBuilder.ToString();
                                                    pCommentsSave = pCommentsSaveStringBuilder.ToString();

                                                    #endregion
                                                }
                                            }

                                            // Content{id} anchor; the hide, show and order links
                                            // return here through their fragments.
                                            pTempContentResult.AppendFormat("<a name='Content{0}' id='Content{0}'></a>", pKnowledgeID);
                                            if (pKnowledgeTemplate != null)
                                            {
                                                // The template gets every piece separately,
                                                // including the comment header, list and form, and
                                                // decides where each goes.
                                                pTempContentResult.Append(pKnowledgeTemplate.NormalModeKnowledgeTemplateResolve(pKnowledgeTitle,
                                                                                                                                pAuthorLabel,
                                                                                                                                pUpdateTimeLabel,
                                                                                                                                pHitCountLabel,
                                                                                                                                pCommentsCountLink,
                                                                                                                                pStaticPageUrlLink,
                                                                                                                                pShowKnowledgeHtmlLink,
                                                                                                                                pKnowledgeContentMc,
                                                                                                                                pKnowledgeRelativeIcon,
                                                                                                                                pKnowledgeRelativeContent,
                                                                                                                                pCommentsHeader,
                                                                                                                                pCommentsContent,
                                                                                                                                pCommentsSave
                                                                                                                               )
                                                                         );
                                            }
                                            else
                                            {
                                                // Built-in full layout: an optional title row, a
                                                // label row only when non-empty, the content, then
                                                // the related block and, for a single item, the
                                                // comments.
                                                pTempContentResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                if (pShowTitle)
                                                {
                                                    pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeTitlePresentation, pKnowledgeTitle);
                                                }
                                                if (pKnowledgeLabelMc.Trim().Length > 0)
                                                {
                                                    pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>\n", pKnowledgeLabelPresentation, pKnowledgeLabelMc);
                                                }
                                                pTempContentResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeContentPresentation, pKnowledgeContentMc);
                                                pTempContentResult.Append("</table>\n\n");
                                                // The related block appears only when the list is
                                                // non-empty and ShowRelative is on.
                                                if (pKnowledgeRelative.Length > 0)
                                                {
                                                    if (pShowRelative)
                                                    {
                                                        pTempContentResult.Append("<br/><br/>");
                                                        pTempContentResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pTempContentResult.AppendFormat("<tr><td class='{0}'><img src='{1}' title='Related Content' alt='Related Content' style='margin-right:5px;position:relative;top:2px;' />{2}</td></tr>\n", pKnowledgeTitlePresentation, pRelativeIcon, pKnowledgeRelativeIcon);
                                                        pTempContentResult.AppendFormat("<tr><td class='{0}' style='padding-top:10px;'>{1}</td></tr>\n", pKnowledgeContentPresentation, pKnowledgeRelativeContent);
                                                        pTempContentResult.Append("</table>\n\n");
                                                        pTempContentResult.Append("<br/><br/>");
                                                    }
                                                }

                                                if (mKnowledgeID > 0)
                                                {
                                                    #region 评论相关区域

                                                    // CommentsStart is the target of the comment count
                                                    // links and of the comment paging links.
                                                    pTempContentResult.Append("<a name='CommentsStart' id='CommentsStart'><br/><br/></a>");
                                                    pTempContentResult.AppendFormat("{0}", pCommentsHeader);
                                                    pTempContentResult.Append("<br /><br/>\n\n");
                                                    pTempContentResult.AppendFormat("{0}", pCommentsContent);
                                                    pTempContentResult.Append("<br /><br/>\n\n");
                                                    pTempContentResult.AppendFormat("{0}", pCommentsSave);

                                                    #endregion 评论相关区域
                                                }

                                            }
                                        }
                                        // UnApproved closes before Hidden, mirroring the order in
                                        // which they were opened.
                                        if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                        {
                                            pTempContentResult.AppendFormat("</td></tr></table>\n");
                                        }
                                        if (IsKnowledgeDataHidden)
                                        {
                                            pTempContentResult.AppendFormat("</td></tr></table>\n");
                                        }

                                        //知识内容页头页尾之编辑条
                                        if (pLoginedManagedPermission == 1)
                                        {
                                            // Per-item editor bar, drawn under each visible item
                                            // the user manages, after its wrappers are closed.
                                            pTempContentResult.Append("<br/>\n\n");

                                            string pEditKnowledge = "";
                                            string pDeleteMultiMediaFile = "";
                                            string pDeleteOnlineDocFile = "";
                                            // Item type picks the edit page: 1 and any unknown
                                            // type use ModifyKnowledge with the directory path, 2
                                            // multimedia, 3 map, 4 online document, 5 free code.
                                            // Only types 2 and 4 add a delete-file checkbox.
                                            if (pKnowledgeType == 1)
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pDirectory,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                pDeleteMultiMediaFile = "";
                                                pDeleteOnlineDocFile = "";
                                            }
                                            else if (pKnowledgeType == 2)
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyMultiMedia.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeItem={1}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                // The checkbox targets the delete link with id
                                                // aDeleteKnowledge{id}; the script emitted at the
                                                // top appends "&DeleteMultiMediaFile=true" to its
                                                // href when ticked and strips it when unticked.
                                                pDeleteMultiMediaFile = String.Format("<input class='radio' type='checkbox' name='checkDeleteMultiMediaFile' id='checkDeleteMultiMediaFile' style='margin-left:15px;' onclick='javascript:ToggleDeleteMultiMediaFile(this,document.getElementById(\"aDeleteKnowledge{0}\"));' /><span title='{1}' style='font-style:italic;'>{2}</span>",
                                                                                      pKnowledgeID,
                                                                                      CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteMultiMediaFileDescription", "同时删除随附的多媒体文件")),
                                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteMultiMediaFileTitle", "删除文件")
                                                                                     );
                                                pDeleteOnlineDocFile = "";
                                            }
                                            else if (pKnowledgeType == 3)
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyMap.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeItem={1}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                pDeleteMultiMediaFile = "";
                                                pDeleteOnlineDocFile = "";
                                            }
                                            else if (pKnowledgeType == 4)
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyOnlineDoc.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeItem={1}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                pDeleteMultiMediaFile = "";
                                                pDeleteOnlineDocFile = String.Format("<input class='radio' type='checkbox' name='checkDeleteOnlineDocFile' id='checkDeleteOnlineDocFile' style='margin-left:15px;' onclick='javascript:ToggleDeleteOnlineDocFile(this,document.getElementById(\"aDeleteKnowledge{0}\"));' /><span title='{1}' style='font-style:italic;'>{2}</span>",
                                                                                     pKnowledgeID,
                                                                                     CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteOnlineDocFileDescription", "同时删除随附的在线文档文件")),
                                                                                     CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteOnlineDocFileTitle", "删除文件")
                                                                                    );
                                            }
                                            else if (pKnowledgeType == 5)
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyFreeCode.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeItem={1}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                pDeleteMultiMediaFile = "";
                                                pDeleteOnlineDocFile = "";
                                            }
                                            else
                                            {
                                                pEditKnowledge =
                                                    CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ModifyKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                                pEditKnowledge =
                                                    String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#UiBookmark",
                                                                  pEditKnowledge,
                                                                  pDirectory,
                                                                  pKnowledgeID
                                                                 );
                                                pEditKnowledge = CommonHelper.AttachPrintFriendly2Url(pEditKnowledge, mPrintFriendly);

                                                pDeleteMultiMediaFile = "";
                                                pDeleteOnlineDocFile = "";
                                            }

                                            // Hide and show links end with "#Content{id}", so the
                                            // browser scrolls back to this item on return.
                                            string pHideKnowledge =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/HideKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                            pHideKnowledge = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#Content{2}", pHideKnowledge, pDirectory, pKnowledgeID);
                                            pHideKnowledge = CommonHelper.AttachPrintFriendly2Url(pHideKnowledge, mPrintFriendly);

                                            string pShowKnowledge =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ShowKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                            pShowKnowledge = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}#Content{2}", pShowKnowledge, pDirectory, pKnowledgeID);
                                            pShowKnowledge = CommonHelper.AttachPrintFriendly2Url(pShowKnowledge, mPrintFriendly);

                                            string pOrderKnowledgeUp =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                            // Action -1 moves the item up and 1 moves it down;
                                            // both links are shown only for directory Type 1.
                                            pOrderKnowledgeUp = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=-1#Content{2}", pOrderKnowledgeUp, pDirectory, pKnowledgeID);
                                            pOrderKnowledgeUp = CommonHelper.AttachPrintFriendly2Url(pOrderKnowledgeUp, mPrintFriendly);

                                            string pOrderKnowledgeDown =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/OrderKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                            pOrderKnowledgeDown = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Action=1#Content{2}", pOrderKnowledgeDown, pDirectory, pKnowledgeID);
                                            pOrderKnowledgeDown = CommonHelper.AttachPrintFriendly2Url(pOrderKnowledgeDown, mPrintFriendly);

                                            // Delete does not act directly: it opens
                                            // ShowKnowledgeTree in Confirm mode with the directory
                                            // and item.
                                            string pDeleteKnowledge =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.Confirm);
                                            pDeleteKnowledge = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}", pDeleteKnowledge, pDirectory, pKnowledgeID);
                                            pDeleteKnowledge = CommonHelper.AttachPrintFriendly2Url(pDeleteKnowledge, mPrintFriendly);

                                            string pMoveKnowledge =
                                                CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Knowledge/MoveKnowledge.aspx", BaseUrl), mActivePageMenuName, PageModeEnum.UI);
                                            // Move passes the row's own PageDirectoryID column as
                                            // Parent, together with the directory path and item
                                            // id.
                                            pMoveKnowledge = String.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&Parent={3}#UiBookmark",
                                                                            pMoveKnowledge,
                                                                            pDirectory,
                                                                            pKnowledgeID,
                                                                            CommonHelper.ReplaceNullInt(pRow["PageDirectoryID"].ToString())
                                                                            );
                                            pMoveKnowledge= CommonHelper.AttachPrintFriendly2Url(pMoveKnowledge, mPrintFriendly);


                                            StringBuilder pBarStringBuilder = new StringBuilder("");
                                            pBarStringBuilder.AppendFormat("<img src='{0}{1}' style='margin-left:5px;margin-right:18px;position:relative;top:3px;'/>",
                                                                            mClientImagesLogicalPath,
                                                                            CommonHelper.SystemElementPageEditBarIconNaming());
                                            pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>\n",
                                                                            pEditKnowledge,
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditDescription", "直接编辑当前内容"),
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_EditTitle", "编辑")
                                                                          );
                                            // Either hide or show is offered, depending on the
                                            // item's current hidden state, never both.
                                            if (!IsKnowledgeDataHidden)
                                            {
                                                pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>\n",
                                                                                pHideKnowledge,
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HideDescription", "隐藏当前内容"),
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HideTitle", "隐藏")
                                                                               );
                                            }
                                            else
                                            {
                                                pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>\n",
                                                                                pShowKnowledge,
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ShowDescription", "显示当前内容"),
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ShowTitle", "显示")
                                                                               );
                                            }
                                            //编辑知识内容排列行踪
                                            if (pType == 1)
                                            {
                                                pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>\n",
                                                                                pOrderKnowledgeUp,
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderUpDescription", "将当前内容上移"),
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderUpTitle", "上移")
                                                                               );
                                                pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a><span class='Separator'>|</span>\n",
                                                                                pOrderKnowledgeDown,
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderDownDescription", "将当前内容下移"),
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_OrderDownTitle", "下移")
                                                                               );
                                            }
                                            // The delete link carries id aDeleteKnowledge{id}, the
                                            // element the delete-file checkboxes modify; those
                                            // checkboxes follow the link in the same segment.
                                            pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}' id='aDeleteKnowledge{2}'>{3}</a>{4}{5}<span class='Separator'>|</span>\n",
                                                                            pDeleteKnowledge,
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteDescription", "删除当前内容"),
                                                                            pKnowledgeID,
                                                                            CommonHelper.GetResourceString("KnowledgeGet_CS_Render_DeleteTitle", "删除"),
                                                                            pDeleteMultiMediaFile,
                                                                            pDeleteOnlineDocFile
                                                                           );
                                            pBarStringBuilder.AppendFormat("<a class='GridTitle' href='{0}' title='{1}'>{2}</a>\n",
                                                                        pMoveKnowledge,
                                                                        CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MoveDescription", "移动当前内容到别的目录"),
                                                                        CommonHelper.GetResourceString("KnowledgeGet_CS_Render_MoveTitle", "移动")
                                                                       );

                                            string IsKnowledgeDataApprovedMessageLabel = "";
                                            // The approval feedback icon appears only when
                                            // ApprovedBy is non-blank; the message reads passed
                                            // when Approved is 1 and failed for any other value.
                                            if (pApprovedBy.Trim().Length > 0)
                                            {
                                                string pApprovedMessage = "";
                                                if (IsKnowledgeDataApproved == 1)
                                                {
                                                    pApprovedMessage =
                                                        String.Format("<p><b>{0}: </b>{1}</p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"),
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultPassed", "审核通过"),
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"),
                                                                      pApprovedBy,
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"),
                                                                      pApproveMessage
                                                                     );
                                                }
                                                else
                                                {
                                                    pApprovedMessage =
                                                        String.Format("<p><b>{0}: </b>{1}</p><p><b>{2}: </b>{3}</p><p><b>{4}: </b></p><p>{5}</p>",
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResult", "审核结果"),
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveResultFailed", "审核没有通过"),
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApprovedBy", "审核者"),
                                                                      pApprovedBy,
                                                                      CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveApproveMessage", "审核意见"),
                                                                      pApproveMessage
                                                                     );
                                                }

                                                // Clicking the icon copies the message HTML into the
                                                // lightboxMessage element and calls
                                                // LightboxOn(false); the message sits inside a
                                                // double-quoted script string within a single-quoted
                                                // attribute.
                                                IsKnowledgeDataApprovedMessageLabel =
                                                    String.Format("<img src='{0}{1}' alt='{2}' title='{2}' style='cursor:pointer;margin-left:20px;' onclick='javascript:document.getElementById(\"lightboxMessage\").innerHTML=\"{3}\";LightboxOn(false);' /> \n",
                                                                  mClientImagesLogicalPath,
                                                                  CommonHelper.SystemElementApproveNotifyIconNaming(),
                                                                  CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeGet_CS_Render_ApproveNotify", "审核意见")),
                                                                  pApprovedMessage
                                                                 );

                                                pBarStringBuilder.Append(IsKnowledgeDataApprovedMessageLabel);
                                            }

                                            PortalRoundCornerGrid pPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, pBarStringBuilder.ToString());
                                            pTempContentResult.Append(pPortalRoundCornerGrid.Render());
                                            pTempContentResult.Append("<br/>");
                                        }
                                    }
                                }
                            }
                        }

                        // Gathered item HTML, ready for the optional title-list template.
                        string pContent = pTempContentResult.ToString();
                        // For list presentations 2 and 4 the template wraps the whole block once;
                        // presentation 3 and the full layout already resolved each item. With no
                        // visible rows the template is still null and the block is used as is.
                        if (pPresentation == 2 || pPresentation == 4)
                        {
                            if (pKnowledgeTemplate != null &&
                                mKnowledgeID == 0)
                            {
                                pContent = pKnowledgeTemplate.TitleModeKnowledgeTemplateResolve(pContent);
                            }
                        }

                        // The toggle functions are emitted once per page, before the content, and
                        // only when at least one editor bar links to them.
                        if (IsEditBarDisplayed)
                        {
                            pResult.Append("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                            pResult.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("function ToggleDeleteMultiMediaFile(Checkbox,Link)\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("if (Checkbox.checked==true)\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("Link.href+=\"&DeleteMultiMediaFile=true\";\t\t\t\t\t\t\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("else\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("Link.href=Link.href.replace(\"&DeleteMultiMediaFile=true\",\"\");\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");

                            pResult.Append("function ToggleDeleteOnlineDocFile(Checkbox,Link)\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("if (Checkbox.checked==true)\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("Link.href+=\"&DeleteOnlineDocFile=true\";\t\t\t\t\t\t\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("else\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("{\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("Link.href=Link.href.replace(\"&DeleteOnlineDocFile=true\",\"\");\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("}\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");

                            pResult.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                            pResult.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                        }

                        pResult.Append(pContent);

                        // Second pass for presentation 4 lists: the same rows again in the full
                        // layout, without comments, each followed by an UP link back to its title,
                        // using a separate template loaded in mode 1.
                        if (pPresentation == 4 && mKnowledgeID == 0)
                        {
                            KnowledgeTemplate pPageKnowledgeTemplate = null;
                            if (pPageDirectoryTemplate.Trim().Length > 0)
                            {
                                pPageKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pPageDirectoryTemplate, 1);
                            }
                            if (pKnowledgeDataTable != null)
                            {
                                if (pKnowledgeDataTable.Rows.Count > 0)
                                {
                                    foreach (DataRow pRow in pKnowledgeDataTable.Rows)
                                    {
                                        #region 网页源码翻页支持部分
                                        // A failed column read leaves false here; the same pattern
                                        // leaves Approved at 0, which makes the row visible only
                                        // to users who manage it.
                                        bool IsKnowledgeDataHidden = false;
                                        try
                                        {
                                            IsKnowledgeDataHidden = CommonHelper.ReplaceNullBool(pRow["Hidden"].ToString(), false);
                                        }
                                        catch
                                        {

                                        }

                                        int IsKnowledgeDataApproved = 0;
                                        try
                                        {
                                            if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() ==
                                                "true")
                                            {
                                                IsKnowledgeDataApproved =
                                                    CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 0);
                                            }
                                            else
                                            {
                                                IsKnowledgeDataApproved =
                                                    CommonHelper.ReplaceNullInt(pRow["Approved"].ToString(), 1);
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        string pKnowledgeEditor = CommonHelper.ReplaceNullString(pRow["Editor"].ToString());
                                        int pKnowledgeEditorPermission =
                                            CommonHelper.ReplaceNullInt(pRow["EditorPermission"].ToString());

                                        string pLoginedUserName = UserName;

                                        int pLoginedManagedPermission = 0;
                                        //如果用户为管理者MajorUser 或者 用户为总编ChiefEditor或者 已登录且文章自身指定编辑 或者该页面所属菜单指定编辑
                                        if (mMenu.UserAdmin == 1 ||
                                            mMenu.UserChiefEditor == 1 ||
                                            (pLoginedUserName.Trim().Length > 0 &&
                                             pKnowledgeEditorPermission == 1) ||
                                            (mMenu.ActivePageMenu.EditorPermission == 1))
                                        {
                                            pLoginedManagedPermission = 1;
                                        }

                                        int pKnowledgeID = CommonHelper.ReplaceNullInt(pRow["ID"].ToString());
                                        // Same visibility rule as the first pass, so every title
                                        // in the list above has a matching full item here.
                                        if ((!IsKnowledgeDataHidden && IsKnowledgeDataApproved == 1) ||
                                            (IsKnowledgeDataHidden &&
                                             pLoginedManagedPermission == 1) ||
                                            (IsKnowledgeDataApproved == 0 &&
                                             pLoginedManagedPermission == 1))
                                        {
                                            //页静态地址代码
                                            string pStaticPageUrl = String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                                  BaseUrl,
                                                                                  CommonHelper.ContentUrlEntry,
                                                                                  Thread.CurrentThread.CurrentCulture.Name,
                                                                                  mActivePageMenuName,
                                                                                  pKnowledgeID
                                                                                 );
                                            string pCommentsLink = String.Format("{0}{1}/{2}/{3}_k{4}.aspx#CommentsStart",
                                                                                 BaseUrl,
                                                                                 CommonHelper.ContentUrlEntry,
                                                                                 Thread.CurrentThread.CurrentCulture.Name,
                                                                                 mActivePageMenuName,
                                                                                 pKnowledgeID
                                                                                );
                                            string pGetKnowledgeHtmlLink = String.Format("{0}GetKnowledgeHtml.aspx?PageDirectoryName={1}&KnowledgeID={2}",
                                                                                 BaseUrl,
                                                                                 System.Web.HttpContext.Current.Server.UrlEncode(mActivePageMenuName),
                                                                                 pKnowledgeID
                                                                                );
                                            pStaticPageUrl = CommonHelper.AttachPrintFriendly2Url(pStaticPageUrl, mPrintFriendly);
                                            pCommentsLink = CommonHelper.AttachPrintFriendly2Url(pCommentsLink, mPrintFriendly);

                                            //输出格式控制 Env
                                            string pKnowledgeTitlePresentation = "";
                                            string pKnowledgeContentPresentation = "";
                                            string pKnowledgeLabelPresentation = "";
                                            string pKnowledgeLabelIcon = "";
                                            string pRelativeIcon = "";

                                            // Only one meta line is needed here, since this pass
                                            // always uses the full layout.
                                            StringBuilder pAuthorPresent = new StringBuilder("");

                                            string pAuthorLabel = "";
                                            string pUpdateTimeLabel = "";
                                            string pHitCountLabel = "";
                                            string pCommentsCountLabel = "";
                                            string pCommentsCountLink = "";
                                            string pStaticPageUrlLabel = "";
                                            string pStaticPageUrlLink = "";
                                            string pShowKnowledgeHtmlLabel = "";
                                            string pShowKnowledgeHtmlLink = "";

                                            string pAuthorLabelSeparator = "<span class='Separator'>|</span>";
                                            string pUpdateTimeLabelSeparator = "<span class='Separator'>|</span>";
                                            string pHitCountLabelSeparator = "<span class='Separator'>|</span>";
                                            string pCommentsCountLabelSeparator = "<span class='Separator'>|</span>";
                                            string pStaticPageUrlLabelSeparator = "<span class='Separator'>|</span>";

                                            // Separators are cleared by the same rule as in the
                                            // first pass: a separator is dropped when every label
                                            // before it is switched off.
                                            if (!pShowAuthor)
                                            {
                                                pAuthorLabelSeparator = "";
                                            }
                                            if (!pShowAuthor && !pShowUpdateTime)
                                            {
                                                pUpdateTimeLabelSeparator = "";
                                            }
                                            if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount)
                                            {
                                                pHitCountLabelSeparator = "";
                                            }
                                            if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount && !pShowComments)
                                            {
                                                pCommentsCountLabelSeparator = "";
                                            }
                                            if (!pShowAuthor && !pShowUpdateTime && !pShowHitCount && !pShowComments && !pShowStaticUrl)
                                            {
                                                pStaticPageUrlLabelSeparator = "";
                                            }

                                            pAuthorLabel = String.Format("{0}:&nbsp;{1}",
                                                                         CommonHelper.GetResourceString("KnowledgeGet_CS_Render_AuthorLabel", "作者"),
                                                                         CommonHelper.ReplaceNullString(pRow["Author"].ToString())
                                                                        );
                                            if (pShowAuthor)
                                            {
                                                pAuthorPresent.AppendFormat("{0}", pAuthorLabel);
                                            }
                                            pUpdateTimeLabel = String.Format("{0}:&nbsp;{1}&nbsp;({2})",
                                                                         CommonHelper.GetResourceString("KnowledgeGet_CS_Render_UpdateTimeLabel", "发布时间"),
                                                                         CommonHelper.ReplaceNullDateTime(pRow["UpdateTime"].ToString()).ToShortDateString(),
                                                                         CommonHelper.ReplaceNullDateTime(pRow["UpdateTime"].ToString()).ToShortTimeString()
                                                                        );
                                            if (pShowUpdateTime)
                                            {
                                                pAuthorPresent.AppendFormat("{0}{1}", pAuthorLabelSeparator, pUpdateTimeLabel);
                                            }
                                            pHitCountLabel = String.Format("{0}:&nbsp;{1}",
                                                                       CommonHelper.GetResourceString("KnowledgeGet_CS_Render_HitCountLabel", "阅读"),
                                                                       CommonHelper.ReplaceNullString(pRow["HitCount"].ToString())
                                                                      );
                                            if (pShowHitCount)
                                            {
                                                pAuthorPresent.AppendFormat("{0}{1}", pUpdateTimeLabelSeparator, pHitCountLabel);
                                            }
                                            pCommentsCountLabel = String.Format("{0}:&nbsp;{1}",
                                                                                 CommonHelper.GetResourceString("KnowledgeGet_CS_Render_CommentsCountLabel", "评论"),
                                                                                 CommonHelper.ReplaceNullString(pRow["CommentsCount"].ToString())
                                                                               );
                                            pCommentsCountLink = String.Format("<a class='Icon' href='{0}'>{1}</a>",
                                                                                CommonHelper.HtmlEscape(pCommentsLink),
                                                                                pCommentsCountLabel
                                                                               );
                                            if (pShowComments)
                                            {
                                                pAuthorPresent.AppendFormat("{0}<a class='Icon' href='{1}'>{2}</a>", pHitCountLabelSeparator, CommonHelper.HtmlEscape(pCommentsLink), pCommentsCountLabel);
                                            }
                                            pStaticPageUrlLabel = String.Format("{0}",
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_StaticUrlLabel", "静态地址"));
                                            // Unlike the first pass, the template's static link
                                            // here opens in a new window.
                                            pStaticPageUrlLink = String.Format("<a class='Icon' href='{0}' target='_blank'>{1}</a>",
                                                                                CommonHelper.HtmlEscape(pStaticPageUrl),
                                                                                pStaticPageUrlLabel
                                                                               );
                                            if (pShowStaticUrl)
                                            {
                                                pAuthorPresent.AppendFormat("{0}<a class='Icon' href='{1}' target='_blank'>{2}</a>", pCommentsCountLabelSeparator, CommonHelper.HtmlEscape(pStaticPageUrl), pStaticPageUrlLabel);
                                            }
                                            pShowKnowledgeHtmlLabel = String.Format("{0}",
                                                                                CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeHtmlLabel", "内容源码"));
                                            pShowKnowledgeHtmlLink = String.Format("<a class='Icon' onclick='javascript:window.open(\"{0}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");' target='_blank'>{1}</a>",
                                                                                CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink),
                                                                                pShowKnowledgeHtmlLabel
                                                                               );
                                            if (pShowKnowledgeHtml)
                                            {
                                                pAuthorPresent.AppendFormat("{0}<a class='Icon' onclick='javascript:window.open(\"{1}\",\"_blank\",\"width=640,height=480,location=no,menubar=no,resizable=no,scrollbars=no,status=no,titlebar=yes,toolbar=no\");' target='_blank'>{2}</a>", pStaticPageUrlLabelSeparator, CommonHelper.HtmlEscape(pGetKnowledgeHtmlLink), pShowKnowledgeHtmlLabel);
                                            }
                                            // Wrappers go straight into pResult, because this pass
                                            // is not wrapped by a template afterwards.
                                            if (IsKnowledgeDataHidden)
                                            {
                                                pResult.AppendFormat("<table class='Hidden'><tr><td>\n");
                                            }
                                            if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                            {
                                                pResult.AppendFormat("<table class='UnApproved'><tr><td>\n");
                                            }

                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeTitlePresentation = "PrintFriendlyKnowledgeHeaderPresentation1";
                                                pKnowledgeContentPresentation = "PrintFriendlyKnowledgeContent";
                                                pKnowledgeLabelPresentation = "PrintFriendlyKnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementPrintFriendlyKnowledgeLabelIconNaming())
                                                                 );

                                                pRelativeIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementPrintFriendlyRelativeIconNaming())
                                                                 );
                                            }
                                            else
                                            {
                                                pKnowledgeTitlePresentation = "KnowledgeHeaderPresentation1";
                                                pKnowledgeContentPresentation = "KnowledgeContent";
                                                pKnowledgeLabelPresentation = "KnowledgeLabel";
                                                pKnowledgeLabelIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementKnowledgeLabelIconNaming())
                                                                 );

                                                pRelativeIcon =
                                                    String.Format("{0}{1}",
                                                                  CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                                                  CommonHelper.HtmlEscape(CommonHelper.SystemElementRelativeIconNaming())
                                                                 );
                                            }
                                            string pKnowledgeTitle =
                                                CommonHelper.ReplaceNullString(pRow["Title"].ToString()).Trim();
                                            if (pKnowledgeTitle.Length == 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_NoTitle", "没有标题");
                                            }
                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeTitle = CommonHelper.SearchHighlight(pKnowledgeTitle, mKeyword.Trim());
                                            }

                                            string pKnowledgeLabelMc = "";
                                            if (pAuthorPresent.ToString().Trim().Length > 0)
                                            {
                                                pKnowledgeLabelMc =
                                                    String.Format("<img src='{0}' title='Label' alt='Label' style='margin-right:5px;position:relative;top:4px;' />{1}",
                                                                  CommonHelper.HtmlEscape(pKnowledgeLabelIcon),
                                                                  pAuthorPresent.ToString()
                                                                 );
                                            }

                                            //Begin の 相关内容知识内容引用解析
                                            string pKnowledgeContentMc = CommonHelper.ReplaceNullString(pRow["Content"].ToString());
                                            // Content is expanded through the same three resolvers
                                            // in the same order as in the first pass, then
                                            // highlighted.
                                            KnowledgeReference pKnowledgeReference = new KnowledgeReference(UserName,
                                                                                                            BaseUrl,
                                                                                                            mWholeUrl,
                                                                                                            mClientImagesLogicalPath,
                                                                                                            mMenu,
                                                                                                            pKnowledgeContentMc,
                                                                                                            mKeyword
                                                                                                           );
                                            pKnowledgeContentMc = pKnowledgeReference.ResolveKnowledgeReference();
                                            //End の 相关内容知识内容引用解析

                                            //Begin の 文件引用引用解析
                                            ResourceReference pResourceReference = new ResourceReference(UserName,
                                                                                                         BaseUrl,
                                                                                                         mClientImagesLogicalPath,
                                                                                                         mResourceLogicalPath,
                                                                                                         mMenu,
                                                                                                         pKnowledgeContentMc
                                                                                                        );
                                            pResourceReference.ParentKnowledgeGet = this;
                                            pKnowledgeContentMc = pResourceReference.ResolveResourceReference();
                                            //End の 文件引用引用解析

                                            //Begin の 交流相关引用解析
                                            CommunityReference pCommunityReference = new CommunityReference(UserName,
                                                                                                        BaseUrl,
                                                                                                        mWholeUrl,
                                                                                                        mClientImagesLogicalPath,
                                                                                                        mMenu,
                                                                                                        pKnowledgeContentMc,
                                                                                                        mKeyword
                                                                                                       );
                                            pKnowledgeContentMc = pCommunityReference.ResolveCommunityReference();
                                            //End の 交流相关引用解析

                                            if (pResourceReference.ResourceReferenceExists)
                                            {
                                                ResourceReferenceExists = true;
                                            }

                                            if (mKeyword.Trim().Length > 0)
                                            {
                                                pKnowledgeContentMc = CommonHelper.SearchHighlight(pKnowledgeContentMc, mKeyword.Trim());
                                            }

                                            StringBuilder pKnowledgeRelative = new StringBuilder("");
                                            // Related items follow the same rule as the first
                                            // pass, but checked against this pass's mode 1
                                            // template.
                                            if ((pPageKnowledgeTemplate == null &&
                                                 pShowRelative) ||
                                                (pPageKnowledgeTemplate != null &&
                                                 pPageKnowledgeTemplate.RelativeEntryExists))
                                            {
                                                #region GetKnowledgeRelativeStroedProcedure

                                                PortalHashTable pGetKnowledgeRelativePara = new PortalHashTable();
                                                pGetKnowledgeRelativePara.Add("User", UserName);
                                                pGetKnowledgeRelativePara.Add("KnowledgeContentID",
                                                                              CommonHelper.ReplaceNullInt(
                                                                                  pRow["KnowledgeContentID"].ToString()));
                                                pGetKnowledgeRelativePara.Add("Tag",
                                                                              CommonHelper.ReplaceNullString(
                                                                                  pRow["Tag"].ToString()));
                                                pGetKnowledgeRelativePara.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                                                ExecuteStoredProcedure pGetKnowledgeRelativeDataAccess = new ExecuteStoredProcedure(
                                                    CommonHelper.BuiltInConnectionString,
                                                    "KnowledgeRelative",
                                                    pGetKnowledgeRelativePara
                                                );
                                                DataTable pGetKnowledgeRelativeDataTable =
                                                    (DataTable)
                                                    pGetKnowledgeRelativeDataAccess.Execute(
                                                        ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                                                if (pGetKnowledgeRelativeDataTable != null)
                                                {
                                                    if (pGetKnowledgeRelativeDataTable.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow pGetKnowledgeRelativeRow in
                                                            pGetKnowledgeRelativeDataTable.Rows)
                                                        {
                                                            string pResultRelativeUrl =
                                                                String.Format("{0}{1}/{2}/{3}_k{4}.aspx",
                                                                              BaseUrl,
                                                                              CommonHelper.ContentUrlEntry,
                                                                              pGetKnowledgeRelativeRow["Culture"].ToString(),
                                                                              pGetKnowledgeRelativeRow["PageDirectoryName"].ToString(),
                                                                              CommonHelper.ReplaceNullInt(
                                                                                  pGetKnowledgeRelativeRow["KnowledgeID"]
                                                                                      .ToString())
                                                                );
                                                            string pResultRelativeTitle =
                                                                CommonHelper.ReplaceNullString(
                                                                    pGetKnowledgeRelativeRow["Title"].ToString());
                                                            if (pResultRelativeTitle.Trim().Length == 0)
                                                            {
                                                                pResultRelativeTitle = pResultRelativeUrl;
                                                            }
                                                            string pResultRelativeLabel =
                                                                String.Format("<li><a href='{0}'>{1}</a></li>",
                                                                              pResultRelativeUrl,
                                                                              pResultRelativeTitle
                                                                );
                                                            pKnowledgeRelative.Append(pResultRelativeLabel);
                                                        }
                                                    }
                                                }
                                                string pResultRelative = pKnowledgeRelative.ToString();
                                                if (pResultRelative.Trim().Length > 0)
                                                {
                                                    pKnowledgeRelative =
                                                        new StringBuilder(
                                                            String.Format(
                                                                "<ul style='margin-left:5px;padding-left:5px;list-style-position:inside;'>{0}</ul>",
                                                                pResultRelative));
                                                }
                                                #endregion
                                            }
                                            string pKnowledgeRelativeIcon = CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeRelative", "相关内容");
                                            string pKnowledgeRelativeContent = pKnowledgeRelative.ToString();

                                            // Spacing plus the Content{id} anchor that the title
                                            // links of the first pass jump to.
                                            pResult.AppendFormat("<br/><br/><br/><br/><a name='Content{0}' id='Content{0}'></a>", pKnowledgeID);
                                            if (pPageKnowledgeTemplate != null)
                                            {
                                                // The comment slots are passed empty because list
                                                // items never include comments.
                                                pResult.Append(pPageKnowledgeTemplate.NormalModeKnowledgeTemplateResolve(pKnowledgeTitle,
                                                                                                                         pAuthorLabel,
                                                                                                                         pUpdateTimeLabel,
                                                                                                                         pHitCountLabel,
                                                                                                                         pCommentsCountLink,
                                                                                                                         pStaticPageUrlLink,
                                                                                                                         pShowKnowledgeHtmlLink,
                                                                                                                         pKnowledgeContentMc,
                                                                                                                         pKnowledgeRelativeIcon,
                                                                                                                         pKnowledgeRelativeContent,
                                                                                                                         "",
                                                                                                                         "",
                                                                                                                         ""
                                                                                                                        )
                                                                         );
                                            }
                                            else
                                            {
                                                pResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                if (pShowTitle)
                                                {
                                                    pResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeTitlePresentation, pKnowledgeTitle);
                                                }
                                                if (pKnowledgeLabelMc.Trim().Length > 0)
                                                {
                                                    pResult.AppendFormat("<tr><td class='{0}'>{1}<br/><br/></td></tr>\n", pKnowledgeLabelPresentation, pKnowledgeLabelMc);
                                                }
                                                pResult.AppendFormat("<tr><td class='{0}'>{1}</td></tr>\n", pKnowledgeContentPresentation, pKnowledgeContentMc);
                                                pResult.Append("</table>\n\n");
                                                if (pKnowledgeRelative.Length > 0)
                                                {
                                                    if (pShowRelative)
                                                    {
                                                        pResult.Append("<br/><br/>");
                                                        pResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                                        pResult.AppendFormat("<tr><td class='{0}'><img src='{1}' title='Related Content' alt='Related Content' style='margin-right:5px;position:relative;top:2px;' />{2}</td></tr>\n", pKnowledgeTitlePresentation, pRelativeIcon, pKnowledgeRelativeIcon);
                                                        pResult.AppendFormat("<tr><td class='{0}' style='padding-top:10px;'>{1}</td></tr>\n", pKnowledgeContentPresentation, pKnowledgeRelativeContent);
                                                        pResult.Append("</table>\n\n");
                                                        pResult.Append("<br/><br/>");
                                                    }
                                                }
                                            }

                                            if (IsKnowledgeDataApproved != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                            {
                                                pResult.AppendFormat("</td></tr></table>\n");
                                            }
                                            if (IsKnowledgeDataHidden)
                                            {
                                                pResult.AppendFormat("</td></tr></table>\n");
                                            }

                                            // The UP link row uses the title-layout class.
                                            string pKnowledgeHeaderPresentation = "";
                                            if (mPrintFriendly)
                                            {
                                                pKnowledgeHeaderPresentation = "PrintFriendlyKnowledgeHeaderPresentation2";
                                            }
                                            else
                                            {
                                                pKnowledgeHeaderPresentation = "KnowledgeHeaderPresentation2";
                                            }
                                            //顶部链接
                                            pResult.Append("<br/><br/>\n");
                                            pResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                                            // Link back to the raw URL plus "#Title{id}", e.g.
                                            // "/page.aspx#Title42", the anchor beside the item's
                                            // title in the first pass.
                                            pResult.AppendFormat("<tr><td class='{0}'><a class='Icon' href='{1}#Title{2}'><img src='{3}{4}' title='UP' alt='UP' style='border:0px;' /></a></td></tr>\n",
                                                                 pKnowledgeHeaderPresentation,
                                                                 CommonHelper.HtmlEscape(HttpContext.Current.Request.RawUrl),
                                                                 pKnowledgeID,
                                                                 ClientImagesLogicalPath,
                                                                 CommonHelper.SystemElementUpIconNaming()
                                                                );
                                            pResult.Append("</table>\n\n");
                                            pResult.Append("<br/><br/>\n\n");
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }

                    //内容页尾操作区
                    if (pPageFooter.Trim().Length > 0)
                    {
                        // The footer is inserted raw after the content, mirroring the header.
                        pResult.Append("<br/>");
                        pResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        pResult.AppendFormat("<tr><td>{0}</td></tr>\n", pPageFooter);
                        pResult.Append("</table>\n\n");
                    }
                    //内容页操作区结束

                    string pPagingMenuMainLink = "";
                    // The paging link follows the query used: time tag links go to
                    // GetKnowledge.aspx with year and month, tag links to GetKnowledge.aspx with
                    // the unmapped tag, otherwise the friendly "{page}_" form. E.g. culture
                    // "en-US" and page "Guide" give "/en-US/Guide_<%CurrentPage%>.aspx".
                    if (mTimeTagYear > 0 &&
                              mTimeTagMonth > 0)
                    {
                        pPagingMenuMainLink = String.Format("{0}GetKnowledge.aspx?Culture={1}&ActivePageMenuName={2}&TimeTagYear={3}&TimeTagMonth={4}&CurrentPage={5}", BaseUrl, HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), HttpContext.Current.Server.UrlEncode(mActivePageMenuName), mTimeTagYear, mTimeTagMonth, "<%CurrentPage%>");
                        pPagingMenuMainLink = CommonHelper.AttachPrintFriendly2Url(pPagingMenuMainLink, mPrintFriendly);
                    }
                    else if (mTag.Trim().Length > 0)
                    {
                        pPagingMenuMainLink = String.Format("{0}GetKnowledge.aspx?Culture={1}&ActivePageMenuName={2}&Tag={3}&CurrentPage={4}", BaseUrl, HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), HttpContext.Current.Server.UrlEncode(mActivePageMenuName), HttpContext.Current.Server.UrlEncode(mTag), "<%CurrentPage%>");
                        pPagingMenuMainLink = CommonHelper.AttachPrintFriendly2Url(pPagingMenuMainLink, mPrintFriendly);
                    }
                    else
                    {
                        pPagingMenuMainLink = String.Format("{0}{1}/{2}/{3}_{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name, mActivePageMenuName, "<%CurrentPage%>");
                        if (mPrintFriendly)
                        {
                            // The friendly form has no query yet, so the print flag starts one
                            // with "?".
                            pPagingMenuMainLink = String.Format("{0}?PrintFriendly=true", pPagingMenuMainLink);
                        }
                    }

                    // Paging receives the page count taken from the Knowledge rows and the link
                    // pattern; it is also built for a single item, but its output is appended only
                    // when non-blank.
                    Paging pKnowledgePaging = new Paging(BaseUrl, mClientImagesLogicalPath, "100%", KnowledgePages, pPagingMenuMainLink, true);
                    pKnowledgePaging.CurrentPage = mCurrentPage;
                    string pKnowledgePagingResult = pKnowledgePaging.Render();
                    if (pKnowledgePagingResult.Trim().Length > 0)
                    {
                        pResult.Append("<br/><br/><br/>");
                        pResult.Append(pKnowledgePagingResult);
                    }

                    //Wizard
                    if (mMenu.ActiveSubMenu.Wizard)
                    {
                        // Wizard navigation: the previous and next page menus around the active
                        // one within the active sub menu.
                        PageMenu pBefore = mMenu.ActiveSubMenu.PageMenus.ItemBeforeActivePageMenu(mMenu.ActivePageMenu.Name);
                        PageMenu pAfter = mMenu.ActiveSubMenu.PageMenus.ItemAfterActivePageMenu(mMenu.ActivePageMenu.Name);
                        StringBuilder pWizardStringBuilder = new StringBuilder("");
                        pWizardStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='4'");
                        pWizardStringBuilder.Append("<tr>");
                        pWizardStringBuilder.Append("<td class='WizardPrevious'>");
                        if (pBefore != null)
                        {
                            // A previous page that is an overview is labelled with the sub menu's
                            // title instead of its own.
                            if (pBefore.Overview)
                            {
                                pWizardStringBuilder.AppendFormat("<a class='GridHighlight' href='{2}'><img src='{0}{1}' style='margin-right:3px;position:relative;top:2px;border:0px;' />&nbsp;{3}:&nbsp;{4}</a>",
                                                                  mClientImagesLogicalPath,
                                                                  CommonHelper.SystemElementWizardPreviousIconNaming(),
                                                                  pBefore.Url,
                                                                  mMenu.ActiveSubMenu.WizardPreviousTitle,
                                                                  mMenu.ActiveSubMenu.Title
                                                                 );
                            }
                            else
                            {
                                pWizardStringBuilder.AppendFormat("<a class='GridHighlight' href='{2}'><img src='{0}{1}' style='margin-right:3px;position:relative;top:2px;border:0px;' />&nbsp;{3}:&nbsp;{4}</a>",
                                                                  mClientImagesLogicalPath,
                                                                  CommonHelper.SystemElementWizardPreviousIconNaming(),
                                                                  pBefore.Url,
                                                                  mMenu.ActiveSubMenu.WizardPreviousTitle,
                                                                  pBefore.Title
                                                                 );
                            }
                        }
                        pWizardStringBuilder.Append("</td>");
                        // The middle title cell and the whole wizard grid appear only when at
                        // least one neighbour exists.
                        if (pBefore != null || pAfter != null)
                        {
                            pWizardStringBuilder.Append("<td class='Wizard'>");
                            pWizardStringBuilder.AppendFormat("{0}", mMenu.ActiveSubMenu.Title);
                            pWizardStringBuilder.Append("</td>");
                        }
                        pWizardStringBuilder.Append("<td class='WizardNext'>");
                        if (pAfter != null)
                        {
                            pWizardStringBuilder.AppendFormat("<a class='GridHighlight' href='{0}'>{1}:&nbsp;{2}&nbsp;<img src='{3}{4}' style='margin-left:3px;position:relative;top:2px;border:0px;' /></a>",
                                                              pAfter.Url,
                                                              mMenu.ActiveSubMenu.WizardNextTitle,
                                                              pAfter.Title,
                                                              mClientImagesLogicalPath,
                                                              CommonHelper.SystemElementWizardNextIconNaming()
                                                             );
                        }
                        pWizardStringBuilder.Append("</td>");
                        pWizardStringBuilder.Append("</tr>");
                        pWizardStringBuilder.Append("</table>");
                        PortalRoundCornerGrid pPortalGridPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, pWizardStringBuilder.ToString());

                        if (pBefore != null ||
                            pAfter != null)
                        {
                            pResult.Append("<br/><br/>");
                            pResult.Append(pPortalGridPortalRoundCornerGrid.Render());
                        }
                    }
                }

                // Directories with JumpToContent set scroll the browser to the UiBookmark anchor
                // when the page loads.
                if (pJumpToContent)
                {
                    pResult.Append("<script type='text/javascript'>window.location.hash=\"#UiBookmark\";</script>");
                }

                Result = pResult.ToString();
            }
            catch (Exception ex)
            {
                // Exceptions go back to the caller; no partial HTML is returned.
                Result = "";
                throw ex;
            }
            return Result;
        }

        /// <summary>
        /// GetKnowledgeTemplates
        /// </summary>
        public KnowledgeTemplates GetKnowledgeTemplates()
        {
            // Returns an empty collection when the procedure yields no rows, and whatever had been
            // collected if anything throws, since the catch block discards the exception.
            KnowledgeTemplates pResult = new KnowledgeTemplates();
            try
            {
                PortalHashTable pGetParaAndValue = new PortalHashTable();
                pGetParaAndValue.Add("User", UserName);
                pGetParaAndValue = new PortalHashTable("PageDirectoryName", mActivePageMenuName);
                pGetParaAndValue.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                // The procedure is called with the page name and the current culture.
                ExecuteStoredProcedure pDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,
                                                                                "KnowledgeTemplateGet",
                                                                                pGetParaAndValue
                                                                               );
                DataTable pDataTable = (DataTable)pDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (pDataTable != null)
                {
                    if (pDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow pRow in pDataTable.Rows)
                        {
                            string pTemplate = CommonHelper.ReplaceNullString(pRow["Template"].ToString());
                            // Blank template names are skipped; each other row becomes a
                            // KnowledgeTemplate from the two-argument constructor, with no layout
                            // mode.
                            if (pTemplate.Trim().Length > 0)
                            {
                                KnowledgeTemplate pKnowledgeTemplate = new KnowledgeTemplate(KnowledgeTemplateLogicalPath, pTemplate);
                                pResult.Add(pKnowledgeTemplate);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return pResult;
        }

        /// <summary>
        /// Builds stored procedure parameters from a posted comment form: Save reads the comment
        /// fields and checks the captcha, BatchDelete reads the ticked comment ids, and any other
        /// mode returns an empty table.
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
        {
            HttpRequest pRequest = HttpContext.Current.Request;
            PortalHashTable pParameterValues = new PortalHashTable();
            switch (pPageMode)
            {
                case PageModeEnum.Save:
                    #region

                    int pCommentsPermission = 0;
                    string pCommentsUser = "";
                    string pCommentsPassword = "";
                    string pCommentsContent = "";

                    // Comment mode echoed back from the hidden field of the form Render produced.
                    pCommentsPermission = CommonHelper.ReplaceNullInt(pRequest.Form["hiddenCommentsPermission"]);
                    // The posted name is passed through HtmlClean before it is stored.
                    pCommentsUser = CommonHelper.HtmlClean(CommonHelper.ReplaceNullString(pRequest.Form["textCommentsUser"]));
                    pCommentsPassword = CommonHelper.ReplaceNullString(pRequest.Form["textPassword"]);
                    // Content is trimmed, its line breaks become <br/>, and only then is it
                    // cleaned; e.g. "a" newline "b" reaches HtmlClean as "a<br/>b".
                    pCommentsContent = CommonHelper.HtmlClean(CommonHelper.ReplaceNullString(pRequest.Form["textCommentsContent"]).Trim().Replace(Environment.NewLine, "<br/>"));
                    // In mode 2 a logged-in user's menu name and password replace anything posted;
                    // in every other mode the posted values are used.
                    if (pCommentsPermission == 2 && mMenu.UserName.Trim().Length> 0)
                    {
                        pCommentsUser = mMenu.UserName;
                        pCommentsPassword = mMenu.Password;
                    }
                    pParameterValues.Add("User", pCommentsUser);
                    // The password is transformed by PortalFuscator.Fuscate before it is handed to
                    // the procedure.
                    pParameterValues.Add("Password", PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(pCommentsPassword));
                    pParameterValues.Add("CommentsContent", pCommentsContent);

                    // The result stays on the instance, so a later Render on it passes the value
                    // to Captcha.Render.
                    CommentsCaptchaValid = Captcha.Validate();

                    #endregion

                    break;
                case PageModeEnum.BatchDelete:
                    #region

                    string pKnowledgeCommentsToBeDeleted = "";
                    // Every ticked checkbox shares this name, so the value holds all ids
                    // comma-joined, e.g. "5,9", or is empty when none were ticked.
                    pKnowledgeCommentsToBeDeleted = CommonHelper.ReplaceNullString(pRequest.Form["checkKnowledgeCommentsToBeDeleted"]);
                    pParameterValues.Add("KnowledgeCommentsToBeDeleted", pKnowledgeCommentsToBeDeleted);
                    #endregion
                    break;
            }
            return pParameterValues;
        }
    }
}
