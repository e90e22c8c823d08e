using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A menu item that carries the icon key of its navigation item and the item's id.
	/// </summary>
	public class IconMenuItem : MenuItem
	{
		private string _iconKey;
		private bool _showIcon;
		private Guid _itemId;

		public IconMenuItem(string text, string iconKey, bool showIcon) : base(text)
		{
			_iconKey = iconKey;
			_showIcon = showIcon;
		}

		public string IconKey { get { return _iconKey; } }

		public bool ShowIcon { get { return _showIcon; } }

		public Guid ItemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}

		/// <summary>
		/// The icon menu item with the given id anywhere below the menu, or null.
		/// </summary>
		public static MenuItem FindMenuItem(Menu menu, Guid itemId)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				IconMenuItem iconItem = item as IconMenuItem;
				if (iconItem != null && iconItem.ItemId == itemId)
					return item;
				MenuItem found = FindMenuItem(item, itemId);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
