/*
 * Builds the HTML for a collapsible tree from a flat DataTable. In that table each row gives its
 * own key (a Directory column plus an integer ID column) and its parent's key (ParentDirectory
 * plus Parent), and the column names are held in string properties. Render can wrap the output in
 * RenderTreeHeader and RenderTreeFooter, which open and close the same table, cell and scrolling
 * div. It then calls RenderTree for rows whose parent is an empty directory with ID 0. RenderTree
 * recurses once per node, and for each row it emits it calls ChildExists, LittleBrotherExists and
 * ParentPower, each of which rescans every row, to pick connector icons. Expanding and collapsing
 * happens in the browser through a ToggleLessMore script that the generated markup calls.
 */
using System;
using System.Data;
using System.Text;

namespace PortalComponent.UI.PortalDataPresentation
{
    public class PortalDataTree : PortalComponentBase
    {
        /// <summary>
        /// Parent ID that marks top-level rows; RenderTree starts from it together with an empty
        /// parent directory.
        /// </summary>
        private const int Root = 0;

        public PortalDataTree()
        {
        }

        /// <summary>
        /// Sets up a framed tree: Title goes into the header grid and Description into the footer
        /// grid. The string arguments after the data table are column names, not values.
        /// </summary>
        public PortalDataTree(string pBaseUrl, string pClientImagesLogicalPath, System.Data.DataTable pDataSource, string pID, string pParent, string pDirectory, string pParentDirectory, string pTitle, string pDescription)
        {
            this.BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mDataSource = pDataSource;
            mID = pID;
            mParent = pParent;
            mDirectory = pDirectory;
            mParentDirectory = pParentDirectory;
            mTitle = pTitle;
            mDescription = pDescription;
        }

        /// <summary>
        /// Sets Dialogue and Height instead of Description; with pDialogue true the header becomes
        /// a plain title row and the footer grid is left out.
        /// </summary>
        public PortalDataTree(string pBaseUrl, string pClientImagesLogicalPath, System.Data.DataTable pDataSource, string pID, string pParent, string pDirectory, string pParentDirectory, string pTitle, bool pDialogue, string pHeight)
        {
            this.BaseUrl = pBaseUrl;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mDataSource = pDataSource;
            mID = pID;
            mParent = pParent;
            mDirectory = pDirectory;
            mParentDirectory = pParentDirectory;
            mTitle = pTitle;
            mDialogue = pDialogue;
            mHeight = pHeight;
        }

        #region 公共属性

        /// <summary>
        /// Prefix for connector icon URLs; it is placed directly before the icon name, so it must
        /// carry its own trailing separator.
        /// </summary>
        private string mClientImagesLogicalPath = "";
        public string ClientImagesLogicalPath
        {
            set { mClientImagesLogicalPath = value; }
            get { return mClientImagesLogicalPath; }
        }

        private DataTable mDataSource = null;
        public DataTable DataSource
        {
            set { mDataSource = value; }
            get { return mDataSource; }
        }

        /// <summary>
        /// ID, Parent, Directory and ParentDirectory hold column names read from every row of
        /// DataSource. A node's key is its Directory value (compared trimmed and
        /// case-insensitively) plus its ID, and a row is a child of the node whose key equals its
        /// ParentDirectory plus Parent.
        /// </summary>
        private string mID = "";
        public string ID
        {
            set { mID = value; }
            get { return mID; }
        }

        private string mParent = "";
        public string Parent
        {
            set { mParent = value; }
            get { return mParent; }
        }

        private string mDirectory = "";
        public string Directory
        {
            set { mDirectory = value; }
            get { return mDirectory; }
        }

        private string mParentDirectory = "";
        public string ParentDirectory
        {
            set { mParentDirectory = value; }
            get { return mParentDirectory; }
        }

        private string mTitle = "";
        public string Title
        {
            set { mTitle = value; }
            get { return mTitle; }
        }

        private string mDescription = "";
        public string Description
        {
            set { mDescription = value; }
            get { return mDescription; }
        }

        /// <summary>
        /// Optional file name under BaseUrl's images folder, drawn before each node's columns. When
        /// it is set, a second file with Active inserted before the extension is also referenced:
        /// Folder.gif also needs FolderActive.gif.
        /// </summary>
        private string mIcon = "";
        public string Icon
        {
            set { mIcon = value; }
            get { return mIcon; }
        }

        /// <summary>
        /// Columns printed after the icons on each node row, in list order.
        /// </summary>
        private TreeColumns mTreeColumns = new TreeColumns();
        public TreeColumns TreeColumns
        {
            set { mTreeColumns = value; }
            get { return mTreeColumns; }
        }

        private bool mDialogue = false;
        public bool Dialogue
        {
            set { mDialogue = value; }
            get { return mDialogue; }
        }

        /// <summary>
        /// CSS height of the scrolling div opened by the header, inserted exactly as given.
        /// </summary>
        private string mHeight = "100%";
        public string Height
        {
            set { mHeight = value; }
            get { return mHeight; }
        }

        #endregion

        /// <summary>
        /// Key of the node to highlight; both ActiveNode and ActiveNodeDirectory must match a row
        /// before it gets the highlight class and the active icon.
        /// </summary>
        public int ActiveNode = 0;
        public string ActiveNodeDirectory = "";

        /// <summary>
        /// Passing false returns only the node markup without the opening and closing wrapper, so a
        /// caller can supply its own container.
        /// </summary>
        public string Render(bool pWithContainer)
        {
            StringBuilder ReturnResult = new StringBuilder("");

            if (pWithContainer)
                ReturnResult.Append(RenderTreeHeader());

            // The top level is the set of rows whose ParentDirectory is empty and whose Parent is
            // 0.
            ReturnResult.Append(RenderTree("", Root, 0));

            if (pWithContainer)
                ReturnResult.Append(RenderTreeFooter());

            return ReturnResult.ToString();
        }

        public string Render()
        {
            return Render(true);
        }

        #region RederHeader && RenderFooter

        /// <summary>
        /// Opens a table, a row, a cell and a div that RenderTreeFooter closes in the same order,
        /// so the two must always be emitted as a pair.
        /// </summary>
        private string RenderTreeHeader()
        {
            StringBuilder ReturnResult = new StringBuilder("");

            if (!mDialogue)
            {
                PortalRoundCornerGrid PortSubject = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, mTitle);

                ReturnResult.Append(PortSubject.Render());
                ReturnResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
                // The div scrolls when the tree is taller than Height.
                ReturnResult.AppendFormat("<tr><td class='GridNormal' {0}><div style='width:100%;height:{1};overflow:auto;'>\n\n", CommonHelper.TableCellBorderWidthStyle("BLR"), mHeight);
            }
            else
            {
                ReturnResult.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='4'");
                // When Dialogue is true this title row takes the place of the rounded header grid.
                ReturnResult.AppendFormat("<tr><td class='GridTitle' {0}><span style='font-size:12px;'>{1}</span></td></tr>\n", CommonHelper.TableCellBorderWidthStyle("TBLR"), mTitle);
                ReturnResult.AppendFormat("<tr><td class='GridNormal' {0}><div style='width:100%;height:{1};overflow:auto;'>\n\n", CommonHelper.TableCellBorderWidthStyle("BLR"), mHeight);
            }

            return ReturnResult.ToString();
        }

        private string RenderTreeFooter()
        {
            StringBuilder ReturnResult = new StringBuilder("");

            ReturnResult.Append("</div></td></tr>\n");
            ReturnResult.Append("</table>\n\n");

            // The footer grid carrying Description is added only when Dialogue is false, matching
            // the header.
            if (!mDialogue)
            {
                PortalRoundCornerGrid PortSubject = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, mDescription);

                ReturnResult.Append(PortSubject.Render());
            }

            return ReturnResult.ToString();
        }

        #endregion

        /// <summary>
        /// Emits every row whose parent key equals (pRootDirectory, pRoot), in DataTable row order.
        /// Each row is followed by a container div holding its children, rendered at pDepth + 1.
        /// pDepth is the number of ancestors, and so the number of indent images drawn before the
        /// node.
        /// </summary>
        private string RenderTree(string pRootDirectory, int pRoot, int pDepth)
        {
            StringBuilder ReturnResult = new StringBuilder("");

            string ThisIconLess = "";
            string ThisIconMore = "";
            string ThisIconPicture = "";
            int ThisID = 0;
            int ThisParent = 0;
            string ThisDirectory = "";
            string ThisParentDirectory = "";

            try
            {
                // A null source or an empty table returns a fixed text message instead of markup.
                // Nested calls never reach these branches because the table already has rows by
                // then.
                if (mDataSource != null)
                {
                    if (mDataSource.Rows.Count >= 1)
                    {
                        foreach (DataRow ThisDataRow in mDataSource.Rows)
                        {
                            ThisID = CommonHelper.ReplaceNullInt(ThisDataRow[mID].ToString());
                            ThisParent = CommonHelper.ReplaceNullInt(ThisDataRow[mParent].ToString());
                            ThisDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mDirectory].ToString());
                            ThisParentDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mParentDirectory].ToString());

                            // Rows are matched on the parent key; trimming and lower-casing make '
                            // Docs' and 'docs' the same directory.
                            if (ThisParentDirectory.Trim().ToLower() == pRootDirectory.Trim().ToLower() && ThisParent == pRoot)
                            {
                                string NonBreakingSpace = "";
                                string NonBreakingSpaceLink = "";
                                // Draws one indent image per ancestor level, from the top-level
                                // ancestor down to the parent.
                                for (int iDepth = 0; iDepth <= pDepth - 1; iDepth++)
                                {
                                    // Step iDepth asks for the ancestor at depth iDepth. For a
                                    // node at depth 2, iDepth 0 gives power 1 (the grandparent, at
                                    // depth 0) and iDepth 1 gives power 0 (the parent).
                                    string CurrentPower = ParentPower(ThisDirectory, ThisID, pDepth - iDepth - 1);
                                    string CurrentParentDirectory = "";
                                    int CurrentParent = 0;
                                    // ParentPower returns 'directory:id'. A missing ancestor comes
                                    // back as ':0', which splits into an empty directory and 0,
                                    // and a parse failure leaves those same defaults.
                                    if (CurrentPower != null)
                                        if (CurrentPower.IndexOf(':') >= 0)
                                        {
                                            try
                                            {
                                                CurrentParentDirectory = CurrentPower.Split(':')[0];
                                                CurrentParent = CommonHelper.ReplaceNullInt(CurrentPower.Split(':')[1]);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                    // The link icon is drawn when the ancestor at this level has a
                                    // later sibling; otherwise the Separator image from BaseUrl is
                                    // used. A column therefore shows the link icon only while that
                                    // ancestor's branch still has siblings to come.
                                    if (!LittleBrotherExists(CurrentParentDirectory, CurrentParent)) ThisIconPicture = string.Format("{0}images/Separator.gif", CommonHelper.HtmlEscape(BaseUrl));
                                    else ThisIconPicture = string.Format("{0}{1}", CommonHelper.HtmlEscape(mClientImagesLogicalPath), CommonHelper.HtmlEscape(CommonHelper.SystemElementTreeLinkIconNaming()));

                                    // The tabs only indent the generated HTML source; the visible
                                    // indent comes from the images.
                                    NonBreakingSpace = string.Format("{0}\t", NonBreakingSpace);
                                    NonBreakingSpaceLink = string.Format("{0}<img style='width:15px;height:15px;border:solid 0px black;' src='{1}' />", NonBreakingSpaceLink, ThisIconPicture);
                                }

                                // Nodes under parent 0 get root icons: an open and a closed
                                // version when they have children, one twig-root icon otherwise.
                                // Deeper nodes with children get node open and closed icons.
                                // Childless deeper nodes get the last-twig icon when no later
                                // sibling follows, and the twig icon otherwise. Only pRoot is
                                // tested here, not the directory.
                                if (pRoot == 0)
                                    if (ChildExists(ThisDirectory, ThisID))
                                    {
                                        ThisIconLess = CommonHelper.SystemElementTreeRootLessIconNaming();
                                        ThisIconMore = CommonHelper.SystemElementTreeRootMoreIconNaming();
                                    }
                                    else
                                    {
                                        ThisIconLess = CommonHelper.SystemElementTreeTwigRootIconNaming();
                                        ThisIconMore = CommonHelper.SystemElementTreeTwigRootIconNaming();
                                    }
                                else
                                    if (ChildExists(ThisDirectory, ThisID))
                                {
                                    ThisIconLess = CommonHelper.SystemElementTreeNodeLessIconNaming();
                                    ThisIconMore = CommonHelper.SystemElementTreeNodeMoreIconNaming();
                                }
                                else
                                {
                                    if (!LittleBrotherExists(ThisDirectory, ThisID))
                                    {
                                        ThisIconLess = CommonHelper.SystemElementTreeTwigNodeLastIconNaming();
                                        ThisIconMore = CommonHelper.SystemElementTreeTwigNodeLastIconNaming();
                                    }
                                    else
                                    {
                                        ThisIconLess = CommonHelper.SystemElementTreeTwigNodeIconNaming();
                                        ThisIconMore = CommonHelper.SystemElementTreeTwigNodeIconNaming();
                                    }
                                }

                                ReturnResult.Append("<div>");
                                // Two toggle images share one position; the Less image starts
                                // visible and the More image hidden. Each click passes the clicked
                                // image, the other image and the node's container div to
                                // ToggleLessMore. Ids are 'imgTreeNode' plus the escaped Directory
                                // plus the ID, so directory docs with ID 7 gives
                                // imgTreeNodedocs7Less.
                                ReturnResult.AppendFormat("{0}{1}<img id='imgTreeNode{2}{3}Less' style='width:15px;height:15px;border:solid 0px black;display:inline;' src='{4}{5}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTreeNode{2}{3}Less\"),document.getElementById(\"imgTreeNode{2}{3}More\"),document.getElementById(\"divTreeNodeContainer{2}{3}\"),\"block\");' /><img id='imgTreeNode{2}{3}More' name='imgTreeNode{2}{3}More' style='width:15px;height:15px;border:solid 0px black;display:none;' src='{4}{6}' onclick='javascript:ToggleLessMore(document.getElementById(\"imgTreeNode{2}{3}More\"),document.getElementById(\"imgTreeNode{2}{3}Less\"),document.getElementById(\"divTreeNodeContainer{2}{3}\"),\"block\");' />",
                                    NonBreakingSpace,
                                    NonBreakingSpaceLink,
                                    CommonHelper.HtmlEscape(ThisDirectory),
                                    ThisID,
                                    CommonHelper.HtmlEscape(mClientImagesLogicalPath),
                                    CommonHelper.HtmlEscape(ThisIconLess),
                                    CommonHelper.HtmlEscape(ThisIconMore));

                                // A blank Icon draws no node icon at all.
                                if (mIcon.Trim().Length != 0)
                                {
                                    string DisplayLess = "";
                                    string DisplayMore = "";
                                    // Only one of the two icon images is displayed: the Active one
                                    // for the node matching ActiveNode and ActiveNodeDirectory,
                                    // the plain one for every other node.
                                    if (ThisID == ActiveNode && (ThisDirectory).Trim().ToLower() == ActiveNodeDirectory.Trim().ToLower())
                                    {
                                        DisplayLess = "none";
                                        DisplayMore = "inline";
                                    }
                                    else
                                    {
                                        DisplayLess = "inline";
                                        DisplayMore = "none";
                                    }

                                    ReturnResult.AppendFormat("<img id='imgTreeNodeIcon{0}{1}' src='{2}images/{3}' style='width:11px;height:11px;border:solid 0px black;display:{4}' />",
                                        CommonHelper.HtmlEscape(ThisDirectory),
                                        ThisID,
                                        CommonHelper.HtmlEscape(BaseUrl),
                                        CommonHelper.HtmlEscape(mIcon),
                                        DisplayLess);

                                    // The active file name is built by inserting Active between
                                    // the name and the extension of Icon.
                                    ReturnResult.AppendFormat("<img id='imgTreeNodeIconActive{0}{1}' src='{2}images/{3}Active{4}' style='width:11px;height:11px;border:solid 0px black;display:{5}' />",
                                        CommonHelper.HtmlEscape(ThisDirectory),
                                        ThisID,
                                        CommonHelper.HtmlEscape(BaseUrl),
                                        CommonHelper.HtmlEscape(System.IO.Path.GetFileNameWithoutExtension(mIcon)),
                                        CommonHelper.HtmlEscape(System.IO.Path.GetExtension(mIcon)),
                                        DisplayMore);
                                }

                                string mStyleClass = "GridNormal";
                                if (ThisID == ActiveNode && (ThisDirectory).Trim().ToLower() == ActiveNodeDirectory.Trim().ToLower()) mStyleClass = "GridNormalHighlight";

                                for (int iColumn = 0; iColumn <= mTreeColumns.Count - 1; iColumn++)
                                {
                                    // NodeExclude is a comma-separated list of depths at which
                                    // this column is left out; for example '0' hides it on
                                    // top-level rows only.
                                    if (mTreeColumns[iColumn].NodeExclude.Trim().Length != 0)
                                    {
                                        if (!CommonHelper.StringInArrayString(pDepth.ToString(), mTreeColumns[iColumn].NodeExclude.Split(',')))
                                            ReturnResult.AppendFormat("&nbsp;<span class='{0}'>{1}</span>", mStyleClass, mTreeColumns[iColumn].ResolveDataFormatString(ThisDataRow));
                                    }
                                    else
                                        ReturnResult.AppendFormat("&nbsp;<span class='{0}'>{1}</span>", mStyleClass, mTreeColumns[iColumn].ResolveDataFormatString(ThisDataRow));
                                }

                                ReturnResult.Append("</div>\n");

                                // Children are wrapped in a container div that starts out shown;
                                // ToggleLessMore finds it by this id to hide or show them.
                                ReturnResult.AppendFormat("{0}<div id='divTreeNodeContainer{1}{2}' style='display:block;white-space:nowrap;'>\n", NonBreakingSpace, CommonHelper.HtmlEscape(ThisDirectory), ThisID);
                                // Recursing with this row's own Directory and ID makes that pair
                                // the parent key for the next level, so every level rescans the
                                // whole table.
                                ReturnResult.Append(RenderTree(ThisDirectory, ThisID, pDepth + 1));
                                ReturnResult.AppendFormat("{0}</div>\n\n", NonBreakingSpace);
                            }
                        }
                    }
                    else
                        ReturnResult.Append("No Records returned");
                }
                else
                    ReturnResult.Append("Data Source Empoty.");
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return ReturnResult.ToString();
        }

        /// <summary>
        /// True when any row names (pThisDirectory, pThisElement) as its parent; the scan stops at
        /// the first match.
        /// </summary>
        private bool ChildExists(string pThisDirectory, int pThisElement)
        {
            bool ReturnResult = false;

            foreach (DataRow ThisDataRow in mDataSource.Rows)
            {
                int WatchThisParent = CommonHelper.ReplaceNullInt(ThisDataRow[mParent].ToString());
                string WatchThisParentDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mParentDirectory].ToString());

                if (WatchThisParentDirectory.Trim().ToLower() == pThisDirectory.Trim().ToLower() && WatchThisParent == pThisElement)
                {
                    ReturnResult = true;
                    break;
                }
            }

            return ReturnResult;
        }

        /// <summary>
        /// Finds the node's position in table order and its Parent, then checks only later rows for
        /// one with the same Directory and the same Parent. Sibling order is therefore the
        /// DataTable order, which is also the order RenderTree emits rows in. The last matching row
        /// is the one drawn as the last twig.
        /// </summary>
        private bool LittleBrotherExists(string pThisDirectory, int pThisElement)
        {
            bool ReturnResult = false;

            int ThisParent = 0;
            int iThisElement = 0;
            int iElement = 0;
            // iThisElement ends as the 1-based row number of the node. If no row matches, it ends
            // at the row count, the second loop finds nothing and the result is false.
            foreach (DataRow ThisDataRow in mDataSource.Rows)
            {
                iThisElement++;
                int WatchThisID = CommonHelper.ReplaceNullInt(ThisDataRow[mID].ToString());
                string WatchThisDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mDirectory].ToString());

                if (WatchThisDirectory.Trim().ToLower() == pThisDirectory.Trim().ToLower() && WatchThisID == pThisElement)
                {
                    ThisParent = CommonHelper.ReplaceNullInt(ThisDataRow[mParent].ToString());
                    break;
                }
            }

            foreach (DataRow ThisDataRow in mDataSource.Rows)
            {
                iElement++;
                int WatchThisParent = CommonHelper.ReplaceNullInt(ThisDataRow[mParent].ToString());
                string WatchThisDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mDirectory].ToString());

                // This compares the candidate's Directory, not its ParentDirectory.
                if (iElement > iThisElement && WatchThisDirectory.Trim().ToLower() == pThisDirectory.Trim().ToLower() && WatchThisParent == ThisParent)
                {
                    ReturnResult = true;
                    break;
                }
            }

            return ReturnResult;
        }

        /// <summary>
        /// Returns the parent key of the given node as 'directory:id' after climbing pPower further
        /// levels. With (x,1) under ('',0), (x,2) under (x,1) and (x,3) under (x,2), power 0 for
        /// (x,3) gives 'x:2' and power 1 gives 'x:1'. An unknown node yields ':0'.
        /// </summary>
        private string ParentPower(string pThisDirectory, int pThisElement, int pPower)
        {
            string ReturnResult = ":0";

            string ParentDirectory = "";
            int Parent = 0;
            // The loop does not stop at a match, so when keys are duplicated the last matching row
            // decides.
            foreach (DataRow ThisDataRow in mDataSource.Rows)
            {
                string WatchThisDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mDirectory].ToString());
                int WatchThisID = CommonHelper.ReplaceNullInt(ThisDataRow[mID].ToString());

                if (WatchThisDirectory.Trim().ToLower() == pThisDirectory.Trim().ToLower() && WatchThisID == pThisElement)
                {
                    ParentDirectory = CommonHelper.ReplaceNullString(ThisDataRow[mParentDirectory].ToString());
                    Parent = CommonHelper.ReplaceNullInt(ThisDataRow[mParent].ToString());

                    if (pPower >= 1)
                        ReturnResult = ParentPower(ParentDirectory, Parent, pPower - 1);
                    else
                        ReturnResult = string.Format("{0}:{1}", ParentDirectory, Parent);
                }
            }

            return ReturnResult;
        }
    }
}
