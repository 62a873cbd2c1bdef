/*
 * Serves the AJAX requests of a jQuery file tree that lists communities and their forums in the
 * admin area, writing HTML list fragments straight to the response. Page_Load reads the tree's
 * posted "dir" value to choose between listing every community menu and listing the forums under
 * one community. Query-string options can add radio buttons at one level, or per-node hover action
 * menus in edit mode. Each community node carries a rel of "Forum:{Item}/", so expanding it posts
 * that value back and this same page then lists that community's forums. In edit mode the hover
 * panels are collected while the nodes are written and are emitted after the list.
 */
using System;
using PortalComponent;
using PortalComponent.UI.Page;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using System.Text;
using System.Text.RegularExpressions;

namespace Portal.Admin.Community
{
	///	<summary>
	///	获取社区/论坛树节点
	///	</summary>
	public class RetrieveCommunityTree: Portal.Admin.Template
	{
		#region WebForm Designer generated code
		/// <summary>
		/// Wires Page_Load and sets the login and admin flags before the base class's OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: 该调用是 ASP.NET WebForm 设计器所必需的。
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
			NeedLogin=true;
			NeedAdmin=true;
			NeedAdminEditor=false;
		}
		#endregion

		#region 页面初始化处理
		//页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			//获取当前在数据权限中控制的菜单的排序名称
			string myActivePageMenuName=this.ActivePageMenuName;
			
			//获取操作定制状态判断值
			bool EditTool=CommonHelper.ReplaceNullBool(GetQueryString("EditTool","false"),false);

			//是否为单选社区/论坛树
			CommunityTreeRadioOptionEnum CommunityTreeRadioOption=(CommunityTreeRadioOptionEnum)Enum.Parse(typeof(CommunityTreeRadioOptionEnum),GetQueryString("CommunityTreeRadioOption","None"),true);

			//源单选ID
			int SelectedRadioID=CommonHelper.ReplaceNullInt(GetQueryString("SelectedRadioID","0"));

			//传入的初始根下目录类型
			CommunityDirectoryEnum SourceCommunityDirectory=(CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum),GetQueryString("SourceCommunityDirectory","Community"),true);

			//传入的初始根目录项
			int SourceCommunityItem=CommonHelper.ReplaceNullInt(GetQueryString("SourceCommunityItem","0"));

			//传入的初始根论坛的根目录项
			int SourceParent=CommonHelper.ReplaceNullInt(GetQueryString("SourceParent","0"));

			// Collects the edit-mode hover panels for every node, kept apart from the list items
			// so they can be written after the list instead of inside it.
			StringBuilder sbFreeMenu=new StringBuilder("");

			//当前请求的目录类型
			CommunityDirectoryEnum CommunityDirectory=CommunityDirectoryEnum.Community;
			//当前请求的目录项
			int CommunityRoot=0;
			//当前请求的页码
			int CurrentPage=1;

			//获取树控件传入的目录参数
			string CommunityTreeParam=CommonHelper.Unescape(Request.Form["dir"]);
			// A request with no posted dir field is sent to ShowCommunityTree.aspx; Redirect with
			// true ends the response, so the code below only runs when dir was posted.
			if(CommunityTreeParam==null)
			{
				CommunityTreeParam="";
				Response.Redirect(CommonHelper.AttachMenuContextPageMode2Url("ShowCommunityTree.aspx",this.ActivePageMenuName,PageModeEnum.CrossBrowserDialog),true);
			}

			// An empty dir lists the top level, which is all community menus.
			if(CommunityTreeParam.Length<=0)
			{
				CommunityDirectory=CommunityDirectoryEnum.Community;
				CommunityRoot=0;
			}
			else
			{
				try
				{
					// The first case-insensitive "Community" or "Forum" in dir picks the level;
					// when neither occurs, Match yields an empty Value, Enum.Parse throws, and the
					// catch falls back to Community.
					CommunityDirectory=(CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum),Regex.Match(CommunityTreeParam,"Community|Forum",RegexOptions.IgnoreCase).Value,true);
				}
				catch
				{
					CommunityDirectory=CommunityDirectoryEnum.Community;
				}
				// Takes the digits right after "Community:" or "Forum:" as the parent item, so
				// "Forum:5/" gives 5; when there are no such digits, the ReplaceNullInt default
				// gives 0.
				CommunityRoot=CommonHelper.ReplaceNullInt(Regex.Match(CommunityTreeParam,@"(?<=(?:Community|Forum)\:)\d+(?=<%p\d+%>)*",RegexOptions.IgnoreCase).Value,0);
			}

			CurrentPage=CommonHelper.ReplaceNullInt(Regex.Match(CommunityTreeParam,@"(?<=<%p)\d+(?=%>)",RegexOptions.IgnoreCase).Value,1);

			// A dir carrying a "<%pN%>" page marker gets bare li items with no wrapper; without
			// the marker the items are wrapped in a hidden ul, and the matching closing tag is
			// written after the switch under the same test.
			if(!Regex.IsMatch(CommunityTreeParam,@"<%p\d+%>",RegexOptions.IgnoreCase))
			{
				Response.Write("<ul class=\"jqueryFileTree\" style=\"display: none;\"> \n");
			}

			// EditTree_Image stays empty, so its placeholder in the node anchors adds nothing to
			// the markup.
			string EditTree_Image="";

			switch(CommunityDirectory)
			{
				case CommunityDirectoryEnum.Community:
					// Every main menu flagged as a community becomes one top-level node, in
					// Menu.MainMenus order.
					foreach(MainMenu myMainMenu in Menu.MainMenus) 
					{
						if(myMainMenu.IsCommunityMenu)
						{
							//设置隐藏类型属性
							string myhidden="";
							// Hidden menus stay listed but are drawn at 60% opacity; the forum
							// branch below uses the same style string for hidden forums.
							if(myMainMenu.Hidden)
							{
								myhidden="style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
							}

							string TreeRadioOption="";
							string NoTitle=ReflectionMethods.NoTitle(myMainMenu.Title);

							// Radio buttons appear only at the level the caller asked for,
							// Community here and Forum in the forum branch. They all share the
							// name radioCommunityItem, so only one can be selected, and clicking
							// one copies its item into the hiddenReturnValue element. The button
							// whose Item equals SelectedRadioID is pre-checked.
							if(CommunityTreeRadioOption==CommunityTreeRadioOptionEnum.Community)
							{
								string TreeRadioOptionChecked="";
								if(SelectedRadioID==myMainMenu.Item)
								{
									TreeRadioOptionChecked="checked";
								}

								TreeRadioOption=String.Format("<input type='radio' id='radioCommunityItemCommunity{0}' name='radioCommunityItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {1} />",myMainMenu.Item.ToString(),TreeRadioOptionChecked);
							}

							if(!EditTool)
							{
								StringBuilder swNodeBegin=new StringBuilder("");
								swNodeBegin.Append("<li class=\"directory collapsed\">");
								// The rel "Forum:{Item}/" is what the tree posts back as dir when
								// this node is expanded; with Item 5, the next request parses
								// Forum and root 5 and lists that community's forums.
								swNodeBegin.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" {5} {2}>{3}</a>{4}",CommunityDirectoryEnum.Forum.ToString(),myMainMenu.Item.ToString(),myhidden,NoTitle,TreeRadioOption,EditTree_Image);
								swNodeBegin.Append("</li>\n\n");
								Response.Write(swNodeBegin.ToString());
							}
							else
							{
								// Lowercased to "main", this value is passed to show_free_menu;
								// the panel, cell and icon ids all end in _main_{Item}, which lets
								// each anchor's hover find its own panel.
								Free_Menu_Type_Enum FreeMenuType=Free_Menu_Type_Enum.Main;

								// Every action page gets the active menu context and dialog page
								// mode, except delete, which points to ShowCommunityTree.aspx in
								// Modal mode.
								string MenuEditUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ModifyCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuHideUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/HideCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuShowUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuUpUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuDownUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuDeleteUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunityTree.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.Modal);
								string MenuAddUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/AddCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);

								// Up and down share OrderCommunity.aspx and differ only by
								// Action=-1 or 1. The add link goes to AddCommunity.aspx with
								// directory Forum and Parent set to this community's Item.
								MenuEditUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuEditUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuHideUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuHideUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuShowUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuShowUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuUpUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=-1&FromTree=true#UiBookmark",MenuUpUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuDownUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=1&FromTree=true#UiBookmark",MenuDownUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuDeleteUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuDeleteUrl,CommunityDirectoryEnum.Community,myMainMenu.Item);
								MenuAddUrl=string.Format("{0}&CommunityDirectory={1}&Parent={2}&FromTree=true#UiBookmark",MenuAddUrl,CommunityDirectoryEnum.Forum,myMainMenu.Item);
								
								// Hovering over the panel itself calls keep_free_menu and leaving
								// it calls hide_free_menu, so the menu stays open while the
								// pointer moves from the node into the panel.
								string Free_menu_panel_main_hide_js=string.Format("hide_free_menu(\"free_menu_panel_main_{0}\");",myMainMenu.Item);
								string Free_menu_panel_main_keep_js=string.Format("keep_free_menu(\"free_menu_panel_main_{0}\");",myMainMenu.Item);

								sbFreeMenu.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_main_center' id='free_menu_panel_main_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_main_center' id='free_menu_panel_cell_main_{0}'>",myMainMenu.Item,Free_menu_panel_main_keep_js,Free_menu_panel_main_hide_js);
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuEditUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditCommunity_Description","编辑当前社区"));
								// Only one of the hide and show links is offered, chosen by the
								// menu's current Hidden flag.
								if(!myMainMenu.Hidden)
								{
									sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuHideUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideCommunity_Description","隐藏当前社区"));
								}
								else
								{
									sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuShowUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowCommunity_Description","显示当前社区"));
								}
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuUpUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpCommunity_Description","将当前社区前移"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuDownUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownCommunity_Description","将当前社区后移"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuDeleteUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteCommunity_Description","删除当前社区"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>",MenuAddUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_AddForum_Description","在当前社区下添加论坛"));
								sbFreeMenu.AppendFormat("</td></tr></table></div>");

								StringBuilder swNodeBegin=new StringBuilder("");
								swNodeBegin.Append("<li class=\"directory collapsed\" style='background-position:left 7px;'>\n");
								// The dropdown icon's src is built from the HTML-escaped BaseUrl.
								swNodeBegin.AppendFormat("<a href=\"#\" rel=\"{0}:{1}/\" onmouseover='javascript:show_free_menu(\"free_menu_icon_main_{1}\",\"free_menu_panel_main_{1}\",\"free_menu_panel_cell_main_{1}\",\"{2}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_main_{1}\");' {3}>{4}</a><img class='dropMenuIcon' id='free_menu_icon_main_{1}' src='{5}JavaScript/jQueryFileTree/images/dropdown.gif' />\n",CommunityDirectoryEnum.Forum.ToString(),myMainMenu.Item.ToString(),FreeMenuType.ToString().ToLower(),myhidden,NoTitle,CommonHelper.HtmlEscape(BaseUrl));
								swNodeBegin.Append("</li>\n");
								Response.Write(swNodeBegin.ToString());
							}
						}
					}

					break;

				case CommunityDirectoryEnum.Forum:
					// mySubMenus stays null when no community menu has an Item equal to
					// CommunityRoot, and then this branch writes an empty list.
					SubMenus mySubMenus=null;
					MainMenu myParentMainMenu=null;
					foreach(MainMenu myMainMenu in Menu.MainMenus) 
					{
						// The first matching community wins, because break stops the scan.
						if(myMainMenu.IsCommunityMenu && myMainMenu.Item==CommunityRoot)
						{
							mySubMenus=myMainMenu.SubMenus;
							myParentMainMenu=myMainMenu;
							break;
						}
					}
					
					if(mySubMenus!=null && mySubMenus.Count>0)
					{
						foreach(SubMenu mySubMenu in mySubMenus) 
						{
							//设置隐藏类型属性
							string myhidden="";
							if(mySubMenu.Hidden)
							{
								myhidden="style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
							}

							string TreeRadioOption="";
							string NoTitle=ReflectionMethods.NoTitle(mySubMenu.Title);

							if(CommunityTreeRadioOption==CommunityTreeRadioOptionEnum.Forum)
							{
								string TreeRadioOptionChecked="";
								if(SelectedRadioID==mySubMenu.Item)
								{
									TreeRadioOptionChecked="checked";
								}

								TreeRadioOption=String.Format("<input type='radio' id='radioCommunityItemForum{0}' name='radioCommunityItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' {1} />",mySubMenu.Item.ToString(),TreeRadioOptionChecked);
							}

							if(!EditTool)
							{
								StringBuilder swNodeBegin=new StringBuilder("");
								// Forums are leaf "file" nodes with an empty rel, so the tree
								// offers no further expansion below them.
								swNodeBegin.Append("<li class=\"file forum\">");
								swNodeBegin.AppendFormat("<a href=\"#\" rel=\"\" {3} {0}>{1}</a>{2}",myhidden,ReflectionMethods.NoTitle(NoTitle),TreeRadioOption,EditTree_Image);
								swNodeBegin.Append("</li>\n");
								Response.Write(swNodeBegin.ToString());
							}
							else
							{
								// The forum panel follows the community pattern with _forum_ ids
								// and the "forum" type, but it has no add link and offers a move
								// link instead.
								Free_Menu_Type_Enum FreeMenuType=Free_Menu_Type_Enum.Forum;

								string MenuEditUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ModifyCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuHideUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/HideCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuShowUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuUpUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuDownUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/OrderCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);
								string MenuDeleteUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/ShowCommunityTree.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.Modal);
								string MenuMoveUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Community/MoveCommunity.aspx",BaseUrl),myActivePageMenuName,PageModeEnum.CrossBrowserDialog);

								MenuEditUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuEditUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								MenuHideUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuHideUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								MenuShowUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuShowUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								MenuUpUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=-1&FromTree=true#UiBookmark",MenuUpUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								MenuDownUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Action=1&FromTree=true#UiBookmark",MenuDownUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								MenuDeleteUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=true#UiBookmark",MenuDeleteUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item);
								// The move URL also carries the forum's current Parent community.
								MenuMoveUrl=string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Parent={3}&FromTree=true#UiBookmark",MenuMoveUrl,CommunityDirectoryEnum.Forum,mySubMenu.Item,mySubMenu.Parent);

								string Free_menu_panel_forum_hide_js=string.Format("hide_free_menu(\"free_menu_panel_forum_{0}\");",mySubMenu.Item);
								string Free_menu_panel_forum_keep_js=string.Format("keep_free_menu(\"free_menu_panel_forum_{0}\");",mySubMenu.Item);

								sbFreeMenu.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_forum_center' id='free_menu_panel_forum_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_forum_center' id='free_menu_panel_cell_forum_{0}'>",mySubMenu.Item,Free_menu_panel_forum_keep_js,Free_menu_panel_forum_hide_js);
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuEditUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_EditForum_Description","编辑当前论坛"));
								if(!mySubMenu.Hidden)
								{
									sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuHideUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_HideForum_Description","隐藏当前论坛"));
								}
								else
								{
									sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuShowUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_ShowForum_Description","显示当前论坛"));
								}
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuUpUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderUpForum_Description","将当前论坛前移"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuDownUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_OrderDownForum_Description","将当前论坛后移"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuDeleteUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_DeleteForum_Description","删除当前论坛"));
								sbFreeMenu.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>",MenuMoveUrl,CommonHelper.GetResourceString("Menu_CS_RenderNavigationMenu_MoveForum_Description","移动当前论坛到别的社区"));
								sbFreeMenu.AppendFormat("</td></tr></table></div>");

								StringBuilder swNodeBegin=new StringBuilder("");
								swNodeBegin.Append("<li class=\"file forum\" style='background-position:left 7px;'>\n");
								swNodeBegin.AppendFormat("<a href=\"#\" rel=\"\" onmouseover='javascript:show_free_menu(\"free_menu_icon_forum_{0}\",\"free_menu_panel_forum_{0}\",\"free_menu_panel_cell_forum_{0}\",\"{1}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_forum_{0}\");' {2}>{3}</a><img class='dropMenuIcon' id='free_menu_icon_forum_{0}' src='{4}JavaScript/jQueryFileTree/images/dropdown.gif' />\n",mySubMenu.Item.ToString(),FreeMenuType.ToString().ToLower(),myhidden,NoTitle,CommonHelper.HtmlEscape(BaseUrl));
								swNodeBegin.Append("</li>\n");
								Response.Write(swNodeBegin.ToString());
							}
						}
					}

					break;
			}

			// Closes the ul that was opened above under the same page-marker condition.
			if(!Regex.IsMatch(CommunityTreeParam,@"<%p\d+%>",RegexOptions.IgnoreCase))
			{
				Response.Write("</ul>");
			}

			// Panel markup exists only in edit mode with at least one node; it is written after
			// the list so it does not sit inside the ul markup.
			string FreeMenu=sbFreeMenu.ToString();
			if(FreeMenu.Trim().Length>0)
			{
				Response.Write(FreeMenu);
			}
		}
		#endregion

		#region 页面框架处理
		//页面框架初始化
		void PageFrameInitialization()
		{

		}

		//页面框架起始部分放置
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render(true));
		}

		//页面框架结尾部分放置
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render(true));
		}
		#endregion
	}
}
