/*
 * A settable-property contract for stiffener inputs, with no behaviour. Its int selectors and Is*
 * flags hold any integer, so their meaning is left to implementations.
 */
namespace GALDALOR.ShipRules.HSR
{
  public interface IHSRStiffenerType
  {
    #region "Properties"
    double Psr1 { get; set; }
    double Psr2 { get; set; }
    double Psr3 { get; set; }
    double span_strut { get; set; }
    double l_strut { get; set; }
    double Aasr { get; set; }
    int UpperEndConnection { get; set; }
    int SectionModulusType { get; set; }
    double d_0 { get; set; }
    double d_H { get; set; }
    int StiffenerClamping { get; set; }
    /// <summary>
    /// Unlike most count-like members elsewhere, NumberOf... members here are typed double, so they
    /// can hold fractional values.
    /// </summary>
    double NumberOfFramesFromTheBulkheadToTheFrameInQuestion { get; set; }
    int IsAFrameLocatedImmediatlyAbaftTheCollisionBulkhead { get; set; }
    int SupportingBracket { get; set; }
    double SpacingOfTransverseSupportingWebs { get; set; }
    double NumberOfSupportingLongitudinalStiffeners { get; set; }
    int IsStiffenerInDoubleBottomOrDoubleSideSpace { get; set; }
    int ShapeOfEndOfStiffener { get; set; }
    double bmarked { get; set; }
    double hs { get; set; }
    double l1 { get; set; }
    double l2 { get; set; }
    double As0 { get; set; }
    double Aw1 { get; set; }
    double Aw2 { get; set; }
    double theta { get; set; }
    double WebConnectionCollarPlating { get; set; }
    double l_sw { get; set; }
    double tW { get; set; }
    double Ss { get; set; }
    double klgi { get; set; }
    double kbkt { get; set; }
    double wi { get; set; }
    int IsStiffenerSingleSpan { get; set; }
    int IsBulkhead { get; set; }
    double LengthBetweenSupports { get; set; }
    #endregion
  }
}
