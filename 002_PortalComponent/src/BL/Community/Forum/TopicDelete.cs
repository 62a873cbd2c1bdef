/*
 * Deletes forum topics with their attachments and renders the warning page that leads to one
 * topic's deletion. TopicDelete gets its IDs either from the posted delete-confirm form as a
 * comma-separated list or from one topic ID. For each ID above zero, Execute removes the
 * attachment found through TopicSelect and then calls the TopicDelete procedure.
 * TopicDeleteConfirm.Render shows the HTML-encoded topic title in an Exclaim box linking to
 * DeleteTopic.aspx with the TopicID.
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
	public class TopicDelete : PortalComponentBase, IDelete
	{
		private string[]	mArrayDeleteList = null;
		private string		mQueryPersistString = "";

		public TopicDelete()
		{
		}

		/// <summary>
		/// Leaves the list null, so Execute does nothing; TopicModify uses this form only to call
		/// DeleteAttachment.
		/// </summary>
		public TopicDelete(string pUserName)
		{
			this.UserName = pUserName;
		}

		public TopicDelete(string pUserName, string pThisContextPage)
		{
			this.UserName = pUserName;
			this.ThisContextPage = pThisContextPage;

			//根据选中的复选框获取以,为分隔符的字符串
			DeleteConfirm dc = new DeleteConfirm();
			dc.BuildStoredProcedureParameterValues();

			// A blank list keeps mArrayDeleteList null.
			if (dc.DeleteList.Trim().Length>0) 
				mArrayDeleteList					= dc.DeleteList.Split(',');
			
			this.mQueryPersistString					= dc.QueryPersistString;
		}

		public TopicDelete(string pUserName, string pThisContextPage, int pTopicID)
		{
			this.UserName = pUserName;
			this.ThisContextPage = pThisContextPage;

			// An int always gives a non-empty string without commas, so the list holds exactly
			// that one ID.
			if (pTopicID.ToString().Trim().Length>0) mArrayDeleteList = pTopicID.ToString().Split(',');
		}

		public string QueryPersistString
		{
			get { return mQueryPersistString; }
			set	{ mQueryPersistString = value; }
		}

		public void Execute() 
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;
				Hashtable h1					= new Hashtable();
				PortalHashTable pht				= null;

				int iTopicId					= 0;
				if (this.mArrayDeleteList!=null && this.mArrayDeleteList.Length>=1) 
				{
					for (int i=0; i<this.mArrayDeleteList.Length; i++) 
					{
						// Entries that read as zero or less are skipped.
						iTopicId				= CommonHelper.ReplaceNullInt(this.mArrayDeleteList[i].Trim());
						if (iTopicId>0) 
						{
							//先删除附件
							this.DeleteAttachment(iTopicId);

							pht					= new PortalHashTable("TopicID",iTopicId);
							pht.Add("User",this.UserName);
							esp					= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"TopicDelete",pht);
							// An error here is rethrown and ends the loop; topics earlier in the
							// list stay deleted.
							h1					= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Every exception is swallowed, so a missing row or a locked file never blocks the topic
		/// deletion.
		/// </summary>
		public void DeleteAttachment(int pTopicID) 
		{
			try
			{
				//先取出附件记录
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;
				
				PortalHashTable pht			= new PortalHashTable("TopicID",pTopicID);
				pht.Add("User",this.UserName);
				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"TopicSelect",pht);
				DataTable dt	= (DataTable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

				if (dt!=null && dt.Rows.Count>0)
				{
					string strLogicalName			= CommonHelper.ReplaceNullString(dt.Rows[0]["AttachmentName"].ToString());
					string strPhysicalName			= System.Web.HttpContext.Current.Server.MapPath(strLogicalName);
					if (File.Exists(strPhysicalName)) 
					{
						File.Delete(strPhysicalName);

						//开始清理图片的所有同分辨率的图像
						string strPictureDirName	= Path.GetDirectoryName(strPhysicalName);
						// Deletes the attachment's whole folder and everything in it.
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

	public class TopicDeleteConfirm : PortalComponentBase
	{
		private string	mClientImagesLogicalPath = "";
		private int		mTopicID = 0;

		public TopicDeleteConfirm()
		{
		}

		public TopicDeleteConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, int pTopicID)
		{
			this.UserName						= pUserName;
			this.BaseUrl						= pBaseUrl;
			this.mClientImagesLogicalPath		= pClientImagesLogicalPath;
			this.ThisContextPage				= pThisContextPage;
			this.mTopicID						= pTopicID;
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set	{ mClientImagesLogicalPath = value; }
		}

		public int TopicID
		{
			get { return mTopicID; }
			set	{ mTopicID = value; }
		}

		public string Render()
		{
			string strReturnValue				= "";

			try
			{
				PortalHashTable pht					= new PortalHashTable();
				pht.Add("TopicID",this.mTopicID);
				pht.Add("User",this.UserName);
				ExecuteStoredProcedure esp			= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"TopicSelect",pht);
				// Throws if no table comes back; an empty table leaves the title blank.
				DataTable dt						= (DataTable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				
				string strTopicTitle				= "";
				// The title is HTML-encoded because the Exclaim message is built as HTML.
				if (dt.Rows.Count>=1) strTopicTitle	= System.Web.HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(dt.Rows[0]["Title"].ToString()));

				string strActivePageMenuName		= CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);
				// Gives the DataSave-mode URL of DeleteTopic.aspx for the active menu, with
				// "&TopicID=" and the ID added.
				string strTargetPage				= string.Format("{0}&TopicID={1}",CommonHelper.AttachMenuContextPageMode2Url("DeleteTopic.aspx",strActivePageMenuName,PageModeEnum.DataSave),this.mTopicID);
				Exclaim exc							= new Exclaim(this.BaseUrl,this.mClientImagesLogicalPath,CommonHelper.GetResourceString("TopicDeleteConfirm_CS_Render_DeleteWarnTitle","主题删除警告"),String.Format("{0}<br/><br/>{1}<br/><br/>{2}",CommonHelper.GetResourceString("TopicDeleteConfirm_CS_Render_DeleteWarnMessageOne","以下主题即将被删除"),strTopicTitle,CommonHelper.GetResourceString("TopicDeleteConfirm_CS_Render_DeleteWarnMessageTwo","您确认这一操作吗？")),strTargetPage);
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
