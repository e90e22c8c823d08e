/*
 * Describes a stopper on a hatch cover arrangement, keyed by integer, with X and Y position
 * doubles, an integer support type and an object id, each with an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICStopper
	{
		int CHatchCoverArr_Id { get; set; }
		double mXPos { get; set; }
		double mYPos { get; set; }
		int mSupportType { get; set; }
		string C_OID { get; set; }

		bool IsCHatchCoverArr_IdNull();
		void SetCHatchCoverArr_IdNull();
		bool IsmXPosNull();
		void SetmXPosNull();
		bool IsmYPosNull();
		void SetmYPosNull();
		bool IsmSupportTypeNull();
		void SetmSupportTypeNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
