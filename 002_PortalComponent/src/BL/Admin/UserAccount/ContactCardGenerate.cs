/*
 * Builds HTML for a block of contact cards and returns it together with a textarea holding the
 * same markup escaped, so it can be copied. Generate gets the stored-procedure parameters and
 * layout settings (column count and two style strings) from ContactCardUI. It runs
 * UserAccountContactCardSelect and lays each returned row out as one cell of a table with Cols
 * cells per row. Each card has a visible summary, a hidden detail div, and a script function that
 * copies that div into the lightboxMessage element and calls LightboxOn. One value from
 * CommonHelper.SimpleGuid per call goes into the class names, element ids and function names.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Text;
using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.Admin.UserAccount;

namespace PortalComponent.BL.Admin.UserAccount
{
    public class ContactCardGenerate : PortalComponentBase
    {
        private string mUsers = "";
        public string Users
        {
            get { return mUsers; }
            set { mUsers = value; }
        }

        /// <summary>
        /// Defaults to one card per row, but Generate replaces it with the UI's value before use.
        /// </summary>
        private int mCols = 1;
        public int Cols
        {
            get { return mCols; }
            set { mCols = value; }
        }

        private string mStyleSheet = "";
        public string StyleSheet
        {
            get { return mStyleSheet; }
            set { mStyleSheet = value; }
        }

        private string mStyleSheetDetail = "";
        public string StyleSheetDetail
        {
            get { return mStyleSheetDetail; }
            set { mStyleSheetDetail = value; }
        }

        public ContactCardGenerate()
        {
        }
        
        public ContactCardGenerate(string pUserName)
        {
            UserName = pUserName;
        }

        public ContactCardGenerate(string pUserName, string pBaseUrl, string pThisContextPage)
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
        }
        
        /// <summary>
        /// Generate reads layout straight from ContactCardUI, so values set on the four properties
        /// beforehand do not shape the markup.
        /// </summary>
        public string Generate()
        {
            string returnString = "";
            StringBuilder sb = new StringBuilder("");

            try
            {
                ContactCardUI pUI = new ContactCardUI();
                PortalHashTable spParameterValues = pUI.BuildStoredProcedureParameterValues();

                // The properties are filled from the UI here, so after Generate they report the
                // settings that were actually used.
                mUsers = pUI.Users;
                mCols = pUI.Cols;
                mStyleSheet = pUI.StyleSheet;
                mStyleSheetDetail = pUI.StyleSheetDetail;

                ExecuteStoredProcedure pES = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountContactCardSelect", spParameterValues);
                DataTable pDT = (DataTable)pES.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // With no rows, sb stays empty, and the result is just the label and an empty
                // textarea.
                if (pDT != null && pDT.Rows.Count > 0)
                {
                    string SimpleGuid = CommonHelper.SimpleGuid();
                    string MainClassNamee = string.Format("ContactCard_{0}", SimpleGuid);

                    sb.Append("<style type=\"text/css\"> \n");
                    // Doubled braces print literal braces, so a suffix "ab12" and style
                    // "width:300px" give "table.ContactCard_ab12{width:300px}".
                    sb.AppendFormat("table.{0}{{{1}}} \n", MainClassNamee, pUI.StyleSheet);
                    sb.AppendFormat("table.{0}_Detail{{{1}}} \n", MainClassNamee, pUI.StyleSheetDetail);
                    sb.Append("</style> \n\n");

                    int Increment = 0;
                    // The cell count is rounded up to whole rows. With 7 rows and Cols 3,
                    // Ceiling(7/3.0) is 3, times 3 gives 9 cells, so two filler cells are added
                    // after the loop. Cols must be positive, because the loop below takes
                    // Increment modulo Cols.
                    int RowNumber = (int)Math.Ceiling((double)pDT.Rows.Count / (double)pUI.Cols) * pUI.Cols;
                    
                    sb.Append("<table style='width:100%;height:10px;border:0px;margin:0px;padding:0px;' cellspacing='0' cellpadding='0'> \n");
                    
                    string Name = "", FirstName = "", LastName = "", Tel = "", Email = "", Mobile = "", Fax = "", MSN = "";
                    string Skype = "", Twitter = "", QQ = "", Address = "", Sex = "", Organization = "", Position = "", PortraitName = "", Remark = "";
                    
                    // Text fields are HTML-escaped as they are read. Sex and PortraitName are
                    // escaped later, where they are inserted.
                    foreach (DataRow pDR in pDT.Rows)
                    {
                        Name = CommonHelper.ReplaceNullString(pDR["Name"].ToString());
                        FirstName = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["FirstName"].ToString()));
                        LastName = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["LastName"].ToString()));
                        Tel = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Tel"].ToString()));
                        Email = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Email"].ToString()));
                        Mobile = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Mobile"].ToString()));
                        Fax = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Fax"].ToString()));
                        MSN = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["MSN"].ToString()));
                        Skype = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Skype"].ToString()));
                        Twitter = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Twitter"].ToString()));
                        QQ = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["QQ"].ToString()));
                        Address = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Address"].ToString()));
                        Sex = CommonHelper.ReplaceNullString(pDR["Sex"].ToString());
                        Organization = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Organization"].ToString()));
                        Position = CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(pDR["Position"].ToString()));
                        PortraitName = CommonHelper.ReplaceNullString(pDR["PortraitName"].ToString());
                        Remark = CommonHelper.ReplaceNullString(pDR["Remark"].ToString());

                        // Increment is 1-based for the current card, and it feeds the row logic
                        // and the per-card ids.
                        Increment++;

                        // A row opens at cards 1, 4, 7 and so on when Cols is 3; the matching
                        // close comes at cards 3, 6, 9 further down.
                        if ((Increment - 1) % pUI.Cols == 0)
                            sb.Append("<tr><td> \n");
                        else
                            sb.Append("<td> \n");

                        // The detail div id and the OpenDetail function name share the suffix and
                        // card number, which is how each function finds its own div.
                        string ContactCardDetail = string.Format("ContactCard_{0}_Detail_{1}", SimpleGuid, Increment.ToString());
                        sb.Append("<script type=\"text/javascript\"> \n");
                        sb.AppendFormat("function OpenDetail_{0}_{1}()", SimpleGuid, Increment.ToString());
                        sb.Append("{ \n");
                        sb.AppendFormat("document.getElementById(\"lightboxMessage\").innerHTML=document.getElementById(\"{0}\").innerHTML; \n", ContactCardDetail);
                        sb.AppendFormat("LightboxOn(false); \n");
                        sb.Append("} \n");
                        sb.Append("</script> \n\n");
                        
                        string ICON = "";
                        // The portrait is used only if its mapped file exists on disk. Otherwise a
                        // default image is picked by the lowercased Sex value, so "Male" gives
                        // default_portrait_male.gif.
                        if (File.Exists(HttpContext.Current.Server.MapPath(PortraitName)))
                            ICON = string.Format("<td style=\"width:1px;padding-right:24px;font-style:normal;vertical-align:top;\"><a class=\"Icon\" href=\"javascript:OpenDetail_{0}_{1}();\"><img src=\"{2}\" style=\"margin-bottom:12px;border:0px;\" /></a></td> \n", SimpleGuid, Increment.ToString(), CommonHelper.HtmlEscape(PortraitName));
                        else
                            ICON = string.Format("<td style=\"width:1px;padding-right:24px;font-style:normal;vertical-align:top;\"><a class=\"Icon\" href=\"javascript:OpenDetail_{0}_{1}();\"><img src=\"{2}Images/ContactCard/default_portrait_{3}.gif\" style=\"margin-bottom:12px;border:0px;\" /></a></td> \n", SimpleGuid, Increment.ToString(), BaseUrl, CommonHelper.HtmlEscape(Sex.ToLower()));

                        // The summary shows name, position, phone and e-mail. The detail below
                        // adds mobile, fax, MSN, Skype, Twitter, QQ and address. Both reuse ICON,
                        // so clicking the portrait in either opens the detail.
                        sb.AppendFormat("<table class=\"{0}\" cellspacing=\"0\" cellpadding=\"0\"><tr> \n", MainClassNamee);
                        sb.AppendFormat("{0} \n", ICON);
                        sb.AppendFormat("<td style=\"vertical-align:top;\"> \n", ICON);
                        sb.AppendFormat("<div style=\"font-size:12px;font-weight:bold;margin-bottom:10px;\">{0} {1}</div> \n", FirstName, LastName);
                        sb.AppendFormat("<div style=\"font-size:12px;\">{0}</div> \n", Position);
                        sb.AppendFormat("<ul style=\"margin-left:0px;padding-left:0px;margin-top:10px;line-height:23px;\"> \n");
                        // Trim means a field made only of spaces is treated as empty and gets no
                        // line.
                        if (Tel.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/tel_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Tel);
                        if (Email.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/email_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Email);
                        sb.AppendFormat("</ul> \n");
                        sb.Append("</td> \n");
                        sb.Append("</tr></table> \n\n");

                        // The div stays hidden; OpenDetail copies its innerHTML into the lightbox.
                        sb.AppendFormat("<div id=\"{0}\" style=\"display:none;\"> \n", CommonHelper.HtmlEscape(ContactCardDetail));
                        sb.AppendFormat("<table class=\"{0}_Detail\" cellspacing=\"0\" cellpadding=\"0\"><tr> \n", MainClassNamee);
                        sb.AppendFormat("{0} \n", ICON);
                        sb.AppendFormat("<td style=\"vertical-align:top;text-align:left;\"> \n");
                        sb.AppendFormat("<div style=\"font-size:12px;font-weight:bold;margin-bottom:10px;\">{0} {1}</div> \n", FirstName, LastName);
                        sb.AppendFormat("<div style=\"font-size:12px;\">{0}</div> \n", Position);
                        sb.AppendFormat("<ul style=\"margin-left:0px;padding-left:0px;margin-top:10px;line-height:23px;\"> \n");
                        if (Tel.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/tel_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Tel);
                        if (Mobile.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/mobile_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Mobile);
                        if (Fax.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/fax_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Fax);
                        if (Email.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/email_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Email);
                        if (MSN.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/msn_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, MSN);
                        if (Skype.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/skype_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Skype);
                        if (Twitter.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/twitter_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Twitter);
                        if (QQ.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/qq_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, QQ);
                        // Address was HTML-escaped when it was read, so the <br/> tags added here
                        // for Environment.NewLine survive as markup.
                        if (Address.Trim().Length > 0)
                            sb.AppendFormat("<li style=\"background:url({0}Images/ContactCard/address_icon.gif) top left no-repeat;list-style-type:none;padding-left:32px;\">{1}</li> \n", BaseUrl, Address.Replace(Environment.NewLine, "<br/>"));                        
                        sb.AppendFormat("</ul> \n");
                        sb.Append("</td> \n");
                        sb.Append("</tr></table> \n\n");
                        sb.Append("</div> \n");

                        if (Increment % pUI.Cols == 0)
                            sb.Append("</td></tr> \n");
                        else
                            sb.Append("</td> \n");
                    }

                    // This pads the last row. In the 7-card, 3-column case, i runs from 7 to 8,
                    // which adds two empty cells and closes the row left open by card 7. If the
                    // count fills the last row exactly, that row was already closed inside the
                    // loop.
                    if (Increment < RowNumber)
                    {
                        for (int i = Increment; i < RowNumber; i++)
                        {
                            sb.Append("<td>&nbsp;</td> \n");
                        }

                        sb.Append("</tr> \n");
                    }
                    
                    sb.Append("</table> \n");
                }
                
                // The markup is emitted once as live HTML and once HTML-escaped inside the
                // textarea, where it shows as copyable text.
                returnString = string.Format("{0}<br/><p style='font-weight:bold;clear:left;'>{1}<p/><textarea rows=\"4\" cols=\"40\" style=\"width:100%\">{2}</textarea>", sb.ToString(), CommonHelper.GetResourceString("ContactCardGenerate_CS_Generate_Code", "要调用该通讯录请复制以下代码"), CommonHelper.HtmlEscape(sb.ToString()));
                
            }
            catch (Exception ex)
            {
                // On any failure, the partial result is dropped and the exception propagates to
                // the caller.
                returnString = "";
                throw ex;
            }

            return returnString;
        }
    }
}
