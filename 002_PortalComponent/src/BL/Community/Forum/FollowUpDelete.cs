/*
 * Deletes a forum follow-up post with its stored attachment and renders the warning page that
 * leads to that deletion. FollowUpDeleteConfirm.Render loads the post through the FollowUpSelect
 * procedure, shows up to 200 characters of it in an Exclaim box, and links to DeleteFollowUp.aspx
 * with the FollowUpID. FollowUpDelete.Execute removes the attachment file first, then calls the
 * FollowUpDelete procedure. Both classes look the post up by passing the negated follow-up ID
 * under the TopicID key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using System.Net.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent.UI;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Community.Forum 
{
	public class FollowUpDelete : PortalComponentBase
	{
		private int mFollowUpID = 0;

		public FollowUpDelete()
		{
		}

		public FollowUpDelete(string pUserName)
		{
			this.UserName = pUserName;
		}

		public FollowUpDelete(string pUserName, int pFollowUpID)
		{
			this.UserName = pUserName;
			this.mFollowUpID = pFollowUpID;
		}

		public int FollowUpID
		{
			get { return mFollowUpID; }
			set	{ mFollowUpID = value; }
		}

		/// <summary>
		/// DeleteAttachment reads the file name from the stored row, so it has to run while the row
		/// still exists; after the FollowUpDelete procedure it would find nothing.
		/// </summary>
		public void Execute() 
		{
			try
			{
				//先删除附件
				this.DeleteAttachment(this.mFollowUpID);

				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				// Sends FollowUpID and User; any error from the procedure is rethrown to the
				// caller.
				PortalHashTable pht			= new PortalHashTable("FollowUpID",this.mFollowUpID);
				pht.Add("User",this.UserName);
				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"FollowUpDelete",pht);
				Hashtable h1	= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Also called from FollowUpModify before an update. Every exception is swallowed, so a
		/// failed lookup or file delete never stops the caller.
		/// </summary>
		public void DeleteAttachment(int pFollowUpID) 
		{
			try
			{
				//先取出附件记录
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				// Follow-up 15 is looked up as TopicID -15, the same key Render uses.
				PortalHashTable pht			= new PortalHashTable("TopicID",-(pFollowUpID));
				pht.Add("User",this.UserName);
				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"FollowUpSelect",pht);
				DataTable dt	= (DataTable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				if ((dt!=null) && (dt.Rows.Count>0))
				{
					// The stored name is a virtual path, so MapPath turns it into a file path.
					string strLogicalName			= CommonHelper.ReplaceNullString(dt.Rows[0]["AttachmentName"].ToString());
					string strPhysicalName			= System.Web.HttpContext.Current.Server.MapPath(strLogicalName);
					if (File.Exists(strPhysicalName)) 
					{
						File.Delete(strPhysicalName);

						//开始清理图片的所有同分辨率的图像
						string strPictureDirName	= Path.GetDirectoryName(strPhysicalName);
						// Removes the whole folder holding the attachment with all its contents,
						// not just the one file.
						if (Directory.Exists(strPictureDirName)) Directory.Delete(strPictureDirName,true);
					}
					
				}
			}
			catch
			{
				//Do not process
			}
		}
	}

	public class FollowUpDeleteConfirm : PortalComponentBase
	{
		private string	mClientImagesLogicalPath = "";
		private int		mFollowUpID = 0;

		public FollowUpDeleteConfirm()
		{
		}

		public FollowUpDeleteConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, int pFollowUpID)
		{
			this.UserName						= pUserName;
			this.BaseUrl						= pBaseUrl;
			this.mClientImagesLogicalPath		= pClientImagesLogicalPath;
			this.ThisContextPage				= pThisContextPage;
			this.mFollowUpID					= pFollowUpID;
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set	{ mClientImagesLogicalPath = value; }
		}

		public int FollowUpID
		{
			get { return mFollowUpID; }
			set	{ mFollowUpID = value; }
		}

		/// <summary>
		/// Throws if the procedure returns no table; an empty table just gives an empty content
		/// text.
		/// </summary>
		public string Render()
		{
			string strReturnValue				= "";

			try
			{
				PortalHashTable pht					= new PortalHashTable();
				pht.Add("TopicID",-(this.mFollowUpID));
				pht.Add("User",this.UserName);
				ExecuteStoredProcedure esp			= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"FollowUpSelect",pht);
				DataTable dt						= (DataTable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				
				string strContent					= "";
				if (dt.Rows.Count>=1) strContent	= CommonHelper.ReplaceNullString(dt.Rows[0]["Content"].ToString());
				// The length is checked on the trimmed text but the cut is taken from the
				// untrimmed one, keeping its first 200 characters.
				if (strContent.Trim().Length>200) strContent = strContent.Substring(0,200);

				string strActivePageMenuName		= CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);
				// Gives the DataSave-mode URL of DeleteFollowUp.aspx for the active menu, with
				// "&FollowUpID=15" added.
				string strTargetPage				= string.Format("{0}&FollowUpID={1}",CommonHelper.AttachMenuContextPageMode2Url("DeleteFollowUp.aspx",strActivePageMenuName,PageModeEnum.DataSave),this.mFollowUpID);
				Exclaim exc							= new Exclaim(this.BaseUrl,this.mClientImagesLogicalPath,CommonHelper.GetResourceString("FollowUpDeleteConfirm_CS_Render_DeleteWarnTitle","跟帖删除警告"),String.Format("{0}<br/><br/>{1}<br/><br/>{2}",CommonHelper.GetResourceString("FollowUpDeleteConfirm_CS_Render_DeleteWarnMessageOne","以下跟帖即将被删除"),strContent,CommonHelper.GetResourceString("FollowUpDeleteConfirm_CS_Render_DeleteWarnMessageTwo","您确认这一操作吗？")),strTargetPage);
				strReturnValue						= exc.Render();
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return strReturnValue;
		}
	}
}
