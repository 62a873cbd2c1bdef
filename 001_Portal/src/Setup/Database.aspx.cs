/*
 * Renders the installer step that collects database connection parameters, writing the whole XHTML
 * page and its inline script directly to the response. Helper.MigrateFlag picks the title, the
 * header style, the field captions and the navigation targets. In install mode the step runs from
 * license.aspx to account.aspx, and in migration mode from default.aspx to start.aspx. The four
 * field ids are the same in both modes, so one script serves both: each field is saved to cookies
 * on keyup, blur, navigation and before a connection test, and body onload reads the cookies back.
 */
using System;
using System.Xml.XPath;

using System.Diagnostics;
using System.Data.SqlClient;
using PortalComponent;

namespace Portal.Setup
{
	public class Database : System.Web.UI.Page
	{

		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Marking the page as already expired makes the browser request it again on each
			// visit, so the fields are refilled from cookies rather than from a cached copy.
			Response.AddHeader("cache-control"		,"private");
		    Response.AddHeader("pragma"				,"no-cache");
            Response.ExpiresAbsolute = DateTime.MinValue;
            Response.Expires		 = 0; 

			// 用户界面

			UserInterFace();

		}
		#endregion


		#region 用户界面

		/// <summary>
		/// Writes the page in document order, and the script block at the end defines every
		/// function that the event attributes call.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
                Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
                Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
                Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
                Response.Write("<head>\n");
                // MigrateFlag is called again at each of the four branch points, so the page is
                // only consistent if it returns the same answer throughout one request.
                if (!Helper.MigrateFlag())
                    Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 数据库连接参数</title>\n"));
                else
                    Response.Write(CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 新服务器数据库连接参数</title>\n"));

                Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
                Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
                Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
                Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
                Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
                Response.Write("</head>\n");
                // Restores the four connection fields from cookies on every load, including the
                // first.
                Response.Write("<body class=\"page\" onload=\"javascript:DatabaseInfoGetCookie();\">\n");

                Response.Write("<table class=\"page\" cellspacing=\"0\" cellpadding=\"0\">\n");

                // Only the header cell's CSS class differs by mode; the rest of the layout is
                // shared.
                if (!Helper.MigrateFlag())
                    Response.Write("<tr><td class=\"header_3\">\n");
                else
                    Response.Write("<tr><td class=\"migrate_header_2\">\n");

                Response.Write("&nbsp;\n");
                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"body\">\n");
                // Both branches emit inputs with identical ids and names and differ only in their
                // captions. The script below relies on those ids in either mode.
                if (!Helper.MigrateFlag())
                {
                    Response.Write("<h1>数据库连接参数</h1>\n");
                    Response.Write("<table class=\"field\" cellspacing=\"0\" cellpadding=\"0\">\n");
                    // The test image saves the cookies before it opens the test window, so the
                    // window opens only after the cookies hold the current field values. Its
                    // tooltip warns that the test writes to the database.
                    Response.Write("<tr><td class=\"field_caption\">数据库服务器名（或地址）：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseDataSource\" name=\"textDatabaseDataSource\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td><td rowspan=\"4\" style=\"padding-left:20px;\"><img class=\"button_link\" src=\"images/connect_test.gif\" alt=\"连接测试\" title=\"连接测试\" onclick=\"javascript:DatabaseInfoSetCookie(); DatabaseConnectionTest();\" /><img src=\"images/warn_tiny.gif\" style=\"cursor:pointer;\" alt=\"warn\" title=\"该操作涉及对数据库的写操作，请不要在原有工作数据库上测试。\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">您的数据库名：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseInitialCatalog\" name=\"textDatabaseInitialCatalog\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">数据库用户名：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseUserId\" name=\"textDatabaseUserId\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">密码：</td><td class=\"field\"><input class=\"field\" type=\"password\" id=\"textDatabasePassword\" name=\"textDatabasePassword\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("</table>\n");
                }
                else
                {
                    Response.Write("<h1>新数据库连接参数</h1>\n");
                    Response.Write("<table class=\"field\" cellspacing=\"0\" cellpadding=\"0\">\n");
                    Response.Write("<tr><td class=\"field_caption\">新数据库服务器名（或地址）：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseDataSource\" name=\"textDatabaseDataSource\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td><td rowspan=\"4\" style=\"padding-left:20px;\"><img class=\"button_link\" src=\"images/connect_test.gif\" alt=\"连接测试\" title=\"连接测试\" onclick=\"javascript:DatabaseInfoSetCookie(); DatabaseConnectionTest();\" /><img src=\"images/warn_tiny.gif\" style=\"cursor:pointer;\" alt=\"warn\" title=\"该操作涉及对数据库的写操作，请不要在原有工作数据库上测试。\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">新数据库名：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseInitialCatalog\" name=\"textDatabaseInitialCatalog\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">新数据库用户名：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textDatabaseUserId\" name=\"textDatabaseUserId\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("<tr><td class=\"field_caption\">密码：</td><td class=\"field\"><input class=\"field\" type=\"password\" id=\"textDatabasePassword\" name=\"textDatabasePassword\" onkeyup=\"javascript:DatabaseInfoSetCookie();\" onblur=\"javascript:DatabaseInfoSetCookie();\" /></td></tr>\n");
                    Response.Write("</table>\n");
                }
                Response.Write("<table class=\"remind\" cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"remind\">\n");
                Response.Write("<p>\n");
                Response.Write("在开始本步骤前，您需要首先确认您的数据库已经创建。如果您使用的是虚拟主机，请咨询您的主机商，以获取他们为您创建的数据库信息。\n");
                Response.Write("</p>\n");
                Response.Write("<p>\n");
                Response.Write("如果您使用的是独立主机，VPS 或本地电脑，您可能需要自己安装数据库，数据库应该使用混合验证模式，并已启用 TCP/IP 网络协议。\n");
                Response.Write("</p>\n");
                Response.Write("<p>\n");
                // A non-default port goes after the server name, separated by a comma, for example
                // database_server,1400. The field is saved exactly as typed.
                Response.Write("如果您的数据库使用的不是 1433 口，在数据库服务栏，您应当同时提供数据库的端口号，如 database_server,1400。\n");
                Response.Write("</p>\n");
                Response.Write("</td></tr></table>\n");
                Response.Write("<p>&nbsp;</p>\n");
                // In migration mode the account step is skipped. In either mode, each button's
                // onclick saves the cookies before its link navigates.
                if (!Helper.MigrateFlag())
                {
                    Response.Write("<p>\n");
                    Response.Write("<a class=\"button\" href=\"license.aspx\"><img class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" onclick=\"javascript:DatabaseInfoSetCookie();\" /></a>\n");
                    Response.Write("<a class=\"button\" href=\"account.aspx\"><img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\" onclick=\"javascript:DatabaseInfoSetCookie();\" /></a>\n");
                    Response.Write("</p>\n");
                }
                else
                {

                    Response.Write("<p>\n");
                    Response.Write("<a class=\"button\" href=\"default.aspx\"><img class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" onclick=\"javascript:DatabaseInfoSetCookie();\" /></a>\n");
                    Response.Write("<a class=\"button\" href=\"start.aspx\"><img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\" onclick=\"javascript:DatabaseInfoSetCookie();\" /></a>\n");
                    Response.Write("</p>\n");
                }
                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"footer\">\n");
                Response.Write(CommonHelper.OEM("锐商软件 Copyright 2005-2014 保留所有权利\n"));
                Response.Write("</td></tr>\n");
                Response.Write("</table>\n");

                Response.Write("<script type=\"text/javascript\">\n");
                Response.Write("<!-- <![CDATA[\n");
                Response.Write("function DatabaseConnectionTest()\n");
                Response.Write("{\n");
                // The fixed window name DatabaseConnectionTest makes repeated clicks load into the
                // same window instead of opening new ones.
                Response.Write("\twindow.open(\"DatabaseConnectionTest.aspx\",\"DatabaseConnectionTest\",\"width=400,height=356,modal=yes,dialog=yes\");\n");
                Response.Write("}\n");
                // All four cookies are rewritten together, whichever field changed.
                Response.Write("function DatabaseInfoSetCookie()\n");
                Response.Write("{\n");
                Response.Write("\tCommonSetCookie(\"DatabaseDataSource\",document.getElementById(\"textDatabaseDataSource\").value,1);\n");
                Response.Write("\tCommonSetCookie(\"DatabaseInitialCatalog\",document.getElementById(\"textDatabaseInitialCatalog\").value,1);\n");
                Response.Write("\tCommonSetCookie(\"DatabaseUserId\",document.getElementById(\"textDatabaseUserId\").value,1);\n");
                Response.Write("\tCommonSetCookie(\"DatabasePassword\",document.getElementById(\"textDatabasePassword\").value,1);}\n");
                Response.Write("function DatabaseInfoGetCookie()\n");
                Response.Write("{\n");
                Response.Write("\tdocument.getElementById(\"textDatabaseDataSource\").value= GetCookie(\"DatabaseDataSource\");\n");
                Response.Write("\tdocument.getElementById(\"textDatabaseInitialCatalog\").value=GetCookie(\"DatabaseInitialCatalog\");\n");
                Response.Write("\tdocument.getElementById(\"textDatabaseUserId\").value=GetCookie(\"DatabaseUserId\");\n");
                Response.Write("\tdocument.getElementById(\"textDatabasePassword\").value=GetCookie(\"DatabasePassword\");\n");
                Response.Write("}\n");
                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");

                Response.Write("</body>\n");
                Response.Write("</html>\n");
			}
			catch (Exception exc)
			{
				// An exception appends its message and stack trace after the markup already
				// written, so the response can end up as a truncated page followed by error text.
				Response.Write(exc.Message+exc.StackTrace);
			}
		}

		#endregion


		#region Web 窗体设计器生成的代码

		/// <summary>
		/// Page_Load has to be subscribed here, before Load fires; without this, the page body is
		/// never written.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
