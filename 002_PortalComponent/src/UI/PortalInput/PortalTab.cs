/*
 * Renders a tab strip as markup text: a header row of round-corner tab buttons, one content div
 * per tab, hidden inputs listing the tabs and the active one, and a short script. The script
 * highlights the active tab and runs OnClickJavascript after a delay. Name, Title, TitleTips and
 * Content are parallel lists read by the same index, so the other three need at least as many
 * items as Name. The active tab comes from a cookie named by Identity when one can be read,
 * otherwise from ActiveItem, and falls back to the first tab.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Web;
using PortalComponent.UI.PortalDataPresentation;

namespace PortalComponent.UI.PortalInput
{
	public class PortalTab:PortalComponentBase
	{
		private string mClientImagesLogicalPath = "";
		private string mIdentity = "";
		/// <summary>
		/// Tab names; a name wrapped in square brackets, such as [Draft], marks a tab whose header
		/// and content are both hidden.
		/// </summary>
		private ArrayList mName = null;
		private ArrayList mTitle = null;
		private ArrayList mTitleTips = null;
		private ArrayList mContent = null;
		private string mActiveItem = "";
		private string mOnClickJavascript = "";

		public string ClientImagesLogicalPath
		{
			get{return mClientImagesLogicalPath;}
			set{mClientImagesLogicalPath = value;}
		}
		public string Identity
		{
			get{return mIdentity;}
			set{mIdentity = value;}
		}
		public ArrayList Name
		{
			get{return mName;}
			set{mName = value;}
		}
		public ArrayList Title
		{
			get{return mTitle;}
			set{mTitle = value;}
		}
		public ArrayList TitleTips
		{
			get{return mTitleTips;}
			set{mTitleTips = value;}
		}
		public ArrayList Content
		{
			get{return mContent;}
			set{mContent = value;}
		}
		public string ActiveItem
		{
			get{return mActiveItem;}
			set{mActiveItem = value;}
		}
		public string OnClickJavascript
		{
			get{return mOnClickJavascript;}
			set{mOnClickJavascript = value;}
		}

		public PortalTab(){}


		public PortalTab(string pBaseUrl,string pClientImagesLogicalPath,string pIdentity,
			ArrayList pName,ArrayList pTitle,ArrayList pTitleTips,ArrayList pContent,
			string pActiveItem)
		{
			BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
			mIdentity = pIdentity;
			mName = pName;
			mTitle = pTitle;
			mTitleTips = pTitleTips;
			mContent = pContent;
			mActiveItem = pActiveItem;
		}

		public PortalTab(string pBaseUrl,string pClientImagesLogicalPath,string pIdentity,
			ArrayList pName,ArrayList pTitle,ArrayList pTitleTips,ArrayList pContent,
			string pActiveItem,string pOnClickJavascript):this(pBaseUrl,pClientImagesLogicalPath,
			pIdentity,pName,pTitle,pTitleTips,pContent,pActiveItem)
		{
			mOnClickJavascript = pOnClickJavascript;
		}

		/// <summary>
		/// Render also overwrites mActiveItem and mOnClickJavascript with the values it resolved,
		/// so the properties read afterwards reflect this call.
		/// </summary>
		public string Render()
		{
			StringBuilder ss = new StringBuilder("");
			string result = "";

			//---如果是ajax回传，则读取用户选择的tab...
			string tabItem = "";
			// Any exception while reading, such as a missing cookie or no current request, leaves
			// tabItem empty so the existing ActiveItem is kept.
			try
			{
				tabItem = CommonHelper.Unescape(HttpContext.Current.Request.Cookies[mIdentity].Value);
			}
			catch
			{
				tabItem = "";
			}
			if(tabItem.Trim().Length > 0)
				mActiveItem = tabItem;
			//---如果是ajax回传，则读取用户选择的tab...

			ss.Append("<table class='TabContainer' cellspacing='0' cellpadding='0'><tr><td>\n");
			for(int i=0;i<mName.Count;i++)
			{
				string name = (string)mName[i];
				string title = (string)mTitle[i];
				string tips = (string)mTitleTips[i];
				string miscProperty = "";

				if(Regex.IsMatch(name,@"^\[[^\]]+\]$",RegexOptions.IgnoreCase))
					miscProperty = "style='display:none;'"; //---如果按[]括起来，则表示隐藏----

				if(mOnClickJavascript.Trim().Length > 0)
				{
					PortalRoundCornerGrid pRoundCornerGrid = new PortalRoundCornerGrid(
						PortalRoundCornerGridEnum.Tab,name,title,
						mIdentity,tips,true,mOnClickJavascript);
					pRoundCornerGrid.MiscProperty = miscProperty;
					ss.AppendFormat("{0}",pRoundCornerGrid.Render());
				}
				else
				{
					PortalRoundCornerGrid pRoundCornerGrid = new PortalRoundCornerGrid(
						PortalRoundCornerGridEnum.Tab,name,title,
						mIdentity,tips,true);
					pRoundCornerGrid.MiscProperty = miscProperty;
					ss.AppendFormat("{0}",pRoundCornerGrid.Render());
				}
			}
			ss.Append("</td></tr></table>\n\n");


			StringBuilder ssTabs = new StringBuilder("");
			bool isExist = false;

			// Matching is trimmed and case-insensitive, and an active name not in the list is
			// cleared so the first tab is chosen below. For example, with names a and b, a cookie
			// value B selects b, while c falls back to a.
			for(int i=0;i<mName.Count;i++)
			{
				string TabItem4Name = (string)mName[i];

				if(TabItem4Name.Trim().ToLower() == mActiveItem.Trim().ToLower())
				{
					isExist = true;
					break;
				}
			}
			if(!isExist)
				mActiveItem = "";

			for(int i=0;i<mName.Count;i++)
			{
				string name = (string)mName[i];
				string content = (string)mContent[i];
				string display = "block";

				// Each name is followed by a comma, so tabs a and b give a,b, in the hidden input.
				ssTabs.AppendFormat("{0},",name);	

				if(i==0 && mActiveItem.Trim().Length == 0)
					mActiveItem = name;


				// A bracketed name stays hidden even when it is the active tab.
				if(mActiveItem.Trim().ToLower() == name.Trim().ToLower() 
					&& !Regex.IsMatch(name,@"^\[[^\]]+\]$",RegexOptions.IgnoreCase))
					display = "block";
				else
					display = "none";

				ss.AppendFormat("<div id='divTabContent{0}' style='width:100%;clear:left;display:{1};'>\n",
					name,display);
				ss.Append(content);
				ss.AppendFormat("</div>\n\n");
			}
			ss.AppendFormat("<input type='hidden' name='hiddenTabs{0}' id='hiddenTabs{0}' value='{1}' />\n\n",
				mIdentity,CommonHelper.HtmlEscape(ssTabs.ToString()));
			ss.AppendFormat("<input type='hidden' name='hiddenActiveTab{0}' id='hiddenActiveTab{0}' value='{1}' />\n\n",
				mIdentity,mActiveItem.Trim());


			// The trailing semicolon makes the value a complete statement inside the setTimeout
			// string; an empty value yields setTimeout('',delay).
			if(mOnClickJavascript.Trim().Length > 0)
				mOnClickJavascript = string.Format("{0};",mOnClickJavascript);
			else
				mOnClickJavascript = "";

			ss.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\n");
			ss.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\n");
			// PortalRoundCornerGridEnum.Tab is written into the script by its enum name.
			ss.AppendFormat("RcgHover(\"{0}\",\"{1}\");\t\t\t\t\t\t\n",PortalRoundCornerGridEnum.Tab,mActiveItem);
			ss.AppendFormat("window.setTimeout('{0}',{1});\t\t\t\t\t\t\n",mOnClickJavascript,CommonHelper.TinyMceDelay); // 延迟时间完全取决于TinyMce加载时间的长短...避免在onclick时，HTML数据还没完全出现
			ss.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\n");
			ss.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
	

			result = ss.ToString();
			return result;
		}

	}
}
