/*
 * Saves the option values gathered by OptionUI, calling the OptionSave stored procedure once per
 * key/value pair. Each call can report, through a returned ForTheme value, that its option affects
 * the theme. One such report is enough to make Execute regenerate the client style sheet, and also
 * the icons and images when the UI asks for that. RefreshOptions runs once after the loop, and
 * RedirectBack is copied from the UI so the caller can read it afterwards.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PortalComponent;
using PortalComponent.BL.DataAccess;

using PortalComponent.UI;
using PortalComponent.UI.Admin.Option;

namespace PortalComponent.BL.Admin.Option
{
    public class OptionSave : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        private string mRedirectBack = "";
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        public OptionSave()
        {
            // null constructor
        }
        public OptionSave(string pUserName, string pClientImagesLogicalPath)
        {
            UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        public void Execute()
        {
            ExecuteStoredProcedure Exs = null;

            OptionUI Ui = new OptionUI(UserName);
            // Assigned before the build call below, so the path is already in place when the
            // values are built.
            Ui.ClientImagesLogicalPath = mClientImagesLogicalPath;
            PortalHashTable ParamValues = Ui.BuildStoredProcedureParameterValues();
            // Starts as "false" and can only ever change to "true", so a single theme-related
            // option among many is enough to set it.
            string ForTheme = "false";

            foreach (DictionaryEntry Item in ParamValues)
            {
                // Keys and values are cast to string, so every table entry has to hold strings or
                // null values. Any other type throws InvalidCastException, which stops the
                // remaining saves while the earlier ones stay done.
                string Key = (string)Item.Key;
                string Value = (string)Item.Value;

                PortalHashTable ParamValuePair = new PortalHashTable();
                ParamValuePair.Add("User", UserName);
                ParamValuePair.Add("Key", Key);
                ParamValuePair.Add("Value", Value);
                // ForTheme is sent in as null; the procedure's answer for it is read from the
                // returned table.
                ParamValuePair.Add("ForTheme", null);
                Exs = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "OptionSave", ParamValuePair);
                Hashtable ReturnedValues = (Hashtable)Exs.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                // A null result leaves the flag unchanged for this option. Otherwise the returned
                // text, trimmed and lower-cased, must equal "true", so "True " also counts.
                if (ReturnedValues != null)
                {
                    string ItemForTheme = CommonHelper.ReplaceNullString((string)ReturnedValues["ForTheme"], "true");
                    if (ItemForTheme.Trim().ToLower() == "true") ForTheme = "true";
                }
            }

            mRedirectBack = Ui.RedirectBack;
            // Runs after all saves are done, whether or not any of them was theme-related, and
            // before any images are generated.
            CommonHelper.RefreshOptions();

            // Example: three options are saved and only the second returns "TRUE". The flag
            // becomes "true" and the style sheet is regenerated; the five image sets are
            // regenerated only if ReGenerateIcons is set. With an empty table no procedure runs
            // and nothing is regenerated.
            if (ForTheme.Trim().ToLower() == "true")
            {
                if (Ui.ReGenerateIcons)
                {
                    CommonHelper.GenerateRoundCornerImages(mClientImagesLogicalPath);
                    CommonHelper.GenerateEditToolIcons(mClientImagesLogicalPath);
                    CommonHelper.GenerateTopicStatusIcons(mClientImagesLogicalPath);
                    CommonHelper.GenerateSystemElements(mClientImagesLogicalPath);
                    CommonHelper.GenerateShadowImages(mClientImagesLogicalPath);

                }
                CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
            }
        }
    }
}
