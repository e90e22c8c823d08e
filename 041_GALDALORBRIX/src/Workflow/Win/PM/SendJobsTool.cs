/*
 * Lets a user hand a set of workflow activities ("jobs") to one responsible person, through a
 * chosen role per row, from a grid inside a dialog. When the tool is entered and the connection is
 * not offline, BindData adds one grid row per activity and keeps the activity's C_OID in the row
 * Tag, and AddButtonEventHandlers hooks the modal parent form's accept and cancel buttons. The
 * accept click runs SendJobs, which walks the rows, calls AssignResponsibleToRole for each row not
 * yet marked ok and writes a status image and message into that row. While sending, _active blocks
 * leaving the tool or changing its state, and cancel sets _cancelled to stop after the current
 * row; leaving unhooks the buttons and empties the grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using System.Threading;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public partial class SendJobsTool : CtrlToolBase
    {
        /// <summary>
        /// Context key read after a send in which every row succeeded; when true,
        /// "ResourceToolCloseJob" is set to true in the tool context.
        /// </summary>
        public const string SendJobsToolCloseJobOnSuccessKey = "SendJobsToolCloseJobOnSuccess";
        /// <summary>
        /// Context or app-settings key; when true, SendJobs replaces the real assignment call with
        /// a random delay and a random failure.
        /// </summary>
        private const string FakeSendJobKey = "FakeSendJobs";

        /// <summary>
        /// Stays null if Controller is set to an object of another type, because the setter casts
        /// with "as".
        /// </summary>
        private PMActivityListController _ctrl;
        /// <summary>
        /// False while BindData adds rows, so the values that SetValues writes do not trigger the
        /// role handler's lookup of the responsible name; it is also false again after UnbindData.
        /// </summary>
        private bool _bound = false;

        /// <summary>
        /// True only while SendJobs loops over the rows. BeforeStateChange and BeforeLeave return
        /// false while it is set.
        /// </summary>
        private bool _active = false;
        /// <summary>
        /// Set by the cancel click, which can run in the middle of the loop because of
        /// Application.DoEvents; SendJobs checks it after each row.
        /// </summary>
        private bool _cancelled = false;

        private Button _okButton;
        private Button _cancelButton;
        /// <summary>
        /// Becomes true after the first successful row and is never reset, even by later failed or
        /// cancelled sends.
        /// </summary>
        private bool _someJobsWereSent = false;

        /// <summary>
        /// SendJobs compares a row's status cell to _okImage by reference to skip rows already
        /// sent, so these two instances must be the only ones written to that column.
        /// </summary>
        private Image _okImage;
        private Image _errorImage;

        public SendJobsTool()
        {
            InitializeComponent();

            // The comment label takes its wording from configuration, and the leading "&" keeps it
            // as a keyboard mnemonic.
            this.commentLabel.Text = "&" + Config.ResolveActivityCommentName() + ":";

            // Rows are filled by hand in BindData, so the grid must use only the designer's
            // columns.
            this.dataGridView.AutoGenerateColumns = false;

            // A null NullValue keeps empty image cells blank instead of showing the grid's default
            // placeholder image.
            this.iconColumn.DefaultCellStyle.NullValue = null;
            this.messageImageColumn.DefaultCellStyle.NullValue = null;

            _okImage = ResourceUtility.GetImage("WFStatusIcon,BRIXIcons");
            _errorImage = ResourceUtility.GetImage("WFOther,BRIXIcons");
        }

        public override IController Controller
        {
            get
            {
                // Falls back to a new PMProcessController the first time the getter is called with
                // no controller set.
                if (_ctrl == null) _ctrl = new PMProcessController();
                return _ctrl;
            }
            set
            {
                _ctrl = value as PMActivityListController;
            }
        }

        public override void EnterTool()
        {
            base.EnterTool();
            // Offline, the tool is disabled and a note is added to the dialog title; no rows are
            // bound and no buttons are hooked, so the button fields stay null.
            if (_ctrl.DesktopController.ConnectionType == BFConnectionType.Offline)
            {
                this.Enabled = false;
                if (this.ParentForm != null) this.ParentForm.Text += " - Unavailable when offline";
                return;
            }
            BindData();
            AddButtonEventHandlers();
        }

        public override bool BeforeStateChange(ToolStateEnum newState)
        {
            if (_active) return false;
            else return base.BeforeStateChange(newState);
        }

        public override bool BeforeLeave()
        {
            if (_active) return false;
            return base.BeforeLeave();
        }

        public override void AfterLeave()
        {
            RemoveButtonEventHandlers();
            UnbindData();
            base.AfterLeave();
        }

        /// <summary>
        /// These pass-through properties read and write the responsible selector, whose selected
        /// OID, ID and name SendJobs uses for every row.
        /// </summary>
        public Guid ResponsibleOID
        {
            get { return this.responsibleSelector.SelectedOID; }
            set { this.responsibleSelector.SelectedOID = value; }
        }

        public string ResponsibleName
        {
            get { return this.responsibleSelector.SelectedName; }
            set { this.responsibleSelector.SelectedName = value; }
        }

        public string ResponsibleId
        {
            get { return this.responsibleSelector.SelectedID; }
            set { this.responsibleSelector.SelectedID = value; }
        }

        public string Comment
        {
            get { return this.commentTextBox.Text; }
            set { this.commentTextBox.Text = value; }
        }

        public bool SomeJobsWereSent
        {
            get { return _someJobsWereSent; }
        }

        private void AddButtonEventHandlers()
        {
            // Only a modal parent form gets its accept and cancel buttons hooked, and
            // RemoveButtonEventHandlers applies the same check so the two stay paired.
            if (this.ParentForm == null || !this.ParentForm.Modal) return;
            _okButton = this.ParentForm.AcceptButton as Button;
            if (_okButton != null)
            {
                _okButton.Click += _okButton_Click;
                // The caption comes from the context or app settings, with a default; a configured
                // "Send Jobs" is given an ampersand to add a mnemonic.
                _okButton.Text = BxContext.GetStringValueFromContextOrAppSettings("ReassignActivitiesName", Controller.ToolContext, "Reassign &Activities");
                if (_okButton.Text == "Send Jobs") _okButton.Text = "&Send Jobs";
            }
            _cancelButton = this.ParentForm.CancelButton as Button;
            if (_cancelButton != null) _cancelButton.Click += _cancelButton_Click;
        }

        private void RemoveButtonEventHandlers()
        {
            if (this.ParentForm == null || !this.ParentForm.Modal) return;
            if (_okButton != null) _okButton.Click -= _okButton_Click;
            if (_cancelButton != null) _cancelButton.Click -= _cancelButton_Click;
        }

        private void BindData()
        {
            DSWorkflow wds = _ctrl.WorkflowDataSet;

            DataView dv = null;

            // A PMProcessController shows the activity of the first work item, or the rows whose
            // mRootOID is null when there are no work items. Any other controller supplies its own
            // view of the selected activities.
            if (_ctrl is PMProcessController)
            {
                // Find only rows which corresponds to the main activity, do not show subactivity rows.
                dv = new DataView(wds.CActivityTable);
                if (wds.AWorkItemTable.Count > 0)
                    dv.RowFilter = "C_OID='" + wds.AWorkItemTable[0].rCActivity.C_OID + "'";
                else
                    dv.RowFilter = "mRootOID is null"; // Not a good solution since process atcivities are not root activities but mRootOID is null for them.
            }
            else
                dv = _ctrl.SelectedActivitiesDataView;

            ImageList il = _ctrl.ImageList;

            foreach (DataRowView drv in dv)
            {
                DSWorkflow.CActivity a = drv.Row as DSWorkflow.CActivity;

                int rowIndex = dataGridView.Rows.Add();
                DataGridViewRow dgvr = dataGridView.Rows[rowIndex];

                DataGridViewComboBoxCell roleCell = dgvr.Cells[roleColumn.Index] as DataGridViewComboBoxCell;

                // Fill role combo with role's namessorted into the ascending order

                DSWorkflow.CRole[] roles = a.rCProjectInfo.rCRoleSet();
                // Each row's combo lists the role names of that activity's project, sorted
                // alphabetically, so rows from different projects can offer different roles.
                string[] roleList = new string[roles.Length];
                int j = 0; foreach (DSWorkflow.CRole r in roles) roleList[j++] = r.mName;
                Array.Sort(roleList);
                roleCell.DataSource = roleList;

                Image icon = null;
                // The icon is left null when the activity has no projectInfoIconIndex; otherwise
                // that index is looked up in the controller's ImageList.
                if (!a.IsNull("projectInfoIconIndex"))
                    icon = il.Images[(int)a["projectInfoIconIndex"]];

                string projectInfoName = a.rCProjectInfo.mName;
                string projectInfoId = a.rCProjectInfo.mId;
                string roleName = string.Empty;
                string responsibleName = string.Empty;
                // With no default role the role cell starts empty, and SendJobs fails that row
                // unless the user picks a role.
                if (a.rCDefaultRole != null)
                {
                    roleName = a.rCDefaultRole.mName;
                    responsibleName = a.rCDefaultRole.mResponsibleName;
                }
                Image messageImage = null;
                string message = string.Empty;
                dgvr.SetValues(icon, projectInfoName, projectInfoId, roleName, responsibleName, messageImage, message);

                // The Tag holds the activity OID, which SendJobs and the role handler pass to
                // FindByC_OID to find the data row again.
                dgvr.Tag = a.C_OID;
            }

            // Clearing selection makes the enabled state of the OK button match the true state.
            dataGridView.ClearSelection();

            _bound = true;
        }

        private void UnbindData()
        {
            // Removing the rows also drops their ok status, so rows already sent are shown fresh
            // the next time the tool is entered.
            dataGridView.Rows.Clear();
            _bound = false;
        }

        /// <summary>
        /// Sends jobs
        /// </summary>
        /// <returns>True if success.</returns>
        private bool SendJobs()
        {
            // Read again on every send, so a change to the setting takes effect at the next click.
            bool fakeSendJobs = BxContext.GetBoolValueFromContextOrAppSettings(FakeSendJobKey, _ctrl.ToolContext, false);
            Random random = new Random();

            // Without a selected user, the method shows a message and returns false before
            // touching any row.
            if (this.responsibleSelector.SelectedOID == Guid.Empty)
            {
                MessageBox.Show(this, "Cannot send jobs: The user to send jobs to must be specified.");
                return false;
            }

            string responsibleId = this.responsibleSelector.SelectedID;
            string responsibleName = this.responsibleSelector.SelectedName;

            // Stays true only if every row processed in this run succeeds and the run is not
            // cancelled. Rows skipped as already sent do not change it.
            bool success = true;

            try
            {
                _active = true;
                _cancelled = false;

                foreach (DataGridViewRow dgvr in dataGridView.Rows)
                {
                    // Starts as true so that only a path that reaches the end of the try block
                    // marks the row as ok.
                    bool failure = true;
                    string message = string.Empty;

                    try
                    {
                        // Already done

                        if (dgvr.Cells[messageImageColumn.Index].Value == _okImage)
                        {
                            // A skipped row also skips the status update, DoEvents and the cancel
                            // check for that row.
                            continue;
                        }

                        // Not done yet, perform 'sending'

                        dgvr.Cells[messageImageColumn.Index].Value = null; // erase previous message
                        dgvr.Cells[messageColumn.Index].Value = "Sending job...";
                        // Repaints at once so "Sending job..." is visible before the call that
                        // blocks.
                        dataGridView.Refresh();

                        // Errors thrown here are caught below and shown as that row's message, and
                        // the loop moves on to the next row.
                        DSWorkflow.CActivity row = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID((Guid)dgvr.Tag);
                        if (row == null) throw new ApplicationException("Internal error: Cannot find the matching activity data row.");

                        string roleName = dgvr.Cells[roleColumn.Index].Value as string;
                        if (string.IsNullOrEmpty(roleName)) throw new ApplicationException("Internal error: The role name is not specified (cannot use this tool with jobs without roles).");

                        // Every row uses the same responsible name, ID and comment text.
                        if (!fakeSendJobs)
                            _ctrl.AssignResponsibleToRole(row.C_OID, roleName, responsibleName, responsibleId, this.commentTextBox.Text);
                        else
                        {
                            // Sleeps 400 to 1999 ms, since the upper bound of Next is exclusive.
                            // Next(0, 10) < 2 holds for 0 and 1, so about 2 rows in 10 fail.
                            Thread.Sleep(random.Next(400, 2000)); // fake some processing

                            if (random.Next(0, 10) < 2) // fake some failure randomly
                                throw new ApplicationException("Internal error: Simulation is turned on and faked an error.");
                        }

                        // Only the grid cell is changed here; the dataset itself is left to
                        // AssignResponsibleToRole.
                        dgvr.Cells[responsibleNameColumn.Index].Value = responsibleName; // update data source
                        _someJobsWereSent = true;

                        failure = false;
                        message = "Ok";
                    }
                    catch (Exception e)
                    {
                        failure = true;
                        message = e.Message;
                        // An exception with an empty message still leaves readable text in the
                        // row.
                        if (string.IsNullOrEmpty(message)) message = "General failure, the job may not be sent.";
                    }

                    // Example: with three rows where the second fails, the rows read ok, error, ok
                    // and the method returns false. Clicking again retries only the second row,
                    // because the others hold _okImage.
                    dgvr.Cells[messageImageColumn.Index].Value = failure ? _errorImage : _okImage;
                    dgvr.Cells[messageColumn.Index].Value = message;

                    // Pumps pending messages so the grid repaints and a cancel click can set
                    // _cancelled, while _active keeps the tool from being left.
                    Application.DoEvents();
                    
                    if (failure) success = false;

                    // Cancelling stops after the current row and leaves the remaining rows
                    // untouched.
                    if (_cancelled)
                    {
                        success = false;
                        break;
                    }
                }
            }
            finally
            {
                // Clears _active even if an exception escapes the loop, so the tool can be left
                // again.
                _active = false;
            }

            return success;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Disable the button temporarily in case the operation takes long time.

            _okButton.Enabled = false;
            // SendJobs runs on the UI thread, so the button stays disabled until every row is done
            // or the run is cancelled.
            bool success = SendJobs();
            _okButton.Enabled = true;

            if (success)
            {
                bool closeJob = BxContext.GetBoolValueFromContext(SendJobsToolCloseJobOnSuccessKey, _ctrl.ToolContext, false);
                if (closeJob)
                {
                    BxContext.Update(_ctrl.ToolContext, "ResourceToolCloseJob", true, null);
                }
            }
            else
            {
                // Setting DialogResult to None keeps the modal dialog open, so the user can read
                // the row messages and click again to retry the failed rows.
                if (this.ParentForm.Modal)
                {
                    this.ParentForm.DialogResult = DialogResult.None;
                }
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            _cancelled = true;
        }

        /// <summary>
        /// When the user picks another role in a row, this shows that role's current responsible
        /// name, or an empty name if the activity or role cannot be found or the role is blank.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_bound) return;

            if (dataGridView.Columns[e.ColumnIndex] == roleColumn)
            {
                DataGridViewRow dgvr = dataGridView.Rows[e.RowIndex];

                string roleName = dgvr.Cells[roleColumn.Index].Value as string;

                DSWorkflow.CActivity row = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID((Guid)dgvr.Tag);
                string existingResponsibleName = string.Empty;
                if (row != null && !string.IsNullOrEmpty(roleName))
                {
                    DSWorkflow.CRole role = RoleDSF.FindByName(row.rCProjectInfo, roleName);
                    if (role != null)
                        existingResponsibleName = role.mResponsibleName;
                }

                dgvr.Cells[responsibleNameColumn.Index].Value = existingResponsibleName;
            }
        }
    }
}
