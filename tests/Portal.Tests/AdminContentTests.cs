using System.Text.RegularExpressions;
using Xunit;
using static Portal.Tests.Site;

namespace Portal.Tests;

/// <summary>Admin: site structure and content (main, sub and page directories, content items), seen on the public site.</summary>
[Collection("site")]
public class AdminContentTests
{
	static string Post(Browser b, string pUrl, params object[] pFields) => b.Post(pUrl, Fields(pFields));

	static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

	static int AddItem(Browser b, int pPage, string pTitle) =>
		AddKnowledge(b, "AddKnowledge.aspx", "Knowledge", pPage, All("textKnowledgeTitle", pTitle), All("textKnowledgeContent", "<p>Body of " + pTitle + "</p>"));

	static string Visitor(string pUrl) => Site.NewBrowser().Get(pUrl);

	/// <summary>A page directory's public page, as a visitor sees it.</summary>
	static string PublicPage(string pPageName) => Visitor($"GetKnowledge/zh-cn/{pPageName}.aspx");

	[Fact]
	public void E1_OverviewAndSystemMenu()
	{
		var b = Site.Admin();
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
		Assert.Contains("E2 main", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", "MainDirectory:0/")));
		Assert.Contains("E2 page", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", $"PageDirectory:{t.Sub}/")));
		Assert.Contains("E2 item", b.Get($"Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=Confirm&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		b.Get($"Admin/Knowledge/ShowKnowledgeTree.aspx?PageMode=Delete&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}");
		Assert.DoesNotContain("E2 item", b.Get($"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyUserInterFace&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}"));
		// A page that still holds items can't go; an empty one can.
		AddItem(b, t.Page, "E2 kept");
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
		Post(b, $"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyDataPost&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True",
			All("textKnowledgeTitle", "E3 changed"), All("textKnowledgeContent", "<p>changed body</p>"), ("submitModify", "1"));
		Assert.Contains("changed body", PublicPage(t.PageName));
		Post(b, $"Admin/Knowledge/ModifyKnowledge.aspx?PageMode=ModifyDataPost&KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True",
			("textSubDirectoryName", "r" + Unique()), All("textSubDirectoryTitle", "E3 renamed sub"), ("submitModify", "1"));
		Assert.Contains("E3 renamed sub", Visitor("SiteMap.aspx"));
	}

	[Fact]
	public void E3_EmptyTitleIsRefused()
	{
		var b = Site.Admin();
		var t = Tree(b, "E3e");
		var lPage = Post(b, $"Admin/Knowledge/AddKnowledge.aspx?PageMode=Save&KnowledgeDirectory=Knowledge&Parent={t.Page}&FromTree=True", All("textKnowledgeTitle", " "), ("submitSave", "1"));
		Assert.Contains("标题不能为空", lPage);
		Assert.Contains("名称为空或已被使用", b.Post("Admin/Knowledge/AddKnowledge.aspx?PageMode=Save&KnowledgeDirectory=PageDirectory&Parent=" + t.Sub + "&FromTree=True", ("textPageDirectoryName", t.PageName), ("submitSave", "1")));
	}

	/// <summary>Posts a form with one file, as the browser does for the media and document pages; returns the new item's id.</summary>
	static int Upload(Browser b, string pUrl, string pFileField, string pFileName, byte[] pFile, params object[] pFields)
	{
		var lPage = b.Upload(pUrl, Fields(pFields).Append(("submitSave", "1")).ToArray(), All(pFileField, pFileName).Select(f => (f.Item1, f.Item1.Substring(pFileField.Length) + f.Item2, pFile)).ToArray());
		var m = Regex.Match(b.LastUrl.ToString(), @"KnowledgeItem=(\d+)");
		Assert.True(m.Success, lPage);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void E4_OtherContentKinds()
	{
		var b = Site.Admin();
		var t = Tree(b, "E4");
		int lFree = AddKnowledge(b, "AddFreeCode.aspx", "Knowledge", t.Page, All("textKnowledgeTitle", "E4 free"), All("textFreeCodeEdit", "<b>free code</b>"));
		Assert.Contains("free code", b.Get($"Admin/Knowledge/ModifyFreeCode.aspx?PageMode=ModifyUserInterFace&KnowledgeItem={lFree}"));
		Assert.Contains("free code", PublicPage(t.PageName));
		int lMap = AddKnowledge(b, "AddMap.aspx", "Knowledge", t.Page, All("textKnowledgeTitle", "E4 map"), All("textMapReferenceAddress", "Main Street 1"), All("textMapWidth", "400"), All("textMapHeight", "300"));
		Assert.Contains("Main Street 1", b.Get($"Admin/Knowledge/ModifyMap.aspx?PageMode=ModifyUserInterFace&KnowledgeItem={lMap}"));
		int lMedia = Upload(b, $"Admin/Knowledge/AddMultiMedia.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", "fileMultiMediaFile", "e4clip.mp3", new byte[] { 73, 68, 51, 3, 0 }, All("textKnowledgeTitle", "E4 media"));
		Assert.Contains("E4 media", b.Get($"Admin/Knowledge/ModifyMultiMedia.aspx?KnowledgeItem={lMedia}"));
		int lDoc = Upload(b, $"Admin/Knowledge/AddOnlineDoc.aspx?PageMode=BusinessLogicSave&Parent={t.Page}", "fileOnlineDocFile", "e4doc.pdf", System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 e4"), All("textKnowledgeTitle", "E4 doc"));
		Assert.Contains("E4 doc", b.Get($"Admin/Knowledge/ModifyOnlineDoc.aspx?KnowledgeItem={lDoc}"));
	}

	[Fact]
	public void E5_Publishing()
	{
		var b = Site.Admin();
		var t = Tree(b, "E5");
		int lItem = AddItem(b, t.Page, "E5 item");
		b.Get($"Admin/Knowledge/HideKnowledge.aspx?KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True");
		Assert.DoesNotContain("Body of E5 item", PublicPage(t.PageName));
		b.Get($"Admin/Knowledge/ShowKnowledge.aspx?KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True");
		Assert.Contains("Body of E5 item", PublicPage(t.PageName));
		b.Get($"Admin/Knowledge/HideKnowledge.aspx?KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True");
		Assert.DoesNotContain("E5 sub", Visitor("SiteMap.aspx"));
		b.Get($"Admin/Knowledge/ShowKnowledge.aspx?KnowledgeDirectory=SubDirectory&KnowledgeItem={t.Sub}&FromTree=True");
		Assert.Contains("E5 sub", Visitor("SiteMap.aspx"));
		int lSecond = AddKnowledge(b, "AddKnowledge.aspx", "PageDirectory", t.Sub, ("textPageDirectoryName", "q" + Unique()), All("textPageDirectoryTitle", "E5 second"));
		b.Get($"Admin/Knowledge/OrderKnowledge.aspx?KnowledgeDirectory=PageDirectory&KnowledgeItem={lSecond}&Action=-1&FromTree=True");
		var lMap = Visitor("SiteMap.aspx");
		Assert.True(lMap.IndexOf("E5 second") < lMap.IndexOf("E5 page"), "the page moved up comes first");
		b.Post($"Admin/Knowledge/MoveKnowledge.aspx?PageMode=MoveKnowledge&KnowledgeDirectory=Knowledge&KnowledgeItem={lItem}&FromTree=True", ("radioKnowledgeItem", $"PageDirectory:{lSecond}"));
		Assert.Contains("E5 item", b.Post("Admin/Knowledge/RetrieveKnowledgeTree.aspx?EditTool=True&KnowledgeTreeScenario=Show", ("dir", $"Knowledge:{lSecond}/")));
		// Approval: the item waits until it is approved.
		var lWaiting = b.Get("Admin/Knowledge/QueryKnowledgeApprove.aspx?PageMode=QueryKnowledgeApprove&ApproveQueryFlag=0");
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
		b.Get(Regex.Match(b.Get($"GetKnowledge/zh-cn/{lOverview}.aspx"), "window.location=\"/([^\"]*SetPageDirectoryContentOutlineMode[^\"]*)\"").Groups[1].Value + "true");
		Assert.Contains("class='Outline SubDirectoryOutline' ><a href='/GetKnowledge/zh-cn/v", PublicPage(lOverview));
		Assert.Contains("E6 page</a></p>", PublicPage(lOverview));
	}
}
