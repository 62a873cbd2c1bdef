using System;

namespace PortalComponent.UI.WebVideo
{
    /// <summary>
    /// Values FlvFile.GetFlvMetaInfo read from a video's onMetaData; 0 for anything not read.
    /// </summary>
    public class FlvMetaInfo
    {
        private bool mHasMetaData = false;
        private double mDuration = 0;
        private double mWidth = 0;
        private double mHeight = 0;
        private double mVideoDataRate = 0;
        private double mAudioDataRate = 0;
        private double mFrameRate = 0;

        public bool HasMetaData { get { return mHasMetaData; } }
        public double Duration { get { return mDuration; } }
        public double Width { get { return mWidth; } }
        public double Height { get { return mHeight; } }
        public double VideoDataRate { get { return mVideoDataRate; } }
        public double AudioDataRate { get { return mAudioDataRate; } }
        public double FrameRate { get { return mFrameRate; } }

        public FlvMetaInfo(bool pHasMetaData, double pDuration, double pWidth, double pHeight, double pVideoDataRate, double pAudioDataRate, double pFrameRate)
        {
            mHasMetaData = pHasMetaData;
            mDuration = pDuration;
            mWidth = pWidth;
            mHeight = pHeight;
            mVideoDataRate = pVideoDataRate;
            mAudioDataRate = pAudioDataRate;
            mFrameRate = pFrameRate;
        }
    }
}
