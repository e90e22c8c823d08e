#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.CsisModel {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class CompAndLoadsDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CLoadConditionDataTable : global::System.Data.TypedTableBase<CLoadCondition> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnCLoadCondition_Id = new global::System.Data.DataColumn("CLoadCondition_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCLoadCondition_Id);
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmId = new global::System.Data.DataColumn("mId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmId);
                this.columnmMOID = new global::System.Data.DataColumn("mMOID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMOID);
                this.columnmRuleCode = new global::System.Data.DataColumn("mRuleCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleCode);
                this.columnmIsCompLoadInput = new global::System.Data.DataColumn("mIsCompLoadInput", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsCompLoadInput);
                this.columnmAnalysisType = new global::System.Data.DataColumn("mAnalysisType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAnalysisType);
                this.columnmCibsFunctionCode = new global::System.Data.DataColumn("mCibsFunctionCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCibsFunctionCode);
                this.columnmCibsComponentCode = new global::System.Data.DataColumn("mCibsComponentCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCibsComponentCode);
                this.columnmShipID = new global::System.Data.DataColumn("mShipID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShipID);
                this.columnmDraught = new global::System.Data.DataColumn("mDraught", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDraught);
                this.columnmTAft = new global::System.Data.DataColumn("mTAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTAft);
                this.columnmTForward = new global::System.Data.DataColumn("mTForward", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTForward);
                this.columnmPressureType = new global::System.Data.DataColumn("mPressureType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPressureType);
                this.columnmSeaPressure = new global::System.Data.DataColumn("mSeaPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSeaPressure);
                this.columnmDeckPressure = new global::System.Data.DataColumn("mDeckPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDeckPressure);
                this.columnmHatchPressure = new global::System.Data.DataColumn("mHatchPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHatchPressure);
                this.columnmGM = new global::System.Data.DataColumn("mGM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGM);
                this.columnmTr = new global::System.Data.DataColumn("mTr", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTr);
                this.columnmIsKrUserDef = new global::System.Data.DataColumn("mIsKrUserDef", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsKrUserDef);
                this.columnmKr = new global::System.Data.DataColumn("mKr", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKr);
                this.columnmLoadsFileName = new global::System.Data.DataColumn("mLoadsFileName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadsFileName);
                this.columnrVessel = new global::System.Data.DataColumn("rVessel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrVessel);
                this.columnmAftEndParMidship = new global::System.Data.DataColumn("mAftEndParMidship", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftEndParMidship);
                this.columnmForwEndParMidship = new global::System.Data.DataColumn("mForwEndParMidship", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmForwEndParMidship);
                this.columnmShearForceAdjustment = new global::System.Data.DataColumn("mShearForceAdjustment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceAdjustment);
                this.columnmBendingMomentAdjustment = new global::System.Data.DataColumn("mBendingMomentAdjustment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendingMomentAdjustment);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnmType = new global::System.Data.DataColumn("mType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmType);
                this.columnmLoadingType = new global::System.Data.DataColumn("mLoadingType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadingType);
                this.columnmLoadCase = new global::System.Data.DataColumn("mLoadCase", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadCase);
                this.columnmRollRadiusOfGyration = new global::System.Data.DataColumn("mRollRadiusOfGyration", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRollRadiusOfGyration);
                this.columnmStillWaterBM = new global::System.Data.DataColumn("mStillWaterBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillWaterBM);
                this.columnmStillWaterSF = new global::System.Data.DataColumn("mStillWaterSF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillWaterSF);
                this.columnmTargetVBM = new global::System.Data.DataColumn("mTargetVBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVBM);
                this.columnmTargetVSF = new global::System.Data.DataColumn("mTargetVSF", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVSF);
                this.columnmTargetHBM = new global::System.Data.DataColumn("mTargetHBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetHBM);
                this.columnmTargetHSF = new global::System.Data.DataColumn("mTargetHSF", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetHSF);
                this.columnmTargetPosition = new global::System.Data.DataColumn("mTargetPosition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetPosition);
                this.columnmSaggingCondition = new global::System.Data.DataColumn("mSaggingCondition", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSaggingCondition);
                this.columnmHarbourCondition = new global::System.Data.DataColumn("mHarbourCondition", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHarbourCondition);
                this.columnmAssessmentPos = new global::System.Data.DataColumn("mAssessmentPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAssessmentPos);
                this.columnmCB_LC = new global::System.Data.DataColumn("mCB_LC", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCB_LC);
                this.columnmCorLoadAft = new global::System.Data.DataColumn("mCorLoadAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorLoadAft);
                this.columnmCorLoadFwd = new global::System.Data.DataColumn("mCorLoadFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorLoadFwd);
                this.columnmCorLoadMid = new global::System.Data.DataColumn("mCorLoadMid", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorLoadMid);
                this.columnmFatiguePartOfTime = new global::System.Data.DataColumn("mFatiguePartOfTime", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFatiguePartOfTime);
                this.columnmFemExtAft = new global::System.Data.DataColumn("mFemExtAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFemExtAft);
                this.columnmFemExtFwd = new global::System.Data.DataColumn("mFemExtFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFemExtFwd);
                this.columnmBendMomEndHorz = new global::System.Data.DataColumn("mBendMomEndHorz", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendMomEndHorz);
                this.columnmBendMomEndVert = new global::System.Data.DataColumn("mBendMomEndVert", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendMomEndVert);
                this.columnmAssessmenProc = new global::System.Data.DataColumn("mAssessmenProc", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAssessmenProc);
                this.columnmFatigueNo = new global::System.Data.DataColumn("mFatigueNo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFatigueNo);
                this.columnmFramePosAft = new global::System.Data.DataColumn("mFramePosAft", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFramePosAft);
                this.columnmFramePosFwd = new global::System.Data.DataColumn("mFramePosFwd", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFramePosFwd);
                this.columnmFramePosMid = new global::System.Data.DataColumn("mFramePosMid", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFramePosMid);
                this.columnmLoadingPattern = new global::System.Data.DataColumn("mLoadingPattern", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadingPattern);
                this.columnmAssemblyId = new global::System.Data.DataColumn("mAssemblyId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAssemblyId);
                this.columnmFatigueDescription = new global::System.Data.DataColumn("mFatigueDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFatigueDescription);
                this.columnmDynamicCase = new global::System.Data.DataColumn("mDynamicCase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDynamicCase);
                this.columnmMidHoldNo = new global::System.Data.DataColumn("mMidHoldNo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMidHoldNo);
                this.columnmDataVersion = new global::System.Data.DataColumn("mDataVersion", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDataVersion);
                this.columnmStillWaterBMCurve = new global::System.Data.DataColumn("mStillWaterBMCurve", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillWaterBMCurve);
                this.columnmSeaPressureType = new global::System.Data.DataColumn("mSeaPressureType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSeaPressureType);
                this.columnmStructuralWeight = new global::System.Data.DataColumn("mStructuralWeight", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStructuralWeight);
                this.columnmMemberInfoTag = new global::System.Data.DataColumn("mMemberInfoTag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMemberInfoTag);
                this.columnmHeelAngle = new global::System.Data.DataColumn("mHeelAngle", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHeelAngle);
                this.columnmHBendingMomentAdjustment = new global::System.Data.DataColumn("mHBendingMomentAdjustment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHBendingMomentAdjustment);
                this.columnmTorsionalMomentAdjustment = new global::System.Data.DataColumn("mTorsionalMomentAdjustment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTorsionalMomentAdjustment);
                this.columnmTargetTMstr = new global::System.Data.DataColumn("mTargetTMstr", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetTMstr);
                this.columnmTargetPositionVSF = new global::System.Data.DataColumn("mTargetPositionVSF", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetPositionVSF);
                this.columnmTargetPositionHBM = new global::System.Data.DataColumn("mTargetPositionHBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetPositionHBM);
                this.columnmTargetCalcPosTM = new global::System.Data.DataColumn("mTargetCalcPosTM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetCalcPosTM);
                this.columnmFactorSWVBM = new global::System.Data.DataColumn("mFactorSWVBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFactorSWVBM);
                this.columnmFactorSWVSF = new global::System.Data.DataColumn("mFactorSWVSF", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFactorSWVSF);
                this.columnmPastOperation = new global::System.Data.DataColumn("mPastOperation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPastOperation);
                this.columnmYearsAtSea = new global::System.Data.DataColumn("mYearsAtSea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYearsAtSea);
                this.columnmfe = new global::System.Data.DataColumn("mfe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmfe);
                this.columnmIgnoreMeanStresses = new global::System.Data.DataColumn("mIgnoreMeanStresses", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIgnoreMeanStresses);
                this.columnmDensityType = new global::System.Data.DataColumn("mDensityType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDensityType);
                this.columnmTargetCalcPosVBM = new global::System.Data.DataColumn("mTargetCalcPosVBM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetCalcPosVBM);
                this.columnmTargetCalcPosHBM = new global::System.Data.DataColumn("mTargetCalcPosHBM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetCalcPosHBM);
                this.columnmTargetVBMstr = new global::System.Data.DataColumn("mTargetVBMstr", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVBMstr);
                this.columnmTargetHBMstr = new global::System.Data.DataColumn("mTargetHBMstr", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetHBMstr);
                this.columnmTargetVSFFwdPos = new global::System.Data.DataColumn("mTargetVSFFwdPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVSFFwdPos);
                this.columnmTargetVSFFwdNeg = new global::System.Data.DataColumn("mTargetVSFFwdNeg", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVSFFwdNeg);
                this.columnmTargetVSFAftPos = new global::System.Data.DataColumn("mTargetVSFAftPos", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVSFAftPos);
                this.columnmTargetVSFAftNeg = new global::System.Data.DataColumn("mTargetVSFAftNeg", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetVSFAftNeg);
                this.columnmSFCorrectionFwd = new global::System.Data.DataColumn("mSFCorrectionFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSFCorrectionFwd);
                this.columnmSFCorrectionAft = new global::System.Data.DataColumn("mSFCorrectionAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSFCorrectionAft);
                this.columnmTargetSFBulkhead = new global::System.Data.DataColumn("mTargetSFBulkhead", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetSFBulkhead);
                this.columnmTargetAppPosTM = new global::System.Data.DataColumn("mTargetAppPosTM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetAppPosTM);
                this.columnmApplication = new global::System.Data.DataColumn("mApplication", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmApplication);
                this.columnmAftBhdForAdjustmentOfSF = new global::System.Data.DataColumn("mAftBhdForAdjustmentOfSF", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAftBhdForAdjustmentOfSF);
                this.columnmWaveBMCurve = new global::System.Data.DataColumn("mWaveBMCurve", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaveBMCurve);
                this.columnmDynamicLoadFactor = new global::System.Data.DataColumn("mDynamicLoadFactor", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDynamicLoadFactor);
                this.columnmFractionMaxPermissibleSWBM = new global::System.Data.DataColumn("mFractionMaxPermissibleSWBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFractionMaxPermissibleSWBM);
                this.columnmFactorWVBM = new global::System.Data.DataColumn("mFactorWVBM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFactorWVBM);
                this.columnmAdditionalLoadType = new global::System.Data.DataColumn("mAdditionalLoadType", typeof(int), null, global::System.Data.MappingType.Element);
                this.columnmAdditionalLoadType.Caption="mLoadType";
                base.Columns.Add(this.columnmAdditionalLoadType);
                this.columnmCollisionLongitudinalAccelerationFactor = new global::System.Data.DataColumn("mCollisionLongitudinalAccelerationFactor", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCollisionLongitudinalAccelerationFactor);
                this.columnmPosAftTargetBhd = new global::System.Data.DataColumn("mPosAftTargetBhd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPosAftTargetBhd);
                this.columnmPosFwdTargetBhd = new global::System.Data.DataColumn("mPosFwdTargetBhd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPosFwdTargetBhd);
                this.columnmMasterC_OID = new global::System.Data.DataColumn("mMasterC_OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMasterC_OID);
                this.columnmStillWaterBMCurveSag = new global::System.Data.DataColumn("mStillWaterBMCurveSag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillWaterBMCurveSag);
                this.columnmStillWaterBMCurveHog = new global::System.Data.DataColumn("mStillWaterBMCurveHog", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillWaterBMCurveHog);
                this.columnmWaveBMCurveSag = new global::System.Data.DataColumn("mWaveBMCurveSag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaveBMCurveSag);
                this.columnmWaveBMCurveHog = new global::System.Data.DataColumn("mWaveBMCurveHog", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaveBMCurveHog);
                this.columnmHorizontalWaveBMCurve = new global::System.Data.DataColumn("mHorizontalWaveBMCurve", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHorizontalWaveBMCurve);
                this.columnmVerticalStillwaterSFCurvePos = new global::System.Data.DataColumn("mVerticalStillwaterSFCurvePos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVerticalStillwaterSFCurvePos);
                this.columnmVerticalStillwaterSFCurveNeg = new global::System.Data.DataColumn("mVerticalStillwaterSFCurveNeg", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVerticalStillwaterSFCurveNeg);
                this.columnmVerticalWaveSFCurvePos = new global::System.Data.DataColumn("mVerticalWaveSFCurvePos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVerticalWaveSFCurvePos);
                this.columnmVerticalWaveSFCurveNeg = new global::System.Data.DataColumn("mVerticalWaveSFCurveNeg", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVerticalWaveSFCurveNeg);
                this.columnmStillwaterTorsionCurve = new global::System.Data.DataColumn("mStillwaterTorsionCurve", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStillwaterTorsionCurve);
                this.columnmWaveTorsionCurve = new global::System.Data.DataColumn("mWaveTorsionCurve", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaveTorsionCurve);
                this.columnmBiMoment_OST_1P = new global::System.Data.DataColumn("mBiMoment_OST_1P", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OST_1P);
                this.columnmBiMoment_OST_2P = new global::System.Data.DataColumn("mBiMoment_OST_2P", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OST_2P);
                this.columnmBiMoment_OST_1S = new global::System.Data.DataColumn("mBiMoment_OST_1S", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OST_1S);
                this.columnmBiMoment_OST_2S = new global::System.Data.DataColumn("mBiMoment_OST_2S", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OST_2S);
                this.columnmBiMoment_OSA_1P = new global::System.Data.DataColumn("mBiMoment_OSA_1P", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OSA_1P);
                this.columnmBiMoment_OSA_2P = new global::System.Data.DataColumn("mBiMoment_OSA_2P", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OSA_2P);
                this.columnmBiMoment_OSA_1S = new global::System.Data.DataColumn("mBiMoment_OSA_1S", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OSA_1S);
                this.columnmBiMoment_OSA_2S = new global::System.Data.DataColumn("mBiMoment_OSA_2S", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBiMoment_OSA_2S);
                this.columnmIsFSRUMode = new global::System.Data.DataColumn("mIsFSRUMode", typeof(bool), null, global::System.Data.MappingType.Element);
                this.columnmIsFSRUMode.DefaultValue=false;
                base.Columns.Add(this.columnmIsFSRUMode);
                this.columnmAcceleration_l = new global::System.Data.DataColumn("mAcceleration_l", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAcceleration_l);
                this.columnmAcceleration_t = new global::System.Data.DataColumn("mAcceleration_t", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAcceleration_t);
                this.columnmAcceleration_v = new global::System.Data.DataColumn("mAcceleration_v", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAcceleration_v);
                this.columnmFeAnalysisLoadId = new global::System.Data.DataColumn("mFeAnalysisLoadId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFeAnalysisLoadId);
                this.columnmDisplacement = new global::System.Data.DataColumn("mDisplacement", typeof(double), null, global::System.Data.MappingType.Element);
                this.columnmDisplacement.DefaultValue=((double)(0D));
                base.Columns.Add(this.columnmDisplacement);
                this.columnmWaterPlaneArea = new global::System.Data.DataColumn("mWaterPlaneArea", typeof(double), null, global::System.Data.MappingType.Element);
                this.columnmWaterPlaneArea.DefaultValue=((double)(0D));
                base.Columns.Add(this.columnmWaterPlaneArea);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCLoadCondition_Id}, true));
                this.columnCLoadCondition_Id.AutoIncrement = true;
                this.columnCLoadCondition_Id.AllowDBNull = false;
                this.columnCLoadCondition_Id.Unique = true;
                this.columnCLoadCondition_Id.Namespace = "http://tempuri.org/CompAndLoadsDS.xsd";
                this.ExtendedProperties.Add("typedName", "CLoadCondition");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CLoadCondition NewCLoadCondition() {
                return ((CLoadCondition)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CLoadCondition(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CLoadCondition);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CLoadConditionChanged != null)) {
                    this.CLoadConditionChanged(this, new CLoadConditionChangeEvent(((CLoadCondition)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CLoadConditionChanging != null)) {
                    this.CLoadConditionChanging(this, new CLoadConditionChangeEvent(((CLoadCondition)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CLoadConditionDeleted != null)) {
                    this.CLoadConditionDeleted(this, new CLoadConditionChangeEvent(((CLoadCondition)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CLoadConditionDeleting != null)) {
                    this.CLoadConditionDeleting(this, new CLoadConditionChangeEvent(((CLoadCondition)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveCLoadCondition(CLoadCondition row) {
                this.Rows.Remove(row);
            }
        }
    }
}
#pragma warning restore 1591
