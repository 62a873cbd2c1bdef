/*
 * Renders the warning page shown before a knowledge-tree item is deleted. Render looks up the
 * item's title in the default culture and builds a follow-up URL to ShowKnowledgeTree.aspx in
 * delete page mode. That URL carries the directory kind, item ID, chosen option flags and an
 * encoded return address. Exclaim then turns the warning text and the URL into HTML. The option
 * flags are public fields that must be set before Render.
 */
using System;
using System.Web;
using System.Data;
using PortalComponent;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;


namespace PortalComponent.BL.Admin.Knowledge
{
	public class KnowledgeDeleteConfirm: PortalComponentBase
	{
		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public KnowledgeDirectoryEnum KnowledgeDirectory
		{
			get { return mKnowledgeDirectory; }
			set { mKnowledgeDirectory = value; }
		}

		public int KnowledgeItem
		{
			get { return mKnowledgeItem; }
			set { mKnowledgeItem = value; }
		}

		/// <summary>
		/// These are set after construction. Each true value adds its query-string flag, and the
		/// two file flags also add a warning line.
		/// </summary>
		public bool IsSystemMenu = false;
		public bool DeleteMultiMediaFile = false;
		public bool DeleteOnlineDocFile = false;

		private string mClientImagesLogicalPath = "";
		private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
		private int mKnowledgeItem = 0;


		public KnowledgeDeleteConfirm()
		{
		}

		public KnowledgeDeleteConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			ThisContextPage = pThisContextPage;
			mKnowledgeDirectory = pKnowledgeDirectory;
			mKnowledgeItem = pKnowledgeItem;
		}

		public string Render()
		{
			string vHtml = "";
			try
			{
				PortalHashTable vParameters = new PortalHashTable();
				vParameters.Add("KnowledgeDirectory", mKnowledgeDirectory.ToString());
				vParameters.Add("KnowledgeItem", mKnowledgeItem);
				vParameters.Add("Culture", CommonHelper.DefaultCulture);
				// The title comes from the first row in the default culture. With no rows, the
				// message shows an empty title.
				ExecuteStoredProcedure vDataAccess = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeTreeSelect", vParameters);
				DataTable vDataTable = (DataTable)vDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				string vKnowledgeTitle = "";
				if (vDataTable.Rows.Count >= 1)
					vKnowledgeTitle = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Title"].ToString());
				string vActivePageMenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
				string vIsSystemMenu = "";
				if (IsSystemMenu)
					vIsSystemMenu = "&IsSystemMenu=True";
				string vDeleteMultiMediaFile = "";
				string vWarnMessageMultiMediaFile = "";
				if (DeleteMultiMediaFile)
				{
					vDeleteMultiMediaFile = "&DeleteMultiMediaFile=true";
					vWarnMessageMultiMediaFile = string.Format("<br/><span style='font-style:italic;'>{0}</span>",
						CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteMultiMediaFileWarnMessage", "随附的多媒体文件也将被删除"));
				}
				string vDeleteOnlineDocFile = "";
				string vWarnMessageOnlineDocFile = "";
				if (DeleteOnlineDocFile)
				{
					vDeleteOnlineDocFile = "&DeleteOnlineDocFile=true";
					vWarnMessageOnlineDocFile = string.Format("<br/><span style='font-style:italic;'>{0}</span>",
						CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteOnlineDocFileWarnMessage", "随附的在线文档文件也将被删除"));
				}

				// The optional fragments follow in a fixed order: multimedia, online document,
				// then system menu. For example, Knowledge, 42 and only DeleteMultiMediaFile give
				// "...&KnowledgeDirectory=Knowledge&KnowledgeItem=42&DeleteMultiMediaFile=true&RedirectBack=...".
				// The return address is URL-encoded so its own query string stays inside one
				// parameter.
				string vNextUrl = string.Format("{0}&KnowledgeDirectory={1}&KnowledgeItem={2}{3}{4}{5}&RedirectBack={6}",
					CommonHelper.AttachMenuContextPageMode2Url("ShowKnowledgeTree.aspx", vActivePageMenuName, PageModeEnum.Delete),
					mKnowledgeDirectory.ToString(), mKnowledgeItem, vDeleteMultiMediaFile, vDeleteOnlineDocFile, vIsSystemMenu, HttpContext.Current.Server.UrlEncode(CommonHelper.RedirectBack()));
				// The message names the item kind by its enum name and shows its title, followed
				// by any file warnings and the closing question.
				Exclaim vExclaim = new Exclaim(BaseUrl, mClientImagesLogicalPath, CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteWarnTitle", "内容树条目删除警告"),
					string.Format("{0}<br/><br/>{1}： {2}<br/>{3}： {4}{5}{6}<br/><br/>{7}",
					CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteWarnMessageOne", "以下条目即将被删除"),
					CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteWarnMessageTwo", "条目"),
					mKnowledgeDirectory.ToString(),
					CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteWarnMessageThree", "目录"),
					vKnowledgeTitle,
					vWarnMessageMultiMediaFile, vWarnMessageOnlineDocFile,
					CommonHelper.GetResourceString("KnowledgeDeleteConfirm_CS_Render_DeleteWarnMessageFour", "您确认这一操作吗？")),
					vNextUrl);
				vHtml = vExclaim.Render();
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return vHtml;
		}
	}
}
