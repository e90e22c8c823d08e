/*
 * Declares a deck row with a linking id, a name and a string _Z_Pos, each of which can be marked
 * null.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICDecksRow
{
    int CCrossSectPositions_Id { get; set; }
    string Name { get; set; }
    string _Z_Pos { get; set; }

    bool IsCCrossSectPositions_IdNull();
    void SetCCrossSectPositions_IdNull();
    bool IsNameNull();
    void SetNameNull();
    bool Is_Z_PosNull();
    void Set_Z_PosNull();
}
