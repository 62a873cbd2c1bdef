/*
 * Moves one resource, chosen by the query string, to another folder. In File mode, UserInterFace
 * renders a target picker inside a form that posts back here in Move mode. In Move mode,
 * BusinessLogicMove runs the move and redirects. The header is written before the parameters are
 * read, and any error is stored on PageClose for the footer to show. A logged-in admin editor is
 * always required.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using PortalComponent;
using PortalComponent.UI.Page;
using BL = PortalComponent.BL;
using UI = PortalComponent.UI;

namespace Portal.Admin.Resource
{
	/// <summary>
	/// 移动资源模块的UI之WebForm表现层实现类，可被配置是否需要用户登录才能访问
	/// </summary>
	public class MoveResource : Template
	{
		private PortalComponent.ResourceDirectoryEnum mResourceDirectory = PortalComponent.ResourceDirectoryEnum.Folder;
		private string mParentPath = "";
		private string mResourceItem = "";
		/// <summary>
		/// Parsed from the Clone parameter, with 0 as the fallback, and handed to the picker UI
		/// unchanged.
		/// </summary>
		private	int mClone = 0;
	
		private void Page_Load(object sender, System.EventArgs e)
		{			
			RemoveCache();
			PageFrameInitialization();
			// PageFrameOpen reads none of the query fields, so it can run before they are parsed.
			PageFrameOpen();

			mResourceDirectory = (PortalComponent.ResourceDirectoryEnum)Enum.Parse(typeof(PortalComponent.ResourceDirectoryEnum), GetQueryString("ResourceDirectory", "Folder"));
			mParentPath = PortalComponent.CommonHelper.ReplaceNullString(GetQueryString("ParentPath", ""));
			mResourceItem = PortalComponent.CommonHelper.ReplaceNullString(GetQueryString("ResourceItem", ""));
			mClone = PortalComponent.CommonHelper.ReplaceNullInt(GetQueryString("Clone", "0"), 0);

			// Move mode runs the move; File and every other mode show the picker.
			switch (Current.PageMode)
			{
				case PageModeEnum.Move : 
					BusinessLogicMove();
					break;
				case PageModeEnum.File :
				default :
					UserInterFace();
					break;
			}

			PageFrameClose();
		}

		/// <summary>
		/// ResourceMove performs the move. The redirect then goes to the RedirectBack URI it
		/// reports, or, when that is blank, to the resource tree opened at ParentPathTarget.
		/// </summary>
		private void BusinessLogicMove()
		{
			BL.Admin.Resource.ResourceMove mResourceMove;
			UI.ErrorReport mError;
			string mHttpURLTarget;

			try
			{
				mResourceMove = new BL.Admin.Resource.ResourceMove(this.UserName, 
					this.ClientImagesLogicalPath, 
					this.ResourceLogicalPath, 
					this.mResourceDirectory, 
					this.mParentPath, 
					this.mResourceItem);
				mResourceMove.Execute();

				// A whitespace-only RedirectBack counts as empty and falls through to the target
				// folder.
				if (mResourceMove.RedirectBack.Trim().Length > 0)
				{
					//==== 回到源文件夹(指定文件夹列表的URI在RedirectBack中)  =====
					mHttpURLTarget = mResourceMove.RedirectBack;
					mHttpURLTarget = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURLTarget, this.CurrentBase.PrintFriendly);
					Response.Redirect(mHttpURLTarget, true);
				}
				else
				{
					//====  回到目标文件夹  =====
					mHttpURLTarget = PortalComponent.CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx", this.ActivePageMenuName, PageModeEnum.File);
					mHttpURLTarget = String.Format("{0}&ParentPath={1}", mHttpURLTarget, Server.UrlEncode(mResourceMove.ParentPathTarget));
					mHttpURLTarget = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURLTarget, this.CurrentBase.PrintFriendly);
					Response.Redirect(mHttpURLTarget, true);
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// 此处什么也不做是特意的，因为Response.Redirect会引发程序抛出该异常，Response.End也是如此
			}
			catch (Exception exc)
			{
				// As in the other error paths, the report is stored on PageClose and shown as a
				// lightbox when PageFrameClose runs.
				mError = new UI.ErrorReport(this.BaseUrl, 
					this.ClientImagesLogicalPath, 
					PortalComponent.CommonHelper.GetResourceString("MoveResource_ASPX_BusinessLogicMove_ErrorTitle", "移动资源"), 
					exc.Message, 
					PortalComponent.CommonHelper.GetResourceString("MoveResource_ASPX_BusinessLogicMove_ErrorAction", "返回"), 
					"javascript:history.go(-2);");
				this.PageClose.LightboxMessage = mError.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Empty;
			}
		}

		/// <summary>
		/// Builds the target-selection form. The lightbox type is preset to ResourceMove but left
		/// off; the error handler switches it to Empty and turns it on.
		/// </summary>
		private void UserInterFace()
		{
			StringBuilder mStringBuilder = new StringBuilder("");
			UI.Admin.Resource.ResourceMoveUI mResourceMoveUI;
			UI.SubmitButton mButton;
			string mResourceMoveUIHTML;
			string mButtonHTML;
			string mHttpURLTarget;
			string mOnSubmit;
			UI.ErrorReport mError;

			try
			{
				// 定义页面加强灯箱效果开启与否变量
				this.PageClose.LightboxType = PortalComponent.LightboxTypeEnum.ResourceMove;//灯箱附加样式
				this.PageClose.LightboxOn = false;

				mResourceMoveUI = new UI.Admin.Resource.ResourceMoveUI(this.UserName, 
					this.BaseUrl, this.ThisContextPage, 
					this.ClientImagesLogicalPath, 
					this.ResourceLogicalPath, 
					this.mResourceDirectory, 
					mParentPath, 
					this.mResourceItem);
				mResourceMoveUI.Clone = mClone;
				// RedirectBack is read straight from the query and passed to the UI unchanged.
				mResourceMoveUI.RedirectBack = GetQueryString("RedirectBack");

				// page 中的resource表单内容
				mButton = new UI.SubmitButton(this.BaseUrl, 
					new string[,] {{"submitMove", PortalComponent.CommonHelper.GetResourceString("MoveResource_ASPX_UserInterFace_ButtonMoveCaption", "移动")}}, 
					"width='100%' border='0' cellspacing='0' cellpadding='0'");

				// The form posts back to this page in Move mode with the same directory, parent
				// path and item, each URL-encoded.
				mHttpURLTarget = String.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark", 
					PortalComponent.CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Move), 
					Server.UrlEncode(this.mResourceDirectory.ToString()), 
					Server.UrlEncode(this.mParentPath), 
					Server.UrlEncode(this.mResourceItem));
				
				mHttpURLTarget = PortalComponent.CommonHelper.AttachPrintFriendly2Url(mHttpURLTarget, this.CurrentBase.PrintFriendly);
				
				mResourceMoveUIHTML = mResourceMoveUI.Render();

				// The browser posts only if RadioValidate for the radioResourceItem group returns
				// true.
				mOnSubmit = "javascript:return RadioValidate(\"radioResourceItem\");";

				// The action URL is HTML-escaped because it sits inside a single-quoted attribute.
				mStringBuilder.AppendFormat("<form name='formMoveResource' id='formMoveResource' method='post' action='{0}' onsubmit='{1}'>\n", 
					PortalComponent.CommonHelper.HtmlEscape(mHttpURLTarget), 
					mOnSubmit);

				mStringBuilder.Append(mResourceMoveUIHTML);

				mButtonHTML = mButton.Render();
					
				mStringBuilder.Append(mButtonHTML);

				mStringBuilder.Append("</form>\n\n");

				// 输出页面
				Response.Write(mStringBuilder.ToString());
			}
			catch (Exception exc)
			{
				mError = new UI.ErrorReport(this.BaseUrl, 
					this.ClientImagesLogicalPath, 
					PortalComponent.CommonHelper.GetResourceString("MoveResource_ASPX_UserInterFace_ErrorTitle", "移动资源"), 
					exc.Message);
				this.PageClose.LightboxMessage = mError.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = PortalComponent.LightboxTypeEnum.Empty;
			}
		}

		private void PageFrameInitialization()
		{
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "InputValidate.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
			this.PageOpen.JavaScripts.Add(new UI.Page.JavaScript(this.BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(this.PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(this.PageClose.Render());
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Unlike the modify page, there is no token check here, so the login and admin-editor
		/// flags are fixed.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
	}
}
