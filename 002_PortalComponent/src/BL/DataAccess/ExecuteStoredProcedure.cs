/*
 * Runs one stored procedure and returns the result in the form the caller asks for: a DataSet, a
 * DataTable, a Hashtable of output parameter values, or a data reader. Execute creates an unopened
 * connection and lets DataAccessHelper.SqlCommandSetup open it and build the parameters from
 * database metadata. Every branch except the reader closes the connection itself. The reader
 * branch ties the connection's lifetime to the reader.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.VisualBasic;

namespace PortalComponent.BL.DataAccess
{
	public class ExecuteStoredProcedure : PortalComponentBase
	{
		#region Private Property Declaration

		private string mStoredProcedureName = "";
		/// <summary>
		/// Values are keyed by parameter name without the @ prefix. Names the procedure does not
		/// declare are not used, and declared parameters with no entry are sent as DBNull.
		/// </summary>
		private PortalHashTable mStoredProcedureParameterValues = null;
		private string[] mTableMappings = null;
		private SqlConnection mSqlConnection = null;
		private SqlCommand mSqlCommand = null;


		#endregion

		
		#region Public Property Declaration

		
		public string StoredProcedureName
		{
			get
			{
				return mStoredProcedureName;
			}

			set
			{
				mStoredProcedureName = value;
			}
		}

		public PortalHashTable StoredProcedureParameterValues
		{
			get
			{
				return mStoredProcedureParameterValues;
			}

			set
			{
				mStoredProcedureParameterValues = value;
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

		

		public ExecuteStoredProcedure()
		{

		}

		public ExecuteStoredProcedure(string pConnectionString, string pStoredProcedureName)
		{
			ConnectionString = pConnectionString;
			mStoredProcedureName = pStoredProcedureName;
		}

		public ExecuteStoredProcedure(string pConnectionString, string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues): this(pConnectionString, pStoredProcedureName)
		{
			mStoredProcedureParameterValues = pStoredProcedureParameterValues;
		}

		public ExecuteStoredProcedure(string pConnectionString, string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues, string[] pTableMappings) : this(pConnectionString, pStoredProcedureName, pStoredProcedureParameterValues)
		{
			mTableMappings = pTableMappings; 
		}


		#endregion


		#region Public Methods

		public object Execute(ExecuteStoredProcedureReturnObjectTypeEnum pExecuteStoredProcedureReturnObjectTypeEnum)
			 
		{
			object lReturn = null;

			try
			{
				
				mSqlConnection = new SqlConnection(ConnectionString);
				// The connection must not be opened before this call, because SqlCommandSetup
				// opens it while reading parameter metadata.
				mSqlCommand = DataAccessHelper.SqlCommandSetup(mStoredProcedureName, mStoredProcedureParameterValues, mSqlConnection);
				mSqlCommand.CommandTimeout = CommonHelper.SqlCommandTimeout;
				
				switch (pExecuteStoredProcedureReturnObjectTypeEnum)
				{
					case ExecuteStoredProcedureReturnObjectTypeEnum.DataSet:
						DataSet lDataSet  = new DataSet();
						SqlDataAdapter lSqlDataAdapter = new SqlDataAdapter();
						lSqlDataAdapter.SelectCommand = mSqlCommand;

						if (mTableMappings!= null && mTableMappings.Length >=1)
						{
							lSqlDataAdapter.TableMappings.Add("Table", mTableMappings[0].Trim());

							if (mTableMappings.Length >= 2)
							{
								// With the mappings {"Topics", "Users"}, the first result set
								// lands in a table named Topics and the second in one named Users.
								for (int i = 1; i <= mTableMappings.Length -1; i++) lSqlDataAdapter.TableMappings.Add(string.Format("Table{0}", i), mTableMappings[i].Trim());
							}
						}

						lSqlDataAdapter.Fill(lDataSet);
						Close();
						lReturn = lDataSet;
						break;
					
					case ExecuteStoredProcedureReturnObjectTypeEnum.DataTable:
						DataTable lDataTable = new DataTable("TableSP2DataTable");
						SqlDataAdapter lSqlDataAdapter1 = new SqlDataAdapter();
						lSqlDataAdapter1.SelectCommand = mSqlCommand;
						lSqlDataAdapter1.Fill(lDataTable);
						Close();	
						lReturn = lDataTable;
						break;

					case ExecuteStoredProcedureReturnObjectTypeEnum.HashTable:
						Hashtable lHashtable = new Hashtable();
						mSqlCommand.ExecuteNonQuery();
						
						// Only parameters with direction Output are collected, not InputOutput or
						// ReturnValue. The key drops the @, and the value is stored as trimmed
						// text, so a DBNull output becomes "" and callers cast entries to string.
						foreach (SqlParameter lSqlParameter in mSqlCommand.Parameters) if (lSqlParameter.Direction == ParameterDirection.Output) lHashtable.Add(lSqlParameter.ParameterName.Replace("@", ""), lSqlParameter.Value.ToString().Trim());
						Close();
						lReturn = lHashtable;
						break;

					default: // Default Return DataReader
						SqlDataReader lSqlDataReader = null;
						// CloseConnection makes closing the reader also close the connection.
						// Close is not called here because the reader still needs the connection.
						lSqlDataReader = mSqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
						lReturn = lSqlDataReader;
						break;
				}
			}
			catch(Exception lException)
			{
				// Cleanup runs before the rethrow, so a failed call does not leave the connection
				// open.
				Close();
				lReturn = null;
				throw lException;
			}

			return lReturn;
		}


		#endregion


		#region Private Methods


		/// <summary>
		/// Errors while closing are swallowed, so they cannot replace the exception being rethrown
		/// from Execute.
		/// </summary>
		private void Close()
		{
			try
			{
				if (mSqlConnection != null)
				{
					if (mSqlConnection.State != ConnectionState.Closed) mSqlConnection.Close();
					mSqlConnection.Dispose();
					mSqlConnection = null;
				}
			}
			catch {}
		}

		
		#endregion
	}
}
