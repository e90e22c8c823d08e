/*
 * Chooses a menu item container style by view model type, falling back to the base selector for
 * other items.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class MenuStyleSelector : StyleSelector
    {
        public Style MenuItemStyle
        {
            get;
            set;
        }

        public Style SeparatorStyle
        {
            get;
            set;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Separators are tested first because MenuSeparatorViewModel derives from
            // MenuItemViewModel and would otherwise get MenuItemStyle.
            if (item is MenuSeparatorViewModel)
                return SeparatorStyle;

            if (item is MenuItemViewModel)
                return MenuItemStyle;

            return base.SelectStyle(item, container);
        }
    }
}
