using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace PortalComponent
{
	public partial class CommonHelper
	{
		#region Resource companion files

		/// <summary>
		/// A resource's companion files sit in sub-folders beside it: "_thumb_" (thumbnail, JPEG),
		/// "_preview_" (preview image, JPEG, and preview video, FLV) and "_full_" (the full-size
		/// original of a picture scaled to the safe width). For example "/r/a/b.png" has the
		/// thumbnail "/r/a/_thumb_/b.png.jpg" and the full size "/r/a/_full_/b.png". The same rule
		/// serves URLs ('/') and physical paths ('\' or '/'), keeping the separator found.
		/// </summary>
		private static string ResourceCompanion(string pPath, string pFolder, string pExtension)
		{
			int lIndex = pPath.LastIndexOfAny(new char[] { '/', '\\' });
			char lSeparator = lIndex >= 0 ? pPath[lIndex] : '/';
			return string.Format("{0}{1}{2}{3}{4}", pPath.Substring(0, lIndex + 1), pFolder, lSeparator, pPath.Substring(lIndex + 1), pExtension);
		}

		public static string ThumbnailResourceUrl(string pUrl) { return ResourceCompanion(pUrl, "_thumb_", ".jpg"); }
		public static string ThumbnailResourcePath(string pPath) { return ResourceCompanion(pPath, "_thumb_", ".jpg"); }
		public static string PreviewImageResourceUrl(string pUrl) { return ResourceCompanion(pUrl, "_preview_", ".jpg"); }
		public static string PreviewImageResourcePath(string pPath) { return ResourceCompanion(pPath, "_preview_", ".jpg"); }
		public static string PreviewVideoResourceUrl(string pUrl) { return ResourceCompanion(pUrl, "_preview_", ".flv"); }
		public static string PreviewVideoResourcePath(string pPath) { return ResourceCompanion(pPath, "_preview_", ".flv"); }
		public static string FullSizeResourceUrl(string pUrl) { return ResourceCompanion(pUrl, "_full_", ""); }
		public static string FullSizeResourcePath(string pPath) { return ResourceCompanion(pPath, "_full_", ""); }

		#endregion

		#region Picture scaling

		/// <summary>
		/// Writes pSource to pTarget shrunk to fit inside pWidth x pHeight with its aspect ratio
		/// kept; a picture already inside the box is never enlarged. A target named .jpg/.jpeg is
		/// written as JPEG, any other in the source's format.
		/// </summary>
		private static void PictureFit(string pSource, string pTarget, int pWidth, int pHeight)
		{
			Bitmap lBitmap;
			ImageFormat lFormat;
			using (Image lImage = Image.FromFile(pSource))
			{
				decimal lScale = Math.Max(1M, Math.Max((decimal)lImage.Width / pWidth, (decimal)lImage.Height / pHeight));
				lFormat = Regex.IsMatch(pTarget, @"\.jpe?g$", RegexOptions.IgnoreCase) ? ImageFormat.Jpeg : lImage.RawFormat;
				lBitmap = new Bitmap(lImage, Math.Max(1, (int)(lImage.Width / lScale)), Math.Max(1, (int)(lImage.Height / lScale)));
			}
			using (lBitmap) lBitmap.Save(pTarget, lFormat);
		}

		/// <summary>
		/// Shrinks the picture file in place to fit inside pWidth x pHeight.
		/// </summary>
		public static void ResizePicture(string pPhysicalPath, int pWidth, int pHeight)
		{
			PictureFit(pPhysicalPath, pPhysicalPath, pWidth, pHeight);
		}

		/// <summary>
		/// With pAutoScale, a picture wider than the "AutoScaleWidth" option (the safe width) is
		/// first copied to its full-size file and then shrunk in place to that width. A file that
		/// cannot be read as a picture is left as it is.
		/// </summary>
		public static void ScalePicture(string pPhysicalPath, bool pAutoScale)
		{
			int lSafeWidth = ReplaceNullInt(Regex.Match(GetOption("AutoScaleWidth"), @"[\d]+").Value, 0);
			if (!pAutoScale || lSafeWidth <= 0) return;
			try
			{
				int lWidth;
				using (Image lImage = Image.FromFile(pPhysicalPath)) lWidth = lImage.Width;
				if (lWidth <= lSafeWidth) return;
				string lFullSizePath = FullSizeResourcePath(pPhysicalPath);
				Directory.CreateDirectory(Path.GetDirectoryName(lFullSizePath));
				File.Copy(pPhysicalPath, lFullSizePath, true);
				PictureFit(lFullSizePath, pPhysicalPath, lSafeWidth, int.MaxValue);
			}
			catch
			{
			}
		}

		/// <summary>
		/// For a picture, makes the missing preview and thumbnail from its full-size file (or the
		/// picture itself when there is none), sized by the Preview and Thumbnail options. Other
		/// files, and a null or missing file, are left alone.
		/// </summary>
		public static void AutoPreviewThumbnailFull(FileInfo pFileInfo)
		{
			if (pFileInfo == null || !pFileInfo.Exists || ResourceType(pFileInfo) != ResourceTypeEnum.Picture) return;
			try
			{
				string lSource = FullSizeResourcePath(pFileInfo.FullName);
				if (!File.Exists(lSource)) lSource = pFileInfo.FullName;
				string[] lTargets = { PreviewImageResourcePath(pFileInfo.FullName), ThumbnailResourcePath(pFileInfo.FullName) };
				string[] lOptions = { "Preview", "Thumbnail" };
				int[,] lDefaults = { { 400, 250 }, { 100, 100 } };
				for (int i = 0; i < lTargets.Length; i++)
				{
					if (File.Exists(lTargets[i])) continue;
					Directory.CreateDirectory(Path.GetDirectoryName(lTargets[i]));
					PictureFit(lSource, lTargets[i],
						ReplaceNullInt(Regex.Match(GetOption(lOptions[i] + "Width"), @"[\d]+").Value, lDefaults[i, 0]),
						ReplaceNullInt(Regex.Match(GetOption(lOptions[i] + "Height"), @"[\d]+").Value, lDefaults[i, 1]));
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Media HTML

		/// <summary>
		/// The picture at pWidth x pHeight; with a full-size URL it links to it in a new window.
		/// </summary>
		public static string HtmlCodePicture(int pWidth, int pHeight, string pUrl, int pFullSizeWidth, int pFullSizeHeight, string pFullSizeUrl)
		{
			string lImage = string.Format("<img src='{0}' width='{1}' height='{2}' style='border:0px;' alt='' />", HtmlEscape(pUrl), pWidth, pHeight);
			if (pFullSizeUrl == null || pFullSizeUrl.Trim().Length == 0) return lImage;
			return string.Format("<a href='{0}' target='_blank' title='{1} x {2}'>{3}</a>", HtmlEscape(pFullSizeUrl), pFullSizeWidth, pFullSizeHeight, lImage);
		}

		/// <summary>
		/// A Flash movie; every pParameters entry (such as FlashVars), if given, becomes a param.
		/// </summary>
		public static string HtmlCodeFlash(int pWidth, int pHeight, string pUrl, Hashtable pParameters = null)
		{
			StringBuilder lParameters = new StringBuilder("");
			if (pParameters != null)
				foreach (DictionaryEntry lEntry in pParameters)
					lParameters.AppendFormat("<param name='{0}' value='{1}' />", HtmlEscape(lEntry.Key.ToString()), HtmlEscape(Convert.ToString(lEntry.Value)));
			return string.Format("<object type='application/x-shockwave-flash' data='{0}' width='{1}' height='{2}'><param name='movie' value='{0}' /><param name='wmode' value='transparent' /><param name='allowFullScreen' value='true' />{3}</object>",
				HtmlEscape(pUrl), pWidth, pHeight, lParameters.ToString());
		}

		/// <summary>
		/// An FLV video in the site's Flash video player (Images/FlvPlayer.swf).
		/// </summary>
		public static string HtmlCodeWebVideo(string pBaseUrl, int pWidth, int pHeight, string pUrl)
		{
			Hashtable lParameters = new Hashtable();
			lParameters.Add("FlashVars", string.Format("file={0}", HttpUtility.UrlEncode(pUrl)));
			return HtmlCodeFlash(pWidth, pHeight, string.Format("{0}Images/FlvPlayer.swf", pBaseUrl), lParameters);
		}

		/// <summary>
		/// An MP3 in the site's Flash audio player (Images/Mp3Player.swf), a 290 x 24 bar.
		/// </summary>
		public static string HtmlCodeWebAudio(string pBaseUrl, string pUrl)
		{
			Hashtable lParameters = new Hashtable();
			lParameters.Add("FlashVars", string.Format("file={0}", HttpUtility.UrlEncode(pUrl)));
			return HtmlCodeFlash(290, 24, string.Format("{0}Images/Mp3Player.swf", pBaseUrl), lParameters);
		}

		/// <summary>
		/// A plug-in object (ActiveX class id for IE, embed of the MIME type for others) that does
		/// not start by itself.
		/// </summary>
		private static string HtmlCodePlugin(string pClassId, string pMimeType, string pSourceParameter, string pAutoStartParameter, int pWidth, int pHeight, string pUrl)
		{
			return string.Format("<object classid='clsid:{0}' width='{2}' height='{3}'><param name='{4}' value='{5}' /><param name='{6}' value='false' /><embed type='{1}' src='{5}' width='{2}' height='{3}' {6}='false'></embed></object>",
				pClassId, pMimeType, pWidth, pHeight, pSourceParameter, HtmlEscape(pUrl), pAutoStartParameter);
		}

		public static string HtmlCodeWindowsMedia(int pWidth, int pHeight, string pUrl)
		{
			return HtmlCodePlugin("6BF52A52-394A-11D3-B153-00C04F79FAA6", "application/x-mplayer2", "URL", "autostart", pWidth, pHeight, pUrl);
		}

		public static string HtmlCodeRealMedia(int pWidth, int pHeight, string pUrl)
		{
			return HtmlCodePlugin("CFCDAA03-8BE4-11cf-B84B-0020AFBBCCFA", "audio/x-pn-realaudio-plugin", "src", "autostart", pWidth, pHeight, pUrl);
		}

		public static string HtmlCodeQuickTime(int pWidth, int pHeight, string pUrl)
		{
			return HtmlCodePlugin("02BF25D5-8C17-4B23-BC80-D3488ABDDC6B", "video/quicktime", "src", "autoplay", pWidth, pHeight, pUrl);
		}

		#endregion

		#region Misc

		/// <summary>
		/// A byte count as text: "512 Bytes", "1.5 KB", "12.25 MB", "2 GB".
		/// </summary>
		public static string GetFileSizeAsString(long pSize)
		{
			if (pSize < 1024) return string.Format("{0} Bytes", pSize);
			if (pSize < 1024 * 1024) return string.Format("{0:0.##} KB", pSize / 1024.0);
			if (pSize < 1024 * 1024 * 1024) return string.Format("{0:0.##} MB", pSize / (1024.0 * 1024));
			return string.Format("{0:0.##} GB", pSize / (1024.0 * 1024 * 1024));
		}

		/// <summary>
		/// The attributes of a full-width layout table, e.g. (0, 0, 8) gives
		/// "width='100%' border='0' cellspacing='0' cellpadding='8'".
		/// </summary>
		public static string GetTableCellString(int pBorder, int pCellSpacing, int pCellPadding)
		{
			return string.Format("width='100%' border='{0}' cellspacing='{1}' cellpadding='{2}'", pBorder, pCellSpacing, pCellPadding);
		}

		/// <summary>
		/// The site's default culture: the first one in the "Cultures" option, "" when none.
		/// </summary>
		public static string DefaultCulture
		{
			get { return CultureList().Split(',')[0]; }
		}

		/// <summary>
		/// The earliest date the database takes, from the "DateTimeMinValueForSQL" option;
		/// SQL Server's 1753-01-01 when it is not set.
		/// </summary>
		public static DateTime DefaultDateTimeMinValue
		{
			get { return ReplaceNullDateTime(GetOption("DateTimeMinValueForSQL"), new DateTime(1753, 1, 1)); }
		}

		#endregion
	}
}
