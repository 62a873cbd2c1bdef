/*
 * Serves the children of one node of the knowledge permission tree as HTML list items, for a tree
 * control that posts the node's rel value back in the form field "dir". Page_Load reads that value
 * to get a node kind and a parent number, and a page number when a pager link was clicked. It then
 * calls the stored procedure KnowledgePermissionSelect once or twice to fetch the rows. Folder
 * items carry a rel of the next level's kind and their own ID, so each click returns to this page
 * one level deeper. Knowledge items carry the content page URL, and pager links carry the same
 * kind and parent plus a page marker. InitializeComponent wires Page_Load and sets the login and
 * editor access flags.
 */
namespace Portal.Admin.Knowledge
{
    using Portal;
    using PortalComponent;
    using PortalComponent.UI;
    using PortalComponent.UI.Menu;
    using PortalDataPresentation = PortalComponent.UI.PortalDataPresentation;
    using System;
    using System.Data;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    /// <summary>
    /// 知識系統檔案目錄樹檢視頁面類別
    /// </summary>
    public class RetrieveKnowledgePermissionTree : Template
    {
        #region Event handler
        /// <summary>
        /// 網頁載入事件處理常式
        /// </summary>
        /// <param name="sender">系統變數</param>
        /// <param name="e">系統變數</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            string MenuName = ActivePageMenuName;

            StringBuilder SendBackScriptWebUi01 = new StringBuilder("");

            // Kind used when "dir" is empty or names no known kind; it lists the top level.
            KnowledgeDirectoryEnum Directory = KnowledgeDirectoryEnum.MainDirectory;

            // Parent 0 is the value passed to the procedure for the top level.
            int Parent = 0;

            // Requested page of knowledge items; it starts at 1 and is replaced by the page marker
            // when one is present.
            int PageWebUi01 = 1;

            // The posted value has the form kind:parent/ with an optional page marker, for example
            // "SubDirectory:12<%p3%>/". It is unescaped before any regex reads it.
            string TempDirectoryWebUi01 = CommonHelper.Unescape(Request.Form["dir"]);

            // A request that posts no "dir" field at all gets no tree fragment and is sent to the
            // tree's host page in edit mode instead.
            if (TempDirectoryWebUi01 == null)
            {
                TempDirectoryWebUi01 = "";
                // Redirect with true ends the response here, so the parsing below never runs on a
                // null value.
                Response.Redirect(CommonHelper.AttachMenuContextPageMode2Url("ShowKnowledgePermissionTree.aspx", ActivePageMenuName, PageModeEnum.EditPageMode), true);
            }

            // An empty value is the tree's first request, for its root. It goes straight to the
            // main directory list with parent 0.
            if (TempDirectoryWebUi01.Length <= 0)
            {
                Directory = KnowledgeDirectoryEnum.MainDirectory;
                Parent = 0;
            }
            else
            {
                try
                {
                    // Takes the first kind word found anywhere in the value, ignoring case. For
                    // "subdirectory:12/" this gives SubDirectory. When no word matches, Value is
                    // empty and Enum.Parse throws, which the catch below turns into MainDirectory.
                    Directory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), Regex.Match(TempDirectoryWebUi01, @"MainDirectory|SubDirectory|PageDirectory|Knowledge", RegexOptions.IgnoreCase).Value, true);
                }
                catch
                {
                    // An unknown kind falls back to the top level instead of failing the request.
                    Directory = KnowledgeDirectoryEnum.MainDirectory;
                }

                // Reads the digits right after "kind:", with 0 passed as the fallback.
                // "SubDirectory:12<%p3%>/" gives 12. "PageDirectory:/" has no digits, so Parent
                // becomes 0.
                Parent = CommonHelper.ReplaceNullInt(Regex.Match(TempDirectoryWebUi01, @"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value, 0);
            }

            // Reads the digits between "<%p" and "%>", with 1 as the fallback.
            // "SubDirectory:12<%p3%>/" gives page 3. This runs for the empty root value too, which
            // then keeps page 1.
            PageWebUi01 = CommonHelper.ReplaceNullInt(Regex.Match(TempDirectoryWebUi01, @"(?<=\<\%p)\d+(?=\%\>)", RegexOptions.IgnoreCase).Value, 1);

            // The wrapping list is opened only when the value has no page marker. A pager click
            // returns bare list items for the current list, and the closing tag further down uses
            // the same test, so the opening and closing tags always pair up.
            if (!Regex.IsMatch(TempDirectoryWebUi01, @"\<\%p\d+\%\>", RegexOptions.IgnoreCase))
            {
                Response.Write("<ul class=\"jqueryFileTree\" style=\"display: none;\"> \n");
            }

            // Each case lists the children of one node kind. Knowledge and any other kind fall to
            // the default case, which lists only knowledge items.
            switch (Directory)
            {
                case KnowledgeDirectoryEnum.MainDirectory:
                    {
                        // The top level is fetched for the current user and culture. The procedure
                        // tells levels apart by the KnowledgeDirectory and Parent entries.
                        PortalHashTable HashtableWebUi03 = new PortalHashTable();

                        HashtableWebUi03.Add("User", UserName);
                        HashtableWebUi03.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.MainDirectory.ToString());
                        HashtableWebUi03.Add("Parent", Parent);
                        HashtableWebUi03.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                        // The main directory list always asks for page 1 and writes no pager.
                        HashtableWebUi03.Add("CurrentPage", 1);

                        // Every branch uses this same procedure and connection string. Only the
                        // hashtable contents differ between calls.
                        PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi03 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi03);

                        DataTable Table = (DataTable)ExecuteStoredProcedureWebUi03.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                        // A null or empty result writes nothing, leaving an empty list between the
                        // ul tags.
                        if (Table != null && Table.Rows.Count > 0)
                        {
                            foreach (DataRow Row in Table.Rows)
                            {
                                int IDWebUi01 = CommonHelper.ReplaceNullInt(Row["ID"].ToString());

                                int SerialWebUi01 = CommonHelper.ReplaceNullInt(Row["Serial"].ToString());

                                // A missing or unreadable Hidden value counts as visible.
                                bool HiddenWebUi01 = CommonHelper.ReplaceNullBool(Row["Hidden"].ToString(), false);

                                string TitleWebUi01 = CommonHelper.ReplaceNullString(Row["Title"].ToString());

                                string EditorWebUi01 = CommonHelper.ReplaceNullString(Row["Editor"].ToString());

                                string DedicatedToWebUi01 = CommonHelper.ReplaceNullString(Row["DedicatedTo"].ToString());

                                string CommentsPermissionWebUi01 = CommonHelper.ReplaceNullString(Row["CommentsPermission"].ToString());

                                string HiddenStyleWebUi01 = "";

                                // Hidden entries stay in the list but are drawn at 60% opacity, so
                                // editors can still reach them.
                                if (HiddenWebUi01)
                                {
                                    HiddenStyleWebUi01 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                }

                                StringBuilder ScriptWebUi01 = new StringBuilder("");

                                ScriptWebUi01.Append("<li class=\"directory collapsed\">");

                                // The rel "SubDirectory:{ID}/" is what the tree posts back when
                                // the folder is opened, so the next request takes the SubDirectory
                                // case with Parent set to this row's ID. Editor, DedicatedTo and
                                // CommentsPermission are HTML-escaped before they are written,
                                // while the title goes through NoTitle.
                                ScriptWebUi01.AppendFormat(@"<a href=""#"" rel=""{0}:{1}/"" {2}>{3}</a><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", KnowledgeDirectoryEnum.SubDirectory.ToString(), IDWebUi01.ToString(), HiddenStyleWebUi01, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi01), CommonHelper.HtmlEscape(EditorWebUi01), CommonHelper.HtmlEscape(DedicatedToWebUi01), CommonHelper.HtmlEscape(CommentsPermissionWebUi01));

                                ScriptWebUi01.Append("</li>\n");

                                // Each item is written to the response as soon as it is built, so
                                // the output keeps the row order the procedure returns.
                                Response.Write(ScriptWebUi01.ToString());
                            }
                        }
                        break;
                    }
                case KnowledgeDirectoryEnum.SubDirectory:
                    {
                        // Parent is expected to equal the Item of one of the menu's main menus.
                        // The block below reads FatherMenu without a null test.
                        MainMenu FatherMenu = null;

                        foreach (MainMenu MainMenuItem in Menu.MainMenus)
                        {
                            // The first main menu whose Item equals Parent is used, and the loop
                            // stops there.
                            if (MainMenuItem.Item == Parent)
                            {
                                FatherMenu = MainMenuItem;
                                break;
                            }
                        }

                        // Knowledge items are listed here only when the main menu has an overview
                        // submenu and that submenu has an overview page menu. Otherwise only the
                        // subfolders below are written.
                        if (FatherMenu.OverviewSubMenu != null && FatherMenu.OverviewSubMenu.OverviewPageMenu != null)
                        {
                            PortalHashTable HashtableWebUi02 = new PortalHashTable();

                            HashtableWebUi02.Add("User", UserName);
                            // The items asked for are the Knowledge entries under the overview
                            // page menu, at the requested page. This differs from the subfolder
                            // query, which is always page 1.
                            HashtableWebUi02.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
                            HashtableWebUi02.Add("Parent", FatherMenu.OverviewSubMenu.OverviewPageMenu.Item);
                            HashtableWebUi02.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                            HashtableWebUi02.Add("CurrentPage", PageWebUi01);

                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi02 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi02);

                            DataTable Table = (DataTable)ExecuteStoredProcedureWebUi02.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                            // Stays 1 when the query returns no rows, so an empty result writes no
                            // pager.
                            int PageCountWebUi01 = 1;

                            if (Table != null && Table.Rows.Count > 0)
                            {
                                foreach (DataRow Row in Table.Rows)
                                {
                                    int IDWebUi01 = CommonHelper.ReplaceNullInt(Row["ID"].ToString());

                                    int SerialWebUi01 = CommonHelper.ReplaceNullInt(Row["Serial"].ToString());

                                    bool HiddenWebUi01 = CommonHelper.ReplaceNullBool(Row["Hidden"].ToString(), false);

                                    // The default used for Approved depends on whether the
                                    // KnowledgeApprove option is on.
                                    int ApprovedWebUi01 = 0;

                                    // The option counts as on only when its trimmed, lower-cased
                                    // text is "true", so " TRUE " also turns it on.
                                    if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    {
                                        // With approval on, a missing Approved value is passed 0
                                        // as the fallback, so the row counts as not approved.
                                        ApprovedWebUi01 = CommonHelper.ReplaceNullInt(Row["Approved"].ToString(), 0);
                                    }
                                    else
                                    {
                                        // With approval off, the fallback is 1, and the red
                                        // marking below is never applied in any case.
                                        ApprovedWebUi01 = CommonHelper.ReplaceNullInt(Row["Approved"].ToString(), 1);
                                    }

                                    DateTime UpdateTimeWebUi01 = CommonHelper.ReplaceNullDateTime(Row["UpdateTime"].ToString());

                                    string TitleWebUi01 = CommonHelper.ReplaceNullString(Row["Title"].ToString());

                                    string AuthorWebUi01 = CommonHelper.ReplaceNullString(Row["Author"].ToString());

                                    string EditorWebUi01 = CommonHelper.ReplaceNullString(Row["Editor"].ToString());

                                    string DedicatedToWebUi01 = CommonHelper.ReplaceNullString(Row["DedicatedTo"].ToString());

                                    string CommentsPermissionWebUi01 = CommonHelper.ReplaceNullString(Row["CommentsPermission"].ToString());

                                    // PageCount is read from every row, and each row overwrites
                                    // the previous value, so the last row decides how many pager
                                    // links are drawn.
                                    PageCountWebUi01 = CommonHelper.ReplaceNullInt(Row["PageCount"].ToString(), 1);

                                    string PageDirectoryNameWebUi01 = CommonHelper.ReplaceNullString(Row["PageDirectoryName"].ToString());

                                    string HiddenStyleWebUi03 = "";

                                    // The style is chosen from two flags when approval is on.
                                    // Hidden and unapproved gives red and faded, hidden only gives
                                    // faded, and unapproved only gives red. With approval off,
                                    // only hidden rows change style.
                                    if (HiddenWebUi01)
                                    {
                                        if (ApprovedWebUi01 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                        {
                                            HiddenStyleWebUi03 = @"style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                        }
                                        else
                                        {
                                            HiddenStyleWebUi03 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                        }
                                    }
                                    else if (ApprovedWebUi01 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    {
                                        HiddenStyleWebUi03 = @"style='color:#ff0000;'";
                                    }

                                    // Builds the public content URL from the base URL, the content
                                    // entry, the culture, the page directory name and the ID. For
                                    // culture "en-US", directory "faq" and ID 42, it ends in
                                    // "/en-US/faq_k42.aspx".
                                    string WebUrlWebUi02 = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name, PageDirectoryNameWebUi01, ((string)IDWebUi01.ToString()));

                                    StringBuilder ScriptWebUi02 = new StringBuilder("");

                                    ScriptWebUi02.Append("<li class=\"file ext_aspx\">");

                                    // File items carry the escaped content URL in rel instead of a
                                    // kind:id pair, so the tree treats them as leaves and does not
                                    // post them back to this page. Author is written here as well.
                                    ScriptWebUi02.AppendFormat("<a href=\"#\" rel=\"{0}\" {1}>{2}</a><span class='author'>{3}</span><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", CommonHelper.HtmlEscape(WebUrlWebUi02), HiddenStyleWebUi03, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi01), CommonHelper.HtmlEscape(AuthorWebUi01), CommonHelper.HtmlEscape(EditorWebUi01), CommonHelper.HtmlEscape(DedicatedToWebUi01), CommonHelper.HtmlEscape(CommentsPermissionWebUi01));

                                    ScriptWebUi02.Append("</li>\n");

                                    Response.Write(ScriptWebUi02.ToString());
                                }
                            }

                            // A pager is written only when there is more than one page.
                            if (PageCountWebUi01 > 1)
                            {
                                StringBuilder PagingScript = new StringBuilder("");

                                PagingScript.Append("<li class=\"paging collapsed\">\n");

                                // Writes one link for each page from 1 to PageCount, so 3 pages
                                // give links 1, 2 and 3.
                                for (int i = 1; i <= PageCountWebUi01; i++)
                                {
                                    // The link for the page just served gets the activePaging
                                    // class. The others get the class "paging".
                                    if (i == PageWebUi01)
                                    {
                                        // The rel repeats "SubDirectory:{Parent}" with the page
                                        // marker. A click re-enters this case for page i, and the
                                        // marker makes the reply leave out the ul wrapper. For
                                        // Parent 12 and page 2 the rel is
                                        // "SubDirectory:12<%p2%>/".
                                        PagingScript.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.SubDirectory.ToString(), FatherMenu.Item, i);
                                    }
                                    else
                                    {
                                        PagingScript.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.SubDirectory.ToString(), FatherMenu.Item, i);
                                    }
                                }

                                PagingScript.Append("</li>\n");

                                Response.Write(PagingScript.ToString());
                            }
                        }

                        // The subfolders of the main menu are fetched separately and always as
                        // page 1, after the knowledge items and pager above. This order puts files
                        // before folders in the output.
                        PortalHashTable HashtableWebUi01 = new PortalHashTable();

                        HashtableWebUi01.Add("User", UserName);
                        HashtableWebUi01.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.SubDirectory.ToString());
                        HashtableWebUi01.Add("Parent", Parent);
                        HashtableWebUi01.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                        HashtableWebUi01.Add("CurrentPage", 1);

                        PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi01 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi01);

                        DataTable TableWebUi01 = (DataTable)ExecuteStoredProcedureWebUi01.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                        if (TableWebUi01 != null && TableWebUi01.Rows.Count > 0)
                        {
                            foreach (DataRow RowWebUi01 in TableWebUi01.Rows)
                            {
                                int IDWebUi04 = CommonHelper.ReplaceNullInt(RowWebUi01["ID"].ToString());

                                int SerialWebUi04 = CommonHelper.ReplaceNullInt(RowWebUi01["Serial"].ToString());

                                bool HiddenWebUi04 = CommonHelper.ReplaceNullBool(RowWebUi01["Hidden"].ToString(), false);

                                // Overview marks a row as an overview entry. A missing value is
                                // passed false as the fallback.
                                bool OverviewWebUi02 = CommonHelper.ReplaceNullBool(RowWebUi01["Overview"].ToString(), false);

                                string TitleWebUi04 = CommonHelper.ReplaceNullString(RowWebUi01["Title"].ToString());

                                string EditorWebUi04 = CommonHelper.ReplaceNullString(RowWebUi01["Editor"].ToString());

                                string DedicatedToWebUi04 = CommonHelper.ReplaceNullString(RowWebUi01["DedicatedTo"].ToString());

                                string CommentsPermissionWebUi04 = CommonHelper.ReplaceNullString(RowWebUi01["CommentsPermission"].ToString());

                                // Rows flagged Overview get no folder item of their own.
                                if (!OverviewWebUi02)
                                {
                                    string HiddenStyleWebUi04 = "";

                                    if (HiddenWebUi04)
                                    {
                                        HiddenStyleWebUi04 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                    }

                                    StringBuilder ScriptWebUi04 = new StringBuilder("");

                                    ScriptWebUi04.Append("<li class=\"directory collapsed\">");

                                    // The rel "PageDirectory:{ID}/" sends the next request to the
                                    // PageDirectory case with this row's ID as Parent.
                                    ScriptWebUi04.AppendFormat(@"<a href=""#"" rel=""{0}:{1}/"" {2}>{3}</a><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", KnowledgeDirectoryEnum.PageDirectory.ToString(), IDWebUi04.ToString(), HiddenStyleWebUi04, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi04), CommonHelper.HtmlEscape(EditorWebUi04), CommonHelper.HtmlEscape(DedicatedToWebUi04), CommonHelper.HtmlEscape(CommentsPermissionWebUi04));

                                    ScriptWebUi04.Append("</li>\n");

                                    Response.Write(ScriptWebUi04.ToString());
                                }
                            }
                        }
                        break;
                    }
                case KnowledgeDirectoryEnum.PageDirectory:
                    {
                        // Parent is expected to equal the Item of a submenu under some main menu.
                        // The block below reads FatherMenu without a null test.
                        SubMenu FatherMenu = null;

                        foreach (MainMenu MainMenuItem in Menu.MainMenus)
                        {
                            foreach (SubMenu Sub_Menu in MainMenuItem.SubMenus)
                            {
                                // The break leaves only the inner loop, so the scan goes on
                                // through later main menus. If two submenus share the same Item,
                                // the last one found is used.
                                if (Sub_Menu.Item == Parent)
                                {
                                    FatherMenu = Sub_Menu;
                                    break;
                                }
                            }
                        }

                        // Knowledge items are listed only when the submenu has an overview page
                        // menu.
                        if (FatherMenu.OverviewPageMenu != null)
                        {
                            PageMenu FatherPageMenu = FatherMenu.OverviewPageMenu;

                            PortalHashTable HashtableWebUi05 = new PortalHashTable();

                            HashtableWebUi05.Add("User", UserName);
                            // Asks for Knowledge entries under the submenu's overview page menu,
                            // at the requested page.
                            HashtableWebUi05.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
                            HashtableWebUi05.Add("Parent", FatherMenu.OverviewPageMenu.Item);
                            HashtableWebUi05.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                            HashtableWebUi05.Add("CurrentPage", PageWebUi01);

                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi05 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi05);

                            DataTable TableWebUi02 = (DataTable)ExecuteStoredProcedureWebUi05.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                            // Stays 1 on an empty result, so no pager is written.
                            int PageCountWebUi02 = 1;

                            if (TableWebUi02 != null && TableWebUi02.Rows.Count > 0)
                            {
                                foreach (DataRow RowWebUi02 in TableWebUi02.Rows)
                                {
                                    int IDWebUi05 = CommonHelper.ReplaceNullInt(RowWebUi02["ID"].ToString());

                                    int SerialWebUi05 = CommonHelper.ReplaceNullInt(RowWebUi02["Serial"].ToString());

                                    bool HiddenWebUi05 = CommonHelper.ReplaceNullBool(RowWebUi02["Hidden"].ToString(), false);

                                    int ApprovedWebUi03 = 0;

                                    // Uses the same approval test as in the SubDirectory case. The
                                    // default for a missing Approved value decides whether a row
                                    // counts as unapproved.
                                    if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    {
                                        ApprovedWebUi03 = CommonHelper.ReplaceNullInt(RowWebUi02["Approved"].ToString(), 0);
                                    }
                                    else
                                    {
                                        ApprovedWebUi03 = CommonHelper.ReplaceNullInt(RowWebUi02["Approved"].ToString(), 1);
                                    }

                                    DateTime UpdateTimeWebUi03 = CommonHelper.ReplaceNullDateTime(RowWebUi02["UpdateTime"].ToString());

                                    string TitleWebUi05 = CommonHelper.ReplaceNullString(RowWebUi02["Title"].ToString());

                                    string AuthorWebUi03 = CommonHelper.ReplaceNullString(RowWebUi02["Author"].ToString());

                                    string EditorWebUi05 = CommonHelper.ReplaceNullString(RowWebUi02["Editor"].ToString());

                                    string DedicatedToWebUi05 = CommonHelper.ReplaceNullString(RowWebUi02["DedicatedTo"].ToString());

                                    string CommentsPermissionWebUi05 = CommonHelper.ReplaceNullString(RowWebUi02["CommentsPermission"].ToString());

                                    // As above, the last row's PageCount sets the number of pager
                                    // links.
                                    PageCountWebUi02 = CommonHelper.ReplaceNullInt(RowWebUi02["PageCount"].ToString(), 1);

                                    string PageDirectoryNameWebUi02 = CommonHelper.ReplaceNullString(RowWebUi02["PageDirectoryName"].ToString());


                                    string HiddenStyleWebUi05 = "";

                                    // Uses the same style rules as in the SubDirectory case: red
                                    // for unapproved rows when approval is on, and faded for
                                    // hidden rows.
                                    if (HiddenWebUi05)
                                    {
                                        if (ApprovedWebUi03 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                        {
                                            HiddenStyleWebUi05 = @"style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                        }
                                        else
                                        {
                                            HiddenStyleWebUi05 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                        }
                                    }
                                    else if (ApprovedWebUi03 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    {
                                        HiddenStyleWebUi05 = @"style='color:#ff0000;'";
                                    }

                                    // Builds the same content URL pattern, directory name plus
                                    // "_k" plus ID plus ".aspx", under the culture folder.
                                    string WebUrlWebUi04 = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name, PageDirectoryNameWebUi02, ((string)IDWebUi05.ToString()));

                                    StringBuilder ScriptWebUi06 = new StringBuilder("");

                                    ScriptWebUi06.Append("<li class=\"file ext_aspx\">");

                                    ScriptWebUi06.AppendFormat("<a href=\"#\" rel=\"{0}\" {1}>{2}</a><span class='author'>{3}</span><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", CommonHelper.HtmlEscape(WebUrlWebUi04), HiddenStyleWebUi05, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi05), CommonHelper.HtmlEscape(AuthorWebUi03), CommonHelper.HtmlEscape(EditorWebUi05), CommonHelper.HtmlEscape(DedicatedToWebUi05), CommonHelper.HtmlEscape(CommentsPermissionWebUi05));

                                    ScriptWebUi06.Append("</li>\n");

                                    Response.Write(ScriptWebUi06.ToString());
                                }
                            }

                            // Draws the pager only when there is more than one page.
                            if (PageCountWebUi02 > 1)
                            {
                                StringBuilder PagingScript = new StringBuilder("");

                                PagingScript.Append("<li class=\"paging collapsed\">\n");

                                for (int i = 1; i <= PageCountWebUi02; i++)
                                {
                                    if (i == PageWebUi01)
                                    {
                                        // Unlike the SubDirectory pager, these links use the
                                        // Knowledge kind with the overview page menu's Item. A
                                        // page click therefore goes to the default case, which
                                        // returns only that page's items and no subfolders.
                                        PagingScript.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), FatherPageMenu.Item, i);
                                    }
                                    else
                                    {
                                        PagingScript.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), FatherPageMenu.Item, i);
                                    }
                                }

                                PagingScript.Append("</li>\n");

                                Response.Write(PagingScript.ToString());
                            }
                        }

                        // The page menus under this submenu are fetched as page 1, after the
                        // knowledge items and pager.
                        PortalHashTable HashtableWebUi07 = new PortalHashTable();

                        HashtableWebUi07.Add("User", UserName);
                        HashtableWebUi07.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.PageDirectory.ToString());
                        HashtableWebUi07.Add("Parent", Parent);
                        HashtableWebUi07.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                        HashtableWebUi07.Add("CurrentPage", 1);

                        PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi07 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi07);

                        DataTable TableWebUi03 = (DataTable)ExecuteStoredProcedureWebUi07.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                        if (TableWebUi03 != null && TableWebUi03.Rows.Count > 0)
                        {
                            foreach (DataRow RowWebUi03 in TableWebUi03.Rows)
                            {
                                int IDWebUi08 = CommonHelper.ReplaceNullInt(RowWebUi03["ID"].ToString());

                                int SerialWebUi08 = CommonHelper.ReplaceNullInt(RowWebUi03["Serial"].ToString());

                                bool HiddenWebUi08 = CommonHelper.ReplaceNullBool(RowWebUi03["Hidden"].ToString(), false);

                                // A missing Overview value is passed false as the fallback, so the
                                // row is then listed as a folder.
                                bool OverviewWebUi04 = CommonHelper.ReplaceNullBool(RowWebUi03["Overview"].ToString(), false);

                                string TitleWebUi08 = CommonHelper.ReplaceNullString(RowWebUi03["Title"].ToString());

                                string EditorWebUi08 = CommonHelper.ReplaceNullString(RowWebUi03["Editor"].ToString());

                                string DedicatedToWebUi08 = CommonHelper.ReplaceNullString(RowWebUi03["DedicatedTo"].ToString());

                                string CommentsPermissionWebUi08 = CommonHelper.ReplaceNullString(RowWebUi03["CommentsPermission"].ToString());

                                // Overview rows are left out of the folder list.
                                if (!OverviewWebUi04)
                                {
                                    string HiddenStyleWebUi08 = "";

                                    if (HiddenWebUi08)
                                    {
                                        HiddenStyleWebUi08 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                    }

                                    StringBuilder ScriptWebUi08 = new StringBuilder("");

                                    ScriptWebUi08.Append("<li class=\"directory collapsed\">");

                                    // The rel "Knowledge:{ID}/" sends the next request to the
                                    // default case, which lists the knowledge items under this
                                    // page menu.
                                    ScriptWebUi08.AppendFormat(@"<a href=""#"" rel=""{0}:{1}/"" {2}>{3}</a><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", KnowledgeDirectoryEnum.Knowledge.ToString(), IDWebUi08.ToString(), HiddenStyleWebUi08, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi08), CommonHelper.HtmlEscape(EditorWebUi08), CommonHelper.HtmlEscape(DedicatedToWebUi08), CommonHelper.HtmlEscape(CommentsPermissionWebUi08));

                                    ScriptWebUi08.Append("</li>\n");

                                    Response.Write(ScriptWebUi08.ToString());
                                }
                            }
                        }
                        break;
                    }
                // Handles Knowledge, which comes from page-menu folders and from the
                // Knowledge-kind pager links. It lists the items under Parent at the requested
                // page and no subfolders.
                default:
                    {
                        PortalHashTable HashtableWebUi04 = new PortalHashTable();

                        HashtableWebUi04.Add("User", UserName);
                        HashtableWebUi04.Add("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
                        HashtableWebUi04.Add("Parent", Parent);
                        HashtableWebUi04.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                        // This is the one case where the requested page goes straight to the
                        // procedure with the posted Parent.
                        HashtableWebUi04.Add("CurrentPage", PageWebUi01);

                        PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedureWebUi04 = new global::PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgePermissionSelect", HashtableWebUi04);

                        DataTable Table = (DataTable)ExecuteStoredProcedureWebUi04.Execute(global::PortalComponent.ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                        // Stays 1 when no rows come back, so an empty folder writes no pager.
                        int PageCountWebUi03 = 1;

                        if (Table != null && Table.Rows.Count > 0)
                        {
                            foreach (DataRow Row in Table.Rows)
                            {
                                int IDWebUi01 = CommonHelper.ReplaceNullInt(Row["ID"].ToString());

                                int SerialWebUi01 = CommonHelper.ReplaceNullInt(Row["Serial"].ToString());

                                bool HiddenWebUi01 = CommonHelper.ReplaceNullBool(Row["Hidden"].ToString(), false);

                                int ApprovedWebUi01 = 0;

                                // Uses the same approval test as the other cases. With the option
                                // on, a missing Approved value means unapproved, and with it off
                                // it means approved.
                                if (CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                {
                                    ApprovedWebUi01 = CommonHelper.ReplaceNullInt(Row["Approved"].ToString(), 0);
                                }
                                else
                                {
                                    ApprovedWebUi01 = CommonHelper.ReplaceNullInt(Row["Approved"].ToString(), 1);
                                }

                                DateTime UpdateTimeWebUi01 = CommonHelper.ReplaceNullDateTime(Row["UpdateTime"].ToString());

                                string TitleWebUi01 = CommonHelper.ReplaceNullString(Row["Title"].ToString());

                                string AuthorWebUi01 = CommonHelper.ReplaceNullString(Row["Author"].ToString());

                                string EditorWebUi01 = CommonHelper.ReplaceNullString(Row["Editor"].ToString());

                                string DedicatedToWebUi01 = CommonHelper.ReplaceNullString(Row["DedicatedTo"].ToString());

                                string CommentsPermissionWebUi01 = CommonHelper.ReplaceNullString(Row["CommentsPermission"].ToString());

                                // The last row's PageCount decides the pager length. For example,
                                // rows reporting 4 give links 1 to 4.
                                PageCountWebUi03 = CommonHelper.ReplaceNullInt(Row["PageCount"].ToString(), 1);

                                string PageDirectoryNameWebUi01 = CommonHelper.ReplaceNullString(Row["PageDirectoryName"].ToString());

                                string HiddenStyleWebUi02 = "";

                                // Applies the same style rules: red and faded for hidden
                                // unapproved rows, faded for hidden rows, and red for unapproved
                                // rows, with red used only when approval is on.
                                if (HiddenWebUi01)
                                {
                                    if (ApprovedWebUi01 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                    {
                                        HiddenStyleWebUi02 = @"style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                    }
                                    else
                                    {
                                        HiddenStyleWebUi02 = @"style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
                                    }
                                }
                                else if (ApprovedWebUi01 != 1 && CommonHelper.GetOption("KnowledgeApprove").Trim().ToLower() == "true")
                                {
                                    HiddenStyleWebUi02 = @"style='color:#ff0000;'";
                                }

                                // Builds the same content URL from the culture, the page directory
                                // name and the ID, which becomes the file item's rel.
                                string WebUrlWebUi02 = string.Format("{0}{1}/{2}/{3}_k{4}.aspx", BaseUrl, CommonHelper.ContentUrlEntry, Thread.CurrentThread.CurrentCulture.Name, PageDirectoryNameWebUi01, ((string)IDWebUi01.ToString()));

                                StringBuilder ScriptWebUi02 = new StringBuilder("");

                                ScriptWebUi02.Append("<li class=\"file ext_aspx\">");

                                ScriptWebUi02.AppendFormat("<a href=\"#\" rel=\"{0}\" {1}>{2}</a><span class='author'>{3}</span><span class='editor'>{4}</span><span class='dedicatedTo'>{5}</span><span class='commentsPermission'>{6}</span>", CommonHelper.HtmlEscape(WebUrlWebUi02), HiddenStyleWebUi02, PortalDataPresentation.ReflectionMethods.NoTitle(TitleWebUi01), CommonHelper.HtmlEscape(AuthorWebUi01), CommonHelper.HtmlEscape(EditorWebUi01), CommonHelper.HtmlEscape(DedicatedToWebUi01), CommonHelper.HtmlEscape(CommentsPermissionWebUi01));

                                ScriptWebUi02.Append("</li>\n");

                                Response.Write(ScriptWebUi02.ToString());
                            }
                        }

                        // Draws the pager only when there is more than one page.
                        if (PageCountWebUi03 > 1)
                        {
                            StringBuilder PagingScript = new StringBuilder("");

                            PagingScript.Append("<li class=\"paging collapsed\">\n");

                            for (int i = 1; i <= PageCountWebUi03; i++)
                            {
                                if (i == PageWebUi01)
                                {
                                    // The pager points back to this same case with the same
                                    // Parent. For Parent 7 and page 2 the rel is
                                    // "Knowledge:7<%p2%>/".
                                    PagingScript.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), Parent, i);
                                }
                                else
                                {
                                    PagingScript.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}:{1}<%p{2}%>/\" style=\"border:solid 1px #c0c0c0;\">{2}</a> \n", KnowledgeDirectoryEnum.Knowledge.ToString(), Parent, i);
                                }
                            }

                            PagingScript.Append("</li>\n");

                            Response.Write(PagingScript.ToString());
                        }
                        break;
                    }
            }

            // Closes the list only when the request carried no page marker, matching the opening
            // test above.
            if (!Regex.IsMatch(TempDirectoryWebUi01, @"\<\%p\d+\%\>", RegexOptions.IgnoreCase))
            {
                Response.Write("</ul>");
            }

            string SendBackWebUi01 = SendBackScriptWebUi01.ToString();

            if (SendBackWebUi01.Trim().Length > 0)
            {
                Response.Write(SendBackWebUi01);
            }
        }

        /// <summary>
        /// 網頁架構初始化事件處理常式
        /// </summary>
        private void PageFrameInitialization()
        {
        }

        /// <summary>
        /// 輸出網頁架構開頭
        /// </summary>
        void PageFrameOpen()
        {
            // Renders the inherited PageOpen section and writes it straight to the response.
            Response.Write(this.PageOpen.Render(true));
        }

        /// <summary>
        /// 輸出網頁架構結尾
        /// </summary>
        void PageFrameClose()
        {
            // Renders the inherited PageClose section and writes it straight to the response.
            Response.Write(this.PageClose.Render(true));
        }
        #endregion

        #region Page initialization
        /// <summary>
        /// 網頁初始化事件處理常式
        /// </summary>
        /// <param name="e">系統變數</param>
        protected override void OnInit(System.EventArgs e)
        {
            //網頁控制項宣告
            //
            InitializeComponent();

            // InitializeComponent runs first, so the Load handler and the NeedLogin, NeedAdmin and
            // NeedAdminEditor flags are already set when the base class initializes.
            base.OnInit(e);
        }


        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.NeedLogin = true;
            this.NeedAdmin = false;
            this.NeedAdminEditor = true;  //一般使用者不會有編輯權(除內容分享給編輯者後)
        }
        #endregion
    }
}
