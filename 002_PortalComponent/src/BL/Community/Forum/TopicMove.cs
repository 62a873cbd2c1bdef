/*
 * Moves a forum topic by running the TopicMove procedure with the topic ID, the user, and the
 * values TopicMoveUI reads from the posted form. The TopicID and User keys are set first, and the
 * form's values are appended after them. Any error is rethrown to the caller.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Net.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent.UI;
using PortalComponent.UI.Community.Forum;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Community.Forum 
{
	public class TopicMove : PortalComponentBase
	{
		private int mTopicID = 0;

		public TopicMove()
		{
		}

		public TopicMove(string pUserName, int pTopicID)
		{
			this.UserName						= pUserName;
			this.mTopicID						= pTopicID;
		}

		public int TopicID
		{
			get { return mTopicID ; }
			set	{ mTopicID = value; }
		}
		
		public void Execute() 
		{
			try
			{
				PortalComponent.BL.DataAccess.ExecuteStoredProcedure			esp				= null;

				TopicMoveUI topicUI		= new TopicMoveUI();

				PortalHashTable pht			= new PortalHashTable("TopicID",this.mTopicID);
				pht.Add("User",this.UserName);
				pht.Append(topicUI.BuildStoredProcedureParameterValues());

				esp				= new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString,"TopicMove",pht);
				Hashtable h1	= (Hashtable)esp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
