/*
 * Serves one level of the admin resource tree as HTML list fragments for the jQueryFileTree
 * script. The posted dir field names a folder under ResourceLogicalPath, optionally carrying a
 * <%pN%> page marker, and Page_Load lists its subfolders and then its files in one shared numbered
 * sequence, writing only the slice for the requested page. Each file is looked up in the database
 * for its Hidden and Approved flags, which, with the ResourceApprove option, decide whether
 * non-admins see it and how it is styled. In picker mode items get radio buttons that copy a path
 * into a hidden control; in EditTool mode items get hover drop-down menus whose panels collect in
 * FreeMenuBuilder and are written after the list. IsWithinDirectory pins the folder inside the
 * resource root, and InitializeComponent sets the login and admin requirements from a token check.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Web;
using System.Text;
using System.Web.SessionState;
using PortalComponent;

namespace Portal.Admin.Resource
{
	/// <summary>
	/// 获取资源树。
	/// </summary>
	public class RetrieveResourceTree : Template
	{
		#region 获取资源树。
		/// <summary>
		/// 获取资源树。
		/// </summary>
		/// <param name="sender">事件触发者</param>
		/// <param name="e">事件参数</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Captured once so every edit-menu URL built in the loops below carries the same menu
			// context.
			String thisActivePageMenuName=ActivePageMenuName;
			// EditTool switches output from picker radios to per-item hover menus with modify,
			// delete and move links; it falls back to false when absent.
			bool blEditTool=CommonHelper.ReplaceNullBool(GetQueryString("EditTool","false"),false);
			// Parsed case-insensitively, so "folder" and "Folder" both match; a value that is not
			// an enum name makes Enum.Parse throw an ArgumentException.
			ResourceTreeRadioOptionEnum enumResourceTreeRadioOption=(ResourceTreeRadioOptionEnum)System.Enum.Parse(typeof(ResourceTreeRadioOptionEnum),GetQueryString("ResourceTreeRadioOption","None"),true);
			String selectedItem=GetQueryString("SelectedItem","");
			bool IncludeRandomResource=CommonHelper.ReplaceNullBool(GetQueryString("IncludeRandomResource","false"),false);
			bool PrintFriendly=CommonHelper.ReplaceNullBool(GetQueryString("PrintFriendly","false"),false);
			// JavaScript-escaped first because the ID lands inside a JS string literal, then
			// HTML-escaped because that literal sits inside a single-quoted onclick attribute.
			string hiddenReturnValueControlID=CommonHelper.HtmlEscape(CommonHelper.HtmlJavaScriptEscape(GetQueryString("HiddenReturnValueControlID","hiddenReturnValue")));
			StringBuilder FreeMenuBuilder=new StringBuilder("");
			string dir=null;
			int intPage=1;
			// The tree script posts the clicked anchor's rel value as dir; a direct visit with no
			// dir field leaves it null.
			dir=CommonHelper.Unescape(Request.Form["dir"]);
			// Without a posted dir there is nothing to list, so the request is sent to the full
			// tree page; Redirect with true ends the response, so no code below runs with a null
			// dir.
			if(dir==null){
				dir="";
				string URL="ShowResourceTree.aspx";
				URL=CommonHelper.AttachMenuContextPageMode2Url(URL,ActivePageMenuName,PageModeEnum.Management);
				URL=CommonHelper.AttachPrintFriendly2Url(URL,PrintFriendly);
				Response.Redirect(URL,true);
			}
			// The raw value is kept because the page marker is stripped from dir but is still
			// needed to read the page number and to decide whether the ul wrapper is written.
			string requestDir=dir;
			
			// An empty dir means the root; otherwise every <%pN%> marker is removed, so
			// "Resource/Images<%p3%>/" becomes "Resource/Images/".
			if(dir.Length>0)
				dir=Regex.Replace(dir,"\\<\\%p\\d+\\%\\>","",RegexOptions.IgnoreCase);
			else
				dir=ResourceLogicalPath;
			// Normalised to end in exactly one slash, because child paths below are formed by
			// appending a name straight onto dir.
			dir=String.Format("{0}/",CommonHelper.PathTrim(dir,"/"));
			
			// The lookarounds capture just the digits, so "Resource/Images<%p3%>/" gives 3; no
			// marker gives an empty match and page 1.
			intPage=CommonHelper.ReplaceNullInt(Regex.Match(requestDir,"(?<=\\<\\%p)\\d+(?=\\%\\>)",RegexOptions.IgnoreCase).Value,1);
			
			DirectoryInfo objDirectoryInfo=new DirectoryInfo(Server.MapPath(dir));
			// The mapped path is compared against the mapped root, so a dir that resolves outside
			// the resource root, for example through "..", is replaced by the root itself.
			if(!IsWithinDirectory(objDirectoryInfo.FullName,Server.MapPath(ResourceLogicalPath))){
				dir=String.Format("{0}/",CommonHelper.PathTrim(ResourceLogicalPath,"/"));
				objDirectoryInfo=new DirectoryInfo(Server.MapPath(dir));
			}
			
			// A request with a page marker gets bare li items and no ul; a first-level request
			// gets the whole ul, opened here and closed near the end.
			if(!Regex.IsMatch(requestDir,"\\<\\%p\\d+\\%\\>",RegexOptions.IgnoreCase)){
				Response.Write("<ul class=\"jqueryFileTree\" style=\"display: none;\"> \n");
			}
			
			// Page size comes from the QueryPageSize option, with 20 when it is missing or not a
			// number.
			int intQueryPageSize=CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"),20);
			int intIndex=0;
			// Counts files plus folders minus the four admin folders; hidden or unapproved files
			// are not subtracted. Example: 45 files and 8 folders including _thumb_ and _full_
			// give 51 items, and 51/20 rounds up to 3 pages.
			int intTotalPage=(int)Math.Ceiling((double)(objDirectoryInfo.GetFiles().Length+objDirectoryInfo.GetDirectories().Length-objDirectoryInfo.GetDirectories("_thumb_").Length-objDirectoryInfo.GetDirectories("_full_").Length-objDirectoryInfo.GetDirectories("_preview_").Length-objDirectoryInfo.GetDirectories("_Random_").Length)/(double)intQueryPageSize);
			// When random resources are shown, _Random_ is listed as an ordinary folder, so it is
			// not subtracted from the count.
			if(IncludeRandomResource==true)
				intTotalPage=(int)Math.Ceiling((double)(objDirectoryInfo.GetFiles().Length+objDirectoryInfo.GetDirectories().Length-objDirectoryInfo.GetDirectories("_thumb_").Length-objDirectoryInfo.GetDirectories("_full_").Length-objDirectoryInfo.GetDirectories("_preview_").Length)/(double)intQueryPageSize);
			
			// Folders with these names are skipped in the listing; the list must stay in step with
			// the subtractions in the page count above.
			string[] arrStrAdminDirectory={"_thumb_","_full_","_preview_","_Random_"};
			if(IncludeRandomResource==true){
				arrStrAdminDirectory="_thumb_,_full_,_preview_".Split(',');
			}
			// Folders are numbered before files by the shared intIndex, so folders always fill the
			// earliest page slots.
			foreach(DirectoryInfo objChildDirectoryInfo in objDirectoryInfo.GetDirectories()){
				if(!CommonHelper.StringInArrayString(String.Format("{0}",objChildDirectoryInfo.Name.Trim().ToLower()),arrStrAdminDirectory)){
					intIndex++;
					
					// The page window is items pageSize*(page-1)+1 through pageSize*page; with 20
					// per page, page 3 shows items 41 to 60. Items outside it still advance
					// intIndex.
					if(intIndex>=(intQueryPageSize*intPage-intQueryPageSize+1) && intIndex<=(intQueryPageSize*intPage)){
						
						if(!blEditTool){
							
							// A fresh GUID per folder keeps the radio id unique among all items in
							// the response.
							string resourceid=CommonHelper.SimpleGuid();
							
							//is resource selectable.
							string selectableSpan="";
						
							// Folder radios only appear when folders are selectable; with File or
							// None, folders render as plain tree nodes.
							if(enumResourceTreeRadioOption==ResourceTreeRadioOptionEnum.Folder || enumResourceTreeRadioOption==ResourceTreeRadioOptionEnum.Both){
								string resourceLogicalPath=String.Format("{0}{1}",dir,objChildDirectoryInfo.Name);
								string checkedAttribute="";
								// Both sides are lowercased and passed through PathTrim with "/",
								// so a selected value that differs only in case or in leading or
								// trailing slashes still pre-checks this radio.
								if(CommonHelper.PathTrim(selectedItem.Trim().ToLower(),"/") == CommonHelper.PathTrim(resourceLogicalPath.Trim().ToLower(),"/"))
									checkedAttribute="checked='true'";
								// All radios share the name radioResourceItem, so one choice at a
								// time; clicking copies the folder path into the hidden return
								// control.
								selectableSpan=String.Format("<input class='radio' type='radio' id='radioResourceItem{0}' name='radioResourceItem' value='{1}' onclick='javascript:document.getElementById(\"{2}\").value=this.value;' {3} />",
								                             resourceid,
								                             CommonHelper.HtmlEscape(resourceLogicalPath),
								                             hiddenReturnValueControlID,
								                             checkedAttribute);
							}
						
							#region 输出列表
							// The class "directory collapsed" is what the tree script treats as an
							// expandable folder node.
							StringBuilder sb=new StringBuilder("");
							sb.Append("<li class=\"directory collapsed\">");
							// The rel value ends in "/" and is posted back as dir when the node is
							// expanded, which is how the next request reaches this folder.
							sb.AppendFormat("<a href=\"#\" rel=\"{0}{1}/\">{1}</a>{2}",
							                CommonHelper.HtmlEscape(dir),
							                CommonHelper.HtmlEscape(objChildDirectoryInfo.Name),
							                selectableSpan);
							sb.Append("</li>\n");
							// Each item goes straight into the response in directory order.
							Response.Write(sb.ToString());
							#endregion
							
						}
						else{
							// This GUID ties together the icon, the panel table and its cell,
							// whose ids all end with it, so show_free_menu can find the matching
							// panel.
							string resourceid=CommonHelper.SimpleGuid();
							
							//edit url
							string modifyurl=CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							// The delete entry points to the tree page in dialogue mode, while the
							// other actions use management mode.
							string structureurl=CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx",thisActivePageMenuName,PageModeEnum.Dilalogue);
							string moveurl=CommonHelper.AttachMenuContextPageMode2Url("MoveResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							string addfolderurl=CommonHelper.AttachMenuContextPageMode2Url("AddResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							string addfileurl=CommonHelper.AttachMenuContextPageMode2Url("AddResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							string synchronizeurl=CommonHelper.AttachMenuContextPageMode2Url("SyncResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							
							// Modify, delete and move identify the folder by its parent path plus
							// its own name, with ResourceDirectory marking it as a folder.
							modifyurl=String.Format("{0}&Dialogue=false&EditTool=true&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                        modifyurl,
							                        HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.Folder.ToString()),
							                        HttpContext.Current.Server.UrlEncode(dir),
							                        HttpContext.Current.Server.UrlEncode(objChildDirectoryInfo.Name));
							structureurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                           structureurl,
							                           HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.Folder.ToString()),
							                           HttpContext.Current.Server.UrlEncode(dir),
							                           HttpContext.Current.Server.UrlEncode(objChildDirectoryInfo.Name));
							moveurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                         moveurl,
							                         HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.Folder.ToString()),
							                         HttpContext.Current.Server.UrlEncode(dir),
							                         HttpContext.Current.Server.UrlEncode(objChildDirectoryInfo.Name));
							// For add folder and add file, ParentPath is the child folder itself,
							// so new items are created inside it rather than beside it.
							addfolderurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}#UiBookmark",
							                           addfolderurl,
							                           HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.Folder.ToString()),
							                           HttpContext.Current.Server.UrlEncode(String.Format("{0}{1}/",dir,objChildDirectoryInfo.Name)));
							// Add file uses the same target page as add folder; only
							// ResourceDirectory=File tells them apart.
							addfileurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}#UiBookmark",
							                           addfileurl,
							                           HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
							                           HttpContext.Current.Server.UrlEncode(String.Format("{0}{1}/",dir,objChildDirectoryInfo.Name)));
							// Sync needs only the folder's full path, given as ResourceItem.
							synchronizeurl=String.Format("{0}&ResourceItem={1}#UiBookmark",synchronizeurl,
							                            HttpContext.Current.Server.UrlEncode(String.Format("{0}{1}/",dir,objChildDirectoryInfo.Name)));
							
							// Each link keeps the current print-friendly state.
							modifyurl=CommonHelper.AttachPrintFriendly2Url(modifyurl,PrintFriendly);
							structureurl=CommonHelper.AttachPrintFriendly2Url(structureurl,PrintFriendly);
							moveurl=CommonHelper.AttachPrintFriendly2Url(moveurl,PrintFriendly);
							addfolderurl=CommonHelper.AttachPrintFriendly2Url(addfolderurl,PrintFriendly);
							addfileurl=CommonHelper.AttachPrintFriendly2Url(addfileurl,PrintFriendly);
							synchronizeurl=CommonHelper.AttachPrintFriendly2Url(synchronizeurl,PrintFriendly);
							
							// Wired to the panel's mouseout and mouseover, so the menu stays open
							// while the pointer is over it and hides once it leaves.
							string divOutJS=String.Format("hide_free_menu(\"free_menu_panel_folder_{0}\");",CommonHelper.HtmlJavaScriptEscape(resourceid));
							string divInJS=String.Format("keep_free_menu(\"free_menu_panel_folder_{0}\");",CommonHelper.HtmlJavaScriptEscape(resourceid));
							
							//render free menu
							FreeMenuBuilder.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_folder_center' id='free_menu_panel_folder_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_folder_center' id='free_menu_panel_cell_folder_{0}'>\n",
							                             CommonHelper.HtmlEscape(resourceid),
							                             divInJS,
							                             divOutJS);
							// The menu labels come from the resource strings, with the Chinese
							// texts as defaults.
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(modifyurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_ModifyDescription","修改")));
							// The delete label opens the dialogue-mode tree URL built above.
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(structureurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_DeleteDescription","删除")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(moveurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_MoveDescription","移动到别的路径")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(addfolderurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_AddFolderDescription","添加文件夹")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(addfileurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_AddFileDescription","添加文件")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a>\n",
							                             CommonHelper.HtmlEscape(synchronizeurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_SyncResourceDescription","资源同步")));
							// Panels are collected rather than written now, so all of them land
							// after the list markup.
							FreeMenuBuilder.AppendFormat("</td></tr></table></div>");

							StringBuilder sb=new StringBuilder("");
							// The background position shifts the folder icon down to line up with
							// the drop-down icon.
							sb.Append("<li class=\"directory collapsed\" style='background-position:left 7px;'>\n");
							// Hovering the name passes the icon, panel and cell ids plus the type
							// "folder" to show_free_menu; leaving it calls hide_free_menu for the
							// same panel.
							sb.AppendFormat("<a href=\"#\" rel=\"{0}{1}/\" onmouseover='javascript:show_free_menu(\"free_menu_icon_folder_{2}\",\"free_menu_panel_folder_{2}\",\"free_menu_panel_cell_folder_{2}\",\"{3}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_folder_{2}\");'>{1}</a><img class='dropMenuIcon' id='free_menu_icon_folder_{2}' src='{4}JavaScript/jQueryFileTree/images/dropdown.gif' />\n",
							                CommonHelper.HtmlEscape(dir),
							                CommonHelper.HtmlEscape(objChildDirectoryInfo.Name),
							                CommonHelper.HtmlEscape(resourceid),
							                Free_Menu_Type_Enum.Folder.ToString().ToLower(),
							                CommonHelper.HtmlEscape(BaseUrl));
							sb.Append("</li>\n");
							Response.Write(sb.ToString());
						}
					}
				}
			}
			// Files follow the folders in the same numbering, so a page may hold the last folders
			// and the first files.
			foreach(FileInfo objFileInfo in objDirectoryInfo.GetFiles()){
				
				bool blHidden=false;
				int intApproved=0;
				
				// Only the exact text "true" or "false" (after trim and lowercase) switches
				// approval on or off; any other value leaves files without approval visible to
				// admins only.
				string resourceApprove=CommonHelper.GetOption("ResourceApprove").Trim().ToLower();
				
				// The file's physical path is turned back into a logical path, because that is the
				// key of the resource record.
				string logicalPath=CommonHelper.PhysicalPath2LogicalPath(BaseUrl,objFileInfo.FullName);
				PortalHashTable objHashParameter=new PortalHashTable("LogicalPath",logicalPath);
				// One stored-procedure call runs for every file in the folder, including files
				// outside the current page window.
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecute=new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesSelectLightWeight",objHashParameter);
				
				DataTable objDataTable=(DataTable)objExecute.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				
				// A file with no record keeps Hidden false and Approved 0.
				if(objDataTable!=null && objDataTable.Rows.Count>0){
					blHidden=CommonHelper.ReplaceNullBool(objDataTable.Rows[0]["Hidden"].ToString(),false);
					
					// A missing or non-numeric Approved value counts as unapproved when approval
					// is on and as approved when it is off.
					if(resourceApprove=="true")
						intApproved=CommonHelper.ReplaceNullInt(objDataTable.Rows[0]["Approved"].ToString(),0);
					else
						intApproved=CommonHelper.ReplaceNullInt(objDataTable.Rows[0]["Approved"].ToString(),1);
				}
				
				// Non-admins see a file only if it is not hidden and is approved or approval is
				// off; admins see every file. Example: approval "true", Approved 0 leaves it to
				// admins only.
				if((blHidden==false && (intApproved==1 || resourceApprove=="false")) || UserAdmin==1){
					// Only files that pass the filter are counted, so hidden files do not take up
					// a page slot here even though the page count included them.
					intIndex++;
					if(intIndex>=(intQueryPageSize*intPage-intQueryPageSize+1) && intIndex<=(intQueryPageSize*intPage)){
						
						//file's extension
						string ext="";
						// Extension includes the dot, so ".JPG" gives "jpg" for the ext_ class; a
						// file with no extension or a bare trailing dot gets an empty suffix.
						if(objFileInfo.Extension.Length>1)
							ext=objFileInfo.Extension.Substring(1).ToLower();
						
						string detailstyle="";
						
						//style of hidden items.
						if(blHidden){
							if(intApproved!=1 && resourceApprove=="true")
								detailstyle="style='color:#ff0000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
							else
								detailstyle="style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
						}
						else{
							if(intApproved!=1 && resourceApprove=="true")
								detailstyle="style='color:#ff0000;'";
						}
						
						
						if(!blEditTool){
							#region 富文本框中的图片、媒体和文件路径的选择器子项。
							// Holds the four picker radios for one file; it stays empty when files
							// are not selectable.
							StringBuilder sbject=new StringBuilder("");
							if(enumResourceTreeRadioOption==ResourceTreeRadioOptionEnum.File || enumResourceTreeRadioOption==ResourceTreeRadioOptionEnum.Both){
								
								//get resource logical path
								string resourceLogicalPath=String.Format("{0}{1}",dir,objFileInfo.Name);
								
								// Thumbnail, preview and full-size paths are derived from the same
								// logical path, one per radio.
								string resourceThumbnailLogicalPath=CommonHelper.ThumbnailResourceUrl(resourceLogicalPath);
								string resourceSafePreviewSafeWidthLogicalPath=CommonHelper.PreviewImageResourceUrl(resourceLogicalPath);
								string resourceOriginalLogicalPath=CommonHelper.FullSizeResourceUrl(resourceLogicalPath);
								// determine selected item.
								string checkedAttribute="";
								// Only the plain-path radio can be pre-checked; the variant radios
								// never are.
								if(CommonHelper.PathTrim(selectedItem.Trim().ToLower(),"/") == CommonHelper.PathTrim(resourceLogicalPath.Trim().ToLower(),"/"))
									checkedAttribute="checked='true'";
								// determine whether hide thumb preivew or full radiobox.
								string thumbPreviewFullStyle="";
								// Thumbnail, preview and full-size variants apply only to
								// pictures, so for other types those radios are disabled and only
								// the plain path can be picked.
								if(CommonHelper.ResourceType(objFileInfo)!=ResourceTypeEnum.Picture)
									thumbPreviewFullStyle="disabled";
								// render control.
								
								sbject.AppendFormat("<input class='radio' type='radio' name='radioResourceItem' id='radioResourceItem{0}' value='{1}' onclick='javascript:document.getElementById(\"{2}\").value=this.value;FileBrowserDialogue.FileBrowserCallBackSubmit();' {3} style='cursor:pointer;top:0px;' title='{4}' /><span style='color:#808080;'>S</span>&nbsp;",
								                    intIndex.ToString(),
								                    CommonHelper.HtmlEscape(resourceLogicalPath),
								                    hiddenReturnValueControlID,
								                    checkedAttribute,
								                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_WidthSafeVersion","安全宽度")));
								// The ids differ by prefix plus intIndex, which is unique within
								// the response. Each click copies the value and also calls
								// FileBrowserDialogue.FileBrowserCallBackSubmit, so picking a file
								// submits immediately, unlike folder radios.
								sbject.AppendFormat("<input class='radio' type='radio' name='radioResourceItem' id='radioResourceItemThumbnail{0}' value='{1}' onclick='javascript:document.getElementById(\"{2}\").value=this.value;FileBrowserDialogue.FileBrowserCallBackSubmit();' style='cursor:pointer;top:0px;' title='{3}' {4} /><span style='color:#808080;'>T</span>&nbsp;",
								                    intIndex.ToString(),
								                    CommonHelper.HtmlEscape(resourceThumbnailLogicalPath),
								                    hiddenReturnValueControlID,
								                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_ThumbnailVersion","缩略")),
								                    thumbPreviewFullStyle);
								sbject.AppendFormat("<input class='radio' type='radio' name='radioResourceItem' id='radioResourceItemPreview{0}' value='{1}' onclick='javascript:document.getElementById(\"{2}\").value=this.value;FileBrowserDialogue.FileBrowserCallBackSubmit();' style='cursor:pointer;top:0px;' title='{3}' {4} /><span style='color:#808080;'>P</span>&nbsp;",
								                    intIndex.ToString(),
								                    CommonHelper.HtmlEscape(resourceSafePreviewSafeWidthLogicalPath),
								                    hiddenReturnValueControlID,
								                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_PreviewVersion","预览")),
								                    thumbPreviewFullStyle);
								sbject.AppendFormat("<input class='radio' type='radio' name='radioResourceItem' id='radioResourceItemFull{0}' value='{1}' onclick='javascript:document.getElementById(\"{2}\").value=this.value;FileBrowserDialogue.FileBrowserCallBackSubmit();' style='cursor:pointer;top:0px;' title='{3}' {4} /><span style='color:#808080;'>F</span>&nbsp;",
								                    intIndex.ToString(),
								                    CommonHelper.HtmlEscape(resourceOriginalLogicalPath),
								                    hiddenReturnValueControlID,
								                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_FullVersion","原尺寸")),
								                    thumbPreviewFullStyle);
							}
							#endregion
							
							StringBuilder sb=new StringBuilder("");
							// The ext_ class lets the stylesheet choose an icon per file type.
							sb.AppendFormat("<li class=\"file ext_{0}\">",ext);
							// The name appears twice, as the rel path and as the link text;
							// detailstyle carries the hidden and unapproved look.
							sb.AppendFormat("<a href=\"#\" rel=\"{0}{1}\" {2}>{3}</a>{4}",
							                CommonHelper.HtmlEscape(dir),
							                CommonHelper.HtmlEscape(objFileInfo.Name),
							                detailstyle,
							                CommonHelper.HtmlEscape(objFileInfo.Name),
							                sbject.ToString());
							sb.Append("</li>\n");
							Response.Write(sb.ToString());
						}
						else{
							#region 输出列表
							// In edit mode a file menu holds only modify, delete and move; the add
							// and sync entries exist only for folders.
							string resourceid=CommonHelper.SimpleGuid();
							
							string modifyurl=CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							string structureurl=CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx",thisActivePageMenuName,PageModeEnum.Dilalogue);
							string moveurl=CommonHelper.AttachMenuContextPageMode2Url("MoveResource.aspx",thisActivePageMenuName,PageModeEnum.Management);
							
							// Same parameter shape as the folder links, but with ResourceDirectory
							// set to File.
							modifyurl=String.Format("{0}&Dialogue=false&EditTool=true&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                        modifyurl,
							                        HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
							                        HttpContext.Current.Server.UrlEncode(dir),
							                        HttpContext.Current.Server.UrlEncode(objFileInfo.Name));
							structureurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                           structureurl,
							                           HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
							                           HttpContext.Current.Server.UrlEncode(dir),
							                           HttpContext.Current.Server.UrlEncode(objFileInfo.Name));
							moveurl=String.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark",
							                         moveurl,
							                         HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
							                         HttpContext.Current.Server.UrlEncode(dir),
							                         HttpContext.Current.Server.UrlEncode(objFileInfo.Name));
							
							modifyurl=CommonHelper.AttachPrintFriendly2Url(modifyurl,PrintFriendly);
							structureurl=CommonHelper.AttachPrintFriendly2Url(structureurl,PrintFriendly);
							moveurl=CommonHelper.AttachPrintFriendly2Url(moveurl,PrintFriendly);
							
							string divOutJS=String.Format("hide_free_menu(\"free_menu_panel_file_{0}\");",CommonHelper.HtmlJavaScriptEscape(resourceid));
							string divInJS=String.Format("keep_free_menu(\"free_menu_panel_file_{0}\");",CommonHelper.HtmlJavaScriptEscape(resourceid));
							
							// File panels use "file" in their ids and classes, so they never
							// collide with folder panels built from another GUID.
							FreeMenuBuilder.AppendFormat("<div style='width:0px;height:0px;'><table class='free_menu_panel_file_center' id='free_menu_panel_file_{0}' cellspacing='0' cellpadding='0' onmouseover='javascript:{1}' onmouseout='javascript:{2}'><tr><td class='free_menu_panel_file_center' id='free_menu_panel_cell_file_{0}'>\n",
							                             CommonHelper.HtmlEscape(resourceid),
							                             divInJS,
							                             divOutJS);
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(modifyurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_ModifyDescription","修改")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a><br/>\n",
							                             CommonHelper.HtmlEscape(structureurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_DeleteDescription","删除")));
							FreeMenuBuilder.AppendFormat("<a style='line-height:26px;' href='{0}'>{1}</a>\n",
							                             CommonHelper.HtmlEscape(moveurl),
							                             CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_MoveDescription","移动到别的路径")));
							FreeMenuBuilder.AppendFormat("</td></tr></table></div>");
														
							StringBuilder sb=new StringBuilder("");
							// The background offset matches the folder rows so icons line up with
							// the drop-down image.
							sb.AppendFormat("<li class=\"file ext_{0}\" style='background-position:left 7px;'>\n",ext);
							// Hover passes "file" as the menu type; detailstyle is applied to the
							// anchor here too.
							sb.AppendFormat("<a href=\"#\" rel=\"{0}{1}\" onmouseover='javascript:show_free_menu(\"free_menu_icon_file_{2}\",\"free_menu_panel_file_{2}\",\"free_menu_panel_cell_file_{2}\",\"{3}\");' onmouseout='javascript:hide_free_menu(\"free_menu_panel_file_{2}\");' {4}>{5}</a><img class='dropMenuIcon' id='free_menu_icon_file_{2}' src='{6}JavaScript/jQueryFileTree/images/dropdown.gif' />\n",
							                CommonHelper.HtmlEscape(dir),
							                CommonHelper.HtmlEscape(objFileInfo.Name),
							                CommonHelper.HtmlEscape(resourceid),
							                Free_Menu_Type_Enum.File.ToString().ToLower(),
							                detailstyle,
							                CommonHelper.HtmlEscape(objFileInfo.Name),
							                CommonHelper.HtmlEscape(BaseUrl));
							sb.Append("</li>\n");
							Response.Write(sb.ToString());
						}
						#endregion
					}
				}
			}
			#region 输出文件数量分页
			// Paging links appear only when there is more than one page.
			if(intTotalPage>1){
				StringBuilder sb=new StringBuilder("");
				sb.Append("<li class=\"paging collapsed\">\n");
				// Each link's rel is the folder path with a page marker, for example
				// "Resource/Images<%p2%>/", which on click is posted as dir and parsed above for
				// the page number.
				for(int i=1;i<=intTotalPage;i++){
					// The current page gets the activePaging class so it can be styled apart from
					// the others.
					if(i==intPage)
						sb.AppendFormat("<a class=\"activePaging\" href=\"#\"  rel=\"{0}<%p{1}%>/\" style=\"border:solid 1px #c0c0c0;\">{1}</a> \n",CommonHelper.PathTrim(dir,"/"),i);
					else
						sb.AppendFormat("<a class=\"paging\" href=\"#\"  rel=\"{0}<%p{1}%>/\" style=\"border:solid 1px #c0c0c0;\">{1}</a> \n",CommonHelper.PathTrim(dir,"/"),i);
				}
				sb.Append("</li>\n");
				Response.Write(sb.ToString());
			}
			#endregion
			// Closes the ul only when this request opened it, that is, when the request had no
			// page marker.
			if(!Regex.IsMatch(requestDir,"\\<\\%p\\d+\\%\\>",RegexOptions.IgnoreCase)){
				Response.Write("</ul>");
			}
			
			// Menu panels are written after the list closes so they are not nested inside it;
			// nothing is written when no menus were built.
			string s=FreeMenuBuilder.ToString();
			if(s.Trim().Length>0)				
				Response.Write(s);
		}
		#endregion

		/// <summary>
		/// Both paths are resolved, trimmed of trailing separators and given exactly one, so
		/// "D:\site\ResourceOld" does not pass as being inside "D:\site\Resource" while the root
		/// itself does; the prefix test ignores case.
		/// </summary>
		private static bool IsWithinDirectory(string path,string basePath){
			string fullPath=Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar,Path.AltDirectorySeparatorChar)+Path.DirectorySeparatorChar;
			string fullBase=Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar,Path.AltDirectorySeparatorChar)+Path.DirectorySeparatorChar;
			return fullPath.StartsWith(fullBase,StringComparison.OrdinalIgnoreCase);
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 页面框架初始化。
		/// </summary>
		private void PageFrameInitialization(){
			
		}
		
		/// <summary>
		/// 开标
		/// </summary>
		private void PageFrameOpen(){
			// Writes what PageOpen.Render(true) returns straight into the response.
			Response.Write(PageOpen.Render(true));
		}

		/// <summary>
		/// 封装页面为标准框架，关标
		/// </summary>
		private void PageFrameClose(){
			// Writes what PageClose.Render(true) returns straight into the response.
			Response.Write(PageClose.Render(true));
		}
		
		/// <summary>
		/// InitializeComponent wires Page_Load and sets the access flags: a Token query value that
		/// matches the active menu name drops the login and admin requirements; otherwise login and
		/// admin-editor rights are required.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the Load handler and the access flags are already
			// set when the base class initialises.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			
			if(CommonHelper.ActivePageMenuNameMatchToken(ActivePageMenuName,GetQueryString("Token")))
			{
				NeedLogin=false;
				NeedAdmin=false;
				NeedAdminEditor=false;
				
			}
			else{
				NeedLogin=true;
				NeedAdmin=false;
				NeedAdminEditor=true;
			}
		}
		#endregion
	}
}
