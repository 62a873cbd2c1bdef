/*
 * Renders the HTML registration form for a portal user and, once that form is posted, reads the
 * submitted values back into the same object and into a name-value table of stored procedure
 * parameters. Render turns the instance fields into pre-filled rows: a basic table, a collapsible
 * extended table, and a captcha block, each wrapped in round-corner grids.
 * BuildStoredProcedureParameterValues reads HttpContext.Current.Request, trims and stores each
 * value on the fields, takes the first posted file as the portrait, and sets RegisterCaptchaValid
 * from Captcha.Validate. Because both methods share these fields, calling the build method and
 * then Render shows the form again with the posted values and the captcha result.
 */
#region Using Directives

using System;
using System.Web;
using System.Resources;
using System.Threading;
using System.ComponentModel.Design;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.PortalFuscator;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;

using PortalComponent.UI.PortalDataPresentation;

#endregion  // Using Directives

namespace PortalComponent.UI
{
    ///<summary>
    ///RegisterUI用于用户注册时的界面显示,收集用户输入信息,并建立SP调用参数
    ///已继承: PortalComponentBase
    ///</summary>
    public class RegisterUI : PortalComponentBase
    {
        /// <summary>
        /// Prefix put in front of each toggle icon file name in the src of the two header images
        /// built by Render. It is HTML-escaped only at that point, so the field itself holds the
        /// unescaped text.
        /// </summary>
        private string mClientImagesLogicalPath = "";

        /// <summary>
        /// Account credentials shown in the first three rows of Render.
        /// BuildStoredProcedureParameterValues overwrites all three with the trimmed posted values,
        /// so anything set here beforehand lasts only until the next post is read.
        /// </summary>
        private string mName = "";
        private string mPassword = "";
        private string mPasswordRetype = "";

        /// <summary>
        /// Profile fields. FirstName through Remark appear in the collapsible extended table,
        /// except Email, Organization and Position, which sit in the basic table. Each one is
        /// replaced from the form on every parameter build.
        /// </summary>
        private string mFirstName = "";
        private string mLastName = "";
        private string mTel = "";
        private string mEmail = "";
        /// <summary>
        /// Selected sex ID. The value 1 is both the starting value and the second argument passed
        /// to CommonHelper.ReplaceNullInt for selectSex. Render turns it into a string to preselect
        /// the option, e.g. 1 becomes "1".
        /// </summary>
        private int mSex = 1;
        private string mMobile = "";
        private string mFax = "";
        private string mMSN = "";
        private string mSkype = "";
        private string mTwitter = "";
        private string mQQ = "";
        private string mAddress = "";
        private string mOrganization = "";
        private string mPosition = "";
        private string mRemark = "";

        /// <summary>
        /// Generated logical path of the uploaded portrait. It is replaced only when a post carries
        /// a file with content; otherwise the value already held here is sent again as the
        /// PortraitName parameter.
        /// </summary>
        private string mPortraitName = "";
        /// <summary>
        /// The posted file chosen as the portrait. It is null after any post that had no file with
        /// a name and a nonzero length.
        /// </summary>
        private HttpPostedFile mPortrait = null;

        /// <summary>
        /// Written only by BuildStoredProcedureParameterValues from the checkAutoScale box. Render
        /// does not read it, and its markup has the box ticked on every render.
        /// </summary>
        private bool mAutoScale = true;

        public string ClientImagesLogicalPath {
            get {
                return mClientImagesLogicalPath;
            }
            set {
                mClientImagesLogicalPath = value;
            }
        }

        /// <summary>
        /// Plain accessors over the fields above. Values set through them are what Render shows in
        /// the inputs, and a later BuildStoredProcedureParameterValues call replaces them with
        /// posted input.
        /// </summary>
        public string Name {
            get {
                return mName;
            }
            set {
                mName = value;
            }
        }
        public string Password {
            get {
                return mPassword;
            }
            set {
                mPassword = value;
            }
        }
        public string PasswordRetype {
            get {
                return mPasswordRetype;
            }
            set {
                mPasswordRetype = value;
            }
        }

        public string FirstName {
            get {
                return mFirstName;
            }
            set {
                mFirstName = value;
            }
        }
        public string LastName {
            get {
                return mLastName;
            }
            set {
                mLastName = value;
            }
        }
        public string Tel {
            get {
                return mTel;
            }
            set {
                mTel = value;
            }
        }
        public string Email {
            get {
                return mEmail;
            }
            set {
                mEmail = value;
            }
        }
        public string Mobile {
            get {
                return mMobile;
            }
            set {
                mMobile = value;
            }
        }
        public string Fax {
            get {
                return mFax;
            }
            set {
                mFax = value;
            }
        }
        public string MSN {
            get {
                return mMSN;
            }
            set {
                mMSN = value;
            }
        }
        public string Skype {
            get {
                return mSkype;
            }
            set {
                mSkype = value;
            }
        }
        public string Twitter {
            get {
                return mTwitter;
            }
            set {
                mTwitter = value;
            }
        }
        public string QQ {
            get {
                return mQQ;
            }
            set {
                mQQ = value;
            }
        }
        public string Address {
            get {
                return mAddress;
            }
            set {
                mAddress = value;
            }
        }
        /// <summary>
        /// Sex is the only int among the profile properties. See mSex for how the value 1 is used
        /// as both default and fallback.
        /// </summary>
        public int Sex {
            get {
                return mSex;
            }
            set {
                mSex = value;
            }
        }
        public string Organization {
            get {
                return mOrganization;
            }
            set {
                mOrganization = value;
            }
        }
        public string Position {
            get {
                return mPosition;
            }
            set {
                mPosition = value;
            }
        }
        public string Remark {
            get {
                return mRemark;
            }
            set {
                mRemark = value;
            }
        }

        /// <summary>
        /// Setting PortraitName before reading a post that has no file makes that path flow
        /// unchanged into the PortraitName parameter.
        /// </summary>
        public string PortraitName {
            get {
                return mPortraitName;
            }
            set {
                mPortraitName = value;
            }
        }
        /// <summary>
        /// Exposes the file picked from Request.Files by the last parameter build, or null when
        /// none qualified.
        /// </summary>
        public HttpPostedFile Portrait {
            get {
                return mPortrait;
            }
            set {
                mPortrait = value;
            }
        }

        /// <summary>
        /// Prefix for generated portrait paths. With "portraits/" and an upload named me.png, the
        /// result is portraits/, then a new GUID, a slash, and me.png. The format adds no separator
        /// after the prefix, so the prefix has to carry its own trailing slash.
        /// </summary>
        public string UserAccountPortraitLogicalPath = "";

        /// <summary>
        /// Reflects whether the auto-scale checkbox came back ticked on the last post read.
        /// </summary>
        public bool AutoScale {
            get {
                return mAutoScale;
            }
            set {
                mAutoScale = value;
            }
        }
        /// <summary>
        /// Passed to Captcha.Render on each render and reassigned from Captcha.Validate when a post
        /// is read. Before any post has been read it is true, so a fresh form hands true to
        /// Captcha.Render.
        /// </summary>
        public bool RegisterCaptchaValid = true;

        #region Constructors
        ///<summary>
        ///无参数构造函数.
        ///</summary>
        ///<param name="none">none</param>
        ///<returns>none</returns>
        public RegisterUI() : base()
        {
        }

        ///<summary>
        ///重载构造函数.
        ///</summary>
        ///<param name="pUserName">当前用户名.</param>
        ///<returns>none</returns>
        public RegisterUI(string pUserName)
        {
            // 初始化当前用户名.
            UserName = pUserName;
        }

        ///<summary>
        ///重载构造函数.
        ///</summary>
        ///<param name="pUserName">当前用户名.</param>
        ///<param name="pBaseUrl">安装根链接.</param>
        ///<param name="pClientImagesLogicalPath">客户图库逻辑路径.</param>
        ///<returns>none</returns>
        public RegisterUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath) : this(pUserName)
        {
            // 初始化其它.
            BaseUrl = pBaseUrl;
            // UserName is set by the chained one-argument constructor and BaseUrl through the
            // inherited member. The images path goes straight into the field, with the same effect
            // as the ClientImagesLogicalPath setter.
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }
        #endregion  // Constructors

        ///<summary>
        ///输出用户注册界面.
        ///</summary>
        ///<param name="none">none</param>
        ///<returns>输出的用户注册界面.</returns>
        public string Render()
        {
            // 初始化输出参数.
            string vOutput = "";

            // 开始建立输出.
            System.Text.StringBuilder vOutputStringBuilder = new System.Text.StringBuilder("");
            // 开始使用标准异常处理.
            try
            {
                // 建立用户界面.
                PortalInput.PortalInput vi = new PortalInput.PortalInput();

                // 输出欢迎信息.
                PortalRoundCornerGrid wmo = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.Grid,
                    CommonHelper.GetOption("RegisterWelcomeMessage"));
                // The welcome text comes from CommonHelper.GetOption rather than from a resource
                // string, and it is followed by a line break before the basic section.
                vOutputStringBuilder.Append(wmo.Render());
                vOutputStringBuilder.Append("<br/>");
                // 输出基本资料头标题.
                PortalRoundCornerGrid bein = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridHeader,
                    CommonHelper.GetResourceString("RegisterUI_CS_Title", "用户基本资料"));
                // The header grid opens the basic block. The matching footer grid is appended only
                // after the table closes, so all of the table markup sits between the two.
                vOutputStringBuilder.Append(bein.Render());
                // 开始输出基本资料.
                vOutputStringBuilder.AppendFormat("<table id='UserAccountProfile' {0}>\n",
                    "width='100%' border='0' cellspacing='0' cellpadding='8'");

                // 输出用户名.
                vOutputStringBuilder.Append("<tr>\n");
                // Each row is built the same way: a caption cell, a narrow marker cell, then the
                // input cell, all queued on the single vi instance and emitted by vi.Render()
                // between the <tr> and </tr> appended here. BL, B and BR are the same codes that
                // CommonHelper.TableCellBorderWidthStyle takes for the portrait cell.
                vi.AddCaption(
                    new PortalCaption(
                        string.Format("{0}", CommonHelper.GetResourceString("RegisterUI_CS_Name", "用户名")),
                        new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                // The rows marked with the asterisk span are Name, Password, PasswordRetype, Email
                // and Organization. Every other row puts a non-breaking space in this cell
                // instead.
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>*</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // The pattern accepts 1 to 50 characters, none of them a comma. "alice" passes,
                // while "a,b" and an empty value fail. The current mName is passed as the box's
                // value.
                vi.AddTextBox(new PortalTextBox("Name", "GridNormalTextBox", "100%",
                    new PortalValidator("^[^\\,]{1,50}$", CommonHelper.GetResourceString("RegisterUI_CS_NameValidation", "用户名不允许使用逗号，并且长度在 1-50 之间")),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mName));
                // vi is reused row after row. All three cells of a row are queued before this
                // call, and the <tr> wrapper is appended around whatever the call returns.
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出密码.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        string.Format("{0}", CommonHelper.GetResourceString("RegisterUI_CS_Password", "密码")),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>*</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // Passwords only get a length cap of 20. The current mPassword is passed as the
                // value argument, as with the other inputs.
                vi.AddPassword(
                    new PortalPassword("Password", "GridNormalTextBox", "100%",
                    new PortalMaxLengthValidator(20),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mPassword));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出再次输入密码.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        string.Format("{0}", CommonHelper.GetResourceString("RegisterUI_CS_PasswordRetype", "密码（再输入）")),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>*</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // The retype box is built like the first password box. Neither method in this
                // class compares the two values.
                vi.AddPassword(
                    new PortalPassword("PasswordRetype", "GridNormalTextBox", "100%",
                    new PortalMaxLengthValidator(20),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mPasswordRetype));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出电子邮件.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Email", "电子邮件"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>*</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // PortalEmailAddressValidator supplies the check for this box instead of an
                // explicit pattern string.
                vi.AddTextBox(new PortalTextBox("Email", "GridNormalTextBox", "100%",
                    new PortalEmailAddressValidator(),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mEmail));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出公司.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Organization", "公司"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>*</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // This constructor overload takes no validator. It is used for Organization,
                // Position and the free-text contact rows that follow.
                vi.AddTextBox(new PortalTextBox("Organization", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mOrganization));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出职务.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Position", "职务"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // Position is the only row in the basic table without the asterisk marker.
                vi.AddTextBox(new PortalTextBox("Position", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mPosition));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 结束基本资料.
                vOutputStringBuilder.Append("</table>\n");
                // 输出基本资料脚标题.
                PortalRoundCornerGrid bf = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridFooter,
                    CommonHelper.GetResourceString("RegisterUI_CS_Description", "注册说明"));
                // The footer grid closes the basic block with the description text, followed by a
                // line break before the extended section's header.
                vOutputStringBuilder.Append(bf.Render());
                vOutputStringBuilder.Append("<br/>\n");


                // 输出扩展显示头标题.
                System.Text.StringBuilder mtb = new System.Text.StringBuilder("");

                // Two icons share one header. imgTopicLess starts hidden and imgTopicMore starts
                // visible. Each onclick passes itself first, the other icon second, and
                // divRegisterMore third to the client function ToggleLessMore, with "block" as the
                // last argument.
                mtb.AppendFormat("<img id='imgTopicLess' alt='{0}' title='{0}' style='display:none;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTopicLess\"),document.getElementById(\"imgTopicMore\"),document.getElementById(\"divRegisterMore\"),\"block\");' />\n",
                    CommonHelper.GetResourceString("RegisterUI_CS_Title", "基本资料"),
                    CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                    CommonHelper.HtmlEscape(CommonHelper.SystemElementLessIconNaming(GridTypeEnum.GridTitle)));

                // Both src values join the escaped images path with an escaped icon name. For
                // example, a path of img/ and an icon of more.gif give img/more.gif.
                mtb.AppendFormat("<img id='imgTopicMore' alt='{0}' title='{0}' style='display:inline;cursor:pointer;' src='{1}{2}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTopicMore\"),document.getElementById(\"imgTopicLess\"),document.getElementById(\"divRegisterMore\"),\"block\");' />\n",
                    CommonHelper.GetResourceString("RegisterUI_CS_TitleMore", "扩展资料"),
                    CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                    CommonHelper.HtmlEscape(CommonHelper.SystemElementMoreIconNaming(GridTypeEnum.GridTitle)));

                // The visible label next to the icons reuses the RegisterUI_CS_TitleMore key, with
                // its own default text.
                mtb.AppendFormat("<span class='SeparatorSL'>{0}</span>",
                    CommonHelper.GetResourceString("RegisterUI_CS_TitleMore", "用户扩展资料"));

                // The icon and label markup becomes the content of a header grid, so the extended
                // section opens inside the same kind of frame as the basic one.
                PortalRoundCornerGrid mtbro = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.GridHeader,
                    mtb.ToString());

                // The extended table goes inside divRegisterMore, which starts with display:none.
                // Inputs hidden this way are still part of the form, so their values are posted
                // and read even when the section stays collapsed.
                vOutputStringBuilder.Append(mtbro.Render());

                // 输出扩展显示内容.
                vOutputStringBuilder.Append("<div id='divRegisterMore' style='display:none'>\n");
                // 开始输出.
                vOutputStringBuilder.AppendFormat("<table id='UserAccountProfileMore' {0}>\n",
                    "width='100%' border='0' cellspacing='0' cellpadding='8'");

                // 输出姓.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_FirstName", "姓"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // First and last names are capped at 50 characters. The contact rows below them
                // have no validator.
                vi.AddTextBox(new PortalTextBox("FirstName", "GridNormalTextBox", "100%",
                    new PortalMaxLengthValidator(50),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFirstName));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出名.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_LastName", "名"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("LastName", "GridNormalTextBox", "100%",
                    new PortalMaxLengthValidator(50),
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mLastName));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出电话.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Tel", "电话"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // Tel, Mobile, Fax, MSN, Skype, Twitter and QQ are all single-line boxes with no
                // validator, each pre-filled from its field.
                vi.AddTextBox(new PortalTextBox("Tel", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTel));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出移动电话.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Mobile", "移动电话"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("Mobile", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMobile));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出传真.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Fax", "传真"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("Fax", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFax));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出MSN.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_MSN", "MSN"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("MSN", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mMSN));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出Skype.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Skype", "Skype"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("Skype", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mSkype));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出Twitter.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Twitter", "Twitter"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("Twitter", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTwitter));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出QQ.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_QQ", "QQ"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextBox(new PortalTextBox("QQ", "GridNormalTextBox", "100%",
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mQQ));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出地址.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Address", "地址"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // Address and Remark use a text area rather than a text box, with 4 and 40 passed
                // as its size arguments.
                vi.AddTextArea(new PortalTextArea("Address", "GridNormalTextBox", "100%", 4, 40,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mAddress));
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出性别.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Sex", "性别"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // 判断是否简体中文（为了输出简体中文性别字段），语言代码暂时固定为 zh-CN。
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim().ToLower() == "zh-cn")
                {
                    // The culture check above lowercases and trims the name, so "zh-CN" becomes
                    // "zh-cn" and this branch uses the NameC column for option text. Any other
                    // culture, such as "zh-TW" or "en-US", falls to the Name column below. Both
                    // branches use ID as the value and preselect mSex.
                    vi.AddSelectBox(
                        new PortalSelectBox("Sex", "100%",
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"),
                        new PopulateSelectBox("Sex", "NameC", "ID"),
                        mSex.ToString()));
                }
                else
                {
                    vi.AddSelectBox(
                        new PortalSelectBox("Sex", "100%",
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"),
                        new PopulateSelectBox("Sex", "Name", "ID"),
                        mSex.ToString()));
                }
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出头像.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Portrait", "头像"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                // The portrait cell is raw markup because it holds both a file input and a
                // checkbox. The build method reads the checkbox by its name, checkAutoScale, and
                // the file through Request.Files rather than by the name filePortrait. The checked
                // attribute is fixed in the markup.
                vi.AddMisc(
                    String.Format("<td class='GridNormal' {0}><input class='GridNormalFile' type='file' name='filePortrait' id='filePortrait' /><br/><br/><input type='checkbox' id='checkAutoScale' name='checkAutoScale' class='radio' checked />{1}</td>\n",
                    CommonHelper.TableCellBorderWidthStyle("BR"),
                    CommonHelper.GetResourceString("RandomResourceUI_CS_Render_AutoScale", "图片缩至安全宽度")));
                // The raw cell is queued through AddMisc after the caption and marker, so it is
                // emitted in the same order as the other rows' input cells.
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 输出备注.
                vOutputStringBuilder.Append("<tr>\n");
                vi.AddCaption(
                    new PortalCaption(
                        CommonHelper.GetResourceString("RegisterUI_CS_Remark", "备注"),
                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                vi.AddLiteral(new PortalLiteral(
                    "<span class='GridNormalHighlight' style='float:right;'>&nbsp;</span>",
                    new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
                vi.AddTextArea(new PortalTextArea("Remark", "GridNormalTextBox", "100%", 4, 40,
                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mRemark));
                // Remark is the last row of the extended table; the closing table and div tags
                // follow it.
                vOutputStringBuilder.Append(vi.Render());
                vOutputStringBuilder.Append("</tr>\n");

                // 结束扩展.
                vOutputStringBuilder.Append("</table>\n");
                // 结束扩展显示内容.
                vOutputStringBuilder.Append("</div>\n\n");


                #region  ...
                // The spacing line breaks separate the collapsible section from the captcha grid.
                vOutputStringBuilder.Append("<br/><br/>");

                // 输出验证码头标题.
                PortalRoundCornerGrid ah = new PortalRoundCornerGrid(
                    PortalRoundCornerGridEnum.Grid,
                    Captcha.Render(RegisterCaptchaValid, "GridNormalHighlight", "GridNormal"));
                // Captcha.Render receives RegisterCaptchaValid, so a form shown again after a post
                // uses the result of the last Captcha.Validate call. The two class names are the
                // same highlight and normal styles used by the rows above.
                vOutputStringBuilder.Append(ah.Render());
                #endregion

                // 结束输出.
                vOutput = vOutputStringBuilder.ToString();
            }
            catch (System.Exception e)
            {
                // 设置输出信息为空.
                vOutput = "";

                // 抛出异常.
                throw e;
            }

            // 返回运行结果.
            return vOutput;
        }

        ///<summary>
        ///建立SP调用参数.
        ///</summary>
        ///<param name="none">none</param>
        ///<returns>SP调用参数.</returns>
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // 获得页面提交、Action控件所需的内容.
            HttpRequest r = HttpContext.Current.Request;

            // 初始化存储过程参数值.
            PortalHashTable htParameterValues = new PortalHashTable();

            // 初始化参数变量.
            string sName = mName;
            // The s-variables start from the fields, but the form reads below replace every text
            // value and the sex. Only sPortraitName keeps its field value, and only when no file
            // qualifies.
            string sPassword = mPassword;
            string sPasswordRetype = mPasswordRetype;

            string sFirstName = mFirstName;
            string sLastName = mLastName;
            string sTel = mTel;
            string sEmail = mEmail;
            string sMobile = mMobile;
            string sFax = mFax;
            string sMSN = mMSN;
            string sSkype = mSkype;
            string sTwitter = mTwitter;
            string sQQ = mQQ;
            string sAddress = mAddress;
            int iSex = mSex;
            string sOrganization = mOrganization;
            string sPosition = mPosition;
            string sRemark = mRemark;

            // The starting value of uploadPortait is overwritten in every branch of the file check
            // below.
            string sPortraitName = mPortraitName;
            HttpPostedFile uploadPortait = mPortrait;

            // This starting value is always replaced by the checkbox test further down.
            bool fAutoScale = true;

            // 获得页面提交的内容.
            sName = CommonHelper.ReplaceNullString(r.Form["textName"]).Trim();
            // Passwords are trimmed like every other field. Spaces typed at either end are
            // therefore dropped before the value is stored and before EncryptedPassword is
            // derived.
            sPassword = CommonHelper.ReplaceNullString(r.Form["textPassword"]).Trim();
            sPasswordRetype = CommonHelper.ReplaceNullString(r.Form["textPasswordRetype"]).Trim();

            // Each key pairs with a control name used in Render, e.g. Name with textName. Renaming
            // a control there means changing its key here.
            sFirstName = CommonHelper.ReplaceNullString(r.Form["textFirstName"]).Trim();
            sLastName = CommonHelper.ReplaceNullString(r.Form["textLastName"]).Trim();
            sTel = CommonHelper.ReplaceNullString(r.Form["textTel"]).Trim();
            sEmail = CommonHelper.ReplaceNullString(r.Form["textEmail"]).Trim();
            sMobile = CommonHelper.ReplaceNullString(r.Form["textMobile"]).Trim();
            sFax = CommonHelper.ReplaceNullString(r.Form["textFax"]).Trim();
            sMSN = CommonHelper.ReplaceNullString(r.Form["textMSN"]).Trim();
            sSkype = CommonHelper.ReplaceNullString(r.Form["textSkype"]).Trim();
            sTwitter = CommonHelper.ReplaceNullString(r.Form["textTwitter"]).Trim();
            sQQ = CommonHelper.ReplaceNullString(r.Form["textQQ"]).Trim();
            sAddress = CommonHelper.ReplaceNullString(r.Form["textAddress"]).Trim();
            // Sex goes through CommonHelper.ReplaceNullInt with 1 as the second argument, matching
            // mSex's starting value.
            iSex = CommonHelper.ReplaceNullInt(r.Form["selectSex"], 1);
            sOrganization = CommonHelper.ReplaceNullString(r.Form["textOrganization"]).Trim();
            sPosition = CommonHelper.ReplaceNullString(r.Form["textPosition"]).Trim();
            sRemark = CommonHelper.ReplaceNullString(r.Form["textRemark"]).Trim();

            // Only the first entry in Request.Files is considered, whatever its input name. The
            // form rendered here has one file input.
            HttpFileCollection uploadFiles = r.Files;
            if (uploadFiles.Count > 0)
            {
                // A file input left empty is still posted with no file name and zero length, so
                // both checks are needed to tell a real upload from an empty slot. For example,
                // Count 1 with ContentLength 0 gives null.
                if (uploadFiles[0].ContentLength > 0 && uploadFiles[0].FileName != "")
                {
                    uploadPortait = uploadFiles[0];
                }
                else
                {
                    uploadPortait = null;
                }
            }
            else
            {
                uploadPortait = null;
            }

            // 生成上传头像逻辑路径.
            if (uploadPortait != null)
            {
                // Each upload gets a fresh GUID folder, so two users uploading me.png get
                // different paths. Path.GetFileName keeps only the last segment of the
                // client-supplied name, so any folders given before me.png are dropped.
                sPortraitName = String.Format("{0}{1}/{2}", UserAccountPortraitLogicalPath, Guid.NewGuid().ToString(), System.IO.Path.GetFileName(uploadPortait.FileName));
            }

            // A ticked checkbox with no value attribute is posted as "on". An unticked box is not
            // posted at all, which leads to false here.
            if (CommonHelper.ReplaceNullString(r.Form["checkAutoScale"]).Trim().ToLower() == "on".Trim().ToLower())
            {
                fAutoScale = true;
            }
            else
            {
                fAutoScale = false;
            }

            // 保存用户输入为内部变量.
            mName = sName;
            // Writing the posted values back to the fields lets a following Render show the form
            // filled with what the user entered.
            mPassword = sPassword;
            mPasswordRetype = sPasswordRetype;

            mFirstName = sFirstName;
            mLastName = sLastName;
            mTel = sTel;
            mEmail = sEmail;
            mMobile = sMobile;
            mFax = sFax;
            mMSN = sMSN;
            mSkype = sSkype;
            mTwitter = sTwitter;
            mQQ = sQQ;
            mAddress = sAddress;
            mSex = iSex;
            mOrganization = sOrganization;
            mPosition = sPosition;
            mRemark = sRemark;

            // The portrait path and file are stored even if the captcha check below fails.
            mPortraitName = sPortraitName;
            mPortrait = uploadPortait;

            mAutoScale = fAutoScale;


            // 初始化参数名称-值.
            htParameterValues.Add("Name", sName);
            // Both the trimmed password and its PortalFuscator.Fuscate form are added.
            // PasswordRetype is stored on the instance but never added to the table.
            htParameterValues.Add("Password", sPassword);
            htParameterValues.Add("EncryptedPassword", PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(sPassword));

            htParameterValues.Add("FirstName", sFirstName);
            htParameterValues.Add("LastName", sLastName);
            htParameterValues.Add("Tel", sTel);
            htParameterValues.Add("Email", sEmail);
            htParameterValues.Add("Mobile", sMobile);
            htParameterValues.Add("Fax", sFax);
            htParameterValues.Add("MSN", sMSN);
            htParameterValues.Add("Skype", sSkype);
            htParameterValues.Add("Twitter", sTwitter);
            htParameterValues.Add("QQ", sQQ);
            htParameterValues.Add("Address", sAddress);
            // Sex is added as an int; every other value in the table is a string.
            htParameterValues.Add("Sex", iSex);
            htParameterValues.Add("Organization", sOrganization);
            htParameterValues.Add("Position", sPosition);
            // PortraitName is either the newly generated path or the value kept from mPortraitName
            // when no file arrived.
            htParameterValues.Add("PortraitName", sPortraitName);
            // After this last entry the captcha is checked and the result is kept in
            // RegisterCaptchaValid. The table is returned whatever that result is, so callers need
            // to read RegisterCaptchaValid before using it.
            htParameterValues.Add("Remark", sRemark);

            #region  ...
            // 开始验证码处理.
            RegisterCaptchaValid = Captcha.Validate();
            // 结束验证码处理.
            #endregion

            // 返回SQL参数.
            return htParameterValues;
        }
    }
}
