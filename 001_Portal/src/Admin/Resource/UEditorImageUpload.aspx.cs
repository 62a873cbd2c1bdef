/*
 * Handles an image upload from the editor the way the file upload page does. RandomResourceSave
 * stores the posted file, and the reply is a single-quoted JSON-like object with the saved URL, a
 * title, the original name and a state of SUCCESS or ERROR. The title does not come from the save;
 * it is the pictitle form field echoed back after trimming.
 */
using System;
using PortalComponent;

namespace Portal.Admin.Resource
{
	/// <summary>
    /// 百度编辑工具图片上传
	/// </summary>
	public class UEditorImageUpload : Template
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
				// A failed Execute only sets ERROR; Url and FileName are still read from the
				// object afterwards.
				sResult = "ERROR";				
			}

		    fileUrl = randomResourceSave.Url ;
            fileName = randomResourceSave.FileName;

            var requests = System.Web.HttpContext.Current.Request;
		    var fileTitle = CommonHelper.ReplaceNullString(requests.Form["pictitle"]).Trim();
  
            //使用百度编辑器的返回格式：
            //{{'url':'{0}','title':'{1}','original':'{2}','state':'{3}'}}
            //SUCCESS
		    var json = string.Format("{{'url':'{0}','title':'{1}','original':'{2}','state':'{3}'}}", fileUrl, fileTitle, fileName, sResult);
            Response.ContentType = "text/plain";
            Response.Write(json);
		}

	    /// <summary>
	    /// Unlike the file upload page, initialization here sets no AuthenticationTicket cookie; it
	    /// only wires Page_Load and requires login and admin-editor rights.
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

			NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
		}
		#endregion
	}
}
