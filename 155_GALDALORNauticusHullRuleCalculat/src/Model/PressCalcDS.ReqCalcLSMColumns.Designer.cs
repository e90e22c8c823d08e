#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PressCalcDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ReqCalcLSMDataTable : global::System.Data.TypedTableBase<ReqCalcLSMRow> {
            
            private global::System.Data.DataColumn columnReqCalc_Id;
            
            private global::System.Data.DataColumn columnmXPosMM;
            
            private global::System.Data.DataColumn columnmXPos;
            
            private global::System.Data.DataColumn columnmY;
            
            private global::System.Data.DataColumn columnmSlope;
            
            private global::System.Data.DataColumn columnmAngleStiffener;
            
            private global::System.Data.DataColumn columnmYs;
            
            private global::System.Data.DataColumn columnmZ;
            
            private global::System.Data.DataColumn columnmZs;
            
            private global::System.Data.DataColumn columnmZOSVPlus;
            
            private global::System.Data.DataColumn columnmCanvasTextPlate;
            
            private global::System.Data.DataColumn columnmCanvasTextStiffener;
            
            private global::System.Data.DataColumn columnmComp1OID;
            
            private global::System.Data.DataColumn columnmComp2OID;
            
            private global::System.Data.DataColumn columnmShowAllComp1;
            
            private global::System.Data.DataColumn columnmShowAllComp2;
            
            private global::System.Data.DataColumn columnmHullGirderStresses;
            
            private global::System.Data.DataColumn columnmIsCollisionBulkhead;
            
            private global::System.Data.DataColumn columnmIsProtectedFrontBulkhead;
            
            private global::System.Data.DataColumn columnmPositionLev1;
            
            private global::System.Data.DataColumn columnmGirderLev2;
            
            private global::System.Data.DataColumn columnmEdge1;
            
            private global::System.Data.DataColumn columnmEdge2;
            
            private global::System.Data.DataColumn columnmTierNumber;
            
            private global::System.Data.DataColumn columnmEppBreadth;
            
            private global::System.Data.DataColumn columnmEppLength;
            
            private global::System.Data.DataColumn columnmPlateThickness;
            
            private global::System.Data.DataColumn columnmYield;
            
            private global::System.Data.DataColumn columnmMaterialId;
            
            private global::System.Data.DataColumn columnmYieldForPlate;
            
            private global::System.Data.DataColumn columnmMaterialIdForPlate;
            
            private global::System.Data.DataColumn columnmSteelType;
            
            private global::System.Data.DataColumn columnmTensileRm;
            
            private global::System.Data.DataColumn columnmRadiusBowImpact;
            
            private global::System.Data.DataColumn columnmn_s;
            
            private global::System.Data.DataColumn columnmGirderBendingStressPlate;
            
            private global::System.Data.DataColumn columnmGirderBendingStressStiffener;
            
            private global::System.Data.DataColumn columnmLoadCondition;
            
            private global::System.Data.DataColumn columnmBendingMomentFactorBdg1;
            
            private global::System.Data.DataColumn columnmBendingMomentFactorM;
            
            private global::System.Data.DataColumn columnmBendingMomentFactorBdg3;
            
            private global::System.Data.DataColumn columnmShearForceFactor1;
            
            private global::System.Data.DataColumn columnmShearForceFactor3;
            
            private global::System.Data.DataColumn columnmBreadthB;
            
            private global::System.Data.DataColumn columnmLengthA;
            
            private global::System.Data.DataColumn columnmWebDist;
            
            private global::System.Data.DataColumn columnmStiffSpacing;
            
            private global::System.Data.DataColumn columnmSpan;
            
            private global::System.Data.DataColumn columnmSpanBend;
            
            private global::System.Data.DataColumn columnmSpanShear;
            
            private global::System.Data.DataColumn columnmCurvedPlateRadius;
            
            private global::System.Data.DataColumn columnmStiffDef;
            
            private global::System.Data.DataColumn columnmIsVerticalPlate;
            
            private global::System.Data.DataColumn columnmIsVerticalStiff;
            
            private global::System.Data.DataColumn columnmStiffenerOrientation;
            
            private global::System.Data.DataColumn columnmIsContinousStiff;
            
            private global::System.Data.DataColumn columnmLoadScenario;
            
            private global::System.Data.DataColumn columnmCsCentroidY;
            
            private global::System.Data.DataColumn columnmCsCentroidZ;
            
            private global::System.Data.DataColumn columnmCsIz;
            
            private global::System.Data.DataColumn columnmCsIy;
            
            private global::System.Data.DataColumn columnmCsIyz;
            
            private global::System.Data.DataColumn columnmBendingEfficiency;
            
            private global::System.Data.DataColumn columnmZInnerBottom_CL;
            
            private global::System.Data.DataColumn columnmTcOverrideStiffSide;
            
            private global::System.Data.DataColumn columnmTcOverridePlateSide;
            
            private global::System.Data.DataColumn columnmBoundaryEdge1;
            
            private global::System.Data.DataColumn columnmBoundaryEdge2;
            
            private global::System.Data.DataColumn columnmBucklFile;
            
            private global::System.Data.DataColumn columnmb1_BreadthDeckhouse;
            
            private global::System.Data.DataColumn columnmb1_BreadthHatchCoaming;
            
            private global::System.Data.DataColumn columnmB1_ActShipBreadthAtPos;
            
            private global::System.Data.DataColumn columnmzw_DistBLToMidHeightBhd;
            
            private global::System.Data.DataColumn columnmIsExposedToMachineryCasing;
            
            private global::System.Data.DataColumn columnmYSideShell_AtLCPz;
            
            private global::System.Data.DataColumn columnmB_B;
            
            private global::System.Data.DataColumn columnmBendingMomentFactor_f_pl;
            
            private global::System.Data.DataColumn columnmIsCutoutWithFreeEdges;
            
            private global::System.Data.DataColumn columnmIsIceLoadDistStringer;
            
            private global::System.Data.DataColumn columnmIsIceEndBracket;
            
            private global::System.Data.DataColumn columnmIceSupportFixity;
            
            private global::System.Data.DataColumn columnmIceBoundCondM0;
            
            private global::System.Data.DataColumn columnmIceBoundCondM1;
            
            private global::System.Data.DataColumn columnmPdl_s;
            
            private global::System.Data.DataColumn columnmBetaHorAng;
            
            private global::System.Data.DataColumn columnmWaterlineAng;
            
            private global::System.Data.DataColumn columnmFlareAng;
            
            private global::System.Data.DataColumn columnmZHighestDeck;
            
            private global::System.Data.DataColumn columnmIsBowDoor;
            
            private global::System.Data.DataColumn columnmBowDoorType;
            
            private global::System.Data.DataColumn columnmDeadrise;
            
            private global::System.Data.DataColumn columnmExtent_e;
            
            private global::System.Data.DataColumn columnmAlphaTier;
            
            private global::System.Data.DataColumn columnmSlosh_BreadthStringerGirder;
            
            private global::System.Data.DataColumn columnmYDeckCorner;
            
            private global::System.Data.DataColumn columnmZDeckCorner;
            
            private global::System.Data.DataColumn columnmInfo;
            
            private global::System.Data.DataColumn columnmZreq_net;
            
            private global::System.Data.DataColumn columnmZact_net;
            
            private global::System.Data.DataColumn columnmAreq;
            
            private global::System.Data.DataColumn columnmAact;
            
            private global::System.Data.DataColumn columnmIreq;
            
            private global::System.Data.DataColumn columnmIact;
            
            private global::System.Data.DataColumn columnmtw_req_net;
            
            private global::System.Data.DataColumn columnmtw_act_net;
            
            private global::System.Data.DataColumn columnmtw_yield;
            
            private global::System.Data.DataColumn columnmtw_min;
            
            private global::System.Data.DataColumn columnmtw_slend;
            
            private global::System.Data.DataColumn columnmn_bucl;
            
            private global::System.Data.DataColumn columnmn_bucl_act;
            
            private global::System.Data.DataColumn columnmtf_slend;
            
            private global::System.Data.DataColumn columnmtf_slend_act;
            
            private global::System.Data.DataColumn columnmbf_slend;
            
            private global::System.Data.DataColumn columnmbf_slend_act;
            
            private global::System.Data.DataColumn columnmIst_slend;
            
            private global::System.Data.DataColumn columnmIst_slend_act;
            
            private global::System.Data.DataColumn columnmt_req_net;
            
            private global::System.Data.DataColumn columnmt_act_net;
            
            private global::System.Data.DataColumn columnmt_yield;
            
            private global::System.Data.DataColumn columnmt_buckl;
            
            private global::System.Data.DataColumn columnmt_slend;
            
            private global::System.Data.DataColumn columnmt_min;
            
            private global::System.Data.DataColumn columnmGovCase;
            
            private global::System.Data.DataColumn columnmGovCaseStiff;
            
            private global::System.Data.DataColumn columnmResPltDesPr;
            
            private global::System.Data.DataColumn columnmResPltDesMaxP;
            
            private global::System.Data.DataColumn columnmResPltAcptCr;
            
            private global::System.Data.DataColumn columnmResPltTYieldGr;
            
            private global::System.Data.DataColumn columnmResPltTMinGr;
            
            private global::System.Data.DataColumn columnmResStfDesP;
            
            private global::System.Data.DataColumn columnmResStfDesMaxP;
            
            private global::System.Data.DataColumn columnmResStfAcptCr;
            
            private global::System.Data.DataColumn columnmResStfYieldGr;
            
            private global::System.Data.DataColumn columnmResStfYieldNetOff;
            
            private global::System.Data.DataColumn columnmResStfYieldNet;
            
            private global::System.Data.DataColumn columnmResStfAdes;
            
            private global::System.Data.DataColumn columnmResStfAreq;
            
            private global::System.Data.DataColumn columnmResStfAact;
            
            private global::System.Data.DataColumn columnmResStfWgr;
            
            private global::System.Data.DataColumn columnmResStfWdes;
            
            private global::System.Data.DataColumn columnmResStfThkMinGrWeb;
            
            private global::System.Data.DataColumn columnmResStfThkMinGr;
            
            private global::System.Data.DataColumn columnmResDesPltNPlt;
            
            private global::System.Data.DataColumn columnmResPltNPlt;
            
            private global::System.Data.DataColumn columnmResPltTBucklGr;
            
            private global::System.Data.DataColumn columnmResPltTSlendGr;
            
            private global::System.Data.DataColumn columnmResStfDesUtlzFac;
            
            private global::System.Data.DataColumn columnmResStfTwSlendGr;
            
            private global::System.Data.DataColumn columnmResStfTfSlendGr;
            
            private global::System.Data.DataColumn columnmResStfBf;
            
            private global::System.Data.DataColumn columnmResStfNetMoment;
            
            private global::System.Data.DataColumn columnmResStfBucklCap;
            
            private global::System.Data.DataColumn columnmResStfBucklLatCap;
            
            private global::System.Data.DataColumn columnmResStfBucklFlCap;
            
            private global::System.Data.DataColumn columnmResStfBucklWebCap;
            
            private global::System.Data.DataColumn columnmResStfBucklTorCap;
            
            private global::System.Data.DataColumn columnmResStfBucklIreq;
            
            private global::System.Data.DataColumn columnmResStfBucklIact;
            
            private global::System.Data.DataColumn columnmResOpenPanelBucklTool;
            
            private global::System.Data.DataColumn columnmResPltBndStrCoeff;
            
            private global::System.Data.DataColumn columnmResPltBaCoeff;
            
            private global::System.Data.DataColumn columnmResPltAaCoeff;
            
            private global::System.Data.DataColumn columnmResPltCorrFact;
            
            private global::System.Data.DataColumn columnmResStfCs;
            
            private global::System.Data.DataColumn columnmResStfShearCoeff;
            
            private global::System.Data.DataColumn columnmResStfBsCoeff;
            
            private global::System.Data.DataColumn columnmResStfAs;
            
            private global::System.Data.DataColumn columnmResStfSlendCoeffC;
            
            private global::System.Data.DataColumn columnmResStfSlendCoeffCw;
            
            private global::System.Data.DataColumn columnmResStfSlendCoeffCf;
            
            private global::System.Data.DataColumn columnmResStfBfOut;
            
            private global::System.Data.DataColumn columnmResStfAEff;
            
            private global::System.Data.DataColumn columnmLcpPlate;
            
            private global::System.Data.DataColumn columnmLcpStiffener;
            
            private global::System.Data.DataColumn columnmResStfSlendCoeffC2;
            
            private global::System.Data.DataColumn columnmResPltIceRegion;
            
            private global::System.Data.DataColumn columnmResPltIceP;
            
            private global::System.Data.DataColumn columnmResPltIceTreqGr;
            
            private global::System.Data.DataColumn columnmResStfIceRegion;
            
            private global::System.Data.DataColumn columnmResStfIceP;
            
            private global::System.Data.DataColumn columnmResStfIceSectModGrOff;
            
            private global::System.Data.DataColumn columnmResStfIceSectModGr;
            
            private global::System.Data.DataColumn columnmResStfIceShearAreaGrOff;
            
            private global::System.Data.DataColumn columnmResStfIceShearAreaGr;
            
            private global::System.Data.DataColumn columnmResStfIceTwebGr;
            
            private global::System.Data.DataColumn columnmResStfPolarTflangeGr;
            
            private global::System.Data.DataColumn columnmResStfPolarBfGr;
            
            private global::System.Data.DataColumn columnmRuleStatusYieldPlate;
            
            private global::System.Data.DataColumn columnmRuleStatusYieldPlateTt;
            
            private global::System.Data.DataColumn columnmRuleStatusYieldStiffener;
            
            private global::System.Data.DataColumn columnmRuleStatusYieldStiffenerTt;
            
            private global::System.Data.DataColumn columnmRuleStatusBucklPlate;
            
            private global::System.Data.DataColumn columnmRuleStatusBucklPlateTt;
            
            private global::System.Data.DataColumn columnmRuleStatusBucklStiffener;
            
            private global::System.Data.DataColumn columnmRuleStatusBucklStiffenerTt;
            
            private global::System.Data.DataColumn columnmRuleStatusIcePlate;
            
            private global::System.Data.DataColumn columnmRuleStatusIcePlateTt;
            
            private global::System.Data.DataColumn columnmRuleStatusIceStiffener;
            
            private global::System.Data.DataColumn columnmRuleStatusIceStiffenerTt;
            
            private global::System.Data.DataColumn columnmTcPlateUsed;
            
            private global::System.Data.DataColumn columnmTcWebUsed;
            
            private global::System.Data.DataColumn columnmTcFlangeUsed;
            
            private global::System.Data.DataColumn columnmStatus;
            
            private global::System.Data.DataColumn columnmFbdgUsed;
            
            private global::System.Data.DataColumn columnmFplUsed;
            
            private global::System.Data.DataColumn columnmWarning;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal void InitVars() {
                this.columnReqCalc_Id = base.Columns["ReqCalc_Id"];
                this.columnmXPosMM = base.Columns["mXPosMM"];
                this.columnmXPos = base.Columns["mXPos"];
                this.columnmY = base.Columns["mY"];
                this.columnmSlope = base.Columns["mSlope"];
                this.columnmAngleStiffener = base.Columns["mAngleStiffener"];
                this.columnmYs = base.Columns["mYs"];
                this.columnmZ = base.Columns["mZ"];
                this.columnmZs = base.Columns["mZs"];
                this.columnmZOSVPlus = base.Columns["mZOSVPlus"];
                this.columnmCanvasTextPlate = base.Columns["mCanvasTextPlate"];
                this.columnmCanvasTextStiffener = base.Columns["mCanvasTextStiffener"];
                this.columnmComp1OID = base.Columns["mComp1OID"];
                this.columnmComp2OID = base.Columns["mComp2OID"];
                this.columnmShowAllComp1 = base.Columns["mShowAllComp1"];
                this.columnmShowAllComp2 = base.Columns["mShowAllComp2"];
                this.columnmHullGirderStresses = base.Columns["mHullGirderStresses"];
                this.columnmIsCollisionBulkhead = base.Columns["mIsCollisionBulkhead"];
                this.columnmIsProtectedFrontBulkhead = base.Columns["mIsProtectedFrontBulkhead"];
                this.columnmPositionLev1 = base.Columns["mPositionLev1"];
                this.columnmGirderLev2 = base.Columns["mGirderLev2"];
                this.columnmEdge1 = base.Columns["mEdge1"];
                this.columnmEdge2 = base.Columns["mEdge2"];
                this.columnmTierNumber = base.Columns["mTierNumber"];
                this.columnmEppBreadth = base.Columns["mEppBreadth"];
                this.columnmEppLength = base.Columns["mEppLength"];
                this.columnmPlateThickness = base.Columns["mPlateThickness"];
                this.columnmYield = base.Columns["mYield"];
                this.columnmMaterialId = base.Columns["mMaterialId"];
                this.columnmYieldForPlate = base.Columns["mYieldForPlate"];
                this.columnmMaterialIdForPlate = base.Columns["mMaterialIdForPlate"];
                this.columnmSteelType = base.Columns["mSteelType"];
                this.columnmTensileRm = base.Columns["mTensileRm"];
                this.columnmRadiusBowImpact = base.Columns["mRadiusBowImpact"];
                this.columnmn_s = base.Columns["mn_s"];
                this.columnmGirderBendingStressPlate = base.Columns["mGirderBendingStressPlate"];
                this.columnmGirderBendingStressStiffener = base.Columns["mGirderBendingStressStiffener"];
                this.columnmLoadCondition = base.Columns["mLoadCondition"];
                this.columnmBendingMomentFactorBdg1 = base.Columns["mBendingMomentFactorBdg1"];
                this.columnmBendingMomentFactorM = base.Columns["mBendingMomentFactorM"];
                this.columnmBendingMomentFactorBdg3 = base.Columns["mBendingMomentFactorBdg3"];
                this.columnmShearForceFactor1 = base.Columns["mShearForceFactor1"];
                this.columnmShearForceFactor3 = base.Columns["mShearForceFactor3"];
                this.columnmBreadthB = base.Columns["mBreadthB"];
                this.columnmLengthA = base.Columns["mLengthA"];
                this.columnmWebDist = base.Columns["mWebDist"];
                this.columnmStiffSpacing = base.Columns["mStiffSpacing"];
                this.columnmSpan = base.Columns["mSpan"];
                this.columnmSpanBend = base.Columns["mSpanBend"];
                this.columnmSpanShear = base.Columns["mSpanShear"];
                this.columnmCurvedPlateRadius = base.Columns["mCurvedPlateRadius"];
                this.columnmStiffDef = base.Columns["mStiffDef"];
                this.columnmIsVerticalPlate = base.Columns["mIsVerticalPlate"];
                this.columnmIsVerticalStiff = base.Columns["mIsVerticalStiff"];
                this.columnmStiffenerOrientation = base.Columns["mStiffenerOrientation"];
                this.columnmIsContinousStiff = base.Columns["mIsContinousStiff"];
                this.columnmLoadScenario = base.Columns["mLoadScenario"];
                this.columnmCsCentroidY = base.Columns["mCsCentroidY"];
                this.columnmCsCentroidZ = base.Columns["mCsCentroidZ"];
                this.columnmCsIz = base.Columns["mCsIz"];
                this.columnmCsIy = base.Columns["mCsIy"];
                this.columnmCsIyz = base.Columns["mCsIyz"];
                this.columnmBendingEfficiency = base.Columns["mBendingEfficiency"];
                this.columnmZInnerBottom_CL = base.Columns["mZInnerBottom_CL"];
                this.columnmTcOverrideStiffSide = base.Columns["mTcOverrideStiffSide"];
                this.columnmTcOverridePlateSide = base.Columns["mTcOverridePlateSide"];
                this.columnmBoundaryEdge1 = base.Columns["mBoundaryEdge1"];
                this.columnmBoundaryEdge2 = base.Columns["mBoundaryEdge2"];
                this.columnmBucklFile = base.Columns["mBucklFile"];
                this.columnmb1_BreadthDeckhouse = base.Columns["mb1_BreadthDeckhouse"];
                this.columnmb1_BreadthHatchCoaming = base.Columns["mb1_BreadthHatchCoaming"];
                this.columnmB1_ActShipBreadthAtPos = base.Columns["mB1_ActShipBreadthAtPos"];
                this.columnmzw_DistBLToMidHeightBhd = base.Columns["mzw_DistBLToMidHeightBhd"];
                this.columnmIsExposedToMachineryCasing = base.Columns["mIsExposedToMachineryCasing"];
                this.columnmYSideShell_AtLCPz = base.Columns["mYSideShell_AtLCPz"];
                this.columnmB_B = base.Columns["mB_B"];
                this.columnmBendingMomentFactor_f_pl = base.Columns["mBendingMomentFactor_f_pl"];
                this.columnmIsCutoutWithFreeEdges = base.Columns["mIsCutoutWithFreeEdges"];
                this.columnmIsIceLoadDistStringer = base.Columns["mIsIceLoadDistStringer"];
                this.columnmIsIceEndBracket = base.Columns["mIsIceEndBracket"];
                this.columnmIceSupportFixity = base.Columns["mIceSupportFixity"];
                this.columnmIceBoundCondM0 = base.Columns["mIceBoundCondM0"];
                this.columnmIceBoundCondM1 = base.Columns["mIceBoundCondM1"];
                this.columnmPdl_s = base.Columns["mPdl_s"];
                this.columnmBetaHorAng = base.Columns["mBetaHorAng"];
                this.columnmWaterlineAng = base.Columns["mWaterlineAng"];
                this.columnmFlareAng = base.Columns["mFlareAng"];
                this.columnmBowImpactPressure = base.Columns["mBowImpactPressure"];
                this.columnmZHighestDeck = base.Columns["mZHighestDeck"];
                this.columnmIsBowDoor = base.Columns["mIsBowDoor"];
                this.columnmBowDoorType = base.Columns["mBowDoorType"];
                this.columnmDeadrise = base.Columns["mDeadrise"];
                this.columnmExtent_e = base.Columns["mExtent_e"];
                this.columnmAlphaTier = base.Columns["mAlphaTier"];
                this.columnmSlosh_BreadthStringerGirder = base.Columns["mSlosh_BreadthStringerGirder"];
                this.columnmYDeckCorner = base.Columns["mYDeckCorner"];
                this.columnmZDeckCorner = base.Columns["mZDeckCorner"];
                this.columnmInfo = base.Columns["mInfo"];
                this.columnmZreq_net = base.Columns["mZreq_net"];
                this.columnmZact_net = base.Columns["mZact_net"];
                this.columnmAreq = base.Columns["mAreq"];
                this.columnmAact = base.Columns["mAact"];
                this.columnmIreq = base.Columns["mIreq"];
                this.columnmIact = base.Columns["mIact"];
                this.columnmtw_req_net = base.Columns["mtw_req_net"];
                this.columnmtw_act_net = base.Columns["mtw_act_net"];
                this.columnmtw_yield = base.Columns["mtw_yield"];
                this.columnmtw_min = base.Columns["mtw_min"];
                this.columnmtw_slend = base.Columns["mtw_slend"];
                this.columnmn_bucl = base.Columns["mn_bucl"];
                this.columnmn_bucl_act = base.Columns["mn_bucl_act"];
                this.columnmtf_slend = base.Columns["mtf_slend"];
                this.columnmtf_slend_act = base.Columns["mtf_slend_act"];
                this.columnmbf_slend = base.Columns["mbf_slend"];
                this.columnmbf_slend_act = base.Columns["mbf_slend_act"];
                this.columnmIst_slend = base.Columns["mIst_slend"];
                this.columnmIst_slend_act = base.Columns["mIst_slend_act"];
                this.columnmt_req_net = base.Columns["mt_req_net"];
                this.columnmt_act_net = base.Columns["mt_act_net"];
                this.columnmt_yield = base.Columns["mt_yield"];
                this.columnmt_buckl = base.Columns["mt_buckl"];
                this.columnmt_slend = base.Columns["mt_slend"];
                this.columnmt_min = base.Columns["mt_min"];
                this.columnmGovCase = base.Columns["mGovCase"];
                this.columnmGovCaseStiff = base.Columns["mGovCaseStiff"];
                this.columnmResPltDesPr = base.Columns["mResPltDesPr"];
                this.columnmResPltDesMaxP = base.Columns["mResPltDesMaxP"];
                this.columnmResPltAcptCr = base.Columns["mResPltAcptCr"];
                this.columnmResPltTYieldGr = base.Columns["mResPltTYieldGr"];
                this.columnmResPltTMinGr = base.Columns["mResPltTMinGr"];
                this.columnmResStfDesP = base.Columns["mResStfDesP"];
                this.columnmResStfDesMaxP = base.Columns["mResStfDesMaxP"];
                this.columnmResStfAcptCr = base.Columns["mResStfAcptCr"];
                this.columnmResStfYieldGr = base.Columns["mResStfYieldGr"];
                this.columnmResStfYieldNetOff = base.Columns["mResStfYieldNetOff"];
                this.columnmResStfYieldNet = base.Columns["mResStfYieldNet"];
                this.columnmResStfAdes = base.Columns["mResStfAdes"];
                this.columnmResStfAreq = base.Columns["mResStfAreq"];
                this.columnmResStfAact = base.Columns["mResStfAact"];
                this.columnmResStfWgr = base.Columns["mResStfWgr"];
                this.columnmResStfWdes = base.Columns["mResStfWdes"];
                this.columnmResStfThkMinGrWeb = base.Columns["mResStfThkMinGrWeb"];
                this.columnmResStfThkMinGr = base.Columns["mResStfThkMinGr"];
                this.columnmResDesPltNPlt = base.Columns["mResDesPltNPlt"];
                this.columnmResPltNPlt = base.Columns["mResPltNPlt"];
                this.columnmResPltTBucklGr = base.Columns["mResPltTBucklGr"];
                this.columnmResPltTSlendGr = base.Columns["mResPltTSlendGr"];
                this.columnmResStfDesUtlzFac = base.Columns["mResStfDesUtlzFac"];
                this.columnmResStfTwSlendGr = base.Columns["mResStfTwSlendGr"];
                this.columnmResStfTfSlendGr = base.Columns["mResStfTfSlendGr"];
                this.columnmResStfBf = base.Columns["mResStfBf"];
                this.columnmResStfNetMoment = base.Columns["mResStfNetMoment"];
                this.columnmResStfBucklCap = base.Columns["mResStfBucklCap"];
                this.columnmResStfBucklLatCap = base.Columns["mResStfBucklLatCap"];
                this.columnmResStfBucklFlCap = base.Columns["mResStfBucklFlCap"];
                this.columnmResStfBucklWebCap = base.Columns["mResStfBucklWebCap"];
                this.columnmResStfBucklTorCap = base.Columns["mResStfBucklTorCap"];
                this.columnmResStfBucklIreq = base.Columns["mResStfBucklIreq"];
                this.columnmResStfBucklIact = base.Columns["mResStfBucklIact"];
                this.columnmResOpenPanelBucklTool = base.Columns["mResOpenPanelBucklTool"];
                this.columnmResPltBndStrCoeff = base.Columns["mResPltBndStrCoeff"];
                this.columnmResPltBaCoeff = base.Columns["mResPltBaCoeff"];
                this.columnmResPltAaCoeff = base.Columns["mResPltAaCoeff"];
                this.columnmResPltCorrFact = base.Columns["mResPltCorrFact"];
                this.columnmResStfCs = base.Columns["mResStfCs"];
                this.columnmResStfShearCoeff = base.Columns["mResStfShearCoeff"];
                this.columnmResStfBsCoeff = base.Columns["mResStfBsCoeff"];
                this.columnmResStfAs = base.Columns["mResStfAs"];
                this.columnmResStfSlendCoeffC = base.Columns["mResStfSlendCoeffC"];
                this.columnmResStfSlendCoeffCw = base.Columns["mResStfSlendCoeffCw"];
                this.columnmResStfSlendCoeffCf = base.Columns["mResStfSlendCoeffCf"];
                this.columnmResStfBfOut = base.Columns["mResStfBfOut"];
                this.columnmResStfAEff = base.Columns["mResStfAEff"];
                this.columnmLcpPlate = base.Columns["mLcpPlate"];
                this.columnmLcpStiffener = base.Columns["mLcpStiffener"];
                this.columnmResStfSlendCoeffC2 = base.Columns["mResStfSlendCoeffC2"];
                this.columnmResPltIceRegion = base.Columns["mResPltIceRegion"];
                this.columnmResPltIceP = base.Columns["mResPltIceP"];
                this.columnmResPltIceTreqGr = base.Columns["mResPltIceTreqGr"];
                this.columnmResStfIceRegion = base.Columns["mResStfIceRegion"];
                this.columnmResStfIceP = base.Columns["mResStfIceP"];
                this.columnmResStfIceSectModGrOff = base.Columns["mResStfIceSectModGrOff"];
                this.columnmResStfIceSectModGr = base.Columns["mResStfIceSectModGr"];
                this.columnmResStfIceShearAreaGrOff = base.Columns["mResStfIceShearAreaGrOff"];
                this.columnmResStfIceShearAreaGr = base.Columns["mResStfIceShearAreaGr"];
                this.columnmResStfIceTwebGr = base.Columns["mResStfIceTwebGr"];
                this.columnmResStfPolarTflangeGr = base.Columns["mResStfPolarTflangeGr"];
                this.columnmResStfPolarBfGr = base.Columns["mResStfPolarBfGr"];
                this.columnmRuleStatusYieldPlate = base.Columns["mRuleStatusYieldPlate"];
                this.columnmRuleStatusYieldPlateTt = base.Columns["mRuleStatusYieldPlateTt"];
                this.columnmRuleStatusYieldStiffener = base.Columns["mRuleStatusYieldStiffener"];
                this.columnmRuleStatusYieldStiffenerTt = base.Columns["mRuleStatusYieldStiffenerTt"];
                this.columnmRuleStatusBucklPlate = base.Columns["mRuleStatusBucklPlate"];
                this.columnmRuleStatusBucklPlateTt = base.Columns["mRuleStatusBucklPlateTt"];
                this.columnmRuleStatusBucklStiffener = base.Columns["mRuleStatusBucklStiffener"];
                this.columnmRuleStatusBucklStiffenerTt = base.Columns["mRuleStatusBucklStiffenerTt"];
                this.columnmRuleStatusIcePlate = base.Columns["mRuleStatusIcePlate"];
                this.columnmRuleStatusIcePlateTt = base.Columns["mRuleStatusIcePlateTt"];
                this.columnmRuleStatusIceStiffener = base.Columns["mRuleStatusIceStiffener"];
                this.columnmRuleStatusIceStiffenerTt = base.Columns["mRuleStatusIceStiffenerTt"];
                this.columnmTcPlateUsed = base.Columns["mTcPlateUsed"];
                this.columnmTcWebUsed = base.Columns["mTcWebUsed"];
                this.columnmTcFlangeUsed = base.Columns["mTcFlangeUsed"];
                this.columnmStatus = base.Columns["mStatus"];
                this.columnmFbdgUsed = base.Columns["mFbdgUsed"];
                this.columnmFplUsed = base.Columns["mFplUsed"];
                this.columnmWarning = base.Columns["mWarning"];
            }
        }
    }
}

#pragma warning restore 1591
