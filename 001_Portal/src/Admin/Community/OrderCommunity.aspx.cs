/*
 * Reorders a community item in a single request, with no form step. Page_Load reads the directory,
 * item and action from the query string, runs CommunityOrder, and redirects. When FromTree is set
 * it redirects to CommonHelper.RedirectBack(); otherwise it goes to the active page menu. PageOpen
 * is written first and PageClose last, so an error lightbox set in Community_Order appears in the
 * closing frame.
 */
using System;

using PortalComponent;
using PortalComponent.BL.Admin.Community;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;
namespace Portal.Admin.Community
{
    /// <summary>
    /// <para>Class Name:        OrderCommunity</para>
    /// <para>Description:       Order community UI and Business logic.</para>
    /// </summary>
    public class OrderCommunity : Template
    {
        private CommunityDirectoryEnum mCommunityDirectory = CommunityDirectoryEnum.Community;
        private int mCommunityItem = 0;
        /// <summary>
        /// Passed unchanged to CommunityOrder; "1" is the fallback given when reading the query
        /// string.
        /// </summary>
        private int mAction = 0;

        private bool mFromTree = false;

        private void Page_Load(Object sender, EventArgs e)
        {
            RemoveCache();

            PageFrameInitialization();
            PageFrameOpen();
            // The fallback here is "Community", and the value must exactly match an enum member
            // name or Enum.Parse throws.
            mCommunityDirectory
                = (CommunityDirectoryEnum)Enum.Parse(typeof(CommunityDirectoryEnum), GetQueryString("CommunityDirectory", "Community"));
            mCommunityItem = CommonHelper.ReplaceNullInt(GetQueryString("CommunityItem", "0"));
            mAction = CommonHelper.ReplaceNullInt(GetQueryString("Action", "1"));

            mFromTree = CommonHelper.ReplaceNullBool(GetQueryString("FromTree", "false"));

            // The reorder runs on every load of this page, so each request to this URL repeats it.
            Community_Order(mCommunityDirectory, mCommunityItem, mAction);

            PageFrameClose();
        }

        private void Community_Order(
            CommunityDirectoryEnum pCommunityDirectory, int pCommunityItem, int pAction)
        {
            // The ThreadAbortException thrown by Response.Redirect(url, true) is caught before the
            // general handler, so a successful redirect is not shown as an error.
            try
            {
                CommunityOrder obj
                    = new CommunityOrder(
                        UserName,
                        pCommunityDirectory, pCommunityItem, pAction);
                obj.Execute();

                if (mFromTree)
                {
                    // A tree request returns to CommonHelper.RedirectBack() rather than to an
                    // address from the business object.
                    Response.Redirect(CommonHelper.AttachPrintFriendly2Url(CommonHelper.RedirectBack(),
                                                                           CurrentBase.PrintFriendly), true);
                }
                else
                {
                    Response.Redirect(
                        CommonHelper.AttachPrintFriendly2Url(
                            ((MenuBase) Menu.ActivePageMenu).Url, CurrentBase.PrintFriendly), true);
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
                // history.go(-1) returns to the page that linked here, because this page posts no
                // form of its own.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("HideCommunity_ASPX_CommunityOrder_ErrorTitle", "设置社区次序"), ex.Message,
                                                          CommonHelper.GetResourceString("HideCommunity_ASPX_CommunityOrder_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Information;
            }
        }

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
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
            OrderCommunity orderCommunity = this;

            // Only the lightbox script is registered, because this page renders no form.
            orderCommunity.PageOpen.JavaScripts.Add(new JavaScript(orderCommunity.BaseUrl, "Lightbox.js"));

            return;
        }

        private void PageFrameOpen()
        {
            OrderCommunity orderCommunity = this;

            orderCommunity.Response.Write(orderCommunity.PageOpen.Render());

            return;
        }

        private void PageFrameClose()
        {
            OrderCommunity orderCommunity = this;

            orderCommunity.Response.Write(orderCommunity.PageClose.Render());

            return;
        }
        #endregion
    }
}
