/*
 * Declares a corrugation row with three doubles, a count and a CLongBulkheads_Id link, which is
 * the same-named integer that ICLongBulkheadsRow carries. Every member has a null query and
 * marker.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICLbhdCorrugationRow
{
    double mH { get; set; }
    double mS1 { get; set; }
    double mS2 { get; set; }
    int CLongBulkheads_Id { get; set; }
    int mCount { get; set; }

    bool IsmHNull();
    void SetmHNull();
    bool IsmS1Null();
    void SetmS1Null();
    bool IsmS2Null();
    void SetmS2Null();
    bool IsCLongBulkheads_IdNull();
    void SetCLongBulkheads_IdNull();
    bool IsmCountNull();
    void SetmCountNull();
}
