/*
 * Declares a long bulkhead row carrying two link integers, CCrossSectPositions_Id and
 * CLongBulkheads_Id, along with a name, a string _Y_Pos and the doubles ml1 and mh1. All of these
 * are nullable through their pairs.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICLongBulkheadsRow
{
    int CCrossSectPositions_Id { get; set; }
    string Name { get; set; }
    string _Y_Pos { get; set; }
    int CLongBulkheads_Id { get; set; }
    double ml1 { get; set; }
    double mh1 { get; set; }

    bool IsCCrossSectPositions_IdNull();
    void SetCCrossSectPositions_IdNull();
    bool IsNameNull();
    void SetNameNull();
    bool Is_Y_PosNull();
    void Set_Y_PosNull();
    bool IsCLongBulkheads_IdNull();
    void SetCLongBulkheads_IdNull();
    bool Isml1Null();
    void Setml1Null();
    bool Ismh1Null();
    void Setmh1Null();
}
