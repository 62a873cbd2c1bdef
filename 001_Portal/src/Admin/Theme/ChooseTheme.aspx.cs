/*
 * Shows the site theme chooser, which ThemeChooseUI builds from Theme.xml in the site's
 * Writable/Theme folder. Page_Load writes the header, then resolves the XML path and the
 * GoToActiveTheme flag. It then renders the chooser, since every page mode takes the default
 * branch, and finally writes the footer. The chooser opens at the requested page or, when
 * GoToActiveTheme is true, at the active theme's serial read from the same XML. Errors go to the
 * footer lightbox.
 */
using System;

namespace Portal.Admin.Theme
{
	/// <summary>
	///  站点主题选择
	/// </summary>
	public class ChooseTheme : Template
	{
#region 声明变量

		/// <summary>
		/// Theme.xml 文件路径
		/// </summary>
		string mXmlThemeFile = "";
		
		/// <summary>
		/// 执行页缺省操作
		/// </summary>
		private bool mGoToActiveTheme = false;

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

			//页头初始化
			PageFrameInitialization();

			//页头开始
			PageFrameOpen();

			// The path is resolved after the header is written but before UserInterFace, which
			// passes it to the chooser and to ActiveThemeSerial.
			mXmlThemeFile = Server.MapPath(string.Format("{0}Writable/Theme/Theme.xml", BaseUrl));

			// A missing parameter yields the text "false", and false is also passed to
			// ReplaceNullBool as its fallback.
			mGoToActiveTheme = PortalComponent.CommonHelper.ReplaceNullBool(GetQueryString("GoToActiveTheme", "false"), false);
			
			switch(Current.PageMode)
			{
				case PortalComponent.PageModeEnum.None:
				default:

					UserInterFace();
					break;
			}

			//页脚开始
			PageFrameClose();
		}

		/// <summary>
		/// 用户界面
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				PortalComponent.UI.Admin.Theme.ThemeChooseUI tr = new PortalComponent.UI.Admin.Theme.ThemeChooseUI(
					UserName,
					BaseUrl,
					ThisContextPage,
					ClientImagesLogicalPath,
					mXmlThemeFile
					);
						
				tr.CurrentPage = CurrentBase.CurrentPage;
				tr.PrintFriendly = CurrentBase.PrintFriendly;

				// GoToActiveTheme replaces the requested CurrentPage with ActiveThemeSerial's
				// result from the same XML file.
				if(this.mGoToActiveTheme)
					tr.CurrentPage = PortalComponent.CommonHelper.ActiveThemeSerial(this.mXmlThemeFile);		
					
				Response.Write(tr.Render());
			}
			catch(Exception ex)
			{
				// The error is placed in the footer lightbox because PageFrameClose renders after
				// this method.
				PortalComponent.UI.ErrorReport rp = new PortalComponent.UI.ErrorReport(
					BaseUrl,
					ClientImagesLogicalPath,
					PortalComponent.CommonHelper.GetResourceString("ChooseTheme_ASPX_UserInterFace_ErrorTitle", "站点主题选择"),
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
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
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
		/// This page requires login and admin rights through NeedAdmin, not admin-editor rights.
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
