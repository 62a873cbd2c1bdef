using System;
using System.Collections;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 页菜单集合
	/// </summary>
	public class PageMenus: CollectionBase, IEnumerable 
	{    
		/// <summary>
		/// Type-safe method to add a PageMenu to the collection.
		/// </summary>
		/// <param name="pPageMenu">The action item to add.</param>
        public void Add(PageMenu pPageMenu) => List.Add(pPageMenu);

		/// <summary>
		/// Type-safe method to remove a action item from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the action item to remove.</param>
		public void Remove(int index) 
		{
			// Check to see if there is an item at the supplied index.
			if (index > Count - 1 || index < 0)				
				throw new Exception("Index out of bounds");
			else
				List.RemoveAt(index);
		}
    
		/// <summary>
		/// Type-safe method returning a PageMenu with the specified zero-based index. 
		/// Setting this property sets the PageMenu at that position.
		/// </summary>
		/// <param name="index">The zero-based index of the PageMenu to get or set.</param>
		public PageMenu this[int index] 
		{
			get { return (PageMenu) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Type-safe method returning a PageMenu with the specified Name value. 
		/// Setting this property sets the PageMenu at that position.
		/// </summary>
		/// <param name="name">The String Name value of the PageMenu to get or set.</param>
		public PageMenu this[string name] 
		{
			// The lookup is exact and case-sensitive. An unknown name gives index -1, so both get
			// and set throw ArgumentOutOfRangeException.
			get { return this[FindIndex(name)]; }
			set { this[FindIndex(name)] = value; }
		}

        /// <summary>
        /// Returns the first item whose Name matches, or -1 when none does.
        /// </summary>
        private int FindIndex(string name)
        {
            for (int i = 0; i < List.Count; i++)
            {
                PageMenu di = (PageMenu)List[i];
                if (di.Name == name)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// 上一项有效页菜单
        /// </summary>
        /// <param name="pActivePageMenuName">当前活动的页菜单</param>
        /// <returns></returns>
        public PageMenu ItemBeforeActivePageMenu(string pActivePageMenuName)
        {
            // Stays null when the name is absent, when the match is the first item, or when no
            // earlier item qualifies.
            PageMenu m = null;
            for (int i = 0; i < List.Count; i++)
            {
                PageMenu di = (PageMenu)List[i];
                // Unlike the name indexer, this matching trims and ignores case, and a null Name
                // on any item throws. The outer loop never stops early, so with duplicate names
                // the last match decides the result.
                if (di.Name.Trim().ToLower() == pActivePageMenuName.Trim().ToLower())
                {
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            PageMenu dj = (PageMenu)List[j];
                            if (dj != null)
                            {
                                // Visible items qualify, and hidden items qualify only when
                                // EditorPermission is 1. Null entries are skipped.
                                if (!dj.Hidden || (dj.Hidden && dj.EditorPermission == 1))
                                {
                                    m = dj;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return m;
        }
        /// <summary>
        /// 下一项有效页菜单
        /// </summary>
        /// <param name="pActivePageMenuName"></param>
        /// <returns></returns>
        public PageMenu ItemAfterActivePageMenu(string pActivePageMenuName)
        {
            // Mirrors the backward search above but scans forward. It returns null when the match
            // is the last item.
            PageMenu m = null;
            for (int i = 0; i < List.Count; i++)
            {
                PageMenu di = (PageMenu)List[i];
                if (di.Name.Trim().ToLower() == pActivePageMenuName.Trim().ToLower())
                {
                    if (i < List.Count - 1)
                    {
                        for (int j = i + 1; j <= List.Count - 1; j++)
                        {
                            PageMenu dj = (PageMenu)List[j];
                            if (dj != null)
                            {
                                if (!dj.Hidden || (dj.Hidden && dj.EditorPermission == 1))
                                {
                                    m = dj;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return m;
        }           
        /// <summary>
        /// 除去隐藏项和概览项后的数量
        /// </summary>
        public int RealCount
        {
            get
            {
                // An item that is both hidden and an overview is subtracted twice. Three items,
                // one of them a hidden overview, give 1.
                int mIntCount = Count;
                for (int i = 0; i < List.Count; i++)
                {
                    PageMenu di = (PageMenu)List[i];
                    if (di.Hidden)
                        mIntCount = mIntCount - 1;
                    if (di.Overview)
                        mIntCount = mIntCount - 1;
                }
                return mIntCount;
            }
        }
        
		/// <summary>
		/// Returns an enumerator that can iterate through the PageMenus.
		/// </summary>
		public PageMenuEnumerator GetEnumerator() => new PageMenuEnumerator(this);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Type-safe enumerator class for PageMenus.
		/// </summary>
		public class PageMenuEnumerator: IEnumerator 
		{ 
			private int myIndex;
			private PageMenus myPageMenus;

            /// <param name="pPageMenus"></param>
            public PageMenuEnumerator(PageMenus pPageMenus)
            {
                myPageMenus = pPageMenus;
                // Starts before the first item so the first MoveNext lands on index 0. Reading
                // Current before that call throws.
                myIndex = -1;
            }

		    public void Reset() => myIndex = -1;
		    /// <returns></returns>
		    public bool MoveNext()
			{
				myIndex++;
				// Count is read on every call, so items added or removed during enumeration change
				// the walk without raising an error.
				return( myIndex < myPageMenus.Count );
			}
		    public PageMenu Current => myPageMenus[myIndex];
		    object IEnumerator.Current => Current;
		}
	}
}
