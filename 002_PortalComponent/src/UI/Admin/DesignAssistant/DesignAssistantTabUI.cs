/*
 * Builds an admin page for designing a tabbed container, then turns the posted form into a
 * standalone HTML snippet. Render emits the input form: one builder tab per designed tab, each
 * with color, border, size, title and content inputs plus image uploads, followed by shared
 * content-area styles and a hidden tab count. On post, BuildStoredProcedureParameterValues reads
 * those fields back by their indexed names and the uploaded files by position, saves the images
 * into a fresh folder, and stores CSS, tab headers, content panels and a toggle script in
 * GeneratedCode. RenderGeneratedCode, PreviewGeneratedCode and CopyGeneratedCode then wrap that
 * snippet for display. The field names and file input order in Render must match what the reader
 * expects.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;

namespace PortalComponent.UI.Admin.DesignAssistant
{
	/// <summary>
	/// State shared across the methods: the two image path prefixes, the tab count Render lays out,
	/// and the snippet set by BuildStoredProcedureParameterValues. The post reader takes its tab
	/// count from the posted form, not from mTabCount.
	/// </summary>
	public class DesignAssistantTabUI : PortalComponentBase
	{
		#region - Class Member -

		public PortalComponent.UI.Menu.Menu Menu = null;
		/// <summary>
		/// Prefix for icon URLs in Render, also passed to each PortalTab; the icon file name is
		/// concatenated directly after it with no separator added.
		/// </summary>
		private string mClientImagesLogicalPath = "";
		/// <summary>
		/// Logical root for uploaded background images. BuildStoredProcedureParameterValues appends
		/// a per-call folder token and '/' directly, so a root 'X/' with token 'T' gives 'X/T/';
		/// the root must carry its own trailing separator.
		/// </summary>
		private string mDesignAssistantImageLogicalPath = "";
		/// <summary>
		/// Number of tabs Render lays out; stays at 2 when the parameterless or five-argument
		/// constructor is used.
		/// </summary>
		private int mTabCount = 2;
		/// <summary>
		/// Filled by BuildStoredProcedureParameterValues or the setter; stays empty until a post
		/// has been processed.
		/// </summary>
		private string mGeneratedCode = "";

		#endregion

		#region - Constructor -

		public DesignAssistantTabUI()
		{
		}

		/// <summary>
		/// Copies the context values into the base-class properties and the two path fields; the
		/// tab count keeps its default of 2.
		/// </summary>
		public DesignAssistantTabUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pDesignAssistantImageLogicalPath)
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mDesignAssistantImageLogicalPath = pDesignAssistantImageLogicalPath;
		}

		/// <summary>
		/// Chains to the five-argument constructor, then replaces the tab count, raising anything
		/// below 1 to 1, so a count of 0 or -3 becomes 1.
		/// </summary>
		public DesignAssistantTabUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pDesignAssistantImageLogicalPath, int pTabCount) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pDesignAssistantImageLogicalPath)
		{
			mTabCount = pTabCount;
			
			if (mTabCount < 1)
				mTabCount = 1;
		}

		#endregion

		#region - Class Property -

		public string ClientImagesLogicalPath
		{
			get {return mClientImagesLogicalPath;}
			set {mClientImagesLogicalPath = value;}
		}

		public string DesignAssistantImageLogicalPath
		{
			get {return mDesignAssistantImageLogicalPath;}
			set {mDesignAssistantImageLogicalPath = value;}
		}

		/// <summary>
		/// Stores the value without the lower bound the six-argument constructor applies; with 0 or
		/// less, Render's per-tab loop runs no times and the less icon is hidden.
		/// </summary>
		public int TabCount
		{
			get {return mTabCount;}
			set {mTabCount = value;}
		}

		/// <summary>
		/// Holds the snippet from BuildStoredProcedureParameterValues: a style block, the tab
		/// header tables, the content tables and the toggle script, in that order.
		/// </summary>
		public string GeneratedCode
		{
			get {return mGeneratedCode;}
			set {mGeneratedCode = value;}
		}

		#endregion

		#region - Class Method -

		/// <summary>
		/// Produces the whole design form as one HTML string. Any exception inside is swallowed and
		/// yields an empty string, so a caller gets an empty section rather than an error.
		/// </summary>
		public string Render()
		{
			string myReturn = "";

			try
			{
				StringBuilder myBuilder = new StringBuilder("");

                // This anchor is the target of the #UiBookmark fragment on the less/more links
                // below, so after changing the tab count the reloaded page scrolls back to this
                // form.
                myBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				myBuilder.Append("\n\n");
				// Script and stylesheet URLs are BaseUrl concatenated directly with the relative
				// path, so BaseUrl needs its trailing separator.
				myBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", BaseUrl);
				myBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryColorPicker/colorpicker.js'></script> \n", BaseUrl);
				myBuilder.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryColorPicker/colorpicker.css' media='screen' /> \n", BaseUrl);
				myBuilder.Append("<br/>");
				
				// One PortalInput instance serves every row: a row's controls are added, then
				// Render is called and its output appended before the next row's controls are
				// added.
				PortalInput.PortalInput myInput = new PortalInput.PortalInput();

				// The header text is wrapped in a one-cell table and then handed to a
				// rounded-corner header grid.
				StringBuilder mySubBuilder = new StringBuilder("");
				mySubBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
				mySubBuilder.Append("<tr>");
				mySubBuilder.AppendFormat("<td style='text-align:left;'>{0}</td>", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_Header", "Tab 容器设计"));
				mySubBuilder.Append("</tr>");
				mySubBuilder.Append("</table>");
				
				PortalRoundCornerGrid myRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, mySubBuilder.ToString());
				myBuilder.Append(myRoundCornerGrid.Render());
	
				// The outer table opened here wraps everything down to the hidden tab count field
				// and is closed just before the footer.
				myBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'");
				myBuilder.AppendFormat("<tr><td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
				
				/////////////////////////////

				string myPreviousTabCountUrl = string.Format("{0}&TabCount={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UI), mTabCount - 1);
				// Both links reload the current page in UI mode with a changed TabCount query
				// value and the bookmark fragment; with mTabCount 3 the less link asks for
				// TabCount=2 and the more link for TabCount=4.
				string myNextTabCountUrl = string.Format("{0}&TabCount={1}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UI), mTabCount + 1);
                // Placeholders: {0} link URL, {1}{2} icon path and file name joined directly, {3}
                // the text used for both alt and title. Every value is HTML-escaped before
                // formatting, which matters because the URLs contain '&'.
                string myPreviousTabCountIcon = "<a class='Icon' style='margin-right:8px;' href='{0}'><img src='{1}{2}' alt='{3}' title='{3}' style='border:0px;' /></a>";
				myPreviousTabCountIcon = string.Format(myPreviousTabCountIcon, CommonHelper.HtmlEscape(myPreviousTabCountUrl), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridTitle)), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_LessTab", "减掉一个 Tab")));
                string myNextTabCountIcon = "<a class='Icon' href='{0}'><img src='{1}{2}' alt='{3}' title='{3}' style='border:0px;' /></a>";
				myNextTabCountIcon = string.Format(myNextTabCountIcon, CommonHelper.HtmlEscape(myNextTabCountUrl), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridTitle)), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_MoreTab", "增加一个 Tab")));
	
				// At one tab the less icon is dropped, so this link cannot ask for zero tabs; the
				// more icon has no upper limit.
				if (mTabCount <= 1)
					myPreviousTabCountIcon = "";
	
				myBuilder.AppendFormat("<table {0} style='margin-bottom:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
				myBuilder.Append("<tr>\n");
				myBuilder.AppendFormat("<td style='text-align:left;border-width:1px 0px 1px 1px;' class='GridTitle'>{0}</td> \n", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_TabDesignDescription", "Tab 各个标签定义"));
				myBuilder.AppendFormat("<td style='text-align:right;border-width:1px 1px 1px 0px;' class='GridTitle'>{0}{1}</td>", myPreviousTabCountIcon, myNextTabCountIcon);
				myBuilder.Append("</tr>\n");
				myBuilder.Append("</table>\n\n");
				
				///////////////////////////// Tab Builder ///////////////////////////////////////
	
				ArrayList myTabSerialArray = new ArrayList();
				// Four parallel lists describe the outer builder PortalTab: serial ids, tab
				// labels, titles and content HTML. Each gets exactly one entry per loop pass, so
				// their indexes line up.
				ArrayList myTabNameArray = new ArrayList();
				ArrayList myTabBuilderTitleArray = new ArrayList();
				ArrayList myTabBuilderContentArray = new ArrayList();
				// Collects one editor-toggle call per tab; the whole string is handed to the
				// builder PortalTab after the loop.
				StringBuilder myTabBuilderToggle = new StringBuilder("");
				
				// Runs mTabCount times; i is zero-based in ids and field names, while visible
				// labels use i + 1, so i = 0 gives serial TabBuilderTab0 and label 'Tab 1'.
				for (int i = 0; i <= mTabCount - 1; i++)
				{
					myTabSerialArray.Add(string.Format("TabBuilderTab{0}", i));
					myTabNameArray.Add(string.Format("Tab {0}", i + 1));
					myTabBuilderTitleArray.Add(string.Format("Tab {0} Builder", i + 1));
	
					/////////////////////////// 非活动 Tab ///////////////////////////////////////
	
					ArrayList myInActiveTabTitleUIArray = new ArrayList();
					// These four lists feed the nested two-tab PortalTab for this tab: entry 0
					// describes the inactive style, entry 1 the active style, despite the InActive
					// in their names.
					ArrayList myInActiveTabLabelTextArray = new ArrayList();
					ArrayList myInActiveTabLabelTextTipsArray = new ArrayList();
					ArrayList myInActiveTabControlContentArray = new ArrayList();
	
					// Serial of the first nested tab, also passed as the initially selected serial
					// when myTab1 is built.
					myInActiveTabTitleUIArray.Add(string.Format("Tab{0}InActiveTabUI", i));
					myInActiveTabLabelTextArray.Add(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_InActiveTabTitle", "非活动 Tab"));
					myInActiveTabLabelTextTipsArray.Add(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_InActiveTabTitleTips", "非活动 Tab 定义"));
	
					// Builds the inactive-style rows. Field names carry the tab index, such as
					// InActiveTabFontColor1 for the second tab;
					// BuildStoredProcedureParameterValues reads them back as
					// textInActiveTabFontColor1 and so on, so names here and there must change
					// together.
					StringBuilder myInActiveTabControlContentBuilder = new StringBuilder("");
					myInActiveTabControlContentBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					myInActiveTabControlContentBuilder.Append("<tr>\n");
					// Color rows use three cells: caption, a text box whose cell is only opened,
					// and a preview literal that closes that same cell, so the swatch sits beside
					// the box. The first row draws all four sides ('TRBL'); later rows use 'RBL'
					// and 'RB' and draw no top edge.
					myInput.AddCaption(new PortalCaption("Tab Font Color", true, new PortalTableElement("GridNormal", "40%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("InActiveTabFontColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "TRB")));
					// ColorPicker gets an empty value here, so it renders a single swatch with
					// index 0, bound to this row's text box.
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("InActiveTabFontColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "TRB")));
					myInActiveTabControlContentBuilder.Append(myInput.Render());
					myInActiveTabControlContentBuilder.Append("</tr>\n");
					myInActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Background Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("InActiveTabBackgroundColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("InActiveTabBackgroundColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
					myInActiveTabControlContentBuilder.Append(myInput.Render());
					myInActiveTabControlContentBuilder.Append("</tr>\n");
					myInActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Border Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("InActiveTabBorderColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("InActiveTabBorderColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
					myInActiveTabControlContentBuilder.Append(myInput.Render());
					myInActiveTabControlContentBuilder.Append("</tr>\n");
					myInActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Border Width", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					// Border width has no color picker, so its text box cell is opened and closed
					// in the same element.
					myInput.AddTextBox(new PortalTextBox(string.Format("InActiveTabBorderWidth{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myInActiveTabControlContentBuilder.Append(myInput.Render());
					myInActiveTabControlContentBuilder.Append("</tr>\n");
					myInActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Background Image", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					// The upload input is written as raw HTML. The reader takes uploads from
					// Request.Files by position and expects tab i's inactive image at index 2*i.
					myInput.AddLiteral(new PortalLiteral(string.Format("<input type='file' class='GridNormalFile' id='fileInActiveTabBackgroundImage{0}' name='fileInActiveTabBackgroundImage{0}' />", i), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myInActiveTabControlContentBuilder.Append(myInput.Render());
					myInActiveTabControlContentBuilder.Append("</tr>\n");
					myInActiveTabControlContentBuilder.Append("</table>\n\n");
					// The finished table becomes the content of the inactive entry of the nested
					// tab.
					myInActiveTabControlContentArray.Add(myInActiveTabControlContentBuilder.ToString());
	
					/////////////////////////// 活动 Tab ///////////////////////////////////////
	
					myInActiveTabTitleUIArray.Add(string.Format("Tab{0}ActiveTabUI", i));
					// Second entry of the nested lists, for the active-style tab.
					myInActiveTabLabelTextArray.Add(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_ActiveTabTitle", "活动 Tab"));
					myInActiveTabLabelTextTipsArray.Add(CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_ActiveTabTitleTips", "活动 Tab 定义"));
	
					// Mirrors the inactive block with the Active prefix on every field name.
					StringBuilder myActiveTabControlContentBuilder = new StringBuilder("");
					myActiveTabControlContentBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					myActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Font Color", true, new PortalTableElement("GridNormal", "40%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("ActiveTabFontColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "TRB")));
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("ActiveTabFontColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "TRB")));
					myActiveTabControlContentBuilder.Append(myInput.Render());
					myActiveTabControlContentBuilder.Append("</tr>\n");
					myActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Background Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("ActiveTabBackgroundColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("ActiveTabBackgroundColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
					myActiveTabControlContentBuilder.Append(myInput.Render());
					myActiveTabControlContentBuilder.Append("</tr>\n");
					myActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Border Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("ActiveTabBorderColor{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
					myInput.AddLiteral(new PortalLiteral(ColorPicker(string.Format("ActiveTabBorderColor{0}", i), ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
					myActiveTabControlContentBuilder.Append(myInput.Render());
					myActiveTabControlContentBuilder.Append("</tr>\n");
					myActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Border Width", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("ActiveTabBorderWidth{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myActiveTabControlContentBuilder.Append(myInput.Render());
					myActiveTabControlContentBuilder.Append("</tr>\n");
					myActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Background Image", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					// For tab i this upload is read back at Request.Files index 2*i + 1, right
					// after the inactive one.
					myInput.AddLiteral(new PortalLiteral(string.Format("<input type='file' class='GridNormalFile' id='fileActiveTabBackgroundImage{0}' name='fileActiveTabBackgroundImage{0}' />", i), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myActiveTabControlContentBuilder.Append(myInput.Render());
					myActiveTabControlContentBuilder.Append("</tr>\n");
					myActiveTabControlContentBuilder.Append("</table>\n\n");
					// Added to the same content list, so index 1 of the nested tab shows the
					// active-style table.
					myInActiveTabControlContentArray.Add(myActiveTabControlContentBuilder.ToString());
	
					/////////////////////////// Tab ActiveUI 构筑器 ///////////////////////////////////////
	
					PortalTab myTab1 = new PortalTab(BaseUrl, mClientImagesLogicalPath, "Tab" + i + "ActiveInActiveTabUI", myInActiveTabTitleUIArray, myInActiveTabLabelTextArray, myInActiveTabLabelTextTipsArray, myInActiveTabControlContentArray, string.Format("Tab{0}InActiveTabUI", i));
	
					// Wraps the nested style tab, then the size and title rows, then the content
					// editor, into one bordered cell that becomes this tab's page in the outer
					// builder.
					StringBuilder myTabActiveTabControlContentBuilder = new StringBuilder("");
					myTabActiveTabControlContentBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'");
					myTabActiveTabControlContentBuilder.AppendFormat("<tr><td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
					myTabActiveTabControlContentBuilder.AppendFormat("<table {0} style='margin-bottom:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
					myTabActiveTabControlContentBuilder.AppendFormat("<tr><td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
					myTabActiveTabControlContentBuilder.AppendFormat("{0}\n", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_CurrentTabActiveInActiveSpecificStyleDesignDescription", "活动与非活动 Tab 式样"));
					myTabActiveTabControlContentBuilder.Append("</td></tr>\n");
					myTabActiveTabControlContentBuilder.Append("</table>\n\n");
					// The nested control's name includes i, for example Tab1ActiveInActiveTabUI,
					// so each builder tab gets its own two-tab control.
					myTabActiveTabControlContentBuilder.Append(myTab1.Render());
					myTabActiveTabControlContentBuilder.AppendFormat("<table {0} style='margin-top:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
					myTabActiveTabControlContentBuilder.AppendFormat("<tr><td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
					myTabActiveTabControlContentBuilder.AppendFormat("{0}\n", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_CurrentTabCommonStyleDesignDescription", "Tab 尺寸 | 标题"));
					myTabActiveTabControlContentBuilder.Append("</td></tr>\n");
					myTabActiveTabControlContentBuilder.Append("</table>\n\n");
					myTabActiveTabControlContentBuilder.AppendFormat("<table {0} style='margin-top:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
					myTabActiveTabControlContentBuilder.Append("<tr>\n");
					// Width, height and padding are free text and are copied into CSS unchanged by
					// the reader, so they need units, for example '120px'.
					myInput.AddCaption(new PortalCaption("Tab Width", true, new PortalTableElement("GridNormal", "40%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("TabWidth{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRB")));
					myTabActiveTabControlContentBuilder.Append(myInput.Render());
					myTabActiveTabControlContentBuilder.Append("</tr>\n");
					myTabActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Height", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("TabHeight{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myTabActiveTabControlContentBuilder.Append(myInput.Render());
					myTabActiveTabControlContentBuilder.Append("</tr>\n");
					myTabActiveTabControlContentBuilder.Append("<tr>\n");
					myInput.AddCaption(new PortalCaption("Tab Padding", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("TabPadding{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myTabActiveTabControlContentBuilder.Append(myInput.Render());
					myTabActiveTabControlContentBuilder.Append("</tr>\n");
					myTabActiveTabControlContentBuilder.Append("<tr>\n");
					// The title text is later written between the generated header td tags exactly
					// as posted.
					myInput.AddCaption(new PortalCaption("Tab Title", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BRL")));
					myInput.AddTextBox(new PortalTextBox(string.Format("TabTitle{0}", i), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
					myTabActiveTabControlContentBuilder.Append(myInput.Render());
					myTabActiveTabControlContentBuilder.Append("</tr>\n");
					myTabActiveTabControlContentBuilder.Append("</table>\n\n");
					myTabActiveTabControlContentBuilder.AppendFormat("<table {0} style='margin-top:20px;margin-bottom:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
					myTabActiveTabControlContentBuilder.AppendFormat("<tr><td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
					myTabActiveTabControlContentBuilder.AppendFormat("{0} \n", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_CurrentTabContentDescription", "Tab 内容"));
					myTabActiveTabControlContentBuilder.Append("</td></tr>\n");
					myTabActiveTabControlContentBuilder.Append("</table>\n\n");
					// The id textTabContent{i} is both the form key the reader uses for this tab's
					// content and the target of the editor toggle below.
					myTabActiveTabControlContentBuilder.AppendFormat("<textarea id='textTabContent{0}' name='textTabContent{0}' class='GridNormalTextBox' cols='4' rows='20' style='width:100%;'> \n", i);
					myTabActiveTabControlContentBuilder.Append("</textarea> \n");

					// The option value '2' selects a TinyMCE toggle; any other value, empty
					// included, selects the UEditor toggle. Both get a div id built from
					// divTabContent plus this tab's serial and the textarea id, for example
					// divTabContentTabBuilderTab0 and textTabContent0, so these must stay in step
					// with the serials added above.
					if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
						myTabBuilderToggle.AppendFormat(" TinyMceToggle(\"divTabContentTabBuilderTab{0}\",\"textTabContent{0}\"); ", i);
					else 
						myTabBuilderToggle.AppendFormat(" UEditorToggle(\"divTabContentTabBuilderTab{0}\",\"textTabContent{0}\"); ", i);
 
					// Closes the two tables opened at the start of this tab's page.
					myTabActiveTabControlContentBuilder.Append("</td></tr>\n");
					myTabActiveTabControlContentBuilder.Append("</table>\n\n");
	
					// One content string per tab, at the same index as its serial, label and
					// title.
					myTabBuilderContentArray.Add(myTabActiveTabControlContentBuilder.ToString());
				}
	
				// The outer builder starts on TabBuilderTab0 and receives the collected
				// editor-toggle calls as an extra argument.
				PortalTab myTabBuilder = new PortalTab(BaseUrl, mClientImagesLogicalPath, "TabBuilder", myTabSerialArray, myTabNameArray, myTabBuilderTitleArray, myTabBuilderContentArray ,"TabBuilderTab0" , myTabBuilderToggle.ToString());
				myBuilder.Append(myTabBuilder.Render());

				/////////////////////////// Tab 容器内容样式  ///////////////////////////////////////
				
				myBuilder.AppendFormat("<table {0} style='margin-top:20px;'>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
				myBuilder.AppendFormat("<tr><td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
				myBuilder.AppendFormat("{0}\n", CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_TabContentDesignDescription", "Tab内容容器式样定义"));
				myBuilder.Append("</td></tr>\n");
				myBuilder.Append("</table>\n\n");
				// Shared content-area styles; these field names carry no index because a single
				// content container serves all tabs.
				myBuilder.AppendFormat("<table {0} style='margin-top:20px;'><tr><td class='GridNormal' {1}>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'", CommonHelper.TableCellBorderWidthStyle("TBRL"));
				myBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
				myBuilder.Append("<tr>\n");
				// Read back as textTabSpace; it becomes the right margin of every header table in
				// the generated CSS.
				myInput.AddCaption(new PortalCaption("Tab Space", true, new PortalTableElement("GridNormal", "40%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRBL")));
				myInput.AddTextBox(new PortalTextBox("TabSpace", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TRB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				// Becomes the top margin of the generated content container.
				myInput.AddCaption(new PortalCaption("Tab Content Vertical Offset", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentVerticalOffset", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Width", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentWidth", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Height", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentHeight", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Padding", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentPadding", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Font Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentFontColor", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
				myInput.AddLiteral(new PortalLiteral(ColorPicker("TabContentFontColor", ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Background Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentBackgroundColor", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
				myInput.AddLiteral(new PortalLiteral(ColorPicker("TabContentBackgroundColor", ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Border Color", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentBorderColor", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "RB")));
				myInput.AddLiteral(new PortalLiteral(ColorPicker("TabContentBorderColor", ""), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Border Width", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myInput.AddTextBox(new PortalTextBox("TabContentBorderWidth", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("<tr>\n");
				myInput.AddCaption(new PortalCaption("Tab Content Background Image", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				// This upload comes after every per-tab upload, so the reader expects it at index
				// 2*TabCount, which is index 4 with two tabs.
				myInput.AddLiteral(new PortalLiteral("<input type='file' class='GridNormalFile' id='fileTabContentBackgroundImage' name='fileTabContentBackgroundImage' />", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RB")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("</table>\n\n");
				myBuilder.Append("</td></tr></table>\n\n");
				
				// Carries the current tab count back on post; BuildStoredProcedureParameterValues
				// uses it to decide how many indexed fields and file slots to read, so it must
				// equal the count the form was built with.
				myBuilder.AppendFormat("<input type='hidden' id='hiddenTabCount' name='hiddenTabCount' value='{0}' />", mTabCount);
				myBuilder.Append("</td></tr>\n");
				myBuilder.Append("</table>\n\n");

				// Footer grid with the default description text.
				PortalRoundCornerGrid myRoundCornerFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderDesignAssistantTab_Description", "描述"));
                myBuilder.Append(myRoundCornerFooter.Render());

				myReturn = myBuilder.ToString();
			}
			catch
			{
				// Any failure while building discards the partial markup.
				myReturn = ""; 
			}

			return myReturn;
		}

		/// <summary>
		/// Renders one preview swatch per comma-separated value, numbering them from 0. An empty
		/// pColorValue still splits into one empty element, so exactly one swatch with index 0
		/// appears, which is how Render uses it. For 'red,blue' and naming X it yields
		/// divColorPreviewX0 and divColorPreviewX1. Each swatch calls PickColor on mouse move with
		/// its id, the target 'text' plus naming, its index and the validated color. An exception
		/// keeps whatever was built so far.
		/// </summary>
		private string ColorPicker(string pControlNaming, string pColorValue)
		{
			StringBuilder myBuilder = new StringBuilder("");

			try
			{
				// Starts at -1 so the first increment gives index 0.
				int myCount = -1;

				foreach(string myStr in pColorValue.Split(','))
				{
					myCount++;
                    // The color goes through ColorValidation before use in both the script call
                    // and the inline style.
                    myBuilder.AppendFormat("<div class='ColorPreviewContainer'><div id='divColorPreview{0}{1}' class='ColorPreview' onmousemove='javascript:PickColor(this.id,\"text{0}\",{1},\"{2}\");' style='background-color:{2}'></div></div>\n", pControlNaming, myCount, CommonHelper.ColorValidation(myStr));
				}
			}
			catch
			{
			}

			return myBuilder.ToString();
		}

		/// <summary>
		/// True when the extension, without its dot and lowercased, equals a member name of
		/// ClientImagesFormatEnum. 'Logo.PNG' becomes 'png' and matches only a member spelled
		/// exactly 'png', since Array.IndexOf compares strings case-sensitively. A name with no
		/// extension gives an empty string and does not match.
		/// </summary>
		private static bool IsImageFileName(string pFileName)
		{
			return Array.IndexOf(Enum.GetNames(typeof(ClientImagesFormatEnum)), Path.GetExtension(pFileName).Replace(".", "").ToLowerInvariant()) >= 0;
		}

		/// <summary>
		/// Shows pGeneratedCode in a multi-line text area under a header grid so it can be selected
		/// as text; returns an empty string on any exception.
		/// </summary>
		public string RenderGeneratedCode(string pGeneratedCode)
		{
			string myReturn = "";

			try
			{
				StringBuilder myBuilder = new StringBuilder("");
				PortalInput.PortalInput myInput = new PortalInput.PortalInput();

				PortalRoundCornerGrid myRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("DesignAssistantTabUI_CS_RenderGeneratedCode_Header", "生成的代码"));
				myBuilder.Append(myRoundCornerGrid.Render());
	
				myBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
				myBuilder.Append("<tr>\n");
				myInput.AddTextArea(new PortalTextArea("GeneratedCode", "GridNormalTextBox", "100%", 10, 40, new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL"), pGeneratedCode));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("</table>\n\n");

				myReturn = myBuilder.ToString();
			}
			catch
			{
				myReturn = ""; 
			}

			return myReturn;
		}

		/// <summary>
		/// Places pGeneratedCode into the cell as markup, so the browser renders the generated
		/// styles, tabs and toggle script inside this page. A null value formats to an empty
		/// string.
		/// </summary>
		public string PreviewGeneratedCode(string pGeneratedCode)
		{
			string myReturn = "";

			try
			{
				StringBuilder myBuilder = new StringBuilder("");
				PortalInput.PortalInput myInput = new PortalInput.PortalInput();

				PortalRoundCornerGrid myRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("DesignAssistantTabUI_CS_PreviewGeneratedCode_Header", "预览"));
				myBuilder.Append(myRoundCornerGrid.Render());
	
				myBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
				myBuilder.Append("<tr>\n");
				myInput.AddLiteral(new PortalLiteral(string.Format("{0}", pGeneratedCode), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("</table>\n\n");

				myReturn = myBuilder.ToString();
			}
			catch
			{
				myReturn = ""; 
			}

			return myReturn;
		}

		/// <summary>
		/// Wraps the snippet in a contenteditable div, so the rendered result can be selected and
		/// edited in place.
		/// </summary>
		public string CopyGeneratedCode(string pGeneratedCode)
		{
			string myReturn = "";

			try
			{
				StringBuilder myBuilder = new StringBuilder("");
				PortalInput.PortalInput myInput = new PortalInput.PortalInput();

				PortalRoundCornerGrid myRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("DesignAssistantTabUI_CS_CopyGeneratedCode_Header", "复制内容"));
				myBuilder.Append(myRoundCornerGrid.Render());
	
				myBuilder.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
				myBuilder.Append("<tr>\n");
				myInput.AddLiteral(new PortalLiteral(string.Format("<div contenteditable>{0}</div>", pGeneratedCode), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
				myBuilder.Append(myInput.Render());
				myBuilder.Append("</tr>\n");
				myBuilder.Append("</table>\n\n");

				myReturn = myBuilder.ToString();
			}
			catch
			{
				myReturn = ""; 
			}

			return myReturn;
		}

		/// <summary>
		/// Reads the posted design form and builds the snippet into mGeneratedCode. Steps: create a
		/// fresh image folder, read the tab count, gather per-tab fields and save per-tab images,
		/// read the shared content fields and image, then emit CSS, header tables, content tables
		/// and a toggle script, all keyed by the folder token. It uses HttpContext.Current, so it
		/// needs a live request. The returned table gets no entries here.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest myHttpRequest = HttpContext.Current.Request;

			PortalHashTable myPortalHashTable = new PortalHashTable();
			// Kept when reading hiddenTabCount throws.
			int myTabCount = 2;
		
			// Parallel lists filled with one entry per tab in the first loop and read by the same
			// index in the CSS and header loops; the image lists hold null where no valid image
			// arrived.
			ArrayList myTabInActiveTabFontColorArray = new ArrayList();
			ArrayList myTabInActiveTabBackgroundColorArray = new ArrayList();
			ArrayList myTabInActiveTabBorderColorArray = new ArrayList();
			ArrayList myTabInActiveTabBorderWidthArray = new ArrayList();
			ArrayList myTabInActiveTabBackgroundImageArray = new ArrayList();
			ArrayList myTabActiveTabFontColorArray = new ArrayList();
			ArrayList myTabActiveTabBackgroundColorArray = new ArrayList();
			ArrayList myTabActiveTabBorderColorArray = new ArrayList();
			ArrayList myTabActiveTabBorderWidthArray = new ArrayList();
			ArrayList myTabActiveTabBackgroundImageArray = new ArrayList();
			ArrayList myTabWithArray = new ArrayList();
			ArrayList myTabHeightArray = new ArrayList();
			ArrayList myTabPaddingArray = new ArrayList();
			ArrayList myTabContentTitleArray = new ArrayList();
			ArrayList myTabContentContentArray = new ArrayList();
		
			string myTabSpace = "";
			string myTabContentVerticalOffset = "";
			string myTabContentWidth = "";
			string myTabContentHeight = "";
			string myTabContentPadding = "";
			string myTabContentFontColor = "";
			string myTabContentBackgroundColor = "";
			string myTabContentBorderColor = "";
			string myTabContentBorderWidth = "";
		
			HttpPostedFile myFileTabContentBackgroundImage = null;
			HttpFileCollection myFileCollection = myHttpRequest.Files;
			// The token names the upload folder and also suffixes every generated class, element
			// id and the toggle function, for example TabContainer_{token}_0 and
			// TabToggle_{token}, so snippets from separate calls can share a page without name
			// clashes.
			string myTinyFolder = CommonHelper.SimpleGuid();
			// Logical root plus token plus '/', mapped to a physical path; the folder is created
			// on every call, even when no image is uploaded.
			string myTinyPath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/", mDesignAssistantImageLogicalPath, myTinyFolder));
			
			if (!Directory.Exists(myTinyPath))
				Directory.CreateDirectory(myTinyPath);
			
			try
			{
				// If ReplaceNullInt throws, the default 2 stays. A count of 0 or less makes every
				// per-tab loop run no times.
				myTabCount = CommonHelper.ReplaceNullInt(myHttpRequest.Form["hiddenTabCount"]);
			}
			catch
			{
			}

			// First pass: collect every indexed field for tab i. Keys add the 'text' prefix to the
			// names Render used, for example textActiveTabBorderColor0.
			for (int i = 0; i <= myTabCount - 1; i++)
			{
				myTabInActiveTabFontColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textInActiveTabFontColor{0}", i)]));
				myTabInActiveTabBackgroundColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textInActiveTabBackgroundColor{0}", i)]));
				myTabInActiveTabBorderColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textInActiveTabBorderColor{0}", i)]));
				myTabInActiveTabBorderWidthArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textInActiveTabBorderWidth{0}", i)]));
				myTabActiveTabFontColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textActiveTabFontColor{0}", i)]));
				myTabActiveTabBackgroundColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textActiveTabBackgroundColor{0}", i)]));
				myTabActiveTabBorderColorArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textActiveTabBorderColor{0}", i)]));
				myTabActiveTabBorderWidthArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textActiveTabBorderWidth{0}", i)]));
				
				HttpPostedFile myFileInActiveTabBackgroundImageTemp = null;
				HttpPostedFile myFileActiveTabBackgroundImageTemp = null;
		
				// Uploads are matched by position: tab i's inactive image is Request.Files[2*i]
				// and its active image [2*i+1]. With two tabs, indexes 0 and 1 belong to tab 0,
				// and 2 and 3 to tab 1. A slot is taken only when it exists, has content, a file
				// name and an image extension; otherwise null is stored for this tab.
				if (myFileCollection != null)
					if (myFileCollection.Count > i * 2)
						if (myFileCollection[i * 2].ContentLength > 0 && myFileCollection[i * 2].FileName != "" && IsImageFileName(myFileCollection[i * 2].FileName))
						{
							myFileInActiveTabBackgroundImageTemp = myFileCollection[i * 2];
						
							// Saved as name_i_InActive plus extension in the token folder, so
							// 'bg.png' for tab 1 becomes bg_1_InActive.png; the CSS pass rebuilds
							// this same name, so both formats must match.
							string myTempStr = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/{2}_{3}_InActive{4}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileNameWithoutExtension(myFileInActiveTabBackgroundImageTemp.FileName), i, Path.GetExtension(myFileInActiveTabBackgroundImageTemp.FileName)));
							myFileInActiveTabBackgroundImageTemp.SaveAs(myTempStr);
						}
						else
							myFileInActiveTabBackgroundImageTemp = null;
					else
						myFileInActiveTabBackgroundImageTemp = null;
				else
					myFileInActiveTabBackgroundImageTemp = null;
	
				if (myFileCollection != null)
				    if (myFileCollection.Count > i * 2 + 1)
						if (myFileCollection[i * 2 + 1].ContentLength > 0 && myFileCollection[i * 2 + 1].FileName != "" && IsImageFileName(myFileCollection[i * 2 + 1].FileName))
						{
							myFileActiveTabBackgroundImageTemp = myFileCollection[i * 2 + 1];
				
							// Same scheme with _Active, for example bg_1_Active.png, also rebuilt
							// in the CSS pass.
							string myTempStr = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/{2}_{3}_Active{4}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileNameWithoutExtension(myFileActiveTabBackgroundImageTemp.FileName), i, Path.GetExtension(myFileActiveTabBackgroundImageTemp.FileName)));
							myFileActiveTabBackgroundImageTemp.SaveAs(myTempStr);
						}
						else
							myFileActiveTabBackgroundImageTemp = null;
				    else
						myFileActiveTabBackgroundImageTemp = null;
				else
					myFileActiveTabBackgroundImageTemp = null;
	
				// Added for every tab, null included, so the CSS loop can index these lists by i.
				myTabInActiveTabBackgroundImageArray.Add(myFileInActiveTabBackgroundImageTemp);
				myTabActiveTabBackgroundImageArray.Add(myFileActiveTabBackgroundImageTemp);
				myTabWithArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textTabWidth{0}", i)]));
				myTabHeightArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textTabHeight{0}", i)]));
				myTabPaddingArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textTabPadding{0}", i)]));
				myTabContentTitleArray.Add(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textTabTitle{0}", i)]));
				// Content passes through TinyMceClean before it is placed in the generated panel.
				myTabContentContentArray.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(myHttpRequest.Form[string.Format("textTabContent{0}", i)])));
			}

			// Shared content-area values, read once under their unindexed 'text' keys.
			myTabSpace = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabSpace"]);
			myTabContentVerticalOffset = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentVerticalOffset"]);
			myTabContentWidth = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentWidth"]);
			myTabContentHeight = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentHeight"]);
			myTabContentPadding = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentPadding"]);
			myTabContentFontColor = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentFontColor"]);
			myTabContentBackgroundColor = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentBackgroundColor"]);
			myTabContentBorderColor = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentBorderColor"]);
			myTabContentBorderWidth = CommonHelper.ReplaceNullString(myHttpRequest.Form["textTabContentBorderWidth"]);

			// The content background follows all per-tab uploads, at index 2*TabCount: index 4
			// with two tabs. It is saved under its original file name, with no index suffix.
			if (myFileCollection != null)
				if (myFileCollection.Count > myTabCount * 2)
					if (myFileCollection[myTabCount * 2].ContentLength > 0 && myFileCollection[myTabCount * 2].FileName != "" && IsImageFileName(myFileCollection[myTabCount * 2].FileName))
					{
						myFileTabContentBackgroundImage = myFileCollection[myTabCount * 2];
	
						string myTempStr = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/{2}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileName(myFileTabContentBackgroundImage.FileName)));
						myFileTabContentBackgroundImage.SaveAs(myTempStr);
					}
					else
						myFileTabContentBackgroundImage = null;
				else
					myFileTabContentBackgroundImage = null;
			else
				myFileTabContentBackgroundImage = null;

			// Builds the style block; every class name includes the token and, for per-tab rules,
			// the tab index.
			StringBuilder myTabCssBuilder = new StringBuilder("");
			myTabCssBuilder.Append("<style type='text/css'> \n");
			
			for (int i = 0; i <= myTabCount - 1; i++)
			{
				string myInActiveTabFontColor = (string)myTabInActiveTabFontColorArray[i];
				string myInActiveTabBackgroundColor = (string)myTabInActiveTabBackgroundColorArray[i];
				string myInActiveTabBorderColor = (string)myTabInActiveTabBorderColorArray[i];
				string myInActiveTabBorderWidth = (string)myTabInActiveTabBorderWidthArray[i];
                HttpPostedFile myInActiveTabBackgroundImage = (HttpPostedFile)myTabInActiveTabBackgroundImageArray[i];
				string myActiveTabFontColor = (string)myTabActiveTabFontColorArray[i];
				string myActiveTabBackgroundColor = (string)myTabActiveTabBackgroundColorArray[i];
				string myActiveTabBorderColor = (string)myTabActiveTabBorderColorArray[i];
				string myActiveTabBorderWidth = (string)myTabActiveTabBorderWidthArray[i];
                HttpPostedFile myActiveTabBackgroundImage = (HttpPostedFile)myTabActiveTabBackgroundImageArray[i];
				string myWith = (string)myTabWithArray[i];
				string myHeight = (string)myTabHeightArray[i];
				string myPadding = (string)myTabPaddingArray[i];

				// Every header table but the last floats left so the headers sit in one row; the
				// last does not float. All get the tab space as right margin.
				if (i < myTabCount - 1)
				{
					myTabCssBuilder.AppendFormat("table.TabContainer_{0}_{1}{{width:{2};height:{3};border:0px;float:left;margin-right:{4};cursor:pointer;}} \n", myTinyFolder, i, myWith, myHeight, myTabSpace);
				}
				else
				{
					myTabCssBuilder.AppendFormat("table.TabContainer_{0}_{1}{{width:{2};height:{3};border:0px;margin-right:{4};cursor:pointer;}} \n", myTinyFolder, i, myWith, myHeight, myTabSpace);
				}

				string myInActiveTabUrl = "";
				string myActiveTabUrl = "";

				// With an uploaded image, the inactive cell uses the background shorthand with the
				// color and an image URL rebuilt from the saved file name; without one it sets
				// background-color only.
				if (myInActiveTabBackgroundImage != null)
				{
					myInActiveTabUrl = string.Format("{0}{1}/{2}_{3}_InActive{4}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileNameWithoutExtension(myInActiveTabBackgroundImage.FileName), i, Path.GetExtension(myInActiveTabBackgroundImage.FileName));

					myTabCssBuilder.AppendFormat("td.InActiveTab_{0}_{1}{{color:{2};border-style:solid;border-width:{3};border-color:{4};background:{5} url({6}) top left no-repeat;width:{7};height:{8};padding:{9};}} \n", myTinyFolder, i, myInActiveTabFontColor, myInActiveTabBorderWidth, myInActiveTabBorderColor, myInActiveTabBackgroundColor, myInActiveTabUrl, myWith, myHeight, myPadding);
				}
				else
				{
					myTabCssBuilder.AppendFormat("td.InActiveTab_{0}_{1}{{color:{2};border-style:solid;border-width:{3};border-color:{4};background-color:{5};width:{6};height:{7};padding:{8};}} \n", myTinyFolder, i, myInActiveTabFontColor, myInActiveTabBorderWidth, myInActiveTabBorderColor, myInActiveTabBackgroundColor, myWith, myHeight, myPadding);
				}

				// The active rule uses the background shorthand in both cases; without an image
				// only the color is given.
				if (myActiveTabBackgroundImage != null)
				{
					myActiveTabUrl = string.Format("{0}{1}/{2}_{3}_Active{4}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileNameWithoutExtension(myActiveTabBackgroundImage.FileName), i, Path.GetExtension(myActiveTabBackgroundImage.FileName));

					myTabCssBuilder.AppendFormat("td.ActiveTab_{0}_{1}{{color:{2};border-style:solid;border-width:{3};border-color:{4};background:{5} url({6}) top left no-repeat;width:{7};height:{8};padding:{9};}} \n", myTinyFolder, i, myActiveTabFontColor, myActiveTabBorderWidth, myActiveTabBorderColor, myActiveTabBackgroundColor, myActiveTabUrl, myWith, myHeight, myPadding);
				}
				else
				{
					myTabCssBuilder.AppendFormat("td.ActiveTab_{0}_{1}{{color:{2};border-style:solid;border-width:{3};border-color:{4};background:{5};width:{6};height:{7};padding:{8};}} \n", myTinyFolder, i, myActiveTabFontColor, myActiveTabBorderWidth, myActiveTabBorderColor, myActiveTabBackgroundColor, myWith, myHeight, myPadding);
				}
			}

			// The content container takes the posted width and height, with the vertical offset as
			// its top margin.
			myTabCssBuilder.AppendFormat("table.TabContentContainer_{0}{{width:{1};height:{2};clears:left;margin-top:{3};}} \n", myTinyFolder, myTabContentWidth, myTabContentHeight, myTabContentVerticalOffset);
			string myTabContentUrl = "";

			// The content background URL uses the original file name, matching how it was saved
			// above.
			if (myFileTabContentBackgroundImage != null)
			{
				myTabContentUrl = string.Format("{0}{1}/{2}", mDesignAssistantImageLogicalPath, myTinyFolder, Path.GetFileName(myFileTabContentBackgroundImage.FileName));
				myTabCssBuilder.AppendFormat("td.TabContent_{0}{{color:{1};border-style:solid;border-width:{2};border-color:{3};background:{4} url({5}) top left no-repeat;width:{6};height:{7};padding:{8};vertical-align:top;}} \n", myTinyFolder, myTabContentFontColor, myTabContentBorderWidth, myTabContentBorderColor, myTabContentBackgroundColor, myTabContentUrl, myTabContentWidth, myTabContentHeight, myTabContentPadding);
			}
			else
			{
				myTabCssBuilder.AppendFormat("td.TabContent_{0}{{color:{1};border-style:solid;border-width:{2};border-color:{3};background:{4};width:{5};height:{6};padding:{7};vertical-align:top;}} \n", myTinyFolder, myTabContentFontColor, myTabContentBorderWidth, myTabContentBorderColor, myTabContentBackgroundColor, myTabContentWidth, myTabContentHeight, myTabContentPadding);
			}
		
			myTabCssBuilder.Append("</style> \n\n");
		
			// One single-cell table per tab. Tab 0 starts with the ActiveTab class, the rest with
			// InActiveTab; each cell calls TabToggle_{token} with its index on click, and its id
			// tab_{token}_{i} is what the toggle script looks up.
			StringBuilder myTabHeaderBuilder = new StringBuilder("");
		
			for (int i = 0; i <= myTabCount - 1; i++)
			{
				string myTabContentTitle = (string)myTabContentTitleArray[i];

				myTabHeaderBuilder.AppendFormat("<table cellspacing='0' cellpadding='0' class='TabContainer_{0}_{1}'><tr> \n", myTinyFolder, i);

				if (i == 0)
                    myTabHeaderBuilder.AppendFormat("<td class='ActiveTab_{0}_{1}' id='tab_{0}_{1}' onclick='javascript:TabToggle_{0}({1});'>{2}</td> \n", myTinyFolder, i, myTabContentTitle);
				else
                    myTabHeaderBuilder.AppendFormat("<td class='InActiveTab_{0}_{1}' id='tab_{0}_{1}' onclick='javascript:TabToggle_{0}({1});'>{2}</td> \n", myTinyFolder, i, myTabContentTitle);
	
				myTabHeaderBuilder.AppendFormat("</tr></table> \n\n", myTinyFolder);
			}

			// One content table per tab with id tabContent_{token}_{i}; only tab 0 starts visible,
			// matching the header state above.
			StringBuilder myTabContentBuilder = new StringBuilder("");

			for (int i = 0; i <= myTabCount - 1; i++)
			{
				string myTabContent = (string)myTabContentContentArray[i];
				
				if (i == 0)
					myTabContentBuilder.AppendFormat("<table cellspacing='0' cellpadding='0' class='TabContentContainer_{0}' id='tabContent_{0}_{1}' style='display:block;'><tr> \n", myTinyFolder, i);
				else
					myTabContentBuilder.AppendFormat("<table cellspacing='0' cellpadding='0' class='TabContentContainer_{0}' id='tabContent_{0}_{1}' style='display:none;'><tr> \n", myTinyFolder, i);
					
				myTabContentBuilder.AppendFormat("<td class='TabContent_{0}'>{1}</td> \n", myTinyFolder, myTabContent);
				myTabContentBuilder.AppendFormat("</tr></table> \n\n", myTinyFolder);
			}

			// The emitted function first gives every header its inactive class and hides every
			// panel, then gives the chosen index the active class and shows its panel. The loop
			// bound is written as a literal, for example 'i<=3-1' for three tabs, so the script
			// knows only the count at generation time.
			StringBuilder myTabContentToggleBuilder = new StringBuilder("");
			myTabContentToggleBuilder.Append("<script type='text/javascript'> \n");
			myTabContentToggleBuilder.AppendFormat("function TabToggle_{0}(ActiveTabSerial) \n", myTinyFolder);
			myTabContentToggleBuilder.Append("{ \n");
			myTabContentToggleBuilder.AppendFormat("for (var i=0; i<={0}-1; i++) \n", myTabCount);
			myTabContentToggleBuilder.Append("{ \n");
			myTabContentToggleBuilder.AppendFormat("document.getElementById(\"tab_{0}_\" + i).className=\"InActiveTab_{0}_\" + i; \n", myTinyFolder);
			myTabContentToggleBuilder.AppendFormat("document.getElementById(\"tabContent_{0}_\" + i).style.display=\"none\"; \n", myTinyFolder);
			myTabContentToggleBuilder.Append("} \n");
			myTabContentToggleBuilder.AppendFormat("document.getElementById(\"tab_{0}_\" + ActiveTabSerial).className=\"ActiveTab_{0}_\" + ActiveTabSerial; \n", myTinyFolder);
			myTabContentToggleBuilder.AppendFormat("document.getElementById(\"tabContent_{0}_\" + ActiveTabSerial).style.display=\"block\"; \n", myTinyFolder);
			myTabContentToggleBuilder.Append("} \n");
			myTabContentToggleBuilder.Append("</script> \n\n");

			// Order: style block, headers, panels, then the script.
			mGeneratedCode = string.Format("{0}{1}{2}{3}", myTabCssBuilder.ToString(), myTabHeaderBuilder.ToString(), myTabContentBuilder.ToString(), myTabContentToggleBuilder.ToString());

			// Returned as created; the design output is delivered through GeneratedCode.
			return myPortalHashTable;
		}
		
		public void DataBind()
		{
		}

		#endregion
	}
}
