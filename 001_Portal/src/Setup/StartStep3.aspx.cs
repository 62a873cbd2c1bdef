/*
 * Runs the third setup step each time the page loads. It reads the database and administrator
 * settings from cookies left by earlier steps. If all four connection values are present and
 * Helper.Db_Owner accepts the account, it runs the system dictionary script, inserts the
 * administrator row, expires the password cookies, stores the chosen cultures and regenerates
 * client images and the style sheet. Two buffers are built side by side: Log becomes the short
 * status page written straight to the response, and LogPage becomes the detailed record saved as
 * step3.htm, which the status link opens. Helper.MigrateFlag picks install or migration-restore
 * wording on every branch.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using PortalComponent;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace Portal.Setup
{
	public class StartStep3 : System.Web.UI.Page
	{
		
		/// <summary>
		/// Read only when the page emits the StartStep3Result cookie script. It starts false, so
		/// any path that does not reach the end of the successful branch reports "0".
		/// </summary>
		bool Success = false;
		/// <summary>
		/// The logical path is the URL placed in the status links; the physical path below is where
		/// the log file is written. UserInterFace sets both before anything else, so even the
		/// failure branches can link to the log.
		/// </summary>
		string SetupLogLogicalPath = "";
		string SetupLogPhysicalPath = "";
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// These headers, together with the past expiry, stop browsers and proxies from caching
			// the response, so every request reruns the step instead of showing an old result.
			Response.AddHeader("cache-control","private");
			Response.AddHeader("pragma","no-cache");
			Response.ExpiresAbsolute = System.DateTime.MinValue;
			Response.Expires = 0;
			// There is no postback test, so every load repeats the whole step, including the
			// administrator insert.
			UserInterFace();
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside an N'...' literal in the SQL text
		/// built below. For example, O'Brien becomes O''Brien; null becomes an empty literal.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}

		private void UserInterFace()
		{
			StringBuilder Log = new StringBuilder("");
			StringBuilder LogPage = new StringBuilder("");
			SetupLogLogicalPath = String.Format("{0}/Writable/SetupLog/step3.htm",CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/"));
			// Server.MapPath turns the application-relative URL into the disk path used by the
			// FileStream at the end.
			SetupLogPhysicalPath = HttpContext.Current.Server.MapPath(SetupLogLogicalPath);
			try
			{
				// 获取连接参数
				
				string DatabaseDataSource = "";
				string DatabaseInitialCatalog = "";
				string DatabaseUserId = "";
				string DatabasePassword = "";
				
				// Each cookie read has its own empty catch. A missing cookie makes Request.Cookies
				// return null, and .Value then throws, so that value stays "" while the other
				// reads go on.
				try
				{
				  DatabaseDataSource = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["DatabaseDataSource"].Value));
				}
				catch
				{
				}
				try
				{
				  DatabaseInitialCatalog = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["DatabaseInitialCatalog"].Value));
				}
				catch
				{
				}
				try
				{
				  DatabaseUserId = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["DatabaseUserId"].Value));
				}
				catch
				{
				}
				try
				{
				  DatabasePassword = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["DatabasePassword"].Value));
				}
				catch
				{
				}
				
				string AdminUserName = "";
				string AdminPassword = "";
				string Cultures = "";
				
				try
				{
				  AdminUserName = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["AdminUserName"].Value));
				}
				catch
				{
				}
				try
				{
				  AdminPassword = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["AdminPassword"].Value));
				}
				catch
				{
				}
				
				try
				{
				  Cultures = CommonHelper.Unescape(CommonHelper.ReplaceNullString(Request.Cookies["Cultures"].Value));
				}
				catch
				{
				}
				
				// A blank administrator name falls back to the database user. For example, an
				// empty AdminUserName cookie with DatabaseUserId "sa" creates the administrator
				// "sa"; the password below falls back the same way.
				if(AdminUserName.Trim().Length == 0 )
				{
					AdminUserName = DatabaseUserId;
				}
				
				if(AdminPassword.Trim().Length == 0 )
				{
					AdminPassword = DatabasePassword;
				}
				
				// All four connection values must be non-blank after trimming, otherwise the
				// incomplete-parameters branch runs. The untrimmed values are what go into the
				// connection string.
				if
				(
						DatabaseDataSource.Trim().Length > 0
					&&	DatabaseInitialCatalog.Trim().Length > 0
					&&	DatabaseUserId.Trim().Length > 0
					&&	DatabasePassword.Trim().Length > 0
				)
				{
					
					// This one connection string serves the dictionary script, the administrator
					// insert and the culture update.
					string DatabaseConnectionString = String.Format("data source={0};user id={1};password={2};Initial Catalog={3}",DatabaseDataSource,DatabaseUserId,DatabasePassword,DatabaseInitialCatalog);
					string ErrorMessage = "";
					
					// A false result leads to the permission-error branch, which prints whatever
					// text the call left in ErrorMessage.
					if(Helper.Db_Owner(DatabaseDataSource, DatabaseInitialCatalog, DatabaseUserId, DatabasePassword,ref ErrorMessage))
					{
						//-----------------------------------------------------------------
						// 恢复系统参数数据
						string SystemDictionaryInsertsPath =HttpContext.Current.Server.MapPath(String.Format("{0}/Setup/database/6.SystemDictionaryInserts.txt",CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/")));
						// Here a mapped file path is passed with true, whereas the administrator
						// insert passes SQL text with false. The returned string is appended to
						// LogPage later.
						string RunSqlScriptOneResult = Helper.RunSqlScript(DatabaseConnectionString, "6.SystemDictionaryInserts", SystemDictionaryInsertsPath, true);
						
						// Built after the dictionary script has run. The Email column comes from
						// the dbo.[Option] row keyed SupportEmail; if no such row exists, the
						// scalar subquery yields NULL.
						StringBuilder se = new StringBuilder("");
						se.AppendFormat("INSERT INTO dbo.[Users]");
						se.AppendFormat(" (");
						se.AppendFormat("[Name],");
						se.AppendFormat("[Password],");
						se.AppendFormat("[FirstName],");
						se.AppendFormat("[LastName],");
						se.AppendFormat("[Sex],");
						se.AppendFormat("[Tel],");
						se.AppendFormat("[Email],");
						se.AppendFormat("[Organization],");
						se.AppendFormat("[Remark],");
						se.AppendFormat("[Registerdate],");
						se.AppendFormat("[UserRole]");
						se.AppendFormat(") ");
						se.AppendFormat(" VALUES ");
						se.AppendFormat(" (");
						se.AppendFormat("N'{0}',",EscapeSqlLiteral(AdminUserName));
						// The stored password is the output of PortalFuscator.Fuscate, quoted like
						// the name.
						se.AppendFormat("N'{0}',",EscapeSqlLiteral(PortalFuscator.Fuscate(AdminPassword)));
						se.AppendFormat("N'',");
						se.AppendFormat("N'',");
						se.AppendFormat("1,");
						se.AppendFormat("N'',");
						// The administrator's e-mail is the site's support address: mail the administrator sends (approval notices) goes out from it.
						se.AppendFormat("(SELECT CAST(Value AS nvarchar(100)) FROM dbo.[Option] WHERE [Key]=N'SupportEmail'),");
						se.AppendFormat("N'',");
						se.AppendFormat("N'',");
						se.AppendFormat("GetDate(),");
						// The role ID is looked up by name through the database function rather
						// than hard-coded.
						se.AppendFormat("dbo.UDF_UserRoleID(N'Admin')");
						se.AppendFormat(") ");
						
						// Success is set from Db_Owner and the absence of an exception only. The
						// strings returned by the two script runs are logged but never tested.
						string RunSqlScriptTwoResult = Helper.RunSqlScript(DatabaseConnectionString, "AdminUserAccount", se.ToString(), false);
						// The account is written: the password cookies (set by account.aspx and database.aspx on the Setup path,
						// the database password standing in for a blank administrator password) are expired.
						foreach (string vPasswordCookie in new string[] { "AdminPassword", "DatabasePassword" })
						{
							// Deleting a cookie requires the same path it was set with; an expiry
							// in the past then makes the browser drop it.
							Response.Cookies[vPasswordCookie].Path = String.Format("{0}/Setup",CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/"));
							Response.Cookies[vPasswordCookie].Expires = DateTime.Now.AddDays(-1);
						}
						
						// A blank Cultures cookie leaves the stored Cultures option untouched.
						if(Cultures != null && Cultures.Trim().Length > 0)
						{
							ExecuteSQL esu2 = new ExecuteSQL(DatabaseConnectionString, String.Format("UPDATE dbo.[Option] SET Value=N'{0}' WHERE [Key]=N'Cultures' ", EscapeSqlLiteral(Cultures)));
							Boolean result2 = (Boolean)esu2.Execute(ExecuteSQLReturnObjectTypeEnum.Boolean);
						}
						
						// 按系统参数绘制界面图片与样式表（同启用主题）
						string ClientImagesLogicalPath = String.Format("{0}/Writable/ClientImages/",CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath),"/"));
						// Called after the Option writes above and before the generators, which
						// all write into the same ClientImages folder. Any exception from these
						// calls lands in the outer catch.
						CommonHelper.RefreshOptions();
						CommonHelper.GenerateRoundCornerImages(ClientImagesLogicalPath);
						CommonHelper.GenerateEditToolIcons(ClientImagesLogicalPath);
						CommonHelper.GenerateTopicStatusIcons(ClientImagesLogicalPath);
						CommonHelper.GenerateSystemElements(ClientImagesLogicalPath);
						CommonHelper.GenerateShadowImages(ClientImagesLogicalPath);
						CommonHelper.GenerateClientStyleSheet(ClientImagesLogicalPath);
						
						// The status page gets only a one-line OK with a link; the details go to
						// LogPage.
						if(!Helper.MigrateFlag())
						{
							Log.Append("<div class=\"success\" >\n");
							Log.AppendFormat("3.系统初始化： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n",SetupLogLogicalPath);
							Log.Append("</div>\n");
						}
						else
						{
							Log.Append("<div class=\"success\" >\n");
							Log.AppendFormat("3.数据库数据恢复： OK. <a class=\"success\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n",SetupLogLogicalPath);
							Log.Append("</div>\n");
						}
						
						//-----------------------------------------------------------------
						
						LogPage.Append(RunSqlScriptOneResult);
						LogPage.Append(RunSqlScriptTwoResult);
						
						LogPage.AppendFormat("<h1 class=\"success\">站点语种设置</h1>\n");
						LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
						LogPage.AppendFormat("<p class=\"success\">站点语种设置成功。</p>\n");
						
						Success = true;
						
					}
					else
					{
						
						// The wording is chosen twice, once for the status line and once for the
						// detailed log.
						if(!Helper.MigrateFlag())
						{
							Log.Append("<div class=\"error\" >\n");
							Log.AppendFormat("3.系统初始化： 您提供的数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n",SetupLogLogicalPath);
							Log.Append("</div>\n");
						}
						else
						{
							Log.Append("<div class=\"error\" >\n");
							Log.AppendFormat("3.数据库数据恢复： 您提供的新数据库连接账户不属于 db_owner 或相应权限。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n",SetupLogLogicalPath);
							Log.Append("</div>\n");
						}
						
						if(!Helper.MigrateFlag())
						{
							LogPage.Append("<h1 class=\"error\">系统初始化</h1>");
							LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
							// The detailed log adds a second paragraph with the ErrorMessage text
							// from Db_Owner.
							LogPage.Append(CommonHelper.OEM(String.Format("<p class=\"error\">您提供的数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 在线安装要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>",ErrorMessage)));
						}
						else
						{
							LogPage.Append("<h1 class=\"error\">数据库数据恢复</h1>");
							LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
							LogPage.Append(CommonHelper.OEM(String.Format("<p class=\"error\">您提供的新数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 迁移恢复程序要求数据库连接账户拥有 db_owner 或相应权限。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接账户是否正确，或联系您的主机商要求提供拥有 db_owner 或相应权限的账户。</p><p class=\"error\">{0}</p>",ErrorMessage)));
						}
						
						Success = false;
					}
				}
				else
				{
					
					if(!Helper.MigrateFlag())
					{
						Log.Append("<div class=\"error\" >\n");
						Log.AppendFormat("3.系统初始化： 您提供的数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看安装记录</a> \n",SetupLogLogicalPath);
						Log.Append("</div>\n");
					}
					else
					{
						Log.Append("<div class=\"error\" >\n");
						Log.AppendFormat("3.数据库数据恢复： 您提供的新数据库连接信息不完整。<a class=\"error\" target=\"_blank\" href=\"{0}\">查看迁移恢复记录</a> \n",SetupLogLogicalPath);
						Log.Append("</div>\n");
					}
						
					if(!Helper.MigrateFlag())
					{
						LogPage.Append("<h1 class=\"error\">系统初始化</h1>");
						LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
						// No connection was tried on this path, so there is no error text to
						// append.
						LogPage.Append(String.Format("<p class=\"error\">安装程序发现连接参数不完整，如果您的数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第三步“数据库连接参数”那里，检查您提供的连接参数是否完整。</p>"));
					}
					else
					{
						LogPage.Append("<h1 class=\"error\">数据库数据恢复</h1>");
						LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
						LogPage.Append(String.Format("<p class=\"error\">迁移恢复程序发现连接参数不完整，如果您的数据库连接参数不完整，您的站点将无法连接数据库。请后退到安装步骤的第二步“新服务器数据库连接参数”那里，检查您提供的连接参数是否完整。</p>"));
					}
						
					Success = false;
						
				}
		
			}
			catch (System.Exception ex)
			{
				// Catches anything thrown in the main block, from Db_Owner through the image
				// generators. The message appears HTML-escaped in the status link's title and as
				// text in the detailed log.
				if(!Helper.MigrateFlag())
				{
					Log.Append("<div class=\"error\" >\n");
					Log.AppendFormat("3.系统初始化：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看安装记录</a>",SetupLogLogicalPath,CommonHelper.HtmlEscape(ex.Message));
					Log.Append("</div>\n");
				}
				else
				{
					Log.Append("<div class=\"error\" >\n");
					Log.AppendFormat("3.数据库数据恢复：<a class=\"error\" target=\"_blank\" href=\"{0}\" title=\"{1}\">查看迁移恢复记录</a>",SetupLogLogicalPath,CommonHelper.HtmlEscape(ex.Message));
					Log.Append("</div>\n");
				}
				
				if(!Helper.MigrateFlag())
				{
					LogPage.Append("<h1 class=\"error\">系统初始化</h1>");
					LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
					LogPage.AppendFormat("<p class=\"error\">系统初始化过程中发生错误：{0}</p>",ex.Message);
				}
				else
				{
					LogPage.Append("<h1 class=\"error\">数据库数据恢复</h1>");
					LogPage.AppendFormat("<p class=\"time\"><u>{0}</u></p>",System.DateTime.Now.ToString());
					LogPage.AppendFormat("<p class=\"error\">数据库数据恢复过程中发生错误：{0}</p>",ex.Message);
				}
				
				Success = false;
				
			}
			
			// The status page is written by hand rather than through page markup, and it loads
			// setup.css and setup.js.
			Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
			Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
			Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
			Response.Write("<head>\n");
			
			if(!Helper.MigrateFlag())
				Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 系统初始化</title>\n"));
			else
				Response.Write(CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 数据库数据恢复</title>\n"));
			
			Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
			Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
			
			Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
			Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
			Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
			Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
			Response.Write("</head>\n");
			
			Response.Write("<body class=\"log\">\n\n");
			
			Response.Write(Log.ToString());
			
			// CommonSetCookie comes from setup.js; StartStep3Result carries "1" or "0" back to the
			// browser for the surrounding setup pages.
			if(Success)
			{
				Response.Write("<script type=\"text/javascript\">\n");
				Response.Write("<!-- <![CDATA[\n");
				Response.Write("CommonSetCookie(\"StartStep3Result\",\"1\",1);\n");
				Response.Write("// ]]> -->\n");
				Response.Write("</script>\n");
			}
			else
			{
				Response.Write("<script type=\"text/javascript\">\n");
				Response.Write("<!-- <![CDATA[\n");
				Response.Write("CommonSetCookie(\"StartStep3Result\",\"0\",1);\n");
				Response.Write("// ]]> -->\n");
				Response.Write("</script>\n");
			}
			
			Response.Write("</body>\n");
			Response.Write("</html>\n");
			// 处理日志页面
			
			StringBuilder html = new StringBuilder("");
			
			// The saved log page carries its own inline styles instead of linking setup.css, so it
			// renders on its own when opened from the Writable/SetupLog folder.
			html.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
			html.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
			html.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
			html.Append("<head>\n");
			
			if(!Helper.MigrateFlag())
				html.Append("<title>系统初始化</title>\n");
			else
				html.Append("<title>数据库数据恢复</title>\n");
			
			html.Append(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
			html.Append(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
			
			html.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
			html.Append("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
			html.Append("<style type=\"text/css\">\n");
			html.Append("h1.success{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#000000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");
			html.Append("h1.error{font-weight:bold;font-size:18px;line-height:28px;font-family:arial,宋体;color:#ff0000;border-bottom:solid 1px #808080;margin-bottom:30px;} \n");
			html.Append("p.success{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;} \n");
			html.Append("p.error{font-size:12px;line-height:22px;font-family:arial,宋体;color:#ff0000;} \n");
			html.Append("p.time{font-size:12px;line-height:22px;font-family:arial,宋体;color:#000000;padding-bottom:0px;margin-bottom:0px;} \n");
			html.Append("</style>\n\n");
			html.Append("</head>\n\n");
			
			html.Append("<body>\n\n");
			html.AppendFormat("{0}\n\n",LogPage.ToString());
			html.Append("</body>\n");
			html.Append("</html>\n");
			
			FileStream file = null;
			
			try
			{
				// The FileStream cannot create missing folders, so the log directory is created
				// first.
				if(!Directory.Exists(Path.GetDirectoryName(SetupLogPhysicalPath)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(SetupLogPhysicalPath));
				}
				
				// FileMode.Create overwrites the log from any earlier run of this step.
				file = new FileStream(SetupLogPhysicalPath,FileMode.Create,FileAccess.Write);
				StreamWriter writer = new StreamWriter(file,Encoding.UTF8);
				writer.Write(html.ToString());
				// Closing the writer flushes it and closes the FileStream. Any failure here is
				// swallowed, since the status page has already been written.
				writer.Close();
			}
			catch
			{
			}
		}
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the Load event
		/// reaches it.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
			this.Load += new System.EventHandler(Page_Load);
		}
		#endregion
	}
}
