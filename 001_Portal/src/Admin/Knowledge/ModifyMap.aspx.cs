/*
 * Serves the admin page that edits one map content item, rendering the edit form on a normal
 * request and saving it when that form posts back in ModifyDataPost mode. Page_Load writes the
 * page head, reads KnowledgeItem and FromTree, then calls UserInterFace or BusinessLogicModify.
 * After MapModify.Execute saves the item, the page either reopens itself for more editing or
 * returns to a RedirectBack address that LocalRedirectUrl keeps on the current host. Errors in
 * either pass become a lightbox message on PageClose, which PageFrameClose writes at the end.
 */
using System;
using System.Text;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Knowledge
{
	/// <summary>
	/// 修改地图内容条目浏览器页面类
	/// </summary>
	public class ModifyMap : Template
	{
		#region 属性
		/// <summary>
		/// Item id from the KnowledgeItem query value. It is passed to MapUI and MapModify and
		/// repeated in the form action and redirects so the same item stays in view.
		/// </summary>
		private int mKnowledgeItem = 0;
		/// <summary>
		/// Read from the FromTree query value and carried through the post. It selects between a
		/// plain return and a return with a #Content anchor.
		/// </summary>
		private bool mFromTree = false;
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
		/// are set before the base class initializes.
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

			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion

		#region 窗体页内置事件处理程序

		/// <summary>
		/// Load 事件处理
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The head is written before the body, and PageClose is written after both handlers so
			// their error lightbox can still be added to it.
			RemoveCache();

			//= 第一步：页结构初始化 =
			PageFrameInitialization();

			//= 第二步：页结构开放 =
			PageFrameOpen();

			//= 第三步：页参数获取 =
			mKnowledgeItem = PortalComponent.CommonHelper.ReplaceNullInt( GetQueryString("KnowledgeItem", "0") );
			mFromTree = PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString("FromTree", "false") );



			//= 第四步：执行业务逻辑 或 用户界面呈现 =
			switch (Current.PageMode)
			{
					// 修改条目（数据提交）
				case PortalComponent.PageModeEnum.ModifyDataPost:
					// Only ModifyDataPost saves. Any other mode renders the form through the
					// default branch.
					BusinessLogicModify();
					break;

					// 增加或修改条目（用户界面呈现）
				case PortalComponent.PageModeEnum.AddUserInterFace:
				case PortalComponent.PageModeEnum.ModifyUserInterFace:
				default:
					UserInterFace();
					break;
			}

			//= 第五步：页结构关闭 =
			PageFrameClose();
		}

		#endregion

		#region 修改条目的数据有效性验证以及业务逻辑实现

		/// <summary>
		/// 修改条目的数据有效性验证以及业务逻辑实现
		/// </summary>
		private void BusinessLogicModify()
		{
			PortalComponent.BL.Admin.Knowledge.MapModify oMapModify;
			// Response.Redirect with true throws ThreadAbortException to end the request. The
			// first catch absorbs it, so only real failures are reported.
			try
			{
				//- 用户身份获取，构造 MapModify 类的实例

				oMapModify = new PortalComponent.BL.Admin.Knowledge.MapModify(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, RandomResourceLogicalPath, mKnowledgeItem);

				//- 内容数据插入数据库
				
				oMapModify.Execute();


				//- 若用户仅点击 "修改"

				if ( PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitModify"]).Trim().Length > 0 )
				{
					string strURLModify;
					// Reopens this page in ModifyUserInterFace mode for the same item, with
					// RedirectBack URL-encoded and FromTree kept so a later return still works.
					strURLModify = string.Format( "{0}&KnowledgeItem={1}&RedirectBack={2}&FromTree={3}#UiBookmark", PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ModifyMap.aspx", ActivePageMenuName, PortalComponent.PageModeEnum.ModifyUserInterFace), mKnowledgeItem, Server.UrlEncode(oMapModify.RedirectBack), mFromTree.ToString() );
					strURLModify = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLModify, CurrentBase.PrintFriendly);
					Response.Redirect(strURLModify, true);
				}

					//- 若用户点击"修改并返回"
				else if ( PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitModifyAndReturn"]).Trim().Length > 0 )
				{
					// A post with neither button value redirects nowhere and ends with
					// PageFrameClose. From the tree, the user returns to the checked RedirectBack
					// address unchanged.
					if(mFromTree)
					{
						string strURLRedirectBack;
						strURLRedirectBack = LocalRedirectUrl(oMapModify.RedirectBack);
						strURLRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLRedirectBack, CurrentBase.PrintFriendly);
						Response.Redirect(strURLRedirectBack, true);
					}
					else
					{
						string strURLRedirect;
						// Adds the item anchor: RedirectBack "/Maps.aspx" and item 5 give
						// "/Maps.aspx#Content5" once LocalRedirectUrl accepts the relative path.
						strURLRedirect = string.Format("{0}#Content{1}", LocalRedirectUrl(oMapModify.RedirectBack), oMapModify.KnowledgeItem);
						Response.Redirect(strURLRedirect, true);
					}
				}
			}
			catch ( System.Threading.ThreadAbortException )
			{
				;
			}
			catch ( Exception exp )
			{
				PortalComponent.UI.ErrorReport oErrorReport_BusinessLogicModify;
				// The report shows the message and stack trace, with a link that steps back two
				// browser history entries.
				oErrorReport_BusinessLogicModify = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ModifyMap_ASPX_BusinessLogicModify_ErrorTitle", "修改地图内容条目"), exp.Message + exp.StackTrace, PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_BusinessLogicModify_ErrorAction", "返回"), "javascript:history.go(-2);");
				PageClose.LightboxMessage = oErrorReport_BusinessLogicModify.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}

		/// <summary>
		/// 返回地址限定为本站地址，否则回到站点根地址
		/// </summary>
		private string LocalRedirectUrl(string strUrl)
		{
			// Each of these returns BaseUrl: a control character in the trimmed value, a leading
			// "//", "/\" or "\", or a value that is neither a relative URI nor an absolute http or
			// https URI on the request's host (case ignored). Anything else returns strUrl.
			string strCheck = PortalComponent.CommonHelper.ReplaceNullString(strUrl).Trim();
			Uri oUri;
			foreach (char c in strCheck)
				if (char.IsControl(c)) return BaseUrl;
			// These prefixes are refused first, because browsers read them as the start of another
			// host name.
			if (strCheck.StartsWith("//") || strCheck.StartsWith("/\\") || strCheck.StartsWith("\\"))
				return BaseUrl;
			if (Uri.TryCreate(strCheck, UriKind.Relative, out oUri))
				return strUrl;
			if (Uri.TryCreate(strCheck, UriKind.Absolute, out oUri)
				&& (oUri.Scheme == Uri.UriSchemeHttp || oUri.Scheme == Uri.UriSchemeHttps)
				&& string.Compare(oUri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase) == 0)
				return strUrl;
			return BaseUrl;
		}
		#endregion

		#region 用户界面呈现
		/// <summary>
		/// 增加或修改条目的用户界面
		/// </summary>
		private void UserInterFace()
		{

                                                 
			try
			{				
				StringBuilder sbText;

				PortalComponent.UI.Admin.Knowledge.MapUI oMapUI_Modify;
				// The names submitModify and submitModifyAndReturn given to the buttons below are
				// the Request.Form keys that BusinessLogicModify checks, so the two sides must
				// match.
				PortalComponent.UI.SubmitButton oSubmitButton;
				string strFormAction;
				string strFormOnSubmit;


				sbText = new StringBuilder("");

				// 地图内容管理表单
				oMapUI_Modify = new PortalComponent.UI.Admin.Knowledge.MapUI( UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mKnowledgeItem);
				// Taken from the query string for the form. After the post, BusinessLogicModify
				// uses MapModify.RedirectBack.
				oMapUI_Modify.RedirectBack = GetQueryString("RedirectBack");
				oMapUI_Modify.Menu = Menu;

				oMapUI_Modify.DataBind();

								
                
				// 按钮="修改"
				oSubmitButton = new PortalComponent.UI.SubmitButton(
					BaseUrl,
					new string[, ] { {"submitModify", PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyCaption", "修改")}
								   , {"submitModifyAndReturn", PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyAndReturnCaption", "修改并返回")}
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'"
					);


				// 运行 FORM POST 的URL
				strFormAction = string.Format(
					"{0}&KnowledgeItem={1}&FromTree={2}#UiBookmark",
					PortalComponent.CommonHelper.AttachPageMode2Url(ThisContextPage, PortalComponent.PageModeEnum.ModifyDataPost), 
					mKnowledgeItem.ToString(), 
					mFromTree.ToString() );
				
				// Posts back in ModifyDataPost mode with the item id and FromTree for Page_Load to
				// read again. It is HTML-escaped below because it sits inside a single-quoted
				// attribute.
				strFormAction = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strFormAction, CurrentBase.PrintFriendly);
				
				// 运行 FORM POST 的JavaScript   								
				strFormOnSubmit = "";
				
				// 页面的输出
				sbText.AppendFormat("<form enctype='multipart/form-data' name='formModifyMap' id='formModifyMap' method='post' action='{0}' onsubmit='{1}'>\n"
					, PortalComponent.CommonHelper.HtmlEscape(strFormAction)
					, strFormOnSubmit );



				// 插入 地图内容管理表单
				sbText.Append( oMapUI_Modify.Render() );


				// 插入 按钮="修改" 
				sbText.Append( oSubmitButton.Render() );


				sbText.Append("</form>\n\n");
				sbText.Append("<br/>\n");
                               
				// The whole form goes out in one write, between the page head and PageFrameClose.
				Response.Write(sbText.ToString());

			}
			catch ( Exception exp )
			{
				PortalComponent.UI.ErrorReport oErrorReport_AddUserInterFace;
				// Unlike the save error, this report has no return link.
				oErrorReport_AddUserInterFace = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ModifyMap_ASPX_UserInterFace_ErrorTitle", "修改地图内容"), exp.Message + exp.StackTrace );
				PageClose.LightboxMessage = oErrorReport_AddUserInterFace.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Message;
			}
		}
		#endregion

		#region 页结构初始化、页结构开放、页结构关闭
		/// <summary>
		/// 页结构初始化
		/// </summary>
		private void PageFrameInitialization()
		{
			// Registered before PageFrameOpen renders PageOpen.
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js") );

			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js") );

		}

		/// <summary>
		/// 页结构开放
		/// </summary>
		private void PageFrameOpen()
		{
			PageOpen.HtmlEdit = 2;
			PageOpen.Convert_urls = true;
			
			Response.Write( PageOpen.Render() );
		}

		/// <summary>
		/// 页结构关闭
		/// </summary>
		private void PageFrameClose()
		{
			// Written last, so any error lightbox set earlier in the request is included.
			Response.Write( PageClose.Render() );
		}
		#endregion

	}
}
