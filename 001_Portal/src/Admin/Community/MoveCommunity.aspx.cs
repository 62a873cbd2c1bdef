/*
 * Moves a community item under a new parent, using one page for two requests. With an unset or
 * UserInterFace page mode, it writes a form around the CommunityMoveUI picker. The form posts back
 * to this page in Move mode and carries the directory, item, parent and FromTree values in its
 * URL. The Move request runs CommunityMove and then redirects. Page_Load writes the PageOpen frame
 * before either branch and the PageClose frame after it, so an error lightbox set in a catch block
 * shows up when PageClose renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PortalComponent;
using PortalComponent.BL.Admin.Community;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI.Page;
using PortalComponent.UI.Menu;
namespace Portal.Admin.Community
{
    /// <summary>
    /// <para>Class Name:        MoveCommunity</para>
    /// <para>Description:       Move community UI and Business Logic.</para>
    /// </summary>
    public class MoveCommunity : Template
    {
        /// <summary>
        /// Page_Load always overwrites this from the query string; the initializer only holds until
        /// then.
        /// </summary>
        private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Forum;

        private int mCommunityItem = 0;
        private int mParent = 0;

        /// <summary>
        /// Chooses where to redirect after a move. It is copied into the form action so that the
        /// Move request sees the same value as the UI request.
        /// </summary>
        private bool mFromTree = false;

        private void Page_Load(Object sender, EventArgs e)
        {
            RemoveCache();

            // Scripts are added to PageOpen here, so this has to run before PageFrameOpen renders
            // PageOpen.
            PageFrameInitialization();
            PageFrameOpen();
            // The query value must exactly match a CommunityDirectoryEnum member name, or
            // Enum.Parse throws; "Forum" is passed as the fallback.
            mCommunityDirectory
                = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), GetQueryString("CommunityDirectory", "Forum"));
            mCommunityItem = CommonHelper.ReplaceNullInt(GetQueryString("CommunityItem", "0"));
            mParent = CommonHelper.ReplaceNullInt(GetQueryString("Parent", "0"));

            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            // Any page mode other than Move, including an unset one, renders the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.Move:
                    BusinessLogicMove();
                    break;
                case PageModeEnum.UserInterFace:
                default:
                    UserInterFace();
                    break;
            }

            PageFrameClose();
        }

        private void BusinessLogicMove()
        {
            // Response.Redirect with true ends the request by throwing ThreadAbortException. That
            // exception is caught ahead of the general handler, so a successful move is not
            // reported as an error; the runtime rethrows it after the empty catch.
            try
            {
                CommunityMove obj = new CommunityMove(
                    UserName,
                    ClientImagesLogicalPath,
                    mCommunityDirectory, mCommunityItem, mParent);

                obj.Execute();

                // A move started from the tree returns to the address that CommunityMove supplies;
                // any other move returns to the URL of the active page menu.
                if (mFromTree)
                {
                    Response.Redirect(CommonHelper.AttachPrintFriendly2Url(obj.RedirectBack,
                                                                           CurrentBase.PrintFriendly), true);
                }
                else
                {
                    Response.Redirect(
                        CommonHelper.AttachPrintFriendly2Url(
                            ((MenuBase) Menu.ActivePageMenu).Url, CurrentBase.PrintFriendly),
                        true);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Do nothing! This exception is the result of Response.Rediect(url, true);
                // Ref:
                // http://groups-beta.google.com/group/microsoft.public.dotnet.framework.aspnet/browse_thread/thread/56e3323b30f5cf1c/f5176ccc3e9978ea?lnk=st&q=System.Threading.ThreadAbortException+response.redirect&rnum=1&hl=en#f5176ccc3e9978ea
            }
            catch (Exception ex)
            {
                // history.go(-2) steps back past the form page that posted this Move request. The
                // message reaches the browser when PageFrameClose renders PageClose.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("MoveCommunity_ASPX_BusinessLogicMove_ErrorTitle", "移动论坛"), ex.Message,
                                                          CommonHelper.GetResourceString("MoveCommunity_ASPX_BusinessLogicMove_ErrorAction", "返回"), "javascript:history.go(-2);");
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Information;
            }
        }

        private void UserInterFace()
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder("");

                CommunityMoveUI ui = new CommunityMoveUI(
                    UserName,
                    BaseUrl, ThisContextPage,
                    ClientImagesLogicalPath,
                    mCommunityDirectory, mCommunityItem, mParent);
                // BusinessLogicMove takes its return address from CommunityMove.RedirectBack, not
                // from this value.
                ui.RedirectBack = GetQueryString("RedirectBack");

                SubmitButton submitButton = new SubmitButton(BaseUrl,
                                                             new string[, ] {
                            {"submitMove", CommonHelper.GetResourceString("MoveCommunity_ASPX_UserInterFace_ButtonMoveCaption", "移动")}},
                                                             "width='100%' border='0' cellspacing='0' cellpadding='0'");

                // Example: directory Forum, item 12, parent 3, not from tree gives the Move-mode
                // URL followed by
                // &CommunityDirectory=Forum&CommunityItem=12&Parent=3&FromTree=False#UiBookmark.
                // The bool prints as "False" or "True", and the leading '&' assumes the page-mode
                // URL already has a query string.
                String formAction
                    = String.Format("{0}&CommunityDirectory={1}&CommunityItem={2}&Parent={3}&FromTree={4}{5}",
                        CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Move),
                        Server.UrlEncode(mCommunityDirectory.ToString()),
                        mCommunityItem.ToString(),
                        mParent.ToString(),
                        mFromTree.ToString(),
                        "#UiBookmark");
                formAction = CommonHelper.AttachPrintFriendly2Url(formAction, CurrentBase.PrintFriendly);
                String formSubmitEvent
                    = "javascript:return RadioValidate(\"radioCommunityDirectoryTarget\");";

                // The action is HTML-escaped because it sits inside a single-quoted attribute, and
                // the onsubmit script uses only double quotes for the same reason. A false return
                // from RadioValidate cancels the submit.
                sb.AppendFormat("<form name='formMoveCommunity' id='formMoveCommunity' method='post' action='{0}' onsubmit='{1}'>\n",
                    CommonHelper.HtmlEscape(formAction),
                    formSubmitEvent);

                sb.Append(ui.Render());
                sb.Append(submitButton.Render());

                sb.Append("</form>\n\n");

                Response.Write(sb.ToString());
            }
            catch (Exception ex)
            {
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("MoveCommunity_ASPX_UserInterFace_ErrorTitle", "移动论坛"), ex.Message);
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Information;
            }
        }

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
            // The access flags are set in InitializeComponent, so they are in place before
            // base.OnInit runs.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

            NeedLogin = true;
            NeedAdmin = true;
            NeedAdminEditor = false;
        }

        private void PageFrameInitialization()
        {
            MoveCommunity moveCommunity = this;

            moveCommunity.PageOpen.JavaScripts.Add(new JavaScript(moveCommunity.BaseUrl, "InputValidate.js"));

            moveCommunity.PageOpen.JavaScripts.Add(new JavaScript(moveCommunity.BaseUrl, "CheckBoxAutoCheck.js"));

            moveCommunity.PageOpen.JavaScripts.Add(new JavaScript(moveCommunity.BaseUrl, "ToggleLessMore.js"));

            moveCommunity.PageOpen.JavaScripts.Add(new JavaScript(moveCommunity.BaseUrl, "TreeNodeMouseEvent.js"));
            moveCommunity.PageOpen.JavaScripts.Add(new JavaScript(moveCommunity.BaseUrl, "Lightbox.js"));

            return;
        }

        private void PageFrameOpen()
        {
            MoveCommunity moveCommunity = this;

            moveCommunity.Response.Write(moveCommunity.PageOpen.Render());

            return;
        }

        private void PageFrameClose()
        {
            MoveCommunity moveCommunity = this;

            moveCommunity.Response.Write(moveCommunity.PageClose.Render());

            return;
        }
        #endregion
    }
}
