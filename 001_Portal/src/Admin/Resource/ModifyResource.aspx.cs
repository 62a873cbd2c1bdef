/*
 * Edits one resource folder or file described by the request's query string. Page_Load copies
 * every query parameter into fields, writes the page header, picks a branch by page mode, and then
 * writes the footer. In File mode, UserInterFace renders the resource. When editing is allowed, it
 * wraps the resource in a multipart form whose action points back here in Modify mode with the
 * same context. In Modify mode, BusinessLogicModify applies the change and redirects either to
 * this page again or to a listing page, depending on which submit button was posted. Failures in
 * either branch become a lightbox message on PageClose, which the footer renders last.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using PortalComponent;
using PortalComponent.UI.Page;
using BL = PortalComponent.BL;
using UI = PortalComponent.UI;

namespace Portal.Admin.Resource
{
	/// <summary>
	/// 修改资源条目 的摘要说明。
	/// </summary>
	public class ModifyResource : Template
	{
		/// <summary>
		/// These fields hold the parsed query parameters. The initializers are the values kept when
		/// a parameter is malformed, because Page_Load swallows every parse failure.
		/// </summary>
		private PortalComponent.ResourceDirectoryEnum mResourceDirectory = PortalComponent.ResourceDirectoryEnum.Folder;
		private string mParentPath = "";
		private string mResourceItem = "";
		private bool mEditTool = true;
		private string mFile = "";
		private bool mDialogue = false;
		private bool mLightboxEmbed = false;
		private bool mLightboxView = true;
		private bool mRenderInfo = true;
		private bool mRenderDownload = true;
		private bool mRenderEmbed = true;
		/// <summary>
		/// The two "From" flags carry the search or approval-query context into the form action and
		/// the redirects, so the user can return to the same list, page and ordering.
		/// </summary>
		private bool mFromResourceSearch = false;
		private bool mFromResourceApproveQuery = false;
		private string mKeyword = "";
		private int mApproveQueryFlag = 0;
		private PortalComponent.ResourceSearchTypeEnum mResourceSearchType = PortalComponent.ResourceSearchTypeEnum.FileName;
		private string mSearchDirectory = "";
		private bool mIncludeSubdirectory = true;
		private string mOrderBy = "";
		private string mOrderByOrder = "";
		private string mToken = "";
		private int mPageSize = 0;
		private int mCurrentPage = 1;

		private void Page_Load(object sender, System.EventArgs e)
		{			
			RemoveCache();
			PageFrameInitialization();

			try 
			{ 
				// This Enum.Parse overload is case-sensitive and throws on an unknown name, and
				// the empty catch then leaves the Folder default in place.
				mResourceDirectory = (PortalComponent.ResourceDirectoryEnum)Enum.Parse(typeof(PortalComponent.ResourceDirectoryEnum), GetQueryString("ResourceDirectory", "Folder")); 
			}
			catch 
			{
			}
				
			mParentPath = GetQueryString("ParentPath");
			mResourceItem = GetQueryString("ResourceItem");
				
			try 
			{ 
				mEditTool = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("EditTool", "true")); 
			}
			catch 
			{
			}

			// A non-empty File parameter overrides ResourceDirectory, ParentPath, ResourceItem and
			// EditTool read above, so this block must stay after them. Example: File
			// "/res/a/b.jpg" gives ParentPath "/res/a/" and ResourceItem "b.jpg". With no '/',
			// LastIndexOf returns -1, so ParentPath becomes "" and the whole value becomes the
			// item.
			mFile = GetQueryString("File");
			if (mFile.Trim().Length > 0)
			{
				mResourceDirectory = ResourceDirectoryEnum.File;
				mParentPath = mFile.Substring(0, mFile.LastIndexOf('/') + 1);
				mResourceItem = mFile.Substring(mFile.LastIndexOf('/') + 1);
				// Opening a resource by File path always turns the edit form off.
				mEditTool = false;
			}
				
			try 
			{ 
				mDialogue = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false")); 
			}
			catch 
			{
			}

			try 
			{ 
				mLightboxEmbed = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("LightboxEmbed", "false")); 
			}
			catch 
			{
			}

			try 
			{ 
				mLightboxView = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("LightboxView", "true")); 
			}
			catch 
			{
			}

			try 
			{ 
				mRenderInfo = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("RenderInfo", "true")); 
			}
			catch 
			{
			}

			try 
			{ 
				mRenderDownload = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("RenderDownload", "true")); 
			}
			catch 
			{
			}

			try 
			{ 
				mRenderEmbed = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("RenderEmbed", "true")); 
			}
			catch 
			{
			}

			try 
			{ 
				mFromResourceSearch = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromResourceSearch", "false")); 
			}
			catch 
			{
			}

			try 
			{ 
				mFromResourceApproveQuery = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("FromResourceApproveQuery", "false")); 
			}
			catch 
			{
			}

			mKeyword = GetQueryString("Keyword");
				
			try 
			{ 
				mApproveQueryFlag = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("ApproveQueryFlag", "0")); 
			}
			catch 
			{
			}

			try 
			{ 
				mResourceSearchType = (PortalComponent.ResourceSearchTypeEnum)Enum.Parse(typeof(PortalComponent.ResourceSearchTypeEnum), GetQueryString("ResourceSearchType", PortalComponent.ResourceSearchTypeEnum.FileName.ToString()));
			}
			catch 
			{
			}

			mSearchDirectory = GetQueryString("SearchDirectory");

			try 
			{ 
				mIncludeSubdirectory = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("IncludeSubdirectory", "true")); 
			}
			catch 
			{
			}

			mOrderBy = GetQueryString("OrderBy");
			mOrderByOrder = GetQueryString("OrderByOrder");
			mToken = GetQueryString("Token");
				
			try 
			{ 
				mPageSize = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("PageSize", "0")); 
			}
			catch 
			{
			}

			try 
			{ 
				mCurrentPage = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("CurrentPage", "1")); 
			}
			catch 
			{
			}

			// The header is written only after parsing, because PageFrameOpen reads mEditTool and
			// mDialogue.
			PageFrameOpen();

			// Only Modify runs the update; File and any other mode render the page.
			switch (Current.PageMode)
			{
				case PageModeEnum.Modify : 
					BusinessLogicModify();
					break;
				case PageModeEnum.File :
				default :
					UserInterFace();
					break;
			}

			// This is written last so that any error message a branch stored on PageClose is
			// included.
			PageFrameClose();
		}

		/// <summary>
		/// Runs on the form post. ResourceModify applies the change to the parsed target, and the
		/// redirect target then depends on whether submitModify was the button posted.
		/// </summary>
		private void BusinessLogicModify()
		{
			BL.Admin.Resource.ResourceModify mResourceModify;
			string mExtraQueryString;
			string mHttpURLTarget;
			string mHttpURL;
			UI.ErrorReport mError;

			try
			{
				mResourceModify = new BL.Admin.Resource.ResourceModify(this.UserName, this.ResourceLogicalPath, this.mResourceDirectory, this.mParentPath, this.mResourceItem);
				mResourceModify.Execute();

				// submitModify stays on the edit page. Any other submit, such as the
				// submitModifyAndReturn button the form offers, takes the else branch to a
				// listing.
				if (Request.Form["submitModify"] != null && Request.Form["submitModify"].Trim().Length > 0)
				{	
					mExtraQueryString = "";

					if (mFromResourceSearch)
						mExtraQueryString = String.Format("&FromResourceSearch=True&Keyword={0}&ResourceSearchType={1}&SearchDirectory={2}&IncludeSubdirectory={3}&OrderBy={4}&OrderByOrder={5}&Token={6}&PageSize={7}&CurrentPage={8}", 
							Server.UrlEncode(this.mKeyword), 
							this.mResourceSearchType, 
							Server.UrlEncode(mSearchDirectory), 
							this.mIncludeSubdirectory, 
							this.mOrderBy, 
							this.mOrderByOrder, 
							this.mToken, 
							this.mPageSize, 
							this.mCurrentPage);

					// When both flags are set, this string replaces the search one, so only the
					// approval context survives.
					if (mFromResourceApproveQuery)
						mExtraQueryString = String.Format("&FromResourceApproveQuery=True&ApproveQueryFlag={0}&OrderBy={1}&OrderByOrder={2}&PageSize={3}&CurrentPage={4}", 
							this.mApproveQueryFlag, 
							Server.UrlEncode(this.mOrderBy), 
							Server.UrlEncode(this.mOrderByOrder), 
							this.mPageSize, 
							this.mCurrentPage);

					// Returns to this page in File mode. The item name comes from the modify
					// object rather than the request, so the reloaded page names the item as it
					// stands after Execute.
					mHttpURLTarget = String.Format("{0}&Dialogue={1}&LightboxEmbed={2}&EditTool={3}&ResourceDirectory={4}&ParentPath={5}&ResourceItem={6}{7}#UiBookmark", 
						PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx", this.ActivePageMenuName, PageModeEnum.File), 
						this.mDialogue, 
						this.mLightboxEmbed, 
						this.mEditTool, 
						Server.UrlEncode(this.mResourceDirectory.ToString()), 
						Server.UrlEncode(this.mParentPath), 
						Server.UrlEncode(mResourceModify.ResourceItem), 
						mExtraQueryString);

					mHttpURLTarget = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURLTarget, this.CurrentBase.PrintFriendly);
						
					Response.Redirect(mHttpURLTarget, true);
				}
				else
				{
					mHttpURL = "";

					// This is a trimmed, case-insensitive substring test. A parent path containing
					// the random-resource path goes to ShowRandomResource, with the last folder
					// name of its mapped physical path as Directory; every other path goes to the
					// resource tree.
					if (this.mParentPath.Trim().ToLower().IndexOf(this.RandomResourceLogicalPath.Trim().ToLower()) == -1)
						mHttpURL = String.Format("{0}#UiBookmark", 
							PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx", this.ActivePageMenuName, PageModeEnum.File));
					else
						mHttpURL = String.Format("{0}&Directory={1}&Dialogue=false&EditTool=true#UiBookmark", 
							PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ShowRandomResource.aspx", this.ActivePageMenuName, PageModeEnum.File), 
							Server.UrlEncode((new System.IO.DirectoryInfo(Server.MapPath(this.mParentPath))).Name));

					mHttpURL = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURL, this.CurrentBase.PrintFriendly);
					
					Response.Redirect(mHttpURL, true);
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// 此处什么也不做是特意的，因为Response.Redirect会引发程序抛出该异常，Response.End也是如此
			}
			catch (Exception exc)
			{
				mError = new UI.ErrorReport(this.BaseUrl, 
					this.ClientImagesLogicalPath, 
					PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_BusinessLogicModify_ErrorTitle", "修改资源条目"), 
					exc.Message, 
					PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_BusinessLogicModify_ErrorAction", "返回"), 
					"javascript:history.go(-2);");
				// The report is shown as a lightbox only because PageFrameClose renders PageClose
				// after this branch returns.
				this.PageClose.LightboxMessage = mError.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Empty;
			}
		}

		/// <summary>
		/// Renders the resource through ModifyResourceUI. The search or approval context is copied
		/// onto it before DataBind, and Render is called only after DataBind.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder mStringBuilder = new StringBuilder("");
			UI.Admin.Resource.ModifyResourceUI mResourceUI;
			UI.SubmitButton mButton;
			string mResourceUIHTML;
			string mButtonHTML;
			string mHttpURLTarget;
			string mOnSubmit;
			string mExtraQueryString;
			UI.ErrorReport mError;

			try
			{
				mResourceUI = new UI.Admin.Resource.ModifyResourceUI(this.UserName, 
					this.BaseUrl, 
					this.ThisContextPage, 
					this.ClientImagesLogicalPath, 
					this.ResourceLogicalPath, 
					this.mResourceDirectory, 
					this.mParentPath, 
					this.mResourceItem, 
					this.mEditTool, 
					this.mDialogue, 
					this.mLightboxEmbed, 
					this.mLightboxView, 
					this.mRenderInfo, 
					this.mRenderDownload, 
					this.mRenderEmbed);
				mResourceUI.Menu = this.Menu;
				
				if (mFromResourceSearch)
				{
					mResourceUI.FromResourceSearch = true;
					mResourceUI.Keyword = mKeyword;
					mResourceUI.ResourceSearchType = mResourceSearchType;
					mResourceUI.SearchDirectory = mSearchDirectory;
					mResourceUI.IncludeSubdirectory = mIncludeSubdirectory;
					mResourceUI.OrderBy = mOrderBy;
					mResourceUI.OrderByOrder = mOrderByOrder;
					mResourceUI.Token = mToken;
					mResourceUI.PageSize = mPageSize;
					mResourceUI.CurrentPage = mCurrentPage;
				}

				if (mFromResourceApproveQuery)
				{
					mResourceUI.FromResourceApproveQuery = true;
					mResourceUI.ApproveQueryFlag = mApproveQueryFlag;
					mResourceUI.OrderBy = mOrderBy;
					mResourceUI.OrderByOrder = mOrderByOrder;
					mResourceUI.PageSize = mPageSize;
					mResourceUI.CurrentPage = mCurrentPage;
				}

				mResourceUI.DataBind();

				// With editing on, the rendered resource is wrapped in a form that posts back here
				// carrying the same directory, path, item, display flags and list context. Without
				// editing, the resource is written bare.
				if (mEditTool)
				{
					// page 中的resource表单内容
					if (!mLightboxEmbed)
						mButton = new UI.SubmitButton(this.BaseUrl, 
							new string[,] {{"submitModify", PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_UserInterFace_ButtonModifyCaption", "修改")}, {"submitModifyAndReturn", PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_UserInterFace_ButtonModifyAndReturnCaption", "修改并返回")}}, 
							"width='100%' border='0' cellspacing='0' cellpadding='0'");
					else
						mButton = new UI.SubmitButton(this.BaseUrl, 
							new string[,] {{"submitModify", PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_UserInterFace_ButtonModifyCaption", "修改")}}, 
							"width='100%' border='0' cellspacing='0' cellpadding='0'");

					mExtraQueryString = "";

					if (mFromResourceSearch)
						mExtraQueryString = String.Format("&FromResourceSearch=True&Keyword={0}&ResourceSearchType={1}&SearchDirectory={2}&IncludeSubdirectory={3}&OrderBy={4}&OrderByOrder={5}&Token={6}&PageSize={7}&CurrentPage={8}", 
							Server.UrlEncode(this.mKeyword), 
							this.mResourceSearchType, 
							Server.UrlEncode(mSearchDirectory), 
							this.mIncludeSubdirectory, 
							this.mOrderBy, 
							this.mOrderByOrder, 
							this.mToken, 
							this.mPageSize, 
							this.mCurrentPage);

					if (mFromResourceApproveQuery)
						mExtraQueryString = String.Format("&FromResourceApproveQuery=True&ApproveQueryFlag={0}&OrderBy={1}&OrderByOrder={2}&PageSize={3}&CurrentPage={4}", 
							this.mApproveQueryFlag, 
							Server.UrlEncode(this.mOrderBy), 
							Server.UrlEncode(this.mOrderByOrder), 
							this.mPageSize, 
							this.mCurrentPage);

					// The action keeps this page's own URL and only switches its page mode to
					// Modify.
					mHttpURLTarget = String.Format("{0}&Dialogue={1}&LightboxEmbed={2}&EditTool={3}&ResourceDirectory={4}&ParentPath={5}&ResourceItem={6}{7}#UiBookmark", 
						PortalComponent.CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Modify), 
						this.mDialogue, 
						this.mLightboxEmbed, 
						this.mEditTool, 
						Server.UrlEncode(this.mResourceDirectory.ToString()), 
						Server.UrlEncode(this.mParentPath), 
						Server.UrlEncode(this.mResourceItem), 
						mExtraQueryString);

					mHttpURLTarget = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURLTarget, this.CurrentBase.PrintFriendly);
						
					mResourceUIHTML = mResourceUI.Render();

					mOnSubmit = "";
					// Folders and files get different client-side checks, and the onsubmit result
					// decides whether the browser posts.
					if (this.mResourceDirectory == PortalComponent.ResourceDirectoryEnum.Folder)
						mOnSubmit = "javascript:return FolderInputValidate();";
					else
						mOnSubmit = "javascript:return FileInputValidate();";

					// Multipart encoding is needed if the rendered fields include a file input.
					// The action URL is HTML-escaped because it sits inside a single-quoted
					// attribute.
					mStringBuilder.AppendFormat("<form enctype='multipart/form-data' name='formModifyResource' id='formModifyResource' method='post' action='{0}' onsubmit='{1}'>\n", PortalComponent.CommonHelper.HtmlEscape(mHttpURLTarget), mOnSubmit);

					mStringBuilder.Append(mResourceUIHTML);

					mButtonHTML = mButton.Render();
					
					mStringBuilder.Append(mButtonHTML);

					mStringBuilder.Append("</form>\n\n");

					mStringBuilder.Append("<br/>\n");
				}
				else
					mStringBuilder.Append(mResourceUI.Render());

				
				// 输出页面
				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception exc)
			{
				// Unlike the modify error, this report appends the stack trace to the message and
				// offers no back action.
				mError = new UI.ErrorReport(this.BaseUrl, 
					this.ClientImagesLogicalPath, 
					PortalComponent.CommonHelper.GetResourceString("ModifyResource_ASPX_UserInterFace_ErrorTitle", "修改资源条目"), 
					exc.Message + exc.StackTrace);
				this.PageClose.LightboxMessage = mError.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Empty;
			}
		}

		/// <summary>
		/// Registers client scripts on PageOpen, so it must run before PageFrameOpen renders the
		/// header.
		/// </summary>
		private void PageFrameInitialization()
		{
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "InputValidate.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "Admin/Resource/ResourceInputValidate.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "Score.js"));
		}

		private void PageFrameOpen()
		{
			// The PageOpen editor settings are applied only when the edit form is shown outside a
			// dialogue.
			if (this.mEditTool && !this.mDialogue)
			{
				this.PageOpen.HtmlEdit = 2;
				this.PageOpen.Convert_urls = true;
			}

			// The same mDialogue flag is passed to PageClose in PageFrameClose.
			Response.Write(this.PageOpen.Render(this.mDialogue));
		}

		private void PageFrameClose()
		{
			Response.Write(this.PageClose.Render(this.mDialogue));
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// A Token that matches the active menu name lifts the login and admin-editor requirements
		/// for this request. Otherwise a logged-in admin editor is required. These flags are set
		/// during OnInit, before base.OnInit runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			if (PortalComponent.CommonHelper.ActivePageMenuNameMatchToken(this.ActivePageMenuName, GetQueryString("Token")))
			{
				NeedLogin = false;
				NeedAdmin = false;
				NeedAdminEditor = false;
			}
			else
			{
				NeedLogin = true;
				NeedAdmin = false;
				NeedAdminEditor = true;
			}
		}
	}
}
