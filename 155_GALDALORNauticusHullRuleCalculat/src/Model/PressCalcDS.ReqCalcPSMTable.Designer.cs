namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PressCalcDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class PressCalcDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ReqCalcPSMDataTable : global::System.Data.TypedTableBase<ReqCalcPSMRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnReqCalcPSM_Id = new global::System.Data.DataColumn("ReqCalcPSM_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReqCalcPSM_Id);
                this.columnmXPosMM = new global::System.Data.DataColumn("mXPosMM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPosMM);
                this.columnmXPos = new global::System.Data.DataColumn("mXPos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPos);
                this.columnmY = new global::System.Data.DataColumn("mY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY);
                this.columnmZ = new global::System.Data.DataColumn("mZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ);
                this.columnmComp1OID = new global::System.Data.DataColumn("mComp1OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp1OID);
                this.columnmComp2OID = new global::System.Data.DataColumn("mComp2OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp2OID);
                this.columnmShowAllComp1 = new global::System.Data.DataColumn("mShowAllComp1", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShowAllComp1);
                this.columnmShowAllComp2 = new global::System.Data.DataColumn("mShowAllComp2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShowAllComp2);
                this.columnmPositionLev1 = new global::System.Data.DataColumn("mPositionLev1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPositionLev1);
                this.columnmGirderLev2 = new global::System.Data.DataColumn("mGirderLev2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGirderLev2);
                this.columnmIsBelowLongBhd = new global::System.Data.DataColumn("mIsBelowLongBhd", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsBelowLongBhd);
                this.columnmIsUpperSurfaceComp = new global::System.Data.DataColumn("mIsUpperSurfaceComp", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsUpperSurfaceComp);
                this.columnmIsInAftPeakTank = new global::System.Data.DataColumn("mIsInAftPeakTank", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsInAftPeakTank);
                this.columnmMaterialId = new global::System.Data.DataColumn("mMaterialId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaterialId);
                this.columnmPlateThickness = new global::System.Data.DataColumn("mPlateThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPlateThickness);
                this.columnmPlateWidth = new global::System.Data.DataColumn("mPlateWidth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPlateWidth);
                this.columnmPSMWebThickness = new global::System.Data.DataColumn("mPSMWebThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPSMWebThickness);
                this.columnmFlangeThickness = new global::System.Data.DataColumn("mFlangeThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFlangeThickness);
                this.columnmFlangeWidth = new global::System.Data.DataColumn("mFlangeWidth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFlangeWidth);
                this.columnmSectModOff = new global::System.Data.DataColumn("mSectModOff", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSectModOff);
                this.columnmAshrOff = new global::System.Data.DataColumn("mAshrOff", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAshrOff);
                this.columnmIsBulb = new global::System.Data.DataColumn("mIsBulb", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsBulb);
                this.columnmEquivBulbFlangeWidth = new global::System.Data.DataColumn("mEquivBulbFlangeWidth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEquivBulbFlangeWidth);
                this.columnmEquivBulbFlangeThickness = new global::System.Data.DataColumn("mEquivBulbFlangeThickness", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEquivBulbFlangeThickness);
                this.columnmMaterialIdAttachedPlateFlange = new global::System.Data.DataColumn("mMaterialIdAttachedPlateFlange", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaterialIdAttachedPlateFlange);
                this.columnmLoadCondition = new global::System.Data.DataColumn("mLoadCondition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadCondition);
                this.columnmBendingMomentFactorBdg1 = new global::System.Data.DataColumn("mBendingMomentFactorBdg1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendingMomentFactorBdg1);
                this.columnmBendingMomentFactorBdg2 = new global::System.Data.DataColumn("mBendingMomentFactorBdg2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendingMomentFactorBdg2);
                this.columnmBendingMomentFactorBdg3 = new global::System.Data.DataColumn("mBendingMomentFactorBdg3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBendingMomentFactorBdg3);
                this.columnmShearForceFactor1 = new global::System.Data.DataColumn("mShearForceFactor1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceFactor1);
                this.columnmShearForceFactor3 = new global::System.Data.DataColumn("mShearForceFactor3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceFactor3);
                this.columnmIsFbdg1Overridden = new global::System.Data.DataColumn("mIsFbdg1Overridden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsFbdg1Overridden);
                this.columnmIsFbdg2Overridden = new global::System.Data.DataColumn("mIsFbdg2Overridden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsFbdg2Overridden);
                this.columnmIsFbdg3Overridden = new global::System.Data.DataColumn("mIsFbdg3Overridden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsFbdg3Overridden);
                this.columnmIsFshr1Overridden = new global::System.Data.DataColumn("mIsFshr1Overridden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsFshr1Overridden);
                this.columnmIsFshr3Overridden = new global::System.Data.DataColumn("mIsFshr3Overridden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsFshr3Overridden);
                this.columnmSpacing = new global::System.Data.DataColumn("mSpacing", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpacing);
                this.columnmSpanBend = new global::System.Data.DataColumn("mSpanBend", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpanBend);
                this.columnmSpanShear = new global::System.Data.DataColumn("mSpanShear", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpanShear);
                this.columnmStiffId = new global::System.Data.DataColumn("mStiffId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStiffId);
                this.columnmStiffDef = new global::System.Data.DataColumn("mStiffDef", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStiffDef);
                this.columnmLoadScenario = new global::System.Data.DataColumn("mLoadScenario", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadScenario);
                this.columnmIsCollisionBulkhead = new global::System.Data.DataColumn("mIsCollisionBulkhead", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsCollisionBulkhead);
                this.columnmYSideShell_AtLCPz = new global::System.Data.DataColumn("mYSideShell_AtLCPz", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYSideShell_AtLCPz);
                this.columnmTcOverridePSMFacePlateSide = new global::System.Data.DataColumn("mTcOverridePSMFacePlateSide", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcOverridePSMFacePlateSide);
                this.columnmTcOverridePSMSide = new global::System.Data.DataColumn("mTcOverridePSMSide", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcOverridePSMSide);
                this.columnmTcOverrideAttachedPlateFlange = new global::System.Data.DataColumn("mTcOverrideAttachedPlateFlange", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcOverrideAttachedPlateFlange);
                this.columnmYDeckcCorner = new global::System.Data.DataColumn("mYDeckcCorner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYDeckcCorner);
                this.columnmZDeckcCorner = new global::System.Data.DataColumn("mZDeckcCorner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZDeckcCorner);
                this.columnmPdlsOverride = new global::System.Data.DataColumn("mPdlsOverride", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPdlsOverride);
                this.columnmAlphaFlareAngle = new global::System.Data.DataColumn("mAlphaFlareAngle", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAlphaFlareAngle);
                this.columnmBetaHorAng = new global::System.Data.DataColumn("mBetaHorAng", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBetaHorAng);
                this.columnmB_B = new global::System.Data.DataColumn("mB_B", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmB_B);
                this.columnms_w = new global::System.Data.DataColumn("ms_w", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnms_w);
                this.columnmInfo = new global::System.Data.DataColumn("mInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInfo);
                this.columnmZreq_net = new global::System.Data.DataColumn("mZreq_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZreq_net);
                this.columnmZact_net = new global::System.Data.DataColumn("mZact_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZact_net);
                this.columnmtw_req_net = new global::System.Data.DataColumn("mtw_req_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmtw_req_net);
                this.columnmtw_act_net = new global::System.Data.DataColumn("mtw_act_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmtw_act_net);
                this.columnmtw_yield = new global::System.Data.DataColumn("mtw_yield", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmtw_yield);
                this.columnmtw_min = new global::System.Data.DataColumn("mtw_min", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmtw_min);
                this.columnmt_req_net = new global::System.Data.DataColumn("mt_req_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmt_req_net);
                this.columnmt_act_net = new global::System.Data.DataColumn("mt_act_net", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmt_act_net);
                this.columnmt_yield = new global::System.Data.DataColumn("mt_yield", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmt_yield);
                this.columnmt_slend = new global::System.Data.DataColumn("mt_slend", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmt_slend);
                this.columnmt_min = new global::System.Data.DataColumn("mt_min", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmt_min);
                this.columnmGovCase = new global::System.Data.DataColumn("mGovCase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGovCase);
                this.columnmGovCaseStiff = new global::System.Data.DataColumn("mGovCaseStiff", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGovCaseStiff);
                this.columnmResStfDesP = new global::System.Data.DataColumn("mResStfDesP", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResStfDesP);
                this.columnmResStfDesMaxP = new global::System.Data.DataColumn("mResStfDesMaxP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResStfDesMaxP);
                this.columnmResStfAcptCr = new global::System.Data.DataColumn("mResStfAcptCr", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResStfAcptCr);
                this.columnmResStfYieldGr = new global::System.Data.DataColumn("mResStfYieldGr", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResStfYieldGr);
                this.columnmResSectModOff = new global::System.Data.DataColumn("mResSectModOff", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResSectModOff);
                this.columnmResSectModReq = new global::System.Data.DataColumn("mResSectModReq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResSectModReq);
                this.columnmResSectModReqPos1 = new global::System.Data.DataColumn("mResSectModReqPos1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResSectModReqPos1);
                this.columnmResSectModReqPos2 = new global::System.Data.DataColumn("mResSectModReqPos2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResSectModReqPos2);
                this.columnmResSectModReqPos3 = new global::System.Data.DataColumn("mResSectModReqPos3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResSectModReqPos3);
                this.columnmResAshrOff = new global::System.Data.DataColumn("mResAshrOff", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResAshrOff);
                this.columnmResAshrDes = new global::System.Data.DataColumn("mResAshrDes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResAshrDes);
                this.columnmResAshrReq = new global::System.Data.DataColumn("mResAshrReq", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResAshrReq);
                this.columnmResAshrReqPos1 = new global::System.Data.DataColumn("mResAshrReqPos1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResAshrReqPos1);
                this.columnmResAshrReqPos3 = new global::System.Data.DataColumn("mResAshrReqPos3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResAshrReqPos3);
                this.columnmResGrReqThickPSMWebImpact = new global::System.Data.DataColumn("mResGrReqThickPSMWebImpact", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrReqThickPSMWebImpact);
                this.columnmResGrOffThickPSMWeb = new global::System.Data.DataColumn("mResGrOffThickPSMWeb", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrOffThickPSMWeb);
                this.columnmResGrReqThickPSMWeb = new global::System.Data.DataColumn("mResGrReqThickPSMWeb", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrReqThickPSMWeb);
                this.columnmResGrOffThickPSMFacePlate = new global::System.Data.DataColumn("mResGrOffThickPSMFacePlate", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrOffThickPSMFacePlate);
                this.columnmResGrReqThickPSMFacePlate = new global::System.Data.DataColumn("mResGrReqThickPSMFacePlate", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrReqThickPSMFacePlate);
                this.columnmResGrOffThickAttPlateFlange = new global::System.Data.DataColumn("mResGrOffThickAttPlateFlange", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrOffThickAttPlateFlange);
                this.columnmResGrReqThickAttPlateFlange = new global::System.Data.DataColumn("mResGrReqThickAttPlateFlange", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResGrReqThickAttPlateFlange);
                this.columnmRuleStatusYieldStiffener = new global::System.Data.DataColumn("mRuleStatusYieldStiffener", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusYieldStiffener);
                this.columnmActualMaxPSMFlangeArea = new global::System.Data.DataColumn("mActualMaxPSMFlangeArea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmActualMaxPSMFlangeArea);
                this.columnmRequiredMaxPSMFlangeArea = new global::System.Data.DataColumn("mRequiredMaxPSMFlangeArea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRequiredMaxPSMFlangeArea);
                this.columnmRuleStatusMaxPSMFlangeArea = new global::System.Data.DataColumn("mRuleStatusMaxPSMFlangeArea", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusMaxPSMFlangeArea);
                this.columnmRuleStatusMaxPSMFlangeAreaTt = new global::System.Data.DataColumn("mRuleStatusMaxPSMFlangeAreaTt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusMaxPSMFlangeAreaTt);
                this.columnmRuleStatusMinThick = new global::System.Data.DataColumn("mRuleStatusMinThick", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusMinThick);
                this.columnmRuleStatusMinThickTt = new global::System.Data.DataColumn("mRuleStatusMinThickTt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleStatusMinThickTt);
                this.columnmTcAttFacePlateUsed = new global::System.Data.DataColumn("mTcAttFacePlateUsed", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcAttFacePlateUsed);
                this.columnmTcPSMUsed = new global::System.Data.DataColumn("mTcPSMUsed", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcPSMUsed);
                this.columnmTcPSMFacePlateUsed = new global::System.Data.DataColumn("mTcPSMFacePlateUsed", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTcPSMFacePlateUsed);
                this.columnmWarning = new global::System.Data.DataColumn("mWarning", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWarning);
                this.columnmResPdls = new global::System.Data.DataColumn("mResPdls", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmResPdls);
                this.columnmStatus = new global::System.Data.DataColumn("mStatus", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStatus);
                this.columnmWBT_LdCse = new global::System.Data.DataColumn("mWBT_LdCse", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWBT_LdCse);
                this.columnmXPosRelPercentage = new global::System.Data.DataColumn("mXPosRelPercentage", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPosRelPercentage);
                this.columnmOILTransvBHD = new global::System.Data.DataColumn("mOILTransvBHD", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOILTransvBHD);
                this.columnmBM_Sagging_kNm = new global::System.Data.DataColumn("mBM_Sagging_kNm", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBM_Sagging_kNm);
                this.columnmBM_Hogging_kNm = new global::System.Data.DataColumn("mBM_Hogging_kNm", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBM_Hogging_kNm);
                this.columnmSF_kN = new global::System.Data.DataColumn("mSF_kN", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSF_kN);
                this.columnmDPtoSurvLoadLine = new global::System.Data.DataColumn("mDPtoSurvLoadLine", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDPtoSurvLoadLine);
                this.columnmHeightStatic = new global::System.Data.DataColumn("mHeightStatic", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHeightStatic);
                this.columnmHeightDynamic = new global::System.Data.DataColumn("mHeightDynamic", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHeightDynamic);
                this.columnmPhiK = new global::System.Data.DataColumn("mPhiK", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPhiK);
                this.columnmPhiK_Sagging = new global::System.Data.DataColumn("mPhiK_Sagging", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPhiK_Sagging);
                this.columnmYield_1 = new global::System.Data.DataColumn("mYield_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYield_1);
                this.columnmCorrAddFlange_1 = new global::System.Data.DataColumn("mCorrAddFlange_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddFlange_1);
                this.columnmYield_2 = new global::System.Data.DataColumn("mYield_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYield_2);
                this.columnmCorrAddFlange_2 = new global::System.Data.DataColumn("mCorrAddFlange_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddFlange_2);
                this.columnmACoefficent_1 = new global::System.Data.DataColumn("mACoefficent_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmACoefficent_1);
                this.columnmS = new global::System.Data.DataColumn("mS", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmS);
                this.columnmSCMin = new global::System.Data.DataColumn("mSCMin", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSCMin);
                this.columnmSLong = new global::System.Data.DataColumn("mSLong", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSLong);
                this.columnmSpanTrans = new global::System.Data.DataColumn("mSpanTrans", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpanTrans);
                this.columnmBucklingPanelLength = new global::System.Data.DataColumn("mBucklingPanelLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBucklingPanelLength);
                this.columnmBucklingPanelBreadth = new global::System.Data.DataColumn("mBucklingPanelBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBucklingPanelBreadth);
                this.columnmFlong = new global::System.Data.DataColumn("mFlong", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFlong);
                this.columnmSpanLong = new global::System.Data.DataColumn("mSpanLong", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpanLong);
                this.columnmAlfa = new global::System.Data.DataColumn("mAlfa", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAlfa);
                this.columnmKappa = new global::System.Data.DataColumn("mKappa", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmKappa);
                this.columnmCoefK_BF = new global::System.Data.DataColumn("mCoefK_BF", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCoefK_BF);
                this.columnmShearStress = new global::System.Data.DataColumn("mShearStress", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStress);
                this.columnmAllowableBTShear = new global::System.Data.DataColumn("mAllowableBTShear", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAllowableBTShear);
                this.columnmTankDimCoef = new global::System.Data.DataColumn("mTankDimCoef", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankDimCoef);
                this.columnmRealBendingDecidingPressure = new global::System.Data.DataColumn("mRealBendingDecidingPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealBendingDecidingPressure);
                this.columnmWaterPressureLimit = new global::System.Data.DataColumn("mWaterPressureLimit", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaterPressureLimit);
                this.columnmRealShearDecidingPressure = new global::System.Data.DataColumn("mRealShearDecidingPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealShearDecidingPressure);
                this.columnmRealShearDecidingPressureSW = new global::System.Data.DataColumn("mRealShearDecidingPressureSW", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealShearDecidingPressureSW);
                this.columnmRealShearDecidingPressureCA = new global::System.Data.DataColumn("mRealShearDecidingPressureCA", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealShearDecidingPressureCA);
                this.columnmBaseExcessSloshPress = new global::System.Data.DataColumn("mBaseExcessSloshPress", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBaseExcessSloshPress);
                this.columnmSloshingReductionClamp_bx = new global::System.Data.DataColumn("mSloshingReductionClamp_bx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingReductionClamp_bx);
                this.columnmSloshingReductionClamp_sx = new global::System.Data.DataColumn("mSloshingReductionClamp_sx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingReductionClamp_sx);
                this.columnmSloshingReductionClamp_ca = new global::System.Data.DataColumn("mSloshingReductionClamp_ca", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingReductionClamp_ca);
                this.columnmShearStressInGrossPlating = new global::System.Data.DataColumn("mShearStressInGrossPlating", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressInGrossPlating);
                this.columnmShearStressInPlatingLocation = new global::System.Data.DataColumn("mShearStressInPlatingLocation", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressInPlatingLocation);
                this.columnmAllowableShearStress1 = new global::System.Data.DataColumn("mAllowableShearStress1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAllowableShearStress1);
                this.columnmAllowableShearStressPPP = new global::System.Data.DataColumn("mAllowableShearStressPPP", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAllowableShearStressPPP);
                this.columnmShearStressAllOveeride = new global::System.Data.DataColumn("mShearStressAllOveeride", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressAllOveeride);
                this.columnmEq306_7 = new global::System.Data.DataColumn("mEq306_7", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEq306_7);
                this.columnmEq319_12 = new global::System.Data.DataColumn("mEq319_12", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEq319_12);
                this.columnmEq346 = new global::System.Data.DataColumn("mEq346", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEq346);
                this.columnmShearForceInOwnPlatingLocation = new global::System.Data.DataColumn("mShearForceInOwnPlatingLocation", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInOwnPlatingLocation);
                this.columnmShearForceInAdjacentPlatingLocation = new global::System.Data.DataColumn("mShearForceInAdjacentPlatingLocation", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInAdjacentPlatingLocation);
                this.columnmSloshingReductionOverpressure_bx = new global::System.Data.DataColumn("mSloshingReductionOverpressure_bx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingReductionOverpressure_bx);
                this.columnmSloshingReductionOverpressure_sx = new global::System.Data.DataColumn("mSloshingReductionOverpressure_sx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingReductionOverpressure_sx);
                this.columnmSloshingRedOvprPressure_bx = new global::System.Data.DataColumn("mSloshingRedOvprPressure_bx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingRedOvprPressure_bx);
                this.columnmSloshingRedOvprPressure_sx = new global::System.Data.DataColumn("mSloshingRedOvprPressure_sx", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingRedOvprPressure_sx);
                this.columnmCenterExcessSloshPress = new global::System.Data.DataColumn("mCenterExcessSloshPress", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCenterExcessSloshPress);
                this.columnmBaseExcessSlamPress = new global::System.Data.DataColumn("mBaseExcessSlamPress", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBaseExcessSlamPress);
                this.columnmEquivalentSlamPressure_mH = new global::System.Data.DataColumn("mEquivalentSlamPressure_mH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEquivalentSlamPressure_mH);
                this.columnmJointSafetyFactor = new global::System.Data.DataColumn("mJointSafetyFactor", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmJointSafetyFactor);
                this.columnmAllowableShearStress2 = new global::System.Data.DataColumn("mAllowableShearStress2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAllowableShearStress2);
                this.columnmDistBaseToLimitingPressureStatic = new global::System.Data.DataColumn("mDistBaseToLimitingPressureStatic", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistBaseToLimitingPressureStatic);
                this.columnmDistBaseToLimitingPressureDynamic = new global::System.Data.DataColumn("mDistBaseToLimitingPressureDynamic", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistBaseToLimitingPressureDynamic);
                this.columnmDistanceToLimitingPressure = new global::System.Data.DataColumn("mDistanceToLimitingPressure", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistanceToLimitingPressure);
                this.columnmShearForceInFullLoadCondition = new global::System.Data.DataColumn("mShearForceInFullLoadCondition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInFullLoadCondition);
                this.columnmPsFullLoad = new global::System.Data.DataColumn("mPsFullLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPsFullLoad);
                this.columnmShearForceInLightLoadCondition = new global::System.Data.DataColumn("mShearForceInLightLoadCondition", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInLightLoadCondition);
                this.columnmPsLightLoad = new global::System.Data.DataColumn("mPsLightLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPsLightLoad);
                this.columnmShearForceInCA = new global::System.Data.DataColumn("mShearForceInCA", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInCA);
                this.columnmShearForceInSW = new global::System.Data.DataColumn("mShearForceInSW", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearForceInSW);
                this.columnmShearStressInCA = new global::System.Data.DataColumn("mShearStressInCA", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressInCA);
                this.columnmShearStressInSW = new global::System.Data.DataColumn("mShearStressInSW", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearStressInSW);
                this.columnmCSRD_2_5_3_2 = new global::System.Data.DataColumn("mCSRD_2_5_3_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCSRD_2_5_3_2);
                this.columnmCentreTankConfiguration = new global::System.Data.DataColumn("mCentreTankConfiguration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCentreTankConfiguration);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint11", new global::System.Data.DataColumn[] {
                                this.columnReqCalcPSM_Id}, true));
                this.columnReqCalcPSM_Id.AutoIncrement = true;
                this.columnReqCalcPSM_Id.AllowDBNull = false;
                this.columnReqCalcPSM_Id.Unique = true;
                this.columnReqCalcPSM_Id.Caption = "PressCalc_Id";
                this.columnmComp1OID.DefaultValue = ((string)(""));
                this.columnmComp2OID.DefaultValue = ((string)(""));
                this.columnmShowAllComp1.DefaultValue = ((bool)(false));
                this.columnmShowAllComp2.DefaultValue = ((bool)(false));
                this.columnmPositionLev1.DefaultValue = ((int)(0));
                this.columnmIsBelowLongBhd.DefaultValue = ((bool)(false));
                this.columnmIsUpperSurfaceComp.DefaultValue = ((bool)(false));
                this.columnmIsInAftPeakTank.DefaultValue = ((bool)(false));
                this.columnmMaterialId.DefaultValue = ((int)(1));
                this.columnmIsBulb.DefaultValue = ((bool)(false));
                this.columnmMaterialIdAttachedPlateFlange.DefaultValue = ((int)(1));
                this.columnmLoadCondition.DefaultValue = ((string)("None"));
                this.columnmIsFbdg1Overridden.DefaultValue = ((bool)(false));
                this.columnmIsFbdg2Overridden.DefaultValue = ((bool)(false));
                this.columnmIsFbdg3Overridden.DefaultValue = ((bool)(false));
                this.columnmIsFshr1Overridden.DefaultValue = ((bool)(false));
                this.columnmIsFshr3Overridden.DefaultValue = ((bool)(false));
                this.columnmSpanShear.Caption = "mSpanBend";
                this.columnmStiffId.DefaultValue = ((int)(-1));
                this.columnmStiffDef.Caption = "mXPos";
                this.columnmLoadScenario.DefaultValue = ((int)(0));
                this.columnmIsCollisionBulkhead.DefaultValue = ((bool)(false));
                this.columnmTcOverridePSMSide.Caption = "Corrosion addition, optional input";
                this.columnmResStfDesP.Caption = "mResPltDesPr";
                this.columnmResStfDesMaxP.Caption = "mResPltDesPr";
                this.columnmResStfAcptCr.Caption = "mResPltDesPr";
                this.columnmResStfYieldGr.Caption = "mResPltDesPr";
                this.columnmResSectModOff.Caption = "mResPltDesPr";
                this.columnmResSectModReq.Caption = "mResPltDesPr";
                this.columnmResAshrOff.Caption = "mResPltDesPr";
                this.columnmResGrOffThickPSMWeb.Caption = "mResPltDesPr";
                this.columnmResGrReqThickPSMWeb.Caption = "mResPltDesPr";
                this.columnmTcPSMFacePlateUsed.Caption = "mTcWebUsed";
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public ReqCalcPSMRow NewReqCalcPSMRow() {
                return ((ReqCalcPSMRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ReqCalcPSMRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(ReqCalcPSMRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ReqCalcPSMRowChanged != null)) {
                    this.ReqCalcPSMRowChanged(this, new ReqCalcPSMRowChangeEvent(((ReqCalcPSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ReqCalcPSMRowChanging != null)) {
                    this.ReqCalcPSMRowChanging(this, new ReqCalcPSMRowChangeEvent(((ReqCalcPSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ReqCalcPSMRowDeleted != null)) {
                    this.ReqCalcPSMRowDeleted(this, new ReqCalcPSMRowChangeEvent(((ReqCalcPSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ReqCalcPSMRowDeleting != null)) {
                    this.ReqCalcPSMRowDeleting(this, new ReqCalcPSMRowChangeEvent(((ReqCalcPSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void RemoveReqCalcPSMRow(ReqCalcPSMRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PressCalcDS ds = new PressCalcDS();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "ReqCalcPSMDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
    }
}
#pragma warning restore 1591
