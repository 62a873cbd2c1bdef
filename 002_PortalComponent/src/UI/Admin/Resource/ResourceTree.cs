/*
 * Renders a resource folder browser built on the jQueryFileTree plugin, rooted at
 * `ResourceLogicalPath`. In edit mode it adds a link to create a new root-level resource. It
 * creates the physical root folder if it is missing. It wraps the tree in grid header and footer
 * chrome, or, in dialogue mode, adds a hidden value plus OK/Cancel buttons that hand that value
 * back to a TinyMCE popup's caller. It then turns the current node, taken from `CurrentTreeNode`
 * or a cookie, into the chain of ancestor folder paths exposed as `window.TreeNodesOnTheWay`.
 * Finally it starts the plugin, which loads folder contents from `RetrieveResourceTree.aspx` and
 * opens `ModifyResource.aspx` in the lightbox iframe when a file is picked.
 */
using System;
using System.Text;
using System.IO;
using System.Web;

namespace PortalComponent.UI.Admin.Resource
{
	///<summary>
	///ResourceTree
	///</summary>
	public class ResourceTree:PortalComponentBase
	{
		private string mClientImagesLogicalPath="";
		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath=value;}
		}
		private string mResourceLogicalPath="";
		public string ResourceLogicalPath
		{
			get{return mResourceLogicalPath;}
			set{mResourceLogicalPath=value;}
		}
		/// <summary>
		/// When true, renders the TinyMCE picker layout instead of the grid header and footer.
		/// </summary>
		private bool mDialogue=false;
		public bool Dialogue
		{
			get{return mDialogue;}
			set{mDialogue=value;}
		}
		/// <summary>
		/// Controls the add-root link and is also passed on to `RetrieveResourceTree.aspx`.
		/// </summary>
		private bool mEditTool=true;
		public bool EditTool
		{
			get{return mEditTool;}
			set{mEditTool=value;}
		}
		/// <summary>
		/// Passed to the tree data URL as the enum member's name.
		/// </summary>
		private ResourceTreeRadioOptionEnum mResourceTreeRadioOption=ResourceTreeRadioOptionEnum.None;
		public ResourceTreeRadioOptionEnum ResourceTreeRadioOption
		{
			get{return mResourceTreeRadioOption;}
			set{mResourceTreeRadioOption=value;}
		}
		private string mHeight="100%";
		public string Height
		{
			get{return mHeight;}
			set{mHeight=value;}
		}
		/// <summary>
		/// Logical path of the node to open. When blank, the CurrentTreeNode cookie is used
		/// instead.
		/// </summary>
		public string CurrentTreeNode="";
		public bool PrintFriendly=false;
		public ResourceTree()
		{
		}
		public ResourceTree(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath)
		{
			this.UserName=pUserName;
			this.BaseUrl=pBaseUrl;
			this.ThisContextPage=pThisContextPage;
			this.mClientImagesLogicalPath=pClientImagesLogicalPath;
			this.mResourceLogicalPath=pResourceLogicalPath;
		}
		/// <summary>
		/// Chains to the five-argument constructor, then sets the display options.
		/// </summary>
		public ResourceTree(string pUserName,string pBaseUrl,string pThisContextPage,string pClientImagesLogicalPath,string pResourceLogicalPath,bool pDialogue,bool pEditTool,ResourceTreeRadioOptionEnum pResourceTreeRadioOption,string pHeight):this(pUserName,pBaseUrl,pThisContextPage,pClientImagesLogicalPath,pResourceLogicalPath)
		{
			this.mDialogue=pDialogue;
			this.mEditTool=pEditTool;
			this.mResourceTreeRadioOption=pResourceTreeRadioOption;
			this.mHeight=pHeight;
		}
		public string Render()
		{
			StringBuilder sb=new StringBuilder("");
			
			sb.Append(this.RenderResourceTree());

			return sb.ToString();
		}
		private string RenderResourceTree()
		{
			string ReturnValue="";
			try
			{
				StringBuilder sb=new StringBuilder("");

				sb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				// The menu name taken from the context page is attached to every URL built below,
				// so linked pages keep the same menu context.
				string ActiveMenuName=CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage);

				if(this.mEditTool)
				{
					// The add link asks for a Folder under the root: `ResourceDirectory`=Folder
					// and `ParentPath`=`ResourceLogicalPath`, both URL-encoded.
					string WhatsNewUrl=string.Format("{0}&ResourceDirectory={1}&ParentPath={2}",
						CommonHelper.AttachMenuContextPageMode2Url("AddResource.aspx",ActiveMenuName,PageModeEnum.UI),
						HttpContext.Current.Server.UrlEncode(ResourceDirectoryEnum.Folder.ToString()),
						HttpContext.Current.Server.UrlEncode(this.mResourceLogicalPath));
					WhatsNewUrl=CommonHelper.AttachPrintFriendly2Url(WhatsNewUrl,this.PrintFriendly);
						
					string WhatsNewMenu=string.Format("<a class='GridNormal' href='{0}'>{1}</a>",
						CommonHelper.HtmlEscape(WhatsNewUrl),
						CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_Header","新根级资源"));
					
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid RoundCornerGrid=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.Grid,WhatsNewMenu);
					sb.Append(RoundCornerGrid.Render());
					sb.Append("<br/>\n");
				}

				// On first view the root folder is created if it is missing, so the tree always
				// has a directory to list.
				string SiteDirectory=HttpContext.Current.Server.MapPath(this.mResourceLogicalPath);
				if(!Directory.Exists(SiteDirectory))
				{
					Directory.CreateDirectory(SiteDirectory);
				}
				DirectoryInfo RootDirectory=new DirectoryInfo(SiteDirectory);
				
				sb.Append("\n\n");
				if(!this.mDialogue)
				{
					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid RoundCornerGridHeader=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader,CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_Title","资源树"));
					sb.Append(RoundCornerGridHeader.Render());
					sb.AppendFormat("<table {0}>\n",
									"width='100%' border='0' cellspacing='0' cellpadding='4'");
					sb.Append("<tr><td class='GridNormal' style='padding:5px;border-top:0px;'>\n");
				}

				sb.Append("<div class='jqueryFileTree'id='jQueryFileTree'></div>\n\n");

				if(!this.mDialogue)
				{
					sb.Append("</td></tr>\n");
					sb.Append("</table>\n\n");

					PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid RoundCornerGridFooter=new PortalComponent.UI.PortalDataPresentation.PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter,CommonHelper.GetResourceString("ResourceTree_CS_RenderResourceTree_Description","资源树描述"));
					sb.Append(RoundCornerGridFooter.Render());
				}
				else
				{
					// Its value is what OK copies into the caller window's input named by the
					// popup's "input" argument.
					sb.Append("<input type='hidden' id='hiddenReturnValue' name='hiddenReturnValue' value='' />");

					sb.Append("<script type=\"text/javascript\"> \n");
					sb.Append("<!-- <![CDATA[ \n");

					sb.Append("var FileBrowserDialogue= \n");
					sb.Append("{ \n");
					sb.Append("init:function(){},");
					sb.Append("FileBrowserCallBackSubmit:function() \n");
					sb.Append("{ \n");

					sb.Append("var win = tinyMCEPopup.getWindowArg(\"window\"); \n");

					sb.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = document.getElementById(\"hiddenReturnValue\").value; \n");

					// If a lightbox checkbox exists and is checked, the caller receives a
					// javascript: URL instead. That URL loads the chosen value into
					// `iFrameLightbox` and switches the lightbox on.
					sb.Append("if (document.getElementById(\"checkLightboxMode\")!=null) \n");
					sb.Append("{ \n");
					sb.Append("if (document.getElementById(\"checkLightboxMode\").checked==true) \n");
					sb.Append("{ \n");
					sb.Append("win.document.getElementById(tinyMCEPopup.getWindowArg(\"input\")).value = \"javascript:document.getElementById('iFrameLightbox').src='\" + document.getElementById(\"hiddenReturnValue\").value + \"';LightboxOn(true);\"; \n");
					sb.Append("} \n");
					sb.Append("} \n");
					
					sb.Append("tinyMCEPopup.close(); \n");
					sb.Append("} \n");
					sb.Append("}; \n");
					sb.Append("tinyMCEPopup.onInit.add(FileBrowserDialogue.init, FileBrowserDialogue);");

					sb.Append("// ]]> --> \n");
					sb.Append("</script> \n");

					sb.Append("<br/> \n");
					sb.Append("<input type='button' value='OK' onclick='javascript:FileBrowserDialogue.FileBrowserCallBackSubmit();' style='width:80px;height:25px;float:left;' />");
					sb.Append("<input type='button' value='Cancel' onclick='javascript:tinyMCEPopup.close();' style='width:80px;height:25px;float:right;' />");
				}

				string Url=CommonHelper.AttachMenuContext2Url(string.Format("{0}Admin/Resource/RetrieveResourceTree.aspx",this.BaseUrl),ActiveMenuName);
				Url=string.Format("{0}&EditTool={1}&ResourceTreeRadioOption={2}",Url,this.mEditTool.ToString(),this.mResourceTreeRadioOption.ToString());
				Url=CommonHelper.AttachPrintFriendly2Url(Url,this.PrintFriendly);

				string UrlShare=CommonHelper.AttachMenuContextPageMode2Url(string.Format("{0}Admin/Resource/ModifyResource.aspx",this.BaseUrl),CommonHelper.GetActivePageMenuNameFromThisContextPage(this.ThisContextPage),PageModeEnum.UI);
				UrlShare=CommonHelper.AttachPrintFriendly2Url(UrlShare,this.PrintFriendly);

				// The cookie is read only when no node was set. A missing cookie makes `.Value`
				// throw, which is swallowed, leaving `TreeNode` empty and only the root in the
				// chain.
				string TreeNode=this.CurrentTreeNode;
				if(TreeNode.Trim().Length==0)
				{
					try
					{
						TreeNode=CommonHelper.Unescape(HttpContext.Current.Request.Cookies["CurrentTreeNode"].Value);
					}
					catch
					{
					}
				}
				// Every occurrence of the root is removed before splitting. For example, with root
				// "/Res/" and node "/Res/a/b/", the remainder "a/b/" splits into "a","b","" and
				// yields "/Res/a/" and "/Res/a/b/". Blank segments are skipped.
				string[] Paths=TreeNode.Replace(this.mResourceLogicalPath,"").Split(new Char[]{'/'});
				StringBuilder sbTreeNodes=new StringBuilder("");
				string BasePath=this.mResourceLogicalPath;
				foreach(string SinglePath in Paths)
				{
					if(SinglePath.Trim().Length>0)
					{
						BasePath=string.Format("{0}{1}/",BasePath,SinglePath);
						sbTreeNodes.AppendFormat("'{0}',",HttpUtility.JavaScriptStringEncode(BasePath));
					}
				}
				// Continuing the example gives ['/Res/','/Res/a/','/Res/a/b/']. The root always
				// comes first, and `TrimEndChar` drops the trailing comma.
				string JSTreeNodes=string.Format("['{0}',{1}]",
								HttpUtility.JavaScriptStringEncode(this.mResourceLogicalPath),
								CommonHelper.TrimEndChar(sbTreeNodes.ToString(),','));

				sb.Append("\n\n");
				sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQuery.js'></script> \n",this.BaseUrl);
				sb.AppendFormat("<script type='text/javascript' src='{0}JavaScript/jQueryFileTree/jQueryFileTree.js'></script> \n",this.BaseUrl);
				sb.AppendFormat("<link rel='stylesheet' href='{0}JavaScript/jQueryFileTree/jQueryFileTree.css' media='screen' /> \n",this.BaseUrl);

				sb.Append("\n\n");
				sb.Append("<script type='text/javascript'> \n");
				sb.Append("<!-- <![CDATA[ \n");
				// Exposed as a global so page scripts can reach the folders along the current
				// node's path.
				sb.AppendFormat("window.TreeNodesOnTheWay={0}; \n", JSTreeNodes);
				sb.Append("$(document).ready( function() { \n");
				sb.Append("$('#jQueryFileTree').fileTree({ \n");
				sb.AppendFormat("root: '{0}', \n" , HttpUtility.JavaScriptStringEncode(this.mResourceLogicalPath));
				sb.AppendFormat("script: '{0}', \n",Url);
				sb.Append("expandSpeed: 10, \n");
				sb.Append("collapseSpeed: 10, \n");
				sb.Append("multiFolder: false \n");
				// Clicking a file opens `ModifyResource.aspx` in the lightbox with
				// `Dialogue`=true, `EditTool`=false, and the file path escaped with `escape()`.
				sb.Append("}, function(file) { \n");
				sb.AppendFormat("var ModifyResourceUrl=\"{0}&Dialogue=true&EditTool=false&File=\" + escape(file); \n",UrlShare);
				sb.Append("$('#iFrameLightbox').attr('src',ModifyResourceUrl); \n");
				sb.Append("LightboxOn(true); \n");
				sb.Append("}); \n");
				sb.Append("}); \n");
				sb.Append("// ]]> --> \n");
				sb.Append("</script> \n\n");

				ReturnValue=sb.ToString();
			}
			catch(Exception ex)
			{
				ReturnValue="";
				throw ex;
			}

			return ReturnValue;
		}
	}
}
