/*
 * Integration tests that drive the running portal as an administrator through a Browser, post the
 * admin theme, element, option and tool forms, then check the result where the site shows it: the
 * generated stylesheet, the public home page, files under Writable or the site folder on disk.
 * SaveOption and AddTheme build the field sets those forms read, and StyleSheet fetches the client
 * stylesheet that most option and theme checks read. The "site" collection makes xUnit run these
 * tests one after another against one shared site, so saved options, themes and the active theme
 * carry over from test to test.
 */
using Xunit;

namespace Portal.Tests;

/// <summary>Admin themes, design elements, options and tools, each seen afterwards where it changes the site.</summary>
[Collection("site")]
public class ThemeOptionToolTests
{
	/// <summary>
	/// Posts one option: hiddenOptionKey names the key, and the value goes in a field named after
	/// it, so key PageBackgroundColor with #123456 sends textPageBackgroundColor=#123456 with the
	/// multi-culture flag off; the response body is returned.
	/// </summary>
	static string SaveOption(Browser b, string pCat, string pKey, string pValue) => b.Post($"Admin/Option/SaveOption.aspx?PageMode=Save&Cat={pCat}&CatTitle={pCat}",
		("hiddenOptionKey", pKey), ("text" + pKey, pValue), ("hiddenMultiCulture" + pKey, "false"), ("submitSave", "1"));

	/// <summary>Adds a theme through the theme page's form, posting the listed themes' names back unchanged.</summary>
	static void AddTheme(Browser b, string pName)
	{
		// Captures X from every textNameX input on the page and sends it back as both textNameX
		// and textDescriptionX, so a page listing Default yields textNameDefault=Default and
		// textDescriptionDefault=Default, followed by the new theme's name, description and
		// submitAdd.
		var lFields = System.Text.RegularExpressions.Regex.Matches(b.Get("Admin/Theme/MaintainTheme.aspx"), "name='textName([0-9A-Za-z_]+)'").Select(m => m.Groups[1].Value)
			.SelectMany(n => new[] { ("textName" + n, n), ("textDescription" + n, n) }).Concat(new[] { ("textNewThemeName", pName), ("textNewThemeDescription", pName), ("submitAdd", "1") });
		// Sends fields only, with no file attached.
		b.Upload("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeSave", lFields.ToArray());
	}

	/// <summary>
	/// The generated stylesheet, where saved page options and an imported theme's colours end up.
	/// </summary>
	static string StyleSheet(Browser b) => b.Get("Writable/ClientImages/ClientStyleSheet.css");

	[Fact]
	public void I1_theme_saved_exported_imported_and_uploaded()
	{
		var b = Site.Admin();
		// Set before Blue is exported, so the colour can show which theme's settings are live.
		SaveOption(b, "Page", "PageBackgroundColor", "#123456");
		AddTheme(b, "Blue");
		Assert.Contains("ThemeName=Blue", b.Get("Admin/Theme/MaintainTheme.aspx"));
		// The export stores the current settings in Blue, and it also leaves
		// Writable/Theme/Blue.zip, which is downloaded below.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeExport&ThemeName=Blue");
		// Importing Default first shows that Blue's import, not the earlier save, brings the
		// colour back.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeImport&ThemeName=Default");
		Assert.DoesNotContain("#123456", StyleSheet(b));
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeImport&ThemeName=Blue");
		Assert.Contains("background-color:#123456", StyleSheet(b));

		var lPackage = b.Client.GetByteArrayAsync("Writable/Theme/Blue.zip").Result;
		// The package is uploaded under another file name, and the theme list then shows it as
		// Green, so the theme name follows the uploaded file name.
		b.Upload("Admin/Theme/UploadTheme.aspx?PageMode=PageUploadSubmit", new (string, string)[0], ("fileThemeUpload", "Green.zip", lPackage));
		Assert.Contains("<b>界面主题 - Green</b>", b.Get("Admin/Theme/MaintainTheme.aspx"));
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeImport&ThemeName=Default");
		// Resetting to Default before importing Green proves the colour comes from the uploaded
		// package's contents.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeImport&ThemeName=Green");
		Assert.Contains("background-color:#123456", StyleSheet(b));
		// The trailing & keeps a longer theme name that begins with Green from matching.
		Assert.Contains("ThemeImportConfirm&ThemeName=Green&", b.Get("Admin/Theme/ChooseTheme.aspx?GoToActiveTheme=true"));
	}

	[Fact]
	public void I1_theme_in_use_offers_no_delete()
	{
		var b = Site.Admin();
		AddTheme(b, "Spare");
		var lPage = b.Get("Admin/Theme/MaintainTheme.aspx");
		// The active theme is the one whose radio input is rendered checked before its bold label;
		// the name after " - " is captured.
		var lActive = System.Text.RegularExpressions.Regex.Match(lPage, "checked style='[^']*' /><b>[^<]* - ([0-9A-Za-z_]+)</b>").Groups[1].Value;
		// Without this guard a failed match would give an empty name, and the next check would
		// pass whatever the page held.
		Assert.NotEqual("", lActive);
		Assert.DoesNotContain($"ThemeDeleteConfirm&ThemeName={lActive}&", lPage);
		Assert.Contains("ThemeDeleteConfirm&ThemeName=Spare&", lPage);
	}

	[Fact]
	public void I1_theme_zipped_zip_deleted_and_theme_deleted()
	{
		var b = Site.Admin();
		AddTheme(b, "Packed");
		// ThemeZip writes Writable/Theme/Packed.zip; the following fetch checks it by HTTP status
		// rather than by content.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeZip&ThemeName=Packed");
		b.Get("Writable/Theme/Packed.zip");
		Assert.Equal(System.Net.HttpStatusCode.OK, b.LastStatus);
		// Deleting the zip must leave the theme itself, which ThemeDelete then removes from the
		// site folder on disk.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeZipDelete&ThemeName=Packed");
		b.Get("Writable/Theme/Packed.zip");
		Assert.Equal(System.Net.HttpStatusCode.NotFound, b.LastStatus);
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeDelete&ThemeName=Packed");
		Assert.False(Directory.Exists(Path.Combine(Site.Root, "run/test/site/Writable/Theme/Packed")));
	}

	[Fact]
	public void I1_theme_export_with_no_theme_name_keeps_the_themes()
	{
		var b = Site.Admin();
		// An empty ThemeName is posted; afterwards Default.zip must exist and Default must still
		// be listed.
		b.Get("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeExport&ThemeName=");
		Assert.True(File.Exists(Path.Combine(Site.Root, "run/test/site/Writable/Theme/Default.zip")));
		Assert.Contains("<b>界面主题 - Default</b>", b.Get("Admin/Theme/MaintainTheme.aspx"));
	}

	[Fact]
	public void I1_theme_list_saved_from_one_page_keeps_the_themes_of_other_pages()
	{
		var b = Site.Admin();
		AddTheme(b, "Kept");
		// Only Kept's fields are posted, as from a page listing that one theme, so Default being
		// listed afterwards shows that themes missing from the post are kept.
		b.Upload("Admin/Theme/MaintainTheme.aspx?PageMode=ThemeSave", new[] { ("textNameKept", "Kept"), ("textDescriptionKept", "Kept here"), ("submitSave", "1") });
		var lPage = b.Get("Admin/Theme/MaintainTheme.aspx");
		Assert.Matches("name='textDescriptionKept'[^>]*>Kept here<", lPage);
		Assert.Contains("<b>界面主题 - Default</b>", lPage);
	}

	[Fact]
	public void I2_design_elements_show_in_the_page_frame()
	{
		var b = Site.Admin();
		// Both logo file fields get the same picture.
		b.Upload("Admin/Element/AddElement.aspx?PageMode=Administer_Save&Element=Logo", new[] { ("submitSave", "1") }, ("fileLogo1", "logo.png", Site.Png), ("fileLogo2", "logo.png", Site.Png));
		b.Upload("Admin/GridLayout/AddGridLayout.aspx?PageMode=Administer_Save&Grid=PageTexture", new[] { ("checkPageTextureRepeatX", "on"), ("submitSave", "1") }, ("fileTexture", "texture.png", Site.Png));
		b.Upload("Admin/Element/AddTexture.aspx?PageMode=Administer_Save&Grid=BannerTexture", new[] { ("checkBannerTextureRepeatY", "on"), ("submitSave", "1") }, ("fileTexture", "banner.png", Site.Png));
		// A new browser that has not signed in sees the public page frame, not the admin view.
		var lHome = Site.NewBrowser().Get("");
		// The path is captured without its leading slash so the admin client can fetch it relative
		// to its base address.
		var lLogo = System.Text.RegularExpressions.Regex.Match(lHome, "<img src='/(Writable/ClientImages/Logo_[^']+)' id='imgLogo'").Groups[1].Value;
		Assert.NotEqual("", lLogo);
		Assert.Equal(Site.Png, b.Client.GetByteArrayAsync(lLogo).Result);
		var lCss = StyleSheet(b);
		// The two texture rules differ in spacing after background-repeat, and each assertion
		// matches its text exactly.
		Assert.Contains("background-image:url(/Writable/ClientImages/PageTexture.png);background-repeat:repeat-x;", lCss);
		Assert.Contains("background-image:url(/Writable/ClientImages/BannerTexture.png);background-repeat: repeat-y;", lCss);
		var lTab = b.Post("Admin/DesignAssistant/DesignAssistantTab.aspx?PageMode=DesignAssistant_Generate", ("hiddenTabCount", "2"), ("textTabTitle0", "Alpha"), ("textTabTitle1", "Beta"), ("textTabContent0", "First pane"));
		// The toggle function carries a hex suffix, so a pattern is used; index 1 is the second
		// tab, Beta.
		Assert.Matches("onclick='javascript:TabToggle_[0-9a-f]+\\(1\\);'>Beta</td>", lTab);
	}

	[Fact]
	public void I2_banner_layers_moved_keep_their_pictures()
	{
		var b = Site.Admin();
		// Layer files are this prefix plus the layer number and the picture's own extension, such
		// as 1.jpg.
		var lDisk = Path.Combine(Site.Root, "run/test/site/Writable/ClientImages/Banner_zh-CN_");
		byte[] lJpg = { 255, 216, 255, 224 };
		// The banner form's save: a picture for the zh-CN layer given, then the layer command the layer's menu links to.
		void Banner(int pLayer, string pCommand, string pFile, byte[] pData) =>
			b.Upload($"Admin/Element/AddElement.aspx?PageMode=Administer_Save&Element=Banner&MainDirectoryName=&BannerLayer2Save=zh-CN%3a{pLayer}%2cen-US%3a1&BannerLayerCommand={pCommand}",
				new[] { ("submitSave", "1") }, ("fileBannerzh-CN", pFile, pData), ("fileBanneren-US", "none.png", new byte[0]));
		// Layer 1 gets the PNG, then a layer is added after it.
		Banner(1, "AddAfter%3azh-CN%3a1", "one.png", Site.Png);
		Banner(2, "", "two.jpg", lJpg);
		// Moving layer 2 up swaps the files: the JPEG becomes 1.jpg and the PNG becomes 2.png, so
		// each extension stays with its picture.
		Banner(2, "OrderUp%3azh-CN%3a2", "none.png", new byte[0]);
		Assert.Equal(lJpg, File.ReadAllBytes(lDisk + "1.jpg"));
		Assert.Equal(Site.Png, File.ReadAllBytes(lDisk + "2.png"));
		// Moving layer 1 down swaps them back.
		Banner(1, "OrderDown%3azh-CN%3a1", "none.png", new byte[0]);
		Assert.Equal(Site.Png, File.ReadAllBytes(lDisk + "1.png"));
		Assert.Equal(lJpg, File.ReadAllBytes(lDisk + "2.jpg"));
		Banner(2, "Delete%3azh-CN%3a2", "none.png", new byte[0]);
	}

	[Fact]
	public void I3_saved_option_is_what_the_site_reads_next()
	{
		var b = Site.Admin();
		SaveOption(b, "Page", "WorkPlaceBorderColor", "#abcdef");
		// The option form must show the saved value, and the stylesheet must contain it.
		Assert.Contains("value='#abcdef'", b.Get("Admin/Option/SaveOption.aspx?Cat=Page&CatTitle=Page"));
		Assert.Contains("#abcdef", StyleSheet(b));
		// The grid settings are posted with an empty Grid and no submitSave field.
		b.Upload("Admin/GridLayout/AddGridLayout.aspx?PageMode=Administer_Save&Grid=", new[] { ("checkPageTextureRepeatY", "on"), ("radioPageTexturePositionX", "center"), ("radioPageTexturePositionY", "top"), ("textPageTextureOpacity", "40") });
		// (?s) lets .+ run across lines; the checked RepeatY box, the checked centre position and
		// opacity 40 must appear in that order.
		Assert.Matches("(?s)RepeatY' +checked.+PositionXCenter[^>]+checked.+Opacity'[^>]+value='40'", b.Get("Admin/GridLayout/AddGridLayout.aspx"));
		// 我的 CSS posts the check flag its form carries: a rule reaches mycss.css, one that clashes is refused.
		var lFlag = ("hiddenOptionValidationMyCss", System.Text.RegularExpressions.Regex.Match(b.Get("Admin/Option/SaveOption.aspx?Cat=Page&CatTitle=Page"), "ValidationMyCss' value='(\\w*)'").Groups[1].Value);
		string MyCss(string pCss) => b.Post("Admin/Option/SaveOption.aspx?PageMode=Save&Cat=Page&CatTitle=Page", ("hiddenOptionKey", "MyCss"), ("textMyCss", pCss), ("hiddenMultiCultureMyCss", "false"), lFlag, ("submitSave", "1"));
		MyCss(".i3{color:red}");
		// The refused body rule must not push out the rule saved just before it.
		Assert.Contains("冲突", MyCss("body{color:red}"));
		Assert.Contains(".i3{color:red}", b.Get("Writable/ClientImages/mycss.css"));
	}

	[Fact]
	public void I3_grid_opacity_reads_back_as_saved()
	{
		var b = Site.Admin();
		// Here the grid is named, unlike the earlier save with Grid left empty.
		b.Upload("Admin/GridLayout/AddGridLayout.aspx?PageMode=Administer_Save&Grid=PageTexture", new[] { ("textPageTextureOpacity", "57"), ("submitSave", "1") });
		Assert.Matches("Opacity'[^>]+value='57'", b.Get("Admin/GridLayout/AddGridLayout.aspx"));
	}

	[Fact]
	public void I4_search_engine_and_analytics_codes_show_on_public_pages()
	{
		var b = Site.Admin();
		// Each verification code is saved through its own form field.
		b.Post("Admin/Tools/SearchEngineAssistance.aspx?PageMode=PageSaveSubmit", ("textGoogleVerification", "gv-7f3a"), ("textYahooVerification", "yv-1"));
		b.Post("Admin/Tools/GoogleAnalyticsAssistance.aspx?PageMode=PageSaveSubmit", ("textGoogleAnalyticsCode", "<script>var gaId='UA-4242';</script>"));
		// The codes must appear on the public page for a browser that has not signed in; the
		// analytics script must come through unescaped.
		var lHome = Site.NewBrowser().Get("");
		Assert.Contains("<meta name=\"google-site-verification\" content=\"gv-7f3a\" />", lHome);
		Assert.Contains("<script>var gaId='UA-4242';</script>", lHome);
		// Opening the site map tool page produces sitemap.xml, which is then read from the site
		// root.
		Assert.Contains("sitemap.xml", b.Get("Admin/Tools/SearchEngineAssistanceSiteMap.aspx"));
		var lMap = b.Get("sitemap.xml");
		Assert.Contains("<urlset", lMap);
		Assert.Contains("pHome.aspx", lMap);
	}

	[Fact]
	public void I4_sitemap_gives_each_page_its_own_address()
	{
		var b = Site.Admin();
		// The tool page is visited first so the site map is written before it is read.
		b.Get("Admin/Tools/SearchEngineAssistanceSiteMap.aspx");
		// The home page's address must include its own folder and culture segment, not just the
		// page name.
		Assert.Contains("/GetKnowledge/zh-cn/pHome.aspx</loc>", b.Get("sitemap.xml"));
	}
}
