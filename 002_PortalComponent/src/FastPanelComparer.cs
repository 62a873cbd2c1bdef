/*
 * Sorts DictionaryEntry items in ascending order of their integer Value and ignores the keys; any
 * item that is not a DictionaryEntry holding an int throws on the cast.
 */
using System.Collections;

namespace PortalComponent
{
	#region "FastPanelComparer"
	/// <summary>
	/// FastPanelComparer
	/// </summary>
	public class FastPanelComparer : IComparer
	{
		/// <summary>
		/// Method:Compare()
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			DictionaryEntry DictionaryEntryX = (DictionaryEntry) x;
			DictionaryEntry DictionaryEntryY = (DictionaryEntry) y;
			int ValueX = (int) DictionaryEntryX.Value;
			int ValueY = (int) DictionaryEntryY.Value;
			if (ValueX > ValueY)
			{
				return 1;
			}
			else if(ValueX < ValueY)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
	#endregion
}
