/*
 * Declares geometry values for a compartment keyed by CCompartment_Id: tank dimensions and top
 * point, sloshing dimensions, air pipe, hatch and damage heights, volumes, Xcog/Ycog/Zcog
 * coordinates, extreme points in heel, floor and wash-bulkhead counts, and section values. Every
 * property except the mUseMaxPointHeel flag has an Is...Null and Set...Null pair, so each value
 * can be null on its own. All numeric values are doubles except the two counts, mNumberOfFloors
 * and mNumberOfWashBulkheads, which are ints.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCompGeometryAttr
{
    int CCompartment_Id { get; set; }
    
    double mTankLength { get; set; }
    
    double mTankHeight { get; set; }
    
    double mTankBreadth { get; set; }
    
    double mTankMinBreadth { get; set; }
    
    /// <summary>
    /// mTankTopX, mTankTopY and mTankTopZ make up one point, but each coordinate is nullable
    /// separately, so code building the point has to check all three; mTankTopZfromKeel is a
    /// further value with its own null state.
    /// </summary>
    double mTankTopX { get; set; }
    
    double mTankTopY { get; set; }
    
    double mTankTopZ { get; set; }
    
    double mSloshingLength { get; set; }
    
    double mSloshingBreadth { get; set; }
    
    double mTopOfAirPipe { get; set; }
    
    double mOverPressurePO { get; set; }
    
    double mDamageHeight { get; set; }
    
    double mTopOfHatch { get; set; }
    
    double mLengthOfHatch { get; set; }
    
    double mBreadthOfHatch { get; set; }
    
    /// <summary>
    /// mVolume, mReducedVolume, mLowerStoolVolume and mInboardVol are independent doubles, and the
    /// interface declares no link between them.
    /// </summary>
    double mVolume { get; set; }
    
    double mReducedVolume { get; set; }
    
    double mLowerStoolVolume { get; set; }
    
    /// <summary>
    /// The Xcog, Ycog and Zcog members and mCompYfs are read and set one at a time, so a null check
    /// on mCompXcog says nothing about mCompYcog or mCompZcog.
    /// </summary>
    double mCompXcog { get; set; }
    
    double mCompYcog { get; set; }
    
    double mCompZcog { get; set; }
    
    double mCompYfs { get; set; }
    
    double mDpDyn { get; set; }
    
    double mTankTopZfromKeel { get; set; }
    
    double mTestHeight { get; set; }
    
    /// <summary>
    /// The heel points come as Y/Z pairs for SB and Port here, while the X values
    /// (mMaxPointInHeelAft_X, mMaxPointInHeelFwd_X) and the Fwd Y/Z pairs are declared further
    /// down, after C_OID and mMemberInfoTag, so the heel members are not listed together.
    /// </summary>
    double mMaxPointInHeelSB_Y { get; set; }
    
    double mMaxPointInHeelSB_Z { get; set; }
    
    double mMaxPointInHeelPort_Y { get; set; }
    
    double mMaxPointInHeelPort_Z { get; set; }
    
    /// <summary>
    /// mUseMaxPointHeel has no null methods and always reads true or false, while every heel
    /// coordinate beside it can be null; the interface sets no rule linking the flag to those
    /// coordinates, so a true flag does not show they are set.
    /// </summary>
    bool mUseMaxPointHeel { get; set; }
    
    string C_OID { get; set; }
    
    string mMemberInfoTag { get; set; }
    
    double mMaxPointInHeelAft_X { get; set; }
    
    double mMaxPointInHeelFwd_X { get; set; }
    
    double mMaxPointInHeelSBFwd_Y { get; set; }
    
    double mMaxPointInHeelSBFwd_Z { get; set; }
    
    double mMaxPointInHeelPortFwd_Y { get; set; }
    
    double mMaxPointInHeelPortFwd_Z { get; set; }
    
    /// <summary>
    /// The two counts are ints, while mNetShearAreaWashBulkhead, mDistanceBetweenFloors and the PSM
    /// values beside them are doubles, each nullable on its own.
    /// </summary>
    int mNumberOfFloors { get; set; }
    
    int mNumberOfWashBulkheads { get; set; }
    
    double mNetShearAreaWashBulkhead { get; set; }
    
    double mNetShearAreaTransversePSM { get; set; }
    
    double mNetMomentOfInertiaPSM { get; set; }
    
    double mDistanceBetweenFloors { get; set; }
    
    double mMidLengthB { get; set; }
    
    double mInboardVol { get; set; }
    
    public bool IsCCompartment_IdNull();
    
    public void SetCCompartment_IdNull();
    
    public bool IsmTankLengthNull();
    
    public void SetmTankLengthNull();
    
    public bool IsmTankHeightNull();
    
    public void SetmTankHeightNull();
    
    public bool IsmTankBreadthNull();
    
    public void SetmTankBreadthNull();
    
    public bool IsmTankMinBreadthNull();
    
    public void SetmTankMinBreadthNull();
    
    public bool IsmTankTopXNull();
    
    public void SetmTankTopXNull();
    
    public bool IsmTankTopYNull();
    
    public void SetmTankTopYNull();
    
    public bool IsmTankTopZNull();
    
    public void SetmTankTopZNull();
    
    public bool IsmSloshingLengthNull();
    
    public void SetmSloshingLengthNull();
    
    public bool IsmSloshingBreadthNull();
    
    public void SetmSloshingBreadthNull();
    
    public bool IsmTopOfAirPipeNull();
    
    public void SetmTopOfAirPipeNull();
    
    public bool IsmOverPressurePONull();
    
    public void SetmOverPressurePONull();
    
    public bool IsmDamageHeightNull();
    
    public void SetmDamageHeightNull();
    
    public bool IsmTopOfHatchNull();
    
    public void SetmTopOfHatchNull();
    
    public bool IsmLengthOfHatchNull();
    
    public void SetmLengthOfHatchNull();
    
    public bool IsmBreadthOfHatchNull();
    
    public void SetmBreadthOfHatchNull();
    
    public bool IsmVolumeNull();
    
    public void SetmVolumeNull();
    
    public bool IsmReducedVolumeNull();
    
    public void SetmReducedVolumeNull();
    
    public bool IsmLowerStoolVolumeNull();
    
    public void SetmLowerStoolVolumeNull();
    
    public bool IsmCompXcogNull();
    
    public void SetmCompXcogNull();
    
    public bool IsmCompYcogNull();
    
    public void SetmCompYcogNull();
    
    public bool IsmCompZcogNull();
    
    public void SetmCompZcogNull();
    
    public bool IsmCompYfsNull();
    
    public void SetmCompYfsNull();
    
    public bool IsmDpDynNull();
    
    public void SetmDpDynNull();
    
    public bool IsmTankTopZfromKeelNull();
    
    public void SetmTankTopZfromKeelNull();
    
    public bool IsmTestHeightNull();
    
    public void SetmTestHeightNull();
    
    public bool IsmMaxPointInHeelSB_YNull();
    
    public void SetmMaxPointInHeelSB_YNull();
    
    public bool IsmMaxPointInHeelSB_ZNull();
    
    public void SetmMaxPointInHeelSB_ZNull();
    
    public bool IsmMaxPointInHeelPort_YNull();
    
    public void SetmMaxPointInHeelPort_YNull();
    
    public bool IsmMaxPointInHeelPort_ZNull();
    
    public void SetmMaxPointInHeelPort_ZNull();
    
    public bool IsC_OIDNull();
    
    public void SetC_OIDNull();
    
    public bool IsmMemberInfoTagNull();
    
    public void SetmMemberInfoTagNull();
    
    public bool IsmMaxPointInHeelAft_XNull();
    
    public void SetmMaxPointInHeelAft_XNull();
    
    public bool IsmMaxPointInHeelFwd_XNull();
    
    public void SetmMaxPointInHeelFwd_XNull();
    
    public bool IsmMaxPointInHeelSBFwd_YNull();
    
    public void SetmMaxPointInHeelSBFwd_YNull();
    
    public bool IsmMaxPointInHeelSBFwd_ZNull();
    
    public void SetmMaxPointInHeelSBFwd_ZNull();
    
    public bool IsmMaxPointInHeelPortFwd_YNull();
    
    public void SetmMaxPointInHeelPortFwd_YNull();
    
    public bool IsmMaxPointInHeelPortFwd_ZNull();
    
    public void SetmMaxPointInHeelPortFwd_ZNull();
    
    public bool IsmNumberOfFloorsNull();
    
    public void SetmNumberOfFloorsNull();
    
    public bool IsmNumberOfWashBulkheadsNull();
    
    public void SetmNumberOfWashBulkheadsNull();
    
    public bool IsmNetShearAreaWashBulkheadNull();
    
    public void SetmNetShearAreaWashBulkheadNull();
    
    public bool IsmNetShearAreaTransversePSMNull();
    
    public void SetmNetShearAreaTransversePSMNull();
    
    public bool IsmNetMomentOfInertiaPSMNull();
    
    public void SetmNetMomentOfInertiaPSMNull();
    
    public bool IsmDistanceBetweenFloorsNull();
    
    public void SetmDistanceBetweenFloorsNull();
    
    public bool IsmMidLengthBNull();
    
    public void SetmMidLengthBNull();
    
    public bool IsmInboardVolNull();
    
    public void SetmInboardVolNull();
}
