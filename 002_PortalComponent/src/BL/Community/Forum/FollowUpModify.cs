/*
 * Updates a forum follow-up post from the posted edit form and replaces its attachment when asked.
 * FollowUpUI reads the form into stored-procedure parameters; the follow-up ID and user are added.
 * The old attachment is removed first, through FollowUpDelete.DeleteAttachment, then the
 * FollowUpModify procedure runs, then any uploaded file is saved and, if it is a picture, scaled.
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
	public class FollowUpModify : PortalComponentBase
	{
		private string	mCommunityAttachmentLogicalPath = "";
		private int		mFollowUpID = 0;

		public FollowUpModify()
		{
		}

		public FollowUpModify(string pUserName, string pCommunityAttachmentLogicalPath, int pFollowUpID)
		{
			this.UserName						= pUserName;
			this.mCommunityAttachmentLogicalPath= pCommunityAttachmentLogicalPath;
			this.mFollowUpID					= pFollowUpID;
		}

		public string CommunityAttachmentLogicalPath
		{
			get { return mCommunityAttachmentLogicalPath; }
			set	{ mCommunityAttachmentLogicalPath = value; }
		}

		public int FollowUp
		{
			get { return mFollowUpID ; }
			set	{ mFollowUpID = value; }
		}
		
		public void Execute() 
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				FollowUpUI			followUp		= new FollowUpUI();
				followUp.CommunityAttachmentLogicalPath	= this.mCommunityAttachmentLogicalPath;

				// The form supplies the field values; User and FollowUpID are added by this class.
				PortalHashTable pht			= new PortalHashTable(followUp.BuildStoredProcedureParameterValues());
				pht.Add("User",this.UserName);
				pht.Add("FollowUpID",this.mFollowUpID);

				//如果删除附件 或者 上传了附件
				if ((followUp.DeleteAttachment==true) || followUp.Attachment!=null)
				{
					//先删除附件
					FollowUpDelete			ftd		= new FollowUpDelete(this.UserName);
					ftd.DeleteAttachment(this.mFollowUpID);     //注意：在update之前执行附件的删除
				}

				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"FollowUpModify",pht);
				Hashtable h1	= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

				//存储附件
				if (followUp.Attachment!=null) 
				{
					string					strPhysicalName				= System.Web.HttpContext.Current.Server.MapPath(followUp.AttachmentName);
					string					strPhysicalPath				= Path.GetDirectoryName(strPhysicalName);
					// Needed even for an existing path, since the delete above can have removed
					// the whole attachment folder.
					if (!Directory.Exists(strPhysicalPath)) Directory.CreateDirectory(strPhysicalPath);
					followUp.Attachment.SaveAs(strPhysicalName);

					FileInfo fileinfo				= new FileInfo(strPhysicalName);
					// Only files classed as pictures are scaled, using the form's AutoScale value.
					if  (CommonHelper.ResourceType(fileinfo)==PortalComponent.ResourceTypeEnum.Picture)
						CommonHelper.ScalePicture(fileinfo.FullName,followUp.AutoScale);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
