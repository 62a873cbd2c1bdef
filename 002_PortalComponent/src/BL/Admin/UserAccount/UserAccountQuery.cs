/*
 * Lists user accounts for administrators in a data grid. Every constructor except the
 * parameterless one forwards to QueryBase and then calls PropertyInit. PropertyInit names the
 * stored procedure UserAccountQuery and fills its parameters from UserAccountUI for the current
 * PageMode, keeping the UI's query-persist string. Render calls Execute and builds the edit-page
 * URL. If a grid exists, it adds an optional delete-checkbox column and columns for name, sex,
 * phone, e-mail, organization and registration date, then calls base.Render.
 */
using System.Web;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;

using PortalComponent.UI.Admin.UserAccount;


namespace PortalComponent.BL.Admin.UserAccount
{
    public class UserAccountQuery : QueryBase
    {
        /// <summary>
        /// This overload skips PropertyInit, so no stored procedure or filter parameters are set
        /// here.
        /// </summary>
        public UserAccountQuery()
        {
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPrintFriendly)
        {
            // PropertyInit must follow the base constructor, because it reads PageMode, which the
            // base sets.
            PropertyInit();
        }

        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
        {
            PropertyInit();
        }
        
        // 基类
        public UserAccountQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly)
        {
            PropertyInit();
        }
        
        private void PropertyInit()
        {
            // Filter values come from UserAccountUI, built for the current PageMode. They are
            // added to a fresh table, so nothing from an earlier set survives.
            this.StoredProcedureName = "UserAccountQuery";
            UserAccountUI CPUI = new UserAccountUI();
            this.StoredProcedureParameterValues = new PortalHashTable();
            this.StoredProcedureParameterValues.Append(CPUI.BuildStoredProcedureParameterValues(PageMode));

            // The UI's persist string replaces whatever the base held, so the grid carries the
            // same filter state.
            QueryPersistString = CPUI.QueryPersistString;
        }
        
        public override string Render()
        {
            Execute();
            // The edit-page URL is built from BaseUrl, the menu name taken from ThisContextPage,
            // and PageModeEnum.UI. The name column appends "&Name=" directly to it.
            string ModifyUrl = CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/UserAccount/ModifyUserAccount.aspx", BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);

            string PrintFriendlyQueryPersistString = "";
            if (PrintFriendly)
            {
                // The flag starts with '&' because in the name link it follows the Name parameter.
                PrintFriendlyQueryPersistString = "&PrintFriendly=true";
            }

            if (PortalDataGrid != null)
            {
				// Account names are free text, so the checkbox value goes through HtmlEscape and
				// the script argument through HtmlJavaScriptEscape.
				if (DeleteForm) PortalDataGrid.GridColumns.Add(new GridColumn(string.Format("<span class='GridTitleHighlight'>{0}</span>",CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryDelete", "删除")), "<input type='checkbox' name='checkDelete' id='checkDelete' value='<%HtmlEscape([%Name%])%>' onclick='javascript:BufDeleteItems(this,\"<%HtmlJavaScriptEscape([%Name%])%>\");' />"));

                // ModifyUrl is HTML-escaped because it sits inside an href that may contain '&'.
                // The name is URL-encoded and escaped the same way. The status icon's src is
                // ClientImagesLogicalPath followed by what GridNormalOnLine returns for the row's
                // OnLine value. The #UiBookmark anchor pairs with RenderUiBookmark, which is set
                // below.
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_NameTitle", "用户名"), "Name", string.Format("<a class='GridTitle' href='{0}&Name=<%HtmlEscapeUrlEncode([%Name%])%>{1}#UiBookmark'>[%Name%]</a><img style='width:9px;height:9px;border:solid 0px black;margin-left:2px;' alt='{2}' title='{2}' src='{3}<%GridNormalOnLine([%OnLine%])%>' />", CommonHelper.HtmlEscape(ModifyUrl), PrintFriendlyQueryPersistString, CommonHelper.GetResourceString("UserAccountQuery_CS_Render_UserOnlineMessage", "该用户在线"), CommonHelper.HtmlEscape(ClientImagesLogicalPath)))); 
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_SexTitle", "性别"), "Sex", "[%Sex%]"));
                // Phone, e-mail and organization use the two-argument GridColumn with no field
                // name, unlike the name, sex and registration-date columns.
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_TelTitle", "电话"), "[%Tel%]"));
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_EmailTitle", "电子邮件"), "[%Email%]"));
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_OrganizationTitle", "公司"), "[%Organization%]"));
                PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserAccountQuery_CS_Render_RegisterDateTitle", "注册日期"), "RegisterDate", "[%RegisterDate%]"));
            }

            // Both bookmark flags are set before base.Render is called, which produces the final
            // markup.
            RenderUiBookmark = true;
            RenderUiBookmarkOnUrl = true;

            return base.Render();
        }
    }
}
