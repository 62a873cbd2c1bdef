/*
 * Builds the HTML that shows one uploaded resource file (a picture, Flash movie, web video, web
 * audio, Windows Media, RealMedia, QuickTime or downloadable/zip file) as a tabbed panel. The
 * single method maps the logical path to a physical file and stops with an empty string if it is
 * blank or missing. Otherwise it measures the preview image, the preview video and the original,
 * fitting each into a 450 by 237 pixel box, and picks a branch by resource type. Each branch fills
 * four parallel lists (tab caption id, title, tooltip, HTML) and hands them to PortalTab. The
 * lightbox flag decides whether Info, Download, Embed and Admin become sub-tabs or are appended
 * below the tab as plain blocks.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using System.Collections;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.WebVideo;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace PortalComponent
{
    public partial class CommonHelper
    {
        /// <summary>
        /// Returns the finished HTML for the file at pLogicalFilePath, a site-relative path that is
        /// both mapped to disk and appended to the server name to form public URLs. pBaseUrl
        /// prefixes admin page links, icon paths and the web player markup, and is expected to end
        /// with a slash because the code appends paths like "Admin/..." straight after it.
        /// pSearchCriteria is copied unchanged into two admin links. The flags switch the Info,
        /// Download, Embed and admin sections on or off. The whole method needs
        /// HttpContext.Current, so it can only run inside a web request.
        /// </summary>
        public static string RenderResource(string pBaseUrl, string pThisContextPage, 
            string pClientImagesLogicalPath, string pLogicalFilePath, 
            bool pLightboxView,
            bool pRenderInfo, bool pRenderDownload, bool pRenderEmbed, bool pRenderAdminEditor, bool pRenderAdmin, string pSearchCriteria)
        {
            // Single output buffer for the whole call. It stays empty, and the method returns an
            // empty string, when the path is blank, the file is missing, or the resource type
            // matches none of the branches below.
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            // The catch block only rethrows, so any failure propagates to the caller. Examples are
            // a null path reaching Trim, a null SERVER_NAME value reaching ToString, or an
            // unreadable media file.
            try
            {
                #region ##
                // A path of only whitespace counts as empty and yields an empty result. A null
                // path throws here instead.
                if (pLogicalFilePath.Trim().Length > 0)
                {
                    // Server.MapPath turns the site-relative path into a physical path. Every
                    // later File.Exists and FileInfo call depends on this value.
                    string vOriginalFilePullPathLocal = System.Web.HttpContext.Current.Server.MapPath(pLogicalFilePath);
                    #region ## ##
                    // A missing original file ends the work and returns an empty result. Previews
                    // are never rendered without their original.
                    if (File.Exists(vOriginalFilePullPathLocal))
                    {
                        #region ##
                        // The preview image and preview video locations are derived from the
                        // original path whether or not those files exist. Each tab and link that
                        // uses them checks File.Exists on the mapped local path before rendering.
                        string vPreviewImageResourcePath = PreviewImageResourceUrl(pLogicalFilePath);
                        string vPreviewImageResourcePathLocal = System.Web.HttpContext.Current.Server.MapPath(vPreviewImageResourcePath);
                        string vPreviewVideoResourcePath = PreviewVideoResourceUrl(pLogicalFilePath);
                        string vPreviewVideoResourcePathLocal = System.Web.HttpContext.Current.Server.MapPath(vPreviewVideoResourcePath);
                        #endregion

                        #region ## ##
                        // This 450 by 237 box is the single display limit for every fit below
                        // (preview image, preview video, original picture, Flash and FLV). It is
                        // also the fallback size when FLV metadata cannot be read.
                        int vDefaultClientImagesWidth = 450;
                        int vDefaultClientImagesHeight = 237;
                        // The preview image is measured up front so that every non-picture branch
                        // can reuse the fitted size for its JPG preview tab.
                        Size vPreviewClientImagesSize = MeasureClientImages(vPreviewImageResourcePath, false);
                        int vPreviewClientImagesWidth = vPreviewClientImagesSize.Width;//Changeable
                        int vPreviewClientImagesHeight = vPreviewClientImagesSize.Height;//Changeable
                        decimal vScale1 = 1.00M;
                        // Images that already fit the box keep their measured size with scale 1.
                        // Example: a 900 by 300 preview gives ratios 900/450 = 2 and 300/237 ≈
                        // 1.27. The larger ratio, 2, becomes the scale, so the image is shown at
                        // 450 by 150 with its aspect ratio kept.
                        if (vPreviewClientImagesSize.Width > vDefaultClientImagesWidth || vPreviewClientImagesSize.Height > vDefaultClientImagesHeight)
                        {
                            // Taking the larger of the two ratios makes the axis that overflows
                            // most set the scale, so both axes end up inside the box. Decimal
                            // arithmetic avoids integer division truncating the ratio itself.
                            vScale1 = Math.Max((decimal)vPreviewClientImagesSize.Width / (decimal)vDefaultClientImagesWidth, (decimal)vPreviewClientImagesSize.Height / (decimal)vDefaultClientImagesHeight);
                            // The cast to int truncates rather than rounds, so a fitted dimension
                            // can come out one pixel short of the exact quotient.
                            vPreviewClientImagesWidth = (int)((decimal)vPreviewClientImagesSize.Width / vScale1);
                            vPreviewClientImagesHeight = (int)((decimal)vPreviewClientImagesSize.Height / vScale1);
                            // A very thin image can truncate to zero. For example, 10000 by 1
                            // gives scale ≈ 22.2, a height of 1/22.2 ≈ 0.04 and a cast result of
                            // 0. The clamp raises it to 1 so the emitted width or height is never
                            // zero.
                            if (vPreviewClientImagesWidth < 1) vPreviewClientImagesWidth = 1;
                            if (vPreviewClientImagesHeight < 1) vPreviewClientImagesHeight = 1;
                        }

                        // The preview video starts at the box size. That size is kept when
                        // GetFlvMetaInfo returns null, for example when no preview video exists.
                        int vPreviewVideoWidth = vDefaultClientImagesWidth;
                        int vPreviewVideoHeight = vDefaultClientImagesHeight;
                        FlvMetaInfo vPreviewFlvMetaInfo = FlvFile.GetFlvMetaInfo(vPreviewVideoResourcePathLocal);
                        if (vPreviewFlvMetaInfo != null)
                        {
                            // Metadata width and height are cast to int, dropping any fractional
                            // part before the same fit-to-box rule is applied.
                            vPreviewVideoWidth = (int)vPreviewFlvMetaInfo.Width;
                            vPreviewVideoHeight = (int)vPreviewFlvMetaInfo.Height;
                        }
                        int vPreviewWebVideoWidth = vPreviewVideoWidth;//Changeable
                        int vPreviewWebVideoHeight = vPreviewVideoHeight;//Changeable
                        decimal vScaleyd2 = 1.00M;
                        // Same fit as for the preview image. A 640 by 480 preview video gives
                        // ratios ≈ 1.42 and ≈ 2.03, so the scale is ≈ 2.03 and the video is shown
                        // at about 315 by 237.
                        if (vPreviewVideoWidth > vDefaultClientImagesWidth || vPreviewVideoHeight > vDefaultClientImagesHeight)
                        {
                            vScaleyd2 = Math.Max((decimal)vPreviewVideoWidth / (decimal)vDefaultClientImagesWidth, (decimal)vPreviewVideoHeight / (decimal)vDefaultClientImagesHeight);
                            vPreviewWebVideoWidth = (int)((decimal)vPreviewVideoWidth / vScaleyd2);
                            vPreviewWebVideoHeight = (int)((decimal)vPreviewVideoHeight / vScaleyd2);
                            if (vPreviewWebVideoWidth < 1) vPreviewWebVideoWidth = 1;
                            if (vPreviewWebVideoHeight < 1) vPreviewWebVideoHeight = 1;
                        }
                        #endregion

                        #region ## HTML ##
                        // The absolute URLs always use the http scheme and the request's
                        // SERVER_NAME with no port, followed by the logical path. They feed the
                        // download links, the embed code, and the full-size path derived below.
                        string vResourcesUrl = string.Format("http://{0}{1}", System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), pLogicalFilePath);
                        string vPreviewImageResourceUrl = string.Format("http://{0}{1}", System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), vPreviewImageResourcePath);
                        string vPreviewVideoResourceUrl = string.Format("http://{0}{1}", System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), vPreviewVideoResourcePath);

                        // This FileInfo supplies the extension for the icon, the name shown on
                        // links, and the size and last-write time in the Info section.
                        FileInfo vOriginalFileInfo = new FileInfo(vOriginalFilePullPathLocal);
                        string vImageStrMiniIconGif = "";
                        string vImageStrMiniIconGifJpg = "";
                        string vImageStrMiniIconGifFlv = "";
                        // When pBaseUrl is blank, all three icon strings stay empty and the
                        // download links are rendered without icons.
                        if (pBaseUrl.Trim().Length > 0)
                        {
                            string TypeName = "";
                            // The extension loses its dot, so "report.PDF" gives "PDF". That value
                            // is then used to look for a matching GIF under the file tree images
                            // folder.
                            TypeName = vOriginalFileInfo.Extension.Replace(".", "");//e.g. jpg
                            // If no icon exists for this extension, the generic "na" icon is used.
                            // The check is done on the mapped physical path of the icon.
                            if (!File.Exists(System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}JavaScript/jQueryFileTree/images/{1}.gif", pBaseUrl, TypeName)))) TypeName = "na";
                            vImageStrMiniIconGif = string.Format("<img src='{0}JavaScript/jQueryFileTree/images/{1}.gif' style='margin-right:10px;position:relative;top:4px;' />", pBaseUrl, TypeName);
                            // The preview image and preview video links always use the fixed jpg
                            // and flv icons, whatever the original file type.
                            vImageStrMiniIconGifJpg = string.Format("<img src='{0}JavaScript/jQueryFileTree/images/jpg.gif' style='margin-right:10px;position:relative;top:4px;' />", pBaseUrl);
                            vImageStrMiniIconGifFlv = string.Format("<img src='{0}JavaScript/jQueryFileTree/images/flv.gif' style='margin-right:10px;position:relative;top:4px;' />", pBaseUrl);
                        }
                        #endregion
                        #region ## ##
                        // The admin block is built once, before the type branch, and reused by
                        // every branch. vTabAdminHtml stays empty unless pRenderAdminEditor is
                        // set.
                        System.Text.StringBuilder sbTabAdmin = new System.Text.StringBuilder("");
                        string vTabAdminHtml = "";
                        if (pRenderAdminEditor)
                        {
                            // The lazy regex captures everything before the last slash, and a
                            // slash is then re-appended. "/Files/Docs/a.pdf" gives "/Files/Docs/".
                            // "/a.pdf" has no character before its only slash, so the match fails,
                            // Value is empty, and the result is "/".
                            string vResourceSubDir = string.Format("{0}/", Regex.Match(pLogicalFilePath, @"[\s\S]+?(?=\/[^\/]+$)", RegexOptions.IgnoreCase).Value);
                            // Captures the text after the last slash, so "/Files/Docs/a.pdf" gives
                            // "a.pdf". A path without slashes is returned whole.
                            string vResourceName = Regex.Match(pLogicalFilePath, @"[^\/]+$", RegexOptions.IgnoreCase).Value;
                            // Each admin URL starts from an admin page under pBaseUrl.
                            // AttachMenuContextPageMode2Url receives the menu name taken from
                            // pThisContextPage and a page mode (UI here, Confirm for delete), and
                            // its result is then extended with resource query parameters.
                            string vModifyResourceUrl = AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ModifyResource.aspx", pBaseUrl), GetActivePageMenuNameFromThisContextPage(pThisContextPage), PageModeEnum.UI);
                            // The directory, parent path and item values are URL-encoded, but
                            // pSearchCriteria is appended raw right after the item value. A caller
                            // must pass it already encoded and starting with its own "&", or pass
                            // an empty string.
                            vModifyResourceUrl = string.Format("{0}&Dialogue=true&LightboxEmbed=true&EditTool=true&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}{4}", vModifyResourceUrl, System.Web.HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()), System.Web.HttpContext.Current.Server.UrlEncode(vResourceSubDir), System.Web.HttpContext.Current.Server.UrlEncode(vResourceName), pSearchCriteria);
                            // Delete goes through the resource tree page in Confirm mode rather
                            // than a dedicated page, and receives the same directory, parent path
                            // and item parameters.
                            string vDeleteResourceUrl = AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ShowResourceTree.aspx", pBaseUrl), GetActivePageMenuNameFromThisContextPage(pThisContextPage), PageModeEnum.Confirm);
                            vDeleteResourceUrl = string.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}", vDeleteResourceUrl, System.Web.HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()), System.Web.HttpContext.Current.Server.UrlEncode(vResourceSubDir), System.Web.HttpContext.Current.Server.UrlEncode(vResourceName));
                            string vMoveResourceUrl = AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/MoveResource.aspx", pBaseUrl), GetActivePageMenuNameFromThisContextPage(pThisContextPage), PageModeEnum.UI);
                            // The move link ends with the UiBookmark fragment. Neither this link
                            // nor the delete link carries pSearchCriteria.
                            vMoveResourceUrl = string.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark", vMoveResourceUrl, System.Web.HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()), System.Web.HttpContext.Current.Server.UrlEncode(vResourceSubDir), System.Web.HttpContext.Current.Server.UrlEncode(vResourceName));
                            string vApproveResourceUrl = AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ApproveResource.aspx", pBaseUrl), GetActivePageMenuNameFromThisContextPage(pThisContextPage), PageModeEnum.UI);
                            // Approve is identified by the whole logical path in a single Name
                            // parameter instead of the split directory and item used by the other
                            // admin links.
                            vApproveResourceUrl = string.Format("{0}&Name={1}{2}", vApproveResourceUrl, System.Web.HttpContext.Current.Server.UrlEncode(pLogicalFilePath), pSearchCriteria);

                            // The admin block is a full-width table containing a labelled list of
                            // links. It is embedded either as an Admin sub-tab or after the tab,
                            // depending on the lightbox flag.
                            sbTabAdmin.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                            sbTabAdmin.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_Admin", "管理"));
                            sbTabAdmin.Append("<span class='Code'><ul>");
                            // URLs and the logical path go through HtmlEscape before being placed
                            // in single-quoted attributes. The link text comes from
                            // GetResourceString with a key and default text.
                            sbTabAdmin.AppendFormat("<li><a href='{0}' title='{1}'>{2}</a></li>", HtmlEscape(vModifyResourceUrl), HtmlEscape(pLogicalFilePath), GetResourceString("CommonHelper_CS_RenderResource_AdminModify", "修改"));
                            // Delete and Move open in a new window through target _blank, while
                            // Modify and Approve open in the current one.
                            sbTabAdmin.AppendFormat("<li><a href='{0}' title='{1}' target='_blank'>{2}</a></li>", HtmlEscape(vDeleteResourceUrl), HtmlEscape(pLogicalFilePath), GetResourceString("CommonHelper_CS_RenderResource_AdminDelete", "删除"));
                            sbTabAdmin.AppendFormat("<li><a href='{0}' title='{1}' target='_blank'>{2}</a></li>", HtmlEscape(vMoveResourceUrl), HtmlEscape(pLogicalFilePath), GetResourceString("CommonHelper_CS_RenderResource_AdminMove", "移动"));
                            // Approve appears only when both pRenderAdminEditor and pRenderAdmin
                            // are set. pRenderAdmin alone renders nothing.
                            if (pRenderAdmin) sbTabAdmin.AppendFormat("<li><a href='{0}' title='{1}'>{2}</a></li>", HtmlEscape(vApproveResourceUrl), HtmlEscape(pLogicalFilePath), GetResourceString("CommonHelper_CS_RenderResource_AdminApprove", "审核"));
                            sbTabAdmin.Append("</ul></span>");
                            sbTabAdmin.Append("</td></tr></table>");

                            vTabAdminHtml = sbTabAdmin.ToString();
                        }
                        #endregion

                        #region ## ##

                        // Outside the lightbox, the media cell loses its right border and the
                        // description cell gets a 22px left padding and no left border, so the two
                        // cells sit side by side. In the lightbox both style strings stay empty.
                        string vFloatRightStr = "";
                        string vPadding15Str = "";
                        if (!pLightboxView)
                        {
                            vFloatRightStr = "style='border-right:0px;'";
                            vPadding15Str = "style='padding-left:22px;border-left:0px;'";
                        }


                        // One id value is shared by the outer tab id, every sub-tab caption and
                        // the trailing id of this call. This keeps the ids of this resource apart
                        // from any other resource rendered on the same page, as long as SimpleGuid
                        // returns a new value each time.
                        string vRandomAnchorGuid = SimpleGuid();
                        // Branches are tried in order: Picture, Flash, WebVideo, WebAudio,
                        // WindowsMedia, RealMedia, QuickTime, then Downloadable or Zip. Any other
                        // type adds nothing to the output.
                        ResourceTypeEnum vResourceType = ResourceType(vOriginalFileInfo);
                        if (vResourceType == ResourceTypeEnum.Picture)
                        {
                            #region ##
                            // The original picture itself is measured here. Its native size feeds
                            // Info and Embed, and the fitted copy below feeds the View tab.
                            Size vOriginalClientImagesSize = MeasureClientImages(pLogicalFilePath, false);
                            int vOriginalClientImagesWidth = vOriginalClientImagesSize.Width;//Changeable
                            int vOriginalClientImagesHeight = vOriginalClientImagesSize.Height;//Changeable
                            decimal vScale2 = 1.00M;
                            // Same box fit as the preview image. A 1800 by 600 photo gets scale 4
                            // and is viewed at 450 by 150.
                            if (vOriginalClientImagesSize.Width > vDefaultClientImagesWidth || vOriginalClientImagesSize.Height > vDefaultClientImagesHeight)
                            {
                                vScale2 = Math.Max((decimal)vOriginalClientImagesSize.Width / (decimal)vDefaultClientImagesWidth, (decimal)vOriginalClientImagesSize.Height / (decimal)vDefaultClientImagesHeight);
                                vOriginalClientImagesWidth = (int)((decimal)vOriginalClientImagesSize.Width / vScale2);
                                vOriginalClientImagesHeight = (int)((decimal)vOriginalClientImagesSize.Height / vScale2);
                                if (vOriginalClientImagesWidth < 1) vOriginalClientImagesWidth = 1;
                                if (vOriginalClientImagesHeight < 1) vOriginalClientImagesHeight = 1;
                            }

                            #region ## ##
                            // FullSizeResourcePath maps the original's physical path to a separate
                            // full-size file. Only its existence decides whether full-size data is
                            // passed on.
                            string vZipOriginalFilePullPathLocal = FullSizeResourcePath(vOriginalFilePullPathLocal);
                            string vFullSizeLogicalFilePath = "";
                            string vFullSizeResourcesUrl = "";
                            int vFullSizeClientImagesWidth = 0;
                            int vFullSizeClientImagesHeight = 0;
                            // Without a full-size file, the full-size width and height stay 0 and
                            // its URLs stay empty. HtmlCodePicture then receives those zero
                            // values.
                            if (File.Exists(vZipOriginalFilePullPathLocal))
                            {
                                // The full-size absolute URL is built from vResourcesUrl and
                                // stored in vFullSizeLogicalFilePath, which later serves as the
                                // link target. The site-relative form built from pLogicalFilePath
                                // goes to vFullSizeResourcesUrl and is used only for measuring.
                                vFullSizeLogicalFilePath = FullSizeResourceUrl(vResourcesUrl);
                                vFullSizeResourcesUrl = FullSizeResourceUrl(pLogicalFilePath);

                                // The full-size file is measured by its relative URL. Its native,
                                // unscaled size is what HtmlCodePicture receives as the full-size
                                // dimensions.
                                Size vFullSizeClientImagesSize = MeasureClientImages(vFullSizeResourcesUrl, false);
                                vFullSizeClientImagesWidth = vFullSizeClientImagesSize.Width;
                                vFullSizeClientImagesHeight = vFullSizeClientImagesSize.Height;
                            }
                            #endregion

                            #region ## HTML ##


                            // These four lists are parallel: entry i of each list describes
                            // sub-tab i, so every Add must be made to all four together. Insertion
                            // order is the tab order, and View is always first.
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            // Each builder holds one section. Sections that are switched off stay
                            // empty and add nothing when concatenated after a non-lightbox tab.
                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## Picture ##
                            // The View table has one row. Its first cell holds the media, and
                            // outside the lightbox a second cell holds the description.
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // The View cell shows the picture at its fitted size, together with
                            // the full-size dimensions and URL. Those are zero and empty when no
                            // full-size file exists.
                            sbTabView.Append(HtmlCodePicture(vOriginalClientImagesWidth, vOriginalClientImagesHeight, vResourcesUrl, vFullSizeClientImagesWidth, vFullSizeClientImagesHeight, vFullSizeLogicalFilePath));
                            sbTabView.Append("</td>");
                            // Outside the lightbox the description is shown beside the picture in
                            // the View tab. In the lightbox it appears only inside Info.
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }


                            sbTabView.Append("</tr></table>");

                            // View is added unconditionally, so the picture tab always has at
                            // least one sub-tab. No preview image or video tabs exist for
                            // pictures.
                            arrSubTabCaption.Add(string.Format("Resource_Picture_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            // Info reports the displayed picture's native dimensions, matching
                            // the file size it shows.
                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // Info has three label/value pairs: size with width by height in
                                // parentheses, last write time, and tags from UIHelper. For a
                                // 204800-byte, 1800 by 600 file this shows GetFileSizeAsString's
                                // text for that length, followed by "( 1800x600 )".
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}&nbsp;(&nbsp;{2}x{3}&nbsp;)<br/>{4}:&nbsp;{5}<br/>{6}:&nbsp;{7}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), vOriginalClientImagesSize.Width, vOriginalClientImagesSize.Height, GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                // Summary and description are added only in the lightbox, where
                                // the View tab has no description column. Each is shown in a
                                // 35px-high box with overflow hidden.
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件描述"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                // Outside the lightbox the Info HTML is not discarded. It is
                                // appended after the rendered tab in the final concatenation.
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Picture_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            // The Download section is built only when pRenderDownload is set.
                            // Without it, neither a Download sub-tab nor a trailing download block
                            // is produced.
                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                // Existence is checked again when the link is rendered. If the
                                // file disappeared after the check at the top, the section is left
                                // with its label and link omitted.
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    // When a full-size file exists, the link points to its
                                    // absolute URL while still showing the original file's name.
                                    // Otherwise it points to the original.
                                    if (File.Exists(vZipOriginalFilePullPathLocal))
                                    {
                                        sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                        sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vFullSizeLogicalFilePath), HtmlEscape(vOriginalFileInfo.Name));
                                    }
                                    else
                                    {
                                        sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                        sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                    }
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Picture_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            // The embed code is the same picture markup placed inside a textarea
                            // so it can be copied. It uses the native size rather than the fitted
                            // View size.
                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                sbTabEmbed.Append(HtmlCodePicture(vOriginalClientImagesSize.Width, vOriginalClientImagesSize.Height, vResourcesUrl, vFullSizeClientImagesWidth, vFullSizeClientImagesHeight, vFullSizeLogicalFilePath));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Picture_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }

                            // The Admin sub-tab needs the editor flag and non-blank admin HTML.
                            // Both are true together, because vTabAdminHtml is only filled when
                            // pRenderAdminEditor is set.
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Picture_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }
                            // In the lightbox every enabled section lives inside the tab. The last
                            // constructor argument follows the pattern
                            // "Resource_<Type>_<id>_Preview".
                            if (pLightboxView)
                            {
                                PortalTab vTabPicture = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Picture_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Picture_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabPicture.Render());
                            }
                            else
                            {
                                // Outside the lightbox the tab holds only View, and the other
                                // enabled sections follow it as plain blocks.
                                PortalTab vTabPictureShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Picture_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Picture_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabPictureShort.Render());
                                // Trailing order is Info, Download, Embed, Admin. Any section
                                // whose flag is off contributes an empty string.
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.Flash)
                        {
                            #region ##
                            // SWFFile reads the Flash header from the physical file. Close is
                            // called right after the frame size is read and before any HTML is
                            // built.
                            PortalComponent.UI.Flash.SWFFile vSWFFile = new PortalComponent.UI.Flash.SWFFile(vOriginalFilePullPathLocal);
                            // SWF frame sizes are in twips, twenty to a pixel, and integer
                            // division truncates. A frame width of 11010 twips gives 550 pixels.
                            int vFlashWidth = vSWFFile.FrameWidth / 20;
                            int vFlashHeight = vSWFFile.FrameHeight / 20;
                            vSWFFile.Close();

                            int vOriginalClientFlashWidth = vFlashWidth;//Changeable
                            int vOriginalClientFlashHeight = vFlashHeight;//Changeable
                            decimal vScale3 = 1.00M;
                            // Same box fit for Flash. A 550 by 400 movie gives ratios ≈ 1.22 and ≈
                            // 1.69, so the scale is ≈ 1.69 and the movie is viewed at about 325 by
                            // 237.
                            if (vFlashWidth > vDefaultClientImagesWidth || vFlashHeight > vDefaultClientImagesHeight)
                            {
                                vScale3 = Math.Max((decimal)vFlashWidth / (decimal)vDefaultClientImagesWidth, (decimal)vFlashHeight / (decimal)vDefaultClientImagesHeight);
                                vOriginalClientFlashWidth = (int)((decimal)vFlashWidth / vScale3);
                                vOriginalClientFlashHeight = (int)((decimal)vFlashHeight / vScale3);
                                if (vOriginalClientFlashWidth < 1) vOriginalClientFlashWidth = 1;
                                if (vOriginalClientFlashHeight < 1) vOriginalClientFlashHeight = 1;
                            }

                            #region ## HTML ##
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## Flash ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // The View embeds the movie at the fitted size, while Info and Embed
                            // below use the native pixel size.
                            sbTabView.Append(HtmlCodeFlash(vOriginalClientFlashWidth, vOriginalClientFlashHeight, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }

                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            // The JPG preview tab appears only when the preview image exists on
                            // disk, whatever the flags. It comes right after View.
                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                // The preview image is referenced by its site-relative path, not
                                // the absolute URL, and is shown at the fitted size computed at
                                // the top.
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            // The FLV preview tab follows the JPG tab when a preview video exists.
                            // Like the JPG tab, it is not gated by any flag and is included
                            // outside the lightbox too.
                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                // The preview video player receives pBaseUrl, the fitted preview
                                // size and the site-relative preview path.
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // Flash Info reports the native pixel size taken from the SWF
                                // header, not the fitted View size.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}&nbsp;(&nbsp;{2}x{3}&nbsp;)<br/>{4}:&nbsp;{5}<br/>{6}:&nbsp;{7}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), vFlashWidth, vFlashHeight, GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            // Download lists up to three links in order: original, preview image,
                            // preview video. Each link appears only if its file exists.
                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    // The displayed preview image file name comes from
                                    // PreviewImageResourcePath applied to the original's full
                                    // physical path, reduced to its file name. The href is the
                                    // absolute preview URL.
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    // The last link has no trailing line breaks, unlike the two
                                    // before it.
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The copyable Flash code uses the native SWF size, so pasted code
                                // plays at full size even though the View is fitted.
                                sbTabEmbed.Append(HtmlCodeFlash(vFlashWidth, vFlashHeight, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Flash_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }
                            if (pLightboxView)
                            {
                                // As in the picture branch, the lightbox tab carries every enabled
                                // section. The non-lightbox tab carries View plus any preview
                                // tabs.
                                PortalTab vTabFlash = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Flash_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Flash_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabFlash.Render());
                            }
                            else
                            {
                                PortalTab vTabFlashShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Flash_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Flash_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabFlashShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.WebVideo)
                        {
                            #region ##
                            // The original FLV's size starts at the box size. That size remains
                            // when metadata cannot be read, so an unreadable FLV is shown and
                            // reported as 450 by 237.
                            int vOriginalWebVideoWidth = vDefaultClientImagesWidth;
                            int vOriginalWebVideoHeight = vDefaultClientImagesHeight;
                            // Metadata is read from the original file, not the preview, because
                            // here the original is itself the web video.
                            FlvMetaInfo vOriginalFlvMetaInfo = FlvFile.GetFlvMetaInfo(vOriginalFilePullPathLocal);
                            if (vOriginalFlvMetaInfo != null)
                            {
                                vOriginalWebVideoWidth = (int)vOriginalFlvMetaInfo.Width;
                                vOriginalWebVideoHeight = (int)vOriginalFlvMetaInfo.Height;
                            }
                            int vOriginalClientVideoWidth = vOriginalWebVideoWidth;//Changeable
                            int vOriginalClientVideoHeight = vOriginalWebVideoHeight;//Changeable
                            decimal vScale4 = 1.00M;
                            // Same box fit. A 1280 by 720 FLV gives ratios ≈ 2.84 and ≈ 3.04, so
                            // the scale is ≈ 3.04 and the video is viewed at about 421 by 237.
                            if (vOriginalWebVideoWidth > vDefaultClientImagesWidth || vOriginalWebVideoHeight > vDefaultClientImagesHeight)
                            {
                                vScale4 = Math.Max((decimal)vOriginalWebVideoWidth / (decimal)vDefaultClientImagesWidth, (decimal)vOriginalWebVideoHeight / (decimal)vDefaultClientImagesHeight);
                                vOriginalClientVideoWidth = (int)((decimal)vOriginalWebVideoWidth / vScale4);
                                vOriginalClientVideoHeight = (int)((decimal)vOriginalWebVideoHeight / vScale4);
                                if (vOriginalClientVideoWidth < 1) vOriginalClientVideoWidth = 1;
                                if (vOriginalClientVideoHeight < 1) vOriginalClientVideoHeight = 1;
                            }

                            #region ## HTML ##
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## Flv ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // The View player uses the fitted size and the absolute original URL.
                            // The preview player below uses the relative preview path.
                            sbTabView.Append(HtmlCodeWebVideo(pBaseUrl, vOriginalClientVideoWidth, vOriginalClientVideoHeight, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }

                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            // A video can still carry a JPG preview tab. It uses the same preview
                            // measurements as every other branch.
                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // Video Info shows the unscaled metadata size, or 450x237 when
                                // metadata was missing.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}&nbsp;(&nbsp;{2}x{3}&nbsp;)<br/>{4}:&nbsp;{5}<br/>{6}:&nbsp;{7}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), vOriginalWebVideoWidth, vOriginalWebVideoHeight, GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The embed player code uses the unscaled video size.
                                sbTabEmbed.Append(HtmlCodeWebVideo(pBaseUrl, vOriginalWebVideoWidth, vOriginalWebVideoHeight, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebVideo_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }

                            if (pLightboxView)
                            {
                                PortalTab vTabWebVideo = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WebVideo_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WebVideo_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWebVideo.Render());
                            }
                            else
                            {
                                PortalTab vTabWebVideoShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WebVideo_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WebVideo_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWebVideoShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.WebAudio)
                        {
                            #region ##
                            #region ## HTML ##
                            // Audio has no dimensions to measure. Only the preview image and
                            // preview video sizes computed at the top are used here.
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## Mp3 ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // HtmlCodeWebAudio receives only pBaseUrl and the absolute URL. No
                            // width or height is passed for audio.
                            sbTabView.Append(HtmlCodeWebAudio(pBaseUrl, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }

                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // Audio Info drops the dimensions, leaving three label/value
                                // pairs: size, date and tags.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}<br/>{2}:&nbsp;{3}<br/>{4}:&nbsp;{5}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The embed code reuses the same audio player markup as the View
                                // tab.
                                sbTabEmbed.Append(HtmlCodeWebAudio(pBaseUrl, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WebAudio_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }

                            if (pLightboxView)
                            {

                                PortalTab vTabWebAudio = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WebAudio_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WebAudio_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWebAudio.Render());
                            }
                            else
                            {
                                PortalTab vTabWebAudioShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WebAudio_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WebAudio_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWebAudioShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }

                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.WindowsMedia)
                        {
                            #region ##
                            // Windows Media is never measured. A fixed 320 by 240 already fits
                            // inside the 450 by 237 width and is used unscaled for both View and
                            // Embed.
                            int vOriginalClientWindowsMediaWidth = 320;
                            int vOriginalClientWindowsMediaHeight = 240;

                            #region ## HTML ##
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## WindowsMedia ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // HtmlCodeWindowsMedia receives the fixed size and the absolute
                            // original URL.
                            sbTabView.Append(HtmlCodeWindowsMedia(vOriginalClientWindowsMediaWidth, vOriginalClientWindowsMediaHeight, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }


                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // The Info section omits dimensions here, since the 320 by 240
                                // size is fixed rather than read from the file.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}<br/>{2}:&nbsp;{3}<br/>{4}:&nbsp;{5}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // Embed uses the same fixed 320 by 240 as the View, so the
                                // copyable code matches what is shown.
                                sbTabEmbed.Append(HtmlCodeWindowsMedia(vOriginalClientWindowsMediaWidth, vOriginalClientWindowsMediaHeight, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_WindowsMedia_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }

                            if (pLightboxView)
                            {
                                PortalTab vTabWindowsMedia = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WindowsMedia_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WindowsMedia_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWindowsMedia.Render());
                            }
                            else
                            {
                                PortalTab vTabWindowsMediaShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_WindowsMedia_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_WindowsMedia_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabWindowsMediaShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.RealMedia)
                        {
                            #region ##
                            // RealMedia also uses a fixed 320 by 240 with no measuring or fitting.
                            int vOriginalClientRealMediaWidth = 320;
                            int vOriginalClientRealMediaHeight = 240;

                            #region ## HTML ##
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## RealMedia ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // HtmlCodeRealMedia receives the fixed size and the absolute URL, and
                            // its output is reused unchanged in the Embed section.
                            sbTabView.Append(HtmlCodeRealMedia(vOriginalClientRealMediaWidth, vOriginalClientRealMediaHeight, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }


                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // As with the other unmeasured media types, Info lists only size,
                                // date and tags.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}<br/>{2}:&nbsp;{3}<br/>{4}:&nbsp;{5}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The copyable code repeats the View markup at the fixed size.
                                sbTabEmbed.Append(HtmlCodeRealMedia(vOriginalClientRealMediaWidth, vOriginalClientRealMediaHeight, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_RealMedia_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }
                            if (pLightboxView)
                            {
                                PortalTab vTabRealMedia = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_RealMedia_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_RealMedia_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabRealMedia.Render());
                            }
                            else
                            {
                                PortalTab vTabRealMediaShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_RealMedia_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_RealMedia_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabRealMediaShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.QuickTime)
                        {
                            #region ##
                            // QuickTime follows the same fixed 320 by 240 pattern as Windows Media
                            // and RealMedia.
                            int vOriginalClientQuickTimeWidth = 320;
                            int vOriginalClientQuickTimeHeight = 240;

                            #region ## HTML ##
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabView = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ## QuickTime ##
                            sbTabView.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabView.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            // HtmlCodeQuickTime receives the fixed size and the absolute original
                            // URL.
                            sbTabView.Append(HtmlCodeQuickTime(vOriginalClientQuickTimeWidth, vOriginalClientQuickTimeHeight, vResourcesUrl));
                            sbTabView.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabView.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabView.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabView.Append("</td>");
                            }


                            sbTabView.Append("</tr></table>");

                            arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_View", vRandomAnchorGuid));
                            arrSubTabTitle.Add("View");
                            arrSubTabToolTip.Add("View");
                            arrSubTabHtml.Add(sbTabView.ToString());

                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // QuickTime Info carries no dimensions, matching the fixed-size
                                // handling above.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1}<br/>{2}:&nbsp;{3}<br/>{4}:&nbsp;{5}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderDownload)
                            {
                                sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabDownload.AppendFormat("<span class='Code'>");
                                if (File.Exists(vOriginalFilePullPathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                                }
                                if (File.Exists(vPreviewImageResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                                }
                                if (File.Exists(vPreviewVideoResourcePathLocal))
                                {
                                    sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                    sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                                }
                                sbTabDownload.AppendFormat("</span>");
                                sbTabDownload.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Download", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Download");
                                    arrSubTabToolTip.Add("Download");
                                    arrSubTabHtml.Add(sbTabDownload.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The copyable code repeats the View markup at the fixed size.
                                sbTabEmbed.Append(HtmlCodeQuickTime(vOriginalClientQuickTimeWidth, vOriginalClientQuickTimeHeight, vResourcesUrl));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }
                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_QuickTime_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }
                            if (pLightboxView)
                            {
                                PortalTab vTabQuickTime = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_QuickTime_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_QuickTime_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabQuickTime.Render());
                            }
                            else
                            {
                                PortalTab vTabQuickTimeShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_QuickTime_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_QuickTime_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabQuickTimeShort.Render());
                                sb.AppendFormat("{0}{1}{2}{3}", sbTabInfo.ToString(), sbTabDownload.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        else if (vResourceType == ResourceTypeEnum.Downloadable || vResourceType == ResourceTypeEnum.Zip)
                        {
                            #region ##

                            #region ## HTML ##
                            // Downloadable and zip files share this branch, and the caption prefix
                            // "Resource_Downloadable_" is used for both.
                            ArrayList arrSubTabCaption = new ArrayList();
                            ArrayList arrSubTabTitle = new ArrayList();
                            ArrayList arrSubTabToolTip = new ArrayList();
                            ArrayList arrSubTabHtml = new ArrayList();

                            StringBuilder sbTabDownload = new StringBuilder("");
                            StringBuilder sbTabPreviewImage = new StringBuilder("");
                            StringBuilder sbTabPreviewVideo = new StringBuilder("");
                            StringBuilder sbTabInfo = new StringBuilder("");
                            StringBuilder sbTabEmbed = new StringBuilder("");

                            #region ##  ##
                            // For these types the Download section takes the place of View. It is
                            // built whatever the value of pRenderDownload, and it is always the
                            // first sub-tab.
                            sbTabDownload.AppendFormat("<table {0} style='margin-bottom:2px;'><tr>", "width='100%' border='0' cellspacing='0' cellpadding='14'");

                            sbTabDownload.AppendFormat("<td class='GridNormal' {0}>", vFloatRightStr);
                            sbTabDownload.Append("<span class='Code'>");
                            // The same three conditional links as the media branches, placed in
                            // the first cell. Outside the lightbox the description fills a second
                            // cell beside them.
                            if (File.Exists(vOriginalFilePullPathLocal))
                            {
                                sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourceLink", "下载原始文件"));
                                sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGif, HtmlEscape(vResourcesUrl), HtmlEscape(vOriginalFileInfo.Name));
                            }
                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewImageLink", "下载预览图片文件"));
                                sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a><br/><br/>", vImageStrMiniIconGifJpg, HtmlEscape(vPreviewImageResourceUrl), HtmlEscape(Path.GetFileName(PreviewImageResourcePath(vOriginalFileInfo.FullName))));
                            }
                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabDownload.AppendFormat("<b>{0}</b><br/>", GetResourceString("CommonHelper_CS_RenderResource_ResourcePreviewVideoLink", "下载预览视频文件"));
                                sbTabDownload.AppendFormat("{0}<a class='GridNormal' href='{1}' target='_blank' style='margin-right:10px;'>{2}</a>", vImageStrMiniIconGifFlv, HtmlEscape(vPreviewVideoResourceUrl), HtmlEscape(Path.GetFileName(PreviewVideoResourcePath(vOriginalFileInfo.FullName))));
                            }
                            sbTabDownload.Append("</span>");
                            sbTabDownload.Append("</td>");
                            if (!pLightboxView)
                            {
                                sbTabDownload.AppendFormat("<td class='GridNormal' {0}>", vPadding15Str);
                                sbTabDownload.Append(UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabDownload.Append("</td>");
                            }
                            sbTabDownload.Append("</tr></table>");

                            // Download is added unconditionally, so this tab always has at least
                            // one sub-tab. The preview tabs that follow depend only on their files
                            // existing.
                            arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Download", vRandomAnchorGuid));
                            arrSubTabTitle.Add("Download");
                            arrSubTabToolTip.Add("Download");
                            arrSubTabHtml.Add(sbTabDownload.ToString());

                            if (File.Exists(vPreviewImageResourcePathLocal))
                            {
                                sbTabPreviewImage.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewImage.AppendFormat("<img src='{0}' title='Preview Image' alt='Preview Image' style='width:{1}px;height:{2}px;' />", HtmlEscape(vPreviewImageResourcePath), vPreviewClientImagesWidth, vPreviewClientImagesHeight);
                                sbTabPreviewImage.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Preview_Image", vRandomAnchorGuid));
                                arrSubTabTitle.Add("JPG");
                                arrSubTabToolTip.Add("Preview Image in JPG");
                                arrSubTabHtml.Add(sbTabPreviewImage.ToString());
                            }

                            if (File.Exists(vPreviewVideoResourcePathLocal))
                            {
                                sbTabPreviewVideo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabPreviewVideo.Append(HtmlCodeWebVideo(pBaseUrl, vPreviewWebVideoWidth, vPreviewWebVideoHeight, vPreviewVideoResourcePath));
                                sbTabPreviewVideo.Append("</td></tr></table>");

                                arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Preview_Video", vRandomAnchorGuid));
                                arrSubTabTitle.Add("FLV");
                                arrSubTabToolTip.Add("Preview Video in FLV");
                                arrSubTabHtml.Add(sbTabPreviewVideo.ToString());
                            }

                            if (pRenderInfo)
                            {
                                sbTabInfo.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabInfo.AppendFormat("<span class='Code'>");
                                // Info has the same three pairs as the audio branch. There are no
                                // dimensions for downloadable files.
                                sbTabInfo.AppendFormat("{0}:&nbsp;{1} <br/>{2}:&nbsp;{3}<br/>{4}:&nbsp;{5}", GetResourceString("CommonHelper_CS_RenderResource_FileInfoSize", "文件尺寸"), GetFileSizeAsString(vOriginalFileInfo.Length), GetResourceString("CommonHelper_CS_RenderResource_FileInfoDate", "文件日期"), vOriginalFileInfo.LastWriteTime, GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), UIHelper.GetResourcesTag(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("<br/>{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"), UIHelper.GetResourcesSummary(pLogicalFilePath));
                                if (pLightboxView) sbTabInfo.AppendFormat("{0}:<span class='Code' style='height:35px;overflow:hidden;padding:5px;'>{1}</span>", GetResourceString("ResourceUI_CS_Render_FileDescription", "文件"), UIHelper.GetResourcesDescription(pLogicalFilePath));
                                sbTabInfo.AppendFormat("</span>");
                                sbTabInfo.Append("</td></tr></table>");

                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Info", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Info");
                                    arrSubTabToolTip.Add("Info");
                                    arrSubTabHtml.Add(sbTabInfo.ToString());
                                }
                            }

                            if (pRenderEmbed)
                            {
                                // The copyable code is a plain anchor to the absolute URL, showing
                                // the file name. It is built with newlines so it reads as separate
                                // lines in the textarea.
                                StringBuilder sb1 = new StringBuilder("");
                                sb1.Append("<a class='GridNormal' \n");
                                sb1.AppendFormat("href='{0}'>\n", HtmlEscape(vResourcesUrl));
                                sb1.AppendFormat("{0}\n", HtmlEscape(vOriginalFileInfo.Name));
                                sb1.Append("</a>\n");

                                sbTabEmbed.AppendFormat("<table {0} style='margin-bottom:2px;'><tr><td class='GridNormal'>", "width='100%' border='0' cellspacing='0' cellpadding='14'");
                                sbTabEmbed.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", GetResourceString("CommonHelper_CS_RenderResource_LinkCode", "对象链接代码"));
                                sbTabEmbed.Append("<textarea class='Code'>");
                                // The whole anchor markup, whose URL and name were already escaped
                                // when inserted, goes through HtmlEscape once more before it is
                                // placed in the textarea.
                                sbTabEmbed.Append(HtmlEscape(sb1.ToString()));
                                sbTabEmbed.Append("</textarea>");
                                sbTabEmbed.Append("</td></tr></table>");


                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Embed", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Embed");
                                    arrSubTabToolTip.Add("Embed");
                                    arrSubTabHtml.Add(sbTabEmbed.ToString());
                                }
                            }

                            if (pRenderAdminEditor && vTabAdminHtml.Trim().Length > 0)
                            {
                                if (pLightboxView)
                                {
                                    arrSubTabCaption.Add(string.Format("Resource_Downloadable_{0}_Admin", vRandomAnchorGuid));
                                    arrSubTabTitle.Add("Admin");
                                    arrSubTabToolTip.Add("Admin");
                                    arrSubTabHtml.Add(vTabAdminHtml);
                                }
                            }

                            if (pLightboxView)
                            {
                                PortalTab vTabDownloadable = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Downloadable_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Downloadable_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabDownloadable.Render());
                            }
                            else
                            {
                                PortalTab vTabDownloadableShort = new PortalTab(pBaseUrl, pClientImagesLogicalPath, string.Format("Resource_Downloadable_{0}", vRandomAnchorGuid), arrSubTabCaption, arrSubTabTitle, arrSubTabToolTip, arrSubTabHtml, string.Format("Resource_Downloadable_{0}_Preview", vRandomAnchorGuid));
                                sb.Append(vTabDownloadableShort.Render());
                                // Only Info, Embed and Admin are appended after a non-lightbox
                                // tab, because Download is already the tab's first sub-tab.
                                sb.AppendFormat("{0}{1}{2}", sbTabInfo.ToString(), sbTabEmbed.ToString(), vTabAdminHtml);
                            }
                            #endregion

                            #endregion

                            #endregion
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex) { throw ex; }
            // The result is the HTML built by whichever branch ran, or an empty string when none
            // did.
            return sb.ToString();
        }
    }
}
