/*
 * Finds resource reference tokens in a block of page content and replaces each one with HTML, CSS
 * and JavaScript that show a gallery of matching resource files. ResolveResourceReference runs the
 * token pattern over Content and hands each match to ResourceReferenceMatchEvaluator. The
 * evaluator parses the token's options, queries the database by tag or by file name, and calls
 * RenderResourceThumbnail once for every returned file that exists on disk. It then adds the
 * shared overlay, styles and script for that token. A counter on ParentKnowledgeGet is shared
 * across tokens and suffixes every element id, CSS class and script function, so several galleries
 * can sit on one page without clashing; it must be set before resolving.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

using PortalComponent;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;
using PortalComponent.UI.Menu;

namespace PortalComponent.UI
{
  /// <example>
  /// ResourceReference resourceReference=new ResourceReference(this.Page.User.Identity.Name,CommonHelper.GetOption("BaseUrl"),CommonHelper.GetOption("ImagesStorageLogicalPath"),CommonHelper.GetOption("ResourceStorageLogicalPath"),portalPage.Menu,"[%rt(protocol)(5):d:/(5):%][%rt(html)(10):d:/(10):o:ns:r:%][%rf(archive.rar)(15):d:/(15):o:ns:r:%][%rt(missing)(500):d:/(500):o:ns:r:%]");
  /// string content=resourceReference.ResolveResourceReference();
  /// </example>
  public class ResourceReference: PortalComponentBase
  {
    /// <summary>
    /// This class only ever sets this to true, from ResolveResourceReference, once the content
    /// holds at least one token; it stays false when nothing matched.
    /// </summary>
    public bool ResourceReferenceExists=false;

    /// <summary>
    /// Supplies the shared ResourceReferenceCounter that the evaluator increments for every token.
    /// If it is null, the increment throws inside the evaluator's try, and that token is left in
    /// the output unchanged.
    /// </summary>
    public KnowledgeGet ParentKnowledgeGet=null;
    
    public string ClientImagesLogicalPath{get{return mClientImagesLogicalPath;}set{mClientImagesLogicalPath=value;}}
    /// <summary>
    /// Root path that the :d(...) subdirectory is appended to. With "/Resource/" and :d(photos),
    /// the search directory becomes "/Resource/photos/"; without a :d option this root is searched
    /// as it is.
    /// </summary>
    public string ResourceLogicalPath{get{return mResourceLogicalPath;}set{mResourceLogicalPath=value;}}
    /// <summary>
    /// Read while rendering for ActivePageMenu.jQuery and ActivePageMenuName, so it has to be set
    /// before any token returns rows.
    /// </summary>
    public PortalComponent.UI.Menu.Menu Menu{get{return mMenu;}set{mMenu=value;}}
    /// <summary>
    /// Input text for ResolveResourceReference, which overwrites it with the resolved text. A
    /// second call therefore sees tokens that have already been replaced.
    /// </summary>
    public string Content{get{return mContent;}set{mContent=value;}}

    private string mClientImagesLogicalPath="";
    private string mResourceLogicalPath="";
    private PortalComponent.UI.Menu.Menu mMenu=null;
    private string mContent="";
    
    /// <summary>
    /// Leaves every value at its default, so the properties, UserName, BaseUrl and
    /// ParentKnowledgeGet have to be assigned before resolving.
    /// </summary>
    public ResourceReference()
    {
    }

    /// <summary>
    /// UserName and BaseUrl are inherited from PortalComponentBase. UserName becomes the "User"
    /// parameter of the stored procedures, and BaseUrl prefixes the script, image and admin page
    /// URLs.
    /// </summary>
    public ResourceReference(string pUserName,string pBaseUrl,string pClientImagesLogicalPath,string pResourceLogicalPath,PortalComponent.UI.Menu.Menu pMenu,string pContent)
    {
      UserName=pUserName;
      BaseUrl=pBaseUrl;
      mClientImagesLogicalPath=pClientImagesLogicalPath;
      mResourceLogicalPath=pResourceLogicalPath;
      mMenu=pMenu;
      mContent=pContent;
    }
   
    public string ResolveResourceReference()
    {
      // Starts from the unchanged content, so the caller gets the original text back if the
      // pattern finds nothing.
      string resolveResourceReference=mContent;
      
      try
      {
        // A token is "[%r", then t (tag) or f (file name), a parenthesised keyword, a
        // parenthesised count, a colon, and option text up to "%]". The option text itself may not
        // contain '%'. Matching ignores case, for example
        // [%rf(Key.gif)(30):ds(photos):o(dd):r(lpn):s(100,80):m(10,10):b(2,#ccc,#f00):ns(#333,#666):t(#00f,#f00)%].
        Regex regexResourceReference=new Regex(@"\[\%r[tf]\([^\)]*\)\(\d+\)\:[^\%]+\%\]",RegexOptions.IgnoreCase);
        if (regexResourceReference.IsMatch(mContent))
        {
          // Replace calls the evaluator once per token, in order of appearance. Each call bumps
          // the shared counter, so every gallery's ids and function names get their own suffix.
          mContent=regexResourceReference.Replace(mContent,ResourceReferenceMatchEvaluator);
          ResourceReferenceExists=true;
        }
      
        resolveResourceReference=mContent;
      }
      catch
      {
        // If Replace throws, mContent has not been reassigned, so the original content is
        // returned.
        resolveResourceReference=mContent;
      }
    
      return resolveResourceReference;
    }

    //[%rf(Key.gif)(30):d:/(15):ob:n:n:%]
    private string ResourceReferenceMatchEvaluator(Match match)
    {
      // Default result: if any step below throws, the empty catch lets the token text come back,
      // and it stays visible in the page.
      string resourceReferenceMatch=match.Value;

      try
      {
        // Incremented before any output is built. The new value is the suffix of every id, class
        // and function name this token emits.
        ParentKnowledgeGet.ResourceReferenceCounter++;

        StringBuilder sb=new StringBuilder("");
        
        // other options
        Regex rgxTag=new Regex(@"\[\%rt",RegexOptions.IgnoreCase);
        Regex rgxFileName=new Regex(@"\[\%rf",RegexOptions.IgnoreCase);
        Regex rgxTagTag=new Regex(@"(?<=\[\%rt\()[^\)]*(?=\))",RegexOptions.IgnoreCase);
        Regex rgxFileNameFileName=new Regex(@"(?<=\[\%rf\()[^\)]*(?=\))",RegexOptions.IgnoreCase);
        // Picks the count from the second parenthesis group, 30 in the example token. It becomes
        // PageSize, so only that many rows come back.
        Regex rgxTopN=new Regex(@"(?<=\[\%r[tf]\([^\)]*\)\()\d+(?=\))",RegexOptions.IgnoreCase);
        // The lookbehind accepts both ":d(" and ":ds(", and the lazy match stops at the first ")"
        // that is followed by ":". With ":ds(photos):" it yields "photos".
        Regex rgxSubDirectory=new Regex(@"(?<=\:d[s]*\()[\s\S]*?(?=\)\:)",RegexOptions.IgnoreCase);
        Regex rgxSubDirectoryY=new Regex(@"\:ds\(",RegexOptions.IgnoreCase);
        // The o option is two letters: a sort field n, d or s, then a direction a or d. It must be
        // followed by "):". In ":o(dd):" the field is "d", which maps to FileDate, and the
        // direction is "d", which maps to DESC.
        Regex rgxOrderBy=new Regex(@"(?<=\:o\()[nds](?=[ad]\)\:)",RegexOptions.IgnoreCase);
        Regex rgxOrderByOrder=new Regex(@"(?<=\:o\([nds])[ad](?=\)\:)",RegexOptions.IgnoreCase);
        // Collects the render letters l, i, d, e, p, n, s, o and t in any order. Each letter is
        // then tested on its own below.
        Regex rgxRender=new Regex(@"(?<=\:r\()[lidepnsot]*(?=\)\:)",RegexOptions.IgnoreCase);
        Regex rgxWidthPadding=new Regex(@"(?<=\:s\()\d+(?=\,\d+\)\:)",RegexOptions.IgnoreCase);
        Regex rgxHeightPadding=new Regex(@"(?<=\:s\(\d+\,)\d+(?=\)\:)",RegexOptions.IgnoreCase);
        Regex rgxHorizontalMargin=new Regex(@"(?<=\:m\()\d+(?=\,\d+\)\:)",RegexOptions.IgnoreCase);
        Regex rgxVerticalMargin=new Regex(@"(?<=\:m\(\d+\,)\d+(?=\)\:)",RegexOptions.IgnoreCase);
        // The b option is three values: width, normal border colour, and hover border colour. With
        // b(2,#ccc,#f00), the thumbnail border is 2px #ccc and turns #f00 on hover.
        Regex rgxBorderWidth=new Regex(@"(?<=\:b\()\d+(?=\,[^\,]+\,[^\)]+\)\:)",RegexOptions.IgnoreCase);
        Regex rgxBorderColor=new Regex(@"(?<=\:b\(\d+\,)[^\,]+(?=\,[^\)]+\)\:)",RegexOptions.IgnoreCase);
        Regex rgxNameStyleColor=new Regex(@"(?<=\:b\(\d+\,[^\,]+\,)[^\)]+(?=\)\:)",RegexOptions.IgnoreCase);
        // The ns option gives two colours. The first colours the name box text and the second
        // colours the summary text, as the style block below shows.
        Regex rgxNameStyleBackgoundColor=new Regex(@"(?<=\:ns\()[^\,]+(?=\,[^\)]+\)\:)",RegexOptions.IgnoreCase);
        Regex rgxNameStyleBackgoundColorColor=new Regex(@"(?<=\:ns\([^\,]+\,)[^\)]+(?=\)\:)",RegexOptions.IgnoreCase);
        // Unlike the other options, t must be the last one, because its lookahead requires ")%]"
        // right after it. With t(#00f,#f00), tool links are #00f and turn #f00 on hover.
        Regex rgxToolTypeFont=new Regex(@"(?<=\:t\()[^\,]+(?=\,[^\)]+\)\%\])",RegexOptions.IgnoreCase);
        Regex rgxToolTypeFontHover=new Regex(@"(?<=\:t\([^\,]+\,)[^\)]+(?=\)\%\])",RegexOptions.IgnoreCase);
        
        bool isStartWithTag=rgxTag.IsMatch(resourceReferenceMatch);
        bool isStartWithFileName=rgxFileName.IsMatch(resourceReferenceMatch);
        int topN=CommonHelper.ReplaceNullInt(rgxTopN.Match(resourceReferenceMatch).Value,4);
        string searchDirectory="";
        // An empty or blank subdirectory leaves searchDirectory at the resource root. Otherwise
        // the subdirectory is trimmed of '/' by PathTrim and closed with a single '/'.
        string subDirectory=rgxSubDirectory.Match(resourceReferenceMatch).Value.Trim();
        if (subDirectory.Trim().Length>0)
          searchDirectory=string.Format("{0}{1}/",mResourceLogicalPath,CommonHelper.PathTrim(subDirectory,"/"));
        else
          searchDirectory=mResourceLogicalPath;
        // Subdirectories are searched only when the option is written ":ds(". A plain ":d("
        // searches the named directory alone.
        bool includeSubdirectory=rgxSubDirectoryY.IsMatch(resourceReferenceMatch);
        string orderBy=rgxOrderBy.Match(resourceReferenceMatch).Value;
        string orderByOrder=rgxOrderByOrder.Match(resourceReferenceMatch).Value;
        // An absent or unknown sort letter falls back to FileName. An unknown direction falls back
        // to ASC, so a token with no o option sorts by name ascending.
        if (orderBy.Trim().ToLower()=="n")
          orderBy="FileName";
        else if (orderBy.Trim().ToLower()=="d")
          orderBy="FileDate";
        else if (orderBy.Trim().ToLower()=="s")
          orderBy="FileScore";
        else
          orderBy="FileName";
        if (orderByOrder.Trim().ToLower()=="a")
          orderByOrder="ASC";
        else if (orderByOrder.Trim().ToLower()=="d")
          orderByOrder="DESC";
        else
          orderByOrder="ASC";
        // If there is no r option, render is empty and every flag below is false. The tiles then
        // show only the bare thumbnail with its hover overlay.
        string render=rgxRender.Match(resourceReferenceMatch).Value;
        bool renderLightboxView=Regex.IsMatch(render,"l",RegexOptions.IgnoreCase);
        bool renderInfo=Regex.IsMatch(render,"i",RegexOptions.IgnoreCase);
        bool renderDownload=Regex.IsMatch(render,"d",RegexOptions.IgnoreCase);
        bool renderEmbed=Regex.IsMatch(render,"e",RegexOptions.IgnoreCase);
        bool renderPreview=Regex.IsMatch(render,"p",RegexOptions.IgnoreCase);
        bool renderName=Regex.IsMatch(render,"n",RegexOptions.IgnoreCase);
        bool renderSummary=Regex.IsMatch(render,"s",RegexOptions.IgnoreCase);
        bool renderSummaryOverThumb=Regex.IsMatch(render,"o",RegexOptions.IgnoreCase);
        bool renderTool=Regex.IsMatch(render,"t",RegexOptions.IgnoreCase);
        // Absent s, m and b options fall back to 120x120 thumbnails, 30px margins and a 1px
        // border. The colour options have no fallback and stay empty strings.
        int renderWidthPadding=CommonHelper.ReplaceNullInt(rgxWidthPadding.Match(resourceReferenceMatch).Value,120);
        int renderHeightPadding=CommonHelper.ReplaceNullInt(rgxHeightPadding.Match(resourceReferenceMatch).Value,120);
        int renderHorizontalMargin=CommonHelper.ReplaceNullInt(rgxHorizontalMargin.Match(resourceReferenceMatch).Value,30);
        int renderVerticalMargin=CommonHelper.ReplaceNullInt(rgxVerticalMargin.Match(resourceReferenceMatch).Value,30);
        int renderBorderWidth=CommonHelper.ReplaceNullInt(rgxBorderWidth.Match(resourceReferenceMatch).Value,1);
        string renderBorderColor=rgxBorderColor.Match(resourceReferenceMatch).Value;
        string renderNameStyleColor=rgxNameStyleColor.Match(resourceReferenceMatch).Value;
        string renderNameStyleBackgoundColor=rgxNameStyleBackgoundColor.Match(resourceReferenceMatch).Value;
        string renderNameStyleBackgoundColorColor=rgxNameStyleBackgoundColorColor.Match(resourceReferenceMatch).Value;
        string renderToolTypeFont=rgxToolTypeFont.Match(resourceReferenceMatch).Value;
        string renderToolTypeFontHover=rgxToolTypeFontHover.Match(resourceReferenceMatch).Value;

        DataTable resourcesDataTable=null;
        // Both branches send the same parameters to a different stored procedure. The only
        // difference is whether the keyword goes in as Tag or as FileName. CurrentPage is fixed at
        // 1, so the result is the first topN rows.
        if (isStartWithTag)
        {
          string tag=rgxTagTag.Match(resourceReferenceMatch).Value;
          ExecuteStoredProcedure executeStoredProcedureResourcesQueryByTag=null;
          PortalHashTable htInResourcesQueryByTag=new PortalHashTable("User",UserName);
          htInResourcesQueryByTag.Add("Tag",tag);
          htInResourcesQueryByTag.Add("SearchDirectory",searchDirectory);
          htInResourcesQueryByTag.Add("IncludeSubdirectory",includeSubdirectory);
          htInResourcesQueryByTag.Add("OrderBy",orderBy);
          htInResourcesQueryByTag.Add("OrderByOrder",orderByOrder);
          htInResourcesQueryByTag.Add("PageSize",topN);
          htInResourcesQueryByTag.Add("CurrentPage",1);
          executeStoredProcedureResourcesQueryByTag=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByTag",htInResourcesQueryByTag);
          resourcesDataTable=(DataTable)executeStoredProcedureResourcesQueryByTag.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
        }
        else
        {
          string fileName=rgxFileNameFileName.Match(resourceReferenceMatch).Value;
          ExecuteStoredProcedure executeStoredProcedureResourcesQueryByFileName=null;
          PortalHashTable htInResourcesQueryByFileName=new PortalHashTable("User",UserName);
          htInResourcesQueryByFileName.Add("FileName",fileName);
          htInResourcesQueryByFileName.Add("SearchDirectory",searchDirectory);
          htInResourcesQueryByFileName.Add("IncludeSubdirectory",includeSubdirectory);
          htInResourcesQueryByFileName.Add("OrderBy",orderBy);
          htInResourcesQueryByFileName.Add("OrderByOrder",orderByOrder);
          htInResourcesQueryByFileName.Add("PageSize",topN);
          htInResourcesQueryByFileName.Add("CurrentPage",1);
          executeStoredProcedureResourcesQueryByFileName=new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"ResourcesQueryByFileName",htInResourcesQueryByFileName);
          resourcesDataTable=(DataTable)executeStoredProcedureResourcesQueryByFileName.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
        }

        // renderer
        int rendererCounter=0;
        // When the query gives no table or no rows, sb stays empty and the token is replaced by an
        // empty string, not left in place.
        if (resourcesDataTable!=null && resourcesDataTable.Rows.Count>0)
        {
          foreach (DataRow resourcesDataRow in resourcesDataTable.Rows)
          {
            rendererCounter++;
            
            string resourceLogicalPath=CommonHelper.ReplaceNullString(resourcesDataRow["LogicalPath"].ToString());
            string resourceTitle=CommonHelper.ReplaceNullString(resourcesDataRow["Title"].ToString());
            string resourceSummary=CommonHelper.ReplaceNullString(resourcesDataRow["Summary"].ToString());
            
            // A row is skipped silently when its logical path does not map to an existing file, so
            // a gallery can show fewer tiles than topN.
            if (File.Exists(HttpContext.Current.Server.MapPath(resourceLogicalPath)))
            {
              ResourceSearchTypeEnum resourceSearchType=ResourceSearchTypeEnum.FileName;
              string keyword="";
              // The keyword and search type are passed through to the view URL, so the resource
              // page can rebuild the same search.
              if (isStartWithTag)
              {
                resourceSearchType=ResourceSearchTypeEnum.Tag;
                keyword=rgxTagTag.Match(resourceReferenceMatch).Value;
              }
              else
              {
                resourceSearchType=ResourceSearchTypeEnum.FileName;
                keyword=rgxFileNameFileName.Match(resourceReferenceMatch).Value;
              }
              bool hidden=CommonHelper.ReplaceNullBool(resourcesDataRow["Hidden"].ToString(),false);
              int approved=0;
              // When the ResourceApprove option is "true", a row without a parsable Approved value
              // counts as 0, which means unapproved. Otherwise it counts as 1. The hidden/approval
              // border in RenderResourceThumbnail depends on this.
              if (CommonHelper.GetOption("ResourceApprove").Trim().ToLower()=="true")
                approved=CommonHelper.ReplaceNullInt(resourcesDataRow["Approved"].ToString(),0);
              else
                approved=CommonHelper.ReplaceNullInt(resourcesDataRow["Approved"].ToString(),1);
              int fileScore=CommonHelper.ReplaceNullInt(resourcesDataRow["Score"].ToString(),0);
              DateTime fileDate=CommonHelper.ReplaceNullDateTime(resourcesDataRow["FileDate"].ToString());
              int dimensionWidth=CommonHelper.ReplaceNullInt(resourcesDataRow["DimensionWidth"].ToString());
              int dimensionHeight=CommonHelper.ReplaceNullInt(resourcesDataRow["DimensionHeight"].ToString());
              long fileSize=CommonHelper.ReplaceNullLong(resourcesDataRow["FileSize"].ToString());
              
              // Each resource is a left-floated tile. The m option sets its right and bottom
              // margins, 10px each with m(10,10).
              sb.AppendFormat("<div style='float:left;margin-right:{0}px;margin-bottom:{1}px;'> \n",renderHorizontalMargin,renderVerticalMargin);
              sb.AppendFormat("{0}",this.RenderResourceThumbnail(resourceLogicalPath,resourceTitle,resourceSummary,renderLightboxView,renderInfo,renderDownload,renderEmbed,keyword,resourceSearchType,searchDirectory,includeSubdirectory,orderBy,orderByOrder,hidden,approved,fileScore,topN,renderName,renderSummary,renderSummaryOverThumb,renderTool,fileDate,dimensionWidth,dimensionHeight,fileSize));
              sb.Append("</div> \n\n");
            }
          }
          
          // One overlay div per token, emitted after all tiles and shared by them. ShowTag moves
          // it over whichever thumbnail is hovered and fills it with that resource's details.
          sb.AppendFormat("<div id='divTag_{0}' style='position:absolute;z-index:8001;background-color:#000000;color:#ffffff;-moz-opacity:0.3;opacity:.30;filter:alpha(opacity=30);display:none;cursor:pointer;overflow:hidden;text-align:center;line-height:20px;' onmouseover='javascript:KeepTag_{0}();KeepPreview_{0}();' onmouseout='javascript:HideTag_{0}();HidePreview_{0}();'></div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          // The preview box and hidden URL field exist only with the p render flag. Otherwise the
          // stub functions emitted further down keep the tiles' event handlers callable.
          if (renderPreview)
          {
            sb.AppendFormat("<div id='divPreview_{0}' style='position:absolute;z-index:8000;display:none;border:solid 1px #000000;background-color:#ffffff;padding:5px;padding-bottom:80px;' onmouseover='javascript:KeepPreview_{0}();' onmouseout='javascript:HidePreview_{0}();'><img id='imgPreview_{0}' src='' onmouseover='javascript:KeepPreview_{0}();' onmouseout='javascript:HidePreview_{0}();' onclick='javascript:ResourceShow_{0}(GetViewResourceUrl_{0}());' style='cursor:pointer;' /></div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.AppendFormat("<input type='hidden' id='hiddenViewResourceUrl_{0}' name='hiddenViewResourceUrl_{0}' value='' />",this.ParentKnowledgeGet.ResourceReferenceCounter);
          }
          // Width of the read-only name box, chosen to line up with the bordered thumbnail. With
          // the 120px default and a 1px border, 120+1+1-2 gives 120px.
          int txtWidth=renderWidthPadding+renderBorderWidth+renderBorderWidth-2;
          sb.Append("<style type='text/css'> \n");
          // The hover class uses the third b() value as its border colour, so the thumbnail border
          // changes colour when the mouse is over it.
          sb.AppendFormat("img.SR_Thumb_{0}{{width:{1}px;height:{2}px;border:solid {3}px {4}; }} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderWidthPadding,renderHeightPadding,renderBorderWidth,renderBorderColor);
          sb.AppendFormat("img.SR_Thumb_Hover_{0}{{width:{1}px;height:{2}px;border:solid {3}px {4}; }} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderWidthPadding,renderHeightPadding,renderBorderWidth,renderNameStyleColor);
          sb.AppendFormat("input.SR_Resource_Name_{0}{{width:{1}px;height:18px;border:solid 1px {2};color:{3}; }} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,txtWidth,renderBorderColor,renderNameStyleBackgoundColor);
          sb.AppendFormat("div.SR_Resource_Summary_{0}{{color:{1};}} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderNameStyleBackgoundColorColor);
          sb.AppendFormat("div.SR_Resource_Tool_{0}{{color:{1};}} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderToolTypeFont);
          sb.AppendFormat("a.SR_Resource_Tool_{0}:link{{color:{1};}} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderToolTypeFont);
          sb.AppendFormat("a.SR_Resource_Tool_{0}:visited{{color:{1};}} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderToolTypeFont);
          sb.AppendFormat("a.SR_Resource_Tool_{0}:hover{{color:{1};}} \n",this.ParentKnowledgeGet.ResourceReferenceCounter,renderToolTypeFontHover);
          sb.Append("</style> \n");
          
          // The jQuery script tag is added only when the active page menu does not flag jQuery and
          // the shared counter reads zero. The generated script below uses $(...) for the overlay
          // and the lightbox frame.
          if (!mMenu.ActivePageMenu.jQuery && this.ParentKnowledgeGet.ResourceReferenceCounter==0)
          {
            sb.Append("\n\n");
            sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",this.BaseUrl);
          }
          
          sb.Append("\n\n");
          sb.Append("<script type='text/javascript'> \n");
          sb.Append("<!-- <![CDATA[ \n");
          // With the l flag, the resource page opens in the page's #iFrameLightbox. Without it,
          // the resource page opens in an 800x600 popup window.
          if (renderLightboxView)
          {
            sb.AppendFormat("function ResourceShow_{0}(ModifyResourceUrl) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
            sb.Append("LightboxOn(true); \n");
            sb.Append("}\n");
          }
          else
          {
            sb.AppendFormat("function ResourceShow_{0}(ModifyResourceUrl) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("window.open(ModifyResourceUrl,\"_blank\",\"width=800,height=600,location=yes,menubar=no,resizable=no,scrollbars=yes,status=no,titlebar=no,toolbar=no\"); \n");
            sb.Append("}\n");
          }

          // Remembers the highlighted thumbnail, so hovering a new one restores the old one's
          // normal class first. HideTag and KeepTag also act on it.
          sb.AppendFormat("var lastActiveThumb_{0}=null; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);

          sb.AppendFormat("function ShowTag_{0}(tag,object) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("{\n");
          sb.AppendFormat("if (lastActiveThumb_{0}!=null) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("{\n");
          sb.AppendFormat("lastActiveThumb_{0}.className='Thumbnail SR_Thumb_{0}'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("}\n");
          sb.AppendFormat("$('#divTag_{0}').html(tag); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.AppendFormat("var oDivTag=document.getElementById('divTag_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          // Places the overlay over the lower half of the thumbnail, inside its border. For a
          // 120x120 image with a 1px border, it is 118px wide and 60px tall, and its top is 60+1-1
          // px below the image's top.
          sb.AppendFormat("oDivTag.style.left=FindAbsolutePositionX(object) + {0} + 2 + 'px'; \n",renderBorderWidth);
          sb.AppendFormat("oDivTag.style.top=FindAbsolutePositionY(object) + object.height/2 + {0} - 1 + 'px'; \n",renderBorderWidth);
          sb.Append("oDivTag.style.width=object.width - 2 + 'px'; \n");
          sb.Append("oDivTag.style.height=object.height/2 + 'px'; \n");
          sb.Append("oDivTag.style.display='block'; \n");
          sb.AppendFormat("object.className='ThumbnailHover SR_Thumb_Hover_{0}'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.AppendFormat("lastActiveThumb_{0}=object; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("}\n");
          
          sb.AppendFormat("function HideTag_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("{\n");
          sb.AppendFormat("lastActiveThumb_{0}.className='Thumbnail SR_Thumb_{0}'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.AppendFormat("document.getElementById('divTag_{0}').style.display='none'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("}\n");
          
          sb.AppendFormat("function KeepTag_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("{\n");
          sb.AppendFormat("document.getElementById('divTag_{0}').style.display='block'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.AppendFormat("lastActiveThumb_{0}.className='ThumbnailHover SR_Thumb_Hover_{0}'; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
          sb.Append("}\n");
          
          if (renderPreview)
          {
            sb.AppendFormat("function ShowPreview_{0}(preview,object) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.AppendFormat("var oImgPreview=document.getElementById('imgPreview_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.AppendFormat("var oDivPreview=document.getElementById('divPreview_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("oImgPreview.src=preview; \n");
            // Centres the preview over the thumbnail. A 300px-wide preview over a 120px thumbnail
            // is shifted round((300-120)/2) = 90px to the left.
            sb.Append("oDivPreview.style.left=FindAbsolutePositionX(object) - Math.round((oImgPreview.width-object.width)/2) + 'px'; \n");
            sb.Append("oDivPreview.style.top=FindAbsolutePositionY(object) - Math.round((oImgPreview.height-object.height)/2) + 'px'; \n");
            sb.Append("oDivPreview.style.display='block'; \n");
            sb.Append("}\n");
            
            sb.AppendFormat("function HidePreview_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.AppendFormat("var oDivTag=document.getElementById('divTag_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.AppendFormat("var oDivPreview=document.getElementById('divPreview_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("oDivPreview.style.display='none'; \n");
            sb.Append("oDivTag.style.display='none'; \n");
            sb.Append("}\n");
            
            // Keeps the preview open while the mouse is over it and moves the overlay into the
            // preview's bottom strip. The strip is 72px high and sits 11px below the image; the
            // 80px bottom padding of divPreview leaves room for it.
            sb.AppendFormat("function KeepPreview_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.AppendFormat("var oDivTag=document.getElementById('divTag_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.AppendFormat("var oDivPreview=document.getElementById('divPreview_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.AppendFormat("var oImgPreview=document.getElementById('imgPreview_{0}'); \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("oDivPreview.style.display='block'; \n");
            sb.Append("oDivTag.style.left=FindAbsolutePositionX(oDivPreview) + 6 + 'px'; \n");
            sb.Append("oDivTag.style.top=FindAbsolutePositionY(oDivPreview) + oImgPreview.height + 11 + 'px'; \n");
            sb.Append("oDivTag.style.width=oImgPreview.width + 'px'; \n");
            sb.Append("oDivTag.style.height= '72px'; \n");
            sb.Append("oDivTag.style.display='block'; \n");
            sb.Append("}\n");
            
            // The preview image is shared by every tile of the gallery. Its onclick reads the URL
            // stored here by the last hovered thumbnail, so a click opens that resource.
            sb.AppendFormat("function CacheViewResourceUrl_{0}(ViewResourceUrl) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.AppendFormat("document.getElementById(\"hiddenViewResourceUrl_{0}\").value=ViewResourceUrl; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("}\n");
            
            sb.AppendFormat("function GetViewResourceUrl_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.AppendFormat("return document.getElementById(\"hiddenViewResourceUrl_{0}\").value; \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("}\n");
          }
          else
          {
            // No-op versions with the same names, because every thumbnail's handlers call these
            // functions whether or not previews are rendered.
            sb.AppendFormat("function ShowPreview_{0}(preview,object) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("return; \n");
            sb.Append("}\n");
            
            sb.AppendFormat("function HidePreview_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("return; \n");
            sb.Append("}\n");
            
            sb.AppendFormat("function KeepPreview_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("return; \n");
            sb.Append("}\n");
            
            sb.AppendFormat("function CacheViewResourceUrl_{0}(ViewResourceUrl) \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("return; \n");
            sb.Append("}\n");
            
            sb.AppendFormat("function GetViewResourceUrl_{0}() \n",this.ParentKnowledgeGet.ResourceReferenceCounter);
            sb.Append("{\n");
            sb.Append("return; \n");
            sb.Append("}\n");
          }

          sb.Append("// ]]> --> \n");
          sb.Append("</script> \n\n");

        }

        // The token is replaced only after the whole block has been built without an exception.
        resourceReferenceMatch=sb.ToString();
      }
      catch
      {
      }
  
      return resourceReferenceMatch;
    }
    
    /// <summary>
    /// Builds one tile: a table holding the thumbnail image plus the optional name, summary and
    /// tool rows. Its image hooks into the per-token functions that ResourceReferenceMatchEvaluator
    /// emits. Every id and class is suffixed with the same shared counter.
    /// </summary>
    private string RenderResourceThumbnail(string pLogicalPath,string pFileTitle,string pFileSummary,bool pLightboxView,bool pRenderInfo,bool pRenderDownload,bool pRenderEmbed,string pKeyword,ResourceSearchTypeEnum pResourceSearchType,string pSearchDirectory,bool pIncludeSubdirectory,string pOrderBy,string pOrderByOrder,bool pHidden,int pApproved,int pFileScore,int pTopN,bool pName,bool pSummary,bool pSummaryOverThumb,bool pTool,DateTime pFileDate,int pDimensionWidth,int pDimensionHeight,long pFileSize)
    {
      string resourceInfo="";
      
      try
      {
        StringBuilder sb=new StringBuilder("");
        string serverResourceFilepath=HttpContext.Current.Server.MapPath(pLogicalPath);
        FileInfo resourceFileInfo=new FileInfo(serverResourceFilepath);
        string resourceFilename=resourceFileInfo.Name;
        // Uses the file name when the stored title is blank or whitespace.
        string resourceTitle=resourceFilename;
        if (pFileTitle.Trim().Length>0)
          resourceTitle=pFileTitle;
        
        string fileThumbnailLogicalPath=CommonHelper.ThumbnailResourceUrl(pLogicalPath);
        // Links to the resource page in dialogue mode and replays the render flags and the
        // original search. ParentPath and ResourceItem split the logical path at its last '/'. For
        // "/Resource/photos/Key.gif" they are "/Resource/photos/" and "Key.gif", both URL-encoded.
        string viewResourceUrl=string.Format("{0}Admin/Resource/{1}&Dialogue=True&LightboxView={2}&RenderInfo={3}&RenderDownload={4}&RenderEmbed={5}&EditTool=False&ResourceDirectory={6}&ParentPath={7}&ResourceItem={8}&FromResourceSearch=True&Keyword={9}&ResourceSearchType={10}&SearchDirectory={11}&IncludeSubdirectory={12}&OrderBy={13}&OrderByOrder={14}&PageSize={15}&CurrentPage=1",BaseUrl,CommonHelper.AttachMenuContextPageMode2Url("ModifyResource.aspx",mMenu.ActivePageMenuName,PageModeEnum.UI),pLightboxView.ToString(),pRenderInfo.ToString(),pRenderDownload.ToString(),pRenderEmbed.ToString(),ResourceDirectoryEnum.File,HttpContext.Current.Server.UrlEncode(string.Format("{0}/",pLogicalPath.Substring(0,pLogicalPath.LastIndexOf("/")))),HttpContext.Current.Server.UrlEncode(pLogicalPath.Substring(pLogicalPath.LastIndexOf("/")+1)),HttpContext.Current.Server.UrlEncode(pKeyword),pResourceSearchType,HttpContext.Current.Server.UrlEncode(pSearchDirectory),pIncludeSubdirectory,pOrderBy,pOrderByOrder,pTopN);
        viewResourceUrl=CommonHelper.ActivePageMenuNameAttachToken(viewResourceUrl);
        
        string filePreviewLogicalPath=CommonHelper.PreviewImageResourceUrl(pLogicalPath);
        string preivewServerFilepath=CommonHelper.PreviewImageResourcePath(serverResourceFilepath);
        // The preview URL is derived from the logical path, but whether it exists is checked on
        // the physical file. When that file is missing, the shared NoPreview.gif is shown.
        if (!File.Exists(preivewServerFilepath))
          filePreviewLogicalPath=string.Format("{0}Images/NoPreview.gif",this.BaseUrl);
        
        string dimension="";
        // The dimensions line appears only when both width and height are positive, for example
        // "640 x 480<br/>".
        if (pDimensionWidth>0 && pDimensionHeight>0)
          dimension=string.Format("{0} x {1}<br/>",pDimensionWidth,pDimensionHeight);
        
        string title="";
        // This text goes into the hover overlay through ShowTag. With the o flag and a non-blank
        // summary it shows the summary. Otherwise it shows size, score as "(R5)", dimensions, date
        // and file name, separated by <br/>.
        if (pSummaryOverThumb && pFileSummary.Trim().Length>0)
          title=CommonHelper.HtmlEscape(pFileSummary);
        else
          title=string.Format("{0} (R{1})<br/>{2}{3}<br/>{4}",CommonHelper.GetFileSizeAsString(pFileSize),pFileScore,dimension,pFileDate,CommonHelper.HtmlEscape(resourceFileInfo.Name));

        string hiddenStyle="";
        string resourceApprove=CommonHelper.GetOption("ResourceApprove").Trim().ToLower();
        // A hidden resource gets a dotted border. An unapproved resource gets the hover font
        // colour while approval is switched on, whether it is hidden or not. Otherwise a hidden
        // resource uses the normal font colour and a visible approved one keeps the class border.
        if (pHidden)
        {
          if (pApproved!=1 && resourceApprove=="true")
            hiddenStyle=hiddenStyle=string.Format("border-style:dotted;border-color:{0};",CommonHelper.GetOption("GridNormalHoverFontColor"));
          else
            hiddenStyle=string.Format("border-style:dotted;border-color:{0};",CommonHelper.GetOption("GridNormalFontColor"));
        }
        else
        {
          if (pApproved!=1 && resourceApprove=="true")
            hiddenStyle=string.Format("border-color:{0};",CommonHelper.GetOption("GridNormalHoverFontColor"));
        }

        // replace view resource content
        if (File.Exists(HttpContext.Current.Server.MapPath(fileThumbnailLogicalPath)))
        {
          // First of three layouts that differ only in the image behind the thumbnail. An existing
          // generated thumbnail comes first, then the picture itself for picture files, then an
          // icon for the file's extension.
          sb.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
          sb.Append("<tr><td> \n");
          // The src is a separator image and the real picture is a centred, non-repeating CSS
          // background, so the fixed width and height of SR_Thumb_N frame it without stretching.
          // Attribute values go through HtmlEscape, and strings passed into the inline script
          // calls go through HtmlJavaScriptEscape.
          sb.AppendFormat("<img class='Thumbnail SR_Thumb_{0}' style='{1}background:url({2}) no-repeat center center' src='{3}images/separator.gif' title='{4}' alt='{5}' onmouseover='javascript:ShowTag_{0}(\"{6}\",this);ShowPreview_{0}(\"{7}\",this);CacheViewResourceUrl_{0}(\"{8}\");' onmouseout='javascript:HideTag_{0}();HidePreview_{0}();' onclick='javascript:ResourceShow_{0}(\"{8}\");'/>",this.ParentKnowledgeGet.ResourceReferenceCounter,hiddenStyle,CommonHelper.HtmlEscape(fileThumbnailLogicalPath),BaseUrl,string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(pLogicalPath)),CommonHelper.HtmlEscape(resourceFilename),CommonHelper.HtmlJavaScriptEscape(title),CommonHelper.HtmlJavaScriptEscape(filePreviewLogicalPath),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl));
          sb.Append("</td></tr> \n");
          
          if (pName)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<input type='text' class='SR_Resource_Name_{0}' value='{1}' readonly /> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(resourceTitle));
            sb.Append("</td></tr> \n");
          }
          if (pSummary)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<div class='SR_Resource_Summary_{0}' />{1}</div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pFileSummary));
            sb.Append("</td></tr> \n");
          }
          if (pTool)
          {
            sb.Append("<tr><td> \n");
            // The download link points straight at the logical path, and the view link opens
            // viewResourceUrl through ResourceShow. Both labels come from resource strings, with
            // the literal text as the second argument.
            sb.AppendFormat("<div class='SR_Resource_Tool_{0}'><a class='Icon SR_Resource_Tool_{0}' href='{1}'>{2}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool_{0}' onclick='javascript:ResourceShow_{0}(\"{3}\");'>{4}</a></div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pLogicalPath),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
            sb.Append("</td></tr> \n");
          }
          sb.Append("</table> \n");
        }
        // replace image icon
        else if (CommonHelper.ResourceType(resourceFileInfo)==ResourceTypeEnum.Picture)
        {
          sb.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
          sb.Append("<tr><td> \n");
          // The original file is the background, so a large picture shows at its own scale,
          // clipped to the fixed thumbnail box.
          sb.AppendFormat("<img class='Thumbnail SR_Thumb_{0}' style='{1}background:url({2}) no-repeat center center;' src='{3}images/separator.gif' title='{4}' alt='{5}' onmouseover='javascript:ShowTag_{0}(\"{6}\",this);ShowPreview_{0}(\"{7}\",this);CacheViewResourceUrl_{0}(\"{8}\");' onmouseout='javascript:HideTag_{0}();HidePreview_{0}();' onclick='javascript:ResourceShow_{0}(\"{8}\");'/>",this.ParentKnowledgeGet.ResourceReferenceCounter,hiddenStyle,CommonHelper.HtmlEscape(pLogicalPath),BaseUrl,string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(pLogicalPath)),CommonHelper.HtmlEscape(resourceFilename),CommonHelper.HtmlJavaScriptEscape(title),CommonHelper.HtmlJavaScriptEscape(filePreviewLogicalPath),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl));
          sb.Append("</td></tr> \n");
          
          if (pName)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<input type='text' class='SR_Resource_Name_{0}' value='{1}' readonly /> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(resourceTitle));
            sb.Append("</td></tr> \n");
          }
          if (pSummary)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<div class='SR_Resource_Summary_{0}' />{1}</div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pFileSummary));
            sb.Append("</td></tr> \n");
          }
          if (pTool)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<div class='SR_Resource_Tool_{0}'><a class='Icon SR_Resource_Tool_{0}' href='{1}'>{2}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool_{0}' onclick='javascript:ResourceShow_{0}(\"{3}\");'>{4}</a></div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pLogicalPath),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
            sb.Append("</td></tr> \n");
          }
          sb.Append("</table> \n");
        }
        // replace general icon
        else
        {
          // The extension without its dot selects the icon file, for example "report.xyz" selects
          // images/ResourceFormat/xyz.png. When that file does not exist on disk, the "na" icon is
          // used.
          string resourceFileExtension=resourceFileInfo.Extension.Replace(".","");
          if (!File.Exists(HttpContext.Current.Server.MapPath(string.Format("{0}images/ResourceFormat/{1}.png",this.BaseUrl,resourceFileExtension))))
            resourceFileExtension="na";
          sb.AppendFormat("<table style='width:1px;height:1px;' cellspacing='0' cellpadding='0'> \n");
          sb.Append("<tr><td> \n");
          sb.AppendFormat("<img class='Thumbnail SR_Thumb_{0}' style='{1}background:url({2}images/ResourceFormat/{3}.png) no-repeat center center' src='{2}images/separator.gif' title='{4}' alt='{5}' onmouseover='javascript:ShowTag_{0}(\"{6}\",this);ShowPreview_{0}(\"{7}\",this);CacheViewResourceUrl_{0}(\"{8}\");'  onmouseout='javascript:HideTag_{0}();HidePreview_{0}();' onclick='javascript:ResourceShow_{0}(\"{8}\");'/>",this.ParentKnowledgeGet.ResourceReferenceCounter,hiddenStyle,BaseUrl,CommonHelper.HtmlEscape(resourceFileExtension),string.Format("http://{0}{1}",HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(),CommonHelper.HtmlEscape(pLogicalPath)),CommonHelper.HtmlEscape(resourceFilename),CommonHelper.HtmlJavaScriptEscape(title),CommonHelper.HtmlJavaScriptEscape(filePreviewLogicalPath),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl));
          sb.Append("</td></tr> \n");
          
          if (pName)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<input type='text' class='SR_Resource_Name_{0}' value='{1}' readonly /> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(resourceTitle));
            sb.Append("</td></tr> \n");
          }
          if (pSummary)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<div class='SR_Resource_Summary_{0}' />{1}</div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pFileSummary));
            sb.Append("</td></tr> \n");
          }
          if (pTool)
          {
            sb.Append("<tr><td> \n");
            sb.AppendFormat("<div class='SR_Resource_Tool_{0}'><a class='Icon SR_Resource_Tool_{0}' href='{1}'>{2}</a><span class='SeparatorS'>|</span><a class='Icon SR_Resource_Tool_{0}' onclick='javascript:ResourceShow_{0}(\"{3}\");'>{4}</a></div> \n",this.ParentKnowledgeGet.ResourceReferenceCounter,CommonHelper.HtmlEscape(pLogicalPath),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceDownload","下载"),CommonHelper.HtmlJavaScriptEscape(viewResourceUrl),CommonHelper.GetResourceString("ResourceSearch_CS_Render_SearchResult_ResourceView","查看"));
            sb.Append("</td></tr> \n");
          }
          sb.Append("</table> \n");
        }

        resourceInfo=sb.ToString();
      }
      catch (Exception exception)
      {
        // Any exception makes the method return exception.Message in place of the tile markup, and
        // the caller appends that text into the tile's div.
        resourceInfo=exception.Message;
      }
    
      return resourceInfo;
    }
  }
}
