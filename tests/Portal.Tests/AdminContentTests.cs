/*
 * Tests drive the portal's admin back end with an admin browser session and check the results in
 * admin pages or in a fresh anonymous browser on the public site. Most tests build their own main,
 * sub and page directory tree through Tree with a label, and the assertions look for titles made
 * from that label, such as "E2 main" or "E2 page". Item ids come back from AddKnowledge or from
 * the redirect URL after an upload, and later requests address items by those ids. Names that must
 * not collide between runs carry a short random token.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.Site;

namespace Portal.Tests;

/// <summary>Admin: site structure and content (main, sub and page directories, content items), seen on the public site.</summary>
[Collection("site")]
public class AdminContentTests
{
	/// <summary>
	/// Fields turns the mixed tuple and All arguments into form fields, and the response body is
	/// returned.
	/// </summary>
	static string Post(Browser b, string pUrl, params object[] pFields) => b.Post(pUrl, Fields(pFields));

	/// <summary>
	/// The "N" format gives 32 hex digits with no hyphens, and the first 8 (for example "3f2a9c1b")
	/// are enough to keep directory and file names unused between runs.
	/// </summary>
	static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>
	/// The body is always "&lt;p&gt;Body of " plus the title, so public-page checks can search for
	/// "Body of " plus the title to find this item.
	/// </summary>
	static int AddItem(Browser b, int pPage, string pTitle) =>
		AddKnowledge(b, "AddKnowledge.aspx", "Knowledge", pPage, All("textKnowledgeTitle", pTitle), All("textKnowledgeContent", "<p>Body of " + pTitle + "</p>"));

	/// <summary>
	/// Each call uses a new browser without the admin session, so the response is what an anonymous
	/// visitor gets.
	/// </summary>
	static string Visitor(string pUrl) => Site.NewBrowser().Get(pUrl);

	/// <summary>A page directory's public page, as a visitor sees it.</summary>
	static string PublicPage(string pPageName) => Visitor($"GetKnowledge/zh-cn/{pPageName}.aspx");

	[Fact]
	public void E1_OverviewAndSystemMenu()
	{
		var b = Site.Admin();
		// Only this page's status code is checked; the menu page is checked by its text alone.
		var lOverview = b.Get("Admin/Overview.aspx");
		Assert.Equal(System.Net.HttpStatusCode.OK, b.LastStatus);
		Assert.Contains("系统后台管理", lOverview);
		Assert.Contains("系统菜单", b.Get("Admin/SystemMenu.aspx"));
	}

	[Fact]
	public void E2_SiteTree()
	{
		var b = Site.Admin();
		var t = Tree(b, "E2");
		int lItem = AddItem(b, t.Page, "E2 item");
		Assert.Contains("jQueryFileTree", b.Get("Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=UserInterface"));
		// The tree endpoint takes a jQueryFileTree-style "dir" value of the form Kind:parentId/,
		// and MainDirectory:0/ lists the top level.
		Assert.Contains("E2 main", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", "MainDirectory:0/")));
		Assert.Contains("E2 page", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", $"PageDirectory:{t.Sub}/")));
		Assert.Contains("E2 item", b.Get($"Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=Confirm&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		// The delete response is not checked; the modify page that follows no longer carrying the
		// title is the proof.
		b.Get($"Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=Delete&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}");
		Assert.DoesNotContain("E2 item", b.Get($"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyUserInterFace&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		// A page that still holds items can't go; an empty one can.
		AddItem(b, t.Page, "E2 kept");
		// The sub directory still holds a page with an item, so the delete request returns the
		// refusal text, and the site map below still lists the sub.
		Assert.Contains("该子目录下还有页面", b.Get($"Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=Delete&KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}"));
		Assert.Contains("E2 sub", Visitor("SiteMap.aspx"));
	}

	[Fact]
	public void E3_AddAndModify()
	{
		var b = Site.Admin();
		var t = Tree(b, "E3");
		int lItem = AddItem(b, t.Page, "E3 item");
		Assert.Contains("E3 main", Visitor("SiteMap.aspx"));
		Assert.Contains("Body of E3 item", PublicPage(t.PageName));
		Assert.Contains("E3 item", b.Get($"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyUserInterFace&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		// submitModify names the pressed button, and the new body must then show on the public
		// page.
		Post(b, $"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyDataPost&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True",
			All("textKnowledgeTitle", "E3 changed"), All("textKnowledgeContent", "<p>changed body</p>"), ("submitModify", "1"));
		Assert.Contains("changed body", PublicPage(t.PageName));
		// A renamed sub directory needs a fresh name as well as the new title, hence the "r"
		// prefix with a new token.
		Post(b, $"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyDataPost&KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True",
			("textSubDirectoryName", "r" + Unique()), All("textSubDirectoryTitle", "E3 renamed sub"), ("submitModify", "1"));
		Assert.Contains("E3 renamed sub", Visitor("SiteMap.aspx"));
	}

	[Fact]
	public void E3_RenamedMainKeepsEveryBannerLayer()
	{
		var b = Site.Admin();
		var u = Unique();
		// The directory name and its overview page directory name share one token u, so the later
		// rename and the banner file path can be built from it.
		int lMain = AddKnowledge(b, "AddKnowledge.aspx", "MainDirectory", 0, ("textMainDirectoryName", "m" + u), ("textMainDirectoryOverviewPageDirectoryName", "o" + u), All("textMainDirectoryTitle", "E3 banner main"));
		// A picture for each of two zh-CN banner layers, then a new name: both layers' files follow it.
		void Save(string pName, int pLayer, byte[] pBanner) =>
			b.Upload($"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyDataPost&KnowledgeDirectory=MainDirectory&KnowledgeItem={lMain}&BannerLayer2Save=zh-CN%3a{pLayer}%2cen-US%3a1",
				Fields(new object[] { ("textMainDirectoryName", pName), ("textMainDirectoryOverviewPageDirectoryName", "o" + u), All("textMainDirectoryTitle", "E3 banner main"), ("submitModify", "1") }), BannerFiles(pBanner));
		Save("m" + u, 1, Png);
		Save("m" + u, 2, Png);
		// The third save renames the directory to "r"+u with an empty file, so no picture is sent;
		// the two pictures saved under the old name must now be on disk under the new name.
		Save("r" + u, 1, new byte[0]);
		// Banner files are named Banner_{directory name}_{culture}_{layer}.png, so "r"+u with
		// layers 1 and 2 gives the two paths checked below.
		var lDisk = Path.Combine(Root, $"run/test/site/Writable/ClientImages/Banner_r{u}_zh-CN_");
		Assert.True(File.Exists(lDisk + "1.png"));
		Assert.True(File.Exists(lDisk + "2.png"));
	}

	[Fact]
	public void E3_EmptyTitleIsRefused()
	{
		var b = Site.Admin();
		var t = Tree(b, "E3e");
		// A title of one space gets the empty-title message, so blank titles are refused as well
		// as empty ones.
		var lPage = Post(b, $"Admin/Knowledge/AddKnowledge.aspx?PageMode=Save&KnowledgeDirectory=Knowledge&Parent={t.Page}&FromTree=True", All("textKnowledgeTitle", " "), ("submitSave", "1"));
		Assert.Contains("标题不能为空", lPage);
		// Reusing the existing page's name for a second page directory under the same sub is
		// refused.
		Assert.Contains("名称为空或已被使用", b.Post("Admin/Knowledge/AddKnowledge.aspx?PageMode=Save&KnowledgeDirectory=PageDirectory&Parent=" + t.Sub + "&FromTree=True", ("textPageDirectoryName", t.PageName), ("submitSave", "1")));
	}

	/// <summary>Posts a form with one file, as the browser does for the media and document pages; returns the new item's id.</summary>
	static int Upload(Browser b, string pUrl, string pFileField, string pFileName, byte[] pFile, params object[] pFields)
	{
		// Every pair All yields becomes a file part named by its field. The part of that field
		// name past pFileField goes before the file name, so the plain field sends pFileName
		// unchanged, and every part carries the same bytes. submitSave is appended to the other
		// fields.
		var lPage = b.Upload(pUrl, Fields(pFields).Append(("submitSave", "1")).ToArray(), All(pFileField, pFileName).Select(f => (f.Item1, f.Item1.Substring(pFileField.Length) + f.Item2, pFile)).ToArray());
		// The new id is read from the URL the save ends on. If it is missing, the assertion fails
		// and shows the page body.
		var m = Regex.Match(b.LastUrl.ToString(), @"KnowledgeItem=(\d+)");
		Assert.True(m.Success, lPage);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void E3_DayPastMonthEndSaves()
	{
		var b = Site.Admin();
		var t = Tree(b, "E3d");
		// Day 31 in April is kept within the month: the item and the document save, dated the 30th.
		var lDate = new[] { ("selectKnowledgeUpdateTimeYear", "2024"), ("selectKnowledgeUpdateTimeMonth", "4"), ("selectKnowledgeUpdateTimeDay", "31") };
		int lItem = AddKnowledge(b, "AddKnowledge.aspx", "Knowledge", t.Page, All("textKnowledgeTitle", "E3d item"), All("textKnowledgeContent", "<p>E3d body</p>"), lDate);
		// The modify form shows day 30 selected, which is where the stored date landed.
		Assert.Contains("<option value='30' selected>30日", b.Get($"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyUserInterFace&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		// The same date fields go with a document upload, which passes only if the save reaches a
		// URL carrying the new item id.
		Upload(b, $"Admin/Knowledge/AddOnlineDoc.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", "fileOnlineDocFile", "e3d.pdf", System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 e3d"), All("textKnowledgeTitle", "E3d doc"), lDate);
	}

	[Fact]
	public void E3_PageDirectoryFormNamesJQueryVersion() => Assert.Contains("加载 jQuery&nbsp;v1.9.1", Site.Admin().Get("Admin/Knowledge/AddKnowledge.aspx?KnowledgeDirectory=PageDirectory&Parent=0"));

	[Fact]
	public void E4_OtherContentKinds()
	{
		var b = Site.Admin();
		var t = Tree(b, "E4");
		// Free code, map, media and document items each have their own add and modify pages, and
		// each is checked through its modify page.
		int lFree = AddKnowledge(b, "AddFreeCode.aspx", "Knowledge", t.Page, All("textKnowledgeTitle", "E4 free"), All("textFreeCodeEdit", "<b>free code</b>"));
		Assert.Contains("free code", b.Get($"Admin/Knowledge/ModifyFreeCode.aspx?PageMode=ModifyUserInterFace&KnowledgeItem={lFree}"));
		Assert.Contains("free code", PublicPage(t.PageName));
		int lMap = AddKnowledge(b, "AddMap.aspx", "Knowledge", t.Page, All("textKnowledgeTitle", "E4 map"), All("textMapReferenceAddress", "Main Street 1"), All("textMapWidth", "400"), All("textMapHeight", "300"));
		Assert.Contains("Main Street 1", b.Get($"Admin/Knowledge/ModifyMap.aspx?PageMode=ModifyUserInterFace&KnowledgeItem={lMap}"));
		int lMedia = Upload(b, $"Admin/Knowledge/AddMultiMedia.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", "fileMultiMediaFile", "e4clip.mp3", new byte[] { 73, 68, 51, 3, 0 }, All("textKnowledgeTitle", "E4 media"));
		Assert.Contains("E4 media", b.Get($"Admin/Knowledge/ModifyMultiMedia.aspx?KnowledgeItem={lMedia}"));
		int lDoc = Upload(b, $"Admin/Knowledge/AddOnlineDoc.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", "fileOnlineDocFile", "e4doc.pdf", System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 e4"), All("textKnowledgeTitle", "E4 doc"));
		Assert.Contains("E4 doc", b.Get($"Admin/Knowledge/ModifyOnlineDoc.aspx?KnowledgeItem={lDoc}"));
		// The page points at the saved files at the site's own address, port included.
		var lPublic = PublicPage(t.PageName);
		foreach (var (lFile, lBody) in new[] { ("e4clip.mp3", "ID3"), ("e4doc.pdf", "%PDF-1.4 e4") })
		{
			// The lookup takes the file= or url= value ending in the file name, stopping at a
			// quote or &, and URL-decodes it because it sits inside a query string.
			var lAddress = WebUtility.UrlDecode(Regex.Match(lPublic, $"(?:file|url)=([^'&]*{Regex.Escape(lFile)})").Groups[1].Value);
			Assert.StartsWith(Site.BaseUrl, lAddress);
			// An anonymous fetch of that address must return the uploaded content, proving the
			// link serves the file and not just a page.
			Assert.StartsWith(lBody, Visitor(lAddress));
		}
	}

	[Fact]
	public void E4_UploadsOfOneNameKeepTheirOwnFiles()
	{
		var b = Site.Admin();
		var t = Tree(b, "E4u");
		// Two items given a file of the same name on the same day: the second upload leaves the first item's file as it was.
		foreach (var (lKind, lField, lExtension) in new[] { ("MultiMedia", "fileMultiMediaFile", ".mp3"), ("OnlineDoc", "fileOnlineDocFile", ".pdf") })
		{
			// One fresh name per kind, used for both uploads in this pass, so only these two items
			// share it.
			var lName = "e4u" + Unique() + lExtension;
			int lFirst = Upload(b, $"Admin/Knowledge/Add{lKind}.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", lField, lName, System.Text.Encoding.ASCII.GetBytes("first upload"), All("textKnowledgeTitle", "E4u first"));
			Upload(b, $"Admin/Knowledge/Add{lKind}.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", lField, lName, System.Text.Encoding.ASCII.GetBytes("second upload"), All("textKnowledgeTitle", "E4u second"));
			var lModify = b.Get($"Admin/Knowledge/Modify{lKind}.aspx?KnowledgeItem={lFirst}");
			// The stored file name may differ from the uploaded one, so the href is matched by the
			// name without extension with anything around it.
			var lFile = Regex.Match(lModify, $"href='([^']*{Regex.Escape(Path.GetFileNameWithoutExtension(lName))}[^']*)'");
			Assert.True(lFile.Success, lModify);
			Assert.Equal("first upload", Visitor(lFile.Groups[1].Value));
		}
	}

	[Fact]
	public void E5_Publishing()
	{
		var b = Site.Admin();
		var t = Tree(b, "E5");
		int lItem = AddItem(b, t.Page, "E5 item");
		// Hide and Show are plain GET requests, and their effect is read from the public page.
		b.Get($"Admin/Knowledge/HideKnowledge.aspx?KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True");
		Assert.DoesNotContain("Body of E5 item", PublicPage(t.PageName));
		b.Get($"Admin/Knowledge/ShowKnowledge.aspx?KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True");
		Assert.Contains("Body of E5 item", PublicPage(t.PageName));
		b.Get($"Admin/Knowledge/HideKnowledge.aspx?KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True");
		Assert.DoesNotContain("E5 sub", Visitor("SiteMap.aspx"));
		b.Get($"Admin/Knowledge/ShowKnowledge.aspx?KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True");
		Assert.Contains("E5 sub", Visitor("SiteMap.aspx"));
		int lSecond = AddKnowledge(b, "AddKnowledge.aspx", "PageDirectory", t.Sub, ("textPageDirectoryName", "q" + Unique()), All("textPageDirectoryTitle", "E5 second"));
		// Action=-1 moves the second page directory up one place; it was added after "E5 page", so
		// afterwards it comes first on the site map.
		b.Get($"Admin/Knowledge/OrderKnowledge.aspx?KnowledgeDirectory=PageDirectory&KnowledgeItem={lSecond}&Action=-1&FromTree=True");
		var lMap = Visitor("SiteMap.aspx");
		Assert.True(lMap.IndexOf("E5 second") < lMap.IndexOf("E5 page"), "the page moved up comes first");
		// The radio value Kind:id names the destination, here the second page directory.
		b.Post($"Admin/Knowledge/MoveKnowledge.aspx?PageMode=MoveKnowledge&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True", ("radioKnowledgeItem", $"PageDirectory:{lSecond}"));
		Assert.Contains("E5 item", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", $"Knowledge:{lSecond}/")));
		// Approval: the item waits until it is approved.
		var lWaiting = b.Get("Admin/Knowledge/QueryKnowledgeApprove.aspx?PageMode=QueryKnowledgeApprove&ApproveQueryFlag=0");
		// The approval list links by content id, not item id, so the first KnowledgeContentID
		// within 400 characters after the item's link text is taken. ApproveQueryFlag=0 lists
		// waiting items and 1 approved ones.
		var lContent = Regex.Match(lWaiting, @"E5 item</a>[\s\S]{0,400}?KnowledgeContentID=(\d+)");
		Assert.True(lContent.Success, lWaiting);
		b.Post($"Admin/Knowledge/ApproveKnowledge.aspx?PageMode=BusinessLogicSave&KnowledgeContentID={lContent.Groups[1].Value}", ("checkApproved", "on"), ("textApproveMessage", "fine"));
		Assert.Contains("E5 item", b.Get("Admin/Knowledge/QueryKnowledgeApprove.aspx?PageMode=QueryKnowledgeApprove&ApproveQueryFlag=1"));
	}

	[Fact]
	public void E6_PermissionTreeAndOutlineMode()
	{
		var b = Site.Admin();
		var t = Tree(b, "E6");
		Assert.Contains("jQueryFileTree", b.Get("Admin/Knowledge/ShowKnowledgePermissionTree.aspx?PageMode=UserInterface"));
		Assert.Contains("E6 main", b.Post("Admin/Knowledge/RetrieveKnowledgePermissionTree.aspx?PageMode=EditPageMode", ("dir", "MainDirectory:0/")));
		Assert.Contains("E6 page", b.Post("Admin/Knowledge/RetrieveKnowledgePermissionTree.aspx?PageMode=EditPageMode", ("dir", $"PageDirectory:{t.Sub}/")));
		// The outline mode box on the main directory's overview page: ticked, the page lists the sub directory and its pages.
		var lOverview = "o" + t.PageName.Substring(1);
		Assert.DoesNotContain("class='Outline SubDirectoryOutline'", PublicPage(lOverview));
		// The admin view of the overview page holds a script redirect to
		// SetPageDirectoryContentOutlineMode. The captured URL, without its leading slash, is
		// completed with "true" to tick the box.
		b.Get(Regex.Match(b.Get($"GetKnowledge/zh-cn/{lOverview}.aspx"), "window.location=\"/([^\"]*SetPageDirectoryContentOutlineMode[^\"]*)\"").Groups[1].Value + "true");
		Assert.Contains("class='Outline SubDirectoryOutline' ><a href='/GetKnowledge/zh-cn/v", PublicPage(lOverview));
		Assert.Contains("E6 page</a></p>", PublicPage(lOverview));
	}

	[Fact]
	public void E7_EditBarAddsContentItem()
	{
		var b = Site.Admin();
		var t = Tree(b, "E7");
		// The admin browser, not a visitor, gets the public page with the edit bar, whose link
		// adds regular content to this page.
		var lPage = b.Get($"GetKnowledge/zh-cn/{t.PageName}.aspx");
		var lAdd = Regex.Match(lPage, "href='([^']*)'[^>]*>在当前页添加常规内容</a>");
		Assert.True(lAdd.Success, lPage);
		// The href is HTML-encoded in the page (e.g. &amp;), so it is decoded before the request.
		var lForm = b.Get(WebUtility.HtmlDecode(lAdd.Groups[1].Value));
		Assert.Contains("textKnowledgeTitle", lForm);
		Assert.DoesNotContain("textPageDirectoryName", lForm);
	}

	[Fact]
	public void E8_MoveShowsItemPath()
	{
		var b = Site.Admin();
		var t = Tree(b, "E8");
		int lItem = AddItem(b, t.Page, "E8 item");
		// The move form shows the item's full path, titles joined by " / " from main directory
		// down.
		Assert.Contains("E8 main / E8 sub / E8 page / E8 item", b.Get($"Admin/Knowledge/MoveKnowledge.aspx?PageMode=UI&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&Parent={t.Page}"));
	}

	[Fact]
	public void E9_ApprovalListSortsAndPages()
	{
		var b = Site.Admin();
		var t = Tree(b, "E9");
		var u = Unique();
		// "!" sorts before the other titles; more items than a page of the list holds (QueryPageSize 20).
		AddItem(b, t.Page, "!E9 a " + u);
		for (var i = 0; i < 20; i++) AddItem(b, t.Page, "E9 more");
		AddItem(b, t.Page, "!E9 b " + u);
		string List(string pOrder, int pPage) => b.Get($"Admin/Knowledge/QueryKnowledgeApprove.aspx?PageMode=Paging&ApproveQueryFlag=0&OrderBy=Title&OrderByOrder={pOrder}&CurrentPage={pPage}");
		var lAscending = List("ASC", 1);
		// InRange asks that "!E9 a" appear at or after the start and before "!E9 b" on the first
		// ascending page.
		Assert.InRange(lAscending.IndexOf("!E9 a " + u), 0, lAscending.IndexOf("!E9 b " + u));
		// The highest CurrentPage number in the pager links is taken as the last page.
		var lPages = Regex.Matches(List("DESC", 1), @"CurrentPage=(\d+)").Max(m => int.Parse(m.Groups[1].Value));
		Assert.True(lPages >= 2);
		// In descending order the "!" titles sort to the end, so both appear on the last page with
		// b before a.
		var lDescending = List("DESC", lPages);
		Assert.InRange(lDescending.IndexOf("!E9 b " + u), 0, lDescending.IndexOf("!E9 a " + u));
	}

	[Fact]
	public void E10_ApprovalMailsAuthor()
	{
		var b = Site.Admin();
		var t = Tree(b, "E10");
		AddItem(b, t.Page, "E10 item");
		var lContent = Regex.Match(b.Get("Admin/Knowledge/QueryKnowledgeApprove.aspx?PageMode=QueryKnowledgeApprove&ApproveQueryFlag=0"), @"E10 item</a>[\s\S]{0,400}?KnowledgeContentID=(\d+)").Groups[1].Value;
		// The mail server must be running before the approval post, so the notification is
		// captured; disposal at the end of the test stops it.
		using var lMail = new Site.MailServer();
		b.Post($"Admin/Knowledge/ApproveKnowledge.aspx?PageMode=BusinessLogicSave&KnowledgeContentID={lContent}",
			("checkApproved", "on"), ("checkNotify", "on"), ("textNotifyEmail", "e10author@example.com"), ("textApproveMessage", "fine e10"), ("hiddenTitle", "E10 item"));
		// WaitFor returns the message carrying the approval text, which must be addressed to the
		// posted notify address.
		Assert.Contains("To: <e10author@example.com>", lMail.WaitFor("fine e10"));
	}
}
