/*
 * Produces a resource reference code in two steps. In the default mode, UserInterFace writes a
 * form that posts back to this page in GenerateResourceReference mode, containing the
 * ResourceReferenceUI chooser and a submit button. In generate mode, BusinessLogicGenerate has a
 * ResourceReferenceUI build its stored-procedure parameter values, reads its ReferenceCode, and
 * redirects to the default mode with the code URL-encoded in the query string. Page_Load then
 * reads that code into mReferenceCode, and UserInterFace passes it to the chooser. Errors in
 * either step become an error lightbox rendered by PageFrameClose.
 */
namespace Portal.Admin.Resource
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using PortalComponent;

	/// <summary>
	/// 引用资源
	/// </summary>
	public class ReferenceResource : Template
	{
		/// <summary>
		/// 文件载入处理
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			//获得页面参数
			mReferenceCode = GetQueryString("ReferenceCode").Trim();

			//页面框架的初始化
			PageFrameInitialization();
			// The header is written before the switch, so it is already in the response when
			// BusinessLogicGenerate redirects.
			PageFrameOpen();

			switch(Current.PageMode)
			{
				case PageModeEnum.GenerateResourceReference :
					BusinessLogicGenerate();
					break;
				
				case PageModeEnum.PickupResource :
				default :
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		/// <summary>
		/// 业务逻辑生成
		/// </summary>
		private void BusinessLogicGenerate()
		{
			try
			{
				PageClose.LightboxType = LightboxTypeEnum.Chooser;
				PageClose.LightboxOn = false;

				// Built with the parameterless constructor, and only ResourceLogicalPath is set
				// before BuildStoredProcedureParameterValues runs.
				PortalComponent.UI.Admin.Resource.ResourceReferenceUI rr = new PortalComponent.UI.Admin.Resource.ResourceReferenceUI();
				//构建存储过程参数的可选值集合
				rr.ResourceLogicalPath = ResourceLogicalPath;
				PortalHashTable ht = rr.BuildStoredProcedureParameterValues();
			
				//获得引用代码
				string rt = rr.ReferenceCode;

				string tag2 = "#UiBookmark";
				// The code is URL-encoded so that characters such as & or spaces cannot break the
				// query string. The result looks like "...&ReferenceCode=abc#UiBookmark".
				string url = string.Format("{0}&ReferenceCode={1}"+tag2,
					CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.PickupResource),
					Server.UrlEncode(rt)
					);
				url = CommonHelper.AttachPrintFriendly2Url(url,CurrentBase.PrintFriendly);

				// Passing true ends the response, which in ASP.NET raises ThreadAbortException.
				// The empty catch below swallows it, so a successful redirect is not reported as
				// an error.
				Response.Redirect(url, true);
			}
			catch (System.Threading.ThreadAbortException)
            {
			}
			catch(Exception ex)
			{
				// The error report offers a back action that runs history.go(-1) to return to the
				// previous page.
				PortalComponent.UI.ErrorReport er = new PortalComponent.UI.ErrorReport(BaseUrl,ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ReferenceResource_ASPX_BusinessLogicGenerate_ErrorTitle","生成资源引用代码"),
					ex.Message,
					CommonHelper.GetResourceString("ReferenceResource_ASPX_BusinessLogicGenerate_ErrorAction","返回"),
					"javascript:history.go(-1);");

				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				PageClose.LightboxType = LightboxTypeEnum.Chooser;
				PageClose.LightboxOn = false;

				StringBuilder sb = new StringBuilder("");
				
				// mReferenceCode comes from the redirect after generation, so the chooser receives
				// the code produced in the previous step.
				PortalComponent.UI.Admin.Resource.ResourceReferenceUI rr = new PortalComponent.UI.Admin.Resource.ResourceReferenceUI(UserName,BaseUrl,ThisContextPage,ClientImagesLogicalPath,ResourceLogicalPath);
				rr.Menu = Menu;
				rr.ReferenceCode = mReferenceCode;
				PortalComponent.UI.SubmitButton sb1 = new PortalComponent.UI.SubmitButton(BaseUrl,
					new string[,]{{"submitGenerate",CommonHelper.GetResourceString("ReferenceResource_ASPX_UserInterFace_ButtonGenerateCaption","生成引用代码")}},
					"width='100%' border='0' cellspacing='0' cellpadding='0'","250px");

				// The form posts to this page in GenerateResourceReference mode, which Page_Load
				// routes to BusinessLogicGenerate.
				string url = string.Format("{0}",
					CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.GenerateResourceReference)
					);
				url = CommonHelper.AttachPrintFriendly2Url(url,CurrentBase.PrintFriendly);

				// The submit handler returns RadioValidate's result for the radioResourceItem
				// group, so a false result stops the form from posting.
				string onsub = "javascript:return RadioValidate(\"radioResourceItem\");";

				// The action URL is HTML-escaped because it is placed inside a quoted attribute.
				sb.AppendFormat("<form name='formGenerate' id='formGenerate' method='post' action='{0}' onsubmit='{1}'>\n",
					CommonHelper.HtmlEscape(url),onsub);
				sb.Append(rr.Render());
				sb.Append(sb1.Render());
				sb.Append("</form>\n\n");

				Response.Write(sb.ToString());
			}
			catch(Exception ex)
			{
				PortalComponent.UI.ErrorReport er = new PortalComponent.UI.ErrorReport(BaseUrl,ClientImagesLogicalPath,
					CommonHelper.GetResourceString("ReferenceResource_ASPX_UserInterFace_ErrorTitle","内容引用"),ex.Message);
				PageClose.LightboxMessage = er.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		/// <summary>
		/// 页框架初始化
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"TreeNodeMouseEvent.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"Lightbox.js"));
		}

		/// <summary>
		/// 页框架打开
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		/// <summary>
		/// 页框架关闭
		/// </summary>
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

        #region web form 设计器生成代码;此代码不能修改或删除
		/// <summary>
		/// 引发Init事件
		/// </summary>
		/// <param name="e">包含事件数据的 EventArgs 对象</param>
		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent runs first so that the Load handler and the access flags are set
			// before the base class's OnInit runs.
			InitializeComponent();
			base.OnInit(e);
		}		
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion

		/// <summary>
		/// Holds the trimmed ReferenceCode query value that UserInterFace hands to the chooser.
		/// </summary>
		private string mReferenceCode = "";
	}
}
