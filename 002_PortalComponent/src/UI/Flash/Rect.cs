using System;

namespace PortalComponent.UI.Flash
{
    /// <summary>
    /// Class for Representing a Rect Object In Flash
    /// For more detained information on the flash file format specification,
    /// see: http://www.openswf.org/spec/SWFfileformat.html
    /// </summary>
    public class Rect
    {
        private Int32 xMin = 0;
        private Int32 xMax = 0;
        private Int32 yMin = 0;
        private Int32 yMax = 0;

        /// <summary>
        /// Start With Minimum X Value of Rect
        /// </summary>
        public Int32 XMin
        {
            get { return xMin; }
        }
        /// <summary>
        /// End With Mximum X Value of Rect
        /// </summary>
        public Int32 XMax
        {
            get { return xMax; }
        }
        /// <summary>
        /// Start with Minimun Y Value of Rect
        /// </summary>
        public Int32 YMin
        {
            get { return yMin; }
        }
        /// <summary>
        /// End With Maximum Y Value of Rect
        /// </summary>
        public Int32 YMax
        {
            get { return yMax; }
        }

        /// <summary>
        /// Read a Valid Rect Bit Structure From a Flash SWF File
        /// </summary>
        /// <param name="swf"></param>
        public Rect(SWFReader swf)
        {
            // The first 5 bits give one field width, 0 to 31, shared by all four values. Each
            // value is then read as a signed number of that many bits, in the order XMin, XMax,
            // YMin, YMax. A width of 15 makes the rect 5 + 4 × 15 = 65 bits long.
            Int32 rectangleNumBits = (Int32)swf.ReadUB(5);
            xMin = swf.ReadSB(rectangleNumBits);
            xMax = swf.ReadSB(rectangleNumBits);
            yMin = swf.ReadSB(rectangleNumBits);
            yMax = swf.ReadSB(rectangleNumBits);
        }
    }
}
