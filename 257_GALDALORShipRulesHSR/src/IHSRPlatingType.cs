/*
 * A settable-property contract for plating inputs, with no behaviour. Most of its flags and
 * selectors are typed int, so their meaning beyond the stored value is left to implementations.
 */
namespace GALDALOR.ShipRules.HSR
{
  public interface IHSRPlatingType
  {
    #region "Properties"
    int RelationOfShearstrakeAndSuperstructure { get; set; }
    double zPositionOfBreakOfSuperstructure { get; set; }
    int NumberOfDunnagesSupportingOneSteelCoil { get; set; }
    int NumberOfTiersOfSteelCoils { get; set; }
    double W { get; set; }
    double lS { get; set; }
    /// <summary>
    /// Is* members here are int, not bool, so any integer can be stored.
    /// </summary>
    int IsLoadedBySteelCoilsOnAWoodenSupport { get; set; }
    double ActualBreadthOfDunnage { get; set; }
    int SteelCoilLoadingCondition { get; set; }
    int IsPlateWithinOneSixthOfShipsBreadth { get; set; }
    int IsSteelCoilsLinedUpInOneTierWithAKeyCoil { get; set; }
    int IsBoundaryOfCompartmentsNotIntendedToCarryLiquids { get; set; }
    int IsBuiltupCorrugationBulkheadAndThicknessOfWebAndflangeAreDifferent { get; set; }
    int IsTestingCondition { get; set; }
    int WidthType { get; set; }
    double tNP { get; set; }
    double zPlPos { get; set; }
    int IsSteelCoilsLinedUpWithAKeyCoil { get; set; }
    double SteelCoilDiameter { get; set; }
    int IsSeparatingCargoHolds { get; set; }
    #endregion
  }
}
