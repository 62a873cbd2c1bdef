/*
 * Deletes the user groups picked on a confirmation form. The constructor reads the comma-separated
 * ID list and the persist string from DeleteConfirm. Execute calls the "UserGroupDelete" procedure
 * once for each positive ID, passing the current user name.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using PortalComponent.UI.Admin.UserAccount;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.UserAccount
{
	public class UserGroupDelete : PortalComponentBase, IDelete
	{
		#region ===============Members'Definition===============
		private string[] mArrayDeleteList = null;
		#endregion

		#region ===============Properties'Definiation===============
		private string mQueryPersistString = "";
		public string QueryPersistString
		{
			get{return mQueryPersistString;}
			set{mQueryPersistString = value;}
		}
		
		#endregion

		#region ===============Constructors'Definition===============
		public UserGroupDelete() 
		{
		}
		public UserGroupDelete(string pUserName, string pThisContextPage) 
		{
			UserName=pUserName;
			ThisContextPage=pThisContextPage;

            DeleteConfirm ui = new DeleteConfirm();
			PortalHashTable dbParameterValues = ui.BuildStoredProcedureParameterValues();

			// A blank list leaves the array null, and so does the parameterless constructor; in
			// both cases Execute does nothing.
			if(ui.DeleteList.Trim().Length > 0)
				mArrayDeleteList = ui.DeleteList.Split(',');

			mQueryPersistString = ui.QueryPersistString;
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

				int ID = 0;
				if(mArrayDeleteList!=null && mArrayDeleteList.Length >= 1)
				{
					for(int i = 0; i < mArrayDeleteList.Length; i++)
					{
						// Each entry is trimmed and converted, and results of 0 or less are
						// skipped, so a list converting to 4, 0 and 7 deletes only groups 4 and 7.
						// Each ID is a separate call, so an exception ends the loop after the
						// earlier deletes have already run.
						ID = CommonHelper.ReplaceNullInt(((string)mArrayDeleteList[i]).Trim());
						if(ID > 0) 
						{
							params1 = new PortalHashTable();
							params1.Add("User", this.UserName);
							params1.Add("ID", ID);

							da = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupDelete", params1);
							ht = (Hashtable)da.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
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
