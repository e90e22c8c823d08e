/*
 * A Windows Forms page for a library of calculation tools. It lists the tools, filtered by type
 * and name, on a background worker into bindTools, and shows the revision history of the selected
 * tool in bindRevisions. Users can download a revision to a local check-out folder, and tool
 * administrators can add, edit, delete, check out and check in tools. Several methods cast
 * bindTools.DataSource to BindingList<ICalculationTool>, so every list put there must be of that
 * type. Changes are written through Utility.BackgroundSaving, and moving the current tool row
 * reloads its revisions through bindTools_CurrentChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.BRIX.Workflow;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class AdminCalcTools : NMCPToolBase
    {
        /// <summary>
        /// Resolved from the service container in the constructor, before InitializeComponent.
        /// Every read and write of tools and versions goes through it.
        /// </summary>
        private readonly ICalculationToolLibrary _library;

        /// <summary>
        /// The member names must match the image keys "Ok" and "NotOK" set on imageList, because
        /// AddMessage looks up the icon by status.ToString(). A renamed member would get index -1
        /// and show no icon.
        /// </summary>
        private enum Status
        {
            Ok,
            NotOK
        }

        /// <summary>
        /// Multiplied into every comparer result in SortToolList: 1 keeps ascending order and -1
        /// reverses it.
        /// </summary>
        private int _calculationsortdirection = 1;
        /// <summary>
        /// Index of the last sorted grid column. It starts at 0, so the first click on column 0
        /// flips the direction to -1 (descending) at once, while a first click on any other column
        /// sorts ascending.
        /// </summary>
        private int _calculationsortcolumn = 0;
        /// <summary>
        /// Set while a header-click sort is running so that a second click during the sort is
        /// ignored.
        /// </summary>
        private bool toolLibHeaderBusy = false;

        public AdminCalcTools()
        {
            _library = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
            InitializeComponent();
            // The designer leaves the revision comment column editable, and this makes it
            // read-only, so revision descriptions change only through the EditToolRevision dialog.
            descriptionDataGridViewTextBoxColumn1.ReadOnly = true;
            GALDALOR.NMCP.Common.Win.NMCPDataGridView.FormatDataGridView(gridTools, false, true, true);
            GALDALOR.NMCP.Common.Win.NMCPDataGridView.FormatDataGridView(gridRevisions, false, true, true);

            // Without a database the page is disabled silently and the offline check is skipped. A
            // disabled page makes EnterTool return at once, so nothing is ever loaded.
            if (!WorkflowCommon.IsConnectedToDatabase)
            {
                Enabled = false;
                return;
            }
            if (OfflineService.IsOffline)
            {
                Enabled = false;
                MessageBox.Show("Tool library does not support offline functionality", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        #region NMCP Tool Implementation

        /// <summary>
        /// Starts a background save of pending changes before the base class decides whether the
        /// page may be left.
        /// </summary>
        public override bool BeforeLeave()
        {
            Utility.BackgroundSaving.Save("Admin Calc Tools - Before Leave");
            return base.BeforeLeave();
        }

        public override void EnterTool()
        {
            // A page disabled by the constructor neither checks rights nor loads grids, and
            // base.EnterTool is not called either.
            if (!Enabled)
            {
                return;
            }

            //check user access rights
            var mustLoadGrids = !(bindTools.Current is ICalculationTool);
            // Messages are cleared on every entry, so the rights message below always describes
            // the current user.
            lvMessages.Items.Clear();
            // Rights are checked only in EntityFramework mode. In any other mode the administrator
            // buttons keep whatever enabled state they already had.
            if (ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
            {
                if (Utility.LogonUser == null)
                {
                    DisableCalcToolAdministratorFunctions();
                    AddMessage("The current user can not update the tool library...", Status.NotOK);
                }
                else
                {
                    if (!Utility.LogonUser.IsToolAdmin)
                    {
                        DisableCalcToolAdministratorFunctions();
                        // The user name in the message comes from the string form of
                        // Utility.LogonUser.
                        AddMessage("User '" + Utility.LogonUser + "' can not update the tool library...", Status.NotOK);
                    }
                    else
                    {
                        EnableCalcToolAdministratorFunctions();
                        AddMessage("User '" + Utility.LogonUser + "' can update the tool library...", Status.Ok);
                    }
                }
            }

            // mustLoadGrids is true whenever bindTools has no current tool, which also covers an
            // earlier load that returned an empty list. In that case entering again reloads.
            if (mustLoadGrids)
            {
                //Only load grids if they are not previously loaded (ie. when entering the task for first time)
                ListToolsByBackgroundWorker();
            }

            base.EnterTool();
        }

        #endregion

        #region BackgroundWorker-events

        /// <summary>
        /// Runs on the worker thread. The argument is either null or a ToolFilter built by
        /// ListToolsByBackgroundWorker, and the result is handed to
        /// backgroundWorkerTools_RunWorkerCompleted.
        /// </summary>
        private void backgroundWorkerTools_DoWork(object sender, DoWorkEventArgs e)
        {
            ToolFilter filter = null;
            if (e.Argument is ToolFilter)
            {
                filter = (ToolFilter) e.Argument;
            }

            // A null filter reads the whole library, and any filter goes to the filtered query.
            // The casts in FillToolTypeCombo, UpdateToolCountText and SortToolList expect the
            // result to be a BindingList<ICalculationTool>.
            var list = filter == null ? _library.ToolsFromLibrary : _library.GetToolsFromLibrary(filter.ToolType, filter.ToolName);
            e.Result = list;
        }

        private void backgroundWorkerRevisions_DoWork(object sender, DoWorkEventArgs e)
        {
            //Background task for loading the versions/revision history of a tool
            var tool = (ICalculationTool) e.Argument;
            var revisions = _library.GetVersions(tool);
            // Repeats the query until at least one version comes back. The & evaluates both
            // operands, and a null tool stops the loop before its body runs.
            while (revisions.Count == 0 & tool != null)
            {
                revisions = _library.GetVersions(tool);
            }

            e.Result = revisions;
        }

        private void backgroundWorkerTools_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Refresh tool library list
            bindTools.DataSource = e.Result;
            // The combo is filled only while it has no items. The first load starts from EnterTool
            // with both filter fields blank, so it lists the types of the whole library, and later
            // filtered loads never narrow it. If the first load is empty, FillToolTypeCombo
            // returns early and the next completed load tries again.
            if (cboToolType.Items.Count == 0)
            {
                FillToolTypeCombo();
            }

            //update the tools count
            UpdateToolCountText();
        }

        private void FillToolTypeCombo()
        {
            // Collects each distinct ToolTypeDescription once, in the order the tools first show
            // it.
            List<string> toolTypes = new List<string>();
            var calcTools = (BindingList<ICalculationTool>)bindTools.DataSource;
            if (calcTools == null  || calcTools.Count == 0)
            {
                return;
            }

            foreach (ICalculationTool tool in calcTools)
            {
                if (!toolTypes.Contains(tool.ToolTypeDescription))
                {
                    toolTypes.Add(tool.ToolTypeDescription);
                }
            }

            // The handler is detached while the items are replaced, so filling the combo does not
            // start a reload through cboToolType_SelectedIndexChanged. It is attached again
            // afterwards.
            cboToolType.SelectedIndexChanged -= cboToolType_SelectedIndexChanged;
            CellStyles.FillCombo(cboToolType, toolTypes, true);
            cboToolType.SelectedIndexChanged += cboToolType_SelectedIndexChanged;
        }

        private void backgroundWorkerRevisions_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Refresh revision history list given output from backgroundWorkerRevisions_DoWork
            bindRevisions.DataSource = e.Result;
        }

        #endregion

        #region Form events

        /// <summary>
        /// Any change of the selected type reloads the list with the current type and name filters.
        /// </summary>
        private void cboToolType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListToolsByBackgroundWorker();
        }

        /// <summary>
        /// Leaving the name box applies the typed name. txtToolName_KeyDown does the same for the
        /// Enter key.
        /// </summary>
        private void txtToolName_Leave(object sender, EventArgs e)
        {
            ListToolsByBackgroundWorker();
        }

        private void btnAddTool_Click(object sender, EventArgs e)
        {
            AddTool();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditTool();
        }

        private void btnEditRevision_Click(object sender, EventArgs e)
        {
            EditToolRevision();
        }

        private void btnSyncSubRevision_Click(object sender, EventArgs e)
        {
            // Downloads the current row of the revision grid, not the current tool row, so the
            // user can fetch any listed version.
            DownloadTool((ICalculationTool) bindRevisions.Current, false);
        }

        private void btnSyncOpenSubRevision_Click(object sender, EventArgs e)
        {
            DownloadTool((ICalculationTool) bindRevisions.Current, true);
        }

        private void btnDeleteTool_Click(object sender, EventArgs e)
        {
            DeleteTool();
        }

        private void btnCheckIn_Click(object sender, EventArgs e)
        {
            CheckInTool();
        }

        private void btnCheckOut_Click(object sender, EventArgs e)
        {
            CheckOutTool();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshForm();
        }

        private void RefreshForm()
        {
            // Utility.ResetContent runs before the reload. The type combo is not refilled, because
            // it already has items.
            Utility.ResetContent();
            ListToolsByBackgroundWorker();
        }

        private void gridTools_DragDrop(object sender, DragEventArgs e)
        {
            // Non-administrators can't add files by dropping them. gridTools_DragOver also leaves
            // the drop effect unset for them.
            if (!Utility.LogonUser.IsToolAdmin)
            {
                return;
            }

            if (e.Data.GetDataPresent("FileDrop"))
            {
                var files = (string[]) e.Data.GetData("FileDrop");
                // A single file is checked with AllowAttachment(file, true) and goes straight to
                // the add dialog, with no count confirmation. Several files need one Yes first,
                // and then each allowed file opens its own add dialog.
                if (files.Length == 1)
                {
                    if (Util.AllowAttachment(files[0], true))
                    {
                        AddTool(files[0]);
                    }
                }
                else
                {
                    var question = "Add ";
                    var filecount = files.Length;
                    var drop = MessageBox.Show(question + filecount + " tools to the library?", "Add tools", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (drop == DialogResult.Yes)
                    {
                        var excludedFiles = string.Empty;
                        Cursor = Cursors.WaitCursor;
                        var includedFiles = 0;
                        foreach (var file in files)
                        {
                            if (Util.AllowAttachment(file, false))
                            {
                                AddTool(file);
                                includedFiles++;
                            }
                            else
                            {
                                // Rejected paths are gathered one per line and reported together
                                // after all the other files have been handled.
                                excludedFiles += file + "\r\n";
                            }
                        }
                        if (excludedFiles != string.Empty)
                        {
                            MessageBox.Show("The following files were too large:\r\n\r\n" + excludedFiles);
                        }
                        Cursor = Cursors.Default;
                    }
                }
                // Runs for every file drop, including one where the user answered No.
                Utility.BackgroundSaving.Save("Admin Calc Tools - Drag/Drop");
            }
        }

        private void gridTools_DragOver(object sender, DragEventArgs e)
        {
            if (Utility.LogonUser.IsToolAdmin)
            {
                // Copy is offered only when the drag carries dropped files; any other data gets
                // None.
                e.Effect = e.Data.GetDataPresent("FileDrop") ? DragDropEffects.Copy : DragDropEffects.None;
            }
        }

        private void gridTools_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The hit test uses the current mouse position converted to grid coordinates, and only
            // a hit on a cell (not a header or empty space) asks to open.
            var clientPoint = gridTools.PointToClient(Control.MousePosition);
            var hitTestInfo = gridTools.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTestInfo != null && hitTestInfo.Type == DataGridViewHitTestType.Cell)
            {
                // The tool opened is the current row of the revision grid. That is the first
                // version listed for the selected tool unless another revision row was picked.
                var tool = (ICalculationTool) bindRevisions.Current;
                if (tool == null)
                {
                    return;
                }

                var doOpen = MessageBox.Show("Download and open the '" + tool.Name + "' tool?", "Tool Library",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (doOpen == DialogResult.OK)
                {
                    DownloadTool(tool, true);
                }
            }
        }

        private void bindTools_CurrentChanged(object sender, EventArgs e)
        {
            // Revisions are loaded on the UI thread through ListRevisions, but not while a tools
            // load is running on the worker.
            if (!backgroundWorkerTools.IsBusy)
            {
                ListRevisions();
            }
        }

        private void ListToolsByBackgroundWorker()
        {
            // A request made while a load is running is dropped, not queued. The filter fields
            // shown after that load may therefore differ from the ones it used.
            if (!backgroundWorkerTools.IsBusy)
            {
                ToolFilter filter = null;
                // A filter is built only if either field holds something other than spaces. Both
                // values are trimmed, so a name of "  " with no type selected becomes a null
                // filter and loads the whole library.
                if (cboToolType.Text.Trim() != string.Empty || txtToolName.Text.Trim() != string.Empty)
                {
                    filter = new ToolFilter(cboToolType.Text.Trim(), txtToolName.Text.Trim());
                }

                backgroundWorkerTools.RunWorkerAsync(filter);
            }
        }

        /// <summary>
        /// Turns on the six buttons that change the library. Refresh and the two download buttons
        /// are never disabled by these two methods.
        /// </summary>
        private void EnableCalcToolAdministratorFunctions()
        {
            btnAddTool.Enabled = true;
            btnEdit.Enabled = true;
            btnDeleteTool.Enabled = true;
            btnCheckIn.Enabled = true;
            btnCheckOut.Enabled = true;
            btnEditRevision.Enabled = true;
        }

        private void DisableCalcToolAdministratorFunctions()
        {
            btnAddTool.Enabled = false;
            btnEdit.Enabled = false;
            btnDeleteTool.Enabled = false;
            btnCheckIn.Enabled = false;
            btnCheckOut.Enabled = false;
            btnEditRevision.Enabled = false;
        }

        private void ListRevisions()
        {
            Cursor = Cursors.WaitCursor;
            var currentTool = (ICalculationTool) bindTools.Current;
            // The grid is cleared first, so a null current tool leaves an empty history rather
            // than the previous tool's revisions.
            bindRevisions.DataSource = null; //Clear
            if (currentTool != null)
            {
                var revisions = _library.GetVersions(currentTool);
                // Unlike the worker variant, this retries GetVersions only once when it returns an
                // empty list, so a tool with no versions shows an empty revision history.
                if (revisions.Count == 0)
                {
                    revisions = _library.GetVersions(currentTool);
                }

                bindRevisions.DataSource = revisions;
            }

            Cursor = Cursors.Default;
        }

        private void DownloadTool(ICalculationTool tool, bool launchTool)
        {
            if (tool != null)
            {
                try
                {
                    // The check-out folder setting is trimmed, and ValidateCheckOutPath shows its
                    // own warning, so a failed check just returns.
                    var outFolder = BL.Properties.Settings.Default.ToolCheckOutPath.Trim();
                    if (!ValidateCheckOutPath(outFolder))
                    {
                        return;
                    }

                    // Downloads are stored under the tool's FullName. Check-out and check-in use
                    // the file name of OriginalPath instead.
                    var clientFilePath = Path.Combine(outFolder, tool.FullName);
                    var clientInfo = new FileInfo(clientFilePath);

                    bool alreadyDownloaded = true;
                    var currentTool = tool.ByteArray;

                    if (clientInfo.Exists)
                    {
                        Exception e;
                        // A read error on an existing local file is taken to mean the file is open
                        // elsewhere, and nothing is overwritten.
                        var clientTool = IOHelper.FileToByteArray(clientFilePath, out e);

                        if (e != null)
                        {
                            AddMessage("Unable to download as tool already is opened on " + clientFilePath,
                                Status.NotOK);
                            return;
                        }

                        // Identical bytes keep alreadyDownloaded true and skip the question. The
                        // file is still written again below, which also resets its read-only
                        // attribute.
                        if (!IOHelper.CompareByteArrays(clientTool, currentTool))
                        {
                            alreadyDownloaded = false;
                            var message =
                                MessageBox.Show(
                                    "Overwrite file on client?" + "\n\n" + "Current path:" + "\n" +
                                    clientFilePath.Replace("\\", "\\"), "Load Calculation Tool", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question);
                            if (message == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        alreadyDownloaded = false;
                    }

                    _library.Save(currentTool, clientFilePath);
                    // A tool that is not checked out is written read-only, so the local copy can
                    // be edited in place only while the tool is checked out.
                    System.IO.File.SetAttributes(clientFilePath, !tool.CheckOutStatus ? FileAttributes.ReadOnly : FileAttributes.Normal);
                    if (!alreadyDownloaded)
                    {
                        // Version 1 is reported as the head revision. For example, a missing local
                        // file with Version 3 gives "Copied revision 3 of tool to ...".
                        if (tool.Version == 1)
                        {
                            AddMessage("Copied head revision of tool to " + clientFilePath, Status.Ok);
                        }
                        else
                        {
                            AddMessage(
                                "Copied revision " + tool.Version + " of tool to " + clientFilePath, Status.Ok);
                        }
                    }
                    else
                    {
                        AddMessage(
                            "Revision " + tool.Version + " of tool is already downloaded to " + clientFilePath,
                            Status.Ok);
                    }

                    if (launchTool)
                    {
                        // Opens the file with the application the shell associates with it. When
                        // launchTool is false, the file is only copied.
                        Process.Start(clientFilePath);
                    }
                    
                }
                catch (Exception ex)
                {
                    ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to load calculation tool.",true, ex);
                }
            }
        }

        private void AddTool()
        {
            AddTool(string.Empty);
        }

        private void AddTool(string fileName)
        {
            var frmTool = new frmCalculationTool();
            // An empty string means no preset path: the user picks the file in the dialog. A drop
            // passes the dropped path.
            if (fileName != string.Empty)
            {
                frmTool.OriginalPath = fileName;
            }

            if (frmTool.ShowDialog(this) == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;
                // The library creates the tool from the chosen file. A null result ends the add
                // quietly, apart from restoring the cursor.
                var tool = _library.AddTool(frmTool.OriginalPath, frmTool.ToolName, frmTool.RevisionDescription);
                if (tool != null)
                {
                    tool.RuleEdition = frmTool.RuleEdition;
                    tool.ResponsibleUnit = frmTool.ResponseUnit;
                    tool.Name = frmTool.ToolName;
                    tool.RuleReference = frmTool.RuleReference;
                    tool.Description = frmTool.Description;
                    tool.RevisionDateSort = DateTime.Now;
                    tool.RevisionAction = ActionType.Add;
                    tool.ToolTypeDescription = frmTool.ToolType;
                    try
                    {
                        // The source file on disk is made read-only once it is in the library.
                        File.SetAttributes(frmTool.OriginalPath, FileAttributes.ReadOnly);
                        Utility.BackgroundSaving.Save("Admin Calc Tools - Add tool", tool,SavingType.Add);
                        // The tool must be added to the list before its index can be found.
                        // Setting Position then selects it, which raises CurrentChanged and loads
                        // its revisions.
                        bindTools.Add(tool);
                        UpdateToolCountText();
                        bindTools.CurrencyManager.Position = ((BindingList<ICalculationTool>) bindTools.DataSource).IndexOf(tool);
                    }
                    catch (Exception ex)
                    {
                        Cursor = Cursors.WaitCursor;
                        ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to add calculation tool.",false, ex);
                    }
                }
                Cursor = Cursors.Default;
            }
        }

        private void UpdateToolCountText()
        {
            // With no data source loaded yet, the label keeps its previous text.
            var tools = ((BindingList<ICalculationTool>)bindTools.DataSource);
            if (tools != null)
            {
                lblToolCount.Text = "Number of calculation tools in the library: " + tools.Count;
            }
        }

        private void DeleteTool()
        {
            var tool = (ICalculationTool) bindTools.Current;
            if (tool == null)
            {
                return;
            }

            var delete = MessageBox.Show("Delete the '" + tool.Name + "' tool?", "Delete tool", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (delete == DialogResult.Yes)
            {
                // The library delete runs first, then the row is removed. Removing the current row
                // moves the current position, which loads the revisions of the next selected tool.
                _library.DeleteTool(tool);
                bindTools.RemoveCurrent();
                // The local reference still holds the deleted tool, so its name is available for
                // the message and for the delete save.
                AddMessage("Deleted tool '" + tool.Name + "'", Status.Ok);
                Utility.BackgroundSaving.Save("Admin Calc Tools - Delete tool", tool, SavingType.Delete);
                UpdateToolCountText();
            }
        }

        private void CheckInTool()
        {
            try
            {
                var tool = (ICalculationTool)bindTools.Current;
                if (tool != null)
                {
                    var clientFolder = BL.Properties.Settings.Default.ToolCheckOutPath.Trim();

                    if (!ValidateCheckOutPath(clientFolder))
                    {
                        return;
                    }

                    // Uses the same folder and file name as CheckOutTool, so a check-in finds the
                    // file that a check-out wrote.
                    var clientFilePath = Path.Combine(clientFolder, Path.GetFileName(tool.OriginalPath));
                    // Captured before CheckIn runs. This value becomes RevisionResponsible and is
                    // also the user that the next check compares against.
                    var checkoutResponsible = tool.CheckedOutResponsible;

                    // The guards run in order: not checked out, local file missing, checked out by
                    // another user, file open elsewhere. The first one that fails reports why and
                    // stops.
                    if (!tool.CheckOutStatus)
                    {
                        AddMessage("Unable to check in as the tool has not been checked out", Status.NotOK);
                        return;
                    }

                    if (!File.Exists(clientFilePath))
                    {
                        AddMessage("Unable to check in as the tool is not found on " + clientFilePath, Status.NotOK);
                        return;
                    }

                    // The check-out owner is compared with the Windows user name, ignoring case.
                    if (!checkoutResponsible.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
                    {
                        AddMessage("Unable to check in  as the tool is checked out by another user (" + checkoutResponsible.ToUpper() + ")", Status.NotOK);
                        return;
                    }

                    if (FileVisitor.CheckIfFileIsOpen(clientFilePath))
                    {
                        AddMessage("Unable to check in as the tool is open in another application from " + clientFilePath, Status.NotOK);
                        return;
                    }

                    var frmTool = new frmCalculationTool(tool, true);
                    frmTool.SetUpdateRevisionMode();
                    if (frmTool.ShowDialog(this) == DialogResult.OK)
                    {
                        string message;
                        // The library's copy is updated only if CheckIn succeeds. A failure shows
                        // the returned message, and the revision fields and the local file are
                        // left untouched.
                        if (tool.CheckIn(clientFilePath, out message))
                        {
                            tool.RevisionDateSort = DateTime.Now;
                            tool.RevisionDescription = frmTool.RevisionDescription;
                            tool.RevisionResponsible = checkoutResponsible;
                            tool.RevisionAction = ActionType.CheckIn;
                            // The local copy goes back to read-only, in line with DownloadTool for
                            // tools that are not checked out.
                            File.SetAttributes(clientFilePath, FileAttributes.ReadOnly);

                            var save = Utility.BackgroundSaving;
                            // Set before Save, so the grids are refreshed through
                            // RefreshWhenCheckIn as that save completes.
                            save.CallBack = RefreshWhenCheckIn;
                            save.Save("Admin Calc Tools - Check in tool", tool, SavingType.Edit);
                            AddMessage("Tool '" + tool.Name + "' checked in successfully", Status.Ok);
                        }
                        else
                        {
                            MessageBox.Show(message, "Check in tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("You must select a tool from the list", "Check in tool", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to check in tool.",true, ex);
            }
        }

        private void RefreshWhenCheckIn()
        {
            // Rebinds both lists and the current item, then reloads the revision list so the new
            // check-in entry appears.
            bindTools.ResetBindings(false);
            bindRevisions.ResetBindings(false);
            bindTools.ResetCurrentItem();
            ListRevisions();
        }

        private static bool ValidateCheckOutPath(string path)
        {
            // Returns false after showing its own warning. Both an empty setting and a folder
            // without write permission count as invalid.
            bool isValid = true;
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("You must specify a check out folder in the Settings-task.", "Tool library", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                isValid = false;
            }
            else if (!CheckFolderWritePermission(path))
            {
                MessageBox.Show(string.Format("You do not have write permission on {0}. Please check it or contact your IT Administrator.", path),
                                         "Tool library", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                isValid = false;
            }
            return isValid;
        }

        private static bool CheckFolderWritePermission(string path)
        {
            // Proves write access by actually creating a randomly named .txt file in the folder.
            string testFile = Path.Combine(path, Path.GetRandomFileName() + ".txt");
            try
            {
                using (StreamWriter writer = new StreamWriter(testFile))
                {
                    writer.WriteLine("This file is used to check permission.");
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Only UnauthorizedAccessException means no permission. Other errors, such as a
                // missing folder, propagate to the caller, which is why CheckOutTool wraps its
                // check in a catch for IOException.
                return false;
            }
            finally
            {
                // The probe file is removed whether the write succeeded or failed.
                if (File.Exists(testFile))
                {
                    File.Delete(testFile);
                }
            }
            return true;
        }

        private void CheckOutTool()
        {
            var tool = (ICalculationTool) bindTools.Current;
            if (tool == null)
            {
                MessageBox.Show("You must select a tool from the list", "Check out tool", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            string message;
            
            var clientFile = BL.Properties.Settings.Default.ToolCheckOutPath.Trim();
            try
            {
                if (!ValidateCheckOutPath(clientFile))
                {
                    return;
                }
            }
            catch (IOException ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to check out tool.", true, ex);
                return;
            }

            var clientFilePath = Path.Combine(clientFile, Path.GetFileName(tool.OriginalPath));

            // CheckOut runs before the save and the file write. If it fails, the local copy is
            // left as it is.
            if (tool.CheckOut(out message))
            {
                if (File.Exists(clientFilePath))
                {
                    // Any local copy is removed before the file is written, so the file written
                    // below always comes from the library and is never an older local edit.
                    FileVisitor.DeleteFile(clientFilePath);                
                }

                // The action is recorded and saved before the file is written. If the write then
                // fails, the tool stays checked out with no local copy.
                tool.RevisionAction = ActionType.Checkout;
                Utility.BackgroundSaving.Save("Admin Calc Tools - Check out tool", tool, SavingType.Edit);
                bindTools.ResetBindings(false);
                try
                {
                    // Writes the library content of the tool to the check-out folder. Only the two
                    // exception types caught below are handled here, and any other exception
                    // leaves this method.
                    _library.Save(tool, clientFilePath);

                    var message2 =
                        MessageBox.Show(
                            "The tool has been checked out to:" + "\n" + clientFilePath + "\n" + "\n" +
                            "Do you want to open it for edit?", "Check out tool", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Information);
                    if (message2 == DialogResult.Yes)
                    {
                        Process.Start(clientFilePath);
                    }

                    gridTools.Invalidate();
                }
                catch (Win32Exception ex)
                {
                    // Raised when no application is associated with the file type, after the file
                    // has already been written.
                    ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to find application associated with the tool.",true, ex);
                }
                catch (FileNotFoundException ex)
                {
                    ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools), "Unable to open tool as file is not found.", true, ex);
                }
            }
            else
            {
                MessageBox.Show(message, "Check out tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void EditTool()
        {
            var mainProp = (ICalculationTool) bindTools.Current;
            if (mainProp != null)
            {
                // Opens the dialog with the tool's current values. Cancelling changes nothing.
                var frmTool = new frmCalculationTool(mainProp, false);
                if (frmTool.ShowDialog(this) == DialogResult.OK)
                {
                    // Called before the form values are copied, so the copied values are not
                    // overwritten by it.
                    mainProp.InitialMissingAttributes();
                    mainProp.RuleEdition = frmTool.RuleEdition;
                    mainProp.ResponsibleUnit = frmTool.ResponseUnit;
                    mainProp.RuleReference = frmTool.RuleReference;
                    mainProp.ToolTypeDescription = frmTool.ToolType;
                    mainProp.Description = frmTool.Description;
                    mainProp.RevisionDescription = frmTool.RevisionDescription;
                    mainProp.Name = frmTool.ToolName;
                    Utility.BackgroundSaving.Save("Admin Calc Tools - Edit tool", mainProp, SavingType.Edit);
                    // Redraws the edited row and reloads its history so the saved edit shows in
                    // both grids.
                    bindTools.ResetCurrentItem();
                    ListRevisions();
                    bindRevisions.ResetBindings(false);
                }
            }
        }

        private void EditToolRevision()
        {
            try
            {
                // Works on the selected revision, not the tool row. Only its revision description
                // and action change.
                var tool = (ICalculationTool) bindRevisions.Current;
                if (tool != null)
                {
                    var frmTool = new frmCalculationTool(tool, false);
                    frmTool.SetUpdateRevisionMode();
                    if (frmTool.ShowDialog(this) == DialogResult.OK)
                    {
                        tool.RevisionDescription = frmTool.RevisionDescription;
                        tool.RevisionAction = ActionType.EditRevisionInfo;
                        Utility.BackgroundSaving.Save("Admin Calc Tools - Edit tool revision", tool,SavingType.Edit);
                        ListRevisions();
                        bindRevisions.ResetBindings(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(AdminCalcTools),"Unable to edit calculation tool revision.",true, ex);
            }
        }

        private void AddMessage(string message, Status status)
        {
            // Each entry is prefixed with the local short time. The icon index comes from the
            // image key that has the name of the status.
            message = DateTime.Now.ToShortTimeString() + " " + message;
            var lvi = new ListViewItem(message) {ImageIndex = imageList.Images.IndexOfKey(status.ToString())};
            lvMessages.Items.Add(lvi);
        }

        #endregion

        private void gridTools_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (toolLibHeaderBusy)
                return;

            // If this column is already being sorted, use it in the reverse, otherwise set to standard.
            _calculationsortdirection = (_calculationsortcolumn == e.ColumnIndex) ? -_calculationsortdirection : 1;
            _calculationsortcolumn = e.ColumnIndex;
            toolLibHeaderBusy = true;
            // The finally block clears the busy flag even if sorting throws, so later header
            // clicks still sort.
            try
            {
                SortToolList();
            }
            finally
            {
                toolLibHeaderBusy = false;
            }
        }

        private void SortToolList()
        {
            var dataSource = (BindingList<ICalculationTool>)bindTools.DataSource;
            // The rows are copied into a plain list for sorting, and the same BindingList instance
            // is refilled afterwards, so code holding that list still sees the new order.
            var tools = dataSource.ToList();

            // Determine column being sorted and perform the sorting.
            if (gridTools.Columns[_calculationsortcolumn] == columnToolName)
            {
                tools.Sort((t1, t2) => _calculationsortdirection*t1.Name.CompareTo(t2.Name));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolType)
            {
                tools.Sort((t1, t2) => _calculationsortdirection*t1.ToolTypeDescription.CompareTo(t2.ToolTypeDescription));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolDescription)
            {
                tools.Sort((t1, t2) => _calculationsortdirection*t1.Description.CompareTo(t2.Description));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolRuleRef)
            {
                tools.Sort((t1, t2) => _calculationsortdirection*t1.RuleReference.CompareTo(t2.RuleReference));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolResponsibleUnit)
            {
                // Equal units fall back to Name, and the direction multiplies the tie-break too,
                // so a descending sort also reverses the names within a unit.
                tools.Sort((t1, t2) => _calculationsortdirection * (t1.ResponsibleUnit.CompareTo(t2.ResponsibleUnit) == 0 ? t1.Name.CompareTo(t2.Name) : t1.ResponsibleUnit.CompareTo(t2.ResponsibleUnit)));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolRuleEdition)
            {
                tools.Sort((t1, t2) => _calculationsortdirection * (t1.RuleEdition.CompareTo(t2.RuleEdition) == 0 ? t1.Name.CompareTo(t2.Name) : t1.RuleEdition.CompareTo(t2.RuleEdition)));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolFileName)
            {
                tools.Sort((t1, t2) => _calculationsortdirection * t1.FullName.CompareTo(t2.FullName));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolFileLastModified)
            {
                // Sorts on RevisionDateSort rather than on the displayed RevisionDate text, so the
                // order follows the actual time.
                tools.Sort((t1, t2) => _calculationsortdirection * t1.RevisionDateSort.CompareTo(t2.RevisionDateSort));
            }
            else if (gridTools.Columns[_calculationsortcolumn] == columnToolCheckOutStatus)
            {
                tools.Sort((t1, t2) => _calculationsortdirection * t1.CheckOutStatus.CompareTo(t2.CheckOutStatus));
            }

            // Repopulate the dataset with the new order.
            dataSource.Clear();
            foreach (var calculationTool in tools)
            {
                dataSource.Add(calculationTool);
            }
            
            // Refresh the dataset.
            bindTools.DataSource = null;
            bindTools.DataSource = dataSource;
            gridTools.DataSource = null;
            gridTools.DataSource = bindTools;
            gridTools.Invalidate();
        }

        /// <summary>
        /// Return applies the typed name at once, without waiting for the box to lose focus.
        /// </summary>
        private void txtToolName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter key pressed in text field.
            if (e.KeyCode == Keys.Return)
                ListToolsByBackgroundWorker();
        }
    }
}
