/*
 * Builds the HTML for the admin console overview from the first main menu in Menu that is flagged
 * as an admin menu. Render() turns each of its submenus not flagged Overview into a numbered title
 * bar and link panel, then adds inline script that shows one panel at a time. Render(name) outputs
 * only the one submenu whose name matches, with no numbering and no script. Menu must be set
 * before either call, and both calls return an exception's message in place of markup.
 */
using System;
using System.Text;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Menu;


namespace PortalComponent.UI.Admin
{
	public class OverviewUI : PortalComponentBase
	{
		private string mClientImagesLogicalPath = "";

		/// <summary>
		/// 客户端的图片相对路径，可以空串。例如：用户的表情符号相对路径。
		/// pClientImagesPath 如果不为空串，应该以"/"开头，以"/"结尾，例如"/testlogicalpath/testlogicalpath/Images/"。
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get
			{
				return this.mClientImagesLogicalPath;
			}
			set
			{
				this.mClientImagesLogicalPath = value;
			}
		}

		/// <summary>
		/// Must be assigned before Render; if it is null, the resulting exception is caught and its
		/// message is returned as the page output.
		/// </summary>
		public Menu.Menu Menu = null;

		public OverviewUI() {}
		/// <summary>
		/// BaseUrl is placed directly before "Images/Admin/" in every image path, so "/portal/"
		/// yields "/portal/Images/Admin/Bullet.gif".
		/// </summary>
		public OverviewUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
		{
			this.UserName = pUserName;
			this.BaseUrl = pBaseUrl;
			this.ThisContextPage = pThisContextPage;
			this.mClientImagesLogicalPath = pClientImagesLogicalPath;
		}

		public string Render()
		{
			string strReturn = "";
			try
			{
			//设计对象
			StringBuilder strb = new StringBuilder("");
			
			//步骤1:头
			strb.AppendFormat("<span class='Code' style='padding:0px;'> \n");
			
			//步骤2:体
			int SubMenssageCounter = 0;
			// Only the first submenu written gets margin-top:0px, so the first title sits flush
			// with the top of the span.
			string strTopMostMenu = "";
			// Only the first main menu with IsAdminMenu is rendered, because of the break after
			// its submenus; any later admin menus are ignored.
			foreach (MainMenu mainMenu in this.Menu.MainMenus)
			{
				//是否是管理菜单
				if (mainMenu.IsAdminMenu == true)
				{
					foreach (SubMenu subMenu in mainMenu.SubMenus)
					{
						// SubMenssageCounter counts only the submenus written here, so the third
						// included submenu gets ids tableAdminConsoleTitleContainer3 and
						// divAdminConsoleContainer3, and clicking its title calls
						// AdminMenuToggle(3).
						if (subMenu.Overview == false)
						{
							//增加菜单计数对象
							SubMenssageCounter += 1;

							//应用样式
							if (SubMenssageCounter == 1)
								strTopMostMenu = "style='margin-top:0px;'";
							else
								strTopMostMenu = "";

							//输出出题
							strb.AppendFormat("<table id='tableAdminConsoleTitleContainer{0}' class='AdminConsoleTitleContainer' {1}><tr><td class='AdminConsoleTitleContainer'><table class='AdminConsoleTitle' cellspacing='0' cellpadding='0'><tr><td class='AdminConsoleTitleLegend'><img class='AdminConsoleTitleLegend' src='{2}Images/Admin/{3}.gif' onclick='javascript:AdminMenuToggle({0});' /></td><td class='AdminConsoleTitleCaption' onclick='javascript:AdminMenuToggle({0});'>{4}</td></tr></table></td></tr></table> \n", 
								SubMenssageCounter, strTopMostMenu, BaseUrl, subMenu.Name, subMenu.Title);
							
							//输出正文
							StringBuilder strbtemplate = new StringBuilder("");
							foreach (PageMenu pageMenu in subMenu.PageMenus)
							{
								// Page entries flagged Overview are left out of the panel, while
								// the other entries become bulleted links.
								if (pageMenu.Overview == false)
									strbtemplate.AppendFormat("<div class='AdminConsole' style='background:url({0}Images/Admin/Bullet.gif) left center no-repeat;'><a class='AdminConsole' href='{1}'>{2}</a></div>", BaseUrl, pageMenu.Url, pageMenu.Title);
							}
							
							// subMenu.Name selects both the title icon (Name.gif) and the panel
							// background (Name-background.gif), so each submenu name needs both
							// images.
							strb.AppendFormat("<div id='divAdminConsoleContainer{0}' class='AdminConsoleContainer'><table class='AdminConsoleContainer'><tr><td class='AdminConsoleContainer' style='background:url({1}Images/Admin/{2}-background.gif) right bottom no-repeat;'>{3}</td></tr></table></div> \n",
								SubMenssageCounter, BaseUrl, subMenu.Name, strbtemplate.ToString());

						}
					}
					
					//退出管理菜单循环
					break;
				}
			}

			//步骤2.5:尾				
			strb.AppendFormat("</span> \n\n");

			strb.Append("\n\n");
            
			//步骤3:改变菜单开启
			strb.Append("<script type='text/javascript'> \n");
			strb.Append("<!-- <![CDATA[ \n");
			strb.Append("function AdminMenuToggle(ActiveSubMenuSerial) \n");
			strb.Append("{ \n");
			// The loop bound is the final server-side count, so the script visits every panel id
			// from 1 to N; with zero submenus the loop body never runs.
			strb.AppendFormat("for (var i=1; i<={0}; i++) \n", SubMenssageCounter);
			strb.Append("{ \n");
			// Every panel is faded out first and the chosen one is then faded in, so exactly one
			// panel stays open.
			strb.Append("ObjectFadeout(\"divAdminConsoleContainer\"+i,0,\"block\");  \n");
			strb.Append("} \n");
			strb.Append("ObjectFadein(\"divAdminConsoleContainer\"+ActiveSubMenuSerial,0,\"block\");  \n");
			strb.Append("} \n");
			// Runs as soon as the page is parsed and opens the first panel by default.
			strb.Append("AdminMenuToggle(1);  \n");
			strb.Append("// ]]> --> \n");
			strb.Append("</script> \n\n");

			strReturn = strb.ToString();
			
			}
			catch (Exception ex)
			{
				// A failure yields the exception text as the output, so callers always get a
				// string back.
				strReturn = ex.Message;
			}

			return strReturn;	
		}

		/// <summary>
		/// Matches the submenu name after trimming and lowercasing both sides, so " Users " matches
		/// "users", and stops at the first match. Without a match only the empty span is returned.
		/// The output has no ids or toggle script.
		/// </summary>
		public string Render(string pSubMenuName)
		{
			string strReturn = "";
			try
			{
			//设计对象
			StringBuilder strb = new StringBuilder("");
			
			//步骤1:头
			strb.AppendFormat("<span class='Code' style='padding:0px;'> \n");
			
			//步骤2:体
			foreach (MainMenu mainMenu in this.Menu.MainMenus)
			{
				//是否是管理菜单
				if (mainMenu.IsAdminMenu == true)
				{
					foreach (SubMenu subMenu in mainMenu.SubMenus)
					{
						if (subMenu.Name.Trim().ToLower() == pSubMenuName.Trim().ToLower())
						{
							//输出出题
							strb.AppendFormat("<table id='tableAdminConsoleTitleContainer' class='AdminConsoleTitleContainer'><tr><td class='AdminConsoleTitleContainer'><table class='AdminConsoleTitle' cellspacing='0' cellpadding='0'><tr><td class='AdminConsoleTitleLegend'><img class='AdminConsoleTitleLegend' src='{0}Images/Admin/{1}.gif' /></td><td class='AdminConsoleTitleCaption' >{2}</td></tr></table></td></tr></table> \n", 
								BaseUrl, subMenu.Name, subMenu.Title);
							
							//输出正文
							StringBuilder strbtemplate = new StringBuilder("");
							foreach (PageMenu pageMenu in subMenu.PageMenus)
							{
								if (pageMenu.Overview == false)
									strbtemplate.AppendFormat("<div class='AdminConsole' style='background:url({0}Images/Admin/Bullet.gif) left center no-repeat;'><a class='AdminConsole' href='{1}'>{2}</a></div>", BaseUrl, pageMenu.Url, pageMenu.Title);
							}
							
							strb.AppendFormat("<table class='AdminConsoleContainer'><tr><td class='AdminConsoleContainer' style='background:url({0}Images/Admin/{1}-background.gif) right bottom no-repeat;'>{2}</td></tr></table> \n",
								BaseUrl, subMenu.Name, strbtemplate.ToString());
							break;
						}
					}
					
					//退出管理菜单循环
					break;
				}
			}

			//步骤2.5:尾				
			strb.AppendFormat("</span> \n\n");

			strReturn = strb.ToString();
			
			}
			catch (Exception ex)
			{
				strReturn = ex.Message;
			}

			return strReturn;	
		}
	}
}
