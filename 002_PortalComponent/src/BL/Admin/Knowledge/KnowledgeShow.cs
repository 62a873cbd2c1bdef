/*
 * Asks the "KnowledgeShow" stored procedure to act on one item for the current user. It passes the
 * directory level, the item id and the calling thread's culture. The parameters come from the
 * three-argument constructor or the properties and must be set before Execute, which makes a
 * single call on the built-in connection string.
 */
using System;
using System.Collections;
using System.Threading;

namespace PortalComponent.BL.Admin.Knowledge
{
  /// <summary>
  /// Knowledge Show
  /// </summary>
  /// <remarks></remarks>
  public class KnowledgeShow : PortalComponentBase
  {
    // ============= Private Fields
    private KnowledgeDirectoryEnum mKnowledgeDirectory = KnowledgeDirectoryEnum.MainDirectory;
    private int mKnowledgeItem = 0;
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
    #endregion
    #region "Constructor"
    // ============= Constructors
    /// <summary>
    /// Knowledge Show
    /// </summary>
    /// <remarks></remarks>
    public KnowledgeShow()
    {
    }
    /// <summary>
    /// Knowledge Show
    /// </summary>
    /// <param name="pUserName"></param>
    /// <param name="pKnowledgeDirectory"></param>
    /// <remarks></remarks>
    public KnowledgeShow(string pUserName, KnowledgeDirectoryEnum pKnowledgeDirectory, int pKnowledgeItem)
    {
      this.UserName = pUserName;
      this.mKnowledgeDirectory = pKnowledgeDirectory;
      this.mKnowledgeItem = pKnowledgeItem;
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
        // The enum member's name is sent, for example "PageDirectory", rather than its number.
        objPortalHashTable.Add("KnowledgeDirectory", this.mKnowledgeDirectory.ToString());
        objPortalHashTable.Add("KnowledgeItem", this.mKnowledgeItem);
        // The culture is read from the thread when Execute runs, not from a field, so a request
        // running under "fr-FR" sends "fr-FR". To target another culture, set the thread culture
        // before calling Execute.
        objPortalHashTable.Add("Culture", Thread.CurrentThread.CurrentCulture.Name);
        objExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "KnowledgeShow", objPortalHashTable);
        drsData = (Hashtable)objExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
      }
      catch (Exception ex)
      {
        // Exceptions from building the parameters or running the procedure reach the caller;
        // nothing is retried.
        throw ex;
      }
    }
    #endregion
  }
}
