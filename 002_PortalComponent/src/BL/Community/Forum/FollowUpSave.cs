/*
 * Creates a follow-up post under a topic from the posted form and stores any uploaded attachment.
 * FollowUpUI turns the form into procedure parameters, the user and TopicID are added, and the
 * FollowUpSave procedure runs. Only after that is the upload saved under its mapped
 * AttachmentName, with a folder made as needed and pictures scaled. FollowUpID is not filled in by
 * Execute.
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
	public class FollowUpSave : PortalComponentBase
	{
		private string	mCommunityAttachmentLogicalPath = "";
		private int		mTopicID = 0;
		private int		mFollowUpID = 0;

		public FollowUpSave()
		{
		}

		public FollowUpSave(string pUserName, string pCommunityAttachmentLogicalPath, int pTopicID)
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
			get { return mTopicID; }
			set	{ mTopicID = value; }
		}

		public int FollowUpID
		{
			get { return mFollowUpID; }
			set	{ mFollowUpID = value; }
		}
		
		public void Execute() 
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				FollowUpUI			followUpUI		= new FollowUpUI();
				followUpUI.CommunityAttachmentLogicalPath	= this.mCommunityAttachmentLogicalPath;

				// User and TopicID come from this object, the other values from the form.
				PortalHashTable pht			= new PortalHashTable(followUpUI.BuildStoredProcedureParameterValues());
				pht.Add("User",this.UserName);
				pht.Add("TopicID",this.mTopicID);

				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"FollowUpSave",pht);
				Hashtable h1	= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				//存储附件
				if (followUpUI.Attachment!=null) 
				{
					string					strPhysicalName				= System.Web.HttpContext.Current.Server.MapPath(followUpUI.AttachmentName);
					string					strPhysicalPath				= Path.GetDirectoryName(strPhysicalName);
					// The attachment folder may not exist yet for a new post, so it is created
					// first.
					if (!Directory.Exists(strPhysicalPath)) Directory.CreateDirectory(strPhysicalPath);
					followUpUI.Attachment.SaveAs(strPhysicalName);

					FileInfo fileinfo				= new FileInfo(strPhysicalName);
					// Only files classed as pictures are scaled, using the form's AutoScale value.
					if  (CommonHelper.ResourceType(fileinfo)==PortalComponent.ResourceTypeEnum.Picture)
						CommonHelper.ScalePicture(fileinfo.FullName,followUpUI.AutoScale);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
