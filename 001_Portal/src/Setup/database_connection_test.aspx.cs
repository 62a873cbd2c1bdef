/*
 * Renders a standalone page that tests database connection settings held in four cookies.
 * UserInterFace reads the cookie values, requires all of them to be non-blank, and asks
 * Helper.Db_Owner whether the login has owner rights. The outcome, worded for install or migration
 * according to Helper.MigrateFlag, is built into a buffer first. Only then is the XHTML shell
 * written around it, so every outcome, including an exception, yields a complete page.
 */
#region Using directives

using System;
using System.Data.SqlClient;
using System.Web;
using System.Text;
using System.ComponentModel;
using System.Security.Authentication;
using System.Web.UI;
using PortalComponent;
using PortalComponent.BL;

#endregion

namespace Portal.Setup
{
	#region class DatabaseConnectionTest
	public class DatabaseConnectionTest : Page
	{
		#region Page_Load
		private void Page_Load(object sender, EventArgs e)
		{
			// Private caching, no-cache and an already-past expiry stop browsers and proxies from
			// reusing an old test result.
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
            StringBuilder htmlBody = new StringBuilder("");

			try
			{
				string DatabaseDataSource = "";
				string DatabaseInitialCatalog = "";
				string DatabaseUserId = "";
				string DatabasePassword = "";

				// A missing cookie makes Request.Cookies return null and the .Value access throws;
				// each read has its own empty catch, so that value just stays empty and the
				// remaining cookies are still read.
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

				// Trim rejects values made only of spaces; if any of the four is blank the
				// database is not contacted at all and the incomplete-input message is shown.
				if (DatabaseDataSource.Trim().Length > 0 && DatabaseInitialCatalog.Trim().Length > 0 && DatabaseUserId.Trim().Length > 0 && DatabasePassword.Trim().Length > 0)
				{
					string ErrorMessage = "";
					// Db_Owner catches its own exceptions and reports them through ErrorMessage,
					// which is HTML-encoded below because it carries exception text.
					if (Portal.Setup.Helper.Db_Owner(DatabaseDataSource, DatabaseInitialCatalog, DatabaseUserId, DatabasePassword, ref ErrorMessage))
					{
						htmlBody.Append("<h1 class=\"success\">恭喜您</h1>\n\n");
						htmlBody.Append("<table class=\"message\"><tr>\n");
						htmlBody.Append("<td class=\"success\">\n");
						htmlBody.Append("您提供的数据库连接参数测试通过，请关闭本窗口，继续进行下面的步骤。\n");
						htmlBody.Append("</td>\n");
						htmlBody.Append("</tr></table>\n");
					}
					else
					{
						// The two failure texts differ only in the sentence chosen by the
						// migration flag; both end with the encoded error message.
						if (Portal.Setup.Helper.MigrateFlag() == false)
						{
							htmlBody.Append("<h1 class=\"error\">测试未通过</h1>\n\n");
							htmlBody.Append("<table class=\"message\"><tr>\n");
							htmlBody.Append("<td class=\"error\">\n");
							htmlBody.Append(CommonHelper.OEM("<p>您提供的数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 在线安装要求数据库连接账户拥有 db_owner 或相应权限。</p>\n"));
							htmlBody.Append("<p>角色 db_owner 是您作为数据库所有者所应当得到的权限，该权限的含义是：当前数据库的所有者。该权限不会对同一服务器上的其它数据库带来任何安全问题，因为该角色的全部权限只限于其所在的数据库。您可以联系您的主机商或数据库系统管理员申请获得该权限。</p>\n");
							htmlBody.Append("<p>如果您的空间商或数据库系统管理员坚持不开放 db_owner 权限，您可以要求他们为您至少分配以下四个角色： db_securityadmin, db_ddladmin, db_datareader, db_datawriter 。</p>\n");
							htmlBody.AppendFormat("<p>{0}</p>\n", HttpUtility.HtmlEncode(ErrorMessage));
							htmlBody.Append("</td>\n");
							htmlBody.Append("</tr></table>\n");
						}
						else
						{
							htmlBody.Append("<h1 class=\"error\">测试未通过</h1>\n\n");
							htmlBody.Append("<table class=\"message\"><tr>\n");
							htmlBody.Append("<td class=\"error\">\n");
							htmlBody.Append(CommonHelper.OEM("<p>您提供的数据库连接账户不属于 db_owner 或相应权限。锐商企业 CMS 迁移恢复程序要求数据库连接账户拥有 db_owner 或相应权限。</p>\n"));
							htmlBody.Append("<p>角色 db_owner 是您作为数据库所有者所应当得到的权限，该权限的含义是：当前数据库的所有者。该权限不会对同一服务器上的其它数据库带来任何安全问题，因为该角色的全部权限只限于其所在的数据库。您可以联系您的主机商或数据库系统管理员申请获得该权限。</p>\n");
							htmlBody.Append("<p>如果您的空间商或数据库系统管理员坚持不开放 db_owner 权限，您可以要求他们为您至少分配以下四个角色： db_securityadmin, db_ddladmin, db_datareader, db_datawriter 。</p>\n");
							htmlBody.AppendFormat("<p>{0}</p>\n", HttpUtility.HtmlEncode(ErrorMessage));
							htmlBody.Append("</td>\n");
							htmlBody.Append("</tr></table>\n");
						}
					}
				}
				else
				{
					htmlBody.Append("<h1 class=\"error\">测试未通过</h1>\n\n");
					htmlBody.Append("<table class=\"message\"><tr>\n");
					htmlBody.Append("<td class=\"error\">\n");
					htmlBody.Append("您提供的数据库连接信息不完整\n");
					htmlBody.Append("</td>\n");
					htmlBody.Append("</tr></table>\n");
				}
			}
			catch(Exception ex)
			{
				// Any exception not handled above still produces a page, with its message
				// HTML-encoded inside the error cell.
				htmlBody.Append("<h1 class=\"error\">测试未通过</h1>\n\n");
				htmlBody.Append("<table class=\"message\"><tr>\n");
				htmlBody.AppendFormat("<td class=\"error\">{0}</td>", HttpUtility.HtmlEncode(ex.Message));
				htmlBody.Append("</tr></table>\n");
			}

			// The shell is written only after the body is complete, so the title can follow
			// MigrateFlag and a failure above never leaves a half-written document.
			Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
			Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
			Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
			Response.Write("<head>\n");
			if (Portal.Setup.Helper.MigrateFlag() == false) Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 数据库连接参数</title>\n"));
			else  Response.Write(CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 数据库连接参数</title>\n"));
			Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
			Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
			Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
			Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
			Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
			Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
			Response.Write("</head>\n");

			Response.Write("<body class=\"page\" >\n");
			Response.Write(htmlBody.ToString());
			Response.Write("</body>\n");
			Response.Write("</html>\n");
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place when the Load phase fires.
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
