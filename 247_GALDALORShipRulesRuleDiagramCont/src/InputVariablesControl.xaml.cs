/*
 * Shows a diagram node's input variables in a DataGrid, in one of two modes. When the node has a
 * LinkTask, names and types are read-only, values are copied in from the LinkTask's input
 * variables, and the optimization columns follow its settings. When the node has no LinkTask, the
 * definition is editable and rows can be added and deleted, with new rows added to StartTask's
 * input variables. DataGridLostFocus writes edited values back to the LinkTask. The static helpers
 * create an input-variables node and fill its items from a TaskItem. When the control is
 * initialized by its own Loaded event, mouse enter and leave show and hide the comment and
 * optional columns and store the resulting width on the node.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using PartBinding = Northwoods.GoXam.PartManager.PartBinding;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for InputVariablesControl.xaml
    /// </summary>
    public partial class InputVariablesControl
    {
        /// <summary>
        /// Set only by UserControlLoaded. Turns on the hover column toggling and skips the
        /// embedded-mode styling in InitClassControl.
        /// </summary>
        private bool _isSeparateControl;
        /// <summary>
        /// Set by both InitClassControl paths, so a control already initialized from outside
        /// ignores its Loaded event.
        /// </summary>
        private bool _alreadyLoaded;

        #region Contructors

        public InputVariablesControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Misc

        public void InitClassControl()
        {
            // When hosted in a GoXam part's Border, the part's data becomes the DataContext. A
            // Border without a PartBinding stops initialization entirely.
            if (Parent is Border)
            {
                var partBind = ((Border) Parent).DataContext as PartBinding;
                if(partBind == null){
                    return;
                }
                DataContext = partBind.Data;
            }
            var data = DataContext as DiaNodeData;
            InitClassControl(data);
        }

        public void InitClassControl(DiaNodeData node)
        {
            // Embedded controls, those initialized before their own Loaded event, get the comment
            // column and rounded corners.
            if (!_isSeparateControl)
            {
                colComment.Visibility = Visibility.Visible;
                MainBorder.CornerRadius = new CornerRadius(5);
            }
            // A node without a LinkTask defines variables, so rows are deletable, the fields are
            // editable and the value and optimization columns are hidden.
            if (node == null || node.LinkTask == null)
            {
                theGrid.CanUserDeleteRows = true;
                colInput.Visibility = Visibility.Collapsed;
                comboInputResult.Visibility = Visibility.Collapsed;
                colStartVal.Visibility = Visibility.Collapsed;
                colMinVal.Visibility = Visibility.Collapsed;
                colMaxVal.Visibility = Visibility.Collapsed;
                colName.IsReadOnly = false;
                colType.IsReadOnly = false;
                colComment.IsReadOnly = false;
                colOptional.IsReadOnly = false;

                _alreadyLoaded = true;
                return;
            }
            colType.Visibility = Visibility.Visible;
            colInput.Visibility = Visibility.Visible;
            // transfer input variables from TaskItem to DiaNodeData
            foreach (DiaAttribute item in node.Items)
            {
                // Values are matched by name; an item with no same-named LinkTask variable keeps
                // its current value.
                var var = node.LinkTask.InputVariables.Find(item.Name);
                if (var != null)
                {
                    item.Value = var.Value;
                }
            }
            theGrid.CanUserDeleteRows = false;
            theGrid.ContextMenu = null;
            UpdateTable(node);
            colName.IsReadOnly = true;
            colType.IsReadOnly = true;
            colComment.IsReadOnly = true;
            colOptional.IsReadOnly = true;

            _alreadyLoaded = true;
        }

        /// <summary>
        /// Requires node.LinkTask to be non-null. The three line-search methods show min and max
        /// columns, every other optimize method shows the start value column, and without
        /// OptimizeResult all three are hidden.
        /// </summary>
        public void UpdateTable(DiaNodeData node)
        {
            if (node.LinkTask.OptimizeResult)
            {
                comboInputResult.Visibility = Visibility.Visible;
                if (node.LinkTask.OptimizeMethod == EnumOptimizeMethod.LineSearchForMinimum ||
                    node.LinkTask.OptimizeMethod == EnumOptimizeMethod.LineSearchForMaximum ||
                    node.LinkTask.OptimizeMethod == EnumOptimizeMethod.LineSearchForRange)
                {
                    colStartVal.Visibility = Visibility.Collapsed;
                    colMinVal.Visibility = Visibility.Visible;
                    colMaxVal.Visibility = Visibility.Visible;
                }
                else
                {
                    colStartVal.Visibility = Visibility.Visible;
                    colMinVal.Visibility = Visibility.Collapsed;
                    colMaxVal.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                comboInputResult.Visibility = Visibility.Collapsed;
                colStartVal.Visibility = Visibility.Collapsed;
                colMinVal.Visibility = Visibility.Collapsed;
                colMaxVal.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region DataHandling

        private void DataGridInitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            var popupNode = Part.FindAncestor<Node>(sender as UIElement);
            if (popupNode == null)
            {
                return;
            }
            // Needs a non-null StartTask on the node, which receives the new variable.
            var nodeData = popupNode.Data as DiaNodeData;
            if (nodeData == null)
            {
                return;
            }
            // Every new row gets the name "NewName" and type "object", so adding two rows without
            // renaming gives duplicate names, which later name lookups cannot tell apart.
            var entry = nodeData.StartTask.InputVariables.Add("NewName", "", "object");
            var item = e.NewItem as DiaAttribute;
            if (item == null)
            {
                return;
            }
            item.TaskPropertyEntry = entry;
            // Points at the last position of InputVariables, for example 3 after it grew from 3 to
            // 4 entries.
            item.MemberIndex = nodeData.StartTask.InputVariables.Count - 1;
            item.Name = "NewName";
        }

        public static DiaNodeData GenerateInputVariablesNode(IDiagramModel model, Point position,
                                                            TaskItem startItem)
        {
            //Creating Variables
            var generatedUniqueKey = "InputVariables_" + Guid.NewGuid();
            var node = new DiaNodeData
                           {
                               Key = generatedUniqueKey,
                               Text = "Input Variables",
                               Category = "InputVariables",
                               Figure = NodeFigure.FileBrowser,
                               Location = position,
                               StartTask = startItem,
                           };
            // The node is added to the model before its items are filled, so the model holds the
            // node even while Items is still empty.
            model.AddNode(node);
            FillInputVariablesNode(startItem, node);
            return node;
        }

        /// <summary>
        /// Rebuilds Items from scratch, one DiaAttribute per input variable, with MemberIndex equal
        /// to the variable's position in startItem.InputVariables.
        /// </summary>
        public static void FillInputVariablesNode(TaskItem startItem, DiaNodeData inputVariablesNode)
        {
            // if the Node Data was deleted fill it with the new ones
            inputVariablesNode.Items.Clear();
            for (var i = 0; i < startItem.InputVariables.Count; i++)
            {
                var entry = startItem.InputVariables[i];
                var name = entry.Name;
                var type = entry.TypeName;
                var comment = entry.Description;
                var value = entry.Value;
                var diaAttribute = new DiaAttribute(
                        inputVariablesNode,
                        entry, 
                        i,
                        name,
                        type,
                        comment,
                        "",
                        entry.InputResult,
                        entry.StartValue,
                        entry.MinValue,
                        entry.MaxValue,
                        true,
                        NodeFigure.DataStorage,
                        "Blue",
                        entry.OptionalValue)
                                    {
                                        Value = value,
                                        MemberIndex = i,
                                    };
                inputVariablesNode.Items.Add(diaAttribute);
            }
        }

        /// <summary>
        /// Applies only to nodes with a LinkTask, and copies grid values back into its input
        /// variables, matched by name.
        /// </summary>
        private void DataGridLostFocus(object sender, RoutedEventArgs e)
        {
            var nodeData = DataContext as DiaNodeData;
            if (nodeData == null || nodeData.LinkTask == null)
            {
                return;
            }

               foreach (DiaAttribute list in nodeData.Items)
                {
                        // transfer InputVariables from DiaNodeData to Task Node

                        var found = nodeData.LinkTask.InputVariables.Find(list.Name);
                        // A missing variable is added with the item's name, value and type, then
                        // looked up again, so the field copy below also runs for it.
                        if (found == null)
                        {
                            nodeData.LinkTask.InputVariables.Add(list.Name, list.Value, list.Type);
                            found = nodeData.LinkTask.InputVariables.Find(list.Name);
                        }
                        if (found != null)
                        {
                            // Only values and optimization bounds are copied back; type and
                            // comment on an existing variable are left as they were.
                            found.Value = list.Value;
                            found.MaxValue = list.MaxValue;
                            found.MinValue = list.MinValue;
                            found.StartValue = list.StartValue;
                            found.OptionalValue = list.OptionalValue;
                        }
                }

        }

        #endregion

        #region UserInterfaceMembers

        /// <summary>
        /// General Initialization when the control is loaded separately
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the control re-enters the visual
            // tree, and this flag keeps it from reinitializing or switching an embedded control
            // into separate mode.
            if (_alreadyLoaded)
            {
                return;
            }
            _isSeparateControl = true;
            InitClassControl();
        }

        private void UserControlMouseEnter(object sender, MouseEventArgs e)
        {
            if (_isSeparateControl == false)
            {
                return;
            }

            // DataContext is refreshed from the hosting part's binding before the node is read.
            if (Parent is Border)
            {
                var partBind = ((Border) Parent).DataContext as PartBinding;
                if(partBind == null){
                        return;
                }
                DataContext = partBind.Data;
            }
            var nodeData = DataContext as DiaNodeData;
            if (nodeData != null)
            {
                nodeData.VisibilityComment = Visibility.Visible;
            }
            
            colOptional.Visibility = Visibility.Visible;
            colComment.Visibility = Visibility.Visible;
        }

        private void UserControlMouseLeave(object sender, MouseEventArgs e)
        {
            if (_isSeparateControl == false)
            {
                return;
            }

           
                if (Parent is Border)
                {
                        var partBind = ((Border) Parent).DataContext as PartBinding;
                        if(partBind == null){
                                return;
                        }
                        DataContext = partBind.Data;
                }
            var nodeData = DataContext as DiaNodeData;
            colOptional.Visibility = Visibility.Collapsed;    
            colComment.Visibility = Visibility.Collapsed;
            // Forces layout so ActualWidth reflects the collapsed columns before it is stored as
            // the node width.
            UpdateLayout();
            if (nodeData != null)
            {
                nodeData.Width = ActualWidth;
            }
            
        }

        private void ItemDeleteClick(object sender, RoutedEventArgs e)
        {
            if (Parent is Border)
            {
                var partBind = ((Border) Parent).DataContext as PartBinding;
                if(partBind == null){
                        return;
                }
               DataContext = partBind.Data;
            }
            var nodeData = DataContext as DiaNodeData;
            // SelectedIndex is -1 when no row is selected, and the upper bound check skips the
            // new-item row; only the node's Items list changes, and the task's input variables are
            // left as they are.
            if (nodeData != null && theGrid.SelectedIndex >= 0 && (theGrid.SelectedIndex < (nodeData.Items.Count)))
            {
                nodeData.Items.RemoveAt(theGrid.SelectedIndex);
            }
        }

        #endregion

        #endregion
    }
}
