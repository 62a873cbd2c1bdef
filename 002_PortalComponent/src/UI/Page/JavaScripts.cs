/*
 * Builds page-level HTML fragments. JavaScripts is a typed, ordered list of JavaScript entries,
 * and each entry renders one script tag whose src joins the inherited BaseUrl with a file path.
 * WaitMessageOpen writes a hidden wait-message block and then opens a page-content div. That div
 * stays open until WaitMessageClose's output closes it, so the two must be rendered in that order
 * around the page body.
 */
using System;
using System.Text;
using System.Collections;

namespace PortalComponent.UI.Page
{
	public class JavaScripts : CollectionBase, IEnumerable
	{
		public void Add(JavaScript pJavaScript)
		{
			this.List.Add(pJavaScript);
		}

		/// <summary>
		/// Indexes outside 0..Count-1 are rejected with a plain Exception before the list is
		/// touched.
		/// </summary>
		public void Remove(int index)
		{
			if (index > Count-1 || index < 0)
				throw new Exception("Index out of bounds");

			this.List.RemoveAt(index);
		}

		public JavaScript this[int index]
		{
			get
			{
				return (JavaScript) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Lookup by file name goes through FindIndex. When no entry matches it returns -1, and the
		/// int indexer passes -1 to the underlying list, which throws.
		/// </summary>
		public JavaScript this[string FileName]
		{
			get
			{
				return ((JavaScript) this[FindIndex(FileName)]);
			}
			set
			{
				this[FindIndex(FileName)] = value;
			}
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive comparison that returns the first match's
		/// position or -1. Names built without the absolute flag carry the "JavaScript/" prefix, so
		/// a search for "menu.js" misses an entry stored as "JavaScript/menu.js".
		/// </summary>
		private int FindIndex(string FileName)
		{
			int myReturnValue = -1;

			JavaScript myJavaScript = null;
			for(int i=0;i<this.List.Count;i++)
			{
				myJavaScript = (JavaScript) this.List[i];
				if (myJavaScript.JavaScriptFileName == FileName)
				{
					myReturnValue = i;
					break;
				}
			}

			return myReturnValue;
		}


		public JavaScriptEnumerator GetEnumerator()
		{
			return new JavaScriptEnumerator(this);
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Reads the live collection on every step and starts before the first item at -1. Reading
		/// Current before the first MoveNext, or after MoveNext returns false, indexes out of
		/// range.
		/// </summary>
		public class JavaScriptEnumerator : IEnumerator
		{
			private int myIndex;
			private JavaScripts myJavaScripts;

			public JavaScriptEnumerator(JavaScripts pJavaScripts)
			{
				myJavaScripts = pJavaScripts;
				myIndex = -1;
			}

			public void Reset()
			{
				myIndex = -1;
			}

			public bool MoveNext()
			{
				// The index advances before the test, so the first call moves to 0 and an empty
				// list returns false at once.
				myIndex++;
				return myIndex < myJavaScripts.Count;
			}

			public JavaScript Current
			{
				get
				{
					return myJavaScripts[myIndex];
				}
			}

			Object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}
		}
	}
	////////////////////////////////////////////////////////////
	public class JavaScript : PortalComponentBase
	{
		private string mJavaScriptFileName = "";
		public string JavaScriptFileName
		{
			get
			{
				return mJavaScriptFileName;
			}
			set
			{
				mJavaScriptFileName = value;
			}
		}


		public JavaScript()
		{
		}

		public JavaScript(string pBaseUrl, string pJavaScriptFileName)
		{
			BaseUrl = pBaseUrl;

			// Relative names are placed under the JavaScript folder; for example "menu.js" is
			// stored as "JavaScript/menu.js".
			mJavaScriptFileName = string.Format("JavaScript/{0}",pJavaScriptFileName);

		}
		public JavaScript(string pBaseUrl, string pJavaScriptFileName, bool pAbsolute)
		{

			// With pAbsolute true the file name is kept exactly as given, with no folder prefix.
			if (!pAbsolute)
			{
				BaseUrl = pBaseUrl;
				mJavaScriptFileName = string.Format("JavaScript/{0}",pJavaScriptFileName);
			}
			else
			{
				BaseUrl = pBaseUrl;
				mJavaScriptFileName = pJavaScriptFileName;
			}
		}

		public string Render()
		{
			System.Text.StringBuilder myReturnValue = new System.Text.StringBuilder("");

			// Base URL and file name are joined with no separator, so BaseUrl "/app/" and name
			// "JavaScript/menu.js" give src '/app/JavaScript/menu.js'; both parts are
			// HTML-escaped.
			myReturnValue.AppendFormat("<script type='text/javascript' src='{0}{1}'></script>\n",CommonHelper.HtmlEscape(BaseUrl),CommonHelper.HtmlEscape(mJavaScriptFileName));

			return myReturnValue.ToString();
		}
	}
	public class WaitMessageClose : PortalComponentBase
	{
		public WaitMessageClose()
		{
		}

		/// <summary>
		/// Closes the page-content div that WaitMessageOpen.Render left open.
		/// </summary>
		public string Render()
		{
			System.Text.StringBuilder myReturnValue = new System.Text.StringBuilder("");
			
			myReturnValue.Append("\n\n");
			myReturnValue.Append("</div>\n\n");

			return myReturnValue.ToString();
		}

	}
	public class WaitMessageOpen : PortalComponentBase
	{
		public WaitMessageOpen(string pBaseUrl)
		{
			BaseUrl = pBaseUrl;
		}

		public string Render(string pWaitMessage)
		{
			System.Text.StringBuilder myReturnValue = new System.Text.StringBuilder("");

			// The wait block starts hidden with display:none; only the page-content div opened at
			// the end stays open after this output.
			myReturnValue.Append("<div id='divWaitMessage' style='display:none;'>\n");
			myReturnValue.Append("<br/><br/><br/>");
			myReturnValue.Append("<table class='WaitMessage' cellspacing='0' cellpadding='0'>\n");
			myReturnValue.AppendFormat("<tr><td class='WaitMessage'>{0}</td></tr>\n",pWaitMessage);
			myReturnValue.Append("</table>\n");
			myReturnValue.Append("</div>\n\n");
			myReturnValue.Append("<div id='divPageContent'>\n\n");

			return myReturnValue.ToString();
		}
		public string Render()
		{
			// Falls back to "Please Wait..." when no message is supplied.
			return Render("Please Wait...");
		}


	}
}
