/*
 * Gives typed access to a DataTable of vessel class notation settings inside the ShipDataDS
 * DataSet, where each row is a CVesselClassNotationsAttr. Rows enter in one of two ways: as rows
 * built elsewhere, or through an overload that takes every column value, packs the values by
 * position into ItemArray and then adds the row to Rows. InitVars looks up each DataColumn by name
 * and caches it in a field, and the column properties such as mCombinationCarrierColumn return
 * those fields. InitVars must therefore have run against the table's current Columns before those
 * properties reflect the table. Clone and CreateInstance keep copies of the table typed and rerun
 * InitVars on each copy.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ShipDataDS : global::System.Data.DataSet {

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CVesselClassNotationsAttrDataTable : global::System.Data.TypedTableBase<CVesselClassNotationsAttr> {

            /// <summary>
            /// Exposes the DataColumn cached in columnmCombinationCarrier, so callers can index
            /// rows by column object, as in row[column], instead of repeating the string name.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCombinationCarrierColumn {
                get {
                    // Returns the cached field rather than searching Columns. If Columns changes
                    // after InitVars, this keeps returning the column found at that call until
                    // InitVars runs again.
                    return this.columnmCombinationCarrier;
                }
            }

            /// <summary>
            /// Follows the same pattern as mCombinationCarrierColumn. The field comes from the last
            /// lookup InitVars makes, so it holds null if the table had no column named
            /// mBCLIQCategory at that moment.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mBCLIQCategoryColumn {
                get {
                    return this.columnmBCLIQCategory;
                }
            }

            /// <summary>
            /// Browsable(false) keeps this count out of designer property grids. An empty table
            /// gives 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    // Rows still holds rows whose RowState is Deleted until AcceptChanges removes
                    // them. Such rows are counted here, so Count can exceed the number of live
                    // rows.
                    return this.Rows.Count;
                }
            }

            /// <summary>
            /// Gives index-based access with the typed row type. Valid indexes run from 0 to Count
            /// - 1, and deleted-but-unaccepted rows keep their positions.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CVesselClassNotationsAttr this[int index] {
                get {
                    // Rows[index] throws IndexOutOfRangeException for an index below 0 or at or
                    // above Count; for example, index 3 in a table of three rows throws. The cast
                    // assumes every row in Rows is a CVesselClassNotationsAttr, the same
                    // assumption the full add overload makes about NewRow's result. A row of any
                    // other DataRow type would raise InvalidCastException here.
                    return ((CVesselClassNotationsAttr)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// The four events share the CVesselClassNotationsAttrChangeEventHandler delegate type.
            /// By name, Changing and Changed pair the before and after of a row edit, as Deleting
            /// and Deleted do for removal.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselClassNotationsAttrChangeEventHandler CVesselClassNotationsAttrChanging;

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselClassNotationsAttrChangeEventHandler CVesselClassNotationsAttrChanged;

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselClassNotationsAttrChangeEventHandler CVesselClassNotationsAttrDeleting;

            /// <summary>
            /// Handlers attach with += and detach with -=. An event with no handlers is null.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselClassNotationsAttrChangeEventHandler CVesselClassNotationsAttrDeleted;
            /// <summary>
            ///Adds a CVesselClassNotationsAttr row to the CVesselClassNotationsAttr table.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void AddCVesselClassNotationsAttr(CVesselClassNotationsAttr row) {
                // Adds a row that is already filled in. DataRowCollection.Add throws if row is
                // null, if it already belongs to this or another table, or if it breaks a
                // constraint on the table. The row should therefore come from this table's NewRow
                // and not have been added yet. Once added, its RowState is Added until
                // AcceptChanges.
                this.Rows.Add(row);
            }
            /// <summary>
            ///Adds a CVesselClassNotationsAttr row to the CVesselClassNotationsAttr table.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CVesselClassNotationsAttr AddCVesselClassNotationsAttr(string mShipID, bool mOffshoreShip, bool mOffshoreDrilling, bool mOffshoreProduction, bool mOffshoreStorage, bool mOffshoreOffloading, bool mOffshoreWell, bool mOffshoreFire, bool mOffshoreSupport, bool mOffshoreCrane, bool mOffshoreAccomodation, int mHSLC, int mTanker, int mBulkCarrier, bool mOre, bool mBarge, int mIceCode, bool mContainer, int mServiceCode, bool mSupply, bool mTug, int mIcmBT, int mIcmCT, int mIcmCH, bool mLargeDeckOpenings, bool mCBLessThan07, int mES, double mMaxCargoDensity, bool mUseMaxCargoDensity, bool mNoMP, string mEmptyHolds, bool mEmptyHoldsOpt, bool mRuleRegisterNotHL, double mRuleRegisterNotRO, bool mRuleRegisterNotGND, bool mRuleRegisterNotIBPLUS, bool mRuleRegisterNotPWDK, int mRuleCategory, bool mEnhServiceProgram, double mGrabWeight, string C_OID, string mWaterBallastHoldsHarbour, string mWaterBallastHoldsSea, string mCylindricalCargoAreaAft, string mCylindricalCargoAreaFwd, int mGrabLoadingIBx, double mSteelCoilNumTiers, int mSteelCoilNumDunnages, double mSteelCoilLength_mm, double mSteelCoilDiameter_mm, double mSteelCoilMass_tonn, int mSteelCoilKeyLoc, double mSteelCoilLlpDistOuterDunnages_mm, bool mSteelCoilLoadActive, double mSteelCoilBreadthOfDunnage, bool mSteelCoilArrBetweenFloors, double mDistanceAPfwdERBhd, int mMaxStaticTorsionalMomentInput, double mMaxStaticTorsionalMoment, int mMaxNumberOf20ftContainers, double mMassOf20ftContainer, int mDryCargo, int mDryCargoStrengthNotation, int mShipTypeNotation, bool mIsSteelFendersFitted, int mAdditionalNotation, int mRescueZoneFrom, int mRescueZoneTo, bool mLongCentreCargoHold, bool mESP, bool mDirectCalculatedLoads, int mObbeBexOffshoreShipType, int mObbeBexOffshoreUnitType, int mObbeBexOffshoreArea, bool mSpecialOperationsApplicable, int mHSLCShipType, int mHSLCHullType, int mHSLCServiceCode, int mNotationsHSLC, int mNotationsRUNAV, int mNotationsRUYACHT, int mRUNAVHullType, int mRUNAVServiceCode, int mRUYACHTShipType, int mRUYACHTServiceCode, bool mAllowIGCLoads, bool mHMONG, bool mWIV, bool mUseGammaDU, double mGammaWH_V, double mGammaWH_Alpha, double mGammaDU, bool mUseBetaRuleValue, double mBeta_ACI_InnerBottom, double mBeta_ACI_OuterBottom, double mBeta_ACII_InnerBottom, double mBeta_ACII_OuterBottom, bool mSBC, bool mNAABSA, double mpNAABSA, bool mLFL, bool mBCLIQ, double mFVibBallast, double mFVibLoaded, int mCorrosionAdditionType, int mShipOperationType, bool mSPM, bool mHGGross, double mHGGrossPercentage, double mFBeta, double mFShear, double mNewAllowableShearStress, bool mNewTscForShearForceCorr, int mGasFuelTankType, double mUserDefinedMaxHs, bool mCombinationCarrier, int mBCLIQCategory) {
                // NewRow returns a detached row shaped by this table's columns and holding their
                // default values. It is not part of Rows until the Add call below, so nothing is
                // visible to readers of the table while the values are filled in.
                CVesselClassNotationsAttr rowCVesselClassNotationsAttr = ((CVesselClassNotationsAttr)(this.NewRow()));
                // Values land by position, not by name. Entry 0 (mShipID) goes to Columns[0],
                // entry 40 (C_OID) to Columns[40], and the final mCombinationCarrier and
                // mBCLIQCategory go to Columns[115] and Columns[116]. The 117 entries match the
                // 117 lookups in InitVars, in the same order. Adding, removing or reordering a
                // column therefore means changing the parameter list, this array and the table's
                // column order together. Otherwise values can shift into neighbouring columns
                // without error whenever their types convert, for example an int landing in a
                // double column.
                object[] columnValuesArray = new object[] {
                        mShipID,
                        mOffshoreShip,
                        mOffshoreDrilling,
                        mOffshoreProduction,
                        mOffshoreStorage,
                        mOffshoreOffloading,
                        mOffshoreWell,
                        mOffshoreFire,
                        mOffshoreSupport,
                        mOffshoreCrane,
                        mOffshoreAccomodation,
                        mHSLC,
                        mTanker,
                        mBulkCarrier,
                        mOre,
                        mBarge,
                        mIceCode,
                        mContainer,
                        mServiceCode,
                        mSupply,
                        mTug,
                        mIcmBT,
                        mIcmCT,
                        mIcmCH,
                        mLargeDeckOpenings,
                        mCBLessThan07,
                        mES,
                        mMaxCargoDensity,
                        mUseMaxCargoDensity,
                        mNoMP,
                        mEmptyHolds,
                        mEmptyHoldsOpt,
                        mRuleRegisterNotHL,
                        mRuleRegisterNotRO,
                        mRuleRegisterNotGND,
                        mRuleRegisterNotIBPLUS,
                        mRuleRegisterNotPWDK,
                        mRuleCategory,
                        mEnhServiceProgram,
                        mGrabWeight,
                        C_OID,
                        mWaterBallastHoldsHarbour,
                        mWaterBallastHoldsSea,
                        mCylindricalCargoAreaAft,
                        mCylindricalCargoAreaFwd,
                        mGrabLoadingIBx,
                        mSteelCoilNumTiers,
                        mSteelCoilNumDunnages,
                        mSteelCoilLength_mm,
                        mSteelCoilDiameter_mm,
                        mSteelCoilMass_tonn,
                        mSteelCoilKeyLoc,
                        mSteelCoilLlpDistOuterDunnages_mm,
                        mSteelCoilLoadActive,
                        mSteelCoilBreadthOfDunnage,
                        mSteelCoilArrBetweenFloors,
                        mDistanceAPfwdERBhd,
                        mMaxStaticTorsionalMomentInput,
                        mMaxStaticTorsionalMoment,
                        mMaxNumberOf20ftContainers,
                        mMassOf20ftContainer,
                        mDryCargo,
                        mDryCargoStrengthNotation,
                        mShipTypeNotation,
                        mIsSteelFendersFitted,
                        mAdditionalNotation,
                        mRescueZoneFrom,
                        mRescueZoneTo,
                        mLongCentreCargoHold,
                        mESP,
                        mDirectCalculatedLoads,
                        mObbeBexOffshoreShipType,
                        mObbeBexOffshoreUnitType,
                        mObbeBexOffshoreArea,
                        mSpecialOperationsApplicable,
                        mHSLCShipType,
                        mHSLCHullType,
                        mHSLCServiceCode,
                        mNotationsHSLC,
                        mNotationsRUNAV,
                        mNotationsRUYACHT,
                        mRUNAVHullType,
                        mRUNAVServiceCode,
                        mRUYACHTShipType,
                        mRUYACHTServiceCode,
                        mAllowIGCLoads,
                        mHMONG,
                        mWIV,
                        mUseGammaDU,
                        mGammaWH_V,
                        mGammaWH_Alpha,
                        mGammaDU,
                        mUseBetaRuleValue,
                        mBeta_ACI_InnerBottom,
                        mBeta_ACI_OuterBottom,
                        mBeta_ACII_InnerBottom,
                        mBeta_ACII_OuterBottom,
                        mSBC,
                        mNAABSA,
                        mpNAABSA,
                        mLFL,
                        mBCLIQ,
                        mFVibBallast,
                        mFVibLoaded,
                        mCorrosionAdditionType,
                        mShipOperationType,
                        mSPM,
                        mHGGross,
                        mHGGrossPercentage,
                        mFBeta,
                        mFShear,
                        mNewAllowableShearStress,
                        mNewTscForShearForceCorr,
                        mGasFuelTankType,
                        mUserDefinedMaxHs,
                        mCombinationCarrier,
                        mBCLIQCategory};
                // Setting ItemArray writes all 117 columns in one call. A value that cannot be
                // converted to its column's DataType makes the setter throw ArgumentException, and
                // the row is then never added to the table. An array longer than the column count
                // also throws.
                rowCVesselClassNotationsAttr.ItemArray = columnValuesArray;
                // This is the only point at which the filled row joins the table. Any unique or
                // primary key constraint is checked here against the complete set of values, and a
                // violation throws ConstraintException, leaving Rows unchanged.
                this.Rows.Add(rowCVesselClassNotationsAttr);
                // Returns the same instance that now sits in Rows, so later assignments through it
                // change the table's data directly and mark the row modified only after
                // AcceptChanges.
                return rowCVesselClassNotationsAttr;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                // DataTable.Clone copies the schema, meaning columns and constraints, but no rows,
                // and it builds the new table through CreateInstance. The cast to
                // CVesselClassNotationsAttrDataTable succeeds only because CreateInstance returns
                // this typed class.
                CVesselClassNotationsAttrDataTable cln = ((CVesselClassNotationsAttrDataTable)(base.Clone()));
                // InitVars re-reads the column fields by name from the clone's own Columns. As a
                // result, mCombinationCarrierColumn and the other column properties on the clone
                // name the columns that base.Clone placed in it.
                cln.InitVars();
                // The clone is detached from any DataSet and has no rows. Callers add it to a
                // DataSet or fill it themselves.
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                // Overriding this makes the base class produce this typed table whenever it needs
                // a fresh instance, as Clone does above. If this returned a plain DataTable, the
                // cast in Clone would throw InvalidCastException.
                return new CVesselClassNotationsAttrDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal void InitVars() {
                // Each lookup uses DataColumnCollection's string indexer, which returns null when
                // no column has that name instead of throwing. A renamed or missing column
                // therefore leaves its field null here, and the failure only surfaces later, where
                // the matching column property is used.
                this.columnmShipID = base.Columns["mShipID"];
                this.columnmOffshoreShip = base.Columns["mOffshoreShip"];
                this.columnmOffshoreDrilling = base.Columns["mOffshoreDrilling"];
                this.columnmOffshoreProduction = base.Columns["mOffshoreProduction"];
                this.columnmOffshoreStorage = base.Columns["mOffshoreStorage"];
                this.columnmOffshoreOffloading = base.Columns["mOffshoreOffloading"];
                this.columnmOffshoreWell = base.Columns["mOffshoreWell"];
                this.columnmOffshoreFire = base.Columns["mOffshoreFire"];
                this.columnmOffshoreSupport = base.Columns["mOffshoreSupport"];
                this.columnmOffshoreCrane = base.Columns["mOffshoreCrane"];
                this.columnmOffshoreAccomodation = base.Columns["mOffshoreAccomodation"];
                this.columnmHSLC = base.Columns["mHSLC"];
                this.columnmTanker = base.Columns["mTanker"];
                this.columnmBulkCarrier = base.Columns["mBulkCarrier"];
                this.columnmOre = base.Columns["mOre"];
                this.columnmBarge = base.Columns["mBarge"];
                this.columnmIceCode = base.Columns["mIceCode"];
                this.columnmContainer = base.Columns["mContainer"];
                this.columnmServiceCode = base.Columns["mServiceCode"];
                this.columnmSupply = base.Columns["mSupply"];
                this.columnmTug = base.Columns["mTug"];
                this.columnmIcmBT = base.Columns["mIcmBT"];
                this.columnmIcmCT = base.Columns["mIcmCT"];
                this.columnmIcmCH = base.Columns["mIcmCH"];
                this.columnmLargeDeckOpenings = base.Columns["mLargeDeckOpenings"];
                this.columnmCBLessThan07 = base.Columns["mCBLessThan07"];
                this.columnmES = base.Columns["mES"];
                this.columnmMaxCargoDensity = base.Columns["mMaxCargoDensity"];
                this.columnmUseMaxCargoDensity = base.Columns["mUseMaxCargoDensity"];
                this.columnmNoMP = base.Columns["mNoMP"];
                this.columnmEmptyHolds = base.Columns["mEmptyHolds"];
                this.columnmEmptyHoldsOpt = base.Columns["mEmptyHoldsOpt"];
                this.columnmRuleRegisterNotHL = base.Columns["mRuleRegisterNotHL"];
                this.columnmRuleRegisterNotRO = base.Columns["mRuleRegisterNotRO"];
                this.columnmRuleRegisterNotGND = base.Columns["mRuleRegisterNotGND"];
                this.columnmRuleRegisterNotIBPLUS = base.Columns["mRuleRegisterNotIBPLUS"];
                this.columnmRuleRegisterNotPWDK = base.Columns["mRuleRegisterNotPWDK"];
                this.columnmRuleCategory = base.Columns["mRuleCategory"];
                this.columnmEnhServiceProgram = base.Columns["mEnhServiceProgram"];
                this.columnmGrabWeight = base.Columns["mGrabWeight"];
                // C_OID is the one name here without the m prefix. It sits between mGrabWeight and
                // mWaterBallastHoldsHarbour both here and in the value array of the full add
                // overload, which keeps the two lists aligned.
                this.columnC_OID = base.Columns["C_OID"];
                this.columnmWaterBallastHoldsHarbour = base.Columns["mWaterBallastHoldsHarbour"];
                this.columnmWaterBallastHoldsSea = base.Columns["mWaterBallastHoldsSea"];
                this.columnmCylindricalCargoAreaAft = base.Columns["mCylindricalCargoAreaAft"];
                this.columnmCylindricalCargoAreaFwd = base.Columns["mCylindricalCargoAreaFwd"];
                this.columnmGrabLoadingIBx = base.Columns["mGrabLoadingIBx"];
                this.columnmSteelCoilNumTiers = base.Columns["mSteelCoilNumTiers"];
                this.columnmSteelCoilNumDunnages = base.Columns["mSteelCoilNumDunnages"];
                this.columnmSteelCoilLength_mm = base.Columns["mSteelCoilLength_mm"];
                this.columnmSteelCoilDiameter_mm = base.Columns["mSteelCoilDiameter_mm"];
                this.columnmSteelCoilMass_tonn = base.Columns["mSteelCoilMass_tonn"];
                this.columnmSteelCoilKeyLoc = base.Columns["mSteelCoilKeyLoc"];
                this.columnmSteelCoilLlpDistOuterDunnages_mm = base.Columns["mSteelCoilLlpDistOuterDunnages_mm"];
                this.columnmSteelCoilLoadActive = base.Columns["mSteelCoilLoadActive"];
                this.columnmSteelCoilBreadthOfDunnage = base.Columns["mSteelCoilBreadthOfDunnage"];
                this.columnmSteelCoilArrBetweenFloors = base.Columns["mSteelCoilArrBetweenFloors"];
                this.columnmDistanceAPfwdERBhd = base.Columns["mDistanceAPfwdERBhd"];
                this.columnmMaxStaticTorsionalMomentInput = base.Columns["mMaxStaticTorsionalMomentInput"];
                this.columnmMaxStaticTorsionalMoment = base.Columns["mMaxStaticTorsionalMoment"];
                this.columnmMaxNumberOf20ftContainers = base.Columns["mMaxNumberOf20ftContainers"];
                this.columnmMassOf20ftContainer = base.Columns["mMassOf20ftContainer"];
                this.columnmDryCargo = base.Columns["mDryCargo"];
                this.columnmDryCargoStrengthNotation = base.Columns["mDryCargoStrengthNotation"];
                this.columnmShipTypeNotation = base.Columns["mShipTypeNotation"];
                this.columnmIsSteelFendersFitted = base.Columns["mIsSteelFendersFitted"];
                this.columnmAdditionalNotation = base.Columns["mAdditionalNotation"];
                this.columnmRescueZoneFrom = base.Columns["mRescueZoneFrom"];
                this.columnmRescueZoneTo = base.Columns["mRescueZoneTo"];
                this.columnmLongCentreCargoHold = base.Columns["mLongCentreCargoHold"];
                this.columnmESP = base.Columns["mESP"];
                this.columnmDirectCalculatedLoads = base.Columns["mDirectCalculatedLoads"];
                this.columnmObbeBexOffshoreShipType = base.Columns["mObbeBexOffshoreShipType"];
                this.columnmObbeBexOffshoreUnitType = base.Columns["mObbeBexOffshoreUnitType"];
                this.columnmObbeBexOffshoreArea = base.Columns["mObbeBexOffshoreArea"];
                this.columnmSpecialOperationsApplicable = base.Columns["mSpecialOperationsApplicable"];
                this.columnmHSLCShipType = base.Columns["mHSLCShipType"];
                this.columnmHSLCHullType = base.Columns["mHSLCHullType"];
                this.columnmHSLCServiceCode = base.Columns["mHSLCServiceCode"];
                this.columnmNotationsHSLC = base.Columns["mNotationsHSLC"];
                this.columnmNotationsRUNAV = base.Columns["mNotationsRUNAV"];
                this.columnmNotationsRUYACHT = base.Columns["mNotationsRUYACHT"];
                this.columnmRUNAVHullType = base.Columns["mRUNAVHullType"];
                this.columnmRUNAVServiceCode = base.Columns["mRUNAVServiceCode"];
                this.columnmRUYACHTShipType = base.Columns["mRUYACHTShipType"];
                this.columnmRUYACHTServiceCode = base.Columns["mRUYACHTServiceCode"];
                this.columnmAllowIGCLoads = base.Columns["mAllowIGCLoads"];
                this.columnmHMONG = base.Columns["mHMONG"];
                this.columnmWIV = base.Columns["mWIV"];
                this.columnmUseGammaDU = base.Columns["mUseGammaDU"];
                this.columnmGammaWH_V = base.Columns["mGammaWH_V"];
                this.columnmGammaWH_Alpha = base.Columns["mGammaWH_Alpha"];
                this.columnmGammaDU = base.Columns["mGammaDU"];
                this.columnmUseBetaRuleValue = base.Columns["mUseBetaRuleValue"];
                this.columnmBeta_ACI_InnerBottom = base.Columns["mBeta_ACI_InnerBottom"];
                this.columnmBeta_ACI_OuterBottom = base.Columns["mBeta_ACI_OuterBottom"];
                this.columnmBeta_ACII_InnerBottom = base.Columns["mBeta_ACII_InnerBottom"];
                this.columnmBeta_ACII_OuterBottom = base.Columns["mBeta_ACII_OuterBottom"];
                this.columnmSBC = base.Columns["mSBC"];
                this.columnmNAABSA = base.Columns["mNAABSA"];
                this.columnmpNAABSA = base.Columns["mpNAABSA"];
                this.columnmLFL = base.Columns["mLFL"];
                this.columnmBCLIQ = base.Columns["mBCLIQ"];
                this.columnmFVibBallast = base.Columns["mFVibBallast"];
                this.columnmFVibLoaded = base.Columns["mFVibLoaded"];
                this.columnmCorrosionAdditionType = base.Columns["mCorrosionAdditionType"];
                this.columnmShipOperationType = base.Columns["mShipOperationType"];
                this.columnmSPM = base.Columns["mSPM"];
                this.columnmHGGross = base.Columns["mHGGross"];
                this.columnmHGGrossPercentage = base.Columns["mHGGrossPercentage"];
                this.columnmFBeta = base.Columns["mFBeta"];
                this.columnmFShear = base.Columns["mFShear"];
                this.columnmNewAllowableShearStress = base.Columns["mNewAllowableShearStress"];
                this.columnmNewTscForShearForceCorr = base.Columns["mNewTscForShearForceCorr"];
                this.columnmGasFuelTankType = base.Columns["mGasFuelTankType"];
                this.columnmUserDefinedMaxHs = base.Columns["mUserDefinedMaxHs"];
                // The last two lookups fill the fields returned by mCombinationCarrierColumn and
                // mBCLIQCategoryColumn. They correspond to the final two entries, positions 115
                // and 116, of the array in the full add overload.
                this.columnmCombinationCarrier = base.Columns["mCombinationCarrier"];
                this.columnmBCLIQCategory = base.Columns["mBCLIQCategory"];
            }
        }
    }
}

#pragma warning restore 1591
