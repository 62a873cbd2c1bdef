/*
 * Checks the login in the current request with the UserAuthentication stored procedure. When the
 * check passes, it keeps the user's roles, admin flags and moderated forums. It also sets the
 * inherited ConnectionString to a SQL Server login built from the same credentials. The getters
 * return only their empty or zero defaults until Execute succeeds. A failed check throws a
 * localized exception and leaves them as they were.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace PortalComponent.BL
{
    public class PortalUser : PortalComponentBase
    {
        //User name
        public string UserName
        {
            // This UserName hides the inherited one: it returns mUserName, which only a successful
            // Execute sets, not the value given to the one-argument constructor.
            get
            {
                return mUserName;
            }
        }
        //用户角色
        public string UserRoles
        {
            get
            {
                return mUserRoles;
            }
        }

        //是否后台管理员
        public int UserAdmin
        {
            get
            {
                return mUserAdmin;
            }
        }

        //是否后台管理员编辑
        public int UserAdminEditor
        {
            get
            {
                return mUserAdminEditor;
            }
        }

        //版主管理的所有论坛，以逗号分隔
        public string ModeratorForums
        {
            get
            {
                return mModeratorForums;
            }
        }

        //用户名称
        private string mUserName = "";
        //用户角色
        private string mUserRoles = "";
        //是否后台管理员
        int mUserAdmin = 0;
        //是否后台管理员编辑
        int mUserAdminEditor = 0;
        //版主管理的所有论坛，以逗号分隔
        string mModeratorForums = "";

        //Public default constructor
        public PortalUser()
        {
        }

        //Public constructor with the input of 1 arguments
        public PortalUser(string pUserName)
        {
            // Writes the base class's UserName; this class's own UserName getter does not read it.
            base.UserName = pUserName;
        }

        //Execute
        public void Execute()
        {
            try
            {
                //Stored procedure component
                DataAccess.ExecuteStoredProcedure oExecuteStoredProcedure = null;

                //Declares general data object
                Hashtable oHashTable = new Hashtable();

                //Store procedure parameter values
                PortalComponent.UI.PortalUserUI oPortalUserUI = new PortalComponent.UI.PortalUserUI();
                // Input values come from PortalUserUI; the five null entries name the output
                // parameters that are read back from the returned Hashtable below.
                PortalHashTable oInputHashTable = new PortalHashTable(oPortalUserUI.BuildStoredProcedureParameterValues());
                oInputHashTable.Add("oPass", null);
                oInputHashTable.Add("oUserRoles", null);
                oInputHashTable.Add("oUserAdmin", null);
                oInputHashTable.Add("oUserAdminEditor", null);
                oInputHashTable.Add("oModeratorForums", null);

                oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAuthentication", oInputHashTable);
                oHashTable = (Hashtable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                // Only an oPass of exactly 1 counts as a pass; every other value leads to the
                // throw in the else branch.
                Int32 pass = CommonHelper.ReplaceNullInt((string)oHashTable["oPass"]);

                if (pass == 1)
                {
                    //Connection string

                    ConnectionString = string.Format(
                        "data source={0};user id={1};password={2};Initial Catalog={3}"
                        , CommonHelper.DataSource
                        , oPortalUserUI.LoginName
                        , PortalFuscator.PortalFuscator.UnFuscate(oPortalUserUI.LoginPassword)
                        , CommonHelper.InitialCatalog
                        );

                    //Current SQL Server User Roles
                    mUserRoles = CommonHelper.ReplaceNullString((string)oHashTable["oUserRoles"]);
                    mUserAdmin = CommonHelper.ReplaceNullInt((string)oHashTable["oUserAdmin"]);
                    mUserAdminEditor = CommonHelper.ReplaceNullInt((string)oHashTable["oUserAdminEditor"]);
                    mModeratorForums = CommonHelper.ReplaceNullString((string)oHashTable["oModeratorForums"]);
                    // Set last, from the login form, and only after the stored procedure has
                    // accepted the login.
                    mUserName = oPortalUserUI.LoginName;
                }
                else
                {
                    throw new Exception(CommonHelper.GetResourceString("PortalUser_CS_ErrorMessage", "用户验证没有通过，请检查您是否输入了准确的用户名和密码。"));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
