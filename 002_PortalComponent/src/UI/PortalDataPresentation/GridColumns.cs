/*
 * Ordered list of GridColumn objects that PortalDataGrid renders left to right by position, so
 * list order is column order. Columns can be looked up by position or by Header, and the typed
 * enumerator walks the live list.
 */
using System;
using System.Collections;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class GridColumns : CollectionBase, IEnumerable
	{
		public void Add(GridColumn pGridColumn)
		{
			this.List.Add(pGridColumn);
		}
		
		/// <summary>
		/// Later columns shift right by one; an index equal to Count appends.
		/// </summary>
		public void Insert(int index, GridColumn pGridColumn)
		{
			this.List.Insert(index, pGridColumn);
		}

		public void Remove(int index)
		{
			if (index > Count-1 || index < 0)
				throw new Exception("Index out of bounds");

			this.List.RemoveAt(index);
		}

		public GridColumn this[int index]
		{
			get
			{
				return (GridColumn) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Header lookup goes through FindIndex. An unmatched header makes it return -1, and the
		/// int indexer then throws.
		/// </summary>
		public GridColumn this[string Hearder]
		{
			get
			{
				return ((GridColumn) this[FindIndex(Hearder)]);
			}
			set
			{
				this[FindIndex(Hearder)] = value;
			}
		}

		/// <summary>
		/// Returns the first column whose Header equals the argument exactly, case-sensitive, or -1
		/// when none does.
		/// </summary>
		private int FindIndex(string Hearder)
		{
			int myReturnValue = -1;

			GridColumn myGridColumn = null;
			for(int i=0;i<this.List.Count;i++)
			{
				myGridColumn = (GridColumn) this.List[i];
				if (myGridColumn.Header == Hearder)
				{
					myReturnValue = i;
					break;
				}
			}

			return myReturnValue;
		}


		public GridColumnEnumerator GetEnumerator()
		{
			return new GridColumnEnumerator(this);
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public class GridColumnEnumerator : IEnumerator
		{
			private int myIndex;
			private GridColumns myGridColumns;

			public GridColumnEnumerator(GridColumns pGridColumns)
			{
				myGridColumns = pGridColumns;
				myIndex = -1;
			}

			public void Reset()
			{
				myIndex = -1;
			}

			/// <summary>
			/// Advances before testing, so an empty collection ends on the first call.
			/// </summary>
			public bool MoveNext()
			{
				myIndex++;
				return myIndex < myGridColumns.Count;
			}

			public GridColumn Current
			{
				get
				{
					return myGridColumns[myIndex];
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
}
