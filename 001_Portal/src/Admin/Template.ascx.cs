using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PortalComponent;
using PortalComponent.UI;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Page;
using PortalComponent.BL;

namespace Portal.Admin
{
	/// <summary>
	/// Admin的模版
	/// </summary>
	public class Template : Portal.TemplateBase
	{
        public Current Current = new Current();
	}
}
