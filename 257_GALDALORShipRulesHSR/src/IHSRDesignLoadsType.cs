/*
 * A contract for a large set of settable inputs to design-load rules. It has no behaviour, so it
 * checks no ranges and keeps no relations between values; implementations store whatever callers
 * assign. Most flags are typed int, and a later group is typed bool. Properties carrying the
 * _HatchCoverRules suffix form their own group.
 */
namespace GALDALOR.ShipRules.HSR
{
  public interface IHSRDesignLoadsType
  {
    #region "Properties"
    /// <summary>
    /// Int-typed selectors and Is* flags accept any int, so an implementation and its callers must
    /// agree on what each value means. Nothing here limits them to 0 and 1.
    /// </summary>
    int CompStru { get; set; }
    double zml { get; set; }
    double zFD { get; set; }
    double zTLH { get; set; }
    int IsForemostTransverseCorrugatedBulkhead { get; set; }
    double Deadweight { get; set; }
    double BulkCargoDensityLimit { get; set; }
    int ShearDirection { get; set; }
    int IsPrescriptiveRuleRequirements { get; set; }
    int IsScantlingOfBulkhead { get; set; }
    int IsDesignLoadingCondition { get; set; }
    int IsDoubleBottom { get; set; }
    double StaticPressureOfDistributedLoadCarriedOnExposedDeck { get; set; }
    /// <summary>
    /// b1 and B1 are two separate properties, because C# names are case-sensitive. An
    /// implementation must back them with separate storage.
    /// </summary>
    double b1 { get; set; }
    double B1 { get; set; }
    int SuperstructureAndDeckHouse { get; set; }
    double mU { get; set; }
    int IsUnitLoad { get; set; }
    int IsDistributedLoad { get; set; }
    int TierNo { get; set; }
    int IsPreliminaryDesignStage { get; set; }
    int IsExposedPartOfMachineryCasing { get; set; }
    double hLS { get; set; }
    int PlateOrStiffener { get; set; }
    int IsClassNotationNoMp { get; set; }
    double hVIBPtoUBP { get; set; }
    double Ti { get; set; }
    double Thb { get; set; }
    double Vha { get; set; }
    double Vhf { get; set; }
    int IsSectionScantlings { get; set; }
    double Vh { get; set; }
    double Vhc { get; set; }
    int SingleOrAdjacentHolds { get; set; }
    double Mha { get; set; }
    double Mhf { get; set; }
    double Mhda { get; set; }
    double Mhdf { get; set; }
    double MhdAdj { get; set; }
    double Vhca { get; set; }
    double Vhcf { get; set; }
    double ldb { get; set; }
    double Bdb { get; set; }
    double DistanceBetweenCentres { get; set; }
    double BreadthOfPartSupportedByStringer { get; set; }
    /// <summary>
    /// These come as x, y and z triples sharing a suffix (_db, _ds, and later _DistributedLoad).
    /// Each triple is set as three independent properties, with no combined setter.
    /// </summary>
    double xC_db { get; set; }
    double yC_db { get; set; }
    double zC_db { get; set; }
    double xC_ds { get; set; }
    double yC_ds { get; set; }
    double zC_ds { get; set; }
    double dist_AP { get; set; }
    double yl { get; set; }
    double zl { get; set; }
    double DepthOfGirdersOrStringerAtPointOfConsideration { get; set; }
    double d0 { get; set; }
    double d1 { get; set; }
    int IsGirderOrStringerProvidedWithAnUnreinforcedOpening { get; set; }
    double S1 { get; set; }
    int CentreOrSideGirder { get; set; }
    double MajorDiameterOfTheOpenings { get; set; }
    double hds { get; set; }
    double lds { get; set; }
    double xCg_DistributedLoad { get; set; }
    double yCg_DistributedLoad { get; set; }
    double zCg_DistributedLoad { get; set; }
    int IsInCargoArea { get; set; }
    int IsSimplySupportedOnOneOrBothEnds { get; set; }
    /// <summary>
    /// From here on, members ending in _HatchCoverRules form the hatch-cover group, mixed with a
    /// few unsuffixed members such as bf_l, tf_u, h and tw.
    /// </summary>
    double shortSideOfElementaryPlate_HatchCoverRules { get; set; }
    double shortSideOfPlatePanel_HatchCoverRules { get; set; }
    double longSideOfPlatePanel_HatchCoverRules { get; set; }
    double compressiveStressRatio_HatchCoverRules { get; set; }
    double netThicknessOfHatchCoverTopPlating_HatchCoverRules { get; set; }
    double normalstressInPSMAttachedPlating_HatchCoverRules { get; set; }
    int IsBracketFittedAtBothEnds_HatchCoverRules { get; set; }
    double minimumBracketsArmLength_HatchCoverRules { get; set; }
    double bracketsGrossSpan_HatchCoverRules { get; set; }
    double netThicknessOfAttachedPlating_HatchCoverRules { get; set; }
    double compressiveStressInFacePlate_HatchCoverRules { get; set; }
    double halfDistanceToAttachedPSM_Side1_HatchCoverRules { get; set; }
    double halfDistanceToAttachedPSM_Side2_HatchCoverRules { get; set; }
    double greaterDimensionOfWebPanelOfPSM_HatchCoverRules { get; set; }
    double smallerDimensionOfWebPanelOfPSM_HatchCoverRules { get; set; }
    int IsCargoBallastHold_HatchCoverRules { get; set; }
    int supportType_HatchCoverRules { get; set; }
    double bf_l { get; set; }
    double bf_u { get; set; }
    double tf_l { get; set; }
    double tf_u { get; set; }
    double h { get; set; }
    double tw { get; set; }
    int hatchCoverType_HatchCoverRules { get; set; }
    int isAttachedPlatingOfPSM_HatchCoverRules { get; set; }
    double zDistanceFH { get; set; }
    int superstructureType { get; set; }
    /// <summary>
    /// stiffeningType_HatchCoverRules is the only string member of this interface, so it can also
    /// hold null.
    /// </summary>
    string stiffeningType_HatchCoverRules { get; set; }
    int IsMaximumNormalStressDueToPSMInput_HatchCoverRules { get; set; }
    double netThicknessOfWebOfPSM { get; set; }
    double spanOfPSM_HatchCover { get; set; }
    int PressureType_HatchCoverRules { get; set; }
    int loadPointPosition_HatchCoverRules { get; set; }
    double zBottBhd { get; set; }
    int shedderArr { get; set; }
    /// <summary>
    /// Unlike the int Is* flags above, these members are bool and can only be true or false.
    /// </summary>
    bool IsIntermediateLongitudinalsProvidedBetweenOrdinaryStiffeners { get; set; }
    bool IsOpeningProvided { get; set; }
    bool IsOpeningUnreinforced { get; set; }
    bool IsSlotWithReinforcement { get; set; }
    double SpacingOfFloors { get; set; }
    double DepthOfFloorOpening { get; set; }
    double DepthOfSolidFloor { get; set; }
    double DepthOfUnreinforcedSlots { get; set; }
    double MajorDiameterOfFloorOpening { get; set; }
    double LoadedAreaBetweenSupports { get; set; }
    double SpacingOfGirders { get; set; }
    double DepthModifiedOfSolidFloor { get; set; }
    double DepthOfGirder { get; set; }
    double DepthModifiedOfGirder { get; set; }
    bool IsInMachineryArea { get; set; }
    #endregion
  }
}
