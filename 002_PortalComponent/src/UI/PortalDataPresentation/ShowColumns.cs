/*
 * Holds an ordered, typed list of ShowColumn objects on top of CollectionBase, reachable by
 * position or by header text. The header indexer finds a position through FindIndex and then goes
 * through the position indexer, so both use the same storage and casts. A nested enumerator walks
 * the list by position. The public GetEnumerator and the IEnumerable one both return it, so
 * foreach yields ShowColumn items however the collection is typed.
 */
using System;
using System.Collections;

namespace PortalComponent.UI.PortalDataPresentation
{
    public class ShowColumns : System.Collections.CollectionBase, IEnumerable
    {
        public ShowColumns()
        {
        }

        public void Add(ShowColumn pShowColumn)
        {
            base.List.Add(pShowColumn);
        }
        public void Insert(int index, ShowColumn pShowColumn)
        {
            base.List.Insert(index, pShowColumn);
        }
        /// <summary>
        /// Indexes outside 0 to Count-1 are rejected with a plain Exception before RemoveAt runs,
        /// so on an empty list every index is rejected.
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
        public ShowColumn this[int index]
        {
            get
            {
                return (ShowColumn)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// A header with no match gives -1 from FindIndex, and the position indexer then throws an
        /// out-of-range exception for both get and set.
        /// </summary>
        public ShowColumn this[string Hearder]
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
        /// Linear scan that returns the first column whose Header equals the text. With duplicate
        /// headers the earliest one wins, and -1 means none matched.
        /// </summary>
        private int FindIndex(string Hearder)
        {
            for (int i = 0; i < List.Count; i++)
            {
                ShowColumn pShowColumn = (ShowColumn)List[i];
                if (pShowColumn.Header == Hearder)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Enumerator used to give access to columns in List.
        /// </summary>
        public class ShowColumnEnumerator : IEnumerator
        {
            private int myIndex;
            private ShowColumns myShowColumns;

            public ShowColumnEnumerator(ShowColumns pShowColumns)
            {
                myShowColumns = pShowColumns;
                myIndex = -1;
            }

            public void Reset()
            {
                myIndex = -1;
            }

            /// <summary>
            /// Starts from -1, so the first call lands on index 0. Count is read on every call, so
            /// the collection is read live rather than from a snapshot.
            /// </summary>
            public bool MoveNext()
            {
                myIndex++;
                return myIndex < myShowColumns.Count;
            }

            /// <summary>
            /// Goes through the collection's position indexer, so reading it before MoveNext, or
            /// after MoveNext returned false, throws an out-of-range exception.
            /// </summary>
            public ShowColumn Current
            {
                get
                {
                    return myShowColumns[myIndex];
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

        public ShowColumnEnumerator GetEnumerator()
        {
            return new ShowColumnEnumerator(this);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
