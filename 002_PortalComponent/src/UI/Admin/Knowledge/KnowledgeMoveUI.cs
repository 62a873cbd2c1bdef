/*
 * Renders the admin screen for moving or cloning one knowledge entry or menu directory, then reads
 * the posted choice back. Render first builds a breadcrumb for the source by walking the Menu
 * tree. It then wraps a jQuery file tree from RenderTargetKnowledgeTree, a clone check box and a
 * hidden redirect field in portal grid markup. The tree loads its nodes from
 * RetrieveKnowledgeTree.aspx and opens along a path rebuilt from the CurrentTreeNode cookie. After
 * the form posts, BuildStoredProcedureParameterValues parses the chosen target and the clone flag
 * into fields and a parameter table.
 */
using System;
using System.Runtime;
using System.Web;
using System.Web.Caching;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;
namespace PortalComponent.UI.Admin.Knowledge
{
	public class KnowledgeMoveUI : PortalComponentBase
	{
		/// <summary>
		/// Menu tree searched by both render methods. The constructor never sets it, so unless it
		/// is assigned before Render the breadcrumb stays empty and the tree opens at the root.
		/// </summary>
		public Menu.Menu Menu = null;
		private string mClientImagesLogicalPath = "";
		private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
		private int mKnowledgeItem = 0;
		private int mParent = 0;
		/// <summary>
		/// Target level name as posted by the tree radio, kept as a string rather than the enum; it
		/// defaults to the main directory name.
		/// </summary>
		private string mKnowledgeDirectoryTarget = KnowledgeDirectoryEnum.MainDirectory.ToString();
		private int mKnowledgeItemTarget = 0;
		/// <summary>
		/// 1 when the clone box was checked on post, otherwise 0.
		/// </summary>
		private int mClone = 0;
		/// <summary>
		/// Blank means Render falls back to CommonHelper.RedirectBack(); after a post it holds the
		/// trimmed hiddenRedirectBack value.
		/// </summary>
		private string mRedirectBack = "";
		//-var
		public string ClientImagesLogicalPath{get{return mClientImagesLogicalPath;}set{mClientImagesLogicalPath=value;}}
		public KnowledgeDirectoryEnum KnowledgeDirectory{get{return mKnowledgeDirectory;}set{mKnowledgeDirectory=value;}}
		public int KnowledgeItem{get{return mKnowledgeItem;}set{mKnowledgeItem=value;}}
		public int Parent{get{return mParent;}set{mParent=value;}}
		public string KnowledgeDirectoryTarget{get{return mKnowledgeDirectoryTarget;}set{mKnowledgeDirectoryTarget=value;}}
		public int KnowledgeItemTarget{get{return mKnowledgeItemTarget;}set{mKnowledgeItemTarget=value;}}
		public int Clone{get{return mClone;}set{mClone=value;}}
		public string RedirectBack{get{return mRedirectBack;}set{mRedirectBack=value;}}
		public KnowledgeMoveUI()
		{
		}

		/// <summary>
		/// Fills the base-class request context and the source item; target fields keep their
		/// defaults until BuildStoredProcedureParameterValues runs.
		/// </summary>
		public KnowledgeMoveUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,KnowledgeDirectoryEnum pKnowledgeDirectory,int pKnowledgeItem,int pParent)
		{
			this.UserName = pUserName;
			this.BaseUrl = pBaseUrl;
			this.ThisContextPage = pThisContextPage;
			this.mClientImagesLogicalPath = pClientImagesLogicalPath;
			this.mKnowledgeDirectory = pKnowledgeDirectory;
			this.mKnowledgeItem = pKnowledgeItem;
			this.mParent = pParent;
		}
		//-constructed
		public string Render()
		{
			string returnString = "";
			StringBuilder template = new StringBuilder("");
			try
			{
				PortalInput.PortalInput pi = new PortalInput.PortalInput();
				string rbv = "";//redirect back value
				template.Append("<a name='UiBookmark' id='UiBookmark'></a>");
				string direction = "";
				// This single null test has no braces and guards the whole chain below. A
				// MainDirectory source matches none of the branches, so direction stays empty.
				if(Menu!=null)
					if(mKnowledgeDirectory==KnowledgeDirectoryEnum.SubDirectory)
					{
						// A sub directory source is matched on sub menu id and gives a two-part
						// breadcrumb "Main / Sub". The flag stops the outer loop once the inner
						// loop finds a match.
						bool found01=false;
						foreach(MainMenu mainMenu01 in Menu.MainMenus)
						{
							foreach(SubMenu subMenu01 in mainMenu01.SubMenus)
							{
								if(subMenu01.Item==KnowledgeItem)
								{
									direction=string.Format("{0} / {1}",PortalDataPresentation.ReflectionMethods.NoTitle(mainMenu01.Title),PortalDataPresentation.ReflectionMethods.NoTitle(subMenu01.Title));
									found01=true;
									break;
								}
							}
							if(found01)
							{
								break;
							}
						}
					}
					else if(mKnowledgeDirectory==KnowledgeDirectoryEnum.PageDirectory)
					{
						bool found02=false;
						foreach(MainMenu mainMenu02 in Menu.MainMenus)
						{
							foreach(SubMenu subMenu02 in mainMenu02.SubMenus)
							{
								foreach(PageMenu pageMenu01 in subMenu02.PageMenus)
								{
									// A page directory is matched one level deeper, on page menu
									// id, so the breadcrumb has three parts.
									if(pageMenu01.Item==KnowledgeItem)
									{
										direction=string.Format("{0} / {1} / {2}",PortalDataPresentation.ReflectionMethods.NoTitle(mainMenu02.Title),PortalDataPresentation.ReflectionMethods.NoTitle(subMenu02.Title),PortalDataPresentation.ReflectionMethods.NoTitle(pageMenu01.Title));
										found02=true;
										break;
									}
								}
								if(found02)
								{
									break;
								}
							}
							if(found02)
							{
								break;
							}
						}
					}
					else if(mKnowledgeDirectory==KnowledgeDirectoryEnum.Knowledge)
					{
						bool found03=false;
						foreach(MainMenu mainMenu03 in Menu.MainMenus)
						{
							foreach(SubMenu subMenu03 in mainMenu03.SubMenus)
							{
								foreach(PageMenu pageMenu02 in subMenu03.PageMenus)
								{
									// A knowledge entry has no menu node of its own, so it is
									// located through Parent, the page menu that holds it. Its
									// title comes from UIHelper.GetKnowledgeTitle.
									if(pageMenu02.Item==Parent)
									{
										direction=string.Format("{0} / {1} / {2} / {3}",PortalDataPresentation.ReflectionMethods.NoTitle(mainMenu03.Title),PortalDataPresentation.ReflectionMethods.NoTitle(subMenu03.Title),PortalDataPresentation.ReflectionMethods.NoTitle(pageMenu02.Title),PortalDataPresentation.ReflectionMethods.NoTitle(UIHelper.GetKnowledgeTitle(KnowledgeItem)));
										// Overview flags drop levels from the breadcrumb. With
										// both set, only the main menu and the entry remain; with
										// only the page flag set, the page title is left out. A
										// sub menu flag alone changes nothing.
										if(subMenu03.Overview&&pageMenu02.Overview)
											direction=string.Format("{0} / {1}",PortalDataPresentation.ReflectionMethods.NoTitle(mainMenu03.Title),PortalDataPresentation.ReflectionMethods.NoTitle(UIHelper.GetKnowledgeTitle(KnowledgeItem)));
										else if(pageMenu02.Overview)
											direction=string.Format("{0} / {1} / {2}",PortalDataPresentation.ReflectionMethods.NoTitle(mainMenu03.Title),PortalDataPresentation.ReflectionMethods.NoTitle(subMenu03.Title),PortalDataPresentation.ReflectionMethods.NoTitle(UIHelper.GetKnowledgeTitle(KnowledgeItem)));
										found03=true;
										break;
									}
								}
								if(found03)
								{
									break;
								}
							}
							if(found03)
							{
								break;
							}
						}
					}
				// When no branch matched, direction is empty and the banner shows only the two
				// fixed phrases around it.
				template.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4} <b>{5}</b> {6}</td></tr></table><br/> \n\n",
					"width='100%' border='0' cellspacing='0' cellpadding='8'",
					CommonHelper.TableCellBorderWidthStyle("TBRL"),
					mClientImagesLogicalPath,CommonHelper.SystemElementActionIndicatorIconNaming(),
					CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_ActionIndicator1","您正在将 "),direction,CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_ActionIndicator2","移动到以下位置 ")
					);
				PortalRoundCornerGrid gridHeader01 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_Header","移动"));
				template.Append(gridHeader01.Render());
				template.Append("<a name='aSelectRadioItem'></a>\n");
				// The prompt starts hidden with display:none; its border colour comes from the
				// GridNormalHoverFontColor option.
				template.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n",CommonHelper.GetOption("GridNormalHoverFontColor"));
				template.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n",CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_SelectTarget","请选择目标位置"));
				template.Append("</div>\n\n");
				template.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
				template.Append("<tr>\n");
				// Each control is added to pi and rendered at once, in order. The check box opens
				// a cell that the following label literal closes, so both share one cell in the
				// second row.
				pi.AddLiteral(new PortalLiteral(RenderTargetKnowledgeTree(),new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpenAndClose,"RBL")));
				template.Append(pi.Render());
				template.Append("</tr>\n");
				template.Append("<tr>\n");
				pi.AddCheckBox(new PortalCheckBox("Clone","",new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellOpen,"RBL")));
				template.Append(pi.Render());
				pi.AddLiteral(new PortalLiteral(CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_CloneLabel","克隆"),new PortalTableElement("GridNormal","100%",TalnodorCellOpenCloseEnum.CellClose,"RBL")));
				template.Append(pi.Render());
				template.Append("</tr>\n");
				template.Append("</table>\n\n");
				PortalRoundCornerGrid gridFooter01 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_Description","描述"));
				template.Append(gridFooter01.Render());
				// A value set by the caller or by a prior post wins; a blank or whitespace value
				// falls back to CommonHelper.RedirectBack().
				if(mRedirectBack.Trim().Length==0)
					rbv=CommonHelper.RedirectBack();
				else
					rbv=mRedirectBack;
				// Escaped because the value is placed inside a quoted attribute.
				template.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />",CommonHelper.HtmlEscape(rbv));
				returnString=template.ToString();
			}
			catch(Exception ex)
			{
				returnString="";
				// Failures propagate to the caller, so no partial markup is ever returned.
				throw ex;	//-this method only
			}
			return returnString;
		}

		/// <summary>
		/// Builds the tree container and the script that runs jQuery File Tree against the
		/// connector page, opening the path remembered in the CurrentTreeNode cookie.
		/// </summary>
		private string RenderTargetKnowledgeTree()
		{
			string returnString = "";
			try
			{
				StringBuilder template=new StringBuilder("");
				string _activePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
				template.Append("\n\n");
				template.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");
				template.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");//only used when result is using iframe
				string connector = CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Knowledge/RetrieveKnowledgeTree.aspx",BaseUrl),_activePageMenuName);
				// Source level, id and parent go to the connector with scenario Move, e.g.
				// "...&EditTool=false&KnowledgeTreeScenario=Move&SourceKnowledgeDirectory=PageDirectory&SourceKnowledgeItem=7&SourceParent=0".
				connector=String.Format("{0}&EditTool=false&KnowledgeTreeScenario={1}&SourceKnowledgeDirectory={2}&SourceKnowledgeItem={3}&SourceParent={4}",connector,KnowledgeTreeScenarioEnum.Move.ToString(),KnowledgeDirectory.ToString(),KnowledgeItem.ToString(),Parent.ToString());
				string currentTreeNode1="";
				// A missing cookie throws on .Value and is swallowed, leaving the node string
				// empty.
				try
				{
					currentTreeNode1=CommonHelper.Unescape(System.Web.HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
				}
				catch
				{
				}
				KnowledgeDirectoryEnum l_KnowledgeDirectory=KnowledgeDirectoryEnum.MainDirectory;
				int l_KnowledgeItem=0;
				try
				{
					// The first level name found in the cookie picks the level, ignoring case.
					// With no match, Enum.Parse gets an empty string and throws, and MainDirectory
					// is used.
					l_KnowledgeDirectory=(KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum),Regex.Match(currentTreeNode1,@"MainDirectory|SubDirectory|PageDirectory|Knowledge",RegexOptions.IgnoreCase).Value,true);
				}
				catch
				{
					l_KnowledgeDirectory=KnowledgeDirectoryEnum.MainDirectory;
				}
				// Digits right after the first "Level:" give the id, or 0 when there are none. For
				// example, "SubDirectory:12/" yields SubDirectory and 12.
				l_KnowledgeItem=CommonHelper.ReplaceNullInt(Regex.Match(currentTreeNode1,@"(?<=(?:MainDirectory|SubDirectory|PageDirectory|Knowledge)\:)\d+(?=\<\%p\d+\%\>)*",RegexOptions.IgnoreCase).Value,0);
				// Each path entry pairs a level with the id of the node above it. A remembered
				// "SubDirectory:12/" therefore becomes ['MainDirectory:0/','SubDirectory:12/'],
				// and an unmatched lookup leaves just the root entry.
				string TreeNodesOnTheWay = string.Format("['{0}:0/']",KnowledgeDirectoryEnum.MainDirectory.ToString());
				if(l_KnowledgeDirectory==KnowledgeDirectoryEnum.MainDirectory)
					TreeNodesOnTheWay = string.Format("['{0}:0/']",KnowledgeDirectoryEnum.MainDirectory.ToString());
				else if(l_KnowledgeDirectory==KnowledgeDirectoryEnum.SubDirectory)
					TreeNodesOnTheWay = string.Format("['{0}:0/','{1}:{2}/']",KnowledgeDirectoryEnum.MainDirectory.ToString(),KnowledgeDirectoryEnum.SubDirectory.ToString(),l_KnowledgeItem);
				else if(l_KnowledgeDirectory==KnowledgeDirectoryEnum.PageDirectory)
				{
					bool found01=false;
					// A remembered PageDirectory node carries a sub menu id, so the owning main
					// menu is looked up to rebuild the path. With no Menu set, the path stays at
					// the root.
					if(this.Menu!=null)
					foreach(MainMenu mainMenu01 in this.Menu.MainMenus)
					{
						foreach(SubMenu subMenu01 in mainMenu01.SubMenus)
						{
							if(subMenu01.Item==l_KnowledgeItem)
							{
								TreeNodesOnTheWay = string.Format("['{0}:0/','{1}:{2}/','{3}:{4}/']",KnowledgeDirectoryEnum.MainDirectory.ToString(),KnowledgeDirectoryEnum.SubDirectory.ToString(),mainMenu01.Item,KnowledgeDirectoryEnum.PageDirectory.ToString(),subMenu01.Item);
								found01=true;
								break;
							}
						}
						if(found01)
						{
							break;
						}
					}
				}
				else
				{
					// Only Knowledge reaches this branch, since the level comes from those four
					// names or the default. Its id is a page menu id, and the owning sub and main
					// menus are searched for to build a four-entry path ending in "Knowledge:<page
					// id>/".
					bool found02=false;
					if(this.Menu!=null)
					foreach(MainMenu mainMenu02 in this.Menu.MainMenus)
					{
						foreach(SubMenu subMenu02 in mainMenu02.SubMenus)
						{
							foreach(PageMenu pageMenu01 in subMenu02.PageMenus)
							{
								if(pageMenu01.Item==l_KnowledgeItem)
								{
									TreeNodesOnTheWay = string.Format("['{0}:0/','{1}:{2}/','{3}:{4}/','{5}:{6}/']",KnowledgeDirectoryEnum.MainDirectory.ToString(),KnowledgeDirectoryEnum.SubDirectory.ToString(),mainMenu02.Item,KnowledgeDirectoryEnum.PageDirectory.ToString(),subMenu02.Item,KnowledgeDirectoryEnum.Knowledge.ToString(),pageMenu01.Item);
									found02=true;
									break;
								}
							}
							if(found02)
							{
								break;
							}
						}
						if(found02)
						{
							break;
						}
					}
				}
				template.Append("\n\n");
				template.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
				template.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",BaseUrl);
				template.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",BaseUrl);
				template.Append("\n\n");
				template.Append("<script type='text/javascript'> \n");
				template.Append("<!-- <![CDATA[ \n");
				// The path array is written as a global on window before the tree is created on
				// document ready.
				template.AppendFormat("window.TreeNodesOnTheWay={0}; \n",TreeNodesOnTheWay);
				template.Append("$(document).ready( function() { \n");
				template.Append("$('#jQueryFileTree').fileTree({ \n");
				// The tree always starts at the main directory root node.
				template.AppendFormat("root: '{0}:0/', \n",KnowledgeDirectoryEnum.MainDirectory.ToString());
				template.AppendFormat("script: '{0}', \n",connector);
				template.Append("expandSpeed: 10, \n");
				template.Append("collapseSpeed: 10, \n");
				template.Append("multiFolder: false \n");
				// Clicking an entry loads its escaped path into the #iFrameLightbox frame and
				// turns the lightbox on.
				template.Append("}, function(file) { \n");
				template.AppendFormat("var PreviewKnowledgeUrl= escape(file); \n");
				template.Append("$('#iFrameLightbox').attr('src',PreviewKnowledgeUrl); \n");
				template.Append("LightboxOn(true); \n");
				template.Append("}); \n");
				template.Append("}); \n");
				template.Append("// ]]> --> \n");
				template.Append("</script> \n\n");
				returnString=template.ToString();
			}
			catch(Exception ex)
			{
				returnString="";
				throw ex;	//-this method only
			}
			return returnString;
		}

		/// <summary>
		/// Reads the posted target and clone choice and stores them in the fields. It returns three
		/// of them keyed for the stored procedure; RedirectBack is stored but not added to the
		/// table.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest request = System.Web.HttpContext.Current.Request;
			PortalHashTable returnStoredProcedureParameterValues;
			string l_KnowledgeDirectoryTarget = this.mKnowledgeDirectoryTarget;
			int l_KnowledgeItemTarget = this.mKnowledgeItemTarget;
			int l_Clone = this.mClone;
			string l_RedirectBack = this.mRedirectBack;
			try
			{
				// radioKnowledgeItem is expected as "Level:Id", so "PageDirectory:7" gives
				// "PageDirectory" and 7. A missing field throws and both prior values stay. A
				// value without a colon updates the level, then throws before the id is read,
				// keeping the old id.
				l_KnowledgeDirectoryTarget=CommonHelper.ReplaceNullString(request.Form["radioKnowledgeItem"].Split(':')[0],KnowledgeDirectoryEnum.MainDirectory.ToString());
				l_KnowledgeItemTarget=CommonHelper.ReplaceNullInt(request.Form["radioKnowledgeItem"].Split(':')[1],0);
			}
			catch
			{
			}
			// A checked box posts "on"; any other value, including an absent field, gives 0.
			if(CommonHelper.ReplaceNullString(request.Form["checkClone"]).Trim().ToLower()=="on".Trim().ToLower())
				l_Clone=1;
			else
				l_Clone=0;
			l_RedirectBack=CommonHelper.ReplaceNullString(request.Form["hiddenRedirectBack"]).Trim();
			this.mKnowledgeDirectoryTarget = l_KnowledgeDirectoryTarget;
			this.mKnowledgeItemTarget = l_KnowledgeItemTarget;
			this.mClone = l_Clone;
			this.mRedirectBack=l_RedirectBack;
			returnStoredProcedureParameterValues=new PortalHashTable();
			returnStoredProcedureParameterValues.Add("KnowledgeDirectoryTarget",l_KnowledgeDirectoryTarget);
			returnStoredProcedureParameterValues.Add("KnowledgeItemTarget",l_KnowledgeItemTarget);
			returnStoredProcedureParameterValues.Add("Clone",l_Clone);
			return returnStoredProcedureParameterValues;
		}

		public void DataBind()
		{
		}
	}
}
