/*
 * Picks the WPF data template for a property row: a StructurePropertyVM whose Type is Enum gets
 * the combo template, and every other item gets the default template, including null, other item
 * types and Text or Undefined rows.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class PropertyDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultDataTemplate { get; set; }
        public DataTemplate ComboDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            StructurePropertyVM spv = item as StructurePropertyVM;
            if (spv != null)
            {
                if (spv.Type == StructurePropertyEnum.Enum)
                    return this.ComboDataTemplate;
            }
            return this.DefaultDataTemplate;
        }
    }
}
