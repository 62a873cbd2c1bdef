/*
 * Applies one admin edit (delete, insert before or after, move up or down) to the banner layers
 * stored for one culture, and keeps the numbered banner image files on disk in step with the new
 * layer order. Execute loads two stored texts, a map value and a content-layer value, from
 * per-directory storage or from global options depending on BannerLayerType. It splits the command
 * string and runs the same operation on both texts, then writes both back. Each operation parses
 * its text as culture elements whose value attribute holds escaped bannerlayer elements, edits the
 * matching culture's list, renumbers the layers and returns the re-serialized text. Only the map
 * call is told to touch files, and each operation also rewrites the digits after "<culture>:" in
 * the public BannerLayer field.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;

using PortalComponent.UI;

namespace PortalComponent {
  namespace BL {
    namespace Admin {
      
      
      /// <summary>
      /// Holds the inputs for one command and does all the work in Execute. The properties and
      /// fields are plain storage, filled by the five-argument constructor or set one by one, and
      /// must be in place before Execute is called.
      /// </summary>
      public class BannerLayerCommands : PortalComponentBase {

        /// <summary>
        /// Prefix placed directly in front of each generated banner file name through
        /// string.Format("{0}{1}") with no separator added, after which the joined path goes
        /// through Server.MapPath. A directory prefix therefore has to carry its own trailing
        /// separator.
        /// </summary>
        public string ClientImagesLogicalPath {
          get {
            return mClientImagesLogicalPath;
          }
          set {
            mClientImagesLogicalPath = value;
          }
        }
        
        /// <summary>
        /// Selects where Execute reads and writes. MainDirectory and Community both use
        /// per-directory storage keyed by UserName and MainDirectoryName, MainDirectoryAdmin uses
        /// the AdminBannerMap and AdminBannerContentLayer options, and Default uses BannerMap and
        /// BannerContentLayer. Any other value reads no stored text and saves none.
        /// </summary>
        public BannerLayerTypeEnum BannerLayerType {
          get {
            return mBannerLayerType;
          }
          set {
            mBannerLayerType = value;
          }
        }
        
        /// <summary>
        /// Names the directory whose values are loaded and saved for the per-directory types. It
        /// also selects the file naming: a non-blank name gives BannerNaming with the directory,
        /// and a blank one gives DefaultBannerNaming. The file steps call Trim on it, so it must
        /// not be null when files are touched.
        /// </summary>
        public string MainDirectoryName {
          get {
            return mMainDirectoryName;
          }
          set {
            mMainDirectoryName = value;
          }
        }
        
        /// <summary>
        /// Command text in the form "Command:culture:layer", for example "AddAfter:en-US:2".
        /// Execute splits it with regular expressions each time it runs.
        /// </summary>
        public string BannerLayerCommand {
          get {
            return mBannerLayerCommand;
          }
          set {
            mBannerLayerCommand = value;
          }
        }
         
        private string mClientImagesLogicalPath = "";
        private BannerLayerTypeEnum mBannerLayerType = BannerLayerTypeEnum.MainDirectory;
        private string mMainDirectoryName = "";
        private string mBannerLayerCommand = "";
        /// <summary>
        /// The digits that follow "&lt;culture&gt;:" in this text are treated as that culture's
        /// selected layer. Every operation rewrites those digits in place through a regex replace,
        /// so after Execute returns the field carries the selection adjusted to the edit.
        /// </summary>
        public string BannerLayer = "";
        
        /// <summary>
        /// Leaves every value at its field default: an empty path, an empty directory name, an
        /// empty command and the MainDirectory type. The properties must be set before Execute,
        /// because an empty command cannot be parsed.
        /// </summary>
        public BannerLayerCommands() {
        }
        
        /// <summary>
        /// Copies the arguments into the backing fields. UserName is an inherited member, and in
        /// this class it is used only to key the per-directory load and save.
        /// </summary>
        public BannerLayerCommands(
            string pUserName, 
            string pClientImagesLogicalPath, 
            BannerLayerTypeEnum pBannerLayerType,
            string pMainDirectoryName, 
            string pBannerLayerCommand) {

          UserName = pUserName;
          mClientImagesLogicalPath = pClientImagesLogicalPath;
          mBannerLayerType = pBannerLayerType;
          mMainDirectoryName = pMainDirectoryName;
          mBannerLayerCommand = pBannerLayerCommand;
        }

        /// <summary>
        /// Runs one read-modify-write. It loads both stored texts, parses the command, applies the
        /// same operation to each text and saves both. The map text goes first with the file flag
        /// set, so the image files move once per command. The content-layer call only edits text.
        /// An exception from any step leaves Execute before the save block, so nothing is written
        /// back.
        /// </summary>
        public void Execute() {
          // Both values start empty, so a BannerLayerType outside the three load branches sends
          // empty strings through the operation. Those come back empty because they contain no
          // culture element.
          string lBannerMapValue = "";
          string lBannerContentLayerValue = "";
          
          // Load original value from the DB.
          if (mBannerLayerType == BannerLayerTypeEnum.MainDirectory || mBannerLayerType == BannerLayerTypeEnum.Community) {
            // Community shares this branch with MainDirectory. Both read the values stored for the
            // user and directory name pair.
            lBannerMapValue = UIHelper.GetBannerMapByMainDirectoryName(UserName, mMainDirectoryName);
            lBannerContentLayerValue = UIHelper.GetBannerContentLayerByMainDirectoryName(UserName, mMainDirectoryName);
          } else if (mBannerLayerType == BannerLayerTypeEnum.MainDirectoryAdmin) {
            // The admin variant reads the raw option text under its own option names, separate
            // from the Default names below.
            lBannerMapValue = CommonHelper.GetRawOption("AdminBannerMap");
            lBannerContentLayerValue = CommonHelper.GetRawOption("AdminBannerContentLayer");
          } else if (mBannerLayerType == BannerLayerTypeEnum.Default) {
            lBannerMapValue = CommonHelper.GetRawOption("BannerMap");
            lBannerContentLayerValue = CommonHelper.GetRawOption("BannerContentLayer");
          }

          // Parse BannerLayerCommand.
          string lBannerLayerCommandText = Regex.Match(mBannerLayerCommand, @"^[^\:]+(?=\:)", RegexOptions.IgnoreCase).Value;
          // Culture is the first run of non-colon characters that has a colon on each side. For
          // "Delete:en-US:3" this is "en-US".
          string lCulture = Regex.Match(mBannerLayerCommand, @"(?<=\:)[^\:]+(?=\:)", RegexOptions.IgnoreCase).Value;
          // Layer is the first digit run that follows a colon. For "Delete:en-US:3" this is "3".
          // It stays a string, and each operation compares it as text with the stored layer
          // attributes and converts it to a number only for the file steps.
          string lBannerLayer = Regex.Match(mBannerLayerCommand, @"(?<=\:)\d+", RegexOptions.IgnoreCase).Value;
          // The command name is the text before the first colon, matched against the enum member
          // names without regard to case. A command with no colon yields an empty name, Enum.Parse
          // throws, and nothing is saved.
          BannerLayerCommandEnum lBannerLayerCommand = (BannerLayerCommandEnum)Enum.Parse(typeof(BannerLayerCommandEnum), lBannerLayerCommandText, true);


          // Execute command.
          if (lBannerLayerCommand == BannerLayerCommandEnum.Delete) {
            // Every branch passes the map text first with the file flag true and the content-layer
            // text second with false. Both calls update BannerLayer, so the second call starts
            // from the number the first call wrote. A parsed value that matches no branch leaves
            // both texts as loaded, and they are still saved.
            lBannerMapValue = BannerLayerDelete(lBannerMapValue, lCulture, lBannerLayer, true, mClientImagesLogicalPath, mMainDirectoryName);
            lBannerContentLayerValue = BannerLayerDelete(lBannerContentLayerValue, lCulture, lBannerLayer, false, mClientImagesLogicalPath, mMainDirectoryName);
          } else if (lBannerLayerCommand == BannerLayerCommandEnum.AddBefore) {
            lBannerMapValue = BannerLayerAddBefore(lBannerMapValue, lCulture, lBannerLayer, true, mClientImagesLogicalPath, mMainDirectoryName);
            lBannerContentLayerValue = BannerLayerAddBefore(lBannerContentLayerValue, lCulture, lBannerLayer, false, mClientImagesLogicalPath, mMainDirectoryName);
          } else if (lBannerLayerCommand == BannerLayerCommandEnum.AddAfter) {
            lBannerMapValue = BannerLayerAddAfter(lBannerMapValue, lCulture, lBannerLayer, true, mClientImagesLogicalPath, mMainDirectoryName);
            lBannerContentLayerValue = BannerLayerAddAfter(lBannerContentLayerValue, lCulture, lBannerLayer, false, mClientImagesLogicalPath, mMainDirectoryName);
          } else if (lBannerLayerCommand == BannerLayerCommandEnum.OrderUp) {
            lBannerMapValue = BannerLayerOrderUp(lBannerMapValue, lCulture, lBannerLayer, true, mClientImagesLogicalPath, mMainDirectoryName);
            lBannerContentLayerValue = BannerLayerOrderUp(lBannerContentLayerValue, lCulture, lBannerLayer, false, mClientImagesLogicalPath, mMainDirectoryName);
          } else if (lBannerLayerCommand == BannerLayerCommandEnum.OrderDown) {
            lBannerMapValue = BannerLayerOrderDown(lBannerMapValue, lCulture, lBannerLayer, true, mClientImagesLogicalPath, mMainDirectoryName);
            lBannerContentLayerValue = BannerLayerOrderDown(lBannerContentLayerValue, lCulture, lBannerLayer, false, mClientImagesLogicalPath, mMainDirectoryName);
          }
          
          // Save new value to DB.
          if (mBannerLayerType == BannerLayerTypeEnum.MainDirectory || mBannerLayerType == BannerLayerTypeEnum.Community) {
            // Saves both texts back under the same user and directory keys they were loaded from.
            UIHelper.SetBannerMapByMainDirectoryName(UserName, mMainDirectoryName, lBannerMapValue);
            UIHelper.SetBannerContentLayerByMainDirectoryName(UserName, mMainDirectoryName, lBannerContentLayerValue);
          } else if (mBannerLayerType == BannerLayerTypeEnum.MainDirectoryAdmin) {
            CommonHelper.SetOption("AdminBannerMap", lBannerMapValue);
            CommonHelper.SetOption("AdminBannerContentLayer", lBannerContentLayerValue);
            // The option-backed types call RefreshOptions after both option writes. The
            // per-directory branch makes no such call.
            CommonHelper.RefreshOptions();
          } else if (mBannerLayerType == BannerLayerTypeEnum.Default) {
            CommonHelper.SetOption("BannerMap", lBannerMapValue);
            CommonHelper.SetOption("BannerContentLayer", lBannerContentLayerValue);
            CommonHelper.RefreshOptions();
          }
        }
        
        /// <summary>
        /// Removes the layer whose layer attribute equals pBannerLayer from the named culture's
        /// list and renumbers the rest from 1. When pDeleteBannerPicture is true, it deletes that
        /// layer's image files and shifts each higher-numbered file down one slot. It returns the
        /// re-serialized culture list, or the input unchanged when the input holds no well-formed
        /// culture element.
        /// </summary>
        private string BannerLayerDelete(
          string pOriginalValue,
          string pCulture,
          string pBannerLayer,
          bool pDeleteBannerPicture,
          string pClientImagesLogicalPath,
          string pMainDirectoryName) {
          
          string lReturnValue = pOriginalValue;
          
          try {
            // Stays 1 when no layer list is parsed. In that case the file loop still visits slot 1
            // and the BannerLayer check compares against 1.
            int lBannerLayerCount = 1;
            // Numeric form of the requested layer, used only by the file steps. The XML step
            // compares pBannerLayer as text instead.
            int lBannerLayerToDelete = CommonHelper.ReplaceNullInt(pBannerLayer, 100000);

            // Requires at least one complete culture element with name and value attributes
            // somewhere in the text. Otherwise every XML step is skipped and the text is returned
            // exactly as given.
            if (Regex.IsMatch(
            pOriginalValue,
            @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
            RegexOptions.IgnoreCase)) {

              // The stored text is a run of sibling culture elements with no single root. It is
              // wrapped in two enclosing elements so that LoadXml accepts it as one document.
              StringBuilder lXmlBuilder = new StringBuilder("");
              lXmlBuilder.Append("<?xml version=\"1.0\" ?>");
              lXmlBuilder.Append("<multicultureoptionvalues>");
              lXmlBuilder.Append("<cultures>");
              lXmlBuilder.Append(pOriginalValue);
              lXmlBuilder.Append("</cultures>");
              lXmlBuilder.Append("</multicultureoptionvalues>");

              XmlDocument lXmlDocument = new XmlDocument();
              lXmlDocument.LoadXml(lXmlBuilder.ToString());
              // The cultures wrapper. Its children are the stored culture elements in their stored
              // order.
              XmlNode lXmlNodes = lXmlDocument.DocumentElement.ChildNodes[0];
              if (lXmlNodes.ChildNodes != null && lXmlNodes.ChildNodes.Count > 0) {
                foreach (XmlNode lXmlNode in lXmlNodes.ChildNodes) {
                  string lCultureName = lXmlNode.Attributes["name"].Value.Trim();
                  string lCultureValue = lXmlNode.Attributes["value"].Value.Trim();

                  // Names are compared after Trim and ToLower on both sides, so a command culture
                  // of "EN-us " selects the entry named "en-US".
                  if (lCultureName.Trim().ToLower() == pCulture.Trim().ToLower()) {
                    // The parser has already unescaped the culture's value attribute into
                    // bannerlayer markup. A culture whose value holds no complete bannerlayer
                    // element is left untouched, but the culture loop still stops on it.
                    if (Regex.IsMatch(
                    lCultureValue,
                    @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
                    RegexOptions.IgnoreCase)) {

                      // Uses the same wrapping as the culture text, because the layer list is also
                      // a run of siblings with no root.
                      StringBuilder lBannerLayerXmlBuilder = new StringBuilder("");
                      lBannerLayerXmlBuilder.Append("<?xml version=\"1.0\" ?>");
                      lBannerLayerXmlBuilder.Append("<multibannerlayeroptionvalues>");
                      lBannerLayerXmlBuilder.Append("<bannerlayers>");
                      lBannerLayerXmlBuilder.Append(lCultureValue);
                      lBannerLayerXmlBuilder.Append("</bannerlayers>");
                      lBannerLayerXmlBuilder.Append("</multibannerlayeroptionvalues>");

                      XmlDocument lBannerLayerXmlDocument = new XmlDocument();
                      lBannerLayerXmlDocument.LoadXml(lBannerLayerXmlBuilder.ToString());
                      XmlNode lBannerLayerXmlNodes = lBannerLayerXmlDocument.DocumentElement.ChildNodes[0];
                      
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        // The count is taken before removal, so it holds the old number of layers.
                        // The file loop and the selection check below both need that old count.
                        lBannerLayerCount = lBannerLayerXmlNodes.ChildNodes.Count;
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          string lBannerLayerName = lBannerLayerXmlNode.Attributes["layer"].Value.Trim();
                          // Compared as trimmed lowercase text, so "3" matches layer="3" but "03"
                          // does not.
                          if (lBannerLayerName.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
                            // The loop stops right after RemoveChild, so it does not keep
                            // enumerating the changed child list. Only the first matching layer is
                            // removed.
                            lBannerLayerXmlNodes.RemoveChild(lBannerLayerXmlNode);
                            break;
                          }
                        }
                      }

                      // Renumbers the remaining layers from 1 in document order. With layers 1, 2,
                      // 3, 4 and "2" removed, the old 3 and 4 become 2 and 3, which matches the
                      // file shift below.
                      int lCnt = 0;
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          lCnt++;
                          lBannerLayerXmlNode.Attributes["layer"].Value = lCnt.ToString();
                        }
                      }
                      // Stores the edited list back as the culture's attribute value.
                      // Serialization escapes the markup inside the attribute, so the returned
                      // text keeps the nested form it was loaded in.
                      lXmlNode.Attributes["value"].Value = lBannerLayerXmlNodes.InnerXml;
                    }
                    // Only the first culture with a matching name is processed.
                    break;
                  }
                }
              }

              // This runs even when no culture matched, so the returned text is the XmlDocument's
              // re-serialization and can differ in formatting from the loaded text.
              lReturnValue = lXmlNodes.InnerXml;
            }

            // File work is done only on the map call. It visits every slot from 1 to the old count
            // and, for each slot, every name in ClientImagesFormatEnum used as the file extension.
            if (pDeleteBannerPicture) {
              // Ascending order is required because slot n-1 must be emptied before file n moves
              // into it. With an old count of 4 and layer 2 deleted, the slot 2 files are deleted
              // first, then 3 moves to 2 and 4 moves to 3.
              for (int lBannerLayerCnt = 1; lBannerLayerCnt <= lBannerLayerCount; lBannerLayerCnt ++) {
                foreach (string lFileExtension in System.Enum.GetNames(typeof(ClientImagesFormatEnum))) {
                  string lClientImageLogicalPath = "";
                  string lClientImagePhysicalPath = "";
                  // A non-blank directory name builds the file name through BannerNaming with the
                  // directory. A blank one builds it through DefaultBannerNaming with only
                  // culture, slot and extension.
                  if (pMainDirectoryName.Trim().Length > 0) {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                      pMainDirectoryName, pCulture, lBannerLayerCnt, lFileExtension));
                  } else {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                      pCulture, lBannerLayerCnt, lFileExtension));
                  }
                  // MapPath goes through HttpContext.Current, so this step works only while an
                  // HTTP request is being handled.
                  lClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lClientImageLogicalPath);
                  if (lBannerLayerCnt == lBannerLayerToDelete) {
                    // The deleted layer's file is removed for each extension that exists. A
                    // missing file is simply passed over.
                    if (File.Exists(lClientImagePhysicalPath)) File.Delete(lClientImagePhysicalPath);
                  }

                  // Slots above the deleted one each move down one slot, which keeps file numbers
                  // aligned with the renumbered XML.
                  if (lBannerLayerCnt > lBannerLayerToDelete) {
                    if (File.Exists(lClientImagePhysicalPath)) {
                      string lTargetClientImageLogicalPath = "";
                      string lTargetClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerCnt - 1, lFileExtension));
                      } else {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerCnt - 1, lFileExtension));
                      }
                      lTargetClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTargetClientImageLogicalPath);
                      
                      try {
                        // A failed move, for example because the target name is already taken, is
                        // ignored. The loop carries on with the next extension and slot.
                        File.Move(lClientImagePhysicalPath, lTargetClientImagePhysicalPath);
                      } catch {}
                    }
                  }
                }
              }
            }
            
            // When BannerLayerResolve reads this culture's selection from BannerLayer as the old
            // count, the selection pointed at the last slot, and after one removal that slot no
            // longer exists. It is lowered to old count minus 1. Any other selection is left as it
            // is.
            if (CommonHelper.BannerLayerResolve(this.BannerLayer, pCulture) == lBannerLayerCount) {
              int lTmpBannerLayer = lBannerLayerCount - 1;
              // Replaces the digits that follow "<culture>:" with the new number. The culture is
              // regex-escaped and case is ignored.
              this.BannerLayer = Regex.Replace(this.BannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), lTmpBannerLayer.ToString(), RegexOptions.IgnoreCase);
            }

          } catch(Exception exc) {
            // The caught exception is thrown again, so it reaches Execute and the save block there
            // does not run.
            lReturnValue = pOriginalValue;
            throw exc;
          }
          
          return lReturnValue;
        }

        /// <summary>
        /// Inserts an empty layer in front of the layer matching pBannerLayer in the named
        /// culture's list and renumbers from 1. When pAffectBannerPicture is true, the files at
        /// that slot and every higher slot move up one number, so the new slot has no image. The
        /// new layer then becomes the culture's selection in BannerLayer.
        /// </summary>
        private string BannerLayerAddBefore(
          string pOriginalValue,
          string pCulture,
          string pBannerLayer,
          bool pAffectBannerPicture,
          string pClientImagesLogicalPath,
          string pMainDirectoryName) {
          
          string lReturnValue = pOriginalValue;
          
          try {
            int lBannerLayerCount = 1;
            // Numeric insertion point, used for the file shift and the new selection. The XML step
            // matches pBannerLayer as text.
            int lBannerLayerToSplit = CommonHelper.ReplaceNullInt(pBannerLayer, 100000);
            
            // Without at least one complete culture element, the text is returned unchanged and
            // only the file and selection steps run.
            if (Regex.IsMatch(
            pOriginalValue,
            @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
            RegexOptions.IgnoreCase)) {

              // Wraps the root-less culture run in the same two elements that BannerLayerDelete
              // uses.
              StringBuilder lXmlBuilder = new StringBuilder("");
              lXmlBuilder.Append("<?xml version=\"1.0\" ?>");
              lXmlBuilder.Append("<multicultureoptionvalues>");
              lXmlBuilder.Append("<cultures>");
              lXmlBuilder.Append(pOriginalValue);
              lXmlBuilder.Append("</cultures>");
              lXmlBuilder.Append("</multicultureoptionvalues>");

              XmlDocument lXmlDocument = new XmlDocument();
              lXmlDocument.LoadXml(lXmlBuilder.ToString());
              XmlNode lXmlNodes = lXmlDocument.DocumentElement.ChildNodes[0];
              if (lXmlNodes.ChildNodes != null && lXmlNodes.ChildNodes.Count > 0) {
                foreach (XmlNode lXmlNode in lXmlNodes.ChildNodes) {
                  string lCultureName = lXmlNode.Attributes["name"].Value.Trim();
                  string lCultureValue = lXmlNode.Attributes["value"].Value.Trim();

                  // Case- and space-insensitive culture match, as in the delete step.
                  if (lCultureName.Trim().ToLower() == pCulture.Trim().ToLower()) {
                    if (Regex.IsMatch(
                    lCultureValue,
                    @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
                    RegexOptions.IgnoreCase)) {

                      // The layer list is wrapped in its own document so its elements can be
                      // inserted and renumbered.
                      StringBuilder lBannerLayerXmlBuilder = new StringBuilder("");
                      lBannerLayerXmlBuilder.Append("<?xml version=\"1.0\" ?>");
                      lBannerLayerXmlBuilder.Append("<multibannerlayeroptionvalues>");
                      lBannerLayerXmlBuilder.Append("<bannerlayers>");
                      lBannerLayerXmlBuilder.Append(lCultureValue);
                      lBannerLayerXmlBuilder.Append("</bannerlayers>");
                      lBannerLayerXmlBuilder.Append("</multibannerlayeroptionvalues>");

                      XmlDocument lBannerLayerXmlDocument = new XmlDocument();
                      lBannerLayerXmlDocument.LoadXml(lBannerLayerXmlBuilder.ToString());
                      XmlNode lBannerLayerXmlNodes = lBannerLayerXmlDocument.DocumentElement.ChildNodes[0];

                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        // Old layer count, before any insertion. The file loop starts here, at the
                        // highest slot that can hold a file.
                        lBannerLayerCount = lBannerLayerXmlNodes.ChildNodes.Count;
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          string lBannerLayerName = lBannerLayerXmlNode.Attributes["layer"].Value.Trim();
                          if (lBannerLayerName.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
                            // The new element gets empty layer and value attributes. Its layer
                            // number is filled in by the renumbering pass below.
                            XmlAttribute lXmlAttribute00 = lBannerLayerXmlDocument.CreateAttribute("layer");
                            XmlAttribute lXmlAttribute01 = lBannerLayerXmlDocument.CreateAttribute("value");
                            XmlElement lXmlElement = lBannerLayerXmlDocument.CreateElement("bannerlayer");
                            lXmlElement.Attributes.Append(lXmlAttribute00);
                            lXmlElement.Attributes.Append(lXmlAttribute01);
                            // The new element goes in before the match, and the loop stops at once
                            // because the child list has just changed. With layers 1, 2, 3 and
                            // "2", the new element takes position 2.
                            lBannerLayerXmlNodes.InsertBefore(lXmlElement, lBannerLayerXmlNode);
                            break;
                          }
                        }
                      }

                      // Renumbering turns that example into 1, new 2, old 2 as 3 and old 3 as 4.
                      int lCnt = 0;
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          lCnt++;
                          lBannerLayerXmlNode.Attributes["layer"].Value = lCnt.ToString();
                        }
                      }
                      // Writes the edited list back into the culture's value attribute, where
                      // serialization escapes it again.
                      lXmlNode.Attributes["value"].Value = lBannerLayerXmlNodes.InnerXml;
                    }
                    break;
                  }
                }
              }

              // Returned whether or not a culture matched, in re-serialized form.
              lReturnValue = lXmlNodes.InnerXml;
            }
            
            if (pAffectBannerPicture) {
              // Runs from the highest slot down so that slot n+1 is already empty when file n
              // moves into it. Going upward, every move would find its target name still taken.
              for (int lBannerLayerCnt = lBannerLayerCount; lBannerLayerCnt >= 1; lBannerLayerCnt --) {
                foreach (string lFileExtension in System.Enum.GetNames(typeof(ClientImagesFormatEnum))) {
                  string lClientImageLogicalPath = "";
                  string lClientImagePhysicalPath = "";
                  if (pMainDirectoryName.Trim().Length > 0) {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                      pMainDirectoryName, pCulture, lBannerLayerCnt, lFileExtension));
                  } else {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                      pCulture, lBannerLayerCnt, lFileExtension));
                  }
                  lClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lClientImageLogicalPath);
                  // The insertion slot and every slot above it move up one. For an insert before 2
                  // with an old count of 3, file 3 goes to 4, then 2 goes to 3, which leaves slot
                  // 2 free for the new layer.
                  if (lBannerLayerCnt >= lBannerLayerToSplit) {
                    if (File.Exists(lClientImagePhysicalPath)) {
                      // This path is for slot n+1, which receives file n.
                      string lSourceClientImageLogicalPath = "";
                      string lSourceClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerCnt + 1, lFileExtension));
                      } else {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerCnt + 1, lFileExtension));
                      }
                      lSourceClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lSourceClientImageLogicalPath);
                      
                      try {
                        // A failed move is ignored, and that file stays at its old number.
                        File.Move(lClientImagePhysicalPath, lSourceClientImagePhysicalPath);
                      } catch{}
                    }
                  }
                }
              }
            }

            // The new layer sits at the insertion number, so the selection becomes that number.
            // This runs on both calls and whether or not any layer matched.
            this.BannerLayer = Regex.Replace(this.BannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), lBannerLayerToSplit.ToString(), RegexOptions.IgnoreCase);

          } catch(Exception exc) {
            lReturnValue = pOriginalValue;
            throw exc;
          }
          
          return lReturnValue;
        }

        /// <summary>
        /// Inserts an empty layer right after the layer matching pBannerLayer and renumbers from 1.
        /// When pAffectBannerPicture is true, every file above that slot moves up one number so
        /// that the slot following the match is free. The new layer, one past the match, becomes
        /// the culture's selection in BannerLayer.
        /// </summary>
        private string BannerLayerAddAfter(
          string pOriginalValue,
          string pCulture,
          string pBannerLayer,
          bool pAffectBannerPicture,
          string pClientImagesLogicalPath,
          string pMainDirectoryName) {
          
          string lReturnValue = pOriginalValue;
          
          try {
            int lBannerLayerCount = 1;
            // Numeric position of the layer the insert follows. It is used by the file shift and
            // the selection update.
            int lBannerLayerToSplit = CommonHelper.ReplaceNullInt(pBannerLayer, 100000);
            
            // The XML steps run only when a complete culture element is present, as in the other
            // operations.
            if (Regex.IsMatch(
            pOriginalValue,
            @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
            RegexOptions.IgnoreCase)) {

              // The culture run is wrapped so that it parses as one document.
              StringBuilder lXmlBuilder = new StringBuilder("");
              lXmlBuilder.Append("<?xml version=\"1.0\" ?>");
              lXmlBuilder.Append("<multicultureoptionvalues>");
              lXmlBuilder.Append("<cultures>");
              lXmlBuilder.Append(pOriginalValue);
              lXmlBuilder.Append("</cultures>");
              lXmlBuilder.Append("</multicultureoptionvalues>");

              XmlDocument lXmlDocument = new XmlDocument();
              lXmlDocument.LoadXml(lXmlBuilder.ToString());
              XmlNode lXmlNodes = lXmlDocument.DocumentElement.ChildNodes[0];
              if (lXmlNodes.ChildNodes != null && lXmlNodes.ChildNodes.Count > 0) {
                foreach (XmlNode lXmlNode in lXmlNodes.ChildNodes) {
                  string lCultureName = lXmlNode.Attributes["name"].Value.Trim();
                  string lCultureValue = lXmlNode.Attributes["value"].Value.Trim();

                  // Only the culture whose trimmed, lowercased name equals the command culture is
                  // edited.
                  if (lCultureName.Trim().ToLower() == pCulture.Trim().ToLower()) {
                    if (Regex.IsMatch(
                    lCultureValue,
                    @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
                    RegexOptions.IgnoreCase)) {

                      // Wraps the unescaped layer list of that culture for parsing.
                      StringBuilder lBannerLayerXmlBuilder = new StringBuilder("");
                      lBannerLayerXmlBuilder.Append("<?xml version=\"1.0\" ?>");
                      lBannerLayerXmlBuilder.Append("<multibannerlayeroptionvalues>");
                      lBannerLayerXmlBuilder.Append("<bannerlayers>");
                      lBannerLayerXmlBuilder.Append(lCultureValue);
                      lBannerLayerXmlBuilder.Append("</bannerlayers>");
                      lBannerLayerXmlBuilder.Append("</multibannerlayeroptionvalues>");

                      XmlDocument lBannerLayerXmlDocument = new XmlDocument();
                      lBannerLayerXmlDocument.LoadXml(lBannerLayerXmlBuilder.ToString());
                      XmlNode lBannerLayerXmlNodes = lBannerLayerXmlDocument.DocumentElement.ChildNodes[0];
                      
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        // Old count before insertion, so the file loop starts at the highest
                        // existing slot.
                        lBannerLayerCount = lBannerLayerXmlNodes.ChildNodes.Count;
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          string lBannerLayerName = lBannerLayerXmlNode.Attributes["layer"].Value.Trim();
                          if (lBannerLayerName.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
                            // Empty layer and value attributes. The number is assigned by the
                            // renumbering pass.
                            XmlAttribute lXmlAttribute00 = lBannerLayerXmlDocument.CreateAttribute("layer");
                            XmlAttribute lXmlAttribute01 = lBannerLayerXmlDocument.CreateAttribute("value");
                            XmlElement lXmlElement = lBannerLayerXmlDocument.CreateElement("bannerlayer");
                            lXmlElement.Attributes.Append(lXmlAttribute00);
                            lXmlElement.Attributes.Append(lXmlAttribute01);
                            // InsertAfter places the new element directly after the match, and the
                            // loop stops because the child list changed. With layers 1, 2, 3 and
                            // "2", renumbering gives the new layer 3 and the old 3 becomes 4.
                            lBannerLayerXmlNodes.InsertAfter(lXmlElement, lBannerLayerXmlNode);
                            break;
                          }
                        }
                      }

                      // Renumbers in document order from 1.
                      int lCnt = 0;
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          lCnt++;
                          lBannerLayerXmlNode.Attributes["layer"].Value = lCnt.ToString();
                        }
                      }
                      // Stores the renumbered list back into the culture attribute.
                      lXmlNode.Attributes["value"].Value = lBannerLayerXmlNodes.InnerXml;
                    }
                    break;
                  }
                }
              }

              lReturnValue = lXmlNodes.InnerXml;
            }

            if (pAffectBannerPicture) {
              // Descending order frees slot n+1 before file n moves into it.
              for (int lBannerLayerCnt = lBannerLayerCount; lBannerLayerCnt >= 1; lBannerLayerCnt --) {
                foreach (string lFileExtension in System.Enum.GetNames(typeof(ClientImagesFormatEnum))) {
                  string lClientImageLogicalPath = "";
                  string lClientImagePhysicalPath = "";
                  if (pMainDirectoryName.Trim().Length > 0) {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                      pMainDirectoryName, pCulture, lBannerLayerCnt, lFileExtension));
                  } else {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                      pCulture, lBannerLayerCnt, lFileExtension));
                  }
                  lClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lClientImageLogicalPath);
                  // The test is strictly greater than, so the matched layer keeps its file and
                  // only the slots after it shift. An add after 2 with an old count of 3 moves
                  // file 3 to 4, which leaves slot 3 free for the new layer.
                  if (lBannerLayerCnt > lBannerLayerToSplit) {
                    if (File.Exists(lClientImagePhysicalPath)) {
                      // This path is for slot n+1, where file n is moved.
                      string lSourceClientImageLogicalPath = "";
                      string lSourceClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerCnt + 1, lFileExtension));
                      } else {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerCnt + 1, lFileExtension));
                      }
                      lSourceClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lSourceClientImageLogicalPath);

                      try {
                        // A move that fails, for example onto an existing name, is ignored.
                        File.Move(lClientImagePhysicalPath, lSourceClientImagePhysicalPath);
                      } catch{}
                   }
                  }
                }
              }
            }
            
            // The new layer is one past the match, so the selection becomes that number plus 1.
            // For an add after 2, the selection is 3.
            int lTmpBannerLayer = lBannerLayerToSplit + 1;
            this.BannerLayer = Regex.Replace(this.BannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), lTmpBannerLayer.ToString(), RegexOptions.IgnoreCase);

          } catch(Exception exc) {
            lReturnValue = pOriginalValue;
            throw exc;
          }
          
          return lReturnValue;
        }
        
        /// <summary>
        /// Swaps the value of the layer matching pBannerLayer with the value of the layer above it.
        /// The layer numbers stay where they are. When pAffectBannerPicture is true, the two slots'
        /// image files are swapped for each extension through a parking slot. Layer 1 cannot move
        /// up, because every step is guarded by the number being above 1.
        /// </summary>
        private string BannerLayerOrderUp(
          string pOriginalValue,
          string pCulture,
          string pBannerLayer,
          bool pAffectBannerPicture,
          string pClientImagesLogicalPath,
          string pMainDirectoryName) {
          
          string lReturnValue = pOriginalValue;
          
          try {
            int lBannerLayerCount = 1;
            // Numeric layer to move. It is used by the guards, the file swap and the new
            // selection.
            int lBannerLayerToOrderUp = CommonHelper.ReplaceNullInt(pBannerLayer, 100000);
            
            // Text without a complete culture element is returned unchanged.
            if (Regex.IsMatch(
            pOriginalValue,
            @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
            RegexOptions.IgnoreCase)) {

              // The culture run is wrapped so it parses, as in the other operations.
              StringBuilder lXmlBuilder = new StringBuilder("");
              lXmlBuilder.Append("<?xml version=\"1.0\" ?>");
              lXmlBuilder.Append("<multicultureoptionvalues>");
              lXmlBuilder.Append("<cultures>");
              lXmlBuilder.Append(pOriginalValue);
              lXmlBuilder.Append("</cultures>");
              lXmlBuilder.Append("</multicultureoptionvalues>");

              XmlDocument lXmlDocument = new XmlDocument();
              lXmlDocument.LoadXml(lXmlBuilder.ToString());
              XmlNode lXmlNodes = lXmlDocument.DocumentElement.ChildNodes[0];
              if (lXmlNodes.ChildNodes != null && lXmlNodes.ChildNodes.Count > 0) {
                foreach (XmlNode lXmlNode in lXmlNodes.ChildNodes) {
                  string lCultureName = lXmlNode.Attributes["name"].Value.Trim();
                  string lCultureValue = lXmlNode.Attributes["value"].Value.Trim();

                  // The culture is matched by trimmed lowercase name, and only the first match is
                  // edited.
                  if (lCultureName.Trim().ToLower() == pCulture.Trim().ToLower()) {
                    if (Regex.IsMatch(
                    lCultureValue,
                    @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
                    RegexOptions.IgnoreCase)) {

                      // Parses the culture's layer list on its own so that sibling values can be
                      // swapped.
                      StringBuilder lBannerLayerXmlBuilder = new StringBuilder("");
                      lBannerLayerXmlBuilder.Append("<?xml version=\"1.0\" ?>");
                      lBannerLayerXmlBuilder.Append("<multibannerlayeroptionvalues>");
                      lBannerLayerXmlBuilder.Append("<bannerlayers>");
                      lBannerLayerXmlBuilder.Append(lCultureValue);
                      lBannerLayerXmlBuilder.Append("</bannerlayers>");
                      lBannerLayerXmlBuilder.Append("</multibannerlayeroptionvalues>");

                      XmlDocument lBannerLayerXmlDocument = new XmlDocument();
                      lBannerLayerXmlDocument.LoadXml(lBannerLayerXmlBuilder.ToString());
                      XmlNode lBannerLayerXmlNodes = lBannerLayerXmlDocument.DocumentElement.ChildNodes[0];
                      
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        // The layer count bounds the file loop below.
                        lBannerLayerCount = lBannerLayerXmlNodes.ChildNodes.Count;
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          string lBannerLayerName = lBannerLayerXmlNode.Attributes["layer"].Value.Trim();
                          // Guards the first layer, which has no previous sibling to swap with.
                          if (lBannerLayerToOrderUp > 1) {
                            if (lBannerLayerName.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
                              string lTmpLayerValue = lBannerLayerXmlNode.Attributes["value"].Value;
                              // Only the value attributes are exchanged, so each element keeps its
                              // layer number. PreviousSibling is the entry directly before it in
                              // the list.
                              string lPreviousLayerValue = lBannerLayerXmlNode.PreviousSibling.Attributes["value"].Value;
                              lBannerLayerXmlNode.Attributes["value"].Value = lPreviousLayerValue;
                              lBannerLayerXmlNode.PreviousSibling.Attributes["value"].Value = lTmpLayerValue;
                              break;
                            }
                          }
                        }
                      }

                      // Written back even when no swap happened, which only re-serializes the
                      // list.
                      lXmlNode.Attributes["value"].Value = lBannerLayerXmlNodes.InnerXml;
                    }
                    break;
                  }
                }
              }
              
              // The re-serialized culture list is the return value.
              lReturnValue = lXmlNodes.InnerXml;
            }
            
            if (pAffectBannerPicture) {
              // Ascending order matters. At slot target-1 that file is parked first, and at slot
              // target the remaining moves finish the swap, one extension at a time.
              for (int lBannerLayerCnt = 1; lBannerLayerCnt <= lBannerLayerCount; lBannerLayerCnt ++) {
                foreach (string lFileExtension in System.Enum.GetNames(typeof(ClientImagesFormatEnum))) {
                  string lClientImageLogicalPath = "";
                  string lClientImagePhysicalPath = "";
                  if (pMainDirectoryName.Trim().Length > 0) {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                      pMainDirectoryName, pCulture, lBannerLayerCnt, lFileExtension));
                  } else {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                      pCulture, lBannerLayerCnt, lFileExtension));
                  }
                  lClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lClientImageLogicalPath);
                  // First step of the swap. File target-1 is moved to slot 1000000 to free its
                  // name. With target 3, file 2 goes there.
                  if (lBannerLayerToOrderUp > 1 && lBannerLayerCnt == lBannerLayerToOrderUp - 1) {
                    if (File.Exists(lClientImagePhysicalPath)) {
                      string lTmpClientImageLogicalPath = "";
                      string lTmpClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        // The parking name uses the same naming call with 1000000 as the slot
                        // number.
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, 1000000, lFileExtension));
                      } else {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, 1000000, lFileExtension));
                      }
                      lTmpClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTmpClientImageLogicalPath);
                                            
                      try {
                        File.Move(lClientImagePhysicalPath, lTmpClientImagePhysicalPath);
                      } catch{}
                    }
                  }

                  // The second and third steps run at slot target. File target moves down to
                  // target-1, then the parked file moves up to target. With target 3, file 3 goes
                  // to 2 and the parked file goes to 3.
                  if (lBannerLayerToOrderUp > 1 && lBannerLayerCnt == lBannerLayerToOrderUp) {
                    {
                      string lSourceClientImageLogicalPath = "";
                      string lSourceClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerToOrderUp - 1, lFileExtension));
                      } else {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerToOrderUp - 1, lFileExtension));
                      }
                      lSourceClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lSourceClientImageLogicalPath);
                      
                      try {
                        // Moved only if present, so a layer with no file for this extension leaves
                        // slot target-1 empty for that extension.
                        if (File.Exists(lClientImagePhysicalPath)) File.Move(lClientImagePhysicalPath, lSourceClientImagePhysicalPath);
                      } catch{}

                      string lTmpClientImageLogicalPath = "";
                      string lTmpClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, 1000000, lFileExtension));
                      } else {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, 1000000, lFileExtension));
                      }
                      lTmpClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTmpClientImageLogicalPath);

                      string lTargetClientImageLogicalPath = "";
                      string lTargetClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerToOrderUp, lFileExtension));
                      } else {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerToOrderUp, lFileExtension));
                      }
                      lTargetClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTargetClientImageLogicalPath);
                      // The parked file is moved back whenever it exists for that format, whether
                      // or not the given layer's file existed.
                      if (File.Exists(lTmpClientImagePhysicalPath)) {
                        try {
                          File.Move(lTmpClientImagePhysicalPath, lTargetClientImagePhysicalPath);
                        } catch{}
                      }
                    }
                  }
                }
              }
            }

            // The selection follows the moved layer to its new number, target minus 1. It is
            // unchanged for layer 1.
            if (lBannerLayerToOrderUp > 1) {
              int lTmpBannerLayer = lBannerLayerToOrderUp - 1;

              this.BannerLayer = Regex.Replace(this.BannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), lTmpBannerLayer.ToString(), RegexOptions.IgnoreCase);
            }

          } catch(Exception exc) {
            lReturnValue = pOriginalValue;
            throw exc;
          }
          
          return lReturnValue;
        }

        /// <summary>
        /// Swaps the value of the layer matching pBannerLayer with the value of the layer after it,
        /// with numbers kept in place. When pAffectBannerPicture is true, the two slots' image
        /// files are swapped per extension through a parking slot. The last layer cannot move down,
        /// because every step is guarded by the number being below the layer count.
        /// </summary>
        private string BannerLayerOrderDown(
          string pOriginalValue,
          string pCulture,
          string pBannerLayer,
          bool pAffectBannerPicture,
          string pClientImagesLogicalPath,
          string pMainDirectoryName) {
          
          string lReturnValue = pOriginalValue;
          
          try {
            int lBannerLayerCount = 1;
            // Numeric layer to move. It is compared with the layer count in every guard.
            int lBannerLayerToOrderDown = CommonHelper.ReplaceNullInt(pBannerLayer, 100000);
            
            // Without a complete culture element the XML step is skipped, and the count stays 1,
            // so no guard passes.
            if (Regex.IsMatch(
            pOriginalValue,
            @"\<culture\s+name\=[\u0022][^\u0022]+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
            RegexOptions.IgnoreCase)) {

              // Wraps the culture run for parsing.
              StringBuilder lXmlBuilder = new StringBuilder("");
              lXmlBuilder.Append("<?xml version=\"1.0\" ?>");
              lXmlBuilder.Append("<multicultureoptionvalues>");
              lXmlBuilder.Append("<cultures>");
              lXmlBuilder.Append(pOriginalValue);
              lXmlBuilder.Append("</cultures>");
              lXmlBuilder.Append("</multicultureoptionvalues>");

              XmlDocument lXmlDocument = new XmlDocument();
              lXmlDocument.LoadXml(lXmlBuilder.ToString());
              XmlNode lXmlNodes = lXmlDocument.DocumentElement.ChildNodes[0];
              if (lXmlNodes.ChildNodes != null && lXmlNodes.ChildNodes.Count > 0) {
                foreach (XmlNode lXmlNode in lXmlNodes.ChildNodes) {
                  string lCultureName = lXmlNode.Attributes["name"].Value.Trim();
                  string lCultureValue = lXmlNode.Attributes["value"].Value.Trim();

                  // Matches the culture case- and space-insensitively and edits only the first
                  // match.
                  if (lCultureName.Trim().ToLower() == pCulture.Trim().ToLower()) {
                    if (Regex.IsMatch(
                    lCultureValue,
                    @"\<bannerlayer\s+layer\=[\u0022]\d+[\u0022]\s+value\=[\u0022][^\u0022]*[\u0022]\s*\/\>",
                    RegexOptions.IgnoreCase)) {

                      // The culture's layer list gets its own wrapper document.
                      StringBuilder lBannerLayerXmlBuilder = new StringBuilder("");
                      lBannerLayerXmlBuilder.Append("<?xml version=\"1.0\" ?>");
                      lBannerLayerXmlBuilder.Append("<multibannerlayeroptionvalues>");
                      lBannerLayerXmlBuilder.Append("<bannerlayers>");
                      lBannerLayerXmlBuilder.Append(lCultureValue);
                      lBannerLayerXmlBuilder.Append("</bannerlayers>");
                      lBannerLayerXmlBuilder.Append("</multibannerlayeroptionvalues>");

                      XmlDocument lBannerLayerXmlDocument = new XmlDocument();
                      lBannerLayerXmlDocument.LoadXml(lBannerLayerXmlBuilder.ToString());
                      XmlNode lBannerLayerXmlNodes = lBannerLayerXmlDocument.DocumentElement.ChildNodes[0];
                      
                      if (lBannerLayerXmlNodes.ChildNodes != null && lBannerLayerXmlNodes.ChildNodes.Count > 0) {
                        // The count is the upper bound for the move and for the file loop.
                        lBannerLayerCount = lBannerLayerXmlNodes.ChildNodes.Count;
                        foreach (XmlNode lBannerLayerXmlNode in lBannerLayerXmlNodes.ChildNodes) {
                          string lBannerLayerName = lBannerLayerXmlNode.Attributes["layer"].Value.Trim();
                          // Only a layer below the last one can move down.
                          if (lBannerLayerToOrderDown < lBannerLayerCount) {
                            if (lBannerLayerName.Trim().ToLower() == pBannerLayer.Trim().ToLower()) {
                              string lTmpLayerValue = lBannerLayerXmlNode.Attributes["value"].Value;
                              // NextSibling is the entry directly after the match. The values swap
                              // and the layer numbers stay.
                              string lNextLayerValue = lBannerLayerXmlNode.NextSibling.Attributes["value"].Value;
                              lBannerLayerXmlNode.Attributes["value"].Value = lNextLayerValue;
                              lBannerLayerXmlNode.NextSibling.Attributes["value"].Value = lTmpLayerValue;
                              break;
                            }
                          }
                        }
                      }

                      // Written back even if no swap happened.
                      lXmlNode.Attributes["value"].Value = lBannerLayerXmlNodes.InnerXml;
                    }
                    break;
                  }
                }
              }
              
              // The re-serialized culture list is the return value.
              lReturnValue = lXmlNodes.InnerXml;
            }

            if (pAffectBannerPicture) {
              // Ascending order parks file target first and completes the swap when slot target+1
              // is reached.
              for (int lBannerLayerCnt = 1; lBannerLayerCnt <= lBannerLayerCount; lBannerLayerCnt ++) {
                foreach (string lFileExtension in System.Enum.GetNames(typeof(ClientImagesFormatEnum))) {
                  string lClientImageLogicalPath = "";
                  string lClientImagePhysicalPath = "";
                  if (pMainDirectoryName.Trim().Length > 0) {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                      pMainDirectoryName, pCulture, lBannerLayerCnt, lFileExtension));
                  } else {
                    lClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                      pCulture, lBannerLayerCnt, lFileExtension));
                  }
                  lClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lClientImageLogicalPath);
                  // First step of the swap. File target is moved to slot 1000000. With target 2,
                  // file 2 goes there.
                  if (lBannerLayerToOrderDown < lBannerLayerCount && lBannerLayerCnt == lBannerLayerToOrderDown) {
                    if (File.Exists(lClientImagePhysicalPath)) {
                      string lTmpClientImageLogicalPath = "";
                      string lTmpClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        // Same parking name as in the order-up step.
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, 1000000, lFileExtension));
                      } else {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, 1000000, lFileExtension));
                      }
                      lTmpClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTmpClientImageLogicalPath);
                                            
                      try {
                        File.Move(lClientImagePhysicalPath, lTmpClientImagePhysicalPath);
                      } catch{}
                    }
                  }

                  // At slot target+1, file target+1 moves down to target and then the parked file
                  // moves to target+1. With target 2, file 3 goes to 2 and the parked file goes to
                  // 3.
                  if (lBannerLayerToOrderDown < lBannerLayerCount && lBannerLayerCnt == lBannerLayerToOrderDown + 1) {
                    {
                      string lSourceClientImageLogicalPath = "";
                      string lSourceClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerToOrderDown, lFileExtension));
                      } else {
                        lSourceClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerToOrderDown, lFileExtension));
                      }
                      lSourceClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lSourceClientImageLogicalPath);
                      
                      try {
                        // Moved only if present, so a missing file leaves slot target empty for
                        // that extension.
                        if (File.Exists(lClientImagePhysicalPath)) File.Move(lClientImagePhysicalPath, lSourceClientImagePhysicalPath);
                      } catch{}

                      string lTmpClientImageLogicalPath = "";
                      string lTmpClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, 1000000, lFileExtension));
                      } else {
                        lTmpClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, 1000000, lFileExtension));
                      }
                      lTmpClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTmpClientImageLogicalPath);

                      string lTargetClientImageLogicalPath = "";
                      string lTargetClientImagePhysicalPath = "";
                      if (pMainDirectoryName.Trim().Length > 0) {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.BannerNaming(
                          pMainDirectoryName, pCulture, lBannerLayerToOrderDown + 1, lFileExtension));
                      } else {
                        lTargetClientImageLogicalPath = string.Format("{0}{1}", pClientImagesLogicalPath, CommonHelper.DefaultBannerNaming(
                          pCulture, lBannerLayerToOrderDown + 1, lFileExtension));
                      }
                      lTargetClientImagePhysicalPath = HttpContext.Current.Server.MapPath(lTargetClientImageLogicalPath);
                      // The parked file is moved back whenever it exists for this format, whether
                      // or not file layer + 1 existed.
                      if (File.Exists(lTmpClientImagePhysicalPath)) {
                        try {
                          File.Move(lTmpClientImagePhysicalPath, lTargetClientImagePhysicalPath);
                        } catch{}
                      }
                    }
                  }
                }
              }
            }
            
            // The selection follows the moved layer to target plus 1. It stays unchanged for the
            // last layer.
            if (lBannerLayerToOrderDown < lBannerLayerCount) {
              int lTmpBannerLayer = lBannerLayerToOrderDown + 1;

              this.BannerLayer = Regex.Replace(this.BannerLayer, string.Format(@"(?<={0}\:)\d+", Regex.Escape(pCulture)), lTmpBannerLayer.ToString(), RegexOptions.IgnoreCase);
            }

          } catch(Exception exc) {
            lReturnValue = pOriginalValue;
            throw exc;
          }
          
          return lReturnValue;
        }

      }
    }
  }
}
