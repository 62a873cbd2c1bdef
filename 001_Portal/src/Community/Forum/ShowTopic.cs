/*
 * Shows one forum topic with a reply form and saves replies posted from it. Page_Load reads
 * TopicID and an optional Keyword from the query string, then either saves a reply in Save mode
 * and redirects back to the same topic, or renders the topic for any other mode. Header and footer
 * framing wrap both paths, and failures are reported through an error lightbox placed in
 * PageClose, which PageFrameClose writes last.
 */
using System;
using System.Text;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.Community.Forum;
using PortalComponent.UI;
using PortalComponent.UI.Community.Forum;

namespace Portal.Community.Forum
{
	/// <summary>
	/// 显示主题.
	/// URL:/Community/Forum/ShowTopic.aspx  -->  设计.显示主题(主讲人Web界面)
	/// </summary>
	public class ShowTopic :Template
	{
		#region 成员变量  

		/// <summary>
		///	主题.
		/// </summary>
		private int mTopicID = 0;

		/// <summary>
		///	查询的关键字.
		/// </summary>
		private string mKeyword = "";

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

			//取得主题ID.
			mTopicID = CommonHelper.ReplaceNullInt(GetQueryString("TopicID"));
			mKeyword = CommonHelper.ReplaceNullString(GetQueryString("Keyword"));

			//分界.
			switch(this.Current.PageMode)
			{
				case PageModeEnum.Save :					
					//1.保存.
					BusinessLogicSave();
					break;
				case PageModeEnum.InnerUse_ModuleShow :
				default:
					//2.用户界面.
					UserInterFace();
					break;
			}

			//页面框架结束
			PageFrameClose();
		}

		/// <summary>
		/// 保存新帖.
		/// </summary>
		private void BusinessLogicSave() 
		{			
			try
			{
			
				// FollowUpSave is tied to the posting user, the community attachment folder and
				// the topic being answered.
				FollowUpSave sender = new FollowUpSave(
					base.UserName, 
					base.CommunityAttachmentLogicalPath, 
					this.mTopicID);
				sender.Execute();
								
				//4.成功后直接返回到主题浏览界面.
				string strTarget = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(base.ThisContextPage, PageModeEnum.InnerUse_ModuleShow), this.mTopicID);
				// After saving, the browser is sent to this page in InnerUse_ModuleShow mode for
				// the same topic, so reloading the result issues a plain request instead of
				// posting the reply again. For TopicID 42 the target ends in
				// "&TopicID=42#UiBookmark".
				Response.Redirect(CommonHelper.AttachPrintFriendly2Url(strTarget,this.CurrentBase.PrintFriendly));
			}
			catch (Exception e)
			{
				ErrorReport UIErrorReport = new ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("ShowTopic_ASPX_SaveErrorTitle","回复"),
					e.Message);
				PageClose.LightboxMessage = UIErrorReport.Render();
				PageClose.LightboxOn = true;
				PageClose.LightboxType = LightboxTypeEnum.Error;
			}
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

				TopicShow UI1 = null;
				// A keyword that is empty or only whitespace selects the constructor without a
				// keyword, so a missing and a blank Keyword behave the same.
				if (mKeyword.Trim().Length>0)
					UI1 = new TopicShow(base.UserName, base.BaseUrl, base.ThisContextPage, base.ClientImagesLogicalPath, this.mTopicID, this.mKeyword);
				else
					UI1 = new TopicShow(base.UserName, base.BaseUrl, base.ThisContextPage, base.ClientImagesLogicalPath, this.mTopicID);

                // Render runs before TopicExist is read; the rendered text is written only when
                // the topic exists, otherwise a not-found message replaces the whole form.
                string strMessage = UI1.Render();

				if (UI1.TopicExist)
				{
					// Users who may not reply still see the form, but its submit button is
					// rendered disabled.
					bool bCanFollowUpTopic=UIHelper.UserCanFollowUpTopic(base.UserName,this.mTopicID);
					bool isDisabled=!bCanFollowUpTopic;
					SubmitButton UI3 = new SubmitButton(
						base.BaseUrl,
						new String[,]{ {"submitFollowUpSave", CommonHelper.GetResourceString("ShowTopic_ASPX_SubmitButtonCaption","回复")} },
						"width='100%' border='0' cellspacing='0' cellpadding='0'",
						isDisabled
						);

					string strPostUrl = string.Format("{0}&TopicID={1}#UiBookmark", CommonHelper.AttachPageMode2Url(base.ThisContextPage,PageModeEnum.Save), this.mTopicID);
					strPostUrl = CommonHelper.AttachPrintFriendly2Url(strPostUrl,this.CurrentBase.PrintFriendly);					
					// Multipart encoding lets the reply form carry file fields, matching the
					// attachment folder that FollowUpSave receives; the action posts back to this
					// page in Save mode.
					sb.AppendFormat("<form enctype='multipart/form-data' name='formFollowUpSave' id='formFollowUpSave' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(strPostUrl));
					sb.Append(strMessage);					
					sb.Append(UI3.Render());				
					sb.Append("</form>\n\n");

					//输出用户界面.
					base.Response.Write(sb.ToString());
				}
				else
					base.Response.Write(string.Format("<br /><br />{0}",CommonHelper.GetResourceString("ShowTopic_ASPX_TopicLostMessage","该主题不存在，可能已经被删除。")));
			}
			catch (Exception e)
			{
				// Errors while building the view become an error lightbox in PageClose instead of
				// page output.
				ErrorReport UI = new ErrorReport(
					base.BaseUrl,
					this.ClientImagesLogicalPath,
                    CommonHelper.GetResourceString("ShowTopic_ASPX_UserInterfaceErrorTitle","显示主题"),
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
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));			
			PageOpen.JavaScripts.Add(new PortalComponent.UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
		}
		
		/// <summary>
		/// 页面框架开始.
		/// </summary>
		private void PageFrameOpen()
		{
			//允许HTML编辑.
			PageOpen.HtmlEdit = 1;			
			
			//允许转化绝对URL.
			this.PageOpen.Convert_urls = true;
			// HtmlEdit and Convert_urls are set on PageOpen before it is rendered; EmailTo sets
			// Convert_urls to false instead.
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
			this.NeedLogin=false;
			this.NeedAdmin=false;
			this.NeedAdminEditor=false;			
		}

		#endregion
	}
}
