/*
 * Renders the installer step that collects the site administrator account and the list of site
 * cultures. It writes the whole XHTML page, its markup and its inline script, straight to the
 * response. Page_Load, wired up in OnInit, sends no-cache headers and then calls UserInterFace.
 * The page has no form, so its values reach later steps only through browser cookies. Each field
 * saves itself on keyup, blur and navigation clicks, and body onload restores the fields, so
 * returning to this page refills them.
 */
using System;
using System.Xml.XPath;

using System.Diagnostics;
using System.Data.SqlClient;
using PortalComponent;

namespace Portal.Setup
{
	public class Account : System.Web.UI.Page
	{

		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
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
		/// Writes in document order: the XML declaration and doctype, the head, the layout table
		/// with the account fields and culture choices, the navigation buttons, and then the script
		/// block whose functions the event attributes call.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
                // The XML declaration must be the first output of an XHTML document, so nothing
                // may be written before this line.
                Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
                Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
                Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
                Response.Write("<head>\n");
                // Some texts, such as the title and meta lines, pass through CommonHelper.OEM
                // before writing, while others, including the headings, are written directly.
                Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 站点管理账户与站点语种</title>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
                Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
                Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
                Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
                // setup.js is loaded here because the inline script below calls its
                // CommonSetCookie and GetCookie.
                Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
                Response.Write("</head>\n");
                // On load the culture list is restored before the account fields, and both are
                // read from cookies this page wrote earlier.
                Response.Write("<body class=\"page\" onload=\"javascript:CultureGetCookie();AdminUserAccountGetCookie();\">\n");

                Response.Write("<table class=\"page\" cellspacing=\"0\" cellpadding=\"0\">\n");
                Response.Write("<tr><td class=\"header_4\">\n");
                Response.Write("&nbsp;\n");
                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"body\">\n");
                Response.Write("<h1>站点管理账户</h1>\n");
                Response.Write("<table class=\"field\" cellspacing=\"0\" cellpadding=\"0\">\n");
                // The username and password are saved to the AdminUserName and AdminPassword
                // cookies on every key release and on blur. The cookies therefore follow the
                // fields even if the user leaves by some other link.
                Response.Write("<tr><td class=\"field_caption\">站点管理用户名：</td><td class=\"field\"><input class=\"field\" type=\"text\" id=\"textAdminUserName\" name=\"textAdminUserName\" onkeyup=\"javascript:AdminUserAccountSetCookie();\" onblur=\"javascript:AdminUserAccountSetCookie();\" /></td></tr>\n");
                Response.Write("<tr><td class=\"field_caption\">密码：</td><td class=\"field\"><input class=\"field\" type=\"password\" id=\"textAdminPassword\" name=\"textAdminPassword\" onkeyup=\"javascript:AdminUserAccountSetCookie();\" onblur=\"javascript:AdminUserAccountSetCookie();\" /></td></tr>\n");
                Response.Write("</table>\n");
                Response.Write("<table class=\"remind\" cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"remind\">\n");
                Response.Write("<p>\n");
                Response.Write("您在这里创建的账户角色为站点管理员。用户名和密码的长度不要超过20字符。如不提供，系统将自动使用数据库连接帐户作为站点管理帐户。\n");
                Response.Write("</p>\n");
                Response.Write("</td></tr></table>\n");
                Response.Write("<p>&nbsp;</p>\n");
                Response.Write("<h1>站点语种</h1>\n");
                Response.Write("<table style=\"width:100%;height:100px;border:0px;font-size:12px;font-family:arial,宋体\" cellspacing=\"0\" cellpadding=\"7\">\n");
                Response.Write("<tr>\n");
                // Each checkbox value has the same code:label form as the text box, and all boxes
                // share the name checkCulture, which lets CultureCollect and CultureGetCookie walk
                // them. A click rebuilds the text box and then saves it.
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture1\" name=\"checkCulture\" value=\"zh-cn:简体\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />中文简体</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture2\" name=\"checkCulture\" value=\"zh-tw:繁体\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />中文繁体</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture3\" name=\"checkCulture\" value=\"en-us:English\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />English</td>\n");
                Response.Write("</tr>\n");
                Response.Write("<tr>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture4\" name=\"checkCulture\" value=\"ja-jp:日本語\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />日本語</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture5\" name=\"checkCulture\" value=\"ko-kr:한국어\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />한국어</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture6\" name=\"checkCulture\" value=\"fr-fr:Français\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Français</td>\n");
                Response.Write("</tr>\n");
                Response.Write("<tr>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture7\" name=\"checkCulture\" value=\"de-de:Deutsch\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Deutsch</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture8\" name=\"checkCulture\" value=\"es-es:Español\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Español</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture9\" name=\"checkCulture\" value=\"it-it:Italiano\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Italiano</td>\n");
                Response.Write("</tr>\n");
                Response.Write("<tr>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture10\" name=\"checkCulture\" value=\"ru-ru:Российская\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Российская</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture11\" name=\"checkCulture\" value=\"pt-pt:Portuguese\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />Portuguese</td>\n");
                Response.Write("<td><input type=\"checkbox\" id=\"checkCulture12\" name=\"checkCulture\" value=\"ar-ae:لغة عربية\" onclick=\"javascript:CultureCollect(); CultureSetCookie();\" />لغة عربية</td>\n");
                Response.Write("</tr>\n");
                Response.Write("</table>\n");

                Response.Write("<p>\n");
                // This text box holds the final culture list and is the only culture value that is
                // saved. It has no name and there is no form, so later pages can read it only from
                // the Cultures cookie.
                Response.Write("<input class=\"cultures\" id=\"textCultures\" type=\"text\" onkeyup=\"javascript:CultureSetCookie();\" onblur=\"javascript:CultureSetCookie();\" />\n");
                Response.Write("</p>\n");
                Response.Write("<p>&nbsp;</p>\n");
                Response.Write("<table class=\"remind\" cellspacing=\"0\" cellpadding=\"0\"><tr><td class=\"remind\">\n");
                Response.Write("<p>\n");
                Response.Write(CommonHelper.OEM("以上仅列出最常用的语种。RALRERIA CMS 站点支持任意语种，如果您需要的语种没有出现在上面的列表，您也可以在上面的文本框手工填写语种定义（<a href=\"http://www.ralreria.com/GetKnowledge/zh-CN/pMultiCulture_k92.aspx\">完整语种代码查询</a>），按 “语种代码:语种标签,语种代码:语种标签,...”格式填写，如：“en-us:English,zh-cn:简体,zh-tw:繁體”。 假如您在这里没有选择语种，安装程序会取用安装包中默认提供的语种，包括简体中文，繁体中文，英文。 \n"));
                Response.Write("</p>\n");
                Response.Write("</td></tr></table>\n");
                Response.Write("<p>&nbsp;</p>\n");
                Response.Write("<p>\n");
                // The image's onclick runs before the enclosing link navigates, so both cookies
                // are saved first.
                Response.Write("<a class=\"button\" href=\"database.aspx\"><img class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" onclick=\"javascript:CultureSetCookie(); AdminUserAccountSetCookie();\" /></a>\n");
                Response.Write("<a class=\"button\" href=\"start.aspx\"><img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\" onclick=\"javascript:CultureSetCookie(); AdminUserAccountSetCookie();\" /></a>\n");
                Response.Write("</p>\n");

                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"footer\">\n");
                Response.Write(CommonHelper.OEM("锐商软件 Copyright 2005-2014 保留所有权利\n"));
                Response.Write("</td></tr>\n");
                Response.Write("</table>\n");

                Response.Write("<script type=\"text/javascript\">\n");
                Response.Write("<!-- <![CDATA[\n");
                // Rebuilds the list from scratch in checkbox order, so entries typed by hand are
                // lost on the next checkbox click. Checking boxes 1 and 3 gives
                // zh-cn:简体,en-us:English plus a trailing comma, which the next step trims.
                Response.Write("function CultureCollect()\n");
                Response.Write("{\n");
                Response.Write("\tvar sCultures=\"\";\n");
                Response.Write("\tvar aCheckCultures=document.getElementsByName(\"checkCulture\");\n");
                Response.Write("\t\n");
                Response.Write("\tfor (var i=0; i<aCheckCultures.length; i++)\n");
                Response.Write("\t{\n");
                Response.Write("\t\tif (aCheckCultures[i].checked==true)\n");
                Response.Write("\t\t{\n");
                Response.Write("\t\t\tsCultures += aCheckCultures[i].value + \",\";\n");
                Response.Write("\t\t}\n");
                Response.Write("\t}\n");
                Response.Write("\t\n");
                // When nothing is checked the string is empty: lastIndexOf returns -1 and length-1
                // is also -1. Only the length test keeps that empty case out of the trim.
                Response.Write("\tif (sCultures.lastIndexOf(\",\")==sCultures.length-1 && sCultures.length>=2)\n");
                Response.Write("\t{\n");
                Response.Write("\t\tsCultures=sCultures.substring(0,sCultures.length-1);\n");
                Response.Write("\t}\n");
                Response.Write("\t\n");
                Response.Write("\tdocument.getElementById(\"textCultures\").value=sCultures;\n");
                Response.Write("}\n\n");
                Response.Write("function CultureSetCookie()\n");
                Response.Write("{\n");
                Response.Write("\tCommonSetCookie(\"Cultures\",document.getElementById(\"textCultures\").value,1);\n");
                Response.Write("}\n\n");
                Response.Write("function CultureGetCookie()\n");
                Response.Write("{\n");
                // The text box is refilled first, and the checkboxes are then derived from its
                // contents.
                Response.Write("\tdocument.getElementById(\"textCultures\").value=GetCookie(\"Cultures\");\n");
                Response.Write("\t\n");
                Response.Write("\tvar aCheckCultures=document.getElementsByName(\"checkCulture\");\n");
                // Each piece must equal a checkbox value exactly. A piece with a leading space, or
                // a culture that is not listed, checks no box but stays in the text box. An empty
                // text box splits into a single empty piece, which matches nothing.
                Response.Write("\tvar aCultures=document.getElementById(\"textCultures\").value.split(\",\");\n");
                Response.Write("\tvar sCulture=\"\";\t\n");
                Response.Write("\t\n");
                Response.Write("\tif (aCultures!=null)\n");
                Response.Write("\t{\n");
                Response.Write("\t\tfor (var i=0; i<=aCultures.length-1; i++)\n");
                Response.Write("\t\t{\n");
                Response.Write("\t\t\tsCulture=aCultures[i];\n");
                Response.Write("\t\t\tfor (var j=0; j<=aCheckCultures.length-1; j++)\n");
                Response.Write("\t\t\t{\n");
                Response.Write("\t\t\t\tif (aCheckCultures[j].value==sCulture)\n");
                Response.Write("\t\t\t\t{\n");
                // Boxes are only ever set to checked here, never cleared.
                Response.Write("\t\t\t\t\taCheckCultures[j].checked=true;\n");
                Response.Write("\t\t\t\t}\n");
                Response.Write("\t\t\t}\n");
                Response.Write("\t\t}\n");
                Response.Write("\t}\n");
                Response.Write("}\n\n");
                Response.Write("function AdminUserAccountSetCookie()\n");
                Response.Write("{\n");
                Response.Write("\tCommonSetCookie(\"AdminUserName\",document.getElementById(\"textAdminUserName\").value,1);\n");
                Response.Write("\tCommonSetCookie(\"AdminPassword\",document.getElementById(\"textAdminPassword\").value,1);\n");
                Response.Write("}\n\n");
                Response.Write("function AdminUserAccountGetCookie()\n");
                Response.Write("{\n");
                Response.Write("\tdocument.getElementById(\"textAdminUserName\").value=GetCookie(\"AdminUserName\");\n");
                Response.Write("\tdocument.getElementById(\"textAdminPassword\").value=GetCookie(\"AdminPassword\");\n");
                Response.Write("}\n\n");
                Response.Write("// ]]> -->\n");
                Response.Write("</script>\n");

                Response.Write("</body>\n");
                Response.Write("</html>\n");
			}
			catch (Exception exc)
			{
				// An exception appends its message and stack trace after whatever markup was
				// already written, so the response can end up as a partial page followed by error
				// text.
				Response.Write(exc.Message+exc.StackTrace);
			}
		}

		#endregion


		#region Web 窗体设计器生成的代码

		/// <summary>
		/// OnInit runs before Load, so Page_Load is subscribed here. Without this subscription,
		/// UserInterFace would never run.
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
