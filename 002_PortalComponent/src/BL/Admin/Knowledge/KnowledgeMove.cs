/*
 * Moves a sub directory, page directory or knowledge item by calling the matching move stored
 * procedure with the built-in connection string. Parameters come from a KnowledgeMoveUI object,
 * with User and KnowledgeItem added. After the call, RedirectBack holds the UI object's redirect
 * target for the caller to read once Execute returns. Callers set the user, directory kind and
 * item, through the constructor or the properties, before Execute.
 */
using System;
using System.Collections;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin.Knowledge
{
    public class KnowledgeMove : PortalComponentBase
    {

        public String ClientImagesLogicalPath
        {
            get { return mClientImagesLogicalPath; }
            set { mClientImagesLogicalPath = value; }
        }

        public KnowledgeDirectoryEnum KnowledgeDirectory
        {
            get { return mKnowledgeDirectory; }
            set { mKnowledgeDirectory = value; }
        }

        public Int32 KnowledgeItem
        {
            get { return mKnowledgeItem; }
            set { mKnowledgeItem = value; }
        }

        public Int32 Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public String RedirectBack
        {
            get { return mRedirectBack; }
            set { mRedirectBack = value; }
        }

        // Private membervariables
        private String mClientImagesLogicalPath = "";
        /// <summary>
        /// A parameterless instance starts with the main directory kind, item 0 and an empty
        /// redirect target until the properties are set.
        /// </summary>
        private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
        private Int32 mKnowledgeItem = 0;
        private Int32 mParent = 0;
        private String mRedirectBack = "";

        // Constructors

        public KnowledgeMove()  { }

        public KnowledgeMove(String pUserName,
                             String pClientImagesLogicalPath,
                             KnowledgeDirectoryEnum pKnowledgeDirectory,
                             Int32 pKnowledgeItem,
                             Int32 pParent)
        {
            // Navigation info
            this.UserName = pUserName;
            mClientImagesLogicalPath = pClientImagesLogicalPath;
            mKnowledgeDirectory = pKnowledgeDirectory;
            mKnowledgeItem = pKnowledgeItem;
            mParent = pParent;
        }

        // Methods

        public void Execute()
        {
            try
            {
                PortalComponent.BL.DataAccess.ExecuteStoredProcedure StoredProcedure = null;
                Hashtable ReturnValues = new Hashtable();

                String Sproc = "";

                // The procedure name follows KnowledgeDirectory: SubDirectory selects
                // SubDirectoryMove, PageDirectory selects PageDirectoryMove, and Knowledge selects
                // KnowledgeMove.
                if (mKnowledgeDirectory == KnowledgeDirectoryEnum.SubDirectory)
                    Sproc = "SubDirectoryMove";
                else if (mKnowledgeDirectory == KnowledgeDirectoryEnum.PageDirectory)
                    Sproc = "PageDirectoryMove";
                else if (mKnowledgeDirectory == KnowledgeDirectoryEnum.Knowledge)
                    Sproc = "KnowledgeMove";

                PortalComponent.UI.Admin.Knowledge.KnowledgeMoveUI KnowledgeMoveUI = new PortalComponent.UI.Admin.Knowledge.KnowledgeMoveUI();
                // The parameters built by KnowledgeMoveUI come first; User and KnowledgeItem are
                // then added to the same table.
                PortalHashTable Params = new PortalHashTable(KnowledgeMoveUI.BuildStoredProcedureParameterValues());

                Params.Add("User", UserName);                
                Params.Add("KnowledgeItem", mKnowledgeItem);

                StoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, Sproc, Params);

                ReturnValues = (Hashtable)StoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                // RedirectBack is set only after the stored procedure returns. If the call throws,
                // the field keeps its earlier value.
                mRedirectBack = KnowledgeMoveUI.RedirectBack;
            }

            catch (Exception e)
            {
                throw e;
            }
        }

    }

}
