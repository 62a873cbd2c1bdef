/*
 * Keeps BarChartItem objects in insertion order, with a bounds-checked Remove and lookup by
 * position or by Label. Its typed enumerator walks the live list from the first item.
 */
using System;
using System.Collections;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class BarChartItems : CollectionBase, IEnumerable
	{
		public void Add(BarChartItem pBarChartItem)
		{
			this.List.Add(pBarChartItem);
		}
		
		/// <summary>
		/// Later items shift up by one; an index equal to Count appends.
		/// </summary>
		public void Insert(int index, BarChartItem pBarChartItem)
		{
			this.List.Insert(index, pBarChartItem);
		}

		public void Remove(int index)
		{
			if (index > Count-1 || index < 0)
				throw new Exception("Index out of bounds");

			this.List.RemoveAt(index);
		}

		public BarChartItem this[int index]
		{
			get
			{
				return (BarChartItem) this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Label lookup goes through FindIndex. An unknown label yields -1, which the int indexer
		/// passes on to the list, which then throws.
		/// </summary>
		public BarChartItem this[string Label]
		{
			get
			{
				return ((BarChartItem) this[FindIndex(Label)]);
			}
			set
			{
				this[FindIndex(Label)] = value;
			}
		}

		/// <summary>
		/// Exact, case-sensitive comparison; when labels repeat, only the first is ever found.
		/// </summary>
		private int FindIndex(string Label)
		{
			int myReturnValue = -1;

			BarChartItem myBarChartItem = null;
			for(int i=0;i<this.List.Count;i++)
			{
				myBarChartItem = (BarChartItem) this.List[i];
				if (myBarChartItem.Label == Label)
				{
					myReturnValue = i;
					break;
				}
			}

			return myReturnValue;
		}


		public BarChartItemEnumerator GetEnumerator()
		{
			return new BarChartItemEnumerator(this);
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public class BarChartItemEnumerator : IEnumerator
		{
			private int myIndex;
			private BarChartItems myBarChartItems;

			public BarChartItemEnumerator(BarChartItems pBarChartItems)
			{
				myBarChartItems = pBarChartItems;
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
				return myIndex < myBarChartItems.Count;
			}

			public BarChartItem Current
			{
				get
				{
					return myBarChartItems[myIndex];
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
