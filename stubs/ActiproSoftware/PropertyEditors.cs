// Stand-in for ActiproSoftware's WPF property editors (not served by a registry): the editor types that view
// models name in their [Editor] attributes and views list by property type, and the entries and default value editor
// that both property grids show.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace ActiproSoftware.Windows.Controls.Grids.PropertyEditors
{
    /// <summary>The editor of one property in the grid.</summary>
    public class PropertyEditor
    {
        /// <summary>The resource key of the template that shows the value; null takes the grid's default.</summary>
        public virtual object ValueTemplateKey
        {
            get { return null; }
        }

        /// <summary>The name of the property the editor is for.</summary>
        public string PropertyName { get; set; }

        /// <summary>The type of the properties the editor is for, in a grid's PropertyEditors: a property of this type (or one
        /// derived from it) shows its value in ValueTemplate.</summary>
        public Type PropertyType { get; set; }

        /// <summary>The template (a DataTemplate) that shows the value; typed object so the editor loads without WPF.</summary>
        public object ValueTemplate { get; set; }
    }

    /// <summary>A text editor that offers only the standard values of the property's type converter.</summary>
    public class LimitedStringPropertyEditor : PropertyEditor
    {
    }

    /// <summary>
    /// The entries of a property grid: a category's name over its entries, a property's name beside its value (and, where
    /// its type converter gives sub-properties, those below it), and the default editor of a value.
    /// </summary>
    internal static class PropertyGridEntries
    {
        /// <summary>A category, expanded while its model (if any) says so.</summary>
        internal static FrameworkElement Category(string name, Panel entries, object model)
        {
            var expander = new Expander { Header = new TextBlock { Text = name, FontWeight = FontWeights.Bold }, Content = entries, IsExpanded = true };
            if (model != null)
                expander.SetBinding(Expander.IsExpandedProperty, new Binding("IsExpanded") { Source = model, Mode = BindingMode.TwoWay });
            return expander;
        }

        /// <summary>A row: the name, and beside it the value.</summary>
        internal static FrameworkElement Property(string name, FrameworkElement value)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Name" });
            row.ColumnDefinitions.Add(new ColumnDefinition());
            row.Children.Add(new TextBlock { Text = name, Margin = new Thickness(4, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center });
            Grid.SetColumn(value, 1);
            row.Children.Add(value);
            return row;
        }

        /// <summary>
        /// A property of <paramref name="target"/> in the default editor; when its type converter gives sub-properties of
        /// its value, it expands into them (read when first expanded), at once if <paramref name="expandLeaves"/> and none
        /// of them has sub-properties of its own. In a Grids <paramref name="grid"/> the value is shown in the template the
        /// grid picks for the entry's <paramref name="model"/> where there is one, a click selects the model, and a collection
        /// entry whose converter is an ExpandableCollectionConverter lists its items again when its value changes, offers Add
        /// where the converter can add an item, and Delete on each item where its collection can lose one.
        /// </summary>
        internal static FrameworkElement Property(string name, object target, PropertyDescriptor descriptor, bool isReadOnly, bool expandLeaves,
            Grids.PropertyGrid grid = null, IPropertyModel model = null)
        {
            var template = grid?.SelectValueTemplate(model as PropertyModel);
            FrameworkElement row = Selectable(Property(name, template == null ? Editor(target, descriptor, isReadOnly)
                : new ContentPresenter { Content = model, ContentTemplate = template }), grid, model);
            TypeConverter converter = descriptor.Converter;
            object value = converter.GetPropertiesSupported() ? descriptor.GetValue(target) : null;
            if (value == null)
                return row;
            var children = new StackPanel { Margin = new Thickness(12, 0, 0, 0) };
            var expander = new Expander { Header = row, Content = children, HorizontalContentAlignment = HorizontalAlignment.Stretch };
            var collection = grid == null ? null : converter as ExpandableCollectionConverter;
            Action fill = null;
            fill = () =>
            {
                children.Children.Clear();
                value = descriptor.GetValue(target);
                foreach (PropertyDescriptor child in (value == null ? null : converter.GetProperties(value)) ?? PropertyDescriptorCollection.Empty)
                {
                    var childModel = grid == null ? null : new PropertyDescriptorPropertyModel(value, child);
                    FrameworkElement childRow = Property(child.DisplayName, value, child, child.IsReadOnly, expandLeaves, grid, childModel);
                    if (collection != null && !collection.IsCollectionReadOnly && value is IList list && !list.IsReadOnly && !list.IsFixedSize)
                        childRow = WithButton(childRow, "Delete", () => { grid.RemoveChild(model, childModel); fill(); });
                    children.Children.Add(childRow);
                }
            };
            expander.Expanded += (sender, e) =>
            {
                if (children.Children.Count == 0)
                    fill();
            };
            if (collection != null)
            {
                EventHandler changed = (sender, e) =>
                {
                    if (expander.IsExpanded)
                        fill();
                    else
                        children.Children.Clear();
                };
                expander.Loaded += (sender, e) => descriptor.AddValueChanged(target, changed);
                expander.Unloaded += (sender, e) => descriptor.RemoveValueChanged(target, changed);
                if (collection.CanAddItem(model))
                    expander.Header = WithButton(row, "Add", () => { grid.AddChild(model, collection); fill(); });
            }
            expander.IsExpanded = expandLeaves
                && (converter.GetProperties(value) ?? PropertyDescriptorCollection.Empty).Cast<PropertyDescriptor>().All(c => !c.Converter.GetPropertiesSupported());
            return expander;
        }

        /// <summary>The entry <paramref name="row"/>, whose click selects <paramref name="model"/> in a Grids
        /// <paramref name="grid"/>.</summary>
        internal static FrameworkElement Selectable(FrameworkElement row, Grids.PropertyGrid grid, object model)
        {
            if (grid != null)
                row.PreviewMouseLeftButtonDown += (sender, e) => grid.Select(model);
            return row;
        }

        /// <summary>The entry <paramref name="row"/> with a button at its right that runs <paramref name="click"/>.</summary>
        private static FrameworkElement WithButton(FrameworkElement row, string label, Action click)
        {
            var button = new Button { Content = label, Margin = new Thickness(2), Padding = new Thickness(4, 0, 4, 0) };
            button.Click += (sender, e) => click();
            var line = new DockPanel();
            DockPanel.SetDock(button, Dock.Right);
            line.Children.Add(button);
            line.Children.Add(row);
            return line;
        }

        /// <summary>
        /// The value as its type converter writes it: read only where the property can't be set or the converter reads no
        /// text, else picked from the converter's standard values where these are the only ones, else typed.
        /// </summary>
        internal static FrameworkElement Editor(object target, PropertyDescriptor descriptor, bool isReadOnly)
        {
            TypeConverter converter = descriptor.Converter;
            isReadOnly = isReadOnly || !converter.CanConvertFrom(typeof(string));
            var binding = new Binding
            {
                Path = new PropertyPath("(0)", descriptor),
                Source = target,
                Converter = new TextConverter(converter),
                Mode = isReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                ValidatesOnExceptions = true
            };
            if (isReadOnly)
            {
                var text = new TextBlock { Margin = new Thickness(2), TextWrapping = TextWrapping.Wrap };
                text.SetBinding(TextBlock.TextProperty, binding);
                return text;
            }
            if (converter.GetStandardValuesSupported() && converter.GetStandardValuesExclusive())
            {
                var box = new ComboBox { IsEditable = true, IsReadOnly = true };
                box.DropDownOpened += (sender, e) => box.ItemsSource = converter.GetStandardValues()?.Cast<object>()
                    .Select(v => v as string ?? converter.ConvertToString(v)).ToList();
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                box.SetBinding(ComboBox.TextProperty, binding);
                return box;
            }
            var textBox = new TextBox();
            textBox.SetBinding(TextBox.TextProperty, binding);
            return textBox;
        }

        /// <summary>Writes a value as text and reads it back through a type converter.</summary>
        private sealed class TextConverter : IValueConverter
        {
            private readonly TypeConverter converter;

            public TextConverter(TypeConverter converter)
            {
                this.converter = converter;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null ? string.Empty : converter.ConvertToString(null, culture, value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return converter.ConvertFromString(null, culture, (string)value);
            }
        }
    }
}
