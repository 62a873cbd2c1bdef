/*
 * Builds the admin HTML panel for one page region's background texture, and turns that panel's
 * postback into an uploaded file choice and a CSS string. Render wraps RenderGridUi between header
 * and footer grids. RenderGridUi first calls RenderTexture, which checks disk for an existing
 * image in each supported format and sets the SaveOptionLinkTitle and SaveOptionUrl fields that
 * RenderGridUi reads afterwards. RenderGridUi also parses the region's stored CSS option to preset
 * its inputs. On postback, BuildStoredProcedureParameterValues reads those inputs plus the first
 * uploaded file and leaves its results in the Texture, Css and TextureName properties.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.Admin;

//Portal/BL/Admin/TextureUI.cs
namespace PortalComponent.UI.Admin.Element
{
	/// <summary>
	/// Methods share the fields below, so the order in which they run matters: rendering depends on
	/// RenderTexture filling the option fields, and the postback results exist only after
	/// BuildStoredProcedureParameterValues has run.
	/// </summary>
	public class TextureUI:PortalComponentBase
	{
		/// <summary>
		/// Set inside RenderTexture's region branch and read later by RenderGridUi; an empty URL
		/// hides the related-options table. Every loop pass assigns the same values for a given
		/// region, so the last pass decides nothing new.
		/// </summary>
		private string SaveOptionLinkTitle="";
		private string SaveOptionUrl="";
		/// <summary>
		/// Prefix joined straight onto generated file names with no separator added, so it needs
		/// its own trailing slash; "/images/" plus a generated name gives a path inside /images/.
		/// </summary>
		private string mClientImagesLogicalPath="";
		/// <summary>
		/// Region name, compared case-insensitively after trimming against the sixteen names tested
		/// in RenderTexture and BuildStoredProcedureParameterValues. It is also put untrimmed into
		/// form field names, resource keys and the stored option key. Both of those methods replace
		/// a blank value with "PageTexture".
		/// </summary>
		private string mGrid="";
		/// <summary>
		/// The first uploaded file if it passed the format check, otherwise null.
		/// </summary>
		private HttpPostedFile mTexture=null;
		/// <summary>
		/// CSS assembled from the posted repeat, position, attachment and opacity inputs; this is
		/// separate from the stored option that RenderGridUi reads to preset those inputs.
		/// </summary>
		private string mCss="";
		/// <summary>
		/// Logical path for the uploaded file, or empty when no usable file was posted or Grid
		/// matched no region.
		/// </summary>
		private string mTextureName="";

		public string ClientImagesLogicalPath {
			get {return mClientImagesLogicalPath;}
			set {mClientImagesLogicalPath=value;}
		}

		public string Grid {
			get {return mGrid;}
			set {mGrid=value;}
		}

		public HttpPostedFile Texture {
			get {return mTexture;}
			set {mTexture=value;}
		}

		public string Css {
			get {return mCss;}
			set {mCss=value;}
		}

		public string TextureName {
			get {return mTextureName;}
			set {mTextureName=value;}
		}

		/// <summary>
		/// Leaves every field at its empty default; Grid and ClientImagesLogicalPath need to be
		/// assigned before rendering or reading a postback.
		/// </summary>
		public TextureUI():base()
		{
		}

		/// <summary>
		/// Sets the inherited UserName, BaseUrl and ThisContextPage, which RenderTexture hands to
		/// each MaterialDeleteConfirm. Grid is not set here and must be assigned separately.
		/// </summary>
		public TextureUI(
			string pUserName,
			string pBaseUrl,
			string pThisContextPage,
			string pClientImagesLogicalPath
		):base()
		{
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;
			mClientImagesLogicalPath=pClientImagesLogicalPath;
		}

		/// <summary>
		/// Returns the whole panel as one HTML string. Grid should be set first, because the title
		/// and description resource keys use it here, before RenderTexture can default a blank
		/// value; with Grid "LogoTexture" the title key is
		/// "Menu_Xml_AdminTextureAdd_Title_LogoTexture".
		/// </summary>
		public string Render()
		{
			string returnStringValue="";
			PortalInput.PortalInput aPortalInput=new PortalInput.PortalInput();
			StringBuilder aStringBuilder=new StringBuilder("");
			// Anchor named UiBookmark; RenderTexture rewrites the fragment of most related-option
			// URLs to this same name.
			aStringBuilder.Append("<a name='UiBookmark' id='UiBookmark'></a>");

			PortalRoundCornerGrid aPortalRoundCornerGrid=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString(string.Format("Menu_Xml_AdminTextureAdd_Title_{0}",mGrid),"当前区域底纹"));
			aStringBuilder.Append(aPortalRoundCornerGrid.Render());

			aStringBuilder.AppendFormat("<table {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");
			aStringBuilder.Append("<tr>\n");
			// The grid body built by RenderGridUi goes into one table cell, added through
			// PortalInput and rendered straight into the string.
			aPortalInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>\n",CommonHelper.TableCellBorderWidthStyle("BLR"),RenderGridUi()));
			aStringBuilder.Append(aPortalInput.Render());
			aStringBuilder.Append("</tr>\n");
			aStringBuilder.Append("</table>\n");
			// The footer uses the matching description key, e.g.
			// "Menu_Xml_AdminTextureAdd_Description_LogoTexture".
			PortalRoundCornerGrid aPortalRoundCornerGrid1=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString(string.Format("Menu_Xml_AdminTextureAdd_Description_{0}",mGrid),"当前区域底纹描述"));
			aStringBuilder.Append(aPortalRoundCornerGrid1.Render());
			aStringBuilder.Append("<br/>\n");
			
			returnStringValue=aStringBuilder.ToString();

			return returnStringValue;
		}

		/// <summary>
		/// Lists every image already stored for the region, one block per supported format whose
		/// file exists, each with a delete link and a preview. As a side effect it sets
		/// SaveOptionLinkTitle and SaveOptionUrl and may rewrite mGrid, so RenderGridUi calls it
		/// before it checks SaveOptionUrl.
		/// </summary>
		private string RenderTexture()
		{
			StringBuilder aStringBuilder=new StringBuilder("");
			try
			{
				// Each enum member name doubles as a file extension; the same list drives
				// IsSupportedTextureFormat, so every format probed here is also one that can be
				// uploaded.
				string[] aStringArray=Enum.GetNames(typeof(ClientImagesFormatEnum));

				string aClientImagesLogicalPath="";
				string aClientImagesPhysicalPath="";
				string aOptionUrl="";
				// Matches the text after the last '#' up to the end, so "Page.aspx?a=1#Colors"
				// becomes "Page.aspx?a=1#UiBookmark"; a URL with no '#', or with nothing after it,
				// is left unchanged.
				string aRegexPattern=@"(?<=#)[^#]+$";
				string aDeleteOption="";
				
				// A blank region name falls back to PageTexture, and the field itself is
				// overwritten, so later reads of mGrid in this instance see the default.
				if(mGrid.Trim()=="")
				{
					mGrid="PageTexture";
				}

				// At most one block per format: a region with files on disk for two formats shows
				// two previews.
				foreach(string aClientImagesSupportedFormatString in aStringArray)
				{
					// Reset on each pass so that a path or delete markup from the previous format
					// never carries over; with an unknown region all three stay empty.
					aClientImagesLogicalPath="";
					aClientImagesPhysicalPath="";
					aDeleteOption="";

					// The branches differ only in the naming helper, the option title key and the
					// SaveOptionUrl key. The helper turns a format name into the region's file
					// name, which is joined to the logical directory for the existence check.
					if(mGrid.Trim().ToLower()=="PageTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageTextureNaming(aClientImagesSupportedFormatString));
						// This variable holds only the generated file name, without the directory
						// prefix; its name part without extension also forms the element ids
						// written below.
						aClientImagesPhysicalPath=CommonHelper.PageTextureNaming(aClientImagesSupportedFormatString);
						
						// The confirmation receives the directory and the bare file name
						// separately, together with the user and page context from the base class;
						// its markup is placed next to the preview.
						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageOption","页面布局选项");
						// The stored URL gets its fragment replaced by UiBookmark, see
						// aRegexPattern.
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBackgroundColor"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="LogoTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.LogoTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.LogoTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_LogoOption","Logo 区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["LogoWidth"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="StripUnderLogoTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderLogoTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.StripUnderLogoTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderLogoOption","Logo 下方条带区选项");
						// The four strip regions use their stored URL as is, without the
						// UiBookmark rewrite.
						SaveOptionUrl=(string)GlobalObject.SaveOptionUrl["StripUnderLogoHeight"];
					}
					else if(mGrid.Trim().ToLower()=="MainMenuAreaTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.MainMenuAreaTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.MainMenuAreaTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_MainMenuAreaOption","主菜单区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["MainMenuAreaHeight"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="StripUnderMainMenuAreaTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderMainMenuAreaTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.StripUnderMainMenuAreaTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderMainMenuAreaOption","主菜单下方条带区选项");
						SaveOptionUrl=(string)GlobalObject.SaveOptionUrl["StripUnderMainMenuHeight"];
					}
					else if(mGrid.Trim().ToLower()=="BannerTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BannerTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.BannerTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BannerOption","Banner 区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["BannerPosition"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="StripUnderBannerTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderBannerTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.StripUnderBannerTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripUnderBannerOption","Banner 下方条带区选项");
						SaveOptionUrl=(string)GlobalObject.SaveOptionUrl["StripUnderBannerHeight"];
					}
					else if(mGrid.Trim().ToLower()=="BreadcrumbTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BreadcrumbTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.BreadcrumbTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BreadcrumbOption","面包屑导航区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["BreadcrumbStyle"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="BreadcrumbWithoutSideBarTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BreadcrumbWithoutSideBarTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.BreadcrumbWithoutSideBarTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						// Regions share settings here: both breadcrumb variants point at
						// BreadcrumbStyle, the two content-area regions and the side-bar region at
						// ContentAreaHeight with the content-area title, and both page-bar
						// variants at PageBarStyle.
						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_BreadcrumbOption","面包屑导航区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["BreadcrumbStyle"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="ContentAreaTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.ContentAreaTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.ContentAreaTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption","内容区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="ContentAreaWithoutSideBarTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.ContentAreaWithoutSideBarTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.ContentAreaWithoutSideBarTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption","内容区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="SideBarAreaTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.SideBarAreaTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.SideBarAreaTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_ContentAreaOption","内容区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["ContentAreaHeight"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="PageBarTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageBarTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.PageBarTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageBarOption","页面工具条选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBarStyle"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="PageBarWithoutSideBarTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageBarWithoutSideBarTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.PageBarWithoutSideBarTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_PageBarOption","页面工具条选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["PageBarStyle"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					else if(mGrid.Trim().ToLower()=="StripAboveCopyrightTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripAboveCopyrightTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.StripAboveCopyrightTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_StripAboveCopyrightOption","版权区上方条带选项");
						SaveOptionUrl=(string)GlobalObject.SaveOptionUrl["StripAboveCopyrightHeight"];
					}
					else if(mGrid.Trim().ToLower()=="CopyrightTexture".ToLower())
					{
						aClientImagesLogicalPath=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.CopyrightTextureNaming(aClientImagesSupportedFormatString));
						aClientImagesPhysicalPath=CommonHelper.CopyrightTextureNaming(aClientImagesSupportedFormatString);

						MaterialDeleteConfirm aDeleteMaterial=new MaterialDeleteConfirm(UserName,BaseUrl,mClientImagesLogicalPath,ThisContextPage,aClientImagesPhysicalPath,true);
						aDeleteOption=aDeleteMaterial.Render();

						SaveOptionLinkTitle=CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_CopyrightOption","版权区选项");
						SaveOptionUrl=Regex.Replace((string)GlobalObject.SaveOptionUrl["CopyrightOffset"],aRegexPattern,"UiBookmark",RegexOptions.IgnoreCase);
					}
					
					// Output appears only for images that exist on disk once the logical path is
					// mapped to a physical one for the current request; a region with no stored
					// file renders nothing here.
					if(File.Exists(HttpContext.Current.Server.MapPath(aClientImagesLogicalPath)))
					{
						aStringBuilder.Append("<br/>");

						// Element ids combine the file name without extension, with '-' turned
						// into '_', and the format name, so a file "a-b" of format X yields
						// "diva_b_XTool". The link fades in "divMaterialDeleteConfirm_" plus the
						// same pair, which has to equal the id of an element present on the page.
						aStringBuilder.AppendFormat(
							"<div class='OverflowElementTool' id='div{0}_{1}Tool'><a class='GridNormal' href='javascript:ObjectFadein(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");' title='{2}'>{3}</a>{4}</div><div class='OverflowElement' id='div{0}_{1}'><div class='OverflowElementErrorMessage' id='div{0}_{1}ErrorMessage'>&nbsp;</div>{5}</div>"
							,Path.GetFileNameWithoutExtension(aClientImagesPhysicalPath).Replace("-","_")
							,aClientImagesSupportedFormatString
							,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteDescription","删除本素材"))
							,CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_Delete","删除")
							,aDeleteOption
							,CommonHelper.RenderClientImages(aClientImagesLogicalPath,false,false,"")
							);

						aStringBuilder.Append("<br/>");
					}
				}
			}
			catch(Exception exception)
			{
				// re-throw exception to the upper block
				throw exception;
			}
			// Empty when no file exists for any format or the region is unknown.
			return aStringBuilder.ToString();
		}

		/// <summary>
		/// Builds the grid body: the upload field, existing images, style inputs preset from the
		/// region's stored CSS option, and an optional related-options link. The parsing mirrors
		/// the format BuildStoredProcedureParameterValues writes, so a change to one side of that
		/// format needs the other changed to match.
		/// </summary>
		private string RenderGridUi()
		{
			StringBuilder aStringBuilder=new StringBuilder("");

			// The file input is named "file" + Grid + "Texture", e.g. "fileLogoTextureTexture" for
			// LogoTexture.
			aStringBuilder.AppendFormat("<input class='GridNormalFile' type='file' name='file{0}Texture' id='file{0}Texture' /><br/>\n",mGrid);
			// RenderTexture has to run before the SaveOptionUrl check further down, because it is
			// what assigns that field.
			aStringBuilder.AppendFormat("{0}<br/><br/>",RenderTexture());

			aStringBuilder.AppendFormat("<span><b>{0}</b></span>\n",CommonHelper.GetResourceString("Texture_UI_MultiCultureTexture_Css","底纹式样定义"));
			aStringBuilder.Append("<br/><br/>");
			
			aStringBuilder.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='4'");

			// Stored CSS for the region under the option key Grid + "Css", e.g. "LogoTextureCss".
			// The checks below only look for substrings and patterns, so any other text in the
			// option is ignored.
			string aCss=CommonHelper.GetOption(string.Format("{0}Css",mGrid));
			string aRepeatX="";
			string aRepeatY="";
			string aPositionXLeft="";
			string aPositionXCenter="";
			string aPositionXRight="";
			string aPositionYTop="";
			string aPositionYCenter="";
			string aPositionYBottom="";
			string aAttachment="";
			int aOpacity=100;

			// Plain substring tests: "no-repeat" contains neither "repeat-x" nor "repeat-y", so
			// the default written on save leaves both boxes clear, while
			// "background-repeat:repeat-x repeat-y;" ticks both.
			if(aCss.ToLower().IndexOf("repeat-x")!=-1)
			{
				aRepeatX="on";
			}

			if(aCss.ToLower().IndexOf("repeat-y")!=-1)
			{
				aRepeatY="on";
			}

			// The horizontal keyword must follow "position:" and be followed by whitespace, an
			// optional vertical keyword and ';'. For "background-position:right bottom;" only the
			// right test succeeds; "background-position:center center;" checks center here and on
			// the vertical axis.
			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*)left(?=\s+(?:top|center|bottom)*\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionXLeft="checked";
			}
			
			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*)center(?=\s+(?:top|center|bottom)*\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionXCenter="checked";
			}

			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*)right(?=\s+(?:top|center|bottom)*\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionXRight="checked";
			}

			// With no recognised horizontal keyword the left radio is preset, so the group always
			// has one checked button and posts a value.
			if(aPositionXLeft.Trim().Length==0 && aPositionXCenter.Trim().Length==0 && aPositionXRight.Trim().Length==0)
			{
				aPositionXLeft="checked";
			}

			// The vertical keyword must be the last word before ';', after "position:", any
			// horizontal keyword and at least one space; "background-position:left top;" checks
			// top.
			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*(?:left|center|right)*\s+)top(?=\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionYTop="checked";
			}
			
			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*(?:left|center|right)*\s+)center(?=\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionYCenter="checked";
			}

			if(Regex.IsMatch(aCss,@"(?<=position\s*\:\s*(?:left|center|right)*\s+)bottom(?=\s*\;)",RegexOptions.IgnoreCase))
			{
				aPositionYBottom="checked";
			}

			// Same fallback for the vertical group, which defaults to top.
			if(aPositionYTop.Trim().Length==0 && aPositionYCenter.Trim().Length==0 && aPositionYBottom.Trim().Length==0)
			{
				aPositionYTop="checked";
			}

			// Requires the full declaration including its ';', in the form the save step writes
			// it.
			if(Regex.IsMatch(aCss,@"background-attachment\s*\:\s*fixed\s*\;",RegexOptions.IgnoreCase))
			{
				aAttachment="on";
			}

			// The ';' before opacity makes this match the standard "opacity:" entry written by the
			// save step, not "-moz-opacity", which has '-' in front of it. The value is scaled to
			// a percentage and rounded to the nearest whole number. "0.5" gives 50, "1" gives 100,
			// and "0.29" gives 29.
			if(Regex.IsMatch(aCss,@"(?<=\s*\;\s*opacity\s*\:\s*)[0]*[\.]*\d+(?=\s*\;)",RegexOptions.IgnoreCase))
			{
				try
				{
					aOpacity=(int)Math.Round(double.Parse(Regex.Match(aCss,@"(?<=\s*\;\s*opacity\s*\:\s*)[0]*[\.]*\d+(?=\s*\;)",RegexOptions.IgnoreCase).Value)*100);
				}
				catch
				{
					// A match that is not a number, such as "0..5", which the pattern accepts,
					// ends up here and keeps full opacity.
					aOpacity=100;
				}
			}

			// One PortalInput is reused; each control is added and its Render output appended at
			// once, which places it in the table cell being written at that moment.
			PortalInput.PortalInput aPortalInput=new PortalInput.PortalInput();

			aStringBuilder.Append("<tr>");

			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>{1}</td>",CommonHelper.TableCellBorderWidthStyle("TL"),CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Repeat","重复："));
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>",CommonHelper.TableCellBorderWidthStyle("TLR"));
			// The checkbox name is Grid + "RepeatX" (likewise RepeatY and Attachment); the third
			// argument, "on" or empty, comes from the parsing above.
			aPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}RepeatX",mGrid),"",aRepeatX));
			aStringBuilder.Append(aPortalInput.Render());
			aStringBuilder.Append("repeat-x&nbsp;");
			aPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}RepeatY",mGrid),"",aRepeatY));
			aStringBuilder.Append(aPortalInput.Render());
			aStringBuilder.Append("repeat-y&nbsp;");
			aStringBuilder.Append("</td>");

			aStringBuilder.Append("</tr>");

			aStringBuilder.Append("<tr>");
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>{1}</td>",CommonHelper.TableCellBorderWidthStyle("TL"),CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_PositionX","水平位置："));
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>",CommonHelper.TableCellBorderWidthStyle("TLR"));
			// The radio groups are named "radio" + Grid + "PositionX" and "radio" + Grid +
			// "PositionY", the same names BuildStoredProcedureParameterValues reads; each button's
			// value is the CSS keyword written back on save.
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionXLeft' name='radio{0}PositionX' value='left' style='position:relative;top:2px;' {1} />",mGrid,aPositionXLeft);
			aStringBuilder.Append("left&nbsp;");
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionXCenter' name='radio{0}PositionX' value='center' style='position:relative;top:2px;' {1} />",mGrid,aPositionXCenter);
			aStringBuilder.Append("center&nbsp;");
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionXRight' name='radio{0}PositionX' value='right' style='position:relative;top:2px;' {1} />",mGrid,aPositionXRight);
			aStringBuilder.Append("right&nbsp;");
			aStringBuilder.Append("</td>");
			aStringBuilder.Append("</tr>");

			aStringBuilder.Append("<tr>");
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>{1}</td>",CommonHelper.TableCellBorderWidthStyle("TL"),CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_PositionY","垂直位置："));
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>",CommonHelper.TableCellBorderWidthStyle("TLR"));
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionYTop' name='radio{0}PositionY' value='top' style='position:relative;top:2px;' {1} />",mGrid,aPositionYTop);
			aStringBuilder.Append("top&nbsp;");
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionYCenter' name='radio{0}PositionY' value='center' style='position:relative;top:2px;' {1} />",mGrid,aPositionYCenter);
			aStringBuilder.Append("center&nbsp;");
			aStringBuilder.AppendFormat("<input type='radio' id='radio{0}PositionYBottom' name='radio{0}PositionY' value='bottom' style='position:relative;top:2px;' {1} />",mGrid,aPositionYBottom);
			aStringBuilder.Append("bottom&nbsp;");
			aStringBuilder.Append("</td>");
			aStringBuilder.Append("</tr>");

			aStringBuilder.Append("<tr>");
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>{1}</td>",CommonHelper.TableCellBorderWidthStyle("TL"),CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Attachment","固定："));
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>",CommonHelper.TableCellBorderWidthStyle("TLR"));
			aPortalInput.AddCheckBox(new PortalCheckBox(string.Format("{0}Attachment",mGrid),"",aAttachment));
			aStringBuilder.Append(aPortalInput.Render());
			aStringBuilder.Append("</td>");
			aStringBuilder.Append("</tr>");

			aStringBuilder.Append("<tr>");
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>{1}</td>",CommonHelper.TableCellBorderWidthStyle("TBL"),CommonHelper.GetResourceString("TextureUI_CS_MultiCultureTexture_Opacity","不透明度(%)："));
			aStringBuilder.AppendFormat("<td class='GridNormal' {0}>",CommonHelper.TableCellBorderWidthStyle("TBLR"));
			// The opacity box shows the percentage parsed above, or 100 when the stored CSS has no
			// usable opacity entry.
			aPortalInput.AddTextBox(new PortalTextBox(string.Format("{0}Opacity",mGrid),"GridNormalTextBox","",true,aOpacity.ToString()));
			aStringBuilder.Append(aPortalInput.Render());
			aStringBuilder.Append("</td>");
			aStringBuilder.Append("</tr>");

			aStringBuilder.Append("</table>");

			// Shown only when RenderTexture found a related-options URL for a known region.
			if(SaveOptionUrl.Trim().Length>0)
			{
				aStringBuilder.Append("<br/>");
				aStringBuilder.AppendFormat("<span><b>{0}</b></span>\n",CommonHelper.GetResourceString("Menu_Xml_AdminTextureAdd_Title_Option","相关选项"));
				aStringBuilder.Append("<br/><br/>");
				aStringBuilder.AppendFormat("<table {0}>","width='100%' border='0' cellspacing='0' cellpadding='20'");
				aStringBuilder.Append("<tr>");
				// The URL is HTML-escaped for the href, and the link opens in a new window.
				aStringBuilder.AppendFormat("<td class='GridNormal' {0}><a class='GridNormal' href='{1}' target='_blank'>{2}</a></td>",CommonHelper.TableCellBorderWidthStyle("TBRL"),CommonHelper.HtmlEscape(SaveOptionUrl),SaveOptionLinkTitle);
				aStringBuilder.Append("</tr>");
				aStringBuilder.Append("</table>");
			}

			return aStringBuilder.ToString();
		}

		/// <summary>
		/// Reads the postback for this region and stores three results: the usable uploaded file in
		/// Texture, the assembled style in Css and the target logical path in TextureName, which
		/// callers read after this call. Grid and ClientImagesLogicalPath should hold the values
		/// used when the form was rendered, since they build the field names and the path.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			HttpRequest request=HttpContext.Current.Request;
			PortalHashTable aPortalHashTable=new PortalHashTable();
			
			HttpFileCollection aHttpFileCollection=request.Files;
			HttpPostedFile aHttpPostedFile=null;
			string aTextureName="";
			string aCss="";

			// Only the first file in the request is considered, whatever its input name.
			if(aHttpFileCollection!=null && aHttpFileCollection.Count>0)
			{
				// A file is kept only if it has content, a name and an extension listed in
				// ClientImagesFormatEnum; case differences in the extension still pass.
				if(aHttpFileCollection[0].ContentLength>0 && aHttpFileCollection[0].FileName!="" && IsSupportedTextureFormat(aHttpFileCollection[0].FileName))
				{
					aHttpPostedFile=aHttpFileCollection[0];
				}
				else
				{
					aHttpPostedFile=null;
				}
			}
			else
			{
				aHttpPostedFile=null;
			}

			// Default when neither box is ticked. X alone gives "background-repeat:repeat-x;", Y
			// alone "background-repeat: repeat-y;" because Trim removes only the outer spaces, and
			// both give "background-repeat:repeat-x repeat-y;".
			string aBackgroundRepeatCss="background-repeat:no-repeat;";
			string aRepeatX="";
			string aRepeatY="";

			// A checkbox counts as ticked only when its posted value is "on", ignoring case and
			// surrounding spaces.
			if(CommonHelper.ReplaceNullString(request.Form[string.Format("check{0}RepeatX",mGrid)]).Trim().ToLower()=="on".Trim().ToLower())
			{
				aRepeatX="repeat-x";
			}
			else
			{
				aRepeatX="";
			}

			if(CommonHelper.ReplaceNullString(request.Form[string.Format("check{0}RepeatY",mGrid)]).Trim().ToLower()=="on".Trim().ToLower())
			{
				aRepeatY="repeat-y";
			}
			else
			{
				aRepeatY="";
			}

			if(aRepeatX.Trim().Length>0 || aRepeatY.Trim().Length>0)
			{
				aBackgroundRepeatCss=string.Format("background-repeat:{0} {1}",aRepeatX,aRepeatY);
				aBackgroundRepeatCss=string.Format("{0};",aBackgroundRepeatCss.Trim());
			}

			string aPositionCss="";
			// Posted radio values are trimmed and lowercased, then anything outside the three
			// keywords per axis is dropped below.
			string aPositionX=CommonHelper.ReplaceNullString(request.Form[string.Format("radio{0}PositionX",mGrid)]).Trim().ToLower();
			string aPositionY=CommonHelper.ReplaceNullString(request.Form[string.Format("radio{0}PositionY",mGrid)]).Trim().ToLower();

			// Only exact keywords survive, so posted text other than these never reaches the CSS.
			if(aPositionX!="left" && aPositionX!="center" && aPositionX!="right")
			{
				aPositionX="";
			}

			if(aPositionY!="top" && aPositionY!="center" && aPositionY!="bottom")
			{
				aPositionY="";
			}
			
			// Both empty means no position declaration at all. One empty still writes the other: X
			// "left" alone gives "background-position:left;", Y "top" alone gives
			// "background-position: top;".
			if(aPositionX.Trim().Length>0 || aPositionY.Trim().Length>0)
			{
				aPositionCss=string.Format("background-position:{0} {1}",aPositionX,aPositionY);
				aPositionCss=string.Format("{0};",aPositionCss.Trim());
			}

			string aAttachmentCss="";

			// The fixed attachment is written only when ticked; otherwise the CSS has no
			// attachment declaration.
			if(CommonHelper.ReplaceNullString(request.Form[string.Format("check{0}Attachment",mGrid)]).Trim().ToLower()=="on".Trim().ToLower())
			{
				aAttachmentCss="background-attachment:fixed;";
			}
			else
			{
				aAttachmentCss="";
			}

			string aOpacityCss="";
			// The posted percentage, with 100 passed to ReplaceNullInt as its fallback.
			int aOpacity=CommonHelper.ReplaceNullInt(CommonHelper.ReplaceNullString(request.Form[string.Format("text{0}Opacity",mGrid)]),100);
			
			// Writes the value three ways: as a fraction for -moz-opacity and opacity, and as the
			// percentage for the alpha filter. With 50 this gives
			// "-moz-opacity:0.5;opacity:0.5;filter:alpha(opacity=50);" when the current culture
			// uses '.' as its decimal separator.
			aOpacityCss=string.Format("-moz-opacity:{0};opacity:{0};filter:alpha(opacity={1});",((double)(aOpacity/100.0)).ToString(),aOpacity.ToString());

			// Parts are joined with single spaces, so an empty part leaves a double space. With
			// repeat-x, position right bottom, fixed and 50 the result is
			// "background-repeat:repeat-x; background-position:right bottom;
			// background-attachment:fixed;
			// -moz-opacity:0.5;opacity:0.5;filter:alpha(opacity=50);". If this is stored as the
			// region's option, RenderGridUi reads it back as right, bottom, fixed and 50.
			aCss=string.Format("{0} {1} {2} {3}"
							,aBackgroundRepeatCss
							,aPositionCss
							,aAttachmentCss
							,aOpacityCss
							);

			// Same blank-name fallback as in RenderTexture, applied before the naming helper is
			// chosen.
			if(mGrid.Trim()=="")
			{
				mGrid="PageTexture";
			}

			// 页面底纹
			if(mGrid.Trim().ToLower()=="PageTexture".ToLower())
			{
				// The target name is the region's naming helper applied to the upload's extension
				// without its dot, prefixed by the logical directory, so "back.jpg" passes "jpg".
				// With no usable file, or an unknown region, the name stays empty.
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// Logo 区底纹
			else if(mGrid.Trim().ToLower()=="LogoTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.LogoTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// Logo 下方条带区底纹
			else if(mGrid.Trim().ToLower()=="StripUnderLogoTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderLogoTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 主菜单区底纹
			else if(mGrid.Trim().ToLower()=="MainMenuAreaTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.MainMenuAreaTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 主菜单下方条带区底纹
			else if(mGrid.Trim().ToLower()=="StripUnderMainMenuAreaTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderMainMenuAreaTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// Banner 区底纹
			else if(mGrid.Trim().ToLower()=="BannerTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BannerTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// Banner 下方条带区底纹
			else if(mGrid.Trim().ToLower()=="StripUnderBannerTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripUnderBannerTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 面包屑导航区底纹
			else if(mGrid.Trim().ToLower()=="BreadcrumbTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BreadcrumbTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 面包屑导航无边栏区底纹
			else if(mGrid.Trim().ToLower()=="BreadcrumbWithoutSideBarTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.BreadcrumbWithoutSideBarTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 内容区底纹
			else if(mGrid.Trim().ToLower()=="ContentAreaTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.ContentAreaTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 内容区无边栏底纹
			else if(mGrid.Trim().ToLower()=="ContentAreaWithoutSideBarTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.ContentAreaWithoutSideBarTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 边栏区底纹
			else if(mGrid.Trim().ToLower()=="SideBarAreaTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.SideBarAreaTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 页面工具条区底纹
			else if(mGrid.Trim().ToLower()=="PageBarTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageBarTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 页面工具条无边栏区底纹
			else if(mGrid.Trim().ToLower()=="PageBarWithoutSideBarTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.PageBarWithoutSideBarTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 版权区上方条带底纹
			else if(mGrid.Trim().ToLower()=="StripAboveCopyrightTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.StripAboveCopyrightTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}
			// 版权底纹
			else if(mGrid.Trim().ToLower()=="CopyrightTexture".ToLower())
			{
				if(aHttpPostedFile!=null)
					aTextureName=string.Format("{0}{1}",mClientImagesLogicalPath,CommonHelper.CopyrightTextureNaming(Path.GetExtension(aHttpPostedFile.FileName).Replace(".","")));
				else
					aTextureName="";
			}

			// Results are published only here, so an exception earlier in this method leaves the
			// previous property values in place.
			mTexture=aHttpPostedFile;
			mCss=aCss;
			mTextureName=aTextureName;
			
			return aPortalHashTable;
		}

		/// <summary>
		/// Compares the extension, without its dot, ordinally and ignoring case against each enum
		/// member name. "photo.tar.gz" tests only "gz"; a name with no extension gives an empty
		/// string, which no member name equals, so the result is false.
		/// </summary>
		private static bool IsSupportedTextureFormat(string pFileName)
		{
			string aExtension=Path.GetExtension(pFileName).Replace(".","");
			foreach(string aFormat in Enum.GetNames(typeof(ClientImagesFormatEnum)))
			{
				if(string.Compare(aFormat,aExtension,StringComparison.OrdinalIgnoreCase)==0)
				{
					return true;
				}
			}
			return false;
		}

		public void DataBind()
		{
			try
			{

			}
			catch(Exception exception)
			{
				// re-throw exception to the upper block
				throw exception;
			}
		}
	}
}
