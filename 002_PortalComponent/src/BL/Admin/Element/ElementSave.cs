/*
 * Saves an uploaded site image of one kind, such as a logo, a banner or one of several icons, for
 * each configured culture, and for some kinds also stores a related option value. Execute gives
 * the element name, directory, image path and banner layer to an ElementUI and calls its
 * BuildStoredProcedureParameterValues. It then reads the per-culture uploads and target names back
 * from that ElementUI. For each culture that has an upload, it deletes that culture's existing
 * file under every name in ClientImagesFormatEnum, creates the target folder if needed and writes
 * the new file. The Banner kind also merges the stored banner settings with the request's settings
 * and writes them back to a per-directory, admin or global store. The properties and
 * BannerLayer2Save must be set before Execute is called.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.Sockets;
using System.Web;
using System.Web.Caching;
using System.Collections;
using PortalComponent.UI.Menu;
using PortalComponent.UI.Admin.Element;

namespace PortalComponent.BL.Admin.Element
{
    /// <summary>
    /// Holds the request's element name, main directory, image path and banner layer from
    /// construction until Execute runs. UserName is inherited from PortalComponentBase and scopes
    /// the per-directory banner reads and writes.
    /// </summary>
    public class ElementSave : PortalComponentBase
    {
        /// <summary>
        /// Virtual path prefix for the images. Naming helper output is appended to it through
        /// "{0}{1}" with nothing in between, so a value such as "~/ClientImages/" must carry its
        /// own trailing slash if the helper names do not begin with one.
        /// </summary>
        public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }
        /// <summary>
        /// Chooses the branch in Execute by an exact, case-sensitive match after trimming; an empty
        /// or all-space value is handled as Logo.
        /// </summary>
        public string Element { get { return mElement; } set { mElement = value; } }
        /// <summary>
        /// Empty means the global banner settings. A non-empty name switches the Banner branch to
        /// per-directory or admin settings and to directory-based file naming.
        /// </summary>
        public string MainDirectoryName { get { return mMainDirectoryName; } set { mMainDirectoryName = value; } }
        public Menu Menu = null;
        /// <summary>
        /// Layer identifier that is forwarded to ElementUI only for Banner. The Banner branch also
        /// uses it to merge option values and to resolve a layer number for each culture when
        /// naming files.
        /// </summary>
        public string BannerLayer2Save = "";
        private string mClientImagesLogicalPath = "";
        private string mElement = "";
        private string mMainDirectoryName = "";

        public ElementSave() { }
        /// <summary>
        /// Sets the user that scopes per-directory banner settings and sets the image path prefix;
        /// Element, MainDirectoryName and BannerLayer2Save still have to be set through their
        /// members before Execute.
        /// </summary>
        public ElementSave(string pUserName, string pClientImagesLogicalPath)
        {
            UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
        }

        public void Execute()
        {
            try
            {
                ElementUI vElementUI = new ElementUI();
                vElementUI.Element = mElement;
                vElementUI.MainDirectoryName = mMainDirectoryName; 
                vElementUI.ClientImagesLogicalPath = mClientImagesLogicalPath;                
                // This match ignores case and surrounding spaces, while the branch choice below is
                // trimmed but case-sensitive.
                if (mElement.Trim().ToLower() == "Banner".Trim().ToLower()) vElementUI.BannerLayer2Save = BannerLayer2Save; 
                // Every ElementUI property read below is read after this call, which receives the
                // element, directory, path and layer assigned just above.
                vElementUI.BuildStoredProcedureParameterValues();

                // Each entry is a DictionaryEntry whose Value is a culture code; a culture's
                // position in this list is also the position of its upload and target name in
                // ElementUI's per-element lists.
                ArrayList vCultures = CommonHelper.Cultures;

                // The default is applied after ElementUI.Element was assigned, so ElementUI still
                // received the empty value while this method goes on as Logo.
                if (mElement.Trim() == "") mElement = "Logo";

                if (mElement.Trim() == "Logo")
                {
                    // A null culture list or a null upload list skips all file work, but the
                    // LogoMap option below is still written.
                    if (vCultures != null && vElementUI.Logo != null)
                    {
                        // Position i ties culture i to entry i of both Logo and LogoName.
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            // A culture with no upload keeps its existing file untouched.
                            if (vElementUI.Logo[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.Logo[i];
                                // The target is the name ElementUI built, and it is mapped on its
                                // own without the ClientImagesLogicalPath prefix, so it has to be
                                // a complete virtual path.
                                string vLogicalFileName = (string)vElementUI.LogoName[i];
                                // Removes this culture's logo under every format name before
                                // saving, so an earlier upload in a different format is not left
                                // beside the new one.
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.LogoNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        // A failed delete is ignored and the save still runs.
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                // Creates the target folder on first use so SaveAs is not writing
                                // into a directory that does not exist.
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                // Errors from writing are not caught here; they go through the
                                // outer catch to the caller.
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                    // Runs even when no file was uploaded, so the request's LogoMap value is saved
                    // on its own; in this class, each group of SetOption calls is followed by
                    // RefreshOptions.
                    CommonHelper.SetOption("LogoMap", vElementUI.LogoMap);
                    CommonHelper.RefreshOptions();
                }

                else if (mElement.Trim() == "PrintFriendlyLogo")
                {
                    // Uses the same per-culture delete-then-save steps as Logo, with the
                    // print-friendly lists and naming helper; this branch stores no option.
                    if (vCultures != null && vElementUI.PrintFriendlyLogo != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.PrintFriendlyLogo[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.PrintFriendlyLogo[i];
                                string vLogicalFileName = (string)vElementUI.PrintFriendlyLogoName[i];
                                // Clears the existing print-friendly image for this culture under
                                // each format name before the new one is written.
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.PrintFriendlyLogoNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                     }
                }
             
                else if (mElement.Trim() == "Banner")
                {
                    // These are the values as currently stored, read before anything is written so
                    // they can be merged with the request below.
                    string vBannerMapAsInDb = "";
                    string vBannerContentLayerAsInDb = "";

                    // The store is chosen the same way here and when writing back: a named
                    // non-admin directory uses per-user, per-directory values, an admin directory
                    // uses the Admin options, and no directory uses the global options.
                    if (mMainDirectoryName.Trim().Length > 0)
                    {
                        if (!Menu.IsAdminMenu(mMainDirectoryName))
                        {
                            // Read for this UserName and this directory.
                            vBannerMapAsInDb = UI.UIHelper.GetBannerMapByMainDirectoryName(UserName, mMainDirectoryName);
                            vBannerContentLayerAsInDb = UI.UIHelper.GetBannerContentLayerByMainDirectoryName(UserName, mMainDirectoryName);
                         }
                        else
                        {
                            vBannerMapAsInDb = CommonHelper.GetRawOption("AdminBannerMap");
                            vBannerContentLayerAsInDb = CommonHelper.GetRawOption("AdminBannerContentLayer");
                         }
                    }
                    else
                    {
                        vBannerMapAsInDb = CommonHelper.GetRawOption("BannerMap");
                        vBannerContentLayerAsInDb = CommonHelper.GetRawOption("BannerContentLayer");
                    }
                    
                    // The request values are kept aside because the ElementUI properties are about
                    // to be replaced with the merged results.
                    string vBannerMapNowInRequest = vElementUI.BannerMap;
                    string vBannerContentLayerNowInRequest = vElementUI.BannerContentLayer;
                     // Passes the stored value, the request value and BannerLayer2Save to the
                     // helper; its result is what gets written back at the end of this branch. The
                     // content layer goes through the same helper.
                     vElementUI.BannerMap = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(vBannerMapAsInDb, vBannerMapNowInRequest, BannerLayer2Save);
                     vElementUI.BannerContentLayer = CommonHelper.MultiCultureMultiBannerLayerOptionValueBuild(vBannerContentLayerAsInDb, vBannerContentLayerNowInRequest, BannerLayer2Save);
 
                     // The merge above happens whether or not a banner file was uploaded; this
                     // block handles only the files.
                     if (vCultures != null && vElementUI.Banner != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;
                            if (vElementUI.Banner[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.Banner[i];
                                string vLogicalFileName = (string)vElementUI.BannerName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    // The layer number depends only on BannerLayer2Save and the
                                    // culture, so it is the same for every format name in this
                                    // loop.
                                    int vBannerLayer = CommonHelper.BannerLayerResolve(BannerLayer2Save, CultureCode);                      
                                    string vPhysicalFile = "";                                                                                                   
                                    // File names follow the same directory rule as the settings: a
                                    // named directory uses BannerNaming with that directory, and
                                    // otherwise DefaultBannerNaming is used.
                                    if (mMainDirectoryName.Trim().Length > 0)
                                        vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.BannerNaming(mMainDirectoryName, CultureCode, vBannerLayer, vExtensionFile)));
                                    else
                                        vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(CultureCode, vBannerLayer, vExtensionFile)));

                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                // The new file goes to the name ElementUI built, mapped directly
                                // rather than through the banner naming helpers used for deletion.
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                    // Writes the merged values back to the same store they were read from above.
                    if (mMainDirectoryName.Trim().Length > 0)
                    {
                        if (!Menu.IsAdminMenu(mMainDirectoryName))
                        {
                            // The per-directory writes go through UIHelper and, unlike the option
                            // writes below, are not followed by RefreshOptions.
                            UI.UIHelper.SetBannerMapByMainDirectoryName(UserName, mMainDirectoryName, vElementUI.BannerMap);
                            UI.UIHelper.SetBannerContentLayerByMainDirectoryName(UserName, mMainDirectoryName, vElementUI.BannerContentLayer);
                        }
                          else
                        {
                            CommonHelper.SetOption("AdminBannerMap", vElementUI.BannerMap);
                            CommonHelper.SetOption("AdminBannerContentLayer", vElementUI.BannerContentLayer);
                            CommonHelper.RefreshOptions();
                        }
                    }
                    else
                    {
                        // With no directory, the global banner options are replaced by the merged
                        // values.
                        CommonHelper.SetOption("BannerMap", vElementUI.BannerMap);
                        CommonHelper.SetOption("BannerContentLayer", vElementUI.BannerContentLayer);
                        CommonHelper.RefreshOptions();
                    }                
                }

                else if (mElement.Trim() == "CopyrightIcon")
                {
                    if (vCultures != null && vElementUI.CopyrightIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CopyrightIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CopyrightIcon[i];
                                string vLogicalFileName = (string)vElementUI.CopyrightIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CopyrightIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                    // Stored even when no icon was uploaded.
                    CommonHelper.SetOption("CopyrightIconMap", vElementUI.CopyrightIconMap);
                    CommonHelper.RefreshOptions();
                }

                else if (mElement.Trim() == "Favicon")
                {
                    // Favicon and the customized icon branches below only save files and write no
                    // option.
                    if (vCultures != null && vElementUI.Favicon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.Favicon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.Favicon[i];
                                string vLogicalFileName = (string)vElementUI.FaviconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.FaviconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }

                 else if (mElement.Trim() == "CustomizedBulletIcon")
                {
                    // Bullet icon uploads for each culture follow the same delete-then-save
                    // sequence.
                    if (vCultures != null && vElementUI.CustomizedBulletIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CustomizedBulletIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CustomizedBulletIcon[i];
                                string vLogicalFileName = (string)vElementUI.CustomizedBulletIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedBulletIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }

                else if (mElement.Trim() == "CustomizedInActiveSubMenuIcon")
                {
                    // Inactive submenu icon; same flow with its own lists and naming helper.
                    if (vCultures != null && vElementUI.CustomizedInActiveSubMenuIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CustomizedInActiveSubMenuIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CustomizedInActiveSubMenuIcon[i];
                                string vLogicalFileName = (string)vElementUI.CustomizedInActiveSubMenuIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActiveSubMenuIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }

                else if (mElement.Trim() == "CustomizedActiveSubMenuIcon")
                {
                    // Active submenu icon; same flow with its own lists and naming helper.
                    if (vCultures != null && vElementUI.CustomizedActiveSubMenuIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CustomizedActiveSubMenuIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CustomizedActiveSubMenuIcon[i];
                                string vLogicalFileName = (string)vElementUI.CustomizedActiveSubMenuIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActiveSubMenuIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }

               else if (mElement.Trim() == "CustomizedInActivePageMenuIcon")
                {
                    // Inactive page menu icon; same flow with its own lists and naming helper.
                    if (vCultures != null && vElementUI.CustomizedInActivePageMenuIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CustomizedInActivePageMenuIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CustomizedInActivePageMenuIcon[i];
                                string vLogicalFileName = (string)vElementUI.CustomizedInActivePageMenuIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedInActivePageMenuIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }

                else if (mElement.Trim() == "CustomizedActivePageMenuIcon")
                {
                    // Active page menu icon. An Element value that matches none of these branches
                    // leaves files and options unchanged once BuildStoredProcedureParameterValues
                    // has run.
                    if (vCultures != null && vElementUI.CustomizedActivePageMenuIcon != null)
                    {
                        for (int i = 0; i <= vCultures.Count - 1; i++)
                        {
                            string CultureCode = (string)((System.Collections.DictionaryEntry)vCultures[i]).Value;

                            if (vElementUI.CustomizedActivePageMenuIcon[i] != null)
                            {
                                HttpPostedFile vFile = (HttpPostedFile)vElementUI.CustomizedActivePageMenuIcon[i];
                                string vLogicalFileName = (string)vElementUI.CustomizedActivePageMenuIconName[i];
                                foreach (string vExtensionFile in Enum.GetNames(typeof(ClientImagesFormatEnum)))
                                {
                                    string vPhysicalFile = HttpContext.Current.Server.MapPath(string.Format("{0}{1}", mClientImagesLogicalPath, CommonHelper.CustomizedActivePageMenuIconNaming(vExtensionFile, CultureCode)));
                                    if (System.IO.File.Exists(vPhysicalFile))
                                    {
                                        try { System.IO.File.Delete(vPhysicalFile); }
                                        catch { }
                                    }
                                }
                                string vPhysicalFileName = HttpContext.Current.Server.MapPath(vLogicalFileName);
                                string vDirectoryName = System.IO.Path.GetDirectoryName(vPhysicalFileName);
                                if (!System.IO.Directory.Exists(vDirectoryName)) System.IO.Directory.CreateDirectory(vDirectoryName);
                                vFile.SaveAs(vPhysicalFileName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Passes the exception on to the caller; only the per-file deletions above are
                // silenced.
                throw e;
            }
        }
    }
}
