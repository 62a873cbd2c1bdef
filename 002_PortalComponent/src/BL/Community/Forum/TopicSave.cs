/*
 * Saves one forum topic through the TopicSave stored procedure and then stores its optional
 * uploaded attachment on disk. Execute builds the parameter set from a TopicUI for the forum and
 * reads the new topic ID from the oNewID output parameter. It writes the file only after that call
 * returns. IsWithinAttachmentFolder checks the mapped file path against the configured attachment
 * folder before anything is written.
 */
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Web;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Community.Forum;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.BL.Community.Forum
{
	public class TopicSave : PortalComponentBase
	{
		#region Private Property Declaration


		private string mCommunityAttachmentLogicalPath = "";
		private int mForumID = 0;
		private int mTopicID = 0;


		#endregion


		#region Public Property Declaration


		public string CommunityAttachmentLogicalPath
		{
			get
			{
				return mCommunityAttachmentLogicalPath;
			}

			set
			{
				mCommunityAttachmentLogicalPath = value;
			}
		}

		public int ForumID 
		{
			get
			{
				return mForumID;
			}

			set
			{
				mForumID = value;
			}
		}

		public int TopicID
		{
			get
			{
				return mTopicID;
			}

			set
			{
				mTopicID = value;
			}
		}


		#endregion


		#region Constructore


		public TopicSave()
		{
			
		}


		public TopicSave(string pUserName, string pCommunityAttachmentLogicalPath, int pForumID)
		{
			UserName = pUserName;
			mCommunityAttachmentLogicalPath = pCommunityAttachmentLogicalPath;
			mForumID = pForumID;
		}
		
		
		#endregion


		#region Public Methods


		public void Execute()
		{
			try
			{
				ExecuteStoredProcedure lExecuteStoredProcedure = null;
				
				TopicUI lTopicUI= new TopicUI(mForumID);
				lTopicUI.CommunityAttachmentLogicalPath= mCommunityAttachmentLogicalPath;
				PortalHashTable lStoredProcedureParameterValues = new PortalHashTable(lTopicUI.BuildStoredProcedureParameterValues());
				lStoredProcedureParameterValues.Add("User", UserName);
				// A null entry becomes DBNull when the command is set up. The procedure's output
				// value comes back in the result table under the key "oNewID" as a string.
				lStoredProcedureParameterValues.Add("oNewID", null);
				
				lExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "TopicSave", lStoredProcedureParameterValues);
				Hashtable lResult = (Hashtable)lExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				mTopicID = CommonHelper.ReplaceNullInt((string)lResult["oNewID"]);
				
				if(lTopicUI.Attachment != null)
				{
					string lFile = HttpContext.Current.Server.MapPath(lTopicUI.AttachmentName);
					// The path check comes before the directory is created, so a rejected name
					// creates no folders.
					if (!IsWithinAttachmentFolder(lFile)) throw new ArgumentException("Invalid attachment name.");
					string lDirectory = Path.GetDirectoryName(lFile);
					if(!Directory.Exists(lDirectory)) Directory.CreateDirectory(lDirectory);
					lTopicUI.Attachment.SaveAs(lFile);
					
					FileInfo lFileInfo = new FileInfo(lFile);
					// Only files classified as pictures are rescaled, using TopicUI's AutoScale
					// setting.
					if(CommonHelper.ResourceType(lFileInfo) == ResourceTypeEnum.Picture) CommonHelper.ScalePicture(lFileInfo.FullName, lTopicUI.AutoScale);
				}
			}
			catch (Exception e)
			{
				// TopicID reads 0 after any failure, including one raised while saving the
				// attachment after the procedure has returned.
				mTopicID = 0;

				throw e;
			}
		}
		

		#endregion


		#region Private Methods


		private bool IsWithinAttachmentFolder(string pFile)
		{
			// An empty or blank attachment path turns the check off and accepts any file.
			if (mCommunityAttachmentLogicalPath == null || mCommunityAttachmentLogicalPath.Trim().Length == 0) return true;

			// The trailing separator keeps a sibling folder from matching. With base C:\att\, the
			// file C:\attach\x.png fails the prefix test while C:\att\x.png passes. The comparison
			// ignores case.
			string lBase = Path.GetFullPath(HttpContext.Current.Server.MapPath(mCommunityAttachmentLogicalPath)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(pFile).StartsWith(lBase, StringComparison.OrdinalIgnoreCase);
		}


		#endregion
	}
}
