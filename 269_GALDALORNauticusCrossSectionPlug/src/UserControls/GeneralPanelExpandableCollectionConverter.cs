/*
 * A property-grid collection converter that allows adding items only when the edited object is a
 * UVNode and refuses the add action for every other target. The two descriptor factories simply
 * pass through to the base converter.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using System;
using System.Collections;
using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using Attribute = System.Attribute;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    public class GeneralPanelExpandableCollectionConverter : ExpandableCollectionConverter
    {
        public override bool CanAddItem(IPropertyDataAccessor propertyDataAccessor)
        {
            // The decision depends on the accessor's Target alone; neither the collection nor its
            // item type is checked.
            if (propertyDataAccessor.Target is UVNode)
            {
                return true;
            }

            return false;
        }

        protected override PropertyDescriptor CreateListPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, IList list, int index, Type itemType)
        {
          return base.CreateListPropertyDescriptor(context, attributes, list, index, itemType);
        }

        protected override PropertyDescriptor CreateCollectionPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, ICollection collection, int index, object item, Type itemType)
        {
          return base.CreateCollectionPropertyDescriptor(context, attributes, collection, index, item, itemType);
        }
    }
}
