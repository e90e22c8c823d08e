/*
 * Declares two context menu contracts. The first reports a title, decides visibility and enabled
 * state, and builds a menu object from a ContextMenuContext. The second returns a list of removed
 * objects.
 */
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public interface IContextCommand
    {
        string DisplayTitle { get; }
        bool IsVisible(ContextMenuContext context);
        bool IsEnabled(ContextMenuContext context);
        object BuildMenu(ContextMenuContext context);
    }

    public interface IDeleteMultipleObjects
    {
        System.Collections.Generic.List<object> Remove(ContextMenuContext context);
    }
}
