using System;
using PortalComponent;
using Portal;
using PortalComponent.BL.Admin;

namespace Portal.Admin
{
	/// <summary>
	/// The response body is only the word "success" or the exception message, with no page frame
	/// around it. A caller has to check that text.
	/// </summary>
	public class DeleteMaterial : Template
	{
		private string mMaterialName = "";
		private bool mReGenerateClientStyleSheet = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			mMaterialName = GetQueryString("MaterialName");
			// ReGenerateClientStyleSheet defaults to false when absent. It is passed to
			// MaterialDelete along with MaterialName.
			mReGenerateClientStyleSheet = CommonHelper.ReplaceNullBool(GetQueryString("ReGenerateClientStyleSheet", "false"), false);

			try
			{
				MaterialDelete lMaterialDelete = new MaterialDelete(UserName, ClientImagesLogicalPath, mMaterialName, mReGenerateClientStyleSheet);
				lMaterialDelete.Execute();

				Response.Write("success");
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception lException)
			{
				Response.Write(lException.Message);
			}
		}

		private void PageFrameInitialization()
		{
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render(true));
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render(true));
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
