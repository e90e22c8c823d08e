/*
 * Editor page for a TaskItem script. Constructing it with a task loads the script, marks the
 * editor unmodified and increments EditScript.WindowCount, which TaskViewTabItem decrements on
 * unload. Refresh reloads the script from the item, asking first when there are unsaved edits.
 * Save writes the editor text back to the item's Script and clears the modified flag. The
 * parameterless constructor leaves no item, so loading and saving do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for TextEditControl.xaml
    /// </summary>
    public partial class TextEditControl : UserControl, IDisposable
    {
      private ModelViewItem _modelItem;
      private Session _session;

        public TextEditControl()
        {
            InitializeComponent();
            // The editor's lower menu is shown on every instance, including ones built without a
            // task.
            editScript1.LowerMenuVisible = true;
        }

        public TextEditControl(TaskItem task, Session session=null) : this()
        {
            _modelItem = task;
            _session = session;
            InitEditor();
        }

        /// <summary>
        /// Only a TaskItem is loaded. A null item, as after the parameterless constructor, fails
        /// the type test, so nothing is loaded or counted.
        /// </summary>
        private void InitEditor()
        {
            //save event should only be handled for TaskItem at this time
            if (_modelItem is TaskItem)
            {
                editScript1.InitEditor(_modelItem.Script, new AutoCompletionUtil(_modelItem.ModelView.Model));
                editScript1.IsModified = false;
                EditScript.WindowCount++;
            }
        }

        public void Dispose()
        {
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (editScript1.IsModified == true)
            {
                // Answering No keeps the edits; answering Yes discards them by reloading from the
                // item.
                if (MessageBox.Show("Are you sure you want to discard modification and reload script?", "Reload script", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }

            InitEditor();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveToParent();
        }

        /// <summary>
        /// Returns false without saving when the item is not a TaskItem, and true after the text is
        /// stored.
        /// </summary>
        private bool SaveToParent()
        {
            //save event should only be handled for TaskItem at this time
            if (_modelItem is TaskItem)
            {
                (_modelItem as TaskItem).Script = editScript1.GetText();
                editScript1.IsModified = false;
                return true;
                
            }

            return false;
        }

        private void editScript1_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
