/*
 * Adds two extensions for WPF elements: one forces pending dispatcher work at render priority to
 * run, and one finds the nearest visual ancestor of a given type.
 */
using System.Windows;
using System.Windows.Threading;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public static class ExtensionMethods
    {
        private delegate void EmptyDelegate();

        private static void TheEmptyDelegate()
        {
        }

        public static void Refresh(this UIElement uiElement)
        {
            // Invokes an empty delegate synchronously at Render priority, so the call returns only
            // after queued dispatcher work at that priority or higher has been processed.
            uiElement.Dispatcher.Invoke(new EmptyDelegate(TheEmptyDelegate), DispatcherPriority.Render, null);
        }

        /// <summary>
        /// The nearest visual ancestor of type T, or null.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            // Starts from the parent, so the element itself is never returned even if it is a T.
            for (var parent = System.Windows.Media.VisualTreeHelper.GetParent(element); parent != null; parent = System.Windows.Media.VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found) return found;
            }
            return null;
        }
    }
}
