/*
 * Saves one level of the knowledge hierarchy from posted admin form data; KnowledgeDirectory
 * chooses a main directory, the admin-wide main directory settings, a sub directory, a page
 * directory or a knowledge item. Each database branch reads the form through KnowledgeUI and runs
 * a "...Save" procedure that returns the new id. It then runs a "...ContentSave" procedure once
 * per culture, keyed by that id, with Parent supplying the owning level's id. The two
 * main-directory branches also merge the banner map and layer values for BannerLayer2Save, replace
 * uploaded menu icons and banners on disk, and regenerate the client style sheet when a menu icon
 * resets MainMenuHeight. Callers read NewID, Name and RedirectBack after Execute.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;

namespace PortalComponent.BL.Admin.Knowledge
{
  /// <summary>
  /// Knowledge Save
  /// </summary>
  /// <remarks></remarks>
  public class KnowledgeSave : PortalComponentBase
  {
    // ============= Private Fields
    private string mClientImagesLogicalPath = "";
    /// <summary>
    /// Selects the branch Execute takes; MainDirectory is used when neither the argument
    /// constructor nor the property sets another value.
    /// </summary>
    private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
    /// <summary>
    /// Id of the owning level: a main directory id for SubDirectory, a sub directory id for
    /// PageDirectory and a page directory id for Knowledge. The two main-directory branches do not
    /// read it.
    /// </summary>
    private int mParent = 0;
    /// <summary>
    /// Set only by Execute, from the oNewID value that the save procedure returns. The
    /// MainDirectoryAdmin branch never assigns it, so it keeps its previous value there, which is 0
    /// on a new object.
    /// </summary>
    private int mNewID = 0;
    /// <summary>
    /// Overwritten from KnowledgeUI.RedirectBack at the end of every branch, so a value the caller
    /// set beforehand is replaced after a successful save.
    /// </summary>
    private string mRedirectBack = "";
    #region "Public Properties"
    // ============= Public Properties
    public string ClientImagesLogicalPath
    {
      // Virtual folder prefix for client images. In the main-directory branches it is passed to
      // KnowledgeUI and to style sheet generation, and it is put in front of each generated icon
      // or banner file name before MapPath when old files are deleted.
      get { return mClientImagesLogicalPath; }
      set { mClientImagesLogicalPath = value; }
    }
    public KnowledgeDirectoryEnum KnowledgeDirectory
    {
      get { return mKnowledgeDirectory; }
      set { mKnowledgeDirectory = value; }
    }
    public int Parent
    {
      get { return mParent; }
      set { mParent = value; }
    }
    public int NewID
    {
      get { return mNewID; }
    }
    public string RedirectBack
    {
      get { return mRedirectBack; }
      set { mRedirectBack = value; }
    }
    #endregion
    #region "Public Variables"
    // ============= Public Variables
    public string Name = "";
    /// <summary>
    /// Must be set before Execute for the MainDirectory and MainDirectoryAdmin branches: it is
    /// handed to KnowledgeUI, used when merging banner map and layer values, and resolved per
    /// culture to pick which banner files are deleted. Name, declared just above, is output only;
    /// the main, sub and page branches fill it from the form, and the Knowledge and
    /// MainDirectoryAdmin branches do not.
    /// </summary>
    public string BannerLayer2Save = "";
    #endregion
    #region "Constructor"
    // ============= Constructors
    /// <summary>
    /// Knowledge Save
    /// </summary>
    /// <remarks></remarks>
    public KnowledgeSave()
    {
    }
    /// <summary>
    /// Knowledge Save
    /// </summary>
    /// <param name="pUserName"></param>
    /// <param name="pClientImagesLogicalPath"></param>
    /// <param name="pKnowledgeDirectory"></param>
    /// <remarks></remarks>
    public KnowledgeSave(string pUserName, string pClientImagesLogicalPath, KnowledgeDirectoryEnum pKnowledgeDirectory, int pParent)
    {
      this.UserName = pUserName;
      this.mClientImagesLogicalPath = pClientImagesLogicalPath;
      this.mKnowledgeDirectory = pKnowledgeDirectory;
      this.mParent = pParent;
    }
    #endregion
    #region "Methods"
    // ============= Methods
    /// <summary>
    /// Execute
    /// </summary>
    /// <remarks></remarks>
    public void Execute()
    {
      try
      {
        // A KnowledgeDirectory value without a case below matches nothing, so Execute then saves
        // nothing and leaves NewID, Name and RedirectBack unchanged.
        switch (mKnowledgeDirectory)
        {
          // ==================================== MainDirectory ====================================
          case KnowledgeDirectoryEnum.MainDirectory:
            {
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure = null;
              Hashtable drsData = new Hashtable();
              // Both main-directory branches use the KnowledgeUI constructor that also takes the
              // image path; the sub, page and knowledge branches use the one-argument form.
              PortalComponent.UI.Admin.Knowledge.KnowledgeUI objKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mClientImagesLogicalPath, mKnowledgeDirectory);
              objKnowledgeUI.BannerLayer2Save = BannerLayer2Save;
              PortalHashTable objPortalHashTable = new PortalHashTable(objKnowledgeUI.BuildStoredProcedureParameterValues());
              // Unlike the admin branch, which reads the previous map and layer from stored
              // options, this branch passes these local strings as the previous values to the
              // merge.
              string oldMapValue = "";
              string oldLayerValue = "";
              // Both entries must be present and non-null in the built parameters, because
              // ToString is called on them directly and would throw a NullReferenceException
              // otherwise.
              string map = objPortalHashTable["BannerMap"].ToString();
              string layer = objPortalHashTable["BannerContentLayer"].ToString();
              //build map
              objPortalHashTable["BannerMap"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(oldMapValue, map, BannerLayer2Save);
              //build layer
              objPortalHashTable["BannerContentLayer"] = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(oldLayerValue, layer, BannerLayer2Save);
              //-------------------------------------
              objPortalHashTable.Add("User", this.UserName);
              // oNewID is added with a null value and read back from the returned hashtable after
              // execution. It becomes NewID and keys every per-culture content row below, so this
              // save must run before that loop.
              objPortalHashTable.Add("oNewID", null);
              objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectorySave", objPortalHashTable);
              drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              // ToString is called on the returned entry directly, so the result must contain an
              // oNewID key; the string is then converted through CommonHelper.ReplaceNullInt.
              mNewID = CommonHelper.ReplaceNullInt(drsData["oNewID"].ToString());
              //=============================
              // there may be changes in Main Menu height
              bool changed = false;
              // save icons if uploaded
              // for each culture
              ArrayList Cultures = CommonHelper.Cultures;
              // Cultures holds DictionaryEntry items whose Value is the culture name. A null list
              // skips all icon and banner handling, and an empty list runs no loop passes.
              if (Cultures != null)
              {
                if (objKnowledgeUI.InActiveMainMenuIcon != null)
                {
                  // The icon list, the icon-name list and Cultures are read with the same index I,
                  // so the uploads must be in the same order as CommonHelper.Cultures and have at
                  // least as many entries. A null slot means no file was posted for that culture,
                  // and that culture is skipped.
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.InActiveMainMenuIcon[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.InActiveMainMenuIcon[I];
                      string name = (string)objKnowledgeUI.InActiveMainMenuIconName[I];
                      //delete all formats icons
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        // Every name in ClientImagesFormatEnum is tried, so an earlier icon stored
                        // under another format's file name is removed before the new one is
                        // written. Each path is the logical image path followed by the generated
                        // icon name, mapped to disk.
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(objKnowledgeUI.Name, format, Culture)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            // A file that can't be deleted, for example a locked one, is ignored
                            // and the loop moves on to the next format. An old icon can therefore
                            // remain without any error reaching the caller.
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      // The new file goes to the path mapped from the name KnowledgeUI supplies;
                      // that path is computed separately from the naming helper used for the
                      // deletions above.
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      // SaveAs writes only into an existing folder, so a missing folder for this
                      // culture's icon is created first.
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new icon
                      postedFile.SaveAs(filename);
                      //check if height
                      int height = CommonHelper.MeasureClientImages(name, false).Height;
                      // The icon height becomes MainMenuHeight only when the trimmed
                      // MainMenuRenderOption setting equals "4" and the image has a positive
                      // measured height. Each qualifying upload overwrites the value: with a
                      // 40-pixel inactive icon for the first culture and a 45-pixel active icon
                      // for the second, the last write leaves 45.
                      if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && height > 0)
                      {
                        CommonHelper.SetOption("MainMenuHeight", height.ToString());
                        changed = true;
                      }
                    }
                  }
                }
              }
              // save icons if uploaded
              // for each culture
              if (Cultures != null)
              {
                // Repeats the inactive-icon steps using the active icon lists and the active
                // naming helper. Because it runs after the inactive pass, an active icon's height
                // overwrites an inactive one's in MainMenuHeight.
                if (objKnowledgeUI.ActiveMainMenuIcon != null)
                {
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.ActiveMainMenuIcon[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.ActiveMainMenuIcon[I];
                      string name = (string)objKnowledgeUI.ActiveMainMenuIconName[I];
                      //delete all formats icons
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(objKnowledgeUI.Name, format, Culture)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new icon
                      postedFile.SaveAs(filename);
                      //check if height
                      int height = CommonHelper.MeasureClientImages(name, false).Height;
                      if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && height > 0)
                      {
                        CommonHelper.SetOption("MainMenuHeight", height.ToString());
                        changed = true;
                      }
                    }
                  }
                }
              }
              // Runs at most once, after both icon passes, and only when an upload actually wrote
              // MainMenuHeight. Saves without a qualifying icon skip the options reload and the
              // style sheet regeneration.
              if (changed)
              {
                //refresh options because 'MainMenuHeight' may have changed
                CommonHelper.RefreshOptions();
                //repeat style sheet since 'MainMenuHeight' may have changed
                CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
              }
              //===================================
              // save banners if uploaded
              // for each culture
              if (Cultures != null)
              {
                // Banners go through the same delete-then-save steps as icons, but their height is
                // never measured and they never change MainMenuHeight.
                if (objKnowledgeUI.Banner != null)
                {
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.Banner[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.Banner[I];
                      string name = (string)objKnowledgeUI.BannerName[I];
                      //delete all formats banners
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        // BannerLayerResolve derives this culture's layer from BannerLayer2Save,
                        // and that layer is part of the generated banner name, so the files
                        // deleted are that culture's banners for that layer across all formats.
                        int bannerLayer = CommonHelper.BannerLayerResolve(BannerLayer2Save, Culture);
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(objKnowledgeUI.Name, Culture, bannerLayer, format)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new banner
                      postedFile.SaveAs(filename);
                    }
                  }
                }
              }
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure2 = null;
              Hashtable drsData2 = new Hashtable();
              //for each culture
              for (int I = 0; I <= objKnowledgeUI.Culture.Count - 1; I++)
              {
                // One MainDirectoryContentSave call runs per entry in KnowledgeUI.Culture, which
                // is a different list from the CommonHelper.Cultures used for the uploads. Every
                // per-culture list is read at the same index, and the bool casts throw if an entry
                // is not a boxed bool. Each row is tied to the directory through MainDirectoryID =
                // NewID.
                PortalHashTable hash = new PortalHashTable();
                hash.Add("Title", (string)objKnowledgeUI.Title[I]);
                hash.Add("Description", (string)objKnowledgeUI.Description[I]);
                hash.Add("Hidden", (bool)objKnowledgeUI.Hidden[I]);
                hash.Add("HiddenInNavigationOnly", (bool)objKnowledgeUI.HiddenInNavigationOnly[I]);
                hash.Add("PageHeader", (string)objKnowledgeUI.PageHeader[I]);
                hash.Add("PageFooter", (string)objKnowledgeUI.PageFooter[I]);
                hash.Add("Url", (string)objKnowledgeUI.Url[I]);
                hash.Add("ThisIsLink", (bool)objKnowledgeUI.ThisIsLink[I]);
                hash.Add("Culture", (string)objKnowledgeUI.Culture[I]);
                hash.Add("User", this.UserName);
                hash.Add("MainDirectoryID", mNewID);
                objExecuteStoredProcedure2 = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectoryContentSave", hash);
                drsData2 = (Hashtable)objExecuteStoredProcedure2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              }
              // Name and RedirectBack are copied only after every save above has succeeded; an
              // exception earlier leaves them at their previous values.
              this.Name = objKnowledgeUI.Name;
              mRedirectBack = objKnowledgeUI.RedirectBack;
              break;
            }
          // ==================================== MainDirectoryAdmin ====================================
          case KnowledgeDirectoryEnum.MainDirectoryAdmin:
            {
              //get data from ui
              PortalComponent.UI.Admin.Knowledge.KnowledgeUI objKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mClientImagesLogicalPath, mKnowledgeDirectory);
              objKnowledgeUI.BannerLayer2Save = BannerLayer2Save;
              PortalHashTable hash = new PortalHashTable(objKnowledgeUI.BuildStoredProcedureParameterValues());
              
              //get previous values
              string oldMap = CommonHelper.GetRawOption("AdminBannerMap");
              // The merge below starts from the stored option values, which it receives together
              // with the values from the form and BannerLayer2Save.
              string oldLayer = CommonHelper.GetRawOption("AdminBannerContentLayer");

              string map = objKnowledgeUI.BannerMap;
              string layer = objKnowledgeUI.BannerContentLayer;

              //build map
              objKnowledgeUI.BannerMap = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(oldMap, map, BannerLayer2Save);
              
              //build layer
              objKnowledgeUI.BannerContentLayer = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(oldLayer, layer, BannerLayer2Save);

              // Unlike MainDirectory, this branch writes no database rows. The two icon maps and
              // the merged banner map and layer are stored as options, and the options are
              // reloaded before any upload is handled.
              CommonHelper.SetOption("AdminInActiveMainMenuIconMap", objKnowledgeUI.InActiveMainMenuIconMap);
              CommonHelper.SetOption("AdminActiveMainMenuIconMap", objKnowledgeUI.ActiveMainMenuIconMap);
              CommonHelper.SetOption("AdminBannerMap", objKnowledgeUI.BannerMap);
              CommonHelper.SetOption("AdminBannerContentLayer", objKnowledgeUI.BannerContentLayer);
              CommonHelper.RefreshOptions();
              //======================================================
              // ========= Main Menu =========
              // there may be changes in Main Menu height
              bool changed = false;
              // save icons if uploaded
              // for each culture
              ArrayList Cultures = CommonHelper.Cultures;
              // From here the icon and banner steps repeat the MainDirectory branch step for step,
              // including deletion across all formats, the MainMenuHeight rule and the single
              // regeneration at the end.
              if (Cultures != null)
              {
                if (objKnowledgeUI.InActiveMainMenuIcon != null)
                {
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.InActiveMainMenuIcon[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.InActiveMainMenuIcon[I];
                      string name = (string)objKnowledgeUI.InActiveMainMenuIconName[I];
                      //delete all formats icons
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.InActiveMainMenuIconNaming(objKnowledgeUI.Name, format, Culture)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new icon
                      postedFile.SaveAs(filename);
                      //check if height
                      int height = CommonHelper.MeasureClientImages(name, false).Height;
                      // As in MainDirectory, with render option "4" a later qualifying upload
                      // overwrites an earlier one's MainMenuHeight.
                      if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && height > 0)
                      {
                        CommonHelper.SetOption("MainMenuHeight", height.ToString());
                        changed = true;
                      }
                    }
                  }
                }
              }
              // save icons if uploaded
              // for each culture
              if (Cultures != null)
              {
                if (objKnowledgeUI.ActiveMainMenuIcon != null)
                {
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.ActiveMainMenuIcon[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.ActiveMainMenuIcon[I];
                      string name = (string)objKnowledgeUI.ActiveMainMenuIconName[I];
                      //delete all formats icons
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.ActiveMainMenuIconNaming(objKnowledgeUI.Name, format, Culture)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new icon
                      postedFile.SaveAs(filename);
                      //check if height
                      int height = CommonHelper.MeasureClientImages(name, false).Height;
                      if (CommonHelper.GetOption("MainMenuRenderOption").Trim() == "4" && height > 0)
                      {
                        CommonHelper.SetOption("MainMenuHeight", height.ToString());
                        changed = true;
                      }
                    }
                  }
                }
              }
              // The options were already reloaded once after the map writes; this second reload
              // happens only when an icon changed MainMenuHeight, and it is followed by style
              // sheet regeneration.
              if (changed)
              {
                //refresh options because 'MainMenuHeight' may have changed
                CommonHelper.RefreshOptions();
                //repeat style sheet since 'MainMenuHeight' may have changed
                CommonHelper.GenerateClientStyleSheet(mClientImagesLogicalPath);
              }
              // ========= Banners =========
              // save banners if uploaded
              // for each culture
              if (Cultures != null)
              {
                if (objKnowledgeUI.Banner != null)
                {
                  for (int I = 0; I <= Cultures.Count - 1; I++)
                  {
                    string Culture = (string)((DictionaryEntry)Cultures[I]).Value;
                    if (objKnowledgeUI.Banner[I] != null)
                    {
                      HttpPostedFile postedFile = (HttpPostedFile)objKnowledgeUI.Banner[I];
                      string name = (string)objKnowledgeUI.BannerName[I];
                      //delete all formats banners
                      foreach (string format in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                      {
                        // The layer is resolved per culture as in MainDirectory, so the deletions
                        // target that culture's layer.
                        int bannerLayer = CommonHelper.BannerLayerResolve(BannerLayer2Save, Culture);
                        string physicalFile = HttpContext.Current.Server.MapPath(String.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(objKnowledgeUI.Name, Culture, bannerLayer, format)));
                        if (File.Exists(physicalFile))
                        {
                          try
                          {
                            File.Delete(physicalFile);
                          }
                          catch { }
                        }
                      }
                      string filename = HttpContext.Current.Server.MapPath(name);
                      string folderPath = System.IO.Path.GetDirectoryName(filename);
                      if ((!System.IO.Directory.Exists(folderPath)))
                        System.IO.Directory.CreateDirectory(folderPath);
                      //save new banner
                      postedFile.SaveAs(filename);
                    }
                  }
                }
              }
              // This branch sets only RedirectBack; NewID and Name keep their previous values.
              mRedirectBack = objKnowledgeUI.RedirectBack;
              break;
            }
          // ==================================== SubDirectory ====================================
          case KnowledgeDirectoryEnum.SubDirectory:
            {
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure = null;
              Hashtable drsData = new Hashtable();
              // The one-argument form reader is used here, and this branch handles no images.
              PortalComponent.UI.Admin.Knowledge.KnowledgeUI objKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);
              PortalHashTable hash = new PortalHashTable(objKnowledgeUI.BuildStoredProcedureParameterValues());
              hash.Add("User", this.UserName);
              // MainDirectoryID = Parent ties the new sub directory to its owner, so Parent must
              // hold the owning main directory's id before Execute.
              hash.Add("MainDirectoryID", mParent);
              hash.Add("oNewID", null);
              objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectorySave", hash);
              drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              // As for main directories, the returned oNewID is converted through ReplaceNullInt,
              // becomes NewID and keys the content rows.
              mNewID = CommonHelper.ReplaceNullInt(drsData["oNewID"].ToString());
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure2 = null;
              Hashtable drsData2 = new Hashtable();
              //for each culture
              for (int I = 0; I <= objKnowledgeUI.Culture.Count - 1; I++)
              {
                // Sub directory content rows add WizardPreviousTitle and WizardNextTitle to the
                // main directory fields and are tied through SubDirectoryID = NewID. Every list
                // must have at least Culture.Count entries.
                PortalHashTable hash2 = new PortalHashTable();
                hash2.Add("Title", (string)objKnowledgeUI.Title[I]);
                hash2.Add("Description", (string)objKnowledgeUI.Description[I]);
                hash2.Add("WizardPreviousTitle", (string)objKnowledgeUI.WizardPreviousTitle[I]);
                hash2.Add("WizardNextTitle", (string)objKnowledgeUI.WizardNextTitle[I]);
                hash2.Add("Hidden", (bool)objKnowledgeUI.Hidden[I]);
                hash2.Add("HiddenInNavigationOnly", (bool)objKnowledgeUI.HiddenInNavigationOnly[I]);
                hash2.Add("PageHeader", (string)objKnowledgeUI.PageHeader[I]);
                hash2.Add("PageFooter", (string)objKnowledgeUI.PageFooter[I]);
                hash2.Add("Url", (string)objKnowledgeUI.Url[I]);
                hash2.Add("ThisIsLink", (bool)objKnowledgeUI.ThisIsLink[I]);
                hash2.Add("Culture", (string)objKnowledgeUI.Culture[I]);
                hash2.Add("User", this.UserName);
                hash2.Add("SubDirectoryID", mNewID);
                objExecuteStoredProcedure2 = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SubDirectoryContentSave", hash2);
                drsData2 = (Hashtable)objExecuteStoredProcedure2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              }
              this.Name = objKnowledgeUI.Name;
              mRedirectBack = objKnowledgeUI.RedirectBack;
              break;
            }
          // ==================================== PageDirectory ====================================
          case KnowledgeDirectoryEnum.PageDirectory:
            {
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure = null;
              Hashtable drsData = new Hashtable();
              PortalComponent.UI.Admin.Knowledge.KnowledgeUI objKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);
              PortalHashTable hash = new PortalHashTable(objKnowledgeUI.BuildStoredProcedureParameterValues());
              hash.Add("User", this.UserName);
              // Here Parent is the owning sub directory's id, sent as SubDirectoryID.
              hash.Add("SubDirectoryID", mParent);
              hash.Add("oNewID", null);
              objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectorySave", hash);
              drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              mNewID = CommonHelper.ReplaceNullInt(drsData["oNewID"].ToString());
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure2 = null;
              Hashtable drsData2 = new Hashtable();
              //for each culture
              for (int I = 0; I <= objKnowledgeUI.Culture.Count - 1; I++)
              {
                // Page content rows also carry an SEO title, description and keywords, plus a
                // Template value taken from KnowledgeTemplate, and are keyed by PageDirectoryID =
                // NewID.
                PortalHashTable hash2 = new PortalHashTable();
                hash2.Add("SeoTitle", (string)objKnowledgeUI.SeoTitle[I]);
                hash2.Add("SeoDescription", (string)objKnowledgeUI.SeoDescription[I]);
                hash2.Add("SeoKeywords", (string)objKnowledgeUI.SeoKeywords[I]);
                hash2.Add("Title", (string)objKnowledgeUI.Title[I]);
                hash2.Add("Description", (string)objKnowledgeUI.Description[I]);
                hash2.Add("Template", (string)objKnowledgeUI.KnowledgeTemplate[I]);
                hash2.Add("Hidden", (bool)objKnowledgeUI.Hidden[I]);
                hash2.Add("HiddenInNavigationOnly", (bool)objKnowledgeUI.HiddenInNavigationOnly[I]);
                hash2.Add("PageHeader", (string)objKnowledgeUI.PageHeader[I]);
                hash2.Add("PageFooter", (string)objKnowledgeUI.PageFooter[I]);
                hash2.Add("Url", (string)objKnowledgeUI.Url[I]);
                hash2.Add("ThisIsLink", (bool)objKnowledgeUI.ThisIsLink[I]);
                hash2.Add("Culture", (string)objKnowledgeUI.Culture[I]);
                hash2.Add("User", this.UserName);
                hash2.Add("PageDirectoryID", mNewID);
                objExecuteStoredProcedure2 = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSave", hash2);
                drsData2 = (Hashtable)objExecuteStoredProcedure2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              }
              this.Name = objKnowledgeUI.Name;
              mRedirectBack = objKnowledgeUI.RedirectBack;
              break;
            }
          // ==================================== Knowledge ====================================
          case KnowledgeDirectoryEnum.Knowledge:
            {
              //save knowledge
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure = null;
              Hashtable drsData = new Hashtable();
              PortalComponent.UI.Admin.Knowledge.KnowledgeUI objKnowledgeUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeUI(mKnowledgeDirectory);
              PortalHashTable hash = new PortalHashTable(objKnowledgeUI.BuildStoredProcedureParameterValues());
              hash.Add("User", this.UserName);
              // Parent is the owning page directory's id. KnowledgeType is sent as the integer
              // value of OrdinaryContent, so every item saved through this branch gets that type.
              hash.Add("PageDirectoryID", mParent);
              hash.Add("KnowledgeType", (int)KnowledgeTypeEnum.OrdinaryContent);
              hash.Add("oNewID", null);
              objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeSave", hash);
              drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              // The new knowledge id read from oNewID is the KnowledgeID that every
              // KnowledgeContentSave row below uses.
              mNewID = CommonHelper.ReplaceNullInt(drsData["oNewID"].ToString());
              //=======================================
              //there is also culture content
              PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure2 = null;
              Hashtable drsData2 = new Hashtable();
              //for each culture
              for (int I = 0; I <= objKnowledgeUI.Culture.Count - 1; I++)
              {
                // Knowledge content rows carry Content, Tag and Abstract, and have no
                // HiddenInNavigationOnly, header, footer, URL or link flag.
                PortalHashTable hash2 = new PortalHashTable();
                hash2.Add("Title", (string)objKnowledgeUI.Title[I]);
                hash2.Add("Content", (string)objKnowledgeUI.Content[I]);
                hash2.Add("Tag", (string)objKnowledgeUI.Tag[I]);
                hash2.Add("Hidden", (bool)objKnowledgeUI.Hidden[I]);
                hash2.Add("Abstract", (string)objKnowledgeUI.Abstract[I]);
                hash2.Add("Culture", (string)objKnowledgeUI.Culture[I]);
                hash2.Add("User", this.UserName);
                hash2.Add("KnowledgeID", mNewID);
                objExecuteStoredProcedure2 = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeContentSave", hash2);
                drsData2 = (Hashtable)objExecuteStoredProcedure2.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
              }
              // Unlike the directory branches, this branch does not set Name from the form; it
              // sets only RedirectBack.
              mRedirectBack = objKnowledgeUI.RedirectBack;
              break;
            }
        }
      }
      catch (Exception ex)
      {
        // A failure in a database call, a cast of form values or any file step outside the guarded
        // deletes stops the save at that point and reaches the caller. Steps already done, such as
        // the parent row or files already written, are not undone here.
        throw ex;
      }
    }
    #endregion
  }
}
