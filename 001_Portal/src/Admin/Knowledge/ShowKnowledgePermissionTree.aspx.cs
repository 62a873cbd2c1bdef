/*
 * Renders the knowledge permission tree, either as a normal page or, with Dialogue=true, as a
 * TinyMCE popup. Page_Load reads the query before PageFrameInitialization because mDialogue
 * decides whether the popup script is added and how PageOpen and PageClose render. Every page mode
 * shows the tree. A failure sets an error lightbox that PageFrameClose draws.
 */
using System;
using System.ComponentModel;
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
    /// 设置内容管理员的管理权限地图界面入口模块页（ShowKnowledgePermissionTree）。
    /// </summary>
    public class ShowKnowledgePermissionTree : Template
    {
        //
        // 在模板页中改写的成员
        //

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();

            try
            {
                // A name that is not a member of KnowledgeDirectoryEnum is ignored and
                // MainDirectory stays. Matching is case-sensitive.
                mKnowledgeDirectory = (KnowledgeDirectoryEnum)Enum.Parse(typeof(KnowledgeDirectoryEnum), GetQueryString("KnowledgeDirectory", "MainDirectory"));
            }
            catch
            { }
            mKnowledgeItem = CommonHelper.ReplaceNullInt(GetQueryString("KnowledgeItem", "0").Trim());
            mDialogue = CommonHelper.ReplaceNullBool(GetQueryString("Dialogue", "false").Trim());
            // Height stays text: it is trimmed and passed to the tree unchanged, with "100%" as
            // the default.
            mHeight = GetQueryString("Height", "100%").Trim();

            PageFrameInitialization();

            PageFrameOpen();

            // The single case is also the default, so every PageMode, known or not, renders the
            // tree.
            switch (Current.PageMode)
            {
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
        private bool mDialogue = false;
        private string mHeight = "100%";

        private void UserInterFace()
        {
            try
            {
                // Starts with the lightbox off, so only a failure below turns it on.
                PageClose.LightboxType = LightboxTypeEnum.None;
                PageClose.LightboxOn = false;

                // The tree gets the dialogue flag and the height from the query, and it gets the
                // page's Menu before Render is called.
                PortalComponent.UI.Admin.Knowledge.KnowledgePermissionTree mKnowledgePermissionTree = new PortalComponent.UI.Admin.Knowledge.KnowledgePermissionTree(UserName, BaseUrl, ThisContextPage, ClientImagesLogicalPath, mDialogue, mHeight);
                mKnowledgePermissionTree.Menu = Menu;
                Response.Write(mKnowledgePermissionTree.Render());
            }
            catch (System.Exception e)
            {
                // This report has no action button, unlike the pages that offer a back link.
                PortalComponent.UI.ErrorReport mErrorReport = new PortalComponent.UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("ShowKnowledgePermissionTree_ASPX_UserInterFace_ErrorTitle", "权限地图"), e.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Error;
            }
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
            // Only dialogue mode loads the TinyMCE popup script.
            if (mDialogue)
                PageOpen.JavaScripts.Add(new JavaScript(BaseUrl, "tiny_mce/tiny_mce_popup.js", true));
        }

        /// <summary>
        /// 页面开始部分。
        /// </summary>
        private void PageFrameOpen()
        {
            // PageOpen here and PageClose in PageFrameClose both receive mDialogue, so the head
            // and the tail render for the same mode.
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
