/*
 * Adds a new resource item, a folder by default, under a parent path, for a user with editor
 * rights. Page_Load reads ResourceDirectory and ParentPath from the query string into fields that
 * both handlers share. It then either shows a multipart form built by AddResourceUI or, in Save
 * mode, runs ResourceSave and redirects. The Save button leads to ModifyResource.aspx for the new
 * item, and Save and Return leads to ShowResourceTree.aspx. The opening frame is rendered with
 * extra editor settings and client scripts, including the resource validator that the form's
 * onsubmit calls.
 */
using System;
using System.Data.OleDb;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Threading;
using PortalComponent;
using BL = PortalComponent.BL;
using UI = PortalComponent.UI;

namespace Portal.Admin.Resource
{
    /// <summary>
    /// Summary description for AddResource.
    /// </summary>
    public class AddResource : Template
    {
        /// <summary>
        /// These defaults apply only until Page_Load overwrites them from the query string. Both
        /// handlers read these fields, so the parsing must happen before the mode dispatch.
        /// </summary>
        private ResourceDirectoryEnum mResourceDirectory = ResourceDirectoryEnum.Folder;
        private String mParentPath = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            RemoveCache();
            PageFrameInitialization();
            PageFrameOpen();
            // GetQueryString is given "Folder" as its fallback. Enum.Parse matches names
            // case-sensitively and throws ArgumentException for a name that is not a
            // ResourceDirectoryEnum member. This call sits outside the handlers' try blocks.
            mResourceDirectory = (ResourceDirectoryEnum)Enum.Parse(typeof(ResourceDirectoryEnum), GetQueryString("ResourceDirectory", "Folder"));
            mParentPath = GetQueryString("ParentPath");
            // Only Save creates the item. New, Open and any other mode show the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.Save:
                    BusinessLogicSave();
                    break;
                case PageModeEnum.New:
                case PageModeEnum.Open:
                default:    // Show User Interface.
                    UserInterFace();
                    break;
            }
            PageFrameClose();
        }

        private void BusinessLogicSave()
        {
            try
            {
                // The new item is created from the resource root, the directory kind and the
                // parent path parsed in Page_Load.
                BL.Admin.Resource.ResourceSave mResourceSave = new BL.Admin.Resource.ResourceSave(UserName, ResourceLogicalPath, mResourceDirectory, mParentPath);
                mResourceSave.Execute();

                // Only the pressed submit button is posted, so a non-empty submitSave means plain
                // Save. Anything else takes the return path.
                if (CommonHelper.ReplaceNullString(Request.Form["submitSave"]).Trim().Length > 0)
                {   // If click 'Save', then return to Modify Resource Item for this new resource item
                    // Opens ModifyResource.aspx in Open mode with Dialogue=false, EditTool=true,
                    // the same directory and parent, and the ResourceItem that ResourceSave
                    // reports. The editor therefore opens on the item just created. Every value is
                    // URL-encoded.
                    String mSubmitAction = String.Format("{0}&Dialogue=false&EditTool=true&ResourceDirectory={1}&ParentPath={2}&ResourceItem={3}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx", ActivePageMenuName, PageModeEnum.Open), Server.UrlEncode(mResourceDirectory.ToString()), Server.UrlEncode(mParentPath), Server.UrlEncode(mResourceSave.ResourceItem));
                    mSubmitAction = CommonHelper.AttachPrintFriendly2Url(mSubmitAction, CurrentBase.PrintFriendly);
                    Response.Redirect(mSubmitAction, true);
                }
                else
                {   // If click 'Save and Return', then return to Resource Tree
                    // Save and Return goes to the resource tree in Open mode, also keeping the
                    // print-friendly flag.
                    String mSubmitAction = String.Format("{0}#UiBookmark", CommonHelper.AttachMenuContextPageMode2Url("ShowResourceTree.aspx", ActivePageMenuName, PageModeEnum.Open));
                    mSubmitAction = CommonHelper.AttachPrintFriendly2Url(mSubmitAction, CurrentBase.PrintFriendly);
                    Response.Redirect(mSubmitAction, true);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // This catch is required becaue Response.Redirect cause ThreadAbortException
            }
            catch (Exception ex)
            {
                // The report shows the message plus the stack trace. Its action button runs
                // history.go(-2), which steps the browser back two entries.
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("AddResource_ASPX_BusinessLogicSave_ErrorTitle", "新增资源条目"), ex.Message + ex.StackTrace, CommonHelper.GetResourceString("AddResource_ASPX_BusinessLogicSave_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void UserInterFace()
        {
            try
            {
                StringBuilder mCommand = new StringBuilder("");
                UI.Admin.Resource.AddResourceUI mAddResourceUI = new UI.Admin.Resource.AddResourceUI(UserName, BaseUrl, ClientImagesLogicalPath, ResourceLogicalPath, mResourceDirectory, mParentPath);
                UI.SubmitButton mSubmitButton = new UI.SubmitButton(BaseUrl, new String[,] { { "submitSave", CommonHelper.GetResourceString("AddResource_ASPX_UserInterFace_ButtonSaveCaption", "保存") }, { "submitSaveAndReturn", CommonHelper.GetResourceString("AddResource_ASPX_UserInterFace_ButtonSaveAndReturnCaption", "保存并返回") } }, "width='100%' border='0' cellspacing='0' cellpadding='0'");
                // The action carries the directory and parent, so that Page_Load on the Save
                // request parses the same values again.
                String mSubmitAction = String.Format("{0}&ResourceDirectory={1}&ParentPath={2}#UiBookmark", CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Save), Server.UrlEncode(mResourceDirectory.ToString()), Server.UrlEncode(mParentPath.ToString()));
                mSubmitAction = CommonHelper.AttachPrintFriendly2Url(mSubmitAction, CurrentBase.PrintFriendly);
                // AddResourceUI is rendered before the form tag is written, and its markup is
                // inserted right after that tag.
                String mCommandRender = mAddResourceUI.Render();
                // ResourceInputValidate comes from Admin/Resource/ResourceInputValidate.js, which
                // PageFrameInitialization loads. If it returns false, the post is stopped.
                String mSubmitEvent = "javascript:return ResourceInputValidate();";

                // The form uses multipart/form-data, the encoding that browsers require for
                // posting file inputs.
                mCommand.AppendFormat("<form enctype='multipart/form-data' name='formAddResource' id='formAddResource' method='post' action='{0}' onsubmit='{1}'>\n", CommonHelper.HtmlEscape(mSubmitAction), mSubmitEvent);
                mCommand.Append(mCommandRender);
                mCommand.Append(mSubmitButton.Render());
                mCommand.Append("</form>\n\n");
                mCommand.Append("<br/>\n");
                Response.Write(mCommand.ToString());
            }
            catch (Exception ex)
            {
                UI.ErrorReport mErrorReport = new UI.ErrorReport(BaseUrl, ClientImagesLogicalPath, CommonHelper.GetResourceString("AddResource_ASPX_UserInterFace_ErrorTitle", "新增资源条目"), ex.Message);
                PageClose.LightboxMessage = mErrorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Message;
            }
        }

        private void PageFrameInitialization()
        {
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "InputValidate.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "Admin/Resource/ResourceInputValidate.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "CheckBoxAutoCheck.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "ToggleLessMore.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "TreeNodeMouseEvent.js"));
            PageOpen.JavaScripts.Add(new UI.Page.JavaScript(BaseUrl, "Lightbox.js"));
        }

        private void PageFrameOpen()
        {
            // These editor settings are assigned before PageOpen.Render, so they take part in the
            // opening frame.
            PageOpen.HtmlEdit = 2;
            PageOpen.Convert_urls = true;
            Response.Write(PageOpen.Render());
        }

        private void PageFrameClose()
        {
            Response.Write(PageClose.Render());
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit. Here it requires an admin editor rather
            // than an admin, unlike the maintenance pages.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
