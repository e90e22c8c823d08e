/*
 * Names a vessel's aft peak bulkhead, engine forward end and fore peak bulkhead as text, with an
 * object id; all but mShipID have Is/Set null pairs.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICVesselEndBhdAttr
	{
		string mShipID { get; set; }
		string mAftPeakBhd { get; set; }
		string mEngineFwdEnd { get; set; }
		string mForePeakBhd { get; set; }
		string C_OID { get; set; }

		bool IsmAftPeakBhdNull();
		void SetmAftPeakBhdNull();
		bool IsmEngineFwdEndNull();
		void SetmEngineFwdEndNull();
		bool IsmForePeakBhdNull();
		void SetmForePeakBhdNull();
		bool IsC_OIDNull();
		void SetC_OIDNull();
	}
}
