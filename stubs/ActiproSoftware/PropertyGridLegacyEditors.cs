// Stand-in for ActiproSoftware's earlier WPF PropertyGrid and Editors products (not served by a registry): the property
// entries the grid shows and their containers, the collection converter that expands a list property into its items,
// the enum edit box and a visual-tree helper; only the members callers use.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.PropertyGrid.Primitives
{
    /// <summary>A property entry: the object owning the property and its value.</summary>
    public interface IPropertyDataAccessor : IDataAccessor
    {
        object Target { get; }

        object Value { get; }
    }

    /// <summary>A property entry read through a property descriptor of its target.</summary>
    public class PropertyDescriptorDataAccessor : IPropertyDataAccessor
    {
        public PropertyDescriptorDataAccessor(object target, PropertyDescriptor propertyDescriptor)
        {
            Target = target;
            PropertyDescriptor = propertyDescriptor;
        }

        public PropertyDescriptor PropertyDescriptor { get; }

        public object Target { get; }

        public object Value => PropertyDescriptor.GetValue(Target);

        public string DisplayName => PropertyDescriptor.DisplayName;
    }

    /// <summary>Whether a grid container holds a category or a property.</summary>
    public enum DataAccessorType
    {
        Category,
        Property
    }

    /// <summary>The grid's container of one entry; a category's container holds those of its entries.</summary>
    public class PropertyGridDataAccessorItem : TreeViewItem
    {
        public DataAccessorType DataAccessorType { get; set; }

        /// <summary>The name of the property the entry shows.</summary>
        public string ValueName { get; set; }
    }

    /// <summary>Expands a collection property into one entry per item and answers whether and how items are added.</summary>
    public class ExpandableCollectionConverter : TypeConverter
    {
        public virtual bool CanAddItem(IPropertyDataAccessor propertyDataAccessor)
        {
            return propertyDataAccessor?.Value is IList list && !list.IsReadOnly && !list.IsFixedSize;
        }

        public virtual object CreateItem(IPropertyDataAccessor propertyDataAccessor)
        {
            var itemType = ItemType(propertyDataAccessor?.Value);
            return itemType == null || itemType.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(itemType);
        }

        public virtual bool AddItem(IPropertyDataAccessor propertyDataAccessor, object item)
        {
            if (!CanAddItem(propertyDataAccessor))
                return false;
            ((IList)propertyDataAccessor.Value).Add(item);
            return true;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var itemType = ItemType(value) ?? typeof(object);
            if (value is IList list)
                return new PropertyDescriptorCollection(Enumerable.Range(0, list.Count)
                    .Select(i => CreateListPropertyDescriptor(context, attributes, list, i, itemType)).ToArray());
            var items = (value as ICollection)?.Cast<object>().ToArray() ?? new object[0];
            return new PropertyDescriptorCollection(items
                .Select((item, i) => CreateCollectionPropertyDescriptor(context, attributes, (ICollection)value, i, item, itemType)).ToArray());
        }

        /// <summary>The entry of item <paramref name="index"/> of a list: read and written in the list.</summary>
        protected virtual PropertyDescriptor CreateListPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, IList list, int index, Type itemType)
        {
            return new ItemDescriptor(list.GetType(), index, list[index], itemType, attributes, list.IsReadOnly);
        }

        /// <summary>The entry of an item of a collection that has no indexer: read only.</summary>
        protected virtual PropertyDescriptor CreateCollectionPropertyDescriptor(ITypeDescriptorContext context, Attribute[] attributes, ICollection collection, int index, object item, Type itemType)
        {
            return new ItemDescriptor(collection.GetType(), index, item, itemType, attributes, true);
        }

        private static Type ItemType(object collection)
        {
            return collection?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
                ?.GetGenericArguments()[0];
        }

        private sealed class ItemDescriptor : TypeConverter.SimplePropertyDescriptor
        {
            private readonly int index;
            private readonly object item;

            public ItemDescriptor(Type collectionType, int index, object item, Type itemType, Attribute[] attributes, bool isReadOnly)
                : base(collectionType, "[" + index + "]", itemType,
                    isReadOnly ? (attributes ?? new Attribute[0]).Concat(new Attribute[] { ReadOnlyAttribute.Yes }).ToArray() : attributes)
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

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>An edit box for an enum value, picked from a drop-down.</summary>
    public class EnumEditBox : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Enum), typeof(EnumEditBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((EnumEditBox)d).OnValueChanged(new PropertyChangedRoutedEventArgs<Enum>((Enum)e.OldValue, (Enum)e.NewValue))));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(EnumEditBox));

        public Enum Value
        {
            get { return (Enum)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>Called when Value changes.</summary>
        protected virtual void OnValueChanged(PropertyChangedRoutedEventArgs<Enum> e)
        {
        }
    }
}

namespace ActiproSoftware.Windows.Media
{
    /// <summary>Visual-tree searches.</summary>
    public static class VisualTreeHelperExtended
    {
        /// <summary>The first focusable element under <paramref name="element"/>, depth first; null if none.</summary>
        public static UIElement GetFirstFocusableDescendant(DependencyObject element)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is UIElement ui && ui.Focusable && ui.IsEnabled && ui.IsVisible)
                    return ui;
                var found = GetFirstFocusableDescendant(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
