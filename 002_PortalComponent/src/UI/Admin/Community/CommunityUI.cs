/*
 * Builds, reloads and collects the admin edit form for either a community or a forum, chosen by
 * CommunityDirectory. DataBind (from the database) or BuildStoredProcedureParameterValues (from
 * the posted form) fill the shared state: scalar fields plus a set of index-aligned per-culture
 * lists that stay null until one of them runs. Render reads that state and emits tabbed HTML, and
 * the collector later reads back the control names Render gave out. For communities, Render also
 * calls MultiCultureElement, which previews stored icon and banner images through RenderElement
 * and draws banner-layer navigation through RenderBannerLayer. CurrentSerialBind and
 * ResolveActionIndicatorTitle query stored procedures to prefill the serial and the header title
 * before rendering.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using System.IO; 
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web; 

using PortalComponent.BL.Admin;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Community
{
	/// <summary>
	/// 类 CommunityUI。修改社区。
	/// </summary>
    public class CommunityUI : PortalComponentBase
	{
		#region 属性

		/// <summary>
		/// 属性 ClientImagesLogicalPath。客户端图像的逻辑路径。String。
		/// </summary>
		public string ClientImagesLogicalPath
		{
			// Prefix joined directly in front of every image file name built here: previews,
			// upload targets, legend icons and the free-menu icons. Because it is concatenated
			// with no separator, any trailing slash must already be part of the value.
			// RenderElement passes the joined path through Server.MapPath to test whether a file
			// exists, so the prefix must be something MapPath can resolve.
			get{return mClientImagesLogicalPath;}
			set {mClientImagesLogicalPath = value;}
		}
		/// <summary>
		/// 属性 CommunityDirectory。社区目录。 CommunityDirectoryEnum。
		/// </summary>
		public CommunityDirectoryEnum CommunityDirectory
		{
			// Selects the branch taken by Render, BuildStoredProcedureParameterValues, DataBind,
			// CurrentSerialBind and ResolveActionIndicatorTitle. Both branches fill and read the
			// same backing fields. A value outside Community and Forum makes every switch here do
			// nothing, so Render returns only the bookmark anchor. It is also URL-encoded into
			// each banner-layer link, so the reloaded page opens the same branch.
			get{return mCommunityDirectory;}
			set {mCommunityDirectory = value;}
		}
		/// <summary>
		/// 属性 CommunityItem。社区项目。 int。
		/// </summary>
		public int CommunityItem
		{
			// Record key. DataBind passes it as CommunityItem to CommunitySelect,
			// CommunityContentSelect and ForumSelect, and as ForumItem to ForumContentSelect.
			// RenderBannerLayer writes it unencoded into every layer-switch URL so the reloaded
			// page edits the same record. It stays 0 unless the six-argument constructor or the
			// setter supplies it.
			get{return mCommunityItem;}
			set {mCommunityItem = value;}
		}
		/// <summary>
		/// 属性 Serial。序列号。 int。
		/// </summary>
		public int Serial
		{
			// Starts at 1. CurrentSerialBind, DataBind or the posted serial text box replace it.
			// Render shows it with ToString(), and the collector parses it back with
			// ReplaceNullInt, so non-numeric input becomes whatever that helper returns for it.
			get{return mSerial;}
			set {mSerial = value;}
		}
		/// <summary>
		/// 属性 Name。名称。 string。
		/// </summary>
		public string Name
		{
			// When blank at render time, Render replaces it with a generated value before any file
			// name is built from it. In the community branch the name is the base of every icon
			// and banner file name, which is why IsClientImageUpload rejects uploads when the name
			// holds characters that are invalid in file names.
			get{return mName;}
			set {mName = value;}
		}
		/// <summary>
		/// 属性 Moderator。版主。 string。
		/// </summary>
		public string Moderator
		{
			get{return mModerator;}
			set {mModerator = value;}
		}
		/// <summary>
		/// 属性 Public。公共。 string。
		/// </summary>
		public string Public
		{
			// Kept as text, not bool. Render ticks the checkbox only when the trimmed, lower-cased
			// value equals "true". The collector writes back exactly "true" or "false", depending
			// on whether the posted checkbox value was "on".
			get{return mPublic;}
			set {mPublic = value;}
		}
		/// <summary>
		/// 属性 InActiveMainMenuIconMap。非活动主菜单图标的 Map。 string。
		/// </summary>
		public string InActiveMainMenuIconMap
		{
			// One string that holds the hotspot map text of all cultures. MultiCultureElement
			// takes out one culture's part with MultiCultureOptionValueGet, and the collector
			// rebuilds the whole string from the posted per-culture text areas with
			// MultiCultureOptionValueBuild. Only the community branch reads or writes it.
			get{return mInActiveMainMenuIconMap;}
			set {mInActiveMainMenuIconMap = value;}
		}
		/// <summary>
		/// 属性 ActiveMainMenuIconMap。活动主菜单图标的 Map。 string。
		/// </summary>
		public string ActiveMainMenuIconMap
		{
			get{return mActiveMainMenuIconMap;}
			set {mActiveMainMenuIconMap = value;}
		}
		/// <summary>
		/// 属性 BannerMap。Banner 的 Map。 string。
		/// </summary>
		public string BannerMap
		{
			// Per-culture string like the icon maps, but each culture's part is split again by
			// banner layer. MultiCultureElement reads one layer with
			// MultiBannerLayerOptionValueGet and counts a culture's layers with
			// BannerLayersResolve, so this value also decides how many layer buttons
			// RenderBannerLayer draws.
			get{return mBannerMap;}
			set {mBannerMap = value;}
		}
		/// <summary>
		/// 属性 BannerContentLayer。Banner 上方内容层。 string。
		/// </summary>
		public string BannerContentLayer
		{
			// Has the same culture-then-layer structure as BannerMap. It is shown in an eight-row
			// text area under the banner map for the current layer only, and is rebuilt from the
			// posted per-culture text areas with MultiCultureOptionValueBuild.
			get{return mBannerContentLayer;}
			set {mBannerContentLayer = value;}
		}
		/// <summary>
		/// 属性 ReadPermission。浏览权限。 string。
		/// </summary>
		public string ReadPermission
		{
			// Free text edited in a four-row text area and stored after trimming. The other two
			// permission strings work the same way, and nothing here parses them.
			get{return mReadPermission;}
			set {mReadPermission = value;}
		}
		/// <summary>
		/// 属性 TopicWritePermission。发贴权限。 string。
		/// </summary>
		public string TopicWritePermission
		{
			get{return mTopicWritePermission;}
			set {mTopicWritePermission = value;}
		}
		/// <summary>
		/// 属性 FollowUpWritePermission。跟贴权限。 string。
		/// </summary>
		public string FollowUpWritePermission
		{
			get{return mFollowUpWritePermission;}
			set {mFollowUpWritePermission = value;}
		}
		/// <summary>
		/// 属性 Culture。多语种下的语种。 ArrayList。
		/// </summary>
		public ArrayList Culture
		{
			// Culture names that index every other per-culture list: entry i of Title,
			// Description, Hidden and each command and status list belongs to Culture[i]. DataBind
			// and the collector always rebuild all of these lists together. A null Title, which
			// goes with a null Culture, is how Render and RenderBannerLayer recognise a record
			// that has not been loaded yet.
			get{return mCulture;}
			set {mCulture = value;}
		}
		/// <summary>
		/// 属性 Title。多语种下的标题。 ArrayList。
		/// </summary>
		public ArrayList Title
		{
			get{return mTitle;}
			set {mTitle = value;}
		}
		/// <summary>
		/// 属性 Description。多语种下的描述。 ArrayList。
		/// </summary>
		public ArrayList Description
		{
			get{return mDescription;}
			set {mDescription = value;}
		}
		/// <summary>
		/// 属性 Hidden。多语种下的隐藏。 ArrayList。
		/// </summary>
		public ArrayList Hidden
		{
			// Holds boxed bool values, not strings. Render unboxes each matching entry with a
			// (bool) cast, so storing anything other than a bool here makes Render throw for that
			// culture.
			get{return mHidden;}
			set {mHidden = value;}
		}
		/// <summary>
		/// 属性 CommandTitleTaskList。多语种下的主题列表命令。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleTaskList
		{
			get{return mCommandTitleTaskList;}
			set {mCommandTitleTaskList = value;}
		}
		/// <summary>
		/// 属性 CommandTitleTaskListDescription。多语种下的主题列表命令描述。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleTaskListDescription
		{
			get{return mCommandTitleTaskListDescription;}
			set {mCommandTitleTaskListDescription = value;}
		}
		/// <summary>
		/// 属性 CommandTitleAdd。多语种下的新增主题命令。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleAdd
		{
			get{return mCommandTitleAdd;}
			set {mCommandTitleAdd = value;}
		}
		/// <summary>
		/// 属性 CommandTitleAddDescription。多语种下的新增主题命令描述。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleAddDescription
		{
			get{return mCommandTitleAddDescription;}
			set {mCommandTitleAddDescription = value;}
		}
		/// <summary>
		/// 属性 CommandTitleQuery。多语种下的搜索主题命令。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleQuery
		{
			get{return mCommandTitleQuery;}
			set {mCommandTitleQuery = value;}
		}
		/// <summary>
		/// 属性 CommandTitleQueryDescription。多语种下的搜索主题命令描述。 ArrayList。
		/// </summary>
		public ArrayList CommandTitleQueryDescription
		{
			get{return mCommandTitleQueryDescription;}
			set {mCommandTitleQueryDescription = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationEmptyTopic。多语种下的尚无跟贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationEmptyTopic
		{
			get{return mTopicStatusCustomizationEmptyTopic;}
			set {mTopicStatusCustomizationEmptyTopic = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationSolidTopic。多语种下的已有跟贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationSolidTopic
		{
			get{return mTopicStatusCustomizationSolidTopic;}
			set {mTopicStatusCustomizationSolidTopic = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationHotTopic。多语种下的热门贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationHotTopic
		{
			get{return mTopicStatusCustomizationHotTopic;}
			set {mTopicStatusCustomizationHotTopic = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationEliteTopic。多语种下的精华贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationEliteTopic
		{
			get{return mTopicStatusCustomizationEliteTopic;}
			set {mTopicStatusCustomizationEliteTopic = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationTabooTopic。多语种下的违禁贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationTabooTopic
		{
			get{return mTopicStatusCustomizationTabooTopic;}
			set {mTopicStatusCustomizationTabooTopic = value;}
		}
		/// <summary>
		/// 属性 TopicStatusCustomizationStickyTopic。多语种下的置顶贴。 ArrayList。
		/// </summary>
		public ArrayList TopicStatusCustomizationStickyTopic
		{
			get{return mTopicStatusCustomizationStickyTopic;}
			set {mTopicStatusCustomizationStickyTopic = value;}
		}
		/// <summary>
		/// 属性 TopicCommandSetEliteTopic。多语种下的设为精华贴。 ArrayList。
		/// </summary>
		public ArrayList TopicCommandSetEliteTopic
		{
			get{return mTopicCommandSetEliteTopic;}
			set {mTopicCommandSetEliteTopic = value;}
		}
		/// <summary>
		/// 属性 TopicCommandSetTabooTopic。多语种下的设为违禁贴。 ArrayList。
		/// </summary>
		public ArrayList TopicCommandSetTabooTopic
		{
			get{return mTopicCommandSetTabooTopic;}
			set {mTopicCommandSetTabooTopic = value;}
		}
		/// <summary>
		/// 属性 TopicCommandSetStickyTopic。多语种下的设为置顶贴。 ArrayList。
		/// </summary>
		public ArrayList TopicCommandSetStickyTopic
		{
			get{return mTopicCommandSetStickyTopic;}
			set {mTopicCommandSetStickyTopic = value;}
		}
		/// <summary>
		/// 属性 InActiveMainMenuIcon。多语种下的非活动主菜单图标。 ArrayList。
		/// </summary>
		public ArrayList InActiveMainMenuIcon
		{
			// After the community branch of the collector runs, holds one HttpPostedFile or null
			// for each configured culture, in CommonHelper.Cultures order. Null means no file was
			// posted, the posted file was empty, or IsClientImageUpload rejected it.
			get{return mInActiveMainMenuIcon;}
			set {mInActiveMainMenuIcon = value;}
		}
		/// <summary>
		/// 属性 ActiveMainMenuIcon。多语种下的活动主菜单图标。 ArrayList。
		/// </summary>
		public ArrayList ActiveMainMenuIcon
		{
			get{return mActiveMainMenuIcon;}
			set {mActiveMainMenuIcon = value;}
		}
		/// <summary>
		/// 属性 Banner。多语种下的 Banner。 ArrayList。
		/// </summary>
		public ArrayList Banner
		{
			get{return mBanner;}
			set {mBanner = value;}
		}
		/// <summary>
		/// 属性 InActiveMainMenuIconName。多语种下的非活动主菜单图标名称。 ArrayList。
		/// </summary>
		public ArrayList InActiveMainMenuIconName
		{
			// Parallel to InActiveMainMenuIcon: for each accepted upload, the logical target path
			// built from ClientImagesLogicalPath, Name, the upload's extension and the culture; an
			// empty string where the file list holds null.
			get{return mInActiveMainMenuIconName;}
			set {mInActiveMainMenuIconName = value;}
		}
		/// <summary>
		/// 属性 ActiveMainMenuIconName。多语种下的活动主菜单图标名称。 ArrayList。
		/// </summary>
		public ArrayList ActiveMainMenuIconName
		{
			get{return mActiveMainMenuIconName;}
			set {mActiveMainMenuIconName = value;}
		}
		/// <summary>
		/// 属性 BannerName。多语种下的 Banner 名称。 ArrayList。
		/// </summary>
		public ArrayList BannerName
		{
			get{return mBannerName;}
			set {mBannerName = value;}
		}
		/// <summary>
		/// 属性 RedirectBack。成功修改社区后，页面返回的 URL 链接。 string。
		/// </summary>
		public string RedirectBack
		{
			// Written into a hidden input by Render, which falls back to
			// CommonHelper.RedirectBack() when this is blank. The collector reads it back from
			// that input, so the value survives the form round trip without being kept on the
			// server.
			get{return mRedirectBack;}
			set {mRedirectBack = value;}
		}
		#endregion

		#region 字段

		/// <summary>
		/// 字段 ActionIndicatorTitle
		/// 用以维护一个描述性标题，以确认您现在工作的上下文
		/// </summary>
		public string ActionIndicatorTitle = "";
		/// <summary>
		/// 字段 ForumName
		/// </summary>
		public string ForumName = "";
		/// <summary>
		/// 字段 ForumNameOld
		/// </summary>
		public string ForumNameOld = "";
		/// <summary>
		/// 字段 BannerLayer
		/// 用以维护当前 Banner 层
		/// </summary>
		public string BannerLayer = "";
		/// <summary>
		/// 字段 BannerLayer2Save
		/// 用以维护等待保存的 Banner 层
		/// </summary>
		public string BannerLayer2Save = "";
		/// <summary>
		/// 字段 GotoBannerLayerBookmark
		/// 用以标识是否显示全部 Banner 层
		/// </summary>
		public bool GotoBannerLayerBookmark = false;

		private string mClientImagesLogicalPath = "";
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
		private int mCommunityItem = 0;
		/// <summary>
		/// Default used when neither CurrentSerialBind nor DataBind has run and nothing has been
		/// posted.
		/// </summary>
		private int mSerial = 1;
		private string mName = "";
		private string mModerator = "";
		/// <summary>
		/// A fresh instance renders the Public checkbox as ticked. DataBind uses the fallback
		/// "false" for communities and "true" for forums when the stored column is empty.
		/// </summary>
		private string mPublic = "true";
		private string mInActiveMainMenuIconMap = "";
		private string mActiveMainMenuIconMap = "";
		private string mBannerMap = "";
		private string mBannerContentLayer = "";
		private string mReadPermission = "";
		private string mTopicWritePermission = "";
		private string mFollowUpWritePermission = "";
		/// <summary>
		/// Every per-culture list below starts null together and is always replaced as a group, so
		/// a partly filled set never comes from the code shown. Render checks only Title and
		/// Culture for null and then indexes the rest without checks.
		/// </summary>
		private ArrayList mCulture = null;
		private ArrayList mTitle = null;
		private ArrayList mDescription = null;
		private ArrayList mHidden = null;
		private ArrayList mCommandTitleTaskList = null;
		private ArrayList mCommandTitleTaskListDescription = null;
		private ArrayList mCommandTitleAdd = null;
		private ArrayList mCommandTitleAddDescription = null;
		private ArrayList mCommandTitleQuery = null;
		private ArrayList mCommandTitleQueryDescription = null;
		private ArrayList mTopicStatusCustomizationEmptyTopic = null;
		private ArrayList mTopicStatusCustomizationSolidTopic = null;
		private ArrayList mTopicStatusCustomizationHotTopic = null;
		private ArrayList mTopicStatusCustomizationEliteTopic = null;
		private ArrayList mTopicStatusCustomizationTabooTopic = null;
		private ArrayList mTopicStatusCustomizationStickyTopic = null;
		private ArrayList mTopicCommandSetEliteTopic = null;
		private ArrayList mTopicCommandSetTabooTopic = null;
		private ArrayList mTopicCommandSetStickyTopic = null;
		/// <summary>
		/// These upload lists and the name lists after them are filled only by the community branch
		/// of the collector. They stay null for forums and after DataBind.
		/// </summary>
		private ArrayList mInActiveMainMenuIcon = null;
		private ArrayList mActiveMainMenuIcon = null;
		private ArrayList mBanner = null;
		private ArrayList mInActiveMainMenuIconName = null;
		private ArrayList mActiveMainMenuIconName = null;
		private ArrayList mBannerName = null;
		/// <summary>
		/// Blank by default; Render then asks CommonHelper.RedirectBack() for the URL to embed.
		/// </summary>
		private string mRedirectBack = "";

		#endregion

		#region 构造函数

		///	<summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		public CommunityUI() {}

        /// <summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		///	<param name="pUserName">用户帐号。string。</param>
		public CommunityUI(string pUserName) {UserName = pUserName;}

		/// <summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		///	<param name="pCommunityDirectory">社区目录。CommunityDirectoryEnum。</param>
		public CommunityUI (CommunityDirectoryEnum pCommunityDirectory) {mCommunityDirectory = pCommunityDirectory;}

		/// <summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		///	<param name="pClientImagesLogicalPath">客户端图像的逻辑路径。string。</param>
		///	<param name="pCommunityDirectory">社区目录。CommunityDirectoryEnum。</param>
		public CommunityUI (string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory) : this(pCommunityDirectory) {mClientImagesLogicalPath = pClientImagesLogicalPath;}

		/// <summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		///	<param name="pUserName">用户帐号。string。</param>
		///	<param name="pBaseUrl">基地址。string。</param>
		///	<param name="pClientImagesLogicalPath">客户端图像的逻辑路径。string。</param>
		///	<param name="pCommunityDirectory">社区目录。CommunityDirectoryEnum。</param>
		public CommunityUI (string pUserName, string pBaseUrl, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory) : this (pUserName)
		{
			// Chains to the user-name constructor first, then sets the base URL that PortalTab and
			// the wait-image paths need, plus the image prefix and branch.
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mCommunityDirectory = pCommunityDirectory;
		}

		/// <summary>
		///	类 CommunityUI 的构造函数
		///	</summary>
		///	<param name="pUserName">用户帐号。string。</param>
		///	<param name="pBaseUrl">基地址。string。</param>
		///	<param name="pThisContextPage">当前页地址。string。</param>
		///	<param name="pClientImagesLogicalPath">客户端图像的逻辑路径。string。</param>
		///	<param name="pCommunityDirectory">社区目录。CommunityDirectoryEnum。</param>
		///	<param name="pCommunityItem">社区项目。int。</param>
		public CommunityUI (string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem) : this (pUserName, pBaseUrl, pClientImagesLogicalPath, pCommunityDirectory)
		{
			// Adds the page address that RenderElement and RenderBannerLayer put into delete
			// confirmations and layer-switch URLs, and the record key that DataBind and those URLs
			// use.
			ThisContextPage = pThisContextPage;
			mCommunityItem = pCommunityItem;
		}

		#endregion

		#region 方法

		/// <summary>
		/// 方法 Render
		/// 生成社区或论坛的编辑界面，并返回给客户端。
		/// </summary>
		/// <returns>string。界面 HTML。</returns>
        public string Render()
		{
			string mReturn = "";
			StringBuilder mRenderValue = new StringBuilder("");
			string mCommunityUrl = "";

			try
			{
				// The anchor comes first in the output. Every banner-layer URL ends with
				// #UiBookmark, so after a layer switch the browser scrolls back to the top of this
				// editor.
				mRenderValue.Append("<a name='UiBookmark' id='UiBookmark'></a>");
				// One PortalInput is reused for every row of both branches. Each caption and
				// control pair added is followed by a Render call, and that output is placed
				// between tr tags, so every Add pair must stay matched with its own Render call or
				// controls shift into the wrong row.
				PortalComponent.UI.PortalInput.PortalInput mPortalInput = new PortalComponent.UI.PortalInput.PortalInput();

				// Only Community and Forum produce content. Any other value leaves just the anchor
				// in the output.
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:
					// Communities need a banner-layer string before MultiCultureElement resolves
					// the current layer per culture. Forums skip this because they have no banner
					// section.
					if (BannerLayer.Trim().Length == 0)
						BannerLayer = CommonHelper.BannerLayerInitialization();

					// A null Title means neither DataBind nor the collector has run, so the header
					// shows the "creating" text without a record title. Otherwise it shows the
					// "editing" text followed by ActionIndicatorTitle.
					if (mTitle != null)
						mRenderValue.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}{5}</td></tr></table><br/> \n\n",
							"width='100%' border='0' cellspacing='0' cellpadding='8'",
							CommonHelper.TableCellBorderWidthStyle("TBRL"),
							mClientImagesLogicalPath,
							CommonHelper.SystemElementActionIndicatorIconNaming(),
							CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityActionIndicatorModify", "您現在編輯的係社區： "),
							ActionIndicatorTitle);
					else
						mRenderValue.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}</td></tr></table><br/> \n\n",
							"width='100%' border='0' cellspacing='0' cellpadding='8'",
							CommonHelper.TableCellBorderWidthStyle("TBRL"),
							mClientImagesLogicalPath,
							CommonHelper.SystemElementActionIndicatorIconNaming(),
							CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityActionIndicatorAdd", "您正在创建一个新社区 "));

					#region 社区多语种内容

					// Two sets of tab lists are built. The mMultiCulture* lists hold the outer
					// tabs (content, property, permission). The mCulture* lists hold one inner tab
					// per culture, nested inside the content tab.
					ArrayList mMultiCultureTabTabID = new ArrayList();
					ArrayList mMultiCultureTabText = new ArrayList();
					ArrayList mMultiCultureTabToolTip = new ArrayList();
					ArrayList mMultiCultureTabContent = new ArrayList();
					StringBuilder mMultiCultureElementValue = new StringBuilder("");
					// Each entry of CommonHelper.Cultures is a DictionaryEntry whose Key is the
					// display text and whose Value is the culture name used in control names. When
					// the property is null, the inner tab strip is rendered with no tabs.
					ArrayList mCultures = CommonHelper.Cultures;
					ArrayList mCultureTabID = new ArrayList();
					ArrayList mCultureTabText = new ArrayList();
					ArrayList mCultureTabToolTip = new ArrayList();
					ArrayList mCultureTabContent = new ArrayList();

					if (mCultures != null)
					{
						foreach (DictionaryEntry mCultureEntry in mCultures)
						{
							string mCultureName = (string) mCultureEntry.Value;
							string mCultureText = (string) mCultureEntry.Key;
							// Example: a culture value of zh-TW gives the tab id Communityzh_tw.
							// The default-tab id built after the loop from the thread culture uses
							// the same transform, which is how the current language's tab opens
							// first.
							mCultureTabID.Add(string.Format("Community{0}", mCultureName.Replace("-", "_").ToLower()));
							mCultureTabText.Add(mCultureText);
							mCultureTabToolTip.Add(string.Format("{0} {1}", mCultureText, CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityCulture", "語種下的内容")));

							string mMultiCultureTitle = "";
							string mMultiCultureDescription = "";
							bool mMultiCultureHidden = false;
							string mMultiCultureChecked = "";
							string mCommunityCommandTitleTaskList = "";
							string mCommunityCommandTitleTaskListDescription = "";
							string mCommunityCommandTitleAdd = "";
							string mCommunityCommandTitleAddDescription = "";
							string mCommunityCommandTitleQuery = "";
							string mCommunityCommandTitleQueryDescription = "";
							string mCommunityTopicStatusCustomizationEmptyTopic = "";
							string mCommunityTopicStatusCustomizationSolidTopic = "";
							string mCommunityTopicStatusCustomizationHotTopic = "";
							string mCommunityTopicStatusCustomizationEliteTopic = "";
							string mCommunityTopicStatusCustomizationTabooTopic = "";
							string mCommunityTopicStatusCustomizationStickyTopic = "";
							string mCommunityTopicCommandSetEliteTopic = "";
							string mCommunityTopicCommandSetTabooTopic = "";
							string mCommunityTopicCommandSetStickyTopic = "";

							// Finds the stored entry for this culture by position in Culture and
							// then reads the same index from every parallel list. All lists must
							// therefore be at least as long as Culture. When Culture is null or
							// has no match, every field stays empty and falls to the defaults
							// below.
							if (mCulture != null)
							{
								for (int i=0; i<=mCulture.Count-1; i++)
								{
									// Comparison trims and lower-cases both sides, so a stored
									// "EN-us " matches the configured value "en-US". The break
									// keeps the first matching index if a culture appears twice.
									if (((string) mCulture[i]).Trim().ToLower() == ((string) mCultureEntry.Value).Trim().ToLower())
									{
										mMultiCultureTitle = (string) mTitle[i];
										mMultiCultureDescription = (string) mDescription[i];
										// The unboxed flag becomes "on", the value PortalCheckBox
										// is given for a ticked box. An unticked box gets the
										// empty string.
										mMultiCultureHidden = (bool) mHidden[i];
										if (mMultiCultureHidden)
											mMultiCultureChecked = "on";
										mCommunityCommandTitleTaskList = (string) mCommandTitleTaskList[i];
										mCommunityCommandTitleTaskListDescription = (string) mCommandTitleTaskListDescription[i];
										mCommunityCommandTitleAdd = (string) mCommandTitleAdd[i];
										mCommunityCommandTitleAddDescription = (string) mCommandTitleAddDescription[i];
										mCommunityCommandTitleQuery = (string) mCommandTitleQuery[i];
										mCommunityCommandTitleQueryDescription = (string) mCommandTitleQueryDescription[i];
										mCommunityTopicStatusCustomizationEmptyTopic = (string) mTopicStatusCustomizationEmptyTopic[i];
										mCommunityTopicStatusCustomizationSolidTopic = (string) mTopicStatusCustomizationSolidTopic[i];
										mCommunityTopicStatusCustomizationHotTopic = (string) mTopicStatusCustomizationHotTopic[i];
										mCommunityTopicStatusCustomizationEliteTopic = (string) mTopicStatusCustomizationEliteTopic[i];
										mCommunityTopicStatusCustomizationTabooTopic = (string) mTopicStatusCustomizationTabooTopic[i];
										mCommunityTopicStatusCustomizationStickyTopic = (string) mTopicStatusCustomizationStickyTopic[i];
										mCommunityTopicCommandSetEliteTopic = (string) mTopicCommandSetEliteTopic[i];
										mCommunityTopicCommandSetTabooTopic = (string) mTopicCommandSetTabooTopic[i];
										mCommunityTopicCommandSetStickyTopic = (string) mTopicCommandSetStickyTopic[i];
										break;
									}
								}
							}

							// A command or status text that is blank after trimming is replaced
							// with the resource string for this tab's own culture, not the page
							// culture, so each language tab shows defaults in its language. Each
							// description field reuses the resource key of its command field.
							// Title and description have no default, so they appear empty for new
							// records.
							if (mCommunityCommandTitleTaskList.Trim().Length == 0)
								mCommunityCommandTitleTaskList = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題");
							if (mCommunityCommandTitleTaskListDescription.Trim().Length == 0)
								mCommunityCommandTitleTaskListDescription = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題");
							if (mCommunityCommandTitleAdd.Trim().Length == 0)
								mCommunityCommandTitleAdd = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題");
							if (mCommunityCommandTitleAddDescription.Trim().Length == 0)
								mCommunityCommandTitleAddDescription = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題");
							if (mCommunityCommandTitleQuery.Trim().Length == 0)
								mCommunityCommandTitleQuery = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "查詢主題");
							if (mCommunityCommandTitleQueryDescription.Trim().Length == 0)
								mCommunityCommandTitleQueryDescription = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "查詢主題");
							if (mCommunityTopicStatusCustomizationEmptyTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationEmptyTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚無跟貼");
							if (mCommunityTopicStatusCustomizationSolidTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationSolidTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟貼");
							if (mCommunityTopicStatusCustomizationHotTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationHotTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "熱門帖");
							if (mCommunityTopicStatusCustomizationEliteTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationEliteTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精華帖");
							if (mCommunityTopicStatusCustomizationTabooTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationTabooTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "違禁帖");
							if (mCommunityTopicStatusCustomizationStickyTopic.Trim().Length == 0)
								mCommunityTopicStatusCustomizationStickyTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置頂帖");
							if (mCommunityTopicCommandSetEliteTopic.Trim().Length == 0)
								mCommunityTopicCommandSetEliteTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetEliteTopic", "設為精華");
							if (mCommunityTopicCommandSetTabooTopic.Trim().Length == 0)
								mCommunityTopicCommandSetTabooTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetTabooTopic", "設為違禁");
							if (mCommunityTopicCommandSetStickyTopic.Trim().Length == 0)
								mCommunityTopicCommandSetStickyTopic = CommonHelper.GetResourceString(mCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetStickyTopic", "置頂");

							// Builds the complete content table for one culture. It is stored as
							// one tab body, so this HTML must be self-contained per culture.
							StringBuilder mMultiCultureElement = new StringBuilder();
							mMultiCultureElement.AppendFormat("<table id='CommunityCommunityContent' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityCultureTitle", "當前語種下的標題"), new PortalTableElement("GridTitle", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
							// Control names carry the raw culture value, for example
							// CommunityTitleen-US. The collector reads the posted value under the
							// same name with a "text" prefix, so renaming a control here means
							// changing the key there too.
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTitle{0}", mCultureEntry.Value), "GridTitleTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mMultiCultureTitle));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityCultureDescription", "當前語種下的描述"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextArea(new PortalTextArea(string.Format("CommunityDescription{0}", mCultureEntry.Value), "GridTitleTextBox", "100%", 2, 40, new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMultiCultureDescription));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityCultureHidden", "隱藏當前語種内容"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddCheckBox(new PortalCheckBox(string.Format("CommunityHidden{0}", mCultureEntry.Value), "", new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMultiCultureChecked));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
							// Collapsible "UI customization" block. The key given to
							// MoreLessButton and the hidden container div that follows both use
							// CommunityUiCustomization plus the culture value, so each culture tab
							// has its own independent toggle.
							string mCommunityUiCustomization = string.Format("{0}<span class='SeparatorSL'><b>{1}</b></span>", CommonHelper.MoreLessButton(mClientImagesLogicalPath, string.Format("CommunityUiCustomization{0}", mCultureEntry.Value), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打開"), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "關閉"), GridTypeEnum.GridTitle, false), CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityCultureUiCustomization", "界面定制"));
							mMultiCultureElement.AppendFormat("<table id='CommunityCommunityContentUiCustomizationTitle{0}' {1}>\n", mCultureEntry.Value, "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mMultiCultureElement.Append("<tr>\n");
							mMultiCultureElement.AppendFormat("<td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
							mMultiCultureElement.AppendFormat("{0}\n", mCommunityUiCustomization);
							mMultiCultureElement.Append("</td>\n");
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("</table>\n");
							// The container starts with display:none. All command and status
							// fields below are posted even while collapsed, because hiding does
							// not remove them from the form.
							mMultiCultureElement.AppendFormat("<div id='divContainerCommunityUiCustomization{0}' style='display:none;'> \n", mCultureEntry.Value);
							mMultiCultureElement.AppendFormat("<table id='CommunityCommunityContentUiCustomization{0}' {1}>\n", mCultureEntry.Value, "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mMultiCultureElement.Append("<tr>\n");
							mMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle1", "1. 論壇命令"));
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							// Length limits: command titles allow 200 characters, the command
							// description boxes have no validator, and status and topic-command
							// texts further down allow 50.
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題命令"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleTaskList{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleTaskList));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleTaskListDescription", "當前主題命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleTaskListDescription{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleTaskListDescription));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題命令"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleAdd{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleAdd));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleAddDescription", "新主題命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleAddDescription{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleAddDescription));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "搜索命令"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleQuery{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleQuery));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleQueryDescription", "搜索命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityCommandTitleQueryDescription{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityCommandTitleQueryDescription));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							// Second group: labels for topic states. The collector stores them in
							// the TopicStatusCustomization* lists in the same culture order.
							mMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle2", "2. 主題狀態"));
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚無跟貼"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationEmptyTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationEmptyTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟貼"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationSolidTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationSolidTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "熱門帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationHotTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationHotTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精華帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationEliteTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationEliteTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "違禁帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationTabooTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationTabooTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置頂帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicStatusCustomizationStickyTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicStatusCustomizationStickyTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							// Third group: labels for the topic actions. The collector stores them
							// in the TopicCommandSet* lists.
							mMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle3", "3. 主題命令"));
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetEliteTopic", "設為精華"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicCommandSetEliteTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicCommandSetEliteTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetTabooTopic", "設為違禁"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicCommandSetTabooTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicCommandSetTabooTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetStickyTopic", "置頂"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("CommunityTopicCommandSetStickyTopic{0}", mCultureEntry.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCommunityTopicCommandSetStickyTopic));
							mMultiCultureElement.Append(mPortalInput.Render());
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("<tr>\n");
							mMultiCultureElement.AppendFormat("<td class='GridTitle' colspan='2' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
							mMultiCultureElement.AppendFormat("{0}\n", CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationDescription", "界面定制描述"));
							mMultiCultureElement.Append("</td>\n");
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("</td>\n");
							mMultiCultureElement.Append("</tr>\n");
							mMultiCultureElement.Append("</table>\n");
							mMultiCultureElement.AppendFormat("</div> \n");
							mMultiCultureElement.Append("</table>\n\n");
							// One tab body per culture, appended in the same order as the ids,
							// texts and tooltips above. PortalTab receives the four lists side by
							// side, so they must keep equal length and order.
							mCultureTabContent.Add(mMultiCultureElement.ToString());
						}
					}

					// The inner tab strip opens on the tab whose id matches the current thread
					// culture, built with the same transform used for the tab ids.
					PortalTab mCommunityCultureTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "CommunityMultiCulture", mCultureTabID, mCultureTabText, mCultureTabToolTip, mCultureTabContent, string.Format("Community{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()));
					mMultiCultureElementValue.Append(mCommunityCultureTab.Render());
					PortalRoundCornerGrid mCommunityContentDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityContentDescription", "社區多語種内容描述"));
					mMultiCultureElementValue.Append(mCommunityContentDescription.Render());
					StringBuilder mCommunityContentValue= new StringBuilder("");
					mCommunityContentValue.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mCommunityContentValue.Append("<tr>\n");
					// The inner tab strip and its footer description are wrapped in a single cell
					// that becomes the body of the outer content tab.
					mCommunityContentValue.AppendFormat("<td class='GridNormal'>{0}</td>", mMultiCultureElementValue.ToString());
					mCommunityContentValue.Append("</tr>\n");
					mCommunityContentValue.Append("</table>\n\n");
					// This id is also the default tab passed to the outer PortalTab, so the editor
					// opens on the multi-language content.
					mMultiCultureTabTabID.Add("CommunityContent");
					mMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityContentTitle", "社區内容"));
					mMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityContentTitle", "社區内容"));
					mMultiCultureTabContent.Add(mCommunityContentValue.ToString());
					#endregion

					#region 社区属性
					StringBuilder mCommunityPropertyValue = new StringBuilder("");
					mCommunityPropertyValue.AppendFormat("<table id='CommunityCommunity' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mCommunityPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunitySerial", "序列號"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
					// The serial is rendered as text from the int field. The collector parses it
					// back from textCommunitySerial.
					mPortalInput.AddTextBox(new PortalTextBox("CommunitySerial", "GridNormalTextBox", "100%", true, new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mSerial.ToString()));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					// A blank name gets "c" plus UIHelper.GetUniqueNumber(UserName), for example
					// c1234. This must happen before the MultiCultureElement calls below, because
					// they build stored image file names from the name.
					if (mName.Trim().Length == 0)
						mName = string.Format("c{0}", UIHelper.GetUniqueNumber(UserName).ToString());
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityName", "名稱"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextBox(new PortalTextBox("CommunityName", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mName));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumModerator", "版主"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextBox(new PortalTextBox("CommunityModerator", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(1000), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mModerator));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPublic", "公共"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					string mPublicChecked = "";
					// Ticked only for a value equal to "true" after trimming and lower-casing;
					// "TRUE " counts, "yes" does not.
					if (mPublic.Trim().ToLower() == "true".Trim().ToLower()) 
						mPublicChecked = "on";
					else
						mPublicChecked = "";
					mPortalInput.AddCheckBox(new PortalCheckBox("CommunityPublic", "", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mPublicChecked));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					// The three image sections are emitted in the order inactive icon, active
					// icon, banner, and each renders one file input per culture. The collector
					// finds uploads by position in Request.Files (block 0, 1, 2 times the culture
					// count), so this order must not change.
					mPortalInput.AddMisc(string.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), MultiCultureElement(mName, "InActiveMainMenuIcon", CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityInActiveIcon", "非活動主菜單图标"))));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					mPortalInput.AddMisc(string.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), MultiCultureElement(mName, "ActiveMainMenuIcon", CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityActiveIcon", "活動主菜單图标"))));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("<tr>\n");
					mPortalInput.AddMisc(string.Format("<td class='GridNormal' colspan='2' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), MultiCultureElement(mName, "Banner", CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityBanner", "Banner"))));
					mCommunityPropertyValue.Append(mPortalInput.Render());
					mCommunityPropertyValue.Append("</tr>\n");
					mCommunityPropertyValue.Append("</table>\n\n");
					PortalRoundCornerGrid mCommunityDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityDescription", "社區描述"));
					mCommunityPropertyValue.Append(mCommunityDescription.Render());
					mMultiCultureTabTabID.Add("CommunityProperty");
					mMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPropertyTitle", "社區屬性"));
					mMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPropertyTitle", "社區屬性"));
					mMultiCultureTabContent.Add(mCommunityPropertyValue.ToString());
					#endregion

					#region 社区权限
					StringBuilder mCommunityPermissionValue = new StringBuilder("");
					mCommunityPermissionValue.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mCommunityPermissionValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityReadPermission", "浏覽權限"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
					// The three permission text areas are read back by the collector from the same
					// names with a "text" prefix.
					mPortalInput.AddTextArea(new PortalTextArea("CommunityReadPermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mReadPermission));
					mCommunityPermissionValue.Append(mPortalInput.Render());
					mCommunityPermissionValue.Append("</tr>\n");
					mCommunityPermissionValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityTopicWritePermission", "發帖權限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextArea(new PortalTextArea("CommunityTopicWritePermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTopicWritePermission));
					mCommunityPermissionValue.Append(mPortalInput.Render());
					mCommunityPermissionValue.Append("</tr>\n");
					mCommunityPermissionValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityFollowUpWritePermission", "跟貼權限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextArea(new PortalTextArea("CommunityFollowUpWritePermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFollowUpWritePermission));
					mCommunityPermissionValue.Append(mPortalInput.Render());
					mCommunityPermissionValue.Append("</tr>\n");
					mCommunityPermissionValue.Append("</table> \n\n");
					PortalRoundCornerGrid mCommunityPermissionDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPermissionDescription", "社區權限描述"));
					mCommunityPermissionValue.Append(mCommunityPermissionDescription.Render());
					mMultiCultureTabTabID.Add("CommunityPermission");
					mMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPermissionTitle", "社區權限"));
					mMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPermissionTitle", "社區權限"));
					mMultiCultureTabContent.Add(mCommunityPermissionValue.ToString());
					#endregion

					// Outer tabs in order: content, property, permission, opening on content.
					PortalTab mCommunityTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "Community", mMultiCultureTabTabID, mMultiCultureTabText, mMultiCultureTabToolTip, mMultiCultureTabContent, "CommunityContent");
					mRenderValue.Append(mCommunityTab.Render());
					mRenderValue.Append(Translation.TranslationCheckRender());

					// A stored RedirectBack wins. Otherwise the helper supplies the return URL.
					// The value is HTML-escaped because it sits inside a quoted attribute.
					if (mRedirectBack.Trim().Length==0)
						mCommunityUrl = CommonHelper.RedirectBack();
					else
						mCommunityUrl = mRedirectBack;
					mRenderValue.AppendFormat("<input type='hidden' name='hiddenCommunityRedirectBack' id='hiddenCommunityRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(mCommunityUrl));

					mRenderValue.Append("<script type='text/javascript'>													\n");
					mRenderValue.Append("<!-- <![CDATA[																		\n");
					// Client function behind every banner-layer button. It rebuilds the same ids
					// RenderBannerLayer uses, hides the layer number and its menu icon, shows the
					// wait image, then sets the action of the form with id formModifyCommunity to
					// the given URL and submits it, so edits already typed are posted together
					// with the layer switch.
					mRenderValue.Append(@"function BannerLayerPaging(MainDirectoryName,CurrentCulture,CurrentBannerLayer,ModifyCommunityUrl)
{
var BannerLayerName=MainDirectoryName+CurrentCulture.replace(""-"",""_"")+CurrentBannerLayer;
var BannerLayerId=CurrentCulture.replace(""-"",""_"").toLowerCase()+""_""+CurrentBannerLayer;
document.getElementById(""spanBannerLayer""+BannerLayerName).style.display=""none"";
document.getElementById(""free_menu_icon_bannerlayer_""+BannerLayerId).style.display=""none"";
document.getElementById(""imgBannerLayerWait""+BannerLayerName).style.display=""inline"";
document.getElementById(""formModifyCommunity"").action=ModifyCommunityUrl;
document.getElementById(""formModifyCommunity"").submit();
}
");
					// Scrolls to the BannerLayer anchor, which MultiCultureElement writes only for
					// the banner section when BannerLayer is not blank.
					if (GotoBannerLayerBookmark)
						mRenderValue.Append(@"window.location=""#BannerLayer"";
");
					mRenderValue.Append("// ]]> -->																		\n");
					mRenderValue.Append("</script>																		\n\n");

					break;

					// The forum branch has no icon or banner section, no banner-layer
					// initialisation and no client script. Its control names use the Forum prefix.
					case CommunityDirectoryEnum.Forum:
					// Both forum headers append ActionIndicatorTitle. For a new forum that value
					// is set only if ResolveActionIndicatorTitle ran earlier with the parent item.
					if (mTitle != null)
						mRenderValue.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}{5}</td></tr></table><br/> \n\n",
							"width='100%' border='0' cellspacing='0' cellpadding='8'",
							CommonHelper.TableCellBorderWidthStyle("TBRL"),
							mClientImagesLogicalPath,
							CommonHelper.SystemElementActionIndicatorIconNaming(),
							CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumActionIndicatorModify", "您現在編輯的係論壇： "),
							ActionIndicatorTitle);
					else
						mRenderValue.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}><img src='{2}{3}' style='position:relative;top:2px;margin-right:12px;' />{4}{5}</td></tr></table><br/> \n\n",
							"width='100%' border='0' cellspacing='0' cellpadding='8'",
							CommonHelper.TableCellBorderWidthStyle("TBRL"),
							mClientImagesLogicalPath,
							CommonHelper.SystemElementActionIndicatorIconNaming(),
							CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumActionIndicatorAdd", "您正在创建一个新论坛 "),
							ActionIndicatorTitle);

					#region 论坛多语种内容

					ArrayList mForumMultiCultureTabTabID = new ArrayList();
					ArrayList mForumMultiCultureTabText = new ArrayList();
					ArrayList mForumMultiCultureTabToolTip = new ArrayList();
					ArrayList mForumMultiCultureTabContent = new ArrayList();
					StringBuilder mForumMultiCultureElementValue = new StringBuilder("");
					// Same culture source as the community branch. A null list yields an inner tab
					// strip with no tabs.
					ArrayList mForumCultures = CommonHelper.Cultures;
					ArrayList mForumCultureTabID = new ArrayList();
					ArrayList mForumCultureTabText = new ArrayList();
					ArrayList mForumCultureTabToolTip = new ArrayList();
					ArrayList mForumCultureTabContent = new ArrayList();

					if (mForumCultures != null)
					{
						foreach (DictionaryEntry mForumCulture in mForumCultures)
						{
							string mForumCultureName = (string) mForumCulture.Value;
							string mForumCultureText = (string) mForumCulture.Key;
							// Example: zh-TW gives the tab id Forumzh_tw, matching the default id
							// built after the loop.
							mForumCultureTabID.Add(string.Format("Forum{0}", mForumCultureName.Replace("-", "_").ToLower()));
							mForumCultureTabText.Add(mForumCultureText);
							mForumCultureTabToolTip.Add(string.Format("{0} {1}", mForumCultureText, CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCulture", "語種下的内容")));

							string mForumMultiCultureTitle = "";
							string mForumMultiCultureDescription = "";
							string mForumCommandTitleTaskList = "";
							string mForumCommandTitleTaskListDescription = "";
							string mForumCommandTitleAdd = "";
							string mForumCommandTitleAddDescription = "";
							string mForumCommandTitleQuery = "";
							string mForumCommandTitleQueryDescription = "";
							string mForumTopicStatusCustomizationEmptyTopic = "";
							string mForumTopicStatusCustomizationSolidTopic = "";
							string mForumTopicStatusCustomizationHotTopic = "";
							string mForumTopicStatusCustomizationEliteTopic = "";
							string mForumTopicStatusCustomizationTabooTopic = "";
							string mForumTopicStatusCustomizationStickyTopic = "";
							string mForumTopicCommandSetEliteTopic = "";
							string mForumTopicCommandSetTabooTopic = "";
							string mForumTopicCommandSetStickyTopic = "";
							bool mForumMultiCultureHidden = false;
							string mForumMultiCultureChecked = "";

							// Same index lookup as the community branch, so the forum lists must
							// stay aligned with Culture in the same way.
							if (mCulture != null)
							{
								for (int i=0; i<=mCulture.Count-1; i++)
								{
									// Matches case-insensitively after trimming. The first
									// matching index wins through the break.
									if (((string) mCulture[i]).Trim().ToLower() == ((string) mForumCulture.Value).Trim().ToLower())
									{
										mForumMultiCultureTitle = (string) mTitle[i];
										mForumMultiCultureDescription = (string) mDescription[i];
										mForumCommandTitleTaskList = (string) mCommandTitleTaskList[i];
										mForumCommandTitleTaskListDescription = (string) mCommandTitleTaskListDescription[i];
										mForumCommandTitleAdd = (string) mCommandTitleAdd[i];
										mForumCommandTitleAddDescription = (string) mCommandTitleAddDescription[i];
										mForumCommandTitleQuery = (string) mCommandTitleQuery[i];
										mForumCommandTitleQueryDescription = (string) mCommandTitleQueryDescription[i];
										mForumTopicStatusCustomizationEmptyTopic = (string) mTopicStatusCustomizationEmptyTopic[i];
										mForumTopicStatusCustomizationSolidTopic = (string) mTopicStatusCustomizationSolidTopic[i];
										mForumTopicStatusCustomizationHotTopic = (string) mTopicStatusCustomizationHotTopic[i];
										mForumTopicStatusCustomizationEliteTopic = (string) mTopicStatusCustomizationEliteTopic[i];
										mForumTopicStatusCustomizationTabooTopic = (string) mTopicStatusCustomizationTabooTopic[i];
										mForumTopicStatusCustomizationStickyTopic = (string) mTopicStatusCustomizationStickyTopic[i];
										mForumTopicCommandSetEliteTopic = (string) mTopicCommandSetEliteTopic[i];
										mForumTopicCommandSetTabooTopic = (string) mTopicCommandSetTabooTopic[i];
										mForumTopicCommandSetStickyTopic = (string) mTopicCommandSetStickyTopic[i];
										// The boxed bool cast throws if Hidden holds anything
										// other than a bool at this index.
										mForumMultiCultureHidden = (bool) mHidden[i];
										if (mForumMultiCultureHidden)
											mForumMultiCultureChecked = "on";
										break;
									}
								}
							}

							// Blank labels fall back to resource strings for this tab's culture.
							// The forum and community branches share the same resource keys.
							if (mForumCommandTitleTaskList.Trim().Length == 0)
								mForumCommandTitleTaskList = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題");
							if (mForumCommandTitleTaskListDescription.Trim().Length == 0)
								mForumCommandTitleTaskListDescription = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題");
							if (mForumCommandTitleAdd.Trim().Length == 0)
								mForumCommandTitleAdd = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題");
							if (mForumCommandTitleAddDescription.Trim().Length == 0)
								mForumCommandTitleAddDescription = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題");
							if (mForumCommandTitleQuery.Trim().Length == 0)
								mForumCommandTitleQuery = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "查詢主題");
							if (mForumCommandTitleQueryDescription.Trim().Length == 0)
								mForumCommandTitleQueryDescription = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "查詢主題");
							if (mForumTopicStatusCustomizationEmptyTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationEmptyTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚無跟貼");
							if (mForumTopicStatusCustomizationSolidTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationSolidTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟貼");
							if (mForumTopicStatusCustomizationHotTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationHotTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "熱門帖");
							if (mForumTopicStatusCustomizationEliteTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationEliteTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精華帖");
							if (mForumTopicStatusCustomizationTabooTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationTabooTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "違禁帖");
							if (mForumTopicStatusCustomizationStickyTopic.Trim().Length == 0)
								mForumTopicStatusCustomizationStickyTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置頂帖");
							if (mForumTopicCommandSetEliteTopic.Trim().Length == 0)
								mForumTopicCommandSetEliteTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetEliteTopic", "設為精華");
							if (mForumTopicCommandSetTabooTopic.Trim().Length == 0)
								mForumTopicCommandSetTabooTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetTabooTopic", "設為違禁");
							if (mForumTopicCommandSetStickyTopic.Trim().Length == 0)
								mForumTopicCommandSetStickyTopic = CommonHelper.GetResourceString(mForumCultureName, "CommunityUI_CS_Render_ForumCultureTopicCommandSetStickyTopic", "置頂");

							StringBuilder mForumMultiCultureElement = new StringBuilder();
							mForumMultiCultureElement.AppendFormat("<table id='CommunityForumContent' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTitle", "當前語種下的標題"), new PortalTableElement("GridTitle", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
							// Forum control names: the collector reads textForumTitle plus the
							// culture, and so on, for each field in this table.
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTitle{0}", mForumCulture.Value), "GridTitleTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mForumMultiCultureTitle));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureDescription", "當前語種下的描述"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextArea(new PortalTextArea(string.Format("ForumDescription{0}", mForumCulture.Value), "GridTitleTextBox", "100%", 2, 40, new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumMultiCultureDescription));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureHidden", "隱藏當前語種下的内容"), new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddCheckBox(new PortalCheckBox(string.Format("ForumHidden{0}", mForumCulture.Value), "", new PortalTableElement("GridTitle", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumMultiCultureChecked));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");

							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
							// Toggle key and container id use ForumUiCustomization plus the
							// culture value, so they do not collide with community ids on the same
							// page.
							string mForumUiCustomization = string.Format("{0}<span class='SeparatorSL'><b>{1}</b></span>", CommonHelper.MoreLessButton(mClientImagesLogicalPath, string.Format("ForumUiCustomization{0}", mForumCulture.Value), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打開"), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "關閉"), GridTypeEnum.GridTitle, false), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomization", "界面定制"));
							mForumMultiCultureElement.AppendFormat("<table id='CommunityForumContentUiCustomizationTitle{0}' {1}>\n", mForumCulture.Value, "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridTitle' {0}>\n", CommonHelper.TableCellBorderWidthStyle("TBRL"));
							mForumMultiCultureElement.AppendFormat("{0}\n", mForumUiCustomization);
							mForumMultiCultureElement.Append("</td>\n");
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("</table>\n");
							mForumMultiCultureElement.AppendFormat("<div id='divContainerForumUiCustomization{0}' style='display:none;'> \n", mForumCulture.Value);
							mForumMultiCultureElement.AppendFormat("<table id='CommunityForumContentUiCustomization{0}' {1}>\n", mForumCulture.Value, "width='100%' border='0' cellspacing='0' cellpadding='8'");
							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle1", "1. 論壇命令"));
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleTaskList", "當前主題命令"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleTaskList{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleTaskList));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleTaskListDescription", "當前主題命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleTaskListDescription{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleTaskListDescription));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleAdd", "新主題命令"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleAdd{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleAdd));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleAddDescription", "新主題命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleAddDescription{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleAddDescription));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleQuery", "搜索命令"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleQuery{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(200), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleQuery));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureCommandTitleQueryDescription", "搜索命令描述"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumCommandTitleQueryDescription{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumCommandTitleQueryDescription));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle2", "2. 主題狀態"));
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEmptyTopic", "尚無跟貼"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationEmptyTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationEmptyTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationSolidTopic", "已有跟貼"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationSolidTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationSolidTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationHotTopic", "熱門帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationHotTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationHotTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationEliteTopic", "精華帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationEliteTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationEliteTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationTabooTopic", "違禁帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationTabooTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationTabooTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicStatusCustomizationStickyTopic", "置頂帖"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicStatusCustomizationStickyTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicStatusCustomizationStickyTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridNormal' colspan='2' {0}><b>{1}</b></td>\n", CommonHelper.TableCellBorderWidthStyle("BRL"), CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationSubTitle3", "3. 主題命令"));
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetEliteTopic", "設為精華"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicCommandSetEliteTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicCommandSetEliteTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetTabooTopic", "設為違禁"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicCommandSetTabooTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicCommandSetTabooTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureTopicCommandSetStickyTopic", "置頂"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
							mPortalInput.AddTextBox(new PortalTextBox(string.Format("ForumTopicCommandSetStickyTopic{0}", mForumCulture.Value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumTopicCommandSetStickyTopic));
							mForumMultiCultureElement.Append(mPortalInput.Render());
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("<tr>\n");
							mForumMultiCultureElement.AppendFormat("<td class='GridTitle' colspan='2' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
							mForumMultiCultureElement.AppendFormat("{0}\n", CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumCultureUiCustomizationDescription", "界面定制描述"));
							mForumMultiCultureElement.Append("</td>\n");
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("</td>\n");
							mForumMultiCultureElement.Append("</tr>\n");
							mForumMultiCultureElement.Append("</table>\n");
							mForumMultiCultureElement.AppendFormat("</div> \n");
							mForumMultiCultureElement.Append("</table>\n\n");
							// One tab body per culture, in the same order as the tab ids above.
							mForumCultureTabContent.Add(mForumMultiCultureElement.ToString());
						}
					}

					// Opens the inner strip on the thread culture's tab, using the same id
					// transform as the forum tab ids.
					PortalTab mForumCultureTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "ForumMultiCulture", mForumCultureTabID, mForumCultureTabText, mForumCultureTabToolTip, mForumCultureTabContent, string.Format("Forum{0}", Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()));
					mForumMultiCultureElementValue.Append(mForumCultureTab.Render());
					PortalRoundCornerGrid mForumContentDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumContentDescription", "論壇多語種内容描述"));
					mForumMultiCultureElementValue.Append(mForumContentDescription.Render());
					StringBuilder mForumContentValue= new StringBuilder("");
					mForumContentValue.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mForumContentValue.Append("<tr>\n");
					mForumContentValue.AppendFormat("<td class='GridNormal'>{0}</td>", mForumMultiCultureElementValue.ToString());
					mForumContentValue.Append("</tr>\n");
					mForumContentValue.Append("</table>\n\n");
					// Default outer tab for forums, passed again to the outer PortalTab below.
					mForumMultiCultureTabTabID.Add("ForumContent");
					mForumMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumContentTitle", "論壇内容"));
					mForumMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumContentTitle", "論壇内容"));
					mForumMultiCultureTabContent.Add(mForumContentValue.ToString());
					#endregion

					#region 论坛属性
					StringBuilder mForumPropertyValue = new StringBuilder("");
					mForumPropertyValue.AppendFormat("<table id='CommunityForum' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mForumPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumSerial", "序列號"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
					// The serial is rendered from the int field and parsed back from
					// textForumSerial.
					mPortalInput.AddTextBox(new PortalTextBox("ForumSerial", "GridNormalTextBox", "100%", true, new PortalTableElement("GridNormal", "100%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mSerial.ToString()));
					mForumPropertyValue.Append(mPortalInput.Render());
					mForumPropertyValue.Append("</tr>\n");
					mForumPropertyValue.Append("<tr>\n");
					// A blank forum name gets "f" plus the unique number. This value is also what
					// the hiddenForumName input carries below.
					if (mName.Trim().Length == 0)
						mName = string.Format("f{0}", UIHelper.GetUniqueNumber(UserName).ToString());
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumName", "名稱"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextBox(new PortalTextBox("ForumName", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(50), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mName));
					mForumPropertyValue.Append(mPortalInput.Render());
					mForumPropertyValue.Append("</tr>\n");
					mForumPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumModerator", "版主"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextBox(new PortalTextBox("ForumModerator", "GridNormalTextBox", "100%", new PortalMaxLengthValidator(1000), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mModerator));
					mForumPropertyValue.Append(mPortalInput.Render());
					mForumPropertyValue.Append("</tr>\n");
					mForumPropertyValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPublic", "公共"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					string mForumPublicChecked = "";
					// Same "true" test as for communities, for the ForumPublic checkbox.
					if (mPublic.Trim().ToLower() == "true".Trim().ToLower()) 
						mForumPublicChecked = "on";
					else
						mForumPublicChecked = "";
					mPortalInput.AddCheckBox(new PortalCheckBox("ForumPublic", "", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mForumPublicChecked));
					mForumPropertyValue.Append(mPortalInput.Render());
					mForumPropertyValue.Append("</tr>\n");
					mForumPropertyValue.Append("</table>\n\n");
					PortalRoundCornerGrid mForumPropertyDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumDescription", "論壇描述"));
					mForumPropertyValue.Append(mForumPropertyDescription.Render());
					mForumMultiCultureTabTabID.Add("ForumProperty");
					mForumMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPropertyTitle", "論壇屬性"));
					mForumMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPropertyTitle", "論壇屬性"));
					mForumMultiCultureTabContent.Add(mForumPropertyValue.ToString());
					#endregion

					#region 论坛权限
					StringBuilder mForumPermissionValue = new StringBuilder("");
					mForumPermissionValue.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					mForumPermissionValue.Append("<tr>\n");
					// Captions reuse the community resource keys, while the control names use the
					// Forum prefix that the collector expects.
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityReadPermission", "浏覽權限"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
					mPortalInput.AddTextArea(new PortalTextArea("ForumReadPermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR"), mReadPermission));
					mForumPermissionValue.Append(mPortalInput.Render());
					mForumPermissionValue.Append("</tr>\n");
					mForumPermissionValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityTopicWritePermission", "發帖權限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextArea(new PortalTextArea("ForumTopicWritePermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTopicWritePermission));
					mForumPermissionValue.Append(mPortalInput.Render());
					mForumPermissionValue.Append("</tr>\n");
					mForumPermissionValue.Append("<tr>\n");
					mPortalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityFollowUpWritePermission", "跟貼權限"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					mPortalInput.AddTextArea(new PortalTextArea("ForumFollowUpWritePermission", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFollowUpWritePermission));
					mForumPermissionValue.Append(mPortalInput.Render());
					mForumPermissionValue.Append("</tr>\n");
					mForumPermissionValue.Append("</table> \n\n");
					PortalRoundCornerGrid mForumPermissionDescription = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("CommunityUI_CS_Render_CommunityPermissionDescription", "論壇權限描述"));
					mForumPermissionValue.Append(mForumPermissionDescription.Render());
					mForumMultiCultureTabTabID.Add("ForumPermission");
					mForumMultiCultureTabText.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPermissionTitle", "論壇權限"));
					mForumMultiCultureTabToolTip.Add(CommonHelper.GetResourceString("CommunityUI_CS_Render_ForumPermissionTitle", "論壇權限"));
					mForumMultiCultureTabContent.Add(mForumPermissionValue.ToString());
					#endregion

					// Outer forum tabs: content, property, permission, opening on content.
					PortalTab mForumTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "Forum", mForumMultiCultureTabTabID, mForumMultiCultureTabText, mForumMultiCultureTabToolTip, mForumMultiCultureTabContent, "ForumContent");
					mRenderValue.Append(mForumTab.Render());
					mRenderValue.Append(Translation.TranslationCheckRender());
	
					if (mRedirectBack.Trim().Length==0)
						mCommunityUrl = CommonHelper.RedirectBack();
					else
						mCommunityUrl = mRedirectBack;
					// The return URL round-trips through its own hidden input under a
					// forum-specific name.
					mRenderValue.AppendFormat("<input type='hidden' name='hiddenForumRedirectBack' id='hiddenForumRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(mCommunityUrl));
					// Carries the name as rendered, including a freshly generated one. The
					// collector reads it back into ForumNameOld so callers can compare it with the
					// name that was submitted.
					mRenderValue.AppendFormat("<input type='hidden' name='hiddenForumName' id='hiddenForumName' value='{0}' />", CommonHelper.HtmlEscape(mName));

					break;	
				}

				mReturn = mRenderValue.ToString();
			}
			catch (System.Exception e)
			{
				// The exception is rethrown, so callers get either the full markup or an
				// exception, never a partial string.
				mReturn = "";  
				throw e;
			}

			return mReturn;
		}

		/// <summary>
		/// 方法 ResolveActionIndicatorTitle
		/// 解析操作指示标题。
		/// </summary>
		/// <param name="pParent">父级。int。</param>
		public void ResolveActionIndicatorTitle(int pParent)
		{
			// Any failure, including a database error, is swallowed and leaves
			// ActionIndicatorTitle as it was.
			try
			{
				// Only forums look up a title. Communities get theirs from DataBind.
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:
					break;
	
					case CommunityDirectoryEnum.Forum:

					#region 解析操作指示标题

					// pParent is sent as CommunityItem, so the rows returned are the parent
					// community's per-culture content, not the forum's.
					PortalHashTable mHash = new PortalHashTable("CommunityItem", pParent);

					ExecuteStoredProcedure mExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityContentSelect", mHash);
					System.Data.DataTable mDataTable = (System.Data.DataTable) mExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
	
					// Takes ActionIndicatorTitle from the first row whose culture equals the
					// thread culture, ignoring case. With no matching row the title is unchanged.
					if (mDataTable.Rows.Count >= 1)
					{
						foreach (System.Data.DataRow mDataRow in mDataTable.Rows)
							if (CommonHelper.ReplaceNullString(mDataRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
							{
								ActionIndicatorTitle = CommonHelper.ReplaceNullString(mDataRow["ActionIndicatorTitle"].ToString());
								break;
							}
					}

					#endregion

					break;
				}
			}
			catch {}
		}	

		/// <summary>
		/// 方法 RenderElement
		/// 生成元素，返回元素的 HTML 标签。
		/// </summary>
		/// <param name="pMainDirectoryName">Main directory 名称。string。</param>
		/// <param name="pElement">元素。string。</param>
		/// <param name="pCulture">语种。string。</param>
		/// <returns>string。元素的 HTML 标签。</returns>
		private string RenderElement(string pMainDirectoryName, string pElement, string pCulture)
		{
			StringBuilder mReturnValue= new StringBuilder("");

			try
			{
				// Tries every name of ClientImagesFormatEnum as a file extension. If stored files
				// exist in several formats, each one gets its own preview and delete control.
				ArrayList mClientImagesFormats = new ArrayList(Enum.GetNames(typeof(ClientImagesFormatEnum)));
				foreach (string mClientImagesFormat in mClientImagesFormats)
				{
					string mFile = "";
					// Unknown element names fall to the default case and are treated as the
					// inactive menu icon.
					switch (pElement.Trim())
					{
						case "ActiveMainMenuIcon":
						mFile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(pMainDirectoryName, mClientImagesFormat, pCulture));

						// Existence is checked on disk through MapPath. When no format exists the
						// method returns an empty string, which MultiCultureElement replaces with
						// a line break.
						if (File.Exists(HttpContext.Current.Server.MapPath(mFile)))
						{
							string mFileNaming = CommonHelper.ActiveMainMenuIconNaming(pMainDirectoryName, mClientImagesFormat, pCulture);
							// The delete confirmation is built for the bare file name, without the
							// logical path prefix.
							MaterialDeleteConfirm mMaterialDeleteConfirm = new MaterialDeleteConfirm(this.UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, mFileNaming, false);
							string mRenderDeclarationRender = mMaterialDeleteConfirm.Render();

							mReturnValue.Append("<br/>");
							// Element ids come from the file name without extension, with hyphens
							// turned into underscores, plus the format; for example ab-c.gif with
							// format gif gives divab_c_gifTool. The link reveals
							// divMaterialDeleteConfirm with the same suffix. The image's usemap
							// follows the same element-Map_culture pattern as the map text area.
							mReturnValue.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>", 
								Path.GetFileNameWithoutExtension(mFileNaming).Replace("-", "_"),
								mClientImagesFormat,
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
								CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
								mRenderDeclarationRender,
								CommonHelper.RenderClientImages(mFile, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
							mReturnValue.Append("<br/>");
						}
						break;

						case "Banner":
						// Shows the file of the layer currently selected for this culture in
						// BannerLayer, so switching layers changes which banner file is previewed.
						int mCurrentBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer, pCulture);
						mFile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(pMainDirectoryName, pCulture, mCurrentBannerLayer, mClientImagesFormat));
						if (File.Exists(HttpContext.Current.Server.MapPath(mFile)))
						{
							string mFileNaming = CommonHelper.BannerNaming(pMainDirectoryName, pCulture, mCurrentBannerLayer, mClientImagesFormat);
							MaterialDeleteConfirm mMaterialDeleteConfirm = new MaterialDeleteConfirm(this.UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, mFileNaming, false);
							string mRenderDeclarationRender = mMaterialDeleteConfirm.Render();

							// Takes the link target for the banner rotator options from
							// GlobalObject.SaveOptionUrl. A missing key yields null, which formats
							// as an empty href.
							string mBannerRotatorStyleLink = (string) GlobalObject.SaveOptionUrl["BannerRotatorStyle"];
							mReturnValue.Append("<br/>");
							mReturnValue.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}<br/><a class='GridNormal' href='{5}' title='{6}' target='_blank'>{7}</a></div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div><div id='divBannerTips_{8}' class='FadeoutTips PositionAbsolute'>{9}</div>{10}</div>", 
								Path.GetFileNameWithoutExtension(mFileNaming).Replace("-", "_"),
								mClientImagesFormat,
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
								CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
								mRenderDeclarationRender,
								mBannerRotatorStyleLink,
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOptionTips", "Banner 层播放选项")),
								CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOption", "选项"),
								pCulture,
								CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_BannerTips", "如果图片未刷新，请刷新页面"),
								CommonHelper.RenderClientImages(mFile, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
							mReturnValue.Append("<br/>");
							mReturnValue.Append("<script type='text/javascript'>													\n");
							mReturnValue.Append("<!-- <![CDATA[																		\n");
							// Tips div for this culture is faded out through ObjectFadeout with
							// 2000 as its second argument.
							mReturnValue.AppendFormat("ObjectFadeout(\"divBannerTips_{0}\",2000,\"block\");						\n", pCulture);
							mReturnValue.Append("// ]]> -->																		\n");
							mReturnValue.Append("</script>																		\n\n");
						}
						break;

						default:
						// The inactive icon file name uses the same directory name, format and
						// culture as the other cases.
						mFile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, mClientImagesFormat, pCulture));

						if (File.Exists(HttpContext.Current.Server.MapPath(mFile)))
						{
							string mFileNaming = CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, mClientImagesFormat, pCulture);
							MaterialDeleteConfirm mMaterialDeleteConfirm = new MaterialDeleteConfirm(this.UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, mFileNaming, false);
							string mRenderDeclarationRender = mMaterialDeleteConfirm.Render();

							mReturnValue.Append("<br/>");
							mReturnValue.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>", 
								Path.GetFileNameWithoutExtension(mFileNaming).Replace("-", "_"),
								mClientImagesFormat,
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
								CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
								mRenderDeclarationRender,
								CommonHelper.RenderClientImages(mFile, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
							mReturnValue.Append("<br/>");
						}
						break;
					}
				}
			}
			catch (System.Exception e)
			{
				// The exception is rethrown, so MultiCultureElement, which swallows errors, ends
				// up holding whatever it had built before this call.
				throw e;
			}

			return mReturnValue.ToString();
		}

		/// <summary>
		/// 方法 MultiCultureElement
		/// 生成多语种元素。
		/// </summary>
		/// <param name="pMainDirectoryName">Main directory 名称。string。</param>
		/// <param name="pElement">元素。string。</param>
		/// <param name="pElementTitle">元素标题。string。</param>
		/// <returns>string。社区，元素的 HTML 标签。</returns>		
		public string MultiCultureElement(string pMainDirectoryName, string pElement, string pElementTitle)
		{
			StringBuilder mReturn = new StringBuilder("");

			try
			{
				// Only the banner section can open expanded, and only when a layer string exists.
				// In that case it also gets the BannerLayer anchor that Render's bookmark script
				// jumps to.
				bool mExpand = false;
				if (pElement.Trim().ToLower() == "Banner".Trim().ToLower() && BannerLayer.Trim().Length > 0)
				{
					mExpand = true;
					mReturn.Append("<a name='BannerLayer' id='BannerLayer'></a>");
				}
				// The toggle key Element plus the element name pairs with the container div id
				// divContainerElement plus the element name written below, so each of the three
				// sections has its own toggle.
				string mGridTitle = string.Format("{0}<span class='SeparatorSL'>{1}</span>", CommonHelper.MoreLessButton(mClientImagesLogicalPath, string.Format("Element{0}", pElement), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打开"), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "关闭"), GridTypeEnum.GridTitle, mExpand), pElementTitle);
				mReturn.AppendFormat("<table {0}> \n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
				mReturn.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr> \n", mGridTitle);
				mReturn.Append("</table> \n\n");

				// Must use the same condition as mExpand, or the toggle icon would show the wrong
				// state for the container.
				string mContainerDisplay = "none";
				if (pElement.Trim().ToLower() == "Banner".Trim().ToLower() && BannerLayer.Trim().Length > 0)
					mContainerDisplay = "block";

				mReturn.AppendFormat("<div id='divContainerElement{0}' style='display:{1};'> \n", pElement, mContainerDisplay);
				mReturn.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='14'", CommonHelper.TableCellBorderWidthStyle("BRL"));
				ArrayList mTabTabID = new ArrayList();
				ArrayList mTabText = new ArrayList();
				ArrayList mTabToolTip = new ArrayList();
				ArrayList mTabContent = new ArrayList();
				// When no cultures are configured, the section renders an empty tab strip and no
				// file inputs, which also leaves nothing for the collector to read.
				ArrayList mCultures = CommonHelper.Cultures;
				if (mCultures != null)
				{
					foreach (DictionaryEntry mCultureEntry in mCultures)
					{
						string mCultureName = (string) mCultureEntry.Value;
						string mCultureText = (string) mCultureEntry.Key;
						// Tab id example: Banner with zh-TW gives Bannerzh_tw, matching the
						// default id built after the loop.
						mTabTabID.Add(string.Format("{0}{1}", pElement, mCultureName.Replace("-", "_").ToLower()));
						mTabText.Add(mCultureText);
						mTabToolTip.Add(mCultureText);

						StringBuilder mMultiCultureElement = new StringBuilder("");
						string mGridTitleHint = "";
						// Picks the legend image by element. Unknown names get the inactive-icon
						// legend.
						switch (pElement.Trim())
						{
							case "ActiveMainMenuIcon":
							mGridTitleHint = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementGridTitleActiveMainMenuIconLegendNaming());
							break;

							case "Banner":
							mGridTitleHint = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementGridTitleBannerLegendNaming());
							break;

							default:
							mGridTitleHint = string.Format("<img style='margin-right:10px;position:relative;top:2px;' src='{0}{1}' />", mClientImagesLogicalPath, CommonHelper.SystemElementGridTitleInActiveMainMenuIconLegendNaming());
							break;
						}
						string mMainMenuRenderOption = "";
						// When the MainMenuRenderOption setting is "4", icons (not banners) are
						// labelled as rendered as background images. The same test later switches
						// the help text and text area size.
						if (CommonHelper.GetOption("MainMenuRenderOption").Trim().ToLower() == "4" && pElement.Trim() != "Banner")
							mMainMenuRenderOption = string.Format(" ( {0} )", CommonHelper.GetResourceString("Element_UI_Render_MainMenuIconRenderAsTexture", "输出为背景图片"));
						string mResolveBannerLayer = "";
						int mCurrentBannerLayer = 0;
						if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
						{
							// The banner header shows this culture's layer strip, with the layer
							// count read from BannerMap for the culture.
							mCurrentBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer, mCultureName);
							mResolveBannerLayer = RenderBannerLayer(pMainDirectoryName, mCultureName, mCurrentBannerLayer, CommonHelper.BannerLayersResolve(mBannerMap, mCultureName), BannerLayer);
						}
						else
							mResolveBannerLayer = "";
						// Header table: legend, title, optional render note and culture text on
						// the left; the layer strip, empty for icons, on the right.
						PortalRoundCornerGrid mElementGridTitle = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, string.Format("<table {0}><tr><td style='width:30%;'>{1}<b>{2}</b>{3} - {4}</td><td>{5}</td></tr></table>", "width='100%' border='0' cellspacing='0' cellpadding='0'", mGridTitleHint, pElementTitle, mMainMenuRenderOption, mCultureText, mResolveBannerLayer));
						mMultiCultureElement.Append(mElementGridTitle.Render());

						mMultiCultureElement.AppendFormat("<table {0}><tr><td class='GridNormal' {1}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("BLR"));
						// File inputs are named file, element and culture, but the collector does
						// not read them by name. It reads Request.Files by position, so the number
						// and order of these inputs across the three sections matter.
						mMultiCultureElement.AppendFormat("<input class='GridNormalFile' type='file' name='file{0}{1}' id='file{0}{1}' /><br/>\n", pElement, mCultureName);
						string mRenderElement = RenderElement(pMainDirectoryName, pElement, mCultureName);
						if (mRenderElement.Trim().Length > 0)
							mMultiCultureElement.Append(mRenderElement);
						else
							mMultiCultureElement.Append("<br/>");
						string mMultiOption = "";
						string mMultiBannerContentLayerOption = "";
						// Prefills the map text area with this culture's stored map. For banners,
						// both the map and the content layer are narrowed to the current layer, so
						// each layer is edited separately.
						switch (pElement.Trim())
						{
							case "ActiveMainMenuIcon":
							mMultiOption = CommonHelper.MultiCultureOptionValueGet(mActiveMainMenuIconMap, mCultureName);
							break;

							case "Banner":
							mMultiOption = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(mBannerMap, mCultureName), mCurrentBannerLayer.ToString());

							mMultiBannerContentLayerOption = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.MultiCultureOptionValueGet(mBannerContentLayer, mCultureName), mCurrentBannerLayer.ToString());
							break;

							default:
							mMultiOption = CommonHelper.MultiCultureOptionValueGet(mInActiveMainMenuIconMap, mCultureName);
							break;
						}

						// Icons under render option "4" get a one-row area for the title offset.
						// Otherwise two rows are used for hotspot maps.
						int mTextareaRows = 2;
						if (CommonHelper.GetOption("MainMenuRenderOption").Trim().ToLower() == "4" && pElement.Trim() != "Banner")
						{
							mMultiCultureElement.AppendFormat("<span>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_MainMenuTitleOffset", "菜单文字位移"));
							mMultiCultureElement.AppendFormat("<img id='img{0}{1}Less' alt='{2}' title='{2}' style='display:none;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"img{0}{1}More\"),document.getElementById(\"div{0}{1}MainMenuTitleOffsetDescription\"),\"block\");' />", pElement.Trim(), mCultureName.Replace("-", "_"), CommonHelper.GetResourceString("Element_UI_Render_ShowMainMenuTitleOffsetDescription", "隐藏"), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal)));
							mMultiCultureElement.AppendFormat("<img id='img{0}{1}More' alt='{2}' title='{2}' style='display:inline;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}More\"),document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"div{0}{1}MainMenuTitleOffsetDescription\"),\"block\");' />", pElement.Trim(), mCultureName.Replace("-", "_"), CommonHelper.GetResourceString("Element_UI_Render_HideMainMenuTitleOffsetDescription", "显示"), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal)));
							mMultiCultureElement.AppendFormat("<div id='div{0}{1}MainMenuTitleOffsetDescription' style='display:none;'><span class='Code'>{2}</span></div>\n", pElement.Trim(), mCultureName.Replace("-", "_"), CommonHelper.GetResourceString("Element_UI_Render_MainMenuTitleOffsetDescription", "菜单文字位移说明"));

							mTextareaRows = 1;
						}
						else
						{
							string mBannerLink = "";
							if (pElement.Trim() == "Banner")
								mBannerLink = string.Format("<span class='Code'>{0}</span>", CommonHelper.GetResourceString("Element_UI_Render_MapAsUrl", "热点地图作为链接"));
							mMultiCultureElement.AppendFormat("<span>{0}</span>\n", CommonHelper.GetResourceString("Element_UI_Render_Map", "热点定义"));
							mMultiCultureElement.AppendFormat("<img id='img{0}{1}Less' alt='{2}' title='{2}' style='display:none;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"img{0}{1}More\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />", pElement.Trim(), mCultureName.Replace("-", "_"), CommonHelper.GetResourceString("Element_UI_MultiCultureElement_ShowMapDescription", "关闭"), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridNormal)));
							mMultiCultureElement.AppendFormat("<img id='img{0}{1}More' alt='{2}' title='{2}' style='display:inline;cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}{1}More\"),document.getElementById(\"img{0}{1}Less\"),document.getElementById(\"div{0}{1}MapDescription\"),\"block\");' />", pElement.Trim(), mCultureName.Replace("-", "_"), CommonHelper.GetResourceString("Element_UI_MultiCultureElement_HideMapDescription", "显示热点地图说明与示例"), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridNormal)));
							// The map help comes from UIHelper.GetBannerMapDescription for the
							// current user. Banners also get a note about using the map as a link.
							mMultiCultureElement.AppendFormat("<div id='div{0}{1}MapDescription' style='display:none;'><span class='Code'>{2}</span>{3}</div>\n", pElement.Trim(), mCultureName.Replace("-", "_"), UIHelper.GetBannerMapDescription(UserName), mBannerLink);

							mTextareaRows = 2;
						}
						PortalComponent.UI.PortalInput.PortalInput mPortalInput = new PortalComponent.UI.PortalInput.PortalInput();
						// The text area name is element, "Map_" and culture, for example
						// BannerMap_en-US. The collector reads it with a "text" prefix.
						mPortalInput.AddTextArea(new PortalTextArea(string.Format("{0}Map_{1}", pElement, mCultureName), "GridNormalTextBox", "100%", mTextareaRows, 40, mMultiOption));
						mMultiCultureElement.Append(mPortalInput.Render());
						if (pElement.Trim().ToLower() == "Banner".Trim().ToLower())
						{
							mMultiCultureElement.AppendFormat("<br/><br/><div>{0}</div>\n", CommonHelper.GetResourceString("Element_UI_Render_BannerContentLayer", "Banner上方内容层"));
							PortalComponent.UI.PortalInput.PortalInput mPortalInputBannerContentLayer = new PortalComponent.UI.PortalInput.PortalInput();
							// Banner only: eight-row area for this culture's content layer at the
							// current layer, read back as textBannerContentLayer plus the culture.
							mPortalInputBannerContentLayer.AddTextArea(new PortalTextArea(string.Format("{0}ContentLayer_{1}", pElement, mCultureName), "GridNormalTextBox", "100%", 8, 40, mMultiBannerContentLayerOption));
							mMultiCultureElement.Append(mPortalInputBannerContentLayer.Render());
						}
						mMultiCultureElement.Append("</td></tr></table>\n");

						mTabContent.Add(mMultiCultureElement.ToString());
					}
				}

				// Opens on the thread culture's tab, using the same transform as the tab ids.
				string mElementDefaultTabID = string.Format("{0}{1}", pElement, Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower());
				PortalTab mCultureTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, string.Format("{0}MultiCulture", pElement), mTabTabID, mTabText, mTabToolTip, mTabContent, mElementDefaultTabID);
				mReturn.Append(mCultureTab.Render());
				mReturn.Append("</td></tr></table> \n");
				mReturn.Append("</div> \n");
			}
			catch {}

			// Exceptions above are swallowed, so this may return a partly built section with open
			// tags when a helper fails.
			return mReturn.ToString();
		}
        
		/// <summary>
		/// 方法 RenderBannerLayer
		/// 生成 Banner 层。
		/// </summary>
		/// <param name="pMainDirectoryName">Main directory 名称。string。</param>
		/// <param name="pCurrentCulture">当前语种。string。</param>
		/// <param name="pCurrentBannerLayer">当前 Banner 层。int。</param>
		/// <param name="pCurrentBannerLayers">当前语种所包含 Banner 层的总数。int。</param>
		/// <param name="pBannerLayer">Banner 层字符串。string。</param>
		/// <returns>string。生成 Banner 层的 HTML。</returns>
		private string RenderBannerLayer(string pMainDirectoryName, string pCurrentCulture, int pCurrentBannerLayer, int pCurrentBannerLayers, string pBannerLayer)
		{
			StringBuilder mReturnValue= new StringBuilder("");

			try
			{
				// A culture with zero layers produces no strip at all.
				if (pCurrentBannerLayers > 0)
				{
					string mMainDirectoryNameScript = ScriptStringEscape(pMainDirectoryName);
					string mMainDirectoryNameHtml = CommonHelper.HtmlEscape(pMainDirectoryName);
					// Counts down, so the strip lists the highest layer number first and layer 1
					// last.
					for (int i = pCurrentBannerLayers; i >= 1; i--)
					{
						StringBuilder mFreeMenuContainer = new StringBuilder("");
						StringBuilder mFreeMenuIcon = new StringBuilder("");
						StringBuilder mFreeMenuBannerLayer = new StringBuilder("");
						// Menu element ids use the culture lower-cased with underscores plus the
						// layer number; zh-TW at layer 2 gives free_menu_icon_bannerlayer_zh_tw_2.
						// BannerLayerPaging in Render rebuilds this id, so both sides must keep
						// the same transform.
						string mShowFreeMenu = string.Format("show_free_menu(\"free_menu_icon_bannerlayer_{0}_{1}\",\"free_menu_panel_bannerlayer_{0}_{1}\",\"free_menu_panel_cell_bannerlayer_{0}_{1}\",\"{2}\");", pCurrentCulture.ToLower().Replace('-', '_'), i, ((Free_Menu_Type_Enum)Free_Menu_Type_Enum.BannerLayer).ToString().ToLower());
						string mHideFreeMenu = string.Format("hide_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), i);
						string mKeepFreeMenu = string.Format("keep_free_menu(\"free_menu_panel_bannerlayer_{0}_{1}\");", pCurrentCulture.ToLower().Replace('-', '_'), i);
						mFreeMenuIcon.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />", pCurrentCulture.ToLower().Replace('-', '_'), i, mShowFreeMenu, mHideFreeMenu, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "編輯菜單")), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_ibl.png"));
						// This icon is the one placed inside each layer button when the record
						// already exists. Hovering it opens the command panel built below.
						mFreeMenuBannerLayer.AppendFormat("<img class='free_menu_icon' id='free_menu_icon_bannerlayer_{0}_{1}' onmouseover='javascript:{2}'  onmouseout='javascript:{3}' alt='{4}' src='{5}eti/{6}' />", pCurrentCulture.ToLower().Replace('-', '_'), i, mShowFreeMenu, mHideFreeMenu, CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Menu_CS_FreeMenuIcon_Title", "編輯菜單")), CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape("fmi_abl.png"));
						string mBannerLayer = pBannerLayer;
						// Points every entry for this culture at layer i. Example: with i = 1,
						// "en-US:3" becomes "en-US:1". The match ignores case and escapes the
						// culture for the regex, and entries of other cultures are left alone.
						string mBannerLayerResolveBannerLayer2Delete = Regex.Replace(pBannerLayer, string.Format(@"{0}\:\d+", Regex.Escape(pCurrentCulture), i), string.Format("{0}:{1}", pCurrentCulture, i), RegexOptions.IgnoreCase);
						// Commands are encoded as the integer enum value, then culture, then
						// layer, joined by colons, and sent in the BannerLayerCommand query
						// parameter.
						string mBannerLayersDelete = string.Format("{0}:{1}:{2}", ((int) BannerLayerCommandEnum.Delete).ToString(), pCurrentCulture, i);
						string mBannerLayersAddIn = string.Format("{0}:{1}:{2}", ((int) BannerLayerCommandEnum.AddBefore).ToString(), pCurrentCulture, i);
						string mBannerLayersAddAfter = string.Format("{0}:{1}:{2}", ((int) BannerLayerCommandEnum.AddAfter).ToString(), pCurrentCulture, i);
						string mBannerLayersOrderUp = string.Format("{0}:{1}:{2}", ((int) BannerLayerCommandEnum.OrderUp).ToString(), pCurrentCulture, i);
						string mBannerLayersOrderDown = string.Format("{0}:{1}:{2}", ((int) BannerLayerCommandEnum.OrderDown).ToString(), pCurrentCulture, i);
						// The edit URL switches the view to layer i and keeps the current string
						// as BannerLayer2Save. The collector names a posted banner file by the
						// layer in BannerLayer2Save, so an upload is saved for the layer that was
						// on screen, not for the one being opened.
						string mFreeMenuBannerLayerEditImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayerResolveBannerLayer2Delete), HttpContext.Current.Server.UrlEncode(mBannerLayer)));
						// The structural commands keep both layer strings unchanged and add the
						// command. All URLs end at #UiBookmark so the reloaded page returns to the
						// editor.
						string mFreeMenuBannerLayerDeleteImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}&BannerLayerCommand={5}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayersDelete)));
						string mFreeMenuBannerLayerAddBeforeImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}&BannerLayerCommand={5}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayersAddIn)));
						string mFreeMenuBannerLayerAddAfterImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}&BannerLayerCommand={5}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayersAddAfter)));
						string mFreeMenuBannerLayerRaiseImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}&BannerLayerCommand={5}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayersOrderUp)));
						string mFreeMenuBannerLayerLowerImgUrl = string.Format("javascript:BannerLayerPaging(\"{0}\",\"{1}\",{2},\"{3}\");", mMainDirectoryNameScript, pCurrentCulture.Replace('-', '_'), i, string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}&BannerLayerCommand={5}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayer), HttpContext.Current.Server.UrlEncode(mBannerLayersOrderDown)));
						// Style used for greyed-out menu entries that cannot be clicked.
						string mBannerLayerDisabledColor = "style='-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);zoom:1;'";
						mFreeMenuContainer.AppendFormat("<table class='free_menu_panel_bannerlayer_center' id='free_menu_panel_bannerlayer_{0}_{1}' cellspacing='0' cellpadding='0' onmouseover='javascript:{2}' onmouseout='javascript:{3}'><tr><td class='free_menu_panel_bannerlayer_center' id='free_menu_panel_cell_bannerlayer_{0}_{1}'>", pCurrentCulture.ToLower().Replace('-', '_'), i, mKeepFreeMenu, mHideFreeMenu);
						mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", mFreeMenuBannerLayerEditImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_EditDescription", "修改當前 Banner 層"));
						// Delete is offered only when the culture has more than one layer, so the
						// last layer cannot be removed from this menu.
						if (pCurrentBannerLayers > 1)
							mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", mFreeMenuBannerLayerDeleteImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "刪除當前 Banner 層"));
						else
							mFreeMenuContainer.AppendFormat("<span {0}>{1}</span><br/>", mBannerLayerDisabledColor, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_DeleteDescription", "刪除當前 Banner 層"));
						mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", mFreeMenuBannerLayerAddBeforeImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddBeforeDescription", "在當前 Banner 層前新增層"));
						mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", mFreeMenuBannerLayerAddAfterImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_AddAfterDescription", "在當前 Banner 層後新增層"));
						mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a><br/>", mFreeMenuBannerLayerRaiseImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderUpDescription", "將當前 Banner 層前移"));
						mFreeMenuContainer.AppendFormat("<a class='free_menu' href='{0}'>{1}</a>", mFreeMenuBannerLayerLowerImgUrl, CommonHelper.GetResourceString("Element_UI_Render_BannerLayerTool_OrderDownDescription", "將當前 Banner 層後移"));
						mFreeMenuContainer.AppendFormat("</td></tr></table>");
						string mBannerLayerCss = "BannerLayer";
						// Highlights the selected layer. When the culture's current layer resolves
						// to 0, layer 1 is highlighted, so one button is always marked when layers
						// exist.
						if (i == pCurrentBannerLayer || (i == 1 && pCurrentBannerLayer == 0))
							mBannerLayerCss = "BannerLayer BannerLayerActive";
						string mBannerLayer2Save = pBannerLayer;
						// Same rewrite as the edit URL: the view moves to layer i while the string
						// shown now is kept as the one to save.
						string mBannerLayerResolveBannerLayer2Save = Regex.Replace(pBannerLayer, string.Format(@"{0}\:\d+", Regex.Escape(pCurrentCulture), i), string.Format("{0}:{1}", pCurrentCulture, i), RegexOptions.IgnoreCase);
						string mShowCommunitySaveOptionUrl = string.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&FromTree=False&BannerLayer={3}&BannerLayer2Save={4}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Modify), HttpContext.Current.Server.UrlEncode(mCommunityDirectory.ToString()), mCommunityItem.ToString(), HttpContext.Current.Server.UrlEncode(mBannerLayerResolveBannerLayer2Save), HttpContext.Current.Server.UrlEncode(mBannerLayer2Save));
						// A record not yet loaded or posted (Title is null) gets plain numbered
						// buttons with no command menu. Otherwise each button also carries the
						// hover menu icon and its panel.
						if (mTitle == null)
							mReturnValue.AppendFormat("<div class='{0}' id='divBannerlayer{1}{2}{3}' onclick='javascript:BannerLayerPaging(\"{6}\",\"{2}\",{3},\"{4}\");'><span id='spanBannerLayer{1}{2}{3}'>{3}</span><img id='imgBannerLayerWait{1}{2}{3}' src='{5}images/wait.gif' style='margin-top:1px;display:none;'/></div>", mBannerLayerCss, mMainDirectoryNameHtml, pCurrentCulture.Replace('-', '_'), i, mShowCommunitySaveOptionUrl, BaseUrl, mMainDirectoryNameScript);
						else
							mReturnValue.AppendFormat("<div class='{0}' id='divBannerlayer{1}{2}{3}' onclick='javascript:BannerLayerPaging(\"{10}\",\"{2}\",{3},\"{4}\");' onmouseover='javascript:{8}'  onmouseout='javascript:{9}'><span id='spanBannerLayer{1}{2}{3}'>{3}</span><img id='imgBannerLayerWait{1}{2}{3}' src='{5}images/wait.gif' style='margin-top:1px;display:none;'/>{6}</div>{7}", mBannerLayerCss, mMainDirectoryNameHtml, pCurrentCulture.Replace('-', '_'), i, mShowCommunitySaveOptionUrl, BaseUrl, mFreeMenuBannerLayer.ToString(), mFreeMenuContainer.ToString(), mShowFreeMenu, mHideFreeMenu, mMainDirectoryNameScript);
					}
				}
			}
			catch {}

			return mReturnValue.ToString();
		}

		/// <summary>
		/// Writes every character other than an ASCII letter, digit or underscore as a \uXXXX
		/// escape, so the value can sit inside a quoted script string within an HTML attribute.
		/// </summary>
		private static string ScriptStringEscape(string pValue)
		{
			StringBuilder mEscaped = new StringBuilder("");
			foreach (char mChar in pValue)
				if ((mChar >= 'a' && mChar <= 'z') || (mChar >= 'A' && mChar <= 'Z') || (mChar >= '0' && mChar <= '9') || mChar == '_')
					mEscaped.Append(mChar);
				else
					mEscaped.AppendFormat("\\u{0:x4}", (int) mChar);
			return mEscaped.ToString();
		}

		/// <summary>
		/// 方法 BuildStoredProcedureParameterValues
		/// 从提交的表单构建名称-值对，以备提交到服务器。
		/// </summary>
		/// <returns>名称-值对。PortalHashTable。</returns>
        public PortalHashTable BuildStoredProcedureParameterValues()
		{
			// Reads only the current request's form and files. Nothing here checks that the post
			// came from the form Render produced.
			HttpRequest mRequest = HttpContext.Current.Request;
			PortalHashTable mReturn = new PortalHashTable();

			#region 多语种素材

			// Per-culture map texts are collected in Hashtables keyed by culture value and turned
			// into single strings after the loops.
			Hashtable mCommunityInActiveMainMenuIconMap = new Hashtable();
			Hashtable mCommunityActiveMainMenuIconMap = new Hashtable();
			Hashtable mCommunityBannerMap = new Hashtable();
			Hashtable mCommunityBannerContentLayer = new Hashtable();
			// Upload lists are built in local lists and assigned to the fields only once all three
			// loops have finished.
			ArrayList mBackupInActiveMainMenuIcon = new ArrayList();
			ArrayList mBackupActiveMainMenuIcon = new ArrayList();
			ArrayList mBackupBanner = new ArrayList();
			ArrayList mBackupInActiveMainMenuIconName = new ArrayList();
			ArrayList mBackupActiveMainMenuIconName = new ArrayList();
			ArrayList mBackupBannerName = new ArrayList();

			#endregion

			switch (mCommunityDirectory)
			{
				case CommunityDirectoryEnum.Community:
				// Posted banner files are named by the layer in BannerLayer2Save, so it needs a
				// value before the banner loop resolves layers.
				if (BannerLayer2Save.Trim().Length == 0)
					BannerLayer2Save = CommonHelper.BannerLayerInitialization();
				mSerial = CommonHelper.ReplaceNullInt(mRequest.Form["textCommunitySerial"]);
				mName = CommonHelper.ReplaceNullString(mRequest.Form["textCommunityName"]).Trim();
				mModerator = CommonHelper.ReplaceNullString(mRequest.Form["textCommunityModerator"]).Trim();
				// Browsers post "on" for a ticked checkbox and omit unticked ones, so a missing
				// key counts as not public.
				if (CommonHelper.ReplaceNullString(mRequest.Form["checkCommunityPublic"]).Trim().ToLower() == "on".Trim().ToLower()) 
					mPublic = "true"; 
				else 
					mPublic = "false";
 
				// Uploads are taken by position: with N cultures, inputs 0 to N-1 are inactive
				// icons, N to 2N-1 active icons, and 2N to 3N-1 banners, the order
				// MultiCultureElement emits them in Render.
				HttpFileCollection mHttpFileCollection = mRequest.Files;
				ArrayList mInActiveMainMenuIconMapCultures = CommonHelper.Cultures;
				if (mInActiveMainMenuIconMapCultures != null)
				{
					for (int i = 0; i <= mInActiveMainMenuIconMapCultures.Count - 1; i++)
					{
						HttpPostedFile mInActiveMainMenuIconMapPostedFile = null;
						// Only reads when the collection holds at least N files. An input with
						// zero length or an empty file name, which is how an unused file box is
						// posted, counts as no upload.
						if (mHttpFileCollection != null)
							if (mHttpFileCollection.Count >= mInActiveMainMenuIconMapCultures.Count)
								if (mHttpFileCollection[0 * mInActiveMainMenuIconMapCultures.Count + i].ContentLength > 0 && mHttpFileCollection[0 * mInActiveMainMenuIconMapCultures.Count + i].FileName != "")
									mInActiveMainMenuIconMapPostedFile = mHttpFileCollection[ 0 * mInActiveMainMenuIconMapCultures.Count + i];
								else
									mInActiveMainMenuIconMapPostedFile = null;
							else
								mInActiveMainMenuIconMapPostedFile = null;
						else
							mInActiveMainMenuIconMapPostedFile = null;

						// A file with an unsupported extension, or any file when the name is not a
						// valid file name, is dropped and treated as not uploaded.
						if (mInActiveMainMenuIconMapPostedFile != null && !IsClientImageUpload(mName, mInActiveMainMenuIconMapPostedFile))
							mInActiveMainMenuIconMapPostedFile = null;

						// Hashtable.Add throws on a duplicate key, so two configured cultures with
						// the same value would make this method throw.
						mCommunityInActiveMainMenuIconMap.Add(((DictionaryEntry) mInActiveMainMenuIconMapCultures[i]).Value, CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textInActiveMainMenuIconMap_{0}", ((DictionaryEntry) mInActiveMainMenuIconMapCultures[i]).Value)]).Trim());

						mBackupInActiveMainMenuIcon.Add(mInActiveMainMenuIconMapPostedFile);
						// The target path keeps the upload's own extension without the dot, so the
						// stored file's format follows the uploaded file.
						if (mInActiveMainMenuIconMapPostedFile != null)
							mBackupInActiveMainMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(mName, Path.GetExtension(mInActiveMainMenuIconMapPostedFile.FileName).Replace(".", ""), (string) ((DictionaryEntry) mInActiveMainMenuIconMapCultures[i]).Value)));
						else
							mBackupInActiveMainMenuIconName.Add("");
					}
				}

				ArrayList mActiveMainMenuIconMapCultures = CommonHelper.Cultures;
				if (mActiveMainMenuIconMapCultures != null)
				{
					for (int i = 0; i <= mActiveMainMenuIconMapCultures.Count - 1; i++)
					{
						HttpPostedFile mActiveMainMenuIconPostedFile = null;
						// Second block: with 3 cultures, the active icon for culture index 1 is
						// Files[3 + 1] = Files[4], and the guard requires at least 6 files.
						if (mHttpFileCollection != null)
							if (mHttpFileCollection.Count >= 2 * mActiveMainMenuIconMapCultures.Count)
								if (mHttpFileCollection[ 1 * mActiveMainMenuIconMapCultures.Count + i].ContentLength > 0 && mHttpFileCollection[ 1 * mActiveMainMenuIconMapCultures.Count + i].FileName != "")
									mActiveMainMenuIconPostedFile = mHttpFileCollection[ 1 * mActiveMainMenuIconMapCultures.Count + i];
								else
									mActiveMainMenuIconPostedFile = null;
							else
								mActiveMainMenuIconPostedFile = null;
						else
							mActiveMainMenuIconPostedFile = null;
                        
						if (mActiveMainMenuIconPostedFile != null && !IsClientImageUpload(mName, mActiveMainMenuIconPostedFile))
							mActiveMainMenuIconPostedFile = null;

						mCommunityActiveMainMenuIconMap.Add(((DictionaryEntry) mActiveMainMenuIconMapCultures[i]).Value, CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textActiveMainMenuIconMap_{0}", ((DictionaryEntry) mActiveMainMenuIconMapCultures[i]).Value)]).Trim());

						mBackupActiveMainMenuIcon.Add(mActiveMainMenuIconPostedFile);
						if (mActiveMainMenuIconPostedFile != null)
							mBackupActiveMainMenuIconName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(mName, Path.GetExtension(mActiveMainMenuIconPostedFile.FileName).Replace(".", ""), (string) ((DictionaryEntry) mActiveMainMenuIconMapCultures[i]).Value)));
						else
							mBackupActiveMainMenuIconName.Add("");
					}
				}

				ArrayList mBannerCultures = CommonHelper.Cultures;
				if (mBannerCultures != null)
				{
					for (int i = 0; i <= mBannerCultures.Count - 1; i++)
					{
						HttpPostedFile mBannerPostedFile = null;
						// Third block: with 3 cultures, the banner for culture index 2 is Files[6
						// + 2] = Files[8], and the guard requires at least 9 files.
						if (mHttpFileCollection != null)
							if (mHttpFileCollection.Count >= 3 * mBannerCultures.Count)
								if (mHttpFileCollection[ 2 * mBannerCultures.Count + i].ContentLength > 0 && mHttpFileCollection[ 2 * mBannerCultures.Count + i].FileName != "")
									mBannerPostedFile = mHttpFileCollection[ 2 * mBannerCultures.Count + i];
								else
									mBannerPostedFile = null;
							else
								mBannerPostedFile = null;
						else
							mBannerPostedFile = null;

						if (mBannerPostedFile != null && !IsClientImageUpload(mName, mBannerPostedFile))
							mBannerPostedFile = null;

						mBackupBanner.Add(mBannerPostedFile);
						string mBannerCulture = (string) ((DictionaryEntry) mBannerCultures[i]).Value;
						mCommunityBannerMap.Add(mBannerCulture, CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textBannerMap_{0}", mBannerCulture)]).Trim());
						mCommunityBannerContentLayer.Add(mBannerCulture, CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textBannerContentLayer_{0}", mBannerCulture)]).Trim());
						// Resolves the layer from the string that was on screen, so the banner
						// file name matches the layer being saved, not the one being opened next.
						int mResolveBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer2Save, mBannerCulture);
						if (mBannerPostedFile != null)
							mBackupBannerName.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mName, mBannerCulture, mResolveBannerLayer, Path.GetExtension(mBannerPostedFile.FileName).Replace(".", ""))));
						else
							mBackupBannerName.Add("");
					}
				}

				// Each Hashtable of culture texts becomes one multi-culture string in the format
				// DataBind later reads back.
				mInActiveMainMenuIconMap = CommonHelper.MultiCultureOptionValueBuild(mCommunityInActiveMainMenuIconMap);
				mActiveMainMenuIconMap = CommonHelper.MultiCultureOptionValueBuild(mCommunityActiveMainMenuIconMap);
				mBannerMap = CommonHelper.MultiCultureOptionValueBuild(mCommunityBannerMap);
				mBannerContentLayer = CommonHelper.MultiCultureOptionValueBuild(mCommunityBannerContentLayer);

				// The upload and target-name lists stay index-aligned with CommonHelper.Cultures,
				// with null and "" in the slots where nothing was uploaded.
				mInActiveMainMenuIcon = mBackupInActiveMainMenuIcon;
				mActiveMainMenuIcon = mBackupActiveMainMenuIcon;
				mBanner = mBackupBanner;
				mInActiveMainMenuIconName = mBackupInActiveMainMenuIconName;
				mActiveMainMenuIconName = mBackupActiveMainMenuIconName;
				mBannerName = mBackupBannerName;

				// Replaces every per-culture list with new ones, so this post fully overwrites
				// anything DataBind loaded.
				mCulture = new ArrayList();
				mTitle = new ArrayList();
				mDescription = new ArrayList();
				mHidden = new ArrayList();
				mCommandTitleTaskList = new ArrayList();
				mCommandTitleTaskListDescription = new ArrayList();
				mCommandTitleAdd = new ArrayList();
				mCommandTitleAddDescription = new ArrayList();
				mCommandTitleQuery = new ArrayList();
				mCommandTitleQueryDescription = new ArrayList();
				mTopicStatusCustomizationEmptyTopic = new ArrayList();
				mTopicStatusCustomizationSolidTopic = new ArrayList();
				mTopicStatusCustomizationHotTopic = new ArrayList();
				mTopicStatusCustomizationEliteTopic = new ArrayList();
				mTopicStatusCustomizationTabooTopic = new ArrayList();
				mTopicStatusCustomizationStickyTopic = new ArrayList();
				mTopicCommandSetEliteTopic = new ArrayList();
				mTopicCommandSetTabooTopic = new ArrayList();
				mTopicCommandSetStickyTopic = new ArrayList();
				// Appends in CommonHelper.Cultures order, so index i of every list, including
				// Culture, refers to the same culture.
				foreach (DictionaryEntry mCultureEntry in CommonHelper.Cultures)
				{
					string mMultiCulture = (string) mCultureEntry.Value;
					mTitle.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTitle{0}", mMultiCulture)]).Trim());
					mDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleTaskList.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleTaskList{0}", mMultiCulture)]).Trim());
					mCommandTitleTaskListDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleTaskListDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleAdd.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleAdd{0}", mMultiCulture)]).Trim());
					mCommandTitleAddDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleAddDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleQuery.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleQuery{0}", mMultiCulture)]).Trim());
					mCommandTitleQueryDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityCommandTitleQueryDescription{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationEmptyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationEmptyTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationSolidTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationSolidTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationHotTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationHotTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationEliteTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationEliteTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationTabooTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationTabooTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationStickyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicStatusCustomizationStickyTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetEliteTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicCommandSetEliteTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetTabooTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicCommandSetTabooTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetStickyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textCommunityTopicCommandSetStickyTopic{0}", mMultiCulture)]).Trim());
					// Stored as a boxed bool because Render later unboxes it with a cast.
					if (CommonHelper.ReplaceNullString(mRequest.Form[string.Format("checkCommunityHidden{0}", mMultiCulture)]).Trim().ToLower() == "on".Trim().ToLower()) 
						mHidden.Add(true); 
					else 
						mHidden.Add(false);
					// The culture value is trimmed, so Render's trimmed comparison finds the entry
					// for this culture.
					mCulture.Add(mMultiCulture.Trim());
				}

				// Each text list is replaced by the list that
				// Translation.SimplifiedChineseTraditionalChineseConvert returns. Hidden and
				// Culture are not passed through it.
				mTitle = Translation.SimplifiedChineseTraditionalChineseConvert(mTitle);
				mDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mDescription);
				mCommandTitleTaskList = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleTaskList);
				mCommandTitleTaskListDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleTaskListDescription);
				mCommandTitleAdd = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleAdd);
				mCommandTitleAddDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleAddDescription);
				mCommandTitleQuery = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleQuery);
				mCommandTitleQueryDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleQueryDescription);
				mTopicStatusCustomizationEmptyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationEmptyTopic);
				mTopicStatusCustomizationSolidTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationSolidTopic);
				mTopicStatusCustomizationHotTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationHotTopic);
				mTopicStatusCustomizationEliteTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationEliteTopic);
				mTopicStatusCustomizationTabooTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationTabooTopic);
				mTopicStatusCustomizationStickyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationStickyTopic);
				mTopicCommandSetEliteTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetEliteTopic);
				mTopicCommandSetTabooTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetTabooTopic);
				mTopicCommandSetStickyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetStickyTopic);

				// Permissions and the return URL are read after trimming, with missing keys turned
				// into strings by ReplaceNullString.
				mReadPermission = CommonHelper.ReplaceNullString(mRequest.Form["textCommunityReadPermission"]).Trim();
				mTopicWritePermission = CommonHelper.ReplaceNullString(mRequest.Form["textCommunityTopicWritePermission"]).Trim();
				mFollowUpWritePermission = CommonHelper.ReplaceNullString(mRequest.Form["textCommunityFollowUpWritePermission"]).Trim();
                mRedirectBack = CommonHelper.ReplaceNullString(mRequest.Form["hiddenCommunityRedirectBack"]).Trim();

				// The returned table holds only scalar and map values. The per-culture texts and
				// uploads stay in the fields for the caller to use.
				mReturn.Add("Serial", mSerial);
				mReturn.Add("Name", mName);
				mReturn.Add("Moderator", mModerator);
				mReturn.Add("Public", mPublic);
				mReturn.Add("InActiveMainMenuIconMap", mInActiveMainMenuIconMap);
				mReturn.Add("ActiveMainMenuIconMap", mActiveMainMenuIconMap);
				mReturn.Add("BannerMap", mBannerMap);
				mReturn.Add("BannerContentLayer", mBannerContentLayer);
				mReturn.Add("ReadPermission", mReadPermission);
				mReturn.Add("TopicWritePermission", mTopicWritePermission);
				mReturn.Add("FollowUpWritePermission", mFollowUpWritePermission);

				break;

				// Forums read the same kinds of values under Forum-prefixed names, with no files,
				// maps or banner layers.
				case CommunityDirectoryEnum.Forum:
				mSerial = CommonHelper.ReplaceNullInt(mRequest.Form["textForumSerial"]);
				mName = CommonHelper.ReplaceNullString(mRequest.Form["textForumName"]).Trim();
				mModerator = CommonHelper.ReplaceNullString(mRequest.Form["textForumModerator"]).Trim();
				if (CommonHelper.ReplaceNullString(mRequest.Form["checkForumPublic"]).Trim().ToLower() == "on".Trim().ToLower()) 
					mPublic = "true"; 
				else 
					mPublic = "false";
			
				#region 多语种
				// Same full replacement and culture-order alignment as the community branch.
				mTitle = new ArrayList();
				mDescription = new ArrayList();
				mHidden = new ArrayList();
				mCulture = new ArrayList();
				mCommandTitleTaskList = new ArrayList();
				mCommandTitleTaskListDescription = new ArrayList();
				mCommandTitleAdd = new ArrayList();
				mCommandTitleAddDescription = new ArrayList();
				mCommandTitleQuery = new ArrayList();
				mCommandTitleQueryDescription = new ArrayList();
				mTopicStatusCustomizationEmptyTopic = new ArrayList();
				mTopicStatusCustomizationSolidTopic = new ArrayList();
				mTopicStatusCustomizationHotTopic = new ArrayList();
				mTopicStatusCustomizationEliteTopic = new ArrayList();
				mTopicStatusCustomizationTabooTopic = new ArrayList();
				mTopicStatusCustomizationStickyTopic = new ArrayList();
				mTopicCommandSetEliteTopic = new ArrayList();
				mTopicCommandSetTabooTopic = new ArrayList();
				mTopicCommandSetStickyTopic = new ArrayList();
				foreach (DictionaryEntry mCultureEntry in CommonHelper.Cultures)
				{
					string mMultiCulture = (string) mCultureEntry.Value;
					mTitle.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTitle{0}", mMultiCulture)]).Trim());
					mDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleTaskList.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleTaskList{0}", mMultiCulture)]).Trim());
					mCommandTitleTaskListDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleTaskListDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleAdd.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleAdd{0}", mMultiCulture)]).Trim());
					mCommandTitleAddDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleAddDescription{0}", mMultiCulture)]).Trim());
					mCommandTitleQuery.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleQuery{0}", mMultiCulture)]).Trim());
					mCommandTitleQueryDescription.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumCommandTitleQueryDescription{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationEmptyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationEmptyTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationSolidTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationSolidTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationHotTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationHotTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationEliteTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationEliteTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationTabooTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationTabooTopic{0}", mMultiCulture)]).Trim());
					mTopicStatusCustomizationStickyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicStatusCustomizationStickyTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetEliteTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicCommandSetEliteTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetTabooTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicCommandSetTabooTopic{0}", mMultiCulture)]).Trim());
					mTopicCommandSetStickyTopic.Add(CommonHelper.ReplaceNullString(mRequest.Form[string.Format("textForumTopicCommandSetStickyTopic{0}", mMultiCulture)]).Trim());
					// Same boxed-bool rule as the community branch, read from checkForumHidden
					// plus the culture.
					if (CommonHelper.ReplaceNullString(mRequest.Form[string.Format("checkForumHidden{0}", mMultiCulture)]).Trim().ToLower() == "on".Trim().ToLower()) 
						mHidden.Add(true); 
					else 
						mHidden.Add(false);
					mCulture.Add(mMultiCulture.Trim());
				}
				// Same text conversion as for communities, applied to every text list but not to
				// Hidden or Culture.
				mTitle = Translation.SimplifiedChineseTraditionalChineseConvert(mTitle);
				mDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mDescription);
				mCommandTitleTaskList = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleTaskList);
				mCommandTitleTaskListDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleTaskListDescription);
				mCommandTitleAdd = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleAdd);
				mCommandTitleAddDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleAddDescription);
				mCommandTitleQuery = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleQuery);
				mCommandTitleQueryDescription = Translation.SimplifiedChineseTraditionalChineseConvert(mCommandTitleQueryDescription);
				mTopicStatusCustomizationEmptyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationEmptyTopic);
				mTopicStatusCustomizationSolidTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationSolidTopic);
				mTopicStatusCustomizationHotTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationHotTopic);
				mTopicStatusCustomizationEliteTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationEliteTopic);
				mTopicStatusCustomizationTabooTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationTabooTopic);
				mTopicStatusCustomizationStickyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicStatusCustomizationStickyTopic);
				mTopicCommandSetEliteTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetEliteTopic);
				mTopicCommandSetTabooTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetTabooTopic);
				mTopicCommandSetStickyTopic = Translation.SimplifiedChineseTraditionalChineseConvert(mTopicCommandSetStickyTopic);
				#endregion

				mReadPermission = CommonHelper.ReplaceNullString(mRequest.Form["textForumReadPermission"]).Trim();
				mTopicWritePermission = CommonHelper.ReplaceNullString(mRequest.Form["textForumTopicWritePermission"]).Trim();
				mFollowUpWritePermission = CommonHelper.ReplaceNullString(mRequest.Form["textForumFollowUpWritePermission"]).Trim();
                mRedirectBack = CommonHelper.ReplaceNullString(mRequest.Form["hiddenForumRedirectBack"]).Trim();

				// ForumName is the submitted name, and ForumNameOld is the name Render put into
				// hiddenForumName. They differ when the name was edited on the form.
				ForumName = mName;
				ForumNameOld = CommonHelper.ReplaceNullString(mRequest.Form["hiddenForumName"]).Trim();

				// The forum table has no map keys, only serial, name, moderator, public and the
				// three permissions.
				mReturn.Add("Serial", mSerial);
				mReturn.Add("Name", mName);
				mReturn.Add("Moderator", mModerator);
				mReturn.Add("Public", mPublic);
				mReturn.Add("ReadPermission", mReadPermission);
				mReturn.Add("TopicWritePermission", mTopicWritePermission);
				mReturn.Add("FollowUpWritePermission", mFollowUpWritePermission);

				break;
			}

			return mReturn;
		}

		/// <summary>
		/// 方法 IsClientImageUpload
		/// 判断上传文件的名称与格式是否可用于客户端图像。
		/// </summary>
		/// <param name="pName">名称。string。</param>
		/// <param name="pPostedFile">上传文件。HttpPostedFile。</param>
		/// <returns>bool。</returns>
		private static bool IsClientImageUpload(string pName, HttpPostedFile pPostedFile)
		{
			// The name becomes part of the stored file name, so a null name or one with characters
			// from Path.GetInvalidFileNameChars rejects every upload.
			if (pName == null || pName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				return false;
			// Example: photo.Gif gives Gif. The comparison below ignores case, so it matches an
			// enum name spelled gif.
			string mExtension = Path.GetExtension(pPostedFile.FileName).Replace(".", "");
			// Accepts only extensions that are names of ClientImagesFormatEnum, the same set
			// RenderElement searches when previewing stored files.
			foreach (string mClientImagesFormat in Enum.GetNames(typeof(ClientImagesFormatEnum)))
				if (string.Equals(mClientImagesFormat, mExtension, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		/// <summary>
		/// 方法 DataBind
		/// 该方法是从数据库中为界面字段，依次绑定每个字段的属性。
		/// </summary>
        public void DataBind()
		{
			try
			{
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:

					#region 社区

					#region 社区

					// Both community queries are keyed by CommunityItem.
					PortalHashTable mCommunityHash = new PortalHashTable("CommunityItem", mCommunityItem);

					ExecuteStoredProcedure mCommunityExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunitySelect", mCommunityHash);
					DataTable mCommunityDataTable = (DataTable) mCommunityExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

					// Only the first row is used. With no row, the scalar fields keep their
					// current values.
					if (mCommunityDataTable.Rows.Count >= 1)
					{
						DataRow mCommunityDataRow = mCommunityDataTable.Rows[0];

						// A DBNull column becomes an empty string through ToString before
						// ReplaceNullString or ReplaceNullInt sees it.
						mSerial = CommonHelper.ReplaceNullInt(mCommunityDataRow["Serial"].ToString());
						mName = CommonHelper.ReplaceNullString(mCommunityDataRow["Name"].ToString());
						mModerator = CommonHelper.ReplaceNullString(mCommunityDataRow["Moderator"].ToString());
						// Communities fall back to "false" for an empty Public column. Forums use
						// "true".
						mPublic = CommonHelper.ReplaceNullString(mCommunityDataRow["Public"].ToString(), "false");
						mInActiveMainMenuIconMap = CommonHelper.ReplaceNullString(mCommunityDataRow["InActiveMainMenuIconMap"].ToString());
						mActiveMainMenuIconMap = CommonHelper.ReplaceNullString(mCommunityDataRow["ActiveMainMenuIconMap"].ToString());
						mBannerMap = CommonHelper.ReplaceNullString(mCommunityDataRow["BannerMap"].ToString());
						mBannerContentLayer = CommonHelper.ReplaceNullString(mCommunityDataRow["BannerContentLayer"].ToString());
						mReadPermission = CommonHelper.ReplaceNullString(mCommunityDataRow["ReadPermission"].ToString());
						mTopicWritePermission = CommonHelper.ReplaceNullString(mCommunityDataRow["TopicWritePermission"].ToString());
						mFollowUpWritePermission = CommonHelper.ReplaceNullString(mCommunityDataRow["FollowUpWritePermission"].ToString());
					}
					#endregion

					#region 社区内容

					PortalHashTable mCommunityContentHash = new PortalHashTable("CommunityItem", mCommunityItem);

					ExecuteStoredProcedure mCommunityContentExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityContentSelect", mCommunityContentHash);
					DataTable mCommunityContentDataTable = (DataTable) mCommunityContentExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

					// The lists are replaced even when no content rows come back. They are then
					// empty but not null, so Render shows the "editing" header and uses defaults
					// for every culture.
					mCulture = new ArrayList();
					mTitle = new ArrayList();
					mDescription = new ArrayList();
					mHidden = new ArrayList();
					mCommandTitleTaskList = new ArrayList();
					mCommandTitleTaskListDescription = new ArrayList();
					mCommandTitleAdd = new ArrayList();
					mCommandTitleAddDescription = new ArrayList();
					mCommandTitleQuery = new ArrayList();
					mCommandTitleQueryDescription = new ArrayList();
					mTopicStatusCustomizationEmptyTopic = new ArrayList();
					mTopicStatusCustomizationSolidTopic = new ArrayList();
					mTopicStatusCustomizationHotTopic = new ArrayList();
					mTopicStatusCustomizationEliteTopic = new ArrayList();
					mTopicStatusCustomizationTabooTopic = new ArrayList();
					mTopicStatusCustomizationStickyTopic = new ArrayList();
					mTopicCommandSetEliteTopic = new ArrayList();
					mTopicCommandSetTabooTopic = new ArrayList();
					mTopicCommandSetStickyTopic = new ArrayList();
					if (mCommunityContentDataTable.Rows.Count >= 1)
					{
						// One entry is appended to every list per row, keeping index i aligned
						// across all lists for row i.
						foreach (DataRow mCommunityContentDataRow in mCommunityContentDataTable.Rows)
						{
							mCulture.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["Culture"].ToString()));
							mTitle.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["Title"].ToString()));
							mDescription.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["Description"].ToString()));
							// Stored as bool through ReplaceNullBool with false as the fallback,
							// matching the cast Render applies.
							mHidden.Add(CommonHelper.ReplaceNullBool(mCommunityContentDataRow["Hidden"].ToString(), false));
							mCommandTitleTaskList.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleTaskList"].ToString()));
							mCommandTitleTaskListDescription.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleTaskListDescription"].ToString()));
							mCommandTitleAdd.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleAdd"].ToString()));
							mCommandTitleAddDescription.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleAddDescription"].ToString()));
							mCommandTitleQuery.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleQuery"].ToString()));
							mCommandTitleQueryDescription.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["CommandTitleQueryDescription"].ToString()));
							mTopicStatusCustomizationEmptyTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationEmptyTopic"].ToString()));
							mTopicStatusCustomizationSolidTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationSolidTopic"].ToString()));
							mTopicStatusCustomizationHotTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationHotTopic"].ToString()));
							mTopicStatusCustomizationEliteTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationEliteTopic"].ToString()));
							mTopicStatusCustomizationTabooTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationTabooTopic"].ToString()));
							mTopicStatusCustomizationStickyTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicStatusCustomizationStickyTopic"].ToString()));
							mTopicCommandSetEliteTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicCommandSetEliteTopic"].ToString()));
							mTopicCommandSetTabooTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicCommandSetTabooTopic"].ToString()));
							mTopicCommandSetStickyTopic.Add(CommonHelper.ReplaceNullString(mCommunityContentDataRow["TopicCommandSetStickyTopic"].ToString()));

							// There is no break, so if several rows match the thread culture, the
							// last one sets the header title.
							if (CommonHelper.ReplaceNullString(mCommunityContentDataRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
								ActionIndicatorTitle = CommonHelper.ReplaceNullString(mCommunityContentDataRow["ActionIndicatorTitle"].ToString());
						}
					}
					#endregion

					#endregion

					break;

					case CommunityDirectoryEnum.Forum:

					#region 社区

					#region 论坛

					// The forum header row is looked up by CommunityItem, but the content query
					// below passes the same value as ForumItem.
					PortalHashTable mForumHash = new PortalHashTable("CommunityItem", mCommunityItem);

					ExecuteStoredProcedure mForumExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumSelect", mForumHash);
					DataTable mForumDataTable = (DataTable) mForumExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

					if (mForumDataTable.Rows.Count >= 1)
					{
						DataRow mForumDataRow = mForumDataTable.Rows[0];

						mSerial = CommonHelper.ReplaceNullInt(mForumDataRow["Serial"].ToString());
						mName = CommonHelper.ReplaceNullString(mForumDataRow["Name"].ToString());
						mModerator = CommonHelper.ReplaceNullString(mForumDataRow["Moderator"].ToString());
						// Forums fall back to "true" for an empty Public column.
						mPublic = CommonHelper.ReplaceNullString(mForumDataRow["Public"].ToString(), "true");
						mReadPermission = CommonHelper.ReplaceNullString(mForumDataRow["ReadPermission"].ToString());
						mTopicWritePermission = CommonHelper.ReplaceNullString(mForumDataRow["TopicWritePermission"].ToString());
						mFollowUpWritePermission = CommonHelper.ReplaceNullString(mForumDataRow["FollowUpWritePermission"].ToString());
					}
					#endregion

					#region 论坛内容

					PortalHashTable mForumContentHash = new PortalHashTable("ForumItem", mCommunityItem);

					ExecuteStoredProcedure mForumContentExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ForumContentSelect", mForumContentHash);
					DataTable mForumContentDataTable = (DataTable) mForumContentExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

					// Same full replacement as the community branch, so an empty result still
					// leaves non-null, empty lists.
					mCulture = new ArrayList();
					mTitle = new ArrayList();
					mDescription = new ArrayList();
					mHidden = new ArrayList();
					mCommandTitleTaskList = new ArrayList();
					mCommandTitleTaskListDescription = new ArrayList();
					mCommandTitleAdd = new ArrayList();
					mCommandTitleAddDescription = new ArrayList();
					mCommandTitleQuery = new ArrayList();
					mCommandTitleQueryDescription = new ArrayList();
					mTopicStatusCustomizationEmptyTopic = new ArrayList();
					mTopicStatusCustomizationSolidTopic = new ArrayList();
					mTopicStatusCustomizationHotTopic = new ArrayList();
					mTopicStatusCustomizationEliteTopic = new ArrayList();
					mTopicStatusCustomizationTabooTopic = new ArrayList();
					mTopicStatusCustomizationStickyTopic = new ArrayList();
					mTopicCommandSetEliteTopic = new ArrayList();
					mTopicCommandSetTabooTopic = new ArrayList();
					mTopicCommandSetStickyTopic = new ArrayList();
					if (mForumContentDataTable.Rows.Count >= 1)
					{
						// Same per-row append, which keeps the forum lists aligned with Culture.
						foreach (DataRow mForumContentDataRow in mForumContentDataTable.Rows)
						{
							mCulture.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["Culture"].ToString()));
							mTitle.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["Title"].ToString()));
							mDescription.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["Description"].ToString()));
							mHidden.Add(CommonHelper.ReplaceNullBool(mForumContentDataRow["Hidden"].ToString(), false));
							mCommandTitleTaskList.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleTaskList"].ToString()));
							mCommandTitleTaskListDescription.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleTaskListDescription"].ToString()));
							mCommandTitleAdd.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleAdd"].ToString()));
							mCommandTitleAddDescription.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleAddDescription"].ToString()));
							mCommandTitleQuery.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleQuery"].ToString()));
							mCommandTitleQueryDescription.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["CommandTitleQueryDescription"].ToString()));
							mTopicStatusCustomizationEmptyTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationEmptyTopic"].ToString()));
							mTopicStatusCustomizationSolidTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationSolidTopic"].ToString()));
							mTopicStatusCustomizationHotTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationHotTopic"].ToString()));
							mTopicStatusCustomizationEliteTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationEliteTopic"].ToString()));
							mTopicStatusCustomizationTabooTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationTabooTopic"].ToString()));
							mTopicStatusCustomizationStickyTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicStatusCustomizationStickyTopic"].ToString()));
							mTopicCommandSetEliteTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicCommandSetEliteTopic"].ToString()));
							mTopicCommandSetTabooTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicCommandSetTabooTopic"].ToString()));
							mTopicCommandSetStickyTopic.Add(CommonHelper.ReplaceNullString(mForumContentDataRow["TopicCommandSetStickyTopic"].ToString()));

							// The last row matching the thread culture sets the header title.
							if (CommonHelper.ReplaceNullString(mForumContentDataRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
								ActionIndicatorTitle = CommonHelper.ReplaceNullString(mForumContentDataRow["ActionIndicatorTitle"].ToString());
						}
					}
					#endregion

					#endregion

					break;
				}
			}
			catch (System.Exception e)
			{
				// The exception is rethrown, so a failed query leaves any fields already assigned
				// in place and reaches the caller.
				throw e;
			}
		}

		/// <summary>
		/// 方法 CurrentSerialBind
		/// 计算当前序列号。
		/// </summary>
		/// <param name="pParent">社区父级。int。</param>
		public void CurrentSerialBind(int pParent)
		{
			try
			{
				switch (mCommunityDirectory)
				{
					case CommunityDirectoryEnum.Community:

					#region 社区

					// Communities always ask with Parent 0, so pParent is not used in this branch.
					PortalHashTable mCommunityPortalHashTable = new PortalHashTable("CommunityDirectory", CommunityDirectoryEnum.Community.ToString());
					mCommunityPortalHashTable.Add("Parent", 0);
					// Serial is sent as null, and the result is read from the Serial key of the
					// Hashtable the call returns.
					mCommunityPortalHashTable.Add("Serial", null);

					ExecuteStoredProcedure mCommunityExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityCurrentSerial", mCommunityPortalHashTable);
					Hashtable mCommunityCommunityHashTable = (Hashtable) mCommunityExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

					// When the call returns null, the serial keeps its previous value, 1 for a new
					// instance.
					if (mCommunityCommunityHashTable != null)
						mSerial = CommonHelper.ReplaceNullInt(mCommunityCommunityHashTable["Serial"].ToString());
					#endregion

					break;

					case CommunityDirectoryEnum.Forum:

					#region 论坛

					// Forums are numbered within the given parent community, passed as Parent.
					PortalHashTable mForumPortalHashTable = new PortalHashTable("CommunityDirectory", CommunityDirectoryEnum.Forum.ToString());
					mForumPortalHashTable.Add("Parent", pParent);
					mForumPortalHashTable.Add("Serial", null);

					ExecuteStoredProcedure mForumExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityCurrentSerial", mForumPortalHashTable);
					Hashtable mForumCommunityHashTable = (Hashtable) mForumExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

					// Same null guard as the community branch. A null result leaves the serial
					// unchanged.
					if (mForumCommunityHashTable != null)
						mSerial = CommonHelper.ReplaceNullInt(mForumCommunityHashTable["Serial"].ToString());
					#endregion

					break;
				}
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}
		#endregion
	}
}
