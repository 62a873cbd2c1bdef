/*
 * Renders the portal's theme images to disk from colour options. GenerateEditToolIcons and
 * GenerateTopicStatusIcons each turn a logical client-image path into a physical subfolder (eti or
 * tsi), create that folder if needed, and delete every file already in it. They then call one
 * generator per icon, passing a target file path, a background colour and a foreground colour read
 * through GetOption. GenerateTopicStatusIcons reads the TopicStatus table before drawing, because
 * the icon file names come from its rows. GenerateSystemElements does no mapping or clearing
 * itself; it only passes the logical path to a fixed sequence of per-element generators. The first
 * two methods map paths through HttpContext.Current, so they must run inside a web request.
 */
using System;
using System.Data;

using System.Web;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PortalComponent
{
	/// <summary>
	/// 公用帮助类
	/// </summary>
	public partial class CommonHelper
	{		
		#region "Portal Icon"

		/// <summary>
		/// 产生编辑工具栏的图标，仅系统使用
		/// </summary>
		/// <param name="pClientImagesLogicalPath">客户端图片的逻辑路径</param>
		public static void GenerateEditToolIcons(string pClientImagesLogicalPath)
		{
			// A failure in any generator stops the remaining calls, and files already deleted or
			// written stay as they are. There are five edit-tool groups: system menu, inactive
			// main menu, active main menu, sub menu and page menu. Each group has the same eight
			// kinds, and the page group adds two home icons. The free-menu icons follow, making 64
			// calls in all. In every group the Show icon's foreground is ColorDimmer of the
			// group's background and font, not the font itself. The system-menu background comes
			// from GetOptionInstance on LogoBackgroundColor with 0, not from a plain option.
			try
			{
				// The logical path is joined without a separator, so it must already end with one:
				// "~/images/" gives "~/images/eti".
				string aPath = string.Format("{0}eti", pClientImagesLogicalPath);
				// MapPath turns the logical path into a disk path. The result goes through
				// PathTrim with a backslash and then gets exactly one backslash appended, so each
				// generator's file name can be concatenated straight onto aPhysicalPath.
				string aPhysicalPath = string.Format("{0}\\", CommonHelper.PathTrim(HttpContext.Current.Server.MapPath(aPath), "\\"));
				// The folder is created on first use. Directory.CreateDirectory also builds any
				// missing parent folders.
				if (!System.IO.Directory.Exists(aPhysicalPath))
				{
					System.IO.Directory.CreateDirectory(aPhysicalPath);
				}

				//先删除以前生成的
				System.IO.DirectoryInfo aInfo = new System.IO.DirectoryInfo(aPhysicalPath);
				// GetFiles lists only the top level, so subfolders and their contents are kept.
				// Every file directly in eti is removed, including files that no call below writes
				// again.
				foreach (System.IO.FileInfo aFileInfo in aInfo.GetFiles())
				{
					// Deletion happens before any icon is drawn. If a later step throws, the
					// folder is left only partly refilled until the method next completes. A file
					// that is open elsewhere makes Delete throw, which aborts the whole run.
					aFileInfo.Delete();
				}

				#region "设置栏-系统菜单"
				
				//修改
				CommonHelper.EditToolIconModifyGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconModifyNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//隐藏
				CommonHelper.EditToolIconHideGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconHideNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//显示
				CommonHelper.EditToolIconShowGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconShowNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,CommonHelper.ColorDimmer(GetOption("LogoBackgroundColor"),GetOption("SystemMenuFontColor")));
				//上移
				CommonHelper.EditToolIconOrderUpGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconOrderUpNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//下移
				CommonHelper.EditToolIconOrderDownGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconOrderDownNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//删除
				CommonHelper.EditToolIconDeleteGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconDeleteNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//移动
				CommonHelper.EditToolIconMoveGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconMoveNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				//添加
				CommonHelper.EditToolIconAddGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuEditToolIconAddNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));

				#endregion
				
				#region "设置栏-主菜单"
				
				//修改
				CommonHelper.EditToolIconModifyGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconModifyNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//隐藏
				CommonHelper.EditToolIconHideGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconHideNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//显示
				CommonHelper.EditToolIconShowGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconShowNaming)
					,GetOption("MainMenuBackgroundColor")
					,CommonHelper.ColorDimmer(GetOption("MainMenuBackgroundColor"),GetOption("MainMenuInActiveFontColor")));
				//上移
				CommonHelper.EditToolIconOrderUpGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconOrderUpNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//下移
				CommonHelper.EditToolIconOrderDownGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconOrderDownNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//删除
				CommonHelper.EditToolIconDeleteGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconDeleteNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//移动
				CommonHelper.EditToolIconMoveGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconMoveNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				//添加
				CommonHelper.EditToolIconAddGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuEditToolIconAddNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));

				#endregion
				
				#region "设置栏-本菜单"
				
				//修改
				CommonHelper.EditToolIconModifyGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconModifyNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//隐藏
				CommonHelper.EditToolIconHideGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconHideNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//显示
				CommonHelper.EditToolIconShowGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconShowNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,CommonHelper.ColorDimmer(GetOption("MainMenuBackgroundColorHighlight"),GetOption("MainMenuActiveFontColor")));
				//上移
				CommonHelper.EditToolIconOrderUpGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconOrderUpNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//下移
				CommonHelper.EditToolIconOrderDownGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconOrderDownNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//删除
				CommonHelper.EditToolIconDeleteGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconDeleteNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//移动
				CommonHelper.EditToolIconMoveGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconMoveNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				//添加
				CommonHelper.EditToolIconAddGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuEditToolIconAddNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));

				#endregion
				
				#region "设置栏-子菜单"
				//修改
				CommonHelper.EditToolIconModifyGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconModifyNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//隐藏
				CommonHelper.EditToolIconHideGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconHideNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//显示
				CommonHelper.EditToolIconShowGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconShowNaming)
					,GetOption("SubMenuBackgroundColor")
					,CommonHelper.ColorDimmer(GetOption("SubMenuBackgroundColor"),GetOption("SubMenuInActiveFontColor")));
				//上移
				CommonHelper.EditToolIconOrderUpGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconOrderUpNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//下移
				CommonHelper.EditToolIconOrderDownGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconOrderDownNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//删除
				CommonHelper.EditToolIconDeleteGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconDeleteNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//移动
				CommonHelper.EditToolIconMoveGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconMoveNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				//添加
				CommonHelper.EditToolIconAddGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuEditToolIconAddNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));

				#endregion
				
				#region "设置栏-页面菜单"
				
				//修改
				CommonHelper.EditToolIconModifyGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconModifyNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//隐藏
				CommonHelper.EditToolIconHideGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconHideNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//显示
				CommonHelper.EditToolIconShowGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconShowNaming)
					,GetOption("PageMenuBackgroundColor")
					,CommonHelper.ColorDimmer(GetOption("PageMenuBackgroundColor"),GetOption("PageMenuInActiveFontColor")));
				//上移
				CommonHelper.EditToolIconOrderUpGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconOrderUpNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//下移
				CommonHelper.EditToolIconOrderDownGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconOrderDownNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//删除
				CommonHelper.EditToolIconDeleteGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconDeleteNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//移动
				CommonHelper.EditToolIconMoveGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconMoveNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//添加
				CommonHelper.EditToolIconAddGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconAddNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//首页
				CommonHelper.EditToolIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconHomeNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				//首页高亮
				CommonHelper.EditToolIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuEditToolIconHomeActiveNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuActiveFontColor"));
				#endregion

			    #region "设置栏-自由菜单"
				
				//系统
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuFreeMenuIconNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				// The free-menu icons reuse the colour pairs of the edit-tool groups above. The
				// inactive main menu takes the main-menu background with the inactive font colour.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuFreeMenuIconNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				// The active main menu pairs the highlighted main-menu background with the active
				// font colour, matching the ActiveMainMenu edit-tool icons.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuFreeMenuIconNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				// As with the sub-menu edit-tool icons, only the inactive font colour is used;
				// there is no active sub-menu variant.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuFreeMenuIconNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				// The page-menu variant is drawn with the page menu's inactive font colour.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuFreeMenuIconNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				// Only the plain free-menu icon has banner-layer variants. They take grid colours
				// instead of menu colours, with the grid-normal pair here.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveBannerLayerFreeMenuIconNaming)
					,GetOption("GridNormalBackgroundColor")
					,GetOption("GridNormalFontColor"));
				// The active banner layer uses the grid-highlight background and font colours.
				CommonHelper.FreeMenuIconGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveBannerLayerFreeMenuIconNaming)
					,GetOption("GridHighlightBackgroundColor")
					,GetOption("GridHighlightFontColor"));

				// The hidden free-menu icons come in five variants, one per menu area, each with
				// the same colour pair as the matching plain icon above. The system-menu variant
				// again gets its background through GetOptionInstance on LogoBackgroundColor with
				// 0.
				CommonHelper.FreeMenuIconHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuFreeMenuIconHiddenNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				// The inactive main-menu hidden variant takes the main-menu background with the
				// inactive font.
				CommonHelper.FreeMenuIconHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuFreeMenuIconHiddenNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				// The active main-menu hidden variant takes the highlighted background with the
				// active font.
				CommonHelper.FreeMenuIconHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuFreeMenuIconHiddenNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				// The sub-menu hidden variant uses the sub-menu background with the inactive font.
				CommonHelper.FreeMenuIconHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuFreeMenuIconHiddenNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				// The page-menu hidden variant closes this group; the banner-layer colours are not
				// used for hidden icons.
				CommonHelper.FreeMenuIconHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuFreeMenuIconHiddenNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));

				// The home free-menu icons are again five per-area variants with the same colour
				// pairs. Unlike the page-menu edit-tool home icons, none of them uses an
				// active-font version.
				CommonHelper.FreeMenuIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuFreeMenuIconHomeNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				// The inactive main-menu home variant uses the plain main-menu background.
				CommonHelper.FreeMenuIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuFreeMenuIconHomeNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				// The active main-menu home variant uses the highlighted background with the
				// active font.
				CommonHelper.FreeMenuIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuFreeMenuIconHomeNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				// The sub-menu home variant uses the sub-menu background with the inactive font.
				CommonHelper.FreeMenuIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuFreeMenuIconHomeNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				// The page-menu home variant uses the page-menu background with the inactive font.
				CommonHelper.FreeMenuIconHomeGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuFreeMenuIconHomeNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));

				// The hidden home icons finish the sequence with the same five colour pairs. After
				// this, each menu area has plain, hidden, home and home-hidden free-menu images.
				CommonHelper.FreeMenuIconHomeHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,SystemMenuFreeMenuIconHomeHiddenNaming)
					,GetOptionInstance(GetOption("LogoBackgroundColor"),0)
					,GetOption("SystemMenuFontColor"));
				// The inactive main-menu home-hidden variant uses the plain main-menu background.
				CommonHelper.FreeMenuIconHomeHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,InActiveMainMenuFreeMenuIconHomeHiddenNaming)
					,GetOption("MainMenuBackgroundColor")
					,GetOption("MainMenuInActiveFontColor"));
				// The active main-menu home-hidden variant uses the highlighted background with
				// the active font.
				CommonHelper.FreeMenuIconHomeHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,ActiveMainMenuFreeMenuIconHomeHiddenNaming)
					,GetOption("MainMenuBackgroundColorHighlight")
					,GetOption("MainMenuActiveFontColor"));
				// The sub-menu home-hidden variant uses the sub-menu background with the inactive
				// font.
				CommonHelper.FreeMenuIconHomeHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,SubMenuFreeMenuIconHomeHiddenNaming)
					,GetOption("SubMenuBackgroundColor")
					,GetOption("SubMenuInActiveFontColor"));
				// This is the last generator call of the method. The page-menu pair here is the
				// background plus the inactive font, as in every page-menu free-menu icon.
				CommonHelper.FreeMenuIconHomeHiddenGenerate(string.Format("{0}{1}",aPhysicalPath,PageMenuFreeMenuIconHomeHiddenNaming)
					,GetOption("PageMenuBackgroundColor")
					,GetOption("PageMenuInActiveFontColor"));
				
				#endregion
			}
			catch(Exception e)
			{
				// The catch adds no handling: the exception still reaches the caller, and nothing
				// already deleted or written is undone.
				throw e;
			}
		}

		/// <summary>
		/// 产生主题内容状态图标，仅系统使用
		/// </summary>
		/// <param name="pClientImagesLogicalPath">客户端图片的逻辑路径</param>
		public static void GenerateTopicStatusIcons(string pClientImagesLogicalPath)
		{
			// This uses the same layout as the edit-tool folder, but under tsi. The logical path
			// again needs its own trailing separator.
			string aPath = string.Format("{0}tsi",pClientImagesLogicalPath);
			// As before, the mapped path is passed through PathTrim and given one trailing
			// backslash, so "{0}{1}_gn.png" below can append the icon name directly.
			string aPhysicalPath = string.Format("{0}\\",CommonHelper.PathTrim(HttpContext.Current.Server.MapPath(aPath),"\\"));
			// There is no try block in this method, so any folder, delete or database failure
			// propagates straight to the caller.
			if (!System.IO.Directory.Exists(aPhysicalPath))
			{
				System.IO.Directory.CreateDirectory(aPhysicalPath);
			}

			//先删除以前生成的
			System.IO.DirectoryInfo aInfo = new System.IO.DirectoryInfo(aPhysicalPath);
			// Every top-level file in tsi is removed before the table is read. A database failure
			// below therefore leaves the folder without any generated icons.
			foreach (System.IO.FileInfo aFileInfo in aInfo.GetFiles())
			{
				// Subfolders are not touched; only the files directly in tsi are deleted.
				aFileInfo.Delete();
			}

			// There are six icon-name slots, one per known status. Each stays empty unless a
			// TopicStatus row with the matching name is found; in that case the file is written as
			// just "_gn.png" or "_gt.png". Each status is drawn twice below: once as _gn.png on
			// the grid-normal background and once as _gt.png on the grid-title background. Hot,
			// Elite and Sticky use the hover font colour, and the other three use the plain font
			// colour, giving twelve files.
			string aTopicContentNormalStatusEmptyIconName = "";
			string aTopicContentNormalStatusSolidIconName = "";
			string aTopicContentNormalStatusHotIconName = "";
			string aTopicContentNormalStatusEliteIconName = "";
			string aTopicContentNormalStatusTabooIconName = "";
			string aTopicContentNormalStatusStickyIconName = "";
			// The data comes from the TopicStatus table through BuiltInConnectionString.
			BL.DataAccess.ExecuteTable aExecuteTable = new BL.DataAccess.ExecuteTable(BuiltInConnectionString,"TopicStatus","","");
			// The returned object is cast to DataTable, the type requested by the enum argument.
			DataTable aTopicStatus = (DataTable)aExecuteTable.Execute(ExecuteTableReturnObjectTypeEnum.DataTable);
			// A null or empty result is not treated as an error: all six names keep their empty
			// defaults, and all twelve icons are still generated.
			if (aTopicStatus != null && aTopicStatus.Rows.Count > 0)
			{
				// Rows are scanned in table order. If two rows carry the same status name, the
				// later row's IconName wins.
				foreach (DataRow aTopicStatusRow in aTopicStatus.Rows)
				{
					// The comparison ignores case and surrounding whitespace on the stored Name: a
					// row named " hottopic " matches HotTopic. The literal is lower-cased the same
					// way, so both sides are compared in one form.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "EmptyTopic".Trim().ToLower())
					{
						// IconName is used as read, without trimming, so any spaces in it become
						// part of the file name.
						aTopicContentNormalStatusEmptyIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
					// Each test runs on every row on its own, but the six literals differ, so one
					// row can fill at most one slot.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "SolidTopic".Trim().ToLower())
					{
						aTopicContentNormalStatusSolidIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
					// The Hot status is later drawn with the hover font colour rather than the
					// plain one.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "HotTopic".Trim().ToLower())
					{
						aTopicContentNormalStatusHotIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
					// The Elite status also gets the hover font colour when drawn.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "EliteTopic".Trim().ToLower())
					{
						aTopicContentNormalStatusEliteIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
					// The Taboo status uses the plain font colour, like Empty and Solid.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "TabooTopic".Trim().ToLower())
					{
						aTopicContentNormalStatusTabooIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
					// The Sticky status is the third one drawn with the hover font colour.
					if (ReplaceNullString(aTopicStatusRow["Name"].ToString()).Trim().ToLower() == "StickyTopic".Trim().ToLower())
					{
						aTopicContentNormalStatusStickyIconName = ReplaceNullString(aTopicStatusRow["IconName"].ToString());
					}
				}
			}

			#region "内容列表-常规"

			//无图标
			CommonHelper.TopicStatusIconEmptyGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusEmptyIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalFontColor"));
			//固定图标
			CommonHelper.TopicStatusIconSolidGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusSolidIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalFontColor"));
			//热门
			CommonHelper.TopicStatusIconHotGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusHotIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalHoverFontColor"));
			//精华
			CommonHelper.TopicStatusIconEliteGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusEliteIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalHoverFontColor"));
			//违规
			CommonHelper.TopicStatusIconTabooGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusTabooIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalFontColor"));
			//绝对固顶
			CommonHelper.TopicStatusIconStickyGenerate(string.Format("{0}{1}_gn.png",aPhysicalPath,aTopicContentNormalStatusStickyIconName)
				,GetOption("GridNormalBackgroundColor")
				,GetOption("GridNormalHoverFontColor"));
			
			#endregion

			#region "内容列表-标题"

			//无图标
			CommonHelper.TopicStatusIconEmptyGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusEmptyIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleFontColor"));
			//固定图标
			CommonHelper.TopicStatusIconSolidGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusSolidIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleFontColor"));
			//热门
			CommonHelper.TopicStatusIconHotGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusHotIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleHoverFontColor"));
			//精华
			CommonHelper.TopicStatusIconEliteGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusEliteIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleHoverFontColor"));
			//违规
			CommonHelper.TopicStatusIconTabooGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusTabooIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleFontColor"));
			//绝对固顶
			CommonHelper.TopicStatusIconStickyGenerate(string.Format("{0}{1}_gt.png",aPhysicalPath,aTopicContentNormalStatusStickyIconName)
				,GetOption("GridTitleBackgroundColor")
				,GetOption("GridTitleHoverFontColor"));

			#endregion
		}

		#region "System Elements"

		/// <summary>
		///  产生系统图形元素，仅系统使用
		/// </summary>
		/// <param name="pClientImagesLogicalPath">客户端图片的逻辑路径</param>
		public static void GenerateSystemElements(string pClientImagesLogicalPath)
		{
			// Each generator below receives the logical path, not a mapped disk path, so where its
			// files land is decided inside that generator. This method clears no folder itself. A
			// failure stops the rest of the sequence.
			try
			{
				#region "Textures"

				// The legend and content-title textures come first, and each takes only the
				// logical path.
				SystemElementPageMenuLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastTagLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastAccessLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastLinkLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastLoginLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastInfoLegendTextureGenerate(pClientImagesLogicalPath);
				SystemElementFastContentTitleTextureGenerate(pClientImagesLogicalPath);

				#endregion


				#region "Dot Lines"

				// The dot-line images follow, one call per page area, with an extra light variant
				// for the work place.
				SystemElementGridNormalDotLineGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleDotLineGenerate(pClientImagesLogicalPath);
				SystemElementBreadcrumbDotLineGenerate(pClientImagesLogicalPath);
				SystemElementWorkPlaceDotLineGenerate(pClientImagesLogicalPath);
				SystemElementWorkPlaceLightDotLineGenerate(pClientImagesLogicalPath);
				SystemElementPrintFriendlyDotLineGenerate(pClientImagesLogicalPath);
				SystemElementPageMenuDotLineGenerate(pClientImagesLogicalPath);
				SystemElementSubMenuDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastTagDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastAccessDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastLinkDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastLoginDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastInfoDotLineGenerate(pClientImagesLogicalPath);
				SystemElementFastContentDotLineGenerate(pClientImagesLogicalPath);

				#endregion

	
				#region "RightArrows"

				// Next come the arrow and pointer images for the page menu, breadcrumb, main menu
				// and grid.
				SystemElementPageMenuRightArrowGenerate(pClientImagesLogicalPath);
				SystemElementBreadCrumbRightArrowGenerate(pClientImagesLogicalPath);
				SystemElementMainMenuPointerGenerate(pClientImagesLogicalPath);
				SystemElementGridNormalRightArrowGenerate(pClientImagesLogicalPath);

				#endregion

			
				#region "Overview icons"
				
				// Overview icons exist for the sub menu, page menu and grid normal only.
				SystemElementSubMenuOverviewIconGenerate(pClientImagesLogicalPath);
				SystemElementPageMenuOverviewIconGenerate(pClientImagesLogicalPath);
				SystemElementGridNormalOverviewIconGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridNormal GridTitle Banner"


				// The grid-title explanation icon is generated twice, as off and on variants; grid
				// normal has a single one.
				SystemElementGridNormalExplanationIconGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleExplanationIconOffGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleExplanationIconOnGenerate(pClientImagesLogicalPath);
				// The grid-title legends come as inactive and active main-menu variants plus a
				// banner legend.
				SystemElementGridTitleInActiveMainMenuIconLegendGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleActiveMainMenuIconLegendGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleBannerLegendGenerate(pClientImagesLogicalPath);

				#endregion


				#region "SubMenu Icons & PageMenu Icons"

				// The sub-menu and page-menu icons are generated in inactive/active pairs, with an
				// extra pair for admin sub menus.
				SystemElementInActiveSubMenuIconGenerate(pClientImagesLogicalPath);
				SystemElementActiveSubMenuIconGenerate(pClientImagesLogicalPath);
				SystemElementInActiveAdminSubMenuIconGenerate(pClientImagesLogicalPath);
				SystemElementActiveAdminSubMenuIconGenerate(pClientImagesLogicalPath);
				SystemElementInActivePageMenuIconGenerate(pClientImagesLogicalPath);
				SystemElementActivePageMenuIconGenerate(pClientImagesLogicalPath);
				
				#endregion


				#region "GridNormal GridTitle Banner Pagination Icons"

				// These are the tree connector and node images, followed by sort-direction icons
				// in inactive/active pairs for descending and ascending order.
				SystemElementTreeLinkIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeNodeMoreIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeNodeLessIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeRootLessIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeRootMoreIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeTwigNodeIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeTwigNodeLastIconGenerate(pClientImagesLogicalPath);
				SystemElementTreeTwigRootIconGenerate(pClientImagesLogicalPath);
				// The descending pair is generated before the ascending pair.
				SystemElementInActiveOrderByDescIconGenerate(pClientImagesLogicalPath);
				SystemElementActiveOrderByDescIconGenerate(pClientImagesLogicalPath);
				SystemElementInActiveOrderByAscIconGenerate(pClientImagesLogicalPath);
				SystemElementActiveOrderByAscIconGenerate(pClientImagesLogicalPath);

				#endregion

				
				#region "GridNormal GridTitle Expand Collapse Icons"

				// The expand/collapse icons are the only calls here that take a grid type. Less
				// and More are each generated for GridNormal, GridTitle and GridHighlight, six
				// calls in total.
				SystemElementLessIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridNormal);
				SystemElementLessIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridTitle);
				SystemElementLessIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridHighlight);
				// The More icons use the same three grid types in the same order as the Less icons
				// above.
				SystemElementMoreIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridNormal);
				SystemElementMoreIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridTitle);
				SystemElementMoreIconGenerate(pClientImagesLogicalPath,GridTypeEnum.GridHighlight);

				#endregion


				#region "GridNormal GridTitle Online Icons"
				
				// The online indicators and their OnlineNo counterparts are generated for both
				// grid normal and grid title.
				SystemElementGridNormalOnlineIconGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleOnlineIconGenerate(pClientImagesLogicalPath);
				SystemElementGridNormalOnlineNoIconGenerate(pClientImagesLogicalPath);
				SystemElementGridTitleOnlineNoIconGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridNormal New Icons"

				// The New icon and its NewNo counterpart exist only for grid normal.
				SystemElementGridNormalNewIconGenerate(pClientImagesLogicalPath);
				SystemElementGridNormalNewNoIconGenerate(pClientImagesLogicalPath);

				#endregion


				#region "PageMenuLegend"

				// From here on, each legend gets two generators, a plain one and an Lw one. This
				// applies to the page menu, fast tag, fast access, fast link, fast login and fast
				// info legends.
				SystemElementPageMenuLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementPageMenuLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "FastTagLegend"

				// The fast-tag legend gets a plain and an Lw variant.
				SystemElementFastTagLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementFastTagLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridFastAccessLegend"

				// The fast-access legend gets a plain and an Lw variant.
				SystemElementFastAccessLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementFastAccessLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "FastLinkLegend"

				// The fast-link legend gets a plain and an Lw variant.
				SystemElementFastLinkLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementFastLinkLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "FastLoginLegend"

				// The fast-login legend gets a plain and an Lw variant.
				SystemElementFastLoginLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementFastLoginLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "FastInfoLegend"

				// The fast-info legend gets a plain and an Lw variant, the last such pair.
				SystemElementFastInfoLegendIconGenerate(pClientImagesLogicalPath);
				SystemElementFastInfoLegendIconLwGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridFastContentAttachment Icon"

				// The attachment has a single icon with no print-friendly counterpart.
				SystemElementAttachmentIconGenerate(pClientImagesLogicalPath);

				#endregion

				
				#region "GridFastContentRelative Icon"

				// The relative icon has a print-friendly counterpart, as does the knowledge label
				// below.
				SystemElementRelativeIconGenerate(pClientImagesLogicalPath);
				SystemElementPrintFriendlyRelativeIconGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridFastContentComments Icon"

				// The comments icon is a single call.
				SystemElementCommentsIconGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridFastContentTitle Icon"

				// The search icon is generated together with its handle image.
				SystemElementSearchIconGenerate(pClientImagesLogicalPath);
				SystemElementSearchHandleGenerate(pClientImagesLogicalPath);

				#endregion


				#region "GridFastContentKnowledgeLabel Icon"

				// The knowledge-label icon is followed by its print-friendly counterpart.
				SystemElementKnowledgeLabelIconGenerate(pClientImagesLogicalPath);
				SystemElementPrintFriendlyKnowledgeLabelIconGenerate(pClientImagesLogicalPath);

				#endregion

				
				#region "Misc Icon"

				// These are miscellaneous icons. No call here uses another's return value, so they
				// are linked only by the shared path argument.
				SystemElementExclaimIconGenerate(pClientImagesLogicalPath);
				SystemElementSuccessIconGenerate(pClientImagesLogicalPath);
				SystemElementErrorIconGenerate(pClientImagesLogicalPath);
				SystemElementBulletIconGenerate(pClientImagesLogicalPath);
				SystemElementBracketLeftIconGenerate(pClientImagesLogicalPath);
				SystemElementBracketRightIconGenerate(pClientImagesLogicalPath);
				SystemElementUpIconGenerate(pClientImagesLogicalPath);
				SystemElementWizardPreviousIconGenerate(pClientImagesLogicalPath);
				SystemElementWizardNextIconGenerate(pClientImagesLogicalPath);
				// The theme-related icons cover export, third-party export, download, delete, zip
				// delete and zip.
				SystemElementThemeExportIconGenerate(pClientImagesLogicalPath);
				SystemElementThemeExportThirdPartyIconGenerate(pClientImagesLogicalPath);
				SystemElementThemeDownloadIconGenerate(pClientImagesLogicalPath);
				SystemElementThemeDeleteIconGenerate(pClientImagesLogicalPath);
				SystemElementThemeZipDeleteIconGenerate(pClientImagesLogicalPath);
				SystemElementThemeZipIconGenerate(pClientImagesLogicalPath);
				// The approve icon is followed by its notify variant.
				SystemElementApproveIconGenerate(pClientImagesLogicalPath);
				SystemElementApproveNotifyIconGenerate(pClientImagesLogicalPath);
				SystemElementFormValidateIconGenerate(pClientImagesLogicalPath);
				SystemElementActionIndicatorIconGenerate(pClientImagesLogicalPath);
				SystemElementPageEditBarIconGenerate(pClientImagesLogicalPath);
				// This is the last element generated; anything it throws reaches the catch below.
				SystemElementSyncIconGenerate(pClientImagesLogicalPath);

				#endregion

			}
			catch(Exception e)
			{
				// The catch only rethrows; elements generated before the failure stay on disk.
				throw e;
			}
		}
			
		#endregion

		#endregion
					
	}
}
