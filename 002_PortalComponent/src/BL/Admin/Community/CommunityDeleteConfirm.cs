/*
 * Builds the warning page shown before a community tree item is deleted. The constructor only
 * stores the user, base URL, image path, current page, directory and item. Render looks up the
 * item's title through the CommunityTreeSelect procedure for the current culture, then builds a
 * link back to ShowCommunityTree.aspx in Delete mode carrying the directory and item. It passes
 * that link and a localized message to Exclaim, whose rendered markup it returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Threading;
using System.Security.Cryptography;

using PortalComponent.BL.DataAccess;
using PortalComponent.UI;

namespace PortalComponent.BL.Admin.Community
{
	/// <summary>
	/// 社区树条目删除确认类
	/// </summary>
	public class CommunityDeleteConfirm : PortalComponentBase
	{
		// 客户端用到的图片文件的逻辑路径
		private string mClientImagesLogicalPath = "";
		// 社区目录
		private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community; 
		// 社区条目标识
		private int mCommunityItem = 0;
		
		// ************************************* Property

		public string ClientImagesLogicalPath {
			get { return mClientImagesLogicalPath; }
			set { mClientImagesLogicalPath = value; }
		}

		public CommunityDirectoryEnum CommunityDirectory {
			get { return mCommunityDirectory; }
			set { mCommunityDirectory = value; }
		}

		public int CommunityItem {
			get { return mCommunityItem; }
			set { mCommunityItem = value; }
		}

		/// <summary>
		/// 初始化社区树条目删除确认类对象
		/// </summary>
		public CommunityDeleteConfirm () : base ()
		{
			// do nothing
		}

		/// <summary>
		/// 初始化社区树条目删除确认类对象
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pBaseUrl">当前环境上下文中的主目录</param>
		/// <param name="pCommunityDirectory">社区目录</param>
		/// <param name="pCommunityItem">社区条目标识</param>
		/// <param name="pClientImagesLogicalPath">客户端用到的图片文件的逻辑路径</param>
		/// <param name="pThisContextPage">本页面</param>
		public CommunityDeleteConfirm (string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage
		
			,CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem)
		{
			// All inputs are only stored here; nothing is read from the database until Render is
			// called.
			UserName                 = pUserName;
			BaseUrl                  = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			ThisContextPage          = pThisContextPage;
			mCommunityDirectory      = pCommunityDirectory;
			mCommunityItem           = pCommunityItem;
		}

		/// <summary>
		/// 真正的社区树条目删除确认输出方法
		/// </summary>
		/// <returns>真正的社区树条目删除确认输出方法返回社区树条目删除确认输出字符串</returns>
		public string Render ()
		{
			string Result = "";
			try	{
				PortalHashTable DataObj = new PortalHashTable ();
				
				// The directory is sent as its enum name, and the title is looked up for the
				// current thread's culture name.
				DataObj.Add("CommunityDirectory", mCommunityDirectory.ToString());
				DataObj.Add("CommunityItem",      mCommunityItem);
				DataObj.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
					
				ExecuteStoredProcedure StoredProcedureObj = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunityTreeSelect"
				
					,DataObj);
				DataTable v_DataTable = (DataTable) StoredProcedureObj.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);  
				
				string v_Title = "";
				// Without a matching row the title stays empty and the warning still renders. The
				// title is HTML-encoded because it is inserted into the markup of the message.
				if (v_DataTable.Rows.Count >= 1) v_Title = HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(v_DataTable.Rows[0]["Title"].ToString()));
				string v_MenuName = CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage);
				// The confirm link points back to ShowCommunityTree.aspx in Delete mode with the
				// item appended; for example, Forum and 7 add
				// "&CommunityDirectory=Forum&CommunityItem=7" after the URL that carries the menu
				// name.
				string v_RedirectBack = String.Format("{0}&CommunityDirectory={1}&CommunityItem={2}", CommonHelper.AttachMenuContextPageMode2Url("ShowCommunityTree.aspx", v_MenuName, PageModeEnum.Delete), mCommunityDirectory.ToString(), mCommunityItem); 
				// The message joins a lead line, the directory name, the encoded title and a
				// closing question, separated by <br /> breaks. Each piece of text comes from
				// GetResourceString by resource key, with a default text given alongside it.
				Exclaim Exclaim1 = new Exclaim(BaseUrl, mClientImagesLogicalPath, CommonHelper.GetResourceString("CommunityDeleteConfirm_CS_Render_DeleteWarnTitle", "社区树条目删除警告"), String.Format("{0}<br /><br />{1}： {2}<br />{3}： {4}<br/><br/>{5}", CommonHelper.GetResourceString("CommunityDeleteConfirm_CS_Render_DeleteWarnMessageOne", "以下条目即将被删除"), CommonHelper.GetResourceString("CommunityDeleteConfirm_CS_Render_DeleteWarnMessageTwo", "目录"), mCommunityDirectory.ToString(), CommonHelper.GetResourceString("CommunityDeleteConfirm_CS_Render_DeleteWarnMessageThree", "条目"), v_Title, CommonHelper.GetResourceString("CommunityDeleteConfirm_CS_Render_DeleteWarnMessageFour", "您确认这一操作吗？")), v_RedirectBack);
				Result = Exclaim1.Render();	
			} catch (Exception e) {
				throw e;
			}	
				
			return Result;		
		}
	}	
}
