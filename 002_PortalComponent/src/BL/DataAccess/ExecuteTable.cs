/*
 * Reads a whole table with a generated SELECT statement and returns it as a DataTable or an open
 * data reader. Execute assembles the statement from TableName, Parameter, Where and OrderBy, opens
 * a connection held in mSqlConnection, and runs the statement. The DataTable path closes the
 * connection, while the reader path leaves it for the caller to end with Close.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.VisualBasic;

namespace PortalComponent.BL.DataAccess
{
	public class ExecuteTable : PortalComponentBase
	{
		#region Private Property Declaration

		private string mTableName;

		/// <summary>
		/// This text is placed right after the bracketed table name with no space added, so it must
		/// bring its own leading space.
		/// </summary>
		private string mParameter = "";
		private string mWhere = "";
		private string mOrderBy = "";

		private SqlConnection mSqlConnection = null;
		private SqlCommand  mSqlCommand = null;


		#endregion

		
		#region Public Property Declaration

		
		public string TableName
		{
			get
			{
				return mTableName;
			}

			set
			{
				mTableName = value;
			}
		}

		public string Parameter
		{
			get
			{
				return mParameter;
			}

			set
			{
				mParameter = value;
			}
		}

		public string Where
		{
			get
			{
				return mWhere;
			}

			set
			{
				mWhere = value;
			}
		}

		public string OrderBy
		{
			get
			{
				return mOrderBy;
			}

			set
			{
				mOrderBy = value;
			}
		}


		#endregion
			

		#region Constructor

		

		public ExecuteTable()
		{

		}

		public ExecuteTable(string pConnectionString, string pTableName)
		{
			ConnectionString = pConnectionString;
			mTableName= pTableName;
		}

		public ExecuteTable(string pConnectionString, string pTableName, string pWhere, string pOrderBy): this(pConnectionString, pTableName)
		{
			mWhere = pWhere;
			mOrderBy = pOrderBy;
		}

		public ExecuteTable(string pConnectionString, string pTableName, string pParameter, string pWhere, string pOrderBy): this(pConnectionString, pTableName, pWhere, pOrderBy)
		{
			mParameter = pParameter;
		}


		#endregion


		#region Public Methods

		public object Execute(ExecuteTableReturnObjectTypeEnum pExecuteTableReturnObjectTypeEnum)
			 
		{
			try
			{
				mSqlConnection = new SqlConnection(ConnectionString) ;
				mSqlConnection.Open();
				mSqlCommand = new SqlCommand();
				mSqlCommand.Connection = mSqlConnection;
				mSqlCommand.CommandType = CommandType.Text;
				// Closing brackets are doubled so the name stays inside the quoted identifier:
				// "a]b" becomes dbo.[a]]b].
				string lTableName = (mTableName == null) ? "" : mTableName.Replace("]", "]]");
				// Where and OrderBy are trimmed only to test whether they are empty; the untrimmed
				// text goes into the statement. Both must be non-null, since Trim is called on
				// them. For example, table Topic with where "ForumID=3" and order "UpdateTime
				// DESC" gives SELECT * FROM dbo.[Topic] WHERE ForumID=3 ORDER BY UpdateTime DESC.
				if (mWhere.Trim().Length > 0)
				{
					if (mOrderBy.Trim().Length > 0) mSqlCommand.CommandText = string.Format("SELECT * FROM dbo.[{0}]{1} WHERE {2} ORDER BY {3}", lTableName, mParameter, mWhere, mOrderBy);
					else mSqlCommand.CommandText = string.Format("SELECT * FROM dbo.[{0}]{1} WHERE {2}", lTableName, mParameter, mWhere);
				}
				else
				{
					if (mOrderBy.Trim().Length > 0) mSqlCommand.CommandText = string.Format("SELECT * FROM dbo.[{0}]{1} ORDER BY {2}", lTableName, mParameter, mOrderBy);
					else mSqlCommand.CommandText = string.Format("SELECT * FROM dbo.[{0}]{1}", lTableName, mParameter);
				}
				mSqlCommand.CommandTimeout = CommonHelper.SqlCommandTimeout;
				
				switch (pExecuteTableReturnObjectTypeEnum)
				{
					case ExecuteTableReturnObjectTypeEnum.DataTable:
						// The DataTable takes the raw table name, without the bracket escaping.
						DataTable lDataTable = new DataTable(mTableName);
						SqlDataAdapter lSqlDataAdapter = new SqlDataAdapter();
						lSqlDataAdapter.SelectCommand = mSqlCommand;
						lSqlDataAdapter.Fill(lDataTable);
						Close();	
						return lDataTable;
					
					default: // Default Return DataReader
						SqlDataReader lSqlDataReader = null;
						lSqlDataReader = mSqlCommand.ExecuteReader();
						return lSqlDataReader;
				}
			}
			catch(Exception e)
			{
				Close();
				throw e;
			}
		}


		/// <summary>
		/// Ends the connection left open by a reader from Execute. Repeated calls do nothing once
		/// mSqlConnection is null.
		/// </summary>
		public void Close()
		{
			if (mSqlConnection != null)
			{
				if (mSqlConnection.State != ConnectionState.Closed) mSqlConnection.Close();
				mSqlConnection.Dispose();
				mSqlConnection = null;
			}
		}
		
		#endregion
	}
}
