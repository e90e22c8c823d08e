using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A scrolling bar that stacks its CollapsiblePanels from the top, one below the other.
	/// </summary>
	public class CollapsiblePanelBar : Panel
	{
		/// <summary>Space around and between the panels.</summary>
		public const int Spacing = 8;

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
