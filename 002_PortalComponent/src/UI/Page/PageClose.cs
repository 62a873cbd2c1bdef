using System;
using System.IO;
using System.Text;
using System.Xml.Xsl;
using System.Xml.XPath;
using PortalComponent.UI.LayoutTemplates;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI.Page {
	/// <summary>
	/// UserName and BaseUrl are not declared in this class; the constructor and Render use them as
	/// inherited members.
	/// </summary>
	public class PageClose: PortalComponentBase {
		/// <summary>
		/// Must be non-null whenever a template footer is rendered, because RenderPageBar reads
		/// ActivePageMenuName from it and RenderTextureElementUploads reads UserAdmin.
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu {
			set {
				mMenu = value;
			}
			get {
				return mMenu;
			}
		}

		/// <summary>
		/// RenderCopyrightIcon joins this prefix directly to an icon file name with no separator,
		/// so any trailing slash must already be part of the value.
		/// </summary>
		public string ClientImagesLogicalPath {
			set {
				mClientImagesLogicalPath = value;
			}
			get {
				return mClientImagesLogicalPath;
			}
		}

		/// <summary>
		/// When true, Render emits the plain print footer instead of a layout template, so every
		/// template constructor receives false here.
		/// </summary>
		public bool PrintFriendly {
			set {
				mPrintFriendly = value;
			}
			get {
				return mPrintFriendly;
			}
		}

		/// <summary>
		/// Wait centers the message, puts two line breaks before it and adds a spinner image.
		/// iFrame makes the startup script call LightboxOn(true). The enum name also forms the
		/// title image file, so Wait gives images/LightboxWait.gif.
		/// </summary>
		public LightboxTypeEnum LightboxType = LightboxTypeEnum.Wait;
		/// <summary>
		/// Written into the message div as raw markup without escaping, so it can carry HTML.
		/// </summary>
		public string LightboxMessage = "";
		/// <summary>
		/// When true, Render adds a script that calls LightboxOn as the page closing is parsed;
		/// when false the lightbox markup is still emitted but stays hidden.
		/// </summary>
		public bool LightboxOn = false;

		private PortalComponent.UI.Menu.Menu mMenu = null;
		private string mClientImagesLogicalPath = "";
		private bool mPrintFriendly = false;
	
		/// <summary>
		/// Only the constructor arguments are set here; the lightbox fields keep their defaults
		/// (Wait, empty message, off) until they are assigned.
		/// </summary>
		public PageClose(string pUserName, PortalComponent.UI.Menu.Menu pMenu, string pBaseUrl, string pClientImagesLogicalPath, bool pPrintFriendly) {
			this.UserName = pUserName;
			this.mMenu = pMenu;
			this.BaseUrl = pBaseUrl;
			this.mClientImagesLogicalPath = pClientImagesLogicalPath;
			this.mPrintFriendly = pPrintFriendly;
		}

		/// <summary>
		/// Builds the end of the page from the footer through the closing html tag. pCleanPage set
		/// to true leaves out every footer, as PageOpen.Render(true) opens no frame to close.
		/// </summary>
		public string Render(bool pCleanPage) {
			StringBuilder pOut = new StringBuilder("");
			// Both a clean page and a print-friendly page skip the layout template. The else
			// belongs to the inner check, so only a print-friendly page gets the print footer; a
			// clean page gets just the overlay markup and the closing body and html tags.
			if (!pCleanPage) if (!this.mPrintFriendly) {
				// Trimmed and lowercased before comparison, so " 3 " selects LayoutTemplate3. Any
				// value other than "1" to "6", including an empty one, falls through to
				// LayoutTemplate1.
				string pLayoutTemplate = CommonHelper.GetOption("LayoutTemplate").Trim().ToLower();
				if (pLayoutTemplate == "1") {
					LayoutTemplate1 uiPageClose1 = new LayoutTemplate1(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose1.RenderPageClose());
				}
				else if (pLayoutTemplate == "2") {
					LayoutTemplate2 uiPageClose2 = new LayoutTemplate2(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose2.RenderPageClose());
				}
				else if (pLayoutTemplate == "3") {
					LayoutTemplate3 uiPageClose3 = new LayoutTemplate3(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose3.RenderPageClose());
				}
				else if (pLayoutTemplate == "4") {
					LayoutTemplate4 uiPageClose4 = new LayoutTemplate4(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose4.RenderPageClose());
				}
				else if (pLayoutTemplate == "5") {
					LayoutTemplate5 uiPageClose5 = new LayoutTemplate5(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose5.RenderPageClose());
				}
				else if (pLayoutTemplate == "6") {
					LayoutTemplate6 uiPageClose6 = new LayoutTemplate6(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(true));	
					pOut.Append(uiPageClose6.RenderPageClose());
				}
				else {
					// Fallback for an unknown option value; it renders exactly as option "1" does.
					LayoutTemplate1 uiPageClose1 = new LayoutTemplate1(this.UserName, this.mMenu, this.BaseUrl, this.mClientImagesLogicalPath, this.mPrintFriendly, this.RenderCopyrightIcon(), this.RenderPageBar(), this.RenderTextureElementUploads(false));	
					pOut.Append(uiPageClose1.RenderPageClose());
				}
			}
			else {
				// Print footer: a rule, then a one-cell table holding the contact block from
				// ContactBuild(true). The last "</td></tr></table>" closes a table this method
				// never opens, so the print-friendly page opening must leave one open.
				pOut.Append("<br/><br/>\n\n");
				pOut.Append("<hr class='PrintFriendlyCopyright' size='0' />\n");
				pOut.AppendFormat("<table {0}><tr>\n", "width='100%' border='0' cellspacing='0' cellpadding='0'");
				pOut.AppendFormat("<td class='PrintFriendlyKnowledgeContent'>{0}</td>\n", CommonHelper.ContactBuild(true));
				pOut.Append("</tr></table>\n\n");
				pOut.Append("</td></tr></table>");
			}
			// Attribute text for the message div; it stays empty for every type except Wait, so
			// the div then carries no style.
			string lightBoxType = "";
			if (this.LightboxType == LightboxTypeEnum.Wait) {
				lightBoxType = "style='text-align:center;'";
				// Applied to the field itself, so each Render call on the same instance puts
				// another pair of breaks in front of the message.
				this.LightboxMessage = string.Format("<br/><br/>{0}", this.LightboxMessage);
			}
			// The overlay and box are emitted hidden on every page, so client script can show them
			// later even when LightboxOn is false.
			pOut.Append("<div id='lightboxOverlay' style='display:none;'></div>");
			pOut.Append("<div id='lightbox' style='display:none;'>");
			pOut.Append("<div id='lightboxTitle'>");
			// For example, a base URL of "/" and LightboxType Wait produce the source
			// "/images/LightboxWait.gif".
			pOut.AppendFormat("<img src='{0}images/Lightbox{1}.gif' style='float:left;' />", CommonHelper.HtmlEscape(this.BaseUrl), this.LightboxType);
			// The same escaped base URL fills all three {0} slots: the normal close image, its
			// hover image and the restore on mouse-out. A click calls the client function
			// LightboxOff.
			pOut.AppendFormat("<img src='{0}images/LightboxClose.gif' style='float:right;cursor:pointer;' " + 
				"onmouseover='javascript:this.src=\"{0}images/LightboxCloseActive.gif\";' " +
				"onmouseout='javascript:this.src=\"{0}images/LightboxClose.gif\";' " +
				"onclick='javascript:LightboxOff();' alt='Close' title='Close' />", CommonHelper.HtmlEscape(this.BaseUrl));			
			pOut.Append("</div>");
			pOut.AppendFormat("<div id='lightboxMessage' {0}>", lightBoxType);
			pOut.AppendFormat("<div style='padding:20px;'>{0}</div>", this.LightboxMessage);
			// Only the Wait type adds the spinner image below the message.
			if (this.LightboxType == LightboxTypeEnum.Wait) pOut.AppendFormat("<div style='padding:20px;'><img src='{0}images/wait.gif' /></div>", this.BaseUrl);
			pOut.Append("</div>");
			// The iframe is emitted with no source; nothing in this method sets one.
			pOut.Append("<div id='lightboxiFrame'>"); 
			pOut.Append("<iframe id='iFrameLightbox' frameborder='0'>"); 
			pOut.Append("</iframe>");
			pOut.Append("</div>"); 
			pOut.Append("</div>\n");
			// The call sits inside an HTML comment with a CDATA section, so both HTML and XHTML
			// parsers accept the script. It passes true only for the iFrame type.
			if (this.LightboxOn) {
				pOut.Append("<script type='text/javascript'>\t\t\t\n");
				pOut.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\n");
				if (this.LightboxType == LightboxTypeEnum.iFrame) pOut.Append("LightboxOn(true);\t\t\t\t\t\n");
				else pOut.Append("LightboxOn(false);\t\t\t\t\t\n");
				pOut.Append("// ]]> -->\t\t\t\t\t\t\t\t\n");
				pOut.Append("</script>\t\t\t\t\t\t\t\t\n");
			}
			// The analytics snippet is written as raw markup, and only when it holds something
			// other than whitespace.
			if (CommonHelper.GoogleAnalyticsCode.Trim().Length > 0) pOut.AppendFormat("{0}\n\n", CommonHelper.GoogleAnalyticsCode);
			pOut.Append("</body>\n");
			pOut.Append("</html>\n");
			return pOut.ToString();
		}

		/// <summary>
		/// Shortcut for the full page closing, with a footer.
		/// </summary>
		public string Render() {
			return this.Render(false);
		}

		/// <summary>
		/// Returns two page-bar links: one sends the current page to a friend and one opens the
		/// print-friendly view through the client function OpenPrintFriendly. Link titles and texts
		/// come from resource strings, with the Chinese defaults used as fallbacks. Any exception
		/// is thrown on to Render.
		/// </summary>
		private string RenderPageBar() {
			StringBuilder pOut = new StringBuilder("");
			try {
				// The e-mail page URL carries the active menu context and UI page mode, ends with
				// the #UiBookmark anchor, and is escaped before it is placed after BaseUrl +
				// "Module/PageBar/".
				string pEmailTo =  CommonHelper.AttachMenuContextPageMode2Url("EmailTo.aspx", this.mMenu.ActivePageMenuName, PageModeEnum.UI) + "#UiBookmark";
				pOut.AppendFormat("<a class='PageBar' href='{0}Module/PageBar/{1}' title='{2}'>{3}</a><span class='PageBar'>|</span>\n", 
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(pEmailTo), 
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailToDescription", "将本页发送给朋友"),
					CommonHelper.GetResourceString("PageClose_CS_Render_EmailTo", "发送给朋友"));
				pOut.AppendFormat("<a class='PageBar' href='javascript:OpenPrintFriendly();' title='{0}'>{1}</a>\n", 
					CommonHelper.GetResourceString("PageClose_CS_Render_PrintFriendlyDescription", "点击打开打印友好版"),
					CommonHelper.GetResourceString("PageClose_CS_Render_PrintFriendly", "打印友好"));
			}
			catch (Exception ex) {
				throw ex;
			}
			return pOut.ToString();
		}

		/// <summary>
		/// For administrators, returns a table with an "Action" key and a "UI" key for each of nine
		/// regions, eighteen entries in all. Action is mouse-handler attribute text that a template
		/// places on the region element; UI is the markup of that region's floating upload panel.
		/// pGridLayout chooses whether the buttons target grid-layout admin pages or texture and
		/// element admin pages. Non-administrators get an empty table.
		/// </summary>
		private PortalHashTable RenderTextureElementUploads(bool pGridLayout) {
			PortalHashTable pOut = new PortalHashTable();	
			// Only a UserAdmin value of exactly 1 gets the panels; for any other value the
			// templates receive none of the eighteen keys.
			if (this.mMenu.UserAdmin == 1) {
				string pAction = "";
				string pUpload = "";
				StringBuilder pUI = new StringBuilder("");
				// ContentContainerRight
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelContentContainerRight\",\"ToggleUploadPanelContentContainerRight\",\"ContentContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelContentContainerRight\",\"ToggleUploadPanelContentContainerRight\");' ";
				// With base URL "/" and culture "en-US" this gives
				// "/Admin/GridLayout/AddGridLayout.aspx?Culture=en-US&ActivePageMenuName=pAdminGridLayoutAddContentAreaRightTexture&Grid=ContentAreaRightTexture#UiBookmark".
				// Outside grid layout the target is empty, so the button's onclick sets
				// window.location to an empty string.
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddContentAreaRightTexture",
					"Grid=ContentAreaRightTexture"
					);
				else pUpload = "";
				// A fresh builder for each region keeps the panels apart; each UI entry holds only
				// its own panel, toggle and mask.
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelContentContainerRight'>");
				// The target URL, the base URL and the title are each HTML-escaped before being
				// placed in attributes; alt and title share slot {2}.
				pUI.AppendFormat("<img class='Upload' id='UploadButtonContentContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskContentContainerRight\",\"ContentContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskContentContainerRight\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadContentContainerRightTextureTitle", "上传内容右边延伸区域背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelContentContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelContentContainerRight\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskContentContainerRight'></div>", new object[0]);
				// Keys follow the pattern region name + "Action" and region name + "UI", which is
				// the naming the templates read.
				pOut.Add("ContentContainerRightAction", pAction);
				pOut.Add("ContentContainerRightUI", pUI.ToString());
				// 页面工具条
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelPageBar\",\"ToggleUploadPanelPageBar\",\"PageBar\",2);' onmouseout='javascript:HideUpload(\"UploadPanelPageBar\",\"ToggleUploadPanelPageBar\");' ";
				// Unlike the content-right region, the page bar has a non-grid target: the texture
				// admin page for the same Grid value.
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddPageBarTexture",
					"Grid=PageBarTexture"
					);
				else pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/Element/AddTexture.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminTextureAddPageBarTexture",
					"Grid=PageBarTexture"
					);
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelPageBar'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonPageBar' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskPageBar\",\"PageBar\");' onmouseout='javascript:HideMaskTexture(this,\"MaskPageBar\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadPageBarTextureTitle", "上传页面工具条区域背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelPageBar' onclick='javascript:ToggleMaxMin(this,\"UploadPanelPageBar\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskPageBar'></div>", new object[0]);
				pOut.Add("PageBarAction", pAction);
				pOut.Add("PageBarUI", pUI.ToString());
				// 页面工具条No侧边栏
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelPageBar\",\"ToggleUploadPanelPageBar\",\"PageBar\",2);' onmouseout='javascript:HideUpload(\"UploadPanelPageBar\",\"ToggleUploadPanelPageBar\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddPageBarWithoutSideBarTexture",
					"Grid=PageBarWithoutSideBarTexture"
					);
				else pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/Element/AddTexture.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminTextureAddPageBarWithoutSideBarTexture",
					"Grid=PageBarWithoutSideBarTexture"
					);
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelPageBar'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonPageBar' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskPageBar\",\"PageBar\");' onmouseout='javascript:HideMaskTexture(this,\"MaskPageBar\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadPageBarWithoutSideBarTextureTitle", "上传无侧边栏时页面工具条区域背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelPageBar' onclick='javascript:ToggleMaxMin(this,\"UploadPanelPageBar\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskPageBar'></div>", new object[0]);
				pOut.Add("PageBarWithoutSideBarAction", pAction);
				pOut.Add("PageBarWithoutSideBarUI", pUI.ToString());
				// StripAboveCopyrightContainerCenter
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripAboveCopyrightContainerCenter\",\"ToggleUploadPanelStripAboveCopyrightContainerCenter\",\"StripAboveCopyrightContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelStripAboveCopyrightContainerCenter\",\"ToggleUploadPanelStripAboveCopyrightContainerCenter\");' ";
				// Of the three strip regions, only the center one has a non-grid upload target;
				// the left and right ones get an empty target outside grid layout.
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddStripAboveCopyrightTexture",
					"Grid=StripAboveCopyrightTexture"
					);
				else pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/Element/AddTexture.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminTextureAddStripAboveCopyrightTexture",
					"Grid=StripAboveCopyrightTexture"
					);
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelStripAboveCopyrightContainerCenter'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonStripAboveCopyrightContainerCenter' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripAboveCopyrightContainerCenter\",\"StripAboveCopyrightContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripAboveCopyrightContainerCenter\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripAboveCopyrightContainerCenterTextureTitle", "上传版权联系区上方间隔条区域背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripAboveCopyrightContainerCenter' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripAboveCopyrightContainerCenter\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskStripAboveCopyrightContainerCenter'></div>", new object[0]);
				pOut.Add("StripAboveCopyrightContainerCenterAction", pAction);
				pOut.Add("StripAboveCopyrightContainerCenterUI", pUI.ToString());
				// StripAboveCopyrightContainerLeftUI
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripAboveCopyrightContainerLeft\",\"ToggleUploadPanelStripAboveCopyrightContainerLeft\",\"StripAboveCopyrightContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelStripAboveCopyrightContainerLeft\",\"ToggleUploadPanelStripAboveCopyrightContainerLeft\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddStripAboveCopyrightLeftTexture",
					"Grid=StripAboveCopyrightLeftTexture"
					);
				else pUpload = "";
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelStripAboveCopyrightContainerLeft'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonStripAboveCopyrightContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripAboveCopyrightContainerLeft\",\"StripAboveCopyrightContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripAboveCopyrightContainerLeft\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripAboveCopyrightContainerLeftTextureTitle", "上传版权联系区上方间隔条区域左边延伸区的背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripAboveCopyrightContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripAboveCopyrightContainerLeft\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskStripAboveCopyrightContainerLeft'></div>", new object[0]);
				pOut.Add("StripAboveCopyrightContainerLeftAction", pAction);
				pOut.Add("StripAboveCopyrightContainerLeftUI", pUI.ToString());
				// StripAboveCopyrightContainerRightUI
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelStripAboveCopyrightContainerRight\",\"ToggleUploadPanelStripAboveCopyrightContainerRight\",\"StripAboveCopyrightContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelStripAboveCopyrightContainerRight\",\"ToggleUploadPanelStripAboveCopyrightContainerRight\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddStripAboveCopyrightRightTexture",
					"Grid=StripAboveCopyrightRightTexture"
					);
				else pUpload = "";
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelStripAboveCopyrightContainerRight'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonStripAboveCopyrightContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskStripAboveCopyrightContainerRight\",\"StripAboveCopyrightContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskStripAboveCopyrightContainerRight\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadStripAboveCopyrightContainerRightTextureTitle", "上传版权联系区上方间隔条区域右边延伸区的背景纹理图片")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelStripAboveCopyrightContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelStripAboveCopyrightContainerRight\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskStripAboveCopyrightContainerRight'></div>", new object[0]);
				pOut.Add("StripAboveCopyrightContainerRightAction", pAction);
				pOut.Add("StripAboveCopyrightContainerRightUI", pUI.ToString());
				// CopyrightCenter
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelCopyright\",\"ToggleUploadPanelCopyright\",\"CopyrightContainerCenter\",1);' onmouseout='javascript:HideUpload(\"UploadPanelCopyright\",\"ToggleUploadPanelCopyright\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddCopyrightTexture",
					"Grid=CopyrightTexture"
					);
				else pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/Element/AddTexture.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminTextureAddCopyrightTexture",
					"Grid=CopyrightTexture"
					);
				string pUploadCopyrightIcon = string.Format("{0}{1}?Culture={2}&{3}&{4}&{5}#UiBookmark",
					this.BaseUrl,
					"Admin/Element/AddElement.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminElementAddCopyrightIcon",
					"PageMode=UI",
					"Element=CopyrightIcon"
					);
				pUI = new StringBuilder("");
				// This panel holds two buttons, one for the texture and one for the icon. It
				// therefore uses the UploadMaxTwo class and, below, the ToggleMaxTwoMin toggle.
				pUI.Append("<div class='Upload UploadMaxTwo' id='UploadPanelCopyright'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonCopyrightContainerCenterTexture' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskCopyrightContainerCenterTexture\",\"CopyrightContainerCenter\");' onmouseout='javascript:HideMaskTexture(this,\"MaskCopyrightContainerCenterTexture\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadCopyrightContainerCenterTextureTitle", "上传版权联系区域背景纹理图")));
				pUI.AppendFormat("<img class='Upload' id='UploadButtonCopyrightIcon' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-element.gif' onmouseover='javascript:ShowMaskElement(this,\"MaskCopyrightIcon\",\"CopyrightLeft\");' onmouseout='javascript:HideMaskElement(this,\"MaskCopyrightIcon\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUploadCopyrightIcon),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadCopyrightIconTitle", "上传版权联系区图标")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelCopyright' onclick='javascript:ToggleMaxTwoMin(this,\"UploadPanelCopyright\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				// Two masks, one per button, matching the mask ids that the texture and icon
				// buttons pass to the show and hide calls.
				pUI.AppendFormat("<div class='MaskTexture' id='MaskCopyrightContainerCenterTexture'></div>", new object[0]);
				pUI.AppendFormat("<div class='MaskElement' id='MaskCopyrightIcon'></div>", new object[0]);
				pOut.Add("CopyrightContainerCenterAction", pAction);
				pOut.Add("CopyrightContainerCenterUI", pUI.ToString());
				// CopyrightContainerLeft
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelCopyrightContainerLeft\",\"ToggleUploadPanelCopyrightContainerLeft\",\"CopyrightContainerLeft\",2);' onmouseout='javascript:HideUpload(\"UploadPanelCopyrightContainerLeft\",\"ToggleUploadPanelCopyrightContainerLeft\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddCopyrightLeftTexture",
					"Grid=CopyrightLeftTexture"
					);
				else pUpload = "";
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelCopyrightContainerLeft'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonCopyrightContainerLeft' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskCopyrightContainerLeft\",\"CopyrightContainerLeft\");' onmouseout='javascript:HideMaskTexture(this,\"MaskCopyrightContainerLeft\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadCopyrightContainerLeftTextureTitle", "上传版权联系区域左边延伸区域的背景纹理图")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelCopyrightContainerLeft' onclick='javascript:ToggleMaxMin(this,\"UploadPanelCopyrightContainerLeft\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskCopyrightContainerLeft'></div>", new object[0]);
				pOut.Add("CopyrightContainerLeftAction", pAction);
				pOut.Add("CopyrightContainerLeftUI", pUI.ToString());
				// CopyrightContainerRight
				pAction = "onmouseover='javascript:ShowUpload(\"UploadPanelCopyrightContainerRight\",\"ToggleUploadPanelCopyrightContainerRight\",\"CopyrightContainerRight\",1);' onmouseout='javascript:HideUpload(\"UploadPanelCopyrightContainerRight\",\"ToggleUploadPanelCopyrightContainerRight\");' ";
				if (pGridLayout) pUpload = string.Format("{0}{1}?Culture={2}&{3}&{4}#UiBookmark",
					this.BaseUrl,
					"Admin/GridLayout/AddGridLayout.aspx",
					System.Threading.Thread.CurrentThread.CurrentCulture.Name,
					"ActivePageMenuName=pAdminGridLayoutAddCopyrightRightTexture",
					"Grid=CopyrightRightTexture"
					);
				else pUpload = "";
				pUI = new StringBuilder("");
				pUI.Append("<div class='Upload UploadMax' id='UploadPanelCopyrightContainerRight'>");
				pUI.AppendFormat("<img class='Upload' id='UploadButtonCopyrightContainerRight' onclick='javascript:window.location=\"{0}\";' src='{1}images/upload-texture.gif' onmouseover='javascript:ShowMaskTexture(this,\"MaskCopyrightContainerRight\",\"CopyrightContainerRight\");' onmouseout='javascript:HideMaskTexture(this,\"MaskCopyrightContainerRight\");' alt='{2}' title='{2}'  />",
					CommonHelper.HtmlEscape(pUpload),
					CommonHelper.HtmlEscape(this.BaseUrl),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_UploadCopyrightContainerRightTextureTitle", "上传版权联系区域右边延伸区域的背景纹理图")));
				pUI.Append("</div>");
				pUI.AppendFormat("<div class='ToggleMaxMin ToggleMaxMinMax' id='ToggleUploadPanelCopyrightContainerRight' onclick='javascript:ToggleMaxMin(this,\"UploadPanelCopyrightContainerRight\");' title='{0}'></div>",
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("PageOpen_CS_Render_TextureElementUploadsMaxMin", "最大化/最小化")));
				pUI.AppendFormat("<div class='MaskTexture' id='MaskCopyrightContainerRight'></div>", new object[0]);
				pOut.Add("CopyrightContainerRightAction", pAction);
				pOut.Add("CopyrightContainerRightUI", pUI.ToString());
			}
			return pOut;
		}

		private string RenderCopyrightIcon() {
			StringBuilder pOut = new StringBuilder("");
			foreach (string pItem in Enum.GetNames(typeof(ClientImagesFormatEnum))) {
				string pFilename = string.Format("{0}{1}", this.mClientImagesLogicalPath, CommonHelper.CopyrightIconNaming(pItem, System.Threading.Thread.CurrentThread.CurrentCulture.Name));
				// MapPath turns the virtual path into a physical one through the current HTTP
				// context, so this needs an active request.
				if (File.Exists(System.Web.HttpContext.Current.Server.MapPath(pFilename))) {
					pOut.Append(CommonHelper.RenderClientImages(pFilename, false, false, "id='imgCopyrightIcon' usemap='#CopyrightIconMap'"));
					// The map areas are a per-culture option. The map element is written only when
					// the option is non-blank; otherwise the image's usemap points to nothing.
					string pMapArea = CommonHelper.GetOption("CopyrightIconMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
					if (pMapArea.Trim().Length > 0) pOut.AppendFormat("<map style='display:none;' name='CopyrightIconMap' id='CopyrightIconMap'>{0}</map>", pMapArea);
					break;
				}
			}
			// Formatting with a lone {0} returns the builder's text unchanged.
			return string.Format("{0}", pOut.ToString());
		}
	}
}
