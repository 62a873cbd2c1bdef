/*
 * Serves the admin theme page. Page_Load writes the page header, runs one handler chosen by
 * PageMode, then writes the footer, which may carry lightbox settings that the handler filled in.
 * Confirm modes only show an Exclaim lightbox. Its OK link re-requests the page in the matching
 * action mode with the same ThemeName. Action modes change files in the theme folder or the
 * Theme.xml entries, then redirect to the ThemeManager view. Each handler shown turns an exception
 * into an Alert lightbox on PageClose.
 */
using System;

namespace Portal.Admin.Theme {

	#region MaintainTheme

	/// <summary>
	/// Summary description for MaintainTheme.
	/// </summary>
	public class MaintainTheme : Template {

		/// <summary>
		/// Physical path of Theme.xml in the site's Writable/Theme folder. Page_Load sets it before
		/// any handler runs, and every theme folder and zip path is built from its directory, so it
		/// must be set first.
		/// </summary>
		private string		mXmlThemeFile					= "";
		/// <summary>
		/// True when the GoToActiveTheme query value reads as true. UserInterFace then opens the
		/// list at the active theme's serial instead of the requested CurrentPage. Both calls get a
		/// false default, so an absent value keeps the requested page.
		/// </summary>
		private bool		mGoToActiveTheme				= false;

		#region Page_Load ( System.Object sender, System.EventArgs e )
		/// <summary>
		/// Order matters here. Scripts are registered before PageOpen is rendered, each handler's
		/// output lands between PageOpen and PageClose, and PageClose is rendered last so lightbox
		/// settings made by a handler are included. Any mode not listed falls back to the same UI
		/// as ThemeManager.
		/// </summary>
		private void Page_Load ( System.Object sender, System.EventArgs e ) {
			// Remove cache
			RemoveCache();
			// Page frame initialization
			PageFrameInitialization();
			// Open
			PageFrameOpen();

			// Configured parameter
			mXmlThemeFile				= Server.MapPath( String.Format( "{0}Writable/Theme/Theme.xml", BaseUrl ) );
			// A value that is absent from the query string takes the "false" default, so the page
			// stays on the requested CurrentPage.
			mGoToActiveTheme			= PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString( "GoToActiveTheme", "false" ), false );

			// Page Mode
			if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeZip )	// Theme Zip
				BusinessLogicZip();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeExport )	// Theme Export
				BusinessLogicExport();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeExportConfirm )	// Theme Export Confirm
				BusinessLogicExportConfirm();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeImport ) // Theme Import
				BusinessLogicImport();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeImportConfirm ) // Theme Import Confirm
				BusinessLogicImportConfirm();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeZipDelete ) // Theme Zip Delete
				BusinessLogicZipDelete();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeZipDeleteConfirm ) // Theme Zip Delete Confirm
				BusinessLogicZipDeleteConfirm();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeDelete ) // Theme Delete
				BusinessLogicDelete();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeDeleteConfirm ) // Theme Delete Confirm
				BusinessLogicDeleteConfirm();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeSave ) // Theme Save
				BusinessLogicSave();
			else if ( this.Current.PageMode == PortalComponent.PageModeEnum.ThemeManager ) // Theme Manager
				UserInterFace();
			else
				UserInterFace();

			// Close
			PageFrameClose();
		}
		#endregion

		#region BusinessLogicZip ()
		/// <summary>
		/// Zips the folder named by ThemeName into a ThemeName.zip beside it, then redirects to the
		/// manager view. When a path check fails or the folder is missing, nothing is zipped but
		/// the redirect still happens.
		/// </summary>
		private void BusinessLogicZip () {
			try {
				String	themeName		= GetQueryString( "ThemeName" );
				// The theme name is appended to the directory of Theme.xml. For example, the name
				// Blue yields a Blue subfolder here and a Blue.zip file on the next line, both in
				// that directory.
				System.String		xmlThemePath		= String.Format( "{0}\\{1}", PortalComponent.CommonHelper.PathTrim( System.IO.Path.GetDirectoryName( mXmlThemeFile ), "\\" ), themeName );
				System.String		xmlThemeZipFile		= String.Format( "{0}\\{1}.zip", PortalComponent.CommonHelper.PathTrim( System.IO.Path.GetDirectoryName ( mXmlThemeFile ), "\\" ), themeName );

				// Untrimmed directory used as the containment base. IsInsideFolder normalises
				// separators and the trailing slash itself.
				System.String		themeFolder			= System.IO.Path.GetDirectoryName( mXmlThemeFile );

				// All three conditions must hold. A name such as ..\Other resolves outside the
				// theme folder and is skipped. An empty name resolves to the theme folder itself,
				// which IsInsideFolder rejects, so the folder path check fails and nothing is
				// zipped.
				if ( IsInsideFolder( themeFolder, xmlThemePath ) && IsInsideFolder( themeFolder, xmlThemeZipFile ) && System.IO.Directory.Exists( xmlThemePath ) )
					PortalComponent.CommonHelper.ZipFolder( xmlThemePath, xmlThemeZipFile );

				// Redirection
				String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
				// Carries the current PrintFriendly value into the manager URL so the next view
				// keeps the same setting.
				redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
				// Response.Redirect ends the request by raising ThreadAbortException. The empty
				// catch below keeps that abort from being reported as an error.
				Response.Redirect( redirectionUrl );
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				// Any other failure, such as an IO error while zipping, becomes an Alert lightbox
				// with the exception message. The title is looked up by resource key, with a
				// default string passed alongside. The page then renders normally instead of
				// redirecting.
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZip_ErrorTitle", "站点主题重新压缩打包" )
																									, ex.Message );
				// Setting these properties shows nothing on its own. The alert appears when
				// PageFrameClose renders PageClose after this handler returns.
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicExport ()
		/// <summary>
		/// Runs ThemeExport for the named theme with the ThirdParty flag and the menu, then
		/// redirects to the manager view. It is reached through the OK link that
		/// BusinessLogicExportConfirm builds.
		/// </summary>
		private void BusinessLogicExport () {
			try {
				String	themeName		= GetQueryString( "ThemeName" );

				// BL
				PortalComponent.BL.Admin.Theme.ThemeExport	theme	= new PortalComponent.BL.Admin.Theme.ThemeExport( UserName, BaseUrl, ClientImagesPhysicalPath, mXmlThemeFile, themeName );
				// ThirdParty arrives as the raw query text forwarded by the confirm URL. When it
				// is missing, the "false" default applies.
				theme.ThirdParty		= PortalComponent.CommonHelper.ReplaceNullBool( GetQueryString( "ThirdParty", "false" ), false );
				theme.Menu				= Menu;
				// Execute does the export work. If it throws, the redirect below is skipped and
				// the error lightbox is shown instead.
				theme.Execute();

				// Redirection
				String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
				redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
				Response.Redirect( redirectionUrl );
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				// Uses the same error title key as BusinessLogicExportConfirm.
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ErrorTitle", "站点主题刷出" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicExportConfirm ()
		/// <summary>
		/// Builds the confirmation lightbox only. Nothing changes on disk until the user follows
		/// the confirm URL back into ThemeExport mode.
		/// </summary>
		private void BusinessLogicExportConfirm () {
			try {
				// Initialization
				String		themeName				= GetQueryString( "ThemeName" );
				
				// The message is HTML: two resource texts placed around a one-item list that holds
				// the theme name.
				System.Text.StringBuilder	confirmMessage			= new System.Text.StringBuilder( "" );

				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ConfirmMessage1", "本站的外观设计即将被刷出到以下主题：" ) );
				// HtmlEscape keeps a theme name that contains markup from being rendered as HTML
				// inside the lightbox.
				confirmMessage.AppendFormat( "<ul><li>{0}</li></ul>", PortalComponent.CommonHelper.HtmlEscape( themeName ) );
				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ConfirmMessage2", "该操作将覆盖上述主题，如果您确认要刷出，请按 \"确定\"，否则请按 \"取消\" 返回上一步" ) );
				
				// The confirm URL forwards ThemeName, ThirdParty and CurrentPage back to
				// ThemeExport mode. ThemeName is URL-encoded, so "My Theme" travels as My+Theme
				// and an ampersand in a name does not split the query. The #UiBookmark fragment
				// returns the browser to the UI anchor.
				String confirmUrl	 = String.Format( "{0}&ThemeName={1}&ThirdParty={2}&CurrentPage={3}#UiBookmark"
													, PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeExport )
													, Server.UrlEncode( themeName )
													, GetQueryString( "ThirdParty", "false" )
													, this.CurrentBase.CurrentPage );
				// Carries the current PrintFriendly value into the confirm URL so export keeps the
				// same view setting.
				confirmUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( confirmUrl, this.CurrentBase.PrintFriendly );
				// Exclaim receives the title, the message and the confirm URL. Its rendered HTML
				// becomes the lightbox body below.
				PortalComponent.UI.Exclaim	exclaim	 = new PortalComponent.UI.Exclaim( BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ConfirmTitle", "站点主题刷出" ), confirmMessage.ToString(), confirmUrl );

				// Lightbox
				PageClose.LightboxMessage	= exclaim.Render();
				// Unlike the action handlers, this handler sets LightboxOn to true, so the dialog
				// appears with the page as an Exclaim dialog rather than an alert.
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Exclaim;
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ErrorTitle", "站点主题刷出" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicImport ()
		/// <summary>
		/// Applies the named theme through ThemeImport. It then returns to RedirectBack when that
		/// URL qualifies, or to the manager view otherwise.
		/// </summary>
		private void BusinessLogicImport () {
			try {
				String	themeName		= GetQueryString( "ThemeName" );

				// BL
				PortalComponent.BL.Admin.Theme.ThemeImport	theme	= new PortalComponent.BL.Admin.Theme.ThemeImport( UserName, BaseUrl, ClientImagesLogicalPath, ClientImagesPhysicalPath, mXmlThemeFile, themeName );
				theme.Menu				= Menu;
				// If Execute throws, no redirect happens and the error lightbox is shown.
				theme.Execute();

				// Redirection
				String redirectionUrl	= GetQueryString( "RedirectBack" );
				// The print-friendly value is attached before the checks below, so those checks
				// test the URL as it will be used.
				redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
				// The target must be non-blank and pass IsLocalUrl. Any other value, including an
				// empty one, falls through to the manager URL built in the else branch.
				if ( redirectionUrl.Trim().Length > 0 && IsLocalUrl( redirectionUrl ) )
					Response.Redirect( redirectionUrl );
				else {
					redirectionUrl		= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
					redirectionUrl		= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
					Response.Redirect( redirectionUrl );
				}
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicImport_ErrorTitle", "站点主题刷入" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicImportConfirm ()
		/// <summary>
		/// Follows the same confirm pattern as export. The OK link targets ThemeImport mode and
		/// forwards RedirectBack so the import can return to the page that started it.
		/// </summary>
		private void BusinessLogicImportConfirm () {
			try {
				// Initialization
				String		themeName				= GetQueryString( "ThemeName" );

				System.Text.StringBuilder	confirmMessage			= new System.Text.StringBuilder( "" );

				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicImport_ConfirmMessage1", "以下主题将被刷入本站：" ) );
				confirmMessage.AppendFormat( "<ul><li>{0}</li></ul>", PortalComponent.CommonHelper.HtmlEscape( themeName ) );
				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicImport_ConfirmMessage2", "您的站点外观设计将被新的主题刷新，如果您确认该操作，请按 \"确定\"，否则请按 \"取消\" 返回上一步" ) );
				
				// RedirectBack is URL-encoded so its own query stays inside one parameter. For
				// example, /Default.aspx?a=1 is sent as %2fDefault.aspx%3fa%3d1, and its ? and =
				// do not become parameters of this URL.
				String confirmUrl	 = String.Format( "{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}#UiBookmark"
													, PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeImport )
													, Server.UrlEncode( themeName )
													, this.CurrentBase.CurrentPage
													, Server.UrlEncode( GetQueryString( "RedirectBack" ) ) );
				confirmUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( confirmUrl, this.CurrentBase.PrintFriendly );
				// Title and message come from the import resource keys. The OK link of the
				// rendered dialog is the confirmUrl above.
				PortalComponent.UI.Exclaim	exclaim	 = new PortalComponent.UI.Exclaim( BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicImport_ConfirmTitle", "站点主题刷入" ), confirmMessage.ToString(), confirmUrl );

				// Lightbox
				PageClose.LightboxMessage	= exclaim.Render();
				// LightboxOn is true, so the Exclaim dialog opens together with the page.
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Exclaim;
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicExport_ErrorTitle", "站点主题刷出" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicZipDelete ()
		/// <summary>
		/// Deletes only ThemeName.zip in the theme folder. The theme folder and its Theme.xml entry
		/// are left as they are.
		/// </summary>
		private void BusinessLogicZipDelete () {
			try {
				String	themeName		= GetQueryString( "ThemeName" );
				// Built the same way as in BusinessLogicZip, so it names the archive that the zip
				// mode creates.
				System.String		xmlThemeZipFile		= String.Format( "{0}\\{1}.zip", PortalComponent.CommonHelper.PathTrim( System.IO.Path.GetDirectoryName( mXmlThemeFile ), "\\" ), themeName );

				// The file is deleted only when its path resolves inside the theme folder and it
				// exists. A missing zip is not an error, and the redirect still follows.
				if ( IsInsideFolder( System.IO.Path.GetDirectoryName( mXmlThemeFile ), xmlThemeZipFile ) && System.IO.File.Exists( xmlThemeZipFile ) )
					System.IO.File.Delete( xmlThemeZipFile );

				// Redirection
				String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
				redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
				Response.Redirect( redirectionUrl );
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZipDelete_ErrorTitle", "站点主题删除" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicZipDeleteConfirm ()
		/// <summary>
		/// Builds the zip deletion confirmation. Its OK link targets ThemeZipDelete, which does not
		/// read the forwarded RedirectBack and returns to the manager view on success.
		/// </summary>
		private void BusinessLogicZipDeleteConfirm () {
			try {
				// Initialization
				String		themeName				= GetQueryString( "ThemeName" );
				
				System.Text.StringBuilder	confirmMessage			= new System.Text.StringBuilder( "" );

				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZipDelete_ConfirmMessage1", "以下站点主题的 Zip 压缩包即将被删除：" ) );
				confirmMessage.AppendFormat( "<ul><li>{0}</li></ul>", PortalComponent.CommonHelper.HtmlEscape( themeName ) );
				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZipDelete_ConfirmMessage2", "如果您确认要删除该主题，请按 \"确定\"，否则请按 \"取消\" 返回上一步" ) );
				
				// ThemeName is URL-encoded and HtmlEscape is used in the message above, the same
				// way as in the other confirm handlers.
				String confirmUrl	 = String.Format( "{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}#UiBookmark"
													, PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeZipDelete )
													, Server.UrlEncode( themeName )
													, this.CurrentBase.CurrentPage
													, Server.UrlEncode( GetQueryString( "RedirectBack" ) ) );
				confirmUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( confirmUrl, this.CurrentBase.PrintFriendly );
				// Uses a zip-specific confirm title key but the same Exclaim flow as the other
				// confirmations.
				PortalComponent.UI.Exclaim	exclaim	 = new PortalComponent.UI.Exclaim( BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZipDelete_ConfirmTitle", "主题压缩包删除" ), confirmMessage.ToString(), confirmUrl );

				// Lightbox
				PageClose.LightboxMessage	= exclaim.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Exclaim;
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicZipDelete_ErrorTitle", "站点主题删除" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicDelete ()
		/// <summary>
		/// Removes a theme in three independent steps: its folder recursively, then its zip, then
		/// its entry in Theme.xml. If the XML step fails, the files already deleted stay deleted,
		/// the entry stays, and the error lightbox is shown.
		/// </summary>
		private void BusinessLogicDelete () {
			try {
				String	themeName		= GetQueryString( "ThemeName" );
				// Same folder and zip naming as BusinessLogicZip, so this deletes exactly what zip
				// mode produced.
				System.String		xmlThemePath		= String.Format( "{0}\\{1}", PortalComponent.CommonHelper.PathTrim( System.IO.Path.GetDirectoryName( mXmlThemeFile ), "\\" ), themeName );
				System.String		xmlThemeZipFile		= String.Format( "{0}\\{1}.zip", PortalComponent.CommonHelper.PathTrim( System.IO.Path.GetDirectoryName ( mXmlThemeFile ), "\\" ), themeName );

				// Containment base for both path checks below.
				System.String		themeFolder			= System.IO.Path.GetDirectoryName( mXmlThemeFile );

				// Delete whole foler
				if ( IsInsideFolder( themeFolder, xmlThemePath ) && System.IO.Directory.Exists( xmlThemePath ) )
					System.IO.Directory.Delete( xmlThemePath, true );
				// Each path is checked on its own, so a missing theme folder does not stop its zip
				// from being deleted.
				if ( IsInsideFolder( themeFolder, xmlThemeZipFile ) && System.IO.File.Exists( xmlThemeZipFile ) )
					System.IO.File.Delete( xmlThemeZipFile );

				// Remove from Xml
				if ( System.IO.File.Exists( mXmlThemeFile ) ) {
					// Theme.xml is rewritten only when it exists. Without it, the file deletions
					// still stand and the redirect still follows.
					System.Xml.XmlDocument		document						= new System.Xml.XmlDocument();
					// Setting XmlResolver to null stops the load from fetching external DTDs or
					// entities that the file refers to.
					document.XmlResolver										= null;
					document.Load( mXmlThemeFile );
					// The first child of the root element is taken as the list of theme nodes, and
					// each node is read through its name attribute.
					System.Xml.XmlNode			themes							= document.DocumentElement.ChildNodes[0];
					foreach ( System.Xml.XmlNode theme in themes ) {
						// Both sides are trimmed and lower-cased, so a request for " Blue "
						// matches name="blue".
						if ( ((System.Xml.XmlAttribute)theme.Attributes["name"]).Value.Trim().ToLower() == themeName.Trim().ToLower() ) {
							// Only the first matching node is removed. The break ends the loop
							// right after the removal, so the enumeration does not go on over the
							// changed child list.
							themes.RemoveChild( theme );
							break;
						}
					} // foreach ( System.Xml.XmlNode theme in themes )
					// The document is saved even when no node matched, which rewrites Theme.xml
					// with the same entries.
					document.Save( mXmlThemeFile );
				} // if ( System.IO.File.Exists( mXmlThemeFile ) )

				// Redirection
				String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
				redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
				Response.Redirect( redirectionUrl );
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicDelete_ErrorTitle", "站点主题删除" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicDeleteConfirm ()
		/// <summary>
		/// Confirmation for removing a whole theme. Its OK link targets ThemeDelete with the same
		/// URL-encoded ThemeName.
		/// </summary>
		private void BusinessLogicDeleteConfirm () {
			try {
				// Initialization
				String		themeName				= GetQueryString( "ThemeName" );
				
				System.Text.StringBuilder	confirmMessage			= new System.Text.StringBuilder( "" );

				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicDelete_ConfirmMessage1", "以下主题即将被删除：" ) );
				confirmMessage.AppendFormat( "<ul><li>{0}</li></ul>", PortalComponent.CommonHelper.HtmlEscape( themeName ) );
				confirmMessage.Append( PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicDelete_ConfirmMessage2", "如果您确认要删除该主题，请按 \"确定\"，否则请按 \"取消\" 返回上一步" ) );
				
				// Forwards CurrentPage so the manager view reopens on the same page after the
				// delete.
				String confirmUrl	 = String.Format( "{0}&ThemeName={1}&CurrentPage={2}&RedirectBack={3}#UiBookmark"
													, PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeDelete )
													, Server.UrlEncode( themeName )
													, this.CurrentBase.CurrentPage
													, Server.UrlEncode( GetQueryString( "RedirectBack" ) ) );
				confirmUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( confirmUrl, this.CurrentBase.PrintFriendly );
				PortalComponent.UI.Exclaim	exclaim	 = new PortalComponent.UI.Exclaim( BaseUrl, ClientImagesLogicalPath, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicDelete_ConfirmTitle", "主题删除" ), confirmMessage.ToString(), confirmUrl );

				// Lightbox
				PageClose.LightboxMessage	= exclaim.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Exclaim;
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicDelete_ErrorTitle", "站点主题删除" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region BusinessLogicSave()
		/// <summary>
		/// Handles the form that UserInterFace posts. The add buttons create a new theme through
		/// ThemeSave with its extra true argument. Any other post, including one with no known
		/// button, saves through the shorter constructor.
		/// </summary>
		private void BusinessLogicSave () {
			try {
				// Only the clicked submit button's name and value are posted with a form, so a
				// non-blank value here shows which button was used.
				if ( PortalComponent.CommonHelper.ReplaceNullString( Request.Form["submitAdd"] ).Trim().Length > 0 ||
					 PortalComponent.CommonHelper.ReplaceNullString( Request.Form["submitAddAndReturn"] ).Trim().Length > 0 ) { // Add
					// BL
					PortalComponent.BL.Admin.Theme.ThemeSave	theme	= new PortalComponent.BL.Admin.Theme.ThemeSave( UserName, BaseUrl, ClientImagesLogicalPath, mXmlThemeFile, true );
					theme.Execute();

					// Redirection
					if ( PortalComponent.CommonHelper.ReplaceNullString( Request.Form["submitAdd"] ).Trim().Length > 0 ) { // Add
						String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
						redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
						// Both add branches build the same manager URL, so Add and Add And Return
						// lead to the same view. The true argument ends the response with the
						// abort that the catch below swallows.
						Response.Redirect( redirectionUrl, true );
					}
					else { // Add And Return
						String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
						redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
						Response.Redirect( redirectionUrl, true );
					}
				}
				else { // Save
					// BL
					PortalComponent.BL.Admin.Theme.ThemeSave	theme	= new PortalComponent.BL.Admin.Theme.ThemeSave( UserName, BaseUrl, ClientImagesLogicalPath, mXmlThemeFile );
					// If Execute throws, neither redirect runs and the error lightbox is shown in
					// the page instead.
					theme.Execute();

					// Redirection
					if ( PortalComponent.CommonHelper.ReplaceNullString( Request.Form["submitSave"] ).Trim().Length > 0 ) { // Save
						String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
						redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
						// As with add, the Save and Save And Return branches redirect to the same
						// manager URL.
						Response.Redirect( redirectionUrl, true );
					}
					else { // Save And Return
						String redirectionUrl	= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeManager ), this.CurrentBase.CurrentPage );
						redirectionUrl			= PortalComponent.CommonHelper.AttachPrintFriendly2Url( redirectionUrl, this.CurrentBase.PrintFriendly );
						Response.Redirect( redirectionUrl, true );
					}
				}
			}
			catch ( System.Threading.ThreadAbortException ) {}
			catch ( System.Exception ex ) {
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_BusinessLogicSave_ErrorTitle", "站点主题维护" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region UserInterFace ()
		/// <summary>
		/// Writes the theme editing form in one multipart form that posts to ThemeSave mode. It
		/// contains the ThemeUI rendering, the save buttons, the save-as section and the add
		/// buttons.
		/// </summary>
		private void UserInterFace () {
			try {
				System.Text.StringBuilder	uiText						= new System.Text.StringBuilder( "" );
				// User Interface
				PortalComponent.UI.Admin.Theme.ThemeUI	theme			= new PortalComponent.UI.Admin.Theme.ThemeUI( UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mXmlThemeFile );
				// CurrentPage and PrintFriendly are copied first so that GoToActiveTheme can
				// replace the page number afterwards.
				theme.CurrentPage		= this.CurrentBase.CurrentPage;
				theme.PrintFriendly		= this.CurrentBase.PrintFriendly;
				if ( mGoToActiveTheme )
					theme.CurrentPage	= PortalComponent.CommonHelper.ActiveThemeSerial( mXmlThemeFile );
				theme.RedirectBack		= GetQueryString( "RedirectBack" );
				// The field names submitSave and submitSaveAndReturn are the Request.Form keys
				// that BusinessLogicSave tests, so renaming them changes which branch it takes.
				PortalComponent.UI.SubmitButton	submitSave					= new PortalComponent.UI.SubmitButton( BaseUrl, new String[,] { { "submitSave", PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_UserInterFace_ButtonSaveCaption", "保存" ) }, { "submitSaveAndReturn", PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回" ) } }, "width='100%' border='0' cellspacing='0' cellpadding='0'" );

				// submitAdd and submitAddAndReturn are the names that send BusinessLogicSave into
				// its add branch.
				PortalComponent.UI.SubmitButton	submitAdd					= new PortalComponent.UI.SubmitButton( BaseUrl, new String[,] { { "submitAdd", PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_UserInterFace_ButtonAddCaption", "添加" ) }, { "submitAddAndReturn", PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_UserInterFace_ButtonAddAndReturnCaption", "添加并返回" ) } }, "width='100%' border='0' cellspacing='0' cellpadding='0'" );
	
				// Uses theme.CurrentPage rather than CurrentBase.CurrentPage, so a jump to the
				// active theme is kept after saving.
				String						saveActionUrl				= String.Format( "{0}&CurrentPage={1}#UiBookmark", PortalComponent.CommonHelper.AttachPageMode2Url( ThisContextPage, PortalComponent.PageModeEnum.ThemeSave ), theme.CurrentPage );
				saveActionUrl									= PortalComponent.CommonHelper.AttachPrintFriendly2Url( saveActionUrl, this.CurrentBase.PrintFriendly );

				// On submit, onsubmit runs this script. It calls LightboxOn from Lightbox.js,
				// registered in PageFrameInitialization, and its return value decides whether the
				// form is sent.
				String						lightboxActionUrl			= "javascript:return LightboxOn(false);";
				// The waiting message and type are prepared in PageClose, but LightboxOn is not
				// set here. The client-side call in onsubmit is what shows it.
				PageClose.LightboxMessage							= PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_WaitMessage", "保存主题定义可能需要很长时间的运行，请耐心等待..." );
				PageClose.LightboxType								= PortalComponent.LightboxTypeEnum.Waiting;
				
				// saveActionUrl is HTML-escaped because it sits in a single-quoted attribute and
				// contains & separators.
				uiText.AppendFormat( "<form enctype='multipart/form-data' name='formSaveTheme' id='formSaveTheme' method='post' action='{0}' onsubmit='{1}'>\n", PortalComponent.CommonHelper.HtmlEscape( saveActionUrl ), lightboxActionUrl);
				uiText.Append( theme.Render() );
				uiText.Append( submitSave.Render() );
				uiText.Append( "<br /><br />" );
				uiText.Append( theme.SaveAsRender() );
				uiText.Append( submitAdd.Render() );
				uiText.Append( "</form>\n\n" );
				uiText.Append( "<br/>\n");
				
				// The whole form is written in one call, between the PageOpen and PageClose
				// output.
				Response.Write( uiText.ToString() );
			}
			catch ( System.Exception ex ) {
				// This catch has no ThreadAbortException counterpart because this method never
				// redirects.
				PortalComponent.UI.ErrorReport	error			= new PortalComponent.UI.ErrorReport( BaseUrl
																									, ClientImagesLogicalPath
																									, PortalComponent.CommonHelper.GetResourceString( "MaintainTheme_ASPX_UserInterFace_ErrorTitle", "站点主题维护" )
																									, ex.Message );
				PageClose.LightboxMessage	= error.Render();
				PageClose.LightboxOn		= true;
				PageClose.LightboxType		= PortalComponent.LightboxTypeEnum.Alert;
			}
		}
		#endregion

		#region IsInsideFolder ( String baseFolder, String path )
		/// <summary>
		/// Returns true only when path resolves strictly below baseFolder. Both paths are made
		/// absolute with GetFullPath, which resolves .. segments, and separators are unified to /.
		/// For example, base C:\T with path C:\T\..\X gives C:/T/ and C:/X, so the result is false.
		/// </summary>
		private static bool IsInsideFolder ( String baseFolder, String path ) {
			// The single trailing slash keeps a sibling folder from passing the check. For
			// example, C:\TOld becomes C:/TOld, which does not start with C:/T/.
			String	fullBase	= System.IO.Path.GetFullPath( baseFolder ).Replace( '\\', '/' ).TrimEnd( '/' ) + "/";
			// Removing the path's trailing slash makes the base folder itself, such as C:\T\,
			// become C:/T. That value fails the check, so an empty theme name can never select the
			// whole theme folder.
			String	fullPath	= System.IO.Path.GetFullPath( path ).Replace( '\\', '/' ).TrimEnd( '/' );
			// Ordinal, case-insensitive comparison accepts paths that differ from the base only in
			// letter case.
			return fullPath.StartsWith( fullBase, StringComparison.OrdinalIgnoreCase );
		}
		#endregion

		#region PageFrameInitialization()
		/// <summary>
		/// Registers the scripts before PageFrameOpen renders PageOpen. Lightbox.js supplies the
		/// LightboxOn function used by the form's onsubmit.
		/// </summary>
		private void PageFrameInitialization () {
			// Add Javascript
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript( BaseUrl, "InputValidate.js" ) );
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add( new PortalComponent.UI.Page.JavaScript( BaseUrl, "Lightbox.js" ) );
		}
		#endregion
	
		#region PageFrameOpen ()
		private void PageFrameOpen () {
			// Writes the page header before any handler output.
			Response.Write( PageOpen.Render() );
		}
		#endregion

		#region PageFrameClose ()
		private void PageFrameClose () {
			// Rendered last so the lightbox message, type and on flag set by a handler are
			// included.
			Response.Write( PageClose.Render() );
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler and the login and admin
		/// flags are in place before the base page initialises.
		/// </summary>
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin			= true;
			NeedAdmin			= true;
			NeedAdminEditor		= false;
		}
		#endregion
	}
	#endregion

}
