/*
 * Manages calculation drag-and-drop between projects, edits to the function tree, project search
 * filters and which panels are shown on the calculation manager form. A drag starts in the
 * calculations grid on mouse down, the projects grid's drag-over decides which drop effect to
 * show, and the drop either shows a copy/move menu or confirms and moves at once. The drop stores
 * the target project and the dragged calculation in _dragdropProj and _dragdropCalc, and the copy
 * and move menu handlers read those fields, so they depend on an earlier drop. Copy and move both
 * add a new calculation to the target scope, fill it from the source, wrap it as a light
 * calculation and queue background saves. A move also deletes the source. Function-tree handlers
 * act on the selected node's Tag, and the search filters are written to user settings.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using static GALDALOR.NMCP.WorkflowManager.BL.Utility;
using System.Drawing;
using System.Runtime.CompilerServices;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Utility = GALDALOR.NMCP.WorkflowManager.BL.Utility;
using IComponent = GALDALOR.NMCP.WorkflowManager.Models.IComponent;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        /// <summary>
        /// Handles a drop on the projects grid. Drops outside a row do nothing. When the data holds
        /// a calculation and the row maps to a real project, there are two paths. A drag that
        /// allows Copy onto a project that is not offline shows the copy/move menu. Any other drag
        /// checks the activation state, asks for confirmation and moves directly. The closing
        /// background save runs for every drop on a row unless the activation check or the
        /// confirmation returns first.
        /// </summary>
        private void dgvProjects_DragDrop(object sender, DragEventArgs e)
        {
            // Cleared first, so a drop that misses every row leaves no project target from an
            // earlier drop.
            _dragdropProj = null;
            // DragEventArgs carries screen coordinates, so the point is converted to grid client
            // coordinates before hit-testing.
            var cp = dgvProjects.PointToClient(new Point(e.X, e.Y));
            var info = dgvProjects.HitTest(cp.X, cp.Y);

            if (info.RowIndex >= 0)
            {
                var lightPrj = projectsBindingSource[info.RowIndex] as ILightProjectProxy;
                // Null when the row's item is not an ILightProjectProxy; the null check below then
                // skips both copy and move.
                _dragdropProj = lightPrj?.RealLightProject;
                Type type = GetCalculationType(dgvAttaCalcs);
                if (e.Data.GetDataPresent(type) && _dragdropProj != null)
                {
                    _dragdropCalc = (ILightCalculation)e.Data.GetData(type);
                    // Copy is allowed only for right-button drags started in
                    // dgvAttaCalcs_MouseDown. A drop onto an offline project skips the menu and
                    // falls through to a move.
                    if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy && !_dragdropProj.Offline)
                    {
                        // The copy and move click handlers below work from _dragdropProj and
                        // _dragdropCalc, so they rely on the values set by this drop.
                        menuDragCalculation.Show(e.X, e.Y);
                    }
                    else
                    {
                        // An activated calculation is refused with a message before the user is
                        // asked anything.
                        if (!TryMoveCalculation()) return;
                        // The default button is No, so pressing Enter cancels the move.
                        if (MessageBox.Show("Move the selected calculation?", "Move calculation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        {
                            return;
                        }
                        MoveCalculation(_dragdropProj, _dragdropCalc);
                    }
                }
                // When the menu was shown, this save runs before the user has chosen copy or move.
                GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Manage Calculations Tool - Drag/Drop calculation/function");
            }
        }

        /// <summary>
        /// Sets the drag feedback. A drop is allowed only onto a row whose project differs by
        /// reference from the binding source's current project, so a calculation cannot be dropped
        /// on the project it is shown under. For example, a right-button drag allows Copy|Move, so
        /// the effect is Copy; a left-button drag allows only Move, so the effect is Move.
        /// </summary>
        private void dgvProjects_DragOver(object sender, DragEventArgs e)
        {
            var cp = dgvProjects.PointToClient(new Point(e.X, e.Y));
            var info = dgvProjects.HitTest(cp.X, cp.Y);
            if (info.RowIndex >= 0)
            {
                // The current project is the selected row, taken as the project the dragged
                // calculation comes from.
                var lightPrj1 = projectsBindingSource.Current as ILightProjectProxy;
                var currentPrj = lightPrj1 == null ? null : lightPrj1.RealLightProject;
                var lightPrj2 = projectsBindingSource[info.RowIndex] as ILightProjectProxy;
                var otherPrj = lightPrj2 == null ? null : lightPrj2.RealLightProject;
                Type type = GetCalculationType(dgvAttaCalcs);
                if (e.Data.GetDataPresent(type) && otherPrj != null && otherPrj != currentPrj)
                {
                    e.Effect = ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) ? DragDropEffects.Copy : DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Starts a drag from the calculations grid when a cell, not a header, is pressed. A left
        /// press offers only Move; a right press offers Copy or Move, which is what makes DragDrop
        /// show the copy/move menu. A row whose item has neither an XmlCalculation nor a
        /// Calculation cannot be dragged.
        /// </summary>
        private void dgvAttaCalcs_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                var info = dgvAttaCalcs.HitTest(e.X, e.Y);
                // A Cell hit type always carries a valid row index, so indexing Rows is in range.
                if (info.Type == DataGridViewHitTestType.Cell && dgvAttaCalcs.Rows[info.RowIndex].DataBoundItem is ILightCalculation)
                {
                    var lc = (ILightCalculation)dgvAttaCalcs.Rows[info.RowIndex].DataBoundItem;
                    if (lc != null)
                    {
                        if (lc.XmlCalculation != null || lc.Calculation != null)
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                // DoDragDrop blocks until the drop completes, so the projects
                                // grid's DragDrop handler runs inside this call.
                                dgvAttaCalcs.DoDragDrop(lc, DragDropEffects.Move);
                            }
                            else
                            {
                                dgvAttaCalcs.DoDragDrop(lc, DragDropEffects.Copy | DragDropEffects.Move);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies a calculation into the target project's scope and returns the name used. It
        /// returns null when the target has no scope, or when the source has an XmlCalculation or
        /// no Calculation, because then nothing is copied. A name clash in the target scope is
        /// resolved through GetNewCalculationName. For example, copying "Pump A" into a scope that
        /// already holds "Pump A" creates the copy under the generated name.
        /// </summary>
        private string CopyCalculation(ILightCalculation lc, ILightProject newparentnode)
        {
            string copyname = null;
            IScope scope = newparentnode.Scope;
            if (scope != null)
            {
                if (lc.XmlCalculation == null && lc.Calculation != null)
                {
                    var calc = lc.Calculation;
                    copyname = calc.CalculationName;
                    // The clash test is an exact, case-sensitive string comparison on
                    // CalculationName.
                    if (scope.Calculations.Any(c => c.CalculationName == copyname))
                    {
                        copyname = GetNewCalculationName(calc.CalculationName, GetCurrentLightProject(false).ProjectName);
                    }

                    // The calculation is created empty under copyname and then filled from the
                    // source.
                    var newcalc = scope.AddCalculation(copyname);
                    newcalc.CopyCalculationData(calc, true);
                    // Resolving ILightCalculation for the new calculation gives the wrapper that
                    // FixIcon works on.
                    var lc2 = ServiceContainer.Current.GetObject<ILightCalculation>(newcalc);
                    lc2.Scope = lc.Scope;
                    FixIcon(lc2);
                    GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Copy calculation", newcalc);
                }

                // Repaints the grid even when nothing was copied.
                dgvAttaCalcs.Invalidate();
            }
            return copyname;
        }

        /// <summary>
        /// Moves a calculation by copying it and then deleting the source. When the target has a
        /// Scope, a calculation with the same name is added and filled from the source. Its wrapper
        /// is renamed when another calculation in the scope already uses that name. When there is
        /// no Scope but there is a ScopeElm, the calculation is taken offline into that element and
        /// the source is deleted. In every case the grid is rebound to _filteredcalclist at the
        /// end.
        /// </summary>
        private void MoveCalculation(ILightProject newparentnode, ILightCalculation lc)
        {
            IScope scope = newparentnode.Scope;
            if (scope != null)
            {
                if (lc.XmlCalculation == null && lc.Calculation != null)
                {
                    ICalculation calc = lc.Calculation;
                    ICalculation calc2 = scope.AddCalculation(calc.CalculationName);
                    calc2.CopyCalculationData(calc, true);
                    var lc2 = ServiceContainer.Current.GetObject<ILightCalculation>(calc2);
                    lc2.Scope = lc.Scope;
                    // The OID filter leaves out the calculation just added, so only other
                    // calculations count. For example, if the scope already had "Fan 1", one match
                    // remains and the copy's wrapper gets a generated name.
                    if (scope.Calculations.Where(t => t.OID != calc2.OID && t.CalculationName == calc.CalculationName).Count() >= 1)
                    {
                        lc2.Name = GetNewCalculationName(calc.CalculationName, calc.ProjectName);
                    }

                    // Removed from the filtered list so the grid stops listing the source row.
                    _filteredcalclist.Remove(lc);
                    FixIcon(lc2);
                    // A refused delete (locked or opened by another user) leaves the source, so the
                    // move then only copies it.
                    bool deleteAllowed = DeleteCalculationImpl(lc);
                    // The copy is saved whether or not the delete went ahead; only the delete save
                    // depends on deleteAllowed.
                    GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Copy Calculation", calc2);
                    if (deleteAllowed)
                        GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Delete calculation", lc.Calculation, SavingType.Delete);
                }
                _filteredcalclist.Remove(lc);
                dgvAttaCalcs.Invalidate();
            }
            else if (newparentnode.ScopeElm != null)
            {
                ICalculation calc = lc.Calculation;
                // This path builds no scope copy; TakeCalculationOffline places the calculation
                // under the target's ScopeElm, and the offline store is saved afterwards.
                this.TakeCalculationOffline(newparentnode.ScopeElm, calc);
                DeleteCalculationImpl(lc);
                GALDALOR.NMCP.WorkflowManager.BL.Utility.BackgroundSaving.Save("Copy calculation");
                GALDALOR.NMCP.WorkflowManager.Models.OfflineService.SaveOffline();
                _filteredcalclist.Remove(lc);
                _filteredcalclist.Remove(lc);
                dgvAttaCalcs.Invalidate();
            }
            // Reassigning DataSource rebinds the grid to the changed list.
            dgvAttaCalcs.DataSource = _filteredcalclist;
        }

        /// <summary>
        /// Repeats the activation check that the drop skipped on the menu path, then moves using
        /// the target and calculation stored by the drop.
        /// </summary>
        private void moveCalculationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!TryMoveCalculation()) return;
            MoveCalculation(_dragdropProj, _dragdropCalc);
        }

        /// <summary>
        /// Shows a message and returns false when the Calculation or the XmlCalculation of
        /// _dragdropCalc is activated; otherwise it returns true. It reads _dragdropCalc, so a drop
        /// must have set it first.
        /// </summary>
        private bool TryMoveCalculation()
        {
            if ((_dragdropCalc.Calculation != null && IsCalculationActivated(_dragdropCalc.Calculation)) || (_dragdropCalc.XmlCalculation != null && IsCalculationActivated(_dragdropCalc.XmlCalculation)))
            {
                MessageBox.Show("Cannot move activated calculation.", "Move calculation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// No activation check is made here; a copy leaves the source calculation in place.
        /// </summary>
        private void copyCalculationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyCalculation(_dragdropCalc, _dragdropProj);
        }

        private void printProjectToWordItem_Click(object sender, EventArgs e)
        {
            ShowProjectReport();
        }

        private void printProjectToClipboardItem_Click(object sender, EventArgs e)
        {
            CopyProjectReportToClipboard();
        }

        private void printCalctoWordtem_Click(object sender, EventArgs e)
        {
            ShowCalculationReport();
        }

        private void printCalctoClipboardtem_Click(object sender, EventArgs e)
        {
            CopyCalculationReportToClipboard();
        }

        private void btnStartSearch_Click(object sender, EventArgs e)
        {
            Search();
        }

        /// <summary>
        /// Filters the project list by the four filter combo texts, updates the project count
        /// status and stores the texts. It does nothing while _allowSearch is false or before
        /// _projects has been loaded.
        /// </summary>
        private void Search()
        {
            if (!_allowSearch) return;
            if (_projects == null) return;

            Cursor = Cursors.WaitCursor;

            projectsBindingSource.DataSource = WorkflowManager.BL.Utility.FilterProjects(_projects, comboProjectNameFilter.Text, comboResponsibleFilter.Text, comboUnitFilter.Text, comboStatusFilter.Text);
            SetProjectCountStatus();
            SaveSearchFilters();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Settings.Default.Save writes the four filter texts to the user settings store.
        /// </summary>
        private void SaveSearchFilters()
        {
            Settings.Default.RecentProjectName = comboProjectNameFilter.Text;
            Settings.Default.RecentResponsible = comboResponsibleFilter.Text;
            Settings.Default.RecentUnit = comboUnitFilter.Text;
            Settings.Default.RecentStatus = comboStatusFilter.Text;
            Settings.Default.Save();
        }

        /// <summary>
        /// Applies the three show/hide settings. Each follows one pattern: when the setting is true
        /// the panel is expanded, the toolbar button is checked and its tooltip offers to hide the
        /// panel.
        /// </summary>
        private void UpdateViewUI()
        {
            UpdateViewDrawingUI();
            UpdateViewProjectUI();
            UpdateViewFunctionTreeUI();
        }

        private void UpdateViewDrawingUI()
        {
            // ShowDrawing controls Panel1 of splitContainer3, the drawing area.
            if (Settings.Default.ShowDrawing)
            {
                splitContainer3.Panel1Collapsed = false;
                btnViewDrawingArea.ToolTipText = "Hide drawing area";
                btnViewDrawingArea.CheckState = CheckState.Checked;
            }
            else
            {
                splitContainer3.Panel1Collapsed = true;
                btnViewDrawingArea.ToolTipText = "Show drawing area";
                btnViewDrawingArea.CheckState = CheckState.Unchecked;
            }
        }

        private void UpdateViewProjectUI()
        {
            // ShowProject controls Panel1 of splitContainer1, the project list.
            if (Settings.Default.ShowProject)
            {
                splitContainer1.Panel1Collapsed = false;
                btnViewProjectList.ToolTipText = "Hide project list";
                btnViewProjectList.CheckState = CheckState.Checked;
            }
            else
            {
                splitContainer1.Panel1Collapsed = true;
                btnViewProjectList.ToolTipText = "Show project list";
                btnViewProjectList.CheckState = CheckState.Unchecked;
            }
        }

        private void UpdateViewFunctionTreeUI()
        {
            // ShowFunctionTree controls Panel1 of splitContainer2, the function tree.
            if (Settings.Default.ShowFunctionTree)
            {
                splitContainer2.Panel1Collapsed = false;
                btnViewFunctionTree.ToolTipText = "Hide function tree";
                btnViewFunctionTree.CheckState = CheckState.Checked;
            }
            else
            {
                splitContainer2.Panel1Collapsed = true;
                btnViewFunctionTree.ToolTipText = "Show function tree";
                btnViewFunctionTree.CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Returns at once while _allownodechange is false, which AddCalculationToList sets while
        /// it edits the list. In online mode the selected calculation is refreshed, but IsActive is
        /// saved before Refresh and restored afterwards, so the activation flag held in memory
        /// survives the refresh.
        /// </summary>
        private void dgvAttaCalcs_SelectionChanged(object sender, EventArgs e)
        {
            if (!_allownodechange) return;

            UpdateCalculationButtonsUIStatus();

            if (ObjectContainer.CurrentMode == ConnectionMode.Online)
            {
                ILightCalculation currentlc = GetCurrentLightCalculation(false);
                if (currentlc != null)
                {
                    bool activestatus = currentlc.Calculation.IsActive;
                    currentlc.Calculation.Refresh();
                    currentlc.Calculation.IsActive = activestatus;
                }
            }
        }

        /// <summary>
        /// Adds a function under the selected tree node, selecting the first root node when none is
        /// selected. A scope node gets a function named "new" and the tree is rebuilt
        /// asynchronously. A function node opens frmAddFunction and, on OK, adds a sub-function and
        /// a matching child node with the chosen names and icon. The background save runs for any
        /// selected node with a Tag, including tags where nothing was added.
        /// </summary>
        private void btnAddFunction_Click(object sender, EventArgs e)
        {
            if (!IsValidProject()) return;

            if (tvFunctions.SelectedNode == null && tvFunctions.Nodes.Count > 0)
            {
                tvFunctions.SelectedNode = tvFunctions.Nodes[0];
            }
            if (tvFunctions.SelectedNode != null && tvFunctions.SelectedNode.Tag != null)
            {
                if (tvFunctions.SelectedNode.Tag is IScope)
                {
                    ((IScope)tvFunctions.SelectedNode.Tag).AddFunction("new", string.Empty, "DefaultFunction");
                    ListFunctionTreeAsync();
                }
                else if (tvFunctions.SelectedNode.Tag is IMachineryFunction)
                {
                    var iconLibrary = ServiceContainer.Current.GetObject<IIconLibrary>();

                    frmAddFunction frmAddFunction = new frmAddFunction(null, iconLibrary.Icons);
                    if (frmAddFunction.ShowDialog() == DialogResult.OK)
                    {
                        var mf = ((IMachineryFunction)tvFunctions.SelectedNode.Tag).AddSubFunction(frmAddFunction.SelectedFunctionLongName, frmAddFunction.SelectedFunctionShortName, frmAddFunction.SelectedIconKey);
                        var newNode = tvFunctions.SelectedNode.Nodes.Add(WorkflowCommon.GetFunctionNodeText(mf, Settings.Default.ShowShortName));
                        newNode.Tag = mf;
                        newNode.ImageKey = mf.IconKey;
                        newNode.SelectedImageKey = mf.IconKey;
                        tvFunctions.SelectedNode.Expand();
                    }
                }
                Utility.BackgroundSaving.Save("Manage Calculations Tool - Add Function");
            }
        }

        private void btnModifyFunction_Click(object sender, EventArgs e)
        {
            ModifySelectedObject();
        }

        /// <summary>
        /// Only nodes tagged with an IMachineryFunction are edited; other tags do nothing.
        /// </summary>
        private void ModifySelectedObject()
        {
            if (!IsValidProject()) return;

            if (tvFunctions.SelectedNode != null && tvFunctions.SelectedNode.Tag != null)
            {
                var objFunc = tvFunctions.SelectedNode.Tag as IMachineryFunction;
                if (objFunc != null)
                {
                    // Nulls are passed because the handler reads the selected node itself and does
                    // not use sender or the event arguments.
                    editFunctionToolStripMenuItem_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Opens the function dialog prefilled with the selected function and, on OK, copies the
        /// long name, short name and icon key back to the object and to the node's text and image
        /// keys. The node text follows the ShowShortName setting.
        /// </summary>
        private void editFunctionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var objFunction = (IMachineryFunction)tvFunctions.SelectedNode.Tag;
            if (objFunction != null)
            {
                var iconLibrary = ServiceContainer.Current.GetObject<IIconLibrary>();
                frmAddFunction frmAddFunction = new frmAddFunction(objFunction, iconLibrary.Icons);
                if (frmAddFunction.ShowDialog() == DialogResult.OK)
                {
                    objFunction.DisplayName = frmAddFunction.SelectedFunctionLongName;
                    objFunction.ShortName = frmAddFunction.SelectedFunctionShortName;
                    objFunction.IconKey = frmAddFunction.SelectedIconKey;
                    tvFunctions.SelectedNode.Text = WorkflowCommon.GetFunctionNodeText(objFunction, Settings.Default.ShowShortName);
                    tvFunctions.SelectedNode.ImageKey = frmAddFunction.SelectedIconKey;
                    tvFunctions.SelectedNode.SelectedImageKey = frmAddFunction.SelectedIconKey;
                    Utility.BackgroundSaving.Save("Manage Calculations Tool - Edit Function");
                }
            }
        }

        private void btnDeleteFunction_Click(object sender, EventArgs e)
        {
            DeleteSelectedObject();
        }

        /// <summary>
        /// Deletes the selected function or component node together with its children. A root node
        /// cannot be deleted, because the deletion goes through the parent's DeleteComponent by
        /// OID. The delete is refused when any calculation in the subtree is locked or opened.
        /// After the delete, the node is removed and its parent becomes the selection.
        /// </summary>
        private void DeleteSelectedObject()
        {
            if (!IsValidProject()) return;

            if (tvFunctions.SelectedNode != null && tvFunctions.SelectedNode.Parent != null)
            {
                // The type word stays empty for other tags, so the messages then read like "Delete
                // ".
                string type = "";
                if (tvFunctions.SelectedNode.Tag is IMachineryFunction)
                {
                    type = "function";
                }
                else if (tvFunctions.SelectedNode.Tag is IComponent)
                {
                    type = "component";
                }

                if (SubNodesHaveLockedOrOpenedCalculations(tvFunctions.SelectedNode))
                {
                    MessageBox.Show("Calculations under this " + type + " are locked or opened", "Delete " + type, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (MessageBox.Show("Delete selected " + type + " and it's child items?", "Delete " + type, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // The parent is captured first because removing the node changes SelectedNode.
                    var delNode = tvFunctions.SelectedNode.Parent;
                    var obj = (ITreeObject)tvFunctions.SelectedNode.Tag;
                    ((ITreeObject)delNode.Tag).DeleteComponent(obj.OID);

                    tvFunctions.SelectedNode.Parent.Nodes.Remove(tvFunctions.SelectedNode);
                    tvFunctions.SelectedNode = delNode;
                    Utility.BackgroundSaving.Save("Manage Calculations Tool - Delete selected object");
                }
            }
        }
        /// <summary>
        /// Recursively checks a function node and its descendants for any calculation whose
        /// LockedBy or OpenedBy differs from the empty string; a null value also counts. The
        /// recursion continues only through function nodes, so a component node returns false
        /// without its children being checked. For example, a function whose child function holds a
        /// calculation opened by someone returns true.
        /// </summary>
        private bool SubNodesHaveLockedOrOpenedCalculations(TreeNode node)
        {
            if (node.Tag != null && node.Tag is IMachineryFunction)
            {
                var objFunction = (ITreeObject)node.Tag;
                if (objFunction != null)
                {
                    if (objFunction.Calculations.Any(calc => calc.LockedBy != "" || calc.OpenedBy != ""))
                    {
                        return true;
                    }
                }
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (SubNodesHaveLockedOrOpenedCalculations(childNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the cached calculation list. In offline mode it also reloads the current
        /// project's database and takes its refreshed scope. Then it rebuilds the tree view.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            if (!IsValidProject()) return;
            _calclist.Clear();
            if (ObjectContainer.CurrentMode == ConnectionMode.Offline)
            {
                var lightPrjProxy = (ILightProjectProxy)projectsBindingSource.Current;
                if (lightPrjProxy != null)
                {
                    lightPrjProxy.RefreshDataBase();
                    _scope = lightPrjProxy.RealLightProject.Scope;
                }
            }

            InitAdvancedTreeView();
        }

        /// <summary>
        /// Duplicates each function under func and then recurses into that function's sub-functions
        /// under the new copy. For example, A with children B and C produces A' under func, then B'
        /// and C' under A'.
        /// </summary>
        private void DeepCopy(IEnumerable<IMachineryFunction> functions, ITreeObject func)
        {
            foreach (var function in functions)
            {
                var mf = func.DuplicateFunction(function);
                DeepCopy(function.Functions, mf);
            }
        }

        /// <summary>
        /// Adds a calculation under a tree node through frmAddCalculation. For a component node the
        /// dialog is prefilled with the component's product name. On OK with a tool chosen, the
        /// calculation is created on the node's tree object and given a history entry. It joins the
        /// filtered list if it passes the filter and gets a tree node, and it can optionally be
        /// activated. The calculation counts of both the project proxy and the real project are
        /// increased.
        /// </summary>
        private void AddCalculationToNode(TreeNode node)
        {
            if (!IsValidProject()) return;
            if (node == null || node.Tag == null)
            {
                return;
            }
            frmAddCalculation frmAddCalculation;
            if (node.Tag is IComponent)
            {
                string productname = ((IComponent)node.Tag).ProductName;
                // The dialog gets count + 1 as the next number, so with 3 listed calculations it
                // suggests 4, plus the existing names.
                frmAddCalculation = new frmAddCalculation(productname, _filteredcalclist.Count + 1, GetCalculationNames());
            }
            else
            {
                frmAddCalculation = new frmAddCalculation(_filteredcalclist.Count + 1, GetCalculationNames());
            }
            if (frmAddCalculation.ShowDialog() == DialogResult.OK)
            {
                // An empty ProgID means no tool was picked; the user is told and nothing is
                // created.
                if (frmAddCalculation.CalculationProgID != "")
                {
                    ICalculation newCalculationObject = ((ITreeObject)node.Tag).AddCalculation(frmAddCalculation.CalculationName);
                    // The history entry starts with the local time and the upper-cased Windows
                    // user name.
                    newCalculationObject.History = DateTime.Now.ToString() + " - Created by " + Environment.UserName.ToUpper();
                    // This is replaced with the current project's name below when a project is
                    // selected.
                    newCalculationObject.ProjectName = node.Text;
                    SetCalculationData(newCalculationObject, frmAddCalculation, true);
                    AddCalculationToList(newCalculationObject);

                    // The calculation is never null here, so i is the last index of the filtered
                    // list. If the filter rejected the new calculation, that row is an earlier
                    // one, and with an empty list i is -1.
                    int i = (newCalculationObject == null? _filteredcalclist.Count > 0? 0 : -1 : (_filteredcalclist.Count - 1));
                    UpdateCalculationGrid(i);
                    UpdateCalculationCount();
                    var newNode = node.Nodes.Add(newCalculationObject.CalculationName);
                    node.Expand();

                    newNode.Tag = newCalculationObject;
                    WorkflowCommon.FixCalculationTreeIcon(newNode, newCalculationObject);

                    if (frmAddCalculation.ActivateCalculation)
                    {
                        ActivateCalculation(newCalculationObject, false);
                    }
                    var currentLightProjectProxy = (ILightProjectProxy)projectsBindingSource.Current;
                    if (currentLightProjectProxy != null)
                    {
                        // Both counts are increased so that the proxy shown in the grid matches
                        // the real project.
                        currentLightProjectProxy.NumberOfCalculations++;
                        currentLightProjectProxy.RealLightProject.NumberOfCalculations++;
                        var currentPrj = currentLightProjectProxy.RealLightProject;
                        newCalculationObject.ProjectName = currentPrj.ProjectName;
                        UpdateCalculationButtonsUIStatus();
                        dgvProjects.Invalidate();
                    }
                }
                else
                {
                    MessageBox.Show("No tool was selected", "Add calculation");
                }
            }
        }

        /// <summary>
        /// Adds a light wrapper to _filteredcalclist only when the selected filter is AnyTool or
        /// matches the calculation's ToolType. _allownodechange is false during the add, so
        /// dgvAttaCalcs_SelectionChanged returns early if the grid reacts to the list change.
        /// </summary>
        private void AddCalculationToList(ICalculation calc)
        {
            _allownodechange = false;

            CalculationFilter filter = (CalculationFilter)comboShowCalculations.SelectedItem;
            if (filter.Type == ToolType.AnyTool || calc.ToolType == filter.Type)
            {
                var lc = ServiceContainer.Current.GetObject<ILightCalculation>(calc);
                FixIcon(lc);
                _filteredcalclist.Add(lc);
            }

            _allownodechange = true;
        }

        private void UpdateCalculationCount()
        {
        }
    }
}
