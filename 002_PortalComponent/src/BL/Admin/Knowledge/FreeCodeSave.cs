/*
 * Creates a new free-code knowledge item under a parent directory. "KnowledgeSave" is called
 * first, with the UI's values plus User, PageDirectoryID, a fixed KnowledgeType and an "oNewID"
 * entry. The ID returned under that key is kept in NewID. "KnowledgeContentSave" is then called
 * once per culture entry with that ID, so the header call must come first. Content text is built
 * by FreeCodeRender, and RedirectBack is copied from the UI at the end.
 */
using System;

namespace PortalComponent.BL.Admin.Knowledge
{
	public class FreeCodeSave : PortalComponentBase
	{
		private String mClientImagesLogicalPath = "";
		public String ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}
		private String mRandomResourceLogicalPath = "";
		public String RandomResourceLogicalPath
		{
			get { return mRandomResourceLogicalPath; }
			set { mRandomResourceLogicalPath = value; }
		}
		/// <summary>
		/// Directory the new item is created in, sent as PageDirectoryID.
		/// </summary>
		private int mParent = 0;
		public int Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		/// <summary>
		/// Read-only and 0 until Execute succeeds past the header call. Execute fills it from the
		/// procedure's "oNewID" result.
		/// </summary>
		private int mNewID = 0;
		public int NewID
		{
			get { return mNewID; }
		}
		private String mRedirectBack = "";
		public String RedirectBack
		{
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}
		public FreeCodeSave() {}
		public FreeCodeSave(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, String pRandomResourceLogicalPath, int pParent) : this()
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mRandomResourceLogicalPath = pRandomResourceLogicalPath;
			mParent = pParent;
		}

    #region function Execute
		public void Execute()
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedure;
				System.Collections.Hashtable ReturnObject = new System.Collections.Hashtable();
			
				PortalComponent.UI.Admin.Knowledge.FreeCodeUI FreeCodeUI = new PortalComponent.UI.Admin.Knowledge.FreeCodeUI();
				PortalHashTable ParameterObject = new PortalHashTable(FreeCodeUI.BuildStoredProcedureParameterValues());
				ParameterObject.Add("User", UserName);
				ParameterObject.Add("PageDirectoryID", mParent);
				// The same KnowledgeType value is sent for every item this class creates.
				ParameterObject.Add("KnowledgeType", 5);
				// Added with a null value. The same key is read from the returned table once the
				// procedure has run.
				ParameterObject.Add("oNewID", null);
				
				ExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSave", ParameterObject);
				ReturnObject = (System.Collections.Hashtable)ExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				
				// The returned table must contain "oNewID". A missing key yields null, and
				// ToString then throws before any content row is written.
				mNewID = CommonHelper.ReplaceNullInt(ReturnObject["oNewID"].ToString());

				PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedure_Content;
				System.Collections.Hashtable ReturnObject_Content = new System.Collections.Hashtable();
				// Each content row is linked to the header by mNewID. The per-culture lists share
				// index i and must be at least as long as Culture.
				for (int i = 0; i <= FreeCodeUI.Culture.Count - 1; i++)
				{
					String String_FreeCodeRender = FreeCodeRender((String)FreeCodeUI.FreeCode[i], (String)FreeCodeUI.Description[i]);
					PortalHashTable PortalHashTable_Content = new PortalHashTable();
					PortalHashTable_Content.Add("Title", (String)FreeCodeUI.Title[i]);
					PortalHashTable_Content.Add("Content", String_FreeCodeRender);
					PortalHashTable_Content.Add("Tag", (String)FreeCodeUI.Tag[i]);
					PortalHashTable_Content.Add("Hidden", (Boolean)FreeCodeUI.Hidden[i]);
					PortalHashTable_Content.Add("Abstract", (String)FreeCodeUI.Abstract[i]);
					PortalHashTable_Content.Add("Culture", (String)FreeCodeUI.Culture[i]);
					PortalHashTable_Content.Add("User", UserName);
					PortalHashTable_Content.Add("KnowledgeID", mNewID);
					
					ExecuteStoredProcedure_Content = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSave", PortalHashTable_Content);
					ReturnObject_Content = (System.Collections.Hashtable)ExecuteStoredProcedure_Content.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				}
				
				mRedirectBack = FreeCodeUI.RedirectBack;
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Produces the same layout as FreeCodeModify's renderer: a comment header with Base64
		/// UTF-8 copies of code and description, then the raw description and code. Saved and
		/// modified items therefore store content in one format. As there, a null argument is
		/// caught, and the text built before the failure is returned.
		/// </summary>
		private String FreeCodeRender(String pFreeCode, String pDescription)
		{
			System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder("");
			
			try
			{
				StringBuilder.Append("<!--FreeCode \n");
				StringBuilder.AppendFormat("FreeCode='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pFreeCode)));
				StringBuilder.AppendFormat("Description='{0}' \n", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(pDescription)));
				StringBuilder.Append("FreeCode--> \n\n");
				StringBuilder.Append(pDescription);
				StringBuilder.Append(pFreeCode);
			}
			catch {}

			return StringBuilder.ToString();
		}

    #endregion
	}
}
