/*
 * Extends Hashtable with constructors that copy another table or start from a single pair, a +
 * operator that merges two tables into a new one, and Append, which merges another table into this
 * one. Every path uses Add, so a key present in both sources throws ArgumentException instead of
 * overwriting the existing value.
 */
using System.Collections;

namespace PortalComponent
{
	/// <summary>
	/// PortalHashTable 的摘要描述。
	/// </summary>
	public class PortalHashTable : Hashtable
	{
		public PortalHashTable()
		{
		}
		#region "3種Key/Value建構式"
		/// <summary>
		/// 指定PortalHashTable
		/// </summary>
		/// <param name="pPortalHashTable">PortalHashTable</param>
		/// <returns></returns>
		public PortalHashTable(PortalHashTable pPortalHashTable)
		{
			foreach (DictionaryEntry DictionaryEntryProperty in pPortalHashTable)
			{
				this.Add(DictionaryEntryProperty.Key, DictionaryEntryProperty.Value);
			}
		}
		/// <summary>
		/// 指定Key、Value
		/// </summary>
		/// <param name="pKey">Key</param>
		/// <param name="pValue">Value</param>
		/// <returns></returns>
		public PortalHashTable(object pKey, object pValue)
		{
			this.Add(pKey, pValue);
		}
		#endregion

		#region "自訂 + 運算子的意義(重載)"
		/// <summary>
		/// 重載+運算子
		/// </summary>
		/// <param name="ch1"></param>
		/// <param name="ch2"></param>
		/// <returns></returns>
		public static PortalHashTable operator +(PortalHashTable ch1, PortalHashTable ch2)
		{
			// Neither operand is changed; a new table receives the entries of both, so {a:1} +
			// {b:2} gives {a:1, b:2}.
			PortalHashTable PortalHashTableProperty = new PortalHashTable();
			foreach (DictionaryEntry DictionaryEntryProperty in ch1)
			{
				PortalHashTableProperty.Add(DictionaryEntryProperty.Key, DictionaryEntryProperty.Value);
			}
			foreach (DictionaryEntry DictionaryEntryProperty in ch2)
			{
				PortalHashTableProperty.Add(DictionaryEntryProperty.Key, DictionaryEntryProperty.Value);
			}
			return PortalHashTableProperty;
		}
		#endregion

		#region "Method:Append"
		/// <summary>
		/// Method:指定PortalHashTable,擴大原本的PortalHashTable
		/// </summary>
		/// <param name="pPortalHashTable"></param>
		public void Append(PortalHashTable pPortalHashTable)
		{
			// Adds to this table itself, unlike the + operator; if a duplicate key throws partway
			// through, the entries added before it stay in the table.
			foreach (DictionaryEntry DictionaryEntryProperty in pPortalHashTable)
			{
				this.Add(DictionaryEntryProperty.Key, DictionaryEntryProperty.Value);
			}
		}
		#endregion
	}
}
