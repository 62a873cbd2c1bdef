/*
 * Shows the content tree and deletes single content items from it, choosing the work by PageMode.
 * The query is read first because PageFrameInitialization, PageFrameOpen and PageFrameClose depend
 * on mDialogue. Confirm modes put a KnowledgeDeleteConfirm into the lightbox. Delete modes work
 * out where to go next, run KnowledgeDelete, rebuild the menu and redirect. Every other mode
 * renders the KnowledgeTree. DeleteMultiMediaFile, DeleteOnlineDocFile and IsSystemMenu are copied
 * unchanged onto both the confirm object and the delete object.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;

namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// 显示内容树。
    /// </summary>
    public class ShowKnowledgeTree : Template
    {
        //
        // 在模板页中改写的成员
        //

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            
            try
            {
                // A name outside KnowledgeDirectoryEnum is ignored and MainDirectory stays. This
                // parse is case-sensitive; the scenario parse below is not.
                mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", "MainDirectory"));
            }
            catch
            { }
            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0").Trim());
            mDeleteMultiMediaFile = CommonHelper.ReplaceNullBool(GetQueryString("DeleteMultiMediaFile", "false").Trim());
            mDeleteOnlineDocFile = CommonHelper.ReplaceNullBool(GetQueryString("DeleteOnlineDocFile", "false").Trim());
            mIsSystemMenu = CommonHelper.ReplaceNullBool(GetQueryString("IsSystemMenu", "false").Trim());
            mDialogue = CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false").Trim());
            // EditTool is the only flag that defaults to true, so it stays on unless the query
            // sets it to false.
            mEditTool = CommonHelper.ReplaceNullBool(GetQueryString("EditTool", "true").Trim());
            try
            {
                // Ignores case, so "show" and "Show" both parse; an unknown name leaves Show.
                mKnowledgeTreeScenario = (KnowledgeTreeScenarioEnum)Enum.Parse(typeof(KnowledgeTreeScenarioEnum), GetQueryString("KnowledgeTreeScenario", "Show"), true);
            }
            catch
            { }
            mHeight = GetQueryString("Height", "100%").Trim();

            PageFrameInitialization();

            PageFrameOpen();

            // Delete and BusinessLogicDelete share one path, as do Confirm, BusinessLogicConfirm
            // and DeletePage. Any other mode shows the tree.
            switch (Current.PageMode)
            {
                case PageModeEnum.BusinessLogicDelete:
                case PageModeEnum.Delete:
                    BusinessLogicDelete();
                    break;

                case PageModeEnum.BusinessLogicConfirm :
                case PageModeEnum.Confirm:
                case PageModeEnum.DeletePage:
                    BusinessLogicConfirm();
                    break;

                case PageModeEnum.UserInterface:
                default:
                    UserInterFace();
                    break;
            }

            PageFrameClose();
        }

        //
        // 模块的变量
        //

        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private int mKnowledgeItem = 0;
        private bool mDeleteMultiMediaFile = false;
        private bool mDeleteOnlineDocFile = false;
        private bool mIsSystemMenu = false;
        private bool mDialogue = false;
        private bool mEditTool = true;
        private KnowledgeTreeScenarioEnum mKnowledgeTreeScenario = KnowledgeTreeScenarioEnum.Show;
        private string mHeight = "100%";

        private void BusinessLogicDelete()
        {
            try
            {
                // The fallback target is this page in UserInterface mode, anchored at
                // "#UiBookmark".
                string DefaultRedirectUrl = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UserInterface));
                string RedirectUrl = LocalRedirectUrl(GetQueryString("RedirectBack"), DefaultRedirectUrl);
                // LocalRedirectUrl passes an empty RedirectBack through unchanged, so an empty
                // result is replaced here.
                if (RedirectUrl.Trim().Length == 0)
                    RedirectUrl = DefaultRedirectUrl;

                // Matches the text between "/<entry>/<segment>/" and the last ".aspx", where
                // <entry> is CommonHelper.ContentUrlEntry. For
                // ".../<entry>/Main/News/Page.aspx?x=1" the value is "News/Page".
                Regex SourceKnowledgeDirectoryRegex = new Regex(@"(?<=\/" + CommonHelper.ContentUrlEntry + @"\/[^\/]+\/)[\s\S]+(?=\.aspx)", RegexOptions.IgnoreCase);
                // Takes the ActivePageMenuName value up to the next "&", so
                // "?ActivePageMenuName=News_Page&PageMode=x" gives "News_Page".
                Regex ActionPageMenuNameRegex = new Regex(@"(?<=ActivePageMenuName\=)[^&]+", RegexOptions.IgnoreCase);
                if (SourceKnowledgeDirectoryRegex.IsMatch(RedirectUrl) || ActionPageMenuNameRegex.IsMatch(RedirectUrl))
                {
                    string SourceKnowledgeDirectoryUrl = SourceKnowledgeDirectoryRegex.Match(RedirectUrl).Value;
                    // The path match wins. The menu-name match is used only when the path regex
                    // finds nothing.
                    if (SourceKnowledgeDirectoryUrl == null || SourceKnowledgeDirectoryUrl == "")
                        SourceKnowledgeDirectoryUrl = ActionPageMenuNameRegex.Match(RedirectUrl).Value;
                    // The neighbour is looked up before KnowledgeDelete runs, while the item is
                    // still in its directory.
                    string mUrlLastNeighbour = BLHelper.PageDirectoryGetNeighbour(UserName, SourceKnowledgeDirectoryUrl, mKnowledgeDirectory.ToString(), mKnowledgeItem);

                    if (mUrlLastNeighbour.Trim().Length > 0)
                    {
                        // A known neighbour menu with a non-blank URL becomes the target, while a
                        // blank URL keeps the earlier target. An unknown neighbour or an empty
                        // result sends the user to the tree page in UserInterface mode. When
                        // neither regex matches, the checked RedirectBack or the default stays.
                        PageMenu mPageMenu = Menu.GetPageMenu(mUrlLastNeighbour);
                        if (mPageMenu != null)
                        {
                            if (mPageMenu.Url.Trim().Length > 0)
                                RedirectUrl = mPageMenu.Url;
                        }
                        else
                            RedirectUrl = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(String.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), PageModeEnum.UserInterface));
                    }
                    else
                        RedirectUrl = String.Format("{0}#UiBookmark", CommonHelper.AttachPageMode2Url(String.Format("{0}Admin/Knowledge/ShowKnowledgeTree.aspx", BaseUrl), PageModeEnum.UserInterface));
                }

                // The file-deletion and system-menu flags are set on the delete object. If Execute
                // throws, the catch below shows the error and no redirect is sent.
                PortalComponent.BL.Admin.Knowledge.KnowledgeDelete mKnowledgeDelete = new PortalComponent.BL.Admin.Knowledge.KnowledgeDelete(UserName, ClientImagesLogicalPath, RandomResourceLogicalPath, mKnowledgeDirectory, mKnowledgeItem);
                mKnowledgeDelete.DeleteMultiMediaFile = mDeleteMultiMediaFile;
                mKnowledgeDelete.DeleteOnlineDocFile = mDeleteOnlineDocFile;
                mKnowledgeDelete.IsSystemMenu = mIsSystemMenu;
                mKnowledgeDelete.Execute();

                // Replaces the menu set with a new one and rebuilds it, so the SystemMenuExists
                // check below sees the menu as it is after the delete.
                Menu.MainMenus = new MainMenus();
                Menu.MenuBuild();

                if (mKnowledgeDirectory == KnowledgeDirectoryEnum.MainDirectory)
                {
                    // When a system menu is deleted from the main directory and no system menu is
                    // left, this overrides any earlier target with SystemMenu.aspx in the
                    // System_System_Entry context.
                    if (mIsSystemMenu && !Menu.SystemMenuExists())
                        RedirectUrl = CommonHelper.AttachMenuContextPageMode2Url(String.Format("{0}Admin/SystemMenu.aspx", BaseUrl), SystemPageMenuNameEnum.System_System_Entry.ToString(), PageModeEnum.UserInterface);
                }

                // The print-friendly flag is attached last, to whichever target was chosen.
                RedirectUrl = CommonHelper.AttachPrintFriendly2Url(RedirectUrl, CurrentBase.PrintFriendly);
                // Passing true ends the response with ThreadAbortException. The first catch
                // ignores it so it is not shown as an error.
                Response.Redirect(RedirectUrl, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception e)
            {
                // This error button goes back two history entries, not one.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowKnowledgeTree_ASPX_BusinessLogicDelete_ErrorTitle", "删除选定的内容条目"), e.Message, CommonHelper.GetResourceString("ShowKnowledgeTree_ASPX_BusinessLogicDelete_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        private void BusinessLogicConfirm()
        {
            try
            {
                // Builds the confirmation only; nothing is deleted in this mode. The Render output
                // goes into the lightbox that PageFrameClose draws.
                PortalComponent.BL.Admin.Knowledge.KnowledgeDeleteConfirm mKnowledgeDeleteConfirm = new PortalComponent.BL.Admin.Knowledge.KnowledgeDeleteConfirm(UserName, BaseUrl, ClientImagesLogicalPath, ThisContextPage, mKnowledgeDirectory, mKnowledgeItem);
                mKnowledgeDeleteConfirm.DeleteMultiMediaFile = mDeleteMultiMediaFile;
                mKnowledgeDeleteConfirm.DeleteOnlineDocFile = mDeleteOnlineDocFile;
                mKnowledgeDeleteConfirm.IsSystemMenu = mIsSystemMenu;

                PageClose.LightboxMessage = mKnowledgeDeleteConfirm.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Confirm;
            }
            catch (System.Exception e)
            {
                // No script action is given here, unlike the delete error.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowKnowledgeTree_ASPX_BusinessLogicConfirm_ErrorTitle", "内容条目删除确认"), e.Message, CommonHelper.GetResourceString("ShowKnowledgeTree_ASPX_BusinessLogicConfirm_ErrorAction", "返回"));
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        private void UserInterFace()
        {
            try
            {
                // The lightbox starts off, so only a failure below turns it on.
                PageClose.LightboxType = LightboxTypeEnum.None;
                PageClose.LightboxOn = false;
                
                // Dialogue, EditTool, KnowledgeTreeScenario and Height all come from the query,
                // and Menu is handed over before Render.
                PortalComponent.UI.Admin.Knowledge.KnowledgeTree mKnowledgeTree = new PortalComponent.UI.Admin.Knowledge.KnowledgeTree(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mDialogue, mEditTool, mKnowledgeTreeScenario, mHeight);
                mKnowledgeTree.Menu = Menu;
                Response.Write(mKnowledgeTree.Render());
            }
            catch (System.Exception e)
            {
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowKnowledgeTree_ASPX_UserInterFace_ErrorTitle", "内容树"), e.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        /// <summary>
        /// Returns pUrl untouched when it is acceptable, else pDefaultUrl. A null or empty pUrl
        /// comes back unchanged, which BusinessLogicDelete handles. A tab, CR or LF anywhere
        /// rejects the value.
        /// </summary>
        private string LocalRedirectUrl(string pUrl, string pDefaultUrl)
        {
            string mUrl = (pUrl == null) ? "" : pUrl.Trim();
            if (mUrl.IndexOfAny(new char[] { '\t', '\r', '\n' }) >= 0)
                return pDefaultUrl;
            Uri mUri;
            // A value that begins with "/" is a path on this site (Mono reads it as an absolute file: URI),
            // so it is checked as a relative one below.
            if (!mUrl.StartsWith("/") && Uri.TryCreate(mUrl, UriKind.Absolute, out mUri))
            {
                Uri mBaseUri;
                bool mSameHost = String.Equals(mUri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase)
                    || (Uri.TryCreate(BaseUrl, UriKind.Absolute, out mBaseUri) && String.Equals(mUri.Authority, mBaseUri.Authority, StringComparison.OrdinalIgnoreCase));
                if ((mUri.Scheme == Uri.UriSchemeHttp || mUri.Scheme == Uri.UriSchemeHttps) && mSameHost)
                    return pUrl;
                return pDefaultUrl;
            }
            // Browsers can resolve relative values starting with "//", "\" or "/\" to another
            // host, so these get the default; "Admin/Page.aspx" passes.
            if (mUrl.StartsWith("//") || mUrl.StartsWith("\\") || mUrl.StartsWith("/\\"))
                return pDefaultUrl;
            return pUrl;
        }

        //
        // 页面框架
        //

        /// <summary>
        /// 页面打开初始化。
        /// </summary>
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
            // Only dialogue mode loads the TinyMCE popup script, and PageOpen and PageClose also
            // render with mDialogue.
            if (mDialogue)
                PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
        }

        /// <summary>
        /// 页面开始部分。
        /// </summary>
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render(mDialogue));
        }

        /// <summary>
        /// 页面结束部分。
        /// </summary>
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render(mDialogue));
        }

        //
        // 原来在 Visual Studio .NET 生成的代码中的 Web Form Designer generated code
        //

        override protected void OnInit(System.EventArgs e)
        {
            // The Load handler and the access flags (login and editor rights, not full admin) are
            // set before base.OnInit runs.
            InitializeComponent();
            
            base.OnInit(e);
        }

        private void InitializeComponent()
        { 
            this.Load += new System.EventHandler(this.Page_Load);

            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }
    }
}
