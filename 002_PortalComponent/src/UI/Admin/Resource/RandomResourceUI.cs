/*
 * Builds the HTML for a browser of uploaded files kept in dated subfolders under one logical path,
 * and reads that browser's upload form back from a post. Render works from the fields the long
 * constructor sets. It maps the path to disk, sorts the day folders and picks one, then writes an
 * optional upload form, an optional dialogue script, and two columns: day links and file tiles.
 * Every link it writes returns to the same page with the view settings attached.
 * BuildStoredProcedureParameterValues reads the field names that Render writes, so the two must
 * keep those names in step.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// Random resources are files uploaded outside the resource tree, kept under
	/// RandomResourceLogicalPath in one folder per upload day (yyyy-MM-dd, see RandomResourceSave).
	/// Render lists the day folders, newest first, and the files of the chosen day; with EditTool it
	/// adds the upload form and delete links. In a dialogue a click on a file hands its URL back to
	/// the editor that opened the dialogue.
	/// </summary>
	public class RandomResourceUI : PortalComponentBase
	{
		#region Properties
		/// <summary>
		/// Used both with MapPath and as the prefix of each file URL, which appends the day name
		/// with no separator, so it must end with a slash.
		/// </summary>
		private string mRandomResourceLogicalPath = "";
		/// <summary>
		/// Trimmed and compared with == against folder names, so the match is exact and
		/// case-sensitive.
		/// </summary>
		private string mDirectory = "";
		private bool mDialogue = false;
		private bool mIncludeKnowledgeTreeInNavigationTab = false;
		private bool mEditTool = true;
		/// <summary>
		/// Any CSS height. It is URL-encoded in links and HTML-escaped in the list box's style.
		/// </summary>
		private string mHeight = "100%";
		private bool mPrintFriendly = false;
		/// <summary>
		/// Filled by BuildStoredProcedureParameterValues. Render never reads this field or the
		/// three below it.
		/// </summary>
		private HttpPostedFile mRandomResource = null;
		private bool mZip = false;
		private bool mAutoScale = true;
		private string mTag = "";

		public bool PrintFriendly { get { return mPrintFriendly; } set { mPrintFriendly = value; } }
		public HttpPostedFile RandomResource { get { return mRandomResource; } set { mRandomResource = value; } }
		public bool Zip { get { return mZip; } set { mZip = value; } }
		public bool AutoScale { get { return mAutoScale; } set { mAutoScale = value; } }
		public string Tag { get { return mTag; } set { mTag = value; } }
		#endregion

		#region Constructors
		/// <summary>
		/// Sets nothing, so the view fields keep their initial values: edit tool on, no dialogue,
		/// height 100%.
		/// </summary>
		public RandomResourceUI()
		{
		}

		/// <summary>
		/// UserName, BaseUrl and ThisContextPage go to the base class. BaseUrl prefixes the icon
		/// URLs, and ThisContextPage gives the menu name used in every link.
		/// </summary>
		public RandomResourceUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pRandomResourceLogicalPath,
			string pDirectory, bool pDialogue, bool pIncludeKnowledgeTreeInNavigationTab, bool pEditTool, string pHeight)
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mRandomResourceLogicalPath = pRandomResourceLogicalPath;
			mDirectory = pDirectory;
			mDialogue = pDialogue;
			mIncludeKnowledgeTreeInNavigationTab = pIncludeKnowledgeTreeInNavigationTab;
			mEditTool = pEditTool;
			mHeight = pHeight;
		}
		#endregion

		#region Render
		public string Render()
		{
			// The anchor is the target of the "#UiBookmark" on each day link, so following one
			// scrolls back to this UI.
			StringBuilder sb = new StringBuilder("<a name='UiBookmark' id='UiBookmark'></a>");
			HttpServerUtility server = HttpContext.Current.Server;
			string menu = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
			// Every link of this UI goes back to ShowRandomResource.aspx with the same view settings.
			string settings = string.Format("&Dialogue={0}&IncludeKnowledgeTreeInNavigationTab={1}&EditTool={2}&Height={3}", mDialogue, mIncludeKnowledgeTreeInNavigationTab, mEditTool, server.UrlEncode(mHeight));
			string pageUrl = CommonHelper.AttachMenuContextPageMode2Url("ShowRandomResource.aspx", menu, PageModeEnum.UserInterFace) + settings;

			// A missing root gives no day folders instead of an exception. No day is then
			// selected, and the file column stays empty.
			DirectoryInfo root = new DirectoryInfo(server.MapPath(mRandomResourceLogicalPath));
			DirectoryInfo[] days = root.Exists ? root.GetDirectories() : new DirectoryInfo[0];
			// Sorts by name in descending ordinal order. With fixed-width year-month-day names, a
			// later day compares greater and comes first.
			Array.Sort(days, delegate(DirectoryInfo a, DirectoryInfo b) { return string.CompareOrdinal(b.Name, a.Name); });
			// Only a day folder that exists is shown; with none named, the newest one.
			DirectoryInfo day = Array.Find(days, delegate(DirectoryInfo d) { return d.Name == mDirectory.Trim(); });
			// An unknown or empty Directory falls back to days[0], the newest folder.
			if (day == null && days.Length > 0) day = days[0];

			if (mEditTool)
			{
				sb.Append(new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("RandomResourceUI_CS_Render_UploadHeader", "上传随机资源")).Render());
				// The form posts in save mode with the same view settings, so the view can be
				// rebuilt after the upload.
				string saveUrl = CommonHelper.AttachMenuContextPageMode2Url("ShowRandomResource.aspx", menu, PageModeEnum.BusinessLogicSave) + settings;
				sb.AppendFormat("<form enctype='multipart/form-data' name='formRandomResource' id='formRandomResource' style='margin:0px;' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(CommonHelper.AttachPrintFriendly2Url(saveUrl, mPrintFriendly)));
				sb.AppendFormat("<table width='100%' border='0' cellspacing='0' cellpadding='8'><tr><td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
				sb.AppendFormat("<input class='GridNormalFile' type='file' name='fileRandomResource' id='fileRandomResource' title='{0}' style='width:100%;' /><br/><br/>\n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileUploadTips", "文件上传")));
				// A checked box posts the value "on", which is what
				// BuildStoredProcedureParameterValues tests for. AutoScale starts checked.
				sb.Append("<input type='checkbox' id='checkZip' name='checkZip' class='radio' />Zip");
				sb.AppendFormat("<input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' style='margin-left:15px;' checked />{0}<br/><br/>\n", CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度"));
				sb.AppendFormat("<span class='Label'>{0}</span><input class='GridNormalTextBox' type='text' name='textTag' id='textTag' title='{1}' style='width:100%;' /><br/><br/>\n", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"), CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTagTips", "多标签以\",\"间隔")));
				sb.AppendFormat("<input type='submit' class='GridNormalButtonHighlight' value='{0}' />\n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("RandomResourceUI_CS_Render_UploadButton", "上传")));
				sb.Append("</td></tr></table></form>\n");
			}

			if (mDialogue)
			{
				// The same hand-back as the resource search dialogue: the chosen URL goes into the
				// editor field that opened the popup.
				sb.Append("<input type='hidden' id='hiddenReturnValue' value='' />\n<script type=\"text/javascript\"> \n<!-- <![CDATA[ \n");
				// Relies on tinyMCEPopup from the page. The window argument "window" is the
				// opener, and "input" is the id of the field that receives the URL.
				sb.Append("var FileBrowserDialogue={init:function(){},FileBrowserCallBackSubmit:function(){var win=tinyMCEPopup.getWindowArg(\"window\");");
				sb.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value=document.getElementById(\"hiddenReturnValue\").value;tinyMCEPopup.close();}};\n");
				sb.Append("tinyMCEPopup.onInit.add(FileBrowserDialogue.init, FileBrowserDialogue);\n// ]]> --> \n</script> \n");
			}

			// The list's box sits in a cell of its own table: straight in the page's cell a height of 100% came out 0 px high.
			sb.AppendFormat("<table width='100%' border='0' cellspacing='0' cellpadding='0'><tr><td><div style='height:{0};overflow:auto;'><table width='100%' border='0' cellspacing='0' cellpadding='8'><tr>\n", CommonHelper.HtmlEscape(mHeight));
			// Fixed-width left column holding one link per day folder.
			sb.AppendFormat("<td class='GridNormal' valign='top' style='width:120px;' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
			// The highlight test compares references, which works because day was taken from this
			// same array.
			foreach (DirectoryInfo d in days)
				sb.AppendFormat("<a class='{0}' href='{1}'>{2}</a><br/>\n", d == day ? "GridNormalHighlight" : "GridNormal",
					CommonHelper.HtmlEscape(CommonHelper.AttachPrintFriendly2Url(string.Format("{0}&Directory={1}#UiBookmark", pageUrl, server.UrlEncode(d.Name)), mPrintFriendly)), CommonHelper.HtmlEscape(d.Name));
			sb.AppendFormat("</td>\n<td class='GridNormal' valign='top' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BR"));
			if (day != null)
			{
				// The URL of this day's view. It is passed URL-encoded to the delete page as the
				// place to return to.
				string redirectBack = CommonHelper.AttachPrintFriendly2Url(string.Format("{0}&Directory={1}#UiBookmark", pageUrl, server.UrlEncode(day.Name)), mPrintFriendly);
				foreach (FileInfo file in day.GetFiles())
				{
					// For example, path "/res/", folder "d1" and file "a.png" give
					// "/res/d1/a.png".
					string url = string.Format("{0}{1}/{2}", mRandomResourceLogicalPath, day.Name, file.Name);
					// The icon comes from the lowered extension, so ".PDF" gives "pdf.png". A file
					// with no extension gives ".png", which then falls back to na.png.
					string thumb = string.Format("{0}images/ResourceFormat/{1}.png", BaseUrl, file.Extension.Replace(".", "").ToLower());
					// A picture shows its thumbnail when that exists on disk, otherwise the full
					// image squeezed to 100x75 by the img style.
					if (CommonHelper.ResourceType(file) == ResourceTypeEnum.Picture) thumb = File.Exists(server.MapPath(CommonHelper.ThumbnailResourceUrl(url))) ? CommonHelper.ThumbnailResourceUrl(url) : url;
					// An extension with no icon of its own shows na.png, as the search's thumbnails do.
					else if (!File.Exists(server.MapPath(thumb))) thumb = string.Format("{0}images/ResourceFormat/na.png", BaseUrl);
					// In a dialogue the handler stores the URL, hands it back and returns false,
					// so the target='_blank' link does not open. Outside a dialogue the handler is
					// empty and the file opens in a new window.
					string click = mDialogue
						? string.Format("javascript:document.getElementById(\"hiddenReturnValue\").value=\"{0}\";FileBrowserDialogue.FileBrowserCallBackSubmit();return false;", CommonHelper.HtmlEscape(url))
						: "";
					sb.AppendFormat("<div style='float:left;width:110px;margin:5px;text-align:center;overflow:hidden;'><a href='{0}' target='_blank' onclick='{1}'><img src='{2}' alt='{3}' title='{3}' style='width:100px;height:75px;border:0px;' /></a><br/>{3}<br/>{4}",
						CommonHelper.HtmlEscape(url), click, CommonHelper.HtmlEscape(thumb), CommonHelper.HtmlEscape(file.Name), CommonHelper.GetFileSizeAsString(file.Length));
					// The delete link goes to the confirm mode of the delete page. Day, name and
					// return URL are each URL-encoded, then the whole href is HTML-escaped.
					if (mEditTool)
						sb.AppendFormat(" <a href='{0}'>{1}</a>", CommonHelper.HtmlEscape(string.Format("{0}&RandomResourceDirectory={1}&RandomResourceName={2}&RedirectBack={3}",
							CommonHelper.AttachMenuContextPageMode2Url("DeleteRandomResource.aspx", menu, PageModeEnum.Confirm), server.UrlEncode(day.Name), server.UrlEncode(file.Name), server.UrlEncode(redirectBack))),
							CommonHelper.GetResourceString("RandomResourceUI_CS_Render_Delete", "删除"));
					sb.Append("</div>\n");
				}
			}
			sb.Append("</td></tr></table></div></td></tr></table>\n");
			return sb.ToString();
		}
		#endregion

		#region BuildStoredProcedureParameterValues
		/// <summary>
		/// Reads the posted upload form of the current request into RandomResource, Zip, AutoScale
		/// and Tag, and returns the tag keyed by its stored-procedure parameter name.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest request = HttpContext.Current.Request;
			HttpPostedFile file = request.Files["fileRandomResource"];
			// A missing input, an empty upload or an empty file name leaves RandomResource null.
			mRandomResource = (file != null && file.ContentLength > 0 && file.FileName != "") ? file : null;
			// Only a posted value of "on", in any letter case, sets the flag. Any other value
			// leaves it false.
			mZip = CommonHelper.ReplaceNullString(request.Form["checkZip"]).Trim().ToLower() == "on";
			mAutoScale = CommonHelper.ReplaceNullString(request.Form["checkAutoScale"]).Trim().ToLower() == "on";
			mTag = CommonHelper.ReplaceNullString(request.Form["textTag"]).Trim();
			// Only the tag is returned. The file and the two flags stay on this object for the
			// caller to read.
			return new PortalHashTable("Tag", mTag);
		}
		#endregion
	}
}
