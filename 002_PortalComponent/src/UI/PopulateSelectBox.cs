/*
 * Builds <option> lists for HTML select boxes from rows returned by a stored procedure on the
 * built-in connection. PopulateSelectBoxBase holds the column names, the value to preselect, the
 * procedure name and its parameters, and renders rows through either a data reader or a data
 * table. Each subclass supplies a StoredProcedureInitialization that fills in the procedure name
 * and parameters. That method must be called before Render, which reads those properties, and the
 * name starts empty.
 */
namespace PortalComponent.UI
{
	using System;
	using System.Data.SqlClient;
	using System.Data;
	using PortalComponent.BL.DataAccess;
	using PortalComponent.BL.Portal;
	using System.Text;




// object state and user control
	public class PopulateSelectBoxBase : PortalComponentBase
	{
		/// <summary>
		/// Subclasses send this as the DictionaryType parameter; PopulateSelectBoxByStoredProcedure
		/// fills it with the procedure name instead.
		/// </summary>
		[WebControlFriendlyProperty(false, 0)]
		public string TableName
		{
			get{return mTableName;}
			set{mTableName = value;}
		}

		
		[WebControlFriendlyProperty(false, 1)]
		public string ColumnName
		{
			get{return mColumnName;}
			set{mColumnName = value;}
		}

		
		[WebControlFriendlyProperty(false, 2)]
		public string ValueColumnName
		{
			get{return mValueColumnName;}
			set{mValueColumnName = value;}
		}

		
		/// <summary>
		/// Compared case-insensitively, after trimming, against each row's value. The default "0"
		/// matches a row whose value column is 0.
		/// </summary>
		[WebControlFriendlyProperty(false, 3)]
		public string ToBeSelected
		{
			get{return mToBeSelected;}
			set{mToBeSelected = value;}
		}

				
		[WebControlFriendlyProperty(false, 4)]
		public string StoredProcedureName
		{
			get{return mStoredProcedureName;}
			set{mStoredProcedureName = value;}
		}


		[WebControlFriendlyProperty(false, 7)]
		public PortalHashTable StoredProcedureParameterValues
		{
			get{return mStoredProcedureParameterValues;}
			set{mStoredProcedureParameterValues = value;}
		}

		
		private	string mTableName = "";
		private	string mColumnName = "";
		private	string mValueColumnName = "";
		private	string mToBeSelected = "0";
		private	string mStoredProcedureName = "";
		/// <summary>
		/// Created empty per instance, so the dictionary subclasses can Add parameters to it
		/// directly.
		/// </summary>
		private	PortalHashTable mStoredProcedureParameterValues = new PortalHashTable();		

		
		public PopulateSelectBoxBase()
		{
		}

		
		public PopulateSelectBoxBase(string pTableName, string pColumnName, string pValueColumnName)
		{
			mTableName = pTableName;
			mColumnName = pColumnName;
			mValueColumnName = pValueColumnName;
		}


	//
		// User controls to perform functions
	//


		public string RenderOutputFromDataReader(string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues)
		{
			ExecuteStoredProcedure tExecuteStoredProcedure = null;
			SqlDataReader tSqlDataReader = null;
			StringBuilder tHtmlBuilder = new StringBuilder("");

			string tDisplay = "";
			string tValue = "";
			string tSelected = "";
			int tCount = 0;

			tExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, pStoredProcedureName, pStoredProcedureParameterValues);			
			try
			{
				tSqlDataReader = (SqlDataReader)(tExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataReader));

				if (tSqlDataReader != null)
				{
					while (tSqlDataReader.Read())
					{
						tDisplay = CommonHelper.ReplaceNullString(tSqlDataReader[mColumnName].ToString().Trim());
						tValue = CommonHelper.ReplaceNullString(tSqlDataReader[mValueColumnName].ToString().Trim());

						if (mToBeSelected.Trim().ToLower() == tValue.ToLower())
							tSelected = "selected";
						else
							tSelected = "";

						tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}</option>\n", CommonHelper.HtmlEscape(tValue), tSelected, CommonHelper.HtmlEscape(tDisplay));

						tCount++;
					}
				}

				// When no rows arrive, a single selected placeholder option with value 0 is
				// emitted, so the select box always has at least one entry.
				if (tCount == 0) tHtmlBuilder.Append("<option value='0' selected>No Records Returned</option>\n");
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}
			finally
			{
				// The reader is closed in finally, on both success and failure.
				if (tSqlDataReader != null) tSqlDataReader.Close();
			}

			return tHtmlBuilder.ToString();
		}

		

		/// <summary>
		/// Produces the same output as the reader variant, but over a fully loaded DataTable.
		/// Values are not passed through ReplaceNullString here, and there is no reader to close.
		/// </summary>
		public string RenderOutputFromDataTable(string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues)
		{
			ExecuteStoredProcedure tExecuteStoredProcedure = null;
			DataTable tDataTable = null;
			StringBuilder tHtmlBuilder = new StringBuilder("");

			string tDisplay = "";
			string tValue = "";
			string tSelected = "";
			int tCount = 0;

			tExecuteStoredProcedure = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, pStoredProcedureName, pStoredProcedureParameterValues);
			try
			{
				tDataTable = (DataTable)(tExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable));

				if (tDataTable != null)
				{
					foreach (DataRow dr in tDataTable.Rows)
					{
						tDisplay = dr[mColumnName].ToString().Trim();
						tValue = dr[mValueColumnName].ToString().Trim();

						if (mToBeSelected.Trim().ToLower() == tValue.ToLower())
							tSelected = "selected";
						else
							tSelected = "";

						tHtmlBuilder.AppendFormat("<option value='{0}' {1}>{2}</option>\n", CommonHelper.HtmlEscape(tValue), tSelected, CommonHelper.HtmlEscape(tDisplay));

						tCount++;
					}
				}

				if (tCount == 0) tHtmlBuilder.Append("<option value='0' selected>No Records Returned</option>\n");
			}
			catch (Exception ex)
			{
				tHtmlBuilder.AppendFormat("<option value='0' selected>{0}</option>\n", ex.Message);
			}

			return tHtmlBuilder.ToString();
		}


		/// <summary>
		/// DataReader selects the streaming path. DataTable and any other value use the table path,
		/// which the parameterless Render also uses.
		/// </summary>
		public string Render(DataBindMediaEnum pDataBindMediaEnum)
		{
			switch(pDataBindMediaEnum)
				{	
					case DataBindMediaEnum.DataReader:
						return RenderOutputFromDataReader(mStoredProcedureName, mStoredProcedureParameterValues);
					case DataBindMediaEnum.DataTable:
					default:
						return RenderOutputFromDataTable(mStoredProcedureName, mStoredProcedureParameterValues);
				}
		}


		public string Render()
		{
			return Render(DataBindMediaEnum.DataTable);
		}

	}




	public class PopulateHierarchicalSelectBox : PopulateSelectBoxBase, IPopulateSelectBoxBase
	{


// object state and user control


		[WebControlFriendlyProperty(false, 5)]
		public string ParentFilter
		{
			get{return mParentFilter;}
			set{mParentFilter = value;}
		}

		
		private	string mParentFilter;

		
		public PopulateHierarchicalSelectBox()
		{
		}

		
		public PopulateHierarchicalSelectBox(string pTableName, string pColumnName, string pValueColumnName) : base(pTableName, pColumnName, pValueColumnName)
		{
		}


		public PopulateHierarchicalSelectBox(string pTableName, string pColumnName, string pValueColumnName, string pParentFilter) : base(pTableName, pColumnName, pValueColumnName)
		{
			mParentFilter = pParentFilter;
		}


// internal functions

			
		public void StoredProcedureInitialization()
		{
			// Sets the procedure name and adds four named parameters. ParentFilter is null unless
			// it was given through the four-argument constructor or the property.
			StoredProcedureName = "PublicDictionaryItemListByParentFilter";
			StoredProcedureParameterValues.Add("DictionaryType", TableName);
			StoredProcedureParameterValues.Add("ColumnName",ColumnName);
			StoredProcedureParameterValues.Add("ValueColumnName", ValueColumnName);
			StoredProcedureParameterValues.Add("ParentFilter", mParentFilter);
		}

	}




	public class PopulateSelectBox : PopulateSelectBoxBase, IPopulateSelectBoxBase
	{
// primary constructor
		
		public PopulateSelectBox()
		{
		}

		
		public PopulateSelectBox(string pTableName, string pColumnName, string pValueColumnName) : base(pTableName, pColumnName, pValueColumnName)
		{
		}


// internal functions

		
		public void StoredProcedureInitialization()
		{
			// Same as the hierarchical version without ParentFilter: three parameters drawn from
			// the base properties.
			StoredProcedureName = "PublicDictionaryItemList";
			StoredProcedureParameterValues.Add("DictionaryType", TableName);
			StoredProcedureParameterValues.Add("ColumnName",ColumnName);
			StoredProcedureParameterValues.Add("ValueColumnName", ValueColumnName);
		}

	}


	
	
		
	public class PopulateSelectBoxByStoredProcedure : PopulateSelectBoxBase, IPopulateSelectBoxBase
	{
		private	string mThisStoredProcedureName = "";
		private	PortalHashTable mThisStoredProcedureParameterValues = null;

		
		public PopulateSelectBoxByStoredProcedure()
		{
		}

		
		/// <summary>
		/// The procedure name is also passed to the base as the table name, so in this class
		/// TableName holds the procedure name.
		/// </summary>
		public PopulateSelectBoxByStoredProcedure(string pStoredProcedureName, string pColumnName, string pValueColumnName) : base(pStoredProcedureName, pColumnName, pValueColumnName)
		{
			mThisStoredProcedureName = pStoredProcedureName;
		}


		public PopulateSelectBoxByStoredProcedure(string pStoredProcedureName, PortalHashTable pStoredProcedureParameterValues, string pColumnName, string pValueColumnName) : base(pStoredProcedureName, pColumnName, pValueColumnName)
		{
			mThisStoredProcedureName = pStoredProcedureName;
			mThisStoredProcedureParameterValues = pStoredProcedureParameterValues;
		}


// internal functions


		public void StoredProcedureInitialization()
		{
			// Replaces the base's parameter table with the one given at construction. With the
			// three-argument constructor that value is null, and ExecuteStoredProcedure then
			// receives null.
			StoredProcedureName = mThisStoredProcedureName;
			StoredProcedureParameterValues = mThisStoredProcedureParameterValues;
		}

	}


}
