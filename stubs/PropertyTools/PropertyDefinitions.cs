// Stand-in for the PropertyTools library (PropertyTools.Wpf.PropertyDefinition, ColumnDefinition, RowDefinition, CellRef):
// what a data grid shows of its items' properties, one definition per column or row.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PropertyTools.Wpf
{
    public struct CellRef
    {
        public CellRef(int row, int column)
        {
            this.Row = row;
            this.Column = column;
        }

        public int Row { get; }

        public int Column { get; }
    }

    public class PropertyDefinition
    {
        public PropertyDefinition()
        {
            this.HorizontalAlignment = HorizontalAlignment.Center;
        }

        public string PropertyName { get; set; }

        public object Header { get; set; }

        public string FormatString { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>Whether a combo box for the cell takes free text besides its choices.</summary>
        public bool IsEditable { get; set; }

        /// <summary>The most characters a text box for the cell takes (0: no limit).</summary>
        public int MaxLength { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public IEnumerable ItemsSource { get; set; }

        public string ItemsSourceProperty { get; set; }

        /// <summary>The descriptor of the property in the grid's item type, set when the grid gets its items.</summary>
        public PropertyDescriptor Descriptor { get; set; }

        /// <summary>The type of the property; for a definition of the item itself, the type of the grid's items.</summary>
        public Type PropertyType
        {
            get { return this.Descriptor != null ? this.Descriptor.PropertyType : this.ItemType; }
        }

        /// <summary>The grid's item type, set when the grid gets its items.</summary>
        internal Type ItemType { get; set; }

        public Binding CreateBinding(string bindingPath, UpdateSourceTrigger trigger)
        {
            var binding = new Binding(bindingPath)
            {
                Mode = this.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                UpdateSourceTrigger = trigger,
                Converter = this.Converter,
                ConverterParameter = this.ConverterParameter
            };
            if (this.Converter == null && !string.IsNullOrEmpty(this.FormatString))
            {
                binding.StringFormat = this.FormatString.Contains("{0") ? this.FormatString : "{0:" + this.FormatString + "}";
            }

            return binding;
        }
    }

    public class ColumnDefinition : PropertyDefinition
    {
        public ColumnDefinition()
        {
            this.Width = GridLength.Auto;
        }

        public GridLength Width { get; set; }
    }

    public class RowDefinition : PropertyDefinition
    {
        public RowDefinition()
        {
            this.Height = GridLength.Auto;
        }

        public GridLength Height { get; set; }
    }

    public class PropertyDefinitionCollection : ObservableCollection<PropertyDefinition>
    {
        public void RemoveWhere(Func<PropertyDefinition, bool> predicate)
        {
            foreach (var pd in this.Where(predicate).ToList())
            {
                this.Remove(pd);
            }
        }
    }

    public static class PropertyInfoHelper
    {
        public static object GetPropertyValue(object instance, string propertyName)
        {
            var pi = instance.GetType().GetProperty(propertyName);
            return pi != null ? pi.GetValue(instance, null) : null;
        }

        public static void SetPropertyValue(object instance, string propertyName, object value)
        {
            var pi = instance.GetType().GetProperty(propertyName);
            if (pi != null)
            {
                pi.SetValue(instance, value, null);
            }
        }
    }

    public static class ReflectionExtensions
    {
        public static T GetFirstAttributeOrDefault<T>(this PropertyDescriptor descriptor) where T : Attribute
        {
            return descriptor == null ? null : descriptor.Attributes.OfType<T>().FirstOrDefault();
        }
    }
}
