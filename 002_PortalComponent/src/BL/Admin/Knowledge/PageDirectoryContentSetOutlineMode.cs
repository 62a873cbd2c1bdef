/*
 * Sets the outline mode flag of a page directory's content by calling the
 * PageDirectoryContentSetOutlineMode procedure with the user, the directory id, the current
 * thread's culture name and the flag.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;
using System.Threading;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Knowledge
{
    public class PageDirectoryContentSetOutlineMode : PortalComponentBase
    {
        /// <summary>
        /// Directory whose content is changed; 0 unless set through the constructor or the
        /// property.
        /// </summary>
        private int mPageDirectoryID = 0;
        public int PageDirectoryID
        {
            get { return mPageDirectoryID; }
            set { mPageDirectoryID = value; }
        }


        private bool mOutlineMode = false;
        public bool OutlineMode
        {
            get { return mOutlineMode; }
            set { mOutlineMode = value; }
        }


        public PageDirectoryContentSetOutlineMode()
        {
        }

        public PageDirectoryContentSetOutlineMode(
            string pUserName
            , int pPageDirectoryID
            , bool pOutlineMode
            )
        {
            this.UserName = pUserName;
            this.mPageDirectoryID = pPageDirectoryID;
            this.mOutlineMode = pOutlineMode;
        }

        public void Execute()
        {
            try
            {
                PortalHashTable xPortalHashTableContent = new PortalHashTable();
                xPortalHashTableContent.Add("User", this.UserName);
                xPortalHashTableContent.Add("PageDirectoryID", this.mPageDirectoryID);
                // Culture is the current thread's culture name, such as "en-US", and the invariant
                // culture gives an empty string; only the culture active for this request is sent.
                xPortalHashTableContent.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
                xPortalHashTableContent.Add("OutlineMode", this.mOutlineMode);

                ExecuteStoredProcedure ResultRunContent = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "PageDirectoryContentSetOutlineMode", xPortalHashTableContent);
                Hashtable ResultHashTableContent = (Hashtable)ResultRunContent.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

    }
}
