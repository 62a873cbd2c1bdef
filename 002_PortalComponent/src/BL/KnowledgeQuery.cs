/*
 * Runs the knowledge search and renders its hits as a single-column grid. The constructor hands
 * paging, sorting and mode to QueryBase, then sets the procedure to KnowledgeQuery. It takes the
 * parameters, persisted query string and keyword from a KnowledgeUI for the Knowledge directory.
 * Render executes the query first so the grid exists. It then adds one column that links each hit,
 * highlights the keyword and shows a copyable URL, before QueryBase renders the page.
 */
using System;
using System.Web;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Admin.Knowledge;

namespace PortalComponent.BL
{
	/// <summary>
	/// 知识内容搜索
	/// </summary>
	public class KnowledgeQuery:QueryBase
	{
		//=====================================================================
		private string mKeyword = "";
		//=====================================================================
		public KnowledgeQuery()
		{}
		//=====================================================================
		public KnowledgeQuery(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pCurrentPage, string pOrderBy, string pOrderByOrder, PageModeEnum pPageMode, string pTitle, bool pPrintFriendly):base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
		{
			PropertyInit();
		}// 初始化
		//=====================================================================
		private void PropertyInit()
		{
			// 初试指定知识内容目录的存储过程
			StoredProcedureName = "KnowledgeQuery";

			// 指定目录
			KnowledgeUI pKnowledgeUI = new KnowledgeUI(KnowledgeDirectoryEnum.Knowledge);

			// 绑定存储过程参数
			StoredProcedureParameterValues = new PortalHashTable();
			// The parameters depend on PageMode, which the base constructor has already set
			// because it runs before PropertyInit.
			StoredProcedureParameterValues.Append(pKnowledgeUI.BuildStoredProcedureParameterValues(PageMode));
			StoredProcedureParameterValues.Add("User", UserName);

			// 设置持久查询串
			QueryPersistString = pKnowledgeUI.QueryPersistString;

			// 获取关键字
			mKeyword = CommonHelper.ReplaceNullString(pKnowledgeUI.Keyword);
		}// void PropertyInit();
		//=====================================================================
		/// <summary>
		/// 输出查询后的数据网格
		/// </summary>
		/// <returns></returns>
		public override string Render()
		{
			// 执行查询
			Execute();

			// 获取基本URL
			string sUrl = string.Format("{0}GetKnowledge.aspx", BaseUrl);

			if (PortalDataGrid != null)
			{
				GridColumns pGridColumns = (GridColumns)PortalDataGrid.GridColumns;

				// 标题列
				string sTitle = CommonHelper.GetResourceString("KnowledgeQuery_CS_SearchResult", "搜索结果");

				// 添加链接列
				string sValue = "<p style='padding:22px;line-height:22px;margin:0px;'><a class='GridTitle' href='{0}?Culture={1}&ActivePageMenuName=<%HtmlEscapeUrlEncode([%PageDirectoryName%])%>&KnowledgeID=[%ID%]&PrintFriendly=false&Keyword={2}' style='text-decoration:underline;font-weight:bold;' target='_blank'><%SearchHighlightGridNormal([%Title%],{3})%></a><br/><br/><%KnowledgeDigest([%Content%],{3})%><br/><span class='Code'>http://{4}{0}?Culture={1}&ActivePageMenuName=<%HtmlEscapeUrlEncode([%PageDirectoryName%])%>&KnowledgeID=[%ID%]&PageMode=UI</span></p>";
				// The order matters. {0} is the escaped page URL, {1} the URL-encoded culture, {2}
				// the URL-encoded keyword for links, {3} the raw trimmed keyword for highlighting
				// and the digest, and {4} the request's SERVER_NAME. The [%...%] and <%...%>
				// tokens hold no braces, so string.Format leaves them for the grid; any literal
				// brace added to the template must be doubled.
				object[] oParams = new object[]{CommonHelper.HtmlEscape(sUrl),  HttpContext.Current.Server.UrlEncode(System.Threading.Thread.CurrentThread.CurrentCulture.Name), HttpContext.Current.Server.UrlEncode(mKeyword.Trim()), mKeyword.Trim(), HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString()};
				pGridColumns.Add(new GridColumn(sTitle, string.Format(sValue, oParams)));
			}

			// Both bookmark flags are set on every render, just before QueryBase produces the
			// output.
			RenderUiBookmark = true;
			RenderUiBookmarkOnUrl = true;

			return base.Render();
		}// Render();
		//=====================================================================
	}// end class KnowledgeQuery
}// end namespace PortalComponent.BL
