/*
 * Drives the forum pages over HTTP against the one site that the whole collection shares, and
 * checks each result by searching the HTML that comes back. The administrator adds boards through
 * the community form, and members register and sign in through Site. Members then post, read,
 * change, delete, move and mark topics. AddBoard yields a board ID that NewTopic, TaskList and the
 * page URLs take. NewTopic learns its topic's ID only by reading the task list afterwards, so a
 * title must be unique on its board. Unique names keep the tests apart inside the shared database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>The forum: boards made by the administrator, topics and follow-ups by members, moderation.</summary>
[Collection("site")]
public class ForumTests
{
	/// <summary>
	/// Suffix added to the culture-specific title fields, so "textCommunityTitle" becomes
	/// "textCommunityTitlezh-cn"; only this culture's title is filled in.
	/// </summary>
	const string C = "zh-cn";
	/// <summary>
	/// One counter for every test in the class; Unique raises it with Interlocked, so calls running
	/// in parallel never get the same number.
	/// </summary>
	static int mCount;

	/// <summary>
	/// The name is the prefix, then the counter, then the clock's ticks modulo 100000, with nothing
	/// between them: "fb", 3 and 4217 give "fb34217". The counter keeps names apart within one run.
	/// </summary>
	static string Unique(string pPrefix) => pPrefix + Interlocked.Increment(ref mCount) + DateTime.Now.Ticks % 100000;

	/// <summary>A new member registered through the register form, signed in.</summary>
	static Browser Member(string pName)
	{
		// Each member gets a browser of its own, so its cookies, and with them its sign-in, stay
		// apart from the administrator's and from other members'.
		var b = Site.NewBrowser();
		// Every member has the same password, and the email is built from the name; D7 looks for
		// that address on the profile page.
		Site.Register(b, pName, "Pass_word1", pName + "@example.com");
		Site.SignIn(b, pName, "Pass_word1");
		return b;
	}

	/// <summary>A community with one board, added by the administrator; returns the board's ID from the page the form returns to.</summary>
	static int AddBoard(Browser pAdmin, string pName, string pModerator = "")
	{
		// Posts with submitSaveAndReturn, so the site redirects to a page whose URL carries the
		// new ForumID. The board is public and is named after the community plus "f".
		pAdmin.Post("Admin/Community/AddCommunity.aspx?PageMode=AddCommunity&CommunityDirectory=Community&Parent=0&FromTree=False",
			("textCommunityName", pName), ("textCommunityTitle" + C, pName + " community"), ("checkCommunityPublic", "on"),
			("textForumName", pName + "f"), ("textForumTitle" + C, pName + " board"), ("checkForumPublic", "on"), ("textForumModerator", pModerator), ("submitSaveAndReturn", "1"));
		// LastUrl is the address after redirects were followed. When the form is refused, for
		// example because the name is in use, there is no ForumID in it and 0 comes back;
		// F1_Boards_NameInUseIsRefused relies on that.
		var m = Regex.Match(pAdmin.LastUrl.ToString(), @"ForumID=(\d+)");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	/// <summary>The ID of the community that AddBoard made, as the community tree links it.</summary>
	static string CommunityID(Browser pAdmin, string pName) =>
		Regex.Match(pAdmin.Post("Admin/Community/RetrieveCommunityTree.aspx", ("dir", "")), @"rel=""Forum:(\d+)/""\s*>" + pName + " community<").Groups[1].Value;

	/// <summary>
	/// Read through the browser it is given, so what it shows depends on who is signed in; D3 and
	/// D6 use a browser that never signed in.
	/// </summary>
	static string TaskList(Browser b, int pForumID) => b.Get($"Community/Forum/TaskList.aspx?ForumID={pForumID}");

	/// <summary>Posts a topic; returns its ID as the board's task list links it.</summary>
	static int NewTopic(Browser b, int pForumID, string pTitle, string pBody = "body text")
	{
		// The reply to the post is not read; the topic is looked for afterwards on the task list.
		b.Post($"Community/Forum/NewTopic.aspx?PageMode=DataModify&ForumID={pForumID}", ("textTitle", pTitle), ("textContent", pBody));
		// The title goes into the pattern unescaped, so only plain titles such as Unique's letters
		// and digits match literally. If the topic was not saved, no link matches and 0 comes
		// back.
		var m = Regex.Match(TaskList(b, pForumID), @"TopicID=(\d+)[^>]*>" + pTitle + "<");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	static string ShowTopic(Browser b, int pTopicID) => b.Get($"Community/Forum/ShowTopic.aspx?TopicID={pTopicID}");

	[Fact]
	public void F1_Boards()
	{
		var a = Site.Admin();
		var name = Unique("fb");
		var forum = AddBoard(a, name);
		// The menu name is built from the board's name, "<name>f" followed by "TaskList"; the same
		// URL is reread after the rename.
		var menu = $"Community/Forum/TaskList.aspx?ActivePageMenuName={name}fTaskList&ForumID={forum}";
		Assert.Contains(name + " board", a.Get(menu));
		// Only the board's fields are posted in Forum mode; the new title must then show on the
		// same task list.
		a.Post($"Admin/Community/ModifyCommunity.aspx?PageMode=ModifyCommunity&CommunityDirectory=Forum&CommunityItem={forum}",
			("textForumName", name + "f"), ("textForumTitle" + C, name + " renamed"), ("checkForumPublic", "on"), ("submitModifyAndReturn", "1"));
		Assert.Contains(name + " renamed", a.Get(menu));
		// The reference generated for the ticked board must hold the board's ID and the 5 that was
		// sent as textTopN.
		Assert.Contains($"[%f{forum}(5|1)", a.Post("Admin/Community/ReferenceCommunity.aspx?PageMode=Generate", ("radioCommunityItem", forum.ToString()), ("textTopN", "5")));
		var community = CommunityID(a, name);
		// An empty ID means the tree has no link to the community's title.
		Assert.NotEqual("", community);
		// The tree opens a community onto its own boards, also when a content main directory has the same id:
		// main directories or communities are added until the two ids meet.
		var (main, id, board) = (0, int.Parse(community), name + " renamed");
		// Each turn raises whichever ID is lower. A new main directory is added while main is
		// behind; otherwise a new community with its board replaces id, and board follows that
		// community's board title. For example, with main 0 and id 7, main directories are added
		// until one reaches or passes 7, then communities until id catches up. The cap of 100
		// turns ends the loop if the two never meet.
		for (var i = 0; main != id && i < 100; i++)
			if (main < id)
				main = Site.AddKnowledge(a, "AddKnowledge.aspx", "MainDirectory", 0, ("textMainDirectoryName", "m" + name + i), ("textMainDirectoryOverviewPageDirectoryName", "o" + name + i), Site.All("textMainDirectoryTitle", name + " main"));
			else
			{
				// A fresh name on every turn, so AddBoard is not refused for a name in use.
				var more = Unique("fb");
				AddBoard(a, more);
				(id, board) = (int.Parse(CommunityID(a, more)), more + " board");
			}
		// Opening "Forum:{id}/" must list that community's board, and not the content directory
		// that has the same id.
		Assert.Contains(">" + board + "<", a.Post("Admin/Community/RetrieveCommunityTree.aspx", ("dir", $"Forum:{id}/")));
		// The tree's delete opens the page in Modal mode: it asks, and its answer link deletes.
		var ask = a.Get($"Admin/Community/ShowCommunityTree.aspx?PageMode=Modal&CommunityDirectory=Community&CommunityItem={community}");
		// The delete link is taken from the modal page's markup and followed; it is relative to
		// Admin/Community/.
		a.Get("Admin/Community/" + Regex.Match(ask, "ShowCommunityTree.aspx[^']*PageMode=Delete[^']*").Value);
		// The community's title gone from the tree's top level shows that the delete ran.
		Assert.DoesNotContain(name + " community", a.Post("Admin/Community/RetrieveCommunityTree.aspx", ("dir", "")));
	}

	[Fact]
	public void F1_Boards_BannerHelpShows()
	{
		// The banner's map help is a hidden block whose Code span must show an area tag escaped as
		// text, not as markup.
		var page = Site.Admin().Get("Admin/Community/AddCommunity.aspx?CommunityDirectory=Community&Parent=0&FromTree=False");
		Assert.Matches(@"divBanner\w+MapDescription' style='display:none;'><span class='Code'>[^<]*&lt;area", page);
	}

	[Fact]
	public void F1_Boards_RenameKeepsEveryBannerLayer()
	{
		var a = Site.Admin();
		var name = Unique("fr");
		AddBoard(a, name);
		// The community's ID names the item in every modify URL below.
		var community = CommunityID(a, name);
		// A picture for each of two zh-CN banner layers, then a new name: both layers' files follow it.
		void Save(string pName, int pLayer, byte[] pBanner) =>
			a.Upload($"Admin/Community/ModifyCommunity.aspx?PageMode=ModifyCommunity&CommunityDirectory=Community&CommunityItem={community}&BannerLayer2Save=zh-CN%3a{pLayer}%2cen-US%3a1",
				new[] { ("textCommunityName", pName), ("textCommunityTitle" + C, name + " community"), ("checkCommunityPublic", "on"), ("submitModify", "1") }, Site.BannerFiles(pBanner));
		// BannerLayer2Save decodes to "zh-CN:{layer},en-US:1" and picks the layer that the banner
		// files go to; Site.BannerFiles puts a picture in the zh-CN banner input only. Two saves
		// put a PNG in zh-CN layers 1 and 2 under the old name. The third renames to name + "r"
		// with an empty banner, so any file under the new name was carried over, not uploaded.
		Save(name, 1, Site.Png);
		Save(name, 2, Site.Png);
		Save(name + "r", 1, new byte[0]);
		// Banner files are named Banner_{community name}_zh-CN_{layer}.png in the writable
		// ClientImages folder of the test run.
		var lDisk = Path.Combine(Site.Root, $"run/test/site/Writable/ClientImages/Banner_{name}r_zh-CN_");
		Assert.True(File.Exists(lDisk + "1.png"));
		Assert.True(File.Exists(lDisk + "2.png"));
	}

	[Fact]
	public void F1_Boards_NameInUseIsRefused()
	{
		var a = Site.Admin();
		var name = Unique("fu");
		// The first add must land on a URL with a ForumID. The second, with the same name, must
		// land on one without it and give 0.
		Assert.True(AddBoard(a, name) > 0);
		Assert.Equal(0, AddBoard(a, name));
	}

	[Fact]
	public void D1_QueryTopic()
	{
		var forum = AddBoard(Site.Admin(), Unique("fq"));
		var m = Member(Unique("mq"));
		var title = Unique("Needle");
		var topic = NewTopic(m, forum, title);
		Assert.True(topic > 0);
		// The keyword search must return the topic's title. A keyword that no title holds must
		// return a page without it.
		var found = m.Post($"Community/Forum/QueryTopic.aspx?PageMode=Query&ForumID={forum}", ("checkKeyword", "on"), ("textKeyword", title), ("selectKeywordFlag", "1"));
		Assert.Contains(title, found);
		Assert.DoesNotContain(title, m.Post($"Community/Forum/QueryTopic.aspx?PageMode=Query&ForumID={forum}", ("checkKeyword", "on"), ("textKeyword", "nothing-like-it"), ("selectKeywordFlag", "1")));
		// The administrator ticks the topic in the task list, confirms, and it is gone.
		var a = Site.Admin();
		// The topic ID is the ticked item and the title is the caption. The ForumID goes on both
		// the delete post and the confirm post.
		Site.DeleteFromQuery(a, "Community/Forum/TaskList.aspx", topic.ToString(), title, $"&ForumID={forum}");
		Assert.DoesNotContain(title, TaskList(a, forum));
	}

	[Fact]
	public void D2_ShowTopicAndReply()
	{
		var forum = AddBoard(Site.Admin(), Unique("fs"));
		var author = Member(Unique("ma"));
		// The body is read through a different member's browser, so a topic can be read by members
		// other than its author.
		var topic = NewTopic(author, forum, Unique("Read"), "first words");
		var other = Member(Unique("mr"));
		Assert.Contains("first words", ShowTopic(other, topic));
		// Posting PageMode=Save to the topic page adds a follow-up, and the page that comes back
		// shows it.
		var page = other.Post($"Community/Forum/ShowTopic.aspx?PageMode=Save&TopicID={topic}", ("textContent", "a reply here"));
		Assert.Contains("a reply here", page);
	}

	[Fact]
	public void D3_NewTopic()
	{
		var forum = AddBoard(Site.Admin(), Unique("fn"));
		var m = Member(Unique("mn"));
		var title = Unique("Fresh");
		Assert.True(NewTopic(m, forum, title) > 0);
		// A browser that never signed in sees the new title on the task list.
		Assert.Contains(title, TaskList(Site.NewBrowser(), forum));
	}

	[Fact]
	public void D3_NewTopic_EventAttributesAreDropped()
	{
		var forum = AddBoard(Site.Admin(), Unique("fj"));
		var m = Member(Unique("mj"));
		// The onclick and onmouseover attributes must be taken out while the tags, the class and
		// the text stay. The expected markup keeps the space that stood before each removed
		// attribute.
		var topic = NewTopic(m, forum, Unique("Attr"), "<p class=\"note\" onclick=\"toggle()\">plain words</p> <b onmouseover=\"hint()\">bold</b>");
		Assert.Contains("<p class=\"note\" >plain words</p> <b >bold</b>", ShowTopic(m, topic));
	}

	[Fact]
	public void D3_NewTopic_EmptyBodyIsRefused()
	{
		var forum = AddBoard(Site.Admin(), Unique("fe"));
		var m = Member(Unique("me"));
		// With an empty body no topic link appears, so NewTopic returns 0.
		Assert.Equal(0, NewTopic(m, forum, Unique("Empty"), ""));
	}

	[Fact]
	public void D4_ModifyTopicAndFollowUp()
	{
		var forum = AddBoard(Site.Admin(), Unique("fm"));
		var m = Member(Unique("mm"));
		var topic = NewTopic(m, forum, Unique("Old"));
		// Title and body are changed first. The reply posted next returns the topic page, which
		// must already show the new body.
		m.Post($"Community/Forum/ModifyTopic.aspx?PageMode=DataModify&TopicID={topic}", ("textTitle", "New title"), ("textContent", "new body"));
		var page = m.Post($"Community/Forum/ShowTopic.aspx?PageMode=Save&TopicID={topic}", ("textContent", "old reply"));
		Assert.Contains("new body", page);
		// The follow-up's ID comes from the first modify link on that page; this topic holds only
		// the one follow-up.
		var followUp = Regex.Match(page, @"ModifyFollowUp\.aspx[^']*FollowUpID=(\d+)").Groups[1].Value;
		m.Post($"Community/Forum/ModifyFollowUp.aspx?PageMode=DataModify&FollowUpID={followUp}", ("textContent", "new reply"));
		Assert.Contains("new reply", ShowTopic(m, topic));
	}

	[Fact]
	public void D4_ModifyTopic_OnlyAuthorOrModerator()
	{
		var forum = AddBoard(Site.Admin(), Unique("fo"));
		// The author's browser is made inline and not kept; only the topic ID is needed after
		// this.
		var topic = NewTopic(Member(Unique("mo")), forum, Unique("Mine"), "untouched");
		var stranger = Member(Unique("mx"));
		// A signed-in member who is not the author posts the modify form; the body must stay as it
		// was.
		stranger.Post($"Community/Forum/ModifyTopic.aspx?PageMode=DataModify&TopicID={topic}", ("textTitle", "Hijack"), ("textContent", "hijacked"));
		Assert.Contains("untouched", ShowTopic(stranger, topic));
		Assert.DoesNotContain("hijacked", ShowTopic(stranger, topic));
	}

	[Fact]
	public void D5_DeleteTopicAndFollowUp()
	{
		var forum = AddBoard(Site.Admin(), Unique("fd"));
		var m = Member(Unique("md"));
		var title = Unique("Gone");
		var topic = NewTopic(m, forum, title);
		var page = m.Post($"Community/Forum/ShowTopic.aspx?PageMode=Save&TopicID={topic}", ("textContent", "short lived"));
		// The new follow-up's ID is read from its delete link.
		var followUp = Regex.Match(page, @"DeleteFollowUp\.aspx[^']*FollowUpID=(\d+)").Groups[1].Value;
		// PageMode=DataSave deletes with a plain GET and no confirm step; the author then deletes
		// their own topic the same way.
		m.Get($"Community/Forum/DeleteFollowUp.aspx?PageMode=DataSave&FollowUpID={followUp}");
		Assert.DoesNotContain("short lived", ShowTopic(m, topic));
		m.Get($"Community/Forum/DeleteTopic.aspx?PageMode=DataSave&TopicID={topic}");
		Assert.DoesNotContain(title, TaskList(m, forum));
	}

	[Fact]
	public void D6_MoveAndSetStatus()
	{
		var a = Site.Admin();
		var from = AddBoard(a, Unique("ff"));
		var to = AddBoard(a, Unique("ft"));
		var m = Member(Unique("mv"));
		var title = Unique("Moving");
		var topic = NewTopic(m, from, title);
		// The administrator marks the topic Sticky; the task list then carries a StickyTopic
		// marker.
		a.Get($"Community/Forum/SetStatusTopic.aspx?TopicID={topic}&TopicStatus=Sticky");
		Assert.Contains("StickyTopic", TaskList(a, from));
		var form = a.Get($"Community/Forum/MoveTopic.aspx?TopicID={topic}&ForumID={from}");
		// The move form lists each board as a numbered hiddenForumID field. The number of the
		// field whose value is the target board's ID picks which checkForum box to tick.
		var index = Regex.Match(form, @"hiddenForumID(\d+)' value='" + to + "'").Groups[1].Value;
		// hiddenForumCount goes back as the form gave it, together with only the target's tick and
		// its ID.
		a.Post($"Community/Forum/MoveTopic.aspx?PageMode=DataMove&TopicID={topic}&ForumID={from}", ("hiddenForumCount", Regex.Match(form, @"hiddenForumCount' value='(\d+)'").Groups[1].Value), ("checkForum" + index, "on"), ("hiddenForumID" + index, to.ToString()));
		Assert.Contains(title, TaskList(a, to));
		Assert.DoesNotContain(title, TaskList(a, from));
	}

	[Fact]
	public void D6_Move_NoBoardTickedKeepsTopic()
	{
		var a = Site.Admin();
		var from = AddBoard(a, Unique("fk"));
		var title = Unique("Staying");
		var topic = NewTopic(Member(Unique("mk")), from, title);
		var form = a.Get($"Community/Forum/MoveTopic.aspx?TopicID={topic}&ForumID={from}");
		// Only the count is posted and no box is ticked, so the topic must stay on its board.
		a.Post($"Community/Forum/MoveTopic.aspx?PageMode=DataMove&TopicID={topic}&ForumID={from}", ("hiddenForumCount", Regex.Match(form, @"hiddenForumCount' value='(\d+)'").Groups[1].Value));
		Assert.Contains(title, TaskList(a, from));
	}

	[Fact]
	public void D6_TaskList_ShowsModerators()
	{
		var name = Unique("mb");
		// The member is registered first, so the name that is given as moderator exists.
		Member(name);
		var forum = AddBoard(Site.Admin(), Unique("fv"), name);
		// Even to a browser that is not signed in, the task list must link the moderator's profile
		// after a "Moderator" label.
		Assert.Matches("Moderator.*ShowUserProfile\\.aspx[^']*Name=" + name, TaskList(Site.NewBrowser(), forum));
	}

	[Fact]
	public void D6_SetStatus_OnlyModerator()
	{
		var forum = AddBoard(Site.Admin(), Unique("fx"));
		var m = Member(Unique("mt"));
		var topic = NewTopic(m, forum, Unique("Plain"));
		// The topic's author, who is no moderator, asks for Elite; the marker must not appear.
		m.Get($"Community/Forum/SetStatusTopic.aspx?TopicID={topic}&TopicStatus=Elite");
		Assert.DoesNotContain("EliteTopic", TaskList(m, forum));
	}

	[Fact]
	public void D7_ShowUserProfile()
	{
		var name = Unique("mp");
		var m = Member(name);
		// The profile page shows the email that Member registered, name + "@example.com".
		Assert.Contains(name + "@example.com", m.Get($"Community/Forum/ShowUserProfile.aspx?Name={name}"));
	}
}
