/*
 * Updates an existing multimedia knowledge item, replacing each culture's uploaded file when a new
 * one is posted. Execute rewrites the knowledge record through KnowledgeModify and then loops over
 * MultiMediaUI's per-culture lists. For each culture, it calls MultiMediaFileSave to build Content
 * and stores it through KnowledgeContentModify. MultiMediaFileSave asks MultiMediaFileNameGet for
 * the file name currently stored in that culture's content. With a new upload, it deletes that old
 * resource, saves the new file into a folder named after today's date, and registers it as a
 * resource. With no upload, it keeps the old name. Either way, it writes a hidden header and
 * player markup chosen by file extension.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.Resource;
using PortalComponent.UI.Admin.Knowledge;

namespace PortalComponent.BL.Admin.Knowledge
{
    /// <summary>
    /// Business Service: MultiMediaModify.
    /// </summary>
    public class MultiMediaModify : PortalComponentBase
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
        /// Id of the record being edited. It is sent as KnowledgeID and is also used by
        /// MultiMediaFileNameGet to find the current content rows.
        /// </summary>
        public Int32 KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem=value; }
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
        /// With this constructor, mKnowledgeItem stays 0 and mRandomResourceLogicalPath stays empty
        /// until the properties are set.
        /// </summary>
        public MultiMediaModify()
        {
        }

        public MultiMediaModify( 
            String pUserName, 
            String pBaseUrl, 
            String pThisContextPage,
            String pClientImagesLogicalPath, 
            String pRandomResourceLogicalPath, 
            Int32 pKnowledgeItem)
        {
            UserName=pUserName;
            BaseUrl=pBaseUrl;
            ThisContextPage=pThisContextPage;
            mClientImagesLogicalPath=pClientImagesLogicalPath;
            mRandomResourceLogicalPath=pRandomResourceLogicalPath;
            mKnowledgeItem=pKnowledgeItem;
        }

        #endregion


        #region 對內屬性

        private string mClientImagesLogicalPath="";
        private string mRandomResourceLogicalPath="";
        private int mKnowledgeItem=0;
        private string mRedirectBack="";

        #endregion


        #region 對內物件

        #endregion


        #region 執行
        /// <summary>
        /// Exceptions from either stage go to the caller; the catch block only rethrows.
        /// </summary>
        public void Execute()
        {
            try
            {
                ExecuteStoredProcedure StoredProcedure=null;
                Hashtable StoredProcedureReturnObject=new Hashtable();
                MultiMediaUI MultiMediaUI=new MultiMediaUI();

                //Knowledge
                PortalHashTable KnowledgeParameterValues=new PortalHashTable(MultiMediaUI.BuildStoredProcedureParameterValues());
                KnowledgeParameterValues.Add("User",UserName);
                KnowledgeParameterValues.Add("KnowledgeID",mKnowledgeItem);
                StoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeModify",KnowledgeParameterValues);
                StoredProcedureReturnObject=(Hashtable)StoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                //KnowledgeContent
                ExecuteStoredProcedure StoredProcedureKnowledgeContent=null;
                Hashtable StoredProcedureKnowledgeContentReturnObject=new Hashtable();
                // MultiMediaFileSave runs before KnowledgeContentModify for the same culture. This
                // order matters because MultiMediaFileNameGet reads the old file name from the
                // stored Content, and after the modify call that row would already hold the new
                // content.
                for(int i=0;i<=MultiMediaUI.Culture.Count-1;i++)
                {
                    // Items of MultiMediaFile are cast to HttpPostedFile, and a null item means no
                    // new upload for that culture. The culture is passed so that only that
                    // culture's old file is looked up.
                    string KnowledgeContentContent=MultiMediaFileSave(
                        (HttpPostedFile)MultiMediaUI.MultiMediaFile[i],
                        (string)MultiMediaUI.MultiMediaWidth[i],
                        (string)MultiMediaUI.MultiMediaHeight[i],
                        (string)MultiMediaUI.FlashVars[i],
                        (string)MultiMediaUI.Title[i],
                        (string)MultiMediaUI.Description[i],
                        (string)MultiMediaUI.Abstract[i],
                        (string)MultiMediaUI.Tag[i],
                        (string)MultiMediaUI.Culture[i]);

                    PortalHashTable KnowledgeContentParameterValues=new PortalHashTable();
                    KnowledgeContentParameterValues.Add("Title",(string)MultiMediaUI.Title[i]);
                    KnowledgeContentParameterValues.Add("Content",KnowledgeContentContent);						
                    KnowledgeContentParameterValues.Add("Tag",(string)MultiMediaUI.Tag[i]);						
                    // Hidden must be a Boolean in MultiMediaUI; the cast fails for any other type.
                    KnowledgeContentParameterValues.Add("Hidden",(Boolean)MultiMediaUI.Hidden[i]);						
                    KnowledgeContentParameterValues.Add("Abstract",(string)MultiMediaUI.Abstract[i]);						
                    KnowledgeContentParameterValues.Add("Culture",(string)MultiMediaUI.Culture[i]);						
                    KnowledgeContentParameterValues.Add("User",UserName);
                    KnowledgeContentParameterValues.Add("KnowledgeID",mKnowledgeItem);						
                    StoredProcedureKnowledgeContent=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeContentModify",KnowledgeContentParameterValues);
                    StoredProcedureKnowledgeContentReturnObject=(Hashtable)StoredProcedureKnowledgeContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                }

                mRedirectBack=MultiMediaUI.RedirectBack;
            }
            catch(Exception FlashE)
            {
                throw FlashE;
            }
        }

        /// <summary>
        /// Returns the Content text for one culture: a comment header, the plain description, and
        /// markup for the file. When a file is posted, the new upload's path is used; when none is
        /// posted, the previously stored path is reused.
        /// </summary>
        private string MultiMediaFileSave(
            HttpPostedFile pMultiMediaFile,
            string pMultiMediaWidth,
            string pMultiMediaHeight,
            string pFlashVars,
            string pTitle,
            string pDescription,
            string pAbstract,
            string pTag,
            string pCulture)
        {
            StringBuilder Result=new StringBuilder("");
            try
            {
                if(pMultiMediaFile!=null)
                {
                    // The folder name uses a zero-padded month and day, so month 3 and day 7 give
                    // "03" and "07". Uploads made on the same day share one folder under
                    // mRandomResourceLogicalPath.
                    string MultiMediaDirectory=string.Format("{0:####}-{1:0#}-{2:0#}",DateTime.Today.Year,DateTime.Today.Month,DateTime.Today.Day);
                    string MultiMediaServerFileDirectroy=string.Format("{0}{1}",mRandomResourceLogicalPath,MultiMediaDirectory);
                    // This logical path is used twice: it is stored in the header, and through
                    // MapPath it becomes the physical target for SaveAs.
                    string MultiMediaClientFileLogicalPathWithName=BLHelper.UploadLogicalPath(MultiMediaServerFileDirectroy,pMultiMediaFile.FileName);

                    // The name is read before anything is deleted or saved, while the database row
                    // still holds the previous content.
                    string TempMultiMediaFileName=MultiMediaFileNameGet(pCulture);
                    //Delete Old File
                    RandomResourceDelete RandomResourceDelete=new RandomResourceDelete(UserName,mRandomResourceLogicalPath,TempMultiMediaFileName);
                    // The previous resource for this culture is removed before the new file is
                    // written.
                    RandomResourceDelete.Execute();

                    //Save New File
                    string MultiMediaServerFileDirectroyFull=HttpContext.Current.Server.MapPath(MultiMediaServerFileDirectroy);						
                    string MultiMediaServerFileFullName=HttpContext.Current.Server.MapPath(MultiMediaClientFileLogicalPathWithName);
                    // The date folder is created on the first upload of the day; later uploads on
                    // the same day find it already there.
                    if(!Directory.Exists(MultiMediaServerFileDirectroyFull))Directory.CreateDirectory(MultiMediaServerFileDirectroyFull);
                    pMultiMediaFile.SaveAs(MultiMediaServerFileFullName);
                    //Resources
                    BLHelper.ResourcesSave(UserName,MultiMediaClientFileLogicalPathWithName,pTag,pTitle,pAbstract,pDescription,false,1,"",0);

                    // FileName, FlashVars and Description are Base64 encoded, so they never
                    // contain a quote. This is what lets MultiMediaFileNameGet read FileName back
                    // with a [^']+ pattern. Width and Height are written as given.
                    Result.Append("<!--MultiMedia \n");
                    Result.AppendFormat("FileName='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(MultiMediaClientFileLogicalPathWithName)));
                    Result.AppendFormat("Width='{0}' \n",pMultiMediaWidth);
                    Result.AppendFormat("Height='{0}' \n",pMultiMediaHeight);
                    Result.AppendFormat("FlashVars='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pFlashVars)));
                    Result.AppendFormat("Description='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pDescription)));
                    Result.Append("MultiMedia--> \n\n");
                    Result.Append(pDescription);

                    // The header keeps the raw width and height strings, while the renderers below
                    // receive them converted to int.
                    int Width=CommonHelper.ReplaceNullInt(pMultiMediaWidth);
                    int Height=CommonHelper.ReplaceNullInt(pMultiMediaHeight);
                    string FlashVars=pFlashVars;
                    // The URL is absolute, with a fixed http scheme, and Request.Url.Authority
                    // supplies the host plus the port when it is not the default.
                    string FlashMediaURL=string.Format("http://{0}{1}",HttpContext.Current.Request.Url.Authority,MultiMediaClientFileLogicalPathWithName);
                    // The file extension picks the renderer. For example, an extension that
                    // ResourceType maps to Flash gets HtmlCodeFlash with FlashVars passed in a
                    // one-entry table, and an unrecognized type falls to the plain link.
                    ResourceTypeEnum FlashMediaType=CommonHelper.ResourceType(Path.GetExtension(MultiMediaClientFileLogicalPathWithName));
                    if(FlashMediaType==ResourceTypeEnum.Picture)
                    {
                        // Width and height are passed twice and the URL is passed twice, in the
                        // order the picture helper expects.
                        Result.Append(CommonHelper.HtmlCodePicture(Width,Height,FlashMediaURL,Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.Flash)
                    {
                        Hashtable FlashMediaVariables=new Hashtable();
                        FlashMediaVariables.Add("FlashVars",FlashVars);
                        Result.Append(CommonHelper.HtmlCodeFlash(Width,Height,FlashMediaURL,FlashMediaVariables));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.WebVideo)
                    {
                        // The web video and web audio helpers also take BaseUrl, unlike the other
                        // player helpers.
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
                        // The link text is the uploaded file's own name, HTML-encoded, while the
                        // href uses the escaped absolute URL of the saved copy.
                        Result.AppendFormat("<a class='GridNormal' href='{0}' target='_blank' style='margin-right:10px;'>{1}</a>",CommonHelper.HtmlEscape(FlashMediaURL),HttpUtility.HtmlEncode(Path.GetFileName(pMultiMediaFile.FileName)));
                    }
                }
                else
                {
                    // With no new upload, nothing is deleted or saved. The header keeps the old
                    // stored path, so an edit can change size, FlashVars or description without
                    // uploading the file again.
                    string OldMultiMediaFileName=MultiMediaFileNameGet(pCulture);
                    //No Change File Name

                    Result.Append("<!--MultiMedia \n");
                    Result.AppendFormat("FileName='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(OldMultiMediaFileName)));
                    Result.AppendFormat("Width='{0}' \n",pMultiMediaWidth);
                    Result.AppendFormat("Height='{0}' \n",pMultiMediaHeight);
                    Result.AppendFormat("FlashVars='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pFlashVars)));
                    Result.AppendFormat("Description='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pDescription)));
                    Result.Append("MultiMedia--> \n\n");
                    Result.Append(pDescription);

                    int Width=CommonHelper.ReplaceNullInt(pMultiMediaWidth);
                    int Height=CommonHelper.ReplaceNullInt(pMultiMediaHeight);
                    string FlashVars=pFlashVars;
                    // Built from the old name, so if no stored name was found the URL holds only
                    // the scheme and host.
                    string FlashMediaURL=string.Format("http://{0}{1}",HttpContext.Current.Request.Url.Authority,OldMultiMediaFileName);
                    ResourceTypeEnum FlashMediaType=CommonHelper.ResourceType(Path.GetExtension(OldMultiMediaFileName));
                    if(FlashMediaType==ResourceTypeEnum.Picture)
                    {
                        Result.Append(CommonHelper.HtmlCodePicture(Width,Height,FlashMediaURL,Width,Height,FlashMediaURL));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.Flash)
                    {
                        Hashtable FlashMediaVariables=new Hashtable();
                        FlashMediaVariables.Add("FlashVars",FlashVars);
                        Result.Append(CommonHelper.HtmlCodeFlash(Width,Height,FlashMediaURL,FlashMediaVariables));
                    }
                    else if(FlashMediaType==ResourceTypeEnum.WebVideo)
                    {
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
                        // In this branch, the link text comes from the stored path's file name
                        // rather than from an upload.
                        Result.AppendFormat("<a class='GridNormal' href='{0}' target='_blank' style='margin-right:10px;'>{1}</a>",CommonHelper.HtmlEscape(FlashMediaURL),HttpUtility.HtmlEncode(Path.GetFileName(OldMultiMediaFileName)));
                    }
                }
            }
            catch
            {
                // Rethrows without changing the exception, so Execute's catch receives it as
                // thrown.
                throw;
            }
            return Result.ToString();
		}

        /// <summary>
        /// Finds the file path stored in this item's content for one culture. Culture names are
        /// compared after trimming and lowercasing, so " EN " matches "en". The first matching row
        /// wins. The method returns an empty string when no row matches, when the header or
        /// FileName is absent, or when the query throws.
        /// </summary>
        private string MultiMediaFileNameGet(string pCulture)
        {
            string Result="";
            try
            {
                // The lookup key is the record id held in mKnowledgeItem, so that field must
                // already be set.
                PortalHashTable ParameterValues=new PortalHashTable("KnowledgeItem",mKnowledgeItem);
                ExecuteStoredProcedure sqlSelet=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeContentSelect",ParameterValues);
                DataTable dtbResult=(DataTable)sqlSelet.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if(dtbResult.Rows.Count>=1)
                {
                    foreach (DataRow dr in dtbResult.Rows)
                    {
                        if(CommonHelper.ReplaceNullString(dr["Culture"].ToString()).Trim().ToLower()==pCulture.Trim().ToLower())
                        {
                            string strResult=CommonHelper.ReplaceNullString(dr["Content"].ToString());
                            // Lookbehind and lookahead take only the text between "<!--MultiMedia"
                            // and "MultiMedia-->", so the markers themselves are left out.
                            string strKeyLayer=Regex.Match(strResult,@"(?<=\<!--MultiMedia)[\s\S]+(?=MultiMedia--\>)",RegexOptions.IgnoreCase).Value;
                            try
                            {
                                // FileName is expected as Base64 UTF-8. If the value cannot be
                                // decoded, the catch below uses the raw value between the quotes
                                // instead.
                                Result=Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(strKeyLayer,@"(?<=FileName=')[^']+(?=')",RegexOptions.IgnoreCase).Value));
                            }
                            catch
                            {
                                Result=Regex.Match(strKeyLayer,@"(?<=FileName=')[^']+(?=')",RegexOptions.IgnoreCase).Value;
                            }
                            // Stops at the first row whose culture matches, so any later rows with
                            // the same culture are never read.
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any failure in the query or parsing yields an empty name rather than an
                // exception.
                Result="";
            }
            return Result;
        }
        #endregion

    }
}
