using System.Collections.ObjectModel;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// This is the main Menu Item Model exposed for the Menu Tree/Table of Contents
    /// </summary>
    public class MenuItem
    {
        /// <summary>
        /// Items starts empty rather than null, so a leaf item can be enumerated or appended to
        /// without a check.
        /// </summary>
        public MenuItem()
        { Items = new ObservableCollection<MenuItem>(); }

        /// <summary>
        /// Gets and sets the Title for the Menu Item and Ribbon/Page Header 
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Context Help string location for wiki page reference
        /// </summary>
        public string HelpContext { get; set; }

        /// <summary>
        /// Default ViewModel when Menu Item is selected, usually overridden at the Tree level
        /// </summary>
        public IPageViewModel ViewModel { get; set; }

        /// <summary>
        /// Collection of MenuItems representing the tree structure
        /// </summary>
        public ObservableCollection<MenuItem> Items { get; set; }
    }
}
