/*
 * Node of a menu tree holding a title, a help context and a page view model. Its child items start
 * as an empty collection, so children can be added straight away.
 */
using System.Collections.ObjectModel;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class MenuItem
    {
        public MenuItem()
        {
            Items = new ObservableCollection<MenuItem>();
        }
        
        public string Title { get; set; }
        public string HelpContext { get; set; }
        public IPageViewModel ViewModel { get; set; }
        public ObservableCollection<MenuItem> Items { get; set; }
    }
}
