/*
 * Declares the contract for a load condition record, a flat set of ninety-six properties mixing
 * string identifiers, int codes, double measures and bool switches. Each property except
 * CLoadCondition_Id has an Is...Null query and a Set...Null marker, listed in the same order as
 * the properties, which makes a missing pair easy to spot. The interface sets no ranges, defaults
 * or relations between members. Any consistency, for example between a numeric target and its
 * string form, is left to implementers and callers.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

/// <summary>
/// Provides property support for LoadCondition classes.
/// </summary>
public interface ICLoadCondition
{
	/// <summary>
	/// CLoadCondition_Id has no null pair, so this interface always treats it as present.
	/// ICHatchCoverLoad holds an integer of the same name that can be marked null.
	/// </summary>
	int CLoadCondition_Id { get; set; }
	string mName { get; set; }
	string mId { get; set; }
	string mMOID { get; set; }
	/// <summary>
	/// mRuleCode, mAnalysisType and the other int members are plain codes; the interface lists no
	/// allowed values, so unknown codes pass through it unchecked.
	/// </summary>
	int mRuleCode { get; set; }
	bool mIsCompLoadInput { get; set; }
	int mAnalysisType { get; set; }
	string mCibsFunctionCode { get; set; }
	string mCibsComponentCode { get; set; }
	string mShipID { get; set; }
	/// <summary>
	/// mDraught, mTAft and mTForward are independent doubles; nothing here keeps them consistent
	/// with each other.
	/// </summary>
	double mDraught { get; set; }
	double mTAft { get; set; }
	double mTForward { get; set; }
	int mPressureType { get; set; }
	double mSeaPressure { get; set; }
	double mDeckPressure { get; set; }
	double mHatchPressure { get; set; }
	double mGM { get; set; }
	double mTr { get; set; }
	/// <summary>
	/// mIsKrUserDef and mKr are separate members with separate null markers; the interface does not
	/// make mKr depend on the flag.
	/// </summary>
	bool mIsKrUserDef { get; set; }
	double mKr { get; set; }
	string mLoadsFileName { get; set; }
	string rVessel { get; set; }
	/// <summary>
	/// mAftEndParMidship and mForwEndParMidship are strings, so the caller must parse them before
	/// any numeric use.
	/// </summary>
	string mAftEndParMidship { get; set; }
	string mForwEndParMidship { get; set; }
	/// <summary>
	/// The adjustment members here and further down are ints, not bools, so they can hold more than
	/// two states.
	/// </summary>
	int mShearForceAdjustment { get; set; }
	int mBendingMomentAdjustment { get; set; }
	string C_OID { get; set; }
	int mType { get; set; }
	int mLoadingType { get; set; }
	int mLoadCase { get; set; }
	double mRollRadiusOfGyration { get; set; }
	/// <summary>
	/// mStillWaterBM is a double while mStillWaterSF is a string, so code that treats them as a
	/// pair has to convert one side.
	/// </summary>
	double mStillWaterBM { get; set; }
	string mStillWaterSF { get; set; }
	/// <summary>
	/// mTargetVBM, mTargetVSF, mTargetHBM and mTargetHSF are doubles. String counterparts such as
	/// mTargetVBMstr appear further down, and the interface does not say which one wins when both
	/// are set.
	/// </summary>
	double mTargetVBM { get; set; }
	double mTargetVSF { get; set; }
	double mTargetHBM { get; set; }
	double mTargetHSF { get; set; }
	double mTargetPosition { get; set; }
	/// <summary>
	/// mSaggingCondition and mHarbourCondition are independent bools; the interface does not forbid
	/// both being true.
	/// </summary>
	bool mSaggingCondition { get; set; }
	bool mHarbourCondition { get; set; }
	double mAssessmentPos { get; set; }
	double mCB_LC { get; set; }
	double mCorLoadAft { get; set; }
	double mCorLoadFwd { get; set; }
	double mCorLoadMid { get; set; }
	double mFatiguePartOfTime { get; set; }
	double mFemExtAft { get; set; }
	double mFemExtFwd { get; set; }
	double mBendMomEndHorz { get; set; }
	double mBendMomEndVert { get; set; }
	int mAssessmenProc { get; set; }
	int mFatigueNo { get; set; }
	/// <summary>
	/// mFramePosAft, mFramePosFwd and mFramePosMid are ints, unlike the string frame numbers used
	/// in ICMOLocation.
	/// </summary>
	int mFramePosAft { get; set; }
	int mFramePosFwd { get; set; }
	int mFramePosMid { get; set; }
	int mLoadingPattern { get; set; }
	string mAssemblyId { get; set; }
	string mFatigueDescription { get; set; }
	string mDynamicCase { get; set; }
	int mMidHoldNo { get; set; }
	int mDataVersion { get; set; }
	/// <summary>
	/// mStillWaterBMCurve, and mWaveBMCurve below, are strings rather than collections, so any
	/// curve data must be encoded and decoded by the code that uses them.
	/// </summary>
	string mStillWaterBMCurve { get; set; }
	int mSeaPressureType { get; set; }
	bool mStructuralWeight { get; set; }
	string mMemberInfoTag { get; set; }
	double mHeelAngle { get; set; }
	int mHBendingMomentAdjustment { get; set; }
	int mTorsionalMomentAdjustment { get; set; }
	/// <summary>
	/// mTargetTMstr has no double counterpart on this interface, unlike mTargetVBMstr and
	/// mTargetHBMstr.
	/// </summary>
	string mTargetTMstr { get; set; }
	double mTargetPositionVSF { get; set; }
	double mTargetPositionHBM { get; set; }
	int mTargetCalcPosTM { get; set; }
	double mFactorSWVBM { get; set; }
	double mFactorSWVSF { get; set; }
	bool mPastOperation { get; set; }
	/// <summary>
	/// mYearsAtSea is a double, so fractional values are allowed.
	/// </summary>
	double mYearsAtSea { get; set; }
	double mfe { get; set; }
	bool mIgnoreMeanStresses { get; set; }
	int mDensityType { get; set; }
	int mTargetCalcPosVBM { get; set; }
	int mTargetCalcPosHBM { get; set; }
	string mTargetVBMstr { get; set; }
	string mTargetHBMstr { get; set; }
	/// <summary>
	/// The four mTargetVSF Pos and Neg members are separate doubles; the interface does not require
	/// the Neg values to be negative or the Pos values to be positive.
	/// </summary>
	double mTargetVSFFwdPos { get; set; }
	double mTargetVSFFwdNeg { get; set; }
	double mTargetVSFAftPos { get; set; }
	double mTargetVSFAftNeg { get; set; }
	double mSFCorrectionFwd { get; set; }
	double mSFCorrectionAft { get; set; }
	int mTargetSFBulkhead { get; set; }
	double mTargetAppPosTM { get; set; }
	int mApplication { get; set; }
	int mAftBhdForAdjustmentOfSF { get; set; }
	string mWaveBMCurve { get; set; }
	double mDynamicLoadFactor { get; set; }

	/// <summary>
	/// The query and marker pairs below follow the property order above. A new property needs both
	/// methods added, or implementers cannot report it as absent through this interface.
	/// </summary>
	bool IsmNameNull();
	void SetmNameNull();
	bool IsmIdNull();
	void SetmIdNull();
	bool IsmMOIDNull();
	void SetmMOIDNull();
	bool IsmRuleCodeNull();
	void SetmRuleCodeNull();
	bool IsmIsCompLoadInputNull();
	void SetmIsCompLoadInputNull();
	bool IsmAnalysisTypeNull();
	void SetmAnalysisTypeNull();
	bool IsmCibsFunctionCodeNull();
	void SetmCibsFunctionCodeNull();
	bool IsmCibsComponentCodeNull();
	void SetmCibsComponentCodeNull();
	bool IsmShipIDNull();
	void SetmShipIDNull();
	/// <summary>
	/// Calling a Set...Null method only marks the value; the interface does not say what the
	/// matching getter returns afterwards, so read Is...Null first.
	/// </summary>
	bool IsmDraughtNull();
	void SetmDraughtNull();
	bool IsmTAftNull();
	void SetmTAftNull();
	bool IsmTForwardNull();
	void SetmTForwardNull();
	bool IsmPressureTypeNull();
	void SetmPressureTypeNull();
	bool IsmSeaPressureNull();
	void SetmSeaPressureNull();
	bool IsmDeckPressureNull();
	void SetmDeckPressureNull();
	bool IsmHatchPressureNull();
	void SetmHatchPressureNull();
	bool IsmGMNull();
	void SetmGMNull();
	bool IsmTrNull();
	void SetmTrNull();
	bool IsmIsKrUserDefNull();
	void SetmIsKrUserDefNull();
	bool IsmKrNull();
	void SetmKrNull();
	bool IsmLoadsFileNameNull();
	void SetmLoadsFileNameNull();
	bool IsrVesselNull();
	void SetrVesselNull();
	bool IsmAftEndParMidshipNull();
	void SetmAftEndParMidshipNull();
	bool IsmForwEndParMidshipNull();
	void SetmForwEndParMidshipNull();
	bool IsmShearForceAdjustmentNull();
	void SetmShearForceAdjustmentNull();
	bool IsmBendingMomentAdjustmentNull();
	void SetmBendingMomentAdjustmentNull();
	bool IsC_OIDNull();
	void SetC_OIDNull();
	bool IsmTypeNull();
	void SetmTypeNull();
	bool IsmLoadingTypeNull();
	void SetmLoadingTypeNull();
	bool IsmLoadCaseNull();
	void SetmLoadCaseNull();
	bool IsmRollRadiusOfGyrationNull();
	void SetmRollRadiusOfGyrationNull();
	bool IsmStillWaterBMNull();
	void SetmStillWaterBMNull();
	bool IsmStillWaterSFNull();
	void SetmStillWaterSFNull();
	bool IsmTargetVBMNull();
	void SetmTargetVBMNull();
	bool IsmTargetVSFNull();
	void SetmTargetVSFNull();
	bool IsmTargetHBMNull();
	void SetmTargetHBMNull();
	bool IsmTargetHSFNull();
	void SetmTargetHSFNull();
	bool IsmTargetPositionNull();
	void SetmTargetPositionNull();
	bool IsmSaggingConditionNull();
	void SetmSaggingConditionNull();
	bool IsmHarbourConditionNull();
	void SetmHarbourConditionNull();
	bool IsmAssessmentPosNull();
	void SetmAssessmentPosNull();
	bool IsmCB_LCNull();
	void SetmCB_LCNull();
	bool IsmCorLoadAftNull();
	void SetmCorLoadAftNull();
	bool IsmCorLoadFwdNull();
	void SetmCorLoadFwdNull();
	bool IsmCorLoadMidNull();
	void SetmCorLoadMidNull();
	bool IsmFatiguePartOfTimeNull();
	void SetmFatiguePartOfTimeNull();
	bool IsmFemExtAftNull();
	void SetmFemExtAftNull();
	bool IsmFemExtFwdNull();
	void SetmFemExtFwdNull();
	bool IsmBendMomEndHorzNull();
	void SetmBendMomEndHorzNull();
	bool IsmBendMomEndVertNull();
	void SetmBendMomEndVertNull();
	bool IsmAssessmenProcNull();
	void SetmAssessmenProcNull();
	bool IsmFatigueNoNull();
	void SetmFatigueNoNull();
	bool IsmFramePosAftNull();
	void SetmFramePosAftNull();
	bool IsmFramePosFwdNull();
	void SetmFramePosFwdNull();
	bool IsmFramePosMidNull();
	void SetmFramePosMidNull();
	bool IsmLoadingPatternNull();
	void SetmLoadingPatternNull();
	bool IsmAssemblyIdNull();
	void SetmAssemblyIdNull();
	bool IsmFatigueDescriptionNull();
	void SetmFatigueDescriptionNull();
	bool IsmDynamicCaseNull();
	void SetmDynamicCaseNull();
	bool IsmMidHoldNoNull();
	void SetmMidHoldNoNull();
	bool IsmDataVersionNull();
	void SetmDataVersionNull();
	bool IsmStillWaterBMCurveNull();
	void SetmStillWaterBMCurveNull();
	bool IsmSeaPressureTypeNull();
	void SetmSeaPressureTypeNull();
	bool IsmStructuralWeightNull();
	void SetmStructuralWeightNull();
	bool IsmMemberInfoTagNull();
	void SetmMemberInfoTagNull();
	bool IsmHeelAngleNull();
	void SetmHeelAngleNull();
	bool IsmHBendingMomentAdjustmentNull();
	void SetmHBendingMomentAdjustmentNull();
	bool IsmTorsionalMomentAdjustmentNull();
	void SetmTorsionalMomentAdjustmentNull();
	bool IsmTargetTMstrNull();
	void SetmTargetTMstrNull();
	bool IsmTargetPositionVSFNull();
	void SetmTargetPositionVSFNull();
	bool IsmTargetPositionHBMNull();
	void SetmTargetPositionHBMNull();
	bool IsmTargetCalcPosTMNull();
	void SetmTargetCalcPosTMNull();
	bool IsmFactorSWVBMNull();
	void SetmFactorSWVBMNull();
	bool IsmFactorSWVSFNull();
	void SetmFactorSWVSFNull();
	bool IsmPastOperationNull();
	void SetmPastOperationNull();
	bool IsmYearsAtSeaNull();
	void SetmYearsAtSeaNull();
	bool IsmfeNull();
	void SetmfeNull();
	bool IsmIgnoreMeanStressesNull();
	void SetmIgnoreMeanStressesNull();
	bool IsmDensityTypeNull();
	void SetmDensityTypeNull();
	bool IsmTargetCalcPosVBMNull();
	void SetmTargetCalcPosVBMNull();
	bool IsmTargetCalcPosHBMNull();
	void SetmTargetCalcPosHBMNull();
	bool IsmTargetVBMstrNull();
	void SetmTargetVBMstrNull();
	bool IsmTargetHBMstrNull();
	void SetmTargetHBMstrNull();
	bool IsmTargetVSFFwdPosNull();
	void SetmTargetVSFFwdPosNull();
	bool IsmTargetVSFFwdNegNull();
	void SetmTargetVSFFwdNegNull();
	bool IsmTargetVSFAftPosNull();
	void SetmTargetVSFAftPosNull();
	bool IsmTargetVSFAftNegNull();
	void SetmTargetVSFAftNegNull();
	bool IsmSFCorrectionFwdNull();
	void SetmSFCorrectionFwdNull();
	bool IsmSFCorrectionAftNull();
	void SetmSFCorrectionAftNull();
	bool IsmTargetSFBulkheadNull();
	void SetmTargetSFBulkheadNull();
	bool IsmTargetAppPosTMNull();
	void SetmTargetAppPosTMNull();
	bool IsmApplicationNull();
	void SetmApplicationNull();
	bool IsmAftBhdForAdjustmentOfSFNull();
	void SetmAftBhdForAdjustmentOfSFNull();
	bool IsmWaveBMCurveNull();
	void SetmWaveBMCurveNull();
	bool IsmDynamicLoadFactorNull();
	void SetmDynamicLoadFactorNull();
}
