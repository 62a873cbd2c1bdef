/*
 * Updates an existing knowledge item whose content is free code. It first sends the header values
 * from FreeCodeUI, with User and KnowledgeID, to "KnowledgeModify". It then calls
 * "KnowledgeContentModify" once per culture entry, and each content row's Content comes from
 * FreeCodeRender. RedirectBack is copied from the UI only after every call succeeds.
 */
using System;

namespace PortalComponent.BL.Admin.Knowledge
{
	public class FreeCodeModify : PortalComponentBase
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
		/// ID of the item being changed. It is sent as KnowledgeID to the header call and to every
		/// content call.
		/// </summary>
		private int mKnowledgeItem = 0;
		public int KnowledgeItem
		{
			get { return mKnowledgeItem; }
			set { mKnowledgeItem = value; }
		}
		/// <summary>
		/// Set only at the end of a successful Execute. It stays "" when any stored procedure call
		/// throws.
		/// </summary>
		private String mRedirectBack = "";
		public String RedirectBack
		{
			get { return mRedirectBack; }
			set { mRedirectBack = value; }
		}
		public FreeCodeModify() {}
		public FreeCodeModify(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, String pRandomResourceLogicalPath, int pKnowledgeItem) : this()
		{
			UserName = pUserName;
			BaseUrl = pBaseUrl;
			ThisContextPage = pThisContextPage;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mRandomResourceLogicalPath = pRandomResourceLogicalPath;
			mKnowledgeItem = pKnowledgeItem;
		}

    #region function Execute
		public void Execute()
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedure;
				System.Collections.Hashtable ReturnObject = new System.Collections.Hashtable();
			
				PortalComponent.UI.Admin.Knowledge.FreeCodeUI FreeCodeUI = new PortalComponent.UI.Admin.Knowledge.FreeCodeUI();
				// The UI's request-derived values are the base set, and User and KnowledgeID are
				// added on top of them.
				PortalHashTable ParameterObject = new PortalHashTable(FreeCodeUI.BuildStoredProcedureParameterValues());
				ParameterObject.Add("User", UserName);
				ParameterObject.Add("KnowledgeID", mKnowledgeItem);
				
				ExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeModify", ParameterObject);
				ReturnObject = (System.Collections.Hashtable)ExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
				
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure ExecuteStoredProcedure_Content;
				System.Collections.Hashtable ReturnObject_Content = new System.Collections.Hashtable();
				// FreeCode, Description, Title, Tag, Hidden and Abstract are read at the same
				// index as Culture. Each must therefore hold at least Culture.Count entries of the
				// cast type. With zero cultures, only the header is updated.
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
					PortalHashTable_Content.Add("KnowledgeID", mKnowledgeItem);
					
					ExecuteStoredProcedure_Content = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentModify", PortalHashTable_Content);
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
		/// Builds the stored content. An HTML comment header holds Base64 copies of the UTF-8 code
		/// and description, and the raw description and code follow it. Base64 keeps quotes or
		/// "--&gt;" in the input from ending the comment, so the header can be decoded back to the
		/// exact text. For example, "&lt;b&gt;" becomes bytes 3C 62 3E, which encode as "PGI+".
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

			// A null argument makes GetBytes throw, and the empty catch then returns only what was
			// appended so far. For a null pFreeCode, that is just the opening "<!--FreeCode" line.
			return StringBuilder.ToString();
		}

    #endregion
	}
}
