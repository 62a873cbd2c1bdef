/*
 * Saves the search-engine-assistance settings. Execute asks SearchEngineAssistanceUI to build the
 * stored-procedure parameters and adds the acting user's name as "User". It then runs
 * SeaParameterSave on the built-in connection. ClientImagesLogicalPath is stored by the
 * constructor, but Execute does not read it.
 */
using System.Web;
using System.Collections;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Tools;

namespace PortalComponent.BL.Admin.Tools
{
    public class SearchEngineAssistanceSave : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        public SearchEngineAssistanceSave()
        {
        }
        
        public SearchEngineAssistanceSave(string pUserName, string pClientImagesLogicalPath)
        {
            UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }
        
        public void Execute()
        {
            try
            {
                SearchEngineAssistanceUI seaUI = new SearchEngineAssistanceUI();
                // The parameter values come from the UI object, and "User" is added to that same
                // table before the call.
                PortalHashTable spParameterValues = seaUI.BuildStoredProcedureParameterValues();
                spParameterValues.Add("User", UserName);
                
                ExecuteStoredProcedure ExecSP = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SeaParameterSave", spParameterValues);
                Hashtable returnTable = (Hashtable)ExecSP.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }
            catch
            {
                // A bare throw passes the original exception on with its stack trace unchanged.
                throw;
            }
        }
    }
}
