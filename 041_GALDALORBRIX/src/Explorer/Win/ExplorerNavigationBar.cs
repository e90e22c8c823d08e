/*
 * Builds the bar's content from a profile tool tree: an optional logo picture, a training image in
 * training mode, then collapsible panels that each hold an optional property selector and indented
 * navigation items for their descendants. Setting RootProfileTool or calling RefreshAll rebuilds
 * every control, while setting Preferences only pushes the value into the selectors from the last
 * rebuild. CreatePanel, CreateSelector and CreateNavigationItems share a running y offset, passed
 * by out or ref, that stacks each control below the previous one. Item selection, item
 * right-clicks and selector changes come back through private handlers that keep a single selected
 * item and re-raise them as the bar's own events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using System.Diagnostics.CodeAnalysis;


namespace GALDALOR.BRIX.Explorer.Win
{
    /// <summary>
    /// A navigation bar that shows a profile tool in an explorer dataset.
    /// Each profile tool is shown as a collapsible panel. ProfileTools 
    /// are shown hierarchically. All panels are shown at the same level.
    /// Each profile tool can have a property type assigned (through the
    /// C_AssociatedPropertyType got property). The property type is
    /// displayed above the profile tools as a combo box that allows
    /// the user to select the property type's values.
    /// </summary>
    public class ExplorerNavigationBar : GALDALOR.BRIX.Win.Toolbox.CollapsiblePanelBar
    {
        /// <summary>
        /// Gap in pixels between a navigation item and each side of its panel.
        /// </summary>
        private const int ItemHorizontalSpacing = 1;
        /// <summary>
        /// Gap in pixels between a selector and each side of its panel.
        /// </summary>
        private const int SelectorHorizontalSpacing = 4;
        /// <summary>
        /// Vertical gap in pixels added after the panel header, after every selector and item, and
        /// once more at the bottom of each panel.
        /// </summary>
        private const int VerticalSpacing = 4;
        /// <summary>
        /// Extra left offset in pixels for each level a navigation item sits below its panel's
        /// profile tool.
        /// </summary>
        private const int ItemIndent = 12;

        /// <summary>
        /// CreateSelector reads ConnectionType from this controller, so it has to be set before
        /// RootProfileTool whenever a profile tool has an associated property.
        /// </summary>
        private ExplorerController _explorerController = null;
        private ExplorerDataSet.CProfileTool _rootProfileTool;
        private IPreferences _preferences;
        /// <summary>
        /// Selectors from the latest CreatePanels run, kept so that a later Preferences change
        /// reaches them; only ExplorerNavigatorBarSelector instances are added.
        /// </summary>
        private System.Collections.ArrayList _selectors = new ArrayList();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Blank 16x16 bitmap shared by every navigation item whose profile tool has no icon key.
        /// </summary>
        private System.Drawing.Image _defaultImage;

        /// <summary>
        /// Occurs before a navigation item is selected.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Occurs before a navigation item is selected." )]
        [Browsable(true)]
        public event CancelEventHandler BeforeSelect = null;
        /// <summary>
        /// Occurs when a navigation item is right-clicked.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Occurs when a navigation item is right-clicked." )]
        [Browsable(true)]
        public event MouseEventHandler RightClicked = null;

        /// <summary>
        /// Occurs when a context property type's value has been changed.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Occurs when a context property type's value has been changed." )]
        [Browsable(true)]
        public event ItemEventHandler ContextPropertyValueChanged = null;


        //---------------------------------------------------------------------
        // Constructors and destructors
        //---------------------------------------------------------------------

        public ExplorerNavigationBar() : base()
        {
            InitializeComponent();
            _defaultImage = new System.Drawing.Bitmap(16, 16);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = @"NA. It is supposedly generated code.")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        //---------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------

        public ExplorerController ExplorerController
        {
            // Only stored here; it is handed to each selector and consulted for the offline check
            // when panels are built.
            get { return _explorerController; }
            set { _explorerController = value; }
        }

        /// <summary>
        /// Gets/sets the root profile tool the navigation bar shows.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Gets/sets the root profile tool the navigation bar shows." )]
        [Browsable(true)]
        public ExplorerDataSet.CProfileTool RootProfileTool
        {
            get { return _rootProfileTool; }
            set
            { 
                _rootProfileTool = value;
                // Rebuilds all panels right away, so assigning null clears the profile panels and
                // leaves only the logo and training image.
                CreatePanels();
            }
        }

        /// <summary>
        /// Gets/sets the preferences holding property values.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Gets/sets the preferences holding property values." )]
        [Browsable(true)]
        public GALDALOR.BRIX.Basis.IPreferences Preferences
        {
            get { return _preferences; }
            set
            {
                _preferences = value;
                // Selectors built after this point receive the value through their constructor
                // instead.
                SetAllSelectorPreferences();
            }
        }

        /// <summary>
        /// Gets/sets the selected item using the item id.
        /// </summary>
        [Category("Explorer navigation bar")]
        [Description( "Gets/sets the selected item using the item id." )]
        [Browsable(false)]
        public System.Guid SelectedId
        {
            get
            {
                // Returns the id of the first selected item found and Guid.Empty when nothing is
                // selected.
                foreach ( NavigationItem navigationItem in NavigationItems )
                {
                    if ( navigationItem.Selected )
                    {
                        return navigationItem.ItemId;
                    }
                }

                return Guid.Empty;
            }
            set
            {
                foreach ( NavigationItem navigationItem in NavigationItems )
                {
                    // Selects each item whose id equals the value and deselects all the others, so
                    // a value that matches no item leaves nothing selected.
                    navigationItem.Selected = ( navigationItem.ItemId == value );
                }
            }
        }


        //---------------------------------------------------------------------
        // Public methods.
        //---------------------------------------------------------------------

        public void RefreshAll()
        {
            CreatePanels();
        }


        //---------------------------------------------------------------------
        // Private methods.
        //---------------------------------------------------------------------

        private void navigationItem_BeforeSelect(object sender, CancelEventArgs e)
        {
            // The loop records the item that was selected before the click and deselects every
            // item except the sender, so listeners already see a single-item selection.
            NavigationItem selected = (NavigationItem)sender;
            NavigationItem beforeSelected = null;

            foreach ( NavigationItem navigationItem in NavigationItems )
            {
                if ( navigationItem.Selected )
                {
                    beforeSelected = navigationItem;
                }

                if ( navigationItem != selected )
                {
                    navigationItem.Selected = false;
                }
            }

            // The item itself is passed on as sender, so listeners can read its ItemId.
            if ( BeforeSelect != null)
            {
                BeforeSelect(sender, e);
            }

            // On cancel the earlier selection is restored: with A selected and B clicked, A is
            // cleared in the loop and set again here if a listener cancels.
            if ( e.Cancel && beforeSelected != null)
            {
                beforeSelected.Selected = true;
            }
        }

        private void navigationItem_RightClicked(object sender, MouseEventArgs e)
        {
            if ( RightClicked != null)
            {
                RightClicked(sender, e);
            }
        }

        private void selector_SelectionChanged(object sender, ItemEventArgs e)
        {
            if ( ContextPropertyValueChanged != null )
            {
                // Re-raised with the bar as sender, unlike right-clicks, which pass on the item.
                ContextPropertyValueChanged(this, e);
            }
        }

        private void CreatePanels()
        {
            this.SuspendLayout();
            // Old panels, the logo and the training image are removed, and the selector list is
            // reset so that Preferences no longer reaches selectors that are gone.
            this.Controls.Clear();
            _selectors.Clear();

            // First show the logo, if any.
            string logoFileName = Basis.BxContext.GetStringValueFromAppSettings("LogoFileName", string.Empty);

            // The logo appears only when the LogoFileName app setting is non-empty and names an
            // existing file.
            if (logoFileName.Length > 0 && File.Exists(logoFileName))
            {
                Image image = new Bitmap(logoFileName);
                PictureBox pictureBox = new PictureBox();
                pictureBox.Image = image;
                pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;

                this.Controls.Add(pictureBox);
            }

            // Show training image in training mode
            if (BasisCommon.IsInTrainingMode)
            {
                TrainingImage trainingImage = new TrainingImage();

                this.Controls.Add(trainingImage);
            }

            // Create profile tools
            if (_rootProfileTool != null)
            {
                int y;

                // When GetDepth reports more than 1, the root gets no panel; each child becomes a
                // panel whose own descendants become its items. Otherwise the root gets the only
                // panel, and its children become the items.
                if ( ProfileToolDSF.GetDepth( _rootProfileTool ) > 1 )
                {
                    // root will be displayed one level up so iterate its children
                    foreach ( ExplorerDataSet.CProfileTool profileTool in ProfileToolDSF.GetChildProfileToolsInOrder( _rootProfileTool ) )
                    {
                        CollapsiblePanel panel = CreatePanel( profileTool, out y );

                        CreateSelector( profileTool, panel, ref y );
                        CreateNavigationItems( profileTool, panel, ref y, 0 );

                        // y already ends one spacing below the last control, so this adds the
                        // bottom margin; with a 20 px header, a 21 px selector and two 20 px
                        // items, y runs 24, 49, 73, 97 and the panel becomes 101 px high.
                        panel.Height = y + VerticalSpacing;
                    }
                }
                else
                {
                    // root going to be displayed now
                    CollapsiblePanel panel = CreatePanel( _rootProfileTool, out y );

                    CreateSelector( _rootProfileTool, panel, ref y );
                    CreateNavigationItems( _rootProfileTool, panel, ref y, 0 );

                    panel.Height = y + VerticalSpacing;
                }
            }

            // All panels are added while layout is suspended, so the bar arranges them once here.
            this.UpdateLayout();
            this.ResumeLayout();
        }

        private CollapsiblePanel CreatePanel( ExplorerDataSet.CProfileTool profileTool, out int y )
        {
            CollapsiblePanel panel = new CollapsiblePanel();

            panel.Name = profileTool.mName;
            panel.Text = profileTool.mName;
            panel.IconKey = profileTool.mIcon;

            this.Controls.Add( panel );

            // Children start one spacing below the panel header.
            y = panel.HeaderHeight + VerticalSpacing;

            return panel;
        }

        private void CreateSelector( ExplorerDataSet.CProfileTool profileTool, CollapsiblePanel panel, ref int y )
        {
            // Create context property navigator bar selector.

            ExplorerDataSet.CProperty associatedPropertyType = profileTool.rCAssociatedProperty;

            // Without an associated property no selector is made, and y stays as it was.
            if ( associatedPropertyType == null )
            {
                return;
            }

            ExplorerNavigatorBarSelector selector = new ExplorerNavigatorBarSelector( this.ExplorerController, associatedPropertyType, _preferences );

            selector.BackColor = panel.BackColor;
            selector.Location = new Point( SelectorHorizontalSpacing, y );
            // The width leaves 4 px on each side, and the anchor keeps those margins when the
            // panel is resized.
            selector.Width = panel.Width - 2 * SelectorHorizontalSpacing;
            selector.Anchor = ( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right );
            selector.SelectionChanged += new ItemEventHandler(selector_SelectionChanged);

            panel.Controls.Add( selector );

            _selectors.Add( selector );

            // Disable item if the profiletool disables this item when working offline.

            if ( this.ExplorerController.ConnectionType == GALDALOR.BRIX.Basis.BFConnectionType.Offline && 
                 ( profileTool.mDisabledWhenOffline || profileTool.mUnavailableWhenOffline ) )
            {
                selector.Enabled = false;
            }

            y += selector.Height + VerticalSpacing;
        }

        private void SetAllSelectorPreferences()
        {
            foreach ( object o in _selectors )
            {
                // The cast holds because CreateSelector is the only code that fills the list.
                ExplorerNavigatorBarSelector selector = (ExplorerNavigatorBarSelector)o;
                selector.Preferences = _preferences;
            }
        }

        private void CreateNavigationItems( ExplorerDataSet.CProfileTool profileTool, CollapsiblePanel panel, ref int y, int indent )
        {
            // Walks the tree depth first: each child's item is placed, then its whole subtree, so
            // descendants appear directly below their parent. All items go into the same panel,
            // and nesting shows only through indent.
            foreach ( ExplorerDataSet.CProfileTool childProfileTool in ProfileToolDSF.GetChildProfileToolsInOrder(profileTool) )
            {
                NavigationItem navigationItem = CreateNavigationItem( childProfileTool, panel, ref y, indent );

                panel.Controls.Add( navigationItem );

                CreateNavigationItems( childProfileTool, panel, ref y, indent + ItemIndent );
            }
        }

        private NavigationItem CreateNavigationItem( ExplorerDataSet.CProfileTool profileTool, CollapsiblePanel panel, ref int y, int indent )
        {
            // The item id is the profile tool's C_OID, which is the value SelectedId reads and
            // compares.
            NavigationItem navigationItem = new NavigationItem( profileTool.C_OID, profileTool.mName, profileTool.mIcon );

            if (string.IsNullOrEmpty(profileTool.mIcon))
            {
                navigationItem.Icon = _defaultImage;
            }

            // With indent 0 the item sits at x 1 and spans the panel width minus 2; one level down
            // it sits at x 13 and spans the width minus 14.
            navigationItem.Location = new Point( ItemHorizontalSpacing + indent, y );
            navigationItem.Width = panel.Width - 2 * ItemHorizontalSpacing - indent;
            navigationItem.Anchor = ( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right );
            navigationItem.BeforeSelect += new CancelEventHandler(navigationItem_BeforeSelect);
            navigationItem.RightClicked += new MouseEventHandler(navigationItem_RightClicked);

            // Advances the shared offset so the next item, or a deeper one from the recursion, is
            // placed below this one.
            y += navigationItem.Height + VerticalSpacing;

            return navigationItem;
        }
    }
}
