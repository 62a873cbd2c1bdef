/*
 * Serves the resource synchronization page and two sync actions chosen by page mode: one copies
 * resources into the database, the other copies the database back into resources. In the action
 * modes Page_Load still writes the header. The action then clears that output, writes only its
 * result message and ends the response, so the footer is never rendered; on failure the caller
 * gets the word error instead. Any other mode renders the synchronization UI between header and
 * footer.
 */
using System;

namespace Portal.Admin.Resource
{
	/// <summary>
	/// 资源同步
	/// </summary>
	public class SyncResource : Template
	{
#region 声明变量

		/// <summary>
		/// 资源条目
		/// </summary>
		private string mResourceItem = "";

#endregion

		/// <summary>
		/// 关联事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//清除页面缓存
			RemoveCache();

			// Without a ResourceItem parameter the item defaults to ResourceLogicalPath.
			mResourceItem = GetQueryString("ResourceItem", ResourceLogicalPath).Trim();

			//页头初始化
			PageFrameInitialization();

			//页头开始
			PageFrameOpen();
			
			// The two sync cases return instead of breaking, skipping PageFrameClose, because
			// their methods end the response themselves.
			switch(Current.PageMode)
			{
				case PortalComponent.PageModeEnum.ResourceSyncDatabase:

					BusinessLogicResourceSyncDatabase();
					return;

				case PortalComponent.PageModeEnum.DatabaseSyncResource:
					
					BusinessLogicDatabaseSyncResource();
					return;


				case PortalComponent.PageModeEnum.None:
				default:
					
					UserInterFace();
					break;
			}

			//页脚开始
			PageFrameClose();
		}

		
		// <summary>
		/// 业务逻辑：从资源同步到数据库
		/// </summary>
		private void BusinessLogicResourceSyncDatabase()
		{
			try
			{
				// The object's Message after Execute is all the caller receives.
				PortalComponent.BL.Admin.Resource.ResourceSyncDatabase resourceSyncDatabase = new PortalComponent.BL.Admin.Resource.ResourceSyncDatabase(
					UserName,
					BaseUrl,
					this.mResourceItem);
				resourceSyncDatabase.Execute();

				//返回到调用页面
				Response.Clear();
				// The Response.Clear above discards the header buffered by PageFrameOpen, leaving
				// only the message in the body.
				Response.ContentType = "text/html";
				Response.Write(resourceSyncDatabase.Message);
	
				// Response.End throws ThreadAbortException; the first catch swallows it so a
				// finished sync is not turned into the error reply, which is why that catch must
				// stay before the general one.
				Response.End();
			}
			catch (System.Threading.ThreadAbortException) {}
			catch
			{
				// Any failure in Execute or while writing replaces the output with the plain word
				// error.
				ShowSyncError();
			}
		}

		/// <summary>
		/// 业务逻辑：从数据同步到资源
		/// </summary>
		private void BusinessLogicDatabaseSyncResource()
		{
			try
			{
				// Mirrors the resource-to-database branch in the other direction, with the same
				// reply and error handling.
				PortalComponent.BL.Admin.Resource.DatabaseSyncResource databaseSyncResource = new PortalComponent.BL.Admin.Resource.DatabaseSyncResource(
					UserName,
					BaseUrl,
					this.mResourceItem);
				databaseSyncResource.Execute();
				
				//返回到调用页面
				Response.Clear();
				Response.ContentType = "text/html";
				Response.Write(databaseSyncResource.Message);
				
				Response.End();
			}
			catch (System.Threading.ThreadAbortException) {}
			catch
			{
				ShowSyncError();
			}
		}

		/// <summary>
		/// 显示同步错误：返回调用页面的脚本所读的 "error"
		/// </summary>
		private void ShowSyncError()
		{
			// Clears the buffered header so the body is exactly error; Response.End here sits
			// outside any try, so its abort ends the request.
			Response.Clear();
			Response.ContentType = "text/html";
			Response.Write("error");
			Response.End();
		}


		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				// Hides the lightbox unless the catch below fills it with an error.
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxBlank;
				PageClose.LightboxOn = false;
				PortalComponent.UI.Admin.Resource.ResourceSyncUI rs = new PortalComponent.UI.Admin.Resource.ResourceSyncUI(
					UserName,
					BaseUrl,
					ThisContextPage,
					ClientImagesLogicalPath,
					ResourceLogicalPath,
					this.mResourceItem
					);
				
				Response.Write(rs.Render());
			}
			catch(Exception ex)
			{
				PortalComponent.UI.ErrorReport rp = new PortalComponent.UI.ErrorReport(
					BaseUrl,
					ClientImagesLogicalPath,
					PortalComponent.CommonHelper.GetResourceString("SyncResource_ASPX_UserInterFace_ErrorTitle", "资源同步"), 
					ex.Message
					);
				PageClose.LightboxMessage = rp.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = PortalComponent.LightboxTypeEnum.BoxError;
			}
		}


		/// <summary>
		/// 页头初始化
		/// </summary>
		private void PageFrameInitialization()
		{
			// jQuery is added only for the UI view; in the sync modes the header is cleared
			// anyway.
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
			if (this.CurrentBase.PageMode != PortalComponent.PageModeEnum.ResourceSyncDatabase 
			    && this.CurrentBase.PageMode != PortalComponent.PageModeEnum.DatabaseSyncResource)
				PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "jQuery.js"));
		}


		/// <summary>
		/// 页头开始
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}


		/// <summary>
		/// 页脚开始
		/// </summary>
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Unlike the tree page, this page sets NeedAdmin rather than NeedAdminEditor.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = true;
			NeedAdmin = true;
			NeedAdminEditor = false;
		}
		#endregion
	}
}
