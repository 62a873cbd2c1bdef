/*
 * Serves a TinyMCE popup for picking a reference code. Page_Load registers scripts, writes the
 * page opening, reads ActiveTab, ReferenceCode and ReferenceCategory, and then branches. In
 * Generate mode, BusinessLogicGenerate gets a code from one of three reference UI classes and
 * writes a script that puts the code into the editor's input and closes the popup. In every other
 * mode, UserInterFace writes a three-tab strip and the picker for the chosen tab. Both paths
 * report failures through PageClose, so PageFrameClose has to run last.
 */
using System;
using PortalComponent;
using Portal;
using PortalComponent.BL.Admin;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.UI.Admin.Community;

namespace Portal.Admin
{
	public class PickupReference : Template
	{
		private int mActiveTab = 0;
		private string mReferenceCode = "";
		/// <summary>
		/// This value is replaced in Page_Load by the ReferenceCategory query value.
		/// </summary>
		private string mReferenceCategory = ReferenceCategoryEnum.Knowledge.ToString();

		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();

			PageFrameOpen();

			// ActiveTab defaults to "0", and UserInterFace can still override it from the
			// ReferenceCode prefix.
			mActiveTab = CommonHelper.ReplaceNullInt(GetQueryString("ActiveTab", "0"));
			mReferenceCode = GetQueryString("ReferenceCode");
			mReferenceCategory = GetQueryString("ReferenceCategory");

			// Only Generate writes the callback script. Every other mode shows the picker,
			// including Read when PageMode is absent.
			switch(this.Current.PageMode)
			{
				case PageModeEnum.Generate:

					BusinessLogicGenerate();
					break;

				default:

					UserInterFace();

					break;
			}

			PageFrameClose();
		}

		private void BusinessLogicGenerate()
		{
			try
			{
				string lReferenceCode = "";

				// The comparisons are case-sensitive against the enum names. A value such as
				// "knowledge", or an empty category, falls through to the final else, which
				// repeats the Knowledge branch.
				if (mReferenceCategory == ReferenceCategoryEnum.Knowledge.ToString())
				{
					KnowledgeReferenceUI lKnowledgeReferenceUI = new KnowledgeReferenceUI();
					PortalHashTable lPortalHashTable = lKnowledgeReferenceUI.BuildStoredProcedureParameterValues();
					lReferenceCode = lKnowledgeReferenceUI.ReferenceCode;
				}
				else if (mReferenceCategory == ReferenceCategoryEnum.Resource.ToString())
				{
					ResourceReferenceUI lResourceReferenceUI = new ResourceReferenceUI();
					// Only the Resource branch needs the resource path, and it is set before
					// BuildStoredProcedureParameterValues is called.
					lResourceReferenceUI.ResourceLogicalPath = this.ResourceLogicalPath;
					PortalHashTable lPortalHashTable = lResourceReferenceUI.BuildStoredProcedureParameterValues();
					lReferenceCode = lResourceReferenceUI.ReferenceCode;
				}
				else if (mReferenceCategory == ReferenceCategoryEnum.Community.ToString())
				{
					CommunityReferenceUI lCommunityReferenceUI = new CommunityReferenceUI();
					PortalHashTable lPortalHashTable = lCommunityReferenceUI.BuildStoredProcedureParameterValues();
					lReferenceCode = lCommunityReferenceUI.ReferenceCode;
				}
				else
				{
					KnowledgeReferenceUI lKnowledgeReferenceUI = new KnowledgeReferenceUI();
					PortalHashTable lPortalHashTable = lKnowledgeReferenceUI.BuildStoredProcedureParameterValues();
					lReferenceCode = lKnowledgeReferenceUI.ReferenceCode;
				}

				System.Text.StringBuilder lStringBuilderBusinessLogicGenerate = new System.Text.StringBuilder("");
				lStringBuilderBusinessLogicGenerate.Append("<script type=\"text/javascript\"> \n");
				lStringBuilderBusinessLogicGenerate.Append("<!-- <![CDATA[ \n");
				lStringBuilderBusinessLogicGenerate.Append("var FileBrowserDialogue= \n");
				lStringBuilderBusinessLogicGenerate.Append("{ \n");
				lStringBuilderBusinessLogicGenerate.Append("init:function(){},");
				lStringBuilderBusinessLogicGenerate.Append("FileBrowserCallBackSubmit:function() \n");
				lStringBuilderBusinessLogicGenerate.Append("{ \n");
				lStringBuilderBusinessLogicGenerate.Append("var win = tinyMCEPopup.getWindowArg(\"window\"); \n");
				// The code is written as a JavaScript string literal into the opener window's
				// element, whose id comes from the popup's "input" window argument.
				lStringBuilderBusinessLogicGenerate.AppendFormat("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = \"{0}\"; \n", lReferenceCode);
				lStringBuilderBusinessLogicGenerate.Append("tinyMCEPopup.close(); \n");
				lStringBuilderBusinessLogicGenerate.Append("} \n");
				lStringBuilderBusinessLogicGenerate.Append("}; \n");
				lStringBuilderBusinessLogicGenerate.Append("tinyMCEPopup.onInit.add(FileBrowserDialogue.init, FileBrowserDialogue);");
				// The submit function is called directly while the script runs, not from onInit,
				// so the value is pushed and the popup closes as soon as this response is
				// processed.
				lStringBuilderBusinessLogicGenerate.Append("FileBrowserDialogue.FileBrowserCallBackSubmit();");
				lStringBuilderBusinessLogicGenerate.Append("// ]]> --> \n");
				lStringBuilderBusinessLogicGenerate.Append("</script> \n");
				
				Response.Write(lStringBuilderBusinessLogicGenerate.ToString());
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception lException)
			{
				// ThreadAbortException is caught separately above because ASP.NET raises it for
				// Response.End and Redirect and rethrows it after the catch, so it never reaches
				// this path. Any other failure shows a permanent lightbox whose action link runs
				// history.go(-1).
				ErrorReport lErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_BusinessLogicGenerate_ErrorTitle", "生成内容引用代码"), lException.Message, CommonHelper.GetResourceString("ReferenceKnowledge_ASPX_BusinessLogicGenerate_ErrorAction", "返回"), "javascript:history.go(-1);");
				PageClose.LightboxMessage = lErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Permanent;
			}
		}

		private void UserInterFace()
		{
			try
			{
				// This is the lightbox state for the normal view. The catch below switches it to
				// Permanent and turns it on when something fails.
				PageClose.LightboxType = LightboxTypeEnum.BlackImageTooltip;
				PageClose.LightboxOn = false;

				if (mReferenceCode.Trim().Length > 0)
				{
					// A non-empty ReferenceCode overrides the ActiveTab query value by its prefix,
					// compared after Trim and ToLower. For example, " [%R..." becomes "[%r..." and
					// selects tab 1 even if ActiveTab=0 was passed. A code with none of the three
					// prefixes keeps the query value.
					if (mReferenceCode.Trim().ToLower().StartsWith("[%p")) mActiveTab = 0;
					if (mReferenceCode.Trim().ToLower().StartsWith("[%r")) mActiveTab = 1;
					if (mReferenceCode.Trim().ToLower().StartsWith("[%f")) mActiveTab = 2;
				}

				string lActiveTabClass = "";
				string lResourceTabClass = "";
				string lCommunityTabClass = "";

				// For an ActiveTab outside 0 to 2, such as 5, none of these blocks run and all
				// three tabs get an empty class. The final else below still renders the Community
				// picker.
				if (mActiveTab == 0)
				{
					lActiveTabClass = "ActiveTab";
					lResourceTabClass = "InActiveTab";
					lCommunityTabClass = "InActiveTab";
				}
				if (mActiveTab == 1)
				{
					lActiveTabClass = "InActiveTab";
					lResourceTabClass = "ActiveTab";
					lCommunityTabClass = "InActiveTab";
				}
				if (mActiveTab == 2)
				{
					lActiveTabClass = "InActiveTab";
					lResourceTabClass = "InActiveTab";
					lCommunityTabClass = "ActiveTab";
				}

				System.Text.StringBuilder lStringBuilderUserInterFace = new System.Text.StringBuilder("");
				lStringBuilderUserInterFace.Append("<style type='text/css'>");
				lStringBuilderUserInterFace.Append("input.radio{border:0px;background-color:transparent;position:relative;top:-2px;}");
				lStringBuilderUserInterFace.Append("</style> \n");

				lStringBuilderUserInterFace.Append("<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td class='GridNormal' style='border:0px;'>");
				// Each tab links back to this page in Read mode with &ActiveTab=n appended, so a
				// click reloads through UserInterFace rather than Generate.
				lStringBuilderUserInterFace.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=0'>{2}</a></div>", lActiveTabClass, CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Read), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckKnowledgeReference", "内容引用"));
				lStringBuilderUserInterFace.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=1'>{2}</a></div>", lResourceTabClass, CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Read), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceReference", "资源引用"));
				lStringBuilderUserInterFace.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=2'>{2}</a></div>", lCommunityTabClass, CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Read), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckCommunityReference", "社区引用"));
				lStringBuilderUserInterFace.Append("</td></tr></table>\n");

				// The tab strip is written before the picker renders. If a picker throws, the
				// strip is already in the response and the error appears in the lightbox.
				Response.Write(lStringBuilderUserInterFace.ToString());

				if (mActiveTab == 0)
				{
					KnowledgeReferenceUI lKnowledgeReferenceUI = new KnowledgeReferenceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, true);
					lKnowledgeReferenceUI.Menu = Menu;
					lKnowledgeReferenceUI.ReferenceCode = mReferenceCode;

					Response.Write(lKnowledgeReferenceUI.Render());
				}
				else if (mActiveTab == 1)
				{
					ResourceReferenceUI lResourceReferenceUI = new ResourceReferenceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath, true);
					lResourceReferenceUI.Menu = Menu;
					lResourceReferenceUI.ReferenceCode = mReferenceCode;

					Response.Write(lResourceReferenceUI.Render());
				}
				else
				{
					CommunityReferenceUI lCommunityReferenceUI = new CommunityReferenceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, true);
					lCommunityReferenceUI.Menu = Menu;
					lCommunityReferenceUI.ReferenceCode = mReferenceCode;

					Response.Write(lCommunityReferenceUI.Render());
				}
			}
			catch (Exception lException)
			{
				ErrorReport lErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("PickupReference_ASPX_UserInterFace_ErrorTitle", "引用浏览"), lException.Message);
				PageClose.LightboxMessage = lErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Permanent;
			}
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
			// tiny_mce_popup.js supplies the tinyMCEPopup object that the Generate script calls.
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render(true));
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render(true));
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
		/// are set before the base class initializes. The flags require login and admin editor, but
		/// not admin.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion
	}
}
