using System;

namespace PortalComponent.UI.WebVideo
{
    /// <summary>
    /// The width and height FlvFile.GetFlvMetaInfo read from a video's onMetaData; 0 for anything not read.
    /// </summary>
    public class FlvMetaInfo
    {
        private double mWidth = 0;
        private double mHeight = 0;

        public double Width { get { return mWidth; } }
        public double Height { get { return mHeight; } }

        public FlvMetaInfo(bool pHasMetaData, double pDuration, double pWidth, double pHeight, double pVideoDataRate, double pAudioDataRate, double pFrameRate)
        {
            mWidth = pWidth;
            mHeight = pHeight;
        }
    }
}
