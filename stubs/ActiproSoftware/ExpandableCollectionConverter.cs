// Stand-in for ActiproSoftware's WPF Grids collection type converter (not served by a registry): shows a collection
// property expandable, one read-only or editable entry per item, and answers whether and how items are added.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>A property of a property grid: the object owning it and its value.</summary>
    public interface IPropertyModel
    {
        object Target { get; }

        object Value { get; }

        string DisplayName { get; }
    }

    /// <summary>Expands a collection into one property per item.</summary>
    public class ExpandableCollectionConverter : TypeConverter
    {
        public ExpandableCollectionConverter() : this(false, false)
        {
        }

        public ExpandableCollectionConverter(bool isCollectionReadOnly, bool areItemsReadOnly)
        {
            IsCollectionReadOnly = isCollectionReadOnly;
            AreItemsReadOnly = areItemsReadOnly;
        }

        public bool IsCollectionReadOnly { get; }

        public bool AreItemsReadOnly { get; }

        public virtual bool CanAddItem(IPropertyModel propertyModel)
        {
            return !IsCollectionReadOnly && propertyModel?.Value is IList list && !list.IsReadOnly && !list.IsFixedSize;
        }

        public virtual object CreateItem(IPropertyModel propertyModel)
        {
            var itemType = propertyModel?.Value?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>))
                ?.GetGenericArguments()[0];
            return itemType == null || itemType.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(itemType);
        }

        public virtual bool AddItem(IPropertyModel propertyModel, object item)
        {
            if (!(propertyModel?.Value is IList list) || list.IsReadOnly || list.IsFixedSize)
                return false;
            list.Add(item);
            return true;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var items = (value as IEnumerable)?.Cast<object>().ToArray() ?? new object[0];
            return new PropertyDescriptorCollection(items.Select((item, i) =>
                (PropertyDescriptor)new ItemDescriptor(value.GetType(), i, item, AreItemsReadOnly)).ToArray());
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ICollection collection)
                return "(" + collection.Count + (collection.Count == 1 ? " item)" : " items)");
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private sealed class ItemDescriptor : SimplePropertyDescriptor
        {
            private readonly int index;
            private readonly object item;

            public ItemDescriptor(Type collectionType, int index, object item, bool isReadOnly)
                : base(collectionType, "[" + index + "]", item?.GetType() ?? typeof(object),
                    isReadOnly ? new Attribute[] { ReadOnlyAttribute.Yes } : new Attribute[0])
            {
                this.index = index;
                this.item = item;
            }

            public override object GetValue(object component)
            {
                return component is IList list ? list[index] : item;
            }

            public override void SetValue(object component, object value)
            {
                ((IList)component)[index] = value;
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Grids
{
    using ActiproSoftware.Windows.Controls.Grids.PropertyData;

    /// <summary>A child (collection item) is being added to or removed from a property; handlers may cancel.</summary>
    public class PropertyModelChildChangeEventArgs : CancelRoutedEventArgs
    {
        public PropertyModelChildChangeEventArgs(IPropertyModel parentPropertyModel, IPropertyModel childPropertyModel)
        {
            ParentPropertyModel = parentPropertyModel;
            ChildPropertyModel = childPropertyModel;
        }

        public IPropertyModel ParentPropertyModel { get; }

        public IPropertyModel ChildPropertyModel { get; }
    }

    /// <summary>A filterable tree list (the base the property grid lists its entries in).</summary>
    public class TreeListBox : System.Windows.Controls.Control
    {
        public bool IsFilterActive { get; set; }
    }
}
