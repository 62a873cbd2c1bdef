/*
 * Drives the admin resource pages as the administrator and checks each result in the returned HTML
 * and on disk, under the test run's Writable/Resource folder. Url builds the page and its
 * PageMode, and In and Item add the directory kind, the escaped parent path and the item name.
 * Send turns name, file and data triples into a multipart post. Serve starts a small local HTTP
 * server for the pages that fetch remote addresses. All tests share one site and one folder, so
 * each uses file names of its own.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>Admin resources (uploaded files): upload, manage, approve, use in content and synchronise, driven as the administrator.</summary>
[Collection("site")]
public class ResourceTests
{
	/// <summary>
	/// The site-relative folder that every resource path starts from; Disk is the same folder on
	/// the file system.
	/// </summary>
	const string Parent = "/Writable/Resource/";
	static readonly string Disk = Path.Combine(Site.Root, "run/test/site/Writable/Resource/");

	/// <summary>A multipart post as a browser's file form sends it; a field with a file name is a file.</summary>
	static string Send(Browser b, string pUrl, params (string Name, string File, byte[] Data)[] pFields) =>
		b.Upload(pUrl, pFields.Where(f => f.File == null).Select(f => (f.Name, Encoding.UTF8.GetString(f.Data))).ToArray(), pFields.Where(f => f.File != null).ToArray());

	/// <summary>
	/// UTF-8 bytes, used both for plain field values and for file contents.
	/// </summary>
	static byte[] T(string s) => Encoding.UTF8.GetBytes(s);

	/// <summary>
	/// Url("AddResource", "Save", q) gives "Admin/Resource/AddResource.aspx?PageMode=Save&amp;" +
	/// q; an empty query leaves a trailing "&amp;".
	/// </summary>
	static string Url(string pPage, string pMode, string pQuery) => $"Admin/Resource/{pPage}.aspx?PageMode={pMode}&{pQuery}";

	/// <summary>
	/// The file's contents are "content of " + its name, so G1 can compare the bytes on disk; title
	/// and tag go as plain fields.
	/// </summary>
	static string AddFile(Browser b, string pName, string pTitle, string pTag, string pFolder = Parent) =>
		Send(b, Url("AddResource", "Save", In("File", pFolder)),
			("fileResource", pName, T("content of " + pName)), ("textTitle", null, T(pTitle)), ("textTag", null, T(pTag)), ("submitSaveAndReturn", null, T("1")));

	/// <summary>
	/// The folder path is escaped: "/Writable/Resource/" becomes "%2FWritable%2FResource%2F".
	/// </summary>
	static string In(string pDirectory, string pFolder = Parent) => $"ResourceDirectory={pDirectory}&ParentPath={Uri.EscapeDataString(pFolder)}";

	/// <summary>
	/// ResourceItem is appended unescaped, so the names used here are plain ones such as "g2b.txt".
	/// </summary>
	static string Item(string pName, string pFolder = Parent, string pDirectory = "File") => In(pDirectory, pFolder) + "&ResourceItem=" + pName;

	/// <summary>A tiny HTTP server on 127.0.0.1 for the addresses the code fetches: /p.png is an image, anything else text with the query it was asked.</summary>
	static string Serve(int pPort = 0)
	{
		var lListener = new HttpListener();
		// With no port given, a random one from 30000 to 39999 is used.
		var lPort = pPort > 0 ? pPort : new Random().Next(30000, 40000);
		lListener.Prefixes.Add($"http://127.0.0.1:{lPort}/");
		lListener.Start();
		// The loop runs on a pool thread for the rest of the run; the listener is never stopped,
		// so GetContext keeps waiting for the next request.
		Task.Run(() =>
		{
			while (lListener.IsListening)
			{
				var c = lListener.GetContext();
				// Only the path decides the answer. A path ending in .png gets Site.Png and
				// anything else gets text that echoes the query, so "n.txt?x=.png" still gets
				// text.
				var lImage = c.Request.Url.AbsolutePath.EndsWith(".png");
				var lBody = lImage ? Site.Png : T("not an image" + c.Request.Url.Query);
				c.Response.ContentType = lImage ? "image/png" : "text/plain";
				c.Response.OutputStream.Write(lBody);
				c.Response.Close();
			}
		});
		return $"http://127.0.0.1:{lPort}/";
	}

	[Fact]
	public void G1_Upload()
	{
		var b = Site.Admin();
		// The add form in New mode must carry the file input.
		Assert.Contains("fileResource", b.Get(Url("AddResource", "New", In("File"))));
		AddFile(b, "g1.txt", "G1 title", "g1tag");
		// The bytes on disk must be exactly those that AddFile sent.
		Assert.Equal("content of g1.txt", File.ReadAllText(Disk + "g1.txt"));
		Assert.Contains("G1 title", b.Get(Url("ModifyResource", "File", Item("g1.txt"))));

		// The editor's uploader posts the sign-in ticket as a form field.
		var lTicket = T(b.Cookies.GetCookies(new Uri(Site.BaseUrl))["AuthenticationTicket"].Value);
		var lFile = Send(b, "Admin/Resource/UEditorFileUpload.aspx", ("AuthenticationTicket", null, lTicket), ("fileRandomResource", "g1file.txt", T("x")));
		// The random upload lands in _Random_ under a folder of digits and dashes, keeps its file
		// name and reports SUCCESS.
		Assert.Matches(@"'url':'/Writable/Resource/_Random_/[-0-9]+/g1file\.txt'.*'state':'SUCCESS'", lFile);
		Assert.Contains("'title':'pic'", Send(b, "Admin/Resource/UEditorImageUpload.aspx", ("fileRandomResource", "g1pic.png", Site.Png), ("pictitle", null, T("pic"))));
		Assert.Contains("g1pic.png", b.Get("Admin/Resource/UEditorImageManager.aspx?action=get"));

		var lServer = Serve();
		// The page fetches p.png from the local server and saves it. Its reply gives the saved
		// site path, which is joined to the run's site folder to compare the bytes with Site.Png.
		var lRemote = b.Post("Admin/Resource/UEditorGetRemoteImage.aspx", ("upfile", lServer + "p.png"));
		var lSaved = Regex.Match(lRemote, @"url:'(/[^']+\.png)'").Groups[1].Value;
		Assert.Equal(Site.Png, File.ReadAllBytes(Path.Combine(Site.Root, "run/test/site" + lSaved)));

		// The video search goes to the address web.config names, here a server on this machine.
		Serve(int.Parse(Site.MovieSearchPort));
		Assert.Contains("&kw=zebra&", b.Get("Admin/Resource/UEditorGetMovie.aspx?searchKey=zebra&videoType=5"));
	}

	[Fact]
	public void G1_UploadErrors()
	{
		var b = Site.Admin();
		// No file chosen: nothing is saved.
		Send(b, Url("AddResource", "Save", In("File")), ("textTitle", null, T("none")), ("submitSaveAndReturn", null, T("1")));
		Assert.False(File.Exists(Disk + "none"));
		var lTicket = T(b.Cookies.GetCookies(new Uri(Site.BaseUrl))["AuthenticationTicket"].Value);
		// Only the ticket and no file: the reply's url is empty.
		Assert.Contains("'url':''", Send(b, "Admin/Resource/UEditorFileUpload.aspx", ("AuthenticationTicket", null, lTicket)));
		// Remote files of a type it refuses.
		var lServer = Serve();
		// An address whose path is not an image gets one refusal. A .png only in the query passes
		// the name check, but the server answers with text, which gets the other refusal.
		Assert.Contains("not a image url!", b.Post("Admin/Resource/UEditorGetRemoteImage.aspx", ("upfile", lServer + "n.txt")));
		Assert.Contains("not a real image!", b.Post("Admin/Resource/UEditorGetRemoteImage.aspx", ("upfile", lServer + "n.txt?x=.png")));
	}

	[Fact]
	public void G2_Manage()
	{
		var b = Site.Admin();
		// The preview image goes to _preview_; it is deleted further down.
		Send(b, Url("AddResource", "Save", In("File")),
			("fileResource", "g2.txt", T("g2")), ("fileResourcePreviewImage", "g2.png", Site.Png), ("textTitle", null, T("G2")), ("textTag", null, T("g2tag")), ("submitSaveAndReturn", null, T("1")));
		// Folder mode with only a name makes a subfolder.
		Send(b, Url("AddResource", "Save", In("Folder")), ("textName", null, T("g2dir")), ("submitSaveAndReturn", null, T("1")));
		Assert.True(Directory.Exists(Disk + "g2dir"));
		// The tree in edit mode lists the file by its site path and links its items with
		// PageMode=Dilalogue.
		var lTree = b.Post("Admin/Resource/RetrieveResourceTree.aspx?EditTool=true", ("dir", Parent));
		Assert.Contains("rel=\"/Writable/Resource/g2.txt\"", lTree);
		Assert.Contains("PageMode=Dilalogue", lTree);

		// Rename, then a rename onto a name that exists.
		Send(b, Url("ModifyResource", "Modify", Item("g2.txt")), ("textName", null, T("g2b.txt")), ("textTitle", null, T("G2 renamed")), ("textTag", null, T("g2tag")), ("submitModifyAndReturn", null, T("1")));
		Assert.True(File.Exists(Disk + "g2b.txt") && !File.Exists(Disk + "g2.txt"));
		// A file written straight to disk takes the new name, so the rename must be refused with
		// the page's message.
		File.WriteAllText(Disk + "g2c.txt", "taken");
		Assert.Contains("新文件名已经被别的文件使用", Send(b, Url("ModifyResource", "Modify", Item("g2b.txt")), ("textName", null, T("g2c.txt")), ("submitModifyAndReturn", null, T("1"))));
		// A folder made on disk takes the folder's new name in the same way.
		Directory.CreateDirectory(Disk + "g2taken");
		Assert.Contains("Folder Exists", Send(b, Url("ModifyResource", "Modify", Item("g2dir", Parent, "Folder")), ("textName", null, T("g2taken")), ("submitModifyAndReturn", null, T("1"))));

		// Search by file name and by tag, through the search page's own form, finds it with its new name.
		var lSearch = "Admin/Resource/" + Regex.Match(b.Get("Admin/Resource/SearchResource.aspx"), "action='(SearchResource.aspx[^'#]*)").Groups[1].Value;
		Assert.Contains("g2b.txt", Send(b, lSearch, ("textResourceKeyword", null, T("g2b")), ("radioResourceSearchType", null, T("FileName")), ("hiddenSearchDirectory", null, T(Parent)), ("checkIncludeSubdirectory", null, T("on"))));
		Assert.Contains("g2b.txt", Send(b, lSearch, ("textResourceKeyword", null, T("g2tag")), ("radioResourceSearchType", null, T("Tag")), ("hiddenSearchDirectory", null, T(Parent)), ("checkIncludeSubdirectory", null, T("on"))));

		// Move the file into the folder, the folder into another, then copy the file back: the rows follow.
		b.Post(Url("MoveResource", "Move", Item("g2b.txt")), ("radioResourceItem", Parent + "g2dir/"));
		b.Post(Url("MoveResource", "Move", Item("g2dir", Parent, "Folder")), ("radioResourceItem", Parent + "g2taken/"));
		var lDir = Item("g2b.txt", Parent + "g2taken/g2dir/");
		Assert.Contains("G2 renamed", b.Get(Url("ModifyResource", "File", lDir)));
		// checkClone makes this move a copy: the file stays where it was, and a second one with
		// the same title appears at the top.
		b.Post(Url("MoveResource", "Move", lDir), ("radioResourceItem", Parent), ("checkClone", "on"));
		Assert.True(File.Exists(Disk + "g2taken/g2dir/g2b.txt"));
		Assert.Contains("G2 renamed", b.Get(Url("ModifyResource", "File", Item("g2b.txt"))));

		// Delete the copy's preview image, then the copy through the tree's confirmation.
		var lPreview = Directory.GetFiles(Disk + "_preview_", "g2b.txt*").Single();
		b.Get(Url("DeleteResourcePreview", "Delete", "RedirectBack=ShowResourceTree.aspx&ResourcePreviewImagePath=" + Uri.EscapeDataString(Parent + "_preview_/" + Path.GetFileName(lPreview))));
		Assert.False(File.Exists(lPreview));
		var lConfirm = b.Get(Url("ShowResourceTree", "Dilalogue", Item("g2b.txt")));
		// The confirm page's delete link is HTML-encoded in the markup, so it is decoded before it
		// is followed.
		var lDelete = Regex.Match(lConfirm, "href='(ShowResourceTree.aspx[^']*PageMode=Delete[^']*)'").Groups[1].Value;
		b.Get("Admin/Resource/" + WebUtility.HtmlDecode(lDelete));
		Assert.False(File.Exists(Disk + "g2b.txt"));
	}

	[Fact]
	public void G2_RenameFolder()
	{
		var b = Site.Admin();
		Send(b, Url("AddResource", "Save", In("Folder")), ("textName", null, T("g2r")), ("submitSaveAndReturn", null, T("1")));
		AddFile(b, "g2r.txt", "G2r title", "", Parent + "g2r/");
		// Only the folder is renamed; the file's title must then be found under the new folder
		// path.
		Send(b, Url("ModifyResource", "Modify", Item("g2r", Parent, "Folder")), ("textName", null, T("g2s")), ("submitModifyAndReturn", null, T("1")));
		// The file's row follows it into the renamed folder.
		Assert.Contains("G2r title", b.Get(Url("ModifyResource", "File", Item("g2r.txt", Parent + "g2s/"))));
	}

	[Fact]
	public void G2_RenameIntoNewFolder()
	{
		var b = Site.Admin();
		Send(b, Url("AddResource", "Save", In("File")),
			("fileResource", "g2n.txt", T("g2n")), ("fileResourcePreviewImage", "g2n.png", Site.Png), ("textTitle", null, T("G2n")), ("textTag", null, T("")), ("submitSaveAndReturn", null, T("1")));
		// A new name in a folder that isn't there yet: the file, its preview image and its row all go there.
		Send(b, Url("ModifyResource", "Modify", Item("g2n.txt")), ("textName", null, T("g2new/g2n.txt")), ("textTitle", null, T("G2n moved")), ("textTag", null, T("")), ("submitModifyAndReturn", null, T("1")));
		Assert.True(File.Exists(Disk + "g2new/g2n.txt") && !File.Exists(Disk + "g2n.txt"));
		// The preview image moves to that folder's own _preview_.
		Assert.Single(Directory.GetFiles(Disk + "g2new/_preview_", "g2n.txt*"));
		Assert.Contains("G2n moved", b.Get(Url("ModifyResource", "File", Item("g2n.txt", Parent + "g2new/"))));
	}

	[Fact]
	public void G3_Approve()
	{
		var b = Site.Admin();
		AddFile(b, "g3.txt", "G3 title", "");
		var lName = "Name=" + Uri.EscapeDataString(Parent + "g3.txt");
		// The item is in list 0 before the approval and in list 2 after it.
		Assert.Contains("G3 title", b.Get(Url("QueryResourceApprove", "GoQueryResourceApprove", "ApproveQueryFlag=0")));
		Assert.Contains("G3 title", b.Get(Url("ApproveResource", "View", lName)));
		// No move target chosen: the file and its row stay where they are.
		b.Post(Url("ApproveResource", "Save", lName), ("checkApproved", "on"), ("textApproveMessage", "fine g3"), ("textScore", "4"));
		Assert.True(File.Exists(Disk + "g3.txt"));
		Assert.DoesNotContain("G3 title", b.Get(Url("QueryResourceApprove", "GoQueryResourceApprove", "ApproveQueryFlag=0")));
		Assert.Contains("G3 title", b.Get(Url("QueryResourceApprove", "GoQueryResourceApprove", "ApproveQueryFlag=2")));
		Assert.Contains("fine g3", b.Get(Url("ApproveResource", "View", lName)));
	}

	[Fact]
	public void G4_UseInContent()
	{
		var b = Site.Admin();
		// Random resources are saved under _Random_/<day>; the day folder is read back from the
		// list's link.
		Send(b, Url("ShowRandomResource", "BusinessLogicSave", ""), ("fileRandomResource", "g4.txt", T("g4")), ("textTag", null, T("g4")));
		var lList = b.Get(Url("ShowRandomResource", "UserInterFace", ""));
		// The list's box stands in a cell of its own, where a height of 100% is the list's (in the page's cell it was 0 px).
		Assert.Contains("<td><div style='height:100%;overflow:auto;'>", lList);
		// The & in the link may be HTML-encoded, hence the optional amp;.
		var lDay = Regex.Match(lList, "RandomResourceDirectory=([-0-9]+)&(amp;)?RandomResourceName=g4.txt").Groups[1].Value;
		Assert.True(File.Exists(Disk + "_Random_/" + lDay + "/g4.txt"));
		b.Get(Url("DeleteRandomResource", "Delete", $"RandomResourceDirectory={lDay}&RandomResourceName=g4.txt&RedirectBack=ShowRandomResource.aspx"));
		Assert.False(File.Exists(Disk + "_Random_/" + lDay + "/g4.txt"));

		// The expected code for top-N 3. The pickup page, sent no textTopN, gives 4 in its place.
		const string lCode = "[%rf(g4)(3):d():o(dd):r():s(120,120):m(30,30):b(1,#888888,#ff8888):ns(#888888,#888888):t(#888888,#ff8888)%]";
		Assert.Contains(lCode, b.Post(Url("ReferenceResource", "GenerateResourceReference", ""), ("textResourceKeyword", "g4"), ("radioResourceSearchType", "FileName"), ("radioResourceItem", Parent), ("textTopN", "3")));
		Assert.Contains(lCode.Replace("(3)", "(4)"), b.Post("Admin/PickupReference.aspx?PageMode=Generate&ReferenceCategory=Resource", ("textResourceKeyword", "g4"), ("radioResourceSearchType", "FileName"), ("radioResourceItem", Parent)));

		// A file put in ClientImages by hand; DeleteMaterial must answer the word success and
		// remove it.
		var lMaterial = Path.Combine(Site.Root, "run/test/site/Writable/ClientImages/g4.gif");
		Directory.CreateDirectory(Path.GetDirectoryName(lMaterial));
		File.WriteAllBytes(lMaterial, Site.Png);
		Assert.Equal("success", b.Get("Admin/DeleteMaterial.aspx?MaterialName=g4.gif"));
		Assert.False(File.Exists(lMaterial));
	}

	[Fact]
	public void G4_RandomUploadSameName()
	{
		var b = Site.Admin();
		var lTicket = T(b.Cookies.GetCookies(new Uri(Site.BaseUrl))["AuthenticationTicket"].Value);
		// Up returns the url that the uploader reports for the file it posted.
		string Up(string pBody) => Regex.Match(Send(b, "Admin/Resource/UEditorFileUpload.aspx", ("AuthenticationTicket", null, lTicket), ("fileRandomResource", "g4same.txt", T(pBody))), "'url':'([^']+)'").Groups[1].Value;
		// A second file of the same name on the same day is kept beside the first, each link to its own file.
		var lFirst = Up("first");
		var lSecond = Up("second");
		Assert.NotEqual(lFirst, lSecond);
		Assert.Equal("first", File.ReadAllText(Path.Combine(Site.Root, "run/test/site" + lFirst)));
		Assert.Equal("second", File.ReadAllText(Path.Combine(Site.Root, "run/test/site" + lSecond)));
	}

	[Fact]
	public void G5_Sync()
	{
		var b = Site.Admin();
		Directory.CreateDirectory(Disk + "g5");
		File.WriteAllText(Disk + "g5/g5.txt", "g5");
		var lFull = Path.GetFullPath(Disk + "g5/g5.txt");
		var lPage = Url("SyncResource", "None", "ResourceItem=" + Uri.EscapeDataString(Parent + "g5/"));
		// In None mode the page lists the new disk file by its full path.
		Assert.Contains(lFull, b.Get(lPage));
		// The page's script reads the answer word alone.
		string Sync(string pMode, string pItem) => b.Get(Url("SyncResource", pMode, "ResourceItem=" + Uri.EscapeDataString(pItem)));
		// The first sync answers ok and the row then lists by site path; a second sync for the
		// same file answers dim.
		Assert.Equal("ok", Sync("ResourceSyncDatabase", lFull));
		Assert.Equal("dim", Sync("ResourceSyncDatabase", lFull));
		Assert.Contains(Parent + "g5/g5.txt", b.Get(lPage));
		// With the disk file gone, syncing the database against disk answers orphan, and the row
		// leaves the listing.
		File.Delete(lFull);
		Assert.Equal("orphan", Sync("DatabaseSyncResource", Parent + "g5/g5.txt"));
		Assert.DoesNotContain(Parent + "g5/g5.txt", b.Get(lPage));
		// With no ResourceItem given, the page must not list web.config.
		Assert.DoesNotContain("web.config", b.Get("Admin/Resource/SyncResource.aspx"));
	}
}
