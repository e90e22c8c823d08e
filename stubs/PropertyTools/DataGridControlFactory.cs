// Stand-in for the PropertyTools library (PropertyTools.Wpf.IDataGridControlFactory, DataGridControlFactory): the plain WPF
// controls that show and edit one cell of a data grid.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PropertyTools.Wpf
{
    public interface IDataGridControlFactory
    {
        FrameworkElement CreateDisplayControl(PropertyDefinition propertyDefinition, string bindingPath);

        FrameworkElement CreateEditControl(PropertyDefinition propertyDefinition, string bindingPath);
    }

    public class DataGridControlFactory : IDataGridControlFactory
    {
        public virtual FrameworkElement CreateDisplayControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var type = propertyDefinition.PropertyType;
            if (TypeHelper.Is(type, typeof(bool)))
            {
                return this.CreateCheckBoxControl(propertyDefinition, bindingPath);
            }

            if (TypeHelper.Is(type, typeof(Color)))
            {
                return this.CreateColorPreviewControl(propertyDefinition, bindingPath);
            }

            return this.CreateTextBlockControl(propertyDefinition, bindingPath);
        }

        public virtual FrameworkElement CreateEditControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            if (TypeHelper.Is(propertyDefinition.PropertyType, typeof(Color)))
            {
                return this.CreateColorPickerControl(propertyDefinition, bindingPath);
            }

            if (propertyDefinition.ItemsSource != null || propertyDefinition.ItemsSourceProperty != null)
            {
                var comboBox = new ComboBox { ItemsSource = propertyDefinition.ItemsSource };
                if (propertyDefinition.ItemsSourceProperty != null)
                {
                    comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(propertyDefinition.ItemsSourceProperty));
                }

                comboBox.SetBinding(Selector.SelectedValueProperty, propertyDefinition.CreateBinding(bindingPath, UpdateSourceTrigger.Default));
                return comboBox;
            }

            if (TypeHelper.Is(propertyDefinition.PropertyType, typeof(bool)))
            {
                return null;
            }

            return this.CreateTextBox(propertyDefinition, bindingPath);
        }

        protected virtual FrameworkElement CreateCheckBoxControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var checkBox = new CheckBox { IsEnabled = !propertyDefinition.IsReadOnly, HorizontalAlignment = propertyDefinition.HorizontalAlignment };
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, propertyDefinition.CreateBinding(bindingPath, UpdateSourceTrigger.PropertyChanged));
            return checkBox;
        }

        /// <summary>A text box holding the colour as text (#AARRGGBB), which WPF's colour converter reads back.</summary>
        protected virtual FrameworkElement CreateColorPickerControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            // This stub edits a colour in a plain text box, whereas the PropertyTools factory
            // gives a colour picker control.
            return this.CreateTextBox(propertyDefinition, bindingPath);
        }

        protected virtual FrameworkElement CreateColorPreviewControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var rectangle = new Rectangle { Width = 12, Height = 12, Stroke = Brushes.Black };
            var binding = propertyDefinition.CreateBinding(bindingPath, UpdateSourceTrigger.Default);
            binding.Converter = new ColorToBrushConverter();
            rectangle.SetBinding(Shape.FillProperty, binding);
            return rectangle;
        }

        protected virtual FrameworkElement CreateTextBlockControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var textBlock = new TextBlock
            {
                HorizontalAlignment = propertyDefinition.HorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(4, 0, 4, 0)
            };
            var binding = propertyDefinition.CreateBinding(bindingPath, UpdateSourceTrigger.Default);
            binding.Mode = BindingMode.OneWay;
            textBlock.SetBinding(TextBlock.TextProperty, binding);
            return textBlock;
        }

        protected virtual FrameworkElement CreateTextBox(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var textBox = new TextBox
            {
                HorizontalContentAlignment = propertyDefinition.HorizontalAlignment,
                VerticalContentAlignment = VerticalAlignment.Center,
                IsReadOnly = propertyDefinition.IsReadOnly
            };
            textBox.SetBinding(TextBox.TextProperty, propertyDefinition.CreateBinding(bindingPath, UpdateSourceTrigger.LostFocus));
            return textBox;
        }
    }
}
