/*
 * Keeps the grid bound to a DataView over the controller's activity table and turns the tool's
 * settings into that view's row filter, sort and table style. EnterTool builds the view, binds the
 * grid and reads stored preferences; AfterLeave saves the preferences and unbinds the grid.
 * Setting ActivityRowFilter, ActivitySet or ActivitySort after the view exists rebuilds the filter
 * or sort at once; before EnterTool the value is only stored. CreateShortcutsAndConfigureTool
 * builds the command shortcuts and shows or hides the matching context menu entries. The shortcuts
 * and the menu handlers call the same command methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    /// <summary>
    /// The list state of the activity list tool: its controller, the bound view of the
    /// controller's activities with its filter and sort, the commands (shortcuts and context menu
    /// entries) and the grid and menu handlers that run them.
    /// </summary>
    public partial class ActivityListTool
    {
        /// <summary>
        /// App setting key; when its value is non-empty, the split, merge, enclosure and move
        /// commands are offered.
        /// </summary>
        public const string SplitMergeBehaviourCLRTypeKey = "SplitMergeBehaviourCLRType";
        public const string DefaultWorklistColumnsKey = "DefaultWorklistColumns";
        private const string IconColumnHeaderKey = "Icon";
        /// <summary>
        /// The names that unused table styles keep, so that none of them collides with the mapping
        /// of the style in use.
        /// </summary>
        private const string ProcessOverviewTableStyleName = "tableStyleProcessOverview";
        private const string ReassignTableStyleName = "tableStyleReassign";
        private const string SearchActivitiesTableStyleName = "tableStyleSearchActivities";

        /// <summary>
        /// Created on the first read of Controller; assigning a controller of another type sets it
        /// to null.
        /// </summary>
        private PMActivityListController _ctrl;
        /// <summary>
        /// Null until EnterTool; the filter and sort setters and the selection properties check for
        /// that.
        /// </summary>
        private DataView _activityDataView;
        /// <summary>
        /// Must match one of the names from StyleName; any other value leaves no style mapped to
        /// the activity table.
        /// </summary>
        private string _tableStyleName = "tableStyleWorklist";
        private WorkflowModeEnum _worklistmode = WorkflowModeEnum.None;
        /// <summary>
        /// These defaults give an unfiltered, unsorted view of all activities.
        /// </summary>
        private ActivityFilterEnum _activityRowFilter = ActivityFilterEnum.AllActivities;
        private ActivitySetEnum _activitySet = ActivitySetEnum.AllActivities;
        private ActivitySortEnum _activitySort = ActivitySortEnum.None;
        /// <summary>
        /// Read only when ActivitySet is SpecifiedActivity, as the C_OID value the filter matches.
        /// </summary>
        private Guid _specifiedActivityId = Guid.Empty;
        private bool _ignoreDoubleClick;
        private bool _disableMultiSelect;
        private bool _specifyActivityToReassignRoles;
        private bool _initializing = true;
        /// <summary>
        /// An extra filter clause added as a bracketed term; an empty string adds nothing.
        /// </summary>
        private string _activityTemplateNameFilter = string.Empty;
        private List<DataGridColumnStyle> _defaultColumnStyles;
        /// <summary>
        /// The column styles of the active table style, rebuilt by ApplyTableStyle whenever a
        /// matching style is found.
        /// </summary>
        private List<DataGridColumnStyle> _allColumnStyles;

        /// <summary>
        /// Default captions; a non-empty name passed to CreateShortcutsAndConfigureTool replaces
        /// the reassign captions, and the ampersand marks the access key.
        /// </summary>
        private string _reassignActivitiesName = "Reassign &Activities";
        private ReassignActivitiesOptionEnum _reassignActivitiesOption = ReassignActivitiesOptionEnum.UseReassignActivitiesTool;
        private string _reassignRolesName = "Reassign Roles";
        private RoleMappingOptionEnum _roleMappingOption = RoleMappingOptionEnum.ShowAllRoles;
        private string _reassignJobResponsibilityName = "Reassign &Job Responsibility";
        private string _completeProcessName = "&Complete Job";
        private string _terminateProcessName = "&Terminate Job";
        private string _projectInfoNameText = "Job";

        /// <summary>
        /// Each shortcut stays null while its command is hidden, so code that uses one must check
        /// for null first, as the double-click handler does.
        /// </summary>
        private NavigationItem _shortcutOpen;
        private NavigationItem _shortcutProcessOverview;
        private NavigationItem _shortcutEditComment;
        private NavigationItem _shortcutReassign;
        private NavigationItem _shortcutReassignRoles;
        private NavigationItem _shortcutReassignProcessResponsibility;
        private NavigationItem _shortcutChangeDueDate;
        private NavigationItem _shortcutComplete;
        private NavigationItem _shortcutTerminate;
        private NavigationItem _shortcutEditOnHold;
        private NavigationItem _shortcutDelete;
        private NavigationItem _shortcutSplit;
        private NavigationItem _shortcutMerge;
        private NavigationItem _shortcutEnclosure;
        private NavigationItem _shortcutMove;
        private NavigationItem _shortcutConfigureColumns;

        /// <summary>Occurs when a row header of the grid is clicked.</summary>
        public event EventHandler RowHeaderClick;

        /// <summary>Occurs when the jobs shown must be read again.</summary>
        public event EventHandler RefreshData;

        #region Controller and data

        public override IController Controller
        {
            get
            {
                // Created lazily, so EnterTool always has a controller to cast.
                if (_ctrl == null)
                    _ctrl = new PMActivityListController();
                return _ctrl;
            }
            // Because of the as cast, a controller of another type clears the field, and the next
            // read creates a new default controller.
            set { _ctrl = value as PMActivityListController; }
        }

        /// <summary>
        /// Binds the grid to a view of the controller's activities, filtered and sorted as set.
        /// </summary>
        public override void EnterTool()
        {
            base.EnterTool();
            _initializing = true;
            PMActivityListController ctrl = (PMActivityListController)Controller;
            // Shortcuts built before EnterTool keep the default text Job in the details caption,
            // since they read this field when they are made.
            _projectInfoNameText = Config.ResolveProjectInfoNameText(ctrl.ToolContext);
            // A new view is made each time the tool is entered; the two flags below stop the grid
            // from adding or deleting rows through it.
            _activityDataView = new DataView(ctrl.WorkflowDataSet.CActivityTable);
            _activityDataView.AllowNew = false;
            _activityDataView.AllowDelete = false;
            // Filter and sort are set before binding, so the grid first sees the view already
            // filtered.
            _activityDataView.RowFilter = GetActivityFilter();
            _activityDataView.Sort = SortExpression(_activitySort);
            funDataGrid1.AllowMultiSelect = !_disableMultiSelect;
            funDataGrid1.SetDataBinding(_activityDataView, string.Empty);
            ApplyTableStyle();
            ReadColumnConfigurationPreferences();
            ReadColumnSortPreferences();
            ReadUserInterfacePreferences();
            _initializing = false;
        }

        public override void AfterLeave()
        {
            // Preferences are saved while the grid is still bound, before the binding is removed.
            SaveUserInterfacePreferences();
            // The view field is left as it is, so DataSource still returns the last view after
            // leaving.
            funDataGrid1.SetDataBinding(null, string.Empty);
            base.AfterLeave();
        }

        /// <summary>
        /// The view the grid shows, null before the tool is entered.
        /// </summary>
        [Browsable(false)]
        public DataView DataSource
        {
            get { return _activityDataView; }
        }

        public WorkflowModeEnum Worklistmode
        {
            get { return _worklistmode; }
            set { _worklistmode = value; }
        }

        /// <summary>
        /// The mapping name of the table style the grid uses (tableStyleWorklist,
        /// tableStyleSearchActivities, tableStyleReassign or tableStyleProcessOverview).
        /// </summary>
        public string TableStyleName
        {
            get { return _tableStyleName; }
            set
            {
                _tableStyleName = value;
                // Remaps the styles at once, so the grid switches styles while the tool is shown.
                ApplyTableStyle();
            }
        }

        /// <summary>
        /// The table style named by TableStyleName, mapped to the activity list; the others are
        /// unmapped so the grid uses this one.
        /// </summary>
        private DataGridTableStyle ActiveTableStyle
        {
            get
            {
                // Returns the first non-null style whose name equals TableStyleName, or null when
                // none does.
                foreach (DataGridTableStyle style in new DataGridTableStyle[] { tableStyleWorklist, tableStyleSearchActivities, tableStyleReassign, tableStyleProcessOverview })
                {
                    if (style != null && StyleName(style) == _tableStyleName)
                        return style;
                }
                return null;
            }
        }

        /// <summary>
        /// Any style that is not one of the first three gets the process overview name.
        /// </summary>
        private string StyleName(DataGridTableStyle style)
        {
            if (style == tableStyleWorklist) return "tableStyleWorklist";
            if (style == tableStyleSearchActivities) return SearchActivitiesTableStyleName;
            if (style == tableStyleReassign) return ReassignTableStyleName;
            return ProcessOverviewTableStyleName;
        }

        private void ApplyTableStyle()
        {
            // The styles not in use keep their own names, so no two share a mapping name; the
            // one in use is mapped to the activity table afterwards.
            DataGridTableStyle active = ActiveTableStyle;
            foreach (DataGridTableStyle style in new DataGridTableStyle[] { tableStyleWorklist, tableStyleSearchActivities, tableStyleReassign, tableStyleProcessOverview })
            {
                if (style != null && style != active)
                    style.MappingName = StyleName(style);
            }
            if (active != null)
                active.MappingName = "CActivity";
            if (active != null)
            {
                // When no style matches, the previous column list is kept.
                _allColumnStyles = new List<DataGridColumnStyle>();
                foreach (DataGridColumnStyle columnStyle in active.GridColumnStyles)
                    _allColumnStyles.Add(columnStyle);
            }
        }

        public ActivityFilterEnum ActivityRowFilter
        {
            get { return _activityRowFilter; }
            set
            {
                _activityRowFilter = value;
                // Before EnterTool only the field changes; EnterTool applies it later.
                if (_activityDataView != null)
                    _activityDataView.RowFilter = GetActivityFilter();
            }
        }

        public ActivitySetEnum ActivitySet
        {
            get { return _activitySet; }
            set
            {
                _activitySet = value;
                if (_activityDataView != null)
                    _activityDataView.RowFilter = GetActivityFilter();
            }
        }

        public ActivitySortEnum ActivitySort
        {
            get { return _activitySort; }
            set
            {
                _activitySort = value;
                // The empty expression returned for None clears any sort.
                if (_activityDataView != null)
                    _activityDataView.Sort = SortExpression(value);
            }
        }

        public Guid SpecifiedActivityId
        {
            get { return _specifiedActivityId; }
            set { _specifiedActivityId = value; }
        }

        public bool IgnoreDoubleClick
        {
            get { return _ignoreDoubleClick; }
            set { _ignoreDoubleClick = value; }
        }

        public bool DisableMultiSelect
        {
            get { return _disableMultiSelect; }
            set
            {
                _disableMultiSelect = value;
                // The grid is updated at once, and the stored value is used again by EnterTool.
                funDataGrid1.AllowMultiSelect = !value;
            }
        }

        /// <summary>
        /// When set, role reassignment works on the selected activity instead of the whole job.
        /// </summary>
        public bool SpecifyActivityToReassignRoles
        {
            get { return _specifyActivityToReassignRoles; }
            set { _specifyActivityToReassignRoles = value; }
        }

        /// <summary>The context menu with the list commands.</summary>
        [Browsable(false)]
        public ContextMenu ToolMenu
        {
            get { return contextMenu1; }
        }

        private CurrencyManager ActivityCurrencyManager
        {
            get
            {
                if (_activityDataView == null)
                    return null;
                // The grid's selection is read through this CurrencyManager, which BindingContext
                // returns for the view and an empty data member.
                return (CurrencyManager)BindingContext[_activityDataView, string.Empty];
            }
        }

        /// <summary>
        /// The activity of the grid's current row, null when the list is empty.
        /// </summary>
        [Browsable(false)]
        public DSWorkflow.CActivity SelectedActivity
        {
            get
            {
                CurrencyManager manager = ActivityCurrencyManager;
                // An empty view or no current position gives null rather than an exception.
                if (manager == null || manager.Count == 0 || manager.Position < 0)
                    return null;
                DataRowView rowView = manager.Current as DataRowView;
                // Also null when the current row is not a CActivity row.
                return rowView == null ? null : rowView.Row as DSWorkflow.CActivity;
            }
        }

        /// <summary>
        /// The activities of the selected rows.
        /// </summary>
        [Browsable(false)]
        public DSWorkflow.CActivity[] SelectedActivities
        {
            // A null from GetSelectedActivitiesFromView becomes an empty array, so callers can
            // test Length without a null check.
            get { return GetSelectedActivitiesFromView ?? new DSWorkflow.CActivity[0]; }
        }

        public void SaveUserInterfacePreferences()
        {
            SaveColumnConfigurationPreferences();
            SaveColumnSortPreferences();
        }

        #endregion

        #region Filter and sort

        /// <summary>
        /// The row filter of the view: the activity kind, the activity set and the job filter,
        /// joined with AND.
        /// </summary>
        private string GetActivityFilter()
        {
            // Example: MandatoryActivities with SelectedActivities and no template filter gives
            // "mIsMandatory = true AND" followed by the selected-column term. AllActivities with
            // AllActivities gives an empty string, which shows every row.
            List<string> parts = new List<string>();
            if (_activityRowFilter == ActivityFilterEnum.MandatoryActivities)
                parts.Add("mIsMandatory = true");
            else if (_activityRowFilter == ActivityFilterEnum.Tasks)
                parts.Add("mCanHaveWorkItem = true");

            if (_activitySet == ActivitySetEnum.SpecifiedActivity)
                parts.Add(string.Format("C_OID = '{0}'", _specifiedActivityId));
            else if (_activitySet == ActivitySetEnum.SelectedActivities && _ctrl != null
                && _ctrl.WorkflowDataSet.CActivityTable.Columns.Contains(PMActivityListController.SelectedColumnName))
                parts.Add(PMActivityListController.SelectedColumnName + " = true");

            if (_activityTemplateNameFilter.Length > 0)
                parts.Add("(" + _activityTemplateNameFilter + ")");

            return string.Join(" AND ", parts.ToArray());
        }

        private static string SortExpression(ActivitySortEnum sort)
        {
            switch (sort)
            {
                case ActivitySortEnum.Order: return "mOrder";
                case ActivitySortEnum.Name: return "mName";
                case ActivitySortEnum.ProjectId: return PMActivityListController.ProjectInfoIdColumnName;
                case ActivitySortEnum.ProjectName: return PMActivityListController.ProjectInfoNameColumnName;
                case ActivitySortEnum.Responsible: return "mResponsibleName";
                case ActivitySortEnum.DueDate: return "mDueDate";
                // None and any other value give an empty sort.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// True when the activity set holds at least one activity; for a specified activity that
        /// activity is returned.
        /// </summary>
        private bool CheckActivitiesInActivitySet(ActivitySetEnum activitySet, out DSWorkflow.CActivity specified)
        {
            specified = null;
            switch (activitySet)
            {
                case ActivitySetEnum.SpecifiedActivity:
                    // Looks the activity up in the whole table, not in the filtered view; _ctrl
                    // must already be set, since it is used directly.
                    specified = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(_specifiedActivityId);
                    return specified != null;
                case ActivitySetEnum.SelectedActivities:
                    // Uses the controller's own selection, not the grid's selected rows.
                    return _ctrl.SelectedActivities.Length > 0;
                default:
                    // Any other set counts the rows of the filtered view, and is false before the
                    // view exists.
                    return _activityDataView != null && _activityDataView.Count > 0;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Builds the list commands as shortcuts (and shows the matching context menu entries).
        /// A null or empty name leaves its reassign command out.
        /// </summary>
        public NavigationItem[] CreateShortcutsAndConfigureTool(string reassignActivitiesName, ReassignActivitiesOptionEnum reassignActivitiesOption,
            string reassignRolesName, RoleMappingOptionEnum roleMappingOption, string reassignJobResponsibilityName,
            bool showCompleteProcess, bool showChangeDueDate, bool showEditComment, bool showTerminateProcess,
            bool showDeleteJob, bool showEditOnHold, bool showReassignTasks, bool hideReassignment)
        {
            // The options are stored for the reassign commands that run later.
            _reassignActivitiesOption = reassignActivitiesOption;
            _roleMappingOption = roleMappingOption;
            List<NavigationItem> items = new List<NavigationItem>();

            // Open and Details are always shown.
            _shortcutOpen = AddShortcut(items, "&Open", "Open,BRIXIcons", delegate { OpenExecutionWindow(); }, menuItemOpen, true);
            _shortcutProcessOverview = AddShortcut(items, _projectInfoNameText + " &Details", "Details,BRIXIcons", delegate { OpenProcessOverview(); }, menuItemDetails, true);
            _shortcutEditComment = AddShortcut(items, "Edit &Comment", "Annotated,BRIXIcons", _shortcutEditComment_BeforeSelect, menuItemEditComment, showEditComment);

            bool reassign = !hideReassignment;
            // A non-empty name replaces the caption. The reassign command is shown only when a
            // name was passed and reassignment is not hidden.
            _reassignActivitiesName = string.IsNullOrEmpty(reassignActivitiesName) ? _reassignActivitiesName : reassignActivitiesName;
            _shortcutReassign = AddShortcut(items, _reassignActivitiesName, "SendJob,BRIXIcons", delegate { ReassignActivities(); }, menuItemReassign,
                reassign && !string.IsNullOrEmpty(reassignActivitiesName));
            if (!string.IsNullOrEmpty(reassignRolesName)) _reassignRolesName = reassignRolesName;
            // Role reassignment also needs a role mapping option other than None.
            _shortcutReassignRoles = AddShortcut(items, _reassignRolesName, "SendJob,BRIXIcons", delegate { ReassignRoles(); }, menuItemReassignRoles,
                reassign && !string.IsNullOrEmpty(reassignRolesName) && roleMappingOption != RoleMappingOptionEnum.None);
            if (!string.IsNullOrEmpty(reassignJobResponsibilityName)) _reassignJobResponsibilityName = reassignJobResponsibilityName;
            _shortcutReassignProcessResponsibility = AddShortcut(items, _reassignJobResponsibilityName, "SendJob,BRIXIcons", delegate { ReassignProcessResponsibility(); }, menuItemReassignJobResponsibility,
                reassign && !string.IsNullOrEmpty(reassignJobResponsibilityName));
            // The due-date, complete and terminate commands work on the SelectedActivities set,
            // the same set their menu handlers pass.
            _shortcutChangeDueDate = AddShortcut(items, "Change D&ue-Date", "Annotated,BRIXIcons", delegate { ChangeDueDate(ActivitySetEnum.SelectedActivities); }, menuItemDueDate, showChangeDueDate);
            _shortcutComplete = AddShortcut(items, _completeProcessName, "Completed,BRIXIcons", delegate { CompleteProcess(ActivitySetEnum.SelectedActivities); }, menuItemComplete, showCompleteProcess);
            _shortcutTerminate = AddShortcut(items, _terminateProcessName, "Terminated,BRIXIcons", delegate { TerminateProcess(ActivitySetEnum.SelectedActivities); }, menuItemTerminate, showTerminateProcess);
            _shortcutEditOnHold = AddShortcut(items, "Edit On &Hold", "Annotated,BRIXIcons", delegate { EditOnHold(); }, menuItemEditOnHold, showEditOnHold);
            _shortcutDelete = AddShortcut(items, "De&lete Job", "Delete,BRIXIcons", delegate { DeleteJob(); }, menuItemDeleteJob, showDeleteJob);

            // Example: a missing or empty setting makes operations false, which hides all four
            // commands and the menu separator.
            bool operations = BxContext.GetStringValueFromAppSettings(SplitMergeBehaviourCLRTypeKey, string.Empty).Length > 0;
            _shortcutSplit = AddShortcut(items, "&Split Job", "Split,BRIXIcons", delegate { SplitProcess(); }, menuItemSplit, operations);
            _shortcutMerge = AddShortcut(items, "&Merge Jobs", "Merge,BRIXIcons", delegate { MergeProcesses(); }, menuItemMerge, operations);
            _shortcutEnclosure = AddShortcut(items, "Set &Enclosure Date", "Annotated,BRIXIcons", delegate { SetEnclosureReceiveDate(); }, menuItemEnclosure, operations);
            _shortcutMove = AddShortcut(items, "Mo&ve Job", "Move,BRIXIcons", delegate { MoveProcess(); }, menuItemMove, operations);
            menuItemSeperator.Visible = operations;

            // Hidden commands add nothing, so the array holds only the shown commands, in the
            // order above.
            return items.ToArray();
        }

        /// <summary>
        /// A shown command gets a shortcut whose selection runs it; its menu entry is shown with it.
        /// </summary>
        private static NavigationItem AddShortcut(List<NavigationItem> items, string name, string iconKey, CancelEventHandler run, MenuItem menuItem, bool show)
        {
            // The menu entry follows the show flag even when no shortcut is made.
            if (menuItem != null)
                menuItem.Visible = show;
            if (!show)
                return null;
            NavigationItem item = NavigationItem.CreateMenuItem(name, null);
            item.IconKey = iconKey;
            item.ShowIcon = true;
            // The command runs when the shortcut is selected, through its BeforeSelect event.
            item.BeforeSelect += run;
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Sets the on-hold flag and note of the selected jobs; a value the dialog leaves open
        /// keeps each job's own.
        /// </summary>
        private void EditOnHold()
        {
            // Nothing happens when no row is selected.
            DSWorkflow.CActivity[] activities = SelectedActivities;
            if (activities.Length == 0)
                return;

            // The first job's values seed the dialog, and the flags set below tell it which values
            // vary among the selected jobs.
            DSWorkflow.CProjectInfo first = activities[0].rCProjectInfo;
            EditOnHoldTool tool = new EditOnHoldTool();
            tool.OnHold = first.mOnHold;
            tool.OnHoldNote = first.mOnHoldNote;
            foreach (DSWorkflow.CActivity activity in activities)
            {
                // The OR assignment keeps a flag set once any job differs from the first.
                tool.OnHoldDiffers |= activity.rCProjectInfo.mOnHold != first.mOnHold;
                tool.OnHoldNoteDiffers |= activity.rCProjectInfo.mOnHoldNote != first.mOnHoldNote;
            }

            ToolForm form = new ToolForm(Controller.DesktopController);
            form.SetToolChild(tool, new ContextPropertyCollection(), null);
            form.ShowButtons = true;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = "Edit On Hold";
            if (form.ShowDialog(TopLevelControl) == DialogResult.OK)
            {
                // Each activity's job is updated, so a job with several selected activities is
                // updated once for each of them.
                foreach (DSWorkflow.CActivity activity in activities)
                {
                    DSWorkflow.CProjectInfo info = activity.rCProjectInfo;
                    _ctrl.UpdateProjectInfoOnHold(info, tool.OnHold ?? info.mOnHold, tool.OnHoldNote ?? info.mOnHoldNote);
                }
                // Listeners are asked to read the jobs again only after OK.
                if (RefreshData != null)
                    RefreshData(this, EventArgs.Empty);
            }
            // The form is disposed after both OK and Cancel.
            form.Dispose();
        }

        #endregion

        #region Grid and menu handlers

        private void funDataGrid1_FunDoubleClicked(object sender, EventArgs e)
        {
            // A double-click opens the activity only when double-clicks are not ignored and the
            // Open shortcut exists and is enabled.
            if (!_ignoreDoubleClick && _shortcutOpen != null && _shortcutOpen.Enabled)
                OpenExecutionWindow();
        }

        private void funDataGrid1_FunRowHeaderClicked(object sender, EventArgs e)
        {
            if (RowHeaderClick != null)
                RowHeaderClick(this, e);
        }

        /// <summary>
        /// Each menu entry calls the same method as its shortcut, with the same activity set.
        /// </summary>
        private void menuItemOpen_Click(object sender, EventArgs e) { OpenExecutionWindow(); }
        private void menuItemDetails_Click(object sender, EventArgs e) { OpenProcessOverview(); }
        private void menuItemReassign_Click(object sender, EventArgs e) { ReassignActivities(); }
        private void menuItemReassignRoles_Click(object sender, EventArgs e) { ReassignRoles(); }
        private void menuItemReassignJobResponsibility_Click(object sender, EventArgs e) { ReassignProcessResponsibility(); }
        private void menuItemDueDate_Click(object sender, EventArgs e) { ChangeDueDate(ActivitySetEnum.SelectedActivities); }
        private void menuItemComplete_Click(object sender, EventArgs e) { CompleteProcess(ActivitySetEnum.SelectedActivities); }
        private void menuItemTerminate_Click(object sender, EventArgs e) { TerminateProcess(ActivitySetEnum.SelectedActivities); }
        private void menuItemSplit_Click(object sender, EventArgs e) { SplitProcess(); }
        private void menuItemMerge_Click(object sender, EventArgs e) { MergeProcesses(); }
        private void menuItemEnclosure_Click(object sender, EventArgs e) { SetEnclosureReceiveDate(); }
        private void menuItemMove_Click(object sender, EventArgs e) { MoveProcess(); }
        private void menuItemDeleteJob_Click(object sender, EventArgs e) { DeleteJob(); }
        private void menuItemEditOnHold_Click(object sender, EventArgs e) { EditOnHold(); }

        #endregion
    }
}
