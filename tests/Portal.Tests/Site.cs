using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>
/// One copy of the site for the whole test run: started by the README's start command on test ports,
/// from an empty run folder and database, then installed through the setup wizard as a browser does it.
/// </summary>
public sealed class Site : IDisposable
{
	public static readonly string SitePort = Setting("TEST_SITE_PORT", "18080"), FastCgiPort = Setting("TEST_FASTCGI_PORT", "19000"), SqlPort = Setting("TEST_SQL_PORT", "24330"),
		MovieSearchPort = Setting("TEST_MOVIE_SEARCH_PORT", "18081");
	public const string SqlLogin = "sa", SqlPassword = "Portal_2024";
	public const string AdminName = "admin", AdminPassword = "Admin_pass1";
	public static readonly string Root = FindRoot();
	public static readonly string BaseUrl = $"http://127.0.0.1:{SitePort}/";
	public string InstallLog = "";
	public static string SetupCookiesAfterInstall = "";
	public Uri FirstUrl;

	public Site()
	{
		Start("--fresh", "run/test");
		// The editor's video search (UEditorGetMovie) goes to a server that a test starts on this machine.
		var lConfig = Path.Combine(Root, "run/test/site/web.config");
		File.WriteAllText(lConfig, Regex.Replace(File.ReadAllText(lConfig), "(\"UEditorMovieSearchHost\" value=\")[^\"]*", "${1}http://127.0.0.1:" + MovieSearchPort));
		var b = NewBrowser();
		b.Get("");
		FirstUrl = b.LastUrl;
		InstallLog = Install("Portal");
	}

	public void Dispose() => Start("--stop", "run/test");

	static string Setting(string pName, string pDefault) => Environment.GetEnvironmentVariable(pName) ?? pDefault;

	static string FindRoot()
	{
		var d = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(d, "start.sh"))) d = Path.GetDirectoryName(d);
		return d;
	}

	public static void Start(string pOption, string pRunDir)
	{
		var lInfo = new ProcessStartInfo("bash", $"start.sh {pOption}") { WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true };
		lInfo.Environment["SITE_PORT"] = SitePort;
		lInfo.Environment["FASTCGI_PORT"] = FastCgiPort;
		lInfo.Environment["SQL_PORT"] = SqlPort;
		lInfo.Environment["SQL_PASSWORD"] = SqlPassword;
		lInfo.Environment["RUN_DIR"] = pRunDir;
		using var lProcess = Process.Start(lInfo);
		var lOut = lProcess.StandardOutput.ReadToEndAsync();
		var lError = lProcess.StandardError.ReadToEndAsync();
		lProcess.WaitForExit();
		if (lProcess.ExitCode != 0) throw new Exception($"start.sh {pOption} failed: {lOut.Result}{lError.Result}");
	}

	/// <summary>A browser of its own: cookies kept, redirects followed.</summary>
	public static Browser NewBrowser() => new Browser();

	/// <summary>
	/// The wizard's pages in order, with the cookies that setup.js sets from their forms; returns the
	/// three install steps' reports.
	/// </summary>
	public static string Install(string pCatalog)
	{
		var b = NewBrowser();
		b.Get("Setup/default.aspx");
		b.Get("Setup/license.aspx");
		b.SetupCookie("License", "");
		b.Get("Setup/database.aspx");
		b.SetupCookie("DatabaseDataSource", $"127.0.0.1,{SqlPort}");
		b.SetupCookie("DatabaseInitialCatalog", pCatalog);
		b.SetupCookie("DatabaseUserId", SqlLogin);
		b.SetupCookie("DatabasePassword", SqlPassword);
		b.Get("Setup/account.aspx");
		b.SetupCookie("Cultures", "zh-cn:简体,en-us:English");
		b.SetupCookie("AdminUserName", AdminName);
		b.SetupCookie("AdminPassword", AdminPassword);
		b.Get("Setup/start.aspx");
		var lLog = "";
		for (var i = 1; i <= 3; i++)
		{
			// start.aspx polls every 2 seconds before it starts the next step. Step 1 rewrites web.config,
			// and Mono restarts the application when it notices: a step cut off by that is run again, as a
			// person would press Start again.
			var lRestarts = Restarts();
			var lStep = "";
			for (var lTry = 1; lTry <= 3 && !lStep.Contains($"CommonSetCookie(\"StartStep{i}Result\",\"1\""); lTry++)
			{
				Thread.Sleep(2000 * lTry);
				try { lStep = b.Get($"Setup/StartStep{i}.aspx"); } catch (AggregateException) { }
			}
			lLog += lStep;
			if (!lStep.Contains($"CommonSetCookie(\"StartStep{i}Result\",\"1\"")) throw new Exception($"StartStep{i} failed:\n{lStep}");
			if (i == 1) WaitForRestart(lRestarts);
		}
		SetupCookiesAfterInstall = b.Cookies.GetCookieHeader(new Uri(BaseUrl + "Setup/"));
		return lLog;
	}

	static int Restarts()
	{
		var lLog = Path.Combine(Root, "run/test/log/fastcgi.log");
		return File.Exists(lLog) ? Regex.Matches(File.ReadAllText(lLog), "Change: web.config").Count : 0;
	}

	/// <summary>Waits until Mono has seen the new web.config and the restarted application answers.</summary>
	public static void WaitForRestart(int pRestartsBefore)
	{
		using var lClient = new HttpClient { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromSeconds(20) };
		// Mono reports each change more than once, a little apart: the count has to settle too.
		for (int lWait = 0, lSeen = -1; lWait < 90; lWait++, Thread.Sleep(2000))
		{
			var lNow = Restarts();
			if (lNow <= pRestartsBefore || lNow != lSeen) { lSeen = lNow; continue; }
			try { if (lClient.GetAsync("Setup/default.aspx").Result.IsSuccessStatusCode) return; } catch (AggregateException) { }
		}
	}

	/// <summary>Whether something on this machine accepts connections on the port (the local SMTP server the mail tests start).</summary>
	public static bool Listening(int pPort)
	{
		try { using var c = new System.Net.Sockets.TcpClient("127.0.0.1", pPort); return true; }
		catch (System.Net.Sockets.SocketException) { return false; }
	}

	/// <summary>Ticks an item in a query grid, posts its delete form (PageMode=Top), then confirms (PageMode=Delete).</summary>
	public static string DeleteFromQuery(Browser b, string pPage, string pItem, string pCaption, string pQuery = "")
	{
		var lConfirm = WebUtility.HtmlDecode(b.Post($"{pPage}?PageMode=Top{pQuery}", ("checkDelete", pItem), ("hiddenDeleteItems", pCaption)));
		return b.Post($"{pPage}?PageMode=Delete{pQuery}", ("hiddenDeleteList", Regex.Match(lConfirm, "hiddenDeleteList' value='([^']*)'").Groups[1].Value));
	}

	/// <summary>Signs the browser in through the login form.</summary>
	public static string SignIn(Browser b, string user, string password) => b.Post("Login.aspx?PageMode=LoginAuthentication", ("textLoginName", user), ("textLoginPassword", password));

	/// <summary>A browser signed in as the administrator. The application may still restart once after the install, which drops the sign-in: it signs in until it holds.</summary>
	public static Browser Admin()
	{
		var b = NewBrowser();
		for (var i = 0; i < 5; i++)
		{
			SignIn(b, AdminName, AdminPassword);
			if (b.Get("Admin/Overview.aspx").Contains("系统后台管理")) break;
			Thread.Sleep(2000);
		}
		return b;
	}

	/// <summary>The answer to the sum that a page's captcha asks ("3 + 4 = ?").</summary>
	public static int CaptchaAnswer(string pPage)
	{
		var q = Regex.Match(pPage, @"(\d) ([-+x]) (\d) = \?");
		int x = int.Parse(q.Groups[1].Value), y = int.Parse(q.Groups[3].Value);
		return q.Groups[2].Value == "+" ? x + y : q.Groups[2].Value == "-" ? x - y : x * y;
	}

	/// <summary>Registers a member through the register form, answering its captcha.</summary>
	public static string Register(Browser b, string pName, string pPassword, string pEmail)
	{
		var lForm = b.Get("Register.aspx");
		return b.Post("Register.aspx?PageMode=LoginSave", ("textName", pName), ("textPassword", pPassword), ("textPasswordRetype", pPassword), ("textEmail", pEmail), ("textOrganization", "Org"),
			("hiddenCaptcha", Regex.Match(lForm, "id='hiddenCaptcha' value='([^']*)'").Groups[1].Value), ("textCaptchaAnswer", CaptchaAnswer(lForm).ToString()), ("textFishHook", ""));
	}

	/// <summary>A 1x1 PNG.</summary>
	public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

	static readonly string[] Cultures = { "zh-cn", "en-us" };

	/// <summary>The file inputs of a main directory's or community's form in their order (icons, active icons, banners; each by culture), a picture in the zh-CN banner only.</summary>
	public static (string, string, byte[])[] BannerFiles(byte[] pBanner) =>
		new[] { "fileInActiveMainMenuIcon", "fileActiveMainMenuIcon", "fileBanner" }.SelectMany(f => new[] { (f + "zh-CN", "b.png", f == "fileBanner" ? pBanner : new byte[0]), (f + "en-US", "b.png", new byte[0]) }).ToArray();

	/// <summary>The same value for a field in every culture the site is installed with.</summary>
	public static (string, string)[] All(string pField, string pValue) => Cultures.Select(c => (pField + c, pValue)).ToArray();

	/// <summary>Form fields given one by one or in groups.</summary>
	public static (string, string)[] Fields(object[] pFields) => pFields.SelectMany(f => f is ValueTuple<string, string> t ? new[] { t } : ((string, string)[])f).ToArray();

	/// <summary>Posts a content add form ("Save" opens the new entry for editing) and returns the new entry's id.</summary>
	public static int AddKnowledge(Browser b, string pPage, string pDirectory, int pParent, params object[] pFields)
	{
		var lPage = b.Post($"Admin/Knowledge/{pPage}?PageMode=Save&KnowledgeDirectory={pDirectory}&Parent={pParent}&FromTree=True", Fields(pFields).Append(("submitSave", "1")).ToArray());
		var m = Regex.Match(b.LastUrl.ToString(), @"KnowledgeItem=(\d+)");
		Assert.True(m.Success, lPage);
		return int.Parse(m.Groups[1].Value);
	}

	/// <summary>A main directory holding a sub directory holding a page (with any more page fields); returns their ids and the page's name.</summary>
	public static (int Main, int Sub, int Page, string PageName) Tree(Browser b, string pTitle, params (string, string)[] pPageFields)
	{
		var u = Guid.NewGuid().ToString("N").Substring(0, 8);
		int lMain = AddKnowledge(b, "AddKnowledge.aspx", "MainDirectory", 0, ("textMainDirectoryName", "m" + u), ("textMainDirectoryOverviewPageDirectoryName", "o" + u), All("textMainDirectoryTitle", pTitle + " main"));
		int lSub = AddKnowledge(b, "AddKnowledge.aspx", "SubDirectory", lMain, ("textSubDirectoryName", "s" + u), ("textSubDirectoryOverviewPageDirectoryName", "v" + u), All("textSubDirectoryTitle", pTitle + " sub"));
		int lPage = AddKnowledge(b, "AddKnowledge.aspx", "PageDirectory", lSub, ("textPageDirectoryName", "p" + u), ("textPageDirectoryPageSize", "10"), All("textPageDirectoryTitle", pTitle + " page"), pPageFields);
		return (lMain, lSub, lPage, "p" + u);
	}

	/// <summary>The local SMTP server that the site's SmtpServer option (127.0.0.1,25) points at; keeps what it prints.</summary>
	public sealed class MailServer : IDisposable
	{
		readonly Process mProcess;
		readonly System.Text.StringBuilder mReceived = new();

		public MailServer()
		{
			for (var i = 0; i < 300 && Listening(25); i++) Thread.Sleep(100); // another test's server still holds the port
			mProcess = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:25") { RedirectStandardOutput = true });
			mProcess.OutputDataReceived += (s, e) => { lock (mReceived) mReceived.AppendLine(e.Data); };
			mProcess.BeginOutputReadLine();
			for (var i = 0; i < 50 && !Listening(25); i++) Thread.Sleep(100);
		}

		public string WaitFor(string pText)
		{
			for (var i = 0; i < 50; i++)
			{
				lock (mReceived) if (mReceived.ToString().Contains(pText)) return mReceived.ToString();
				Thread.Sleep(100);
			}
			lock (mReceived) return mReceived.ToString();
		}

		public void Dispose()
		{
			mProcess.Kill();
			mProcess.Dispose();
		}
	}
}

public sealed class Browser
{
	public readonly CookieContainer Cookies = new CookieContainer();
	public readonly HttpClient Client;
	public HttpStatusCode LastStatus;
	public Uri LastUrl;

	public Browser()
	{
		Client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Site.BaseUrl), Timeout = TimeSpan.FromMinutes(5) };
	}

	public void SetupCookie(string pName, string pValue) => Cookies.Add(new Uri(Site.BaseUrl + "Setup/"), new Cookie(pName, Uri.EscapeDataString(pValue), "/Setup"));

	/// <summary>
	/// Sends a request again when fastcgi-mono-server4 answered it with its own fault ("Unable to reset
	/// abort") or cut its response off, which it does now and then before the page has run (on a redirect,
	/// or while the page's markup is first compiled).
	/// </summary>
	string Read(Func<HttpResponseMessage> pSend)
	{
		for (var lTry = 1; ; lTry++)
		{
			HttpResponseMessage lResponse;
			try { lResponse = pSend(); }
			catch (AggregateException) when (lTry < 5) { Thread.Sleep(1000 * lTry); continue; } // a response cut off
			LastStatus = lResponse.StatusCode;
			LastUrl = lResponse.RequestMessage.RequestUri;
			var lBody = lResponse.Content.ReadAsStringAsync().Result;
			if (lTry == 5 || LastStatus != HttpStatusCode.InternalServerError || !lBody.Contains("Unable to reset abort")) return lBody;
			Thread.Sleep(1000 * lTry);
		}
	}

	public string Get(string pUrl) => Read(() => Client.GetAsync(pUrl).Result);

	public string Post(string pUrl, params (string, string)[] pFields) => Read(() => Client.PostAsync(pUrl, new FormUrlEncodedContent(pFields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)))).Result);

	/// <summary>A multipart post as the pages' upload forms send it: fields, then files.</summary>
	public string Upload(string pUrl, (string, string)[] pFields, params (string Name, string File, byte[] Data)[] pFiles) => Read(() =>
	{
		var lForm = new MultipartFormDataContent();
		foreach (var f in pFields) lForm.Add(new StringContent(f.Item2), f.Item1);
		foreach (var f in pFiles)
		{
			var lFile = new ByteArrayContent(f.Data);
			lFile.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
			lForm.Add(lFile, f.Name, f.File);
		}
		return Client.PostAsync(pUrl, lForm).Result;
	});
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
