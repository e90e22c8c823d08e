/*
 * Adds the "Map" entry for compartments. Enablement and action delegate to the global
 * MapCompartments command with null arguments, and the menu context is ignored.
 */
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using System.Windows;

    public class SelectCompartmentCommand : CompartmentsCommandBase
    {
        public override string DisplayTitle => "Map";

        public override bool IsEnabled(ContextMenuContext context)
        {
            return GlobalCommands.MapCompartments.CanExecute(null, null);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.MapCompartments.Execute(null, null);
        }
    }
}
