using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>Selects style of menu items in the application menu.</summary>
    public class MenuStyleSelector : StyleSelector
    {
        #region Properties

        /// <summary>Style of menu item.</summary>
        public Style MenuItemStyle { get; set; }

        /// <summary>Style of separator item.</summary>
        public Style SeparatorStyle { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.Style" /> based on custom logic.
        /// </summary>
        /// <param name="item">The content.</param>
        /// <param name="container">The element to which the style will be applied.</param>
        /// <returns>
        /// Returns an application-specific <see cref="System.Windows.Style" />.
        /// </returns>
        public override Style SelectStyle (object item, DependencyObject container)
        {
            // Must be checked before MenuItemViewModel because a separator is also a
            // MenuItemViewModel; swapping the checks would give separators the item style.
            if (item is MenuSeparatorViewModel)
            {
                return SeparatorStyle;
            }
            if (item is MenuItemViewModel)
            {
                return MenuItemStyle;
            }
            // Any other item falls back to the base selector.
            return base.SelectStyle (item, container);
        }

        #endregion Methods
    }

    /// <summary>Selects style of menu items in the application menu.</summary>
    public class ContextMenuContainerStyleSelector : StyleSelector
    {
        #region Fields

        /// <summary>The instance</summary>
        public static readonly StyleSelector Instance = new ContextMenuContainerStyleSelector ();

        #endregion Fields

        #region Method

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.Style" /> based on custom logic.
        /// </summary>
        /// <param name="item">The content.</param>
        /// <param name="container">The element to which the style will be applied.</param>
        /// <returns>
        /// Returns an application-specific <see cref="System.Windows.Style" />.
        /// </returns>
        public override Style SelectStyle (object item, DependencyObject container)
        {
            // The resource is looked up again on every call. A missing key or a resource that is
            // not a Style yields null, so the container keeps its default style.
            return container is MenuItem ? Application.Current.TryFindResource ("contextMenuItemStyle") as Style : base.SelectStyle (item, container);
        }

        #endregion Method
    }
}
