using System;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace PortalComponent.UI.Flash
{
    /// <summary>
    /// Class for Loading and Managing Flash SWF Files
    /// For more detained information on the flash file format specification,
    /// see: http://www.openswf.org/spec/SWFfileformat.html
    /// </summary>
    public class SWFFile
    {
        #region 属性与成员

        private Stream mStream = null;
        private SWFReader mSWFReader = null;
        
        #region PortalGenerateCode
        private string mFileName = string.Empty;
        private string mSignature = string.Empty;
        private byte mVersion = 0;
        private UInt32 mFileLength = 0;
        private Int32 mFrameWidth = 0;
        private Int32 mFrameHeight = 0;
        private Single mFrameRate = 0;
        private UInt16 mFrameCount = 0;
        /// <summary>
        /// File Name of the Loaded Flash File
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
        }

        /// <summary>
        /// Signature in the Flash File Header
        /// </summary>
        public string Signature
        {
            get { return mSignature; }
        }

        /// <summary>
        /// Version Number of Flash File Format Specification
        /// </summary>
        public byte Version 
        {
            get { return mVersion; }
        }
        /// <summary>
        /// Length of Flash File in Bytes
        /// </summary>
        public UInt32 FileLength
        {
            // For a CWS file this is the length after decompression, so it is larger than the file
            // on disk.
            get { return mFileLength; }
        }
        /// <summary>
        /// Width of Flash Movie in Twips (20 to a Pixel)
        /// </summary>
        public Int32 FrameWidth
        {
            // FrameWidth and FrameHeight are XMax and YMax exactly as read, with no scaling and no
            // XMin subtracted.
            get { return mFrameWidth; }
        }
        /// <summary>
        /// Height of Flash Movie in Twips (20 to a Pixel)
        /// </summary>
        public Int32 FrameHeight
        {
            get { return mFrameHeight; }
        }
        /// <summary>
        /// Rame Rote in Frames Per Second for the Flash Movie
        /// </summary>
        public Single FrameRate
        {
            get { return mFrameRate; }
        }
        /// <summary>
        /// Total Number of Frames in the Flash Movie
        /// </summary>
        public UInt16 FrameCount
        {
            get { return mFrameCount; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Loads a Flash File From File System
        /// </summary>
        /// <param name="pFileName">User-specific file name</param>
        public SWFFile(string pFileName)
        {
            //Assign a file name
            mFileName = pFileName;
            //Open a File Stream to Read Flash File
            mStream = new FileStream(mFileName, FileMode.Open, FileAccess.Read);

            //Create a Instance of Flaxh Reader
            mSWFReader = new SWFReader(mStream);

            //Read Flash Header, If Success - Identify Tags 
            if (ReadHeader())
            {
                //Identify Tags
                IdentifyTags();
            }
        }

        /// <summary>
        /// Reads Flash Header From Stream
        /// </summary>
        private bool ReadHeader()
        {
            // An unrecognised signature returns false, leaves every other field at its default and
            // reads no tags.
            bool mResult = false;
            //Get Signature from File
            mSignature = System.Text.Encoding.ASCII.GetString(mSWFReader.ReadUI8(3));
            
            //Check Signature
            if ((mSignature != "FWS") && (mSignature != "CWS"))
                mResult = false;
            else
            {
                //Get Version
                mVersion = mSWFReader.ReadUI8();
                //Get File Length
                mFileLength = mSWFReader.ReadUI32();

                //Create Decompress Stream
                if (mSignature == "CWS")
                {
                    // The signature, version and length are the first 8 bytes and are never
                    // compressed. Everything after them is zlib data, so the reader switches to
                    // the inflater only after the length is read and before the Rect is read.
                    InflaterInputStream inStream = new InflaterInputStream(mStream);
                    //Read Header From Stream
                    mSWFReader.Stream = inStream;
                }

                //Read Rect Structure 
                Rect rect = new Rect(mSWFReader);

                //Get Frame Width
                mFrameWidth = rect.XMax;
                //Get Frame Height
                mFrameHeight = rect.YMax;

                // The frame rate is an 8.8 value stored fraction byte first, so r1 is the fraction
                // and r2 the whole part. Bytes 0x00, 0x18 give r1 = 0 and r2 = 24, and a rate of
                // 24.
                UInt16 r1 = mSWFReader.ReadUI8();
                UInt16 r2 = mSWFReader.ReadUI8();

                //Get Frame Rate
                mFrameRate = r2 + r1 / 256f;

                //Get Frame Count
                mFrameCount = mSWFReader.ReadUI16();

                mResult = true;
            }

            return mResult;
        }

        /// <summary>
        /// Creates All Tags for the SWF File
        /// </summary>
        private void IdentifyTags()
        {
            Tag tag = null;

            // Each Tag reads from the shared reader, which moves the stream past it. The loop
            // stops after the first tag with ID 0, which ends a SWF file, and the tags themselves
            // are not kept.
            do
            {
                tag = new Tag(mSWFReader);
            }
            while (tag.ID != 0);
        }

        /// <summary>
        /// Close File
        /// </summary>
        public void Close()
        {
            // The file stream stays open from construction until this call. The inflater wraps it,
            // so closing it also ends reading through the inflater.
            mStream.Close();
        }
    }
}
