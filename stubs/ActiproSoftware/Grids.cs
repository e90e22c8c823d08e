// Stand-in for ActiproSoftware's WPF Grids (not served by a registry): the property grid that views place in
// XAML, with the object it shows and the filter it applies (drawn by the plain template of Themes/Generic.xaml), the
// entry it selects and the children it adds to or removes from a collection entry, and the data filter contract.
using System;
using System.Collections;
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
    /// or a value template; a value is shown in the template that ValueTemplateSelector (else the entry's own template or a
    /// PropertyEditors entry for its property type) picks, where there is one. The entries are listed again when the object,
    /// the factory or Items change, and filtered again when the filter or IsFilterActive change. A click on an entry selects
    /// it; a collection entry's children can be added and removed, each step told before (cancelable) and a removal after.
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
        private object selectedItem;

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

        /// <summary>Editors that give the value template of the entries whose property type they name.</summary>
        public System.Collections.ObjectModel.Collection<PropertyEditor> PropertyEditors { get; } = new System.Collections.ObjectModel.Collection<PropertyEditor>();

        /// <summary>Raised before a child is added to a collection entry; a handler may cancel it.</summary>
        public event EventHandler<PropertyModelChildChangeEventArgs> ChildPropertyAdding;

        /// <summary>Raised before a child is removed from a collection entry; a handler may cancel it.</summary>
        public event EventHandler<PropertyModelChildChangeEventArgs> ChildPropertyRemoving;

        /// <summary>Raised after a child was removed from a collection entry.</summary>
        public event EventHandler<PropertyModelChildChangeEventArgs> ChildPropertyRemoved;

        /// <summary>Raised when another entry is selected: its model in AddedItems, the one selected before in RemovedItems.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>The template that ValueTemplateSelector (else the grid's default choice) picks for the value of
        /// <paramref name="model"/>; null for the default editor.</summary>
        internal DataTemplate SelectValueTemplate(PropertyModel model)
        {
            return (ValueTemplateSelector as DataTemplateSelector ?? new PropertyGridValueTemplateSelector()).SelectTemplate(model, this);
        }

        /// <summary>Selects the entry of <paramref name="model"/>.</summary>
        internal void Select(object model)
        {
            if (model == selectedItem)
                return;
            var removed = selectedItem == null ? new object[0] : new[] { selectedItem };
            selectedItem = model;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removed, new[] { model }));
        }

        /// <summary>Adds an item that <paramref name="converter"/> creates to the collection of <paramref name="parent"/>, unless a
        /// ChildPropertyAdding handler cancels.</summary>
        internal void AddChild(IPropertyModel parent, ExpandableCollectionConverter converter)
        {
            var args = new PropertyModelChildChangeEventArgs(parent, null);
            ChildPropertyAdding?.Invoke(this, args);
            if (args.Cancel)
                return;
            object item = converter.CreateItem(parent);
            if (item != null)
                converter.AddItem(parent, item);
        }

        /// <summary>Removes the value of <paramref name="child"/> from the collection of <paramref name="parent"/>, unless a
        /// ChildPropertyRemoving handler cancels, then tells ChildPropertyRemoved.</summary>
        internal void RemoveChild(IPropertyModel parent, IPropertyModel child)
        {
            var args = new PropertyModelChildChangeEventArgs(parent, child);
            ChildPropertyRemoving?.Invoke(this, args);
            if (args.Cancel)
                return;
            ((IList)parent.Value).Remove(child.Value);
            ChildPropertyRemoved?.Invoke(this, new PropertyModelChildChangeEventArgs(parent, child));
        }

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
            var template = SelectValueTemplate(property);
            var descriptorModel = property as PropertyDescriptorPropertyModel;
            panel.Children.Add(template != null || descriptorModel?.PropertyDescriptor == null
                ? PropertyGridEntries.Selectable(PropertyGridEntries.Property(property.DisplayName ?? property.Name,
                    new ContentPresenter { Content = property, ContentTemplate = template }), this, property)
                : PropertyGridEntries.Property(property.DisplayName ?? property.Name, descriptorModel.Target, descriptorModel.PropertyDescriptor,
                    property.IsValueReadOnly, PropertyExpandability == PropertyExpandability.AutoExpandWhenLeaf, this, descriptorModel));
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
