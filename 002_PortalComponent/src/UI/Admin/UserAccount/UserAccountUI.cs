/*
 * Builds the HTML for a user account's admin screens and turns the matching form post back into
 * stored-procedure parameters. Render picks a layout by page mode: the full profile form with
 * group and role pickers, a one-field save-as form, or a query form whose criteria each sit behind
 * a check box. BuildStoredProcedureParameterValues reads the post, or the query string when
 * paging, copies the values into the same fields Render draws from, and keeps a query string for
 * later pages. DataBind fills those fields from the database by account name, so an edit runs
 * DataBind, then Render, then BuildStoredProcedureParameterValues on post.
 */
using System;
using System.Text;
using System.Web;
using System.Data;
using System.Threading;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.PortalFuscator;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.Admin.UserAccount
{
    /// <summary>
    /// Holds one account's profile plus the query criteria. Each m-prefixed field is both what
    /// Render prints and what BuildStoredProcedureParameterValues or DataBind overwrites, so these
    /// methods share state only through the instance. Calling Render after
    /// BuildStoredProcedureParameterValues therefore redraws the form with the values just posted
    /// rather than the stored ones.
    /// </summary>
    public class UserAccountUI : PortalComponentBase
    {
        /// <summary>
        /// Prefix for image URLs. Query mode puts it in front of the Less/More icon names, and
        /// Modify mode passes it to CommonHelper.RenderResource for the portrait preview. It is set
        /// only by the constructors or the property.
        /// </summary>
        private string  mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value;}
        }

        /// <summary>
        /// Account name. It is the key DataBind looks the account up by, and an empty value makes
        /// UserRoleInterface pre-tick the Community role. In query modes
        /// BuildStoredProcedureParameterValues may set it to null when the name criterion is not
        /// ticked.
        /// </summary>
        private string mName = "";
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Password as typed. Render puts it back into the password box, and
        /// BuildStoredProcedureParameterValues sends it under "Password" and, passed through
        /// PortalFuscator.Fuscate, under "EncryptedPassword". DataBind never reads it from the
        /// database.
        /// </summary>
        private string mPassword = "";
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// Takes 1 when the posted ignore-password box was ticked and 2 when it was not; the
        /// default is 2. Only the Input/Modify branch of BuildStoredProcedureParameterValues
        /// changes it, and it goes out as the "IgnorePassword" parameter.
        /// </summary>
        private int mIgnorePassword = 2;
        public int IgnorePassword
        {
            get { return mIgnorePassword; }
            set { mIgnorePassword = value; }
        }

        /// <summary>
        /// FirstName through Address are plain text fields. Each one is filled the same way from
        /// the form, the query string or the account row, and it is null in query modes when its
        /// criterion box is unticked.
        /// </summary>
        private string mFirstName = "";
        public string FirstName
        {
            get { return mFirstName; }
            set { mFirstName = value; }
        }

        private string mLastName = "";
        public string LastName
        {
            get { return mLastName; }
            set { mLastName = value; }
        }

        private string mTel = "";
        public string Tel
        {
            get { return mTel; }
            set { mTel = value; }
        }

        private string mEmail = "";
        public string Email
        {
            get { return mEmail; }
            set { mEmail = value; }
        }

        private string mMobile = "";
        public string Mobile
        {
            get { return mMobile; }
            set { mMobile = value; }
        }

        private string mFax = "";
        public string Fax
        {
            get { return mFax; }
            set { mFax = value; }
        }

        private string mMSN = "";
        public string MSN
        {
            get { return mMSN; }
            set { mMSN = value; }
        }

        private string mSkype = "";
        public string Skype
        {
            get { return mSkype; }
            set { mSkype = value; }
        }

        private string mTwitter = "";
        public string Twitter
        {
            get { return mTwitter; }
            set { mTwitter = value; }
        }

        private string mQQ = "";
        public string QQ
        {
            get { return mQQ; }
            set { mQQ = value; }
        }

        private string mAddress = "";
        public string Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }

        /// <summary>
        /// Sex is the selected ID for the Sex select box. It defaults to 1, and both the
        /// Input/Modify post and DataBind fall back to 1 as well. In query modes, 0 stands for
        /// "criterion not ticked".
        /// </summary>
        private int mSex = 1;
        public int Sex
        {
            get { return mSex; }
            set { mSex = value; }
        }

        private string mOrganization = "";
        public string Organization
        {
            get { return mOrganization; }
            set { mOrganization = value; }
        }

        private string mPosition = "";
        public string Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Rank defaults to 1000000, and the Input/Modify post and DataBind use the same number as
        /// their fallback. In query and task-list modes, 0 means the rank criterion was not ticked.
        /// </summary>
        private int mRank = 1000000;
        public int Rank
        {
            get { return mRank; }
            set { mRank = value; }
        }

        private string mRemark = "";
        public string Remark
        {
            get { return mRemark; }
            set { mRemark = value; }
        }

        /// <summary>
        /// Comma-separated group IDs, for example "3,7,12". UserGroupInterface splits this on
        /// commas to decide which group boxes to tick. DataBind rebuilds it from
        /// UserUserGroupsSelect, and the Input/Modify post replaces it with the browser's
        /// comma-joined checkUserGroup values.
        /// </summary>
        private string mUserGroups = "";
        public string UserGroups
        {
            get { return mUserGroups; }
            set { mUserGroups = value; }
        }

        /// <summary>
        /// Comma-separated role IDs, for example "2,5". DataBind takes it from the account row's
        /// UserRoles column. The Input/Modify post rebuilds it from every ticked checkUserRole{ID}
        /// box, and UserRoleInterface compares each role ID against its parts.
        /// </summary>
        private string mUserRoles = "";
        public string UserRoles
        {
            get { return mUserRoles; }
            set { mUserRoles = value; }
        }

        /// <summary>
        /// Logical path of the portrait image. Render shows a preview and a delete box only in
        /// Modify mode, and only when Server.MapPath of this path points to an existing file. On
        /// post it becomes a freshly built path for a new upload, the filtered hidden value, or ""
        /// on delete.
        /// </summary>
        private string mPortraitName = "";
        public string PortraitName
        {
            get { return mPortraitName; }
            set { mPortraitName = value; }
        }
        /// <summary>
        /// DeletePortrait and DeletePortraitName are outputs of the Input/Modify post for the
        /// caller. DeletePortrait turns true when the delete box was ticked. DeletePortraitName
        /// always receives the hidden portrait name after PortraitNameInFolder has filtered it, or
        /// "" when it lies outside the portrait folder.
        /// </summary>
        public bool DeletePortrait = false;
        public string DeletePortraitName = "";

        /// <summary>
        /// The uploaded portrait file. Only the first entry of Request.Files is considered, and
        /// only when it has a non-empty name and a length above zero; otherwise this is null.
        /// </summary>
        private HttpPostedFile mPortrait = null;
        public HttpPostedFile Portrait
        {
            get { return mPortrait; }
            set { mPortrait = value; }
        }

        /// <summary>
        /// Mirrors the posted checkAutoScale box. Render always draws that box ticked, and only the
        /// Input/Modify post changes this field: it is true for "on" and false when the box is
        /// absent.
        /// </summary>
        private bool mAutoScale = true;
        public bool AutoScale
        {
            get { return mAutoScale; }
            set { mAutoScale = value; }
        }

        /// <summary>
        /// Logical folder for portraits. New uploads are named "{this}{new guid}/{file name}", and
        /// PortraitNameInFolder accepts a posted name only if it maps under this folder. It has to
        /// be set before BuildStoredProcedureParameterValues runs in Input or Modify mode.
        /// </summary>
        public string UserAccountPortraitLogicalPath = "";
        /// <summary>
        /// When true, the Input/Modify header also shows a success message, which the page script
        /// ObjectFadeout then fades out.
        /// </summary>
        public bool UserAccountSaveSuccess = false;

        /// <summary>
        /// The register-date criterion starts as today's date, read when the object is constructed.
        /// A query post without the date box ticked sets all three parts to 0, and task-list mode
        /// does the same.
        /// </summary>
        private int mQueryRegisterDateYear = DateTime.Today.Year;
        public int QueryRegisterDateYear
        {
            get { return mQueryRegisterDateYear; }
            set { mQueryRegisterDateYear = value; }
        }

        private int mQueryRegisterDateMonth = DateTime.Today.Month;
        public int QueryRegisterDateMonth
        {
            get { return mQueryRegisterDateMonth; }
            set { mQueryRegisterDateMonth = value; }
        }

        private int mQueryRegisterDateDay = DateTime.Today.Day;
        public int QueryRegisterDateDay
        {
            get { return mQueryRegisterDateDay; }
            set { mQueryRegisterDateDay = value; }
        }

        /// <summary>
        /// Read-only. It is filled by BuildStoredProcedureParameterValues in the Query,
        /// BusinessLogicQuery, TaskList, Paging and OrderBy modes, as
        /// "&amp;Name=...&amp;FirstName=...&amp;UserRole=n", so a caller can append it to paging
        /// links; the Paging/OrderBy branch reads the same keys back from the query string. It
        /// stays "" in the other modes.
        /// </summary>
        private string mQueryPersistString = "";
        public string QueryPersistString
        {
            get 
            {
                return mQueryPersistString;
            }
        }

        /// <summary>
        /// Read-only role criterion: the selectUserRole value when checkUserRole was ticked,
        /// otherwise 0. It is set only in the query-type branches of
        /// BuildStoredProcedureParameterValues.
        /// </summary>
        private int mQueryUserRole = 0;
        public int QueryUserRole
        {
            get
            {
                return mQueryUserRole;
            }
        }

        /// <summary>
        /// Records the ID of the role named "Community" (compared case-insensitively) while
        /// UserRoleInterface walks the roles. It stays 0 until that method has run and met such a
        /// role.
        /// </summary>
        private int CommunityUserRoleID = 0;

        public UserAccountUI()
        {
        }

        /// <summary>
        /// Stores the caller's user name in the inherited UserName property. This is separate from
        /// Name, which is the account being edited.
        /// </summary>
        public UserAccountUI(string pUserName)
        {
            this.UserName = pUserName;
        }

        /// <summary>
        /// Chains to the one-argument constructor, then sets the base URL and the image prefix used
        /// by query-mode icons and the portrait preview.
        /// </summary>
        public UserAccountUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath)
            : this(pUserName)
        {
            this.BaseUrl = pBaseUrl;
            this.mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// Full constructor. It also records the context page and presets Name, so DataBind can be
        /// called next to load that account.
        /// </summary>
        public UserAccountUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pName)
            : this(pUserName,pBaseUrl,pClientImagesLogicalPath)
        {
            this.ThisContextPage = pThisContextPage;
            this.mName = pName;
        }

        /// <summary>
        /// Main Function, Render -
        /// 
        /// </summary>
        /// <returns></returns>
        public string Render(PageModeEnum pPageMode)
        {
            // Render returns the HTML for one page mode. Input and Modify share one layout and
            // differ only in a read-only name, the ignore-password box and the portrait preview.
            // SaveAs asks for a new name, and Query draws the criteria form. Any other mode yields
            // just the bookmark anchor. Every input is prefilled from the current fields.
            string RenderString = "";

            StringBuilder RenderStringBuilder = new StringBuilder("");

            try
            {
                // A named anchor at the top of the output, so the page can link or scroll straight
                // to this block.
                RenderStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                // One PortalInput is reused for the whole page. The pattern throughout is to queue
                // a caption, a marker and a control, then append PortalUserAccountInput.Render()
                // between hand-written <tr> tags.
                PortalInput.PortalInput PortalUserAccountInput = new PortalInput.PortalInput();

                switch (pPageMode)
                {
                    // Input and Modify fall through to the same code. Later checks on pPageMode ==
                    // Modify switch on the read-only name, the narrower password box with its
                    // ignore box, and the portrait preview.
                    case PageModeEnum.Input:        //Input New Account
                    case PageModeEnum.Modify:       //Modify Account
                        StringBuilder RenderSubStringBuilder = new StringBuilder("");
                        // The header is built in its own builder, because it is handed to a
                        // PortalRoundCornerGrid header rather than written straight into the page.
                        RenderSubStringBuilder.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        RenderSubStringBuilder.Append("<tr>");
RenderSubStringBuilder.AppendFormat("<td>{0}</td>", string.Format("{0}", CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputHeader", "用户基本资料")));
// The success cell only appears after a save has set UserAccountSaveSuccess. The inline script
// targets the div by its id, so the id in the div and in the ObjectFadeout call must stay the
// same.
if (this.UserAccountSaveSuccess == true)
{
    RenderSubStringBuilder.Append(@"<td>");
    RenderSubStringBuilder.AppendFormat("<div class='FadeoutTips' id='divUserAccountSaveSuccessTips'>{0}</div>", CommonHelper.GetResourceString("AddUserAccount_ASPX_UserInterFace_SuccessMessage", "用户账号添加成功完成，请继续添加新的用户 ..."));
    RenderSubStringBuilder.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
    RenderSubStringBuilder.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
    RenderSubStringBuilder.Append("ObjectFadeout(\"divUserAccountSaveSuccessTips\",2000,\"block\");\t\t\t\t\n");
    RenderSubStringBuilder.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
    RenderSubStringBuilder.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
    RenderSubStringBuilder.Append(@"</td>");
}
RenderSubStringBuilder.Append(@"</tr>");
RenderSubStringBuilder.Append("</table>\n\n");
                        PortalRoundCornerGrid UserAccountInputHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, RenderSubStringBuilder.ToString());
                        RenderStringBuilder.Append(UserAccountInputHeader.Render());

                        // The profile table is laid out in six columns: caption, marker cell and
                        // input for each of two fields per row. Full-width rows later pass 6 to
                        // PortalTableElement or write colspan='6' so they line up.
                        RenderStringBuilder.AppendFormat("<table id='UserAccountProfile' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputName", "账号")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));

                        // In Modify mode the name box is read-only, so an edit cannot rename the
                        // account. SaveAs is the mode for a new name.
                        string mTextAttribute = "";
                        if (pPageMode == PageModeEnum.Modify) mTextAttribute = "readonly";

                        // Only Modify mode gets the ignore-password box, drawn ticked, with the
                        // password box narrowed to 50 so both fit in one cell. The post turns a
                        // ticked box into IgnorePassword = 1.
                        string mUiIgnorePassword = "";
                        string mUiPasswordWidth = "100%";
                        if (pPageMode == PageModeEnum.Modify)
                        {
                            mUiIgnorePassword = string.Format(@"<input type='checkbox' id='checkIgnorePassword' name='checkIgnorePassword' checked style='margin-left:10px;position:relative;top:2px;' />&nbsp;{0}"
                                , CommonHelper.GetResourceString("UserAccountUI_CS_Render_IgnorePassword", "忽略"));
                            mUiPasswordWidth = "50";
                        }

                        // A "*" marker flags the required fields: Name, Password and Email. The
                        // other fields get an &nbsp; marker so the six-column grid keeps its
                        // shape.
                        PortalUserAccountInput.AddLiteral(new PortalLiteral("<span class='GridNormalHighlight' style='float:right;'>*</span>"
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // The validator pattern ^[^\,]{1,50}$ accepts 1 to 50 characters with no
                        // comma. For example, "alice" passes, while "a,b", an empty name and a
                        // 51-character name are rejected with the localized message.
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Name", "GridNormalTextBox", "100%", "", mTextAttribute
                            , new PortalValidator(@"^[^\,]{1,50}$",CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputNameValidator","用户名不允许使用逗号，并且长度在 1-50 之间"))
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "45%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mName));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputPassword", "密码")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral("<span class='GridNormalHighlight' style='float:right;'>*</span>"
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // The password cell is opened but not closed (CellOpen), and it is limited
                        // to 20 characters by PortalMaxLengthValidator.
                        PortalUserAccountInput.AddPassword(new PortalPassword("Password", "GridNormalTextBox", mUiPasswordWidth
                            , new PortalMaxLengthValidator(20)
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "45%", TalnodorCellOpenCloseEnum.CellOpen, "BR"), mPassword));
                        // Closes the open password cell after the optional ignore-password box. In
                        // Input mode mUiIgnorePassword is "", so this only writes "</td>".
                        PortalUserAccountInput.AddMisc(string.Format("{0}</td>", mUiIgnorePassword));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        // From here on each row repeats the caption, &nbsp; marker and text box
                        // pattern for two fields. Only Name, Password and Email carry validators
                        // other than the 50-character limits on first and last name.
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputFirstName", "姓")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("FirstName", "GridNormalTextBox", "100%"
                            , new PortalMaxLengthValidator(50)
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFirstName));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputLastName", "名")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("LastName", "GridNormalTextBox", "100%"
                            , new PortalMaxLengthValidator(50)
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mLastName));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputTel", "电话")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Tel", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTel));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputEmail", "电子邮件")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral("<span class='GridNormalHighlight' style='float:right;'>*</span>"
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // Email is the third required field. PortalEmailAddressValidator checks
                        // its format, and the "*" marker flags it.
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Email", "GridNormalTextBox", "100%"
                            , new PortalEmailAddressValidator()
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mEmail));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputMobile", "移动电话")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Mobile", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMobile));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputFax", "传真")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Fax", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFax));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputMSN", "MSN")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("MSN", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMSN));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputSkype", "Skype")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Skype", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mSkype));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputTwitter", "Twitter")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Twitter", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTwitter));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputQQ", "QQ")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("QQ", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mQQ));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        // Address takes a full-width caption row and then a full-width text area,
                        // because 6 makes each cell span all six columns.
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputAddress", "地址"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 6, TalnodorCellOpenCloseEnum.CellOpenAndClose, "LR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddTextArea(new PortalTextArea("Address", "GridNormalTextBox", "100%", 4, 40, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 6, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"), mAddress));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputSex", "性别")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // The Sex options come from the Sex table. The culture check picks the
                        // NameC column when the current culture is zh-cn and the Name column for
                        // every other culture; the option values are always the ID column, and
                        // mSex picks the selected option.
                        if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("Sex", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("Sex", "NameC", "ID"), mSex.ToString()));
                        else
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("Sex", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("Sex", "Name", "ID"), mSex.ToString()));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputOrganization", "公司")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Organization", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mOrganization));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputPosition", "职务")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Position", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mPosition));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());

                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputRank", "等级")
, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddLiteral(new PortalLiteral(string.Format(@"<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>")
, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // Rank is edited as text holding the integer mRank. A value that does not
                        // parse on post falls back to 1000000 in
                        // BuildStoredProcedureParameterValues.
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Rank", "GridNormalTextBox", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mRank.ToString()));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        // The preview block is built only in Modify mode, and only when the stored
                        // portrait file exists on disk. It holds the image, a delete box and a
                        // hidden copy of the current name, which the post reads back as
                        // hiddenPortraitName.
                        StringBuilder InputDeletePortraitRender = new StringBuilder("");
                        if (pPageMode == PageModeEnum.Modify && System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(mPortraitName)))
                        {
                            InputDeletePortraitRender.Append("<br/><br/>");
                            InputDeletePortraitRender.Append(CommonHelper.RenderResource(mClientImagesLogicalPath,mPortraitName, false, true, false,false));
                            InputDeletePortraitRender.Append("<br/><br/>");
                            InputDeletePortraitRender.Append("<span style='position:relative;left:-3px;top:1px;'>");
                            InputDeletePortraitRender.Append("<input type='checkbox' name='checkDeletePortrait' id='checkDeletePortrait' />");
                            InputDeletePortraitRender.Append("</span>");
                            InputDeletePortraitRender.Append("&nbsp;");
                            InputDeletePortraitRender.Append(CommonHelper.GetResourceString(@"UserAccountUI_CS_Render_DeletePortrait","删除该头像"));
                            // The hidden value is HTML-escaped so a quote in the path cannot end
                            // the attribute. On post it still passes through PortraitNameInFolder
                            // before it is used.
                            InputDeletePortraitRender.AppendFormat(@"<input type='hidden' name='hiddenPortraitName' id='hiddenPortraitName' value='{0}' />", CommonHelper.HtmlEscape(mPortraitName));
                        }

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputPortrait", "头像"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 6, TalnodorCellOpenCloseEnum.CellOpenAndClose, "LR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        // The file input is named filePortrait.
                        // BuildStoredProcedureParameterValues ignores the name and takes
                        // Request.Files[0], so this must remain the form's only file input.
                        PortalUserAccountInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='6'><input class='GridNormalFile' type='file' name='filePortrait' id='filePortrait' />{1}</td>\n"
                            , CommonHelper.TableCellBorderWidthStyle("LR")
                            , InputDeletePortraitRender.ToString()));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        // The auto-scale box is always drawn ticked, even when the current
                        // AutoScale value is false.
                        PortalUserAccountInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='6'><input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' checked />{1}</td>\n"
                            , CommonHelper.TableCellBorderWidthStyle("BLR")
                            , CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputRemark", "备注"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 6, TalnodorCellOpenCloseEnum.CellOpenAndClose, "LR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddTextArea(new PortalTextArea("Remark", "GridNormalTextBox", "100%", 4, 40, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 6, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"), mRemark));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("</table>\n");
                        PortalRoundCornerGrid UserAccountInputFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("UserAccountUI_CS_Render_InputDescription", "用户基本资料描述"));
                        RenderStringBuilder.Append(UserAccountInputFooter.Render());


                        RenderStringBuilder.Append("<br/><br/><br/>\n");

                        // Under the profile table come the group checkboxes and then the role
                        // checkboxes, each built from a fresh database read on every Render.
                        RenderStringBuilder.Append(UserGroupInterface());

                        RenderStringBuilder.Append("<br/><br/><br/>\n");

                        RenderStringBuilder.Append(UserRoleInterface());
                        break;

                    // Save-as only asks for the new account name, with the same no-comma,
                    // 1-to-50-character rule as the profile form. The rest of the copy is left to
                    // the caller.
                    case PageModeEnum.SaveAs:       //Save As A New Account
                        RenderStringBuilder.Append("<div class='Separator'></div>");
                        RenderStringBuilder.AppendFormat("<table id='NewUserAccount' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        RenderStringBuilder.AppendFormat("<tr><td class='GridTitle' colspan='2' style='text-align:left;' {0}>{1}</td></tr>\n", CommonHelper.TableCellBorderWidthStyle("TBLR"), CommonHelper.GetResourceString("UserAccountUI_CS_Render_SaveAsHeader", "本用户账号另存为新账号"));
                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_SaveAsName", "新账号")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Name", "GridNormalTextBox", "100%"
                            , new PortalValidator(@"^[^\,]{1,50}$",CommonHelper.GetResourceString("UserAccountUI_CS_Render_SaveAsNameValidator","用户名不允许使用逗号，并且长度在 1-50 之间"))
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mName));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");
                        RenderStringBuilder.Append("</table>\n");
                        break;

                    // The query form has a header cap with Less/More icons, an always-visible Name
                    // criterion, and every other criterion inside a div that starts hidden. Each
                    // criterion has its own box, so a search filters only on ticked fields.
                    case PageModeEnum.Query:        //Query
                        PortalRoundCornerGrid UserAccountLessHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeaderCap, "");
                        RenderStringBuilder.Append(UserAccountLessHeader.Render());
                        RenderStringBuilder.AppendFormat("<table id='tableUserAccountLess' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                        RenderStringBuilder.Append("<tr>\n");
                        RenderStringBuilder.AppendFormat("<td class='GridTitleRight' colspan='3' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
                        // The Less icon starts hidden and the More icon starts visible. Each calls
                        // ToggleLessMore with itself, the other icon and divUserAccountMore, so
                        // the ids used in these calls and in the div must match.
                        RenderStringBuilder.AppendFormat("<img id='imgUserAccountLess' alt='{0}' title='{0}' style='display:none;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgUserAccountLess\"),document.getElementById(\"imgUserAccountMore\"),document.getElementById(\"divUserAccountMore\"),\"block\");' />\n"
                            ,CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryHeaderLess","常用用户账号查询条件")
                            , CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                            , CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridTitle)));
                        RenderStringBuilder.AppendFormat("<img id='imgUserAccountMore' alt='{0}' title='{0}' style='display:inline;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgUserAccountMore\"),document.getElementById(\"imgUserAccountLess\"),document.getElementById(\"divUserAccountMore\"),\"block\");' />\n"
                            ,CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryHeaderMore","更多用户账号查询条件")
                            ,CommonHelper.HtmlEscape(mClientImagesLogicalPath)
                            ,CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridTitle)));
                        RenderStringBuilder.Append("</td>\n");
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        // A criterion box and a text box share the field name. The post reads them
                        // back as checkName and textName, the prefixed form of that name.
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Name", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryName", "用户账号")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Name", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");
                        RenderStringBuilder.Append("</table>\n\n");

                        // Hidden until the More icon is clicked. The fields inside still post
                        // normally, because display:none does not remove them from the form.
                        RenderStringBuilder.Append("<div id='divUserAccountMore' style='display:none'>\n");

                        RenderStringBuilder.AppendFormat("<table id='tableUserAccountMore' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("FirstName", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryFirstName", "姓")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("FirstName", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("LastName", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryLastName", "名")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("LastName", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Tel", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryTel", "电话")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Tel", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Email", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryEmail", "电子邮件")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Email", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Mobile", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryMobile", "移动电话")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Mobile", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Fax", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryFax", "传真")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Fax", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("MSN", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryMSN", "MSN")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("MSN", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Skype", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QuerySkype", "Skype")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Skype", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Twitter", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryTwitter", "Twitter")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Twitter", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("QQ", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryQQ", "QQ")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("QQ", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Address", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryAddress", "地址")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Address", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Sex", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QuerySex", "性别")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        // The query Sex select uses the same culture rule as the profile form. It
                        // gets no preselected value, because query criteria are never prefilled
                        // here.
                        if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("Sex", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("Sex", "NameC", "ID")));
                        else
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("Sex", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("Sex", "Name", "ID")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Organization", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryOrganization", "公司")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Organization", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Position", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryPosition", "职务")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Position", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("Rank", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryRank", "等级")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddTextBox(new PortalTextBox("Rank", "GridNormalTextBox", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        // The register-date criterion uses three selects (year, month, day). The
                        // post reads them as selectRegisterDateYear, selectRegisterDateMonth and
                        // selectRegisterDateDay, and only when checkRegisterDate is "on".
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("RegisterDate", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryRegisterDate", "注册日期")
                            , new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserAccountInput.AddSelectDate(new PortalSelectDate(DatePartEnum.YearMonthDay, "RegisterDate", "33%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("<tr>\n");
                        // The role criterion is a single select of roles, in contrast to the
                        // per-role checkboxes of the profile form. It posts as selectUserRole.
                        PortalUserAccountInput.AddCheckBox(new PortalCheckBox("UserRole", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserAccountInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryUserRole", "角色"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        if (Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("UserRole", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("UserRole", "NameC", "ID")));
                        else
                            PortalUserAccountInput.AddSelectBox(new PortalSelectBox("UserRole", "100%", true, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), new PopulateSelectBox("UserRole", "Name", "ID")));
                        RenderStringBuilder.Append(PortalUserAccountInput.Render());
                        RenderStringBuilder.Append("</tr>\n");

                        RenderStringBuilder.Append("</table>\n");
                        RenderStringBuilder.Append("</div>\n\n");

                        PortalRoundCornerGrid UserAccountQueryFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("UserAccountUI_CS_Render_QueryDescription", "资源查询描述"));
                        RenderStringBuilder.Append(UserAccountQueryFooter.Render());
                        break;
                    // Modes such as TaskList, Paging and OrderBy have no form here, so Render
                    // returns only the bookmark anchor for them.
                    default:
                        break;
                }

                RenderString = RenderStringBuilder.ToString();

            }
            catch (Exception Ex)
            {
                // Clears the result and rethrows, so the caller gets either the complete HTML or
                // an exception, never partial markup.
                RenderString = "";
                throw Ex;
            }
            return RenderString;
        }

        /// <summary>
        /// UserGroupInterface -
        /// 
        /// </summary>
        /// <returns></returns>
        private string UserGroupInterface()
        {
            // Draws one checkbox per row of UserGroupSelect, three groups to a table row. A box is
            // ticked when its ID appears in mUserGroups. All boxes share the name UserGroup and
            // carry value='{ID}', so the browser posts the ticked IDs as one comma-joined
            // checkUserGroup value.
            string RenderString = "";
            try
            {
                PortalHashTable ParameterValues = new PortalHashTable();
                ExecuteStoredProcedure UserGroupSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupSelect", ParameterValues);
                DataTable UserGroupsTable = (DataTable)UserGroupSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                StringBuilder RenderStringBuilder = new StringBuilder("");

                PortalInput.PortalInput PortalUserGroupsInput = new PortalInput.PortalInput();

                string SelectedGroup = this.mUserGroups;
                // Splitting "3,7" gives {"3","7"}, and an empty mUserGroups gives {""}, which
                // matches no ID. The comparison trims and lower-cases both sides, so " 7" still
                // matches group 7.
                string[] SelectedGroups = SelectedGroup.Split(',');
                string GroupName = "";
                int GroupID = 0;
                string GroupChecked = "";

                PortalRoundCornerGrid UserGroupHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("UserAccountUI_CS_Render_UserGroupHeader", "用户组"));
                RenderStringBuilder.Append(UserGroupHeader.Render());

                RenderStringBuilder.AppendFormat("<table id='UserGroups' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                // i counts groups from 1, and i % 3 places each group: 1 opens a row, 0 closes it.
                // For example, with 4 groups, row one holds groups 1 to 3 and is closed at i = 3,
                // and group 4 opens row two.
                int i = 0;
                foreach (DataRow UserGroupRow in UserGroupsTable.Rows)
                {
                    i++;
                    GroupID = CommonHelper.ReplaceNullInt(UserGroupRow["ID"].ToString());
                    GroupName = CommonHelper.ReplaceNullString(UserGroupRow["GroupName"].ToString());
                    GroupChecked = "";
                    for (int j = 0; j <= SelectedGroups.Length - 1; j++)
                        if (SelectedGroups[j].Trim().ToLower() == GroupID.ToString().Trim().ToLower())
                        {
                            GroupChecked = "checked";
                            break;
                        }
                    // The first group of each row gets a left border ("BL"). The others get only a
                    // bottom border, so the three pairs of cells join into one bordered row.
                    if (i % 3 == 1) RenderStringBuilder.Append("<tr>\n");
                    if (i % 3 == 1)
                    {
                        PortalUserGroupsInput.AddCheckBox(new PortalCheckBox("UserGroup", "", string.Format("value='{0}'", GroupID), GroupChecked, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                        PortalUserGroupsInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BR"), GroupName));
                        RenderStringBuilder.Append(PortalUserGroupsInput.Render());
                    }
                    else
                    {
                        PortalUserGroupsInput.AddCheckBox(new PortalCheckBox("UserGroup", "", string.Format("value='{0}'", GroupID), GroupChecked, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                        PortalUserGroupsInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BR"), GroupName));
                        RenderStringBuilder.Append(PortalUserGroupsInput.Render());
                    }

                    if (i % 3 == 0) RenderStringBuilder.Append("</tr>\n");
                }
                // Pads a half-filled last row. With i % 3 == 1 one group is placed, so two empty
                // two-column cells fill the rest. With i % 3 == 2 one such cell is enough. With
                // zero groups i is 0, no row is opened and the table stays empty.
                if (i % 3 == 1)
                {
                    PortalUserGroupsInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
                    RenderStringBuilder.Append(PortalUserGroupsInput.Render());
                    PortalUserGroupsInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
                    RenderStringBuilder.Append(PortalUserGroupsInput.Render());
                    RenderStringBuilder.Append("</tr>\n");
                }
                if (i % 3 == 2)
                {
                    PortalUserGroupsInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
                    RenderStringBuilder.Append(PortalUserGroupsInput.Render());
                    RenderStringBuilder.Append("</tr>\n");
                }

                RenderStringBuilder.Append("</table>\n\n");

                PortalRoundCornerGrid UserGroupFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("UserAccountUI_CS_Render_UserGroupDescription", "描述"));
                RenderStringBuilder.Append(UserGroupFooter.Render());

                RenderString = RenderStringBuilder.ToString();

            }
            catch (Exception Ex)
            {
                RenderString = "";
                throw Ex;
            }
            return RenderString;
        }
        /// <summary>
        /// UserRoleInterface -
        /// 
        /// </summary>
        /// <returns></returns>
        private string UserRoleInterface()
        {
            // Draws one row per role from UserRoleSelect, each with a checkbox named UserRole{ID}
            // and no value attribute. It ends with a hidden count of roles. The post reads each
            // box back by its own checkUserRole{ID} name rather than as a list.
            string RenderString = "";
            try
            {
                PortalHashTable ParameterValues = new PortalHashTable();
                ExecuteStoredProcedure UserRoleSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserRoleSelect", ParameterValues);
                DataTable UserRolesTable = (DataTable)UserRoleSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                StringBuilder RenderStringBuilder = new StringBuilder("");

                PortalInput.PortalInput PortalUserRoleSelectInput = new PortalInput.PortalInput();

                int RoleID = 0;
                string RoleName = "";

                string SelectedRole = this.mUserRoles;
                string[] SelectedRoles = SelectedRole.Split(',');
                string RoleChecked = "";

                int j = 0;

                PortalRoundCornerGrid UserRoleHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("UserAccountUI_CS_UserRoleInterface_Header", "用户角色"));
                RenderStringBuilder.Append(UserRoleHeader.Render());

                RenderStringBuilder.AppendFormat("<table id='UserAccountUserRole' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                foreach (DataRow UserRoleRow in UserRolesTable.Rows)
                {
                    RoleID = CommonHelper.ReplaceNullInt(UserRoleRow["ID"].ToString());
                    RoleName = CommonHelper.ReplaceNullString(UserRoleRow["Name"].ToString());
                    RoleChecked = "";
                    // A new account, meaning an empty Name, gets the Community role pre-ticked.
                    // Once a name is set, only the IDs in mUserRoles are ticked.
                    if (this.mName.Trim().Length == 0 && RoleName.Trim().ToLower() == "Community".Trim().ToLower())
                        RoleChecked = "checked";
                    // Records the Community role's ID whatever the account. If several roles share
                    // that name, the last one read wins.
                    if (RoleName.Trim().ToLower() == "Community".Trim().ToLower())
                        CommunityUserRoleID = RoleID;
                    // Here IDs are compared after trimming only. With mUserRoles "2,5", roles 2
                    // and 5 are ticked. An empty mUserRoles splits to {""}, which matches no ID.
                    for (int i = 0; i <= SelectedRoles.Length - 1; i++)
                        if (SelectedRoles[i].Trim() == RoleID.ToString().Trim())
                        {
                            RoleChecked = "checked";
                            break;
                        }
                    RenderStringBuilder.Append("<tr>\n");
                    PortalUserRoleSelectInput.AddCheckBox(new PortalCheckBox(string.Format("UserRole{0}", RoleID), "", "", RoleChecked, new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                    PortalUserRoleSelectInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BR"), RoleName));
                    RenderStringBuilder.Append(PortalUserRoleSelectInput.Render());
                    RenderStringBuilder.Append("</tr>\n");
                    j++;
                }
                RenderStringBuilder.Append("</table>\n\n");

                PortalRoundCornerGrid UserRoleFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("UserAccountUI_CS_UserRoleInterface_Description", "用户角色描述"));
                RenderStringBuilder.Append(UserRoleFooter.Render());

                // j equals the number of role rows written. It is handed to the page as
                // hiddenUserRoleCount; the post itself instead rereads UserRoleSelect.
                RenderStringBuilder.AppendFormat("<input type='hidden' name='hiddenUserRoleCount' id='hiddenUserRoleCount' value='{0}' />\n", j);

                RenderString = RenderStringBuilder.ToString();

            }
            catch (Exception Ex)
            {
                RenderString = "";
                throw Ex;
            }
            return RenderString;
        }


        public string Render()
        {
            // Without a mode argument, Render uses Input mode.
            return Render(PageModeEnum.Input);
        }

        /// <summary>
        /// BuildStoredProcedureParameterValues,
        /// </summary>
        /// <returns></returns>
        public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
        {
            // Turns the current request into stored-procedure parameters for a page mode and
            // copies the same values into the instance fields. Input/Modify read the full form,
            // SaveAs reads only the name, query modes read only ticked criteria, TaskList clears
            // every criterion, and Paging/OrderBy rebuild the criteria from the query string. An
            // unmatched mode returns an empty table.
            HttpRequest Request = HttpContext.Current.Request;
            PortalHashTable ParameterValues = new PortalHashTable();

            // Each local starts from the current field, so a branch that does not read a value
            // keeps what the instance already held.
            string RenderedName = this.mName;
            string RenderedPassword = this.mPassword;
            int RenderedIgnorePassword = this.mIgnorePassword;
            string RenderedFirstName = this.mFirstName;
            string RenderedLastName = this.mLastName;
            string RenderedTel = this.mTel;
            string RenderedEmail = this.mEmail;
            string RenderedMobile = this.mMobile;
            string RenderedFax = this.mFax;
            string RenderedMSN = this.mMSN;
            string RenderedSkype = this.mSkype;
            string RenderedTwitter = this.mTwitter;
            string RenderedQQ = this.mQQ;
            string RenderedAddress = this.mAddress;
            int RenderedSex = this.mSex;
            string RenderedOrganization = this.mOrganization;
            string RenderedPosition = this.mPosition;
            int RenderedRank = this.mRank;
            string RenderedRemark = this.mRemark;
            string RenderedUserGroups = this.mUserGroups;
            string RenderedUserRoles = this.mUserRoles;

            string RenderedPortraitName = this.mPortraitName;
            HttpPostedFile RenderedPortrait = this.mPortrait;

            bool RenderedAutoScale = true;

            int RenderedUserRole = this.mQueryUserRole;

            int RenderedRegisterDateYear = this.mQueryRegisterDateYear;
            int RenderedRegisterDateMonth = this.mQueryRegisterDateMonth;
            int RenderedRegisterDateDay = this.mQueryRegisterDateDay ;

            StringBuilder TempStringBuilder = new StringBuilder("");

            // Form keys are the control names with a text, select or check prefix. In Input/Modify
            // every field is read unconditionally, so a field missing from the post becomes
            // whatever ReplaceNullString returns for null.
            if (pPageMode == PageModeEnum.Input || pPageMode == PageModeEnum.Modify)
            {
                RenderedName = CommonHelper.ReplaceNullString(Request.Form["textName"]).Trim();
                RenderedPassword = CommonHelper.ReplaceNullString(Request.Form["textPassword"]).Trim();
                RenderedFirstName = CommonHelper.ReplaceNullString(Request.Form["textFirstName"]).Trim();
                RenderedLastName = CommonHelper.ReplaceNullString(Request.Form["textLastName"]).Trim();
                RenderedTel = CommonHelper.ReplaceNullString(Request.Form["textTel"]).Trim();
                RenderedEmail = CommonHelper.ReplaceNullString(Request.Form["textEmail"]).Trim();
                RenderedMobile = CommonHelper.ReplaceNullString(Request.Form["textMobile"]).Trim();
                RenderedFax = CommonHelper.ReplaceNullString(Request.Form["textFax"]).Trim();
                RenderedMSN = CommonHelper.ReplaceNullString(Request.Form["textMSN"]).Trim();
                RenderedSkype = CommonHelper.ReplaceNullString(Request.Form["textSkype"]).Trim();
                RenderedTwitter = CommonHelper.ReplaceNullString(Request.Form["textTwitter"]).Trim();
                RenderedQQ = CommonHelper.ReplaceNullString(Request.Form["textQQ"]).Trim();
                RenderedAddress = CommonHelper.ReplaceNullString(Request.Form["textAddress"]).Trim();
                // The second argument matches the field default, so an empty or unparsable Sex
                // gives 1, just as an unparsable Rank gives 1000000.
                RenderedSex = CommonHelper.ReplaceNullInt(Request.Form["selectSex"], 1);
                RenderedOrganization = CommonHelper.ReplaceNullString(Request.Form["textOrganization"]).Trim();
                RenderedPosition = CommonHelper.ReplaceNullString(Request.Form["textPosition"]).Trim();
                RenderedRank = CommonHelper.ReplaceNullInt(Request.Form["textRank"], 1000000);
                RenderedRemark = CommonHelper.ReplaceNullString(Request.Form["textRemark"]).Trim();
                // A checkbox without a value attribute posts "on" when ticked and is absent
                // otherwise. Only Modify mode draws this box, so in Input mode IgnorePassword is
                // always 2.
                if (CommonHelper.ReplaceNullString(Request.Form["checkIgnorePassword"], "") == "on")
                    RenderedIgnorePassword = 1;
                else
                    RenderedIgnorePassword = 2;
                // Same-named group checkboxes arrive as one comma-joined value, for example "3,7".
                // It is stored as-is, without trimming.
                RenderedUserGroups = CommonHelper.ReplaceNullString(Request.Form["checkUserGroup"]);

                StringBuilder UserRoleSelected = new StringBuilder("");
                PortalHashTable UserRoleParameterValues = new PortalHashTable();
                // Roles are read again from the database, to know which checkUserRole{ID} keys to
                // look for. If the query returns null, no roles are collected and UserRoles is
                // sent as "".
                ExecuteStoredProcedure UserRoleSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserRoleSelect", UserRoleParameterValues);
                DataTable UserRolesTable = (DataTable)UserRoleSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (UserRolesTable != null)
                    foreach (DataRow UserRoleRow in UserRolesTable.Rows)
                    {
                        int UserRoleID = CommonHelper.ReplaceNullInt(UserRoleRow["ID"].ToString());
                        if (CommonHelper.ReplaceNullString(Request.Form[string.Format("checkUserRole{0}", UserRoleID)], "") == "on")
                            UserRoleSelected.AppendFormat("{0},", UserRoleID);
                    }
                // Without the delete box, a new upload wins over the stored portrait. Otherwise
                // the hidden current name is kept, but only if PortraitNameInFolder places it
                // inside the portrait folder. With the delete box ticked, both the name and the
                // file are cleared.
                if (CommonHelper.ReplaceNullString(Request.Form["checkDeletePortrait"], "").Trim().ToLower() != "on".Trim().ToLower())
                {
                    HttpFileCollection files = Request.Files;
                    // Only Request.Files[0] is looked at. An empty file input still posts an
                    // entry, which the length and name test turns into null.
                    if (files.Count > 0)
                        if (files[0].ContentLength > 0 && files[0].FileName != "")
                            RenderedPortrait = files[0];
                        else
                            RenderedPortrait = null;
                    else
                        RenderedPortrait = null;
                    // Path.GetFileName drops any client directory, and a new GUID folder keeps two
                    // uploads with the same file name apart. For example, with the folder
                    // "/Portraits/" and a posted "me.jpg", the name becomes
                    // "/Portraits/{guid}/me.jpg".
                    if (RenderedPortrait != null)
                        RenderedPortraitName = string.Format(@"{0}{1}/{2}", this.UserAccountPortraitLogicalPath, Guid.NewGuid().ToString(), System.IO.Path.GetFileName(RenderedPortrait.FileName));
                    else
                        RenderedPortraitName = PortraitNameInFolder(CommonHelper.ReplaceNullString(Request.Form["hiddenPortraitName"]).Trim());
                }
                else
                {
                    // This flag is only ever set to true here, so a reused instance keeps it set
                    // across later posts.
                    this.DeletePortrait = true;
                    RenderedPortraitName = "";
                    RenderedPortrait = null;
                }
                // Runs whether or not delete was ticked, so the caller always gets the filtered
                // previous portrait name alongside the new one.
                this.DeletePortraitName = PortraitNameInFolder(CommonHelper.ReplaceNullString(Request.Form["hiddenPortraitName"]).Trim());
                // The auto-scale box is drawn ticked, so AutoScale comes out false only when the
                // user unticks it.
                if (CommonHelper.ReplaceNullString(Request.Form["checkAutoScale"]).Trim().ToLower() == "on".Trim().ToLower())
                    RenderedAutoScale = true;
                else
                    RenderedAutoScale = false;
                RenderedUserRoles = UserRoleSelected.ToString().Trim();
                // Each ticked role adds "ID,", so a trailing comma is removed. For example, "2,5,"
                // becomes "2,5", and no ticked roles leaves "".
                if (RenderedUserRoles.Length >= 1 && RenderedUserRoles.Substring(RenderedUserRoles.Length - 1, 1) == ",")
                    RenderedUserRoles = RenderedUserRoles.Substring(0, RenderedUserRoles.Length - 1);

                // The fields are updated before the parameters are added, so a Render after a
                // failed save redraws the form with exactly what was posted.
                this.mName = RenderedName;
                this.mPassword = RenderedPassword;
                this.mIgnorePassword = RenderedIgnorePassword;
                this.mFirstName = RenderedFirstName;
                this.mLastName = RenderedLastName;
                this.mTel = RenderedTel;
                this.mEmail = RenderedEmail;
                this.mMobile = RenderedMobile;
                this.mFax = RenderedFax;
                this.mMSN = RenderedMSN;
                this.mSkype = RenderedSkype;
                this.mTwitter = RenderedTwitter;
                this.mQQ = RenderedQQ;
                this.mAddress = RenderedAddress;
                this.mSex = RenderedSex;
                this.mOrganization = RenderedOrganization;
                this.mPosition = RenderedPosition;
                this.mRank = RenderedRank;
                this.mRemark = RenderedRemark;
                this.mUserGroups = RenderedUserGroups;
                this.mUserRoles = RenderedUserRoles;
                this.mPortraitName = RenderedPortraitName;
                this.mPortrait = RenderedPortrait;
                this.mAutoScale = RenderedAutoScale;

                // The profile parameters. AutoScale, the portrait file and the delete flags stay
                // on the instance and are not added as parameters.
                ParameterValues.Add("Name", RenderedName);
                ParameterValues.Add("Password", RenderedPassword);
                // The password goes out twice, as typed and through PortalFuscator.Fuscate. Both
                // are built even when IgnorePassword is 1.
                ParameterValues.Add("EncryptedPassword", PortalFuscator.Fuscate(RenderedPassword));
                ParameterValues.Add("IgnorePassword", RenderedIgnorePassword);
                ParameterValues.Add("FirstName", RenderedFirstName);
                ParameterValues.Add("LastName", RenderedLastName);
                ParameterValues.Add("Tel", RenderedTel);
                ParameterValues.Add("Email", RenderedEmail);
                ParameterValues.Add("Mobile", RenderedMobile);
                ParameterValues.Add("Fax", RenderedFax);
                ParameterValues.Add("MSN", RenderedMSN);
                ParameterValues.Add("Skype", RenderedSkype);
                ParameterValues.Add("Twitter", RenderedTwitter);
                ParameterValues.Add("QQ", RenderedQQ);
                ParameterValues.Add("Address", RenderedAddress);
                ParameterValues.Add("Sex", RenderedSex);
                ParameterValues.Add("Organization", RenderedOrganization);
                ParameterValues.Add("Position", RenderedPosition);
                ParameterValues.Add("Rank", RenderedRank);
                ParameterValues.Add("PortraitName", RenderedPortraitName);
                ParameterValues.Add("Remark", RenderedRemark);
                ParameterValues.Add("UserGroups", RenderedUserGroups);
                ParameterValues.Add("UserRoles", RenderedUserRoles);
            }
            else if (pPageMode == PageModeEnum.SaveAs)
            {
                // Only the new name is read. All other fields keep whatever the instance already
                // held, for example from an earlier DataBind.
                RenderedName = CommonHelper.ReplaceNullString(Request.Form["textName"]).Trim();
                this.mName = RenderedName;
                ParameterValues.Add("Name", RenderedName);
            }
            else if (pPageMode == PageModeEnum.Query || pPageMode == PageModeEnum.BusinessLogicQuery)
            {
                // Each criterion is taken only when its check box posted "on". Otherwise a string
                // criterion becomes null and a numeric one 0, which the parameter table receives
                // as-is. BusinessLogicQuery follows exactly the same path as Query.
                if (CommonHelper.ReplaceNullString(Request.Form["checkName"], "") == "on")
                    RenderedName = CommonHelper.ReplaceNullString(Request.Form["textName"]).Trim();
                else
                    RenderedName = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkFirstName"], "") == "on")
                    RenderedFirstName = CommonHelper.ReplaceNullString(Request.Form["textFirstName"]).Trim();
                else
                    RenderedFirstName = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkLastName"], "") == "on")
                    RenderedLastName = CommonHelper.ReplaceNullString(Request.Form["textLastName"]).Trim();
                else
                    RenderedLastName = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkTel"], "") == "on")
                    RenderedTel = CommonHelper.ReplaceNullString(Request.Form["textTel"]).Trim();
                else
                    RenderedTel = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkEmail"], "") == "on")
                    RenderedEmail = CommonHelper.ReplaceNullString(Request.Form["textEmail"]).Trim();
                else
                    RenderedEmail = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkMobile"], "") == "on")
                    RenderedMobile = CommonHelper.ReplaceNullString(Request.Form["textMobile"]).Trim();
                else
                    RenderedMobile = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkFax"], "") == "on")
                    RenderedFax = CommonHelper.ReplaceNullString(Request.Form["textFax"]).Trim();
                else
                    RenderedFax = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkMSN"], "") == "on")
                    RenderedMSN = CommonHelper.ReplaceNullString(Request.Form["textMSN"]).Trim();
                else
                    RenderedMSN = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkSkype"], "") == "on")
                    RenderedSkype = CommonHelper.ReplaceNullString(Request.Form["textSkype"]).Trim();
                else
                    RenderedSkype = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkTwitter"], "") == "on")
                    RenderedTwitter = CommonHelper.ReplaceNullString(Request.Form["textTwitter"]).Trim();
                else
                    RenderedTwitter = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkQQ"], "") == "on")
                    RenderedQQ = CommonHelper.ReplaceNullString(Request.Form["textQQ"]).Trim();
                else
                    RenderedQQ = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkAddress"], "") == "on")
                    RenderedAddress = CommonHelper.ReplaceNullString(Request.Form["textAddress"]).Trim();
                else
                    RenderedAddress = null;

                // When the Sex box is ticked, the value has no default argument, unlike the
                // Input/Modify read. The same holds for Rank below.
                if (CommonHelper.ReplaceNullString(Request.Form["checkSex"], "") == "on")
                    RenderedSex = CommonHelper.ReplaceNullInt(Request.Form["selectSex"]);
                else
                    RenderedSex = 0;

                if (CommonHelper.ReplaceNullString(Request.Form["checkOrganization"], "") == "on")
                    RenderedOrganization = CommonHelper.ReplaceNullString(Request.Form["textOrganization"]).Trim();
                else
                    RenderedOrganization = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkPosition"], "") == "on")
                    RenderedPosition = CommonHelper.ReplaceNullString(Request.Form["textPosition"]).Trim();
                else
                    RenderedPosition = null;

                if (CommonHelper.ReplaceNullString(Request.Form["checkRank"], "") == "on")
                    RenderedRank = CommonHelper.ReplaceNullInt(Request.Form["textRank"]);
                else
                    RenderedRank = 0;

                // The date parts go through ReplaceNullYear, ReplaceNullMonth and ReplaceNullDay.
                // When the box is unticked, all three are set to 0.
                if (CommonHelper.ReplaceNullString(Request.Form["checkRegisterDate"], "").Trim().ToLower() == "on".Trim().ToLower())
                {
                    RenderedRegisterDateYear = CommonHelper.ReplaceNullYear(Request.Form["selectRegisterDateYear"]);
                    RenderedRegisterDateMonth = CommonHelper.ReplaceNullMonth(Request.Form["selectRegisterDateMonth"]);
                    RenderedRegisterDateDay = CommonHelper.ReplaceNullDay(Request.Form["selectRegisterDateDay"]);
                }
                else
                {
                    RenderedRegisterDateYear = 0;
                    RenderedRegisterDateMonth = 0;
                    RenderedRegisterDateDay = 0;
                }

                if (CommonHelper.ReplaceNullString(Request.Form["checkUserRole"], "") == "on")
                    RenderedUserRole = CommonHelper.ReplaceNullInt(Request.Form["selectUserRole"]);
                else
                    RenderedUserRole = 0;

                // The query fields are overwritten, including Name and the text fields set to
                // null, so this instance is suited for a query form afterwards rather than for the
                // profile form.
                this.mName = RenderedName;
                this.mFirstName = RenderedFirstName;
                this.mLastName = RenderedLastName;
                this.mTel = RenderedTel;
                this.mEmail = RenderedEmail;
                this.mMobile = RenderedMobile;
                this.mFax = RenderedFax;
                this.mMSN = RenderedMSN;
                this.mSkype = RenderedSkype;
                this.mTwitter = RenderedTwitter;
                this.mQQ = RenderedQQ;
                this.mAddress = RenderedAddress;
                this.mSex = RenderedSex;
                this.mOrganization = RenderedOrganization;
                this.mPosition = RenderedPosition;
                this.mRank = RenderedRank;
                this.mQueryRegisterDateYear = RenderedRegisterDateYear;
                this.mQueryRegisterDateMonth = RenderedRegisterDateMonth;
                this.mQueryRegisterDateDay = RenderedRegisterDateDay;
                this.mQueryUserRole = RenderedUserRole;

                ParameterValues.Add("Name", RenderedName);
                ParameterValues.Add("FirstName", RenderedFirstName);
                ParameterValues.Add("LastName", RenderedLastName);
                ParameterValues.Add("Tel", RenderedTel);
                ParameterValues.Add("Email", RenderedEmail);
                ParameterValues.Add("Mobile", RenderedMobile);
                ParameterValues.Add("Fax", RenderedFax);
                ParameterValues.Add("MSN", RenderedMSN);
                ParameterValues.Add("Skype", RenderedSkype);
                ParameterValues.Add("Twitter", RenderedTwitter);
                ParameterValues.Add("QQ", RenderedQQ);
                ParameterValues.Add("Address", RenderedAddress);
                ParameterValues.Add("Sex", RenderedSex);
                ParameterValues.Add("Organization", RenderedOrganization);
                ParameterValues.Add("Position", RenderedPosition);
                ParameterValues.Add("Rank", RenderedRank);
                ParameterValues.Add("RegisterDateYear", RenderedRegisterDateYear);
                ParameterValues.Add("RegisterDateMonth", RenderedRegisterDateMonth);
                ParameterValues.Add("RegisterDateDay", RenderedRegisterDateDay);
                ParameterValues.Add("UserRole", RenderedUserRole);

                // Builds the persisted query as "&Key=value" pairs: strings are URL-encoded,
                // numbers are written as-is. The Paging/OrderBy branch reads the same keys back
                // from the query string, so the names here must stay in step with it.
                TempStringBuilder.Length = 0;
                TempStringBuilder.AppendFormat("&Name={0}", HttpContext.Current.Server.UrlEncode(RenderedName));
                TempStringBuilder.AppendFormat("&FirstName={0}", HttpContext.Current.Server.UrlEncode(RenderedFirstName));
                TempStringBuilder.AppendFormat("&LastName={0}", HttpContext.Current.Server.UrlEncode(RenderedLastName));
                TempStringBuilder.AppendFormat("&Tel={0}", HttpContext.Current.Server.UrlEncode(RenderedTel));
                TempStringBuilder.AppendFormat("&Email={0}", HttpContext.Current.Server.UrlEncode(RenderedEmail));
                TempStringBuilder.AppendFormat("&Mobile={0}", HttpContext.Current.Server.UrlEncode(RenderedMobile));
                TempStringBuilder.AppendFormat("&Fax={0}", HttpContext.Current.Server.UrlEncode(RenderedFax));
                TempStringBuilder.AppendFormat("&MSN={0}", HttpContext.Current.Server.UrlEncode(RenderedMSN));
                TempStringBuilder.AppendFormat("&Skype={0}", HttpContext.Current.Server.UrlEncode(RenderedSkype));
                TempStringBuilder.AppendFormat("&Twitter={0}", HttpContext.Current.Server.UrlEncode(RenderedTwitter));
                TempStringBuilder.AppendFormat("&QQ={0}", HttpContext.Current.Server.UrlEncode(RenderedQQ));
                TempStringBuilder.AppendFormat("&Address={0}", HttpContext.Current.Server.UrlEncode(RenderedAddress));
                TempStringBuilder.AppendFormat("&Sex={0}", RenderedSex);
                TempStringBuilder.AppendFormat("&Organization={0}", HttpContext.Current.Server.UrlEncode(RenderedOrganization));
                TempStringBuilder.AppendFormat("&Position={0}", HttpContext.Current.Server.UrlEncode(RenderedPosition));
                TempStringBuilder.AppendFormat("&Rank={0}", RenderedRank);
                TempStringBuilder.AppendFormat("&RegisterDateYear={0}", RenderedRegisterDateYear);
                TempStringBuilder.AppendFormat("&RegisterDateMonth={0}", RenderedRegisterDateMonth);
                TempStringBuilder.AppendFormat("&RegisterDateDay={0}", RenderedRegisterDateDay);
                TempStringBuilder.AppendFormat("&UserRole={0}", RenderedUserRole);

                this.mQueryPersistString = TempStringBuilder.ToString();
            }
            else if (pPageMode == PageModeEnum.TaskList)
            {
                // The task list clears every criterion, so the same parameter keys go out with
                // null strings and zero numbers, and the persisted query string reflects that
                // empty filter.
                RenderedName = null;
                RenderedFirstName = null;
                RenderedLastName = null;
                RenderedTel = null;
                RenderedEmail = null;
                RenderedMobile = null;
                RenderedFax = null;
                RenderedMSN = null;
                RenderedSkype = null;
                RenderedTwitter = null;
                RenderedQQ = null;
                RenderedAddress = null;
                RenderedSex = 0;
                RenderedOrganization = null;
                RenderedPosition = null;
                RenderedRank = 0; 
                RenderedRegisterDateYear = 0;
                RenderedRegisterDateMonth = 0;
                RenderedRegisterDateDay = 0;
                RenderedUserRole = 0;

                this.mName = RenderedName;
                this.mFirstName = RenderedFirstName;
                this.mLastName = RenderedLastName;
                this.mTel = RenderedTel;
                this.mEmail = RenderedEmail;
                this.mMobile = RenderedMobile;
                this.mFax = RenderedFax;
                this.mMSN = RenderedMSN;
                this.mSkype = RenderedSkype;
                this.mTwitter = RenderedTwitter;
                this.mQQ = RenderedQQ;
                this.mAddress = RenderedAddress;
                this.mSex = RenderedSex;
                this.mOrganization = RenderedOrganization;
                this.mPosition = RenderedPosition;
                this.mRank = RenderedRank;
                this.mQueryRegisterDateYear = RenderedRegisterDateYear;
                this.mQueryRegisterDateMonth = RenderedRegisterDateMonth;
                this.mQueryRegisterDateDay = RenderedRegisterDateDay;
                this.mQueryUserRole = RenderedUserRole;

                ParameterValues.Add("Name", RenderedName);
                ParameterValues.Add("FirstName", RenderedFirstName);
                ParameterValues.Add("LastName", RenderedLastName);
                ParameterValues.Add("Tel", RenderedTel);
                ParameterValues.Add("Email", RenderedEmail);
                ParameterValues.Add("Mobile", RenderedMobile);
                ParameterValues.Add("Fax", RenderedFax);
                ParameterValues.Add("MSN", RenderedMSN);
                ParameterValues.Add("Skype", RenderedSkype);
                ParameterValues.Add("Twitter", RenderedTwitter);
                ParameterValues.Add("QQ", RenderedQQ);
                ParameterValues.Add("Address", RenderedAddress);
                ParameterValues.Add("Sex", RenderedSex);
                ParameterValues.Add("Organization", RenderedOrganization);
                ParameterValues.Add("Position", RenderedPosition);
                ParameterValues.Add("Rank", RenderedRank);
                ParameterValues.Add("RegisterDateYear", RenderedRegisterDateYear);
                ParameterValues.Add("RegisterDateMonth", RenderedRegisterDateMonth);
                ParameterValues.Add("RegisterDateDay", RenderedRegisterDateDay);
                ParameterValues.Add("UserRole", RenderedUserRole);

                TempStringBuilder.Length = 0;
                TempStringBuilder.AppendFormat("&Name={0}", HttpContext.Current.Server.UrlEncode(RenderedName));
                TempStringBuilder.AppendFormat("&FirstName={0}", HttpContext.Current.Server.UrlEncode(RenderedFirstName));
                TempStringBuilder.AppendFormat("&LastName={0}", HttpContext.Current.Server.UrlEncode(RenderedLastName));
                TempStringBuilder.AppendFormat("&Tel={0}", HttpContext.Current.Server.UrlEncode(RenderedTel));
                TempStringBuilder.AppendFormat("&Email={0}", HttpContext.Current.Server.UrlEncode(RenderedEmail));
                TempStringBuilder.AppendFormat("&Mobile={0}", HttpContext.Current.Server.UrlEncode(RenderedMobile));
                TempStringBuilder.AppendFormat("&Fax={0}", HttpContext.Current.Server.UrlEncode(RenderedFax));
                TempStringBuilder.AppendFormat("&MSN={0}", HttpContext.Current.Server.UrlEncode(RenderedMSN));
                TempStringBuilder.AppendFormat("&Skype={0}", HttpContext.Current.Server.UrlEncode(RenderedSkype));
                TempStringBuilder.AppendFormat("&Twitter={0}", HttpContext.Current.Server.UrlEncode(RenderedTwitter));
                TempStringBuilder.AppendFormat("&QQ={0}", HttpContext.Current.Server.UrlEncode(RenderedQQ));
                TempStringBuilder.AppendFormat("&Address={0}", HttpContext.Current.Server.UrlEncode(RenderedAddress));
                TempStringBuilder.AppendFormat("&Sex={0}", RenderedSex);
                TempStringBuilder.AppendFormat("&Organization={0}", HttpContext.Current.Server.UrlEncode(RenderedOrganization));
                TempStringBuilder.AppendFormat("&Position={0}", HttpContext.Current.Server.UrlEncode(RenderedPosition));
                TempStringBuilder.AppendFormat("&Rank={0}", RenderedRank);
                TempStringBuilder.AppendFormat("&RegisterDateYear={0}", RenderedRegisterDateYear);
                TempStringBuilder.AppendFormat("&RegisterDateMonth={0}", RenderedRegisterDateMonth);
                TempStringBuilder.AppendFormat("&RegisterDateDay={0}", RenderedRegisterDateDay);
                TempStringBuilder.AppendFormat("&UserRole={0}", RenderedUserRole);

                this.mQueryPersistString = TempStringBuilder.ToString();
            }
            else if (pPageMode == PageModeEnum.Paging || pPageMode == PageModeEnum.OrderBy)
            {
                // Paging and sorting take the criteria from the query string that
                // QueryPersistString produced, instead of the form. There is no check-box gating
                // here, so string values pass through ReplaceNullString and Trim rather than being
                // set to null.
                RenderedName = CommonHelper.ReplaceNullString(Request.QueryString["Name"]).Trim();
                RenderedFirstName = CommonHelper.ReplaceNullString(Request.QueryString["FirstName"]).Trim();
                RenderedLastName = CommonHelper.ReplaceNullString(Request.QueryString["LastName"]).Trim();
                RenderedTel = CommonHelper.ReplaceNullString(Request.QueryString["Tel"]).Trim();
                RenderedEmail = CommonHelper.ReplaceNullString(Request.QueryString["Email"]).Trim();
                RenderedMobile = CommonHelper.ReplaceNullString(Request.QueryString["Mobile"]).Trim();
                RenderedFax = CommonHelper.ReplaceNullString(Request.QueryString["Fax"]).Trim();
                RenderedMSN = CommonHelper.ReplaceNullString(Request.QueryString["MSN"]).Trim();
                RenderedSkype = CommonHelper.ReplaceNullString(Request.QueryString["Skype"]).Trim();
                RenderedTwitter = CommonHelper.ReplaceNullString(Request.QueryString["Twitter"]).Trim();
                RenderedQQ = CommonHelper.ReplaceNullString(Request.QueryString["QQ"]).Trim();
                RenderedAddress = CommonHelper.ReplaceNullString(Request.QueryString["Address"]).Trim();
                RenderedSex = CommonHelper.ReplaceNullInt(Request.QueryString["Sex"]);
                RenderedOrganization = CommonHelper.ReplaceNullString(Request.QueryString["Organization"]).Trim();
                RenderedPosition = CommonHelper.ReplaceNullString(Request.QueryString["Position"]).Trim();
                RenderedRank = CommonHelper.ReplaceNullInt(Request.QueryString["Rank"]);
                RenderedRegisterDateYear = CommonHelper.ReplaceNullYear(Request.QueryString["RegisterDateYear"]);
                RenderedRegisterDateMonth = CommonHelper.ReplaceNullMonth(Request.QueryString["RegisterDateMonth"]);
                RenderedRegisterDateDay = CommonHelper.ReplaceNullDay(Request.QueryString["RegisterDateDay"]);
                RenderedUserRole = CommonHelper.ReplaceNullInt(Request.QueryString["UserRole"]);

                this.mName = RenderedName;
                this.mFirstName = RenderedFirstName;
                this.mLastName = RenderedLastName;
                this.mTel = RenderedTel;
                this.mEmail = RenderedEmail;
                this.mMobile = RenderedMobile;
                this.mFax = RenderedFax;
                this.mMSN = RenderedMSN;
                this.mSkype = RenderedSkype;
                this.mTwitter = RenderedTwitter;
                this.mQQ = RenderedQQ;
                this.mAddress = RenderedAddress;
                this.mSex = RenderedSex;
                this.mOrganization = RenderedOrganization;
                this.mPosition = RenderedPosition;
                this.mRank = RenderedRank;
                this.mQueryRegisterDateYear = RenderedRegisterDateYear;
                this.mQueryRegisterDateMonth = RenderedRegisterDateMonth;
                this.mQueryRegisterDateDay = RenderedRegisterDateDay;
                this.mQueryUserRole = RenderedUserRole;

                ParameterValues.Add("Name", RenderedName);
                ParameterValues.Add("FirstName", RenderedFirstName);
                ParameterValues.Add("LastName", RenderedLastName);
                ParameterValues.Add("Tel", RenderedTel);
                ParameterValues.Add("Email", RenderedEmail);
                ParameterValues.Add("Mobile", RenderedMobile);
                ParameterValues.Add("Fax", RenderedFax);
                ParameterValues.Add("MSN", RenderedMSN);
                ParameterValues.Add("Skype", RenderedSkype);
                ParameterValues.Add("Twitter", RenderedTwitter);
                ParameterValues.Add("QQ", RenderedQQ);
                ParameterValues.Add("Address", RenderedAddress);
                ParameterValues.Add("Sex", RenderedSex);
                ParameterValues.Add("Organization", RenderedOrganization);
                ParameterValues.Add("Position", RenderedPosition);
                ParameterValues.Add("Rank", RenderedRank);
                ParameterValues.Add("RegisterDateYear", RenderedRegisterDateYear);
                ParameterValues.Add("RegisterDateMonth", RenderedRegisterDateMonth);
                ParameterValues.Add("RegisterDateDay", RenderedRegisterDateDay);
                ParameterValues.Add("UserRole", RenderedUserRole);

                // Rebuilds the persisted string from the values just read, so the next page link
                // carries the same criteria forward.
                TempStringBuilder.Length = 0;
                TempStringBuilder.AppendFormat("&Name={0}", HttpContext.Current.Server.UrlEncode(RenderedName));
                TempStringBuilder.AppendFormat("&FirstName={0}", HttpContext.Current.Server.UrlEncode(RenderedFirstName));
                TempStringBuilder.AppendFormat("&LastName={0}", HttpContext.Current.Server.UrlEncode(RenderedLastName));
                TempStringBuilder.AppendFormat("&Tel={0}", HttpContext.Current.Server.UrlEncode(RenderedTel));
                TempStringBuilder.AppendFormat("&Email={0}", HttpContext.Current.Server.UrlEncode(RenderedEmail));
                TempStringBuilder.AppendFormat("&Mobile={0}", HttpContext.Current.Server.UrlEncode(RenderedMobile));
                TempStringBuilder.AppendFormat("&Fax={0}", HttpContext.Current.Server.UrlEncode(RenderedFax));
                TempStringBuilder.AppendFormat("&MSN={0}", HttpContext.Current.Server.UrlEncode(RenderedMSN));
                TempStringBuilder.AppendFormat("&Skype={0}", HttpContext.Current.Server.UrlEncode(RenderedSkype));
                TempStringBuilder.AppendFormat("&Twitter={0}", HttpContext.Current.Server.UrlEncode(RenderedTwitter));
                TempStringBuilder.AppendFormat("&QQ={0}", HttpContext.Current.Server.UrlEncode(RenderedQQ));
                TempStringBuilder.AppendFormat("&Address={0}", HttpContext.Current.Server.UrlEncode(RenderedAddress));
                TempStringBuilder.AppendFormat("&Sex={0}", RenderedSex);
                TempStringBuilder.AppendFormat("&Organization={0}", HttpContext.Current.Server.UrlEncode(RenderedOrganization));
                TempStringBuilder.AppendFormat("&Position={0}", HttpContext.Current.Server.UrlEncode(RenderedPosition));
                TempStringBuilder.AppendFormat("&Rank={0}", RenderedRank);
                TempStringBuilder.AppendFormat("&RegisterDateYear={0}", RenderedRegisterDateYear);
                TempStringBuilder.AppendFormat("&RegisterDateMonth={0}", RenderedRegisterDateMonth);
                TempStringBuilder.AppendFormat("&RegisterDateDay={0}", RenderedRegisterDateDay);
                TempStringBuilder.AppendFormat("&UserRole={0}", RenderedUserRole);

                this.mQueryPersistString = TempStringBuilder.ToString();
            }
            // Parameters are added only inside the branches, so an unmatched mode returns an empty
            // table and leaves the instance fields unchanged.
            return ParameterValues;
        }

        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Without a mode argument, the request is read as an Input-mode post.
            return BuildStoredProcedureParameterValues(PageModeEnum.Input);
        }

        private string PortraitNameInFolder(string pPortraitName)
        {
            // Returns the given logical portrait path if it maps inside
            // UserAccountPortraitLogicalPath, and "" otherwise. An empty input comes back
            // unchanged without touching the file system.
            if (pPortraitName.Length == 0)
                return pPortraitName;
            try
            {
                // Path.GetFullPath normalises both paths, folding segments such as "..", so the
                // prefix test below compares real locations.
                string BaseFolder = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(this.UserAccountPortraitLogicalPath));
                // A trailing separator stops a sibling folder from passing. For example,
                // D:\site\Portraits\ does not prefix D:\site\PortraitsOld\a.jpg, but without the
                // separator D:\site\Portraits would.
                if (!BaseFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    BaseFolder += System.IO.Path.DirectorySeparatorChar;
                string FullName = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(pPortraitName));
                // The comparison ignores case. For example, "/Portraits/x/a.jpg" maps under the
                // folder and is kept, while "/Portraits/../a.jpg" normalises to outside it and
                // falls through to "".
                if (FullName.StartsWith(BaseFolder, StringComparison.OrdinalIgnoreCase))
                    return pPortraitName;
            }
            catch (Exception)
            {
            }
            // Reached when the path is outside the folder, or when MapPath or GetFullPath threw,
            // since the exception is swallowed above.
            return "";
        }

        /// <summary>
        /// DataBind -
        /// </summary>
        public void DataBind()
        {
            // Loads the account named by mName into the fields, then reloads its group IDs. It
            // needs mName set first, for example by the five-argument constructor, and is meant to
            // run before Render so the form shows stored values. Exceptions are rethrown to the
            // caller.
            try
            {
                PortalHashTable UserAccountSelectParameter_Account = new PortalHashTable("Name", this.mName);
                ExecuteStoredProcedure UserAccountSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", UserAccountSelectParameter_Account);
                DataTable UserAccount = (DataTable)UserAccountSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                DataRow UserAccountRow;
                // If no account row comes back, every profile field keeps its current value. The
                // group list below is still rebuilt, and would then be empty.
                if (UserAccount != null && UserAccount.Rows.Count >= 1)
                {
                    UserAccountRow = UserAccount.Rows[0];
                    this.mName = CommonHelper.ReplaceNullString(UserAccountRow["Name"].ToString());
                    this.mFirstName = CommonHelper.ReplaceNullString(UserAccountRow["FirstName"].ToString());
                    this.mLastName = CommonHelper.ReplaceNullString(UserAccountRow["LastName"].ToString());
                    this.mTel = CommonHelper.ReplaceNullString(UserAccountRow["Tel"].ToString());
                    this.mEmail = CommonHelper.ReplaceNullString(UserAccountRow["Email"].ToString());
                    this.mMobile = CommonHelper.ReplaceNullString(UserAccountRow["Mobile"].ToString());
                    this.mFax = CommonHelper.ReplaceNullString(UserAccountRow["Fax"].ToString());
                    this.mMSN = CommonHelper.ReplaceNullString(UserAccountRow["MSN"].ToString());
                    this.mSkype = CommonHelper.ReplaceNullString(UserAccountRow["Skype"].ToString());
                    this.mTwitter = CommonHelper.ReplaceNullString(UserAccountRow["Twitter"].ToString());
                    this.mQQ = CommonHelper.ReplaceNullString(UserAccountRow["QQ"].ToString());
                    this.mAddress = CommonHelper.ReplaceNullString(UserAccountRow["Address"].ToString());
                    // Sex and Rank fall back to the same defaults as the field initialisers, 1 and
                    // 1000000, when the column does not parse.
                    this.mSex = CommonHelper.ReplaceNullInt(UserAccountRow["Sex"].ToString(), 1);
                    this.mOrganization = CommonHelper.ReplaceNullString(UserAccountRow["Organization"].ToString());
                    this.mPosition = CommonHelper.ReplaceNullString(UserAccountRow["Position"].ToString());
                    this.mRank = CommonHelper.ReplaceNullInt(UserAccountRow["Rank"].ToString(), 1000000);
                    this.mPortraitName = CommonHelper.ReplaceNullString(UserAccountRow["PortraitName"].ToString());
                    this.mRemark = CommonHelper.ReplaceNullString(UserAccountRow["Remark"].ToString());
                    // Roles come from a comma-separated column on the account row, while groups
                    // come from a separate procedure below. The password column is never read.
                    this.mUserRoles = CommonHelper.ReplaceNullString(UserAccountRow["UserRoles"].ToString());
                }

                // Groups are looked up with the parameter name "UserName", unlike the "Name"
                // parameter of the account lookup, and always use the current mName.
                PortalHashTable UserUserGroupsSelectParameter_UserName = new PortalHashTable("UserName", this.mName);
                ExecuteStoredProcedure UserUserGroupsSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserUserGroupsSelect", UserUserGroupsSelectParameter_UserName);
                DataTable UserUserGroups = (DataTable)UserUserGroupsSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                StringBuilder RenderSub1StringBuilder = new StringBuilder("");
                // Each group row adds "ID,", for example "3,7,". The trailing comma is removed
                // just below.
                if (UserUserGroups != null && UserUserGroups.Rows.Count >= 1)
                    foreach (DataRow UserUserGroupRow in UserUserGroups.Rows)
                        RenderSub1StringBuilder.AppendFormat("{0},", CommonHelper.ReplaceNullInt(UserUserGroupRow["UserGroupID"].ToString()));
                // An account with no groups leaves mUserGroups as "". UserGroupInterface then
                // splits it to {""} and ticks nothing.
                mUserGroups = RenderSub1StringBuilder.ToString().Trim();
                if (mUserGroups.EndsWith(","))
                    mUserGroups = mUserGroups.Substring(0, mUserGroups.Length - 1);
            }
            catch (Exception Ex)
            {
                // Rethrows, so a failed lookup can leave the fields partly updated from the
                // account row.
                throw Ex;
            }
        }
    }
}
