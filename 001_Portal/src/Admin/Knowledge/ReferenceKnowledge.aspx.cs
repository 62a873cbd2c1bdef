/*
 * Serves a knowledge-reference page in two modes chosen by the page mode. The interface mode
 * writes a form with the reference list and a generate button, and the form posts back to this
 * page in generate mode. Generate mode reads the reference code from the reference component and
 * redirects to interface mode with that code in the query string. Content is always written
 * between the page's opening and closing frames. Any error is shown through the closing frame's
 * lightbox, which each mode handler sets before the closing frame renders.
 */
using System;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal.Admin.Knowledge
{
	public class ReferenceKnowledge : Template 
	{
		/// <summary>
		/// Trimmed ReferenceCode query value, or empty when absent; interface mode hands it to the
		/// reference component.
		/// </summary>
		private string mReferenceCode = "";

		/// <summary>
		/// Scripts must be registered before PageFrameOpen renders them, and the mode handlers must
		/// set the lightbox before PageFrameClose renders it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			mReferenceCode = GetQueryString("ReferenceCode").Trim();

			PageFrameInitialization();
			PageFrameOpen();

			switch(Current.PageMode)
			{
				case(PageModeEnum.BusinessLogicGenerate):
				{
					BusinessLogicGenerate();
					break;
				}
				// A missing or unknown mode falls through to the interface.
				default:
				case(PageModeEnum.UserInterFace):
				{
					UserInterFace();
					break;
				}
			}
			PageFrameClose();
		}

		private void BusinessLogicGenerate()
		{
			try
			{
				PageClose.LightboxType	= LightboxTypeEnum.Message;
				PageClose.LightboxOn	= false;

				PortalComponent.UI.Admin.Knowledge.KnowledgeReferenceUI KnowledgeReference	= new PortalComponent.UI.Admin.Knowledge.KnowledgeReferenceUI();

				PortalHashTable pht									= KnowledgeReference.BuildStoredProcedureParameterValues();
				string code											= KnowledgeReference.ReferenceCode;
				
				string uiBookmark									= "#UiBookmark";
				// The result is the interface-mode URL, then "&ReferenceCode=" with the
				// URL-encoded code, then "#UiBookmark"; for code "a b" the tail is
				// "&ReferenceCode=a+b#UiBookmark", with the fragment kept after the query.
				string rurl											= string.Format("{0}&ReferenceCode={1}{2}",CommonHelper.AttachPageMode2Url(ThisContextPage,PortalComponent.PageModeEnum.UserInterFace),Server.UrlEncode(code),uiBookmark);

				// 依据打印版本
				rurl												= CommonHelper.AttachPrintFriendly2Url(rurl,CurrentBase.PrintFriendly);

				// Redirect ends the request by throwing ThreadAbortException, which the next catch
				// swallows so it is not reported as an error.
				Response.Redirect(rurl);
			}
			catch (ThreadAbortException)
			{
				// thread abort raised by Response.Redirect 
				// do nothing 
			}
			catch(Exception e)
			{
				// Show error, and go back link
				PortalComponent.UI.ErrorReport er = new PortalComponent.UI.ErrorReport(BaseUrl,ClientImagesLogicalPath,CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_BusinessLogicGenerate_ErrorTitle","生成内容引用代码"),e.Message,CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_BusinessLogicGenerate_ErrorAction","返回"),"javascript:history.go(-1);");
				// Rendered later by PageFrameClose; the action link steps back in browser history.
				PageClose.LightboxMessage		= er.Render();
				PageClose.LightboxOn			= true;
				PageClose.LightboxType			= LightboxTypeEnum.Error;
			}
		}

		private void UserInterFace()
		{
			try
			{
				// Starts with the lightbox hidden so only a caught error turns it on.
				PageClose.LightboxType			= LightboxTypeEnum.Message;
				PageClose.LightboxOn			= false;

				StringBuilder builder			= new StringBuilder("");

				PortalComponent.UI.Admin.Knowledge.KnowledgeReferenceUI KnowledgeReference	= new PortalComponent.UI.Admin.Knowledge.KnowledgeReferenceUI(UserName,BaseUrl,ThisContextPage,ClientImagesLogicalPath);
				KnowledgeReference.Menu									= Menu;
				KnowledgeReference.ReferenceCode						= mReferenceCode;

				// User Interface
				PortalComponent.UI.SubmitButton buttonGenerate			= new PortalComponent.UI.SubmitButton(BaseUrl,new string[1,2]{{"submitGenerate",CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_UserInterFace_ButtonGenerateCaption","生成引用代码")}},"width='100%' border='0' cellspacing='0' cellpadding='0'","250px");

				// Rebuild url
				string rurl												= string.Format("{0}",CommonHelper.AttachPageMode2Url(ThisContextPage,PortalComponent.PageModeEnum.BusinessLogicGenerate));
				// 依据打印版本
				rurl													= CommonHelper.AttachPrintFriendly2Url(rurl,CurrentBase.PrintFriendly);

				// The form posts only when RadioValidate on the radioKnowledgeItem group lets it.
				string onsubmitRule										= "javascript:return RadioValidate(\"radioKnowledgeItem\");";
				// The action URL is HTML-escaped because it sits in a single-quoted attribute; the
				// script uses double quotes for the same reason.
				builder.AppendFormat("<form name='formGenerate' id='formGenerate' method='post' action='{0}' onsubmit='{1}'>\n",CommonHelper.HtmlEscape(rurl),onsubmitRule);

				// The list and button render inside the form, so the selection and submitGenerate
				// are posted together.
				builder.Append(KnowledgeReference.Render());
				builder.Append(buttonGenerate.Render());
				
				builder.Append("</form>\n\n");

				Response.Write(builder.ToString());
			}
			catch (Exception e)
			{
				// Unlike the generate error, this report has no back link.
				PortalComponent.UI.ErrorReport er = new PortalComponent.UI.ErrorReport(BaseUrl,ClientImagesLogicalPath,CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_UserInterFace_ErrorTitle","内容引用"),e.Message);
				PageClose.LightboxMessage		= er.Render();
				PageClose.LightboxOn			= true;
				PageClose.LightboxType			= LightboxTypeEnum.Error;
			}
		}

		private void PageFrameInitialization()
		{
			// Register page specific javascripts
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl,"InputValidate.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl,"CheckBoxAutoCheck.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl,"ToggleLessMore.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl,"TreeNodeMouseEvent.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl,"Lightbox.js") );
		}
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load and sets the access flags: login and editor
		/// rights required, admin not.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin		= true;
			NeedAdmin		= false;
			NeedAdminEditor	= true;
		}
		#endregion
	}
}
