/*
 * Lists forum topics as a task list and handles batch deletion from that list. Page_Load frames
 * the output with header and footer and dispatches on page mode: Delete runs TopicDelete through
 * the inherited DeleteFromQuery, Confirm and Top go to the delete confirmation, and every other
 * mode runs the list query. Unlike the search page, no form is rendered; each request outside the
 * delete steps goes straight to the query.
 */
using System;
using PortalComponent;
using System.Data;
using System.Data.SqlClient;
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
	/// TopicTaskList 的摘要说明。
	/// </summary>
	public class TopicTaskList : Template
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
				// Top is handled exactly like Confirm, so a post carrying Top mode lands on the
				// delete confirmation.
				case PageModeEnum.Top : // the list form's post (Query)
					//2.确认删除(BufDeleteItems.js).
					BusinessLogicConfirm();
					break;
				case PageModeEnum.TaskList :
				case PageModeEnum.Unknown :
				case PageModeEnum.InnerUse_Editor_PreView :
				// The listed cases and default reach the same call, so any mode not matched above
				// shows the list.
				default:
					//7.用户界面.
					BusinessLogicTaskList();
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
		private void BusinessLogicTaskList()
		{
			// The moderator flag is computed as on the search page: true when the forum ID appears
			// in the comma-separated ModeratorForums or UserAdmin is 1; for ModeratorForums "2"
			// and ForumID 2 it is true.
			bool HasAdminSelfTopics = false;
			string forumid = this.Current.ForumID.ToString();
			string ForumList = base.ModeratorForums;
			if (CommonHelper.StringInArrayString(forumid, ForumList.Split( ',' )) || (base.UserAdmin == 1)) 
				HasAdminSelfTopics = true;

			else 
				HasAdminSelfTopics = false;
			
			// The page mode passed to TopicQuery is fixed to TaskList, whatever mode the request
			// carried.
			TopicQuery sender = new TopicQuery(base.UserName, base.BaseUrl, base.ThisContextPage, base.ClientImagesLogicalPath, this.Current.CurrentPage, this.Current.OrderBy, this.Current.OrderByOrder, PageModeEnum.TaskList, "",this.Current.ForumID,HasAdminSelfTopics,base.CurrentBase.PrintFriendly);
			sender.Menu=Menu;
			Query(sender);
		}		

		#endregion		

		#region 页面框架初始化

		/// <summary>
		/// 页面框架初始化.
		/// </summary>
		private void PageFrameInitialization()
		{
			//客户端脚本.			
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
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
			// No login is required, so anonymous visitors reach the list; InitializeComponent sets
			// that before base.OnInit.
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
