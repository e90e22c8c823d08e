/*
 * Offers "Undo map" for compartments. Both availability and the action are delegated to the global
 * UndoMapCompartments command, called with null parameter and target.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class UndoMapCompartmentCommand : CompartmentsCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Undo map"; }
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      return GlobalCommands.UndoMapCompartments.CanExecute(null, null);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      GlobalCommands.UndoMapCompartments.Execute(null, null);
    }
  }
}
