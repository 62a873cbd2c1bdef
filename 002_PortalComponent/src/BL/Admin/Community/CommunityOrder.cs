/*
 * Sends one ordering request for a community or forum item to the database. The user, directory
 * kind, item number and action code can be set through the constructor or the properties. When
 * Execute is called, they are packed into a parameter table and passed to the CommunityOrder
 * stored procedure over the built-in connection.
 */
using System;
using System.Web;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Admin.Community;

namespace PortalComponent.BL.Admin.Community
{
	public class CommunityOrder : PortalComponentBase
	{
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
		private int mCommunityItem = 0;
		/// <summary>
		/// The action code is passed to the stored procedure unchanged; it stays 1 when neither the
		/// constructor nor the property sets it.
		/// </summary>
		private int mAction = 1;

		public CommunityOrder()
		{
		}

		public CommunityOrder(string pUserName, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem, int pAction)
		{
			UserName = pUserName;
			mCommunityDirectory = pCommunityDirectory;
			mCommunityItem = pCommunityItem;
			mAction = pAction;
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

		public int Action
		{
			get { return mAction; }
			set { mAction = value; }
		}

		public void Execute()
		{
			try
			{
				// Business Logic
				PortalHashTable LParameter = new PortalHashTable();
				LParameter.Add("User", UserName);
				// The directory is sent as its enum name in text, such as Community, not as its
				// numeric value.
				LParameter.Add("CommunityDirectory", mCommunityDirectory.ToString());
				LParameter.Add("CommunityItem", mCommunityItem);
				LParameter.Add("Action", mAction);
				// Execute returns nothing to the caller; the result table is cast but no entry of
				// it is read here.
				ExecuteStoredProcedure LExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityOrder", LParameter);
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
