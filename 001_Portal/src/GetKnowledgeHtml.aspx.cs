using System;
using PortalComponent;
using PortalComponent.UI;

namespace Portal
{
	/// <summary>
	/// The source of one content item, with its site links made absolute, for copying (the popup that the content page's "content source" link opens).
	/// </summary>
	public class GetKnowledgeHtml : TemplateBase
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Write(string.Format("<html><body style='margin:0px;'><textarea readonly='readonly' style='width:100%;height:100%;'>{0}</textarea></body></html>",
				System.Web.HttpUtility.HtmlEncode(UIHelper.GetKnowledgeHtml(UserName, GetQueryString("PageDirectoryName"), CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeID"))))));
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			NeedLogin = false;
			NeedAdmin = false;
			NeedAdminEditor = false;
			base.OnInit(e);
		}
		#endregion
	}
}
