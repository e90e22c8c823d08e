/*
 * Popup editor for a loop node's settings. The loop-type combo selects one of three modes, each
 * enabling only the matching inputs and writing the loop type to the bound node data. The sequence
 * combo writes InSequence. InitDialog must run first, because both handlers write nothing while no
 * data is bound.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Interaction logic for EditLoop.xaml
    /// </summary>
    public partial class EditLoop : UserControl
    {
        /// <summary>
        /// Node data edited by this dialog; it stays null until InitDialog sets it.
        /// </summary>
        private DiaNodeData _data;
        public EditLoop()
        {
            InitializeComponent();

        }

        /// <summary>
        /// List mode enables the list name, variable name and type, condition and sequence inputs,
        /// and disables the index inputs. Like the other two Enable methods, it changes nothing
        /// while txtListName is null, that is, before the named controls exist.
        /// </summary>
        public void EnableLoopList()
        {
            if (txtListName == null) return;
            txtListName.IsEnabled = true;
            txtVariableName.IsEnabled = true;
            txtVariableType.IsEnabled = true;
            txtStartIndex.IsEnabled = false;
            txtEndIndex.IsEnabled = false;
            txtStepIndex.IsEnabled = false;
            txtCondition.IsEnabled = true;
            comboSequence.IsEnabled = true;

    }

        /// <summary>
        /// Index mode enables the variable name, the three index inputs and the sequence combo, and
        /// disables the list, type and condition inputs.
        /// </summary>
        public void EnableLoopIndex()
        {
            if (txtListName == null) return;
            txtListName.IsEnabled = false;
            txtVariableName.IsEnabled = true;
            txtVariableType.IsEnabled = false;
            txtStartIndex.IsEnabled = true;
            txtEndIndex.IsEnabled = true;
            txtStepIndex.IsEnabled = true;
            txtCondition.IsEnabled = false;
            comboSequence.IsEnabled = true;
        }
        /// <summary>
        /// While-condition mode enables only the condition input.
        /// </summary>
        public void EnableLoopWhileCondition()
        {
            if (txtListName == null) return;
            txtListName.IsEnabled = false;
            txtVariableName.IsEnabled = false;
            txtVariableType.IsEnabled = false;
            txtStartIndex.IsEnabled = false;
            txtEndIndex.IsEnabled = false;
            txtStepIndex.IsEnabled = false;
            txtCondition.IsEnabled = true;
            comboSequence.IsEnabled = false;
        }

        /// <summary>
        /// _data is set before SelectedIndex changes, so the selection handler fires against the
        /// new data. Combo index 0 means list, 1 means index, and any other loop type maps to 2,
        /// the while condition.
        /// </summary>
        public void InitDialog(DiaNodeData data)
        {
            _data = data;
            if (data.LoopType == EnumLoopType.LoopList)
            {
                comboLoopType.SelectedIndex = 0;
                EnableLoopList();
            }
            else if (data.LoopType == EnumLoopType.LoopIndex)
            {
                comboLoopType.SelectedIndex = 1;
                EnableLoopIndex();
            }
            else
            {
                comboLoopType.SelectedIndex = 2;
                EnableLoopWhileCondition();
            }

            // Sequence combo index 0 means InSequence is true and 1 means false, matching
            // comboSequence_SelectionChanged.
            if (data.InSequence)
                comboSequence.SelectedIndex = 0;
            else
                comboSequence.SelectedIndex = 1;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Node node = Part.FindAncestor<Node>(e.OriginalSource as UIElement);
            ClosePopup(node);

        }

        /// <summary>
        /// Only hides the popup, because the combo handlers have already written each choice into
        /// the node data.
        /// </summary>
        internal void ClosePopup(Node popup)
        {
            if (popup != null)
            {
                popup.Visible = false;
                DiaNodeData nodeData = (DiaNodeData)popup.LocationElement.DataContext;
            }
        }

        /// <summary>
        /// Any index other than 0 or 1, including -1 when nothing is selected, is treated as the
        /// while-condition mode.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboLoopType.SelectedIndex == 0)
            {
                if (_data != null) _data.LoopType = EnumLoopType.LoopList;
                EnableLoopList();
            }
            else if (comboLoopType.SelectedIndex == 1)
            {
                if (_data != null) _data.LoopType = EnumLoopType.LoopIndex;
                EnableLoopIndex();
            }
            else
            {
                if (_data != null) _data.LoopType = EnumLoopType.LoopWhileCondition;
                EnableLoopWhileCondition();
            }
        }

        /// <summary>
        /// Index 0 sets InSequence and any other index clears it.
        /// </summary>
        private void comboSequence_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_data == null) return;
            if (comboSequence.SelectedIndex == 0)
            {
                _data.InSequence = true;
            }
            else
            {
                _data.InSequence = false;
            }
        }
    }
}
