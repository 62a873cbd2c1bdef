/*
 * Builds a SqlCommand for a stored procedure by asking the database for that procedure's parameter
 * list, so callers only supply values keyed by name. SqlCommandSetup calls
 * GetStoredProcedureParameters, which opens the given connection and reads rows from the
 * StoredProcedureParametersBuild procedure. Each row becomes one SqlParameter. The connection is
 * left open after the metadata reader closes, ready for the caller to run the returned command.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.VisualBasic;

namespace PortalComponent.BL.DataAccess
{
	public class DataAccessHelper
	{
		#region Constructor

		static DataAccessHelper()
		{
		}
		
		
		#endregion
		
		
		#region Common Methods

		
		/// <summary>
		/// The connection passed in must still be closed, since GetStoredProcedureParameters calls
		/// Open on it. Parameters are added in the order the metadata rows arrive.
		/// </summary>
		public static SqlCommand SqlCommandSetup(string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues, SqlConnection pSqlConnection)
		{
			SqlCommand lSqlCommand = null;

			try
			{
				string lParameterName = "";
				object lParameterValue = null;
				
				lSqlCommand = new SqlCommand();
				lSqlCommand.Connection = pSqlConnection;
				lSqlCommand.CommandType = CommandType.StoredProcedure;
				lSqlCommand.CommandText = pStoredProcedureName;

				SqlDataReader lSqlDataReader = GetStoredProcedureParameters(pStoredProcedureName, pSqlConnection);
				
				while(lSqlDataReader .Read())
				{
					SqlParameter lSqlParameter= new SqlParameter();
					
					lParameterName = lSqlDataReader["ParameterName"].ToString().Trim();
					// Values are looked up without the @ prefix, so "@ForumID" reads the key
					// "ForumID". When no value table is passed, every parameter gets DBNull.
					if (pStoredProcedureParameterValues!= null) lParameterValue= pStoredProcedureParameterValues[lParameterName.Replace("@", "")];

					lSqlParameter.ParameterName= lParameterName;
					lSqlParameter.SqlDbType = GetSqlDbType(lSqlDataReader["ParameterDataType"].ToString().Trim());
					lSqlParameter.Direction = GetParameterDirection(lSqlDataReader["ParameterDirection"].ToString().Trim());
					// Size, precision and scale are set only when the metadata text is neither
					// empty nor "null" in any letter case; otherwise the SqlParameter defaults
					// stay.
					if(lSqlDataReader["ParameterSize"].ToString().Trim().ToLower() != "null" && lSqlDataReader["ParameterSize"].ToString().Trim().ToLower() != "") lSqlParameter.Size = int.Parse(lSqlDataReader["ParameterSize"].ToString().Trim());
					if(lSqlDataReader["ParameterPrecision"].ToString().Trim().ToLower() != "null" && lSqlDataReader["ParameterPrecision"].ToString().Trim().ToLower() != "") lSqlParameter.Precision = byte.Parse(lSqlDataReader["ParameterPrecision"].ToString().Trim());
					if(lSqlDataReader["ParameterScale"].ToString().Trim().ToLower() != "null" && lSqlDataReader["ParameterScale"].ToString().Trim().ToLower() != "") lSqlParameter.Scale = byte.Parse(lSqlDataReader["ParameterScale"].ToString().Trim());
					// A null value is sent as DBNull, and output-only entries such as oNewID are
					// sent that way too.
					if (lParameterValue== null) lSqlParameter.Value= System.DBNull.Value;
					else lSqlParameter.Value= lParameterValue;
					
					lSqlCommand.Parameters.Add(lSqlParameter);
				}
				
				// Closing the reader frees the connection for the command the caller runs next;
				// the connection itself stays open.
				if (lSqlDataReader!= null) lSqlDataReader.Close();
			}
			catch(Exception e)
			{
				lSqlCommand= null;
				
				throw e;
			}
			
			return lSqlCommand;
		}


		private static SqlDataReader GetStoredProcedureParameters(string pStoredProcedureName, SqlConnection pSqlConnection)
		{
			SqlDataReader lSqlDataReader = null;
				
			try
			{
				SqlCommand lSqlCommand = new SqlCommand();
				SqlParameter lSqlParameter = new SqlParameter();
				
				pSqlConnection.Open();
				lSqlCommand.Connection = pSqlConnection;
				lSqlCommand.CommandType = CommandType.StoredProcedure;
				lSqlCommand.CommandText = "StoredProcedureParametersBuild";
				
				lSqlParameter.ParameterName = "@StoredProcedureName";
				lSqlParameter.Direction = ParameterDirection.Input;
				lSqlParameter.SqlDbType = SqlDbType.NVarChar;
				lSqlParameter.Size = 128;
				lSqlParameter.Precision = 0;
				lSqlParameter.Value = pStoredProcedureName;
					
				lSqlCommand.Parameters.Add(lSqlParameter);
				
				lSqlDataReader = lSqlCommand.ExecuteReader();
			}
			catch(Exception e)
			{
				lSqlDataReader = null;
				
				throw e;
			}
			
			return lSqlDataReader;
		}

	
		/// <summary>
		/// Parsing ignores case, so "output" and "Output" both give ParameterDirection.Output. Text
		/// that names no member throws ArgumentException, which SqlCommandSetup rethrows.
		/// </summary>
		private static ParameterDirection GetParameterDirection(string pParameterDirection)
		{
			return (ParameterDirection)Enum.Parse(typeof(ParameterDirection), pParameterDirection, true);
		}
					
		/// <summary>
		/// The same case-insensitive parse applies to type names, so "nvarchar" gives
		/// SqlDbType.NVarChar.
		/// </summary>
		private static SqlDbType GetSqlDbType(string pDataType)
		{
			return (SqlDbType)Enum.Parse(typeof(SqlDbType), pDataType, true);
		}
		
		private static ArrayList GetEnumItems(ref object pEnumType)
		{
			ArrayList lReturn = new ArrayList(Enum.GetNames(pEnumType.GetType()));
			return lReturn;
		}
		#endregion
	}
}
