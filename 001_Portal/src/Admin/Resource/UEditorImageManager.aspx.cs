/*
 * Lists stored images for the editor's image browser. With action equal to get, in any case and
 * ignoring surrounding spaces, it looks one folder level below RandomResourceLogicalPath, such as
 * the dated folders UEditorGetRemoteImage creates. It returns each image's relative path followed
 * by ue_separate_ue, including after the last one. Any other action returns an empty body.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using PortalComponent;

namespace Portal.Admin.Resource
{
	/// <summary>
    /// 百度编辑工具文件浏览
	/// </summary>
    public class UEditorImageManager : Template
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

            string serverFolder = RandomResourceLogicalPath;
		    string[] allowFileType = new string[] {".gif", ".png", ".jpg", ".jpeg", ".bmp"};

            string action = HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Request["action"]);
		    StringBuilder sbTemp = new StringBuilder("");

            if (action.Trim().ToLower() == "get")
            {
                DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath(serverFolder));
                if (di.Exists)
                {
                    // Files directly in the root folder or in deeper subfolders are not listed.
                    foreach (DirectoryInfo eDir in di.GetDirectories())
                        if (eDir != null && eDir.Exists)
                        {
                            // Array.IndexOf compares exactly, so an upper-case extension such as
                            // .JPG is skipped.
                            foreach (FileInfo eFile in eDir.GetFiles())
                                if (Array.IndexOf(allowFileType, eFile.Extension) != -1)
                                    sbTemp.AppendFormat("{0}{1}/{2}ue_separate_ue", serverFolder, eDir.Name, eFile.Name);
                        }
                }
            }
            
            Response.ContentType = "text/plain";
            Response.Write(sbTemp.ToString());
		}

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
