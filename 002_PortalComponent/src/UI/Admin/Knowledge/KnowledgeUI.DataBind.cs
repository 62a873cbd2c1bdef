/*
 * Loads the state of one knowledge entry from the database into this class's fields, choosing what
 * to read by the value of mKnowledgeDirectory: main directory, admin main directory, sub
 * directory, page directory or knowledge item. For each database-backed kind, DataBind runs two
 * stored procedures keyed by mKnowledgeItem. The first row of the header query fills single-valued
 * fields such as mSerial and mName. The content query returns one row per culture and fills
 * parallel ArrayLists, where the same index refers to the same row. CurrentSerialBind asks one
 * stored procedure for a serial under a given parent and stores it in mSerial. Both methods
 * overwrite shared fields in place, so other code sees the values left by whichever call ran last.
 */
#region System
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
#endregion
#region PortalComponent
using PortalComponent.BL;
using PortalComponent.UI.Menu;
#endregion

namespace PortalComponent.UI.Admin.Knowledge
{
	public partial class KnowledgeUI : PortalComponentBase
	{
		#region public memeber function
		/// <summary>
		/// It always builds the values in Input mode.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			// Forwards to the overload that takes a PageModeEnum, so a caller that needs another
			// mode must call that overload directly.
			return BuildStoredProcedureParameterValues(PageModeEnum.Input);
		}
		/// <summary>
		/// Fills this instance's fields from the database according to mKnowledgeDirectory. Both
		/// mKnowledgeItem and mKnowledgeDirectory must be set first: every query is keyed by the
		/// former, and the branch is picked by the latter. A value of mKnowledgeDirectory that
		/// matches no case leaves every field untouched.
		/// </summary>
		public void DataBind()
		{
			try
			{
				switch(mKnowledgeDirectory)
				{
					case KnowledgeDirectoryEnum.MainDirectory:
						// The header query takes one parameter, KnowledgeItem, holding
						// mKnowledgeItem. Each query below builds its own PortalHashTable instead
						// of reusing this one.
						PortalHashTable MainDirectoryTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure MainDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectorySelect", MainDirectoryTable);
						// The result is cast to DataTable because the DataTable return type is
						// requested. If the table has no rows, the copy below is skipped and the
						// scalar fields keep whatever values they held before this call.
						DataTable MainDirectoryResultTable = (DataTable)MainDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						if (MainDirectoryResultTable.Rows.Count >= 1)
						{
							// Only the first row is read; any further rows returned by
							// MainDirectorySelect are ignored.
							DataRow MainDirectoryResultRow = MainDirectoryResultTable.Rows[0];
							// Each column is turned into a string with ToString and passed through
							// a CommonHelper.ReplaceNull helper. The boolean columns pass false as
							// the fallback argument.
							mSerial = CommonHelper.ReplaceNullInt(MainDirectoryResultRow["Serial"].ToString());
							mName = CommonHelper.ReplaceNullString(MainDirectoryResultRow["Name"].ToString());
							mOverviewPageDirectoryName = CommonHelper.ReplaceNullString(MainDirectoryResultRow["OverviewPageDirectoryName"].ToString());
							mNewWindow = CommonHelper.ReplaceNullBool(MainDirectoryResultRow["NewWindow"].ToString(), false);
							mSystem = CommonHelper.ReplaceNullBool(MainDirectoryResultRow["System"].ToString(), false);
							mInActiveMainMenuIconMap = CommonHelper.ReplaceNullString(MainDirectoryResultRow["InActiveMainMenuIconMap"].ToString());
							mActiveMainMenuIconMap = CommonHelper.ReplaceNullString(MainDirectoryResultRow["ActiveMainMenuIconMap"].ToString());
							mBannerMap = CommonHelper.ReplaceNullString(MainDirectoryResultRow["BannerMap"].ToString());
							mBannerContentLayer = CommonHelper.ReplaceNullString(MainDirectoryResultRow["BannerContentLayer"].ToString());
							mEditor = CommonHelper.ReplaceNullString(MainDirectoryResultRow["Editor"].ToString());
							mDedicatedTo = CommonHelper.ReplaceNullString(MainDirectoryResultRow["DedicatedTo"].ToString());
							mCommentsPermission = CommonHelper.ReplaceNullString(MainDirectoryResultRow["CommentsPermission"].ToString());
						}
						// The content query uses the same KnowledgeItem key as the header query
						// but yields one row per culture.
						PortalHashTable MainDirectoryContentTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure MainDirectoryContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryContentSelect", MainDirectoryContentTable);
						DataTable MainDirectoryContentResultTable = (DataTable)MainDirectoryContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						// These lists are recreated on each call, so rows from an earlier call do
						// not pile up. Lists this case does not recreate, such as
						// mWizardPreviousTitle or mSeoTitle, keep their earlier contents.
						mTitle = new ArrayList();
						mDescription = new ArrayList();
						mHidden = new ArrayList();
						mHiddenInNavigationOnly = new ArrayList();
						mPageHeader = new ArrayList();
						mPageFooter = new ArrayList();
						mUrl = new ArrayList();
						mThisIsLink = new ArrayList();
						mCulture = new ArrayList();
						// With zero content rows the lists stay empty instead of null, so callers
						// see a Count of 0.
						if (MainDirectoryContentResultTable.Rows.Count >= 1)
						{
							// Each row appends to every list in the same order, so index i in
							// mTitle, mDescription, mCulture and the others all describe row i.
							// Adding a list to one of these loops without adding it to the others
							// would break that alignment.
							foreach (DataRow MainDirectoryContentResultRow in MainDirectoryContentResultTable.Rows)
							{
								mTitle.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["Title"].ToString()));
								mDescription.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["Description"].ToString()));
								mHidden.Add(CommonHelper.ReplaceNullBool(MainDirectoryContentResultRow["Hidden"].ToString(), false));
								mHiddenInNavigationOnly.Add(CommonHelper.ReplaceNullBool(MainDirectoryContentResultRow["HiddenInNavigationOnly"].ToString(), false));
								mPageHeader.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["PageHeader"].ToString()));
								mPageFooter.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["PageFooter"].ToString()));
								mUrl.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["Url"].ToString()));
								mThisIsLink.Add(CommonHelper.ReplaceNullBool(MainDirectoryContentResultRow["ThisIsLink"].ToString(), false));
								mCulture.Add(CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["Culture"].ToString()));
								// The row's culture and the thread's culture name are both lowered
								// before comparing, so a row marked en-us matches a thread culture
								// named en-US. If several rows match, the last one wins. If none
								// matches, ActionIndicatorTitle keeps its previous value.
								if (CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
									ActionIndicatorTitle = CommonHelper.ReplaceNullString(MainDirectoryContentResultRow["ActionIndicatorTitle"].ToString());
							}
						}
						break;
					// The admin main directory has no database record here. Its name comes from
					// the menu, and its icon and banner values come from raw options.
					case KnowledgeDirectoryEnum.MainDirectoryAdmin:
						// The break inside the braces leaves only the foreach, not the switch. So
						// mName takes the name of the first admin menu in MainMenus order, and
						// stays unchanged if there is none.
						foreach (MainMenu mainMenu in this.Menu.MainMenus)
							if (mainMenu.IsAdminMenu)
							{
								mName = mainMenu.Name;
								break;
							}
						// These four fields match ones the MainDirectory case fills from its
						// header row, but are read from options instead. mSerial and all content
						// lists are left as they were.
						mInActiveMainMenuIconMap = CommonHelper.GetRawOption("AdminInActiveMainMenuIconMap");
						mActiveMainMenuIconMap = CommonHelper.GetRawOption("AdminActiveMainMenuIconMap");
						mBannerMap = CommonHelper.GetRawOption("AdminBannerMap");
						mBannerContentLayer = CommonHelper.GetRawOption("AdminBannerContentLayer");
						break;
					// Sub directories follow the MainDirectory pattern, but read Overview and
					// Wizard flags instead of System and the icon and banner maps.
					case KnowledgeDirectoryEnum.SubDirectory:
						PortalHashTable SubDirectoryTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure SubDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectorySelect", SubDirectoryTable);
						DataTable SubDirectoryResultTable = (DataTable)SubDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						if (SubDirectoryResultTable.Rows.Count >= 1)
						{
							DataRow SubDirectoryResultRow = SubDirectoryResultTable.Rows[0];
							mSerial = CommonHelper.ReplaceNullInt(SubDirectoryResultRow["Serial"].ToString());
							mName = CommonHelper.ReplaceNullString(SubDirectoryResultRow["Name"].ToString());
							mOverviewPageDirectoryName = CommonHelper.ReplaceNullString(SubDirectoryResultRow["OverviewPageDirectoryName"].ToString());
							mNewWindow = CommonHelper.ReplaceNullBool(SubDirectoryResultRow["NewWindow"].ToString(), false);
							mOverview = CommonHelper.ReplaceNullBool(SubDirectoryResultRow["Overview"].ToString(), false);
							mWizard = CommonHelper.ReplaceNullBool(SubDirectoryResultRow["Wizard"].ToString(), false);
							mEditor = CommonHelper.ReplaceNullString(SubDirectoryResultRow["Editor"].ToString());
							mDedicatedTo = CommonHelper.ReplaceNullString(SubDirectoryResultRow["DedicatedTo"].ToString());
							mCommentsPermission = CommonHelper.ReplaceNullString(SubDirectoryResultRow["CommentsPermission"].ToString());
						}
						PortalHashTable SubDirectoryContentTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure SubDirectoryContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryContentSelect", SubDirectoryContentTable);
						DataTable SubDirectoryContentResultTable = (DataTable)SubDirectoryContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						mTitle = new ArrayList();
						mDescription = new ArrayList();
						// Wizard previous and next titles are stored per culture, so in this case
						// they join the parallel content lists.
						mWizardPreviousTitle = new ArrayList();
						mWizardNextTitle = new ArrayList();
						mHidden = new ArrayList();
						mHiddenInNavigationOnly = new ArrayList();
						mPageHeader = new ArrayList();
						mPageFooter = new ArrayList();
						mUrl = new ArrayList();
						mThisIsLink = new ArrayList();
						mCulture = new ArrayList();
						if (SubDirectoryContentResultTable.Rows.Count >= 1)
						{
							// List order follows the row order returned by
							// SubDirectoryContentSelect; this code does no sorting.
							foreach (DataRow SubDirectoryContentResultRow in SubDirectoryContentResultTable.Rows)
							{
								mTitle.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["Title"].ToString()));
								mDescription.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["Description"].ToString()));
								mWizardPreviousTitle.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["WizardPreviousTitle"].ToString()));
								mWizardNextTitle.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["WizardNextTitle"].ToString()));
								mHidden.Add(CommonHelper.ReplaceNullBool(SubDirectoryContentResultRow["Hidden"].ToString(), false));
								mHiddenInNavigationOnly.Add(CommonHelper.ReplaceNullBool(SubDirectoryContentResultRow["HiddenInNavigationOnly"].ToString(), false));
								mPageHeader.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["PageHeader"].ToString()));
								mPageFooter.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["PageFooter"].ToString()));
								mUrl.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["Url"].ToString()));
								mThisIsLink.Add(CommonHelper.ReplaceNullBool(SubDirectoryContentResultRow["ThisIsLink"].ToString(), false));
								mCulture.Add(CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["Culture"].ToString()));
								if (CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
									ActionIndicatorTitle = CommonHelper.ReplaceNullString(SubDirectoryContentResultRow["ActionIndicatorTitle"].ToString());
							}
						}
						break;
					// Page directories read the most settings: page size, indent, a set of Hide
					// flags for page parts, Show switches for page details, and numeric Type and
					// Presentation values.
					case KnowledgeDirectoryEnum.PageDirectory:
						PortalHashTable PageDirectoryTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure PageDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectorySelect", PageDirectoryTable);
						DataTable PageDirectoryResultTable = (DataTable)PageDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						if (PageDirectoryResultTable.Rows.Count >= 1)
						{
							DataRow PageDirectoryResultRow = PageDirectoryResultTable.Rows[0];
							mSerial = CommonHelper.ReplaceNullInt(PageDirectoryResultRow["Serial"].ToString());
							mName = CommonHelper.ReplaceNullString(PageDirectoryResultRow["Name"].ToString());
							// PageSize, RightIndent, Type and Presentation go through
							// ReplaceNullInt, which is given no explicit fallback argument here.
							mPageSize = CommonHelper.ReplaceNullInt(PageDirectoryResultRow["PageSize"].ToString());
							mNewWindow = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["NewWindow"].ToString(), false);
							mOverview = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["Overview"].ToString(), false);
							mFastAccess = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["FastAccess"].ToString(), false);
							mHome = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["Home"].ToString(), false);
							mRightIndent = CommonHelper.ReplaceNullInt(PageDirectoryResultRow["RightIndent"].ToString());
							mjQuery = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["jQuery"].ToString(), false);
							mLogoHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["LogoHide"].ToString(), false);
							mMainMenuHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["MainMenuHide"].ToString(), false);
							mBannerHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["BannerHide"].ToString(), false);
							mBreadcrumbHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["BreadcrumbHide"].ToString(), false);
							mPageMenuHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["PageMenuHide"].ToString(), false);
							mPageBarHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["PageBarHide"].ToString(), false);
							mCopyrightHide = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["CopyrightHide"].ToString(), false);
							// Type and Presentation are kept as plain integers; this code attaches
							// no meaning to their values.
							mType = CommonHelper.ReplaceNullInt(PageDirectoryResultRow["Type"].ToString());
							mPresentation = CommonHelper.ReplaceNullInt(PageDirectoryResultRow["Presentation"].ToString());
							mJumpToContent = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["JumpToContent"].ToString(), false);
							mShowTitle = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowTitle"].ToString(), false);
							mShowAuthor = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowAuthor"].ToString(), false);
							mShowUpdateTime = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowUpdateTime"].ToString(), false);
							mShowHitCount = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowHitCount"].ToString(), false);
							mShowComments = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowComments"].ToString(), false);
							mShowStaticUrl = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowStaticUrl"].ToString(), false);
							mShowKnowledgeHtml = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowKnowledgeHtml"].ToString(), false);
							mShowRelative = CommonHelper.ReplaceNullBool(PageDirectoryResultRow["ShowRelative"].ToString(), false);
							// Editor, DedicatedTo and CommentsPermission are read in each of the
							// four database-backed cases, so they come from the record of
							// whichever kind was bound last.
							mEditor = CommonHelper.ReplaceNullString(PageDirectoryResultRow["Editor"].ToString());
							mDedicatedTo = CommonHelper.ReplaceNullString(PageDirectoryResultRow["DedicatedTo"].ToString());
							mCommentsPermission = CommonHelper.ReplaceNullString(PageDirectoryResultRow["CommentsPermission"].ToString());
						}
						PortalHashTable PageDirectoryContentTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure PageDirectoryContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSelect", PageDirectoryContentTable);
						DataTable PageDirectoryContentResultTable = (DataTable)PageDirectoryContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						// Besides the common lists, page directories collect an SEO title,
						// description and keywords and a template name for each culture row.
						mSeoTitle = new ArrayList();
						mSeoDescription = new ArrayList();
						mSeoKeywords = new ArrayList();
						mTitle = new ArrayList();
						mDescription = new ArrayList();
						mKnowledgeTemplate = new ArrayList();
						mHidden = new ArrayList();
						mHiddenInNavigationOnly = new ArrayList();
						mPageHeader = new ArrayList();
						mPageFooter = new ArrayList();
						mUrl = new ArrayList();
						mThisIsLink = new ArrayList();
						mCulture = new ArrayList();
						if (PageDirectoryContentResultTable.Rows.Count >= 1)
						{
							foreach (DataRow PageDirectoryContentResultRow in PageDirectoryContentResultTable.Rows)
							{
								mSeoTitle.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["SeoTitle"].ToString()));
								mSeoDescription.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["SeoDescription"].ToString()));
								mSeoKeywords.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["SeoKeywords"].ToString()));
								mTitle.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Title"].ToString()));
								mDescription.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Description"].ToString()));
								// The Template column is stored in mKnowledgeTemplate, whose name
								// differs from the column's.
								mKnowledgeTemplate.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Template"].ToString()));
								mHidden.Add(CommonHelper.ReplaceNullBool(PageDirectoryContentResultRow["Hidden"].ToString(), false));
								mHiddenInNavigationOnly.Add(CommonHelper.ReplaceNullBool(PageDirectoryContentResultRow["HiddenInNavigationOnly"].ToString(), false));
								mPageHeader.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["PageHeader"].ToString()));
								mPageFooter.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["PageFooter"].ToString()));
								mUrl.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Url"].ToString()));
								mThisIsLink.Add(CommonHelper.ReplaceNullBool(PageDirectoryContentResultRow["ThisIsLink"].ToString(), false));
								mCulture.Add(CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Culture"].ToString()));
								if (CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
									ActionIndicatorTitle = CommonHelper.ReplaceNullString(PageDirectoryContentResultRow["ActionIndicatorTitle"].ToString());
							}
						}
						break;
					// A knowledge item reads no name or navigation settings. Its header row
					// supplies serial, update time and the editor, dedication and comment
					// permission fields.
					case KnowledgeDirectoryEnum.Knowledge:
						PortalHashTable KnowledgeTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure KnowledgeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSelect", KnowledgeTable);
						DataTable KnowledgeResultTable = (DataTable)KnowledgeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						if (KnowledgeResultTable.Rows.Count >= 1)
						{
							DataRow KnowledgeResultRow = KnowledgeResultTable.Rows[0];
							mSerial = CommonHelper.ReplaceNullInt(KnowledgeResultRow["Serial"].ToString());
							// UpdateTime uses DateTime.Now as its fallback, so that fallback
							// reflects the moment of this call rather than a fixed value.
							mUpdateTime = CommonHelper.ReplaceNullDateTime(KnowledgeResultRow["UpdateTime"].ToString(), DateTime.Now);
							mEditor = CommonHelper.ReplaceNullString(KnowledgeResultRow["Editor"].ToString());
							mDedicatedTo = CommonHelper.ReplaceNullString(KnowledgeResultRow["DedicatedTo"].ToString());
							mCommentsPermission = CommonHelper.ReplaceNullString(KnowledgeResultRow["CommentsPermission"].ToString());
						}
						PortalHashTable KnowledgeContentTable = new PortalHashTable("KnowledgeItem", mKnowledgeItem);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure KnowledgeContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSelect", KnowledgeContentTable);
						DataTable KnowledgeContentResultTable = (DataTable)KnowledgeContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
						// Knowledge content fills Title, Content, Tag, Hidden, Abstract and
						// Culture. Navigation lists such as mUrl, mPageHeader and
						// mHiddenInNavigationOnly are not recreated here and keep their earlier
						// contents.
						mTitle = new ArrayList();
						mContent = new ArrayList();
						mTag = new ArrayList();
						mHidden = new ArrayList();
						mAbstract = new ArrayList();
						mCulture = new ArrayList();
						if (KnowledgeContentResultTable.Rows.Count >= 1)
						{
							foreach (DataRow KnowledgeContentResultRow in KnowledgeContentResultTable.Rows)
							{
								mTitle.Add(CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Title"].ToString()));
								mContent.Add(CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Content"].ToString()));
								mTag.Add(CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Tag"].ToString()));
								mHidden.Add(CommonHelper.ReplaceNullBool(KnowledgeContentResultRow["Hidden"].ToString(), false));
								mAbstract.Add(CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Abstract"].ToString()));
								mCulture.Add(CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Culture"].ToString()));
								// As in the directory cases, ActionIndicatorTitle comes from the
								// last row whose culture equals the thread's current culture,
								// ignoring case.
								if (CommonHelper.ReplaceNullString(KnowledgeContentResultRow["Culture"].ToString()).ToLower() == Thread.CurrentThread.CurrentCulture.Name.ToLower())
									ActionIndicatorTitle = CommonHelper.ReplaceNullString(KnowledgeContentResultRow["ActionIndicatorTitle"].ToString());
							}
						}
						break;
				}
			}
			catch(Exception ex)
			{
				// Any failure in a query or cast is rethrown to the caller. Fields assigned before
				// the failure keep their new values, so the instance can be left partly filled.
				throw ex;
			}
		}
		/// <summary>
		/// Asks KnowledgeCurrentSerial for a serial of the current kind under the parent pParent,
		/// and stores it in mSerial without touching any other field. The procedure receives the
		/// kind as its enum name (for example "SubDirectory"), a Parent value and a Serial entry
		/// set to null.
		/// </summary>
		public void CurrentSerialBind(int pParent)
		{
			try
			{
				switch(mKnowledgeDirectory)
				{
					case KnowledgeDirectoryEnum.MainDirectory:
						// Main directories sit at the top level, so Parent is always 0 here and
						// pParent is ignored.
						PortalHashTable MainDirectoryTable = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.MainDirectory.ToString());
						MainDirectoryTable.Add("Parent", 0);
						// Serial is sent as null and then read back from the returned Hashtable
						// under the same key.
						MainDirectoryTable.Add("Serial", null);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure MainDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", MainDirectoryTable);
						// The HashTable return type is requested so named values can be read back;
						// a null result leaves mSerial unchanged.
						Hashtable MainDirectoryOutput = (Hashtable)MainDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						if (MainDirectoryOutput != null)
							mSerial = CommonHelper.ReplaceNullInt(MainDirectoryOutput["Serial"].ToString());
						break;
					// The admin main directory has no stored serial, so this call does nothing for
					// it.
					case KnowledgeDirectoryEnum.MainDirectoryAdmin:
						break;
					case KnowledgeDirectoryEnum.SubDirectory:
						// Sub directories, page directories and knowledge items pass the given
						// pParent. Apart from that and the kind string, these three cases work
						// like the MainDirectory one.
						PortalHashTable SubDirectoryTable = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.SubDirectory.ToString());
						SubDirectoryTable.Add("Parent", pParent);
						SubDirectoryTable.Add("Serial", null);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure SubDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", SubDirectoryTable);
						Hashtable SubDirectoryOutput = (Hashtable)SubDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						if (SubDirectoryOutput != null)
							mSerial = CommonHelper.ReplaceNullInt(SubDirectoryOutput["Serial"].ToString());
						break;
					case KnowledgeDirectoryEnum.PageDirectory:
						// Here the kind string is "PageDirectory"; the procedure and the way
						// mSerial is read back stay the same.
						PortalHashTable PageDirectoryTable = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.PageDirectory.ToString());
						PageDirectoryTable.Add("Parent", pParent);
						PageDirectoryTable.Add("Serial", null);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure PageDirectoryStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", PageDirectoryTable);
						Hashtable PageDirectoryOutput = (Hashtable)PageDirectoryStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						if (PageDirectoryOutput != null)
							mSerial = CommonHelper.ReplaceNullInt(PageDirectoryOutput["Serial"].ToString());
						break;
					case KnowledgeDirectoryEnum.Knowledge:
						// Here the kind string is "Knowledge", with pParent as the parent under
						// which the serial is looked up.
						PortalHashTable KnowledgeTable = new PortalHashTable("KnowledgeDirectory", KnowledgeDirectoryEnum.Knowledge.ToString());
						KnowledgeTable.Add("Parent", pParent);
						KnowledgeTable.Add("Serial", null);
						PortalComponent.BL.DataAccess.ExecuteStoredProcedure KnowledgeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeCurrentSerial", KnowledgeTable);
						Hashtable KnowledgeOutput = (Hashtable)KnowledgeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
						if (KnowledgeOutput != null)
							mSerial = CommonHelper.ReplaceNullInt(KnowledgeOutput["Serial"].ToString());
						break;
				}
			}
			catch(Exception ex)
			{
				// Failures are passed on to the caller; if the procedure call throws, mSerial
				// keeps its earlier value.
				throw ex;
			}
		}
		#endregion
	}
}
