/*
 * Exercises the site's account forms over HTTP, starting each check from a new Browser so no
 * cookies carry over between steps. Every test first registers a user of its own through
 * Site.Register, which answers the form's captcha. It then observes the outcome through page text,
 * the final URL after redirects and the AuthenticationTicket cookie. CanSignIn combines the last
 * two.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>Accounts: register, sign in and out, forgotten and changed password.</summary>
[Collection("site")]
public class AccountTests
{
	static string Register(Browser b, string pName, string pPassword, string pEmail = "someone@example.com") => Site.Register(b, pName, pPassword, pEmail);

	/// <summary>
	/// Looks only at whether a cookie of that name is held for the site's base address, not at its
	/// value.
	/// </summary>
	static bool SignedIn(Browser b) => b.Cookies.GetCookies(new Uri(Site.BaseUrl))["AuthenticationTicket"] != null;

	static bool CanSignIn(string pName, string pPassword)
	{
		var b = Site.NewBrowser();
		Site.SignIn(b, pName, pPassword);
		// Both must hold; with a fresh browser the ticket can only come from this sign-in.
		return SignedIn(b) && b.LastUrl.Query.Contains("PageMode=LoginWelcomeMenu");
	}

	[Fact]
	public void C1_Register()
	{
		var lPage = Register(Site.NewBrowser(), "reg_c1", "Pw_c1");
		Assert.Contains("PageMode=UI", lPage);
		Assert.True(CanSignIn("reg_c1", "Pw_c1"));
	}

	[Fact]
	public void C1_RegisterRefusesTakenOrEmptyName()
	{
		Register(Site.NewBrowser(), "reg_taken", "Pw_1");
		Assert.Contains("该用户名已被注册", Register(Site.NewBrowser(), "reg_taken", "Pw_2"));
		Assert.Contains("用户名不能为空", Register(Site.NewBrowser(), "", "Pw_2"));
		// The refused second registration with Pw_2 must leave the first account's password in
		// force.
		Assert.True(CanSignIn("reg_taken", "Pw_1"));
	}

	[Fact]
	public void C2_SignInBackToPageAndOut()
	{
		Register(Site.NewBrowser(), "reg_c2", "Pw_c2");
		var b = Site.NewBrowser();
		var lLogin = b.Get("Admin/Overview.aspx");
		Assert.Equal("/Login.aspx", b.LastUrl.AbsolutePath);
		// Last() takes the final form action that carries LoginAuthentication, and HtmlDecode
		// turns &amp; in the attribute back into & so the whole query is posted.
		var lAction = WebUtility.HtmlDecode(Regex.Matches(lLogin, "action='([^']*PageMode=LoginAuthentication[^']*)'").Last().Groups[1].Value);
		var lPage = b.Post(lAction, ("textLoginName", "reg_c2"), ("textLoginPassword", "Pw_c2"));
		// Signing in through that action returns to the page first asked for, which then shows its
		// administrator-only notice because reg_c2 registered as an ordinary user.
		Assert.Equal("/Admin/Overview.aspx", b.LastUrl.AbsolutePath);
		Assert.Contains("本页需要系统管理员权限", lPage);
		Assert.Contains("reg_c2", b.Get("Login.aspx?PageMode=LoginWelcomeMenu"));
		b.Get("Login.aspx?PageMode=UsersLogout");
		Assert.False(SignedIn(b));
		b.Get("Admin/Overview.aspx");
		Assert.Equal("/Login.aspx", b.LastUrl.AbsolutePath);
	}

	[Fact]
	public void C2_SignInRefusesWrongPasswordAndForeignRedirect()
	{
		Register(Site.NewBrowser(), "reg_c2b", "Pw_c2b");
		Assert.False(CanSignIn("reg_c2b", "wrong"));
		var b = Site.NewBrowser();
		// RedirectBack names a host other than the site; the post must still end on the site's own
		// host, on the welcome menu.
		b.Post("Login.aspx?PageMode=LoginAuthentication&RedirectBack=" + Uri.EscapeDataString("http://example.com/x"), ("textLoginName", "reg_c2b"), ("textLoginPassword", "Pw_c2b"));
		Assert.Equal("127.0.0.1", b.LastUrl.Host);
		Assert.Contains("PageMode=LoginWelcomeMenu", b.LastUrl.Query);
	}

	[Fact]
	public void C3_Passwords()
	{
		Register(Site.NewBrowser(), "reg_c3", "Pw_old", "c3@example.com");
		// The mail server runs before the request so the site's message is captured; WaitFor polls
		// its output for about five seconds (50 × 100 ms).
		using (var lMail = new Site.MailServer())
		{
			Assert.Contains("c3@example.com", Site.NewBrowser().Post("Login.aspx?PageMode=EmailPasswordSave", ("textName", "reg_c3"), ("textEmailAddress", "c3@example.com")));
			Assert.Contains("Pw_old", lMail.WaitFor("Pw_old"));
		}
		// Outside the using block no mail server runs; the reply alone shows the refusal for a
		// mismatched address.
		Assert.Contains("邮箱不匹配", Site.NewBrowser().Post("Login.aspx?PageMode=EmailPasswordSave", ("textName", "reg_c3"), ("textEmailAddress", "other@example.com")));

		// No sign-in is needed: the form identifies the user by name and old password.
		var lChange = Site.NewBrowser().Post("Login.aspx?PageMode=UserPasswordSave", ("textName", "reg_c3"), ("textOldPassword", "Pw_old"), ("textNewPassword", "Pw_new"), ("textNewPasswordRetype", "Pw_new"));
		Assert.Contains("密码修改成功", lChange);
		Assert.True(CanSignIn("reg_c3", "Pw_new"));
		Assert.False(CanSignIn("reg_c3", "Pw_old"));
		// After the change, Pw_old no longer counts as the old password.
		Assert.Contains("旧密码不匹配", Site.NewBrowser().Post("Login.aspx?PageMode=UserPasswordSave", ("textName", "reg_c3"), ("textOldPassword", "Pw_old"), ("textNewPassword", "x"), ("textNewPasswordRetype", "x")));
	}
}
