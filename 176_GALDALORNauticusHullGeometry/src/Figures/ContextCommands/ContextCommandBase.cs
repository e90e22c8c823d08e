/*
 * Base for context-menu commands. Subclasses supply a title, a visibility test, an enabled test
 * and an action, and the default BuildMenu turns these into a WPF MenuItem whose Click calls
 * Execute.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class ContextCommandBase : IContextCommand
    {
        public abstract string DisplayTitle { get; }
        public abstract bool IsVisible(ContextMenuContext context);
        public abstract bool IsEnabled(ContextMenuContext context);
        public abstract void Execute(ContextMenuContext context, RoutedEventArgs args);

        public virtual bool IsCheckable => false;

        /// <summary>
        /// Title, checkability and enabled state are read once, when the item is built. The click
        /// handler captures this context, so Execute receives the context the menu was built for.
        /// </summary>
        public virtual object BuildMenu(ContextMenuContext context)
        {
            var menuItem = new MenuItem
                {
                    Header = DisplayTitle,
                    IsCheckable = IsCheckable,
                    IsEnabled = IsEnabled(context)
                };
            menuItem.Click += (sender, args) => Execute(context, args);
            return menuItem;
        }

        protected static bool IsPartCalculationPart(GeometryPartConceptModel part)
        {
            return part is ICrossSectionCalculationPart;
        }
    }
}
