/*
 * Keeps process-wide values in static fields: an online user count, a connection string, three
 * Hashtables and a PortalHashTable. Every property reads or writes its backing field while holding
 * the one shared AppLock object, so all six properties serialize against each other. Until
 * something assigns them, the count is 0, the connection string is empty and the four tables are
 * null, so readers must allow for null.
 */
using System.Web;
using System.Web.SessionState;
using System.Collections;
using System.Data.SqlClient;
using PortalComponent.BL.DataAccess;

namespace PortalComponent
{
    /// <summary>
    /// Summary description for GlobalObject.
    /// </summary>
    public class GlobalObject
    {
        public GlobalObject()
        {
        }

        /// <summary>
        /// One lock object shared by every property of this class; each getter and setter holds it
        /// only for the single field read or write.
        /// </summary>
        private static object AppLock = new object();

        #region 全局对象

        #region 在线总人数
        private static int mOnlineUserCount = 0;
        /// <summary>
        /// The lock covers one read or one write, not a read followed by a write. A caller doing
        /// OnlineUserCount = OnlineUserCount + 1 takes the lock twice, and another thread's write
        /// can land between the two.
        /// </summary>
        public static int OnlineUserCount
        {
            get
            {
                int vReturnValue;
                lock (AppLock)
                    vReturnValue = mOnlineUserCount;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mOnlineUserCount = value;
            }
        }
        #endregion

        #region 内置连接字符串
        private static string mBuiltInConnectionString = "";
        public static string BuiltInConnectionString
        {
            get
            {
                string vReturnValue;
                lock (AppLock)
                    vReturnValue = mBuiltInConnectionString;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mBuiltInConnectionString = value;
            }
        }
        #endregion

        #region 选项信息
        private static Hashtable mOptions = null;
        /// <summary>
        /// The getter hands out the shared Hashtable itself. The lock guards only the swap of the
        /// reference, not entries added or removed through the returned table. The same holds for
        /// OptionCat, SaveOptionUrl and Sprite.
        /// </summary>
        public static Hashtable Options
        {
            get
            {
                Hashtable vReturnValue;
                lock (AppLock)
                    vReturnValue = mOptions;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mOptions = value;
            }
        }
        #endregion

        #region 选项分类
        private static Hashtable mOptionCat = null;
        public static Hashtable OptionCat
        {
            get
            {
                Hashtable vReturnValue;
                lock (AppLock)
                    vReturnValue = mOptionCat;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mOptionCat = value;
            }
        }
        #endregion

        #region 反映保存的网址
        private static Hashtable mSaveOptionUrl = null;
        public static Hashtable SaveOptionUrl
        {
            get
            {
                Hashtable vReturnValue;
                lock (AppLock)
                    vReturnValue = mSaveOptionUrl;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mSaveOptionUrl = value;
            }
        }
        #endregion

        #region 精灵
        private static PortalHashTable mSprite = null;
        public static PortalHashTable Sprite
        {
            get
            {
                PortalHashTable vReturnValue;
                lock (AppLock)
                    vReturnValue = mSprite;
                return vReturnValue;
            }

            set
            {
                lock (AppLock)
                    mSprite = value;
            }
        }
        #endregion
        #endregion
    }
}
