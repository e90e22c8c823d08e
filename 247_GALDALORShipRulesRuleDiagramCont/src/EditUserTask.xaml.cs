/*
 * Lets the user pick a task type for a diagram node and edit that type's input values. InitDialog
 * fills the type combo from the session's rule service client and then builds the input grid. The
 * grid is built by InitInputGrid, which binds one TextBox to each TaskItem property entry.
 * Changing the combo selection rebuilds the grid, and closing the popup stores the chosen type
 * name and removes property entries the new type does not define. The combo items and _typeNames
 * share the same index order, which every lookup by SelectedIndex relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditUserTask.xaml
    /// </summary>
    public partial class EditUserTask
    {
        #region Variables
        /// <summary>
        /// Node being edited; set by InitDialog and read by the grid builder and by ClosePopup.
        /// </summary>
        private DiaNodeData _data;
        /// <summary>
        /// Backing field for CurrentSession, which must be set before InitDialog runs because the
        /// checks there read this field.
        /// </summary>
        private Session _currentSession;
        /// <summary>
        /// Type names in the same order as the combo items, so comboTaskType.SelectedIndex indexes
        /// straight into this list; it stays null until InitDialog gets past its early returns.
        /// </summary>
        private List<string> _typeNames;
        /// <summary>
        /// True while InitDialog fills the combo, so comboTaskType_SelectionChanged does not
        /// rebuild the grid for each intermediate selection.
        /// </summary>
        private bool _isInitInProgress;
        #endregion

        #region Properties
        public Session CurrentSession
        {
            get { return _currentSession; }
            set { _currentSession = value; }
        }

        #endregion

        public EditUserTask()
        {
            InitializeComponent();
        }

        #region DataRelatedMembers

        /// <summary>
        ///     The init dialog.
        /// </summary>
        /// <param name="data">The data.</param>
        public void InitDialog(DiaNodeData data, Session session)
        {
            // Each early return below leaves the combo and grid as they were.
            _data = data;
            if (_data == null)
            {
                return;
            }

            if (_data.TaskItem == null)
            {
                return;
            }

            if (_currentSession == null)
            {
                Console.WriteLine("No session available, please open a Test session! ");
                return;
            }

            if (_currentSession.RuleServiceClient == null)
            {
                Console.WriteLine("No session available, please open a Test session! ");
                return;
            }

            // Filling the combo with the task types from Session
            _typeNames = _currentSession.RuleServiceClient.GetActivityTypeNames();
            // With no type names the grid is never built, and _typeNames keeps an empty list,
            // which ClosePopup also checks.
            if (_typeNames.Count <= 0)
            {
                return;
            }
            // Stays 0 (first type) when UserTaskType is null or matches no name; with names [A, B,
            // C] and UserTaskType "B" it becomes 1, and if a name repeats, the last match wins.
            var selectedIndex = 0;

            _isInitInProgress = true;
            comboTaskType.Items.Clear();
            for (var i = 0; i < _typeNames.Count; i++)
            {
                var name = _typeNames[i];
                var cbItem = new ComboBoxItem();
                var tBlock = new TextBlock();
                tBlock.Text = name;
                cbItem.Content = tBlock;
                comboTaskType.Items.Add(cbItem);
                if ((_data.UserTaskType != null) && (_data.UserTaskType == name))
                {
                    selectedIndex = i;
                }
            }

            // The grid is built once, explicitly, after the flag is cleared, instead of from the
            // SelectionChanged event.
            comboTaskType.SelectedIndex = selectedIndex;
            _isInitInProgress = false;



            // Fillig the Input Grid
            InitInputGrid();
        }

        #endregion

        #region UserInterfaceMembers
        /// <summary>
        ///     The init input grid.
        /// </summary>
        private void InitInputGrid()
        {
            // getting the selected type
            var typeName = _typeNames[comboTaskType.SelectedIndex];
            
            // generating the type by Session
            var type = _currentSession.RuleServiceClient.GetTypeFromTypeName(typeName);

            
            //Getting the list of the task Parameters
            var properties = TaskHelper.GetInputPropertiesFromType(type);

            // Declared outside both branches because both loops use it as the grid row number.
            int i;

            inputGrid.Children.Clear();
            // Types that declare input properties through TaskHelper use their attribute UI names
            // as labels; other types fall back to all public properties filtered by
            // IsValidProperty.
            if (properties.Count > 0)
            {
                for (i = 0; i < properties.Count; i++)
                {
                    var prop = properties[i];
                    
                    // The TextBox edits this entry through the "Value" binding, so typed text goes
                    // straight into the TaskItem and is not copied back at close.
                    var entry = _data.TaskItem.GetPropertyEntry(prop.PropInfo.Name);

                    var txtBlock = new TextBlock();
                    txtBlock.Text = prop.Attribute.UiName;
                    Grid.SetRow(txtBlock, i);
                    Grid.SetColumn(txtBlock, 0);
                    inputGrid.Children.Add(txtBlock);

                    var txtBox = new TextBox();
                    txtBox.DataContext = entry;
                    txtBox.SetBinding(TextBox.TextProperty, "Value");  
                    Grid.SetRow(txtBox, i);
                    Grid.SetColumn(txtBox, 1);
                    inputGrid.Children.Add(txtBox);
                }
                // inputGrid is cleared before this branch, so switching between two such types
                // replaces the old controls.
                return;
            }

            // getting the list of properties
            var infos = type.GetProperties();
            inputGrid.Children.Clear();

                // Rows follow the index in infos, so a filtered-out property leaves its row number
                // unused; for properties [Oid, Speed], Speed lands in row 1.
                for (i = 0; i < infos.Length; i++)
                {
                    var p = infos[i];
                    if (IsValidProperty(p.Name))
                    {
                        var entry = _data.TaskItem.GetPropertyEntry(p.Name);

                        //create and fill label with name
                        var lbl = new TextBlock();
                        lbl.Text = p.Name;
                        Grid.SetRow(lbl, i);
                        Grid.SetColumn(lbl, 0);
                        inputGrid.Children.Add(lbl);

                        // create and fill TextBox with value
                        var entryBox = new TextBox();
                        entryBox.DataContext = entry;
                        entryBox.SetBinding(TextBox.TextProperty, "Value");      
                        Grid.SetRow(entryBox, i);
                        Grid.SetColumn(entryBox, 1);
                        inputGrid.Children.Add(entryBox);
                    
                }
                }
        }

        /// <summary>
        /// Hides properties that belong to the task infrastructure, not to user input. Matching is
        /// by prefix, so "Name" also excludes a property such as "NameSuffix".
        /// </summary>
        private bool IsValidProperty(string name)
        {
            if (TaskModelHelper.IsTaskDerivedParameter(name))
            {
                return false;
            }
            if (name.StartsWith("Activity"))
            {
                return false;
            }
            if (name.StartsWith("Activity"))
            {
                return false;
            }
            if (name.StartsWith("RootTask"))
            {
                return false;
            }
            if (name.StartsWith("ParentTask"))
            {
                return false;
            }
            if (name.StartsWith("BreakPoints"))
            {
                return false;
            }
            if (name.StartsWith("TaskContext"))
            {
                return false;
            }
            if (name.StartsWith("Oid"))
            {
                return false;
            }
            if (name.StartsWith("Name"))
            {
                return false;
            }
            if (name.StartsWith("ClearChildContextsWhenComplete"))
            {
                return false;
            }
            return true;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Walks up from the clicked element to the GoXam Node hosting this popup; the result
            // may be null.
            var popupNode = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            ClosePopup(popupNode);
        }

        /// <summary>
        ///     The close popup.
        /// </summary>
        /// <param name="popup">
        ///     The popup.
        /// </param>
        internal void ClosePopup(Node popup)
        {
            // A dialog whose InitDialog never reached the combo fill has nothing to save, so it
            // closes without hiding the node.
            if (_typeNames == null)
                return;

            if (popup != null)
            {
                popup.Visible = false;
            }
            // All saving below happens only when a hosting node was found; the node's DataContext
            // supplies the data whose entries are pruned.
            if (popup != null)
            {
                var data = (DiaNodeData)popup.LocationElement.DataContext;

            // Adding new Task Parameters to the Task

            if (_typeNames.Count <= 0)
            {
                return;
            }
            // Getting the selected Task Type
            var typeName = _typeNames[comboTaskType.SelectedIndex];

            // Setting it to the _data
            _data.UserTaskType = typeName;

            // generating the type
            var type = _currentSession.RuleServiceClient.GetTypeFromTypeName(typeName);

            //Getting the list of the task Parameters
            var oldList = new List<TaskPropertyEntry>();
            // Entries are compared by name against the chosen type's input properties, or against
            // its public properties when it declares none. With entries X, Y, Z and properties X,
            // Z, only Y is removed.
            var properties = TaskHelper.GetInputPropertiesFromType(type);

            if (properties.Count > 0)
            {
                foreach (TaskPropertyEntry oldEntry in data.TaskItem.PropertyEntries)
                {
                    var found = false;

                    for (var i = 0; i < properties.Count; i++)
                    {
                        var prop = properties[i];
                        if (oldEntry.Name == prop.PropInfo.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // the entry is old and has no coresponding entry
                        oldList.Add(oldEntry);
                    }
                }
            }
            else
            {
                // getting the list of properties
                var infos = type.GetProperties();

                foreach (TaskPropertyEntry oldEntry in data.TaskItem.PropertyEntries)
                {
                    var found = false;

                    foreach (var p in infos)
                    {
                        if (oldEntry.Name == p.Name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // the entry is old and has no coresponding entry
                        oldList.Add(oldEntry);
                    }
                }
            }

            // now remove the old Entries
            foreach (var oldEntry in oldList)
            {
                data.TaskItem.PropertyEntries.Remove(oldEntry.Name);
                
            }
        }
        } // end ClosePopup

        /// <summary>
        /// Ignores events fired before InitDialog set the node or while it fills the combo.
        /// </summary>
        private void comboTaskType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_data == null || _isInitInProgress)
            {
                return;
            }
            try
            {
                InitInputGrid();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null)
                {
                    Console.WriteLine(ex.InnerException.Message);
                }
            }
        }

        #endregion

    }
}
