/*
 * Generates the site's small decorative PNGs from text pixel matrices, and builds the HTML that
 * shows client images. Each icon, shadow strip, shadow corner and round-corner sprite is a matrix
 * of digit rows separated by '|'. It is handed with its palette to ClientImagesDraw, which writes
 * one pixel per digit, and the palettes come from colour options darkened or averaged here. Round
 * corners are drawn as one 24-cell sprite per colour set, and RoundCornerSpriteResolve keeps their
 * CSS backgrounds in GlobalObject.Sprite, reading and extending it. The shadow generators drop
 * errors raised inside their try blocks, so those failures reach no caller.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web;
using PortalComponent.UI;

namespace PortalComponent
{
	public partial class CommonHelper
	{
		#region "Client images drawing"

		/// <summary>
		/// Writes a PNG drawn from a pixel matrix: rows are separated by '|', and each digit is the
		/// index of its colour in pColors. pPath is a physical path.
		/// </summary>
		private static void ClientImagesDraw(string pPath, string pMatrix, params string[] pColors)
		{
			string[] lRows = pMatrix.Split('|');
			Color[] lColors = new Color[pColors.Length];
			for (int i = 0; i < pColors.Length; i++)
				lColors[i] = Color.FromArgb(255, GetRed(pColors[i]), GetGreen(pColors[i]), GetBlue(pColors[i]));

			// Width comes from the first row and height from the row count, so every row must be
			// as long as the first. A longer row makes SetPixel throw, and a shorter one leaves
			// its right end unset.
			Bitmap lBitmap = new Bitmap(lRows[0].Length, lRows.Length);
			for (int y = 0; y < lRows.Length; y++)
				for (int x = 0; x < lRows[y].Length; x++)
					lBitmap.SetPixel(x, y, lColors[lRows[y][x] - '0']);
			// Path.GetFullPath resolves a relative pPath against the process's current directory.
			// The shadow and round-corner callers here pass MapPath results, which are already
			// absolute.
			lBitmap.Save(Path.GetFullPath(pPath), ImageFormat.Png);
			lBitmap.Dispose();
		}

		/// <summary>
		/// The colour half way between the background and the font colour, for icons drawn dimmed.
		/// </summary>
		public static string ColorDimmer(string pBackgroundColor, string pFontColor)
		{
			// Only the first part of a multi-part background option is used. Each channel is the
			// integer mean: white #FFFFFF with black #000000 gives (255 + 0) / 2 = 127 per
			// channel, so "#7F7F7F".
			string lBackgroundColor = GetOptionInstance(pBackgroundColor, 0);
			return string.Format("#{0:X2}{1:X2}{2:X2}", (GetRed(lBackgroundColor) + GetRed(pFontColor)) / 2, (GetGreen(lBackgroundColor) + GetGreen(pFontColor)) / 2, (GetBlue(lBackgroundColor) + GetBlue(pFontColor)) / 2);
		}

		#endregion

		#region "Edit tool icons (9x9), free menu icons (5x7), topic status icons (11x11)"

		/// <summary>
		/// In every icon below, '0' takes pBackgroundColor and '1' takes pFontColor, with rows read
		/// top first. These nine rows of nine draw a diagonal stroke from the top-right corner to
		/// the bottom-left.
		/// </summary>
		public static void EditToolIconModifyGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000011|000000111|000001110|000011100|000111000|001110000|011100000|011000000|100000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconHideGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000000|000000000|001111100|010000010|100111001|010000010|001111100|000000000|000000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconShowGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "100000000|010000000|001111100|010100010|100111001|010001010|001111100|000000010|000000001", pBackgroundColor, pFontColor); }
		public static void EditToolIconOrderUpGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000000|000010000|000111000|001111100|011111110|000111000|000111000|000111000|000000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconOrderDownGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000000|000111000|000111000|000111000|011111110|001111100|000111000|000010000|000000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconDeleteGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000000|011000110|001101100|000111000|000010000|000111000|001101100|011000110|000000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconMoveGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000010000|000111000|000010000|010010010|111111111|010010010|000010000|000111000|000010000", pBackgroundColor, pFontColor); }
		public static void EditToolIconAddGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000000000|000010000|000010000|000010000|011111110|000010000|000010000|000010000|000000000", pBackgroundColor, pFontColor); }
		public static void EditToolIconHomeGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "000010000|000111000|001101100|011000110|111000111|001000100|001010100|001010100|001111100", pBackgroundColor, pFontColor); }

		/// <summary>
		/// Free menu icons are five columns by seven rows: a right-pointing triangle and a house.
		/// The hidden variants keep only their outline.
		/// </summary>
		public static void FreeMenuIconGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "10000|11000|11100|11110|11100|11000|10000", pBackgroundColor, pFontColor); }
		public static void FreeMenuIconHiddenGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "10000|11000|10100|10010|10100|11000|10000", pBackgroundColor, pFontColor); }
		public static void FreeMenuIconHomeGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00100|01110|11111|01110|01110|01110|00000", pBackgroundColor, pFontColor); }
		public static void FreeMenuIconHomeHiddenGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00100|01010|10001|01010|01010|01110|00000", pBackgroundColor, pFontColor); }

		/// <summary>
		/// Topic status icons are 11 x 11. The empty one is all '0', a square of plain background.
		/// </summary>
		public static void TopicStatusIconEmptyGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00000000000|00000000000|00000000000|00000000000|00000000000|00000000000|00000000000|00000000000|00000000000|00000000000|00000000000", pBackgroundColor, pFontColor); }
		public static void TopicStatusIconSolidGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00000000000|00001110000|00111111100|00111111100|01111111110|01111111110|01111111110|00111111100|00111111100|00001110000|00000000000", pBackgroundColor, pFontColor); }
		public static void TopicStatusIconHotGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00000100000|00001100000|00011100000|00011110000|00111110100|00111111100|01111111110|01111011110|01110001110|00111011100|00011111000", pBackgroundColor, pFontColor); }
		public static void TopicStatusIconEliteGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00000100000|00000100000|00001110000|11111111111|01111111110|00111111100|00111111100|01111011110|01110001110|11000000011|00000000000", pBackgroundColor, pFontColor); }
		public static void TopicStatusIconTabooGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "00011111000|00110001100|01110000110|11011000011|10001100001|10000110001|10000011001|11000001111|01100000110|00110001100|00011111000", pBackgroundColor, pFontColor); }
		public static void TopicStatusIconStickyGenerate(string pPath, string pBackgroundColor, string pFontColor) { ClientImagesDraw(pPath, "11111111111|00000000000|00000100000|00001110000|00011111000|00111111100|00001110000|00001110000|00001110000|00001110000|00000000000", pBackgroundColor, pFontColor); }

		#endregion

		#region "Shadow images"

		/// <summary>
		/// A shadow edge is 4px deep. It runs from the cell background (pColor darkened by pGrade,
		/// which is what the layout templates paint behind it) to the outline colour (pColor
		/// darkened by pGrade + 28) that the shadow corners use; the outline side faces the
		/// content. A single colour option uses grade 64, the shadow part of a multi-part option 0.
		/// </summary>
		private static void ShadowImageDraw(string pPath, string pMatrix, string pColor, int pGrade)
		{
			// Palette indexes 0 to 3 step 7 grades darker each. With the default grade 64 they are
			// pColor darkened by 71, 78, 85 and 92, so index 3 is the outline colour.
			ClientImagesDraw(pPath, pMatrix, ColorDarker(pColor, pGrade + 7), ColorDarker(pColor, pGrade + 14), ColorDarker(pColor, pGrade + 21), ColorDarker(pColor, pGrade + 28));
		}

		/// <summary>
		/// "0123" is a 4 x 1 strip with its darkest pixel on the right, facing the content of a
		/// left shadow. Right reverses it, and Top and Bottom are the same ramps as 1 x 4 columns.
		/// The two-argument overloads use grade 64.
		/// </summary>
		public static void ShadowImageLeftGenerate(string pPath, string pColor) { ShadowImageLeftGenerate(pPath, pColor, 64); }
		public static void ShadowImageLeftGenerate(string pPath, string pColor, int pGrade) { ShadowImageDraw(pPath, "0123", pColor, pGrade); }
		public static void ShadowImageRightGenerate(string pPath, string pColor) { ShadowImageRightGenerate(pPath, pColor, 64); }
		public static void ShadowImageRightGenerate(string pPath, string pColor, int pGrade) { ShadowImageDraw(pPath, "3210", pColor, pGrade); }
		public static void ShadowImageTopGenerate(string pPath, string pColor) { ShadowImageTopGenerate(pPath, pColor, 64); }
		public static void ShadowImageTopGenerate(string pPath, string pColor, int pGrade) { ShadowImageDraw(pPath, "0|1|2|3", pColor, pGrade); }
		public static void ShadowImageBottomGenerate(string pPath, string pColor) { ShadowImageBottomGenerate(pPath, pColor, 64); }
		public static void ShadowImageBottomGenerate(string pPath, string pColor, int pGrade) { ShadowImageDraw(pPath, "3|2|1|0", pColor, pGrade); }

		/// <summary>
		/// Every shadow image lives in the sdi folder under the client images path and is mapped
		/// through the current request, so these generators need a current HttpContext.
		/// </summary>
		private static string ShadowImagePath(string pClientImagesLogicalPath, string pNaming)
		{
			return HttpContext.Current.Server.MapPath(string.Format("{0}sdi/{1}", pClientImagesLogicalPath, pNaming));
		}

		public static string ShadowImageLogoTopNaming() { return "sdi_lg_t.png"; }
		public static string ShadowImageLogoLeftNaming() { return "sdi_lg_l.png"; }
		public static string ShadowImageLogoRightNaming() { return "sdi_lg_r.png"; }

		public static void ShadowImageLogoLeftGenerate(string pClientImagesLogicalPath)
		{
			try
			{
				// A LogoBackgroundColor without a comma is one colour drawn at grade 64. With a
				// comma, GetOptionInstance(..., 1) takes its second part as the shadow colour,
				// drawn at grade 0.
				if (GetOption("LogoBackgroundColor").IndexOf(',') == -1)
					ShadowImageLeftGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImageLogoLeftNaming()), GetOption("LogoBackgroundColor"));
				else
					ShadowImageLeftGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImageLogoLeftNaming()), GetOptionInstance(GetOption("LogoBackgroundColor"), 1), 0);
			}
			catch
			{
			}
		}

		public static void ShadowImageLogoRightGenerate(string pClientImagesLogicalPath)
		{
			try
			{
				// Same choice as the left image, drawing the mirrored strip.
				if (GetOption("LogoBackgroundColor").IndexOf(',') == -1)
					ShadowImageRightGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImageLogoRightNaming()), GetOption("LogoBackgroundColor"));
				else
					ShadowImageRightGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImageLogoRightNaming()), GetOptionInstance(GetOption("LogoBackgroundColor"), 1), 0);
			}
			catch
			{
			}
		}

		// The page shadows sit on cells painted PageBackgroundColor itself, hence grade 0.
		public static string ShadowImagePageLeftNaming() { return "sdi_pg_l.png"; }
		public static string ShadowImagePageRightNaming() { return "sdi_pg_r.png"; }
		public static string ShadowImagePageTopNaming() { return "sdi_pg_t.png"; }
		public static string ShadowImagePageBottomNaming() { return "sdi_pg_b.png"; }
		public static string ShadowImagePageTopLeftNaming() { return "sdi_pg_tl.png"; }
		public static string ShadowImagePageTopRightNaming() { return "sdi_pg_tr.png"; }
		public static string ShadowImagePageBottomLeftNaming() { return "sdi_pg_bl.png"; }
		public static string ShadowImagePageBottomRightNaming() { return "sdi_pg_br.png"; }

		/// <summary>
		/// Grade 0 makes the darkest column of each side strip PageBackgroundColor darkened by 28,
		/// which is the colour the page corners use for their outline.
		/// </summary>
		public static void ShadowImagePageLeftGenerate(string pClientImagesLogicalPath) { try { ShadowImageLeftGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageLeftNaming()), GetOption("PageBackgroundColor"), 0); } catch { } }
		public static void ShadowImagePageRightGenerate(string pClientImagesLogicalPath) { try { ShadowImageRightGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageRightNaming()), GetOption("PageBackgroundColor"), 0); } catch { } }
		public static void ShadowImagePageTopGenerate(string pClientImagesLogicalPath) { try { ShadowImageTopGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageTopNaming()), GetOption("PageBackgroundColor"), 0); } catch { } }
		public static void ShadowImagePageBottomGenerate(string pClientImagesLogicalPath) { try { ShadowImageBottomGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageBottomNaming()), GetOption("PageBackgroundColor"), 0); } catch { } }

		// 4x4 corners in the shape of the logo corners ("1" outline, "0" inside): the inside takes
		// the content background when the workplace has padding, else the colour of the bar.
		public static void ShadowImagePageTopLeftGenerate(string pClientImagesLogicalPath) { ShadowImagePageCornerGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageTopLeftNaming()), "LogoBackgroundColor", "1111|1100|1000|1000"); }
		public static void ShadowImagePageTopRightGenerate(string pClientImagesLogicalPath) { ShadowImagePageCornerGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageTopRightNaming()), "LogoBackgroundColor", "1111|0011|0001|0001"); }
		public static void ShadowImagePageBottomLeftGenerate(string pClientImagesLogicalPath) { ShadowImagePageCornerGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageBottomLeftNaming()), "CopyrightBackgroundColorLeft", "1000|1000|1100|1111"); }
		public static void ShadowImagePageBottomRightGenerate(string pClientImagesLogicalPath) { ShadowImagePageCornerGenerate(ShadowImagePath(pClientImagesLogicalPath, ShadowImagePageBottomRightNaming()), "CopyrightBackgroundColorRight", "0001|0001|0011|1111"); }

		private static void ShadowImagePageCornerGenerate(string pPath, string pInsideColorOption, string pMatrix)
		{
			try
			{
				string lInsideColor = UIHelper.WorkPlacePadding.PaddingResolve(GetOption("WorkPlacePadding")).NeedPadding ? GetOption("ContentBackgroundColor") : GetOption(pInsideColorOption);
				// Only the first part of a multi-part colour fills the inside. The outline is
				// PageBackgroundColor darkened by 28, the same colour as the darkest column of the
				// grade-0 side strips.
				ClientImagesDraw(pPath, pMatrix, GetOptionInstance(lInsideColor, 0), ColorDarker(GetOption("PageBackgroundColor"), 28));
			}
			catch
			{
			}
		}

		#endregion

		#region "Round corner sprite"

		private static string RoundCornerIdentification(string pBackgroundColor, string pBorderColor, string pCutColor)
		{
			// Each colour loses its '#', outer spaces and case before joining with '_'. For
			// example "#FFF", "#000" and " #CCC " give "fff_000_ccc", so these spelling
			// differences share one file and one set of cache keys.
			return string.Format("{0}_{1}_{2}", pBackgroundColor.Replace("#", "").Trim().ToLower(), pBorderColor.Replace("#", "").Trim().ToLower(), pCutColor.Replace("#", "").Trim().ToLower());
		}

		/// <summary>
		/// Draws rci/{background}_{border}_{cut}.png: 24 corner cells of 3x3 side by side, six per
		/// position (1 top-left, 2 top-right, 3 bottom-left, 4 bottom-right): round, tiny round, and
		/// square with no border, the horizontal border, the vertical border, or both. The shapes
		/// are those Draw.aspx serves. Returns the cells' CSS backgrounds keyed by colours and cell.
		/// </summary>
		public static PortalHashTable RoundCornerImagesGenerate(string pClientImagesLogicalPath, string pBackgroundColor, string pBorderColor, string pCutColor)
		{
			string lIdentification = RoundCornerIdentification(pBackgroundColor, pBorderColor, pCutColor);
			string lLogicalFile = string.Format("{0}rci/{1}.png", pClientImagesLogicalPath, lIdentification);
			string lPhysicalFile = HttpContext.Current.Server.MapPath(lLogicalFile);
			// The rci folder is created on demand, so the first colour set drawn on a fresh site
			// can be saved.
			if (!Directory.Exists(Path.GetDirectoryName(lPhysicalFile)))
				Directory.CreateDirectory(Path.GetDirectoryName(lPhysicalFile));

			// "0" cut colour, "1" border, "2" background; u and v are mirrored to the top-left corner.
			StringBuilder lMatrix = new StringBuilder("");
			// Three pixel rows are built, each crossing all 24 cells of three pixels, so the
			// sprite is 72 x 3 and cell n occupies columns 3n to 3n + 2.
			for (int y = 0; y < 3; y++)
			{
				if (y > 0) lMatrix.Append('|');
				for (int lCell = 0; lCell < 24; lCell++)
				{
					// Cells 0–5 are position 1, 6–11 position 2, 12–17 position 3 and 18–23
					// position 4. For example, cell 7 is position 2, mode 1.
					int lPosition = lCell / 6 + 1;
					int lMode = lCell % 6;
					for (int x = 0; x < 3; x++)
					{
						// Mirroring lets one top-left rule draw all four corners. Right corners
						// (2, 4) flip u and bottom corners (3, 4) flip v, so u = v = 0 is always
						// the outer tip.
						int u = (lPosition == 2 || lPosition == 4) ? 2 - x : x;
						int v = lPosition >= 3 ? 2 - y : y;
						// In top-left terms, mode 0 (round) reads cut-cut-border,
						// cut-border-background, border-background-background. Mode 1 (tiny) cuts
						// only the tip and borders the rest of row 0 and column 0. Modes 2–5 have
						// no cut: (mode - 2) / 2 == 1 borders column 0 (modes 4, 5) and (mode - 2)
						// % 2 == 1 borders row 0 (modes 3, 5). So mode 2 is plain background and
						// mode 5 has both borders.
						if (lMode == 0)
							lMatrix.Append(u + v < 2 ? '0' : (u + v == 2 ? '1' : '2'));
						else if (lMode == 1)
							lMatrix.Append(u + v == 0 ? '0' : (u == 0 || v == 0 ? '1' : '2'));
						else
							lMatrix.Append(((lMode - 2) / 2 == 1 && u == 0) || ((lMode - 2) % 2 == 1 && v == 0) ? '1' : '2');
					}
				}
			}
			// The palette order makes '0' the cut colour, '1' the border and '2' the background.
			// The file is written each time this runs, even if it already exists.
			ClientImagesDraw(lPhysicalFile, lMatrix.ToString(), pCutColor, pBorderColor, pBackgroundColor);

			PortalHashTable rSprite = new PortalHashTable();
			// The value shifts the shared image left by 3 px per cell, so cell 7 gets "url(...)
			// no-repeat -21px 0px".
			for (int lCell = 0; lCell < 24; lCell++)
				rSprite.Add(string.Format("{0}_{1}", lIdentification, lCell), string.Format("url({0}) no-repeat -{1}px 0px", lLogicalFile, lCell * 3));
			return rSprite;
		}

		/// <summary>
		/// The CSS background of one 3x3 corner cell. The flags are those of Draw.aspx: round,
		/// tiny, and the left, right, top and bottom borders (only the two sides that meet at the
		/// corner count). A colour set not yet in GlobalObject.Sprite is drawn and added first.
		/// </summary>
		public static string RoundCornerSpriteResolve(string pClientImagesLogicalPath, string pBackgroundColor, string pBorderColor, string pCutColor, int pPosition, int pRoundCorner, int pRoundCornerTiny, int pBorderLeft, int pBorderRight, int pBorderTop, int pBorderBelow)
		{
			// Only the two borders that meet at the corner matter: the left for positions 1 and 3,
			// the right for 2 and 4, the top for 1 and 2, and the bottom for 3 and 4.
			int lVertical = (pPosition == 1 || pPosition == 3) ? pBorderLeft : pBorderRight;
			int lHorizontal = pPosition <= 2 ? pBorderTop : pBorderBelow;
			// Flags count only when equal to 1. A round corner ignores the borders, and a square
			// one is 2 plus 2 for a vertical and 1 for a horizontal border, matching the
			// generator's modes. For example, position 4, square, right border 1 and bottom 0 give
			// mode 4 and cell (4 - 1) * 6 + 4 = 22, drawn at -66px.
			int lMode = pRoundCorner == 1 ? (pRoundCornerTiny == 1 ? 1 : 0) : 2 + (lVertical == 1 ? 2 : 0) + (lHorizontal == 1 ? 1 : 0);
			string lKey = string.Format("{0}_{1}", RoundCornerIdentification(pBackgroundColor, pBorderColor, pCutColor), (pPosition - 1) * 6 + lMode);

			// The shared table is not changed in place. On a missing key it is copied (or started
			// empty), all 24 cells of the colour set are appended, and then the copy is published,
			// so the key for positions 1 to 4 is found below.
			PortalHashTable lSprite = GlobalObject.Sprite;
			if (lSprite == null || !lSprite.ContainsKey(lKey))
			{
				lSprite = lSprite == null ? new PortalHashTable() : new PortalHashTable(lSprite);
				lSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, pBackgroundColor, pBorderColor, pCutColor));
				GlobalObject.Sprite = lSprite;
			}
			return (string)lSprite[lKey];
		}

		#endregion

		#region "Customized icons naming"

		/// <summary>
		/// For example ("png", "en") gives "CustomizedBulletIcon_en.png", and the other names
		/// follow the same pattern.
		/// </summary>
		public static string CustomizedBulletIconNaming(string pFormat, string pCulture) { return string.Format("CustomizedBulletIcon_{0}.{1}", pCulture, pFormat); }
		public static string CustomizedInActiveSubMenuIconNaming(string pFormat, string pCulture) { return string.Format("CustomizedInActiveSubMenuIcon_{0}.{1}", pCulture, pFormat); }
		public static string CustomizedActiveSubMenuIconNaming(string pFormat, string pCulture) { return string.Format("CustomizedActiveSubMenuIcon_{0}.{1}", pCulture, pFormat); }
		public static string CustomizedInActivePageMenuIconNaming(string pFormat, string pCulture) { return string.Format("CustomizedInActivePageMenuIcon_{0}.{1}", pCulture, pFormat); }
		public static string CustomizedActivePageMenuIconNaming(string pFormat, string pCulture) { return string.Format("CustomizedActivePageMenuIcon_{0}.{1}", pCulture, pFormat); }

		#endregion

		#region "Client images rendering"

		/// <summary>
		/// Pixel size of an image or Flash file, or 0x0 when it cannot be read. pPhysicalPath tells
		/// whether pPath is already physical rather than logical.
		/// </summary>
		public static Size MeasureClientImages(string pPath, bool pPhysicalPath)
		{
			try
			{
				// With pPhysicalPath set, MapPath is skipped, so a physical path can be measured
				// without a current request.
				string lPath = pPhysicalPath ? pPath : HttpContext.Current.Server.MapPath(pPath);
				if (Path.GetExtension(lPath).ToLower() == ".swf")
				{
					// SWF frame sizes are in twips, 20 per pixel, so an 11000 x 8000 twip frame
					// measures 550 x 400.
					UI.Flash.SWFFile lSWFFile = new UI.Flash.SWFFile(lPath);
					Size rSize = new Size(lSWFFile.FrameWidth / 20, lSWFFile.FrameHeight / 20);
					lSWFFile.Close();
					return rSize;
				}
				// Image.FromStream with validation off reads the size without checking all the
				// image data. Any failure, including a missing file, falls to the catch and yields
				// 0 x 0.
				using (FileStream lStream = File.OpenRead(lPath))
				using (Image lImage = Image.FromStream(lStream, false, false))
					return lImage.Size;
			}
			catch
			{
				return new Size(0, 0);
			}
		}

		/// <summary>
		/// HTML for a client image: an img tag, or for a .swf an embed sized from the file.
		/// pTransparent embeds Flash with wmode transparent, pFlashMenu keeps Flash's context menu.
		/// pAttributes is written into the tag as given.
		/// </summary>
		public static string RenderClientImages(string pLogicalPath, bool pTransparent, bool pFlashMenu, string pAttributes)
		{
			if (Path.GetExtension(pLogicalPath).ToLower() == ".swf")
			{
				// An unreadable .swf measures 0 x 0, so its embed gets width and height 0.
				Size lSize = MeasureClientImages(pLogicalPath, false);
				return string.Format("<embed src='{0}' width='{1}' height='{2}' quality='high' wmode='{3}' menu='{4}' type='application/x-shockwave-flash' {5}></embed>", HtmlEscape(pLogicalPath), lSize.Width, lSize.Height, pTransparent ? "transparent" : "opaque", pFlashMenu ? "true" : "false", pAttributes);
			}
			return string.Format("<img src='{0}' {1} />", HtmlEscape(pLogicalPath), pAttributes);
		}

		/// <summary>
		/// A pair of more/less icons that show or hide the element divContainer{pName}; pExpand
		/// says whether that element starts shown.
		/// </summary>
		public static string MoreLessButton(string pClientImagesLogicalPath, string pName, string pMoreText, string pLessText, GridTypeEnum pGridType, bool pExpand)
		{
			// pName forms the ids img{0}Less, img{0}More and divContainer{0}. The Less icon starts
			// visible when pExpand is set and the More icon otherwise, so exactly one shows at
			// first. Each click passes the clicked icon, then the other icon, the container and
			// "block" to ToggleLessMore.
			return string.Format("<img id='img{0}Less' alt='{1}' title='{1}' style='display:{2};cursor:pointer;' src='{3}{4}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}Less\"),document.getElementById(\"img{0}More\"),document.getElementById(\"divContainer{0}\"),\"block\");' />"
				+ "<img id='img{0}More' alt='{5}' title='{5}' style='display:{6};cursor:pointer;' src='{3}{7}' onclick='javascript:ToggleLessMore(document.getElementById(\"img{0}More\"),document.getElementById(\"img{0}Less\"),document.getElementById(\"divContainer{0}\"),\"block\");' />",
				pName, HtmlEscape(pLessText), pExpand ? "inline" : "none", HtmlEscape(pClientImagesLogicalPath), HtmlEscape(SystemElementLessIconNaming(pGridType)),
				HtmlEscape(pMoreText), pExpand ? "none" : "inline", HtmlEscape(SystemElementMoreIconNaming(pGridType)));
		}

		#endregion
	}
}
