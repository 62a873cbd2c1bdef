/*
 * Serves as the base page for the portal. OnInit loads options if needed, sets the thread culture,
 * reads the authentication cookie into the user fields, and builds Menu, PageOpen and PageClose.
 * It then runs CheckLogin, which may redirect to the login page or end the response, and finally
 * hands the user data to Menu and builds it. The Writable path properties pair a logical URL under
 * BaseUrl with a physical folder under BasePhysicalPath. The delete and query helpers post forms
 * or redirect with PageMode values, and they report errors through PageClose's lightbox, so they
 * need OnInit to have run first.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Threading;
using System.Globalization;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.BL;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;

namespace Portal
{
	public class TemplateBase : System.Web.UI.Page
	{
        public PortalCookie PortalCookie = new PortalCookie();
        /// <summary>
        /// 当前URL为 /Admin/Default.aspx，判断是否在Admin目录下，是，则使用相应的访问权限限制，否则，当作模块处理。
        /// </summary>
        public CurrentBase CurrentBase = new CurrentBase();          

		/// <summary>
		/// PageClose and PageOpen stay null until InitializeComponent creates them. The delete,
		/// query and CheckLogin error paths all write lightbox fields on PageClose.
		/// </summary>
		public PageClose PageClose;
		public PageOpen PageOpen;       
        /// <summary>
        /// Built in InitializeComponent and given the user data after CheckLogin. UserRole reads
        /// its ActiveMainMenu.
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu;

        /// <summary>
        /// Defaults to true and is read by CheckLogin during OnInit, so a derived page must change
        /// it earlier, for example in its constructor. When it is false and there is no ticket, the
        /// connection string falls back to the built-in one.
        /// </summary>
        bool mNeedLogin = true;
        public bool NeedLogin
        {
            get { return mNeedLogin; }
            set { mNeedLogin = value; }
        }

        /// <summary>
        /// Defaults to true, so a logged-in user whose UserAdmin is 0 gets an error box and the
        /// response ends. A page open to ordinary users must clear both this flag and
        /// NeedAdminEditor.
        /// </summary>
        bool mNeedAdmin = true;
        public bool NeedAdmin
        {
            get { return mNeedAdmin; }
            set { mNeedAdmin = value; }
        }

        /// <summary>
        /// Checked only after the NeedAdmin test passes. A value of 0 in mUserAdminEditor blocks
        /// the page while this flag is true.
        /// </summary>
        bool mNeedAdminEditor = true;
        public bool NeedAdminEditor
        {
            get { return mNeedAdminEditor; }
            set { mNeedAdminEditor = value; }
        }

        /// <summary>
        /// The getter has a side effect: a valid ticket fills the connection string, user name,
        /// password, roles, both admin flags and ModeratorForums. Any other outcome returns null
        /// and leaves those fields as they were.
        /// </summary>
        public FormsAuthenticationTicket AuthenticationTicket
        {
            get
            {
                try
                {
                    //——%1=连接字符串
                    //——%2=角色列表，逗号分隔
                    //——%3=是否系统管理员
                    //——%4=是否编辑管理员
                    //——%5=论坛管理_版主（逗号分隔）
                    HttpCookie lCookie = Request.Cookies[CookieName.AuthenticationTicket.ToString()];
                    // A missing cookie, a failed decrypt, an expired ticket or too few fields all
                    // return null. Any exception thrown along the way is also turned into null by
                    // the catch.
                    if (lCookie != null)
                    {
                        FormsAuthenticationTicket lFormsAuthenticationTicket = FormsAuthentication.Decrypt(lCookie.Value);
                        if (lFormsAuthenticationTicket != null && !lFormsAuthenticationTicket.Expired)
                        {
                            // UserData is split on '|' in this order: connection string, roles,
                            // admin flag, editor flag, forums. For example, "cs|a,b|1|0|3,5" gives
                            // roles "a,b", UserAdmin 1, UserAdminEditor 0 and forums "3,5".
                            string[] lDecryptString = lFormsAuthenticationTicket.UserData.Split(new char[] { '|' });
                            // With fewer than five parts the ticket is rejected. Parts after the
                            // fifth are ignored.
                            if (lDecryptString.Length >= 5)
                            {
                                mConnectionString = lDecryptString[0];
                                // The user name and password are not stored as separate fields in
                                // the ticket; they are read back out of the connection string's
                                // UserID and Password settings.
                                mUserName = CommonHelper.ConnectionStringSetting(mConnectionString, ConnectionStringSettingEnum.UserID);
                                mPassword = CommonHelper.ConnectionStringSetting(mConnectionString, ConnectionStringSettingEnum.Password);
                                mUserRoles = lDecryptString[1];
                                // Both admin flags go through CommonHelper.ReplaceNullInt.
                                // CheckLogin only tests them for 0.
                                mUserAdmin = CommonHelper.ReplaceNullInt(lDecryptString[2]);
                                mUserAdminEditor = CommonHelper.ReplaceNullInt(lDecryptString[3]);
                                mModeratorForums = lDecryptString[4];
                                return lFormsAuthenticationTicket;
                            }
                            else { return null; }
                        }
                        else { return null; }
                    }
                    else { return null; }
                }
                catch
                {
                    return null;
                }
            }
            // The setter writes only the response cookie and fills none of the user fields.
            // Exceptions are swallowed, so a failed write is silent.
            set
            {
                try
                {
                    FormsAuthenticationTicket lFormsAuthenticationTicket = value;
                    if (lFormsAuthenticationTicket != null)
                    {
                        string lFormsAuthenticationCookieValue = FormsAuthentication.Encrypt(lFormsAuthenticationTicket);
                        HttpCookie lCookie = new HttpCookie(CookieName.AuthenticationTicket.ToString(), lFormsAuthenticationCookieValue);
                        // The lifetime comes from the CookieExpireInMinute option. If
                        // ReplaceNullInt falls back, it is 8 * 60 = 480 minutes.
                        lCookie.Expires = DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption(OptionName.CookieExpireInMinute.ToString()), 8 * 60));
                        Response.Cookies.Add(lCookie); //cookie制作
                    }
                    else
                    {
                        // Setting the expiry 30 years in the past makes the browser drop the
                        // cookie. The in-memory user fields are reset to empty or 0 in the same
                        // step.
                        Response.Cookies[CookieName.AuthenticationTicket.ToString()].Expires = DateTime.Now.AddYears(-30);
                        mConnectionString = "";
                        mUserName = "";
                        mPassword = "";
                        mUserRoles = "";
                        mUserAdmin = 0;
                        mUserAdminEditor = 0;
                        mModeratorForums = "";
                    }
                }
                catch{}
            }
        }       

        /// <summary>
        /// 获取当前用户角色
        /// </summary>
        public string UserRole
        {
            get
            {
                // Any exception, such as Menu not built yet or no active main menu, yields an
                // empty string.
                try { return Menu.ActiveMainMenu.UserRole; }
                catch { return ""; }
            }
        }

        /// <summary>
        /// Filled by the ticket getter, or by CheckLogin with the built-in string when there is no
        /// ticket and NeedLogin is false. Cleared when AuthenticationTicket is set to null.
        /// </summary>
        string mConnectionString = "";
        public string ConnectionString
        {
            get { return mConnectionString; }
            set { mConnectionString = value; }
        }

        string mUserName = "";
        public string UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }

        string mPassword = "";
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// 当前用户角色，逗号分隔
        /// </summary>
        string mUserRoles = "";
        public string UserRoles
        {
            get { return mUserRoles; }
            set { mUserRoles = value; }
        }

        /// <summary>
        /// 0 means no system-admin rights. CheckLogin compares only against 0, so any other value
        /// passes.
        /// </summary>
        int mUserAdmin = 0;
        public int UserAdmin
        {
            get { return mUserAdmin; }
            set { mUserAdmin = value; }
        }

        int mUserAdminEditor = 0;
        public int UserAdminEditor
        {
            get { return mUserAdminEditor; }
            set { mUserAdminEditor = value; }
        }

        string mModeratorForums = "";
        public string ModeratorForums
        {
            get { return mModeratorForums; }
            set { mModeratorForums = value; }
        }

        /// <summary>
        /// 最后带“\”
        /// </summary>
        public string BasePhysicalPath
        {
            // The application's physical root goes through CommonHelper.PathTrim with "\\" and
            // then gets one backslash appended. Every *PhysicalPath property builds on this value.
            get
            {
                return string.Format("{0}\\"
                    , CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.PhysicalApplicationPath), "\\")
                    );
            }
        }

        /// <summary>
        /// 最后带“/”
        /// </summary>
        public string BaseUrl
        {
            // Same pattern with "/" for the virtual root. Every *LogicalPath property builds on
            // it, and InitializeComponent maps "Menu.xml" under it.
            get
            {
                return string.Format("{0}/"
                    , CommonHelper.PathTrim(CommonHelper.ReplaceNullString(Request.ApplicationPath), "/")
                    );
            }
        }

        #region "Writable路径"

        /// <summary>
        /// 一般资源的相对路径
        /// </summary>
        public string WritableLogicalPath
        {
            // Each folder under Writable has a logical URL using "/" for links and a physical path
            // using "\\" for file access. Adding or renaming a folder means changing both
            // properties of the pair.
            get
            {
                return string.Format("{0}Writable/"
                    , this.BaseUrl
                );
            }
        }
        public string WritablePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 资源的相对路径
        /// </summary>
        public string ResourceLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/Resource/"
                    , this.BaseUrl
                );
            }
        }
        /// <summary>
        /// 资源的物理目录
        /// </summary>
        public string ResourcePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\Resource\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 随机资源的相对路径
        /// </summary>
        public string RandomResourceLogicalPath
        {
            get
            {
                // Nested under Resource, so it shares the Resource folder with Temp.
                return string.Format("{0}Writable/Resource/_Random_/"
                    , this.BaseUrl
                );
            }
        }
        /// <summary>
        /// 随机资源的物理目录
        /// </summary>
        public string RandomResourcePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\Resource\\_Random_\\"
                    , this.BasePhysicalPath
                );
            }
        }
        
        /// <summary>
        /// 临时文件的相对路径
        /// </summary>
        public string TempLogicalPath
        {
            get
            {
                // Also nested under Resource, alongside _Random_.
                return string.Format("{0}Writable/Resource/Temp/"
                    , this.BaseUrl
                );
            }
        }
        public string TempPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\Resource\\Temp\\"
                    , this.BasePhysicalPath
                );
            }
        }
        
        /// <summary>
        /// 内部消息附件文件内容的相对路径
        /// </summary>
        public string InstantMessageAttachmentLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/InstantMessageAttachment/"
                    , this.BaseUrl
                );
            }
        }
        public string InstantMessageAttachmentPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\InstantMessageAttachment\\"
                    , this.BasePhysicalPath
                );
            }
        }
        
        /// <summary>
        /// 社区附件文件的相对路径
        /// </summary>
        public string CommunityAttachmentLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/CommunityAttachment/"
                    , this.BaseUrl
                );
            }
        }
        public string CommunityAttachmentPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\CommunityAttachment\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 设计助手图片附件文件的相对路径
        /// </summary>
        public string DesignAssistantImageLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/DesignAssistantImage/"
                    , this.BaseUrl
                );
            }
        }
        public string DesignAssistantImagePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\DesignAssistantImage\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 用户账户的示意图片（头像）的相对路径
        /// </summary>
        public string UserAccountPortraitLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/UserAccountPortrait/"
                    , this.BaseUrl
                );
            }
        }
        public string UserAccountPortraitPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\UserAccountPortrait\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 主界面**Top1.ascx中使用的图片资源的相对路径
        /// </summary>
        public string ClientImagesLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/ClientImages/"
                    , this.BaseUrl
                );
            }
        }
        public string ClientImagesPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\ClientImages\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 知识模板的相对路径
        /// </summary>
        public string KnowledgeTemplateLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/KnowledgeTemplate/"
                    , this.BaseUrl
                );
            }
        }
        public string KnowledgeTemplatePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\KnowledgeTemplate\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 备份文件的相对路径
        /// </summary>
        public string BackupLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/Backup/"
                    , this.BaseUrl
                );
            }
        }
        public string BackupPhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\Backup\\"
                    , this.BasePhysicalPath
                );
            }
        }

        /// <summary>
        /// 迁移文件的相对路径
        /// </summary>
        public string MigrateLogicalPath
        {
            get
            {
                return string.Format("{0}Writable/Migrate/"
                    , this.BaseUrl
                );
            }
        }
        public string MigratePhysicalPath
        {
            get
            {
                return string.Format("{0}Writable\\Migrate\\"
                    , this.BasePhysicalPath
                );
            }
        }

        #endregion

        /// <summary>
        /// 查询当前URL，如：/Admin/Users.aspx
        /// </summary>
        public string WholeUrl
        {
            get
            {
                string lReturnValue = "";
                // RawUrl keeps the query string. CheckLogin URL-encodes this value as the
                // RedirectBack target, and PageOpen receives it too.
                try { lReturnValue = Request.RawUrl; }
                catch { lReturnValue = ""; }
                return lReturnValue;
            }
        }

        /// <summary>
        /// 查询当前URL，如：/Admin/Users.aspx
        /// </summary>
        public string ThisPage
        {
            get
            {
                string lReturnValue = "";
                // SCRIPT_NAME is the path without any query string. ThisContextPage starts from
                // it, so other query values are not carried into the redirect and form URLs built
                // below.
                try { lReturnValue = Request.ServerVariables["SCRIPT_NAME"]; }
                catch { lReturnValue = ""; }
                return lReturnValue;
            }
        }
        /// <summary>
        /// 查询当前上下文URL，如：/Admin/Users.aspx?ActivePageMenuName=...
        /// </summary>
        public string ThisContextPage
        {
            get
            {
                string lReturnValue = "";
                try
                {
                    // The base of every form action and redirect in the delete and query helpers:
                    // the script path plus the active menu name. Any error gives an empty string.
                    lReturnValue = this.ThisPage;
                    lReturnValue = CommonHelper.AttachMenuContext2Url(lReturnValue, this.ActivePageMenuName);
                }
                catch { lReturnValue = ""; }
                return lReturnValue;
            }
        }
        
        /// <summary>
        /// 活动菜单名称，用于菜单状态条中'选中状态'高亮显示
        /// </summary>
        public string ActivePageMenuName
        {
            get
            {
                string lReturnValue = "";
                // The query key name comes from PageModeCommonKey.ActivePageMenuName. A missing
                // key gives "" through GetQueryString's default.
                try { lReturnValue = GetQueryString(PageModeCommonKey.ActivePageMenuName.ToString()).Trim(); }
                catch { lReturnValue = ""; }
                return lReturnValue;
            }
        }
        public string GetQueryString(string pKey) { return GetQueryString(pKey, ""); }
        public string GetQueryString(string pKey, string pValueReplacement)
        {
            string lReturnValue;
            // A null value is replaced with pValueReplacement by ReplaceNullString, and any
            // exception also returns the replacement.
            try { lReturnValue = CommonHelper.ReplaceNullString(Request.QueryString[pKey], pValueReplacement); }
            catch { lReturnValue = pValueReplacement; }
            return lReturnValue;
        }
        public string GetCookie(string pCookieName) { return GetCookie(pCookieName, ""); }
        public string GetCookie(string pCookieName, string pValueReplacement)
        {
            string lReturnValue;
            // A missing cookie makes Request.Cookies[pCookieName] null, so reading .Value throws.
            // The catch turns that into pValueReplacement.
            try { lReturnValue = CommonHelper.ReplaceNullString(Request.Cookies[pCookieName].Value, pValueReplacement); }
            catch { lReturnValue = pValueReplacement; }
            return lReturnValue;
        }

        public void RemoveCache()
        {
            // Marks the response private and no-cache, and sets both expiry properties so the page
            // counts as already expired.
            Response.AddHeader("cache-control", "private");
            Response.AddHeader("pragma", "no-cache");
            Response.ExpiresAbsolute = DateTime.MinValue;
            Response.Expires = 0;
        }
        /// <summary>
        /// PageMode=Save，外框架页面
        /// </summary>
        public void DeleteFromQuery(IDelete pIDelete)
        {
            // Runs the delete first, then redirects to the context page in Save mode with the
            // delete's QueryPersistString and the print-friendly flag. If Execute throws, no
            // redirect happens and the error box is shown instead.
            try
            {
                pIDelete.Execute();

                // QueryPersistString is appended directly after the Save-mode URL, without adding
                // a separator.
                string lRedirectUrl = string.Format("{0}{1}",
                    CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Save),
                    pIDelete.QueryPersistString
                    );
                lRedirectUrl = CommonHelper.AttachPrintFriendly2Url(lRedirectUrl, CurrentBase.PrintFriendly);
                // Redirect with endResponse true throws ThreadAbortException. The empty catch
                // below keeps a successful delete from being reported as an error.
                Response.Redirect(lRedirectUrl, true);
            }
            catch (System.Threading.ThreadAbortException) { ; }
            catch (Exception e)
            {
                // The error box offers a "返回" link that runs javascript:history.go(-2).
                ErrorReport lErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, "删除选定的条目", e.Message, "返回", "javascript:history.go(-2);");
                PageClose.LightboxMessage = lErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
            
        }
        
        /// <summary>
        /// PageMode=Delete，确认信息，用于生成锚信息
        /// </summary>
        public void DeleteFromQueryConfirm()
        {
            // Writes nothing to the response. The confirm form is stored in PageClose's lightbox
            // with type Confirm.
            StringBuilder lReturnValue = new StringBuilder("");
            try
            {
                DeleteConfirm lDeleteConfirm = new DeleteConfirm(this.BaseUrl, this.ClientImagesLogicalPath);

                //1、输出参数入Bookmark参数
                string lRedirectUrl = string.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Delete));
                lRedirectUrl = CommonHelper.AttachPrintFriendly2Url(lRedirectUrl, CurrentBase.PrintFriendly);
                lReturnValue.AppendFormat("<form name='formDeleteConfirm' id='formDeleteConfirm' method='post' action='{0}'>\n", CommonHelper.HtmlEscape(lRedirectUrl));
                //2、输出列表
                lReturnValue.Append(lDeleteConfirm.Render());
                lReturnValue.Append("</form>\n\n");

                PageClose.LightboxMessage = lReturnValue.ToString();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (System.Threading.ThreadAbortException) { ; }
            catch (Exception e)
            {
                ErrorReport lErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, "删除确认", e.Message, "返回");
                PageClose.LightboxMessage = lErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        /// <summary>
        /// PageMode=Top，中间框架页面
        /// </summary>
        public void Query(IQuery pIQuery)
        {
            // Writes a form that posts to the context page in Top mode and wraps whatever pIQuery
            // renders.
            try
            {
                StringBuilder lReturnValue = new StringBuilder("");
                string lMainActionUrl = string.Format("{0}", CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Top));
                lMainActionUrl = CommonHelper.AttachPrintFriendly2Url(lMainActionUrl, CurrentBase.PrintFriendly);
                lReturnValue.AppendFormat("<form name='formDelete' id='formDelete' method='post' action='{0}' style='margin:0px;padding:0px;'>\n", CommonHelper.HtmlEscape(lMainActionUrl));
                lReturnValue.Append(pIQuery.Render());
                lReturnValue.Append("</form>\n\n");

                Response.Write(lReturnValue.ToString());
                
                // The Bottom-mode check runs after the form has been written. In that mode the
                // request ends with a redirect to Save mode carrying the query's persisted string.
                if (CurrentBase.PageMode == PageModeEnum.Bottom) 
                {
                    string lRedirectUrl = string.Format("{0}{1}",
                        CommonHelper.AttachPageMode2Url(this.ThisContextPage, PageModeEnum.Save),
                        pIQuery.QueryPersistString
                        );
                    lRedirectUrl = CommonHelper.AttachPrintFriendly2Url(lRedirectUrl, CurrentBase.PrintFriendly);
                    Response.Redirect(lRedirectUrl, true);
                }
            }
            catch (System.Threading.ThreadAbortException) { ; }
            catch (Exception e)
            {
                // On failure the error box is titled "查询结果" and is shown as a Message lightbox.
                ErrorReport lErrorReport = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, "查询结果", e.Message);
                PageClose.LightboxMessage = lErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        /// <summary>
        /// 文件信息
        /// </summary>
        /// <param name="pLogicalFilePath"></param>
        /// <param name="pPhysicalFilePath"></param>
        /// <returns></returns>
        public string GetFileInfo(string pLogicalFilePath, string pPhysicalFilePath)
        {
            // Returns a list of name, last write time, size in KB and a download link, or a plain
            // not-found message if the file does not exist.
            StringBuilder lReturnValue = new StringBuilder("");

            FileInfo lFileInfo = new FileInfo(pPhysicalFilePath);
            if (lFileInfo.Exists)
            {
                lReturnValue.Append("<ul>");
                lReturnValue.AppendFormat("<li>文件名：{0}</li>", lFileInfo.Name);
                lReturnValue.AppendFormat("<li>文件日期：{0}</li>", lFileInfo.LastWriteTime);
                // Size uses integer division. For example, 1,536,000 bytes becomes 1500 and prints
                // as "1,500KB".
                lReturnValue.AppendFormat("<li>文件尺寸：{0:#,###}KB</li>", lFileInfo.Length / 1024);
                lReturnValue.AppendFormat("<li>下载该文件：<a href='{0}'>{1}</a></li>", CommonHelper.HtmlEscape(pLogicalFilePath), lFileInfo.Name);
                lReturnValue.Append("</ul>");
            }
            else { lReturnValue.Append("当前文件不存在。"); }

            return lReturnValue.ToString();
        }

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web 窗体设计器不可修改代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit. Culture, user fields, menu and login checks
		/// are therefore all settled before the page's Init event is raised.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// The order matters. The ticket getter must fill mUserName and the flags before PageOpen
		/// and PageClose are built from them. PageClose must exist before CheckLogin, whose error
		/// path writes to it. CheckLogin may redirect or end the response before the menu is built.
		/// Roles are split on ',', so an empty roles string gives a one-element array holding "".
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

            //该初始化必须首先执行，否则GlobalObject.Options为null
            if (GlobalObject.Options == null) { CommonHelper.RefreshOptions(); }
            
            CheckCulture();

            //1、验证，从AuthenticationTicket中获取用户信息
            FormsAuthenticationTicket lFormsAuthenticationTicket = AuthenticationTicket;

            //2、构造菜单
            string lXmlFileName = Server.MapPath(string.Format("{0}Menu.xml", this.BaseUrl));
            Menu = new PortalComponent.UI.Menu.Menu(this.BaseUrl, lXmlFileName, this.ActivePageMenuName, this.ClientImagesLogicalPath);
            PageOpen = new PageOpen(this.mUserName, Menu, this.BaseUrl, this.WholeUrl, this.ClientImagesLogicalPath, this.CurrentBase.PrintFriendly, mUserAdminEditor);
            PageClose = new PageClose(this.mUserName, Menu, this.BaseUrl, this.ClientImagesLogicalPath, this.CurrentBase.PrintFriendly);
            CheckLogin(lFormsAuthenticationTicket);
            Menu.UserName = mUserName;
            Menu.Password = mPassword;
            Menu.UserRoles = mUserRoles.Split(',');
            Menu.UserAdmin = mUserAdmin;
            Menu.UserAdminEditor = mUserAdminEditor;
            Menu.MenuBuild();
        }

        /// <summary>
        /// 从Cookies或者QueryString中检查Culture，若有，则直接覆盖当前会话的Culture.
        /// </summary>
        private void CheckCulture()
        {
            //1、合并
            this.CultureMerge();

            //2、判断当前Cookies
            string lCultureCookies = this.GetCookie("Culture", "").Trim();
            // A cookie culture is used only if it matches, case-insensitively, the Value of some
            // entry in CommonHelper.Cultures. Otherwise it is discarded.
            if (lCultureCookies.Length > 0)
            {
                bool lValid = false;
                foreach (DictionaryEntry lDicEnt in CommonHelper.Cultures)
                {
                    if (lCultureCookies.ToLower() == lDicEnt.Value.ToString().Trim().ToLower())
                    {
                        lValid = true;
                        break;
                    }
                }
                if (!lValid)
                {
                    lCultureCookies = "";
                }
            }
            // Priority is query string, then a listed cookie value, then the current thread
            // culture if listed, then the first listed culture. The query value is not checked
            // against the list.
            string lCultureQueryString = this.GetQueryString("Culture", "").Trim();
            
            //覆盖当前的
            if (lCultureQueryString.Length > 0)
            {
                // An unknown culture name makes the CultureInfo constructor throw. The catch
                // leaves the thread culture unchanged.
                try { Thread.CurrentThread.CurrentCulture = new CultureInfo(lCultureQueryString); }
                catch { }
            }
            //从Cookies
            else if (lCultureCookies.Trim().Length > 0)
            {
                // There is no try here, but the value has already matched an entry in the list.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(lCultureCookies);
            }
            else
            {
                //但是，如果当前文化不在支持的文化列表中，则重新设置为列表中的第一个
                bool lValid = false;
                // Reached when neither source gave a culture. The current culture is kept if its
                // name is listed.
                foreach (DictionaryEntry lDicEnt in CommonHelper.Cultures)
                {
                    if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == lDicEnt.Value.ToString().Trim().ToLower())
                    {
                        lValid = true;
                        break;
                    }
                }
                if (lValid) { return; }
                else
                {
                    //定义文化
                    ArrayList lCultures = CommonHelper.Cultures;
                    if (lCultures != null)
                    {
                        try
                        {
                            // Falls back to the first entry, whose Value is taken as the culture
                            // name. An empty list or a bad entry throws inside the try, and the
                            // culture stays as it was.
                            object lCulture = lCultures[0];
                            DictionaryEntry lDicEnt = (DictionaryEntry)lCulture;
                            Thread.CurrentThread.CurrentCulture = new CultureInfo(lDicEnt.Value.ToString());
                        }
                        catch { }
                    }
                }
            }
        }
        private void CultureMerge()
        {
            
        }
        #endregion

        /// <summary>
        /// 验证登录及权限，未登录且需要登录时转向登录页面
        /// </summary>
        private void CheckLogin(FormsAuthenticationTicket pFormsAuthenticationTicket)
        {
            // Runs during OnInit. A redirect or Response.End here stops the request before the
            // menu is built.
            string lLoginUrl = "";
            string lRedirectUrl = "";

            // Encoding lets the whole URL, including its own query string, travel as one
            // RedirectBack value. For example, "/Admin/Users.aspx?a=1" becomes
            // "%2fAdmin%2fUsers.aspx%3fa%3d1".
            string lWholeUrlForRedirect = Server.UrlEncode(this.WholeUrl);
            // With no valid ticket, either send the user to Login.aspx in Logout mode or, when
            // login is not required, continue with the built-in connection string.
            if (pFormsAuthenticationTicket == null)
            {
                if (this.mNeedLogin)
                {
                    lLoginUrl = CommonHelper.AttachPageMode2Url(string.Format("{0}Login.aspx", this.BaseUrl), PageModeEnum.Logout);
                    lRedirectUrl = CommonHelper.AttachMenuContext2Url(string.Format("{0}&RedirectBack={1}", lLoginUrl, lWholeUrlForRedirect), this.ActivePageMenuName);
                    // The login URL also carries the active menu name, and endResponse true stops
                    // the request here.
                    Response.Redirect(lRedirectUrl, true);
                }
                else { mConnectionString = CommonHelper.BuiltInConnectionString; }
            }
            else
            {
                // The admin test runs before the editor test. Either failure writes the error box
                // straight to the response and calls Response.End, so the cookie renewal below is
                // skipped for that request.
                if (this.mNeedAdmin && mUserAdmin == 0)
                {
                    ErrorReport lErrorReport2 = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("TemplateBase_ASPX_CheckLogin_ErrorTitle", "用户权限不匹配"), CommonHelper.GetResourceString("TemplateBase_ASPX_CheckLogin_ErrorMessage_UserAdmin", "本页需要系统管理员权限"));
                    PageClose.LightboxMessage = lErrorReport2.Render();
                    PageClose.LightboxOn = true;
                    PageClose.LightboxType = LightboxTypeEnum.Message;
                    Response.Write(PageClose.LightboxMessage);
                    Response.End();
                }
                if (this.mNeedAdminEditor && mUserAdminEditor == 0)
                {
                    ErrorReport lErrorReport2 = new ErrorReport(this.BaseUrl, this.ClientImagesLogicalPath, CommonHelper.GetResourceString("TemplateBase_ASPX_CheckLogin_ErrorTitle", "用户权限不匹配"), CommonHelper.GetResourceString("TemplateBase_ASPX_CheckLogin_ErrorMessage_UserAdminEditor", "本页需要相应的编辑权限"));
                    PageClose.LightboxMessage = lErrorReport2.Render();
                    PageClose.LightboxOn = true;
                    PageClose.LightboxType = LightboxTypeEnum.Message;
                    Response.Write(PageClose.LightboxMessage);
                    Response.End();
                }

                //设置Cookie滑动过期
                //1、用于Cookie制作
                string lFormsAuthenticationCookieValue = FormsAuthentication.Encrypt(FormsAuthentication.RenewTicketIfOld(pFormsAuthenticationTicket));
                //2、添加Cookie。
                HttpCookie lCookie = new HttpCookie(CookieName.AuthenticationTicket.ToString(), lFormsAuthenticationCookieValue);
                // Each authenticated request re-issues the cookie with a fresh expiry.
                // RenewTicketIfOld renews the ticket once more than half of its lifetime has
                // passed, so both the cookie and the ticket keep sliding forward while the user
                // stays active.
                lCookie.Expires = DateTime.Now.AddMinutes(CommonHelper.ReplaceNullInt(CommonHelper.GetOption(OptionName.CookieExpireInMinute.ToString()), 8 * 60));
                Response.Cookies.Add(lCookie); //cookie制作
            }
        }
	}
}
