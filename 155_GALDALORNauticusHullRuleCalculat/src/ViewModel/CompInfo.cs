/*
 * Holds a component's identifiers and millimetre span, and tests whether a position lies within
 * that span, ends included.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
  public class CompInfo
  {
    public string OID { get; set; }
    public string Name { get; set; }
    public string NameAndFrame { get; set; }

    public double ToMM { get; set; }
    public double FromMM { get; set; }

    internal bool IsInside(object xposMM)
    {
      if (xposMM is double)
      {
        double xposMmD = (double)xposMM;
        return (xposMmD >= FromMM) && (xposMmD <= ToMM);
      }
      // Any position that is not a boxed double, null included, counts as inside.
      return true;
    }
  }
}
