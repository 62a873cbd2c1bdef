/*
 * Saves the settings posted from the analytics assistance tool form by passing them to a stored
 * procedure. Execute gets the form values as procedure parameters from GoogleAnalyticsAssistanceUI
 * and adds the current user. It then runs SeaParameterSave on the built-in connection string.
 */
namespace PortalComponent.BL.Admin.Tools
{
	using System.Collections;
	using System.Web;
	using System.Web.Security;

	using PortalComponent.BL.DataAccess;
	using PortalComponent.UI.Menu;

    public class GoogleAnalyticsAssistanceSave : PortalComponentBase
	{
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return this.mClientImagesLogicalPath; }
            set { this.mClientImagesLogicalPath = value; }
        }

        public GoogleAnalyticsAssistanceSave()
        {
		}

        public GoogleAnalyticsAssistanceSave(
            string pUserName
            , string pClientImagesLogicalPath)
		{
            this.UserName = pUserName;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
		}

        public void Execute()
		{
            try
            {
                PortalComponent.UI.Admin.Tools.GoogleAnalyticsAssistanceUI vGoogleAnalyticsAssistanceUI = new PortalComponent.UI.Admin.Tools.GoogleAnalyticsAssistanceUI();
                PortalHashTable vPortalHashTable = vGoogleAnalyticsAssistanceUI.BuildStoredProcedureParameterValues();
                // The user name is added under the key "User" to the parameters built from the
                // form, so the procedure receives it alongside the form values.
                vPortalHashTable.Add("User", this.UserName);
                // The result is requested as a Hashtable; any exception from building or running
                // the call is rethrown unchanged to the caller.
                ExecuteStoredProcedure vSqlExecute = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SeaParameterSave", vPortalHashTable);
                Hashtable vResult = (Hashtable)vSqlExecute.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }
            catch
            {
                throw;
            }
		}
	}
}
