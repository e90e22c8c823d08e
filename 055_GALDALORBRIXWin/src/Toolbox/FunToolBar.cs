using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A tool bar showing navigation items as buttons; a button click performs its item's click.
	/// </summary>
	public class FunToolBar : ToolBar
	{
		private NavigationItem[] _items;
		private bool _rightAligned;
		private ShortCutVisualisationEnum _visualisation = ShortCutVisualisationEnum.FlatHorizontalToolBar;

		public FunToolBar(IContainer container)
		{
			if (container != null) container.Add(this);
		}

		public bool RightAligned
		{
			get { return _rightAligned; }
			set { _rightAligned = value; RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
		}

		public ShortCutVisualisationEnum ShortcutsVisualisation
		{
			get { return _visualisation; }
			set { _visualisation = value; }
		}

		/// <summary>
		/// Setting the items makes one button per item, a separator for each separator item.
		/// </summary>
		public NavigationItem[] NavigationItems
		{
			get { return _items; }
			set
			{
				_items = value;
				Buttons.Clear();
				if (_items == null) return;
				foreach (NavigationItem ni in _items)
				{
					ToolBarButton button = new ToolBarButton();
					if (ni.IsSeparator) button.Style = ToolBarButtonStyle.Separator;
					else { button.Text = ni.TitleDisplay; button.ToolTipText = ni.ToolTipText; button.Tag = ni; }
					Buttons.Add(button);
				}
			}
		}

		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			base.OnButtonClick(e);
			NavigationItem ni = e.Button.Tag as NavigationItem;
			if (ni != null) ni.PerformClick();
		}
	}
}
