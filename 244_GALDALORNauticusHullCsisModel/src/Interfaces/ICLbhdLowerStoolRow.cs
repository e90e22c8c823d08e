/*
 * Declares a stool row linked by CCrossSectPositions_Id, holding width, offset and height doubles
 * and a tank name, each with a null query and marker.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICLbhdLowerStoolRow
{
    int CCrossSectPositions_Id { get; set; }
    /// <summary>
    /// mWidthMax and mWidthMin are separate properties; the interface does not enforce that the
    /// first is at least the second.
    /// </summary>
    double mWidthMax { get; set; }
    double mWidthMin { get; set; }
    double mDy { get; set; }
    double mHtop { get; set; }
    double mWidthSlope { get; set; }
    double mHeight { get; set; }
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
