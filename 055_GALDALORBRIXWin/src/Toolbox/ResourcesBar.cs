using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using Bitmap=System.Drawing.Bitmap;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A collapsible panel bar showing resources and grouped shortcuts.
	/// </summary>
    public class ResourcesBar : CollapsiblePanelBar
	{
		#region Construction

		public ResourcesBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion Component Designer generated code

		#endregion Construction

		#region Properties

		/// <summary>
		/// Gets the resources the tool bar shows.
		/// </summary>
		[Description("Get the resources the tool bar shows.")]
		[Browsable(false)]
		[Category("Resource Bar")]
		public NavigationItem[] Resources
		{
			get {return _resources;}
		}

		/// <summary>
		/// Gets/sets the shortcuts the tool bar shows.
		/// </summary>
		[Category("Resource Bar")]
		[Browsable(true)]
		[Description("Gets/sets the shortcuts the tool bar shows.")]
		public NavigationItem[] Shortcuts
		{
			get {return _shortcuts;}
			// Storing the array does not redraw; call DrawBar to show the new shortcuts.
			set {_shortcuts = value;}
		}

		/// <summary>
		/// Gets the resources panel
		/// </summary>
		[Browsable(false)]
		[Category("Resource Bar")]
		[Description("Get the resources panel.")]
		public CollapsiblePanel ResourcePanel
		{
			get {return _resourcePanel;}
		}

		/// <summary>
		/// Gets/sets the selected resource item using the resource tool id
		/// </summary>
		[Browsable(false)]
		[Category("Resource Bar")]
		[Description("Gets/sets the selected resource item using the resource tool id.")]
		public Guid SelectedId
		{			
			get 
			{
				// Guid.Empty stands for both "no resource panel yet" and "no item selected".
				if (_resourcePanel == null)
					return Guid.Empty;
				
				foreach (NavigationItem ni in _resourcePanel.NavigationItems)
				{
					if (ni.Selected)
						return ni.ItemId;
				}

				return Guid.Empty;
			}

			set
			{
				if (_resourcePanel == null)
					return;

				NavigationItem oldSelection = null;
				NavigationItem newSelection = null;
				foreach (NavigationItem ni in _resourcePanel.NavigationItems)
				{
					if (ni.ItemId == value)
						newSelection = ni;
					if (ni.Selected)
						oldSelection = ni;
				}
				
				// The selection changes only when the id matches a sticky item, or matches
				// nothing. An unknown id clears the current selection, and a matching non-sticky
				// item leaves the selection as it was.
				if (newSelection == null  
					|| newSelection.StickySelection)
				{
					if (oldSelection != null) 
						oldSelection.Selected = false;
					if (newSelection != null) 
						newSelection.Selected = true;
				}				
			}
		}

		/// <summary>
		/// Gets/sets whether the tool shortcuts are enabled
		/// </summary>
		[Browsable(false)]
		[Category("Resource Bar")]
		[Description("Gets/sets whether the tool shortcuts are enabled.")]
		public bool ShortcutsEnabled
		{
			get {return _shortcutsEnabled;}
			// Only panels that exist now are switched. Panels rebuilt by a later DrawBar start
			// enabled, whatever this value says.
			set 
			{
				_shortcutsEnabled = value; 
				foreach (CollapsiblePanel panel in this.CollapsiblePanels)
				{					
					// The resource panel stays usable when the shortcuts are disabled.
					if (panel == _resourcePanel)
						continue;
					panel.Enabled = _shortcutsEnabled;
				}
			}
		}

		/// <summary>
		/// Gets/sets the horisontal item spacing
		/// </summary>
		[Category("Resource Bar")]
		[Description("Gets/sets the horisontal item spacing.")]
		public int HorizontalItemSpacing
		{
			get {return _horizontalItemSpacing;}
			set {_horizontalItemSpacing = value;}
		}

		/// <summary>
		/// Gets/sets the vertical item spacing
		/// </summary>
		[Category("Resource Bar")]
		[Description("Gets/sets the vertical item spacing.")]
		public int VerticalItemSpacing
		{
			get {return _verticalItemSpacing;}
			set {_verticalItemSpacing = value;}
		}

		/// <summary>
		/// Color for header
		/// </summary>
		[Category("Resource Bar")]
		[Description("The color to use as the start color for the header.")]
		public System.Drawing.Color HeaderStartColor 
		{
			get {return _headerStartColor;}
			set {_headerStartColor = value;}
		}

		/// <summary>
		/// Color for header
		/// </summary>
		[Category("Resource Bar")]
		[Description("The color to use as the end color for the header.")]
		public System.Drawing.Color HeaderEndColor 
		{
			get {return _headerEndColor;}
			set {_headerEndColor = value;}
		}

		/// <summary>
		/// Color for header
		/// </summary>
		[Category("Resource Bar")]
		[Description("The color to use as the text color for the header.")]
		public System.Drawing.Color HeaderTextColor
		{
			get {return _headerTextColor;}
			set {_headerTextColor = value;}
		}

		#endregion Properties

		#region Member Variables

        /// <summary>
        /// These colors are static, so setting them on one bar changes them for every bar. Only
        /// panels created afterwards pick up the change.
        /// </summary>
        private static System.Drawing.Color _headerStartColor = System.Drawing.Color.FromArgb(49, 106, 197);
        private static System.Drawing.Color _headerEndColor = System.Drawing.Color.FromArgb(49, 106, 197);
        private static System.Drawing.Color _headerTextColor = System.Drawing.Color.White;

		private CollapsiblePanel _resourcePanel = null;
		private NavigationItem[] _resources = null;
		private int _horizontalItemSpacing = 1;
		private int _verticalItemSpacing = 4;
		private NavigationItem[] _shortcuts = null;
		private bool _shortcutsEnabled = true;
        #endregion Member Variables

		#region Operations

		/// <summary>
		/// Draws the bar based on the resources
		/// </summary>
		public void DrawBar()
		{			
			CreatePanels ();
		}

		/// <summary>
		/// Finds a navigation item in the panel
		/// </summary>
		/// <param name="itemId">The ID of the item to locate</param>
		/// <returns>The item as a NavigationItem or null if the item could not be found</returns>
		public NavigationItem FindNavigationItem (Guid itemId) 
		{
			foreach (CollapsiblePanel panel in CollapsiblePanels)
			{
				NavigationItem ni = panel.FindNavigationItem (itemId);
				if (ni != null)
					return ni;
			}
			return null;
		}

		#endregion Operations

		#region Implementation

		/// <summary>
		/// Factory method
		/// </summary>
		protected virtual NavigationItem[] CreateResources()
		{
			// Returning null means no resource panel is created. Subclasses override this to
			// supply resources.
			return null;
		}

		/// <summary>
		/// Creates the panels
		/// </summary>
		private void CreatePanels()
		{
			// Layout is suspended while all panels and items are added, then applied once.
			this.SuspendLayout();
			// The bar is rebuilt from scratch. Clearing the reference makes AddResources create a
			// fresh panel instead of reusing one that was just removed.
			this.Controls.Clear();
			_resourcePanel = null;

			// Generate the resources			
			_resources = CreateResources();
			AddResources (_resources);

			// Generate the shortcuts
			AddNavigationItems (_shortcuts);

			// After having added all items, update layout
			this.UpdateLayout();

			this.ResumeLayout();
		}
		
		// adds the recource items to the panel
		private void AddResources (NavigationItem[] resources)
		{
			if (resources == null || resources.Length == 0)
				return;

			if (_resourcePanel == null)
				_resourcePanel = CreateCollapsiblePanel ("Resources", false, null, "");

			// Items stack below the header. With a header of 24, spacing 4 and two items 20 high,
			// they sit at y=28 and y=52, and the panel ends up 76 high.
			int locationY = _resourcePanel.HeaderHeight + VerticalItemSpacing;
			foreach (NavigationItem ni in resources)
			{
				ni.Location = new Point(HorizontalItemSpacing, locationY);
				// The item is inset by the spacing on both sides, e.g. panel width 200 with
				// spacing 1 gives an item 198 wide at x=1.
				ni.Width = _resourcePanel.Width - 2*HorizontalItemSpacing;
				ni.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				_resourcePanel.Controls.Add (ni);
				locationY += ni.Height + 4;
			}
			_resourcePanel.Height = locationY;	
		
			// The panel is hidden when it reports no navigation items.
			if (_resourcePanel.NavigationItems == null || _resourcePanel.NavigationItems.Length == 0)
				_resourcePanel.Visible = false;
			else
				_resourcePanel.Visible = true;
		}

		// adds the navigation items to the panel
		private void AddNavigationItems (NavigationItem[] items)
		{
			if (items == null)
				return;

			int locationY = 0;			
			CollapsiblePanel panel = null;
			foreach (NavigationItem ni in items)
			{
				// A separator starts a new panel and closes the previous one by fixing its height
				// at the last item position.
				if (ni.IsSeparator)
				{
					if (panel != null) 
                        panel.Height = locationY;
					panel = CreateCollapsiblePanel (ni.Title, ni.ShowIcon, ni.Icon, ni.IconKey);
					locationY = panel.HeaderHeight + VerticalItemSpacing;
					this.Controls.Add(panel);
				}
				else
				{
					// Items that come before the first separator have no panel and are dropped.
					if (panel == null) 
						continue;
					ni.Location = new Point(HorizontalItemSpacing, locationY);
					ni.Width = panel.Width - 2*HorizontalItemSpacing;
					ni.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;					
					panel.Controls.Add (ni);
					locationY += ni.Height + VerticalItemSpacing;
				}
			}
			// The last panel has no following separator, so its height is set here.
			if (panel != null) 
               panel.Height = locationY;
		}

		// utility for generating a panel with specified distinctive properties
		private CollapsiblePanel CreateCollapsiblePanel(string name, bool showIcon, Image icon, string iconKey)
		{
			CollapsiblePanel panel = new CollapsiblePanel();
			panel.Text = name;
            if (showIcon)
            {
                if (icon != null) panel.Icon = icon;
                // When both are given, the icon key wins over the image and is loaded at 16x16.
                if (iconKey != null && iconKey.Length > 0) panel.Icon = ResourceUtility.GetImage(iconKey, 16, 16);
            }
			panel.HeaderStartColor = _headerStartColor;
			panel.HeaderEndColor = _headerEndColor;
			panel.TitleColor = _headerTextColor;
			panel.DisabledTitleColor = _headerTextColor;
			panel.HoveringTitleColor = _headerTextColor;
			
			// The panel is already added to the bar here, so callers get a panel that is already
			// on the bar.
			Controls.Add (panel);

			return panel;
		}

		#endregion Implementation
	}
}
