/*
 * Renders the confirmation page shown before a single resource-tree item is deleted. The
 * constructor stores the item's type, parent path and name. Render passes them to Exclaim as a
 * warning message, together with a cancel link back to ShowResourceTree.aspx in delete mode that
 * carries the same item.
 */
using System;
using System.Web;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Resource;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Resource {
	public class ResourceDeleteConfirm : PortalComponentBase {
		private string mClientImagesLogicalPath = "";
		private string mResourceLogicalPath = "";
		private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
		private string mParentPath = "";
		private string mResourceItem = "";

		public string ClientImagesLogicalPath {
			get {
				return mClientImagesLogicalPath;
			}
			set {
				mClientImagesLogicalPath = value;
			}
		}
		public string ResourceLogicalPath {
			get {
				return mResourceLogicalPath;
			}
			set {
				mResourceLogicalPath = value;
			}
		}
		public ResourceDirectoryEnum ResourceDirectory {
			get {
				return mResourceDirectory;
			}
			set {
				mResourceDirectory = value;
			}
		}
		public string ParentPath {
			get {
				return mParentPath;
			}
			set {
				mParentPath = value;
			}
		}
		public string ResourceItem {
			get {
				return mResourceItem;
			}
			set {
				mResourceItem = value;
			}
		}

		public ResourceDeleteConfirm() {}
		public ResourceDeleteConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath, string pResourceItem) {
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			ThisContextPage = pThisContextPage;
			mResourceLogicalPath = pResourceLogicalPath;
			mResourceDirectory = pResourceDirectory;
			mParentPath = pParentPath;
			mResourceItem = pResourceItem;
		}
		public string Render() {
			string renderStr = "";
			try {
				string menuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);

				// The cancel URL repeats the item in the query string, with the parent path and
				// item URL-encoded so that "/" and spaces survive. For example, parent "/Res/"
				// becomes "%2fRes%2f".
				string cancelUrl = string.Format("{0}&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}",
					CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx", menuName, PageModeEnum.Delete),
					this.mResourceDirectory.ToString(),
					HttpContext.Current.Server.UrlEncode(this.mParentPath),
					HttpContext.Current.Server.UrlEncode(this.mResourceItem)
					);

				// In the warning text, the parent path and the item are HTML-encoded before
				// display, while the type is the enum name written as-is.
				Exclaim pL = new Exclaim(
					BaseUrl,
					mClientImagesLogicalPath,
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnTitle", "资源树条目删除警告"),
					string.Format("{0}<br/><br/>{1}： {2}<br/>{3}： {4}<br/>{5}： {6}<br/><br/>{7}",
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnMessageOne", "以下条目即将被删除"),
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnMessageTwo", "类型"),
					this.mResourceDirectory.ToString(),
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnMessageThree", "所在目录"),
					HttpContext.Current.Server.HtmlEncode(this.mParentPath),
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnMessageFour", "项目"),
					HttpContext.Current.Server.HtmlEncode(this.mResourceItem),
					CommonHelper.GetResourceString("ResourceDeleteConfirm_CS_Render_DeleteWarnMessageFive", "您确认这一操作吗？")
					),
					cancelUrl
					);
				renderStr = pL.Render();
			}
			catch (Exception ex) {
				// The exception is rethrown, so a failure in Exclaim or in the resource lookup
				// reaches the caller and no page text is returned.
				throw ex;
			}
			return renderStr;
		}
	}
}
