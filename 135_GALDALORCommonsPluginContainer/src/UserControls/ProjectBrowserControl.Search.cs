using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    public partial class ProjectBrowserControl
    {
        /// <summary>
        /// The element itself or its nearest visual ancestor of type T (a text run, which has no
        /// visual parent, goes up through its logical parent), or null.
        /// </summary>
        private static T VisualUpwardSearch<T>(DependencyObject source) where T : DependencyObject
        {
            while (source != null && !(source is T))
            {
                source = source is Visual || source is Visual3D ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            }
            return source as T;
        }
    }
}
