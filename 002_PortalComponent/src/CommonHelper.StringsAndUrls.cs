using System;
using System.IO;
using System.Web;
using System.Threading;
using System.Net.Mail;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Text;

namespace PortalComponent
{
	/// <summary>
	/// Provides common function call
	/// </summary>
	public partial class CommonHelper
	{
		/// <summary>
		/// Render CSS for the strip above copyright's right background texture.
		/// 
		/// </summary>
		/// <param name="pClientImagesLogicalPath">Client images logical path</param>
		/// <returns>Strip above copyright's right background texture css</returns>
		public static string RenderStripAboveCopyrightRightTextureCss(string pClientImagesLogicalPath)
		{
			StringBuilder TextureImageCss = new StringBuilder("");
			string ImagePath = "";
			string[] ClientImageFormats = Enum.GetNames(typeof(ClientImagesFormatEnum));
			
			foreach (string eachclientimagesformat in ClientImageFormats)
			{
				ImagePath = string.Format("{0}{1}", pClientImagesLogicalPath, StripAboveCopyrightRightTextureNaming(eachclientimagesformat));
				if (File.Exists(HttpContext.Current.Server.MapPath(ImagePath)))
				{
					TextureImageCss.AppendFormat("background-image:url({0});", ImagePath);
					break;
				}
			}

			string TextureImageCssDesignOverride = GetOption("StripAboveCopyrightRightTextureCss");

			if (!Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
				TextureImageCssDesignOverride = string.Format("{0};{1}", TextureImageCssDesignOverride, RenderBackgroundBlendingCss());

			if (TextureImageCssDesignOverride.Trim().Length > 0)
				if (TextureImageCss.ToString().Trim().Length > 0 || Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
					TextureImageCss.Append(TextureImageCssDesignOverride);
			
			return TextureImageCss.ToString();
		}

		/// <summary>
		/// Render css for copyright's left top background texture.
		///
		/// Texture image name are expected to be "CopyrightTexture.gif", "CopyrightTexture.jpg" or "CopyrightTexture.png" and location path 
		/// are expected to be "Images/Default/Texture_{Culture}"
		/// eg "Images/Default/Texture_en-US"
		/// 
		/// </summary>
		/// <param name="pClientImagesLogicalPath">Client images logical path</param>
		/// <returns>Copyright's left top background texture css</returns>
		public static string RenderCopyrightTextureCss(string pClientImagesLogicalPath)
		{
			StringBuilder TextureImageCss = new StringBuilder("");
			string ImagePath = "";
			string[] ClientImageFormats = Enum.GetNames(typeof(ClientImagesFormatEnum));
			
			foreach (string eachclientimagesformat in ClientImageFormats)
			{
				ImagePath = string.Format("{0}{1}", pClientImagesLogicalPath, CopyrightTextureNaming(eachclientimagesformat));
				if (File.Exists(HttpContext.Current.Server.MapPath(ImagePath)))
				{
					TextureImageCss.AppendFormat("background-image:url({0});", ImagePath);
					break;
				}
			}

			string TextureImageCssDesignOverride = GetOption("CopyrightTextureCss");

			if (TextureImageCssDesignOverride.Trim().Length > 0)
				if (TextureImageCss.ToString().Trim().Length > 0 || Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
					TextureImageCss.Append(TextureImageCssDesignOverride);
			
			return TextureImageCss.ToString();
		}


		/// <summary>
		/// Render css for copyright's left bottom background texture
		/// 
		/// Texture image name are expected to be "CopyrightLeftTexture.gif", "CopyrightLeftTexture.jpg" or "CopyrightLeftTexture.png" and location path 
		/// are expected to be "Images/Default/Texture_{Culture}"
		/// eg "Images/Default/Texture_en-US"
		/// 
		/// </summary>
		/// <param name="pClientImagesLogicalPath">Client images logical path</param>
		/// <returns>Copyright's left bottom background texture css</returns>
		public static string RenderCopyrightLeftTextureCss(string pClientImagesLogicalPath)
		{
			StringBuilder TextureImageCss = new StringBuilder("");
			string ImagePath = "";
			string[] ClientImageFormats = Enum.GetNames(typeof(ClientImagesFormatEnum));
			
			foreach (string eachclientimagesformat in ClientImageFormats)
			{
				ImagePath = string.Format("{0}{1}", pClientImagesLogicalPath, CopyrightLeftTextureNaming(eachclientimagesformat));
				if (File.Exists(HttpContext.Current.Server.MapPath(ImagePath)))
				{
					TextureImageCss.AppendFormat("background-image:url({0});", ImagePath);
					break;
				}
			}

			string TextureImageCssDesignOverride = GetOption("CopyrightLeftTextureCss");

			if (!Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
				TextureImageCssDesignOverride = string.Format("{0};{1}", TextureImageCssDesignOverride, RenderBackgroundBlendingCss());

			if (TextureImageCssDesignOverride.Trim().Length > 0)
				if (TextureImageCss.ToString().Trim().Length > 0 || Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
					TextureImageCss.Append(TextureImageCssDesignOverride);
			
			return TextureImageCss.ToString();
		}

		/// <summary>
		/// Render css for copyright's right bottom background texture
		///
		/// Texture image name are expected to be "CopyrightRightTexture.gif", "CopyrightRightTexture.jpg" or "CopyrightRightTexture.png" and location path 
		/// are expected to be "Images/Default/Texture_{Culture}"
		/// eg "Images/Default/Texture_en-US"
		/// 
		/// </summary>
		/// <param name="pClientImagesLogicalPath">Client images logical path</param>
		/// <returns>Copyright's right bottom background texture css</returns>
		public static string RenderCopyrightRightTextureCss(string pClientImagesLogicalPath)
		{
			StringBuilder TextureImageCss = new StringBuilder("");
			string ImagePath = "";
			string[] ClientImageFormats = Enum.GetNames(typeof(ClientImagesFormatEnum));
			
			foreach (string eachclientimagesformat in ClientImageFormats)
			{
				ImagePath = string.Format("{0}{1}", pClientImagesLogicalPath, CopyrightRightTextureNaming(eachclientimagesformat));
				if (File.Exists(HttpContext.Current.Server.MapPath(ImagePath)))
				{
					TextureImageCss.AppendFormat("background-image:url({0});", ImagePath);
					break;
				}
			}

			string TextureImageCssDesignOverride = GetOption("CopyrightRightTextureCss");

			if (!Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
				TextureImageCssDesignOverride = string.Format("{0};{1}", TextureImageCssDesignOverride, RenderBackgroundBlendingCss());

			if (TextureImageCssDesignOverride.Trim().Length > 0)
				if (TextureImageCss.ToString().Trim().Length > 0 || Regex.IsMatch(TextureImageCssDesignOverride, "opacity\\:", RegexOptions.IgnoreCase))
					TextureImageCss.Append(TextureImageCssDesignOverride);
			
			return TextureImageCss.ToString();
		}

		#region Database related

		/// <summary>
		/// Returns database DataSource
		/// </summary>
		public static string DataSource
		{
			get
			{
				return ConnectionStringSetting(BuiltInConnectionString, ConnectionStringSettingEnum.ServerName);
			}
		}

		/// <summary>
		/// Returns database InitialCatalog
		/// </summary>
		public static string InitialCatalog
		{
			get
			{
				return ConnectionStringSetting(BuiltInConnectionString, ConnectionStringSettingEnum.DatabaseName);
			}
		}


		/// <summary>
		/// Returns Connection String Setting
		/// </summary>
		/// <param name="pConnectionString">Connection String</param>
		/// <param name="pSettingName">Setting Name</param>
		public static string ConnectionStringSetting(string pConnectionString, ConnectionStringSettingEnum pSettingName)
		{
			string ConnectionStringSettingResult = "";
			string ConnectionStringSettingName = "";

			switch (pSettingName)
			{
				case ConnectionStringSettingEnum.ServerName:
				default:
					ConnectionStringSettingName = "data source";
					break;
					
				case ConnectionStringSettingEnum.UserID:
					ConnectionStringSettingName = "user id";
					break;
					
				case ConnectionStringSettingEnum.Password:
					ConnectionStringSettingName = "password";
					break;
					
				case ConnectionStringSettingEnum.DatabaseName:
					ConnectionStringSettingName = "initial catalog";
					break;
			}

			try
			{
				string[] ConnectionStringSplitter;
				string ConnectionStringSplitting = "";

				foreach (string EachConnectionString in pConnectionString.Split(';'))
				{
					ConnectionStringSplitting = EachConnectionString.Trim();

					if (ConnectionStringSplitting.ToLower().IndexOf(ConnectionStringSettingName.ToLower()) != -1)
					{
						ConnectionStringSplitter = ConnectionStringSplitting.Split('=');
						ConnectionStringSettingResult = ConnectionStringSplitter[1].Trim();
						break;
					}
				}
			}
			catch
			{
				ConnectionStringSettingResult = "";
			}
			
			return ConnectionStringSettingResult;
		}
		#endregion


		#region String stuff

		/// <summary>
		/// Returns tab of how many 
		/// </summary>
		/// <param name="pHowMany">How many</param>				
		public static string Tab(int pHowMany)
		{
			StringBuilder strTab = new StringBuilder("");

			for (int i = 1; i <= pHowMany; i++)
				strTab.Append("\t");

			return strTab.ToString();
		}

		/// <summary>
		/// Returns spaces of how many 
		/// </summary>
		/// <param name="pHowMany">How many</param>				
		public static string Space(int pHowMany)
		{
			StringBuilder strSpace = new StringBuilder("");

			for (int i = 1; i <= pHowMany; i++)
				strSpace.Append(Char.Parse(" "));

			return strSpace.ToString();
		}

		/// <summary>
		/// Returns spaces of how many 
		/// </summary>	
		public static string Space()
		{
			return Char.Parse(" ").ToString();
        }





        /// <summary>
        /// To repeat a string by given requested count in a linear method 
        /// </summary>
        /// <param name="pString">string to repeat</param>
        /// <param name="pHowMany">repetition count</param>
        /// <returns>the repeated string in a linear manner</returns>
        public static string StringRepeat(string pString, int pHowMany)
        {
            StringBuilder strDash = new StringBuilder("");

            for (int i = 1; i <= pHowMany; i++)
                strDash.Append(pString);

            return strDash.ToString();
        }

		/// <summary>
		/// Returns new string that is HTML escaped 
		/// </summary>
		/// <param name="pOriginalString">String to check</param>					
		public static string HtmlEscape(string pOriginalString)
		{
			try
			{
				return pOriginalString.Replace("'", "&#39;").Replace("\"", "&#34;");
			}
			catch
			{
				return pOriginalString;
			}           
		}

		/// <summary>
		/// Returns new string that is HTML with javascript escaped 
		/// </summary>
		/// <param name="pOriginalString">String to check</param>					
		public static string HtmlJavaScriptEscape(string pOriginalString)
		{
			try
			{
				return HtmlEscape(pOriginalString).Replace("&#34;", "\\&#34;");
			}
			catch
			{
				return pOriginalString;
			}           
		}


		/// <summary>
		/// This unescapes a string that is Url encoded
		/// </summary>
		/// <param name="pEscapedString">Url escaped string</param>
		public static string Unescape(string pEscapedString)
		{
			try
			{
				return HttpUtility.UrlDecode(pEscapedString.Replace("+", "%2B"), Encoding.UTF8);
			}
			catch
			{
				return pEscapedString;
			}
		}

    /// <summary>
    /// This converts plain text string to HTML string
    /// </summary>
    /// <param name="pOriginalString">Text string to be converted</param>
    /// <returns>the HTML formated string</returns>
		public static string PlainText2Html(string pOriginalString)
		{
			try
			{
				return pOriginalString.Replace(Environment.NewLine, "<br/>");
			}
			catch
			{
				return pOriginalString;
			}
		}

    /// <summary>
    /// This converts HTML string to plain text string
    /// </summary>
    /// <param name="pOriginalString">HTML string to be converted</param>
    /// <returns>the plain text formated string</returns>
		public static string Html2PlainText(string pOriginalString)
		{ 
			try
			{
				return Regex.Replace(pOriginalString, "\\<\\s*[bB][rR]\\s*\\/*\\s*\\>", Environment.NewLine, RegexOptions.IgnoreCase);                                               
			}
			catch
			{
				return pOriginalString;
			}
		}

    /// <summary>
    /// For display purpose, some html will be purposely hidden, this method is to clean the string before diplaying
    /// </summary>
    /// <param name="pOriginalString">html string to be cleaned</param>
    /// <returns>the cleaned html</returns>
		public static string HtmlClean(string pOriginalString)
		{
			string CleanHtml = "";
			
			try
			{
				// Both closing tags and opening tags
				CleanHtml = Regex.Replace(pOriginalString, "\\<\\s*[\\/]*[^\\>]+\\s*[\\/]*\\s*\\>", new MatchEvaluator(HtmlMarkupProcess));				        
                CleanHtml = CleanHtml.Replace(Environment.NewLine, "<br/>");                
            }
			catch
			{
				CleanHtml = pOriginalString;
			}
			
			return CleanHtml;
		}

		private static string HtmlMarkupProcess(Match match)
		{
			string OriginalString = match.Value;
			
			try
			{
				return OriginalString.Replace("<", "<span><</span>");
			}
			catch
			{
				return OriginalString;
			}
		}

        /// <summary>
        /// Removes any code that is javascript code to prevent XSS and other possible javascript execution that potentially hard to track
        /// </summary>
        /// <param name="pOriginalString">javascript string to be cleaned</param>
        /// <returns>the cleaned javascript</returns>
        public static string JavascriptClean(string pOriginalString) 
        {
            string CleanJavascript = "";

            try
            {
                CleanJavascript = Regex.Replace(pOriginalString, "\\<\\s*[sS][cC][rR][iI][pP][tT]\\s*[^\\>]*\\s*\\>[\\s\\S]+?\\<\\s*\\/\\s*[sS][cC][rR][iI][pP][tT][^\\>]*\\s*\\>", "");
                CleanJavascript = Regex.Replace(CleanJavascript, "[a-zA-Z0-9_]+\\s*\\=\\s*[']\\s*[jJ][aA][vV][aA][sS][cC][rR][iI][pP][tT]\\s*\\:\\s*[^']*\\s*[']", "");
                CleanJavascript = Regex.Replace(CleanJavascript, "[a-zA-Z0-9_]+\\s*\\=\\s*[\"]\\s*[jJ][aA][vV][aA][sS][cC][rR][iI][pP][tT]\\s*\\:\\s*[^\"]*\\s*[\"]", "");                
                CleanJavascript = Regex.Replace(CleanJavascript, "\\<\\s*[sS][cC][rR][iI][pP][tT][^\\>]*\\>?", "");
                CleanJavascript = Regex.Replace(CleanJavascript, "(?<=[\\s\\/\"'])[oO][nN][a-zA-Z]+\\s*\\=(?<=\\<[a-zA-Z](?:[^\\<\\>\"']|\"[^\"]*\"|'[^']*')*[oO][nN][a-zA-Z]+\\s*\\=)\\s*(?:\"[^\"]*\"|'[^']*'|[^\\s\\>]*)", "");
                CleanJavascript = Regex.Replace(CleanJavascript, "[a-zA-Z0-9_]+\\s*\\=\\s*[jJ][aA][vV][aA][sS][cC][rR][iI][pP][tT]\\s*\\:[^\\s\\>]*", "");
            }
            catch
            {
                CleanJavascript = pOriginalString; 
            }

            return CleanJavascript;
        }

        /// <summary>
        /// For display purpose, returns the given javascript string as it is
        /// </summary>
        /// <param name="pOriginalString">javascript string to be uncleaned</param>
        /// <returns>the uncleaned javascript</returns>
        public static string JavascriptUnClean(string pOriginalString)
        {
            string UncleanJavascript = "";

            try
            {
                UncleanJavascript = pOriginalString;                
            }
            catch
            {
                UncleanJavascript = pOriginalString; 
            }

            return UncleanJavascript;
        }

		/// <summary>
		/// Returns Capital string 
		/// </summary>
		/// <param name="pOriginalString">Original string</param>				
		/// <remarks>
		/// "abcd" return "Abcd"
		/// "AbCd" return "Abcd"
		/// "ABCD" return "Abcd"
		/// </remarks>
		public static string Capital(string pOriginalString)
		{
			try
			{							
				string OriginalStringFirstLetter = "";
				string OriginalStringRestLetter = "";
				string NewString = "";

				if (pOriginalString.Trim().Length >= 1)
				{
					OriginalStringFirstLetter  = pOriginalString.Substring(0, 1);
					OriginalStringRestLetter = pOriginalString.Substring(1, (pOriginalString.Length - 1));

					NewString = string.Format("{0}{1}", OriginalStringFirstLetter.ToUpper(), OriginalStringRestLetter.ToLower());
				}
				else
					NewString = pOriginalString;				
				
				return NewString;								
			}
			catch
			{
				return pOriginalString;    
			}		
		}

        /// <summary>
        /// Highlights the given search keyword in the html with html highlight markup
        /// </summary>
        /// <param name="pOriginalString">Html string that is non-highlighted</param>	
        /// <param name="pKeyword">Search Keyword</param>	
        /// <returns>Returns highlighted Html string</returns>		
        public static string SearchHighlight(string pOriginalString, string pKeyword)
        {

            string HighlightedString = "";

            try
            {
                HighlightedString = Regex.Replace(pOriginalString,
                                   string.Format("(?!\\<[^\\>]*){0}(?![^\\<]*\\>)", Regex.Escape(pKeyword)),
                                   new MatchEvaluator(Highlight),
                                   RegexOptions.IgnoreCase);
            }
            catch
            {
                HighlightedString = pOriginalString;
            }

            return HighlightedString;
        }

        private static string Highlight(Match match)
        {
            return string.Format("<span class='WorkPlaceHighlight'>{0}</span>", match.Value);
        }

        /// <summary>
        /// Highlights the given search keyword in the html with html highlight markup specified for grid title
        /// </summary>
        /// <param name="pOriginalString">string that is non-highlighted</param>	
        /// <param name="pKeyword">Search Keyword</param>	
        /// <returns>Returns highlighted Html string</returns>		
        public static string SearchHighlightGridTitle(string pOriginalString, string pKeyword)
        {

            string HighlightedString = "";

            try
            {
                HighlightedString = Regex.Replace(pOriginalString,
                                   string.Format("(?!\\<[^\\>]*){0}(?![^\\<]*\\>)", Regex.Escape(pKeyword)),
                                   new MatchEvaluator(HighlightGridTitle),
                                   RegexOptions.IgnoreCase);
            }
            catch
            {
                HighlightedString = pOriginalString;
            }

            return HighlightedString;
        }

        private static string HighlightGridTitle(Match match)
        {
            return string.Format("<span class='GridTitleHighlight'>{0}</span>", match.Value);
        }

        /// <summary>
        /// Highlights the given search keyword in the html with html highlight markup specified for grid normal text
        /// </summary>
        /// <param name="pOriginalString">string that is non-highlighted</param>	
        /// <param name="pKeyword">Search Keyword</param>	
        /// <returns>Returns highlighted Html string</returns>		
        public static string SearchHighlightGridNormal(string pOriginalString, string pKeyword)
        {

            string HighlightedString = "";

            try
            {
                HighlightedString = Regex.Replace(pOriginalString,
                                   string.Format("(?!\\<[^\\>]*){0}(?![^\\<]*\\>)", Regex.Escape(pKeyword)),
                                   new MatchEvaluator(HighlightGridNormal),
                                   RegexOptions.IgnoreCase);
            }
            catch
            {
                HighlightedString = pOriginalString;
            }

            return HighlightedString;
        }

        private static string HighlightGridNormal(Match match)
        {
            return string.Format("<span class='GridNormalHighlight'>{0}</span>", match.Value);
        }
		#endregion

		#region Math stuff

		/// <summary>
		/// Returns a color lighter than original one given the grade
		/// </summary>
		/// <param name="pGivenColor">Given color like #aaaaaa</param>
		/// <param name="pGrade">How much lighter</param>		
		/// <returns>Lighter color</returns>
		public static string ColorLighter(string pGivenColor, int pGrade)
		{                       
			string ResultColor = pGivenColor;
            
			try
			{
				pGivenColor = pGivenColor.Replace("#", "");

				int RedGiven = GetRed(pGivenColor);
				int GreenGiven = GetGreen(pGivenColor);
				int BlueGiven = GetBlue(pGivenColor);

				RedGiven += pGrade;
				GreenGiven += pGrade;
				BlueGiven += pGrade;

				if (RedGiven > 255) RedGiven = 255;
				if (GreenGiven > 255) GreenGiven = 255;
				if (BlueGiven > 255) BlueGiven = 255;

				string RedGivenString = RedGiven.ToString("X");
				string GreenGivenString = GreenGiven.ToString("X");
				string BlueGivenString = BlueGiven.ToString("X");

				if (RedGivenString.Trim().Length == 1) RedGivenString = string.Format("0{0}", RedGivenString);
				if (GreenGivenString.Trim().Length == 1) GreenGivenString = string.Format("0{0}", GreenGivenString);
				if (BlueGivenString.Trim().Length == 1) BlueGivenString = string.Format("0{0}", BlueGivenString);

				StringBuilder ResultColorStringBuilder = new StringBuilder("#");
				ResultColorStringBuilder.Append(RedGivenString);
				ResultColorStringBuilder.Append(GreenGivenString);
				ResultColorStringBuilder.Append(BlueGivenString);

				ResultColor = ResultColorStringBuilder.ToString();
			}
			catch
			{
				ResultColor = pGivenColor;
			}

			return ResultColor;
		}

		/// <summary>
		/// Returns a color darker than original one given the grade
		/// </summary>
		/// <param name="pGivenColor">Given color like #aaaaaa</param>
		/// <param name="pGrade">How much darker</param>		
		/// <returns>Darker color</returns>
		public static string ColorDarker(string pGivenColor, int pGrade)
		{                       
			string ResultColor = pGivenColor;

			try
			{
				pGivenColor = pGivenColor.Replace("#", "");

				int RedGiven = GetRed(pGivenColor);
				int GreenGiven = GetGreen(pGivenColor);
				int BlueGiven = GetBlue(pGivenColor);

				RedGiven -= pGrade;
				GreenGiven -= pGrade;
				BlueGiven -= pGrade;

				if (RedGiven < 0) RedGiven = 0;
				if (GreenGiven < 0) GreenGiven = 0;
				if (BlueGiven < 0) BlueGiven = 0;

				string RedGivenString = RedGiven.ToString("X");
				string GreenGivenString = GreenGiven.ToString("X");
				string BlueGivenString = BlueGiven.ToString("X");

				if (RedGivenString.Trim().Length == 1) RedGivenString = string.Format("0{0}", RedGivenString);
				if (GreenGivenString.Trim().Length == 1) GreenGivenString = string.Format("0{0}", GreenGivenString);
				if (BlueGivenString.Trim().Length == 1) BlueGivenString = string.Format("0{0}", BlueGivenString);

				StringBuilder ResultColorStringBuilder = new StringBuilder("#");
				ResultColorStringBuilder.Append(RedGivenString);
				ResultColorStringBuilder.Append(GreenGivenString);
				ResultColorStringBuilder.Append(BlueGivenString);

				ResultColor = ResultColorStringBuilder.ToString();
			}
			catch
			{
				ResultColor = pGivenColor;
			}

			return ResultColor;
		}


		/// <summary>
		/// Returns red component this given color
		/// </summary>
		/// <param name="pColor">Given color like #aaaaaa</param>
		/// <returns>Red component this given color</returns>
		public static int GetRed(string pColor)
		{
			int RedComponent = 255;
            
			try
			{
				string TrimedColor = pColor.Replace("#", "");
				string TrimedColorRed = TrimedColor.Substring(0, 2);
				RedComponent = Int32.Parse(TrimedColorRed, System.Globalization.NumberStyles.HexNumber);
			}
			catch
			{
				RedComponent = 255;
			}

			return RedComponent;

		}

		/// <summary>
		/// Returns green component this given color
		/// </summary>
		/// <param name="pColor">Given color like #aaaaaa</param>
		/// <returns>Green component this given color</returns>		
		public static int GetGreen(string pColor)
		{
			int GreenComponent = 255;            

			try
			{
				string TrimedColor = pColor.Replace("#", "");
				string TrimedColorGreen = TrimedColor.Substring(2, 2);
				GreenComponent = Int32.Parse(TrimedColorGreen, System.Globalization.NumberStyles.HexNumber);
			}
			catch
			{
				GreenComponent = 255;
			}

			return GreenComponent;
		}

		/// <summary>
		/// Returns blue component this given color
		/// </summary>
		/// <param name="pColor">Given color like #aaaaaa</param>
		/// <returns>Blue component this given color</returns>
		public static int GetBlue(string pColor)
		{
			int BlueComponent = 255;

			try
			{
				string TrimedColor = pColor.Replace("#", "");
				string TrimedColorBlue = TrimedColor.Substring(4, 2);
				BlueComponent = Int32.Parse(TrimedColorBlue, System.Globalization.NumberStyles.HexNumber);
			}
			catch
			{
				BlueComponent = 255;
			}

			return BlueComponent;
		}
		#endregion


		#region Guid and random stuff                

		/// <summary>
		/// Returns simple generated guid 
		/// </summary>
		public static string SimpleGuid()
		{
			return Guid.NewGuid().ToString().Replace("-", "").Substring(0, 5);
		}
		#endregion


		#region Url querying and appending

		/// <summary>
		/// Attach menucontext into existing url query string
		/// </summary>
		/// <param name="pOriginalUrl">Original url</param>
		/// <param name="pActivePageMenuName">Active page menu name</param>		
		/// <returns>New url with menu context attached</returns>
		public static string AttachMenuContext2Url(string pOriginalUrl, string pActivePageMenuName)
		{
			string NewUrl = "";
			string OriginalUrlAnchor = "";

			if (pOriginalUrl.IndexOf('#') != -1)
			{
				string[] OriginalUrlPageSplitter = pOriginalUrl.Split('#');
				pOriginalUrl = OriginalUrlPageSplitter[0].Trim();
				OriginalUrlAnchor = OriginalUrlPageSplitter[1].Trim();
			}

			if (pOriginalUrl.IndexOf('?') == -1)
				pOriginalUrl = string.Format("{0}? ", pOriginalUrl);
			
			string[] OriginalUrlQuerySplitter = pOriginalUrl.Split('?');

			pActivePageMenuName = HttpContext.Current.Server.UrlDecode(pActivePageMenuName);
			
			if (OriginalUrlQuerySplitter[1].Trim() == "")
				NewUrl = string.Format("{0}?Culture={1}&ActivePageMenuName={2}",
										OriginalUrlQuerySplitter[0],										
										HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name),
										HttpContext.Current.Server.UrlEncode(pActivePageMenuName));
			else
				NewUrl = string.Format("{0}?Culture={1}&ActivePageMenuName={2}&{3}",
										OriginalUrlQuerySplitter[0],										
										HttpContext.Current.Server.UrlEncode(Thread.CurrentThread.CurrentCulture.Name),
										HttpContext.Current.Server.UrlEncode(pActivePageMenuName),
										OriginalUrlQuerySplitter[1].Trim());										
			
			if (OriginalUrlAnchor.Trim().Length > 0)
				NewUrl = string.Format("{0}#{1}", NewUrl, OriginalUrlAnchor);

			return NewUrl;
		}
		
		/// <summary>
		/// Attach page mode into existing url query string
		/// </summary>
		/// <param name="pOriginalUrl">Original url</param>
		/// <param name="pPageMode">Page mode</param>
		/// <returns>New url with page mode attached</returns>
		public static string AttachPageMode2Url(string pOriginalUrl, PageModeEnum pPageMode)
		{
			string NewUrl = "";
			string OriginalUrlAnchor = "";

			if (pOriginalUrl.IndexOf('#') != -1)
			{
				string[] OriginalUrlPageSplitter = pOriginalUrl.Split('#');
				pOriginalUrl = OriginalUrlPageSplitter[0].Trim();
				OriginalUrlAnchor = OriginalUrlPageSplitter[1].Trim();
			}

			if (pOriginalUrl.IndexOf('?') == -1)
				pOriginalUrl = string.Format("{0}? ", pOriginalUrl);
			
			string[] OriginalUrlQuerySplitter = pOriginalUrl.Split('?');

			string OriginalUrlPage = OriginalUrlQuerySplitter[0].Trim();
			string OriginalUrlExceptPage = OriginalUrlQuerySplitter[1].Trim();

			string PageModeString = EnumGetName(pPageMode);

			if (OriginalUrlExceptPage == "")
				NewUrl = string.Format("{0}?PageMode={1}", OriginalUrlPage, HttpContext.Current.Server.UrlEncode(PageModeString));
			else
			{
				if (OriginalUrlExceptPage.IndexOf("ActivePageMenuName") == -1)
					NewUrl = string.Format("{0}?PageMode={1}&{2}", OriginalUrlPage, HttpContext.Current.Server.UrlEncode(PageModeString), OriginalUrlExceptPage);
				else
				{
					StringBuilder NewUrlBuilder = new StringBuilder("");
					NewUrlBuilder.AppendFormat("{0}?", OriginalUrlPage);
					OriginalUrlExceptPage = string.Format("{0}&", OriginalUrlExceptPage);

					string[] OriginalUrlExceptPageSplitter;
					int i;

					OriginalUrlExceptPageSplitter = OriginalUrlExceptPage.Split('&');

					for (i = 0; i <= OriginalUrlExceptPageSplitter.Length - 1; i++)
					{
						if (OriginalUrlExceptPageSplitter[i].Trim().Length > 0)
							NewUrlBuilder.AppendFormat("{0}&", OriginalUrlExceptPageSplitter[i]);

						if (OriginalUrlExceptPageSplitter[i].IndexOf("ActivePageMenuName") != -1)
							NewUrlBuilder.AppendFormat("PageMode={0}&", HttpContext.Current.Server.UrlEncode(PageModeString));
					}

					NewUrl = NewUrlBuilder.ToString().Trim();
                    if (NewUrl.Length > 0 && NewUrl.Substring(NewUrl.Length - 1, 1) == "&")
                        NewUrl = NewUrl.Substring(0, NewUrl.Length - 1);
				}
			}

			if (OriginalUrlAnchor.Trim().Length > 0)
				NewUrl = string.Format("{0}#{1}", NewUrl, OriginalUrlAnchor);
			
			return NewUrl;
		}


		/// <summary>
		/// Attach menu context and page mode into existing url query string
		/// </summary>
		/// <param name="pOriginalUrl">Original url</param>
		/// <param name="pActivePageMenuName">Active page menu name</param>		
		/// <param name="pPageMode">Page mode</param>
		/// <returns>New url with page mode attached</returns>
		public static string AttachMenuContextPageMode2Url(string pOriginalUrl, string pActivePageMenuName, PageModeEnum pPageMode)
		{			
			return AttachMenuContext2Url(AttachPageMode2Url(pOriginalUrl, pPageMode), pActivePageMenuName);
		}

		/// <summary>
		/// Attach printfriendly in existing url query string
		/// </summary>
		/// <param name="pOriginalUrl">Original url</param>
		/// <param name="pPrintFriendly">Print friendly</param>
		/// <returns>New url with printfriendly attached</returns>
		public static string AttachPrintFriendly2Url(string pOriginalUrl, bool pPrintFriendly)
		{
			string NewUrl = "";

			if (pPrintFriendly)
			{
				string NewUrlTrimmed = pOriginalUrl;
				string NewUrlAnchor = "";

				if (pOriginalUrl.IndexOf('#') != -1)
				{
					string[] NewUrlPageSplitter = pOriginalUrl.Split('#');
					NewUrlTrimmed = NewUrlPageSplitter[0].Trim();
					NewUrlAnchor = NewUrlPageSplitter[1].Trim();
				}

				if (NewUrlTrimmed.IndexOf('?') == -1)
					NewUrl = string.Format("{0}?PrintFriendly=true", NewUrlTrimmed);
				else
				{
                    Regex PrintFriendlySearcher = new Regex("PrintFriendly\\=[a-zA-Z0-9]+", RegexOptions.IgnoreCase);

					if (PrintFriendlySearcher.IsMatch(NewUrlTrimmed))
						NewUrl = PrintFriendlySearcher.Replace(NewUrlTrimmed, "PrintFriendly=true");
					else
						NewUrl = string.Format("{0}&PrintFriendly=true", NewUrlTrimmed);
				}

				if (NewUrlAnchor.Trim().Length > 0)
					NewUrl = string.Format("{0}#{1}", NewUrl, NewUrlAnchor);
			}
			else
				NewUrl = pOriginalUrl;

			return NewUrl;
		}

		/// <summary>
		/// Attach query string in existing url query string
		/// </summary>
		/// <param name="pOriginalUrl">Original url</param>
		/// <param name="pQueryStringKey">Query string key</param>
		/// <param name="pQueryStringValue">Query string value</param>
		/// <returns>New url with query string attached</returns>
		public static string AttachQueryString2Url(string pOriginalUrl, string pQueryStringKey, string pQueryStringValue)
		{
			string NewUrl = "";
            string NewUrlTrimmed = pOriginalUrl;
			string NewUrlAnchor = "";

			if (pOriginalUrl.IndexOf('#') != -1)
			{
				string[] NewUrlPageSplitter = pOriginalUrl.Split('#');
				NewUrlTrimmed = NewUrlPageSplitter[0].Trim();
				NewUrlAnchor = NewUrlPageSplitter[1].Trim();
			}

            if (NewUrlTrimmed.IndexOf('?') == -1)
                NewUrl = string.Format("{0}?{1}={2}", NewUrlTrimmed, pQueryStringKey, HttpContext.Current.Server.UrlEncode(pQueryStringValue));
			else
			{				
				Regex OldQueryStringKeyValuePairSearcher = new Regex(string.Format("(?<=[\\?\\&]{0}\\=)[^\\&]*", Regex.Unescape(pQueryStringKey)), RegexOptions.IgnoreCase);
                				
				if (OldQueryStringKeyValuePairSearcher.IsMatch(NewUrlTrimmed))
					NewUrl = OldQueryStringKeyValuePairSearcher.Replace(NewUrlTrimmed, HttpContext.Current.Server.UrlEncode(pQueryStringValue));
				else
					NewUrl = string.Format("{0}&{1}={2}", NewUrlTrimmed, pQueryStringKey, HttpContext.Current.Server.UrlEncode(pQueryStringValue));
			}

			if (NewUrlAnchor.Trim().Length > 0)
				NewUrl = string.Format("{0}#{1}", NewUrl, NewUrlAnchor);

			return NewUrl;
		}

		/// <summary>
		/// Gets back the referring context page menu name from this context page
		/// </summary>
		/// <param name="pThisContextPage">The context page</param>		
		/// <returns>context page menu name from this context page</returns>
		public static string GetActivePageMenuNameFromThisContextPage(string pThisContextPage)
		{			
			string ActivePageMenuName = "";

			try
			{								
				Regex ActivePageMenuNameSearcher = new Regex(@"(?<=ActivePageMenuName[^\=]*\=)[^&]*" , RegexOptions.IgnoreCase);
				Match ActivePageMenuNameMatch = ActivePageMenuNameSearcher.Match(pThisContextPage);

				if ((ActivePageMenuNameMatch != null))
					ActivePageMenuName = ActivePageMenuNameMatch.Value.Trim();				
			}
			catch
			{
				ActivePageMenuName = "";
			}
			
			return ActivePageMenuName;
		}


        /// <summary>
		/// Replace active page menu name with a new one
		/// </summary>
		/// <param name="pUrl">Original url</param>
		/// <param name="pNewActivePageMenuName">New active menu page name</param>		
		/// <returns>Url with the new active page menu name</returns>
		public static string ReplaceActivePageMenuName(string pUrl, string pNewActivePageMenuName)
		{
			string NewUrl = pUrl;
			
			try
			{								
				Regex ActivePageMenuNameSearcher = new Regex(@"(?<=ActivePageMenuName[^\=]*\=)[^&]*" , RegexOptions.IgnoreCase);
				NewUrl = ActivePageMenuNameSearcher.Replace(pUrl, pNewActivePageMenuName);
			}
			catch
			{
				NewUrl = pUrl;
			}
			
			return NewUrl;
		}
		#endregion

		/// <summary>
		/// Returns the path and query of the previous page
		/// </summary>
		public static string RedirectBack()
		{
			string RedirectBackUrl = "";
			
			if (HttpContext.Current.Request.UrlReferrer != null)
				RedirectBackUrl = HttpContext.Current.Request.UrlReferrer.PathAndQuery;
			
			return RedirectBackUrl;		
		}


		/// <summary>
		/// Recieves a client images logical path and returns a images logical path
		/// It achieves that by replacing "Writable/ClientImages" with "Images" string and since client images is always in the "Writable" directory
		/// </summary>
		/// <param name="pClientImagesLogicalPath">client images logical path</param>
		/// <returns>regular images logical path</returns>
		public static string GetImagesLogicalPathFromClientImagesLogicalPath(string pClientImagesLogicalPath)
		{
			string ImagesLogicalPath = "";

			if (pClientImagesLogicalPath != null && pClientImagesLogicalPath.Trim().Length > 0)
				ImagesLogicalPath = pClientImagesLogicalPath.Replace("Writable/ClientImages", "Images");
			
			return ImagesLogicalPath;
		}


		#region IO related



		/// <summary>
		/// Recieve a physical path eg 'C:\\Inetpub\\Wwwroot\ROOT\Writable\ClientImages\Default\Icon_Navi_en-US.gif' and returns a logical path eg 'Writable/ClientImages/Default/Icon_Navi_en-US.gif'
		/// </summary>
		/// <param name="pBaseUrl">Base url, eg '/Writable/ClientImages'</param>
		/// <param name="pPhysicalpath">the physical path, eg 'C:\\Inetpub\\Wwwroot\ROOT\Writable\ClientImages\Default\Icon_Navi_en-US.gif'</param>
		/// <returns>logical path</returns>
		public static string PhysicalPath2LogicalPath(string pBaseUrl, string pPhysicalpath)
		{
			string LogicalPath = "";

			string PhysicalPathServerBase = string.Format("{0}{1}", PathTrim(HttpContext.Current.Server.MapPath(pBaseUrl).Trim(), Path.DirectorySeparatorChar.ToString()), Path.DirectorySeparatorChar);

			string LogicalPathTrimmedStart = Regex.Replace(pPhysicalpath, string.Format("^{0}", Regex.Escape(PhysicalPathServerBase)), "", RegexOptions.IgnoreCase);

			LogicalPath = string.Format("{0}{1}", pBaseUrl, LogicalPathTrimmedStart.Replace("\\", "/"));

			return LogicalPath;
		}
		#endregion


		#region Data manipulation


		#region ReplaceNullString

		/// <summary>
		/// Replaces any 'null' string to a given replacement string
		/// </summary>
		/// <param name="pOriginalString">string that is probably 'null'</param>
		/// <param name="pReplacementString">replacement string if the original string is null</param>
		public static string ReplaceNullString(string pOriginalString, string pReplacementString)
		{						
			if (pOriginalString == null)
				return pReplacementString;
			else
				return pOriginalString;
		}

		/// <summary>
		/// Replaces any 'null' string to an empty string
		/// </summary>
		/// <param name="pOriginalString">string that is probably 'null'</param>
		public static string ReplaceNullString(string pOriginalString)
		{								
			return ReplaceNullString(pOriginalString, "");
		}
		#endregion		


		#region ReplaceNullInt
		/// <summary>
		/// Replaces any 'null' to a given replacement Int
		/// </summary>
		/// <param name="pOriginalString">Int that is probably 'null'</param>
		/// <param name="pReplacementInt">replacement Int if the original Int is null</param>
		public static int ReplaceNullInt(string pOriginalString, int pReplacementInt)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementInt;
				else
					return int.Parse(pOriginalString);
			}
			catch
			{
				return pReplacementInt;
			}
		}

		/// <summary>
		/// Replaces any 'null' to an empty 0 or 0.0
		/// </summary>
		/// <param name="pOriginalString">Int that is probably 'null'</param>
		public static int ReplaceNullInt(string pOriginalString)
		{
			return ReplaceNullInt(pOriginalString, 0);
		}
		#endregion


		#region ReplaceNullLong
		/// <summary>
		/// Replaces any 'null' to a given replacement Long
		/// </summary>
		/// <param name="pOriginalString">Long that is probably 'null'</param>
		/// <param name="pReplacementLong">replacement Long if the original Long is null</param>
		public static long ReplaceNullLong(string pOriginalString, long pReplacementLong)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementLong;
				else
					return long.Parse(pOriginalString);
			}
			catch
			{
				return pReplacementLong;
			}
		}

		/// <summary>
		/// Replaces any 'null' to an empty 0 or 0.0
		/// </summary>
		/// <param name="pOriginalString">Long that is probably 'null'</param>
		public static long ReplaceNullLong(string pOriginalString)
		{
			return ReplaceNullLong(pOriginalString, 0);
		}
		#endregion


		#region ReplaceNullBool
		/// <summary>
		/// Replaces any 'null' to a given replacement Bool
		/// </summary>
		/// <param name="pOriginalString">Bool that is probably 'null'</param>
		/// <param name="pReplacementBool">replacement Bool if the original Bool is null</param>
		public static bool ReplaceNullBool(string pOriginalString, bool pReplacementBool)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementBool;
				else
					if (pOriginalString.Trim() == "1" || pOriginalString.Trim().ToLower() == "true")
						return true;
					else
						return false;					
			}
			catch
			{
				return pReplacementBool;
			}
		}

		/// <summary>
		/// Replaces any 'null' to false
		/// </summary>
		/// <param name="pOriginalString">Bool that is probably 'null'</param>
		public static bool ReplaceNullBool(string pOriginalString)
		{
			return ReplaceNullBool(pOriginalString, false);
		}
		#endregion


		#region ReplaceNullDecimal
		/// <summary>
		/// Replaces any 'null' to a given replacement Decimal
		/// <param name="pOriginalString">Decimal that is probably 'null'</param>
		/// <param name="pReplacementDecimal">replacement Decimal if the original Decimal is null</param>
		/// </summary>
		public static decimal ReplaceNullDecimal(string pOriginalString, decimal pReplacementDecimal)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementDecimal;
				else
					return decimal.Parse(pOriginalString);										
			}
			catch
			{
				return pReplacementDecimal;
			}
		}
		
		/// <summary>
		/// Replaces any 'null' to an empty 0 or 0.0
		/// </summary>
		/// <param name="pOriginalString">Decimal that is probably 'null'</param>
		public static decimal ReplaceNullDecimal(string pOriginalString)
		{
			return ReplaceNullDecimal(pOriginalString, 0);
		}
		#endregion


		#region ReplaceNullFloat
		/// <summary>
		/// Replaces any 'null' to a given replacement Float
		/// <param name="pOriginalString">Float that is probably 'null'</param>
		/// <param name="pReplacementFloat">replacement Float if the original Float is null</param>
		/// </summary>
		public static float ReplaceNullFloat(string pOriginalString, float pReplacementFloat)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementFloat;
				else
					return float.Parse(pOriginalString);										
			}
			catch
			{
				return pReplacementFloat;
			}
		}
		
		/// <summary>
		/// Replaces any 'null' to an empty 0 or 0.0
		/// </summary>
		/// <param name="pOriginalString">Float that is probably 'null'</param>
		public static float ReplaceNullFloat(string pOriginalString)
		{
			return ReplaceNullFloat(pOriginalString, 0);
		}
		#endregion


		#region ReplaceNullDateTime
		/// <summary>
		/// Replaces any 'null' to a given replacement datetime
		/// </summary>
		/// <param name="pOriginalString">Datetime that is probably 'null'</param>
		/// <param name="pReplacementDateTime">replacement Datetime if the original datetime is null</param>
		public static DateTime ReplaceNullDateTime(string pOriginalString, DateTime pReplacementDateTime)
		{
			try
			{
				if (pOriginalString == null)
					return pReplacementDateTime;
				else
					return DateTime.Parse(pOriginalString);										
			}
			catch
			{
				return pReplacementDateTime;
			}
		}
		
		/// <summary>
		/// Replaces any 'null' to the current datetime
		/// </summary>
		/// <param name="pOriginalString">Datetime that is probably 'null'</param>
		public static DateTime ReplaceNullDateTime(string pOriginalString)
		{			
			return ReplaceNullDateTime(pOriginalString, DateTime.Now);
		}
		#endregion


		#region ReplaceNullYear
		/// <summary>
		/// Replaces any 'null' to current year
		/// </summary>
		/// <param name="pOriginalString">sting year that is probably 'null'</param>
		public static int ReplaceNullYear(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Today.Year);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement year
		/// </summary>
		/// <param name="pOriginalString">sting year that is probably 'null'</param>
		/// <param name="pReplacementYear">replacement year if original year is null</param>
		public static int ReplaceNullYear(string pOriginalString, int pReplacementYear)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementYear);
		}
		#endregion


		#region ReplaceNullMonth
		/// <summary>
		/// Replaces any 'null' to current month
		/// </summary>
		/// <param name="pOriginalString">string Month that is probably 'null'</param>
		public static int ReplaceNullMonth(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Today.Month);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement Month
		/// </summary>
		/// <param name="pOriginalString">string Month that is probably 'null'</param>
		/// <param name="pReplacementMonth">replacement Month if the original Month is null</param>
		public static int ReplaceNullMonth(string pOriginalString, int pReplacementMonth)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementMonth);
		}
		#endregion


		#region ReplaceNullDay
		/// <summary>
		/// Replaces any 'null' to current day
		/// </summary>
		/// <param name="pOriginalString">string Day that is probably 'null'</param>
		public static int ReplaceNullDay(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Today.Day);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement Day
		/// </summary>
		/// <param name="pOriginalString">string Day that is probably 'null'</param>
		/// <param name="pReplacementDay">replacement test Day if original Day is null</param>
		public static int ReplaceNullDay(string pOriginalString, int pReplacementDay)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementDay);
		}
		#endregion


		#region ReplaceNullHour
		/// <summary>
		/// Replaces any 'null' to current hour
		/// </summary>
		/// <param name="pOriginalString">Hour that is probably 'null'</param>
		public static int ReplaceNullHour(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Now.Hour);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement Hour
		/// </summary>
		/// <param name="pOriginalString">string Hour that is probably 'null'</param>
		/// <param name="pReplacementHour">replacement Hour if the original Hour is null</param>
		public static int ReplaceNullHour(string pOriginalString, int pReplacementHour)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementHour);
		}
		#endregion


		#region ReplaceNullMinute
		/// <summary>
		/// Replaces any 'null' to current Minute
		/// </summary>
		/// <param name="pOriginalString">string Minute that is probably 'null'</param>
		public static int ReplaceNullMinute(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Now.Minute);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement Minute
		/// </summary>
		/// <param name="pOriginalString">string Minute that is probably 'null'</param>
		/// <param name="pReplacementMinute">replacement Minute if the original Minute is null</param>
		public static int ReplaceNullMinute(string pOriginalString, int pReplacementMinute)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementMinute);
		}
		#endregion


		#region ReplaceNullSecond
		/// <summary>
		/// Replaces any 'null' to current Second
		/// </summary>
		/// <param name="pOriginalString">string Second that is probably 'null'</param>
		public static int ReplaceNullSecond(string pOriginalString)
		{			
			return ReplaceNullInt(pOriginalString, DateTime.Now.Second);
		}

		/// <summary>
		/// Replaces any 'null' to a given replacement Second
		/// </summary>
		/// <param name="pOriginalString">string Second that is probably 'null'</param>
		/// <param name="pReplacementSecond">replacement Second if the original Second is null</param>
		public static int ReplaceNullSecond(string pOriginalString, int pReplacementSecond)
		{						
			return ReplaceNullInt(pOriginalString, pReplacementSecond);
		}
		#endregion


		/// <summary>
		/// Returns a string representation of given enum
		/// </summary>
		/// <param name="pEnumObject">enum value object</param>
		/// <returns>a string representation of given enum</returns>
		public static string EnumGetName(object pEnumObject)
		{
			return Enum.GetName(pEnumObject.GetType(), pEnumObject);
		}

		#endregion

		#region PortalComponent related image logical path

		public static string ActiveMainMenuIconNaming(string pMainDirectoryName, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("ActiveMainMenuIcon_{0}_{1}", pMainDirectoryName, pCulture);

			return DefaultImageName;
		}

		public static string ActiveMainMenuIconNaming(string pMainDirectoryName, ClientImagesFormatEnum pFormat, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("ActiveMainMenuIcon_{0}_{1}.{2}",
													pMainDirectoryName,
													pCulture,
													pFormat.ToString());

			return DefaultImageName;
		}

		public static string ActiveMainMenuIconNaming(string pMainDirectoryName, string pFormat, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("ActiveMainMenuIcon_{0}_{1}.{2}",
													pMainDirectoryName,
													pCulture,
													pFormat);

			return DefaultImageName;
		}

		public static string InActiveMainMenuIconNaming(string pMainDirectoryName, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("InActiveMainMenuIcon_{0}_{1}", pMainDirectoryName, pCulture);

			return DefaultImageName;
		}

		public static string InActiveMainMenuIconNaming(string pMainDirectoryName, ClientImagesFormatEnum pFormat, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("InActiveMainMenuIcon_{0}_{1}.{2}",
													pMainDirectoryName,
													pCulture,
													pFormat.ToString());

			return DefaultImageName;
		}

		public static string InActiveMainMenuIconNaming(string pMainDirectoryName, string pFormat, string pCulture)
		{
			string DefaultImageName = "";

			DefaultImageName = string.Format("InActiveMainMenuIcon_{0}_{1}.{2}",
													pMainDirectoryName,
													pCulture,
													pFormat);

			return DefaultImageName;
		}
		
		public static string LogoNaming(string pCulture)
		{
			string DefaultImageName = string.Format("Logo_{0}", pCulture);

			return DefaultImageName;
		}

		public static string LogoNaming(ClientImagesFormatEnum pFormat, string pCulture)
		{
			string DefaultImageName = string.Format("Logo_{0}.{1}", 
													pCulture,
													pFormat.ToString());

			return DefaultImageName;
		}

		public static string LogoNaming(string pFormat, string pCulture)
		{
			string DefaultImageName = string.Format("Logo_{0}.{1}",
													pCulture,
													pFormat);

			return DefaultImageName;
		}




		public static string PrintFriendlyLogoNaming(string pCulture)
		{
			string DefaultImageName = string.Format("PrintFriendlyLogo_{0}", pCulture);

			return DefaultImageName;
		}

		public static string PrintFriendlyLogoNaming(ClientImagesFormatEnum pFormat, string pCulture)
		{
			string DefaultImageName = string.Format("PrintFriendlyLogo_{0}.{1}", 
													pCulture,
													pFormat.ToString());

			return DefaultImageName;
		}

		public static string PrintFriendlyLogoNaming(string pFormat, string pCulture)
		{
			string DefaultImageName = string.Format("PrintFriendlyLogo_{0}.{1}",
													pCulture,
													pFormat);

			return DefaultImageName;
		}

		

		/// <summary>
		/// Get banner image name (with no extension)
		/// </summary>
		/// <param name="pMainDirectoryName">main directory name</param>
		/// <param name="pCulture">culture</param>
		/// <param name="pBannerLayer">pBannerLayer</param>
		/// <returns>banner image name</returns>
		public static string BannerNaming(string pMainDirectoryName, string pCulture, int pBannerLayer)
		{
			string DefaultImageName = string.Format("Banner_{0}_{1}_{2}",
														pMainDirectoryName,
														pCulture,
														pBannerLayer);

			return DefaultImageName;
		}

		public static string BannerNaming(string pMainDirectoryName, string pCulture, int pBannerLayer, ClientImagesFormatEnum pFormat)
		{
			string DefaultImageName = string.Format("Banner_{0}_{1}_{2}.{3}",
														pMainDirectoryName,
														pCulture,
														pBannerLayer,
														pFormat.ToString());


			return DefaultImageName;
		}

		#endregion
	}
}
