/*
 * Turns stored portal settings into typed values: culture lists, linked cultures, content URL,
 * timeouts, setup and license data, and SMTP settings. The values come from the option Hashtable
 * held by GlobalObject or from appSettings. GetOption is the hub: it fetches a raw option string
 * and passes it through MultiCultureOptionValueGet. A value stored as a run of culture elements
 * with name and value attributes then resolves to one culture, falling back to the first entry.
 * The banner-layer helpers nest a second level of bannerlayer elements inside each culture value,
 * and MultiCultureMultiBannerLayerOptionValueBuild rewrites one layer per culture. Many members
 * catch every exception and return empty, null or their input instead of throwing.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Net.Security;
using System.Resources;
using System.Runtime;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Microsoft.VisualBasic;
using ICSharpCode.SharpZipLib.Zip;
using UrlRewrite;

namespace PortalComponent
{
	public partial class CommonHelper
	{
		#region CommonHelper constants

		/// <summary>
		/// Ready-made HTML option element with value 0 and a star label, for prepending to
		/// generated drop-down lists.
		/// </summary>
		public const string WildCardEntry                              = "<option value='0'>*</option>";
		public const string CurrentPagePattern                         = "<%CurrentPage%>";
		public const string NoTagPattern                               = "[notag]";
		public const string PoweredBy                                  = "Powered by <a class='PoweredBy' href='http://www.ralreria.com'>RALRERIA CMS</a>";
		public const string PrintFriendlyPoweredBy                     = "Powered by <a class='PrintFriendlyPoweredBy' href='http://www.ralreria.com'>RALRERIA CMS</a>";
		/// <summary>
		/// Image file names for edit tool icons; each group shares a prefix per menu type, and the
		/// suffix before .png varies with the action in the constant's name.
		/// </summary>
		public const string SystemMenuEditToolIconModifyNaming         = "eti_ym_m.png";
		public const string SystemMenuEditToolIconHideNaming           = "eti_ym_h.png";
		public const string SystemMenuEditToolIconShowNaming           = "eti_ym_s.png";
		public const string SystemMenuEditToolIconOrderUpNaming        = "eti_ym_ou.png";
		public const string SystemMenuEditToolIconOrderDownNaming      = "eti_ym_od.png";
		public const string SystemMenuEditToolIconDeleteNaming         = "eti_ym_d.png";
		public const string SystemMenuEditToolIconMoveNaming           = "eti_ym_v.png";
		public const string SystemMenuEditToolIconAddNaming            = "eti_ym_a.png";
		public const string InActiveMainMenuEditToolIconModifyNaming   = "eti_imm_m.png";
		public const string InActiveMainMenuEditToolIconHideNaming     = "eti_imm_h.png";
		public const string InActiveMainMenuEditToolIconShowNaming     = "eti_imm_s.png";
		public const string InActiveMainMenuEditToolIconOrderUpNaming  = "eti_imm_ou.png";
		public const string InActiveMainMenuEditToolIconOrderDownNaming = "eti_imm_od.png";
		public const string InActiveMainMenuEditToolIconDeleteNaming   = "eti_imm_d.png";
		public const string InActiveMainMenuEditToolIconMoveNaming     = "eti_imm_v.png";
		public const string InActiveMainMenuEditToolIconAddNaming      = "eti_imm_a.png";
		public const string ActiveMainMenuEditToolIconModifyNaming     = "eti_amm_m.png";
		public const string ActiveMainMenuEditToolIconHideNaming       = "eti_amm_h.png";
		public const string ActiveMainMenuEditToolIconShowNaming       = "eti_amm_s.png";
		public const string ActiveMainMenuEditToolIconOrderUpNaming    = "eti_amm_ou.png";
		public const string ActiveMainMenuEditToolIconOrderDownNaming  = "eti_amm_od.png";
		public const string ActiveMainMenuEditToolIconDeleteNaming     = "eti_amm_d.png";
		public const string ActiveMainMenuEditToolIconMoveNaming       = "eti_amm_v.png";
		public const string ActiveMainMenuEditToolIconAddNaming        = "eti_amm_a.png";
		public const string SubMenuEditToolIconModifyNaming            = "eti_sm_m.png";
		public const string SubMenuEditToolIconHideNaming              = "eti_sm_h.png";
		public const string SubMenuEditToolIconShowNaming              = "eti_sm_s.png";
		public const string SubMenuEditToolIconOrderUpNaming           = "eti_sm_ou.png";
		public const string SubMenuEditToolIconOrderDownNaming         = "eti_sm_od.png";
		public const string SubMenuEditToolIconDeleteNaming            = "eti_sm_d.png";
		public const string SubMenuEditToolIconMoveNaming              = "eti_sm_v.png";
		public const string SubMenuEditToolIconAddNaming               = "eti_sm_a.png";
		public const string PageMenuEditToolIconModifyNaming           = "eti_pm_m.png";
		public const string PageMenuEditToolIconHideNaming             = "eti_pm_h.png";
		public const string PageMenuEditToolIconShowNaming             = "eti_pm_s.png";
		public const string PageMenuEditToolIconOrderUpNaming          = "eti_pm_ou.png";
		public const string PageMenuEditToolIconOrderDownNaming        = "eti_pm_od.png";
		public const string PageMenuEditToolIconDeleteNaming           = "eti_pm_d.png";
		public const string PageMenuEditToolIconMoveNaming             = "eti_pm_v.png";
		public const string PageMenuEditToolIconAddNaming              = "eti_pm_a.png";
		public const string PageMenuEditToolIconHomeNaming             = "eti_pm_o.png";
		public const string PageMenuEditToolIconHomeActiveNaming       = "eti_pm_oa.png";
		/// <summary>
		/// Image file names for free menu icons; the _h, _o and _oh suffixes pair with the Hidden,
		/// Home and HomeHidden constants.
		/// </summary>
		public const string SystemMenuFreeMenuIconNaming               = "fmi_ym.png";
		public const string InActiveMainMenuFreeMenuIconNaming         = "fmi_imm.png";
		public const string ActiveMainMenuFreeMenuIconNaming           = "fmi_amm.png";
		public const string SubMenuFreeMenuIconNaming                  = "fmi_sm.png";
		public const string PageMenuFreeMenuIconNaming                 = "fmi_pm.png";
		public const string InActiveBannerLayerFreeMenuIconNaming      = "fmi_ibl.png";
		public const string ActiveBannerLayerFreeMenuIconNaming        = "fmi_abl.png";
		public const string SystemMenuFreeMenuIconHiddenNaming         = "fmi_ym_h.png";
		public const string InActiveMainMenuFreeMenuIconHiddenNaming   = "fmi_imm_h.png";
		public const string ActiveMainMenuFreeMenuIconHiddenNaming     = "fmi_amm_h.png";
		public const string SubMenuFreeMenuIconHiddenNaming            = "fmi_sm_h.png";
		public const string ForumMenuFreeMenuIconHiddenNaming          = "fmi_fm_h.png";
		public const string PageMenuFreeMenuIconHiddenNaming           = "fmi_pm_h.png";
		public const string SystemMenuFreeMenuIconHomeNaming           = "fmi_ym_o.png";
		public const string InActiveMainMenuFreeMenuIconHomeNaming     = "fmi_imm_o.png";
		public const string ActiveMainMenuFreeMenuIconHomeNaming       = "fmi_amm_o.png";
		public const string SubMenuFreeMenuIconHomeNaming              = "fmi_sm_o.png";
		public const string ForumMenuFreeMenuIconHomeNaming            = "fmi_fm_o.png";
		public const string PageMenuFreeMenuIconHomeNaming             = "fmi_pm_o.png";
		public const string SystemMenuFreeMenuIconHomeHiddenNaming     = "fmi_ym_oh.png";
		public const string InActiveMainMenuFreeMenuIconHomeHiddenNaming = "fmi_imm_oh.png";
		public const string ActiveMainMenuFreeMenuIconHomeHiddenNaming = "fmi_amm_oh.png";
		public const string SubMenuFreeMenuIconHomeHiddenNaming        = "fmi_sm_oh.png";
		public const string ForumMenuFreeMenuIconHomeHiddenNaming      = "fmi_fm_oh.png";
		public const string PageMenuFreeMenuIconHomeHiddenNaming       = "fmi_pm_oh.png";

		#endregion

		// Scripts Verifications Strings
		public static string GoogleVerification                        = "";
		/// <summary>
		/// These verification and analytics strings are mutable statics, so one value is shared by
		/// every request in the application domain; they start empty.
		/// </summary>
		public static string YahooVerification                         = "";
		public static string GoogleAnalyticsCode                       = "";

		/// <summary>
		/// Shared by all requests and null until assigned elsewhere, so readers must cope with
		/// null.
		/// </summary>
		public static ResourceManager PortalResourceManager            = null;

		#region Client Domain Object Instance & Cultures

		/// <summary>
		/// Parses the Cultures option, a comma-separated list of code:label pairs, into
		/// DictionaryEntry items with the trimmed label as Key and the CultureInfo name as Value.
		/// For example "en-US:English, fr-FR:French" gives (English, en-US) and (French, fr-FR).
		/// Items with no colon, or with the colon first, are skipped, and text after a second colon
		/// is ignored. A code that CultureInfo rejects throws, and the catch turns the whole list
		/// into null rather than skipping that item. Because GetOption resolves multi-culture
		/// values, the list itself may differ by current culture.
		/// </summary>
		public static ArrayList Cultures {
			get {
				ArrayList rCultures = new ArrayList();
				
				try {
					string sOptionCultures = CommonHelper.GetOption("Cultures");
					
					if (sOptionCultures != null && sOptionCultures.Trim().Length > 0) {
						foreach (string sOptionCulturesValue in sOptionCultures.Split(',')) {
							if (sOptionCulturesValue != null && sOptionCulturesValue.Trim().Length > 0 && sOptionCulturesValue.IndexOf(':') > 0) {
								string[] sCulturePair = sOptionCulturesValue.Split(':');
								
								DictionaryEntry rDictionaryEntry = new DictionaryEntry(sCulturePair[1].Trim(), new System.Globalization.CultureInfo(sCulturePair[0].Trim()).Name);						
								rCultures.Add(rDictionaryEntry);
							}
						}
					}
				}
				catch {
					rCultures = null;
				}

				// An empty list is reported as null too, so callers test for null only, never for
				// Count == 0.
				if (rCultures != null && rCultures.Count == 0) {
					rCultures = null;
				}
				
				return rCultures;
			}
		}

		/// <summary>
		/// Same parsing as Cultures, but drops any entry whose label contains a bracketed segment.
		/// The regex is unanchored, so "de-DE:[German]" and "de-DE:German [beta]" are both left
		/// out. An invalid code still nulls the whole result.
		/// </summary>
		public static ArrayList CulturesUnhidden {
			get {
				ArrayList rCulturesUnhidden = new ArrayList();
				
				try {
					string sOptionCultures = CommonHelper.GetOption("Cultures");
					
					if (sOptionCultures != null && sOptionCultures.Trim().Length > 0) {
						foreach (string sOptionCulturesValue in sOptionCultures.Split(',')) {
							if (sOptionCulturesValue != null && sOptionCulturesValue.Trim().Length > 0 && sOptionCulturesValue.IndexOf(':') > 0) {
								string[] sCulturePair = sOptionCulturesValue.Split(':');

								if (!Regex.IsMatch(sCulturePair[1].Trim(), "\\s*\\[[^\\]]+\\]\\s*", RegexOptions.IgnoreCase)) {
									DictionaryEntry rDictionaryEntry = new DictionaryEntry(sCulturePair[1].Trim(), new System.Globalization.CultureInfo(sCulturePair[0].Trim()).Name);
									rCulturesUnhidden.Add(rDictionaryEntry);
								}
							}
						}
					}
				}
				catch {
					rCulturesUnhidden = null;
				}

				if (rCulturesUnhidden != null && rCulturesUnhidden.Count == 0) {
					rCulturesUnhidden = null;
				}
				
				return rCulturesUnhidden;
			}
		}

		/// <summary>
		/// Returns just the culture codes joined by commas, e.g. "en-US,fr-FR", without building
		/// CultureInfo objects. Unlike Cultures, an invalid code is passed through rather than
		/// failing the list. The trailing comma left by the format is handed to TrimEndChar.
		/// </summary>
		public static string CultureList() {
			string rCultureList = "";
			StringBuilder sb = new StringBuilder("");
			
			try {
				string sOptionCultures = CommonHelper.GetOption("Cultures");
				
				if (sOptionCultures != null && sOptionCultures.Trim().Length > 0) {
					foreach (string sOptionCulturesValue in sOptionCultures.Split(',')) {
						if (sOptionCulturesValue != null && sOptionCulturesValue.Trim().Length > 0 && sOptionCulturesValue.IndexOf(':') > 0) {
							string[] sCulturePair = sOptionCulturesValue.Split(':');

							sb.AppendFormat("{0},", sCulturePair[0].Trim());
						}
					}
				}
				
				rCultureList = CommonHelper.TrimEndChar(sb.ToString(), ',');
			}
			catch {
				rCultureList = "";
			}
			
			return rCultureList;
		}

		#endregion

		#region Client Domain Object Instance & LinkedCultures Property

		/// <summary>
		/// Parses the LinkedCultures option into (code, linked text) pairs. The regex takes a run
		/// of characters other than braces and commas, followed by a braced group that may itself
		/// contain commas. For example "en-US{en-GB, en-AU},fr-FR{fr-CA}" yields (en-US, "en-GB,
		/// en-AU") and (fr-FR, fr-CA). The braced text is kept as one string, not split. Any
		/// exception, or no matches, returns null.
		/// </summary>
		public static ArrayList LinkedCultures {
			get {
				ArrayList rLinkedCultures = new ArrayList();
				
				try {
					string sOptionCultures = CommonHelper.GetOption("LinkedCultures");
					
					if (sOptionCultures != null && sOptionCultures.Trim().Length > 0) {
						Regex re = new Regex(@"[^\{\}\,]+\{[^\}]+\}", RegexOptions.IgnoreCase);
						MatchCollection Matches = re.Matches(sOptionCultures);

						foreach (Match NextMatch in Matches) {
							string[] sLinkedCulturePair = NextMatch.Value.Split('{');
							
							// A match always contains one opening brace by the regex, so this
							// guard only skips odd splits; the closing brace is then stripped by
							// Replace.
							if (sLinkedCulturePair != null && sLinkedCulturePair.Length == 2) {
								DictionaryEntry rDictionaryEntry = new DictionaryEntry(sLinkedCulturePair[0].Trim(), sLinkedCulturePair[1].Trim().Replace("}", ""));						
								rLinkedCultures.Add(rDictionaryEntry);
							}
						}
					}
				}
				catch {
					rLinkedCultures = null;
				}

				if (rLinkedCultures != null && rLinkedCultures.Count == 0) {
					rLinkedCultures = null;
				}
				
				return rLinkedCultures;
			}
		}

		#endregion

		#region Content Url Property

		/// <summary>
		/// Uses the RequestUrl of the first rewrite rule only, and returns its leading text up to
		/// the first backslash. If that URL starts with a backslash the match fails and Value is
		/// empty.
		/// </summary>
		public static string ContentUrlEntry {
			get {
				UrlRewriteRules urlRewriteRules = UrlRewriteConfiguration.GetConfig().UrlRewriteRules;
				string sContentUrl = urlRewriteRules[0].RequestUrl;
				
				return Regex.Match(sContentUrl, @"^[^\\]+", RegexOptions.IgnoreCase).Value;
			}
		}

		#endregion

		#region TinyMceDelay property

		public static int TinyMceDelay {
			get {
				// The second argument is the fallback handed to ReplaceNullInt when the appSetting
				// is absent; nothing here catches a failure.
				return CommonHelper.ReplaceNullInt(ConfigurationSettings.AppSettings["TinyMceDelay"], 1);
			}
		}

		#endregion

		#region SqlCommandTimeout property

		public static int SqlCommandTimeout {
			get {
				// Same pattern as TinyMceDelay, with 600 as the fallback for the SqlCommandTimeout
				// appSetting.
				return CommonHelper.ReplaceNullInt(ConfigurationSettings.AppSettings["SqlCommandTimeout"], 600);
			}
		}

		#endregion

		#region CommonHelper static OEM List & Setup And License Information Object Instance

		public static DateTime SetupDate {
			get {
				try {
					// Any exception from reading or converting the SetupDate setting yields
					// DateTime.MinValue, which callers can test as the unset value.
					return CommonHelper.ReplaceNullDateTime(ConfigurationSettings.AppSettings["SetupDate"], DateTime.MinValue);
				}
				catch {
					return DateTime.MinValue;
				}
			}
		}

		public static string SetupUser {
			get {
				return CommonHelper.ReplaceNullString(ConfigurationSettings.AppSettings["User"], "");
			}
		}

		public static string SetupOrganization {
			get {
				// The Organization appSetting is stored encoded and passed through
				// PortalFuscator.UnFuscate; OEM reads the result as comma-separated old:new pairs.
				return PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(CommonHelper.ReplaceNullString(ConfigurationSettings.AppSettings["Organization"], ""));
			}
		}
		
		/// <summary>
		/// Applies each old:new pair from SetupOrganization to pOriginal in order, using VB
		/// Strings.Replace from position 1 with count -1 (all occurrences) and text, that is
		/// case-insensitive, comparison. With pairs "Foo:Bar", "foo page" becomes "Bar page". Pairs
		/// that don't split into exactly two parts are skipped, and later pairs see the output of
		/// earlier ones. Any exception discards all replacements and returns the input unchanged.
		/// </summary>
		public static string OEM(string pOriginal) {
			string rOEM = pOriginal;

			try {
				foreach (string sOEMPairValue in SetupOrganization.Split(',')) {
					if (sOEMPairValue.Split(':').Length == 2) {
						string sOldValue = sOEMPairValue.Split(':')[0];
						string sNewValue = sOEMPairValue.Split(':')[1];

						rOEM = Strings.Replace(rOEM, sOldValue, sNewValue, 1, -1, Microsoft.VisualBasic.CompareMethod.Text);
					}
				}
			}
			catch {
				rOEM = pOriginal;
			}
			
			return rOEM;
		}

		public static string SerialNumber {
			get {
				return CommonHelper.ReplaceNullString(ConfigurationSettings.AppSettings["SerialNumber"], "");
			}
		}

		public static string BuiltInConnectionString {
			get {
				// The decoded string is cached in GlobalObject after first use, so later calls
				// skip the appSetting and UnFuscate entirely.
				if (GlobalObject.BuiltInConnectionString.Trim().Length > 0) {
					return GlobalObject.BuiltInConnectionString;
				}
				else {
					string sEncodedConnectionString = CommonHelper.ReplaceNullString(ConfigurationSettings.AppSettings["BuiltInConnectionString"]);

					if (sEncodedConnectionString.Trim().Length > 0) {
						string sConnectionString = PortalComponent.BL.PortalFuscator.PortalFuscator.UnFuscate(sEncodedConnectionString);
						
						// If UnFuscate yields nothing, the setting is used as written, so both
						// encoded and plain connection strings are accepted.
						if (sConnectionString.Length == 0) {
							sConnectionString = sEncodedConnectionString;
						}

						GlobalObject.BuiltInConnectionString = sConnectionString;
						
						return sConnectionString;
					}
					else {
						// With no setting, the request is sent to Setup under the application
						// path, which is passed through PathTrim with "/" and then given a single
						// trailing slash. Redirect with endResponse true ends the response by
						// throwing ThreadAbortException, so the following return is normally not
						// reached.
						string sApplicationPath = string.Format("{0}/", CommonHelper.PathTrim(CommonHelper.ReplaceNullString(HttpContext.Current.Request.ApplicationPath), "/"));
						HttpContext.Current.Response.Redirect(string.Format("{0}Setup", sApplicationPath), true);
						
						return "";
					}
				}
			}
		}

		public static string License {
			get {
				return CommonHelper.GetOption("License");
			}
		}

		/// <summary>
		/// The lowercased SERVER_NAME is accepted outright for localhost or 127.0.0.1. Otherwise it
		/// is passed through PortalFuscator.Fuscate and must appear in the comma-split License
		/// option, so License entries hold host names in their Fuscate form. Nothing here catches a
		/// failure while reading the server variable.
		/// </summary>
		public static bool Licensed {
			get {
				string[] sLicense;

				string sCurrentServerName = HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString().ToLower();
				sLicense = CommonHelper.License.Split(',');

				if (sCurrentServerName.Trim() == "localhost" || sCurrentServerName.Trim()=="127.0.0.1") return true;
				if (CommonHelper.StringInArrayString(PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate(sCurrentServerName), sLicense)) return true;				
				
				return false;
			}
		}

		/// <summary>
		/// Uses the same local-host test as Licensed but ignores the License option, so it reports
		/// "Local" or "Online" even for an unlicensed host.
		/// </summary>
		public static string LicenseType {
			get {
				string sCurrentServerName = HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString().ToLower();
				
				if (sCurrentServerName.Trim() == "localhost" || sCurrentServerName.Trim()=="127.0.0.1") {
					return "Local";
				}

				return "Online";
			}
		}

		public static bool RenderPoweredBy {
			get {
				string[] sLicense;

				// True only when the License list contains the Fuscate form of a fixed host name,
				// checked the same way as Licensed.
				sLicense = CommonHelper.License.Split(',');

				if (CommonHelper.StringInArrayString(PortalComponent.BL.PortalFuscator.PortalFuscator.Fuscate("www.ralreria.com"), sLicense)) return true;
				
				return false;
			}
		}

		#endregion

		#region SmtpServer Options Property (Primary And Backup)

		public static string SmtpServer {
			get {
				// The same SmtpServer option feeds both GetHost here and GetPort below, where 25,
				// the standard SMTP port, is the fallback.
				return CommonHelper.GetHost(CommonHelper.GetOption("SmtpServer"));
			}
		}
		
		public static int SmtpServerPort {
			get {
				return CommonHelper.GetPort(CommonHelper.GetOption("SmtpServer"), 25);
			}
		}

		public static string SmtpServerAuthenticationUserName {
			get {
				return CommonHelper.GetOption("SmtpServerAuthenticationUserName");
			}
		}

		public static string SmtpServerAuthenticationPassword {
			get {
				return CommonHelper.GetOption("SmtpServerAuthenticationPassword");
			}
		}

		public static bool SmtpServerUseSsl {
			get {
				try {
					// A value that ReplaceNullBool cannot handle, or any other exception, means no
					// SSL.
					return CommonHelper.ReplaceNullBool(CommonHelper.GetOption("SmtpServerUseSsl"));
				}
				catch {
					return false;
				}
			}
		}

		/// <summary>
		/// The backup server mirrors the primary members, reading separate option keys with the
		/// same host, port 25 fallback and SSL handling.
		/// </summary>
		public static string SmtpServerBackup {
			get {
				return CommonHelper.GetHost(CommonHelper.GetOption("SmtpServerBackup"));
			}
		}

		public static int SmtpServerBackupPort {
			get {
				return CommonHelper.GetPort(CommonHelper.GetOption("SmtpServerBackup"), 25);
			}
		}

		public static string SmtpServerBackupAuthenticationUserName {
			get {
				return CommonHelper.GetOption("SmtpServerBackupAuthenticationUserName");
			}
		}

		public static string SmtpServerBackupAuthenticationPassword {
			get {
				return CommonHelper.GetOption("SmtpServerBackupAuthenticationPassword");
			}
		}

		public static bool SmtpServerBackupUseSsl {
			get {
				try {
					return CommonHelper.ReplaceNullBool(CommonHelper.GetOption("SmtpServerBackupUseSsl"));
				}
				catch {
					return false;
				}
			}
		}
		
		#endregion
		
		#region Option Value Support

		/// <summary>
		/// Returns the stored option string without culture resolution. A missing key gives null
		/// from the Hashtable indexer, while an exception such as a non-string value gives "".
		/// </summary>
		public static string GetRawOption(string pKey) {
			string rOptionValue = "";

			try {
				Hashtable htOptions = GlobalObject.Options;
				rOptionValue = (string) htOptions[pKey];
			}
			catch {
			}
			
			return rOptionValue;
		}
		
		/// <summary>
		/// Resolves the option for the current thread's culture name. For a missing key the null
		/// value makes Regex.IsMatch throw inside MultiCultureOptionValueGet, whose catch returns
		/// that null, so callers still receive null rather than "". That is why callers such as
		/// Cultures test for null before trimming.
		/// </summary>
		public static string GetOption(string pKey) {
			string rOptionValue = "";

			try {
				Hashtable htOptions = GlobalObject.Options;
				rOptionValue = CommonHelper.MultiCultureOptionValueGet((string) htOptions[pKey], Thread.CurrentThread.CurrentCulture.Name);
			}
			catch {
				rOptionValue = "";
			}
			
			return rOptionValue;
		}

		/// <summary>
		/// Same as the overload above, but resolves for the given culture name instead of the
		/// thread culture.
		/// </summary>
		public static string GetOption(string pKey, string pCulture) {
			string rOptionValue = "";
			
			try {
				Hashtable htOptions = GlobalObject.Options;
				rOptionValue = CommonHelper.MultiCultureOptionValueGet((string) htOptions[pKey], pCulture);
			}
			catch {
				rOptionValue = "";
			}
			
			return rOptionValue;
		}

		/// <summary>
		/// Picks one item from a comma-separated value by zero-based index. For example "a,b,c"
		/// with 1 gives "b", while 5 falls back to "a". A value without commas is returned whole
		/// whatever the index. A negative index passes the bounds test, throws on the array access,
		/// and returns the whole value from the catch; null input comes back as null the same way.
		/// </summary>
		public static string GetOptionInstance(string pOptionValue, int pInstance) {
			string rOptionValue = pOptionValue;
			
			try {
				if (pOptionValue.IndexOf(',')==-1) {
					rOptionValue = pOptionValue;
				}
				else {
					string[] sBannerLayerOptionValue = pOptionValue.Split(',');
					
					if ((sBannerLayerOptionValue.Length - 1) >= pInstance) {
						rOptionValue = sBannerLayerOptionValue[pInstance];
					}
					else {
						rOptionValue = sBannerLayerOptionValue[0];
					}
				}
			}
			catch {
				rOptionValue = pOptionValue;
			}						
			
			return rOptionValue;
		}

		/// <summary>
		/// Picks one culture's value from markup like '&lt;culture name="en-US"
		/// value="Hi"/&gt;&lt;culture name="fr-FR" value="Salut"/&gt;'. Names compare trimmed and
		/// case-insensitively, so "fr-fr" gives "Salut". An unknown culture such as "de-DE" gets
		/// the first element's value, "Hi". Input that doesn't match the pattern, which needs name
		/// before value in double quotes, is returned unchanged. So are malformed XML and a child
		/// node that is not an element, because its null Attributes throws into the catch.
		/// </summary>
		public static string MultiCultureOptionValueGet(string pOptionValue, string pCulture) {
			string rOptionValue = pOptionValue;
			
			try {
				if (Regex.IsMatch(pOptionValue, @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
					string sDefaultValue = "";
					int iCount = 0;					
					bool bValueFound = false;
					
					StringBuilder strBuilder = new StringBuilder("");
					
					// The fragment has no single root, so it is wrapped in two elements before
					// LoadXml. ChildNodes[0] of the root is then the cultures element whose
					// children are the entries. Loading also decodes the XmlEscape'd entities
					// written by MultiCultureOptionValueBuild.
					strBuilder.Append("<?xml version=\"1.0\" ?>");
					strBuilder.Append("<multicultureoptionvalues>");
					strBuilder.Append("<cultures>");
					strBuilder.Append(pOptionValue);
					strBuilder.Append("</cultures>");
					strBuilder.Append("</multicultureoptionvalues>");

					XmlDocument document = new XmlDocument();
					document.LoadXml(strBuilder.ToString());
					
					XmlNode cultures = document.DocumentElement.ChildNodes[0];
					
					if (cultures.ChildNodes != null && cultures.ChildNodes.Count > 0) {
						foreach (XmlNode culture in cultures.ChildNodes) {
							iCount++;
							
							if (iCount == 1) {
								sDefaultValue = culture.Attributes["value"].Value.Trim();
							}
							
							if (culture.Attributes["name"].Value.Trim().ToLower() == pCulture.Trim().ToLower()) {
								rOptionValue = culture.Attributes["value"].Value.Trim();
								bValueFound = true;
								
								break;
							}
						}
					}
					
					if (!bValueFound) {
						rOptionValue = sDefaultValue;
					}
				}
				else {
					rOptionValue = pOptionValue;
				}
			}
			catch {
				rOptionValue = pOptionValue;
			}
			
			return rOptionValue;
		}

		/// <summary>
		/// Inverse of MultiCultureOptionValueGet: writes one culture element per Hashtable entry,
		/// with Key as the culture name and Value as the text, both passed through XmlEscape.
		/// Hashtable enumeration order is unspecified, so which entry becomes the first, the
		/// fallback when reading, is not controlled here. A non-string key or value stops the loop,
		/// and the entries built so far are returned.
		/// </summary>
		public static string MultiCultureOptionValueBuild(Hashtable pOptionValue) {
			StringBuilder rOptionValue = new StringBuilder("");
			
			try {
				if (pOptionValue != null && pOptionValue.Count > 0) {
					foreach (DictionaryEntry rLinkedCulture in pOptionValue) {
						rOptionValue.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape((string) (rLinkedCulture.Key)), CommonHelper.XmlEscape((string) (rLinkedCulture.Value)));
					}
				}
			}
			catch {
			}
			
			return rOptionValue.ToString();
		}

		/// <summary>
		/// Banner-layer counterpart of MultiCultureOptionValueGet for markup like '&lt;bannerlayer
		/// layer="1" value="x"/&gt;'. Unlike cultures there is no default: a layer that isn't
		/// listed yields "". Layer attributes compare as trimmed text, so "01" does not match "1".
		/// Non-matching input, or a parse failure, returns the input unchanged.
		/// </summary>
		public static string MultiBannerLayerOptionValueGet(string pOptionValue, string pBannerLayer) {
			string rOptionValue = pOptionValue;
			
			try {
				if (Regex.IsMatch(pOptionValue, @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
					bool bValueFound = false;
					
					StringBuilder strBuilder = new StringBuilder("");
					
					strBuilder.Append("<?xml version=\"1.0\" ?>");
					strBuilder.Append("<multibannerlayeroptionvalues>");
					strBuilder.Append("<bannerlayers>");
					strBuilder.Append(pOptionValue);
					strBuilder.Append("</bannerlayers>");
					strBuilder.Append("</multibannerlayeroptionvalues>");

					XmlDocument document = new XmlDocument();
					document.LoadXml(strBuilder.ToString());
					
					XmlNode layers = document.DocumentElement.ChildNodes[0];
					
					if (layers.ChildNodes != null && layers.ChildNodes.Count > 0) {
						foreach (XmlNode layer in layers.ChildNodes) {
							if (layer.Attributes["layer"].Value.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
								rOptionValue = layer.Attributes["value"].Value.Trim();
								bValueFound = true;
								
								break;
							}
						}
					}
					
					if (!bValueFound) {
						rOptionValue = "";
					}
				}
				else {
					rOptionValue = pOptionValue;
				}
			}
			catch {
				rOptionValue = pOptionValue;
			}
			
			return rOptionValue;
		}

		/// <summary>
		/// Writes one banner layer for every culture. pOptionValue is first normalized so that each
		/// culture value holds bannerlayer markup. Then, for each culture also named in
		/// pCurrentBannerLayerOptionValue, the resolved layer gets that culture's value from the
		/// current option. The result holds only cultures present in both. It is empty unless both
		/// inputs end up in culture form, and it is empty after any exception, such as Cultures
		/// returning null.
		/// </summary>
		public static string MultiCultureMultiBannerLayerOptionValueBuild(string pOptionValue, string pCurrentBannerLayerOptionValue, string pBannerLayer) {
			StringBuilder rOptionValue = new StringBuilder("");
			
			try {
				// Empty input: each configured culture gets an empty layer 1.
				if (pOptionValue.Trim().Length == 0) {
					ArrayList alCultures = CommonHelper.Cultures;
					
					StringBuilder sb = new StringBuilder("");
					
					foreach (DictionaryEntry rCulture in alCultures) {
						string sCultureName  = (string) (rCulture.Value);
						// The bannerlayer markup is escaped again as an attribute value, so one
						// level of entities is removed when the culture XML loads and the layer
						// markup is then loaded as a second document.
						string sCultureValue = string.Format("<bannerlayer layer=\"1\" value=\"\"/>");
						
						sb.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sCultureName), CommonHelper.XmlEscape(sCultureValue));
					}
					
					pOptionValue = sb.ToString();
				}
				else if (Regex.IsMatch(pOptionValue, @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
					StringBuilder strBuilder = new StringBuilder("");
					
					strBuilder.Append("<?xml version=\"1.0\" ?>");
					strBuilder.Append("<multicultureoptionvalues>");
					strBuilder.Append("<cultures>");
					strBuilder.Append(pOptionValue);
					strBuilder.Append("</cultures>");
					strBuilder.Append("</multicultureoptionvalues>");

					XmlDocument document = new XmlDocument();
					document.LoadXml(strBuilder.ToString());
					
					StringBuilder sb = new StringBuilder("");
					
					XmlNode cultures = document.DocumentElement.ChildNodes[0];
					
					if (cultures.ChildNodes != null && cultures.ChildNodes.Count > 0) {
						foreach (XmlNode culture in cultures.ChildNodes) {
							string sCultureName  = culture.Attributes["name"].Value.Trim();
							string sCultureValue = culture.Attributes["value"].Value.Trim();
							
							if (Regex.IsMatch(sCultureValue, @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
								sb.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sCultureName), CommonHelper.XmlEscape(sCultureValue));
							}
							else {
								string sNewCultureValue = string.Format("<bannerlayer layer=\"1\" value=\"{0}\"/>", CommonHelper.XmlEscape(sCultureValue));
								sb.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sCultureName), CommonHelper.XmlEscape(sNewCultureValue));
							}
						}
					}
					
					pOptionValue = sb.ToString();
				}
				else {
					// Plain value: it becomes layer 1 for every configured culture. For example
					// "Hello" with only en-US gives en-US holding '<bannerlayer layer="1"
					// value="Hello"/>' in escaped form.
					ArrayList alCultures = CommonHelper.Cultures;
										
					StringBuilder sb = new StringBuilder("");
					
					foreach (DictionaryEntry rCulture in alCultures) {
						string sCultureName  = (string) (rCulture.Value);
						string sCultureValue = string.Format("<bannerlayer layer=\"1\" value=\"{0}\"/>", CommonHelper.XmlEscape(pOptionValue));
						
						sb.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sCultureName), CommonHelper.XmlEscape(sCultureValue));
					}
					
					pOptionValue = sb.ToString();
				}

				// From here on the output is built from the normalized value merged with the
				// current option; the normalized value is not returned by itself.
				if (Regex.IsMatch(pOptionValue, @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase) && Regex.IsMatch(pCurrentBannerLayerOptionValue, @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
					{
						StringBuilder strBuilder = new StringBuilder("");
					
						strBuilder.Append("<?xml version=\"1.0\" ?>");
						strBuilder.Append("<multicultureoptionvalues>");
						strBuilder.Append("<cultures>");
						strBuilder.Append(pOptionValue);
						strBuilder.Append("</cultures>");
						strBuilder.Append("</multicultureoptionvalues>");

						XmlDocument documentNew = new XmlDocument();
						documentNew.LoadXml(strBuilder.ToString());

						XmlNode cultures = documentNew.DocumentElement.ChildNodes[0];

						if (cultures.ChildNodes != null && cultures.ChildNodes.Count > 0) {
							foreach (XmlNode culture in cultures.ChildNodes) {
								string sCulturNameNew = culture.Attributes["name"].Value.Trim();
								string sCulturValueNew = culture.Attributes["value"].Value.Trim();

								StringBuilder sbBannerLayerNew = new StringBuilder("");

								sbBannerLayerNew.Append("<?xml version=\"1.0\" ?>");
								sbBannerLayerNew.Append("<multicultureoptionvalues>");
								sbBannerLayerNew.Append("<cultures>");
								// The current option is reparsed for every culture of the
								// normalized value; its entries are searched for one with the same
								// name.
								sbBannerLayerNew.Append(pCurrentBannerLayerOptionValue);
								sbBannerLayerNew.Append("</cultures>");
								sbBannerLayerNew.Append("</multicultureoptionvalues>");

								XmlDocument documentCurrentBannerLayerNew = new XmlDocument();
								documentCurrentBannerLayerNew.LoadXml(sbBannerLayerNew.ToString());

								XmlNode culturesCurrentBannerLayer = documentCurrentBannerLayerNew.DocumentElement.ChildNodes[0];

								if (culturesCurrentBannerLayer.ChildNodes != null && culturesCurrentBannerLayer.ChildNodes.Count > 0) {
									foreach (XmlNode cultureCurrentBannerLayer in culturesCurrentBannerLayer.ChildNodes) {
										string sPrevCulturNameNew = cultureCurrentBannerLayer.Attributes["name"].Value.Trim();
										string sPrevCulturValue = cultureCurrentBannerLayer.Attributes["value"].Value.Trim();

										// Names compare trimmed and case-insensitively. A culture
										// missing from the current option is never appended, so it
										// drops out of the result.
										if (sCulturNameNew.Trim().ToLower() == sPrevCulturNameNew.Trim().ToLower()) {
											if (Regex.IsMatch(sCulturValueNew, @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>", RegexOptions.IgnoreCase)) {
												StringBuilder sbCultureBannerLayerValueNew = new StringBuilder("");

												sbCultureBannerLayerValueNew.Append("<?xml version=\"1.0\" ?>");
												sbCultureBannerLayerValueNew.Append("<multibannerlayeroptionvalues>");
												sbCultureBannerLayerValueNew.Append("<bannerlayers>");
												sbCultureBannerLayerValueNew.Append(sCulturValueNew);
												sbCultureBannerLayerValueNew.Append("</bannerlayers>");
												sbCultureBannerLayerValueNew.Append("</multibannerlayeroptionvalues>");

												XmlDocument documentCultureBannerLayerNew = new XmlDocument();
												documentCultureBannerLayerNew.LoadXml(sbCultureBannerLayerValueNew.ToString());

												XmlNode bannerlayers = documentCultureBannerLayerNew.DocumentElement.ChildNodes[0];

												StringBuilder sbUpdatedBannerLayers = new StringBuilder("");

												bool bFound = false;
												// The target layer number comes from
												// BannerLayerResolve for this culture, so different
												// cultures can write different layers.
												string sBannerLayer = CommonHelper.BannerLayerResolve(pBannerLayer, sCulturNameNew).ToString();

												if (bannerlayers.ChildNodes != null && bannerlayers.ChildNodes.Count > 0) {
													foreach (XmlNode bannerlayer in bannerlayers.ChildNodes) {
														string tempBannerLayer = bannerlayer.Attributes["layer"].Value.Trim();
														string tempBannerLayerValue = bannerlayer.Attributes["value"].Value.Trim();

														// The matching layer takes the current option's
														// culture value, and every other layer keeps its
														// value. Continuing the example, if the current
														// option has en-US "Hi" and the resolved layer is 1,
														// the result is layer 1 = "Hi".
														if (tempBannerLayer.Trim().ToLower() == sBannerLayer.Trim().ToLower()) {
															sbUpdatedBannerLayers.AppendFormat("<bannerlayer layer=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(tempBannerLayer), CommonHelper.XmlEscape(sPrevCulturValue));
															bFound = true;
														}
														else {
															sbUpdatedBannerLayers.AppendFormat("<bannerlayer layer=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(tempBannerLayer), CommonHelper.XmlEscape(tempBannerLayerValue));
														}
													}
												}

												// An unlisted layer is appended after the existing
												// ones. With a resolved layer of 2 the example
												// yields layer 1 "Hello" then layer 2 "Hi".
												if (!bFound) {
													sbUpdatedBannerLayers.AppendFormat("<bannerlayer layer=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sBannerLayer), CommonHelper.XmlEscape(sPrevCulturValue));
												}

												rOptionValue.AppendFormat("<culture name=\"{0}\" value=\"{1}\"/>", CommonHelper.XmlEscape(sCulturNameNew), CommonHelper.XmlEscape(sbUpdatedBannerLayers.ToString()));
											}

											// Stops at the first same-named culture in the current
											// option, so later duplicates there are ignored.
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			catch {
			}
			
			return rOptionValue.ToString();
		}

		/// <summary>
		/// Builds a "code:1" entry per configured culture, joined by commas, e.g.
		/// "en-US:1,fr-FR:1". Because building starts from an empty string, each format adds a
		/// leading comma, which is removed once at the end. If Cultures is null the loop throws and
		/// "" is returned.
		/// </summary>
		public static string BannerLayerInitialization() {
			string rOptionValue = "";
			
			try {
				ArrayList alCultures = CommonHelper.Cultures;
										
				foreach (DictionaryEntry rCulture in alCultures) {
					string sCultureName  = (string) (rCulture.Value);
					rOptionValue = string.Format("{0},{1}:1", rOptionValue, sCultureName);
				}

				rOptionValue = rOptionValue.Trim();
				if (rOptionValue.StartsWith(",")) rOptionValue = rOptionValue.Substring(1, rOptionValue.Length - 1);
			}
			catch {
				rOptionValue = "";
			}
			
			return rOptionValue;
		}

		#endregion
	}
}
