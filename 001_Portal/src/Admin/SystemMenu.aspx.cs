/*
 * Writes a page holding the system entry menu: the Menu's SystemEntryMainMenuCommand text placed
 * inside a titled round-corner grid and a single-cell table. Page_Load registers scripts, then
 * writes the page opening, the body and the page closing in that order. This class reads no query
 * values of its own.
 */
using System;
using PortalComponent;
using Portal;
using PortalComponent.BL.Admin;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;

namespace Portal.Admin
{
	/// <summary>
	/// System menu page. Its InitializeComponent sets NeedLogin and NeedAdminEditor and clears NeedAdmin.
	/// Unlike the other pages here, it does not call RemoveCache.
	/// </summary>
	public class SystemMenu : Template
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			PageFrameInitialization();

			PageFrameOpen();

			UserInterFace();

			PageFrameClose();
		}

		/// <summary>
		/// The body is assembled in a StringBuilder and written once, so a failure while building
		/// it writes nothing partial. The error goes to PageClose instead, and PageFrameClose shows
		/// it afterwards.
		/// </summary>
		private void UserInterFace()
		{
			try
			{
				System.Text.StringBuilder lStringBuilderUserInterFace = new System.Text.StringBuilder("");

				lStringBuilderUserInterFace.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				PortalRoundCornerGrid lPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid, CommonHelper.GetResourceString("SystemMenu_ASPX_UserInterFace_SystemMenu_Title", "系统菜单"));
				lStringBuilderUserInterFace.Append(lPortalRoundCornerGrid.Render());

				lStringBuilderUserInterFace.Append(string.Format("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='20'"));
				lStringBuilderUserInterFace.Append(string.Format("<tr><td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BRL")));

				// SystemEntryMainMenuCommand is appended as it is, without escaping, so whatever
				// markup it holds is emitted directly.
				lStringBuilderUserInterFace.Append(Menu.SystemEntryMainMenuCommand);

				lStringBuilderUserInterFace.Append("</td></tr>\n");
				lStringBuilderUserInterFace.Append("</table>\n\n");

				Response.Write(lStringBuilderUserInterFace.ToString());
			}
			catch (Exception lException)
			{
				// The error title uses a different resource from the grid title above.
				ErrorReport lErrorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("SystemMenu_ASPX_UserInterFace_ErrorTitle", "系统区菜单"), lException.Message);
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
		/// <summary>
		/// Because the flags are set in InitializeComponent before base.OnInit, they are in place
		/// before the base class initializes.
		/// </summary>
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
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion
	}
}
