/*
 * A PropertyItem subtype with no added members; LocalPropertyGridOperator creates it for
 * properties marked with MultipleSelectionAttribute.
 */
using System.ComponentModel;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class MultipleSelectionPropertyItem : PropertyItem
    {
        public MultipleSelectionPropertyItem(
            PropertyDescriptor propertyDescriptor,
            PropertyDescriptorCollection propertyDescriptors)
            : base(propertyDescriptor, propertyDescriptors)
        {
        }
    }
}
