/*
 * Renders a page-number bar as HTML: a Previous item, one entry per page from 1 to PageCount, and
 * a Next item, all wrapped in a PortalRoundCornerGrid. Each link's URL is PageNavigationUrl with
 * <%CurrentPage%> replaced by the target page number. The current page is shown as a highlighted
 * span instead of a link. When HighlightPage matches a page, an asterisk is added to that entry.
 * Fewer than two pages yields an empty string.
 */
namespace PortalComponent.UI
{
	using System;
	using System.Text;
	using System.Web;

	using PortalComponent.BL.Portal;
	using PortalComponent.UI.PortalDataPresentation;


	public class Paging : PortalComponentBase
	{
		/// <summary>
		/// Page number to mark with an asterisk; 0 matches no page, since numbering starts at 1.
		/// </summary>
		public int HighlightPage = 0;		
		
		[WebControlFriendlyProperty(false, 2)]
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}
		
		[WebControlFriendlyProperty(false, 3)]		
		public string Width
		{
			get{return mWidth;}
			set{mWidth = value;}
		}
		
		[WebControlFriendlyProperty(false, 4)]		
		public int PageCount
		{
			get{return mPageCount;}
			set{mPageCount = value;}
		}

		[WebControlFriendlyProperty(false, 5)]		
		public int CurrentPage
		{
			get{return mCurrentPage;}
			set{mCurrentPage = value;}
		}
		
		[WebControlFriendlyProperty(false, 6)]		
		public string PageNavigationUrl
		{
			get{return mPageNavigationUrl;}
			set{mPageNavigationUrl = value;}
		}
	
		[WebControlFriendlyProperty(false, 8)]		
		public bool StandAlone
		{
			get{return mStandAlone;}
			set{mStandAlone = value;}
		}

		
		private	string mClientImagesLogicalPath = "";		
		private	string mWidth = "100%";
		private	int mPageCount = 1;
		private	int mCurrentPage = 1;
		private	string mPageNavigationUrl = "";
		private	bool mStandAlone = false;
		
		
		public Paging()
		{
		}

			
		public Paging(string pBaseUrl, string pClientImagesLogicalPath, string pWidth, int pPageCount, string pPageNavigationUrl)
		{
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mWidth = pWidth;
			mPageCount = pPageCount;
			mPageNavigationUrl = pPageNavigationUrl;
		}

		
		public Paging(string pBaseUrl, string pClientImagesLogicalPath, string pWidth, int pPageCount, string pPageNavigationUrl, bool pStandAlone) : this(pBaseUrl, pClientImagesLogicalPath, pWidth, pPageCount, pPageNavigationUrl)
		{
			mStandAlone = pStandAlone;
		}
	

 	//
		// User controls to perform functions
 	//	


		public string Render()
		{
			StringBuilder tHtmlBuilder = new StringBuilder("");
			StringBuilder tPagingButtonOutputBuilder = new StringBuilder("");
			string tNavigationUrl = "";

			// Example: PageCount 3 and CurrentPage 2 give a Previous link to page 1, links for 1
			// and 3 with a span for 2, and a Next link to page 3.
			if (mPageCount >= 2)
			{
				// Build "Previous" navigation
				if (mCurrentPage > 1)
				{
					int tIndex = mCurrentPage - 1;
					// The URL is HTML-escaped before going into the href attribute; the label
					// comes from the resource string.
					tNavigationUrl = mPageNavigationUrl.Replace("<%CurrentPage%>", tIndex.ToString());
					tPagingButtonOutputBuilder.AppendFormat(
						"<a class='GridTitle' href='{0}' style='text-decoration:underline;'>{1}</a>",
						CommonHelper.HtmlEscape(tNavigationUrl), CommonHelper.GetResourceString("Paging_CS_Render_PreviousPage", "上页")
						);
					tPagingButtonOutputBuilder.Append("&nbsp;&nbsp;\n");
				}
				else
				{
					tPagingButtonOutputBuilder.Append(CommonHelper.GetResourceString("Paging_CS_Render_PreviousPage", "上页"));
					tPagingButtonOutputBuilder.Append("&nbsp;&nbsp;\n");
				}
			
				// Build page index navigation
				int h1 = 1;
				int h2 = mPageCount;
				// Every page is listed with no windowing, so a large PageCount produces one entry
				// per page.
				for (int iloop = h1; iloop <= h2; iloop++)
				{
						
					if (iloop != mCurrentPage)
					{
						// Build navigation button
						tNavigationUrl = mPageNavigationUrl.Replace("<%CurrentPage%>", iloop.ToString());
						if (HighlightPage == iloop) 
							tPagingButtonOutputBuilder.AppendFormat(
								"<a class='GridTitle' href='{0}' style='text-decoration:underline;'>{1}*</a>", CommonHelper.HtmlEscape(tNavigationUrl), iloop
								);
						else
							tPagingButtonOutputBuilder.AppendFormat(
								"<a class='GridTitle' href='{0}' style='text-decoration:underline;'>{1}</a>", CommonHelper.HtmlEscape(tNavigationUrl), iloop
								);							
					}
					else
					{
						// Build this index
						if (HighlightPage == iloop)
							tPagingButtonOutputBuilder.AppendFormat("<span class='GridTitleHighlight'>{0}*</span>", iloop);
						else
							tPagingButtonOutputBuilder.AppendFormat("<span class='GridTitleHighlight'>{0}</span>", iloop);
					}
					
					tPagingButtonOutputBuilder.Append("&nbsp;&nbsp;\n");
					
				}

				// Build "Next" navigation
				if (mCurrentPage < mPageCount)
				{
					int tIndex = mCurrentPage + 1;
					tNavigationUrl = mPageNavigationUrl.Replace("<%CurrentPage%>", tIndex.ToString());
					tPagingButtonOutputBuilder.AppendFormat("<a class='GridTitle' href='{0}' style='text-decoration:underline;'>{1}</a>", CommonHelper.HtmlEscape(tNavigationUrl), CommonHelper.GetResourceString("Paging_CS_Render_NextPage", "下页"));
				}
				else
				{
					tPagingButtonOutputBuilder.Append(CommonHelper.GetResourceString("Paging_CS_Render_NextPage", "下页"));
				}


				// render to border or not
				if (!mStandAlone)
				{
					PortalRoundCornerGrid tContentArea = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.Paging, tPagingButtonOutputBuilder.ToString());
					tHtmlBuilder.Append(tContentArea.Render());
				}
				else
				{
					PortalRoundCornerGrid tContentArea = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.PagingSa, tPagingButtonOutputBuilder.ToString());
					tHtmlBuilder.Append(tContentArea.Render());
				}	
				
												
			}
				
			return tHtmlBuilder.ToString();
		}

	}
}
