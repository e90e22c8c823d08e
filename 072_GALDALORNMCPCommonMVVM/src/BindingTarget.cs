/*
 * Pairs a dependency property with the framework element that owns it, both assigned only in the
 * constructor.
 */
using System.Windows;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class BindingTarget
    {
        public BindingTarget(DependencyProperty boundProperty, FrameworkElement boundElement)
        {
            BoundProperty = boundProperty;
            BoundElement = boundElement;
        }

        public DependencyProperty BoundProperty { get; private set; }
        public FrameworkElement BoundElement { get; private set; }
    }
}
