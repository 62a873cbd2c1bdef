/*
 * Sends a request for the knowledge home view of one directory or item to the stored procedure
 * KnowledgeHome, using the built-in connection string. The caller sets the user, the directory
 * kind and the item ID, through the constructor or through the properties, and then calls Execute.
 * The directory kind is sent as its enum name, for example "PageDirectory", not as a number.
 */
using System;
using System.Collections;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Knowledge
{
    public class KnowledgeHome : PortalComponentBase
    {

        public KnowledgeDirectoryEnum KnowledgeDirectory
        {
            get { return mKnowledgeDirectory; }
            set { mKnowledgeDirectory = value; }
        }

        public int KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }

        // Private membervariables
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.PageDirectory;
        /// <summary>
        /// Without constructor arguments or property assignments, Execute asks for the page
        /// directory view of item 0.
        /// </summary>
        private Int32 mKnowledgeItem = 0;

        // Constructors

        public KnowledgeHome()  { }

        public KnowledgeHome(String pUserName,
                             KnowledgeDirectoryEnum pKnowledgeDirectory,
                             Int32 pKnowledgeItem)
        {
            // Navigation info
            this.UserName = pUserName;
            mKnowledgeDirectory = pKnowledgeDirectory;
            mKnowledgeItem = pKnowledgeItem;
        }

        // Methods

        public void Execute()
        {
            try
            {
                PortalHashTable Params = new PortalHashTable();

                // Navigation
                Params.Add("User", UserName);
                Params.Add("KnowledgeDirectory", mKnowledgeDirectory.ToString());
                Params.Add("KnowledgeItem", mKnowledgeItem);

                // User, KnowledgeDirectory and KnowledgeItem are the only parameters this call
                // receives.
                ExecuteStoredProcedure StoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeHome", Params);

                Hashtable ReturnValues = (Hashtable)StoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
            }

            catch (Exception e)
            {
                throw e;
            }
        }

    }

}
