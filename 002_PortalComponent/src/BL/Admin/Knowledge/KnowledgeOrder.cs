/*
 * Sends one reorder request to the "KnowledgeOrder" stored procedure on the built-in connection
 * string. The caller supplies the user, the directory level, the item id and an action code,
 * either through the four-argument constructor or through the properties, and then calls Execute.
 * The directory level is sent as the enum member's name, not as a number.
 */
using System;
using System.Collections;

namespace PortalComponent.BL.Admin.Knowledge
{
  /// <summary>
  /// Knowledge Order
  /// </summary>
  /// <remarks></remarks>
  public class KnowledgeOrder : PortalComponentBase
  {
    // ============= Private Fields
    private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
    private int mKnowledgeItem = 0;
    /// <summary>
    /// Action stays 1 when the parameterless constructor is used and the property is never set.
    /// What its codes mean is decided by the stored procedure, not here.
    /// </summary>
    private int mAction = 1;
    #region "Public Properties"
    // ============= Public Properties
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
    public int Action
    {
      get { return mAction; }
      set { mAction = value; }
    }
    #endregion
    #region "Constructor"
    // ============= Constructors
    /// <summary>
    /// Knowledge Order
    /// </summary>
    /// <remarks></remarks>
    public KnowledgeOrder()
    {
    }
    /// <summary>
    /// Knowledge Order
    /// </summary>
    /// <param name="pUserName"></param>
    /// <param name="pKnowledgeDirectory"></param>
    /// <remarks></remarks>
    public KnowledgeOrder(string pUserName, KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem, int pAction)
    {
      this.UserName = pUserName;
      this.mKnowledgeDirectory = pKnowledgeDirectory;
      this.mKnowledgeItem = pKnowledgeItem;
      this.mAction = pAction;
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
        PortalComponent.BL.DataAccess.ExecuteStoredProcedure objExecuteStoredProcedure = null;
        Hashtable drsData = new Hashtable();
        PortalHashTable objPortalHashTable = new PortalHashTable();
        objPortalHashTable.Add("User", this.UserName);
        // ToString on the enum sends the member name, such as "SubDirectory", rather than its
        // numeric value, so renaming an enum member changes what the procedure receives.
        objPortalHashTable.Add("KnowledgeDirectory", this.mKnowledgeDirectory.ToString());
        objPortalHashTable.Add("KnowledgeItem", this.mKnowledgeItem);
        objPortalHashTable.Add("Action", this.mAction);
        objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeOrder", objPortalHashTable);
        drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
      }
      catch (Exception ex)
      {
        // Any failure in building the parameters or running the procedure reaches the caller;
        // nothing is retried.
        throw ex;
      }
    }
    #endregion
  }
}
