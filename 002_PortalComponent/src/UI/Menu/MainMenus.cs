using System.Collections;

namespace PortalComponent.UI.Menu  
{
	/// <summary>
	/// 主菜单集合
	/// </summary>
	public class MainMenus: CollectionBase, IEnumerable 
	{    
		/// <summary>
		/// Type-safe method to add a MainMenu to the collection.
		/// </summary>
        public void Add(MainMenu pMainMenu) => List.Add(pMainMenu);

		/// <summary>
		/// Type-safe method returning a MainMenu with the specified zero-based index. 
		/// </summary>
		public MainMenu this[int index] 
		{
			get { return (MainMenu) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Type-safe method returning a MainMenu with the specified Name value. 
		/// </summary>
		public MainMenu this[string name] 
		{
			get { return this[FindIndex(name)]; }
			set { this[FindIndex(name)] = value; }
		}

        private int FindIndex(string name)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (((MainMenu)List[i]).Name == name)
                    return i;
            }
            return -1;
        }

		/// <summary>
		/// Returns an enumerator that can iterate through the MainMenus.
		/// </summary>
		public MainMenuEnumerator GetEnumerator() => new MainMenuEnumerator(this);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Type-safe enumerator class for MainMenus.
		/// </summary>
		public class MainMenuEnumerator: IEnumerator 
		{ 
			private int myIndex = -1;
			private MainMenus myMainMenus;

		    public MainMenuEnumerator(MainMenus pMainMenus) => myMainMenus = pMainMenus;
		    public void Reset() => myIndex = -1;
		    public bool MoveNext() => ++myIndex < myMainMenus.Count;
		    public MainMenu Current => myMainMenus[myIndex];
		    object IEnumerator.Current => Current;
		}
	}
}
