/*
 * Builds the HTML for an admin view of the community tree. The view has a rounded grid header with
 * a link for adding a root-level community, a titled table holding an empty tree container, a
 * footer grid, and a script block. The script loads jQuery and the jQueryFileTree plugin and binds
 * the plugin to that container. The plugin fetches node contents from RetrieveCommunityTree.aspx,
 * whose query string carries the EditTool, radio option and selected radio ID settings. The last
 * node the user opened is read from the CurrentTreeNode cookie and handed to the script as
 * window.TreeNodesOnTheWay.
 */
using System;
using System.Text;
using System.Web;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text.RegularExpressions;

namespace PortalComponent.UI.Admin.Community
{
	/// <summary>
	/// CommunityTree
	/// </summary>
	public class CommunityTree : PortalComponentBase
	{
		#region 成员变量

		public PortalComponent.UI.Menu.Menu Menu = null;

		/// <summary>
		/// 相对应用程序物理路径取图片的客户端相对路径，默认值：""
		/// </summary>
		private string mClientImagesLogicalPath = "";
		/// <summary>
		/// 是否显示编辑控件，默认值：true
		/// </summary>
		private bool mEditTool = true;
		/// <summary>
		/// CommunityTreeRadioOptionEnum，默认值：CommunityTreeRadioOptionEnum.None
		/// </summary>
		private CommunityTreeRadioOptionEnum mCommunityTreeRadioOption = CommunityTreeRadioOptionEnum.None;
		/// <summary>
		/// CommunityTree 的出现 SelectID，默认值：0
		/// </summary>
		private int mSelectedRadioID = 0;
		#endregion

		#region CommunityTree属性

		/// <summary>
		/// 相对应用程序物理路径取图片的客户端相对路径，默认值：""
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		/// <summary>
		/// 是否显示编辑控件，默认值：true
		/// </summary>
		public bool EditTool
		{
			get { return mEditTool; }
			set { mEditTool = value; }
		}

		/// <summary>
		/// CommunityTreeRadioOptionEnum，默认值：CommunityTreeRadioOptionEnum.None
		/// </summary>
		public CommunityTreeRadioOptionEnum CommunityTreeRadioOption
		{
			get { return mCommunityTreeRadioOption; }
			set { mCommunityTreeRadioOption = value; }
		}

		/// <summary>
		/// CommunityTree 的出现 SelectID，默认值：0
		/// </summary>
		public int SelectedRadioID
		{
			get { return mSelectedRadioID; }
			set { mSelectedRadioID = value; }
		}

		#endregion

		#region 构造函数
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public CommunityTree() : base()
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="pClientImagesLogicalPath">相对应用程序物理路径取图片的客户端相对路径，默认值：""</param>
		/// <param name="pEditTool">是否显示编辑控件，默认值：true</param>
		/// <param name="pCommunityTreeRadioOption">CommunityTreeRadioOptionEnum，默认值：CommunityTreeRadioOptionEnum.None</param>
		/// <param name="pSelectedRadioID">CommunityTree 的出现 SelectID，默认值：0</param>
		public CommunityTree(string pUserName, string pBaseUrl, string pThisContextPage,
			string pClientImagesLogicalPath, bool pEditTool, CommunityTreeRadioOptionEnum pCommunityTreeRadioOption, int pSelectedRadioID) : base()
		{
			// UserName, BaseUrl and ThisContextPage are inherited members. BaseUrl is prefixed
			// directly to relative paths such as JavaScript/jQuery.js, so it must end with a slash
			// for those URLs to resolve.
			this.UserName = pUserName;
			this.BaseUrl = pBaseUrl;
			this.ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mEditTool = pEditTool;
			mCommunityTreeRadioOption = pCommunityTreeRadioOption;
			mSelectedRadioID = pSelectedRadioID;
		}
		#endregion

		#region 相关方法

		/// <summary>
		/// 在这个元件中输出 HTML
		/// </summary>
		/// <returns>此元件的 HTML 字符串</returns>
		public string Render()
		{
			// Adds nothing beyond RenderCommunityTree, so any exception from building the tree
			// reaches the caller of Render.
			StringBuilder returnValue = new StringBuilder("");
			returnValue.Append(this.RenderCommunityTree());
			return returnValue.ToString();
		}

		private string RenderCommunityTree()
		{
			string returnValue = "";
			try
			{
				StringBuilder str = new StringBuilder("");

				// The add link below ends with the fragment #UiBookmark, which targets an anchor
				// of this name.
				str.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				string thisContextPageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
				// Parent=0 makes the new community a child of the root. FromTree=true is appended
				// after the menu context and UI page mode parameters.
				string tempAddCommunityUrl = string.Format("{0}&CommunityDirectory={1}&Parent={2}&FromTree=true#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("AddCommunity.aspx", thisContextPageMenuName, PageModeEnum.UI), HttpContext.Current.Server.UrlEncode(CommunityDirectoryEnum.Community.ToString()), 0);
				// The URL is HTML-escaped because its & separators sit inside an href attribute.
				string tempAddCommunity = string.Format("<a class='GridNormal' href='{0}'>{1}</a>", CommonHelper.HtmlEscape(tempAddCommunityUrl), CommonHelper.GetResourceString("CommunityTree_CS_RenderCommunityTree_Header", "新社区"));
				PortalDataPresentation.PortalRoundCornerGrid tempCommunityTreeHeader = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid, tempAddCommunity);
				str.Append(tempCommunityTreeHeader.Render());

				str.Append("<br/>\n");

				str.Append("\n\n");
				PortalDataPresentation.PortalRoundCornerGrid tempCommunityTreeBodyHeader = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("CommunityTree_CS_RenderCommunityTree_Title", "社区树"));
				str.Append(tempCommunityTreeBodyHeader.Render());

				str.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
				str.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");

				// This id must match the '#jQueryFileTree' selector in the script emitted below,
				// or the plugin binds to nothing.
				str.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");

				str.Append("</td></tr>\n");
				str.Append("</table>\n\n");

				PortalDataPresentation.PortalRoundCornerGrid tempCommunityTreeBodyFooter = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityTree_CS_RenderCommunityTree_Description", "社区树描述"));
				str.Append(tempCommunityTreeBodyFooter.Render());

				string tempRetrieveCommunityTreeUrl = CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Community/RetrieveCommunityTree.aspx", BaseUrl), thisContextPageMenuName);
				// The settings are sent as their ToString text: the bool as True or False, the
				// enum as its member name, and the ID as a decimal number.
				tempRetrieveCommunityTreeUrl = string.Format("{0}&EditTool={1}&CommunityTreeRadioOption={2}&SelectedRadioID={3}", tempRetrieveCommunityTreeUrl, mEditTool.ToString(), mCommunityTreeRadioOption.ToString(), mSelectedRadioID.ToString());
				// Get CurrentTreeNode
				string currentTreeNodes = "";
				try
				{
					// If the cookie is absent, accessing Value throws. The empty catch then leaves
					// currentTreeNodes as "", and the defaults below apply.
					currentTreeNodes = CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
				}
				catch
				{ }

				CommunityDirectoryEnum communityDirectory = CommunityDirectoryEnum.Community;
				int communityDirectoryID = 0;

				try
				{
					// The first occurrence of Community or Forum in the cookie text is parsed
					// case-insensitively as the directory. An empty match makes Enum.Parse throw,
					// which falls back to Community.
					communityDirectory = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), Regex.Match(currentTreeNodes, @"Community|Forum", RegexOptions.IgnoreCase).Value, true);
				}
				catch
				{
					communityDirectory = CommunityDirectoryEnum.Community;
				}
				// The first run of digits that directly follows "Community:" or "Forum:" is taken
				// as the node ID, with 0 supplied as the default. For example, "Forum:7/" yields
				// directory Forum and ID 7.
				communityDirectoryID = CommonHelper.ReplaceNullInt(Regex.Match(currentTreeNodes, @"(?<=(?:Community|Forum)\:)\d+(?=\<\%p\d+\%\>)*", RegexOptions.IgnoreCase).Value, 0);


				string rootedNode = String.Format("['{0}:0/']", CommunityDirectoryEnum.Community.ToString());
				// The Community:0 root alone is used unless the cookie points elsewhere. With
				// Forum and 7, the result is ['Community:0/','Forum:7/'].
				if (communityDirectory != CommunityDirectoryEnum.Community || communityDirectoryID != 0)
				{
					rootedNode = String.Format("['{0}:0/','{1}:{2}/']", CommunityDirectoryEnum.Community.ToString(), communityDirectory, communityDirectoryID);
				}

				str.Append("\n\n");
				str.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", BaseUrl);
				str.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n", BaseUrl);
				str.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n", BaseUrl);
				str.Append("\n\n");

				str.Append("<script type='text/javascript'> \n");
				str.Append("<!-- <![CDATA[ \n");
				// The global is assigned before the ready handler runs, so it already exists when
				// the plugin initialises.
				str.AppendFormat("window.TreeNodesOnTheWay={0}; \n", rootedNode);
				str.Append("$(document).ready( function() { \n");
				str.Append("$('#jQueryFileTree').fileTree({ \n");
				// The root string matches the first entry of TreeNodesOnTheWay, in the form
				// Directory:ID/.
				str.AppendFormat("root: '{0}:0/', \n", CommunityDirectoryEnum.Community.ToString());
				str.AppendFormat("script: '{0}', \n", tempRetrieveCommunityTreeUrl);
				str.Append("expandSpeed: 10, \n");
				str.Append("collapseSpeed: 10, \n");
				// With multiFolder false, opening one folder is configured to close its siblings.
				str.Append("multiFolder: false \n");
				// The click callback is empty, so selecting a leaf node triggers nothing from this
				// page.
				str.Append("}, function(file) { \n");
				str.Append("}); \n");
				str.Append("}); \n");
				str.Append("// ]]> --> \n");
				str.Append("</script> \n\n");

				returnValue = str.ToString();
			}
			catch (Exception ex)
			{
				returnValue = "";
				// Any failure while building the HTML propagates to the caller, so no partial
				// markup is returned.
				throw ex;
			}
			return returnValue;
		}

		#endregion
	}
}
