// Stand-in for ActiproSoftware's WPF Grids (not served by a registry): the property grid that views place in
// XAML, with the object it shows and the filter it applies, and the data filter contract; it draws nothing itself.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/grids", "ActiproSoftware.Windows.Controls.Grids")]

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>Shows the properties of DataObject, filtered by DataFilter while IsFilterActive.</summary>
    public class PropertyGrid : Control
    {
        public object DataObject { get; set; }

        public IDataFilter DataFilter { get; set; }

        public bool IsFilterActive { get; set; }

        public PropertyExpandability PropertyExpandability { get; set; }

        /// <summary>The factory that lists the entries of DataObject.</summary>
        public DataFactoryBase DataFactory { get; set; }

        /// <summary>Picks the template (a DataTemplateSelector) that shows each entry's value; typed object so the grid's
        /// callers load without WPF.</summary>
        public object ValueTemplateSelector { get; set; }

        /// <summary>Entries given in the view itself, listed besides those of DataObject.</summary>
        public System.Collections.ObjectModel.ObservableCollection<object> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>When the grid expands a property's children.</summary>
    public enum PropertyExpandability
    {
        Default,
        AutoExpandWhenLeaf
    }

    /// <summary>A category entry and the entries it groups.</summary>
    public interface ICategoryModel : IDataModel
    {
        IList<IDataModel> Children { get; }
    }
}

namespace ActiproSoftware.Windows.Data.Filtering
{
    public enum DataFilterResult
    {
        Included,
        Excluded,
        // the entry and every entry under it are left out
        ExcludedWithDescendants
    }

    /// <summary>Decides whether an entry is listed.</summary>
    public interface IDataFilter
    {
        DataFilterResult Filter(object item, object context);
    }

    public abstract class DataFilterBase : IDataFilter
    {
        public abstract DataFilterResult Filter(object item, object context);

        /// <summary>Whether the filter is applied; a grid lists every entry past a disabled filter.</summary>
        public bool IsEnabled { get; set; } = true;

        private readonly Dictionary<object, object> values = new Dictionary<object, object>();

        /// <summary>The value a filter keeps under one of its own dependency properties (null until set); the property is
        /// typed object so the filter base loads without WPF.</summary>
        public object GetValue(object property)
        {
            object value;
            return values.TryGetValue(property, out value) ? value : null;
        }

        public void SetValue(object property, object value)
        {
            values[property] = value;
        }
    }
}
