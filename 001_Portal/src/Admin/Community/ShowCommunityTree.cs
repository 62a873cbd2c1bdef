/*
 * Serves one admin page that shows the community tree and deletes one of its entries. Page_Load
 * reads the directory and item from the query string into two fields and writes the page opening.
 * It then picks a branch by page mode: a delete that runs CommunityDelete and redirects, a
 * confirmation shown in a lightbox, or the tree itself. The page closing is written last and
 * carries any error lightbox a branch has set. The delete branch settles where to send the browser
 * before deleting, and IsLocalRedirectUrl keeps the RedirectBack value to this site.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Page;
using PortalComponent.UI.Admin.Community;
using PortalComponent.BL;
using PortalComponent.BL.Admin.Community;
using PortalComponent.UI.Menu;

namespace Portal.Admin.Community
{
	/// <summary>
	/// ShowCommunityTree 的摘要说明。
	/// </summary>
	public class ShowCommunityTree : Template
	{
		/// <summary>
		/// The community directory this request works on; Page_Load replaces it with the
		/// CommunityDirectory query value.
		/// </summary>
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
		/// <summary>
		/// Item to delete or confirm, read from CommunityItem, whose default text is "0".
		/// </summary>
		private int mCommunityItem = 0;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();
			// Scripts must be added to PageOpen before PageFrameOpen renders it, so this call
			// comes first.
			PageFrameInitialization();
			PageFrameOpen();

			// Enum.Parse is case-sensitive and throws on a name not in CommunityDirectoryEnum.
			// This runs outside any try block, so such a value ends the request after the page
			// opening has been written.
			this.mCommunityDirectory = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), 
				this.GetQueryString("CommunityDirectory", CommunityDirectoryEnum.Community.ToString()));
			this.mCommunityItem = CommonHelper.ReplaceNullInt(this.GetQueryString("CommunityItem", "0").Trim());

			// The Administer_ and plain variants of delete and confirm share one branch each; any
			// other mode, Normal included, renders the tree.
			switch((PageModeEnum)Current.PageMode)
			{
				case PageModeEnum.Administer_Delete:
				case PageModeEnum.Delete:
					BusinessLogicDelete();
					break;
				case PageModeEnum.Administer_Confirm:
				case PageModeEnum.Confirm:
				case PageModeEnum.Modal:
					BusinessLogicConfirm();
					break;
				default:
					UserInterFace();
					break;
			}
			
			// Not reached after a successful delete, because the redirect ends the response. The
			// error branches rely on this call to show the lightbox they set.
			PageFrameClose();
		}
		
		private void BusinessLogicDelete()
		{
			try
			{
				//Redirect Back
				string redirectBackUrl = GetQueryString("RedirectBack");
				// An empty or non-local RedirectBack falls back to this page in Normal mode,
				// anchored at UiBookmark.
				if(redirectBackUrl.Trim().Length == 0 || !IsLocalRedirectUrl(redirectBackUrl))
				{
					redirectBackUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Normal));
				}
				else
				{
					// Captures the menu name that comes before a TaskList, NewTopic or QueryTopic
					// suffix: for ActivePageMenuName=XyzNewTopic&... the match is Xyz. If nothing
					// matches, or no submenu has that name, the given URL is kept.
					Regex regexObj = new Regex(@"(?<=ActivePageMenuName\=)[^&]+(?=TaskList|NewTopic|QueryTopic)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
					string activePageMenuName;
					SubMenu currentSubMenu;
					string currentSubMenuNeighbour;
					SubMenu currentSubMenuNeighbourObj;
					if(regexObj.IsMatch(redirectBackUrl))
					{
						activePageMenuName = regexObj.Match(redirectBackUrl).Value;
						currentSubMenu = Menu.GetSubMenu(activePageMenuName);
						if(currentSubMenu != null)
						{
							// The neighbour is looked up before CommunityDelete runs. An empty
							// result means there is no neighbour.
							currentSubMenuNeighbour = BLHelper.CommunityGetNeighbour(this.UserName, currentSubMenu.Item, this.mCommunityDirectory.ToString(), this.mCommunityItem);
							if(currentSubMenuNeighbour.Length > 0)
							{
								currentSubMenuNeighbourObj = Menu.GetSubMenu(currentSubMenuNeighbour);
								if(currentSubMenuNeighbourObj != null)
								{
									// If the first page menu is null, or the neighbour name or its
									// submenu is missing, the target becomes the community tree
									// page in Normal mode.
									if(currentSubMenuNeighbourObj.PageMenus[0] != null)
									{
										redirectBackUrl = currentSubMenuNeighbourObj.PageMenus[0].Url;
									}
									else
									{
										redirectBackUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.BaseUrl + "Admin/Community/ShowCommunityTree.aspx", PageModeEnum.Normal));
									}
								}
								else
								{
									redirectBackUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.BaseUrl + "Admin/Community/ShowCommunityTree.aspx", PageModeEnum.Normal));
								}
							}
							else
							{
								redirectBackUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.BaseUrl + "Admin/Community/ShowCommunityTree.aspx", PageModeEnum.Normal));
							}
						}
					}
				}

				//Execution Logic
				CommunityDelete instructorObj = new CommunityDelete(this.UserName, this.ClientImagesLogicalPath, this.mCommunityDirectory, this.mCommunityItem);
				// Deletion runs only after the redirect target is settled. If it throws, the catch
				// below shows the error and no redirect is sent.
				instructorObj.Execute();
				
				// Keeps the print-friendly flag. The true argument ends the response by raising
				// ThreadAbortException, and the empty catch below keeps that from being reported
				// as an error.
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(redirectBackUrl, this.CurrentBase.PrintFriendly), true);
			}
			catch(System.Threading.ThreadAbortException)
			{
			}
			catch(Exception ex)
			{
				// The error's action link goes two entries back in browser history.
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowCommunityTree_ASPX_BusinessLogicDelete_ErrorTitle", "删除选定的社区条目"), 
					ex.Message, CommonHelper.GetResourceString("ShowCommunityTree_ASPX_BusinessLogicDelete_ErrorAction", "返回"), "javascript:history.go(-2);");
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private bool IsLocalRedirectUrl(string url)
		{
			// Any control character, such as a carriage return or a line feed, rejects the value
			// outright.
			string value = url.Trim();
			foreach(char c in value)
			{
				if(char.IsControl(c))
					return false;
			}
			Uri absoluteUri;
			// A value that begins with "/" is a path on this site (Mono reads it as an absolute file: URI),
			// so it is checked as a relative one below.
			if(!value.StartsWith("/") && Uri.TryCreate(value, UriKind.Absolute, out absoluteUri))
			{
				string baseUrl = this.BaseUrl == null ? "" : this.BaseUrl.Trim();
				// An absolute URL passes only if its scheme is http or https and it starts with
				// BaseUrl, compared without case. An empty BaseUrl therefore rejects every
				// absolute URL.
				return baseUrl.Length > 0
					&& (absoluteUri.Scheme == Uri.UriSchemeHttp || absoluteUri.Scheme == Uri.UriSchemeHttps)
					&& value.StartsWith(baseUrl, StringComparison.OrdinalIgnoreCase);
			}
			// A relative value is rejected when it starts with //, a backslash or /\, because
			// browsers can read such a value as naming another host.
			return !value.StartsWith("//") && !value.StartsWith("\\") && !value.StartsWith("/\\");
		}

		private void BusinessLogicConfirm()
		{			
			try
			{
				// The confirmation markup goes into the closing lightbox as Information rather
				// than being written inline.
				CommunityDeleteConfirm instructorObj = new CommunityDeleteConfirm(this.UserName, this.BaseUrl
					, this.ClientImagesLogicalPath, this.ThisContextPage, this.mCommunityDirectory, this.mCommunityItem);
				this.PageClose.LightboxMessage = instructorObj.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.Information;
			}
			catch(Exception ex)
			{
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowCommunityTree_ASPX_BusinessLogicConfirm_ErrorTitle", "社区条目删除确认"), 
					ex.Message, CommonHelper.GetResourceString("ShowCommunityTree_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void UserInterFace()
		{
			try
			{
				// The tree is written straight into the response, between the page opening and the
				// page closing.
				CommunityTree rendering = new CommunityTree(this.UserName, this.BaseUrl, this.ThisContextPage, this.ClientImagesLogicalPath,  
					true, CommunityTreeRadioOptionEnum.None, 0);
				Response.Write(rendering.Render());
			}
			catch(Exception ex)
			{
				ErrorReport errorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowCommunityTree_ASPX_UserInterFace_ErrorTitle", "社区树"), 
					ex.Message);
				this.PageClose.LightboxMessage = errorReport.Render();
				this.PageClose.LightboxOn = true;
				this.PageClose.LightboxType = LightboxTypeEnum.WarningMessage;
			}
		}

		private void PageFrameInitialization()
		{
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "InputValidate.js"));			
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "CheckBoxAutoCheck.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "ToggleLessMore.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "TreeNodeMouseEvent.js"));
			this.PageOpen.JavaScripts.Add(new JavaScript(this.BaseUrl, "Lightbox.js"));			
		}

		private void PageFrameOpen()
		{
			Response.Write(this.PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(this.PageClose.Render());
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler and the access
			// flags are set before the base class handles Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.NeedLogin = true;
			this.NeedAdmin = true;
			this.NeedAdminEditor = false;
		}
		#endregion
	}
}
