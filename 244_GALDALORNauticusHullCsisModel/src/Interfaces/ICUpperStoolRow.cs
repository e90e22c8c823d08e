/*
 * Describes an upper stool keyed to a transverse bulkhead position by integer. It holds maximum
 * and minimum width, mDx, mHtop, width slope and height as doubles, plus a tank name. Every member
 * has an Is/Set null pair, so an unset dimension can be told apart from zero.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICUpperStoolRow
	{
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
}
