/*
 * Context menu entry titled Delete that hands both its enabled state and its action to the global
 * DeleteCompartments command, passing null as the parameter and as the target.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DeleteCompartmentsCommand : CompartmentsCommandBase
    {
        public override string DisplayTitle
        {
            get { return "Delete"; }
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return GlobalCommands.DeleteCompartments.CanExecute(null, null);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.DeleteCompartments.Execute(null, null);
        }
    }
}
