/*
 * Builds the HTML for the advanced resource search panel as three separate fragments. The first is
 * a collapsible folder section: a radio for the resource root, a jQuery fileTree that loads
 * folders from RetrieveResourceTree.aspx, a hidden field holding the chosen folder, and an
 * include-subdirectories checkbox. The second is a collapsible section with sort-field and
 * sort-order selects, and the third is a block copied from the ResourceSearchCustomization system
 * option. All three read the settings passed to the constructor or set through the properties.
 * SearchResourceUI places their output inside its search form, so the posted field names here must
 * match the ones that class reads back.
 */
using System;
using System.Resources;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Web;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// 搜索资源的选项呈现类
	/// </summary>
	public class SearchResourceOption : PortalComponentBase
	{
		#region 公共属性

		//客户端图标的相对于Web站点根目录的逻辑路径
		public string ClientImagesLogicalPath
		{
			get
			{
				return mClientImagesLogicalPath;
			}
			set
			{
				mClientImagesLogicalPath = value;
			}
		}

		//客户端图标的相对于Web站点根目录的逻辑路径
		private string mClientImagesLogicalPath="";

		//资源根目录的相对于Web站点根目录的逻辑路径
		public string ResourceLogicalPath
		{
			get
			{
				return mResourceLogicalPath;
			}
			set
			{
				mResourceLogicalPath=value;
			}
		}

		//资源根目录的相对于Web站点根目录的逻辑路径
		private string mResourceLogicalPath="";

		//搜索目录的相对于Web站点根目录的逻辑路径
		public string SearchDirectory
		{
			get
			{
				return mSearchDirectory;
			}
			set
			{
				mSearchDirectory=value;
			}
		}

		//搜索目录的相对于Web站点根目录的逻辑路径
		private string mSearchDirectory="";

		//是否包含子目录
		public bool IncludeSubdirectory
		{
			get
			{
				return mIncludeSubdirectory;
			}
			set
			{
				mIncludeSubdirectory=value;
			}
		}

		//是否包含子目录
		private bool mIncludeSubdirectory=true;

		//搜索结果排序Field
		public string OrderBy
		{
			get
			{
				return mOrderBy;
			}
			set
			{
				mOrderBy=value;
			}
		}

		//搜索结果排序Field
		private string mOrderBy="FileDate";

		//搜索结果排序顺序
		public string OrderByOrder
		{
			get
			{
				return mOrderByOrder;
			}
			set
			{
				mOrderByOrder=value;
			}
		}

		//搜索结果排序顺序
		private string mOrderByOrder="DESC";

		//回传参数
		public string Token
		{
			get
			{
				return mToken;
			}
			set
			{
				mToken=value;
			}
		}

		//回传参数
		private string mToken="";

		#endregion

		#region 公共方法

		public SearchResourceOption()
		{
		}

		/// <summary>
		/// Copies every argument into the base-class context and the backing fields as given. A
		/// null string here makes the Trim calls in the render methods throw.
		/// </summary>
		public SearchResourceOption(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath,string pSearchDirectory,bool pIncludeSubdirectory,string pOrderBy,string pOrderByOrder,string pToken)
		{
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;
			mClientImagesLogicalPath=pClientImagesLogicalPath;
			mResourceLogicalPath=pResourceLogicalPath;
			mSearchDirectory=pSearchDirectory;
			mIncludeSubdirectory=pIncludeSubdirectory;
			mOrderBy=pOrderBy;
			mOrderByOrder=pOrderByOrder;
			mToken=pToken;
		}

		//呈现目录树，返回生成的html
		public string RenderResourceTree()
		{
			string SearchResourceOptionString="";

			try
			{
				//布局计划：
				//第一行，呈现资源搜索目录一个小标题的可控div，小标题左侧是一个放大镜，右侧是目录树和排序结果的提示信息说明
				//第二行，放置目录树一个通过遮罩层来控制第一行的div，其中仅在合适的位置插入javascript代码样式fileTree所需要的包含目录树的div
				//第四行，放置搜索选项

				StringBuilder sb=new StringBuilder("");

				//首先，创建需要被搜索的物理目录
				string SearchDirectoryPath=HttpContext.Current.Server.MapPath(mResourceLogicalPath);
				// MapPath turns the resource root, not SearchDirectory, into a physical path. The
				// folder is created when it is missing so the tree has a root to list. A failure
				// here leaves the method through the catch below.
				if(Directory.Exists(SearchDirectoryPath)==false)
				{
					Directory.CreateDirectory(SearchDirectoryPath);	
				}
				
				//呈现小标题的title
				string Title=string.Format("{0}<span class='SeparatorSL'>{1}</span>",CommonHelper.MoreLessButton(mClientImagesLogicalPath,"SearchDirectory",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton","打开"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton","关闭"),GridTypeEnum.GridHighlight,false),CommonHelper.GetResourceString("SearchResourceOption_CS_SearchDirectory","选择要搜索的文件夹"));
				
				//呈现小标题
				sb.AppendFormat("<table {0}><tr><td class='GridHighlight' {1}>{2}</td></tr></table>","width='100%' border='0' cellspacing='0' cellpadding='6'",CommonHelper.TableCellBorderWidthStyle("TBRL"),Title);
		
				//最外层的div
				sb.Append("<div id='divContainerSearchDirectory' style='display:none;padding-top:6px;'> \n");
				
						#region 搜索目录树代码
				
				//未指定搜索目录时，默认搜索资源根目录
				if(mSearchDirectory.Trim().Length==0)
				{
					// This writes back into the field, so after this call the SearchDirectory
					// property also returns the resource root. The hidden field and the
					// SelectedItem parameter below both carry that value.
					mSearchDirectory=mResourceLogicalPath;
				}

				string selected="";
				// Both paths are lowercased and passed through PathTrim with '/' before comparing.
				// The root radio therefore starts checked only when the current search folder is
				// the resource root itself; for a deeper folder it is left unchecked.
				if(CommonHelper.PathTrim(mSearchDirectory.Trim().ToLower(),"/")==CommonHelper.PathTrim(mResourceLogicalPath.Trim().ToLower(),"/"))
				{
					selected="checked='true'";
				}

				// Clicking the root radio copies its value into hiddenSearchDirectory. The tree
				// fills that same field through HiddenReturnValueControlID, so whichever control
				// was used last decides what gets posted.
				string RadioResourceRoot=string.Format("<input type='radio' id='radioResourceItem0' name='radioResourceItem' value='{0}' onclick='javascript:document.getElementById(\"hiddenSearchDirectory\").value=this.value;' class='radio' {1} />", CommonHelper.HtmlEscape(mResourceLogicalPath),selected);
				sb.AppendFormat("<div class='jqueryFileTree' style='margin-bottom:5px;'>{0}{1}</div>",CommonHelper.GetResourceString("ResourceMoveUI_CS_ResourceRootFolder","资源根目录"),RadioResourceRoot);

				//用来展示树的div
				sb.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");

				//回调过程中通过这个隐藏域控件来接收树中选中的目录
				sb.AppendFormat("<input type='hidden' id='hiddenSearchDirectory' name='hiddenSearchDirectory' value='{0}' />",CommonHelper.HtmlEscape(mSearchDirectory));
				
				//获得Url
				string Token2Url="";
				// The token is URL-encoded and added to both the tree URL and the edit URL only
				// when it is non-blank. A blank token leaves both URLs without a Token parameter.
				if(mToken.Trim().Length>0)
				{
					Token2Url=string.Format("&Token={0}",HttpContext.Current.Server.UrlEncode(mToken));
				}
				string RetrieveResourceTreeUrl=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Resource/RetrieveResourceTree.aspx",BaseUrl),CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage));
				// The extra parameters are joined with '&' directly onto whatever
				// AttachMenuContext2Url returned, and SelectedItem carries the URL-encoded search
				// folder. For BaseUrl '/portal/' the path part is
				// '/portal/Admin/Resource/RetrieveResourceTree.aspx'.
				RetrieveResourceTreeUrl=string.Format("{0}&EditTool=false&ResourceTreeRadioOption={1}&SelectedItem={2}&IncludeRandomResource=true&HiddenReturnValueControlID=hiddenSearchDirectory",RetrieveResourceTreeUrl,ResourceTreeRadioOptionEnum.Folder,HttpContext.Current.Server.UrlEncode(mSearchDirectory));
				RetrieveResourceTreeUrl=string.Format("{0}{1}",RetrieveResourceTreeUrl,Token2Url);

				string ModifyResourceUrl=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ModifyResource.aspx",BaseUrl),CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.UI);
				ModifyResourceUrl=string.Format("{0}{1}",ModifyResourceUrl,Token2Url);
				
				//获得打开的树根节点
				string CurrentTreeNode="";
				try
				{
					// A missing cookie makes the cookie indexer return null, so reading Value
					// throws. The empty catch then leaves CurrentTreeNode as an empty string, and
					// only the root is pre-opened.
					CurrentTreeNode=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
				}
				catch{}

				//加入让树登陆时自动将最根节点层一层一层递归下去的代码
				string[] CurrentTreeNodeArray=CurrentTreeNode.Replace(mResourceLogicalPath,"").Split('/');
				StringBuilder AutoRetrieveResourceTreeBuilder=new StringBuilder("");
				string acc=mResourceLogicalPath;
				// Each non-empty segment extends acc by one folder. With root '/Res/' and cookie
				// '/Res/a/b/', removing the root leaves 'a/b/', which splits into 'a', 'b' and ''.
				// acc becomes '/Res/a/' and then '/Res/a/b/', and the empty segment is skipped.
				foreach(string tnd in CurrentTreeNodeArray)
				{
					if(tnd.Trim().Length>0)
					{
						acc=string.Format("{0}{1}/",acc,tnd);
						AutoRetrieveResourceTreeBuilder.AppendFormat("'{0}',",HttpUtility.JavaScriptStringEncode(acc));
					}
				}
				// This prepends the root and drops the trailing comma, giving
				// ['/Res/','/Res/a/','/Res/a/b/'] for the example above. With no cookie the
				// builder is empty and the literal is ['/Res/',]. Each path goes through
				// JavaScriptStringEncode so that quotes in folder names are escaped inside the
				// single-quoted literals.
				string AutoRetrieveResourceTreeCollection=string.Format("['{0}',{1}]",HttpUtility.JavaScriptStringEncode(mResourceLogicalPath),CommonHelper.TrimEndChar(AutoRetrieveResourceTreeBuilder.ToString(),','));

				sb.Append("\n\n");
				sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",BaseUrl);
				sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",BaseUrl);
				sb.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",BaseUrl);
				sb.Append("\n\n");
				sb.Append("<script type='text/javascript'> \n");
				sb.Append("<!-- <![CDATA[ \n");
				// The list of folders to open on load is exposed as a global variable; nothing in
				// this file reads it.
				sb.AppendFormat("window.TreeNodesOnTheWay={0}; \n",AutoRetrieveResourceTreeCollection);
				sb.Append("$(document).ready( function() { \n");
				sb.Append("$('#jQueryFileTree').fileTree({ \n");
				sb.AppendFormat("root: '{0}', \n",HttpUtility.JavaScriptStringEncode(mResourceLogicalPath));
				//注意下面的script是指调用RetrieveResourceTree路径，而不是指的javascript代码
				sb.AppendFormat("script: '{0}', \n",HttpUtility.JavaScriptStringEncode(RetrieveResourceTreeUrl));
				sb.Append("expandSpeed: 10, \n");
				sb.Append("collapseSpeed: 10, \n");
				sb.Append("multiFolder: false \n");
				sb.Append("}, function(file) { \n");
		
				//这里定义目录树里面点击列出文件触发的动作
				sb.AppendFormat("var ModifyResourceUrl=\"{0}&Dialogue=true&EditTool=false&File=\" + escape(file); \n",HttpUtility.JavaScriptStringEncode(ModifyResourceUrl));
				// A clicked file is opened in ModifyResource.aspx with Dialogue=true and the
				// escaped file path in File. The URL is loaded into the #iFrameLightbox frame,
				// then LightboxOn is called. This class renders neither that frame nor that
				// function, so the hosting page must supply both.
				sb.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
				sb.Append("LightboxOn(true); \n");

				sb.Append("}); \n");
				sb.Append("}); \n");
				sb.Append("// ]]> --> \n");
				sb.Append("</script> \n\n");
				
						#endregion

				//呈现“包含子目录”这一选项
				string IncludeSubdirectoryCheck="";
				if(mIncludeSubdirectory==true)
				{
					IncludeSubdirectoryCheck="checked='true'";
				}
				// The checkbox has no value attribute, so a browser posts it as 'on' only when it
				// is checked. BuildStoredProcedureParameterValues compares against exactly that
				// value and treats its absence as false.
				string CheckHtml=string.Format("<input type='checkbox' id='checkIncludeSubdirectory' name='checkIncludeSubdirectory' style='position:relative;top:3px;margin-right:3px;' {0} />",IncludeSubdirectoryCheck);
				sb.AppendFormat("<div class='jqueryFileTree' style='margin-top:5px;'>{0}{1}</div>",CheckHtml,CommonHelper.GetResourceString("SearchResourceOption_CS_IncludeSubdirectory","包含子目录"));

				//最外层的div
				sb.Append("</div> \n");
		
				SearchResourceOptionString=sb.ToString();
			}
			catch(Exception ex)
			{
				SearchResourceOptionString="";
				// The fragment is reset to empty and the exception is rethrown. A caller therefore
				// gets either the full HTML or an exception, never a partial fragment.
				throw ex;//扔出去给外面的代码处理
			}

			return SearchResourceOptionString;
		}

		//呈现下面一个搜索结果排序方式的选项
		public string RenderOrderBy()
		{
			string SearchResourceOptionString="";

			try
			{
				//需要将已经选择的改成selected的属性
				string	OrderByFileName="";
				// These starting values match the field defaults: FileDate and DESC stay selected
				// unless a branch below matches something else.
				string OrderByFileDate="selected";
				string OrderByFileScore="";

				string	OrderByOrderAsc="";
				string OrderByOrderDesc="selected";

				// Matching trims and lowercases mOrderBy, so ' filename ' selects the FileName
				// option. Any value other than the three known fields falls to the last branch and
				// selects FileDate.
				if(mOrderBy.Trim().ToLower()==("FileName".Trim().ToLower()))
				{
					OrderByFileName="selected";
					OrderByFileDate="";
					OrderByFileScore="";
				}
				else if(mOrderBy.Trim().ToLower()==("FileDate".Trim().ToLower()))
				{
					OrderByFileName="";
					OrderByFileDate="selected";
					OrderByFileScore="";
				}
				else if(mOrderBy.Trim().ToLower()==("FileScore".Trim().ToLower()))
				{
					OrderByFileName="";
					OrderByFileDate="";
					OrderByFileScore="selected";
				}
				else
				{
					//这条分支同上一个FileDate一样
					OrderByFileName="";
					OrderByFileDate="selected";
					OrderByFileScore="";
				}


				// The direction follows the same rule: 'asc' in any case selects ASC, and anything
				// else, including an empty string, selects DESC.
				if(mOrderByOrder.Trim().ToLower()==("ASC").Trim().ToLower())
				{
					OrderByOrderAsc="selected";
					OrderByOrderDesc="";
				}
				else if(mOrderByOrder.Trim().ToLower()==("DESC").Trim().ToLower())
				{
					OrderByOrderAsc="";
					OrderByOrderDesc="selected";
				}
				else
				{
					//这条分支同上一个DESC一样
					OrderByOrderAsc="";
					OrderByOrderDesc="selected";
				}
				

				//搜索结果排序
				StringBuilder sbFieldSortingOrder=new StringBuilder("");

				//呈现小标题的title
				string Title=string.Format("{0}<span class='SeparatorSL'>{1}</span>",CommonHelper.MoreLessButton(mClientImagesLogicalPath,"OrderBy",CommonHelper.GetResourceString("KnowledgeUI_CS_Render_MoreButton","打开"),CommonHelper.GetResourceString("KnowledgeUI_CS_Render_LessButton","关闭"),GridTypeEnum.GridHighlight,false),CommonHelper.GetResourceString("SearchResourceOption_CS_OrderBy","搜索结果排序"));

				//注意下面的style='margin-top:8px;'与下面一个select之间有一个div间隔的距离，这一定要注意
				sbFieldSortingOrder.AppendFormat("<table {0} style='margin-top:8px;'><tr><td class='GridHighlight' {1}>{2}</td></tr></table>","width='100%' border='0' cellspacing='0' cellpadding='6'",CommonHelper.TableCellBorderWidthStyle("TBRL"),Title);
				// The container starts hidden. Its id ends in 'OrderBy', the same name passed to
				// MoreLessButton for this title, just as divContainerSearchDirectory pairs with
				// 'SearchDirectory' in the tree section.
				sbFieldSortingOrder.Append("<div id='divContainerOrderBy' style='display:none;padding-top:6px;'> \n");

				//生成搜索结果排序的第二个下拉菜单的代码块
				//经过调试，生成的HTML代码与普通HTML编辑器格式一致
				StringBuilder SearchResultField=new StringBuilder("");
				// The values posted as selectOrderBy and selectOrderByOrder are read back by
				// BuildStoredProcedureParameterValues. That method falls back to FileDate and DESC
				// when either is missing.
				SearchResultField.AppendFormat("<select id='selectOrderBy' name='selectOrderBy' style='width:200px;margin-right:15px;'> \n");
				SearchResultField.AppendFormat("<option value='FileName' {0}>{1}</option> \n",OrderByFileName,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileName","文件名"));
				SearchResultField.AppendFormat("<option value='FileDate' {0}>{1}</option> \n",OrderByFileDate,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileDate","文件日期"));
				SearchResultField.AppendFormat("<option value='FileScore' {0}>{1}</option> \n",OrderByFileScore,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByFileScore","文件评分"));
				SearchResultField.Append("</select> \n");

				SearchResultField.AppendFormat("<select id='selectOrderByOrder' name='selectOrderByOrder' style='width:75px;'> \n");
				SearchResultField.AppendFormat("<option value='ASC' {0}>{1}</option> \n",OrderByOrderAsc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByOrderAsc","顺序"));
				SearchResultField.AppendFormat("<option value='DESC' {0}>{1}</option> \n",OrderByOrderDesc,CommonHelper.GetResourceString("SearchResourceOption_CS_OrderByOrderDesc","倒序"));
				SearchResultField.Append("</select> \n");

				sbFieldSortingOrder.AppendFormat("<div class='jqueryFileTree'>{0}</div>",SearchResultField.ToString());
				sbFieldSortingOrder.Append("</div> \n");
	
				SearchResourceOptionString=sbFieldSortingOrder.ToString();
			}
			catch(Exception ex)
			{
				SearchResourceOptionString="";
				throw ex;//扔出去给外面的代码处理
			}
			
			return SearchResourceOptionString;
		}

		//呈现自定义搜索选项的区域
		public string RenderCustomizedSearchOption()
		{
			string SearchResourceOptionString="";

			try
			{
				StringBuilder CustomizedSearchOptionBuilder=new StringBuilder("");
				
				//从系统选项中读取自定义内容
				string CustomizedSearchOption=CommonHelper.GetOption("ResourceSearchCustomization");
				// The option text is emitted as-is with a newline added. A blank or
				// whitespace-only option yields an empty string, which SearchResourceUI uses to
				// decide whether to show the custom row at all.
				if(CustomizedSearchOption.Trim().Length>0)
				{
					CustomizedSearchOptionBuilder.AppendFormat("{0}\n",CustomizedSearchOption);
				}

				//呈现组合界面
				SearchResourceOptionString=CustomizedSearchOptionBuilder.ToString();
			}
			catch(Exception ex)
			{
				SearchResourceOptionString="";
				throw ex;//扔出去给外面的代码处理
			}

			return SearchResourceOptionString;
		}

		#endregion
	}
}
