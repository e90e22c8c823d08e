/*
 * Immutable pair of doubles; GenerateColumns gives properties of this type a two-value template
 * column.
 */
namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
   public struct TwoValues
   {
      public double Item1 { get; }
      public double Item2 { get; }
      public TwoValues(double item1, double item2)
      {
         Item1 = item1;
         Item2 = item2;
      }
   }
}
