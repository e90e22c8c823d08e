namespace GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls
{
	using System;
	using System.Collections.ObjectModel;
	using ActiproSoftware.Windows.Controls.Ribbon;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;
	using GALDALOR.Nauticus.Hull.ProfileLibrary;

	/// <summary>
 /// Interaction logic for TestControl.xaml
 /// </summary>
 public partial class TestControl
	{
		/// <summary>
		/// Holds only the non-null profiles taken from the library. The grid reads it through
		/// Collection, not directly.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<StiffenerProfile> AllProfiles = new System.Collections.ObjectModel.ObservableCollection<StiffenerProfile>();
		/// <summary>
		/// A ListCollectionView is used instead of the raw collection so grouping by ProfileType
		/// can be added. Each group is shown as a collapsed expander with its item count.
		/// </summary>
		public System.Windows.Data.ListCollectionView Collection;
        /// <summary>
        /// Constructor
        /// </summary>
        public TestControl()
		{
			// A failure while loading the library is only written to the console, which leaves the
			// window open with an empty grid.
			try
			{
				this.InitializeComponent();

				// This allows easier binding a little further below. Actually not that many Binding sources will
				// need the following line but one never knows...
				DataContext = this;

				// This basically defines what profiles will be shown in the table. If 
				// you want, say, a custom filter, you could test the definining properties of all 
				// profiles here before you add it or not. Only proceed to the next profile if one is null.
				// It should not be null, but sometimes it is!
				foreach (StiffenerProfile profile in Library.CreateLibraryFromFiles(null, true).AllProfiles)
				{
					if (profile != null)
					{
						AllProfiles.Add(profile);
					}
				}

				// This is the collection that the data grid uses. Not sure if it is the best practice
				// to use a CollectionViewSource instead and assigning it to the datagrid, but it 
				// allows for an additional grouping to top off the predefined grouping (by 'StiffenerCategoryType').
				Collection = new System.Windows.Data.ListCollectionView(AllProfiles);

				// Adds the grouping by profile type, shown with expanders in the data grid.
				Collection.GroupDescriptions?.Add(new System.Windows.Data.PropertyGroupDescription("ProfileType"));
				

				// The source is assigned after the grouping is set, so the grid builds its groups
				// once.
				this.dgData.ItemsSource = Collection;
            
			}
						catch (Exception exc)
                        {
                            Console.WriteLine(exc.Message);
                        }



        }

    }
}
