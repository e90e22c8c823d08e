using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A scrolling bar that stacks its CollapsiblePanels from the top, one below the other.
	/// </summary>
	public class CollapsiblePanelBar : Panel
	{
		/// <summary>Space around and between the panels.</summary>
		private int _spacing = 8;

		/// <summary>
		/// The gap around and between the panels, 8 unless set.
		/// </summary>
		public int Spacing
		{
			get { return _spacing; }
			set { _spacing = value; }
		}

		private string _skinPrefix;

		public CollapsiblePanelBar()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// The skin whose colours the bar's panels read; null for the plain settings.
		/// </summary>
		public string SkinPrefix
		{
			get { return _skinPrefix; }
			set { _skinPrefix = value; }
		}

		/// <summary>
		/// The panels on the bar, in the order they were added.
		/// </summary>
		public CollapsiblePanel[] CollapsiblePanels
		{
			get
			{
				List<CollapsiblePanel> panels = new List<CollapsiblePanel>();
				foreach (Control c in Controls)
				{
					CollapsiblePanel panel = c as CollapsiblePanel;
					if (panel != null) panels.Add(panel);
				}
				return panels.ToArray();
			}
		}

		/// <summary>
		/// The navigation items inside the bar's panels, panel by panel in order.
		/// </summary>
		public NavigationItem[] NavigationItems
		{
			get
			{
				List<NavigationItem> items = new List<NavigationItem>();
				foreach (CollapsiblePanel panel in CollapsiblePanels)
				{
					foreach (Control c in panel.Controls)
					{
						NavigationItem item = c as NavigationItem;
						if (item != null) items.Add(item);
					}
				}
				return items.ToArray();
			}
		}

		/// <summary>
		/// Places the visible panels below each other at full width; hidden panels take no room.
		/// </summary>
		public void UpdateLayout()
		{
			int top = Spacing + AutoScrollPosition.Y;
			foreach (CollapsiblePanel panel in CollapsiblePanels)
			{
				if (!panel.Visible) continue;
				panel.SetBounds(Spacing, top, Math.Max(0, ClientSize.Width - 2 * Spacing), panel.Height);
				panel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				top += panel.Height + Spacing;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.SizeChanged += new EventHandler(panel_LayoutChanged);
			e.Control.VisibleChanged += new EventHandler(panel_LayoutChanged);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.SizeChanged -= new EventHandler(panel_LayoutChanged);
			e.Control.VisibleChanged -= new EventHandler(panel_LayoutChanged);
			base.OnControlRemoved(e);
		}

		private void panel_LayoutChanged(object sender, EventArgs e)
		{
			UpdateLayout();
		}
	}
}
