using System;

namespace PortalComponent.UI.Flash
{
    /// <summary>
    /// One SWF tag: reads the record header (10-bit code, 6-bit length, 0x3F meaning a
    /// following 32-bit length) and moves the reader past the tag's body.
    /// </summary>
    public class Tag
    {
        private UInt16 mID = 0;

        /// <summary>
        /// Tag Code; 0 is the End tag
        /// </summary>
        public UInt16 ID
        {
            get { return mID; }
        }

        public Tag(SWFReader pSWFReader)
        {
            UInt16 vCodeAndLength = pSWFReader.ReadUI16();
            mID = (UInt16)(vCodeAndLength >> 6);
            UInt32 vLength = (UInt32)(vCodeAndLength & 0x3F);
            if (vLength == 0x3F)
                vLength = pSWFReader.ReadUI32();
            pSWFReader.ReadUI8((Int32)vLength);
        }
    }
}
