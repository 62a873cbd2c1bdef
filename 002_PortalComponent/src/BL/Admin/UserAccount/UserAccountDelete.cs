/*
 * Deletes user accounts chosen on a delete-confirmation form, along with their portrait files. The
 * constructor reads the comma-separated account names from DeleteConfirm. Execute trims each name
 * and skips blank ones. For each remaining name it first calls DeletePortrait, then runs the
 * stored procedure UserAccountDelete with the name, an oSuccess entry set to null, and the acting
 * user. DeletePortrait finds the file path through the account's row via UserAccountSelect, so it
 * runs before that row is deleted.
 */
using System;
using System.Data;
using System.Web;
using System.IO;
using System.Collections;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

using PortalComponent.UI.Admin.UserAccount;

namespace PortalComponent.BL.Admin.UserAccount
{
    public class UserAccountDelete : PortalComponentBase, IDelete
    {
        /// <summary>
        /// Stays null unless the constructor finds a non-blank list, and Execute then does nothing.
        /// </summary>
        private string[] mArrayDeleteList = null;
        private string mQueryPersistString = "";
        public string QueryPersistString
        {
            get { return mQueryPersistString; }
            set { mQueryPersistString = value; }
        }

        public UserAccountDelete()
        {
        }

        public UserAccountDelete(string pUserName, string pThisContextPage)
        {
            UserName = pUserName;
            ThisContextPage = pThisContextPage;

            DeleteConfirm dcUI = new DeleteConfirm();
            dcUI.BuildStoredProcedureParameterValues();
            // Names are split on commas, so a name that itself holds a comma would arrive as two
            // entries.
            if (dcUI.DeleteList.Trim().Length > 0) mArrayDeleteList = dcUI.DeleteList.Split(',');
            mQueryPersistString = dcUI.QueryPersistString;
        }

        public void Execute()
        {
            try
            {
                ExecuteStoredProcedure ExecSP;
                Hashtable returnTable = new Hashtable();
                
                PortalHashTable spParameterValues = null;

                string Name = "";

                if (mArrayDeleteList != null && mArrayDeleteList.Length >= 1)
                {
                    for (int i = 0; i < mArrayDeleteList.Length; i++)
                    {
                        Name = mArrayDeleteList[i].Trim();
                        // Blank entries, such as the middle one in "a,,b", are skipped.
                        if (Name.Length > 0)
                        {
                            // This must come before the stored procedure, because DeletePortrait
                            // looks the portrait path up from the account row.
                            DeletePortrait(Name);

                            spParameterValues = new PortalHashTable("Name", Name);
                            spParameterValues.Add("oSuccess", null);
                            spParameterValues.Add("User", UserName);
                            ExecSP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountDelete", spParameterValues);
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

        /// <summary>
        /// 删除头像
        /// </summary>
        public void DeletePortrait(string pUserAccountName)
        {
            // Every failure here is swallowed: lookup, path mapping, file or folder deletion. So a
            // portrait problem never stops the account delete in Execute.
            try
            {
                ExecuteStoredProcedure ExecSP;
                PortalHashTable spParameterValues = new PortalHashTable("Name", pUserAccountName);

                ExecSP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", spParameterValues);
                DataTable dt = (DataTable)ExecSP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // Only the first returned row is used; with no row, nothing is removed from disk.
                if (dt != null && dt.Rows.Count > 0)
                {
                    string pPortraitName = CommonHelper.ReplaceNullString(dt.Rows[0]["PortraitName"].ToString());
                    // PortraitName is a virtual path that MapPath turns into a physical file path.
                    string sFilePath = HttpContext.Current.Server.MapPath(pPortraitName);
                    
                    if (File.Exists(sFilePath))
                    {
                        File.Delete(sFilePath);
                        // This is the folder that directly holds the portrait file, taken from the
                        // physical path.
                        string sFileParentDirectoryPath = Path.GetDirectoryName(sFilePath);
                        // Each uploaded portrait gets a folder of its own, named by a new Guid, which
                        // also holds its full-size copy when it was scaled; only such a folder goes whole.
                        Guid sFolderGuid;
                        // Recursive delete removes the folder and everything still in it. A
                        // portrait in a folder whose name does not parse as a Guid keeps its
                        // folder.
                        if (Directory.Exists(sFileParentDirectoryPath) && Guid.TryParse(Path.GetFileName(sFileParentDirectoryPath), out sFolderGuid)) Directory.Delete(sFileParentDirectoryPath, true);
                    }
                }
                
            }
            catch { }
        }
    }
}
