/*
 * Serves the forum topic search page: each load clears caching, registers the client scripts,
 * writes the page header, runs one branch chosen by the request's page mode and finally writes the
 * page footer. Delete and Confirm hand the work to the inherited delete helpers, the query branch
 * builds a TopicQuery that may include moderator topics, and every other mode renders the search
 * form. The form branch writes no error text itself; it loads an error report into PageClose,
 * which reaches the browser only because PageFrameClose runs after the branch.
 */
using System;
using PortalComponent;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using Portal.Module;
using Portal.Community;
using PortalComponent.UI;
using PortalComponent.BL.Community.Forum;
using PortalComponent.UI.Community.Forum;

namespace Portal.Community.Forum
{
	/// <summary>
	/// 查询主题.
	/// URL:/Community/Forum/QuerySubject.aspx  -->  设计.查询主题(主讲人Web界面)
	/// </summary>
	public class QueryTopic :Template
	{
		#region 事件句柄

		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{		
			//没有使用Caching，用于强制刷新当前页
			RemoveCache();
			
			//页面框架初始化.
			PageFrameInitialization();
			
			//页面框架开始
			PageFrameOpen();

			//分界.
			switch(this.Current.PageMode)
			{
				case PageModeEnum.Delete :					
					//1.数据批量删除(BufDeleteItems.js).
					BusinessLogicDelete();
					break;
				case PageModeEnum.Confirm :
					//2.确认删除(BufDeleteItems.js).
					BusinessLogicConfirm();
					break;
				// Unknown and the editor preview are grouped with Query, so those requests list
				// results; only InnerUse_ModuleShow and unlisted modes show the search form.
				case PageModeEnum.Query :
				case PageModeEnum.Unknown :
				case PageModeEnum.InnerUse_Editor_PreView :
					//3.查询.
					BusinessLogicQuery();
					break;
				case PageModeEnum.InnerUse_ModuleShow :
				default:
					//7.用户界面.
					UserInterFace();
					break;
			}

			//页面框架结束
			PageFrameClose();
		}

		/// <summary>
		/// 数据库操作：删除.
		/// </summary>
		private void BusinessLogicDelete()
		{			
			TopicDelete sender = new TopicDelete(base.UserName, base.ThisContextPage);
			DeleteFromQuery(sender);
		}

		/// <summary>
		/// 确认删除.
		/// </summary>
		private void BusinessLogicConfirm()
		{
			DeleteFromQueryConfirm();
		}

		/// <summary>
		/// 数据库操作处理：查询.
		/// </summary>
		private void BusinessLogicQuery()
		{
			// Moderator rights: the forum ID text is looked up among the comma-separated
			// ModeratorForums, and a user with UserAdmin equal to 1 qualifies regardless. Example:
			// ModeratorForums "3,7" with ForumID 7 splits to {"3","7"}, finds "7" and sets the
			// flag true; ForumID 4 with UserAdmin 0 leaves it false.
			bool HasAdminSelfTopics = false;
			string forumid = this.Current.ForumID.ToString();
			string ForumList = base.ModeratorForums;
			if (CommonHelper.StringInArrayString(forumid, ForumList.Split( ',' )) || (base.UserAdmin == 1)) 
				HasAdminSelfTopics = true;

			else 
				HasAdminSelfTopics = false;
			
			// TopicQuery receives paging and sort state from Current, the request's own page mode,
			// an empty string, the forum, the moderator flag and the print-friendly setting; Menu
			// is set on it before the inherited Query runs it.
			TopicQuery sender = new TopicQuery(base.UserName, base.BaseUrl, base.ThisContextPage, base.ClientImagesLogicalPath, this.Current.CurrentPage, this.Current.OrderBy, this.Current.OrderByOrder, this.Current.PageMode, "",this.Current.ForumID,HasAdminSelfTopics,base.CurrentBase.PrintFriendly);
			sender.Menu=Menu;
			Query(sender);
		}

		#endregion
		
		#region 用户界面

		/// <summary>
		/// 用户界面：列表.
		/// </summary>		
		private void UserInterFace()
		{
			try
			{

				StringBuilder sb = new StringBuilder("");

                TopicUI UI1 = new TopicUI(base.UserName, base.BaseUrl, base.ClientImagesLogicalPath, this.Current.ForumID);
                              
				//查询的表单
				SubmitButton UI2 = new SubmitButton(
					base.BaseUrl,
					new String[,]{ {"submitQueryTopic", CommonHelper.GetResourceString("QueryTopic_ASPX_SubmitButtonCaption","搜索")} },
					"width='100%' border='0' cellspacing='0' cellpadding='0'"
					);
                                              
				// The form posts back to this page in Query mode with the forum carried along; the
				// & separator relies on the URL from AttachPageMode2Url already having a query
				// string. For ForumID 5 the URL ends in "&ForumID=5#UiBookmark" before the
				// print-friendly setting is attached.
				string strPostUrl = string.Format("{0}&ForumID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(base.ThisContextPage, PageModeEnum.Query), this.Current.ForumID);
				strPostUrl = CommonHelper.AttachPrintFriendly2Url(strPostUrl,this.CurrentBase.PrintFriendly);					
				sb.AppendFormat("<form name='formQueryTopic' id='formQueryTopic' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(strPostUrl));
				sb.Append(UI1.Render(PageModeEnum.Query));
				sb.Append(UI2.Render());				
				sb.Append("</form>\n\n");

				//输出用户界面.
				Response.Write(sb.ToString());
			}
			catch (Exception e)
			{
				// Nothing is written here on failure; the report goes into PageClose as an error
				// lightbox and is shown when PageFrameClose renders the footer.
				ErrorReport UI = new ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("QueryTopic_ASPX_UserInterfaceErrorTitle", "搜索主题"),
					e.Message);
				PageClose.LightboxMessage = UI.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
		}

		#endregion												   

		#region 页面框架整体结构

		/// <summary>
		/// 页面框架初始化.
		/// </summary>
		private void PageFrameInitialization()
		{
			//客户端脚本.			
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "BufDeleteItems.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}
		
		/// <summary>
		/// 页面框架开始.
		/// </summary>
		private void PageFrameOpen()
		{
			Response.Write(this.PageOpen.Render());
		}

		/// <summary>
		/// 页面框架结束.
		/// </summary>
		private void PageFrameClose()
		{					
			//页面框架结束.
			Response.Write(this.PageClose.Render());
		}

		#endregion
		
		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
		/// <param name="e">
		/// 一个包含事件数据的 System.EventArgs。
		/// </param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler and the flags that
			// let anonymous visitors search are in place when the base init runs.
			base.OnInit(e);
		}						

		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.NeedLogin=false;
			this.NeedAdmin=false;
			this.NeedAdminEditor=false;			
		}

		#endregion
	}
}
