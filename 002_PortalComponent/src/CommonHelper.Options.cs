using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using System.Xml;
using System.Text;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using PortalComponent.BL.DataAccess;

namespace PortalComponent
{
    /// <summary>
    /// CommonHelper ?????????????
    /// </summary>
    public partial class CommonHelper
    {
        #region Public Methods

        /// <summary>
        /// ?? Banner ????????????
        /// </summary>
        /// <param name="pBannerLayer">?????Banner????</param>
        /// <param name="pCulture">??</param>
        /// <returns>Banner???????</returns>
        public static int BannerLayerResolve(string pBannerLayer, string pCulture)
        {
            // The result falls back to 1 whenever no layer number can be read. A null map makes
            // Regex.Match throw, and the catch below also returns 1.
            int result = 1;
            try
            {
                // The lookbehind finds the digits that directly follow the escaped culture name
                // and a colon, ignoring case: for the map 'en-us:3;zh-cn:2' and the culture
                // 'ZH-CN' the match is '2'. Escaping stops dots or other regex characters in the
                // culture from being read as pattern syntax. An empty match is passed to
                // ReplaceNullInt with 1 as its fallback.
                result = ReplaceNullInt(Regex.Match(pBannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), RegexOptions.IgnoreCase).Value, 1);
            }
            catch { result = 1; }
            return result;
        }

        /// <summary>
        /// ?? Banner ??????????
        /// </summary>
        /// <param name="pBannerMap">?????Banner???</param>
        /// <param name="pCulture">??</param>
        /// <returns>Banner??????</returns>
        public static int BannerLayersResolve(string pBannerMap, string pCulture)
        {
            // The result starts at 1 and changes only when the culture's value holds at least one
            // well-formed bannerlayer tag and the wrapped XML parses.
            int result = 1;

            try
            {
                // MultiCultureOptionValueGet picks out the part of the map for the given culture.
                // Everything after this works only on that part, the same way the single-argument
                // overload works on a string the caller has already reduced.
                string value = MultiCultureOptionValueGet(pBannerMap, pCulture);
                // The pattern requires one self-closing tag of the form bannerlayer layer="n"
                // value="...", with the attributes in that order. Other text around the tag is not
                // rejected here; it decides the outcome at LoadXml.
                if (Regex.IsMatch(value, @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase))
                {
                    // The fragment is wrapped in a declaration, a root and a bannerlayers element
                    // because a run of sibling tags on its own is not a single XML document, and
                    // LoadXml would reject it.
                    StringBuilder XmlBuilder = new StringBuilder("");
                    XmlBuilder.Append("<?xml version=\"1.0\" ?>");
                    XmlBuilder.Append("<multibannerlayeroptionvalues>");
                    XmlBuilder.Append("<bannerlayers>");
                    XmlBuilder.Append(value);
                    XmlBuilder.Append("</bannerlayers>");
                    XmlBuilder.Append("</multibannerlayeroptionvalues>");

                    XmlDocument xmlDoc = new XmlDocument();
                    // Unbalanced markup or a stray ampersand in the fragment makes LoadXml throw,
                    // and the catch turns that into 1.
                    xmlDoc.LoadXml(XmlBuilder.ToString());

                    // ChildNodes[0] of the root is the bannerlayers element added above, so its
                    // children are exactly the nodes of the culture's fragment.
                    XmlNode bannerLayers = xmlDoc.DocumentElement.ChildNodes[0];
                    if (bannerLayers.ChildNodes != null)
                    {
                        // Every child node is counted, not only bannerlayer elements. A fragment
                        // with three bannerlayer tags gives 3, but a comment or non-blank text
                        // between them adds to the count as well.
                        result = bannerLayers.ChildNodes.Count;
                    }

                }
            }
            catch
            {
                // XML errors and a null map both end here and give 1, the same as a map with one
                // tag or with no matching tag.
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// ?? Banner ??????????
        /// </summary>
        /// <param name="pBannerMapUnderCurrentCulture">?????Banner??? ?????</param>
        /// <returns>Banner??????</returns>
        public static int BannerLayersResolve(string pBannerMapUnderCurrentCulture)
        {
            // This overload counts the same way as the two-argument one, for callers that already
            // hold the culture-specific part of the map. A null string throws inside Regex.IsMatch
            // and yields 1.
            int result = 1;

            try
            {

                if (Regex.IsMatch(pBannerMapUnderCurrentCulture, @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase))
                {
                    StringBuilder XmlBuilder = new StringBuilder("");
                    XmlBuilder.Append("<?xml version=\"1.0\" ?>");
                    XmlBuilder.Append("<multibannerlayeroptionvalues>");
                    XmlBuilder.Append("<bannerlayers>");
                    XmlBuilder.Append(pBannerMapUnderCurrentCulture);
                    XmlBuilder.Append("</bannerlayers>");
                    XmlBuilder.Append("</multibannerlayeroptionvalues>");

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(XmlBuilder.ToString());

                    XmlNode bannerLayers = xmlDoc.DocumentElement.ChildNodes[0];
                    if (bannerLayers.ChildNodes != null)
                    {
                        // For a value holding two bannerlayer tags with layers 1 and 2, the
                        // bannerlayers wrapper has two children and the result is 2.
                        result = bannerLayers.ChildNodes.Count;
                    }

                }
            }
            catch
            {
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// ?????
        /// </summary>
        /// <param name="pKey">?</param>
        /// <param name="pValue">?</param>
        public static void SetOption(string pKey, string pValue)
        {
            // Any database failure is passed on to the caller, so a failed write is not silent.
            try
            {
                // A key/value parameter table is built and the OptionSet procedure runs on the
                // built-in connection. The in-memory tables filled by RefreshOptions are not
                // touched here, so the cached values keep their old content until RefreshOptions
                // runs again.
                ExecuteStoredProcedure commandExecuter = null;
                PortalHashTable paraValues = new PortalHashTable();
                paraValues.Add("Key", pKey);
                paraValues.Add("Value", pValue);
                commandExecuter = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "OptionSet", paraValues);
                Hashtable result = (Hashtable)commandExecuter.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }
            catch { throw; }
        }

        /// <summary>
        /// ????
        /// </summary>
        public static void RefreshOptions()
        {
            // The option cache is rebuilt from scratch. The three new tables are assigned to
            // GlobalObject only after every row has been processed, so an exception part way
            // through leaves the previous tables in place.
            try
            {
                Hashtable options = new Hashtable();
                Hashtable optionCat = new Hashtable();
                Hashtable saveUrl = new Hashtable();

                ExecuteStoredProcedure commandExecuter = null;
                // The loop reads the columns Cat, Key, Value and Validation. If the returned table
                // lacks any of them, the row indexer throws and the refresh is aborted.
                commandExecuter = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "OptionGetAll");
                DataTable optionsDataTable = (DataTable)commandExecuter.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                // With a null table or no rows the loop is skipped, and GlobalObject still
                // receives three empty tables, which clears any options cached before.
                if (optionsDataTable != null && optionsDataTable.Rows.Count > 0)
                {
                    string cat, key, value, validation;
                    foreach (DataRow row in optionsDataTable.Rows)
                    {
                        // Each column is read through ToString, so a DBNull value becomes an empty
                        // string before ReplaceNullString sees it.
                        cat = ReplaceNullString(row["Cat"].ToString());
                        key = ReplaceNullString(row["Key"].ToString());
                        value = ReplaceNullString(row["Value"].ToString());
                        validation = ReplaceNullString(row["Validation"].ToString());

                        // Hashtable.Add throws on a key it already holds. Two rows with the same
                        // Key therefore abort the whole refresh through the catch and leave the
                        // previous GlobalObject tables unchanged.
                        optionCat.Add(key, cat);
                        // Every key gets an empty entry in the save-URL table; this method does
                        // not fill those entries any further.
                        saveUrl.Add(key, "");

                        // Validation codes are compared after trimming and lower-casing, so 'L', '
                        // l ' and 'l' all select length normalization. Any code other than L or C
                        // keeps the value as stored.
                        if (validation.Trim().ToLower() == "L".ToLower())
                        {
                            // A value without commas is normalized as a whole. A comma-separated
                            // list is split and each item is normalized on its own.
                            if (value.IndexOf(',') == -1)
                                value = LengthValidation(value);
                            else
                            {
                                // Example: '10, 20%' splits into '10' and ' 20%', which become
                                // '10px' and '20%'. The builder then holds '10px,20%,' and
                                // TrimEndChar drops the final comma, giving '10px,20%'.
                                string[] values = value.Split(',');
                                StringBuilder strBd = new StringBuilder("");
                                foreach (string singelValue in values)
                                {
                                    strBd.AppendFormat("{0},", LengthValidation(singelValue));
                                }
                                value = TrimEndChar(strBd.ToString(), ',');
                            }
                        }
                        else if (validation.Trim().ToLower() == "C".ToLower())
                        {
                            // Color lists go through the same split and rejoin, so 'red,#00FF00'
                            // becomes '#ff0000,#00FF00'.
                            if (value.IndexOf(',') == -1)
                                value = ColorValidation(value);
                            else
                            {
                                string[] values = value.Split(',');
                                StringBuilder strBd = new StringBuilder("");
                                foreach (string singelValue in values)
                                {
                                    strBd.AppendFormat("{0},", ColorValidation(singelValue));
                                }
                                value = TrimEndChar(strBd.ToString(), ',');
                            }
                        }
                        else
                            value = value;

                        // For L and C rows, the options table stores the normalized text rather
                        // than the raw database value.
                        options.Add(key, value);
                    }
                }
                // The old tables are replaced, not edited, so code still holding a reference to a
                // previous table keeps that content unchanged.
                GlobalObject.Options = options;
                GlobalObject.OptionCat = optionCat;
                GlobalObject.SaveOptionUrl = saveUrl;
            }
            catch (Exception Ex) { throw Ex; }

        }

        /// <summary>
        /// ?????????
        /// </summary>
        /// <param name="pGivenString">?????</param>
        /// <param name="pEndChar">?? ?????</param>
        /// <returns>???????</returns>
        public static string TrimEndChar(string pGivenString, char pEndChar)
        {
            // At most one trailing character is removed: 'a,b,' with ',' gives 'a,b', and 'a,,'
            // gives 'a,'.
            string result = pGivenString;

            try
            {
                // A null string throws on EndsWith and the catch returns it unchanged, so null
                // comes back as null. An empty string never ends with the character and comes back
                // empty.
                if (pGivenString.EndsWith(pEndChar.ToString()))
                    result = pGivenString.Substring(0, pGivenString.Length - 1);
            }
            catch { result = pGivenString; }

            return result;
        }


        /// <summary>
        /// 长度通用验证
        /// </summary>
        /// <param name="pLengthString">长度</param>
        /// <returns>长度字符串</returns>
        public static string LengthValidation(string pLengthString)
        {
            // All spaces are removed before matching, so '12 px' is read as '12px'. Items such as
            // ' 20%', left by the comma split in RefreshOptions, are cleaned the same way.
            pLengthString = pLengthString.Replace(" ", "");
            string result = pLengthString;

            try
            {
                // Any run of digits followed by a percent sign, anywhere in the string, keeps the
                // whole space-free text as it is, so '50%' is returned unchanged. Otherwise the
                // first run of minus signs and digits gets 'px' appended: '-12em' gives '-12px',
                // '100' gives '100px', and text without digits such as 'auto' gives just 'px'.
                if (Regex.IsMatch(pLengthString, @"[\d]+%"))
                    result = pLengthString;
                else
                    result = string.Format("{0}px", Regex.Match(pLengthString, @"[\-]*\s*[\d]+").Value);

            }
            catch { result = pLengthString; }

            return result;
        }

        /// <summary>
        /// 颜色通用验证
        /// </summary>
        /// <param name="pColorString">颜色字符串</param>
        /// <returns>颜色字符串</returns>
        public static string ColorValidation(string pColorString)
        {
            // Spaces are removed first, so 'light blue' matches the name 'lightblue' and 'FF 00
            // 00' forms the six hex digits 'FF0000'.
            pColorString = pColorString.Replace(" ", "");
            string result = pColorString;
            // The test is not anchored, so any six hex digits anywhere win over the name lookup,
            // and only the first six are kept behind a single '#'. '#FFcc00' stays '#FFcc00' with
            // its case, and '12345678' gives '#123456'. A three-digit form such as '#fff' has too
            // few digits and falls through to the name table.
            if (Regex.IsMatch(pColorString, @"[#]*[0-9a-fA-F]{6}"))
                result = string.Format("#{0}", Regex.Match(pColorString, @"[0-9a-fA-F]{6}").Value);
            else
            {
                // Lower-casing makes the name lookup case-insensitive. It also means an unknown
                // value is returned lower-cased: 'Transparent' comes back as 'transparent', and
                // '#FFF' as '#fff'.
                pColorString = pColorString.ToLower();
                // The chain maps named colors, including both the 'gray' and 'grey' spellings, to
                // six-digit lower-case hex codes with a leading '#'. These have the same '#rrggbb'
                // form as the hex branch above.
                if (pColorString == "aliceblue")
                    result = @"#f0f8ff";
                else if (pColorString == "antiquewhite")
                    result = @"#faebd7";
                else if (pColorString == "aqua")
                    result = @"#00ffff";
                else if (pColorString == "aquamarine")
                    result = @"#7fffd4";
                else if (pColorString == "azure")
                    result = @"#f0ffff";
                else if (pColorString == "beige")
                    result = @"#f5f5dc";
                else if (pColorString == "bisque")
                    result = @"#ffe4c4";
                else if (pColorString == "black")
                    result = @"#000000";
                else if (pColorString == "blanchedalmond")
                    result = @"#ffebcd";
                else if (pColorString == "blue")
                    result = @"#0000ff";
                else if (pColorString == "blueviolet")
                    result = @"#8a2be2";
                else if (pColorString == "brown")
                    result = @"#a52a2a";
                else if (pColorString == "burlywood")
                    result = @"#deb887";
                else if (pColorString == "cadetblue")
                    result = @"#5f9ea0";
                else if (pColorString == "chartreuse")
                    result = @"#7fff00";
                else if (pColorString == "chocolate")
                    result = @"#d2691e";
                else if (pColorString == "coral")
                    result = @"#ff7f50";
                else if (pColorString == "cornflowerblue")
                    result = @"#6495ed";
                else if (pColorString == "cornsilk")
                    result = @"#fff8dc";
                else if (pColorString == "crimson")
                    result = @"#dc143c";
                else if (pColorString == "cyan")
                    result = @"#00ffff";
                else if (pColorString == "darkblue")
                    result = @"#00008b";
                else if (pColorString == "darkcyan")
                    result = @"#008b8b";
                else if (pColorString == "darkgoldenrod")
                    result = @"#b8860b";
                else if (pColorString == "darkgray")
                    result = @"#a9a9a9";
                else if (pColorString == "darkgrey")
                    result = @"#a9a9a9";
                else if (pColorString == "darkgreen")
                    result = @"#006400";
                else if (pColorString == "darkkhaki")
                    result = @"#bdb76b";
                else if (pColorString == "darkmagenta")
                    result = @"#8b008b";
                else if (pColorString == "darkolivegreen")
                    result = @"#556b2f";
                else if (pColorString == "darkorange")
                    result = @"#ff8c00";
                else if (pColorString == "darkorchid")
                    result = @"#9932cc";
                else if (pColorString == "darkred")
                    result = @"#8b0000";
                else if (pColorString == "darksalmon")
                    result = @"#e9967a";
                else if (pColorString == "darkseagreen")
                    result = @"#8fbc8f";
                else if (pColorString == "darkslateblue")
                    result = @"#483d8b";
                else if (pColorString == "darkslategray")
                    result = @"#2f4f4f";
                else if (pColorString == "darkslategrey")
                    result = @"#2f4f4f";
                else if (pColorString == "darkturquoise")
                    result = @"#00ced1";
                else if (pColorString == "darkviolet")
                    result = @"#9400d3";
                else if (pColorString == "deeppink")
                    result = @"#ff1493";
                else if (pColorString == "deepskyblue")
                    result = @"#00bfff";
                else if (pColorString == "dimgray")
                    result = @"#696969";
                else if (pColorString == "dimgrey")
                    result = @"#696969";
                else if (pColorString == "dodgerblue")
                    result = @"#1e90ff";
                else if (pColorString == "firebrick")
                    result = @"#b22222";
                else if (pColorString == "floralwhite")
                    result = @"#fffaf0";
                else if (pColorString == "forestgreen")
                    result = @"#228b22";
                else if (pColorString == "fuchsia")
                    result = @"#ff00ff";
                else if (pColorString == "gainsboro")
                    result = @"#dcdcdc";
                else if (pColorString == "ghostwhite")
                    result = @"#f8f8ff";
                else if (pColorString == "gold")
                    result = @"#ffd700";
                else if (pColorString == "goldenrod")
                    result = @"#daa520";
                else if (pColorString == "gray")
                    result = @"#808080";
                else if (pColorString == "grey")
                    result = @"#808080";
                else if (pColorString == "green")
                    result = @"#008000";
                else if (pColorString == "greenyellow")
                    result = @"#adff2f";
                else if (pColorString == "honeydew")
                    result = @"#f0fff0";
                else if (pColorString == "hotpink")
                    result = @"#ff69b4";
                else if (pColorString == "indianred")
                    result = @"#cd5c5c";
                else if (pColorString == "indigo")
                    result = @"#4b0082";
                else if (pColorString == "ivory")
                    result = @"#fffff0";
                else if (pColorString == "khaki")
                    result = @"#f0e68c";
                else if (pColorString == "lavender")
                    result = @"#e6e6fa";
                else if (pColorString == "lavenderblush")
                    result = @"#fff0f5";
                else if (pColorString == "lawngreen")
                    result = @"#7cfc00";
                else if (pColorString == "lemonchiffon")
                    result = @"#fffacd";
                else if (pColorString == "lightblue")
                    result = @"#add8e6";
                else if (pColorString == "lightcoral")
                    result = @"#f08080";
                else if (pColorString == "lightcyan")
                    result = @"#e0ffff";
                else if (pColorString == "lightgoldenrodyellow")
                    result = @"#fafad2";
                else if (pColorString == "lightgray")
                    result = @"#d3d3d3";
                else if (pColorString == "lightgrey")
                    result = @"#d3d3d3";
                else if (pColorString == "lightgreen")
                    result = @"#90ee90";
                else if (pColorString == "lightpink")
                    result = @"#ffb6c1";
                else if (pColorString == "lightsalmon")
                    result = @"#ffa07a";
                else if (pColorString == "lightseagreen")
                    result = @"#20b2aa";
                else if (pColorString == "lightskyblue")
                    result = @"#87cefa";
                else if (pColorString == "lightslategray")
                    result = @"#778899";
                else if (pColorString == "lightslategrey")
                    result = @"#778899";
                else if (pColorString == "lightsteelblue")
                    result = @"#b0c4de";
                else if (pColorString == "lightyellow")
                    result = @"#ffffe0";
                else if (pColorString == "lime")
                    result = @"#00ff00";
                else if (pColorString == "limegreen")
                    result = @"#32cd32";
                else if (pColorString == "linen")
                    result = @"#faf0e6";
                else if (pColorString == "magenta")
                    result = @"#ff00ff";
                else if (pColorString == "maroon")
                    result = @"#800000";
                else if (pColorString == "mediumaquamarine")
                    result = @"#66cdaa";
                else if (pColorString == "mediumblue")
                    result = @"#0000cd";
                else if (pColorString == "mediumorchid")
                    result = @"#ba55d3";
                else if (pColorString == "mediumpurple")
                    result = @"#9370d8";
                else if (pColorString == "mediumseagreen")
                    result = @"#3cb371";
                else if (pColorString == "mediumslateblue")
                    result = @"#7b68ee";
                else if (pColorString == "mediumspringgreen")
                    result = @"#00fa9a";
                else if (pColorString == "mediumturquoise")
                    result = @"#48d1cc";
                else if (pColorString == "mediumvioletred")
                    result = @"#c71585";
                else if (pColorString == "midnightblue")
                    result = @"#191970";
                else if (pColorString == "mintcream")
                    result = @"#f5fffa";
                else if (pColorString == "mistyrose")
                    result = @"#ffe4e1";
                else if (pColorString == "moccasin")
                    result = @"#ffe4b5";
                else if (pColorString == "navajowhite")
                    result = @"#ffdead";
                else if (pColorString == "navy")
                    result = @"#000080";
                else if (pColorString == "oldlace")
                    result = @"#fdf5e6";
                else if (pColorString == "olive")
                    result = @"#808000";
                else if (pColorString == "olivedrab")
                    result = @"#6b8e23";
                else if (pColorString == "orange")
                    result = @"#ffa500";
                else if (pColorString == "orangered")
                    result = @"#ff4500";
                else if (pColorString == "orchid")
                    result = @"#da70d6";
                else if (pColorString == "palegoldenrod")
                    result = @"#eee8aa";
                else if (pColorString == "palegreen")
                    result = @"#98fb98";
                else if (pColorString == "paleturquoise")
                    result = @"#afeeee";
                else if (pColorString == "palevioletred")
                    result = @"#d87093";
                else if (pColorString == "papayawhip")
                    result = @"#ffefd5";
                else if (pColorString == "peachpuff")
                    result = @"#ffdab9";
                else if (pColorString == "peru")
                    result = @"#cd853f";
                else if (pColorString == "pink")
                    result = @"#ffc0cb";
                else if (pColorString == "plum")
                    result = @"#dda0dd";
                else if (pColorString == "powderblue")
                    result = @"#b0e0e6";
                else if (pColorString == "purple")
                    result = @"#800080";
                else if (pColorString == "red")
                    result = @"#ff0000";
                else if (pColorString == "rosybrown")
                    result = @"#bc8f8f";
                else if (pColorString == "royalblue")
                    result = @"#4169e1";
                else if (pColorString == "saddlebrown")
                    result = @"#8b4513";
                else if (pColorString == "salmon")
                    result = @"#fa8072";
                else if (pColorString == "sandybrown")
                    result = @"#f4a460";
                else if (pColorString == "seagreen")
                    result = @"#2e8b57";
                else if (pColorString == "seashell")
                    result = @"#fff5ee";
                else if (pColorString == "sienna")
                    result = @"#a0522d";
                else if (pColorString == "silver")
                    result = @"#c0c0c0";
                else if (pColorString == "skyblue")
                    result = @"#87ceeb";
                else if (pColorString == "slateblue")
                    result = @"#6a5acd";
                else if (pColorString == "slategray")
                    result = @"#708090";
                else if (pColorString == "slategrey")
                    result = @"#708090";
                else if (pColorString == "snow")
                    result = @"#fffafa";
                else if (pColorString == "springgreen")
                    result = @"#00ff7f";
                else if (pColorString == "steelblue")
                    result = @"#4682b4";
                else if (pColorString == "tan")
                    result = @"#d2b48c";
                else if (pColorString == "teal")
                    result = @"#008080";
                else if (pColorString == "thistle")
                    result = @"#d8bfd8";
                else if (pColorString == "tomato")
                    result = @"#ff6347";
                else if (pColorString == "turquoise")
                    result = @"#40e0d0";
                else if (pColorString == "violet")
                    result = @"#ee82ee";
                else if (pColorString == "wheat")
                    result = @"#f5deb3";
                else if (pColorString == "white")
                    result = @"#ffffff";
                else if (pColorString == "whitesmoke")
                    result = @"#f5f5f5";
                else if (pColorString == "yellow")
                    result = @"#ffff00";
                else if (pColorString == "yellowgreen")
                    result = @"#9acd32";
                else
                    result = pColorString;
            }

            // The result is either '#' followed by six hex digits, or the space-free, lower-cased
            // input when neither a hex run nor a known name was found.
            return result;
        }

        /// <summary>
        /// 建立联系方式字符串
        /// </summary>
        /// <param name="pPrintFriendly">是否是打印</param>
        /// <returns>联系方式</returns>
        public static string ContactBuild(bool pPrintFriendly)
        {
            // HTML for the support contact block is built here. Company, address and email each
            // end with a line break and are left out when their option is blank after trimming.
            StringBuilder returnBuilder = new StringBuilder("");
            if (GetOption("SupportCompanyName").Trim().Length > 0)
                returnBuilder.AppendFormat("{0}<br/>", GetOption("SupportCompanyName"));
            if (GetOption("SupportAddress").Trim().Length > 0)
                returnBuilder.AppendFormat("{0}<br/>", GetOption("SupportAddress"));
            // Tel and Fax share one line: Tel is followed by a non-breaking space, and a single
            // break closes the line if either is present. With Tel '123' and no Fax the line is
            // 'Tel:123&nbsp;<br/>'; with neither, no break is added.
            if (GetOption("SupportTel").Trim().Length > 0)
                returnBuilder.AppendFormat("Tel:{0}&nbsp;", GetOption("SupportTel"));
            if (GetOption("SupportFax").Trim().Length > 0)
                returnBuilder.AppendFormat("Fax:{0}", GetOption("SupportFax"));
            if (GetOption("SupportTel").Trim().Length > 0 || GetOption("SupportFax").Trim().Length > 0)
                returnBuilder.Append("<br/>");
            if (GetOption("SupportEmail").Trim().Length > 0)
                returnBuilder.AppendFormat("Email:{0}<br/>", GetOption("SupportEmail"));
            // The print-friendly powered-by text is added only when the caller asks for the
            // printable form and RenderPoweredBy is also set.
            if (pPrintFriendly && CommonHelper.RenderPoweredBy)
                returnBuilder.Append(CommonHelper.PrintFriendlyPoweredBy);

            // The result is an empty string when every option is blank and no powered-by text
            // applies.
            return returnBuilder.ToString();
        }

        /// <summary>
        /// 建立版权声明字符串
        /// </summary>
        /// <returns>版权声明字符串</returns>
        public static string CopyrightBuild()
        {
            StringBuilder returnBuilder = new StringBuilder("");
            if (GetOption("SupportCopyright").Trim().Length > 0)
            {
                returnBuilder.AppendFormat("{0}<br/>", GetOption("SupportCopyright"));
            }
            if (CommonHelper.RenderPoweredBy)
            {
                returnBuilder.Append(CommonHelper.PoweredBy);
            }
            return returnBuilder.ToString();
        }

        /// <summary>
        /// 取得自定义快捷面板区域容器
        /// </summary>
        /// <param name="pName">快捷面板的名称</param>
        /// <returns>自定义快捷面板区域容器</returns>
        public static string SideBarCustomizedContainerX(string pName)
        {
            // The option named by the caller is read first. When it is blank after trimming, the
            // shared SideBarCustomizedContainer option is used instead, and any exception from the
            // lookups yields an empty string.
            string result = "";

            try
            {
                result = GetOption(pName);
                if (result.Trim().Length == 0)
                    result = GetOption("SideBarCustomizedContainer");
            }
            catch { result = ""; }

            return result;
        }

        /// <summary>
        /// 快捷面板序列
        /// </summary>
        public static ArrayList FastPanelSerials
        {
            get
            {
                // Each access builds a new list, so a caller can reorder or change it without
                // affecting later reads.
                ArrayList result = new ArrayList();
                try
                {
                    // Each panel pairs its name with a serial read from its own option. Fallback
                    // values 1 through 8, in listing order, are passed to ReplaceNullInt for
                    // options that are empty or unusable.
                    DictionaryEntry FastSearch = new DictionaryEntry("FastSearch", ReplaceNullInt(GetOption("FastSearchSerial").Trim(), 1));
                    DictionaryEntry PageMenu = new DictionaryEntry("PageMenu", ReplaceNullInt(GetOption("PageMenuSerial").Trim(), 2));
                    DictionaryEntry FastTag = new DictionaryEntry("FastTag", ReplaceNullInt(GetOption("FastTagSerial").Trim(), 3));
                    DictionaryEntry FastLogin = new DictionaryEntry("FastLogin", ReplaceNullInt(GetOption("FastLoginSerial").Trim(), 4));
                    DictionaryEntry FastAccess = new DictionaryEntry("FastAccess", ReplaceNullInt(GetOption("FastAccessSerial").Trim(), 5));
                    DictionaryEntry FastInfo = new DictionaryEntry("FastInfo", ReplaceNullInt(GetOption("FastInfoSerial").Trim(), 6));
                    DictionaryEntry FastLink = new DictionaryEntry("FastLink", ReplaceNullInt(GetOption("FastLinkSerial").Trim(), 7));
                    DictionaryEntry FastContent = new DictionaryEntry("FastContent", ReplaceNullInt(GetOption("FastContentSerial").Trim(), 8));

                    result.Add(FastSearch);
                    result.Add(PageMenu);
                    result.Add(FastTag);
                    result.Add(FastLogin);
                    result.Add(FastAccess);
                    result.Add(FastInfo);
                    result.Add(FastLink);
                    result.Add(FastContent);

                    // The order of the result is whatever FastPanelComparer gives for these
                    // DictionaryEntry items. ArrayList.Sort is not stable, so panels with equal
                    // serials have no guaranteed relative order.
                    result.Sort(new FastPanelComparer());
                }
                catch { result = null; }
                // Any failure while reading options or sorting returns null rather than a partial
                // list, so callers need to handle null.
                return result;
            }
        }


        /// <summary>
        /// 生成相关圆角图片
        /// </summary>
        /// <param name="pClientImagesLogicalPath">客户端图片文件夹的虚拟路径</param>
        public static void GenerateRoundCornerImages(string pClientImagesLogicalPath)
        {
            //清除上次的记录
            GlobalObject.Sprite = null;

            // A current HTTP request is required, because the path is mapped through
            // HttpContext.Current. The folder name is appended directly, so the logical path must
            // end with a separator: '~/images/' maps '~/images/rci'. Sprite was already set to
            // null above, so if this or any later step throws, GlobalObject.Sprite stays null
            // instead of keeping the old data.
            string physicalPath = HttpContext.Current.Server.MapPath(string.Format("{0}rci", pClientImagesLogicalPath));
            // 如果生成圆角目录不存在，则建立相关目录
            if (!Directory.Exists(physicalPath))
                Directory.CreateDirectory(physicalPath);

            // 删除缓存目录下的文件（不包括子目录下的文件）
            DirectoryInfo dir = new DirectoryInfo(physicalPath);
            // Only files directly in the rci folder are deleted; subfolders and their contents
            // remain. This happens before generation, so files from earlier runs are removed
            // before any new images are made.
            foreach (FileInfo fi in dir.GetFiles())
                fi.Delete();

            //网格
            string backgroundColor = "";
            // The three colors of each element are reduced to one identification key, and the key
            // list lets each distinct combination be generated only once.
            string borderColor = "";
            string cutColor = "";
            string identification = "";

            // identifications holds the keys already generated. outputSprite collects what each
            // RoundCornerImagesGenerate call returns, through PortalHashTable.Append.
            ArrayList identifications = new ArrayList();
            PortalHashTable outputSprite = new PortalHashTable();

            /// 网格的头信息网格
            backgroundColor = GetOption("GridTitleBackgroundColor");
            // For grid titles, the cut color comes from GetOptionInstance with index 0, applied to
            // the content background option.
            borderColor = GetOption("GridTitleBorderColor");
            cutColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);
            // The key format is background_border_cut with '#' removed, trimmed and lower-cased.
            // '#FFF000', '#ccc' and ' #FFFFFF' give 'fff000_ccc_ffffff', and the same colors
            // written with different case or without '#' give the same key.
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            // When an earlier element produced the same key, generation is skipped. If grid title
            // and normal rows share all three colors, only one set is made.
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            /// 网格的正常信息网格
            backgroundColor = GetOption("GridNormalBackgroundColor");
            // Normal and highlighted grid rows use the same cut color as the title, so they match
            // the title's key whenever their background and border colors are also the same.
            borderColor = GetOption("GridNormalBorderColor");
            cutColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            /// 网格的高亮信息网格
            backgroundColor = GetOption("GridHighlightBackgroundColor");
            borderColor = GetOption("GridHighlightBorderColor");
            cutColor = GetOptionInstance(GetOption("ContentBackgroundColor"), 0);
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            /// 菜单
            backgroundColor = GetOption("MainMenuBackgroundColor");
            // Main menu items take their cut color from index 0 of the menu area background option
            // rather than from the content background.
            borderColor = GetOption("MainMenuBorderColor");
            cutColor = GetOptionInstance(GetOption("MainMenuAreaBackgroundColor"), 0);
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                     borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            // The highlighted menu state is checked against the plain menu key, so it is skipped
            // when the highlight colors equal the normal ones.
            backgroundColor = GetOption("MainMenuBackgroundColorHighlight");
            borderColor = GetOption("MainMenuBorderColorHighlight");
            cutColor = GetOptionInstance(GetOption("MainMenuAreaBackgroundColor"), 0);
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            /// 页面菜单
            backgroundColor = GetOption("PageMenuBorderColor");
            // For the page menu and every fast panel below, the border color option serves as both
            // background and border. The cut color is the side bar background, read directly with
            // GetOption rather than through GetOptionInstance.
            borderColor = GetOption("PageMenuBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            /// 快捷面板圆角
            backgroundColor = GetOption("FastTagBorderColor");
            // Fast panels whose border colors match produce one key and one set of images. With
            // FastTag and FastLogin both '#cccccc' on the same side bar, the FastLogin block is
            // skipped.
            borderColor = GetOption("FastTagBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            backgroundColor = GetOption("FastLoginBorderColor");
            borderColor = GetOption("FastLoginBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            backgroundColor = GetOption("FastAccessBorderColor");
            borderColor = GetOption("FastAccessBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            backgroundColor = GetOption("FastLinkBorderColor");
            borderColor = GetOption("FastLinkBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            backgroundColor = GetOption("FastInfoBorderColor");
            borderColor = GetOption("FastInfoBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            backgroundColor = GetOption("FastSearchBorderColor");
            borderColor = GetOption("FastSearchBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }


            backgroundColor = GetOption("FastContentBorderColor");
            borderColor = GetOption("FastContentBorderColor");
            cutColor = GetOption("SideBarBackgroundColor");
            identification = string.Format("{0}_{1}_{2}", backgroundColor.Replace("#", "").Trim().ToLower(),
                    borderColor.Replace("#", "").Trim().ToLower(), cutColor.Replace("#", "").Trim().ToLower());
            if (identifications.IndexOf(identification) == -1)
            {
                identifications.Add(identification);
                outputSprite.Append(RoundCornerImagesGenerate(pClientImagesLogicalPath, backgroundColor, borderColor, cutColor));
            }

            // Sprite is assigned only after every element has been handled, so during the run
            // readers see null and afterwards they see the complete set of entries.
            GlobalObject.Sprite = outputSprite;
        }
        #endregion Public Methods
    }
}
