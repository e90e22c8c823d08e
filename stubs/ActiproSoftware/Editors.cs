// Stand-in for ActiproSoftware's WPF Ribbon and Shared library (not served by a registry): the ribbon text box,
// split button and color gallery, the animated progress bar and the theme asset keys, only the members callers use.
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
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>Resource keys of the theme assets; a host without the themes finds no resource under them.</summary>
    public static class AssetResourceKeys
    {
        public static readonly ComponentResourceKey DocumentTextForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "DocumentTextForegroundNormalBrushKey");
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
    }

    /// <summary>A button whose main part raises Click and whose popup part shows the menu in PopupContent.</summary>
    [ContentProperty("PopupContent")]
    public class SplitButton : ButtonBase
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(SplitButton));

        public event EventHandler<ExecuteRoutedEventArgs> Click;

        public event EventHandler<CancelRoutedEventArgs> PopupOpening;

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public ImageSource ImageSourceSmall
        {
            get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
        }

        public Size ImageSourceSmallSize { get; set; }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, new ExecuteRoutedEventArgs());
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            PopupOpening?.Invoke(this, new CancelRoutedEventArgs());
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
