/*
 * Builds the admin form for editing the background texture of one page region, chosen by the Grid
 * name, and turns that form's postback into an uploaded image, a CSS fragment and a target image
 * path. Render wraps the output of RenderGridUi. RenderGridUi first calls RenderTexture, which
 * lists any images already stored for the region and also fills the save-option link title and URL
 * that RenderGridUi reads afterwards, so that call order must hold.
 * BuildStoredProcedureParameterValues reads the current HTTP request and leaves its results in the
 * Texture, Css and TextureName properties for the caller. A blank Grid is treated as PageTexture
 * both when rendering and when parsing.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.IO;
using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL;
using PortalComponent.BL.Admin;

namespace PortalComponent.UI.Admin.GridLayout
    {
    /// <summary>
    /// Region-specific work is chosen by comparing the trimmed, lower-cased Grid value with a fixed
    /// list of texture names. A name outside that list leaves the texture path and the upload name
    /// empty. The inherited UserName, BaseUrl and ThisContextPage values are used here only as
    /// arguments to the delete-confirmation markup built for each stored image.
    /// </summary>
    public class GridLayoutUI : PortalComponentBase
        {
        #region 共有变量

        #region SaveOptionLinkTitle 保存选项链接标题
        /// <summary>
        /// SaveOptionLinkTitle 保存选项链接标题
        /// </summary>
        private string SaveOptionLinkTitle = "";
        #endregion
        #region SaveOptionUrl 保存选项链接
        /// <summary>
        /// SaveOptionUrl 保存选项链接
        /// </summary>
        private string SaveOptionUrl = "";
        #endregion
        #region mClientImagesLogicalPath 客户端图片逻辑目录
        /// <summary>
        /// mClientImagesLogicalPath 客户端图片逻辑目录
        /// </summary>
        private string mClientImagesLogicalPath = "";
        /// <summary>
        /// ClientImagesLogicalPath 客户端图片逻辑目录
        /// </summary>
        public string ClientImagesLogicalPath
            {
            // The logical image folder is joined to generated file names by plain concatenation,
            // with no separator added, so any separator must already be part of this value or of
            // the generated name. The same string serves as the virtual path handed to
            // Server.MapPath and as the prefix of TextureName.
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
            }
        #endregion
        #region mGrid 网格样式名
        /// <summary>
        /// mGrid 网格样式名
        /// </summary>
        private string mGrid = "";
        /// <summary>
        /// Grid 网格样式名
        /// </summary>
        public string Grid
            {
            // Grid selects the region. It forms the resource keys of the header and footer, the
            // names and ids of the form controls, the option key read for defaults (Grid followed
            // by Css) and the naming helper used for file names. RenderTexture and
            // BuildStoredProcedureParameterValues overwrite a blank value with PageTexture, so
            // reading this property after either call returns PageTexture rather than an empty
            // string.
            get { return mGrid; }
            set { mGrid = value; }
            }
        #endregion
        #region mTexture 底纹图
        /// <summary>
        /// mTexture 底纹图
        /// </summary>
        private HttpPostedFile mTexture = null;
        /// <summary>
        /// Texture 底纹图
        /// </summary>
        public HttpPostedFile Texture
            {
            // Texture is null until BuildStoredProcedureParameterValues runs. It stays null after
            // that call when no file was posted, when the first file was empty or unnamed, or when
            // its extension is not one of the ClientImagesFormatEnum names.
            get { return mTexture; }
            set { mTexture = value; }
            }
        #endregion
        #region mCss 网格样式定义
        /// <summary>
        /// mCss 网格样式定义
        /// </summary>
        private string mCss = "";
        /// <summary>
        /// Css 网格样式定义
        /// </summary>
        public string Css
            {
            // Css receives the declarations built from the posted repeat, position, attachment and
            // opacity fields. It is replaced on every BuildStoredProcedureParameterValues call,
            // whether or not a file was uploaded.
            get { return mCss; }
            set { mCss = value; }
            }
        #endregion
        #region mTextureName 底纹图名
        /// <summary>
        /// mTextureName 底纹图名
        /// </summary>
        private string mTextureName = "";
        /// <summary>
        /// TextureName 底纹图名
        /// </summary>
        public string TextureName
            {
            // TextureName is the logical folder plus the region's generated file name for the
            // uploaded file's extension. It is empty when no acceptable file was posted or when
            // the Grid name matched no region.
            get { return mTextureName; }
            set { mTextureName = value; }
            }
        #endregion


        #endregion

        #region GridLayoutUI() 构造函数
        /// <summary>
        /// GridLayoutUI() 构造函数
        /// </summary>
        public GridLayoutUI()
            {
            }
        #endregion
        #region GridLayoutUI(string pUserName...) 构造函数
        /// <summary>
        /// GridLayoutUI(string pUserName...) 构造函数
        /// </summary>
        public GridLayoutUI(string pUserName, string pBaseUrl, string pThisContextPage, string pClientImagesLogicalPath)
            {
            // UserName, BaseUrl and ThisContextPage are members of PortalComponentBase. With the
            // parameterless constructor the logical path stays empty until the property is set,
            // and a blank Grid later falls back to PageTexture.
            UserName = pUserName;
            BaseUrl = pBaseUrl;
            ThisContextPage = pThisContextPage;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            }
        #endregion


        #region 用户界面
        #region Render() 显示本页面的Html代码
        /// <summary>
        /// Render() 显示本页面的Html代码
        /// </summary>
        public string Render()
            {
            // Render assembles the whole panel in order: bookmark anchor, rounded header, one
            // bordered cell holding RenderGridUi, rounded footer, then a line break. Any exception
            // thrown by RenderGridUi or RenderTexture propagates out of this method.
            string strReturnValue = "";
            PortalInput.PortalInput objPortalInput = new PortalInput.PortalInput();
            StringBuilder strRenderHtml = new StringBuilder("");

            #region 输出书签
            // RenderTexture rewrites several save-option URLs to end in the fragment UiBookmark,
            // the same name given to this anchor. A target page that renders this panel is
            // therefore scrolled to it when opened through such a link.
            strRenderHtml.Append("<a name='UiBookmark' id='UiBookmark'></a>");
            #endregion

            #region 显示窗体头部
            // The header title comes from a resource key ending with the Grid name; for example,
            // Grid LogoTexture gives Menu_Xml_AdminGridLayoutAdd_Title_LogoTexture. mGrid is read
            // here before RenderGridUi runs, so a blank Grid forms the key with nothing after the
            // final underscore.
            PortalRoundCornerGrid objPortalRoundCornerGridHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString(string.Format("Menu_Xml_AdminGridLayoutAdd_Title_{0}", mGrid), "当前网格式样"));
            strRenderHtml.Append(objPortalRoundCornerGridHeader.Render());
            #endregion

            #region 输出网格式样内容
            // The table itself has no border attribute. The cell's borders are set through
            // TableCellBorderWidthStyle with the letter code BLR.
            strRenderHtml.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
            strRenderHtml.Append("<tr>\n");
            // RenderGridUi, and through it RenderTexture, runs while this argument string is
            // built. That happens before the cell is handed to PortalInput as miscellaneous markup
            // and before the footer resource is looked up.
            objPortalInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>\n", CommonHelper.TableCellBorderWidthStyle("BLR"), RenderGridUi()));
            strRenderHtml.Append(objPortalInput.Render());
            strRenderHtml.Append("</tr>\n");
            strRenderHtml.Append("</table>\n");
            #endregion

            #region 输出窗体尾部
            // The footer description uses the same Grid-suffixed key scheme as the header, with
            // Description in place of Title.
            PortalRoundCornerGrid objPortalRoundCornerGridFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString(string.Format("Menu_Xml_AdminGridLayoutAdd_Description_{0}", mGrid), "当前网格式样描述"));
            strRenderHtml.Append(objPortalRoundCornerGridFooter.Render());
            #endregion

            #region 输出换行
            strRenderHtml.Append("<br/>\n");
            #endregion

            strReturnValue = strRenderHtml.ToString();
            return strReturnValue;
            }
        #endregion
        #region RenderTexture() 显示底纹图片
        /// <summary>
        /// RenderTexture() 显示底纹图片
        /// </summary>
        private string RenderTexture()
            {
            // RenderTexture returns one block for each image format already stored for the region,
            // and an empty string when none is. As a side effect it sets SaveOptionLinkTitle and
            // SaveOptionUrl, which RenderGridUi reads afterwards.
            StringBuilder strRenderHtml = new StringBuilder("");
            try
                {

                #region 遍历支持的客户端图片文件
                // Each name in ClientImagesFormatEnum is treated as a file extension and passed to
                // the region's naming helper. A region can therefore have stored files in several
                // formats, and each existing one is listed separately. The Grid comparison picks
                // the same branch on every pass of this loop.
                foreach (string item in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                    string texturefile = "";
                    string texturename = "";
                    string baseUrl = "";
                    // The pattern matches the run of non-# characters after the last #, up to the
                    // end of the string. Replacing it with UiBookmark turns a stored URL such as
                    // Options.aspx#LogoWidth into Options.aspx#UiBookmark. A URL with no #, or
                    // with nothing after its last #, is left unchanged.
                    string pattern = "(?<=#)[^#]+$";

                    // The default is written back into mGrid, so the instance keeps PageTexture
                    // for every later call. The check runs on each loop pass, but only the first
                    // pass can change anything.
                    if (mGrid.Trim() == "") mGrid = "PageTexture";
                    // Both sides are trimmed and lower-cased before comparing, so a Grid of "
                    // logotexture " selects the same branch as LogoTexture. Every branch builds
                    // the displayed path by prefixing the logical folder to the naming helper's
                    // result for the current format.
                    if (mGrid.Trim().ToLower() == "PageTexture".ToLower())//页面
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageTextureNaming(item));
                        texturename = CommonHelper.PageTextureNaming(item);
                        // MaterialDeleteConfirm receives the bare file name and the folder as
                        // separate arguments. Its rendered markup is what the baseUrl variable
                        // holds, and that markup is placed inside the tool div next to the delete
                        // link.
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageOption", "页面布局选项");
                        // The cast expects the SaveOptionUrl entry under this key to be a string.
                        // The rewritten URL keeps everything up to and including the last # and
                        // swaps the fragment for UiBookmark.
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBackgroundColor"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "LogoTexture".ToLower())//Logo
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoTextureNaming(item));
                        texturename = CommonHelper.LogoTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_LogoOption", "Logo 区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["LogoWidth"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "LogoLeftTexture".ToLower())//Logo左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoLeftTextureNaming(item));
                        texturename = CommonHelper.LogoLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        // Left and right variants set only the path, the name and the delete
                        // markup. On a fresh instance, RenderGridUi therefore shows no
                        // related-options link for them.
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "LogoRightTexture".ToLower())//Logo右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoRightTextureNaming(item));
                        texturename = CommonHelper.LogoRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderLogoTexture".ToLower())//LOGO下方条带
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoTextureNaming(item));
                        texturename = CommonHelper.StripUnderLogoTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderLogoOption", "Logo 下方条带区选项");
                        // The strip branches store the configured URL as it is, without the
                        // fragment rewrite used for the other regions, so whatever fragment it
                        // carries is kept.
                        SaveOptionUrl = (string)GlobalObject.SaveOptionUrl["StripUnderLogoHeight"];
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderLogoLeftTexture".ToLower())//LOGO下方条带左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoLeftTextureNaming(item));
                        texturename = CommonHelper.StripUnderLogoLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderLogoRightTexture".ToLower())//LOGO下方条带右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoRightTextureNaming(item));
                        texturename = CommonHelper.StripUnderLogoRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "MainMenuAreaTexture".ToLower())//主菜单
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaTextureNaming(item));
                        texturename = CommonHelper.MainMenuAreaTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_MainMenuAreaOption", "主菜单区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["MainMenuAreaHeight"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "MainMenuAreaLeftTexture".ToLower())//主菜单左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaLeftTextureNaming(item));
                        texturename = CommonHelper.MainMenuAreaLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "MainMenuAreaRightTexture".ToLower())//主菜单右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaRightTextureNaming(item));
                        texturename = CommonHelper.MainMenuAreaRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaTexture".ToLower())//主菜单下方条带
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaTextureNaming(item));
                        texturename = CommonHelper.StripUnderMainMenuAreaTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderMainMenuAreaOption", "主菜单下方条带区选项");
                        SaveOptionUrl = (string)GlobalObject.SaveOptionUrl["StripUnderMainMenuHeight"];
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaLeftTexture".ToLower())//主菜单下方条带左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(item));
                        texturename = CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaRightTexture".ToLower())//主菜单下方条带右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaRightTextureNaming(item));
                        texturename = CommonHelper.StripUnderMainMenuAreaRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "BannerTexture".ToLower())//通栏Banner
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerTextureNaming(item));
                        texturename = CommonHelper.BannerTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BannerOption", "Banner 区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["BannerPosition"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "BannerLeftTexture".ToLower())//通栏Banner左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerLeftTextureNaming(item));
                        texturename = CommonHelper.BannerLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "BannerRightTexture".ToLower())//通栏Banner右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerRightTextureNaming(item));
                        texturename = CommonHelper.BannerRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderBannerTexture".ToLower())//Banner下方条带
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerTextureNaming(item));
                        texturename = CommonHelper.StripUnderBannerTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderBannerOption", "Banner 下方条带区选项");
                        SaveOptionUrl = (string)GlobalObject.SaveOptionUrl["StripUnderBannerHeight"];
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderBannerLeftTexture".ToLower())//Banner下方条带区左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerLeftTextureNaming(item));
                        texturename = CommonHelper.StripUnderBannerLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripUnderBannerRightTexture".ToLower())//Banner下方条带区右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerRightTextureNaming(item));
                        texturename = CommonHelper.StripUnderBannerRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "BreadcrumbTexture".ToLower())//面包屑导航(可带侧栏)
                        {
                        // Both breadcrumb variants point to the same option link, keyed by
                        // BreadcrumbStyle, under the same title.
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbTextureNaming(item));
                        texturename = CommonHelper.BreadcrumbTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BreadcrumbOption", "面包屑导航区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["BreadcrumbStyle"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "BreadcrumbWithoutSideBarTexture".ToLower())//面包屑导航(不带侧栏)
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbWithoutSideBarTextureNaming(item));
                        texturename = CommonHelper.BreadcrumbWithoutSideBarTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BreadcrumbOption", "面包屑导航区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["BreadcrumbStyle"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "ContentAreaTexture".ToLower())//内容区
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaTextureNaming(item));
                        texturename = CommonHelper.ContentAreaTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption", "内容区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "ContentAreaWithoutSideBarTexture".ToLower())//内容区(不带侧栏)
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaWithoutSideBarTextureNaming(item));
                        texturename = CommonHelper.ContentAreaWithoutSideBarTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption", "内容区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "SideBarAreaTexture".ToLower())//侧栏
                        {
                        // The side-bar region reuses the content-area option title and the
                        // ContentAreaHeight link rather than having its own.
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.SideBarAreaTextureNaming(item));
                        texturename = CommonHelper.SideBarAreaTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption", "内容区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "ContentAreaLeftTexture".ToLower())//内容区左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaLeftTextureNaming(item));
                        texturename = CommonHelper.ContentAreaLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "ContentAreaRightTexture".ToLower())//内容区右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaRightTextureNaming(item));
                        texturename = CommonHelper.ContentAreaRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "PageBarTexture".ToLower())//页面工具条(可带侧栏)
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarTextureNaming(item));
                        texturename = CommonHelper.PageBarTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageBarOption", "页面工具条选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBarStyle"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "PageBarWithoutSideBarTexture".ToLower())//页面工具条(不带侧栏)
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarWithoutSideBarTextureNaming(item));
                        texturename = CommonHelper.PageBarWithoutSideBarTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageBarOption", "页面工具条选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBarStyle"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "StripAboveCopyrightTexture".ToLower())//版权区上方条带
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightTextureNaming(item));
                        texturename = CommonHelper.StripAboveCopyrightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripAboveCopyrightOption", "版权区上方条带选项");
                        SaveOptionUrl = (string)GlobalObject.SaveOptionUrl["StripAboveCopyrightHeight"];
                        }
                    else if (mGrid.Trim().ToLower() == "StripAboveCopyrightLeftTexture".ToLower())//版权区上方条带左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightLeftTextureNaming(item));
                        texturename = CommonHelper.StripAboveCopyrightLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "StripAboveCopyrightRightTexture".ToLower())//版权区上方条带右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightRightTextureNaming(item));
                        texturename = CommonHelper.StripAboveCopyrightRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "CopyrightTexture".ToLower())//版权区
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightTextureNaming(item));
                        texturename = CommonHelper.CopyrightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        SaveOptionLinkTitle = CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_CopyrightOption", "版权区选项");
                        SaveOptionUrl = Regex.Replace((string)GlobalObject.SaveOptionUrl["CopyrightOffset"], pattern, "UiBookmark", RegexOptions.IgnoreCase);
                        }
                    else if (mGrid.Trim().ToLower() == "CopyrightLeftTexture".ToLower())//版权区左侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightLeftTextureNaming(item));
                        texturename = CommonHelper.CopyrightLeftTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }
                    else if (mGrid.Trim().ToLower() == "CopyrightRightTexture".ToLower())//版权区右侧
                        {
                        texturefile = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightRightTextureNaming(item));
                        texturename = CommonHelper.CopyrightRightTextureNaming(item);
                        MaterialDeleteConfirm objMaterialDeleteConfirm = new MaterialDeleteConfirm(UserName, BaseUrl, mClientImagesLogicalPath, ThisContextPage, texturename, true);
                        baseUrl = objMaterialDeleteConfirm.Render();
                        }

                    #region 是否已经上传，是则显示
                    // MapPath converts the logical path to a physical one. Only files that exist
                    // there produce output, so formats that were never uploaded add nothing to the
                    // result.
                    if (File.Exists(HttpContext.Current.Server.MapPath(texturefile)))
                        {
                        strRenderHtml.Append("<br/>");
                        // Element ids combine the file name without its extension (hyphens turned
                        // into underscores) with the format name. For a file a-b.png and format
                        // png, the ids are diva_b_png, diva_b_pngTool and diva_b_pngErrorMessage,
                        // and the delete link fades in divMaterialDeleteConfirm_a_b_png. The
                        // MaterialDeleteConfirm markup sits in the tool div, and the rendered
                        // image sits in the div below it.
                        strRenderHtml.AppendFormat(
                            "<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>",
                            Path.GetFileNameWithoutExtension(texturename).Replace("-", "_"),
                            item,
                            CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription", "删除本素材")),
                            CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete", "删除"),
                            baseUrl,
                            CommonHelper.RenderClientImages(texturefile, false, false, "")
                            );
                        strRenderHtml.Append("<br/>");
                        }
                    #endregion
                    }
                #endregion
                }
            catch (Exception exp)
                {
                throw exp;
                }

            return strRenderHtml.ToString();
            }
        #endregion
        #region RenderGridUi() 显示网格式样
        /// <summary>
        /// RenderGridUi() 显示网格式样
        /// </summary>
        private string RenderGridUi()
            {
            // RenderGridUi lays out, in order: the file input, the stored images, a heading, the
            // option table, and a related-options table when a link is known. RenderTexture must
            // run before the SaveOptionUrl check near the end, because it is what sets that field.
            StringBuilder strRenderHtml = new StringBuilder("");

            try
                {
                #region 上传相关元素
                // The file input's name and id embed the Grid name, for example
                // fileLogoTextureTexture for LogoTexture. BuildStoredProcedureParameterValues does
                // not look the file up by this name; it takes the first posted file.
                strRenderHtml.AppendFormat(
                    "<input class='GridNormalFile' type='file' name='file{0}Texture' id='file{0}Texture' /><br/>\n",
                    mGrid);
                // Calling RenderTexture here, before the option table, fills SaveOptionUrl and
                // SaveOptionLinkTitle and defaults a blank Grid. The controls built after this
                // point therefore use the defaulted name.
                strRenderHtml.AppendFormat(
                    "{0}<br/>\n",
                    RenderTexture()
                    );
                strRenderHtml.AppendFormat(
                    "<span><b>{0}</b></span>\n",
                    CommonHelper.GetResourceString("Texture_UI_MultiCultureTexture_Css", "底纹式样定义")
                    );
                strRenderHtml.Append("<br/><br/>");
                #endregion

                // Each row of this table pairs a label cell with a control cell, bordered through
                // TableCellBorderWidthStyle codes instead of table attributes.
                strRenderHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='4'");

                #region 从网格式样提取缺省值
                // Defaults come from the stored option named after the Grid, such as
                // LogoTextureCss. They are recovered by text searches rather than a CSS parser, so
                // the checks below rely on the declaration shapes that
                // BuildStoredProcedureParameterValues writes.
                string strCss = CommonHelper.GetOption(string.Format("{0}Css", mGrid));
                string strRepeatXChecked = "";
                string strRepeatYChecked = "";
                string strPositionXLeftChecked = "";
                string strPositionXCenterChecked = "";
                string strPositionXRightChecked = "";
                string strPositionYTopChecked = "";
                string strPositionYCenterChecked = "";
                string strPositionYBottomChecked = "";
                string strAttachmentChecked = "";
                // Opacity starts at 100 and stays there unless an opacity value is found and
                // parses.
                int intOpacityValue = 100;

                // A plain case-insensitive substring search is enough here because the no-repeat
                // value written on save contains neither repeat-x nor repeat-y. For
                // background-repeat:repeat-x repeat-y; both boxes are ticked.
                if (strCss.ToLower().IndexOf("repeat-x") != -1) strRepeatXChecked = "on";
                if (strCss.ToLower().IndexOf("repeat-y") != -1) strRepeatYChecked = "on";

                // The horizontal word must directly follow position: and be followed by
                // whitespace, an optional vertical word and a semicolon. So
                // background-position:right bottom; ticks right, while a one-word value such as
                // background-position:right; matches none of the three.
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*)left(?=\s+(?:top|center|bottom)*\s*\;)", RegexOptions.IgnoreCase)) strPositionXLeftChecked = "checked";
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*)center(?=\s+(?:top|center|bottom)*\s*\;)", RegexOptions.IgnoreCase)) strPositionXCenterChecked = "checked";
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*)right(?=\s+(?:top|center|bottom)*\s*\;)", RegexOptions.IgnoreCase)) strPositionXRightChecked = "checked";
                // When no horizontal word was found, the left radio is checked so the group always
                // starts with a selection.
                if (strPositionXLeftChecked.Trim().Length == 0 && strPositionXCenterChecked.Trim().Length == 0 && strPositionXRightChecked.Trim().Length == 0) strPositionXLeftChecked = "checked";

                // The vertical word is read after position:, any horizontal word and at least one
                // space, and must be followed by optional spaces and a semicolon. For
                // background-position:center bottom; this check marks bottom, and the horizontal
                // check above marks center.
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*(?:left|center|right)*\s+)top(?=\s*\;)", RegexOptions.IgnoreCase)) strPositionYTopChecked = "checked";
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*(?:left|center|right)*\s+)center(?=\s*\;)", RegexOptions.IgnoreCase)) strPositionYCenterChecked = "checked";
                if (Regex.IsMatch(strCss, @"(?<=position\s*\:\s*(?:left|center|right)*\s+)bottom(?=\s*\;)", RegexOptions.IgnoreCase)) strPositionYBottomChecked = "checked";
                // Top is the fallback for the vertical group, mirroring the left fallback. A
                // stored value with no readable position, including an empty option, therefore
                // shows left and top.
                if (strPositionYTopChecked.Trim().Length == 0 && strPositionYCenterChecked.Trim().Length == 0 && strPositionYBottomChecked.Trim().Length == 0) strPositionYTopChecked = "checked";

                // The attachment box is ticked only for the declaration
                // background-attachment:fixed; with optional spaces around the colon and before
                // the semicolon.
                if (Regex.IsMatch(strCss, @"background-attachment\s*\:\s*fixed\s*\;", RegexOptions.IgnoreCase)) strAttachmentChecked = "on";
                // The lookbehind requires a semicolon before opacity, with only spaces in between.
                // In the saved text -moz-opacity:0.57;opacity:0.57; the -moz- declaration is
                // skipped and the second one is read. An opacity declaration at the very start of
                // the string has no semicolon before it, so it is not found and 100 is kept.
                if (Regex.IsMatch(strCss, @"(?<=\s*\;\s*opacity\s*\:\s*)[0]*[\.]*\d+(?=\s*\;)", RegexOptions.IgnoreCase))
                    {
                    try
                        {
                        // The fraction is scaled to a percentage and rounded to the nearest whole
                        // number, so 0.57 gives 57 and 1 gives 100. If parsing fails, the
                        // value falls back to full opacity.
                        intOpacityValue = (int)Math.Round(Double.Parse(Regex.Match(strCss, @"(?<=\s*\;\s*opacity\s*\:\s*)[0]*[\.]*\d+(?=\s*\;)", RegexOptions.IgnoreCase).Value) * 100);
                        }
                    catch
                        {
                        intOpacityValue = 100;
                        }
                    }
                #endregion

                #region 主体
                // One PortalInput instance serves all the controls in this table. Each check box
                // or text box is added and then rendered on the spot, so its markup appears
                // between the literal labels around it.
                PortalInput.PortalInput objPortalInput = new PortalInput.PortalInput();

                strRenderHtml.Append("<tr>");
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("TL"), CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Repeat", "重复："));
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>", CommonHelper.TableCellBorderWidthStyle("TLR"));
                // Check box names are the Grid name plus RepeatX, RepeatY or Attachment. The third
                // argument carries the on-or-empty value computed from the stored CSS.
                objPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}RepeatX", mGrid), "", strRepeatXChecked));
                strRenderHtml.Append(objPortalInput.Render());
                strRenderHtml.Append("repeat-x&nbsp;");
                objPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}RepeatY", mGrid), "", strRepeatYChecked));
                strRenderHtml.Append(objPortalInput.Render());
                strRenderHtml.Append("repeat-y&nbsp;");
                strRenderHtml.Append("</td>");
                strRenderHtml.Append("</tr>");

                strRenderHtml.Append("<tr>");
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("TL"), CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_PositionX", "水平位置："));
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>", CommonHelper.TableCellBorderWidthStyle("TLR"));
                // The radio buttons are written as raw HTML with the name radio followed by the
                // Grid name and PositionX, which is the field BuildStoredProcedureParameterValues
                // reads. The values left, center and right are the only ones it accepts for this
                // group.
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionXLeft' name='radio{0}PositionX' value='left' style='position:relative;top:2px;' {1} />", mGrid, strPositionXLeftChecked);
                strRenderHtml.Append("left&nbsp;");
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionXCenter' name='radio{0}PositionX' value='center' style='position:relative;top:2px;' {1} />", mGrid, strPositionXCenterChecked);
                strRenderHtml.Append("center&nbsp;");
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionXRight' name='radio{0}PositionX' value='right' style='position:relative;top:2px;' {1} />", mGrid, strPositionXRightChecked);
                strRenderHtml.Append("right&nbsp;");
                strRenderHtml.Append("</td>");
                strRenderHtml.Append("</tr>");

                strRenderHtml.Append("<tr>");
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("TL"), CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_PositionY", "垂直位置："));
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>", CommonHelper.TableCellBorderWidthStyle("TLR"));
                // The vertical group posts as radio followed by the Grid name and PositionY, with
                // top, center and bottom as its accepted values.
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionYTop' name='radio{0}PositionY' value='top' style='position:relative;top:2px;' {1} />", mGrid, strPositionYTopChecked);
                strRenderHtml.Append("top&nbsp;");
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionYCenter' name='radio{0}PositionY' value='center' style='position:relative;top:2px;' {1} />", mGrid, strPositionYCenterChecked);
                strRenderHtml.Append("center&nbsp;");
                strRenderHtml.AppendFormat("<input type='radio' id='radio{0}PositionYBottom' name='radio{0}PositionY' value='bottom' style='position:relative;top:2px;' {1} />", mGrid, strPositionYBottomChecked);
                strRenderHtml.Append("bottom&nbsp;");
                strRenderHtml.Append("</td>");
                strRenderHtml.Append("</tr>");

                strRenderHtml.Append("<tr>");
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("TL"), CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Attachment", "固定："));
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>", CommonHelper.TableCellBorderWidthStyle("TLR"));
                objPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}Attachment", mGrid), "", strAttachmentChecked));
                strRenderHtml.Append(objPortalInput.Render());
                strRenderHtml.Append("</td>");
                strRenderHtml.Append("</tr>");

                strRenderHtml.Append("<tr>");
                // The last row uses the TBL and TBLR border codes where the rows above use TL and
                // TLR.
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("TBL"), CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Opacity", "不透明度(%)："));
                strRenderHtml.AppendFormat("<td class='GridNormal' {0}>", CommonHelper.TableCellBorderWidthStyle("TBLR"));
                // The opacity box is filled with the whole-number percentage derived above, or 100
                // when nothing was found or parsing failed.
                objPortalInput.AddTextBox(new PortalTextBox(string.Format("{0}Opacity", mGrid), "GridNormalTextBox", "", true, intOpacityValue.ToString()));
                strRenderHtml.Append(objPortalInput.Render());
                strRenderHtml.Append("</td>");
                strRenderHtml.Append("</tr>");
                strRenderHtml.Append("</table>");
                #endregion

                #region 相关选项
                // The related-options block appears only when RenderTexture has set a non-blank
                // URL, which the main-region branches do.
                if (SaveOptionUrl.Trim().Length > 0)
                    {
                    strRenderHtml.Append("<br/>");
                    strRenderHtml.AppendFormat(
                        "<span><b>{0}</b></span>\n",
                        CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_Option", "相关选项")
                        );
                    strRenderHtml.Append("<br/><br/>");
                    strRenderHtml.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='20'");
                    strRenderHtml.Append("<tr>");
                    // The URL is HTML-escaped for the href and opens in a new window through
                    // target _blank, with SaveOptionLinkTitle as the link text.
                    strRenderHtml.AppendFormat("<td class='GridNormal' {0}><a class='GridNormal' href='{1}' target='_blank'>{2}</a></td>", CommonHelper.TableCellBorderWidthStyle("TBRL"), CommonHelper.HtmlEscape(SaveOptionUrl), SaveOptionLinkTitle);
                    strRenderHtml.Append("</tr>");
                    strRenderHtml.Append("</table>");
                    }
                #endregion
                }
            catch (Exception exp)
                {
                throw exp;
                }

            return strRenderHtml.ToString();
            }
        #endregion
        #endregion

        #region 辅助函数
        /// <summary>
        /// An extension given without its dot is accepted when it equals one of the
        /// ClientImagesFormatEnum names, ignoring case. The upload filter and the formats
        /// RenderTexture lists thus come from the same enum, and an empty string never matches.
        /// </summary>
        private static bool IsClientImagesFormat(string extension)
            {
            foreach (string item in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                if (string.Equals(item, extension, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
            }
        #region BuildStoredProcedureParameterValues 构造记录集存储过程参数值集
        /// <summary>
        /// BuildStoredProcedureParameterValues 构造记录集存储过程参数值集
        /// </summary>
        public PortalHashTable BuildStoredProcedureParameterValues()
            {
            // The request comes from HttpContext.Current, so this method can run only while a
            // request is being handled. It checks the first upload, turns the posted fields into a
            // CSS string and an image path, and stores the outcome in mTexture, mCss and
            // mTextureName.
            HttpRequest objRequest = HttpContext.Current.Request;
            PortalHashTable objParameterValues = new PortalHashTable();
            #region 是否上传底纹
            // Only the first entry of Request.Files is examined, and only when it has a non-zero
            // ContentLength and a non-empty FileName. Any other case, including a form with no
            // file part, leaves objPostedFile null.
            HttpFileCollection objMultipleFiles = objRequest.Files;
            HttpPostedFile objPostedFile = null;
            string texturename = "";
            string csstext = "";

            if (objMultipleFiles != null)
                if (objMultipleFiles.Count > 0)
                    if (objMultipleFiles[0].ContentLength > 0 && objMultipleFiles[0].FileName != "")
                        objPostedFile = objMultipleFiles[0];
                    else
                        objPostedFile = null;
                else
                    objPostedFile = null;
            else
                objPostedFile = null;

            // The extension test strips the dot, so photo.JPG gives JPG, which passes if an enum
            // name equals it ignoring case. A file with no extension gives an empty string and is
            // rejected. A rejected file is then treated exactly as if none had been sent.
            if (objPostedFile != null && !IsClientImagesFormat(Path.GetExtension(objPostedFile.FileName).Replace(".", "")))
                objPostedFile = null;
            #endregion
            #region 网格式样
            // When neither repeat box is ticked, the declaration stays
            // background-repeat:no-repeat;. RenderGridUi reads that back as both boxes unticked.
            string backgroundRepeat = "background-repeat:no-repeat;";
            string repeatX = "";
            string repeatY = "";
            // A box counts as ticked only when the posted value, after null replacement, trimming
            // and lower-casing, equals on. That is the value browsers send for a checked box that
            // has no value attribute.
            if (CommonHelper.ReplaceNullString(objRequest.Form[string.Format("check{0}RepeatX", mGrid)]).Trim().ToLower() == ("on").Trim().ToLower())
                repeatX = "repeat-x";
            else
                repeatX = "";
            if (CommonHelper.ReplaceNullString(objRequest.Form[string.Format("check{0}RepeatY", mGrid)]).Trim().ToLower() == ("on").Trim().ToLower())
                repeatY = "repeat-y";
            else
                repeatY = "";
            if (repeatX.Trim().Length > 0 || repeatY.Trim().Length > 0)
                {
                // Both boxes ticked gives background-repeat:repeat-x repeat-y;. Only X gives
                // background-repeat:repeat-x;. Only Y gives background-repeat: repeat-y; because
                // Trim removes the outer space but not the one after the colon.
                backgroundRepeat = string.Format("background-repeat:{0} {1}", repeatX, repeatY);
                backgroundRepeat = string.Format("{0};", backgroundRepeat.Trim());
                }

            string backgroundPosition = "";
            string positionX = CommonHelper.ReplaceNullString(objRequest.Form[string.Format("radio{0}PositionX", mGrid)]).Trim().ToLower();
            string positionY = CommonHelper.ReplaceNullString(objRequest.Form[string.Format("radio{0}PositionY", mGrid)]).Trim().ToLower();
            // Any posted value other than the expected words for its group is replaced by an empty
            // string, so only left, center, right, top and bottom can reach the position
            // declaration.
            if (positionX != "left" && positionX != "center" && positionX != "right") positionX = "";
            if (positionY != "top" && positionY != "center" && positionY != "bottom") positionY = "";
            if (positionX.Trim().Length > 0 || positionY.Trim().Length > 0)
                {
                // Left and top give background-position:left top;. A lone horizontal word gives
                // background-position:left;, a lone vertical one gives background-position: top;,
                // and neither leaves the declaration empty.
                backgroundPosition = string.Format("background-position:{0} {1}", positionX, positionY);
                backgroundPosition = string.Format("{0};", backgroundPosition.Trim());
                }

            // Fixed attachment is the only alternative written. An unticked box leaves no
            // attachment declaration at all.
            string backgroundAttachment = "";
            if (CommonHelper.ReplaceNullString(objRequest.Form[string.Format("check{0}Attachment", mGrid)]).Trim().ToLower() == ("on").Trim().ToLower())
                backgroundAttachment = "background-attachment:fixed;";
            else
                backgroundAttachment = "";

            string opacity = "";
            // The opacity text is passed to ReplaceNullInt with 100 as its second argument, and
            // the resulting integer is treated as a percentage.
            int opacityValue = CommonHelper.ReplaceNullInt(CommonHelper.ReplaceNullString(objRequest.Form[string.Format("text{0}Opacity", mGrid)]), 100);
            // Dividing by 100.0 turns the percentage into a fraction for the standard and -moz-
            // properties, while the filter keeps the integer. So 57 yields
            // -moz-opacity:0.57;opacity:0.57;filter:alpha(opacity=57); and 100 yields opacity 1.
            opacity = string.Format("-moz-opacity:{0};opacity:{0};filter:alpha(opacity={1});", ((Double)(opacityValue / (double)100)).ToString(), opacityValue.ToString());

            // The four parts are joined with single spaces even when some are empty. With left and
            // top chosen, nothing ticked and 100 entered, the result is
            // background-repeat:no-repeat; background-position:left top;
            // -moz-opacity:1;opacity:1;filter:alpha(opacity=100); with a double space where the
            // attachment would be. The ;opacity sequence this produces is what the opacity search
            // in RenderGridUi looks for.
            csstext = string.Format("{0} {1} {2} {3}", backgroundRepeat, backgroundPosition, backgroundAttachment, opacity);

            // This default affects only the file naming below and later reads of Grid. The form
            // field names read above were already formed from the value Grid held on entry.
            if (mGrid.Trim() == "") mGrid = "PageTexture";
            // Each branch passes the upload's extension, without the dot, to the region's naming
            // helper and prefixes the logical folder. With no accepted file, or with a Grid name
            // that matches no branch, texturename stays empty.
            if (mGrid.Trim().ToLower() == "PageTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "LogoTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "LogoLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "LogoRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderLogoTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderLogoLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderLogoRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderLogoRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "MainMenuAreaTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "MainMenuAreaLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "MainMenuAreaRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.MainMenuAreaRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderMainMenuAreaRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderMainMenuAreaRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "BannerTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "BannerLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "BannerRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderBannerTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderBannerLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripUnderBannerRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripUnderBannerRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "BreadcrumbTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "BreadcrumbWithoutSideBarTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BreadcrumbWithoutSideBarTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "ContentAreaTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "ContentAreaWithoutSideBarTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaWithoutSideBarTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "SideBarAreaTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.SideBarAreaTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "ContentAreaLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "ContentAreaRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ContentAreaRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "PageBarTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "PageBarWithoutSideBarTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PageBarWithoutSideBarTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripAboveCopyrightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripAboveCopyrightLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "StripAboveCopyrightRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.StripAboveCopyrightRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "CopyrightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "CopyrightLeftTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightLeftTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";
            else if (mGrid.Trim().ToLower() == "CopyrightRightTexture".ToLower())
                if (objPostedFile != null)
                    texturename = string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightRightTextureNaming(Path.GetExtension(objPostedFile.FileName).Replace(".", "")));
                else
                    texturename = "";

            // The results are kept on the instance rather than in the returned table, so callers
            // read Texture, Css and TextureName after this call. mTexture and mCss are replaced on
            // every call, even when no file was sent.
            mTexture = objPostedFile;
            mCss = csstext;
            mTextureName = texturename;
            #endregion

            // objParameterValues is returned as it was created, with no entries added in this
            // method.
            return objParameterValues;
            }
        #endregion
        /// <summary>
        /// GridLayoutUI
        /// </summary>
        public void DataBind()
            {
            try
                {
                }
            catch (Exception exp)
                {
                throw exp;
                }
            }
        #endregion
        }
    }
