/*
 * Renders the public content page from query-string values (tag, year and month, item id, keyword,
 * comment page) through a KnowledgeGet, adding the optional custom templates and the scripts the
 * page needs. The page head is written first. Then a Save, Delete or BatchDelete page mode saves
 * or deletes a comment and adjusts the comment page before the content is rendered, so the output
 * shows the result.
 */
using System;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Page;

namespace Portal
{
	/// <summary>
	/// The content page that the friendly content URLs are rewritten to: a page directory, a tag, a month or one item with its comments.
	/// </summary>
	public class GetKnowledge : TemplateBase
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The item id is read once and shared by the content view and the comment save.
			int lKnowledgeID = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeID"));
			KnowledgeGet kg = new KnowledgeGet(UserName, BaseUrl, ThisContextPage, WholeUrl, ClientImagesLogicalPath, ResourceLogicalPath, Menu, ActivePageMenuName, GetQueryString("Tag"),
				CommonHelper.ReplaceNullInt(GetQueryString("TimeTagYear")), CommonHelper.ReplaceNullInt(GetQueryString("TimeTagMonth")), lKnowledgeID, GetQueryString("Keyword"), CurrentBase.CurrentPage, CurrentBase.PrintFriendly);
			kg.KnowledgeTemplateLogicalPath = KnowledgeTemplateLogicalPath; // 自定义模板
			// Comment paging starts on page 1 unless the query string names another page.
			kg.CommentsCurrentPage = CommonHelper.ReplaceNullInt(GetQueryString("CommentsCurrentPage"), 1);
			PageOpen.KnowledgeTemplates = kg.GetKnowledgeTemplates(); // 开放模板文件名
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
			if (Menu.ActivePageMenu.jQuery) PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "jQuery.js"));
			PageOpen.FastTag = true;
			// The head is written before the try, so it reaches the response even when the comment
			// action or the content rendering fails.
			Response.Write(PageOpen.Render());
			try
			{
				switch (CurrentBase.PageMode)
				{
					case PageModeEnum.Save: // 发表评论
						KnowledgeCommentsSave lSave = new KnowledgeCommentsSave(UserName, Menu, lKnowledgeID);
						lSave.Execute();
						kg.CommentsCaptchaValid = lSave.CommentsCaptchaValid;
						// A save that passes the captcha moves the view to the page count the save
						// reports, which is the last comments page.
						if (lSave.CommentsCaptchaValid) kg.CommentsCurrentPage = lSave.CommentsPageCount;
						break;
					case PageModeEnum.Delete: // 删除评论
					case PageModeEnum.BatchDelete:
						KnowledgeCommentsDelete lDelete = new KnowledgeCommentsDelete(UserName, CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeCommentsID")));
						lDelete.PageMode = CurrentBase.PageMode;
						lDelete.Execute();
						// A delete can remove the last page. Viewing page 5 when only 4 pages
						// remain clamps the view to 4.
						kg.CommentsCurrentPage = Math.Min(kg.CommentsCurrentPage, lDelete.CommentsPageCount);
						break;
				}
				Response.Write(kg.Render());
			}
			catch (Exception ex)
			{
				// Any failure becomes an error lightbox in the closing part, and that closing part
				// is written in every case.
				PageClose.LightboxMessage = new ErrorReport(BaseUrl, ClientImagesLogicalPath, "页面输出", ex.Message).Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Confirm;
			}
			Response.Write(PageClose.Render());
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			// Anonymous visitors may view the page, since no login, admin or editor rights are
			// required.
			NeedLogin = false;
			NeedAdmin = false;
			NeedAdminEditor = false;
			base.OnInit(e);
		}
		#endregion
	}
}
