/*
 * Drives the administrator's backup, restore and migrate pages under Admin/Maintain/ the way a
 * browser does. Each action is posted, answered with a confirmation lightbox, and completed by
 * following the lightbox's link in Confirm. Backup returns the instance value the form offered,
 * and the restore and delete steps reuse it. Password changes act as markers: which password still
 * signs in shows whose data the site now holds. Every test leaves Site.AdminPassword in force, by
 * restoring or changing it back, because Site.Admin signs in with that one.
 */
using System.IO.Compression;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class BackupRestoreTests
{
	/// <summary>
	/// Other and Migrated are the marker passwords; they must differ from Site.AdminPassword so the
	/// checks can tell the states apart.
	/// </summary>
	const string Dir = "Admin/Maintain/", Other = "Other_pass1", Migrated = "Migrated_pass1";

	static bool SignsIn(string pPassword)
	{
		var b = Site.NewBrowser();
		Site.SignIn(b, Site.AdminName, pPassword);
		return b.LastUrl.Query.Contains("LoginWelcomeMenu");
	}

	/// <summary>Changes the administrator's password through the login page's change-password form.</summary>
	static void ChangePassword(string pOld, string pNew) =>
		Site.NewBrowser().Post("Login.aspx?PageMode=UserPasswordSave", ("textName", Site.AdminName), ("textOldPassword", pOld), ("textNewPassword", pNew), ("textNewPasswordRetype", pNew));

	/// <summary>Posts pUrl from page pFrom and clicks the confirmation lightbox's link, as a browser does.</summary>
	static string Confirm(Browser b, string pFrom, string pUrl, params (string, string)[] pFields)
	{
		// Sets the Referer header to the form's page, as a browser would. It stays in the client's
		// default headers, so later requests from b carry it too until the next Confirm replaces
		// it.
		b.Client.DefaultRequestHeaders.Referrer = new Uri(Site.BaseUrl + Dir + pFrom);
		var lPage = b.Post(Dir + pUrl, pFields);
		// The first href directly followed by an onclick attribute is taken as the lightbox's
		// confirming link. If none matches, the assertion fails and shows the page as its message.
		var lLink = Regex.Match(lPage, "href='([^']*)' onclick");
		Assert.True(lLink.Success, lPage);
		return b.Get(Dir + WebUtility.HtmlDecode(lLink.Groups[1].Value));
	}

	/// <summary>Backs up into a new instance (the form reloaded until its value begins with pBegins); returns the instance's value on the forms.</summary>
	static string Backup(Browser b, string pBegins = "")
	{
		string lInstance;
		// With the default pBegins of "", the first load is used. With "/", the page is reloaded
		// without limit until the checked radio's value begins with a slash.
		do lInstance = WebUtility.HtmlDecode(Regex.Match(b.Get(Dir + "BackupData.aspx"), "value='([^']*)' checked").Groups[1].Value);
		while (!lInstance.StartsWith(pBegins));
		Confirm(b, "BackupData.aspx", "BackupData.aspx?PageMode=BusinessLogicConfirm", ("radioBackupInstance", lInstance));
		return lInstance;
	}

	[Fact]
	public void J1_BackUp()
	{
		var b = Site.Admin();
		var lInstance = Backup(b);
		Assert.Equal("/" + Dir + "BackupData.aspx", b.LastUrl.AbsolutePath);
		var lPage = b.Get(Dir + "BackupData.aspx");
		Assert.Contains($"value='{WebUtility.HtmlEncode(lInstance)}' />", lPage);
		// Singleline lets .*? cross line breaks, and because it is lazy it stops at the first href
		// after the instance's entry, taken as that backup's delete link.
		var lDelete = Regex.Match(lPage, $"value='{Regex.Escape(WebUtility.HtmlEncode(lInstance))}' />.*?href='([^']*)'", RegexOptions.Singleline).Groups[1].Value;
		Confirm(b, "BackupData.aspx", WebUtility.HtmlDecode(lDelete));
		Assert.Equal("/" + Dir + "BackupData.aspx", b.LastUrl.AbsolutePath);
		Assert.DoesNotContain(WebUtility.HtmlEncode(lInstance), b.Get(Dir + "BackupData.aspx"));
	}

	[Fact]
	public void J2_Restore()
	{
		var b = Site.Admin();
		var lInstance = Backup(b);
		// The backup holds Site.AdminPassword; changing the password afterwards lets a restore be
		// recognised by which password works.
		ChangePassword(Site.AdminPassword, Other);
		Assert.True(SignsIn(Other));
		Confirm(b, "RestoreData.aspx", "RestoreData.aspx?PageMode=Confirm", ("radioBackupInstance", lInstance));
		// After the restore, the backed-up password signs in again and Other no longer does.
		Assert.True(SignsIn(Site.AdminPassword));
		Assert.False(SignsIn(Other));
	}

	[Fact]
	public void RestoreOfBackupWhoseInstanceBeginsWithSlash()
	{
		var b = Site.Admin();
		var lInstance = Backup(b, "/");
		Confirm(b, "RestoreData.aspx", "RestoreData.aspx?PageMode=Confirm", ("radioBackupInstance", lInstance));
		Assert.Equal("/" + Dir + "RestoreData.aspx", b.LastUrl.AbsolutePath);
		// The confirmed restore must end on RestoreData.aspx without PageMode=Restore, the query
		// on which RestoreWithNoBackupChosen ends.
		Assert.DoesNotContain("PageMode=Restore", b.LastUrl.Query);
	}

	[Fact]
	public void RestoreWithNoBackupChosen()
	{
		var b = Site.Admin();
		Backup(b);
		// No radioBackupInstance field is posted; the followed link then gives a page with the
		// lightbox message image and a PageMode=Restore query.
		Assert.Contains("LightboxMessage.gif", Confirm(b, "RestoreData.aspx", "RestoreData.aspx?PageMode=Confirm"));
		Assert.Contains("PageMode=Restore", b.LastUrl.Query);
	}

	[Fact]
	public void J3_Migrate()
	{
		var b = Site.Admin();
		// Changing the password before the export puts Migrated into the package. Changing it back
		// right after keeps the running site on Site.AdminPassword.
		ChangePassword(Site.AdminPassword, Migrated);
		Confirm(b, "MigrateData.aspx", "MigrateData.aspx?PageMode=Confirm");
		ChangePassword(Migrated, Site.AdminPassword);
		var lPage = b.Get(Dir + "MigrateData.aspx");
		// Downloads the package bytes through the signed-in client before the package is deleted
		// below.
		var lPackage = b.Client.GetByteArrayAsync(Regex.Match(lPage, @"href='([^']*\.zip)'").Groups[1].Value).Result;
		Confirm(b, "MigrateData.aspx", WebUtility.HtmlDecode(Regex.Match(lPage, "href='([^']*DeleteMigrate[^']*)'").Groups[1].Value));
		// Deleting the package removes its .zip link from the page.
		Assert.DoesNotContain(".zip'", b.Get(Dir + "MigrateData.aspx"));
		// The package is laid out as a new site, here over this one (same bin; the wizard writes web.config's connection), then the setup wizard restores it into a new database.
		var lSite = Path.Combine(Site.Root, "run/test/site/");
		// bin/ and web.config are skipped, so the running site's assemblies and configuration stay
		// in place.
		foreach (var e in new ZipArchive(new MemoryStream(lPackage)).Entries.Where(e => !e.FullName.StartsWith("bin/") && e.FullName != "web.config"))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(lSite + e.FullName));
			e.ExtractToFile(lSite + e.FullName, true);
		}
		// Installs into a new catalog named Migrated; the wizard points the site at it, so later
		// tests run against the migrated data.
		Site.Install("Migrated");
		// Only the package's data can make Migrated the administrator's password here.
		Assert.True(SignsIn(Migrated));
		// Changing it back lets Site.Admin sign in for the tests that follow.
		ChangePassword(Migrated, Site.AdminPassword);
		// Whatever the extraction left at these two paths is removed or replaced with the source
		// tree's copy of the dictionary inserts.
		File.Delete(lSite + "migrate.flag");
		File.Copy(Path.Combine(Site.Root, "001_Portal/src/Setup/database/6.SystemDictionaryInserts.txt"), lSite + "Setup/database/6.SystemDictionaryInserts.txt", true);
	}
}
