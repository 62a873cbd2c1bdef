/*
 * Changes a topic's status for a logged-in user and sends the browser back to that topic.
 * Page_Load writes the header, reads TopicID and TopicStatus from the query string, runs
 * TopicStatusSet, then writes the footer; on success the redirect ends the response before the
 * footer, and on failure an error lightbox is placed in the footer instead.
 */
using System;
using PortalComponent;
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
using PortalComponent.UI.Page;

namespace Portal.Community.Forum
{
	/// <summary>
	/// 设置主题状态
	/// URL:/Community/Forum/SetStatusTopic.aspx  -->  设计 设置主题状态(主讲人Web界面)
	/// </summary>
	public class SetStatusTopic :Template
	{
		#region 成员变量  

		/// <summary>
		///	主题.
		/// </summary>
		private int mTopicID = 0;

		/// <summary>
		///	主题状态(精华 违禁 置顶 讨论).
		/// </summary>
		private TopicStatusEnum mTopicStatus = TopicStatusEnum.Elite;

		#endregion		   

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

			mTopicID = CommonHelper.ReplaceNullInt(GetQueryString("TopicID", "0").Trim());
			// TopicID defaults to "0" when absent and TopicStatus to "Elite". Enum.Parse is
			// case-sensitive and throws for a name not in TopicStatusEnum, and since this runs
			// outside the try in BusinessLogicSetStatus such a value does not become an error
			// lightbox.
			mTopicStatus = (TopicStatusEnum) System.Enum.Parse(typeof(TopicStatusEnum), (string) GetQueryString("TopicStatus","Elite"));
		
			//设置主题状态
			BusinessLogicSetStatus();

			//页面框架结束
			PageFrameClose();
		}

		/// <summary>
		/// 设置主题状态
		/// </summary>
		private void BusinessLogicSetStatus() 
		{
			
			try
			{
				TopicStatusSet sender = new TopicStatusSet(
					base.UserName,
					this.mTopicID,
					this.mTopicStatus);

				//2.执行更新.
				sender.Execute();
							
				//4.成功后直接返回到主题浏览界面.
				string strTarget = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowTopic.aspx",ActivePageMenuName,PageModeEnum.InnerUse_ModuleShow), this.mTopicID.ToString());
				// Redirect with endResponse true ends the request by raising ThreadAbortException;
				// the empty catch keeps it out of the general handler, and the runtime re-raises
				// it after the catch, so nothing else is written. For TopicID 42 the target is
				// ShowTopic.aspx in InnerUse_ModuleShow mode ending in "&TopicID=42#UiBookmark".
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(strTarget,this.CurrentBase.PrintFriendly), true);
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				// The back link runs history.go(-2), stepping back two entries in the browser
				// history.
				ErrorReport UIErrorReport = new ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("SetstatusTopic_ASPX_BusinessLogicSetStatus_ErrorTitle", "设置精华，违禁或置顶"),
					e.Message,
					CommonHelper.GetResourceString("SetstatusTopic_ASPX_BusinessLogicSetStatus_ErrorAction", "返回"),
					"javascript:history.go(-2);");
				PageClose.LightboxMessage = UIErrorReport.Render();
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
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "InputValidate.js"));
			PageOpen.JavaScripts.Add(new JavaScript(base.BaseUrl, "Lightbox.js"));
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
			base.OnInit(e);
		}						

		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.NeedLogin=true;
			this.NeedAdmin=false;
			this.NeedAdminEditor=false;			
		}

		#endregion

	}
}
