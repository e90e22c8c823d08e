// Stand-in for the PropertyTools library (PropertyTools.Wpf.PropertyGrid): the property grid of the workbench's properties and
// results panels (032), built from the item and control factories of PropertyGridFactories.cs; its selected tab's id.
namespace PropertyTools.Wpf
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// One tab per tab that the item factory builds for the selected object, its groups one below the other, each property
    /// named beside the control that the control factory makes for it, bound to the object. SelectedTabId is the id of the
    /// tab shown: setting it shows the tab of that id, and choosing a tab sets it.
    /// </summary>
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, Rebuild));

        public static readonly DependencyProperty PropertyItemFactoryProperty = DependencyProperty.Register(
            "PropertyItemFactory", typeof(DefaultPropertyItemFactory), typeof(PropertyGrid), new PropertyMetadata(null, Rebuild));

        public static readonly DependencyProperty PropertyControlFactoryProperty = DependencyProperty.Register(
            "PropertyControlFactory", typeof(DefaultPropertyControlFactory), typeof(PropertyGrid), new PropertyMetadata(null, Rebuild));

        public static readonly DependencyProperty SelectedTabIdProperty = DependencyProperty.Register(
            "SelectedTabId", typeof(string), typeof(PropertyGrid), new PropertyMetadata(null, SelectTab));

        public object SelectedObject
        {
            get { return this.GetValue(SelectedObjectProperty); }
            set { this.SetValue(SelectedObjectProperty, value); }
        }

        public DefaultPropertyItemFactory PropertyItemFactory
        {
            get { return (DefaultPropertyItemFactory)this.GetValue(PropertyItemFactoryProperty); }
            set { this.SetValue(PropertyItemFactoryProperty, value); }
        }

        public DefaultPropertyControlFactory PropertyControlFactory
        {
            get { return (DefaultPropertyControlFactory)this.GetValue(PropertyControlFactoryProperty); }
            set { this.SetValue(PropertyControlFactoryProperty, value); }
        }

        public string SelectedTabId
        {
            get { return (string)this.GetValue(SelectedTabIdProperty); }
            set { this.SetValue(SelectedTabIdProperty, value); }
        }

        private static void SelectTab(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = ((PropertyGrid)d).Content as TabControl;
            var tab = tabControl?.Items.OfType<TabItem>().FirstOrDefault(t => e.NewValue != null && Equals(t.Tag, e.NewValue));
            if (tab != null)
            {
                tabControl.SelectedItem = tab;
            }
        }

        private static void Rebuild(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (PropertyGrid)d;
            var instance = grid.SelectedObject;
            var tabs = instance == null || grid.PropertyItemFactory == null || grid.PropertyControlFactory == null
                ? null : grid.PropertyItemFactory.CreateModel(instance, false, null);
            if (tabs == null)
            {
                grid.Content = null;
                return;
            }

            // The controls bind to the object's properties by name, so the object is their data context.
            var tabControl = new TabControl { DataContext = instance };
            foreach (var tab in tabs)
            {
                var groups = new StackPanel();
                foreach (var group in tab.Groups)
                {
                    var table = new Grid();
                    table.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });
                    table.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                    foreach (var item in group.Properties)
                    {
                        var label = new TextBlock { Text = item.DisplayName, ToolTip = item.Description, Margin = new Thickness(2) };
                        var control = grid.PropertyControlFactory.CreateControl(item, new PropertyControlFactoryOptions());
                        control.Margin = new Thickness(2);
                        table.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(label, table.RowDefinitions.Count - 1);
                        Grid.SetRow(control, table.RowDefinitions.Count - 1);
                        Grid.SetColumn(control, 1);
                        table.Children.Add(label);
                        table.Children.Add(control);
                    }

                    groups.Children.Add(new GroupBox { Header = group.Header, Content = table });
                }

                tabControl.Items.Add(new TabItem { Header = tab.Header, Tag = tab.Id, Content = new ScrollViewer { Content = groups } });
            }

            // The tab shown first is the tab of the id held, else the first; the tab shown, and each tab chosen after, gives
            // its id (as the current value, so that a binding of it stays).
            grid.Content = tabControl;
            tabControl.SelectedItem = tabControl.Items.OfType<TabItem>().FirstOrDefault(t => grid.SelectedTabId != null && Equals(t.Tag, grid.SelectedTabId))
                ?? tabControl.Items.OfType<TabItem>().FirstOrDefault();
            grid.SetCurrentValue(SelectedTabIdProperty, (tabControl.SelectedItem as TabItem)?.Tag);
            tabControl.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource == tabControl)
                {
                    grid.SetCurrentValue(SelectedTabIdProperty, (tabControl.SelectedItem as TabItem)?.Tag);
                }
            };
        }
    }
}
