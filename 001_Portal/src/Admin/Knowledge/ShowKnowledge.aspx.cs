/*
 * Runs KnowledgeShow for one content item, named by the KnowledgeDirectory and KnowledgeItem query
 * values, and then redirects the browser. Page_Load writes the page head, reads the query, calls
 * Knowledge_Show and writes the page tail. Success ends the response with a redirect. A failure
 * instead leaves an error lightbox on PageClose for PageFrameClose to draw.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.Admin.Knowledge;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;

namespace Portal.Admin.Knowledge
{
    /// <summary>
    /// 显示内容条目（样式表、高级部件、文档条目、采暧公告和采暧公告类别）
    /// </summary>
    public class ShowKnowledge : Template
    {
        #region...MarkUp !!! Facing Client...

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and the access flags
        /// are set before the base class initializes. The flags require login and editor rights but
        /// not full admin rights.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        #endregion

        //
        // 模块的共享变量
        //

        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private int mKnowledgeItem = 0;
        private bool mFromTree = false;

        #region...Markup !!! Initialization and Business Logic...

        private void InitializeComponent()
        { 
            this.Load += new EventHandler(Page_Load);

            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }

        #endregion

        #region...MarkUp !!! Object Overridden And Private Functions...

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();

            PageFrameOpen();

            // Enum.Parse is case-sensitive here, and a missing value parses as MainDirectory.
            mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", "MainDirectory"));
            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0"));
            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            Knowledge_Show(mKnowledgeDirectory, mKnowledgeItem);

            PageFrameClose();
        }

        private void Knowledge_Show(KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
        {
            try
            {
                KnowledgeShow mKnowledgeShow = new KnowledgeShow(UserName, pKnowledgeDirectory, pKnowledgeItem);
                mKnowledgeShow.Execute();

                // There are three targets. With FromTree, the browser returns via
                // CommonHelper.RedirectBack. Otherwise, an item whose directory is Knowledge
                // returns with an anchor; that directory is read back from the KnowledgeShow
                // object after Execute, not from the query. Any other item goes to the active page
                // menu.
                if (mFromTree)
                {
                    string RedirectBackUrl = CommonHelper.RedirectBack();
                    RedirectBackUrl = CommonHelper.AttachPrintFriendly2Url(RedirectBackUrl, CurrentBase.PrintFriendly);
                    // Every Redirect here passes true, which ends the response with
                    // ThreadAbortException. The first catch swallows it so it is not reported as
                    // an error.
                    Response.Redirect(RedirectBackUrl, true);
                }
                else
                {
                    if (mKnowledgeShow.KnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                    {
                        string RedirectBackUrl = CommonHelper.RedirectBack();
                        // Anchors the return page at the item; for example, item 42 gives
                        // "...#Content42". This branch adds no print-friendly flag.
                        RedirectBackUrl = String.Format("{0}#Content{1}", RedirectBackUrl, mKnowledgeShow.KnowledgeItem);
                        Response.Redirect(RedirectBackUrl, true);
                    }
                    else
                    {
                        string RedirectBackUrl = Menu.ActivePageMenu.Url;
                        // A blank active-menu URL falls back to RedirectBack, and only a menu URL
                        // gets the print-friendly flag.
                        if (RedirectBackUrl.Trim().Length > 0)
                            RedirectBackUrl = CommonHelper.AttachPrintFriendly2Url(RedirectBackUrl, CurrentBase.PrintFriendly);
                        else
                            RedirectBackUrl = CommonHelper.RedirectBack();
                        Response.Redirect(RedirectBackUrl, true);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception e)
            {
                // The error button runs history.go(-1) to return to the previous page.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowKnowledge_ASPX_KnowledgeShow_ErrorTitle", "显示内容条目"), e.Message, CommonHelper.GetResourceString("ShowKnowledge_ASPX_KnowledgeShow_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
        }

        /// <summary>
        /// 页面打开初始化。
        /// </summary>
        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "Lightbox.js"));
        }

        /// <summary>
        /// 页面开始部分。
        /// </summary>
        private void PageFrameOpen()
        {
            Response.Write(PageOpen.Render());
        }

        /// <summary>
        /// 页面结束部分。
        /// </summary>
        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        #endregion
    }
}
