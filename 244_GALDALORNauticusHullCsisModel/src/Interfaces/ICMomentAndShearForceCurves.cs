/*
 * Describes one bending-moment or shear-force curve record. String fields classify it by ship
 * type, bending versus shear, still water versus wave, condition and hog versus sag. An index and
 * two flags say whether user or rule curves are allowed. Every member except the integer key has
 * an Is/Set null pair.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{ 
	public interface ICMomentAndShearForceCurves
	{
		int CMomentAndShearForceCurves_Id { get; set; }
		string C_OID { get; set; }
		string mShipType { get; set; }
		string mBendingOrShear { get; set; }
		string mStillWaterOrWave { get; set; }
		string mCondition { get; set; }
		string mHogOrSag { get; set; }
		string mDescription { get; set; }
		string mCurveType { get; set; }
		bool mAllowUserCurve { get; set; }
		int mIndex { get; set; }
		bool mAllowRuleCurve { get; set; }

		bool IsC_OIDNull();
		void SetC_OIDNull();
		bool IsmShipTypeNull();
		void SetmShipTypeNull();
		bool IsmBendingOrShearNull();
		void SetmBendingOrShearNull();
		bool IsmStillWaterOrWaveNull();
		void SetmStillWaterOrWaveNull();
		bool IsmConditionNull();
		void SetmConditionNull();
		bool IsmHogOrSagNull();
		void SetmHogOrSagNull();
		bool IsmDescriptionNull();
		void SetmDescriptionNull();
		bool IsmCurveTypeNull();
		void SetmCurveTypeNull();
		bool IsmAllowUserCurveNull();
		void SetmAllowUserCurveNull();
		bool IsmIndexNull();
		void SetmIndexNull();
		bool IsmAllowRuleCurveNull();
		void SetmAllowRuleCurveNull();
	}
}
