/*
 * Proxies the editor's video search. It takes searchKey and videoType from the request and sends
 * them as kw and channelId to the item.search method on the host named by the
 * UEditorMovieSearchHost app setting. The downloaded body is returned as UTF-8 text. Any failure,
 * such as a malformed URL or a network error, is answered with the exception message instead, so
 * the client gets text/plain either way.
 */
using System;
using System.Web;
using System.Net;
using System.Text;
using PortalComponent;

namespace Portal.Admin.Resource
{
	/// <summary>
    /// 百度编辑工具显示远程视频
	/// </summary>
	public class UEditorGetMovie : Template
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

            string outData = "";
            try
            {
                // Both values are HTML-encoded before being placed in the query string.
                string keyWord = HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Request["searchKey"]);
                string kwType = HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Request["videoType"]);

                // The configured host is argument {2} and comes first; it must include the scheme,
                // since /v3/gw is appended directly and a relative address makes the Uri
                // constructor throw.
                Uri openUri = new Uri(string.Format("{2}/v3/gw?method=item.search&appKey=myKey&format=json&kw={0}&pageNo=1&pageSize=20&channelId={1}&inDays=7&media=v&sort=s", keyWord, kwType, System.Configuration.ConfigurationSettings.AppSettings["UEditorMovieSearchHost"]));
                System.Net.WebClient wc = new System.Net.WebClient();
                // The request carries the process's default credentials.
                wc.Credentials = System.Net.CredentialCache.DefaultCredentials;
                byte[] pageData = wc.DownloadData(openUri.ToString());
                outData = System.Text.Encoding.UTF8.GetString(pageData);
            }
            catch (Exception ex)
            {
                outData = ex.Message;
            }

            Response.ContentType = "text/plain";
            Response.Write(outData);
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
