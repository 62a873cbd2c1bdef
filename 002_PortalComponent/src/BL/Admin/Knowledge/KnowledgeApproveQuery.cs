/*
 * Lists knowledge entries awaiting or past approval as a data grid, built on QueryBase. The
 * parameterized constructor passes the paging, sorting, page-mode and print settings to the base
 * and stores the approval flag. PropertyInit then names the KnowledgeApproveQuery stored procedure
 * and fills its User, Culture and ApproveQueryFlag parameters. Render runs the query, adds the
 * grid columns, switches bookmark rendering to the URL form and lets the base class produce the
 * HTML.
 */
using System.Web;
using System.Threading;
using PortalComponent;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.BL.Admin.Knowledge
{
	public class KnowledgeApproveQuery: QueryBase
	{
		/// <summary>
		/// Changing this after construction rebuilds neither the stored procedure parameters nor
		/// the persist string, because only PropertyInit copies the flag into them.
		/// </summary>
		public int ApproveQueryFlag
		{
			get { return mApproveQueryFlag; }
			set { mApproveQueryFlag = value; }
		}

		private int mApproveQueryFlag = 0;

		/// <summary>
		/// This constructor does not call PropertyInit, so no stored procedure name or parameters
		/// are set on an object built this way.
		/// </summary>
		public KnowledgeApproveQuery()
		{
		}

		public KnowledgeApproveQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly, int pApproveQueryFlag)
			: base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			// The flag is stored before PropertyInit runs, because PropertyInit reads it into both
			// the parameters and the persist string.
			mApproveQueryFlag = pApproveQueryFlag;

			PropertyInit();
		}

		private void PropertyInit()
		{
			StoredProcedureName = "KnowledgeApproveQuery";
			StoredProcedureParameterValues = new PortalHashTable();
			StoredProcedureParameterValues.Add("User", UserName);
			StoredProcedureParameterValues.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
			StoredProcedureParameterValues.Add("ApproveQueryFlag", mApproveQueryFlag);

			// The flag is kept as a query-string fragment; for example, flag 1 gives
			// "&ApproveQueryFlag=1".
			QueryPersistString = string.Format("&ApproveQueryFlag={0}", mApproveQueryFlag.ToString());
		}

		public override string Render()
		{
			Execute();
			
			string vLinkUrl = string.Format("{0}GetKnowledge.aspx", BaseUrl);
			string vApproveUrl = string.Format("{0}Admin/Knowledge/ApproveKnowledge.aspx", BaseUrl);
			string vPrintFriendly = "";
			if (PrintFriendly)
				vPrintFriendly = "&PrintFriendly=true";
			// Columns are attached only after Execute, and only when PortalDataGrid is non-null;
			// otherwise base.Render gets the grid with no columns added here.
			if (PortalDataGrid != null)
			{
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Title", "标题"),
						"Title", string.Format("<a class='GridTitle' href='{0}?Culture={1}&ActivePageMenuName=<%HtmlEscapeUrlEncode([%PageDirectoryName%])%>&KnowledgeID=[%KnowledgeID%]{2}' target='_blank' title='<%HtmlEscape([%Breadcrumb%])%>'>[%Title%]</a>",
						CommonHelper.HtmlEscape(vLinkUrl), HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), vPrintFriendly)));
				// The approve column has no header and no sort field. Its link loads
				// ApproveKnowledge.aspx for the row's [%ID%] into the iFrameLightbox frame and
				// calls LightboxOn(true), so the page itself is not left.
				PortalDataGrid.GridColumns.Add(new GridColumn("",
						string.Format("<a class='GridTitle' href='javascript:document.getElementById(\"iFrameLightbox\").src=\"{0}?Culture={1}&ActivePageMenuName=<%HtmlEscapeUrlEncode([%PageDirectoryName%])%>&KnowledgeContentID=[%ID%]\";LightboxOn(true);'><img src='{2}{3}' alt='{4}' title='{4}' style='border:0px;' /></a>",
						CommonHelper.HtmlEscape(vApproveUrl), HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name), CommonHelper.HtmlEscape(ClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementApproveIconNaming()), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Approve", "审核")))));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_UpdateTime", "日期"),
						"UpdateTime", "[%UpdateTime%]"));
				PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Author", "作者"),
						"Author", "[%Author%]"));
				// A non-zero flag adds the ApprovedBy column. With 0, the grid gets four columns.
				if (mApproveQueryFlag != 0)
					PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_ApprovedBy", "审核者"),
							"ApprovedBy", "[%ApprovedBy%]"));
			}

			RenderUiBookmark = false;
			RenderUiBookmarkOnUrl = true;

			return base.Render();
		}
	}
}
