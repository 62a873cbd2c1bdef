/*
 * Builds the HTML form for creating or editing a knowledge item that carries an online document,
 * reads that form back from a post, and loads stored values from the database. The class's private
 * fields hold all of its state. DataBind fills them from the KnowledgeSelect and
 * KnowledgeContentSelect procedures. Render turns them into markup with one tab per configured
 * culture. BuildStoredProcedureParameterValues replaces them with posted values and returns only
 * the shared, non-culture values as procedure parameters. Per-culture values sit in parallel
 * ArrayLists, where index i belongs to the culture at mCulture[i]; ResolveActionIndicatorTitle and
 * CurrentSerialBind each set one value, the header title or the serial, ahead of Render.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Knowledge
{
	/// <summary>
	/// Input names emitted by Render must stay in step with the form keys read by
	/// BuildStoredProcedureParameterValues. For example, the text box named KnowledgeTitle plus a
	/// culture value is read back as textKnowledgeTitle plus that same value, and the Hidden check
	/// box, the UpdateTime selects and the online document boxes follow the same pattern with their
	/// own prefixes.
	/// </summary>
	public class OnlineDocUI : PortalComponentBase
	{
		#region 属性
		/// <summary>
		/// Used as the prefix for the action indicator icon's src. It is also handed to the
		/// more/less button and to every PortalTab, so it should end where an image file name can
		/// be appended.
		/// </summary>
		private String mClientImagesLogicalPath = "";
		/// <summary>
		/// 获取或设置客户端目录下的 ImagesLogicalPath
		/// </summary>
		public String ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}
		/// <summary>
		/// Key passed as KnowledgeItem to both procedures in DataBind. It stays 0 unless a
		/// constructor or the property sets it.
		/// </summary>
		private int mKnowledgeItem = 0;
		/// <summary>
		/// 获取或设置在线文档分类条目的主键
		/// </summary>
		public int KnowledgeItem
		{
			get{return mKnowledgeItem;}
			set{mKnowledgeItem = value;}
		}
		/// <summary>
		/// Starts at 1, so a new item shows serial 1 unless CurrentSerialBind, DataBind or a post
		/// replaces it.
		/// </summary>
		private int mSerial = 1;
		/// <summary>
		/// 获取或设置在线文档的排序序号
		/// </summary>
		public int Serial
		{
			get{return mSerial;}
			set{mSerial = value;}
		}
		/// <summary>
		/// Initialised when the object is built, so a fresh form shows the construction time;
		/// DataBind falls back to DateTime.Now when the stored value is null.
		/// </summary>
		private DateTime mUpdateTime = DateTime.Now;
		/// <summary>
		/// 获取或设置在线文档的发布时间
		/// </summary>
		public DateTime UpdateTime
		{
			get{return mUpdateTime;}
			set{mUpdateTime = value;}
		}
		private string mEditor = "";
		/// <summary>
		/// 获取或设置在线文档的编辑权限
		/// </summary>
		public string Editor
		{
			get{return mEditor;}
			set{mEditor = value;}
		}
		private string mDedicatedTo = "";
		/// <summary>
		/// 获取或设置在线文档的定向访问权限
		/// </summary>
		public string DedicatedTo
		{
			get{return mDedicatedTo;}
			set{mDedicatedTo = value;}
		}
		private string mCommentsPermission = "";
		/// <summary>
		/// 获取或设置在线文档的评论权限
		/// </summary>
		public string CommentsPermission
		{
			get{return mCommentsPermission;}
			set{mCommentsPermission = value;}
		}
		/// <summary>
		/// Each per-culture list from here down is parallel to mCulture: entry i of every list
		/// belongs to culture mCulture[i]. The lists are null until DataBind or
		/// BuildStoredProcedureParameterValues fills them. Render treats a null mTitle as the
		/// create case and a non-null one as the modify case.
		/// </summary>
		private ArrayList mTitle = null;
		/// <summary>
		/// 在线文档的标题
		/// </summary>
		public ArrayList Title
		{
			get{return mTitle;}
			set{mTitle = value;}
		}
		private ArrayList mDescription = null;
		/// <summary>
		/// 在线文档的描述
		/// </summary>
		public ArrayList Description
		{
			get{return mDescription;}
			set{mDescription = value;}
		}
		/// <summary>
		/// Holds one HttpPostedFile or null per culture. Only BuildStoredProcedureParameterValues
		/// fills it, and DataBind does not touch it.
		/// </summary>
		private ArrayList mOnlineDocFile = null;
		/// <summary>
		/// 在线文档上传的附件
		/// </summary>
		public ArrayList OnlineDocFile
		{
			get{return mOnlineDocFile;}
			set{mOnlineDocFile = value;}
		}
		/// <summary>
		/// Holds stored file names parsed out of the content by DataBind.
		/// BuildStoredProcedureParameterValues does not refill it.
		/// </summary>
		private ArrayList mOnlineDocFileName = null;
		/// <summary>
		/// 在线文档的附件名
		/// </summary>
		public ArrayList OnlineDocFileName
		{
			get{return mOnlineDocFileName;}
			set{mOnlineDocFileName = value;}
		}
		private ArrayList mOnlineDocUrl = null;
		/// <summary>
		/// 在线文档外部链接
		/// </summary>
		public ArrayList OnlineDocUrl
		{
			get{return mOnlineDocUrl;}
			set{mOnlineDocUrl = value;}
		}
		private ArrayList mOnlineDocWidth = null;
		/// <summary>
		/// 在线文档容器宽度
		/// </summary>
		public ArrayList OnlineDocWidth
		{
			get{return mOnlineDocWidth;}
			set{mOnlineDocWidth = value;}
		}
		private ArrayList mOnlineDocHeight = null;
		/// <summary>
		/// 在线文档容器高度
		/// </summary>
		public ArrayList OnlineDocHeight
		{
			get{return mOnlineDocHeight;}
			set{mOnlineDocHeight = value;}
		}
		private ArrayList mOnlineDocPadding = null;
		/// <summary>
		/// 在线文档容器留白
		/// </summary>
		public ArrayList OnlineDocPadding
		{
			get{return mOnlineDocPadding;}
			set{mOnlineDocPadding = value;}
		}
		private ArrayList mOnlineDocBorderWidth = null;
		/// <summary>
		/// 在线文档容器边界宽度
		/// </summary>
		public ArrayList OnlineDocBorderWidth
		{
			get{return mOnlineDocBorderWidth;}
			set{mOnlineDocBorderWidth = value;}
		}
		private ArrayList mOnlineDocBorderColor = null;
		/// <summary>
		/// 在线文档容器边界颜色
		/// </summary>
		public ArrayList OnlineDocBorderColor
		{
			get{return mOnlineDocBorderColor;}
			set{mOnlineDocBorderColor = value;}
		}
		private ArrayList mAbstract = null;
		/// <summary>
		/// 在线文档的概述
		/// </summary>
		public ArrayList Abstract
		{
			get{return mAbstract;}
			set{mAbstract = value;}
		}
		private ArrayList mTag = null;
		/// <summary>
		/// 在线文档的分类标签
		/// </summary>
		public ArrayList Tag
		{
			get{return mTag;}
			set{mTag = value;}
		}
		/// <summary>
		/// Holds boxed bool values, one per culture. Render unboxes them with a direct cast.
		/// </summary>
		private ArrayList mHidden = null;
		/// <summary>
		/// 该在线文档是否被隐藏
		/// </summary>
		public ArrayList Hidden
		{
			get{return mHidden;}
			set{mHidden = value;}
		}
		/// <summary>
		/// Holds the culture values that the parallel lists are keyed by. Render matches them
		/// against CommonHelper.Cultures values after trimming and lower-casing both sides.
		/// </summary>
		private ArrayList mCulture = null;
		/// <summary>
		/// 在线文档的语种信息
		/// </summary>
		public ArrayList Culture
		{
			get{return mCulture;}
			set{mCulture = value;}
		}
		/// <summary>
		/// When true, Render appends Translation.TranslationCheckRender output after the culture
		/// tabs.
		/// </summary>
		private bool mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
		/// <summary>
		/// 当在中文简体、中文繁体语种间维护在线文档条目时，是否渲染简繁互译选项
		/// </summary>
		public bool RenderSimplifiedChineseTraditionalChineseTranslateCheckbox
		{
			get{return mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox;}
			set{mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = value;}
		}
		/// <summary>
		/// An empty or blank value makes Render fall back to CommonHelper.RedirectBack(). The
		/// chosen target goes out in a hidden field and comes back on post.
		/// </summary>
		private string mRedirectBack = "";
		/// <summary>
		/// 执行存储过程后跳转的页面
		/// </summary>
		public string RedirectBack
		{
			get{return mRedirectBack;}
			set{mRedirectBack = value;}
		}
		/// <summary>
		/// 获取菜单
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu = null;
		/// <summary>
		/// 表单动作条主题
		/// </summary>
		public string ActionIndicatorTitle = "";
		#endregion

		#region 构造函数
		public OnlineDocUI()
		{
		}
		public OnlineDocUI(String pUserName)
		{
			UserName = pUserName;
		}
		/// <summary>
		/// Chains to the user-name constructor, so UserName is set before the URL, page and image
		/// path are assigned.
		/// </summary>
		public OnlineDocUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath):this(pUserName)
		{
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}
		/// <summary>
		/// Adds the item key on top of the four-argument constructor. DataBind needs this key to
		/// load anything.
		/// </summary>
		public OnlineDocUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, int pKnowledgeItem):this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath)
		{
			mKnowledgeItem = pKnowledgeItem;
		}
		#endregion

		#region 方法

		#region Render() —— 生成编辑在线文档的用户界面
		/// <summary>
		/// Builds the whole editor as one HTML string in this order: the action header, the hidden
		/// block of shared properties, the culture tab strip, the description footer, the optional
		/// translation check and the hidden redirect field. It reads the fields but does not change
		/// them. When DataBind or a post has filled the parallel lists, every list must be at least
		/// as long as mCulture.
		/// </summary>
		public string Render()
		{
			string szRet = "";
			StringBuilder szRetBuilder = new StringBuilder("");
			try
			{
				//----------------------------------------------------------------------------
                // 表单动作条主题 #anchor
                //----------------------------------------------------------------------------
                szRetBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");
                // The more/less button is keyed Knp, the same key as the divContainerKnp block
                // below, which starts with display:none. The shared properties therefore stay
                // folded until the user opens them.
                string szHeader = string.Format("<span class='{0}' style='margin-right:5px;'>{1}</span><span>{2}</span> \n", GridTypeEnum.GridHighlight.ToString(), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeader", "内容属性"), CommonHelper.MoreLessButton(mClientImagesLogicalPath, "Knp", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderMore", "打开内容属性"), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeHeaderLess", "关闭内容属性"), GridTypeEnum.GridHighlight, false));
                // mTitle is non-null after DataBind or a post, so the modify wording is shown. A
                // freshly built object with null lists gets the create wording instead.
                if (mTitle != null)
                {
                    szRetBuilder.AppendFormat("<table {0}><tr><td class='{1}' style='border-width:1px 0px 1px 1px;'><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}<b>{5}</b></td><td class='{6}' style='border-width:1px 1px 1px 0px;text-align:right;'>{7}</td></tr></table> \n\n",
                        CommonHelper.GetTableCellString(0, 0, 8),
                        GridTypeEnum.GridHighlight.ToString(),
                        mClientImagesLogicalPath,
                        CommonHelper.SystemElementActionIndicatorIconNaming(),
                        CommonHelper.GetResourceString("OnlineDocUI_CS_Render_KnowledgeActionIndicatorModify", "您现在编辑的是当前页上的在线文档内容条目： "),
                        ActionIndicatorTitle,
                        GridTypeEnum.GridHighlight.ToString(),
                        szHeader);
                }
                else
                {
                    szRetBuilder.AppendFormat("<table {0}><tr><td class='{1}' style='border-width:1px 0px 1px 1px;'><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} <b>{5}</b></td><td class='{6}' style='border-width:1px 1px 1px 0px;text-align:right;'>{7}</td></tr></table> \n\n",
                        CommonHelper.GetTableCellString(0, 0, 8),
                        GridTypeEnum.GridHighlight.ToString(),
                        mClientImagesLogicalPath,
                        CommonHelper.SystemElementActionIndicatorIconNaming(),
                        CommonHelper.GetResourceString("OnlineDocUI_CS_Render_KnowledgeActionIndicatorAdd", "您正在当前页上创建的是一个新的在线文档内容：位于"),
                        ActionIndicatorTitle,
                        GridTypeEnum.GridHighlight.ToString(),
                        szHeader);
                }
				//----------------------------------------------------------------------------
				// 内容公共属性 #knp
				//----------------------------------------------------------------------------
                szRetBuilder.Append("<div id='divContainerKnp' style='display:none;'> \n");
				// Each property row is produced by its own PortalInput, which is wrapped in the tr
				// tags appended around it.
				szRetBuilder.AppendFormat("<table id='KnowledgeKnowledge' {0}>\n", CommonHelper.GetTableCellString(0, 0, 8));
                szRetBuilder.Append("<tr>\n");
				{
					PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeSerial", "序列号"), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					// Named KnowledgeSerial and read back as textKnowledgeSerial through
					// ReplaceNullInt.
					portalInput.AddTextBox(new PortalTextBox("KnowledgeSerial", GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", true, new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mSerial.ToString()));
					szRetBuilder.Append(portalInput.Render());
				}
                szRetBuilder.Append("</tr>\n");
                szRetBuilder.Append("<tr>\n");
				{
					PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeUpdateTime", "发布时间"), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					// Produces the date and time selects that BuildStoredProcedureParameterValues
					// reads as selectKnowledgeUpdateTime followed by Year, Month, Day, Hour,
					// Minute and Second.
					portalInput.AddSelectDate(new PortalSelectDate(DatePartEnum.YearMonthDayHourMinuteSecond, "KnowledgeUpdateTime", "16.6%", new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mUpdateTime));
					szRetBuilder.Append(portalInput.Render());
				}
                szRetBuilder.Append("</tr>\n");
                szRetBuilder.Append("<tr>\n");
				{
					PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeEditor", "编辑权限"), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					portalInput.AddTextBox(new PortalTextBox("KnowledgeEditor", GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", false, new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mEditor));
					szRetBuilder.Append(portalInput.Render());
				}
                szRetBuilder.Append("</tr>\n");
                szRetBuilder.Append("<tr>\n");
				{
					PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDedicatedTo", "访问权限"), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					// Editor, DedicatedTo and CommentsPermission are free text. They go out as
					// stored and come back trimmed, with no parsing on either side.
					portalInput.AddTextArea(new PortalTextArea("KnowledgeDedicatedTo", GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", 4, 40, new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mDedicatedTo));
					szRetBuilder.Append(portalInput.Render());
				}
                szRetBuilder.Append("</tr>\n");
                szRetBuilder.Append("<tr>\n");
				{
					PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCommentsPermission", "评论权限"), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					portalInput.AddTextArea(new PortalTextArea("KnowledgeCommentsPermission", GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", 4, 40, new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommentsPermission));
					szRetBuilder.Append(portalInput.Render());
				}
                szRetBuilder.Append("</tr>\n");
                szRetBuilder.Append("</table>\n\n");
                //气泡
                PortalRoundCornerGrid knpPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeDescription", "内容描述"));
                // Closes the shared-properties block with its footer caption, inside the folded
                // div.
                szRetBuilder.Append(knpPortalRoundCornerGrid.Render());
                szRetBuilder.Append("</div> \n");
                szRetBuilder.Append("<br/>\n");
				//----------------------------------------------------------------------------
				// 内容分语种属性 #kcp
				//----------------------------------------------------------------------------
				ArrayList pCultures = CommonHelper.Cultures;
				// These four lists must stay equal in length and order, because PortalTab pairs
				// the name, title, description and content at the same index. Each culture adds
				// exactly one entry to each list.
				ArrayList pTabName = new ArrayList();
				ArrayList pTabTitle = new ArrayList();
				ArrayList pTabDescription = new ArrayList();
				ArrayList pTabContent = new ArrayList();

				// With no configured cultures, the four lists stay empty and the tab strip renders
				// without content tabs.
				if(pCultures != null)
				{
					foreach(System.Collections.DictionaryEntry entry in pCultures)
					{
						// Tab name is Knowledge plus the culture value with dashes turned into
						// underscores and lower-cased, so zh-CN becomes Knowledgezh_cn. The toggle
						// scripts and the default tab below rebuild names the same way.
						pTabName.Add(String.Format("Knowledge{0}", ((String)entry.Value).Replace("-", "_").ToLower()));
						pTabTitle.Add((String)entry.Key);
						pTabDescription.Add(String.Format("{0} {1}", (String)entry.Key, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTips", "语种下的内容")));

						string szTitle = "";
						string szDescription = "";
						string szOnlineDocFileName = "";
						string szOnlineDocUrl = "";
						// These defaults apply when no stored row matches the culture. Width and
						// height take the first run of digits in the AutoScaleWidth option, so an
						// option of 760px gives 760 for both. Padding defaults to 3, border width
						// to 1 and border color to #000000.
						string szOnlineDocWidth = Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), @"[\d]+").Value;
						string szOnlineDocHeight = Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), @"[\d]+").Value;
						string szOnlineDocPadding = "3";
						string szOnlineDocBorderWidth = "1";
						string szOnlineDocBorderColor = "#000000";
						string szAbstract = "";
						string szCategory = "";
						bool bHidden = false;
						string szChecked = "";
						// Linear search for the stored entry of this culture; the first match wins
						// and ends the search. Comparison is trimmed and case-insensitive, so
						// en-us matches en-US.
						if(mCulture != null)
							for(int i=0; i<=mCulture.Count-1; i++)
								if(((String)mCulture[i]).Trim().ToLower() == ((String)entry.Value).Trim().ToLower())
								{
									// All these lists are read at the same index i, so each must
									// hold an entry there. DataBind fills every one of them in
									// step.
									szTitle = (String)mTitle[i];
									szDescription = (String)mDescription[i];
									szOnlineDocFileName = (String)mOnlineDocFileName[i];
									szOnlineDocUrl = (String)mOnlineDocUrl[i];
									szOnlineDocWidth = (String)mOnlineDocWidth[i];
									szOnlineDocHeight = (String)mOnlineDocHeight[i];
									szOnlineDocPadding = (String)mOnlineDocPadding[i];
									szOnlineDocBorderWidth = (String)mOnlineDocBorderWidth[i];
									szOnlineDocBorderColor = (String)mOnlineDocBorderColor[i];
									szAbstract = (String)mAbstract[i];
									szCategory = (String)mTag[i];
									bHidden = (bool)mHidden[i];
									// The string on is what the check box receives as its checked
									// state, and it is the same value the post handler tests for.
									if(bHidden) szChecked = "on";
									break;
								}

						// One table per culture, stored as a string in pTabContent. The table id
						// repeats for every culture.
						StringBuilder szContent = new StringBuilder();
						szContent.AppendFormat("<table id='KnowledgeKnowledgeContent' {0}>\n", CommonHelper.GetTableCellString(0,0,8));
						szContent.Append("<tr>\n");

						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题")),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "TBLR")));
							// The title input caps input at 200 characters through
							// PortalMaxLengthValidator.
							portalInput.AddTextBox(new PortalTextBox(String.Format("KnowledgeTitle{0}", entry.Value), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", "", String.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTitle", "标题")), new PortalMaxLengthValidator(200), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), szTitle));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");
						szContent.Append("<tr>\n");

						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述")),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
							// The description uses the TinyMce text area type. The stored HTML
							// passes through CommonHelper.TinyCodeEscape before it is placed
							// inside the text area.
							portalInput.AddTextArea(new PortalTextArea(String.Format("KnowledgeDescription{0}", entry.Value), TextBoxEnum.TinyMce.ToString(), "100%", 10, 100, "", String.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureDescription", "描述")), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), CommonHelper.TinyCodeEscape(szDescription)));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");

						szContent.Append("<tr>\n");
						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_OnlineDoc", "在线文档文件")),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR", false)));
							// The document area is a nested two-tab control built by
							// RenderOnlineDocUI for this culture, given the stored file name, URL
							// and container settings or the defaults above.
							portalInput.AddLiteral(new PortalLiteral(RenderOnlineDocUI(entry.Value.ToString(), szOnlineDocFileName, szOnlineDocUrl, szOnlineDocWidth, szOnlineDocHeight, szOnlineDocPadding, szOnlineDocBorderWidth, szOnlineDocBorderColor), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellClose, "BLR")));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");

                        szContent.Append("<tr>\n");
						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要")),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
							portalInput.AddTextArea(new PortalTextArea(String.Format("KnowledgeAbstract{0}", entry.Value), TextBoxEnum.TinyMce.ToString(), "100%", 20, 100, "", String.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureAbstract", "摘要")), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), CommonHelper.TinyCodeEscape(szAbstract)));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");

						szContent.Append("<tr>\n");
						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddLiteral(new PortalLiteral(String.Format("<div style='font-weight:bold;margin-bottom:9px;'>{0}</div>", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签")),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
							// Tags are limited to 50 characters, against 200 for the title.
							portalInput.AddTextBox(new PortalTextBox(String.Format("KnowledgeTag{0}", entry.Value), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", "", String.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureTag", "标签")), new PortalMaxLengthValidator(50), new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellClose, "BLR"), szCategory));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");
                        szContent.Append("<tr>\n");
						{
							PortalComponent.UI.PortalInput.PortalInput portalInput = new PortalComponent.UI.PortalInput.PortalInput();
							portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureHidden", "隐藏当前语种下的内容"),new PortalTableElement(GridTypeEnum.GridNormal.ToString(), 2, TalnodorCellOpenCloseEnum.CellOpen, "BLR")));
							// Named KnowledgeHidden plus the culture value. The post side reads it
							// as checkKnowledgeHidden plus the same value.
							portalInput.AddCheckBox(new PortalCheckBox(String.Format("KnowledgeHidden{0}", entry.Value), "", "style='position:relative;top:2px;'", new PortalTableElement(GridTypeEnum.GridNormal.ToString(), TalnodorCellOpenCloseEnum.CellClose), szChecked));
							szContent.Append(portalInput.Render());
						}
						szContent.Append("</tr>\n");
						szContent.Append("</table>\n\n");

						pTabContent.Add(szContent.ToString());
					}
				}


				// Option HtmlEditSolution equal to 2 selects TinyMceToggle calls; any other value,
				// including an empty option, selects UEditorToggle calls. The two branches differ
				// only in the script function name.
				if(CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
				{
					StringBuilder TinyMceToggle = new StringBuilder("");
					if(pCultures != null)
					{
						foreach(System.Collections.DictionaryEntry entry in pCultures)
						{
							string szCultureName = (string)entry.Value;
							// For culture zh-CN this emits TinyMceToggle with
							// divTabContentKnowledgezh_cn and textKnowledgeDescriptionzh-CN. The
							// div uses the lowered, underscored tab name, while the text area id
							// keeps the raw culture value.
							TinyMceToggle.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ",
								szCultureName.Replace("-", "_").ToLower(),
								szCultureName);
							TinyMceToggle.AppendFormat(" TinyMceToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ",
								szCultureName.Replace("-", "_").ToLower(),
								szCultureName);
						}
					}
					// The initially selected tab is built from the current thread culture in the
					// same shape as pTabName entries, so en-US gives Knowledgeen_us. It only
					// matches a tab when that culture is among the configured ones.
					PortalTab portalTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "KnowledgeMultiCulture", pTabName, pTabTitle, pTabDescription, pTabContent, String.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()), TinyMceToggle.ToString());
					szRetBuilder.Append(portalTab.Render());
				}
				else
				{
					StringBuilder uEditorToggle = new StringBuilder("");
					if(pCultures != null)
					{
						foreach(System.Collections.DictionaryEntry entry in pCultures)
						{
							string szCultureName = (string)entry.Value;
							uEditorToggle.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeDescription{1}\"); ",
								szCultureName.Replace("-", "_").ToLower(),
								szCultureName);
							uEditorToggle.AppendFormat(" UEditorToggle(\"divTabContentKnowledge{0}\",\"textKnowledgeAbstract{1}\"); ",
								szCultureName.Replace("-", "_").ToLower(),
								szCultureName);
						}
					}

					PortalTab portalTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "KnowledgeMultiCulture", pTabName, pTabTitle, pTabDescription, pTabContent, String.Format("Knowledge{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()), uEditorToggle.ToString());
					szRetBuilder.Append(portalTab.Render());
				}

                PortalRoundCornerGrid knpOnlineDocPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("OnlineDocUI_CS_Render_OnlineDocContentDescription", "在线文档内容描述"));
                szRetBuilder.Append(knpOnlineDocPortalRoundCornerGrid.Render());
                szRetBuilder.Append("<br/>\n");

                // Skipped when the flag is false, so no translation choice reaches the posted
                // form.
                if (mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox)
                    szRetBuilder.Append(Translation.TranslationCheckRender());

				// szRet briefly holds the redirect target here and is overwritten with the
				// finished markup two lines later.
				if(mRedirectBack.Trim().Length == 0)
					szRet = CommonHelper.RedirectBack();
				else
					szRet = mRedirectBack;
				// The target is HTML-escaped for the attribute.
				// BuildStoredProcedureParameterValues reads it back from
				// hiddenKnowledgeRedirectBack.
				szRetBuilder.AppendFormat("<input type='hidden' name='hiddenKnowledgeRedirectBack' id='hiddenKnowledgeRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(szRet));
				szRet = szRetBuilder.ToString();
			}
			catch(Exception ex)
			{
				// Any failure reaches the caller as an exception, so no partial markup is ever
				// returned.
				szRet = "";
				throw ex;
			}
			return szRet;
		}

		/// <summary>
		/// Builds a per-culture tab pair: an Upload tab with a file input and, when a file is
		/// already stored, a link to it, plus a Property tab with the URL and container settings.
		/// It returns the rendered PortalTab markup that Render embeds as a literal.
		/// </summary>
		private string RenderOnlineDocUI(string pCulture, string pFileName, string pUrl, string pWidth, string pHeight, string pPadding, string pBorderWidth, string pBorderColor)
		{
			StringBuilder szRetBuilder = new StringBuilder("");
			PortalComponent.UI.PortalInput.PortalInput olPortalInput = new PortalComponent.UI.PortalInput.PortalInput();
			// szCulture, with underscores, is used only in tab names and the tab control id. Input
			// names and table ids keep the raw pCulture value.
			string szCulture = pCulture.Replace("-","_");

			ArrayList tabName = new ArrayList();
			ArrayList tabTitle = new ArrayList();
			ArrayList tabDescription = new ArrayList();
			ArrayList tabContent = new ArrayList();

			{
				StringBuilder content = new StringBuilder("");
				content.AppendFormat("<table id='OnlineDocFileUpload{0}' {1}> \n", pCulture, CommonHelper.GetTableCellString(0, 0, 14));
				content.Append("<tr> \n");
				content.AppendFormat("<td class='{0}' {1}> \n", GridTypeEnum.GridNormal.ToString(), CommonHelper.TableCellBorderWidthStyle("TBLR"));
				// Each culture gets one file input, fileOnlineDocFile plus the culture. The post
				// handler pairs files with cultures by position in Request.Files, not by this
				// name, so the order of cultures on the page matters.
				content.AppendFormat("<input class='{0}' type='file' name='fileOnlineDocFile{1}' id='fileOnlineDocFile{1}' title='{2}' style='width:100%;' /> \n", GridTypeEnum.GridNormal.ToString() + FileEnum.File.ToString(), pCulture, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileUploadTips", "文件上传")));
				content.AppendFormat("</td> \n");
				content.Append("</tr> \n");
				// The link row appears only when a non-blank stored file name exists.
				if(pFileName.Trim().Length > 0)
				{
                    content.Append("<tr> \n");
                    content.AppendFormat("<td class='{0}' {1}> \n", GridTypeEnum.GridNormal.ToString(), CommonHelper.TableCellBorderWidthStyle("BLR"));
					// The href is the escaped full stored path, while the link text is only the
					// final segment, HTML-encoded. A stored /docs/a.pdf therefore shows as a.pdf.
					content.AppendFormat("<span class='{0}'><a class='{1}' href='{2}'>{3}</a></span>", CodeEnum.Code.ToString(), GridTypeEnum.GridNormal.ToString(), CommonHelper.HtmlEscape(pFileName), HttpUtility.HtmlEncode(Path.GetFileName(pFileName)));
                    content.AppendFormat("</td> \n");
                    content.Append("</tr> \n");
				}
                content.Append("</table> \n");

				tabName.Add(String.Format("Upload{0}", szCulture));
				tabTitle.Add(CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocFileUpload","上传"));
				tabDescription.Add(CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocFileUploadDescription","上传在线文档文件"));
				tabContent.Add(content.ToString());
			}

			{
				//文档属性
				StringBuilder propertyContent = new StringBuilder("");
				propertyContent.AppendFormat("<table id='OnlineDocProperty{0}' {1}>\n", pCulture, CommonHelper.GetTableCellString(0, 0, 14));
				propertyContent.Append("<tr> \n");
				propertyContent.AppendFormat("<td class='{0}' {1}> \n", GridTypeEnum.GridNormal.ToString(), CommonHelper.TableCellBorderWidthStyle("TBLR"));
				{
					// A single PortalInput collects all six labelled text boxes with literal
					// spacers between them, and is rendered once into the cell.
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocUrlTitle", "文档在线地址")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocUrl{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", false, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocUrlDescription", "除了自行上传，您也可以直接提供在线文档的 URL 地址，提供本地址后，系统将忽略您自行上传的文件")), pUrl));
					olPortalInput.AddMisc("<br/><br/> \n");
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocWidthTitle", "文档容器宽度")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocWidth{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", false, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocWidthDescription", "您的在线文档的渲染宽度")), pWidth));
					olPortalInput.AddMisc("<br/><br/> \n");
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocHeightTitle", "文档容器高度")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocHeight{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", false, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocHeightDescription", "您的在线文档的渲染高度")), pHeight));
					olPortalInput.AddMisc("<br/><br/> \n");
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocPaddingTitle", "文档容器留白")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocPadding{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", true, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocPaddingDescription", "您的在线文档的容器留白")), pPadding));
					olPortalInput.AddMisc("<br/><br/> \n");
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocBorderWidthTitle", "文档容器边界宽度")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocBorderWidth{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", true, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocBorderWidthDescription", "您的在线文档的容器边界宽度")), pBorderWidth));
					olPortalInput.AddMisc("<br/><br/> \n");
					olPortalInput.AddMisc(String.Format("<div style='margin-bottom:9px;'>{0}</div> \n", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocBorderColorTitle", "文档容器边界颜色")));
					olPortalInput.AddTextBox(new PortalTextBox(String.Format("OnlineDocBorderColor{0}", pCulture), GridTypeEnum.GridNormal.ToString() + TextBoxEnum.TextBox.ToString(), "100%", false, "", String.Format("title='{0}'", CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocBorderColorDescription", "您的在线文档的容器边界颜色")), pBorderColor));
					propertyContent.Append(olPortalInput.Render());
				}
				propertyContent.Append("</td> \n");
				propertyContent.Append("</tr> \n");
				propertyContent.Append("</table> \n");

				tabName.Add(String.Format("Property{0}", szCulture));
				tabTitle.Add(CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocFileProperty","属性"));
				tabDescription.Add(CommonHelper.GetResourceString("OnlineDocUI_CS_Render_DocFilePropertyDescription","设置在线文档属性"));
				tabContent.Add(propertyContent.ToString());
			}


			// The tab control id is OnlineDoc plus the underscored culture, so each culture's
			// nested tabs stay distinct. The Upload tab is selected first.
			PortalTab portalTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, String.Format("OnlineDoc{0}", szCulture), tabName, tabTitle, tabDescription, tabContent, String.Format("Upload{0}", szCulture));
			szRetBuilder.Append(portalTab.Render());

			return szRetBuilder.ToString();
		}
		#endregion

		#region ResolveActionIndicatorTitle(pParent) —— 解析表单动作条主题

		/// <summary>
		/// Looks up the rows for pParent through PageDirectoryContentSelect and copies the
		/// ActionIndicatorTitle of the row whose Culture equals the current thread culture,
		/// ignoring case. With no matching row the title keeps its previous value.
		/// </summary>
		public void ResolveActionIndicatorTitle(int pParent)
		{
			// Every exception is swallowed, so a failed lookup leaves ActionIndicatorTitle as it
			// was and Render still runs.
			try
			{
				PortalHashTable pPortalHashTable = new PortalHashTable("KnowledgeItem", pParent);
				ExecuteStoredProcedure pExecuteStoredProcedured = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSelect", pPortalHashTable);
				DataTable pDataTable = (DataTable)pExecuteStoredProcedured.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if(pDataTable.Rows.Count >= 1)
				{
					foreach(DataRow pDataRow in pDataTable.Rows)
					{
						if(CommonHelper.ReplaceNullString(pDataRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
						{
							ActionIndicatorTitle = CommonHelper.ReplaceNullString(pDataRow["ActionIndicatorTitle"].ToString());
							break;
						}
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		#region BuildStoredProcedureParameterValues() —— 组装要被作为参数传递给存储过程的 PortalHashTable

		/// <summary>
		/// 组装要被作为参数传递给存储过程的 PortalHashTable
		/// </summary>
		/// <returns>输出供存储过程使用的参数对象 Hashtable</returns>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			// Requires a live HttpContext, because all values come from the current request's Form
			// and Files. Calling it outside a request fails at this line.
			HttpRequest pRequest = HttpContext.Current.Request;
			PortalHashTable pPortalHashTable = new PortalHashTable();
			HttpFileCollection pHttpFileCollection = pRequest.Files;

			// The field values are copied first, but every one of them is overwritten from the
			// request below, so the post decides the result.
			int pSerial = this.mSerial;
			DateTime pUpdateTime = this.mUpdateTime;
			string pEditor = this.mEditor;
			string pDedicatedTo = this.mDedicatedTo;
			string pCommentsPermission = this.mCommentsPermission;
			ArrayList pTitle = this.mTitle;
			ArrayList pDescription = this.mDescription;
			ArrayList pOnlineDocFile = this.mOnlineDocFile;
			ArrayList pOnlineDocUrl = this.mOnlineDocUrl;
			ArrayList pOnlineDocWidth = this.mOnlineDocWidth;
			ArrayList pOnlineDocHeight = this.mOnlineDocHeight;
			ArrayList pOnlineDocPadding = this.mOnlineDocPadding;
			ArrayList pOnlineDocBorderWidth = this.mOnlineDocBorderWidth;
			ArrayList pOnlineDocBorderColor = this.mOnlineDocBorderColor;
			ArrayList pAbstract = this.mAbstract;
			ArrayList pTag = this.mTag;
			ArrayList pHidden = this.mHidden;
			ArrayList pCulture = this.mCulture;
			String pRedirectBack = this.mRedirectBack;
			
			// A missing or non-numeric serial goes through ReplaceNullInt rather than throwing
			// here.
			pSerial = CommonHelper.ReplaceNullInt(pRequest.Form["textKnowledgeSerial"]);
			// The date is built from six separate selects. A day past the end of the chosen month,
			// such as day 31 in a 30-day month, is taken as the month's last day.
			pUpdateTime = new DateTime(CommonHelper.ReplaceNullYear(pRequest.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(pRequest.Form["selectKnowledgeUpdateTimeMonth"]), Math.Min(CommonHelper.ReplaceNullDay(pRequest.Form["selectKnowledgeUpdateTimeDay"]), DateTime.DaysInMonth(CommonHelper.ReplaceNullYear(pRequest.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(pRequest.Form["selectKnowledgeUpdateTimeMonth"]))), CommonHelper.ReplaceNullHour(pRequest.Form["selectKnowledgeUpdateTimeHour"]), CommonHelper.ReplaceNullMinute(pRequest.Form["selectKnowledgeUpdateTimeMinute"]), CommonHelper.ReplaceNullSecond(pRequest.Form["selectKnowledgeUpdateTimeSecond"]));
			// Shared text values are trimmed before they are stored and sent to the procedure.
			pEditor = CommonHelper.ReplaceNullString(pRequest.Form["textKnowledgeEditor"]).Trim();
			pDedicatedTo = CommonHelper.ReplaceNullString(pRequest.Form["textKnowledgeDedicatedTo"]).Trim();
			pCommentsPermission = CommonHelper.ReplaceNullString(pRequest.Form["textKnowledgeCommentsPermission"]).Trim();
			pTitle = new ArrayList();
			pDescription = new ArrayList();
			pOnlineDocFile = new ArrayList();
			pOnlineDocUrl = new ArrayList();
			pOnlineDocWidth = new ArrayList();
			pOnlineDocHeight = new ArrayList();
			pOnlineDocPadding = new ArrayList();
			pOnlineDocBorderWidth = new ArrayList();
			pOnlineDocBorderColor = new ArrayList();
			pAbstract = new ArrayList();
			pTag = new ArrayList();
			pHidden = new ArrayList();
			pCulture = new ArrayList();

			// Starts at -1 so the first increment yields 0. i then indexes Request.Files in step
			// with the culture order.
			int i = -1;
			// Unlike Render, there is no null check on CommonHelper.Cultures here, so a configured
			// culture list is required.
			foreach(System.Collections.DictionaryEntry entry in CommonHelper.Cultures)
			{
				i++;
				string szCulture = (String)entry.Value;

				//处理在线文档当前语种的属性
				pTitle.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textKnowledgeTitle{0}", (String)entry.Value)]).Trim());
				// Description and Abstract pass through CommonHelper.TinyMceClean after trimming.
				// Title and Tag are only trimmed.
				pDescription.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textKnowledgeDescription{0}", (String)entry.Value)]).Trim()));
				pTag.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textKnowledgeTag{0}", (String)entry.Value)]).Trim());
				// Only the value on, ignoring case and surrounding space, counts as hidden. An
				// unchecked box posts nothing and gives false.
				if(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("checkKnowledgeHidden{0}", (String)entry.Value)]).Trim().ToLower() == "on".Trim().ToLower()) pHidden.Add(true); else pHidden.Add(false);
				pAbstract.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textKnowledgeAbstract{0}", (String)entry.Value)]).Trim()));

				// Online document settings are kept as raw trimmed strings, and nothing here
				// checks that width, height or padding are numbers.
				pOnlineDocUrl.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocUrl{0}", (String)entry.Value)]).Trim());
				pOnlineDocWidth.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocWidth{0}", (String)entry.Value)]).Trim());
				pOnlineDocHeight.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocHeight{0}", (String)entry.Value)]).Trim());
				pOnlineDocPadding.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocPadding{0}", (String)entry.Value)]).Trim());
				pOnlineDocBorderWidth.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocBorderWidth{0}", (String)entry.Value)]).Trim());
				pOnlineDocBorderColor.Add(CommonHelper.ReplaceNullString(pRequest.Form[String.Format("textOnlineDocBorderColor{0}", (String)entry.Value)]).Trim());
				HttpPostedFile pOnlineDocUpload = null;
				// A file is taken only when Request.Files holds at least as many entries as there
				// are cultures, and the entry at this position is non-empty with a name. With
				// three cultures and two posted files, every culture gets null.
				if(pHttpFileCollection != null)
					if(pHttpFileCollection.Count >= CommonHelper.Cultures.Count)
						if(pHttpFileCollection[i].ContentLength > 0 && pHttpFileCollection[i].FileName != "")
							pOnlineDocUpload = pHttpFileCollection[i];
						else
							pOnlineDocUpload = null;
					else
						pOnlineDocUpload = null;
				else
					pOnlineDocUpload = null;
				// Null is still added when there is no file, so this list stays aligned with
				// pCulture.
				pOnlineDocFile.Add(pOnlineDocUpload);

				pCulture.Add(szCulture.Trim());
			}

			//转换简繁字符
			pTitle = Translation.SimplifiedChineseTraditionalChineseConvert(pTitle);
			// The simplified/traditional conversion runs on the four text lists only. URLs, sizes,
			// colors and tags of the file are left untouched.
			pDescription = Translation.SimplifiedChineseTraditionalChineseConvert(pDescription);
			pTag = Translation.SimplifiedChineseTraditionalChineseConvert(pTag);
			pAbstract = Translation.SimplifiedChineseTraditionalChineseConvert(pAbstract);

			//处理执行完存储过程后要跳转到的页面
			pRedirectBack = CommonHelper.ReplaceNullString(pRequest.Form["hiddenKnowledgeRedirectBack"]).Trim();

			
			//设置属性值
			this.mSerial = pSerial;
			// The posted values are written back to the fields, so a later Render shows what was
			// posted and callers can read the per-culture lists through the properties.
			this.mUpdateTime = pUpdateTime;
			this.mEditor = pEditor;
			this.mDedicatedTo = pDedicatedTo;
			this.mCommentsPermission = pCommentsPermission;
			this.mTitle = pTitle;
			this.mDescription = pDescription;
			this.mOnlineDocFile = pOnlineDocFile;
			this.mOnlineDocUrl = pOnlineDocUrl;
			this.mOnlineDocWidth = pOnlineDocWidth;
			this.mOnlineDocHeight = pOnlineDocHeight;
			this.mOnlineDocPadding = pOnlineDocPadding;
			this.mOnlineDocBorderWidth = pOnlineDocBorderWidth;
			this.mOnlineDocBorderColor = pOnlineDocBorderColor;
			this.mAbstract = pAbstract;
			this.mTag = pTag;
			this.mHidden = pHidden;
			this.mCulture = pCulture;
			this.mRedirectBack = pRedirectBack;

			//为生成的 Hashtable 赋值
			pPortalHashTable.Add("Serial", pSerial);
			// The returned table carries only the five shared values. Per-culture data reaches the
			// caller only through the list properties set above.
			pPortalHashTable.Add("UpdateTime", pUpdateTime);
			pPortalHashTable.Add("Editor", pEditor);
			pPortalHashTable.Add("DedicatedTo", pDedicatedTo);
			pPortalHashTable.Add("CommentsPermission", pCommentsPermission);
			return pPortalHashTable;
		}

		#endregion

		#region DataBind() —— 将数据库数据绑定到用户界面
		/// <summary>
		/// Loads the shared values from the first KnowledgeSelect row, then rebuilds every
		/// per-culture list from KnowledgeContentSelect. Each row yields one entry per list, with
		/// its online document settings parsed out of the Content column.
		/// </summary>
		public void DataBind()
		{
			try
			{
				//获取基本内容
				PortalHashTable pPortalHashTable = new PortalHashTable("KnowledgeItem", this.mKnowledgeItem);
				ExecuteStoredProcedure pExecuteStoredProcedured = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSelect", pPortalHashTable);
				DataTable pDataTable = (DataTable)pExecuteStoredProcedured.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				// Only the first row is used. With no rows the shared fields keep their current
				// values.
				if(pDataTable.Rows.Count >= 1)
				{
					DataRow pDataRow = pDataTable.Rows[0];
					this.mSerial = CommonHelper.ReplaceNullInt(pDataRow["Serial"].ToString());
					// A null or unparsable stored time becomes DateTime.Now.
					this.mUpdateTime = CommonHelper.ReplaceNullDateTime(pDataRow["UpdateTime"].ToString(), DateTime.Now);
					this.mEditor = CommonHelper.ReplaceNullString(pDataRow["Editor"].ToString());
					this.mDedicatedTo = CommonHelper.ReplaceNullString(pDataRow["DedicatedTo"].ToString());
					this.mCommentsPermission = CommonHelper.ReplaceNullString(pDataRow["CommentsPermission"].ToString());
				}

				//获取内容的当前语种内容
				PortalHashTable pPortalHashTable2 = new PortalHashTable("KnowledgeItem", this.mKnowledgeItem);
				ExecuteStoredProcedure pExecuteStoredProcedured2 = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", pPortalHashTable2);
				DataTable pDataTable2 = (DataTable)pExecuteStoredProcedured2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				// Lists are replaced even when no content rows come back, so Render then sees
				// empty lists, uses the modify header and falls back to defaults for every
				// culture.
				this.mTitle = new ArrayList();
				this.mDescription = new ArrayList();				
				this.mOnlineDocFileName = new ArrayList();
				this.mOnlineDocUrl = new ArrayList();
				this.mOnlineDocWidth = new ArrayList();
				this.mOnlineDocHeight = new ArrayList();
				this.mOnlineDocPadding = new ArrayList();
				this.mOnlineDocBorderWidth = new ArrayList();
				this.mOnlineDocBorderColor = new ArrayList();
				this.mAbstract = new ArrayList();
				this.mTag = new ArrayList();
				this.mHidden = new ArrayList();
				this.mCulture = new ArrayList();
				if(pDataTable2.Rows.Count >= 1)
					foreach(DataRow pDataRow2 in pDataTable2.Rows)
					{
						this.mTitle.Add(CommonHelper.ReplaceNullString(pDataRow2["Title"].ToString()));
						this.mAbstract.Add(CommonHelper.ReplaceNullString(pDataRow2["Abstract"].ToString()));
						this.mTag.Add(CommonHelper.ReplaceNullString(pDataRow2["Tag"].ToString()));
						// Hidden is stored as a boxed bool, defaulting to false when the column is
						// null or not a boolean.
						this.mHidden.Add(CommonHelper.ReplaceNullBool(pDataRow2["Hidden"].ToString(), false));
						this.mCulture.Add(CommonHelper.ReplaceNullString(pDataRow2["Culture"].ToString()));

						string szContent = CommonHelper.ReplaceNullString(pDataRow2["Content"].ToString());
						// Takes everything between the first <!--OnlineDoc and the last
						// OnlineDoc--> in the content, ignoring case. With no such marker the
						// match is empty, and every attribute below comes out empty.
						string szFileLink = Regex.Match(szContent, @"(?<=\<!--OnlineDoc)[\s\S]+(?=OnlineDoc--\>)", RegexOptions.IgnoreCase).Value;
				
						string szOnlineDocFileName = "";
						// FileName, Url and Description are stored as base64 UTF-8 and decoded
						// here. For example, FileName='YS5wZGY=' gives a.pdf. When the value is
						// not valid base64, the raw attribute text is kept instead.
						try { szOnlineDocFileName = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(szFileLink, "(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value)); }
						catch{ szOnlineDocFileName = Regex.Match(szFileLink, "(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value;}

						string szOnlineDocUrl = "";
						try { szOnlineDocUrl = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(szFileLink, "(?<=Url=')[^']+(?=')", RegexOptions.IgnoreCase).Value)); }
						catch{ szOnlineDocUrl = Regex.Match(szFileLink, "(?<=Url=')[^']+(?=')", RegexOptions.IgnoreCase).Value;}

						// Width, Height, Padding, BorderWidth and BorderColor are read as plain
						// text between single quotes, taking the first match of each pattern.
						string szOnlineDocWidth = Regex.Match(szFileLink, "(?<=Width=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
						string szOnlineDocHeight = Regex.Match(szFileLink, "(?<=Height=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
						string szOnlineDocPadding = Regex.Match(szFileLink, "(?<=Padding=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
						string szOnlineDocBorderWidth = Regex.Match(szFileLink, "(?<=BorderWidth=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
						string szOnlineDocBorderColor = Regex.Match(szFileLink, "(?<=BorderColor=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
                        string szDescription = "";
                        // mDescription comes from the Description attribute inside the embedded
                        // marker, not from a column of its own.
                        try { szDescription = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(szFileLink, "(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value)); }
                        catch{ szDescription = Regex.Match(szFileLink, "(?<=Description=')[^']+(?=')", RegexOptions.IgnoreCase).Value;}

						this.mOnlineDocFileName.Add(szOnlineDocFileName);
						this.mOnlineDocUrl.Add(szOnlineDocUrl);
						this.mOnlineDocWidth.Add(szOnlineDocWidth);
						this.mOnlineDocHeight.Add(szOnlineDocHeight);
						this.mOnlineDocPadding.Add(szOnlineDocPadding);
						this.mOnlineDocBorderWidth.Add(szOnlineDocBorderWidth);
						this.mOnlineDocBorderColor.Add(szOnlineDocBorderColor);
                        this.mDescription.Add(szDescription);

						// When the row's culture equals the current thread culture, ignoring case,
						// its ActionIndicatorTitle becomes the header title. A later matching row
						// would overwrite an earlier one.
						if(CommonHelper.ReplaceNullString(pDataRow2["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
							this.ActionIndicatorTitle = CommonHelper.ReplaceNullString(pDataRow2["ActionIndicatorTitle"].ToString());
					}
			}
			catch(Exception ex)
			{
				// Errors are passed on to the caller, and fields may already be partly replaced
				// when that happens.
				throw ex;
			}
		}
		#endregion

		#region CurrentSerialBind(int pParent) —— 根据父节点 Parent，设置 Serial 为同一个 Parent 的最大子节点 Serial + 1
		/// <summary>
		/// Asks the KnowledgeCurrentSerial procedure for a serial under pParent in the Knowledge
		/// directory and stores whatever it returns in mSerial, for Render to show in a new item's
		/// form.
		/// </summary>
		public void CurrentSerialBind(int pParent)
		{
			try
			{
				//重新计算Serial
				PortalHashTable pPortalHashTable = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
				// KnowledgeDirectory is the enum name text, not its numeric value.
				pPortalHashTable.Add("Parent", pParent);
				// Serial is sent as null, and the value under the same key in the returned
				// Hashtable is the one used.
				pPortalHashTable.Add("Serial", null);
				ExecuteStoredProcedure pExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", pPortalHashTable);
				Hashtable pHashtable = (Hashtable)pExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				// A null result leaves mSerial unchanged, so it keeps its default of 1 or an
				// earlier value.
				if(pHashtable != null) mSerial = CommonHelper.ReplaceNullInt(pHashtable["Serial"].ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#endregion
	}
}
