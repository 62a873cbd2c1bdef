/*
 * Sends a show request for one community or forum item to the CommunityShow stored procedure when
 * Execute is called. It passes the user, the directory kind as its enum name, the item number and
 * the culture name of the calling thread.
 */
using System;
using System.Threading;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Community
{
	public class CommunityShow : PortalComponentBase
	{
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
		/// <summary>
		/// This item key is sent as CommunityItem; it is 0 unless the constructor or the property
		/// sets it.
		/// </summary>
		private int mCommunityItem = 0;

		public CommunityShow()
		{
		}

		public CommunityShow(string pUserName, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			UserName = pUserName;
			mCommunityDirectory = pCommunityDirectory;
			mCommunityItem = pCommunityItem;
		}

		public CommunityDirectoryEnum CommunityDirectory
		{
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int CommunityItem
		{
			get { return mCommunityItem; }
			set { mCommunityItem = value; }
		}

		public void Execute()
		{
			try
			{
				// Business Logic
				PortalHashTable LParameter = new PortalHashTable();
				LParameter.Add("User", UserName);
				LParameter.Add("CommunityDirectory", mCommunityDirectory.ToString());
				LParameter.Add("CommunityItem", mCommunityItem);
				// The culture is read at call time from the thread running Execute, for example
				// en-US, so it comes from the current request and not from any value stored on the
				// object.
				LParameter.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
				ExecuteStoredProcedure LExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityShow", LParameter);
				System.Collections.Hashtable LResultTable = (System.Collections.Hashtable) LExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception ex)
			{
				// Any failure while building the parameters or running the procedure goes to the
				// caller.
				throw ex;
			}
		}

	}
}
