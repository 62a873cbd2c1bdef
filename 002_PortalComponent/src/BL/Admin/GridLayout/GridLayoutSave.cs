/*
 * Saves one page-layout grid: it takes the posted values from GridLayoutUI, optionally swaps the
 * grid's texture image in the client images folder, stores the grid's CSS as an option, then
 * refreshes options and regenerates the client style sheet. Execute validates the upload's target
 * path with IsClientImageFile before deleting anything. It then removes the grid's old texture
 * files, one candidate per ClientImagesFormatEnum name, and writes the new file. The option,
 * refresh and style sheet calls run last, whether or not a texture was posted.
 */
using System;

namespace PortalComponent.BL.Admin.GridLayout
{
	public class GridLayoutSave : PortalComponentBase
	{
		/// <summary>
		/// Virtual path of the client images folder, mapped with MapPath. It is the prefix for
		/// every old texture name and the base folder that IsClientImageFile requires uploads to
		/// stay inside.
		/// </summary>
		private String mClientImagesLogicalPath = "";
		public String ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		/// <summary>
		/// Name of the grid being saved. It picks the CommonHelper naming method for old textures
		/// and forms the option key "{Grid}Css". Execute replaces an empty or whitespace value with
		/// "PageTexture".
		/// </summary>
		private String mGrid = "";
		public String Grid
		{
			get { return mGrid; }
			set { mGrid = value; }
		}
		public GridLayoutSave() {}
		/// <summary>
		/// Grid is not a constructor argument, so a caller that never sets it saves the
		/// "PageTexture" grid.
		/// </summary>
		public GridLayoutSave(String pUserName, String pClientImagesLogicalPath) : this()
		{
			UserName = pUserName;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}

    #region function Execute
		/// <summary>
		/// Any failure, including a rejected texture path, propagates to the caller. A path
		/// rejection happens before any file is deleted or any option is written.
		/// </summary>
		public void Execute()
		{
			try
			{
				PortalComponent.UI.Admin.GridLayout.GridLayoutUI GridLayoutUI = new PortalComponent.UI.Admin.GridLayout.GridLayoutUI();

				// The default is written back into mGrid, so an empty grid also saves its CSS
				// under "PageTextureCss".
				if (mGrid.Trim() == "") mGrid = "PageTexture";
				GridLayoutUI.Grid = mGrid;
				GridLayoutUI.ClientImagesLogicalPath = mClientImagesLogicalPath;
				// This runs before Texture, TextureName and Css are read below.
				GridLayoutUI.BuildStoredProcedureParameterValues();
				
				// A null Texture means no upload. The file step is skipped, but the CSS is still
				// stored and the style sheet regenerated.
				if (GridLayoutUI.Texture != null)
				{
					System.Web.HttpPostedFile HttpPostedFile = GridLayoutUI.Texture;
					String String_TextureName = GridLayoutUI.TextureName;
					// TextureName is a virtual path. MapPath turns it into the physical target for
					// SaveAs.
					String String_NewFile = System.Web.HttpContext.Current.Server.MapPath(String_TextureName);
					// The check runs before any deletion, so a rejected name leaves the existing
					// textures and options untouched.
					if (!IsClientImageFile(String_NewFile)) throw new System.ArgumentException("TextureName");
					
					String String_OldFile;
					// One candidate old file is built per format name. With three format names,
					// three paths are checked and any that exist are deleted, so a texture saved
					// earlier in another format cannot remain beside the new one.
					foreach (String fmt in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
					{
						// The path is reset on every pass. A grid name that matches no branch
						// leaves it empty, File.Exists("") is false, and nothing is deleted for
						// that grid.
						String_OldFile = "";
						// Matching is exact and case-sensitive on the trimmed grid name. Each
						// branch appends the naming helper's result for this format to the client
						// images path and maps it to a physical file.
						if (mGrid.Trim() == "PageTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageTextureNaming(fmt)));
						else if (mGrid.Trim() == "LogoTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoTextureNaming(fmt)));
						else if (mGrid.Trim() == "LogoLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "LogoRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderLogoTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderLogoLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderLogoRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "MainMenuAreaTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaTextureNaming(fmt)));
						else if (mGrid.Trim() == "MainMenuAreaLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "MainMenuAreaRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderMainMenuAreaTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderMainMenuAreaLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderMainMenuAreaRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "BannerTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerTextureNaming(fmt)));
						else if (mGrid.Trim() == "BannerLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "BannerRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderBannerTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderBannerLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripUnderBannerRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "BreadcrumbTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbTextureNaming(fmt)));
						else if (mGrid.Trim() == "BreadcrumbWithoutSideBarTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbWithoutSideBarTextureNaming(fmt)));
						else if (mGrid.Trim() == "ContentAreaTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaTextureNaming(fmt)));
						else if (mGrid.Trim() == "ContentAreaWithoutSideBarTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaWithoutSideBarTextureNaming(fmt)));
						else if (mGrid.Trim() == "SideBarAreaTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.SideBarAreaTextureNaming(fmt)));
						else if (mGrid.Trim() == "ContentAreaLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "ContentAreaRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "PageBarTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarTextureNaming(fmt)));
						else if (mGrid.Trim() == "PageBarWithoutSideBarTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarWithoutSideBarTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripAboveCopyrightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripAboveCopyrightLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "StripAboveCopyrightRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightRightTextureNaming(fmt)));
						else if (mGrid.Trim() == "CopyrightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightTextureNaming(fmt)));
						else if (mGrid.Trim() == "CopyrightLeftTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightLeftTextureNaming(fmt)));
						else if (mGrid.Trim() == "CopyrightRightTexture") String_OldFile = System.Web.HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightRightTextureNaming(fmt)));
						
						// Delete failures are swallowed so that a locked old file does not abort
						// the save. Deletion precedes SaveAs, so a new file whose name equals one
						// of the old names is removed and then written fresh.
						if (System.IO.File.Exists(String_OldFile)) { try {System.IO.File.Delete(String_OldFile);} catch {} }
					}
					String String_NewFilePath = System.IO.Path.GetDirectoryName(String_NewFile);
					// Creates the target folder if it is missing, so SaveAs has a directory to
					// write into.
					if (!System.IO.Directory.Exists(String_NewFilePath)) System.IO.Directory.CreateDirectory(String_NewFilePath);
					// Writes the upload to the path that already passed IsClientImageFile.
					HttpPostedFile.SaveAs(String_NewFile);
				}
				
				// The key uses untrimmed mGrid: "LogoTexture" gives "LogoTextureCss". A value such
				// as " LogoTexture " still matches its branch above, which trims, but gives the
				// key " LogoTexture Css".
				CommonHelper.SetOption(String.Format("{0}Css", mGrid), GridLayoutUI.Css);
				// Options are refreshed after the new value is set and before the style sheet is
				// generated, keeping that order.
				CommonHelper.RefreshOptions();
				CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns true only when the path resolves inside the client images folder and its
		/// extension equals a ClientImagesFormatEnum name.
		/// </summary>
		private Boolean IsClientImageFile(String pFile)
		{
			String String_Base = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath(mClientImagesLogicalPath));
			// The trailing separator stops a sibling folder from passing the prefix test. With
			// base "C:\site\img\", the path "C:\site\img2\a.png" is rejected, although it starts
			// with "C:\site\img".
			if (!String_Base.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) String_Base += System.IO.Path.DirectorySeparatorChar;
			// GetFullPath collapses ".." segments before the comparison, so "img\..\web.config"
			// resolves outside the base and fails.
			String String_File = System.IO.Path.GetFullPath(pFile);
			if (!String_File.StartsWith(String_Base, StringComparison.OrdinalIgnoreCase)) return false;
			// The extension is taken without its dot. A name with no extension yields "", which
			// matches no enum name and is rejected.
			String String_Extension = System.IO.Path.GetExtension(String_File).TrimStart('.');
			foreach (String fmt in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
			{
				// The comparison ignores case, so an upper-case and a lower-case extension are
				// treated alike.
				if (String.Equals(fmt, String_Extension, StringComparison.OrdinalIgnoreCase)) return true;
			}
			return false;
		}

    #endregion
	}
}
