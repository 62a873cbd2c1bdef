/*
 * Reads four database connection values from request cookies. When all are non-blank and
 * Helper.Db_Owner accepts them, it rewrites web.config: the built connection string goes into the
 * BuiltInConnectionString appSettings entry, and the UrlRewrite module is registered in the
 * section that fits the detected IIS version and pipeline mode. Every outcome produces two HTML
 * fragments: a short status div written into the response page, and a longer report saved to
 * Writable/SetupLog/step1.htm. The Success field, set by whichever branch ran, decides whether the
 * page's script stores 1 or 0 in the StartStep1Result cookie, while Helper.MigrateFlag picks
 * between two wordings of every message.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.IO;

using System.Xml;

using System.Text;
using System.Web.UI;



using PortalComponent;


namespace Portal.Setup
{
    public class StartStep1 : System.Web.UI.Page
    {
        /// <summary>
        /// Outcome of the configuration step, read when the result cookie script is written. It
        /// starts false and stays false if an exception skips the assignment in the successful
        /// branch.
        /// </summary>
        private bool Success = false;

        /// <summary>
        /// Application-relative URL of the step log; it is also the href of the link placed in the
        /// status div.
        /// </summary>
        private string SetupLogLogicalPath = "";
        private string WebConfigLogicalPath = "";
        /// <summary>
        /// Disk paths resolved from the logical paths through Server.MapPath in UserInterFace; they
        /// stay empty until that runs.
        /// </summary>
        private string SetupLogPhysicalPath = "";
        private string WebConfigPhysicalPath = "";

        /// <summary>
        /// Turns off client and proxy caching so every visit reruns the step instead of showing a
        /// stored result, then builds the whole response by hand.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Response.AddHeader("cache-control", "private");
            Response.AddHeader("pragma", "no-cache");
            // Setting ExpiresAbsolute to MinValue and Expires to 0 marks the page as already
            // expired.
            Response.ExpiresAbsolute = System.DateTime.MinValue;
            Response.Expires = 0;

            UserInterFace();
        }

        #region 用户界面
        /// <summary>
        /// 标准用户界面
        /// </summary>
        private void UserInterFace()
        {
            // SresultB collects the short status shown in the response body; HresultB collects the
            // detailed report embedded in the log file.
            StringBuilder SresultB = new StringBuilder("");
            StringBuilder HresultB = new StringBuilder("");

            // CommonHelper.ReplaceNullString guards against a null ApplicationPath before
            // CommonHelper.PathTrim with "/" prepares it as the prefix for the fixed log and
            // config suffixes.
            SetupLogLogicalPath = string.Format("{0}/Writable/SetupLog/step1.htm",
                CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/"));

            WebConfigLogicalPath = string.Format("{0}/web.config",
                CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/"));

            // These mappings sit outside the try block below. The log path is needed in every
            // outcome, because the log is written at the end whatever happened.
            SetupLogPhysicalPath = HttpContext.Current.Server.MapPath(SetupLogLogicalPath);
            WebConfigPhysicalPath = HttpContext.Current.Server.MapPath(WebConfigLogicalPath);

            // An exception in this block, including a failure to load or save web.config, becomes
            // an error message instead of leaving the page. The response and the log are therefore
            // still written.
            try
            {
                string DatabaseDataSource = "";
                string DatabaseInitialCatalog = "";
                string DatabaseUserId = "";
                string DatabasePassword = "";

                // Each cookie is read in its own try block. A missing cookie makes the
                // Request.Cookies indexer return null, so .Value throws, and that value stays the
                // empty string without affecting the others.
                try
                {
                    DatabaseDataSource = CommonHelper.Unescape(CommonHelper.ReplaceNullString(this.Request.Cookies["DatabaseDataSource"].Value));
                }
                catch
                {
                }

                try
                {
                    DatabaseInitialCatalog = CommonHelper.Unescape(CommonHelper.ReplaceNullString(this.Request.Cookies["DatabaseInitialCatalog"].Value));
                }
                catch
                {
                }

                try
                {
                    DatabaseUserId = CommonHelper.Unescape(CommonHelper.ReplaceNullString(this.Request.Cookies["DatabaseUserId"].Value));
                }
                catch
                {
                }

                try
                {
                    DatabasePassword = CommonHelper.Unescape(CommonHelper.ReplaceNullString(this.Request.Cookies["DatabasePassword"].Value));
                }
                catch
                {
                }


                // All four values must be non-blank after trimming. Otherwise no database check or
                // file change happens and the incomplete-parameters message is produced. The
                // values themselves are used untrimmed.
                if (DatabaseDataSource.Trim().Length > 0 && DatabaseInitialCatalog.Trim().Length > 0 && DatabaseUserId.Trim().Length > 0 && DatabasePassword.Trim().Length > 0)
                {
                    //标准连接方式

                    SqlConnectionStringBuilder ConnectionStringBuilder = new SqlConnectionStringBuilder();
                    // SqlConnectionStringBuilder quotes values where needed, so a password
                    // containing ';' or '=' still yields a connection string that parses back to
                    // the same fields.
                    ConnectionStringBuilder.DataSource = DatabaseDataSource;
                    ConnectionStringBuilder.UserID = DatabaseUserId;
                    ConnectionStringBuilder.Password = DatabasePassword;
                    ConnectionStringBuilder.InitialCatalog = DatabaseInitialCatalog;

                    string BuiltInConnectionString = ConnectionStringBuilder.ConnectionString;
                    
                    
                    

					string Message = "";
                    // Helper.Db_Owner receives the four raw values, not the built string. Its bool
                    // result chooses between rewriting web.config and the permission error.
                    // Whatever it places in Message is shown in the error report.
                    if (Helper.Db_Owner(DatabaseDataSource, DatabaseInitialCatalog, DatabaseUserId, DatabasePassword, ref Message))
                    {

                        string Server_Software = Request.ServerVariables["SERVER_SOFTWARE"];
                        string Managed_Pipeline_Mode = Request.ServerVariables["MANAGED_PIPELINE_MODE"];

                        // The regex takes the digits that come right before a '.digits' part of
                        // SERVER_SOFTWARE, so 'Microsoft-IIS/7.5' gives '7'. The match text goes
                        // to CommonHelper.ReplaceNullInt with 6 as its second argument. A null
                        // SERVER_SOFTWARE makes Regex.Match throw, and that lands in the outer
                        // catch.
                        int IIS_Version = CommonHelper.ReplaceNullInt(Regex.Match(Server_Software, @"\d+(?=\.\d+)", RegexOptions.IgnoreCase).Value, 6);
                        // A missing MANAGED_PIPELINE_MODE variable becomes empty, which the next
                        // test treats as not Integrated.
                        Managed_Pipeline_Mode = Managed_Pipeline_Mode == null ? "" : Managed_Pipeline_Mode;

                        // IIS 7 or later in classic pipeline mode is treated as 6, because classic
                        // mode reads modules from system.web/httpModules, not
                        // system.webServer/modules. For example, version 7 with mode 'Classic'
                        // becomes 6, while 7 with 'Integrated' stays 7.
                        if (IIS_Version >= 7 && Managed_Pipeline_Mode.Trim().ToLower() != "Integrated".Trim().ToLower())
                            IIS_Version = 6;

                        // web.config is handled as plain XML. Only direct children of the root
                        // element are examined, so sections nested inside other elements, such as
                        // location, are left as they are.
                        XmlDocument xd = new XmlDocument();
                        xd.Load(WebConfigPhysicalPath);
                        foreach (XmlNode xn in xd.DocumentElement.ChildNodes)
                        {
                            if (xn.Name.Trim().ToLower() == "appSettings".ToLower())
                            {
                                // Each child of appSettings whose key matches
                                // BuiltInConnectionString, ignoring case, has its value replaced
                                // with the PortalFuscator.Fuscate result for the built string. If
                                // no such entry exists, none is created. A child without a key
                                // attribute, such as an XML comment, throws here and is reported
                                // through the outer catch.
                                foreach (XmlNode xn1 in xn.ChildNodes)
                                    if (xn1.Attributes["key"].Value.Trim().ToLower() == "BuiltInConnectionString".ToLower())
                                        xn1.Attributes["value"].Value = PortalFuscator.Fuscate(BuiltInConnectionString);
                            }

                            if (xn.Name.Trim().ToLower() == "system.web".ToLower())
                            {
                                // Only the first httpModules element is removed. The break ends
                                // the foreach right after RemoveChild, so the loop never continues
                                // over the collection it has just changed.
                                foreach (XmlNode xn1 in xn.ChildNodes)
                                    if (xn1.Name.Trim().ToLower() == "httpModules".ToLower())
                                    {
                                        xn.RemoveChild(xn1);
                                        break;
                                    }

                                // For IIS 6 handling, a fresh httpModules element holding only the
                                // UrlRewrite entry is appended. Other modules the removed element
                                // listed are not carried over.
                                if (IIS_Version < 7)
                                {
                                    XmlElement httpModulesXE = xd.CreateElement("httpModules");
                                    httpModulesXE.InnerXml =
                                        "<add type=\"UrlRewrite.UrlRewriteModule,UrlRewrite\" name=\"UrlRewrite\" />";
                                    xn.AppendChild(httpModulesXE);
                                }


                            }

                            // An existing system.webServer section is removed together with all of
                            // its contents; for IIS 7 integrated mode a new one is built after the
                            // loop.
                            if (xn.Name.Trim().ToLower() == "system.webServer".ToLower())
                                xn.ParentNode.RemoveChild(xn);

                        }

                        // The new section is appended after the loop finishes, so the removal test
                        // above never sees it.
                        if (IIS_Version >= 7)
                        {
                            XmlElement modulesXE = xd.CreateElement("system.webServer");
                            modulesXE.InnerXml =
                                "<modules>" +
                                 "<add type=\"UrlRewrite.UrlRewriteModule,UrlRewrite\" name=\"UrlRewrite\" />" +
                                "</modules>";

                            // The rebuilt section holds only the modules element with the
                            // UrlRewrite entry.
                            xd.DocumentElement.AppendChild(modulesXE);
                        }



                        // Overwrites web.config in place. ASP.NET normally restarts the
                        // application when this file changes.
                        xd.Save(WebConfigPhysicalPath);

                        // Both branches link the status line to the log at SetupLogLogicalPath and
                        // differ only in wording.
                        if (!Helper.MigrateFlag())
                        {
                            SresultB.Append("<div class=\"success\" >\n");
                            SresultB.AppendFormat("1.保存系统配置文件： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                            SresultB.Append("</div>\n");
                        }
                        else
                        {
                            SresultB.Append("<div class=\"success\" >\n");
                            SresultB.AppendFormat("1.更新系统配置文件： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                            SresultB.Append("</div>\n");
                        }


                        if (!Helper.MigrateFlag())
                        {
                            HresultB.Append("<h1 class=\"success\">保存系统配置文件</h1>");
                            // The timestamp uses server local time, formatted with the current
                            // culture.
                            HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            HresultB.Append("<p class=\"success\">安装程序已成功保存配置文件。</p>");
                        }
                        else
                        {
                            HresultB.Append("<h1 class=\"success\">更新系统配置文件</h1>");
                            HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            HresultB.Append("<p class=\"success\">迁移恢复程序已成功更新配置文件。</p>");
                        }

                        // This is the only place Success becomes true; the permission,
                        // incomplete-input and exception paths each set it to false.
                        Success = true;
                    }
                    else
                    {
                        // Db_Owner returned false, so web.config is left untouched. The report
                        // wraps its text and Message in CommonHelper.OEM.
                        if (!Helper.MigrateFlag())
                        {
                            SresultB.Append("<div class=\"error\" >\n");
                            SresultB.AppendFormat("1.保存系统配置文件： 您提供的数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                            SresultB.Append("</div>\n");
                        }
                        else
                        {
                            SresultB.Append("<div class=\"error\" >\n");
                            SresultB.AppendFormat("1.更新系统配置文件： 您提供的新数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                            SresultB.Append("</div>\n");
                        }


                        if (!Helper.MigrateFlag())
                        {
                            HresultB.Append("<h1 class=\"error\">保存系统配置文件</h1>");
                            HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            HresultB.Append(CommonHelper.OEM(string.Format("<p class=\"error\">您提供的数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 在线安装要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>", Message)));
                        }
                        else
                        {
                            HresultB.Append("<h1 class=\"error\">更新系统配置文件</h1>");
                            HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                            HresultB.Append(CommonHelper.OEM(string.Format("<p class=\"error\">您提供的新数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 迁移恢复程序要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>", Message)));
                        }

                        Success = false;
                    }
                }
                else
                {
                    // The incomplete-input path also leaves web.config untouched and only reports
                    // which step to revisit.
                    if (!Helper.MigrateFlag())
                    {
                        SresultB.Append("<div class=\"error\" >\n");
                        SresultB.AppendFormat("1.保存系统配置文件： 您提供的数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n", SetupLogLogicalPath);
                        SresultB.Append("</div>\n");
                    }
                    else
                    {
                        SresultB.Append("<div class=\"error\" >\n");
                        SresultB.AppendFormat("1.更新系统配置文件： 您提供的新数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n", SetupLogLogicalPath);
                        SresultB.Append("</div>\n");

                    }


                    if (!Helper.MigrateFlag())
                    {
                        HresultB.Append("<h1 class=\"error\">保存系统配置文件</h1>");
                        HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                        HresultB.Append("<p class=\"error\">安装程序在将数据库连接参数进行加密并保存到系统配置文件的时候，发现连接参数不完整，如果您的数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接参数是否完整。</p>");

                    }
                    else
                    {
                        HresultB.Append("<h1 class=\"error\">更新系统配置文件</h1>");
                        HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                        HresultB.Append("<p class=\"error\">迁移恢复程序在将新数据库连接参数进行加密并更新到系统配置文件的时候，发现连接参数不完整，如果您的数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接参数是否完整。</p>");

                    }

                    Success = false;
                }



            }
            catch (Exception exception)
            {
                // The exception message is HTML-escaped for the link's title attribute. The log
                // report gets the message plus the stack trace inserted as is.
                if (!Helper.MigrateFlag())
                {
                    SresultB.Append("<div class=\"error\" >\n");
                    SresultB.AppendFormat("1.保存系统配置文件发生错误：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看安装记录</a>", SetupLogLogicalPath, CommonHelper.HtmlEscape(exception.Message));
                    SresultB.Append("</div>\n");
                }
                else
                {
                    SresultB.Append("<div class=\"error\" >\n");
                    SresultB.AppendFormat("1.更新系统配置文件发生错误：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看迁移恢复记录</a>", SetupLogLogicalPath, CommonHelper.HtmlEscape(exception.Message));
                    SresultB.Append("</div>\n");
                }


                if (!Helper.MigrateFlag())
                {
                    HresultB.Append("<h1 class=\"error\">保存系统配置文件</h1>");
                    HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                    HresultB.AppendFormat("<p class=\"error\">保存系统配置文件发生错误：{0}</p>", exception.Message + exception.StackTrace);
                }
                else
                {
                    HresultB.Append("<h1 class=\"error\">更新系统配置文件</h1>");
                    HresultB.AppendFormat("<p class=\"time\"><u>{0}</u></p>", DateTime.Now.ToString());
                    HresultB.AppendFormat("<p class=\"error\">更新系统配置文件发生错误：{0}</p>", exception.Message + exception.StackTrace);
                }

                Success = false;

            }

            // The response is a hand-written XHTML document, and all markup comes from
            // Response.Write calls.
            Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
            Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
            Response.Write("<head>\n");

            // Page titles and meta text go through CommonHelper.OEM before being written; the
            // plain charset and style meta lines do not.
            if (!Helper.MigrateFlag())
                Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 保存系统配置文件</title>\n"));
            else
                Response.Write(CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 更新系统配置文件</title>\n"));

            Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
            Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
            Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
            Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");

            Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
            Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");

            Response.Write("</head>\n");
            
            Response.Write("<body class=\"log\">\n\n");

            // Only the short status fragment reaches the browser; the detailed report goes to the
            // log file.
            Response.Write(SresultB.ToString());

            // Both branches call CommonSetCookie with the cookie name, '1' or '0', and 1. The
            // function has to be available from setup.js, the only script loaded in the head.
            if (Success)
            {
                Response.Write("<script type=\"text/javascript\">\n");
                // CDATA markers hidden behind comment tokens keep the inline script valid whether
                // the page is parsed as XHTML or as HTML.
                Response.Write("<!-- <![CDATA[\n");
                
                Response.Write("CommonSetCookie(\"StartStep1Result\",\"1\",1);\n");

                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");
            }
            else
            {
                Response.Write("<script type=\"text/javascript\">\n");
                Response.Write("<!-- <![CDATA[\n");

                Response.Write("CommonSetCookie(\"StartStep1Result\",\"0\",1);\n");

                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");
            }


            Response.Write("</body>\n");
            Response.Write("</html>\n");



            // The log is a standalone page with its own inline styles for the success, error and
            // time classes used in HresultB, since it does not reference setup.css.
            StringBuilder LOG = new StringBuilder("");
            LOG.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            LOG.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
            LOG.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
            LOG.Append("<head>\n");

            // The log title skips CommonHelper.OEM, unlike the response title.
            if (!Helper.MigrateFlag())
                LOG.Append("<title>保存系统配置文件</title>\n");
            else
                LOG.Append("<title>更新系统配置文件</title>\n");

            LOG.Append(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
            LOG.Append(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
            LOG.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
            LOG.Append("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");


            LOG.Append("<style type=\"text/css\">\n");
            LOG.Append("h1.success{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#000000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");
            LOG.Append("h1.error{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#ff0000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");

            LOG.Append("p.success{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;} \n");
            LOG.Append("p.error{font-size:12px;line-height:22px;font-family:arial,宋体;color:#ff0000;} \n");
            LOG.Append("p.time{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;padding-bottom:0px;margin-bottom:0px;} \n");
            LOG.Append("</style>\n\n");
            
            LOG.Append("</head>\n\n");

            LOG.Append("<body>\n\n");
            // The report collected in HresultB forms the entire body of the log page.
            LOG.AppendFormat("{0}\n\n", HresultB.ToString());
            LOG.Append("</body>\n");
            LOG.Append("</html>\n");


            // Creates the SetupLog directory if needed, then overwrites step1.htm in UTF-8 (append
            // is false). A write failure is swallowed, so it changes neither the response already
            // written nor the cookie value sent to the browser.
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(SetupLogPhysicalPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(SetupLogPhysicalPath));

                StreamWriter sw = new StreamWriter(SetupLogPhysicalPath, false, Encoding.UTF8);
                sw.Write(LOG.ToString());
                sw.Close();
            }
            catch
            {
            }

        }

        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs.
        /// Without that hook UserInterFace would never be called.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }

}
