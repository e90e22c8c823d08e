/*
 * Edits three lists of Action objects (pre, true and false actions), each shown in its own grid
 * through a BindingSource, next to a tree of variables that can be dragged into grid cells.
 * ConfigureTool must be called to supply the lists, the variable collections and the expression
 * syntax; it hides unwanted sections and calls UpdateView to bind the grids and rebuild the tree.
 * A typed Action cell is checked by ValidateAction, and errors are shown against the section's
 * header label until the cell validates. List changes reparse the affected Action and raise
 * ActionModified, with a null action for deletions.
 */
using GALDALOR.BRIX.Rules.CodeGen;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Win
{
    public partial class EditActionsTool : UserControl
    {
        private Registry _registry;
        /// <summary>
        /// Held by reference and bound to the grids, so rows added or removed in a grid change the
        /// caller's list; stays null for a section hidden by ConfigureTool.
        /// </summary>
        private List<Action> _preActions;
        private List<Action> _trueActions;
        private List<Action> _falseActions;
        /// <summary>
        /// These three collections only feed the variable tree; any of them may be null.
        /// </summary>
        private ICollection<Vardec> _ruleVariables;
        private ICollection<Vardec> _rulebaseVariables;
        private ICollection<Vardec> _tableVariables;
        /// <summary>
        /// Used both when validating typed text and when reparsing after a list change; C# until
        /// ConfigureTool sets it.
        /// </summary>
        private ExpressionType _expressionSyntax;

        #region Events

        /// <summary>
        /// Carries the changed action, or null when a row was deleted.
        /// </summary>
        public class ActionEventArgs
        {
            public Action Action;
            public ActionEventArgs(Action action)
            {
                Action = action;
            }
        }

        public delegate void ActionModifiedEventHandler(ActionEventArgs e);
        public event ActionModifiedEventHandler ActionModified;

        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        private void OnActionModified(Action action)
        {
            if (ActionModified != null)
                ActionModified(new ActionEventArgs(action));
        }

        #endregion

        /// <summary>
        /// The drag handler and tooltips are set up here, after InitializeComponent has created
        /// treeView1.
        /// </summary>
        public EditActionsTool()
        {
            InitializeComponent();
            _registry = Registry.GetInstance();
            treeView1.ItemDrag += new ItemDragEventHandler(treeView1_ItemDrag);
            treeView1.ShowNodeToolTips = true;
            _expressionSyntax = ExpressionType.Csharp;
        }

        /// <summary>
        /// Call once the control is created; nothing is bound or listed before it runs. Example:
        /// ConfigureTool(false, true, true, ...) collapses the pre-actions panel, leaves
        /// _preActions unset and binds only the true and false grids. Collapsing is one-way here: a
        /// later call with true does not expand a collapsed panel.
        /// </summary>
        public void ConfigureTool(bool showPreactions, bool showTrueActions, bool showFalseActions,
            List<Action> preActions, List<Action> trueActions, List<Action> falseActions,
            ICollection<Vardec> ruleVariables, ICollection<Vardec> rulebaseVariables, ICollection<Vardec> tableVariables,
            ExpressionType expressionSyntax)
        {
            _expressionSyntax = expressionSyntax;

            if (!showPreactions)
            {
                splitContainer2.Panel1Collapsed = true;
            }
            if (!showTrueActions)
            {
                splitContainer3.Panel1Collapsed = true;
            }
            if (!showFalseActions)
            {
                splitContainer3.Panel2Collapsed = true;
            }
            // A list for a hidden section is not stored, so that grid keeps no data source.
            if (showPreactions)
                _preActions = preActions;

            if (showTrueActions)
                _trueActions = trueActions;

            if (showFalseActions)
                _falseActions = falseActions;

            _ruleVariables = ruleVariables;
            _rulebaseVariables = rulebaseVariables;
            _tableVariables = tableVariables;

            UpdateView();
        }

        /// <summary>
        /// The header labels are also the anchors for errorProvider1, so renaming a header does not
        /// affect error display.
        /// </summary>
        public string HeaderTextPreActions
        {
            get { return labelPreActions.Text; }
            set { labelPreActions.Text = value; }
        }
        public string HeaderTextTrueActions
        {
            get { return labelTrueActions.Text; }
            set { labelTrueActions.Text = value; }
        }
        public string HeaderTextFalseActions
        {
            get { return labelFalseActions.Text; }
            set { labelFalseActions.Text = value; }
        }

        /// <summary>
        /// The drag payload is the node text as a plain string, which the grids' DragEnter accepts
        /// as DataFormats.Text and DropVariableInCell reads back. Copy is the only effect offered.
        /// </summary>
        void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode item = e.Item as TreeNode;
            string txt = string.Empty;
            if (item != null && item.Parent != null)
            {
                // only select variable from nodes under top 
                // node - not the actual top node itself.
                txt = item.Text;
                DoDragDrop(txt, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Binds each non-null list to its BindingSource and rebuilds the tree from scratch, so
        /// calling it again replaces all nodes. Variables are added under one root in the order
        /// rule, rulebase, table, and names that appear in more than one collection each get a
        /// node.
        /// </summary>
        private void UpdateView()
        {
            if (_preActions != null)
                bindingSource1.DataSource = _preActions;
            if (_trueActions != null)
                bindingSource2.DataSource = _trueActions;
            if (_falseActions != null)
                bindingSource3.DataSource = _falseActions;

            // BeginUpdate and EndUpdate keep the tree from repainting after every added node.
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
            TreeNode topNode = null;
            // The root is created only when at least one collection has items; a non-null but
            // empty collection runs no loop body below, so the null topNode is never touched.
            if ((_ruleVariables != null && _ruleVariables.Count > 0) ||
                (_rulebaseVariables != null && _rulebaseVariables.Count > 0) ||
                (_tableVariables != null && _tableVariables.Count > 0))
            {
                topNode = treeView1.Nodes.Add("Variables");
            }
            if (_ruleVariables != null)
            {
                foreach (Vardec vardec in _ruleVariables)
                {
                    TreeNode node = topNode.Nodes.Add(vardec.VarName);
                    // Example: a rule variable named total of type int gives "Name:total,
                    // Usage:<usage>, Type:int, Comment:<comment>, Source:Rule". The other two
                    // loops differ only in the Source suffix.
                    string tip = string.Empty;
                    tip += "Name:";
                    tip += vardec.VarName;
                    tip += ", Usage:";
                    tip += vardec.Usage;
                    tip += ", Type:";
                    tip += vardec.VarTypeName;
                    tip += ", Comment:";
                    tip += vardec.Comment;
                    tip += ", Source:Rule";
                    node.ToolTipText = tip;
                    // The Vardec is kept on the node, though dragging uses only the node text.
                    node.Tag = vardec;
                }
            }

            if (_rulebaseVariables != null)
            {
                foreach (Vardec vardec in _rulebaseVariables)
                {
                    TreeNode node = topNode.Nodes.Add(vardec.VarName);
                    string tip = string.Empty;
                    tip += "Name:";
                    tip += vardec.VarName;
                    tip += ", Usage:";
                    tip += vardec.Usage;
                    tip += ", Type:";
                    tip += vardec.VarTypeName;
                    tip += ", Comment:";
                    tip += vardec.Comment;
                    tip += ", Source:Rulebase";
                    node.ToolTipText = tip;
                    node.Tag = vardec;
                }
            }
            if (_tableVariables != null)
            {
                foreach (Vardec vardec in _tableVariables)
                {
                    TreeNode node = topNode.Nodes.Add(vardec.VarName);
                    string tip = string.Empty;
                    tip += "Name:";
                    tip += vardec.VarName;
                    tip += ", Usage:";
                    tip += vardec.Usage;
                    tip += ", Type:";
                    tip += vardec.VarTypeName;
                    tip += ", Comment:";
                    tip += vardec.Comment;
                    tip += ", Source:Table";
                    node.ToolTipText = tip;
                    node.Tag = vardec;
                }
            }

            treeView1.EndUpdate();
        }

        /// <summary>
        /// Copy matches the only effect treeView1_ItemDrag offers; with None the drop is refused
        /// and DragDrop does not fire.
        /// </summary>
        private void dataGridViewPre_DragEnter(object sender, DragEventArgs e)
        {
            // only do an effect if drop is text
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void dataGridViewTrue_DragEnter(object sender, DragEventArgs e)
        {
            // only do an effect if drop is text
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void dataGridViewFalse_DragEnter(object sender, DragEventArgs e)
        {
            // only do an effect if drop is text
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// All three grids share DropVariableInCell, which works on whichever grid is the sender.
        /// </summary>
        private void dataGridViewPre_DragDrop(object sender, DragEventArgs e)
        {
            DropVariableInCell(sender, e);
        }
        private void dataGridViewTrue_DragDrop(object sender, DragEventArgs e)
        {
            DropVariableInCell(sender, e);
        }
        private void dataGridViewFalse_DragDrop(object sender, DragEventArgs e)
        {
            DropVariableInCell(sender, e);
        }
        /// <summary>
        /// The drop point arrives in screen coordinates, so it is converted to grid client
        /// coordinates before the hit test. Drops on headers or empty space give a negative row or
        /// column index and are ignored. The variable is appended after any existing text with a
        /// "?" prefix: a cell holding "x = 1" receiving total becomes "x = 1 ?total", and an empty
        /// cell becomes "?total".
        /// </summary>
        private void DropVariableInCell(object sender, DragEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            // get point relative to data grid view
            Point mp = dataGridView.PointToClient(new Point(e.X, e.Y));
            // determine where to drop variable (which cell)
            DataGridView.HitTestInfo hit = dataGridView.HitTest(mp.X, mp.Y);
            if (hit.RowIndex < 0 || hit.ColumnIndex < 0)
                return;

            string variable = (string)e.Data.GetData(DataFormats.Text);
            string value = string.Empty;
            if (dataGridView.Rows[hit.RowIndex].Cells[hit.ColumnIndex].Value != null)
            {
                value = dataGridView.Rows[hit.RowIndex].Cells[hit.ColumnIndex].Value + " ";
            }
            DataGridViewRow row = dataGridView.Rows[hit.RowIndex];
            // Dropping on the new-row placeholder first adds a real item through the grid's
            // BindingSource, so the value written to that row index belongs to an item in the
            // bound list.
            if (row.IsNewRow)
            {
                BindingSource source = dataGridView.DataSource as BindingSource;
                source.AddNew();
                // The placeholder stays last, so the added item sits second from the end: with
                // four items plus the placeholder there are five rows and r is 3.
                int r = dataGridView.Rows.Count - 2;
                row = dataGridView.Rows[r];
            }

            value = value + "?" + variable;
            dataGridView.Rows[hit.RowIndex].Cells[hit.ColumnIndex].Value = value;
        }

        /// <summary>
        /// Setting e.Cancel keeps the cell in edit mode until the text passes. Empty text is
        /// rejected first; otherwise the text is parsed by constructing an Action with the current
        /// syntax, and a parse exception reports its message. If construction throws, action stays
        /// null and the RulebaseValidator check is skipped, so only one message is set. Errors go
        /// on the given label and are cleared by the matching CellValidated handler.
        /// </summary>
        private void ValidateAction(DataGridViewCellValidatingEventArgs e, Label errorLabel)
        {
            if (e.FormattedValue == null || e.FormattedValue.ToString() == string.Empty)
            {
                errorProvider1.SetError(errorLabel, "Validation of action failed: action expression cannot be empty");
                e.Cancel = true;
            }
            else
            {
                Action action = null;
                try
                {
                    action = new Action(e.FormattedValue.ToString(), _expressionSyntax);
                }
                catch (Exception ex)
                {
                    errorProvider1.SetError(errorLabel, "Validation of action failed: " + ex.Message);
                    e.Cancel = true;
                }
                if (action != null && !RulebaseValidator.ValidateAction(null, action))
                {
                    errorProvider1.SetError(errorLabel, "Validation of action failed. See log for details.");
                    e.Cancel = true;
                }
            }
        }

        #region Pre Actions Methods

        /// <summary>
        /// The Comment column is never validated. Values written directly into a cell, as
        /// DropVariableInCell does, are not in edit mode and so pass unchecked.
        /// </summary>
        private void dataGridViewPre_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridViewPre.Columns[e.ColumnIndex] == colPreActionsAction)
            {
                // only do validation if end-user the user is actually typing
                if (dataGridViewPre[e.ColumnIndex, e.RowIndex].IsInEditMode)
                    ValidateAction(e, labelPreActions);
            }
        }
        /// <summary>
        /// CellValidated fires only when validation was not cancelled, so clearing the error here
        /// removes it once the entry is accepted.
        /// </summary>
        private void dataGridViewPre_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            errorProvider1.SetError(labelPreActions, null);
        }

        #endregion
        #region True Actions Methods

        private void dataGridViewTrue_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridViewTrue.Columns[e.ColumnIndex] == colTrueActionsAction)
            {
                // only do validation if end-user the user is actually typing
                if (dataGridViewTrue[e.ColumnIndex, e.RowIndex].IsInEditMode)
                    ValidateAction(e, labelTrueActions);
            }
        }
        private void dataGridViewTrue_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            errorProvider1.SetError(labelTrueActions, null);
        }
        #endregion
        #region False Actions Methods

        private void dataGridViewFalse_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridViewFalse.Columns[e.ColumnIndex] == colFalseActionsAction)
            {
                // only do validation if end-user the user is actually typing
                if (dataGridViewFalse[e.ColumnIndex, e.RowIndex].IsInEditMode)
                    ValidateAction(e, labelFalseActions);
            }
        }
        private void dataGridViewFalse_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            errorProvider1.SetError(labelFalseActions, null);
        }
        #endregion

        /// <summary>
        /// Each change reparses the affected Action with PerformExpressionParsing switched on
        /// before ActionModified is raised, so subscribers see the parsed state.
        /// </summary>
        private void bindingSource1_ListChanged(object sender, ListChangedEventArgs e)
        {
            // slightly dirty solution to get around the fact that the underlying list 
            // does not get updated early enough to parse the entered expression
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // An ItemAdded index past the end of the list is skipped, so no element is read
                // there.
                if (e.NewIndex < _preActions.Count)
                {
                    Action action = _preActions[e.NewIndex];
                    action.PerformExpressionParsing = true;
                    action.ParseExpression(action.Expression, _expressionSyntax);
                    OnActionModified(action);
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                Action action = _preActions[e.NewIndex];
                action.PerformExpressionParsing = true;
                action.ParseExpression(action.Expression, _expressionSyntax);
                OnActionModified(action);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The deleted item is no longer in the list, so subscribers get null and must
                // handle it.
                OnActionModified(null);
            }
        }
        /// <summary>
        /// Same handling as bindingSource1_ListChanged, applied to the true-actions list.
        /// </summary>
        private void bindingSource2_ListChanged(object sender, ListChangedEventArgs e)
        {
            // slightly dirty solution to get around the fact that the underlying list 
            // does not get updated early enough to parse the entered expression
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                if (e.NewIndex < _trueActions.Count)
                {
                    Action action = _trueActions[e.NewIndex];
                    action.PerformExpressionParsing = true;
                    action.ParseExpression(action.Expression, _expressionSyntax);
                    OnActionModified(action);
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                Action action = _trueActions[e.NewIndex];
                action.PerformExpressionParsing = true;
                action.ParseExpression(action.Expression, _expressionSyntax);
                OnActionModified(action);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                OnActionModified(null);
            }
        }
        /// <summary>
        /// Same handling as bindingSource1_ListChanged, applied to the false-actions list.
        /// </summary>
        private void bindingSource3_ListChanged(object sender, ListChangedEventArgs e)
        {
            // slightly dirty solution to get around the fact that the underlying list 
            // does not get updated early enough to parse the entered expression
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                if (e.NewIndex < _falseActions.Count)
                {
                    Action action = _falseActions[e.NewIndex];
                    action.PerformExpressionParsing = true;
                    action.ParseExpression(action.Expression, _expressionSyntax);
                    OnActionModified(action);
                }
            }
            else if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                Action action = _falseActions[e.NewIndex];
                action.PerformExpressionParsing = true;
                action.ParseExpression(action.Expression, _expressionSyntax);
                OnActionModified(action);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                OnActionModified(null);
            }
        }

        /// <summary>
        /// All three menus share ContextMenuStripOpening, each passing its own grid and Delete
        /// item.
        /// </summary>
        private void contextMenuStripPre_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStripOpening(e, dataGridViewPre, deletePreToolStripMenuItem);
        }
        private void contextMenuStripTrue_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStripOpening(e, dataGridViewTrue, deleteTrueToolStripMenuItem);
        }
        private void contextMenuStripFalse_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStripOpening(e, dataGridViewFalse, deleteFalseToolStripMenuItem);
        }

        /// <summary>
        /// Hit-tests the current mouse position to find the row under the pointer. The menu is
        /// cancelled outside any row and on rows with no bound item, such as the new-row
        /// placeholder. Otherwise the row is stored in the Delete item's Tag for the click handler
        /// to use.
        /// </summary>
        private void ContextMenuStripOpening(CancelEventArgs e, DataGridView dataGridView, ToolStripMenuItem deleteToolStripMenuItem)
        {
            Point clientPoint = dataGridView.PointToClient(Control.MousePosition);
            DataGridView.HitTestInfo hit = dataGridView.HitTest(clientPoint.X, clientPoint.Y);

            if (hit.RowIndex < 0 || hit.RowIndex > dataGridView.Rows.Count - 1 || dataGridView.Rows[hit.RowIndex].DataBoundItem == null)
            {
                deleteToolStripMenuItem.Tag = null;
                e.Cancel = true;
            }
            else
            {
                deleteToolStripMenuItem.Tag = dataGridView.Rows[hit.RowIndex];
            }
        }

        /// <summary>
        /// The row comes from the Tag set while the menu opened; removing it from the bound grid
        /// removes its item from the list, and the ItemDeleted change raises ActionModified with
        /// null.
        /// </summary>
        private void deletePreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = deletePreToolStripMenuItem.Tag as DataGridViewRow;
            dataGridViewPre.Rows.Remove(row);
        }
        private void deleteTrueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = deleteTrueToolStripMenuItem.Tag as DataGridViewRow;
            dataGridViewTrue.Rows.Remove(row);
        }
        private void deleteFalseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = deleteFalseToolStripMenuItem.Tag as DataGridViewRow;
            dataGridViewFalse.Rows.Remove(row);
        }
    }
}
