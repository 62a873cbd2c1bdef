/*
 * Updates a forum topic from the posted edit form and replaces its attachment when asked. TopicUI
 * reads the form into procedure parameters; ForumID is dropped, and TopicID and User are added.
 * The old attachment goes first through TopicDelete.DeleteAttachment, then the TopicModify
 * procedure runs, then any new upload is saved and, if it is a picture, scaled.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using System.Net.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent.UI;
using PortalComponent.UI.Community.Forum;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Community.Forum 
{
	public class TopicModify : PortalComponentBase
	{
		private string mCommunityAttachmentLogicalPath = "";
		private int mTopicID = 0;

		public TopicModify()
		{
		}

		public TopicModify(string pUserName, string pCommunityAttachmentLogicalPath, int pTopicID)
		{
			this.UserName						= pUserName;
			this.mCommunityAttachmentLogicalPath= pCommunityAttachmentLogicalPath;
			this.mTopicID						= pTopicID;
		}

		public string CommunityAttachmentLogicalPath
		{
			get { return mCommunityAttachmentLogicalPath; }
			set	{ mCommunityAttachmentLogicalPath = value; }
		}

		public int TopicID
		{
			get { return mTopicID ; }
			set	{ mTopicID = value; }
		}
		
		public void Execute() 
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				TopicUI topicUI		= new TopicUI();
				topicUI.CommunityAttachmentLogicalPath	= this.mCommunityAttachmentLogicalPath;

				PortalHashTable pht			= new PortalHashTable(topicUI.BuildStoredProcedureParameterValues());
				// The ForumID from the form is not passed on, so this update leaves the topic's
				// forum as it is.
				pht.Remove("ForumID");
				pht.Add("TopicID",this.mTopicID);
				pht.Add("User",this.UserName);

				//如果删除附件 或者 上传了附件
				if ((topicUI.DeleteAttachment==true) || topicUI.Attachment!=null)
				{
					//先删除附件
					TopicDelete			td		= new TopicDelete(this.UserName);
					td.DeleteAttachment(this.mTopicID);     //注意：在update之前执行附件的删除
				}

				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"TopicModify",pht);
				Hashtable h1	= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				//存储附件
				if (topicUI.Attachment!=null) 
				{
					string					strPhysicalName				= System.Web.HttpContext.Current.Server.MapPath(topicUI.AttachmentName);
					string					strPhysicalPath				= Path.GetDirectoryName(strPhysicalName);
					// Recreates the folder, which the delete above may have removed together with
					// the old file.
					if (!Directory.Exists(strPhysicalPath)) Directory.CreateDirectory(strPhysicalPath);
					topicUI.Attachment.SaveAs(strPhysicalName);

					FileInfo fileinfo				= new FileInfo(strPhysicalName);
					if  (CommonHelper.ResourceType(fileinfo)==PortalComponent.ResourceTypeEnum.Picture)
						CommonHelper.ScalePicture(fileinfo.FullName,topicUI.AutoScale);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
