/*
 * Edits a task's script inside a diagram popup node. InitEditor loads the task's script into the
 * script editor, with autocompletion drawn from the task's model, and raises the shared
 * EditScript.WindowCount. ClosePopup lowers that count, hides the popup and writes the editor text
 * back to the task, then stores its break conditions. The tab button closes the popup first and
 * then opens the same task in a text editor tab. Mouse enter and leave set a node's Tag to show or
 * hide its ports, and typing a condition ticks its checkbox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditTaskControl.xaml
    /// </summary>
    public partial class EditTaskControl
    {
        public EditTaskControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Same as the three-argument overload, with a null session.
        /// </summary>
        public void InitEditor(TaskItem task, out string message)
        {
            InitEditor(task, null, out message);
        }

        public void InitEditor(TaskItem task, Session session, out string message)
        {
            try
            {
                // Stays empty on success; on an exception it carries the exception's message
                // instead.
                message = "";
                editScript.InitEditor(task.Script, new AutoCompletionUtil(task.ModelView.Model));
                // Marks the freshly loaded script as unmodified.
                editScript.IsModified = false;
                // Reached only if loading succeeded, so a failed init leaves the count unchanged.
                EditScript.WindowCount++;
            }
            catch (Exception e)
            {
                message = e.Message;
                Console.WriteLine(e.Message);
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
            }
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup(Part.FindAncestor<Northwoods.GoXam.Node>(e.OriginalSource as UIElement));
        }

        internal DiaNodeData ClosePopup(Node popup)
        {
            // Lowered even when no popup node is found.
            EditScript.WindowCount--;

            if (popup != null)
            {
                popup.Visible = false;
                // The popup's location element is expected to have a DiaNodeData as its
                // DataContext; any other type makes this cast throw.
                var nodeData = (DiaNodeData)popup.LocationElement.DataContext;

                nodeData.TaskItem.Script = editScript.GetText();
                // Break conditions are stored per task Oid after the script is written back.
                Registry.GetInstance().UserLocalData.UpdateDebugCondition(nodeData.TaskItem.Oid, nodeData.TaskItem.HasBreakConditionBefore, nodeData.TaskItem.BreakConditionBefore, nodeData.TaskItem.HasBreakConditionAfter, nodeData.TaskItem.BreakConditionAfter);
                return nodeData;
            }
            return null;
        }

        private void btnGoTab_Click(object sender, RoutedEventArgs e)
        {
            DiaNodeData ndata = ClosePopup(Part.FindAncestor<Northwoods.GoXam.Node>(e.OriginalSource as UIElement));
            var view = Part.FindAncestor<TaskViewControl>(e.OriginalSource as UIElement);
            if (view != null)
                view.AddTextEditorTab(ndata, ndata.TaskItem);
        }

        private void Node_MouseEnter(object sender, MouseEventArgs e)
        {
            SetPortsVisible(sender as System.Windows.UIElement, true);
        }

        private void Node_MouseLeave(object sender, MouseEventArgs e)
        {
            SetPortsVisible(sender as System.Windows.UIElement, false);
        }
        
        private void SetPortsVisible(UIElement uielement, bool visible)
        {
            // Nodes shown inside a Palette are left untouched.
            var palette = Part.FindAncestor<Northwoods.GoXam.Palette>(uielement);
            if (palette == null)
            {
                var panel = uielement as Northwoods.GoXam.SpotPanel;
                if (panel == null)
                {
                    return;
                }

                var node = Part.FindAncestor<Northwoods.GoXam.Node>(panel);
                if (node == null)
                {
                    return;
                }

                // The node's Tag carries the bool that marks its ports as shown or hidden.
                node.Tag = visible;
            }
        }

        private void txtCondBefore_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing a condition enables it.
            checkCondBefore.IsChecked = true;
        }

        private void txtCondAfter_TextChanged(object sender, TextChangedEventArgs e)
        {
            checkCondAfter.IsChecked = true;
        }
    }
}
