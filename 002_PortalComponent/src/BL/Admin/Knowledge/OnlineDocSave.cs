/*
 * Creates a new online-document knowledge item from the posted OnlineDocUI form. Execute runs
 * KnowledgeSave under the parent page directory and reads the new identifier back from the oNewID
 * output. It then stores one content entry per culture through KnowledgeContentSave using that
 * identifier, so the item save must come first. Content for each culture comes from
 * OnlineDocFileSave, which stores an uploaded file under a dated folder and produces a hidden
 * OnlineDoc comment block, the description and an iframe that shows the document through the
 * configured viewer.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Microsoft.VisualBasic;
using PortalComponent.UI.Admin.Knowledge;
using PortalComponent.BL.DataAccess;
using System.Web;
using System.IO;

namespace PortalComponent.BL.Admin.Knowledge
{
	public class OnlineDocSave : PortalComponentBase
    {
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Root logical path for uploads; the dated folder name is appended directly, so the value
        /// needs a trailing separator.
        /// </summary>
        private string mRandomResourceLogicalPath = "";
        public string RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath = value; }
        }

        /// <summary>
        /// Page directory that will hold the new item; sent as PageDirectoryID.
        /// </summary>
        private int mParent = 0;
        public int Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Identifier returned by KnowledgeSave; stays 0 until Execute has run and has no setter.
        /// </summary>
        private int mNewID = 0;
        public int NewID
        {
            get { return mNewID; }
        }

        /// <summary>
        /// Set from the form at the end of Execute.
        /// </summary>
        private string mRedirectBack = "";
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        public OnlineDocSave()
        {
        }

        public OnlineDocSave(
            string pUserName
            , string pBaseUrl
            , string pThisContextPage
            , string pClientImagesLogicalPath
            , string pRandomResourceLogicalPath
            , int pParent
            )
        {
            this.UserName = pUserName;
            this.BaseUrl = pBaseUrl;
            this.ThisContextPage = pThisContextPage;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
            this.mRandomResourceLogicalPath = pRandomResourceLogicalPath;
            this.mParent = pParent;
        }

        public void Execute()
        {
            ExecuteStoredProcedure ResultRun = null;
            Hashtable ResultHashTable = new Hashtable();

            OnlineDocUI d = new OnlineDocUI();
            PortalHashTable xPortalHashTableContent = new PortalHashTable(d.BuildStoredProcedureParameterValues());
            xPortalHashTableContent.Add("User", this.UserName);
            xPortalHashTableContent.Add("PageDirectoryID", this.mParent);
            // KnowledgeType is sent as 4 for every item created here; oNewID starts as null and is
            // read back from the returned hashtable after the call.
            xPortalHashTableContent.Add("KnowledgeType", 4);
            xPortalHashTableContent.Add("oNewID", null);

            ResultRun = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSave", xPortalHashTableContent);
            ResultHashTable = (Hashtable)ResultRun.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

            // ToString is called on the returned oNewID entry, so the procedure's result must
            // contain that key; ReplaceNullInt turns the text into the id.
            this.mNewID = CommonHelper.ReplaceNullInt(ResultHashTable["oNewID"].ToString());

            ExecuteStoredProcedure ResultContentRun = null;
            Hashtable ResultContentHashTable = new Hashtable();

            // The form lists are read in parallel at index x, so each needs an entry for every
            // culture; every content row is tied to the id just returned.
            for (int x = 0; x <= d.Culture.Count - 1; x++)
            {
                // No culture is passed here and no earlier file name is looked up, unlike the
                // modify path.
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
                    );

                PortalHashTable xPortalHashTableContentContent = new PortalHashTable();
                xPortalHashTableContentContent.Add("Title", (System.String)d.Title[x]);
                xPortalHashTableContentContent.Add("Content", xContent);
                xPortalHashTableContentContent.Add("Tag", (System.String)d.Tag[x]);
                // Hidden is unboxed as a Boolean, so that form list must hold bool values.
                xPortalHashTableContentContent.Add("Hidden", (System.Boolean)d.Hidden[x]);
                xPortalHashTableContentContent.Add("Abstract", (System.String)d.Abstract[x]);
                xPortalHashTableContentContent.Add("Culture", (System.String)d.Culture[x]);

                xPortalHashTableContentContent.Add("User", this.UserName);
                xPortalHashTableContentContent.Add("KnowledgeID", this.mNewID);

                ResultContentRun = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSave", xPortalHashTableContentContent);
                ResultContentHashTable = (Hashtable)ResultContentRun.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

            }

            this.mRedirectBack = d.RedirectBack;
        }

        /// <summary>
        /// Returns the content HTML for one culture. When no file is uploaded it returns an empty
        /// string, so the URL, layout values and description given for that culture are not
        /// included in the stored content.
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
            , string pTag)
        {
            StringBuilder OnlineDocTags = new StringBuilder("");

            // Layout values are HTML-encoded once, so the comment block and the iframe attributes
            // both use the encoded form.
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
                    string xFilePathPhysical = HttpContext.Current.Server.MapPath(xFilePath);
                    string xFileNameLogical = BLHelper.UploadLogicalPath(xFilePath, pOnlineDocFile.FileName);
                    string xFileNamePhysical = HttpContext.Current.Server.MapPath(xFileNameLogical);

                    // Creates the dated folder on the first upload into it; SaveAs needs the
                    // folder to exist.
                    if (!Directory.Exists(xFilePathPhysical)) Directory.CreateDirectory(xFilePathPhysical);

                    pOnlineDocFile.SaveAs(xFileNamePhysical);

                    // Records the uploaded file with the tag, title, abstract and description
                    // given for this culture.
                    BLHelper.ResourcesSave(this.UserName, xFileNameLogical, pTag, pTitle, pAbstract, pDescription, false, 1, "", 0);

                    OnlineDocTags.Append("<!--OnlineDoc \n");
                    // FileName, Url and Description are stored as Base64 of their UTF-8 bytes;
                    // Base64 holds no apostrophes, so the quoted values cannot end early when read
                    // back.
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
                    // The placeholders appear in reverse order: {1} is the OnlineDocViewer app
                    // setting and {0} is the URL-encoded, escaped view address sent as the url
                    // query value.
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

    }
}
