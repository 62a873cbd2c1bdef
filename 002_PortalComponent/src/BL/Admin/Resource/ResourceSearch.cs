/*
 * Builds the HTML for a resource search results page and, separately, returns the matched files as
 * a list. Execute decides the search criteria first: when the keyword is blank it takes them from
 * a SearchResourceUI object, otherwise from the fields set by the constructors or properties. It
 * then runs one of two stored procedures, keeps only rows whose files exist on disk, and renders
 * each through RenderThumbnail. Around the results it adds a header or knowledge template, paging
 * links that carry the whole state in the query string, an optional search reference panel built
 * by RenderSearchReferenceCustomize, CSS and client scripts. GetResult runs the same query without
 * the UI fallback. When Dialogue is false, Execute reads Menu.UserAdminEditor, so Menu has to be
 * assigned before the call in that mode.
 */
using System;
using System.IO;
using System.Collections;
using System.Web;
using System.Threading;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;

namespace PortalComponent.BL.Admin.Resource
{
	/// <summary>
	/// ResourceSearch 的摘要说明。
	/// </summary>
	public class ResourceSearch : PortalComponentBase
	{
		/// <summary>
		/// 前端资源搜索类构造函数
		/// </summary>
		public ResourceSearch()
		{
		}

		/// <summary>
		/// 前端资源搜索类构造函数
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pBaseUrl">相对路径的基路径</param>
		/// <param name="pThisContextPage">当前上下文页</param>
		/// <param name="pClientImagesLogicalPath">网站前端源文件分类图标逻辑路径</param>
		/// <param name="pResourceLogicalPath">资源目录逻辑路径</param>
		/// <param name="pDialogue">是否在编辑器弹出窗口中显示</param>
		/// <param name="pLightboxView">是否启用LIGHTBOX方式</param>
		/// <param name="pRenderInfo">是否在缩略图下方显示文件信息</param>
		/// <param name="pRenderDownload">是否在缩略图下方显示下载链接</param>
		/// <param name="pRenderEmbed">是否在缩略图下方显示内容嵌入</param>
		/// <param name="pRenderSearchUI">是否输出搜索界面</param>
		/// <param name="pJumpToContent">搜索结果输出完毕后，自动跳转至内容位置，以内容输出开始位置的锚点区分</param>
		/// <param name="pIncludeKnowledgeTreeInNavigationTab">自动包含目录树于导航选项卡中</param>
		/// <param name="pSR_Title">资源标题</param>
		/// <param name="pSR_KnowledgeTemplate">搜索结果模板目录名称</param>
		/// <param name="pSR_Thumb_Width">缩略图宽度</param>
		/// <param name="pSR_Thumb_Height">缩略图高度</param>
		/// <param name="pSR_Thumb_Border_Width">缩略图边界宽度</param>
		/// <param name="pSR_Thumb_Border_Color">缩略图边界颜色</param>
		/// <param name="pSR_Thumb_Border_Color_Hover">缩略图加亮边界颜色</param>
		/// <param name="pSR_Thumb_Margin_Right">缩略图水平间距</param>
		/// <param name="pSR_Thumb_Margin_Bottom">缩略图垂直间距</param>
		/// <param name="pSR_Show_Resource_Name">是否显示资源名称</param>
		/// <param name="pSR_Show_Resource_Summary">是否显示资源概述</param>
		/// <param name="pSR_Show_Resource_Tool">是否显示资源工具</param>
		/// <param name="pSR_Show_Resource_Summary_Over_Thumb">是否在缩略图上浮动显示资源概述</param>
		/// <param name="pSR_Resource_Name_Font_Color">资源名称字体颜色</param>
		/// <param name="pSR_Resource_Summary_Font_Color">资源概述字体颜色</param>
		/// <param name="pSR_Resource_Tool_Font_Color">资源工具字体颜色</param>
		/// <param name="pSR_Resource_Tool_Hover_Font_Color">资源工具加亮字体颜色</param>
		public ResourceSearch(string pUserName,string pBaseUrl,string pThisContextPage,
			string pClientImagesLogicalPath,string pResourceLogicalPath,
			bool pDialogue,bool pLightboxView,bool pRenderInfo,bool pRenderDownload,bool pRenderEmbed,
			bool pRenderSearchUI,bool pJumpToContent,bool pIncludeKnowledgeTreeInNavigationTab,
			string pSR_Title,string pSR_KnowledgeTemplate,
			int pSR_Thumb_Width,int pSR_Thumb_Height,
			int pSR_Thumb_Border_Width,
			string pSR_Thumb_Border_Color,string pSR_Thumb_Border_Color_Hover,
			int pSR_Thumb_Margin_Right,int pSR_Thumb_Margin_Bottom,
			bool pSR_Show_Resource_Name,bool pSR_Show_Resource_Summary,bool pSR_Show_Resource_Summary_Over_Thumb,bool pSR_Show_Resource_Tool,
			string pSR_Resource_Name_Font_Color,string pSR_Resource_Summary_Font_Color,string pSR_Resource_Tool_Font_Color,string pSR_Resource_Tool_Hover_Font_Color)
		{
			// Fills only the display settings. The search criteria keep their field initializers:
			// FileName search, FileDate DESC ordering, page 1, PageSize 0 and subdirectories
			// included. The keyword is also empty, so Execute will take its criteria from the
			// search UI unless Keyword is set afterwards.
			UserName										= pUserName;
			BaseUrl											= pBaseUrl;
			ThisContextPage									= pThisContextPage;

			// These two logical paths are stored as given. The images path is later handed to the
			// paging control and the more/less button.
			mClientImagesLogicalPath						= pClientImagesLogicalPath;
			mResourceLogicalPath							= pResourceLogicalPath;
			// Dialogue is the main switch of the renderer. It selects radio-button thumbnails, the
			// tinyMCE callback script and plain CSS rules in place of the sized, linked layout
			// used on normal pages.
			mDialogue										= pDialogue;
			mLightboxView									= pLightboxView;
			mRenderInfo										= pRenderInfo;
			mRenderDownload									= pRenderDownload;
			mRenderEmbed									= pRenderEmbed;
			mRenderSearchUI									= pRenderSearchUI;
			mJumpToContent									= pJumpToContent;
			mIncludeKnowledgeTreeInNavigationTab			= pIncludeKnowledgeTreeInNavigationTab;

			// The SR_ values set the look of the result grid. They are also written back into
			// paging and reference URLs, so a page built from those URLs renders the same way.
			mSR_Title										= pSR_Title;
			mSR_KnowledgeTemplate							= pSR_KnowledgeTemplate;
			mSR_Thumb_Width									= pSR_Thumb_Width;
			mSR_Thumb_Height								= pSR_Thumb_Height;
			mSR_Thumb_Border_Width							= pSR_Thumb_Border_Width;
			mSR_Thumb_Border_Color							= pSR_Thumb_Border_Color;
			mSR_Thumb_Border_Color_Hover					= pSR_Thumb_Border_Color_Hover;
			mSR_Thumb_Margin_Right							= pSR_Thumb_Margin_Right;
			mSR_Thumb_Margin_Bottom							= pSR_Thumb_Margin_Bottom;
			mSR_Show_Resource_Name							= pSR_Show_Resource_Name;
			mSR_Show_Resource_Summary						= pSR_Show_Resource_Summary;
			mSR_Show_Resource_Summary_Over_Thumb			= pSR_Show_Resource_Summary_Over_Thumb;
			mSR_Show_Resource_Tool							= pSR_Show_Resource_Tool;
			mSR_Resource_Name_Font_Color					= pSR_Resource_Name_Font_Color;
			mSR_Resource_Summary_Font_Color					= pSR_Resource_Summary_Font_Color;
			mSR_Resource_Tool_Font_Color					= pSR_Resource_Tool_Font_Color;
			mSR_Resource_Tool_Hover_Font_Color				= pSR_Resource_Tool_Hover_Font_Color;
			
		}

		/// <summary>
		/// 前端资源搜索类构造函数
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pBaseUrl">相对路径的基路径</param>
		/// <param name="pThisContextPage">当前上下文页Url</param>
		/// <param name="pClientImagesLogicalPath">网站前端源文件分类图标逻辑路径</param>
		/// <param name="pResourceLogicalPath">资源目录逻辑路径</param>
		/// <param name="pDialogue">是否在编辑器弹出窗口中显示</param>
		/// <param name="pLightboxView">是否启用Lightbox方式</param>
		/// <param name="pRenderInfo">是否在缩略图下方显示文件信息</param>
		/// <param name="pRenderDownload">是否在缩略图下方显示下载链接</param>
		/// <param name="pRenderEmbed">是否在缩略图下方显示内容嵌入</param>
		/// <param name="pRenderSearchUI">是否输出搜索界面</param>
		/// <param name="pJumpToContent">搜索结果输出完毕后，自动跳转至内容位置，以内容输出开始位置的锚点区分</param>
		/// <param name="pIncludeKnowledgeTreeInNavigationTab">自动包含目录树于导航选项卡中</param>
		/// <param name="pSR_Title">搜索结果标题报头设置</param>
		/// <param name="pSR_KnowledgeTemplate">搜索结果模板目录名称</param>
		/// <param name="pSR_Thumb_Width">缩略图宽度</param>
		/// <param name="pSR_Thumb_Height">缩略图高度</param>
		/// <param name="pSR_Thumb_Border_Width">缩略图边界宽度</param>
		/// <param name="pSR_Thumb_Border_Color">缩略图边界颜色</param>
		/// <param name="pSR_Thumb_Border_Color_Hover">缩略图加亮边界颜色</param>
		/// <param name="pSR_Thumb_Margin_Right">缩略图水平间距</param>
		/// <param name="pSR_Thumb_Margin_Bottom">缩略图垂直间距</param>
		/// <param name="pSR_Show_Resource_Name">是否显示资源名称</param>
		/// <param name="pSR_Show_Resource_Summary">是否显示资源概述</param>
		/// <param name="pSR_Show_Resource_Tool">是否显示资源工具</param>
		/// <param name="pSR_Show_Resource_Summary_Over_Thumb">是否在缩略图上浮动显示资源概述</param>
		/// <param name="pSR_Resource_Name_Font_Color">资源名称字体颜色</param>
		/// <param name="pSR_Resource_Summary_Font_Color">资源概述字体颜色</param>
		/// <param name="pSR_Resource_Tool_Font_Color">资源工具字体颜色</param>
		/// <param name="pSR_Resource_Tool_Hover_Font_Color">资源工具加亮字体颜色</param>
		/// <param name="pKeyword">关键字</param>
		/// <param name="pResourceSearchType">搜索类型</param>
		/// <param name="pShowPreview">是否显示预览</param>
		/// <param name="pSearchDirectory">搜索目录</param>
		/// <param name="pIncludeSubdirectory">是否搜索子目录</param>
		/// <param name="pOrderBy">排序字段</param>
		/// <param name="pOrderByOrder">排序顺序</param>
		/// <param name="pToken">标识检索树节点的加密字符串,须参照数据库Resources表[Token]字段值,用以确定检索的起始节点</param>
		/// <param name="pPageSize">每页搜索结果数</param>
		/// <param name="pCurrentPage">当前页</param>
		public ResourceSearch(string pUserName,string pBaseUrl,string pThisContextPage,
			string pClientImagesLogicalPath,string pResourceLogicalPath,
			bool pDialogue,bool pLightboxView,bool pRenderInfo,bool pRenderDownload,bool pRenderEmbed,
			bool pRenderSearchUI,bool pJumpToContent,bool pIncludeKnowledgeTreeInNavigationTab,
			string pSR_Title,string pSR_KnowledgeTemplate,
			int pSR_Thumb_Width,int pSR_Thumb_Height,
			int pSR_Thumb_Border_Width,
			string pSR_Thumb_Border_Color,string pSR_Thumb_Border_Color_Hover,
			int pSR_Thumb_Margin_Right,int pSR_Thumb_Margin_Bottom,
			bool pSR_Show_Resource_Name,bool pSR_Show_Resource_Summary,bool pSR_Show_Resource_Summary_Over_Thumb,bool pSR_Show_Resource_Tool,
			string pSR_Resource_Name_Font_Color,string pSR_Resource_Summary_Font_Color,string pSR_Resource_Tool_Font_Color,string pSR_Resource_Tool_Hover_Font_Color,
			string pKeyword,ResourceSearchTypeEnum pResourceSearchType,bool pShowPreview,
			string pSearchDirectory,bool pIncludeSubdirectory,string pOrderBy,string pOrderByOrder,
			string pToken,int pPageSize,int pCurrentPage)
			:this(pUserName,pBaseUrl,pThisContextPage,
			pClientImagesLogicalPath,pResourceLogicalPath,
			pDialogue,pLightboxView,pRenderInfo,pRenderDownload,pRenderEmbed,
			pRenderSearchUI,pJumpToContent,pIncludeKnowledgeTreeInNavigationTab,
			pSR_Title,pSR_KnowledgeTemplate,
			pSR_Thumb_Width,pSR_Thumb_Height,
			pSR_Thumb_Border_Width,
			pSR_Thumb_Border_Color,pSR_Thumb_Border_Color_Hover,
			pSR_Thumb_Margin_Right,pSR_Thumb_Margin_Bottom,
			pSR_Show_Resource_Name,pSR_Show_Resource_Summary,pSR_Show_Resource_Summary_Over_Thumb,pSR_Show_Resource_Tool,
			pSR_Resource_Name_Font_Color,pSR_Resource_Summary_Font_Color,pSR_Resource_Tool_Font_Color,pSR_Resource_Tool_Hover_Font_Color)
		{
			// The base constructor has already set every display field. This body adds the search
			// criteria and paging, so an instance built this way runs a keyword search straight
			// away instead of falling back to the search UI.
			mKeyword										= pKeyword;
			mResourceSearchType								= pResourceSearchType;
			mShowPreview									= pShowPreview;
			mSearchDirectory								= pSearchDirectory;
			mIncludeSubdirectory							= pIncludeSubdirectory;
			mOrderBy										= pOrderBy;
			mOrderByOrder									= pOrderByOrder;
			mToken											= pToken;
			mPageSize										= pPageSize;
			mCurrentPage									= pCurrentPage;
		}

		/// <summary>
		/// 前端资源搜索类构造函数
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pBaseUrl">相对路径的基路径</param>
		/// <param name="pThisContextPage">当前上下文页</param>
		/// <param name="pClientImagesLogicalPath">网站前端源文件分类图标逻辑路径</param>
		/// <param name="pResourceLogicalPath">资源目录逻辑路径</param>
		/// <param name="pKeyword">关键字</param>
		/// <param name="pResourceSearchType">搜索类型</param>
		/// <param name="pSearchDirectory">搜索目录</param>
		/// <param name="pIncludeSubdirectory">是否搜索子目录</param>
		/// <param name="pOrderBy">排序字段</param>
		/// <param name="pOrderByOrder">排序顺序</param>
		/// <param name="pToken">标识检索树节点的加密字符串,须参照数据库Resources表[Token]字段值,用以确定检索的起始节点</param>
		/// <param name="pPageSize">每页搜索结果数</param>
		/// <param name="pCurrentPage">当前页</param>
		public ResourceSearch(string pUserName,string pBaseUrl,string pThisContextPage,
			string pClientImagesLogicalPath,string pResourceLogicalPath,
			string pKeyword,ResourceSearchTypeEnum pResourceSearchType,
			string pSearchDirectory,bool pIncludeSubdirectory,string pOrderBy,string pOrderByOrder,
			string pToken,int pPageSize,int pCurrentPage)
		{
			// Does not chain to the display constructor, so every display setting keeps its
			// initializer. For example, LightboxView stays true, Dialogue false, ShowPreview
			// false, thumbnail size comes from the ThumbnailWidth/ThumbnailHeight options, and
			// colours come from the grid options.
			UserName										= pUserName;
			BaseUrl											= pBaseUrl;
			ThisContextPage									= pThisContextPage;

			mClientImagesLogicalPath						= pClientImagesLogicalPath;
			mResourceLogicalPath							= pResourceLogicalPath;
			mKeyword										= pKeyword;
			mResourceSearchType								= pResourceSearchType;
			mSearchDirectory								= pSearchDirectory;
			mIncludeSubdirectory							= pIncludeSubdirectory;
			mOrderBy										= pOrderBy;
			mOrderByOrder									= pOrderByOrder;
			mToken											= pToken;
			mPageSize										= pPageSize;
			mCurrentPage									= pCurrentPage;
		}

		/// <summary>
		/// Passed on to UI.Paging and to CommonHelper.MoreLessButton as the base for their icon
		/// images.
		/// </summary>
		private string mClientImagesLogicalPath="";
		/// <summary>
		/// 网站前端源文件分类图标逻辑路径
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get
			{
				return mClientImagesLogicalPath;
			}

			set
			{
				mClientImagesLogicalPath=value;
			}
		}

		private string mResourceLogicalPath="";
		/// <summary>
		/// 资源目录逻辑路径
		/// </summary>
		public string ResourceLogicalPath
		{
			get
			{
				return mResourceLogicalPath;
			}

			set
			{
				mResourceLogicalPath=value;
			}
		}

		/// <summary>
		/// Execute uses this for two things. A blank value (after Trim) makes it pull all criteria
		/// from SearchResourceUI. Otherwise it is sent as the FileName or Tag parameter, depending
		/// on ResourceSearchType.
		/// </summary>
		private string mKeyword="";
		/// <summary>
		/// 关键字
		/// </summary>
		public string Keyword
		{
			get
			{
				return mKeyword;
			}

			set
			{
				mKeyword=value;
			}
		}

		/// <summary>
		/// FileName selects the ResourcesQueryByFileName procedure. Any other enum value falls to
		/// the else branch and selects ResourcesQueryByTag.
		/// </summary>
		private ResourceSearchTypeEnum mResourceSearchType=ResourceSearchTypeEnum.FileName;
		/// <summary>
		/// 搜索类型
		/// </summary>
		public ResourceSearchTypeEnum ResourceSearchType
		{
			get
			{
				return mResourceSearchType;
			}

			set
			{
				mResourceSearchType=value;
			}
		}

		/// <summary>
		/// When true, Execute emits the divPreview popup and working
		/// ShowPreview/KeepPreview/HidePreview scripts. When false, it emits empty stubs of the
		/// same names so the thumbnail mouse handlers still resolve.
		/// </summary>
		private bool mShowPreview=false;
		/// <summary>
		/// 是否显示预览
		/// </summary>
		public bool ShowPreview
		{
			get
			{
				return mShowPreview;
			}

			set
			{
				mShowPreview=value;
			}
		}

		/// <summary>
		/// Before it reaches the stored procedure the value is trimmed of "/" by PathTrim and a
		/// single "/" is appended. URLs carry it URL-encoded in its raw form.
		/// </summary>
		private string mSearchDirectory="";
		/// <summary>
		/// 搜索目录
		/// </summary>
		public string SearchDirectory
		{
			get
			{
				return mSearchDirectory;
			}

			set
			{
				mSearchDirectory=value;
			}
		}

		/// <summary>
		/// Passed straight to the stored procedure as IncludeSubdirectory. How it narrows the
		/// search is decided there.
		/// </summary>
		private bool mIncludeSubdirectory=true;
		/// <summary>
		/// 是否搜索子目录
		/// </summary>
		public bool IncludeSubdirectory
		{
			get
			{
				return mIncludeSubdirectory;
			}

			set
			{
				mIncludeSubdirectory=value;
			}
		}

		/// <summary>
		/// The column name is passed to the procedure unchanged. It is URL-encoded only when copied
		/// into paging and reference links.
		/// </summary>
		private string mOrderBy="FileDate";
		/// <summary>
		/// 排序字段
		/// </summary>
		public string OrderBy
		{
			get
			{
				return mOrderBy;
			}

			set
			{
				mOrderBy=value;
			}
		}

		/// <summary>
		/// Sort direction text, "DESC" by default, forwarded exactly like OrderBy.
		/// </summary>
		private string mOrderByOrder="DESC";
		/// <summary>
		/// 排序顺序
		/// </summary>
		public string OrderByOrder
		{
			get
			{
				return mOrderByOrder;
			}

			set
			{
				mOrderByOrder=value;
			}
		}

		/// <summary>
		/// Handed to SearchResourceUI when the keyword is blank and read back afterwards. It is
		/// appended as &amp;Token= (URL-encoded in paging and reference links) only when non-blank,
		/// so an empty token adds nothing to any URL.
		/// </summary>
		private string mToken="";
		/// <summary>
		/// 标识检索树节点的加密字符串,须参照数据库Resources表[Token]字段值,用以确定检索的起始节点
		/// </summary>
		public string Token
		{
			get
			{
				return mToken;
			}

			set
			{
				mToken=value;
			}
		}

		/// <summary>
		/// Zero means "use the site option". Execute and GetResult replace 0 with the QueryPageSize
		/// option, or 20 if the option gives nothing. Paging URLs carry the raw field, so a 0 here
		/// stays 0 and is resolved again on every page.
		/// </summary>
		private int mPageSize=0;
		/// <summary>
		/// 每页显示搜索结果
		/// </summary>
		public int PageSize
		{
			get
			{
				return mPageSize;
			}

			set
			{
				mPageSize=value;
			}
		}

		/// <summary>
		/// Sent to the stored procedure as CurrentPage and to UI.Paging. The paging URL does not
		/// copy it; each page link supplies its own number.
		/// </summary>
		private int mCurrentPage=1;
		/// <summary>
		/// 当前页索引
		/// </summary>
		public int CurrentPage
		{
			get
			{
				return mCurrentPage;
			}

			set
			{
				mCurrentPage=value;
			}
		}

		private bool mDialogue=false;
		/// <summary>
		/// 是否在编辑器弹出窗口中使用
		/// </summary>
		public bool Dialogue
		{
			get
			{
				return mDialogue;
			}

			set
			{
				mDialogue=value;
			}
		}

		/// <summary>
		/// Chooses the body of the client ResourceShow function. True loads the URL into an
		/// iFrameLightbox element and calls LightboxOn. False opens an 800×600 window.
		/// </summary>
		private bool mLightboxView=true;
		/// <summary>
		/// 使用LIGHTBOX模式显示
		/// </summary>
		public bool LightboxView
		{
			get
			{
				return mLightboxView;
			}

			set
			{
				mLightboxView=value;
			}
		}

		/// <summary>
		/// Not used for drawing here. Together with RenderDownload and RenderEmbed it is forwarded
		/// into the ModifyResource, paging and reference URLs and shown as a checkbox in the
		/// customize panel.
		/// </summary>
		private bool mRenderInfo=true;
		/// <summary>
		/// 是否在缩略图下方显示文件信息
		/// </summary>
		public bool RenderInfo
		{
			get
			{
				return mRenderInfo;
			}

			set
			{
				mRenderInfo=value;
			}
		}

		private bool mRenderDownload=true;
		/// <summary>
		/// 是否在缩略图下方显示下载链接
		/// </summary>
		public bool RenderDownload
		{
			get
			{
				return mRenderDownload;
			}

			set
			{
				mRenderDownload=value;
			}
		}

		private bool mRenderEmbed=true;
		/// <summary>
		/// 是否在缩略图下方显示调用代码
		/// </summary>
		public bool RenderEmbed
		{
			get
			{
				return mRenderEmbed;
			}

			set
			{
				mRenderEmbed=value;
			}
		}

		/// <summary>
		/// True only adds two line breaks before the result header. False makes Execute add a
		/// script tag for JavaScript/jQuery.js, because the generated scripts call $(...).
		/// </summary>
		private bool mRenderSearchUI=true;
		/// <summary>
		/// 渲染输出搜索界面
		/// </summary>
		public bool RenderSearchUI
		{
			get
			{
				return mRenderSearchUI;
			}

			set
			{
				mRenderSearchUI=value;
			}
		}

		/// <summary>
		/// Only takes effect outside Dialogue mode. It appends a script that sets
		/// window.location.hash to #SearchResult, the anchor written just before the result header.
		/// </summary>
		private bool mJumpToContent=false;
		/// <summary>
		/// 在搜索结果输出完毕后，自动跳转至内容位置，以搜索结果输出开始位置的锚点区分
		/// </summary>
		public bool JumpToContent
		{
			get
			{
				return mJumpToContent;
			}

			set
			{
				mJumpToContent=value;
			}
		}

		/// <summary>
		/// Only copied into the paging URL. No rendering in this class reads it.
		/// </summary>
		private bool mIncludeKnowledgeTreeInNavigationTab=false;
		/// <summary>
		/// 在导航选项卡中包含目录树
		/// </summary>
		public bool IncludeKnowledgeTreeInNavigationTab
		{
			get
			{
				return mIncludeKnowledgeTreeInNavigationTab;
			}

			set
			{
				mIncludeKnowledgeTreeInNavigationTab=value;
			}
		}

		/// <summary>
		/// The default is the localized "ResourceSearch_CS_Render_SearchResult" string. It is used
		/// as the grid header text, the title argument of the knowledge template, and a URL-encoded
		/// parameter.
		/// </summary>
		private string mSR_Title=CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult","搜索结果");
		/// <summary>
		/// 搜索结果标题设置
		/// </summary>
		public string SR_Title
		{
			get
			{
				return mSR_Title;
			}

			set
			{
				mSR_Title=value;
			}
		}

		/// <summary>
		/// A non-blank name switches the layout. Results go through UI.KnowledgeTemplate instead of
		/// the bordered table, the round-corner header is skipped, and the paging control is
		/// rendered with StandAlone=true.
		/// </summary>
		private string mSR_KnowledgeTemplate="";
		/// <summary>
		/// 搜索结果模板目录名称
		/// </summary>
		public string SR_KnowledgeTemplate
		{
			get
			{
				return mSR_KnowledgeTemplate;
			}

			set
			{
				mSR_KnowledgeTemplate=value;
			}
		}

		/// <summary>
		/// Takes the first run of digits from the ThumbnailWidth option and adds 20. For example,
		/// "100px" gives 100+20=120. If no digits are found, the Match value is empty and 100 is
		/// the fallback argument, so the width would again be 120.
		/// </summary>
		private int mSR_Thumb_Width=CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"),@"\d+",RegexOptions.IgnoreCase).Value,100)+20;
		/// <summary>
		/// 资源缩略图宽度
		/// </summary>
		public int SR_Thumb_Width
		{
			get
			{
				return mSR_Thumb_Width;
			}

			set
			{
				mSR_Thumb_Width=value;
			}
		}

		/// <summary>
		/// Same rule as the width, using the ThumbnailHeight option. For example, "150" gives
		/// 150+20=170.
		/// </summary>
		private int mSR_Thumb_Height=CommonHelper.ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailHeight"),@"\d+",RegexOptions.IgnoreCase).Value,100)+20;
		/// <summary>
		/// 资源缩略图高度
		/// </summary>
		public int SR_Thumb_Height
		{
			get
			{
				return mSR_Thumb_Height;
			}

			set
			{
				mSR_Thumb_Height=value;
			}
		}

		/// <summary>
		/// Feeds the CSS border of img.SR_Thumb and the position offsets in ShowTag. With width 1
		/// the tag overlay is shifted 3px right and 0px down. With width 2 it is shifted 4px right
		/// and 1px down.
		/// </summary>
		private int mSR_Thumb_Border_Width=1;
		/// <summary>
		/// 资源缩略图边界宽度
		/// </summary>
		public int SR_Thumb_Border_Width
		{
			get
			{
				return mSR_Thumb_Border_Width;
			}

			set
			{
				mSR_Thumb_Border_Width=value;
			}
		}

		/// <summary>
		/// Written into CSS after HtmlEscape. It is used for the thumbnail border and also for the
		/// border of the SR_Resource_Name input.
		/// </summary>
		private string mSR_Thumb_Border_Color="#e5e5e5";
		/// <summary>
		/// 资源缩略图边界颜色
		/// </summary>
		public string SR_Thumb_Border_Color
		{
			get
			{
				return mSR_Thumb_Border_Color;
			}

			set
			{
				mSR_Thumb_Border_Color=value;
			}
		}

		private string mSR_Thumb_Border_Color_Hover="#808080";
		/// <summary>
		/// 资源缩略图边界颜色（加亮）
		/// </summary>
		public string SR_Thumb_Border_Color_Hover
		{
			get
			{
				return mSR_Thumb_Border_Color_Hover;
			}

			set
			{
				mSR_Thumb_Border_Color_Hover=value;
			}
		}

		/// <summary>
		/// Used as the right and bottom margin of each floating result div. Together with the
		/// bottom margin it sets the gaps between grid cells.
		/// </summary>
		private int mSR_Thumb_Margin_Right=30;
		/// <summary>
		/// 资源缩略图水平间距
		/// </summary>
		public int SR_Thumb_Margin_Right
		{
			get
			{
				return mSR_Thumb_Margin_Right;
			}

			set
			{
				mSR_Thumb_Margin_Right=value;
			}
		}

		private int mSR_Thumb_Margin_Bottom=30;
		/// <summary>
		/// 资源缩略图垂直间距
		/// </summary>
		public int SR_Thumb_Margin_Bottom
		{
			get
			{
				return mSR_Thumb_Margin_Bottom;
			}

			set
			{
				mSR_Thumb_Margin_Bottom=value;
			}
		}

		/// <summary>
		/// Like the other SR_Show_ flags, this is only checked in the non-Dialogue branches of
		/// RenderThumbnail, where each true flag adds one table row under the image.
		/// </summary>
		private bool mSR_Show_Resource_Name=true;
		/// <summary>
		/// 是否显示资源名称
		/// </summary>
		public bool SR_Show_Resource_Name
		{
			get
			{
				return mSR_Show_Resource_Name;
			}

			set
			{
				mSR_Show_Resource_Name=value;
			}
		}

		private bool mSR_Show_Resource_Summary=true;
		/// <summary>
		/// 是否显示资源概述
		/// </summary>
		public bool SR_Show_Resource_Summary
		{
			get
			{
				return mSR_Show_Resource_Summary;
			}

			set
			{
				mSR_Show_Resource_Summary=value;
			}
		}

		/// <summary>
		/// When true and the row has a non-blank summary, the hover tag shows the escaped summary.
		/// Otherwise it shows a built line with size, score, dimensions, date and file name.
		/// </summary>
		private bool mSR_Show_Resource_Summary_Over_Thumb=true;
		/// <summary>
		/// 是否在缩略图上浮动显示资源概述
		/// </summary>
		public bool SR_Show_Resource_Summary_Over_Thumb
		{
			get
			{
				return mSR_Show_Resource_Summary_Over_Thumb;
			}

			set
			{
				mSR_Show_Resource_Summary_Over_Thumb=value;
			}
		}

		private bool mSR_Show_Resource_Tool=true;
		/// <summary>
		/// 是否显示资源工具
		/// </summary>
		public bool SR_Show_Resource_Tool
		{
			get
			{
				return mSR_Show_Resource_Tool;
			}

			set
			{
				mSR_Show_Resource_Tool=value;
			}
		}

		/// <summary>
		/// The initial colours come from the GridNormalFontColor site option, so untouched results
		/// match the portal grid text colour.
		/// </summary>
		private string mSR_Resource_Name_Font_Color=CommonHelper.GetOption("GridNormalFontColor");
		/// <summary>
		/// 资源名称字体颜色
		/// </summary>
		public string SR_Resource_Name_Font_Color
		{
			get
			{
				return mSR_Resource_Name_Font_Color;
			}

			set
			{
				mSR_Resource_Name_Font_Color=value;
			}
		}

		private string mSR_Resource_Summary_Font_Color=CommonHelper.GetOption("GridNormalFontColor");
		/// <summary>
		/// 资源概述字体颜色
		/// </summary>
		public string SR_Resource_Summary_Font_Color
		{
			get
			{
				return mSR_Resource_Summary_Font_Color;
			}

			set
			{
				mSR_Resource_Summary_Font_Color=value;
			}
		}

		private string mSR_Resource_Tool_Font_Color=CommonHelper.GetOption("GridNormalFontColor");
		/// <summary>
		/// 资源工具字体颜色
		/// </summary>
		public string SR_Resource_Tool_Font_Color
		{
			get
			{
				return mSR_Resource_Tool_Font_Color;
			}

			set
			{
				mSR_Resource_Tool_Font_Color=value;
			}
		}

		/// <summary>
		/// Used only in the a.SR_Resource_Tool:hover CSS rule.
		/// </summary>
		private string mSR_Resource_Tool_Hover_Font_Color=CommonHelper.GetOption("GridNormalHoverFontColor");
		/// <summary>
		/// 资源工具加亮字体颜色
		/// </summary>
		public string SR_Resource_Tool_Hover_Font_Color
		{
			get
			{
				return mSR_Resource_Tool_Hover_Font_Color;
			}

			set
			{
				mSR_Resource_Tool_Hover_Font_Color=value;
			}
		}

		/// <summary>
		/// 菜单结构,内置变量
		/// </summary>
		public UI.Menu.Menu Menu=null;

		/// <summary>
		/// 目录模板逻辑路径
		/// </summary>
		public string KnowledgeTemplateLogicalPath="";

		/// <summary>
		/// 输出打印友好页面
		/// </summary>
		public bool PrintFriendly=false;

		/// <summary>
		/// 执行检索
		/// </summary>
		public string Execute()
		{
			// Any exception in the steps below is caught, and its message is returned as the whole
			// page fragment instead of being thrown. The output is assembled in a fixed order:
			// header, results, paging, reference panel, overlay divs, CSS, scripts and dialogue
			// controls.
			try
			{
				// Holds the outer page. The result cells are collected in a separate builder
				// first, so they can be dropped either into a knowledge template or into the
				// default table.
				StringBuilder resourceSearchBuilder=new StringBuilder("");

				// A blank keyword means no search was submitted. Every criterion, including the
				// token, is then replaced with the values SearchResourceUI produces, but PageSize
				// and CurrentPage are left as they were.
				if (this.mKeyword.Trim().Length==0)
				{
					//查询界面
					UI.Admin.Resource.SearchResourceUI searchResourceUI=new UI.Admin.Resource.SearchResourceUI();
					// The token is set before BuildStoredProcedureParameterValues runs and copied
					// back afterwards, so whatever the UI object holds after building becomes the
					// token used in URLs.
					searchResourceUI.Token=this.mToken;
					searchResourceUI.BuildStoredProcedureParameterValues();
					this.mKeyword=searchResourceUI.Keyword;
					this.mResourceSearchType=searchResourceUI.ResourceSearchType;
					this.mShowPreview=searchResourceUI.ShowPreview;
					this.mSearchDirectory=searchResourceUI.SearchDirectory;
					this.mIncludeSubdirectory=searchResourceUI.IncludeSubdirectory;
					this.mOrderBy=searchResourceUI.OrderBy;
					this.mOrderByOrder=searchResourceUI.OrderByOrder;
					this.mToken=searchResourceUI.Token;
				}
				else
				{
					//搜索界面
					this.mKeyword=mKeyword;
					this.mResourceSearchType=mResourceSearchType;
					this.mShowPreview=mShowPreview;
					this.mSearchDirectory=mSearchDirectory;
					this.mIncludeSubdirectory=mIncludeSubdirectory;
					this.mOrderBy=mOrderBy;
					this.mOrderByOrder=mOrderByOrder;
					this.mToken=mToken;
				}
					
				// Resolves the effective page size. For example, PageSize 0 with QueryPageSize
				// "12" gives 12, and PageSize 0 with an unusable option gives the fallback 20. Any
				// non-zero value, negative ones included, is used as is.
				int pageSize=mPageSize;
				if (pageSize==0) pageSize=CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"),20);
				// Starting at 1 keeps the paging block hidden when the query returns no rows,
				// because paging only renders when the count is above 1.
				int pageCount=1;
				DataTable dataTable=null;

				if (mResourceSearchType==ResourceSearchTypeEnum.FileName)
				{
					DataAccess.ExecuteStoredProcedure executeStoredProcedure=null;
					// The parameter table starts with the current user under the key "User". The
					// criteria below are then added under the names the procedure expects.
					PortalHashTable phtQuery=new PortalHashTable("User",this.UserName);
					phtQuery.Add("FileName",mKeyword);
					// string.Format adds one "/" after the PathTrim result, so the procedure
					// always receives a directory string ending in a slash.
					phtQuery.Add("SearchDirectory",string.Format("{0}/",CommonHelper.PathTrim(mSearchDirectory,"/")));
					phtQuery.Add("IncludeSubdirectory",mIncludeSubdirectory);
					phtQuery.Add("OrderBy",mOrderBy);
					phtQuery.Add("OrderByOrder",mOrderByOrder);
					phtQuery.Add("PageSize",pageSize);
					phtQuery.Add("CurrentPage",mCurrentPage);
					// Runs against the built-in connection string and asks for a DataTable. The
					// result is cast directly, so any other return type raises an exception that
					// the outer catch turns into the returned message.
					executeStoredProcedure=new DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByFileName",phtQuery);
					dataTable=(DataTable)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				}
				else
				{
					// Mirrors the FileName branch, except that the keyword goes in as "Tag" and
					// ResourcesQueryByTag is called.
					DataAccess.ExecuteStoredProcedure executeStoredProcedure=null;
					PortalHashTable phtQuery=new PortalHashTable("User",this.UserName);
					phtQuery.Add("Tag",mKeyword);
					phtQuery.Add("SearchDirectory",string.Format("{0}/",CommonHelper.PathTrim(mSearchDirectory,"/")));
					phtQuery.Add("IncludeSubdirectory",mIncludeSubdirectory);
					phtQuery.Add("OrderBy",mOrderBy);
					phtQuery.Add("OrderByOrder",mOrderByOrder);
					phtQuery.Add("PageSize",pageSize);
					phtQuery.Add("CurrentPage",mCurrentPage);
					executeStoredProcedure=new DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByTag",phtQuery);
					dataTable=(DataTable)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				}

				//--搜索结果
				int j=0;
				StringBuilder resourceSearchResultBuilder=new StringBuilder("");
				if (dataTable!=null && dataTable.Rows.Count>0)
				{
					foreach(DataRow dataRow in dataTable.Rows)
					{
						j++;
						// PageCount is read from every row and the last one wins. This relies on
						// the procedure repeating the same total on each row.
						pageCount=CommonHelper.ReplaceNullInt(dataRow["PageCount"].ToString());

						string resourceLogicalPath=CommonHelper.ReplaceNullString(dataRow["LogicalPath"].ToString());
						// The stored logical path is mapped to disk through Server.MapPath. Rows
						// whose file no longer exists add nothing to the output, but still set
						// pageCount and advance j.
						FileInfo fileInfo=new FileInfo(HttpContext.Current.Server.MapPath(resourceLogicalPath));
						
						if (fileInfo!=null && fileInfo.Exists)
						{
							string fileTitle=CommonHelper.ReplaceNullString(dataRow["Title"].ToString());
							string fileSummary=CommonHelper.ReplaceNullString(dataRow["Summary"].ToString());
							bool hidden=CommonHelper.ReplaceNullBool(dataRow["Hidden"].ToString(),false);
							// The default for a missing Approved value depends on the
							// ResourceApprove option. With approval on ("true" after trim and
							// lowercase), a blank value becomes 0 (unapproved). With approval off
							// it becomes 1.
							int status=0;
							if (CommonHelper.GetOption("ResourceApprove").Trim().ToLower()=="true")
								status=CommonHelper.ReplaceNullInt(dataRow["Approved"].ToString(),0);
							else
								status=CommonHelper.ReplaceNullInt(dataRow["Approved"].ToString(),1);
							// Score defaults to 0. The date, dimensions and size are converted
							// without an explicit default and are only used for the hover text.
							int fileScore=CommonHelper.ReplaceNullInt(dataRow["Score"].ToString(),0);
							DateTime fileDate=CommonHelper.ReplaceNullDateTime(dataRow["FileDate"].ToString());
							int dimensionWidth=CommonHelper.ReplaceNullInt(dataRow["DimensionWidth"].ToString());
							int dimensionHeight=CommonHelper.ReplaceNullInt(dataRow["DimensionHeight"].ToString());
							long fileSize=CommonHelper.ReplaceNullLong(dataRow["FileSize"].ToString());

							// Each result is a left-floated div with the configured margins, so
							// results wrap into a grid. For example, margins 30/30 with 120px
							// thumbnails give 150px per column.
							resourceSearchResultBuilder.AppendFormat("<div style='float:left;margin-right:{0}px;margin-bottom:{1}px;'> \n",mSR_Thumb_Margin_Right,mSR_Thumb_Margin_Bottom);
							// pChecked is always false here, so no radio is preselected and no
							// hiddenReturnValue script is written from the search path.
							resourceSearchResultBuilder.AppendFormat("{0} \n",RenderThumbnail(fileInfo,fileTitle,fileSummary,false,j,hidden,status,fileScore,fileDate,dimensionWidth,dimensionHeight,fileSize));
							resourceSearchResultBuilder.Append("</div> \n\n");
						}
					}
				}

				//--输出搜索界面
				if (this.mRenderSearchUI)
				{
					// With the search UI enabled, only spacing is written at this point.
					resourceSearchBuilder.Append("\n\n");
					resourceSearchBuilder.Append("<br/><br/>\n");
				}

				//--搜索结果标题
				if (!this.mDialogue)
					resourceSearchBuilder.Append("<a name='SearchResult' id='SearchResult'></a>\n");
				// Three header variants. Normal mode without a template gets a round-corner grid
				// header. Normal mode with a template gets no header here, because the title goes
				// into the template instead. Dialogue mode gets a plain table with the escaped
				// title.
				if (!this.mDialogue)
				{
					if (mSR_KnowledgeTemplate.Trim().Length>0)
					{
					}
					else
					{
						UI.PortalDataPresentation.PortalRoundCornerGrid portalRoundCornerGrid=new UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,mSR_Title);
						resourceSearchBuilder.Append(portalRoundCornerGrid.Render());
					}
				}
				else
				{
					// Dialogue header: the title is HTML-escaped inside a GridTitle cell.
					resourceSearchBuilder.AppendFormat("<table {0}><tr> \n","width='100%' border='0' cellspacing='0' cellpadding='8'");
					resourceSearchBuilder.AppendFormat("<td class='GridTitle'>{0}</td> \n",CommonHelper.HtmlEscape(mSR_Title));
					resourceSearchBuilder.Append("</tr></table> \n");
				}

				// The template receives the title and the finished result markup in fixed argument
				// slots, with every other slot left blank. Without a template, the results sit in
				// one padded GridNormal cell with bottom, left and right borders.
				if (mSR_KnowledgeTemplate.Trim().Length>0)
				{
					// KnowledgeTemplateLogicalPath is a public field with no constructor
					// parameter, so it has to be set before Execute for a template to resolve.
					UI.KnowledgeTemplate knowledgeTemplate=new UI.KnowledgeTemplate(KnowledgeTemplateLogicalPath,mSR_KnowledgeTemplate,1);
					resourceSearchBuilder.Append(knowledgeTemplate.NormalModeKnowledgeTemplateResolve(mSR_Title,"","","","","","",resourceSearchResultBuilder.ToString(),"","","","",""));
				}
				else
				{
					// Default container. The "BLR" border style closes the box under the
					// round-corner header drawn above.
					resourceSearchBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");
					resourceSearchBuilder.AppendFormat("<tr><td class='GridNormal' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
					resourceSearchBuilder.Append(resourceSearchResultBuilder.ToString());
					resourceSearchBuilder.Append("</td></tr>\n");
					resourceSearchBuilder.Append("</table>\n");
				}

				//--分页
				if (pageCount>1)
				{
					// The #SearchResult fragment is only added outside Dialogue mode, where that
					// anchor is written. It makes each page link scroll back to the results.
					string anchor="";
					if (!mDialogue) anchor="#SearchResult";

					// The token is URL-encoded here because it is placed in a query string.
					string token="";
					if (mToken.Trim().Length>0)
						token=string.Format("&Token={0}",HttpContext.Current.Server.UrlEncode(mToken));

					// Rebuilds the full state of this object as query parameters so the next page
					// recreates the same search and look. The page number is written as the
					// literal token <%CurrentPage%>, the one parameter not taken from a field.
					// PageSize carries the raw field, so 0 stays 0.
					string pagingUrlFormatString=string.Format("{0}&Keyword={1}&ResourceSearchType={2}&ShowPreview={3}&SearchDirectory={4}&IncludeSubdirectory={5}&OrderBy={6}&OrderByOrder={7}{8}&PageSize={9}&CurrentPage={10}&Dialogue={11}&LightboxView={12}&RenderInfo={13}&RenderDownload={14}&RenderEmbed={15}&RenderSearchUI={16}&JumpToContent={17}&IncludeKnowledgeTreeInNavigationTab={18}&SR_Title={19}&SR_KnowledgeTemplate={20}&SR_Thumb_Width={21}&SR_Thumb_Height={22}&SR_Thumb_Border_Width={23}&SR_Thumb_Border_Color={24}&SR_Thumb_Border_Color_Hover={25}&SR_Thumb_Margin_Right={26}&SR_Thumb_Margin_Bottom={27}",
						CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.Query),
						HttpContext.Current.Server.UrlEncode(mKeyword),
						mResourceSearchType.ToString(),
						mShowPreview.ToString(),
						HttpContext.Current.Server.UrlEncode(mSearchDirectory),
						mIncludeSubdirectory.ToString(),
						HttpContext.Current.Server.UrlEncode(mOrderBy),
						HttpContext.Current.Server.UrlEncode(mOrderByOrder),
						token,
						mPageSize,
						"<%CurrentPage%>",
						mDialogue.ToString(),
						mLightboxView.ToString(),
						mRenderInfo.ToString(),
						mRenderDownload.ToString(),
						mRenderEmbed.ToString(),
						mRenderSearchUI.ToString(),
						mJumpToContent.ToString(),
						mIncludeKnowledgeTreeInNavigationTab.ToString(),
						HttpContext.Current.Server.UrlEncode(mSR_Title),
						HttpContext.Current.Server.UrlEncode(mSR_KnowledgeTemplate),
						mSR_Thumb_Width,
						mSR_Thumb_Height,
						mSR_Thumb_Border_Width,
						HttpContext.Current.Server.UrlEncode(mSR_Thumb_Border_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Thumb_Border_Color_Hover),
						mSR_Thumb_Margin_Right,
						mSR_Thumb_Margin_Bottom);

					// The remaining display parameters are appended by a second Format call, and
					// the anchor comes last. A URL fragment has to follow the query string,
					// otherwise the later parameters would be part of the fragment.
					pagingUrlFormatString=string.Format("{0}&SR_Show_Resource_Name={1}&SR_Show_Resource_Summary={2}&SR_Show_Resource_Summary_Over_Thumb={3}&SR_Show_Resource_Tool={4}&SR_Resource_Name_Font_Color={5}&SR_Resource_Summary_Font_Color={6}&SR_Resource_Tool_Font_Color={7}&SR_Resource_Tool_Hover_Font_Color={8}{9}",
						pagingUrlFormatString,
						mSR_Show_Resource_Name.ToString(),
						mSR_Show_Resource_Summary.ToString(),
						mSR_Show_Resource_Summary_Over_Thumb.ToString(),
						mSR_Show_Resource_Tool.ToString(),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Name_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Summary_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Tool_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Tool_Hover_Font_Color),
						anchor);
					// The print-friendly marker is applied to the finished string.
					pagingUrlFormatString=CommonHelper.AttachPrintFriendly2Url(pagingUrlFormatString,this.PrintFriendly);
					
					// The control is sized to 100% width and given the total page count from the
					// result rows. CurrentPage is set afterwards so the active page can be marked.
					UI.Paging paging=new UI.Paging(BaseUrl,mClientImagesLogicalPath,"100%",pageCount,pagingUrlFormatString);
					paging.CurrentPage=mCurrentPage;
					// StandAlone is set only in template mode, matching the template layout that
					// has no surrounding grid table.
					if (mSR_KnowledgeTemplate.Trim().Length>0) paging.StandAlone=true;
					resourceSearchBuilder.Append(paging.Render());
				}

                //--搜索引用
                if (!this.mDialogue && Menu.UserAdminEditor==1)
                {
					// This reference block renders only outside Dialogue mode and when the current
					// menu's UserAdminEditor flag is 1. The token is URL-encoded as in the paging
					// link.
					string token="";
					if (mToken.Trim().Length>0)
						token=string.Format("&Token={0}",HttpContext.Current.Server.UrlEncode(mToken));

					// Unlike the paging URL, this link leaves out PageSize, CurrentPage, Dialogue,
					// IncludeKnowledgeTreeInNavigationTab and the anchor. A page that embeds it
					// starts from the procedure's defaults for paging.
					string searchReferenceUrl=string.Format("{0}&Keyword={1}&ResourceSearchType={2}&ShowPreview={3}&SearchDirectory={4}&IncludeSubdirectory={5}&OrderBy={6}&OrderByOrder={7}{8}&LightboxView={9}&RenderInfo={10}&RenderDownload={11}&RenderEmbed={12}&RenderSearchUI={13}&JumpToContent={14}&SR_Title={15}&SR_KnowledgeTemplate={16}&SR_Thumb_Width={17}&SR_Thumb_Height={18}&SR_Thumb_Border_Width={19}&SR_Thumb_Border_Color={20}&SR_Thumb_Border_Color_Hover={21}&SR_Thumb_Margin_Right={22}&SR_Thumb_Margin_Bottom={23}",
						CommonHelper.AttachPageMode2Url(ThisContextPage,PageModeEnum.Query),
						HttpContext.Current.Server.UrlEncode(mKeyword),
						mResourceSearchType.ToString(),
						mShowPreview.ToString(),
						HttpContext.Current.Server.UrlEncode(mSearchDirectory),
						mIncludeSubdirectory.ToString(),
						HttpContext.Current.Server.UrlEncode(mOrderBy),
						HttpContext.Current.Server.UrlEncode(mOrderByOrder),
						token,
						mLightboxView.ToString(),
						mRenderInfo.ToString(),
						mRenderDownload.ToString(),
						mRenderEmbed.ToString(),
						mRenderSearchUI.ToString(),
						mJumpToContent.ToString(),
						HttpContext.Current.Server.UrlEncode(mSR_Title),
						HttpContext.Current.Server.UrlEncode(mSR_KnowledgeTemplate),
						mSR_Thumb_Width,
						mSR_Thumb_Height,
						mSR_Thumb_Border_Width,
						HttpContext.Current.Server.UrlEncode(mSR_Thumb_Border_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Thumb_Border_Color_Hover),
						mSR_Thumb_Margin_Right,
						mSR_Thumb_Margin_Bottom);

					// The second Format adds the show flags and colours. The client script
					// SearchReferenceCustomize later finds each of these parameter names by
					// regular expression and rewrites it.
					searchReferenceUrl=string.Format("{0}&SR_Show_Resource_Name={1}&SR_Show_Resource_Summary={2}&SR_Show_Resource_Summary_Over_Thumb={3}&SR_Show_Resource_Tool={4}&SR_Resource_Name_Font_Color={5}&SR_Resource_Summary_Font_Color={6}&SR_Resource_Tool_Font_Color={7}&SR_Resource_Tool_Hover_Font_Color={8}",
						searchReferenceUrl,
						mSR_Show_Resource_Name.ToString(),
						mSR_Show_Resource_Summary.ToString(),
						mSR_Show_Resource_Summary_Over_Thumb.ToString(),
						mSR_Show_Resource_Tool.ToString(),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Name_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Summary_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Tool_Font_Color),
						HttpContext.Current.Server.UrlEncode(mSR_Resource_Tool_Hover_Font_Color));
					// PrintFriendly is applied here as well, so the copied reference keeps the
					// print mode of the current request.
					searchReferenceUrl=CommonHelper.AttachPrintFriendly2Url(searchReferenceUrl,this.PrintFriendly);

                    //引用标题
					resourceSearchBuilder.Append("<br/><br/>\n\n");
					resourceSearchBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
					// Title bar of the reference panel. MoreLessButton is given the key "Tips",
					// and the collapsible div below is named divContainerTips.
					resourceSearchBuilder.AppendFormat("<tr><td class='GridHighlight' {0}>\n",CommonHelper.TableCellBorderWidthStyle("TBLR"));
					resourceSearchBuilder.AppendFormat("<span class='SeparatorSR'>{0}</span>{1}\n",
						CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceTitle","搜索引用"),
						CommonHelper.MoreLessButton(mClientImagesLogicalPath,"Tips",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton","打开"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton","关闭"),GridTypeEnum.GridHighlight,false));
					resourceSearchBuilder.Append("</td></tr>\n");
					resourceSearchBuilder.Append("</table>\n");

					// Starts hidden (display:none). Only the more/less button opens it.
					resourceSearchBuilder.Append("<div id='divContainerTips' style='display:none;'> \n");
					//引用定制
					resourceSearchBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");
					resourceSearchBuilder.AppendFormat("<tr><td class='GridNormal' {0}>\n",CommonHelper.TableCellBorderWidthStyle("LR"));
					resourceSearchBuilder.AppendFormat("<div style='margin-bottom:15px;font-weight:bold;'>{0}</div>\n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomize","搜索引用定制"));
                    // Pre-fills the customize form with the current thread culture, the page menu
                    // name derived from ThisContextPage, and the current display fields, so the
                    // form starts out matching the URL in the textarea.
                    resourceSearchBuilder.AppendFormat("{0}\n",
						RenderSearchReferenceCustomize(Thread.CurrentThread.CurrentCulture.Name,CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),mLightboxView,mRenderInfo,mRenderDownload,mRenderEmbed,mRenderSearchUI,mJumpToContent,mSR_Title,mSR_KnowledgeTemplate,mSR_Thumb_Width,mSR_Thumb_Height,mSR_Thumb_Margin_Right,mSR_Thumb_Margin_Bottom,mSR_Thumb_Border_Color,mSR_Thumb_Border_Color_Hover,mSR_Thumb_Border_Width,mShowPreview,mSR_Show_Resource_Name,mSR_Show_Resource_Summary,mSR_Show_Resource_Summary_Over_Thumb,mSR_Show_Resource_Tool,mSR_Resource_Name_Font_Color,mSR_Resource_Summary_Font_Color,mSR_Resource_Tool_Font_Color,mSR_Resource_Tool_Hover_Font_Color));
					resourceSearchBuilder.Append("</td></tr>\n");
					resourceSearchBuilder.Append("</table>\n");

					resourceSearchBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");
					resourceSearchBuilder.AppendFormat("<tr><td class='GridNormal' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
					resourceSearchBuilder.AppendFormat("<div style='margin-bottom:15px;font-weight:bold;'>{0}</div>\n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceUrl","搜索引用 URL"));
					// The textarea id textSearchReferenceUrl is the element the generated
					// SearchReferenceCustomize script reads and overwrites. Its content is
					// HTML-escaped so the & separators survive inside the element.
					resourceSearchBuilder.AppendFormat("<textarea class='GridNormalTextBox' id='textSearchReferenceUrl' name='textSearchReferenceUrl' cols='40' rows='12' style='width:100%;height:120px;overflow:scroll;'>{0}</textarea>\n",CommonHelper.HtmlEscape(searchReferenceUrl));
					resourceSearchBuilder.Append("</td></tr>\n");
					resourceSearchBuilder.Append("</table>\n");
                    resourceSearchBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='20'");
					resourceSearchBuilder.AppendFormat("<tr><td class='GridTitle' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
					resourceSearchBuilder.AppendFormat("{0}\n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceDescription","您的本次查询可以在具体页面中引用..."));
					resourceSearchBuilder.Append("</td></tr>\n");
					resourceSearchBuilder.Append("</table>\n");
					resourceSearchBuilder.Append("</div> \n");
					resourceSearchBuilder.Append("<br/>\n\n");
				}

				//--Tag-Preview-Javascript
				resourceSearchBuilder.Append("<div id='divTag' style='position:absolute;z-index:8001;background-color:#000000;color:#ffffff;-moz-opacity:0.3;opacity:.30;filter:alpha(opacity=30);display:none;cursor:pointer;overflow:hidden;text-align:center;line-height:20px;' onmouseover='javascript:KeepTag();KeepPreview();' onmouseout='javascript:HideTag();HidePreview();'></div> \n");
				// The preview popup and its hidden URL field are only written when previews are
				// on. The full script functions that use them are emitted only under the same
				// condition.
				if (this.mShowPreview)
				{
					resourceSearchBuilder.Append("<div id='divPreview' style='position:absolute;z-index:8000;display:none;border:solid 1px #000000;background-color:#ffffff;padding:5px;padding-bottom:80px;' onmouseover='javascript:KeepPreview();' onmouseout='javascript:HidePreview();'><img id='imgPreview' src='' onmouseover='javascript:KeepPreview();' onmouseout='javascript:HidePreview();' onclick='javascript:ResourceShow(GetViewResourceUrl());' style='cursor:pointer;' /></div> \n");
					// Holds the last hovered resource's view URL, so a click on the preview image
					// opens the same resource as the thumbnail.
					resourceSearchBuilder.Append("<input type='hidden' id='hiddenViewResourceUrl' name='hiddenViewResourceUrl' value='' />");
				}

				//--Define-Style
				if (this.mDialogue)
				{
					// In Dialogue mode the SR_ classes are declared empty. Thumbnails then keep
					// the size of the base Thumbnail class, and the radio buttons get inline
					// styling.
					resourceSearchBuilder.Append("<style type='text/css'> \n");
					resourceSearchBuilder.AppendFormat("img.SR_Thumb{{}} \n");
					resourceSearchBuilder.AppendFormat("img.SR_Thumb_Hover{{}} \n");
					resourceSearchBuilder.AppendFormat("input.SR_Resource_Name{{}} \n");
					resourceSearchBuilder.AppendFormat("div.SR_Resource_Summary{{}} \n");
					resourceSearchBuilder.AppendFormat("div.SR_Resource_Tool{{}} \n");
					resourceSearchBuilder.AppendFormat("a.SR_Resource_Tool{{}} \n");
					resourceSearchBuilder.AppendFormat("input.ResourceSearchResultRadio{{border:0px;background-color:transparent;position:relative;top:3px;margin-right:2px;cursor:pointer;}} \n");
					resourceSearchBuilder.Append("</style> \n");
				}
				else
				{
					// The name box spans the thumbnail plus both borders, minus 2 for its own 1px
					// border on each side. For example, width 120 and border 1 give 120+1+1-2 =
					// 120.
					int intSR_Resource_Name_Width=mSR_Thumb_Width+mSR_Thumb_Border_Width+mSR_Thumb_Border_Width-2;
					resourceSearchBuilder.Append("<style type='text/css'> \n");
					// The doubled braces are escapes for AppendFormat, which turn into single CSS
					// braces in the output. Hover and normal rules differ only in border colour.
					resourceSearchBuilder.AppendFormat("img.SR_Thumb{{width:{0}px;height:{1}px;border:solid {2}px {3}; }} \n",mSR_Thumb_Width,mSR_Thumb_Height,mSR_Thumb_Border_Width,CommonHelper.HtmlEscape(mSR_Thumb_Border_Color));
					resourceSearchBuilder.AppendFormat("img.SR_Thumb_Hover{{width:{0}px;height:{1}px;border:solid {2}px {3}; }} \n",mSR_Thumb_Width,mSR_Thumb_Height,mSR_Thumb_Border_Width,CommonHelper.HtmlEscape(mSR_Thumb_Border_Color_Hover));
					resourceSearchBuilder.AppendFormat("input.SR_Resource_Name{{width:{0}px;height:18px;border:solid 1px {1};color:{2}; }} \n",intSR_Resource_Name_Width,CommonHelper.HtmlEscape(mSR_Thumb_Border_Color),CommonHelper.HtmlEscape(mSR_Resource_Name_Font_Color));
					resourceSearchBuilder.AppendFormat("div.SR_Resource_Summary{{color:{0};}} \n",CommonHelper.HtmlEscape(mSR_Resource_Summary_Font_Color));
					resourceSearchBuilder.AppendFormat("div.SR_Resource_Tool{{color:{0};}} \n",CommonHelper.HtmlEscape(mSR_Resource_Tool_Font_Color));
					// The link, visited and hover rules are written separately so visited tool
					// links keep the configured colour instead of the browser default.
					resourceSearchBuilder.AppendFormat("a.SR_Resource_Tool:link{{color:{0};}} \n",CommonHelper.HtmlEscape(mSR_Resource_Tool_Font_Color));
					resourceSearchBuilder.AppendFormat("a.SR_Resource_Tool:visited{{color:{0};}} \n",CommonHelper.HtmlEscape(mSR_Resource_Tool_Font_Color));
					resourceSearchBuilder.AppendFormat("a.SR_Resource_Tool:hover{{color:{0};}} \n",CommonHelper.HtmlEscape(mSR_Resource_Tool_Hover_Font_Color));
					resourceSearchBuilder.Append("</style> \n");
				}

                //--引用jQuery
				if (!this.mRenderSearchUI)
				{
					resourceSearchBuilder.Append("\n\n");
					// jQuery is loaded from BaseUrl only when the search UI is off. In that case
					// nothing else on the page is shown to provide the $ used by ResourceShow and
					// ShowTag.
					resourceSearchBuilder.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
				}

				//--Define-Javascript
				resourceSearchBuilder.Append("\n\n");
				resourceSearchBuilder.Append("<script type='text/javascript'> \n");
				// The comment and CDATA markers keep the inline script valid in both HTML and
				// XHTML parsing. The closing pair comes after the last generated function.
				resourceSearchBuilder.Append("<!-- <![CDATA[ \n");
				
				if (mLightboxView)
				{
					// Lightbox version of ResourceShow. It expects the page to contain an element
					// iFrameLightbox and a LightboxOn function.
					resourceSearchBuilder.Append("function ResourceShow(ModifyResourceUrl) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
					resourceSearchBuilder.Append("LightboxOn(true); \n");
					resourceSearchBuilder.Append("}\n");
				}
				else
				{
					// Non-lightbox version of ResourceShow: opens the resource URL in a new
					// 800×600 window with scrollbars and without a menu bar or toolbar.
					resourceSearchBuilder.Append("function ResourceShow(ModifyResourceUrl) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("window.open(ModifyResourceUrl,\"_blank\",\"width=800,height=600,location=yes,menubar=no,resizable=no,scrollbars=yes,status=no,titlebar=no,toolbar=no\"); \n");
					resourceSearchBuilder.Append("}\n");
				}

				// Remembers the highlighted thumbnail so that only one carries the hover class at
				// a time. ShowTag resets the previous one before it highlights the new one.
				resourceSearchBuilder.Append("var lastActiveThumb=null; \n");
				resourceSearchBuilder.Append("function ShowTag(tag,object) \n");
				resourceSearchBuilder.Append("{\n");
				resourceSearchBuilder.Append("if (lastActiveThumb!=null) \n");
				resourceSearchBuilder.Append("{\n");
				resourceSearchBuilder.Append("lastActiveThumb.className='Thumbnail SR_Thumb'; \n");
				resourceSearchBuilder.Append("}\n");
				resourceSearchBuilder.Append("$('#divTag').html(tag); \n");
				resourceSearchBuilder.Append("var oDivTag=document.getElementById('divTag'); \n");
				// Places the tag over the lower half of the thumbnail. For example, with border 1,
				// a thumbnail at x=200, y=400 and height 140 gets left 203px and top 400+70+0 =
				// 470px, with a height of 70px.
				resourceSearchBuilder.AppendFormat("oDivTag.style.left=FindAbsolutePositionX(object) + {0} + 'px'; \n",mSR_Thumb_Border_Width+2);
				resourceSearchBuilder.AppendFormat("oDivTag.style.top=FindAbsolutePositionY(object) + object.height/2 + {0} + 'px'; \n",mSR_Thumb_Border_Width-1);
				resourceSearchBuilder.Append("oDivTag.style.width=object.width - 2 + 'px'; \n");
				resourceSearchBuilder.Append("oDivTag.style.height=object.height/2 + 'px'; \n");
				resourceSearchBuilder.Append("oDivTag.style.display='block'; \n");
				resourceSearchBuilder.Append("object.className='ThumbnailHover SR_Thumb_Hover'; \n");
				resourceSearchBuilder.Append("lastActiveThumb=object; \n");
				resourceSearchBuilder.Append("}\n");

				// Reads lastActiveThumb without a null check, so it relies on ShowTag having run
				// first. The onmouseover/onmouseout pairing on the images provides that order.
				resourceSearchBuilder.Append("function HideTag() \n");
				resourceSearchBuilder.Append("{\n");
				resourceSearchBuilder.Append("lastActiveThumb.className='Thumbnail SR_Thumb'; \n");
				resourceSearchBuilder.Append("document.getElementById('divTag').style.display='none'; \n");
				resourceSearchBuilder.Append("}\n");

				// Called when the pointer moves from the thumbnail onto the tag overlay. It keeps
				// the tag visible and the thumbnail highlighted, so the overlay does not flicker
				// away.
				resourceSearchBuilder.Append("function KeepTag() \n");
				resourceSearchBuilder.Append("{\n");
				resourceSearchBuilder.Append("document.getElementById('divTag').style.display='block'; \n");
				resourceSearchBuilder.Append("lastActiveThumb.className='ThumbnailHover SR_Thumb_Hover'; \n");
				resourceSearchBuilder.Append("}\n");

				if (this.mShowPreview)
				{
					// Centres the preview over the thumbnail. For example, a 300px-wide preview
					// over a 120px thumbnail at x=200 gives left 200 - round(180/2) = 110px. The
					// vertical position uses the same rule with heights.
					resourceSearchBuilder.Append("function ShowPreview(preview,object) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("var oImgPreview=document.getElementById('imgPreview'); \n");
					resourceSearchBuilder.Append("var oDivPreview=document.getElementById('divPreview'); \n");
					resourceSearchBuilder.Append("oImgPreview.src=preview; \n");
					resourceSearchBuilder.Append("oDivPreview.style.left=FindAbsolutePositionX(object) - Math.round((oImgPreview.width-object.width)/2) + 'px'; \n");
					resourceSearchBuilder.Append("oDivPreview.style.top=FindAbsolutePositionY(object) - Math.round((oImgPreview.height-object.height)/2) + 'px'; \n");
					resourceSearchBuilder.Append("oDivPreview.style.display='block'; \n");
					resourceSearchBuilder.Append("}\n");

					// Hides both the preview and the tag, because when previews are on the tag can
					// sit over the preview.
					resourceSearchBuilder.Append("function HidePreview() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("var oDivTag=document.getElementById('divTag'); \n");
					resourceSearchBuilder.Append("var oDivPreview=document.getElementById('divPreview'); \n");
					resourceSearchBuilder.Append("oDivPreview.style.display='none'; \n");
					resourceSearchBuilder.Append("oDivTag.style.display='none'; \n");
					resourceSearchBuilder.Append("}\n");

					// Moves the tag into the 80px padding band under the preview image: offset 6px
					// in, starting 11px below the image, as wide as the image and 72px tall.
					resourceSearchBuilder.Append("function KeepPreview() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("var oDivTag=document.getElementById('divTag'); \n");
					resourceSearchBuilder.Append("var oDivPreview=document.getElementById('divPreview'); \n");
					resourceSearchBuilder.Append("var oImgPreview=document.getElementById('imgPreview'); \n");
					resourceSearchBuilder.Append("oDivPreview.style.display='block'; \n");
					resourceSearchBuilder.Append("oDivTag.style.left=FindAbsolutePositionX(oDivPreview) + 6 + 'px'; \n");
					resourceSearchBuilder.Append("oDivTag.style.top=FindAbsolutePositionY(oDivPreview) + oImgPreview.height + 11 + 'px'; \n");
					resourceSearchBuilder.Append("oDivTag.style.width=oImgPreview.width + 'px'; \n");
					resourceSearchBuilder.Append("oDivTag.style.height= '72px'; \n");
					resourceSearchBuilder.Append("oDivTag.style.display='block'; \n");
					resourceSearchBuilder.Append("}\n");

					// Called on each thumbnail mouseover. GetViewResourceUrl reads the value back
					// when the preview image is clicked.
					resourceSearchBuilder.Append("function CacheViewResourceUrl(ViewResourceUrl) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("document.getElementById(\"hiddenViewResourceUrl\").value=ViewResourceUrl; \n");
					resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("function GetViewResourceUrl() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return document.getElementById(\"hiddenViewResourceUrl\").value; \n");
					resourceSearchBuilder.Append("}\n");
				}
				else
				{
					// No-op stubs with the same names. They let the generated onmouseover and
					// onclick handlers run without errors when previews are off.
					resourceSearchBuilder.Append("function ShowPreview(preview,object) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return; \n");
					resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("function HidePreview() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return; \n");
					resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("function KeepPreview() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return; \n");
					resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("function CacheViewResourceUrl(ViewResourceUrl) \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return; \n");
					resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("function GetViewResourceUrl() \n");
					resourceSearchBuilder.Append("{\n");
					resourceSearchBuilder.Append("return; \n");
					resourceSearchBuilder.Append("}\n");	
				}

				resourceSearchBuilder.Append("// ]]> --> \n");
				resourceSearchBuilder.Append("</script> \n\n");

				//--Output-Dialogue-Control
				if (this.mDialogue)
				{
					// Holds the value of the radio button picked last. FileBrowserCallBackSubmit
					// copies it into the editor.
					resourceSearchBuilder.Append("<input type='hidden' id='hiddenReturnValue' value='' />");
					resourceSearchBuilder.Append("<script type=\"text/javascript\"> \n");
					resourceSearchBuilder.Append("<!-- <![CDATA[ \n");
					// Editor popup glue built on tinyMCEPopup. On submit it writes the chosen URL
					// into the opener field named by the "input" window argument, then closes the
					// popup.
					resourceSearchBuilder.Append("var FileBrowserDialogue= \n");
					resourceSearchBuilder.Append("{ \n");
					resourceSearchBuilder.Append("init:function(){},");
					resourceSearchBuilder.Append("FileBrowserCallBackSubmit:function() \n");
					resourceSearchBuilder.Append("{ \n");
					resourceSearchBuilder.Append("var win = tinyMCEPopup.getWindowArg(\"window\"); \n");
					resourceSearchBuilder.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = document.getElementById(\"hiddenReturnValue\").value; \n");
					// If the page has a checkLightboxMode checkbox and it is checked, the plain
					// URL is replaced with a javascript: link that loads the URL into
					// iFrameLightbox and calls LightboxOn.
					resourceSearchBuilder.Append("if (document.getElementById(\"checkLightboxMode\")!=null) \n");
					resourceSearchBuilder.Append("{ \n");
					resourceSearchBuilder.Append("if (document.getElementById(\"checkLightboxMode\").checked==true) \n");
					resourceSearchBuilder.Append("{ \n");
					resourceSearchBuilder.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = \"javascript:document.getElementById('iFrameLightbox').src='\" + document.getElementById(\"hiddenReturnValue\").value + \"';LightboxOn(true);\"; \n");
					resourceSearchBuilder.Append("} \n");
					resourceSearchBuilder.Append("} \n");
					resourceSearchBuilder.Append("tinyMCEPopup.close(); \n");
					resourceSearchBuilder.Append("} \n");
					resourceSearchBuilder.Append("}; \n");
					resourceSearchBuilder.Append("tinyMCEPopup.onInit.add(FileBrowserDialogue.init, FileBrowserDialogue);");
					resourceSearchBuilder.Append("// ]]> --> \n");

				    // Builds the radio id from type and serial, for example ("Thumbnail", 3) →
				    // radioItemThumbnail3, and ("", 3) → radioItem3. It checks that radio, copies
				    // its value to hiddenReturnValue, and submits only when DoSubmit is true.
				    resourceSearchBuilder.Append("function CheckOnResourceSearchResult(ResourceType,ResourceSerial,DoSubmit) \n");
				    resourceSearchBuilder.Append("{\n");
				    resourceSearchBuilder.Append("document.getElementById(\"radioItem\"+ResourceType+ResourceSerial).checked=true;\n");
				    resourceSearchBuilder.Append("document.getElementById(\"hiddenReturnValue\").value=document.getElementById(\"radioItem\"+ResourceType+ResourceSerial).value;\n");
				    resourceSearchBuilder.Append("if (DoSubmit==true)\n");
				    resourceSearchBuilder.Append("{\n");
				    resourceSearchBuilder.Append("FileBrowserDialogue.FileBrowserCallBackSubmit();\n");
				    resourceSearchBuilder.Append("}\n");
				    resourceSearchBuilder.Append("}\n");

					resourceSearchBuilder.Append("</script> \n");
					resourceSearchBuilder.Append("<br/>");
					// OK submits the current selection. Cancel closes the popup and writes nothing
					// back.
					resourceSearchBuilder.Append("<input type='button' value='OK' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' style='width:80px;height:25px;float:left;' />");
					resourceSearchBuilder.Append("<input type='button' value='Cancel' onclick='javascript:tinyMCEPopup.close();' style='width:80px;height:25px;float:right;' />");
				}
				else if(this.mJumpToContent)
				{
					// Runs after all results are in the page, so the jump lands on the anchor
					// written before the header.
					resourceSearchBuilder.Append("<script type=\"text/javascript\"> \n");
					resourceSearchBuilder.Append("<!-- <![CDATA[ \n");
					resourceSearchBuilder.Append("window.location.hash=\"#SearchResult\"; \n");
					resourceSearchBuilder.Append("// ]]> --> \n");
					resourceSearchBuilder.Append("</script> \n");
				}

				return resourceSearchBuilder.ToString();
			}
			catch(Exception exception)
			{
				// The exception text is returned as ordinary output. Callers cannot tell it apart
				// from rendered HTML.
				return exception.Message;
			}
		}

		/// <summary>
		/// 获取搜索结果
		/// </summary>
		/// <returns></returns>
		public ArrayList GetResult()
		{
			// Runs the same query as Execute and returns FileInfo objects for matching files that
			// still exist on disk. Unlike Execute, it never falls back to SearchResourceUI, so a
			// blank keyword goes to the procedure as is. Any failure is swallowed and whatever was
			// collected so far is returned, possibly an empty list.
			ArrayList arrayList=new ArrayList();

			try
			{
				// Page size resolution is the same as in Execute. 0 becomes the QueryPageSize
				// option, or 20.
				int pageSize=mPageSize;
				if (pageSize==0) pageSize=CommonHelper.ReplaceNullInt(CommonHelper.GetOption("QueryPageSize"),20);
				int pageCount=1;
				DataTable dataTable=null;

				if (mResourceSearchType==ResourceSearchTypeEnum.FileName)
				{
					DataAccess.ExecuteStoredProcedure executeStoredProcedure=null;
					PortalHashTable phtQuery=new PortalHashTable("User",this.UserName);
					phtQuery.Add("FileName",mKeyword);
					phtQuery.Add("SearchDirectory",string.Format("{0}/",CommonHelper.PathTrim(mSearchDirectory,"/")));
					phtQuery.Add("IncludeSubdirectory",mIncludeSubdirectory);
					phtQuery.Add("OrderBy",mOrderBy);
					// OrderByOrder is read through its property here. It returns the same field
					// that Execute uses.
					phtQuery.Add("OrderByOrder",OrderByOrder);
					phtQuery.Add("PageSize",pageSize);
					phtQuery.Add("CurrentPage",mCurrentPage);
					executeStoredProcedure=new DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByFileName",phtQuery);
					dataTable=(DataTable)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				}
				else
				{
					DataAccess.ExecuteStoredProcedure executeStoredProcedure=null;
					PortalHashTable phtQuery=new PortalHashTable("User",this.UserName);
					phtQuery.Add("Tag",mKeyword);
					phtQuery.Add("SearchDirectory",string.Format("{0}/",CommonHelper.PathTrim(mSearchDirectory,"/")));
					phtQuery.Add("IncludeSubdirectory",mIncludeSubdirectory);
					phtQuery.Add("OrderBy",mOrderBy);
					phtQuery.Add("OrderByOrder",OrderByOrder);
					phtQuery.Add("PageSize",pageSize);
					phtQuery.Add("CurrentPage",mCurrentPage);
					executeStoredProcedure=new DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByTag",phtQuery);
					dataTable=(DataTable)executeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				}

				//--搜索结果
				int j=0;
				if (dataTable!=null && dataTable.Rows.Count>0)
				{
					foreach(DataRow dataRow in dataTable.Rows)
					{
						j++;
						pageCount=CommonHelper.ReplaceNullInt(dataRow["PageCount"].ToString());

						string resourceLogicalPath=CommonHelper.ReplaceNullString(dataRow["LogicalPath"].ToString());
						// Each logical path is mapped to the server's disk. Only files that exist
						// are added, in the order the procedure returned the rows.
						FileInfo fileInfo=new FileInfo(HttpContext.Current.Server.MapPath(resourceLogicalPath));
						
						if (fileInfo!=null && fileInfo.Exists) arrayList.Add(fileInfo);
					}
				}
			}
			catch
			{
			}

			// The list is created before the try, so callers get an empty ArrayList rather than
			// null when the query fails.
			return arrayList;
		}

		/// <summary>
		/// 输出搜索引用定制
		/// </summary>
		/// <param name="pCulture"></param>
		/// <param name="pPageMenuName"></param>
		/// <param name="pLightboxView"></param>
		/// <param name="pRenderInfo"></param>
		/// <param name="pRenderDownload"></param>
		/// <param name="pRenderEmbed"></param>
		/// <param name="pRenderSearchUI"></param>
		/// <param name="pJumpToContent"></param>
		/// <param name="pTitle"></param>
		/// <param name="pKnowledgeTemplate"></param>
		/// <param name="pThumbWidth"></param>
		/// <param name="pThumbHeight"></param>
		/// <param name="pThumbMarginRight"></param>
		/// <param name="pThumbMarginBottom"></param>
		/// <param name="pThumbBorderColor"></param>
		/// <param name="pThumbBorderColorHover"></param>
		/// <param name="pThumbBorderWidth"></param>
		/// <param name="pShowPreview"></param>
		/// <param name="pShowResourceName"></param>
		/// <param name="pShowResourceSummary"></param>
		/// <param name="pShowResourceSummaryOverThumb"></param>
		/// <param name="pShowResourceTool"></param>
		/// <param name="pResourceNameFontColor"></param>
		/// <param name="pResourceSummaryFontColor"></param>
		/// <param name="pResourceToolFontColor"></param>
		/// <param name="pResourceToolHoverFontColor"></param>
		/// <returns></returns>
		private string RenderSearchReferenceCustomize(string pCulture,string pPageMenuName,bool pLightboxView,bool pRenderInfo,bool pRenderDownload,bool pRenderEmbed,
			bool pRenderSearchUI,bool pJumpToContent,string pTitle,string pKnowledgeTemplate,int pThumbWidth,int pThumbHeight,int pThumbMarginRight,int pThumbMarginBottom,string pThumbBorderColor,string pThumbBorderColorHover,int pThumbBorderWidth,bool pShowPreview,
			bool pShowResourceName,bool pShowResourceSummary,bool pShowResourceSummaryOverThumb,bool pShowResourceTool,string pResourceNameFontColor,string pResourceSummaryFontColor,string pResourceToolFontColor,string pResourceToolHoverFontColor)
		{
			// Builds the customize form for the reference URL: a style block, one script function
			// and a grid of controls pre-filled from the parameters. Every control calls
			// SearchReferenceCustomize on change or click, and that function rewrites the URL in
			// textSearchReferenceUrl. Any exception ends the build early and the partial markup is
			// returned.
			StringBuilder resourceSearchReferenceCustomizeBuilder=new StringBuilder("");

			try
			{
				//CSS
				resourceSearchReferenceCustomizeBuilder.Append("<style type='text/css'> \n");
				// The rows alternate between the plain src_ classes and the _2 classes, whose
				// background is a slightly darker grey.
				resourceSearchReferenceCustomizeBuilder.Append("table.src_container{width:100%;border:solid 10px #e8e8e8;margin-top:8px;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("td.src_title_container{line-height:30px;background-color:#e8e8e8;padding:10px;color:#808080;width:50px;white-space:nowrap;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("td.src_container{line-height:30px;background-color:#e8e8e8;padding:10px;color:#808080;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("td.src_title_container_2{line-height:30px;background-color:#e2e2e2;padding:10px;color:#808080;width:50px;white-space:nowrap;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("td.src_container_2{line-height:30px;background-color:#e2e2e2;padding:10px;color:#808080;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("select.src_select{width:100%;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("input.src_input{width:100%;} \n");
				resourceSearchReferenceCustomizeBuilder.Append("</style> \n\n");

				//JAVASCRIPT
				resourceSearchReferenceCustomizeBuilder.Append("<script type=\"text/javascript\"> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<!-- <![CDATA[ \n");
				
				// Reads every control each time it runs, so the URL always reflects the whole form
				// and not just the control that changed.
				resourceSearchReferenceCustomizeBuilder.Append("function SearchReferenceCustomize() \n");
				resourceSearchReferenceCustomizeBuilder.Append("{\n");
				resourceSearchReferenceCustomizeBuilder.Append("var oCulture=document.getElementById('selectSearchReferenceCustomizeCulture'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oPageMenuName=document.getElementById('textSearchReferenceCustomizePageMenuName'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oLightboxView=document.getElementById('checkSearchReferenceCustomizeLightboxView'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oRenderInfo=document.getElementById('checkSearchReferenceCustomizeRenderInfo'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oRenderDownload=document.getElementById('checkSearchReferenceCustomizeRenderDownload'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oRenderEmbed=document.getElementById('checkSearchReferenceCustomizeRenderEmbed'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oRenderSearchUI=document.getElementById('checkSearchReferenceCustomizeRenderSearchUI'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oJumpToContent=document.getElementById('checkSearchReferenceCustomizeJumpToContent'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oTitle=document.getElementById('textSearchReferenceCustomizeTitle'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oKnowledgeTemplate=document.getElementById('selectSearchReferenceCustomizeKnowledgeTemplate'); \n");

				resourceSearchReferenceCustomizeBuilder.Append("var oThumbWidth=document.getElementById('textSearchReferenceCustomizeThumbWidth'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbHeight=document.getElementById('textSearchReferenceCustomizeThumbHeight'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbMarginRight=document.getElementById('textSearchReferenceCustomizeThumbMarginRight'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbMarginBottom=document.getElementById('textSearchReferenceCustomizeThumbMarginBottom'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbBorderColor=document.getElementById('textSearchReferenceCustomizeThumbBorderColor'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbBorderColorHover=document.getElementById('textSearchReferenceCustomizeThumbBorderColorHover'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oThumbBorderWidth=document.getElementById('textSearchReferenceCustomizeThumbBorderWidth'); \n");

				resourceSearchReferenceCustomizeBuilder.Append("var oShowPreview=document.getElementById('checkSearchReferenceCustomizeShowPreview'); \n");

				resourceSearchReferenceCustomizeBuilder.Append("var oShowResourceName=document.getElementById('checkSearchReferenceCustomizeShowResourceName'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oShowResourceSummary=document.getElementById('checkSearchReferenceCustomizeShowResourceSummary'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oShowResourceSummaryOverThumb=document.getElementById('checkSearchReferenceCustomizeShowResourceSummaryOverThumb'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oShowResourceTool=document.getElementById('checkSearchReferenceCustomizeShowResourceTool'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oResourceNameFontColor=document.getElementById('textSearchReferenceCustomizeResourceNameFontColor'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oResourceSummaryFontColor=document.getElementById('textSearchReferenceCustomizeResourceSummaryFontColor'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oResourceToolFontColor=document.getElementById('textSearchReferenceCustomizeResourceToolFontColor'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oResourceToolHoverFontColor=document.getElementById('textSearchReferenceCustomizeResourceToolHoverFontColor'); \n");
				// The select elements are read through options.item(selectedIndex). The script
				// assumes both selects exist, which on the server side depends on the culture list
				// and the template folder being present.
				resourceSearchReferenceCustomizeBuilder.Append("var Culture=oCulture.options.item(oCulture.selectedIndex).value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var PageMenuName=oPageMenuName.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var LightboxView=oLightboxView.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var RenderInfo=oRenderInfo.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var RenderDownload=oRenderDownload.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var RenderEmbed=oRenderEmbed.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var RenderSearchUI=oRenderSearchUI.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var JumpToContent=oJumpToContent.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var Title=oTitle.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var KnowledgeTemplate=oKnowledgeTemplate.options.item(oKnowledgeTemplate.selectedIndex).value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbWidth=oThumbWidth.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbHeight=oThumbHeight.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbMarginRight=oThumbMarginRight.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbMarginBottom=oThumbMarginBottom.value; \n");
				// JavaScript's string replace with a string pattern changes only the first match.
				// "#e5e5e5" becomes "%23e5e5e5", so the colour survives as a query value instead
				// of starting a URL fragment.
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbBorderColor=oThumbBorderColor.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbBorderColorHover=oThumbBorderColorHover.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ThumbBorderWidth=oThumbBorderWidth.value; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ShowPreview=oShowPreview.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ShowResourceName=oShowResourceName.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ShowResourceSummary=oShowResourceSummary.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ShowResourceSummaryOverThumb=oShowResourceSummaryOverThumb.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ShowResourceTool=oShowResourceTool.checked; \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ResourceNameFontColor=oResourceNameFontColor.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ResourceSummaryFontColor=oResourceSummaryFontColor.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ResourceToolFontColor=oResourceToolFontColor.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var ResourceToolHoverFontColor=oResourceToolHoverFontColor.value.replace('#','%23'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var oSearchReferenceUrl=document.getElementById('textSearchReferenceUrl'); \n");
				resourceSearchReferenceCustomizeBuilder.Append("var SearchReferenceUrl=oSearchReferenceUrl.value; \n");
				// Each replace swaps the value up to the next & for the form value, matching
				// case-insensitively. For example, "&LightboxView=True&" with the box unchecked
				// becomes "&LightboxView=false&". If a parameter name is not in the URL, that
				// replace changes nothing.
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/\\?Culture=[^&]*/i,'\\?Culture=' + Culture); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&ActivePageMenuName=[^&]*/i,'&ActivePageMenuName=' + PageMenuName); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&LightboxView=[^&]*/i,'&LightboxView=' + LightboxView); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&RenderInfo=[^&]*/i,'&RenderInfo=' + RenderInfo); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&RenderDownload=[^&]*/i,'&RenderDownload=' + RenderDownload); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&RenderEmbed=[^&]*/i,'&RenderEmbed=' + RenderEmbed); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&RenderSearchUI=[^&]*/i,'&RenderSearchUI=' + RenderSearchUI); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&JumpToContent=[^&]*/i,'&JumpToContent=' + JumpToContent); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Title=[^&]*/i,'&SR_Title=' + Title); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_KnowledgeTemplate=[^&]*/i,'&SR_KnowledgeTemplate=' + KnowledgeTemplate); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Width=[^&]*/i,'&SR_Thumb_Width=' + ThumbWidth); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Height=[^&]*/i,'&SR_Thumb_Height=' + ThumbHeight); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Border_Color=[^&]*/i,'&SR_Thumb_Border_Color=' + ThumbBorderColor); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Border_Color_Hover=[^&]*/i,'&SR_Thumb_Border_Color_Hover=' + ThumbBorderColorHover); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Border_Width=[^&]*/i,'&SR_Thumb_Border_Width=' + ThumbBorderWidth); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Margin_Right=[^&]*/i,'&SR_Thumb_Margin_Right=' + ThumbMarginRight); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Thumb_Margin_Bottom=[^&]*/i,'&SR_Thumb_Margin_Bottom=' + ThumbMarginBottom); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&ShowPreview=[^&]*/i,'&ShowPreview=' + ShowPreview); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Show_Resource_Name=[^&]*/i,'&SR_Show_Resource_Name=' + ShowResourceName); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Show_Resource_Summary=[^&]*/i,'&SR_Show_Resource_Summary=' + ShowResourceSummary); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Show_Resource_Summary_Over_Thumb=[^&]*/i,'&SR_Show_Resource_Summary_Over_Thumb=' + ShowResourceSummaryOverThumb); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Show_Resource_Tool=[^&]*/i,'&SR_Show_Resource_Tool=' + ShowResourceTool); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Resource_Name_Font_Color=[^&]*/i,'&SR_Resource_Name_Font_Color=' + ResourceNameFontColor); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Resource_Summary_Font_Color=[^&]*/i,'&SR_Resource_Summary_Font_Color=' + ResourceSummaryFontColor); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Resource_Tool_Font_Color=[^&]*/i,'&SR_Resource_Tool_Font_Color=' + ResourceToolFontColor); \n");
				resourceSearchReferenceCustomizeBuilder.Append("SearchReferenceUrl=SearchReferenceUrl.replace(/&SR_Resource_Tool_Hover_Font_Color=[^&]*/i,'&SR_Resource_Tool_Hover_Font_Color=' + ResourceToolHoverFontColor); \n");
				// The rebuilt string is written back into the textarea, so the user copies the
				// customized URL from the same box.
				resourceSearchReferenceCustomizeBuilder.Append("oSearchReferenceUrl.value=SearchReferenceUrl; \n");
				resourceSearchReferenceCustomizeBuilder.Append("}\n");

				resourceSearchReferenceCustomizeBuilder.Append("// ]]> --> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</script> \n");

				//BODY
				UI.PortalInput.PortalInput portalInput=new UI.PortalInput.PortalInput();
				// Controls sit two per row as label/input pairs. Their ids are the ones the script
				// above looks up.
				resourceSearchReferenceCustomizeBuilder.Append("<table cellspacing='1' cellpadding='0' class='src_container'> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeCulture","引用页语种"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				//引用语种
				ArrayList arrayCultures=CommonHelper.Cultures;
				// CommonHelper.Cultures is treated as DictionaryEntry items, with Key as the label
				// and Value as the culture name. If the list is null or empty, no select is
				// written.
				if (arrayCultures!=null && arrayCultures.Count>0)
				{
					resourceSearchReferenceCustomizeBuilder.Append("<select class='src_select' id='selectSearchReferenceCustomizeCulture' name='selectSearchReferenceCustomizeCulture' onclick='javascript:SearchReferenceCustomize();'>\n");
					foreach(object cultures in arrayCultures)
					{
						DictionaryEntry de=(DictionaryEntry)cultures;
						// The culture matches on trimmed, lowercased text, so "zh-CN" and "zh-cn"
						// count as the same and that option is preselected.
						if (pCulture.Trim().ToLower()==((string)de.Value).Trim().ToLower())
							resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value='{0}' selected='selected'>{1}</option>\n",CommonHelper.HtmlEscape((string)de.Value),de.Key);
						else
							resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value='{0}'>{1}</option>\n",CommonHelper.HtmlEscape((string)de.Value),de.Key);
					}
					resourceSearchReferenceCustomizeBuilder.Append("</select>\n");
				}
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizePageMenuName","引用页名称"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizePageMenuName' name='textSearchReferenceCustomizePageMenuName' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pPageMenuName));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				// Each boolean becomes the bare attribute "checked" or an empty string that is
				// inserted into the input tag.
				string lightboxViewChecked="";
				string renderInfoChecked="";
				if (pLightboxView) lightboxViewChecked="checked";
				if (pRenderInfo) renderInfoChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeLightboxView","灯箱模式"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeLightboxView' name='checkSearchReferenceCustomizeLightboxView' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",lightboxViewChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderInfo","显示文件信息"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeRenderInfo' name='checkSearchReferenceCustomizeRenderInfo' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",renderInfoChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				string renderDownloadChecked="";
				string renderEmbedChecked="";
				if (pRenderDownload) renderDownloadChecked="checked";
				if (pRenderEmbed) renderEmbedChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderDownload","显示下载链接"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeRenderDownload' name='checkSearchReferenceCustomizeRenderDownload' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",renderDownloadChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderEmbed","显示代码嵌入"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeRenderEmbed' name='checkSearchReferenceCustomizeRenderEmbed' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",renderEmbedChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				string renderSearchUIChecked="";
				string jumpToContentChecked="";
				if (pRenderSearchUI) renderSearchUIChecked="checked";
				if (pJumpToContent) jumpToContentChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeRenderSearchUI","输出搜索界面"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeRenderSearchUI' name='checkSearchReferenceCustomizeRenderSearchUI' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",renderSearchUIChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryJumpToContent","自动跳至内容位置"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeJumpToContent' name='checkSearchReferenceCustomizeJumpToContent' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",jumpToContentChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeTitle","搜索结果标题"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeTitle' name='textSearchReferenceCustomizeTitle' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pTitle));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeKnowledgeTemplate","搜索结果模板"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				// Lists the subdirectories of KnowledgeTemplateLogicalPath as template choices. If
				// that folder does not exist, no select is written at all.
				DirectoryInfo di=new DirectoryInfo(HttpContext.Current.Server.MapPath(KnowledgeTemplateLogicalPath));
				if (di!=null && di.Exists)
				{
					resourceSearchReferenceCustomizeBuilder.Append("<select class='src_select' id='selectSearchReferenceCustomizeKnowledgeTemplate' name='selectSearchReferenceCustomizeKnowledgeTemplate' onclick='javascript:SearchReferenceCustomize();'>\n");
					bool knowledgeTemplateExist=false;
					// Names are compared trimmed and lowercased. A match is preselected and sets
					// knowledgeTemplateExist.
					foreach(DirectoryInfo directoryInfo in di.GetDirectories())
						if (pKnowledgeTemplate.Trim().ToLower()==directoryInfo.Name.Trim().ToLower())
						{
							knowledgeTemplateExist=true;
							resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value='{0}' selected='selected'>{1}</option>\n",CommonHelper.HtmlEscape(directoryInfo.Name),directoryInfo.Name);
						}
						else
							resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value='{0}'>{1}</option>\n",CommonHelper.HtmlEscape(directoryInfo.Name),directoryInfo.Name);
					// The blank-value option means "no template" and is always added last. It is
					// preselected when the current name matched no folder; for example, an empty
					// pKnowledgeTemplate selects it.
					if (!knowledgeTemplateExist)
						resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value='' selected='selected'>{0}</option>\n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeKnowledgeTemplate","搜索结果模板"));
					else
						resourceSearchReferenceCustomizeBuilder.AppendFormat("<option value=''>{0}</option>\n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeKnowledgeTemplate","搜索结果模板"));
					resourceSearchReferenceCustomizeBuilder.Append("</select>\n");
				}
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbWidth","缩略图宽度"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				// Numeric fields go through PortalInput/PortalTextBox with the same onchange hook.
				// The generated element ids are expected to be "text" plus the first argument, as
				// the script looks them up.
				portalInput.AddTextBox(new UI.PortalInput.PortalTextBox("SearchReferenceCustomizeThumbWidth","src_input","100%",true,"onchange='javascript:SearchReferenceCustomize();'",pThumbWidth.ToString()));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbHeight","缩略图高度"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				portalInput.AddTextBox(new UI.PortalInput.PortalTextBox("SearchReferenceCustomizeThumbHeight","src_input","100%",true,"onchange='javascript:SearchReferenceCustomize();'",pThumbHeight.ToString()));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbMarginRight","缩略图水平间距"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				portalInput.AddTextBox(new UI.PortalInput.PortalTextBox("SearchReferenceCustomizeThumbMarginRight","src_input","100%",true,"onchange='javascript:SearchReferenceCustomize();'",pThumbMarginRight.ToString()));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbMarginBottom","缩略图垂直间距"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				portalInput.AddTextBox(new UI.PortalInput.PortalTextBox("SearchReferenceCustomizeThumbMarginBottom","src_input","100%",true,"onchange='javascript:SearchReferenceCustomize();'",pThumbMarginBottom.ToString()));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderColor","缩略图边界颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				// The colour fields are plain inputs with escaped values. The script changes "#"
				// to "%23" when it copies them into the URL.
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeThumbBorderColor' name='textSearchReferenceCustomizeThumbBorderColor' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pThumbBorderColor));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderColorHover","缩略图加亮边界颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeThumbBorderColorHover' name='textSearchReferenceCustomizeThumbBorderColorHover' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pThumbBorderColorHover));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				string showPreviewChecked="";
				if (pShowPreview) showPreviewChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeThumbBorderWidth","缩略图边界宽度"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				portalInput.AddTextBox(new UI.PortalInput.PortalTextBox("SearchReferenceCustomizeThumbBorderWidth","src_input","100%",true,"onchange='javascript:SearchReferenceCustomize();'",pThumbBorderWidth.ToString()));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				// The preview checkbox label reuses a resource string from the search UI and is
				// paired with the border-width box in the same row.
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchCheckShowPreview","显示预览"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeShowPreview' name='checkSearchReferenceCustomizeShowPreview' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",showPreviewChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				string showResourceNameChecked="";
				string showResourceToolChecked="";
				if (pShowResourceName) showResourceNameChecked="checked";
				if (pShowResourceTool) showResourceToolChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceName","显示资源名称"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeShowResourceName' name='checkSearchReferenceCustomizeShowResourceName' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",showResourceNameChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceTool","显示资源工具"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeShowResourceTool' name='checkSearchReferenceCustomizeShowResourceTool' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",showResourceToolChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				string showResourceSummaryChecked="";
				string showResourceSummaryOverThumbChecked="";
				if (pShowResourceSummary) showResourceSummaryChecked="checked";
				if (pShowResourceSummaryOverThumb) showResourceSummaryOverThumbChecked="checked";

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceSummary","显示资源概述"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeShowResourceSummary' name='checkSearchReferenceCustomizeShowResourceSummary' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",showResourceSummaryChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeShowResourceSummaryOverThumb","在缩略图上浮动显示资源概述"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='radio' type='checkbox' id='checkSearchReferenceCustomizeShowResourceSummaryOverThumb' name='checkSearchReferenceCustomizeShowResourceSummaryOverThumb' {0} onclick='javascript:SearchReferenceCustomize();' /> \n",showResourceSummaryOverThumbChecked);
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceNameFontColor","资源名称字体颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeResourceNameFontColor' name='textSearchReferenceCustomizeResourceNameFontColor' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pResourceNameFontColor));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				// This label's resource key names the summary font colour, while its fallback text
				// reads as a background colour. The input below feeds
				// SR_Resource_Summary_Font_Color.
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceSummaryFontColor","资源名称背景颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeResourceSummaryFontColor' name='textSearchReferenceCustomizeResourceSummaryFontColor' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pResourceSummaryFontColor));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");

				resourceSearchReferenceCustomizeBuilder.Append("<tr> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceToolFontColor","资源工具字体颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeResourceToolFontColor' name='textSearchReferenceCustomizeResourceToolFontColor' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pResourceToolFontColor));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_title_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("{0} \n",CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchReferenceCustomizeResourceToolHoverFontColor","资源工具加亮字体颜色"));
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("<td class='src_container_2'> \n");
				resourceSearchReferenceCustomizeBuilder.AppendFormat("<input class='src_input' type='text' id='textSearchReferenceCustomizeResourceToolHoverFontColor' name='textSearchReferenceCustomizeResourceToolHoverFontColor' value='{0}' onchange='javascript:SearchReferenceCustomize();' /> \n",CommonHelper.HtmlEscape(pResourceToolHoverFontColor));
				resourceSearchReferenceCustomizeBuilder.Append(portalInput.Render());
				resourceSearchReferenceCustomizeBuilder.Append("</td> \n");
				resourceSearchReferenceCustomizeBuilder.Append("</tr> \n");
							
				resourceSearchReferenceCustomizeBuilder.Append("</table> \n");
			}
			catch
			{
			}

			// Returns whatever was built, so a failure midway yields a truncated form rather than
			// an exception.
			return resourceSearchReferenceCustomizeBuilder.ToString();
		}

		#region RenderThumbnail(输出缩略图)
		/// <summary>
		/// 输出缩略图
		/// </summary>
		/// <param name="pFileInfo">文件信息</param>
		/// <param name="pFileTitle">文件标题</param>
		/// <param name="pFileSummary">文件概述</param>
		/// <param name="pChecked">是否选中</param>
		/// <param name="pSerial">序列号</param>
		/// <param name="pHidden">是否黑名单</param>
		/// <param name="pApproved">审批状态</param>
		/// <param name="pFileScore">文件评分</param>
		/// <param name="pFileDate">上传时间</param>
		/// <param name="pDimensionWidth">图片宽度</param>
		/// <param name="pDimensionHeight">图片高度</param>
		/// <param name="pFileSize">文件大小</param>
		private string RenderThumbnail(FileInfo pFileInfo,string pFileTitle,string pFileSummary,bool pChecked,int pSerial,bool pHidden,int pApproved,int pFileScore,DateTime pFileDate,int pDimensionWidth,int pDimensionHeight,long pFileSize)
		{
			// Builds one result cell. It picks one of three images in this order: the generated
			// thumbnail if it exists, the original file when it is a picture, or an icon for the
			// file extension. Each case has a Dialogue layout (radio buttons, image, label) and a
			// normal layout (table with image and optional name, summary and tool rows). On error
			// it returns the exception message as the cell content.
			string thumbnailString="";

			try
			{
				StringBuilder thumbnailBuilder=new StringBuilder("");
				string fileName=pFileInfo.FullName;
				string fileNameWithoutPath=pFileInfo.Name;
				string fileTitle=fileNameWithoutPath;
				// A blank stored title falls back to the file name with its extension, for example
				// "photo.jpg".
				if (pFileTitle.Trim().Length>0) fileTitle=pFileTitle;

				// Converts the physical path back to a site-relative path under BaseUrl. The
				// thumbnail, preview and full-size URLs are all derived from it.
				string resourceLogicalPath=CommonHelper.PhysicalPath2LogicalPath(BaseUrl,fileName);

				string thumbResourceUrl=CommonHelper.ThumbnailResourceUrl(resourceLogicalPath);
				string previewImageResourceUrl=CommonHelper.PreviewImageResourceUrl(resourceLogicalPath);
				string fullSizeResourceUrl=CommonHelper.FullSizeResourceUrl(resourceLogicalPath);

				string token="";
				if (mToken.Trim().Length>0)
					token=string.Format("&Token={0}",mToken);

				// The view/edit link opens ModifyResource.aspx in dialogue mode and carries the
				// whole search context so it can lead back to these results. ParentPath and
				// ResourceItem split at the last "/": "/Res/a/b.jpg" gives "/Res/a/" and "b.jpg".
				// A path without "/" makes Substring throw, and that yields the error message.
				string modifyResourceUrl=string.Format("{0}&Dialogue=True&LightboxView={1}&RenderInfo={2}&RenderDownload={3}&RenderEmbed={4}&EditTool=False&ResourceDirectory={5}&ParentPath={6}&ResourceItem={7}&FromResourceSearch=True&Keyword={8}&ResourceSearchType={9}&SearchDirectory={10}&IncludeSubdirectory={11}&OrderBy={12}&OrderByOrder={13}{14}&PageSize={15}&CurrentPage={16}",
					CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx",CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.UI),
					mLightboxView.ToString(),
					mRenderInfo.ToString(),
					mRenderDownload.ToString(),
					mRenderEmbed.ToString(),
					ResourceDirectoryEnum.File,
					HttpContext.Current.Server.UrlEncode(String.Format("{0}/",resourceLogicalPath.Substring(0,resourceLogicalPath.LastIndexOf("/")))),
					HttpContext.Current.Server.UrlEncode(resourceLogicalPath.Substring(resourceLogicalPath.LastIndexOf("/")+1)),
					HttpContext.Current.Server.UrlEncode(mKeyword),
					mResourceSearchType,
					HttpContext.Current.Server.UrlEncode(mSearchDirectory),
					mIncludeSubdirectory,
					mOrderBy,
					mOrderByOrder,
					token,
					mPageSize,
					mCurrentPage);

				modifyResourceUrl=CommonHelper.AttachPrintFriendly2Url(modifyResourceUrl,this.PrintFriendly);

				string pageDirectoryScript="";
				if (mDialogue)
				{
					// In Dialogue mode four radios share the name radioItem, so only one can be
					// chosen: S is the logical path, T the thumbnail, P the preview and F the full
					// size. T, P and F are disabled when the file is not a picture.
					string strChecked="";
					if (pChecked) strChecked="checked";

					string strSafeVersionDisabled="";
					if (CommonHelper.ResourceType(pFileInfo)!=ResourceTypeEnum.Picture)
						strSafeVersionDisabled="disabled";

					// The ids radioItem{n}, radioItemThumbnail{n}, radioItemPreview{n} and
					// radioItemFull{n} match the ids CheckOnResourceSearchResult builds from its
					// type and serial arguments.
					thumbnailBuilder.AppendFormat("<input class='ResourceSearchResultRadio' type='radio' name='radioItem' id='radioItem{0}' value='{1}' onclick='javascript:CheckOnResourceSearchResult(\"\",{0},true);' {2} title='{3}' />S&nbsp;",
						pSerial,
						CommonHelper.HtmlEscape(resourceLogicalPath),
						strChecked,
						CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_WidthSafeVersion","安全宽度")));
					thumbnailBuilder.AppendFormat("<input class='ResourceSearchResultRadio' type='radio' name='radioItem' id='radioItemThumbnail{0}' value='{1}' onclick='javascript:CheckOnResourceSearchResult(\"Thumbnail\",{0},true);' title='{2}' {3}/>T&nbsp;",
						pSerial,
						CommonHelper.HtmlEscape(thumbResourceUrl),
						CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_ThumbnailVersion","缩略")),
						strSafeVersionDisabled);
					thumbnailBuilder.AppendFormat("<input class='ResourceSearchResultRadio' type='radio' name='radioItem' id='radioItemPreview{0}' value='{1}' onclick='javascript:CheckOnResourceSearchResult(\"Preview\",{0},true);' title='{2}' {3}/>P&nbsp;",
						pSerial,
						CommonHelper.HtmlEscape(previewImageResourceUrl),
						CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_PreviewVersion","预览")),
						strSafeVersionDisabled);
					thumbnailBuilder.AppendFormat("<input class='ResourceSearchResultRadio' type='radio' name='radioItem' id='radioItemFull{0}' value='{1}' onclick='javascript:CheckOnResourceSearchResult(\"Full\",{0},true);' title='{2}' {3}/>F<br/>",
						pSerial,
						CommonHelper.HtmlEscape(fullSizeResourceUrl),
						CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_RenderThumbnail_FullVersion","原尺寸")),
						strSafeVersionDisabled);
					// A preselected item also writes its path into hiddenReturnValue, so OK works
					// without a click. The hidden input is only emitted later by Execute in
					// Dialogue mode.
					if (pChecked)
					{
						thumbnailBuilder.Append("<script type=\"text/javascript\"> \n");
						thumbnailBuilder.Append("<!-- <![CDATA[ \n");
						thumbnailBuilder.AppendFormat("document.getElementById(\"hiddenReturnValue\").value=\"{0}\"; \n",resourceLogicalPath);
						thumbnailBuilder.Append("// ]]> --> \n");
						thumbnailBuilder.Append("</script> \n");
					}

					// Shifts the dialogue label 20px right, below the radio row.
					pageDirectoryScript="style='position:relative;left:20px;'";
				}

				//--Preview
				string preview=CommonHelper.PreviewImageResourceUrl(resourceLogicalPath);
				string previewImagePath=CommonHelper.PreviewImageResourcePath(fileName);
				if (!File.Exists(previewImagePath))
					preview=string.Format("{0}Images/NoPreview.gif",BaseUrl);

				//--FileSummary
				string imageFile="";
				// Dimensions are shown only when both are positive, so non-images with 0×0 get no
				// size line.
				if (pDimensionWidth>0 && pDimensionHeight>0)
					imageFile=string.Format("{0} x {1}<br/>",pDimensionWidth,pDimensionHeight);
				string fileSummaryOverThumb="";
				// Example of the text used without a summary: "12 KB (R4)<br/>800 x
				// 600<br/>date<br/>photo.jpg". The size text comes from GetFileSizeAsString, and
				// the file name is escaped but the date is not.
				if (this.mSR_Show_Resource_Summary_Over_Thumb && pFileSummary.Trim().Length>0) fileSummaryOverThumb=CommonHelper.HtmlEscape(pFileSummary);
				else fileSummaryOverThumb=string.Format("{0} (R{1})<br/>{2}{3}<br/>{4}",CommonHelper.GetFileSizeAsString(pFileSize),pFileScore,imageFile,pFileDate,CommonHelper.HtmlEscape(pFileInfo.Name));
							
				//--Resource Unapproved Dot Line
				string strUnapproved="";
				// Border style by status: a hidden item gets a dotted border, in the hover colour
				// if it is unapproved while approval is on, or else in the normal colour. A
				// visible unapproved item only gets the hover colour. A visible approved item gets
				// no extra style.
				string resourceApprove=CommonHelper.GetOption("ResourceApprove").Trim().ToLower();
				if (pHidden)
					if (pApproved!=1 && resourceApprove=="true")
						strUnapproved=strUnapproved=String.Format("border-style:dotted;border-color:{0};",CommonHelper.GetOption("GridNormalHoverFontColor"));
					else
						strUnapproved=String.Format("border-style:dotted;border-color:{0};",CommonHelper.GetOption("GridNormalFontColor"));
				else
					if (pApproved!=1 && resourceApprove=="true")
						strUnapproved=String.Format("border-color:{0};",CommonHelper.GetOption("GridNormalHoverFontColor"));

				//--渲染缩略图
				if (File.Exists(HttpContext.Current.Server.MapPath(thumbResourceUrl)))
				{
					// Case 1 is a generated thumbnail on disk. The img src is a separator image
					// and the real thumbnail is the centred CSS background, so the image keeps the
					// class's box size whatever the thumbnail's shape.
					if (mDialogue)
					{
						thumbnailBuilder.AppendFormat("<img class='Thumbnail' style='{0}background:url({1}) no-repeat center center' src='{2}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);CheckOnResourceSearchResult(\"\",{6},false);' onmouseout='javascript:HideTag();' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' />",
							strUnapproved,
							CommonHelper.HtmlEscape(thumbResourceUrl),
							BaseUrl,
							string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
							CommonHelper.HtmlEscape(fileNameWithoutPath),
							CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
							pSerial);
						thumbnailBuilder.Append("<br/>");
						thumbnailBuilder.AppendFormat("<input readonly class='ThumbnailLabel' value='{0}' {1}/> \n",CommonHelper.HtmlEscape(fileTitle),pageDirectoryScript);
					}
					else
					{
						// The 1px table shrinks to its contents, so the name, summary and tool
						// rows line up with the thumbnail width.
						thumbnailBuilder.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
						thumbnailBuilder.Append("<tr><td> \n");
						// Normal mode: hover shows the tag, shows the preview and caches the view
						// URL, and a click opens the resource through ResourceShow. The same
						// modifyResourceUrl is used for the click and for the cache.
						thumbnailBuilder.AppendFormat("<img class='Thumbnail SR_Thumb' style='{0}background:url({1}) no-repeat center center' src='{2}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);ShowPreview(\"{6}\",this);CacheViewResourceUrl(\"{7}\");' onmouseout='javascript:HideTag();HidePreview();' onclick='javascript:ResourceShow(\"{7}\");'/>",
							strUnapproved,
							CommonHelper.HtmlEscape(thumbResourceUrl),
							BaseUrl,
							string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
							CommonHelper.HtmlEscape(fileNameWithoutPath),
							CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
							CommonHelper.HtmlJavaScriptEscape(preview),
							CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl));
						thumbnailBuilder.Append("</td></tr> \n");

						if (mSR_Show_Resource_Name)
						{
							thumbnailBuilder.Append("<tr><td> \n");
							// Read-only text input sized by the SR_Resource_Name CSS rule, so long
							// titles stay on one line at the thumbnail width.
							thumbnailBuilder.AppendFormat("<input readonly type='text' class='SR_Resource_Name' value='{0}'/> \n",CommonHelper.HtmlEscape(fileTitle));
							thumbnailBuilder.Append("</td></tr> \n");
						}

						if (mSR_Show_Resource_Summary)
						{
							thumbnailBuilder.Append("<tr><td> \n");
							thumbnailBuilder.AppendFormat("<div class='SR_Resource_Summary' />{0}</div> \n",CommonHelper.HtmlEscape(pFileSummary));
							thumbnailBuilder.Append("</td></tr> \n");
						}

						if (mSR_Show_Resource_Tool)
						{
							thumbnailBuilder.Append("<tr><td> \n");
							// Download is a direct link to the file's logical path. View opens the
							// ModifyResource URL through ResourceShow, which follows the lightbox
							// or new-window choice.
							thumbnailBuilder.AppendFormat("<div class='SR_Resource_Tool'><a class='Icon SR_Resource_Tool' href='{0}'>{1}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool' onclick='javascript:ResourceShow(\"{2}\");'>{3}</a></div> \n",
								CommonHelper.HtmlEscape(resourceLogicalPath),
								CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),
								CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl),
								CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
							thumbnailBuilder.Append("</td></tr> \n");
						}
						
						thumbnailBuilder.Append("</table> \n");
					}
				}
				else
				{
					// Case 2 is a picture with no generated thumbnail. The original file becomes
					// the background image, centred and cropped by the Thumbnail box. The markup
					// is otherwise the same as in case 1.
					if (CommonHelper.ResourceType(pFileInfo)==ResourceTypeEnum.Picture)
					{
						if (mDialogue)
						{
							thumbnailBuilder.AppendFormat("<img class='Thumbnail' style='{0}background:url({1}) no-repeat center center' src='{2}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);CheckOnResourceSearchResult(\"\",{6},false);' onmouseout='javascript:HideTag();' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' />",
								strUnapproved,
								CommonHelper.HtmlEscape(resourceLogicalPath),
								BaseUrl,
								string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
								CommonHelper.HtmlEscape(fileNameWithoutPath),
								CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
								pSerial);
							thumbnailBuilder.Append("<br/>");
							thumbnailBuilder.AppendFormat("<input readonly class='ThumbnailLabel' value='{0}' {1}/> \n",CommonHelper.HtmlEscape(fileTitle),pageDirectoryScript);
						}
						else
						{
							thumbnailBuilder.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
							thumbnailBuilder.Append("<tr><td> \n");
							thumbnailBuilder.AppendFormat("<img class='Thumbnail SR_Thumb' style='{0}background:url({1}) no-repeat center center;' src='{2}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);ShowPreview(\"{6}\",this);CacheViewResourceUrl(\"{7}\");' onmouseout='javascript:HideTag();HidePreview();' onclick='javascript:ResourceShow(\"{7}\");'/>",
								strUnapproved,
								CommonHelper.HtmlEscape(resourceLogicalPath),
								BaseUrl,
								string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
								CommonHelper.HtmlEscape(fileNameWithoutPath),
								CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
								CommonHelper.HtmlJavaScriptEscape(preview),
								CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl));
							thumbnailBuilder.Append("</td></tr> \n");

							if (mSR_Show_Resource_Name)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<input readonly type='text' class='SR_Resource_Name' value='{0}'/> \n",CommonHelper.HtmlEscape(fileTitle));
								thumbnailBuilder.Append("</td></tr> \n");
							}

							if (mSR_Show_Resource_Summary)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<div class='SR_Resource_Summary' />{0}</div> \n",CommonHelper.HtmlEscape(pFileSummary));
								thumbnailBuilder.Append("</td></tr> \n");
							}

							if (mSR_Show_Resource_Tool)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<div class='SR_Resource_Tool'><a class='Icon SR_Resource_Tool' href='{0}'>{1}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool' onclick='javascript:ResourceShow(\"{2}\");'>{3}</a></div> \n",
									CommonHelper.HtmlEscape(resourceLogicalPath),
									CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),
									CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl),
									CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
								thumbnailBuilder.Append("</td></tr> \n");
							}
							
							thumbnailBuilder.Append("</table> \n");
						}
					}
					else
					{
						//--其他格式图标
						string thumbnailTemp=pFileInfo.Extension.Replace(".","");
						if (!File.Exists(HttpContext.Current.Server.MapPath(String.Format("{0}images/ResourceFormat/{1}.png",BaseUrl,thumbnailTemp))))
							thumbnailTemp="na";
						if (mDialogue)
						{
							// The icon path is built from BaseUrl, so the background and separator
							// source share one base. Dialogue wiring is the same as in the other
							// cases.
							thumbnailBuilder.AppendFormat("<img class='Thumbnail' style='{0}background:url({1}images/ResourceFormat/{2}.png)  no-repeat center center' src='{1}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);CheckOnResourceSearchResult(\"\",{6},false);' onmouseout='javascript:HideTag();' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' />",
								strUnapproved,
								BaseUrl,
								CommonHelper.HtmlEscape(thumbnailTemp),
								string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
								CommonHelper.HtmlEscape(fileNameWithoutPath),
								CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
								pSerial);
							thumbnailBuilder.Append("<br/>");
							thumbnailBuilder.AppendFormat("<input readonly class='ThumbnailLabel' value='{0}' {1}/> \n",CommonHelper.HtmlEscape(fileTitle),pageDirectoryScript);
						}
						else
						{
							thumbnailBuilder.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
							thumbnailBuilder.Append("<tr><td> \n");
							thumbnailBuilder.AppendFormat("<img class='Thumbnail SR_Thumb' style='{0}background:url({1}images/ResourceFormat/{2}.png) no-repeat center center' src='{1}images/separator.gif' title='{3}' alt='{4}' onmouseover='javascript:ShowTag(\"{5}\",this);ShowPreview(\"{6}\",this);CacheViewResourceUrl(\"{7}\");'  onmouseout='javascript:HideTag();HidePreview();' onclick='javascript:ResourceShow(\"{7}\");'/>",
								strUnapproved,
								BaseUrl,
								CommonHelper.HtmlEscape(thumbnailTemp),
								string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(resourceLogicalPath)),
								CommonHelper.HtmlEscape(fileNameWithoutPath),
								CommonHelper.HtmlJavaScriptEscape(fileSummaryOverThumb),
								CommonHelper.HtmlJavaScriptEscape(preview),
								CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl));
							thumbnailBuilder.Append("</td></tr> \n");

							if (mSR_Show_Resource_Name)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<input readonly type='text' class='SR_Resource_Name' value='{0}'/> \n",CommonHelper.HtmlEscape(fileTitle));
								thumbnailBuilder.Append("</td></tr> \n");
							}

							if (mSR_Show_Resource_Summary)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<div class='SR_Resource_Summary' />{0}</div> \n",CommonHelper.HtmlEscape(pFileSummary));
								thumbnailBuilder.Append("</td></tr> \n");
							}

							if (mSR_Show_Resource_Tool)
							{
								thumbnailBuilder.Append("<tr><td> \n");
								thumbnailBuilder.AppendFormat("<div class='SR_Resource_Tool'><a class='Icon SR_Resource_Tool' href='{0}'>{1}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool' onclick='javascript:ResourceShow(\"{2}\");'>{3}</a></div> \n",
									CommonHelper.HtmlEscape(resourceLogicalPath),
									CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),
									CommonHelper.HtmlJavaScriptEscape(modifyResourceUrl),
									CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
								thumbnailBuilder.Append("</td></tr> \n");
							}
							
							thumbnailBuilder.Append("</table> \n");
						}
					}
				}
			
				// The finished markup is copied out only at the end, so an exception midway
				// discards the partial cell and returns just the message.
				thumbnailString=thumbnailBuilder.ToString();
			}
			catch(Exception exception)
			{
				// The exception text becomes this result's cell. Execute still wraps it in the
				// floating div, so one bad row does not stop the others.
				thumbnailString=exception.Message;
			}

			return thumbnailString;
		}
		#endregion
	}
}
