// Stand-in for ActiproSoftware's WPF Grids (not served by a registry): the property grid that views place in
// XAML, with the object it shows and the filter it applies (drawn by the plain template of Themes/Generic.xaml), and the
// data filter contract.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using ActiproSoftware.Windows.Data.Filtering;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/grids", "ActiproSoftware.Windows.Controls.Grids")]

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>
    /// Shows the properties of DataObject (else of its DataContext) as DataFactory lists them (a TypeDescriptorFactory when
    /// none is set), those that DataFilter excludes left out while IsFilterActive, then the entries of Items that have a name
    /// or a value template. The entries are listed again when the object, the factory or Items change, and filtered again
    /// when the filter or IsFilterActive change.
    /// </summary>
    public class PropertyGrid : Control
    {
        public static readonly DependencyProperty DataObjectProperty = DependencyProperty.Register("DataObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).ReadEntries()));

        private IDataFilter dataFilter;
        private bool isFilterActive;
        private DataFactoryBase dataFactory;
        private IList<IDataModel> models = new List<IDataModel>();
        private Panel entries;
        private bool isReading;

        static PropertyGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        public PropertyGrid()
        {
            DataContextChanged += (sender, e) => ReadEntries();
            Items.CollectionChanged += (sender, e) => ShowEntries();
        }

        public object DataObject
        {
            get { return GetValue(DataObjectProperty); }
            set { SetValue(DataObjectProperty, value); }
        }

        public IDataFilter DataFilter
        {
            get { return dataFilter; }
            set { dataFilter = value; ShowEntries(); }
        }

        public bool IsFilterActive
        {
            get { return isFilterActive; }
            set { isFilterActive = value; ShowEntries(); }
        }

        public PropertyExpandability PropertyExpandability { get; set; }

        /// <summary>The factory that lists the entries of DataObject.</summary>
        public DataFactoryBase DataFactory
        {
            get { return dataFactory; }
            set { dataFactory = value; ReadEntries(); }
        }

        /// <summary>Picks the template (a DataTemplateSelector) that shows each entry's value; typed object so the grid's
        /// callers load without WPF.</summary>
        public object ValueTemplateSelector { get; set; }

        /// <summary>Entries given in the view itself, listed besides those of DataObject.</summary>
        public System.Collections.ObjectModel.ObservableCollection<object> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            entries = GetTemplateChild("PART_Entries") as Panel;
            ReadEntries();
        }

        /// <summary>Lists the entries anew; a factory that sets the filter while it lists does not start another listing.</summary>
        private void ReadEntries()
        {
            if (entries == null || isReading)
                return;
            isReading = true;
            try
            {
                object dataObject = DataObject ?? DataContext;
                models = dataObject == null ? null : (DataFactory ?? new TypeDescriptorFactory())
                    .GetDataModels(new DataFactoryRequest { DataObjects = new List<object> { dataObject }, Source = this });
            }
            finally
            {
                isReading = false;
            }
            ShowEntries();
        }

        /// <summary>Shows the listed entries that the filter keeps, then those of Items.</summary>
        private void ShowEntries()
        {
            if (entries == null || isReading)
                return;
            entries.Children.Clear();
            foreach (IDataModel model in models ?? new List<IDataModel>())
                Add(entries, model);
            foreach (PropertyModel model in Items.OfType<PropertyModel>().Where(m => m.DisplayName != null || m.ValueTemplate != null))
                Add(entries, model);
        }

        /// <summary>A category with the entries it keeps, or a property with its value in the template the value template
        /// selector picks (else the default editor).</summary>
        private void Add(Panel panel, IDataModel model)
        {
            if (IsFilterActive && DataFilter != null && (DataFilter as DataFilterBase)?.IsEnabled != false
                && DataFilter.Filter(model, this) != DataFilterResult.Included)
                return;
            var category = model as ICategoryModel;
            if (category != null)
            {
                var children = new StackPanel();
                foreach (IDataModel child in category.Children)
                    Add(children, child);
                if (children.Children.Count > 0)
                    panel.Children.Add(PropertyGridEntries.Category(category.DisplayName, children, category));
                return;
            }
            var property = model as PropertyModel;
            if (property == null)
                return;
            var template = (ValueTemplateSelector as DataTemplateSelector ?? new PropertyGridValueTemplateSelector()).SelectTemplate(property, this);
            var descriptorModel = property as PropertyDescriptorPropertyModel;
            panel.Children.Add(template != null || descriptorModel?.PropertyDescriptor == null
                ? PropertyGridEntries.Property(property.DisplayName ?? property.Name, new ContentPresenter { Content = property, ContentTemplate = template })
                : PropertyGridEntries.Property(property.DisplayName ?? property.Name, descriptorModel.Target, descriptorModel.PropertyDescriptor,
                    property.IsValueReadOnly, PropertyExpandability == PropertyExpandability.AutoExpandWhenLeaf));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>When the grid expands a property's children (the sub-properties its type converter gives).</summary>
    public enum PropertyExpandability
    {
        // shown collapsed
        Default,
        // shown expanded when none of them has children of its own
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

    /// <summary>A filter's own properties are dependency properties, so views can bind them.</summary>
    public abstract class DataFilterBase : DependencyObject, IDataFilter
    {
        public abstract DataFilterResult Filter(object item, object context);

        /// <summary>Whether the filter is applied; a grid lists every entry past a disabled filter.</summary>
        public bool IsEnabled { get; set; } = true;
    }
}
