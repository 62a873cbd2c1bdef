/*
 * Runs a knowledge search page. Every PageMode, listed or not, passes through the switch to a
 * single KnowledgeQuery built from the current paging, ordering, mode and print-friendly settings.
 * The inherited Query method handles that query between the open and close frames.
 */
using System;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Page;
using Portal.Admin;

namespace Portal
{
	public class Search : Template
	{
		private void Page_Load(object sender, EventArgs e)
		{
			RemoveCache();

			PageFrameInitialization();
			PageFrameOpen();


			// Each case is empty and breaks, so the switch changes nothing and every mode reaches
			// BusinessLogicQuery.
			switch (Current.PageMode)
			{
					// ArticleFAQItemQueryAdvanced
				case PageModeEnum.ArticleFAQItemQueryAdvanced:
					break;

					// MailingListMessageQueryAdvanced
				case PageModeEnum.MailingListMessageQueryAdvanced:
					break;

					// DiscussionItemQueryAdvanced
				case PageModeEnum.DiscussionItemQueryAdvanced:
					break;

					// FileItemQueryAdvanced
				case PageModeEnum.FileItemQueryAdvanced:
					break;
			}

			BusinessLogicQuery();
			PageFrameClose();
		}

		#region Business Logic Layer

		private void BusinessLogicQuery()
		{
			// Paging and ordering come from Current, the print-friendly flag comes from
			// CurrentBase, and an empty string fills the ninth argument.
			KnowledgeQuery iKnowledgeQuery = new KnowledgeQuery(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, Current.CurrentPage, Current.OrderBy, Current.OrderByOrder, Current.PageMode, "", CurrentBase.PrintFriendly);
			Query(iKnowledgeQuery);
		}

		#endregion
	
		#region Page Frame

		/// <summary>
		/// The scripts are added before PageFrameOpen renders PageOpen.
		/// </summary>
		private void PageFrameInitialization()
		{
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "BufDeleteItems.js"));
		}

		private void PageFrameOpen()
		{
			Response.Write(PageOpen.Render());
		}

		private void PageFrameClose()
		{
			Response.Write(PageClose.Render());
		}

		#endregion

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

			NeedLogin = false;
			NeedAdmin = false;
			NeedAdminEditor = false;
		}

		#endregion
	}
}
