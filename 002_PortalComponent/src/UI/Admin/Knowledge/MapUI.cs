/*
 * Builds the admin editing form for a map content item and moves its data between the database,
 * the posted form and the HTML. DataBind fills the common fields and a set of parallel per-culture
 * lists from stored procedures. ResolveActionIndicatorTitle and CurrentSerialBind fill the header
 * title and the serial. Render turns the fields into a collapsible common-properties panel plus
 * one tab per configured culture, each holding a nested map tab set from RenderMapUI. After a
 * postback, BuildStoredProcedureParameterValues reads the same inputs back from the current
 * request into the fields and returns the common values as stored procedure parameters.
 */
using System;

using System.Collections;
using System.Data;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;


using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;

using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Admin.Knowledge
{
	/// <summary>
	///            Map UI (e.g. all elements on Map UI Page)
	/// </summary>
	/// <remarks>
	///     Render(),RenderMapUI(),ResolveActionIndicatorTitle(),BuildStoredProcedureParameterValues(),DataBind(),CurrentSerialBind() all in here.
	/// </remarks>

	public class MapUI : PortalComponentBase
	{
		public PortalComponent.UI.Menu.Menu Menu = null;
		/// <summary>
		/// Shown in bold in Render's header. ResolveActionIndicatorTitle or DataBind set it from
		/// the row whose Culture equals the current thread culture name, ignoring case. It stays
		/// empty when no row matches.
		/// </summary>
		public string ActionIndicatorTitle = "";
		public string ClientImagesLogicalPath {get{return mClientImagesLogicalPath;} set{mClientImagesLogicalPath = value;}}
		private string mClientImagesLogicalPath = "";
		public int KnowledgeItem {get{return mKnowledgeItem;} set{mKnowledgeItem = value;}}
		/// <summary>
		/// Item number that DataBind passes to both select procedures. It is zero until the
		/// five-argument constructor or the property sets it.
		/// </summary>
		private int mKnowledgeItem = 0;
		public int Serial {get{return mSerial;} set{mSerial = value;}}
		/// <summary>
		/// Starts at 1 until DataBind, CurrentSerialBind or a posted form replaces it. Render shows
		/// it in the KnowledgeSerial box.
		/// </summary>
		private int mSerial = 1;
		public DateTime UpdateTime {get{return mUpdateTime;} set{mUpdateTime = value;}}
		/// <summary>
		/// Captured when the object is built, so a new item's date picker opens at construction
		/// time. DataBind falls back to DateTime.Now when the stored value can't be read.
		/// </summary>
		private DateTime mUpdateTime = DateTime.Now;
		public string Editor {get{return mEditor;} set{mEditor = value;}}
		private string mEditor = "";
		public string DedicatedTo {get{return mDedicatedTo;} set{mDedicatedTo = value;}}
		private string mDedicatedTo = "";
		public string CommentsPermission {get{return mCommentsPermission;} set{mCommentsPermission = value;}}
		private string mCommentsPermission = "";
		public ArrayList Title {get{return mTitle;} set{mTitle = value;}}
		/// <summary>
		/// Title and the list fields below it stay null until DataBind or
		/// BuildStoredProcedureParameterValues runs. Those methods fill all of them together, one
		/// entry per content culture, so index i of every list belongs to the culture at
		/// Culture[i]. Render reads every list at the index where Culture matches, so a list
		/// shorter than Culture would throw there.
		/// </summary>
		private ArrayList mTitle = null;
		public ArrayList Description {get{return mDescription;} set{mDescription = value;}}
		private ArrayList mDescription = null;
		public ArrayList MapReferenceAddress {get{return mMapReferenceAddress;} set{mMapReferenceAddress = value;}}
		private ArrayList mMapReferenceAddress = null;
		public ArrayList MapWidth {get{return mMapWidth;} set{mMapWidth = value;}}
		private ArrayList mMapWidth = null;
		public ArrayList MapHeight {get{return mMapHeight;} set{mMapHeight = value;}}
		private ArrayList mMapHeight = null;
		public ArrayList MapPadding {get{return mMapPadding;} set{mMapPadding = value;}}
		private ArrayList mMapPadding = null;
		public ArrayList MapBorderWidth {get{return mMapBorderWidth;} set{mMapBorderWidth = value;}}
		private ArrayList mMapBorderWidth = null;
		public ArrayList MapBorderColor {get{return mMapBorderColor;} set{mMapBorderColor = value;}}
		private ArrayList mMapBorderColor = null;		
		public ArrayList Abstract {get{return mAbstract;} set{mAbstract = value;}}
		private ArrayList mAbstract = null;
		public ArrayList Tag {get{return mTag;} set{mTag = value;}}
		private ArrayList mTag = null;
		public ArrayList Hidden {get{return mHidden;} set{mHidden = value;}}
		private ArrayList mHidden = null;
		public ArrayList Culture {get{return mCulture;} set{mCulture = value;}}
		/// <summary>
		/// Holds culture codes, not tab labels. Render compares them with each tab's code after
		/// trimming and lowercasing, so 'zh-CN' and 'zh-cn ' match.
		/// </summary>
		private ArrayList mCulture = null;
		public bool RenderSimplifiedChineseTraditionalChineseTranslateCheckbox {get{return mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox;} set{mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = value;}}
		/// <summary>
		/// When true, Render appends the output of Translation.TranslationCheckRender() below the
		/// map section.
		/// </summary>
		private bool mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
		public string RedirectBack {get{return mRedirectBack;} set{mRedirectBack = value;}}
		/// <summary>
		/// Blank means Render falls back to CommonHelper.RedirectBack(). The chosen value travels
		/// in the hidden hiddenKnowledgeRedirectBack input, and BuildStoredProcedureParameterValues
		/// stores the posted copy back here.
		/// </summary>
		private string mRedirectBack = "";

		public MapUI()
		{
		}
		public MapUI(string pUserName)
		{
			UserName = pUserName;
		}
		/// <summary>
		/// Chains to the user-name constructor first, then sets the base URL and context page on
		/// the base class. It also sets the image path that Render puts in front of the header icon
		/// URL and passes on to MoreLessButton and PortalTab.
		/// </summary>
		public MapUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath): this(pUserName)
		{
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}
		public MapUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, int pKnowledgeItem): this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath)
		{
			mKnowledgeItem = pKnowledgeItem;
		}

		/// <summary>
		/// Builds the whole form as one HTML string, in this order: a bookmark anchor, a header
		/// table, the hidden common-properties panel, the per-culture tab set, a map description
		/// grid, the optional translation block and the hidden redirect input. Any exception is
		/// rethrown, so callers get either the complete markup or no string.
		/// </summary>
		public string Render()
		{
			//Knowledge UI Renderer.
			string tReturnString = "";
			StringBuilder stringBuilderOutput = new StringBuilder("");
			try
			{
				// One PortalInput serves every row in this method. Each row adds a caption or
				// literal plus one input, and the instance's Render output is then appended
				// between that row's own <tr> and </tr>.
				PortalComponent.UI.PortalInput.PortalInput tPortalInput = new PortalComponent.UI.PortalInput.PortalInput();

				stringBuilderOutput.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				// Knowledge Panel
				string tPanelMoreLessJavaScript = string.Format("<span class='GridHighlightHighlight' style='margin-right:5px;'>{0}</span><span>{1}</span> \n",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeader","内容属性")),CommonHelper.MoreLessButton(mClientImagesLogicalPath,"Knp",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderMore","打开内容属性"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderLess","关闭内容属性"),GridTypeEnum.GridHighlight,false));

				// A null Title chooses the 'add' wording. After DataBind or
				// BuildStoredProcedureParameterValues, Title is a list, even an empty one, so the
				// 'modify' wording is shown. Both branches show ActionIndicatorTitle and the
				// more/less button built above.
				if(Title != null)
				{
					stringBuilderOutput.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3}<b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
						"width='100%' border='0' cellspacing='0' cellpadding='8'",
						mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_KnowledgeActionIndicatorModify","您现在编辑的是当前页上的地图内容条目： ")),ActionIndicatorTitle,tPanelMoreLessJavaScript);
				}
				else
				{
					stringBuilderOutput.AppendFormat("<table {0}><tr><td class='GridHighlight' style='border-width:1px 0px 1px 1px;'><img src='{1}{2}' style='position:relative;top:2px;margin-right:12px;' />{3} <b>{4}</b></td><td class='GridHighlight' style='border-width:1px 1px 1px 0px;text-align:right;'>{5}</td></tr></table> \n\n",
						"width='100%' border='0' cellspacing='0' cellpadding='8'",
						mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_KnowledgeActionIndicatorAdd","您正在当前页上创建的是一个新的地图内容")),ActionIndicatorTitle,tPanelMoreLessJavaScript);
				}

				// Starts hidden. Its id suffix matches the key 'Knp' passed to MoreLessButton
				// above, so keep the two in step if either is renamed.
				stringBuilderOutput.Append("<div id='divContainerKnp' style='display:none;'> \n");


				//----------------------------------------------
				//knowledge common properties
				stringBuilderOutput.AppendFormat("<table id='KnowledgeKnowledge' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

				//Serial
				stringBuilderOutput.Append("<tr>\n");
				// Input names given here, such as KnowledgeSerial, appear in
				// BuildStoredProcedureParameterValues with a text or select prefix, for example
				// textKnowledgeSerial and selectKnowledgeUpdateTimeYear. Renaming one side means
				// renaming the other.
				tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeSerial","序列号")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal","1%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
				tPortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("KnowledgeSerial","GridNormalTextBox","100%",true,new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mSerial.ToString()));
				stringBuilderOutput.Append(tPortalInput.Render());
				stringBuilderOutput.Append("</tr>\n");

				//UpdateTime
				stringBuilderOutput.Append("<tr>\n");
				tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeUpdateTime","发布时间")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
				// Offers year through second parts. BuildStoredProcedureParameterValues rebuilds
				// the DateTime from the six posted parts.
				tPortalInput.AddSelectDate(new PortalComponent.UI.PortalInput.PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond,"KnowledgeUpdateTime","16.6%",new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mUpdateTime));
				stringBuilderOutput.Append(tPortalInput.Render());
				stringBuilderOutput.Append("</tr>\n");

				//Editor
				stringBuilderOutput.Append("<tr>\n");
				tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeEditor","编辑权限")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
				tPortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("KnowledgeEditor","GridNormalTextBox","100%",false,new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mEditor));
				stringBuilderOutput.Append(tPortalInput.Render());
				stringBuilderOutput.Append("</tr>\n");

				//DedicatedTo
				stringBuilderOutput.Append("<tr>\n");
				tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDedicatedTo","访问权限")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
				tPortalInput.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea("KnowledgeDedicatedTo","GridNormalTextBox","100%",4,40,new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mDedicatedTo));
				stringBuilderOutput.Append(tPortalInput.Render());
				stringBuilderOutput.Append("</tr>\n");

				//CommentsPermission
				stringBuilderOutput.Append("<tr>\n");
				tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCommentsPermission","评论权限")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BL")));
				tPortalInput.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea("KnowledgeCommentsPermission","GridNormalTextBox","100%",4,40,new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpenAndClose,"BR"),mCommentsPermission));
				stringBuilderOutput.Append(tPortalInput.Render());
				stringBuilderOutput.Append("</tr>\n");

				stringBuilderOutput.Append("</table>\n\n");

				// The footer grid sits inside the panel div, so it collapses together with the
				// panel.
				PortalRoundCornerGrid tPortalRoundCornerGridKnowledgeGridHighlight = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDescription","内容描述"));
				stringBuilderOutput.Append(tPortalRoundCornerGridKnowledgeGridHighlight.Render());
				stringBuilderOutput.Append("</div> \n");
				stringBuilderOutput.Append("<br/>\n");
				//------------------------------------------


				//----------------------------------------------
				//knowledge cultural properties
				//

				// add content culture tab entry(ies)
				ArrayList tTabs = PortalComponent.CommonHelper.Cultures;
				
				// Four lists built in step, one entry per culture, and handed to PortalTab as tab
				// ids, labels, help texts and bodies. Their positions must line up.
				ArrayList tTabDivIds = new ArrayList();
				ArrayList tNames = new ArrayList();
				ArrayList tHelpMessages = new ArrayList();
				ArrayList tContents = new ArrayList();

				// With no configured cultures no tab entries are added, and PortalTab still
				// receives four empty lists.
				if(tTabs != null)
				{
					foreach(object tTab in tTabs)
					{
					// Each entry's Key becomes the tab label and the help-text prefix. Its Value
					// is the culture code used in ids and input names. For a Value of 'zh-CN' the
					// tab id becomes 'Knowledgezh_cn'.
					DictionaryEntry tDictionaryEntry = (DictionaryEntry)tTab;

					//
					tTabDivIds.Add(string.Format("Knowledge{0}",((string)tDictionaryEntry.Value).Replace("-","_").ToLower()));
					tNames.Add((string)tDictionaryEntry.Key);
					tHelpMessages.Add(string.Format("{0} {1}",(string)tDictionaryEntry.Key,PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips","语种下的内容")));

					//
					string tThisCultureKnowledgeTitle = "";
					string tThisCultureKnowledgeDescription = "";
					string tThisCultureKnowledgeMapReferenceAddress = "";
					// Defaults for a culture with no stored content. Width takes the first run of
					// digits in the AutoScaleWidth option, so '600px' gives '600' and an option
					// without digits gives an empty box. Height takes its default from the same
					// option. Padding 3, border width 1 and color #000000 are fixed.
					string tThisCultureKnowledgeMapWidth = Regex.Match(PortalComponent.CommonHelper.GetOption("AutoScaleWidth"),@"[\d]+").Value;
					string tThisCultureKnowledgeMapHeight = Regex.Match(PortalComponent.CommonHelper.GetOption("AutoScaleWidth"),@"[\d]+").Value;
					string tThisCultureKnowledgeMapPadding = "3";
					string tThisCultureKnowledgeMapBorderWidth = "1";
					string tThisCultureKnowledgeMapBorderColor = "#000000";
					string tThisCultureKnowledgeAbstract = "";
					string tThisCultureKnowledgeTag = "";
					bool tThisCultureKnowledgeHidden = false;
					string tThisCultureKnowledgeHiddenRenderingChecked = "";

					//
					if(mCulture != null)
					{
						// Linear search for this tab's culture among the stored entries. The first
						// match wins, and its index is used to read every parallel list. Without a
						// match the defaults above stay.
						for(int i = 0; i <= mCulture.Count - 1; i++)
						{
							if(((string)mCulture[i]).Trim().ToLower() == ((string)tDictionaryEntry.Value).Trim().ToLower())
							{
							tThisCultureKnowledgeTitle = (string)mTitle[i];
							tThisCultureKnowledgeDescription = (string)mDescription[i];
							tThisCultureKnowledgeMapReferenceAddress = (string)mMapReferenceAddress[i];
							tThisCultureKnowledgeMapWidth = (string)mMapWidth[i];
							tThisCultureKnowledgeMapHeight = (string)mMapHeight[i];
							tThisCultureKnowledgeMapPadding = (string)mMapPadding[i];
							tThisCultureKnowledgeMapBorderWidth = (string)mMapBorderWidth[i];
							tThisCultureKnowledgeMapBorderColor = (string)mMapBorderColor[i];
							tThisCultureKnowledgeAbstract = (string)mAbstract[i];
							tThisCultureKnowledgeTag = (string)mTag[i];
							// Hidden entries are cast to bool. A true value passes 'on' to the
							// checkbox below, the same value that
							// BuildStoredProcedureParameterValues tests for.
							tThisCultureKnowledgeHidden = (bool)mHidden[i];
							if(tThisCultureKnowledgeHidden)
								tThisCultureKnowledgeHiddenRenderingChecked = "on";
							break;
							}
						}
					}

					//
					StringBuilder tStringBuilder = new StringBuilder();
					// Input names inside this table carry the raw culture code, for example
					// KnowledgeTitlezh-CN, so each culture posts its own set of fields.
					tStringBuilder.AppendFormat("<table id='KnowledgeKnowledgeContent' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

					//Content Title
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle","标题"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"TBLR")));
					// The validator passed here limits the title to 200 characters; the tag box
					// below is limited to 50.
					tPortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox(string.Format("KnowledgeTitle{0}",tDictionaryEntry.Value),"GridNormalTextBox","100%","",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle","标题"))),new PortalMaxLengthValidator(200),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),tThisCultureKnowledgeTitle));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");

					//Content Description
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription","描述"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
					// The stored description goes through TinyCodeEscape before it becomes the
					// textarea value. The toggle script built after the loop refers to this box as
					// textKnowledgeDescription plus the raw culture code.
					tPortalInput.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea(string.Format("KnowledgeDescription{0}",tDictionaryEntry.Value),"TinyMce","100%",10,100,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription","描述"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),PortalComponent.CommonHelper.TinyCodeEscape(tThisCultureKnowledgeDescription)));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");

					//Content Url, Width, Height, Padding, BorderWidth, BorderColor
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_Map","地图引用地址与属性"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR",false)));
					// The map cell is a nested tab set that RenderMapUI builds for this culture
					// from the values chosen above.
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(RenderMapUI(tDictionaryEntry.Value.ToString(),tThisCultureKnowledgeMapReferenceAddress,tThisCultureKnowledgeMapWidth,tThisCultureKnowledgeMapHeight,tThisCultureKnowledgeMapPadding,tThisCultureKnowledgeMapBorderWidth,tThisCultureKnowledgeMapBorderColor),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR")));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");

					//Abstract
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract","摘要"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
					tPortalInput.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea(string.Format("KnowledgeAbstract{0}",tDictionaryEntry.Value),"TinyMce","100%",20,100,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract","摘要"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),PortalComponent.CommonHelper.TinyCodeEscape(tThisCultureKnowledgeAbstract)));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");

					//Tag
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(string.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag","标签"))),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
					tPortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox(string.Format("KnowledgeTag{0}",tDictionaryEntry.Value),"GridNormalTextBox","100%","",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag","标签"))),new PortalMaxLengthValidator(50),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellClose,"BLR"),tThisCultureKnowledgeTag));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");

					//Hidden
					tStringBuilder.Append("<tr>\n");
					tPortalInput.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption((PortalComponent.CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureHidden","隐藏当前语种下的内容")),new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",2,TalnodorCellOpenCloseEnum.CellOpen,"BLR")));
					tPortalInput.AddCheckBox(new PortalComponent.UI.PortalInput.PortalCheckBox(string.Format("KnowledgeHidden{0}",tDictionaryEntry.Value),"","style='position:relative;top:2px;'",new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose),tThisCultureKnowledgeHiddenRenderingChecked));
					tStringBuilder.Append(tPortalInput.Render());
					tStringBuilder.Append("</tr>\n");
					tStringBuilder.Append("</table>\n\n");
					//Content
					tContents.Add(tStringBuilder.ToString());
					}
				}


				// An HtmlEditSolution of '2' selects TinyMceToggle calls, and any other value
				// selects UEditorToggle calls; the branches are otherwise identical. Each culture
				// queues two calls, one for its description box and one for its abstract box. Each
				// call pairs the lowered tab content id with the raw-cased textarea id, for
				// example divTabContentKnowledgezh_cn with textKnowledgeDescriptionzh-CN.
				if(PortalComponent.CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
				{
					// tinymce system
					// add tab
					StringBuilder tToggleSolutionExecuteJavaScript = new StringBuilder("");
					if(tTabs != null)
					{
						foreach(object tTab in tTabs)
						{
							DictionaryEntry tDictionaryEntry = (DictionaryEntry)tTab;
							string tTabCulture = (string)tDictionaryEntry.Value;
							tToggleSolutionExecuteJavaScript.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ",tTabCulture.Replace("-","_").ToLower(),tTabCulture);
							tToggleSolutionExecuteJavaScript.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ",tTabCulture.Replace("-","_").ToLower(),tTabCulture);
						}
					}
					// The initially selected tab id is built from the current thread culture with
					// the same replace and lowercase as the tab ids. It therefore names an
					// existing tab only when that culture is among CommonHelper.Cultures. The
					// toggle script goes in as the last argument.
					PortalTab tPortalTabKnowledge = new PortalTab(BaseUrl,mClientImagesLogicalPath,"KnowledgeMultiCulture",tTabDivIds,tNames,tHelpMessages,tContents,
						string.Format("Knowledge{0}",System.Threading.Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),tToggleSolutionExecuteJavaScript.ToString());
					stringBuilderOutput.Append(tPortalTabKnowledge.Render());
				}
				else
				{
					// ueditor system
					// add tab
					StringBuilder tToggleSolutioExecuteJavaScript = new StringBuilder("");
					if(tTabs != null)
					{
						foreach(object tTab in tTabs)
						{
							DictionaryEntry tDictionaryEntry = (DictionaryEntry)tTab;
							string tTabCulture = (string)tDictionaryEntry.Value;
							// Same pairing of lowered tab id and raw-cased textarea id as in the
							// TinyMceToggle branch.
							tToggleSolutioExecuteJavaScript.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ",tTabCulture.Replace("-","_").ToLower(),tTabCulture);
							tToggleSolutioExecuteJavaScript.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ",tTabCulture.Replace("-","_").ToLower(),tTabCulture);
						}
					}
					PortalTab tPortalTabKnowledge = new PortalTab(BaseUrl,mClientImagesLogicalPath,"KnowledgeMultiCulture",tTabDivIds,tNames,tHelpMessages,tContents,
						string.Format("Knowledge{0}",System.Threading.Thread.CurrentThread.CurrentCulture.Name.Replace("-","_").ToLower()),tToggleSolutioExecuteJavaScript.ToString());
					stringBuilderOutput.Append(tPortalTabKnowledge.Render());
				}

				//Map
				PortalRoundCornerGrid tPortalRoundCornerGridMapContentDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("MapUI_CS_Render_MapContentDescription","地图内容描述"));
				stringBuilderOutput.Append(tPortalRoundCornerGridMapContentDescription.Render());
				stringBuilderOutput.Append("<br/>\n");

				//
				if(RenderSimplifiedChineseTraditionalChineseTranslateCheckbox)
					stringBuilderOutput.Append(Translation.TranslationCheckRender());

				//
				if(mRedirectBack.Trim().Length == 0)
					tReturnString = CommonHelper.RedirectBack();
				else
					tReturnString = mRedirectBack;
				// Escaped because the value sits inside a single-quoted attribute.
				// BuildStoredProcedureParameterValues reads it back under this name.
				stringBuilderOutput.AppendFormat("<input type='hidden' name='hiddenKnowledgeRedirectBack' id='hiddenKnowledgeRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(tReturnString));

				//
				tReturnString = stringBuilderOutput.ToString();
			}
			catch(Exception e)
			{
				// The partial markup is dropped and the exception goes on to the caller.
				tReturnString = "";
				throw e;
			}
			return tReturnString;
		}
		
		/// <summary>
		/// Builds the map cell for one culture as a two-tab PortalTab. The first tab holds a
		/// hand-written textarea for the reference address; the second holds text boxes for width,
		/// height, padding, border width and border color. Tab and container ids use the code with
		/// dashes turned to underscores but case kept, so 'zh-CN' gives Mapzh_CN. Table ids and
		/// input names keep the raw code.
		/// </summary>
		private string RenderMapUI(string pCulture, string pMapReferenceAddress, string pMapWidth, string pMapHeight, string pMapPadding, string pMapBorderWidth, string pMapBorderColor)
		{
			StringBuilder stringBuilderMapUI = new StringBuilder("");
			// A separate PortalInput from Render's. It is filled with AddMisc text and text boxes,
			// then rendered once into a single cell.
			PortalComponent.UI.PortalInput.PortalInput tMapPortalInput = new PortalComponent.UI.PortalInput.PortalInput();

				//
				string tCultureID = pCulture.Replace("-","_");

				//
				ArrayList tMapTabDivIds = new ArrayList();
				ArrayList tMapNames = new ArrayList();
				ArrayList tMapHelpMessages = new ArrayList();
				ArrayList tMapContents = new ArrayList();

				//
				StringBuilder tMapTabReferenceAddressBuilder = new StringBuilder("");
				tMapTabReferenceAddressBuilder.AppendFormat("<table id='MapReferenceAddress{0}' {1}> \n",pCulture,"width='100%' border='0' cellspacing='0' cellpadding='14'");
				tMapTabReferenceAddressBuilder.Append("<tr> \n");
				tMapTabReferenceAddressBuilder.AppendFormat("<td class='GridNormal' {0}> \n",CommonHelper.TableCellBorderWidthStyle("TBLR"));
				// Written directly instead of through PortalTextBox, so the name already has the
				// textMapReferenceAddress form that BuildStoredProcedureParameterValues reads. The
				// title and the stored address are both HTML-escaped before insertion.
				tMapTabReferenceAddressBuilder.AppendFormat("<textarea class='GridNormalTextBox' name='textMapReferenceAddress{0}' id='textMapReferenceAddress{0}' cols='40' rows='5' title='{1}' style='width:100%;height:120px;overflow:scroll;' />{2}</textarea> \n",pCulture,CommonHelper.HtmlEscape(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapReferenceAddressDescription","地图引用地址")),CommonHelper.HtmlEscape(pMapReferenceAddress));
				tMapTabReferenceAddressBuilder.AppendFormat("</td> \n");
				tMapTabReferenceAddressBuilder.Append("</tr> \n");
				tMapTabReferenceAddressBuilder.Append("</table> \n");

				//
				tMapTabDivIds.Add(String.Format("MapReferenceAddress{0}",tCultureID));
				tMapNames.Add(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapReferenceAddress","地图引用地址"));
				tMapHelpMessages.Add(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapReferenceAddressDescription","地图引用地址"));
				tMapContents.Add(tMapTabReferenceAddressBuilder.ToString());

				//
				StringBuilder tMapTabPropertyBuilder = new StringBuilder("");
				tMapTabPropertyBuilder.AppendFormat("<table id='MapProperty{0}' {1}>\n",pCulture,"width='100%' border='0' cellspacing='0' cellpadding='14'");
				tMapTabPropertyBuilder.Append("<tr> \n");
				tMapTabPropertyBuilder.AppendFormat("<td class='GridNormal' {0}> \n",CommonHelper.TableCellBorderWidthStyle("TBLR"));
				tMapPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapWidthTitle","地图宽度"))));
				// Input names here are MapWidth, MapHeight and so on plus the raw culture code.
				// BuildStoredProcedureParameterValues reads them with a text prefix, as
				// textMapWidth and so on.
				tMapPortalInput.AddTextBox(new PortalTextBox(string.Format("MapWidth{0}",pCulture),"GridNormalTextBox","100%",false,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapWidthDescription","地图容器的宽度"))),pMapWidth));
				tMapPortalInput.AddMisc("<br/><br/> \n");
				tMapPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapHeightTitle","地图高度"))));
				tMapPortalInput.AddTextBox(new PortalTextBox(string.Format("MapHeight{0}",pCulture),"GridNormalTextBox","100%",false,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapHeightDescription","地图容器的高度"))),pMapHeight));
				tMapPortalInput.AddMisc("<br/><br/> \n");
				tMapPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapPaddingTitle","地图留白"))));
				tMapPortalInput.AddTextBox(new PortalTextBox(string.Format("MapPadding{0}",pCulture),"GridNormalTextBox","100%",true,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapPaddingDescription","地图容器的边界留白"))),pMapPadding));
				tMapPortalInput.AddMisc("<br/><br/> \n");
				tMapPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapBorderWidthTitle","地图边界宽度"))));
				tMapPortalInput.AddTextBox(new PortalTextBox(string.Format("MapBorderWidth{0}",pCulture),"GridNormalTextBox","100%",true,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapBorderWidthDescription","地图容器的边界宽度"))),pMapBorderWidth));
				tMapPortalInput.AddMisc("<br/><br/> \n");
				tMapPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapBorderColorTitle","地图边界颜色"))));
				tMapPortalInput.AddTextBox(new PortalTextBox(string.Format("MapBorderColor{0}",pCulture),"GridNormalTextBox","100%",false,"",string.Format("title='{0}'",(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapBorderColorDescription","地图容器的边界颜色"))),pMapBorderColor));
				tMapPortalInput.AddMisc("<br/><br/> \n");
				tMapTabPropertyBuilder.Append(tMapPortalInput.Render());
				tMapTabPropertyBuilder.Append("</td> \n");
				tMapTabPropertyBuilder.Append("</tr> \n");
				tMapTabPropertyBuilder.Append("</table> \n");

				//
				tMapTabDivIds.Add(String.Format("MapProperty{0}",tCultureID));
				tMapNames.Add(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapProperty","地图属性"));
				tMapHelpMessages.Add(PortalComponent.CommonHelper.GetResourceString("MapUI_CS_Render_MapPropertyDescription","地图属性"));
				tMapContents.Add(tMapTabPropertyBuilder.ToString());

			// List order fixes tab order, with the address tab first and the properties tab
			// second. The last argument selects the address tab by its id.
			PortalTab tPortalTabKnowledgeMapContent = new PortalTab(BaseUrl,mClientImagesLogicalPath,String.Format("Map{0}",tCultureID),tMapTabDivIds,tMapNames,tMapHelpMessages,tMapContents,
                 String.Format("MapReferenceAddress{0}",tCultureID));
             stringBuilderMapUI.Append(tPortalTabKnowledgeMapContent.Render());

			return stringBuilderMapUI.ToString();
		}

		/// <summary>
		/// Looks up the content rows for pParent through PageDirectoryContentSelect. It copies the
		/// ActionIndicatorTitle of the first row whose Culture equals the current thread culture
		/// name, ignoring case. Any failure, including a database error, is swallowed and leaves
		/// ActionIndicatorTitle as it was.
		/// </summary>
		public void ResolveActionIndicatorTitle(int pParent)
		{
			try
			{
				PortalHashTable tPortalHashTable = new PortalHashTable("KnowledgeItem",pParent);
				ExecuteStoredProcedure tExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"PageDirectoryContentSelect",tPortalHashTable);
				DataTable tDataTableEntry = (DataTable)tExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if(tDataTableEntry.Rows.Count >= 1)
				{
					foreach(DataRow tDataRowLoop in tDataTableEntry.Rows)
					{
						if(CommonHelper.ReplaceNullString(tDataRowLoop["Culture"].ToString()).ToLower() == System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower())
						{
							ActionIndicatorTitle = CommonHelper.ReplaceNullString(tDataRowLoop["ActionIndicatorTitle"].ToString());
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the posted form of the current HTTP request, so it needs a live HttpContext.
		/// Values are gathered into locals and copied to the fields only at the end, so an
		/// exception while parsing leaves the object unchanged. The per-culture lists are rebuilt
		/// with one entry per CommonHelper.Cultures entry and stay on the object for the caller.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest tHttpRequest = HttpContext.Current.Request;
			PortalHashTable tReturnPortalHashTable = new PortalHashTable();

			int tSerial = mSerial;
			DateTime tUpdateTime = mUpdateTime;
			string tEditor = mEditor;
			string tDedicatedTo = mDedicatedTo;
			string tCommentsPermission = mCommentsPermission;
			ArrayList tTitle = mTitle;
			ArrayList tDescription = mDescription;
			ArrayList tMapReferenceAddress = mMapReferenceAddress;
			ArrayList tMapWidth = mMapWidth;
			ArrayList tMapHeight = mMapHeight;
			ArrayList tMapPadding = mMapPadding;
			ArrayList tMapBorderWidth = mMapBorderWidth;
			ArrayList tMapBorderColor = mMapBorderColor;
			ArrayList tAbstract = mAbstract;
			ArrayList tTag = mTag;
			ArrayList tHidden = mHidden;
			ArrayList tCulture = mCulture;
			string tRedirectBack = mRedirectBack;

			// The posted serial replaces mSerial whatever it holds; ReplaceNullInt decides the
			// value when the field is missing.
			tSerial = CommonHelper.ReplaceNullInt(tHttpRequest.Form["textKnowledgeSerial"]);
			// A day past the end of the chosen month, for example day 31 in a 30-day month, is
			// taken as the month's last day. The ReplaceNull helpers are assumed to supply in-range
			// parts for missing fields.
			tUpdateTime = new DateTime(CommonHelper.ReplaceNullYear(tHttpRequest.Form["selectKnowledgeUpdateTimeYear"]),
				CommonHelper.ReplaceNullMonth(tHttpRequest.Form["selectKnowledgeUpdateTimeMonth"]),
				Math.Min(CommonHelper.ReplaceNullDay(tHttpRequest.Form["selectKnowledgeUpdateTimeDay"]), DateTime.DaysInMonth(CommonHelper.ReplaceNullYear(tHttpRequest.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(tHttpRequest.Form["selectKnowledgeUpdateTimeMonth"]))),
				CommonHelper.ReplaceNullHour(tHttpRequest.Form["selectKnowledgeUpdateTimeHour"]),
				CommonHelper.ReplaceNullMinute(tHttpRequest.Form["selectKnowledgeUpdateTimeMinute"]),
				CommonHelper.ReplaceNullSecond(tHttpRequest.Form["selectKnowledgeUpdateTimeSecond"]));
			// Text values are trimmed, and ReplaceNullString covers fields absent from the post.
			// The days-in-month bound above depends on the year as well, so February gives 29 in
			// 2024 and 28 in 2023.
			tEditor = CommonHelper.ReplaceNullString(tHttpRequest.Form["textKnowledgeEditor"]).Trim();
			tDedicatedTo = CommonHelper.ReplaceNullString(tHttpRequest.Form["textKnowledgeDedicatedTo"]).Trim();
			tCommentsPermission = CommonHelper.ReplaceNullString(tHttpRequest.Form["textKnowledgeCommentsPermission"]).Trim();

			tTitle = new ArrayList();
			tDescription = new ArrayList();
			tMapReferenceAddress = new ArrayList();
			tMapWidth = new ArrayList();
			tMapHeight = new ArrayList();
			tMapPadding = new ArrayList();
			tMapBorderWidth = new ArrayList();
			tMapBorderColor = new ArrayList();
			tAbstract = new ArrayList();
			tTag = new ArrayList();
			tHidden = new ArrayList();
			tCulture = new ArrayList();

			int tLoopCount = -1;
			// Lists are rebuilt in CommonHelper.Cultures order, not in any stored order, so index
			// i here belongs to the i-th configured culture.
			foreach(object tObjectCulture in CommonHelper.Cultures)
			{
				tLoopCount++;
				DictionaryEntry tDictionaryEntry = (DictionaryEntry)tObjectCulture;
				string tDictionaryEntryValue = (string)tDictionaryEntry.Value;

				tTitle.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textKnowledgeTitle{0}",tDictionaryEntryValue)]).Trim());
				// Description and abstract also pass through TinyMceClean after trimming. Title,
				// tag and map values are only trimmed.
				tDescription.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textKnowledgeDescription{0}",tDictionaryEntryValue)]).Trim()));
				tTag.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textKnowledgeTag{0}",tDictionaryEntryValue)]).Trim());
				// A checkbox posts a value only when it is checked. The entry counts as hidden
				// only when the posted value is 'on' in any case; anything else, including
				// absence, gives false.
				if(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("checkKnowledgeHidden{0}",tDictionaryEntryValue)]).Trim().ToLower() == "on".Trim().ToLower())
					tHidden.Add(true);
				else
					tHidden.Add(false);
				tAbstract.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textKnowledgeAbstract{0}",tDictionaryEntryValue)]).Trim()));
				tMapReferenceAddress.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapReferenceAddress{0}",tDictionaryEntryValue)]).Trim());
				tMapWidth.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapWidth{0}",tDictionaryEntryValue)]).Trim());
				tMapHeight.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapHeight{0}",tDictionaryEntryValue)]).Trim());
				tMapPadding.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapPadding{0}",tDictionaryEntryValue)]).Trim());
				tMapBorderWidth.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapBorderWidth{0}",tDictionaryEntryValue)]).Trim());
				tMapBorderColor.Add(CommonHelper.ReplaceNullString(tHttpRequest.Form[string.Format("textMapBorderColor{0}",tDictionaryEntryValue)]).Trim());
				tCulture.Add(tDictionaryEntryValue.Trim());
			}

			// convert
			tTitle = Translation.SimplifiedChineseTraditionalChineseConvert(tTitle);
			// These calls cover only title, description, tag and abstract, and the returned lists
			// replace the posted ones. Map values and cultures keep the posted text.
			tDescription = Translation.SimplifiedChineseTraditionalChineseConvert(tDescription);
			tTag = Translation.SimplifiedChineseTraditionalChineseConvert(tTag);
			tAbstract = Translation.SimplifiedChineseTraditionalChineseConvert(tAbstract);

			// The following are not rendered as webcontrl, therefore we have to fetch directly from the request form.
			tRedirectBack = CommonHelper.ReplaceNullString(tHttpRequest.Form["hiddenKnowledgeRedirectBack"]).Trim();

			// return
			mSerial = tSerial;
			mUpdateTime = tUpdateTime;
			mEditor = tEditor;
			mDedicatedTo = tDedicatedTo;
			mCommentsPermission = tCommentsPermission;
			mTitle = tTitle;
			mDescription = tDescription;
			mMapReferenceAddress = tMapReferenceAddress;
			mMapWidth = tMapWidth;
			mMapHeight = tMapHeight;
			mMapPadding = tMapPadding;
			mMapBorderWidth = tMapBorderWidth;
			mMapBorderColor = tMapBorderColor;
			mAbstract = tAbstract;
			mTag = tTag;
			mHidden = tHidden;
			mCulture = tCulture;
			mRedirectBack = tRedirectBack;

			// create command parameters
			// (later, pay attention to precedence)
			tReturnPortalHashTable.Add("Serial",tSerial);
			tReturnPortalHashTable.Add("UpdateTime",tUpdateTime);
			tReturnPortalHashTable.Add("Editor",tEditor);
			tReturnPortalHashTable.Add("DedicatedTo",tDedicatedTo);
			tReturnPortalHashTable.Add("CommentsPermission",tCommentsPermission);

			// The per-culture values are not in this table. Callers read them from the Title,
			// Description and other list properties filled above.
			return tReturnPortalHashTable;
		}

		/// <summary>
		/// Loads item mKnowledgeItem: common fields come from the first KnowledgeSelect row, then
		/// each KnowledgeContentSelect row adds one entry to every per-culture list. With no
		/// KnowledgeSelect row the common fields keep their current values. With no content rows
		/// the lists end up empty but not null. Exceptions from either procedure are rethrown.
		/// </summary>
		public void DataBind()
		{
			try
			{
				// get basic knowledge infomation
				PortalHashTable tPortalHashTable = new PortalHashTable("KnowledgeItem",mKnowledgeItem);
				ExecuteStoredProcedure tExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeSelect",tPortalHashTable);
				DataTable tDataTableKnowledge = (DataTable)tExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				// if has result, should only has one
				DataRow tDataRow;
				if(tDataTableKnowledge.Rows.Count >= 1)
				{
					tDataRow = tDataTableKnowledge.Rows[0];
					mSerial = CommonHelper.ReplaceNullInt(tDataRow["Serial"].ToString());
					mUpdateTime = CommonHelper.ReplaceNullDateTime(tDataRow["UpdateTime"].ToString(),DateTime.Now);
					mEditor = CommonHelper.ReplaceNullString(tDataRow["Editor"].ToString());
					mDedicatedTo = CommonHelper.ReplaceNullString(tDataRow["DedicatedTo"].ToString());
					mCommentsPermission = CommonHelper.ReplaceNullString(tDataRow["CommentsPermission"].ToString());
				}

				// get knowledge content items in various cultures
				PortalHashTable tPortalHashTableContent = new PortalHashTable("KnowledgeItem",mKnowledgeItem);
				ExecuteStoredProcedure tExecuteStoredProcedureContent = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeContentSelect",tPortalHashTableContent);
				DataTable tDataTableKnowledgeContent = (DataTable)tExecuteStoredProcedureContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				// assign
				mTitle = new ArrayList();
				mDescription = new ArrayList();
				mMapReferenceAddress = new ArrayList();
				mMapWidth = new ArrayList();
				mMapHeight = new ArrayList();
				mMapPadding = new ArrayList();
				mMapBorderWidth = new ArrayList();
				mMapBorderColor = new ArrayList();
				mAbstract = new ArrayList();
				mTag = new ArrayList();
				mHidden = new ArrayList();
				mCulture = new ArrayList();
				if(tDataTableKnowledgeContent.Rows.Count >= 1)
				{
					// Rows are added in the order the procedure returns them. Render finds each
					// culture by its Culture value, so that order doesn't matter there.
					foreach(DataRow tDataRowContent in tDataTableKnowledgeContent.Rows)
					{
						// courtesy operation
						mTitle.Add(CommonHelper.ReplaceNullString(tDataRowContent["Title"].ToString()));
						mAbstract.Add(CommonHelper.ReplaceNullString(tDataRowContent["Abstract"].ToString()));
						mTag.Add(CommonHelper.ReplaceNullString(tDataRowContent["Tag"].ToString()));
						// Hidden falls back to false when the column can't be read as a bool.
						mHidden.Add(CommonHelper.ReplaceNullBool(tDataRowContent["Hidden"].ToString(),false));
						mCulture.Add(CommonHelper.ReplaceNullString(tDataRowContent["Culture"].ToString()));

						// special process
						string tThisCultureContent = CommonHelper.ReplaceNullString(tDataRowContent["Content"].ToString());
						// Map settings are stored inside Content as a block between '<!--Map' and
						// 'Map-->', matched without regard to case. The greedy pattern runs to the
						// last 'Map-->'. Without such a block every map value and the description
						// come out empty.
						string tThisCultureContentMap = Regex.Match(tThisCultureContent,@"(?<=\<!--Map)[\s\S]+(?=Map--\>)",RegexOptions.IgnoreCase).Value;
						string tThisCultureMapReferenceAddress = "";
						try
						{
							// ReferenceAddress and Description are held as Base64 of UTF-8 text,
							// so ReferenceAddress='aGk=' yields 'hi'. When the captured value is
							// not valid Base64, FromBase64String throws and the catch keeps the
							// raw captured text instead.
							tThisCultureMapReferenceAddress = System.Text.Encoding.UTF8.GetString(
								System.Convert.FromBase64String(Regex.Match(tThisCultureContentMap,@"(?<=ReferenceAddress=')[^']+(?=')",RegexOptions.IgnoreCase).Value));
						}
						catch
						{
							tThisCultureMapReferenceAddress = Regex.Match(tThisCultureContentMap,@"(?<=ReferenceAddress=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						}
						// Each attribute is the text between single quotes after its name, taken
						// from the first spot in the block where the name and an opening quote
						// appear, ignoring case. A missing attribute gives an empty string.
						string tThisCultureMapWidth = Regex.Match(tThisCultureContentMap,@"(?<=Width=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						string tThisCultureMapHeight = Regex.Match(tThisCultureContentMap,@"(?<=Height=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						string tThisCultureMapPadding = Regex.Match(tThisCultureContentMap,@"(?<=Padding=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						string tThisCultureMapBorderWidth = Regex.Match(tThisCultureContentMap,@"(?<=BorderWidth=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						string tThisCultureMapBorderColor = Regex.Match(tThisCultureContentMap,@"(?<=BorderColor=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						string tThisCultureDescription = "";
						try
						{
							tThisCultureDescription = System.Text.Encoding.UTF8.GetString(
								System.Convert.FromBase64String(Regex.Match(tThisCultureContentMap,@"(?<=Description=')[^']+(?=')",RegexOptions.IgnoreCase).Value));
						}
						catch
						{
							tThisCultureDescription = Regex.Match(tThisCultureContentMap,@"(?<=Description=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
						}
						mMapReferenceAddress.Add(tThisCultureMapReferenceAddress);
						mMapWidth.Add(tThisCultureMapWidth);
						mMapHeight.Add(tThisCultureMapHeight);
						mMapPadding.Add(tThisCultureMapPadding);
						mMapBorderWidth.Add(tThisCultureMapBorderWidth);
						mMapBorderColor.Add(tThisCultureMapBorderColor);
						mDescription.Add(tThisCultureDescription);

						// ActionIndicatorTitlePlus
						if(CommonHelper.ReplaceNullString(tDataRowContent["Culture"].ToString()).ToLower() == System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower())
                            ActionIndicatorTitle = CommonHelper.ReplaceNullString(tDataRowContent["ActionIndicatorTitle"].ToString());
					}
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		
		/// <summary>
		/// Calls KnowledgeCurrentSerial for pParent in the Knowledge directory with Serial passed
		/// as null, then stores the Serial value from the returned Hashtable. A null Hashtable
		/// leaves mSerial unchanged. A Hashtable without a Serial entry makes ToString throw, and
		/// that exception, like any other, is rethrown.
		/// </summary>
		public void CurrentSerialBind(int pParent)
		{
			try
			{
			    PortalHashTable tPortalHashTable = new PortalHashTable("KnowledgeDirectory",KnowledgeDirectoryEnum.Knowledge.ToString());
				tPortalHashTable.Add("Parent",pParent);
				tPortalHashTable.Add("Serial",null);
				ExecuteStoredProcedure tExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeCurrentSerial",tPortalHashTable);
				Hashtable tHashtableKnowledgeCurrentSerial = (Hashtable)tExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				if(tHashtableKnowledgeCurrentSerial != null)
					mSerial = CommonHelper.ReplaceNullInt(tHashtableKnowledgeCurrentSerial["Serial"].ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}
