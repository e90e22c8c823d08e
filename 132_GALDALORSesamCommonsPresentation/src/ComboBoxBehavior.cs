/*
 * Lets XAML bind a combo box's items and selected item to a source object by property path, and
 * show each item through a converter. All four attached properties share OnChanged, which rereads
 * every one of them on each change, so the order in which they are set does not matter. Each
 * binding is made as soon as the source and its matching path are both present. The item template
 * is built once, when a converter is present and the box has no template.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// Attached values binding a combo box's items and selection to an outside source by property
    /// paths; the item converter turns each item into its shown text.
    /// </summary>
    public static class ComboBoxBehavior
    {
        /// <summary>
        /// Each attached property defaults to null and calls OnChanged when it changes.
        /// </summary>
        public static readonly DependencyProperty DataContextSourceProperty =
            DependencyProperty.RegisterAttached("DataContextSource", typeof(object), typeof(ComboBoxBehavior), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty ItemConverterProperty =
            DependencyProperty.RegisterAttached("ItemConverter", typeof(IValueConverter), typeof(ComboBoxBehavior), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty ItemsSourcePathProperty =
            DependencyProperty.RegisterAttached("ItemsSourcePath", typeof(string), typeof(ComboBoxBehavior), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty SelectedItemPathProperty =
            DependencyProperty.RegisterAttached("SelectedItemPath", typeof(string), typeof(ComboBoxBehavior), new PropertyMetadata(null, OnChanged));

        public static void SetDataContextSource(ComboBox comboBox, object value)
        {
            comboBox.SetValue(DataContextSourceProperty, value);
        }

        public static void SetItemConverter(ComboBox comboBox, IValueConverter value)
        {
            comboBox.SetValue(ItemConverterProperty, value);
        }

        public static void SetItemsSourcePath(ComboBox comboBox, string value)
        {
            comboBox.SetValue(ItemsSourcePathProperty, value);
        }

        public static void SetSelectedItemPath(ComboBox comboBox, string value)
        {
            comboBox.SetValue(SelectedItemPathProperty, value);
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if a property is attached to anything other than a ComboBox.
            var comboBox = (ComboBox)d;
            object source = comboBox.GetValue(DataContextSourceProperty);
            var itemsSourcePath = (string)comboBox.GetValue(ItemsSourcePathProperty);
            var selectedItemPath = (string)comboBox.GetValue(SelectedItemPathProperty);
            var converter = (IValueConverter)comboBox.GetValue(ItemConverterProperty);

            // Each call replaces the binding with a new one. Setting the source or a path back to
            // null leaves the last binding in place.
            if (source != null && itemsSourcePath != null)
                comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(itemsSourcePath) { Source = source });
            // The binding is TwoWay so that a user's choice writes back to the source path.
            if (source != null && selectedItemPath != null)
                comboBox.SetBinding(Selector.SelectedItemProperty, new Binding(selectedItemPath) { Source = source, Mode = BindingMode.TwoWay });
            // A template set by the user wins. Once built here, the template is not rebuilt, so a
            // later converter change has no effect.
            if (converter != null && comboBox.ItemTemplate == null)
            {
                var text = new FrameworkElementFactory(typeof(TextBlock));
                // A binding with no path takes the item itself, which the converter turns into
                // text.
                text.SetBinding(TextBlock.TextProperty, new Binding { Converter = converter });
                comboBox.ItemTemplate = new DataTemplate { VisualTree = text };
            }
        }
    }
}
