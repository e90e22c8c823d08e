/*
 * A user control showing two FunToolBarExplorer bars in one row: a shortcuts bar filling the left
 * and a resources bar docked right in a 105-pixel panel. The application sets Shortcuts and then
 * calls DrawBar. DrawBar loads those items into the shortcuts bar, fills the resources bar from
 * the overridable CreateResources, and resizes everything through SetHeight. RightAligned,
 * EnableToolBar and ShortcutsVisualisation act only on the shortcuts bar, while BackColor is
 * copied to every child control.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox {
	/// <summary>
	/// Summary description for ResourcesToolBar.
	/// </summary>
	public class ResourcesToolBar : System.Windows.Forms.UserControl {

		#region fields

		//these are the shortcuts we will display (set by application)
		private NavigationItem[] _shortcuts;

		/// <summary>
		/// Hosted in panelResources, which is docked Right, while the shortcuts explorer sits in
		/// panelShortCuts, which fills the remaining width.
		/// </summary>
		private FunToolBarExplorer funToolBarExplorerResources;
		private FunToolBarExplorer funToolBarExplorerShortCuts;
		private System.Windows.Forms.Panel panelResources;
		private System.Windows.Forms.Panel panelShortCuts;
		/// <summary>
		/// Outer container holding both panels and docked Fill inside this control.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion fields


        ///<summary>
        ///Constructor for ResourcesToolBar.
        ///</summary>
		public ResourcesToolBar() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		///<summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.funToolBarExplorerResources = new FunToolBarExplorer();
			this.funToolBarExplorerShortCuts = new FunToolBarExplorer();
			this.panelResources = new System.Windows.Forms.Panel();
			this.panelShortCuts = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelResources.SuspendLayout();
			this.panelShortCuts.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// funToolBarExplorerResources
			// 
			this.funToolBarExplorerResources.AllowDrop = true;
			this.funToolBarExplorerResources.BackColor = System.Drawing.SystemColors.Menu;
			this.funToolBarExplorerResources.Dock = System.Windows.Forms.DockStyle.Top;
			this.funToolBarExplorerResources.Location = new System.Drawing.Point(0, 0);
			this.funToolBarExplorerResources.Name = "funToolBarExplorerResources";
            this.funToolBarExplorerResources.NavigationItems = null;
			this.funToolBarExplorerResources.RightAligned = true;
			this.funToolBarExplorerResources.ShortcutsVisualisation = PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
			this.funToolBarExplorerResources.Size = new System.Drawing.Size(105, 24);
			this.funToolBarExplorerResources.TabIndex = 0;
			// 
			// funToolBarExplorerShortCuts
			// 
			this.funToolBarExplorerShortCuts.AllowDrop = true;
			this.funToolBarExplorerShortCuts.BackColor = System.Drawing.SystemColors.Menu;
			this.funToolBarExplorerShortCuts.Dock = System.Windows.Forms.DockStyle.Top;
			this.funToolBarExplorerShortCuts.Location = new System.Drawing.Point(0, 0);
			this.funToolBarExplorerShortCuts.Name = "funToolBarExplorerShortCuts";
            this.funToolBarExplorerShortCuts.NavigationItems = null;
			this.funToolBarExplorerShortCuts.RightAligned = false;
			this.funToolBarExplorerShortCuts.ShortcutsVisualisation = ShortCutVisualisationEnum.FlatHorizontalToolBar;
			this.funToolBarExplorerShortCuts.Size = new System.Drawing.Size(792, 24);
			this.funToolBarExplorerShortCuts.TabIndex = 0;

			// 
			// panelResources
			// 
			this.panelResources.BackColor = System.Drawing.SystemColors.Menu;
			this.panelResources.Controls.Add(this.funToolBarExplorerResources);
			this.panelResources.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelResources.Location = new System.Drawing.Point(687, 0);
			this.panelResources.Name = "panelResources";
			this.panelResources.Size = new System.Drawing.Size(105, 24);
			this.panelResources.TabIndex = 1;
			// 
			// panelShortCuts
			// 
			this.panelShortCuts.BackColor = System.Drawing.SystemColors.Menu;
			this.panelShortCuts.Controls.Add(this.funToolBarExplorerShortCuts);
			this.panelShortCuts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelShortCuts.Location = new System.Drawing.Point(0, 0);
			this.panelShortCuts.Name = "panelShortCuts";
			this.panelShortCuts.Size = new System.Drawing.Size(792, 24);
			this.panelShortCuts.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Menu;
			this.panel1.Controls.Add(this.panelShortCuts);
			this.panel1.Controls.Add(this.panelResources);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(792, 24);
			this.panel1.TabIndex = 3;
			// 
			// ResourcesToolBar
			// 
			this.BackColor = System.Drawing.SystemColors.Menu;
			this.Controls.Add(this.panel1);
			this.Name = "ResourcesToolBar";
			this.Size = new System.Drawing.Size(792, 24);
			this.panelResources.ResumeLayout(false);
			this.panelShortCuts.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion



		public void DeleteHotKeys() {
			funToolBarExplorerResources.DeleteHotKeys();
			funToolBarExplorerShortCuts.DeleteHotKeys();
		}
		///<remarks>
		/// Both the shortcut menu and the resource menu overly each other
		/// and the height will default to whatever is the highest heigth
		///</remarks>
		public void SetHeight() {
			// Each explorer sizes itself first, its panel then copies that height, and the control
			// takes the larger one. For example, shortcuts at 24 and resources at 30 give a
			// control height of 30.
			funToolBarExplorerShortCuts.SetHeight();
			panelShortCuts.Height = funToolBarExplorerShortCuts.Height;
			funToolBarExplorerResources.SetHeight();
			panelResources.Height = funToolBarExplorerResources.Height;
			int height = (funToolBarExplorerShortCuts.Height > funToolBarExplorerResources.Height) ? funToolBarExplorerShortCuts.Height : funToolBarExplorerResources.Height;
			this.Height = height;
		}

		#region properties

		/// <summary>
		/// The resources explorer keeps its designer setting of true regardless of this value.
		/// </summary>
		public bool RightAligned {
			get {
				return funToolBarExplorerShortCuts.RightAligned;
			}
			set {
				funToolBarExplorerShortCuts.RightAligned = value;
			}
		}

		[Browsable(false)]
		public NavigationItem[] ResourceItems {
			get {
				return funToolBarExplorerResources.NavigationItems;
			}
		}

		/// <summary>
		/// Write-only, and it enables or disables only the shortcut buttons.
		/// </summary>
		public bool EnableToolBar {
			set {
				funToolBarExplorerShortCuts.EnableToolBarButtons = value;
			}
		}

		[Browsable(false)]
		public ShortCutVisualisationEnum ShortcutsVisualisation {
			set {
				funToolBarExplorerShortCuts.ShortcutsVisualisation = value;
			}
			get {
				return funToolBarExplorerShortCuts.ShortcutsVisualisation;
			}
		}
		#endregion properties


		#region methods
		/// <summary>
		/// This function draws the resource bar menu
		/// </summary>
		/// <remarks>
		/// the shortcut bar menu is drawn as a flat horizonal toolbar
		/// while the resource is drawn as a toolbar menu
		/// </remarks>
		public void DrawBar() {
			// Shortcuts is read at call time, so it must be assigned before DrawBar, and later
			// changes only show after DrawBar is called again.
			funToolBarExplorerShortCuts.NavigationItems = Shortcuts;
			// Replaces the flat toolbar style set in InitializeComponent for the resources bar.
			funToolBarExplorerResources.ShortcutsVisualisation = ShortCutVisualisationEnum.HorizontalToolBarUsingDropDownMenu;
			// The base CreateResources returns null, so the resources bar only gets items from a
			// derived class.
			funToolBarExplorerResources.NavigationItems = CreateResources();
			SetHeight();
		}

		#endregion methods

		#region PROPERTIES

		#region SHORTCUTS
		/// <summary>
		/// The actions to perform for each short cut.
		/// </summary>
		[Description("Gets/sets the shortcuts the tool bar shows."),
		Browsable(true),
		Category("Resource Bar")]
		public NavigationItem[] Shortcuts {
			set {
				_shortcuts = value;
			}
			get {
				return _shortcuts;
			}
		}
		#endregion SHORTCUTS

		public override Color BackColor {
			get {
				return base.BackColor;
			}
			// The new colour is copied to the explorers and all three panels.
			set {
				base.BackColor = value;
				funToolBarExplorerShortCuts.BackColor = value;
				funToolBarExplorerResources.BackColor = value;
				panel1.BackColor = value;
				panelResources.BackColor = value;
				panelShortCuts.BackColor = value;
			}
		}

		#endregion PROPERTIES


		#region virtual methods

		/// <summary>
		/// Override point for derived toolbars to supply resource items, which DrawBar then shows
		/// as a drop-down menu bar.
		/// </summary>
		protected virtual NavigationItem[] CreateResources() {
			return null;
		}

		#endregion virtual methods

	}
}
