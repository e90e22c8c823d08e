/*
 * Holds HSLC data for a vessel: seventeen doubles such as mBwl, mBUW, mLCG, mCbHSLC, mZNeutral and
 * mDisplacementHSLC, plus four integer type and service codes. Most members have Is/Set null
 * pairs, and mShipID has none.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVesselHSLCAttr
	{
		string mShipID { get; set; }
		double mBwl { get; set; }
		double mBwl2 { get; set; }
		double mBUW { get; set; }
		double mLCG { get; set; }
		double mCbHSLC { get; set; }
		double mBsfwd { get; set; }
		double mBsaft { get; set; }
		double mBsmid { get; set; }
		double mEw { get; set; }
		double mBtn { get; set; }
		double mZNeutral { get; set; }
		double mBdist { get; set; }
		double mZWet { get; set; }
		double mFy { get; set; }
		double mDisplacementHSLC { get; set; }
		double mAcg { get; set; }
		double mBcg { get; set; }
		/// <summary>
		/// mHSLCType, mHSLCServiceCode, mRUNAVType and mRUNAServiceCode are plain ints. An unset
		/// code reads as 0 unless the matching Is...Null method is checked.
		/// </summary>
		int mHSLCType { get; set; }
		/// <summary>
		/// mHSLCServiceCode also appears on ICVesselClassNotationsAttr; nothing in either interface
		/// keeps the two values in step.
		/// </summary>
		int mHSLCServiceCode { get; set; }
		int mRUNAVType { get; set; }
		int mRUNAServiceCode { get; set; }
		string C_OID { get; set; }

		bool IsmBwlNull();
		void SetmBwlNull();
		bool IsmBwl2Null();
		void SetmBwl2Null();
		bool IsmBUWNull();
		void SetmBUWNull();
		bool IsmLCGNull();
		void SetmLCGNull();
		bool IsmCbHSLCNull();
		void SetmCbHSLCNull();
		bool IsmBsfwdNull();
		void SetmBsfwdNull();
		bool IsmBsmidNull();
		void SetmBsmidNull();
		bool IsmBsaftNull();
		void SetmBsaftNull();
		void SetmEwNull();
		bool IsmEwNull();
		void SetmBtnNull();
		bool IsmBtnNull();
		void SetmZWetNull();
		bool IsmZWetNull();
		void SetmFyNull();
		bool IsmFyNull();
		void SetmBdistNull();
		bool IsmBdistNull();
		void SetmZNeutralNull();
		bool IsmZNeutralNull();
		bool IsmDisplacementHSLCNull();
		void SetmDisplacementHSLCNull();
		bool IsmAcgNull();
		void SetmAcgNull();
		bool IsmBcgNull();
		void SetmBcgNull();
		bool IsmHSLCTypeNull();
		void SetmHSLCTypeNull();
		bool IsmHSLCServiceCodeNull();
		void SetmHSLCServiceCodeNull();
		bool IsmRUNAVTypeNull();
		void SetmRUNAVTypeNull();
		bool IsmRUNAVServiceCodeNull();
		void SetmRUNAVServiceCodeNull();
		/// <summary>
		/// No property is declared in this interface for the mRUYACHT type and service code pairs,
		/// so an implementer supplies whatever backs them.
		/// </summary>
		bool IsmRUYACHTTypeNull();
		void SetmRUYACHTTypeNull();
		bool IsmRUYACHTServiceCodeNull();
		void SetmRUYACHTServiceCodeNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
