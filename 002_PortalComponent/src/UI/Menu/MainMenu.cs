/*
 * MainMenu is a top-level portal menu entry that adds menu-kind flags, icon maps, banner settings
 * and a list of banner layers to what MenuBase holds. The full constructor stores its own values,
 * hands the rest to the base constructor, then runs PropertyInit. PropertyInit builds BannerLayers
 * by checking the disk for one banner image per layer number, trying each image format in turn. If
 * this menu has no banner images, it falls back to the common banner set up by the "BannerMap" and
 * "BannerContentLayer" options. DefaultBannerLayersBuild builds that same common banner without
 * needing a menu instance.
 */
using System;

namespace PortalComponent.UI.Menu
{
    public class MainMenu : MenuBase
    {
        #region Properties & Variables

        /// <summary>
        /// Virtual folder of the client images. It is passed through CommonHelper.PathTrim with "/"
        /// before "/" and a banner file name are appended, and the result is resolved with
        /// Server.MapPath.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }
        private bool mIsSystemMenu = false;
        public bool IsSystemMenu
        {
            get { return mIsSystemMenu; }
            set { mIsSystemMenu = value; }
        }
        private bool mIsAdminMenu = false;
        public bool IsAdminMenu
        {
            get { return mIsAdminMenu; }
            set { mIsAdminMenu = value; }
        }
        private bool mIsCommunityMenu = false;
        public bool IsCommunityMenu
        {
            get { return mIsCommunityMenu; }
            set { mIsCommunityMenu = value; }
        }
        private bool mIsKnowledgeMenu = false;
        public bool IsKnowledgeMenu
        {
            get { return mIsKnowledgeMenu; }
            set { mIsKnowledgeMenu = value; }
        }
        /// <summary>
        /// Starts as an empty collection, not null, so callers can add sub menus right after either
        /// constructor runs.
        /// </summary>
        private SubMenus mSubMenus = new SubMenus();
        public SubMenus SubMenus
        {
            get { return mSubMenus; }
            set { mSubMenus = value; }
        }
        private string mInActiveMainMenuIconMap = "";
        public string InActiveMainMenuIconMap
        {
            get { return mInActiveMainMenuIconMap; }
            set { mInActiveMainMenuIconMap = value; }
        }
        private string mActiveMainMenuIconMap = "";
        public string ActiveMainMenuIconMap
        {
            get { return mActiveMainMenuIconMap; }
            set { mActiveMainMenuIconMap = value; }
        }

        private string mBannerMap = "";
        public string BannerMap
        {
            get { return mBannerMap; }
            set { mBannerMap = value; }
        }
        private string mBannerContentLayer = "";
        public string BannerContentLayer
        {
            get { return mBannerContentLayer; }
            set { mBannerContentLayer = value; }
        }

        /// <summary>
        /// None of these public fields are set by the code here. BannerLayers stays null until
        /// PropertyInit runs.
        /// </summary>
        public bool Home = false;
        public string FirstVisiblePageMenuName = "";
        public SubMenu OverviewSubMenu = null;
        public BannerLayers BannerLayers = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Does not call PropertyInit, so BannerLayers stays null for menus built this way.
        /// </summary>
        public MainMenu()
        {
        }
        /// <summary>
        /// The base constructor runs first, so Name is already set when PropertyInit uses it. The
        /// banner fields must be stored before PropertyInit runs because it reads them.
        /// </summary>
        public MainMenu(string pClientImagesLogicalPath,
                         bool pIsSystemMenu,
                         bool pIsAdminMenu,
                         bool pIsCommunityMenu,
                         bool pIsKnowledgeMenu,
                         string pInActiveMainMenuIconMap,
                         string pActiveMainMenuIconMap,
                         string pBannerMap,
                         string pBannerContentLayer,
                         bool pNewWindow,
                         string pUserRole,
                         string pUrl,
                         bool pThisIsLink,
                         string pName,
                         string pTitle,
                         string pDescription,
                         bool pHidden,
                         bool pHiddenInNavigationOnly)
            : base(pNewWindow,
                    pUserRole,
                    pUrl,
                    pThisIsLink,
                    pName,
                    pTitle,
                    pDescription,
                    pHidden,
                    pHiddenInNavigationOnly)
        {
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mIsSystemMenu = pIsSystemMenu;
            mIsAdminMenu = pIsAdminMenu;
            mIsCommunityMenu = pIsCommunityMenu;
            mIsKnowledgeMenu = pIsKnowledgeMenu;
            mInActiveMainMenuIconMap = pInActiveMainMenuIconMap;
            mActiveMainMenuIconMap = pActiveMainMenuIconMap;
            mBannerMap = pBannerMap;
            mBannerContentLayer = pBannerContentLayer;

            // Needs a live request, because PropertyInit calls HttpContext.Current.Server.MapPath.
            PropertyInit();
        }

        /// <summary>
        /// Fills BannerLayers from the images that exist on disk. A layer with no image in any
        /// format is skipped, so the collection may be empty.
        /// </summary>
        private void PropertyInit()
        {
            //BannerLayers Property Initialize
            BannerLayers = new BannerLayers();

            string sSeqNo = "";
            string sMap = "";
            string sContentLayer = "";
            string sImageFileName = "";
            string sImageFileExtension = "";
            int intBannerLayer = 1;
            int intSeqNo = 0;
            //Menu banner
            intBannerLayer = CommonHelper.BannerLayersResolve(mBannerMap);
            // Sequence numbers count only the images that are found, so they stay 1, 2, 3 with no
            // gaps. Example: if layers 1 and 3 have images but layer 2 does not, they get sequence
            // numbers "1" and "2". Their map and content options are still looked up with layer
            // numbers "1" and "3".
            intSeqNo = 0;
            // Runs once for each layer counted by BannerLayersResolve from the menu's banner map.
            // If the count is zero or less, the loop does not run.
            for (int i = 1; i <= intBannerLayer; i++)
            {
                // Formats are tried in the order their names appear in ClientImagesFormatEnum. The
                // first format whose file exists is used.
                foreach (string sImageFormat in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    // The file name depends on the menu Name and the current thread's culture
                    // name, so each culture has its own banner images.
                    sImageFileName = String.Format("{0}/{1}", CommonHelper.PathTrim(mClientImagesLogicalPath, "/"), CommonHelper.BannerNaming(Name, System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim(), i, sImageFormat));
                    if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(sImageFileName)))
                    {
                        intSeqNo += 1;
                        sSeqNo = intSeqNo.ToString();
                        // Takes the value for layer i out of the map string for many layers, keyed
                        // by the layer number as text.
                        sMap = CommonHelper.MultiBannerLayerOptionValueGet(mBannerMap, i.ToString());
                        sContentLayer = CommonHelper.MultiBannerLayerOptionValueGet(mBannerContentLayer, i.ToString());
                        sImageFileName = sImageFileName;
                        sImageFileExtension = sImageFormat;
                        BannerLayer oBannerLayer = new BannerLayer(sSeqNo, sMap, sContentLayer, sImageFileName, sImageFileExtension);
                        BannerLayers.Add(oBannerLayer);
                        // Stops trying other formats once one image is found, so each layer adds
                        // at most one entry.
                        break;
                    }
                }
            }

            //Default Common Banner
            if (BannerLayers.Count == 0)
            {
                // The common banner's layer count comes from the "BannerMap" option for the
                // current culture, not from this menu's mBannerMap.
                intBannerLayer = CommonHelper.BannerLayersResolve(CommonHelper.GetOption("BannerMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()));
                intSeqNo = 0;
                for (int i = 1; i <= intBannerLayer; i++)
                {
                    foreach (string sImageFormat in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                    {
                        // DefaultBannerNaming is not given the menu name, so every menu that falls
                        // back shares the same image files.
                        sImageFileName = String.Format("{0}/{1}", CommonHelper.PathTrim(mClientImagesLogicalPath, "/"), CommonHelper.DefaultBannerNaming(System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim(), i, sImageFormat));
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(sImageFileName)))
                        {
                            intSeqNo += 1;
                            sSeqNo = intSeqNo.ToString();
                            // Both option values are read again for each image found, using the
                            // same culture as the file name.
                            sMap = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption("BannerMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()), i.ToString());
                            sContentLayer = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption("BannerContentLayer", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()), i.ToString());
                            sImageFileName = sImageFileName;
                            sImageFileExtension = sImageFormat;
                            BannerLayer oBannerLayer = new BannerLayer(sSeqNo, sMap, sContentLayer, sImageFileName, sImageFileExtension);
                            BannerLayers.Add(oBannerLayer);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Method

        #region Static

        /// <summary>
        /// Builds the same common banner as the fallback in PropertyInit, but for a given image
        /// path and without a MainMenu instance. It returns an empty collection when no image
        /// exists, and it needs HttpContext.Current to resolve paths.
        /// </summary>
        public static BannerLayers DefaultBannerLayersBuild(string pClientImagesLogicalPath)
        {
            // Banner Layer
            BannerLayers oBannerLayers = new BannerLayers();
            string sSeqNo = "";
            string sMap = "";
            string sContentLayer = "";
            string sImageFileName = "";
            string sImageFileExtension = "";

            int intBannerLayer = CommonHelper.BannerLayersResolve(CommonHelper.GetOption("BannerMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()));
            int intSeqNo = 0;
            for (int i = 1; i <= intBannerLayer; i++)
            {
                foreach (string sImageFormat in System.Enum.GetNames(typeof(ClientImagesFormatEnum)))
                {
                    sImageFileName = String.Format("{0}/{1}", CommonHelper.PathTrim(pClientImagesLogicalPath, "/"), CommonHelper.DefaultBannerNaming(System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim(), i, sImageFormat));
                    if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(sImageFileName)))
                    {
                        // The sequence number goes up only when an image is found, as in
                        // PropertyInit.
                        intSeqNo += 1;
                        sSeqNo = intSeqNo.ToString();
                        sMap = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption("BannerMap", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()), i.ToString());
                        sContentLayer = CommonHelper.MultiBannerLayerOptionValueGet(CommonHelper.GetOption("BannerContentLayer", System.Threading.Thread.CurrentThread.CurrentCulture.Name.Trim()), i.ToString());
                        sImageFileName = sImageFileName;
                        sImageFileExtension = sImageFormat;
                        BannerLayer oBannerLayer = new BannerLayer(sSeqNo, sMap, sContentLayer, sImageFileName, sImageFileExtension);
                        oBannerLayers.Add(oBannerLayer);
                        // Takes the first matching format only, so each layer number adds at most
                        // one BannerLayer.
                        break;
                    }
                }
            }

            // The caller gets a new collection each time; it is not cached or shared with any
            // menu.
            return oBannerLayers;
        }
        #endregion

        #endregion

    }
}
