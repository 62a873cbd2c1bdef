/*
 * Handles a file upload from the editor. RandomResourceSave stores the posted file under
 * RandomResourceLogicalPath, and the reply is a single-quoted JSON-like object with the saved URL,
 * file type, original name and a state of SUCCESS or ERROR. During initialization the posted
 * AuthenticationTicket form field is copied into this request's cookies under the same name.
 */
using System;
using PortalComponent;

namespace Portal.Admin.Resource
{
	/// <summary>
    /// 百度编辑工具文件上传
	/// </summary>
	public class UEditorFileUpload : Template
	{
		#region Web 窗体设计器生成的代码

		/// <summary>
		/// 关联事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
		    this.RemoveCache();

            string fileUrl = "";
            string fileType = "";
            string fileName = "";
            string sResult = "SUCCESS";

            var randomResourceSave = new PortalComponent.BL.Admin.Resource.RandomResourceSave(
                UserName,
                RandomResourceLogicalPath) ;

            try
			{
                randomResourceSave.Execute();
                sResult = "SUCCESS";
			}
			catch
			{
				// A failed Execute only changes the state; Url, FileType and FileName are still
				// read from the object afterwards.
				sResult = "ERROR";				
			}

		    fileUrl = randomResourceSave.Url ;
            fileType = randomResourceSave.FileType ;
		    fileName = randomResourceSave.FileName;
            
            //使用百度编辑器的返回格式：
            //{{'url':'{0}','fileType':'{1}','original':'{2}','state':'{3}'}}
            //SUCCESS
		    var json = string.Format("{{'url':'{0}','fileType':'{1}','original':'{2}','state':'{3}'}}", fileUrl, fileType, fileName, sResult);
            Response.ContentType = "text/plain";
            Response.Write(json);
		}

	    /// <summary>
	    /// InitializeComponent, run before base.OnInit, rebuilds the AuthenticationTicket cookie
	    /// from the form field with an expiry of CookieExpireInMinute minutes, 480 being passed as
	    /// the fallback, then requires login and admin-editor rights.
	    /// </summary>
	    override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

            // 使用表单获取认证加密串
            var context = System.Web.HttpContext.Current;
            var request = context.Request;
            var authenticationTicket = CommonHelper.ReplaceNullString(request.Form["AuthenticationTicket"]).Trim();

            var authenticationCookies = new System.Web.HttpCookie("AuthenticationTicket", authenticationTicket);
            authenticationCookies.Expires = System.DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption("CookieExpireInMinute"), 480));
            request.Cookies.Set(authenticationCookies);

			NeedLogin = true;
			NeedAdmin = false;
			NeedAdminEditor = true;
		}
		#endregion
	}
}
