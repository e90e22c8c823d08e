using System.Windows;
using System.Windows.Controls;
using Northwoods.GoXam;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Popup of a start task: lists the task model's input variables and adds new ones.
    /// </summary>
    public partial class EditStartTask : UserControl
    {
        private DiaNodeData _data;

        public TaskViewControl ParentTaskViewControl { get; set; }

        public EditStartTask()
        {
            InitializeComponent();
        }

        public void InitDialog(DiaNodeData data, Registry registry)
        {
            _data = data;
            gridInputVariables.ItemsSource = null;
            gridInputVariables.ItemsSource = data.TaskItem.InputVariables;
        }

        /// <summary>
        /// A variable is added only with a name not yet used; its value starts empty.
        /// </summary>
        private void btnAddVariable_Click(object sender, RoutedEventArgs e)
        {
            var name = txtVariableName.Text.Trim();
            if (name.Length == 0 || _data.TaskItem.InputVariables.Find(name) != null)
                return;
            _data.TaskItem.InputVariables.Add(name, "", txtVariableType.Text.Trim());
            gridInputVariables.ItemsSource = null;
            gridInputVariables.ItemsSource = _data.TaskItem.InputVariables;
            txtVariableName.Text = "";
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup(Part.FindAncestor<Node>(e.OriginalSource as UIElement));
        }

        /// <summary>
        /// Hides the popup and refills the input variables nodes of this start task in the shown diagram.
        /// </summary>
        internal void ClosePopup(Node popup)
        {
            if (popup != null)
                popup.Visible = false;
            var diagram = ParentTaskViewControl?.GetDiagram();
            if (_data == null || diagram == null)
                return;
            foreach (DiaNodeData node in diagram.Model.NodesSource)
            {
                if (node.StartTask == _data.TaskItem)
                    InputVariablesControl.FillInputVariablesNode(_data.TaskItem, node);
            }
        }
    }
}
