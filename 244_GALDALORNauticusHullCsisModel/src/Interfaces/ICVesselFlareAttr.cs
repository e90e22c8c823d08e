/*
 * Holds flare data for a vessel: mZDeckFP, mCaf, mDeckArea and mWLArea as doubles, plus an object
 * id; all but mShipID have Is/Set null pairs.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVesselFlareAttr
	{
		string mShipID { get; set; }
		double mZDeckFP { get; set; }
		double mCaf { get; set; }
		double mDeckArea { get; set; }
		double mWLArea { get; set; }
		string C_OID { get; set; }

		bool IsmZDeckFPNull();
		void SetmZDeckFPNull();
		bool IsmCafNull();
		void SetmCafNull();
		bool IsmDeckAreaNull();
		void SetmDeckAreaNull();
		bool IsmWLAreaNull();
		void SetmWLAreaNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
