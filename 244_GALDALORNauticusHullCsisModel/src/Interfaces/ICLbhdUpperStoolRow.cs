/*
 * Declares a stool row with exactly the members of ICLbhdLowerStoolRow. The two interfaces share
 * no base type, so code that serves both must be written against each one separately.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICLbhdUpperStoolRow
{
    int CCrossSectPositions_Id { get; set; }
    double mWidthMax { get; set; }
    double mWidthMin { get; set; }
    double mDy { get; set; }
    double mHtop { get; set; }
    double mWidthSlope { get; set; }
    double mHeight { get; set; }
    /// <summary>
    /// mTankName is the only string member and, like the rest, can be marked null.
    /// </summary>
    string mTankName { get; set; }

    bool IsCCrossSectPositions_IdNull();
    void SetCCrossSectPositions_IdNull();
    bool IsmWidthMaxNull();
    void SetmWidthMaxNull();
    bool IsmWidthMinNull();
    void SetmWidthMinNull();
    bool IsmDyNull();
    void SetmDyNull();
    bool IsmHtopNull();
    void SetmHtopNull();
    bool IsmWidthSlopeNull();
    void SetmWidthSlopeNull();
    bool IsmHeightNull();
    void SetmHeightNull();
    bool IsmTankNameNull();
    void SetmTankNameNull();
}
