/*
 * Offers "Undo join" for compartments. Both availability and the action are delegated to the
 * global UndoJoinCompartments command, called with null parameter and target.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class UndoJoinCompartmentsCommand : CompartmentsCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Undo join"; }
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      return GlobalCommands.UndoJoinCompartments.CanExecute(null, null);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      GlobalCommands.UndoJoinCompartments.Execute(null, null);
    }
  }
}
