#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.CsisModel {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ShipDataDS : global::System.Data.DataSet {

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CVesselClassNotationsAttrDataTable : global::System.Data.TypedTableBase<CVesselClassNotationsAttr> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnmShipID = new global::System.Data.DataColumn("mShipID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShipID);
                this.columnmOffshoreShip = new global::System.Data.DataColumn("mOffshoreShip", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreShip);
                this.columnmOffshoreDrilling = new global::System.Data.DataColumn("mOffshoreDrilling", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreDrilling);
                this.columnmOffshoreProduction = new global::System.Data.DataColumn("mOffshoreProduction", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreProduction);
                this.columnmOffshoreStorage = new global::System.Data.DataColumn("mOffshoreStorage", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreStorage);
                this.columnmOffshoreOffloading = new global::System.Data.DataColumn("mOffshoreOffloading", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreOffloading);
                this.columnmOffshoreWell = new global::System.Data.DataColumn("mOffshoreWell", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreWell);
                this.columnmOffshoreFire = new global::System.Data.DataColumn("mOffshoreFire", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreFire);
                this.columnmOffshoreSupport = new global::System.Data.DataColumn("mOffshoreSupport", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreSupport);
                this.columnmOffshoreCrane = new global::System.Data.DataColumn("mOffshoreCrane", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreCrane);
                this.columnmOffshoreAccomodation = new global::System.Data.DataColumn("mOffshoreAccomodation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreAccomodation);
                this.columnmHSLC = new global::System.Data.DataColumn("mHSLC", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHSLC);
                this.columnmTanker = new global::System.Data.DataColumn("mTanker", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTanker);
                this.columnmBulkCarrier = new global::System.Data.DataColumn("mBulkCarrier", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBulkCarrier);
                this.columnmOre = new global::System.Data.DataColumn("mOre", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOre);
                this.columnmBarge = new global::System.Data.DataColumn("mBarge", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBarge);
                this.columnmIceCode = new global::System.Data.DataColumn("mIceCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIceCode);
                this.columnmContainer = new global::System.Data.DataColumn("mContainer", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmContainer);
                this.columnmServiceCode = new global::System.Data.DataColumn("mServiceCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmServiceCode);
                this.columnmSupply = new global::System.Data.DataColumn("mSupply", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSupply);
                this.columnmTug = new global::System.Data.DataColumn("mTug", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTug);
                this.columnmIcmBT = new global::System.Data.DataColumn("mIcmBT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIcmBT);
                this.columnmIcmCT = new global::System.Data.DataColumn("mIcmCT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIcmCT);
                this.columnmIcmCH = new global::System.Data.DataColumn("mIcmCH", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIcmCH);
                this.columnmLargeDeckOpenings = new global::System.Data.DataColumn("mLargeDeckOpenings", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLargeDeckOpenings);
                this.columnmCBLessThan07 = new global::System.Data.DataColumn("mCBLessThan07", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCBLessThan07);
                this.columnmES = new global::System.Data.DataColumn("mES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmES);
                this.columnmMaxCargoDensity = new global::System.Data.DataColumn("mMaxCargoDensity", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxCargoDensity);
                this.columnmUseMaxCargoDensity = new global::System.Data.DataColumn("mUseMaxCargoDensity", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUseMaxCargoDensity);
                this.columnmNoMP = new global::System.Data.DataColumn("mNoMP", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNoMP);
                this.columnmEmptyHolds = new global::System.Data.DataColumn("mEmptyHolds", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEmptyHolds);
                this.columnmEmptyHoldsOpt = new global::System.Data.DataColumn("mEmptyHoldsOpt", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEmptyHoldsOpt);
                this.columnmRuleRegisterNotHL = new global::System.Data.DataColumn("mRuleRegisterNotHL", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleRegisterNotHL);
                this.columnmRuleRegisterNotRO = new global::System.Data.DataColumn("mRuleRegisterNotRO", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleRegisterNotRO);
                this.columnmRuleRegisterNotGND = new global::System.Data.DataColumn("mRuleRegisterNotGND", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleRegisterNotGND);
                this.columnmRuleRegisterNotIBPLUS = new global::System.Data.DataColumn("mRuleRegisterNotIBPLUS", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleRegisterNotIBPLUS);
                this.columnmRuleRegisterNotPWDK = new global::System.Data.DataColumn("mRuleRegisterNotPWDK", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleRegisterNotPWDK);
                this.columnmRuleCategory = new global::System.Data.DataColumn("mRuleCategory", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRuleCategory);
                this.columnmEnhServiceProgram = new global::System.Data.DataColumn("mEnhServiceProgram", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEnhServiceProgram);
                this.columnmGrabWeight = new global::System.Data.DataColumn("mGrabWeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGrabWeight);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnmWaterBallastHoldsHarbour = new global::System.Data.DataColumn("mWaterBallastHoldsHarbour", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaterBallastHoldsHarbour);
                this.columnmWaterBallastHoldsSea = new global::System.Data.DataColumn("mWaterBallastHoldsSea", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWaterBallastHoldsSea);
                this.columnmCylindricalCargoAreaAft = new global::System.Data.DataColumn("mCylindricalCargoAreaAft", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCylindricalCargoAreaAft);
                this.columnmCylindricalCargoAreaFwd = new global::System.Data.DataColumn("mCylindricalCargoAreaFwd", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCylindricalCargoAreaFwd);
                this.columnmGrabLoadingIBx = new global::System.Data.DataColumn("mGrabLoadingIBx", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGrabLoadingIBx);
                this.columnmSteelCoilNumTiers = new global::System.Data.DataColumn("mSteelCoilNumTiers", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilNumTiers);
                this.columnmSteelCoilNumDunnages = new global::System.Data.DataColumn("mSteelCoilNumDunnages", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilNumDunnages);
                this.columnmSteelCoilLength_mm = new global::System.Data.DataColumn("mSteelCoilLength_mm", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilLength_mm);
                this.columnmSteelCoilDiameter_mm = new global::System.Data.DataColumn("mSteelCoilDiameter_mm", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilDiameter_mm);
                this.columnmSteelCoilMass_tonn = new global::System.Data.DataColumn("mSteelCoilMass_tonn", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilMass_tonn);
                this.columnmSteelCoilKeyLoc = new global::System.Data.DataColumn("mSteelCoilKeyLoc", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilKeyLoc);
                this.columnmSteelCoilLlpDistOuterDunnages_mm = new global::System.Data.DataColumn("mSteelCoilLlpDistOuterDunnages_mm", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilLlpDistOuterDunnages_mm);
                this.columnmSteelCoilLoadActive = new global::System.Data.DataColumn("mSteelCoilLoadActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilLoadActive);
                this.columnmSteelCoilBreadthOfDunnage = new global::System.Data.DataColumn("mSteelCoilBreadthOfDunnage", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilBreadthOfDunnage);
                this.columnmSteelCoilArrBetweenFloors = new global::System.Data.DataColumn("mSteelCoilArrBetweenFloors", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSteelCoilArrBetweenFloors);
                this.columnmDistanceAPfwdERBhd = new global::System.Data.DataColumn("mDistanceAPfwdERBhd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistanceAPfwdERBhd);
                this.columnmMaxStaticTorsionalMomentInput = new global::System.Data.DataColumn("mMaxStaticTorsionalMomentInput", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxStaticTorsionalMomentInput);
                this.columnmMaxStaticTorsionalMoment = new global::System.Data.DataColumn("mMaxStaticTorsionalMoment", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxStaticTorsionalMoment);
                this.columnmMaxNumberOf20ftContainers = new global::System.Data.DataColumn("mMaxNumberOf20ftContainers", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxNumberOf20ftContainers);
                this.columnmMassOf20ftContainer = new global::System.Data.DataColumn("mMassOf20ftContainer", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMassOf20ftContainer);
                this.columnmDryCargo = new global::System.Data.DataColumn("mDryCargo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDryCargo);
                this.columnmDryCargoStrengthNotation = new global::System.Data.DataColumn("mDryCargoStrengthNotation", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDryCargoStrengthNotation);
                this.columnmShipTypeNotation = new global::System.Data.DataColumn("mShipTypeNotation", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShipTypeNotation);
                this.columnmIsSteelFendersFitted = new global::System.Data.DataColumn("mIsSteelFendersFitted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsSteelFendersFitted);
                this.columnmAdditionalNotation = new global::System.Data.DataColumn("mAdditionalNotation", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAdditionalNotation);
                this.columnmRescueZoneFrom = new global::System.Data.DataColumn("mRescueZoneFrom", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRescueZoneFrom);
                this.columnmRescueZoneTo = new global::System.Data.DataColumn("mRescueZoneTo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRescueZoneTo);
                this.columnmLongCentreCargoHold = new global::System.Data.DataColumn("mLongCentreCargoHold", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLongCentreCargoHold);
                this.columnmESP = new global::System.Data.DataColumn("mESP", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmESP);
                this.columnmDirectCalculatedLoads = new global::System.Data.DataColumn("mDirectCalculatedLoads", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDirectCalculatedLoads);
                this.columnmObbeBexOffshoreShipType = new global::System.Data.DataColumn("mObbeBexOffshoreShipType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmObbeBexOffshoreShipType);
                this.columnmObbeBexOffshoreUnitType = new global::System.Data.DataColumn("mObbeBexOffshoreUnitType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmObbeBexOffshoreUnitType);
                this.columnmObbeBexOffshoreArea = new global::System.Data.DataColumn("mObbeBexOffshoreArea", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmObbeBexOffshoreArea);
                this.columnmSpecialOperationsApplicable = new global::System.Data.DataColumn("mSpecialOperationsApplicable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSpecialOperationsApplicable);
                this.columnmHSLCShipType = new global::System.Data.DataColumn("mHSLCShipType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHSLCShipType);
                this.columnmHSLCHullType = new global::System.Data.DataColumn("mHSLCHullType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHSLCHullType);
                this.columnmHSLCServiceCode = new global::System.Data.DataColumn("mHSLCServiceCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHSLCServiceCode);
                this.columnmNotationsHSLC = new global::System.Data.DataColumn("mNotationsHSLC", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNotationsHSLC);
                this.columnmNotationsRUNAV = new global::System.Data.DataColumn("mNotationsRUNAV", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNotationsRUNAV);
                this.columnmNotationsRUYACHT = new global::System.Data.DataColumn("mNotationsRUYACHT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNotationsRUYACHT);
                this.columnmRUNAVHullType = new global::System.Data.DataColumn("mRUNAVHullType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRUNAVHullType);
                this.columnmRUNAVServiceCode = new global::System.Data.DataColumn("mRUNAVServiceCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRUNAVServiceCode);
                this.columnmRUYACHTShipType = new global::System.Data.DataColumn("mRUYACHTShipType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRUYACHTShipType);
                this.columnmRUYACHTServiceCode = new global::System.Data.DataColumn("mRUYACHTServiceCode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRUYACHTServiceCode);
                this.columnmAllowIGCLoads = new global::System.Data.DataColumn("mAllowIGCLoads", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAllowIGCLoads);
                this.columnmHMONG = new global::System.Data.DataColumn("mHMONG", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHMONG);
                this.columnmWIV = new global::System.Data.DataColumn("mWIV", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWIV);
                this.columnmUseGammaDU = new global::System.Data.DataColumn("mUseGammaDU", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUseGammaDU);
                this.columnmGammaWH_V = new global::System.Data.DataColumn("mGammaWH_V", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGammaWH_V);
                this.columnmGammaWH_Alpha = new global::System.Data.DataColumn("mGammaWH_Alpha", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGammaWH_Alpha);
                this.columnmGammaDU = new global::System.Data.DataColumn("mGammaDU", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGammaDU);
                this.columnmUseBetaRuleValue = new global::System.Data.DataColumn("mUseBetaRuleValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUseBetaRuleValue);
                this.columnmBeta_ACI_InnerBottom = new global::System.Data.DataColumn("mBeta_ACI_InnerBottom", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeta_ACI_InnerBottom);
                this.columnmBeta_ACI_OuterBottom = new global::System.Data.DataColumn("mBeta_ACI_OuterBottom", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeta_ACI_OuterBottom);
                this.columnmBeta_ACII_InnerBottom = new global::System.Data.DataColumn("mBeta_ACII_InnerBottom", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeta_ACII_InnerBottom);
                this.columnmBeta_ACII_OuterBottom = new global::System.Data.DataColumn("mBeta_ACII_OuterBottom", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeta_ACII_OuterBottom);
                this.columnmSBC = new global::System.Data.DataColumn("mSBC", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSBC);
                this.columnmNAABSA = new global::System.Data.DataColumn("mNAABSA", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNAABSA);
                this.columnmpNAABSA = new global::System.Data.DataColumn("mpNAABSA", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmpNAABSA);
                this.columnmLFL = new global::System.Data.DataColumn("mLFL", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLFL);
                this.columnmBCLIQ = new global::System.Data.DataColumn("mBCLIQ", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBCLIQ);
                this.columnmFVibBallast = new global::System.Data.DataColumn("mFVibBallast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFVibBallast);
                this.columnmFVibLoaded = new global::System.Data.DataColumn("mFVibLoaded", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFVibLoaded);
                this.columnmCorrosionAdditionType = new global::System.Data.DataColumn("mCorrosionAdditionType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrosionAdditionType);
                this.columnmShipOperationType = new global::System.Data.DataColumn("mShipOperationType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShipOperationType);
                this.columnmSPM = new global::System.Data.DataColumn("mSPM", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSPM);
                this.columnmHGGross = new global::System.Data.DataColumn("mHGGross", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHGGross);
                this.columnmHGGrossPercentage = new global::System.Data.DataColumn("mHGGrossPercentage", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHGGrossPercentage);
                this.columnmFBeta = new global::System.Data.DataColumn("mFBeta", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFBeta);
                this.columnmFShear = new global::System.Data.DataColumn("mFShear", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFShear);
                this.columnmNewAllowableShearStress = new global::System.Data.DataColumn("mNewAllowableShearStress", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNewAllowableShearStress);
                this.columnmNewTscForShearForceCorr = new global::System.Data.DataColumn("mNewTscForShearForceCorr", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNewTscForShearForceCorr);
                this.columnmGasFuelTankType = new global::System.Data.DataColumn("mGasFuelTankType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmGasFuelTankType);
                this.columnmUserDefinedMaxHs = new global::System.Data.DataColumn("mUserDefinedMaxHs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUserDefinedMaxHs);
                this.columnmCombinationCarrier = new global::System.Data.DataColumn("mCombinationCarrier", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCombinationCarrier);
                this.columnmBCLIQCategory = new global::System.Data.DataColumn("mBCLIQCategory", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBCLIQCategory);
                this.columnmShipID.AllowDBNull = false;
                this.columnmOffshoreShip.DefaultValue = ((object)(false));
                this.columnmOffshoreDrilling.DefaultValue = ((object)(false));
                this.columnmOffshoreProduction.DefaultValue = ((object)(false));
                this.columnmOffshoreStorage.DefaultValue = ((object)(false));
                this.columnmOffshoreOffloading.DefaultValue = ((object)(false));
                this.columnmOffshoreWell.DefaultValue = ((object)(false));
                this.columnmOffshoreFire.DefaultValue = ((object)(false));
                this.columnmOffshoreSupport.DefaultValue = ((object)(false));
                this.columnmOffshoreCrane.DefaultValue = ((object)(false));
                this.columnmOffshoreAccomodation.DefaultValue = ((object)(false));
                this.columnmHSLC.DefaultValue = ((object)(0));
                this.columnmTanker.DefaultValue = ((object)(0));
                this.columnmBulkCarrier.DefaultValue = ((object)(0));
                this.columnmOre.DefaultValue = ((object)(false));
                this.columnmBarge.DefaultValue = ((object)(false));
                this.columnmIceCode.DefaultValue = ((object)(0));
                this.columnmContainer.DefaultValue = ((object)(false));
                this.columnmServiceCode.DefaultValue = ((object)(0));
                this.columnmSupply.DefaultValue = ((object)(false));
                this.columnmTug.DefaultValue = ((object)(false));
                this.columnmIcmBT.DefaultValue = ((object)(0));
                this.columnmIcmCT.DefaultValue = ((object)(0));
                this.columnmIcmCH.DefaultValue = ((object)(0));
                this.columnmLargeDeckOpenings.DefaultValue = ((object)(false));
                this.columnmCBLessThan07.DefaultValue = ((object)(false));
                this.columnmES.DefaultValue = ((object)(0));
                this.columnmMaxCargoDensity.DefaultValue = ((object)(0D));
                this.columnmUseMaxCargoDensity.DefaultValue = ((object)(false));
                this.columnmNoMP.DefaultValue = ((object)(false));
                this.columnmEmptyHolds.DefaultValue = ((object)(""));
                this.columnmEmptyHoldsOpt.DefaultValue = ((object)(false));
                this.columnmRuleRegisterNotHL.DefaultValue = ((object)(false));
                this.columnmRuleRegisterNotRO.DefaultValue = ((object)(0D));
                this.columnmRuleRegisterNotGND.DefaultValue = ((object)(false));
                this.columnmRuleRegisterNotIBPLUS.DefaultValue = ((object)(false));
                this.columnmRuleRegisterNotPWDK.DefaultValue = ((object)(false));
                this.columnmRuleCategory.DefaultValue = ((object)(0));
                this.columnmEnhServiceProgram.DefaultValue = ((object)(false));
                this.columnmGrabWeight.DefaultValue = ((object)(0D));
                this.columnC_OID.DefaultValue = ((object)(""));
                this.columnmWaterBallastHoldsHarbour.DefaultValue = ((object)(""));
                this.columnmWaterBallastHoldsSea.DefaultValue = ((object)(""));
                this.columnmCylindricalCargoAreaAft.DefaultValue = ((object)(""));
                this.columnmCylindricalCargoAreaFwd.DefaultValue = ((object)(""));
                this.columnmGrabLoadingIBx.DefaultValue = ((object)(0));
                this.columnmSteelCoilLoadActive.DefaultValue = ((object)(false));
                this.columnmSteelCoilArrBetweenFloors.DefaultValue = ((object)(false));
                this.columnmDryCargo.DefaultValue = ((object)(0));
                this.columnmDryCargoStrengthNotation.DefaultValue = ((object)(0));
                this.columnmShipTypeNotation.DefaultValue = ((object)(0));
                this.columnmIsSteelFendersFitted.DefaultValue = ((object)(false));
                this.columnmAdditionalNotation.DefaultValue = ((object)(0));
                this.columnmHSLCShipType.DefaultValue = ((object)(0));
                this.columnmHSLCHullType.DefaultValue = ((object)(0));
                this.columnmHSLCServiceCode.DefaultValue = ((object)(0));
                this.columnmRUNAVHullType.DefaultValue = ((object)(0));
                this.columnmRUNAVServiceCode.DefaultValue = ((object)(0));
                this.columnmRUYACHTShipType.DefaultValue = ((object)(0));
                this.columnmRUYACHTServiceCode.DefaultValue = ((object)(0));
                this.columnmFVibBallast.DefaultValue = ((object)(1D));
                this.columnmFVibLoaded.DefaultValue = ((object)(1D));
                this.columnmCorrosionAdditionType.DefaultValue = ((object)(1));
                this.columnmShipOperationType.DefaultValue = ((object)(0));
                this.columnmHGGrossPercentage.DefaultValue = ((object)(0D));
                this.columnmFBeta.DefaultValue = ((object)(1.02D));
                this.columnmFShear.DefaultValue = ((object)(0D));
                this.ExtendedProperties.Add("typedName", "CVesselClassNotationsAttr");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CVesselClassNotationsAttr NewCVesselClassNotationsAttr() {
                return ((CVesselClassNotationsAttr)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CVesselClassNotationsAttr(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CVesselClassNotationsAttr);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CVesselClassNotationsAttrChanged != null)) {
                    this.CVesselClassNotationsAttrChanged(this, new CVesselClassNotationsAttrChangeEvent(((CVesselClassNotationsAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CVesselClassNotationsAttrChanging != null)) {
                    this.CVesselClassNotationsAttrChanging(this, new CVesselClassNotationsAttrChangeEvent(((CVesselClassNotationsAttr)(e.Row)), e.Action));
                }
            }
        }
    }
}

#pragma warning restore 1591
