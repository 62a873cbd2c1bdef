/*
 * Holds banner layer data as plain strings: a BannerLayer keeps a sequence number, a hot-spot map
 * or link, a content layer, and an image file name and format, and BannerLayers keeps such layers
 * in the order they were added, with a typed Add and zero-based index access.
 */
using System.Collections;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// Banner 层
	/// </summary>
	public class BannerLayer
	{
		#region 成员
		private string mBannerSeqNo = "";
		private string mBannerMap = "";
		private string mBannerContentLayer = "";
		private string mBannerFileName = "";
		private string mBannerFileFormat = "";
		#endregion

		#region 属性
		/// <summary>
		/// 序号
		/// </summary>
		public string BannerSeqNo
		{
			get { return mBannerSeqNo; }
			set { mBannerSeqNo = value; }
		}
		/// <summary>
		/// 热点地图或链接
		/// </summary>
		public string BannerMap
		{
			get { return mBannerMap; }
			set { mBannerMap = value; }
		}
		/// <summary>
		/// 内容层
		/// </summary>
		public string BannerContentLayer
		{
			get { return mBannerContentLayer; }
			set { mBannerContentLayer = value; }
		}
		/// <summary>
		/// 图片文件名
		/// </summary>
		public string BannerFileName
		{
			get { return mBannerFileName; }
			set { mBannerFileName = value; }
		}
		/// <summary>
		/// 图片格式
		/// </summary>
		public string BannerFileFormat
		{
			get { return mBannerFileFormat; }
			set { mBannerFileFormat = value; }
		}
		#endregion

		#region 构造
		/// <summary>
		/// Each field is set only here or through its setter, and no value is checked, so null or
		/// empty strings are stored as given.
		/// </summary>
		public BannerLayer(string pBannerSeqNo, string pBannerMap, string pBannerContentLayer, string pBannerFileName, string pBannerFileFormat)
		{
			mBannerSeqNo = pBannerSeqNo;
			mBannerMap = pBannerMap;
			mBannerContentLayer = pBannerContentLayer;
			mBannerFileName = pBannerFileName;
			mBannerFileFormat = pBannerFileFormat;
		}
		#endregion
	}

	/// <summary>
	/// Banner 层集合
	/// </summary>
	public class BannerLayers: CollectionBase 
	{    
        public void Add(BannerLayer pBannerLayer) => List.Add(pBannerLayer);

		public BannerLayer this[int index] 
		{
			// An index out of range throws ArgumentOutOfRangeException, and the cast fails only
			// for an item put in through the collection's untyped IList interface.
			get { return (BannerLayer) List[index]; }
			set { List[index] = value; }
		}
	}
}
