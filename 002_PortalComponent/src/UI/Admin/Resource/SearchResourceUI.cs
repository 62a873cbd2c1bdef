/*
 * Renders the resource search page and reads back its postback. Render writes a header (a rounded
 * grid normally, a plain table when Dialogue is set), a client script that fills an empty keyword
 * with '*', and a form that posts to SearchResource.aspx. Inside the form, a hidden advanced row
 * holds the folder tree and sort controls built by SearchResourceOption, followed by the keyword
 * box, the submit button, the search-type radios and an optional custom-options row.
 * BuildStoredProcedureParameterValues reads those same form fields, stores them back into the
 * fields and returns a table holding only the keyword. Calling it before Render makes the redrawn
 * form show what the user posted.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.UI.PortalInput;

namespace PortalComponent.UI.Admin.Resource
{
	/// <summary>
	/// 搜索资源的呈现类
	/// </summary>
	public class SearchResourceUI : PortalComponentBase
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

		//临时资源根目录的相对于Web站点根目录的逻辑路径
		public string RandomResourceLogicalPath
		{
			get
			{
				return mRandomResourceLogicalPath;
			}
			set
			{
				mRandomResourceLogicalPath=value;
			}
		}

		//临时资源根目录的相对于Web站点根目录的逻辑路径
		private string mRandomResourceLogicalPath="";

		//搜索关键字
		public string Keyword
		{
			get
			{
				return mKeyword;
			}
			set
			{
				mKeyword=value;
			}
		}

		//搜索关键字
		private string mKeyword="";

		//搜索方式
		public ResourceSearchTypeEnum ResourceSearchType
		{
			get
			{
				return mResourceSearchType;
			}
			set
			{
				mResourceSearchType=value;
			}
		}

		//搜索方式
		private ResourceSearchTypeEnum mResourceSearchType=ResourceSearchTypeEnum.FileName;

		//是否显示预览
		public bool ShowPreview
		{
			get
			{
				return mShowPreview;
			}
			set
			{
				mShowPreview=value;
			}
		}

		//是否显示预览
		private bool mShowPreview=false;

		//搜索目录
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

		//搜索目录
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

		//是否是以弹出框的方式打开
		public bool Dialogue
		{
			get
			{
				return mDialogue;
			}
			set
			{
				mDialogue=value;
			}
		}

		//是否是以弹出框的方式打开
		private bool mDialogue=false;

		//是否在导航选项卡中加入知识树导航
		public bool IncludeKnowledgeTreeInNavigationTab
		{
			get
			{
				return mIncludeKnowledgeTreeInNavigationTab;
			}
			set
			{
				mIncludeKnowledgeTreeInNavigationTab=value;
			}
		}

		//是否在导航选项卡中加入知识树导航
		private bool mIncludeKnowledgeTreeInNavigationTab=false;

		//以友好的方式打印
		public bool PrintFriendly=false;

		#endregion

		#region 公共方法

		public SearchResourceUI()
		{
		}

		/// <summary>
		/// Sets only the page context and display flags. The search settings keep their field
		/// defaults (FileName search type, FileDate, DESC, subfolders included) until the longer
		/// overload or the properties change them.
		/// </summary>
		public SearchResourceUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath,string pRandomResourceLogicalPath,bool pDialogue,bool pIncludeKnowledgeTreeInNavigationTab)
		{
			UserName=pUserName;
			BaseUrl=pBaseUrl;
			ThisContextPage=pThisContextPage;
			mClientImagesLogicalPath=pClientImagesLogicalPath;
			mResourceLogicalPath=pResourceLogicalPath;
			mRandomResourceLogicalPath=pRandomResourceLogicalPath;
			mDialogue=pDialogue;
			mIncludeKnowledgeTreeInNavigationTab=pIncludeKnowledgeTreeInNavigationTab;
		}

		/// <summary>
		/// Runs the eight-argument constructor first through this(...), then overwrites the search
		/// settings with the passed values.
		/// </summary>
		public SearchResourceUI(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath,string pRandomResourceLogicalPath,bool pDialogue,bool pIncludeKnowledgeTreeInNavigationTab,string pKeyword,ResourceSearchTypeEnum pResourceSearchType,bool pShowPreview,string pSearchDirectory,bool pIncludeSubdirectory,string pOrderBy,string pOrderByOrder,string pToken):this(pUserName,pBaseUrl,pThisContextPage,pClientImagesLogicalPath,pResourceLogicalPath,pRandomResourceLogicalPath,pDialogue,pIncludeKnowledgeTreeInNavigationTab)
		{
			mKeyword=pKeyword;
			mResourceSearchType=pResourceSearchType;
			mShowPreview=pShowPreview;
			mSearchDirectory=pSearchDirectory;
			mIncludeSubdirectory=pIncludeSubdirectory;
			mOrderBy=pOrderBy;
			mOrderByOrder=pOrderByOrder;
			mToken=pToken;
		}

		/// <summary>
		/// Builds the whole fragment in one StringBuilder. Any exception is rethrown to the caller,
		/// so no partial HTML is returned.
		/// </summary>
		public string Render()
		{
			//布局计划：
			//整个搜索模式是以一个搜索选项div这种可以通过javascript代码遮罩或展现法进行隐藏或展现的方式进行
			//这个搜索选项div包括目录树、排序选项和自定义部分，其中目录树是第一选项，将控制搜索的最小范围，
			try
			{
				StringBuilder sb=new StringBuilder("");
				sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				//广义关键字组合输入框
				PortalInput.PortalInput pi=new PortalComponent.UI.PortalInput.PortalInput();
				
				//分栏目呈现搜索界面
				string acc="";
				
				//搜索标题
				//呈现顶部一横栏标题图片和文字
				StringBuilder SearchTitle=new StringBuilder("");
				SearchTitle.AppendFormat("<span style='float:left;'>{0}</span>",CommonHelper.GetResourceString("SearchResourceUI_CS_Render_SearchTitle","资源搜索"));
				// The Advanced checkbox calls CheckSearcOption, which is written further down in
				// the same output, to show or hide the trSearchOption row.
				SearchTitle.AppendFormat("<span style='float:right;'><input type='checkbox' onclick='javascript:CheckSearcOption(this.checked);' style='position:relative;top:2px;border:0px;background:transparent;' /> {0}</span>",CommonHelper.GetResourceString("SearchResourceUI_CS_Render_AdvancedSearch","高级"));
				if(mDialogue==false)
				{
					PortalRoundCornerGrid GridHeader=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,SearchTitle.ToString());
					sb.Append(GridHeader.Render());
					// Only the non-dialog page adds the '#SearchResult' fragment to the form
					// action, so after posting the browser jumps to that anchor. The dialog layout
					// leaves acc empty.
					acc="#SearchResult";
				}
				else
				{
					sb.AppendFormat("<table {0}><tr> \n","width='100%' border='0' cellspacing='0' cellpadding='8'");
					sb.AppendFormat("<td class='GridNormal'>{0}</td> \n",SearchTitle.ToString());
					sb.Append("</tr></table> \n");
				}

				//构造提交表单
				//提交路径表单
				//这里Form不能将Dialogue等参数传递过去，所以ModifyResource.aspx从URL读取具体的参数，而不是用从ModifyResourceUI继承过来的参数

				//下面Navigation选项用来让RetrieveResourceTree来决定是否加载知识树导航，这在弹出模式的窗口中是不适合的，因为会占用搜索结果的显示空间
				string SearchResourceUrl="{0}&Dialogue={1}&IncludeKnowledgeTreeInNavigationTab={2}&Token={3}{4}";
				// The bool flags format as 'True' or 'False'. With Dialogue false, the
				// knowledge-tree flag false and an empty token, the placeholders produce
				// '&Dialogue=False&IncludeKnowledgeTreeInNavigationTab=False&Token=#SearchResult'.
				SearchResourceUrl=string.Format(SearchResourceUrl,CommonHelper.AttachMenuContextPageMode2Url("SearchResource.aspx",CommonHelper.GetActivePageMenuNameFromThisContextPage(ThisContextPage),PageModeEnum.Query),mDialogue,mIncludeKnowledgeTreeInNavigationTab,HttpContext.Current.Server.UrlEncode(mToken),acc);
				SearchResourceUrl=CommonHelper.AttachPrintFriendly2Url(SearchResourceUrl,PrintFriendly);

				//这里主要为了检验文本框是否为空进行的判断，所以没有采用服务器端的方法进行验证（实际是验证不了Javascript产生的效果的）
				sb.Append("<script type=\"text/javascript\"> \n");
				sb.Append("<!-- <![CDATA[ \n");
				sb.Append("function ResourceSearchClicked() \n");
				sb.Append("{ \n");
				
				//显示等待状态栏
				sb.Append("document.getElementById(\"imgUploadWait\").style.display=\"inline\"; \n");
				
				// Before submitting, the script shows the wait image and replaces a blank keyword
				// with '*', so a post from this button carries '*' instead of an empty keyword.
				// This check runs only in the browser.
				sb.Append("var oResourceKeyword=document.getElementById(\"textResourceKeyword\"); \n");
				sb.Append("if(oResourceKeyword.value.trim()==\"\") \n");
				sb.Append("{ \n");
				sb.Append("oResourceKeyword.value=\"*\"; \n");
				sb.Append("} \n");
				sb.Append("} \n");
				sb.Append("// ]]> --> \n");
				sb.Append("</script> \n");

				sb.AppendFormat("<form enctype='multipart/form-data' name='formSearchResource' id='formSearchResource' style='margin:0px;' method='post' action='{0}'>",SearchResourceUrl);				
				sb.AppendFormat("<table style='height:50px;' {0}>\n","width='100%' border='0' cellspacing='0' cellpadding='8'");

				//包含下面所有搜索选项的整体div，配合checkbox来实现弹出效果，在javascript里面实现div的切换
				//定义一个搜索选项对象
				SearchResourceOption sro=new SearchResourceOption(UserName,BaseUrl,ThisContextPage,mClientImagesLogicalPath,mResourceLogicalPath,mSearchDirectory,mIncludeSubdirectory,mOrderBy,mOrderByOrder,mToken);

				//html里面trSearchOption的id等属性在下面的javascript里会使用
				sb.Append("<tr id='trSearchOption' style='display:none;'>\n");
				sb.AppendFormat("<td class='GridNormal' colspan='3' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
				//调用Render方法呈现生成出来的选项，从而实现高度的可以扩展性
				//依次调用呈现目录树方法和呈现搜索结果排序方式的方法
				sb.Append(sro.RenderResourceTree());
				sb.Append(sro.RenderOrderBy());
				sb.Append("</td>\n");
				sb.Append("</tr>\n");

				//其中，点击按钮将触发的javascript的事件
				//切换显示和隐藏一定要判断是否可以使用style.display来进行判断，在DropDownList上面会出现问题
				sb.Append("<script type='text/javascript'> \n");
				sb.Append("function CheckSearcOption(Check) \n");
				sb.Append("{ \n");
				sb.Append("if (Check==true)  \n");
				sb.Append("{ \n");
				// Showing the row sets display to an empty string rather than a fixed value, so
				// the row falls back to its default table-row display.
				sb.Append("document.getElementById(\"trSearchOption\").style.display=\"\"; \n");
				sb.Append("} \n");
				sb.Append("else \n");
				sb.Append("{ \n");
				sb.Append("document.getElementById(\"trSearchOption\").style.display=\"none\"; \n");
				sb.Append("} \n");
				sb.Append("} \n");
				sb.Append("</script> \n\n");

				//定义一个临时字符串，呈现自定义搜索选项的区域的内容
				string CustomizedSearchOption=sro.RenderCustomizedSearchOption();

				//有自定义搜索选项时，表格边框按列表方式设置
				string Right="BL";
				string Middle="B";
				string Left="BR";
				// When a custom-options row will follow and the page is not a dialog, the three
				// cells of the keyword row pass different border codes to
				// TableCellBorderWidthStyle. The same condition later decides whether that row is
				// written at all.
				if(CustomizedSearchOption.Trim().Length>0 && mDialogue==false)
				{
					Right="L";
					Middle="NONE";
					Left="R";
				}

				//第一行行内容
				//广义关键字组合搜索输入框
				sb.Append("<tr>\n");
				// The client script and BuildStoredProcedureParameterValues both refer to this box
				// as textResourceKeyword, so its name and theirs must change together. mKeyword
				// prefills the box.
				pi.AddTextBox(new PortalInput.PortalTextBox("ResourceKeyword","GridNormalTextBox","100%",new PortalInput.PortalTableElement("GridNormal","40%",TalnodorCellOpenCloseEnum.CellOpenAndClose,Right),mKeyword));
				sb.Append(pi.Render());
	
				//搜索按钮
				sb.AppendFormat("<td class='GridNormal' {0}><input type='submit' class='GridNormalButtonHighlight' value='{1}' onclick='javascript:ResourceSearchClicked();' /><img id='imgUploadWait' name='imgUploadWait' src='{2}images/wait.gif' style='position:relative;top:3px;margin-left:10px;display:none;' /></td>\n",CommonHelper.TableCellBorderWidthStyle(Middle),CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_SearchButton","搜索")),BaseUrl);

				//按Cookie选择单选按钮
				string ResourceSearchType="";
				string radioFileName="";
				string radioTag="";
				string checkShowPreview="";
				try
				{
					// The search-type radio is chosen from the ResourceSearchType cookie, not from
					// mResourceSearchType. A missing cookie throws on Value and is caught, leaving
					// an empty string. Only 'filename' in any case checks the file-name radio;
					// everything else, including no cookie, checks the tag radio.
					ResourceSearchType=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["ResourceSearchType"].Value);
				}
				catch
				{
					ResourceSearchType="";
				}
				if(ResourceSearchType.Trim().ToLower()=="FileName".ToLower())
				{
					radioFileName="checked";
				}
				else
				{
					radioTag="checked";
				}
				// The preview checkbox is rendered only in the non-dialog toolbar below. In a
				// dialog it is never posted, so BuildStoredProcedureParameterValues sets
				// ShowPreview to false.
				if(mShowPreview==true)
				{
					checkShowPreview="checked";
				}

				//工具条类型的呈现
				//新版本搜索区域合二为一了
				if(mDialogue==false)
				{
					//显示成知识库搜索模式
					sb.AppendFormat("<td class='GridNormal' {0}><input type='radio' id='radioResourceSearchTypeFileName' name='radioResourceSearchType' value='FileName' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"FileName\",365);' style='position:relative;top:2px;' {1} />{2}<input type='radio' id='radioResourceSearchTypeTag' name='radioResourceSearchType' value='Tag' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"Tag\",365);' style='position:relative;top:2px;margin-left:10px;' {3} />{4}<input type='checkbox' id='checkShowPreview' name='checkShowPreview' style='position:relative;top:2px;margin-left:10px;' {5} />{6}</td>\n",CommonHelper.TableCellBorderWidthStyle(Left),radioFileName,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeFileName","搜索文件名")),radioTag,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeTag","搜索标签")),checkShowPreview,CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchCheckShowPreview","显示预览"));
				}
				else
				{
					//显示成内容元素属性编辑对话框模式
					sb.AppendFormat("<td class='GridNormal' {0}><input type='radio' id='radioResourceSearchTypeFileName' name='radioResourceSearchType' value='FileName' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"FileName\",365);' style='position:relative;top:2px;border:0px;background-color:transparent;' {1} />{2}<input type='radio' id='radioResourceSearchTypeTag' name='radioResourceSearchType' value='Tag' onclick='javascript:CommonSetCookie(\"ResourceSearchType\",\"Tag\",365);' style='position:relative;top:2px;margin-left:10px;border:0px;background-color:transparent;' {3} />{4}</td>\n",CommonHelper.TableCellBorderWidthStyle(Left),radioFileName,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeFileName","搜索文件名")),radioTag,CommonHelper.HtmlEscape(CommonHelper.GetResourceString("SearchResourceUI_CS_Render_ResourceSearchTypeTag","搜索标签")));
				}
				sb.Append("</tr>\n");

				//第二行行内容
				//自定义搜索选项的呈现
				if(CustomizedSearchOption.Trim().Length>0 && mDialogue==false)
				{
					// This row is written only under the same condition as the border codes above,
					// so a dialog never shows the custom block even when the option is set.
					sb.Append("<tr>\n");
					sb.AppendFormat("<td class='GridNormal' colspan='3' {0}>\n",CommonHelper.TableCellBorderWidthStyle("BLR"));
					sb.Append(sro.RenderCustomizedSearchOption());
					sb.Append("</td>\n");
					sb.Append("</tr>\n");
				}

				sb.Append("</table>\n");
				sb.Append("</form>");

				//呈现搜索结果大框
				//以弹出式窗口打开的搜索结果不显示底部，主要是为了PortalRuleManager\UI\PortalRuleLinkManager.cs里面的AddLink方法和AddCoordinate方法中调用显式搜索所用
				if(mKeyword.Trim().Length==0)
				{
					// A blank keyword means no search has run yet, so a description footer is
					// shown in place of results. The dialog variant uses a plain table instead of
					// the rounded grid.
					if(mDialogue==false)
					{
						PortalRoundCornerGrid SearchDescription=new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("SearchResourceUI_CS_Render_SearchDescription","搜索描述"));
						sb.Append(SearchDescription.Render());
					}
					else
					{
						sb.AppendFormat("<table {0}><tr> \n","width='100%' border='0' cellspacing='0' cellpadding='8'");
						sb.AppendFormat("<td class='GridTitle' {0}>{1}</td> \n",CommonHelper.TableCellBorderWidthStyle("RBL"),CommonHelper.GetResourceString("SearchResourceUI_CS_Render_SearchDescription","搜索描述"));
						sb.Append("</tr></table> \n");
					}
				}
				return sb.ToString();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		//创建DataGridView所需的存储过程参数
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			// Reads the fields posted by the form that Render writes, so the results are only
			// meaningful on a postback from that form.
			HttpRequest Request=HttpContext.Current.Request;
			PortalHashTable DataGridViewSearchBindingFilter=new PortalHashTable();
			
			//广义关键字
			string Keyword=CommonHelper.ReplaceNullString(Request.Form["textResourceKeyword"]).Trim();

			//搜索方式
			ResourceSearchTypeEnum ResourceSearchType=ResourceSearchTypeEnum.FileName;
			try
			{
				// Enum.Parse is case-sensitive and throws on an empty or unknown name, for example
				// when no radio was posted; the empty catch then keeps FileName. The radios post
				// 'FileName' or 'Tag'.
				ResourceSearchType=(ResourceSearchTypeEnum)Enum.Parse(typeof(ResourceSearchTypeEnum),CommonHelper.ReplaceNullString(Request.Form["radioResourceSearchType"]).Trim());
			}
			catch{}

			//是否显示预览
			bool ShowPreview=mShowPreview;
			// A checked checkbox posts 'on', while an unchecked one is absent from the form. In
			// that case the comparison with 'on' fails and ShowPreview becomes false, whatever the
			// field held before.
			if(CommonHelper.ReplaceNullString(Request.Form["checkShowPreview"],"")=="on")
			{
				ShowPreview=true;
			}
			else
			{
				ShowPreview=false;
			}

			//搜索目录
			string SearchDirectory=CommonHelper.ReplaceNullString(Request.Form["hiddenSearchDirectory"]).Trim();
			
			//是否包含子目录
			bool IncludeSubdirectory=mIncludeSubdirectory;
			// The same rule as the preview flag applies here: only a posted 'on' keeps subfolders
			// included.
			if(CommonHelper.ReplaceNullString(Request.Form["checkIncludeSubdirectory"],"")=="on")
			{
				IncludeSubdirectory=true;
			}
			else
			{
				IncludeSubdirectory=false;
			}

			//搜索结果排序Field
			string OrderBy=CommonHelper.ReplaceNullString(Request.Form["selectOrderBy"],"FileDate");

			//搜索结果排序顺序
			string OrderByOrder=CommonHelper.ReplaceNullString(Request.Form["selectOrderByOrder"],"DESC");

			//Web界面中构建的变量参数更新类本身的属性值
			mKeyword=Keyword;
			// Storing the posted values back into the fields means a later Render call redraws the
			// form with the user's choices.
			mResourceSearchType=ResourceSearchType;
			mShowPreview=ShowPreview;
			mSearchDirectory=SearchDirectory;
			mIncludeSubdirectory=IncludeSubdirectory;
			mOrderBy=OrderBy;
			mOrderByOrder=OrderByOrder;

			//存储过程参数
			DataGridViewSearchBindingFilter.Add("Keyword",Keyword);

			// Only Keyword is placed in the parameter table. The search type, folder, subfolder
			// flag and sort settings are kept only on this object.
			return DataGridViewSearchBindingFilter;
		}

		public void DataBind()
		{
		}

		#endregion
	}
}
