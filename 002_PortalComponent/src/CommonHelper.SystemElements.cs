/*
 * Turns short text pixel matrices into small PNG icons coloured by theme options, and gives the
 * file name each icon is saved under. Most elements pair a Naming method, which returns a file
 * name relative to the client images folder, with a Generate method. The Generate method hands
 * that name, a background colour, a foreground colour (usually two GetOption values) and a matrix
 * to SystemElementDraw, which maps the path through the current HttpContext and calls
 * ClientImagesDraw. The two sub menu icon generators instead map the path themselves and call
 * SystemElementPageMenuIconGenerate. Overloads that take the folder path first look for a
 * culture-specific customized file and fall back to the default name. Both paths read
 * HttpContext.Current: outside a request the drawing calls silently do nothing, while the name
 * lookup throws.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;

namespace PortalComponent
{
	public partial class CommonHelper
	{
		#region "System element drawing"

		// Pixel matrices for ClientImagesDraw: rows separated by '|', 0 = background, 1 = font colour.
		private const string SystemElementDotLineMatrix = "10";
		/// <summary>
		/// A 4x4 tile with foreground only at row 0 column 0 and row 2 column 2, so just 2 of its
		/// 16 pixels take the border colour. All seven legend textures below share this pattern and
		/// differ only in colours and file name.
		/// </summary>
		private const string SystemElementTextureMatrix = "1000|0000|0010|0000";
		/// <summary>
		/// 4 wide and 7 tall, a right-pointing triangle whose widest row, row 3, is fully set. It
		/// is smaller than the Next matrix below, which has the same shape at 5 wide and 9 tall.
		/// </summary>
		private const string SystemElementRightArrowMatrix = "1000|1100|1110|1111|1110|1100|1000";
		/// <summary>
		/// 5 wide and 9 tall, widest at row 4. Used for the wizard Next icon and, in grid highlight
		/// colours, for the action indicator.
		/// </summary>
		private const string SystemElementNextMatrix = "10000|11000|11100|11110|11111|11110|11100|11000|10000";
		/// <summary>
		/// Each row is the matching Next row reversed: "10000" becomes "00001". Editing one without
		/// the other makes the Previous and Next wizard icons differ.
		/// </summary>
		private const string SystemElementPreviousMatrix = "00001|00011|00111|01111|11111|01111|00111|00011|00001";
		/// <summary>
		/// 7 wide and 4 tall. The down triangle on the next line lists the same rows in reverse
		/// order, so the ascending and descending sort icons stay mirror images of each other.
		/// </summary>
		private const string SystemElementUpTriangleMatrix = "0001000|0011100|0111110|1111111";
		private const string SystemElementDownTriangleMatrix = "1111111|0111110|0011100|0001000";
		/// <summary>
		/// 7 wide and 8 tall, drawn for the sub menu, page menu and grid overview icons in each
		/// area's own colours.
		/// </summary>
		private const string SystemElementOverviewMatrix = "1111100|1000110|1000011|1011101|1000001|1011101|1000001|1111111";
		private const string SystemElementExplanationMatrix = "0011100|0100010|0000010|0000100|0001000|0001000|0000000|0001000";
		/// <summary>
		/// An 11x7 outline frame. The active form below keeps the same frame and fills rows 2 to 4,
		/// columns 2 to 8, so the two legends differ only in that inner block.
		/// </summary>
		private const string SystemElementMainMenuLegendMatrix = "11111111111|10000000001|10000000001|10000000001|10000000001|10000000001|11111111111";
		private const string SystemElementActiveMainMenuLegendMatrix = "11111111111|10000000001|10111111101|10111111101|10111111101|10000000001|11111111111";
		/// <summary>
		/// 15 wide and 7 tall, with the frame on the outer rows and columns and a rising shape
		/// inside, drawn only in grid title colours.
		/// </summary>
		private const string SystemElementBannerLegendMatrix = "111111111111111|100000000000001|100000001000001|100000011100001|100100111110001|101111111111101|111111111111111";
		private const string SystemElementDiamondMatrix = "00100|01110|11111|01110|00100";
		/// <summary>
		/// A 9x9 frame with a horizontal bar on row 4 (columns 2 to 6) and a vertical bar on column
		/// 4 (rows 2, 3, 5 and 6). The Less matrix on the next line is identical except that the
		/// vertical bar is removed, leaving a minus sign.
		/// </summary>
		private const string SystemElementMoreMatrix = "111111111|100000001|100010001|100010001|101111101|100010001|100010001|100000001|111111111";
		private const string SystemElementLessMatrix = "111111111|100000001|100000001|100000001|101111101|100000001|100000001|100000001|111111111";
		/// <summary>
		/// A filled 7x7 disc. The OnlineNo matrix keeps exactly this disc's edge pixels and clears
		/// its inside, so the two online icons share one outline.
		/// </summary>
		private const string SystemElementOnlineMatrix = "0011100|0111110|1111111|1111111|1111111|0111110|0011100";
		private const string SystemElementOnlineNoMatrix = "0011100|0100010|1000001|1000001|1000001|0100010|0011100";
		private const string SystemElementNewMatrix = "0001000|0001000|1111111|0111110|0011100|0110110|1100011";
		/// <summary>
		/// All 49 entries are 0, so the NewNo icon is 7x7, the same size as the New icon, and every
		/// pixel is background colour.
		/// </summary>
		private const string SystemElementNewNoMatrix = "0000000|0000000|0000000|0000000|0000000|0000000|0000000";
		private const string SystemElementLegendIconMatrix = "111111111|100000001|101111101|101000101|101010101|101000101|101111101|100000001|111111111";
		/// <summary>
		/// A 5x5 reduction of the 9x9 legend icon above: a frame with a single centre pixel instead
		/// of the nested frames.
		/// </summary>
		private const string SystemElementLegendIconLwMatrix = "11111|10001|10101|10001|11111";
		private const string SystemElementAttachmentMatrix = "01110|10001|10101|10101|10101|10101|10001|10001|01110";
		private const string SystemElementRelativeMatrix = "111110000|100010000|100111110|100010010|111110010|000010010|000011110";
		private const string SystemElementCommentsMatrix = "111111111|100000001|101111101|100000001|111111111|011000000|010000000";
		private const string SystemElementKnowledgeLabelMatrix = "11111100|10000010|10110001|10110001|10000010|11111100";
		private const string SystemElementSearchMatrix = "001110000|010001000|100000100|100000100|100000100|010001000|001111000|000000110|000000011";
		/// <summary>
		/// 4 wide and 7 tall: a two-pixel column on columns 1 and 2 for rows 0 to 4, an empty row
		/// 5, and a final dot on row 6.
		/// </summary>
		private const string SystemElementExclaimMatrix = "0110|0110|0110|0110|0110|0000|0110";
		/// <summary>
		/// 9 wide and 7 tall, a tick, reused for the success, approve and form validation icons.
		/// </summary>
		private const string SystemElementCheckMatrix = "000000001|000000011|100000110|110001100|011011000|001110000|000100000";
		/// <summary>
		/// A 7x7 pair of diagonals meeting at the centre pixel (row 3, column 3). The boxed form on
		/// the next line puts a smaller cross with its centre at row 4, column 4 inside a 9x9
		/// frame.
		/// </summary>
		private const string SystemElementCrossMatrix = "1000001|0100010|0010100|0001000|0010100|0100010|1000001";
		private const string SystemElementBoxedCrossMatrix = "111111111|100000001|101000101|100101001|100010001|100101001|101000101|100000001|111111111";
		private const string SystemElementBulletMatrix = "01110|11111|11111|11111|01110";
		private const string SystemElementUpMatrix = "0001000|0011100|0101010|1001001|0001000|0001000|0001000";
		private const string SystemElementDownloadMatrix = "0001000|0001000|0001000|1001001|0101010|0011100|0001000|1111111";
		private const string SystemElementExportMatrix = "000010000|000111000|001010100|000010000|110010011|100000001|100000001|111111111";
		/// <summary>
		/// 9 wide and 5 tall, a frame open on its right side with an arrow pointing right through
		/// it.
		/// </summary>
		private const string SystemElementExportThirdPartyMatrix = "111100100|100000110|100111111|100000110|111100100";
		private const string SystemElementZipMatrix = "1111111|1001001|1010001|1001001|1010001|1001001|1011101|1011101|1111111";
		private const string SystemElementPencilMatrix = "0000011|0000111|0001110|0011100|0111000|1110000|1100000";
		private const string SystemElementSyncMatrix = "0111101|1000011|1000111|0000000|1110001|1100001|1011110";
		/// <summary>
		/// 15x15 with nothing set above row 10. Row 10 has every second column from 5 to 13 set,
		/// and rows 12 and 14 set only column 5, so the column continues downward as a dotted line.
		/// </summary>
		private const string SystemElementTreeTwigRootMatrix = "000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000000000000000|000001010101010|000000000000000|000001000000000|000000000000000|000001000000000";

		/// <summary>
		/// Writes pMatrix as the PNG pNaming in the client images folder. The colours are colour
		/// values such as GetOption returns; of a multi-part option only the first part is used.
		/// As with the other system elements, a failure leaves any earlier file in place.
		/// </summary>
		private static void SystemElementDraw(string pClientImagesLogicalPath, string pNaming, string pBackgroundColor, string pFontColor, string pMatrix)
		{
			// Any exception is dropped here and the method returns normally. This covers a missing
			// HttpContext, a path MapPath rejects, an unreadable colour and a failure inside
			// ClientImagesDraw. The caller gets no signal, so the only check is whether the file
			// exists afterwards.
			try
			{
				// The path is a plain concatenation with no separator, so pClientImagesLogicalPath
				// must end with '/'. For example, a folder "~/Images/" plus "BulletIcon.png" gives
				// "~/Images/BulletIcon.png" before MapPath turns it into a physical file path.
				// Index 0 of GetOptionInstance picks the first part of each colour value.
				ClientImagesDraw(HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, pNaming)), pMatrix, GetOptionInstance(pBackgroundColor, 0), GetOptionInstance(pFontColor, 0));
			}
			catch
			{ }
		}

		/// <summary>
		/// The first customized icon of the current culture found in any ClientImagesFormatEnum
		/// format, else pDefaultName; like SystemElementActivePageMenuIconNaming(string).
		/// </summary>
		private static string SystemElementCustomizedNaming(string pClientImagesLogicalPath, Func<string, string, string> pCustomizedNaming, string pDefaultName)
		{
			// Formats are tried in the order Enum.GetNames returns them, and the loop stops at the
			// first file that exists. If customized files exist in two formats, only the one whose
			// name comes first in that order is used.
			foreach (var lFormat in Enum.GetNames(typeof(ClientImagesFormatEnum)))
			{
				// The delegate receives the format name and the current thread's culture name and
				// returns a file name. A culture switch between requests can therefore select a
				// different customized file, or none.
				string lName = pCustomizedNaming(lFormat, Thread.CurrentThread.CurrentCulture.Name);
				// Each format costs one MapPath and one File.Exists disk check on every call,
				// because no result is cached here. This line throws when HttpContext.Current is
				// null, as it has no try/catch around it.
				if (File.Exists(HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, lName))))
					return lName;
			}
			// Reached when no format has a customized file for the culture, or when the enum has
			// no names at all. The default name is returned without checking that the default file
			// exists.
			return pDefaultName;
		}

		#endregion

		#region "Textures"

		/// <summary>
		/// Each Naming method returns a fixed name relative to the client images folder. The
		/// matching Generate method calls it, so the file written and the name handed out cannot
		/// drift apart.
		/// </summary>
		public static string SystemElementPageMenuLegendTextureNaming() { return "PageMenuLegendTexture.png"; }
		public static string SystemElementFastTagLegendTextureNaming() { return "FastTagLegendTexture.png"; }
		public static string SystemElementFastAccessLegendTextureNaming() { return "FastAccessLegendTexture.png"; }
		public static string SystemElementFastLinkLegendTextureNaming() { return "FastLinkLegendTexture.png"; }
		public static string SystemElementFastLoginLegendTextureNaming() { return "FastLoginLegendTexture.png"; }
		public static string SystemElementFastInfoLegendTextureNaming() { return "FastInfoLegendTexture.png"; }
		public static string SystemElementFastContentTitleTextureNaming() { return "FastContentTitleTexture.png"; }

		public static void SystemElementPageMenuLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageMenuLegendTextureNaming(), GetOption("PageMenuBackgroundColor"), GetOption("PageMenuBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastTagLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastTagLegendTextureNaming(), GetOption("FastTagBackgroundColor"), GetOption("FastTagBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastAccessLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastAccessLegendTextureNaming(), GetOption("FastAccessBackgroundColor"), GetOption("FastAccessBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastLinkLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLinkLegendTextureNaming(), GetOption("FastLinkBackgroundColor"), GetOption("FastLinkBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastLoginLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLoginLegendTextureNaming(), GetOption("FastLoginBackgroundColor"), GetOption("FastLoginBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastInfoLegendTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastInfoLegendTextureNaming(), GetOption("FastInfoBackgroundColor"), GetOption("FastInfoBorderColor"), SystemElementTextureMatrix); }
		public static void SystemElementFastContentTitleTextureGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastContentTitleTextureNaming(), GetOption("FastContentBackgroundColor"), GetOption("FastContentBorderColor"), SystemElementTextureMatrix); }

		#endregion

		#region "Dot Lines"

		public static string SystemElementGridNormalDotLineNaming() { return "GridNormalDotLine.png"; }
		public static string SystemElementBreadcrumbDotLineNaming() { return "BreadcrumbDotLine.png"; }
		public static string SystemElementWorkPlaceDotLineNaming() { return "WorkPlaceDotLine.png"; }
		public static string SystemElementWorkPlaceLightDotLineNaming() { return "WorkPlaceLightDotLine.png"; }
		public static string SystemElementPrintFriendlyDotLineNaming() { return "PrintFriendlyDotLine.png"; }
		public static string SystemElementPageMenuDotLineNaming() { return "PageMenuDotLine.png"; }
		public static string SystemElementFastTagDotLineNaming() { return "FastTagDotLine.png"; }
		public static string SystemElementFastAccessDotLineNaming() { return "FastAccessDotLine.png"; }
		public static string SystemElementFastLinkDotLineNaming() { return "FastLinkDotLine.png"; }
		public static string SystemElementFastLoginDotLineNaming() { return "FastLoginDotLine.png"; }
		public static string SystemElementFastInfoDotLineNaming() { return "FastInfoDotLine.png"; }
		public static string SystemElementFastContentDotLineNaming() { return "FastContentDotLine.png"; }

		/// <summary>
		/// The dot line matrix is one row "10": a 2x1 image with one foreground and one background
		/// pixel. Most areas use their BorderColor as the foreground, but Breadcrumb, WorkPlace and
		/// SubMenu use font colours.
		/// </summary>
		public static void SystemElementGridNormalDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalDotLineNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"), SystemElementDotLineMatrix); }
		/// <summary>
		/// The file name is a literal here, so renaming it means changing this string. No Naming
		/// method in this file returns it.
		/// </summary>
		public static void SystemElementGridTitleDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "GridTitleDotLine.png", GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementBreadcrumbDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementBreadcrumbDotLineNaming(), GetOption("BreadcrumbBackgroundColor"), GetOption("BreadcrumbFontColor"), SystemElementDotLineMatrix); }
		/// <summary>
		/// WorkPlace and WorkPlaceLight share ContentBackgroundColor and differ only in the
		/// foreground: ContentFontColor versus ContentLightFontColor.
		/// </summary>
		public static void SystemElementWorkPlaceDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementWorkPlaceDotLineNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementDotLineMatrix); }
		public static void SystemElementWorkPlaceLightDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementWorkPlaceLightDotLineNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentLightFontColor"), SystemElementDotLineMatrix); }
		/// <summary>
		/// Print friendly elements use fixed white and black instead of theme options. These
		/// strings still go through GetOptionInstance(…, 0) in SystemElementDraw, the same as
		/// option values.
		/// </summary>
		public static void SystemElementPrintFriendlyDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPrintFriendlyDotLineNaming(), "#FFFFFF", "#000000", SystemElementDotLineMatrix); }
		public static void SystemElementPageMenuDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageMenuDotLineNaming(), GetOption("PageMenuBackgroundColor"), GetOption("PageMenuBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementSubMenuDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "SubMenuDotLine.png", GetOption("SubMenuBackgroundColor"), GetOption("SubMenuInActiveFontColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastTagDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastTagDotLineNaming(), GetOption("FastTagBackgroundColor"), GetOption("FastTagBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastAccessDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastAccessDotLineNaming(), GetOption("FastAccessBackgroundColor"), GetOption("FastAccessBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastLinkDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLinkDotLineNaming(), GetOption("FastLinkBackgroundColor"), GetOption("FastLinkBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastLoginDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLoginDotLineNaming(), GetOption("FastLoginBackgroundColor"), GetOption("FastLoginBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastInfoDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastInfoDotLineNaming(), GetOption("FastInfoBackgroundColor"), GetOption("FastInfoBorderColor"), SystemElementDotLineMatrix); }
		public static void SystemElementFastContentDotLineGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastContentDotLineNaming(), GetOption("FastContentBackgroundColor"), GetOption("FastContentBorderColor"), SystemElementDotLineMatrix); }

		#endregion

		#region "RightArrows"

		/// <summary>
		/// Names for the two right arrows and the main menu pointer. The pointer shares this region
		/// but is drawn from the up triangle, not the arrow.
		/// </summary>
		public static string SystemElementPageMenuRightArrowNaming() { return "PageMenuRightArrow.png"; }
		public static string SystemElementBreadCrumbRightArrowNaming() { return "BreadCrumbRightArrow.png"; }
		public static string SystemElementMainMenuPointerNaming() { return "MainMenuPointer.png"; }

		public static void SystemElementPageMenuRightArrowGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageMenuRightArrowNaming(), GetOption("PageMenuBackgroundColor"), GetOption("PageMenuActiveFontColor"), SystemElementRightArrowMatrix); }
		public static void SystemElementBreadCrumbRightArrowGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementBreadCrumbRightArrowNaming(), GetOption("BreadcrumbBackgroundColor"), GetOption("BreadcrumbFontColor"), SystemElementRightArrowMatrix); }
		public static void SystemElementMainMenuPointerGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementMainMenuPointerNaming(), GetOption("MainMenuBackgroundColor"), GetOption("MainMenuActiveFontColor"), SystemElementUpTriangleMatrix); }
		/// <summary>
		/// Grid normal right arrow, written under a literal name with no Naming method.
		/// </summary>
		public static void SystemElementGridNormalRightArrowGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "GridNormalRightArrow.png", GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementRightArrowMatrix); }

		#endregion

		#region "Overview icons"

		public static string SystemElementGridNormalOverviewIconNaming() { return "GridNormalOverviewIcon.png"; }

		/// <summary>
		/// The same overview matrix is drawn three times, each time in its own area's background
		/// and its inactive or plain font colour.
		/// </summary>
		public static void SystemElementSubMenuOverviewIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "SubMenuOverviewIcon.png", GetOption("SubMenuBackgroundColor"), GetOption("SubMenuInActiveFontColor"), SystemElementOverviewMatrix); }
		public static void SystemElementPageMenuOverviewIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "PageMenuOverviewIcon.png", GetOption("PageMenuBackgroundColor"), GetOption("PageMenuInActiveFontColor"), SystemElementOverviewMatrix); }
		public static void SystemElementGridNormalOverviewIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalOverviewIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementOverviewMatrix); }

		#endregion

		#region "GridNormal GridTitle Banner"

		public static string SystemElementGridNormalExplanationIconNaming() { return "GridNormalExplanationIcon.png"; }
		public static string SystemElementGridTitleInActiveMainMenuIconLegendNaming() { return "GridTitleInActiveMainMenuIconLegend.png"; }
		public static string SystemElementGridTitleActiveMainMenuIconLegendNaming() { return "GridTitleActiveMainMenuIconLegend.png"; }
		public static string SystemElementGridTitleBannerLegendNaming() { return "GridTitleBannerLegend.png"; }

		/// <summary>
		/// Only the grid normal explanation icon has a Naming method. The GridTitle Off and On
		/// forms below use the same matrix.
		/// </summary>
		public static void SystemElementGridNormalExplanationIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalExplanationIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementExplanationMatrix); }
		/// <summary>
		/// The Off and On forms differ only in the foreground: GridTitleFontColor versus
		/// GridTitleHoverFontColor.
		/// </summary>
		public static void SystemElementGridTitleExplanationIconOffGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "GridTitleExplanationIconOff.png", GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementExplanationMatrix); }
		public static void SystemElementGridTitleExplanationIconOnGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "GridTitleExplanationIconOn.png", GetOption("GridTitleBackgroundColor"), GetOption("GridTitleHoverFontColor"), SystemElementExplanationMatrix); }
		/// <summary>
		/// Both main menu legends and the banner legend use GridTitle colours; only the matrix
		/// changes between them.
		/// </summary>
		public static void SystemElementGridTitleInActiveMainMenuIconLegendGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridTitleInActiveMainMenuIconLegendNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementMainMenuLegendMatrix); }
		public static void SystemElementGridTitleActiveMainMenuIconLegendGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridTitleActiveMainMenuIconLegendNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementActiveMainMenuLegendMatrix); }
		public static void SystemElementGridTitleBannerLegendGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridTitleBannerLegendNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementBannerLegendMatrix); }

		#endregion

		#region "SubMenu Icons & PageMenu Icons"

		/// <summary>
		/// Parameterless names are the defaults. The overloads below that take the folder path may
		/// return a customized name instead.
		/// </summary>
		public static string SystemElementInActiveSubMenuIconNaming() { return "InActiveSubMenuIcon.png"; }
		public static string SystemElementActiveSubMenuIconNaming() { return "ActiveSubMenuIcon.png"; }
		public static string SystemElementInActivePageMenuIconNaming() { return "InActivePageMenuIcon.png"; }
		/// <summary>
		/// Passes the customized naming delegate, which receives format and culture name, and this
		/// default to SystemElementCustomizedNaming. The result is a customized file when one
		/// exists for the current culture, else the default. This overload does throw without an
		/// HttpContext.
		/// </summary>
		public static string SystemElementInActiveSubMenuIconNaming(string pClientImagesLogicalPath) { return SystemElementCustomizedNaming(pClientImagesLogicalPath, CustomizedInActiveSubMenuIconNaming, SystemElementInActiveSubMenuIconNaming()); }
		public static string SystemElementActiveSubMenuIconNaming(string pClientImagesLogicalPath) { return SystemElementCustomizedNaming(pClientImagesLogicalPath, CustomizedActiveSubMenuIconNaming, SystemElementActiveSubMenuIconNaming()); }
		public static string SystemElementInActivePageMenuIconNaming(string pClientImagesLogicalPath) { return SystemElementCustomizedNaming(pClientImagesLogicalPath, CustomizedInActivePageMenuIconNaming, SystemElementInActivePageMenuIconNaming()); }

		// Admin sub menus have no customized icon; every admin sub menu shows the same pair.
		public static string SystemElementInActiveAdminSubMenuIconNaming(string pSubMenuName) { return "InActiveAdminSubMenuIcon.png"; }
		public static string SystemElementActiveAdminSubMenuIconNaming(string pSubMenuName) { return "ActiveAdminSubMenuIcon.png"; }

		/// <summary>
		/// Unlike most generators, this one maps the physical path itself and passes the whole
		/// option values to SystemElementPageMenuIconGenerate, with its own try/catch that drops
		/// any failure. It writes the default name from the parameterless overload, never a
		/// customized one.
		/// </summary>
		public static void SystemElementInActiveSubMenuIconGenerate(string pClientImagesLogicalPath) { try { SystemElementPageMenuIconGenerate(HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementInActiveSubMenuIconNaming())), GetOption("SubMenuBackgroundColor"), GetOption("SubMenuInActiveFontColor")); } catch { } }
		/// <summary>
		/// Same path as the inactive form, differing only in SubMenuActiveFontColor as the
		/// foreground.
		/// </summary>
		public static void SystemElementActiveSubMenuIconGenerate(string pClientImagesLogicalPath) { try { SystemElementPageMenuIconGenerate(HttpContext.Current.Server.MapPath(string.Format("{0}{1}", pClientImagesLogicalPath, SystemElementActiveSubMenuIconNaming())), GetOption("SubMenuBackgroundColor"), GetOption("SubMenuActiveFontColor")); } catch { } }
		/// <summary>
		/// Admin sub menu icons use the 5x5 diamond through SystemElementDraw, not
		/// SystemElementPageMenuIconGenerate. Inactive and active forms differ only in the font
		/// colour option.
		/// </summary>
		public static void SystemElementInActiveAdminSubMenuIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementInActiveAdminSubMenuIconNaming(null), GetOption("SubMenuBackgroundColor"), GetOption("SubMenuInActiveFontColor"), SystemElementDiamondMatrix); }
		public static void SystemElementActiveAdminSubMenuIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementActiveAdminSubMenuIconNaming(null), GetOption("SubMenuBackgroundColor"), GetOption("SubMenuActiveFontColor"), SystemElementDiamondMatrix); }

		#endregion

		#region "GridNormal GridTitle Banner Pagination Icons"

		/// <summary>
		/// Sort icon names: Desc uses the down triangle and Asc the up triangle, and each exists in
		/// an inactive and an active form.
		/// </summary>
		public static string SystemElementInActiveOrderByDescIconNaming() { return "InActiveOrderByDescIcon.png"; }
		public static string SystemElementActiveOrderByDescIconNaming() { return "ActiveOrderByDescIcon.png"; }
		public static string SystemElementInActiveOrderByAscIconNaming() { return "InActiveOrderByAscIcon.png"; }
		public static string SystemElementActiveOrderByAscIconNaming() { return "ActiveOrderByAscIcon.png"; }

		/// <summary>
		/// The twig root starts the dotted column at the branch (row 10) and runs it down, the
		/// counterpart of the twig node's "last" form.
		/// </summary>
		private static void SystemElementTreeTwigRootIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementTreeTwigRootIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementTreeTwigRootMatrix); }
		/// <summary>
		/// Inactive sort icons use GridTitleFontColor and active ones GridTitleHoverFontColor, all
		/// on GridTitleBackgroundColor.
		/// </summary>
		public static void SystemElementInActiveOrderByDescIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementInActiveOrderByDescIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementDownTriangleMatrix); }
		public static void SystemElementActiveOrderByDescIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementActiveOrderByDescIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleHoverFontColor"), SystemElementDownTriangleMatrix); }
		public static void SystemElementInActiveOrderByAscIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementInActiveOrderByAscIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementUpTriangleMatrix); }
		public static void SystemElementActiveOrderByAscIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementActiveOrderByAscIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleHoverFontColor"), SystemElementUpTriangleMatrix); }

		#endregion

		#region "GridNormal GridTitle Expand Collapse Icons"

		// One pair per grid type, in that grid's background and font colour options.
		public static string SystemElementLessIconNaming(GridTypeEnum pGridType) { return string.Format("{0}LessIcon.png", pGridType); }
		/// <summary>
		/// Formatting an enum writes its member name. A member named GridTitle, for example, gives
		/// "GridTitleMoreIcon.png".
		/// </summary>
		public static string SystemElementMoreIconNaming(GridTypeEnum pGridType) { return string.Format("{0}MoreIcon.png", pGridType); }

		/// <summary>
		/// The option keys are built from the same enum name, so that example member reads
		/// "GridTitleBackgroundColor" and "GridTitleFontColor". A new GridTypeEnum member needs
		/// options with matching keys, otherwise those GetOption calls look up keys that may not
		/// exist.
		/// </summary>
		public static void SystemElementLessIconGenerate(string pClientImagesLogicalPath, GridTypeEnum pGridType) { SystemElementDraw(pClientImagesLogicalPath, SystemElementLessIconNaming(pGridType), GetOption(pGridType + "BackgroundColor"), GetOption(pGridType + "FontColor"), SystemElementLessMatrix); }
		public static void SystemElementMoreIconGenerate(string pClientImagesLogicalPath, GridTypeEnum pGridType) { SystemElementDraw(pClientImagesLogicalPath, SystemElementMoreIconNaming(pGridType), GetOption(pGridType + "BackgroundColor"), GetOption(pGridType + "FontColor"), SystemElementMoreMatrix); }

		#endregion

		#region "GridNormal GridTitle Online Icons & GridNormal New Icons"

		/// <summary>
		/// Online, OnlineNo and New icons for the grids. The New icon and its blank counterpart
		/// exist only for GridNormal.
		/// </summary>
		public static string SystemElementGridNormalOnlineIconNaming() { return "GridNormalOnlineIcon.png"; }
		public static string SystemElementGridTitleOnlineIconNaming() { return "GridTitleOnlineIcon.png"; }
		public static string SystemElementGridNormalOnlineNoIconNaming() { return "GridNormalOnlineNoIcon.png"; }
		public static string SystemElementGridTitleOnlineNoIconNaming() { return "GridTitleOnlineNoIcon.png"; }
		public static string SystemElementGridNormalNewIconNaming() { return "GridNormalNewIcon.png"; }
		public static string SystemElementGridNormalNewNoIconNaming() { return "GridNormalNewNoIcon.png"; }

		/// <summary>
		/// The filled online and New icons use the area's HoverFontColor. The outline OnlineNo and
		/// the blank NewNo use the plain FontColor.
		/// </summary>
		public static void SystemElementGridNormalOnlineIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalOnlineIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalHoverFontColor"), SystemElementOnlineMatrix); }
		public static void SystemElementGridTitleOnlineIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridTitleOnlineIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleHoverFontColor"), SystemElementOnlineMatrix); }
		public static void SystemElementGridNormalOnlineNoIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalOnlineNoIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementOnlineNoMatrix); }
		public static void SystemElementGridTitleOnlineNoIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridTitleOnlineNoIconNaming(), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"), SystemElementOnlineNoMatrix); }
		public static void SystemElementGridNormalNewIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalNewIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalHoverFontColor"), SystemElementNewMatrix); }
		/// <summary>
		/// Draws the all-background 7x7 NewNo matrix, so this image is a solid block of
		/// GridNormalBackgroundColor.
		/// </summary>
		public static void SystemElementGridNormalNewNoIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementGridNormalNewNoIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementNewNoMatrix); }

		#endregion

		#region "Legend icons"

		// The plain legend icon heads the default side bar column; the Lw (small) one heads the
		// flat column styles 2 and 3.
		public static string SystemElementPageMenuLegendIconNaming() { return "PageMenuLegendIcon.png"; }
		/// <summary>
		/// Each area has a 9x9 legend icon and a 5x5 Lw form, and both read the same
		/// LegendIconColor option.
		/// </summary>
		public static string SystemElementPageMenuLegendIconLwNaming() { return "PageMenuLegendIconLw.png"; }
		public static string SystemElementFastTagLegendIconNaming() { return "FastTagLegendIcon.png"; }
		public static string SystemElementFastTagLegendIconLwNaming() { return "FastTagLegendIconLw.png"; }
		public static string SystemElementFastAccessLegendIconNaming() { return "FastAccessLegendIcon.png"; }
		public static string SystemElementFastAccessLegendIconLwNaming() { return "FastAccessLegendIconLw.png"; }
		public static string SystemElementFastLinkLegendIconNaming() { return "FastLinkLegendIcon.png"; }
		public static string SystemElementFastLinkLegendIconLwNaming() { return "FastLinkLegendIconLw.png"; }
		public static string SystemElementFastLoginLegendIconNaming() { return "FastLoginLegendIcon.png"; }
		public static string SystemElementFastLoginLegendIconLwNaming() { return "FastLoginLegendIconLw.png"; }
		public static string SystemElementFastInfoLegendIconNaming() { return "FastInfoLegendIcon.png"; }
		public static string SystemElementFastInfoLegendIconLwNaming() { return "FastInfoLegendIconLw.png"; }

		/// <summary>
		/// Background comes from the area's BackgroundColor and the icon from its LegendIconColor;
		/// the plain and Lw generators differ only in the matrix and file name.
		/// </summary>
		public static void SystemElementPageMenuLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageMenuLegendIconNaming(), GetOption("PageMenuBackgroundColor"), GetOption("PageMenuLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementPageMenuLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageMenuLegendIconLwNaming(), GetOption("PageMenuBackgroundColor"), GetOption("PageMenuLegendIconColor"), SystemElementLegendIconLwMatrix); }
		public static void SystemElementFastTagLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastTagLegendIconNaming(), GetOption("FastTagBackgroundColor"), GetOption("FastTagLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementFastTagLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastTagLegendIconLwNaming(), GetOption("FastTagBackgroundColor"), GetOption("FastTagLegendIconColor"), SystemElementLegendIconLwMatrix); }
		public static void SystemElementFastAccessLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastAccessLegendIconNaming(), GetOption("FastAccessBackgroundColor"), GetOption("FastAccessLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementFastAccessLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastAccessLegendIconLwNaming(), GetOption("FastAccessBackgroundColor"), GetOption("FastAccessLegendIconColor"), SystemElementLegendIconLwMatrix); }
		public static void SystemElementFastLinkLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLinkLegendIconNaming(), GetOption("FastLinkBackgroundColor"), GetOption("FastLinkLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementFastLinkLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLinkLegendIconLwNaming(), GetOption("FastLinkBackgroundColor"), GetOption("FastLinkLegendIconColor"), SystemElementLegendIconLwMatrix); }
		public static void SystemElementFastLoginLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLoginLegendIconNaming(), GetOption("FastLoginBackgroundColor"), GetOption("FastLoginLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementFastLoginLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastLoginLegendIconLwNaming(), GetOption("FastLoginBackgroundColor"), GetOption("FastLoginLegendIconColor"), SystemElementLegendIconLwMatrix); }
		public static void SystemElementFastInfoLegendIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastInfoLegendIconNaming(), GetOption("FastInfoBackgroundColor"), GetOption("FastInfoLegendIconColor"), SystemElementLegendIconMatrix); }
		public static void SystemElementFastInfoLegendIconLwGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFastInfoLegendIconLwNaming(), GetOption("FastInfoBackgroundColor"), GetOption("FastInfoLegendIconColor"), SystemElementLegendIconLwMatrix); }

		#endregion

		#region "GridFastContent Icons"

		/// <summary>
		/// Content icon names. The print friendly pair redraws the relative and knowledge label
		/// matrices in fixed colours.
		/// </summary>
		public static string SystemElementAttachmentIconNaming() { return "AttachmentIcon.png"; }
		public static string SystemElementRelativeIconNaming() { return "RelativeIcon.png"; }
		/// <summary>
		/// Same matrix as RelativeIcon, written under a separate name in fixed white and black.
		/// </summary>
		public static string SystemElementPrintFriendlyRelativeIconNaming() { return "PrintFriendlyRelativeIcon.png"; }
		public static string SystemElementCommentsIconNaming() { return "CommentsIcon.png"; }
		public static string SystemElementSearchIconNaming() { return "SearchIcon.png"; }
		public static string SystemElementSearchHandleNaming() { return "SearchHandle.png"; }
		public static string SystemElementKnowledgeLabelIconNaming() { return "KnowledgeLabelIcon.png"; }
		public static string SystemElementPrintFriendlyKnowledgeLabelIconNaming() { return "PrintFriendlyKnowledgeLabelIcon.png"; }

		public static void SystemElementAttachmentIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementAttachmentIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementAttachmentMatrix); }
		/// <summary>
		/// The relative and knowledge label icons use ContentLightFontColor, while the comments
		/// icon uses the full ContentFontColor.
		/// </summary>
		public static void SystemElementRelativeIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementRelativeIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentLightFontColor"), SystemElementRelativeMatrix); }
		/// <summary>
		/// Fixed white background and black foreground, so this file does not change when theme
		/// colours change.
		/// </summary>
		public static void SystemElementPrintFriendlyRelativeIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPrintFriendlyRelativeIconNaming(), "#FFFFFF", "#000000", SystemElementRelativeMatrix); }
		public static void SystemElementCommentsIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementCommentsIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementCommentsMatrix); }
		/// <summary>
		/// The icon and the handle draw the same search matrix. The icon uses the search input's
		/// colours, the handle uses the FastSearch background and inactive font colour.
		/// </summary>
		public static void SystemElementSearchIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementSearchIconNaming(), GetOption("FastSearchInputBackgroundColor"), GetOption("FastSearchInputFontColor"), SystemElementSearchMatrix); }
		public static void SystemElementSearchHandleGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementSearchHandleNaming(), GetOption("FastSearchBackgroundColor"), GetOption("FastSearchInActiveFontColor"), SystemElementSearchMatrix); }
		public static void SystemElementKnowledgeLabelIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementKnowledgeLabelIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentLightFontColor"), SystemElementKnowledgeLabelMatrix); }
		public static void SystemElementPrintFriendlyKnowledgeLabelIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPrintFriendlyKnowledgeLabelIconNaming(), "#FFFFFF", "#000000", SystemElementKnowledgeLabelMatrix); }

		#endregion

		#region "Misc Icon"

		/// <summary>
		/// Names for the miscellaneous icons. ExclaimIcon, SuccessIcon, ErrorIcon, the bracket
		/// icons and SyncIcon are generated under literal names with no Naming method here.
		/// </summary>
		public static string SystemElementBulletIconNaming() { return "BulletIcon.png"; }
		public static string SystemElementUpIconNaming() { return "UpIcon.png"; }
		public static string SystemElementWizardPreviousIconNaming() { return "WizardPreviousIcon.png"; }
		public static string SystemElementWizardNextIconNaming() { return "WizardNextIcon.png"; }
		public static string SystemElementThemeExportIconNaming() { return "ThemeExportIcon.png"; }
		public static string SystemElementThemeExportThirdPartyIconNaming() { return "ThemeExportThirdPartyIcon.png"; }
		public static string SystemElementThemeDownloadIconNaming() { return "ThemeDownloadIcon.png"; }
		public static string SystemElementThemeDeleteIconNaming() { return "ThemeDeleteIcon.png"; }
		public static string SystemElementThemeZipDeleteIconNaming() { return "ThemeZipDeleteIcon.png"; }
		public static string SystemElementThemeZipIconNaming() { return "ThemeZipIcon.png"; }
		public static string SystemElementApproveIconNaming() { return "ApproveIcon.png"; }
		public static string SystemElementApproveNotifyIconNaming() { return "ApproveNotifyIcon.png"; }
		public static string SystemElementFormValidateIconNaming() { return "FormValidateIcon.png"; }
		public static string SystemElementActionIndicatorIconNaming() { return "ActionIndicatorIcon.png"; }
		public static string SystemElementPageEditBarIconNaming() { return "PageEditBarIcon.png"; }

		/// <summary>
		/// Exclaim, Error and ApproveNotify all draw in ContentLinkHoverFontColor on the content
		/// background; ApproveNotify reuses the exclaim matrix under another name.
		/// </summary>
		public static void SystemElementExclaimIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "ExclaimIcon.png", GetOption("ContentBackgroundColor"), GetOption("ContentLinkHoverFontColor"), SystemElementExclaimMatrix); }
		public static void SystemElementSuccessIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "SuccessIcon.png", GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementCheckMatrix); }
		public static void SystemElementErrorIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "ErrorIcon.png", GetOption("ContentBackgroundColor"), GetOption("ContentLinkHoverFontColor"), SystemElementCrossMatrix); }
		public static void SystemElementBulletIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementBulletIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementBulletMatrix); }
		/// <summary>
		/// The bracket matrices are inline literals, 3 wide and 9 tall. The right one is the left
		/// one with each row reversed ("100" becomes "001").
		/// </summary>
		public static void SystemElementBracketLeftIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "BracketLeftIcon.png", GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), "111|100|100|100|100|100|100|100|111"); }
		public static void SystemElementBracketRightIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "BracketRightIcon.png", GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), "111|001|001|001|001|001|001|001|111"); }
		public static void SystemElementUpIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementUpIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementUpMatrix); }
		/// <summary>
		/// Previous and Next are mirror matrices drawn in the same content colours, so they differ
		/// only in direction.
		/// </summary>
		public static void SystemElementWizardPreviousIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementWizardPreviousIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementPreviousMatrix); }
		public static void SystemElementWizardNextIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementWizardNextIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementNextMatrix); }
		public static void SystemElementThemeExportIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeExportIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementExportMatrix); }
		public static void SystemElementThemeExportThirdPartyIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeExportThirdPartyIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementExportThirdPartyMatrix); }
		public static void SystemElementThemeDownloadIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeDownloadIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementDownloadMatrix); }
		/// <summary>
		/// Reuses the 7x7 cross in grid normal colours. The zip delete icon on the next line uses
		/// the framed cross instead.
		/// </summary>
		public static void SystemElementThemeDeleteIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeDeleteIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementCrossMatrix); }
		public static void SystemElementThemeZipDeleteIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeZipDeleteIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementBoxedCrossMatrix); }
		public static void SystemElementThemeZipIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementThemeZipIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementZipMatrix); }
		/// <summary>
		/// The approve and form validation icons draw the same check matrix in the same grid normal
		/// colours; only the file names differ.
		/// </summary>
		public static void SystemElementApproveIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementApproveIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementCheckMatrix); }
		public static void SystemElementApproveNotifyIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementApproveNotifyIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentLinkHoverFontColor"), SystemElementExclaimMatrix); }
		public static void SystemElementFormValidateIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementFormValidateIconNaming(), GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementCheckMatrix); }
		/// <summary>
		/// Reuses the Next matrix, but in GridHighlight background and font colours, unlike the
		/// wizard icon drawn in content colours.
		/// </summary>
		public static void SystemElementActionIndicatorIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementActionIndicatorIconNaming(), GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightFontColor"), SystemElementNextMatrix); }
		public static void SystemElementPageEditBarIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, SystemElementPageEditBarIconNaming(), GetOption("ContentBackgroundColor"), GetOption("ContentFontColor"), SystemElementPencilMatrix); }
		/// <summary>
		/// Sync icon under a literal name, in grid normal colours.
		/// </summary>
		public static void SystemElementSyncIconGenerate(string pClientImagesLogicalPath) { SystemElementDraw(pClientImagesLogicalPath, "SyncIcon.png", GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"), SystemElementSyncMatrix); }

		#endregion
	}
}
