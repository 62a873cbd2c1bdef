/*
 * Static database lookups and updates that each put named values in a PortalHashTable, run one
 * stored procedure through ExecuteStoredProcedure on CommonHelper.BuiltInConnectionString, and
 * take one value from the returned Hashtable, DataTable or DataSet. A Hashtable result is read by
 * the key that was added with a null value; most table results are read from a column of the first
 * row. The permission checks, option descriptions, resource fields and user profile swallow any
 * exception and return false, an empty string or an empty profile. The other methods pass
 * exceptions on to the caller. The nested WorkPlacePadding type parses a padding string without
 * using the database.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using PortalComponent.BL.DataAccess;
namespace PortalComponent.UI
{
    public class UIHelper
    {
        #region 通用模块

        /// <summary>
        /// Holds four side paddings plus a flag saying whether any padding applies. The
        /// parameterless constructor leaves all four sides at 0 with the flag false, and the string
        /// constructor takes its values from PaddingResolve.
        /// </summary>
        public class WorkPlacePadding
        {
            private bool mNeedPadding = false;
            private int mPaddingTop = 0;
            private int mPaddingRight = 0;
            private int mPaddingBottom = 0;
            private int mPaddingLeft = 0;

            public bool NeedPadding { get { return this.mNeedPadding; } set { mNeedPadding = value; } }
            public int PaddingTop { get { return this.mPaddingTop; } set { mPaddingTop = value; } }
            public int PaddingRight { get { return this.mPaddingRight; } set { mPaddingRight = value; } }
            public int PaddingBottom { get { return this.mPaddingBottom; } set { mPaddingBottom = value; } }
            public int PaddingLeft { get { return this.mPaddingLeft; } set { mPaddingLeft = value; } }
            public WorkPlacePadding()
            { }
            /// <summary>
            /// Copies each field of the parsed Padding. A null pPadding makes Regex.Replace inside
            /// PaddingResolve throw ArgumentNullException, and nothing here catches it.
            /// </summary>
            public WorkPlacePadding(string pPadding)
            {
                WorkPlacePadding.Padding vPadding = PaddingResolve(pPadding);
                this.mNeedPadding = vPadding.NeedPadding;
                this.mPaddingTop = vPadding.PaddingTop;
                this.mPaddingRight = vPadding.PaddingRight;
                this.mPaddingBottom = vPadding.PaddingBottom;
                this.mPaddingLeft = vPadding.PaddingLeft;
            }

            /// <summary>
            /// Plain value result of PaddingResolve, with the same fields as the enclosing class.
            /// </summary>
            public struct Padding
            {
                public bool NeedPadding;
                public int PaddingTop;
                public int PaddingRight;
                public int PaddingBottom;
                public int PaddingLeft;

            }

            /// <summary>
            /// Reads up to four comma-separated integers in top, right, bottom, left order. A
            /// position that is missing or not an integer takes the first value, or 0 if the first
            /// also fails. Once padding applies, every side is at least 4. For "10px,5px" the
            /// result is top 10, right 5, bottom 10, left 10, with the flag set.
            /// </summary>
            public static UIHelper.WorkPlacePadding.Padding PaddingResolve(string pPadding)
            {
                UIHelper.WorkPlacePadding.Padding vReturnValue;
                // A struct local must be fully assigned before it is returned. These defaults are
                // also the result when the input holds nothing but zeros, commas and units.
                vReturnValue.NeedPadding = false;
                vReturnValue.PaddingTop = 0;
                vReturnValue.PaddingRight = 0;
                vReturnValue.PaddingBottom = 0;
                vReturnValue.PaddingLeft = 0;
                // Removes every p, x and % character in either case, so "10px" and "10%" both
                // become "10". Other units such as em stay in and later fail to parse.
                pPadding = Regex.Replace(pPadding, "[px%]", "", RegexOptions.IgnoreCase);
                // Decides whether any padding is wanted by dropping zeros and commas. "0,0" leaves
                // nothing, so the result stays all zero with the flag false, while "10" leaves "1"
                // and goes on to parsing.
                if (pPadding.Trim().ToLower().Replace("0", "").Replace(",", "").Trim().Length > 0)
                {
                    vReturnValue.NeedPadding = true;
                    // The added comma makes "8" split into "8" and an empty entry. Both an empty
                    // entry and an index past the end of the array throw inside the matching try
                    // and take the fallback.
                    pPadding = string.Format("{0},", pPadding);
                    string[] vPaddingArray = pPadding.Split(',');
                    try
                    {
                        // int.Parse accepts surrounding spaces, so "8, 6" still gives 8 and 6. If
                        // the first entry fails, top is 0, and every side without its own valid
                        // number also ends at 0, because each fallback re-parses that same entry.
                        vReturnValue.PaddingTop = int.Parse(vPaddingArray[0]);
                    }
                    catch
                    {
                        vReturnValue.PaddingTop = 0;
                    }
                    // Right, bottom and left each try their own position first and then the first
                    // entry. So "12,3" gives right 3, but bottom and left 12.
                    try
                    {
                        vReturnValue.PaddingRight = int.Parse(vPaddingArray[1]);
                    }
                    catch
                    {
                        try
                        {
                            vReturnValue.PaddingRight = int.Parse(vPaddingArray[0]);
                        }
                        catch
                        {
                            vReturnValue.PaddingRight = 0;
                        }
                    }
                    try
                    {
                        vReturnValue.PaddingBottom = int.Parse(vPaddingArray[2]);
                    }
                    catch
                    {
                        try
                        {
                            vReturnValue.PaddingBottom = int.Parse(vPaddingArray[0]);
                        }
                        catch
                        {
                            vReturnValue.PaddingBottom = 0;
                        }
                    }
                    try
                    {
                        vReturnValue.PaddingLeft = int.Parse(vPaddingArray[3]);
                    }
                    catch
                    {
                        try
                        {
                            vReturnValue.PaddingLeft = int.Parse(vPaddingArray[0]);
                        }
                        catch
                        {
                            vReturnValue.PaddingLeft = 0;
                        }
                    }
                    // Text can pass the earlier check yet parse to nothing; "abc" gives four
                    // zeros. The flag is then cleared so no minimum is applied.
                    if (vReturnValue.PaddingTop == 0 && vReturnValue.PaddingRight == 0 && vReturnValue.PaddingBottom == 0 && vReturnValue.PaddingLeft == 0)
                        vReturnValue.NeedPadding = false;

                    // Every side is raised to at least 4 once padding is on. "2" becomes 4 on all
                    // sides, and "20,0" becomes top 20, right 4, bottom 20, left 20. A negative
                    // value such as "-3" is also raised to 4.
                    if (vReturnValue.NeedPadding == true)
                    {
                        if (vReturnValue.PaddingTop < 4)
                            vReturnValue.PaddingTop = 4;
                        if (vReturnValue.PaddingRight < 4)
                            vReturnValue.PaddingRight = 4;
                        if (vReturnValue.PaddingBottom < 4)
                            vReturnValue.PaddingBottom = 4;
                        if (vReturnValue.PaddingLeft < 4)
                            vReturnValue.PaddingLeft = 4;
                    }
                }

                return vReturnValue;
            }

        }

        /// <summary>
        /// Returns the community ID that PublicGetCommunityIDFromForumID gives for a forum,
        /// converted by CommonHelper.ReplaceNullInt. It returns 0 when no Hashtable comes back.
        /// </summary>
        public static int GetCommunityIDFromForumID(string pUserName, int pForumID)
        {
            int vReturnValue = 0;
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("ForumID", pForumID);
                // Added with a null value and read back from the result under the same key. If the
                // result lacks that key, the Hashtable indexer gives null and ToString throws
                // NullReferenceException.
                vPortalHashTable.Add("CommunityID", null);
                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicGetCommunityIDFromForumID", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                if (vHashTable != null)
                    vReturnValue = CommonHelper.ReplaceNullInt(vHashTable["CommunityID"].ToString());
            }
            catch (Exception x)
            {
                // Any exception, from the database call or from reading the result, goes on to the
                // caller.
                throw x;
            }
            return vReturnValue;
        }
        /// <summary>
        /// Same pattern as GetCommunityIDFromForumID, sending FollowUpID and reading TopicID, with
        /// 0 when no Hashtable comes back.
        /// </summary>
        public static int GetTopicIDFromFollowUpID(string pUserName, int pFollowUpID)
        {
            int vReturnValue = 0;
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("FollowUpID", pFollowUpID);
                vPortalHashTable.Add("TopicID", null);
                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicGetTopicIDFromFollowUpID", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                if (vHashTable != null)
                    vReturnValue = CommonHelper.ReplaceNullInt(vHashTable["TopicID"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        /// <summary>
        /// Grants follow-up only when FollowUpUserAuthenticationSaveSilent yields an oPass value
        /// that converts to 1. Any other value, a null or empty result, or any exception gives
        /// false.
        /// </summary>
        public static bool UserCanFollowUpTopic(string pUserName, int pTopicID)
        {
            bool vResult = false;
            try
            {
                // Seeded with the topic ID under the key Topic before the user name and the oPass
                // entry are added.
                PortalHashTable vPortalHashTable = new PortalHashTable("Topic", pTopicID);
                vPortalHashTable.Add("User", pUserName);
                vPortalHashTable.Add("oPass", null);
                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "FollowUpUserAuthenticationSaveSilent", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                int oPass = 0;
                // A null or empty result counts as 0, which denies.
                if (vHashTable != null)
                    if (vHashTable.Count > 0)
                        oPass = CommonHelper.ReplaceNullInt(vHashTable["oPass"].ToString());
                    else
                        oPass = 0;
                else
                    oPass = 0;
                if (oPass == 1)
                    vResult = true;
                else
                    vResult = false;
            }
            catch
            {
                // Failures deny rather than propagate, so a failed database call shows up as no
                // permission.
                vResult = false;
            }
            return vResult;

        }
        /// <summary>
        /// Same check as UserCanFollowUpTopic, for starting a topic in a forum, using
        /// TopicUserAuthenticationSaveSilent and the key Forum. Only an oPass of 1 gives true.
        /// </summary>
        public static bool UserCanPostTopic(string pUserName, int pForumID)
        {
            bool vResult = false;
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable("Forum", pForumID);
                vPortalHashTable.Add("User", pUserName);
                vPortalHashTable.Add("oPass", null);
                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "TopicUserAuthenticationSaveSilent", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                int oPass = 0;
                if (vHashTable != null)
                    if (vHashTable.Count > 0)
                        oPass = CommonHelper.ReplaceNullInt(vHashTable["oPass"].ToString());
                    else
                        oPass = 0;
                else
                    oPass = 0;
                if (oPass == 1)
                    vResult = true;
                else
                    vResult = false;
            }
            catch
            {
                vResult = false;
            }
            return vResult;
        }
        #endregion

        #region 首页

        /// <summary>
        /// Sends no input, only the HomePageName entry, and returns its value as text. It returns
        /// an empty string when no Hashtable comes back; a missing key throws on ToString and
        /// reaches the caller.
        /// </summary>
        public static string GetHomePageMenuName(string pUserName)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null;
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("HomePageName", null);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "HomePageNameGet", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                if (vHashTable != null)
                    vReturnValue = vHashTable["HomePageName"].ToString();

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        #endregion

        #region 系统入口页
        /// <summary>
        /// Same pattern as GetHomePageMenuName, for the SystemEntryPageName value from
        /// SystemEntryPageNameGet.
        /// </summary>
        public static string GetSystemEntryPageMenuName(string pUserName)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null;
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("SystemEntryPageName", null);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "SystemEntryPageNameGet", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                if (vHashTable != null)
                    vReturnValue = vHashTable["SystemEntryPageName"].ToString();

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        #endregion

        #region 常规后台
        /// <summary>
        /// Passes the directory ID under the key KnowledgeItem to PageDirectorySelect and returns
        /// the Name column of the first row. It returns an empty string when no row comes back.
        /// </summary>
        public static string GetPageDirectoryNameFromPageDirectoryID(string pUserName, int pPageDirectoryID)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null;
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("KnowledgeItem", pPageDirectoryID);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectorySelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if ((vDataTable != null) && (vDataTable.Rows.Count > 0))
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Name"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }

        /// <summary>
        /// 获取主目录名称
        /// </summary>
        public static string GetMainDirectoryNameFromMainDirectoryID(string pUserName, int pMainDirectoryID)
        {
            // Same lookup as GetPageDirectoryNameFromPageDirectoryID, against MainDirectorySelect
            // and also keyed KnowledgeItem.
            string vReturnValue = "";

            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null;
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("KnowledgeItem", pMainDirectoryID);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "MainDirectorySelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null)
                    if (vDataTable.Rows.Count > 0)
                        vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Name"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }

        #endregion

        #region 社区文章模块

        /// <summary>
        /// Passes the ID under CommunityItem to CommunitySelect and returns the first row's Name,
        /// or an empty string when there are no rows.
        /// </summary>
        public static string GetCommunityNameFromCommunityID(string pUserName, int pCommunityID)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("CommunityItem", pCommunityID);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "CommunitySelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Name"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }

        /// <summary>
        /// Returns the Number value from UniqueNumberGet, or 0 when no Hashtable comes back.
        /// </summary>
        public static int GetUniqueNumber(string pUserName)
        {
            int vReturnValue = 0;
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("Number", null);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UniqueNumberGet", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                // The direct cast needs the stored value to be a string or null. Any other type
                // throws InvalidCastException, which goes on to the caller.
                if (vHashTable != null)
                    vReturnValue = CommonHelper.ReplaceNullInt((string)vHashTable["Number"]);

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        #endregion

        #region Banner模块

        /// <summary>
        /// Scans the Option table from OptionSelect for the row whose Key is BannerMap and returns
        /// its Description after CommonHelper.OEM. No match or any failure gives an empty string.
        /// </summary>
        public static string GetBannerMapDescription(string pUserName)
        {
            string vReturnValue = "";
            try
            {
                // Names for the returned tables; only the one named Option is read here.
                string[] vTableArray = new string[2] { "Cat", "Option" };

                // The current thread's culture name, such as zh-CN, is the only input, so the
                // result follows the culture set on the calling thread.
                PortalHashTable vPortalHashTable = new PortalHashTable(
                   "Culture", Thread.CurrentThread.CurrentCulture.Name
                   );
                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(
                    CommonHelper.BuiltInConnectionString, "OptionSelect", vPortalHashTable, vTableArray
                    );
                DataSet vDataSet = (DataSet)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);

                // If no DataSet comes back, reading Tables throws, and the catch turns that into
                // an empty string.
                DataTable vOptionDataTable = vDataSet.Tables["Option"];
                if (vOptionDataTable != null && vOptionDataTable.Rows.Count > 0)
                {
                    foreach (DataRow vDataRow in vOptionDataTable.Rows)
                    {
                        string vKey = CommonHelper.ReplaceNullString(vDataRow["Key"].ToString());
                        string vDescription = CommonHelper.OEM(CommonHelper.ReplaceNullString(vDataRow["Description"].ToString()));
                        // Keys are compared after trimming and lower-casing, so " bannermap "
                        // matches. The first matching row wins and the loop stops.
                        if (vKey.Trim().ToLower() == "BannerMap".ToLower())
                        {
                            vReturnValue = vDescription;
                            break;
                        }
                    }
                }
            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }

        /// <summary>
        /// Returns the BannerMap column of the first row that PublicGetBannerMapByMainDirectoryName
        /// gives for a main directory name, or an empty string when there are no rows.
        /// </summary>
        public static string GetBannerMapByMainDirectoryName(string pUserName, string pMainDirectoryName)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("MainDirectoryName", pMainDirectoryName);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicGetBannerMapByMainDirectoryName", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["BannerMap"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }

        /// <summary>
        /// Stores a banner map for a main directory name. Nothing is returned to the caller, and
        /// any exception goes on to it.
        /// </summary>
        public static void SetBannerMapByMainDirectoryName(string pUserName, string pMainDirectoryName, string pBannerMap)
        {
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("MainDirectoryName", pMainDirectoryName);
                vPortalHashTable.Add("BannerMap", pBannerMap);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicSetBannerMapByMainDirectoryName", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

            }
            catch (Exception x)
            {
                throw x;
            }
        }


        /// <summary>
        /// Same scan as GetBannerMapDescription, matching the key BannerContentLayer instead.
        /// </summary>
        public static string GetBannerContentLayerDescription(string pUserName)
        {
            string vReturnValue = "";
            try
            {
                string[] vTableArray = new string[2] { "Cat", "Option" };

                PortalHashTable vPortalHashTable = new PortalHashTable(
                    "Culture", Thread.CurrentThread.CurrentCulture.Name
                    );
                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(
                    CommonHelper.BuiltInConnectionString, "OptionSelect", vPortalHashTable, vTableArray
                    );
                DataSet vDataSet = (DataSet)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);

                DataTable vOptionDataTable = vDataSet.Tables["Option"];
                if (vOptionDataTable != null && vOptionDataTable.Rows.Count > 0)
                {
                    foreach (DataRow vDataRow in vOptionDataTable.Rows)
                    {
                        string vKey = CommonHelper.ReplaceNullString(vDataRow["Key"].ToString());
                        string vDescription = CommonHelper.OEM(CommonHelper.ReplaceNullString(vDataRow["Description"].ToString()));
                        if (vKey.Trim().ToLower() == "BannerContentLayer".ToLower())
                        {
                            vReturnValue = vDescription;
                            break;
                        }
                    }
                }
            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }

        /// <summary>
        /// Same as GetBannerMapByMainDirectoryName, for the BannerContentLayer column.
        /// </summary>
        public static string GetBannerContentLayerByMainDirectoryName(string pUserName, string pMainDirectoryName)
        {
            string vReturnValue = "";
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("MainDirectoryName", pMainDirectoryName);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicGetBannerContentLayerByMainDirectoryName", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["BannerContentLayer"].ToString());

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        /// <summary>
        /// Same as SetBannerMapByMainDirectoryName, sending BannerContentLayer.
        /// </summary>
        public static void SetBannerContentLayerByMainDirectoryName(string pUserName, string pMainDirectoryName, string pBannerContentLayer)
        {
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null; PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("MainDirectoryName", pMainDirectoryName);
                vPortalHashTable.Add("BannerContentLayer", pBannerContentLayer);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicSetBannerContentLayerByMainDirectoryName", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// 取知识标题
        /// </summary>
        public static string GetKnowledgeTitle(int pKnowledgeID)
        {
            // Looks up the title through KnowledgeGetTitle for the knowledge ID and the current
            // culture name. It returns an empty string when no Hashtable comes back.
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("KnowledgeID", pKnowledgeID);
                vPortalHashTable.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                vPortalHashTable.Add("Title", null);

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeGetTitle", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                // The cast requires a string or null in Title; any other type throws and is
                // rethrown.
                if (vHashTable != null)
                    vReturnValue = CommonHelper.ReplaceNullString((string)vHashTable["Title"]);
            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        #endregion

        #region 资源目录模块
        /// <summary>
        /// The four resource getters each run ResourcesSelect with the same LogicalPath and return
        /// one column of the first row. Reading several fields therefore costs one database call
        /// per field. No row or any failure gives an empty string.
        /// </summary>
        public static string GetResourcesTag(string pLogicalPath)
        {
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("LogicalPath", pLogicalPath);

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Tag"].ToString());

            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }

        /// <summary>
        /// Returns the Title column, following the pattern of GetResourcesTag.
        /// </summary>
        public static string GetResourcesTitle(string pLogicalPath)
        {
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("LogicalPath", pLogicalPath);

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Title"].ToString());

            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }
        /// <summary>
        /// Returns the Summary column, following the pattern of GetResourcesTag.
        /// </summary>
        public static string GetResourcesSummary(string pLogicalPath)
        {
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("LogicalPath", pLogicalPath);

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Summary"].ToString());

            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }

        /// <summary>
        /// Returns the Description column, following the pattern of GetResourcesTag.
        /// </summary>
        public static string GetResourcesDescription(string pLogicalPath)
        {
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("LogicalPath", pLogicalPath);

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "ResourcesSelect", vPortalHashTable);
                DataTable vDataTable = (DataTable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                if (vDataTable != null && vDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vDataTable.Rows[0]["Description"].ToString());

            }
            catch
            {
                vReturnValue = "";
            }
            return vReturnValue;
        }

        #endregion

        #region 知识模块

        /// <summary>
        /// Returns the Content column of the first Knowledge row for the user, page directory name,
        /// knowledge ID and culture. Root-relative href and src links are turned into absolute
        /// links on the current server. No row gives an empty string.
        /// </summary>
        public static string GetKnowledgeHtml(string pUserName, string pPageDirectoryName, int pKnowledgeID)
        {
            string vReturnValue = "";
            try
            {
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("User", pUserName);
                vPortalHashTable.Add("PageDirectoryName", pPageDirectoryName);
                vPortalHashTable.Add("KnowledgeID", pKnowledgeID);
                vPortalHashTable.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);

                // Names the two returned tables; only the Knowledge table supplies the result.
                string[] vTableArray = new string[2] { "Knowledge", "PageDirectory" };

                ExecuteStoredProcedure vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeGetSingle", vPortalHashTable, vTableArray);
                DataSet vDataSet = (DataSet)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataSet);
                DataTable vKnowledgeDataTable = vDataSet.Tables["Knowledge"];
                DataTable vPageDirectoryDataTable = vDataSet.Tables["PageDirectory"];
                if (vKnowledgeDataTable != null && vKnowledgeDataTable.Rows.Count > 0)
                    vReturnValue = CommonHelper.ReplaceNullString(vKnowledgeDataTable.Rows[0]["Content"].ToString());

                vReturnValue = Regex.Replace(
                    vReturnValue, @"(?<=(?:href|src)\s*\=\s*['""]\s*)\/(?=[^'""]*['""])",
                    string.Format("http://{0}/", CommonHelper.PathTrim(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString(), "/")), RegexOptions.IgnoreCase
                );

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }

        #region 表字段属性
        /// <summary>
        /// Returns the ReturnValue entry from PublicTableColumnCharacterMaximumLength for a table
        /// and column name, or 0 when no Hashtable comes back.
        /// </summary>
        public static int GetTableColumnCharacterMaximumLength(string pUserName, string pTableName, string pColumnName)
        {
            int vReturnValue = 0;
            try
            {
                ExecuteStoredProcedure vExecuteStoredProcedure = null;
                PortalHashTable vPortalHashTable = new PortalHashTable();
                vPortalHashTable.Add("TableName", pTableName);
                vPortalHashTable.Add("ColumnName", pColumnName);
                vPortalHashTable.Add("ReturnValue", null);

                vExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PublicTableColumnCharacterMaximumLength", vPortalHashTable);
                Hashtable vHashTable = (Hashtable)vExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
                // The cast requires a string or null in ReturnValue; any other type throws and is
                // rethrown.
                if (vHashTable != null)
                    vReturnValue = CommonHelper.ReplaceNullInt((string)vHashTable["ReturnValue"]);

            }
            catch (Exception x)
            {
                throw x;
            }
            return vReturnValue;
        }
        #endregion

        #endregion

        #region 用户信息
        /// <summary>
        /// Fills a UserProfile from the first row that UserAccountSelect returns for the name. No
        /// row, a null table or any exception all give a profile with null fields, so callers
        /// cannot tell a missing user from a failure.
        /// </summary>
        public static UserProfile GetUserProfile(string pUserName)
        {
            // A new struct starts with all five fields null. Fields set before an exception in the
            // fill below keep their values.
            UserProfile vReturnValue = new UserProfile();
            try
            {
                PortalHashTable mPortalHashTable = new PortalHashTable();
                mPortalHashTable.Add("Name", pUserName);

                ExecuteStoredProcedure mExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", mPortalHashTable);
                DataTable mDataTable = (DataTable)mExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);

                if (mDataTable != null)
                {
                    if (mDataTable.Rows.Count > 0)
                    {
                        vReturnValue.Name = CommonHelper.ReplaceNullString(mDataTable.Rows[0]["Name"].ToString());
                        vReturnValue.FirstName = CommonHelper.ReplaceNullString(mDataTable.Rows[0]["FirstName"].ToString());
                        vReturnValue.LastName = CommonHelper.ReplaceNullString(mDataTable.Rows[0]["LastName"].ToString());
                        vReturnValue.Tel = CommonHelper.ReplaceNullString(mDataTable.Rows[0]["Tel"].ToString());
                        vReturnValue.Email = CommonHelper.ReplaceNullString(mDataTable.Rows[0]["Email"].ToString());
                    }
                }
            }
            catch
            {
            }
            return vReturnValue;
        }
        #endregion
    }
}
