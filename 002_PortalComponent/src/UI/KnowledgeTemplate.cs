/*
 * Loads an HTML template for a knowledge page from a folder under a logical path and fills its
 * <%Name%> placeholders with supplied values. The three-argument constructor reads exactly one of
 * NormalMode.htm, TitleMode.htm or DigestMode.htm, chosen by the presentation number. The matching
 * Resolve method must be used afterwards, because the other two template fields stay empty. The
 * two-argument constructor also works out the style sheet location, which StyleSheetRegister turns
 * into a link tag. Both path-building constructors call Server.MapPath and so need a current
 * HttpContext.
 */
namespace PortalComponent.UI
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.IO;
	using System.Text.RegularExpressions;

	using PortalComponent.BL.Portal;

	public class KnowledgeTemplate : PortalComponentBase
	{
		/// <summary>
		/// Physical path of style.css, mapped from StyleSheetEntryLogical. It stays empty with the
		/// parameterless constructor, so StyleSheetRegister then emits nothing.
		/// </summary>
		public string StyleSheetEntry = "";
		public string StyleSheetEntryLogical = "";	

		[WebControlFriendlyProperty(false, 2)]
		public string KnowledgeTemplateLogicalPath
		{
			get{return mKnowledgeTemplateLogicalPath;}
			set{mKnowledgeTemplateLogicalPath = value;}
		}
		
		[WebControlFriendlyProperty(false, 5)]		
		public string Name
		{
			get{return mName;}
			set{mName = value;}
		}

		private	string mNormalModeKnowledgeTemplate = "";
		private	string mTitleModeKnowledgeTemplate = "";
		private	string mDigestModeKnowledgeTemplate = "";
		/// <summary>
		/// Set only by the normal-mode branch of the three-argument constructor, when the loaded
		/// template contains &lt;%RelativeContent%&gt;. CommentsEntryExists does the same for
		/// &lt;%CommentsContent%&gt;.
		/// </summary>
		public bool RelativeEntryExists = false;
		public bool CommentsEntryExists = false;

		private	string mKnowledgeTemplateLogicalPath = "";
		private	string mName = "";

		
		public KnowledgeTemplate()
		{
		}

		public KnowledgeTemplate(string pKnowledgeTemplateLogicalPath, string pName)
		{ 
			mKnowledgeTemplateLogicalPath = pKnowledgeTemplateLogicalPath;
			mName = pName;
			// The logical path and name are joined with no separator, so the path must end with a
			// slash: "/templates/" and "Blue" give "/templates/Blue/style.css".
			StyleSheetEntryLogical = string.Format("{0}{1}/style.css", mKnowledgeTemplateLogicalPath, mName);
			StyleSheetEntry	= HttpContext.Current.Server.MapPath(StyleSheetEntryLogical);
		}

		public KnowledgeTemplate(string pKnowledgeTemplateLogicalPath, string pName, int pPageDirectoryPresentation) : this(pKnowledgeTemplateLogicalPath, pName)
		{ 
			// Presentation 3 loads the digest template, 2 or 4 the title template, and any other
			// value the normal template; only that one field is filled.
			if (pPageDirectoryPresentation == 3)
			{
				string tKnowledgeTemplateFullPath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/DigestMode.htm", mKnowledgeTemplateLogicalPath, mName));
				try
				{
					FileInfo tKnowledgeTemplateFileInfo = new FileInfo(tKnowledgeTemplateFullPath);
					// A missing file leaves the template empty, and any read error is caught below
					// with the same empty result. The Resolve methods then return an empty string.
					if (tKnowledgeTemplateFileInfo.Exists)
					{
						StreamReader tStreamReader = tKnowledgeTemplateFileInfo.OpenText();
						mDigestModeKnowledgeTemplate = tStreamReader.ReadToEnd();
						tStreamReader.Close();
					}
				}
				catch
				{
					mDigestModeKnowledgeTemplate = "";
				}
			}
			else if (pPageDirectoryPresentation == 2 || pPageDirectoryPresentation == 4)
			{
				string tKnowledgeTemplateFullPath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/TitleMode.htm", mKnowledgeTemplateLogicalPath, mName));
				try
				{
					FileInfo tKnowledgeTemplateFileInfo = new FileInfo(tKnowledgeTemplateFullPath);
 					if (tKnowledgeTemplateFileInfo.Exists)
					{
						StreamReader tStreamReader = tKnowledgeTemplateFileInfo.OpenText();
						mTitleModeKnowledgeTemplate = tStreamReader.ReadToEnd();
						tStreamReader.Close();
					}
				}
				catch
				{
					mTitleModeKnowledgeTemplate = "";
				}
			}
			else
			{
				string tKnowledgeTemplateFullPath = HttpContext.Current.Server.MapPath(string.Format("{0}{1}/NormalMode.htm", mKnowledgeTemplateLogicalPath, mName));
				try
				{
					FileInfo tKnowledgeTemplateFileInfo = new FileInfo(tKnowledgeTemplateFullPath);
 					if (tKnowledgeTemplateFileInfo.Exists)
					{
						StreamReader tStreamReader = tKnowledgeTemplateFileInfo.OpenText();
						mNormalModeKnowledgeTemplate = tStreamReader.ReadToEnd();
						tStreamReader.Close();
					}
				}
				catch
				{
					mNormalModeKnowledgeTemplate = "";
				}

				// An empty template sets neither flag.
				if (mNormalModeKnowledgeTemplate.IndexOf("<%RelativeContent%>") != -1) RelativeEntryExists = true;
				if (mNormalModeKnowledgeTemplate.IndexOf("<%CommentsContent%>") != -1) CommentsEntryExists = true;					
			}
		}


 	//
		// User controls to perform functions
 	//


		public string StyleSheetRegister()
		{
			string strResult = "";

			// The link is emitted only when the physical file exists; the href uses the escaped
			// logical path, not the mapped one.
			if (File.Exists(StyleSheetEntry)) strResult = string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\"/>\n", CommonHelper.HtmlEscape(StyleSheetEntryLogical));

			return strResult;
		}


		public string NormalModeKnowledgeTemplateResolve(
			string pTitle, string pAuthor, string pUpdateTime, string pHitCount, string pComments, string pStaticUrl, string pKnowledgeHtml, string pContent,
			string pRelativeTitle, string pRelativeContent, 
			string pCommentsTitle, string pCommentsContent, string pCommentsForm
			)
		{
			string strResult = "";

			try
			{
				string strTemplate = mNormalModeKnowledgeTemplate;

				// When every label input is blank after trimming, the block between <!--Label-->
				// markers is removed before placeholders are filled. The pattern is greedy, so the
				// removal runs from the first marker to the last. A null argument makes Trim
				// throw, and the catch below returns the exception message as the result.
				if (
					pAuthor.Trim().Length == 0 &&
					pUpdateTime.Trim().Length == 0 &&
					pHitCount.Trim().Length == 0 &&
					pComments.Trim().Length == 0 &&
					pStaticUrl.Trim().Length == 0 &&
					pKnowledgeHtml.Trim().Length == 0
					)						
						strTemplate = Regex.Replace(strTemplate, @"<!--Label-->[\s\S]+<!--Label-->", "", RegexOptions.IgnoreCase);

				// The relative block is dropped on blank content alone; pRelativeTitle is not
				// considered.
				if (
					pRelativeContent.Trim().Length == 0
					)						
						strTemplate = Regex.Replace(strTemplate, @"<!--Relative-->[\s\S]+<!--Relative-->", "", RegexOptions.IgnoreCase);

				// The comments block is kept if any of the title, content or form is non-blank.
				if (
					pCommentsTitle.Trim().Length == 0 &&
					pCommentsContent.Trim().Length == 0 &&
					pCommentsForm.Trim().Length == 0
					)						
						strTemplate = Regex.Replace(strTemplate, @"<!--Comments-->[\s\S]+<!--Comments-->", "", RegexOptions.IgnoreCase);
						
				
				// System defined tags
				strResult = 
					strTemplate.
					Replace("<%Title%>", pTitle).
					Replace("<%Author%>", pAuthor).
					Replace("<%UpdateTime%>", pUpdateTime).
					Replace("<%HitCount%>", Convert.ToString(pHitCount)).
					Replace("<%Comments%>", pComments).
					Replace("<%StaticUrl%>", pStaticUrl).
					Replace("<%KnowledgeHtml%>", pKnowledgeHtml).
					Replace("<%Content%>", pContent).
					Replace("<%RelativeTitle%>", pRelativeTitle).
					Replace("<%RelativeContent%>", pRelativeContent).
					Replace("<%CommentsTitle%>", pCommentsTitle).
					Replace("<%CommentsContent%>", pCommentsContent).
					Replace("<%CommentsForm%>", pCommentsForm);
			}

			catch (Exception ex)
			{
				strResult = ex.Message;
			}

			return strResult;
		}

	
	
		public string TitleModeKnowledgeTemplateResolve(string pTitle)
		{
			string strResult = "";

			try
			{
				// Only <%Title%> is filled in the title template.
				strResult = mTitleModeKnowledgeTemplate.Replace("<%Title%>", pTitle);
			}

			catch (Exception ex)
			{
				strResult = ex.Message;
			}

			return strResult;
		}


		public string DigestModeKnowledgeTemplateResolve(string pTitle, string pAuthor, string pUpdateTime, string pHitCount, string pComments, string pStaticUrl, string pKnowledgeHtml, string pContent)
		{
			string strResult = "";

			try
			{
				// Fills the same eight placeholders as the first part of the normal template, with
				// no section removal.
				strResult = mDigestModeKnowledgeTemplate.Replace("<%Title%>", pTitle).Replace("<%Author%>", pAuthor).Replace("<%UpdateTime%>", pUpdateTime).Replace("<%HitCount%>", Convert.ToString(pHitCount)).Replace("<%Comments%>", pComments).Replace("<%StaticUrl%>", pStaticUrl).Replace("<%KnowledgeHtml%>", pKnowledgeHtml).Replace("<%Content%>", pContent);
			}

			catch (Exception ex)
			{
				strResult = ex.Message;
			}

			return strResult;
		}
	}
}
