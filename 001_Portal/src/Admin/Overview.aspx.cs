/*
 * Renders the administration overview page. Page_Load clears the cache, registers three scripts,
 * writes the page opening, reads SubMenuName from the query string, writes the body and then
 * writes the page closing. The scripts must be added before PageOpen.Render is written, because
 * anything added after that call can no longer reach output that has already gone to Response.
 */
using System;
using PortalComponent;
using Portal;
using PortalComponent.BL.Admin;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Admin;

namespace Portal.Admin
{
	public class Overview : Template
	{
		private string mSubMenuName = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();

			PageFrameOpen();

			mSubMenuName = CommonHelper.ReplaceNullString(GetQueryString("SubMenuName"));

			UserInterFace();

			PageFrameClose();
		}

		/// <summary>
		/// The body is built in a StringBuilder and written only at the end, so an exception
		/// partway through leaves no half-built grid in the response. The catch hands the error to
		/// PageClose instead, and it is shown only because PageFrameClose runs after this method.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				System.Text.StringBuilder lStringBuilderUserInterFace = new System.Text.StringBuilder("");

				lStringBuilderUserInterFace.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				PortalRoundCornerGrid lPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid, CommonHelper.GetResourceString("Menu_Xml_AdminOverview_Title", "系统后台管理"));
				lStringBuilderUserInterFace.Append(lPortalRoundCornerGrid.Render());

				OverviewUI lOverviewUI = new OverviewUI(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath);
				lOverviewUI.Menu = Menu;

				lStringBuilderUserInterFace.Append(string.Format("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'"));
				lStringBuilderUserInterFace.Append(string.Format("<tr><td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL")));

				// A SubMenuName of only spaces counts as empty because of Trim, so it takes the
				// parameterless Render, the same as an absent value.
				if (mSubMenuName.Trim().Length == 0)
					lStringBuilderUserInterFace.Append(lOverviewUI.Render());
				else
					lStringBuilderUserInterFace.Append(lOverviewUI.Render(mSubMenuName));

				lStringBuilderUserInterFace.Append("</td></tr>\n");
				lStringBuilderUserInterFace.Append("</table>\n\n");

				Response.Write(lStringBuilderUserInterFace.ToString());
			}
			catch (Exception lException)
			{
				// The error title reuses the same resource as the grid title above.
				ErrorReport lErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("Menu_Xml_AdminOverview_Title", "系统后台管理"), lException.Message);
				PageClose.LightboxMessage = lErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Permanent;
			}
		}

		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
