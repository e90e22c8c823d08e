// Stand-in for the PropertyTools library (PropertyTools.Wpf.PropertyItem, Tab, Group): one property shown in a property grid,
// read from its descriptor and attributes, and the tabs and groups that hold the items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using PropertyTools.DataAnnotations;

namespace PropertyTools.Wpf
{
    public enum InputDirection
    {
        Horizontal,
        Vertical,
        Locked
    }

    public class PropertyItem : INotifyPropertyChanged
    {
        public PropertyItem(PropertyDescriptor propertyDescriptor, PropertyDescriptorCollection propertyDescriptors)
        {
            this.Descriptor = propertyDescriptor;
            this.Properties = propertyDescriptors;
            this.DisplayName = propertyDescriptor.DisplayName;
            this.Description = propertyDescriptor.Description;
            this.IsEditable = !propertyDescriptor.IsReadOnly;
            this.Columns = new List<ColumnDefinition>();
            this.ListCanAdd = true;
            this.ListCanRemove = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PropertyDescriptor Descriptor { get; private set; }

        public PropertyDescriptorCollection Properties { get; private set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public Type ActualPropertyType
        {
            get { return Nullable.GetUnderlyingType(this.Descriptor.PropertyType) ?? this.Descriptor.PropertyType; }
        }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string FormatString { get; set; }

        public IEnumerable ItemsSource { get; set; }

        public PropertyDescriptor ItemsSourceDescriptor { get; set; }

        public string SelectedValuePath { get; set; }

        public bool IsEditable { get; set; }

        public bool IsReadOnly
        {
            get { return !this.IsEditable; }
            set { this.IsEditable = !value; }
        }

        public bool FillTab { get; set; }

        public double Height { get; set; } = double.NaN;

        public HeaderPlacement HeaderPlacement { get; set; }

        public bool ListCanAdd { get; set; }

        public bool ListCanRemove { get; set; }

        public IEnumerable ListItemItemsSource { get; set; }

        public InputDirection InputDirection { get; set; }

        public List<ColumnDefinition> Columns { get; private set; }

        public T GetAttribute<T>() where T : Attribute
        {
            return this.Descriptor.Attributes.OfType<T>().FirstOrDefault();
        }

        public PropertyDescriptor GetDescriptor(string name)
        {
            return name == null || this.Properties == null ? null : this.Properties.Find(name, false);
        }

        /// <summary>A binding to the property on the grid's data context, through the item's converter and format.</summary>
        public Binding CreateBinding(UpdateSourceTrigger trigger = UpdateSourceTrigger.Default, bool applyConverter = true)
        {
            var binding = new Binding(this.Descriptor.Name)
            {
                Mode = this.IsEditable ? BindingMode.TwoWay : BindingMode.OneWay,
                UpdateSourceTrigger = trigger,
                ValidatesOnDataErrors = true,
                ValidatesOnExceptions = true
            };
            if (applyConverter)
            {
                binding.Converter = this.Converter;
                binding.ConverterParameter = this.ConverterParameter;
                if (this.Converter == null && !string.IsNullOrEmpty(this.FormatString))
                {
                    binding.StringFormat = this.FormatString.Contains("{0") ? this.FormatString : "{0:" + this.FormatString + "}";
                }
            }

            return binding;
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var member = (MemberExpression)property.Body;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
        }
    }

    public class Group
    {
        public Group()
        {
            this.Properties = new List<PropertyItem>();
        }

        public string Header { get; set; }

        public string Description { get; set; }

        public List<PropertyItem> Properties { get; private set; }
    }

    public class Tab
    {
        public Tab()
        {
            this.Groups = new List<Group>();
        }

        public string Id { get; set; }

        public string Header { get; set; }

        public string Description { get; set; }

        public List<Group> Groups { get; private set; }
    }
}
