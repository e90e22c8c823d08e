/*
 * Declares a stool row with the same shape as ICLbhdLowerStoolRow, except that it links by
 * CTransBulkPositions_Id and has mDx where that one has mDy.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICLowerStoolRow
{
    /// <summary>
    /// CTransBulkPositions_Id has a null pair, so a row may exist with no link set.
    /// </summary>
    int CTransBulkPositions_Id { get; set; }
    double mWidthMax { get; set; }
    double mWidthMin { get; set; }
    double mDx { get; set; }
    double mHtop { get; set; }
    double mWidthSlope { get; set; }
    double mHeight { get; set; }
    string mTankName { get; set; }

    bool IsCTransBulkPositions_IdNull();
    void SetCTransBulkPositions_IdNull();
    bool IsmWidthMaxNull();
    void SetmWidthMaxNull();
    bool IsmWidthMinNull();
    void SetmWidthMinNull();
    bool IsmDxNull();
    void SetmDxNull();
    bool IsmHtopNull();
    void SetmHtopNull();
    bool IsmWidthSlopeNull();
    void SetmWidthSlopeNull();
    bool IsmHeightNull();
    void SetmHeightNull();
    bool IsmTankNameNull();
    void SetmTankNameNull();
}
