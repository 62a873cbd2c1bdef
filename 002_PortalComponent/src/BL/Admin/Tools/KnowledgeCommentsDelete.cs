/*
 * Deletes knowledge comments that were chosen on a delete-confirmation form. The two-argument
 * constructor reads the comma-separated delete list and the query-persist string from a
 * DeleteConfirm object. Execute then walks that list and calls the stored procedure
 * KnowledgeCommentsDeleteAdmin once for each entry that yields a positive id, passing the acting
 * user's name as "User". The parameterless constructor leaves the list null, so Execute does
 * nothing after it.
 */
using System;
using System.Web;
using System.Collections;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Tools;

namespace PortalComponent.BL.Admin.Tools
{
    public class KnowledgeCommentsDelete : PortalComponentBase, IDelete
    {
        /// <summary>
        /// Stays null unless the constructor finds a non-blank delete list, and Execute checks for
        /// that null before looping.
        /// </summary>
        private string[] mArrayDeleteList = null;
        private string mQueryPersistString = "";
        public string QueryPersistString
        {
            get { return mQueryPersistString; }
            set { mQueryPersistString = value; }
        }

        public KnowledgeCommentsDelete()
        {
        }

        public KnowledgeCommentsDelete(string pUserName, string pThisContextPage)
        {
            UserName = pUserName;
            ThisContextPage = pThisContextPage;

            DeleteConfirm dcUI = new DeleteConfirm();
            dcUI.BuildStoredProcedureParameterValues();
            // Split keeps empty pieces, so "3,,7" gives "3", "" and "7"; Execute drops any piece
            // that does not turn into a positive id.
            if (dcUI.DeleteList.Trim().Length > 0) mArrayDeleteList = dcUI.DeleteList.Split(',');
            // The persist string is kept for the caller; Execute does not use it.
            mQueryPersistString = dcUI.QueryPersistString;
        }
        
        public void Execute()
        {
            try
            {
                ExecuteStoredProcedure ExecSP;
                Hashtable returnTable = new Hashtable();
                
                PortalHashTable spParameterValues = null;

                int KnowledgeCommentsID = 0;

                if (mArrayDeleteList != null && mArrayDeleteList.Length >= 1)
                {
                    for (int i = 0; i < mArrayDeleteList.Length; i++)
                    {
                        // Entries are trimmed before conversion, so " 12" becomes 12.
                        KnowledgeCommentsID = CommonHelper.ReplaceNullInt(mArrayDeleteList[i].Trim());
                        // A zero or negative result, for example from an empty or non-numeric
                        // entry, is skipped without a database call.
                        if (KnowledgeCommentsID > 0)
                        {
                            // A fresh parameter table is built for each id, so nothing carries
                            // over from one delete to the next.
                            spParameterValues = new PortalHashTable("KnowledgeCommentsID", KnowledgeCommentsID);
                            spParameterValues.Add("User", UserName);
                            ExecSP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCommentsDeleteAdmin", spParameterValues);
                            returnTable = (Hashtable)ExecSP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
    }
}
