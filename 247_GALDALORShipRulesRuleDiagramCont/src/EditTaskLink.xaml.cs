using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditTaskLink.xaml
    /// </summary>
    public partial class EditTaskLink : UserControl
    {
        public TaskViewControl ParentTaskViewControl { get; set; }
        public Registry Registry
        {
            get { return Registry.GetInstance(); }
            set { }
        }

        private readonly List<string> _taskmodels = new List<string>();

        private DiaNodeData _data;

        /// <summary>
        /// Index of the last accepted diagram selection. A rejected circular link restores the
        /// combo to this value, and it stays -1 until the first selection is accepted.
        /// </summary>
        int _previousIndex = -1;

        public EditTaskLink()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null node or a node without a TaskItem leaves the dialog empty, but _data is still
        /// replaced, so a later ClosePopup works on the new value. The option combos are filled
        /// only after the diagram list.
        /// </summary>
        public void InitDialog(DiaNodeData data, TaskDiagramModel model, List<string> taskItemNames)
        {
            _data = data;

            if (data == null)
            {
                return;
            }
            if (_data.TaskItem == null)
            {
                return;
            }

            // Update Diagram Name
            InitComboDiagramName(model, taskItemNames);
            InitComboOptimizeType();
            InitComboOptimizeMethod();

            SetLinkTask(_data);
            InputControl.InitClassControl(data);
            // Input variables can only be edited once the node has at least one item.
            InputControl.IsEnabled = _data.Items.Count >= 1;
        }

        /// <summary>
        /// Lists every task model path except this model's own file and any path in taskItemNames.
        /// The combo index therefore differs from the tasksModelpaths index, and _taskmodels keeps
        /// the mapping between them.
        /// </summary>
        private void InitComboDiagramName(TaskDiagramModel model, List<string> taskItemNames)
        {
            string[] tasksModelpaths = Registry.GetInstance().RuleProjectManager.CurrentProject.GetTaskModelPaths();

            // Only the source task is available, then there will be no additional options for linking so return
            if (tasksModelpaths.Length <= 1)
                return;

            int selectedIndex = -1;
            // Clear Combo Box
            comboDigramName.Items.Clear();
            _taskmodels.Clear();
            int index = 0;
            foreach (string taskModelPath in tasksModelpaths)
            {
                if (model.FilePath != taskModelPath)
                {
                    if (taskItemNames == null || !taskItemNames.Contains(taskModelPath))
                    {
                        _taskmodels.Add(taskModelPath);

                        var item = new ComboBoxItem();
                        var block = new TextBlock() { Text = taskModelPath};
                        item.Content = block;
                        comboDigramName.Items.Add(item);
                        if (_data.TaskLink != null)
                        {
                            if (_data.TaskLink == taskModelPath)
                            {
                                selectedIndex = index;
                            }
                        }
                        index++;
                    }
                }
            }

            //Set selected task item name to the combo box
            comboDigramName.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// The item order Minimize=0, Maximize=1 must match the index mapping in ClosePopup. Any
        /// other OptimizeType falls back to index 0.
        /// </summary>
        private void InitComboOptimizeType()
        {
            comboOptimizeType.Items.Clear();
            int index = 0;
            var item = new ComboBoxItem();
            var block = new TextBlock() { Text = "Minimize" };
            item.Content = block;
            comboOptimizeType.Items.Add(item);
            if (_data.OptimizeType == EnumOptimizeType.Minimize)
                index = 0;
            item = new ComboBoxItem();
            block = new TextBlock() { Text = "Maximize" };
            item.Content = block;
            comboOptimizeType.Items.Add(item);
            if (_data.OptimizeType == EnumOptimizeType.Maximize)
                index = 1;
            comboOptimizeType.SelectedIndex = index;
        }

        /// <summary>
        /// The item order here must match both ClosePopup and UpdateVisible: 0 Differential
        /// Evolution, 1 Monte Carlo, 2 Conjugate Gradient, 3 Random, 4 Evenly Distributed. Any
        /// other method falls back to index 0.
        /// </summary>
        private void InitComboOptimizeMethod()
        {
            comboOptimizeMethod.Items.Clear();
            int index = 0;
            var item = new ComboBoxItem();
            var block = new TextBlock() { Text = "Differential Evolution" };
            item.Content = block;
            comboOptimizeMethod.Items.Add(item);
            if (_data.OptimizeMethod == EnumOptimizeMethod.DifferentialEvolution)
                index = 0;
            item = new ComboBoxItem();
            block = new TextBlock() { Text = "Monte Carlo" };
            item.Content = block;
            comboOptimizeMethod.Items.Add(item);
            if (_data.OptimizeMethod == EnumOptimizeMethod.MonteCarlo)
                index = 1;
            item = new ComboBoxItem();
            block = new TextBlock() { Text = "Conjugate Gradient" };
            item.Content = block;
            comboOptimizeMethod.Items.Add(item);
            if (_data.OptimizeMethod == EnumOptimizeMethod.ConjugateGradient)
                index = 2;
            item = new ComboBoxItem();
            block = new TextBlock() { Text = "Random" };
            item.Content = block;
            comboOptimizeMethod.Items.Add(item);
            if (_data.OptimizeMethod == EnumOptimizeMethod.Random)
                index = 3;
            item = new ComboBoxItem();
            block = new TextBlock() { Text = "Evenly Distributed" };
            item.Content = block;
            comboOptimizeMethod.Items.Add(item);
            if (_data.OptimizeMethod == EnumOptimizeMethod.EvenlyDistributed)
                index = 4;
            comboOptimizeMethod.SelectedIndex = index;
        }

        private void ComboDigramNameSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Don't update when its not loading or coming from the datacontext initialization
            if (!IsLoaded)
                return;

            // Ignores -1, which is no selection and also the value set while reverting a circular
            // link, as well as any index outside the filtered path list.
            if (this.comboDigramName.SelectedIndex >= 0 && this.comboDigramName.SelectedIndex < _taskmodels.Count)
            {
                //Check weter the item has changed, if not, quit
                if (_previousIndex != comboDigramName.SelectedIndex)
                {
                    string modelname = _taskmodels[comboDigramName.SelectedIndex];

                    if (modelname != null)
                    {
                        //Remember old values in case a circular link will be created
                        string oldTaskLink = _data.TaskLink;
                        string oldName = _data.Name;

                        //Update with new values
                        _data.TaskLink = modelname;
                        _data.Name = modelname;

                        // The new link is applied to the data first, because the circularity check
                        // reads the current diagram state. It is rolled back when a cycle would
                        // result.
                        if (ParentTaskViewControl.IsConnectionCircular())
                        {
                            //Restore old values, so that the data-binding will not get confused!
                            _data.TaskLink = oldTaskLink;
                            _data.Name = oldName;

                            //Change to the old selection index in the combobox without triggering this whole event handling again! So it doesnt end up in an endless loop!
                            comboDigramName.SelectedIndex = _previousIndex;
                            ShowErrorMessage("Error", "Circular link is about to be created. This is not allowed.");
                            return;
                        }

                        ParentTaskViewControl.UpdateLinks();
                        // Clears the existing items so that SetLinkTask and InputControl rebuild
                        // them from the newly linked model.
                        _data.Items.Clear();
                        SetLinkTask(_data);
                        
                        InputControl.InitClassControl(_data);
                        InputControl.IsEnabled = _data.Items.Count >= 1;
                        _previousIndex = comboDigramName.SelectedIndex;
                    }
                }
            }
        }

        private void ShowErrorMessage(string header, string message)
        {
            MessageBox.Show(message, header, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void BtnCloseClick(object sender, RoutedEventArgs e)
        {
            var popup = Part.FindAncestor<Northwoods.GoXam.Node>(e.OriginalSource as UIElement);

            ClosePopup(popup);
        }

        /// <summary>
        /// Saves the combo choices to _data only when at least one link target was listed. Any
        /// method index other than 0 to 3, including -1, is stored as Even.
        /// </summary>
        internal void ClosePopup(Node popup)
        {
            if (popup != null)
                popup.Visible = false;

            if (_taskmodels == null || _data == null) return;
            if (_taskmodels.Count <= 0) return;

            if (comboOptimizeType.SelectedIndex == 0)
                _data.OptimizeType = EnumOptimizeType.Minimize;
            else if (comboOptimizeType.SelectedIndex == 1)
                _data.OptimizeType = EnumOptimizeType.Maximize;
            if (comboOptimizeMethod.SelectedIndex == 0)
                _data.OptimizeMethod = EnumOptimizeMethod.DifferentialEvolution;
            else if (comboOptimizeMethod.SelectedIndex == 1)
                _data.OptimizeMethod = EnumOptimizeMethod.MonteCarlo;
            else if (comboOptimizeMethod.SelectedIndex == 2)
                _data.OptimizeMethod = EnumOptimizeMethod.ConjugateGradient;
            else if (comboOptimizeMethod.SelectedIndex == 3)
                _data.OptimizeMethod = EnumOptimizeMethod.Random;
            else
                _data.OptimizeMethod = EnumOptimizeMethod.EvenlyDistributed;
        }

        private void ComboOptimizeTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ComboOptimizeMethodSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateVisible();
        }

        /// <summary>
        /// Shows the option fields that apply to the selected method: index 0 shows an evolution
        /// count, 1 shows max iterations, 2 shows no count, and 3 and 4 show an iteration count and
        /// hide the type combo. With optimisation off, everything is hidden, including the
        /// result-set field, which is shown again when optimisation is on.
        /// </summary>
        private void UpdateVisible()
        {
            // Also runs during InitComboOptimizeMethod, when the first item is added, so _data
            // must already be set by then.
            if (_data.OptimizeResult)
            {
                txtResultSet.Visibility = Visibility.Visible;
                lblResultSet.Visibility = Visibility.Visible;
                if (comboOptimizeMethod.SelectedIndex == 0)
                {
                    comboOptimizeType.Visibility = Visibility.Visible;
                    comboOptimizeMethod.Visibility = Visibility.Visible;
                    txtMaxIterations.Visibility = Visibility.Collapsed;
                    lblMaxIterations.Visibility = Visibility.Collapsed;
                    txtNumIterations.Visibility = Visibility.Visible;
                    lblNumIterations.Text = "Num evolutions:";
                    lblNumIterations.Visibility = Visibility.Visible;
                }
                else if (comboOptimizeMethod.SelectedIndex == 1)
                {
                    comboOptimizeType.Visibility = Visibility.Visible;
                    comboOptimizeMethod.Visibility = Visibility.Visible;
                    txtMaxIterations.Visibility = Visibility.Visible;
                    lblMaxIterations.Visibility = Visibility.Visible;
                    txtNumIterations.Visibility = Visibility.Collapsed;
                    lblNumIterations.Visibility = Visibility.Collapsed;
                }
                else if (comboOptimizeMethod.SelectedIndex == 2)
                {
                    comboOptimizeType.Visibility = Visibility.Visible;
                    comboOptimizeMethod.Visibility = Visibility.Visible;
                    txtMaxIterations.Visibility = Visibility.Collapsed;
                    lblMaxIterations.Visibility = Visibility.Collapsed;
                    txtNumIterations.Visibility = Visibility.Collapsed;
                    lblNumIterations.Visibility = Visibility.Collapsed;
                }
                else if (comboOptimizeMethod.SelectedIndex == 3)
                {
                    comboOptimizeType.Visibility = Visibility.Collapsed;
                    comboOptimizeMethod.Visibility = Visibility.Visible;
                    txtMaxIterations.Visibility = Visibility.Collapsed;
                    lblMaxIterations.Visibility = Visibility.Collapsed;
                    txtNumIterations.Visibility = Visibility.Visible;
                    lblNumIterations.Visibility = Visibility.Visible;
                    lblNumIterations.Text = "Num Iterations:";
                }
                else
                {
                    comboOptimizeType.Visibility = Visibility.Collapsed;
                    comboOptimizeMethod.Visibility = Visibility.Visible;
                    txtMaxIterations.Visibility = Visibility.Collapsed;
                    lblMaxIterations.Visibility = Visibility.Collapsed;
                    txtNumIterations.Visibility = Visibility.Visible;
                    lblNumIterations.Visibility = Visibility.Visible;
                    lblNumIterations.Text = "Num Iterations:";
                }
            }
            else
            {
                comboOptimizeType.Visibility = Visibility.Collapsed;
                comboOptimizeMethod.Visibility = Visibility.Collapsed;
                txtMaxIterations.Visibility = Visibility.Collapsed;
                lblMaxIterations.Visibility = Visibility.Collapsed;
                txtNumIterations.Visibility = Visibility.Collapsed;
                lblNumIterations.Visibility = Visibility.Collapsed;
                txtResultSet.Visibility = Visibility.Collapsed;
                lblResultSet.Visibility = Visibility.Collapsed;
            }
            // The table is skipped while the control is not yet loaded, because InitDialog fills
            // the input control itself.
            if (IsLoaded)
                InputControl.UpdateTable(_data);
        }


        private void ChkOptimizeResultChecked(object sender, RoutedEventArgs e)
        {
            UpdateVisible();
        }

        private void ChkOptimizeResultUnchecked(object sender, RoutedEventArgs e)
        {
            UpdateVisible();
        }

        /// <summary>
        /// Rebuilds the task's input variables from the first Task item in the linked model view.
        /// Nothing happens if no model is linked. If the linked view has no task item, the
        /// variables end up empty.
        /// </summary>
        public void SetLinkTask(DiaNodeData node)
        {
            if (node.TaskItem.LinkModelView == null)
                return;

            // Find the TaskItem on LinkModelView, whose data definitions are loaded by Rule/Connector/...
            var taskitem = node.TaskItem.LinkModelView.ModelViewItems.Find(item => item.ItemType == EnumItemTypes.Start) as TaskItem;

            // Build new InputVariables for this task based on linked task.
            // Link Task: input variables are readonly
            // Generic Task: input variables are editable, "Add variable" button will not be displayed
            // New input variables will be built using following backward/forward-compatible logic:
            // (1) If there is a loaded input variable with a corresponding name on the linked task, that input variable will be used. Its value may be lost due to type mismatch. 
            // (2) If there is no loaded input variable with a corresponding name on the linked task, a new input variable will be created.
            // (3) The old input variable on the current task that does can *not* be found on the linked task is ignored.
            var inputVariables = new TaskPropertyCollection();

            if (taskitem != null)
            {
                foreach (TaskPropertyEntry entry in taskitem.InputVariables)
                {
                    // Matched by name. An existing entry keeps its value but takes the linked
                    // type, and that value may no longer fit the new type.
                    var oldEntry = node.TaskItem.InputVariables.Find(entry.Name);
                    if (oldEntry == null)
                    {
                        TaskPropertyEntry taskPropertyEntry = new TaskPropertyEntry { Name = entry.Name, TypeName = entry.TypeName, Value = entry.Value };
                        inputVariables.Add(taskPropertyEntry);
                    }
                    else
                    {
                        //Set Type name but keep old data and value 
                        oldEntry.TypeName = entry.TypeName;
                        inputVariables.Add(oldEntry);
                    }
                }
            }
            // The old collection is cleared before being replaced. Entries reused above are also
            // referenced by the new collection, so this relies on Clear only emptying the old
            // list.
            node.TaskItem.InputVariables.Clear();
            node.TaskItem.InputVariables = inputVariables;

            // Update node
            InputVariablesControl.FillInputVariablesNode(node.TaskItem, node);          
            node.LinkTask = node.TaskItem;
        }
    }
}
