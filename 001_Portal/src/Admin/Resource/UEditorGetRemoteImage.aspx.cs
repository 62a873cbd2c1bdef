using System;
using System.Collections;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using PortalComponent;
using System.Net;
using System.IO;

namespace Portal.Admin.Resource
{
    /// <summary>
    /// 百度编辑工具抓取远程图片
    /// </summary>
    public class UEditorGetRemoteImage : Template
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
            string[] allowFileType = new string[] { ".gif", ".png", ".jpg", ".jpeg", ".bmp" };
            // maxSize is in kilobytes: the check below compares ContentLength with 3000 * 1024 =
            // 3,072,000 bytes.
            int maxSize = 3000;
            string fetchUrl = HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Request["upfile"]);
            // HtmlEncode turned each & into &amp;; restoring them keeps query strings in the
            // fetched URLs intact.
            fetchUrl = fetchUrl.Replace("&amp;", "&");
            // The split ignores case, so UE_SEPARATE_UE also separates URLs.
            string[] surl = Regex.Split(fetchUrl, "ue_separate_ue", RegexOptions.IgnoreCase);
            ArrayList tempNameList = new ArrayList();

            System.Net.WebClient wc = new System.Net.WebClient();
            try
            {
                string curFetchUrl = "";
                for (int i = 0; i <= surl.Length - 1; i++)
                {
                    curFetchUrl = surl[i];

                    //http开头验证
                    if (!curFetchUrl.Trim().ToLower().StartsWith("http://"))
                        tempNameList.Add("not a http url!");

                    //扩展名验证
                    else if (Array.IndexOf(allowFileType, Path.GetExtension(curFetchUrl).Trim().ToLower()) == -1)
                        tempNameList.Add("not a image url!");
                    else
                    {

                        // ResponseUri is the address after any redirects, so the scheme test below
                        // rejects a URL that ended up off http.
                        HttpWebResponse wr = (HttpWebResponse)WebRequest.Create(curFetchUrl).GetResponse();

                        //真实性验证
                        if (wr.ResponseUri.Scheme.ToLower().Trim() != "http")
                            tempNameList.Add("not a real http resource!");

                        //文件大小验证
                        else if (wr.ContentLength > (maxSize * 1024))
                            tempNameList.Add("file over size!");

                        //连接标识验证
                        else if (((int)wr.StatusCode) != 200)
                            tempNameList.Add("dead link!");

                        //文件类型验证
                        else if (wr.ContentType.IndexOf("image") == -1)
                            tempNameList.Add("not a real image!");
                        else
                        {
                            // The response is closed and the image is fetched a second time by
                            // WebClient, straight to disk.
                            wr.Close();

                            // The folder name is year-month-day with month and day padded to two
                            // digits; month 3, for example, gives "03".
                            string sYear = string.Format("{0:####}-{1:0#}-{2:0#}", DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                            string relativeFolder = string.Format("{0}{1}", serverFolder, sYear);
                            // MapPath turns the relative folder into a disk path, and the folder
                            // is created on its first use.
                            string absoluteFolder = System.Web.HttpContext.Current.Server.MapPath(relativeFolder);
                            if (!System.IO.Directory.Exists(absoluteFolder))
                                System.IO.Directory.CreateDirectory(absoluteFolder);

                            // A new GUID plus the source extension gives each copy its own name,
                            // so equal remote file names do not collide.
                            string fileName = string.Format("{0}{1}", Guid.NewGuid(), Path.GetExtension(curFetchUrl));
                            wc.DownloadFile(curFetchUrl, string.Format(@"{0}\{1}", absoluteFolder, fileName));
                            // The client gets the relative web path joined with "/", not the disk
                            // path.
                            tempNameList.Add(string.Format("{0}/{1}", relativeFolder, fileName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message of the exception that stops the loop becomes one more entry.
                tempNameList.Add(ex.Message);
            }
            finally
            {
                // The WebClient is disposed whether or not the loop completed.
                wc.Dispose();
            }

            // url carries the joined results, srcUrl echoes the separator-joined input, and tip is
            // the fixed text success!.
            string json = string.Format("{{url:'{0}',tip:'success!',srcUrl:'{1}'}}", ConverToString(tempNameList), fetchUrl);
            Response.ContentType = "text/plain";
            Response.Write(json);
        }

        /// <summary>
        /// Puts ue_separate_ue between entries and none at the end: ["a","b"] gives
        /// "aue_separate_ueb", one entry gives itself, and an empty list gives "".
        /// </summary>
        private String ConverToString(ArrayList pArrayListTempName)
        {
            StringBuilder sbTemp = new StringBuilder("");
            for (int i = 0; i <= pArrayListTempName.Count - 1; i++)
            {
                if (i == pArrayListTempName.Count - 1)
                    sbTemp.AppendFormat("{0}", pArrayListTempName[i]);
                else
                    sbTemp.AppendFormat("{0}ue_separate_ue", pArrayListTempName[i]);
            }
            return sbTemp.ToString();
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
