/*
 * Changes the status of one topic by running a stored procedure chosen from the requested
 * TopicStatusEnum value, passing the topic ID and the user name.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Web;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Community.Forum
{
	public class TopicStatusSet : PortalComponentBase
	{
		#region Private Property Declaration


		private int mTopicID = 0;
		/// <summary>
		/// Defaults to Elite, so using the parameterless constructor and then setting only TopicID
		/// marks the topic elite.
		/// </summary>
		private TopicStatusEnum mTopicStatus = TopicStatusEnum.Elite;


		#endregion


		#region Public Property Declaration


		public int TopicID 
		{
			get
			{
				return mTopicID;
			}

			set
			{
				mTopicID = value;
			}
		}

		public TopicStatusEnum TopicStatus	
		{
			get
			{
				return mTopicStatus;
			}

			set
			{
				mTopicStatus = value;
			}
		}


		#endregion

		
		#region Constructore


		public TopicStatusSet()
		{

		}


		public TopicStatusSet(string pUserName, int pTopicID, TopicStatusEnum pTopicStatus)
		{
			UserName = pUserName;
			mTopicID = pTopicID;
			mTopicStatus = pTopicStatus;
		}


		#endregion

		
		#region Public Methods


		public void Execute()
		{
			try
			{
				ExecuteStoredProcedure lExecuteStoredProcedure = null;
				
				string lSPName = "";
				// Elite, Taboo and Sticky each have their own procedure, and every other status
				// value falls through to TopicStatusSetRevoke.
				if(mTopicStatus == TopicStatusEnum.Elite) lSPName = "TopicStatusSetElite";
				else if(mTopicStatus == TopicStatusEnum.Taboo) lSPName = "TopicStatusSetTaboo";
				else if(mTopicStatus == TopicStatusEnum.Sticky) lSPName = "TopicStatusSetSticky";
				else lSPName = "TopicStatusSetRevoke";
				
				PortalHashTable lStoredProcedureParameterValues = new PortalHashTable("TopicID", mTopicID);
				lStoredProcedureParameterValues.Add("User", UserName);
				
				lExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, lSPName, lStoredProcedureParameterValues);
				Hashtable lResult = (Hashtable)lExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);
			}
			catch (Exception e)
			{
				throw e;
			}
		}


		#endregion
	}
}
