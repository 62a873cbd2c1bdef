/*
 * Builds the HTML for one knowledge directory's "this is a link" section. It writes a collapsible
 * title row, a hidden container, an inline script that shows or hides URL rows, and a culture tab
 * control. Each culture tab holds a checkbox and a URL text box, filled from the parallel lists
 * mCulture, mUrl and mThisIsLink. Any exception is swallowed, and whatever markup was built up to
 * that point is returned.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using System.IO.Compression;
using System.Collections;
 
using PortalComponent;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.Admin;
 
using ICSharpCode.SharpZipLib.Checksum;
 
namespace PortalComponent.UI.Admin.Knowledge
{
   public partial class KnowledgeUI : PortalComponentBase
   {
      #region 用于绘制介绍页面的Html（MultiCultureThisIsLink）
      ///<summary>
      ///用于绘制介绍页面的Html（MultiCultureThisIsLink）
      ///</summary>
      private string MultiCultureThisIsLink(KnowledgeDirectoryEnum pKnowledgeDirectory)
      {
         System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("");
 
         try
         {

          // The title cell pairs a more/less toggle keyed by ThisIsLink plus the directory name
          // with the localized section caption. That is the same suffix used by the
          // divContainerThisIsLink id written below.
          string moreLessButton = string.Format("{0}<span class='SeparatorSL'>{1}</span>",
                                                                    CommonHelper.MoreLessButton
                                                                    (
                                                                        mClientImagesLogicalPath,
                                                                        string.Format("ThisIsLink{0}", pKnowledgeDirectory.ToString()),
                                                                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打开"),
                                                                        CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "关闭"),
                                                                        GridTypeEnum.GridTitle, false
                                                                     ),
                                                                     CommonHelper.GetResourceString(string.Format("KnowledgeUI_CS_Render_{0}ThisIsLink", pKnowledgeDirectory.ToString()), "这是一个链接")
                                                      );

            stringBuilder.AppendFormat("<table {0}> \n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
            stringBuilder.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr> \n", moreLessButton);
            stringBuilder.Append("</table> \n\n");
            // The container starts hidden. It is closed at the end of the method together with the
            // table opened on the next line.
            stringBuilder.AppendFormat("<div id='divContainerThisIsLink{0}' style='display:none;'> \n", pKnowledgeDirectory.ToString());
            stringBuilder.AppendFormat("<table {0}><tr><td class='GridNormal' {1}> \n", "width='100%' border='0' cellspacing='0' cellpadding='14'", CommonHelper.TableCellBorderWidthStyle("BRL"));
 
            //将诸如Check,Culture作为参数传入链接
            stringBuilder.Append("<script type='text/javascript'> \n");
            // The function name carries the directory name, so each directory rendered on one page
            // gets its own function. Culture arrives in the lowercased, underscore form used in
            // the row ids built later, e.g. "zh_cn".
            stringBuilder.AppendFormat("function {0}ThisIsLinkCheck(Check,Culture) \n", pKnowledgeDirectory.ToString());
            stringBuilder.Append("{ \n");
            stringBuilder.Append("if (Check==true)  \n");
            stringBuilder.Append("{ \n");
            // An empty display value returns the row to its default visibility. "none" hides it.
            stringBuilder.AppendFormat("document.getElementById(\"tr{0}Url\"+Culture).style.display=\"\"; \n", pKnowledgeDirectory.ToString());
            stringBuilder.Append("} \n");
            stringBuilder.Append("else \n");
            stringBuilder.Append("{ \n");
            stringBuilder.AppendFormat("document.getElementById(\"tr{0}Url\"+Culture).style.display=\"none\"; \n", pKnowledgeDirectory.ToString());
            stringBuilder.Append("} \n");
            stringBuilder.Append("} \n");
            stringBuilder.Append("</script> \n\n");
 
            // These four lists are filled in step, one entry per culture in the same order, and
            // are handed to the tab control as its ids, cultures, headers and bodies.
            ArrayList tabDataId = new ArrayList();
            ArrayList cultureData = new ArrayList();
            ArrayList tabHeadData = new ArrayList();
            ArrayList tabBodyData = new ArrayList();
 
            // If the culture list is null, all four lists stay empty and the tab control is built
            // with no tabs.
            ArrayList cultures = CommonHelper.Cultures;
            if (cultures != null)
            {
               foreach (DictionaryEntry cult in cultures)
               {
                  // Value is the culture name that is matched against mCulture and normalized into
                  // ids, e.g. "zh-CN" becomes "zh_cn". Key is used as the tab's culture and header
                  // text.
                  string value = (string)cult.Value;
                  string key = (string)cult.Key;
 
                  string url = "";
                  bool thisIsLink = false;
                  // The match ignores case and surrounding spaces, and the loop does not stop at
                  // the first hit, so with duplicates the last match wins. mUrl and mThisIsLink
                  // are read at the same index as mCulture. With no match, url stays empty and the
                  // box is unchecked.
                  if (mCulture != null)
                     for (int i = 0; i <= mCulture.Count - 1; i++)
                        if (((string)mCulture[i]).Trim().ToLower() == value.Trim().ToLower())
                        {
                           url = (string)mUrl[i];
                           thisIsLink = (bool)mThisIsLink[i];
                        }
 
                  //Tab的数据
                  tabDataId.Add(string.Format("{0}ThisIsLink{1}", pKnowledgeDirectory.ToString(), value.Replace("-", "_").ToLower()));
                  cultureData.Add(key);
                  tabHeadData.Add(key);
 
 
                  #region PortalCheckBox PortalLable
                   // A single input object renders both rows of this culture's table: the checkbox
                   // row and the URL row.
                   PortalInput.PortalInput ThisIsLinkCheckBox = new PortalComponent.UI.PortalInput.PortalInput();
 
                   StringBuilder output = new StringBuilder("");
                   output.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='8'");
                   output.Append("<tr>\n");
 
                   ThisIsLinkCheckBox.AddCaption(new PortalCaption(CommonHelper.GetResourceString(string.Format("KnowledgeUI_CS_Render_{0}ThisIsLink", pKnowledgeDirectory.ToString()), "这是一个链接"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBL")));
                   string checkboxClick;
                   string url_TRDiv;
                   // A set flag checks the box and leaves the URL row visible. Otherwise the row
                   // gets an inline display:none. This makes the initial state agree with the
                   // checkbox before the script takes over.
                   if (thisIsLink != false) { checkboxClick = "on"; url_TRDiv = ""; }
                   else { checkboxClick = ""; url_TRDiv = "style='display:none;'"; }
                   //checkBox
                   ThisIsLinkCheckBox.AddCheckBox(new PortalCheckBox(string.Format("{0}ThisIsLink{1}", pKnowledgeDirectory.ToString(), value), "",
                                                                        string.Format("onclick='javascript:{0}ThisIsLinkCheck(this.checked,\"{1}\");'", pKnowledgeDirectory.ToString(), value.Replace("-", "_").ToLower()),
                                                                        new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBR")
                                                                        , checkboxClick    //判断thisIsLink属性，生成相应值
                                                                    ));
                   //渲染前面的：这是一个链接
                   output.Append(ThisIsLinkCheckBox.Render());
                   output.Append("</tr>\n");
 
                   //url
                   output.AppendFormat("<tr id='tr{0}Url{1}' {2}>\n", pKnowledgeDirectory.ToString(), value.Replace("-", "_").ToLower(), url_TRDiv);
                   // The row opened just above has the id tr{directory}Url{normalized culture},
                   // which is exactly what the script looks up. The checkbox and text box names
                   // use the raw culture value instead.
                   ThisIsLinkCheckBox.AddCaption(new PortalCaption(CommonHelper.GetResourceString(string.Format("KnowledgeUI_CS_Render_{0}Url", pKnowledgeDirectory.ToString()), "URL"),
                                                                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")
                                                                    ));
                   // The URL box is limited to 2000 characters and prefilled with the matched url.
                   ThisIsLinkCheckBox.AddTextBox(new PortalTextBox(string.Format("{0}Url{1}", pKnowledgeDirectory.ToString(), value), "GridNormalTextBox", "100%", new PortalMaxLengthValidator(2000),
                                                                    new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")
                                                                    , url
                                                                    ));
                   output.Append(ThisIsLinkCheckBox.Render());
                   output.Append("</tr>\n");
                   output.Append("</table>");
                   tabBodyData.Add(output.ToString());
               #endregion
               }
            }
            

            // The selected tab id is built from the current thread culture in the same normalized
            // form as tabDataId. For example, en-US gives {directory}ThisIsLinken_us.
            PortalComponent.UI.PortalInput.PortalTab ThisIsLinkTab = new PortalComponent.UI.PortalInput.PortalTab(BaseUrl, mClientImagesLogicalPath,
               string.Format("{0}ThisIsLinkMultiCulture", pKnowledgeDirectory.ToString()),
               tabDataId, cultureData, tabHeadData, tabBodyData,
               string.Format("{0}ThisIsLink{1}", pKnowledgeDirectory.ToString(), global::System.Threading.Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower())
            );
            stringBuilder.Append(ThisIsLinkTab.Render());
 
            // This closes the cell table opened after the container div, then the div itself.
            stringBuilder.Append("</td></tr></table> \n");
            stringBuilder.Append("</div> \n");
         }
         catch { ; }
 
         // If an exception was caught, the returned string can stop partway, with tags left
         // unclosed.
         return stringBuilder.ToString();
      }
      #endregion
   }
}
