/*
 * Declares a row contract for one cross-section position, holding an integer id, string
 * identifiers and positions, double dimensions and bool flags. Every member except
 * CCrossSectPositions_Id has an Is...Null query and a Set...Null marker. The double and bool
 * properties cannot hold null themselves, so these pairs are the only way this interface expresses
 * an absent value. Callers should check the query before reading a property, because the interface
 * does not say what a getter returns once its value is marked null.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICCrossSectPositionsRow
{
    /// <summary>
    /// CCrossSectPositions_Id has no null pair here, so through this interface it is always treated
    /// as present. The deck, girder, long bulkhead and Lbhd stool row contracts carry an integer of
    /// the same name, and there it can be marked null.
    /// </summary>
    int CCrossSectPositions_Id { get; set; }
    string mShipID { get; set; }
    string mName { get; set; }
    bool mIsGenerated { get; set; }
    string mCrossSectionType { get; set; }
    /// <summary>
    /// mPosStart and mPosEnd are strings, not numbers, so any arithmetic on them needs parsing by
    /// the caller; the interface puts no format on them.
    /// </summary>
    string mPosStart { get; set; }
    string mPosEnd { get; set; }
    double mCamber { get; set; }
    double mCamberKnuckle { get; set; }
    double mHopperKnuckle { get; set; }
    double mHopperHeight { get; set; }
    double mTWBotKnuckle { get; set; }
    double mTWTopKnuckle { get; set; }
    double mTWWidth { get; set; }
    bool mTWIsSlanted { get; set; }
    double mTWDistCLBot { get; set; }
    double mTWHeight { get; set; }
    bool mTWHasCableDuct { get; set; }
    double mTWCableDuct { get; set; }
    double mInnerSide { get; set; }
    double mInnerBottom { get; set; }
    double mHatchHeight { get; set; }
    double mHatchWidth { get; set; }
    double mHatchLength { get; set; }
    double mDeckCornerR { get; set; }
    double mBilgeR { get; set; }
    bool mHasCenterGirder { get; set; }
    bool mHasCenterLbhd { get; set; }
    bool mHasUpperStools { get; set; }
    bool mHasLowerStools { get; set; }
    string mScriptID { get; set; }
    double mRiseOfFloor { get; set; }
    double mRiseOfFloorKnuckle { get; set; }

    bool IsmShipIDNull();
    void SetmShipIDNull();
    bool IsmNameNull();
    void SetmNameNull();
    bool IsmIsGeneratedNull();
    void SetmIsGeneratedNull();
    bool IsmCrossSectionTypeNull();
    void SetmCrossSectionTypeNull();
    bool IsmPosStartNull();
    void SetmPosStartNull();
    bool IsmPosEndNull();
    void SetmPosEndNull();
    bool IsmCamberNull();
    void SetmCamberNull();
    bool IsmCamberKnuckleNull();
    void SetmCamberKnuckleNull();
    bool IsmHopperKnuckleNull();
    void SetmHopperKnuckleNull();
    bool IsmHopperHeightNull();
    void SetmHopperHeightNull();
    bool IsmTWBotKnuckleNull();
    void SetmTWBotKnuckleNull();
    bool IsmTWTopKnuckleNull();
    void SetmTWTopKnuckleNull();
    bool IsmTWWidthNull();
    void SetmTWWidthNull();
    bool IsmTWIsSlantedNull();
    void SetmTWIsSlantedNull();
    bool IsmTWDistCLBotNull();
    void SetmTWDistCLBotNull();
    bool IsmTWHeightNull();
    void SetmTWHeightNull();
    bool IsmTWHasCableDuctNull();
    void SetmTWHasCableDuctNull();
    bool IsmTWCableDuctNull();
    void SetmTWCableDuctNull();
    bool IsmInnerSideNull();
    void SetmInnerSideNull();
    bool IsmInnerBottomNull();
    void SetmInnerBottomNull();
    bool IsmHatchHeightNull();
    void SetmHatchHeightNull();
    bool IsmHatchWidthNull();
    void SetmHatchWidthNull();
    bool IsmHatchLengthNull();
    void SetmHatchLengthNull();
    bool IsmDeckCornerRNull();
    void SetmDeckCornerRNull();
    bool IsmBilgeRNull();
    void SetmBilgeRNull();
    bool IsmHasCenterGirderNull();
    void SetmHasCenterGirderNull();
    bool IsmHasCenterLbhdNull();
    void SetmHasCenterLbhdNull();
    bool IsmHasUpperStoolsNull();
    void SetmHasUpperStoolsNull();
    bool IsmHasLowerStoolsNull();
    void SetmHasLowerStoolsNull();
    bool IsmScriptIDNull();
    void SetmScriptIDNull();
    bool IsmRiseOfFloorNull();
    void SetmRiseOfFloorNull();
    bool IsmRiseOfFloorKnuckleNull();
    void SetmRiseOfFloorKnuckleNull();
}
