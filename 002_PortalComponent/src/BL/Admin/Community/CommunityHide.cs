/*
 * Hides one community tree item by sending the acting user, the directory's enum name, the item id
 * and the current culture to the CommunityHide stored procedure. The constructor only stores these
 * values, and Execute makes the single database call.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Threading;
using System.Security.Cryptography;

using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Community
{
	/// <summary>
	/// 社区树条目隐藏类
	/// </summary>
	public class CommunityHide : PortalComponentBase
	{
		// 社区目录
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community; 
		// 社区条目标识
		private int mCommunityItem = 0;

		// ************************************* Property

		public CommunityDirectoryEnum CommunityDirectory {
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int CommunityItem {
			get { return mCommunityItem; }
			set { mCommunityItem = value; }
		}

		/// <summary>
		/// 初始化社区树条目隐藏类对象
		/// </summary>
		public CommunityHide () : base ()
		{
			// do nothing
		}

		/// <summary>
		/// 初始化社区树条目隐藏类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pCommunityDirectory">社区目录</param>
		/// <param name="pCommunityItem">社区条目标识</param>
		public CommunityHide (string pUserName, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			UserName            = pUserName;
			mCommunityDirectory = pCommunityDirectory;
			mCommunityItem      = pCommunityItem;
		}

		/// <summary>
		/// 真正的社区树条目隐藏方法
		/// </summary>
		public void Execute ()
		{
			try {
				PortalHashTable DataObj = new PortalHashTable ();
				
				// The directory is passed as its enum name, such as "Community" or "Forum", and
				// Culture is the current thread's culture name. These are the same keys the delete
				// confirm page sends to CommunityTreeSelect, with User added.
				DataObj.Add("User",               UserName);
				DataObj.Add("CommunityDirectory", mCommunityDirectory.ToString());
				DataObj.Add("CommunityItem",      mCommunityItem);
				DataObj.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
					
				ExecuteStoredProcedure StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityHide"
				
					,DataObj);
				Hashtable v_ErrorInfoObj = (Hashtable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);  
			} catch (Exception e) {
				// Any database or parameter error is rethrown to the caller.
				throw e;
			}
		}
	}
}
