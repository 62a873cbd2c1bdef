/*
 * Renders the admin form for moving or copying a community item and reads that form back after
 * postback. Render emits a header, a tree of target nodes with one radio button per selectable
 * node, a Clone checkbox and a hidden redirect-back field. RenderTargetCommunityTree fills the
 * tree from the CommunityTreeSelect stored procedure, filtered by user name when
 * UseUserAuthorization is on. BuildStoredProcedureParameterValues reads the chosen target, the
 * checkbox and the redirect URL from the request, stores them on the instance and returns the
 * target and clone flag. The form field names written while rendering must match the ones read
 * back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent.BL;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Community
{
    public class CommunityMoveUI : PortalComponentBase
    {
        //Layout image path
        public string ClientImagesLogicalPath
        {
            get
            {
                return mClientImagesLogicalPath;
            }
            set
            {
                mClientImagesLogicalPath = value;
            }
        }

        //CommunityDirectory
        public CommunityDirectoryEnum CommunityDirectory
        {
            get
            {
                return mCommunityDirectory;
            }
            set
            {
                mCommunityDirectory = value;
            }
        }

        //CommunityItem
        public int CommunityItem
        {
            get
            {
                return mCommunityItem;
            }
            set
            {
                mCommunityItem = value;
            }
        }

        //Parent
        public int Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        //Target Directory
        public int CommunityDirectoryTarget
        {
            get
            {
                return mCommunityDirectoryTarget;
            }
            set
            {
                mCommunityDirectoryTarget = value;
            }
        }

        //Clone
        public int Clone
        {
            // BuildStoredProcedureParameterValues stores only 0 or 1 here, though the setter
            // accepts any int.
            get
            {
                return mClone;
            }
            set
            {
                mClone = value;
            }
        }

        //Redirect back URL
        public string RedirectBack
        {
            get
            {
                return mRedirectBack;
            }
            set
            {
                mRedirectBack = value;
            }
        }

        //Filter the target tree by the user's permissions
        public bool UseUserAuthorization { get { return mUseUserAuthorization; } set { mUseUserAuthorization = value; } }
        /// <summary>
        /// Off by default, so the target tree query is sent a null UserName parameter.
        /// </summary>
        private bool mUseUserAuthorization = false;

        //Layout image path
        private string mClientImagesLogicalPath = "";
        //CommunityDirectory
        private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
        //CommunityItem
        private int mCommunityItem = 0;
        //Parent
        private int mParent = 0;
        //Target Directory
        private int mCommunityDirectoryTarget = 0;
        //Clone
        private int mClone = 0;
        //Redirect back URL
        private string mRedirectBack = "";

        public CommunityMoveUI()
        {
        }

        /// <summary>
        /// Sets the inherited UserName, BaseUrl and ThisContextPage. BaseUrl is later handed to
        /// PortalDataTree, and UserName is sent to the tree query only when UseUserAuthorization is
        /// true.
        /// </summary>
        public CommunityMoveUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem, int pParent)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mCommunityDirectory = pCommunityDirectory;
            mCommunityItem = pCommunityItem;
            mParent = pParent;
        }

        public string Render()
        {
            string result = "";

            System.Text.StringBuilder sb = new StringBuilder("");
            try
            {
                //Bookmark
                sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                PortalComponent.UI.PortalInput.PortalInput PortalInputTypeClient = new PortalComponent.UI.PortalInput.PortalInput();

                string mPropertyRedirectBack = "";

                //标题：目标选择
                PortalRoundCornerGrid oPortalRoundCornerGridTarget = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("CommunityMoveUI_CS_Render_Header", "移动"));
                sb.Append(oPortalRoundCornerGridTarget.Render());

                //空间选择
                sb.Append("<a name='aSelectRadioItem'></a>\n");
                // A prompt asking for a target location, bordered in the GridNormalHoverFontColor
                // option colour and starting hidden with display:none.
                sb.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n", CommonHelper.GetOption("GridNormalHoverFontColor"));
                sb.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n", CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_SelectTarget", "请选择目标位置"));
                sb.Append("</div>\n\n");

                sb.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                //空间选择
                sb.Append("<tr>\n");
                // The tree HTML from RenderTargetCommunityTree fills one full-width cell of this
                // row; each Add is followed at once by Render so the output lands between the row
                // tags appended around it.
                PortalInputTypeClient.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(RenderTargetCommunityTree(), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
                sb.Append(PortalInputTypeClient.Render());

                sb.Append("</tr>\n");

                //是否克隆
                sb.Append("<tr>\n");
                // The checkbox is passed CellOpen and its label CellClose, and both are rendered
                // before this row's closing tag is appended.
                PortalInputTypeClient.AddCheckBox(new PortalComponent.UI.PortalInput.PortalCheckBox("Clone", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpen, "RBL")));
                sb.Append(PortalInputTypeClient.Render());

                PortalInputTypeClient.AddLiteral(new PortalComponent.UI.PortalInput.PortalLiteral(CommonHelper.GetResourceString("CommunityMoveUI_CS_Render_CloneLabel", "复制"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellClose, "RBL")));
                sb.Append(PortalInputTypeClient.Render());

                sb.Append("</tr>\n");

                sb.Append("</table>\n\n");

                PortalRoundCornerGrid oPortalRoundCornerGridDescription = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityMoveUI_CS_Render_Description", "描述"));
                sb.Append(oPortalRoundCornerGridDescription.Render());

                //Redirect back URL
                if (mRedirectBack.Trim().Length == 0)
                {
                    // A blank RedirectBack, including one made only of spaces, falls back to
                    // CommonHelper.RedirectBack().
                    mPropertyRedirectBack = CommonHelper.RedirectBack();
                }
                else
                {
                    mPropertyRedirectBack = mRedirectBack;
                }
                // The URL is passed through HtmlEscape before being placed in the value attribute;
                // BuildStoredProcedureParameterValues reads it back from hiddenRedirectBack.
                sb.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(mPropertyRedirectBack));

                result = sb.ToString();
            }
            catch (Exception ex)
            {
                result = "";
                // Any failure propagates to the caller, so Render never returns partial HTML.
                throw ex;
            }

            return result;
        }


        //目标社区目录树
        //社区参与模式
        //  社区选择
        //  论坛选择
        private string RenderTargetCommunityTree()
        {
            string result = "";

            try
            {
                System.Text.StringBuilder sb = new StringBuilder("");

                // The three settings stay empty when CommunityDirectory is neither Community nor
                // Forum, so the query then gets an empty directory filter and no radio column
                // setting.
                string mCommunityDirectoryFilter = "";
                string mCommunityDirectoryLeafNode = "";
                string mActiveNodeDirectory = "";

                //准备菜单树的渲染
                if (mCommunityDirectory == CommunityDirectoryEnum.Community)
                {
                    //目标
                    mCommunityDirectoryFilter = string.Format("{0}",CommunityDirectoryEnum.Community.ToString());

                    // A Community item lists the Community directory with "0,1" as the leaf-node
                    // setting for the radio column; a Forum item, below, lists the same Community
                    // directory with "1".
                    mCommunityDirectoryLeafNode = "0,1";
                    mActiveNodeDirectory = CommunityDirectoryEnum.Community.ToString();
                }
                else if (mCommunityDirectory == CommunityDirectoryEnum.Forum)
                {
                    //目标

                    //1为社区
                    mCommunityDirectoryFilter = string.Format("{0}", CommunityDirectoryEnum.Community.ToString());

                    mCommunityDirectoryLeafNode = "1";
                    mActiveNodeDirectory = CommunityDirectoryEnum.Community.ToString();
                }

                //Store procedure parameter values
                PortalHashTable oHashTable = new PortalHashTable();

                //指定目录展现目标目录树
                oHashTable.Add("CommunityDirectory", mCommunityDirectoryFilter);
                if (this.UseUserAuthorization == true)
                {
                    //若采用用户鉴权，判断用户权限
                    oHashTable.Add("UserName", this.UserName);
                }
                else
                {
                    oHashTable.Add("UserName", null);
                }
                oHashTable.Add("CommunityItem", null); //指定目录的特定项
                // The current thread's culture name, for example "zh-CN", is sent along with the
                // query.
                oHashTable.Add("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);   //添加地区代码


                //创建存储过程实例
                PortalComponent.BL.DataAccess.ExecuteStoredProcedure oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityTreeSelect", oHashTable);

                DataTable oDataTableNodes = (DataTable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // The returned DataTable must contain the ID, Parent, Directory and
                // ParentDirectory columns, which are passed to PortalDataTree as its key, parent
                // and directory columns.
                PortalDataTree oPortalDataTree = new PortalDataTree(BaseUrl, mClientImagesLogicalPath, oDataTableNodes, "ID", "Parent", "Directory", "ParentDirectory", "", "");

                oPortalDataTree.TreeColumns.Add(new PortalComponent.UI.PortalDataPresentation.TreeColumn("", "[%Title%]"));
                // Every radio button shares the name radioCommunityDirectoryTarget, so only one
                // can be checked, and its value is the node ID; the leaf-node setting is the third
                // argument.
                oPortalDataTree.TreeColumns.Add(new PortalComponent.UI.PortalDataPresentation.TreeColumn(
                    "",
                    string.Format(
                    //选择按钮
                    "<input type='radio' id='radioCommunityDirectoryTarget[%ID%]' name='radioCommunityDirectoryTarget' value='[%ID%]' style='position:relative;top:2px;' />"
                    ),
                    mCommunityDirectoryLeafNode
                    )
                 );

                //Active node
                oPortalDataTree.ActiveNode = mParent;
                // The item's current parent, mParent, within the active directory is marked as the
                // active node.
                oPortalDataTree.ActiveNodeDirectory = mActiveNodeDirectory;

                sb.Append(oPortalDataTree.Render(false)); //不开启层级展开方式

                result = sb.ToString();
            }
            catch (Exception ex)
            {
                result = "";
                throw ex;
            }

            return result;
        }


        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Reads HttpContext.Current, so this must be called while a request is being handled.
            HttpRequest oRequest = HttpContext.Current.Request;

            //标记为属性署名的参量
            PortalHashTable result = new PortalHashTable();

            //本下文中的属性值
            int mPropertyCommunityDirectoryTarget = mCommunityDirectoryTarget;
            // These starting copies of the fields are all overwritten from the form below, so
            // values set through the properties never reach the result.
            int mPropertyClone = mClone;
            string mPropertyRedirectBack = mRedirectBack;

            //表单中的属性
            mPropertyCommunityDirectoryTarget = CommonHelper.ReplaceNullInt(oRequest.Form["radioCommunityDirectoryTarget"]);

            // The checkbox counts as checked only when the posted value is "on", ignoring case and
            // surrounding spaces: " ON " gives Clone 1, while a missing field or any other value
            // gives 0.
            if (CommonHelper.ReplaceNullString(oRequest.Form["checkClone"]).Trim().ToLower() == "on".Trim().ToLower())
            {
                mPropertyClone = 1;
            }
            else
            {
                mPropertyClone = 0;
            }

            // A missing hidden field becomes an empty string through ReplaceNullString before
            // trimming.
            mPropertyRedirectBack = CommonHelper.ReplaceNullString(oRequest.Form["hiddenRedirectBack"]).Trim();

            //更新控件标记上下文中的属性的属性值
            mCommunityDirectoryTarget = mPropertyCommunityDirectoryTarget;
            // The parsed values are written back, so CommunityDirectoryTarget, Clone and
            // RedirectBack reflect the postback after this call.
            mClone = mPropertyClone;
            mRedirectBack = mPropertyRedirectBack;

            // Only the target and the clone flag are returned; the redirect URL is kept on the
            // instance and is not sent as a parameter.
            result.Add("CommunityDirectoryTarget", mPropertyCommunityDirectoryTarget);
            result.Add("Clone", mPropertyClone);

            return result;
        }

        public void DataBind()
        {
            
        }
    }
}
