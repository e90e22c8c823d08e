/*
 * Runs the function tree of the calculation manager, where each node carries its domain object
 * (scope, machinery function, component, calculation or attachment) in Tag. Drag-and-drop and
 * label edits change both the TreeNode hierarchy and the owning ITreeObject through
 * RemoveComponent, AddComponent and AddCalculation, then start a background save. Selecting a node
 * rebuilds the calculation list, gathers drawings along _showdrawingsdirection, and recomputes
 * button states from the node kind, the current project and the connection mode. It also writes
 * the selected calculation to an XML file and opens an Outlook mail draft with it attached, and it
 * subscribes and unsubscribes a vacuum warning event as the tool is entered and left.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.WorkflowManager.Update;
using Utility = GALDALOR.NMCP.WorkflowManager.BL.Utility;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        /// <summary>
        /// Accepts a drop only on the label or icon of a node whose Tag is a function, component or
        /// scope. A calculation is taken from a drag that allows Copy by showing a copy/move menu,
        /// and from any other drag by moving it after confirmation; the tree's own ItemDrag offers
        /// only Move. A dragged TreeNode is reattached under the target.
        /// </summary>
        private void tvFunctions_DragDrop(object sender, DragEventArgs e)
        {
            Point point = tvFunctions.PointToClient(new Point(e.X, e.Y));
            TreeViewHitTestInfo info = tvFunctions.HitTest(point);
            // A drop on the indent, the expand button or empty space counts as a miss, so nothing
            // happens.
            if (info.Node == null || (info.Location != TreeViewHitTestLocations.Label && info.Location != TreeViewHitTestLocations.Image && info.Location != TreeViewHitTestLocations.StateImage))
            {
                return;
            }

            if (info.Node.Tag == null)
            {
                return;
            }

            // Calculations and attachments cannot receive drops, and the cast below expects the
            // three accepted types to be ITreeObject.
            if (!(info.Node.Tag is IMachineryFunction || info.Node.Tag is IComponent || info.Node.Tag is IScope))
            {
                return;
            }

            ITreeObject targetObject = (ITreeObject) info.Node.Tag;

            // to do drag/drop within this tree
            if (e.Data.GetDataPresent(typeof (ICalculation)) && !(info.Node.Tag is IScope))
            {
                // When Copy is allowed, the choice is left to menuDragCalculation at the drop's
                // screen position, and nothing is moved here.
                if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    menuDragCalculation.Show(e.X, e.Y);
                }
                else
                {
                    // Button2 makes No the default, so pressing Enter cancels the move.
                    if (MessageBox.Show("Move the selected calculation?", "Move calculation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }

                    ICalculation calc = (ICalculation) e.Data.GetData(typeof (ICalculation));
                    // The current owner is found by searching the whole tree for the node whose
                    // object reports IsParent for the calculation's OID.
                    TreeNode ownerNode = FindOwnerNode(tvFunctions.Nodes, calc.OID);
                    MoveCalculation(ownerNode, info.Node, calc);
                }
            }
            else if (e.Data.GetDataPresent(typeof (TreeNode)))
            {
                // The payload is the node that tvFunctions_ItemDrag passed to DoDragDrop.
                TreeNode draggedNode = (TreeNode) e.Data.GetData(typeof (TreeNode));
                if (draggedNode != null && draggedNode.Tag != null)
                {
                    TreeNode parentNode = draggedNode.Parent;
                    // The parent is read before the node is removed, because Parent becomes null
                    // once the node leaves its collection.
                    ITreeObject parentObject = (ITreeObject) parentNode.Tag;
                    if (draggedNode.Tag is IMachineryFunction)
                    {
                        // Repeats the DragOver guard so a function is never placed under itself or
                        // one of its own descendants.
                        if (NodeIsChild(draggedNode, info.Node))
                        {
                            MessageBox.Show("Can not move move function (destination is child-function).", "Move function", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        if (MessageBox.Show("Move the selected machinery function?", "Move machinery function", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        {
                            return;
                        }

                        IMachineryFunction executed = (IMachineryFunction) draggedNode.Tag;
                        // Model and view change together: the node and its object leave the old
                        // parent, then both are attached to the target, so the tree keeps
                        // mirroring the ITreeObject hierarchy.
                        parentNode.Nodes.Remove(draggedNode);
                        parentObject.RemoveComponent(executed.OID);
                        targetObject.AddComponent(executed);
                        info.Node.Nodes.Add(draggedNode);
                        info.Node.Expand();
                        // Selecting the moved node raises AfterSelect, which refreshes lists,
                        // drawings and buttons for its new position.
                        tvFunctions.SelectedNode = draggedNode;
                    }
                    else if (draggedNode.Tag is IComponent)
                    {
                        // Component moves ask only for confirmation and make no descendant check.
                        if (MessageBox.Show("Move the selected component?", "Move component", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        {
                            return;
                        }

                        IComponent executed = (IComponent) draggedNode.Tag;
                        parentNode.Nodes.Remove(draggedNode);
                        parentObject.RemoveComponent(executed.OID);
                        targetObject.AddComponent(executed);
                        info.Node.Nodes.Add(draggedNode);
                        info.Node.Expand();
                        tvFunctions.SelectedNode = draggedNode;
                    }
                }
            }

            // This also runs after the copy menu is shown and after unmatched TreeNode payloads,
            // so the list refresh and save happen even while the menu choice is pending.
            RefreshCalculationList(null);
            Utility.BackgroundSaving.Save("Manage Calculations Tool - Drag/Drop calculation/function");
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose object IsParent(oid),
        /// skipping calculation and attachment nodes. It returns null when none matches. Example:
        /// for scope S &gt; function F &gt; calculation C, S is asked first; if it does not own C,
        /// the search enters S's children and returns F.
        /// </summary>
        private TreeNode FindOwnerNode(TreeNodeCollection nodes, Guid oid)
        {
            foreach (TreeNode node in nodes)
            {
                if (!(node.Tag is ICalculation || node.Tag is IAttachment))
                {
                    ITreeObject executed = (ITreeObject) node.Tag;
                    if (executed.IsParent(oid))
                    {
                        return node;
                    }
                }

                // Children are searched only after the node itself fails, so a match nearer the
                // root wins.
                if (FindOwnerNode(node.Nodes, oid) != null)
                {
                    return FindOwnerNode(node.Nodes, oid);
                }
            }

            return null;
        }

        /// <summary>
        /// Whether target is the dragged node itself or one of its descendants.
        /// </summary>
        private bool NodeIsChild(TreeNode dragged, TreeNode target)
        {
            if (dragged == target)
            {
                return true;
            }

            // Leaves end the recursion because Any over an empty collection is false; the whole
            // subtree of dragged is visited in the worst case.
            return dragged.Nodes.Cast<TreeNode>().Any(child => NodeIsChild(child, target));
        }

        /// <summary>
        /// These node predicates give false for a null node or null Tag, so callers can pass
        /// tvFunctions.SelectedNode directly when nothing is selected.
        /// </summary>
        private bool NodeIsScope(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is IScope;
        }

        private bool NodeIsFunction(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is IMachineryFunction;
        }

        private bool NodeIsComponent(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is IComponent;
        }
        private bool NodeIsCalculation(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is ICalculation;
        }
        private bool NodeIsAttachment(TreeNode node)
        {
            return node != null && node.Tag != null && node.Tag is IAttachment;
        }

        /// <summary>
        /// Moves the model first, removing the calculation from its old owner with RemoveComponent
        /// and adding it to the new one with AddCalculation, then moves the matching node under
        /// newparentnode.
        /// </summary>
        private void MoveCalculation(TreeNode parentnode, TreeNode newparentnode, ICalculation calc)
        {
            var des_to = (ITreeObject) newparentnode.Tag;
            // A null Tag on either node ends the move before any change is made.
            if (des_to == null) return;

            var o_from = (ITreeObject)parentnode.Tag;
            if (o_from == null) return;

            o_from.RemoveComponent(calc.OID);
            des_to.AddCalculation(calc);

            // The node is searched only below the old owner; if it is not found, the model still
            // moves but the tree is left as it was.
            TreeNode calcnode = FindCalculationNode(parentnode.Nodes, calc);
            if (calcnode != null)
            {
                parentnode.Nodes.Remove(calcnode);
                newparentnode.Nodes.Add(calcnode);
                newparentnode.Expand();
            }

            RefreshCalculationList(null);
        }

        /// <summary>
        /// Matches by OID rather than by reference, so another instance of the same calculation
        /// also matches. The search descends only through non-calculation nodes and treats
        /// calculation nodes as leaves.
        /// </summary>
        private TreeNode FindCalculationNode(TreeNodeCollection nodes, ICalculation calc)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is ICalculation)
                {
                    if (((ICalculation) node.Tag).OID == calc.OID)
                    {
                        return node;
                    }
                }
                else
                {
                    if (FindCalculationNode(node.Nodes, calc) != null)
                    {
                        return FindCalculationNode(node.Nodes, calc);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gives drag feedback under the same hit rules as DragDrop. A calculation may go onto a
        /// function or component, as Copy when the source allows it and otherwise as Move. A
        /// dragged function may go under a function or scope outside its own subtree. A dragged
        /// component may go only under a function.
        /// </summary>
        private void tvFunctions_DragOver(object sender, DragEventArgs e)
        {
            Point point = tvFunctions.PointToClient(new Point(e.X, e.Y));
            TreeViewHitTestInfo info = tvFunctions.HitTest(point);
            if (info.Node == null || (info.Location != TreeViewHitTestLocations.Label && info.Location != TreeViewHitTestLocations.Image && info.Location != TreeViewHitTestLocations.StateImage))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (info.Node.Tag == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            //receip of calculation
            if (e.Data.GetDataPresent(typeof (ICalculation)))
            {
                // Scopes are refused here, as in DragDrop. Example: a Copy|Move drag over a
                // component shows Copy, and a Move-only drag shows Move.
                e.Effect = (info.Node.Tag is IMachineryFunction || info.Node.Tag is IComponent) ? ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent(typeof (TreeNode)))
            {
                TreeNode dragged = (TreeNode) e.Data.GetData(typeof (TreeNode));
                if (dragged == null || dragged.Tag == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // Dropping onto the node's current parent would change nothing, so it is refused.
                if (dragged.Parent == info.Node)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                if (dragged.Tag is IMachineryFunction)
                {
                    // Uses NodeIsChild so a function never shows a valid drop over itself or its
                    // descendants.
                    e.Effect = (!NodeIsChild(dragged, info.Node) && (info.Node.Tag is IMachineryFunction || info.Node.Tag is IScope)) ? DragDropEffects.Move : DragDropEffects.None;
                }
                else if (dragged.Tag is IComponent)
                {
                    e.Effect = (info.Node.Tag is IMachineryFunction) ? DragDropEffects.Move : DragDropEffects.None;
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
        /// A null Label means the edit was cancelled or left unchanged, so nothing is stored.
        /// Components get the text as ProductName, and freehand or template functions get it as
        /// DisplayName. Other kinds change nothing but still start a save.
        /// </summary>
        private void tvFunctions_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null || e.Node == null || e.Node.Tag == null)
            {
                return;
            }

            ITreeObject node = (ITreeObject) e.Node.Tag;
            // The kind is decided by the ITreeObject flags, not by the Tag's runtime type.
            if (node.IsComponent)
            {
                ((IComponent) e.Node.Tag).ProductName = e.Label;
            }
            else if (node.IsFreehandFunction || node.IsTemplateFunction)
            {
                ((IMachineryFunction) e.Node.Tag).DisplayName = e.Label;
            }

            Utility.BackgroundSaving.Save("Manage Calculations Tool - After label edit");
        }

        #region Drawings

        /// <summary>
        /// Appends to _drawinglist the drawings of this node's function, component or scope, then
        /// walks by _showdrawingsdirection: -1 visits each ancestor up to the root, and 1 visits
        /// each descendant depth-first. Example: with -1 and function F selected under scope S, F's
        /// drawings come first, then S's.
        /// </summary>
        private void AddDrawingsToList(TreeNode node)
        {
            if (node == null)
            {
                // No selection adds nothing.
                return;
            }

            if (node.Tag != null)
            {
                IList<IDrawing> list = null;
                if (node.Tag is IMachineryFunction)
                {
                    list = ((IMachineryFunction) node.Tag).Drawings;
                }
                else if (node.Tag is IComponent)
                {
                    list = ((IComponent) node.Tag).Drawings;
                }
                else if (node.Tag is IScope)
                {
                    list = ((IScope) node.Tag).Drawings;
                }

                if (list != null)
                {
                    foreach (IDrawing drawing in list)
                    {
                        _drawinglist.Add(drawing);
                    }
                }
            }

            // A value other than -1, 0 or 1 adds only this node, like 0.
            switch (_showdrawingsdirection)
            {
                case 0: // directionAll, leave as is
                    break;
                case -1: // directionUp, go up to the top level file. userfile
                    if (node.Parent != null)
                    {
                        AddDrawingsToList(node.Parent);
                    }

                    break;
                case 1: // directionDown, go down adding the childrens
                    foreach (TreeNode child in node.Nodes)
                    {
                        AddDrawingsToList(child);
                    }

                    break;
            }
        }

        /// <summary>
        /// Rebuilds the drawing combo for the selected node, keeps the previous drawing selected if
        /// it is still present, falls back to the first item, and enables the delete, edit and copy
        /// drawing buttons only when the combo has items.
        /// </summary>
        private void RefreshDrawingsList()
        {
            //clear the file-level highlights
            drawingHighlight.Clear();

            //method to get relevant drawings
            _drawinglist.Clear();
            // The list must be cleared beforehand because AddDrawingsToList only appends;
            // otherwise drawings from earlier selections would pile up.
            AddDrawingsToList(tvFunctions.SelectedNode);

            // populate the combo list
            IAttachment old = cboDrawing.SelectedItem != null ? (IAttachment) cboDrawing.SelectedItem : null;
            // The old selection is captured before Clear, because clearing the items drops
            // SelectedItem.
            cboDrawing.Items.Clear();
            foreach (IDrawing att in _drawinglist)
            {
                cboDrawing.Items.Add(att);
                // Matching by OID keeps the selection even when the rebuilt list holds different
                // object instances.
                if (old != null && old.OID == att.OID)
                {
                    cboDrawing.SelectedItem = att;
                }
            }

            // If the previous selection item is not found in the list, select the first one if there are items
            if (cboDrawing.Items.Count > 0 && cboDrawing.SelectedItem == null)
            {
                cboDrawing.SelectedIndex = 0;
            }

            // to clear the image, when no drawing-attachment is there. important!
            if (cboDrawing.SelectedItem == null)
            {
                drawingHighlight.BackgroundImage = null;
            }

            btnDeleteDrawing.Enabled = btnEditDrawing.Enabled = btnCopyDrawing.Enabled = (cboDrawing.Items.Count != 0);
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Selects the grid row at the same index as the first calculation in _filteredcalclist
        /// with this name, so it relies on the grid rows being in that list's order. An unknown
        /// name or an out-of-range index leaves the grid selection unchanged.
        /// </summary>
        private void ChangeCalculationSelection(string calcName)
        {
            ILightCalculation currentcalc = _filteredcalclist.FirstOrDefault(lc => lc.Name == calcName);
            if (currentcalc == null)
            {
                return;
            }

            int index = _filteredcalclist.IndexOf(currentcalc);
            if (dgvAttaCalcs.Rows.Count > index && index >= 0)
            {
                // Other rows are cleared first so exactly one row ends up selected.
                for (int i = 0; i < dgvAttaCalcs.Rows.Count; i++)
                {
                    dgvAttaCalcs.Rows[i].Selected = false;
                }

                dgvAttaCalcs.Rows[index].Selected = true;
                dgvAttaCalcs.Refresh();
            }
        }

        /// <summary>
        /// Computes every calculation and function button state from the selected node kind, the
        /// current project, the loaded calculations and the offline state. isfuncorscope is true
        /// for function or component nodes, and fun_or_calc also counts scopes.
        /// </summary>
        private void UpdateCalculationButtonsUIStatus()
        {
            TreeNode selectednode = tvFunctions.SelectedNode;
            bool isfunction = NodeIsFunction(selectednode);
            bool iscomponent = NodeIsComponent(selectednode);
            bool isfuncorscope = isfunction || iscomponent;
            bool iscalculation = NodeIsCalculation(selectednode);
            bool isAttachment = NodeIsAttachment(selectednode);
            bool isscope = NodeIsScope(selectednode);

            bool fun_or_calc = isfuncorscope || isscope;
            ILightProjectProxy proxyproject = (ILightProjectProxy) projectsBindingSource.Current;
            ILightProject realproject = proxyproject == null ? null : proxyproject.RealLightProject;

            // The function-structure buttons check the proxy's Completed flag, while the
            // calculation buttons below check RealLightProject.Completed.
            btnDeleteFunction.Enabled = isfuncorscope && proxyproject != null && !proxyproject.Completed;
            btnModifyFunction.Enabled = isfuncorscope && proxyproject != null && !proxyproject.Completed;
            // With no selection, neither the calculation nor the attachment test holds, so Add
            // function is enabled whenever the tree is visible and the project is open.
            btnAddFunction.Enabled = (!iscalculation && !isAttachment) && tvFunctions.Visible && proxyproject != null && !proxyproject.Completed;
            btnExport.Enabled = fun_or_calc && _calclist.Count != 0 && IsSingleCalculationSelected();
            btnOpen.Enabled = fun_or_calc && _calclist.Count != 0 && IsSingleCalculationSelected();

            btnEdit.Enabled = fun_or_calc && _calclist.Count != 0 && realproject != null && !realproject.Completed && IsSingleCalculationSelected();

            bool hasnondraft = HasNonDraftStatusCalForCaldelioUser();

            // Delete stays disabled whenever the non-draft check returns true; unlike Edit, it
            // does not need a single selected calculation.
            btnDelete.Enabled = fun_or_calc && _calclist.Count != 0 && realproject != null && !realproject.Completed && hasnondraft == false;
            btnCopyCalculation.Enabled = btnHistory.Enabled = toolStripSplitButtonCopy.Enabled = toolStripMenuItemDuplicate.Enabled = fun_or_calc && _calclist.Count != 0 && !OfflineService.IsOffline && realproject != null && !realproject.Completed && IsSingleCalculationSelected();
            // Copy to another project ignores Completed but needs at least one target project
            // other than this one.
            toolStripMenuItemCopyToProject.Enabled = fun_or_calc && _calclist.Count != 0 && !OfflineService.IsOffline && realproject != null && HasTargetProjectsToCopy(realproject.ProjectName);
            // Add and import do not need any existing calculations, only a node, an online session
            // and an open project.
            btnAdd.Enabled = btnImport.Enabled = fun_or_calc && !OfflineService.IsOffline && realproject != null && !realproject.Completed;
            btnEmailToSupport.Enabled = fun_or_calc && _calclist.Count != 0 && IsSingleCalculationSelected();
            btnAddDrawing.Enabled = isfuncorscope || isscope;

            // A scope selection leaves the tooltip as it was.
            if (isfunction)
            {
                btnModifyFunction.ToolTipText = "Edit function";
            }
            else if (iscomponent)
            {
                btnModifyFunction.ToolTipText = "Edit component";
            }

            //refresh the buttons in dgvAtt tab
            UpdateCopyButtonUIStatus();
        }

        /// <summary>
        /// Enables at most one of the two copy buttons, and only when grid rows are selected and
        /// the server is reachable: Connected allows copy to server, Disconnected allows copy to
        /// local, and any other mode disables both.
        /// </summary>
        private void UpdateCopyButtonUIStatus()
        {
            if (dgvAttaCalcs.SelectedRows == null || dgvAttaCalcs.SelectedRows.Count <= 0)
            {
                btnCopyToLocal.Enabled = false;
                btnCopyToServer.Enabled = false;
                return;
            }

            if (!_canConnectToServer)
            {
                btnCopyToLocal.Enabled = false;
                btnCopyToServer.Enabled = false;
                return;
            }

            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Connected:
                    btnCopyToLocal.Enabled = false;
                    btnCopyToServer.Enabled = true;
                    break;
                case ConnectionMode.Disconnected:
                    btnCopyToLocal.Enabled = true;
                    btnCopyToServer.Enabled = false;
                    break;
                default:
                    btnCopyToServer.Enabled = false;
                    btnCopyToLocal.Enabled = false;
                    break;
            }
        }

        private void tvFunctions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // _allownodechange stays false for the whole refresh below and is set back to true at
            // the end.
            _allownodechange = false;

            //refresh everything
            RefreshCalculationList(null);

            //refresh the drawings
            RefreshDrawingsList();

            //update the buttons
            UpdateCalculationButtonsUIStatus();
            UpdateCopyButtonUIStatus();

            _allownodechange = true;
        }

        #endregion

        #region TreeView

        /// <summary>
        /// Every edit is cancelled unless the node is a function. With ShowShortName on, the inline
        /// edit is replaced by a dialog for the long name, short name and icon. With it off, the
        /// inline edit goes ahead and AfterLabelEdit stores the text.
        /// </summary>
        private void tvFunctions_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = true;
            if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is IMachineryFunction))
            {
                return;
            }

            if (Settings.Default.ShowShortName)
            {
                frmAddFunction frm = new frmAddFunction(null, StaticIconMember.Iconlib.Icons);
                IMachineryFunction func = (IMachineryFunction)e.Node.Tag;
                frm.SelectedFunctionLongName = func.DisplayName;
                frm.SelectedFunctionShortName = func.ShortName;
                frm.SelectedIconKey = func.IconKey;
                frm.Text = "Edit function";
                // Changes are written only on OK; the node text is rebuilt through
                // GetFunctionNodeText so the short-name display stays consistent.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    func.DisplayName = frm.SelectedFunctionLongName;
                    func.ShortName = frm.SelectedFunctionShortName;
                    func.IconKey = frm.SelectedIconKey;
                    //Update the treenode imagekey
                    e.Node.ImageKey = frm.SelectedIconKey;
                    e.Node.SelectedImageKey = frm.SelectedIconKey;
                    e.Node.Text = WorkflowCommon.GetFunctionNodeText(func, Settings.Default.ShowShortName);
                    Utility.BackgroundSaving.Save("Manage Calculations Tool - Edit Function");
                }
            }
            else
            {
                e.CancelEdit = false;
            }
        }

        private void tvFunctions_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                if (tvFunctions.SelectedNode != null)
                {
                    // BeginEdit raises BeforeLabelEdit, so F2 follows the same rules as a click
                    // edit.
                    tvFunctions.SelectedNode.BeginEdit();
                }
            }
        }

        private void tvFunctions_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The TreeNode itself is the payload, and only Move is offered, so drags from this
            // tree never reach the copy menu in DragDrop.
            tvFunctions.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// This and the two handlers below flip a persisted view setting, save it at once and then
        /// reapply the matching layout.
        /// </summary>
        private void btnViewDrawingArea_Click(object sender, EventArgs e)
        {
            bool isshow = Settings.Default.ShowDrawing;
            Settings.Default.ShowDrawing = !isshow;
            Settings.Default.Save();

            UpdateViewDrawingUI();
        }

        private void btnViewProjectList_Click(object sender, EventArgs e)
        {
            bool isshow = Settings.Default.ShowProject;
            Settings.Default.ShowProject = !isshow;
            Settings.Default.Save();
            UpdateViewProjectUI();
        }

        private void btnViewFunctionTree_Click(object sender, EventArgs e)
        {
            bool isshow = Settings.Default.ShowFunctionTree;
            Settings.Default.ShowFunctionTree = !isshow;
            Settings.Default.Save();
            UpdateViewFunctionTreeUI();
        }

        #endregion

        #region mail file to support

        /// <summary>
        /// Writes the selected calculation to an XML file under the roaming application data
        /// folder, named after the calculation, and opens an Outlook draft with that file attached
        /// for the user to send. It stops with a warning when offline, when nothing is selected,
        /// when the tool type is not Nauticus, or when the content is empty.
        /// </summary>
        private void btnEmailToSupport_Click(object sender, EventArgs e)
        {
            if (OfflineService.IsOffline)
            {
                MessageBox.Show("Cannot send mail in offline mode.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ILightCalculation proxy = GetCurrentLightCalculation(false);

            if (proxy == null || proxy.Calculation == null)
            {
                MessageBox.Show("Please select a calculation first.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (proxy.ToolType != ToolType.Nauticus)
            {
                MessageBox.Show("Mail function only supports Nauticus calculation.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (Stream stream = proxy.Calculation.LoadDataToStream())
            {
                if (stream == null || stream.Length == 0)
                {
                    MessageBox.Show("The current calculation has no content", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string name = proxy.Calculation.CalculationName;

                // If an existing file of that name cannot be deleted, for example because it is
                // open, FileVisitor supplies a temporary file name instead.
                string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"MELVENIX\Machinery\" + name + ".xml");
                if (File.Exists(filepath))
                {
                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception)
                    {
                        filepath = FileVisitor.GetTempFileName();
                    }
                }

                try
                {
                    using (FileStream output = File.Create(filepath, (int) stream.Length))
                    {
                        // The buffer is sized to the stream's full length, so the whole
                        // calculation is held in memory while it is copied.
                        byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        output.Write(data, 0, data.Length);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(typeof(ManageCalculationsLight), "Unable to write calculation to stream", ex);
                    MessageBox.Show("Cannot get calculation model, please check the log file to get detailed information.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The company name is added to the subject only when non-empty.
                string companyname = Utility.GetCompanyName();

                try
                {
                    // Any failure while starting Outlook or building the mail is logged and
                    // reported; a result that is not a MailItem ends quietly.
                    Outlook.Application app = new Outlook.Application();
                    Outlook.MailItem mailItem = app.CreateItem(Outlook.OlItemType.olMailItem) as Outlook.MailItem;
                    if (mailItem == null)
                    {
                        return;
                    }

                    mailItem.To = "software.support@vendor.example";
                    mailItem.Subject = "Nauticus Machinery model file";
                    if (!string.IsNullOrEmpty(companyname))
                    {
                        mailItem.Subject += " - " + companyname;
                    }

                    mailItem.Attachments.Add(filepath, Type.Missing, Type.Missing, Type.Missing);
                    // Display opens the draft without sending it.
                    mailItem.Display(Type.Missing);
                }
                catch (Exception ex)
                {
                    log.Error(typeof(ManageCalculationsLight), "Cannot start outlook", ex);
                    MessageBox.Show("Cannot start mail outlook, please check the log file to get detailed information.", "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #endregion

        /// <summary>
        /// Does nothing without a database connection. Admins may always delete projects; other
        /// users may not while Disconnected. Delete project also needs an open, non-offline
        /// project. The warning refresh is skipped while warnings are suspended.
        /// </summary>
        public override void EnterTool()
        {
            if (!WorkflowCommon.IsConnectedToDatabase)
            {
                return;
            }

            bool admin = Utility.LogonUser.IsOrgAdmin || Utility.LogonUser.IsToolAdmin;
            _permitToDeleteProject = true;
            if (!admin && ObjectContainer.CurrentMode == ConnectionMode.Disconnected)
            {
                _permitToDeleteProject = false;
            }

            ILightProjectProxy proxyproject = (ILightProjectProxy) projectsBindingSource.Current;
            ILightProject realproject = (proxyproject == null) ? null : proxyproject.RealLightProject;
            btnDeleteProject.Enabled = (realproject != null && !realproject.Completed && !realproject.Offline && _permitToDeleteProject);

            SetProjectCountStatus();

            this.UpdateFilteredCalculationList();

            //warning msg
            if (vacuumhandler != null && !GALDALOR.NMCP.Common.Core.EventHelper.HasEventHandlers(vacuumhandler, "WarningEvent"))
            {
                // The HasEventHandlers check keeps repeated entry into the tool from adding a
                // second subscription; BeforeLeave removes it again.
                vacuumhandler.WarningEvent += Vacuumhandler_Warning;                
            }

            if(!_VacuumWarningSuspended)
            {
                RefreshWarningMessage();           
            }
            
            base.EnterTool();
        }

        /// <summary>
        /// Clears the status bar text and removes the WarningEvent handlers so the next EnterTool
        /// subscribes afresh. Any exception from the removal is ignored, so leaving always
        /// continues to base.BeforeLeave.
        /// </summary>
        public override bool BeforeLeave()
        {
            ExplorerService.SetStatusBarText(string.Empty);

            try
            {
                //unregister warning event
                if (vacuumhandler != null)
                {
                    GALDALOR.NMCP.Common.Core.EventHelper.RemoveBindingEventHandlers(vacuumhandler, "WarningEvent");
                }
            }
            catch
            {
                
            }
        
            return base.BeforeLeave();
        }
    }
}
