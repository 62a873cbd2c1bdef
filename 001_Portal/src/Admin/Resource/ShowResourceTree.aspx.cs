/*
 * Renders the administrator's resource tree page or, depending on the page mode, deletes a
 * resource entry or shows a delete confirmation instead. Page_Load first reads the query-string
 * options into the fields. It then registers scripts, writes the page header, runs one branch and
 * writes the footer. The branches share the lightbox settings on PageClose: errors and the
 * confirmation are placed there and only appear when PageFrameClose renders the footer, so that
 * call must stay last. A successful delete redirects back to the tree at the parent folder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Portal.Admin.Resource
{
	/// <summary>
	/// 资源树
	/// </summary>
	public class ShowResourceTree : Template
	{
		/// <summary>
		/// 资源目录
		/// </summary>
		private PortalComponent.ResourceDirectoryEnum mResourceDirectory = PortalComponent.ResourceDirectoryEnum.Folder;

		/// <summary>
		/// 父目录路径
		/// </summary>
		private string mParentPath = "";

		/// <summary>
		/// 资源条目
		/// </summary>
		private string mResourceItem = "";

		/// <summary>
		/// 以对话框方式显示资源树
		/// </summary>
		private bool mDialogue = false;

		/// <summary>
		/// 显示资源编辑工具集
		/// </summary>
		private bool mEditTool = true;

		/// <summary>
		/// 资源树单选标记选项
		/// </summary>
		private PortalComponent.ResourceTreeRadioOptionEnum mResourceTreeRadioOption = PortalComponent.ResourceTreeRadioOptionEnum.None;

		/// <summary>
		/// 资源树高度，像素
		/// </summary>
		private string mHeight = "100%";

		/// <summary>
		/// 关联事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//清除页面缓存
			RemoveCache();

			// This Enum.Parse is case-sensitive, so a value such as "folder" or an unknown name
			// throws, and the empty catch leaves mResourceDirectory at Folder.
			try
			{
				mResourceDirectory = (PortalComponent.ResourceDirectoryEnum)Enum.Parse(
					typeof(PortalComponent.ResourceDirectoryEnum), GetQueryString("ResourceDirectory", "Folder"));

			}
			catch {}

			// ParentPath and ResourceItem are read with no default and trimmed; both go unchanged
			// to the delete and confirm objects, and ParentPath also positions the tree.
			mParentPath = GetQueryString("ParentPath").Trim();
			mResourceItem = GetQueryString("ResourceItem").Trim();

			try
			{
				// If ReplaceNullBool throws on the text, the empty catch keeps mDialogue at false.
				mDialogue = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false").Trim());
			}
			catch {}

			try
			{
				// Same pattern: a failure keeps the edit tools shown (true).
				mEditTool = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("EditTool", "true").Trim());
			}
			catch {}

			try
			{
				// Unlike the directory option, this parse ignores case, so "none" and "NONE" both
				// parse; anything invalid leaves None.
				mResourceTreeRadioOption = (PortalComponent.ResourceTreeRadioOptionEnum)Enum.Parse(
					typeof(PortalComponent.ResourceTreeRadioOptionEnum), GetQueryString("ResourceTreeRadioOption", "None"), true);

			}
			catch {}

			// Height stays text and reaches the tree as given, so "100%" or "400" pass through
			// without parsing.
			mHeight = GetQueryString("Height", "100%").Trim();

			//页头初始化
			PageFrameInitialization();

			//页头开始
			PageFrameOpen();

			// Every option is parsed before the header calls above because mDialogue changes the
			// script list and both Render calls; the switch then picks the one body for the page.
			switch (Current.PageMode)
			{

				// Both delete modes perform the deletion and redirect; the tree is not drawn.
				case PortalComponent.PageModeEnum.RecordDelete:
				case PortalComponent.PageModeEnum.Delete:
					BusinessLogicDelete();
					break;

				// The confirm modes, including the value spelled Dilalogue, put the confirmation
				// in the footer lightbox instead of drawing the tree.
				case PortalComponent.PageModeEnum.RecordDeleteConfirm:
				case PortalComponent.PageModeEnum.Dilalogue:
					BusinessLogicConfirm();
					break;

				// No mode, or any mode not listed above, draws the tree.
				case PortalComponent.PageModeEnum.None:
				default:
					UserInterFace();
					break;
			}

			//页脚开始
			PageFrameClose();
		}


		/// <summary>
		/// 业务逻辑：删除
		/// </summary>
		private void BusinessLogicDelete()
		{
			try
			{
				// The delete gets the user name and the root ResourceLogicalPath along with the
				// parsed directory flag, parent path and item.
				PortalComponent.BL.Admin.Resource.ResourceDelete rd = new PortalComponent.BL.Admin.Resource.ResourceDelete(
					UserName,
					ResourceLogicalPath,
					mResourceDirectory,
					mParentPath,
					mResourceItem
					);
				rd.Execute();

				// Builds the return address from the current page with PageMode None plus the
				// URL-encoded ParentPath, so the redirect reopens the tree at the folder that held
				// the entry; a space in the path, for example, is sent as "+".
				string mPageMode = string.Format("{0}&ParentPath={1}", PortalComponent.CommonHelper.AttachPageMode2Url(
					ThisContextPage, PortalComponent.PageModeEnum.None), Server.UrlEncode(mParentPath));

				// Print-friendly state is carried over so the redirected page keeps the same view.
				mPageMode = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mPageMode, CurrentBase.PrintFriendly);

				// Redirect with endResponse true stops the request by throwing
				// ThreadAbortException, which the empty catch swallows so a successful delete is
				// not reported as an error.
				Response.Redirect(mPageMode, true);
			}
			catch (System.Threading.ThreadAbortException) {}
			catch (Exception ex)
			{
				// Any other failure shows the exception text in an error lightbox whose return
				// link goes two entries back in browser history.
				PortalComponent.UI.ErrorReport rp = new PortalComponent.UI.ErrorReport(
					BaseUrl,
					ClientImagesLogicalPath,
					PortalComponent.CommonHelper.GetResourceString("ShowResourceTree_ASPX_BusinessLogicDelete_ErrorTitle", "删除选定的资源条目"),
					ex.Message,
					PortalComponent.CommonHelper.GetResourceString("ShowResourceTree_ASPX_BusinessLogicDelete_ErrorAction", "返回"),
					"javascript:history.go(-2);"
					);
				PageClose.LightboxMessage = rp.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxError;
			}
		}


		/// <summary>
		/// 业务逻辑：确认删除
		/// </summary>
		private void BusinessLogicConfirm()
		{
			try
			{
				// Only builds and renders the confirmation; no resource is changed in this branch.
				PortalComponent.BL.Admin.Resource.ResourceDeleteConfirm dc = new PortalComponent.BL.Admin.Resource.ResourceDeleteConfirm(
					UserName,
					BaseUrl,
					ClientImagesLogicalPath,
					ThisContextPage,
					ResourceLogicalPath,
					mResourceDirectory,
					mParentPath,
					mResourceItem
					);

				PageClose.LightboxMessage = dc.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxInfo;
			}
			catch (Exception ex)
			{
				PortalComponent.UI.ErrorReport rp = new PortalComponent.UI.ErrorReport(
					BaseUrl,
					ClientImagesLogicalPath,
					PortalComponent.CommonHelper.GetResourceString("ShowResourceTree_ASPX_BusinessLogicConfirm_ErrorTitle", "资源条目删除确认"),
					ex.Message,
					PortalComponent.CommonHelper.GetResourceString("ShowResourceTree_ASPX_BusinessLogicConfirm_ErrorAction", "返回")
					);
				PageClose.LightboxMessage = rp.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxError;
			}
		}


		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				// Resets the lightbox to blank and hidden so the footer shows nothing unless the
				// catch below replaces these settings.
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxBlank;
				PageClose.LightboxOn = false;

				PortalComponent.UI.Admin.Resource.ResourceTree rt = new PortalComponent.UI.Admin.Resource.ResourceTree(
					UserName,
					BaseUrl,
					ThisContextPage,
					ClientImagesLogicalPath,
					ResourceLogicalPath,
					mDialogue,
					mEditTool,
					mResourceTreeRadioOption,
					mHeight
					);

				rt.PrintFriendly = CurrentBase.PrintFriendly;
			
				// When ParentPath is non-blank after PathTrim with "/", the tree opens at that
				// node with one trailing slash, for example a trimmed "Docs/Img" becomes
				// "Docs/Img/"; otherwise the tree keeps its own default node.
				if (PortalComponent.CommonHelper.PathTrim(mParentPath, "/").Trim().Length > 0)
					rt.CurrentTreeNode = string.Format("{0}/",PortalComponent.CommonHelper.PathTrim(mParentPath, "/"));

				Response.Write(rt.Render());
			}
			catch (Exception ex)
			{
				PortalComponent.UI.ErrorReport rp = new PortalComponent.UI.ErrorReport(
					BaseUrl,
					ClientImagesLogicalPath,
					PortalComponent.CommonHelper.GetResourceString("ShowResourceTree_ASPX_UserInterFace_ErrorTitle", "资源树"),
					ex.Message
					);
				PageClose.LightboxMessage = rp.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxError;
			}
		}


		/// <summary>
		/// 页头初始化
		/// </summary>
		private void PageFrameInitialization()
		{
			// These scripts are written by PageOpen.Render, so they must be added before
			// PageFrameOpen runs.
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));

			// In dialog mode the page also loads the TinyMCE popup script.
			if (mDialogue)
				PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
		}


		/// <summary>
		/// 页头开始
		/// </summary>
		private void PageFrameOpen()
		{
			// The header render takes mDialogue, matching the footer render.
			Response.Write(PageOpen.Render(mDialogue));
		}


		/// <summary>
		/// 页脚开始
		/// </summary>
		private void PageFrameClose()
		{
			// Renders the footer together with whatever lightbox state the chosen branch left on
			// PageClose.
			Response.Write(PageClose.Render(mDialogue));
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the flags requiring
		/// login and admin-editor rights are set before the base class initializes.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion
	}
}
