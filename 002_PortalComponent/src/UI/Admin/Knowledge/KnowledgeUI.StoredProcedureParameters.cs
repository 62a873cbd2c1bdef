/*
 * Reads the values an admin form has posted for the current HTTP request and turns them into one
 * save/query parameter table, copying the same values into the instance fields. The field
 * mKnowledgeDirectory picks which of four entry kinds the form describes, and only for the
 * Knowledge kind does pPageMode pick between reading edit fields and reading search keywords. Each
 * branch reads scalar inputs, then walks CommonHelper.Cultures to build per-culture lists that
 * stay index-aligned with mCulture, runs selected text lists through Translation, writes the
 * results back to the fields, and adds a branch-specific set of keys to the returned table.
 * Uploaded icons and banners are located by position in the request's file collection, in blocks
 * of one slot per culture.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;

namespace PortalComponent.UI.Admin.Knowledge
{
	public partial class KnowledgeUI : PortalComponentBase
	{
// ----------------------------------------------------------------------------------------------------------
		#region BuildStoredProcedureParameterValues(…) : …
		public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
		{
			// HttpContext.Current is only set while a request is being handled, so this method
			// must run inside a request; every later read goes through this request's Form, Files
			// or QueryString.
			HttpRequest httpRequest = HttpContext.Current.Request;

// The returned table only gets the keys added by the branch that runs, so callers see a different
// key set per entry kind and page mode, and an empty table if no branch adds anything.
PortalHashTable table = new PortalHashTable();
// Each temporary starts as a copy of its field, so any value a branch does not read keeps the
// field's current value. A branch only writes back the fields it has read, and the rest stay
// untouched.
int mSerialTemp = mSerial;
string mNameTemp = mName;
string mOverviewPageDirectoryNameTemp = mOverviewPageDirectoryName;
bool mSystemTemp = mSystem;
string mInActiveMainMenuIconMapTemp = mInActiveMainMenuIconMap;
string mActiveMainMenuIconMapTemp = mActiveMainMenuIconMap;
string mBannerMapTemp = mBannerMap;
string mBannerContentLayerTemp = mBannerContentLayer;
// One table per culture-dependent text input (icon maps, banner map, banner content layer), keyed
// by culture value. Each is later folded into a single string for its field and parameter.
Hashtable tableInActiveMainMenuIconMap = new Hashtable();
Hashtable tableActiveMainMenuIconMap = new Hashtable();
Hashtable tableBannerMap = new Hashtable();
Hashtable tableBannerContentLayer = new Hashtable();
int mPageSizeTemp = mPageSize;
bool mNewWindowTemp = mNewWindow;
bool mOverviewTemp = mOverview;
bool mFastAccessTemp = mFastAccess;
bool mHomeTemp = mHome;
int mRightIndentTemp = mRightIndent;
bool mjQueryTemp = mjQuery;
bool mLogoHideTemp = mLogoHide;
bool mMainMenuHideTemp = mMainMenuHide;
bool mBannerHideTemp = mBannerHide;
bool mBreadcrumbHideTemp = mBreadcrumbHide;
bool mPageMenuHideTemp = mPageMenuHide;
bool mPageBarHideTemp = mPageBarHide;
bool mCopyrightHideTemp = mCopyrightHide;
int mTypeTemp = mType;
int mPresentationTemp = mPresentation;
bool mJumpToContentTemp = mJumpToContent;
bool mShowTitleTemp = mShowTitle;
bool mShowAuthorTemp = mShowAuthor;
bool mShowUpdateTimeTemp = mShowUpdateTime;
bool mShowHitCountTemp = mShowHitCount;
bool mShowCommentsTemp = mShowComments;
bool mShowStaticUrlTemp = mShowStaticUrl;
bool mShowKnowledgeHtmlTemp = mShowKnowledgeHtml;
bool mShowRelativeTemp = mShowRelative;
DateTime mUpdateTimeTemp = mUpdateTime;
string mEditorTemp = mEditor;
string mDedicatedToTemp = mDedicatedTo;
string mCommentsPermissionTemp = mCommentsPermission;
bool mWizardTemp = mWizard;
ArrayList mWizardPreviousTitleTemp = mWizardPreviousTitle;
ArrayList mWizardNextTitleTemp = mWizardNextTitle;
ArrayList mSeoTitleTemp = mSeoTitle;
ArrayList mSeoDescriptionTemp = mSeoDescription;
ArrayList mSeoKeywordsTemp = mSeoKeywords;
ArrayList mKnowledgeTemplateTemp = mKnowledgeTemplate;
ArrayList mTitleTemp = mTitle;
ArrayList mDescriptionTemp = mDescription;
ArrayList mPageHeaderTemp = mPageHeader;
ArrayList mPageFooterTemp = mPageFooter;
ArrayList mUrlTemp = mUrl;
ArrayList mThisIsLinkTemp = mThisIsLink;
ArrayList mContentTemp = mContent;
ArrayList mTagTemp = mTag;
ArrayList mHiddenTemp = mHidden;
ArrayList mHiddenInNavigationOnlyTemp = mHiddenInNavigationOnly;
ArrayList mAbstractTemp = mAbstract;
ArrayList mCultureTemp = mCulture;
// These lists start empty rather than from the fields, because the image branches rebuild them
// fully with one entry per culture.
ArrayList mInActiveMainMenuIconTemp = new ArrayList();
ArrayList mActiveMainMenuIconTemp = new ArrayList();
ArrayList mBannerTemp = new ArrayList();
ArrayList mInActiveMainMenuIconNameTemp = new ArrayList();
ArrayList mActiveMainMenuIconNameTemp = new ArrayList();
ArrayList mBannerNameTemp = new ArrayList();
string mRedirectBackTemp = mRedirectBack;
string mPageDirectoryNameOldTemp = PageDirectoryNameOld;
string mKeywordTemp = mKeyword;
// Used only by the query and paging branches to build the string that carries the search keyword
// (and culture) into later requests.
StringBuilder mQueryPersistStringTemp = new StringBuilder("");
// The selector is the instance field, not a parameter, so it must be set before this call. The
// default label is grouped with MainDirectory, so any unlisted value is read as a main directory
// form.
switch (mKnowledgeDirectory)
{
    case KnowledgeDirectoryEnum.MainDirectory:
    default:
        // The banner layer state is set up once when blank. BannerLayerResolve below reads it per
        // culture to number each banner file name.
        if (BannerLayer2Save.Trim().Length == 0)
			BannerLayer2Save = CommonHelper.BannerLayerInitialization();
		// Input names here are prefixed "MainDirectory". The SubDirectory and PageDirectory
		// branches read the same kinds of values under their own prefixes, so the form and these
		// keys must match exactly.
		mSerialTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textMainDirectorySerial"]);
		mNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textMainDirectoryName"]).Trim();
		mOverviewPageDirectoryNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textMainDirectoryOverviewPageDirectoryName"]).Trim();
		// An HTML checkbox posts "on" when checked and is left out when unchecked. Comparing the
		// trimmed, lower-cased value to "on" therefore gives true only for a checked box, and any
		// other posted value counts as false.
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkMainDirectoryNewWindow"]).Trim().ToLower() == "on".Trim().ToLower())
			mNewWindowTemp = true;
		else
			mNewWindowTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkMainDirectorySystem"]).Trim().ToLower() == "on".Trim().ToLower())
			mSystemTemp = true;
		else
			mSystemTemp = false;
		// Uploads are matched by position, not by input name. With n cultures the collection is
		// read as three blocks of n slots: inactive icons at 0..n-1, active icons at n..2n-1,
		// banners at 2n..3n-1. The form must post its file inputs in that order.
		HttpFileCollection httpFileCollection = httpRequest.Files;
		// The culture order here sets the order of the file slots and of every per-culture list.
		// The loops below skip all image work if this is null.
		ArrayList cultureList = CommonHelper.Cultures;
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				// The slot index is block offset plus culture index (block zero here). The slot is
				// only read if the collection has at least n entries, so a short collection yields
				// no file. An empty file input (zero length or blank file name) also counts as no
				// upload.
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= cultureList.Count)
						if (httpFileCollection[0 * cultureList.Count + i].ContentLength > 0 && httpFileCollection[0 * cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[0 * cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				// A null entry is still added, so this list always has exactly one entry per
				// culture, aligned with the culture order.
				mInActiveMainMenuIconTemp.Add(httpPostedFile);
				// The culture key is the entry's Value, not its Key, and it is used both to build
				// input names and as the map table key. Hashtable.Add throws on a repeated key, so
				// culture values must be distinct.
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				tableInActiveMainMenuIconMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textInActiveMainMenuIconMap_{0}", cultureKey)]).Trim());
				// A new upload gets a stored name of mClientImagesLogicalPath plus a helper-built
				// name from the directory name, the extension and the culture. For "icon.PNG"
				// Path.GetExtension gives ".PNG", and removing the dot passes "PNG". No upload
				// adds "", which keeps the list aligned.
				if (httpPostedFile != null)
					mInActiveMainMenuIconNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(mNameTemp, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""), cultureKey)));
				else
					mInActiveMainMenuIconNameTemp.Add("");
			}
		// Second block: for culture i the slot is n + i, and it needs at least 2n files. For
		// example, with two cultures the second culture's active icon is slot 3.
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= 2 * cultureList.Count)
						if (httpFileCollection[cultureList.Count + i].ContentLength > 0 && httpFileCollection[cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				mActiveMainMenuIconTemp.Add(httpPostedFile);
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				tableActiveMainMenuIconMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textActiveMainMenuIconMap_{0}", cultureKey)]).Trim());
				if (httpPostedFile != null)
					mActiveMainMenuIconNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(mNameTemp, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""), cultureKey)));
				else
					mActiveMainMenuIconNameTemp.Add("");
			}
		// Third block: the banner for culture i is slot 2n + i and needs at least 3n files. With
		// two cultures the second culture's banner is slot 5.
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= 3 * cultureList.Count)
						if (httpFileCollection[2 * cultureList.Count + i].ContentLength > 0 && httpFileCollection[2 * cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[2 * cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				mBannerTemp.Add(httpPostedFile);
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				// Banners carry two text inputs per culture, a map and a content layer. Both are
				// keyed by culture for folding after the loop.
				tableBannerMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textBannerMap_{0}", cultureKey)]).Trim());
				tableBannerContentLayer.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textBannerContentLayer_{0}", cultureKey)]).Trim());
				// The resolved layer number goes into the banner's file name, so banners on
				// different layers of one culture get different names.
				int bannerLayer2Save = CommonHelper.BannerLayerResolve(BannerLayer2Save, cultureKey);
				if (httpPostedFile != null)
					mBannerNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mNameTemp, cultureKey, bannerLayer2Save, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""))));
				else
					mBannerNameTemp.Add("");
			}
		// Each per-culture table becomes a single value, and that one string is what goes into the
		// field and the parameter table.
		mInActiveMainMenuIconMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableInActiveMainMenuIconMap);
		mActiveMainMenuIconMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableActiveMainMenuIconMap);
		mBannerMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableBannerMap);
		mBannerContentLayerTemp = CommonHelper.MultiCultureOptionValueBuild(tableBannerContentLayer);
		// New lists are created instead of clearing the field lists. The temporaries start out
		// sharing the field's list objects, so clearing them would also empty the fields before
		// the new values are ready.
		mTitleTemp = new ArrayList();
		mDescriptionTemp = new ArrayList();
		mHiddenTemp = new ArrayList();
		mHiddenInNavigationOnlyTemp = new ArrayList();
		mPageHeaderTemp = new ArrayList();
		mPageFooterTemp = new ArrayList();
		mUrlTemp = new ArrayList();
		mThisIsLinkTemp = new ArrayList();
		mCultureTemp = new ArrayList();
		// Every list below gets exactly one element per culture in this loop. That keeps index i
		// of title, description, hidden, header, footer, URL and link flag tied to mCulture[i].
		foreach (DictionaryEntry cultureItem in CommonHelper.Cultures)
		{
			string cultureKey = (string) cultureItem.Value;
			mTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textMainDirectoryTitle{0}", cultureKey)]).Trim());
			mDescriptionTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textMainDirectoryDescription{0}", cultureKey)]).Trim());
			// The hidden checkbox names use the culture value with '-' replaced by '_', for
			// example "zh-TW" becomes "zh_TW". Title and description names use the value
			// unchanged.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkMainDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenTemp.Add(true);
			else
				mHiddenTemp.Add(false);
			// Hidden-in-navigation-only is true only when both this box and the plain hidden box
			// are checked. Checking it alone stores false.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkMainDirectoryHiddenInNavigationOnly{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower() && CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkMainDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenInNavigationOnlyTemp.Add(true);
			else
				mHiddenInNavigationOnlyTemp.Add(false);
			// Header and footer are trimmed and then passed through TinyMceClean before storing.
			// Title and description get only the trim.
			mPageHeaderTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textMainDirectoryPageHeader{0}", cultureKey)]).Trim()));
			mPageFooterTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textMainDirectoryPageFooter{0}", cultureKey)]).Trim()));
			// A checked link box stores the posted URL and true. Otherwise the URL is fixed to
			// "GetKnowledge.aspx" and the flag is false, so the URL list never has gaps.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkMainDirectoryThisIsLink{0}", cultureKey)]).Trim().ToLower() == "on".Trim().ToLower())
			{
				string urlTemp = CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textMainDirectoryUrl{0}", cultureKey)]).Trim();
				// The match is case-insensitive and anywhere in the URL. Only URLs pointing at the
				// resource search page are passed through ActivePageMenuNameAttachToken, and other
				// URLs are stored as typed.
				if (urlTemp.Trim().ToLower().IndexOf("admin/resource/searchresource.aspx") != -1)
					urlTemp = CommonHelper.ActivePageMenuNameAttachToken(urlTemp);
				mThisIsLinkTemp.Add(true);
				mUrlTemp.Add(urlTemp);
			}
			else
			{
				mThisIsLinkTemp.Add(false);
				mUrlTemp.Add("GetKnowledge.aspx");
			}
			// The culture list records the trimmed culture value for each position, so readers can
			// match per-culture lists back to cultures.
			mCultureTemp.Add(cultureKey.Trim());
		}
		mEditorTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textMainDirectoryEditor"]).Trim();
		mDedicatedToTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textMainDirectoryDedicatedTo"]).Trim();
		mCommentsPermissionTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textMainDirectoryCommentsPermission"]).Trim();
		// The whole list is passed and a list is returned and stored. This runs after the loop, so
		// every culture's text goes through the conversion, including cultures other than Chinese.
		mTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mTitleTemp);
		mDescriptionTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mDescriptionTemp);
		mPageHeaderTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageHeaderTemp);
		mPageFooterTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageFooterTemp);
		// The redirect target and the previous page directory name come from hidden inputs the
		// form carries back, not from user-edited fields.
		mRedirectBackTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenMainDirectoryRedirectBack"]).Trim();
		mPageDirectoryNameOldTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenPageDirectoryName"]).Trim();
		// Fields are written only after every input has been read. None of these assignments
		// happen before the whole branch's reading is done.
		mSerial = mSerialTemp;
		mName = mNameTemp;
		mOverviewPageDirectoryName = mOverviewPageDirectoryNameTemp;
		mNewWindow = mNewWindowTemp;
		mSystem = mSystemTemp;
		mInActiveMainMenuIconMap = mInActiveMainMenuIconMapTemp;
		mActiveMainMenuIconMap = mActiveMainMenuIconMapTemp;
		mBannerMap = mBannerMapTemp;
		mBannerContentLayer = mBannerContentLayerTemp;
		// These fields hold the posted file objects and their planned names at matching indexes. A
		// null file pairs with a "" name.
		mInActiveMainMenuIcon = mInActiveMainMenuIconTemp;
		mActiveMainMenuIcon = mActiveMainMenuIconTemp;
		mBanner = mBannerTemp;
		mInActiveMainMenuIconName = mInActiveMainMenuIconNameTemp;
		mActiveMainMenuIconName = mActiveMainMenuIconNameTemp;
		mBannerName = mBannerNameTemp;
		mTitle = mTitleTemp;
		mDescription = mDescriptionTemp;
		mHidden = mHiddenTemp;
		mHiddenInNavigationOnly = mHiddenInNavigationOnlyTemp;
		mPageHeader = mPageHeaderTemp;
		mPageFooter = mPageFooterTemp;
		mUrl = mUrlTemp;
		mThisIsLink = mThisIsLinkTemp;
		mCulture = mCultureTemp;
		mEditor = mEditorTemp;
		mDedicatedTo = mDedicatedToTemp;
		mCommentsPermission = mCommentsPermissionTemp;
		mRedirectBack = mRedirectBackTemp;
		PageDirectoryNameOld = mPageDirectoryNameOldTemp;
		// Only scalar values go into the parameter table. Per-culture lists and uploads are handed
		// on through the fields instead.
		table.Add("Serial", mSerialTemp);
		table.Add("Name", mNameTemp);
		table.Add("OverviewPageDirectoryName", mOverviewPageDirectoryNameTemp);
		table.Add("NewWindow", mNewWindowTemp);
		table.Add("System", mSystemTemp);
		table.Add("InActiveMainMenuIconMap", mInActiveMainMenuIconMapTemp);
		table.Add("ActiveMainMenuIconMap", mActiveMainMenuIconMapTemp);
		table.Add("BannerMap", mBannerMapTemp);
		table.Add("BannerContentLayer", mBannerContentLayerTemp);
		table.Add("Editor", mEditorTemp);
		table.Add("DedicatedTo", mDedicatedToTemp);
		table.Add("CommentsPermission", mCommentsPermissionTemp);
        break;
    // This branch only updates menu icons and banners. Title, serial, flags and the other main
    // directory fields keep their values, and the table gets only the four map keys.
    case KnowledgeDirectoryEnum.MainDirectoryAdmin:
        if (BannerLayer2Save.Trim().Length == 0)
			BannerLayer2Save = CommonHelper.BannerLayerInitialization();
		// The name comes from a hidden input and is used only to build file names. mName itself is
		// not updated here.
		mNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenMainDirectoryName"]).Trim();
		// These variables were declared in the MainDirectory section. Switch sections share one
		// scope in C#, so they are assigned again here before use.
		httpFileCollection = httpRequest.Files;
		cultureList = CommonHelper.Cultures;
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= cultureList.Count)
						if (httpFileCollection[0 * cultureList.Count + i].ContentLength > 0 && httpFileCollection[0 * cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[0 * cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				mInActiveMainMenuIconTemp.Add(httpPostedFile);
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				tableInActiveMainMenuIconMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textInActiveMainMenuIconMap_{0}", cultureKey)]).Trim());
				if (httpPostedFile != null)
					mInActiveMainMenuIconNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(mNameTemp, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""), cultureKey)));
				else
					mInActiveMainMenuIconNameTemp.Add("");
			}
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= 2 * cultureList.Count)
						if (httpFileCollection[cultureList.Count + i].ContentLength > 0 && httpFileCollection[cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				mActiveMainMenuIconTemp.Add(httpPostedFile);
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				tableActiveMainMenuIconMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textActiveMainMenuIconMap_{0}", cultureKey)]).Trim());
				if (httpPostedFile != null)
					mActiveMainMenuIconNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(mNameTemp, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""), cultureKey)));
				else
					mActiveMainMenuIconNameTemp.Add("");
			}
		if (cultureList != null)
			for (int i = 0; i <= cultureList.Count - 1; i++)
			{
				HttpPostedFile httpPostedFile = null;
				if (httpFileCollection != null)
					if (httpFileCollection.Count >= 3 * cultureList.Count)
						if (httpFileCollection[2 * cultureList.Count + i].ContentLength > 0 && httpFileCollection[2 * cultureList.Count + i].FileName != "")
							httpPostedFile = httpFileCollection[2 * cultureList.Count + i];
						else
							httpPostedFile = null;
					else
						httpPostedFile = null;
				else
					httpPostedFile = null;
				mBannerTemp.Add(httpPostedFile);
				string cultureKey = (string) ((DictionaryEntry) cultureList[i]).Value;
				tableBannerMap.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textBannerMap_{0}", cultureKey)]).Trim());
				tableBannerContentLayer.Add(cultureKey, CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textBannerContentLayer_{0}", cultureKey)]).Trim());
				// The layer state was set up at the top of this branch if blank, so the resolve
				// always has a value to read.
				int bannerLayer2Save = CommonHelper.BannerLayerResolve(BannerLayer2Save, cultureKey);
				if (httpPostedFile != null)
					mBannerNameTemp.Add(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mNameTemp, cultureKey, bannerLayer2Save, Path.GetExtension(httpPostedFile.FileName).Replace(".", ""))));
				else
					mBannerNameTemp.Add("");
			}
		// The folded map strings become the only text values this branch returns in the table.
		mInActiveMainMenuIconMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableInActiveMainMenuIconMap);
		mActiveMainMenuIconMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableActiveMainMenuIconMap);
		mBannerMapTemp = CommonHelper.MultiCultureOptionValueBuild(tableBannerMap);
		mBannerContentLayerTemp = CommonHelper.MultiCultureOptionValueBuild(tableBannerContentLayer);
		// The redirect target uses the main directory's hidden input, the same name the
		// MainDirectory branch reads.
		mRedirectBackTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenMainDirectoryRedirectBack"]).Trim();
		mInActiveMainMenuIconMap = mInActiveMainMenuIconMapTemp;
		mActiveMainMenuIconMap = mActiveMainMenuIconMapTemp;
		mBannerMap = mBannerMapTemp;
		mBannerContentLayer = mBannerContentLayerTemp;
		mInActiveMainMenuIcon = mInActiveMainMenuIconTemp;
		mActiveMainMenuIcon = mActiveMainMenuIconTemp;
		mBanner = mBannerTemp;
		mInActiveMainMenuIconName = mInActiveMainMenuIconNameTemp;
		mActiveMainMenuIconName = mActiveMainMenuIconNameTemp;
		mBannerName = mBannerNameTemp;
		mRedirectBack = mRedirectBackTemp;
		table.Add("InActiveMainMenuIconMap", mInActiveMainMenuIconMapTemp);
		table.Add("ActiveMainMenuIconMap", mActiveMainMenuIconMapTemp);
		table.Add("BannerMap", mBannerMapTemp);
		table.Add("BannerContentLayer", mBannerContentLayerTemp);
        break;
    // Subdirectories have no system flag or banner and icon uploads, but add an overview flag, a
    // wizard flag and per-culture wizard button titles.
    case KnowledgeDirectoryEnum.SubDirectory:
        mSerialTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textSubDirectorySerial"]);
		mNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textSubDirectoryName"]).Trim();
		mOverviewPageDirectoryNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textSubDirectoryOverviewPageDirectoryName"]).Trim();
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkSubDirectoryNewWindow"]).Trim().ToLower() == "on".Trim().ToLower())
			mNewWindowTemp = true;
		else
			mNewWindowTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkSubDirectoryOverview"]).Trim().ToLower() == "on".Trim().ToLower())
			mOverviewTemp = true;
		else
			mOverviewTemp = false;
		// The wizard flag goes into the table below. The wizard titles are per-culture lists and
		// are kept only in the fields.
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkSubDirectoryWizard"]).Trim().ToLower() == "on".Trim().ToLower())
			mWizardTemp = true;
		else
			mWizardTemp = false;
		mTitleTemp = new ArrayList();
		mDescriptionTemp = new ArrayList();
		// Wizard previous and next titles are built in the same culture loop, so they align with
		// mCulture like the other lists.
		mWizardPreviousTitleTemp = new ArrayList();
		mWizardNextTitleTemp = new ArrayList();
		mHiddenTemp = new ArrayList();
		mHiddenInNavigationOnlyTemp = new ArrayList();
		mPageHeaderTemp = new ArrayList();
		mPageFooterTemp = new ArrayList();
		mUrlTemp = new ArrayList();
		mThisIsLinkTemp = new ArrayList();
		mCultureTemp = new ArrayList();
		foreach (DictionaryEntry cultureItem in CommonHelper.Cultures)
		{
			string cultureKey = (string) cultureItem.Value;
			mTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryTitle{0}", cultureKey)]).Trim());
			mDescriptionTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryDescription{0}", cultureKey)]).Trim());
			mWizardPreviousTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryWizardPreviousTitle{0}", cultureKey)]).Trim());
			mWizardNextTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryWizardNextTitle{0}", cultureKey)]).Trim());
			// Same underscore rule for hidden checkbox names as in the main directory form.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkSubDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenTemp.Add(true);
			else
				mHiddenTemp.Add(false);
			// Again true only when both the navigation-only box and the plain hidden box are
			// checked.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkSubDirectoryHiddenInNavigationOnly{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower() && CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkSubDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenInNavigationOnlyTemp.Add(true);
			else
				mHiddenInNavigationOnlyTemp.Add(false);
			mPageHeaderTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryPageHeader{0}", cultureKey)]).Trim()));
			mPageFooterTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryPageFooter{0}", cultureKey)]).Trim()));
			// A checked link box keeps the posted URL. Otherwise the URL is "GetKnowledge.aspx".
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkSubDirectoryThisIsLink{0}", cultureKey)]).Trim().ToLower() == "on".Trim().ToLower())
			{
				string urlTemp = CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textSubDirectoryUrl{0}", cultureKey)]).Trim();
				if (urlTemp.Trim().ToLower().IndexOf("admin/resource/searchresource.aspx") != -1)
					urlTemp = CommonHelper.ActivePageMenuNameAttachToken(urlTemp);
				mThisIsLinkTemp.Add(true);
				mUrlTemp.Add(urlTemp);
			}
			else
			{
				mThisIsLinkTemp.Add(false);
				mUrlTemp.Add("GetKnowledge.aspx");
			}
			// mCulture is rebuilt here too, in the same culture order as the lists above.
			mCultureTemp.Add(cultureKey.Trim());
		}
		// The wizard titles are converted along with title, description, header and footer.
		mTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mTitleTemp);
		mDescriptionTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mDescriptionTemp);
		mWizardPreviousTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mWizardPreviousTitleTemp);
		mWizardNextTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mWizardNextTitleTemp);
		mPageHeaderTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageHeaderTemp);
		mPageFooterTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageFooterTemp);
		mEditorTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textSubDirectoryEditor"]).Trim();
		mDedicatedToTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textSubDirectoryDedicatedTo"]).Trim();
		mCommentsPermissionTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textSubDirectoryCommentsPermission"]).Trim();
		// Redirect target from this form's own hidden input. The previous page directory name uses
		// the same hidden input name in all three directory branches.
		mRedirectBackTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenSubDirectoryRedirectBack"]).Trim();
		mPageDirectoryNameOldTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenPageDirectoryName"]).Trim();
		// mSystem and the image fields are not assigned in this branch, so they keep their earlier
		// values.
		mSerial = mSerialTemp;
		mName = mNameTemp;
		mOverviewPageDirectoryName = mOverviewPageDirectoryNameTemp;
		mNewWindow = mNewWindowTemp;
		mOverview = mOverviewTemp;
		mWizard = mWizardTemp;
		mTitle = mTitleTemp;
		mDescription = mDescriptionTemp;
		mWizardPreviousTitle = mWizardPreviousTitleTemp;
		mWizardNextTitle = mWizardNextTitleTemp;
		mHidden = mHiddenTemp;
		mHiddenInNavigationOnly = mHiddenInNavigationOnlyTemp;
		mPageHeader = mPageHeaderTemp;
		mPageFooter = mPageFooterTemp;
		mUrl = mUrlTemp;
		mThisIsLink = mThisIsLinkTemp;		
		mCulture = mCultureTemp;
		mEditor = mEditorTemp;
		mDedicatedTo = mDedicatedToTemp;
		mCommentsPermission = mCommentsPermissionTemp;
		mRedirectBack = mRedirectBackTemp;
		PageDirectoryNameOld = mPageDirectoryNameOldTemp;
		// The table has the same directory keys as the main directory, minus System and the maps,
		// plus Overview and Wizard.
		table.Add("Serial", mSerialTemp);
		table.Add("Name", mNameTemp);
		table.Add("OverviewPageDirectoryName", mOverviewPageDirectoryNameTemp);
		table.Add("NewWindow", mNewWindowTemp);
		table.Add("Overview", mOverviewTemp);
		table.Add("Wizard", mWizardTemp);
		table.Add("Editor", mEditorTemp);
		table.Add("DedicatedTo", mDedicatedToTemp);
		table.Add("CommentsPermission", mCommentsPermissionTemp);
        break;
    // Page directories carry layout settings: page size, indent, a row of hide flags, type and
    // presentation selects, show flags, and per-culture SEO text and template.
    case KnowledgeDirectoryEnum.PageDirectory:
        mSerialTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textPageDirectorySerial"]);
		mNameTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textPageDirectoryName"]).Trim();
		// Page size and right indent are read as integers through ReplaceNullInt with no explicit
		// default. Type and Presentation below pass a default of 1.
		mPageSizeTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textPageDirectoryPageSize"]);
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryNewWindow"]).Trim().ToLower() == "on".Trim().ToLower())
			mNewWindowTemp = true;
		else
			mNewWindowTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryOverview"]).Trim().ToLower() == "on".Trim().ToLower())
			mOverviewTemp = true;
		else
			mOverviewTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryFastAccess"]).Trim().ToLower() == "on".Trim().ToLower())
			mFastAccessTemp = true;
		else
			mFastAccessTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryHome"]).Trim().ToLower() == "on".Trim().ToLower())
			mHomeTemp = true;
		else
			mHomeTemp = false;
		// Right indent is stored as read, with no range check here.
		mRightIndentTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textPageDirectoryRightIndent"]);
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryjQuery"]).Trim().ToLower() == "on".Trim().ToLower())
			mjQueryTemp = true;
		else
			mjQueryTemp = false;
		// The hide flags each follow the checkbox rule. A box not posted means the element is not
		// hidden.
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryLogoHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mLogoHideTemp = true;
		else
			mLogoHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryMainMenuHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mMainMenuHideTemp = true;
		else
			mMainMenuHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryBannerHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mBannerHideTemp = true;
		else
			mBannerHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryBreadcrumbHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mBreadcrumbHideTemp = true;
		else
			mBreadcrumbHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryPageMenuHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mPageMenuHideTemp = true;
		else
			mPageMenuHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryPageBarHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mPageBarHideTemp = true;
		else
			mPageBarHideTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryCopyrightHide"]).Trim().ToLower() == "on".Trim().ToLower())
			mCopyrightHideTemp = true;
		else
			mCopyrightHideTemp = false;
		// The second argument is the fallback for the select. With nothing usable posted, Type and
		// Presentation become 1.
		mTypeTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["selectPageDirectoryType"], 1);
		mPresentationTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["selectPageDirectoryPresentation"], 1);
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryJumpToContent"]).Trim().ToLower() == "on".Trim().ToLower())
			mJumpToContentTemp = true;
		else
			mJumpToContentTemp = false;
		// The show flags follow the same checkbox rule: any value other than "on" stores false.
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowTitle"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowTitleTemp = true;
		else
			mShowTitleTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowAuthor"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowAuthorTemp = true;
		else
			mShowAuthorTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowUpdateTime"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowUpdateTimeTemp = true;
		else
			mShowUpdateTimeTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowHitCount"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowHitCountTemp = true;
		else
			mShowHitCountTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowComments"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowCommentsTemp = true;
		else
			mShowCommentsTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowStaticUrl"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowStaticUrlTemp = true;
		else
			mShowStaticUrlTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowKnowledgeHtml"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowKnowledgeHtmlTemp = true;
		else
			mShowKnowledgeHtmlTemp = false;
		if (CommonHelper.ReplaceNullString(httpRequest.Form["checkPageDirectoryShowRelative"]).Trim().ToLower() == "on".Trim().ToLower())
			mShowRelativeTemp = true;
		else
			mShowRelativeTemp = false;
		// Three SEO lists and the template list are added on top of the per-culture lists the
		// other directory kinds build.
		mSeoTitleTemp = new ArrayList();
		mSeoDescriptionTemp = new ArrayList();
		mSeoKeywordsTemp = new ArrayList();
		mTitleTemp = new ArrayList();
		mDescriptionTemp = new ArrayList();
		mKnowledgeTemplateTemp = new ArrayList();
		mHiddenTemp = new ArrayList();
		mHiddenInNavigationOnlyTemp = new ArrayList();
		mPageHeaderTemp = new ArrayList();
		mPageFooterTemp = new ArrayList();
		mUrlTemp = new ArrayList();
		mThisIsLinkTemp = new ArrayList();
		mCultureTemp = new ArrayList();
		foreach (DictionaryEntry cultureItem in CommonHelper.Cultures)
		{
			string cultureKey = (string) cultureItem.Value;
			mSeoTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectorySeoTitle{0}", cultureKey)]).Trim());
			mSeoDescriptionTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectorySeoDescription{0}", cultureKey)]).Trim());
			mSeoKeywordsTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectorySeoKeywords{0}", cultureKey)]).Trim());
			mTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectoryTitle{0}", cultureKey)]).Trim());
			mDescriptionTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectoryDescription{0}", cultureKey)]).Trim());
			// The template comes from a per-culture select, so each culture can use a different
			// knowledge template.
			mKnowledgeTemplateTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("selectPageDirectoryKnowledgeTemplate{0}", cultureKey)]).Trim());
			// Hidden checkbox names here also use '_' in place of '-'.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkPageDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenTemp.Add(true);
			else
				mHiddenTemp.Add(false);
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkPageDirectoryHiddenInNavigationOnly{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower() && CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkPageDirectoryHidden{0}", cultureKey.Replace('-','_'))]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenInNavigationOnlyTemp.Add(true);
			else
				mHiddenInNavigationOnlyTemp.Add(false);
			mPageHeaderTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectoryPageHeader{0}", cultureKey)]).Trim()));
			mPageFooterTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectoryPageFooter{0}", cultureKey)]).Trim()));
			// Same link rule: a posted URL if checked, otherwise "GetKnowledge.aspx" with a false
			// flag.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkPageDirectoryThisIsLink{0}", cultureKey)]).Trim().ToLower() == "on".Trim().ToLower())
			{
				string urlTemp = CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textPageDirectoryUrl{0}", cultureKey)]).Trim();
				if (urlTemp.Trim().ToLower().IndexOf("admin/resource/searchresource.aspx") != -1)
					urlTemp = CommonHelper.ActivePageMenuNameAttachToken(urlTemp);
				mThisIsLinkTemp.Add(true);
				mUrlTemp.Add(urlTemp);
			}
			else
			{
				mThisIsLinkTemp.Add(false);
				mUrlTemp.Add("GetKnowledge.aspx");
			}
			mCultureTemp.Add(cultureKey.Trim());
		}
		// The template values also go through the Chinese conversion, so a template identifier is
		// converted like free text.
		mSeoTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mSeoTitleTemp);
		mSeoDescriptionTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mSeoDescriptionTemp);
		mSeoKeywordsTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mSeoKeywordsTemp);
		mTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mTitleTemp);
		mDescriptionTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mDescriptionTemp);
		mKnowledgeTemplateTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mKnowledgeTemplateTemp);
		mPageHeaderTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageHeaderTemp);
		mPageFooterTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mPageFooterTemp);
		mEditorTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textPageDirectoryEditor"]).Trim();
		mDedicatedToTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textPageDirectoryDedicatedTo"]).Trim();
		mCommentsPermissionTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textPageDirectoryCommentsPermission"]).Trim();
		// This branch does not read an overview page directory name, so that field keeps its
		// earlier value.
		mRedirectBackTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenPageDirectoryRedirectBack"]).Trim();
		mPageDirectoryNameOldTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenPageDirectoryName"]).Trim();
		// Every field read in this branch is written back before the table is filled.
		mSerial = mSerialTemp;
		mName = mNameTemp;
		mPageSize = mPageSizeTemp;
		mNewWindow = mNewWindowTemp;
		mOverview = mOverviewTemp;
		mFastAccess = mFastAccessTemp;
		mHome = mHomeTemp;
		mRightIndent = mRightIndentTemp;
		mjQuery = mjQueryTemp;
		mLogoHide = mLogoHideTemp;
		mMainMenuHide = mMainMenuHideTemp;
		mBannerHide = mBannerHideTemp;
		mBreadcrumbHide = mBreadcrumbHideTemp;
		mPageMenuHide = mPageMenuHideTemp;
		mPageBarHide = mPageBarHideTemp;
		mCopyrightHide = mCopyrightHideTemp;
		mType = mTypeTemp;
		mPresentation = mPresentationTemp;
		mJumpToContent = mJumpToContentTemp;
		mShowTitle = mShowTitleTemp;
		mShowAuthor = mShowAuthorTemp;
		mShowUpdateTime = mShowUpdateTimeTemp;
		mShowHitCount = mShowHitCountTemp;
		mShowComments = mShowCommentsTemp;
		mShowStaticUrl = mShowStaticUrlTemp;
		mShowKnowledgeHtml = mShowKnowledgeHtmlTemp;
		mShowRelative = mShowRelativeTemp;
		mSeoTitle = mSeoTitleTemp;
		mSeoDescription = mSeoDescriptionTemp;
		mSeoKeywords = mSeoKeywordsTemp;
		mTitle = mTitleTemp;
		mDescription = mDescriptionTemp;
		mKnowledgeTemplate = mKnowledgeTemplateTemp;
		mHidden = mHiddenTemp;
		mHiddenInNavigationOnly = mHiddenInNavigationOnlyTemp;
		mPageHeader = mPageHeaderTemp;
		mPageFooter = mPageFooterTemp;
		mUrl = mUrlTemp;
		mThisIsLink = mThisIsLinkTemp;
		mCulture = mCultureTemp;
		mEditor = mEditorTemp;
		mDedicatedTo = mDedicatedToTemp;
		mCommentsPermission = mCommentsPermissionTemp;
		mRedirectBack = mRedirectBackTemp;
		PageDirectoryNameOld = mPageDirectoryNameOldTemp;
		// Unlike the other directory kinds, page directory parameters include every layout and
		// show flag. The SEO, title, template and other per-culture lists are kept only in the
		// fields.
		table.Add("Serial", mSerialTemp);
		table.Add("Name", mNameTemp);
		table.Add("PageSize", mPageSizeTemp);
		table.Add("NewWindow", mNewWindowTemp);
		table.Add("Overview", mOverviewTemp);
		table.Add("FastAccess", mFastAccessTemp);
		table.Add("Home", mHomeTemp);
		table.Add("RightIndent", mRightIndentTemp);
		table.Add("jQuery", mjQueryTemp);
		table.Add("LogoHide", mLogoHideTemp);
		table.Add("MainMenuHide", mMainMenuHideTemp);
		table.Add("BannerHide", mBannerHideTemp);
		table.Add("BreadcrumbHide", mBreadcrumbHideTemp);
		table.Add("PageMenuHide", mPageMenuHideTemp);
		table.Add("PageBarHide", mPageBarHideTemp);
		table.Add("CopyrightHide", mCopyrightHideTemp);
		table.Add("Type", mTypeTemp);
		table.Add("Presentation", mPresentationTemp);
		table.Add("JumpToContent", mJumpToContentTemp);
		table.Add("ShowTitle", mShowTitleTemp);
		table.Add("ShowAuthor", mShowAuthorTemp);
		table.Add("ShowUpdateTime", mShowUpdateTimeTemp);
		table.Add("ShowHitCount", mShowHitCountTemp);
		table.Add("ShowComments", mShowCommentsTemp);
		table.Add("ShowStaticUrl", mShowStaticUrlTemp);
		table.Add("ShowKnowledgeHtml", mShowKnowledgeHtmlTemp);
		table.Add("ShowRelative", mShowRelativeTemp);
		table.Add("Editor", mEditorTemp);
		table.Add("DedicatedTo", mDedicatedToTemp);
		table.Add("CommentsPermission", mCommentsPermissionTemp);
        break;
    // Knowledge entries are the only kind where the page mode matters. It decides between reading
    // the edit form and reading search input.
    case KnowledgeDirectoryEnum.Knowledge:

        // Every mode not listed in the query or paging groups, including unknown values, falls to
        // the default label and reads the edit form.
        switch (pPageMode)
        {
            case PageModeEnum.Input:
            case PageModeEnum.Modify:
            case PageModeEnum.SaveAs:
            case PageModeEnum.TaskList:
            default:
                // The update time is built from six separate selects, each passed through its own
                // ReplaceNull helper. The year and month are read twice, once to build the date
                // and once to find the month's length for the day clamp.
                mSerialTemp = CommonHelper.ReplaceNullInt(httpRequest.Form["textKnowledgeSerial"]);
		// A day past the end of the chosen month, such as 31 in a 30-day month, is taken as the
		// month's last day.
		mUpdateTimeTemp = new DateTime(CommonHelper.ReplaceNullYear(httpRequest.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(httpRequest.Form["selectKnowledgeUpdateTimeMonth"]), Math.Min(CommonHelper.ReplaceNullDay(httpRequest.Form["selectKnowledgeUpdateTimeDay"]), DateTime.DaysInMonth(CommonHelper.ReplaceNullYear(httpRequest.Form["selectKnowledgeUpdateTimeYear"]), CommonHelper.ReplaceNullMonth(httpRequest.Form["selectKnowledgeUpdateTimeMonth"]))), CommonHelper.ReplaceNullHour(httpRequest.Form["selectKnowledgeUpdateTimeHour"]), CommonHelper.ReplaceNullMinute(httpRequest.Form["selectKnowledgeUpdateTimeMinute"]), CommonHelper.ReplaceNullSecond(httpRequest.Form["selectKnowledgeUpdateTimeSecond"]));
		// These three inputs use the "Knowledge" prefix but otherwise match the directory forms'
		// editor, dedicated-to and comments-permission inputs.
		mEditorTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textKnowledgeEditor"]).Trim();
		mDedicatedToTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textKnowledgeDedicatedTo"]).Trim();
		mCommentsPermissionTemp = CommonHelper.ReplaceNullString(httpRequest.Form["textKnowledgeCommentsPermission"]).Trim();
		// Knowledge entries keep title, content, tag, hidden flag and abstract per culture. They
		// have no header, footer, URL or navigation-only flag.
		mTitleTemp = new ArrayList();
		mContentTemp = new ArrayList();
		mTagTemp = new ArrayList();
		mHiddenTemp = new ArrayList();
		mAbstractTemp = new ArrayList();
		mCultureTemp = new ArrayList();
		foreach (DictionaryEntry cultureItem in CommonHelper.Cultures)
		{
			string cultureKey = (string) cultureItem.Value;
			mTitleTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textKnowledgeTitle{0}", cultureKey)]).Trim());
			// Content is trimmed and passed through TinyMceClean. The tag is only trimmed.
			mContentTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textKnowledgeContent{0}", cultureKey)]).Trim()));
			mTagTemp.Add(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textKnowledgeTag{0}", cultureKey)]).Trim());
			// Unlike the directory forms, this hidden checkbox name uses the culture value
			// unchanged, with no '-' to '_' replacement.
			if (CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("checkKnowledgeHidden{0}", cultureKey)]).Trim().ToLower() == "on".Trim().ToLower())
				mHiddenTemp.Add(true);
			else
				mHiddenTemp.Add(false);
			// The abstract goes through TinyMceClean like the content.
			mAbstractTemp.Add(CommonHelper.TinyMceClean(CommonHelper.ReplaceNullString(httpRequest.Form[string.Format("textKnowledgeAbstract{0}", cultureKey)]).Trim()));
			mCultureTemp.Add(cultureKey.Trim());
		}
		// Title, content, tag and abstract are converted after the loop. The hidden flags are not
		// text and are left as they are.
		mTitleTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mTitleTemp);
		mContentTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mContentTemp);
		mTagTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mTagTemp);
		mAbstractTemp = Translation.SimplifiedChineseTraditionalChineseConvert(mAbstractTemp);
		// Only the redirect target is read from a hidden input here. The previous page directory
		// name is not touched for knowledge entries.
		mRedirectBackTemp = CommonHelper.ReplaceNullString(httpRequest.Form["hiddenKnowledgeRedirectBack"]).Trim();
		mSerial = mSerialTemp;
		mUpdateTime = mUpdateTimeTemp;
		mEditor = mEditorTemp;
		mDedicatedTo = mDedicatedToTemp;
		mCommentsPermission = mCommentsPermissionTemp;
		mTitle = mTitleTemp;
		mContent = mContentTemp;
		mTag = mTagTemp;
		mHidden = mHiddenTemp;
		mAbstract = mAbstractTemp;
		mCulture = mCultureTemp;
		mRedirectBack = mRedirectBackTemp;
		// The table holds only the scalar knowledge values. The per-culture lists are passed on
		// through the fields.
		table.Add("Serial", mSerialTemp);
		table.Add("UpdateTime", mUpdateTimeTemp);
		table.Add("Editor", mEditorTemp);
		table.Add("DedicatedTo", mDedicatedToTemp);
		table.Add("CommentsPermission", mCommentsPermissionTemp);
                break;
            // All five search modes read the keyword the same way and add only "Keyword" to the
            // table.
            case PageModeEnum.Query:
            case PageModeEnum.ArticleFAQItemQueryAdvanced:
            case PageModeEnum.DiscussionItemQueryAdvanced:
            case PageModeEnum.FileItemQueryAdvanced:
            case PageModeEnum.MailingListMessageQueryAdvanced:
                // The keyword field is set directly from the form and then copied to the
                // temporary, the reverse of the paging branch.
                mKeyword = CommonHelper.ReplaceNullString(httpRequest.Form["textKeyword"]).Trim();

				mKeywordTemp = mKeyword;
				table.Add("Keyword", mKeywordTemp);

				// The builder is emptied before appending, so the persisted string holds only this
				// keyword. Server.UrlEncode turns "a b" into "a+b", which gives "&Keyword=a+b".
				mQueryPersistStringTemp.Length = 0;
				mQueryPersistStringTemp.AppendFormat("&Keyword={0}", HttpContext.Current.Server.UrlEncode(mKeywordTemp));
				mQueryPersistString = mQueryPersistStringTemp.ToString();

                break;
            // Paging and reordering read the keyword from the query string, where the persisted
            // string put it, so a search survives moving between pages.
            case PageModeEnum.Paging:
            case PageModeEnum.OrderBy:
                // Here the keyword comes from QueryString rather than Form, and then it is copied
                // into the field.
                mKeywordTemp = CommonHelper.ReplaceNullString(httpRequest.QueryString["Keyword"]).Trim();

				mKeyword = mKeywordTemp;
				table.Add("Keyword", mKeywordTemp);
				// The current thread's culture name, for example "en-US", is added as a parameter.
				// The plain query branch does not add it.
				table.Add("Culture", global::System.Threading.Thread.CurrentThread.CurrentCulture.Name);

				// The persisted string now carries both values, for example
				// "&Keyword=a+b&Culture=en-US", and is stored in mQueryPersistString for the next
				// page's links.
				mQueryPersistStringTemp.Length = 0;
				mQueryPersistStringTemp.AppendFormat("&Keyword={0}&Culture={1}", HttpContext.Current.Server.UrlEncode(mKeywordTemp),
												HttpContext.Current.Server.UrlEncode(global::System.Threading.Thread.CurrentThread.CurrentCulture.Name));
				mQueryPersistString = mQueryPersistStringTemp.ToString();

                break;
        }

        break;
}

// The table is returned with whatever keys the chosen branch added. The fields set above stay on
// the instance for callers that need the per-culture lists and uploads.
return table;
			
		}
		#endregion
	}
}
