// Stand-in for ActiproSoftware's earlier WPF PropertyGrid product (not served by a registry): the grid that views
// place under the propgrid XAML namespace, with the object it shows and its data filter; it draws nothing itself.
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/propgrid", "ActiproSoftware.Windows.Controls.PropertyGrid")]

namespace ActiproSoftware.Windows.Controls.PropertyGrid
{
    /// <summary>Shows the properties of SelectedObject; entries for which DataFilter.Filter is true are left out.</summary>
    public class PropertyGrid : Control
    {
        public object SelectedObject { get; set; }

        public DataFilter DataFilter { get; set; }

        /// <summary>The order in which the grid lists the entries.</summary>
        public System.Collections.IComparer SortComparer { get; set; }

        /// <summary>Reads SelectedObject's entries again; the stand-in grid draws nothing, so there is nothing to redraw.</summary>
        public void Refresh()
        {
        }
    }
}

namespace ActiproSoftware.Windows.Controls.PropertyGrid.Primitives
{
    /// <summary>An entry of the grid: a property or a category.</summary>
    public interface IDataAccessor
    {
        string DisplayName { get; }
    }

    /// <summary>A category entry.</summary>
    public interface ICategoryDataAccessor : IDataAccessor
    {
    }

    /// <summary>Decides which entries are left out while IsEnabled.</summary>
    public abstract class DataFilter
    {
        public bool IsEnabled { get; set; } = true;

        public abstract bool Filter(IDataAccessor dataAccessor);
    }
}

namespace ActiproSoftware.Windows.Controls.PropertyGrid.Primitives
{
    public static class PropertyDataAccessorExtensions
    {
        extension(IPropertyDataAccessor propertyDataAccessor)
        {
            /// <summary>The name of the property the entry shows (its descriptor's name); null for an entry without descriptor.</summary>
            public string ValueName => (propertyDataAccessor as PropertyDescriptorDataAccessor)?.PropertyDescriptor.Name;
        }
    }
}
