/*
 * Checks the install that the shared Site fixture runs once for the collection. The first request
 * went to setup, the installed home page answers, and the connection test tells a wrong database
 * password from the right one. The admin password field is masked, and no password is left among
 * the setup cookies.
 */
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class InstallTests
{
	readonly Site mSite;
	/// <summary>
	/// xUnit passes in the one Site of the "site" collection.
	/// </summary>
	public InstallTests(Site pSite) => mSite = pSite;

	[Fact]
	public void Start_sends_the_first_request_to_setup() => Assert.Equal("/Setup/", mSite.FirstUrl.AbsolutePath);

	[Fact]
	public void Wizard_installs_and_the_home_page_shows_the_menus()
	{
		var b = Site.NewBrowser();
		var lHome = b.Get("");
		Assert.Equal(System.Net.HttpStatusCode.OK, b.LastStatus);
		Assert.Contains("系统区", lHome);
		Assert.Contains("Login.aspx", lHome);
	}

	[Fact]
	public void Connection_test_reports_a_wrong_password()
	{
		var b = Site.NewBrowser();
		// The connection test reads its settings from the same cookies that the wizard sets.
		b.SetupCookie("DatabaseDataSource", $"127.0.0.1,{Site.SqlPort}");
		b.SetupCookie("DatabaseInitialCatalog", "Portal");
		b.SetupCookie("DatabaseUserId", Site.SqlLogin);
		b.SetupCookie("DatabasePassword", "wrong");
		Assert.Contains("测试未通过", b.Get("Setup/DatabaseConnectionTest.aspx"));
		b.SetupCookie("DatabasePassword", Site.SqlPassword);
		Assert.DoesNotContain("测试未通过", b.Get("Setup/DatabaseConnectionTest.aspx"));
	}

	[Fact]
	public void Admin_password_is_masked_and_its_cookie_ends_with_the_install()
	{
		Assert.Contains("type=\"password\" id=\"textAdminPassword\"", Site.NewBrowser().Get("Setup/account.aspx"));
		Assert.DoesNotContain("Password=", Site.SetupCookiesAfterInstall);
	}
}
