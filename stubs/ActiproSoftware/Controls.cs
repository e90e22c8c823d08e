// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): the ribbon controls
// (buttons, tabs, groups, backstage), shown by the plain templates of Themes/Generic.xaml, only the members callers use.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon button: a mouse click raises Click and runs the Command. A button that is an entry of a
    /// backstage closes the application menu, one in a popup closes the popup.
    /// </summary>
    public class Button : ButtonBase
    {
        public event System.EventHandler<ExecuteRoutedEventArgs> Click;

        /// <summary>Whether the button is drawn as the one to press.</summary>
        public bool IsHighlighted { get; set; }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
            ExecuteCommand();
            if (ItemsControl.ItemsControlFromItemContainer(this) is Backstage)
            {
                Ribbon ribbon = Ancestor<Ribbon>(this);
                if (ribbon != null)
                    ribbon.IsApplicationMenuOpen = false;
                return;
            }
            var popup = Ancestor<System.Windows.Controls.Primitives.Popup>(this);
            if (popup != null)
                popup.SetCurrentValue(System.Windows.Controls.Primitives.Popup.IsOpenProperty, false);
        }

        /// <summary>The nearest element of the type among the logical parents, else the visual ones.</summary>
        private static T Ancestor<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = LogicalTreeHelper.GetParent(element) ?? VisualTreeHelper.GetParent(element);
            return (T)element;
        }
    }

    /// <summary>Button that minimizes or restores the ribbon.</summary>
    public class ToggleMinimizationButton : ButtonBase
    {
    }

    /// <summary>Button showing its PopupContent when pressed.</summary>
    public class PopupButton : PopupButtonBase
    {
    }

    /// <summary>The size a ribbon control takes in its group.</summary>
    public enum VariantSize
    {
        Collapsed,
        Small,
        Medium,
        Large
    }

    /// <summary>The application menu of a ribbon.</summary>
    public class ApplicationMenu : ItemsControl
    {
    }

    /// <summary>A ribbon combo box with a screen tip.</summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public object ScreenTipHeader { get; set; }

        public object ScreenTipDescription { get; set; }

        /// <summary>The caption shown with the box.</summary>
        public string Label { get; set; }
    }

    /// <summary>A menu separator carrying a caption (Label), shown above its line.</summary>
    public class Separator : System.Windows.Controls.Separator
    {
        static Separator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Separator), new FrameworkPropertyMetadata(typeof(Separator)));
        }

        public string Label { get; set; }
    }

    public class Menu : ItemsControl
    {
    }

    /// <summary>A ribbon tab: its groups side by side (scrolled sideways where wider than the ribbon), shown by the ribbon
    /// while the tab is selected.</summary>
    public class Tab : ItemsControlBase
    {
        static Tab()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Tab), new FrameworkPropertyMetadata(typeof(Tab)));
        }

        /// <summary>Whether the tab is the selected one of its ribbon.</summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>A ribbon group: its controls in columns above its label.</summary>
    public class Group : ItemsControlBase
    {
        static Group()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(typeof(Group)));
        }
    }

    /// <summary>Tabs shown together, only while the group is active, in the group's color.</summary>
    public class ContextualTabGroup : ItemsControlBase
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ContextualTabGroup));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(ContextualTabGroup));
    }

    /// <summary>
    /// The application menu shown over the window: its entries (tab headers and buttons) in a column, beside
    /// them the content of the selected tab (when none is, the first visible and enabled one once shown).
    /// </summary>
    public class Backstage : ItemsControl
    {
        private object selectedItem;
        private ContentPresenter selectedContent;

        static Backstage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(typeof(Backstage)));
        }

        public Backstage()
        {
            Loaded += (sender, e) =>
            {
                var tab = selectedItem as BackstageTab;
                if (tab == null || tab.Visibility != Visibility.Visible)
                    SelectedItem = Items.OfType<BackstageTab>().FirstOrDefault(t => t.Visibility == Visibility.Visible && t.IsEnabled) ?? selectedItem;
            };
        }

        /// <summary>The tab shown.</summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                ShowSelectedContent();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            selectedContent = GetTemplateChild("PART_SelectedContent") as ContentPresenter;
            ShowSelectedContent();
        }

        private void ShowSelectedContent()
        {
            if (selectedContent == null)
                return;
            var tab = selectedItem as BackstageTab;
            if (tab == null)
                selectedContent.Content = null;
            else
                selectedContent.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("Content") { Source = tab });
        }
    }

    /// <summary>A tab of the backstage: its header, a click on which shows its content in the backstage.</summary>
    public class BackstageTab : HeaderedContentControl
    {
        public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.Register("KeyTipAccessText", typeof(string), typeof(BackstageTab));

        static BackstageTab()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BackstageTab), new FrameworkPropertyMetadata(typeof(BackstageTab)));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var backstage = ItemsControl.ItemsControlFromItemContainer(this) as Backstage;
            if (backstage != null)
                backstage.SelectedItem = this;
        }
    }
}
