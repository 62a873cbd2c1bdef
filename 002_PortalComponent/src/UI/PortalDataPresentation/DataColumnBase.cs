/*
 * Turns a column's format template into cell text for one DataRow. ResolveDataFormatString first
 * stores the row. It then replaces each <%Name(args)%> token with the string returned by the
 * ReflectionMethods member of that name, and after that replaces each [%Column%] token with the
 * row's column value, HTML-escaped. Because method calls run first, any [%...%] text a method
 * returns is also substituted in the second pass.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Reflection;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class DataColumnBase : PortalComponentBase
	{
		/// <summary>
		/// Set by ResolveDataFormatString and read by the regex callbacks, which have no other way
		/// to reach the current row.
		/// </summary>
		private DataRow mDataRow = null;

		private string mHeader = "";
		public string Header
		{
			get
			{
				return mHeader;
			}
			set
			{
				mHeader = value;
			}
		}

		private string mDataFormatString = "";
		public string DataFormatString
		{
			get
			{
				return mDataFormatString;
			}
			set
			{
				mDataFormatString = value;
			}
		}

		private string mWidth = "";
		public string Width
		{
			get
			{
				return mWidth;
			}
			set
			{
				mWidth = value;
			}
		}

		private string mClass = "";
		public string Class
		{
			get
			{
				return mClass;
			}
			set
			{
				mClass = value;
			}
		}

		public DataColumnBase()
		{

		}


		public DataColumnBase(string pHeader,string pDataFormatString)
		{
			Header				= pHeader;
			DataFormatString	= pDataFormatString;
		}

		public DataColumnBase(string pHeader,string pDataFormatString,string pWidth) : this(pHeader,pDataFormatString)
		{
			Width				= pWidth;
		}

		public DataColumnBase(string pHeader,string pDataFormatString,string pWidth,string pClass) : this(pHeader,pDataFormatString,pWidth)
		{
			Class				= pClass;
		}

		public string ResolveDataFormatString(DataRow pDataRow)
		{
			mDataRow = pDataRow;

			string myReturnValue = DataFormatString;
			
			//Resolve Method Call first
			Regex myRunMethodRegex = new Regex(@"\<\%[^\>]+\%\>");
			// A method token runs from "<%" to "%>" with no ">" inside, for example
			// "<%Fmt([%Amount%])%>".
			MatchCollection myRunMethodMatches = myRunMethodRegex.Matches(myReturnValue);
			if (myRunMethodMatches != null && myRunMethodMatches.Count > 0)
			{
				MatchEvaluator myMatch2RunMethodValue = new MatchEvaluator(Match2RunMethodValue);
				myReturnValue = myRunMethodRegex.Replace(myReturnValue,myMatch2RunMethodValue);
			}

			// Data tokens such as [%Amount%] cannot contain "]"; each is replaced by the escaping
			// evaluator.
			Regex myDataRowValueRegex = new Regex(@"\[\%[^\]]+\%\]");
			MatchCollection myDataRowValueMatches = myDataRowValueRegex.Matches(myReturnValue);
			if (myDataRowValueMatches != null && myDataRowValueMatches.Count > 0)
			{
				MatchEvaluator myMatch2DataRowValue = new MatchEvaluator(Match2DataRowValueHtml);
				myReturnValue = myDataRowValueRegex.Replace(myReturnValue,myMatch2DataRowValue);
			}

			return myReturnValue;
		}

		private string Match2DataRowValueHtml(Match match)
		{
			return CommonHelper.HtmlEscape(Match2DataRowValue(match));
		}

		private string Match2DataRowValue(Match match)
		{
			string myReturnValue = "";
			// A token such as "[% Amount %]" is stripped of its markers and trimmed to the column
			// name "Amount". A name the table lacks makes the DataRow indexer throw.
			myReturnValue = CommonHelper.ReplaceNullString(mDataRow[match.Value.Replace("[%","").Replace("%]","").Trim()].ToString());
			return myReturnValue;
		}

		private string Match2RunMethodValue(Match match)
		{
			string myReturnValue = "";
			myReturnValue = RunMethod(match.Value);
			return myReturnValue;
		}

		/// <summary>
		/// "&lt;%Fmt([%Amount%], 2)%&gt;" yields the method name "Fmt" and the argument text
		/// "[%Amount%], 2", which is split on commas into "[%Amount%]" and " 2". The pieces are not
		/// trimmed, and empty parentheses still yield one empty-string argument.
		/// </summary>
		private string RunMethod(string pMethodExpression)
		{
			string myMethod2BeRun = pMethodExpression;
			string myMethod2BeRunMethodArgument = pMethodExpression;
			
			Regex myMethod2BeRunRegex = new Regex(@"(?<=\<\%)[^\(]+(?=\()");
			MatchCollection myMethod2BeRunMatches = myMethod2BeRunRegex.Matches(pMethodExpression);
			// When there is no "(", the name stays the whole token text.
			if (myMethod2BeRunMatches != null && myMethod2BeRunMatches.Count > 0)  myMethod2BeRun = myMethod2BeRunMatches[0].Value.Trim();

			Regex myMethod2BeRunMethodArgumentRegex = new Regex(@"(?<=\()[^\)]*(?=\))");
			MatchCollection myMethod2BeRunMethodArgumentMatches = myMethod2BeRunMethodArgumentRegex.Matches(pMethodExpression);
			if (myMethod2BeRunMethodArgumentMatches != null && myMethod2BeRunMethodArgumentMatches.Count > 0) myMethod2BeRunMethodArgument = myMethod2BeRunMethodArgumentMatches[0].Value.Trim();
			//Resolve Argument that contains datarow reference (example: [%TransDateTime%])
			string[] myMethodArgument = myMethod2BeRunMethodArgument.Split(",".ToCharArray());
			if (myMethodArgument != null && myMethodArgument.Length > 0)
			{
				for (int i = 0; i<=myMethodArgument.Length-1;i++)
				{
					Regex myDataRowValueRegex = new Regex(@"\[\%[^\]]+\%\]");
					MatchCollection myDataRowValueMatches = myDataRowValueRegex.Matches(myMethodArgument[i]);
					if (myDataRowValueMatches != null && myDataRowValueMatches.Count > 0)
					{
						// Values inside arguments use Match2DataRowValue rather than the
						// HTML-escaping variant, so the method receives raw column text.
						MatchEvaluator myMatch2DataRowValue = new MatchEvaluator(Match2DataRowValue);
						myMethodArgument[i] = myDataRowValueRegex.Replace(myMethodArgument[i],myMatch2DataRowValue);
					}
				}
			}

			Type myType = typeof(ReflectionMethods);
			// No target object is passed, so the named member must be static; every argument is a
			// string and the result is cast to string.
			string myReturnValue = (string) myType.InvokeMember(myMethod2BeRun,BindingFlags.InvokeMethod,null,null,myMethodArgument);
			return myReturnValue;

		}
	}
}
