/*
 * Sends one HTML e-mail through a primary SMTP server and, if anything in that attempt throws,
 * builds and sends the same message again through a backup server. Execute picks its inputs by the
 * StandAlone flag. When the flag is true it uses the server settings and message fields held on
 * this instance. When it is false it ignores them, taking server settings from CommonHelper and
 * the message from a new PortalMailUI. The 15-argument constructor sets StandAlone to true and the
 * default constructor sets it to false, so a caller that fills the properties after the default
 * constructor must also set StandAlone to true. Server, port, credentials and SSL go to
 * System.Web.Mail as CDO configuration fields on the message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mail;

namespace PortalComponent.BL
{
    //系统邮件
    public class PortalMail : PortalComponentBase
    {
        //SMTP Server
        public string SmtpServer
        {
            // Holds only the host name; the port is kept apart in SmtpServerPort, and Execute
            // writes the two to separate fields and also to the static SmtpMail.SmtpServer.
            get
            {
                return mSmtpServer;
            }
            set
            {
                mSmtpServer = value;
            }
        }

        //SMTP Server Port
        public Int32 SmtpServerPort
        {
            // Defaults to 25 through mSmtpServerPort; no range check is made, and the number is
            // passed as is to the port field of the message.
            get
            {
                return mSmtpServerPort;
            }

            set
            {
                mSmtpServerPort = value;
            }
        }

        //SMTP server authentication user name
        public string SmtpServerAuthenticationUserName
        {
            // User name and password are tested together in Execute: if either is non-blank after
            // trimming, both are sent as credentials, so setting only a user name still sends an
            // empty password.
            get
            {
                return mSmtpServerAuthenticationUserName;
            }
            set
            {
                mSmtpServerAuthenticationUserName = value;
            }
        }

        //SMTP server authentication password
        public string SmtpServerAuthenticationPassword
        {
            get
            {
                return mSmtpServerAuthenticationPassword;
            }
            set
            {
                mSmtpServerAuthenticationPassword = value;
            }
        }

        //Use SSL to access SMTP server
        public Boolean SmtpServerUseSsl
        {
            // Only true has an effect: Execute writes the SSL field for true and leaves it unset
            // for false rather than writing false.
            get
            {
                return mSmtpServerUseSsl;
            }
            set
            {
                mSmtpServerUseSsl = value;
            }
        }

        //标准参数 SMTP Server
        public string SmtpServerBackup
        {
            // Read only after the primary attempt has thrown; the backup port, credentials and SSL
            // flag below follow the same rules as the primary ones.
            get
            {
                return mSmtpServerBackup;
            }
            set
            {
                mSmtpServerBackup = value;
            }
        }

        //标准参数 SMTP Server Port
        public Int32 SmtpServerBackupPort
        {
            get
            {
                return mSmtpServerBackupPort;
            }

            set
            {
                mSmtpServerBackupPort = value;
            }
        }

        //标准参数 SMTP server authentication user name
        public string SmtpServerBackupAuthenticationUserName
        {
            get
            {
                return mSmtpServerBackupAuthenticationUserName;
            }
            set
            {
                mSmtpServerBackupAuthenticationUserName = value;
            }
        }

        //标准参数 SMTP server authentication password
        public string SmtpServerBackupAuthenticationPassword
        {
            get
            {
                return mSmtpServerBackupAuthenticationPassword;
            }
            set
            {
                mSmtpServerBackupAuthenticationPassword = value;
            }
        }

        //标准参数 Use SSL to access SMTP server
        public Boolean SmtpServerBackupUseSsl
        {
            get
            {
                return mSmtpServerBackupUseSsl;
            }
            set
            {
                mSmtpServerBackupUseSsl = value;
            }
        }

        //收件人
        public string To
        {
            // In stand-alone mode Execute trims this before use, and it trims From, Subject, Body
            // and Attachment the same way.
            get
            {
                return mTo;
            }
            set
            {
                mTo = value;
            }
        }

        //发件人
        public string From
        {
            get
            {
                return mFrom;
            }
            set
            {
                mFrom = value;
            }
        }

        //主题
        public string Subject
        {
            get
            {
                return mSubject;
            }
            set
            {
                mSubject = value;
            }
        }

        //内容
        public string Body
        {
            // Execute marks the message body as HTML, so this text is sent as markup and not as
            // plain text.
            get
            {
                return mBody;
            }
            set
            {
                mBody = value;
            }
        }

        //物理附件
        public string Attachment
        {
            // A physical file path, not a URL. A blank or whitespace-only value means no
            // attachment; otherwise Execute builds a MailAttachment from the trimmed path.
            get
            {
                return mAttachment;
            }

            set
            {
                mAttachment = value;
            }
        }


        //Stand alone mode
        public Boolean StandAlone = false;

        //System parameter
        private string mSmtpServer = "";
        /// <summary>
        /// Port 25 is the default for both servers. The strings start empty rather than null, so
        /// the Trim calls in Execute work when a caller never sets them.
        /// </summary>
        private Int32 mSmtpServerPort = 25;
        private string mSmtpServerAuthenticationUserName = "";
        private string mSmtpServerAuthenticationPassword = "";
        private Boolean mSmtpServerUseSsl = false;

        private string mSmtpServerBackup = "";
        private Int32 mSmtpServerBackupPort = 25;
        private string mSmtpServerBackupAuthenticationUserName = "";
        private string mSmtpServerBackupAuthenticationPassword = "";
        private Boolean mSmtpServerBackupUseSsl = false;

        //System parameter
        private string mTo = "";
        private string mFrom = "";
        private string mSubject = "";
        private string mBody = "";
        /// <summary>
        /// Because stand-alone Execute calls Trim on these five, a null assigned through any of
        /// their setters makes Execute throw NullReferenceException before anything is sent.
        /// </summary>
        private string mAttachment = "";

        //Public default constructor
        public PortalMail()
        {
            //Standard mode
            StandAlone = false;
        }

        //Public constructor with the input of 15 arguments
        public PortalMail(string pSmtpServer
            , Int32 pSmtpServerPort
            , string pSmtpServerAuthenticationUserName
            , string pSmtpServerAuthenticationPassword
            , Boolean pSmtpServerUseSsl
            , string pSmtpServerBackup
            , Int32 pSmtpServerBackupPort
            , string pSmtpServerBackupAuthenticationUserName
            , string pSmtpServerBackupAuthenticationPassword
            , Boolean pSmtpServerBackupUseSsl
            , string pTo
            , string pFrom
            , string pSubject
            , string pBody
            , string pAttachment
            )
        {
            //Stand alone mode
            StandAlone = true;

            // Arguments are copied into the backing fields without trimming or checks; Execute
            // trims the message fields later.
            mSmtpServer = pSmtpServer;
            mSmtpServerPort = pSmtpServerPort;
            mSmtpServerAuthenticationUserName = pSmtpServerAuthenticationUserName;
            mSmtpServerAuthenticationPassword = pSmtpServerAuthenticationPassword;
            mSmtpServerUseSsl = pSmtpServerUseSsl;

            mSmtpServerBackup = pSmtpServerBackup;
            mSmtpServerBackupPort = pSmtpServerBackupPort;
            mSmtpServerBackupAuthenticationUserName = pSmtpServerBackupAuthenticationUserName;
            mSmtpServerBackupAuthenticationPassword = pSmtpServerBackupAuthenticationPassword;
            mSmtpServerBackupUseSsl = pSmtpServerBackupUseSsl;

            mTo = pTo;
            mFrom = pFrom;
            mSubject = pSubject;
            mBody = pBody;
            mAttachment = pAttachment;
        }

        /// <summary>
        /// Returns nothing, so success is the absence of an exception; virtual, so a subclass can
        /// replace the whole send.
        /// </summary>
        public virtual void Execute()
        {
            // The locals start from the same defaults as the fields, and each of the two branches
            // below then overwrites all fifteen of them.
            string PropertySmtpServer = "";
            Int32 PropertySmtpServerPort = 25;
            string PropertySmtpServerAuthenticationUserName = "";
            string PropertySmtpServerAuthenticationPassword = "";
            Boolean PropertySmtpServerUseSsl = false;

            string PropertySmtpServerBackup = "";
            Int32 PropertySmtpServerBackupPort = 25;
            string PropertySmtpServerBackupAuthenticationUserName = "";
            string PropertySmtpServerBackupAuthenticationPassword = "";
            Boolean PropertySmtpServerBackupUseSsl = false;

            string PropertyTo = "";
            string PropertyFrom = "";
            string PropertySubject = "";
            string PropertyBody = "";
            string PropertyAttachment = "";

            // Stand-alone mode: instance values are used, with only the five message strings
            // trimmed; the server settings are taken untrimmed.
            if (this.StandAlone)
            {
                PropertySmtpServer = this.mSmtpServer;
                PropertySmtpServerPort = this.mSmtpServerPort;
                PropertySmtpServerAuthenticationUserName = this.mSmtpServerAuthenticationUserName;
                PropertySmtpServerAuthenticationPassword = this.mSmtpServerAuthenticationPassword;
                PropertySmtpServerUseSsl = this.mSmtpServerUseSsl;

                PropertySmtpServerBackup = this.mSmtpServerBackup;
                PropertySmtpServerBackupPort = this.mSmtpServerBackupPort;
                PropertySmtpServerBackupAuthenticationUserName = this.mSmtpServerBackupAuthenticationUserName;
                PropertySmtpServerBackupAuthenticationPassword = this.mSmtpServerBackupAuthenticationPassword;
                PropertySmtpServerBackupUseSsl = this.mSmtpServerBackupUseSsl;

                PropertyTo = this.mTo.Trim();
                PropertyFrom = this.mFrom.Trim();
                PropertySubject = this.mSubject.Trim();
                PropertyBody = this.mBody.Trim();
                PropertyAttachment = this.mAttachment.Trim();
            }
            else
            {
                // Non-stand-alone mode: BuildStoredProcedureParameterValues is called on the UI
                // object before its To, From, Subject, Body and PhysicalAttachment are read, and
                // those values are used untrimmed.
                PortalComponent.UI.PortalMailUI PortalMailUI = new PortalComponent.UI.PortalMailUI();
                PortalMailUI.BuildStoredProcedureParameterValues();

                // In this mode every server setting comes from CommonHelper, so the SMTP
                // properties set on this instance have no effect.
                PropertySmtpServer = CommonHelper.SmtpServer;
                PropertySmtpServerPort = CommonHelper.SmtpServerPort;
                PropertySmtpServerAuthenticationUserName = CommonHelper.SmtpServerAuthenticationUserName;
                PropertySmtpServerAuthenticationPassword = CommonHelper.SmtpServerAuthenticationPassword;
                PropertySmtpServerUseSsl = CommonHelper.SmtpServerUseSsl;

                PropertySmtpServerBackup = CommonHelper.SmtpServerBackup;
                PropertySmtpServerBackupPort = CommonHelper.SmtpServerBackupPort;
                PropertySmtpServerBackupAuthenticationUserName = CommonHelper.SmtpServerBackupAuthenticationUserName;
                PropertySmtpServerBackupAuthenticationPassword = CommonHelper.SmtpServerBackupAuthenticationPassword;
                PropertySmtpServerBackupUseSsl = CommonHelper.SmtpServerBackupUseSsl;

                PropertyTo = PortalMailUI.To;
                PropertyFrom = PortalMailUI.From;
                PropertySubject = PortalMailUI.Subject;
                PropertyBody = PortalMailUI.Body;
                PropertyAttachment = PortalMailUI.PhysicalAttachment;
            }

            // Primary attempt: any exception in this block, including one raised while building
            // the attachment or the message, sends control to the backup attempt.
            try
            {
                System.Web.Mail.MailMessage oMail = new System.Web.Mail.MailMessage();
                // Both attempts send an HTML body with normal priority.
                oMail.BodyFormat = MailFormat.Html;
                oMail.Priority = MailPriority.Normal;
                oMail.To = PropertyTo;
                oMail.From = PropertyFrom;
                oMail.Subject = PropertySubject;
                oMail.Body = PropertyBody;
                // Whitespace-only paths count as no attachment: for example "  " trims to length 0
                // and no MailAttachment is created.
                if (PropertyAttachment.Trim().Length > 0)
                {
                    System.Web.Mail.MailAttachment Attachment = new System.Web.Mail.MailAttachment(PropertyAttachment.Trim());
                    oMail.Attachments.Add(Attachment);
                }
                // Server, port and a send-using value of 2 are set as configuration fields on the
                // message itself.
                oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = PropertySmtpServer;
                oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = PropertySmtpServerPort;
                oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = 2;
                // With user "a" and password "" the credential fields are set and an empty
                // password is sent; with user "  " and password "" both trim to length 0 and no
                // credential fields are written.
                if (PropertySmtpServerAuthenticationUserName.Trim().Length > 0 || PropertySmtpServerAuthenticationPassword.Trim().Length > 0)
                {
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"] = 1;
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendusername"] = PropertySmtpServerAuthenticationUserName;
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"] = PropertySmtpServerAuthenticationPassword;
                }
                if (PropertySmtpServerUseSsl)
                {
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"] = "true";
                }
                // SmtpMail.SmtpServer is static, so this assignment applies to every sender in the
                // process until it is next assigned.
                System.Web.Mail.SmtpMail.SmtpServer = PropertySmtpServer;
                System.Web.Mail.SmtpMail.Send(oMail);
            }
            catch
            {
                //标准
                try
                {
                    // Backup attempt: a new MailMessage with the same content is built so that
                    // none of the primary server's fields carry over to the second send.
                    System.Web.Mail.MailMessage oMail = new System.Web.Mail.MailMessage();
                    oMail.BodyFormat = MailFormat.Html;
                    oMail.Priority = MailPriority.Normal;
                    oMail.To = PropertyTo;
                    oMail.From = PropertyFrom;
                    oMail.Subject = PropertySubject;
                    oMail.Body = PropertyBody;
                    if (PropertyAttachment.Trim().Length > 0)
                    {
                        System.Web.Mail.MailAttachment Attachment = new System.Web.Mail.MailAttachment(PropertyAttachment.Trim());
                        oMail.Attachments.Add(Attachment);
                    }
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = PropertySmtpServerBackup;
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = PropertySmtpServerBackupPort;
                    oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = 2;
                    // Same credential rule as the primary attempt, applied to the backup user name
                    // and password.
                    if (PropertySmtpServerBackupAuthenticationUserName.Trim().Length > 0 || PropertySmtpServerBackupAuthenticationPassword.Trim().Length > 0)
                    {
                        oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"] = 1;
                        oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendusername"] = PropertySmtpServerBackupAuthenticationUserName;
                        oMail.Fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"] = PropertySmtpServerBackupAuthenticationPassword;
                    }
                    if (PropertySmtpServerBackupUseSsl)
                    {
                        oMail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"] = "true";
                    }
                    System.Web.Mail.SmtpMail.SmtpServer = PropertySmtpServerBackup;
                    System.Web.Mail.SmtpMail.Send(oMail);
                }
                catch (Exception ex)
                {
                    // A failure on the backup server is rethrown to the caller; the exception from
                    // the primary attempt is dropped and never reported.
                    throw ex;
                }
            }
        }
    }
}
