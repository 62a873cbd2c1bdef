/*
 * Builds the admin markup for editing one portal resource and turns the posted edit form back into
 * stored-procedure parameters. A folder gets a single validated name box. A file gets a
 * previous/next bar, a tabbed editor (properties, preview uploads, approval) and a rendered view
 * of the file. When EditTool is off, a file gets only the rendered view. DataBind fills the
 * m-prefixed fields from ParentPath, ResourceItem and, for a file, the ResourcesSelect row. Render
 * then reads those same fields to build HTML. On postback, BuildStoredProcedureParameterValues
 * reads Request.Form and Request.Files, writes the values back into the fields and returns the
 * parameter table. All three methods use HttpContext.Current, and Render in file mode also reads
 * Menu, so it must be assigned first.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Web;
using System.Collections;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin.Resource;
using ICSharpCode.SharpZipLib.Zip;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// UserName, BaseUrl and ThisContextPage are assigned here but not declared, so they are
	/// inherited from PortalComponentBase. Render, BuildStoredProcedureParameterValues and DataBind
	/// all branch on ResourceDirectory and read or write the same private fields.
	/// </summary>
	public class ModifyResourceUI: PortalComponentBase 
	{
		#region Initialization

		/// <summary>
		/// Leaves every field at its initializer: folder mode, EditTool on, LightboxView and the
		/// three Render flags on, Dialogue and LightboxEmbed off.
		/// </summary>
		public ModifyResourceUI() : base() {}

		/// <summary>
		/// Chains to the default constructor first, so only the user name differs from the
		/// defaults.
		/// </summary>
		public ModifyResourceUI(String pUserName): this()
		{
			UserName = pUserName;
		}

		public ModifyResourceUI(ResourceDirectoryEnum pResourceDirectory) : this()
		{
			mResourceDirectory = pResourceDirectory;
		}

		/// <summary>
		/// Chains through the directory constructor so mResourceDirectory is set before the path
		/// and parent are stored.
		/// </summary>
		public ModifyResourceUI(String pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, String pParentPath) : this(pResourceDirectory)
		{
			mResourceLogicalPath = pResourceLogicalPath;
			mParentPath = pParentPath;
		}

		/// <summary>
		/// Chains to the user-name constructor rather than the directory one, so it assigns
		/// mResourceDirectory itself. Menu and the search or approve-query context are not
		/// parameters here and must be set through their fields before Render.
		/// </summary>
		public ModifyResourceUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, String pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, String pParentPath, String pResourceItem, Boolean pEditTool, Boolean pDialogue, Boolean pLightboxEmbed, Boolean pLightboxView, Boolean pRenderInfo, Boolean pRenderDownload, Boolean pRenderEmbed): this(pUserName)
		{
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			// This prefix is joined to the icon names with no separator added, so it must already
			// end where a file name can follow.
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			// Render passes this to ResourceSearch unchanged and maps it to a physical path for
			// ResourceApproveQuery.
			mResourceLogicalPath = pResourceLogicalPath;
			mResourceDirectory = pResourceDirectory;
			mParentPath = pParentPath;
			mResourceItem = pResourceItem;
			mEditTool = pEditTool;
			mDialogue = pDialogue;
			mLightboxEmbed = pLightboxEmbed;
			mLightboxView = pLightboxView;
			mRenderInfo = pRenderInfo;
			mRenderDownload = pRenderDownload;
			mRenderEmbed = pRenderEmbed;
		}

		#endregion

		#region Data Member

		/// <summary>
		/// Prefix for icon image URLs in the previous/next links and the base images path handed to
		/// PortalTab and RenderResource.
		/// </summary>
		private String mClientImagesLogicalPath = "";
		/// <summary>
		/// Logical path of the area being listed, used only by the neighbour lookups in Render.
		/// </summary>
		private String mResourceLogicalPath = "";
		/// <summary>
		/// Chooses the branch taken by Render, BuildStoredProcedureParameterValues and DataBind; a
		/// value matching neither case makes them do nothing specific.
		/// </summary>
		private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
		/// <summary>
		/// Folder mode and BuildStoredProcedureParameterValues append a name to this with no
		/// separator, so it needs a trailing "/". File mode in DataBind trims "/" and joins with
		/// exactly one "/", so either form works there.
		/// </summary>
		private String mParentPath = "";
		/// <summary>
		/// Leaf name of the folder or file that DataBind appends to mParentPath to form mName.
		/// </summary>
		private String mResourceItem = "";
		/// <summary>
		/// True renders the tabbed editor plus a view of the file; false renders only the view.
		/// </summary>
		private Boolean mEditTool = true;
		/// <summary>
		/// When true, navigation links get no "#UiBookmark" fragment and no rich-text editor script
		/// is emitted. With EditTool off, the view is also rendered without its header grid and
		/// table.
		/// </summary>
		private Boolean mDialogue = false;
		/// <summary>
		/// With EditTool on and this true, only the tab control is emitted: no header grid, no
		/// surrounding table, no file view and no footer.
		/// </summary>
		private Boolean mLightboxEmbed = false;
		/// <summary>
		/// These three flags and RenderEmbed are passed to CommonHelper.RenderResource and echoed
		/// into the previous/next URLs so the neighbour page opens with the same settings.
		/// </summary>
		private Boolean mLightboxView = true;
		private Boolean mRenderInfo = true;
		private Boolean mRenderDownload = true;
		private Boolean mRenderEmbed = true;

		public String ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}

		public String ResourceLogicalPath
		{
			get{return mResourceLogicalPath;}
			set{mResourceLogicalPath = value;}
		}

		public ResourceDirectoryEnum ResourceDirectory
		{
			get{return mResourceDirectory;}
			set{mResourceDirectory = value;}
		}

		public String ParentPath
		{
			get{return mParentPath;}
			set{mParentPath = value;}
		}

		public String ResourceItem
		{
			get{return mResourceItem;}
			set{mResourceItem = value;}
		}

		public Boolean EditTool
		{
			get{return mEditTool;}
			set{mEditTool = value;}
		}

		public Boolean Dialogue
		{
			get{return mDialogue;}
			set{mDialogue = value;}
		}

		public Boolean LightboxEmbed
		{
			get{return mLightboxEmbed;}
			set{mLightboxEmbed = value;}
		}

		public Boolean LightboxView
		{
			get{return mLightboxView;}
			set{mLightboxView = value;}
		}

		public Boolean RenderInfo
		{
			get{return mRenderInfo;}
			set{mRenderInfo = value;}
		}

		public Boolean RenderDownload
		{
			get{return mRenderDownload;}
			set{mRenderDownload = value;}
		}

		public Boolean RenderEmbed
		{
			get{return mRenderEmbed;}
			set{mRenderEmbed = value;}
		}

		/// <summary>
		/// Read for UserAdmin and UserAdminEditor on every file-mode path of Render, so it must be
		/// set before Render is called for a file.
		/// </summary>
		public PortalComponent.UI.Menu.Menu Menu = null;

		/// <summary>
		/// Takes precedence over FromResourceApproveQuery when Render looks up the neighbouring
		/// files; if neither is set, the current file's own directory is listed instead.
		/// </summary>
		public Boolean FromResourceSearch = false;
		public Boolean FromResourceApproveQuery = false;
		/// <summary>
		/// Keyword through CurrentPage reproduce the search or approve-query listing for neighbour
		/// lookup, and are written into the query suffix of the previous/next links.
		/// </summary>
		public String Keyword = "";
		public Int32 ApproveQueryFlag = 0;
		public ResourceSearchTypeEnum ResourceSearchType = ResourceSearchTypeEnum.FileName;
		public String SearchDirectory = "";
		public Boolean IncludeSubdirectory = true;
		public String OrderBy = "";
		public String OrderByOrder = "";
		public String Token = "";
		public Int32 PageSize = 0;
		public Int32 CurrentPage = 1;
		/// <summary>
		/// Logical path of the current resource, set by DataBind or
		/// BuildStoredProcedureParameterValues. Render maps it with Server.MapPath and derives the
		/// preview file paths from it.
		/// </summary>
		private String mName = "";
		private String mTag = "";
		private String mTitle = "";
		private String mSummary = "";
		/// <summary>
		/// Filled from the FileDate column by DataBind.
		/// </summary>
		public String mFileDate = "";
		private String mDescription = "";
		/// <summary>
		/// Shown as the Hidden checkbox, which is checked only when this is true.
		/// </summary>
		private Boolean mHidden = false;
		/// <summary>
		/// The Approve tab's checkbox is checked only when this equals exactly 1.
		/// </summary>
		private Int32 mApproved = 0;
		/// <summary>
		/// Set from checkNotify and NotifyEmail from textNotifyEmail by
		/// BuildStoredProcedureParameterValues. Both stay on the instance and are not added to the
		/// returned parameter table.
		/// </summary>
		public Int32 mNotify = 0;
		public String mNotifyEmail = "";
		private String mApproveMessage = "";
		/// <summary>
		/// Written into the hidden textScore field and the SetScore call of the Approve tab.
		/// </summary>
		private Int32 mScore = 0;

		/// <summary>
		/// Set to Request.Files[0] by BuildStoredProcedureParameterValues, and ResourcePreviewVideo
		/// to Request.Files[1], each only when that upload has content and a file name; otherwise
		/// null.
		/// </summary>
		private HttpPostedFile mResourcePreviewImage = null;
		private HttpPostedFile mResourcePreviewVideo = null;

		public String Name
		{
			get{return mName;}
			set{mName = value;}
		}

		public String Tag
		{
			get{return mTag;}
			set{mTag = value;}
		}
		
		public String Title
		{
			get{return mTitle;}
			set{mTitle = value;}
		}

		public String Summary
		{
			get{return mSummary;}
			set{mSummary = value;}
		}

		public String FileDate
		{
			get{return mFileDate;}
			set{mFileDate = value;}
		}

		public String Description
		{
			get{return mDescription;}
			set{mDescription = value;}
		}

		public Boolean Hidden
		{
			get{return mHidden;}
			set{mHidden = value;}
		}

		public Int32 Approved
		{
			get{return mApproved;}
			set{mApproved = value;}
		}

		public Int32 Notify
		{
			get {return mNotify;}
			set {mNotify = value;}
		}

		public String NotifyEmail
		{
			get {return mNotifyEmail;}
			set {mNotifyEmail = value;}
		}

		public String ApproveMessage
		{
			get{return mApproveMessage;}
			set{mApproveMessage = value;}
		}

		public Int32 Score
		{
			get{return mScore;}
			set{mScore = value;}
		}

		public HttpPostedFile ResourcePreviewImage
		{
			get{return mResourcePreviewImage;}
			set{mResourcePreviewImage = value;}
		}

		public HttpPostedFile ResourcePreviewVideo
		{
			get{return mResourcePreviewVideo;}
			set{mResourcePreviewVideo = value;}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Produces the HTML for the current mode, opening with the UiBookmark anchor. Folder mode
		/// emits a name box between header and footer grids. File mode first finds the neighbouring
		/// files of mName in the active listing, then emits the navigation bar and either the
		/// editor tabs or the resource view. Any exception is rethrown after ReturnValue is
		/// cleared, so the caller never receives partial markup.
		/// </summary>
		public String Render()
		{
			String ReturnValue = "";
			StringBuilder StrBuilder = new StringBuilder("");

			try
			{
				// Target of the "#UiBookmark" fragment that non-dialogue previous/next links end
				// with, so following one scrolls back to this point.
				StrBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				// One input collector serves the whole call. Its Render output holds whatever was
				// added since its last Render, and the Folder, edit-tool and view branches each
				// add their own controls before rendering it.
				PortalComponent.UI.PortalInput.PortalInput PortalInput = new PortalComponent.UI.PortalInput.PortalInput();

				switch(mResourceDirectory)
				{
					case ResourceDirectoryEnum.Folder:
						#region Folder

						PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGrid_Folder = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderHeader", "文件夹"));
						StrBuilder.Append(PortalRoundCornerGrid_Folder.Render());

						String FolderName = "";

						// An empty or blank mName, as for a new folder, leaves the box empty.
						if(mName.Trim().Length > 0)
						{
							// mName holds the full logical path, and DirectoryInfo.Name keeps only
							// its last segment: "/Resources/Photos" maps to a physical folder
							// whose Name is "Photos".
							DirectoryInfo ThisDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath(mName));
							FolderName = ThisDirectory.Name;
						}

						StrBuilder.AppendFormat("<table id='ResourceFolder' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
						StrBuilder.Append("<tr>\n");

						// The box is validated as a folder name; on postback
						// BuildStoredProcedureParameterValues reads the name from the textName
						// field and prefixes mParentPath.
						PortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("Name", "GridNormalTextBox", "100%", "", String.Format("title='{0}'", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderNameTips", "文件夹名"))), new PortalComponent.UI.PortalInput.PortalFolderNameValidator(), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"), FolderName));

						StrBuilder.Append(PortalInput.Render());
						StrBuilder.Append("</tr>\n");
						StrBuilder.Append("</table>\n");

						PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGrid_FolderInstruction = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ResourceUI_CS_Render_FolderInstruction", "操作指南"));
						StrBuilder.Append(PortalRoundCornerGrid_FolderInstruction.Render());

						#endregion

						break;
					case ResourceDirectoryEnum.File:
						#region File

						String HtmlViewString = "";
						FileInfo CurrentFileInfo = null;
						FileInfo PreviousFileInfo = null;
						FileInfo NextFileInfo = null;

						// With an empty mName, CurrentFileInfo and both neighbours stay null, so
						// no navigation bar is produced.
						if(mName.Length > 0)
						{
							#region Current File

							CurrentFileInfo = new FileInfo(HttpContext.Current.Server.MapPath(mName));

							#endregion

							#region Previous And Next

							#region Section 1: From Resource Search

							// FileIndex becomes the 1-based position of the current file in the
							// listing. If the file is absent, it ends equal to the list length, so
							// Previous points at the next-to-last item and no Next exists.
							Int32 FileIndex = 0;
							Int32 PreviousIndex = 0;
							Int32 NextIndex = 0;

							if(FromResourceSearch)
							{
								ResourceSearch ThisResourceSearch = new ResourceSearch(
									UserName,
									BaseUrl,
									ThisContextPage,
									mClientImagesLogicalPath,
									mResourceLogicalPath,
									Keyword,
									ResourceSearchType,
									SearchDirectory,
									IncludeSubdirectory,
									OrderBy,
									OrderByOrder,
									Token,
									PageSize,
									CurrentPage);
								ThisResourceSearch.Menu = this.Menu;
								// The listing is read as FileInfo objects; each entry is cast, so
								// the result list must contain only FileInfo.
								ArrayList ResourceArrayList = ThisResourceSearch.GetResult();

								foreach(Object ResourceArrayListItem in ResourceArrayList)
								{
									FileIndex = FileIndex + 1;

									FileInfo ThisFileInfo = (FileInfo) ResourceArrayListItem;
									// Matching uses trimmed, lower-cased full physical paths, so a
									// difference in letter case alone still matches.
									if(ThisFileInfo.FullName.Trim().ToLower() == CurrentFileInfo.FullName.Trim().ToLower())
									{
										break;
									}
								}

								// Example: for listing [a, b, c, d] with current c, FileIndex
								// stops at 3, so Previous is 2 (b) and Next is 4 (d). For current
								// a, PreviousIndex is 0, which no position matches, so no previous
								// link is built.
								PreviousIndex = FileIndex - 1;
								NextIndex = FileIndex + 1;

								Int32 SerialNumber = 0;
								Boolean PrevioutFound = false;
								Boolean NextFound = false;

								// A second pass picks the items at PreviousIndex and NextIndex,
								// stopping once both are found. If one index is out of range, the
								// pass runs to the end of the list.
								foreach(Object ResourceArrayListItem in ResourceArrayList)
								{
									SerialNumber = SerialNumber + 1;

									FileInfo ThisFileInfo = (FileInfo) ResourceArrayListItem;

									if(SerialNumber == PreviousIndex)
									{
										PreviousFileInfo = ThisFileInfo;
										PrevioutFound = true;
									}
									if(SerialNumber == NextIndex)
									{
										NextFileInfo = ThisFileInfo;
										NextFound = true;
									}
									if(PrevioutFound && NextFound != false) break;
								}
							}
								#endregion
							#region Section 2: From Resource Approve Query

							else if(FromResourceApproveQuery)
							{
								// Lists the approval query for the physical form of
								// mResourceLogicalPath, filtered by ApproveQueryFlag and paged
								// like the current view; neighbours are then found exactly as in
								// the search case.
								ResourceApproveQuery ThisResourceApproveQuery = new ResourceApproveQuery(
									UserName,
									BaseUrl,
									ThisContextPage,
									mClientImagesLogicalPath,
									PageSize,
									CurrentPage,
									OrderBy,
									OrderByOrder,
									PageModeEnum.Query,
									"",
									false,
									HttpContext.Current.Server.MapPath(mResourceLogicalPath),
									ApproveQueryFlag);

								ArrayList ResourceArrayList = ThisResourceApproveQuery.GetResult();

								foreach(Object ResourceArrayListItem in ResourceArrayList)
								{
									FileIndex = FileIndex + 1;

									FileInfo ThisFileInfo = (FileInfo) ResourceArrayListItem;
									if(ThisFileInfo.FullName.Trim().ToLower() == CurrentFileInfo.FullName.Trim().ToLower())
									{
										break;
									}
								}

								PreviousIndex = FileIndex - 1;
								NextIndex = FileIndex + 1;

								Int32 SerialNumber = 0;
								Boolean PrevioutFound = false;
								Boolean NextFound = false;

								foreach(Object ResourceArrayListItem in ResourceArrayList)
								{
									SerialNumber = SerialNumber + 1;

									FileInfo ThisFileInfo = (FileInfo) ResourceArrayListItem;

									if(SerialNumber == PreviousIndex)
									{
										PreviousFileInfo = ThisFileInfo;
										PrevioutFound = true;
									}
									if(SerialNumber == NextIndex)
									{
										NextFileInfo = ThisFileInfo;
										NextFound = true;
									}
									if(PrevioutFound && NextFound != false) break;
								}
							}
								#endregion
							#region Section 3: From Other Ways

							else
							{
								ExecuteStoredProcedure PortalCommand = null;
								PortalHashTable PortalParameterValues = null;
								DataTable PortalDataTable = null;

								// Without a search or approve-query context, neighbours come from
								// the files in the current file's own directory, in the order
								// GetFiles returns them.
								DirectoryInfo CurrentDirectoryInfo = CurrentFileInfo.Directory;

								foreach(FileInfo FileInfoItem in CurrentDirectoryInfo.GetFiles())
								{
									Boolean Hidden = false;
									Int32 Approved = 0;

									// Each file costs one ResourcesSelectLightWeight call per
									// pass, so a directory of n files can take up to 2n database
									// calls.
									String AdminConfigApprove = CommonHelper.GetOption("ResourceApprove").Trim().ToLower();

									String ResourceLogicalPath = CommonHelper.PhysicalPath2LogicalPath(BaseUrl, FileInfoItem.FullName);
									PortalParameterValues = new PortalHashTable("LogicalPath", ResourceLogicalPath);
									PortalCommand = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelectLightWeight", PortalParameterValues);

									PortalDataTable = (DataTable) PortalCommand.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
									// With no database row, the file keeps Hidden false and
									// Approved 0. Otherwise Approved is read with 0 as
									// ReplaceNullInt's second argument when ResourceApprove is
									// "true", and 1 when it is anything else.
									if(PortalDataTable != null && PortalDataTable.Rows.Count > 0)
									{
										Hidden = CommonHelper.ReplaceNullBool(PortalDataTable.Rows[0]["Hidden"].ToString(), false);

										if(AdminConfigApprove == "true")
											Approved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 0);
										else
											Approved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 1);
									}

									// Only visible files are counted: not hidden, and either
									// Approved equals 1 or the option is exactly "false". A user
									// with Menu.UserAdmin equal to 1 counts every file. An option
									// value other than "true" or "false" leaves visibility to
									// Approved alone.
									if((Hidden == false && (Approved == 1 || AdminConfigApprove == "false")) || Menu.UserAdmin == 1)
									{
										FileIndex = FileIndex + 1;

										// Within one directory the leaf name is enough, so this
										// compares trimmed, lower-cased names instead of full
										// paths.
										if(FileInfoItem.Name.Trim().ToLower() == CurrentFileInfo.Name.Trim().ToLower())
										{
											break;
										}
									}
								}

								PreviousIndex = FileIndex - 1;
								NextIndex = FileIndex + 1;

								Int32 SerialNumber = 0;
								Boolean PrevioutFound = false;
								Boolean NextFound = false;

								// Repeats the same visibility filter so SerialNumber counts the
								// same files as FileIndex did. Example: ResourceApprove "true" and
								// files x (hidden), y and z (approved) with current z: y gets 1, z
								// gets 2, so Previous is y and Next (3) does not exist.
								foreach(FileInfo FileInfoItem in CurrentDirectoryInfo.GetFiles())
								{
									Boolean Hidden = false;
									Int32 Approved = 0;

									String AdminConfigApprove = CommonHelper.GetOption("ResourceApprove").Trim().ToLower();

									String ResourceLogicalPath = CommonHelper.PhysicalPath2LogicalPath(BaseUrl, FileInfoItem.FullName);
									PortalParameterValues = new PortalHashTable("LogicalPath", ResourceLogicalPath);
									PortalCommand = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelectLightWeight", PortalParameterValues);

									PortalDataTable = (DataTable) PortalCommand.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
									if(PortalDataTable != null && PortalDataTable.Rows.Count > 0)
									{
										Hidden = CommonHelper.ReplaceNullBool(PortalDataTable.Rows[0]["Hidden"].ToString(), false);

										if(AdminConfigApprove == "true")
											Approved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 0);
										else
											Approved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 1);
									}

									if((Hidden == false && (Approved == 1 || AdminConfigApprove == "false")) || Menu.UserAdmin == 1)
									{
										SerialNumber = SerialNumber + 1;

										if(SerialNumber == PreviousIndex)
										{
											PreviousFileInfo = FileInfoItem;
											PrevioutFound = true;
										}
										if(SerialNumber == NextIndex)
										{
											NextFileInfo = FileInfoItem;
											NextFound = true;
										}
										if(PrevioutFound && NextFound != false) break;
									}
								}
							}
								#endregion
							#endregion
						}

						// Collects the previous/current/next bar, which is used only if a
						// neighbour was found.
						StringBuilder HtmlViewStrBuilder = new StringBuilder("");

						#region Header

						// Query suffix carrying the listing context; it is appended to both
						// neighbour URLs and passed to RenderResource.
						String SearchStringEvalString = "";
						if(FromResourceSearch)
						{
							SearchStringEvalString = String.Format(
								"&FromResourceSearch=True" +
								"&Keyword={0}" +
								"&ResourceSearchType={1}" +
								"&SearchDirectory={2}" +
								"&IncludeSubdirectory={3}" +
								"&OrderBy={4}" +
								"&OrderByOrder={5}" +
								"&Token={6}" +
								"&PageSize={7}" +
								"&CurrentPage={8}",
							System.Web.HttpContext.Current.Server.UrlEncode(Keyword),
							ResourceSearchType,
							System.Web.HttpContext.Current.Server.UrlEncode(SearchDirectory),
							IncludeSubdirectory,
							OrderBy,
							OrderByOrder,
							Token,
							PageSize,
							CurrentPage);
						}
						// This is a separate if, not an else-if: when both flags are true, this
						// suffix replaces the search one, while the neighbours above still come
						// from the search.
						if(FromResourceApproveQuery)
						{
							SearchStringEvalString = String.Format(
								"&FromResourceApproveQuery=True" +
								"&ApproveQueryFlag={0}" +
								"&OrderBy={1}" +
								"&OrderByOrder={2}" +
								"&PageSize={3}" +
								"&CurrentPage={4}",
								ApproveQueryFlag,
								System.Web.HttpContext.Current.Server.UrlEncode(OrderBy),
								System.Web.HttpContext.Current.Server.UrlEncode(OrderByOrder),
								PageSize,
								CurrentPage);
						}

						String UrlBookmark = "";
						// The fragment is appended last in each URL because a fragment must follow
						// the whole query string.
						if(mDialogue == false) UrlBookmark = "#UiBookmark";

						String PreviousTitle = "";
						String CurrentTitle = "";
						String NextTitle = "";

						// Each label is the stored resource title for the file's logical path; a
						// blank title falls back to the file name.
						if(CurrentFileInfo != null)
						{
							CurrentTitle = UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl, CurrentFileInfo.FullName));
							if(CurrentTitle.Trim().Length == 0) CurrentTitle = CurrentFileInfo.Name;
						}
						if(PreviousFileInfo != null)
						{
							PreviousTitle = UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl, PreviousFileInfo.FullName));
							if(PreviousTitle.Trim().Length == 0) PreviousTitle = PreviousFileInfo.Name;
						}
						if(NextFileInfo != null)
						{
							NextTitle = UIHelper.GetResourcesTitle(CommonHelper.PhysicalPath2LogicalPath(BaseUrl, NextFileInfo.FullName));
							if(NextTitle.Trim().Length == 0) NextTitle = NextFileInfo.Name;
						}

						// Title
						HtmlViewStrBuilder.AppendFormat("<table {0} style='table-layout:fixed;'>", "width='100%' border='0' cellspacing='0' cellpadding='4'");
						// The fixed table layout, together with the nowrap, hidden-overflow and
						// ellipsis cell styles, clips long titles instead of widening the bar.
						HtmlViewStrBuilder.Append("<tr>");

						// Previous File Section
						HtmlViewStrBuilder.Append("<td class='WizardPrevious' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
						// The link reopens ModifyResource.aspx with every display flag echoed and
						// ResourceDirectory forced to File. ParentPath is the neighbour's logical
						// directory with "/" trimmed and a single "/" appended, and ResourceItem
						// is its leaf name, which is what DataBind needs to rebuild mName.
						if(PreviousFileInfo != null)
						{
							String ResourceEditorUrl = CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);

							ResourceEditorUrl = String.Format(
								"{0}" +
								"&Dialogue={1}" +
								"&LightboxEmbed={2}" +
								"&LightboxView={3}" +
								"&RenderInfo={4}" +
								"&RenderDownload={5}" +
								"&RenderEmbed={6}" +
								"&EditTool={7}" +
								"&ResourceDirectory={8}" +
								"&ParentPath={9}" +
								"&ResourceItem={10}" +
								"{11}" +
								"{12}",
							ResourceEditorUrl,
							mDialogue.ToString(),
							mLightboxEmbed.ToString(),
							mLightboxView.ToString(),
							mRenderInfo.ToString(),
							mRenderDownload.ToString(),
							mRenderEmbed.ToString(),
							mEditTool.ToString(),
							System.Web.HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
							System.Web.HttpContext.Current.Server.UrlEncode(String.Format("{0}/", CommonHelper.PathTrim(CommonHelper.PhysicalPath2LogicalPath(BaseUrl, PreviousFileInfo.DirectoryName), "/"))),
							System.Web.HttpContext.Current.Server.UrlEncode(PreviousFileInfo.Name),
							SearchStringEvalString,
							UrlBookmark);

							// Each component was URL-encoded when the URL was built, and the whole
							// href is then HTML-escaped for the attribute. The hover text shows
							// the path relative to BaseUrl via PathTrimBase.
							HtmlViewStrBuilder.AppendFormat(
							"<a class='GridHighlight' href='{0}'><img src='{1}{2}' style='margin-right:3px;position:relative;top:2px;border:0px;' />&nbsp;<span title='{3}'>{4}</span></a>", 
							CommonHelper.HtmlEscape(ResourceEditorUrl), 
							mClientImagesLogicalPath, 
							CommonHelper.SystemElementWizardPreviousIconNaming(), 
							CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl, PreviousFileInfo.FullName)),
							CommonHelper.HtmlEscape(PreviousTitle));
						}
						HtmlViewStrBuilder.Append("</td>");

						// Current File Section
						if(PreviousFileInfo != null || NextFileInfo != null)
						if(CurrentFileInfo != null)
						{
							HtmlViewStrBuilder.Append("<td class='Wizard' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
							HtmlViewStrBuilder.AppendFormat("<span title='{0}' style='cursor:pointer;'>{1}<span>",
								CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl, CurrentFileInfo.FullName)),
								CommonHelper.HtmlEscape(CurrentTitle));
							HtmlViewStrBuilder.Append("</td>");
						}

						// Next File Section
						HtmlViewStrBuilder.Append("<td class='WizardNext' style='text-overflow:ellipsis;overflow:hidden;white-space:nowrap;'>");
						// Built the same way as the previous link, with the title before the icon.
						if(NextFileInfo != null)
						{
							String ResourceEditorUrl = CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx", CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.UI);

							ResourceEditorUrl = String.Format(
								"{0}" +
								"&Dialogue={1}" +
								"&LightboxEmbed={2}" +
								"&LightboxView={3}" +
								"&RenderInfo={4}" +
								"&RenderDownload={5}" +
								"&RenderEmbed={6}" +
								"&EditTool={7}" +
								"&ResourceDirectory={8}" +
								"&ParentPath={9}" +
								"&ResourceItem={10}" +
								"{11}" +
								"{12}",
								ResourceEditorUrl,
								mDialogue.ToString(),
								mLightboxEmbed.ToString(),
								mLightboxView.ToString(),
								mRenderInfo.ToString(),
								mRenderDownload.ToString(),
								mRenderEmbed.ToString(),
								mEditTool.ToString(),
								System.Web.HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.File.ToString()),
								System.Web.HttpContext.Current.Server.UrlEncode(String.Format("{0}/", CommonHelper.PathTrim(CommonHelper.PhysicalPath2LogicalPath(BaseUrl, NextFileInfo.DirectoryName), "/"))),
								System.Web.HttpContext.Current.Server.UrlEncode(NextFileInfo.Name),
								SearchStringEvalString,
								UrlBookmark);

							HtmlViewStrBuilder.AppendFormat(
							"<a class='GridHighlight' href='{0}'><span title='{1}'>{2}</span>&nbsp;<img src='{3}{4}' style='margin-left:3px;position:relative;top:2px;border:0px;' /></a>", 
							CommonHelper.HtmlEscape(ResourceEditorUrl), 
							CommonHelper.HtmlEscape(CommonHelper.PathTrimBase(BaseUrl, NextFileInfo.FullName)),
							CommonHelper.HtmlEscape(NextTitle),
							mClientImagesLogicalPath, 
							CommonHelper.SystemElementWizardNextIconNaming());
						}
						HtmlViewStrBuilder.Append("</td>");

						HtmlViewStrBuilder.Append("</tr>");
						HtmlViewStrBuilder.Append("</table>");

						PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid ResourceViewHeader = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, HtmlViewStrBuilder.ToString());
						#endregion

						// A lone file, or a current file not found in the listing, gets no bar at
						// all: HtmlViewString stays empty.
						if(PreviousFileInfo != null || NextFileInfo != null)
							HtmlViewString = HtmlViewStrBuilder.ToString();

						StrBuilder.Append(HtmlViewString);
						StrBuilder.Append("<br/>");

						if(mEditTool)
						{
							CommonHelper.AutoPreviewThumbnailFull(CurrentFileInfo);

							// The File header grid is drawn only for the non-lightbox layout; the
							// matching footer and wrapper table below use the same test.
							if(mLightboxEmbed == false)
							{
								PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGrid_File = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ResourceUI_CS_Render_FileHeader", "文件"));
								StrBuilder.Append(PortalRoundCornerGrid_File.Render());
							}

							String Name = "";
							// The Name box is filled only when the file exists on disk. Its posted
							// value is a leaf name that BuildStoredProcedureParameterValues joins
							// to mParentPath.
							if(CurrentFileInfo != null && CurrentFileInfo.Exists) Name = CurrentFileInfo.Name;

							// Four parallel lists, one entry per tab in the order Property,
							// Preview, Approve. Entry i of each list describes the same tab, so
							// they must be added together.
							ArrayList HtmlEditTabNaming = new ArrayList();
							ArrayList HtmlEditTabHeader = new ArrayList();
							ArrayList HtmlEditTabHeaderTips = new ArrayList();
							ArrayList HtmlEditTabView = new ArrayList();

							#region Property

							String Hidden = "";
							if(mHidden) Hidden = "checked";

							StringBuilder PropertyStrBuilder = new StringBuilder("");
							PropertyStrBuilder.AppendFormat("<table id='ResourceProperty' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='14'");
							PropertyStrBuilder.Append("<tr> \n");
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TLR"));
							PropertyStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileNameTips", "文件名"));
							PortalInput.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("Name", "GridNormalTextBox", "100%", "", String.Format("title='{0}'", CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileNameTips", "文件名"))), new PortalComponent.UI.PortalInput.PortalFileNameValidator(), null, Name));
							PropertyStrBuilder.Append(PortalInput.Render());
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");

							PropertyStrBuilder.Append("<tr> \n");
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR"));
							PropertyStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTitle", "文件标题"));
							// The field names textTitle, textSummary, textDescription and textTag
							// are the keys BuildStoredProcedureParameterValues reads back, so a
							// rename must be made in both places.
							PropertyStrBuilder.AppendFormat("<input class='GridNormalTextBox' type='text' name='textTitle' id='textTitle' style='width:100%;' value='{0}' /> \n",
								CommonHelper.HtmlEscape(mTitle));
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");

							PropertyStrBuilder.Append("<tr> \n");
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR"));
							PropertyStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileSummary", "文件概述"));
							// Summary and Description are written with TinyCodeEscape rather than
							// HtmlEscape. On postback they go through TinyMceClean, the matching
							// step for the editor content.
							PropertyStrBuilder.AppendFormat("<textarea class='GridNormalTextBox' name='textSummary' id='textSummary' style='width:100%;'  />{0}</textarea> \n",
								CommonHelper.TinyCodeEscape(mSummary));
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");
							PropertyStrBuilder.Append("<tr> \n");
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR"));
							PropertyStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileDescription", "文件描述"));
							PropertyStrBuilder.AppendFormat("<textarea class='GridNormalTextBox' name='textDescription' id='textDescription' style='width:100%;'  />{0}</textarea> \n",
								CommonHelper.TinyCodeEscape(mDescription));
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");
							PropertyStrBuilder.Append("<tr> \n");
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("LR"));
							PropertyStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTag", "文件标签"));
							PropertyStrBuilder.AppendFormat("<input class='GridNormalTextBox' type='text' name='textTag' id='textTag' title='{0}' style='width:100%;' value='{1}' /> \n",
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FileTagTips", "多标签以\",\"间隔")),
								CommonHelper.HtmlEscape(mTag));
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");

							// For non-admins the Hidden row is only hidden by CSS. A display:none
							// checkbox is still submitted, so its current state survives their
							// edits.
							String ShowHideStyle = "";
							if(Menu.UserAdmin == 1) ShowHideStyle = "";
							else ShowHideStyle = "style='display:none;'";

							PropertyStrBuilder.AppendFormat("<tr {0}> \n", ShowHideStyle);
							PropertyStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR"));
							PropertyStrBuilder.AppendFormat("<input class='radio' type='checkbox' name='checkHidden' id='checkHidden' style='margin-right:10px;' {0} />{1}",
								Hidden,
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileHidden", "隐藏"));
							PropertyStrBuilder.Append("</td> \n");
							PropertyStrBuilder.Append("</tr> \n");

							PropertyStrBuilder.Append("</table> \n");

							#region Prepare TinyMCE, UEditor For Post

							// The else below binds to the inner if. So dialogue mode emits no
							// editor script at all; otherwise the option value "2" attaches
							// TinyMCE to both text areas, and any other value creates two UEditor
							// instances.
							if(mDialogue == false)
							if(CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
							{
								PropertyStrBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textSummary\");\t\t\n");
								PropertyStrBuilder.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textDescription\");\t\n");
								PropertyStrBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
							}
							else
							{
								PropertyStrBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("var SummaryEditor = new baidu.editor.ui.Editor();\t\t\n");
								PropertyStrBuilder.Append("SummaryEditor.render(\"textSummary\");\t\t\t\n");
								PropertyStrBuilder.Append("var DescriptionEditor = new baidu.editor.ui.Editor();\t\n");
								PropertyStrBuilder.Append("DescriptionEditor.render(\"textDescription\");\t\n");
								PropertyStrBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
								PropertyStrBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
							}

							#endregion	

							// Registers the Property tab; its name matches the tab PortalTab is
							// given below.
							HtmlEditTabNaming.Add("Property");
							HtmlEditTabHeader.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Property", "属性"));
							HtmlEditTabHeaderTips.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Property", "文件属性"));
							HtmlEditTabView.Add(PropertyStrBuilder.ToString());

							#endregion

							#region Preview

							StringBuilder PreviewStrBuilder = new StringBuilder("");
							PreviewStrBuilder.AppendFormat("<table id='ResourcePreview' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='14'");

							#region Preview Image

							String ResourcePreviewImageDelete = "";
							// Both preview paths are derived from mName. The delete link opens
							// DeleteResourcePreview.aspx in Confirm mode, passing the current
							// request's path and query as RedirectBack.
							String ResourcePreviewImagePath = CommonHelper.PreviewImageResourceUrl(mName);
							String ResourcePreviewImageThumbnailPath = CommonHelper.ThumbnailResourceUrl(mName);

							String ResourcePreviewImageDeleteUrl = String.Format("{0}&ResourcePreviewImagePath={1}&ResourceThumbnailPath={2}&RedirectBack={3}",
								CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Resource/DeleteResourcePreview.aspx", BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.Confirm),
								System.Web.HttpContext.Current.Server.UrlEncode(ResourcePreviewImagePath),
								System.Web.HttpContext.Current.Server.UrlEncode(ResourcePreviewImageThumbnailPath),
								System.Web.HttpContext.Current.Server.UrlEncode(System.Web.HttpContext.Current.Request.Url.PathAndQuery));

							// The delete link appears only when the preview image already exists
							// on disk; the video section below follows the same rule.
							if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(ResourcePreviewImagePath)))
								ResourcePreviewImageDelete = String.Format("( <a href='{0}' title='{1}'>{2}</a> )",
								CommonHelper.HtmlEscape(ResourcePreviewImageDeleteUrl),
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImageDeleteTips", "删除当前预览图片")),
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImageDelete", "删除"));

							PreviewStrBuilder.Append("<tr> \n");
							PreviewStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR"));
							PreviewStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0} {1}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImage", "预览图片"),
								ResourcePreviewImageDelete);
							// BuildStoredProcedureParameterValues takes Request.Files by position:
							// index 0 as the preview image and index 1 as the video. These two
							// inputs must therefore stay the first file inputs, in this order.
							PreviewStrBuilder.AppendFormat("<input class='GridNormalFile' type='file' name='fileResourcePreviewImage' id='fileResourcePreviewImage' title='{0}' style='width:100%;' /> \n",
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewImageUploadTips", "预览图片上传")));
							PreviewStrBuilder.Append("</td> \n");
							PreviewStrBuilder.Append("</tr> \n");

							#endregion

							#region Preview Video

							String ResourcePreviewVideoDelete = "";
							String ResourcePreviewVideoPath = CommonHelper.PreviewVideoResourceUrl(mName);

							String ResourcePreviewVideoDeleteUrl = String.Format("{0}&ResourcePreviewVideoPath={1}&RedirectBack={2}",
								CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/Resource/DeleteResourcePreview.aspx", BaseUrl), CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage), PageModeEnum.Confirm),
								System.Web.HttpContext.Current.Server.UrlEncode(ResourcePreviewVideoPath),
								System.Web.HttpContext.Current.Server.UrlEncode(System.Web.HttpContext.Current.Request.Url.PathAndQuery));

							if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(ResourcePreviewVideoPath)))
								ResourcePreviewVideoDelete = String.Format("( <a href='{0}' title='{1}'>{2}</a> )",
								CommonHelper.HtmlEscape(ResourcePreviewVideoDeleteUrl),
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideoDeleteTips", "删除当前预览视频")),
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideoDelete", "删除"));

							PreviewStrBuilder.Append("<tr> \n");
							PreviewStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR"));
							PreviewStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0} {1}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideo", "预览视频"),
								ResourcePreviewVideoDelete);
							PreviewStrBuilder.AppendFormat("<input class='GridNormalFile' type='file' name='fileResourcePreviewVideo' id='fileResourcePreviewVideo' title='{0}' style='width:100%;' /> \n",
								CommonHelper.HtmlEscape(CommonHelper.GetResourceString("ResourceUI_CS_Render_FilePreviewVideoUploadTips", "预览视频上传")));
							PreviewStrBuilder.Append("</td> \n");
							PreviewStrBuilder.Append("</tr> \n");

							#endregion

							PreviewStrBuilder.Append("</table> \n");

							HtmlEditTabNaming.Add("Preview");
							HtmlEditTabHeader.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Preview", "预览"));
							HtmlEditTabHeaderTips.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Preview", "文件预览"));
							HtmlEditTabView.Add(PreviewStrBuilder.ToString());

							#endregion

							#region Approve

							// The checkbox state mirrors mApproved; only the value 1 shows as
							// checked.
							String Approved = "";
							if(mApproved == 1) Approved = "checked";

							StringBuilder ApproveStrBuilder = new StringBuilder("");
							ApproveStrBuilder.AppendFormat("<table id='ResourceApprove' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='14'");
							ApproveStrBuilder.Append("<tr> \n");
							ApproveStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("TBLR"));
							ApproveStrBuilder.AppendFormat(		"<input class='radio' type='checkbox' name='checkApproved' id='checkApproved' style='margin-right:10px;' {0} /><span style='margin-right:30px;'>{1}</span>",
								Approved, 
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileApproved", "审核通过"));
							// Notify always renders unchecked with its e-mail box hidden, and
							// clicking it toggles divNotifyEmail. The doubled braces in the format
							// string produce literal braces in the script.
							ApproveStrBuilder.AppendFormat("<input class='radio' type='checkbox' name='checkNotify' id='checkNotify' style='margin-right:10px;' onclick='javascript:if(this.checked==true){{document.getElementById(\"divNotifyEmail\").style.display=\"block\";}}else{{document.getElementById(\"divNotifyEmail\").style.display=\"none\";}}' />{0}",
								CommonHelper.GetResourceString("ResourceApproveUI_CS_Render_Notify", "邮件通知提交者"));
							ApproveStrBuilder.AppendFormat("<div id='divNotifyEmail' style='display:none;'><br/><span class='Label'>{0}</span><input class='GridNormalTextBox' type='text' id='textNotifyEmail' name='textNotifyEmail' value='{1}' style='width:100%;' /></div>\n",
								CommonHelper.GetResourceString("ResourceApproveUI_CS_Render_ApproveNotifyEmail", "提交者邮箱地址"),
								CommonHelper.HtmlEscape(mNotifyEmail));
							ApproveStrBuilder.Append("</td> \n");
							ApproveStrBuilder.Append("</tr> \n");

							ApproveStrBuilder.Append("<tr> \n");
							ApproveStrBuilder.AppendFormat("<td class='GridNormal' {0}> \n", CommonHelper.TableCellBorderWidthStyle("BLR"));
							ApproveStrBuilder.AppendFormat("<span class='Label' style='margin-bottom:8px;'>{0}</span>",
								CommonHelper.GetResourceString("ResourceUI_CS_Render_FileApproveMessage", "审核意见"));
							ApproveStrBuilder.AppendFormat("<textarea class='GridNormalTextBox' name='textApproveMessage' id='textApproveMessage' style='width:100%;height:150px;' />{0}</textarea> \n", 
								CommonHelper.HtmlEscape(mApproveMessage));
							ApproveStrBuilder.Append("</td> \n");
							ApproveStrBuilder.Append("</tr> \n");

							ApproveStrBuilder.Append("<tr>\n");
							ApproveStrBuilder.AppendFormat("<td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL"));
							ApproveStrBuilder.AppendFormat("<span style='margin-right:20px;float:left;font-weight:bold;'>{0}</span>\n", CommonHelper.GetResourceString("ResourceUI_CS_Render_FileScore", "文件评分"));
							ApproveStrBuilder.Append("<div style='margin-top:4px;float:left;cursor:pointer;'>\n");
							// Each of the five score cells calls SetScore with its value on hover.
							// The hidden textScore field carries the chosen score back on post.
							ApproveStrBuilder.Append("<div class='Score' id='divScore1' onmouseover='javascript:SetScore(1);'></div>\n");
							ApproveStrBuilder.Append("<div class='Score' id='divScore2' onmouseover='javascript:SetScore(2);'></div>\n");
							ApproveStrBuilder.Append("<div class='Score' id='divScore3' onmouseover='javascript:SetScore(3);'></div>\n");
							ApproveStrBuilder.Append("<div class='Score' id='divScore4' onmouseover='javascript:SetScore(4);'></div>\n");
							ApproveStrBuilder.Append("<div class='Score' id='divScore5' onmouseover='javascript:SetScore(5);'></div>\n");
							ApproveStrBuilder.Append("</div>\n");
							ApproveStrBuilder.AppendFormat("<input type='hidden' id='textScore' name='textScore' value='{0}' />\n", Score);
							ApproveStrBuilder.Append("</td>\n");
							ApproveStrBuilder.Append("</tr>\n");
							ApproveStrBuilder.Append("</table> \n");

							ApproveStrBuilder.Append("<script type='text/javascript'> \n");
							ApproveStrBuilder.Append("<!-- <![CDATA[ \n");
							// Calls SetScore with the stored score once the markup loads, so the
							// display starts in step with textScore.
							ApproveStrBuilder.AppendFormat("SetScore({0}); \n", Score);
							ApproveStrBuilder.Append("// ]]> --> \n");
							ApproveStrBuilder.Append("</script> \n\n");

							// Admins get the tab named "Approve" and everyone else "[Approve]";
							// the tab content is built the same way for both.
							String ShowHideStyleApprove = "";
							if(Menu.UserAdmin == 1) ShowHideStyleApprove = "Approve";
							else ShowHideStyleApprove = "[Approve]";

							HtmlEditTabNaming.Add(ShowHideStyleApprove);
							HtmlEditTabHeader.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitle_Approve", "审核"));
							HtmlEditTabHeaderTips.Add(CommonHelper.GetResourceString("ResourceUI_CS_Render_TabTitleTips_Approve", "文件审核"));
							HtmlEditTabView.Add(ApproveStrBuilder.ToString());

							#endregion

							#region Attach HtmlEditTabNaming, HtmlEditTabHeader, HtmlEditTabView

							// Hands the parallel lists to PortalTab together with "Property", one
							// of the tab names added above.
							PortalComponent.UI.PortalInput.PortalTab PortalTab = new PortalComponent.UI.PortalInput.PortalTab(
								BaseUrl, 
								mClientImagesLogicalPath, 
								"Resource", 
								HtmlEditTabNaming, 
								HtmlEditTabHeader, 
								HtmlEditTabHeaderTips, 
								HtmlEditTabView, 
								"Property");

							#endregion

							// The lightbox layout emits the bare tab control; the normal layout
							// wraps it in a one-cell table.
							if(mLightboxEmbed == false)
							{
								StrBuilder.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("BLR"));
								StrBuilder.Append(PortalTab.Render());
								StrBuilder.Append("</td></tr></table> \n");
							}
							else
								StrBuilder.Append(PortalTab.Render());

							if(mLightboxEmbed == false)
							{
								StrBuilder.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='8'", CommonHelper.TableCellBorderWidthStyle("BLR"));
								// In edit mode the view is rendered with its last three flags
								// fixed to false, whatever RenderEmbed and the menu rights hold.
								StrBuilder.Append(CommonHelper.RenderResource(
									BaseUrl, 
									ThisContextPage, 
									mClientImagesLogicalPath, 
									mName, 
									mLightboxView, 
									mRenderInfo, 
									mRenderDownload, 
									false, 
									false,
									false,
									SearchStringEvalString));
								StrBuilder.Append("</td></tr></table> \n");
							}

							if(mLightboxEmbed == false)
							{
								PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGrid_FileInstruction = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ResourceUI_CS_Render_FileInstruction", "操作指南"));
								StrBuilder.Append(PortalRoundCornerGrid_FileInstruction.Render());
							}
						}
						else if(mDialogue == false)
						{
							PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid PortalRoundCornerGrid_File = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ResourceUI_CS_Render_FileHeader", "文件"));
							StrBuilder.Append(PortalRoundCornerGrid_File.Render());

							StrBuilder.AppendFormat("<table id='ResourceFile' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
							StrBuilder.Append("<tr>\n");
							PortalInput.AddMisc(String.Format("<td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR")));

							PortalInput.AddMisc(CommonHelper.RenderResource(
								BaseUrl, 
								ThisContextPage, 
								mClientImagesLogicalPath, 
								mName, 
								mLightboxView,
								mRenderInfo,
								mRenderDownload,
								mRenderEmbed,
								CommonHelper.Bit2Boolean(Menu.UserAdminEditor),
								CommonHelper.Bit2Boolean(Menu.UserAdmin),
								SearchStringEvalString));

							PortalInput.AddMisc("</td>\n");
							StrBuilder.Append(PortalInput.Render());
							StrBuilder.Append("</tr>\n");
							StrBuilder.Append("</table>\n");
						}
						else
							StrBuilder.Append(CommonHelper.RenderResource(
								BaseUrl, 
								ThisContextPage, 
								mClientImagesLogicalPath, 
								mName, 
								mLightboxView, 
								mRenderInfo, 
								mRenderDownload, 
								mRenderEmbed, 
								CommonHelper.Bit2Boolean(Menu.UserAdminEditor), 
								CommonHelper.Bit2Boolean(Menu.UserAdmin),
								SearchStringEvalString));

						#endregion
						
						break;
				}

				// The result is taken only after every branch has finished appending.
				ReturnValue = StrBuilder.ToString();
			}
			catch(Exception ex)
			{
				ReturnValue = "";
				throw(ex);
			}

			return ReturnValue;
		}

		/// <summary>
		/// Reads the posted edit form for the current mode and returns the stored-procedure
		/// parameters, copying the same values into this instance's fields. A following Render
		/// therefore shows what was posted. A blank name leaves the table empty and the fields
		/// untouched.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest ThisRequest = System.Web.HttpContext.Current.Request;
			PortalHashTable PortalParameterValues = new PortalHashTable();

			String ResourceLogicalPath = "";

			// Holds the posted leaf name in both modes: a folder name or a file name.
			String FolderName = CommonHelper.ReplaceNullString(ThisRequest.Form["textName"]).Trim();

			switch(mResourceDirectory)
			{
				case ResourceDirectoryEnum.Folder:
					#region Folder

					if(FolderName.Trim().Length > 0)
					{
						// The parent is prefixed with no separator added: ParentPath "/Res/Docs/"
						// plus "Reports" gives "/Res/Docs/Reports".
						ResourceLogicalPath = String.Format("{0}{1}", mParentPath, FolderName);
						mName = ResourceLogicalPath;
						PortalParameterValues.Add("Name", ResourceLogicalPath);
					}

					#endregion

					break;
				case ResourceDirectoryEnum.File:
					#region File

					if(FolderName.Trim().Length > 0)
					{
						ResourceLogicalPath = String.Format("{0}{1}", mParentPath, FolderName);

						String Tag = CommonHelper.ReplaceNullString(ThisRequest.Form["textTag"]).Trim();
						String Title = CommonHelper.ReplaceNullString(ThisRequest.Form["textTitle"]).Trim();
						// Both rich-text fields pass through TinyMceClean before being stored,
						// matching the TinyCodeEscape used when Render writes them.
						String Summary = CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(ThisRequest.Form["textSummary"]).Trim());
						String Description = CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(ThisRequest.Form["textDescription"]).Trim());

						Boolean Hidden = false;
						// A checked box posts "on" and an unchecked one posts nothing, so anything
						// other than "on" counts as unchecked. The Approved and Notify checks
						// below follow the same rule.
						if(CommonHelper.ReplaceNullString(ThisRequest.Form["checkHidden"]).Trim().ToLower() == "on".Trim().ToLower())
							Hidden = true;
						else
							Hidden = false;

						Int32 Approved = 0;
						if(CommonHelper.ReplaceNullString(ThisRequest.Form["checkApproved"]).Trim().ToLower() == "on".Trim().ToLower())
							Approved = 1;
						else
							Approved = 0;

						Int32 Notify = 0;
						if(CommonHelper.ReplaceNullString(ThisRequest.Form["checkNotify"]).Trim().ToLower() == "on".Trim().ToLower())
							Notify = 1;
						else
							Notify = 0;

						String NotifyEmail = CommonHelper.ReplaceNullString(ThisRequest.Form["textNotifyEmail"]).Trim();

						String ApproveMessage = CommonHelper.ReplaceNullString(ThisRequest.Form["textApproveMessage"]).Trim();
						// textScore is the hidden field that the hover cells update on the client.
						Int32 Score = CommonHelper.ReplaceNullInt(ThisRequest.Form["textScore"]);

						HttpPostedFile PreviewImage = null;
						HttpPostedFile PreviewVideo = null;

						HttpFileCollection ThisHttpFileCollection = ThisRequest.Files;
						// An upload counts only when Files[0] has content and a non-empty file
						// name; an empty file input still appears in the collection, so a slot
						// being present is not enough. The next line applies the same test to
						// Files[1] for the video.
						if(ThisHttpFileCollection != null) if(ThisHttpFileCollection.Count > 0) if(ThisHttpFileCollection[0].ContentLength > 0 && ThisHttpFileCollection[0].FileName != "") PreviewImage = ThisHttpFileCollection[0]; else PreviewImage = null; else PreviewImage = null; else PreviewImage = null;
						if(ThisHttpFileCollection != null) if(ThisHttpFileCollection.Count > 1) if(ThisHttpFileCollection[1].ContentLength > 0 && ThisHttpFileCollection[1].FileName != "") PreviewVideo = ThisHttpFileCollection[1]; else PreviewVideo = null; else PreviewVideo = null; else PreviewVideo = null;
						
						// Updating the fields lets Render show the posted values again, for
						// example when the page is redisplayed after a failed save.
						mName = ResourceLogicalPath;
						mTag = Tag;
						mTitle = Title;
						mSummary = Summary;
						mDescription = Description;
						mHidden = Hidden;
						mApproved = Approved;
						mNotify = Notify; 
						mNotifyEmail = NotifyEmail;
						mApproveMessage = ApproveMessage;
						mScore = Score;

						ResourcePreviewImage = PreviewImage;
						ResourcePreviewVideo = PreviewVideo;

						// Nine keys are added: Name, Tag, Title, Summary, Description, Hidden,
						// Approved, ApproveMessage and Score. The notify settings and uploaded
						// files stay on the instance.
						PortalParameterValues.Add("Name", ResourceLogicalPath);
						PortalParameterValues.Add("Tag", Tag);
						PortalParameterValues.Add("Title", Title);
						PortalParameterValues.Add("Summary", Summary);
						PortalParameterValues.Add("Description", Description);
						PortalParameterValues.Add("Hidden", Hidden);
						PortalParameterValues.Add("Approved", Approved);
						PortalParameterValues.Add("ApproveMessage", ApproveMessage);
						PortalParameterValues.Add("Score", Score);
					}
					#endregion
					break;
			}

			return PortalParameterValues;
		}

		/// <summary>
		/// Rebuilds mName from mParentPath and mResourceItem. For a file, it then loads the first
		/// ResourcesSelect row into the editable fields. Call it before Render so an existing file
		/// shows its stored values; with no row, the fields keep whatever they held.
		/// </summary>
		public void DataBind()
		{
			switch(mResourceDirectory)
			{
				case ResourceDirectoryEnum.Folder:
					// Folder mode joins the two parts directly, so mParentPath must end with "/".
					mName = String.Format("{0}{1}", mParentPath, mResourceItem);
					break;
				case ResourceDirectoryEnum.File:
					// File mode trims "/" from the parent with PathTrim and then joins with
					// exactly one "/", so a parent given with or without a trailing slash leads to
					// the same mName.
					mName = String.Format("{0}/{1}", CommonHelper.PathTrim(mParentPath, "/"), mResourceItem);

					#region Database Operations

					PortalHashTable PortalParameterValues = new PortalHashTable();
					PortalParameterValues.Add("LogicalPath", mName);

					ExecuteStoredProcedure PortalCommand = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelect", PortalParameterValues);
					DataTable PortalDataTable = (DataTable) PortalCommand.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
					if(PortalDataTable != null && PortalDataTable.Rows.Count > 0)
					{
						mTag = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["Tag"].ToString());
						mTitle = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["Title"].ToString());
						mSummary = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["Summary"].ToString());
						mFileDate = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["FileDate"].ToString());
						mDescription = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["Description"].ToString());
						mHidden = CommonHelper.ReplaceNullBool(PortalDataTable.Rows[0]["Hidden"].ToString(), false);
						// As in the neighbour lookup, an empty Approved column is read with 0 as
						// ReplaceNullInt's second argument when ResourceApprove is "true", and 1
						// otherwise.
						if(CommonHelper.GetOption("ResourceApprove").Trim().ToLower() == "true")
							mApproved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 0);
						else
							mApproved = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Approved"].ToString(), 1);
						mApproveMessage = CommonHelper.ReplaceNullString(PortalDataTable.Rows[0]["ApproveMessage"].ToString());
						mScore = CommonHelper.ReplaceNullInt(PortalDataTable.Rows[0]["Score"].ToString());
					}

					#endregion

					break;
			}
		}

		#endregion
	}
}
