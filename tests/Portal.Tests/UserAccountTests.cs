/*
 * Integration tests for the portal's user account and group admin pages: they post forms under
 * Admin/UserAccount, then check the outcome through the redirect URL's success flag, the query and
 * task list pages, sign-ins as the accounts created, and a local mail server. AddAccount fills the
 * account form with role count 3 and one role box checked, with the password defaulting to "pw_"
 * plus the name, which is the password SignInAs uses. Names carry a test prefix such as h1 or h2
 * so that tests sharing the one site in the "site" collection do not collide.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>Admin user accounts and groups: accounts, groups, contact cards, group mail and activity.</summary>
[Collection("site")]
public class UserAccountTests
{
	/// <summary>
	/// Every admin account and group page sits under this path.
	/// </summary>
	const string P = "Admin/UserAccount/";

	/// <summary>The account form as the administrator fills it; roles 1 Admin, 2 AdminEditor, 3 Community.</summary>
	static string AddAccount(Browser b, string pName, string pRole, string pPassword = null, params (string, string)[] pMore) =>
		b.Post(P + "AddUserAccount.aspx?PageMode=PageSaveSubmit", new[] { ("textName", pName), ("textPassword", pPassword ?? "pw_" + pName),
			("textEmail", pName + "@example.com"), ("hiddenUserRoleCount", "3"), ("checkUserRole" + pRole, "on") }.Concat(pMore).ToArray());

	/// <summary>
	/// Each member becomes its own repeated checkGroupMember field after the group name; with no
	/// members only the name is posted.
	/// </summary>
	static string AddGroup(Browser b, string pName, params string[] pMembers) =>
		b.Post(P + "AddUserGroup.aspx?PageMode=PageSaveSubmit", pMembers.Select(m => ("checkGroupMember", m)).Prepend(("textGroupName", pName)).ToArray());

	/// <summary>
	/// Works only for accounts made with the default password from AddAccount.
	/// </summary>
	static string SignInAs(string pName) => Site.SignIn(Site.NewBrowser(), pName, "pw_" + pName);

	[Fact]
	public void H1_Accounts()
	{
		var b = Site.Admin();
		AddAccount(b, "h1admin", "1");
		// After the redirect, the success flag is in the final URL.
		Assert.Contains("UserAccountSaveSuccess=Yes", b.LastUrl.ToString());
		AddAccount(b, "h1member", "3");
		// Each signs in with the role it was given: the admin pages refuse the community user.
		var lAdmin = Site.NewBrowser();
		Site.SignIn(lAdmin, "h1admin", "pw_h1admin");
		Assert.DoesNotContain("本页需要系统管理员权限", lAdmin.Get(P + "QueryUserAccount.aspx"));
		var lMember = Site.NewBrowser();
		Site.SignIn(lMember, "h1member", "pw_h1member");
		Assert.Contains("本页需要系统管理员权限", lMember.Get(P + "QueryUserAccount.aspx"));

		// checkIgnorePassword leaves the password unchanged; RedirectBack is escaped so it travels
		// as a single query value.
		b.Post(P + "ModifyUserAccount.aspx?PageMode=BusinessLogicModify&RedirectBack=" + Uri.EscapeDataString("/" + P + "UserAccountTaskList.aspx"),
			("textName", "h1member"), ("checkIgnorePassword", "on"), ("textTel", "555-0101"), ("textEmail", "h1member@example.com"), ("hiddenUserRoleCount", "3"), ("checkUserRole3", "on"));
		Assert.Contains("555-0101", b.Get(P + "UserAccountTaskList.aspx"));
		// Signing in with the original password after the edit shows that the password was kept.
		Assert.DoesNotContain("用户验证没有通过", SignInAs("h1member"));

		// The name is searched by the prefix h1mem, which must match h1member and not h1admin.
		var lFound = b.Post(P + "QueryUserAccount.aspx?PageMode=BusinessLogicQuery", ("checkName", "on"), ("textName", "h1mem"));
		Assert.Contains(">h1member</a>", lFound);
		Assert.DoesNotContain(">h1admin</a>", lFound);

		// One account is deleted from the query page and the other from the task list, and each is
		// then shown gone by a failed sign-in.
		Site.DeleteFromQuery(b, P + "QueryUserAccount.aspx", "h1member", "h1member");
		Assert.Contains("用户验证没有通过", SignInAs("h1member"));
		Site.DeleteFromQuery(b, P + "UserAccountTaskList.aspx", "h1admin", "h1admin");
		Assert.Contains("用户验证没有通过", SignInAs("h1admin"));
	}

	[Fact]
	public void H1_TakenNameEmptyNameEmptyPassword()
	{
		var b = Site.Admin();
		AddAccount(b, "h1taken", "3");
		Assert.Contains("该用户名已被使用", AddAccount(b, "h1taken", "3"));
		Assert.Contains("用户名不能为空", AddAccount(b, "", "3"));
		// An empty string is not null, so ?? keeps it and the form gets an empty password.
		Assert.Contains("密码不能为空", AddAccount(b, "h1nopassword", "3", ""));
	}

	[Fact]
	public void H1_MemberCannotSaveAccounts()
	{
		AddAccount(Site.Admin(), "h1plain", "3");
		var lMember = Site.NewBrowser();
		Site.SignIn(lMember, "h1plain", "pw_h1plain");
		Assert.Contains("本页需要系统管理员权限", AddAccount(lMember, "h1bymember", "1"));
		// The member's post was refused, so no account was created and signing in fails.
		Assert.Contains("用户验证没有通过", SignInAs("h1bymember"));
	}

	[Fact]
	public void H2_Groups()
	{
		var b = Site.Admin();
		AddAccount(b, "h2ann", "3");
		AddAccount(b, "h2ben", "3");
		AddGroup(b, "H2Team", "h2ann", "h2ben");
		Assert.Contains("UserGroupSaveSuccess=Yes", b.LastUrl.ToString());
		var lFound = b.Post(P + "QueryUserGroup.aspx?PageMode=Query", ("checkGroupName", "on"), ("textGroupName", "H2Te"));
		// The group's row must be followed by its member count, 2.
		Assert.Matches(@">H2Team</a></td>\s*<td[^>]*>2</td>", lFound);
		// The group ID is taken from its modify link for the edits below.
		var lID = Regex.Match(lFound, @"ModifyUserGroup\.aspx\?[^']*ID=(\d+)").Groups[1].Value;
		// Group membership is also shown on the member's own account form, as a checked box.
		Assert.Contains($"value='{lID}' checked", b.Get(P + "ModifyUserAccount.aspx?Name=h2ann"));

		// Only h2ben is posted, so the rename also takes h2ann out of the group.
		b.Post(P + $"ModifyUserGroup.aspx?PageMode=BusinessLogicModify&ID={lID}&RedirectBack=" + Uri.EscapeDataString("/" + P + "UserGroupTaskList.aspx"),
			("textGroupName", "H2Crew"), ("checkGroupMember", "h2ben"));
		var lModify = b.Get(P + "ModifyUserGroup.aspx?ID=" + lID);
		Assert.Contains("value='H2Crew'", lModify);
		Assert.Contains("value='h2ben' checked", lModify);
		Assert.DoesNotContain("value='h2ann' checked", lModify);

		AddGroup(b, "H2Spare", "h2ann");
		// H2Spare's ID is the one in the modify link just before its name in the task list.
		var lSpare = Regex.Match(b.Get(P + "UserGroupTaskList.aspx"), @"ModifyUserGroup\.aspx\?[^']*ID=(\d+)[^>]*>H2Spare<").Groups[1].Value;
		Site.DeleteFromQuery(b, P + "QueryUserGroup.aspx", lID, "H2Crew");
		Site.DeleteFromQuery(b, P + "UserGroupTaskList.aspx", lSpare, "H2Spare");
		var lLeft = b.Get(P + "UserGroupTaskList.aspx");
		Assert.DoesNotContain(">H2Crew</a>", lLeft);
		Assert.DoesNotContain(">H2Spare</a>", lLeft);
	}

	[Fact]
	public void H2_TakenGroupName()
	{
		var b = Site.Admin();
		AddGroup(b, "H2Same");
		Assert.Contains("该用户组名已被使用", AddGroup(b, "H2Same"));
	}

	[Fact]
	public void H3_ContactCardGroupMailActivity()
	{
		var b = Site.Admin();
		// The extra phone field reaches the account form through the params argument.
		AddAccount(b, "h3cat", "3", null, ("textTel", "555-0303"));
		AddGroup(b, "H3Group", "h3cat");
		// A group name given as a user name is expanded to its members; the card is laid out in 2
		// columns.
		var lCard = b.Post(P + "GenerateContactCard.aspx?PageMode=BusinessLogicGenerate", ("textUsers", "H3Group"), ("textCols", "2"));
		Assert.Contains("555-0303", lCard);
		Assert.Contains("h3cat@example.com", lCard);

		// Disposing the server at the end of the using block frees the port for later tests.
		using (var lMail = new Site.MailServer())
		{
			Assert.Contains("站内邮件群发顺利完成", b.Post(P + "GroupMail.aspx?PageMode=BusinessLogicSendMail",
				("textTo", "H3Group"), ("textFrom", "admin@example.com"), ("textSubject", "H3 notice"), ("textBody", "Hello group")));
			Assert.Contains("To: <h3cat@example.com>", lMail.WaitFor("H3 notice"));
		}

		// Activity 0 must list admin with a count of 1 or more.
		Assert.Matches(@">admin</td>\s*<td[^>]*>[1-9]\d*</td>", b.Get(P + "CountdownUserActivity.aspx?PageMode=BusinessLogicQuery&Activity=0"));
	}

	[Fact]
	public void H3_GroupMailWithoutMailServer()
	{
		var b = Site.Admin();
		AddAccount(b, "h3dan", "3");
		// Waits at most 300 × 100 ms, that is 30 seconds, for port 25 to be free.
		for (var i = 0; i < 300 && Site.Listening(25); i++) Thread.Sleep(100); // another test's server still holds the port
		// With nothing listening on port 25, the send fails and the page must report the error.
		Assert.Contains("站内邮件群发中发生错误", b.Post(P + "GroupMail.aspx?PageMode=BusinessLogicSendMail",
			("textTo", "h3dan"), ("textFrom", "admin@example.com"), ("textSubject", "H3 lost"), ("textBody", "Nobody takes this")));
	}

	/// <summary>
	/// A name that matches no account or group gives the no-recipients message.
	/// </summary>
	[Fact]
	public void H3_GroupMailWithoutRecipients() =>
		Assert.Contains("没有找到收件人", Site.Admin().Post(P + "GroupMail.aspx?PageMode=BusinessLogicSendMail",
			("textTo", "nobody-h3"), ("textFrom", "admin@example.com"), ("textSubject", "none"), ("textBody", "none")));
}
