/*
 * Adds a background-colour entry that is shown only when nothing is selected; both its enabled
 * state and its action defer to the shared global command, called with no parameter or target.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ChangeBackgroundColorCommand : ContextCommandBase
    {
        public override string DisplayTitle => "Change background colour";
        public override bool IsVisible(ContextMenuContext context)
        {
            return context.NothingSelected;
        }
        public override bool IsEnabled(ContextMenuContext context)
        {
            return GlobalCommands.ChangeBackgroundColor.CanExecute(null, null);
        }
        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            GlobalCommands.ChangeBackgroundColor.Execute(null, null);
        }
    }
}
