/*
 * Serves the admin page that edits one content item in any knowledge directory. It renders the
 * edit form on a normal request and saves it on the ModifyDataPost request that the form posts
 * back to. Page_Load reads the directory, the item and the flags, and reads banner layer state
 * only for MainDirectory and MainDirectoryAdmin, then dispatches. BusinessLogicModify runs
 * KnowledgeModify.Execute and rewrites the page-directory segment of return URLs when a page was
 * renamed. It then redirects according to the button pressed; a post with neither button applies
 * any banner command and reopens the form at its banner section. Errors in either pass become a
 * lightbox on PageClose, which is written last.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent;
using PortalComponent.UI.Menu;
using PortalComponent.BL.Admin;
using PortalComponent.BL.Admin.Knowledge;

namespace Portal.Admin.Knowledge
{
	/// <summary>
	/// 修改内容条目浏览器页面类
	/// </summary>
	public class ModifyKnowledge : Template
	{
		#region 属性

		/// <summary>
		/// Parsed from the KnowledgeDirectory query value. It decides whether banner state is read,
		/// saved and carried in URLs, and which banner owner a command targets.
		/// </summary>
		private PortalComponent.KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
		private int mKnowledgeItem = 0;
		/// <summary>
		/// Read from the query, passed to KnowledgeUI, and carried unchanged through every redirect
		/// and the form action back to this page.
		/// </summary>
		private bool mOnPageModifyPageDirectory = false;

		private bool mFromTree = false;

		/// <summary>
		/// Banner layer state is used only for MainDirectory and MainDirectoryAdmin entries.
		/// For other directories these values stay empty.
		/// </summary>
		private string mBannerLayer = "";
		/// <summary>
		/// Passed to KnowledgeModify.BannerLayer2Save before Execute. mBannerLayer is the state the
		/// form shows and the state that banner commands change. Either one that arrives blank is
		/// filled by BannerLayerInitialization.
		/// </summary>
		private string mBannerLayer2Save = "";
		/// <summary>
		/// A non-empty command in a post that carries neither button value is run through
		/// BannerLayerCommands before the form is reopened.
		/// </summary>
		private string mBannerLayerCommand = "";
		/// <summary>
		/// Passed to KnowledgeUI. The banner-command redirect puts GotoBannerLayerBookmark=True
		/// into the query, so it is set on the next load.
		/// </summary>
		private bool mGotoBannerLayerBookmark = false;
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
		/// are in place before the base class initializes.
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
			// The head is written before the query values are read and before the body. PageClose
			// is written last so that errors recorded on it during step four still appear.
			RemoveCache();

			//= 第一步：页结构初始化 =
			PageFrameInitialization();

			//= 第二步：页结构开放 =
			PageFrameOpen();

			//= 第三步：页参数获取 =
			mKnowledgeDirectory = ( KnowledgeDirectoryEnum ) Enum.Parse( typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", KnowledgeDirectoryEnum.MainDirectory.ToString()) );
			mKnowledgeItem = PortalComponent.CommonHelper.ReplaceNullInt( GetQueryString("KnowledgeItem", "0") );
			mOnPageModifyPageDirectory = PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString("OnPageModifyPageDirectory", "false") );
			mFromTree = PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString("FromTree", "false") );

			// Only the two main-directory kinds use banner state. Blank BannerLayer or
			// BannerLayer2Save values are replaced with a freshly initialized layer.
			if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
				|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory )
			{
				mBannerLayer = PortalComponent.CommonHelper.ReplaceNullString( GetQueryString("BannerLayer", "") );
				mBannerLayer2Save = PortalComponent.CommonHelper.ReplaceNullString( GetQueryString("BannerLayer2Save", "") );
				mBannerLayerCommand = PortalComponent.CommonHelper.ReplaceNullString( GetQueryString("BannerLayerCommand", "") );
				mGotoBannerLayerBookmark = PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString("GotoBannerLayerBookmark", "") );
				if ( mBannerLayer.Trim().Length == 0 ) mBannerLayer = PortalComponent.CommonHelper.BannerLayerInitialization();
				if ( mBannerLayer2Save.Trim().Length == 0 ) mBannerLayer2Save = PortalComponent.CommonHelper.BannerLayerInitialization();
			}


			//= 第四步：执行业务逻辑 或 用户界面呈现 =
			switch (Current.PageMode)
			{
					// 修改条目（数据提交）
				case PortalComponent.PageModeEnum.ModifyDataPost:
					// ModifyDataPost saves. Every other mode, listed or not, renders the form.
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
			PortalComponent.BL.Admin.Knowledge.KnowledgeModify oKnowledgeModify;
			// The first catch swallows the ThreadAbortException that Response.Redirect(url, true)
			// throws to end the request, so only real failures reach the error report.
			try
			{
				//- 用户身份获取，构造 KnowledgeModify 类的实例
				oKnowledgeModify = new PortalComponent.BL.Admin.Knowledge.KnowledgeModify(UserName, ClientImagesLogicalPath, mKnowledgeDirectory, mKnowledgeItem);
				
				// The banner state to save is attached before Execute, and only for the
				// main-directory kinds.
				if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
					|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory
					)
					oKnowledgeModify.BannerLayer2Save = mBannerLayer2Save;


				//- 内容数据插入数据库
				oKnowledgeModify.Execute();

				//= 获取旧页面路径段
				Regex regPageDirectory;
				// Matches the page-directory segment of a content URL: the text after "/" +
				// ContentUrlEntry + "/" + one segment + "/", up to ".aspx". Because the match is
				// greedy, it runs to the last ".aspx". For example, in
				// "/{entry}/zone/OldPage.aspx?x=1" it matches "OldPage".
				regPageDirectory = new Regex( string.Format(@"(?<=\/{0}\/[^\/]+\/)[\s\S]+(?=\.aspx)", PortalComponent.CommonHelper.ContentUrlEntry), RegexOptions.IgnoreCase );

				Match oMatch;
				oMatch = regPageDirectory.Match(oKnowledgeModify.RedirectBack);
							

				// RedirectBack is rewritten only when its matched segment equals the old directory
				// name, compared trimmed and lowercased. After a rename from OldPage to NewPage,
				// "/{entry}/zone/OldPage.aspx" becomes "/{entry}/zone/NewPage.aspx". With no match
				// the value is empty, and Replace leaves the URL as it was.
				if ( oMatch.Value.Trim().ToLower() == oKnowledgeModify.PageDirectoryNameOld.Trim().ToLower() )
					oKnowledgeModify.RedirectBack = regPageDirectory.Replace(oKnowledgeModify.RedirectBack, oKnowledgeModify.PageDirectoryName);

                
				//- 若用户仅点击 "修改"
				if ( PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitModify"]).Trim().Length > 0 )
				{
					//- 当前上下菜单激活情况
					string strPageMenuName;
					strPageMenuName = ActivePageMenuName;
					// If the active page menu is the renamed page itself, the reopened page uses
					// the new name as its menu context.
					if (oKnowledgeModify.PageDirectoryNameOld.Trim().ToLower() == ActivePageMenuName.Trim().ToLower())
						strPageMenuName = oKnowledgeModify.PageDirectoryName;
					
					//- 当前页的跳转地址 
					string strURLModify;
					strURLModify = "";
					// The main-directory kinds carry banner state back in the query, so the
					// reopened form keeps it.
					if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
						|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory )
						strURLModify = string.Format(
							"&BannerLayer={0}&BannerLayer2Save={1}", 
							Server.UrlEncode(mBannerLayer), 
							Server.UrlEncode(mBannerLayer) );
					
					//- 当前页的跳转地址 
					string strURLModify2;
					strURLModify2 = "";
					strURLModify2 = string.Format( 
						"{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&RedirectBack={4}{5}&FromTree={6}#UiBookmark", 
						PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ModifyKnowledge.aspx", strPageMenuName, PortalComponent.PageModeEnum.ModifyUserInterFace), 
						Server.UrlEncode(((KnowledgeDirectoryEnum)mKnowledgeDirectory).ToString()), 
						mKnowledgeItem, 
						mOnPageModifyPageDirectory.ToString(),  
						Server.UrlEncode(oKnowledgeModify.RedirectBack), 
						strURLModify, 
						mFromTree.ToString()
						);
					strURLModify2 = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLModify2, CurrentBase.PrintFriendly);
						
					Response.Redirect(strURLModify2, true);
				}

					//- 若用户点击"修改并返回"
				else if ( PortalComponent.CommonHelper.ReplaceNullString(Request.Form["submitModifyAndReturn"]).Trim().Length > 0 )
				{
                    
					// Return targets are tried in order: RedirectBack when the user came from the
					// tree; the admin menu's start page when the active menu is
					// System_Modify_AdminMenu; RedirectBack with a #Content anchor for Knowledge
					// items; otherwise the system entry URL or the active page menu URL.
					if(mFromTree)
					{
						string strURLRedirectBack;
						strURLRedirectBack = LocalRedirectUrl(oKnowledgeModify.RedirectBack);
						strURLRedirectBack = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLRedirectBack, CurrentBase.PrintFriendly);
						Response.Redirect(strURLRedirectBack, true);
					}
					else if (ActivePageMenuName == ((PortalComponent.SystemPageMenuNameEnum)PortalComponent.SystemPageMenuNameEnum.System_Modify_AdminMenu).ToString() )
					{
						string strURLInformations = "";
						// In each admin main menu, a user whose UserAdmin is 1 goes to the first
						// page menu of the first sub menu. Anyone else goes to the first page menu
						// whose UserRole is AdminEditor, with case and surrounding spaces ignored.
						// Response.Redirect with true ends the request, so the loops stop at the
						// first hit. If nothing matches, no redirect happens and the page finishes
						// normally.
						foreach(PortalComponent.UI.Menu.MainMenu oMainMenu in Menu.MainMenus)
						{
							if (oMainMenu.IsAdminMenu)
							{
								if (UserAdmin == 1)
								{// 回到信息管理菜单的首菜单项
									strURLInformations = ((PortalComponent.UI.Menu.PageMenu)oMainMenu.SubMenus[0].PageMenus[0]).Url;
									strURLInformations = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLInformations, CurrentBase.PrintFriendly);
									Response.Redirect(strURLInformations, true);
									break;
								}
								else
								{// 回到最近一次对后台编辑所属页面
									foreach(PortalComponent.UI.Menu.SubMenu oSubMenu in oMainMenu.SubMenus)
										foreach(PortalComponent.UI.Menu.PageMenu oPageMenu in oSubMenu.PageMenus)
											if ( oPageMenu.UserRole.Trim().ToLower() == "AdminEditor".Trim().ToLower() )
											{
												strURLInformations = oPageMenu.Url;
												strURLInformations = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLInformations, CurrentBase.PrintFriendly);
												Response.Redirect(strURLInformations, true);
												break;
											}
								}
							}
						}
					}
					else if (oKnowledgeModify.KnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
					{
						string strURLContentionForum;
						// For example, RedirectBack "/List.aspx" and item 7 give
						// "/List.aspx#Content7" once LocalRedirectUrl accepts the relative
						// address.
						strURLContentionForum = string.Format("{0}#Content{1}", LocalRedirectUrl(oKnowledgeModify.RedirectBack), oKnowledgeModify.KnowledgeItem);
						Response.Redirect(strURLContentionForum, true);
					}
					else
					{
						string strURLReturn;
						strURLReturn = "";

						// The system entry menu returns to its main menu URL. Any other active
						// menu returns to its own URL; when the directory name changed, that URL's
						// page-directory segment is replaced with the new name using the regex
						// built above.
						if (ActivePageMenuName.Trim().ToLower() == ((PortalComponent.SystemPageMenuNameEnum)PortalComponent.SystemPageMenuNameEnum.System_System_Entry).ToString().Trim().ToLower())
						{
							strURLReturn = Menu.SystemEntryMainMenu.Url;
						}
						else
						{

							strURLReturn = Menu.ActivePageMenu.Url;
						
							if ( oKnowledgeModify.PageDirectoryName.Trim().ToLower() != oKnowledgeModify.PageDirectoryNameOld.Trim().ToLower() )
								strURLReturn = regPageDirectory.Replace(strURLReturn, oKnowledgeModify.PageDirectoryName);
						}

						
						strURLReturn = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLReturn, CurrentBase.PrintFriendly);
						Response.Redirect(strURLReturn, true);
					}
				}


					//- Banner对象添加-编辑界面
				else
				{
						
					//- 求得用户的 Banner菜单项 被增加条目
					if (mBannerLayerCommand.Trim().Length > 0)
					{
						// A non-empty banner command runs here. For directories other than the two
						// handled below, the type stays MainDirectory and the name stays empty.
						PortalComponent.BannerLayerTypeEnum oBannerLayerType;
						string strBannerLayerName;
						oBannerLayerType = PortalComponent.BannerLayerTypeEnum.MainDirectory;
						strBannerLayerName = "";

						// The banner owner depends on the directory. MainDirectory uses the
						// directory name looked up from the item id. MainDirectoryAdmin uses
						// the admin menu name.
						if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
						{
							oBannerLayerType = PortalComponent.BannerLayerTypeEnum.MainDirectory;
							strBannerLayerName = PortalComponent.UI.UIHelper.GetMainDirectoryNameFromMainDirectoryID(UserName, mKnowledgeItem);
						}
						else if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin)
						{
							oBannerLayerType = PortalComponent.BannerLayerTypeEnum.MainDirectoryAdmin;
							strBannerLayerName = Menu.AdminMenuName();
						}
						PortalComponent.BL.Admin.BannerLayerCommands oBannerLayerCommands;
						oBannerLayerCommands = new PortalComponent.BL.Admin.BannerLayerCommands(UserName, ClientImagesLogicalPath, oBannerLayerType, strBannerLayerName, mBannerLayerCommand);
						oBannerLayerCommands.BannerLayer = mBannerLayer;
						// The command works on the current mBannerLayer, and its result is copied
						// back so the redirect below carries the edited layer.
						oBannerLayerCommands.Execute();
						
						mBannerLayer = oBannerLayerCommands.BannerLayer;
					}


					//- 当前上下菜单激活情况
					string strPageMenuName_Banner;
					strPageMenuName_Banner = ActivePageMenuName;
					// As in the plain modify case, the menu context follows a rename of the active
					// page.
					if (oKnowledgeModify.PageDirectoryNameOld.Trim().ToLower() == ActivePageMenuName.Trim().ToLower())
						strPageMenuName_Banner = oKnowledgeModify.PageDirectoryName;
					
					//- 当前页的跳转地址 
					string strURLModify_Banner;
					strURLModify_Banner = "";
					// Page_Load reads GotoBannerLayerBookmark=True back into
					// mGotoBannerLayerBookmark and passes it to KnowledgeUI. The URL below also
					// ends with the #BannerLayer fragment instead of #UiBookmark.
					if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
						|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory )
						strURLModify_Banner = string.Format(
							"&BannerLayer={0}&BannerLayer2Save={1}&GotoBannerLayerBookmark=True", 
							Server.UrlEncode(mBannerLayer), 
							Server.UrlEncode(mBannerLayer) );

					//- 当前页的跳转地址 
					string strURLModify2_Banner;
					strURLModify2_Banner = "";
					strURLModify2_Banner = string.Format(
						"{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&RedirectBack={4}{5}&FromTree={6}#BannerLayer", 
						PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ModifyKnowledge.aspx", strPageMenuName_Banner, PortalComponent.PageModeEnum.ModifyUserInterFace), 
						Server.UrlEncode(((KnowledgeDirectoryEnum)mKnowledgeDirectory).ToString()), 
						mKnowledgeItem, 
						mOnPageModifyPageDirectory.ToString(),  
						Server.UrlEncode(oKnowledgeModify.RedirectBack), 
						strURLModify_Banner, 
						mFromTree.ToString()
						);
					strURLModify2_Banner = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strURLModify2_Banner, CurrentBase.PrintFriendly);

					// This branch always redirects, whether or not a command ran.
					Response.Redirect( strURLModify2_Banner, true);
				}
			}
			catch ( System.Threading.ThreadAbortException )
			{
				;
			}
			catch ( Exception exp )
			{
				PortalComponent.UI.ErrorReport oErrorReport_BusinessLogicModify;
				// The report shows the message and stack trace, and its link steps back two
				// browser history entries.
				oErrorReport_BusinessLogicModify = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_BusinessLogicModify_ErrorTitle", "修改内容条目"), exp.Message + exp.StackTrace, PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_BusinessLogicModify_ErrorAction", "返回"), "javascript:history.go(-2);");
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
			// Checks a trimmed copy and returns strUrl when it passes. Each of these gives BaseUrl
			// instead: a control character, a leading "//", "/\" or "\", or a value that is
			// neither a relative URI nor an absolute http or https URI whose host equals the
			// request's host (case ignored).
			string strCheck = PortalComponent.CommonHelper.ReplaceNullString(strUrl).Trim();
			Uri oUri;
			foreach (char c in strCheck)
				if (char.IsControl(c)) return BaseUrl;
			// These prefixes are refused before the relative test, because browsers treat a
			// leading double slash, or a slash followed by a backslash, as the start of a host
			// name.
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

				PortalComponent.UI.Admin.Knowledge.KnowledgeUI oKnowledgeUI_Modify;
				// The button names submitModify and submitModifyAndReturn must stay equal to the
				// Request.Form keys tested in BusinessLogicModify. A post with neither key takes
				// the banner-command branch there.
				PortalComponent.UI.SubmitButton oSubmitButton;
				string strFormAction;
				string strFormOnSubmit;


				sbText = new StringBuilder("");

				// 内容管理表单
				oKnowledgeUI_Modify = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI( UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mKnowledgeDirectory, mKnowledgeItem);
				// All settings are applied before DataBind and Render. Banner state is passed only
				// for the main-directory kinds.
				oKnowledgeUI_Modify.OnPageModifyPageDirectory = mOnPageModifyPageDirectory;
				oKnowledgeUI_Modify.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath;

				if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
					|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
				{
					oKnowledgeUI_Modify.BannerLayer = mBannerLayer;
					oKnowledgeUI_Modify.GotoBannerLayerBookmark = mGotoBannerLayerBookmark;
				}
				oKnowledgeUI_Modify.RedirectBack = GetQueryString("RedirectBack");
				oKnowledgeUI_Modify.Menu = Menu;

				oKnowledgeUI_Modify.DataBind();

								
                
				// 按钮="修改"
				oSubmitButton = new PortalComponent.UI.SubmitButton(
					BaseUrl,
					new string[, ] { {"submitModify", PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyCaption", "修改")}
								   , {"submitModifyAndReturn", PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ButtonModifyAndReturnCaption", "修改并返回")}
					},
					"width='100%' border='0' cellspacing='0' cellpadding='0'"
					);


				// 运行 FORM POST 的URL
				string strFormActionAddon;
				// The post carries both banner values back because Page_Load reads them from the
				// query on the ModifyDataPost request, and BannerLayer2Save is the value that gets
				// saved.
				strFormActionAddon = "";
				if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectoryAdmin
					|| mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory )
					strFormActionAddon = string.Format(
						"&BannerLayer={0}&BannerLayer2Save={1}", 
						Server.UrlEncode(mBannerLayer), 
						Server.UrlEncode(mBannerLayer2Save) );

				// 运行 FORM POST 的URL
				strFormAction = string.Format(
					"{0}&KnowledgeDirectory={1}&KnowledgeItem={2}&OnPageModifyPageDirectory={3}&FromTree={4}{5}#UiBookmark",
					PortalComponent.CommonHelper.AttachPageMode2Url(ThisContextPage, PortalComponent.PageModeEnum.ModifyDataPost), 
					Server.UrlEncode(((KnowledgeDirectoryEnum)mKnowledgeDirectory).ToString()), 
					mKnowledgeItem.ToString(), 
					mOnPageModifyPageDirectory.ToString(),
					mFromTree.ToString(),
					strFormActionAddon );
				
				// The action is HTML-escaped below because it sits inside a single-quoted
				// attribute. The onsubmit handler calls KnowledgeInputValidate(), and a false
				// return cancels the post.
				strFormAction = PortalComponent.CommonHelper.AttachPrintFriendly2Url(strFormAction, CurrentBase.PrintFriendly);
				
				// 运行 FORM POST 的JavaScript   								
				strFormOnSubmit = "javascript:return KnowledgeInputValidate();";
				
				// 页面的输出
				sbText.AppendFormat("<form enctype='multipart/form-data' name='formModifyKnowledge' id='formModifyKnowledge' method='post' action='{0}' onsubmit='{1}'>\n"
					, PortalComponent.CommonHelper.HtmlEscape(strFormAction)
					, strFormOnSubmit );



				// 插入 内容管理表单
				sbText.Append( oKnowledgeUI_Modify.Render() );


				// 插入 按钮="修改" 
				sbText.Append( oSubmitButton.Render() );


				sbText.Append("</form>\n\n");
				sbText.Append("<br/>\n");
                               
				Response.Write(sbText.ToString());

			}
			catch ( Exception exp )
			{
				PortalComponent.UI.ErrorReport oErrorReport_AddUserInterFace;
				oErrorReport_AddUserInterFace = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString("ModifyKnowledge_ASPX_UserInterFace_ErrorTitle", "修改内容"), exp.Message + exp.StackTrace );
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
			// Registered before PageFrameOpen renders PageOpen. Besides the common scripts, this
			// page adds the knowledge validation, page-directory name cleaning and jQuery scripts.
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "Admin/Knowledge/KnowledgeInputValidate.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "Admin/Knowledge/PageDirectoryNameClean.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js") );

			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js") );
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js") );

			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript(BaseUrl, "jQuery.js") );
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
			// Written last, so any lightbox error set by either handler is included.
			Response.Write( PageClose.Render() );
		}
		#endregion

	}
}
