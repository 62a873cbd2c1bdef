/*
 * Fills the inherited mail fields for a group mail form and then lets PortalMailUI.Render build
 * the HTML. When a user name is given, Render looks up that account to supply the sender address
 * and a signature. Otherwise it leaves the sender empty.
 */
using System;
using System.Data;

namespace PortalComponent.UI.Admin.UserAccount
{
    public class GroupMailUI : PortalMailUI
    {
        // Class specific property(ies)
        private string mUserName = "";
        public string UserName { get { return mUserName; } set { mUserName = value; } }

        // Constructor(s)
        public GroupMailUI() : base()
        {
        }

        /// <summary>
        /// The base constructor takes the user name first, so it is moved to the front of the base
        /// call.
        /// </summary>
        public GroupMailUI(string pBaseUrl, string pClientImagesLogicalPath, string pUserName) : base(pUserName, pBaseUrl, pClientImagesLogicalPath)
        {
            mUserName = pUserName;
            Description = CommonHelper.GetResourceString("GroupMailUI_CS_Description", "站内邮件群发界面描述");
        }

        // Class specific method(s)
        public override string Render()
        {
            string rc = "";

            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder("");

                // A non-blank user name looks up that account. A blank one builds a form with no
                // sender and only a date line under the rule.
                if (mUserName.Trim().Length > 0)
                {
                    PortalComponent.BL.DataAccess.ExecuteStoredProcedure spDataAccess = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", new PortalHashTable("Name", mUserName));
                    DataTable dt = (DataTable)spDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                    // Only the first matching row is used. With no rows, Title, To, From, Subject
                    // and Body keep their earlier values when base.Render runs.
                    if (dt.Rows.Count >= 1)
                    {
                        DataRow dr = dt.Rows[0];

                        Title = CommonHelper.GetResourceString("GroupMailUI_CS_Render_Title", "站内邮件群发");
                        To = "";
                        From = CommonHelper.ReplaceNullString(dr["Email"].ToString());
                        Subject = CommonHelper.GetResourceString("GroupMailUI_CS_Render_Subject", "通知");
                        // Eight line breaks leave room above a signature of first and last name, a
                        // rule, then today's long date and the current long time.
                        Body = string.Format("<br/><br/><br/><br/><br/><br/><br/><br/>{0} {1}<hr size='1' />{2} {3}", CommonHelper.ReplaceNullString(dr["FirstName"].ToString()), CommonHelper.ReplaceNullString(dr["LastName"].ToString()), System.DateTime.Today.ToLongDateString(), System.DateTime.Now.ToLongTimeString());
                    }
                }
                else
                {
                    Title = CommonHelper.GetResourceString("GroupMailUI_CS_Render_Title", "站内邮件群发");
                    To = "";
                    From = "";
                    Subject = CommonHelper.GetResourceString("GroupMailUI_CS_Render_Subject", "通知");
                    Body = string.Format("<br/><br/><br/><br/><br/><br/><br/><br/><hr size='1' />{0} {1}", System.DateTime.Today.ToLongDateString(), System.DateTime.Now.ToLongTimeString());
                }

                rc = base.Render();
            }
            catch (Exception ex)
            {
                rc = "";
                throw ex;
            }

            return rc;
        }
    }
}
