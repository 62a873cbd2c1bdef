/*
 * Renders the first page of the setup wizard, writing XHTML straight to the response.
 * Helper.MigrateFlag, read again at each branch, switches the title, header style, introduction,
 * step list and next-page link between install and migration modes. The page prints the host's
 * server software and runtime version and parses the server's major version. When that version is
 * at least 7 while the runtime major is 1, a disabled button replaces the Next link, so the wizard
 * cannot go on.
 */
#region Using directives

using System;
using System.Data.SqlClient;
using System.Web;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Security.Authentication;
using System.Web.UI;
using PortalComponent;
using PortalComponent.BL;

#endregion

namespace Portal.Setup
{
	#region class Default
	public class Default : Page
	{
		#region Page_Load
		private void Page_Load(object sender, EventArgs e)
		{
			// Same no-cache headers as the connection test page, so the environment check is
			// redone on every visit instead of coming from a cache.
			Response.AddHeader("cache-control", "private");
			Response.AddHeader("pragma", "no-cache"); 
			Response.ExpiresAbsolute = DateTime.MinValue; 
			Response.Expires = 0;

			UserInterFace();
		}
		#endregion

        #region UserInterFace
		private void UserInterFace()
		{
			// Output goes straight to the response, so an exception part-way leaves the markup
			// written so far, followed by the catch's message and stack trace.
			try
            {
                Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
                Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
                Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");

                Response.Write("<head>\n");
                if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write(CommonHelper.OEM("<title>欢迎使用锐商企业CMS在线安装程序</title>\n"));
                else Response.Write(CommonHelper.OEM("<title>欢迎使用锐商企业CMS站点迁移恢复程序</title>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
                Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
                Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
                Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
                Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
                Response.Write("</head>\n");

                Response.Write("<body class=\"page\">\n");
                Response.Write("<table class=\"page\" cellspacing=\"0\" cellpadding=\"0\">\n");
				// Each MigrateFlag call checks the file system again; the calls on this page must
				// agree for the header, text and link to describe the same mode.
				if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write("<tr><td class=\"header_1\">\n");
				else Response.Write("<tr><td class=\"migrate_header_1\">\n");
                Response.Write("&nbsp;\n");
                Response.Write("</td></tr>\n");

                Response.Write("<tr><td class=\"body\">\n");

				// The step lists are display text only; navigation comes solely from the link
				// written further down.
				if (Portal.Setup.Helper.MigrateFlag() == false)
				{
					Response.Write("<h1>欢迎您</h1>\n");
					Response.Write("<p>\n");
					Response.Write(CommonHelper.OEM("欢迎您安装使用锐商企业CMS（RALRERIA CMS）网站内容管理系统。\n"));
					Response.Write(CommonHelper.OEM("锐商企业CMS 基于.NET，严格遵守 W3C 标准（XHTML + STRICT）， SEO性能出众，支持多国语言（多语种并行创作），\n"));
					Response.Write("独创的前端编辑系统(FrEE)，直接在最终页面上组织创作内容，编译级主题模板机制，无需编码实现主题模板定制，支\n");
					Response.Write("持企业授权内容保护，内建101条网站完美度指标。\n");
					Response.Write("</p>\n");
                
					Response.Write("<h3>安装包含以下几个步骤</h3>\n");
					Response.Write("<ul>\n");
					Response.Write("<li>许可协议与站点许可</li>\n");
					Response.Write("<li>数据库连接信息收集</li>\n");
					Response.Write("<li>站点管理账户与站点语种信息收集</li>\n");
					Response.Write("<li>保存系统配置文件</li>\n");
					Response.Write("<li>安装数据库</li>\n");
					Response.Write("<li>安装初始化内容</li>\n");
					Response.Write("</ul>\n");
				}
				else
				{
					Response.Write("<h1>欢迎您</h1>\n");
					Response.Write("<p>\n");
					Response.Write(CommonHelper.OEM("欢迎您使用锐商企业CMS（RALRERIA CMS）站点迁移恢复系统。\n"));
					Response.Write(CommonHelper.OEM("本系统将帮助您将前期通过锐商企业CMS站点迁移功能生成的迁移包在新服务器上进行恢复，包括完整的站点文件及后台数据库中的数据，恢复后的站点将和迁移前的站点完全一样。\n"));
					Response.Write("</p>\n");
                
					Response.Write("<h3>迁移恢复包含以下几个步骤</h3>\n");
					Response.Write("<ul>\n");
					Response.Write("<li>欢迎页面</li>\n");
					Response.Write("<li>新服务器数据库连接信息收集</li>\n");
					Response.Write("<li>更新系统配置文件（写入新的数据库连接信息）</li>\n");
					Response.Write("<li>在新服务器上恢复数据库中的对象</li>\n");
					Response.Write("<li>在新服务器上恢复数据库中的数据</li>\n");
					Response.Write("</ul>\n");
				}

                if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write("<h3>安装环境要求</h3>\n");
                else Response.Write("<h3>新服务器环境要求</h3>\n");
                Response.Write("<ul>\n");
                Response.Write(string.Format("<li>IIS 5.0 或以上版本 （您目前的 IIS 版本为 {0} {1}）</li>\n", Request.ServerVariables["SERVER_SOFTWARE"], Request.ServerVariables["MANAGED_PIPELINE_MODE"]));
                // Environment.Version is the running runtime's version, printed as major.minor,
                // and its major part also feeds the compatibility check below.
                Response.Write(string.Format("<li>ASP.NET 1.1 或以上版本 （您目前的 ASP.NET 版本为 {0}.{1}）</li>\n", System.Environment.Version.Major, System.Environment.Version.Minor));
                Response.Write("<li>SQL Server 2000 或以上版本</li>\n");
                Response.Write("</ul>\n");

                string strServerSoftware = Request.ServerVariables["SERVER_SOFTWARE"];
                // The pattern takes the first run of digits followed by '.digits', e.g.
                // 'Microsoft-IIS/7.5' yields 7; 6 is passed as the second argument to
                // ReplaceNullInt. A null SERVER_SOFTWARE makes Regex.Match throw, which ends in
                // the catch at the bottom.
                int sIISMajor = CommonHelper.ReplaceNullInt(System.Text.RegularExpressions.Regex.Match(strServerSoftware, @"\d+(?=\.\d+)", RegexOptions.IgnoreCase).Value, 6);
                int sDotNetMajor = System.Environment.Version.Major;

                // Only this pairing blocks the wizard: the Next button is drawn as a disabled
                // image with no link around it.
                if (sIISMajor >= 7 && sDotNetMajor == 1)
                {
                    Response.Write("<table class=\"warn\" cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"warn\">\n");
                    Response.Write("<p>\n");
					if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write("安装程序发现您的 IIS 版本为 7.0 或以上，ASP.NET 版本为 1.1，在这种搭配下，系统存在兼容问题，要解决这个问题，您可以要求您的空间商或系统管理员为您的站点选用 ASP.NET 2.0 以上的框架。\n");
					else Response.Write("迁移恢复程序发现您的 IIS 版本为 7.0 或以上，ASP.NET 版本为 1.1，在这种搭配下，系统存在兼容问题，要解决这个问题，您可以要求您的空间商或系统管理员为您的站点选用 ASP.NET 2.0 以上的框架。\n");
                    Response.Write("</p>\n");
                    Response.Write("</td></tr></table>\n");
                    Response.Write("<p>&nbsp</p>\n");

					Response.Write("<p>\n");
					Response.Write("<img class=\"button\" src=\"images/button_next_disabled.gif\" alt=\"下一步\" title=\"下一步\"  />\n");
					Response.Write("</p>\n");
                }
                else
                {
					{
						// Every other pairing shows the browser and database reminder and a
						// working Next link.
						Response.Write("<table class=\"remind\" cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"remind\">\n");
						Response.Write("<p>\n");
						if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write("安装程序需要您开启浏览器的 Cookie 和 JavaScript 功能。绝大多数浏览器到默认设置都已经开启了这两项功能。另外，请联系您的虚拟空间商或系统管理员事先创建好数据库并提供数据库服务器地址，数据库名，数据库连接用户名及密码。\n");
						else Response.Write("迁移恢复程序需要您开启浏览器的 Cookie 和 JavaScript 功能。绝大多数浏览器到默认设置都已经开启了这两项功能。另外，请联系您的虚拟空间商或系统管理员事先创建好数据库并提供数据库服务器地址，数据库名，数据库连接用户名及密码。\n");
						Response.Write("</p>\n");
						Response.Write("</td></tr></table>\n");
						Response.Write("<p>&nbsp</p>\n");

						Response.Write("<p>\n");
						// Install mode continues to license.aspx, while migration mode skips the
						// licence page and goes straight to database.aspx.
						if (Portal.Setup.Helper.MigrateFlag() == false)
						{
							Response.Write("<a class=\"button\" href=\"license.aspx\">\n");
							Response.Write("<img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\"  />\n");
							Response.Write("</a>\n");
						}
						else
						{
							Response.Write("<a class=\"button\" href=\"database.aspx\">\n");
							Response.Write("<img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\"  />\n");
							Response.Write("</a>\n");
						}
						Response.Write("</p>\n");
					}
                }

                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"footer\">\n");
                Response.Write(CommonHelper.OEM("锐商软件 Copyright 2005-2014 保留所有权利\n"));
                Response.Write("</td></tr>\n");
                Response.Write("</table>\n");
                Response.Write("</body>\n");
                Response.Write("</html>\n");
			}
			catch(Exception ex)
			{
				Response.Write(ex.Message + ex.StackTrace);
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires Page_Load to the Load event before base.OnInit, so
		/// UserInterFace runs once per request during Load.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
	#endregion
}
