/*
 * Gives MenuItem containers the application resource named contextMenuItemStyle and leaves every
 * other container to the base selector; a shared instance is exposed for reuse.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ContextMenuContainerStyleSelector : StyleSelector
    {
        public static readonly StyleSelector Instance = new ContextMenuContainerStyleSelector();

        public override Style SelectStyle(object item, DependencyObject container) {
            if (container is MenuItem) {
                return Application.Current.TryFindResource("contextMenuItemStyle") as Style;
            }

            return base.SelectStyle(item, container);
        }
    }
}
