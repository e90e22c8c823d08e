/*
 * Backs a workflow activity-list control: it keeps grid layout and sort choices in registry
 * preferences, sets which commands are available for the current selection, and opens the dialogs
 * that act on selected activities. Preferences go under a registry key of "WF_" plus the worklist
 * mode, with value names that add the table style name for column sets and sort. A column set is
 * taken from saved preferences first, then from the context or app settings, then from the styles
 * already in the grid. Each operation first copies the grid selection into the controller, shows a
 * tool inside a ToolForm, and raises OperationsWereCompleted when the dialog reports a change.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    /// <summary>
    /// Tool for Activity Lists.
    /// </summary>
    public partial class ActivityListTool : CtrlToolBase
    {
        #region Misc Functions

        /// <summary>
        /// Reads each column's saved width as a fraction of the control width. For example, with
        /// Width 800 and a saved value of 0.25, the column becomes 200 pixels wide. A value of
        /// zero, or of one or more, leaves the width as it is. Text that fails to parse is
        /// swallowed, so one bad entry doesn't stop the other columns from loading.
        /// </summary>
        internal void ReadUserInterfacePreferences()
        {
            DataGridTableStyle tableStyle = this.ActiveTableStyle;
            if (tableStyle == null)
                return;

            string worklistModeRegistryKey;
            string columnMappingName;
            string preferenceValue;
            decimal preferenceDecimalValue;
            foreach (DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
            {
                worklistModeRegistryKey = "WF_" + this._worklistmode.ToString();
                columnMappingName = columnStyle.MappingName;
                // The value name is the column's mapping name, so each column in this worklist
                // mode has its own width entry.
                preferenceValue = RegistryPreferences.Read(worklistModeRegistryKey, columnMappingName);
                if (preferenceValue.Length > 0)
                {
                    try
                    {
                        preferenceDecimalValue = Decimal.Parse(preferenceValue);
                        if (preferenceDecimalValue != Decimal.Zero && preferenceDecimalValue < Decimal.One)
                            columnStyle.Width = (int)(((decimal)this.Width) * preferenceDecimalValue);
                    }
                    catch
                    {
                        ; // Ignore errors
                    }
                }
            }
        }

        /// <summary>
        /// Stores the grid's current columns, in display order, as one ';'-joined string of mapping
        /// names. Columns A, B and C give "A;B;C". GetColumnStylesFromPreferences splits this
        /// string back into styles. A table style with no columns writes an empty string, and
        /// reading that back falls through to the defaults.
        /// </summary>
        private void SaveColumnConfigurationPreferences()
        {
            DataGridTableStyle tableStyle = this.ActiveTableStyle;
            if (tableStyle == null)
                return;

            string columns = String.Empty;
            foreach (DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
            {
                if (columns.Length > 0)
                    columns += ";";
                columns += columnStyle.MappingName;
            }

            // Save selected columns.
            string worklistModeRegistryKey = "WF_" + this.Worklistmode.ToString();
            // Adding the table style name keeps column sets for different table styles apart
            // within the same worklist mode.
            string columnValueName = "ColumnConfig_" + TableStyleName;
            RegistryPreferences.Write(worklistModeRegistryKey, columnValueName, columns);
        }

        /// <summary>
        /// Replaces the grid's columns with the preferred set. It does nothing unless both an
        /// active table style and the configure-columns shortcut exist.
        /// </summary>
        private void ReadColumnConfigurationPreferences()
        {
            DataGridTableStyle tableStyle = this.ActiveTableStyle;
            if (tableStyle == null)
                return;

            if (this._shortcutConfigureColumns == null)
                return;

            List<DataGridColumnStyle> columnStyleList;
            // The default list is filled only once, and before any preference overwrites the grid.
            // It therefore holds the configured defaults or, failing those, the grid's first
            // layout, even after later calls have rearranged the columns.
            if (this._defaultColumnStyles == null)
            {
                this._defaultColumnStyles = new List<DataGridColumnStyle>();

                // First try to get default value from context or app.config
                columnStyleList = GetColumnStylesFromContextOrAppSettings();
                if (columnStyleList.Count > 0)
                {
                    this._defaultColumnStyles.AddRange(columnStyleList);
                }
                // Secondly, try to get from the locally defined list of Column styles.
                else
                {
                    foreach (DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
                        this._defaultColumnStyles.Add(columnStyle);
                }
            }

            // Saved preferences win. Saved names that match nothing in _allColumnStyles are
            // dropped, so if every name is stale the count is zero and the context or app settings
            // are tried next.
            columnStyleList = GetColumnStylesFromPreferences();
            if (columnStyleList.Count > 0)
            {
                // The clear comes before AddRange so that the list order becomes the display order
                // and no earlier column remains.
                tableStyle.GridColumnStyles.Clear();
                tableStyle.GridColumnStyles.AddRange(columnStyleList.ToArray());
            }
            else 
            {
                // First try to get default value from context or app.config
                columnStyleList = GetColumnStylesFromContextOrAppSettings();
                // If neither source yields a column, the grid keeps whatever styles it has now.
                if (columnStyleList.Count > 0)
                {
                    tableStyle.GridColumnStyles.Clear();
                    tableStyle.GridColumnStyles.AddRange(columnStyleList.ToArray());
                }
            }
        }

        /// <summary>
        /// Turns the saved ';'-separated mapping names back into styles, keeping the saved order.
        /// Each name takes the first style in _allColumnStyles whose mapping name matches exactly
        /// (case-sensitive). A missing or empty value gives an empty list.
        /// </summary>
        private List<DataGridColumnStyle> GetColumnStylesFromPreferences()
        {
            List<DataGridColumnStyle> columnStyleList = new List<DataGridColumnStyle>();
            
            string worklistModeRegistryKey = "WF_" + this.Worklistmode.ToString();
            string columnValueName = "ColumnConfig_" + TableStyleName;
            string columns = RegistryPreferences.Read(worklistModeRegistryKey, columnValueName);
            if (!string.IsNullOrEmpty(columns))
            {
                List<string> columnStyleNameList = new List<string>(columns.Split(';'));
                foreach (string columnStyleName in columnStyleNameList)
                {
                    foreach (DataGridColumnStyle columnStyle in this._allColumnStyles)
                    {
                        // The false argument makes the match case-sensitive, so "Name" doesn't
                        // match "name".
                        if (String.Compare(columnStyle.MappingName, columnStyleName, false) == 0)
                        {
                            columnStyleList.Add(columnStyle);
                            break;
                        }
                    }
                }
            } 
                
            return columnStyleList;
        }

        /// <summary>
        /// Builds a column list from the DefaultWorklistColumnsKey setting, read from the tool
        /// context or app settings. That setting lists header texts, not mapping names, separated
        /// by ';'. The order of the setting is kept. A header that matches no style is skipped, and
        /// an absent setting gives an empty list.
        /// </summary>
        private List<DataGridColumnStyle> GetColumnStylesFromContextOrAppSettings()
        {
            List<DataGridColumnStyle> columnStyleList = new List<DataGridColumnStyle>();
            string columnHeaderList = BxContext.GetStringValueFromContextOrAppSettings(
                DefaultWorklistColumnsKey, this._ctrl.ToolContext, String.Empty);

            if (!string.IsNullOrEmpty(columnHeaderList))
            {
                List<string> columnHeaders = new List<string>(columnHeaderList.Split(';'));
                foreach (string columnHeader in columnHeaders)
                {
                    foreach (DataGridColumnStyle columnStyle in this._allColumnStyles)
                    {
                        // An entry equal to IconColumnHeaderKey, ignoring case, stands for
                        // whichever of the three icon columns comes first in _allColumnStyles. The
                        // entry is not trimmed here, so surrounding spaces stop it from being
                        // taken as the icon key.
                        if (String.Compare(columnHeader, IconColumnHeaderKey, true) == 0
                            && (columnStyle == this.colIcon
                                || columnStyle == this.colIconPO
                                || columnStyle == this.colIconSearch))
                        {
                            columnStyleList.Add(columnStyle);
                            break;
                        }
                        else
                        {
                            // Other entries are trimmed and then compared with HeaderText,
                            // case-sensitively. An entry of " Due Date" therefore matches a column
                            // headed "Due Date".
                            if (String.Compare(columnStyle.HeaderText, columnHeader.Trim(), false) == 0)
                            {
                                columnStyleList.Add(columnStyle);
                                break;
                            }
                        }
                    }
                }
            }

            return columnStyleList;
        }

        /// <summary>
        /// Writes the view's Sort expression exactly as it stands, under "ColumnSort_" plus the
        /// table style name. Nothing is saved while no data view exists.
        /// </summary>
        private void SaveColumnSortPreferences()
        {
            DataView dataView = this._activityDataView;
            if (dataView == null)
                return;

            // Save sort.
            string worklistModeRegistryKey = "WF_" + this.Worklistmode.ToString();
            string columnValueName = "ColumnSort_" + TableStyleName;
            RegistryPreferences.Write(worklistModeRegistryKey, columnValueName, dataView.Sort);
        }

        private void ReadColumnSortPreferences()
        {
            DataView dataView = this._activityDataView;
            if (dataView == null)
                return;

            // An empty or missing saved sort leaves the view's current ordering unchanged.
            string sort = GetColumnSortPreferences();
            if (!string.IsNullOrEmpty(sort))
                dataView.Sort = sort;
        }

        private string GetColumnSortPreferences()
        {
            string worklistModeRegistryKey = "WF_" + this.Worklistmode.ToString();
            string columnValueName = "ColumnSort_" + TableStyleName;
            string sort = RegistryPreferences.Read(worklistModeRegistryKey, columnValueName);
            return sort;
        }

        /// <summary>
        /// Works in two passes. The first sets each shortcut from the tool state, the online state,
        /// the kind of selection and the operations allowed by enabledOps. The second copies each
        /// shortcut's state onto its context-menu item, so the copy must come after the first pass.
        /// Reassign, responsibility, due date, complete and terminate need to be online with a
        /// selection. Roles, split, enclosure and move need to be online with a single selection.
        /// Comment, on-hold and delete also work offline. Merge needs a multiple selection.
        /// </summary>
        public void DisableEnableMenus(bool toolEnabled, bool singleSelectionMade,
            bool multiSelection, bool offline, EnabledOperations enabledOps)
        {
            // This is the shared condition for the first group. With toolEnabled true, offline
            // true and one row selected, it is false, so reassigning is disabled while editing
            // comments can stay enabled.
            bool enabled = toolEnabled && !offline && (singleSelectionMade || multiSelection);
            if (this._shortcutReassign != null) this._shortcutReassign.Enabled = enabled && enabledOps.IsEnabled(OperationsEnum.ReassignActivitySet);
            if (this._shortcutReassignProcessResponsibility != null) this._shortcutReassignProcessResponsibility.Enabled = enabled && enabledOps.IsEnabled(OperationsEnum.ReassignProcessResponsibility);
            if (this._shortcutChangeDueDate != null) this._shortcutChangeDueDate.Enabled = enabled && enabledOps.IsEnabled(OperationsEnum.ChangeDueDate);
            if (this._shortcutComplete != null) this._shortcutComplete.Enabled = enabled && enabledOps.IsEnabled(OperationsEnum.CompleteJob);
            if (this._shortcutTerminate != null) this._shortcutTerminate.Enabled = enabled && enabledOps.IsEnabled(OperationsEnum.TerminateJob);
            if (this._shortcutReassignRoles != null) this._shortcutReassignRoles.Enabled = toolEnabled && !offline && singleSelectionMade && !multiSelection && enabledOps.IsEnabled(OperationsEnum.ReassignRoleMapping);
            // Open and process details have no null check, so these two shortcuts must always
            // exist. They need singleSelectionMade but don't test the online state.
            this._shortcutOpen.Enabled = toolEnabled && singleSelectionMade && enabledOps.IsEnabled(OperationsEnum.OpenWorkflow);
            this._shortcutProcessOverview.Enabled = toolEnabled && singleSelectionMade && enabledOps.IsEnabled(OperationsEnum.ProcessDetails);
            if (this._shortcutEditComment != null) this._shortcutEditComment.Enabled = toolEnabled && (singleSelectionMade || multiSelection) && enabledOps.IsEnabled(OperationsEnum.EditComment);
            if (this._shortcutEditOnHold != null) this._shortcutEditOnHold.Enabled = toolEnabled && (singleSelectionMade || multiSelection) && enabledOps.IsEnabled(OperationsEnum.EditOnHold);
            if (this._shortcutSplit != null) this._shortcutSplit.Enabled = toolEnabled && !offline && singleSelectionMade && !multiSelection && enabledOps.IsEnabled(OperationsEnum.Split);
            if (this._shortcutEnclosure != null) this._shortcutEnclosure.Enabled = toolEnabled && !offline && singleSelectionMade && !multiSelection && enabledOps.IsEnabled(OperationsEnum.Enclosure);
            if (this._shortcutMove != null) this._shortcutMove.Enabled = toolEnabled && !offline && singleSelectionMade && !multiSelection && enabledOps.IsEnabled(OperationsEnum.Move);
            if (this._shortcutDelete != null) this._shortcutDelete.Enabled = toolEnabled && (singleSelectionMade || multiSelection) && enabledOps.IsEnabled(OperationsEnum.DeleteJob);
            if (this._shortcutMerge != null) this._shortcutMerge.Enabled = toolEnabled && !offline && multiSelection && enabledOps.IsEnabled(OperationsEnum.Merge);

            if (this._shortcutReassign != null) this.menuItemReassign.Enabled = _shortcutReassign.Enabled;
            if (this._shortcutReassignRoles != null) this.menuItemReassignRoles.Enabled = _shortcutReassignRoles.Enabled;
            if (this._shortcutReassignProcessResponsibility != null) this.menuItemReassignJobResponsibility.Enabled = _shortcutReassignProcessResponsibility.Enabled;
            if (this._shortcutChangeDueDate != null) this.menuItemDueDate.Enabled = _shortcutChangeDueDate.Enabled;
            if (this._shortcutComplete != null) this.menuItemComplete.Enabled = _shortcutComplete.Enabled;
            if (this._shortcutTerminate != null) this.menuItemTerminate.Enabled = _shortcutTerminate.Enabled;
            this.menuItemOpen.Enabled = this._shortcutOpen.Enabled;
            this.menuItemDetails.Enabled = this._shortcutProcessOverview.Enabled;
            if (this._shortcutEditComment != null) this.menuItemEditComment.Enabled = _shortcutEditComment.Enabled;
            // The separator follows the split shortcut and is disabled when there is no split
            // shortcut.
            this.menuItemSeperator.Enabled = this._shortcutSplit != null ? _shortcutSplit.Enabled : false;
            if (this._shortcutSplit != null) this.menuItemSplit.Enabled = _shortcutSplit.Enabled;
            if (this._shortcutMerge != null) this.menuItemMerge.Enabled = _shortcutMerge.Enabled;
            if (this._shortcutEnclosure != null) this.menuItemEnclosure.Enabled = _shortcutEnclosure.Enabled;
            if (this._shortcutMove != null) this.menuItemMove.Enabled = _shortcutMove.Enabled;
            if (this._shortcutDelete != null) this.menuItemDeleteJob.Enabled = _shortcutDelete.Enabled;
            if (this._shortcutEditOnHold != null) this.menuItemEditOnHold.Enabled = _shortcutEditOnHold.Enabled;            
        }

        /// <summary>
        /// The grid selection is copied into the controller before the check, so the check and the
        /// dialog both see the rows selected now. When the set is SpecifiedActivity, the activity
        /// returned by the check supplies the OID that the tool targets. No completion event is
        /// raised here.
        /// </summary>
        public void ChangeDueDate(ActivitySetEnum activitySet)
        {
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;

            DSWorkflow.CActivity s;
            if (!this.CheckActivitiesInActivitySet(activitySet, out s))
            {
                MessageBox.Show(this, "No activities have been selected, cannot change Due Date.  Select an activity and try again.", "Cannot Change Due Date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ChangeDueDateTool tool = new ChangeDueDateTool();
            tool.ActivitySet = activitySet;
            if (activitySet == ActivitySetEnum.SpecifiedActivity)
                tool.SpecifiedActivityId = s.C_OID;
            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            // The controller is passed through so that the tool works on the SelectedActivities
            // value set at the top of this method.
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = true;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = "Change Due Date";
            toolForm.ShowDialog(this.TopLevelControl);
            toolForm.Dispose();
        }

        /// <summary>
        /// Asks for confirmation and then completes the jobs in the chosen activity set. The dialog
        /// wording uses _completeProcessName.
        /// </summary>
        public void CompleteProcess(ActivitySetEnum activitySet)
        {
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;

            DSWorkflow.CActivity s;
            if (!this.CheckActivitiesInActivitySet(activitySet, out s))
            {
                string baseMessage = String.Format("No activities have been selected, cannot {0}.  Select an activity and try again.", this._completeProcessName);
                string caption = String.Format("Cannot {0}", this._completeProcessName);
                MessageBox.Show(this, baseMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ConfirmProcessListOperation tool = new ConfirmProcessListOperation();
            tool.ActivitySet = activitySet;
            if (activitySet == ActivitySetEnum.SpecifiedActivity)
                tool.SpecifiedActivityId = s.C_OID;
            tool.QuestionLabelText = "Complete the following jobs?";
            tool.DirectionsLabelText = "Press Ok to complete them, otherwise press Cancel.";
            tool.UpdateButtonText = "C&omplete";
            tool.Operation = ConfirmProcessListOperation.OperationEnum.CompleteOperation;

            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = false;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = this._completeProcessName;
            // The form's own buttons are hidden, but they are still handed to the tool as its
            // cancel and update buttons.
            toolForm.ButtonCancel.Visible = false;
            toolForm.ButtonOK.Visible = false;
            tool.CancelButton = toolForm.ButtonCancel;
            tool.UpdateButton = toolForm.ButtonOK;
            toolForm.ShowDialog(this.TopLevelControl);

            // Success is judged by the tool's Changed flag rather than by the dialog result.
            // Listeners are told only when something was actually completed.
            if (tool.Changed)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        /// <summary>
        /// Works the same way as CompleteProcess, but the confirmation tool runs the terminate
        /// operation and the texts use _terminateProcessName.
        /// </summary>
        public void TerminateProcess(ActivitySetEnum activitySet)
        {
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;

            DSWorkflow.CActivity s;
            if (!this.CheckActivitiesInActivitySet(activitySet, out s))
            {
                string baseMessage = String.Format("No activities have been selected, cannot {0}.  Select an activity and try again.", this._terminateProcessName);
                string caption = String.Format("Cannot {0}", this._terminateProcessName);
                MessageBox.Show(this, baseMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ConfirmProcessListOperation tool = new ConfirmProcessListOperation();
            tool.ActivitySet = activitySet;
            if (activitySet == ActivitySetEnum.SpecifiedActivity)
                tool.SpecifiedActivityId = s.C_OID;
            tool.QuestionLabelText = "Terminate the following jobs?";
            tool.DirectionsLabelText = "Press Ok to terminate them, otherwise press Cancel.";
            tool.UpdateButtonText = "&Terminate";
            tool.Operation = ConfirmProcessListOperation.OperationEnum.TerminateOperation;

            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = false;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = this._terminateProcessName;
            toolForm.ButtonCancel.Visible = false;
            toolForm.ButtonOK.Visible = false;
            tool.CancelButton = toolForm.ButtonCancel;
            tool.UpdateButton = toolForm.ButtonOK;
            toolForm.ShowDialog(this.TopLevelControl);

            if (tool.Changed)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        #endregion

        #region Buttons and Shortcuts

        /// <summary>
        /// Builds an OR chain of template-name equalities. Single quotes are doubled so that names
        /// stay valid RowFilter literals. For {"A", "", "B's"}, the empty entry is skipped and the
        /// result is "mTemplateName = 'A' OR mTemplateName = 'B''s'". A null or empty array clears
        /// this part back to "". The view's RowFilter is then rebuilt from GetActivityFilter.
        /// </summary>
        public void ApplyJobFilter(string[] templateNames)
        {
            this._activityTemplateNameFilter = "";
            if (templateNames != null && templateNames.Length > 0)
            {
                foreach (string templateName in templateNames)
                {
                    if (templateName.Length == 0)
                        continue;
                    if (this._activityTemplateNameFilter.Length > 0)
                        this._activityTemplateNameFilter += " OR ";
                    this._activityTemplateNameFilter +=
                        "mTemplateName = '" + templateName.Replace("'", "''") + "'";
                }
            }

            this._activityDataView.RowFilter = GetActivityFilter();
        }

        public void ReassignActivities()
        {
            // When this option is set, the whole request goes to the send-jobs dialog instead.
            if (this._reassignActivitiesOption == ReassignActivitiesOptionEnum.UseSendJobsTool)
            {
                SendJobs();
                return;
            }

            // The '&' mnemonic marker is removed for the title, and the caption is the lower-case
            // form. "&Reassign" becomes "Reassign" and "reassign".
            string toolTitle = this._reassignActivitiesName.Replace("&", string.Empty);
            string caption = toolTitle.ToLower();
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;
            this._ctrl.CanSelectedActivitiesBeReassigned(this._ctrl.SelectedActivities);
            // The count is checked after CanSelectedActivitiesBeReassigned has been given the
            // selection. An empty selection shows a warning and opens no dialog.
            if (this._ctrl.SelectedActivities.Length == 0)
            {
                MessageBox.Show(this, "No activities have been selected.  Select an activity and try again.", "Cannot " + caption + ".", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ReassignTool tool = new ReassignTool();
            tool.ActivitySet = ActivitySetEnum.SelectedActivities;
            tool.ReassignOptions = ReassignOptions.ReassignActivities;

            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = true;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = toolTitle;
            toolForm.ButtonCancel.Visible = false;
            toolForm.ButtonOK.Visible = false;
            tool.CancelButton = toolForm.ButtonCancel;
            tool.UpdateButton = toolForm.ButtonOK;
            DialogResult dialogResult = toolForm.ShowDialog(this.TopLevelControl);
            // Listeners are told only when the dialog closes with OK.
            if (dialogResult == DialogResult.OK)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        /// <summary>
        /// Uses the same selection checks as ReassignActivities, but shows SendJobsTool with the
        /// form's own buttons visible.
        /// </summary>
        private void SendJobs()
        {
            string toolTitle = this._reassignActivitiesName.Replace("&", string.Empty);
            string caption = toolTitle.ToLower();
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;
            this._ctrl.CanSelectedActivitiesBeReassigned(this._ctrl.SelectedActivities);
            if (this._ctrl.SelectedActivities.Length == 0)
            {
                MessageBox.Show(this, "No activities have been selected.  Select an activity and try again.", "Cannot " + caption + ".", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SendJobsTool tool = new SendJobsTool();

            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = true;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = toolTitle;
            // The OK button keeps the '&' so its mnemonic still works. AutoSize lets a longer
            // label fit.
            toolForm.ButtonOK.Text = this._reassignActivitiesName;
            toolForm.ButtonOK.AutoSize = true;
            toolForm.Size = Size.Add(toolForm.Size, new Size(0, 5));
            // The minimum size is the tool's minimum plus the form's border around the tool,
            // measured after the 5-pixel increase, plus 50 more pixels of height. Say the tool's
            // minimum is 400x300, the form is 620x480 and the tool is 600x420. The border is then
            // 20x60, the minimum becomes 420x360, and after the extra height it is 420x410.
            toolForm.MinimumSize = Size.Add(tool.MinimumSize, Size.Subtract(toolForm.Size, tool.Size));
            toolForm.MinimumSize = Size.Add(toolForm.MinimumSize, new Size(0, 50));

            DialogResult dialogResult = toolForm.ShowDialog(this.TopLevelControl);
            if (dialogResult == DialogResult.OK)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        /// <summary>
        /// Targets the grid selection and shows those activities in the tool. Unlike
        /// ReassignActivities, this method has no empty-selection warning.
        /// </summary>
        public void ReassignProcessResponsibility()
        {
            this._ctrl.SelectedActivities = this.GetSelectedActivitiesFromView;
            this._ctrl.CanSelectedActivitiesBeReassigned(this._ctrl.SelectedActivities);

            ReassignTool tool = new ReassignTool();
            tool.ActivitySet = ActivitySetEnum.SelectedActivities;
            tool.DisplaySelectedActivities = true;
            ReassignProcessResponsibility(tool);
        }

        public void ReassignProcessResponsibilitySingleProcess()
        {
            // The root activity is selected, so the whole loaded workflow is targeted rather than
            // rows in the grid.
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(_ctrl.WorkflowDataSet);
            // A single-element array makes the root activity the only selected activity for the
            // tool.
            this._ctrl.SelectedActivities = new DSWorkflow.CActivity[] { rootActivity };

            ReassignTool tool = new ReassignTool();
            tool.ActivitySet = ActivitySetEnum.SelectedActivities;
            ReassignProcessResponsibility(tool);
        }

        /// <summary>
        /// Sets up the dialog shared by both responsibility entry points. The caller has already
        /// set SelectedActivities and the tool's activity set. The event is raised only when the
        /// dialog result is OK.
        /// </summary>
        private void ReassignProcessResponsibility(ReassignTool tool)
        {
            tool.ReassignOptions = ReassignOptions.ReassignProcessResponsibility;

            ToolForm toolForm = new ToolForm(Controller.DesktopController);
            toolForm.SetToolChild(tool, null, Controller);
            toolForm.ShowButtons = false;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = this._reassignJobResponsibilityName.Replace("&", string.Empty);
            toolForm.ButtonCancel.Visible = false;
            toolForm.ButtonOK.Visible = false;
            tool.CancelButton = toolForm.ButtonCancel;
            tool.UpdateButton = toolForm.ButtonOK;
            DialogResult dialogResult = toolForm.ShowDialog(this.TopLevelControl);
            if (dialogResult == DialogResult.OK)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        public void OpenExecutionWindow()
        {
            // Only one activity can be opened, so a multiple selection is refused with an error.
            if (this.MultipleActivitiesSelected)
            {
                MessageBox.Show("Multiple activities selected", "Cannot open Workflow Explorer",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // Any exception from opening the execution window is shown as an error box instead
                // of propagating.
                this._ctrl.OpenExecutionWindow(this.SelectedActivity);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Cannot open Workflow Explorer",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Opens a details window for the single selected activity. With no selection it returns
        /// quietly.
        /// </summary>
        public void OpenProcessOverview()
        {
            if (this.MultipleActivitiesSelected)
            {
                MessageBox.Show("Multiple activities selected", "Cannot display details",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DSWorkflow.CActivity activity = this.SelectedActivity;
            if (activity == null)
                return;

            PMActivityListController activityListController = Controller as PMActivityListController;
            ContextPropertyCollection contextProperties = new ContextPropertyCollection();
            // The tool gets the activity's OID as the PLAItemId context property.
            contextProperties.Add(new ContextProperty("PLAItemId", activity.C_OID, PropertyType.String, ""));
            ProcessOverviewTool tool = new ProcessOverviewTool();
            PMProcessController processController = (PMProcessController)tool.Controller;
            // The new tool's controller takes over this list's offline mode, so the details window
            // works online or offline like the list.
            processController.OfflineMode = activityListController.OfflineMode;

            ToolForm toolForm = new ToolForm(this.Controller.DesktopController);
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = this._projectInfoNameText + " Details";
            // The title becomes "<name> Details - <project name> (<project id>)", plus " -
            // Offline" when offline is forced and the constant allows it.
            toolForm.Text += " - " + activity.rCProjectInfo.mName + " (" + activity.rCProjectInfo.mId + ")";
            if (processController.OfflineMode == OfflineModeEnum.ForceOffline && BRIXExplorerConstants.ShowOfflineWindowTitle)
                toolForm.Text += " - Offline";
            // A null controller is passed, so the tool keeps its own controller, the one set up
            // just above.
            toolForm.SetToolChild(tool, contextProperties, null);
            toolForm.ShowButtons = true;
            toolForm.ButtonOK.Visible = false;
            toolForm.ButtonCancel.Text = "&Close";
            toolForm.CancelButton = toolForm.ButtonCancel;
            // The form is shown non-modally. It isn't disposed here because it stays open after
            // this method returns.
            toolForm.Show();
        }

        /// <summary>
        /// Opens role mapping for exactly one activity. A multiple selection is refused with an
        /// error, and no selection with a warning.
        /// </summary>
        public void ReassignRoles()
        {
            string toolTitle = this._reassignRolesName.Replace("&", string.Empty);
            string caption = toolTitle.ToLower();
            if (this.MultipleActivitiesSelected)
            {
                MessageBox.Show("Multiple activities selected", "Cannot " + caption + ".",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DSWorkflow.CActivity activity = this.SelectedActivity;
            if (activity == null)
            {
                MessageBox.Show(this, "No activity has been selected.  Select an activity and try again.", "Cannot " + caption + ".", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            PMActivityListController activityListController = Controller as PMActivityListController;
            ContextPropertyCollection contextProperties = new ContextPropertyCollection();
            contextProperties.Add(new ContextProperty("PLAItemId", activity.C_OID, PropertyType.String, ""));
            // When this flag is set, the activity OID is also passed as the activity whose role
            // mapping is edited. Otherwise the tool receives only PLAItemId.
            if (SpecifyActivityToReassignRoles)
                contextProperties.Add(new ContextProperty("RoleMappingActivityOID", activity.C_OID, PropertyType.String, ""));

            RoleMappingTool tool = new RoleMappingTool();
            tool.RoleMappingOption = this._roleMappingOption;
            tool.ForceRoleMappingReadWrite = true;

            ToolForm toolForm = new ToolForm(this.Controller.DesktopController);
            toolForm.SetToolChild(tool, contextProperties, null);
            toolForm.ShowButtons = true;
            toolForm.StartPosition = FormStartPosition.CenterParent;
            toolForm.Text = toolTitle;
            toolForm.ButtonOK.Visible = false;
            toolForm.ButtonCancel.Text = "&Close";
            toolForm.CancelButton = toolForm.ButtonCancel;
            DialogResult dialogResult = toolForm.ShowDialog(this.TopLevelControl);
            // The only visible button is the renamed Cancel button, so closing the dialog that way
            // is what triggers the event.
            if (dialogResult == DialogResult.Cancel)
            {
                if (OperationsWereCompleted != null)
                    OperationsWereCompleted(this, new EventArgs());
            }

            toolForm.Dispose();
        }

        /// <summary>
        /// Returns null when there is no data view. Otherwise it returns the selected grid rows as
        /// activity rows. CopyTo casts each DataRow to CActivity, so the view's rows must be
        /// CActivity rows. An empty selection gives an empty array, not null.
        /// </summary>
        private DSWorkflow.CActivity[] GetSelectedActivitiesFromView
        {
            get
            {
                if (this._activityDataView == null)
                    return null;

                DataRow[] selectedRows = FunDataGridUtility.GetSelectedRows(this.funDataGrid1, this._activityDataView);
                DSWorkflow.CActivity[] activities = new DSWorkflow.CActivity[selectedRows.Length];
                selectedRows.CopyTo(activities, 0);
                return activities;
            }
        }

        /// <summary>
        /// Returns false when there is no view or when at most one row is selected. It is true only
        /// for two or more rows.
        /// </summary>
        public bool MultipleActivitiesSelected
        {
            get 
            {
                DSWorkflow.CActivity[] activities = this.GetSelectedActivitiesFromView;
                if (activities == null)
                    return false;
                return (activities.Length > 1);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Lists each distinct template name across all project-info rows in the data set, whatever
        /// the grid filter shows. The names are sorted with ArrayList's default comparer.
        /// Duplicates are removed by a linear Contains check before each add.
        /// </summary>
        public string[] TemplateNames
        {
            get 
            {
                ArrayList templateNameList = new ArrayList();
                foreach (DSWorkflow.CProjectInfo projectInfo in this._ctrl.WorkflowDataSet.CProjectInfoTable.Rows)
                {
                    if (!templateNameList.Contains(projectInfo.mTemplateName))
                        templateNameList.Add(projectInfo.mTemplateName);
                }
                templateNameList.Sort();
                return (string[])templateNameList.ToArray(typeof(string));
            }
        }

        /// Same as first TemplateNames property but uses rows in the activity data view
        public string[] TemplateNames2
        {
            // Reads the template name of each row visible through the activity view. The result
            // reflects the view's current RowFilter, so it can hold fewer names than
            // TemplateNames. The names are also de-duplicated and sorted the same way.
            get 
            {
                ArrayList templateNameList = new ArrayList();
                string templateName;
                foreach (DataRowView drv in this._activityDataView)
                {
                    templateName = (string)drv.Row["mTemplateName"];
                    if (!templateNameList.Contains(templateName))
                        templateNameList.Add(templateName);
                }
                templateNameList.Sort();
                return (string[])templateNameList.ToArray(typeof(string));
            }
        }
        #endregion
    }
}
