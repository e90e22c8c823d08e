// Stand-in for ActiproSoftware's WPF Ribbon and Shared library (not served by a registry): the ribbon text box,
// split button and color gallery, the animated progress bar, the popup button and the theme asset keys, only the members callers use.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Controls")]

namespace ActiproSoftware.Windows
{
    /// <summary>Routed event data that a handler can cancel.</summary>
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>A plain WPF progress bar.</summary>
    public class AnimatedProgressBar : System.Windows.Controls.ProgressBar
    {
    }

    /// <summary>A shared-library button showing its PopupContent when pressed.</summary>
    public class PopupButton : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton));

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
    }
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>Resource keys of the theme assets; a host without the themes finds no resource under them.</summary>
    public static class AssetResourceKeys
    {
        public static readonly ComponentResourceKey DocumentTextForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentTextForegroundNormalBrushKey");
        public static readonly ComponentResourceKey PrimaryAccentBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "PrimaryAccentBackgroundLowestBrushKey");
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Data of a ribbon control's execute (click) event.</summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>A ribbon text box: the plain WPF text box.</summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
        /// <summary>The caption shown with the box.</summary>
        public string Label { get; set; }
    }

    /// <summary>
    /// A button whose main part (a left click) raises Click and runs the Command, and whose popup part (a right
    /// click) shows the menu in PopupContent below it after PopupOpening, which can cancel.
    /// </summary>
    [ContentProperty("PopupContent")]
    public class SplitButton : ButtonBase
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(SplitButton));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(SplitButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public event EventHandler<ExecuteRoutedEventArgs> Click;

        public event EventHandler<CancelRoutedEventArgs> PopupOpening;

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>Whether the popup shows.</summary>
        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public Size ImageSourceSmallSize { get; set; }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
            ExecuteCommand();
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            var args = new CancelRoutedEventArgs();
            PopupOpening?.Invoke(this, args);
            IsPopupOpen = !args.Cancel;
        }
    }

    /// <summary>A gallery of color brushes; picking one selects it and raises Click.</summary>
    public class ColorPickerGallery : System.Windows.Controls.Primitives.Selector
    {
        public event EventHandler<ExecuteRoutedEventArgs> Click;

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
        }
    }
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>
    /// The current theme by name, or automatic themes chosen from the system settings (light,
    /// dark or high contrast); the stand-in restyles nothing.
    /// </summary>
    public static class ThemeManager
    {
        private static string lightTheme, darkTheme, highContrastTheme, currentTheme;
        private static int updateLevel;

        public static bool HasAutomaticThemes
        {
            get { return lightTheme != null; }
        }

        public static string CurrentTheme
        {
            get
            {
                if (HasAutomaticThemes)
                    return System.Windows.SystemParameters.HighContrast ? highContrastTheme : lightTheme;
                return currentTheme ?? "MetroLight";
            }
            set
            {
                currentTheme = value;
                CurrentThemeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>Raised when CurrentTheme is set.</summary>
        public static event EventHandler CurrentThemeChanged;

        public static void RegisterAutomaticThemes(string lightThemeName, string darkThemeName, string highContrastThemeName)
        {
            lightTheme = lightThemeName;
            darkTheme = darkThemeName;
            highContrastTheme = highContrastThemeName;
        }

        public static void UnregisterAutomaticThemes()
        {
            lightTheme = darkTheme = highContrastTheme = null;
        }

        /// <summary>Whether controls take the operating system's native look where the theme allows it.</summary>
        public static bool AreNativeThemesEnabled { get; set; }

        /// <summary>The catalogs registered, in order; their themes are the ones that can be chosen.</summary>
        public static System.Collections.Generic.List<ThemeCatalog> ThemeCatalogs { get; } = new System.Collections.Generic.List<ThemeCatalog>();

        public static void RegisterThemeCatalog(ThemeCatalog catalog)
        {
            ThemeCatalogs.Add(catalog);
        }

        public static void BeginUpdate()
        {
            updateLevel++;
        }

        public static void EndUpdate()
        {
            updateLevel--;
        }
    }
}
