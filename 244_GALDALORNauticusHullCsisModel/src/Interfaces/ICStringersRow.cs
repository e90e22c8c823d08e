/*
 * Describes a named stringer at a cross-section position, with its Z position held as a string;
 * all three members have Is/Set null pairs.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICStringersRow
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
}
