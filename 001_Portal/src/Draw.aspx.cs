/*
 * Serves one 3x3 bitmap tile as image/bmp, used to draw one corner of a bordered box. Page_Load
 * copies ten query-string values into the page's string fields and then calls DrawRoundCorner,
 * which reads only those fields and takes no arguments. Position "1" to "4" picks the corner.
 * RoundCorner chooses between a rounded corner, cut off with pixels in the transparent color, and
 * a square corner whose border edges come from the border flags. RoundCornerTiny narrows the
 * rounded cut to a single pixel, and CommonHelper turns each color string into its red, green and
 * blue parts.
 */
namespace Portal
{
    using System;
    using System.Drawing.Imaging;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.IO;
    using System.Drawing;
    using PortalComponent;

    /// <summary>
    /// The page keeps no state beyond these fields, and Page_Load fills all of them for each
    /// request before any drawing starts.
    /// </summary>
    public class Draw : TemplateBase
    {
        /// <summary>
        /// Color strings from the query string, each split by CommonHelper.GetRed, GetGreen and
        /// GetBlue. The background color fills the inside of the tile and the border color draws
        /// its edge.
        /// </summary>
        private string mBackgroundColor = "";
        private string mBorderColor = "";
        /// <summary>
        /// Color for pixels outside a rounded corner. The tile is 24-bit with no alpha channel, so
        /// these pixels are painted opaque in this color rather than left see-through, and the
        /// color should match whatever lies behind the box.
        /// </summary>
        private string mTransparentColor = "";
        /// <summary>
        /// Corner selector, trimmed and compared with "1" to "4". Going by where each branch puts
        /// its cut-off pixels, 1 is top-left, 2 top-right, 3 bottom-left and 4 bottom-right. Any
        /// other value draws nothing.
        /// </summary>
        private string mPosition = "";
        /// <summary>
        /// Compared with "true" after trimming and lower-casing. Any other value selects the
        /// square-corner drawing.
        /// </summary>
        private string mRoundCorner = "False";
        /// <summary>
        /// Read only for rounded corners. Only "false" (any case, spaces trimmed) gives the
        /// three-pixel diagonal cut; every other value gives the one-pixel cut.
        /// </summary>
        private string mRoundCornerTiny = "False";
        /// <summary>
        /// Edge flags for square corners, each matched only against exactly "0" or "1". Each
        /// position reads just the two flags of its own corner; for example, position 1 reads left
        /// and top.
        /// </summary>
        private string mBorderLeft = "0";
        private string mBorderRight = "0";
        private string mBorderTop = "0";
        private string mBorderBelow = "0";

        /// <summary>
        /// Attached to the Load event by InitializeComponent. The reads here sit outside
        /// DrawRoundCorner's try block, so an exception from GetQueryString is not swallowed by
        /// that method's catch.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            PageFrameInitialization();
            // All ten fields are assigned here before DrawRoundCorner runs, so the initial values
            // in the field declarations never reach the drawing code.
            mBackgroundColor = GetQueryString("BackgroundColor");
            mBorderColor = GetQueryString("BorderColor");
            mTransparentColor = GetQueryString("TransparentColor");
            mPosition = GetQueryString("Position");                                    
            mRoundCorner = GetQueryString("RoundCorner");
            mRoundCornerTiny = GetQueryString("RoundCornerTiny");
            mBorderLeft = GetQueryString("BorderLeft");
            mBorderRight = GetQueryString("BorderRight");
            mBorderTop = GetQueryString("BorderTop");
            mBorderBelow = GetQueryString("BorderBelow");            
            // Must come after all ten assignments, because DrawRoundCorner reads its inputs only
            // from the fields.
            DrawRoundCorner();
        }

        /// <summary>
        /// Picks one of four corners by position, then a rounded or a square layout for that
        /// corner. It sets the pixels of a 3x3 bitmap with SetPixel(x, y), where x is the column
        /// and y the row, both counted from the top-left, and writes the bitmap into the response
        /// as BMP bytes. Each of the eight leaf branches repeats the same bitmap, color and output
        /// steps, so a change to the output must be made in all eight.
        /// </summary>
        private void DrawRoundCorner()
        {
            // Any exception raised while parsing colors, drawing or writing is caught by the empty
            // catch at the end and dropped. Nothing is logged and no error reaches the caller.
            try
            {
                // Trim lets " 1 " still match, and ToUpper has no effect on digits. When mPosition
                // matches none of "1" to "4", no branch runs and the method writes nothing.
                if (mPosition.Trim().ToUpper() == "1")
                    if (mRoundCorner.Trim().ToLower() == "true")
                    {
                        // Format24bppRgb stores red, green and blue per pixel with no alpha, so
                        // the corner cannot hold real transparency. This is why a transparent
                        // color is painted instead.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        // Alpha is fixed at 255, fully opaque, and the three helper calls each
                        // take one component from the same color string.
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        // Only the rounded branches read the transparent color. The square
                        // branches ignore the TransparentColor query value.
                        System.Drawing.Color transparent = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mTransparentColor), CommonHelper.GetGreen(mTransparentColor), CommonHelper.GetBlue(mTransparentColor));
                        // The test compares against "FALSE" after ToUpper, so only a false value
                        // picks the larger cut. An unrecognised value such as "no" falls through
                        // to the tiny layout below.
                        if (mRoundCornerTiny.Trim().ToUpper() == "FALSE")
                        {
                            // Large top-left cut. Transparent fills the top-left triangle (0,0),
                            // (1,0), (0,1), the border runs diagonally through (2,0), (1,1),
                            // (0,2), and background fills the bottom-right triangle. The nine
                            // calls set each pixel exactly once.
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(1, 1, border);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(0, 0, transparent);
                            bmp.SetPixel(1, 0, transparent);
                            bmp.SetPixel(0, 1, transparent);
                        }
                        else
                        {
                            // Tiny top-left cut. Background fills the 2x2 block at the
                            // bottom-right, the border forms an L along (1,0), (2,0) and (0,1),
                            // (0,2), and only the corner pixel (0,0) is transparent. The 4 + 4 + 1
                            // pixels make up all nine.
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(0, 0, transparent);
                        }
                        // Sets the content type so the browser treats the bytes as a BMP image.
                        Response.ContentType = "image/bmp";
                        // Clear drops any output already buffered, so the BMP bytes start the
                        // response body.
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        // The bitmap is encoded into a memory stream first, then copied to
                        // Response.OutputStream with WriteTo.
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        // Disposed only after its bytes have been copied into the response.
                        bmp.Dispose();
                    }
                    else
                    {
                        // Square top-left corner. There are no transparent pixels, and which edges
                        // get the border color depends on BorderLeft and BorderTop.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        // The four branches cover the four combinations of "0" and "1". Any other
                        // flag value, such as "2" or "yes", matches none of them, so no pixel is
                        // set and the bitmap is sent as created. With both flags set, background
                        // fills the bottom-right 2x2 block and the border covers the top row and
                        // the left column, which share (0,0).
                        if ((mBorderLeft.Trim().ToUpper() == "1") && (mBorderTop.Trim().ToUpper() == "1"))
                        {
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(0, 2, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "1") && (mBorderTop.Trim().ToUpper() == "0"))
                        {
                            // Left edge only: column x = 0 is border and the two right-hand
                            // columns are background.
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(0, 2, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "0") && (mBorderTop.Trim().ToUpper() == "1"))
                        {
                            // Top edge only: row y = 0 is border and the two lower rows are
                            // background.
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 0, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "0") && (mBorderTop.Trim().ToUpper() == "0"))
                        {
                            // Neither edge: all nine pixels take the background color, giving a
                            // plain filled tile.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                        }
                        // Same output sequence as in the rounded branch above.
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                else if (mPosition.Trim().ToUpper() == "2")
                    if (mRoundCorner.Trim().ToLower() == "true")
                    {
                        // Position 2 mirrors position 1 left to right, with the cut-off pixels at
                        // the top-right.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        System.Drawing.Color transparent = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mTransparentColor), CommonHelper.GetGreen(mTransparentColor), CommonHelper.GetBlue(mTransparentColor));
                        if (mRoundCornerTiny.Trim().ToUpper() == "FALSE")
                        {
                            // Large top-right cut. Transparent at (1,0), (2,0), (2,1), border
                            // along the diagonal (0,0), (1,1), (2,2), and background at (0,1),
                            // (0,2), (1,2).
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 1, border);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(1, 0, transparent);
                            bmp.SetPixel(2, 0, transparent);
                            bmp.SetPixel(2, 1, transparent);
                        }
                        else
                        {
                            // Tiny top-right cut. Background fills the bottom-left 2x2 block, the
                            // border runs along (0,0), (1,0) and down (2,1), (2,2), and only (2,0)
                            // is transparent.
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(2, 0, transparent);
                        }
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                    else
                    {
                        // Square top-right corner, driven by BorderTop and BorderRight. The flag
                        // matching works as at position 1, so values other than "0" or "1" set no
                        // pixels.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        // Both edges: the top row and the right column are border, meeting at
                        // (2,0), and the bottom-left 2x2 block is background.
                        if ((mBorderTop.Trim().ToUpper() == "1") && (mBorderRight.Trim().ToUpper() == "1"))
                        {
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 2, border);
                        }
                        else if ((mBorderTop.Trim().ToUpper() == "1") && (mBorderRight.Trim().ToUpper() == "0"))
                        {
                            // Top only: row y = 0 is border and rows 1 and 2 are background.
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 0, border);
                            bmp.SetPixel(2, 0, border);
                        }
                        else if ((mBorderTop.Trim().ToUpper() == "0") && (mBorderRight.Trim().ToUpper() == "1"))
                        {
                            // Right only: column x = 2 is border and columns 0 and 1 are
                            // background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 2, border);
                        }
                        else if ((mBorderTop.Trim().ToUpper() == "0") && (mBorderRight.Trim().ToUpper() == "0"))
                        {
                            // Neither edge: all nine pixels are background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                        }
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                else if (mPosition.Trim().ToUpper() == "3")
                    if (mRoundCorner.Trim().ToLower() == "true")
                    {
                        // Position 3 mirrors position 1 top to bottom, with the cut-off pixels at
                        // the bottom-left.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        System.Drawing.Color transparent = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mTransparentColor), CommonHelper.GetGreen(mTransparentColor), CommonHelper.GetBlue(mTransparentColor));
                        if (mRoundCornerTiny.Trim().ToUpper() == "FALSE")
                        {
                            // Large bottom-left cut. Transparent at (0,1), (0,2), (1,2), border on
                            // the diagonal (0,0), (1,1), (2,2), and background at (1,0), (2,0),
                            // (2,1).
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(1, 1, border);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(0, 1, transparent);
                            bmp.SetPixel(0, 2, transparent);
                            bmp.SetPixel(1, 2, transparent);
                        }
                        else
                        {
                            // Tiny bottom-left cut. Background in the top-right 2x2 block, the
                            // border down (0,0), (0,1) and along (1,2), (2,2), and only (0,2) is
                            // transparent.
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(0, 2, transparent);
                        }
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                    else
                    {
                        // Square bottom-left corner, driven by BorderLeft and BorderBelow, with
                        // the same exact "0" or "1" matching.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        // Both edges: the left column and the bottom row are border, meeting at
                        // (0,2), and the top-right 2x2 block is background.
                        if ((mBorderLeft.Trim().ToUpper() == "1") && (mBorderBelow.Trim().ToUpper() == "1"))
                        {
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 2, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "1") && (mBorderBelow.Trim().ToUpper() == "0"))
                        {
                            // Left only: column x = 0 is border and the rest is background.
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                            bmp.SetPixel(0, 0, border);
                            bmp.SetPixel(0, 1, border);
                            bmp.SetPixel(0, 2, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "0") && (mBorderBelow.Trim().ToUpper() == "1"))
                        {
                            // Below only: row y = 2 is border and rows 0 and 1 are background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 2, border);
                        }
                        else if ((mBorderLeft.Trim().ToUpper() == "0") && (mBorderBelow.Trim().ToUpper() == "0"))
                        {
                            // Neither edge: all nine pixels are background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                        }
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                else if (mPosition.Trim().ToUpper() == "4")
                    if (mRoundCorner.Trim().ToLower() == "true")
                    {
                        // Position 4 is position 1 turned half a turn, with the cut-off pixels at
                        // the bottom-right.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        System.Drawing.Color transparent = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mTransparentColor), CommonHelper.GetGreen(mTransparentColor), CommonHelper.GetBlue(mTransparentColor));
                        if (mRoundCornerTiny.Trim().ToUpper() == "FALSE")
                        {
                            // Large bottom-right cut. Transparent at (1,2), (2,1), (2,2), border
                            // on the anti-diagonal (0,2), (1,1), (2,0), and background at (0,0),
                            // (1,0), (0,1).
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 1, border);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(1, 2, transparent);
                            bmp.SetPixel(2, 1, transparent);
                            bmp.SetPixel(2, 2, transparent);
                        }
                        else
                        {
                            // Tiny bottom-right cut. Background in the top-left 2x2 block, the
                            // border along (0,2), (1,2) and up (2,0), (2,1), and only (2,2) is
                            // transparent.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 0, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 2, transparent);
                        }
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
                    else
                    {
                        // Square bottom-right corner, driven by BorderRight and BorderBelow, with
                        // the same exact "0" or "1" matching.
                        Bitmap bmp = new Bitmap(3, 3, PixelFormat.Format24bppRgb);
                        System.Drawing.Color back = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBackgroundColor), CommonHelper.GetGreen(mBackgroundColor), CommonHelper.GetBlue(mBackgroundColor));
                        System.Drawing.Color border = System.Drawing.Color.FromArgb(255, CommonHelper.GetRed(mBorderColor), CommonHelper.GetGreen(mBorderColor), CommonHelper.GetBlue(mBorderColor));
                        // Both edges: the bottom row and the right column are border, meeting at
                        // (2,2), and the top-left 2x2 block is background.
                        if ((mBorderRight.Trim().ToUpper() == "1") && (mBorderBelow.Trim().ToUpper() == "1"))
                        {
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 0, border);
                        }
                        else if ((mBorderRight.Trim().ToUpper() == "1") && (mBorderBelow.Trim().ToUpper() == "0"))
                        {
                            // Right only: column x = 2 is border and columns 0 and 1 are
                            // background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, border);
                            bmp.SetPixel(2, 1, border);
                            bmp.SetPixel(2, 0, border);
                        }
                        else if ((mBorderRight.Trim().ToUpper() == "0") && (mBorderBelow.Trim().ToUpper() == "1"))
                        {
                            // Below only: row y = 2 is border and the two upper rows are
                            // background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, border);
                            bmp.SetPixel(1, 2, border);
                            bmp.SetPixel(2, 2, border);
                        }
                        else if ((mBorderRight.Trim().ToUpper() == "0") && (mBorderBelow.Trim().ToUpper() == "0"))
                        {
                            // Neither edge: all nine pixels are background.
                            bmp.SetPixel(0, 0, back);
                            bmp.SetPixel(1, 0, back);
                            bmp.SetPixel(2, 0, back);
                            bmp.SetPixel(0, 1, back);
                            bmp.SetPixel(1, 1, back);
                            bmp.SetPixel(2, 1, back);
                            bmp.SetPixel(0, 2, back);
                            bmp.SetPixel(1, 2, back);
                            bmp.SetPixel(2, 2, back);
                        }
                        // Same output sequence as in the other seven branches.
                        Response.ContentType = "image/bmp";
                        Response.Clear();
                        MemoryStream ms = new MemoryStream();
                        bmp.Save(ms, ImageFormat.Bmp);
                        ms.WriteTo(Response.OutputStream);
                        bmp.Dispose();
                    }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called first in Page_Load. Its body is empty, so it changes nothing before the query
        /// values are read.
        /// </summary>
        private void PageFrameInitialization()
        {
        }

        #region 自动生成的 Web 窗体设计器代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            // InitializeComponent runs before the base OnInit, so the Load handler is attached and
            // the three Need flags are already false when the base class initializes.
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            NeedLogin = false;
            NeedAdmin = false;
            NeedAdminEditor = false;        
        }
        #endregion
    }
}
