/*
 * Builds the HTML for choosing the folder that a resource item is moved or copied into, and reads
 * the posted choice back. Render assembles a header, a hidden prompt, a table holding the folder
 * tree from RenderTargetResourceTree and a Clone checkbox, a footer, and a hidden field carrying
 * RedirectBack. The tree markup pairs a root radio button with a jQuery file tree that loads
 * folders from RetrieveResourceTree.aspx and pre-opens the path to the current parent folder.
 * After the post, BuildStoredProcedureParameterValues reads the radio, checkbox and redirect
 * fields from the request form into this object and returns the stored procedure values. Both
 * Render and BuildStoredProcedureParameterValues read HttpContext.Current, so they need a live
 * request.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// 资源管理用户界面组合控件 (搬迁)
	/// ResourceMoveUI.cs
	/// </summary>
	public class ResourceMoveUI : PortalComponentBase
	{
		#region Declaration

		//*******************************************

		private string mClientImagesLogicalPath = "";
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		//*******************************************

		private string mResourceLogicalPath = "";
		/// <summary>
		/// Root of the tree: it is the root radio's value, it is stripped from the parent path when
		/// the open-node list is built, and it is passed as the plugin's root.
		/// </summary>
		public string ResourceLogicalPath
		{
			get { return mResourceLogicalPath; }
			set { mResourceLogicalPath = value; }
		}

		//*******************************************

		private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
		public ResourceDirectoryEnum ResourceDirectory
		{
			get { return mResourceDirectory; }
			set { mResourceDirectory = value; }
		}

		//*******************************************

		private string mParentPath = "";
		/// <summary>
		/// Folder the item currently sits in; the tree pre-opens down to it and
		/// RetrieveResourceTree.aspx receives it as SelectedItem. A blank value falls back to the
		/// CurrentTreeNode cookie for the open-node list only.
		/// </summary>
		public string ParentPath
		{
			get { return mParentPath; }
			set { mParentPath = value; }
		}

		//*******************************************

		private string mResourceItem = "";
		public string ResourceItem
		{
			get { return mResourceItem; }
			set { mResourceItem = value; }
		}

		//*******************************************

		private string mParentPathTarget = "";
		/// <summary>
		/// Filled by BuildStoredProcedureParameterValues from the posted radioResourceItem value.
		/// </summary>
		public string ParentPathTarget
		{
			get { return mParentPathTarget; }
			set { mParentPathTarget = value; }
		}


		//*******************************************
		
		private int mClone = 0;
		/// <summary>
		/// A value of 1 renders the checkbox as checked; any other value leaves it unchecked.
		/// </summary>
		public int Clone
		{
			get { return mClone; }
			set { mClone = value; }
		}

		//*******************************************

		private string mRedirectBack = "";
		/// <summary>
		/// Round-trips through the hiddenRedirectBack field and is read back, trimmed, after the
		/// post.
		/// </summary>
		public string RedirectBack
		{
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}

		#endregion


		#region Constructor

		//*******************************************
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ResourceMoveUI()
		{
		}

		//*******************************************
		/// <summary>
		/// Constructor
		/// </summary>
		public ResourceMoveUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath, string pResourceItem)
		{
			// These base-class members feed the URLs built in RenderTargetResourceTree.
			// ParentPathTarget, Clone and RedirectBack keep their defaults until they are set or
			// read from the post.
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mResourceLogicalPath = pResourceLogicalPath;
			mResourceDirectory = pResourceDirectory;
			mParentPath = pParentPath;
			mResourceItem = pResourceItem;
		}

		#endregion


		#region Methods for Rendering


        //*******************************************
        /// <summary>
        /// Render()
        /// </summary>
        public string Render()
        {
            // ---------------

            string strRtnValue = "";

            StringBuilder sb = new StringBuilder("");

            // ----------------

            try
            {
                // ***************************

                sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");


                // *******************

                PortalComponent.UI.PortalInput.PortalInput MyPortalInput = new PortalComponent.UI.PortalInput.PortalInput();

                // The item name is HTML-encoded before it goes into the header text, while the
                // localized labels are inserted as returned.
                PortalRoundCornerGrid MyPortalRoundCornerGrid1 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, String.Format("{0}&nbsp;&nbsp;(&nbsp;{1}：{2}&nbsp;)", CommonHelper.GetResourceString("ResourceMoveUI_CS_Render_Header", "选择目标位置"), CommonHelper.GetResourceString("ResourceMoveUI_CS_Render_ResourceItem", "被移动项目"), HttpUtility.HtmlEncode(mResourceItem)));
                sb.Append(MyPortalRoundCornerGrid1.Render());


                // *******************

                sb.Append("<a name='aSelectRadioItem'></a>\n");
                // The prompt starts hidden with display:none, and its border colour comes from the
                // GridNormalHoverFontColor option.
                sb.AppendFormat("<div id='divSelectRadioItem' style='padding:15px;border:solid 1px {0};display:none;'>\n", CommonHelper.GetOption("GridNormalHoverFontColor"));
                sb.AppendFormat("<span class='GridNormalHighlight'>{0}</span>\n", CommonHelper.GetResourceString("KnowledgeMoveUI_CS_Render_SelectTarget", "请选择目标位置"));
                sb.Append("</div>\n\n");


                // *******************

                sb.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                sb.Append("<tr>\n");

                // The same PortalInput instance is rendered right after each addition, and its
                // output is appended at that point so that the cell markup lands inside the
                // surrounding row.
                MyPortalInput.AddLiteral(new PortalLiteral(RenderTargetResourceTree(), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "RBL")));
                sb.Append(MyPortalInput.Render());
                sb.Append("</tr>\n");


                // *******************

                String strChecked = "";
                bool blChecked = false;

                // The checkbox needs both the string "1" and the boolean flag to start out
                // checked.
                if (mClone == 1) { strChecked = "1"; blChecked = true; }

                sb.Append("<tr>\n");
                // The checkbox is passed CellOpen and the label literal below is passed CellClose,
                // while the tree literal above uses CellOpenAndClose.
                MyPortalInput.AddCheckBox(new PortalCheckBox("Clone", "", "", new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpen, "RBL"), strChecked, blChecked));
                sb.Append(MyPortalInput.Render());

                MyPortalInput.AddLiteral(new PortalLiteral(CommonHelper.GetResourceString("ResourceMoveUI_CS_Render_CloneLabel", "复制"), new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellClose, "RBL")));
                sb.Append(MyPortalInput.Render());
                sb.Append("</tr>\n");

                sb.Append("</table>\n\n");


                // *******************

                PortalRoundCornerGrid MyPortalRoundCornerGrid2 = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ResourceMoveUI_CS_Render_Description", "描述"));
                sb.Append(MyPortalRoundCornerGrid2.Render());

                // *******************

                sb.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(mRedirectBack));


                // ***************************

                strRtnValue = sb.ToString();
            }
            catch (Exception e)
            {
                strRtnValue = "";
                // Any failure propagates to the caller, and no partial markup is returned.
                throw (e);
            }
            // ------
            return strRtnValue;
        }


        //*******************************************
        /// <summary>
        /// RenderTargetResourceTree()
        /// </summary>
        private string RenderTargetResourceTree()
        {
            // ---------------

            string strRtnValue = "";

            // ----------------

            try
            {
                StringBuilder sb = new StringBuilder("");


                // -------------------

                string strRoot = string.Format("<input type='radio' id='radioResourceItem0' name='radioResourceItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenReturnValue\").value=this.value;' class='radio' />", CommonHelper.HtmlEscape(mResourceLogicalPath));

                // The root radio is named radioResourceItem, the field
                // BuildStoredProcedureParameterValues reads. Its onclick also copies its value
                // into hiddenReturnValue.
                sb.AppendFormat("<div class='jqueryFileTree' style='margin-bottom:5px;'>{0}{1}</div>", CommonHelper.GetResourceString("ResourceMoveUI_CS_ResourceRootFolder", "资源根目录"), strRoot);


                // -------------------

                sb.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");

                // The tree is told to use this same control through HiddenReturnValueControlID, so
                // the root radio and the tree write to one field.
                sb.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");


                // -------------------

                string strRetrieveResourceTreeUrl = CommonHelper.AttachMenuContext2Url(String.Format("{0}Admin/Resource/RetrieveResourceTree.aspx", BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage));

                // The tree is limited to folders, with editing and random resources turned off.
                // SelectedItem is built from ParentPath before the cookie fallback below, so it
                // never carries the cookie value.
                strRetrieveResourceTreeUrl = String.Format("{0}&EditTool=false&ResourceTreeRadioOption={1}&SelectedItem={2}&IncludeRandomResource=false&HiddenReturnValueControlID=hiddenReturnValue", strRetrieveResourceTreeUrl, ResourceTreeRadioOptionEnum.Folder.ToString(), HttpContext.Current.Server.UrlEncode(mParentPath));


                // -----------------------

                string strModifyResourceUrl = CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Resource/ModifyResource.aspx", BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);


                // -------------------

                string strCurrentNodes = mParentPath;

                // With no parent path, the CurrentTreeNode cookie is tried. If the cookie is
                // missing, its access throws, the empty catch swallows the error, and the value
                // stays blank.
                if (strCurrentNodes.Trim().Length == 0)
                {
                    try
                    {
                        strCurrentNodes = CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
                    }
                    catch
                    {
                    }
                }


                // -------------------

                string[] strCurrentNode = strCurrentNodes.Replace(mResourceLogicalPath, "").Split('/');
                // Worked example: with root "/Res/" and parent "/Res/a/b/", Replace leaves "a/b/"
                // and Split gives "a", "b" and "". The empty piece is skipped, so the list
                // collects '/Res/a/' and '/Res/b/'.
                StringBuilder sbCurrentNode = new StringBuilder("");
                string strValue = mResourceLogicalPath;

                foreach (string strNode in strCurrentNode)
                {
                    if (strNode.Trim().Length > 0)
                    {
                        // Each folder value is the previous one plus the segment and a slash, so
                        // every entry is the full path of one ancestor.
                        strValue = string.Format("{0}{1}/", strValue, strNode);
                        sbCurrentNode.AppendFormat("'{0}',", JavaScriptStringLiteral(strValue));
                    }
                }

                // From the example this gives ['/Res/','/Res/a/','/Res/a/b/']. The root always
                // comes first, and the list after it is empty when the parent path has no
                // segments.
                string strCurrentTreeNode = string.Format("['{0}',{1}]", JavaScriptStringLiteral(mResourceLogicalPath), CommonHelper.TrimEndChar(sbCurrentNode.ToString(), ','));


                // -------------------

                sb.Append("\n\n");
                // The plugin script and stylesheet are loaded from BaseUrl, and they must load
                // before the ready handler below runs.
                sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", BaseUrl);
                sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n", BaseUrl);
                sb.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n", BaseUrl);
                sb.Append("\n\n");


                // -------------------

                sb.Append("<script type='text/javascript'> \n");
                sb.Append("<!-- <![CDATA[ \n");
                // The ordered ancestor list is exposed as a page-wide variable so client script
                // can expand each folder on the way to the current one.
                sb.AppendFormat("window.TreeNodesOnTheWay={0}; \n", strCurrentTreeNode);

                sb.Append("$(document).ready( function() { \n");
                sb.Append("$('#jQueryFileTree').fileTree({ \n");

                sb.AppendFormat("root: '{0}', \n", JavaScriptStringLiteral(mResourceLogicalPath));

                // The tree URL goes into a single-quoted string, and its SelectedItem part is
                // URL-encoded.
                sb.AppendFormat("script: '{0}', \n", strRetrieveResourceTreeUrl);
                sb.Append("expandSpeed: 10, \n");
                sb.Append("collapseSpeed: 10, \n");
                sb.Append("multiFolder: false \n");
                sb.Append("}, function(file) { \n");

                // Clicking a file in the tree loads ModifyResource.aspx with the file path passed
                // through escape into #iFrameLightbox, then calls LightboxOn(true).
                sb.AppendFormat("var ModifyResourceUrl=\"{0}&Dialogue=true&EditTool=false&File=\" + escape(file); \n", strModifyResourceUrl);
                sb.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
                sb.Append("LightboxOn(true); \n");

                sb.Append("}); \n");
                sb.Append("}); \n");
                sb.Append("// ]]> --> \n");
                sb.Append("</script> \n\n");


                // -------------------

                strRtnValue = sb.ToString();
            }
            catch (Exception e)
            {
                strRtnValue = "";
                throw (e);
            }
            // ------
            return strRtnValue;
        }


        //*******************************************
        /// <summary>
        /// JavaScriptStringLiteral()
        /// </summary>
        private static string JavaScriptStringLiteral(string pValue)
        {
            // A null value yields an empty string.
            if (pValue == null) return "";

            StringBuilder sb = new StringBuilder(pValue.Length);

            foreach (char c in pValue)
            {
                if (c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sb.Append(c);
            }

            return sb.ToString();
        }

		#endregion


		#region Methods for Database Operation

        //*******************************************
        /// <summary>
        /// BuildStoredProcedureParameterValues()
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // ------
            HttpRequest Request = HttpContext.Current.Request;
            // The locals start from the current fields, but all three are overwritten from the
            // form before they are used.
            PortalHashTable ht = new PortalHashTable();

            string _varParentPathTarget = mParentPathTarget;
            int _varClone = mClone;
            string _varRedirectBack = mRedirectBack;

            // ------
            _varParentPathTarget = CommonHelper.ReplaceNullString(Request.Form["radioResourceItem"]);

            // Only a posted value equal to "on", compared case-insensitively, sets Clone to 1; any
            // other value, including a missing field, gives 0.
            if (CommonHelper.ReplaceNullString(Request.Form["checkClone"]).Trim().ToLower() == "on".Trim().ToLower()) _varClone = 1; else _varClone = 0;

            _varRedirectBack = CommonHelper.ReplaceNullString(Request.Form["hiddenRedirectBack"]).Trim();


            // ------
            mParentPathTarget = _varParentPathTarget;
            // The posted values are copied back into the fields so that a later Render shows what
            // was submitted.
            mClone = _varClone;
            mRedirectBack = _varRedirectBack;


            // ------
            ht.Add("ParentPathTarget", _varParentPathTarget);
            // Only the target path and the clone flag go to the stored procedure; RedirectBack is
            // kept only on the object.
            ht.Add("Clone", _varClone);


            // ------
            return ht;
        }



        //*******************************************
        /// <summary>
        /// DataBind()
        /// </summary>
        public void DataBind()
        {
        }
		#endregion
	}
}
