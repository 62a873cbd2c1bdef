/*
 * Creates or updates a user group and records its members. Execute reads the group name, the
 * register-default flag and a comma-separated member list from UserGroupUI. With no group ID it
 * calls "UserGroupSave" and takes the new ID from the result; otherwise it calls "UserGroupModify"
 * with the given ID. It then calls "UserGroupsSave" once per member with that ID.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.UserAccount
{
	public class UserGroupSave : PortalComponentBase
	{
		#region ===============Properties'Definiation===============
		/// <summary>
		/// Zero selects creation in Execute; any other value updates that group.
		/// </summary>
		private int mUserGroupID = 0;
		public int UserGroupID
		{
			get{return mUserGroupID;}
			set{mUserGroupID = value;}
		}
		#endregion

		#region ===============Constructors'Definition===============
		public UserGroupSave() 
		{
		}
		public UserGroupSave(string pUserName) 
		{
			UserName = pUserName;
		}
		public UserGroupSave(string pUserName, string pThisContextPage) 
		{
			UserName = pUserName;
			ThisContextPage = pThisContextPage;
		}
		public UserGroupSave(string pUserName, string pThisContextPage, int pUserGroupID) 
		{
			UserName = pUserName;
			ThisContextPage = pThisContextPage;
			mUserGroupID = pUserGroupID;
		}
		#endregion

		#region ===============Execute===============
		public void Execute() 
		{
			try
			{
				ExecuteStoredProcedure da = null;
				PortalHashTable params1 = null;
				Hashtable ht = new Hashtable();

				UserGroupUI ui = new UserGroupUI();
				PortalHashTable dbParameterValues = ui.BuildStoredProcedureParameterValues();
				string GroupName = ui.GroupName;
				int RegisterDefault = ui.RegisterDefault;
				string GroupMembers = ui.GroupMembers;

				int UserGroupID = 0;
				if(mUserGroupID == 0) 
				{
					params1 = new PortalHashTable();
					params1.Add("User", this.UserName);
					params1.Add("GroupName", GroupName);
					params1.Add("RegisterDefault", RegisterDefault);
					// The new group ID comes back in the result table under this key.
					params1.Add("oNewID", null);
			
					da = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupSave", params1);
					ht = (Hashtable)da.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
					// If the result table is null or empty, UserGroupID stays 0 and the member
					// calls below run with 0.
					if(ht != null && ht.Count > 0) 
						UserGroupID = CommonHelper.ReplaceNullInt((string)ht["oNewID"]);
				}
				else
				{
					params1 = new PortalHashTable();
					params1.Add("User", this.UserName);
					params1.Add("ID", mUserGroupID);
					params1.Add("GroupName", GroupName);
					params1.Add("RegisterDefault", RegisterDefault);

					da = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupModify", params1);
					ht = (Hashtable)da.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
					// On update the group keeps its given ID, which the member calls then use.
					UserGroupID = mUserGroupID;
				}

				// A null or blank member list makes no member calls. Pieces are passed as split,
				// without trimming, so "a, b" sends " b" as the second member.
				if(GroupMembers != null && GroupMembers.Trim().Length > 0) 
				{
					foreach(string GroupMember in GroupMembers.Split(','))
					{
						params1 = new PortalHashTable();
						params1.Add("User", this.UserName);
						params1.Add("UserGroupID", UserGroupID);
						params1.Add("GroupMember", GroupMember);
			
						da = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupsSave", params1);
						ht = (Hashtable)da.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	} 
}
