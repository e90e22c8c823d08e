/*
 * Offers Split/Trim in the global model when one or more transverse plate stiffeners, and nothing
 * else, are selected. It runs the global SplitScantlings command without passing it anything from
 * the context.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Service.Commands;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitOrTrimScantlingsCommand : ContextCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Split/Trim"; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      return context.IsGlobalModel && 
             (context.IsSingleTrvPlateStiffenerSelected || context.AreMultipleTrvPlateStiffenersSelected) &&
             context.AreOnlyTrvPlateStiffenersSelected;
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      // Enabled exactly when it is visible.
      return IsVisible(context);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      GlobalCommands.SplitScantlings.Execute(null, null);
    }
  }
}
