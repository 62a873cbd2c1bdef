/*
 * Runs the database step of an online setup or site-migration flow. It reads four connection
 * values from cookies, checks through Helper.Db_Owner that the account has owner-level rights, and
 * then runs five SQL script files in a fixed order through Helper.RunSqlScript. The outcome is
 * reported in two places: a short XHTML status page written straight to the response, and a fuller
 * HTML log saved under Writable/SetupLog that the status page links to. Helper.MigrateFlag decides
 * throughout whether the wording is for a fresh install or for restoring objects after a
 * migration. The browser receives the result as a StartStep2Result cookie value of 1 or 0, set
 * through CommonSetCookie.
 */
namespace Portal.Setup {
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.IO;
    using System.Text;
    using System.Data.SqlClient;

    /// <summary>
    /// Page whose whole output is produced during Load by UserInterFace; the Load handler is
    /// attached in InitializeComponent.
    /// </summary>
    public class StartStep2 : System.Web.UI.Page {

        /// <summary>
        /// Outcome flag read when the closing script is written. It starts false, and only the
        /// branch where the owner check passes and all five script calls return sets it to true.
        /// </summary>
        private bool Success = false;
        /// <summary>
        /// Sends cache-suppressing headers first and only then builds the output, because the
        /// headers must be in place before UserInterFace writes the body.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {

            //add for removing server cache.
            Response.AddHeader("cache-control", "private");
            Response.AddHeader("pragma", "no-cache");
            // ExpiresAbsolute at DateTime.MinValue plus Expires of 0 marks the response as already
            // expired, so a repeat visit runs the database step again instead of showing a stored
            // result.
            Response.ExpiresAbsolute = DateTime.MinValue;
            Response.Expires = 0;

            UserInterFace();
        }

        /// <summary>
        /// The log's app-relative URL and its disk path. They are set at the start of UserInterFace
        /// and shared by every branch: the URL becomes the link href, and the disk path is where
        /// the log is saved at the end.
        /// </summary>
        private string SetupLogLogicalPath = "";
        private string SetupLogPhysicalPath = "";
        /// <summary>
        /// Does the whole step in one pass. It collects page text in SB_PageInfo1 and log text in
        /// SB_LogInfo1 across three outcomes (scripts run, owner check failed, values incomplete)
        /// plus an exception path. It then writes the page to the response and the log to disk, in
        /// that order.
        /// </summary>
        private void UserInterFace() {

            StringBuilder SB_PageInfo1 = new StringBuilder("");
            StringBuilder SB_LogInfo1 = new StringBuilder("");

            // The same app-relative path serves as the link target and, once passed through
            // MapPath, as the file location. The link therefore points at the file that this
            // request saves.
            SetupLogLogicalPath = string.Format("{0}/Writable/SetupLog/step2.htm", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/"));
            SetupLogPhysicalPath = System.Web.HttpContext.Current.Server.MapPath(SetupLogLogicalPath);
            try {
                //Read CONNECTION PARAMS
                string DatabaseDataSource = "";
                string DatabaseInitialCatalog = "";
                string DatabaseUserId = "";
                string DatabasePassword = "";
                // Each cookie is read inside its own try. For a cookie the browser did not send,
                // Request.Cookies[name] is null, so .Value throws, the exception is swallowed, and
                // that value stays "". A missing DatabaseDataSource therefore does not stop the
                // other three from being read.
                try {
                    DatabaseDataSource = PortalComponent.CommonHelper.Unescape(PortalComponent.CommonHelper.ReplaceNullString(Request.Cookies["DatabaseDataSource"].Value));
                }
                catch {
                }

                try {
                    DatabaseInitialCatalog = PortalComponent.CommonHelper.Unescape(PortalComponent.CommonHelper.ReplaceNullString(Request.Cookies["DatabaseInitialCatalog"].Value));
                }
                catch {
                }

                try {
                    DatabaseUserId = PortalComponent.CommonHelper.Unescape(PortalComponent.CommonHelper.ReplaceNullString(Request.Cookies["DatabaseUserId"].Value));
                }
                catch {
                }

                try {
                    DatabasePassword = PortalComponent.CommonHelper.Unescape(PortalComponent.CommonHelper.ReplaceNullString(Request.Cookies["DatabasePassword"].Value));
                }
                catch {
                }

                // All four values must be non-blank after Trim. A password of "   " counts as
                // missing and sends control to the incomplete-parameters branch, while values that
                // pass the check are used untrimmed.
                if (DatabaseDataSource.Trim().Length > 0 && DatabaseInitialCatalog.Trim().Length > 0 && DatabaseUserId.Trim().Length > 0 && DatabasePassword.Trim().Length > 0) {

                    //Run SQL
                    SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder();
                    // SqlConnectionStringBuilder quotes each value as needed, so a password
                    // holding ';' or '=' stays a single Password value in strConnParam instead of
                    // splitting into extra keywords.
                    connBuilder.DataSource = DatabaseDataSource;
                    connBuilder.UserID = DatabaseUserId;
                    connBuilder.Password = DatabasePassword;
                    connBuilder.InitialCatalog = DatabaseInitialCatalog;
                    string strConnParam = connBuilder.ConnectionString;

                    string ErrMessage = "";
                    // The owner check gets the four raw values rather than strConnParam. On
                    // failure, ErrMessage, filled through ref, is copied into the log only and
                    // never shown on the page.
                    if (Helper.Db_Owner(DatabaseDataSource, DatabaseInitialCatalog, DatabaseUserId, DatabasePassword, ref ErrMessage)) {

                        //1.表

                        string SqlScriptPhysicalPath1_1 = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}/Setup/database/1.Tables.txt", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")));
                        // The scripts run in a fixed order: tables, triggers, functions, views,
                        // stored procedures. Tables come first because triggers are defined on
                        // tables, and later objects can refer to earlier ones. Each call returns
                        // text that is kept for the log.
                        string msg1_1 = Helper.RunSqlScript(strConnParam, "1.Tables", SqlScriptPhysicalPath1_1, true);

                        //2.触发器

                        string SqlScriptPhysicalPath1_2 = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}/Setup/database/2.Triggers.txt", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")));
                        string msg1_2 = Helper.RunSqlScript(strConnParam, "2.Triggers", SqlScriptPhysicalPath1_2, true);

                        //3.自定义函数

                        string SqlScriptPhysicalPath1_3 = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}/Setup/database/3.UserDefinedFunctions.txt", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")));
                        string msg1_3 = Helper.RunSqlScript(strConnParam, "3.UserDefinedFunctions", SqlScriptPhysicalPath1_3, true);

                        //4.视图

                        string SqlScriptPhysicalPath1_4 = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}/Setup/database/4.Views.txt", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")));
                        string msg1_4 = Helper.RunSqlScript(strConnParam, "4.Views", SqlScriptPhysicalPath1_4, true);

                        //5.存储过程

                        string SqlScriptPhysicalPath1_5 = System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}/Setup/database/5.StoredProcedures.txt", PortalComponent.CommonHelper.PathTrim(PortalComponent.CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")));
                        string msg1_5 = Helper.RunSqlScript(strConnParam, "5.StoredProcedures", SqlScriptPhysicalPath1_5, true);

                        // Only the wording changes between install and migration restore; both
                        // link to the same log file.
                        if (Helper.MigrateFlag() == false) {
                            SB_PageInfo1.Append("<div class=\"success\" >\n");
                            SB_PageInfo1.AppendFormat("2.数据库安装： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                            SB_PageInfo1.Append("</div>\n");
                        }
                        else {
                            SB_PageInfo1.Append("<div class=\"success\" >\n");
                            SB_PageInfo1.AppendFormat("2.数据库对象恢复： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                            SB_PageInfo1.Append("</div>\n");
                        }

                        // Script messages go into the log in the order the scripts ran. Success
                        // below is set once all five calls return and does not depend on what
                        // these messages say.
                        SB_LogInfo1.Append(msg1_1);
                        SB_LogInfo1.Append(msg1_2);
                        SB_LogInfo1.Append(msg1_3);
                        SB_LogInfo1.Append(msg1_4);
                        SB_LogInfo1.Append(msg1_5);

                        Success = true;
                    }
                    else {
                        // Reached when the account fails the owner check. No script has run, so
                        // the log holds only the permission explanation and ErrMessage.
                        if (Helper.MigrateFlag() == false) {
                            SB_PageInfo1.Append("<div class=\"error\" >\n");
                            SB_PageInfo1.AppendFormat("2.数据库安装： 您提供的数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                            SB_PageInfo1.Append("</div>\n");
                        }
                        else {
                            SB_PageInfo1.Append("<div class=\"error\" >\n");
                            SB_PageInfo1.AppendFormat("2.数据库对象恢复： 您提供的新数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                            SB_PageInfo1.Append("</div>\n");
                        }

                        // MigrateFlag is tested again here rather than once for the whole branch,
                        // so the page text and the log text are chosen by separate calls.
                        if (Helper.MigrateFlag() == false) {
                            SB_LogInfo1.Append("<h1 class=\"error\">数据库安装</h1>");
                            SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            SB_LogInfo1.Append(PortalComponent.CommonHelper.OEM(string.Format("<p class=\"error\">您提供的数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 在线安装要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>", ErrMessage)));
                        }
                        else {
                            SB_LogInfo1.Append("<h1 class=\"error\">数据库对象恢复</h1>");
                            SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            SB_LogInfo1.Append(PortalComponent.CommonHelper.OEM(string.Format("<p class=\"error\">您提供的新数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 迁移恢复程序要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>", ErrMessage)));
                        }

                        Success = false;
                    }
                }
                else {

                    // Reached when any of the four values is blank. The owner check is never
                    // attempted and no connection is made.
                    if (Helper.MigrateFlag() == false) {

                        SB_PageInfo1.Append("<div class=\"error\" >\n");
                        SB_PageInfo1.AppendFormat("2.数据库安装： 您提供的数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                        SB_PageInfo1.Append("</div>\n");
                    }
                    else {
                        SB_PageInfo1.Append("<div class=\"error\" >\n");
                        SB_PageInfo1.AppendFormat("2.数据库对象恢复： 您提供的新数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                        SB_PageInfo1.Append("</div>\n");
                    }

                    if (Helper.MigrateFlag() == false) {
                        SB_LogInfo1.Append("<h1 class=\"error\">数据库安装</h1>");
                        SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                        SB_LogInfo1.Append("<p class=\"error\">安装程序发现连接参数不完整，如果您的数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接参数是否完整。</p>");
                    }
                    else {
                        SB_LogInfo1.Append("<h1 class=\"error\">数据库对象恢复</h1>");
                        SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                        SB_LogInfo1.Append("<p class=\"error\">迁移恢复程序发现连接参数不完整，如果您的新数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接参数是否完整。</p>");
                    }

                    Success = false;
                }
            }
            catch (Exception ex) {
                // Any exception thrown after the log path is set lands here, whether from MapPath,
                // the owner check or a script call. Scripts after the one that threw are not run.
                // The page gets the HTML-escaped message only as the link's title attribute.
                if (Helper.MigrateFlag() == false) {
                    SB_PageInfo1.Append("<div class=\"error\" >\n");
                    SB_PageInfo1.AppendFormat("2.数据库安装：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看安装记录</a>", SetupLogLogicalPath, PortalComponent.CommonHelper.HtmlEscape(ex.Message));
                    SB_PageInfo1.Append("</div>\n");
                }
                else {
                    SB_PageInfo1.Append("<div class=\"error\" >\n");
                    SB_PageInfo1.AppendFormat("2.数据库对象恢复：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看迁移恢复记录</a>", SetupLogLogicalPath, PortalComponent.CommonHelper.HtmlEscape(ex.Message));
                    SB_PageInfo1.Append("</div>\n");
                }

                if (Helper.MigrateFlag() == false) {
                    SB_LogInfo1.Append("<h1 class=\"error\">数据库安装</h1>");
                    SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                    // The log receives the message followed directly by the stack trace, so the
                    // saved file has more detail than the page tooltip.
                    SB_LogInfo1.AppendFormat("<p class=\"error\">数据库安装过程中发生错误：{0}</p>", ex.Message + ex.StackTrace);
                }
                else {
                    SB_LogInfo1.Append("<h1 class=\"error\">数据库对象恢复</h1>");
                    SB_LogInfo1.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                    SB_LogInfo1.AppendFormat("<p class=\"error\">数据库对象恢复过程中发生错误：{0}</p>", ex.Message + ex.StackTrace);
                }
                Success = false;
            }


            // The status page is emitted as raw strings rather than through controls. It pulls in
            // setup.css and setup.js and shows SB_PageInfo1 inside a body with class "log".
            Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
            Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
            Response.Write("<head>\n");
            if (!Helper.MigrateFlag())//安装
                Response.Write(PortalComponent.CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 数据库安装</title>\n"));
            else//迁移
                Response.Write(PortalComponent.CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 数据库对象恢复</title>\n"));
            Response.Write(PortalComponent.CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
            Response.Write(PortalComponent.CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
            Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
            Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
            Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
            Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
            Response.Write("</head>\n");
            Response.Write("<body class=\"log\">\n\n");

            Response.Write(SB_PageInfo1.ToString());

            // The only data passed back to the browser is this cookie write: "1" when Success is
            // true, otherwise "0", always through CommonSetCookie with a third argument of 1.
            if (this.Success) {
                Response.Write("<script type=\"text/javascript\">\n");
                Response.Write("<!-- <![CDATA[\n");
                Response.Write("CommonSetCookie(\"StartStep2Result\",\"1\",1);\n");
                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");
            }
            else {
                Response.Write("<script type=\"text/javascript\">\n");
                Response.Write("<!-- <![CDATA[\n");
                Response.Write("CommonSetCookie(\"StartStep2Result\",\"0\",1);\n");
                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");
            }
            Response.Write("</body>\n");
            Response.Write("</html>\n");

            // Builds a second, standalone XHTML document for the log file. It carries inline
            // styles instead of setup.css, so the saved file needs no other file in order to show
            // the h1 and p classes used by the log entries.
            System.Text.StringBuilder SB_PageInfo2 = new System.Text.StringBuilder("");
            SB_PageInfo2.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            SB_PageInfo2.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
            SB_PageInfo2.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
            SB_PageInfo2.Append("<head>\n");
            if (!Helper.MigrateFlag())//安装
                SB_PageInfo2.Append("<title>数据库安装</title>\n");
            else//迁移
                SB_PageInfo2.Append("<title>数据库对象恢复</title>\n");

            SB_PageInfo2.Append(PortalComponent.CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
            SB_PageInfo2.Append(PortalComponent.CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
            SB_PageInfo2.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
            SB_PageInfo2.Append("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
            SB_PageInfo2.Append("<style type=\"text/css\">\n");
            SB_PageInfo2.Append("h1.success{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#000000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");
            SB_PageInfo2.Append("h1.error{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#ff0000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");
            SB_PageInfo2.Append("p.success{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;} \n");
            SB_PageInfo2.Append("p.error{font-size:12px;line-height:22px;font-family:arial,宋体;color:#ff0000;} \n");
            SB_PageInfo2.Append("p.time{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;padding-bottom:0px;margin-bottom:0px;} \n");
            SB_PageInfo2.Append("</style>\n\n");
            SB_PageInfo2.Append("</head>\n\n");
            SB_PageInfo2.Append("<body>\n\n");
            // The log text is passed as a format argument rather than as the format string, so
            // braces inside script output or exception text cannot break AppendFormat.
            SB_PageInfo2.AppendFormat("{0}\n\n", SB_LogInfo1.ToString());
            SB_PageInfo2.Append("</body>\n");
            SB_PageInfo2.Append("</html>\n");

            //save
            try {
                // Creates Writable/SetupLog on first use so the write below does not fail for a
                // missing folder.
                if (!Directory.Exists(Path.GetDirectoryName(SetupLogPhysicalPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(SetupLogPhysicalPath));
                // append is false, so each run replaces the previous step2.htm instead of adding
                // to it. The file is written as UTF-8 to match the charset declared in its meta
                // tag.
                StreamWriter sw = new StreamWriter(SetupLogPhysicalPath, false, System.Text.Encoding.UTF8);
                sw.Write(SB_PageInfo2.ToString());
                sw.Close();
            }
            catch {
            }
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so Page_Load is attached by the time the
        /// page raises Load.
        /// </summary>
        override protected void OnInit(EventArgs e) {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// The only wiring is the Load handler; the page has no controls or other events.
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
