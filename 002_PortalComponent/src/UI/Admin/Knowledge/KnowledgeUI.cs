/*
 * Holds the settings, display flags and list-valued content of a KnowledgeUI instance as a partial
 * class built on PortalComponentBase. Most members are properties that read and write a matching
 * private m-prefixed field with no checks, so a value set through one is read back unchanged; a
 * few are plain public fields. Defaults come from the field initializers, which run once per
 * instance before any constructor body runs. The constructors then overwrite only the values
 * passed to them, and the longer overloads chain through this(...), so user name is assigned first
 * and the knowledge item last.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;


using PortalComponent.UI.Menu;


namespace PortalComponent.UI.Admin.Knowledge
{
    public partial class KnowledgeUI : PortalComponentBase
    {
        #region ------------------Properties------------------	
        /// <summary>
        /// Starts empty and is set at construction only by the overloads that take
        /// pClientImagesLogicalPath; every other constructor leaves it empty until a caller assigns
        /// it.
        /// </summary>
        public String ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        /// <summary>
        /// A plain public field rather than a property, so it is read and written directly and
        /// defaults to an empty string.
        /// </summary>
        public String KnowledgeTemplateLogicalPath = "";
        /// <summary>
        /// Defaults to KnowledgeDirectoryEnum.MainDirectory through its field; constructors that
        /// take pKnowledgeDirectory replace it, and the setter accepts any enum value.
        /// </summary>
        public KnowledgeDirectoryEnum KnowledgeDirectory
        {
            get { return mKnowledgeDirectory; }
            set { mKnowledgeDirectory = value; }
        }
        /// <summary>
        /// Zero unless set; the six-argument constructor is the only one that assigns it, as the
        /// last step after its chained constructors have run.
        /// </summary>
        public Int32 KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }
        /// <summary>
        /// Starts at 1, not 0, so an instance that never sets it reports 1.
        /// </summary>
        public Int32 Serial
        {
            get { return mSerial; }
            set { mSerial = value; }
        }
        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public String OverviewPageDirectoryName
        {
            get { return mOverviewPageDirectoryName; }
            set { mOverviewPageDirectoryName = value; }
        }
        /// <summary>
        /// Because this property is named System, inside the class's expressions the simple name
        /// System finds this property before the System namespace.
        /// </summary>
        public Boolean System
        {
            get { return mSystem; }
            set { mSystem = value; }
        }
        /// <summary>
        /// Spelled in full because a bare Menu inside this namespace would name the
        /// PortalComponent.UI.Menu namespace rather than the type. Starts null, so code that reads
        /// it must assign a Menu first or check for null.
        /// </summary>
        public PortalComponent.UI.Menu.Menu Menu = null;
        /// <summary>
        /// This field and the three after it are plain public fields with empty or false defaults,
        /// read and written directly with no backing property.
        /// </summary>
        public String PageDirectoryNameOld = "";
        public String ActionIndicatorTitle = "";
        public Boolean OnPageModifyPageDirectory = false;
        public Boolean IsSystemMenu = false;
        /// <summary>
        /// This icon map and the two map and layer strings after it all start empty.
        /// </summary>
        public String InActiveMainMenuIconMap
        {
            get { return mInActiveMainMenuIconMap; }
            set { mInActiveMainMenuIconMap = value; }
        }
        public String ActiveMainMenuIconMap
        {
            get { return mActiveMainMenuIconMap; }
            set { mActiveMainMenuIconMap = value; }
        }
        public String BannerMap
        {
            get { return mBannerMap; }
            set { mBannerMap = value; }
        }
        public String BannerContentLayer
        {
            get { return mBannerContentLayer; }
            set { mBannerContentLayer = value; }
        }
        /// <summary>
        /// Defaults to 10000, not zero; the setter stores any value, including zero or negative
        /// numbers, without a range check.
        /// </summary>
        public Int32 PageSize
        {
            get { return mPageSize; }
            set { mPageSize = value; }
        }
        public Boolean NewWindow
        {
            get { return mNewWindow; }
            set { mNewWindow = value; }
        }
        /// <summary>
        /// Overview, FastAccess and Home each start false and store the given value unchanged.
        /// </summary>
        public Boolean Overview
        {
            get { return mOverview; }
            set { mOverview = value; }
        }
        public Boolean FastAccess
        {
            get { return mFastAccess; }
            set { mFastAccess = value; }
        }
        public Boolean Home
        {
            get { return mHome; }
            set { mHome = value; }
        }
        /// <summary>
        /// Starts at 0 and takes any integer as given.
        /// </summary>
        public Int32 RightIndent
        {
            get { return mRightIndent; }
            set { mRightIndent = value; }
        }
        public Boolean jQuery
        {
            get { return mjQuery; }
            set { mjQuery = value; }
        }
        /// <summary>
        /// This flag and the six ...Hide flags after it all default to false and are stored exactly
        /// as set.
        /// </summary>
        public Boolean LogoHide
        {
            get { return mLogoHide; }
            set { mLogoHide = value; }
        }
        public Boolean MainMenuHide
        {
            get { return mMainMenuHide; }
            set { mMainMenuHide = value; }
        }
        public Boolean BannerHide
        {
            get { return mBannerHide; }
            set { mBannerHide = value; }
        }
        public Boolean BreadcrumbHide
        {
            get { return mBreadcrumbHide; }
            set { mBreadcrumbHide = value; }
        }
        public Boolean PageMenuHide
        {
            get { return mPageMenuHide; }
            set { mPageMenuHide = value; }
        }
        public Boolean PageBarHide
        {
            get { return mPageBarHide; }
            set { mPageBarHide = value; }
        }
        public Boolean CopyrightHide
        {
            get { return mCopyrightHide; }
            set { mCopyrightHide = value; }
        }
        /// <summary>
        /// Type and Presentation are plain integers that start at 0; the setters keep any value
        /// without checking it against a set of known values.
        /// </summary>
        public Int32 Type
        {
            get { return mType; }
            set { mType = value; }
        }
        public Int32 Presentation
        {
            get { return mPresentation; }
            set { mPresentation = value; }
        }
        public Boolean JumpToContent
        {
            get { return mJumpToContent; }
            set { mJumpToContent = value; }
        }
        /// <summary>
        /// This flag and the seven Show... flags after it all start false, so an instance shows
        /// none of them until a caller sets them.
        /// </summary>
        public Boolean ShowTitle
        {
            get { return mShowTitle; }
            set { mShowTitle = value; }
        }
        public Boolean ShowAuthor
        {
            get { return mShowAuthor; }
            set { mShowAuthor = value; }
        }
        public Boolean ShowUpdateTime
        {
            get { return mShowUpdateTime; }
            set { mShowUpdateTime = value; }
        }
        public Boolean ShowHitCount
        {
            get { return mShowHitCount; }
            set { mShowHitCount = value; }
        }
        public Boolean ShowComments
        {
            get { return mShowComments; }
            set { mShowComments = value; }
        }
        public Boolean ShowStaticUrl
        {
            get { return mShowStaticUrl; }
            set { mShowStaticUrl = value; }
        }
        public Boolean ShowKnowledgeHtml
        {
            get { return mShowKnowledgeHtml; }
            set { mShowKnowledgeHtml = value; }
        }
        public Boolean ShowRelative
        {
            get { return mShowRelative; }
            set { mShowRelative = value; }
        }
        /// <summary>
        /// Returns the local time captured by the field initializer when the instance was built,
        /// not the time of the read; an instance created and read a minute later still returns its
        /// creation time unless this is set.
        /// </summary>
        public DateTime UpdateTime
        {
            get { return mUpdateTime; }
            set { mUpdateTime = value; }
        }
        public String Editor
        {
            get { return mEditor; }
            set { mEditor = value; }
        }
        public String DedicatedTo
        {
            get { return mDedicatedTo; }
            set { mDedicatedTo = value; }
        }
        public String CommentsPermission
        {
            get { return mCommentsPermission; }
            set { mCommentsPermission = value; }
        }
        public Boolean Wizard
        {
            get { return mWizard; }
            set { mWizard = value; }
        }
        /// <summary>
        /// This and every ArrayList property below start as null, so readers must assign a list or
        /// check for null before using Count or an index. The getter hands back the stored
        /// reference, so changes made through the returned list alter this instance's list, and
        /// elements come back as object and need a cast.
        /// </summary>
        public ArrayList WizardPreviousTitle
        {
            get { return mWizardPreviousTitle; }
            set { mWizardPreviousTitle = value; }
        }
        public ArrayList WizardNextTitle
        {
            get { return mWizardNextTitle; }
            set { mWizardNextTitle = value; }
        }
        public ArrayList SeoTitle
        {
            get { return mSeoTitle; }
            set { mSeoTitle = value; }
        }
        public ArrayList SeoDescription
        {
            get { return mSeoDescription; }
            set { mSeoDescription = value; }
        }
        public ArrayList SeoKeywords
        {
            get { return mSeoKeywords; }
            set { mSeoKeywords = value; }
        }
        public ArrayList KnowledgeTemplate
        {
            get { return mKnowledgeTemplate; }
            set { mKnowledgeTemplate = value; }
        }
        public ArrayList Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }
        public ArrayList Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }
        public ArrayList Hidden
        {
            get { return mHidden; }
            set { mHidden = value; }
        }
        public ArrayList HiddenInNavigationOnly
        {
            get { return mHiddenInNavigationOnly; }
            set { mHiddenInNavigationOnly = value; }
        }
        public ArrayList PageHeader
        {
            get { return mPageHeader; }
            set { mPageHeader = value; }
        }
        public ArrayList PageFooter
        {
            get { return mPageFooter; }
            set { mPageFooter = value; }
        }
        /// <summary>
        /// Url and ThisIsLink follow the same null-until-assigned rule as the other lists.
        /// </summary>
        public ArrayList Url
        {
            get { return mUrl; }
            set { mUrl = value; }
        }
        public ArrayList ThisIsLink
        {
            get { return mThisIsLink; }
            set { mThisIsLink = value; }
        }
        public ArrayList Content
        {
            get { return mContent; }
            set { mContent = value; }
        }
        public ArrayList Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        public ArrayList Abstract
        {
            get { return mAbstract; }
            set { mAbstract = value; }
        }
        public ArrayList Culture
        {
            get { return mCulture; }
            set { mCulture = value; }
        }
        /// <summary>
        /// These icon and banner lists and the three ...Name lists after them also start null and
        /// are stored by reference.
        /// </summary>
        public ArrayList InActiveMainMenuIcon
        {
            get { return mInActiveMainMenuIcon; }
            set { mInActiveMainMenuIcon = value; }
        }
        public ArrayList ActiveMainMenuIcon
        {
            get { return mActiveMainMenuIcon; }
            set { mActiveMainMenuIcon = value; }
        }
        public ArrayList Banner
        {
            get { return mBanner; }
            set { mBanner = value; }
        }
        public ArrayList InActiveMainMenuIconName
        {
            get { return mInActiveMainMenuIconName; }
            set { mInActiveMainMenuIconName = value; }
        }
        public ArrayList ActiveMainMenuIconName
        {
            get { return mActiveMainMenuIconName; }
            set { mActiveMainMenuIconName = value; }
        }
        public ArrayList BannerName
        {
            get { return mBannerName; }
            set { mBannerName = value; }
        }
        /// <summary>
        /// This flag and RenderPageHeaderFooter are the only Boolean properties that default to
        /// true; all other Boolean members start false.
        /// </summary>
        public Boolean RenderSimplifiedChineseTraditionalChineseTranslateCheckbox
        {
            get { return mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox; }
            set { mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = value; }
        }
        public Boolean RenderPageHeaderFooter
        {
            get { return mRenderPageHeaderFooter; }
            set { mRenderPageHeaderFooter = value; }
        }
        /// <summary>
        /// Starts empty and is stored as given.
        /// </summary>
        public String RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }
        /// <summary>
        /// These two strings and the bookmark flag are plain public fields with empty or false
        /// defaults.
        /// </summary>
        public String BannerLayer = "";
        public String BannerLayer2Save = "";
        public Boolean GotoBannerLayerBookmark = false;
        /// <summary>
        /// Starts empty and is stored as given.
        /// </summary>
        public String Keyword
        {
            get { return mKeyword; }
            set { mKeyword = value; }
        }
        /// <summary>
        /// Read-only: it has no setter, so callers can only read it, and it stays an empty string
        /// unless code in the class writes mQueryPersistString.
        /// </summary>
        public String QueryPersistString
        {
            get { return mQueryPersistString; }
        }
        #endregion

        #region ------------------Variables-------------------	
        /// <summary>
        /// Backing fields for the properties above; their initializers supply every default an
        /// instance has before any constructor body assigns a value.
        /// </summary>
        private String mClientImagesLogicalPath = "";
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private Int32 mKnowledgeItem = 0;
        private Int32 mSerial = 1;
        private String mName = "";
        private String mOverviewPageDirectoryName = "";
        private Boolean mSystem = false;
        private String mInActiveMainMenuIconMap = "";
        private String mActiveMainMenuIconMap = "";
        private String mBannerMap = "";
        private String mBannerContentLayer = "";
        private Int32 mPageSize = 10000;
        private Boolean mNewWindow = false;
        private Boolean mOverview = false;
        private Boolean mFastAccess = false;
        private Boolean mHome = false;
        private Int32 mRightIndent = 0;
        private Boolean mjQuery = false;
        private Boolean mLogoHide = false;
        private Boolean mMainMenuHide = false;
        private Boolean mBannerHide = false;
        private Boolean mBreadcrumbHide = false;
        private Boolean mPageMenuHide = false;
        private Boolean mPageBarHide = false;
        private Boolean mCopyrightHide = false;
        private Int32 mType = 0;
        private Int32 mPresentation = 0;
        private Boolean mJumpToContent = false;
        private Boolean mShowTitle = false;
        private Boolean mShowAuthor = false;
        private Boolean mShowUpdateTime = false;
        private Boolean mShowHitCount = false;
        private Boolean mShowComments = false;
        private Boolean mShowStaticUrl = false;
        private Boolean mShowKnowledgeHtml = false;
        private Boolean mShowRelative = false;
        /// <summary>
        /// Evaluated once when the instance is created, using local time rather than UTC.
        /// </summary>
        private DateTime mUpdateTime = DateTime.Now;
        private String mEditor = "";
        private String mDedicatedTo = "";
        private String mCommentsPermission = "";
        private Boolean mWizard = false;
        private ArrayList mWizardPreviousTitle = null;
        private ArrayList mWizardNextTitle = null;
        private ArrayList mSeoTitle = null;
        private ArrayList mSeoDescription = null;
        private ArrayList mSeoKeywords = null;
        private ArrayList mKnowledgeTemplate = null;
        private ArrayList mTitle = null;
        private ArrayList mDescription = null;
        private ArrayList mHidden = null;
        private ArrayList mHiddenInNavigationOnly = null;
        private ArrayList mPageHeader = null;
        private ArrayList mPageFooter = null;
        private ArrayList mUrl = null;
        private ArrayList mThisIsLink = null;
        private ArrayList mContent = null;
        private ArrayList mTag = null;
        private ArrayList mAbstract = null;
        private ArrayList mCulture = null;
        private ArrayList mInActiveMainMenuIcon = null;
        private ArrayList mActiveMainMenuIcon = null;
        private ArrayList mBanner = null;
        private ArrayList mInActiveMainMenuIconName = null;
        private ArrayList mActiveMainMenuIconName = null;
        private ArrayList mBannerName = null;
        private Boolean mRenderSimplifiedChineseTraditionalChineseTranslateCheckbox = true;
        private Boolean mRenderPageHeaderFooter = true;
        private String mRedirectBack = "";
        private String mKeyword = "";
        private String mQueryPersistString = "";
        #endregion

        #region ------------------Constructors----------------	
        /// <summary>
        /// Leaves every field at its initializer value.
        /// </summary>
        public KnowledgeUI()
        {

        }
        /// <summary>
        /// Sets UserName only; the directory stays MainDirectory and all paths stay empty.
        /// </summary>
        public KnowledgeUI(String pUserName)
        {
            UserName = pUserName;
        }
        /// <summary>
        /// Sets only the directory and leaves every other field at its default.
        /// </summary>
        public KnowledgeUI(KnowledgeDirectoryEnum pKnowledgeDirectory)
        {
            mKnowledgeDirectory = pKnowledgeDirectory;
        }
        /// <summary>
        /// The chained constructor sets the directory first, then this body stores the client
        /// images path.
        /// </summary>
        public KnowledgeUI(String pClientImagesLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory) : this(pKnowledgeDirectory)
        {
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }
        /// <summary>
        /// Chains to the user-name constructor, then sets BaseUrl and the directory;
        /// ClientImagesLogicalPath keeps its empty default.
        /// </summary>
        public KnowledgeUI(String pUserName, String pBaseUrl, KnowledgeDirectoryEnum pKnowledgeDirectory) : this(pUserName)
        {
            BaseUrl = pBaseUrl;
            mKnowledgeDirectory = pKnowledgeDirectory;
        }
        /// <summary>
        /// Repeats the BaseUrl and directory assignments of the three-argument overload instead of
        /// chaining to it, and also stores the client images path.
        /// </summary>
        public KnowledgeUI(String pUserName, String pBaseUrl, String pClientImagesLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory) : this(pUserName)
        {
            BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mKnowledgeDirectory = pKnowledgeDirectory;
        }
        /// <summary>
        /// Runs the four-argument constructor, which itself runs the user-name one, and sets
        /// ThisContextPage last, so all four earlier values are in place before it.
        /// </summary>
        public KnowledgeUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory) : this(pUserName, pBaseUrl, pClientImagesLogicalPath, pKnowledgeDirectory)
        {
            ThisContextPage = pThisContextPage;
        }
        /// <summary>
        /// The chain runs 482 to 478 to 472 to 455, so UserName is set first, then BaseUrl, the
        /// path and the directory, then ThisContextPage, and finally the knowledge item. For
        /// example, passing 5 as pKnowledgeItem gives KnowledgeItem 5 while Serial stays at its
        /// default of 1.
        /// </summary>
        public KnowledgeUI(String pUserName, String pBaseUrl, String pThisContextPage, String pClientImagesLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory,Int32 pKnowledgeItem) : this(pUserName, pBaseUrl, pThisContextPage, pClientImagesLogicalPath, pKnowledgeDirectory)
        {
            mKnowledgeItem = pKnowledgeItem;
        }
        #endregion
    }
}
