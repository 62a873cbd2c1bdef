/*
 * Renders a delete-confirmation message and carries the pending delete through the confirming
 * post. The constructor with arguments takes the delete keys, item names and persisted query
 * string from a QueryBase. Render lists the names as HTML and puts the keys and query string into
 * hidden fields, each passed through PortalFuscator.Fuscate, inside an Exclaim box. On the post
 * back, BuildStoredProcedureParameterValues reads the same two fields and reverses Fuscate, so the
 * field names on both sides must stay identical.
 */
using System;
using System.Web;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace PortalComponent.BL
{
	/// <summary>
	/// 删除确认提示组件
	/// </summary>
	public class DeleteConfirm:PortalComponentBase
	{
		//=====================================================================
		/// <summary>
		/// 客户端图片逻辑路径
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}
		//=====================================================================
		/// <summary>
		/// 要删除的主键
		/// </summary>
		public string DeleteList
		{
			get{return mDeleteList;}
			set{mDeleteList = value;}
		}
		//=====================================================================
		/// <summary>
		/// 要删除的项名
		/// </summary>
		public string DeleteItems
		{
			get{return mDeleteItems;}
			set{mDeleteItems = value;}
		}
		//=====================================================================
		/// <summary>
		/// 持久查询串
		/// </summary>
		public string QueryPersistString
		{
			get{return mQueryPersistString;}
			set{mQueryPersistString = value;}
		}
		//=====================================================================
		private string mClientImagesLogicalPath = "";
		private string mDeleteList = null;
		/// <summary>
		/// Null until set; Render calls Trim on it, so Render throws if the item names were never
		/// supplied.
		/// </summary>
		private string mDeleteItems = null;
		private string mQueryPersistString = "";
		//=====================================================================
		public DeleteConfirm()
		{
		}
		//=====================================================================
		public DeleteConfirm(string pBaseUrl, string pClientImagesLogicalPath)
		{
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;

			// 建立通用查询对象
			QueryBase pKnowledgeQuery = new QueryBase();

			// 获取存储过程参数
			pKnowledgeQuery.BuildStoredProcedureParameterValues();

			mDeleteList = pKnowledgeQuery.DeleteList;
			mDeleteItems = pKnowledgeQuery.DeleteItems;
			mQueryPersistString = pKnowledgeQuery.QueryPersistString;
		}// 初始化
		//=====================================================================
		public string Render()
		{
			string sTmp = "";

			try
			{
				// 建立工作变量
				System.Text.StringBuilder sb = new System.Text.StringBuilder(""); 

				// 构造删除确认内容
				sb.Append(CommonHelper.GetResourceString("DeleteConfirm_CS_Render_DeleteWarnHeader", "以下项目即将被删除<br/><br/>"));

				// Comma-separated names become list items. For example, "a,b," turns into
				// "<li>a</li><li>b</li><li>", the dangling "<li>" left by the trailing comma is
				// cut, and the result is wrapped in <ul>. Render changes the field itself, so a
				// second call would wrap it again.
				mDeleteItems = mDeleteItems.Trim();
				mDeleteItems = mDeleteItems.Replace(",", "</li><li>");
				mDeleteItems = string.Format("<li>{0}", mDeleteItems);
				if (mDeleteItems.Substring(mDeleteItems.Length-4, 4) == "<li>") mDeleteItems = mDeleteItems.Substring(0, mDeleteItems.Length-4);
				mDeleteItems = string.Format("<ul>{0}</ul>", mDeleteItems);

				// 在提示文字中添加项名
				sb.Append(mDeleteItems);
				sb.Append("<br/><br/>");

				// 添加隐藏域
				sb.AppendFormat("<input type='hidden' name='hiddenDeleteList' id='hiddenDeleteList' value='{0}' />\n", PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(DeleteList));
				sb.AppendFormat("<input type='hidden' name='hiddenQueryPersistString' id='hiddenQueryPersistString' value='{0}' />\n", PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(mQueryPersistString));
      
				sb.Append(CommonHelper.GetResourceString("DeleteConfirm_CS_Render_DeleteWarnConfirm", "你确认删除吗？"));

				// The confirm action submits the element with id formDeleteConfirm, which the
				// surrounding page has to provide.
				string sJScript = "javascript:document.getElementById(\"formDeleteConfirm\").submit();";

				// 构造删除警告
				Exclaim pExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath, CommonHelper.GetResourceString("DeleteConfirm_CS_Render_DeleteWarnTitle", "删除警告"), sb.ToString(), sJScript);

				// 输出警告内容
				sTmp = pExclaim.Render();
			}
			catch (Exception e)
			{
				throw  e;
			}

			return sTmp;
		}// string Render();
		//=====================================================================
		/// <summary>
		/// 建立存储过程参数
		/// </summary>
		/// <returns>存储过程参数</returns>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			System.Web.HttpRequest Request = System.Web.HttpContext.Current.Request;

			PortalHashTable pht = new PortalHashTable();
			// A missing or altered field makes UnFuscate return "", so the delete list comes back
			// empty rather than throwing.
			string sDeleteList = PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(Request.Form["hiddenDeleteList"]));
			string sQueryPersistString = PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(Request.Form["hiddenQueryPersistString"]));

			mDeleteList = sDeleteList;
			mQueryPersistString = sQueryPersistString;

			// The returned table is always empty; the useful result is the two fields set above.
			return pht;
		}// PortalHashTable BuildStoredProcedureParameterValues();
		//=====================================================================
	}// end class DeleteConfirm
}// end namespace PortalComponent.BL
