/*
 * Produces the HTML form for adding either a folder or a file to a resource area and, after the
 * form is posted, reads the submitted values back out of the current HTTP request. The
 * ResourceDirectory setting picks the branch in both halves: any value other than File gives a
 * single folder-name input, while File gives a three-tab panel for the upload, its properties and
 * its preview media. Render is called to emit the form. BuildStoredProcedureParameterValues is
 * called on postback; it returns a PortalHashTable of named values and also copies the parsed
 * values into the instance fields, so those properties hold posted data only after that call.
 * ParentPath is put in front of every name it builds.
 */
using System;
using System.Data.SqlTypes;
using System.Configuration;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Reflection.Emit ;
using System.ComponentModel;
using System.Drawing.Imaging ; 
using System.Drawing.Design;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Mail;
using System.Web.Util;
using System.Web.Compilation;
using System.Xml.Schema;
using System.Xml.XPath;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;
namespace PortalComponent.UI.Admin.Resource {
	// class AddResourceUI
	public class AddResourceUI : PortalComponentBase
	{
		// member variable
		private string mClientImagesLogicalPath = "";
		private string mResourceLogicalPath = "";
		/// <summary>
		/// Defaults to Folder, so an instance built without a directory argument renders and parses
		/// the folder form. Only ResourceDirectoryEnum.File switches both Render and
		/// BuildStoredProcedureParameterValues to the file branch.
		/// </summary>
		private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder ;
		/// <summary>
		/// Prepended exactly as given, with no separator added, so it has to end with whatever
		/// delimiter the stored names use. For example, "docs/" plus "a.png" gives "docs/a.png".
		/// </summary>
		private string mParentPath = "";
		private string mResourceItem = "";
		private string mName = "";
		/// <summary>
		/// Set by BuildStoredProcedureParameterValues to the first posted file, or null when no
		/// file with content was posted. It and the two preview-file fields are not placed in the
		/// returned hashtable, so callers read them from these properties.
		/// </summary>
		private HttpPostedFile mResource = null ;
		private bool mZip = false;
		/// <summary>
		/// Starts true to match the checkbox that Render emits already checked, but parsing a post
		/// overwrites it with false whenever that checkbox does not arrive as "on".
		/// </summary>
		private bool mAutoScale = true ;
		private string mTag = ""; 
		private string mTitle = "";
		private string mSummary = "";
		private string mDescription = "";
		private bool mHidden = false;
		private HttpPostedFile mResourcePreviewImage = null ;
		private HttpPostedFile mResourcePreviewVideo = null ;

		// accessor/ modifier of member variable
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		public string ResourceLogicalPath
		{
			get { return mResourceLogicalPath; }
			set { mResourceLogicalPath = value; }
		}
		public ResourceDirectoryEnum ResourceDirectory
		{
			get { return mResourceDirectory; }
			set { mResourceDirectory = value; }
		}
		public string ParentPath
		{
			get { return mParentPath; }
			set { mParentPath = value; }
		}
		public string ResourceItem
		{
			get { return mResourceItem; }
			set { mResourceItem = value; }
		}
		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}
		public HttpPostedFile Resource
		{
			get { return mResource; }
			set { mResource = value; }
		}
		public bool Zip
		{
			get { return mZip; }
			set { mZip = value; }
		}
		public bool AutoScale
		{
			get { return mAutoScale; }
			set { mAutoScale = value; }
		}
		public string Tag
		{
			get { return mTag; }
			set { mTag = value; }
		}
		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		public string Summary
		{
			get { return mSummary; }
			set { mSummary = value; }
		}
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}
		public bool Hidden
		{
			get { return mHidden; }
			set { mHidden = value; }
		}
		public HttpPostedFile ResourcePreviewImage
		{
			get { return mResourcePreviewImage; }
			set { mResourcePreviewImage = value; }
		}
		public HttpPostedFile ResourcePreviewVideo
		{
			get { return mResourcePreviewVideo; }
			set { mResourcePreviewVideo = value; }
		}

		// constructor
		public AddResourceUI()
			: base()
		{ }
		/// <summary>
		/// UserName and BaseUrl are members of PortalComponentBase. Each constructor chains down to
		/// the parameterless one, so the field initializers above apply before any argument is
		/// stored.
		/// </summary>
		public AddResourceUI(string pUserName)
			: this()
		{
			UserName = pUserName;
		}
		public AddResourceUI(ResourceDirectoryEnum pResourceDirectory)
			:this()
		{
			mResourceDirectory = pResourceDirectory ;
		}
		public AddResourceUI(string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath)
			: this(pResourceDirectory)
		{
			mResourceLogicalPath = pResourceLogicalPath;
			mParentPath = pParentPath;
		}
		/// <summary>
		/// Chains through the user-name constructor and then sets BaseUrl, both paths, the
		/// directory kind and the parent path itself. The file branch of Render passes BaseUrl and
		/// the client images path to PortalTab.
		/// </summary>
		public AddResourceUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath)
			: this(pUserName)
		{
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath; 
			mResourceLogicalPath = pResourceLogicalPath;
			mResourceDirectory = pResourceDirectory;
			mParentPath = pParentPath;
		}

		// method	
		public string Render()
		{
			// Builds all markup in one StringBuilder and hands it back only on success. If any
			// helper throws, the exception goes to the caller and no partial HTML is returned.
			string strReturn = "";
			StringBuilder stbResult = new StringBuilder("");

			try
			{
				// Emitted first in both branches so the page can jump to the start of this form.
				stbResult.Append("<a name='UiBookmark' id='UiBookmark'></a>") ; 

				PortalInput.PortalInput portalInput = new PortalInput.PortalInput();

				// The same test appears in BuildStoredProcedureParameterValues. The two must stay
				// in step, because the fields rendered here are the ones the parser looks up.
				if (mResourceDirectory != ResourceDirectoryEnum.File)
				{
					//folderType
					PortalRoundCornerGrid portalRoundCornerGridFolderHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderHeader", "文件夹")); 
					stbResult.Append(portalRoundCornerGridFolderHeader.Render()); 
					
					stbResult.AppendFormat("<table id='ResourceFolder' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					stbResult.Append("<tr>\n");
					// PortalInput renders the text box inside its own table cell with a
					// PortalFolderNameValidator attached. The tip text goes through HtmlEscape
					// because it sits inside a single-quoted title attribute.
					portalInput.AddTextBox(new PortalInput.PortalTextBox("Name", "GridNormalTextBox", "100%", "", string.Format("title='{0}'", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderNameTips", "文件夹名"))),
						new PortalFolderNameValidator(), new PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"), ""));
					stbResult.Append(portalInput.Render());
					stbResult.Append("</tr>\n");
					stbResult.Append("</table>\n");

					PortalRoundCornerGrid portalRoundCornerGridFolderFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderInstruction", "操作指南")); 
					stbResult.Append(portalRoundCornerGridFolderFooter.Render()); 
				}
				else
				{
					//fileType
					PortalRoundCornerGrid portalRoundCornerGridFileHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ResourceUI_CS_Render_FileHeader", "文件")); 
					stbResult.Append(portalRoundCornerGridFileHeader.Render()); 

					// Four parallel lists get one entry per tab, added in the same order, so index
					// i in every list describes the same tab when PortalTab receives them.
					ArrayList tabPanelNameArrayList = new ArrayList() ; 
					ArrayList tabPanelTitleArrayList = new ArrayList() ; 
					ArrayList tabPanelTipsArrayList = new ArrayList() ; 
					ArrayList tabPanelContentArrayList = new ArrayList();
					

					//upload
					StringBuilder stbResourceUpload = new StringBuilder("") ; 
					// This file input comes before the two preview inputs in the page. The parser
					// depends on that order because it reads request.Files by position rather than
					// by field name.
					stbResourceUpload.AppendFormat("<table id='ResourceUpload' {0}> \n", "width='100%' border='0' cellspacing='0' cellpadding='14'") ; 
					stbResourceUpload.Append("<tr> \n") ; 
					stbResourceUpload.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR")) ; 
					stbResourceUpload.AppendFormat("<input class='GridNormalFile' type='file' name='fileResource' id='fileResource' title='{0}' style='width:100%;' /><br/><br/>", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileUploadTips", "文件上传"))) ; 
					stbResourceUpload.Append("<input type='checkbox' id='checkZip' name='checkZip' class='radio' />Zip"); 
					// Rendered checked, so a user who leaves it alone posts "on" and gets
					// AutoScale true. The Zip box before it starts unchecked.
					stbResourceUpload.AppendFormat("<input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' style='margin-left:15px;' checked />{0} \n", CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度"));
					stbResourceUpload.AppendFormat("</td> \n") ; 
					stbResourceUpload.Append("</tr> \n") ; 	
					stbResourceUpload.Append("</table> \n") ;
					tabPanelNameArrayList.Add("Upload") ; 
					tabPanelTitleArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Upload", "上传")); 
					tabPanelTipsArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Upload", "上传文件")); 
					tabPanelContentArrayList.Add(stbResourceUpload.ToString()) ;


					//property
					StringBuilder stbResourceProperty = new StringBuilder("") ; 
					stbResourceProperty.AppendFormat("<table id='ResourceProperty' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='14'");
					stbResourceProperty.Append("<tr> \n") ; 
					stbResourceProperty.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TLR")) ; 
					stbResourceProperty.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTitle", "文件标题")); 
					stbResourceProperty.Append("<input class='GridNormalTextBox' type='text' name='textTitle' id='textTitle' style='width:100%;' /> \n"); 
					stbResourceProperty.Append("</td> \n") ; 
					stbResourceProperty.Append("</tr> \n") ; 
					stbResourceProperty.Append("<tr> \n") ; 
					stbResourceProperty.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR")) ; 
					stbResourceProperty.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述")); 
					// The summary and description textareas carry the ids that the editor script
					// below attaches to, so renaming them means changing both the script and the
					// textSummary and textDescription lookups in the parser.
					stbResourceProperty.Append("<textarea class='GridNormalTextBox' name='textSummary' id='textSummary' style='width:100%;height:300px;' /></textarea> \n"); 
					stbResourceProperty.Append("</td> \n") ; 
					stbResourceProperty.Append("</tr> \n") ; 
					stbResourceProperty.Append("<tr> \n") ; 			
					stbResourceProperty.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR")) ; 
					stbResourceProperty.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileDescription", "文件描述")); 
					stbResourceProperty.Append("<textarea class='GridNormalTextBox' name='textDescription' id='textDescription' style='width:100%;height:300px;' /></textarea> \n"); 
					stbResourceProperty.Append("</td> \n") ; 
					stbResourceProperty.Append("</tr> \n") ; 
					stbResourceProperty.Append("<tr> \n") ; 
					stbResourceProperty.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR")) ; 
					stbResourceProperty.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签")); 
					stbResourceProperty.AppendFormat("<input class='GridNormalTextBox' type='text' name='textTag' id='textTag' title='{0}' style='width:100%;' /> \n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTagTips", "多标签以\",\"间隔"))); 
					stbResourceProperty.Append("</td> \n") ; 
					stbResourceProperty.Append("</tr> \n") ; 	
					stbResourceProperty.Append("<tr> \n") ; 
					stbResourceProperty.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR")) ; 
					stbResourceProperty.AppendFormat("<input class='radio' type='checkbox' name='checkHidden' id='checkHidden' style='margin-right:10px;' />{0}", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileHidden", "隐藏")) ; 
					stbResourceProperty.Append("</td> \n") ; 
					stbResourceProperty.Append("</tr> \n") ; 		
					stbResourceProperty.Append("</table> \n") ;
					// An option value of "2", after trimming, selects TinyMCE; any other value
					// selects the Baidu editor. Either script is appended after the table, so the
					// textareas it attaches to already exist in the page when it runs.
					if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
					{
						stbResourceProperty.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\n") ; 
						stbResourceProperty.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\n") ;     
						stbResourceProperty.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textSummary\");\t\t\n") ; 
						stbResourceProperty.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textDescription\");\t\n") ; 
						stbResourceProperty.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n") ;  
						stbResourceProperty.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n") ; 
					}
					else
					{
						stbResourceProperty.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\n") ; 
						stbResourceProperty.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\n") ;  
						stbResourceProperty.Append("var SummaryEditor = new baidu.editor.ui.Editor();\t\t\t\t\t\n") ;
						stbResourceProperty.Append("SummaryEditor.render(\"textSummary\");\t\t\t\t\t\t\t\n") ;
						stbResourceProperty.Append("var DescriptionEditor = new baidu.editor.ui.Editor();\t\t\t\t\n") ;
						stbResourceProperty.Append("DescriptionEditor.render(\"textDescription\");\t\t\t\t\t\n") ;
						stbResourceProperty.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n") ; 
						stbResourceProperty.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n") ; 
					}
					tabPanelNameArrayList.Add("Property") ; 
					tabPanelTitleArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Property", "属性")); 
					tabPanelTipsArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Property", "文件属性")); 
					tabPanelContentArrayList.Add(stbResourceProperty.ToString()) ;

					//preview
					StringBuilder stbResourcePreview = new StringBuilder("") ; 
					stbResourcePreview.AppendFormat("<table id='ResourcePreview' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='14'");
					stbResourcePreview.Append("<tr> \n") ; 
					stbResourcePreview.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR")) ; 
					stbResourcePreview.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImage", "预览图片")); 
					// The preview image input comes before the preview video input, which gives
					// them file positions 1 and 2 after the main upload at position 0.
					stbResourcePreview.AppendFormat("<input class='GridNormalFile' type='file' name='fileResourcePreviewImage' id='fileResourcePreviewImage' title='{0}' style='width:100%;' /> \n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImageUploadTips", "预览图片上传"))) ; 
					stbResourcePreview.Append("</td> \n") ; 
					stbResourcePreview.Append("</tr> \n") ; 
					stbResourcePreview.Append("<tr> \n") ; 
					stbResourcePreview.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR")) ; 
					stbResourcePreview.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>", CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideo", "预览视频")); 
					stbResourcePreview.AppendFormat("<input class='GridNormalFile' type='file' name='fileResourcePreviewVideo' id='fileResourcePreviewVideo' title='{0}' style='width:100%;' /> \n", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideoUploadTips", "预览视频上传"))) ; 
					stbResourcePreview.Append("</td> \n") ; 
					stbResourcePreview.Append("</tr> \n") ; 
					stbResourcePreview.Append("</table> \n") ;
					tabPanelNameArrayList.Add("Preview") ; 
					tabPanelTitleArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Preview", "预览")); 
					tabPanelTipsArrayList.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Preview", "文件预览")); 
					tabPanelContentArrayList.Add(stbResourcePreview.ToString()) ;

					// "Upload" is the tab shown first. It matches the first name added to
					// tabPanelNameArrayList, and the tab names also give the order in which the
					// file inputs appear.
					PortalTab portalTab = new PortalTab(BaseUrl, mClientImagesLogicalPath, "Resource", tabPanelNameArrayList, tabPanelTitleArrayList, tabPanelTipsArrayList, tabPanelContentArrayList, "Upload"); 
					stbResult.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("LR")); 
					stbResult.Append(portalTab.Render()) ; 
					stbResult.Append("</td></tr></table> \n"); 
				
					PortalRoundCornerGrid portalRoundCornerGridFileFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ResourceUI_CS_Render_FileInstruction", "操作指南")); 
					stbResult.Append(portalRoundCornerGridFileFooter.Render()); 
				}

				strReturn = stbResult.ToString();
			}
			catch (Exception x)
			{
				strReturn = "";
				throw x;
			}
			return strReturn;
		}

		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			// Reads straight from HttpContext.Current, so it must run during the postback request
			// that submitted the form produced by Render.
			HttpRequest request = HttpContext.Current.Request;

			PortalHashTable htbReturn = new PortalHashTable(); 
			string strName = "";
			HttpPostedFile fileResource = null ;
			bool boolZip = false ; 
			bool boolAutoScale = true; 
			string strTag = ""; 
			string strTitle = "";
			string strSummary = "";
			string strDescription = "";
			bool boolHidden = false ; 
			HttpPostedFile fileResourcePreviewImage = null ; 
			HttpPostedFile fileResourcePreviewVideo = null ; 

			// In the folder branch, the hashtable gets a "Name" entry only when textName is
			// non-blank after trimming. A blank or missing field returns an empty hashtable and
			// leaves mName unchanged.
			if (mResourceDirectory != ResourceDirectoryEnum.File)
			{
				//FolderType
				if (CommonHelper.ReplaceNullString(request.Form["textName"]).Trim().Length > 0)
				{
					// For example, ParentPath "docs/" and a posted value of " photos " give
					// "docs/photos".
					strName = string.Format("{0}{1}",mParentPath,CommonHelper.ReplaceNullString(request.Form["textName"]).Trim());
					
					//For combination
					mName = strName ;

					htbReturn.Add("Name", strName) ;
				}
			}
			else
			{
				//FileType
				HttpFileCollection httpFileCollection = request.Files ; 
				// request.Files is read by position: slot 0 is the main resource, slot 1 the
				// preview image and slot 2 the preview video. A slot counts only if it has a
				// non-empty file name and more than zero bytes; otherwise the value stays null.
				if ((httpFileCollection != null)  
					&& (httpFileCollection.Count >0) 
					&& (httpFileCollection[0].ContentLength > 0) 
					&& (httpFileCollection[0].FileName != "")) 
					fileResource = httpFileCollection[0] ; 
				else
					fileResource = null ; 
				if (fileResource != null)
				{
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileResource.FileName) ; 
					strName = string.Format("{0}{1}",mParentPath, fileInfo.Name);
				}

				//Upload Setting
				if (CommonHelper.ReplaceNullString(request.Form["checkZip"]).Trim().ToLower() == "on".Trim().ToLower())
					boolZip = true ; 
				else
					boolZip = false ; 

				// A checkbox without a value attribute posts "on" when checked and is left out
				// when unchecked. So only "on" (compared ignoring case) sets true, here and for
				// checkZip and checkHidden.
				if (CommonHelper.ReplaceNullString(request.Form["checkAutoScale"]).Trim().ToLower() == "on".Trim().ToLower())
					boolAutoScale = true ; 
				else
					boolAutoScale = false ; 
		
				//Property
				if (fileResource != null)
					strTag = CommonHelper.ReplaceNullString(request.Form["textTag"]).Trim();
				// Tag, title, summary, description and hidden are read only when a main file was
				// posted. Without one they keep their empty or false defaults, even if the user
				// filled them in.
				if (fileResource != null)
					strTitle = CommonHelper.ReplaceNullString(request.Form["textTitle"]).Trim();
				// Both rich-text fields pass through TinyMceClean after trimming, whichever editor
				// Render set up for them.
				if (fileResource != null)
					strSummary = CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(request.Form["textSummary"]).Trim()) ; 
				if (fileResource != null)
					strDescription = CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(request.Form["textDescription"]).Trim()) ; 
				if (fileResource != null)
					if (CommonHelper.ReplaceNullString(request.Form["checkHidden"]).Trim().ToLower() == "on".Trim().ToLower())
						boolHidden = true ; 
					else
						boolHidden = false; 

				//Preview
				if ((httpFileCollection != null)  
					&& (httpFileCollection.Count >1) 
					&& (httpFileCollection[1].ContentLength > 0) 
					&& (httpFileCollection[1].FileName != "")) 
					fileResourcePreviewImage = httpFileCollection[1] ; 
				else
					fileResourcePreviewImage = null ; 
				// Each slot is checked on its own, so a video at slot 2 is taken even when slot 1
				// held no usable file, as long as the collection has at least three entries.
				if ((httpFileCollection != null)  
					&& (httpFileCollection.Count >2) 
					&& (httpFileCollection[2].ContentLength > 0) 
					&& (httpFileCollection[2].FileName != "")) 
					fileResourcePreviewVideo = httpFileCollection[2] ; 
				else
					fileResourcePreviewVideo = null ; 


				//For combination
				mResource = fileResource ; 
				// These fields are overwritten on every file-branch call, so values from an
				// earlier parse do not carry over. Zip, AutoScale and the three posted files are
				// available only through these properties, not through the returned hashtable.
				mName = strName ;
				mZip = boolZip ; 
				mAutoScale = boolAutoScale ; 
				mTag = strTag ; 
				mTitle = strTitle ;
				mSummary = strSummary ; 
				mDescription = strDescription ; 
				mHidden = boolHidden ;  
				mResourcePreviewImage = fileResourcePreviewImage ; 
				mResourcePreviewVideo = fileResourcePreviewVideo ; 

				// The file branch always returns these six keys. Name may be an empty string when
				// no file was posted, and Hidden is stored as a bool rather than as a string.
				htbReturn.Add("Name", strName) ;  
				htbReturn.Add("Tag", strTag);
				htbReturn.Add("Title", strTitle) ;
				htbReturn.Add("Summary", strSummary);
				htbReturn.Add("Description", strDescription);
				htbReturn.Add("Hidden", boolHidden);
			}

			return htbReturn ;			
		}
		
		/// <summary>
		/// The try block is empty, so calling this has no effect.
		/// </summary>
		public void DataBind()
		{
			try
			{
			}
			catch (Exception x)
			{
				throw x;
			}
		}
	}
}//end of namespace
