/*
 * Offers "Split at Segment" only when exactly two segments from different panels are selected.
 * Execute rechecks the panel condition and then splits the first selected segment at the second
 * one.
 */
using System.Linq;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitAtSegmentMultipleSegmentsCommand : MultipleGeometrySegmentsCommandBase
  {
    public override string DisplayTitle
    {
      get { return "Split at Segment"; }
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      return base.IsVisible(context) && context.SelectedSegments.Count == 2 &&
             AreTwoSegmentsFromDifferentPanelsSelected(context);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (AreTwoSegmentsFromDifferentPanelsSelected(context))
        context.SelectedSegments.ElementAt(0).SplitAtSegment(context.SelectedSegments.ElementAt(1), true);
    }
  }
}
