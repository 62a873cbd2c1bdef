/*
 * Builds HTML strings for the knowledge administration pages. It covers a folded, per-culture page
 * header and footer editor, select boxes for page-directory type, presentation and knowledge
 * template, clone-down buttons, and image blocks with delete controls for menu icons and banners.
 * Most renderers append markup to a StringBuilder and return it, reading instance state set
 * elsewhere in the class, such as mType, mPresentation, mCulture, mPageHeader and mPageFooter.
 * Culture lists from CommonHelper produce element ids that client scripts such as TinyMceToggle,
 * UEditorToggle and ObjectFadein look up by name. ResolveActionIndicatorTitle instead queries a
 * stored procedure picked by mKnowledgeDirectory and sets ActionIndicatorTitle for the current
 * thread culture.
 */
using System;
using System.Collections;
using System.Threading;

using System.Web;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.Compression;

using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.DataAccess;
using PortalComponent.BL.Admin;



namespace PortalComponent.UI.Admin.Knowledge
{
	/// <summary>
	/// 功能描述：知识UI基类
	/// </summary>
	public partial class KnowledgeUI : PortalComponentBase
	{
        /// <summary>
        /// 以输入模式绘制
        /// </summary>
        /// <returns>返回绘制页面字符串</returns>
        public string Render()
        {
            // Calls the overload with PageModeEnum.Input, so a caller that passes no mode gets the
            // input-mode page.
            return Render(PageModeEnum.Input);
        }


        /// <summary>
		/// 绘制全站页眉页脚（用隐藏方式显示）
		/// </summary>
		/// <param name="pKnowledgeDirectory">知识目录标识</param>
		/// <returns>返回全站页眉页脚</returns>
        private string PageHeaderFooter(string pKnowledgeDirectory)
        {
            // Holds all markup for this section. If any step below throws, the empty catch
            // discards the exception and whatever was appended up to that point is returned.
            StringBuilder sbPageHeaderFooter = new StringBuilder("");
            // A single PortalInput instance serves every text area in every culture tab. Each
            // Render call below is appended right after the AddTextArea call that precedes it.
            PortalInput.PortalInput pPageHeaderFooter = new PortalInput.PortalInput();

            try
            {
				// The title bar is a more/less toggle followed by the section title. The toggle id
				// is "Pdhf" plus the directory id, and the hidden container below uses the same
				// suffix. For example, directory "12" gives the toggle id "Pdhf12" and the
				// container "divContainerPdhf12".
				string foldUnfoldButtonPageHeaderFooter = string.Format("{0}<span class='SeparatorSL'>{1}</span>", 
					CommonHelper.MoreLessButton(mClientImagesLogicalPath,
                                                string.Format("Pdhf{0}", pKnowledgeDirectory),
												CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton", "打开"), 
												CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton", "关闭"), 
                                                GridTypeEnum.GridTitle,
                                                false),
                                                CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryHeaderFooterTitle", "页眉与页脚"));

				sbPageHeaderFooter.Append("<br/>\n");
				sbPageHeaderFooter.AppendFormat("<table {0}> \n", "width='100%' border='0' cellspacing='0' cellpadding='6'");
				sbPageHeaderFooter.AppendFormat("<tr><td class='GridTitle'>{0}</td></tr> \n", foldUnfoldButtonPageHeaderFooter);
				sbPageHeaderFooter.Append("</table> \n\n");

				// The container starts with display:none, so the editors stay hidden until the
				// client shows this div.
				sbPageHeaderFooter.AppendFormat("<div id='divContainerPdhf{0}' style='display:none;'> \n",pKnowledgeDirectory);
				sbPageHeaderFooter.Append("<br/>\n");

				// Each item is a DictionaryEntry. Its Key becomes the tab name shown to the user,
				// and its Value is the culture code used in ids and in the match against mCulture.
				ArrayList cultures = CommonHelper.Cultures;					//语言环境
				// These four lists are parallel. Index i in ids, names, titles and contents all
				// describe the same culture, in the order cultures enumerates, and PortalTab
				// receives them together.
				ArrayList tabIdsMultiCultureHeaderFooter = new ArrayList();
				ArrayList tabNamesMultiCultureHeaderFooter = new ArrayList();
				ArrayList tabTitlesMultiCultureHeaderFooter = new ArrayList();
				ArrayList tabContentsMultiCultureHeaderFooter = new ArrayList();
				if (cultures != null)
				{
					foreach (DictionaryEntry d in cultures)
					{
						// The tab id is the directory id, then "HeaderFooter", then the culture
						// code with '-' turned into '_' and lower-cased. For example, directory
						// "7" and culture "zh-CN" give "7HeaderFooterzh_cn". The selected-tab id
						// and the divTabContent ids in the toggle scripts are built the same way
						// and must stay in step with this.
						tabIdsMultiCultureHeaderFooter.Add(string.Format("{0}HeaderFooter{1}", pKnowledgeDirectory, ((string)d.Value).Replace("-", "_").ToLower()));
						tabNamesMultiCultureHeaderFooter.Add((string)d.Key);
						tabTitlesMultiCultureHeaderFooter.Add(string.Format("{0} {1}", (string)(d.Key), CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryHeaderFooterCulture", "语种下的页眉与页脚")));
					    // Both values stay empty when mCulture is null or holds no entry for this
					    // culture, so that culture's editors open blank.
					    string userHeader = "", pageFooter = "";				//页眉、页脚

						if (mCulture != null)
						{
							// mCulture, mPageHeader and mPageFooter are read as parallel lists:
							// the index of the matching culture picks the header and the footer.
							// The comparison trims both sides and ignores case. The loop does not
							// break, so if several entries match, the last one wins. mPageHeader
							// and mPageFooter must be at least as long as mCulture.
							for (int i = 0; i <= (mCulture.Count - 1); i++)
							{
								if (((string)mCulture[i]).Trim().ToLower() == ((string)d.Value).Trim().ToLower()) 
								{
									userHeader = (string)mPageHeader[i];
									pageFooter = (string)mPageFooter[i];
								}
							}
						}

						StringBuilder sbTabContentsMultiCultureHeaderFooter = new StringBuilder();
						sbTabContentsMultiCultureHeaderFooter.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
						sbTabContentsMultiCultureHeaderFooter.Append("<tr>\n");
						// The header editor's name is the directory id, "PageHeader", and the
						// culture code exactly as given, without lower-casing. The toggle scripts
						// below refer to this editor as "text" followed by that same string, for
						// example "text7PageHeaderzh-CN". The stored header passes through
						// TinyCodeEscape before it is placed in the editor.
						pPageHeaderFooter.AddTextArea(new PortalTextArea(string.Format("{0}PageHeader{1}", pKnowledgeDirectory, d.Value), "TinyMce", "100%", 10, 100, "", 
							string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCulturePageHeader", "当前语种下的页眉")), 
							new PortalTableElement("GridTitle", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "TBLR"),
							CommonHelper.TinyCodeEscape(userHeader)));
						sbTabContentsMultiCultureHeaderFooter.Append(pPageHeaderFooter.Render());
						sbTabContentsMultiCultureHeaderFooter.Append("</tr>\n");
						sbTabContentsMultiCultureHeaderFooter.Append("<tr>\n");
						// The footer editor is named the same way with "PageFooter". Its table
						// element uses the "BLR" setting, while the header above uses "TBLR".
						pPageHeaderFooter.AddTextArea(new PortalTextArea(string.Format("{0}PageFooter{1}", pKnowledgeDirectory, d.Value), "TinyMce", "100%", 10, 100, "", 
							string.Format("title='{0}'", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryContentCulturePageFooter", "当前语种下的页脚")), 
							new PortalTableElement("GridTitle", 2, TalnodorCellOpenCloseEnum.CellOpenAndClose, "BLR"),
							CommonHelper.TinyCodeEscape(pageFooter)));
						sbTabContentsMultiCultureHeaderFooter.Append(pPageHeaderFooter.Render());
						sbTabContentsMultiCultureHeaderFooter.Append("</tr>\n");
						sbTabContentsMultiCultureHeaderFooter.Append("</table>\n\n");
						// Each culture adds one finished two-row table, header then footer, which
						// becomes the content of that culture's tab.
						tabContentsMultiCultureHeaderFooter.Add(sbTabContentsMultiCultureHeaderFooter.ToString());
					}
				}

				//是否使用标准编辑器（是使用TinyMce编辑器，否使用UEditor编辑器）
				if (CommonHelper.GetOption("HtmlEditSolution").Trim() == "2")
				{
					// When the HtmlEditSolution option trims to "2", the script calls
					// TinyMceToggle. Any other value takes the else branch, which calls
					// UEditorToggle; the two branches differ only in that function name. The
					// script string holds one call per culture. Each call names the tab's content
					// div and its header and footer editors, and PortalTab receives the string as
					// the script for tab selection.
					StringBuilder tabSelectsMultiCultureHeaderFooter = new StringBuilder("");
					if (cultures != null)
					{
						foreach (DictionaryEntry d in cultures)
						{
							string name = (string)d.Value;
							tabSelectsMultiCultureHeaderFooter.AppendFormat(" TinyMceToggle(\"divTabContent{0}HeaderFooter{1}\",\"text{0}PageHeader{2},text{0}PageFooter{2}\"); ", 
								pKnowledgeDirectory,
								name.Replace("-", "_").ToLower(), 
								name); 
						}
					}

					// The id of the initially selected tab is built from the current thread
					// culture in the same way as the tab ids. It therefore matches a tab only when
					// the thread culture also appears in cultures.
					PortalTab ptMultiCultureHeaderFooter = new PortalTab(BaseUrl, 
																		 mClientImagesLogicalPath, 
														                 string.Format("{0}MultiCultureHeaderFooter", pKnowledgeDirectory), 
																		 tabIdsMultiCultureHeaderFooter, 
																		 tabNamesMultiCultureHeaderFooter, 
																		 tabTitlesMultiCultureHeaderFooter, 
																		 tabContentsMultiCultureHeaderFooter, 
																		 string.Format("{0}HeaderFooter{1}", pKnowledgeDirectory, Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()),
																		 tabSelectsMultiCultureHeaderFooter.ToString());
					sbPageHeaderFooter.Append(ptMultiCultureHeaderFooter.Render());
				}
				else
				{
					// Builds the same per-culture script as the branch above, but with
					// UEditorToggle calls for the other editor choice.
					StringBuilder tabSelectsMultiCultureHeaderFooter = new StringBuilder("");
					if (cultures != null)
					{
						foreach (DictionaryEntry d in cultures)
						{
							string name = (string)d.Value;
							tabSelectsMultiCultureHeaderFooter.AppendFormat(" UEditorToggle(\"divTabContent{0}HeaderFooter{1}\",\"text{0}PageHeader{2},text{0}PageFooter{2}\"); ", 
								pKnowledgeDirectory,
								name.Replace("-", "_").ToLower(), 
								name); 
						}
					}

					PortalTab ptMultiCultureHeaderFooter = new PortalTab(BaseUrl, 
																		 mClientImagesLogicalPath, 
														                 string.Format("{0}MultiCultureHeaderFooter", pKnowledgeDirectory), 
																		 tabIdsMultiCultureHeaderFooter, 
																		 tabNamesMultiCultureHeaderFooter, 
																		 tabTitlesMultiCultureHeaderFooter, 
																		 tabContentsMultiCultureHeaderFooter, 
																		 string.Format("{0}HeaderFooter{1}", pKnowledgeDirectory, Thread.CurrentThread.CurrentCulture.Name.Replace("-", "_").ToLower()),
																		 tabSelectsMultiCultureHeaderFooter.ToString());
					sbPageHeaderFooter.Append(ptMultiCultureHeaderFooter.Render());					
				}

                // A grid footer with the section description closes the panel, and then the hidden
                // container div opened earlier is closed.
                PortalRoundCornerGrid prg = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryHeaderFooterDescription", "页面菜单多语种页眉页脚描述"));
                sbPageHeaderFooter.Append(prg.Render());
                sbPageHeaderFooter.Append("</div> \n");
            }
            catch
            {
            }
            // Returns the markup built so far. If an exception cut the build short, this is only
            // part of the section.
            return sbPageHeaderFooter.ToString();
        }

		/// <summary>
        /// 绘制jQuery版本
		/// </summary>
		/// <returns>jQuery版本</returns>
		private string jQueryVersion()
		{
			// Stays empty when the file cannot be read or when no version text matches.
			string v = "";

			try
			{
				string getSource = "";
				// Maps JavaScript/jQuery.js under BaseUrl to a physical path and reads the whole
				// file as UTF-8.
				StreamReader sReader = new StreamReader(HttpContext.Current.Server.MapPath(string.Format("{0}JavaScript/jQuery.js", BaseUrl)), Encoding.UTF8);
				getSource = sReader.ReadToEnd();
				sReader.Close();
				// The lookbehind requires "*", an optional "!", whitespace, "jQuery" and
				// whitespace, with an optional "JavaScript Library " between them. Only "v"
				// followed by three single digits separated by dots is captured, and case is
				// ignored. For example, "* jQuery JavaScript Library v1.9.1" yields "v1.9.1",
				// while a version such as "v1.10.2" yields no match, so Value is an empty string.
				v = Regex.Match(getSource, @"(?<=\*[!]*\s+jQuery\s+(?:JavaScript\s+Library\s+)*)v\d\.\d\.\d", RegexOptions.IgnoreCase).Value;      //* [!] jQuery JavaScript Library v1.9.1
			}
			catch
			{
				// Any failure, such as a missing file or no HttpContext, returns an empty version
				// string instead of throwing.
				v = "";
			}
			return v;
		}


        /// <summary>
        /// 绘制页面目录类型选择器
        /// </summary>
        /// <returns></returns>
        private string PageDirectoryTypeSelectBoxRender()
        {
            // The select offers two options, values 1 and 2.
            StringBuilder sb = new StringBuilder("");
            sb.Append("<select name='selectPageDirectoryType' id='selectPageDirectoryType' style='width:100%;'>\n");
            string options1 = "";
            string options2 = "";
            // mType 2 preselects option 2. Every other value, including 1, preselects option 1;
            // for example, mType 0 or 5 selects option 1.
            if (mType == 1)
            {
                options1 = "selected";
            }
            else if (mType == 2)
            {
                options2 = "selected";
            }
            else 
            {
                options1 = "selected";
            }
            sb.AppendFormat("<option value='1' {0}>{1}</option>\n", options1, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryTypeOption1", "普通内容"));
            sb.AppendFormat("<option value='2' {0}>{1}</option>\n", options2, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryTypeOption2", "基于时间的内容"));
            sb.Append("</select>\n\n");
            return sb.ToString();
        }


        /// <summary>
        /// 绘制页面目录表现方式选择器
        /// </summary>
        /// <returns></returns>
        private string PageDirectoryPresentationSelectBoxRender()
        {
            // The select offers four options, values 1 to 4.
            StringBuilder sb = new StringBuilder("");
            sb.Append("<select name='selectPageDirectoryPresentation' id='selectPageDirectoryPresentation' style='width:100%;'>\n");
            string options1 = "";
            string options2 = "";
            string options3 = "";
            string options4 = "";
            // mPresentation 1 to 4 preselects the option with the same value. Any value outside
            // that range falls back to option 1; for example, 0 or 7 selects option 1.
            if (mPresentation == 1)
            {
                options1 = "selected";
            }
            else if (mPresentation == 2)
            {
                options2 = "selected";
            }
            else if (mPresentation == 3)
            {
                options3 = "selected";
            }
            else if (mPresentation == 4)
            {
                options4 = "selected";
            }
            else 
            {
                options1 = "selected";
            }
            sb.AppendFormat("<option value='1' {0}>{1}</option>\n", options1, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPresentationOption1", "正常显示"));
            sb.AppendFormat("<option value='2' {0}>{1}</option>\n", options2, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPresentationOption2", "显示标题"));
            sb.AppendFormat("<option value='3' {0}>{1}</option>\n", options3, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPresentationOption3", "显示摘要"));
            sb.AppendFormat("<option value='4' {0}>{1}</option>\n", options4, CommonHelper.GetResourceString("KnowledgeUI_CS_Render_PageDirectoryPresentationOption4", "显示标题 + 内容"));
            sb.Append("</select>\n\n");
            return sb.ToString();
        }
		/// <summary>
        /// 绘制知识目录模板类型选择器
		/// </summary>
		/// <param name="pName">元素名称</param>
		/// <param name="pSelectedValue">选中项的值</param>
		/// <returns></returns>
		private string KnowledgeTemplateSelectBoxRender(string pName, string pSelectedValue)
		{
			StringBuilder sb = new StringBuilder("");
			sb.AppendFormat("<select name='{0}' id='{0}' style='width:100%;'>\n", pName);
			// The first option has an empty value and serves as the prompt, so submitting without
			// choosing a template sends an empty string.
			sb.AppendFormat("<option value=''>{0}</option>\n", CommonHelper.GetResourceString("KnowledgeUI_CS_Render_KnowledgeCultureKnowledgeTemplatePleaseSelect", "请选择模板"));
			// Templates are the subfolders of KnowledgeTemplateLogicalPath. The folder is created
			// if it is missing, so on a new site the list holds only the prompt.
			string directoryName = HttpContext.Current.Server.MapPath(KnowledgeTemplateLogicalPath);
			if (!Directory.Exists(directoryName)) Directory.CreateDirectory(directoryName);
			DirectoryInfo folder = new DirectoryInfo(directoryName);
			if ((folder != null) && folder.Exists)
			{
				// Each subdirectory name becomes one option. Selection compares trimmed,
				// lower-cased names, so "Blog " matches "blog". pSelectedValue must not be null,
				// because Trim is called on it.
				foreach (DirectoryInfo f in folder.GetDirectories())
				{
					string optionSelected = "";
					if (f.Name.Trim().ToLower() == pSelectedValue.Trim().ToLower()) optionSelected = "selected";
					// The value attribute goes through HtmlEscape, and the option text is the
					// folder name as it is.
					sb.AppendFormat("<option value='{0}' {1}>{2}</option>\n", CommonHelper.HtmlEscape(f.Name), optionSelected, f.Name);
				}
			}
			sb.Append("</select>\n\n");
			return sb.ToString();
		}
		/// <summary>
        /// 绘制主目录向下复制按钮
		/// </summary>
		/// <returns></returns>
		public string RenderMainDirectoryCloneDown()
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				// The button passes the string from CommonHelper.CultureList() to the client
				// function MainDirectoryCloneDown as a single double-quoted argument. The button
				// text and tooltip are HTML-escaped resource strings. If this throws, the method
				// returns an empty string.
				sb.AppendFormat("<input type='button' onclick='javascript:MainDirectoryCloneDown(\"{0}\");' value='{1}' title='{2}' style='width:50%;height:32px;' />",
					CommonHelper.CultureList(), 				//"culture1,culture2, ...,en-US"	
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CS_RenderMainDirectoryCloneDown_ButtonTitle", "向下复制")),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CS_RenderMainDirectoryCloneDown_Description", "描述")));
			}
			catch
			{
			}
			return sb.ToString();
		}
		/// <summary>
        /// 绘制子目录向下复制按钮
		/// </summary>
		/// <returns></returns>
		public string RenderSubDirectoryCloneDown()
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				// Works like RenderMainDirectoryCloneDown, but the button calls
				// SubDirectoryCloneDown and reads its own resource keys.
				sb.AppendFormat("<input type='button' onclick='javascript:SubDirectoryCloneDown(\"{0}\");' value='{1}' title='{2}' style='width:50%;height:32px;' />",
					CommonHelper.CultureList(), 											//"culture1,culture2, ...,en-US"	
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CS_RenderSubDirectoryCloneDown_ButtonTitle", "向下复制")),
					CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CS_RenderSubDirectoryCloneDown_Description", "描述")));
			}
			catch
			{
			}
			return sb.ToString();
		}

        /// <summary>
        /// 绘制元素
        /// </summary>
        /// <param name="pMainDirectoryName">主目录名称</param>
        /// <param name="pElement">元素名</param>
        /// <param name="pCulture">语言环境</param>
        /// <returns>返回绘制页面字符串</returns>
        private string RenderElement(string pMainDirectoryName, string pElement, string pCulture)
        {
            // Collects one block for each image format found on disk. If no file exists for any
            // format, the result is an empty string.
            StringBuilder sbOverflowElementsImage = new StringBuilder("");
            try
            {
                // Every name in ClientImagesFormatEnum is tried as format s. One element can
                // therefore produce several blocks, one for each format that has a file.
                foreach (string s in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    string image = "";
                    // pElement is trimmed before it is matched. The case labels are
                    // case-sensitive, so any other value, including a differently cased name, goes
                    // to the default branch, which uses the inactive main-menu icon naming.
                    switch (pElement.Trim())
                    {
                        case "InActiveMainMenuIcon":
                            // The logical path is mapped with Server.MapPath only for the
                            // existence check. The logical path itself is what RenderClientImages
                            // receives. Nothing is emitted for a format whose file is absent.
                            image = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture)); //顶部级菜单图标／Inactive展示
                            if (File.Exists(HttpContext.Current.Server.MapPath(image)))
                            {
                                string imageFileName = CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture);
                                // Renders the delete confirmation for this file. The link below
                                // fades in the element with id "divMaterialDeleteConfirm_" plus
                                // the file-name part and the format.
                                MaterialDeleteConfirm pMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, imageFileName, false);
                                string renderMaterialDeleteConfirm = pMaterialDeleteConfirm.Render();

                                sbOverflowElementsImage.Append("<br/>");
                                // Ids come from the file name without its extension, with '-'
                                // replaced by '_', followed by the format name. For example, file
                                // "a-b.gif" and format "Gif" give "diva_b_Gif". The image gets the
                                // usemap value "#" plus pElement, "Map_" and the culture, such as
                                // "#BannerMap_en-US".
                                sbOverflowElementsImage.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(imageFileName).Replace("-", "_"),
                                    s,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    renderMaterialDeleteConfirm,
                                    CommonHelper.RenderClientImages(image, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
                                sbOverflowElementsImage.Append("<br/>");
                            }
                            break;
                        case "ActiveMainMenuIcon":
                            // Builds the same block as the inactive case, but names the file with
                            // ActiveMainMenuIconNaming.
                            image = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture));              //顶部级菜单图标／Active展示
                            if (File.Exists(HttpContext.Current.Server.MapPath(image)))
                            {
                                string imageFileName = CommonHelper.ActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture);
                                MaterialDeleteConfirm pMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, imageFileName, false);
                                string renderMaterialDeleteConfirm = pMaterialDeleteConfirm.Render();

                                sbOverflowElementsImage.Append("<br/>");
                                sbOverflowElementsImage.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(imageFileName).Replace("-", "_"),
                                    s,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    renderMaterialDeleteConfirm,
                                    CommonHelper.RenderClientImages(image, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
                                sbOverflowElementsImage.Append("<br/>");
                            }
                            break;
                        case "Banner":
                            // The banner layer for this culture is resolved first because the
                            // banner file name includes it. A different layer number looks for a
                            // different file.
                            int bannerLayerInt = CommonHelper.BannerLayerResolve(BannerLayer, pCulture);
                            image = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(pMainDirectoryName, pCulture, bannerLayerInt, s));				//Banner广告展示
                            if (File.Exists(HttpContext.Current.Server.MapPath(image)))
                            {
                                string imageFileName = CommonHelper.BannerNaming(pMainDirectoryName, pCulture, bannerLayerInt, s);
                                MaterialDeleteConfirm pMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, imageFileName, false);
                                string renderMaterialDeleteConfirm = pMaterialDeleteConfirm.Render();
                                // The banner rotator options URL is read from
                                // GlobalObject.SaveOptionUrl and used as the href of a link that
                                // opens in a new window.
                                string bannerRotatorStyleURL = (string)GlobalObject.SaveOptionUrl["BannerRotatorStyle"];

                                sbOverflowElementsImage.Append("<br/>");
                                // The banner block adds the options link and a tips div with id
                                // "divBannerTips_" plus the culture. The script below fades that
                                // div out by this id.
                                sbOverflowElementsImage.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}<br/><a class='GridNormal' href='{5}' title='{6}' target='_blank'>{7}</a></div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div><div id='divBannerTips_{8}' class='FadeoutTips PositionAbsolute'>{9}</div>{10}</div>",
                                    Path.GetFileNameWithoutExtension(imageFileName).Replace("-", "_"),
                                    s,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    renderMaterialDeleteConfirm,
                                    bannerRotatorStyleURL,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOptionTips", "Banner 层播放选项")),
                                    CommonHelper.GetResourceString("Element_UI_Render_BannerRotatorOption", "选项"),
                                    pCulture,
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_BannerTips", "如果图片未刷新，请刷新页面"),
                                    CommonHelper.RenderClientImages(image, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
                                sbOverflowElementsImage.Append("<br/>\n");
                                // The script body is wrapped in an HTML comment and CDATA markers,
                                // so HTML and XHTML parsers both accept it, and it passes 2000 to
                                // ObjectFadeout for the tips div.
                                sbOverflowElementsImage.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                                sbOverflowElementsImage.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                                sbOverflowElementsImage.AppendFormat("ObjectFadeout(\"divBannerTips_{0}\",2000,\"block\");\t\t\t\t\t\t\n", pCulture);
                                sbOverflowElementsImage.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
                                sbOverflowElementsImage.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
                            }
                            break;
                        default:
                            // Any element name other than the three above is rendered like
                            // InActiveMainMenuIcon.
                            image = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture)); //顶部级菜单图标／Inactive展示
                            if (File.Exists(HttpContext.Current.Server.MapPath(image)))
                            {
                                string imageFileName = CommonHelper.InActiveMainMenuIconNaming(pMainDirectoryName, s, pCulture);
                                MaterialDeleteConfirm pMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, imageFileName, false);
                                string renderMaterialDeleteConfirm = pMaterialDeleteConfirm.Render();

                                sbOverflowElementsImage.Append("<br/>");
                                sbOverflowElementsImage.AppendFormat("<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                                    Path.GetFileNameWithoutExtension(imageFileName).Replace("-", "_"),
                                    s,
                                    CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                                    CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                                    renderMaterialDeleteConfirm,
                                    CommonHelper.RenderClientImages(image, false, false, string.Format("usemap='#{0}Map_{1}'", pElement, pCulture)));
                                sbOverflowElementsImage.Append("<br/>");
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed on to the caller, whereas most other renderers in this
                // file swallow them.
                throw ex;
            }
            return sbOverflowElementsImage.ToString();
        }


        /// <summary>
        /// 解决 动作指示器标题 问题
        /// </summary>
        /// <param name="pParent">父结点</param>
        public void ResolveActionIndicatorTitle(int pParent)
        {
            // If the query or a cast fails, the empty catch keeps the earlier
            // ActionIndicatorTitle. The title also stays unchanged when no row matches or
            // mKnowledgeDirectory is some other value.
            try
            {
                // Each level queries the procedure for the level above it, with pParent passed as
                // KnowledgeItem. SubDirectory uses MainDirectoryContentSelect, PageDirectory uses
                // SubDirectoryContentSelect, and Knowledge uses PageDirectoryContentSelect.
                switch (mKnowledgeDirectory)
                {
                    case KnowledgeDirectoryEnum.SubDirectory:		//子目录
                        #region "SubDirectory"
                        {
							PortalHashTable htSubDirectoryContentSelect = new PortalHashTable("KnowledgeItem", pParent);
							ExecuteStoredProcedure pSubDirectoryContentSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryContentSelect", htSubDirectoryContentSelect);
							DataTable dtbSubDirectoryContentSelect = (DataTable)pSubDirectoryContentSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
							// The result has one row per culture. The first row whose Culture
							// equals the current thread culture name, after both are lower-cased,
							// supplies the title; for example, a row "zh-CN" matches a thread
							// culture "zh-CN", and the loop stops at that row.
							if (dtbSubDirectoryContentSelect.Rows.Count >= 1)
							{
								foreach (DataRow dr in dtbSubDirectoryContentSelect.Rows)
								{
									if (CommonHelper.ReplaceNullString(dr["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
									{
										ActionIndicatorTitle = CommonHelper.ReplaceNullString(dr["ActionIndicatorTitle"].ToString());
										break;
									}
								}
							}
                        }
                        #endregion

                        break;
                    case KnowledgeDirectoryEnum.PageDirectory:		//页面目录
                        #region "PageDirectory"
                        {
                            PortalHashTable htPageDirectoryContentSelect = new PortalHashTable("KnowledgeItem", pParent);
                            ExecuteStoredProcedure pPageDirectoryContentSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryContentSelect", htPageDirectoryContentSelect);
                            // Same lookup as the SubDirectory case, read from the sub-directory
                            // content procedure.
                            DataTable dtbPageDirectoryContentSelect = (DataTable)pPageDirectoryContentSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                            if (dtbPageDirectoryContentSelect.Rows.Count >= 1)
                            {
                                foreach (DataRow dr in dtbPageDirectoryContentSelect.Rows)
                                {
                                    if (CommonHelper.ReplaceNullString(dr["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
                                    {
                                        ActionIndicatorTitle = CommonHelper.ReplaceNullString(dr["ActionIndicatorTitle"].ToString());
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion

                        break;
                    case KnowledgeDirectoryEnum.Knowledge:		//知识内容
                        #region "Knowledge"
                        {
                            PortalHashTable htPageDirectoryContentSelect = new PortalHashTable("KnowledgeItem", pParent);
                            ExecuteStoredProcedure pPageDirectoryContentSelect = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSelect", htPageDirectoryContentSelect);
                            // Same lookup again, read from the page-directory content procedure,
                            // for knowledge items.
                            DataTable dtbPageDirectoryContentSelect = (DataTable)pPageDirectoryContentSelect.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                            if (dtbPageDirectoryContentSelect.Rows.Count >= 1)
                            {
                                foreach (DataRow dr in dtbPageDirectoryContentSelect.Rows)
                                {
                                    if (CommonHelper.ReplaceNullString(dr["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
                                    {
                                        ActionIndicatorTitle = CommonHelper.ReplaceNullString(dr["ActionIndicatorTitle"].ToString());
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion

                        break;
                    // Any other directory kind leaves ActionIndicatorTitle untouched.
                    default:
                        break;
                }
            }
            catch
            {
            }
        }
    }
}
