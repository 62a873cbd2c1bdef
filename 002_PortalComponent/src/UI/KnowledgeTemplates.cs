/*
 * Keeps KnowledgeTemplate objects in an ordered list that can be read by position or by the
 * template's Name, with a typed enumerator for foreach. The name indexer finds the first match by
 * a linear scan, then goes through the positional indexer.
 */
using System;
using System.Collections;
using System.Web;
using System.IO;
using System.Security;

namespace PortalComponent.UI
{
	public class KnowledgeTemplates : System.Collections.CollectionBase, System.Collections.IEnumerable
	{
		public void Add(KnowledgeTemplate pKnowledgeTemplate)
		{
			this.List.Add(pKnowledgeTemplate);
		}

		/// <summary>
		/// Out-of-range indexes raise a plain Exception instead of reaching RemoveAt.
		/// </summary>
		public void Remove(int index)
		{
			if (index > Count - 1 || index < 0)
				throw (new Exception("Index out of bounds"));
			else
				List.RemoveAt(index);
		}
	    public KnowledgeTemplate this[int index]
		{
			get{ return (KnowledgeTemplate)List[index]; }
			set{ List[index] = value; }
		}

		/// <summary>
		/// Name lookup is case-sensitive and takes the first match; a name with no match passes -1
		/// to the positional indexer.
		/// </summary>
		public KnowledgeTemplate this[string FileName]
		{
			get { return this[FindIndex(FileName)]; }
			set { this[FindIndex(FileName)] = value; }
		}

		private int FindIndex(string Name)
		{
			for(int i=0; i<List.Count; i++)
			{
				KnowledgeTemplate File = (KnowledgeTemplate)List[i];
				if(File.Name==Name)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Starts before the first item. MoveNext advances, then reports whether the index is still
		/// below Count, reading live from the collection.
		/// </summary>
		public class KnowledgeTemplateEnumerator : System.Collections.IEnumerator
		{
			private int myIndex;
			private KnowledgeTemplates myKnowledgeTemplates;

			public KnowledgeTemplateEnumerator(KnowledgeTemplates pKnowledgeTemplates)
			{
				myKnowledgeTemplates = pKnowledgeTemplates;
				myIndex = -1;
			}

			public void Reset() 
			{
				myIndex = -1;
			}
			
			public bool MoveNext() 
			{
				myIndex++;
				return myIndex < myKnowledgeTemplates.Count;
			}
		
			public KnowledgeTemplate Current 
			{
				get
				{
					return (KnowledgeTemplate)myKnowledgeTemplates[myIndex];
				}
			}

			object System.Collections.IEnumerator.Current 
			{
				get
				{
					return (object)(this.Current);
				}
			}
		}


		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (System.Collections.IEnumerator)GetEnumerator();
		}

		public KnowledgeTemplateEnumerator GetEnumerator()
		{
			return new KnowledgeTemplateEnumerator(this);
		}
	}
}
