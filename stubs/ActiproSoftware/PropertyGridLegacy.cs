// Stand-in for ActiproSoftware's earlier WPF PropertyGrid product (not served by a registry): the grid that views
// place under the propgrid XAML namespace, with the object it shows, its data filter and its order (drawn by the plain
// template of Themes/Generic.xaml).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/propgrid", "ActiproSoftware.Windows.Controls.PropertyGrid")]

namespace ActiproSoftware.Windows.Controls.PropertyGrid
{
    /// <summary>
    /// Shows the browsable properties of SelectedObject under their categories, categories and properties in SortComparer's
    /// order (else by name); entries for which DataFilter.Filter is true are left out, and so are categories left empty.
    /// The entries are read again when one of these is set, and on Refresh.
    /// </summary>
    public class PropertyGrid : Control
    {
        private object selectedObject;
        private DataFilter dataFilter;
        private System.Collections.IComparer sortComparer;
        private Panel entries;

        static PropertyGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        public object SelectedObject
        {
            get { return selectedObject; }
            set { selectedObject = value; Refresh(); }
        }

        public DataFilter DataFilter
        {
            get { return dataFilter; }
            set { dataFilter = value; Refresh(); }
        }

        /// <summary>The order in which the grid lists the entries.</summary>
        public System.Collections.IComparer SortComparer
        {
            get { return sortComparer; }
            set { sortComparer = value; Refresh(); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            entries = GetTemplateChild("PART_Entries") as Panel;
            Refresh();
        }

        /// <summary>Reads SelectedObject's entries again.</summary>
        public void Refresh()
        {
            if (entries == null)
                return;
            entries.Children.Clear();
            if (selectedObject == null)
                return;
            var properties = TypeDescriptor.GetProperties(selectedObject).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable)
                .Select(p => new PropertyDescriptorDataAccessor(selectedObject, p)).Where(Shows).ToList();
            foreach (Category category in Sorted(properties.Select(p => p.PropertyDescriptor.Category).Distinct().Select(name => new Category(name))).Where(Shows))
            {
                var list = new StackPanel();
                foreach (PropertyDescriptorDataAccessor property in Sorted(properties.Where(p => p.PropertyDescriptor.Category == category.DisplayName)))
                    list.Children.Add(PropertyGridEntries.Property(property.DisplayName, property.Target, property.PropertyDescriptor, property.PropertyDescriptor.IsReadOnly, false));
                if (list.Children.Count > 0)
                    entries.Children.Add(PropertyGridEntries.Category(category.DisplayName, list, null));
            }
        }

        private bool Shows(IDataAccessor entry)
        {
            return dataFilter == null || !dataFilter.Filter(entry);
        }

        /// <summary>The entries in SortComparer's order, keeping the given order among equals; by name without a comparer.</summary>
        private IEnumerable<T> Sorted<T>(IEnumerable<T> items) where T : IDataAccessor
        {
            return sortComparer == null
                ? items.OrderBy(i => i.DisplayName, StringComparer.CurrentCulture)
                : items.OrderBy(i => (object)i, Comparer<object>.Create(sortComparer.Compare));
        }

        private sealed class Category : ICategoryDataAccessor
        {
            public Category(string displayName)
            {
                DisplayName = displayName;
            }

            public string DisplayName { get; }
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
