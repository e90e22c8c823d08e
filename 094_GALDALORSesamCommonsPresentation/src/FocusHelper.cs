using System;
using System.Windows;

namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    /// <summary> Provides helpers for giving keyboard focus to elements. </summary>
    public static class FocusHelper
    {
        /// <summary>
        /// Setting this attached property focuses its value, either immediately or once that
        /// element has loaded.
        /// </summary>
        public static readonly DependencyProperty FocusedElementProperty =
            DependencyProperty.RegisterAttached(
            "FocusedElement",
            typeof(UIElement),
            typeof(FocusHelper), 
            new FrameworkPropertyMetadata(null, OnFocusedElementChanged));

        /// <summary> Focus the specified UIElement. </summary>
        /// <param name="element">The element.</param>
        public static void Focus(UIElement element)
        {
            if (element == null)
            {
                return;
            }
            // Focus can fail while the element is not yet ready. One retry is queued at Background
            // priority, after pending layout and rendering work.
            if (!element.Focus())
            {
                element.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Background, 
                    new Action(() => element.Focus()));
            }
        }

        /// <summary> Gets the currently focused element. </summary>
        public static UIElement GetFocusedElement(UIElement element)
        {
            return (UIElement)element.GetValue(FocusedElementProperty);
        }

        /// <summary> Sets the currently focused element. </summary>
        public static void SetFocusedElement(UIElement element, UIElement value)
        {
            element.SetValue(FocusedElementProperty, value);
        }

        private static void FocusOnLoad(object sender, RoutedEventArgs e)
        {
            Focus(sender as UIElement);
        }

        private static void OnFocusedElementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement newElement = e.NewValue as UIElement;

            // Give focus immidiately if it's not a FrameworkElement or it's been loaded already.
            FrameworkElement newFw = e.NewValue as FrameworkElement;
            // Non-FrameworkElements have no Loaded event, so they are focused immediately, as are
            // elements that are already loaded.
            if ((newFw == null && newElement != null) ||
                (newFw != null && newFw.IsLoaded))
            {
                if (newElement != null)
                {
                    newElement.Focus();
                }
                if (newFw != null)
                {
                    // Removes any pending focus-on-load, so the element is not focused a second
                    // time later.
                    newFw.Loaded -= FocusOnLoad;
                }
            }
            else if (newFw != null && !newFw.IsLoaded)
            {
                // Focusing is deferred until the element's Loaded event.
                newFw.Loaded += FocusOnLoad;
            }
        }
    }
}
