using System;
using System.IO;

namespace PortalComponent.UI.Flash
{
    /// <summary>
    /// Reads SWF data types from a stream: integers are little-endian, bit fields are read
    /// most significant bit first. Any byte read drops the bits left of a partly read byte.
    /// </summary>
    public class SWFReader
    {
        private Stream mStream = null;
        private Int32 mBitBuffer = 0;
        private Int32 mBitCount = 0;

        /// <summary>
        /// Stream read from; can be swapped (e.g. to an inflater) between reads
        /// </summary>
        public Stream Stream
        {
            get { return mStream; }
            set { mStream = value; mBitCount = 0; }
        }

        public SWFReader(Stream pStream)
        {
            mStream = pStream;
        }

        public byte ReadUI8()
        {
            mBitCount = 0;
            Int32 vByte = mStream.ReadByte();
            if (vByte < 0)
                throw new EndOfStreamException();
            return (byte)vByte;
        }

        public byte[] ReadUI8(Int32 pCount)
        {
            byte[] vBytes = new byte[pCount];
            for (Int32 i = 0; i < pCount; i++)
                vBytes[i] = ReadUI8();
            return vBytes;
        }

        public UInt16 ReadUI16()
        {
            return (UInt16)(ReadUI8() | (ReadUI8() << 8));
        }

        public UInt32 ReadUI32()
        {
            return (UInt32)ReadUI16() | ((UInt32)ReadUI16() << 16);
        }

        /// <summary>
        /// Reads an unsigned bit field of pBits bits (0 to 32)
        /// </summary>
        public UInt32 ReadUB(Int32 pBits)
        {
            UInt32 vValue = 0;
            for (Int32 i = 0; i < pBits; i++)
            {
                if (mBitCount == 0)
                {
                    mBitBuffer = ReadUI8();
                    mBitCount = 8;
                }
                mBitCount--;
                vValue = (vValue << 1) | (UInt32)((mBitBuffer >> mBitCount) & 1);
            }
            return vValue;
        }

        /// <summary>
        /// Reads a signed bit field of pBits bits, the highest bit giving the sign
        /// </summary>
        public Int32 ReadSB(Int32 pBits)
        {
            Int32 vValue = (Int32)ReadUB(pBits);
            if (pBits > 0 && pBits < 32 && (vValue & (1 << (pBits - 1))) != 0)
                vValue -= 1 << pBits;
            return vValue;
        }
    }
}
