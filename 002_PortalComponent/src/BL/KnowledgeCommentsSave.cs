/*
 * Saves a comment on a knowledge item only when the captcha check passes. Execute has
 * KnowledgeGet, built with the menu, gather the Save-mode parameters and the captcha result. When
 * the captcha is valid, it adds the knowledge ID, the thread's culture name, a page size and a
 * null PageCount slot, then runs KnowledgeCommentsSave. Callers read CommentsCaptchaValid and
 * CommentsPageCount after Execute.
 */
using System;
using System.Web;
using System.Collections;
using System.Threading;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Menu;

namespace PortalComponent.BL
{
	/// <summary>
	/// 知识评论保存
	/// </summary>
	public class KnowledgeCommentsSave:PortalComponentBase
	{
		//=====================================================================
		/// <summary>
		/// 菜单
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu
		{
			get{return mMenu;}
			set{mMenu = value;}
		}
		//=====================================================================
		/// <summary>
		/// 知识ID
		/// </summary>
		public int KnowledgeID
		{
			get{return mKnowledgeID;}
			set{mKnowledgeID = value;}
		}
		//=====================================================================
		/// <summary>
		/// 验证码检测（评论）
		/// </summary>
		public bool CommentsCaptchaValid = true;
		//=====================================================================
		/// <summary>
		/// 相应页面的总页数
		/// </summary>
		public int CommentsPageCount = 1;
		//=====================================================================
		private PortalComponent.UI.Menu.Menu mMenu = null;
		/// <summary>
		/// 0 until set; the constructor with arguments supplies the item the comment belongs to.
		/// </summary>
		private int mKnowledgeID = 0;
		//=====================================================================
		public KnowledgeCommentsSave()
		{}
		//=====================================================================
		public KnowledgeCommentsSave(string pUserName, PortalComponent.UI.Menu.Menu pMenu, int pKnowledgeID)
		{
			UserName = pUserName;
			mMenu = pMenu;
			mKnowledgeID = pKnowledgeID;
		}
		//=====================================================================
		/// <summary>
		/// 知识评论保存
		/// </summary>
		/// <returns></returns>
		public void Execute()
		{
			try
			{
				ExecuteStoredProcedure ESP = null;
				KnowledgeGet pKnowledgeGet = new KnowledgeGet(mMenu);

				// 获取存储过程参数
				PortalHashTable pht = pKnowledgeGet.BuildStoredProcedureParameterValues(PageModeEnum.Save);

				// 验证码有效时保存评论
				if (pKnowledgeGet.CommentsCaptchaValid)
				{
					// The extra entries go into a second table built from pht, not into pht
					// itself.
					PortalHashTable pht2 = new PortalHashTable(pht);
					pht2.Add("KnowledgeID", mKnowledgeID);
					// The culture saved with the comment is the request thread's current culture
					// name, such as "en-US".
					pht2.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
					pht2.Add("PageSize", CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"), 20));
					pht2.Add("PageCount", null);

					ESP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCommentsSave", pht2);
					Hashtable parameterValues = (Hashtable)ESP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

					// CommentsPageCount stays at its earlier value, 1 on a fresh object, when no
					// values come back.
					if (parameterValues != null) CommentsPageCount = CommonHelper.ReplaceNullInt(parameterValues["PageCount"].ToString(), 1);
     
					CommentsCaptchaValid = true;
				}
				else
				{
					// A failed captcha saves nothing and leaves CommentsPageCount unchanged.
					CommentsCaptchaValid = false;
				}
			}
			catch (Exception e)
			{
				throw  e;
			}
		}// Execute();
		//=====================================================================
	}// end class KnowledgeCommentsSave
}// end namespace PortalComponent.BL
