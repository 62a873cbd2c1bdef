/*
 * Renders the setup wizard's license-agreement step as a hand-written XHTML page, and carries the
 * user's license code to later steps in a browser cookie. OnInit calls InitializeComponent, which
 * attaches Page_Load to the Load event. Page_Load sets no-cache headers and then calls
 * UserInterFace, which writes the entire markup with Response.Write instead of using server
 * controls. The page writes no form element, so the textarea value is never posted. Inline script
 * saves the textarea into the "License" cookie as the user edits or navigates, and restores it
 * from that cookie when the page loads.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent;

namespace	Portal.Setup
{
    public class	License : System.Web.UI.Page
    {
        /// <summary>
        /// Runs once per request through the Load handler attached in InitializeComponent. The
        /// headers are set before UserInterFace writes any body output.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // These four settings together stop the browser and proxies from reusing a stored
            // copy. Each visit therefore re-renders the page, and the body onload handler refills
            // the textarea from the cookie, not from the browser's page cache.
            Response.AddHeader ( "cache-control" , "private" );
            Response.AddHeader ( "pragma" , "no-cache" );
            Response.ExpiresAbsolute = System.DateTime.MinValue;
            Response.Expires = 0 ;
            UserInterFace ();
        }

        /// <summary>
        /// Builds the page from literal strings in document order, so the sequence of the writes is
        /// the structure of the markup. Some strings go through CommonHelper.OEM before being
        /// written and others are written as they are; the two kinds are not interchangeable.
        /// </summary>
        private void UserInterFace()
        {
            try
            {
                // The XML declaration has to be the first text in the document, so this write must
                // stay ahead of every other one.
                Response.Write ( "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" );
                Response.Write ( "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n" );
                Response.Write ( "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"zh-CN\">\n" );
                Response.Write ( "<head>\n" );
                Response.Write ( CommonHelper.OEM ( "<title>锐商企业CMS在线安装程序 - 许可协议</title>\n" ));
				Response.Write ( CommonHelper.OEM ( "<meta name=\"Description\" content=\"基于ASP.NET, 遵循 W3C 标准,支持多国语言的企业CMS, 独创的前端编辑系统(FrEE), 直接在最终页面上进行站点创作, 支持多语种并行创作, 支持企业授权内容保护, 适合中小企业门户网站。 - 基于 RALRERIA CMS\"/>\n" ));
				Response.Write ( CommonHelper.OEM ( "<meta name=\"keywords\" content=\"CMS,企业CMS,多国语言CMS,锐商CMS,W3C CMS,企业网站CMS,ASP.NET CMS,RALRERIA,内容管理系统\"/>\n" ));               Response.Write ( "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>\n" );
                Response.Write ( "<meta http-equiv=\"Content-Style-Type\" content=\"text/css\"/>\n" );
                Response.Write ( "<link rel=\"stylesheet\" type=\"text/css\" href=\"setup.css\"/>\n" );
                Response.Write ( "<script type=\"text/javascript\" src=\"setup.js\"></script>\n" );
                Response.Write ( "</head>\n" );
                // On load, LicenseGetCookie copies the saved cookie back into the textarea. A user
                // who goes back to this step from a later one sees the code they entered before.
                Response.Write ( "<body class=\"page\" onload=\"javascript:LicenseGetCookie();\">\n" );
                Response.Write ( "<table class=\"page\" cellspacing=\"0\" cellpadding=\"0\">\n" );
                Response.Write ( "<tr><td class=\"header_2\">\n" );
                Response.Write ( "&nbsp;\n" );
                Response.Write ( "</td></tr>\n" );
                Response.Write ( "<tr><td class=\"body\">\n" );
                Response.Write ( "<h1>许可协议</h1>\n" );
                Response.Write ( CommonHelper.OEM ( "<p>请仔细阅读锐商企业CMS(RALRERIA CMS)许可协议，安装本系统表示您接受该许可协议。</p>\n" ));


                Response.Write ( "<p>\n" );
                Response.Write ( "<div class=\"text\">\n" );
                Response.Write ( "<h2>请仔细阅读以下法律协议：</h2>\n" );
                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "本《最终用户许可协议》（以下简称【许可协议】）是一份，您 （个人或单一法人团体） 与 【RALRERIA (锐商软件)】，就【RALRERIA CMS】和/或【锐商企业CMS】之软件产品，其中包括书面资料、相关之媒体介质、以及可能包括【在线】或电子文档（以下简称为【软件产品】或【软件】）间所合法成立之协议。您一旦安装、拷贝或以其他方式使用本【软件产品】，即表示同意接受本【许可协议】条款之约束。若您不同意本【许可协议】之条款，即不得使用本【软件产品】。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "本软件产品版权属于【RALRERIA(锐商软件)】所有，并受著作权法、国际版权公约以及其它知识产权之法律及条约之保护，因此您不得复制本软件和附随之使用手册及其他书面资料，并不得利用任何方法取得、使用本软件之程序代码、文字资料、图片、影像、音乐和音效等电子文档。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "您不得对本【软件产品】进行解密(Crack)、脱壳(Unpack)、逆向工程(Reverse engineer)、反向编译 (Decompile)或反汇编 (Disassemble)，否则对上述违反国际著作法、国际版权保护法和国际知识产权保护法的任何行为可能造成之任何损失和风险均由您独自承担，与【RALRERIA (锐商软件)】没有任何关系。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "RALRERIA、jalnozo、RALRERIA CMS 是RALRERIA (锐商软件) 的商标。其他的商标和/或版权属于它们自己的拥有者。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<h2>正式版用户许可协议</h2>\n" );
                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "每份正式版【软件产品】只能安装于购买了本产品的用户所拥有的一台指定服务器上的一个站点，您可以使用任意数量的客户端以 web 方式对本产品进行访问，本产品对客户端的数量并没有限制。如何您想在多台服务器上，或在同一服务器的多个站点上安装本产品，则每台单独的服务器或每个单独的站点必需购买一份单独的拷贝。本协议对服务器的理解是任何可以安装本产品服务器端的计算机。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "您可以基于备份的目的对本【软件产品】进行拷贝。倘若您在一台共享服务器上安装本软件，并且您公司之外的其他用户用您的许可证同时或不同时地使用了这份【软件产品】，则本许可协议已被违反。届时您必须销毁本【软件产品】之所有拷贝。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "严厉禁止销售和/或分发本【软件产品】之正式版本，且您不得出租，出借或转让本【软件产品】正式版本的拷贝。否则将被视为您已违反本协议，您的许可证将被【RALRERIA (锐商软件)】彻底永久封杀，您将作为被告被【RALRERIA (锐商软件)】向当地司法机关起诉。违者必究！\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<h2>评估(试用)用户许可协议</h2>\n" );
                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "您可以无需付费而在指定的时间期限内使用本【软件产品】。你也可以让其他用户评估试用的本【软件产品】，所有评估用户必需遵守本【许可协议】。 评估试用本产品的时间限制根据您同 RALRERIA（锐商软件）之间的协商而定，一般时限为30天。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "若您未能遵守本【许可协议】之条款或条件，则【RALRERIA (锐商软件)】会在不妨碍其他权力之情况下，终止本【许可协议】。届时您必须销毁本【软件产品】之所有拷贝。\n" ));
                Response.Write ( "</p>\n" );

                Response.Write ( "<h2>复制、分发和传播评估（试用）版本</h2>\n" );
                Response.Write ( "<p>\n" );
                Response.Write ( CommonHelper.OEM ( "您可以复制、分发和传播无限制数量的本【软件产品】之评估（试用）版本，但您必须保证每一份复制、分发和传播都必须是完整和真实的，包括所有有关本【软件产品】的软件、电子文档，版权和商标宣言，亦包括本协议。您不得修改、添加和/或删除本【软件产品】中的任何一部分。并不得在分发过程中收取费用或要求捐赠。\n" ));
                Response.Write ( "</p>\n" );




                Response.Write ( "</div>\n" );
                Response.Write ( "</p>\n" );
                // The checkbox is written already checked. Nothing in this page's script reads it.
                Response.Write ( "<p><input type=\"checkbox\" id=\"checkLicense\"  checked />接受本许可协议</p>\n" );
                Response.Write ( "<p>&nbsp;</p>\n" );
                Response.Write ( "<h1>站点许可代码</h1>\n" );
                Response.Write ( "<ul>\n" );
                Response.Write ( CommonHelper.OEM ( "<li>如果您购买了锐商企业CMS站点许可，请将您的许可代码填写到这里（不要断行）</li>\n" ));
                Response.Write ( "<li>如果您是试用版用户，这里可以不填</li>\n" );
                Response.Write ( "</ul>\n" );
                // Saving on every keyup and again on blur keeps the cookie in step with the
                // textarea, because the cookie is the only way the value leaves this page.
                Response.Write ( "<textarea class=\"text\" id=\"textLicense\" name=\"textLicense\" cols=\"40\" rows=\"5\" onkeyup=\"javascript:LicenseSetCookie();\" onblur=\"javascript:LicenseSetCookie();\" >\n" );
                Response.Write ( "</textarea>\n" );
                Response.Write ( "<p>&nbsp;</p>\n" );
                Response.Write ( "<p>\n" );
                // The onclick on the image runs before the anchor navigates, so the latest
                // textarea content is in the cookie before the browser loads default.aspx or
                // database.aspx.
                Response.Write ( "<a class=\"button\" href=\"default.aspx\"><img class=\"button\" src=\"images/button_previous.gif\" alt=\"上一步\" title=\"上一步\" onclick=\"javascript:LicenseSetCookie();\" /></a>\n" );
                Response.Write ( "<a class=\"button\" href=\"database.aspx\"><img class=\"button\" src=\"images/button_next.gif\" alt=\"下一步\" title=\"下一步\" onclick=\"javascript:LicenseSetCookie();\" /></a>\n" );
                Response.Write ( "</p>\n" );
                Response.Write ( "</td></tr>\n" );
                Response.Write ( "<tr><td class=\"footer\">\n" );
                Response.Write ( CommonHelper.OEM ( "锐商软件 Copyright 2005-2014 保留所有权利\n" ));
                Response.Write ( "</td></tr>\n" );
                Response.Write ( "</table>\n" );
                // Wrapping the script in an HTML comment holding a CDATA section lets XHTML
                // parsers read the function bodies as character data. Browsers that don't run
                // scripts skip the block.
                Response.Write ( "<script type=\"text/javascript\">\n" );
                Response.Write ( "<!-- <![CDATA[\n" );
                Response.Write ( "function LicenseSetCookie()\n" );
                Response.Write ( "{\n" );
                // CommonSetCookie is not defined in this inline block. The only other script the
                // page loads is setup.js.
                Response.Write ( "\tCommonSetCookie(\"License\",document.getElementById(\"textLicense\").value,1);\n" );
                Response.Write ( "}\n" );
                Response.Write ( "\t\n" );
                Response.Write ( "function LicenseGetCookie()\n" );
                Response.Write ( "{\n" );
                // GetCookie also comes from outside this block. Whatever it returns for an absent
                // "License" cookie is assigned straight into the textarea.
                Response.Write ( "\tdocument.getElementById(\"textLicense\").value= GetCookie(\"License\");\n" );
                Response.Write ( "}\n" );
                Response.Write ( "// ]]> -->\n" );
                Response.Write ( "</script>\n" );
            	Response.Write ( "</body>\n" );
                Response.Write ( "</html>\n" );
            }
            catch(System.Exception ex6 )
            {
            	// Any output written before the exception stays in the response, so the exception
            	// text appears after a partial page rather than replacing it.
            	Response.Write ( ex6.Message + ex6.StackTrace );
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// During Init, InitializeComponent attaches Page_Load before the Load stage begins.
        /// Without that call Page_Load would never run and the response would have no body.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // base.OnInit raises the page's Init event after the Load handler is attached.
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
