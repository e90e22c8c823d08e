/*
 * Holds material data for a vessel: mE, three mSigmaF doubles, an HS frame range as start and end
 * text, an entire-ship HS flag and HS steel values for bottom and deck.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVesselMaterialAttr
	{
		string mShipID { get; set; }
		double mE { get; set; }
		double mSigmaFDeck { get; set; }
		double mSigmaFBott { get; set; }
		double mSigmaFMid { get; set; }
		string mFrameStartHS { get; set; }
		string mFrameEndHS { get; set; }
		bool mEntireShipHS { get; set; }
		double mHSSteelBottom { get; set; }
		double mHSSteelDeck { get; set; }
		string C_OID { get; set; }

		/// <summary>
		/// Only the HS members and C_OID have null pairs; the interface cannot mark mE or the
		/// mSigmaF values unset.
		/// </summary>
		bool IsmFrameStartHSNull();
		void SetmFrameStartHSNull();
		bool IsmFrameEndHSNull();
		void SetmFrameEndHSNull();
		bool IsmEntireShipHSNull();
		void SetmEntireShipHSNull();
		bool IsmHSSteelBottomNull();
		void SetmHSSteelBottomNull();
		bool IsmHSSteelDeckNull();
		void SetmHSSteelDeckNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
