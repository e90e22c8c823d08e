#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PressCalcDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class GrillagePSMDataTable : global::System.Data.TypedTableBase<GrillagePSMRow> {
            
            
            
            
            
            


            
            
            
            

            
            
            
            
            

            
            

            
            

            
            

            
            
            

            
            
            
            
            
            
            


            
            
            

            
            


            

            

            
            
            
            
            


            

            
            
            

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnPressCalc_Id = new global::System.Data.DataColumn("PressCalc_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPressCalc_Id);
                this.columnmBeamId = new global::System.Data.DataColumn("mBeamId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeamId);
                this.columnmBeamNo = new global::System.Data.DataColumn("mBeamNo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBeamNo);
                this.columnmX1 = new global::System.Data.DataColumn("mX1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmX1);
                this.columnmX2 = new global::System.Data.DataColumn("mX2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmX2);
                this.columnmXPos1 = new global::System.Data.DataColumn("mXPos1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPos1);
                this.columnmXPos2 = new global::System.Data.DataColumn("mXPos2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmXPos2);
                this.columnmY1_1 = new global::System.Data.DataColumn("mY1_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY1_1);
                this.columnmY1_2 = new global::System.Data.DataColumn("mY1_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY1_2);
                this.columnmY1_1_hgs = new global::System.Data.DataColumn("mY1_1_hgs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY1_1_hgs);
                this.columnmZ1_1 = new global::System.Data.DataColumn("mZ1_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ1_1);
                this.columnmZ1_2 = new global::System.Data.DataColumn("mZ1_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ1_2);
                this.columnmZ1_1_hgs = new global::System.Data.DataColumn("mZ1_1_hgs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ1_1_hgs);
                this.columnmY2_1 = new global::System.Data.DataColumn("mY2_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY2_1);
                this.columnmY2_2 = new global::System.Data.DataColumn("mY2_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY2_2);
                this.columnmY2_1_hgs = new global::System.Data.DataColumn("mY2_1_hgs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmY2_1_hgs);
                this.columnmZ2_1 = new global::System.Data.DataColumn("mZ2_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ2_1);
                this.columnmZ2_2 = new global::System.Data.DataColumn("mZ2_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ2_2);
                this.columnmZ2_1_hgs = new global::System.Data.DataColumn("mZ2_1_hgs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZ2_1_hgs);
                this.columnmComp1OID = new global::System.Data.DataColumn("mComp1OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp1OID);
                this.columnmComp2OID = new global::System.Data.DataColumn("mComp2OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp2OID);
                this.columnmComp3OID = new global::System.Data.DataColumn("mComp3OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmComp3OID);
                this.columnmDistributedDeckLoad = new global::System.Data.DataColumn("mDistributedDeckLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistributedDeckLoad);
                this.columnmConcentratedDeckLoad = new global::System.Data.DataColumn("mConcentratedDeckLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConcentratedDeckLoad);
                this.columnmPosConcentratedDeckLoad = new global::System.Data.DataColumn("mPosConcentratedDeckLoad", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPosConcentratedDeckLoad);
                this.columnmLoadBreadth = new global::System.Data.DataColumn("mLoadBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLoadBreadth);
                this.columnmZInnerBottom_CL1 = new global::System.Data.DataColumn("mZInnerBottom_CL1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZInnerBottom_CL1);
                this.columnmZInnerBottom_CL2 = new global::System.Data.DataColumn("mZInnerBottom_CL2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZInnerBottom_CL2);
                this.columnmYDeckCorner1 = new global::System.Data.DataColumn("mYDeckCorner1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYDeckCorner1);
                this.columnmYDeckCorner2 = new global::System.Data.DataColumn("mYDeckCorner2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYDeckCorner2);
                this.columnmZDeckCorner1 = new global::System.Data.DataColumn("mZDeckCorner1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZDeckCorner1);
                this.columnmZDeckCorner2 = new global::System.Data.DataColumn("mZDeckCorner2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZDeckCorner2);
                this.columnmCsCentroidY1 = new global::System.Data.DataColumn("mCsCentroidY1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidY1);
                this.columnmCsCentroidY2 = new global::System.Data.DataColumn("mCsCentroidY2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidY2);
                this.columnmCsCentroidZ1 = new global::System.Data.DataColumn("mCsCentroidZ1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidZ1);
                this.columnmCsCentroidZ2 = new global::System.Data.DataColumn("mCsCentroidZ2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsCentroidZ2);
                this.columnmCsIy1 = new global::System.Data.DataColumn("mCsIy1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIy1);
                this.columnmCsIy2 = new global::System.Data.DataColumn("mCsIy2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIy2);
                this.columnmCsIz1 = new global::System.Data.DataColumn("mCsIz1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIz1);
                this.columnmCsIz2 = new global::System.Data.DataColumn("mCsIz2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCsIz2);
                this.columnmPositionLev1 = new global::System.Data.DataColumn("mPositionLev1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPositionLev1);
                this.columnmSlope = new global::System.Data.DataColumn("mSlope", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSlope);
                this.columnmOrientationPSM = new global::System.Data.DataColumn("mOrientationPSM", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOrientationPSM);
                this.columnmOrientationStiffeners = new global::System.Data.DataColumn("mOrientationStiffeners", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOrientationStiffeners);
                this.columnmInfo = new global::System.Data.DataColumn("mInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInfo);
                this.columnmBucklingPanelLength = new global::System.Data.DataColumn("mBucklingPanelLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBucklingPanelLength);
                this.columnmBucklingPanelBreadth = new global::System.Data.DataColumn("mBucklingPanelBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBucklingPanelBreadth);
                this.columnmCorrAddFlange_2 = new global::System.Data.DataColumn("mCorrAddFlange_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddFlange_2);
                this.columnmFlong = new global::System.Data.DataColumn("mFlong", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmFlong);
                this.columnmDeckLoadsApplicable = new global::System.Data.DataColumn("mDeckLoadsApplicable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDeckLoadsApplicable);
                this.columnmInternalPresureApplicable = new global::System.Data.DataColumn("mInternalPresureApplicable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInternalPresureApplicable);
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
                this.columnmCrossSectionArea = new global::System.Data.DataColumn("mCrossSectionArea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCrossSectionArea);
                this.columnmYield_1 = new global::System.Data.DataColumn("mYield_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYield_1);
                this.columnmYield_2 = new global::System.Data.DataColumn("mYield_2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYield_2);
                this.columnmIsLocalZInP1P2Dir = new global::System.Data.DataColumn("mIsLocalZInP1P2Dir", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsLocalZInP1P2Dir);
                this.columnmUseEnvelopeAccForDeckLoads = new global::System.Data.DataColumn("mUseEnvelopeAccForDeckLoads", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUseEnvelopeAccForDeckLoads);
                this.columnmIncludeHullGirderStresses = new global::System.Data.DataColumn("mIncludeHullGirderStresses", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIncludeHullGirderStresses);
                this.columnmPerformBucklingCheck = new global::System.Data.DataColumn("mPerformBucklingCheck", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPerformBucklingCheck);
                this.columnmLowerPosition = new global::System.Data.DataColumn("mLowerPosition", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLowerPosition);
                this.columnmUpperPosition = new global::System.Data.DataColumn("mUpperPosition", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUpperPosition);
                this.columnmTankType = new global::System.Data.DataColumn("mTankType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankType);
                this.columnmPhiK = new global::System.Data.DataColumn("mPhiK", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPhiK);
                this.columnmPhiK_Sagging = new global::System.Data.DataColumn("mPhiK_Sagging", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPhiK_Sagging);
                this.columnmCorrAddFlange_1 = new global::System.Data.DataColumn("mCorrAddFlange_1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCorrAddFlange_1);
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
                this.columnmConcentratedLoad = new global::System.Data.DataColumn("mConcentratedLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConcentratedLoad);
                this.columnmDesignPressure2 = new global::System.Data.DataColumn("mDesignPressure2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDesignPressure2);
                this.columnmPSDBucklingResult = new global::System.Data.DataColumn("mPSDBucklingResult", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPSDBucklingResult);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPressCalc_Id}, false));
                this.columnPressCalc_Id.AutoIncrement = true;
                this.columnPressCalc_Id.AllowDBNull = false;
                this.columnPressCalc_Id.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public GrillagePSMRow NewGrillagePSMRow() {
                return ((GrillagePSMRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GrillagePSMRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(GrillagePSMRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.GrillagePSMRowChanged != null)) {
                    this.GrillagePSMRowChanged(this, new GrillagePSMRowChangeEvent(((GrillagePSMRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.GrillagePSMRowChanging != null)) {
                    this.GrillagePSMRowChanging(this, new GrillagePSMRowChangeEvent(((GrillagePSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.GrillagePSMRowDeleted != null)) {
                    this.GrillagePSMRowDeleted(this, new GrillagePSMRowChangeEvent(((GrillagePSMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.GrillagePSMRowDeleting != null)) {
                    this.GrillagePSMRowDeleting(this, new GrillagePSMRowChangeEvent(((GrillagePSMRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void RemoveGrillagePSMRow(GrillagePSMRow row) {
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
                attribute2.FixedValue = "GrillagePSMDataTable";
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
