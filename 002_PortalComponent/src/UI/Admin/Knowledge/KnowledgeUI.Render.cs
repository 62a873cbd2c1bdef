/*
 * Builds the HTML editing form for one knowledge node as a string: a main directory, the
 * MainDirectoryAdmin variant, a sub directory, a page directory or a content item, plus a keyword
 * search form that posts to Search.aspx. Render switches on the mKnowledgeDirectory field and
 * reads many other instance fields (names, flags, permissions and per-culture lists) that must be
 * loaded before it is called. For each kind it queues captions and inputs on one PortalInput and
 * renders them row by row into StringBuilders. It then groups the pieces into PortalTab panes,
 * with one sub-tab per entry of CommonHelper.Cultures, and appends the hidden inputs and inline
 * script that the posted form and the tabs rely on.
 */
#region using namespace
using System;
using System.Web;
using System.Web.UI;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.Threading;
using System.Web.UI.HtmlControls;
using System.Collections;
using Microsoft.VisualBasic;
using ICSharpCode.SharpZipLib.Zip;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.Menu;
#endregion

namespace PortalComponent.UI.Admin.Knowledge
{
	/// <summary>
	/// UI like 主目录，子目录，页目录.
	/// </summary>
	public partial class KnowledgeUI:PortalComponentBase
	{
		/// <summary>
		/// Returns the complete markup for the node kind held in mKnowledgeDirectory. pPageMode
		/// only matters in two places: Query suppresses the UiBookmark anchor, and for Knowledge it
		/// chooses between the input form (Input) and the search form (Query). If
		/// mKnowledgeDirectory matches no case, or Knowledge is paired with any other page mode,
		/// the result holds at most the bookmark anchor. Nothing is written to the response here;
		/// the caller places the string.
		/// </summary>
		public string Render(PageModeEnum pPageMode)
		{
			// Stays empty until the whole switch has finished, so a failure part way through never
			// returns half-built markup; it is only filled from sb at the very end of the try
			// block.
			string strBody="";
			// Every branch appends to this single buffer. Tab panes are first built in their own
			// StringBuilders and only reach sb through the Render() of the tab that contains them.
			StringBuilder sb=new StringBuilder(""); 
			try
			{
				// One PortalInput serves the whole method. Each row queues a caption and one or
				// more controls with Add* calls, then the row's HTML is taken from Render() and
				// placed between the row's tr tags. The order of the Add* calls is therefore the
				// left-to-right order of the cells.
				PortalInput.PortalInput portalInput=new PortalInput.PortalInput();

				// Receives the redirect-back target just before it is written to a hidden input.
				// It is either mRedirectBack or, when that is blank after trimming,
				// CommonHelper.RedirectBack().
				string strRetrieveCondition="";

				string strHiddenPageDirectory="";
				// When a page's properties are edited from the page itself, this attribute string
				// is injected into several page-directory rows so they are hidden from view.
				// Hidden inputs are still posted with the form, so their current values round-trip
				// unchanged. In every other case the string is empty and the rows render normally.
				if(OnPageModifyPageDirectory==true){strHiddenPageDirectory="style='display:none;'";}

				// Named anchor for every mode except Query. The search form built in Query mode
				// appends #UiBookmark to its action, so the result page scrolls to this anchor.
				if(pPageMode!=PageModeEnum.Query){sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");}

				// Each case writes a header bar, the editing body and the hidden inputs for one
				// node kind. The MainDirectory, SubDirectory and PageDirectory cases share one
				// shape: an outer tab with Content, Property and Permission panes, where the
				// Content pane itself holds a per-culture tab.
				switch(mKnowledgeDirectory)
				{
					// Editing or creating a top-level menu entry. Besides the tabs, this case
					// emits the BannerLayerPaging script used by the banner elements.
					case KnowledgeDirectoryEnum.MainDirectory:
						// Gives BannerLayer a starting value when it is blank, so the banner
						// elements rendered later by MultiCultureElement have a layer to show. The
						// MainDirectoryAdmin case repeats this check.
						if(this.BannerLayer.Trim().Length==0)
						{
							this.BannerLayer=CommonHelper.BannerLayerInitialization();
						}

						// A non-null mTitle is taken to mean an existing entry is being modified:
						// the bar reads as modify and shows ActionIndicatorTitle in bold. A null
						// mTitle produces the add wording without a title.
						if(this.mTitle!=null)
						{
							sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6}) <b>{7}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorModify","您现在编辑的是 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainMenu","主菜单"),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainDirectory","主目录"),this.ActionIndicatorTitle);
						}
						else
						{
							sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6})</td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorAdd","您正在创建的是一个新的 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainMenu","主菜单"),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryMainDirectory","主目录"));
						}

						#region construct MultiCulture MainDirectoryTab
						// Parallel lists for the outer tab. Index n of each list describes pane n
						// (id, label, tooltip, HTML), so all four must receive exactly one Add per
						// pane, in the same order.
						ArrayList alMainDirectoryTabIdentification=new System.Collections.ArrayList();
						ArrayList alMainDirectoryTabLabel=new System.Collections.ArrayList();
						ArrayList alMainDirectoryTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alMainDirectoryTabContent=new System.Collections.ArrayList();

						StringBuilder sbMainMultiCultureDirectoryContent=new StringBuilder("");

						#region StringBuilder sbMainMultiCultureDirectoryContent
						// The same four-list layout for the inner per-culture tab. It gets one
						// pane per entry of CommonHelper.Cultures.
						ArrayList alMainDirectoryMultiCultureTabIdentification=new System.Collections.ArrayList();
						ArrayList alMainDirectoryMultiCultureTabLabel=new System.Collections.ArrayList();
						ArrayList alMainDirectoryMultiCultureTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alMainDirectoryMultiCultureTabContent=new System.Collections.ArrayList();

						// The Cultures entries are used as Key = display label and Value = culture
						// code. The code builds field names, element ids and the tab id, so
						// changing an entry's Value renames the posted fields for that culture.
						foreach(DictionaryEntry deMainDirectoryMultiCultureTabIdentification in CommonHelper.Cultures)
						{
							// Tab id built from the culture code with '-' turned into '_' and
							// lower-cased. For example, "en-US" gives "MainDirectoryContenten_us".
							// This is the same transformation later applied to the thread culture
							// to choose the default pane, so the two must stay in step.
							alMainDirectoryMultiCultureTabIdentification.Add(String.Format("MainDirectoryContent{0}",((string)deMainDirectoryMultiCultureTabIdentification.Value).Replace("-","_").ToLower()));
							alMainDirectoryMultiCultureTabLabel.Add((string)deMainDirectoryMultiCultureTabIdentification.Key);
							// The tooltip combines the culture label with a localized suffix. The
							// label alone is the tab caption.
							alMainDirectoryMultiCultureTabMouseOverText.Add(String.Format("{0} {1}",(string)deMainDirectoryMultiCultureTabIdentification.Key,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentCulture","语种下的内容")));

							// Defaults used when the node has no stored data for this culture:
							// empty texts, nothing checked, and the navigation-only option hidden.
							string strMainDirectoryContentCultureTitle="";
							string strMainDirectoryContentCultureDescription="";
							bool boolMainDirectoryContentCultureHidden=false;
							string strMainDirectoryContentCultureHidden="";
							bool boolMainDirectoryContentCultureHiddenInNavigationOnly=false;
							string strMainDirectoryContentCultureHiddenInNavigationOnly="";
							// The navigation-only span and checkbox start hidden. They become
							// visible only when the stored Hidden flag for this culture is set,
							// mirroring what the client-side toggle script does on click.
							string strMainDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
							// mCulture, mTitle, mDescription, mHidden and mHiddenInNavigationOnly
							// are parallel lists indexed by the same i, so they must have equal
							// length and aligned entries. A null mCulture (for example, a new
							// entry) leaves the defaults in place.
							if(this.mCulture!=null)
							{
								for(int i=0;i<=this.mCulture.Count-1;i++)
								{
									// Matches the stored culture to this tab's culture code after
									// trimming and lower-casing both sides, so "en-US" and "
									// en-us" count as the same culture.
									if(((string)this.mCulture[i]).Trim().ToLower()==((string)deMainDirectoryMultiCultureTabIdentification.Value).Trim().ToLower())
									{
										strMainDirectoryContentCultureTitle=(string)this.mTitle[i];
										strMainDirectoryContentCultureDescription=(string)this.mDescription[i];

										// The stored flag is unboxed with a bool cast, so each
										// mHidden entry must hold a bool. A checked Hidden box
										// also reveals the navigation-only option in the initial
										// render.
										boolMainDirectoryContentCultureHidden=(bool)this.mHidden[i];
										if(boolMainDirectoryContentCultureHidden)
										{
											// "on" is the value handed to PortalCheckBox for a box
											// that starts checked; an empty string leaves it
											// unchecked. The same convention is used for every
											// checkbox in this method.
											strMainDirectoryContentCultureHidden="on";
											strMainDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="";
										}
										else
										{
											strMainDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
										}
											
											
										// Read independently of Hidden, so a stored
										// navigation-only flag is kept and shown checked even
										// while its control is hidden because Hidden is off.
										boolMainDirectoryContentCultureHiddenInNavigationOnly=(bool)this.mHiddenInNavigationOnly[i];
										if(boolMainDirectoryContentCultureHiddenInNavigationOnly)
										{
											strMainDirectoryContentCultureHiddenInNavigationOnly="on";
										}

										// Stops at the first matching culture; any later duplicate
										// entries for the same culture in the parallel lists are
										// ignored.
										break;
									}
								}
							}

							// Holds this culture's pane: a three-row table followed by the toggle
							// script that belongs to this culture.
							StringBuilder sbMainDirectoryContentCultureTitle=new StringBuilder();
							sbMainDirectoryContentCultureTitle.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
							sbMainDirectoryContentCultureTitle.Append("<tr>\n");
							// The first row's caption gets a 1% width and the TBL border set.
							// Later rows use BL/BR, so borders are drawn once between stacked
							// rows.
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentCultureTitle","当前语种下的标题"),new PortalTableElement("GridTitle","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
							// The title field name appends the raw culture code with its hyphen,
							// e.g. "MainDirectoryTitleen-US", and is capped at 200 characters. The
							// checkbox names below use the underscore form instead, so any code
							// that reads the posted form must use each spelling as built here.
							portalInput.AddTextBox(new PortalTextBox(String.Format("MainDirectoryTitle{0}",deMainDirectoryMultiCultureTabIdentification.Value),"GridTitleTextBox","100%",new PortalMaxLengthValidator(200),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),strMainDirectoryContentCultureTitle));
							// Emits the caption and textbox queued just above as two cells of the
							// current row.
							sbMainDirectoryContentCultureTitle.Append(portalInput.Render());
							sbMainDirectoryContentCultureTitle.Append("</tr>\n");

							sbMainDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentCultureDescription","当前语种下的描述"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							// The description textarea is built the same way as the title, with
							// the raw culture code in its name, 4 rows and 40 columns, prefilled
							// from mDescription.
							portalInput.AddTextArea(new PortalTextArea(String.Format("MainDirectoryDescription{0}",deMainDirectoryMultiCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strMainDirectoryContentCultureDescription));
							sbMainDirectoryContentCultureTitle.Append(portalInput.Render());
							sbMainDirectoryContentCultureTitle.Append("</tr>\n");

							sbMainDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentCultureHidden","隐藏当前语种下的内容"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						
							// The Hidden checkbox opens a cell (CellOpen) that the span and
							// navigation-only checkbox below share and that the last checkbox
							// closes. Its onclick calls the per-culture toggle function emitted
							// further down; both names use the underscore culture suffix so they
							// match.
							portalInput.AddCheckBox(new PortalCheckBox(String.Format("MainDirectoryHidden{0}",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_')),"",String.Format("onclick='javascript:ToggleMainDirectoryHiddenInNavigationOnly{0}();'",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_')),"",new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpen,"BR"),strMainDirectoryContentCultureHidden));

							// The navigation-only label sits in a span with a culture-specific id.
							// The toggle script finds this span by that id, and its starting
							// visibility comes from the display style computed above.
							portalInput.AddLiteral(new PortalLiteral(String.Format("<span id='spanMainDirectoryHiddenInNavigationOnly{0}' style='margin-left:50px;position:relative;top:-2px;{1}'>{2}</span>",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'),strMainDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_HiddenInNavigationOnly","只在导航中隐藏"))));

							// The navigation-only checkbox closes the shared cell. Its style
							// attribute carries the same display value as the span, so the label
							// and the box always appear or disappear together.
							portalInput.AddCheckBox(new PortalCheckBox(String.Format("MainDirectoryHiddenInNavigationOnly{0}",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_')),"","",String.Format("style='{0}'",strMainDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellClose),strMainDirectoryContentCultureHiddenInNavigationOnly));

							sbMainDirectoryContentCultureTitle.Append(portalInput.Render());
							sbMainDirectoryContentCultureTitle.Append("</tr>\n");
							sbMainDirectoryContentCultureTitle.Append("</table>\n\n");

							sbMainDirectoryContentCultureTitle.Append("\n\n");
							// The script is wrapped in comment and CDATA markers so it stays valid
							// whether the page is parsed as HTML or XHTML. The same wrapper is
							// used for every inline script in this method.
							sbMainDirectoryContentCultureTitle.Append("<script type='text/javascript'> \n");
							sbMainDirectoryContentCultureTitle.Append("<!-- <![CDATA[ \n");
							// One function per culture, with the culture suffix in its name, so
							// that several panes on the same page do not overwrite each other's
							// handler.
							sbMainDirectoryContentCultureTitle.AppendFormat("function ToggleMainDirectoryHiddenInNavigationOnly{0}() \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.Append("{ \n");
							// Looks up the Hidden checkbox by "check" plus its field name. The
							// script therefore assumes PortalCheckBox gives each box an id made of
							// that prefix and the name passed to it.
							sbMainDirectoryContentCultureTitle.AppendFormat("var oCheckMainDirectoryHidden{0}=document.getElementById(\"checkMainDirectoryHidden{0}\"); \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.AppendFormat("var oSpanMainDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"spanMainDirectoryHiddenInNavigationOnly{0}\"); \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.AppendFormat("var oCheckMainDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"checkMainDirectoryHiddenInNavigationOnly{0}\"); \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							// Checked Hidden shows both the navigation-only span and its checkbox;
							// unchecked hides both. This matches the server-side initial state, so
							// toggling never leaves them out of sync.
							sbMainDirectoryContentCultureTitle.AppendFormat("if (oCheckMainDirectoryHidden{0}.checked==true) \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.Append("{ \n");
							sbMainDirectoryContentCultureTitle.AppendFormat("oSpanMainDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.AppendFormat("oCheckMainDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.Append("} \n");
							sbMainDirectoryContentCultureTitle.Append("else \n");
							sbMainDirectoryContentCultureTitle.Append("{ \n");
							sbMainDirectoryContentCultureTitle.AppendFormat("oSpanMainDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.AppendFormat("oCheckMainDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",deMainDirectoryMultiCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbMainDirectoryContentCultureTitle.Append("} \n");
							sbMainDirectoryContentCultureTitle.Append("} \n");
							sbMainDirectoryContentCultureTitle.Append("// ]]> --> \n");
							sbMainDirectoryContentCultureTitle.Append("</script> \n\n");

							// Each culture adds exactly one content entry, keeping the four inner
							// lists the same length.
							alMainDirectoryMultiCultureTabContent.Add(sbMainDirectoryContentCultureTitle.ToString());
						}

						// The last argument names the pane opened first, derived from the request
						// thread's culture in the same way as the tab ids. For a thread culture
						// "en-US" it is "MainDirectoryContenten_us", which matches the pane built
						// for the Cultures entry whose value is "en-US".
						PortalTab tabMainDirectoryMultiCulture=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"MainDirectoryContentMultiCulture",alMainDirectoryMultiCultureTabIdentification,alMainDirectoryMultiCultureTabLabel,alMainDirectoryMultiCultureTabMouseOverText,alMainDirectoryMultiCultureTabContent,String.Format("MainDirectoryContent{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()));
						

						// Footer grid with the localized description of the multi-culture content,
						// placed directly under the inner tab.
						PortalRoundCornerGrid prcgGridFooterMainDirectoryContentDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentDescription","主目录多语种内容描述"));
						StringBuilder sbMainDirectoryContentCultureDescription=new StringBuilder("");
						// Page header and footer controls are added to the Content pane only when
						// mRenderPageHeaderFooter is set; they are keyed by the directory kind's
						// enum name.
						if(mRenderPageHeaderFooter){sbMainDirectoryContentCultureDescription.Append(this.PageHeaderFooter(KnowledgeDirectoryEnum.MainDirectory.ToString()));}
						#endregion

						sbMainMultiCultureDirectoryContent.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbMainMultiCultureDirectoryContent.Append("<tr>\n");
						// A single cell holds, in order, the inner culture tab, its footer and the
						// optional header/footer block, so all three sit inside the outer Content
						// pane.
						sbMainMultiCultureDirectoryContent.AppendFormat("<td class='GridNormal'>{0}{1}{2}</td>",tabMainDirectoryMultiCulture.Render(),prcgGridFooterMainDirectoryContentDescription.Render(),sbMainDirectoryContentCultureDescription.ToString());
						sbMainMultiCultureDirectoryContent.Append("</tr>\n");
						sbMainMultiCultureDirectoryContent.Append("</table>\n\n");

						// First outer pane. Its id "MainDirectoryContent" is also the default pane
						// passed when the outer tab is built.
						alMainDirectoryTabIdentification.Add("MainDirectoryContent");
						alMainDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentTitle","主目录内容"));
						alMainDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryContentTitle","主目录内容"));
						alMainDirectoryTabContent.Add(sbMainMultiCultureDirectoryContent.ToString());
						#endregion

						#region construct Normal MainDirectoryTab
						// Property pane: settings that apply to the entry as a whole rather than
						// per culture.
						StringBuilder sbMainDirectoryContentNormal=new StringBuilder("");

						#region StringBuilder sbMainDirectoryContentNormal
						sbMainDirectoryContentNormal.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbMainDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectorySerial","序列号"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						// Serial number shown from mSerial. It is the first row, so it takes the
						// top borders (TBL/TBR).
						portalInput.AddTextBox(new PortalTextBox("MainDirectorySerial","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),this.mSerial.ToString()));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						// A blank name is replaced by "m" followed by
						// UIHelper.GetUniqueNumber(UserName), so a new entry is offered a usable
						// default. The same possibly generated name is later passed to
						// MultiCultureElement for the icons and banner.
						string strMainDirectoryName=this.mName;
						if(strMainDirectoryName.Trim().Length==0){strMainDirectoryName=String.Format("m{0}",UIHelper.GetUniqueNumber(UserName).ToString());}
						sbMainDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryName","名称"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The name must be one or more characters from 0-9, a-z, A-Z, '_' or '-'.
						// For example "about_us" passes, while "about us" fails because of the
						// space.
						portalInput.AddTextBox(new PortalTextBox("MainDirectoryName","GridNormalTextBox","100%",new PortalValidator("^[0-9a-zA-Z_-]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or -."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strMainDirectoryName));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						// The overview page name gets a default with a "p" prefix when it is
						// blank. This is only the value shown in the textbox; the hidden
						// hiddenPageDirectoryName input further down still carries
						// mOverviewPageDirectoryName as stored.
						string strMainDirectoryOverviewPageDirectoryName=this.mOverviewPageDirectoryName;
						if(strMainDirectoryOverviewPageDirectoryName.Trim().Length==0){strMainDirectoryOverviewPageDirectoryName=String.Format("p{0}",UIHelper.GetUniqueNumber(UserName).ToString());}
						sbMainDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_OverviewPageDirectoryName","内容页面名称"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// Same character rule as the name, with '/' also allowed, so values such
						// as "docs/intro" pass validation.
						portalInput.AddTextBox(new PortalTextBox("MainDirectoryOverviewPageDirectoryName","GridNormalTextBox","100%",new PortalValidator("^[0-9a-zA-Z_\\-/]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or - or /."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strMainDirectoryOverviewPageDirectoryName));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						sbMainDirectoryContentNormal.AppendFormat("<td class='GridNormal' {0} colspan='2'>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
						// A full-width cell (colspan 2) holds the per-culture link options
						// returned by MultiCultureThisIsLink for the main-directory kind.
						sbMainDirectoryContentNormal.Append(this.MultiCultureThisIsLink(KnowledgeDirectoryEnum.MainDirectory));
						sbMainDirectoryContentNormal.Append("</td>\n");
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryNewWindow","新窗口"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strMainDirectoryNewWindow="";
						// The checkbox string comes straight from the mNewWindow flag, using the
						// "on"/empty convention.
						if(this.mNewWindow){strMainDirectoryNewWindow="on";}else{strMainDirectoryNewWindow="";}
						portalInput.AddCheckBox(new PortalCheckBox("MainDirectoryNewWindow","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strMainDirectoryNewWindow));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectorySystem","系统区菜单"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strMainDirectorySystem="";
						// Starts checked when either the stored mSystem flag or IsSystemMenu is
						// set.
						if(this.mSystem||this.IsSystemMenu){strMainDirectorySystem="on";}else{strMainDirectorySystem="";}
						string strMainDirectorySystemOnClickJavascriptAppendix="";
						// For a system menu, the onclick handler re-checks the box on every click,
						// so the user cannot clear it in the browser.
						if(this.IsSystemMenu){strMainDirectorySystemOnClickJavascriptAppendix="onclick='javascript:this.checked=true;'";}
						portalInput.AddCheckBox(new PortalCheckBox("MainDirectorySystem","",strMainDirectorySystemOnClickJavascriptAppendix,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strMainDirectorySystem));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						// AddMisc supplies a whole cell of ready-made HTML, spanning both columns,
						// with the inactive icon element built by MultiCultureElement for the
						// (possibly generated) directory name.
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(strMainDirectoryName,"InActiveMainMenuIcon",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryInActiveIcon","非活动主菜单图标"))));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						// The active icon row follows the same pattern as the inactive one, with a
						// different element key and caption.
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(strMainDirectoryName,"ActiveMainMenuIcon",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryActiveIcon","活动主菜单图标"))));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");

						sbMainDirectoryContentNormal.Append("<tr>\n");
						// The banner row uses MultiCultureElement with the "Banner" key. Its
						// paging controls rely on the BannerLayerPaging script emitted after the
						// tab.
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(strMainDirectoryName,"Banner",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryBanner","Banner"))));
						sbMainDirectoryContentNormal.Append(portalInput.Render());
						sbMainDirectoryContentNormal.Append("</tr>\n");
						sbMainDirectoryContentNormal.Append("</table>\n\n");

						// The property description footer is appended inside the Property pane,
						// under its table.
						PortalRoundCornerGrid prcgGridFooterMainDirectoryPropertyDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPropertyDescription","主目录属性描述"));
						sbMainDirectoryContentNormal.Append(prcgGridFooterMainDirectoryPropertyDescription.Render());
						
						// Second outer pane, registered with its id, label, tooltip and HTML in
						// the same order as the first.
						alMainDirectoryTabIdentification.Add("MainDirectoryProperty");
						alMainDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPropertyTitle","主目录属性"));
						alMainDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPropertyTitle","主目录属性"));
						alMainDirectoryTabContent.Add(sbMainDirectoryContentNormal.ToString());
						#endregion
						#endregion

						#region construct MainDirectoryPermissionTab
						// Whether the editor field is read-only. It is read-only only for an
						// existing item (mKnowledgeItem greater than 0) when a Menu is present. A
						// new item, or a missing Menu, leaves the field editable.
						string strMainDirectoryReadonly="";
						if(mKnowledgeItem>0 && this.Menu!=null)
						{
							strMainDirectoryReadonly="Readonly";
							// A user with UserAdmin or UserChiefEditor equal to 1 may edit the
							// editor list of an existing main directory. Any other value keeps it
							// read-only; main directories have no further per-menu check.
							if(this.Menu.UserAdmin==1 || this.Menu.UserChiefEditor==1){strMainDirectoryReadonly="";}
						}

						StringBuilder sbMainDirectoryPermission=new StringBuilder("");

						#region StringBuilder sbMainDirectoryPermission
						sbMainDirectoryPermission.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbMainDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryEditor","编辑权限"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						// The computed "Readonly" or empty string is passed into the textbox,
						// which is prefilled with mEditor.
						portalInput.AddTextBox(new PortalTextBox("MainDirectoryEditor","GridNormalTextBox","100%",false,"",String.Format("{0}",strMainDirectoryReadonly),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),mEditor));
						sbMainDirectoryPermission.Append(portalInput.Render());
						sbMainDirectoryPermission.Append("</tr>\n");

						sbMainDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryDedicatedTo","访问权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// Access and comment permissions are free text areas (4 rows by 40
						// columns) prefilled from mDedicatedTo and mCommentsPermission. Unlike the
						// editor field, they are never read-only.
						portalInput.AddTextArea(new PortalTextArea("MainDirectoryDedicatedTo","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mDedicatedTo));
						sbMainDirectoryPermission.Append(portalInput.Render());
						sbMainDirectoryPermission.Append("</tr>\n");

						sbMainDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryCommentsPermission","评论权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextArea(new PortalTextArea("MainDirectoryCommentsPermission","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mCommentsPermission));
						sbMainDirectoryPermission.Append(portalInput.Render());
						sbMainDirectoryPermission.Append("</tr>\n");
						sbMainDirectoryPermission.Append("</table> \n\n");

						PortalRoundCornerGrid prcgGridFooterMainDirectoryPermissionDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPermissionDescription","主目录权限描述"));
						sbMainDirectoryPermission.Append(prcgGridFooterMainDirectoryPermissionDescription.Render());
						
						// Third outer pane. Adding it completes the list of three panes.
						alMainDirectoryTabIdentification.Add("MainDirectoryPermission");
						alMainDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPermissionTitle","主目录权限"));
						alMainDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryPermissionTitle","主目录权限"));
						alMainDirectoryTabContent.Add(sbMainDirectoryPermission.ToString());
						#endregion

						#region MainDirectoryTab render
						// Renders the outer tab. Its last argument "MainDirectoryContent" opens
						// the Content pane first, and the identification list decides which ids
						// the tab switcher uses.
						PortalTab tabMainDirectory=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"MainDirectory",alMainDirectoryTabIdentification,alMainDirectoryTabLabel,alMainDirectoryTabMouseOverText,alMainDirectoryTabContent,"MainDirectoryContent");
						sb.Append(tabMainDirectory.Render());
						#endregion
						#endregion
						// Adds the simplified/traditional Chinese translation checkbox only when
						// mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox is set.
						if(mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox){sb.Append(Translation.TranslationCheckRender());}
						// A whitespace-only mRedirectBack counts as blank, and
						// CommonHelper.RedirectBack() is used in its place.
						if(this.mRedirectBack.Trim().Length==0){strRetrieveCondition=CommonHelper.RedirectBack();}else{strRetrieveCondition=mRedirectBack;}
						// The redirect target is HTML-escaped before it goes into the
						// single-quoted value attribute, so quotes or ampersands in it cannot
						// break the tag.
						sb.AppendFormat("<input type='hidden' name='hiddenMainDirectoryRedirectBack' id='hiddenMainDirectoryRedirectBack' value='{0}' />\n",CommonHelper.HtmlEscape(strRetrieveCondition));
						// Posts the stored overview page name, escaped, under a field name shared
						// with the other directory kinds.
						sb.AppendFormat("<input type='hidden' name='hiddenPageDirectoryName' id='hiddenPageDirectoryName' value='{0}' />",CommonHelper.HtmlEscape(this.mOverviewPageDirectoryName));

						// Page-level script for banner paging, emitted once after the tab.
						sb.Append("<script type='text/javascript'>\n");
						sb.Append("<!-- <![CDATA[\n");
						// Called by banner layer controls. It hides the current layer, shows a
						// wait image, then re-posts the whole edit form to the given URL.
						sb.Append("function BannerLayerPaging(MainDirectoryName,CurrentCulture,CurrentBannerLayer,ModifyKnowledgeUrl)\n");
						sb.Append("{\n");
						// Builds element names from its arguments. A JavaScript replace with a
						// string pattern swaps only the first '-'. For example, MainDirectoryName
						// "news", CurrentCulture "en-US" and CurrentBannerLayer "1" give
						// BannerLayerName "newsen_US1" and BannerLayerId "en_us_1".
						sb.Append("var BannerLayerName=MainDirectoryName+CurrentCulture.replace(\"-\",\"_\")+CurrentBannerLayer;\n");
						sb.Append("var BannerLayerId=CurrentCulture.replace(\"-\",\"_\").toLowerCase()+\"_\"+CurrentBannerLayer;\n");
						// Each lookup assumes an element with exactly that id exists; the ids are
						// built by the banner element markup, so renaming one side breaks the
						// other.
						sb.Append("document.getElementById(\"spanBannerLayer\"+BannerLayerName).style.display=\"none\";\n");
						sb.Append("document.getElementById(\"free_menu_icon_bannerlayer_\"+BannerLayerId).style.display=\"none\";\n");
						sb.Append("document.getElementById(\"imgBannerLayerWait\"+BannerLayerName).style.display=\"inline\";\n");
						// Changing the action before submit sends the current form field values to
						// the paging URL, so unsaved edits travel with the page change.
						sb.Append("document.getElementById(\"formModifyKnowledge\").action=ModifyKnowledgeUrl;\n");
						sb.Append("document.getElementById(\"formModifyKnowledge\").submit();\n");
						sb.Append("}\n");
						// When GotoBannerLayerBookmark is set, this statement sits outside the
						// function and runs while the script loads, jumping the page to the
						// BannerLayer anchor.
						if(GotoBannerLayerBookmark){sb.Append("window.location=\"#BannerLayer\";\n");}
						sb.Append("// ]]> -->\n");
						sb.Append("</script>\n\n");
						break;
					// The MainDirectoryAdmin variant edits only the icons and banner of a main
					// directory: there are no tabs and no name, serial or permission fields.
					case KnowledgeDirectoryEnum.MainDirectoryAdmin:
						if(this.BannerLayer.Trim().Length==0)
						{
							this.BannerLayer=CommonHelper.BannerLayerInitialization();
						}

						// A fixed header with no add/modify distinction, unlike the other cases.
						sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}</td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryAdminActionIndicator","您现在编辑的是系统管理主菜单"));

						// The header text is resolved once and given to a round-corner header grid
						// placed above the table.
						string strMainDirectoryAdminHeader=CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryAdminHeader","系统管理区");

						PortalRoundCornerGrid prcgGridHeaderMainDirectoryAdminHeader=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,strMainDirectoryAdminHeader);
						sb.Append(prcgGridHeaderMainDirectoryAdminHeader.Render());

						// Because there is no name textbox in this variant, the directory name is
						// posted through this escaped hidden input instead.
						sb.AppendFormat("<input type='hidden' name='hiddenMainDirectoryName' id='hiddenMainDirectoryName' value='{0}' />",CommonHelper.HtmlEscape(this.mName));

						// Rows here span two columns and are filled only through AddMisc cells.
						sb.AppendFormat("<table id='KnowledgeMainDirectoryAdmin' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

						sb.Append("<tr>\n");
						// Uses mName as stored, with no generated fallback, since this variant
						// always edits an existing directory.
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(this.mName,"InActiveMainMenuIcon",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryInActiveIcon","非活动图标"))));
						sb.Append(portalInput.Render());
						sb.Append("</tr>\n");

						sb.Append("<tr>\n");
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(this.mName,"ActiveMainMenuIcon",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryActiveIcon","活动图标"))));
						sb.Append(portalInput.Render());
						sb.Append("</tr>\n");

						sb.Append("<tr>\n");
						portalInput.AddMisc(String.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),this.MultiCultureElement(this.mName,"Banner",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryBanner","Banner"))));
						sb.Append(portalInput.Render());
						sb.Append("</tr>\n");
						sb.Append("</table>\n\n");

						// Description footer for the admin menu, followed by a line break before
						// the hidden inputs.
						PortalRoundCornerGrid prcgGridFooterMainDirectoryDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MainDirectoryAdminDescription","系统管理菜单描述"));
						sb.Append(prcgGridFooterMainDirectoryDescription.Render());
						sb.Append("<br/>\n");

						// Same redirect-back fallback as the MainDirectory case, posted under the
						// main-directory field name.
						if(this.mRedirectBack.Trim().Length==0){strRetrieveCondition=CommonHelper.RedirectBack();}else{strRetrieveCondition=mRedirectBack;}
						sb.AppendFormat("<input type='hidden' name='hiddenMainDirectoryRedirectBack' id='hiddenMainDirectoryRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(strRetrieveCondition));

						// Emits the same BannerLayerPaging function and optional bookmark jump as
						// the MainDirectory case, because the banner element appears here too.
						sb.Append("<script type='text/javascript'>\n");
						sb.Append("<!-- <![CDATA[\n");
						sb.Append("function BannerLayerPaging(MainDirectoryName,CurrentCulture,CurrentBannerLayer,ModifyKnowledgeUrl)\n");
						sb.Append("{\n");
						sb.Append("var BannerLayerName=MainDirectoryName+CurrentCulture.replace(\"-\",\"_\")+CurrentBannerLayer;\n");
						sb.Append("var BannerLayerId=CurrentCulture.replace(\"-\",\"_\").toLowerCase()+\"_\"+CurrentBannerLayer;\n");
						sb.Append("document.getElementById(\"spanBannerLayer\"+BannerLayerName).style.display=\"none\";\n");
						sb.Append("document.getElementById(\"free_menu_icon_bannerlayer_\"+BannerLayerId).style.display=\"none\";\n");
						sb.Append("document.getElementById(\"imgBannerLayerWait\"+BannerLayerName).style.display=\"inline\";\n");
						sb.Append("document.getElementById(\"formModifyKnowledge\").action=ModifyKnowledgeUrl;\n");
						sb.Append("document.getElementById(\"formModifyKnowledge\").submit();\n");
						sb.Append("}\n");
						if(GotoBannerLayerBookmark){sb.Append("window.location=\"#BannerLayer\";\n");}
						sb.Append("// ]]> -->\n");
						sb.Append("</script>\n\n");

						break;
					// Sub directory: the same three-pane layout as the main directory, with wizard
					// captions per culture and a wizard flag.
					case KnowledgeDirectoryEnum.SubDirectory:
						
						if(this.mTitle!=null)
						{
							// Modify wording, used when mTitle is not null.
							sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6}) <b>{7}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorModify","您现在编辑的是 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubMenu","子菜单"),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubDirectory","子目录"),this.ActionIndicatorTitle);
						}
						else
						{
							// The add wording has one more placeholder, showing
							// ActionIndicatorTitle after a localized "under" label so the user
							// sees the parent of the new entry.
							sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6}) {7}: <b>{8}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorAdd","您正在创建的是一个新的 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubMenu","子菜单"),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectorySubDirectory","子目录"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorUnder","位于 "),this.ActionIndicatorTitle);
						}

						#region construct MultiCulture SubDirectoryTab
						ArrayList alSubDirectoryTabIdentification=new System.Collections.ArrayList();
						ArrayList alSubDirectoryTabLabel=new System.Collections.ArrayList();
						ArrayList alSubDirectoryTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alSubDirectoryTabContent=new System.Collections.ArrayList();

						StringBuilder sbSubMultiCultureDirectory=new StringBuilder("");

						#region StringBuilder sbSubMultiCultureDirectory
						ArrayList alSubDirectoryContentCultureTabIdentification=new System.Collections.ArrayList();
						ArrayList alSubDirectoryContentCultureTabLabel=new System.Collections.ArrayList();
						ArrayList alSubDirectoryContentCultureTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alSubDirectoryContentCultureTabContent=new System.Collections.ArrayList();

						// One inner pane per culture, with the same id scheme as the main
						// directory but the "SubDirectoryContent" prefix.
						foreach(DictionaryEntry deSubDirectoryContentCultureTabIdentification in CommonHelper.Cultures)
						{
							alSubDirectoryContentCultureTabIdentification.Add(String.Format("SubDirectoryContent{0}",((string)deSubDirectoryContentCultureTabIdentification.Value).Replace("-","_").ToLower()));
							alSubDirectoryContentCultureTabLabel.Add((string)deSubDirectoryContentCultureTabIdentification.Key);
							alSubDirectoryContentCultureTabMouseOverText.Add(String.Format("{0} {1}",(string)deSubDirectoryContentCultureTabIdentification.Key,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCulture","语种下的内容")));

							string strSubDirectoryContentCultureTitle="";
							string strSubDirectoryContentCultureDescription="";
							string strSubDirectoryContentCultureWizardPreviousTitle="";
							string strSubDirectoryContentCultureWizardNextTitle="";
							bool boolSubDirectoryContentCultureHidden=false;
							string strSubDirectoryContentCultureHidden="";
							bool boolSubDirectoryContentCultureHiddenInNavigationOnly=false;
							string strSubDirectoryContentCultureHiddenInNavigationOnly="";
							string strSubDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
							// Reads the same parallel lists plus mWizardPreviousTitle and
							// mWizardNextTitle, which must be aligned with mCulture as well.
							if(this.mCulture!=null)
							{
								for(int i=0;i<=this.mCulture.Count-1;i++)
								{
									if(((string)this.mCulture[i]).Trim().ToLower()==((string)deSubDirectoryContentCultureTabIdentification.Value).Trim().ToLower())
									{
										strSubDirectoryContentCultureTitle=(string)this.mTitle[i];
										strSubDirectoryContentCultureDescription=(string)this.mDescription[i];
										// The wizard caption texts for this culture are read from
										// the same index i as the title.
										strSubDirectoryContentCultureWizardPreviousTitle=(string)this.mWizardPreviousTitle[i];
										strSubDirectoryContentCultureWizardNextTitle=(string)this.mWizardNextTitle[i];

										boolSubDirectoryContentCultureHidden=(bool)this.mHidden[i];
										if(boolSubDirectoryContentCultureHidden)
										{
											strSubDirectoryContentCultureHidden="on";
											strSubDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="";
										}
										else
										{
											strSubDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
										}
											
										boolSubDirectoryContentCultureHiddenInNavigationOnly=(bool)this.mHiddenInNavigationOnly[i];
										if(boolSubDirectoryContentCultureHiddenInNavigationOnly)
										{
											strSubDirectoryContentCultureHiddenInNavigationOnly="on";
										}

										break;
									}
								}
							}

							StringBuilder sbSubDirectoryContentCultureTitle=new StringBuilder();
							sbSubDirectoryContentCultureTitle.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
							sbSubDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCultureTitle","当前语种下的标题"),new PortalTableElement("GridTitle","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
							// The title field name uses the raw culture code, e.g.
							// "SubDirectoryTitleen-US", with a 200-character limit.
							portalInput.AddTextBox(new PortalTextBox(String.Format("SubDirectoryTitle{0}",deSubDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",new PortalMaxLengthValidator(200),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),strSubDirectoryContentCultureTitle));
							sbSubDirectoryContentCultureTitle.Append(portalInput.Render());
							sbSubDirectoryContentCultureTitle.Append("</tr>\n");

							sbSubDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCultureDescription","当前语种下的描述"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextArea(new PortalTextArea(String.Format("SubDirectoryDescription{0}",deSubDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryContentCultureDescription));
							sbSubDirectoryContentCultureTitle.Append(portalInput.Render());
							sbSubDirectoryContentCultureTitle.Append("</tr>\n");

							sbSubDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCultureWizardPreviousTitle","向导后退标签"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							// The wizard previous/next captions are single-line fields capped at
							// 200 characters, named with the raw culture code.
							portalInput.AddTextBox(new PortalTextBox(String.Format("SubDirectoryWizardPreviousTitle{0}",deSubDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",new PortalMaxLengthValidator(200),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryContentCultureWizardPreviousTitle));
							sbSubDirectoryContentCultureTitle.Append(portalInput.Render());
							sbSubDirectoryContentCultureTitle.Append("</tr>\n");

							sbSubDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCultureWizardNextTitle","向导前进标签"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextBox(new PortalTextBox(String.Format("SubDirectoryWizardNextTitle{0}",deSubDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",new PortalMaxLengthValidator(200),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryContentCultureWizardNextTitle));
							sbSubDirectoryContentCultureTitle.Append(portalInput.Render());
							sbSubDirectoryContentCultureTitle.Append("</tr>\n");

							sbSubDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentCultureHidden","隐藏当前语种下的内容"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						
							// Same Hidden / navigation-only cell arrangement as the main
							// directory, with Sub-prefixed names and ids so both can coexist on
							// one page.
							portalInput.AddCheckBox(new PortalCheckBox(String.Format("SubDirectoryHidden{0}",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"",String.Format("onclick='javascript:ToggleSubDirectoryHiddenInNavigationOnly{0}();'",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"",new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpen,"BR"),strSubDirectoryContentCultureHidden));

							portalInput.AddLiteral(new PortalLiteral(String.Format("<span id='spanSubDirectoryHiddenInNavigationOnly{0}' style='margin-left:50px;position:relative;top:-2px;{1}'>{2}</span>",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'),strSubDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_HiddenInNavigationOnly","只在导航中隐藏"))));

							portalInput.AddCheckBox(new PortalCheckBox(String.Format("SubDirectoryHiddenInNavigationOnly{0}",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"","",String.Format("style='{0}'",strSubDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellClose),strSubDirectoryContentCultureHiddenInNavigationOnly));

							sbSubDirectoryContentCultureTitle.Append(portalInput.Render());
							sbSubDirectoryContentCultureTitle.Append("</tr>\n");
							sbSubDirectoryContentCultureTitle.Append("</table>\n\n");

							sbSubDirectoryContentCultureTitle.Append("\n\n");
							sbSubDirectoryContentCultureTitle.Append("<script type='text/javascript'> \n");
							sbSubDirectoryContentCultureTitle.Append("<!-- <![CDATA[ \n");
							// The per-culture toggle function name matches the onclick on the
							// SubDirectoryHidden checkbox built above.
							sbSubDirectoryContentCultureTitle.AppendFormat("function ToggleSubDirectoryHiddenInNavigationOnly{0}() \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.Append("{ \n");
							sbSubDirectoryContentCultureTitle.AppendFormat("var oCheckSubDirectoryHidden{0}=document.getElementById(\"checkSubDirectoryHidden{0}\"); \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.AppendFormat("var oSpanSubDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"spanSubDirectoryHiddenInNavigationOnly{0}\"); \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.AppendFormat("var oCheckSubDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"checkSubDirectoryHiddenInNavigationOnly{0}\"); \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.AppendFormat("if (oCheckSubDirectoryHidden{0}.checked==true) \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.Append("{ \n");
							sbSubDirectoryContentCultureTitle.AppendFormat("oSpanSubDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.AppendFormat("oCheckSubDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.Append("} \n");
							sbSubDirectoryContentCultureTitle.Append("else \n");
							sbSubDirectoryContentCultureTitle.Append("{ \n");
							sbSubDirectoryContentCultureTitle.AppendFormat("oSpanSubDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.AppendFormat("oCheckSubDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",deSubDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbSubDirectoryContentCultureTitle.Append("} \n");
							sbSubDirectoryContentCultureTitle.Append("} \n");
							sbSubDirectoryContentCultureTitle.Append("// ]]> --> \n");
							sbSubDirectoryContentCultureTitle.Append("</script> \n\n");

							alSubDirectoryContentCultureTabContent.Add(sbSubDirectoryContentCultureTitle.ToString());
						}

						// The inner tab opens on the pane of the request thread's culture, derived
						// the same way as the tab ids.
						PortalTab tabSubDirectoryContentCulture=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"SubDirectoryContentMultiCulture",alSubDirectoryContentCultureTabIdentification,alSubDirectoryContentCultureTabLabel,alSubDirectoryContentCultureTabMouseOverText,alSubDirectoryContentCultureTabContent,String.Format("SubDirectoryContent{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()));
						

						PortalRoundCornerGrid prcgGridFooterSubDirectoryContentDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentDescription","次目录多语种内容描述"));
						StringBuilder sbSubDirectoryContentCultureDescription=new StringBuilder("");
						// The optional header/footer block is keyed by the SubDirectory enum name.
						if(mRenderPageHeaderFooter){sbSubDirectoryContentCultureDescription.Append(this.PageHeaderFooter(KnowledgeDirectoryEnum.SubDirectory.ToString()));}
						#endregion

						sbSubMultiCultureDirectory.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbSubMultiCultureDirectory.Append("<tr>\n");
						sbSubMultiCultureDirectory.AppendFormat("<td class='GridNormal'>{0}{1}{2}</td>",tabSubDirectoryContentCulture.Render(),prcgGridFooterSubDirectoryContentDescription.Render(),sbSubDirectoryContentCultureDescription.ToString());
						sbSubMultiCultureDirectory.Append("</tr>\n");
						sbSubMultiCultureDirectory.Append("</table>\n\n");

						alSubDirectoryTabIdentification.Add("SubDirectoryContent");
						alSubDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentTitle","子目录内容"));
						alSubDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryContentTitle","子目录内容"));
						alSubDirectoryTabContent.Add(sbSubMultiCultureDirectory.ToString());
						#endregion

						#region construct SubDirectoryTab
						StringBuilder sbSubDirectoryContentNormal=new StringBuilder("");
						sbSubDirectoryContentNormal.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbSubDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectorySerial","序列号"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						// The serial row is always visible here; only the page directory hides it
						// in on-page mode.
						portalInput.AddTextBox(new PortalTextBox("SubDirectorySerial","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),this.mSerial.ToString()));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");

						string strSubDirectoryName=this.mName;
						// Blank names default to "s" followed by the unique number from
						// UIHelper.GetUniqueNumber(UserName).
						if(strSubDirectoryName.Trim().Length==0){strSubDirectoryName=String.Format("s{0}",UIHelper.GetUniqueNumber(UserName).ToString());}
						sbSubDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryName","名称"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// Same character rule as the main-directory name: letters, digits, '_' and
						// '-', at least one.
						portalInput.AddTextBox(new PortalTextBox("SubDirectoryName","GridNormalTextBox","100%",new PortalValidator("^[0-9a-zA-Z_-]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or -."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryName));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");

						string strSubDirectoryOverviewPageDirectoryName=this.mOverviewPageDirectoryName;
						// The overview page name defaults with a "p" prefix and allows '/'. As in
						// the main case, the hidden input later carries the stored value rather
						// than this default.
						if(strSubDirectoryOverviewPageDirectoryName.Trim().Length==0){strSubDirectoryOverviewPageDirectoryName=String.Format("p{0}",UIHelper.GetUniqueNumber(UserName).ToString());}
						sbSubDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_OverviewPageDirectoryName","内容页面名称"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextBox(new PortalTextBox("SubDirectoryOverviewPageDirectoryName","GridNormalTextBox","100%",new PortalValidator("^[0-9a-zA-Z_\\-/]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or - or /."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryOverviewPageDirectoryName));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");

						sbSubDirectoryContentNormal.Append("<tr>\n");
						sbSubDirectoryContentNormal.AppendFormat("<td class='GridNormal' {0} colspan='2'>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
						// The per-culture link options for the sub-directory kind fill a
						// two-column cell.
						sbSubDirectoryContentNormal.Append(this.MultiCultureThisIsLink(KnowledgeDirectoryEnum.SubDirectory));
						sbSubDirectoryContentNormal.Append("</td>\n");
						sbSubDirectoryContentNormal.Append("</tr>\n");

						sbSubDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryNewWindow","新窗口"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strSubDirectoryNewWindow="";
						if(this.mNewWindow){strSubDirectoryNewWindow="on";}else{strSubDirectoryNewWindow="";}
						portalInput.AddCheckBox(new PortalCheckBox("SubDirectoryNewWindow","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryNewWindow));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");

						// The overview row is rendered with display:none. Its checkbox stays in
						// the form and is still submitted, so mOverview round-trips even though
						// the user cannot see it.
						sbSubDirectoryContentNormal.Append("<tr style='display:none;'>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryOverview","概述"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strSubDirectoryOverview="";
						if(this.mOverview){strSubDirectoryOverview="on";}else{strSubDirectoryOverview="";}
						portalInput.AddCheckBox(new PortalCheckBox("SubDirectoryOverview","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryOverview));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");

						sbSubDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryWizard","向导模式"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strSubDirectoryWizard="";
						// The wizard flag uses the "on"/empty checkbox convention.
						if(this.mWizard){strSubDirectoryWizard="on";}else{strSubDirectoryWizard="";}
						portalInput.AddCheckBox(new PortalCheckBox("SubDirectoryWizard","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strSubDirectoryWizard));
						sbSubDirectoryContentNormal.Append(portalInput.Render());
						sbSubDirectoryContentNormal.Append("</tr>\n");
						sbSubDirectoryContentNormal.Append("</table>\n\n");

						// The sub-directory property description footer is appended under the
						// property table.
						PortalRoundCornerGrid prcgGridFooterSubDirectoryPropertyDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPropertyDescription","次目录属性描述"));
						sbSubDirectoryContentNormal.Append(prcgGridFooterSubDirectoryPropertyDescription.Render());

						alSubDirectoryTabIdentification.Add("SubDirectoryProperty");
						alSubDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPropertyTitle","主目录属性"));
						alSubDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPropertyTitle","主目录属性"));
						alSubDirectoryTabContent.Add(sbSubDirectoryContentNormal.ToString());
						#endregion
						

						#region construct SubDirectoryPermissionTab
						// Same starting rule as the main directory: read-only only for an existing
						// item with a Menu present, lifted for admins and chief editors.
						string strSubDirectoryReadonly="";
						if(mKnowledgeItem>0 && this.Menu!=null)
						{
							strSubDirectoryReadonly="Readonly";
							if(this.Menu.UserAdmin==1 || this.Menu.UserChiefEditor==1)
							{
								strSubDirectoryReadonly="";
							}
							else
							{
								// Other users inherit editor permission from the main menu that
								// contains this sub menu; 0 is used when no sub menu matches.
								int intEditorPermission=0;
								// Walks every main menu's sub menus and compares names after
								// trimming and lower-casing, so "News" and "news " match.
								foreach(MainMenu mainMenu in this.Menu.MainMenus)
								{
									bool boolSubMenuFound=false;
									foreach(SubMenu subMenu in mainMenu.SubMenus)
									{
										if(subMenu.Name.Trim().ToLower()==this.mName.Trim().ToLower())
										{
											// The first matching sub menu wins: its parent's
											// EditorPermission is taken and both loops stop, so a
											// later sub menu with the same name is never
											// consulted.
											intEditorPermission=mainMenu.EditorPermission;
											boolSubMenuFound=true;
											break;
										}
									}
									if(boolSubMenuFound)
									{
										break;
									}
								}
								// Only an EditorPermission of exactly 1 makes the field editable.
								// Any other value, or no match, keeps "Readonly".
								if(intEditorPermission==1){strSubDirectoryReadonly="";}
							}
						}

						StringBuilder sbSubDirectoryPermission=new StringBuilder("");
						sbSubDirectoryPermission.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbSubDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryEditor","编辑权限"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						// The editor textbox receives the computed read-only string and is
						// prefilled with mEditor.
						portalInput.AddTextBox(new PortalTextBox("SubDirectoryEditor","GridNormalTextBox","100%",false,"",String.Format("{0}",strSubDirectoryReadonly),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),mEditor));
						sbSubDirectoryPermission.Append(portalInput.Render());
						sbSubDirectoryPermission.Append("</tr>\n");

						sbSubDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryDedicatedTo","访问权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextArea(new PortalTextArea("SubDirectoryDedicatedTo","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mDedicatedTo));
						sbSubDirectoryPermission.Append(portalInput.Render());
						sbSubDirectoryPermission.Append("</tr>\n");

						sbSubDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryCommentsPermission","评论权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextArea(new PortalTextArea("SubDirectoryCommentsPermission","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mCommentsPermission));
						sbSubDirectoryPermission.Append(portalInput.Render());
						sbSubDirectoryPermission.Append("</tr>\n");
						sbSubDirectoryPermission.Append("</table> \n\n");
						
						// The sub-directory permission description footer goes under the
						// permission table.
						PortalRoundCornerGrid prcgGridFooterSubDirectoryPermissionDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPermissionDescription","子目录权限描述"));
						sbSubDirectoryPermission.Append(prcgGridFooterSubDirectoryPermissionDescription.Render());

						alSubDirectoryTabIdentification.Add("SubDirectoryPermission");
						alSubDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPermissionTitle","子目录权限"));
						alSubDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_SubDirectoryPermissionTitle","子目录权限"));
						alSubDirectoryTabContent.Add(sbSubDirectoryPermission.ToString());
						#endregion

						#region SubDirectoryTab render
						// The outer sub-directory tab opens on its Content pane.
						PortalTab tabSubDirectory=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"SubDirectory",alSubDirectoryTabIdentification,alSubDirectoryTabLabel,alSubDirectoryTabMouseOverText,alSubDirectoryTabContent,"SubDirectoryContent");
						sb.Append(tabSubDirectory.Render());
						#endregion
						if(mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox){sb.Append(Translation.TranslationCheckRender());}
						if(this.mRedirectBack.Trim().Length==0){strRetrieveCondition=CommonHelper.RedirectBack();}else{strRetrieveCondition=mRedirectBack;}
						// The redirect target is posted under the sub-directory field name,
						// escaped.
						sb.AppendFormat("<input type='hidden' name='hiddenSubDirectoryRedirectBack' id='hiddenSubDirectoryRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(strRetrieveCondition));
						// As in the main case, the overview page name is posted from
						// mOverviewPageDirectoryName as stored.
						sb.AppendFormat("<input type='hidden' name='hiddenPageDirectoryName' id='hiddenPageDirectoryName' value='{0}' />",CommonHelper.HtmlEscape(this.mOverviewPageDirectoryName));
						break;
					// Page directory: the richest form. It adds SEO fields, a content template per
					// culture, page-region and content-display flags, and supports the on-page
					// edit mode driven by OnPageModifyPageDirectory.
					case KnowledgeDirectoryEnum.PageDirectory:
						
						if(this.mTitle!=null)
						{
							// With an existing title, the on-page mode shows a shorter bar that
							// only names the current page's location.
							if(!OnPageModifyPageDirectory)
							{
								sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6}) <b>{7}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorModify","您现在编辑的是 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageMenu","页菜单 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageDirectory","页目录 "),this.ActionIndicatorTitle);
							}
							else
							{
								sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}<b>{5}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryActionIndicatorOnPageModify","您现在编辑当前页的属性，位于： "),this.ActionIndicatorTitle);
							}
						}
						else
						{
							// The add wording shows the parent location after the "under" label,
							// like the sub directory.
							sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} {5} ({6}) {7}: <b>{8}</b></td></tr></table><br/> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",CommonHelper.TableCellBorderWidthStyle("TBRL"),this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorAdd","您正在创建的是一个新的 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageMenu","页菜单 "),CommonHelper.GetResourceString("KnowledgeGet_CS_Render_KnowledgeDirectoryPageDirectory","页目录 "),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_ActionIndicatorUnder","位于: "),this.ActionIndicatorTitle);
						}


						#region construct MultiCulture PageDirectoryTab
						ArrayList alPageDirectoryTabIdentification=new System.Collections.ArrayList();
						ArrayList alPageDirectoryTabLabel=new System.Collections.ArrayList();
						ArrayList alPageDirectoryTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alPageDirectoryTabContent=new System.Collections.ArrayList();

						StringBuilder sbPageMultiCultureDirectory=new StringBuilder("");

						#region StringBuilder sbPageMultiCultureDirectory
						ArrayList alPageDirectoryContentCultureTabIdentification=new System.Collections.ArrayList();
						ArrayList alPageDirectoryContentCultureTabLabel=new System.Collections.ArrayList();
						ArrayList alPageDirectoryContentCultureTabMouseOverText=new System.Collections.ArrayList();
						ArrayList alPageDirectoryContentCultureTabContent=new System.Collections.ArrayList();

						// One inner pane per culture with the "PageDirectoryContent" prefix.
						foreach(DictionaryEntry dePageDirectoryContentCultureTabIdentification in CommonHelper.Cultures)
						{
							alPageDirectoryContentCultureTabIdentification.Add(String.Format("PageDirectoryContent{0}",((string)dePageDirectoryContentCultureTabIdentification.Value).Replace("-","_").ToLower()));
							alPageDirectoryContentCultureTabLabel.Add((string)dePageDirectoryContentCultureTabIdentification.Key);
							alPageDirectoryContentCultureTabMouseOverText.Add(String.Format("{0} {1}",(string)dePageDirectoryContentCultureTabIdentification.Key,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCulture","语种下的内容")));

							string strPageDirectoryContentCultureSeoTitle="";
							string strPageDirectoryContentCultureSeoDescription="";
							string strPageDirectoryContentCultureSeoKeywords="";
							string strPageDirectoryContentCultureTitle="";
							string strPageDirectoryContentCultureDescription="";
							string strPageDirectoryContentCultureKnowledgeTemplate="";
							bool boolPageDirectoryContentCultureHidden=false;
							string strPageDirectoryContentCultureHidden="";
							bool boolPageDirectoryContentCultureHiddenInNavigationOnly=false;
							string strPageDirectoryContentCultureHiddenInNavigationOnly="";
							string strPageDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
							// Reads SEO title, description and keywords, title, description and
							// template from lists aligned with mCulture. Each of mSeoTitle,
							// mSeoDescription, mSeoKeywords and mKnowledgeTemplate must have an
							// entry at every matched index.
							if(this.mCulture!=null)
							{
								for(int i=0;i<=this.mCulture.Count-1;i++)
								{
									if(((string)this.mCulture[i]).Trim().ToLower()==((string)dePageDirectoryContentCultureTabIdentification.Value).Trim().ToLower())
									{
										strPageDirectoryContentCultureSeoTitle=(string)this.mSeoTitle[i];
										strPageDirectoryContentCultureSeoDescription=(string)this.mSeoDescription[i];
										strPageDirectoryContentCultureSeoKeywords=(string)this.mSeoKeywords[i];
										strPageDirectoryContentCultureTitle=(string)this.mTitle[i];
										strPageDirectoryContentCultureDescription=(string)this.mDescription[i];
										// The template for this culture is later passed as the
										// selected value of the template select box.
										strPageDirectoryContentCultureKnowledgeTemplate=(string)this.mKnowledgeTemplate[i];

										boolPageDirectoryContentCultureHidden=(bool)this.mHidden[i];
										if(boolPageDirectoryContentCultureHidden)
										{
											strPageDirectoryContentCultureHidden="on";
											strPageDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="";
										}
										else
										{
											strPageDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle="display:none;";
										}
											
											
										boolPageDirectoryContentCultureHiddenInNavigationOnly=(bool)this.mHiddenInNavigationOnly[i];
										if(boolPageDirectoryContentCultureHiddenInNavigationOnly)
										{
											strPageDirectoryContentCultureHiddenInNavigationOnly="on";
										}

										break;
									}
								}
							}
							else
							{
								// With no stored cultures, the three SEO fields are prefilled from
								// site options looked up per culture code, while title and
								// description stay empty.
								strPageDirectoryContentCultureSeoTitle=CommonHelper.GetOption("SeoTitle",(string)dePageDirectoryContentCultureTabIdentification.Value);
								strPageDirectoryContentCultureSeoDescription=CommonHelper.GetOption("SeoDescription",(string)dePageDirectoryContentCultureTabIdentification.Value);
								strPageDirectoryContentCultureSeoKeywords=CommonHelper.GetOption("SeoKeywords",(string)dePageDirectoryContentCultureTabIdentification.Value);
							}

							StringBuilder sbPageDirectoryContentCultureTitle=new StringBuilder();
							sbPageDirectoryContentCultureTitle.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
							sbPageDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureSeoTitle","SEO页标题"),new PortalTableElement("GridTitle","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
							// The SEO fields are text areas named with the raw culture code, e.g.
							// "PageDirectorySeoTitleen-US".
							portalInput.AddTextArea(new PortalTextArea(String.Format("PageDirectorySeoTitle{0}",dePageDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),strPageDirectoryContentCultureSeoTitle));
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");

							sbPageDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureSeoDescription","SEO页描述"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextArea(new PortalTextArea(String.Format("PageDirectorySeoDescription{0}",dePageDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryContentCultureSeoDescription));
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");

							sbPageDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureSeoKeywords","SEO页关键词"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextArea(new PortalTextArea(String.Format("PageDirectorySeoKeywords{0}",dePageDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryContentCultureSeoKeywords));
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");


							// The menu title and description rows carry strHiddenPageDirectory, so
							// in on-page mode they are hidden but still posted with their stored
							// values.
							sbPageDirectoryContentCultureTitle.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureTitle","菜单标题"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextBox(new PortalTextBox(String.Format("PageDirectoryTitle{0}",dePageDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",new PortalMaxLengthValidator(200),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryContentCultureTitle));
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");

							sbPageDirectoryContentCultureTitle.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureDescription","菜单描述"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							portalInput.AddTextArea(new PortalTextArea(String.Format("PageDirectoryDescription{0}",dePageDirectoryContentCultureTabIdentification.Value),"GridTitleTextBox","100%",4,40,new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryContentCultureDescription));
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");

							// The template row has no hiding attribute, so it stays visible in
							// both edit modes.
							sbPageDirectoryContentCultureTitle.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureKnowledgeTemplate","内容模板"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							// The template select box is rendered by
							// KnowledgeTemplateSelectBoxRender with the id
							// "selectPageDirectoryKnowledgeTemplate" plus the raw culture code and
							// the stored template preselected.
							portalInput.AddLiteral(new PortalLiteral(String.Format("{0}",this.KnowledgeTemplateSelectBoxRender(String.Format("selectPageDirectoryKnowledgeTemplate{0}",dePageDirectoryContentCultureTabIdentification.Value),strPageDirectoryContentCultureKnowledgeTemplate)),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR")));
						
							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");

							// The Hidden / navigation-only row is hidden in on-page mode as well;
							// its controls keep their stored states.
							sbPageDirectoryContentCultureTitle.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCultureHidden","隐藏当前语种下的内容"),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						
							portalInput.AddCheckBox(new PortalCheckBox(String.Format("PageDirectoryHidden{0}",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"",String.Format("onclick='javascript:TogglePageDirectoryHiddenInNavigationOnly{0}();'",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"",new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellOpen,"BR"),strPageDirectoryContentCultureHidden));

							portalInput.AddLiteral(new PortalLiteral(String.Format("<span id='spanPageDirectoryHiddenInNavigationOnly{0}' style='margin-left:50px;position:relative;top:-2px;{1}'>{2}</span>",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'),strPageDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_HiddenInNavigationOnly","只在导航中隐藏"))));

							portalInput.AddCheckBox(new PortalCheckBox(String.Format("PageDirectoryHiddenInNavigationOnly{0}",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_')),"","",String.Format("style='{0}'",strPageDirectoryContentCultureHiddenInNavigationOnlyDisplayStyle),new PortalTableElement("GridTitle",TalnodorCellOpenCloseEnum.CellClose),strPageDirectoryContentCultureHiddenInNavigationOnly));

							sbPageDirectoryContentCultureTitle.Append(portalInput.Render());
							sbPageDirectoryContentCultureTitle.Append("</tr>\n");
							sbPageDirectoryContentCultureTitle.Append("</table>\n\n");

							sbPageDirectoryContentCultureTitle.Append("\n\n");
							sbPageDirectoryContentCultureTitle.Append("<script type='text/javascript'> \n");
							sbPageDirectoryContentCultureTitle.Append("<!-- <![CDATA[ \n");
							// The per-culture toggle function for page directories, matched by
							// name to the checkbox onclick above.
							sbPageDirectoryContentCultureTitle.AppendFormat("function TogglePageDirectoryHiddenInNavigationOnly{0}() \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.Append("{ \n");
							sbPageDirectoryContentCultureTitle.AppendFormat("var oCheckPageDirectoryHidden{0}=document.getElementById(\"checkPageDirectoryHidden{0}\"); \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.AppendFormat("var oSpanPageDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"spanPageDirectoryHiddenInNavigationOnly{0}\"); \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.AppendFormat("var oCheckPageDirectoryHiddenInNavigationOnly{0}=document.getElementById(\"checkPageDirectoryHiddenInNavigationOnly{0}\"); \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.AppendFormat("if (oCheckPageDirectoryHidden{0}.checked==true) \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.Append("{ \n");
							sbPageDirectoryContentCultureTitle.AppendFormat("oSpanPageDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.AppendFormat("oCheckPageDirectoryHiddenInNavigationOnly{0}.style.display=\"\"; \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.Append("} \n");
							sbPageDirectoryContentCultureTitle.Append("else \n");
							sbPageDirectoryContentCultureTitle.Append("{ \n");
							sbPageDirectoryContentCultureTitle.AppendFormat("oSpanPageDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.AppendFormat("oCheckPageDirectoryHiddenInNavigationOnly{0}.style.display=\"none\"; \n",dePageDirectoryContentCultureTabIdentification.Value.ToString().Replace('-','_'));
							sbPageDirectoryContentCultureTitle.Append("} \n");
							sbPageDirectoryContentCultureTitle.Append("} \n");
							sbPageDirectoryContentCultureTitle.Append("// ]]> --> \n");
							sbPageDirectoryContentCultureTitle.Append("</script> \n\n");

							alPageDirectoryContentCultureTabContent.Add(sbPageDirectoryContentCultureTitle.ToString());
						}

						// The inner tab opens on the pane of the request thread's culture.
						PortalTab tabPageDirectoryContentCulture=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"PageDirectoryContentMultiCulture",alPageDirectoryContentCultureTabIdentification,alPageDirectoryContentCultureTabLabel,alPageDirectoryContentCultureTabMouseOverText,alPageDirectoryContentCultureTabContent,String.Format("PageDirectoryContent{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()));
						

						PortalRoundCornerGrid prcgGridFooterPageDirectoryContentDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentDescription","页面菜单多语种内容描述"));
						StringBuilder sbPageDirectoryContentCultureDescription=new StringBuilder("");
						// The header/footer block is keyed by the PageDirectory enum name.
						if(mRenderPageHeaderFooter){sbPageDirectoryContentCultureDescription.Append(this.PageHeaderFooter(KnowledgeDirectoryEnum.PageDirectory.ToString()));}
						#endregion

						sbPageMultiCultureDirectory.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbPageMultiCultureDirectory.Append("<tr>\n");
						sbPageMultiCultureDirectory.AppendFormat("<td class='GridNormal'>{0}{1}{2}</td>",tabPageDirectoryContentCulture.Render(),prcgGridFooterPageDirectoryContentDescription.Render(),sbPageDirectoryContentCultureDescription.ToString());
						sbPageMultiCultureDirectory.Append("</tr>\n");
						sbPageMultiCultureDirectory.Append("</table>\n\n");

						alPageDirectoryTabIdentification.Add("PageDirectoryContent");
						alPageDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentTitle","页目录内容"));
						alPageDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentTitle","页目录内容"));
						alPageDirectoryTabContent.Add(sbPageMultiCultureDirectory.ToString());
						#endregion

						#region construct PageDirectoryTab
						StringBuilder sbPageDirectoryContentNormal=new StringBuilder("");
						// The property table has a fixed id of "KnowledgePageDirectory".
						sbPageDirectoryContentNormal.AppendFormat("<table id='KnowledgePageDirectory' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						// The serial row is hidden in on-page mode. That is why the on-page name
						// row below takes over the top-border styling.
						sbPageDirectoryContentNormal.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectorySerial","序列号"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						portalInput.AddTextBox(new PortalTextBox("PageDirectorySerial","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),this.mSerial.ToString()));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						#region Normal Edit
						// Normal edit: the name row follows a visible serial row, so it uses the
						// BL/BR borders of a middle row.
						if(!OnPageModifyPageDirectory)
						{
							string strPageDirectoryName=this.mName;
							// Blank page names default to "p" followed by the unique number from
							// UIHelper.GetUniqueNumber(UserName).
							if(strPageDirectoryName.Trim().Length==0){strPageDirectoryName=String.Format("p{0}",UIHelper.GetUniqueNumber(UserName).ToString());}
							sbPageDirectoryContentNormal.Append("<tr>\n");
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryName","名称"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
							// The textbox is 80% wide and only opens its cell (CellOpen), leaving
							// room in the same cell for the clean-name icon that closes it. '/' is
							// allowed, so nested names such as "docs/intro" validate.
							portalInput.AddTextBox(new PortalTextBox("PageDirectoryName","GridNormalTextBox","80%",new PortalValidator("^[0-9a-zA-Z_\\-/]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or - or /."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"BR"),strPageDirectoryName));
							// The icon's onclick calls PageDirectoryNameClean with
							// "textPageDirectoryName", which assumes the textbox id is "text" plus
							// the field name.
							portalInput.AddLiteral(new PortalLiteral(String.Format("<img style='margin-left:10px;cursor:pointer;position:relative;top:3px;' alt='{0}' title='{1}' src='{2}{3}' onclick='javascript:PageDirectoryNameClean(\"textPageDirectoryName\");' />",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryNameClean","净化页面名称"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryNameCleanDescription","净化页面名称"),this.mClientImagesLogicalPath,CommonHelper.SystemElementFormValidateIconNaming()),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"BR")));
							sbPageDirectoryContentNormal.Append(portalInput.Render());
							sbPageDirectoryContentNormal.Append("</tr>\n");
						}
						#endregion

						#region For Edit OnPage
						else
						{
							// On-page edit: the name gets the same generated default and field
							// name, so the posted data has the same shape as in normal mode.
							string strPageDirectoryName=this.mName;
							if(strPageDirectoryName.Trim().Length==0){strPageDirectoryName=String.Format("p{0}",UIHelper.GetUniqueNumber(UserName).ToString());}

							sbPageDirectoryContentNormal.Append("<tr>\n");
							// With the serial row hidden, this is the first visible row, so it
							// takes the 1% caption width and the TBL/TBR top borders.
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryName","名称"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
							portalInput.AddTextBox(new PortalTextBox("PageDirectoryName","GridNormalTextBox","80%",new PortalValidator("^[0-9a-zA-Z_\\-/]+$","Must be chars (at least one char) in 0-9 or a-z or A-Z or _ or - or /."),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"TBR"),strPageDirectoryName));
							portalInput.AddLiteral(new PortalLiteral(String.Format("<img style='margin-left:10px;cursor:pointer;position:relative;top:3px;' alt='{0}' title='{1}' src='{2}{3}' onclick='javascript:PageDirectoryNameClean(\"textPageDirectoryName\");' />",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryNameClean","净化页面名称"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryNameCleanDescription","净化页面名称"),this.mClientImagesLogicalPath,CommonHelper.SystemElementFormValidateIconNaming()),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"TBR")));
							sbPageDirectoryContentNormal.Append(portalInput.Render());
							sbPageDirectoryContentNormal.Append("</tr>\n");
						}
						#endregion

						sbPageDirectoryContentNormal.Append("<tr>\n");
						sbPageDirectoryContentNormal.AppendFormat("<td class='GridNormal' {0} colspan='2'>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
						sbPageDirectoryContentNormal.Append(this.MultiCultureThisIsLink(KnowledgeDirectoryEnum.PageDirectory));
						sbPageDirectoryContentNormal.Append("</td>\n");
						sbPageDirectoryContentNormal.Append("</tr>\n");

						// The new-window flag is hidden in on-page mode but still posted.
						sbPageDirectoryContentNormal.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryNewWindow","新窗口"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryNewWindow="";
						if(this.mNewWindow){strPageDirectoryNewWindow="on";}else{strPageDirectoryNewWindow="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryNewWindow","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryNewWindow));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPageSize","分页大小"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The page size comes from mPageSize, converted to text for the textbox.
						portalInput.AddTextBox(new PortalTextBox("PageDirectoryPageSize","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mPageSize.ToString()));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						// The overview row is always hidden, as in the sub directory, yet its
						// checkbox still submits mOverview.
						sbPageDirectoryContentNormal.Append("<tr style='display:none;'>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryOverview","概述"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryOverview="";
						if(this.mOverview){strPageDirectoryOverview="on";}else{strPageDirectoryOverview="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryOverview","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryOverview));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
						// The fast-access row is hidden in on-page mode; its checkbox keeps the
						// stored mFastAccess value.
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryFastAccess","快速访问"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryFastAccess="";
						if(this.mFastAccess){strPageDirectoryFastAccess="on";}else{strPageDirectoryFastAccess="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryFastAccess","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryFastAccess));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryHome","是否首页"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryHome="";
						if(this.mHome){strPageDirectoryHome="on";}else{strPageDirectoryHome="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryHome","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryHome));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryRightIndent","右缩进"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The right indent comes from mRightIndent and is hidden in on-page mode.
						portalInput.AddTextBox(new PortalTextBox("PageDirectoryRightIndent","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mRightIndent.ToString()));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						// The caption appends the string returned by jQueryVersion(), separated by
						// a non-breaking space, so the label names the version the option loads.
						portalInput.AddCaption(new PortalCaption(string.Format("{0}&nbsp;{1}",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryjQuery","加载 jQuery"),jQueryVersion()),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryjQuery="";
						if(this.mjQuery){strPageDirectoryjQuery="on";}else{strPageDirectoryjQuery="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryjQuery","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryjQuery));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");


						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryJumpToContent","自动跳至内容位置"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryJumpToContent="";
						if(this.mJumpToContent){strPageDirectoryJumpToContent="on";}else{strPageDirectoryJumpToContent="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryJumpToContent","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryJumpToContent));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");


						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryType","内容类型"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The content-type select box is produced entirely by
						// PageDirectoryTypeSelectBoxRender and wrapped in a cell by the literal.
						portalInput.AddLiteral(new PortalLiteral(this.PageDirectoryTypeSelectBoxRender(),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR")));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");
						
						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPresentation","展示方式"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The presentation select box is produced by
						// PageDirectoryPresentationSelectBoxRender.
						portalInput.AddLiteral(new PortalLiteral(this.PageDirectoryPresentationSelectBoxRender(),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR")));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						// A section heading spanning both columns with all three borders,
						// separating the page-region flags from the settings above.
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPageRegionDisplayOption","页面区域显示/隐藏选项"),new PortalTableElement("GridTitle",2,TalnodorCellOpenCloseEnum.CellOpenAndClose,"BLR")));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						// Of the page-region flags, only the logo row is hidden in on-page mode;
						// the other region toggles stay visible there.
						sbPageDirectoryContentNormal.AppendFormat("<tr {0}>\n",strHiddenPageDirectory);
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryLogoHide","隐藏 Logo 区"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryLogoHide="";
						if(this.mLogoHide){strPageDirectoryLogoHide="on";}else{strPageDirectoryLogoHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryLogoHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryLogoHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryMainMenuHide","隐藏主菜单条"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryMainMenuHide="";
						if(this.mMainMenuHide){strPageDirectoryMainMenuHide="on";}else{strPageDirectoryMainMenuHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryMainMenuHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryMainMenuHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryBannerHide","隐藏 Banner"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryBannerHide="";
						if(this.mBannerHide){strPageDirectoryBannerHide="on";}else{strPageDirectoryBannerHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryBannerHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryBannerHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryBreadcrumbHide","隐藏面包屑导航条"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryBreadcrumbHide="";
						if(this.mBreadcrumbHide){strPageDirectoryBreadcrumbHide="on";}else{strPageDirectoryBreadcrumbHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryBreadcrumbHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryBreadcrumbHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectorySideBarHide","隐藏页面侧边栏"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						// The side bar caption is bound to the PageDirectoryPageMenuHide field and
						// the mPageMenuHide flag, so any form handler reads it under that name.
						string strPageDirectoryPageMenuHide="";
						if(this.mPageMenuHide){strPageDirectoryPageMenuHide="on";}else{strPageDirectoryPageMenuHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryPageMenuHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryPageMenuHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPageBarHide","隐藏页面功能条"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryPageBarHide="";
						if(this.mPageBarHide){strPageDirectoryPageBarHide="on";}else{strPageDirectoryPageBarHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryPageBarHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryPageBarHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryCopyrightHide","隐藏版权联系区"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryCopyrightHide="";
						if(this.mCopyrightHide){strPageDirectoryCopyrightHide="on";}else{strPageDirectoryCopyrightHide="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryCopyrightHide","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryCopyrightHide));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						// A second two-column heading for the content-display flags. It carries a
						// localized note that a content template, when set, governs these flags
						// instead.
						portalInput.AddLiteral(new PortalLiteral(String.Format("{0}&nbsp;[<i>{1}</i>]",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentAccessoryDisplayOption","内容属性显示/隐藏选项"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentAccessoryDisplayOptionAlert","注：如果本页已经设置内容模板，内容属性的显示与否由内容模板定义，并不取决于以下选项。")),new PortalTableElement("GridTitle",2,TalnodorCellOpenCloseEnum.CellOpenAndClose,"BLR")));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						// The content-display flags (title, author, update time, hit count,
						// comments, static URL, HTML source, relative content) each follow the
						// same one-flag-per-checkbox pattern.
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowTitle","是否在内容中显示标题"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowTitle="";
						if(this.mShowTitle){strPageDirectoryShowTitle="on";}else{strPageDirectoryShowTitle="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowTitle","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowTitle));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowAuthor","是否显示作者"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowAuthor="";
						if(this.mShowAuthor){strPageDirectoryShowAuthor="on";}else{strPageDirectoryShowAuthor="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowAuthor","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowAuthor));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowUpdateTime","是否显示发布时间"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowUpdateTime="";
						if(this.mShowUpdateTime){strPageDirectoryShowUpdateTime="on";}else{strPageDirectoryShowUpdateTime="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowUpdateTime","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowUpdateTime));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowHitCount","是否显示阅读次数"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowHitCount="";
						if(this.mShowHitCount){strPageDirectoryShowHitCount="on";}else{strPageDirectoryShowHitCount="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowHitCount","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowHitCount));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowComments","是否显示评论"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowComments="";
						if(this.mShowComments){strPageDirectoryShowComments="on";}else{strPageDirectoryShowComments="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowComments","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowComments));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowStaticUrl","显示静态地址链接"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowStaticUrl="";
						if(this.mShowStaticUrl){strPageDirectoryShowStaticUrl="on";}else{strPageDirectoryShowStaticUrl="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowStaticUrl","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowStaticUrl));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowKnowledgeHtml","显示内容源码链接"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowKnowledgeHtml="";
						if(this.mShowKnowledgeHtml){strPageDirectoryShowKnowledgeHtml="on";}else{strPageDirectoryShowKnowledgeHtml="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowKnowledgeHtml","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowKnowledgeHtml));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");						

						sbPageDirectoryContentNormal.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryShowRelative","是否显示相关内容"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						string strPageDirectoryShowRelative="";
						if(this.mShowRelative){strPageDirectoryShowRelative="on";}else{strPageDirectoryShowRelative="";}
						portalInput.AddCheckBox(new PortalCheckBox("PageDirectoryShowRelative","",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),strPageDirectoryShowRelative));
						sbPageDirectoryContentNormal.Append(portalInput.Render());
						sbPageDirectoryContentNormal.Append("</tr>\n");
						// The property table closes after the last content-display flag; the
						// description footer follows it.
						sbPageDirectoryContentNormal.Append("</table>\n\n");

						PortalRoundCornerGrid prcgGridFooterPageDirectoryPropertyDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPropertyDescription","页目录属性描述"));
						sbPageDirectoryContentNormal.Append(prcgGridFooterPageDirectoryPropertyDescription.Render());

						alPageDirectoryTabIdentification.Add("PageDirectoryProperty");
						alPageDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPropertyTitle","页目录属性"));
						alPageDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPropertyTitle","页目录属性"));
						alPageDirectoryTabContent.Add(sbPageDirectoryContentNormal.ToString());
						#endregion

						#region constrcut PageDirectoryPermission
						// Page directories use the same starting read-only rule, but the fallback
						// permission comes from the sub menu that directly contains the page.
						string strPageDirectoryReadonly="";
						if(mKnowledgeItem>0 && this.Menu!=null)
						{
							strPageDirectoryReadonly="Readonly";
							if(this.Menu.UserAdmin==1 || this.Menu.UserChiefEditor==1)
							{
								strPageDirectoryReadonly="";
							}
							else
							{
								// Stays 0 when no page menu with this name is found, which keeps
								// the field read-only.
								int intEditorPermission=0;
								foreach(MainMenu mainMenu in this.Menu.MainMenus)
								{
									bool boolMainMenuFound=false;
									foreach(SubMenu subMenu in mainMenu.SubMenus)
									{
										bool boolPageMenuFound=false;
										// A three-level search over main menus, sub menus and page
										// menus, comparing trimmed lower-cased names.
										foreach(PageMenu pageMenu in subMenu.PageMenus)
										{
											if(pageMenu.Name.Trim().ToLower()==this.mName.Trim().ToLower())
											{
												// The first page menu match takes its parent sub
												// menu's EditorPermission, and the flags below break
												// out of all three loops.
												intEditorPermission=subMenu.EditorPermission;
												boolPageMenuFound=true;
												break;
											}
										}
										if(boolPageMenuFound)
										{
											boolMainMenuFound=true;
											break;
										}
									}
									if(boolMainMenuFound)
									{
										break;
									}
								}
								// Only a permission of exactly 1 makes the editor field editable.
								if(intEditorPermission==1){strPageDirectoryReadonly="";}
							}
						}

						StringBuilder sbPageDirectoryPermission=new StringBuilder("");
						sbPageDirectoryPermission.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbPageDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryEditor","编辑权限"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBL")));
						portalInput.AddTextBox(new PortalTextBox("PageDirectoryEditor","GridNormalTextBox","100%",false,"",String.Format("{0}",strPageDirectoryReadonly),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"TBR"),mEditor));
						sbPageDirectoryPermission.Append(portalInput.Render());
						sbPageDirectoryPermission.Append("</tr>\n");

						sbPageDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryDedicatedTo","访问权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextArea(new PortalTextArea("PageDirectoryDedicatedTo","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mDedicatedTo));
						sbPageDirectoryPermission.Append(portalInput.Render());
						sbPageDirectoryPermission.Append("</tr>\n");

						sbPageDirectoryPermission.Append("<tr>\n");
						portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryCommentsPermission","评论权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
						portalInput.AddTextArea(new PortalTextArea("PageDirectoryCommentsPermission","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mCommentsPermission));
						sbPageDirectoryPermission.Append(portalInput.Render());
						sbPageDirectoryPermission.Append("</tr>\n");
						sbPageDirectoryPermission.Append("</table> \n\n");
	
						PortalRoundCornerGrid prcgGridFooterPageDirectoryPermissionDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPermissionDescription","页目录权限描述"));
						sbPageDirectoryPermission.Append(prcgGridFooterPageDirectoryPermissionDescription.Render());

						alPageDirectoryTabIdentification.Add("PageDirectoryPermission");
						alPageDirectoryTabLabel.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPermissionTitle","页目录权限"));
						alPageDirectoryTabMouseOverText.Add(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPermissionTitle","页目录权限"));
						alPageDirectoryTabContent.Add(sbPageDirectoryPermission.ToString());
						#endregion

						#region PageDirectoryTab render
						// The outer page-directory tab opens on its Content pane.
						PortalTab tabPageDirectory=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"PageDirectory",alPageDirectoryTabIdentification,alPageDirectoryTabLabel,alPageDirectoryTabMouseOverText,alPageDirectoryTabContent,"PageDirectoryContent");
						sb.Append(tabPageDirectory.Render());
						#endregion
						if(mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox){sb.Append(Translation.TranslationCheckRender());}
						if(this.mRedirectBack.Trim().Length==0){strRetrieveCondition=CommonHelper.RedirectBack();}else{strRetrieveCondition=mRedirectBack;}
						// The redirect target is posted under the page-directory field name,
						// escaped.
						sb.AppendFormat("<input type='hidden' name='hiddenPageDirectoryRedirectBack' id='hiddenPageDirectoryRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(strRetrieveCondition));
						// Unlike the main and sub cases, this hidden input posts the page's own
						// stored mName rather than an overview page name.
						sb.AppendFormat("<input type='hidden' name='hiddenPageDirectoryName' id='hiddenPageDirectoryName' value='{0}' />",CommonHelper.HtmlEscape(this.mName));
						break;
					// A content item: Input builds the editor form, Query builds the search form,
					// and any other page mode adds nothing here.
					case KnowledgeDirectoryEnum.Knowledge:
						switch(pPageMode)
						{
							case PageModeEnum.Input:
								// The header's right-hand part holds a More/Less button keyed
								// "Knp", which shows and hides the divContainerKnp block of item
								// properties below.
								string strKnowledgeHeader=String.Format("<span class='GridHighlightHighlight' style='margin-right:5px;'>{0}</span><span>{1}</span> \n",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeader","内容属性"),CommonHelper.MoreLessButton(mClientImagesLogicalPath,"Knp",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderMore","打开内容属性"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderLess","关闭内容属性"),GridTypeEnum.GridHighlight,false));

								// Modify or add wording, chosen by whether mTitle is null. Both
								// bars use a two-cell layout with the More/Less control on the
								// right.
								if(this.mTitle!=null)
								{
									sb.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3}<b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeActionIndicatorModify","您现在编辑的是当前页上的内容条目： "),this.ActionIndicatorTitle,strKnowledgeHeader);
								}
								else
								{
									sb.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3} <b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n","width='100%' border='0' cellspacing='0' cellpadding='8'",this.mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeActionIndicatorAdd","您正在当前页上创建的是一个新的内容"),this.ActionIndicatorTitle,strKnowledgeHeader);
								}
								
								// The property block starts collapsed (display:none) and only
								// appears when the user presses the More button in the header.
								sb.Append("<div id='divContainerKnp' style='display:none;'> \n");
								sb.AppendFormat("<table id='KnowledgeKnowledge' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
								sb.Append("<tr>\n");
								// This table has no top row border of its own, so even the serial
								// row uses BL/BR.
								portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeSerial","序列号"),new PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
								portalInput.AddTextBox(new PortalTextBox("KnowledgeSerial","GridNormalTextBox","100%",true,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mSerial.ToString()));
								sb.Append(portalInput.Render());
								sb.Append("</tr>\n");

								sb.Append("<tr>\n");
								portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeUpdateTime","发布时间"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
								
								// Publish time as a year-to-second date selector named
								// "KnowledgeUpdateTime", prefilled from mUpdateTime.
								portalInput.AddSelectDate(new PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond,"KnowledgeUpdateTime","16.6%",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mUpdateTime));
								sb.Append(portalInput.Render());
								sb.Append("</tr>\n");

								sb.Append("<tr>\n");
								portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeEditor","编辑权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
								// The item's editor field has no read-only logic; it is always
								// editable here, unlike the directory cases.
								portalInput.AddTextBox(new PortalTextBox("KnowledgeEditor","GridNormalTextBox","100%",false,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mEditor));
								sb.Append(portalInput.Render());
								sb.Append("</tr>\n");

								sb.Append("<tr>\n");
								portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDedicatedTo","访问权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
								portalInput.AddTextArea(new PortalTextArea("KnowledgeDedicatedTo","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mDedicatedTo));
								sb.Append(portalInput.Render());
								sb.Append("</tr>\n");

								sb.Append("<tr>\n");
								portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCommentsPermission","评论权限"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
								portalInput.AddTextArea(new PortalTextArea("KnowledgeCommentsPermission","GridNormalTextBox","100%",4,40,new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),this.mCommentsPermission));
								sb.Append(portalInput.Render());
								sb.Append("</tr>\n");
								sb.Append("</table>\n\n");
							
								// The footer is closed inside the collapsible div, so it collapses
								// together with the properties.
								PortalRoundCornerGrid prcgGridFooterKnowledgeDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDescription","内容描述"));
								sb.Append(prcgGridFooterKnowledgeDescription.Render());
								sb.Append("</div> \n");

								sb.Append("<br/>\n");
						
								#region construct KnowledgeTab
								// Two parallel sets of four lists: the first tab holds title and
								// content per culture, the second ("2"-suffixed) holds abstract,
								// tag and Hidden per culture.
								ArrayList alKnowledgeTabIdentification=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabLabel=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabMouseOverText=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabContent=new System.Collections.ArrayList();

								ArrayList alKnowledgeTabIdentification2=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabLabel2=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabMouseOverText2=new System.Collections.ArrayList();
								ArrayList alKnowledgeTabContent2=new System.Collections.ArrayList();

								// One content pane per culture, with tab ids "Knowledge" plus the
								// lower-cased underscore culture code.
								foreach(DictionaryEntry deKnowledgeTabIdentification in CommonHelper.Cultures)
								{
									alKnowledgeTabIdentification.Add(String.Format("Knowledge{0}",((string)deKnowledgeTabIdentification.Value).Replace("-","_").ToLower()));
									alKnowledgeTabLabel.Add((string)deKnowledgeTabIdentification.Key);
									alKnowledgeTabMouseOverText.Add(String.Format("{0} {1}",(string)deKnowledgeTabIdentification.Key,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips","语种下的内容")));

									string strKnowledgeContentCultureTitle="";
									string strKnowledgeContentCultureContent="";
									// Only mTitle and mContent are read here, from the index
									// matching this culture; unmatched cultures start empty.
									if(this.mCulture!=null)
									{
										for(int i=0;i<=this.mCulture.Count-1;i++)
										{
											if(((string)this.mCulture[i]).Trim().ToLower()==((string)deKnowledgeTabIdentification.Value).Trim().ToLower())
											{
												strKnowledgeContentCultureTitle=(string)this.mTitle[i];
												strKnowledgeContentCultureContent=(string)this.mContent[i];

												break;
											}
										}
									}

									StringBuilder sbKnowledgeContentCulture2=new StringBuilder();
									// Every culture pane reuses the same table id, so the id
									// appears once per culture on the page.
									sbKnowledgeContentCulture2.AppendFormat("<table id='KnowledgeKnowledgeContent' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

									sbKnowledgeContentCulture2.Append("<tr>\n");
									// A bold label opens a two-column cell; the textbox below
									// closes it, placing label and field in one cell.
									portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle","标题")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"TBLR")));

									// The title field is named with the raw culture code, carries
									// a title attribute with the localized label, and is capped at
									// 200 characters.
									portalInput.AddTextBox(new PortalTextBox(String.Format("KnowledgeTitle{0}",deKnowledgeTabIdentification.Value),"GridNormalTextBox","100%","",String.Format("title='{0}'",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle","标题")),new PortalMaxLengthValidator(200),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),strKnowledgeContentCultureTitle));
									sbKnowledgeContentCulture2.Append(portalInput.Render());
									sbKnowledgeContentCulture2.Append("</tr>\n");

									sbKnowledgeContentCulture2.Append("<tr>\n");
									portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureContent","内容")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
									// The content textarea (40 rows by 100 columns) uses the
									// "TinyMce" class and is prefilled through
									// CommonHelper.TinyCodeEscape, so the stored HTML is carried
									// as the textarea's starting text.
									portalInput.AddTextArea(new PortalTextArea(String.Format("KnowledgeContent{0}",deKnowledgeTabIdentification.Value),"TinyMce","100%",40,100,"",String.Format("title='{0}'",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureContent","内容")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),CommonHelper.TinyCodeEscape(strKnowledgeContentCultureContent)));
									sbKnowledgeContentCulture2.Append(portalInput.Render());
									sbKnowledgeContentCulture2.Append("</tr>\n");
									sbKnowledgeContentCulture2.Append("</table>\n\n");

									// Each culture contributes exactly one pane to the first
									// content list.
									alKnowledgeTabContent.Add(sbKnowledgeContentCulture2.ToString());
								}

								// A second pass over the same cultures, in the same order, for the
								// abstract/tag tab, with tab ids "Knowledge2" plus the culture
								// suffix.
								foreach(DictionaryEntry deKnowledgeTabIdentification in CommonHelper.Cultures)
								{
									alKnowledgeTabIdentification2.Add(String.Format("Knowledge2{0}",((string)deKnowledgeTabIdentification.Value).Replace("-","_").ToLower()));
									alKnowledgeTabLabel2.Add((string)deKnowledgeTabIdentification.Key);
									alKnowledgeTabMouseOverText2.Add(String.Format("{0} {1}",(string)deKnowledgeTabIdentification.Key,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips","语种下的内容")));

									string strKnowledgeContentCultureAbstract="";
									string strKnowledgeContentCultureTag="";
									bool boolKnowledgeContentCultureHidden=false;
									string strKnowledgeContentCultureHidden="";
									if(this.mCulture!=null)
									{
										for(int i=0;i<=this.mCulture.Count-1;i++)
										{
											if(((string)this.mCulture[i]).Trim().ToLower()==((string)deKnowledgeTabIdentification.Value).Trim().ToLower())
											{
												// mAbstract, mTag and mHidden must be aligned with
												// mCulture; mHidden entries are unboxed as bool.
												strKnowledgeContentCultureAbstract=(string)this.mAbstract[i];
												strKnowledgeContentCultureTag=(string)this.mTag[i];
												boolKnowledgeContentCultureHidden=(bool)this.mHidden[i];
												if(boolKnowledgeContentCultureHidden){strKnowledgeContentCultureHidden="on";}

												break;
											}
										}
									}

									StringBuilder sbKnowledgeContentCulture2=new StringBuilder();
									sbKnowledgeContentCulture2.AppendFormat("<table id='KnowledgeKnowledgeAbstract' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

									sbKnowledgeContentCulture2.Append("<tr>\n");
									portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract","摘要")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"TBLR")));
									// The abstract uses the same escaped TinyMce textarea as the
									// content, with 20 rows.
									portalInput.AddTextArea(new PortalTextArea(String.Format("KnowledgeAbstract{0}",deKnowledgeTabIdentification.Value),"TinyMce","100%",20,100,"",String.Format("title='{0}'",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract","摘要")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),CommonHelper.TinyCodeEscape(strKnowledgeContentCultureAbstract)));
									sbKnowledgeContentCulture2.Append(portalInput.Render());
									sbKnowledgeContentCulture2.Append("</tr>\n");

									sbKnowledgeContentCulture2.Append("<tr>\n");
									portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag","标签")),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
									// The tag field is capped at 50 characters.
									portalInput.AddTextBox(new PortalTextBox(String.Format("KnowledgeTag{0}",deKnowledgeTabIdentification.Value),"GridNormalTextBox","100%","",String.Format("title='{0}'",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag","标签")),new PortalMaxLengthValidator(50),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),strKnowledgeContentCultureTag));
									sbKnowledgeContentCulture2.Append(portalInput.Render());
									sbKnowledgeContentCulture2.Append("</tr>\n");

									//隐藏/显示当前内容条目语种选项
									sbKnowledgeContentCulture2.Append("<tr>\n");
									portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureHidden","隐藏当前语种下的内容"),new PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
									// Unlike the directory Hidden boxes, this checkbox name keeps
									// the raw culture code, e.g. "KnowledgeHiddenen-US", and there
									// is no navigation-only option.
									portalInput.AddCheckBox(new PortalCheckBox(String.Format("KnowledgeHidden{0}",deKnowledgeTabIdentification.Value),"","style='position:relative;top:2px;'",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose),strKnowledgeContentCultureHidden));
									sbKnowledgeContentCulture2.Append(portalInput.Render());
									sbKnowledgeContentCulture2.Append("</tr>\n");
									sbKnowledgeContentCulture2.Append("</table>\n\n");

									alKnowledgeTabContent2.Add(sbKnowledgeContentCulture2.ToString());
								}

								// The HtmlEditSolution option selects which editor toggle call
								// each tab switch runs: a value of exactly "2" after trimming uses
								// TinyMceToggle, and anything else uses UEditorToggle. The two
								// branches differ only in that function name.
								if(CommonHelper.GetOption("HtmlEditSolution").Trim()=="2")
								{
									StringBuilder sbContentToggle=new StringBuilder("");
									StringBuilder sbContentToggle2=new StringBuilder("");
									foreach(DictionaryEntry deKnowledgeCulture in CommonHelper.Cultures)
									{
										string strCulture=(string)deKnowledgeCulture.Value;
										// One toggle call per culture. For "en-US" the content
										// script gets
										// TinyMceToggle("divTabContentKnowledgeen_us","textKnowledgeContenten-US").
										// The first id assumes PortalTab names each pane
										// "divTabContent" plus its tab id; the second assumes the
										// textarea id is "text" plus its field name.
										sbContentToggle.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeContent{1}\"); ",strCulture.Replace("-","_").ToLower(),strCulture);
										sbContentToggle2.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge2{0}\",\"textKnowledgeAbstract{1}\"); ",strCulture.Replace("-","_").ToLower(),strCulture);
									}

									// The joined toggle calls are handed to the tab as its last
									// argument. The default pane follows the request thread's
									// culture.
									PortalTab tabKnowledgeContentCulture=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"KnowledgeMultiCulture",alKnowledgeTabIdentification,alKnowledgeTabLabel,alKnowledgeTabMouseOverText,alKnowledgeTabContent,String.Format("Knowledge{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),sbContentToggle.ToString());
									sb.Append(tabKnowledgeContentCulture.Render());

									sb.Append("<br/>");

									// The abstract tab receives its own toggle string, whose pane
									// ids use the "Knowledge2" prefix.
									PortalTab tabKnowledgeContentCulture2=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"KnowledgeMultiCulture2",alKnowledgeTabIdentification2,alKnowledgeTabLabel2,alKnowledgeTabMouseOverText2,alKnowledgeTabContent2,String.Format("Knowledge2{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),sbContentToggle2.ToString());
									sb.Append(tabKnowledgeContentCulture2.Render());
								}
								else
								{
									// Same construction as the branch above, but with
									// UEditorToggle in the generated calls.
									StringBuilder sbContentToggle=new StringBuilder("");
									StringBuilder sbContentToggle2=new StringBuilder("");
									foreach(DictionaryEntry deKnowledgeCulture in CommonHelper.Cultures)
									{
										string strCulture=(string)deKnowledgeCulture.Value;
										sbContentToggle.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeContent{1}\"); ",strCulture.Replace("-","_").ToLower(),strCulture);
										sbContentToggle2.AppendFormat(" UEditorToggle(\"divTabContentKnowledge2{0}\",\"textKnowledgeAbstract{1}\"); ",strCulture.Replace("-","_").ToLower(),strCulture);
									}

									PortalTab tabKnowledgeContentCulture=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"KnowledgeMultiCulture",alKnowledgeTabIdentification,alKnowledgeTabLabel,alKnowledgeTabMouseOverText,alKnowledgeTabContent,String.Format("Knowledge{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),sbContentToggle.ToString());
									sb.Append(tabKnowledgeContentCulture.Render());

									sb.Append("<br/>");

									PortalTab tabKnowledgeContentCulture2=new PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,"KnowledgeMultiCulture2",alKnowledgeTabIdentification2,alKnowledgeTabLabel2,alKnowledgeTabMouseOverText2,alKnowledgeTabContent2,String.Format("Knowledge2{0}",Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),sbContentToggle2.ToString());
									sb.Append(tabKnowledgeContentCulture2.Render());
								}

								// A single multi-culture footer follows both tabs.
								PortalRoundCornerGrid prcgGridFooterKnowledgeContentDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeContentDescription","多语种内容描述"));
								sb.Append(prcgGridFooterKnowledgeContentDescription.Render());

								sb.Append("<br/>\n");
								#endregion
								if(mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox){sb.Append(Translation.TranslationCheckRender());}
								if(this.mRedirectBack.Trim().Length==0){strRetrieveCondition=CommonHelper.RedirectBack();}else{strRetrieveCondition=mRedirectBack;}
								// The item's redirect target is posted as
								// hiddenKnowledgeRedirectBack, escaped.
								sb.AppendFormat("<input type='hidden' name='hiddenKnowledgeRedirectBack' id='hiddenKnowledgeRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(strRetrieveCondition));
								break;
							// The search form; no UiBookmark anchor is written in this mode.
							case PageModeEnum.Query:
								// The action starts as BaseUrl plus "Search.aspx", gets the
								// System_Search menu context and the Query page mode attached,
								// then the #UiBookmark fragment so the results page scrolls to its
								// anchor.
								string strFormAction=String.Format("{0}Search.aspx",this.BaseUrl);
								strFormAction=CommonHelper.AttachMenuContextPageMode2Url(strFormAction,SystemPageMenuNameEnum.System_Search.ToString(),PageModeEnum.Query);
								strFormAction=String.Format("{0}#UiBookmark",strFormAction);

								string strAlign="right";
								// Floats right by default. It floats left only when
								// FastSearchPosition is "3" and MainMenuAlign is "2" at the same
								// time.
								if(CommonHelper.GetOption("FastSearchPosition")=="3" && CommonHelper.GetOption("MainMenuAlign")=="2"){strAlign="left";}
								// The action URL is HTML-escaped before it goes into the
								// attribute.
								sb.AppendFormat("<form name='formSearch' id='formSearch' method='post' action='{0}' style='margin:0px;float:{1};'>\n",CommonHelper.HtmlEscape(strFormAction),strAlign);

								// A non-blank FastSearchCustomizedUi option is inserted as-is
								// inside the form and replaces the default keyword box and button.
								string strFastSearchCustomizedUi=CommonHelper.GetOption("FastSearchCustomizedUi");
								if(strFastSearchCustomizedUi.Trim().Length>0)
								{
									sb.Append(strFastSearchCustomizedUi);
								}
								else
								{
									// The default search box posts its keyword as textKeyword,
									// with a submit button whose face is a non-breaking space so
									// CSS can style it.
									sb.Append("<table class='FastSearch' id='tableFastSearch' cellspacing='0' cellpadding='0'>\n");
									sb.Append("<tr>\n");
									sb.Append("<td class='FastSearch'>\n");
									sb.Append("<input class='FastSearch' type='text' name='textKeyword' id='textKeyword' title='Search' />\n");
									sb.Append("</td>\n");
									sb.Append("<td class='FastSearchSubmit'>\n");
									sb.Append("<input class='FastSearchSubmit' type='submit' value='&nbsp;' title='Search' />\n");
									sb.Append("</td>\n");
									sb.Append("</tr>\n");
									sb.Append("</table>\n");
								}

								sb.Append("</form>\n\n");

								break;
						}
						// Ends the Knowledge case after the inner switch on page mode.
						break;
				}
				// Only reached when every append succeeded; the accumulated markup becomes the
				// return value.
				strBody=sb.ToString();
			}
			catch(Exception err)
			{
				// On any exception the body is cleared and the same exception is thrown again, so
				// callers receive the error and never a partial form.
				strBody="";
				throw err;
			}
			// Returns the full markup, or an empty string when no case produced any content.
			return strBody;
		}
	}
}
