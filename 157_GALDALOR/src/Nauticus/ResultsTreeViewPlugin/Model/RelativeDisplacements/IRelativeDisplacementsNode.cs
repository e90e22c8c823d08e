/*
 * A node with a nullable use-in-calculations flag and a method that raises its change
 * notification.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements
{
  public interface IRelativeDisplacementsNode
  {
    bool? UseInCalculations { get; set; }
    void RaiseUseInCalculationsChanged();
  }
}
