/*
 * Declares a girder row shaped like the deck row, but with a string _Y_Pos in place of _Z_Pos;
 * every member can be marked null.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

public interface ICGirdersRow
{
    int CCrossSectPositions_Id { get; set; }
    string Name { get; set; }
    string _Y_Pos { get; set; }

    bool IsCCrossSectPositions_IdNull();
    void SetCCrossSectPositions_IdNull();
    bool IsNameNull();
    void SetNameNull();
    bool Is_Y_PosNull();
    void Set_Y_PosNull();
}
