namespace GALDALOR.BRIX.Workflow.Win
{
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Win.PLA;
    using GALDALOR.BRIX.Win.Toolbox;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Side bar that builds one collapsible panel per top-level activity of the workflow data set,
    /// or a single panel for the root when the process has no branches.
    /// </summary>
    public class WorkflowNavigatorBar : CollapsiblePanelBar
    {
        private const int HorizontalSpacing = 1;
        private const int VerticalSpacing = 4;
        private const int ItemIndent = 12;
        private System.Drawing.Image _defaultImage;
        private DSWorkflow _ds = null;
        private Hashtable _renderState = null;
        private bool _showAllSubNodesBelow = false;
        private BFConnectionType _connectionType = BFConnectionType.typeNone;
        private IUserInfo _userInfo = null;
        private System.ComponentModel.IContainer components = null;

        public WorkflowNavigatorBar()
        {
            this.InitializeComponent();
            // Items whose activity has no icon get this transparent bitmap, so their text lines up
            // with items that do have icons.
            this._defaultImage = new System.Drawing.Bitmap(16, 16);
            // The same "WF" prefix is passed to every panel and item, so the bar and its children
            // pick up one skin.
            base.SkinPrefix = "WF";
        }

        /// <summary>
        /// Must run before DrawBar or UpdateActivityStatus; until then the connection type is
        /// NotInitialized and the user is null, and the user name is read in the non-remote branch
        /// of SetNavigationItemState.
        /// </summary>
        public void Initialise(BFConnectionType connectionType, IUserInfo userInfo)
        {
            this._connectionType = connectionType;
            this._userInfo = userInfo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.workflowNavigatorBar_MouseUp);
        }
        
        [Description("Occurs before a navigation item is selected.")]
        [Category("Workflow navigation bar"), Browsable(true)]
        public event CancelEventHandler BeforeSelect;

        [Category("Workflow navigation bar"), Browsable(true), Description("Occurs when a navigation item is right-clicked.")]
        public event MouseEventHandler RightClicked;

        [Category("Workflow navigation bar"), Description("Occurs when a collapsible panel or the collapsible panel bar is right-clicked."), Browsable(true)]
        public event MouseEventHandler PanelRightClicked;

        [Description("Occurs when a collapsible panel or the collapsible panel bar is left-clicked."), Browsable(true), Category("Workflow navigation bar")]
        public event CancelEventHandler PanelBeforeSelect;
        
        [Category("Workflow navigation bar"), Description("Gets/sets the Workflow data set the navigation bar shows."), Browsable(true)]
        public DSWorkflow DataSource
        {
            get
            {
                return this._ds;
            }
            set
            {
                this._ds = value;
            }
        }

        [Category("Workflow navigation bar"), Description("Gets/sets the render state of the activities."), Browsable(false)]
        public Hashtable RenderState
        {
            get
            {
                return this._renderState;
            }
            set
            {
                this._renderState = value;
            }
        }

        [Category("Workflow navigation bar"), Browsable(true), Description("Whether to expand out all sub levels into the panels")]
        public bool ShowAllSubNodesBelow
        {
            get
            {
                return _showAllSubNodesBelow;
            }
            set
            {
                _showAllSubNodesBelow = value;
            }
        }

        /// <summary>
        /// Gets/sets the selected item using the item id.
        /// </summary>
        [Category("Workflow navigation bar"), Description("Gets/sets the selected item using the item id."), Browsable(false)]
        public Guid SelectedId
        {
            get
            {
                // Returns the first selected item found; if none is selected, Guid.Empty is
                // returned.
                NavigationItem[] itms = this.NavigationItems;

                foreach (NavigationItem item in itms)
                {
                    if (item.Selected)
                        return item.ItemId;
                }

                return Guid.Empty;
            }
            set
            {
                NavigationItem[] itms = this.NavigationItems;

                foreach (NavigationItem item in itms)
                {
                    // Assigning an id that matches no item clears every selection, so Guid.Empty
                    // can be used to deselect all.
                    item.Selected = (item.ItemId == value) ? true : false;
                }
            }
        }

        public BFConnectionType ConnectionType
        {
            get
            {
                return _connectionType;
            }

            set
            {
                _connectionType = value;
            }
        }

        /// <summary>
        /// Draws the navigation bar by creating all necessary panels.
        /// </summary>
        public void DrawBar()
        {
            this.CreatePanels();
        }

        /// <summary>
        /// Sets which item out of all the panels is selected
        /// </summary>
        /// <param name="itemId">The Id of the item to be selected.</param>
        public void SetItemSelected(Guid itemId)
        {
            // Unlike the SelectedId setter, this also expands the panel holding the match, so the
            // selected item can be seen.
            CollapsiblePanel[] panels = this.CollapsiblePanels;

            foreach (CollapsiblePanel panel in panels)
            {
                NavigationItem[] itms = panel.NavigationItems;

                foreach (NavigationItem item in itms)
                {
                    if (item.ItemId == itemId)
                    {
                        item.Selected = true;

                        if (panel.Collapsed) panel.Collapsed = false;
                    }
                    else
                        item.Selected = false;
                }
            }
        }

        /// <summary>
        /// Updates the activity status (check if disabled check if has children, etc.)
        /// </summary>
        public void UpdateActivityStatus()
        {
            // Without a data set there are no rows to check, so items keep their current state.
            if (this._ds == null)
                return;

            DSWorkflow.CActivity dr = null;
            NavigationItem[] itms = this.GetNavigationItems();

            foreach (NavigationItem item in itms)
            {
                // If the item's id is no longer in the table, dr is null and the item keeps its
                // current state.
                dr = this._ds.CActivityTable.FindByC_OID(item.ItemId);
                if (dr != null)
                    this.SetNavigationItemState(item, dr);
            }
        }

        /// <summary>
        /// Returns all the items items in the bar.
        /// </summary>
        /// <returns>An array of all the navigation items in the bar.</returns>
        public NavigationItem[] GetNavigationItems()
        {
            ArrayList aln = new ArrayList();

            CollapsiblePanel[] panels = this.CollapsiblePanels;

            foreach (CollapsiblePanel panel in panels)
            {
                aln.AddRange(panel.NavigationItems);
            }

            return (NavigationItem[])aln.ToArray(typeof(NavigationItem));
        }
        
        /// <summary>
        /// Deals with the navigation items before select event.
        /// </summary>
        /// <param name="sender">The navigation item.</param>
        /// <param name="e">The event arguments.</param>
        private void navigationItem_BeforeSelect(object sender, CancelEventArgs e)
        {
            // Every other item is unselected before subscribers run, so if the event is cancelled
            // the earlier selection has to be restored by hand.
            NavigationItem itm = (NavigationItem)sender;

            // Make sure all items are unselected first.
            NavigationItem[] itms = this.NavigationItems;

            NavigationItem oldSelection = null;
            foreach (NavigationItem item in itms)
            {
                if (item.Selected) oldSelection = item;

                if (item != itm) item.Selected = false;
            }

            if (this.BeforeSelect != null)
            {
                // Call any subscribers.
                this.BeforeSelect(sender, e);
            }
            // Reselect if cancelling
            if (e.Cancel && oldSelection != null) oldSelection.Selected = true;
        }

        /// <summary>
        /// Deals with the navigation items right click event.
        /// </summary>
        /// <param name="sender">The navigation item.</param>
        /// <param name="e">The event arguments.</param>
        private void navigationItem_RightClicked(object sender, MouseEventArgs e)
        {
            if (this.RightClicked != null)
            {
                // Call any subscribers.
                this.RightClicked(sender, e);
            }
        }

        private void workflowNavigatorBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button is forwarded; left clicks on the bar's background raise no
            // event.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (this.PanelRightClicked != null)
                {
                    // Call any subscribers
                    this.PanelRightClicked(this, e);
                }
            }
        }

        private void panel_RightClicked(object sender, MouseEventArgs e)
        {
            if (this.PanelRightClicked != null)
            {
                // Call any subscribers
                this.PanelRightClicked(sender, e);
            }
        }

        private void panel_BeforeSelect(object sender, CancelEventArgs e)
        {
            if (this.PanelBeforeSelect != null)
            {
                // Call any subscribers
                this.PanelBeforeSelect(sender, e);
            }
        }

        /// <summary>
        /// Does all the work to create all the panels in the bar, and their associated navigation items.
        /// </summary>
        private void CreatePanels()
        {
            // Store the current state of the panels so it can be restored.
            System.Collections.Generic.List<Guid> openPanels = new System.Collections.Generic.List<Guid>();

            // Open panels are identified by their activity id in Tag; the ids are read here
            // because Controls.Clear below discards the panels.
            foreach (Control ctrl in base.Controls)
            {
                CollapsiblePanel panel = ctrl as CollapsiblePanel;
                if (panel != null)
                {
                    if (!panel.Collapsed)
                        openPanels.Add((Guid)panel.Tag);
                }
            }

            // Suspend the updating of the layout manager until all the panels are created.
            base.SuspendLayout();

            // Clear any current panels.
            base.Controls.Clear();

            // Deal with any company logo
            string compPath = BxContext.GetStringValueFromAppSettings("LogoFileName", String.Empty);
            // The logo is added before the panels so that it comes first in the controls; a
            // configured path that does not exist simply shows no logo.
            if (compPath.Length > 0 && File.Exists(compPath))
            {
                System.Drawing.Image img = new Bitmap(compPath);
                System.Windows.Forms.PictureBox pic = new PictureBox();
                pic.Image = img;
                pic.SizeMode = PictureBoxSizeMode.CenterImage;
                base.Controls.Add(pic);
            }

            // Deal with any training mode banner.
            if (BasisCommon.IsInTrainingMode)
            {
                // The banner is added after the logo and before any panel, keeping that order on
                // every redraw.
                TrainingImage trImg = new TrainingImage();
                base.Controls.Add(trImg);
            }

            // All the main components, ie. roots.
            if (_ds != null)
            {

                DSWorkflow.CActivity root = ActivityDSF.FindRoot(_ds);
                System.Collections.SortedList childList = ActivityDSF.GetSortedChilds(root);

                int processDepth = ActivityDSF.GetProcessDepth(root);

                // Is we have a process depth of 1, then we have a lack of branches so we can display everything under the root, as one bar.
                if (processDepth > 1)
                {
                    for (int i = 0; i < childList.Count; i++)
                    {
                        DSWorkflow.CActivity activity = childList.GetByIndex(i) as DSWorkflow.CActivity;

                        BxAssert.ArgNotNull(activity, "An child activity to " + root.mName + " was null!!");

                        // Add it as an item so it can be run at present.
                        if (!ExecutionDesktopController.RenderActivity(activity.C_OID, _renderState))
                            continue;

                        // Create the panel.
                        System.Collections.SortedList grandChildList = ActivityDSF.GetSortedChilds(activity);
                        CollapsiblePanel panel = this.CreatePanel(activity);

                        // Now we need to spin through the children, creating the controls.
                        int vPos = panel.HeaderHeight + VerticalSpacing;
                        RenderChildCollapsibleBar(panel, grandChildList, ref vPos, 0);

                        panel.Height = vPos;
                    }
                }
                else
                {
                    // Create the panel.
                    CollapsiblePanel panel = this.CreatePanel(root);

                    // Now we need to spin through the children, creating the controls.
                    int vPos = panel.HeaderHeight + VerticalSpacing;
                    RenderChildCollapsibleBar(panel, childList, ref vPos, 0);

                    panel.Height = vPos;
                }

                // if the panels were previously pen, ensure they are still opened.
                if (openPanels.Count > 0)
                {
                    foreach (Control ctrl in base.Controls)
                    {
                        CollapsiblePanel panel = ctrl as CollapsiblePanel;
                        if (panel != null)
                        {
                            if (openPanels.Contains((Guid)panel.Tag))
                                panel.Collapsed = false;
                            else
                                panel.Collapsed = true;
                        }
                    }
                }
                else
                {
                    // If the setting is absent, panels keep whatever default collapsed state they
                    // have.
                    bool collapseAll = BxContext.GetBoolValueFromAppSettings("CollapseNavigationBar", false);
                    if (collapseAll)
                    {
                        foreach (Control ctrl in base.Controls)
                        {
                            CollapsiblePanel panel = ctrl as CollapsiblePanel;
                            if (panel != null && !panel.Collapsed)
                                panel.Collapsed = true;
                        }
                    }
                }
            }

            // Resume the layout.
            base.UpdateLayout();
            base.ResumeLayout();
        }

        /// <summary>
        /// Creates and initializes a particular panel.
        /// </summary>
        /// <param name="activity">The activity the panel represents.</param>
        /// <returns>The panel.</returns>
        private CollapsiblePanel CreatePanel(DSWorkflow.CActivity activity)
        {
            // Adding the panel to the bar here means callers only need to fill it and set its
            // height.
            CollapsiblePanel panel = new CollapsiblePanel("WF");

            panel.Name = activity.mName;
            panel.Text = activity.mName;
            panel.IconKey = activity.mIcon;
            // Tag holds the activity id as a Guid; CreatePanels depends on this to restore which
            // panels were open.
            panel.Tag = activity.C_OID;
            panel.HeaderRightClicked += new MouseEventHandler(panel_RightClicked);
            panel.BeforeSelect += new CancelEventHandler(panel_BeforeSelect);

            base.Controls.Add(panel);

            return panel;
        }

        /// <summary>
        /// Recursively creates the child navigation items for a particular panel.
        /// </summary>
        /// <param name="panel">The parent panel (root).</param>
        /// <param name="sortedChilds">Sorted list of the parents children.</param>
        /// <param name="vPos">The current vertical position so we can offset the controls.</param>
        /// <param name="indent">The indent controll.</param>
        private void RenderChildCollapsibleBar(CollapsiblePanel panel, System.Collections.SortedList sortedChilds, ref int vPos, int indent)
        {
            if (sortedChilds == null || sortedChilds.Count == 0)
                return;

            // Need to check config for current environment
            bool showToolTip = BxContext.GetBoolValueFromAppSettings("ShowActivityCommentToolTip", false);

            for (int i = 0; i < sortedChilds.Count; i++)
            {
                DSWorkflow.CActivity tempChild = (DSWorkflow.CActivity)sortedChilds.GetByIndex(i);

                BxAssert.ArgNotNull(tempChild, "An child was null");

                if (!ExecutionDesktopController.RenderActivity(tempChild.C_OID, _renderState))
                    continue;

                NavigationItem navItem = this.CreateNavigationItem(tempChild, panel, indent, showToolTip, ref vPos);

                // Items are placed by absolute Location inside the panel, so the order they are
                // added does not affect where they appear.
                panel.Controls.Add(navItem);

                if (this._showAllSubNodesBelow)
                {
                    System.Collections.SortedList subChildren = ActivityDSF.GetSortedChilds(tempChild);

                    // Each nesting level indents by 12 pixels, for example 0, 12, 24; vPos is
                    // passed by reference so deeper items continue below their parent.
                    RenderChildCollapsibleBar(panel, subChildren, ref vPos, indent + ItemIndent);
                }
            }
        }

        /// <summary>
        /// Initializes a navigation item.
        /// </summary>
        /// <param name="activity">The data row of the activity.</param>
        /// <param name="panel">The panel hosting the navigation item.</param>
        /// <param name="indent">The indentation.</param>
        /// <param name="y">The current y position.</param>
        /// <returns>Navigation item.</returns>
        private NavigationItem CreateNavigationItem(DSWorkflow.CActivity activity, CollapsiblePanel panel, int indent, bool showToolTip, ref int y)
        {
            NavigationItem itm;
            itm = new NavigationItem(activity.C_OID, activity.mName, activity.mIcon, "WF");

            if (string.IsNullOrEmpty(activity.mIcon))
                itm.Icon = _defaultImage;

            // Width example: on a 200-wide panel at indent 12, the item is placed at x=13 and is
            // 200 - 2 - 12 = 186 wide, leaving 1 pixel at each edge.
            itm.Location = new Point(HorizontalSpacing + indent, y);
            itm.Width = panel.Width - 2 * HorizontalSpacing - indent;
            // Anchoring left and right lets the item stretch with the panel after this initial
            // width is set.
            itm.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            // Runs before the event handlers are attached, so setting the state cannot raise
            // BeforeSelect on this bar.
            SetNavigationItemState(itm, activity);

            itm.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.navigationItem_BeforeSelect);
            itm.RightClicked += new System.Windows.Forms.MouseEventHandler(this.navigationItem_RightClicked);
            // Uses the height the item has once it is built, so the next item starts 4 pixels
            // below this one.
            y += itm.Height + VerticalSpacing;

            if (showToolTip)
                itm.ToolTipText = activity.mComment;

            return itm;
        }

        /// <summary>
        /// Function to set the item state to enabled or disabled (cannot run) and its decoration.
        /// </summary>
        /// <param name="itm"></param>
        /// <param name="activity"></param>
        private void SetNavigationItemState(NavigationItem itm, DSWorkflow.CActivity activity)
        {
            // Starts from Enabled each time, because UpdateActivityStatus calls this again on
            // items that may have been disabled earlier.
            itm.ItemStatus = ItemStatus.Enabled;

            if (ConnectionType == BFConnectionType.Offline)
            {
                // In remote mode dont allow the running of activities not checked out for the user.
                if (!ActivityDSF.IsCheckedOut(activity))
                    itm.ItemStatus = ItemStatus.Disabled;
            }
            else
            {
                string error;
                ExecutionErrorTypeEnum errorType;
                // Activities in the INSTALL state skip the CanStart check and stay enabled in
                // non-remote mode.
                if (activity.mExecutionState != (int)ExecutionStateEnum.NotStarted)
                {
                    if (!ExecuteDSF.CanStart(activity, UserInfo.UserName, null, false, false, out error, out errorType))
                    {
                        itm.ItemStatus = ItemStatus.Disabled;
                    }
                }
            }

            // Decoration is reset first, so any state outside the four cases shows no badge.
            itm.ItemDecoration = ItemDecoration.None;

            switch ((ExecutionStateEnum)activity.mExecutionState)
            {
                case ExecutionStateEnum.NotStarted:
                    itm.ItemDecoration = ItemDecoration.None;
                    break;
                case ExecutionStateEnum.Suspended:
                    itm.ItemDecoration = ItemDecoration.None;
                    break;
                case ExecutionStateEnum.Completed:
                    itm.ItemDecoration = ItemDecoration.Completed;
                    break;
                case ExecutionStateEnum.Started:
                    itm.ItemDecoration = ItemDecoration.Edit;
                    break;
            }
        }

        private IUserInfo UserInfo
        {
            get { return _userInfo; }
        }
    }
}
