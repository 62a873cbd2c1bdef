/*
 * Creates a new multimedia knowledge item under a page directory. Execute calls KnowledgeSave with
 * MultiMediaUI's parameters, the user, mParent and KnowledgeType 2, and takes the new id from
 * oNewID. It then saves each culture's content through KnowledgeContentSave. MultiMediaFileSave
 * stores that culture's upload in a folder named after today's date and registers it as a
 * resource. It then returns the Content: a hidden header with Base64-encoded path, FlashVars and
 * description, followed by markup chosen by file extension. NewID and RedirectBack carry the
 * results back to the caller after Execute.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.IO;
using System.Text;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.Resource;
using PortalComponent.UI.Admin.Knowledge;

namespace PortalComponent.BL.Admin.Knowledge
{
    /// <summary>
    /// Business Service: MultiMediaSave.
    /// </summary>
    public class MultiMediaSave : PortalComponentBase
    {
        #region 對外屬性

        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath=value; }
        }
        public string RandomResourceLogicalPath
        {
            get { return mRandomResourceLogicalPath; }
            set { mRandomResourceLogicalPath=value; }
        }

        /// <summary>
        /// Directory that receives the new item; it is sent as PageDirectoryID.
        /// </summary>
        public Int32 Parent
        {
            get { return mParent; }
            set { mParent=value; }
        }
        /// <summary>
        /// Has no setter, and stays 0 until Execute reads the id produced by KnowledgeSave.
        /// </summary>
        public Int32 NewID
        {
            get { return mNewID; }
        }
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack=value; }
        }

        #endregion


        #region 對外物件

        #endregion


        #region 建構子

        /// <summary>
        /// Leaves mRandomResourceLogicalPath empty, so the upload folder would be just the date
        /// unless the property is set first.
        /// </summary>
        public MultiMediaSave()
        {
        }

        public MultiMediaSave( 
            String pUserName, 
            String pBaseUrl, 
            String pThisContextPage,
            String pClientImagesLogicalPath, 
            String pRandomResourceLogicalPath, 
            Int32 pParent)
        {
            UserName=pUserName;
            BaseUrl=pBaseUrl;
            ThisContextPage=pThisContextPage;
            mClientImagesLogicalPath=pClientImagesLogicalPath;
            mRandomResourceLogicalPath=pRandomResourceLogicalPath;
            mParent=pParent;
        }

        #endregion


        #region 對內屬性

        private string mClientImagesLogicalPath="";
        private string mRandomResourceLogicalPath="";
        private int mParent=0;
        private int mNewID=0;
        private string mRedirectBack="";

        #endregion


        #region 對內物件

        #endregion


        #region 執行
        /// <summary>
        /// There is no try block, so any exception, including one from the file save, reaches the
        /// caller directly.
        /// </summary>
        public void Execute()
        {
            ExecuteStoredProcedure StoredProcedure=null;
            Hashtable StoredProcedureReturnObject=new Hashtable();
            MultiMediaUI MultiMediaUI=new MultiMediaUI();

            //Knowledge
            PortalHashTable KnowledgeParameterValues=new PortalHashTable(MultiMediaUI.BuildStoredProcedureParameterValues());
            KnowledgeParameterValues.Add("User",UserName);
            KnowledgeParameterValues.Add("PageDirectoryID",mParent);
            // The value here is 2, whereas MapSave passes 3 for the same parameter.
            KnowledgeParameterValues.Add("KnowledgeType",2);
            // The null entry reserves the output slot that KnowledgeSave fills and that is read on
            // the next lines.
            KnowledgeParameterValues.Add("oNewID",null);
            StoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeSave",KnowledgeParameterValues);
            StoredProcedureReturnObject=(Hashtable)StoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            // The id comes back as an object and is parsed to an int. Every content row in the
            // loop is linked to it.
            mNewID=CommonHelper.ReplaceNullInt(StoredProcedureReturnObject["oNewID"].ToString());

            //KnowledgeContent
            ExecuteStoredProcedure StoredProcedureKnowledgeContent=null;
            Hashtable StoredProcedureKnowledgeContentReturnObject=new Hashtable();
            // Culture decides how many rows are written, and every other MultiMediaUI list is read
            // at the same index. An empty list creates the knowledge record with no content rows.
            for(int i=0;i<=MultiMediaUI.Culture.Count-1;i++)
            {
                // No culture is passed here, because a new item has no earlier file to look up or
                // delete.
                string KnowledgeContentContent=MultiMediaFileSave(
                    (HttpPostedFile)MultiMediaUI.MultiMediaFile[i],
                    (string)MultiMediaUI.MultiMediaWidth[i],
                    (string)MultiMediaUI.MultiMediaHeight[i],
                    (string)MultiMediaUI.FlashVars[i],
                    (string)MultiMediaUI.Title[i],
                    (string)MultiMediaUI.Description[i],
                    (string)MultiMediaUI.Abstract[i],
                    (string)MultiMediaUI.Tag[i]);

                PortalHashTable KnowledgeContentParameterValues=new PortalHashTable();
                KnowledgeContentParameterValues.Add("Title",(string)MultiMediaUI.Title[i]);
                KnowledgeContentParameterValues.Add("Content",KnowledgeContentContent);						
                KnowledgeContentParameterValues.Add("Tag",(string)MultiMediaUI.Tag[i]);						
                KnowledgeContentParameterValues.Add("Hidden",(Boolean)MultiMediaUI.Hidden[i]);						
                KnowledgeContentParameterValues.Add("Abstract",(string)MultiMediaUI.Abstract[i]);						
                KnowledgeContentParameterValues.Add("Culture",(string)MultiMediaUI.Culture[i]);						
                KnowledgeContentParameterValues.Add("User",UserName);
                // Links the row to the record just created.
                KnowledgeContentParameterValues.Add("KnowledgeID",mNewID);						
                StoredProcedureKnowledgeContent=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeContentSave",KnowledgeContentParameterValues);
                StoredProcedureKnowledgeContentReturnObject=(Hashtable)StoredProcedureKnowledgeContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }

            mRedirectBack=MultiMediaUI.RedirectBack;
        }

        /// <summary>
        /// Returns the Content for one culture. When pMultiMediaFile is null, nothing is saved or
        /// registered and an empty string is returned, so that culture's row is stored with empty
        /// Content.
        /// </summary>
        private string MultiMediaFileSave(
            HttpPostedFile pMultiMediaFile,
            string pMultiMediaWidth,
            string pMultiMediaHeight,
            string pFlashVars,
            string pTitle,
            string pDescription,
            string pAbstract,
            string pTag)
        {
            StringBuilder Result=new StringBuilder("");
            try
            {
                if(pMultiMediaFile!=null)
                {
                    //Save File
                    string MultiMediaDirectory=string.Format("{0:####}-{1:0#}-{2:0#}",DateTime.Today.Year,DateTime.Today.Month,DateTime.Today.Day);
                    // The date folder, for example month 3 and day 7 as "03" and "07", is placed
                    // directly under mRandomResourceLogicalPath.
                    string MultiMediaServerFileDirectroy=string.Format("{0}{1}",mRandomResourceLogicalPath,MultiMediaDirectory);
                    string MultiMediaServerFileDirectroyFull=HttpContext.Current.Server.MapPath(MultiMediaServerFileDirectroy);						
                    // The logical path returned here is what the header records and what the link
                    // and players point to.
                    string MultiMediaClientFileLogicalPathWithName=BLHelper.UploadLogicalPath(MultiMediaServerFileDirectroy,pMultiMediaFile.FileName);
                    string MultiMediaServerFileFullName=HttpContext.Current.Server.MapPath(MultiMediaClientFileLogicalPathWithName);
                    // The folder is created only when missing; the first upload of each day
                    // creates it.
                    if(!Directory.Exists(MultiMediaServerFileDirectroyFull))Directory.CreateDirectory(MultiMediaServerFileDirectroyFull);
                    // The file is written before it is registered as a resource and before its
                    // path goes into the header.
                    pMultiMediaFile.SaveAs(MultiMediaServerFileFullName);
                    //Resources
                    BLHelper.ResourcesSave(UserName,MultiMediaClientFileLogicalPathWithName,pTag,pTitle,pAbstract,pDescription,false,1,"",0);

                    // The header is an HTML comment. FileName is Base64 so that MultiMediaModify's
                    // [^']+ pattern can read it back later, and FlashVars and Description are
                    // encoded so quotes or line breaks cannot break the quoted values.
                    Result.Append("<!--MultiMedia \n");
                    Result.AppendFormat("FileName='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(MultiMediaClientFileLogicalPathWithName)));
                    Result.AppendFormat("Width='{0}' \n",pMultiMediaWidth);
                    Result.AppendFormat("Height='{0}' \n",pMultiMediaHeight);
                    Result.AppendFormat("FlashVars='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pFlashVars)));
                    Result.AppendFormat("Description='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pDescription)));
                    Result.Append("MultiMedia--> \n\n");
                    Result.Append(pDescription);

                    // The renderers below receive width and height converted to int, while the
                    // header keeps the original strings.
                    int Width=CommonHelper.ReplaceNullInt(pMultiMediaWidth);
                    int Height=CommonHelper.ReplaceNullInt(pMultiMediaHeight);
                    string FlashVars=pFlashVars;
                    // The http scheme is fixed, and the host and any non-default port come from
                    // the current request.
                    string FlashMediaURL=string.Format("http://{0}{1}",HttpContext.Current.Request.Url.Authority,MultiMediaClientFileLogicalPathWithName);
                    // Path.GetExtension includes the leading dot, and its result selects which
                    // player markup is appended.
                    ResourceTypeEnum FlashMediaType=CommonHelper.ResourceType(Path.GetExtension(MultiMediaClientFileLogicalPathWithName));
                    if(FlashMediaType==ResourceTypeEnum.Picture)
                    {
                        // The picture helper receives the size and URL twice, in its own argument
                        // order.
                        Result.Append(CommonHelper.HtmlCodePicture(Width,Height,FlashMediaURL,Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.Flash)
                    {
                        Hashtable FlashMediaVariables=new Hashtable();
                        FlashMediaVariables.Add("FlashVars",FlashVars);
                        // Only the Flash branch passes FlashVars, wrapped in a one-entry table.
                        Result.Append(CommonHelper.HtmlCodeFlash(Width,Height,FlashMediaURL,FlashMediaVariables));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.WebVideo)
                    {
                        // The web video and web audio helpers take BaseUrl in addition to the
                        // media URL.
                        Result.Append(CommonHelper.HtmlCodeWebVideo(BaseUrl,Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.WebAudio)
                    {
                        Result.Append(CommonHelper.HtmlCodeWebAudio(BaseUrl,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.WindowsMedia)
                    {
                        Result.Append(CommonHelper.HtmlCodeWindowsMedia(Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.RealMedia)
                    {
                        Result.Append(CommonHelper.HtmlCodeRealMedia(Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.QuickTime)
                    {
                        Result.Append(CommonHelper.HtmlCodeQuickTime(Width,Height,FlashMediaURL));
                    }
                    else
                    {
                        // Any type without a player gets a link that opens in a new window,
                        // showing the HTML-encoded file name.
                        Result.AppendFormat("<a class='GridNormal' href='{0}' target='_blank' style='margin-right:10px;'>{1}</a>",CommonHelper.HtmlEscape(FlashMediaURL),HttpUtility.HtmlEncode(Path.GetFileName(MultiMediaClientFileLogicalPathWithName)));
                    }
                }
            }
            catch
            {
                // Rethrows as is, passing the exception to Execute and from there to its caller.
                throw;
            }
            return Result.ToString();
		}
        #endregion

    }
}
