/*
 * Saves an administrator's edits to one node of the knowledge tree, choosing the work by
 * KnowledgeDirectory: main directory, admin menu, sub directory, page directory or a single
 * knowledge item. The main, sub, page and knowledge branches each build a KnowledgeUI object whose
 * BuildStoredProcedureParameterValues result seeds the parameters. They call a modify stored
 * procedure, then a content stored procedure once per culture entry. The main directory and admin
 * menu branches also merge banner settings and rename, delete or save client image files under
 * ClientImagesLogicalPath, which can rewrite the menu height option and regenerate the client
 * stylesheet; the admin branch stores its values as options instead of calling a procedure. After
 * Execute the caller reads RedirectBack and, for three kinds, PageDirectoryNameOld and
 * PageDirectoryName.
 */
using System;
using System.Collections;
using System.Web;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Knowledge
{
    public class KnowledgeModify : PortalComponentBase
    {

        /// <summary>
        /// Logical path of the client images folder. Image file names from the naming helpers are
        /// appended to it, and ClientImagesPhysicalPath rejects any file that maps outside the
        /// folder it maps to.
        /// </summary>
        public String ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        /// <summary>
        /// Selects the branch Execute runs; a value with no case in the switch makes Execute return
        /// without doing anything.
        /// </summary>
        public KnowledgeDirectoryEnum KnowledgeDirectory
        {
            get { return mKnowledgeDirectory; }
            set { mKnowledgeDirectory = value; }
        }

        /// <summary>
        /// ID of the node being edited. Execute sends it as MainDirectoryID, SubDirectoryID,
        /// PageDirectoryID or KnowledgeID, depending on KnowledgeDirectory. The admin menu branch
        /// does not use it.
        /// </summary>
        public Int32 KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }

        /// <summary>
        /// Filled by Execute from the UI object's RedirectBack, so the caller can redirect after
        /// Execute returns. If Execute throws, it keeps its earlier value.
        /// </summary>
        public String RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        // Public membervariables
        public String PageDirectoryNameOld = "";
        /// <summary>
        /// Outputs of Execute for the main, sub and page branches. The old name comes from the UI
        /// object. The new name is OverviewPageDirectoryName for main and sub directories and Name
        /// for a page directory. The admin and knowledge branches leave both fields as they were.
        /// </summary>
        public String PageDirectoryName = "";

        // User editable banners and visuals settings per Page Sets
        public String BannerLayer2Save = "";

        // Private membervariables
        private String mClientImagesLogicalPath = "";
        /// <summary>
        /// A parameterless instance edits a main directory with ID 0 until the properties are set.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private Int32 mKnowledgeItem = 0;
        private String mRedirectBack = "";

        // Constructors

        public KnowledgeModify()  { }

        /// <summary>
        /// BannerLayer2Save is not set here. Callers that edit banners assign it before Execute:
        /// the main and admin branches copy it into their KnowledgeUI object and resolve the banner
        /// layer index from it.
        /// </summary>
        public KnowledgeModify(String pUserName,
                               String pClientImagesLogicalPath,
                               KnowledgeDirectoryEnum pKnowledgeDirectory,
                               Int32 pKnowledgeItem)
        {
            // Navigation info
            this.UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mKnowledgeDirectory = pKnowledgeDirectory;
            mKnowledgeItem = pKnowledgeItem;
        }

        // Methods

        public void Execute()
        {
            try
            {
                // A failure anywhere in a branch propagates out of Execute. Steps already done,
                // such as stored procedure calls or saved files, stay done, and the output fields
                // set at the end of the branch are not updated.
                switch (mKnowledgeDirectory)
                {
                    // Order in this branch: read the old name and old banner strings, merge them,
                    // save the directory data, rename files if the name changed, upload icons,
                    // regenerate the stylesheet if needed, upload banners, save each culture's
                    // content, then set the outputs.
                    case KnowledgeDirectoryEnum.MainDirectory:
                        // [MainDirectory]
                            String MainDirectoryNameOld = PortalComponent.UI.UIHelper.GetMainDirectoryNameFromMainDirectoryID(UserName, mKnowledgeItem);

                            // The old name is read before MainDirectoryModify runs. The rename
                            // step compares it with the edited name and uses it to find the
                            // existing files.
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure MainStoredProcedure = null;
                            Hashtable MainReturnValues = new Hashtable();

                            // Directory data
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI MainKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mClientImagesLogicalPath, mKnowledgeDirectory);
                            // Only the main and admin branches give KnowledgeUI the images path
                            // and the banner layer being saved; the sub, page and knowledge
                            // branches create it without them.
                            MainKnowledgeUI.BannerLayer2Save = BannerLayer2Save;

                            PortalHashTable MainParams = new PortalHashTable(MainKnowledgeUI.BuildStoredProcedureParameterValues());

                            // Merge the edited banner layer into the stored banner settings
                            String MainBannerMapOld = PortalComponent.UI.UIHelper.GetBannerMapByMainDirectoryName(UserName, MainDirectoryNameOld);
                            String MainBannerContentLayerOld = PortalComponent.UI.UIHelper.GetBannerContentLayerByMainDirectoryName(UserName, MainDirectoryNameOld);
                            // The new values come from the parameters KnowledgeUI built. The old
                            // ones are looked up by the old directory name, so they are found even
                            // when the name is being changed.
                            String MainBannerMapNew = MainParams["BannerMap"].ToString();
                            String MainBannerContentLayerNew = MainParams["BannerContentLayer"].ToString();

                            // The merged strings replace the entries in MainParams, so
                            // MainDirectoryModify receives the merged values, not the raw form
                            // values. MainBannerMapOld is kept unchanged and is used again below
                            // to count banner layers for the rename.
                            MainParams["BannerMap"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(MainBannerMapOld, MainBannerMapNew, BannerLayer2Save);
                            MainParams["BannerContentLayer"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(MainBannerContentLayerOld, MainBannerContentLayerNew, BannerLayer2Save);

                            MainParams.Add("User", UserName);
                            // MainDirectoryID carries mKnowledgeItem. The same ID is sent again
                            // with each content call below.
                            MainParams.Add("MainDirectoryID", mKnowledgeItem);

                            // MainDirectoryModify runs before any file is touched. If it throws,
                            // no image is renamed, deleted or saved.
                            MainStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryModify", MainParams);

                            MainReturnValues = (Hashtable)MainStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            // Cultures holds DictionaryEntry items whose Value is the culture
                            // name. Index i is used both on this list and on the per-culture lists
                            // of KnowledgeUI below, so the code treats them as parallel. A null
                            // list skips the rename and every upload, but not the content calls.
                            ArrayList MainImagesCultures = CommonHelper.Cultures;

                            // Rename images when the directory name changed
                            if (MainDirectoryNameOld.Trim().ToLower() != MainKnowledgeUI.Name.Trim().ToLower() && MainImagesCultures != null)
                            {
                                // Each culture and each image format gets its own inactive icon,
                                // active icon and banner files. All of them are moved so the files
                                // follow the new directory name.
                                for (Int32 i = 0; i <= MainImagesCultures.Count - 1; i++)
                                {
                                    // The name comparison trims and lowercases both sides. A
                                    // change only in case or surrounding spaces, such as "News" to
                                    // " news ", does not trigger the rename.
                                    String CultureName = (String)((System.Collections.DictionaryEntry)MainImagesCultures[i]).Value;

                                    // Enum.GetNames returns every member name of
                                    // ClientImagesFormatEnum, so each image format is tried in
                                    // turn; only files that exist are moved.
                                    foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                    {
                                        // Old and new paths differ only in the directory name
                                        // passed to the naming helper. Both go through
                                        // ClientImagesPhysicalPath outside the try block, so a
                                        // path that maps outside the images folder throws and ends
                                        // the whole Execute call.
                                        String InActiveOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.InActiveMainMenuIconNaming(MainDirectoryNameOld, FormatName, CultureName));
                                        String InActiveNewFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.InActiveMainMenuIconNaming(MainKnowledgeUI.Name, FormatName, CultureName));

                                        // Only existing files are moved, so formats or cultures
                                        // that never had an icon are skipped without error.
                                        if (System.IO.File.Exists(InActiveOldFileName))
                                        {
                                            // A failed move is ignored and the old file stays in
                                            // place. File.Move throws, for example, when a file
                                            // with the new name already exists. The loop then
                                            // continues with the next file.
                                            try { System.IO.File.Move(InActiveOldFileName, InActiveNewFileName); }
                                            catch { }
                                        }

                                        // The active icon of the same culture and format is moved
                                        // under the same rules as the inactive one.
                                        String ActiveOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.ActiveMainMenuIconNaming(MainDirectoryNameOld, FormatName, CultureName));
                                        String ActiveNewFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.ActiveMainMenuIconNaming(MainKnowledgeUI.Name, FormatName, CultureName));

                                        if (System.IO.File.Exists(ActiveOldFileName))
                                        {
                                            try { System.IO.File.Move(ActiveOldFileName, ActiveNewFileName); }
                                            catch { }
                                        }

                                        // Every banner layer of the culture, as counted in the
                                        // stored banner map, is renamed.
                                        Int32 BannerLayerCount = CommonHelper.BannerLayersResolve(MainBannerMapOld, CultureName);
                                        // Layer indices start at 1, and the count is read from the
                                        // old banner map for this culture. With a count of 2,
                                        // layers 1 and 2 are renamed; with 0 or less, none are.
                                        for (Int32 BannerLayerIndex = 1; BannerLayerIndex <= BannerLayerCount; BannerLayerIndex++)
                                        {
                                            String BannerOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.BannerNaming(MainDirectoryNameOld, CultureName, BannerLayerIndex, FormatName));
                                            String BannerNewFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.BannerNaming(MainKnowledgeUI.Name, CultureName, BannerLayerIndex, FormatName));

                                            // Banner files follow the same rule: missing files are
                                            // skipped and failed moves are ignored.
                                            if (System.IO.File.Exists(BannerOldFileName))
                                            {
                                                try { System.IO.File.Move(BannerOldFileName, BannerNewFileName); }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }

                            // Set when an uploaded main menu icon changes the stored menu height.
                            // It is checked once after both icon loops, so the stylesheet is
                            // regenerated at most once per Execute in this branch.
                            Boolean MainRefreshNeeded = false;

                            // Images Upload
                            if (MainImagesCultures != null)
                            {

                                // A null icon list means no inactive icons were posted. Within the
                                // list, a null entry at index i means none was posted for that
                                // culture.
                                if (MainKnowledgeUI.InActiveMainMenuIcon != null)
                                {
                                    for (Int32 i = 0; i <= MainImagesCultures.Count - 1; i++)
                                    {

                                        if (MainKnowledgeUI.InActiveMainMenuIcon[i] != null)
                                        {
                                            // The posted file and its target relative name come
                                            // from two lists read at the same culture index.
                                            HttpPostedFile File = (HttpPostedFile)MainKnowledgeUI.InActiveMainMenuIcon[i];
                                            String ServerRelativeFileName = (String)MainKnowledgeUI.InActiveMainMenuIconName[i];

                                            // Delete old Files
                                            foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                            {
                                                // Before saving, every format of this culture's icon
                                                // under the new directory name is deleted, so an
                                                // earlier upload in another format does not remain
                                                // beside the new file. This runs after the rename
                                                // step, so files just renamed to the new name are
                                                // removed too. Delete failures are ignored.
                                                String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.InActiveMainMenuIconNaming(MainKnowledgeUI.Name, FormatName, (String)((System.Collections.DictionaryEntry)MainImagesCultures[i]).Value));

                                                if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                {
                                                    try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                    catch { }
                                                }
                                            }

                                            // The target path is the relative name from
                                            // KnowledgeUI, mapped and checked directly. It is not
                                            // prefixed with ClientImagesLogicalPath as the naming
                                            // helpers' results are.
                                            String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                            String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                            // Missing folders on the target path are created
                                            // before SaveAs, which needs the folder to exist.
                                            if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                            File.SaveAs(ServerPhysicalFileName);

                                            // Main menu height based on the uploaded icon
                                            Int32 NewHeight = CommonHelper.MeasureClientImages(ServerRelativeFileName, false).Height;

                                            // The height is measured from the saved image. It is
                                            // stored only when the option MainMenuRenderOption is
                                            // "4" after trimming and the height is positive. When
                                            // several cultures upload, the last culture in the
                                            // list with a positive height sets MainMenuHeight:
                                            // heights 30 then 42 leave 42.
                                            if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && NewHeight > 0)
                                            {
                                                CommonHelper.SetOption("MainMenuHeight", NewHeight.ToString());
                                                MainRefreshNeeded = true;
                                            }
                                        }

                                    }
                                }
                            }

                            // Active images
                            if (MainImagesCultures != null)
                            {

                                // The active icons go through the same steps with the active icon
                                // naming. This loop runs second, so a positive height measured
                                // here replaces one set by the inactive loop.
                                if (MainKnowledgeUI.ActiveMainMenuIcon != null)
                                {
                                    for (Int32 i = 0; i <= MainImagesCultures.Count - 1; i++)
                                    {

                                        if (MainKnowledgeUI.ActiveMainMenuIcon[i] != null)
                                        {
                                            HttpPostedFile File = (HttpPostedFile)MainKnowledgeUI.ActiveMainMenuIcon[i];
                                            String ServerRelativeFileName = (String)MainKnowledgeUI.ActiveMainMenuIconName[i];

                                            // Delete old Files
                                            foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                            {
                                                String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.ActiveMainMenuIconNaming(MainKnowledgeUI.Name, FormatName, (String)((System.Collections.DictionaryEntry)MainImagesCultures[i]).Value));

                                                if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                {
                                                    try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                    catch { }
                                                }
                                            }

                                            String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                            String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                            if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                            File.SaveAs(ServerPhysicalFileName);

                                            // Main menu height based on the uploaded icon
                                            Int32 NewHeight = CommonHelper.MeasureClientImages(ServerRelativeFileName, false).Height;

                                            if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && NewHeight > 0)
                                            {
                                                CommonHelper.SetOption("MainMenuHeight", NewHeight.ToString());
                                                MainRefreshNeeded = true;
                                            }
                                        }

                                    }
                                }
                            }

                            // Refresh CSS on the fly if the menu height changed
                            if (MainRefreshNeeded)
                            {
                                // Options are reloaded before the stylesheet is regenerated from
                                // ClientImagesLogicalPath.
                                CommonHelper.RefreshOptions();

                                CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
                            }

                            // Banner Upload
                            if (MainImagesCultures != null)
                            {

                                // Banners go through the same delete, create-folder and save
                                // steps, but never change the menu height.
                                if (MainKnowledgeUI.Banner != null)
                                {
                                    for (Int32 i = 0; i <= MainImagesCultures.Count - 1; i++)
                                    {

                                        if (MainKnowledgeUI.Banner[i] != null)
                                        {
                                            HttpPostedFile File = (HttpPostedFile)MainKnowledgeUI.Banner[i];
                                            String ServerRelativeFileName = (String)MainKnowledgeUI.BannerName[i];

                                            // Delete old Files
                                            foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                            {
                                                // The layer index comes from BannerLayer2Save for
                                                // this culture, so only that layer's old files are
                                                // deleted and other layers' banners stay. The index
                                                // does not depend on the format, so it is the same
                                                // on every pass of this loop.
                                                Int32 BannerLayerIndex = CommonHelper.BannerLayerResolve(BannerLayer2Save, (String)((System.Collections.DictionaryEntry)MainImagesCultures[i]).Value);
                                                String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.BannerNaming(MainKnowledgeUI.Name, (String)((System.Collections.DictionaryEntry)MainImagesCultures[i]).Value, BannerLayerIndex, FormatName));

                                                if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                {
                                                    try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                    catch { }
                                                }
                                            }

                                            String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                            String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                            if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                            File.SaveAs(ServerPhysicalFileName);
                                        }

                                    }
                                }
                            }

                            // Translations
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure MainContentStoredProcedure = null;
                            // KnowledgeUI.Culture drives this loop, not CommonHelper.Cultures. An
                            // empty list makes no content calls. The directory data above is
                            // already saved by then.
                            Hashtable MainContentReturnValues = new Hashtable();

                            for (Int32 i = 0; i <= MainKnowledgeUI.Culture.Count - 1; i++)
                            {

                                // A fresh parameter table per culture keeps values from carrying
                                // over between calls.
                                PortalHashTable MainContentParams = new PortalHashTable();

                                MainContentParams.Add("Title", (String)MainKnowledgeUI.Title[i]);
                                MainContentParams.Add("Description", (String)MainKnowledgeUI.Description[i]);
                                // Title, Description and the other lists are read at the same
                                // index as Culture. A null entry in a Boolean list throws on the
                                // unboxing cast and ends Execute after the earlier cultures were
                                // saved.
                                MainContentParams.Add("Hidden", (Boolean)MainKnowledgeUI.Hidden[i]);
                                MainContentParams.Add("HiddenInNavigationOnly", (Boolean)MainKnowledgeUI.HiddenInNavigationOnly[i]);
                                MainContentParams.Add("PageHeader", (String)MainKnowledgeUI.PageHeader[i]);
                                MainContentParams.Add("PageFooter", (String)MainKnowledgeUI.PageFooter[i]);
                                MainContentParams.Add("Url", (String)MainKnowledgeUI.Url[i]);
                                MainContentParams.Add("ThisIsLink", (Boolean)MainKnowledgeUI.ThisIsLink[i]);
                                MainContentParams.Add("Culture", (String)MainKnowledgeUI.Culture[i]);
                                MainContentParams.Add("User", UserName);
                                MainContentParams.Add("MainDirectoryID", mKnowledgeItem);

                                // A new ExecuteStoredProcedure is built for each call; the
                                // variable only holds the most recent one.
                                MainContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryContentModify", MainContentParams);

                                MainContentReturnValues = (Hashtable)MainContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            }

                            // Redirect outside execute
                            mRedirectBack = MainKnowledgeUI.RedirectBack;

                            // Page Dir name update outside execute
                            PageDirectoryNameOld = MainKnowledgeUI.PageDirectoryNameOld;

                            // A main directory reports OverviewPageDirectoryName as its page
                            // directory name, as a sub directory does. The page directory branch
                            // uses Name instead.
                            PageDirectoryName = MainKnowledgeUI.OverviewPageDirectoryName;
                        break;
                    // The admin menu has no stored procedure call and no ID. Its icon and banner
                    // maps are saved as options, and mKnowledgeItem is not used.
                    case KnowledgeDirectoryEnum.MainDirectoryAdmin:
                        // [MainDirectoryAdmin]
                            // -- Admin menu only --
                                PortalComponent.UI.Admin.Knowledge.KnowledgeUI AdminKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mClientImagesLogicalPath, mKnowledgeDirectory);
                                AdminKnowledgeUI.BannerLayer2Save = BannerLayer2Save;

                                PortalHashTable AdminParams = new PortalHashTable(AdminKnowledgeUI.BuildStoredProcedureParameterValues());

                                // Merge the edited banner layer into the stored admin banner settings
                                String AdminBannerMapOld = CommonHelper.GetRawOption("AdminBannerMap");
                                // Old values come from GetRawOption and new values from the
                                // KnowledgeUI properties. The merged results are written back into
                                // those same properties before they are stored below.
                                String AdminBannerContentLayerOld = CommonHelper.GetRawOption("AdminBannerContentLayer");
                                String AdminBannerMapNew = AdminKnowledgeUI.BannerMap;
                                String AdminBannerContentLayerNew = AdminKnowledgeUI.BannerContentLayer;

                                AdminKnowledgeUI.BannerMap = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(AdminBannerMapOld, AdminBannerMapNew, BannerLayer2Save);
                                AdminKnowledgeUI.BannerContentLayer = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(AdminBannerContentLayerOld, AdminBannerContentLayerNew, BannerLayer2Save);

                                // All four options are set before RefreshOptions, so the reload
                                // follows every SetOption call. It also runs before any upload in
                                // this branch.
                                CommonHelper.SetOption("AdminInActiveMainMenuIconMap", AdminKnowledgeUI.InActiveMainMenuIconMap);
                                CommonHelper.SetOption("AdminActiveMainMenuIconMap", AdminKnowledgeUI.ActiveMainMenuIconMap);
                                CommonHelper.SetOption("AdminBannerMap", AdminKnowledgeUI.BannerMap);
                                CommonHelper.SetOption("AdminBannerContentLayer", AdminKnowledgeUI.BannerContentLayer);

                                CommonHelper.RefreshOptions();

                                Boolean AdminRefreshNeeded = false;

                                // No rename step runs in this branch. Old-file names for deletion
                                // are built from AdminKnowledgeUI.Name.
                                ArrayList AdminImagesCultures = CommonHelper.Cultures;

                                // Images Upload
                                    if (AdminImagesCultures != null)
                                    {

                                        // The same upload steps as the main branch run here:
                                        // delete every format of this culture's inactive icon,
                                        // create the folder, save the file, and possibly update
                                        // MainMenuHeight.
                                        if (AdminKnowledgeUI.InActiveMainMenuIcon != null)
                                        {
                                            for (Int32 i = 0; i <= AdminImagesCultures.Count - 1; i++)
                                            {

                                                if (AdminKnowledgeUI.InActiveMainMenuIcon[i] != null)
                                                {
                                                    HttpPostedFile File = (HttpPostedFile)AdminKnowledgeUI.InActiveMainMenuIcon[i];
                                                    String ServerRelativeFileName = (String)AdminKnowledgeUI.InActiveMainMenuIconName[i];

                                                    // Delete old Files
                                                    foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                                    {
                                                        String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.InActiveMainMenuIconNaming(AdminKnowledgeUI.Name, FormatName, (String)((System.Collections.DictionaryEntry)AdminImagesCultures[i]).Value));

                                                        if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                        {
                                                            try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                            catch { }
                                                        }
                                                    }

                                                    String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                                    String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                                    if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                                    File.SaveAs(ServerPhysicalFileName);

                                                    // Main menu height based on the uploaded icon
                                                        int AdminNewHeight = CommonHelper.MeasureClientImages(ServerRelativeFileName, false).Height;

                                                        // Admin icons write the same MainMenuHeight option
                                                        // as main directory icons when the render option is
                                                        // "4". The last positive height measured wins.
                                                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && AdminNewHeight > 0)
                                                        {
                                                            CommonHelper.SetOption("MainMenuHeight", AdminNewHeight.ToString());
                                                            AdminRefreshNeeded = true;
                                                        }
                                                }

                                            }
                                        }
                                    }

                                // Active images
                                    if (AdminImagesCultures != null)
                                    {

                                        // Active icons follow the same steps. This loop runs after
                                        // the inactive one, so its height, if positive, is the one
                                        // kept.
                                        if (AdminKnowledgeUI.ActiveMainMenuIcon != null)
                                        {
                                            for (Int32 i = 0; i <= AdminImagesCultures.Count - 1; i++)
                                            {

                                                if (AdminKnowledgeUI.ActiveMainMenuIcon[i] != null)
                                                {
                                                    HttpPostedFile File = (HttpPostedFile)AdminKnowledgeUI.ActiveMainMenuIcon[i];
                                                    String ServerRelativeFileName = (String)AdminKnowledgeUI.ActiveMainMenuIconName[i];

                                                    // Delete old Files
                                                    foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                                    {
                                                        String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.ActiveMainMenuIconNaming(AdminKnowledgeUI.Name, FormatName, (String)((System.Collections.DictionaryEntry)AdminImagesCultures[i]).Value));

                                                        if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                        {
                                                            try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                            catch { }
                                                        }
                                                    }

                                                    String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                                    String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                                    if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                                    File.SaveAs(ServerPhysicalFileName);

                                                    // Main menu height based on the uploaded icon
                                                        int AdminNewHeight = CommonHelper.MeasureClientImages(ServerRelativeFileName, false).Height;

                                                        if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && AdminNewHeight > 0)
                                                        {
                                                            CommonHelper.SetOption("MainMenuHeight", AdminNewHeight.ToString());
                                                            AdminRefreshNeeded = true;
                                                        }
                                                }

                                            }
                                        }
                                    }

                                // Refresh CSS on the fly if the menu height changed
                                    if (AdminRefreshNeeded)
                                    {
                                        // RefreshOptions runs a second time in this branch, after
                                        // the height change, and then the stylesheet is
                                        // regenerated.
                                        CommonHelper.RefreshOptions();

                                        CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
                                    }

                                // Banner Upload
                                    if (AdminImagesCultures != null)
                                    {

                                        // Banner uploads delete only the old files of the layer
                                        // resolved from BannerLayer2Save, then save the new file.
                                        // They do not affect the menu height.
                                        if (AdminKnowledgeUI.Banner != null)
                                        {
                                            for (Int32 i = 0; i <= AdminImagesCultures.Count - 1; i++)
                                            {

                                                if (AdminKnowledgeUI.Banner[i] != null)
                                                {
                                                    HttpPostedFile File = (HttpPostedFile)AdminKnowledgeUI.Banner[i];
                                                    String ServerRelativeFileName = (String)AdminKnowledgeUI.BannerName[i];

                                                    // Delete old Files
                                                    foreach (String FormatName in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                                    {
                                                        // The resolved layer is the same for every format
                                                        // pass, since it depends only on BannerLayer2Save
                                                        // and the culture name.
                                                        Int32 BannerLayerIndex = CommonHelper.BannerLayerResolve(BannerLayer2Save, (String)((System.Collections.DictionaryEntry)AdminImagesCultures[i]).Value);
                                                        String ServerPhysicalOldFileName = ClientImagesPhysicalPath(mClientImagesLogicalPath + CommonHelper.BannerNaming(AdminKnowledgeUI.Name, (String)((System.Collections.DictionaryEntry)AdminImagesCultures[i]).Value, BannerLayerIndex, FormatName));

                                                        if (System.IO.File.Exists(ServerPhysicalOldFileName))
                                                        {
                                                            try { System.IO.File.Delete(ServerPhysicalOldFileName); }
                                                            catch { }
                                                        }
                                                    }

                                                    String ServerPhysicalFileName = ClientImagesPhysicalPath(ServerRelativeFileName);

                                                    String ServerPhysicalFilePath = System.IO.Path.GetDirectoryName(ServerPhysicalFileName);

                                                    if (!System.IO.Directory.Exists(ServerPhysicalFilePath)) System.IO.Directory.CreateDirectory(ServerPhysicalFilePath);

                                                    File.SaveAs(ServerPhysicalFileName);
                                                }

                                            }
                                        }
                                    }

                                // Redirect outside execute
                                mRedirectBack = AdminKnowledgeUI.RedirectBack;
                        break;
                    // The sub directory branch handles no images or banners; KnowledgeUI is
                    // created without the images path.
                    case KnowledgeDirectoryEnum.SubDirectory:
                        // [SubDirectory]
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure SubStoredProcedure = null;
                            Hashtable SubReturnValues = new Hashtable();

                            // Directory data
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI SubKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);

                            PortalHashTable SubParams = new PortalHashTable(SubKnowledgeUI.BuildStoredProcedureParameterValues());
                            SubParams.Add("User", UserName);
                            // The ID is sent as SubDirectoryID, both here and with every content
                            // call.
                            SubParams.Add("SubDirectoryID", mKnowledgeItem);

                            // SubDirectoryModify runs before the per-culture content calls. If it
                            // throws, no translation is written.
                            SubStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryModify", SubParams);

                            SubReturnValues = (Hashtable)SubStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            // Translations
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure SubContentStoredProcedure = null;
                            Hashtable SubContentReturnValues = new Hashtable();

                            // Each culture entry also sends the wizard's previous and next titles,
                            // read at the same index as Culture.
                            for (Int32 i = 0; i <= SubKnowledgeUI.Culture.Count - 1; i++)
                            {

                                PortalHashTable SubContentParams = new PortalHashTable();

                                SubContentParams.Add("Title", (String)SubKnowledgeUI.Title[i]);
                                SubContentParams.Add("Description", (String)SubKnowledgeUI.Description[i]);
                                SubContentParams.Add("WizardPreviousTitle", (String)SubKnowledgeUI.WizardPreviousTitle[i]);
                                SubContentParams.Add("WizardNextTitle", (String)SubKnowledgeUI.WizardNextTitle[i]);
                                SubContentParams.Add("Hidden", (Boolean)SubKnowledgeUI.Hidden[i]);
                                SubContentParams.Add("HiddenInNavigationOnly", (Boolean)SubKnowledgeUI.HiddenInNavigationOnly[i]);
                                SubContentParams.Add("PageHeader", (String)SubKnowledgeUI.PageHeader[i]);
                                SubContentParams.Add("PageFooter", (String)SubKnowledgeUI.PageFooter[i]);
                                SubContentParams.Add("Url", (String)SubKnowledgeUI.Url[i]);
                                SubContentParams.Add("ThisIsLink", (Boolean)SubKnowledgeUI.ThisIsLink[i]);
                                SubContentParams.Add("Culture", (String)SubKnowledgeUI.Culture[i]);
                                SubContentParams.Add("User", UserName);
                                SubContentParams.Add("SubDirectoryID", mKnowledgeItem);

                                SubContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryContentModify", SubContentParams);

                                SubContentReturnValues = (Hashtable)SubContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            }

                            // Redirect outside execute
                            mRedirectBack = SubKnowledgeUI.RedirectBack;

                            // Page Dir name update outside execute
                            PageDirectoryNameOld = SubKnowledgeUI.PageDirectoryNameOld;

                            PageDirectoryName = SubKnowledgeUI.OverviewPageDirectoryName;
                        break;
                    // The page directory branch works like the sub directory one, without images.
                    // Each culture entry also sends SEO title, description and keywords, and a
                    // template.
                    case KnowledgeDirectoryEnum.PageDirectory:
                        // [PageDirectory]

                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure PageStoredProcedure = null;
                            Hashtable PageReturnValues = new Hashtable();

                            // Directory data
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI PageKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);

                            PortalHashTable PageParams = new PortalHashTable(PageKnowledgeUI.BuildStoredProcedureParameterValues());
                            PageParams.Add("User", UserName);
                            PageParams.Add("PageDirectoryID", mKnowledgeItem);

                            // PageDirectoryModify runs before any content call, so a failure here
                            // leaves every culture's content unchanged.
                            PageStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryModify", PageParams);

                            PageReturnValues = (Hashtable)PageStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            // Translations
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure PageContentStoredProcedure = null;
                            Hashtable PageContentReturnValues = new Hashtable();

                            for (Int32 i = 0; i <= PageKnowledgeUI.Culture.Count - 1; i++)
                            {

                                PortalHashTable PageContentParams = new PortalHashTable();

                                PageContentParams.Add("SeoTitle", (String)PageKnowledgeUI.SeoTitle[i]);
                                PageContentParams.Add("SeoDescription", (String)PageKnowledgeUI.SeoDescription[i]);
                                PageContentParams.Add("SeoKeywords", (String)PageKnowledgeUI.SeoKeywords[i]);
                                PageContentParams.Add("Title", (String)PageKnowledgeUI.Title[i]);
                                PageContentParams.Add("Description", (String)PageKnowledgeUI.Description[i]);
                                // The template is read from KnowledgeTemplate but sent under the
                                // key Template.
                                PageContentParams.Add("Template", (String)PageKnowledgeUI.KnowledgeTemplate[i]);
                                PageContentParams.Add("Hidden", (Boolean)PageKnowledgeUI.Hidden[i]);
                                PageContentParams.Add("HiddenInNavigationOnly", (Boolean)PageKnowledgeUI.HiddenInNavigationOnly[i]);
                                PageContentParams.Add("PageHeader", (String)PageKnowledgeUI.PageHeader[i]);
                                PageContentParams.Add("PageFooter", (String)PageKnowledgeUI.PageFooter[i]);
                                PageContentParams.Add("Url", (String)PageKnowledgeUI.Url[i]);
                                PageContentParams.Add("ThisIsLink", (Boolean)PageKnowledgeUI.ThisIsLink[i]);
                                PageContentParams.Add("Culture", (String)PageKnowledgeUI.Culture[i]);
                                PageContentParams.Add("User", UserName);
                                PageContentParams.Add("PageDirectoryID", mKnowledgeItem);

                                PageContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentModify", PageContentParams);

                                PageContentReturnValues = (Hashtable)PageContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            }

                            // Redirect outside execute
                            mRedirectBack = PageKnowledgeUI.RedirectBack;

                            // Page Dir name update outside execute
                            PageDirectoryNameOld = PageKnowledgeUI.PageDirectoryNameOld;

                            // PageDirectoryName is the edited Name. The caller can compare it with
                            // PageDirectoryNameOld after Execute.
                            PageDirectoryName = PageKnowledgeUI.Name;
                        break;
                    // A single knowledge item gets its own modify call, then one content call per
                    // culture with Title, Content, Tag, Hidden and Abstract. RedirectBack is the
                    // only output it sets.
                    case KnowledgeDirectoryEnum.Knowledge:
                        // [Knowledge(News, FAQ, File)]

                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure KnowledgeStoredProcedure = null;
                            Hashtable KnowledgeReturnValues = new Hashtable();

                            // Directory data
                            PortalComponent.UI.Admin.Knowledge.KnowledgeUI KnowledgeKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);

                            PortalHashTable KnowledgeParams = new PortalHashTable(KnowledgeKnowledgeUI.BuildStoredProcedureParameterValues());
                            KnowledgeParams.Add("User", UserName);
                            KnowledgeParams.Add("KnowledgeID", mKnowledgeItem);

                            // KnowledgeModify runs before the content calls. If it throws, no
                            // culture's content is sent.
                            KnowledgeStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeModify", KnowledgeParams);

                            KnowledgeReturnValues = (Hashtable)KnowledgeStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                            // Translations
                            PortalComponent.BL.DataAccess.ExecuteStoredProcedure KnowledgeContentStoredProcedure = null;
                            Hashtable KnowledgeContentReturnValues = new Hashtable();

                            // With an empty Culture list, only the KnowledgeModify call is made.
                            for (Int32 i = 0; i <= KnowledgeKnowledgeUI.Culture.Count - 1; i++)
                            {                                
                                PortalHashTable KnowledgeContentParams = new PortalHashTable();

                                KnowledgeContentParams.Add("Title", (String)KnowledgeKnowledgeUI.Title[i]);
                                KnowledgeContentParams.Add("Content", (String)KnowledgeKnowledgeUI.Content[i]);
                                KnowledgeContentParams.Add("Tag", (String)KnowledgeKnowledgeUI.Tag[i]);
                                KnowledgeContentParams.Add("Hidden", (Boolean)KnowledgeKnowledgeUI.Hidden[i]);
                                KnowledgeContentParams.Add("Abstract", (String)KnowledgeKnowledgeUI.Abstract[i]);
                                KnowledgeContentParams.Add("Culture", (String)KnowledgeKnowledgeUI.Culture[i]);
                                KnowledgeContentParams.Add("User", UserName);
                                KnowledgeContentParams.Add("KnowledgeID", mKnowledgeItem);

                                KnowledgeContentStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentModify", KnowledgeContentParams);

                                KnowledgeContentReturnValues = (Hashtable)KnowledgeContentStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                            }

                            // Redirect outside execute
                            mRedirectBack = KnowledgeKnowledgeUI.RedirectBack;
                        break;
                }
            }

            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Maps a relative image name to a physical path and returns it only when it lies inside
        /// the mapped ClientImagesLogicalPath folder; otherwise it throws ArgumentException. It
        /// needs a current HTTP request, because it uses HttpContext.Current.Server.MapPath.
        /// </summary>
        private String ClientImagesPhysicalPath(String pServerRelativeFileName)
        {
            // GetFullPath normalizes both paths, so segments such as ".." are resolved before the
            // prefix test.
            String BasePath = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(mClientImagesLogicalPath));
            String FilePath = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath(pServerRelativeFileName));

            // The trailing separator makes the test match whole folder names. With the base
            // C:\site\img\, a file in C:\site\img2\ fails the test, though it would pass against
            // C:\site\img.
            if (!BasePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) BasePath += System.IO.Path.DirectorySeparatorChar;

            // Case is ignored in the comparison, so IMG\a.png and img\a.png both count as inside
            // the folder.
            if (!FilePath.StartsWith(BasePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The image file name lies outside the client images folder.", "pServerRelativeFileName");

            return FilePath;
        }

    }

}
