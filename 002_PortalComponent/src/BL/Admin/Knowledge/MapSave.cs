/*
 * Creates a new map knowledge item under a page directory. Execute calls KnowledgeSave with
 * MapUI's parameters, the user, mParent and KnowledgeType 3. It reads the new id from the oNewID
 * output and then writes one KnowledgeContentSave row per culture that points at that id.
 * MapRender turns each culture's map settings into the stored Content, the same way as in
 * MapModify. NewID and RedirectBack hold their results only after Execute finishes.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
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
    /// Business Service: MapSave.
    /// </summary>
    public class MapSave : PortalComponentBase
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
        /// Read-only, with no setter. It stays 0 until Execute has read the id returned by
        /// KnowledgeSave.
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
        /// Leaves Parent at 0 and the paths empty, so the caller sets them through the properties
        /// before Execute.
        /// </summary>
        public MapSave()
        {
        }

        public MapSave( 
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
        /// The knowledge record must exist before its content rows, because each content row needs
        /// the id that only the first procedure returns.
        /// </summary>
        public void Execute()
        {
            try
            {
                ExecuteStoredProcedure StoredProcedure=null;
                Hashtable StoredProcedureReturnObject=new Hashtable();
                MapUI MapUI=new MapUI();

                //Knowledge
                PortalHashTable KnowledgeParameterValues=new PortalHashTable(MapUI.BuildStoredProcedureParameterValues());
                KnowledgeParameterValues.Add("User",UserName);
                // The new item is attached to the directory given by mParent.
                KnowledgeParameterValues.Add("PageDirectoryID",mParent);
                // This value is 3 here and 2 in MultiMediaSave; it is the only knowledge-level
                // parameter the two creation paths set differently.
                KnowledgeParameterValues.Add("KnowledgeType",3);
                // The null entry reserves the oNewID slot, and its value is read back from the
                // returned table on the next lines.
                KnowledgeParameterValues.Add("oNewID",null);
                StoredProcedure=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeSave",KnowledgeParameterValues);
                StoredProcedureReturnObject=(Hashtable)StoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                // The returned id arrives as an object and is turned into text and then into an
                // int. This id is the key that every content row below refers to.
                mNewID=CommonHelper.ReplaceNullInt(StoredProcedureReturnObject["oNewID"].ToString());

                //KnowledgeContent
                ExecuteStoredProcedure StoredProcedureKnowledgeContent=null;
                Hashtable StoredProcedureKnowledgeContentReturnObject=new Hashtable();
                // Each index i is one culture, and every MapUI list is read at that same index. An
                // empty Culture list leaves a knowledge record with no content rows.
                for(int i=0;i<=MapUI.Culture.Count-1;i++)
                {
                    string KnowledgeContentContent=MapRender(
                        (string)MapUI.MapReferenceAddress[i],
                        (string)MapUI.MapWidth[i],
                        (string)MapUI.MapHeight[i],
                        (string)MapUI.MapPadding[i],
                        (string)MapUI.MapBorderWidth[i],
                        (string)MapUI.MapBorderColor[i],
                        (string)MapUI.Description[i]);

                    PortalHashTable KnowledgeContentParameterValues=new PortalHashTable();
                    KnowledgeContentParameterValues.Add("Title",(string)MapUI.Title[i]);
                    KnowledgeContentParameterValues.Add("Content",KnowledgeContentContent);						
                    KnowledgeContentParameterValues.Add("Tag",(string)MapUI.Tag[i]);						
                    KnowledgeContentParameterValues.Add("Hidden",(Boolean)MapUI.Hidden[i]);						
                    KnowledgeContentParameterValues.Add("Abstract",(string)MapUI.Abstract[i]);						
                    KnowledgeContentParameterValues.Add("Culture",(string)MapUI.Culture[i]);						
                    KnowledgeContentParameterValues.Add("User",UserName);
                    // The content is linked to the record just created through mNewID, not to any
                    // caller-supplied id.
                    KnowledgeContentParameterValues.Add("KnowledgeID",mNewID);						
                    StoredProcedureKnowledgeContent=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"KnowledgeContentSave",KnowledgeContentParameterValues);
                    StoredProcedureKnowledgeContentReturnObject=(Hashtable)StoredProcedureKnowledgeContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                }

                // Copied only after every culture row is written, so a failure part way through
                // leaves RedirectBack unchanged.
                mRedirectBack=MapUI.RedirectBack;
            }
            catch(Exception FlashE)
            {
                throw FlashE;
            }
        }

        /// <summary>
        /// Returns the comment header with the Base64-encoded address and description, then the
        /// plain description and the iframe markup. An exception inside stops the building, and the
        /// partial text is returned without an error.
        /// </summary>
        private string MapRender(
          string pMapReferenceAddress,
          string pMapWidth,
          string pMapHeight,
          string pMapPadding,
          string pMapBorderWidth,
          string pMapBorderColor,
          string pDescription)
        {
            StringBuilder Result=new StringBuilder("");
            try
            {
                Result.Append("<!--Map \n");
                Result.AppendFormat("ReferenceAddress='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pMapReferenceAddress)));
                Result.AppendFormat("Width='{0}' \n",pMapWidth);
                Result.AppendFormat("Height='{0}' \n",pMapHeight);
                Result.AppendFormat("Padding='{0}' \n",pMapPadding);
                Result.AppendFormat("BorderWidth='{0}' \n",pMapBorderWidth);
                Result.AppendFormat("BorderColor='{0}' \n",pMapBorderColor);
                Result.AppendFormat("Description='{0}' \n",Convert.ToBase64String(Encoding.UTF8.GetBytes(pDescription)));
                Result.Append("Map--> \n\n");
                Result.Append(pDescription);
                
                string OutputGoogleMap="";
                // The match is case-insensitive and looks only for ".google." anywhere in the
                // address. When it matches, "&output=embed" is added after the escaped address.
                if(Regex.IsMatch(pMapReferenceAddress,@"\.google\.",RegexOptions.IgnoreCase))
                    OutputGoogleMap="&output=embed";

                Result.Append("<iframe ");
                Result.AppendFormat("width='{0}' ",pMapWidth);
                Result.AppendFormat("height='{0}' ",pMapHeight);
                Result.Append("frameborder='0' scrolling='no' marginheight='0' marginwidth='0' ");
                // The three style values are placed into the style as given, with "px" added after
                // padding and border width.
                Result.AppendFormat("style='padding:{0}px;border:solid {1}px {2};' ",pMapPadding,pMapBorderWidth,pMapBorderColor);
                Result.AppendFormat("src='{0}{1}'",CommonHelper.HtmlEscape(pMapReferenceAddress),OutputGoogleMap);
                Result.Append("></iframe>");
            }
            catch
            {
            }
            return Result.ToString();
        }
        #endregion

    }
}
