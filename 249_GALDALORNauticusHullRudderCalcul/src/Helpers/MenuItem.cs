/*
 * Node of a navigation menu tree: a title, a help context and a page view model, with child nodes
 * held in a collection the constructor creates.
 */
using System.Collections.ObjectModel;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers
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
