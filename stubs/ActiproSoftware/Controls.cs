// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): the ribbon controls
// (buttons, tabs, groups, backstage), only the members callers use.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A ribbon button: a mouse click raises Click.</summary>
    public class Button : ButtonBase
    {
        public event System.EventHandler<ExecuteRoutedEventArgs> Click;

        /// <summary>Whether the button is drawn as the one to press.</summary>
        public bool IsHighlighted { get; set; }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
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

    /// <summary>A menu separator carrying a caption (Label).</summary>
    public class Separator : System.Windows.Controls.Separator
    {
        public string Label { get; set; }
    }

    public class Menu : ItemsControl
    {
    }

    public class Tab : ItemsControlBase
    {
        /// <summary>Whether the tab is the selected one of its ribbon.</summary>
        public bool IsSelected { get; set; }
    }

    public class Group : ItemsControlBase
    {
    }

    /// <summary>Tabs shown together, only while the group is active, in the group's color.</summary>
    public class ContextualTabGroup : ItemsControlBase
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ContextualTabGroup));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(ContextualTabGroup));
    }

    /// <summary>The application menu shown over the window.</summary>
    public class Backstage : ItemsControl
    {
        /// <summary>The tab shown.</summary>
        public object SelectedItem { get; set; }
    }

    public class BackstageTab : HeaderedContentControl
    {
        public static readonly DependencyProperty KeyTipAccessTextProperty = DependencyProperty.Register("KeyTipAccessText", typeof(string), typeof(BackstageTab));
    }
}
