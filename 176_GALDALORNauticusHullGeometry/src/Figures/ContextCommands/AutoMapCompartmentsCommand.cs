/*
 * Adds an "Edit" compartments entry that passes both the enabled check and execution straight to
 * the global AutoMapCompartments command, with null arguments.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class AutoMapCompartmentsCommand : CompartmentsCommandBase
    {
        public override string DisplayTitle => "Edit";

        public override bool IsEnabled(ContextMenuContext context)
        {
            return GlobalCommands.AutoMapCompartments.CanExecute(null, null);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.AutoMapCompartments.Execute(null, null);
        }
    }
}
