/*
 * Saves one file on disk as a resource record by reading its date and size and measuring its image
 * dimensions. It sends these, with the user name and a logical path built from BaseUrl, to the
 * stored procedure ResourcesSaveLightWeight, then builds a preview thumbnail. The outcome is
 * reported through Message, not thrown.
 */
using System.Drawing;
using System.IO;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Resource
{
	public class ResourceSyncDatabase : PortalComponentBase
	{
		public string Message = "";

		private string mResourceItem = "";
		public string ResourceItem
		{
			get
			{
				return mResourceItem;
			}
			set
			{
				mResourceItem = value;
			}
		}

		public ResourceSyncDatabase()
		{
		}

		public ResourceSyncDatabase(string pUserName, string pBaseUrl, string pResourceItem)
		{
			this.UserName = pUserName;
			this.BaseUrl = pBaseUrl;
			this.mResourceItem = pResourceItem;
		}


		/// <summary>
		/// execute resource add to database
		/// </summary>
		public void Execute()
		{
			try
			{
				FileInfo fInfo = new FileInfo(this.mResourceItem);
				Size dims = CommonHelper.MeasureClientImages(this.mResourceItem, true);


				if(fInfo.Exists)
				{
					PortalHashTable vht = new PortalHashTable("User", this.UserName);
					vht.Add("LogicalPath", CommonHelper.PhysicalPath2LogicalPath(this.BaseUrl, this.mResourceItem));
					vht.Add("FileDate", fInfo.LastWriteTime);
					vht.Add("DimensionWidth", dims.Width);
					vht.Add("DimensionHeight", dims.Height);
					vht.Add("FileSize", fInfo.Length);
                    // oResult is added empty so the procedure's result can be read back from the
                    // returned table under that key.
                    vht.Add("oResult", null);
                    ExecuteStoredProcedure es = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSaveLightWeight", vht);
					System.Collections.Hashtable results = (System.Collections.Hashtable)es.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
					int pOut = 0;
					// A null or empty result table leaves pOut at 0, which ends as "dim".
					if (results != null) if (results.Count > 0) pOut = CommonHelper.ReplaceNullInt(results["oResult"].ToString()); else pOut = 0; else pOut = 0;
					// Only a result of 1 counts as success; any other value gives "dim", the same
					// message as a missing file.
					if(pOut==1) Message = "ok";
						else Message = "dim";

					CommonHelper.AutoPreviewThumbnailFull(fInfo);

				}
				else
				{
					this.Message = "dim";

				}

			}
			catch
			{
				// Any exception, including one from thumbnail creation after Message was already
				// set to "ok", ends as "error".
				this.Message = "error";
			}
		}

	}
}
