/*
 * Rewrites an existing online-document knowledge item from the posted OnlineDocUI form. Execute
 * first updates the item row through the KnowledgeModify procedure, then builds and stores one
 * content entry per culture through KnowledgeContentModify. Each entry's content comes from
 * OnlineDocFileSave. That method optionally stores a newly uploaded file under a dated folder,
 * then writes a hidden OnlineDoc comment block, the description and an iframe that shows the
 * document through the configured viewer. When no file is uploaded, the file name comes from the
 * content already stored for that culture, read by OnlineDocFileNameGet. So that lookup must run
 * before KnowledgeContentModify overwrites the content, as the loop does.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Microsoft.VisualBasic;
using PortalComponent.BL.Admin.Resource;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.BL.DataAccess;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;

namespace PortalComponent.BL.Admin.Knowledge
{
    public class OnlineDocModify : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Root logical path for uploads; the dated folder name is appended with no separator in
        /// between, so this value needs its trailing slash.
        /// </summary>
        private string mRandomResourceLogicalPath = "";
        public string RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath = value; }
        }

        /// <summary>
        /// Identifier of the item being modified; sent as KnowledgeID to both modify procedures and
        /// as KnowledgeItem to KnowledgeContentSelect.
        /// </summary>
        private int mKnowledgeItem = 0;
        public int KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }

        /// <summary>
        /// Filled from the form only after Execute finishes its loop without an exception; empty
        /// until then.
        /// </summary>
        private string mRedirectBack = "";
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        public OnlineDocModify()
        {
        }

        /// <summary>
        /// Stores the caller's context; UserName, BaseUrl and ThisContextPage are members inherited
        /// from PortalComponentBase.
        /// </summary>
        public OnlineDocModify(
            string pUserName
            , string pBaseUrl
            , string pThisContextPage
            , string pClientImagesLogicalPath
            , string pRandomResourceLogicalPath
            , int pKnowledgeItem
            )
        {
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.ThisContextPage = pThisContextPage;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
            this.mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            this.mKnowledgeItem = pKnowledgeItem;
        }

        public void Execute()
        {
            try
            {
                ExecuteStoredProcedure ResultRun = null;
                Hashtable ResultHashTable = new Hashtable();

                // The form object supplies both the item-level procedure parameters and the
                // per-culture lists read in the loop below.
                OnlineDocUI d = new OnlineDocUI();
                PortalHashTable xPortalHashTableContent = new PortalHashTable(d.BuildStoredProcedureParameterValues());
                // User and KnowledgeID are added on top of the parameters the form already built.
                xPortalHashTableContent.Add("User", this.UserName);
                xPortalHashTableContent.Add("KnowledgeID", this.mKnowledgeItem);

                ResultRun = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeModify", xPortalHashTableContent);
                ResultHashTable = (Hashtable)ResultRun.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                ExecuteStoredProcedure ResultContentRun = null;
                Hashtable ResultContentHashTable = new Hashtable();

                // Every per-culture list is read at the same index x, so each must hold an entry
                // for every position in Culture; with zero cultures only the item row is updated.
                for (int x = 0; x <= d.Culture.Count - 1; x++)
                {
                    // The content is built, and any upload saved, before this culture's stored
                    // content is replaced, so the earlier file name can still be read back from
                    // the database.
                    string xContent = this.OnlineDocFileSave((System.Web.HttpPostedFile)d.OnlineDocFile[x]
                        , (System.String)d.OnlineDocUrl[x]
                        , (System.String)d.OnlineDocWidth[x]
                        , (System.String)d.OnlineDocHeight[x]
                        , (System.String)d.OnlineDocPadding[x]
                        , (System.String)d.OnlineDocBorderWidth[x]
                        , (System.String)d.OnlineDocBorderColor[x]
                        , (System.String)d.Title[x]
                        , (System.String)d.Description[x]
                        , (System.String)d.Abstract[x]
                        , (System.String)d.Tag[x]
                        , (System.String)d.Culture[x]
                        );

                    // Content parameters are rebuilt for every culture; Hidden is unboxed as a
                    // Boolean, so that list must hold bool values.
                    PortalHashTable xPortalHashTableContentContent = new PortalHashTable();
                    xPortalHashTableContentContent.Add("Title", (System.String)d.Title[x]);
                    xPortalHashTableContentContent.Add("Content", xContent);
                    xPortalHashTableContentContent.Add("Tag", (System.String)d.Tag[x]);
                    xPortalHashTableContentContent.Add("Hidden", (System.Boolean)d.Hidden[x]);
                    xPortalHashTableContentContent.Add("Abstract", (System.String)d.Abstract[x]);
                    xPortalHashTableContentContent.Add("Culture", (System.String)d.Culture[x]);

                    xPortalHashTableContentContent.Add("User", this.UserName);
                    xPortalHashTableContentContent.Add("KnowledgeID", this.mKnowledgeItem);

                    ResultContentRun = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentModify", xPortalHashTableContentContent);
                    ResultContentHashTable = (Hashtable)ResultContentRun.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                }

                this.mRedirectBack = d.RedirectBack;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the HTML stored as content for one culture. Both branches emit the same layout:
        /// a comment block holding the settings, then the description as visible text, then an
        /// iframe pointing at the viewer. They differ only in where the file name comes from.
        /// </summary>
        private string OnlineDocFileSave(HttpPostedFile pOnlineDocFile
            , string pOnlineDocUrl
            , string pOnlineDocWidth
            , string pOnlineDocHeight
            , string pOnlineDocPadding
            , string pOnlineDocBorderWidth
            , string pOnlineDocBorderColor
            , string pTitle
            , string pDescription
            , string pAbstract
            , string pTag
            , string pCulture)
        {
            StringBuilder OnlineDocTags = new StringBuilder("");

            // Layout values are HTML-encoded once here, so the comment block and the iframe
            // attributes both carry the encoded form.
            pOnlineDocWidth = HttpUtility.HtmlEncode(pOnlineDocWidth);
            pOnlineDocHeight = HttpUtility.HtmlEncode(pOnlineDocHeight);
            pOnlineDocPadding = HttpUtility.HtmlEncode(pOnlineDocPadding);
            pOnlineDocBorderWidth = HttpUtility.HtmlEncode(pOnlineDocBorderWidth);
            pOnlineDocBorderColor = HttpUtility.HtmlEncode(pOnlineDocBorderColor);

            try
            {
                if (pOnlineDocFile != null)
                {
                    // Folder name is year-month-day with month and day padded to two digits, so
                    // month 3 and day 7 become "03" and "07".
                    string xFolderName = String.Format("{0:####}-{1:0#}-{2:0#}", DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                    string xFilePath = String.Format("{0}{1}", this.mRandomResourceLogicalPath, xFolderName);
                    string xFileNameLogical = BLHelper.UploadLogicalPath(xFilePath, pOnlineDocFile.FileName);

                    // The previous file name for this culture is looked up and handed to
                    // RandomResourceDelete before the new file is written, so that call runs
                    // before the new file exists on disk.
                    string xFileName = this.OnlineDocFileNameGet(pCulture);
                    RandomResourceDelete xRandomResourceDelete = new RandomResourceDelete(this.UserName, this.mRandomResourceLogicalPath, xFileName);
                    xRandomResourceDelete.Execute();

                    string xFilePathPhysical = HttpContext.Current.Server.MapPath(xFilePath);
                    string xFileNamePhysical = HttpContext.Current.Server.MapPath(xFileNameLogical);

                    // Creates the dated folder on the first upload into it; SaveAs below needs the
                    // folder to exist.
                    if (!Directory.Exists(xFilePathPhysical)) Directory.CreateDirectory(xFilePathPhysical);

                    pOnlineDocFile.SaveAs(xFileNamePhysical);

                    // Records the uploaded file together with the tag, title, abstract and
                    // description given for this culture.
                    BLHelper.ResourcesSave(this.UserName, xFileNameLogical, pTag, pTitle, pAbstract, pDescription, false, 1, "", 0);

                    // FileName, Url and Description are stored as Base64 of their UTF-8 bytes;
                    // Base64 text contains no apostrophes, so the FileName='...' pattern in
                    // OnlineDocFileNameGet reads the value back whole.
                    OnlineDocTags.Append("<!--OnlineDoc \n");
                    OnlineDocTags.AppendFormat("FileName='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xFileNameLogical)));
                    OnlineDocTags.AppendFormat("Url='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pOnlineDocUrl)));
                    OnlineDocTags.AppendFormat("Width='{0}' \n", pOnlineDocWidth);
                    OnlineDocTags.AppendFormat("Height='{0}' \n", pOnlineDocHeight);
                    OnlineDocTags.AppendFormat("Padding='{0}' \n", pOnlineDocPadding);
                    OnlineDocTags.AppendFormat("BorderWidth='{0}' \n", pOnlineDocBorderWidth);
                    OnlineDocTags.AppendFormat("BorderColor='{0}' \n", pOnlineDocBorderColor);
                    OnlineDocTags.AppendFormat("Description='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pDescription)));

                    OnlineDocTags.Append("OnlineDoc--> \n\n");
                    OnlineDocTags.Append(pDescription);

                    // The viewer is pointed at the uploaded file on the current host unless a URL
                    // was given; a URL of only spaces counts as empty.
                    string xViewSrc = String.Format("http://{0}{1}", HttpContext.Current.Request.Url.Authority, xFileNameLogical);
                    if (pOnlineDocUrl.Trim().Length > 0) xViewSrc = pOnlineDocUrl;

                    OnlineDocTags.Append("<iframe ");
                    OnlineDocTags.AppendFormat("width='{0}' ", pOnlineDocWidth);
                    OnlineDocTags.AppendFormat("height='{0}' ", pOnlineDocHeight);
                    OnlineDocTags.Append("frameborder='0' ");
                    OnlineDocTags.AppendFormat("style='padding:{0}px;border:solid {1}px {2};' ", pOnlineDocPadding, pOnlineDocBorderWidth, pOnlineDocBorderColor);
                    // The placeholders appear in reverse order: {1} is the viewer address from the
                    // OnlineDocViewer app setting and {0} is the URL-encoded, escaped view address
                    // passed as the url query value.
                    OnlineDocTags.AppendFormat("src='{1}?url={0}&embedded=true'", CommonHelper.HtmlEscape(HttpContext.Current.Server.UrlEncode(xViewSrc)), System.Configuration.ConfigurationSettings.AppSettings["OnlineDocViewer"]);
                    OnlineDocTags.Append("></iframe>");


                }
                else
                {
                    // Without an upload the file name already stored for this culture is reused,
                    // and no file is written or recorded; if none is found the name is empty and
                    // the view address becomes the bare host unless a URL was given.
                    string xFileName = this.OnlineDocFileNameGet(pCulture);

                    OnlineDocTags.Append("<!--OnlineDoc \n");
                    OnlineDocTags.AppendFormat("FileName='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xFileName)));
                    OnlineDocTags.AppendFormat("Url='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pOnlineDocUrl)));
                    OnlineDocTags.AppendFormat("Width='{0}' \n", pOnlineDocWidth);
                    OnlineDocTags.AppendFormat("Height='{0}' \n", pOnlineDocHeight);
                    OnlineDocTags.AppendFormat("Padding='{0}' \n", pOnlineDocPadding);
                    OnlineDocTags.AppendFormat("BorderWidth='{0}' \n", pOnlineDocBorderWidth);
                    OnlineDocTags.AppendFormat("BorderColor='{0}' \n", pOnlineDocBorderColor);
                    OnlineDocTags.AppendFormat("Description='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pDescription)));

                    OnlineDocTags.Append("OnlineDoc--> \n\n");
                    OnlineDocTags.Append(pDescription);

                    string xViewSrc = String.Format("http://{0}{1}", HttpContext.Current.Request.Url.Authority, xFileName);
                    if (pOnlineDocUrl.Trim().Length > 0) xViewSrc = pOnlineDocUrl;

                    OnlineDocTags.Append("<iframe ");
                    OnlineDocTags.AppendFormat("width='{0}' ", pOnlineDocWidth);
                    OnlineDocTags.AppendFormat("height='{0}' ", pOnlineDocHeight);
                    OnlineDocTags.Append("frameborder='0' ");
                    OnlineDocTags.AppendFormat("style='padding:{0}px;border:solid {1}px {2};' ", pOnlineDocPadding, pOnlineDocBorderWidth, pOnlineDocBorderColor);
                    OnlineDocTags.AppendFormat("src='{1}?url={0}&embedded=true'", CommonHelper.HtmlEscape(HttpContext.Current.Server.UrlEncode(xViewSrc)), System.Configuration.ConfigurationSettings.AppSettings["OnlineDocViewer"]);
                    OnlineDocTags.Append("></iframe>");
                }

            }
            catch
            {
                throw;
            }

            return OnlineDocTags.ToString();
        }

        /// <summary>
        /// Reads the file name held in this culture's existing content, returning an empty string
        /// when no row matches, the content has no OnlineDoc block, or any step throws.
        /// </summary>
        private string OnlineDocFileNameGet(string pCulture)
        {
            string xResult = "";

            try
            {
                // Loads every content row of the item, so the culture is matched here rather than
                // in the procedure.
                PortalHashTable xPortalHashTableContent = new PortalHashTable("KnowledgeItem", this.mKnowledgeItem);
                ExecuteStoredProcedure xResultRunContent = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", xPortalHashTableContent);
                DataTable xResultDataTableContent = (DataTable)xResultRunContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                if (xResultDataTableContent.Rows.Count >= 1)
                {
                    foreach (DataRow xDataRowContent in xResultDataTableContent.Rows)
                    {
                        // Cultures match ignoring case and surrounding spaces, so " EN-us" matches
                        // "en-US".
                        if (CommonHelper.ReplaceNullString(xDataRowContent["Culture"].ToString()).Trim().ToLower() == pCulture.Trim().ToLower())
                        {
                            String xContent = CommonHelper.ReplaceNullString(xDataRowContent["Content"].ToString());
                            // Captures the text between the block's opening and closing markers;
                            // the greedy [\s\S]+ spans from the first opening marker to the last
                            // closing one if several blocks exist.
                            String xTagData = Regex.Match(xContent, @"(?<=\<!--OnlineDoc)[\s\S]+(?=OnlineDoc--\>)", RegexOptions.IgnoreCase).Value;

                            try
                            {
                                // Decodes the Base64 name; an empty match decodes to an empty
                                // string, so content without a FileName yields "".
                                xResult = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(Regex.Match(xTagData, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value));
                            }
                            catch
                            {
                                // Text that is not valid Base64 makes the conversion throw, and
                                // the captured text is then returned as it stands.
                                xResult = Regex.Match(xTagData, @"(?<=FileName=')[^']+(?=')", RegexOptions.IgnoreCase).Value;
                            }

                            // Only the first row for the culture is used.
                            break;
                        }
                    }
                }
            }
            catch
            {
                xResult = "";
            }

            return xResult;
        }
    }
}
