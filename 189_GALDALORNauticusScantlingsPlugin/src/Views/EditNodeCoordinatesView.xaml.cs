/*
 * Code-behind for the node coordinate editor. Besides initialising its markup, it holds a generic
 * search of the visual tree for descendants of a given type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for EditNodeCoordinatesView.xaml
    /// </summary>
    public partial class EditNodeCoordinatesView
    {
        public EditNodeCoordinatesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks the tree depth-first and lazily, yielding each matching child before its own
        /// descendants. A null root gives an empty sequence, and the root itself is never yielded.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T t)
                    {
                        yield return t;
                    }

                    foreach (var childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
