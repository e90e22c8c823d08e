// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): the ribbon (shown by the plain template of
// Themes/Generic.xaml), its window, its commands and its custom strings, only the members callers use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>A window hosting a ribbon.</summary>
    public class RibbonWindow : Window
    {
        /// <summary>The application name shown in the title bar beside the title.</summary>
        public string ApplicationName { get; set; }

        /// <summary>The name of the open document, shown in the title bar before the application name.</summary>
        public string DocumentName
        {
            get { return documentName; }
            set
            {
                documentName = value;
                Title = string.IsNullOrEmpty(value) ? ApplicationName : value + " - " + ApplicationName;
            }
        }
        private string documentName;
    }

    /// <summary>
    /// The ribbon: its tabs, contextual tab groups, tab panel items, application menu and quick
    /// access toolbar. It shows a row with the application (File) button, the quick access toolbar items,
    /// a header for each active tab and the tab panel items; below it the open application menu, else the
    /// selected tab's groups. It is a focus scope, as WPF's toolbars and menus are: a routed command that its controls raise
    /// and nothing in it handles goes on from the window's focused element.
    /// </summary>
    [System.Windows.Markup.ContentProperty("Tabs")]
    public class Ribbon : Control
    {
        public static readonly DependencyProperty IsApplicationMenuOpenProperty = DependencyProperty.Register("IsApplicationMenuOpen", typeof(bool), typeof(Ribbon),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Ribbon)d).UpdateView()));

        private FrameworkElement applicationMenu;
        private Tab selectedTab;
        private bool isMinimized;
        private Panel tabRow;
        private ContentControl applicationButton;
        private ContentPresenter applicationMenuPresenter;
        private ContentPresenter selectedTabPresenter;

        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
            FocusManager.IsFocusScopeProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(true));
        }

        public Ribbon()
        {
            Tabs = new TabCollection();
            ContextualTabGroups = new ObservableCollection<ContextualTabGroup>();
            TabPanelItems = new ObservableCollection<object>();
            QuickAccessToolBarCommonItems = new ObservableCollection<object>();
            QuickAccessToolBarItems = new ObservableCollection<object>();
            Tabs.CollectionChanged += (sender, e) => UpdateView();
            TabPanelItems.CollectionChanged += (sender, e) => UpdateView();
            ContextualTabGroups.CollectionChanged += OnContextualTabGroupsChanged;
        }

        public TabCollection Tabs { get; }

        public ObservableCollection<ContextualTabGroup> ContextualTabGroups { get; private set; }

        public ObservableCollection<object> TabPanelItems { get; private set; }

        public ObservableCollection<object> QuickAccessToolBarCommonItems { get; private set; }

        public ObservableCollection<object> QuickAccessToolBarItems { get; private set; }

        /// <summary>The application menu (a logical child of the ribbon), opened by the application button.</summary>
        public FrameworkElement ApplicationMenu
        {
            get { return applicationMenu; }
            set
            {
                if (applicationMenu != null)
                    RemoveLogicalChild(applicationMenu);
                applicationMenu = value;
                if (value != null)
                    AddLogicalChild(value);
                UpdateView();
            }
        }

        /// <summary>The tab whose groups show; when it is none of the active tabs, the first visible one is selected.</summary>
        public Tab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (value == selectedTab)
                    return;
                Tab old = selectedTab;
                selectedTab = value;
                SelectedTabChanged?.Invoke(this, new PropertyChangedRoutedEventArgs<Tab>(old, value));
                UpdateView();
            }
        }

        /// <summary>Whether the application menu (the backstage) is open.</summary>
        public bool IsApplicationMenuOpen
        {
            get { return (bool)GetValue(IsApplicationMenuOpenProperty); }
            set { SetValue(IsApplicationMenuOpenProperty, value); }
        }

        /// <summary>The tabs that show: the ribbon's own, then those of the active contextual tab groups.</summary>
        public IEnumerable<Tab> ActiveTabs
        {
            get { return Tabs.Concat(ContextualTabGroups.Where(g => (bool)g.GetValue(ContextualTabGroup.IsActiveProperty)).SelectMany(g => g.Items.OfType<Tab>())); }
        }

        /// <summary>Raised when another tab is selected.</summary>
        public event EventHandler<PropertyChangedRoutedEventArgs<Tab>> SelectedTabChanged;

        /// <summary>Whether only the tab row shows, the groups being hidden.</summary>
        public bool IsMinimized
        {
            get { return isMinimized; }
            set
            {
                isMinimized = value;
                UpdateView();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            tabRow = GetTemplateChild("PART_TabRow") as Panel;
            applicationButton = GetTemplateChild("PART_ApplicationButton") as ContentControl;
            if (applicationButton != null)
                applicationButton.Content = ActiproSoftware.Products.Ribbon.SR.GetString(ActiproSoftware.Products.Ribbon.SRName.ApplicationButtonLabel, "File");
            applicationMenuPresenter = GetTemplateChild("PART_ApplicationMenu") as ContentPresenter;
            selectedTabPresenter = GetTemplateChild("PART_SelectedTab") as ContentPresenter;
            UpdateView();
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get { return (applicationMenu == null ? new object[0] : new object[] { applicationMenu }).GetEnumerator(); }
        }

        /// <summary>The tabs of a contextual group show while it is active.</summary>
        private void OnContextualTabGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isActive = DependencyPropertyDescriptor.FromProperty(ContextualTabGroup.IsActiveProperty, typeof(ContextualTabGroup));
            foreach (ContextualTabGroup group in e.NewItems ?? new ContextualTabGroup[0])
            {
                isActive.AddValueChanged(group, (s, args) => UpdateView());
                ((INotifyCollectionChanged)group.Items).CollectionChanged += (s, args) => UpdateView();
            }
            UpdateView();
        }

        /// <summary>Rebuilds the tab row and shows the open application menu, else the selected tab unless minimized.</summary>
        private void UpdateView()
        {
            if (tabRow == null)
                return;
            List<Tab> tabs = ActiveTabs.ToList();
            if (selectedTab == null || !tabs.Contains(selectedTab) || selectedTab.Visibility != Visibility.Visible)
            {
                Tab first = tabs.FirstOrDefault(t => t.Visibility == Visibility.Visible);
                if (first != selectedTab)
                {
                    SelectedTab = first;
                    return;
                }
            }
            applicationButton.Visibility = applicationMenu == null ? Visibility.Collapsed : Visibility.Visible;
            tabRow.Children.Clear();
            foreach (Tab tab in tabs)
            {
                tab.IsSelected = tab == selectedTab;
                var header = new System.Windows.Controls.Primitives.ToggleButton { IsChecked = tab.IsSelected, Padding = new Thickness(8, 2, 8, 2) };
                header.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("Label") { Source = tab });
                header.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Source = tab });
                header.Click += (sender, e) =>
                {
                    IsApplicationMenuOpen = false;
                    SelectedTab = tab;
                    UpdateView();
                };
                tabRow.Children.Add(header);
            }
            foreach (UIElement item in TabPanelItems.OfType<UIElement>())
                tabRow.Children.Add(item);
            applicationMenuPresenter.Content = IsApplicationMenuOpen ? applicationMenu : null;
            selectedTabPresenter.Content = IsApplicationMenuOpen || isMinimized ? null : selectedTab;
        }

        public bool IsQuickAccessToolBarCustomizeButtonVisible { get; set; }

        public bool IsQuickAccessToolBarCustomizationEnabled { get; set; }

        /// <summary>The ids of the quick access toolbar items, one a line.</summary>
        public string SerializeQuickAccessToolBarItems()
        {
            return string.Join(Environment.NewLine, QuickAccessToolBarItems.OfType<ControlBase>().Select(c => c.Id));
        }

        /// <summary>Fills the quick access toolbar with clones of the common items named in the text.</summary>
        public void DeserializeQuickAccessToolBarItems(string text)
        {
            QuickAccessToolBarItems.Clear();
            foreach (string id in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ControlBase item = QuickAccessToolBarCommonItems.OfType<ControlBase>().FirstOrDefault(c => c.Id == id);
                if (item != null)
                    QuickAccessToolBarItems.Add(UI.CloneService.CreateClone(item));
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>The tabs of a ribbon, also found by label.</summary>
    public class TabCollection : ObservableCollection<Tab>
    {
        /// <summary>The first tab with the label, or null.</summary>
        public Tab this[string label]
        {
            get { return this.FirstOrDefault(t => t.Label == label); }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>Copies ribbon controls, since one element can have only one parent.</summary>
    public static class CloneService
    {
        /// <summary>A copy of the element with its locally set properties and bindings.</summary>
        public static object CreateClone(DependencyObject element)
        {
            var clone = (DependencyObject)Activator.CreateInstance(element.GetType());
            LocalValueEnumerator values = element.GetLocalValueEnumerator();
            while (values.MoveNext())
            {
                LocalValueEntry entry = values.Current;
                if (entry.Property.ReadOnly)
                    continue;
                var expression = entry.Value as System.Windows.Data.BindingExpressionBase;
                if (expression != null)
                    System.Windows.Data.BindingOperations.SetBinding(clone, entry.Property, expression.ParentBindingBase);
                else
                    clone.SetValue(entry.Property, entry.Value);
            }
            return clone;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>A routed command of the ribbon.</summary>
    public class RibbonCommand : RoutedCommand
    {
    }

    /// <summary>A command parameter through which a handler reports whether a toggle control is checked.</summary>
    public interface ICheckableCommandParameter
    {
        bool Handled { get; set; }

        bool? IsChecked { get; set; }
    }

    /// <summary>Parameter through which a command handler reports whether a toggle control is checked.</summary>
    public class CheckableCommandParameter
    {
        public object Tag { get; set; }

        public bool Handled { get; set; }

        public bool? IsChecked { get; set; }
    }
}

namespace ActiproSoftware.Products.Ribbon
{
    /// <summary>Names of the ribbon's own texts.</summary>
    public enum SRName
    {
        ApplicationButtonLabel, ApplicationButtonScreenTipHeader, ColorPickerGalleryItemShadeDarkerToolTip,
        ColorPickerGalleryItemShadeLighterToolTip, CustomizeMenuItemAddToQatText, CustomizeMenuItemCustomizeQatText,
        CustomizeMenuItemMinimizeRibbonText, CustomizeMenuItemMoreCommandsText, CustomizeMenuItemRemoveFromQatText,
        CustomizeMenuItemShowAboveRibbonText, CustomizeMenuItemShowBelowRibbonText, CustomizeMenuItemShowQatAboveRibbonText,
        CustomizeMenuItemShowQatBelowRibbonText, CustomizeQatApplicationMenuText, CustomizeQatMenuHeaderText,
        CustomizeQatSeparatorText, CustomizeQatTabText, PopupGalleryFilterAllText, QuickAccessToolBarCustomizeButtonToolTip,
        QuickAccessToolBarOverflowButtonToolTip, RecentDocumentListHeaderText, RecentDocumentPinButtonPinAutomationName,
        RecentDocumentPinButtonPinToolTip, RecentDocumentPinButtonUnpinAutomationName, RecentDocumentPinButtonUnpinToolTip,
        RibbonWindowTitleBarButtonCloseToolTip, RibbonWindowTitleBarButtonMaximizeToolTip, RibbonWindowTitleBarButtonMinimizeToolTip,
        RibbonWindowTitleBarButtonRestoreToolTip, ScreenTipPressF1ForMoreHelpText, ScreenTipToggleMinimizationDownDescription,
        ScreenTipToggleMinimizationDownHeader, ScreenTipToggleMinimizationUpDescription, ScreenTipToggleMinimizationUpHeader
    }

    /// <summary>The ribbon's texts; custom strings replace the built-in ones by name.</summary>
    public static class SR
    {
        private static readonly Dictionary<string, string> customStrings = new Dictionary<string, string>();

        public static void SetCustomString(string name, string value)
        {
            customStrings[name] = value;
        }

        /// <summary>The custom string of the name, else the built-in text.</summary>
        public static string GetString(SRName name, string builtIn)
        {
            string value;
            return customStrings.TryGetValue(name.ToString(), out value) ? value : builtIn;
        }
    }
}

namespace ActiproSoftware.Windows.Extensions
{
    /// <summary>Removal of the matching items of a list, addition of several items.</summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                collection.Add(item);
        }

        public static void InsertRange<T>(this IList<T> list, int index, IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                list.Insert(index++, item);
        }

        public static int RemoveAll<T>(this IList<T> list, Func<T, bool> predicate)
        {
            List<T> matches = list.Where(predicate).ToList();
            foreach (T item in matches)
                list.Remove(item);
            return matches.Count;
        }

        /// <summary>Removes the ribbon containers (tabs, groups) of an item collection that match.</summary>
        public static int RemoveAll(this ItemCollection items, Func<ItemsControlBase, bool> predicate)
        {
            List<ItemsControlBase> matches = items.OfType<ItemsControlBase>().Where(predicate).ToList();
            foreach (ItemsControlBase item in matches)
                items.Remove(item);
            return matches.Count;
        }
    }
}
