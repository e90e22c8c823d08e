namespace GALDALOR.Nauticus.Hull.CsisModel
{


    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("CompAndLoadsDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class CompAndLoadsDS : global::System.Data.DataSet
    {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CLoadConditionDataTable : global::System.Data.TypedTableBase<CLoadCondition>
        {

            /// <remarks/>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            public event CLoadConditionChangeEventHandler CLoadConditionDeleting;

            /// <remarks/>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            public event CLoadConditionChangeEventHandler CLoadConditionDeleted;

            /// <remarks/>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            public void AddCLoadCondition(CLoadCondition row) => Rows.Add(row);

            /// <remarks/>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            public CLoadCondition AddCLoadCondition(string mName, string mId, string mMOID, int mRuleCode,
                                                    bool mIsCompLoadInput, int mAnalysisType, string mCibsFunctionCode,
                                                    string mCibsComponentCode, string mShipID, double mDraught,
                                                    double mTAft, double mTForward, int mPressureType,
                                                    double mSeaPressure, double mDeckPressure, double mHatchPressure,
                                                    double mGM, double mTr, bool mIsKrUserDef, double mKr,
                                                    string mLoadsFileName, string rVessel, string mAftEndParMidship,
                                                    string mForwEndParMidship, int mShearForceAdjustment,
                                                    int mBendingMomentAdjustment, string C_OID, int mType,
                                                    int mLoadingType, int mLoadCase, double mRollRadiusOfGyration,
                                                    double mStillWaterBM, string mStillWaterSF, double mTargetVBM,
                                                    double mTargetVSF, double mTargetHBM, double mTargetHSF,
                                                    double mTargetPosition, bool mSaggingCondition,
                                                    bool mHarbourCondition, double mAssessmentPos, double mCB_LC,
                                                    double mCorLoadAft, double mCorLoadFwd, double mCorLoadMid,
                                                    double mFatiguePartOfTime, double mFemExtAft, double mFemExtFwd,
                                                    double mBendMomEndHorz, double mBendMomEndVert, int mAssessmenProc,
                                                    int mFatigueNo, int mFramePosAft, int mFramePosFwd,
                                                    int mFramePosMid, int mLoadingPattern, string mAssemblyId,
                                                    string mFatigueDescription, string mDynamicCase, int mMidHoldNo,
                                                    int mDataVersion, string mStillWaterBMCurve, int mSeaPressureType,
                                                    bool mStructuralWeight, string mMemberInfoTag, double mHeelAngle,
                                                    int mHBendingMomentAdjustment, int mTorsionalMomentAdjustment,
                                                    string mTargetTMstr, double mTargetPositionVSF,
                                                    double mTargetPositionHBM, int mTargetCalcPosTM,
                                                    double mFactorSWVBM, double mFactorSWVSF, bool mPastOperation,
                                                    double mYearsAtSea, double mfe, bool mIgnoreMeanStresses,
                                                    int mDensityType, int mTargetCalcPosVBM, int mTargetCalcPosHBM,
                                                    string mTargetVBMstr, string mTargetHBMstr,
                                                    double mTargetVSFFwdPos, double mTargetVSFFwdNeg,
                                                    double mTargetVSFAftPos, double mTargetVSFAftNeg,
                                                    double mSFCorrectionFwd, double mSFCorrectionAft,
                                                    int mTargetSFBulkhead, double mTargetAppPosTM, int mApplication,
                                                    int mAftBhdForAdjustmentOfSF, string mWaveBMCurve,
                                                    double mDynamicLoadFactor, double mFractionMaxPermissibleSWBM,
                                                    double mFactorWVBM, int mAdditionalLoadType,
                                                    double mCollisionLongitudinalAccelerationFactor,
                                                    double mPosAftTargetBhd, double mPosFwdTargetBhd, string mMasterC_OID,
                                                    string mStillWaterBMCurveSag, string mStillWaterBMCurveHog,
                                                    string mWaveBMCurveSag,
                                                    string mWaveBMCurveHog, string mHorizontalWaveBMCurve,
                                                    string mVerticalStillwaterSFCurvePos,
                                                    string mVerticalStillwaterSFCurveNeg, string mVerticalWaveSFCurvePos,
                                                    string mVerticalWaveSFCurveNeg, string mStillwaterTorsionCurve,
                                                    string mWaveTorsionCurve, string mBiMoment_OST_1P,
                                                    string mBiMoment_OST_2P, string mBiMoment_OST_1S,
                                                    string mBiMoment_OST_2S, string mBiMoment_OSA_1P,
                                                    string mBiMoment_OSA_2P, string mBiMoment_OSA_1S,
                                                    string mBiMoment_OSA_2S, bool mIsFSRUMode, double mAcceleration_l,
                                                    double mAcceleration_t, double mAcceleration_v,
                                                    string mFeAnalysisLoadId, double mDisplacement,
                                                    double mWaterPlaneArea)
            {
                CLoadCondition rowCLoadCondition = (CLoadCondition) NewRow();
                object[] columnValuesArray = new object[] {
                                                              null, mName, mId, mMOID, mRuleCode, mIsCompLoadInput, mAnalysisType, mCibsFunctionCode, mCibsComponentCode, mShipID,
                                                              mDraught, mTAft, mTForward, mPressureType, mSeaPressure, mDeckPressure, mHatchPressure, mGM, mTr, mIsKrUserDef, mKr,
                                                              mLoadsFileName, rVessel, mAftEndParMidship, mForwEndParMidship, mShearForceAdjustment, mBendingMomentAdjustment,
                                                              C_OID, mType, mLoadingType, mLoadCase, mRollRadiusOfGyration, mStillWaterBM, mStillWaterSF, mTargetVBM, mTargetVSF,
                                                              mTargetHBM, mTargetHSF, mTargetPosition, mSaggingCondition, mHarbourCondition, mAssessmentPos, mCB_LC, mCorLoadAft,
                                                              mCorLoadFwd, mCorLoadMid, mFatiguePartOfTime, mFemExtAft, mFemExtFwd, mBendMomEndHorz, mBendMomEndVert,
                                                              mAssessmenProc, mFatigueNo, mFramePosAft, mFramePosFwd, mFramePosMid, mLoadingPattern, mAssemblyId,
                                                              mFatigueDescription, mDynamicCase, mMidHoldNo, mDataVersion, mStillWaterBMCurve, mSeaPressureType, mStructuralWeight,
                                                              mMemberInfoTag, mHeelAngle, mHBendingMomentAdjustment, mTorsionalMomentAdjustment, mTargetTMstr, mTargetPositionVSF,
                                                              mTargetPositionHBM, mTargetCalcPosTM, mFactorSWVBM, mFactorSWVSF, mPastOperation, mYearsAtSea, mfe,
                                                              mIgnoreMeanStresses, mDensityType, mTargetCalcPosVBM, mTargetCalcPosHBM, mTargetVBMstr, mTargetHBMstr,
                                                              mTargetVSFFwdPos, mTargetVSFFwdNeg, mTargetVSFAftPos, mTargetVSFAftNeg, mSFCorrectionFwd, mSFCorrectionAft,
                                                              mTargetSFBulkhead, mTargetAppPosTM, mApplication, mAftBhdForAdjustmentOfSF,  mWaveBMCurve, mDynamicLoadFactor,
                                                              mFractionMaxPermissibleSWBM, mFactorWVBM, mAdditionalLoadType, mCollisionLongitudinalAccelerationFactor, mPosAftTargetBhd,
                                                              mPosFwdTargetBhd, mMasterC_OID, mStillWaterBMCurveSag, mStillWaterBMCurveHog, mWaveBMCurveSag, mWaveBMCurveHog,
                                                              mHorizontalWaveBMCurve, mVerticalStillwaterSFCurvePos, mVerticalStillwaterSFCurveNeg, mVerticalWaveSFCurvePos,
                                                              mVerticalWaveSFCurveNeg, mStillwaterTorsionCurve, mWaveTorsionCurve, mBiMoment_OST_1P, mBiMoment_OST_2P,
                                                              mBiMoment_OST_1S, mBiMoment_OST_2S, mBiMoment_OSA_1P, mBiMoment_OSA_2P, mBiMoment_OSA_1S, mBiMoment_OSA_2S,
                                                              mIsFSRUMode, mAcceleration_l, mAcceleration_t, mAcceleration_v, mFeAnalysisLoadId, mDisplacement, mWaterPlaneArea
                                                          };
                rowCLoadCondition.ItemArray = columnValuesArray;
                Rows.Add(rowCLoadCondition);
                return rowCLoadCondition;
            }

            /// <remarks/>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            public override global::System.Data.DataTable Clone()
            {
                CLoadConditionDataTable cln = (CLoadConditionDataTable) base.Clone();
                cln.InitVars();
                return cln;
            }

            /// <remarks/>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() => new CLoadConditionDataTable();

            /// <remarks/>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator",
                                                                    "17.0.0.0")]
            internal void InitVars()
            {
                columnCLoadCondition_Id = base.Columns["CLoadCondition_Id"];
                this.columnmName = base.Columns["mName"];
                this.columnmId = base.Columns["mId"];
                this.columnmMOID = base.Columns["mMOID"];
                this.columnmRuleCode = base.Columns["mRuleCode"];
                this.columnmIsCompLoadInput = base.Columns["mIsCompLoadInput"];
                this.columnmAnalysisType = base.Columns["mAnalysisType"];
                this.columnmCibsFunctionCode = base.Columns["mCibsFunctionCode"];
                this.columnmCibsComponentCode = base.Columns["mCibsComponentCode"];
                this.columnmShipID = base.Columns["mShipID"];
                this.columnmDraught = base.Columns["mDraught"];
                this.columnmTAft = base.Columns["mTAft"];
                this.columnmTForward = base.Columns["mTForward"];
                this.columnmPressureType = base.Columns["mPressureType"];
                this.columnmSeaPressure = base.Columns["mSeaPressure"];
                this.columnmDeckPressure = base.Columns["mDeckPressure"];
                this.columnmHatchPressure = base.Columns["mHatchPressure"];
                this.columnmGM = base.Columns["mGM"];
                this.columnmTr = base.Columns["mTr"];
                this.columnmIsKrUserDef = base.Columns["mIsKrUserDef"];
                this.columnmKr = base.Columns["mKr"];
                this.columnmLoadsFileName = base.Columns["mLoadsFileName"];
                this.columnrVessel = base.Columns["rVessel"];
                this.columnmAftEndParMidship = base.Columns["mAftEndParMidship"];
                this.columnmForwEndParMidship = base.Columns["mForwEndParMidship"];
                this.columnmShearForceAdjustment = base.Columns["mShearForceAdjustment"];
                this.columnmBendingMomentAdjustment = base.Columns["mBendingMomentAdjustment"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnmType = base.Columns["mType"];
                this.columnmLoadingType = base.Columns["mLoadingType"];
                this.columnmLoadCase = base.Columns["mLoadCase"];
                this.columnmRollRadiusOfGyration = base.Columns["mRollRadiusOfGyration"];
                this.columnmStillWaterBM = base.Columns["mStillWaterBM"];
                this.columnmStillWaterSF = base.Columns["mStillWaterSF"];
                this.columnmTargetVBM = base.Columns["mTargetVBM"];
                this.columnmTargetVSF = base.Columns["mTargetVSF"];
                this.columnmTargetHBM = base.Columns["mTargetHBM"];
                this.columnmTargetHSF = base.Columns["mTargetHSF"];
                this.columnmTargetPosition = base.Columns["mTargetPosition"];
                this.columnmSaggingCondition = base.Columns["mSaggingCondition"];
                this.columnmHarbourCondition = base.Columns["mHarbourCondition"];
                this.columnmAssessmentPos = base.Columns["mAssessmentPos"];
                this.columnmCB_LC = base.Columns["mCB_LC"];
                this.columnmCorLoadAft = base.Columns["mCorLoadAft"];
                this.columnmCorLoadFwd = base.Columns["mCorLoadFwd"];
                this.columnmCorLoadMid = base.Columns["mCorLoadMid"];
                this.columnmFatiguePartOfTime = base.Columns["mFatiguePartOfTime"];
                this.columnmFemExtAft = base.Columns["mFemExtAft"];
                this.columnmFemExtFwd = base.Columns["mFemExtFwd"];
                this.columnmBendMomEndHorz = base.Columns["mBendMomEndHorz"];
                this.columnmBendMomEndVert = base.Columns["mBendMomEndVert"];
                this.columnmAssessmenProc = base.Columns["mAssessmenProc"];
                this.columnmFatigueNo = base.Columns["mFatigueNo"];
                this.columnmFramePosAft = base.Columns["mFramePosAft"];
                this.columnmFramePosFwd = base.Columns["mFramePosFwd"];
                this.columnmFramePosMid = base.Columns["mFramePosMid"];
                this.columnmLoadingPattern = base.Columns["mLoadingPattern"];
                this.columnmAssemblyId = base.Columns["mAssemblyId"];
                this.columnmFatigueDescription = base.Columns["mFatigueDescription"];
                this.columnmDynamicCase = base.Columns["mDynamicCase"];
                this.columnmMidHoldNo = base.Columns["mMidHoldNo"];
                this.columnmDataVersion = base.Columns["mDataVersion"];
                this.columnmStillWaterBMCurve = base.Columns["mStillWaterBMCurve"];
                this.columnmSeaPressureType = base.Columns["mSeaPressureType"];
                this.columnmStructuralWeight = base.Columns["mStructuralWeight"];
                this.columnmMemberInfoTag = base.Columns["mMemberInfoTag"];
                this.columnmHeelAngle = base.Columns["mHeelAngle"];
                this.columnmHBendingMomentAdjustment = base.Columns["mHBendingMomentAdjustment"];
                this.columnmTorsionalMomentAdjustment = base.Columns["mTorsionalMomentAdjustment"];
                this.columnmTargetTMstr = base.Columns["mTargetTMstr"];
                this.columnmTargetPositionVSF = base.Columns["mTargetPositionVSF"];
                this.columnmTargetPositionHBM = base.Columns["mTargetPositionHBM"];
                this.columnmTargetCalcPosTM = base.Columns["mTargetCalcPosTM"];
                this.columnmFactorSWVBM = base.Columns["mFactorSWVBM"];
                this.columnmFactorSWVSF = base.Columns["mFactorSWVSF"];
                this.columnmPastOperation = base.Columns["mPastOperation"];
                this.columnmYearsAtSea = base.Columns["mYearsAtSea"];
                this.columnmfe = base.Columns["mfe"];
                this.columnmIgnoreMeanStresses = base.Columns["mIgnoreMeanStresses"];
                this.columnmDensityType = base.Columns["mDensityType"];
                this.columnmTargetCalcPosVBM = base.Columns["mTargetCalcPosVBM"];
                this.columnmTargetCalcPosHBM = base.Columns["mTargetCalcPosHBM"];
                this.columnmTargetVBMstr = base.Columns["mTargetVBMstr"];
                this.columnmTargetHBMstr = base.Columns["mTargetHBMstr"];
                this.columnmTargetVSFFwdPos = base.Columns["mTargetVSFFwdPos"];
                this.columnmTargetVSFFwdNeg = base.Columns["mTargetVSFFwdNeg"];
                this.columnmTargetVSFAftPos = base.Columns["mTargetVSFAftPos"];
                this.columnmTargetVSFAftNeg = base.Columns["mTargetVSFAftNeg"];
                this.columnmSFCorrectionFwd = base.Columns["mSFCorrectionFwd"];
                this.columnmSFCorrectionAft = base.Columns["mSFCorrectionAft"];
                this.columnmTargetSFBulkhead = base.Columns["mTargetSFBulkhead"];
                this.columnmTargetAppPosTM = base.Columns["mTargetAppPosTM"];
                this.columnmApplication = base.Columns["mApplication"];
                this.columnmAftBhdForAdjustmentOfSF = base.Columns["mAftBhdForAdjustmentOfSF"];
                this.columnmWaveBMCurve = base.Columns["mWaveBMCurve"];
                this.columnmDynamicLoadFactor = base.Columns["mDynamicLoadFactor"];
                this.columnmFractionMaxPermissibleSWBM = base.Columns["mFractionMaxPermissibleSWBM"];
                this.columnmFactorWVBM = base.Columns["mFactorWVBM"];
                this.columnmAdditionalLoadType = base.Columns["mAdditionalLoadType"];
                this.columnmCollisionLongitudinalAccelerationFactor =
                    base.Columns["mCollisionLongitudinalAccelerationFactor"];
                this.columnmPosAftTargetBhd = base.Columns["mPosAftTargetBhd"];
                this.columnmPosFwdTargetBhd = base.Columns["mPosFwdTargetBhd"];
                this.columnmMasterC_OID = base.Columns["mMasterC_OID"];
                this.columnmStillWaterBMCurveSag = base.Columns["mStillWaterBMCurveSag"];
                this.columnmStillWaterBMCurveHog = base.Columns["mStillWaterBMCurveHog"];
                this.columnmWaveBMCurveSag = base.Columns["mWaveBMCurveSag"];
                this.columnmWaveBMCurveHog = base.Columns["mWaveBMCurveHog"];
                this.columnmHorizontalWaveBMCurve = base.Columns["mHorizontalWaveBMCurve"];
                this.columnmVerticalStillwaterSFCurvePos = base.Columns["mVerticalStillwaterSFCurvePos"];
                this.columnmVerticalStillwaterSFCurveNeg = base.Columns["mVerticalStillwaterSFCurveNeg"];
                this.columnmVerticalWaveSFCurvePos = base.Columns["mVerticalWaveSFCurvePos"];
                this.columnmVerticalWaveSFCurveNeg = base.Columns["mVerticalWaveSFCurveNeg"];
                this.columnmStillwaterTorsionCurve = base.Columns["mStillwaterTorsionCurve"];
                this.columnmWaveTorsionCurve = base.Columns["mWaveTorsionCurve"];
                this.columnmBiMoment_OST_1P = base.Columns["mBiMoment_OST_1P"];
                this.columnmBiMoment_OST_2P = base.Columns["mBiMoment_OST_2P"];
                this.columnmBiMoment_OST_1S = base.Columns["mBiMoment_OST_1S"];
                this.columnmBiMoment_OST_2S = base.Columns["mBiMoment_OST_2S"];
                this.columnmBiMoment_OSA_1P = base.Columns["mBiMoment_OSA_1P"];
                this.columnmBiMoment_OSA_2P = base.Columns["mBiMoment_OSA_2P"];
                this.columnmBiMoment_OSA_1S = base.Columns["mBiMoment_OSA_1S"];
                this.columnmBiMoment_OSA_2S = base.Columns["mBiMoment_OSA_2S"];
                this.columnmIsFSRUMode = base.Columns["mIsFSRUMode"];
                this.columnmAcceleration_l = base.Columns["mAcceleration_l"];
                this.columnmAcceleration_t = base.Columns["mAcceleration_t"];
                this.columnmAcceleration_v = base.Columns["mAcceleration_v"];
                this.columnmFeAnalysisLoadId = base.Columns["mFeAnalysisLoadId"];
                this.columnmDisplacement = base.Columns["mDisplacement"];
                this.columnmWaterPlaneArea = base.Columns["mWaterPlaneArea"];
            }
        }
    }
}
#pragma warning restore 1591
