/*
 * Expandable collection converter for segment lists in the property grid that refuses to add
 * items. Its two descriptor overrides only pass through to the base converter, so existing items
 * are shown as the base class shows them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CustomSegmentListConverter : ExpandableCollectionConverter
    {
        #region GENERIC COLLECTION CONVERTER METHODS (OVERRIDE)
        public override Boolean CanAddItem(IPropertyDataAccessor propertyDataAccessor)
        {
            // Always false, so the grid offers no way to add a segment.
            return false;
        }

        protected override PropertyDescriptor CreateListPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, IList list, int index, Type itemType)
        {
            return base.CreateListPropertyDescriptor(context, attributes, list, index, itemType);
        }

        protected override PropertyDescriptor CreateCollectionPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, ICollection collection, int index, Object item, Type itemType)
        {
            return base.CreateCollectionPropertyDescriptor(context, attributes, collection, index, item, itemType);
        }
        #endregion
    }
}
