/*
 * Builds the admin page for one category of system options and turns the posted form back into
 * values to save. Render loads the category's rows through the OptionSelectByCat stored procedure
 * and writes, for each visible row, a heading, a description, an input or a tab of per-culture
 * inputs, and hidden fields recording the key, the multi-culture flag and the validation code.
 * BuildStoredProcedureParameterValues reads those hidden fields back to find which form fields to
 * collect. For multi-culture rows it packs the per-culture values into one string, runs the CSS or
 * culture-list checks a row asks for, and sets ReGenerateIcons and RedirectBack for the caller.
 * RenderInstruction emits a separate guidance panel.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;   
using System.Drawing.Text;
using System.Xml.Xsl;
using System.Threading;
using System.Globalization;
using PortalComponent.BL;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;

namespace PortalComponent.UI.Admin.Option
{
	/// <summary>
	///	CONTROL NAME: OptionUI
	///	DESCRIPTION:
	///		系统选项设置物件。
	///	MODIFY HISTROY:
	///		OCT-12-2008		系统多语界面及功能支持：
	///									（1）从原有的数据库中光秃秃的 Option字段，改为支持单语和多语两种类型Option字段；
	///									具体设计如下，原有的OPTION字段中，加入一个“MultiCulture”字段，该字段为真的时
	///									候，代表该配置项为一个多语的配置项，反之则为单语的配置项；
	///									（2）多语 Option项目，包含这样一种规则：
	///									定义：
	///									<Value-zh-CN><![CDATA[默认语种值，多语 Option 只能有这样一个值，是系统的默认语种]]></Value-zh-CN>
	///									<Value-en-US><![CDATA[非默认语种值，可能有 0 到 N 个这样的节点]]></Value-en-US>
	///									
	///                 LOG:
	///                     (1) 2008-10-21 解决系统 Option 管理页面里无法正确显示颜色选择器的问题
	/// </summary>
	public class OptionUI : PortalComponentBase
	{
        /// <summary>
        /// Folder under which mycss.css and the two built-in stylesheets are mapped when CSS is
        /// saved or checked, and which is also handed to PortalTab; it is concatenated directly, so
        /// it needs a trailing separator.
        /// </summary>
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Category code; Render uses it as the stored procedure's Cat parameter, as the suffix of
        /// the outer table id, and as the name part of the optional decorative Legend{Cat}.png.
        /// </summary>
        public string Cat
        {
            get { return mCat; }
            set { mCat = value; }
        }

        /// <summary>
        /// Header text shown in the rounded grid above the options table.
        /// </summary>
        public string CatTitle
        {
            get { return mCatTitle; }
            set { mCatTitle = value; }
        }

        /// <summary>
        /// Key of the option to highlight; compared to each row's Key after trimming and
        /// lower-casing, so "SiteName" matches "sitename".
        /// </summary>
        public string ActiveOption
        {
            get { return mActiveOption; }
            set { mActiveOption = value; }
        }

        /// <summary>
        /// Where to return after saving; Render emits it as a hidden field (or a default from
        /// CommonHelper.RedirectBack when blank), and BuildStoredProcedureParameterValues
        /// overwrites it with the posted value.
        /// </summary>
        public string RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        /// <summary>
        /// Set only by BuildStoredProcedureParameterValues from the posted checkReGenerateIcons
        /// checkbox, so it is meaningful only after that call.
        /// </summary>
        public bool ReGenerateIcons = false;

        private string mClientImagesLogicalPath = "";

        private string mCat = "";
        private string mCatTitle = "";
        private string mActiveOption = "";
        private string mRedirectBack = "";

        public OptionUI() : base()
        {
        }

        public OptionUI(string pUserName) : base()
        {
            UserName = pUserName;
        }

        /// <summary>
        /// BaseUrl is prefixed directly to the script, stylesheet and image paths in Render, so it
        /// must end with "/"; the images path is used for the CSS files on save.
        /// </summary>
        public OptionUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath) : base()
        {
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        /// <summary>
        /// Returns the full HTML for the category: asset references, the options table, the
        /// redirect hidden field, a warning footer and the regenerate-icons checkbox, in that
        /// order.
        /// </summary>
        public string Render()
        {
            string retStr = "";
            StringBuilder sb = new StringBuilder("");
            sb.Append("\n\n");
            // These references are emitted ahead of the option markup; BaseUrl is joined without a
            // separator, so "/portal/" yields "/portal/JavaScript/jQuery.js".
            sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n", BaseUrl);
            sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryColorPicker/colorpicker.js'></script> \n", BaseUrl);
            sb.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryColorPicker/colorpicker.css' media='screen' /> \n", BaseUrl);

            // One PortalInput instance is shared by every row and every culture below, and its
            // Render output is appended after each set of controls is added.
            PortalComponent.UI.PortalInput.PortalInput oPortalInput = new PortalComponent.UI.PortalInput.PortalInput();

            string hiddenRedirectBack = "";

            // 装载系统配置项目

            PortalHashTable oPortalHashTable = new PortalHashTable("Culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            oPortalHashTable.Add("Cat", mCat);
            // Rows come back for the current thread culture and the category; each row is expected
            // to carry Key, Value, Legend, NumberOnly, TextArea, MultiCulture, Validation, Title
            // and Description columns.
            PortalComponent.BL.DataAccess.ExecuteStoredProcedure oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "OptionSelectByCat", oPortalHashTable);
            DataTable dtOptions = (DataTable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

            StringBuilder oControlContent = new StringBuilder("");
            oControlContent.Append("<a name='UiBookmark' id='UiBookmark'></a>");
            
            PortalRoundCornerGrid oPortalRoundCornerGrid = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, mCatTitle);
            oControlContent.Append(oPortalRoundCornerGrid.Render());

            // All options are stacked in the left cell, which spans 40% of the width; a right cell
            // is added after the loop only when a decorative image exists.
            oControlContent.AppendFormat("<table id='tableOptionCat{0}' {1}>\n", mCat, "width='100%' border='0' cellspacing='0' cellpadding='8'");
            oControlContent.Append("<tr>\n");
            oControlContent.AppendFormat("<td class='GridNormal' {0} style='width:40%;padding:10px;text-align:left;vertical-align:middle;'>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));

            // Each row yields, in this order, an anchor named after the key, the title, the
            // description, the input controls and three hidden fields, then a spacer.
            foreach (DataRow dr in dtOptions.Rows)
            {
                string Key = CommonHelper.ReplaceNullString(dr["Key"].ToString());
                string Value = CommonHelper.ReplaceNullString(dr["Value"].ToString());
                string Legend = CommonHelper.ReplaceNullString(dr["Legend"].ToString());

                bool NumberOnly = false;
                bool TextArea = false;
                bool MultiCulture = false;
                string NumberOnlyFlag = CommonHelper.ReplaceNullString(dr["NumberOnly"].ToString());
                string TextAreaFlag = CommonHelper.ReplaceNullString(dr["TextArea"].ToString());
                string MultiCultureFlag = CommonHelper.ReplaceNullString(dr["MultiCulture"].ToString());

                string Validation = CommonHelper.ReplaceNullString(dr["Validation"].ToString());
                string Title = CommonHelper.ReplaceNullString(dr["Title"].ToString());
                // Only Description passes through CommonHelper.OEM; Title and Key are written into
                // the markup as they are.
                string Description = CommonHelper.OEM(CommonHelper.ReplaceNullString(dr["Description"].ToString()));
                
                // A validation code of "h" hides the row entirely, so it gets no input and no
                // hidden key and is therefore absent from the save.
                if (Validation.Trim().ToLower() != "h")
                {
                    // The flags are stored as text and count as set only when they trim and
                    // lower-case to "true"; any other value, including an empty one, leaves them
                    // false.
                    if (NumberOnlyFlag.Trim().ToLower() == "true")
                    {
                        NumberOnly = true;
                    }
                    if (TextAreaFlag.Trim().ToLower() == "true")
                    {
                        TextArea = true;
                    }
                    if (MultiCultureFlag.Trim().ToLower() == "true")
                    {
                        MultiCulture = true;
                    }

                    #region 输出门类标签

                    // Bookmark 定义
                    oControlContent.AppendFormat("<a name='{0}' id='{0}'></a>", Key);

                    // 类别标题
                    if (mActiveOption.Trim().ToLower() == Key.Trim().ToLower())
                    {
                        // The title of the option matching ActiveOption is wrapped in the
                        // highlight class; every other title is plain bold.
                        oControlContent.AppendFormat("<span class='GridNormalHighlight'><b>{0}</b></span>", Title);                        
                    }
                    else
                    {
                        oControlContent.AppendFormat("<b>{0}</b>", Title);
                    }

                    // 是否需要输出提示条
                    string MessageBarPath = string.Format("{0}images/Legend{1}.gif", BaseUrl, Legend);
                    // The legend icon is looked for on disk through MapPath; when
                    // images/Legend{Legend}.gif exists the description gets a three-column row
                    // with the icon, otherwise a single text cell.
                    if (File.Exists(HttpContext.Current.Server.MapPath(MessageBarPath)))
                    {
                        oControlContent.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        oControlContent.Append("<tr>");
                        oControlContent.Append("<td colspan='3' height='5'></td>");
                        oControlContent.Append("</tr>");

                        oControlContent.Append("<tr>");
                        // 图片 ...
                        oControlContent.AppendFormat("<td width='1'><img src='{0}images/Legend{1}.gif' /></td>", BaseUrl, Legend);
                        oControlContent.Append("<td width='5'></td>");

                        // 内容 ...
                        oControlContent.AppendFormat("<td style='color:{0}'>{1}</td>", CommonHelper.GetOption("GridNormalFontColor"), Description);
                        oControlContent.Append("</tr>");
                        oControlContent.Append("<tr>");
                        oControlContent.Append("<td colspan='3' height='5'></td>");
                        oControlContent.Append("</tr>");
                        oControlContent.Append("</table>");
                    }
                    else
                    {
                        // Without an icon the description sits in one cell with a 22px line
                        // height, padded by 5px spacer rows above and below like the icon variant.
                        oControlContent.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
                        oControlContent.Append("<tr>");
                        oControlContent.Append("<td height='5'></td>");
                        oControlContent.Append("</tr>");
                        oControlContent.Append("<tr>");

                        // 内容 ...
                        oControlContent.AppendFormat("<td style='line-height:22px;color:{0};'>{1}</td>", CommonHelper.GetOption("GridNormalFontColor"), Description);

                        oControlContent.Append("</tr>");
                        oControlContent.Append("<tr>");
                        oControlContent.Append("<td height='5'></td>");
                        oControlContent.Append("</tr>");
                        oControlContent.Append("</table>");
                    }

                    #endregion

                    // 输出 TEXT BOX
                    if (MultiCulture == true)
                    {
                        #region 多语的输出方式

                        // 多语，该配置项目需要使用 Tab 方式切换输出

                        // 生成对应的各个语种的输出控件
                        ArrayList alCultures = CommonHelper.Cultures;
                        // The four lists are filled in step, so index n in each refers to the same
                        // culture; PortalTab relies on that alignment.
                        ArrayList alTabIds = new ArrayList();
                        ArrayList alTabNames = new ArrayList();
                        ArrayList alTabTitles = new ArrayList();
                        ArrayList alOptionValueOutputs = new ArrayList();

                        // When CommonHelper.Cultures is null the lists stay empty and the tab is
                        // rendered with no pages.
                        if (alCultures != null)
                        {
                            foreach (DictionaryEntry de in alCultures)
                            {
                                // Tab 中文件项目的名称，形如“OptionValueredirectToIndexEnabledzh_cn”
                                alTabIds.Add(string.Format("OptionValue{0}{1}", Key, ((string)de.Value).Replace("-", "_").ToLower()));
                                // Each culture entry's Key is used as the display name for the tab
                                // and its title, while its Value is the culture code used in ids
                                // and field names.
                                alTabNames.Add((string)de.Key);
                                alTabTitles.Add(string.Format("{0} {1}", (string)de.Key, Title));

                                // 从原有的 Option 值得到当前语种的键值
                                string strOptionValue = CommonHelper.MultiCultureOptionValueGet(Value, (string)de.Value);

                                // 输出 TextArea 或者输出 TexeBox
                                if (TextArea == true)
                                {
                                    // Per-culture controls are named key plus culture code, for
                                    // example "SiteTitle" and "zh-CN" give "SiteTitlezh-CN"; the
                                    // save path reads "text" plus that same name.
                                    oPortalInput.AddTextArea(new PortalTextArea(string.Format("{0}{1}", Key, (string)de.Value), "GridNormalTextBox", "100%", 8, 40, strOptionValue));
                                }
                                else
                                {
                                    oPortalInput.AddTextBox(new PortalTextBox(string.Format("{0}{1}", Key, (string)de.Value), "GridNormalTextBox", "100%", NumberOnly, strOptionValue));
                                }

                                // 是否包含色彩选择器
                                if (Validation.Trim().ToLower() == "c")
                                {
                                    // Code "c" adds colour preview blocks bound to the same
                                    // per-culture control name, so each culture gets its own set.
                                    oPortalInput.AddMisc(ColorPicker(string.Format("{0}{1}", Key, (string)de.Value), strOptionValue));
                                }

                                // The rendered controls for this culture become the content of its
                                // tab page, matched to the id at the same index.
                                alOptionValueOutputs.Add(oPortalInput.Render());
                            }
                        }

                        // 输出 TAB
                        PortalTab oPortalTab = new PortalTab(BaseUrl, ClientImagesLogicalPath, string.Format("OptionValueMultiCulture{0}", Key), alTabIds, alTabNames, alTabTitles, alOptionValueOutputs, string.Format("OptionValue{0}{1}", Key, System.Threading.Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()));
                        // The tab opened first is derived from the current thread culture with the
                        // same transformation as the ids, so "zh-CN" selects
                        // "OptionValue{Key}zh_cn".
                        oControlContent.Append(oPortalTab.Render());

                        #endregion
                    }
                    else
                    {
                        #region 单语的输出方式

                        // 输出该一般内容，包含多行文本输出控件的方式
                        if (TextArea == true)
                        {
                            // Single-culture rows get one control named by the key alone, so the
                            // save path reads "text" plus the key.
                            oPortalInput.AddTextArea(new PortalTextArea(Key, "GridNormalTextBox", "100%", 8, 40, Value));
                        }
                        else
                        {
                            oPortalInput.AddTextBox(new PortalTextBox(Key, "GridNormalTextBox", "100%", NumberOnly, Value));
                        }

                        // 是否包含色彩选择器
                        if (Validation.Trim().ToLower() == "c")
                        {
                            oPortalInput.AddMisc(ColorPicker(Key, Value));
                        }

                        // With no tab wrapper, the controls are appended straight into the cell.
                        oControlContent.Append(oPortalInput.Render());

                        #endregion
                    }

                    // 隐含输出 - 当前项目的键值
                    oControlContent.AppendFormat("<input type='hidden' name='hiddenOptionKey' id='hiddenOptionKey' value='{0}' />\n", Key);

                    // 隐含输出 - 当前项目是否为多语项目
                    if (MultiCulture == true)
                    {
                        // Every row posts the same hiddenOptionKey name; ASP.NET joins repeated
                        // form values with commas, which is what the save path splits on, while
                        // the flag and validation fields are suffixed with the key to stay
                        // distinct.
                        oControlContent.AppendFormat("<input type='hidden' name='hiddenMultiCulture{0}' id='hiddenMultiCulture{0}' value='true' />\n", Key);
                    }
                    else
                    {
                        oControlContent.AppendFormat("<input type='hidden' name='hiddenMultiCulture{0}' id='hiddenMultiCulture{0}' value='false' />\n", Key);
                    }

                    // 隐含输出 - 当前项目的校验标记
                    oControlContent.AppendFormat("<input type='hidden' name='hiddenOptionValidation{0}' id='hiddenOptionValidation{0}' value='{1}' />\n", Key, Validation);

                    // 项目之间间隔
                    oControlContent.Append("<br/><br/><br/>\n");
                }
            }
            // Closes the options cell even when no rows were returned, leaving the table well
            // formed.
            oControlContent.Append("</td>\n");

            // 是否输出装饰性图片
            string DescImagePath = string.Format("{0}images/Legend{1}.png", BaseUrl, mCat);
            // The decorative image is looked up per category as images/Legend{Cat}.png and, when
            // present, fills a top-aligned right cell.
            if (File.Exists(HttpContext.Current.Server.MapPath(DescImagePath)))
            {
                oControlContent.AppendFormat("<td class='GridNormal' {0} style='padding:10px;text-align:center;vertical-align:top;'>\n", CommonHelper.TableCellBorderWidthStyle("BR"));

                oControlContent.AppendFormat("<img src='{0}' />", DescImagePath);

                oControlContent.Append("</td>\n");
            }

            oControlContent.Append("</tr>\n");
            oControlContent.Append("</table>\n");

            // 生成输出流
            sb.Append(oControlContent.ToString());

            // 检查如果 mRedirectBack 是空的，则生成一个默认的 RedirectBack 连接串。
            if (mRedirectBack.Trim().Length == 0)
            {
                // A blank or whitespace-only RedirectBack falls back to the helper's default; the
                // value is HTML-escaped before it goes into the attribute.
                hiddenRedirectBack = CommonHelper.RedirectBack();
            }
            else
            {
                hiddenRedirectBack = mRedirectBack;
            }

            // 输出 RedirectBack
            sb.AppendFormat("<input type='hidden' name='hiddenRedirectBack' id='hiddenRedirectBack' value='{0}' />", CommonHelper.HtmlEscape(hiddenRedirectBack));

            // 输出警告消息
            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid oPortalRoundCornerGridFoot
                = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,
                                                                                      CommonHelper.GetResourceString("OptionUI_CS_Render_WarnMessage", "<ul><li>该操作需要十分谨慎，任何不当的参数设置都可能导致系统错误，请参考系统帮助文档以获得帮助。</li><li>该操作将导致 Portal 服务器系统重置，当前在线用户的工作将可能被打断。</li></ul>")
                                                                                      );
            // The footer warning text comes from resources, with the built-in text used when the
            // resource key is missing.
            sb.Append(oPortalRoundCornerGridFoot.Render());
            sb.Append("<br/>");

            // 最后一个容器 - 输出重新生成图标的选项
            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid oPortalRoundCornerGridFoot2
                = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid,
                                                                                      string.Format("<input type='checkbox' id='checkReGenerateIcons' name='checkReGenerateIcons'  style='margin-right:12px;position:relative;top:2px;' />{0}", CommonHelper.GetResourceString("OptionUI_CS_Render_ReGenerateIcons", "保存的同时，重新生成当前配色下的自动图标和装饰性图片"))
                                                                                      );
            // An unchecked checkbox posts nothing, which the save path reads as false; checked, it
            // posts "on".
            sb.Append(oPortalRoundCornerGridFoot2.Render());

            // 输出完毕
            retStr = sb.ToString();

            return retStr;
        }

        ///<summary>
        ///ColorPicker 客户端颜色设置控件，为逗号分隔的每个颜色值输出一个颜色预览块。
        ///</summary>
        private string ColorPicker(string pControlNaming, string pColorValue)
        {
            // Splits a comma-separated colour list and emits one preview block per entry, numbered
            // from zero; "#ffffff,#000000" gives divColorPreview{name}0 and
            // divColorPreview{name}1.
            StringBuilder sb = new StringBuilder("");
            try
            {
                int i = -1;
                // The index passed to PickColor is the position within the list, so the client
                // side can tell which colour of a multi-colour value is being edited.
                foreach (string strColorValueItem in pColorValue.Split(','))
                {
                    i++;
                    // Each block targets the input "text{name}" and shows the colour after
                    // CommonHelper.ColorValidation, not the raw entry.
                    sb.AppendFormat("<div class='ColorPreviewContainer'><div id='divColorPreview{0}{1}' class='ColorPreview' onmousemove='javascript:PickColor(this.id,\"text{0}\",{1},\"{2}\");' style='background-color:{2}'></div></div>\n", pControlNaming, i, CommonHelper.ColorValidation(strColorValueItem));
                }
                // A fixed-height spacer follows the blocks so the next element starts below them.
                sb.Append("<div style='height:12px;'>&nbsp;</div>");
            }
            catch
            {
            }
            // Any exception inside the loop is swallowed, and the markup built up to that point is
            // returned.
            return sb.ToString();
        }

        ///<summary>
        /// 渲染配置过程中的导航
        /// <summary>
        public string RenderInstruction()
        {
            // Produces a header grid with a blank title and one bordered cell holding the
            // instruction text taken from resources.
            StringBuilder sb = new StringBuilder("");

            // 标题容器
            PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid oPortalRoundCornerGrid
                = new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,
                                                                                      "&nbsp;"
                                                                                      );
            sb.Append(oPortalRoundCornerGrid.Render());

            // Header 行
            sb.AppendFormat("<table id='tableContent' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
            sb.Append("<tr>\n");
            sb.AppendFormat("<td class='GridNormal' {0}>\n", CommonHelper.TableCellBorderWidthStyle("BLR"));
            // Instruction
            sb.AppendFormat("<div style='line-height:22px;padding:10px 20px 10px 20px;'>{0}</div>", CommonHelper.GetResourceString("OptionUI_CS_Render_InstructionMessage", "系统选项设置指导"));

            sb.Append("</td>\n");

            sb.Append("</tr>\n");

            sb.Append("</table>\n");

            // 输出完毕
            return sb.ToString();
        }

        // 用于生成点击保存按钮的时候所需的存储过程参数集合
        public PortalHashTable BuildStoredProcedureParameterValues()
        {
            // Reads the posted form for the current request and returns one entry per posted key,
            // keyed by option key, with the text to store.
            HttpRequest oRequest = HttpContext.Current.Request;

            PortalHashTable oPortalHashTableColl = new PortalHashTable();

            string hiddenOptionKeyValue = CommonHelper.ReplaceNullString(oRequest.Form["hiddenOptionKey"]).Trim();
            // Keys arrive as a single comma-joined string from the repeated hidden fields; an
            // empty post gives one empty key, which is still processed.
            string[] arrhiddenOptionKeyValue = hiddenOptionKeyValue.Split(',');

            foreach (string strOptionKey in arrhiddenOptionKeyValue)
            {
                string textValue = "";
                // A missing multi-culture field defaults to "false", so such keys are read as
                // single-culture values.
                if (CommonHelper.ReplaceNullBool(CommonHelper.ReplaceNullString(oRequest.Form[string.Format("hiddenMultiCulture{0}", strOptionKey)], "false").Trim()))
                {
                    // 多语的处理方式

                    // 用于输出到数据库的键值对
                    Hashtable oMultiCulture = new Hashtable();

                    // 循环所有的语种，得到所有语种的文字区域中的键值
                    ArrayList alCultures = CommonHelper.Cultures;
                    if (alCultures != null)
                    {
                        foreach (DictionaryEntry de in alCultures)
                        {
                            // Each culture's text is read from "text" plus key plus culture code,
                            // matching the names Render gave the controls; missing fields become
                            // empty strings.
                            string tmpValue = CommonHelper.ReplaceNullString(oRequest.Form[string.Format("text{0}{1}", strOptionKey, (string)de.Value)]).Trim();
                            oMultiCulture.Add((string)de.Value, tmpValue);
                        }
                    }

                    // The culture-to-value map is packed into the single stored string by
                    // CommonHelper.MultiCultureOptionValueBuild.
                    textValue = CommonHelper.MultiCultureOptionValueBuild(oMultiCulture);
                }
                else
                {
                    // 单语的处理方式
                    textValue = CommonHelper.ReplaceNullString(oRequest.Form[string.Format("text{0}", strOptionKey)]).Trim();
                }

                // 读取当前项目的验证模式信息，并进行模式相关的校验操作
                string textOptionValidation = CommonHelper.ReplaceNullString(oRequest.Form[string.Format("hiddenOptionValidation{0}", strOptionKey)]).Trim();
                // Code "s" marks custom CSS: selectors clashing with the built-in stylesheets
                // abort the save with an exception listing them.
                if (textOptionValidation.Trim().ToLower() == "s")
                {
                    // 如果是 CSS 校验模式
                    // 提交的内容必须满足其合法性校验机制才可以正确保存
                    // 进行重复性校验
                    string strCssValidation = CssValidation(textValue).Trim();
                    if (strCssValidation.Length > 0)
                    {
                        string strErrorMessage = string.Format("{0}<br/><ul>{1}</ul>", CommonHelper.GetResourceString("OptionUI_CS_BuildStoredProcedureParameterValues_CssValidationError", "我的 CSS 中有以下条目和系统内置 CSS 冲突"), strCssValidation);
                        // The message combines a resource heading with the list items from
                        // CssValidation, so the caller can show it as HTML.
                        throw new Exception(strErrorMessage);
                    }

                    // 处理当前保存的 MyCss.css 文件
                    string MyCssFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}mycss.css", mClientImagesLogicalPath));
                    // On passing the check, mycss.css is replaced at once with the submitted text
                    // in UTF-8, before any later keys in the loop are checked.
                    if (File.Exists(MyCssFilePath))
                    {
                        File.Delete(MyCssFilePath);
                    }
                    StreamWriter MyCssFile = new StreamWriter(MyCssFilePath, false, System.Text.Encoding.UTF8);
                    MyCssFile.Write(textValue);
                    MyCssFile.Close();
                }
                else if (textOptionValidation.Trim().ToLower() == "cu")
                {
                    // 进行系统语种相关信息的合法性校验                
                    string strCulturesValidation = CulturesValidation(textValue).Trim();
                    if (strCulturesValidation.Length > 0)
                    {
                        // Code "cu" marks the culture list; a non-empty message from
                        // CulturesValidation becomes the exception text.
                        throw new Exception(strCulturesValidation);
                    }
                }

                // Values are added only after their checks pass, so a thrown exception stops the
                // whole collection.
                oPortalHashTableColl.Add(strOptionKey, textValue);
            }

            // 如果检查到需要重新生成自定义图标和装饰性图片，则进行相应的标记
            if (CommonHelper.ReplaceNullString(oRequest.Form["checkReGenerateIcons"]).Trim().ToLower() == "on".Trim().ToLower())
            {
                // Browsers post "on" for a checked box with no value attribute, so that alone sets
                // the flag.
                ReGenerateIcons = true;
            }
            else
            {
                ReGenerateIcons = false;
            }

            // 最后的页面跳转URL
            mRedirectBack = CommonHelper.ReplaceNullString(oRequest.Form["hiddenRedirectBack"]).Trim();

            // 返回保存参数集合
            return oPortalHashTableColl;
        }

        ///<summary>
        /// CSS 内容合法性校验
        /// <summary>
        public string CssValidation(string pMyCss)
        {
            // Returns HTML list items naming every selector in pMyCss that also appears in
            // ClientStyleSheet.css or ClientStyleSheetAdmin.css, or an empty string when none
            // match.
            string retStr = "";
            try
            {
                // 系统内置的 CSS 文件
                string ClientStyleSheetFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}ClientStyleSheet.css", mClientImagesLogicalPath));
                string ClientStyleSheetAdminFilePath = HttpContext.Current.Server.MapPath(string.Format("{0}ClientStyleSheetAdmin.css", mClientImagesLogicalPath));

                string SourceCss = "";
                string DestinationCss = pMyCss;

                // A missing stylesheet contributes nothing; with both absent there is nothing to
                // compare against and the result is empty.
                if (File.Exists(ClientStyleSheetFilePath))
                {
                    StreamReader ClientStyleSheetFile = new StreamReader(System.IO.File.OpenText(ClientStyleSheetFilePath).BaseStream, System.Text.Encoding.UTF8);
                    SourceCss = ClientStyleSheetFile.ReadToEnd();
                    ClientStyleSheetFile.Close();
                }

                if (File.Exists(ClientStyleSheetAdminFilePath))
                {
                    StreamReader ClientStyleSheetAdminFile = new StreamReader(System.IO.File.OpenText(ClientStyleSheetAdminFilePath).BaseStream, System.Text.Encoding.UTF8);
                    SourceCss = string.Format("{0}{1}", SourceCss, ClientStyleSheetAdminFile.ReadToEnd());
                    ClientStyleSheetAdminFile.Close();
                }

                // 预先清理字符串中的格式信息
                SourceCss = CssClean(SourceCss);
                // Both sides are cleaned the same way, so comparisons ignore all whitespace: "div
                // p" and "divp" are treated as the same selector.
                DestinationCss = CssClean(DestinationCss);

                // The pattern captures the run of characters before each brace block; for
                // "a{x:1}b,c{y:2}" it yields "a" and "b,c", so grouped selectors are compared as a
                // whole.
                MatchCollection matchesOfSrc = Regex.Matches(SourceCss, "[^\\}]+(?=\\{[^\\}]*\\})", RegexOptions.IgnoreCase);
                MatchCollection matchesOfDst = Regex.Matches(DestinationCss, "[^\\}]+(?=\\{[^\\}]*\\})", RegexOptions.IgnoreCase);
                foreach (Match m in matchesOfDst)
                {
                    foreach (Match src in matchesOfSrc)
                    {
                        // Matching is case-insensitive, and a selector is listed once for every
                        // matching source entry, so it can appear more than once.
                        if (m.Value.Trim().ToLower() == src.Value.Trim().ToLower())
                        {
                            retStr = string.Format("{0}<li>{1}</li>", retStr, m.Value);
                        }
                    }

                }
            }
            catch
            {
                // Any failure while reading or matching returns an empty string, which the caller
                // treats as no conflict.
                retStr = "";
            }

            return retStr;
        }

        private string CssClean(string pCssString)
        {
            // Removes spaces, tabs and line breaks everywhere, including inside property values,
            // so the result is only suitable for comparison.
            pCssString = pCssString.Replace(" ", "");
            pCssString = pCssString.Replace(System.Environment.NewLine, "");
            pCssString = pCssString.Replace('\t'.ToString(), "");
            pCssString = pCssString.Replace('\n'.ToString(), "");
            pCssString = pCssString.Replace('\r'.ToString(), "");
            return pCssString;
        }

        /// <summary>
        /// 语种配置参数校验
        /// </summary>
        /// <param name="pCultures"></param>
        /// <returns></returns>
        public string CulturesValidation(string pCultures)
        {
            // 配置选项语法：
            // 不同语种的定义用半角的逗号隔开，比如：zh-cn:简体中文,zh-tw:繁體中文
            // 每个定义必须同时包含语种代码和标签，语种代码必须合法，且不允许重复

            StringBuilder sb = new StringBuilder("");

            // Checks a comma-separated list of "code:label" entries and returns an HTML message
            // for the first problem found, or an empty string when the list is valid.
            try
            {
                Hashtable htLabel = new Hashtable();
                Hashtable htCulture = new Hashtable();

                // An empty entry, such as from a trailing comma in "zh-cn:A,", returns the
                // empty-entry message at once.
                foreach (string tmpCultureDefinition in pCultures.Split(','))
                {
                    // 不允许为空
                    if (tmpCultureDefinition.Trim().Length == 0)
                    {
                        sb = new StringBuilder("");
                        sb.Append(CommonHelper.GetResourceString("OptionUI_CS_BuildStoredProcedureParameterValues_CultureEmpotyValidationError", "您提供的站点语种定义中，至少有一个项目是空字符串，请检查您的语种设置值，是否有多余的“,”字符。"));
                        return sb.ToString();
                    }

                    string tmpLabelDefinition = "";
                    string tmpCultureDefinitionString = "";
                    // A colon at position 0 or no colon at all leaves both parts empty, so such
                    // entries fail the next check; square brackets are stripped from the part
                    // after the colon.
                    if (tmpCultureDefinition.IndexOf(':') > 0)
                    {
                        // 语种有自定义
                        tmpLabelDefinition = tmpCultureDefinition.Split(':')[0];
                        tmpCultureDefinitionString = tmpCultureDefinition.Split(':')[1].Replace("[", "").Replace("]", "");
                    }

                    // The part before the colon must be a real culture name, checked by
                    // CultureCodeValid, and both parts must be non-blank.
                    if (tmpLabelDefinition.Trim().Length == 0 || tmpCultureDefinitionString.Trim().Length == 0 || !CultureCodeValid(tmpLabelDefinition))
                    {
                        sb = new StringBuilder("");
                        sb.AppendFormat("{0}<br/><br/><font style='color:red;'>{1}</font>", CommonHelper.GetResourceString("OptionUI_CS_BuildStoredProcedureParameterValues_CultureInvalidValidationError", "您提供的站点语种定义中，包含非法语种条目，语种条目的合法格式应该类似这样：<b><u>zh-cn:简体中文</u></b>。另外，请检查您的语种代码是否属于合法语种代码，您可以访问 <a href='http://www.ralreria.com/GetKnowledge/zh-CN/pMultiCulture.aspx' target='_blank'>RALRERIA CMS 官方网站</a>获得语种代码的完整列表。您的错误语种条目为："), tmpCultureDefinition);
                        return sb.ToString();
                    }

                    // 基于这个值构造返回值
                    if (htLabel[tmpLabelDefinition.Trim().ToLower()] == null)
                    {
                        // Parts are stored trimmed and lower-cased, so "zh-CN" and "zh-cn"
                        // collapse into a single key.
                        htLabel.Add(tmpLabelDefinition.Trim().ToLower(), 0);
                    }
                    if (htCulture[tmpCultureDefinitionString.Trim().ToLower()] == null)
                    {
                        htCulture.Add(tmpCultureDefinitionString.Trim().ToLower(), 0);
                    }
                }

                // 最后，检查所有的标签和语种定义是否有覆盖性问题，如果出现重复定义，则视为不合法
                if (htLabel.Keys.Count < pCultures.Split(',').Length || htCulture.Keys.Count < pCultures.Split(',').Length)
                {
                    // Fewer distinct codes or labels than entries means a repeat;
                    // "zh-cn:A,zh-CN:B" has two entries but one code and is rejected.
                    sb = new StringBuilder("");
                    sb.AppendFormat("{0}<br/><br/><font style='color:red;'>{1}</font>", CommonHelper.GetResourceString("OptionUI_CS_BuildStoredProcedureParameterValues_CultureDuplicatedValidationError", "您提供的站点语种定义中，存在重复项目，可能是语种代码重复，也可能是语种标签重复，请检查您的语种设置，以下是您的语种设置值："), pCultures);
                }
            }
            catch (Exception e)
            {
                // An exception's own message replaces anything built so far and is returned as the
                // result.
                sb = new StringBuilder("");
                sb.Append(e.Message);
            }
            return sb.ToString();
        }
        private bool CultureCodeValid(string pCultureCode)
        {
            bool retBool = false;
            // Scans every culture .NET knows and returns true on the first name equal to the input
            // after trimming and lower-casing.
            foreach (System.Globalization.CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (culture.Name.Trim().ToLower() == pCultureCode.Trim().ToLower())
                {
                    retBool = true;
                    break;
                }
            }
            return retBool;
        }

        public void DataBind()
        {
        }
    }
}
