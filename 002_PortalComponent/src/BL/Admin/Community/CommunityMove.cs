/*
 * Moves one community tree item by running a stored procedure. Its parameters come from the posted
 * move form through CommunityMoveUI, plus the acting user and the item id. The constructor only
 * stores values. Execute makes the single call and then copies the form's RedirectBack so the
 * caller can send the user back.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Community
{
	/// <summary>
	/// 社区树条目移动类
	/// </summary>
	public class CommunityMove : PortalComponentBase
	{
		// 客户端用到的图片文件的逻辑路径
		private string mClientImagesLogicalPath = "";
		// 社区目录
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community; 
		// 社区条目标识
		private int mCommunityItem = 0;
		// 父指针
		private int mParent = 0;
		// 处理完毕后需要返回的 Url
		private string mRedirectBack = "";

		// ************************************* Property

		public string ClientImagesLogicalPath {
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public CommunityDirectoryEnum CommunityDirectory {
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int CommunityItem {
			get { return mCommunityItem; }
			set { mCommunityItem = value; }
		}

		public int Parent {
			get { return mParent; }
			set { mParent = value; }
		}

		public string RedirectBack {
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}

		/// <summary>
		/// 初始化社区树条目移动类对象
		/// </summary>
		public CommunityMove () : base ()
		{
			// do nothing ...
		}

		/// <summary>
		/// 初始化社区树条目移动类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pCommunityDirectory">用于存储社区目录</param>
		/// <param name="pCommunityItem">社区条目标识</param>
		/// <param name="pParent">父指针</param>
		/// <param name="pClientImagesLogicalPath">存储客户端用到的图片文件的逻辑路径</param>
		public CommunityMove (string pUserName, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem, int pParent)
		{
			// Only stores the values; no database work happens until Execute is called.
			UserName                 = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mCommunityDirectory      = pCommunityDirectory;
			mCommunityItem           = pCommunityItem;
			mParent                  = pParent;
		}

		/// <summary>
		/// 真正的社区树条目移动方法
		/// </summary>
		public void Execute ()
		{
			try {
				ExecuteStoredProcedure StoredProcedureObj = null;
				Hashtable DataObj = new Hashtable ();
				string v_ProcedureName = "";
				
				// The procedure name starts empty and is set to ForumMove when the directory is
				// Forum.
				if (mCommunityDirectory == CommunityDirectoryEnum.Forum) v_ProcedureName = "ForumMove";
				
				CommunityMoveUI CommunityMoveUIObj = new CommunityMoveUI();

				// The parameter table starts from the form's parameters, then gains User and
				// CommunityItem, the item id this object was built with.
				PortalHashTable v_PortalHashTableObj = new PortalHashTable (CommunityMoveUIObj.BuildStoredProcedureParameterValues());
				v_PortalHashTableObj.Add("User",          UserName);									
				v_PortalHashTableObj.Add("CommunityItem", mCommunityItem);									

				StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, v_ProcedureName
			
					,v_PortalHashTableObj);
				DataObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						
				// RedirectBack is set only after the procedure returns. If the call throws, the
				// exception reaches the caller and RedirectBack keeps its earlier value.
				mRedirectBack = CommunityMoveUIObj.RedirectBack;
			} catch (Exception e) {
				throw e;
			}
		}
	}
}
