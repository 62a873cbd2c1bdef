/*
 * Keeps TreeColumn objects in insertion order inside CollectionBase, addressable by position or by
 * header text. Lookup by header uses FindIndex to get a position and then reuses the position
 * indexer, so one cast and one storage path serve both. The nested TreeColumnEnumerator steps
 * through positions. The typed GetEnumerator and the explicit IEnumerable one both return it, so a
 * foreach loop gets TreeColumn items either way.
 */
using System;
using System.Collections;

namespace PortalComponent.UI.PortalDataPresentation
{
    public class TreeColumns : System.Collections.CollectionBase, IEnumerable
    {
        public TreeColumns()
        {
        }

        public void Add(TreeColumn pTreeColumn)
        {
            base.List.Add(pTreeColumn);
        }
        public void Insert(int index, TreeColumn pTreeColumn)
        {
            base.List.Insert(index, pTreeColumn);
        }
        /// <summary>
        /// Any index below 0 or above Count-1 raises a plain Exception, and only a valid index
        /// reaches RemoveAt. An empty list rejects every index.
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is a column at the supplied index.
            if (index > Count - 1 || index < 0)
            {
                throw new Exception("Index out of bounds");
            }
            else
            // Remove the column from the list.
            {
                base.List.RemoveAt(index);
            }
        }
        public TreeColumn this[int index]
        {
            get
            {
                return (TreeColumn)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// When no column has this header, FindIndex returns -1, and reading or writing through the
        /// position indexer with -1 throws an out-of-range exception.
        /// </summary>
        public TreeColumn this[string Hearder]
        {
            get
            {
                return this[FindIndex(Hearder)];
            }
            set
            {
                this[FindIndex(Hearder)] = value;
            }
        }

        /// <summary>
        /// Checks columns from the front and returns the index of the first one whose Header equals
        /// the given text. Later duplicates are never found, and -1 signals no match.
        /// </summary>
        private int FindIndex(string Hearder)
        {
            for (int i = 0; i < List.Count; i++)
            {
                TreeColumn pTreeColumn = (TreeColumn)List[i];
                if (pTreeColumn.Header == Hearder)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Enumerator used to give access to columns in List.
        /// </summary>
        public class TreeColumnEnumerator : IEnumerator
        {
            private int myIndex;
            private TreeColumns myTreeColumns;

            public TreeColumnEnumerator(TreeColumns pTreeColumns)
            {
                myTreeColumns = pTreeColumns;
                myIndex = -1;
            }

            public void Reset()
            {
                myIndex = -1;
            }

            /// <summary>
            /// The index begins at -1, so the first call moves to 0. Count is checked again on each
            /// call, which means the enumerator follows the live collection rather than a copy.
            /// </summary>
            public bool MoveNext()
            {
                myIndex++;
                return myIndex < myTreeColumns.Count;
            }

            /// <summary>
            /// Goes through the position indexer, so reading it before MoveNext, or after MoveNext
            /// has returned false, throws an out-of-range exception.
            /// </summary>
            public TreeColumn Current
            {
                get
                {
                    return myTreeColumns[myIndex];
                }
            }
            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }
        }

        public TreeColumnEnumerator GetEnumerator()
        {
            return new TreeColumnEnumerator(this);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
