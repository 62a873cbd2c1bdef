/*
 * Lists resources for the current user filtered by ApproveQueryFlag, using the
 * ResourcesApproveQuery stored procedure. The constructor stores the flag and page size, then
 * PropertyInit sets the procedure name, its parameters and the query string kept across paging.
 * Render runs the query through the base Execute and builds links to the modify and approve pages
 * that carry the current flag, sort and paging state. It then adds the grid columns and hands off
 * to base.Render. GetResult calls the same procedure directly with paging and sort parameters and
 * returns the files on disk that its rows point to.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Collections;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.BL.Admin.Resource
{
    //// 资源审核查询
    public class ResourceApproveQuery : QueryBase
    {
        public String ResourcePhysicalPath
        {
            get { return mResourcePhysicalPath; }
            set { mResourcePhysicalPath = value; }
        }

        /// <summary>
        /// Zero and nonzero pick different grid layouts in Render; the value is also sent to the
        /// stored procedure and echoed in every link.
        /// </summary>
        public Int32 ApproveQueryFlag
        {
            get { return mApproveQueryFlag; }
            set { mApproveQueryFlag = value; }
        }

        /// <summary>
        /// Zero means keep the base class page size; any other value overrides it in PropertyInit
        /// and again in GetResult.
        /// </summary>
        public Int32 PageSize
        {
            get { return mPageSize; }
            set { mPageSize = value; }
        }

        private String mResourcePhysicalPath = String.Empty;

        private Int32 mApproveQueryFlag = 0;

        private Int32 mPageSize = 0;

        public ResourceApproveQuery()
        {
            //// Default constructor

        }

        public ResourceApproveQuery(String pUserName, 
                                    String pBaseUrl, 
                                    String pThisContextPage,
                                    String pClientImagesLogicalPath,
                                    Int32 pPageSize, 
                                    Int32 pCurrentPage,
                                    String pOrderBy, 
                                    String pOrderByOrder, 
                                    PageModeEnum pPageMode,
                                    String pTitle,
                                    Boolean pPrintFriendly, 
                                    String pResourcePhysicalPath, 
                                    Int32 pApproveQueryFlag)
            : base(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pCurrentPage, pOrderBy, pOrderByOrder, pPageMode, pTitle, pPrintFriendly)
        {
            //// Constructor

            mResourcePhysicalPath = pResourcePhysicalPath;

            mApproveQueryFlag = pApproveQueryFlag;

            mPageSize = pPageSize;

            // Runs after the fields are assigned because it reads them to build the procedure
            // parameters and the persisted query string.
            PropertyInit();
        }

        private void PropertyInit()
        {
            if (mPageSize != 0) base.PageSize = mPageSize;

            StoredProcedureName = "ResourcesApproveQuery";

            StoredProcedureParameterValues = new PortalHashTable();

            // Only User and ApproveQueryFlag are added to the parameters here; GetResult builds
            // its own fuller set.
            StoredProcedureParameterValues.Add("User", UserName);
            StoredProcedureParameterValues.Add("ApproveQueryFlag", mApproveQueryFlag);

            // With flag 1 and page size 20 this gives "&ApproveQueryFlag=1&PageSize=20". A page
            // size of 0 is persisted as 0 even though the base default is in use.
            QueryPersistString = String.Format("&ApproveQueryFlag={0}&PageSize={1}", mApproveQueryFlag.ToString(),
                                                                                     mPageSize);
        }

        /// <summary>
        /// Execute runs before any column is added. The columns are added only when PortalDataGrid
        /// is set, and each call appends them again.
        /// </summary>
        public override String Render()
        {
            //// 先执行一次真正的查询

            Execute();


            String modifyResourceUrl = CommonHelper.AttachMenuContextPageMode2Url(
                                            String.Format("{0}Admin/Resource/ModifyResource.aspx", BaseUrl), 
                                                                                   CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), 
                                                                                   PageModeEnum.UI);

            // Flag 1, page size 20 and current page 2 append
            // "&ApproveQueryFlag=1&...&PageSize=20&CurrentPage=2". OrderBy and OrderByOrder are
            // URL-encoded so spaces or ampersands in them stay inside their parameter.
            modifyResourceUrl = String.Format("{0}&Dialogue=true&EditTool=false&RenderEmbed=False&FromResourceApproveQuery=True&ApproveQueryFlag={1}&OrderBy={2}&OrderByOrder={3}&PageSize={4}&CurrentPage={5}", 
                                               modifyResourceUrl,
                                               mApproveQueryFlag,
                                               HttpContext.Current.Server.UrlEncode(OrderBy),
                                               HttpContext.Current.Server.UrlEncode(OrderByOrder),
                                               mPageSize,
                                               CurrentPage);


            String approveResourceUrl = CommonHelper.AttachMenuContextPageMode2Url(
                                            String.Format("{0}Admin/Resource/ApproveResource.aspx", BaseUrl),
                                                                                   CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), 
                                                                                   PageModeEnum.UI);

            // Unlike the modify link, this one carries no Dialogue, EditTool or RenderEmbed flags,
            // only the list state to return to.
            approveResourceUrl = String.Format("{0}&FromResourceApproveQuery=True&ApproveQueryFlag={1}&OrderBy={2}&OrderByOrder={3}&PageSize={4}&CurrentPage={5}", 
                                                approveResourceUrl,
                                                mApproveQueryFlag,
                                                HttpContext.Current.Server.UrlEncode(OrderBy),
                                                HttpContext.Current.Server.UrlEncode(OrderByOrder),
                                                mPageSize,
                                                CurrentPage);


            if (PortalDataGrid != null)
            {
                // The two branches build the same title, approve icon and file date columns; a
                // nonzero flag adds the ApprovedBy column as well.
                if (mApproveQueryFlag != 0)
                {
                    // The title link sets the iFrameLightbox source to the modify URL plus a File
                    // parameter built from the row's LogicalPath, then opens the lightbox. The URL
                    // is HTML-escaped because it sits inside an attribute.
                    PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Title", "标题"), 
                                                                                                 "Title", 
                                                                                                 String.Format("<a class='GridTitle' href='javascript:document.getElementById(\"iFrameLightbox\").src=\"{0}&File=<%HtmlEscapeUrlEncode([%LogicalPath%])%>\";LightboxOn(true);' title='<%HtmlEscape([%LogicalPath%])%>'>[%Title%]</a>", CommonHelper.HtmlEscape(modifyResourceUrl))));

                    // Untitled icon column whose image path is ClientImagesLogicalPath plus the
                    // approve icon name. This link passes the path as Name rather than File.
                    PortalDataGrid.GridColumns.Add(new GridColumn(String.Empty,
																  String.Format("<a class='GridTitle' href='javascript:document.getElementById(\"iFrameLightbox\").src=\"{0}&Name=<%HtmlEscapeUrlEncode([%LogicalPath%])%>\";LightboxOn(true);'><img src='{1}{2}' alt='{3}' title='{3}' style='border:0px;' /></a>", 
																	            CommonHelper.HtmlEscape(approveResourceUrl),
																				CommonHelper.HtmlEscape(ClientImagesLogicalPath),
																				CommonHelper.HtmlEscape(CommonHelper.SystemElementApproveIconNaming()),
																				CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Approve", "审核")))));

                    PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("ResourceApproveQuery_CS_Render_FileDate", "文件日期"), "FileDate", "[%FileDate%]"));

                    PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_ApprovedBy", "审核者"), "ApprovedBy", "[%ApprovedBy%]"));
                }
                else
                {
                    PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Title", "标题"),
                                                                                                 "Title",
                                                                                                 String.Format("<a class='GridTitle' href='javascript:document.getElementById(\"iFrameLightbox\").src=\"{0}&File=<%HtmlEscapeUrlEncode([%LogicalPath%])%>\";LightboxOn(true);' title='<%HtmlEscape([%LogicalPath%])%>'>[%Title%]</a>", CommonHelper.HtmlEscape(modifyResourceUrl))));

                    PortalDataGrid.GridColumns.Add(new GridColumn(String.Empty,
																  String.Format("<a class='GridTitle' href='javascript:document.getElementById(\"iFrameLightbox\").src=\"{0}&Name=<%HtmlEscapeUrlEncode([%LogicalPath%])%>\";LightboxOn(true);'><img src='{1}{2}' alt='{3}' title='{3}' style='border:0px;' /></a>",
                                                                                CommonHelper.HtmlEscape(approveResourceUrl),
                                                                                CommonHelper.HtmlEscape(ClientImagesLogicalPath),
                                                                                CommonHelper.HtmlEscape(CommonHelper.SystemElementApproveIconNaming()),
                                                                                CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeApproveQuery_CS_Render_Approve", "审核")))));

                    PortalDataGrid.GridColumns.Add(new GridColumn(CommonHelper.GetResourceString("ResourceApproveQuery_CS_Render_FileDate", "文件日期"), "FileDate", "[%FileDate%]"));
                }
            }
 
            RenderUiBookmark = false;

            RenderUiBookmarkOnUrl = true;

            return base.Render();
        }

        /// <summary>
        /// Returns FileInfo objects rather than grid markup and does not use the base Execute or
        /// Render.
        /// </summary>
        public ArrayList GetResult()
        {
            ArrayList results = new ArrayList();

            try
            {
                // The page size override is applied again here because this path does not go
                // through Render.
                if (mPageSize != 0) base.PageSize = mPageSize;

                PortalHashTable httpPersistedParameterValues = new PortalHashTable("User", UserName);

                httpPersistedParameterValues.Add("ApproveQueryFlag", mApproveQueryFlag);
                // Sends base.PageSize, which is the base default when mPageSize is 0, unlike
                // QueryPersistString which sends the raw 0.
                httpPersistedParameterValues.Add("PageSize", base.PageSize);
                httpPersistedParameterValues.Add("CurrentPage", CurrentPage);
                httpPersistedParameterValues.Add("OrderBy", OrderBy);
                httpPersistedParameterValues.Add("OrderByOrder", OrderByOrder);

                PortalComponent.BL.DataAccess.ExecuteStoredProcedure executeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, 
                                                                                                                               "ResourcesApproveQuery", 
                                                                                                                               httpPersistedParameterValues);

                // The result is cast to DataTable since the DataTable return type is requested.
                DataTable returnValue = (DataTable)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                if (returnValue != null && returnValue.Rows.Count > 0)
                {
                    foreach (DataRow row in returnValue.Rows)
                    {
                        // Each row's LogicalPath is taken as a site-relative path and mapped to
                        // disk on the next line.
                        String logicalPath = CommonHelper.ReplaceNullString(row["LogicalPath"].ToString());

                        FileInfo fileInfo = new FileInfo(HttpContext.Current.Server.MapPath(logicalPath));

                        // Rows whose file no longer exists on disk are skipped, so the list can be
                        // shorter than the row count.
                        if (fileInfo != null && fileInfo.Exists) results.Add(fileInfo);
                    }
                }
            }
            catch
            {
            }

            // The list is empty when the procedure returned no rows or none of the files exist.
            // When any step throws, it holds only the files collected before that point.
            return results;
        }
    }
}
