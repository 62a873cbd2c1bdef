/*
 * Saves a user account through the "UserAccountSave" stored procedure, then updates the portrait
 * file on disk. The constructors store the portrait folder path and call PropertyInit, which reads
 * the submitted form through UserAccountUI into a parameter table and portrait fields kept on the
 * instance. Execute adds OverWrite and User to that table and runs the procedure. It then deletes
 * the old portrait and its folder, and saves the new file, scaling it when it is a picture. Each
 * path is checked by IsInsidePortraitFolder before it is deleted or written.
 */
using System;
using System.IO;
using System.Web;
using System.Collections;
using PortalComponent.UI.Admin.UserAccount;

namespace PortalComponent.BL.Admin.UserAccount
{
	public class UserAccountSave : PortalComponentBase
	{
		#region ===============Members'Definition===============
		/// <summary>
		/// Built from the submitted form in PropertyInit; Execute adds OverWrite and User to it, so
		/// a second Execute call adds those keys again.
		/// </summary>
		private PortalHashTable mPortalHashTableStoredProcedureParameterValues = null;
		/// <summary>
		/// Copy of the "Name" entry from the parameter table, with null turned into an empty
		/// string.
		/// </summary>
		private string						mModifyName = "";									//@"Name"
		private string						mNewUserRoles = "";								//@"UserRoles"
		private string						mPortraitName = "";
		private HttpPostedFile				mPortrait = null;
		private bool						mDeletePortrait = false;
		private string						mDeletePortraitName = "";
		private bool						mAutoScale = true;
		#endregion

		#region ===============Properties'Definiation===============
		private string mUserAccountPortraitLogicalPath = "";
		public string UserAccountPortraitLogicalPath
		{
			get{return mUserAccountPortraitLogicalPath;}
			set{mUserAccountPortraitLogicalPath = value;}
		}

		/// <summary>
		/// Sent to the procedure as OverWrite; it is read only in Execute, so setting the property
		/// after construction still takes effect.
		/// </summary>
		private int mOverWrite = 0;
		public int OverWrite
		{
			get{return mOverWrite;}
			set{mOverWrite = value;}
		}
		#endregion

		#region ===============Constructors'Definition===============
		public UserAccountSave(string pUserAccountPortraitLogicalPath) 
		{
			// Set before PropertyInit because PropertyInit hands this path to UserAccountUI.
			mUserAccountPortraitLogicalPath=pUserAccountPortraitLogicalPath;

			PropertyInit();		
		}
		public UserAccountSave(string pUserAccountPortraitLogicalPath, string pUserName)
		{
			mUserAccountPortraitLogicalPath=pUserAccountPortraitLogicalPath;
            UserName=pUserName;
			
			PropertyInit();
		}
		public UserAccountSave(string pUserAccountPortraitLogicalPath, string pUserName, string pThisContextPage)
		{
			mUserAccountPortraitLogicalPath=pUserAccountPortraitLogicalPath;
            UserName=pUserName;
			ThisContextPage=pThisContextPage;
			
			PropertyInit();
		}
		public UserAccountSave(string pUserAccountPortraitLogicalPath, string pUserName, string pThisContextPage, int pOverWrite)
		{
			mUserAccountPortraitLogicalPath=pUserAccountPortraitLogicalPath;
            UserName=pUserName;
			ThisContextPage=pThisContextPage;
			mOverWrite=pOverWrite;
			
			PropertyInit();
		}
		#endregion

		#region ===============PropertyInit===============
		private void PropertyInit() 
		{
			UserAccountUI ui = new UserAccountUI(); 
			ui.UserAccountPortraitLogicalPath = mUserAccountPortraitLogicalPath;
			mPortalHashTableStoredProcedureParameterValues = new PortalHashTable(ui.BuildStoredProcedureParameterValues());
			mModifyName = CommonHelper.ReplaceNullString(((string)mPortalHashTableStoredProcedureParameterValues["Name"]), "");
			mNewUserRoles = CommonHelper.ReplaceNullString(((string)mPortalHashTableStoredProcedureParameterValues["UserRoles"]), "");
			mPortraitName = ui.PortraitName;
			mPortrait = ui.Portrait;
			mDeletePortrait = ui.DeletePortrait;
			mDeletePortraitName = ui.DeletePortraitName;
			mAutoScale = ui.AutoScale;
		}
		#endregion

		#region ===============Execute===============
		public void Execute() 
		{
			try
			{
				mPortalHashTableStoredProcedureParameterValues.Add("OverWrite", mOverWrite);
				mPortalHashTableStoredProcedureParameterValues.Add("User", this.UserName);
				DataAccess.ExecuteStoredProcedure da = new DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSave", mPortalHashTableStoredProcedureParameterValues);
				Hashtable ht = (Hashtable)da.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				// The old file is removed both on an explicit delete and when a new portrait
				// replaces it, and only after the procedure call returned without throwing.
				if(mDeletePortrait || mPortrait != null)
				{
					string lPhysicalFileName= HttpContext.Current.Server.MapPath(mDeletePortraitName);
					if(IsInsidePortraitFolder(lPhysicalFileName) && File.Exists(lPhysicalFileName))
					{
						File.Delete(lPhysicalFileName);
						// The containing folder goes with all its contents, but only if it lies
						// strictly below the portrait folder, so a file sitting directly in that
						// folder never takes the folder with it.
						string lDirectoryName = Path.GetDirectoryName(lPhysicalFileName);
						if(IsInsidePortraitFolder(lDirectoryName) && Directory.Exists(lDirectoryName)) 
							Directory.Delete(lDirectoryName, true);
					}
				}

				// The target folder is created when missing, because SaveAs needs it to exist.
				if(mPortrait != null && IsInsidePortraitFolder(HttpContext.Current.Server.MapPath(mPortraitName)))
				{
					string lPhysicalFileName= HttpContext.Current.Server.MapPath(mPortraitName);
					string lDirectoryName = Path.GetDirectoryName(lPhysicalFileName);
					if(!Directory.Exists(lDirectoryName)) 
						Directory.CreateDirectory(lDirectoryName);
					mPortrait.SaveAs(lPhysicalFileName);
					// Only files recognised as pictures are scaled, using the AutoScale flag from
					// the form.
					if(CommonHelper.ResourceType(new FileInfo(lPhysicalFileName)) == ResourceTypeEnum.Picture)
						CommonHelper.ScalePicture(new FileInfo(lPhysicalFileName).FullName, mAutoScale);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private bool IsInsidePortraitFolder(string pPhysicalPath)
		{
			string lBase = Path.GetFullPath(HttpContext.Current.Server.MapPath(mUserAccountPortraitLogicalPath));
			if(!lBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
				lBase += Path.DirectorySeparatorChar;
			string lFull = Path.GetFullPath(pPhysicalPath);
			return lFull.Length > lBase.Length && lFull.StartsWith(lBase, StringComparison.OrdinalIgnoreCase);
		}
		#endregion
	}
}
