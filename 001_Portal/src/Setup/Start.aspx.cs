/*
 * Builds the setup wizard's last page by writing raw XHTML and an inline script straight to the
 * response; the page has no server controls. One boolean, Helper.MigrateFlag(), is read at several
 * points and decides whether the page shows fresh-install text or migration-recovery text, and
 * which page the Previous link goes to. The emitted script runs three steps in order inside three
 * log iframes. Progress is kept in browser cookies and polled every two seconds, so each step
 * starts only after the previous step's result cookie reads "1". When the third step succeeds, a
 * lightbox with a link to the site's default.aspx is shown.
 */
using System.Data.SqlClient;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using PortalComponent;

namespace Portal.Setup
{
    /// <summary>
    /// Install start 的摘要说明。
    /// </summary>
    public class Start : System.Web.UI.Page
    {
        /// <summary>
        /// Sets the page to never be cached and then writes the whole page. This runs through the
        /// Load handler that InitializeComponent attaches.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A cached copy would show stale step images and restart the client script from a
            // stale page, because all progress state is held in cookies and read by the script.
            Response.AddHeader("cache-control", "private");
            Response.AddHeader("pragma", "no-cache");
            // Setting ExpiresAbsolute to the minimum date and Expires to 0 makes the response
            // count as already expired, so the browser fetches the page again on each visit.
            Response.ExpiresAbsolute = DateTime.MinValue;
            Response.Expires = 0;
            // All markup comes from this call. Nothing else writes to the response, apart from
            // what ASP.NET adds itself.
            UserInterFace();
        }

        /// <summary>
        /// Writes the page one string at a time, in document order, so the order of these calls is
        /// the order of the HTML. If any write throws, the catch below appends the exception text
        /// after whatever markup was already sent.
        /// </summary>
        private void UserInterFace()
        {
            try
            {
                // The XML declaration has to come first in the output, so nothing may be written
                // to the response before this line.
                Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
				Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
				Response.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n");
                Response.Write("<head>\n");
                // MigrateFlag is called again at each branch rather than stored once. Each call
                // picks the same variant only as long as it returns the same value for the whole
                // request.
                if (!Helper.MigrateFlag())
                    Response.Write(CommonHelper.OEM("<title>锐商企业CMS在线安装程序 - 开始</title>\n"));
                else
                    Response.Write(CommonHelper.OEM("<title>锐商企业CMS站点迁移恢复程序 - 开始</title>\n"));

                // The description and keyword texts carry the product name, so they go through
                // CommonHelper.OEM before output, like the title and footer. The fixed technical
                // meta tags below do not.
                Response.Write(CommonHelper.OEM("<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n"));
                Response.Write(CommonHelper.OEM("<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n"));
                Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n");
                Response.Write("<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n");
                Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n");
				Response.Write("<script type=\"text/javascript\" src=\"setup.js\"></script>\n");
				Response.Write("</head>\n");
                Response.Write("<body class=\"page\" >\n");
                // This overlay starts hidden. Start() later sizes it, places it and shows it over
                // the button area, and each step's failure branch hides it again.
                Response.Write("<div id=\"divOverlay\" style=\"display:none;z-index:5000;position:absolute;background-color:#e0e0e0;-moz-opacity:0.05;opacity:.05;filter:alpha(opacity=5);\"></div>\n");
                Response.Write("<table class=\"page\" cellspacing=\"0\" cellpadding=\"0\">\n");
                // Only the CSS class of the header cell changes between install and migration, so
                // the two modes can have different header artwork.
                if (!Helper.MigrateFlag())
                    Response.Write("<tr><td class=\"header_5\">\n");
                else
                    Response.Write("<tr><td class=\"migrate_header_3\">\n");
                Response.Write("&nbsp;\n");
                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"body\">\n");
                // Both branches write the same element ids (imgStepNDisabled/Enabled, imgWaitN).
                // The script below depends on those ids and works in either mode; only the visible
                // text differs.
                if (!Helper.MigrateFlag())
                {
                    Response.Write("<h1>开始安装</h1>\n");
                    Response.Write("<p>\n");
                    Response.Write("安装程序已经收集到足够数据用来安装您的站点,在正式开始之前，请确认您已经做好以下准备：\n");
                    Response.Write("<ul>\n");
                    Response.Write("<li>您的数据库已经创建</li>\n");
                    Response.Write("<li>您的数据库账户已经创建且连接测试通过</li>\n");
                    Response.Write("<li>您已经提供站点管理账户</li>\n");
                    Response.Write("<li>您网站目录下的 Writable 文件夹及其下属文件与子文件夹已经开启了写权限</li>\n");
                    Response.Write("<li>您已经临时打开了网站目录下 web.config 文件的写权限。</li>\n");
                    Response.Write("</ul>\n");
                    Response.Write("安装将包含以下几个步骤:\n");
                    Response.Write("</p>\n");
                    Response.Write("<table cellspacing=\"0\" cellpadding=\"0\" style=\"margin-top:20px;margin-bottom:1px;\">\n");
                    Response.Write("<tr>\n");
                    // Each step column holds a disabled and an enabled image with the same
                    // position. The script highlights the running step by swapping their display
                    // values, and only one of each pair is visible at a time.
                    Response.Write("<td style=\"padding-right:110px;\"><img id=\"imgStep1Disabled\" src=\"images/start_step_1_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep1Enabled\" src=\"images/start_step_1_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:110px;\"><img id=\"imgStep2Disabled\" src=\"images/start_step_2_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep2Enabled\" src=\"images/start_step_2_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:0px;\"><img id=\"imgStep3Disabled\" src=\"images/start_step_3_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep3Enabled\" src=\"images/start_step_3_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("<tr>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;font-size:12px;text-align:center;\">保存系统配置文件</td>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;font-size:12px;text-align:center;\">数据库安装</td>\n");
                    Response.Write("<td style=\"padding-right:0px;padding-top:10px;font-size:12px;text-align:center;\">系统初始化</td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("<tr>\n");
                    // The wait images begin as the transparent gif. The script changes their src
                    // to wait, wait_success or wait_error as each step's cookies change.
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;text-align:center;\"><img id=\"imgWait1\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;text-align:center;\"><img id=\"imgWait2\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:0px;padding-top:10px;text-align:center;\"><img id=\"imgWait3\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("</table>\n");
                }
                else
                {
                    // Migration mode labels its three steps as updating the configuration,
                    // restoring database objects and restoring data. The ids are the same as in
                    // install mode, so the same script drives it.
                    Response.Write("<h1>开始恢复</h1>\n");
                    Response.Write("<p>\n");
                    Response.Write("站点迁移恢复程序已经收集到足够数据用来恢复您的站点,在正式开始之前，请确认您已经做好以下准备：\n");
                    Response.Write("<ul>\n");
                    Response.Write("<li>您新服务器上的数据库已经创建</li>\n");
                    Response.Write("<li>您的数据库账户已经创建且连接测试通过</li>\n");
                    Response.Write("<li>您网站目录下的 Writable 文件夹及其下属文件与子文件夹已经开启了写权限</li>\n");
                    Response.Write("<li>您已经临时打开了网站目录下 web.config 文件的写权限。</li>\n");
                    Response.Write("</ul>\n");
                    Response.Write("迁移恢复将包含以下几个步骤:\n");
                    Response.Write("</p>\n");
                    Response.Write("<table cellspacing=\"0\" cellpadding=\"0\" style=\"margin-top:20px;margin-bottom:1px;\">\n");
                    Response.Write("<tr>\n");
                    Response.Write("<td style=\"padding-right:110px;\"><img id=\"imgStep1Disabled\" src=\"images/start_step_1_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep1Enabled\" src=\"images/start_step_1_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:110px;\"><img id=\"imgStep2Disabled\" src=\"images/start_step_2_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep2Enabled\" src=\"images/start_step_2_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:0px;\"><img id=\"imgStep3Disabled\" src=\"images/start_step_3_disabled.jpg\" style=\"display:inline;\" /><img id=\"imgStep3Enabled\" src=\"images/start_step_3_enabled.jpg\" style=\"display:none;\" /></td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("<tr>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;font-size:12px;text-align:center;\">更新系统配置文件</td>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;font-size:12px;text-align:center;\">数据库对象恢复</td>\n");
                    Response.Write("<td style=\"padding-right:0px;padding-top:10px;font-size:12px;text-align:center;\">数据库数据恢复</td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("<tr>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;text-align:center;\"><img id=\"imgWait1\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:110px;padding-top:10px;text-align:center;\"><img id=\"imgWait2\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("<td style=\"padding-right:0px;padding-top:10px;text-align:center;\"><img id=\"imgWait3\" src=\"images/wait_transparent.gif\" style=\"display:inline;\" /></td>\n");
                    Response.Write("</tr>\n");
                    Response.Write("</table>\n");
                }
                // One log iframe per step. StartStepN() sets iframe N's src to StartStepN.aspx,
                // and that is the only place each step's page is requested.
                Response.Write("<img src=\"images/log.gif\" style=\"margin-top:30px;margin-bottom:2px;display:block;\" />");
                Response.Write("<table class=\"log\" cellspacing=\"0\" cellpadding=\"0\"  /><tr><td class=\"log\">");
                Response.Write("<iframe class=\"log\" id=\"iframeStartStep1Log\" frameborder=\"0\" scrolling=\"no\" >\n");
                Response.Write("</iframe>\n");
                Response.Write("<iframe class=\"log\" id=\"iframeStartStep2Log\" frameborder=\"0\" scrolling=\"no\" >\n");
                Response.Write("</iframe>\n");
                Response.Write("<iframe class=\"log\" id=\"iframeStartStep3Log\" frameborder=\"0\" scrolling=\"no\" >\n");
                Response.Write("</iframe>\n");
                Response.Write("</td></tr></table>");
                // The Previous link leads back to account.aspx for an install and to database.aspx
                // for a migration. Both images call the same Start() function.
                if (!Helper.MigrateFlag())
                {
                    Response.Write("<p>\n");
                    Response.Write("<a class=\"button\" href=\"account.aspx\"><img id=\"imgPrevious\" class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" /></a>\n");
                    // The Start button image has no id, unlike imgPrevious. The overlay is
                    // positioned from imgPrevious alone and stretched 800px wide, which covers
                    // this image as well.
                    Response.Write("<img class=\"button\" src=\"images/start.gif\" alt=\"开始安装\" title=\"开始安装\" style=\"position:relative;top:8px;cursor:pointer;\" onclick=\"javascript:Start();\" />\n");
                    Response.Write("</p>\n");
                }
                else
                {
                    Response.Write("<p>\n");
                    Response.Write("<a class=\"button\" href=\"database.aspx\"><img id=\"imgPrevious\" class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" /></a>\n");
                    Response.Write("<img class=\"button\" src=\"images/start.gif\" alt=\"开始恢复\" title=\"开始恢复\" style=\"position:relative;top:8px;cursor:pointer;\" onclick=\"javascript:Start();\" />\n");
                    Response.Write("</p>\n");
                }
                Response.Write("</td></tr>\n");
                Response.Write("<tr><td class=\"footer\">\n");
                // The footer text goes through CommonHelper.OEM, the same as the other strings
                // that carry the product name.
                Response.Write(CommonHelper.OEM("锐商软件 Copyright 2005-2014 保留所有权利\n"));
                Response.Write("</td></tr>\n");
                Response.Write("</table>\n");
				// The script is wrapped in an HTML comment and a CDATA section so that the strict
				// XHTML page can hold the < and & characters of inline JavaScript. GetCookie,
				// CommonSetCookie, FindAbsolutePositionX/Y and LightboxOn are used here but are
				// not defined in this block.
				Response.Write("<script type=\"text/javascript\">\n");
				Response.Write("<!-- <![CDATA[\n");
				// Starts step 1 once and then reports its result. It is first called directly from
				// Start() and then every 2 seconds, so the Step1Started cookie is what keeps a
				// second call from loading the iframe again.
				Response.Write("function StartStep1()\n");
				Response.Write("{\n");
				// Start() has just reset this cookie to the string "null", so the first call
				// passes this check. The next line then sets it to "1", and later ticks skip this
				// block.
				Response.Write("if (GetCookie(\"Step1Started\")!=\"1\") \n");
				Response.Write("{\n");
				// The cookie is set before the iframe src is assigned, so a timer tick that
				// arrives while StartStep1.aspx is loading cannot start the step twice.
				Response.Write("	CommonSetCookie(\"Step1Started\",\"1\",1);\n");
				Response.Write("	document.getElementById(\"iframeStartStep1Log\").src=\"StartStep1.aspx\"; \n");
				Response.Write("	document.getElementById(\"imgStep1Disabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep1Enabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep2Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep2Enabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep3Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep3Enabled\").style.display=\"none\";\n");
				// Only step 1's indicator becomes the animated wait image. Steps 2 and 3 are reset
				// to transparent in case earlier runs left other icons on them.
				Response.Write("	document.getElementById(\"imgWait1\").src=\"images/wait.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait2\").src=\"images/wait_transparent.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait3\").src=\"images/wait_transparent.gif\";\n");
				Response.Write("}\n");
				// This status part runs on every tick, even after the step has finished. A result
				// cookie of "1" or "0" fixes the icon, and any other value, such as the "null" set
				// by Start(), leaves the wait animation in place. Nothing in this script writes
				// "1" or "0", so these branches take effect only when something else sets the
				// cookie.
				Response.Write("if (GetCookie(\"Step1Started\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("if (GetCookie(\"StartStep1Result\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait1\").src=\"images/wait_success.gif\";\n");
				Response.Write("}\n");
				Response.Write("if (GetCookie(\"StartStep1Result\")==\"0\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait1\").src=\"images/wait_error.gif\";\n");
				// Hiding the overlay on failure makes Previous and Start clickable again, so the
				// user can go back or run Start() again. Running Start() again resets all six
				// cookies.
				Response.Write("	document.getElementById(\"divOverlay\").style.display=\"none\"; \n");
				Response.Write("}\n");
				Response.Write("}\n");
				Response.Write("}\n");
				// Follows the same pattern as StartStep1. Its start condition also needs
				// StartStep1Result to be "1", which is what chains the steps together.
				Response.Write("function StartStep2()\n");
				Response.Write("{\n");
				// Example: Start() at t=0 begins step 1. If StartStep1Result becomes "1" at t=3s,
				// then the tick at t=4s passes this check, sets Step2Started and loads
				// StartStep2.aspx. If step 1 ends with "0", this check never passes and step 2
				// never runs.
				Response.Write("if (GetCookie(\"Step2Started\")!=\"1\" && GetCookie(\"StartStep1Result\")==\"1\" ) \n");
				Response.Write("{\n");
				Response.Write("	CommonSetCookie(\"Step2Started\",\"1\",1);\n");
				Response.Write("	document.getElementById(\"iframeStartStep2Log\").src=\"StartStep2.aspx\"; \n");
				Response.Write("	document.getElementById(\"imgStep1Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep1Enabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep2Disabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep2Enabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep3Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep3Enabled\").style.display=\"none\";\n");
				// Step 1's icon is forced to the success image here, because step 2 can only start
				// after StartStep1Result is "1".
				Response.Write("	document.getElementById(\"imgWait1\").src=\"images/wait_success.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait2\").src=\"images/wait.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait3\").src=\"images/wait_transparent.gif\";\n");
				Response.Write("}\n");

				// While step 2 runs, StartStep1 keeps polling on its own timer, but its result
				// branch only sets the same success icon again.
				Response.Write("if (GetCookie(\"Step2Started\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("if (GetCookie(\"StartStep2Result\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait2\").src=\"images/wait_success.gif\";\n");
				Response.Write("}\n");
				Response.Write("if (GetCookie(\"StartStep2Result\")==\"0\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait2\").src=\"images/wait_error.gif\";\n");
				Response.Write("	document.getElementById(\"divOverlay\").style.display=\"none\"; \n");
				Response.Write("}\n");
				Response.Write("}\n");
				Response.Write("}\n");
				// The last step in the chain. It starts only after StartStep2Result is "1", and it
				// is the only step whose success leads to the completion lightbox.
				Response.Write("function StartStep3()\n");
				Response.Write("{\n");
				// Step 3 needs only step 2's result, and step 2 could only start after step 1
				// succeeded, so all three must succeed in order.
				Response.Write("if (GetCookie(\"Step3Started\")!=\"1\" && GetCookie(\"StartStep2Result\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("	CommonSetCookie(\"Step3Started\",\"1\",1);\n");
				Response.Write("	document.getElementById(\"iframeStartStep3Log\").src=\"StartStep3.aspx\"; \n");
				Response.Write("	document.getElementById(\"imgStep1Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep1Enabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep2Disabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgStep2Enabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep3Disabled\").style.display=\"none\";\n");
				Response.Write("	document.getElementById(\"imgStep3Enabled\").style.display=\"inline\";\n");
				Response.Write("	document.getElementById(\"imgWait1\").src=\"images/wait_success.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait2\").src=\"images/wait_success.gif\";\n");
				Response.Write("	document.getElementById(\"imgWait3\").src=\"images/wait.gif\";\n");
				Response.Write("}\n");
				// This block runs again on every 2-second tick for as long as the cookies stay
				// unchanged.
				Response.Write("if (GetCookie(\"Step3Started\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("if (GetCookie(\"StartStep3Result\")==\"1\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait3\").src=\"images/wait_success.gif\";\n");
				// The 3-second delay leaves the success icon visible before the lightbox opens.
				// The interval keeps calling StartStep3, so while StartStep3Result stays "1" this
				// timeout is scheduled again on each tick.
				Response.Write("	setTimeout(\"LightboxOn()\",3000); \n");
				Response.Write("}\n");
				Response.Write("if (GetCookie(\"StartStep3Result\")==\"0\") \n");
				Response.Write("{\n");
				Response.Write("	document.getElementById(\"imgWait3\").src=\"images/wait_error.gif\";\n");
				Response.Write("	document.getElementById(\"divOverlay\").style.display=\"none\"; \n");
				Response.Write("}\n");
				Response.Write("}\n");
				Response.Write("}\n");
				// The entry point behind the Start button. It resets all progress cookies, blocks
				// the buttons with the overlay, runs step 1 right away and then starts three
				// 2-second pollers.
				Response.Write("function Start()\n");
				Response.Write("{\n");
				// Each cookie is set to the literal string "null", not cleared. That value fails
				// every == "1" and == "0" check, so leftover state from an earlier run starts
				// nothing and shows no result.
				Response.Write("	CommonSetCookie(\"StartStep1Result\",\"null\",1);\n");
				Response.Write("	CommonSetCookie(\"StartStep2Result\",\"null\",1);\n");
				Response.Write("	CommonSetCookie(\"StartStep3Result\",\"null\",1);\n");
				Response.Write("	CommonSetCookie(\"Step1Started\",\"null\",1);\n");
				Response.Write("	CommonSetCookie(\"Step2Started\",\"null\",1);\n");
				Response.Write("	CommonSetCookie(\"Step3Started\",\"null\",1);\n");
				// The overlay is placed at imgPrevious's absolute X and 30px above its Y, then
				// given an 800x100 size. This covers the button row, so Previous and Start can't
				// be clicked while steps run.
				Response.Write("	document.getElementById(\"divOverlay\").style.left=FindAbsolutePositionX(document.getElementById(\"imgPrevious\"))+\"px\"; \n");
				Response.Write("	document.getElementById(\"divOverlay\").style.top=FindAbsolutePositionY(document.getElementById(\"imgPrevious\"))-30+\"px\"; \n");
				Response.Write("	document.getElementById(\"divOverlay\").style.width=\"800px\"; \n");
				Response.Write("	document.getElementById(\"divOverlay\").style.height=\"100px\"; \n");
				Response.Write("	document.getElementById(\"divOverlay\").style.display=\"block\"; \n");
				// The direct call starts step 1 at once instead of waiting 2 seconds for the first
				// interval tick.
				Response.Write("	StartStep1();\n");
				// None of the interval handles is kept, so these pollers run until the page is
				// left. Each later call is cheap, because the started cookies stop a step from
				// being launched again.
				Response.Write("	window.setInterval(\"StartStep1()\",2000);\n");
				Response.Write("	window.setInterval(\"StartStep2()\",2000);\n");
				Response.Write("	window.setInterval(\"StartStep3()\",2000);\n");
				Response.Write("}\n");
				Response.Write("// ]]> -->\n");
				Response.Write("</script>\n");
                // Request.ApplicationPath passes through ReplaceNullString and then PathTrim with
                // "/" before "/default.aspx" is appended. The lightbox's Enter button therefore
                // links to default.aspx under the application path.
                String LinkingUrl = String.Format("{0}/default.aspx", CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath), "/"));
                // This overlay and the lightbox table are written after the script, and the only
                // thing that brings them up is LightboxOn, called after step 3 succeeds.
                Response.Write("<div id=\"lightboxOverlay\">&nbsp;</div>\n");
                // The two lightbox variants differ only in their text. Both embed LinkingUrl
                // through String.Format's {0} and pass through CommonHelper.OEM.
                if (!Helper.MigrateFlag())
                    Response.Write(CommonHelper.OEM(String.Format("<table id=\"lightbox\"><tr><td class=\"lightbox\"><div style=\"font-size:18px;\">恭喜您</div><div style='margin-top:30px;'>您已经成功安装锐商企业CMS ！</div><div>接下来，您可以访问您的站点，并以安装期间设置的管理账户管理您的站点了。</div><div class='tips'>为了安全,安装结束后您应当重命名网站目录下的 Setup 目录，假如您后期会迁移您的站点到新服务器，届时，请将该文件夹重命名回 Setup。</div><div style='margin-top:1px;'><a href='{0}' class='Button'><img src='images/enter_button.gif' alt='进入站点' title='开始访问您的站点' style='margin-top:15px;border:0px;' /></a></div></td></tr></table>\n", LinkingUrl)));
                else
                    Response.Write(CommonHelper.OEM(String.Format("<table id=\"lightbox\"><tr><td class=\"lightbox\"><div style=\"font-size:18px;\">恭喜您</div><div style='margin-top:30px;'>您已经成功恢复您迁移的旧站点 ！</div><div>接下来，您可以访问您恢复的站点，并以您的旧管理账户管理您的站点了。</div><div class='tips'>为了安全,恢复结束后您应当重命名网站目录下的 Setup 目录，假如您后期还会迁移您的站点到新服务器，届时，请将该文件夹重命名回 Setup。</div><div style='margin-top:1px;'><a href='{0}' class='Button'><img src='images/enter_button.gif' alt='进入站点' title='开始访问您的站点' style='margin-top:15px;border:0px;' /></a></div></td></tr></table>\n", LinkingUrl)));
                // The closing tags are written only if every earlier write succeeded. If an
                // exception occurs, the page ends with the catch output instead.
                Response.Write("</body>\n");
                Response.Write("</html>\n");
            }
            catch (Exception ex)
            {
                // The message and stack trace are appended to whatever markup was already sent. An
                // exception partway through leaves a half-written page followed by this text.
                Response.Write(ex.Message + ex.StackTrace);
            }
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Adds the Load handler before base.OnInit runs, so Page_Load is in place before the Load
        /// stage of the page's life cycle.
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
}
