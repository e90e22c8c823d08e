using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A horizontal bar of navigation items, laid from the left or, right aligned, from the right.
	/// </summary>
	public class FunToolBarExplorer : Panel
	{
		private const int DefaultHeight = 24;
		private NavigationItem[] _items;
		private bool _rightAligned;
		private bool _enabled = true;
		private ShortCutVisualisationEnum _visualisation = ShortCutVisualisationEnum.FlatHorizontalToolBar;

		public bool RightAligned
		{
			get { return _rightAligned; }
			set { _rightAligned = value; LayoutItems(); }
		}

		public ShortCutVisualisationEnum ShortcutsVisualisation
		{
			get { return _visualisation; }
			set { _visualisation = value; }
		}

		/// <summary>
		/// Setting the items puts them on the bar; separators are left off.
		/// </summary>
		public NavigationItem[] NavigationItems
		{
			get { return _items; }
			set
			{
				_items = value;
				Controls.Clear();
				if (_items != null)
					foreach (NavigationItem ni in _items)
						if (!ni.IsSeparator)
						{
							ni.Enabled = _enabled;
							Controls.Add(ni);
						}
				LayoutItems();
			}
		}

		public bool EnableToolBarButtons
		{
			set
			{
				_enabled = value;
				foreach (Control c in Controls) c.Enabled = value;
			}
		}

		/// <summary>
		/// Drops the '&amp;' mnemonics from the shown item titles, so the items take no Alt keys.
		/// </summary>
		public void DeleteHotKeys()
		{
			if (_items == null) return;
			foreach (NavigationItem ni in _items)
				if (ni.TitleDisplay != null) ni.TitleDisplay = ni.TitleDisplay.Replace("&", string.Empty);
		}

		/// <summary>
		/// The bar takes the height of its tallest item, or the default height when it has none.
		/// </summary>
		public void SetHeight()
		{
			int height = Controls.Count == 0 ? DefaultHeight : 0;
			foreach (Control c in Controls) height = Math.Max(height, c.Height);
			Height = height;
		}

		private void LayoutItems()
		{
			int x = _rightAligned ? ClientSize.Width : 0;
			foreach (Control c in Controls)
			{
				if (_rightAligned) { x -= c.Width; c.Location = new System.Drawing.Point(x, 0); }
				else { c.Location = new System.Drawing.Point(x, 0); x += c.Width; }
			}
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			LayoutItems();
		}
	}
}
