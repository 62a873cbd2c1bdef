/*
 * Builds a two-tab admin page for syncing resources between the disk and the database. One tab
 * lists the files found under the `ResourceItem` folder on disk. The other lists the rows returned
 * by the `ResourcesSelectLightWeight` stored procedure. Each tab renders its items as list entries
 * with class 'wait', Start/Stop buttons, and an inline script. That script calls
 * `SyncResource.aspx` once per item, one after another, and sets each entry's class to the
 * response text; `RenderCss` styles those classes. `Render` builds both tab bodies right away, so
 * `BaseUrl`, `ResourceItem` and `ResourceLogicalPath` must be set before it is called.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using System.Web;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Admin.Resource
{	///<summary>
	///ResourceSyncUI
	///</summary>
	public class ResourceSyncUI:PortalComponentBase
	{
		/// <summary>
		/// Image folder path handed to the `PortalTab` control.
		/// </summary>
		private string mClientImagesLogicalPath="";
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath=value;}
		}
		/// <summary>
		/// Prefix removed from the start of `ResourceItem` for the disk tab heading. For example,
		/// "/Res/" with `ResourceItem` "/Res/photos" shows "photos".
		/// </summary>
		private string mResourceLogicalPath="";
		public string ResourceLogicalPath
		{
			get{return mResourceLogicalPath;}
			set{mResourceLogicalPath=value;}
		}
		/// <summary>
		/// Virtual path of the folder scanned on disk. It goes through `Server.MapPath`, so it must
		/// be a virtual path the application can map.
		/// </summary>
		private string mResourceItem="";
		public string ResourceItem
		{
			get{return mResourceItem;}
			set{mResourceItem=value;}
		}
		public ResourceSyncUI()
		{
		}
		/// <summary>
		/// Sets the inherited user, URL and context fields, then the three local paths. The
		/// parameterless constructor leaves all three paths empty.
		/// </summary>
		public ResourceSyncUI(string pUserName,string pBaseUrl,string pThisContextPage,
                              string pClientImagesLogicalPath,string pResourceLogicalPath,
                              string pResourceItem)
		{
			this.UserName=pUserName;
			this.BaseUrl=pBaseUrl;
			this.ThisContextPage=pThisContextPage;
			this.mClientImagesLogicalPath=pClientImagesLogicalPath;
			this.mResourceLogicalPath=pResourceLogicalPath;
			this.mResourceItem=pResourceItem;
		}
		public string Render()
		{
			StringBuilder sb=new StringBuilder("");

			sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

			sb.Append(this.RenderCss());

			// The four lists are parallel: index 0 of each describes the disk tab and index 1 the
			// database tab. Entries must be added to every list in the same order.
			ArrayList TabCommandNameCollection=new ArrayList();
			ArrayList TabTextCollection=new ArrayList();
			ArrayList TabToolTipCollection=new ArrayList();
			ArrayList TabPageControlHtmlCollection=new ArrayList();

			TabCommandNameCollection.Add("ResourceSyncDatabase");
			// The tab text and tooltip share one resource key, so they always read the same.
			TabTextCollection.Add(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_ResourceSyncDatabase","资源库同步数据库"));
			TabToolTipCollection.Add(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_ResourceSyncDatabase","资源库同步数据库"));
			TabPageControlHtmlCollection.Add(this.RenderResourceSyncDatabase());

			TabCommandNameCollection.Add("DatabaseSyncResource");
			TabTextCollection.Add(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_DatabaseSyncResource","数据库同步资源库"));
			TabToolTipCollection.Add(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_DatabaseSyncResource","数据库同步资源库"));
			TabPageControlHtmlCollection.Add(this.RenderDatabaseSyncResource());

			// The last argument picks "ResourceSyncDatabase" as the tab shown first. It must match
			// one of the command names added above.
			PortalComponent.UI.PortalInput.PortalTab TabPage=new PortalComponent.UI.PortalInput.PortalTab(this.BaseUrl,this.mClientImagesLogicalPath,
												"ResourceSync",
												TabCommandNameCollection,
												TabTextCollection,
												TabToolTipCollection,
												TabPageControlHtmlCollection,
												"ResourceSyncDatabase");
			sb.Append(TabPage.Render());

			return sb.ToString();
		}
		/// <summary>
		/// Lists the files under `ResourceItem`, each with its index and full physical path, and
		/// emits the script that syncs them one by one into the database.
		/// </summary>
		private string RenderResourceSyncDatabase()
		{
			string ReturnValue="";

			try
			{
				StringBuilder sb=new StringBuilder("");

				ArrayList DirectoryCollection=new ArrayList();
                // Fills `DirectoryCollection` with the entries cast to `FileInfo` below. What the
                // third argument does is up to `DirectoryGetFiles`.
                CommonHelper.DirectoryGetFiles(HttpContext.Current.Server.MapPath(this.mResourceItem),"*",
                                               "_random_,_thumb_,_full_,_preview_",
                                               ref DirectoryCollection);

                sb.AppendFormat("<table {0}>\n",
                                "width='100%' border='0' cellspacing='0' cellpadding='14'");

				// `i` advances for every collection entry, including entries skipped below, so the
				// id 'resourceN' always equals the entry's position in `DirectoryCollection`.
				int i=0;
				int CountResourceSyncDatabase=0;
				if(DirectoryCollection!=null)
				{
					CountResourceSyncDatabase=DirectoryCollection.Count;
				}

				// The `^` anchor together with `Regex.Escape` removes only a leading match of the
				// resource path, ignoring case. Dots and other regex characters in the path are
				// matched literally. The span shows the total count until the script replaces it
				// with "n/total".
				sb.AppendFormat("<tr><td class='GridTitle GridShrink' {0}>{1}&nbsp;(&nbsp;<span id='spanResourceSyncDatabaseProgress'>{2}</span>&nbsp;)</td></tr>\n",
								CommonHelper.TableCellBorderWidthStyle("TBRL"),
								Regex.Replace(this.mResourceItem,string.Format("^{0}",Regex.Escape(this.mResourceLogicalPath)),"",RegexOptions.IgnoreCase),
								CountResourceSyncDatabase);

                sb.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                                CommonHelper.TableCellBorderWidthStyle("RL"));
                sb.Append("<span class='Code' style='height:300px;overflow:scroll;'>\n");

                sb.Append("<ul class='sync'>\n");
                if (DirectoryCollection!=null)
                {
	                FileInfo SingleResource;
                    foreach(object SingleResourceObject in DirectoryCollection)
                    {
                        // An entry that is not a `FileInfo` throws `InvalidCastException`, which
                        // the catch below rethrows.
                        SingleResource=(FileInfo)SingleResourceObject;
		                // Files that vanished between scanning and rendering are left out of the
		                // list.
		                if(SingleResource != null && SingleResource.Exists)
		                {
			                // The title attribute carries the full physical path, which the script
			                // sends to the server. It is escaped for use as an attribute, while
			                // the visible file name is HTML-encoded.
			                sb.AppendFormat("<li class='wait' id='resource{0}' title='{1}'>{2}</li>\n",
							                i,
							                CommonHelper.HtmlEscape(SingleResource.FullName),
							                HttpUtility.HtmlEncode(SingleResource.Name));
		                }
		                i++;
                    }
                }
                sb.Append("</ul>\n");

                sb.Append("</span>\n");
                sb.Append("</td></tr>\n");

                // The Stop button starts disabled; the script enables it when a run begins and
                // disables it again on stop.
                sb.AppendFormat("<tr><td class='GridNormal' {0}><input class='btn' type='button' name='buttonResourceSyncDatabaseStart' id='buttonResourceSyncDatabaseStart' value='{1}' onclick='javascript:ResourceSyncDatabase();'  /><input class='btn' type='button' name='buttonResourceSyncDatabaseStop' id='buttonResourceSyncDatabaseStop' value='{2}' disabled onclick='javascript:ResourceSyncDatabaseSetStop();' /></td></tr>\n",
                                CommonHelper.TableCellBorderWidthStyle("BRL"),
                                CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_SyncStart", "开始同步")),
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_SyncStop","结束同步")));

                //description
				sb.AppendFormat("<tr><td class='GridTitle' {0}>{1}</td></tr>\n",
								CommonHelper.TableCellBorderWidthStyle("BRL"),
                                CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_ResourceSyncDatabaseDescription","说明"));
				sb.Append("</table>\n");
				sb.Append("\n\n");

                sb.Append("<script type='text/javascript'> \n");
                sb.Append("<!-- <![CDATA[ \n");
                // Serial is the index of the next item to send, Total is the count fixed at render
                // time, and Stop is set by the Stop button.
                sb.Append("var ResourceSyncDatabaseSerial=0; \n");
                sb.AppendFormat("var ResourceSyncDatabaseTotal={0}; \n",
                                CountResourceSyncDatabase);
                sb.Append("var ResourceSyncDatabaseStop=false; \n");
                sb.Append("function ResourceSyncDatabase() \n");
                sb.Append("{ \n");

                sb.Append("ResourceSyncDatabaseStop=false; \n");
                sb.Append("$(\"#buttonResourceSyncDatabaseStop\").removeAttr(\"disabled\"); \n");
                sb.Append("$(\"#buttonResourceSyncDatabaseStart\").attr(\"disabled\",true); \n");

                // Each call handles exactly one item: the list entry whose id suffix equals the
                // current serial.
                sb.Append("var ResourceId=\"#resource\" + ResourceSyncDatabaseSerial; \n");
                // The path is URI-encoded so that separators, spaces and '&' survive inside the
                // query string.
                sb.AppendFormat("var AjaxUrl=\"{0}Admin/Resource/SyncResource.aspx?PageMode=ResourceSyncDatabase&ResourceItem=\" + encodeURIComponent($(ResourceId).attr(\"title\")); \n",
                                this.BaseUrl);
                sb.Append("$.ajax \n");
                sb.Append("({ \n");
                sb.Append("type:\"GET\", \n");
                sb.Append("url:AjaxUrl, \n");
                // The next request is sent only from this success callback, so requests run one at
                // a time in list order. A failed request ends the chain with the Stop button still
                // enabled.
                sb.Append("success:function(msg) \n");
                sb.Append("{ \n");
                sb.Append("ResourceSyncDatabaseSerial++; \n");
                // The response text becomes the entry's class. `RenderCss` styles wait, ok,
                // orphan, error and dim.
                sb.Append("$(ResourceId).attr(\"class\",msg); \n");
                sb.Append("$(\"#spanResourceSyncDatabaseProgress\").text(ResourceSyncDatabaseSerial + \"/\" + ResourceSyncDatabaseTotal); \n");
                // Trace with Total 3: after the first success Serial is 1 and 1<=2, so it
                // continues; after the third success Serial is 3 and 3<=2 is false, so the chain
                // ends.
                sb.Append("if (ResourceSyncDatabaseSerial<=ResourceSyncDatabaseTotal-1 && ResourceSyncDatabaseStop==false) \n");
                sb.Append("{ \n");
                sb.Append("ResourceSyncDatabase(); \n");
                sb.Append("} \n");
                // Traced with Total 3, this disables Stop once Serial reaches 2, after the second
                // item returns.
                sb.Append("if (ResourceSyncDatabaseSerial>=ResourceSyncDatabaseTotal-1) \n");
                sb.Append("{ \n");
                sb.Append("$(\"#buttonResourceSyncDatabaseStop\").attr(\"disabled\",true); \n");
                sb.Append("} \n");
                sb.Append("} \n");
                sb.Append("}) \n");
                sb.Append("} \n");
                // Stop only sets a flag that the success callback checks. The request already in
                // flight still finishes and recolours its item. Pressing Start again resumes from
                // the current Serial, not from zero.
                sb.Append("function ResourceSyncDatabaseSetStop() \n");
                sb.Append("{ \n");
                sb.Append("ResourceSyncDatabaseStop=true; \n");
                sb.Append("$(\"#buttonResourceSyncDatabaseStop\").attr(\"disabled\",true); \n");
                sb.Append("$(\"#buttonResourceSyncDatabaseStart\").removeAttr(\"disabled\"); \n");
                sb.Append("} \n");
                sb.Append("// ]]> --> \n");
                sb.Append("</script> \n\n");

				ReturnValue=sb.ToString();
			}
			catch(Exception ex)
			{
				ReturnValue="";
				throw ex;
			}

			return ReturnValue;
		}
        /// <summary>
        /// Lists the records from the stored procedure, each with its index and logical path, and
        /// emits the script that syncs them one by one from the database back to the resource
        /// store.
        /// </summary>
        private string RenderDatabaseSyncResource()
        {
            string ReturnValue = "";

            try
            {
                StringBuilder sb = new StringBuilder("");

                // Runs the stored procedure on the built-in connection. Each returned row must
                // have `LogicalPath` and `Title` columns, or the indexers below throw.
                ExecuteStoredProcedure ExecuteSql = new ExecuteStoredProcedure(
                    CommonHelper.BuiltInConnectionString,
                    "ResourcesSelectLightWeight");
                DataTable RecordTable = (DataTable)ExecuteSql.Execute(
                    ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                sb.AppendFormat("<table {0}>\n",
                                "width='100%' border='0' cellspacing='0' cellpadding='14'");
                
                int i = 0;
                int CountDatabaseSyncResource = 0;
                // A null table gives a count of zero and an empty list, so a Start click then
                // finds no '#record0'.
                if (RecordTable != null)
                {
                    CountDatabaseSyncResource = RecordTable.Rows.Count;
                }

                sb.AppendFormat("<tr><td class='GridTitle GridShrink' {0}>&nbsp;(&nbsp;<span id='spanDatabaseSyncResourceProgress'>{1}</span>&nbsp;)</td></tr>\n",
                                CommonHelper.TableCellBorderWidthStyle("TBRL"),
                                CountDatabaseSyncResource);

                sb.AppendFormat("<tr><td class='GridNormal' {0}>\n",
                                CommonHelper.TableCellBorderWidthStyle("RL"));
                sb.Append("<span class='Code' style='height:300px;overflow:scroll;'>\n");

                sb.Append("<ul class='sync'>\n");
                if (RecordTable != null)
                {
                    foreach (DataRow SingleRow in RecordTable.Rows)
                    {
                        string LogicalPath = CommonHelper.ReplaceNullString(SingleRow["LogicalPath"].ToString());
                        string Title = CommonHelper.ReplaceNullString(SingleRow["Title"].ToString());
                        if (Title.Trim().Length == 0)
                        {
                            // When the title is blank, the last path segment after the final '/'
                            // is used. For example, "/Res/docs/a.pdf" gives "a.pdf"; a path ending
                            // in '/' or with no '/' gives an empty title.
                            Title = Regex.Match(LogicalPath, @"(?<=\/)[^\/]+$", RegexOptions.IgnoreCase).Value;
                        }
                        // The 'record' id prefix keeps these entries apart from the disk tab's
                        // 'resource' ids, since both tabs are on one page.
                        sb.AppendFormat("<li class='wait' id='record{0}' title='{1}'>{2}</li>\n",
                                        i,
                                        CommonHelper.HtmlEscape(LogicalPath),
                                        HttpUtility.HtmlEncode(Title));
                        i++;
                    }
                }
                sb.Append("</ul>\n");

                sb.Append("</span>\n");
                sb.Append("</td></tr>\n");

                sb.AppendFormat("<tr><td class='GridNormal' {0}><input class='btn' type='button' name='buttonDatabaseSyncResourceStart' id='buttonDatabaseSyncResourceStart' value='{1}' onclick='javascript:DatabaseSyncResource();' /><input class='btn' type='button' name='buttonDatabaseSyncResourceStop' id='buttonDatabaseSyncResourceStop' value='{2}' disabled onclick='javascript:DatabaseSyncResourceSetStop();' /></td></tr>\n",
                                CommonHelper.TableCellBorderWidthStyle("BRL"),
                                CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_SyncStart", "开始同步")),
                                CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_SyncStop", "结束同步")));

                //description
                sb.AppendFormat("<tr><td class='GridTitle' {0}>{1}</td></tr>\n",
                                CommonHelper.TableCellBorderWidthStyle("BRL"),
                                CommonHelper.GetResourceString("ResourceSyncUI_CS_Render_DatabaseSyncResourceDescription", "说明"));
                sb.Append("</table>\n");
                sb.Append("\n\n");

                // This script mirrors the disk tab's script but uses its own
                // DatabaseSyncResource-prefixed globals and functions, so both can live on the
                // page. It sends each logical path with PageMode=DatabaseSyncResource.
                sb.Append("<script type='text/javascript'> \n");
                sb.Append("<!-- <![CDATA[ \n");
                sb.Append("var DatabaseSyncResourceSerial=0; \n");
                sb.AppendFormat("var DatabaseSyncResourceTotal={0}; \n",
                                CountDatabaseSyncResource);
                sb.Append("var DatabaseSyncResourceStop=false; \n");
                sb.Append("function DatabaseSyncResource() \n");
                sb.Append("{ \n");

                sb.Append("DatabaseSyncResourceStop=false; \n");
                sb.Append("$(\"#buttonDatabaseSyncResourceStop\").removeAttr(\"disabled\"); \n");
                sb.Append("$(\"#buttonDatabaseSyncResourceStart\").attr(\"disabled\",true); \n");

                sb.Append("var ResourceId=\"#record\" + DatabaseSyncResourceSerial; \n");
                sb.AppendFormat("var AjaxUrl=\"{0}Admin/Resource/SyncResource.aspx?PageMode=DatabaseSyncResource&ResourceItem=\" + encodeURIComponent($(ResourceId).attr(\"title\")); \n",
                                this.BaseUrl);
                sb.Append("$.ajax \n");
                sb.Append("({ \n");
                sb.Append("type:\"GET\", \n");
                sb.Append("url:AjaxUrl, \n");
                sb.Append("success:function(msg) \n");
                sb.Append("{ \n");
                sb.Append("DatabaseSyncResourceSerial++; \n");
                sb.Append("$(ResourceId).attr(\"class\",msg); \n");
                sb.Append("$(\"#spanDatabaseSyncResourceProgress\").text(DatabaseSyncResourceSerial + \"/\" + DatabaseSyncResourceTotal); \n");
                sb.Append("if (DatabaseSyncResourceSerial<=DatabaseSyncResourceTotal-1 && DatabaseSyncResourceStop==false) \n");
                sb.Append("{ \n");
                sb.Append("DatabaseSyncResource(); \n");
                sb.Append("} \n");
                sb.Append("if (DatabaseSyncResourceSerial>=DatabaseSyncResourceTotal-1) \n");
                sb.Append("{ \n");
                sb.Append("$(\"#buttonDatabaseSyncResourceStop\").attr(\"disabled\",true); \n");
                sb.Append("} \n");
                sb.Append("} \n");
                sb.Append("}) \n");
                sb.Append("} \n");
                sb.Append("function DatabaseSyncResourceSetStop() \n");
                sb.Append("{ \n");
                sb.Append("DatabaseSyncResourceStop=true; \n");
                sb.Append("$(\"#buttonDatabaseSyncResourceStop\").attr(\"disabled\",true); \n");
                sb.Append("$(\"#buttonDatabaseSyncResourceStart\").removeAttr(\"disabled\"); \n");
                sb.Append("} \n");
                sb.Append("// ]]> --> \n");
                sb.Append("</script> \n\n");

                ReturnValue = sb.ToString();
            }
            catch (Exception ex)
            {
                ReturnValue = "";
                throw ex;
            }

            return ReturnValue;
        }
        /// <summary>
        /// Styles keyed by the list-entry classes: 'wait' at render time, and whatever class names
        /// the sync responses assign. `ul.sync` removes the default indent.
        /// </summary>
        private string RenderCss()
		{
			StringBuilder sb=new StringBuilder("");

			sb.Append("<style type='text/css'> \n");
            sb.Append("ul.sync{margin-left:0px;padding-left:0px;list-style-position:inside;} \n");
            sb.Append("li.wait{list-style-type:circle;color:#808080;} \n");
            sb.Append("li.ok{list-style-type:disc;color:#008000;} \n");
            sb.Append("li.orphan{list-style-type:disc;color:#808080;text-decoration:line-through;} \n");
            sb.Append("li.error{list-style-type:disc;color:#ff0000;} \n");
            sb.Append("li.dim{list-style-type:disc;color:#c0c0c0;} \n");
            sb.Append("input.btn{width:80px;height:25px;float:left;margin-right:10px;} \n");
			sb.Append("</style> \n\n");

			return sb.ToString();
		}
	}
}
