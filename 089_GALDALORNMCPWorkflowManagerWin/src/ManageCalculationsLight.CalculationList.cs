using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using IComponent = GALDALOR.NMCP.WorkflowManager.Models.IComponent;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// The project's function tree, its calculation list and the selection helpers of the screen.
    /// </summary>
    public partial class ManageCalculationsLight
    {
        /// <summary>
        /// The calculations activated from this screen in this session.
        /// </summary>
        private List<ILightCalculation> ActivatedLightCalculations { get; } = new List<ILightCalculation>();

        /// <summary>
        /// A new current project: its scope is shown in the tree, and the tree's root is selected,
        /// or, while only the calculation filter changed, the node selected before.
        /// </summary>
        private void projectsBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            if (!_isEnableProjectChange) return;
            var proxy = projectsBindingSource.Current as ILightProjectProxy;
            _scope = proxy?.RealLightProject?.Scope;
            if (proxy != null)
            {
                SaveRecentProject(proxy.LightProjectID, projectsBindingSource.Position);
            }
            InitAdvancedTreeView();
            UpdateCalculationButtonsUIStatus();
            UpdateCopyButtonUIStatus();
        }

        private void InitAdvancedTreeView()
        {
            var selected = (tvFunctions.SelectedNode?.Tag as ITreeObject)?.OID;
            ListFunctionTreeAsync();
            TreeNode node = null;
            if (_suppressRootSelection && selected != null)
            {
                node = FindTreeObjectNode(tvFunctions.Nodes, selected.Value);
            }
            node = node ?? _rootnode;
            if (node == null || tvFunctions.SelectedNode == node)
            {
                tvFunctions_AfterSelect(tvFunctions, new TreeViewEventArgs(node));
            }
            else
            {
                tvFunctions.SelectedNode = node;
            }
        }

        /// <summary>
        /// Fills the tree with the current scope: its functions and sub-functions, their
        /// components, and the calculations of each.
        /// </summary>
        private void ListFunctionTreeAsync()
        {
            tvFunctions.BeginUpdate();
            tvFunctions.Nodes.Clear();
            _rootnode = null;
            if (_scope != null)
            {
                _rootnode = new TreeNode(_scope.ToString()) { Tag = _scope };
                AddTreeObjectNodes(_rootnode, _scope);
                tvFunctions.Nodes.Add(_rootnode);
                _rootnode.Expand();
            }
            tvFunctions.EndUpdate();
        }

        private void AddTreeObjectNodes(TreeNode node, ITreeObject treeObject)
        {
            foreach (var function in treeObject.Functions)
            {
                var child = node.Nodes.Add(WorkflowCommon.GetFunctionNodeText(function, Settings.Default.ShowShortName));
                child.Tag = function;
                child.ImageKey = child.SelectedImageKey = function.IconKey;
                AddTreeObjectNodes(child, function);
            }
            if (treeObject is IMachineryFunction mf)
            {
                foreach (var component in mf.Components)
                {
                    var child = node.Nodes.Add(component.ProductName);
                    child.Tag = component;
                    child.ImageKey = child.SelectedImageKey = component.IconKey;
                    AddTreeObjectNodes(child, component);
                }
            }
            foreach (var calc in treeObject.Calculations)
            {
                var child = node.Nodes.Add(calc.CalculationName);
                child.Tag = calc;
                WorkflowCommon.FixCalculationTreeIcon(child, calc);
            }
        }

        private TreeNode FindTreeObjectNode(TreeNodeCollection nodes, Guid oid)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is ITreeObject t && !(node.Tag is ICalculation) && t.OID == oid) return node;
                var found = FindTreeObjectNode(node.Nodes, oid);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Lists the calculations of the selected tree node and of the nodes below it that pass
        /// the tool filter, and selects the row at index when one is given.
        /// </summary>
        private void RefreshCalculationList(int? index)
        {
            var node = tvFunctions.SelectedNode;
            if (node?.Tag is ICalculation)
            {
                node = node.Parent;
            }
            var filter = comboShowCalculations.SelectedItem as CalculationFilter;
            dgvAttaCalcs.DataSource = null;
            _calclist.Clear();
            _filteredcalclist.Clear();
            if (node != null)
            {
                AddCalculationsToList(node, filter);
            }
            dgvAttaCalcs.DataSource = _filteredcalclist;
            if (index != null)
            {
                UpdateCalculationGrid(index.Value);
            }
        }

        private void AddCalculationsToList(TreeNode node, CalculationFilter filter)
        {
            if (node.Tag is ICalculation || !(node.Tag is ITreeObject treeObject)) return;
            foreach (var lc in treeObject.LightCalculations.Where(c => c != null))
            {
                if (lc.IsCalculation)
                {
                    _calclist.Add(lc.Calculation);
                }
                if (filter == null || filter.Type == ToolType.AnyTool || lc.ToolType == filter.Type)
                {
                    FixIcon(lc);
                    _filteredcalclist.Add(lc);
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                AddCalculationsToList(child, filter);
            }
        }

        /// <summary>
        /// Selects only the row at index (none when it is out of range) and makes it current.
        /// </summary>
        private void UpdateCalculationGrid(int index)
        {
            dgvAttaCalcs.ClearSelection();
            if (index < 0 || index >= dgvAttaCalcs.Rows.Count) return;
            var row = dgvAttaCalcs.Rows[index];
            var cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (cell != null)
            {
                dgvAttaCalcs.CurrentCell = cell;
            }
            row.Selected = true;
        }

        /// <summary>
        /// The calculation or attachment of the grid's current row; a calculation is read again
        /// from the database first when reload is true.
        /// </summary>
        private ILightCalculation GetCurrentLightCalculation(bool reload = true)
        {
            var lc = dgvAttaCalcs.CurrentRow?.DataBoundItem as ILightCalculation;
            if (reload && lc != null && lc.IsCalculation)
            {
                lc.Calculation.Refresh();
            }
            return lc;
        }

        private IList<ILightCalculation> GetCurrentLightCalculations()
        {
            return dgvAttaCalcs.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as ILightCalculation).Where(lc => lc != null).ToList();
        }

        private bool IsSingleCalculationSelected()
        {
            return dgvAttaCalcs.SelectedRows.Count == 1;
        }

        /// <summary>
        /// A calculation shows its tool's icon, an attachment the icon the shell gives its file.
        /// </summary>
        private void FixIcon(ILightCalculation lc)
        {
            if (lc == null) return;
            if (lc.IsCalculation)
            {
                FixCalculationIcon(lc.Calculation);
                lc.Icon = lc.Calculation.CalculationIcon;
            }
            else if (lc.IsAttachment)
            {
                System.Drawing.Icon icon = null;
                try
                {
                    var shinfo = new SHFILEINFO();
                    // SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES
                    SHGetFileInfo(lc.FileName, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), 0x100 | 0x10 | 0x1);
                    icon = System.Drawing.Icon.FromHandle(shinfo.HIcon);
                }
                catch (Exception ex)
                {
                    log.Error(typeof(ManageCalculationsLight), "Icon problem", ex);
                }
                lc.Icon = icon ?? Properties.Resources.Attachment;
            }
        }
    

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddCalculationToNode(tvFunctions.SelectedNode);
        }

        /// <summary>
        /// Opens the current row: a calculation in its tool, an attachment in its program.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            var lc = GetCurrentLightCalculation();
            if (lc != null && lc.IsCalculation)
            {
                ActivateCalculation(lc.Calculation, IsLightCalculationActivated(lc));
            }
            else
            {
                dgvAttaCalcs_CellDoubleClick(sender, null);
            }
        }

        private void cboDrawing_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboDrawing.SelectedItem is IDrawing drawing)
            {
                drawingHighlight.SetBackgroundImage(drawing.Data, drawing.DrawingOrientation);
            }
        }
    }
}
