/*
 * Handles the user actions of a form that manages the calculations, attachments and drawings of
 * the selected project. It edits a row, moves drawings between project and calculation, adds,
 * edits, deletes or copies drawings, turns dropped files into attachments and sorts the grid. Most
 * handlers read the current project proxy from projectsBindingSource.Current and the current row
 * from GetCurrentLightCalculation. They change the model and then queue persistence through
 * BackgroundSaving.Save. State shared across handlers: _filteredcalclist backs dgvAttaCalcs,
 * _drawinglist mirrors the items of cboDrawing, and _lcsortcolumn with _lcsortdirection carry the
 * sort state from one header click to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Data.SqlTypes;
using System.Collections;

using GALDALOR.BRIX.Win;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.Common.MVVM;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        /// <summary>
        /// Returns true when any project in the binding list has status "Ongoing" and a name
        /// different from currentProjectName, both compared case-insensitively. For example, with
        /// projects "A" (Ongoing) and "B" (Closed) and current name "a", no project qualifies and
        /// the result is false.
        /// </summary>
        private bool HasTargetProjectsToCopy(string currentProjectName)
        {
            List<ILightProjectProxy> data = projectsBindingSource.List.Cast<ILightProjectProxy>().ToList();
            // ToList always yields a list, so in practice only an empty binding list reaches the
            // false result here.
            if (data == null || data.Count == 0)
            {
                return false;
            }

            return data.Where(p => string.Compare(p.Status, "Ongoing", true) == 0 && string.Compare(p.ProjectName, currentProjectName, true) != 0).Any();
        }

        /// <summary>
        /// Matching is by Calculation.OID, not by object reference, so a different wrapper around
        /// the same stored calculation still counts as activated. A null argument or an empty
        /// activation list gives false.
        /// </summary>
        private bool IsLightCalculationActivated(ILightCalculation lightCalculation)
        {
            if (lightCalculation == null ||
                ActivatedLightCalculations == null ||
                ActivatedLightCalculations.Count <= 0)
            {
                return false;
            }

            return ActivatedLightCalculations.Any(lc => lc.Calculation.OID == lightCalculation.Calculation.OID);
        }

        /// <summary>
        /// Opens the editor that fits the row kind, then refreshes data and redraws the
        /// calculation's node in tvFunctions. In online mode the calculation is refreshed before
        /// editing, so the lock and opened-by checks in ModifyCalculation see current values.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            ILightCalculation lc = GetCurrentLightCalculation();
            if (lc != null)
            {
                if (lc.IsAttachment)
                {
                    ModifyAttachment(lc.Attachment);
                }
                else if (lc.IsCalculation)
                {
                    if (ObjectContainer.CurrentMode == ConnectionMode.Online)
                    {
                        lc.Calculation.Refresh();
                    }

                    ModifyCalculation(lc.Calculation);
                }

                if (lc.IsAttachment || lc.IsCalculation)
                {
                    ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
                    // After a calculation edit, online mode reloads the whole project database,
                    // while offline mode only refreshes the calculation itself.
                    if (lc.IsCalculation)
                    {
                        if (ObjectContainer.CurrentMode == ConnectionMode.Online)
                        {
                            lpp.RefreshDataBase();
                        }
                        else
                        {
                            lc.Calculation.Refresh();
                        }
                    }
                    // The null-conditional chain passes null to SetRecentProject when no project
                    // is current.
                    RecentProjects.SetRecentProject(lpp?.RealLightProject?.ProjectName);
                }

                // The node is removed and added again with the calculation's current name, so a
                // rename shows in the tree. The new node goes to the end of the owner's node
                // collection rather than back to its old position.
                TreeNode owner = FindOwnerNode(tvFunctions.Nodes, lc.Calculation.OID);
                if (owner != null)
                {
                    TreeNode n = FindCalculationNode(owner.Nodes, lc.Calculation);
                    if (n != null)
                    {
                        owner.Nodes.Remove(n);
                        TreeNode w = owner.Nodes.Add(lc.Calculation.CalculationName);
                        w.Tag = lc.Calculation;
                        WorkflowCommon.FixCalculationTreeIcon(w, lc.Calculation);
                    }
                }
            }

            // Forces the grid to repaint so edited values appear without rebinding.
            dgvAttaCalcs.Invalidate();
        }

        /// <summary>
        /// Collects the names of every row in the filtered grid list, including attachment rows.
        /// The list is handed to the edit dialog.
        /// </summary>
        private IList<string> GetCalculationNames()
        {
            return _filteredcalclist.Cast<ILightCalculation>().Select(lc => lc.Name).ToList();
        }

        /// <summary>
        /// Refuses to edit when another user holds the lock or has the calculation open, unless the
        /// current user is a tool administrator. Both sides are upper-cased, so user names match
        /// case-insensitively, and an empty name means nobody.
        /// </summary>
        private void ModifyCalculation(ICalculation calc)
        {
            if (calc != null)
            {
                // The current employee is looked up by Windows user name; only its IsToolAdmin
                // flag is used, to override the lock and open checks.
                IEmployee me = ServiceContainer.Current.GetObject<IEmployee>(Environment.UserName);

                string openby = calc.OpenedBy.ToUpper();
                string lockby = calc.LockedBy.ToUpper();

                // The lock is checked before the open state, so a calculation that is both locked
                // and opened by others reports the lock.
                if (lockby != "" && lockby != Environment.UserName.ToUpper() && !me.IsToolAdmin)
                {
                    IEmployee whom = ServiceContainer.Current.GetObject<IEmployee>(lockby);
                    // The employee object is concatenated into the message, so its ToString text
                    // names the user.
                    MessageBox.Show("This calculation is locked by " + whom, "Edit calculation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                if (openby != "" && openby != Environment.UserName.ToUpper() && !me.IsToolAdmin)
                {
                    IEmployee whom = ServiceContainer.Current.GetObject<IEmployee>(openby);
                    MessageBox.Show("This calculation is opened by " + whom, "Edit calculation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                frmAddCalculation dlgEdit = new frmAddCalculation(calc, GetCalculationNames());
                if (dlgEdit.ShowDialog() == DialogResult.OK)
                {
                    // An OK result with an empty tool ProgID is treated as no tool chosen, and
                    // nothing is written to the calculation.
                    if (dlgEdit.CalculationProgID != "")
                    {
                        SetCalculationData(calc, dlgEdit, false);
                    }
                    else
                    {
                        MessageBox.Show("No tool was selected", "Edit calculation");
                    }
                }
                // Runs whether the dialog was accepted or cancelled, so the button states always
                // follow the calculation's current state.
                UpdateCalculationButtonsUIStatus();
            }
        }

        /// <summary>
        /// Moves the selected drawing from the current calculation to the current project. It is
        /// detached only if the calculation owns it, and nothing happens without a selected
        /// drawing.
        /// </summary>
        private void btnAssignToProject_Click(object sender, EventArgs e)
        {
            IDrawing d = (IDrawing)cboDrawing.SelectedItem;
            if (d != null)
            {
                ILightCalculation lc = GetCurrentLightCalculation();
                ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
                ILightProject lp = lpp?.RealLightProject;
                if (lc != null && lc.IsOwner(d))
                {
                    lc.Detach(d);
                }
                if (lp != null)
                {
                    lp.Attach(d);
                }
            }
        }

        /// <summary>
        /// Mirror of btnAssignToProject_Click: the drawing is detached from the project if the
        /// project owns it, then attached to the current calculation.
        /// </summary>
        private void btnAssignToCalculation_Click(object sender, EventArgs e)
        {
            IDrawing d = (IDrawing)cboDrawing.SelectedItem;
            if (d != null)
            {
                ILightCalculation lc = GetCurrentLightCalculation();
                ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
                ILightProject lp = lpp?.RealLightProject;
                if (lp != null && lp.IsOwner(d))
                {
                    lp.Detach(d);
                }
                if (lc != null)
                {
                    lc.Attach(d);
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The wait cursor stays up for the whole of DeleteCalculations and is reset once it
            // returns.
            this.Cursor = Cursors.WaitCursor;
            DeleteCalculations();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Adds image files as drawings under the node selected in tvFunctions. Nothing happens
        /// without a current project or while offline, and a file is silently skipped when no tree
        /// node is selected.
        /// </summary>
        private void btnAddDrawing_Click(object sender, EventArgs e)
        {
            if (GetCurrentLightProject() == null || OfflineService.IsOffline)
            {
                return;
            }

            OpenFileDialog dlgOpen = new OpenFileDialog
            {
                Multiselect = true,
                CheckFileExists = true,
                Filter = "All known types (*.jpg, *.gif, *.png, *.bmp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp|All files (*.*)|*.*||",
                RestoreDirectory = true
            };

            string str = "";
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                NMCP.Common.Win.Util.UnlockOpenFileDialog(dlgOpen);

                foreach (string file in dlgOpen.FileNames)
                {
                    // Each file must pass AllowDrawing with the configured maximum drawing size
                    // and deny-or-warn setting before it is considered.
                    if (NMCP.Common.Win.Util.AllowDrawing(file, true, WorkflowManager.BL.Utility.GetMaximumDrawingSize(), WorkflowManager.BL.Utility.GetDenyWarn()))
                    {
                        ITreeObject parent = (ITreeObject)tvFunctions.SelectedNode?.Tag;
                        if (parent != null)
                        {
                            try
                            {
                                // Loads the file only to prove it decodes as an image. A file that
                                // throws is listed in the warning shown after the loop, and no
                                // drawing is created for it.
                                Image.FromFile(file);
                                IDrawing d = parent.AddDrawing(file);
                                if (d != null)
                                {
                                    // show the new drawing in the list
                                    cboDrawing.SelectedIndex = cboDrawing.Items.Add(d);
                                    // _drawinglist is kept in step with the combo items so later
                                    // removals find the same object in both.
                                    _drawinglist.Add(d);

                                    // Each added drawing is queued for saving separately, together
                                    // with the tree object that owns it.
                                    BackgroundSaving.Save(
                                        "Manage Calculations Tool - Add drawing",
                                        parent, 
                                        d, SavingType.Add);
                                }
                            }
                            catch
                            {
                                str += "\r\n" + file + " (not an image?)";
                            }
                        }
                    }
                }
                if (str != "")
                {
                    MessageBox.Show("Failed to add the following file(s)\r\n" + str, "New Drawing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Returns the project behind the current binding item, or null when there is none. With
        /// reload set, the proxy's database is refreshed first, so the returned project reflects
        /// stored data.
        /// </summary>
        private ILightProject GetCurrentLightProject(bool reload=false)
        {
            ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
            if (reload && lpp != null)
            {
                lpp.RefreshDataBase();
            }
            return lpp?.RealLightProject;
        }

        /// <summary>
        /// Same as GetCurrentLightProject but returns the proxy itself, after the optional refresh.
        /// </summary>
        private ILightProjectProxy GetCurrentLightProjectProxy(bool reload = false)
        {
            ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
            if (reload && lpp!= null)
            {
                lpp.RefreshDataBase();
            }
            return lpp;
        }

        /// <summary>
        /// Edits the selected drawing's properties while online. The trimmed new name must not
        /// match another drawing in the project's scope, and the comparison is case-sensitive. For
        /// example, with drawings "Plan" and "Side", renaming "Plan" to "Side " trims to "Side",
        /// which exists and differs from "Plan", so the edit is rejected. Keeping the drawing's own
        /// name passes.
        /// </summary>
        private void btnEditDrawing_Click(object sender, EventArgs e)
        {
            IDrawing drawing = (IDrawing)cboDrawing.SelectedItem;
            if (drawing != null && !OfflineService.IsOffline)
            {
                frmDrawingProperties fdp = new frmDrawingProperties(drawing);
                if (fdp.ShowDialog() == DialogResult.OK)
                {
                    ILightProject lp = GetCurrentLightProject();
                    if (lp != null && lp.Scope.Drawings.Any(t => t.DrawingName == fdp.DrawingName.Trim()))
                    {
                        if (drawing.DrawingName != fdp.DrawingName.Trim())
                        {
                            MessageBox.Show("The drawing name is invalid since there is already one drawing has the same name in the same place.", 
                                "Edit Drawing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // The old orientation is captured before the fields are overwritten, so the
                    // background image is rebuilt only when the orientation actually changed.
                    DrawingOrientation oldordermode = drawing.DrawingOrientation;
                    drawing.DrawingName = fdp.DrawingName.Trim();
                    drawing.DrawingNumber = fdp.DrawingNumber;
                    drawing.DrawingRevision = fdp.DrawingRevision;
                    drawing.DrawingOrientation = fdp.DrawingOrientation;

                    // refresh necessary drawings display
                    _allowdrawingchange = false;
                    // Removing and reinserting the same object at its own index makes the combo
                    // box redraw the item with its new name. _allowdrawingchange is false during
                    // the swap and true again afterward.
                    int index = cboDrawing.Items.IndexOf(drawing);
                    cboDrawing.Items.RemoveAt(index);
                    cboDrawing.Items.Insert(index, drawing);
                    cboDrawing.SelectedItem = drawing;
                    _allowdrawingchange = true;
                    if (oldordermode != fdp.DrawingOrientation)
                    {
                        drawingHighlight.SetBackgroundImage(drawing.Data, fdp.DrawingOrientation);
                    }

                    // Edits are saved with no parent object, unlike additions.
                    BackgroundSaving.Save("Manage Calculations Tool - Edit Drawing", null, drawing, SavingType.Edit);
                }
            }
        }

        /// <summary>
        /// Deletes the selected drawing after a confirmation whose default button is No. The
        /// selection then stays at the same position, or moves back one when the last item was
        /// removed. For example, deleting index 2 of 3 leaves 2 items, so the index becomes 1.
        /// Deleting the only item gives -1, which clears the highlight view.
        /// </summary>
        private void btnDeleteDrawing_Click(object sender, EventArgs e)
        {
            ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
            ILightProject lp = lpp?.RealLightProject;
            IDrawing d = (IDrawing)cboDrawing.SelectedItem;

            if (lp != null && d != null && 
                MessageBox.Show("Delete selected drawing?", "Delete drawing", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                lp.Scope.DeleteDrawing(d);
                _drawinglist.Remove(d);

                BackgroundSaving.Save("Manage Calculations Tool - Delete drawing", null, d, SavingType.Delete);

                // The index is read before the item leaves the combo, so it is the deleted
                // drawing's position.
                int index = cboDrawing.SelectedIndex;
                cboDrawing.Items.Remove(d);
                if (index >= cboDrawing.Items.Count)
                {
                    index--;
                }
                cboDrawing.SelectedIndex = index;
                if (index < 0)
                {
                    drawingHighlight.Clear();
                    drawingHighlight.BackgroundImage = null;
                }
            }
            // Runs even when the user answers No, so the drawing buttons always match whether any
            // drawing remains.
            btnDeleteDrawing.Enabled = btnEditDrawing.Enabled = btnCopyDrawing.Enabled = (cboDrawing.Items.Count > 0);
        }

        /// <summary>
        /// Copies the image currently shown in the highlight view to the clipboard, and does
        /// nothing when no image is shown.
        /// </summary>
        private void btnCopyDrawing_Click(object sender, EventArgs e)
        {
            Image i = drawingHighlight.BackgroundImage;
            if (i != null)
            {
                Clipboard.SetImage(i);
            }
        }

        /// <summary>
        /// Uses the runtime type of the first bound row as the drag data format. It returns null
        /// when the grid is not bound to a BindingList of ILightCalculation or the list is empty.
        /// </summary>
        private Type GetCalculationType(DataGridView grid)
        {
            if (grid != null)
            {
                if (grid.DataSource is BindingList<ILightCalculation> list && list.Count > 0)
                {
                    return list[0].GetType();
                }
            }
            return null;
        }

        /// <summary>
        /// Accepts a drag as Copy only when a project is current, the data carries the grid's row
        /// type or the Windows "FileNameW" file list, and the source allows copying. Every other
        /// case shows no drop effect.
        /// </summary>
        private void dgvAttaCalcs_DragOver(object sender, DragEventArgs e)
        {
            ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
            ILightProject lp = lpp?.RealLightProject;

            NMCPDataGridView grid = sender as NMCPDataGridView;
            Type type = GetCalculationType(grid);

            // Both conditions must hold, so being offline while the connection mode is Online
            // still lets the checks below run.
            if (OfflineService.IsOffline && ObjectContainer.CurrentMode != ConnectionMode.Online)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (lp != null && ((type != null && e.Data.GetDataPresent(type)) || e.Data.GetDataPresent("FileNameW")) && 
                (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Only dropped files are handled here, even though DragOver also accepts objects of the
        /// row type. Each allowed file becomes an attachment of the project scope, is wrapped as a
        /// grid row and appended to _filteredcalclist.
        /// </summary>
        private void dgvAttaCalcs_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                ILightProjectProxy lpp = (ILightProjectProxy)projectsBindingSource.Current;
                ILightProject lp = lpp?.RealLightProject;

                // Any offline state ends the drop here, whatever the connection mode.
                if (OfflineService.IsOffline)
                {
                    return;
                }

                if (lp != null && e.Data.GetDataPresent("FileNameW"))
                {
                    string[] fileNames = (string[])e.Data.GetData("FileNameW");
                    string failed = "";
                    foreach (string file in fileNames)
                    {
                        if (NMCP.Common.Win.Util.AllowAttachment(file))
                        {
                            IAttachment ia = lp.Scope.AddAttachment(file);
                            ILightCalculation lc = ServiceContainer.Current.GetObject<ILightCalculation>(ia);
                            FixIcon(lc);
                            _filteredcalclist.Add(lc);
                        }
                        else
                        {
                            // Rejected file names are collected and reported once after the loop.
                            failed += file + "\r\n";
                        }
                    }
                    if (failed != "")
                    {
                        MessageBox.Show("The following files were rejected:\r\n\r\n" + failed);
                    }
                    dgvAttaCalcs.Invalidate();

                    // A single save is queued for all attachments added by this drop.
                    BackgroundSaving.Save("Adding attachments");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Double-clicking opens an attachment row, preferring its XML attachment over the plain
        /// one. Calculation rows do nothing here.
        /// </summary>
        private void dgvAttaCalcs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            ILightCalculation lc = GetCurrentLightCalculation();
            if (lc != null)
            {
                if (lc.IsAttachment)
                {
                    if (lc.XmlAttachment != null)
                    {
                        OpenAttachment(lc.XmlAttachment);
                    }
                    else if (lc.Attachment != null)
                    {
                        OpenAttachment(lc.Attachment);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the history of the current row's calculation, or does nothing when no row is
        /// current.
        /// </summary>
        private void btnHistory_Click(object sender, EventArgs e)
        {
            ILightCalculation lc = GetCurrentLightCalculation();
            if (lc == null)
            {
                return;
            }

            ShowCalculationHistory(lc.Calculation);
        }

        /// <summary>
        /// Sorts the grid rows by the clicked column. Clicking the same column again flips the sign
        /// of _lcsortdirection, and a new column starts ascending at 1. For example, Name gives 1,
        /// Name again gives -1, then Tool gives 1. Each comparer multiplies CompareTo by that sign.
        /// </summary>
        private void dgvAttaCalcs_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            List<ILightCalculation> orderedcalcs = _filteredcalclist.ToList();

            // Direction and column are updated even for a column with no sort branch below, in
            // which case the rows keep their order.
            this._lcsortdirection = (this._lcsortcolumn == e.ColumnIndex) ? -this._lcsortdirection : 1;
            this._lcsortcolumn = e.ColumnIndex;

            //Status
            if (dgvAttaCalcs.Columns[e.ColumnIndex] == Status)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.Status.CompareTo(lc2.Status); });
            }
            //Name
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == nameDataGridViewTextBoxColumn)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.Name.CompareTo(lc2.Name); });
            }
            //Ref
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == Reference)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.ProductName.CompareTo(lc2.ProductName); });
            }
            //Tool
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == Tool)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.Tool.CompareTo(lc2.Tool); });
            }
            //Tool version
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == ToolVersion)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.ToolVersion.CompareTo(lc2.ToolVersion); });
            }
            //Modified by
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == ModifiedBy)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.ModifiedBy.CompareTo(lc2.ModifiedBy); });
            }
            //Last modified
            else if (dgvAttaCalcs.Columns[e.ColumnIndex] == LastModified)
            {
                orderedcalcs.Sort(delegate (ILightCalculation lc1, ILightCalculation lc2) { return this._lcsortdirection * lc1.LastModified.CompareTo(lc2.LastModified); });
            }

            // The grid is unbound while the list is cleared and refilled, then bound again. The
            // same _filteredcalclist object is refilled, so code holding that list sees the sorted
            // order.
            dgvAttaCalcs.DataSource = null;
            _filteredcalclist.Clear();
            foreach (ILightCalculation lc in orderedcalcs)
            {
                _filteredcalclist.Add(lc);
            }
            dgvAttaCalcs.DataSource = _filteredcalclist;
            dgvAttaCalcs.Invalidate();
            this.Cursor = Cursors.Default;
        }
    }
}
