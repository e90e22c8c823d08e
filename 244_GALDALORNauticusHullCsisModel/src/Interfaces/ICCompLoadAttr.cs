/*
 * Declares attributes of a compartment load keyed by CCompLoad_Id: densities, filling and repose
 * values, double-bottom stresses and bending moment, bulk mass and permeability, Xcog/Ycog/Zcog
 * and fs values, pressure settings, roll period, roll radius of gyration and metacentric height,
 * steel-coil and dunnage data, and container bay and arrangement references. Every property, the
 * key included, has an Is...Null and Set...Null pair, so any value can be null independently. The
 * reference members are strings rather than integer ids.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompLoadAttr
{
    /// <summary>
    /// Here the key itself is nullable, unlike CCompLoad_Id on ICCompLoad, so an attribute record
    /// can have no key set, and code matching it to a load should check IsCCompLoad_IdNull first.
    /// </summary>
    int CCompLoad_Id { get; set; }
    
    double mDensityStowageRate { get; set; }
    
    double mDensityFatigue { get; set; }
    
    double mFillingHeightTopOfHatch { get; set; }
    
    double mAngleOfRepose { get; set; }
    
    double mDblBottomStressBottom { get; set; }
    
    double mDblBottomStressInner { get; set; }
    
    double mStillWaterBendMom { get; set; }
    
    double mBulkCargoMass { get; set; }
    
    double mPermeability { get; set; }
    
    /// <summary>
    /// mCompLoadXcog, mCompLoadYcog, mCompLoadZcog, mCompLoadYfs and mCompLoadXfs, which is
    /// declared much later, are separately nullable doubles, so a point built from them needs each
    /// one checked.
    /// </summary>
    double mCompLoadXcog { get; set; }
    
    double mCompLoadYcog { get; set; }
    
    double mCompLoadZcog { get; set; }
    
    double mCompLoadYfs { get; set; }
    
    /// <summary>
    /// mCompLoadType, mPressureType and mDynamicAcc are int codes, and the interface gives no
    /// meaning to their values.
    /// </summary>
    int mCompLoadType { get; set; }
    
    string C_OID { get; set; }
    
    double mDensityMax { get; set; }
    
    string mCompSide { get; set; }
    
    /// <summary>
    /// rCompBinding, rContainerBay and rContainerArr are strings, each nullable on its own.
    /// </summary>
    string rCompBinding { get; set; }
    
    double mPressureValveSettingS { get; set; }
    
    double mStaticOverpressureSD { get; set; }
    
    double mRollRadiusOfGyration { get; set; }
    
    double mRollPeriod { get; set; }
    
    double mMetacentricHeight { get; set; }
    
    double mCoilLength { get; set; }
    
    /// <summary>
    /// mNoOfTiers is declared as a double while mNoOfDunnages is an int, so code copying a value
    /// from one to the other has to convert it.
    /// </summary>
    double mNoOfTiers { get; set; }
    
    int mNoOfDunnages { get; set; }
    
    double mBreadthOfDunnage { get; set; }
    
    /// <summary>
    /// mKeyCoil is a bool and mKeyCoilHopperIndex an int, each with its own null state, and the
    /// interface does not require the index to be set when the flag is true.
    /// </summary>
    bool mKeyCoil { get; set; }
    
    int mPressureType { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    int mDynamicAcc { get; set; }
    
    string rContainerBay { get; set; }
    
    string rContainerArr { get; set; }
    
    string mContainersDescription { get; set; }
    
    double mCompLoadXfs { get; set; }
    
    double mDensityFactor { get; set; }
    
    double mCoilDiameter { get; set; }
    
    double mCoilMass { get; set; }
    
    int mKeyCoilHopperIndex { get; set; }
    
    double mDistanceBtwOutermostDunnages { get; set; }
    
    /// <summary>
    /// mSteelCoilArrBetweenFloors is nullable like every other flag on this record, unlike several
    /// flags on ICCompAttr.
    /// </summary>
    bool mSteelCoilArrBetweenFloors { get; set; }
    
    public bool IsCCompLoad_IdNull();
    
    public void SetCCompLoad_IdNull();
    
    public bool IsmDensityStowageRateNull();
    
    public void SetmDensityStowageRateNull();
    
    public bool IsmDensityFatigueNull();
    
    public void SetmDensityFatigueNull();
    
    public bool IsmFillingHeightTopOfHatchNull();
    
    public void SetmFillingHeightTopOfHatchNull();
    
    public bool IsmAngleOfReposeNull();
    
    public void SetmAngleOfReposeNull();
    
    public bool IsmDblBottomStressBottomNull();
    
    public void SetmDblBottomStressBottomNull();
    
    public bool IsmDblBottomStressInnerNull();
    
    public void SetmDblBottomStressInnerNull();
    
    public bool IsmStillWaterBendMomNull();
    
    public void SetmStillWaterBendMomNull();
    
    public bool IsmBulkCargoMassNull();
    
    public void SetmBulkCargoMassNull();
    
    public bool IsmPermeabilityNull();
    
    public void SetmPermeabilityNull();
    
    public bool IsmCompLoadXcogNull();
    
    public void SetmCompLoadXcogNull();
    
    public bool IsmCompLoadYcogNull();
    
    public void SetmCompLoadYcogNull();
    
    public bool IsmCompLoadZcogNull();
    
    public void SetmCompLoadZcogNull();
    
    public bool IsmCompLoadYfsNull();
    
    public void SetmCompLoadYfsNull();
    
    public bool IsmCompLoadTypeNull();
    
    public void SetmCompLoadTypeNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmDensityMaxNull();
    
    public void SetmDensityMaxNull();
    
    public bool IsmCompSideNull();
    
    public void SetmCompSideNull();
    
    public bool IsrCompBindingNull();
    
    public void SetrCompBindingNull();
    
    public bool IsmPressureValveSettingSNull();
    
    public void SetmPressureValveSettingSNull();
    
    public bool IsmStaticOverpressureSDNull();
    
    public void SetmStaticOverpressureSDNull();
    
    public bool IsmRollRadiusOfGyrationNull();
    
    public void SetmRollRadiusOfGyrationNull();
    
    public bool IsmRollPeriodNull();
    
    public void SetmRollPeriodNull();
    
    public bool IsmMetacentricHeightNull();
    
    public void SetmMetacentricHeightNull();
    
    public bool IsmCoilLengthNull();
    
    public void SetmCoilLengthNull();
    
    public bool IsmNoOfTiersNull();
    
    public void SetmNoOfTiersNull();
    
    public bool IsmNoOfDunnagesNull();
    
    public void SetmNoOfDunnagesNull();
    
    public bool IsmBreadthOfDunnageNull();
    
    public void SetmBreadthOfDunnageNull();
    
    public bool IsmKeyCoilNull();
    
    public void SetmKeyCoilNull();
    
    public bool IsmPressureTypeNull();
    
    public void SetmPressureTypeNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
    
    public bool IsmDynamicAccNull();
    
    public void SetmDynamicAccNull();
    
    public bool IsrContainerBayNull();
    
    public void SetrContainerBayNull();
    
    public bool IsrContainerArrNull();
    
    public void SetrContainerArrNull();
    
    public bool IsmContainersDescriptionNull();
    
    public void SetmContainersDescriptionNull();
    
    public bool IsmCompLoadXfsNull();
    
    public void SetmCompLoadXfsNull();
    
    public bool IsmDensityFactorNull();
    
    public void SetmDensityFactorNull();
    
    public bool IsmCoilDiameterNull();
    
    public void SetmCoilDiameterNull();
    
    public bool IsmCoilMassNull();
    
    public void SetmCoilMassNull();
    
    public bool IsmKeyCoilHopperIndexNull();
    
    public void SetmKeyCoilHopperIndexNull();
    
    public bool IsmDistanceBtwOutermostDunnagesNull();
    
    public void SetmDistanceBtwOutermostDunnagesNull();
    
    public bool IsmSteelCoilArrBetweenFloorsNull();
    
    public void SetmSteelCoilArrBetweenFloorsNull();
}
