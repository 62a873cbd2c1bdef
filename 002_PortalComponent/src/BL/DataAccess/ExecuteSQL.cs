/*
 * Runs a SQL text script on a new connection and returns the result in one of four forms: a
 * DataSet, a DataTable, true after a non-query, or an open data reader. Execute opens the
 * connection into mSqlConnection, and each non-reader branch closes it before returning. On any
 * exception, Close runs and the exception is rethrown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.VisualBasic;

namespace PortalComponent.BL.DataAccess
{
	public class ExecuteSQL : PortalComponentBase
	{
		#region Private Property Declaration

		private SqlConnection mSqlConnection = null;
		private SqlCommand  mSqlCommand = null;
		private string mSqlScript;
		/// <summary>
		/// Names for the result sets in DataSet mode, in order. The first maps "Table", and later
		/// ones map "Table1", "Table2" and so on.
		/// </summary>
		private string[] mTableMappings = null;
		
		
		#endregion

		
		#region Public Property Declaration
					

		public string SqlScript
		{
			get
			{
				return mSqlScript;
			}

			set
			{
				mSqlScript = value;
			}
		}

		public string[] TableMappings
		{
			get
			{
				return mTableMappings;
			}

			set
			{
				mTableMappings = value;
			}
		}

		#endregion
			

		#region Constructor

		

		public ExecuteSQL()
		{

		}

		public ExecuteSQL(string pConnectionString, string pSqlScript)
		{
			ConnectionString = pConnectionString;
			mSqlScript = pSqlScript;
		}

		public ExecuteSQL(string pConnectionString, string pSqlScript, string[] pTableMappings): this(pConnectionString, pSqlScript)
		{
			mTableMappings = pTableMappings; 
		}
				


		#endregion


		#region Public Methods

		public object Execute(ExecuteSQLReturnObjectTypeEnum pExecuteSQLReturnObjectTypeEnum)
			 
		{
			try
			{
				mSqlConnection = new SqlConnection(ConnectionString) ;
				mSqlConnection.Open();
				mSqlCommand = new SqlCommand();
				mSqlCommand.Connection = mSqlConnection;
				mSqlCommand.CommandType = CommandType.Text;
				mSqlCommand.CommandText = mSqlScript;
				mSqlCommand.CommandTimeout =CommonHelper.SqlCommandTimeout;
				
				switch (pExecuteSQLReturnObjectTypeEnum)
				{
					case ExecuteSQLReturnObjectTypeEnum.DataSet:
						DataSet lDataSet  = new DataSet();
						SqlDataAdapter lSqlDataAdapter = new SqlDataAdapter();
						lSqlDataAdapter.SelectCommand = mSqlCommand;

						if (mTableMappings!= null && mTableMappings.Length >=1)
						{
							lSqlDataAdapter.TableMappings.Add("Table", mTableMappings[0].Trim());

							if (mTableMappings.Length >= 2)
							{
								// For {"A", "B", "C"} this maps Table to A, Table1 to B and Table2
								// to C; the names are trimmed.
								for (int i = 1; i <= mTableMappings.Length -1; i++) lSqlDataAdapter.TableMappings.Add(string.Format("Table{0}", i), mTableMappings[i].Trim());
							}
						}

						lSqlDataAdapter.Fill(lDataSet);
						Close();
						return lDataSet;
					
					case ExecuteSQLReturnObjectTypeEnum.DataTable:
						DataTable lDataTable = new DataTable("TableSQL2DataTable") ;
						SqlDataAdapter lSqlDataAdapter1 = new SqlDataAdapter();
						lSqlDataAdapter1.SelectCommand = mSqlCommand;
						lSqlDataAdapter1.Fill(lDataTable);	
						Close();
						return lDataTable;

					case ExecuteSQLReturnObjectTypeEnum.Boolean:
						mSqlCommand.ExecuteNonQuery();
						Close();
						
						return true;

					// The reader is returned while the connection is still open and held in
					// mSqlConnection. The caller ends it by calling Close on this instance after
					// reading.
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
		/// Can be called repeatedly: after the first call mSqlConnection is null and later calls do
		/// nothing.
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
