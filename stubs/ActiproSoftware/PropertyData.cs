// Stand-in for ActiproSoftware's WPF Grids property data (not served by a registry): the data models a
// property grid lists (properties, categories) and the factory that sorts them, only the members callers use.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>An entry of a property grid; entries are listed by SortOrder, then by name.</summary>
    public interface IDataModel
    {
        string Name { get; }

        string DisplayName { get; }

        int SortOrder { get; set; }
    }

    /// <summary>What a factory is asked to list: the objects whose properties are shown.</summary>
    public interface IDataFactoryRequest
    {
        IList<object> DataObjects { get; }
    }

    /// <summary>Orders data models by SortOrder, then by display name.</summary>
    public class DataModelSortComparer : IComparer<IDataModel>
    {
        public int Compare(IDataModel x, IDataModel y)
        {
            int order = x.SortOrder.CompareTo(y.SortOrder);
            return order != 0 ? order : string.CompareOrdinal(x.DisplayName, y.DisplayName);
        }
    }

    /// <summary>A property shown in a property grid.</summary>
    public class PropertyModel : DependencyObject, IDataModel, System.ComponentModel.INotifyPropertyChanged
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int SortOrder { get; set; }

        /// <summary>The category the grid lists the property under.</summary>
        public virtual string Category => CategoryCore;

        protected virtual string CategoryCore => null;

        public virtual bool IsValueReadOnly { get; set; }

        /// <summary>Whether the parent property is read again when this property's value changes.</summary>
        public virtual bool ShouldNotifyParentOnValueChange => false;

        /// <summary>The template (a DataTemplate) that shows the property's value in the grid; typed object so the model loads
        /// without WPF.</summary>
        public object ValueTemplate { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>A property read through a property descriptor of its target object.</summary>
    public class PropertyDescriptorPropertyModel : PropertyModel, IPropertyModel
    {
        public PropertyDescriptorPropertyModel()
        {
        }

        /// <summary>The property <paramref name="propertyDescriptor"/> of <paramref name="target"/>; a change of its value is told as a change of Value.</summary>
        public PropertyDescriptorPropertyModel(object target, System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            Target = target;
            PropertyDescriptor = propertyDescriptor;
            Name = propertyDescriptor.Name;
            DisplayName = propertyDescriptor.DisplayName;
            IsValueReadOnly = propertyDescriptor.IsReadOnly;
            propertyDescriptor.AddValueChanged(target, (sender, e) => NotifyPropertyChanged("Value"));
        }

        protected override string CategoryCore => PropertyDescriptor?.Category;

        public object Target { get; set; }

        public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; set; }

        /// <summary>The property's value on its target; a text given for a property of another type is read by the property's
        /// type converter.</summary>
        public object Value
        {
            get { return PropertyDescriptor?.GetValue(Target); }
            set
            {
                PropertyDescriptor.SetValue(Target, value is string text && !PropertyDescriptor.PropertyType.IsInstanceOfType(text)
                    ? PropertyDescriptor.Converter.ConvertFromInvariantString(text) : value);
            }
        }
    }

    /// <summary>A category grouping properties.</summary>
    public class CategoryModel : IDataModel, System.ComponentModel.INotifyPropertyChanged
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int SortOrder { get; set; }

        private bool isExpanded = true;

        /// <summary>Whether the grid shows the category's entries; a change is told through PropertyChanged.</summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>Builds the data models of the requested objects from their type descriptors (the factory of a grid that
    /// names none).</summary>
    public class TypeDescriptorFactory : DataFactoryBase
    {
        /// <summary>A model for each browsable property of <paramref name="dataObject"/>.</summary>
        protected override IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request)
        {
            return System.ComponentModel.TypeDescriptor.GetProperties(dataObject).Cast<System.ComponentModel.PropertyDescriptor>()
                .Where(p => p.IsBrowsable).Select(p => CreatePropertyModel(dataObject, p, request)).ToList();
        }

        protected virtual IPropertyModel CreatePropertyModel(object target, System.ComponentModel.PropertyDescriptor propertyDescriptor, IDataFactoryRequest request)
        {
            return new DescriptorModel(target, propertyDescriptor);
        }

        private sealed class DescriptorModel : PropertyDescriptorPropertyModel, IPropertyModel
        {
            public DescriptorModel(object target, System.ComponentModel.PropertyDescriptor propertyDescriptor) : base(target, propertyDescriptor)
            {
            }
        }
    }
}
