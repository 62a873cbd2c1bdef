/*
 * Shared base for the community tree classes. It holds the connection string, user name, base URL
 * and current page as settable strings, each empty by default. Subclass constructors fill
 * UserName, and most subclasses pass it on to stored procedures as User.
 */
namespace PortalComponent
{
	public class PortalComponentBase
	{
		private string mConnectionString   = "";
		private string mUserName           = "";
		private string mBaseUrl            = "";
		private string mThisContextPage    = "";
	
		// ************************************* Property

		public string ConnectionString {
			get { return mConnectionString; }
			set { mConnectionString = value; }
		}

		public string UserName {
			get { return mUserName; }
			set { mUserName = value; }
		}

		public string BaseUrl {
			get { return mBaseUrl; }
			set { mBaseUrl = value; }
		}

		public string ThisContextPage {
			get { return mThisContextPage; }
			set { mThisContextPage = value; }
		}
	}
}
