/*
 * Checks the anonymous public pages against content that the administrator adds first. On its
 * first use by any test, Content builds one main/sub/page directory tree via Site.Tree and a
 * single item via Site.AddKnowledge. Every test in the class shares that page name and item id, so
 * test order does not matter. Title carries a random suffix so the checks can find this run's
 * entries by name. Other tests build their own small trees or send mail through Site.MailServer,
 * and B6 ends with the administrator deleting a visitor's comment.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>Public site: content pages and their friendly URLs, site map, search, corner images, e-mail a page, comments.</summary>
[Collection("site")]
public class PublicSiteTests
{
	/// <summary>A page directory (comments shown) holding one item that anyone may comment on, added through the admin pages.</summary>
	static readonly Lazy<(string Page, int Item)> Content = new(() =>
	{
		// The lambda runs on the first read of Content.Value, after all static initializers, so
		// Title is already set although it is declared later.
		var b = Site.Admin();
		var t = Site.Tree(b, Title, ("checkPageDirectoryShowComments", "on"));
		// Returns the page's name, used in URLs, and the item's id. The title, content and tag are
		// given in every installed culture, and Body is wrapped in a paragraph.
		return (t.PageName, Site.AddKnowledge(b, "AddKnowledge.aspx", "Knowledge", t.Page, Site.All("textKnowledgeTitle", "Zebra crossing"), Site.All("textKnowledgeContent", "<p>" + Body + "</p>"),
			Site.All("textKnowledgeTag", "stripes"), ("textKnowledgeCommentsPermission", "1")));
	});

	/// <summary>
	/// Eight hex digits of a new GUID; Site.Tree appends " main", " sub" and " page", which B1 and
	/// B2 look for.
	/// </summary>
	static readonly string Title = "Public " + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>
	/// The item's friendly address, for example GetKnowledge/zh-CN/p1a2b3c4d_k42.aspx for page
	/// p1a2b3c4d and item 42.
	/// </summary>
	string ItemUrl => $"GetKnowledge/zh-CN/{Content.Value.Page}_k{Content.Value.Item}.aspx";

	/// <summary>
	/// Holds markup: Contains(Body) checks that pages output it unchanged, while GetKnowledgeHtml
	/// must show it escaped.
	/// </summary>
	const string Body = "Zebras <b>stripe</b> the road";

	[Fact]
	public void A3_FriendlyUrlReachesItsPage() => Assert.Contains(Body, Site.NewBrowser().Get(ItemUrl));

	[Fact]
	public void B1_ContentPages()
	{
		var (lPage, lItem) = Content.Value;
		var b = Site.NewBrowser();
		Assert.Contains(Body, b.Get($"GetKnowledge/zh-CN/{lPage}.aspx"));
		// A tag filter of stripes keeps the item, and [notag] leaves it out.
		Assert.Contains(Body, b.Get($"GetKnowledge.aspx?Culture=zh-CN&ActivePageMenuName={lPage}&Tag=stripes"));
		Assert.DoesNotContain(Body, b.Get($"GetKnowledge.aspx?Culture=zh-CN&ActivePageMenuName={lPage}&Tag=[notag]"));
		Assert.Contains(Body, b.Get(ItemUrl + "?PrintFriendly=true"));
		// The HTML view shows the stored content escaped, so &lt;b&gt; appears instead of the tag.
		Assert.Contains("&lt;b&gt;stripe&lt;/b&gt;", b.Get($"GetKnowledgeHtml.aspx?PageDirectoryName={lPage}&KnowledgeID={lItem}"));
		// The home page's main menu shows its entries' captions.
		Assert.Matches($"id='aMainMenum{lPage.Substring(1)}'[^>]*>{Title} main</a>", b.Get(""));
	}

	[Fact]
	public void B1_HomePageCultureLinks()
	{
		var b = Site.NewBrowser();
		// Follows the first link whose text is exactly pCaption, taking its href as it appears in
		// the page.
		string Follow(string pPage, string pCaption) => b.Get(Regex.Match(pPage, $"href='([^']*)'[^>]*>{pCaption}</a>").Groups[1].Value);
		var lEnglish = Follow(b.Get(""), "English");
		Assert.Matches("SystemMenuActive'[^>]*>Home</a>", lEnglish);
		// The English page's 简体 link leads back, and its Home caption reads 首页 again.
		Assert.Matches("SystemMenuActive'[^>]*>首页</a>", Follow(lEnglish, "简体"));
	}

	[Fact]
	public void B2_SiteMap() => Assert.Contains(Title + " page", Site.NewBrowser().Get("SiteMap.aspx"));

	[Fact]
	public void B3_Search()
	{
		// Each search uses a new browser, so nothing is signed in; pMode picks the page mode the
		// form is posted to.
		string Find(string pWord, string pMode = "Query") => Site.NewBrowser().Post($"Search.aspx?PageMode={pMode}", ("textKeyword", pWord));
		// The trailing & ties the match to this id: for item 12 it would not match
		// KnowledgeID=123&.
		Assert.Contains($"KnowledgeID={Content.Value.Item}&", Find("Zebras"));
		Assert.Contains($"KnowledgeID={Content.Value.Item}&", Find("Zebras", "ArticleFAQItemQueryAdvanced"));
		Assert.DoesNotContain("KnowledgeID=", Find("Okapi"));
		// An empty keyword must list no items at all.
		Assert.DoesNotContain("KnowledgeID=", Find(""));
	}

	[Fact]
	public void B4_CornerImage()
	{
		// Requests a rounded-corner image with a red background, blue border and white
		// transparency, fetched as raw bytes.
		var lImage = Site.NewBrowser().Client.GetByteArrayAsync("Draw.aspx?BackgroundColor=FF0000&BorderColor=0000FF&TransparentColor=FFFFFF&Position=1&RoundCorner=true&RoundCornerTiny=false").Result;
		// A Windows bitmap starts with the two bytes BM.
		Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(lImage, 0, 2));
		// Skips the 54 bytes of file and info headers, one 12-byte row for y=0 and 3 bytes for
		// pixel x=0. In BGR order, 255,0,0 is the blue border colour and 0,0,255 the red
		// background.
		Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, lImage.Skip(54 + 12 + 3).Take(6)); // row y=1 (bottom-up, BGR): border (1,1), background (2,1)
	}

	[Fact]
	public void B5_EmailTo()
	{
		var b = Site.Admin();
		string Send(string pTo) => b.Post("Module/PageBar/EmailTo.aspx?PageMode=SendMail", ("textTo", pTo), ("textFrom", "admin@example.com"), ("textSubject", "Look"), ("textBody", "Okapi page"));
		// The server is up before Send posts, and the using declaration keeps it running until the
		// method ends.
		using var lMail = new Site.MailServer();
		Assert.Contains("顺利完成", Send("friend@example.com"));
		// An empty recipient is refused, so only the first message should reach the server.
		Assert.Contains("传送失败", Send(""));
		Assert.Contains("Okapi page", lMail.WaitFor("Okapi page"));
	}

	[Fact]
	public void B1_TitleListLinksKeepTheAddress()
	{
		// A page that lists its items by title links each title and its "up" icon back to the address asked for, here with an apostrophe in the keyword.
		var b = Site.Admin();
		// Creates a fresh tree whose page directory has presentation 4, with a title of its own so
		// it leaves Content's page untouched.
		var t = Site.Tree(b, "Titles " + Guid.NewGuid().ToString("N").Substring(0, 8), ("selectPageDirectoryPresentation", "4"));
		int lItem = Site.AddKnowledge(b, "AddKnowledge.aspx", "Knowledge", t.Page, Site.All("textKnowledgeTitle", "Okapi notes"), Site.All("textKnowledgeContent", "<p>Okapis</p>"));
		// The keyword holds an apostrophe, the character that delimits the page's href values.
		// [^']* in the checks below stops at it, so the links must still end in the item's
		// anchors.
		var lPage = Site.NewBrowser().Get($"GetKnowledge.aspx?Culture=zh-CN&ActivePageMenuName={t.PageName}&Keyword=okapi's");
		Assert.Matches($"href='[^']*#Content{lItem}'", lPage);
		Assert.Matches($"href='[^']*#Title{lItem}'", lPage);
	}

	[Fact]
	public void B6_Comments()
	{
		var b = Site.NewBrowser();
		string Post(string pComment, int pOffset)
		{
			// Reloads the page for each post to get a new captcha question and its hidden token.
			var lPage = b.Get(ItemUrl);
			// pOffset 0 gives the right sum; 1 gives a wrong one, for example 8 for 3 + 4.
			var lAnswer = Site.CaptchaAnswer(lPage) + pOffset;
			// The form's action is HTML-encoded in the page, so &amp; is turned back into & before
			// posting.
			var lAction = Regex.Match(lPage, "id='formCommentsSave' method='post' action='([^']+)'").Groups[1].Value.Replace("&amp;", "&");
			// Sends the form's fields as the page would, with textFishHook left empty.
			return b.Post(lAction, ("hiddenCommentsPermission", "1"), ("textCommentsUser", "visitor"), ("textCommentsContent", pComment),
				("hiddenCaptcha", Regex.Match(lPage, "name='hiddenCaptcha' id='hiddenCaptcha' value='([^']+)'").Groups[1].Value), ("textCaptchaAnswer", lAnswer.ToString()), ("textFishHook", ""));
		}
		Assert.Contains("Giraffes agree", Post("Giraffes agree", 0));
		var lWrong = Post("Wrong sum", 1);
		Assert.Contains("CaptchaInvalid", lWrong);
		// A wrong sum returns CaptchaInvalid, and the comment is not shown.
		Assert.DoesNotContain("Wrong sum", lWrong);

		// The administrator ticks it in the comment task list, confirms, and it is gone from the list and the page.
		var a = Site.Admin();
		const string Tasks = "Admin/Tools/KnowledgeCommentsTaskList.aspx";
		// Finds a checkbox value in a cell, then the comment text in the same row without crossing
		// </tr>, so the id belongs to that row.
		var lID = Regex.Match(a.Get(Tasks), @"value='(\d+)'[^<]*</td>(?:(?!</tr>).)*Giraffes agree", RegexOptions.Singleline).Groups[1].Value;
		Assert.NotEqual("", lID);
		// Posts PageMode=Top with the box ticked, then PageMode=Delete with the list the
		// confirmation page returns.
		Site.DeleteFromQuery(a, Tasks, lID, "Giraffes agree");
		Assert.DoesNotContain("Giraffes agree", a.Get(Tasks));
		// The anonymous browser b no longer sees the comment on the item page.
		Assert.DoesNotContain("Giraffes agree", b.Get(ItemUrl));
	}
}
