/*
 * Lists knowledge comments for administrators in a data grid. Every constructor except the
 * parameterless one forwards to QueryBase and then calls PropertyInit, which sets the stored
 * procedure to KnowledgeCommentsGetAdmin with an empty parameter table. Render calls Execute
 * first. If a grid exists afterward, it adds an optional delete column and select-all button, then
 * columns for comment, time, author and a link back to the source item. Finally it hands off to
 * base.Render.
 */
using System.Web;
using System.Collections;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;

using PortalComponent.UI.Admin.Tools;


namespace PortalComponent.BL.Admin.Tools
{
    /// <summary>
    /// Each overload only chooses which QueryBase constructor runs; paging, ordering, title and
    /// delete-form options are all kept by the base class.
    /// </summary>
    public class KnowledgeCommentsQuery : QueryBase
    {
        /// <summary>
        /// This overload skips PropertyInit, so StoredProcedureName and the parameter table are
        /// left as QueryBase sets them.
        /// </summary>
        public KnowledgeCommentsQuery()
        {
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPrintFriendly)
        {
            // PropertyInit runs after the base constructor has finished, so its settings replace
            // any defaults the base may have set.
            PropertyInit();
        }

        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public KnowledgeCommentsQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        /// <summary>
        /// No filter values are passed to the stored procedure, and the persist string is blanked,
        /// so no extra query-string state is added to the grid's links.
        /// </summary>
        private void PropertyInit()
        {
            this.StoredProcedureName = "KnowledgeCommentsGetAdmin";
            this.StoredProcedureParameterValues = new PortalHashTable();
            
            QueryPersistString = "";
        }
		
        public override string Render()
        {
            // Execute comes before any column is added, and the grid is only touched if it is
            // non-null afterward.
            Execute();

            string PrintFriendlyQueryPersistString = "";
            // The flag starts with '?' because the source link below has no other query string;
            // UserAccountQuery starts its flag with '&' instead.
            if (PrintFriendly)
            {
                PrintFriendlyQueryPersistString = "?PrintFriendly=true";
            }

            if (PortalDataGrid != null)
            {

				// In delete mode, each row gets a checkbox whose value is the row's [%ID%]. Its
				// click passes that id to BufDeleteItems.
				if (DeleteForm)
				{
					PortalDataGrid.GridColumns.Add(new GridColumn(string.Format("<span class='GridTitleHighlight'>{0}</span>",CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_QueryDelete", "删除")), "<input type='checkbox' name='checkDelete' id='checkDelete' value='[%ID%]' onclick='javascript:BufDeleteItems(this,\"[%ID%]\");' />"));
                    
                    // CustomizedButtons is replaced with a new list holding one select-all entry:
                    // the key is the label and the value is the onclick attribute text. The script
                    // clicks each checkbox in formDelete instead of setting checked, so every
                    // box's own onclick fires; a box that was already checked gets toggled off.
                    // When only one row exists, checkDelete is a single element with no length, so
                    // it is clicked directly.
                    CustomizedButtons = new ArrayList();
                    CustomizedButtons.Add(new DictionaryEntry(CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_DeleteSelectAll", "全选"), " onclick='javascript:var f=document.getElementById(\"formDelete\");if(f.checkDelete){if(f.checkDelete.length){for (var i=0; i<=f.checkDelete.length-1; i++){f.checkDelete[i].click();}}else{f.checkDelete.click();}}' "));
                    
				}
                
                // The cell shows the short CommentsContent, and the title tooltip holds
                // CommentsContentMore passed through KnowledgeCommentsCleanWithHtmlEscape, since
                // that text sits inside an attribute.
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_CommentsContent", "评论"), "CommentsContent", "<span title='<%KnowledgeCommentsCleanWithHtmlEscape([%CommentsContentMore%])%>'><%KnowledgeCommentsClean([%CommentsContent%])%></span>"));
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_CommentsTime", "时间"), "CommentsTime", "[%CommentsTime%]"));
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_CommentsUser", "评论人"), "CommentsUser", "<%KnowledgeCommentsClean([%CommentsUser%])%>"));
                // With BaseUrl "/", a content entry "c" and a print-friendly row of culture "en",
                // directory "news" and id 42, the link becomes
                // "/c/en/news_k42.aspx?PrintFriendly=true#CommentsStart".
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeCommentsQuery_CS_Render_KnowledgeTitle", "来源"), "KnowledgeTitle", string.Format("<a href='{0}{1}/[%Culture%]/[%PageDirectoryName%]_k[%KnowledgeID%].aspx{2}#CommentsStart'>[%KnowledgeTitle%]</a>", BaseUrl, CommonHelper.ContentUrlEntry, PrintFriendlyQueryPersistString)));
            }

            // Both bookmark flags are set before base.Render is called, which produces the final
            // markup.
            RenderUiBookmark = true;
            RenderUiBookmarkOnUrl = true;

            return base.Render();
        }

    }
}
