/*
 * Renders a tabbed resource chooser. Page_Load writes the page header, then reads the active tab
 * and the knowledge-tree flag from the query string into fields. UserInterFace then writes a tab
 * strip and the body for the selected tab, and the page footer is written last. Each tab link
 * points back to this page in PickupResource mode and carries ActiveTab and
 * IncludeKnowledgeTreeInNavigationTab, so both values survive every click. Any exception while
 * building the tabs or the body is turned into an error lightbox on PageClose, which
 * PageFrameClose renders at the end.
 */
namespace Portal.Admin.Resource
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using PortalComponent;

	/// <summary>
	/// 资源浏览
	/// </summary>
	public class PickupResource : Template
	{
		/// <summary>
		/// 文件载入处理
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			// Scripts must be added to PageOpen.JavaScripts before PageFrameOpen renders PageOpen,
			// or they are not written into the header.
			PageFrameInitialization();
			PageFrameOpen();

			// Both fields are read before UserInterFace because it uses them to pick the
			// highlighted tab, the body to render, and whether the fourth tab and the lightbox
			// checkbox exist.
			mIncludeKnowledgeTreeInNavigationTab = CommonHelper.ReplaceNullBool(GetQueryString("IncludeKnowledgeTreeInNavigationTab","false"),false);
			mActiveTab = CommonHelper.ReplaceNullInt(GetQueryString("ActiveTab","0"));

				UserInterFace();

			PageFrameClose();
		}

		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				// Starts with the lightbox off in chooser mode; only the catch block below
				// switches it on and sets it to Error.
				PageClose.LightboxType = LightboxTypeEnum.Chooser;
				PageClose.LightboxOn = false;

				string ActiveClassName1 = "";
				string ActiveClassName2 = "";
				string ActiveClassName3 = "";
				string ActiveClassName4 = "";
				// Each value from 0 to 3 marks exactly one tab as ActiveTab. Any other value, such
				// as ActiveTab=7, leaves all four class names empty, and the body falls through to
				// the final else branch.
				if (mActiveTab==0)
				{
                    ActiveClassName1 = "ActiveTab";
                    ActiveClassName2 = "InActiveTab";
                    ActiveClassName3 = "InActiveTab";
                    ActiveClassName4 = "InActiveTab";
				}
                if (mActiveTab == 1)
				{
                    ActiveClassName1 = "InActiveTab";
                    ActiveClassName2 = "ActiveTab";
                    ActiveClassName3 = "InActiveTab";
                    ActiveClassName4 = "InActiveTab";
				}
                if (mActiveTab == 2)
				{
                    ActiveClassName1 = "InActiveTab";
                    ActiveClassName2 = "InActiveTab";
                    ActiveClassName3 = "ActiveTab";
                    ActiveClassName4 = "InActiveTab";
				}
                if (mActiveTab == 3)
				{
                    ActiveClassName1 = "InActiveTab";
                    ActiveClassName2 = "InActiveTab";
                    ActiveClassName3 = "InActiveTab";
                    ActiveClassName4 = "ActiveTab";
				}

				StringBuilder sb = new StringBuilder("");

                sb.AppendFormat("<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td class='GridNormal' style='border:0px;'>");
                // Every link rebuilds the page URL in PickupResource mode and appends the tab
                // index and the current flag. bool.ToString writes "True" or "False", so the flag
                // keeps its value on the next load.
                sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=0&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    ActiveClassName1, CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.PickupResource), mIncludeKnowledgeTreeInNavigationTab.ToString(),
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckRandomResource", "随机资源"));
                sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=1&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    ActiveClassName2, CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.PickupResource), mIncludeKnowledgeTreeInNavigationTab.ToString(),
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceTree", "资源树"));
                sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=2&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                    ActiveClassName3, CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.PickupResource), mIncludeKnowledgeTreeInNavigationTab.ToString(),
                    CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckResourceSearch", "资源搜索"));
				// The knowledge-tree tab and the lightbox-mode checkbox are written only when the
				// flag is true.
				if (mIncludeKnowledgeTreeInNavigationTab)
				{
                    sb.AppendFormat("<div class='{0}'><a class='GridTitle' href='{1}&ActiveTab=3&IncludeKnowledgeTreeInNavigationTab={2}'>{3}</a></div>",
                        ActiveClassName4, CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.PickupResource), mIncludeKnowledgeTreeInNavigationTab.ToString(),
                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckKnowledgeTree", "内容树"));

					// The cookie value is trimmed and lower-cased before the comparison, so "True"
					// or " true " also pre-checks the box; a missing cookie defaults to "false".
					string cookie = GetCookie("LightboxMode", "false");
					string flag = "";
					if (cookie.Trim().ToLower() == "true")
						flag = "checked";

					// The checkbox's onclick passes its checked state to CommonSetCookie under the
					// same LightboxMode name, so the next load reads the new state.
					sb.AppendFormat(@"<div style='float:right;margin-top:13px;'><input class='radio' type='checkbox' id='checkLightboxMode' name='checkLightboxMode' onclick='javascript:CommonSetCookie(""LightboxMode"",this.checked,365);' {0} />&nbsp;<span style='position:relative;top:3px;'>{1}</span></div>
",
                        flag,
                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_CheckLightboxMode", "灯箱模式"));
				}

				sb.Append("</td></tr></table>\n");

				// The tab strip is written before the body so that it appears above the chosen
				// view.
				Response.Write(sb.ToString());
 
                if (mActiveTab == 0)
                {
                    PortalComponent.UI.Admin.Resource.RandomResourceUI random = new PortalComponent.UI.Admin.Resource.RandomResourceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, RandomResourceLogicalPath,"",true,mIncludeKnowledgeTreeInNavigationTab,false,"100%");
                    Response.Write(random.Render());
                }
                else if (mActiveTab == 1)
                {
                    PortalComponent.UI.Admin.Resource.ResourceTree tree = new PortalComponent.UI.Admin.Resource.ResourceTree(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath, true,false,ResourceTreeRadioOptionEnum.File,"100%");
                    Response.Write(tree.Render());
                }
                else if (mActiveTab == 2)
                {
                    PortalComponent.UI.Admin.Resource.SearchResourceUI search = new PortalComponent.UI.Admin.Resource.SearchResourceUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, ResourceLogicalPath, RandomResourceLogicalPath, true,mIncludeKnowledgeTreeInNavigationTab);
                    Response.Write(search.Render());
                }
                else
                {
                    // This else branch handles ActiveTab 3 and also any value outside 0 to 2, even
                    // when the knowledge-tree tab itself is hidden.
                    PortalComponent.UI.Admin.Knowledge.KnowledgeTree knowledgeTree = new PortalComponent.UI.Admin.Knowledge.KnowledgeTree(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, true,false,KnowledgeTreeScenarioEnum.Show,"100%");
                    // Only the knowledge tree is given the page's Menu.
                    knowledgeTree.Menu = Menu;

                    Response.Write(knowledgeTree.Render());
                }
			}
			catch(Exception ex)
			{
				// Anything already written to Response before the exception stays in the output.
				// The error is shown only through the lightbox that PageFrameClose renders
				// afterwards.
				PortalComponent.UI.ErrorReport er = new PortalComponent.UI.ErrorReport(BaseUrl,ClientImagesLogicalPath,
					CommonHelper.GetResourceString("PickupResource_ASPX_UserInterFace_ErrorTitle","资源浏览"),ex.Message);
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
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl,"tiny_mce/tiny_mce_popup.js", true));
		}

		/// <summary>
		/// 页框架打开
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render(true));
		}

		/// <summary>
		/// 页框架关闭
		/// </summary>
		private void PageFrameClose()
		{
            Response.Write(PageClose.Render(true));
        }

        #region web form 设计器生成代码;此代码不能修改或删除
		/// <summary>
		/// 引发Init事件
		/// </summary>
		/// <param name="e">包含事件数据的 EventArgs 对象</param>
		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent runs first so that the Load handler and the NeedLogin, NeedAdmin
			// and NeedAdminEditor flags are set before the base class's OnInit runs.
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
		/// Both fields keep these defaults only until Page_Load overwrites them from the query
		/// string.
		/// </summary>
		private bool mIncludeKnowledgeTreeInNavigationTab = false;
		private int mActiveTab = 0;
}
}
