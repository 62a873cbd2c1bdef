/*
 * Deletes resource-tree items, each described by an entry of the form "Directory:ParentPath:Item".
 * One constructor reads a comma-separated list of entries from the DeleteConfirm form. The other
 * builds a single entry from its arguments. Execute parses each entry, maps it to a physical path,
 * and skips any path outside ResourceLogicalPath. It then deletes a folder recursively, or a file
 * together with its companion files and its resource record.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Resource {
	public class ResourceDelete : PortalComponentBase, IDelete {
		/// <summary>
		/// Null means there is nothing to delete, and Execute then does nothing.
		/// </summary>
		private string[] mArrayDeleteList = null;

		private string mQueryPersistString = "";
		public string QueryPersistString {
			get {
				return mQueryPersistString;
			}
			set {
				mQueryPersistString = value;
			}
		}

		private string mResourceLogicalPath = "";
		public string ResourceLogicalPath {
			get {
				return mResourceLogicalPath;
			}
			set {
				mResourceLogicalPath = value;
			}
		}

		public ResourceDelete() {}
		public ResourceDelete(string pUserName, string pResourceLogicalPath) {
			UserName = pUserName;
			mResourceLogicalPath = pResourceLogicalPath;

			DeleteConfirm pDelConfirm = new DeleteConfirm();
			pDelConfirm.BuildStoredProcedureParameterValues();

			if (pDelConfirm.DeleteList.Trim().Length > 0)
				mArrayDeleteList = pDelConfirm.DeleteList.Split(',');
			mQueryPersistString = pDelConfirm.QueryPersistString;
		}
		public ResourceDelete(string pUserName, string pResourceLogicalPath, ResourceDirectoryEnum pResourceDirectory, string pParentPath, string pResourceItem) {
			mArrayDeleteList = null;
			mQueryPersistString = "";
			mResourceLogicalPath = "";

			UserName = pUserName;
			mResourceLogicalPath = pResourceLogicalPath;

			string deleteList = string.Format("{0}:{1}:{2}", pResourceDirectory.ToString(), pParentPath, pResourceItem);
			// A comma inside pParentPath or pResourceItem splits this single entry into several
			// pieces.
			mArrayDeleteList = deleteList.Split(',');
		}

		/// <summary>
		/// An empty base path allows every path. The base always ends with a separator, so for base
		/// "C:\site\res" the path "C:\site\res2\x" is rejected while "C:\site\res\x" passes.
		/// </summary>
		private bool IsWithinResourceBase(string physicalPath) {
			if (string.IsNullOrEmpty(mResourceLogicalPath)) return true;
			string basePath = Path.GetFullPath(HttpContext.Current.Server.MapPath(mResourceLogicalPath)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(physicalPath);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		public void Execute() {
			try {
				if (mArrayDeleteList!=null && mArrayDeleteList.Length >= 1) {
					for(int j=0;j<=mArrayDeleteList.Length-1; j++) {
						string itemList = mArrayDeleteList[j].Trim();
						// An entry needs three colon-separated parts; the parent part may be
						// empty, but the type and item parts may not.
						if (Regex.IsMatch(itemList, @"[^\:]+\:[^\:]*\:[^\:]+")) {
							string resourceDirectory = itemList.Split(':')[0].Trim();
							string resourceParentPath = itemList.Split(':')[1].Trim();
							string resourceNode = itemList.Split(':')[2].Trim();

							// The type name is parsed ignoring case. An unknown name throws
							// ArgumentException, which ends the loop for the remaining entries.
							switch((ResourceDirectoryEnum) Enum.Parse(typeof(ResourceDirectoryEnum), resourceDirectory, true)) {
								case ResourceDirectoryEnum.Folder:
									// Parent and item are concatenated without a separator, so the
									// parent must end in "/": "/Res/" plus "img" gives "/Res/img".
									string directoryRefFolder = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", resourceParentPath, resourceNode));
									if (!IsWithinResourceBase(directoryRefFolder)) {
										break;
									}
									if (Directory.Exists(directoryRefFolder)) {
										Directory.Delete(directoryRefFolder, true);
									}

									break;
								case ResourceDirectoryEnum.File:
									string refFile = string.Format("{0}{1}", resourceParentPath, resourceNode);
									string fileRefFile = HttpContext.Current.Server.MapPath(refFile);
									if (!IsWithinResourceBase(fileRefFile)) {
										break;
									}
									// Companion paths are derived before the main file is deleted.
									string thumbnailFilePath = CommonHelper.ThumbnailResourcePath(fileRefFile);
									string fullSizeFilePath = CommonHelper.FullSizeResourcePath(fileRefFile);
									string previewFilePath = CommonHelper.PreviewImageResourcePath(fileRefFile);
									string previewVideoFilePath = CommonHelper.PreviewVideoResourcePath(fileRefFile);

									if (File.Exists(fileRefFile)) {
										File.Delete(fileRefFile);
									}
									if (File.Exists(thumbnailFilePath)) {
										File.Delete(thumbnailFilePath);
									}
									if (File.Exists(fullSizeFilePath)) {
										File.Delete(fullSizeFilePath);
									}
									if (File.Exists(previewFilePath)) {
										File.Delete(previewFilePath);
									}
									if (File.Exists(previewVideoFilePath)) {
										File.Delete(previewVideoFilePath);
									}

									// The record is removed even when none of the files existed on
									// disk.
									BLHelper.ResourcesDelete(this.UserName, string.Format("{0}{1}", resourceParentPath, resourceNode));
									break;
								default:
									break;
							}
						}
					}
				}
			}
			catch (Exception ex) {
				throw ex;
			}
		}
	}
}
