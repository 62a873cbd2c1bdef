/*
 * Builds the HTML for one user's profile card by looking up the account whose Name matches the
 * Name property with the UserAccountSelect stored procedure. From the first returned row it makes
 * a rounded-grid header holding the escaped name and, if the user is online, an online icon. Below
 * that comes a table with the portrait, then label/value rows for the contact, sex, company and
 * position fields, and then a grid footer. If the lookup returns nothing, the result is only a
 * localized "user does not exist" text. Any exception is passed on to the caller, so a failed
 * render never returns partial markup.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.PortalDataPresentation;


namespace PortalComponent.UI.Community.Forum
{
    /// <summary>
    /// 论坛类：用于展示用户个人信息
    /// 版本：1.0
    /// 创建日期：2009-12-24
    /// </summary>
    public class UserProfileShow : PortalComponentBase
    {
        #region 成员与属性

        /// <summary>
        /// 绝对路径，用于拼接绝对地址下的文件
        /// </summary>
        public string ClientImagesLogicalPath
        {
            // Used as a raw prefix for the online icon's src, with the icon file name appended
            // directly, so it needs its own trailing separator; for example "/img/" plus the icon
            // name gives "/img/" followed by that name.
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// This is the lookup key that Render passes as the "Name" parameter, so it decides which
        /// account is shown; the inherited UserName is not used for the lookup.
        /// </summary>
        private string mName = "";
        /// <summary>
        /// 用户名
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves Name empty, so Name must be set before Render is called, because Render queries
        /// by it.
        /// </summary>
        public UserProfileShow() { }

        public UserProfileShow(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath, string pName)
        {
            // UserName and ThisContextPage are stored on the base class, but Render in this class
            // does not read them.
            UserName = pUserName;
            // Render puts BaseUrl directly in front of "Images/ContactCard/...", so it needs a
            // trailing slash.
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mName = pName;
        }
        #endregion

        #region 方法

        #region Render()
        /// <summary>
        /// 用户基本的个人信息包括：姓名、个人照片、性别、联系方式、在线状态、公司职务
        /// </summary>
        /// <returns></returns>
        public string Render()
        {
            #region 函数体

            String mStrContainer = "";
            try
            {
                //使用用到的变量
                StringBuilder mBuffer = new StringBuilder();

                // The anchor is written before any other output, so a link ending in #UiBookmark
                // scrolls to the start of the profile, and it is also present when the user is not
                // found.
                mBuffer.Append("<a name='UiBookmark' id='UiBookmark'></a>");

                //读取用户数据，如果成功读取则展示用户信息
                PortalHashTable mPortaHashTable = new PortalHashTable("Name", mName);
                // The single parameter is Name=mName, and the call uses the built-in connection
                // string; the result is then requested as a DataTable and cast to one.
                ExecuteStoredProcedure mExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", mPortaHashTable);
                DataTable mDataTable = (DataTable)mExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                // A null table and an empty table both go to the "user does not exist" branch; if
                // there are several rows, only the first is rendered.
                if ((mDataTable != null) && (mDataTable.Rows.Count > 0))
                {
                    //检查是否存在记录，如果存在则取得第一行记录
                    DataRow mDataRow = mDataTable.Rows[0];
                    //检查用户是否在线

                    string mOnline = "";
                    // Only an Online value of 1 adds the icon; any other value leaves mOnline
                    // empty, and the header then shows just the name.
                    if (CommonHelper.ReplaceNullInt(mDataRow["Online"].ToString()) == 1)
                        mOnline = string.Format("<img style='border:solid 0px black;margin-left:2px;' src='{0}{1}' alt='{2}' title='{2}' />",
                            CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                            CommonHelper.HtmlEscape(CommonHelper.SystemElementGridTitleOnlineIconNaming()),
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("UserProfileShow_CS_Render_UserOnline", "该用户在线")));
                    else
                        mOnline = "";

                    //检查用户性别
                    string mSex = "";
                    string mDefSexIcon = "";
                    // Only Sex == 1 counts as male; every other value, such as 0 or 2, falls to
                    // the female label and the "F" icon code.
                    if (CommonHelper.ReplaceNullInt(mDataRow["Sex"].ToString()) == 1)
                    {
                        mSex = CommonHelper.GetResourceString("UserProfileShow_CS_Render_SexMale", "男");
                        // The code is lowercased later to choose the default portrait: "M" becomes
                        // default_portrait_m.gif.
                        mDefSexIcon = "M";
                    }
                    else
                    {
                        mSex = CommonHelper.GetResourceString("UserProfileShow_CS_Render_SexFemale", "女");
                        mDefSexIcon = "F";

                    }

                    //形成当前记录的网格头部
                    PortalRoundCornerGrid mPortalRoundCornerGridHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, string.Format("{0} {1}", CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Name"].ToString())), mOnline));
                    // The name is escaped here, but mOnline is inserted as it is because it is
                    // already markup whose attribute values were escaped when it was built;
                    // escaping it again would show the tag as text.
                    mBuffer.Append(mPortalRoundCornerGridHeader.Render());

                    //写入个人数据记录表
                    mBuffer.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");

                    //用户照片
                    string mPortraitName = "";
                    // PortraitName is treated as a virtual path. It is checked on disk below and,
                    // if the file exists, used unchanged as the image src.
                    mPortraitName = CommonHelper.ReplaceNullString(mDataRow["PortraitName"].ToString());
                    string mPortraitTitleIcon = "";
                    // Server.MapPath needs HttpContext.Current, so Render can only run inside a
                    // web request. If the file is missing, the default portrait is used; for
                    // example, with BaseUrl "/portal/" and a female user the src is
                    // "/portal/Images/ContactCard/default_portrait_f.gif".
                    if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(mPortraitName)))
                        mPortraitTitleIcon = string.Format("<img src=\"{0}\" style=\"margin-bottom:12px;border:0px;\" /> \n",
                            CommonHelper.HtmlEscape(mPortraitName));
                    else
                        mPortraitTitleIcon = string.Format("<img src=\"{0}Images/ContactCard/default_portrait_{1}.gif\" /> \n",
                            BaseUrl,
                            mDefSexIcon.ToLower());

                    mBuffer.Append("<tr>\n");
                    // The portrait cell spans both columns and is given the letters of the label
                    // cells (BL) and the value cells (BR) together as BLR.
                    mBuffer.AppendFormat("<td colspan='2' class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BLR"), mPortraitTitleIcon);
                    mBuffer.Append("</tr>\n");

                    //姓
                    mBuffer.Append("<tr>\n");
                    // The 30% width is set on the first label cell only; table layout applies it
                    // to the whole label column, so the later rows leave it out.
                    mBuffer.AppendFormat("<td class='GridNormal' width='30%' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_FirstNameTitle", "姓"));
                    // Each value cell ends with &nbsp; so an empty field still renders a visible,
                    // full-height cell. Stored values are HTML-escaped, but the labels come from
                    // resources and are inserted as they are.
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["FirstName"].ToString())));
                    mBuffer.Append("</tr>\n");


                    //名
                    mBuffer.Append("<tr>\n");
                    // From here on, every row follows the same pattern: a resource label in a BL
                    // cell, then a BR value cell with the escaped column value. Adding a field
                    // means adding a row like this with a column that UserAccountSelect returns.
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_LastNameTitle", "名"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["LastName"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //电话
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_TelTitle", "电话"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Tel"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //电邮
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_EmailTitle", "电子邮件"));
                    // The email address is shown as plain escaped text and is not made into a
                    // mailto link.
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Email"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //手机
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_MobileTitle", "移动电话"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Mobile"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //传真
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_FaxTitle", "传真"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Fax"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //MSN
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_MSNTitle", "MSN"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["MSN"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //Skype
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_SkypeTitle", "Skype"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Skype"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //Twitter
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_TwitterTitle", "Twitter"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Twitter"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //QQ
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_QQTitle", "QQ"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["QQ"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //性别
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_SexTitle", "性别"));
                    // mSex already holds a resource string chosen above, so it is inserted without
                    // HtmlEscape, in the same way as the labels.
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), mSex);
                    mBuffer.Append("</tr>\n");

                    //公司
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_OrganizationTitle", "公司"));
                    // Organization and Position come last, after the sex row, so the order of the
                    // rows is set only by the order of these blocks.
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Organization"].ToString())));
                    mBuffer.Append("</tr>\n");

                    //职务
                    mBuffer.Append("<tr>\n");
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BL"), CommonHelper.GetResourceString("UserProfileShow_CS_Render_PositionTitle", "职务"));
                    mBuffer.AppendFormat("<td class='GridNormal' {0}>{1}&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(CommonHelper.ReplaceNullString(mDataRow["Position"].ToString())));
                    mBuffer.Append("</tr>\n");

                    // The table must be closed before the footer is added, because the footer
                    // markup comes from PortalRoundCornerGrid and follows the table.
                    mBuffer.Append("</table>\n\n");

                    //形成网格尾部
                    PortalRoundCornerGrid mPortalRoundCornerGridFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, "&nbsp;");
                    // The footer closes the rounded grid opened by the header, with a non-breaking
                    // space as its content. Header and footer must stay paired, or the grid markup
                    // is left unbalanced.
                    mBuffer.Append(mPortalRoundCornerGridFooter.Render());
                }
                else
                    mBuffer.Append(CommonHelper.GetResourceString("UserProfileShow_CS_Render_UserNotExists", "用户不存在"));
                // The buffer is turned into a string once, at the end. In the not-found case this
                // string is the bookmark anchor followed by the plain message, with no grid around
                // it.
                mStrContainer = mBuffer.ToString();

            }

            catch (Exception e)
            {
                mStrContainer = "";
                // The exception is thrown again, so the empty value set just above never reaches
                // the return; callers receive the exception instead of an empty string.
                throw e;

            }

            #endregion

            // The result is an HTML fragment for embedding in a page, not a complete document.
            return mStrContainer;
        }
        #endregion


        #endregion
    }
}
