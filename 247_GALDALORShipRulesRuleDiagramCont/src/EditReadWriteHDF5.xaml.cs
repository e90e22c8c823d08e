/*
 * Edits the HDF5 read/write settings stored on one diagram node's DiaNodeData. InitDialog copies
 * the node's ReadWrite, HDF5Mode and RuleType into three combo boxes, and the selection handlers
 * then write the user's choices back into that same _data instance. Combo positions map to enum
 * values by position, so the item order in the XAML must match the index checks here. The
 * rule-type combo is rebuilt with a fixed RowMetaData entry at position 0, followed by the
 * registry's rule interface names. _isAddingItemsToRuleType mutes the rule-type handler while that
 * list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.RuleDiagram.Model;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using System.Windows;
using System.Windows.Controls;
using TextBox = System.Windows.Controls.TextBox;

namespace GALDALOR.ShipRules.RuleDiagram.Controls;

/// <summary>
/// Interaction logic for EditReadWriteHDF5.xaml
/// </summary>
public partial class EditReadWriteHDF5 : UserControl
{
    /// <summary>
    /// The node being edited. It stays null until InitDialog runs, and every selection handler
    /// returns early while it is null.
    /// </summary>
    private DiaNodeData _data;
    /// <summary>
    /// Set only for the duration of RegenTypeCombo, so that clearing and refilling comboRuleType
    /// does not write into _data.RuleType.
    /// </summary>
    private bool _isAddingItemsToRuleType;
    public Registry Registry
    {
        get { return Registry.GetInstance(); }
        set
        {
        }
    }

    public EditReadWriteHDF5()
    {
        InitializeComponent();
    }


    /// <summary>
    /// Init dialog controls from data instance
    /// </summary>
    /// <param name="data"></param>
    /// <param name="session"> </param>
    public void InitDialog(DiaNodeData data, Session session)
    {
        // _data is assigned before the combos are set. If a SelectedIndex below actually changes,
        // its handler therefore runs and writes the same value back, and for ReadWrite it also
        // enables or disables the AppendRows and DeleteRows items.
        _data = data;

        if (data.ReadWrite == EnumHDF5ReadWrite.Read)
        {
            comboReadWrite.SelectedIndex = 0;
        }
        else
        {
            comboReadWrite.SelectedIndex = 1;
        }

        // If HDF5Mode matches none of these five values, comboReplace keeps whatever selection it
        // already had.
        if (data.HDF5Mode == ShipRules.Common.HDF5Mode.ReplaceAll)
        {
            comboReplace.SelectedIndex = 0;
        }
        else if (data.HDF5Mode == ShipRules.Common.HDF5Mode.ReplaceByKey)
        {
            comboReplace.SelectedIndex = 1;
        }
        else if (data.HDF5Mode == ShipRules.Common.HDF5Mode.ReplaceRows)
        {
            comboReplace.SelectedIndex = 2;
        }
        else if (data.HDF5Mode == ShipRules.Common.HDF5Mode.AppendRows)
        {
            comboReplace.SelectedIndex = 3;
        }
        else if (data.HDF5Mode == ShipRules.Common.HDF5Mode.DeleteRowsByIndex)
        {
            comboReplace.SelectedIndex = 4;
        }

        // The text boxes need an explicit refresh here, because comboReplace_SelectionChanged does
        // not fire when the index is unchanged.
        EnableDisableReplace(data.HDF5Mode);

        RegenTypeCombo(data, session);
    }

    /// <summary>
    /// Regenerate ruleType combo box
    /// </summary>
    /// <param name="data"></param>
    /// <param name="session"> </param>
    private void RegenTypeCombo(DiaNodeData data, Session session)
    {
        Registry registry = Registry.GetInstance();

        // The finally block resets the flag even if the registry lookup or a message box throws.
        _isAddingItemsToRuleType = true;

        try
        {
            comboRuleType.Items.Clear();


            // This entry always sits at position 0. Every position in ruleTypeNames is therefore
            // shifted by one in the combo.
            AddComboItem(comboRuleType, "GALDALOR.ShipRules.Common.Model.MetaData.RowMetaData");
            List<string> ruleTypeNames = RuleInterfaceUtil.GetRuleInterfaceTypeNames(registry, session);

            foreach (string ruleTypeName in ruleTypeNames)
            {
                AddComboItem(comboRuleType, ruleTypeName);
            }




            // Resolution order is exact name, then any name ending in RowMetaData, then a unique
            // match on the ".Name" suffix. For example, with names ["A.X", "B.Y"], RuleType "B.Y"
            // gives IndexOf 1 and combo position 2. The short form "Y" matches ".Y" on "B.Y" and
            // also lands on position 2.
            if (data.RuleType.Length > 0)
            {
                int index = ruleTypeNames.IndexOf(data.RuleType);
                if (index >= 0)
                {
                    index++;
                }
                else
                {
                    if (data.RuleType.EndsWith("RowMetaData"))
                    {
                        index = 0;
                    }
                    else
                    {
                        string postfix = "." + data.RuleType;

                        List<string> possibleItems = ruleTypeNames.Where(item => item.EndsWith(postfix)).ToList();
                        if (possibleItems.Count == 1)
                        {
                            index = 1 + ruleTypeNames.IndexOf(possibleItems[0]);
                        }
                        else if (possibleItems.Count > 1)
                        {
                            // When several names share the suffix, the user is warned and the
                            // first match is used anyway.
                            string possibeItemsString = string.Join("\n - ", possibleItems);

                            MessageBox.Show(Application.Current.MainWindow,
                                            $"Rule interface '{data.RuleType}' defined in task xml is ambiguous. Possible found:\n - {possibeItemsString}\n\nProgram will use first one!",
                                            "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                            index = 1 + ruleTypeNames.IndexOf(possibleItems[0]);

                        }
                    }
                }
                // Only an unmatched name leaves index at -1. The combo was just cleared, so in
                // that case nothing is selected.
                if (index >= 0)
                {
                    comboRuleType.SelectedIndex = index;
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow,
                        "Rule interface '" + data.RuleType + "' defined in task xml not found.\n PLEASE DEBUG!",
                        "Critical error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // A RuleType with no content defaults to the RowMetaData entry. The handler is
                // muted during the rebuild, so the chosen text is written to data here directly.
                comboRuleType.SelectedIndex = 0;
                if (comboRuleType.SelectedItem != null)
                {
                    data.RuleType = ((TextBlock)((ComboBoxItem)(comboRuleType.SelectedItem)).Content).Text;
                }
            }
        }
        finally
        {
            _isAddingItemsToRuleType = false;
        }
    }

    /// <summary>
    /// Add some items to combo
    /// </summary>
    /// <param name="combo"></param>
    /// <param name="itemText"></param>
    private void AddComboItem(ComboBox combo, String itemText)
    {
        ItemCollection items = combo.Items;
        ComboBoxItem item = new ComboBoxItem();
        // Dots are not allowed in a WPF element Name, so they are replaced with underscores. The
        // full dotted name stays in the TextBlock.
        item.Name = itemText.Replace('.', '_');
        // Both selection paths read the type back through ((TextBlock)ComboBoxItem.Content).Text,
        // so this item shape must be kept.
        item.Content = new TextBlock { Text = itemText };
        items.Add(item);

    }

    /// <summary>
    /// Enable or disable textboxes based on the this radio buttons
    /// </summary>
    /// <param name="enumReplace"></param>
    private void EnableDisableReplace(HDF5Mode enumReplace)
    {
        // Key mode enables array name, key value and key column. Row modes enable row start and
        // count. AppendRows has no case of its own and falls to default, which enables only the
        // array name.
        switch (enumReplace)
        {
            case HDF5Mode.ReplaceByKey:
                txtArrayName.IsEnabled = true;
                txtKeyValue.IsEnabled = true;
                txtKeyColumnIndex.IsEnabled = true;
                txtCountRows.IsEnabled = false;
                txtRowIndexStart.IsEnabled = false;
                break;
            case HDF5Mode.DeleteRowsByIndex:
                txtArrayName.IsEnabled = false;
                txtKeyValue.IsEnabled = false;
                txtKeyColumnIndex.IsEnabled = false;
                txtCountRows.IsEnabled = true;
                txtRowIndexStart.IsEnabled = true;
                break;
            case HDF5Mode.ReplaceRows:
                txtArrayName.IsEnabled = true;
                txtKeyValue.IsEnabled = false;
                txtKeyColumnIndex.IsEnabled = false;
                txtCountRows.IsEnabled = true;
                txtRowIndexStart.IsEnabled = true;
                break;
            case HDF5Mode.ReplaceAll:
            default:
                txtArrayName.IsEnabled = true;
                txtKeyValue.IsEnabled = false;
                txtKeyColumnIndex.IsEnabled = false;
                txtCountRows.IsEnabled = false;
                txtRowIndexStart.IsEnabled = false;
                break;
        }

    }

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        // Walks up the visual tree from the clicked button to the GoXam Node that hosts this
        // editor.
        Node popup = Part.FindAncestor<Node>(e.OriginalSource as UIElement);

        ClosePopup(popup);
    }


    internal void ClosePopup(Node popup)
    {
        if (popup != null)
        {
            // Closing only hides the node. A null popup, for example when the control is not
            // inside a Node, is ignored.
            popup.Visible = false;
            DiaNodeData dia = (DiaNodeData)popup.LocationElement.DataContext;
        }
    }

    private void comboReadWrite_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_data == null)
        {
            return;
        }

        // Position 0 is Read. AppendRows and DeleteRows are offered only for Write, although a
        // mode that is already selected is not changed here.
        if (comboReadWrite.SelectedIndex == 0)
        {
            itemAppendRows.IsEnabled = false;
            itemDeleteRows.IsEnabled = false;

            _data.ReadWrite = EnumHDF5ReadWrite.Read;
        }
        else
        {
            itemAppendRows.IsEnabled = true;
            itemDeleteRows.IsEnabled = true;

            _data.ReadWrite = EnumHDF5ReadWrite.Write;
        }
    }

    private void comboReplace_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_data == null)
        {
            return;
        }

        // These index checks are the reverse of the mapping in InitDialog. Any other index leaves
        // HDF5Mode unchanged but still refreshes the text boxes.
        if (comboReplace.SelectedIndex == 0)
        {
            _data.HDF5Mode = ShipRules.Common.HDF5Mode.ReplaceAll;
        }
        else if (comboReplace.SelectedIndex == 1)
        {
            _data.HDF5Mode = ShipRules.Common.HDF5Mode.ReplaceByKey;
        }
        else if (comboReplace.SelectedIndex == 2)
        {
            _data.HDF5Mode = ShipRules.Common.HDF5Mode.ReplaceRows;
        }
        else if (comboReplace.SelectedIndex == 3)
        {
            _data.HDF5Mode = ShipRules.Common.HDF5Mode.AppendRows;
        }
        else if (comboReplace.SelectedIndex == 4)
        {
            _data.HDF5Mode = ShipRules.Common.HDF5Mode.DeleteRowsByIndex;
        }
        EnableDisableReplace(_data.HDF5Mode);

    }

    private void comboRuleType_SelectionChanged(object sender,
                                                SelectionChangedEventArgs e)
    {
        // Ignored while RegenTypeCombo is refilling the list.
        if (_isAddingItemsToRuleType)
        {
            return;
        }

        if (_data == null)
        {
            return;
        }
        if (comboRuleType.SelectedItem == null)
        {
            return;
        }
        _data.RuleType = ((TextBlock)((ComboBoxItem)(comboRuleType.SelectedItem)).Content).Text;
    }
}
