/*
 * Holds the fields of a mail form, renders them as an HTML table, and reads the posted form back
 * into the same fields. Constructors chain from the three-argument overload, so the user name,
 * base URL and image path are set before any mail field. Render wraps the table in header and
 * footer round-corner grids and adds an attachment row only when a logical attachment is set. It
 * then appends a script that attaches a rich editor to the body.
 * BuildStoredProcedureParameterValues runs during an HTTP request; it overwrites the fields with
 * posted values and returns them keyed for a stored procedure.
 */
using System;

namespace PortalComponent.UI
{
    public class PortalMailUI : PortalComponentBase
    {
        // Class specific property(ies)
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }

        private string mTitle = "";
        public string Title { get { return mTitle; } set { mTitle = value; } }

        private string mTo = "";
        public string To { get { return mTo; } set { mTo = value; } }

        private string mFrom = "";
        public string From { get { return mFrom; } set { mFrom = value; } }

        private string mSubject = "";
        public string Subject { get { return mSubject; } set { mSubject = value; } }

        private string mBody = "";
        public string Body { get { return mBody; } set { mBody = value; } }

        private string mPhysicalAttachment = "";
        public string PhysicalAttachment { get { return mPhysicalAttachment; } set { mPhysicalAttachment = value; } }

        private string mLogicalAttachment = "";
        public string LogicalAttachment { get { return mLogicalAttachment; } set { mLogicalAttachment = value; } }

        /// <summary>
        /// Public field set from a resource string when the object is built. Render shows it in the
        /// footer grid, and a subclass can replace it after the base constructor has run.
        /// </summary>
        public string Description = CommonHelper.GetResourceString("PortalMailUI_CS_Description", "Email 界面描述");

        // Constructor(s)
        public PortalMailUI()
        {
        }

        public PortalMailUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath)
        {
            // Inherited property(ies)
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            // Class specific property(ies)
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// Each longer overload chains to a shorter one, so the three shared values are assigned
        /// first and only the extra arguments are set in the body.
        /// </summary>
        public PortalMailUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pTo, string pFrom) : this(pUserName, pBaseUrl, pClientImagesLogicalPath)
        {
            // Class specific property(ies)
            mTitle = pTitle;
            mTo = pTo;
            mFrom = pFrom;
        }

        public PortalMailUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pTo, string pFrom, string pSubject, string pBody) : this(pUserName, pBaseUrl, pClientImagesLogicalPath, pTitle, pTo, pFrom)
        {
            // Class specific property(ies)
            mSubject = pSubject;
            mBody = pBody;
        }

        public PortalMailUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pTitle, string pTo, string pFrom, string pSubject, string pBody, string pPhysicalAttachment, string pLogicalAttachment) : this(pUserName, pBaseUrl, pClientImagesLogicalPath, pTitle, pTo, pFrom, pSubject, pBody)
        {
            // Class specific property(ies)
            mPhysicalAttachment = pPhysicalAttachment;
            mLogicalAttachment = pLogicalAttachment;
        }

        /// <summary>
        /// Chains straight to the three-argument constructor, so Title, To, From, Subject and Body
        /// stay empty and only the attachment pair is set.
        /// </summary>
        public PortalMailUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pPhysicalAttachment, string pLogicalAttachment) : this(pUserName, pBaseUrl, pClientImagesLogicalPath)
        {
            // Class specific property(ies)
            mPhysicalAttachment = pPhysicalAttachment;
            mLogicalAttachment = pLogicalAttachment;
        }

        // Class specific method(s)
        public virtual string Render()
        {
            string rc = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");

            try
            {
                sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                // One PortalInput instance is filled and rendered for every row in turn. Each row
                // adds its caption and control, then appends ni.Render() between the row tags.
                PortalComponent.UI.PortalInput.PortalInput ni = new PortalComponent.UI.PortalInput.PortalInput();
                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid ri = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, mTitle);
                sb.Append(ri.Render());

                sb.AppendFormat("<table id='MailUI' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

                // To
                sb.Append("<tr>\n");
                ni.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption(CommonHelper.GetResourceString("PortalMailUI_CS_To", "发送地址"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                ni.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("To", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mTo));
                sb.Append(ni.Render());
                sb.Append("</tr>\n");

                // From
                sb.Append("<tr>\n");
                ni.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption(CommonHelper.GetResourceString("PortalMailUI_CS_From", "发件者地址"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                ni.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("From", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mFrom));
                sb.Append(ni.Render());
                sb.Append("</tr>\n");

                // Subject
                sb.Append("<tr>\n");
                ni.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption(CommonHelper.GetResourceString("PortalMailUI_CS_Subject", "邮件主题"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                ni.AddTextBox(new PortalComponent.UI.PortalInput.PortalTextBox("Subject", "GridNormalTextBox", "100%", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mSubject));
                sb.Append(ni.Render());
                sb.Append("</tr>\n");

                // Attachment (if any)
                if (mLogicalAttachment.Trim().Length > 0)
                {
                    sb.Append("<tr>\n");
                    ni.AddCaption(new PortalComponent.UI.PortalInput.PortalCaption(CommonHelper.GetResourceString("PortalMailUI_CS_Attachment", "附件"), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
                    // The checkbox cell is opened but not closed here. The markup added by AddMisc
                    // ends with </td>, which closes it after the link and the hidden input.
                    ni.AddCheckBox(new PortalComponent.UI.PortalInput.PortalCheckBox("Attachment", "", new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpen, "BR")));
                    // The link points at the escaped logical path and shows only the file name of
                    // the physical path, e.g. C:\Files\a.pdf shows as a.pdf. The hidden field
                    // holds the physical path passed through Fuscate, and
                    // BuildStoredProcedureParameterValues passes it back through UnFuscate.
                    ni.AddMisc(string.Format("<a class='GridNormal' href='{0}'>{1}</a><input type='hidden' name='hiddenAttachment' id='hiddenAttachment' value='{2}' /></td>", PortalComponent.CommonHelper.HtmlEscape(mLogicalAttachment), System.IO.Path.GetFileName(mPhysicalAttachment), PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(mPhysicalAttachment)));
                    sb.Append(ni.Render());
                    sb.Append("</tr>\n");
                }

                // Body
                sb.Append("<tr>\n");
                // Body passes through TinyCodeEscape before it goes into the text area. The
                // caption text is HTML-escaped into a title attribute instead of a separate
                // caption cell.
                ni.AddTextArea(new PortalComponent.UI.PortalInput.PortalTextArea("Body", "TinyMce", "100%", 20, 40, "", string.Format("title='{0}'", PortalComponent.CommonHelper.HtmlEscape(PortalComponent.CommonHelper.GetResourceString("PortalMailUI_CS_Body", "邮件内容"))), new PortalComponent.UI.PortalInput.PortalTableElement("GridNormal", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"), PortalComponent.CommonHelper.TinyCodeEscape(mBody)));
                sb.Append(ni.Render());
                sb.Append("</tr>\n");
                sb.Append("</table>\n");

                PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid re = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, Description);
                sb.Append(re.Render());

                // The option is trimmed and compared with "2". That value emits the tinyMCE
                // mceAddControl call; any other value, blank included, creates a baidu.editor
                // Editor. Both scripts target the element with id textBody.
                if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
                {
                    sb.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("tinyMCE.execCommand(\"mceAddControl\",false,\"textBody\");\t\t\t\n");
                    sb.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                }
                else
                {
                    sb.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("var BodyEditor = new baidu.editor.ui.Editor();\t\t\t\t\t\t\n");
                    sb.Append("BodyEditor.render(\"textBody\");\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                    sb.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                }

                rc = sb.ToString();
            }
            catch (Exception ex)
            {
                rc = "";
                throw ex;
            }

            return rc;
        }

        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Reads HttpContext.Current, so this method depends on being called while a web
            // request is being handled.
            System.Web.HttpRequest Request = System.Web.HttpContext.Current.Request;

            PortalHashTable Result = new PortalHashTable();
            string CleanTo = "";
            string CleanFrom = "";
            string CleanSubject = "";
            string CleanBody = "";
            string CleanPhysicalAttachment = "";

            // Determine the input parameter values
            CleanTo = CommonHelper.ReplaceNullString(Request.Form["textTo"]).Trim();
            CleanFrom = CommonHelper.ReplaceNullString(Request.Form["textFrom"]).Trim();
            CleanSubject = CommonHelper.ReplaceNullString(Request.Form["textSubject"]).Trim();
            // Body is also passed through TinyMceClean after trimming, unlike the other text
            // fields.
            CleanBody = PortalComponent.CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(Request.Form["textBody"]).Trim());
            // Only a posted value of exactly "on" counts as checked. Any other value, or no value
            // at all, leaves the physical attachment empty.
            if (CommonHelper.ReplaceNullString(Request.Form["checkAttachment"], "") == "on")
            {
                // Turns the hidden value that Render wrote with Fuscate back into a path through
                // UnFuscate.
                CleanPhysicalAttachment = PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(Request.Form["hiddenAttachment"]));
            }
            else
            {
                CleanPhysicalAttachment = "";
            }

            // The cleaned values overwrite the fields, so a later Render shows what was posted.
            // LogicalAttachment is not touched and keeps its earlier value.
            mTo = CleanTo;
            mFrom = CleanFrom;
            mSubject = CleanSubject;
            mBody = CleanBody;
            mPhysicalAttachment = CleanPhysicalAttachment;

            // All five keys are added on every call, so the returned table always carries To,
            // From, Subject, Body and PhysicalAttachment, with the attachment empty when
            // unchecked.
            Result.Add("To", CleanTo);
            Result.Add("From", CleanFrom);
            Result.Add("Subject", CleanSubject);
            Result.Add("Body", CleanBody);
            Result.Add("PhysicalAttachment", CleanPhysicalAttachment);

            return Result;
        }
    }
}
