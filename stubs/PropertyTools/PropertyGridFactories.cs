// Stand-in for the PropertyTools library (PropertyTools.Wpf.DefaultPropertyItemFactory, DefaultPropertyControlFactory and
// their options): builds property items from an object's descriptors and plain WPF input controls for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using PropertyTools.DataAnnotations;

namespace PropertyTools.Wpf
{
    public interface IPropertyGridOptions
    {
    }

    /// <summary>
    /// Empty in this stub, unlike the library's options class, which holds settings such as the
    /// limit on how many enum values are shown as radio buttons.
    /// </summary>
    public class PropertyControlFactoryOptions
    {
    }

    public class DefaultPropertyItemFactory
    {
        /// <summary>One tab with one group holding an item per browsable property of the instance.</summary>
        public virtual IEnumerable<Tab> CreateModel(object instance, bool isEnumerable, IPropertyGridOptions options)
        {
            if (instance == null)
            {
                return null;
            }

            this.Reset();
            var properties = TypeDescriptor.GetProperties(instance);
            // Every item lands in this one group of one tab, and isEnumerable and options are
            // ignored; the library instead sorts properties into tabs and groups by their category
            // attributes.
            var group = new Group();
            foreach (PropertyDescriptor pd in properties)
            {
                if (!pd.IsBrowsable || pd.Attributes.OfType<DataAnnotations.BrowsableAttribute>().Any(a => !a.Browsable))
                {
                    continue;
                }

                var item = this.CreatePropertyItem(pd, properties, instance);
                if (item != null)
                {
                    group.Properties.Add(item);
                }
            }

            var tab = new Tab();
            tab.Groups.Add(group);
            return new[] { tab };
        }

        public virtual void Reset()
        {
        }

        protected virtual PropertyItem CreatePropertyItem(PropertyDescriptor pd, PropertyDescriptorCollection properties, object instance)
        {
            var pi = this.CreateCore(pd, properties);
            this.SetProperties(pi, instance);
            return pi;
        }

        protected virtual PropertyItem CreateCore(PropertyDescriptor pd, PropertyDescriptorCollection properties)
        {
            return new PropertyItem(pd, properties);
        }

        /// <summary>Reads the property-grid attributes of the descriptor into the item.</summary>
        protected virtual void SetProperties(PropertyItem pi, object instance)
        {
            foreach (Attribute a in pi.Descriptor.Attributes)
            {
                var readOnly = a as DataAnnotations.ReadOnlyAttribute;
                if (readOnly != null)
                {
                    pi.IsReadOnly = readOnly.IsReadOnly;
                }

                var itemsSource = a as ItemsSourcePropertyAttribute;
                if (itemsSource != null)
                {
                    pi.ItemsSourceDescriptor = pi.GetDescriptor(itemsSource.PropertyName);
                }

                var selectedValuePath = a as SelectedValuePathAttribute;
                if (selectedValuePath != null)
                {
                    pi.SelectedValuePath = selectedValuePath.Path;
                }

                var formatString = a as FormatStringAttribute;
                if (formatString != null)
                {
                    pi.FormatString = formatString.FormatString;
                }

                var headerPlacement = a as HeaderPlacementAttribute;
                if (headerPlacement != null)
                {
                    pi.HeaderPlacement = headerPlacement.HeaderPlacement;
                }

                var height = a as HeightAttribute;
                if (height != null)
                {
                    pi.Height = height.Height;
                }

                if (a is FillTabAttribute)
                {
                    pi.FillTab = true;
                }

                var list = a as ListAttribute;
                if (list != null)
                {
                    pi.ListCanAdd = list.CanAdd;
                    pi.ListCanRemove = list.CanRemove;
                }
            }
        }
    }

    public class DefaultPropertyControlFactory
    {
        /// <summary>Picks the control for the item: a combo box for items with choices (a list chosen from its items source
        /// among them), a grid for other lists, radio buttons for enums, a check box for booleans, else a text box.</summary>
        public virtual FrameworkElement CreateControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            // This stub picks from only five kinds of control, unlike the library, which also has
            // editors for types such as colours and dates.
            var type = property.ActualPropertyType;
            if (property.ItemsSource != null || property.ItemsSourceDescriptor != null)
            {
                return this.CreateComboBoxControl(property);
            }

            if (property.Columns.Count > 0 || (type != typeof(string) && typeof(IList).IsAssignableFrom(type)))
            {
                return this.CreateGridControl(property);
            }

            if (type.IsEnum)
            {
                return this.CreateEnumControl(property, options);
            }

            if (type == typeof(bool))
            {
                var checkBox = new CheckBox { IsEnabled = property.IsEditable, VerticalAlignment = VerticalAlignment.Center };
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, property.CreateBinding());
                return checkBox;
            }

            return this.CreateDefaultControl(property);
        }

        protected virtual FrameworkElement CreateComboBoxControl(PropertyItem property)
        {
            var comboBox = new ComboBox { IsEditable = property.IsEditable, ItemsSource = property.ItemsSource };
            if (property.ItemsSourceDescriptor != null)
            {
                comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(property.ItemsSourceDescriptor.Name));
            }

            comboBox.SelectedValuePath = property.SelectedValuePath;
            comboBox.SetBinding(Selector.SelectedValueProperty, property.CreateBinding());
            return comboBox;
        }

        protected virtual FrameworkElement CreateEnumControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            // The options are ignored here, so every enum gets radio buttons; the library shows a
            // combo box instead when the enum has more values than its radio-button limit.
            var list = new RadioButtonList { EnumType = property.ActualPropertyType, IsEnabled = property.IsEditable };
            list.SetBinding(RadioButtonList.ValueProperty, property.CreateBinding());
            return list;
        }

        protected virtual FrameworkElement CreateGridControl(PropertyItem property)
        {
            var grid = new DataGrid
            {
                AutoGenerateColumns = property.Columns.Count == 0,
                CanInsert = property.ListCanAdd,
                CanDelete = property.ListCanRemove,
                InputDirection = property.InputDirection
            };
            foreach (var column in property.Columns)
            {
                grid.ColumnDefinitions.Add(column);
            }

            grid.SetBinding(DataGrid.ItemsSourceProperty, property.CreateBinding());
            return grid;
        }

        protected virtual FrameworkElement CreateDefaultControl(PropertyItem property)
        {
            var textBox = new TextBox { IsReadOnly = !property.IsEditable, VerticalContentAlignment = VerticalAlignment.Center };
            textBox.SetBinding(TextBox.TextProperty, property.CreateBinding(UpdateSourceTrigger.LostFocus));
            return textBox;
        }
    }
}
