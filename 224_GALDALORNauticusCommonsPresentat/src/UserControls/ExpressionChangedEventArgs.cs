/*
 * Carries only the routed event identity; both parameter editors raise it when their Expression
 * changes.
 */
using System.Windows;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class ExpressionChangedEventArgs : RoutedEventArgs
    {
        public ExpressionChangedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }
    }
}
