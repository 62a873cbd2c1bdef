/*
 * Runs the CommunityShow operation that the tree's show link uses for a hidden community or forum.
 * Page_Load reads the directory, item and FromTree flag from the query string and runs the
 * operation for the current user between the page frame's open and close. On success it redirects
 * back when called from the tree, or otherwise to the active menu page. On failure it places an
 * error report in the closing frame's lightbox.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.UI;
using PortalComponent;
using PortalComponent.BL.Admin.Community;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;

namespace Portal.Admin.Community
{
	///	<summary>
	///	显示社区页面
	///	</summary>
	public class ShowCommunity: Template
	{
		#region WebForm Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: 该调用是 ASP.NET WebForm 设计器所必需的。
			//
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
			NeedLogin=true;
			NeedAdmin=true;
			NeedAdminEditor=false;
		}
		#endregion

		#region 页面变量定义
		private CommunityDirectoryEnum mCommunityDirectory=CommunityDirectoryEnum.Community;
		private int mCommunityItem=0;
		bool mFromTree=false;
		#endregion

		#region 页面初始化处理
		//页面初始化
		private void Page_Load(object sender, EventArgs e)
		{
			RemoveCache();
			PageFrameInitialization();
			PageFrameOpen();
			// Unlike the tree page, this Enum.Parse is case-sensitive and sits outside the try, so
			// an unknown CommunityDirectory throws here rather than reaching the lightbox error
			// path.
			mCommunityDirectory=(CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum),GetQueryString("CommunityDirectory","Community"));
			mCommunityItem=CommonHelper.ReplaceNullInt(GetQueryString("CommunityItem","0"));
			mFromTree=CommonHelper.ReplaceNullBool(GetQueryString("FromTree","false"));
			Community_Show(mCommunityDirectory,mCommunityItem);
			PageFrameClose();
		}

		//显示指定的社区或论坛，完成后跳转返回
		private void Community_Show(CommunityDirectoryEnum pCommunityDirectory,int pCommunityItem)
		{
			try
			{
				CommunityShow myCommunityShow=new CommunityShow(UserName,pCommunityDirectory,pCommunityItem);
				myCommunityShow.Execute();

				if(mFromTree)
				{
					// Redirect with true ends the response by throwing ThreadAbortException, which
					// the next catch swallows so that it is not reported as an error.
					Response.Redirect(CommonHelper.AttachPrintFriendly2Url(CommonHelper.RedirectBack(),this.CurrentBase.PrintFriendly),true);
				}
				else
				{
					Response.Redirect(CommonHelper.AttachPrintFriendly2Url(Menu.ActivePageMenu.Url,this.CurrentBase.PrintFriendly),true);
				}
			} 
			catch(ThreadAbortException) 
			{
				// Ignore Exception from Redirect()
			}
			catch(Exception ex)
			{
				// This is set before PageFrameClose renders, so the error shows in a lightbox that
				// uses the Lightbox.js script added in PageFrameInitialization.
				ErrorReport myErrorReport=new ErrorReport(BaseUrl,this.ClientImagesLogicalPath,CommonHelper.GetResourceString("ShowCommunity_ASPX_CommunityShow_ErrorTitle","隐藏社区"),ex.Message,CommonHelper.GetResourceString("ShowCommunity_ASPX_CommunityShow_ErrorAction","返回"),"javascript:history.go(-1);");
				this.PageClose.LightboxMessage=myErrorReport.Render();
				this.PageClose.LightboxOn=true;
				this.PageClose.LightboxType=LightboxTypeEnum.Image;
			}
		}
		#endregion

		#region 页面框架处理
		//页面框架初始化
		void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl,"Lightbox.js"));
		}

		//页面框架起始部分放置
		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		//页面框架结尾部分放置
		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}
		#endregion
	}
}
