/*
 * Lists user groups in a paged grid through the "UserGroupQuery" stored procedure. Each
 * parameterised constructor passes its paging, sorting, title, delete-form and print options to
 * QueryBase and then calls PropertyInit. PropertyInit builds the procedure parameters from
 * UserGroupUI for the current page mode and takes the UI's persist string. Render runs the query
 * and adds an optional delete checkbox column. It then adds columns for the group name linked to
 * the modify page, the member count and the register-default flag before the base renderer
 * produces the output.
 */
using System.Data.SqlClient;
using System.Web; 
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.UserAccount
{
	public class UserGroupQuery : QueryBase
	{ 
		#region ===============Constructors'Definition===============
		/// <summary>
		/// PropertyInit is not called here, so this class sets no procedure name or parameters.
		/// </summary>
		public UserGroupQuery() : base()
		{
		}
		/// <summary>
		/// Each constructor from here on runs PropertyInit in its body, after the base constructor,
		/// so PageMode and the other base values are already set when the parameters are built.
		/// </summary>
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, bool pDeleteForm, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pDeleteForm, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, 
			int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath,
			int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, bool pDeleteForm, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pDeleteForm, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath,
			int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, 
			int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath,
			int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly) 
		{
			PropertyInit();	
		}
		public UserGroupQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, 
			int pPageSize, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pDeleteForm, bool pPrintFriendly)
			:base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, 
			pPageSize, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pDeleteForm, pPrintFriendly) 
		{
			PropertyInit();	
		}
		#endregion

		#region ===============PropertyInit===============
		private void PropertyInit() 
		{
            StoredProcedureName = "UserGroupQuery";   
			UserGroupUI ui = new UserGroupUI();
			StoredProcedureParameterValues = new PortalHashTable();
			// The parameters depend on PageMode, so the UI builds different values for different
			// modes; the table is new for each instance and then filled with those values.
			StoredProcedureParameterValues.Append(ui.BuildStoredProcedureParameterValues(this.PageMode));
			QueryPersistString = ui.QueryPersistString;
		}

		#endregion

		#region ===============Render===============
		public override string Render()
		{
			Execute();

			// Modify/New module link generation
			string tmpModifyPossibleArguments
				= CommonHelper.AttachMenuContextPageMode2Url(BaseUrl + "Admin/UserAccount/ModifyUserGroup.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);

            // The modify link built above points to ModifyUserGroup.aspx with the active menu name
            // and UI page mode; in print-friendly mode, PrintFriendly=true is appended to each
            // group's link.
            string tmpModifyQueryPersistStringPrintFriendly = "";
            if (PrintFriendly) tmpModifyQueryPersistStringPrintFriendly = "&PrintFriendly=true";

			// Columns are added only when PortalDataGrid is set. In delete mode the first column
			// is a checkbox per row whose value is the group ID and whose click handler receives
			// the group name. The group-name link HTML-escapes the built URL, then appends
			// &ID=[%ID%], the print flag and the #UiBookmark anchor. The name, count and
			// register-default columns pass a field name as a second argument; the delete column
			// does not.
			if(this.PortalDataGrid != null) 
			{
				// DeleteForm
				if(DeleteForm)
					PortalDataGrid.GridColumns.Add(new GridColumn("<span class='GridTitleHighlight'>" + CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryDelete", "删除") + "</span>", "<input type='checkbox' name='checkDelete' id='checkDelete' value='[%ID%]' onclick='javascript:BufDeleteItems(this,\"[%GroupName%]\");' />"));

				// Name
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserGroupQuery_CS_Render_GroupNameTitle", "组"), 
					"GroupName", @"<a class='GridTitle' href='" + CommonHelper.HtmlEscape(tmpModifyPossibleArguments) + @"&ID=[%ID%]" + tmpModifyQueryPersistStringPrintFriendly + @"#UiBookmark'>[%GroupName%]</a>"));
			
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserGroupQuery_CS_Render_GroupMembersCountTitle", "成员数"), 
					"GroupMembersCount", @"[%GroupMembersCount%]"));

				// The register-default value is wrapped in a RegisterDefault(...) expression
				// template instead of being shown as the raw field.
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("UserGroupQuery_CS_Render_GroupMembersRegisterDefaultTitle", "注册默认组"), 
					"RegisterDefault", @"<%RegisterDefault([%RegisterDefault%])%>"));
			}

			// The bookmark flag is on here, matching the #UiBookmark anchor in the modify links;
			// both flags are set before base.Render is called.
			this.RenderUiBookmark = true;
            this.RenderUiBookmarkOnUrl = true;
			return base.Render(); 
		}
		#endregion
	} 
}
