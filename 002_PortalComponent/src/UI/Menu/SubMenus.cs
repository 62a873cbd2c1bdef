using System;
using System.Collections;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 次菜单集合
	/// </summary>
	public class SubMenus: CollectionBase, IEnumerable 
	{    
		/// <summary>
		/// Type-safe method to add a SubMenu to the collection.
		/// </summary>
		/// <param name="pSubMenu">The action item to add.</param>
        public void Add(SubMenu pSubMenu) => List.Add(pSubMenu);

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
		/// Type-safe method returning a SubMenu with the specified zero-based index. 
		/// Setting this property sets the SubMenu at that position.
		/// </summary>
		/// <param name="index">The zero-based index of the SubMenu to get or set.</param>
		public SubMenu this[int index] 
		{
			get { return (SubMenu) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Type-safe method returning a SubMenu with the specified Name value. 
		/// Setting this property sets the SubMenu at that position.
		/// </summary>
		/// <param name="name">The String Name value of the SubMenu to get or set.</param>
		public SubMenu this[string name] 
		{
			// The match is exact and case-sensitive. An unknown name gives -1, and both get and
			// set then throw ArgumentOutOfRangeException.
			get { return this[FindIndex(name)]; }
			set { this[FindIndex(name)] = value; }
		}

        private int FindIndex(string name)
        {
            for (int i = 0; i < List.Count; i++)
            {
                SubMenu di = (SubMenu)List[i];
                if (di.Name == name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 除去隐藏项和概览项后的数量
        /// </summary>
        public int RealCount
        {
            get
            {
                // A submenu that is both hidden and an overview is subtracted twice. Four submenus
                // with one such give 2.
                int mIntCount = Count;
                for (int i = 0; i < List.Count; i++)
                {
                    SubMenu di = (SubMenu)List[i];
                    if (di.Hidden)
                        mIntCount = mIntCount - 1;
                    if (di.Overview)
                        mIntCount = mIntCount - 1;
                }
                return mIntCount;
            }
        }
        
		/// <summary>
		/// Returns an enumerator that can iterate through the SubMenus.
		/// </summary>
		public SubMenuEnumerator GetEnumerator() => new SubMenuEnumerator(this);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Type-safe enumerator class for SubMenus.
		/// </summary>
		public class SubMenuEnumerator: IEnumerator 
		{ 
			private int myIndex;
			private SubMenus mySubMenus;

		    /// <param name="pSubMenus"></param>
		    public SubMenuEnumerator(SubMenus pSubMenus)
            {
                mySubMenus = pSubMenus;
                // Set to -1 so the first MoveNext reaches index 0.
                myIndex = -1;
            }

		    public void Reset() => myIndex = -1;
		    /// <returns></returns>
		    public bool MoveNext()
			{
				myIndex++;
				// Count is read live, so changes during enumeration are not detected.
				return( myIndex < mySubMenus.Count );
			}
		    public SubMenu Current => mySubMenus[myIndex];
		    object IEnumerator.Current => Current;
		}
	}
}
