/*
 * Produces a reference code for one chosen community item through a post-and-redirect cycle.
 * UserInterFace mode writes a form around CommunityReferenceUI and shows the code passed in the
 * ReferenceCode query value. Submitting the form posts to this page in Generate mode, which builds
 * a parameterless CommunityReferenceUI, reads its ReferenceCode and redirects back to
 * UserInterFace mode with that code in the query string. The two modes share no field state; the
 * code travels only through the URL.
 */
using System;
using System.Text;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Admin.Community;
using PortalComponent.UI.Page;
using PortalComponent.UI.Menu;
namespace Portal.Admin.Community
{
    /// <summary>
    /// <para>Class Name:        ReferenceCommunity</para>
    /// <para>Description:       Generate the reference code of the selected community item while selecting one community item in this page.</para>
    /// </summary>
    public class ReferenceCommunity : Template
    {
        /// <summary>
        /// Holds the trimmed ReferenceCode query value, which is read before the page frame opens
        /// and is only used by the UI step.
        /// </summary>
        private String mReferenceCode = "";

        private void Page_Load(Object sender, EventArgs e)
        {
            RemoveCache();
            mReferenceCode = GetQueryString("ReferenceCode").Trim();

            // Scripts must be on PageOpen before PageFrameOpen renders it.
            PageFrameInitialization();
            PageFrameOpen();

            // Any mode other than Generate, including an unset one, renders the form.
            switch (Current.PageMode)
            {
                case PageModeEnum.Generate:
                    BusinessLogicGenerate();
                    break;
                case PageModeEnum.UserInterFace:
                default:
                    UserInterFace();
                    break;
            }

            PageFrameClose();
        }

        private void BusinessLogicGenerate()
        {
            try
            {
                // Each path starts with the lightbox off; only the catch blocks switch it on, with
                // the Information type.
                PageClose.LightboxType = LightboxTypeEnum.Debug;
                PageClose.LightboxOn = false;

                CommunityReferenceUI ui = new CommunityReferenceUI();
                PortalHashTable alParameters = ui.BuildStoredProcedureParameterValues();

                String identification = ui.ReferenceCode;
                String bookmark = "#UiBookmark";
                // Example: the code "a b" is URL-encoded as "a+b", giving the UserInterFace URL
                // followed by &ReferenceCode=a+b#UiBookmark before the print-friendly flag is
                // attached.
                String url = String.Format("{0}&ReferenceCode={1}{2}",
                    CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.UserInterFace),
                    Server.UrlEncode(identification),
                    bookmark);
                url = CommonHelper.AttachPrintFriendly2Url(url, CurrentBase.PrintFriendly);

                // Redirecting instead of rendering here lands the browser on a UserInterFace URL
                // that displays the generated code.
                Response.Redirect(url, true);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Do nothing! This exception is the result of Response.Rediect(url, true);
                // Ref:
                // http://groups-beta.google.com/group/microsoft.public.dotnet.framework.aspnet/browse_thread/thread/56e3323b30f5cf1c/f5176ccc3e9978ea?lnk=st&q=System.Threading.ThreadAbortException+response.redirect&rnum=1&hl=en#f5176ccc3e9978ea
            }
            catch (Exception ex)
            {
                // history.go(-1) returns to the form that posted to Generate.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("ReferenceCommunity_ASPX_BusinessLogicGenerate_ErrorTitle", "生成社区引用代码"), ex.Message,
                                                          CommonHelper.GetResourceString("ReferenceCommunity_ASPX_BusinessLogicGenerate_ErrorAction", "返回"), "javascript:history.go(-1);");
                PageClose.LightboxMessage = errorReport.Render();
                PageClose.LightboxOn = true;
                PageClose.LightboxType = LightboxTypeEnum.Information;
            }
        }

        private void UserInterFace()
        {
            try
            {
                PageClose.LightboxType = LightboxTypeEnum.Debug;
                PageClose.LightboxOn = false;

                StringBuilder sb = new StringBuilder("");

                CommunityReferenceUI ui = new CommunityReferenceUI(UserName,
                                        BaseUrl, ThisContextPage, ClientImagesLogicalPath);
                ui.Menu = Menu;
                // Passes the code from the Generate redirect to the UI so that it is displayed.
                ui.ReferenceCode = mReferenceCode;

                SubmitButton submitButton = new SubmitButton(BaseUrl,
                                                             new string[, ] {
                            {"submitGenerate", CommonHelper.GetResourceString("ReferenceCommunity_ASPX_UserInterFace_ButtonGenerateCaption", "生成社区引用代码")}
                            },
                                                             "width='100%' border='0' cellspacing='0' cellpadding='0'", "250px");

                // The action carries only the page mode, so the selected item reaches the Generate
                // step only through the posted form fields.
                String formAction
                    = String.Format("{0}",
                        CommonHelper.AttachPageMode2Url(ThisContextPage, PageModeEnum.Generate));
                formAction = CommonHelper.AttachPrintFriendly2Url(formAction, CurrentBase.PrintFriendly);
                // RadioValidate checks the radioCommunityItem group, and a false return cancels
                // the submit.
                String formSubmitEvent
                    = "javascript:return RadioValidate(\"radioCommunityItem\");";
                sb.AppendFormat("<form name='formGenerate' id='formGenerate' method='post' action='{0}' onsubmit='{1}'>\n",
                    CommonHelper.HtmlEscape(formAction),
                    formSubmitEvent);

                sb.Append(ui.Render());
                sb.Append(submitButton.Render());

                sb.Append("</form>\n\n");

                Response.Write(sb.ToString());
            }
            catch (Exception ex)
            {
                // Unlike the Generate error, this report has no action link.
                ErrorReport errorReport = new ErrorReport(BaseUrl, ClientImagesLogicalPath,
                                                          CommonHelper.GetResourceString("ReferenceCommunity_ASPX_UserInterFace_ErrorTitle", "社区引用"), ex.Message);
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

        /// <summary>
        /// This page requires an admin editor instead of an admin, unlike the move and order pages.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

            NeedLogin = true;
            NeedAdmin = false;
            NeedAdminEditor = true;
        }

        private void PageFrameInitialization()
        {
            ReferenceCommunity referenceCommunity = this;

            referenceCommunity.PageOpen.JavaScripts.Add(new JavaScript(referenceCommunity.BaseUrl, "InputValidate.js"));

            referenceCommunity.PageOpen.JavaScripts.Add(new JavaScript(referenceCommunity.BaseUrl, "CheckBoxAutoCheck.js"));

            referenceCommunity.PageOpen.JavaScripts.Add(new JavaScript(referenceCommunity.BaseUrl, "ToggleLessMore.js"));

            referenceCommunity.PageOpen.JavaScripts.Add(new JavaScript(referenceCommunity.BaseUrl, "TreeNodeMouseEvent.js"));
            referenceCommunity.PageOpen.JavaScripts.Add(new JavaScript(referenceCommunity.BaseUrl, "Lightbox.js"));

            return;
        }

        private void PageFrameOpen()
        {
            ReferenceCommunity referenceCommunity = this;

            referenceCommunity.Response.Write(referenceCommunity.PageOpen.Render());

            return;
        }

        private void PageFrameClose()
        {
            ReferenceCommunity referenceCommunity = this;

            referenceCommunity.Response.Write(referenceCommunity.PageClose.Render());

            return;
        }
        #endregion
    }
}
