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
    public class PropertyModel : DependencyObject, IDataModel
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int SortOrder { get; set; }
    }

    /// <summary>A property read through a property descriptor of its target object.</summary>
    public class PropertyDescriptorPropertyModel : PropertyModel
    {
        public object Target { get; set; }

        public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; set; }

        /// <summary>The property's value on its target.</summary>
        public object Value => PropertyDescriptor?.GetValue(Target);
    }

    /// <summary>A category grouping properties.</summary>
    public class CategoryModel : IDataModel
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int SortOrder { get; set; }
    }

    /// <summary>Builds the data models of the requested objects from their type descriptors.</summary>
    public class TypeDescriptorFactory
    {
        protected virtual IList<IDataModel> SortDataModels(IList<IDataModel> models, IDataFactoryRequest request, DataModelSortComparer sortComparer)
        {
            return models.OrderBy(m => m, sortComparer).ToList();
        }
    }
}
