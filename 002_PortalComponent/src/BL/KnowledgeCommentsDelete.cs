/*
 * Deletes knowledge comments through stored procedures and reports how many pages of comments
 * remain. Execute removes one comment by KnowledgeCommentsID when PageMode is Delete, the default.
 * Otherwise it runs a batch delete whose parameters KnowledgeGet builds for BatchDelete. Both
 * paths send the user, a page size and a null PageCount slot, and copy the returned count into
 * CommentsPageCount.
 */
using System;
using System.Web;
using System.Collections;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace PortalComponent.BL
{
	/// <summary>
	/// 知识评论删除
	/// </summary>
	public class KnowledgeCommentsDelete:PortalComponentBase
	{
		//=====================================================================
		/// <summary>
		/// 页面处理模式
		/// </summary>
		public PageModeEnum PageMode
		{
			get{return mPageMode;}
			set{mPageMode = value;}
		}
		//=====================================================================
		/// <summary>
		/// 知识评论ID
		/// </summary>
		public int KnowledgeCommentsID
		{
			get{return mKnowledgeCommentsID;}
			set{mKnowledgeCommentsID = value;}
		}
		//=====================================================================
		/// <summary>
		/// 相应页面的总页数（针对删除操作）
		/// </summary>
		public int CommentsPageCount = 1;
		//=====================================================================
		private PageModeEnum mPageMode = PageModeEnum.Delete;
		private int mKnowledgeCommentsID = 0;
		//=====================================================================
		public KnowledgeCommentsDelete()
		{}
		//=====================================================================
		public KnowledgeCommentsDelete(string pUserName)
		{
			UserName = pUserName;
		}
		//=====================================================================
		public KnowledgeCommentsDelete(string pUserName, int pKnowledgeCommentsID)
		{
			UserName = pUserName;
			mKnowledgeCommentsID = pKnowledgeCommentsID;
		}
		//=====================================================================
		/// <summary>
		/// 执行删除查询
		/// </summary>
		/// <returns></returns>
		public void Execute()
		{
			try
			{
				if (mPageMode == PageModeEnum.Delete)
				{
					ExecuteStoredProcedure ESP = null;

					// 构造存储过程参数 Hashtable
					PortalHashTable pht = new PortalHashTable("KnowledgeCommentsID", mKnowledgeCommentsID);
					pht.Add("User", UserName);
					// The page size comes from the QueryPageSize option, with 20 passed to
					// ReplaceNullInt as the default.
					pht.Add("PageSize", CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"), 20));
					pht.Add("PageCount", null);

					ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCommentsDelete", pht);
					Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

					// If no values come back, CommentsPageCount keeps its previous value, which is
					// 1 on a fresh object. A null PageCount entry makes ToString throw, and that
					// exception reaches the caller.
					if (parameterValues != null) CommentsPageCount = CommonHelper.ReplaceNullInt(parameterValues["PageCount"].ToString(), 1);
				}
				else
				{
					ExecuteStoredProcedure ESP = null;
					// The batch parameters are built by KnowledgeGet for BatchDelete; the user,
					// page size and page count slot are then added on top.
					KnowledgeGet pKnowledgeGet = new KnowledgeGet();

					// 获取存储过程参数
					PortalHashTable pht = pKnowledgeGet.BuildStoredProcedureParameterValues(PageModeEnum.BatchDelete);

					// 添加存储过程参数
					pht.Add("User", UserName);
					pht.Add("PageSize", CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"), 20));
					pht.Add("PageCount", null);

					// 执行批量删除
					ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCommentsBatchDelete", pht);
					Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

					if (parameterValues != null) CommentsPageCount = CommonHelper.ReplaceNullInt(parameterValues["PageCount"].ToString(), 1);
				}
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// Execute();
		//=====================================================================
	}// end class KnowledgeCommentsDelete
}// end namespace PortalComponent.BL
