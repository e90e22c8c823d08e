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
	}
}
