/*
 * Provides a Windows Forms control for searching workflow activities: a criteria pane on top, a
 * hit line below it, the activity list filling the middle and a details pane for the selected
 * activity at the bottom. A search request comes from the criteria control, the Search menu item
 * or a predefined search run in EnterTool, and goes through PMActivityListController; the list
 * grid is then rebuilt, the hit count refreshed and the first row selected. EnterTool must run
 * before searching, because it shares the BindingContext, builds the shortcut items and links the
 * details pane to the list's DataView. The _loadingData flag stops selection handling while a
 * search is loading, and pending detail edits are saved through SaveProjectInfo before searches,
 * selection changes, leaving and list operations.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using DXA = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Licensing;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class SearchActivitiesTool : CtrlToolBase
    {

        /// <summary>
        /// Created lazily by the Controller getter. The setter uses an "as" cast, so assigning any
        /// other controller type stores null and the next get creates a fresh
        /// PMActivityListController.
        /// </summary>
        private PMActivityListController _ctrl = null;

        /// <summary>
        /// Stays null until EnterTool calls CreateShortcutsAndConfigureTool, so Shortcuts returns
        /// null before the tool is entered.
        /// </summary>
        private NavigationItem[] _navigationItems = null;

        /// <summary>
        /// Exists only while offline admin operations are shown; DisableEnableMenus checks it for
        /// null before enabling it.
        /// </summary>
        private NavigationItem _shortcutForceDiscard;

        #region design

        #region Windows Form Designer generated code

        private SearchCriteriaCtrl searchCriteriaCtrl1;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private IContainer components;

        /// <summary>
        /// One context menu is shared by the criteria pane, the result panel, the list and the
        /// details pane. Its MergeOrder values of 20 to 23 decide where these entries fall among
        /// the list tool's own menu items when CreateContextMenu merges them. Docking is applied in
        /// reverse order of Controls.Add, so the criteria control takes the top first, the result
        /// panel docks below it, the details pane takes the bottom with the splitter above it, and
        /// the list fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemForceDiscard = new System.Windows.Forms.MenuItem();
            this.separatorForceDiscard = new System.Windows.Forms.MenuItem();
            this.menuItemSearch = new System.Windows.Forms.MenuItem();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.panelResult = new System.Windows.Forms.Panel();
            this.lblResultString = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblHits = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.activityListTool1 = new ActivityListTool();
            this.activityInfoTool1 = new ActivityInfoTool();
            this.searchCriteriaCtrl1 = new SearchCriteriaCtrl();
            this.panelResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItemForceDiscard,
            this.separatorForceDiscard,
            this.menuItemSearch});
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.MergeOrder = 20;
            this.menuItem2.Text = "-";
            // 
            // menuItemForceDiscard
            // 
            this.menuItemForceDiscard.Index = 1;
            this.menuItemForceDiscard.MergeOrder = 21;
            this.menuItemForceDiscard.Text = "Di&scard Offline Changes...";
            this.menuItemForceDiscard.Click += new System.EventHandler(this.menuItemForceDiscard_Click);
            // 
            // separatorForceDiscard
            // 
            this.separatorForceDiscard.Index = 2;
            this.separatorForceDiscard.MergeOrder = 22;
            this.separatorForceDiscard.Text = "-";
            // 
            // menuItemSearch
            // 
            this.menuItemSearch.Index = 3;
            this.menuItemSearch.MergeOrder = 23;
            this.menuItemSearch.ShowShortcut = false;
            this.menuItemSearch.Text = "&Search";
            this.menuItemSearch.Click += new System.EventHandler(this.menuItemSearch_Click);
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // panelResult
            // 
            this.panelResult.ContextMenu = this.contextMenu1;
            this.panelResult.Controls.Add(this.lblResultString);
            this.panelResult.Controls.Add(this.label1);
            this.panelResult.Controls.Add(this.lblHits);
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelResult.Location = new System.Drawing.Point(0, 80);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new System.Drawing.Size(664, 48);
            this.panelResult.TabIndex = 1;
            // 
            // lblResultString
            // 
            this.lblResultString.AcceptsTab = true;
            this.lblResultString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResultString.BackColor = System.Drawing.SystemColors.Window;
            this.lblResultString.ContextMenu = this.contextMenu1;
            this.lblResultString.Location = new System.Drawing.Point(8, 0);
            this.lblResultString.Multiline = true;
            this.lblResultString.Name = "lblResultString";
            this.lblResultString.ReadOnly = true;
            this.lblResultString.Size = new System.Drawing.Size(560, 32);
            this.lblResultString.TabIndex = 0;
            this.lblResultString.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.label1.Location = new System.Drawing.Point(0, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(360, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "(Use Shift-Click/ Ctrl-Click  in grey column to multi-select)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHits
            // 
            this.lblHits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHits.Location = new System.Drawing.Point(572, 2);
            this.lblHits.Name = "lblHits";
            this.lblHits.Size = new System.Drawing.Size(88, 23);
            this.lblHits.TabIndex = 1;
            this.lblHits.Tag = "h3";
            this.lblHits.Text = "(0  hits)";
            this.lblHits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.White;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 234);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(664, 5);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // activityListTool1
            // 
            this.activityListTool1.ActivityRowFilter = ActivityListTool.ActivityFilterEnum.AllActivities;
            this.activityListTool1.BackColor = System.Drawing.Color.White;
            this.activityListTool1.ContextMenu = this.contextMenu1;
            this.activityListTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityListTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityListTool1.ForeColor = System.Drawing.Color.Black;
            this.activityListTool1.Location = new System.Drawing.Point(0, 128);
            this.activityListTool1.Name = "activityListTool1";
            this.activityListTool1.Size = new System.Drawing.Size(664, 106);
            this.activityListTool1.SpecifiedActivityId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.activityListTool1.TabIndex = 1;
            this.activityListTool1.TableStyleName = "tableStyleWorklist";
            this.activityListTool1.Worklistmode = WorkflowModeEnum.None;
            // 
            // activityInfoTool1
            // 
            this.activityInfoTool1.BackColor = System.Drawing.Color.White;
            this.activityInfoTool1.ContextMenu = this.contextMenu1;
            this.activityInfoTool1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.activityInfoTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityInfoTool1.ForeColor = System.Drawing.Color.Black;
            this.activityInfoTool1.HeaderText = "Details Selected ";
            this.activityInfoTool1.Location = new System.Drawing.Point(0, 239);
            this.activityInfoTool1.MasterDataView = null;
            this.activityInfoTool1.Name = "activityInfoTool1";
            this.activityInfoTool1.SaveOnLeave = true;
            this.activityInfoTool1.Size = new System.Drawing.Size(664, 225);
            this.activityInfoTool1.TabIndex = 2;
            // 
            // searchCriteriaCtrl1
            // 
            this.searchCriteriaCtrl1.BackColor = System.Drawing.Color.White;
            this.searchCriteriaCtrl1.ContextMenu = this.contextMenu1;
            this.searchCriteriaCtrl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchCriteriaCtrl1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.searchCriteriaCtrl1.ForeColor = System.Drawing.Color.Black;
            this.searchCriteriaCtrl1.Location = new System.Drawing.Point(0, 0);
            this.searchCriteriaCtrl1.Name = "searchCriteriaCtrl1";
            this.searchCriteriaCtrl1.Size = new System.Drawing.Size(664, 80);
            this.searchCriteriaCtrl1.TabIndex = 0;
            // 
            // SearchActivitiesTool
            // 
            this.Controls.Add(this.activityListTool1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.activityInfoTool1);
            this.Controls.Add(this.panelResult);
            this.Controls.Add(this.searchCriteriaCtrl1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "SearchActivitiesTool";
            this.Size = new System.Drawing.Size(664, 464);
            this.panelResult.ResumeLayout(false);
            this.panelResult.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion design

        #region code

        /// <summary>
        /// Event wiring has to follow InitializeComponent, because the child controls do not exist
        /// before it runs. Reading Controller.ToolContext here already creates the default
        /// controller.
        /// </summary>
        public SearchActivitiesTool()
        {
            InitializeComponent();

            searchCriteriaCtrl1.SearchActivities += new EventHandler(searchCriteriaCtrl1_SearchActivities);
            activityListTool1.SelectionChanged += new EventHandler(activityListTool1_SelectionChanged);
            activityListTool1.RowHeaderClick += new EventHandler(activityListTool1_RowHeaderClick);

            // Replaces the "tableStyleWorklist" style set in the designer code, so the grid uses
            // the search layout from the start.
            activityListTool1.TableStyleName = PMActivityListController.TableStyleLayoutEnum.tableStyleSearchActivities.ToString();

            CreateContextMenu();

            string projectInfoName = Config.ResolveProjectInfoNameText(Controller.ToolContext);
            activityInfoTool1.HeaderText = "Details Selected " + projectInfoName;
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

        public override IController Controller
        {
            get
            {
                if (_ctrl == null) _ctrl = new PMActivityListController();
                return _ctrl;
            }
            set
            {
                _ctrl = value as PMActivityListController;
            }
        }

        /// <summary>
        /// Step order matters here. The list and details panes share this control's BindingContext,
        /// so ActivityCurrencyManager reads the same position and count as the grid. Shortcuts are
        /// built before DisableEnableMenus because that method reads _shortcutForceDiscard.
        /// ConfigureTool runs before any predefined search so that SearchCriteriaAsString sees the
        /// final visibility of the criteria control.
        /// </summary>
        public override void EnterTool()
        {
            activityListTool1.BindingContext = BindingContext;
            activityInfoTool1.BindingContext = BindingContext;
            base.EnterTool();
            CreateShortcutsAndConfigureTool();
            DisableEnableMenus();

            activityInfoTool1.MasterDataView = activityListTool1.DataSource;

            ConfigureTool();

            // Requested Predefined search -> perform
            WorkflowModeEnum predefinedSearch = PredefinedSearch;
            if (predefinedSearch != WorkflowModeEnum.None)
            {
                // A predefined search is built from the current user's name and full name. The
                // added AdvancedSearch key makes the result line read "Search result for advanced
                // search: ".
                string fullItemNameField = "VesselID";
                string actor = Controller.DesktopController.UserInfo.UserName;
                string delegates = Controller.DesktopController.UserInfo.FullName;
                ContextPropertyCollection searchCriteria = _ctrl.GetSearchCriteriaPreDefinedSearch(predefinedSearch, fullItemNameField, actor, delegates);
                searchCriteria.Add("AdvancedSearch", new ContextProperty("AdvancedSearch", true));
                SearchActivities(searchCriteria);
            }

            ConfigureDetailsPane();

        }

        /// <summary>
        /// Pending edits in the details pane are saved before the base class decides whether the
        /// tool may be left.
        /// </summary>
        public override bool BeforeLeave()
        {
            activityInfoTool1.SaveProjectInfo();
            return base.BeforeLeave();
        }

        public override NavigationItem[] Shortcuts
        {
            get { return _navigationItems; }
        }

        public override ShortCutVisualisationEnum ShortcutsVisualisation
        {
            get { return ShortCutVisualisationEnum.HorizontalToolBarUsingDropDownMenu; }
        }

        /// <summary>
        /// Most settings come from the tool context or app settings with the defaults shown.
        /// ShowOfflineAdminOperations is read from the context only. The list tool builds the
        /// standard shortcuts, and an "Offline Admin" heading plus a discard item are appended only
        /// when offline admin operations are on. The matching context menu entries are shown or
        /// hidden to agree with the shortcuts.
        /// </summary>
        private void CreateShortcutsAndConfigureTool()
        {

            string reassignActivitiesName = BxContext.GetStringValueFromContextOrAppSettings("ReassignActivitiesName", Controller.ToolContext, "Reassign &Activities");
            ReassignActivitiesOptionEnum reassignActivitiesOption = (ReassignActivitiesOptionEnum)BxContext.GetEnumValueFromContextOrAppSettings("ReassignActivitiesOption", typeof(ReassignActivitiesOptionEnum), Controller.ToolContext, ReassignActivitiesOptionEnum.UseReassignActivitiesTool);
            string reassignRolesName = BxContext.GetStringValueFromContextOrAppSettings("ReassignRolesName", Controller.ToolContext, "Reassign Roles");
            RoleMappingOptionEnum roleMappingOption = (RoleMappingOptionEnum)BxContext.GetEnumValueFromContextOrAppSettings("ReassignRolesOption", typeof(RoleMappingOptionEnum), Controller.ToolContext, RoleMappingOptionEnum.ShowAllRoles);
            string reassignJobResponsibilityName = BxContext.GetStringValueFromContextOrAppSettings("ReassignJobResponsibilityName", Controller.ToolContext, "Reassign &Job Responsibility");
            bool showOfflineAdminOperations = BxContext.GetBoolValueFromContext("ShowOfflineAdminOperations", Controller.ToolContext, false);

            bool showEditComment = BxContext.GetBoolValueFromContextOrAppSettings("ShowEditCommentOperation", Controller.ToolContext, false);
            bool showChangeDueDate = BxContext.GetBoolValueFromContextOrAppSettings("ShowChangeDueDateOperation", Controller.ToolContext, true);
            bool showCompleteProcess = BxContext.GetBoolValueFromContextOrAppSettings("ShowCompleteProcessOperation", Controller.ToolContext, false);
            bool showTerminateProcess = BxContext.GetBoolValueFromContextOrAppSettings("ShowTerminateProcessOperation", Controller.ToolContext, false);
            bool showDeleteJob = BxContext.GetBoolValueFromContextOrAppSettings("ShowDeleteJobOperation", Controller.ToolContext, false);
            bool showEditOnHold = BxContext.GetBoolValueFromContextOrAppSettings("ShowEditOnHoldOperation", Controller.ToolContext, false);

            // The two reserved values are compared case-insensitively, so "use_reassign_roles"
            // also matches, and the job responsibility name is then passed as null to the list
            // tool.
            if (string.Compare(reassignJobResponsibilityName, "USE_REASSIGN_ACTIVITIES", true) == 0 || string.Compare(reassignJobResponsibilityName, "USE_REASSIGN_ROLES", true) == 0)
            {
                reassignJobResponsibilityName = null;
            }
            
            NavigationItem[] shortcuts = activityListTool1.CreateShortcutsAndConfigureTool(reassignActivitiesName, reassignActivitiesOption, reassignRolesName, roleMappingOption, reassignJobResponsibilityName,
                showCompleteProcess, showChangeDueDate, showEditComment, showTerminateProcess, showDeleteJob, showEditOnHold, false, false);
            
            System.Collections.ArrayList nicShortcuts = new System.Collections.ArrayList();
            nicShortcuts.AddRange(shortcuts);

            // Reset on every call so that a discard shortcut built on an earlier entry is not
            // enabled or shown again when the setting has since been turned off.
            _shortcutForceDiscard = null;

            if (showOfflineAdminOperations)
            {
                NavigationItem heading = NavigationItem.CreateMenuItem("Offline Admin", null);
                heading.IconKey = "ImportExport,BRIXIcons";
                heading.ShowIcon = true;
                heading.IsSeparator = true;
                nicShortcuts.Add(heading);

                _shortcutForceDiscard = NavigationItem.CreateMenuItem(@"Di&scard Offline Changes", null);
                _shortcutForceDiscard.IconKey = "Attention bullet,BRIXIcons";
                _shortcutForceDiscard.ShowIcon = true;
                _shortcutForceDiscard.BeforeSelect += new System.ComponentModel.CancelEventHandler(_shortcutForceDiscard_BeforeSelect);
                nicShortcuts.Add(_shortcutForceDiscard);

            }

            separatorForceDiscard.Visible = showOfflineAdminOperations;
            menuItemForceDiscard.Visible = showOfflineAdminOperations;

            _navigationItems = new NavigationItem[nicShortcuts.Count];
            nicShortcuts.CopyTo(_navigationItems);
        }

        /// <summary>
        /// Merges the list tool's menu into the shared context menu, so its operations also appear
        /// when right-clicking the other panes.
        /// </summary>
        private void CreateContextMenu()
        {
            contextMenu1.MergeMenu(activityListTool1.ToolMenu);
        }

        /// <summary>
        /// True while a search is rebuilding the grid; activityListTool1_SelectionChanged returns
        /// at once while it is set.
        /// </summary>
        private bool _loadingData = false;

        /// <summary>
        /// Saves detail edits first, because the search replaces the rows the details pane is bound
        /// to. The flag is cleared before SelectFirstItem so that a SelectionChanged raised by that
        /// call is handled and refreshes the menus and details. The finally block restores the flag
        /// and cursor if the search throws, in which case UpdateIconIndices is not reached.
        /// </summary>
        public void SearchActivities(ContextPropertyCollection searchCriteria)
        {
            activityInfoTool1.SaveProjectInfo();

            PMActivityListController ctrl = Controller as PMActivityListController;
            _loadingData = true;
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            
            try
            {
                ctrl.SearchActivities(searchCriteria);

                lblResultString.Text = SearchCriteriaAsString(searchCriteria);
                SetHits();

                activityListTool1.UpdateGrid(PMActivityListController.TableStyleLayoutEnum.tableStyleSearchActivities.ToString());
                _loadingData = false;
                activityListTool1.SelectFirstItem();
                DisableEnableMenus();
            }
            finally
            {
                _loadingData = false;
                Cursor.Current = previousCursor;
            }
            activityListTool1.UpdateIconIndices(true, true);

        }

        /// <summary>
        /// Returns null when the list has no DataView yet. SetHits dereferences this value, so it
        /// should only be called after a search or filter has bound data.
        /// </summary>
        private CurrencyManager ActivityCurrencyManager
        {
            get {
                DataView activityDataView = activityListTool1.DataSource;
                if (activityDataView == null) return null;
                return (CurrencyManager)BindingContext[activityDataView, ""];
            }
        }

        #region combobox help method


        /// <summary>
        /// Returns an empty string when the criteria pane is hidden. A GeneralSearch key takes
        /// precedence over AdvancedSearch, so criteria holding both give "Search result for general
        /// search: " followed by the criteria control's own text.
        /// </summary>
        private string SearchCriteriaAsString(ContextPropertyCollection searchCriteria)
        {
            if (!searchCriteriaCtrl1.Visible) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Search result for");
            if (searchCriteria.ContainsKey("GeneralSearch"))
                sb.Append(" general search: ");
            else if (searchCriteria.ContainsKey("AdvancedSearch"))
                sb.Append(" advanced search: ");
            else
                sb.Append(": ");
            sb.Append(searchCriteriaCtrl1.SearchCriteriaAsString);
            return sb.ToString();
        }


        #endregion

        /// <summary>
        /// Counts as a single selection only when multi-select is off and a row is selected.
        /// selectedActivities is null with no selection, a one-element array for one row, and the
        /// list tool's array for several rows. The controller derives the allowed operations from
        /// that array.
        /// </summary>
        private void DisableEnableMenus()
        {
            PMActivityListController ctrl = Controller as PMActivityListController;
            bool isEnabled = ctrl.ToolState == ToolStateEnum.ReadWrite && ctrl.IsEnabled;
            bool isMultipleActivitiesSelected = activityListTool1.MultipleActivitiesSelected;
            bool isActivitySelected = false;
            bool isExplorerOffline = ctrl.IsExplorerOffline;
            bool expIsOffline = ctrl.IsOffline;

            DXA.CActivity selectedActivity = null;

            if (isMultipleActivitiesSelected)
            {
                isActivitySelected = false;
            }
            else
            {
                selectedActivity = activityListTool1.SelectedActivity;
                if (selectedActivity != null)
                {
                    isActivitySelected = true;
                }
            }

            DXA.CActivity[] selectedActivities = null;

            if (isMultipleActivitiesSelected)
            {
                selectedActivities = activityListTool1.SelectedActivities;
            }
            else if (isActivitySelected)
            {
                selectedActivities = new DXA.CActivity[1] { selectedActivity };
            }

            EnabledOperations oper = ctrl.GetEnabledOperations(selectedActivities);

            activityListTool1.DisableEnableMenus(isEnabled, isActivitySelected, isMultipleActivitiesSelected, expIsOffline, oper);

            if (_shortcutForceDiscard != null)
            {
                // Because isActivitySelected stays false under multi-select, discarding is enabled
                // only for exactly one selected activity, with the tool read-write and enabled,
                // the controller online and ForceDiscard allowed. The context menu entry follows
                // the shortcut's state.
                _shortcutForceDiscard.Enabled = isEnabled && isActivitySelected != false && !expIsOffline && oper.IsEnabled(PMOfflineController.OperationEnum.ForceDiscard);
                menuItemForceDiscard.Enabled = _shortcutForceDiscard.Enabled;
            }

            searchCriteriaCtrl1.Enabled = isEnabled && !expIsOffline;
            // The details pane can show only one activity, so it is disabled whenever several rows
            // are selected.
            activityInfoTool1.Enabled = isEnabled && !isMultipleActivitiesSelected && !expIsOffline;
        }

        /// <summary>
        /// Sets the row filter and then recounts the hits, so the hit label matches the rows that
        /// remain visible.
        /// </summary>
        private void FilterActivities(ActivityListTool.ActivityFilterEnum activityFilter)
        {
            activityListTool1.ActivityRowFilter = activityFilter;
            SetHits();
        }

        #region tool

        /// <summary>
        /// The details pane is shown only when both the app setting ShowWorklistDetails and the
        /// context or app setting DisplayDetails are true; ShowWorklistDetails=false hides it
        /// whatever DisplayDetails says. Hiding the criteria pane also hides the result line.
        /// </summary>
        private void ConfigureTool()
        {
            _displaySearchControl = BxContext.GetBoolValueFromContextOrAppSettings("DisplaySearchCriteria", _ctrl.ToolContext, true);
            _displayProjectDetailsView = BxContext.GetBoolValueFromAppSettings("ShowWorklistDetails", true);
            _displayProjectDetailsView = _displayProjectDetailsView && BxContext.GetBoolValueFromContextOrAppSettings("DisplayDetails", _ctrl.ToolContext, true);

            searchCriteriaCtrl1.Visible = _displaySearchControl;
            lblResultString.Visible = _displaySearchControl;
        }

        /// <summary>
        /// For example, 12 rows in the bound view give "(12 Hits)".
        /// </summary>
        private void SetHits()
        {
            string hits = "Hits";
            lblHits.Text = string.Format("({0} {1})", ActivityCurrencyManager.Count,  hits);
        }

        /// <summary>
        /// Both default to true until ConfigureTool reads the settings in EnterTool.
        /// </summary>
        private bool _displayProjectDetailsView = true;
        private bool _displaySearchControl = true;

        /// <summary>
        /// Refreshes the details for the current selection, then applies the visibility chosen in
        /// ConfigureTool.
        /// </summary>
        private void ConfigureDetailsPane()
        {
            activityInfoTool1.UpdateView();
            activityInfoTool1.Visible = _displayProjectDetailsView;
        }

        #endregion

        #region in-parameters

        /// <summary>
        /// None means "not set". While the field is None, every get reads the PredefinedSearch
        /// context value again, so explicitly assigning None does not stop a context-configured
        /// search.
        /// </summary>
        private WorkflowModeEnum _predefinedSearch = WorkflowModeEnum.None;
        public WorkflowModeEnum PredefinedSearch
        {
            get
            {
                if (_predefinedSearch == WorkflowModeEnum.None)
                {
                    _predefinedSearch = (WorkflowModeEnum)BxContext.GetEnumValueFromContext("PredefinedSearch", typeof(WorkflowModeEnum), Controller.ToolContext, WorkflowModeEnum.None);
                }
                return _predefinedSearch;
            }
            set
            {
                _predefinedSearch = value;
            }
        }

        #endregion in-parameters

        #region Support for Tearoff

        /// <summary>
        /// Each of the following entry points saves detail edits before the list tool opens a
        /// window or changes the selected activities.
        /// </summary>
        public void OpenExecutionWindow()
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.OpenExecutionWindow();
        }

        public void ProcessDetails()
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.OpenProcessOverview();
        }

        public void ReassignActivities()
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.ReassignActivities();
        }

        public void ChangeDueDate()
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.ChangeDueDate(ActivityListTool.ActivitySetEnum.SelectedActivities);
        }

        #endregion // Support for Tearoff

        /// <summary>
        /// Passes straight through to the list tool; callers get whatever selection the grid
        /// currently holds.
        /// </summary>
        public DXA.CActivity[] SelectedActivities
        {
            get { return activityListTool1.SelectedActivities; }
        }

        /// <summary>
        /// Stored on the list tool, so the value is held by that control.
        /// </summary>
        [Browsable(true), DefaultValue(false), Description("Gets/sets whether to ignore double-click in the activity list.")]
        public bool IgnoreDoubleClick
        {
            get { return activityListTool1.IgnoreDoubleClick; }
            set { activityListTool1.IgnoreDoubleClick = value; }
        }


        #endregion

        #region Events

        /// <summary>
        /// Does the same as menuItemForceDiscard_Click, so the toolbar shortcut and the context
        /// menu open the offline manager in the same way.
        /// </summary>
        private void _shortcutForceDiscard_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.ShowOfflineManager(PMOfflineController.OperationEnum.ForceDiscard);
        }

        #endregion Events

        #region property overide

        /// <summary>
        /// Any assignment clears the multi-select hint label, even when the value set is false.
        /// </summary>
        [Browsable(true), DefaultValue(false), Description("Gets/sets whether multiselect is allowed or not.")]
        public bool DisableMultiSelect
        {
            get { return activityListTool1.DisableMultiSelect; }
            set {
                label1.Text = string.Empty;
                activityListTool1.DisableMultiSelect = value;
            }
        }

        #endregion

        #region Not used

        private void UncheckAll()
        {
            _ctrl.UncheckAll();
        }

        #endregion

        #region design

        #region Windows Form Designer generated controls

        private ActivityListTool activityListTool1;

        private void menuItemForceDiscard_Click(object sender, System.EventArgs e)
        {
            activityInfoTool1.SaveProjectInfo();
            activityListTool1.ShowOfflineManager(PMOfflineController.OperationEnum.ForceDiscard);
        }

        #endregion

        #region Windows Event Handler

        /// <summary>
        /// Raised by the criteria control; its current criteria go through the same path as a
        /// predefined search.
        /// </summary>
        private void searchCriteriaCtrl1_SearchActivities(object sender, System.EventArgs info)
        {
            SearchActivities(searchCriteriaCtrl1.SearchCriteria);
        }

        /// <summary>
        /// Saving before the refresh stores edits made to the previously selected activity before
        /// the details pane shows the new one.
        /// </summary>
        private void activityListTool1_SelectionChanged(object sender, System.EventArgs info)
        {
            if (_loadingData) return;

            activityInfoTool1.SaveProjectInfo();
            DisableEnableMenus();
            ConfigureDetailsPane();
        }

        /// <summary>
        /// Row header clicks change a multi-selection, so the menus are recomputed even though the
        /// details pane is left as it is.
        /// </summary>
        private void activityListTool1_RowHeaderClick(object sender, EventArgs e)
        {
            DisableEnableMenus();
        }

        #endregion

        #endregion design

        /// <summary>
        /// Asks the criteria control to search, which comes back through its SearchActivities event
        /// rather than calling SearchActivities directly.
        /// </summary>
        private void menuItemSearch_Click(object sender, System.EventArgs e)
        {
            searchCriteriaCtrl1.Search();
        }

        private ActivityInfoTool activityInfoTool1;
        private MenuItem menuItemForceDiscard;
        private MenuItem menuItem2;

        private void button1_Click(object sender, EventArgs e)
        {
            activityListTool1.UpdateGrid(PMActivityListController.TableStyleLayoutEnum.tableStyleSearchActivities.ToString());
        }

        private MenuItem separatorForceDiscard;
        private MenuItem menuItemSearch;
        private ContextMenu contextMenu1;
        private Panel panelResult;

        private Label lblHits;
        private TextBox lblResultString;
        private Label label1;
        private Splitter splitter1;

    }
}
