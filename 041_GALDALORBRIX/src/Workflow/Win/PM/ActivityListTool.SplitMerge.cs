/*
 * Adds job-level operations and selection helpers to the activity list. Splitting, merging, moving
 * and setting an enclosure receive date are handed to a pluggable IOperations handler. That
 * handler is created from a CLR type name read from appSettings. Each of these operations builds
 * the handler first, then checks the grid selection from GetSelectedActivitiesFromView, then
 * passes the desktop controller and OIDs to the handler. Split, merge and move then raise
 * OperationsWereCompleted so listeners can reload. The other methods open the offline manager,
 * delete jobs, move the grid's current row, edit comments and refresh icon columns, all through
 * the shared _ctrl, funDataGrid1 and activity data view.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Assetta.ColumnStyles;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using static GALDALOR.BRIX.Workflow.DSWorkflow;

#endregion

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public partial class ActivityListTool : CtrlToolBase
    {
        #region Enumerations

        /// <summary>Occurs after an operation changed the listed jobs.</summary>
        public event EventHandler OperationsWereCompleted;

        /// <summary>Occurs when another activity becomes the selected one.</summary>
        public event EventHandler SelectionChanged;

        public enum ActivityFilterEnum
        {
            MandatoryActivities,
            AllActivities,
            Tasks
        }

        public enum ActivitySetEnum
        {
            AllActivities,
            SelectedActivities,
            SpecifiedActivity
        }

        public enum ActivitySortEnum
        {
            None,
            Order,
            Name,
            ProjectId,
            ProjectName,
            Responsible,
            DueDate
        }


        /// <summary>
        /// Tells GetOperationsBehaviour which operation it is preparing for; it only changes the
        /// caption and text of the error dialogs, because all four operations use the same
        /// appSettings key and handler type.
        /// </summary>
        private enum OperationBehaviour
        {
            MergeProcesses,
            SplitProcess,
            SetEnclosureReceiveDate,
            MoveProcess
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true if any processes were modified/deleted
        /// </summary>
        public bool ShowOfflineManager(PMOfflineController.OperationEnum operation)
        {
            // An empty selection stops here with an information box and returns false, so the
            // dialog never opens without jobs.
            var selectedActivities = GetSelectedActivitiesFromView;

            if (selectedActivities.Length == 0)
            {
                MessageBox.Show("No jobs were selected.", "Cannot Show Offline Manager", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }

            // The offline controller takes process OIDs, so the selected activities are first
            // turned into the OIDs of their processes.
            var processOIDs = _ctrl.GetProcessOIDsFromActivities(selectedActivities);

            var offlineTool = new OfflineTool();
            offlineTool.Operation = operation;
            // The cast throws InvalidCastException if the tool's controller is not a
            // PMOfflineController.
            var offline = (PMOfflineController)offlineTool.Controller;
            offline.ProcessOIDs = processOIDs;

            // The tool is hosted in a ToolForm that offers only a close action: OK is hidden and
            // Cancel is relabelled "&Close".
            var form = new GALDALOR.BRIX.Win.Toolbox.ToolForm(Controller.DesktopController);
            form.SetToolChild(offlineTool, new ContextPropertyCollection(), null);

            form.ShowButtons = true;
            form.ButtonOK.Visible = false;
            form.ButtonCancel.Text = "&Close";

            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = "Offline Manager";
            offlineTool.ButtonOK = form.ButtonOK;
            offlineTool.ButtonCancel = form.ButtonCancel;
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed
            // explicitly afterwards.
            form.ShowDialog(TopLevelControl);
            form.Dispose();

            // Read after the modal dialog has closed, so the result covers everything the user did
            // during the whole session.
            return offline.ProcessesChanged;
        }

        /// <summary>
        /// Update formatting option when the process view changes
        /// </summary>
        public void UpdateGrid(string tableStyleName)
        {
            // Only the three known table style names resize the grid; any other name leaves the
            // column sizes as they are.
            if (tableStyleName == ProcessOverviewTableStyleName)
                funDataGrid1.AutoSizeGrid(tableStyleProcessOverview);
            else if (tableStyleName == ReassignTableStyleName)
                funDataGrid1.AutoSizeGrid(tableStyleReassign);
            else if (tableStyleName == SearchActivitiesTableStyleName)
                funDataGrid1.AutoSizeGrid(tableStyleSearchActivities);
        }

        #region SplitMerge

        /// <summary>
        /// The type name is read and a new handler is created on every call. Any failure shows an
        /// error box and returns null, and callers treat null as "abort and return false". There
        /// are three failure cases: the key is missing or empty, the object cannot be created, or
        /// the object does not implement IOperations.
        /// </summary>
        private IOperations GetOperationsBehaviour(OperationBehaviour behaviour)
        {
            string clrType = BxContext.GetStringValueFromAppSettings(SplitMergeBehaviourCLRTypeKey, string.Empty);
            string message = string.Empty;
            string caption = string.Empty;

            // Caption and message are chosen up front; the missing-key error uses both, while the
            // two later failures reuse only the caption with their own text.
            if (behaviour == OperationBehaviour.MergeProcesses)
            {
                caption = "Cannot Merge Jobs";
                message = "Cannot merge jobs, must specify the key " + SplitMergeBehaviourCLRTypeKey + " in appSettings";
            }
            else if (behaviour == OperationBehaviour.SplitProcess)
            {
                caption = "Cannot Split Job";
                message = "Cannot split job, must specify the key " + SplitMergeBehaviourCLRTypeKey + " in appSettings";
            }
            else if (behaviour == OperationBehaviour.SetEnclosureReceiveDate)
            {
                caption = "Cannot Set Enclosure Receive Date";
                message = "Cannot set date, must specify the key " + SplitMergeBehaviourCLRTypeKey + " in appSettings";
            }
            else if (behaviour == OperationBehaviour.MoveProcess)
            {
                caption = "Cannot Move Job";
                message = "Cannot move job, must specify the key " + SplitMergeBehaviourCLRTypeKey + " in appSettings";
            }


            // A missing key yields the string.Empty default passed above, so it lands in this
            // branch too.
            if (clrType.Length == 0)
            {
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            object objBehaviour = BasisCommon.CreateObjectFromType(clrType, false);
            if (objBehaviour == null)
            {
                MessageBox.Show("Cannot create operation behaviour: " + clrType, caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return null;
            }

            // An "as" cast yields null instead of throwing when the created object is of another
            // type, which allows the dedicated message below.
            IOperations behaviourHandler = objBehaviour as IOperations;
            if (behaviourHandler == null)
            {
                MessageBox.Show("The specified behaviour does not support IOperations: " + clrType, caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return behaviourHandler;
        }

        /// <summary>
        /// The handler is resolved before the selection is checked, so a configuration error is
        /// reported even when the selection is also wrong. Exactly one activity must be selected,
        /// and its own C_OID is passed, not a process OID as in merge.
        /// </summary>
        public bool SplitProcess()
        {
            IOperations behaviourHandler = GetOperationsBehaviour(OperationBehaviour.SplitProcess);
            if (behaviourHandler == null)
                return false;

            var selectedActivities = GetSelectedActivitiesFromView;
            if (selectedActivities.Length != 1)
            {
                MessageBox.Show("A single job must be selected.", "Cannot split job", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            bool success = behaviourHandler.SplitProcess(Controller.DesktopController, selectedActivities[0].C_OID);
            // The OperationsWereCompleted event fires only when the operation reported success, so listeners refresh
            // the list only when something changed.
            if (success)
            {
                if (OperationsWereCompleted != null)
                {
                    if (success)
                        OperationsWereCompleted(this, new EventArgs());
                }
            }
            return success;
        }

        /// <summary>
        /// Unlike the single-job operations, merge works on process OIDs. The size check counts the
        /// OIDs returned for the selection, so zero or one OID shows the error and anything from
        /// two up reaches the handler.
        /// </summary>
        public bool MergeProcesses()
        {
            IOperations behaviourHandler = GetOperationsBehaviour(OperationBehaviour.MergeProcesses);
            if (behaviourHandler == null)
                return false;

            var selectedActivities = GetSelectedActivitiesFromView;
            var processes = _ctrl.GetProcessOIDsFromActivities(selectedActivities);
            if (processes.Length <= 1)
            {
                MessageBox.Show("More than one job must be selected.", "Cannot merge jobs", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            bool success = behaviourHandler.MergeProcesses(Controller.DesktopController, processes);
            if (success)
            {
                if (OperationsWereCompleted != null)
                {
                    if (success)
                        OperationsWereCompleted(this, new EventArgs());
                }
            }
            return success;
        }

        /// <summary>
        /// Same shape as split: exactly one selected activity, whose C_OID is handed to the
        /// handler.
        /// </summary>
        public bool SetEnclosureReceiveDate()
        {
            IOperations behaviourHandler = GetOperationsBehaviour(OperationBehaviour.SetEnclosureReceiveDate);
            if (behaviourHandler == null)
                return false;

            var selectedActivities = GetSelectedActivitiesFromView;
            if (selectedActivities.Length != 1)
            {
                MessageBox.Show("A single job must be selected.", "Cannot set enclosure receive date for job",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Unlike split, merge and move, this operation does not raise OperationsWereCompleted, so the list is not
            // refreshed after a date change.
            return behaviourHandler.SetEnclosureReceiveDate(Controller.DesktopController, selectedActivities[0].C_OID);
        }

        /// <summary>
        /// Same shape as split: exactly one selected activity; OperationsWereCompleted is raised
        /// only when the handler returns true.
        /// </summary>
        public bool MoveProcess()
        {
            IOperations behaviourHandler = GetOperationsBehaviour(OperationBehaviour.MoveProcess);
            if (behaviourHandler == null)
                return false;

            var selectedActivities = GetSelectedActivitiesFromView;
            if (selectedActivities.Length != 1)
            {
                MessageBox.Show("A single job must be selected.", "Cannot move job", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            bool success = behaviourHandler.MoveProcess(Controller.DesktopController, selectedActivities[0].C_OID);
            if (success)
            {
                if (OperationsWereCompleted != null)
                {
                    if (success)
                        OperationsWereCompleted(this, new EventArgs());
                }
            }
            return success;
        }

        #endregion

        /// <summary>
        /// An empty selection returns silently without a message. Otherwise the user must confirm,
        /// and the selected activities themselves are passed to _ctrl.DeleteProcesses, whose error
        /// text is shown when it returns false.
        /// </summary>
        private void DeleteJob()
        {
            var processes = GetSelectedActivitiesFromView;
            if (processes.Length == 0)
                return;

            if (MessageBox.Show("Delete the selected job(s)?", "Delete Job", MessageBoxButtons.OKCancel)
                == DialogResult.Cancel)
                return;

            string errMessage;
            bool success = _ctrl.DeleteProcesses(processes, out errMessage);
            if (!success)
                MessageBox.Show(errMessage, "Error deleting job(s)");

            // OperationsWereCompleted is raised even when deletion failed, so the list reloads either way and shows
            // whatever was actually removed.
            if (OperationsWereCompleted != null)
                OperationsWereCompleted(this, new EventArgs());
        }

        /// <summary>
        /// Selects the first item if there are items shown.
        /// An event is sent after the item is selected.
        /// </summary>
        public void SelectFirstItem()
        {
            // With no currency manager or no rows nothing happens and no event is raised.
            CurrencyManager manager = ActivityCurrencyManager;
            int position = -1;
            if (manager == null || manager.Count == 0)
                return;

            // Both the currency manager and the grid's visual selection are moved to row 0, so the
            // bound current row and the highlighted row agree.
            position = manager.Position;
            manager.Position = 0;
            funDataGrid1.Select(0);

            // Raised whenever a first row exists, even if row 0 was already current;
            // SelectItemByOID raises only on a real change.
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Selects the item associated with the specified activity OID.
        /// If the active selection changes, an event will be sent.
        /// </summary>
        /// <param name="activityOID">The OID of the activity to select</param>
        public void SelectItemByOID(Guid activityOID)
        {
            // The current position is saved first so that a real change of selection can be
            // detected at the end.
            CurrencyManager manager = ActivityCurrencyManager;
            if (manager == null)
                return;

            int position = manager.Position;
            int i = 0;
            CActivity activity;

            // Linear scan in view order, which follows the view's sort; i counts rows until the
            // first row whose OID matches.
            foreach (DataRowView rowView in _activityDataView)
            {
                activity = rowView.Row as CActivity;
                if (activity.C_OID == activityOID)
                {
                    break;
                }
                i++;
            }

            // When no row matches, the loop ends with i equal to Count and the first row is used
            // instead; for example, 5 rows and no match gives i = 5, which is reset to 0.
            if (!(i < _activityDataView.Count))
                i = 0;

            // With an empty view nothing is selected and no event is raised.
            if (_activityDataView.Count > 0)
            {
                manager.Position = i;
                funDataGrid1.Select(i);

                // Raised only when the position actually moved; for example, if row 2 was current
                // and the match is row 2, no event fires.
                if (position != manager.Position && SelectionChanged != null)
                    SelectionChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Private/Protected Methods

        /// <summary>
        /// The keyboard shortcut path mirrors the menu click: project info is refreshed through
        /// _ctrl before the comment editor opens.
        /// </summary>
        private void _shortcutEditComment_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _ctrl.UpdateProjectInfo();
            EditComment();
        }

        private void menuItemEditComment_Click(object sender, EventArgs e)
        {
            _ctrl.UpdateProjectInfo();
            EditComment();
        }

        /// <summary>
        /// Needs at least one selected activity. The setting read below decides whether comments go
        /// to each activity or to its root activity.
        /// </summary>
        internal void EditComment()
        {
            if ((this.SelectedActivities == null) || (this.SelectedActivities.Length == 0))
            {
                MessageBox.Show("Please select one or more activities to edit comment.",
                                "Edit Comment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var idsUsed = new List<Guid>();
            // When the setting is true, each activity is swapped for its root, looked up by
            // mRootOID in the same data table. If there is no root OID, or the root row is not in
            // the table, the activity's own OID is used.
            bool useRootActivity = BxContext.GetBoolValueFromAppSettings("UpdateCommentOnRootAndWorkItemActivities", false);

            if (useRootActivity)
            {
                foreach (CActivity act in this.SelectedActivities)
                {
                    CActivity toUpdate = null;

                    if (!act.IsmRootOIDNull())
                        toUpdate = ((CActivityDataTable)act.Table).FindByC_OID(act.mRootOID);

                    if (toUpdate == null)
                        idsUsed.Add(act.C_OID);
                    else
                        idsUsed.Add(toUpdate.C_OID);
                }
            }
            else
            {
                foreach (CActivity act in this.SelectedActivities)
                {
                    idsUsed.Add(act.C_OID);
                }
            }

            ActivityCommentTool tool = new ActivityCommentTool();
            tool.ActivityOIDs = idsUsed.ToArray();

            ToolForm form = new ToolForm(Controller.DesktopController);
            form.StartPosition = FormStartPosition.CenterParent;

            // The title lists each selected activity's project as "name (id)", joined with ", ";
            // for example, projects Alpha/7 and Beta/9 give "Alpha (7), Beta (9)" after the
            // prefix.
            string txt = string.Empty;
            foreach (CActivity act in this.SelectedActivities)
            {
                if (txt.Length > 0)
                    txt += ", ";

                txt += act.rCProjectInfo.mName + " (" + act.rCProjectInfo.mId + ")";
            }

            txt = "Edit " + Config.ResolveActivityCommentName() + " - " + txt;

            form.Text = txt;
            // _ctrl is passed as the third argument here, while the offline manager is set up with
            // a new ContextPropertyCollection and null.
            form.SetToolChild(tool, null, _ctrl);
            form.ShowButtons = true;
            form.ShowDialog();
        }

        /// <summary>
        /// Update process list column sizes, etc on the fly.
        /// </summary>
        private void ActivityListTool_SizeChanged(object sender, EventArgs e)
        {
            // Size changes raised while the control is still initializing do not reload user
            // interface preferences.
            if (_initializing == false)
                ReadUserInterfacePreferences();
        }

        #endregion

        #region Properties

        public void UpdateIconIndices(bool useProjectInfoIcons, bool showAllAsOfflineIfJobOffline)
        {
            // Icon indices are recalculated on the workflow data set for the current user. The
            // controller's image list is then assigned to all three icon columns so each grid view
            // shows the updated images.
            WorkflowToolsUtil.UpdateIconIndices(_ctrl.WorkflowDataSet, useProjectInfoIcons, showAllAsOfflineIfJobOffline,
                Controller.DesktopController.UserInfo, "projectInfoIconIndex", _ctrl.ImageList, _ctrl.ImageMap);
            colIcon.ImageList = _ctrl.ImageList;
            colIconSearch.ImageList = _ctrl.ImageList;
            colIconPO.ImageList = _ctrl.ImageList;
        }

        #endregion
    }
}
