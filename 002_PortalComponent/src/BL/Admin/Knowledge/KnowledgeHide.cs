/*
 * Hides one knowledge-tree item by calling the KnowledgeHide stored procedure. The call passes the
 * acting user, the directory kind as its enum name, the item ID and the default culture.
 */
using System;
using System.Web;
using System.Collections;
using PortalComponent;
using PortalComponent.BL.DataAccess;


namespace PortalComponent.BL.Admin.Knowledge
{
	public class KnowledgeHide: PortalComponentBase
	{
		public KnowledgeDirectoryEnum KnowledgeDirectory
		{
			get { return mKnowledgeDirectory; }
			set { mKnowledgeDirectory = value; }
		}

		public int KnowledgeItem
		{
			get { return mKnowledgeItem; }
			set { mKnowledgeItem = value; }
		}

		private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
		private int mKnowledgeItem = 0;


		public KnowledgeHide()
		{
		}

		public KnowledgeHide(string pUserName, KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
		{
			UserName = pUserName;
			mKnowledgeDirectory = pKnowledgeDirectory;
			mKnowledgeItem = pKnowledgeItem;
		}

		/// <summary>
		/// Nothing is returned to the caller, and any exception from the stored procedure call
		/// propagates.
		/// </summary>
		public void Execute()
		{
			try
			{
				PortalHashTable vParameters = new PortalHashTable();
				vParameters.Add("User", UserName);
				vParameters.Add("KnowledgeDirectory", mKnowledgeDirectory.ToString());
				vParameters.Add("KnowledgeItem", mKnowledgeItem);
				// The culture is always CommonHelper.DefaultCulture, not the current thread's
				// culture.
				vParameters.Add("Culture", CommonHelper.DefaultCulture);
				ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeHide", vParameters);
				Hashtable vHashtable = (Hashtable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
