/*
 * Builds the admin page for approving one file resource and reads that page's postback. DataBind
 * loads the resource's stored record, or file-system defaults, into public fields. Render turns
 * those fields into HTML: a previous/next bar, an approval tab, and a move-to folder tree tab.
 * BuildStoredProcedureParameterValues reads the submitted form back into the same fields and
 * returns the values for a stored-procedure update. The previous and next neighbours come from one
 * of three lists, chosen by the FromResourceSearch and FromResourceApproveQuery flags: a rerun
 * search, a rerun approval query, or the selected file's own directory filtered by visibility.
 */
using System;
using System.Web;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.IO;

using PortalComponent;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.Resource;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// Inherits UserName, BaseUrl and ThisContextPage from PortalComponentBase; every link and tree
	/// URL built here starts from them.
	/// </summary>
	public class ResourceApproveUI : PortalComponentBase
	{
		/// <summary>
		/// Prefix placed directly before icon file names in image URLs, such as the previous and
		/// next arrows; it is joined with no separator, so it must end with one.
		/// </summary>
		private string mClientImagesLogicalPath="";
		public string ClientImagesLogicalPath
		{
			get
			{
				return mClientImagesLogicalPath;
			}
			set
			{
				mClientImagesLogicalPath=value;;
			}
		}

		/// <summary>
		/// Logical root of the resource tree. It is mapped to a physical folder for the approval
		/// query, used as the file tree's root, and removed from the parent folder path to build
		/// the chain of folders leading to that parent.
		/// </summary>
		private string mResourceLogicalPath="";
		public string ResourceLogicalPath
		{
			get
			{
				return mResourceLogicalPath;
			}
			set
			{
				mResourceLogicalPath=value;;
			}
		}

	 
		/// <summary>
		/// Logical path of the resource being approved. It is mapped with Server.MapPath to find
		/// the file, used as the LogicalPath key for ResourcesSelect, and its parent folder seeds
		/// the move-to tree. When it is empty, Render skips the neighbour lookup entirely.
		/// </summary>
		private string mName="";
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName=value;;
			}
		}

		/// <summary>
		/// Picks where the previous/next neighbours come from. It is checked before
		/// FromResourceApproveQuery; when both are false, the selected file's directory is used.
		/// </summary>
		public bool FromResourceSearch=false;

		public bool FromResourceApproveQuery=false;

		/// <summary>
		/// The search criteria through CurrentPage are handed to ResourceSearch so it returns the
		/// list the user came from. They are also echoed into the neighbour links, so the next page
		/// can rebuild the same list.
		/// </summary>
		public string Keyword="";

		/// <summary>
		/// Passed to ResourceApproveQuery and echoed into neighbour links in approval-query mode.
		/// </summary>
		public int ApproveQueryFlag=0;

		public ResourceSearchTypeEnum ResourceSearchType=ResourceSearchTypeEnum.FileName;

		public string SearchDirectory="";

		public bool IncludeSubdirectory=true;

		public string OrderBy="";

		public string OrderByOrder="";

		public string Token="";

		public int PageSize=0;

		public int CurrentPage=1;

		public string Title="";

		public string FileDate="";

		public bool Hidden=false;

		/// <summary>
		/// Render checks the Approved box only when this is exactly 1.
		/// </summary>
		public int Approved=0;

		public int Notify=0;

		public string NotifyEmail="";

		public string ApproveMessage="";

		public string ApprovedBy="";

		/// <summary>
		/// Stored file score; Render writes it into the hidden textScore field and passes it to
		/// SetScore when the page loads.
		/// </summary>
		public int Score=0;

		/// <summary>
		/// Set only by BuildStoredProcedureParameterValues and not included in the table it
		/// returns.
		/// </summary>
		public string MoveTarget="";

		/// <summary>
		/// Needed in directory mode, where Menu.UserAdmin==1 makes every file count regardless of
		/// its hidden or approval state; also handed to ResourceSearch.
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu=null;

		public ResourceApproveUI()
		{
		}

		/// <summary>
		/// UserName, BaseUrl and ThisContextPage are base-class members; the remaining values go
		/// straight to the backing fields.
		/// </summary>
		public ResourceApproveUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath,string pName) 
		{
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;

			mClientImagesLogicalPath=pClientImagesLogicalPath;
			mResourceLogicalPath=pResourceLogicalPath;
			mName=pName;
		}

		/// <summary>
		/// Returns the whole page body as HTML. The form is prefilled from the fields, so they
		/// should already hold the resource state from DataBind or
		/// BuildStoredProcedureParameterValues. Exceptions are rethrown, so a caller never gets
		/// partial HTML.
		/// </summary>
		public string Render()
		{	
			string retVal="";
			StringBuilder sb=new StringBuilder("");

			try
			{
				string playResourcesUI="";
				FileInfo selectedFileInfo=null;
				FileInfo previousFileInfo=null;
				FileInfo nextFileInfo=null;
				// After the first pass, i is the 1-based position of the selected file in the
				// chosen list. selectedItemPos then names the position before it (the previous
				// file) and nextItemPos the one after.
				int i=0;
				int selectedItemPos=0;
				int nextItemPos=0;
				if(mName.Length>0)
				{
					selectedFileInfo=new FileInfo(HttpContext.Current.Server.MapPath(mName));

					i=0;
					selectedItemPos=i;
					nextItemPos=i+1;
					if(FromResourceSearch)
					{
						ResourceSearch resourceSearch=new ResourceSearch(UserName,BaseUrl,ThisContextPage,mClientImagesLogicalPath,mResourceLogicalPath,Keyword,ResourceSearchType,SearchDirectory,IncludeSubdirectory,OrderBy,OrderByOrder,Token,PageSize,CurrentPage);
						resourceSearch.Menu=this.Menu;
						ArrayList mydata=resourceSearch.GetResult();
						// Counts items up to and including the match, comparing full paths trimmed
						// and case-insensitively. For a list A,B,C with B selected, i ends at 2.
						foreach(object item in mydata)
						{
							i++;
							FileInfo fileInfo=(FileInfo)item;
							if(fileInfo.FullName.Trim().ToLower()==selectedFileInfo.FullName.Trim().ToLower())
							{
								break;
							}
						}
						// Continuing the example, selectedItemPos=1 and nextItemPos=3, so the
						// second pass picks A as previous and C as next. If A is selected,
						// position 0 never matches and no previous link appears. If C is selected,
						// position 4 never matches and no next link appears.
						selectedItemPos=i-1;
						nextItemPos=i+1;

						int j=0;
						// hasSelectedFile actually flags that the previous file was found. The
						// pass stops early only when both neighbours are found; otherwise it runs
						// to the end of the list.
						bool hasSelectedFile=false;
						bool hasNextFile=false;
						foreach(object item in mydata)
						{
							j++;
							FileInfo fileInfo=(FileInfo)item;
							if(j==selectedItemPos)
							{
								previousFileInfo=fileInfo;
								hasSelectedFile=true;
							}
							if(j==nextItemPos)
							{
								nextFileInfo=fileInfo;
								hasNextFile=true;
							}
							if((hasSelectedFile==true)&&(hasNextFile!=false))
							{
								break;
							}
						}
					}
					else if(FromResourceApproveQuery)
					{
						// The approval query gets the physical path of the resource root and the
						// same paging and sort values, so its result list matches the page the
						// user came from.
						ResourceApproveQuery resourceApproveQuery=new ResourceApproveQuery(
							UserName
							,BaseUrl
							,ThisContextPage
							,mClientImagesLogicalPath
							,PageSize
							,CurrentPage
							,OrderBy
							,OrderByOrder
							,PageModeEnum.Query
							,""
							,false
							,HttpContext.Current.Server.MapPath(mResourceLogicalPath)
							,ApproveQueryFlag
						);

						// Same two-pass position lookup as the search branch.
						ArrayList mydata=resourceApproveQuery.GetResult();
                        foreach (object item in mydata)
						{
							i++;
							FileInfo fileInfo=(FileInfo)item;
							if(fileInfo.FullName.Trim().ToLower()==selectedFileInfo.FullName.Trim().ToLower())
							{
								break;
							}
						}
						selectedItemPos=i-1;
						nextItemPos=i+1;

						int j=0;
						bool hasSelectedFile=false;
						bool hasNextFile=false;
                        foreach (object item in mydata)
						{
							j++;
							FileInfo fileInfo=(FileInfo)item;
							if(j==selectedItemPos)
							{
								previousFileInfo=fileInfo;
								hasSelectedFile=true;
							}
							if(j==nextItemPos)
							{
								nextFileInfo=fileInfo;
								hasNextFile=true;
							}
							if((hasSelectedFile==true)&&(hasNextFile!=false))
							{
								break;
							}
						}
					}
					else
					{
						ExecuteStoredProcedure myExecuteStoredProcedure=null;
						PortalHashTable myPortalHashTable=null;
						DataTable myDataTable=null;

						// Directory mode walks the selected file's folder and counts only the
						// files this user may see.
						DirectoryInfo mydirInfo=selectedFileInfo.Directory;
						foreach(System.IO.FileInfo fileInfo in mydirInfo.GetFiles())
						{
							bool hidden=false;
							int approved=0;

							// Each file is judged by the ResourceApprove option and by its own
							// stored record, fetched through ResourcesSelectLightWeight by logical
							// path. This makes one database call per file, on each of the two
							// passes.
							string moderationOption=CommonHelper.GetOption("ResourceApprove").Trim().ToLower();
							string tmpLogicalPath=CommonHelper.PhysicalPath2LogicalPath(BaseUrl,fileInfo.FullName);
							myPortalHashTable=new PortalHashTable("LogicalPath",tmpLogicalPath);
							myExecuteStoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesSelectLightWeight",myPortalHashTable);
							myDataTable=(DataTable)myExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
							// When a record exists, a null Hidden reads as false, and a null
							// Approved reads as 0 when moderation is "true" and as 1 otherwise.
							// Without a record, hidden stays false and approved stays 0.
							if((myDataTable!=null)&&(myDataTable.Rows.Count>0))
							{
								hidden=CommonHelper.ReplaceNullBool(myDataTable.Rows[0]["Hidden"].ToString(),false);
								if(moderationOption=="true") approved=CommonHelper.ReplaceNullInt(myDataTable.Rows[0]["Approved"].ToString(),0);
								else approved=CommonHelper.ReplaceNullInt(myDataTable.Rows[0]["Approved"].ToString(),1);
							}
							// A file counts when it is not hidden and is either approved or
							// moderation is "false", or when the user is an admin. For example,
							// with moderation "true", an unhidden file whose Approved is 0 is
							// skipped for non-admins. Matching uses the file name only, since
							// every file here shares one folder.
							if(((hidden==false)&&((approved==1)||(moderationOption=="false")))||(this.Menu.UserAdmin==1))
							{
								i++;
								if(fileInfo.Name.Trim().ToLower()==selectedFileInfo.Name.Trim().ToLower())
								{
									break;
								}
							}
						}
						selectedItemPos=i-1;
						nextItemPos=i+1;

						int j=0;
						bool hasSelectedFile=false;
						bool hasNextFile=false;
						foreach(System.IO.FileInfo fileInfo in mydirInfo.GetFiles())
						{
							bool hidden=false;
							int approved=0;

							string moderationOption=CommonHelper.GetOption("ResourceApprove").Trim().ToLower();
							string tmpLogicalPath=CommonHelper.PhysicalPath2LogicalPath(BaseUrl,fileInfo.FullName);
							myPortalHashTable=new PortalHashTable("LogicalPath",tmpLogicalPath);
							myExecuteStoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesSelectLightWeight",myPortalHashTable);
							myDataTable=(DataTable)myExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
							if((myDataTable!=null)&&(myDataTable.Rows.Count>0))
							{
								hidden=CommonHelper.ReplaceNullBool(myDataTable.Rows[0]["Hidden"].ToString(),false);
								if(moderationOption=="true") approved=CommonHelper.ReplaceNullInt(myDataTable.Rows[0]["Approved"].ToString(),0);
								else approved=CommonHelper.ReplaceNullInt(myDataTable.Rows[0]["Approved"].ToString(),1);
							}
							// This filter must stay identical to the one in the first pass, or j
							// would not line up with the positions counted by i.
							if(((hidden==false)&&((approved==1)||(moderationOption=="false")))||(this.Menu.UserAdmin==1))
							{
								j++;
								if(j==selectedItemPos)
								{
									previousFileInfo=fileInfo;
									hasSelectedFile=true;
								}
								if(j==nextItemPos)
								{
									nextFileInfo=fileInfo;
									hasNextFile=true;
								}
								if((hasSelectedFile==true)&&(hasNextFile!=false))
								{
									break;
								}
							}
						}
					}
				}

				// editFileQueryString carries the list context into the neighbour links, so the
				// target page sets the same flags and rebuilds the same list.
				StringBuilder mySB=new StringBuilder("");
				string editFileQueryString="";
				if(FromResourceSearch)
				{
					editFileQueryString="&FromResourceSearch=True";
					editFileQueryString+="&Keyword="+HttpContext.Current.Server.UrlEncode(Keyword);
					editFileQueryString+="&ResourceSearchType="+ResourceSearchType;
					editFileQueryString+="&SearchDirectory="+HttpContext.Current.Server.UrlEncode(SearchDirectory);
					editFileQueryString+="&IncludeSubdirectory="+IncludeSubdirectory;
					editFileQueryString+="&OrderBy="+OrderBy;
					editFileQueryString+="&OrderByOrder="+OrderByOrder;
					editFileQueryString+="&Token="+Token;
					editFileQueryString+="&PageSize="+PageSize;
					editFileQueryString+="&CurrentPage="+CurrentPage;
				}
				// Assigns rather than appends, so if both flags are set, only the approval-query
				// context is kept.
				if(FromResourceApproveQuery)
				{
					editFileQueryString="&FromResourceApproveQuery=True";
					editFileQueryString+="&ApproveQueryFlag="+ApproveQueryFlag;
					editFileQueryString+="&OrderBy="+HttpContext.Current.Server.UrlEncode(OrderBy);
					editFileQueryString+="&OrderByOrder="+HttpContext.Current.Server.UrlEncode(OrderByOrder);
					editFileQueryString+="&PageSize="+PageSize;
					editFileQueryString+="&CurrentPage="+CurrentPage;
				}

				string previousFileShortName="";
				string selectedFileShortName="";
				string nextFileShortName="";
				string download="";
				if(selectedFileInfo!=null)
				{
					// The display name is the stored resource title, falling back to the bare file
					// name when the title is blank.
					selectedFileShortName=UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl,selectedFileInfo.FullName));
					if(selectedFileShortName.Trim().Length==0) selectedFileShortName=selectedFileInfo.Name;
				}
				if(previousFileInfo!=null)
				{
					previousFileShortName=UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl,previousFileInfo.FullName));
					if(previousFileShortName.Trim().Length==0) previousFileShortName=previousFileInfo.Name;
				}
				if(nextFileInfo!=null)
				{
					nextFileShortName=UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl,nextFileInfo.FullName));
					if(nextFileShortName.Trim().Length==0) nextFileShortName=nextFileInfo.Name;
				}
				// Builds a three-cell bar: previous link, selected name, next link. Links go to
				// ApproveResource.aspx with the neighbour's logical path as Name, and tooltips
				// show the path relative to BaseUrl.
				mySB.AppendFormat("<table {0} style='table-layout:fixed;'>","width='100%' border='0' cellspacing='0' cellpadding='4'");
				mySB.Append("<tr>");
				mySB.Append("<td class='WizardPrevious' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
				if(previousFileInfo!=null)
				{
					string tmpURL=CommonHelper.AttachMenuContextPageMode2Url("ApproveResource.aspx",CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.UI);
					tmpURL=string.Format("{0}&Name={1}{2}{3}",
						tmpURL
						,HttpContext.Current.Server.UrlEncode(CommonHelper.PhysicalPath2LogicalPath(BaseUrl,previousFileInfo.FullName))
						,editFileQueryString
						,download);
					mySB.AppendFormat("<a class='GridHighlight' href='{0}'><img src='{1}{2}' style='margin-right:3px;position:relative;top:2px;border:0px;' />&nbsp;<span title='{3}'>{4}</span></a>"
																		,CommonHelper.HtmlEscape(tmpURL)
																		,mClientImagesLogicalPath
																		,CommonHelper.SystemElementWizardPreviousIconNaming()
																		,CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl,previousFileInfo.FullName))
																		,CommonHelper.HtmlEscape(previousFileShortName));
				}
				mySB.Append("</td>");
				// The middle cell is written only when a neighbour exists, since the bar is kept
				// only in that case.
				if(previousFileInfo!=null||nextFileInfo!=null)
				{
					if(selectedFileInfo!=null)
					{
						mySB.Append("<td class='Wizard' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
						mySB.AppendFormat("<span title='{0}' style='cursor:pointer;'>{1}<span>"
															,CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl,selectedFileInfo.FullName))
															,CommonHelper.HtmlEscape(selectedFileShortName));
						mySB.Append("</td>");
					}
				}
				mySB.Append("<td class='WizardNext' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
				if(nextFileInfo!=null)
				{
					string tmpURL=CommonHelper.AttachMenuContextPageMode2Url("ApproveResource.aspx",CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.UI);
					tmpURL=string.Format("{0}&Name={1}{2}{3}",
						tmpURL
						,HttpContext.Current.Server.UrlEncode(CommonHelper.PhysicalPath2LogicalPath(BaseUrl,nextFileInfo.FullName))
						,editFileQueryString
						,download);
					mySB.AppendFormat("<a class='GridHighlight' href='{0}'><span title='{1}'>{2}</span>&nbsp;<img src='{3}{4}' style='margin-left:3px;position:relative;top:2px;border:0px;' /></a>"
																		,CommonHelper.HtmlEscape(tmpURL)
																		,CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl,nextFileInfo.FullName))
																		,CommonHelper.HtmlEscape(nextFileShortName)
																		,mClientImagesLogicalPath
																		,CommonHelper.SystemElementWizardNextIconNaming());
				}
				mySB.Append("</td>");
				mySB.Append("</tr>");
				mySB.Append("</table>");
				PortalRoundCornerGrid playResourcesBorder=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa,mySB.ToString());
				// The bar is emitted only when at least one neighbour exists, so a lone file gets
				// no navigation, though the line break still follows.
				if(previousFileInfo!=null||nextFileInfo!=null) playResourcesUI=mySB.ToString();
				sb.Append(playResourcesUI);
				sb.Append("<br/>");
			



				ArrayList tabName=new ArrayList();
				ArrayList tabText=new ArrayList();
				ArrayList tabDescription=new ArrayList();
				ArrayList tabContent=new ArrayList();


				// Each control is added to tabApprove and its Render output appended straight
				// away, interleaving control markup with the hand-written row tags.
				PortalInput.PortalInput tabApprove=new PortalInput.PortalInput();
				StringBuilder sbApprove=new StringBuilder("");
				sbApprove.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

				string tmpApproved="";
				string tmpHidden="";

				if(Approved==1) tmpApproved="on";
				if(Hidden) tmpHidden="on";

				sbApprove.Append("<tr>\n");
				// CellOpen and CellClose pairs wrap each checkbox and its label in one table cell;
				// the last argument names the borders drawn. The box starts checked when Hidden is
				// true.
				tabApprove.AddCheckBox(new PortalCheckBox("Hidden","radio",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"TBL"),tmpHidden));
				sbApprove.Append(tabApprove.Render());
				tabApprove.AddLiteral(new PortalLiteral(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_Hidden","隐藏"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"TBL")));
				sbApprove.Append(tabApprove.Render());

				tabApprove.AddCheckBox(new PortalCheckBox("Approved","radio",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"TB"),tmpApproved));
				sbApprove.Append(tabApprove.Render());
				tabApprove.AddLiteral(new PortalLiteral(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_Approved","审核通过"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"TB")));
				sbApprove.Append(tabApprove.Render());

				// Checking Notify shows the e-mail row. That row always starts hidden, whatever
				// Notify holds.
				tabApprove.AddCheckBox(new PortalCheckBox("Notify","radio","onclick='javascript:if(this.checked==true){document.getElementById(\"divNotifyEmail\").style.display=\"block\";}else{document.getElementById(\"divNotifyEmail\").style.display=\"none\";}'",new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellOpen,"TBR")));
				sbApprove.Append(tabApprove.Render());
				tabApprove.AddLiteral(new PortalLiteral(CommonHelper.GetResourceString("ResourceApproveUI_CS_Render_Notify","邮件通知提交者"),new PortalTableElement("GridNormal",TalnodorCellOpenCloseEnum.CellClose,"TBR")));
				sbApprove.Append(tabApprove.Render());

				sbApprove.Append("</tr>\n");

				sbApprove.Append("<tr>\n");
				// Posted back as textNotifyEmail; NotifyEmail is escaped because it sits inside an
				// attribute.
				sbApprove.AppendFormat("<td class='GridNormal' colspan='3' style='padding-bottom:0px;border-width:0px 1px 0px 1px;'><div id='divNotifyEmail' style='display:none;'>{0}<br/><input class='GridNormalTextBox' type='text' id='textNotifyEmail' name='textNotifyEmail' value='{1}' style='width:100%;' /></div></td>"
																								,CommonHelper.GetResourceString("ResourceApproveUI_CS_Render_ApproveNotifyEmail","提交者邮箱地址")
																								,CommonHelper.HtmlEscape(NotifyEmail));
				sbApprove.Append("</tr>\n");

				sbApprove.Append("<tr>\n");
				// The label and the textarea share one three-column cell, opened by the literal
				// and closed by the textarea.
				tabApprove.AddLiteral(new PortalLiteral(string.Format("{0}<br/>",CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_ApproveMessage","审核意见")),new PortalTableElement("GridNormal",3,TalnodorCellOpenCloseEnum.CellOpen,"BRL")));
				tabApprove.AddTextArea(new PortalTextArea("ApproveMessage","GridNormalTextBox","100%",2,40,new PortalTableElement("GridNormal",3,TalnodorCellOpenCloseEnum.CellClose,"BRL"),ApproveMessage));
				sbApprove.Append(tabApprove.Render());
				sbApprove.Append("</tr>\n");

				sbApprove.Append("<tr>\n");
				sbApprove.AppendFormat("<td class='GridNormal' colspan='3' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BRL"));
				sbApprove.AppendFormat("<span style='margin-right:20px;float:left;'>{0}</span>\n",CommonHelper.GetResourceString("ResourceUI_CS_Render_FileScore","文件评分"));
				sbApprove.Append("<div style='margin-top:4px;float:left;cursor:pointer;'>\n");
				// Hovering over star n calls SetScore(n). The value is posted through the hidden
				// textScore field that BuildStoredProcedureParameterValues reads.
				sbApprove.Append("<div class='Score' id='divScore1' onmouseover='javascript:SetScore(1);'></div>\n");
				sbApprove.Append("<div class='Score' id='divScore2' onmouseover='javascript:SetScore(2);'></div>\n");
				sbApprove.Append("<div class='Score' id='divScore3' onmouseover='javascript:SetScore(3);'></div>\n");
				sbApprove.Append("<div class='Score' id='divScore4' onmouseover='javascript:SetScore(4);'></div>\n");
				sbApprove.Append("<div class='Score' id='divScore5' onmouseover='javascript:SetScore(5);'></div>\n");
				sbApprove.Append("</div>\n");
				sbApprove.AppendFormat("<input type='hidden' id='textScore' name='textScore' value='{0}' />\n",Score);
				sbApprove.Append("</td>\n");
				sbApprove.Append("</tr>\n");

				sbApprove.Append("</table>\n\n");

				// tabName, tabText, tabDescription and tabContent are parallel lists. Index 0 is
				// the approval tab and index 1 the move-to tab, and PortalTab pairs them by index.
				tabName.Add("TabApprove");
				tabText.Add(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_TabApprove","审核"));
				tabDescription.Add(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_TabApprove","审核"));
				tabContent.Add(sbApprove.ToString());


				StringBuilder tabMoveTo=new StringBuilder("");
				tabMoveTo.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");

				// Target for the folder tree's return value, named by HiddenReturnValueControlID
				// in the tree URL; it sits outside the tabs.
				sb.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

				// Parent folder of the resource. The regex drops the last '/segment', so
				// /Res/Docs/a.pdf becomes /Res/Docs, which then goes through PathTrim and gets a
				// trailing slash. The tree preselects this folder.
				string moveTargetLogicalPath=string.Format("{0}/",CommonHelper.PathTrim(System.Text.RegularExpressions.Regex.Replace(mName,@"\/[^\/]+$","",System.Text.RegularExpressions.RegexOptions.IgnoreCase),"/"));
				// Tree nodes come from RetrieveResourceTree.aspx, limited to folders, with the
				// parent folder passed as SelectedItem.
				string MoveTreeURL=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Resource/RetrieveResourceTree.aspx",BaseUrl),CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage));
				MoveTreeURL=string.Format("{0}&EditTool=false&ResourceTreeRadioOption={1}&SelectedItem={2}&IncludeRandomResource=false&HiddenReturnValueControlID=hiddenReturnValue",MoveTreeURL,ResourceTreeRadioOptionEnum.Folder,HttpContext.Current.Server.UrlEncode(moveTargetLogicalPath));

				string modifyResourceUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ModifyResource.aspx",BaseUrl),CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.UI);

				// Lists the folders from the resource root down to the parent folder. With root
				// /Res/ and parent /Res/Docs/Sub/, the parts are Docs, Sub and an empty last part.
				// Skipping empty parts gives /Res/Docs/ and /Res/Docs/Sub/.
				string[] moveTargetPath=moveTargetLogicalPath.Replace(mResourceLogicalPath,"").Split('/');
				StringBuilder sbJSLightbox=new StringBuilder("");
				string tmpPath=mResourceLogicalPath;
				foreach(string part in moveTargetPath)
					if(part.Trim().Length>0)
					{
						tmpPath=string.Format("{0}{1}/",tmpPath,part);
						sbJSLightbox.AppendFormat("'{0}',",JavaScriptStringEscape(tmpPath));
					}

				// The array starts with the root, for example
				// ['/Res/','/Res/Docs/','/Res/Docs/Sub/']. Each entry is escaped for a
				// single-quoted script string.
				string tmpTreeNodesOnTheWay=string.Format("['{0}',{1}]",JavaScriptStringEscape(mResourceLogicalPath),CommonHelper.TrimEndChar(sbJSLightbox.ToString(),','));

				tabMoveTo.Append("\n\n");
				tabMoveTo.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
				tabMoveTo.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",BaseUrl);
				tabMoveTo.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",BaseUrl);
				tabMoveTo.Append("\n\n");

				tabMoveTo.Append("<script type='text/javascript'> \n");
				tabMoveTo.Append("<!-- <![CDATA[ \n");
				// Published as a page-wide global that scripts outside this block can read.
				tabMoveTo.AppendFormat("window.TreeNodesOnTheWay={0}; \n",tmpTreeNodesOnTheWay);
				tabMoveTo.Append("$(document).ready( function() { \n");
				tabMoveTo.Append("$('#jQueryFileTree').fileTree({ \n");
				tabMoveTo.AppendFormat("root: '{0}', \n",JavaScriptStringEscape(mResourceLogicalPath));
				tabMoveTo.AppendFormat("script: '{0}', \n",MoveTreeURL);
				tabMoveTo.Append("expandSpeed: 10, \n");
				tabMoveTo.Append("collapseSpeed: 10, \n");
				tabMoveTo.Append("multiFolder: false \n");
				// Clicking a file in the tree loads ModifyResource.aspx for that file into the
				// lightbox iframe and shows the lightbox, instead of leaving the page.
				tabMoveTo.Append("}, function(file) { \n");
				tabMoveTo.AppendFormat("var ModifyResourceUrl=\"{0}&Dialogue=true&EditTool=false&File=\" + escape(file); \n",modifyResourceUrl);
				tabMoveTo.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
				tabMoveTo.Append("LightboxOn(true); \n");
				tabMoveTo.Append("}); \n");
				tabMoveTo.Append("}); \n");
				tabMoveTo.Append("// ]]> --> \n");
				tabMoveTo.Append("</script> \n\n");

				tabName.Add("TabMoveTo");
				tabText.Add(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_TabMoveTo","审核后移动到"));
				tabDescription.Add(CommonHelper.GetResourceString("KnowledgeApproveUI_CS_Render_TabMoveTo","审核后移动到"));
				tabContent.Add(tabMoveTo.ToString());


				// The last argument makes TabApprove the tab shown first.
				PortalTab rightContents=new PortalTab(BaseUrl,mClientImagesLogicalPath,"ResourceApprove",tabName,tabText,tabDescription,tabContent,"TabApprove");
				sb.Append(rightContents.Render());

				//Set These FixedIndex! Without These There Is No Value At Updating Time
				sb.AppendFormat("<input type='hidden' name='hiddenTitle' value='{0}' />\n",CommonHelper.HtmlEscape(Title));
				sb.AppendFormat("<input type='hidden' name='hiddenFileDate' value='{0}' />\n",CommonHelper.HtmlEscape(FileDate));

				sb.Append("<script type='text/javascript'> \n");
				sb.Append("<!-- <![CDATA[ \n");
				// Sets the star display to the stored score when the page loads.
				sb.AppendFormat("SetScore({0}); \n",Score);
				sb.Append("// ]]> --> \n");
				sb.Append("</script> \n\n");

				retVal=sb.ToString();
			}
			catch(Exception ex)
			{
				// Rethrows, so callers see the failure rather than an empty page.
				retVal="";
				throw ex;
			}

			return(retVal);
		}

		

		private static string JavaScriptStringEscape(string value)
		{
			StringBuilder result=new StringBuilder("");
			if(value==null) return("");
			foreach(char c in value)
			{
				if(c=='\\'||c=='\''||c=='"'||c=='<'||c=='>'||c=='&'||c<0x20||c=='\u2028'||c=='\u2029') result.AppendFormat("\\u{0:x4}",(int)c);
				else result.Append(c);
			}
			return(result.ToString());
		}

		/// <summary>
		/// Reads the posted approval form into the fields and returns the values to store. A
		/// checkbox counts only when its posted value is "on" in any case, so an unchecked box,
		/// which posts nothing, clears its flag. Only Hidden, Approved, ApproveMessage and Score go
		/// into the returned table; Notify, NotifyEmail and MoveTarget stay on the fields for the
		/// caller.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest Request=HttpContext.Current.Request;
			PortalHashTable retValPortalHashTable=new PortalHashTable();

			bool tmpHidden=Hidden;
			int tmpApproved=Approved;
			int tmpNotify=Notify;
			string tmpNotifyEmail=NotifyEmail;
			string tmpApproveMessage=ApproveMessage;
			int tmpScore=0;
			string tmpMoveTarget="";

			if(CommonHelper.ReplaceNullString(Request.Form["checkHidden"]).Trim().ToLower()=="on".Trim().ToLower()) tmpHidden=true;
			else tmpHidden=false;

			if(CommonHelper.ReplaceNullString(Request.Form["checkApproved"]).Trim().ToLower()=="on".Trim().ToLower()) tmpApproved=1;
			else tmpApproved=0;

			if(CommonHelper.ReplaceNullString(Request.Form["checkNotify"]).Trim().ToLower()=="on".Trim().ToLower()) tmpNotify=1;
			else tmpNotify=0;

			tmpNotifyEmail=CommonHelper.ReplaceNullString(Request.Form["textNotifyEmail"]).Trim();
			tmpApproveMessage=CommonHelper.ReplaceNullString(Request.Form["textApproveMessage"]).Trim();
			tmpScore=CommonHelper.ReplaceNullInt(Request.Form["textScore"]);
			// The move target comes from the radioResourceItem field, not from hiddenReturnValue.
			tmpMoveTarget=CommonHelper.ReplaceNullString(Request.Form["radioResourceItem"]);

			// Title and FileDate come back from the hidden inputs that Render wrote.
			Title=CommonHelper.ReplaceNullString(Request.Form["hiddenTitle"]).Trim();
			FileDate=CommonHelper.ReplaceNullString(Request.Form["hiddenFileDate"]).Trim();

			// The fields are overwritten only after all reads, so a Render after postback shows
			// exactly what was submitted.
			Hidden=tmpHidden;
			Approved=tmpApproved;
			Notify=tmpNotify;
			NotifyEmail=tmpNotifyEmail;
			ApproveMessage=tmpApproveMessage;
			Score=tmpScore;
			MoveTarget=tmpMoveTarget;

			retValPortalHashTable.Add("Hidden",tmpHidden);
			retValPortalHashTable.Add("Approved",tmpApproved);
			retValPortalHashTable.Add("ApproveMessage",tmpApproveMessage);
			retValPortalHashTable.Add("Score",tmpScore);
			
			return(retValPortalHashTable);
		}

		
		/// <summary>
		/// Loads the stored record for Name into the fields. With moderation on, a null Approved
		/// reads as 0, otherwise as 1. With no record, the file is treated as unapproved: title
		/// from the file name, date from the file's last write time, Approved 0 and Score 0.
		/// </summary>
		public void DataBind()
		{
			try
			{
				PortalHashTable mydata=new PortalHashTable("LogicalPath",mName);
				ExecuteStoredProcedure myExecuteStoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesSelect",mydata);
				DataTable theData=(DataTable)myExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if(theData.Rows.Count>=1)
				{
					DataRow myDataRow=theData.Rows[0];

					Title=CommonHelper.ReplaceNullString(myDataRow["Title"].ToString());
					FileDate=CommonHelper.ReplaceNullString(myDataRow["FileDate"].ToString());
					Hidden=CommonHelper.ReplaceNullBool(myDataRow["Hidden"].ToString(),false);
					if(CommonHelper.GetOption("ResourceApprove").Trim().ToLower()=="true") Approved=CommonHelper.ReplaceNullInt(myDataRow["Approved"].ToString(),0);
					else Approved=CommonHelper.ReplaceNullInt(myDataRow["Approved"].ToString(),1);
					ApproveMessage=CommonHelper.ReplaceNullString(myDataRow["ApproveMessage"].ToString());
					ApprovedBy=CommonHelper.ReplaceNullString(myDataRow["ApprovedBy"].ToString());
					Score=CommonHelper.ReplaceNullInt(myDataRow["Score"].ToString(),0);

					// A blank stored title falls back to the file name, for example a.pdf for
					// /Res/Docs/a.pdf.
					if(Title.Trim().Length==0) Title=Path.GetFileName(mName);
				}
				else
				{
					Title=Path.GetFileName(mName);
					// File.GetLastWriteTime needs the physical path, hence the MapPath call.
					FileDate=File.GetLastWriteTime(HttpContext.Current.Server.MapPath(mName)).ToString();
					Hidden=false;
					Approved=0;
					ApproveMessage="";
					ApprovedBy="";
					Score=0;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
