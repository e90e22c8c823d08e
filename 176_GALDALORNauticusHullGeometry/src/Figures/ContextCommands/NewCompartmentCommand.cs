/*
 * Adds the "New" entry for compartments. Enablement and action both delegate to the global
 * CreateCompartments command with null arguments, and the menu context is not used.
 */
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using System.Windows;

    public class NewCompartmentCommand : CompartmentsCommandBase
    {
        public override string DisplayTitle => "New";

        public override bool IsEnabled(ContextMenuContext context)
        {
            return GlobalCommands.CreateCompartments.CanExecute(null, null);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.CreateCompartments.Execute(null, null);
        }
    }
}
