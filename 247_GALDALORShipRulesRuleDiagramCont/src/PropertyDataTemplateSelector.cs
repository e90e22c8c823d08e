/*
 * Chooses a WPF data template per metadata item: a combo-box template for enum-typed items and a
 * default template otherwise.
 */
using GALDALOR.ShipRules.RuleDiagram.Controls.MetaData;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class PropertyDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultDataTemplate { get; set; }
        public DataTemplate ComboDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item or any object that is not a MetaDataViewItem yields null here, so it
            // falls through to DefaultDataTemplate.
            MetaDataViewItem vi = item as MetaDataViewItem;
            if (vi != null)
                if (vi.Type == MetaDataType.Enum) 
                {
                    return ComboDataTemplate;
                }
            return DefaultDataTemplate;        
        }
    }
}
