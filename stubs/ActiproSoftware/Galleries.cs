// Stand-in for ActiproSoftware's WPF Ribbon and Shared library (not served by a registry): the popup gallery
// (a selector telling its new selection), the animated expander and the resizable content control, only the
// members callers use.
using System.Windows;

namespace ActiproSoftware.Windows
{
    /// <summary>Routed event data of a changed object property: the old and the new value.</summary>
    public class ObjectPropertyChangedRoutedEventArgs : RoutedEventArgs
    {
        public ObjectPropertyChangedRoutedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>A WPF expander.</summary>
    public class AnimatedExpander : System.Windows.Controls.Expander
    {
    }

    /// <summary>A content control the user can resize; here a plain content control.</summary>
    public class ResizableContentControl : System.Windows.Controls.ContentControl
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A gallery of items; SelectedItemChanged tells a new selection.</summary>
    public class PopupGallery : System.Windows.Controls.Primitives.Selector
    {
        public event System.EventHandler<ObjectPropertyChangedRoutedEventArgs> SelectedItemChanged;

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedItemChanged?.Invoke(this, new ObjectPropertyChangedRoutedEventArgs(e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null, SelectedItem));
        }
    }
}
