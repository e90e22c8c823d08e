/*
 * Abstract panel command base whose DisplayTitle returns null unless a subclass overrides it.
 */
using System.Windows;
using GALDALOR.Nauticus.CrossSection.Plugin;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public abstract class SplitAtSinglePanelCommand : SinglePanelCommandBase
  {
    public override string DisplayTitle { get; }
  }
}
