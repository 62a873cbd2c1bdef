/*
 * Rewrites a URL so it points at a target culture by trying three URL shapes in turn: a path
 * segment after the content entry, a Culture query value, then a trailing /Default.aspx. The first
 * shape that matches wins, and if none match or anything throws, the URL comes back unchanged.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace PortalComponent.UI.Menu {
  public partial class Menu:PortalComponentBase {
    public string CultureChange(string pWholeUrl,string pTargetCulture) {
      string rs = pWholeUrl;
      try {
        // Matches the segment between "{entry}/" and the next "/"; with entry E, "/E/en-US/page"
        // becomes "/E/fr-FR/page". The entry goes into the pattern unescaped.
        Regex r = new Regex(string.Format(@"(?<={0}\/)[^\/]+(?=\/)", CommonHelper.ContentUrlEntry), RegexOptions.IgnoreCase);
        if (r.IsMatch(pWholeUrl))
          rs = r.Replace(pWholeUrl,pTargetCulture);
        else {
          // Stops at & or #, so the later parameters and any fragment are kept; an empty value is
          // replaced as well.
          r = new Regex(@"(?<=Culture\=)[^&#]*", RegexOptions.IgnoreCase);
          if (r.IsMatch(pWholeUrl))
            rs = r.Replace(pWholeUrl,pTargetCulture);
          else {
            r = new Regex(@"\/Default.aspx$", RegexOptions.IgnoreCase);
            if (r.IsMatch(pWholeUrl)) {
              string s = r.Match(pWholeUrl).Value;
              // The match begins with "/", so ".../Default.aspx" becomes
              // ".../{entry}/{culture}/Default.aspx".
              s = string.Format(@"/{0}/{1}{2}", CommonHelper.ContentUrlEntry, pTargetCulture, s);
              rs = r.Replace(pWholeUrl, s);
            }
          }
        }
      } catch {
        // Covers regex failures, such as an entry that is not a valid pattern.
        rs = pWholeUrl;
      }
      return rs;
    }
  }
}
