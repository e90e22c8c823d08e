/*
 * Picks a data template by where an item is shown: inside a ComboBoxItem it uses DropDownTemplate,
 * elsewhere SelectedTemplate.
 */
using System.Windows.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Revisions
{
  public class ComboBoxItemTemplateSelector : DataTemplateSelector
  {
    public System.Windows.DataTemplate SelectedTemplate { get; set; }
    public System.Windows.DataTemplate DropDownTemplate { get; set; }


    public override System.Windows.DataTemplate SelectTemplate(object item,
        System.Windows.DependencyObject container)
    {
      // A non-null ComboBoxItem parent marks an entry in the open drop-down list.
      var isInvComboItem = container.GetVisualParent<ComboBoxItem>() != null;
      if (isInvComboItem)
      {
        return DropDownTemplate;
      }


      return SelectedTemplate;
    }
  }
}
