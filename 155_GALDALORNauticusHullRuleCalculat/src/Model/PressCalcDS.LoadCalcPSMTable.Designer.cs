#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PressCalcDS : global::System.Data.DataSet {
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class LoadCalcPSMDataTable : global::System.Data.TypedTableBase<LoadCalcPSMRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mConcentratedDeckLoadColumn {
                get {
                    return this.columnmConcentratedDeckLoad;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadScenarioColumn {
                get {
                    return this.columnmLoadScenario;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mZInnerBottom_CLColumn {
                get {
                    return this.columnmZInnerBottom_CL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mYDeckCornerColumn {
                get {
                    return this.columnmYDeckCorner;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mZDeckCornerColumn {
                get {
                    return this.columnmZDeckCorner;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCsCentroidYColumn {
                get {
                    return this.columnmCsCentroidY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCsCentroidZColumn {
                get {
                    return this.columnmCsCentroidZ;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCsIyColumn {
                get {
                    return this.columnmCsIy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCsIzColumn {
                get {
                    return this.columnmCsIz;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mNumbOfTransLoadsColumn {
                get {
                    return this.columnmNumbOfTransLoads;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mInfoColumn {
                get {
                    return this.columnmInfo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadRefMaxDeltaPColumn {
                get {
                    return this.columnmLoadRefMaxDeltaP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mMaxDeltaPColumn {
                get {
                    return this.columnmMaxDeltaP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadRefMaxVBMsagColumn {
                get {
                    return this.columnmLoadRefMaxVBMsag;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mMaxVBMsagColumn {
                get {
                    return this.columnmMaxVBMsag;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadRefMaxVBMhogColumn {
                get {
                    return this.columnmLoadRefMaxVBMhog;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mMaxVBMhogColumn {
                get {
                    return this.columnmMaxVBMhog;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadRefMaxFuColumn {
                get {
                    return this.columnmLoadRefMaxFu;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mMaxFuColumn {
                get {
                    return this.columnmMaxFu;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mLoadBreadthColumn {
                get {
                    return this.columnmLoadBreadth;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCorrAddF1Column {
                get {
                    return this.columnmCorrAddF1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCorrAddF2Column {
                get {
                    return this.columnmCorrAddF2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mCorrAddWColumn {
                get {
                    return this.columnmCorrAddW;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mIdColumn {
                get {
                    return this.columnmId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public LoadCalcPSMRow this[int index] {
                get {
                    return ((LoadCalcPSMRow)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event LoadCalcPSMRowChangeEventHandler LoadCalcPSMRowChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event LoadCalcPSMRowChangeEventHandler LoadCalcPSMRowChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event LoadCalcPSMRowChangeEventHandler LoadCalcPSMRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event LoadCalcPSMRowChangeEventHandler LoadCalcPSMRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void AddLoadCalcPSMRow(LoadCalcPSMRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public LoadCalcPSMRow AddLoadCalcPSMRow(int mOrientationPSM, double mXaPosMM, string mXaPos, double mXbPosMM, string mXbPos, double mY1a, double mZ1a, double mY2a, double mZ2a, double mY2b, double mZ2b, bool mIsDoubleSkin, double mPsmHeight, string mComp1OID, string mComp2OID, string mComp3OID, int mTankConfiguration, int mPositionLev1, double mProfileDimB1, double mProfileDimB2, double mProfileDimH, double mProfileDimTf1, double mProfileDimTw, double mProfileDimTf2, string mProfileText, double mLshr, double mLbdg, double mReh, double mRho, double mSlope, double mDistributedDeckLoad, double mConcentratedDeckLoad, int mLoadScenario, double mZInnerBottom_CL, double mYDeckCorner, double mZDeckCorner, double mCsCentroidY, double mCsCentroidZ, double mCsIy, double mCsIz, int mNumbOfTransLoads, string mInfo, string mLoadRefMaxDeltaP, double mMaxDeltaP, string mLoadRefMaxVBMsag, double mMaxVBMsag, string mLoadRefMaxVBMhog, double mMaxVBMhog, string mLoadRefMaxFu, double mMaxFu, double mLoadBreadth, double mCorrAddF1, double mCorrAddF2, double mCorrAddW, string mId) {
                LoadCalcPSMRow rowLoadCalcPSMRow = ((LoadCalcPSMRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        mOrientationPSM,
                        mXaPosMM,
                        mXaPos,
                        mXbPosMM,
                        mXbPos,
                        mY1a,
                        mZ1a,
                        mY2a,
                        mZ2a,
                        mY2b,
                        mZ2b,
                        mIsDoubleSkin,
                        mPsmHeight,
                        mComp1OID,
                        mComp2OID,
                        mComp3OID,
                        mTankConfiguration,
                        mPositionLev1,
                        mProfileDimB1,
                        mProfileDimB2,
                        mProfileDimH,
                        mProfileDimTf1,
                        mProfileDimTw,
                        mProfileDimTf2,
                        mProfileText,
                        mLshr,
                        mLbdg,
                        mReh,
                        mRho,
                        mSlope,
                        mDistributedDeckLoad,
                        mConcentratedDeckLoad,
                        mLoadScenario,
                        mZInnerBottom_CL,
                        mYDeckCorner,
                        mZDeckCorner,
                        mCsCentroidY,
                        mCsCentroidZ,
                        mCsIy,
                        mCsIz,
                        mNumbOfTransLoads,
                        mInfo,
                        mLoadRefMaxDeltaP,
                        mMaxDeltaP,
                        mLoadRefMaxVBMsag,
                        mMaxVBMsag,
                        mLoadRefMaxVBMhog,
                        mMaxVBMhog,
                        mLoadRefMaxFu,
                        mMaxFu,
                        mLoadBreadth,
                        mCorrAddF1,
                        mCorrAddF2,
                        mCorrAddW,
                        mId};
                rowLoadCalcPSMRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowLoadCalcPSMRow);
                return rowLoadCalcPSMRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                LoadCalcPSMDataTable cln = ((LoadCalcPSMDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new LoadCalcPSMDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal void InitVars() {
                this.columnPressCalc_Id = base.Columns["PressCalc_Id"];
                this.columnmOrientationPSM = base.Columns["mOrientationPSM"];
                this.columnmXaPosMM = base.Columns["mXaPosMM"];
                this.columnmXaPos = base.Columns["mXaPos"];
                this.columnmXbPosMM = base.Columns["mXbPosMM"];
                this.columnmXbPos = base.Columns["mXbPos"];
                this.columnmY1a = base.Columns["mY1a"];
                this.columnmZ1a = base.Columns["mZ1a"];
                this.columnmY2a = base.Columns["mY2a"];
                this.columnmZ2a = base.Columns["mZ2a"];
                this.columnmY2b = base.Columns["mY2b"];
                this.columnmZ2b = base.Columns["mZ2b"];
                this.columnmIsDoubleSkin = base.Columns["mIsDoubleSkin"];
                this.columnmPsmHeight = base.Columns["mPsmHeight"];
                this.columnmComp1OID = base.Columns["mComp1OID"];
                this.columnmComp2OID = base.Columns["mComp2OID"];
                this.columnmComp3OID = base.Columns["mComp3OID"];
                this.columnmTankConfiguration = base.Columns["mTankConfiguration"];
                this.columnmPositionLev1 = base.Columns["mPositionLev1"];
                this.columnmProfileDimB1 = base.Columns["mProfileDimB1"];
                this.columnmProfileDimB2 = base.Columns["mProfileDimB2"];
                this.columnmProfileDimH = base.Columns["mProfileDimH"];
                this.columnmProfileDimTf1 = base.Columns["mProfileDimTf1"];
                this.columnmProfileDimTw = base.Columns["mProfileDimTw"];
                this.columnmProfileDimTf2 = base.Columns["mProfileDimTf2"];
                this.columnmProfileText = base.Columns["mProfileText"];
                this.columnmLshr = base.Columns["mLshr"];
                this.columnmLbdg = base.Columns["mLbdg"];
                this.columnmReh = base.Columns["mReh"];
                this.columnmRho = base.Columns["mRho"];
                this.columnmSlope = base.Columns["mSlope"];
                this.columnmDistributedDeckLoad = base.Columns["mDistributedDeckLoad"];
                this.columnmConcentratedDeckLoad = base.Columns["mConcentratedDeckLoad"];
                this.columnmLoadScenario = base.Columns["mLoadScenario"];
                this.columnmZInnerBottom_CL = base.Columns["mZInnerBottom_CL"];
                this.columnmYDeckCorner = base.Columns["mYDeckCorner"];
                this.columnmZDeckCorner = base.Columns["mZDeckCorner"];
                this.columnmCsCentroidY = base.Columns["mCsCentroidY"];
                this.columnmCsCentroidZ = base.Columns["mCsCentroidZ"];
                this.columnmCsIy = base.Columns["mCsIy"];
                this.columnmCsIz = base.Columns["mCsIz"];
                this.columnmNumbOfTransLoads = base.Columns["mNumbOfTransLoads"];
                this.columnmInfo = base.Columns["mInfo"];
                this.columnmLoadRefMaxDeltaP = base.Columns["mLoadRefMaxDeltaP"];
                this.columnmMaxDeltaP = base.Columns["mMaxDeltaP"];
                this.columnmLoadRefMaxVBMsag = base.Columns["mLoadRefMaxVBMsag"];
                this.columnmMaxVBMsag = base.Columns["mMaxVBMsag"];
                this.columnmLoadRefMaxVBMhog = base.Columns["mLoadRefMaxVBMhog"];
                this.columnmMaxVBMhog = base.Columns["mMaxVBMhog"];
                this.columnmLoadRefMaxFu = base.Columns["mLoadRefMaxFu"];
                this.columnmMaxFu = base.Columns["mMaxFu"];
                this.columnmLoadBreadth = base.Columns["mLoadBreadth"];
                this.columnmCorrAddF1 = base.Columns["mCorrAddF1"];
                this.columnmCorrAddF2 = base.Columns["mCorrAddF2"];
                this.columnmCorrAddW = base.Columns["mCorrAddW"];
                this.columnmId = base.Columns["mId"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnPressCalc_Id = new global::System.Data.DataColumn("PressCalc_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPressCalc_Id);
                this.columnmOrientationPSM = new global::System.Data.DataColumn("mOrientationPSM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOrientationPSM);
                this.columnmXaPosMM = new global::System.Data.DataColumn("mXaPosMM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXaPosMM);
                this.columnmXaPos = new global::System.Data.DataColumn("mXaPos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXaPos);
                this.columnmXbPosMM = new global::System.Data.DataColumn("mXbPosMM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXbPosMM);
                this.columnmXbPos = new global::System.Data.DataColumn("mXbPos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXbPos);
                this.columnmY1a = new global::System.Data.DataColumn("mY1a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY1a);
                this.columnmZ1a = new global::System.Data.DataColumn("mZ1a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ1a);
                this.columnmY2a = new global::System.Data.DataColumn("mY2a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY2a);
                this.columnmZ2a = new global::System.Data.DataColumn("mZ2a", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ2a);
                this.columnmY2b = new global::System.Data.DataColumn("mY2b", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY2b);
                this.columnmZ2b = new global::System.Data.DataColumn("mZ2b", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ2b);
                this.columnmIsDoubleSkin = new global::System.Data.DataColumn("mIsDoubleSkin", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsDoubleSkin);
                this.columnmPsmHeight = new global::System.Data.DataColumn("mPsmHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPsmHeight);
                this.columnmComp1OID = new global::System.Data.DataColumn("mComp1OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp1OID);
                this.columnmComp2OID = new global::System.Data.DataColumn("mComp2OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp2OID);
                this.columnmComp3OID = new global::System.Data.DataColumn("mComp3OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp3OID);
                this.columnmTankConfiguration = new global::System.Data.DataColumn("mTankConfiguration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankConfiguration);
                this.columnmPositionLev1 = new global::System.Data.DataColumn("mPositionLev1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPositionLev1);
                this.columnmProfileDimB1 = new global::System.Data.DataColumn("mProfileDimB1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimB1);
                this.columnmProfileDimB2 = new global::System.Data.DataColumn("mProfileDimB2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimB2);
                this.columnmProfileDimH = new global::System.Data.DataColumn("mProfileDimH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimH);
                this.columnmProfileDimTf1 = new global::System.Data.DataColumn("mProfileDimTf1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimTf1);
                this.columnmProfileDimTw = new global::System.Data.DataColumn("mProfileDimTw", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimTw);
                this.columnmProfileDimTf2 = new global::System.Data.DataColumn("mProfileDimTf2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileDimTf2);
                this.columnmProfileText = new global::System.Data.DataColumn("mProfileText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProfileText);
                this.columnmLshr = new global::System.Data.DataColumn("mLshr", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLshr);
                this.columnmLbdg = new global::System.Data.DataColumn("mLbdg", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLbdg);
                this.columnmReh = new global::System.Data.DataColumn("mReh", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmReh);
                this.columnmRho = new global::System.Data.DataColumn("mRho", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRho);
                this.columnmSlope = new global::System.Data.DataColumn("mSlope", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSlope);
                this.columnmDistributedDeckLoad = new global::System.Data.DataColumn("mDistributedDeckLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistributedDeckLoad);
                this.columnmConcentratedDeckLoad = new global::System.Data.DataColumn("mConcentratedDeckLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConcentratedDeckLoad);
                this.columnmLoadScenario = new global::System.Data.DataColumn("mLoadScenario", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadScenario);
                this.columnmZInnerBottom_CL = new global::System.Data.DataColumn("mZInnerBottom_CL", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZInnerBottom_CL);
                this.columnmYDeckCorner = new global::System.Data.DataColumn("mYDeckCorner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYDeckCorner);
                this.columnmZDeckCorner = new global::System.Data.DataColumn("mZDeckCorner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZDeckCorner);
                this.columnmCsCentroidY = new global::System.Data.DataColumn("mCsCentroidY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidY);
                this.columnmCsCentroidZ = new global::System.Data.DataColumn("mCsCentroidZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidZ);
                this.columnmCsIy = new global::System.Data.DataColumn("mCsIy", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIy);
                this.columnmCsIz = new global::System.Data.DataColumn("mCsIz", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIz);
                this.columnmNumbOfTransLoads = new global::System.Data.DataColumn("mNumbOfTransLoads", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNumbOfTransLoads);
                this.columnmInfo = new global::System.Data.DataColumn("mInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInfo);
                this.columnmLoadRefMaxDeltaP = new global::System.Data.DataColumn("mLoadRefMaxDeltaP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadRefMaxDeltaP);
                this.columnmMaxDeltaP = new global::System.Data.DataColumn("mMaxDeltaP", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxDeltaP);
                this.columnmLoadRefMaxVBMsag = new global::System.Data.DataColumn("mLoadRefMaxVBMsag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadRefMaxVBMsag);
                this.columnmMaxVBMsag = new global::System.Data.DataColumn("mMaxVBMsag", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxVBMsag);
                this.columnmLoadRefMaxVBMhog = new global::System.Data.DataColumn("mLoadRefMaxVBMhog", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadRefMaxVBMhog);
                this.columnmMaxVBMhog = new global::System.Data.DataColumn("mMaxVBMhog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxVBMhog);
                this.columnmLoadRefMaxFu = new global::System.Data.DataColumn("mLoadRefMaxFu", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadRefMaxFu);
                this.columnmMaxFu = new global::System.Data.DataColumn("mMaxFu", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxFu);
                this.columnmLoadBreadth = new global::System.Data.DataColumn("mLoadBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadBreadth);
                this.columnmCorrAddF1 = new global::System.Data.DataColumn("mCorrAddF1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddF1);
                this.columnmCorrAddF2 = new global::System.Data.DataColumn("mCorrAddF2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddF2);
                this.columnmCorrAddW = new global::System.Data.DataColumn("mCorrAddW", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddW);
                this.columnmId = new global::System.Data.DataColumn("mId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPressCalc_Id}, false));
                this.columnPressCalc_Id.AutoIncrement = true;
                this.columnPressCalc_Id.AllowDBNull = false;
                this.columnPressCalc_Id.Unique = true;
                this.columnmOrientationPSM.DefaultValue = ((int)(0));
                this.columnmXbPosMM.Caption = "mXaPosMM";
                this.columnmXbPos.Caption = "mXaPos";
                this.columnmY1a.DefaultValue = ((double)(0));
                this.columnmZ1a.DefaultValue = ((double)(0));
                this.columnmY2a.Caption = "mY1a";
                this.columnmY2a.DefaultValue = ((double)(0));
                this.columnmZ2a.Caption = "mZ1a";
                this.columnmZ2a.DefaultValue = ((double)(0));
                this.columnmY2b.DefaultValue = ((double)(0));
                this.columnmZ2b.DefaultValue = ((double)(0));
                this.columnmPsmHeight.DefaultValue = ((double)(0));
                this.columnmComp1OID.DefaultValue = "";
                this.columnmTankConfiguration.DefaultValue = ((int)(0));
                this.columnmPositionLev1.DefaultValue = ((int)(0));
                this.columnmProfileDimB1.Caption = "mProfileDef";
                this.columnmProfileDimB1.DefaultValue = ((double)(0));
                this.columnmProfileDimB2.Caption = "mProfileDef";
                this.columnmProfileDimB2.DefaultValue = ((double)(0));
                this.columnmProfileDimH.Caption = "mProfileDef";
                this.columnmProfileDimH.DefaultValue = ((double)(0));
                this.columnmProfileDimTf1.Caption = "mProfileDef";
                this.columnmProfileDimTf1.DefaultValue = ((double)(0));
                this.columnmProfileDimTw.Caption = "mProfileDef";
                this.columnmProfileDimTw.DefaultValue = ((double)(0));
                this.columnmProfileDimTf2.Caption = "mProfileDef";
                this.columnmProfileDimTf2.DefaultValue = ((double)(0));
                this.columnmProfileText.Caption = "mProfileDef";
                this.columnmSlope.DefaultValue = ((double)(0));
                this.columnmLoadScenario.DefaultValue = ((int)(0));
                this.columnmNumbOfTransLoads.DefaultValue = ((int)(10));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public LoadCalcPSMRow NewLoadCalcPSMRow() {
                return ((LoadCalcPSMRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LoadCalcPSMRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(LoadCalcPSMRow);
            }
        }
    }
}

#pragma warning restore 1591
