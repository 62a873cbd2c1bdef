using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Data.SqlTypes;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Admin;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.LayoutTemplates
{
	public class LayoutTemplate2 : PortalComponentBase
	{
		/// <summary>
		/// Every render method dereferences this menu and its ActivePageMenu, so it must be set
		/// before any of them runs. The parameterless constructor leaves it null.
		/// </summary>
		private Menu.Menu mMenu = null;
		public Menu.Menu Menu { get { return mMenu; } set { mMenu = value; } }

		private string mWholeUrl = "";
		public string WholeUrl { get { return mWholeUrl; } set { mWholeUrl = value; } }

		private string mClientImagesLogicalPath = "";
		public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }

		/// <summary>
		/// One of the two flags that select the layout without side bar. It is set by a constructor
		/// for a fixed list of system pages, and either it or ActivePageMenu.PageMenuHide being
		/// true is enough.
		/// </summary>
		private bool mPageMenuHide = false;
		public bool PageMenuHide { get { return mPageMenuHide; } set { mPageMenuHide = value; } }

		private bool mPrintFriendly = false;
		public bool PrintFriendly { get { return mPrintFriendly; } set { mPrintFriendly = value; } }

		/// <summary>
		/// Gates the FastTag side bar panel together with the FastTagHidden option. Only the first
		/// full constructor assigns it, so after the second one it remains false unless the
		/// property is set.
		/// </summary>
		private bool mFastTag = false;
		public bool FastTag { get { return mFastTag; } set { mFastTag = value; } }

		/// <summary>
		/// Logo markup placed inside the logo link in the default logo cell; it is appended into
		/// the output as given.
		/// </summary>
		private string mLogo = "";
		public string Logo { get { return mLogo; } set { mLogo = value; } }

		/// <summary>
		/// Banner markup appended after the administrator texture UI in every banner cell, whether
		/// the banner sits in the top area or inside the content cell.
		/// </summary>
		private string mBanner = "";
		public string Banner { get { return mBanner; } set { mBanner = value; } }

		private string mCopyrightIcon = "";
		public string CopyrightIcon { get { return mCopyrightIcon; } set { mCopyrightIcon = value; } }

		/// <summary>
		/// Markup appended into the page bar cell by RenderPageClose in every page bar variant.
		/// </summary>
		private string mPageBar = "";
		public string PageBar { get { return mPageBar; } set { mPageBar = value; } }

		/// <summary>
		/// Looked up by region keys such as "LogoSystemMenuContainerCenterAction". For each region,
		/// the Action entry goes among the td attributes and the UI entry at the start of the cell
		/// content. Both are read only when the user is an administrator and
		/// ShowFreeTextureElementUploads is "true".
		/// </summary>
		private PortalHashTable mTextureElementUploads = new PortalHashTable();
		public PortalHashTable TextureElementUploads { get { return mTextureElementUploads; } set { mTextureElementUploads = value; } }

		/// <summary>
		/// Leaves every field at its initializer, including a null menu, so Menu must be assigned
		/// before any render method is called.
		/// </summary>
		public LayoutTemplate2()
		{
		}

		public LayoutTemplate2(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pWholeUrl, string pClientImagesLogicalPath, bool pPrintFriendly, bool pFastTag, string pLogo, string pBanner, PortalHashTable pTextureElementUploads)
		{
			UserName = pUserName;
			mMenu = pMenu;
			BaseUrl = pBaseUrl;
			mWholeUrl = pWholeUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mPrintFriendly = pPrintFriendly;
			mFastTag = pFastTag;
			mLogo = pLogo;
			mBanner = pBanner;
			mTextureElementUploads = pTextureElementUploads;

			// The active page name is compared with the string names of seven
			// SystemPageMenuNameEnum values. A match forces the layout without side bar regardless
			// of the page's own PageMenuHide flag. pMenu is dereferenced here, so passing null
			// throws NullReferenceException.
			if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
			{
				mPageMenuHide = true;
			}
		}

		public LayoutTemplate2(string pUserName, Menu.Menu pMenu, string pBaseUrl, string pClientImagesLogicalPath, bool pPrintFriendly, string pCopyrightIcon, string pPageBar, PortalHashTable pTextureElementUploads)
		{
			UserName = pUserName;
			mMenu = pMenu;
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mPrintFriendly = pPrintFriendly;
			mCopyrightIcon = pCopyrightIcon;
			mPageBar = pPageBar;
			mTextureElementUploads = pTextureElementUploads;

			// Same seven-name check as the other constructor, so both construction paths agree on
			// when the side bar is suppressed.
			if (pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Search.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_SiteMap.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Register.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_System_Entry.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Modify_AdminMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_MainMenu.ToString() || pMenu.ActivePageMenuName == SystemPageMenuNameEnum.System_Add_Community.ToString())
			{
				mPageMenuHide = true;
			}
		}

		/// <summary>
		/// Builds the markup that precedes the page content, in top-to-bottom order. It writes the
		/// logo row and the strip under the logo, then the main menu and banner in the order chosen
		/// by LayoutOrder. It then opens the content container cell, adds an optional breadcrumb,
		/// and starts the content table with the side bar and content area. The string ends inside
		/// an open cell that RenderPageClose must close.
		/// </summary>
		public string RenderPageOpen()
		{
			StringBuilder lHtml = new StringBuilder("");

			// Opens the body, the WorkPlace table with its row and cell, and the WorkTable. The
			// last two lines of RenderPageClose close the WorkTable and then the WorkPlace cell,
			// row and table.
			lHtml.Append("<body class='NormalPage'>\n\n");
			lHtml.Append("<table class='WorkPlace' id='WorkPlace' cellspacing='0' cellpadding='0'><tr><td>\n");
			lHtml.Append("<table class='WorkTable' id='WorkTable' cellspacing='0' cellpadding='0'>\n\n");

			// When the active page hides the logo, only a separator image row is written in place
			// of the logo and system menu.
			if(mMenu.ActivePageMenu.LogoHide == false)
			{
				string lLogoSystemMenuContainerCenterAction = "";
				string lLogoSystemMenuContainerCenterUI = "";

				// This administrator texture check repeats for every region. Only UserAdmin equal
				// to 1 together with the option "true" (trimmed, any case) fills the Action and UI
				// strings. Otherwise both stay empty and the cell renders with no extra attributes
				// or leading markup.
				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lLogoSystemMenuContainerCenterAction = (string)TextureElementUploads["LogoSystemMenuContainerCenterAction"];
					lLogoSystemMenuContainerCenterUI = (string)TextureElementUploads["LogoSystemMenuContainerCenterUI"];
				}

				// The logo cell is left open here; the logo content is appended below and the cell
				// is closed after it.
				lHtml.AppendFormat("<tr><td class='LogoSystemMenuContainer' id='LogoSystemMenuContainerCenter' {0}>{1}\n\n", lLogoSystemMenuContainerCenterAction, lLogoSystemMenuContainerCenterUI);

				// BaseUrl is concatenated directly before "Images/Separator.gif" with no slash
				// inserted, so any separator must come from BaseUrl itself.
				lHtml.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n", BaseUrl);

				// A non-blank LogoCustomizedContent replaces the default logo and system menu
				// table entirely. It is resolved through KnowledgeReference with the current user,
				// URLs and menu.
				string lLogoCustomizedContent = CommonHelper.GetOption("LogoCustomizedContent");

				if(lLogoCustomizedContent.Trim().Length > 0)
				{
					KnowledgeReference lKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, lLogoCustomizedContent, "");

					lHtml.Append(lKnowledgeReference.ResolveKnowledgeReference());
				}
				else
				{
					string lTableJoin = "width='100%' border='0' cellspacing='0' cellpadding='0'";

					lHtml.AppendFormat("<table id='tableLogoSystemMenu' {0}>\n", lTableJoin);
					lHtml.Append("<tr>\n");

					// Only the exact text "false" gives a plain logo cell. Any other value,
					// including an empty option, takes the layered branch with an absolutely
					// positioned div.
					if(CommonHelper.GetOption("LogoLayered").Trim().ToLower() == "false")
					{
						lHtml.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'>\n");
						lHtml.AppendFormat("<a class='Icon' href='http://{0}'>{1}</a>\n", CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
						lHtml.Append("</td>\n");
					}
					else
					{
						lHtml.Append("<td class='Logo' id='Logo' style='white-space:nowrap;'> \n");
						// LogoOffset is read as a multi-part option: its instance 0 becomes
						// margin-top and instance 3 becomes margin-left of the layered div.
						lHtml.AppendFormat("<div id='divLogoLayer' style='position:absolute;margin-top:{0};margin-left:{1};'><a class='Icon' href='http://{2}'>{3}</a></div> \n", CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3), CommonHelper.HtmlEscape(CommonHelper.GetOption("SupportUrl")), mLogo);
						lHtml.Append("</td> \n");
					}

					lHtml.Append("<td class='SystemMenu'>\n");
					// The system menu sits in a second cell of the same row, after the logo cell.
					lHtml.AppendFormat("{0}\n", mMenu.RenderSystemMenu(mWholeUrl));
					lHtml.Append("</td>\n");
					lHtml.Append("</tr>\n");
					lHtml.Append("</table>\n\n");
				}

				lHtml.Append("</td></tr>\n\n");
			}
			else
			{
				// Hidden-logo path: a single row holds just the separator image table, with no
				// logo, system menu or texture entries.
				lHtml.Append("<tr><td>\n");

				lHtml.AppendFormat("<table class='SolidPage' cellspacing='0' cellpadding='0'><tr><td><img class='SolidPage' src='{0}Images/Separator.gif' /></td></tr></table>\n\n", BaseUrl);

				lHtml.Append("</td></tr>\n\n");
			}

			// Height values "0px", "0%" or blank, after trimming, count as no strip. Any other
			// text renders the row, so "0" or "0em" still produces it. The strip is also dropped
			// whenever the active page hides the logo.
			if((CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderLogoHeight").Trim() != "") && mMenu.ActivePageMenu.LogoHide == false)
			{
				string lStripUnderLogoContainerCenterAction = "";
				string lStripUnderLogoContainerCenterUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lStripUnderLogoContainerCenterAction = (string)TextureElementUploads["StripUnderLogoContainerCenterAction"];
					lStripUnderLogoContainerCenterUI = (string)TextureElementUploads["StripUnderLogoContainerCenterUI"];
				}

				lHtml.AppendFormat("<tr><td class='StripUnderLogoContainer' id='StripUnderLogoContainerCenter' {0}>{1}</td></tr>\n\n", lStripUnderLogoContainerCenterAction, lStripUnderLogoContainerCenterUI);
			}

			// Main menu and banner rows are collected in separate builders so that the LayoutOrder
			// option can decide which is appended first.
			StringBuilder lMainMenu = new StringBuilder("");
			StringBuilder lBanner = new StringBuilder("");

			if(mMenu.ActivePageMenu.MainMenuHide == false)
			{
				string lMainMenuContainerCenterAction = "";
				string lMainMenuContainerCenterUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lMainMenuContainerCenterAction = (string)TextureElementUploads["MainMenuContainerCenterAction"];
					lMainMenuContainerCenterUI = (string)TextureElementUploads["MainMenuContainerCenterUI"];
				}

				// MainMenuRenderOption "4" only changes the cell class to
				// MainMenuContainerTexture, and the content that follows matches the other branch.
				// RenderCss gives both classes identical rules.
				if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4")
				{
					lMainMenu.AppendFormat("<tr><td class='MainMenuContainerTexture' id='MainMenuContainerCenter' {0}>{1}\n\n", lMainMenuContainerCenterAction, lMainMenuContainerCenterUI);

					lMainMenu.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());

					// FastSearchPosition "3" places the knowledge search form in the main menu
					// cell. Position "1" puts it in the side bar instead, through RenderSideBar.
					if (CommonHelper.GetOption("FastSearchPosition") == "3")
					{
						// The search form is produced by KnowledgeUI, built with the base class
						// context page and rendered in Query mode.
						Admin.Knowledge.KnowledgeUI lKnowledgeUI = new Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);

						// MainMenuAlign "1" floats the search table right, and any other value
						// floats it left. FastSearchWidth sets its width, and FastSearchOffset
						// instances 0 to 3 fill margin-top, right, bottom and left in that order.
						if (CommonHelper.GetOption("MainMenuAlign") == "1")
						{
							lMainMenu.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", lKnowledgeUI.Render(PageModeEnum.Query));
						}
						else
						{
							lMainMenu.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", lKnowledgeUI.Render(PageModeEnum.Query));
						}
					}
					
					// Closes the main menu cell opened at the start of this branch, after the
					// optional search table.
					lMainMenu.Append("</td></tr>\n\n");
				}
				else
				{
					// Default main menu cell class; apart from the class name this branch writes
					// the same content as the texture branch above.
					lMainMenu.AppendFormat("<tr><td class='MainMenuContainer' id='MainMenuContainerCenter' {0}>{1}\n\n", lMainMenuContainerCenterAction, lMainMenuContainerCenterUI);

					lMainMenu.AppendFormat("{0}\n", mMenu.RenderMainMenuTraditional());

					if (CommonHelper.GetOption("FastSearchPosition") == "3")
					{
						Admin.Knowledge.KnowledgeUI lKnowledgeUI = new Admin.Knowledge.KnowledgeUI(UserName, BaseUrl, ThisContextPage, mClientImagesLogicalPath, KnowledgeDirectoryEnum.Knowledge);

						if (CommonHelper.GetOption("MainMenuAlign") == "1")
						{
							lMainMenu.AppendFormat("<table style='float:right;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", lKnowledgeUI.Render(PageModeEnum.Query));
						}
						else
						{
							lMainMenu.AppendFormat("<table style='float:left;width:{0};margin-top:{1};margin-right:{2};margin-bottom:{3};margin-left:{4};' {5}><tr><td>{6}</td></tr></table>", CommonHelper.GetOption("FastSearchWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("FastSearchOffset"), 3), "border='0' cellspacing='0' cellpadding='0'", lKnowledgeUI.Render(PageModeEnum.Query));
						}
					}

					lMainMenu.Append("</td></tr>\n\n");
				}
			}

			// The strip under the main menu uses the same zero-or-blank height test. It goes into
			// the main menu builder, so it moves with the main menu when LayoutOrder puts the
			// banner first.
			if((CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderMainMenuHeight").Trim() != "") && mMenu.ActivePageMenu.MainMenuHide == false)
			{
				lMainMenu.AppendFormat("<tr><td class='StripUnderMainMenuContainer' id='StripUnderMainMenuContainerCenter'></td></tr>\n\n");
			}

			// The banner appears in the top area only when three conditions hold: BannerHeight is
			// non-zero, BannerPosition is not "2", and the page does not hide it. With position
			// "2" it is drawn inside the content cell instead, by RenderContentOpenArea or by the
			// branch without side bar below.
			if((CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "") && CommonHelper.GetOption("BannerPosition").Trim() != "2" && mMenu.ActivePageMenu.BannerHide == false)
			{
				string lBannerContainerCenterAction = "";
				string lBannerContainerCenterUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
					lBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
				}

				lBanner.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", lBannerContainerCenterAction, lBannerContainerCenterUI, mBanner);
			}

			// The strip under the banner requires its own non-zero height plus every condition
			// that shows the top banner, so it never appears without that banner above it.
			if((CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "") && (CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "") && CommonHelper.GetOption("BannerPosition").Trim() != "2" && mMenu.ActivePageMenu.BannerHide == false)
			{
				lBanner.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
			}

			// LayoutOrder "2" puts the banner above the main menu; any other value, including
			// blank, keeps the main menu first. Example with "2" and both builders filled: banner
			// row, strip under banner, main menu row, strip under main menu.
			if (CommonHelper.GetOption("LayoutOrder").Trim().ToLower() == "2")
			{
				lHtml.Append(lBanner.ToString());
				lHtml.Append(lMainMenu.ToString());
			}
			else
			{
				lHtml.Append(lMainMenu.ToString());
				lHtml.Append(lBanner.ToString());
			}

			// Either suppression flag selects the ContentContainerWithoutSideBar class, and both
			// variants share the id ContentContainerCenter. The cell stays open and is closed by
			// the "</td></tr>" that follows the content table in RenderPageClose.
			if (mPageMenuHide == false && mMenu.ActivePageMenu.PageMenuHide == false)
			{
				string lContentContainerCenterAction = "";
				string lContentContainerCenterUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lContentContainerCenterAction = (string)TextureElementUploads["ContentContainerCenterAction"];
					lContentContainerCenterUI = (string)TextureElementUploads["ContentContainerCenterUI"];
				}

				lHtml.AppendFormat("<tr><td class='ContentContainer' id='ContentContainerCenter' {0}>{1}\n\n", lContentContainerCenterAction, lContentContainerCenterUI);
			}
			else
			{
				string lContentContainerCenterWithoutSideBarAction = "";
				string lContentContainerCenterWithoutSideBarUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lContentContainerCenterWithoutSideBarAction = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarAction"];
					lContentContainerCenterWithoutSideBarUI = (string)TextureElementUploads["ContentContainerCenterWithoutSideBarUI"];
				}

				lHtml.AppendFormat("<tr><td class='ContentContainerWithoutSideBar' id='ContentContainerCenter' {0}>{1}\n\n", lContentContainerCenterWithoutSideBarAction, lContentContainerCenterWithoutSideBarUI);
			}

			// The breadcrumb is drawn above the content table only when the top banner is shown
			// and BreadcrumbStyle is neither "3" nor "4". The opening test in
			// RenderContentOpenArea, and the one in the branch without side bar below, is the
			// exact negation of the option part of this condition. So the breadcrumb is written in
			// exactly one place, or nowhere when the page hides it.
			if((CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "") && CommonHelper.GetOption("BannerPosition").Trim() != "2" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "3" && CommonHelper.GetOption("BreadcrumbStyle").Trim() != "4" && mMenu.ActivePageMenu.BreadcrumbHide == false)
			{
				// This breadcrumb always uses the BreadcrumbContainerWithoutSideBar class and
				// texture keys, and sits in its own full-width table with a bottom row before the
				// content table.
				lHtml.AppendFormat("<table {0}>\n\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");

				string lBreadcrumbContainerWithoutSideBarAction = "";
				string lBreadcrumbContainerWithoutSideBarUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
					lBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
				}

				lHtml.Append("<tr>\n");
				lHtml.AppendFormat("<td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", lBreadcrumbContainerWithoutSideBarAction, lBreadcrumbContainerWithoutSideBarUI);
				lHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
				lHtml.Append("</td>\n");
				lHtml.Append("</tr>\n\n");

				lHtml.Append("<tr>\n");
				lHtml.Append("<td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td>\n");
				lHtml.Append("</tr>\n\n");

				lHtml.Append("</table>\n\n");
			}

			// Shared attribute set for the content table; its height comes from the
			// ContentAreaHeight option.
			string lTableContentJoin = "width='100%' border='0' cellspacing='0' cellpadding='0'";

			// The content table stays open across the page content and is closed by the "</table>"
			// written after the page bar in RenderPageClose.
			lHtml.AppendFormat("<table {0} style='height:{1};'>\n", lTableContentJoin, CommonHelper.GetOption("ContentAreaHeight"));

			if (mPageMenuHide == false && mMenu.ActivePageMenu.PageMenuHide == false)
			{
				// SideBarPosition "2" writes only the content cell now and leaves the side bar to
				// RenderPageClose, which places it after the content. Any other value writes the
				// side bar first, before the content cell.
				if(CommonHelper.GetOption("SideBarPosition").Trim() == "2")
				{
					lHtml.Append("<tr>\n");
					lHtml.Append(RenderContentOpenArea());
				}
				else
				{
					lHtml.Append("<tr>\n");
					lHtml.Append(RenderSideBar());
					lHtml.Append(RenderContentOpenArea());
				}
			}
			else
			{
				// Without side bar the row holds a single content cell. It repeats the banner and
				// breadcrumb logic of RenderContentOpenArea, but uses the
				// KnowledgeAreaWithPageMenuHidden class.
				lHtml.Append("<tr>\n");
				lHtml.Append("<td class='KnowledgeAreaWithPageMenuHidden' style='text-align:left;vertical-align:top;'>\n");

				if ((CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "") || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
				{
					// A banner with position "2" and a non-zero height is drawn here at the top of
					// the content cell. It sits in its own full-width table together with its
					// strip when StripUnderBannerHeight is non-zero.
					if ((CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "") && CommonHelper.GetOption("BannerPosition").Trim() == "2" && mMenu.ActivePageMenu.BannerHide == false)
					{
						string lBannerContainerCenterAction = "";
						string lBannerContainerCenterUI = "";

						if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
						{
							lBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
							lBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
						}

						// Builds the same banner table as RenderContentOpenArea, so a change to
						// either copy has to be mirrored in the other.
						lHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
						lHtml.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", lBannerContainerCenterAction, lBannerContainerCenterUI, mBanner);

						if ((CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != ""))
						{
							lHtml.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
						}

						lHtml.Append("</table>");
					}

					// The breadcrumb table ends with a BreadcrumbContainerBottom row and is
					// followed by a line break before the page content.
					if (mMenu.ActivePageMenu.BreadcrumbHide == false)
					{
						lHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

						string lBreadcrumbContainerAction = "";
						string lBreadcrumbContainerUI = "";
						string lBreadcrumbContainerWithoutSideBarAction = "";
						string lBreadcrumbContainerWithoutSideBarUI = "";

						if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
						{
							lBreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
							lBreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
							lBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
							lBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
						}

						if (mPageMenuHide == false && mMenu.ActivePageMenu.PageMenuHide == false)
						{
							lHtml.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", lBreadcrumbContainerAction, lBreadcrumbContainerUI);
						}
						else
						{
							lHtml.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", lBreadcrumbContainerWithoutSideBarAction, lBreadcrumbContainerWithoutSideBarUI);
						}

						lHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());
						lHtml.Append("</td></tr>\n\n");

						lHtml.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
						lHtml.Append("</table>");
						// The line break separates the breadcrumb from the page content that the
						// caller writes after this method returns.
						lHtml.Append("<br/>");
					}
				}
			}

			// The returned markup ends inside the open content cell; the caller writes the page
			// content next and then appends RenderPageClose.
			return lHtml.ToString();
		}

		public string RenderPageClose()
		{
			StringBuilder lHtml = new StringBuilder("");

			string lPageBarAction = "";
			string lPageBarUI = "";
			string lPageBarWithoutSideBarAction = "";
			string lPageBarWithoutSideBarUI = "";

			// All four page bar texture entries are read up front, because which class variant is
			// used is decided further down.
			if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
			{
				lPageBarAction = (string)TextureElementUploads["PageBarAction"];
				lPageBarUI = (string)TextureElementUploads["PageBarUI"];
				lPageBarWithoutSideBarAction = (string)TextureElementUploads["PageBarWithoutSideBarAction"];
				lPageBarWithoutSideBarUI = (string)TextureElementUploads["PageBarWithoutSideBarUI"];
			}

			// Same two-flag test as the content container in RenderPageOpen, so the closing
			// structure matches the opening one.
			if (mPageMenuHide == false && mMenu.ActivePageMenu.PageMenuHide == false)
			{
				if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
				{
					// Closes the content cell opened by RenderContentOpenArea, then adds the side
					// bar as the second cell of the same row.
					lHtml.Append("</td>\n");
					lHtml.Append(RenderSideBar());
					lHtml.Append("</tr>\n\n");

					if (mMenu.ActivePageMenu.PageBarHide == false)
					{
						// PageBarStyle "3" or "4" puts the page bar under the content column only,
						// with a SideBarBlow spacer under the side bar. Other values write one
						// cell spanning both columns with colspan 2, using the WithoutSideBar
						// class and texture keys.
						if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
						{
							lHtml.Append("<tr>\n");
							lHtml.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", lPageBarAction, lPageBarUI, mPageBar);
							lHtml.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
							lHtml.Append("</tr>\n\n");
						}
						else
						{
							lHtml.Append("<tr>\n");
							lHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", lPageBarWithoutSideBarAction, lPageBarWithoutSideBarUI, mPageBar);
							lHtml.Append("</tr>\n\n");
						}
					}
				}
				else
				{
					// The side bar was already written before the content by RenderPageOpen, so
					// only the content cell and row are closed here. The spacer cell therefore
					// comes first in the page bar row.
					lHtml.Append("</td>\n");
					lHtml.Append("</tr>\n\n");

					if (mMenu.ActivePageMenu.PageBarHide == false)
					{
						if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "4")
						{
							lHtml.Append("<tr>\n");
							lHtml.AppendFormat("<td class='SideBarBlow'>&nbsp;</td>\n", BaseUrl);
							lHtml.AppendFormat("<td class='PageBar' id='PageBar' {0}>{1}{2}</td>\n", lPageBarAction, lPageBarUI, mPageBar);
							lHtml.Append("</tr>\n\n");
						}
						else
						{
							lHtml.Append("<tr>\n");
							lHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' colspan='2' {0}>{1}{2}</td>\n", lPageBarWithoutSideBarAction, lPageBarWithoutSideBarUI, mPageBar);
							lHtml.Append("</tr>\n\n");
						}
					}
				}
			}
			else
			{
				// Single-column layout: the page bar row has one cell and always uses the
				// WithoutSideBar class and texture keys.
				lHtml.Append("</td>\n");
				lHtml.Append("</tr>\n\n");

				if (mMenu.ActivePageMenu.PageBarHide == false)
				{
					lHtml.Append("<tr>\n");
					lHtml.AppendFormat("<td class='PageBarWithoutSideBar' id='PageBar' {0}>{1}{2}</td>\n", lPageBarWithoutSideBarAction, lPageBarWithoutSideBarUI, mPageBar);
					lHtml.Append("</tr>\n\n");
				}
			}

			// Closes the content table opened in RenderPageOpen; the next line closes the
			// ContentContainer cell and its row.
			lHtml.Append("</table>\n\n");

			lHtml.Append("</td></tr>\n\n");

			//In Some Cases(Such As Uncompatible With New Layout) , The Copyright Could Be Hide
			if (mMenu.ActivePageMenu.CopyrightHide == false)
			{
				if (mMenu.ActivePageMenu.PageBarHide == false)
				{
					string lStripAboveCopyrightContainerCenterAction = "";
					string lStripAboveCopyrightContainerCenterUI = "";

					if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
					{
						lStripAboveCopyrightContainerCenterAction = (string)TextureElementUploads["StripAboveCopyrightContainerCenterAction"];
						lStripAboveCopyrightContainerCenterUI = (string)TextureElementUploads["StripAboveCopyrightContainerCenterUI"];
					}

					lHtml.AppendFormat("<tr><td class='StripAboveCopyrightContainer' id='StripAboveCopyrightContainerCenter' {0}>{1}</td></tr>\n\n", lStripAboveCopyrightContainerCenterAction, lStripAboveCopyrightContainerCenterUI);
				}

				string lCopyrightContainerCenterAction = "";
				string lCopyrightContainerCenterUI = "";

				if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
				{
					lCopyrightContainerCenterAction = (string)TextureElementUploads["CopyrightContainerCenterAction"];
					lCopyrightContainerCenterUI = (string)TextureElementUploads["CopyrightContainerCenterUI"];
				}

				lHtml.AppendFormat("<tr><td class='CopyrightContainer' id='CopyrightContainerCenter' {0}>{1}\n\n", lCopyrightContainerCenterAction, lCopyrightContainerCenterUI);

				string lCopyrightCustomizedContent = CommonHelper.GetOption("CopyrightCustomizedContent");

				if (lCopyrightCustomizedContent.Trim().Length > 0)
				{
					KnowledgeReference lKnowledgeReference = new KnowledgeReference(UserName, BaseUrl, mWholeUrl, mClientImagesLogicalPath, mMenu, lCopyrightCustomizedContent, "");

					lHtml.Append(lKnowledgeReference.ResolveKnowledgeReference());
				}
				else
				{
					string lTableJoin = "width='100%' border='0' cellspacing='0' cellpadding='0'";

					lHtml.AppendFormat("<table height='100%' {0}>\n", lTableJoin);

					if (CommonHelper.GetOption("SideBarPosition").Trim() == "2")
					{
						lHtml.Append("<tr>\n");
						lHtml.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
						lHtml.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
						lHtml.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
						lHtml.Append("</tr>\n\n");
					}
					else
					{
						lHtml.Append("<tr>\n");
						lHtml.AppendFormat("<td class='CopyrightLeft' id='CopyrightLeft' style='text-align:left;'>{0}</td>\n", mCopyrightIcon);
						lHtml.AppendFormat("<td class='CopyrightCenter' id='CopyrightCenter' style='text-align:left;'>{0}</td>\n", CommonHelper.ContactBuild(false));
						lHtml.AppendFormat("<td class='CopyrightRight' id='CopyrightRight' style='text-align:right;'>{0}</td>\n", CommonHelper.CopyrightBuild());
						lHtml.Append("</tr>\n\n");
					}

					lHtml.Append("</table>\n\n");
				}

				lHtml.Append("</td></tr>\n\n");
			}

			// Closes the WorkTable and then the WorkPlace cell, row and table opened at the start
			// of RenderPageOpen.
			lHtml.Append("</table>\n\n");
			lHtml.Append("</td></tr></table>\n\n");

			return lHtml.ToString();
		}

		/// <summary>
		/// Builds one side bar cell with the enabled panels, in the order
		/// CommonHelper.FastPanelSerials enumerates them. Each key is matched case-insensitively
		/// against seven panel names, and a key matching none adds nothing. SideBarColumnStyle "2"
		/// or "3" wraps each panel in a plain table whose cell carries the panel class. Other
		/// styles use a PortalRoundCornerGrid unless the panel has a customized container.
		/// </summary>
		private string RenderSideBar()
		{
			StringBuilder lHtml = new StringBuilder("");

			string lSideBarAction = "";
			string lSideBarUI = "";

			if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
			{
				lSideBarAction = (string)TextureElementUploads["SideBarAction"];
				lSideBarUI = (string)TextureElementUploads["SideBarUI"];
			}

			if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2" || CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
			{
				lHtml.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", lSideBarAction, lSideBarUI);

				foreach (DictionaryEntry lDictionaryEntry in CommonHelper.FastPanelSerials)
				{
					// The key is cast to string and the value to int, so a collection entry of any
					// other type throws InvalidCastException.
					string lFastPanelName = (string)lDictionaryEntry.Key;
					int lFastPanelSerial = (int)lDictionaryEntry.Value;

					//<Start Basic: Fast Search Panel>
					if (lFastPanelName.Trim().ToLower() == "FastSearch".Trim().ToLower())
					{
						//Render Fast Search
						if (CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
						{
							// Reached only when FastSearchHidden is exactly "false" and
							// FastSearchPosition is "1". The search panel is added even if its
							// rendered text is blank, unlike the panels that check for empty
							// output.
							string lFastSearch = mMenu.RenderFastSearch();

							// A non-blank customized container name leaves the inner cell without
							// a class. A blank name keeps the FastSearchContainer class on the
							// cell.
							if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
							{
								lHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td class='FastSearchContainer'>{0}</td>\n", lFastSearch);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
							else
							{
								lHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td>{0}</td>\n", lFastSearch);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
						}
					}
					//</End Basic: Fast Search Panel>

					//<Start Standard: PageMenu Panel>
					if (lFastPanelName.Trim().ToLower() == "PageMenu".Trim().ToLower())
					{
						//Render PageMenu
						if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu == true))
						{
							// The page menu renders when PageMenuHidden is "false", or when it is
							// "true" but the active main menu is an admin menu. Any other value
							// hides it everywhere. A blank rendered page menu adds nothing.
							string lPageMenu = mMenu.RenderSubMenuPageMenu();

							if (lPageMenu.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='PageMenuContainer'>{0}</td>\n", lPageMenu);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lPageMenu);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Standard: PageMenu Panel>

					//<Begin Advanced: FastTag Panel>
					if (lFastPanelName.Trim().ToLower() == "FastTag".Trim().ToLower())
					{
						//FastTag
						if (CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag == true)
						{
							// Requires FastTagHidden "false" and the FastTag flag; a blank
							// rendered result adds nothing to the side bar.
							string lFastTag = mMenu.RenderFastTag();

							//The User Can Not See This Panel
							if (lFastTag.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='FastTagContainer'>{0}</td>\n", lFastTag);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastTag);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Advanced: FastTag Panel>

					//<Start Basic: Login Panel>
					if (lFastPanelName.Trim().ToLower() == "FastLogin".Trim().ToLower())
					{
						//Render FastLogin
						if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu == true ))
						{
							// The login panel appears only for a visitor with a blank
							// mMenu.UserName. It also needs FastLoginHidden to be "false", or
							// "true" while the active main menu is a community menu.
							if (mMenu.UserName.Trim().Length == 0)
							{
								string lFastLogin = mMenu.RenderFastLogin();

								if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='FastLoginContainer'>{0}</td>\n", lFastLogin);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastLogin);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Basic: Login Panel>

					//<Start Advanced: FastAccess Panel>
					if (lFastPanelName.Trim().ToLower() == "FastAccess".Trim().ToLower())
					{
						//Render FastAccess
						if (CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
						{
							// FastAccess depends only on its hidden option; blank output adds
							// nothing.
							string lFastAccess = mMenu.RenderFastAccess();

							//The User Can Not See This Panel
							if (lFastAccess.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='FastAccessContainer'>{0}</td>\n", lFastAccess);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastAccess);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Advanced: FastAccess Panel>

					//<Start Standard: FastInfo Panel>
					if (lFastPanelName.Trim().ToLower() == "FastInfo".Trim().ToLower())
					{
						//Render FastInfo
						if (CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
						{
							// FastInfo additionally requires UserAdminEditor equal to 1 and is
							// added even when its output is blank.
							string lFastInfo = mMenu.RenderFastInfo();

							if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
							{
								lHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td class='FastInfoContainer'>{0}</td>\n", lFastInfo);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
							else
							{
								lHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td>{0}</td>\n", lFastInfo);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
						}
					}
					//</End Standard: FastInfo Panel>

					//<Start Advanced: FastContent Panel>
					if (lFastPanelName.Trim().ToLower() == "FastContent".Trim().ToLower())
					{
						//Render FastContent
						if (CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
						{
							// FastContent follows the FastAccess pattern: its hidden option must
							// be "false" and blank output is skipped.
							string lFastContent = mMenu.RenderFastContent();

							//The User Can Not See This Panel
							if (lFastContent.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='FastContentContainer'>{0}</td>\n", lFastContent);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastContent);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Advanced: FastContent Panel>

					//<Begin Standard: FastLink Panel>
					if (lFastPanelName.Trim().ToLower() == "FastLink".Trim().ToLower())
					{
						//Render FastLink
						if (CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
						{
							// FastLink follows the same pattern: its hidden option must be "false"
							// and blank output is skipped.
							string lFastLink = mMenu.RenderFastLink();

							//The User Can Not See This Panel
							if (lFastLink.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
								{
									lHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td class='FastLinkContainer'>{0}</td>\n", lFastLink);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
								else
								{
									lHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastLink);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Standard: FastLink Panel>
				}

				// Closes the side bar cell; the caller supplies the surrounding row.
				lHtml.Append("</td>\n");

			}
			else
			{
				// Round-corner style: the cell opens the same way. Each panel without a customized
				// container is passed to PortalRoundCornerGrid with its panel kind and followed by
				// a bare line break.
				lHtml.AppendFormat("<td class='SideBar' id='SideBar' {0}>{1}\n", lSideBarAction, lSideBarUI);

				foreach (DictionaryEntry lDictionaryEntry in CommonHelper.FastPanelSerials)
				{
					string lFastPanelName = (string)lDictionaryEntry.Key;
					int lFastPanelSerial = (int)lDictionaryEntry.Value;

					//<Start Basic: Fast Search Panel>
					if (lFastPanelName.Trim().ToLower() == "FastSearch".Trim().ToLower())
					{
						//Render Fast Search
						if (CommonHelper.GetOption("FastSearchHidden").Trim().ToLower() == "false" && CommonHelper.GetOption("FastSearchPosition") == "1")
						{
							string lFastSearch = mMenu.RenderFastSearch();

							// Same customized-container test as the plain style; only the blank
							// case differs, using the grid instead of a classed table cell.
							if (CommonHelper.SideBarCustomizedContainerX("FastSearchCustomizedContainer").Trim().Length == 0)
							{
								//The FastSearch Title
								PortalRoundCornerGrid lGridFastSearch = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastSearchPanel, lFastSearch);

								//Append RoundCorner Grid
								lHtml.Append(lGridFastSearch.Render());

								//line break
								lHtml.Append("<br/>");
							}
							else
							{
								lHtml.Append("<table class='FastSearchContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td>{0}</td>\n", lFastSearch);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
						}
					}
					//</End Basic: Fast Search Panel>

					//<Start Standard: PageMenu Panel>
					if (lFastPanelName.Trim().ToLower() == "PageMenu".Trim().ToLower())
					{
						//Render PageMenu
						if (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("PageMenuHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsAdminMenu == true))
						{
							// Same page menu visibility rules as in the plain-table loop: admin
							// main menus keep the panel even when PageMenuHidden is "true".
							string lPageMenu = mMenu.RenderSubMenuPageMenu();

							if (lPageMenu.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("PageMenuCustomizedContainer").Trim().Length == 0)
								{
									//The PageMenu Title
									PortalRoundCornerGrid lGridPageMenu = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PageMenuPanel, lPageMenu);

									//Append RoundCorner Grid
									lHtml.Append(lGridPageMenu.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='PageMenuContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lPageMenu);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Standard: PageMenu Panel>

					//<Begin Advanced: FastTag Panel>
					if (lFastPanelName.Trim().ToLower() == "FastTag".Trim().ToLower())
					{
						//FastTag
						if (CommonHelper.GetOption("FastTagHidden").Trim().ToLower() == "false" && mFastTag == true)
						{
							// Same FastTag gate as the plain-table loop: the option must be
							// "false" and the FastTag flag set.
							string lFastTag = mMenu.RenderFastTag();

							//The User Can Not See This Panel
							if (lFastTag.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastTagCustomizedContainer").Trim().Length == 0)
								{
									//The FastTag Title
									PortalRoundCornerGrid lGridFastTag = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastTagPanel, lFastTag);

									//Append RoundCorner Grid
									lHtml.Append(lGridFastTag.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='FastTagContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastTag);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Advanced: FastTag Panel>

					//<Start Basic: Login Panel>
					if (lFastPanelName.Trim().ToLower() == "FastLogin".Trim().ToLower())
					{
						//Render FastLogin
						if (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "false" || (CommonHelper.GetOption("FastLoginHidden").Trim().ToLower() == "true" && mMenu.ActiveMainMenu.IsCommunityMenu == true))
						{
							// Same anonymous-visitor and community-menu rules as the plain-table
							// loop.
							if (mMenu.UserName.Trim().Length == 0)
							{
								string lFastLogin = mMenu.RenderFastLogin();

								if (CommonHelper.SideBarCustomizedContainerX("FastLoginCustomizedContainer").Trim().Length == 0)
								{
									//The FastLogin Title
									PortalRoundCornerGrid lGridFastLogin = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLoginPanel, lFastLogin);

									//Append RoundCorner Grid
									lHtml.Append(lGridFastLogin.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='FastLoginContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastLogin);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Basic: Login Panel>

					//<Start Normal: FastAccess Panel>
					if (lFastPanelName.Trim().ToLower() == "FastAccess".Trim().ToLower())
					{
						//Render FastAccess
						if (CommonHelper.GetOption("FastAccessHidden").Trim().ToLower() == "false")
						{
							string lFastAccess = mMenu.RenderFastAccess();

							//The User Can Not See This Panel
							if (lFastAccess.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastAccessCustomizedContainer").Trim().Length == 0)
								{
									//The FastAccess Title
									PortalRoundCornerGrid lGridFastAccess = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastAccessPanel, lFastAccess);

									//Append RoundCorner Grid
									lHtml.Append(lGridFastAccess.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='FastAccessContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastAccess);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Standard: FastAccess Panel>

					//<Start Standard: FastInfo Panel>
					if (lFastPanelName.Trim().ToLower() == "FastInfo".Trim().ToLower())
					{
						//Render FastInfo
						if (CommonHelper.GetOption("FastInfoHidden").Trim().ToLower() == "false" && mMenu.UserAdminEditor == 1)
						{
							// Same UserAdminEditor requirement as the plain-table loop; the panel
							// is added even with blank output.
							string lFastInfo = mMenu.RenderFastInfo();

							if (CommonHelper.SideBarCustomizedContainerX("FastInfoCustomizedContainer").Trim().Length == 0)
							{
								//The FastInfo Title
								PortalRoundCornerGrid lGridFastInfo = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastInfoPanel, lFastInfo);

								//Append RoundCorner Grid
								lHtml.Append(lGridFastInfo.Render());

								//line break
								lHtml.Append("<br/>");
							}
							else
							{
								lHtml.Append("<table class='FastInfoContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
								lHtml.AppendFormat("<td>{0}</td>\n", lFastInfo);
								lHtml.Append("</tr></table>\n");
								lHtml.Append("<br/>\n\n");
							}
						}
					}
					//</End Standard: FastInfo Panel>

					//<Start Advanced: FastContent Panel>
					if (lFastPanelName.Trim().ToLower() == "FastContent".Trim().ToLower())
					{
						//Render FastContent
						if (CommonHelper.GetOption("FastContentHidden").Trim().ToLower() == "false")
						{
							string lFastContent = mMenu.RenderFastContent();

							//The User Can Not See This Panel
							if (lFastContent.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastContentCustomizedContainer").Trim().Length == 0)
								{
									//The FastContent Title
									PortalRoundCornerGrid lGridFastContent = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastContentPanel, lFastContent);

									//Append RoundCorner Grid
									lHtml.Append(lGridFastContent.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='FastContentContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastContent);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Advanced: FastContent Panel>

					//<Start Standard: FastLink Panel>
					if (lFastPanelName.Trim().ToLower() == "FastLink".Trim().ToLower())
					{
						//Render FastLink
						if (CommonHelper.GetOption("FastLinkHidden").Trim().ToLower() == "false")
						{
							// Same rule as the other optional panels: hidden option "false" and
							// non-blank output.
							string lFastLink = mMenu.RenderFastLink();

							//The User Can Not See This Panel
							if (lFastLink.Trim().Length > 0)
							{
								if (CommonHelper.SideBarCustomizedContainerX("FastLinkCustomizedContainer").Trim().Length == 0)
								{
									//The FastLink Title
									PortalRoundCornerGrid lGridFastLink = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.FastLinkPanel, lFastLink);

									//Append RoundCorner Grid
									lHtml.Append(lGridFastLink.Render());

									//line break
									lHtml.Append("<br/>");
								}
								else
								{
									lHtml.Append("<table class='FastLinkContainer' border='0' cellspacing='0' cellpadding='0'><tr>\n");
									lHtml.AppendFormat("<td>{0}</td>\n", lFastLink);
									lHtml.Append("</tr></table>\n");
									lHtml.Append("<br/>\n\n");
								}
							}
						}
					}
					//</End Standard: FastLink Panel>
				}

				// Closes the round-corner side bar cell; the caller closes the row.
				lHtml.Append("</td>\n");
			}

			return lHtml.ToString();
		}

		/// <summary>
		/// Opens the content cell of the layout with side bar. When RenderPageOpen did not draw the
		/// breadcrumb above the content table, it draws the in-content banner (BannerPosition "2")
		/// and the breadcrumb at the top of this cell. The cell is returned open for
		/// RenderPageClose to close.
		/// </summary>
		private string RenderContentOpenArea()
		{
			StringBuilder lHtml = new StringBuilder("");

			lHtml.Append("<td class='KnowledgeArea' style='text-align:left;vertical-align:top;'>\n");

			// Exact negation of the option part of the breadcrumb condition in RenderPageOpen.
			// Example: BannerHeight "0px" with BreadcrumbStyle "1" skips the upper breadcrumb and
			// enters here. BannerHeight "90px", BannerPosition "1" and BreadcrumbStyle "1" draw it
			// above and skip this block.
			if ((CommonHelper.GetOption("BannerHeight").Trim() == "0px" || CommonHelper.GetOption("BannerHeight").Trim() == "0%" || CommonHelper.GetOption("BannerHeight").Trim() == "") || CommonHelper.GetOption("BannerPosition").Trim() == "2" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "4")
			{
				// Reached only for BannerPosition "2" with a non-zero height. The banner, plus its
				// strip when StripUnderBannerHeight is non-zero, sits in a full-width table at the
				// top of the content cell.
				if ((CommonHelper.GetOption("BannerHeight").Trim() != "0px" && CommonHelper.GetOption("BannerHeight").Trim() != "0%" && CommonHelper.GetOption("BannerHeight").Trim() != "") && CommonHelper.GetOption("BannerPosition").Trim() == "2" && mMenu.ActivePageMenu.BannerHide == false)
				{
					string lBannerContainerCenterAction = "";
					string lBannerContainerCenterUI = "";

					if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
					{
						lBannerContainerCenterAction = (string)TextureElementUploads["BannerContainerCenterAction"];
						lBannerContainerCenterUI = (string)TextureElementUploads["BannerContainerCenterUI"];
					}

					lHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
					lHtml.AppendFormat("<tr><td class='BannerContainer' id='BannerContainerCenter' {0}>{1}{2}</td></tr>\n\n", lBannerContainerCenterAction, lBannerContainerCenterUI, mBanner);

					if ((CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0px" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != "0%" && CommonHelper.GetOption("StripUnderBannerHeight").Trim() != ""))
					{
						lHtml.AppendFormat("<tr><td class='StripUnderBannerContainer' id='StripUnderBannerContainerCenter'></td></tr>\n\n");
					}

					lHtml.Append("</table>");
				}

				// When the page does not hide the breadcrumb, it is written with a bottom row and
				// a line break before the page content.
				if (mMenu.ActivePageMenu.BreadcrumbHide == false)
				{
					lHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");

					string lBreadcrumbContainerAction = "";
					string lBreadcrumbContainerUI = "";
					string lBreadcrumbContainerWithoutSideBarAction = "";
					string lBreadcrumbContainerWithoutSideBarUI = "";

					if (mMenu.UserAdmin == 1 && CommonHelper.GetOption("ShowFreeTextureElementUploads").Trim().ToLower() == "true")
					{
						lBreadcrumbContainerAction = (string)TextureElementUploads["BreadcrumbContainerAction"];
						lBreadcrumbContainerUI = (string)TextureElementUploads["BreadcrumbContainerUI"];
						lBreadcrumbContainerWithoutSideBarAction = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarAction"];
						lBreadcrumbContainerWithoutSideBarUI = (string)TextureElementUploads["BreadcrumbContainerWithoutSideBarUI"];
					}

					// With both suppression flags false the BreadcrumbContainer class and texture
					// keys are used; otherwise the WithoutSideBar variants are used.
					if (mPageMenuHide == false && mMenu.ActivePageMenu.PageMenuHide == false)
					{
						lHtml.AppendFormat("<tr><td class='BreadcrumbContainer' id='BreadcrumbContainer' {0}>{1}\n", lBreadcrumbContainerAction, lBreadcrumbContainerUI);
					}
					else
					{
						lHtml.AppendFormat("<tr><td class='BreadcrumbContainerWithoutSideBar' id='BreadcrumbContainer' {0}>{1}\n", lBreadcrumbContainerWithoutSideBarAction, lBreadcrumbContainerWithoutSideBarUI);
					}

					lHtml.AppendFormat("{0}\n", mMenu.RenderBreadcrumb());

					lHtml.Append("</td></tr>\n\n");

					lHtml.Append("<tr><td class='BreadcrumbContainerBottom' id='BreadcrumbContainerBottom'></td></tr>\n\n");
					lHtml.Append("</table>");
					lHtml.Append("<br/>");
				}
			}

			return lHtml.ToString();
		}

		/// <summary>
		/// Returns bare CSS rules, with no style tag around them, for the classes the render
		/// methods emit. Values come from site options and from texture helpers that receive
		/// pClientImagesLogicalPath. Literal braces are doubled because these are composite format
		/// strings; a single brace would throw FormatException.
		/// </summary>
		public static string RenderCss(string pClientImagesLogicalPath)
		{
			// Background colors use instance 0 of each color option. Padding offsets use instances
			// 0 to 3 as top, right, bottom and left, so CSS shorthand order matches the option
			// order.
			StringBuilder lHtml = new StringBuilder("");

			//Render Logo Height
			lHtml.AppendFormat("td.LogoSystemMenuContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoBackgroundColor"), 0), CommonHelper.RenderLogoTextureCss(pClientImagesLogicalPath));

			//Render Strip Under Logo Height
			lHtml.AppendFormat("td.StripUnderLogoContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderLogoHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderLogoBackgroundColor"), 0), CommonHelper.RenderStripUnderLogoTextureCss(pClientImagesLogicalPath));

			//Render Main Menu Area
			lHtml.AppendFormat("td.MainMenuContainer{{height:{0};background-color:{1};padding:{2} {3} {4} {5};{6}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));

			//Render Main Menu Area
			lHtml.AppendFormat("td.MainMenuContainerTexture{{height:{0};background-color:{1};padding:{2} {3} {4} {5};{6}}}", CommonHelper.GetOption("MainMenuAreaHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuAreaBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("MainMenuOffset"), 3), CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath));

			//Render Strip Under Main Menu Height
			lHtml.AppendFormat("td.StripUnderMainMenuContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderMainMenuHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderMainMenuBackgroundColor"), 0), CommonHelper.RenderStripUnderMainMenuAreaTextureCss(pClientImagesLogicalPath));

			//Begin Render Banner Height
			lHtml.AppendFormat("td.BannerContainer{{vertical-align:top;height:{0};background-color:{1};text-align:left;padding:{2} {3} {4} {5};{6}}}", CommonHelper.GetOption("BannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BannerOffset"), 3), CommonHelper.RenderBannerTextureCss(pClientImagesLogicalPath));

			//Render Strip Under Banner Height
			lHtml.AppendFormat("td.StripUnderBannerContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripUnderBannerHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripUnderBannerBackgroundColor"), 0), CommonHelper.RenderStripUnderBannerTextureCss(pClientImagesLogicalPath));

			//Render Content Area Height
			lHtml.AppendFormat("td.ContentContainer{{height:{0};vertical-align:top;{1}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.RenderContentAreaTextureCss(pClientImagesLogicalPath));
			// Separate rule for the content cell used when the side bar is suppressed, with its
			// own texture CSS but the same ContentAreaHeight.
			lHtml.AppendFormat("td.ContentContainerWithoutSideBar{{height:{0};vertical-align:top;{1}}}", CommonHelper.GetOption("ContentAreaHeight"), CommonHelper.RenderContentAreaWithoutSideBarTextureCss(pClientImagesLogicalPath));

			//Render Strip Above Copyright Height
			lHtml.AppendFormat("td.StripAboveCopyrightContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("StripAboveCopyrightHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("StripAboveCopyrightBackgroundColor"), 0), CommonHelper.RenderStripAboveCopyrightTextureCss(pClientImagesLogicalPath));

			//Render Copyright Background Color
			lHtml.AppendFormat("td.CopyrightContainer{{height:{0};background-color:{1};{2}}}", CommonHelper.GetOption("CopyrightHeight"), CommonHelper.GetOption("CopyrightBackgroundColorRight"), CommonHelper.RenderCopyrightTextureCss(pClientImagesLogicalPath));

			// MainMenuAlign "2" floats the menu item tables right and any other value left. In
			// RenderPageOpen, by contrast, "1" floats the search box right.
			string lFloatAlign = "float:left";
			
			//Begin Render Main Menu Align
			if (CommonHelper.GetOption("MainMenuAlign") == "2")
			{
				lFloatAlign = "float:right";
			}
			//End Render Main Menu Align

			if (CommonHelper.RenderMainMenuAreaTextureCss(pClientImagesLogicalPath).Trim().Length > 0)
			{
				// Texture branch: inactive items get no background or border, so only the area
				// texture behind them shows. Hover and active items share the highlight colors and
				// active font color. MainMenuHeight is used both as height and line-height through
				// the repeated {0}.
				lHtml.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};color:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuInActiveFontColor"), lFloatAlign);
				lHtml.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), lFloatAlign);
				lHtml.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), lFloatAlign);
			}
			else
			{
				// Solid branch: inactive items use the normal background and border, and hover
				// uses the highlight set. The active item keeps the normal colors and inactive
				// font color but adds the pointer image from SystemElementMainMenuPointerNaming at
				// bottom center.
				lHtml.AppendFormat("table.MainMenuTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), lFloatAlign);
				lHtml.AppendFormat("table.MainMenuHoverTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background-color:{1};border:solid 1px {2};color:{3};margin-right:1px;margin-bottom:1px;{4};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColorHighlight"), CommonHelper.GetOption("MainMenuBorderColorHighlight"), CommonHelper.GetOption("MainMenuActiveFontColor"), lFloatAlign);
				lHtml.AppendFormat("table.MainMenuActiveTraditional{{cursor:pointer;width:1px;height:{0};line-height:{0};background:{1} url({2}) no-repeat bottom center;border:solid 1px {3};color:{4};margin-right:1px;margin-bottom:1px;{5};}}", CommonHelper.GetOption("MainMenuHeight"), CommonHelper.GetOption("MainMenuBackgroundColor"), CommonHelper.SystemElementMainMenuPointerNaming(), CommonHelper.GetOption("MainMenuBorderColor"), CommonHelper.GetOption("MainMenuInActiveFontColor"), lFloatAlign);
			}

			// Item cell padding and no wrapping apply to every main menu variant.
			lHtml.AppendFormat("td.MainMenuTraditional{{padding:3px;white-space:nowrap;}}");

			// Texture variant of the item table; only width, height and float are set, with no
			// padding on its cell.
			lHtml.AppendFormat("table.MainMenuTraditionalTexture{{width:1px;height:{0};{1};}}", CommonHelper.GetOption("MainMenuHeight"), lFloatAlign);
			lHtml.AppendFormat("td.MainMenuTraditionalTexture{{padding:0px;white-space:nowrap;}}");

			string lFontBold = "";

			// Only "true" (trimmed, any case) makes separator text bold; any other value leaves
			// lFontBold empty, so nothing is added to the rule.
			if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true")
			{
				lFontBold = "font-weight:bold;";
			}

			// Render option "4" drops the separator margins and cell padding. Other options keep
			// the 1px/2px margins and 3px vertical padding. In both cases the separator line
			// height is derived from MainMenuFontSize by CommonHelper.
			if (CommonHelper.GetOption("MainMenuRenderOption").Trim() != "4")
			{
				lHtml.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};margin-left:1px;margin-top:1px;margin-right:2px;margin-bottom:2px;{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), lFloatAlign);
				lHtml.AppendFormat("td.MainMenuSeparator{{padding-top:3px;padding-bottom:3px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), lFontBold);
			}
			else
			{
				lHtml.AppendFormat("table.MainMenuSeparator{{width:{0};height:{1};{2};}}", CommonHelper.GetOption("MainMenuSpace"), CommonHelper.GetOption("MainMenuHeight"), lFloatAlign);
				lHtml.AppendFormat("td.MainMenuSeparator{{padding:0px;text-align:center;color:{0};font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CommonHelper.CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), lFontBold);
			}

			// The rules are concatenated with no separator between them, and each ends with its
			// own closing brace.
			return lHtml.ToString();
		}
	}
	//End LayoutTemplate Class
}
