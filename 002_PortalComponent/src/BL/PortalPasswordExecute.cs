/*
 * Handles the forgot-password and change-password actions. Execute reads request parameters
 * through PortalPasswordUI, adds the output parameter names the chosen stored procedure fills, and
 * runs it on the built-in connection. It then maps the returned code to a localized,
 * HTML-formatted message. For a forgot-password code of 0 it also e-mails the recovered password
 * through PortalMail. ResultMessage is set only for the codes handled below and otherwise keeps
 * its earlier value.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Mail;

namespace PortalComponent.BL
{
    public class PortalPasswordExecute : PortalComponentBase
    {
        //执行结果
        public Int32 Result
        {
            get
            {
                return mResult;
            }
        }
        /// <summary>
        /// Starts at 0, the code both branches treat as success, so Result reads 0 before any
        /// Execute and keeps its last value after an unhandled page mode.
        /// </summary>
        private Int32 mResult = 0;

        //执行结果消息
        public string ResultMessage
        {
            get
            {
                return mResultMessage;
            }
        }
        /// <summary>
        /// Holds HTML: each message ends with &lt;br/&gt; tags, and any user-entered value placed
        /// in it is HTML-encoded first.
        /// </summary>
        private string mResultMessage = "";
        
        public PortalPasswordExecute()
        {
        }

        /// <summary>
        /// Only ForgetPassword and ChangePassword are handled; any other page mode runs nothing and
        /// leaves Result and ResultMessage unchanged.
        /// </summary>
        public void Execute(PageModeEnum pPageMode)
        {
            //Stored procedure component
            DataAccess.ExecuteStoredProcedure oExecuteStoredProcedure = null;

            //Declares general data object
            Hashtable oHashTable = new Hashtable();

            //数据库入参
            PortalHashTable oInputHashTable = null;

            //Portal密码UI
            PortalComponent.UI.PortalPasswordUI oPortalPasswordUI = new PortalComponent.UI.PortalPasswordUI();

            switch (pPageMode)
            {
                case PageModeEnum.ForgetPassword:
                    //默认的存储过程入参
                    oInputHashTable = new PortalHashTable(oPortalPasswordUI.BuildStoredProcedureParameterValues(pPageMode));

                    //额外的存储过程出参
                    oInputHashTable.Add("oAdminEmailAddress", null);
                    // These null entries name output parameters; their values are read back from
                    // the Hashtable returned by Execute under the same keys.
                    oInputHashTable.Add("oResult", null);
                    oInputHashTable.Add("oPassword", null);

                    //执行存储过程
                    oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserForgetPassword", oInputHashTable);
                    oHashTable = (Hashtable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                    // The output value is cast to string before conversion, so oResult must come
                    // back as a string or null; any other type makes the cast throw
                    // InvalidCastException.
                    mResult = CommonHelper.ReplaceNullInt((string)oHashTable["oResult"]);

                    switch (mResult)
                    {
                        // Code -2: the message echoes the HTML-encoded EmailAddress from the
                        // request parameters, not any address returned by the stored procedure.
                        case -2:
                            //邮箱不匹配

                            //输出错误邮箱信息
                            mResultMessage = string.Format("{0}<br/><br/>{1}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordErrorEmailAddressUnMatch", "邮箱不匹配")
                                , HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString((string)oInputHashTable["EmailAddress"], ""))
                                );

                            break;

                        // Code -1 echoes the HTML-encoded Name parameter in the same way.
                        case -1:
                            //用户不存在

                            //输出错误用户信息
                            mResultMessage = string.Format("{0}<br/><br/>{1}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordErrorUserNotFound", "用户不存在")
                                , HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString((string)oInputHashTable["Name"], ""))
                                );

                            break;

                        case 0:
                            //密码成功发送到邮箱

                            PortalMail oPortalMail = new PortalMail();

                            // Primary and backup SMTP settings are copied one by one from
                            // CommonHelper onto the mail instance.
                            oPortalMail.SmtpServer = CommonHelper.SmtpServer;
                            oPortalMail.SmtpServerPort = CommonHelper.SmtpServerPort;
                            oPortalMail.SmtpServerAuthenticationUserName = CommonHelper.SmtpServerAuthenticationUserName;
                            oPortalMail.SmtpServerAuthenticationPassword = CommonHelper.SmtpServerAuthenticationPassword;
                            oPortalMail.SmtpServerUseSsl = CommonHelper.SmtpServerUseSsl;

                            oPortalMail.SmtpServerBackup = CommonHelper.SmtpServerBackup;
                            oPortalMail.SmtpServerBackupPort = CommonHelper.SmtpServerBackupPort;
                            oPortalMail.SmtpServerBackupAuthenticationUserName = CommonHelper.SmtpServerBackupAuthenticationUserName;
                            oPortalMail.SmtpServerBackupAuthenticationPassword = CommonHelper.SmtpServerBackupAuthenticationPassword;
                            oPortalMail.SmtpServerBackupUseSsl = CommonHelper.SmtpServerBackupUseSsl;

                            // The recipient is the address from the request and the sender is the
                            // admin address returned by the stored procedure; a null in either
                            // becomes an empty string.
                            oPortalMail.To = CommonHelper.ReplaceNullString((string)oInputHashTable["EmailAddress"], "");
                            oPortalMail.From = CommonHelper.ReplaceNullString((string)oHashTable["oAdminEmailAddress"], "");
                            oPortalMail.Subject = CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordEmailSubject", "密码寻回邮件主题");
                            // The four parts are joined with no separators: body text 1, the
                            // stored procedure's oPassword after PortalFuscator.UnFuscate, body
                            // text 2, then DateTime.Now.ToString().
                            oPortalMail.Body = string.Format(
                                "{0}{1}{2}{3}"
                                , CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordEmailBody1", "恭喜您，您已找回密码")
                                , PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString((string)oHashTable["oPassword"], ""))
                                , CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordEmailBody2", "系统管理员")
                                , DateTime.Now.ToString()
                                );
                            oPortalMail.Attachment = "";
                            // Required because the default constructor leaves StandAlone false, in
                            // which case PortalMail.Execute would ignore every property set above
                            // and read from PortalMailUI instead.
                            oPortalMail.StandAlone = true;
                            // If both SMTP servers fail, the exception leaves this method here, so
                            // ResultMessage is not set even though Result is already 0.
                            oPortalMail.Execute();

                            //输出寻回密码提示信息
                            mResultMessage = string.Format("{0}<br/><br/>{1}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ForgetPasswordSuccess", "密码成功发送到您的邮箱")
                                , HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString((string)oInputHashTable["EmailAddress"], ""))
                                );

                            break;
                    }
                    break;
                case PageModeEnum.ChangePassword:
                    //默认的存储过程入参
                    oInputHashTable = new PortalHashTable(oPortalPasswordUI.BuildStoredProcedureParameterValues(pPageMode));

                    //额外的存储过程出参
                    oInputHashTable.Add("oResult", null);

                    //执行存储过程
                    oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserChangePassword", oInputHashTable);
                    oHashTable = (Hashtable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                    // The same string-cast rule applies; ChangePassword adds only oResult as an
                    // output, so nothing but a code comes back.
                    mResult = CommonHelper.ReplaceNullInt((string)oHashTable["oResult"]);

                    switch (mResult)
                    {
                        // Change-password codes run from -3 to 0, and unlike the forgot-password
                        // messages these echo no user input.
                        case -3:
                            //新密码不匹配

                            mResultMessage = string.Format("{0}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ChangePasswordErrorNewPasswordUnMatch", "新密码不匹配")
                                );

                            break;

                        case -2:
                            //旧密码不匹配

                            mResultMessage = string.Format("{0}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ChangePasswordErrorOldPasswordUnMatch", "旧密码不匹配")
                                );

                            break;

                        case -1:
                            //用户不存在

                            mResultMessage = string.Format("{0}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ChangePasswordErrorUserNotFound", "用户不存在")
                                );

                            break;

                        case 0:
                            //修改密码成功

                            mResultMessage = string.Format("{0}<br/><br/>"
                                , CommonHelper.GetResourceString("PortalUser_CS_ChangePasswordSuccess", "密码修改成功")
                                );

                            break;
                    }

                    break;
            }
        }
    }
}
