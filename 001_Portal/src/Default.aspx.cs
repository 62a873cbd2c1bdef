/*
 * Writes the portal's default knowledge page straight to the response as header, content and
 * footer, in that order. Page_Load first gets template names from a KnowledgeGet so the header can
 * list them. It then registers scripts, writes the header, reads the current page number, renders
 * the content and writes the footer. Content with a highlighter-style pre block gets the
 * SyntaxHighlighter stylesheet and scripts around it. A rendering failure shows up as a confirm
 * lightbox in the footer instead of the content.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.HtmlControls;
using PortalComponent;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal
{
	public class Default : TemplateBase
	{
		
		/// <summary>
		/// Starts at 1, and the first KnowledgeGet in Page_Load uses this default because the value
		/// from CurrentBase is read only after the header is written.
		/// </summary>
		int mCurrentPage = 1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			KnowledgeGet kg = new KnowledgeGet
				(
					UserName
					,""
					,""
					,0
					,0
					,0
					,mCurrentPage
				);
			
			kg.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath; // 自定义模板
			PageOpen.KnowledgeTemplates = kg.GetKnowledgeTemplates(); // 开放模板文件名
			
			PageFrameInitialization();
			PageFrameOpen();
			// Must stay before KnowledgeRender, which passes this page number to its KnowledgeGet.
			mCurrentPage = CurrentBase.CurrentPage;
			KnowledgeRender();
			PageFrameClose();
		}
		
		private void KnowledgeRender()
		{
			try
			{
			KnowledgeGet kg = new KnowledgeGet
				(
					UserName
					,BaseUrl
					,ThisContextPage
					,WholeUrl
					,ClientImagesLogicalPath
					,ResourceLogicalPath
					,Menu
					,mCurrentPage
					,CurrentBase.PrintFriendly
				);
			
			kg.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath; // 自定义模板
			
			System.Text.StringBuilder html = new System.Text.StringBuilder("");
			
			string content = kg.Render();
			
			// Matches an opening tag such as <pre class="brush:csharp;" case-insensitively, and
			// only then are the highlighter files loaded.
			Regex reg_pre = new Regex(@"<pre\s+class\s*=\s*['""]\s*brush\s*:[^;]+;",RegexOptions.IgnoreCase);//代码高亮显示 pre开头的String
			if(reg_pre.IsMatch(content))
			{
				html.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"/ueditor/third-party/SyntaxHighlighter/shCoreDefault.css\"/>  \n");
				html.Append("<script type=\"text/javascript\" charset=\"utf-8\" src=\"/ueditor/third-party/SyntaxHighlighter/shCore.js\"></script> \n\n");
				html.Append(content);
				html.Append("<script type=\"text/javascript\">SyntaxHighlighter.all();</script> \n\n");//代码高亮显示
			}
			else
			{
				html.Append(content);
			}
			
			Response.Write(html.ToString());
			}
			catch(System.Exception ex)
			{
				ErrorReport er = new ErrorReport
				(
					BaseUrl,
					ClientImagesLogicalPath,
					"页面输出",
					ex.Message
				);
					
				// The footer is written after this method returns, so the lightbox set here
				// appears in that output.
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Confirm;
			}
			
			
			
		}
		
		private void PageFrameInitialization()
		{
			
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl,"InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl,"ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl,"Lightbox.js"));
			
			// jQuery.js is added only when the active menu entry asks for it.
			if(Menu.ActivePageMenu.jQuery)
			{
				PageOpen.JavaScripts.Add(new JavaScript(BaseUrl,"jQuery.js"));
			}
			
		}
		
		private void PageFrameOpen()
		{
			PageOpen.FastTag = true;
			Response.Write(PageOpen.Render());
		}
		
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}
		
		
		#region Web 窗体设计器生成的代码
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
			NeedLogin = false;//不需要身份验证
			NeedAdmin = false;//不需要身份验证
			NeedAdminEditor = false;//不需要身份验证
		}
		#endregion
	}
}
