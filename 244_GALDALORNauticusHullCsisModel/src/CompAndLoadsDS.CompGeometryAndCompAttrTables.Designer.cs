namespace GALDALOR.Nauticus.Hull.CsisModel{
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class CompAndLoadsDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CCompGeometryAttrDataTable : global::System.Data.TypedTableBase<CCompGeometryAttr> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnCCompartment_Id = new global::System.Data.DataColumn("CCompartment_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnCCompartment_Id);
                this.columnmTankLength = new global::System.Data.DataColumn("mTankLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankLength);
                this.columnmTankHeight = new global::System.Data.DataColumn("mTankHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankHeight);
                this.columnmTankBreadth = new global::System.Data.DataColumn("mTankBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankBreadth);
                this.columnmTankMinBreadth = new global::System.Data.DataColumn("mTankMinBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankMinBreadth);
                this.columnmTankTopX = new global::System.Data.DataColumn("mTankTopX", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankTopX);
                this.columnmTankTopY = new global::System.Data.DataColumn("mTankTopY", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankTopY);
                this.columnmTankTopZ = new global::System.Data.DataColumn("mTankTopZ", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankTopZ);
                this.columnmSloshingLength = new global::System.Data.DataColumn("mSloshingLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingLength);
                this.columnmSloshingLengthAft = new global::System.Data.DataColumn("mSloshingLengthAft", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingLengthAft);
                this.columnmSloshingLengthFwd = new global::System.Data.DataColumn("mSloshingLengthFwd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingLengthFwd);
                this.columnmSloshingDataTrvWashBhds = new global::System.Data.DataColumn("mSloshingDataTrvWashBhds", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingDataTrvWashBhds);
                this.columnmSloshingDataTrvWashBhdsHSLC = new global::System.Data.DataColumn("mSloshingDataTrvWashBhdsHSLC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingDataTrvWashBhdsHSLC);
                this.columnmSloshingBreadth = new global::System.Data.DataColumn("mSloshingBreadth", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingBreadth);
                this.columnmSloshingBreadthSb = new global::System.Data.DataColumn("mSloshingBreadthSb", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingBreadthSb);
                this.columnmSloshingBreadthPo = new global::System.Data.DataColumn("mSloshingBreadthPo", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingBreadthPo);
                this.columnmSloshingDataLngWashBhds = new global::System.Data.DataColumn("mSloshingDataLngWashBhds", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSloshingDataLngWashBhds);
                this.columnmTopOfAirPipe = new global::System.Data.DataColumn("mTopOfAirPipe", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTopOfAirPipe);
                this.columnmOverPressurePO = new global::System.Data.DataColumn("mOverPressurePO", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOverPressurePO);
                this.columnmDamageHeight = new global::System.Data.DataColumn("mDamageHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDamageHeight);
                this.columnmTopOfHatch = new global::System.Data.DataColumn("mTopOfHatch", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTopOfHatch);
                this.columnmLengthOfHatch = new global::System.Data.DataColumn("mLengthOfHatch", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLengthOfHatch);
                this.columnmBreadthOfHatch = new global::System.Data.DataColumn("mBreadthOfHatch", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBreadthOfHatch);
                this.columnmVolume = new global::System.Data.DataColumn("mVolume", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmVolume);
                this.columnmReducedVolume = new global::System.Data.DataColumn("mReducedVolume", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmReducedVolume);
                this.columnmLowerStoolVolume = new global::System.Data.DataColumn("mLowerStoolVolume", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLowerStoolVolume);
                this.columnmCompXcog = new global::System.Data.DataColumn("mCompXcog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompXcog);
                this.columnmCompYcog = new global::System.Data.DataColumn("mCompYcog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompYcog);
                this.columnmCompZcog = new global::System.Data.DataColumn("mCompZcog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompZcog);
                this.columnmCompYfs = new global::System.Data.DataColumn("mCompYfs", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompYfs);
                this.columnmDpDyn = new global::System.Data.DataColumn("mDpDyn", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDpDyn);
                this.columnmTankTopZfromKeel = new global::System.Data.DataColumn("mTankTopZfromKeel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTankTopZfromKeel);
                this.columnmTestHeightUserInp = new global::System.Data.DataColumn("mTestHeightUserInp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTestHeightUserInp);
                this.columnmTestHeight = new global::System.Data.DataColumn("mTestHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTestHeight);
                this.columnmMaxPointInHeelSB_Y = new global::System.Data.DataColumn("mMaxPointInHeelSB_Y", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelSB_Y);
                this.columnmMaxPointInHeelSB_Z = new global::System.Data.DataColumn("mMaxPointInHeelSB_Z", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelSB_Z);
                this.columnmMaxPointInHeelPort_Y = new global::System.Data.DataColumn("mMaxPointInHeelPort_Y", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelPort_Y);
                this.columnmMaxPointInHeelPort_Z = new global::System.Data.DataColumn("mMaxPointInHeelPort_Z", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelPort_Z);
                this.columnmUseMaxPointHeel = new global::System.Data.DataColumn("mUseMaxPointHeel", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUseMaxPointHeel);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnmMemberInfoTag = new global::System.Data.DataColumn("mMemberInfoTag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMemberInfoTag);
                this.columnmMaxPointInHeelAft_X = new global::System.Data.DataColumn("mMaxPointInHeelAft_X", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelAft_X);
                this.columnmMaxPointInHeelFwd_X = new global::System.Data.DataColumn("mMaxPointInHeelFwd_X", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelFwd_X);
                this.columnmMaxPointInHeelSBFwd_Y = new global::System.Data.DataColumn("mMaxPointInHeelSBFwd_Y", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelSBFwd_Y);
                this.columnmMaxPointInHeelSBFwd_Z = new global::System.Data.DataColumn("mMaxPointInHeelSBFwd_Z", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelSBFwd_Z);
                this.columnmMaxPointInHeelPortFwd_Y = new global::System.Data.DataColumn("mMaxPointInHeelPortFwd_Y", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelPortFwd_Y);
                this.columnmMaxPointInHeelPortFwd_Z = new global::System.Data.DataColumn("mMaxPointInHeelPortFwd_Z", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxPointInHeelPortFwd_Z);
                this.columnmNumberOfFloors = new global::System.Data.DataColumn("mNumberOfFloors", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNumberOfFloors);
                this.columnmNumberOfWashBulkheads = new global::System.Data.DataColumn("mNumberOfWashBulkheads", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNumberOfWashBulkheads);
                this.columnmNetShearAreaWashBulkhead = new global::System.Data.DataColumn("mNetShearAreaWashBulkhead", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNetShearAreaWashBulkhead);
                this.columnmNetShearAreaTransversePSM = new global::System.Data.DataColumn("mNetShearAreaTransversePSM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNetShearAreaTransversePSM);
                this.columnmNetMomentOfInertiaPSM = new global::System.Data.DataColumn("mNetMomentOfInertiaPSM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNetMomentOfInertiaPSM);
                this.columnmDistanceBetweenFloors = new global::System.Data.DataColumn("mDistanceBetweenFloors", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDistanceBetweenFloors);
                this.columnmMeanSpanTransversePSM = new global::System.Data.DataColumn("mMeanSpanTransversePSM", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMeanSpanTransversePSM);
                this.columnmNumberOfLongitudinalGirders = new global::System.Data.DataColumn("mNumberOfLongitudinalGirders", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNumberOfLongitudinalGirders);
                this.columnmMeanBreadthOfCargoHold = new global::System.Data.DataColumn("mMeanBreadthOfCargoHold", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMeanBreadthOfCargoHold);
                this.columnmTminFullSea = new global::System.Data.DataColumn("mTminFullSea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTminFullSea);
                this.columnmTmaxEmptySea = new global::System.Data.DataColumn("mTmaxEmptySea", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTmaxEmptySea);
                this.columnmTminFullHar = new global::System.Data.DataColumn("mTminFullHar", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTminFullHar);
                this.columnmTmaxEmptyHar = new global::System.Data.DataColumn("mTmaxEmptyHar", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTmaxEmptyHar);
                this.columnmMaxOverflowHeight = new global::System.Data.DataColumn("mMaxOverflowHeight", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMaxOverflowHeight);
                this.columnmOverpressureFlowThroughBWE = new global::System.Data.DataColumn("mOverpressureFlowThroughBWE", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOverpressureFlowThroughBWE);
                this.columnmYHopperBot = new global::System.Data.DataColumn("mYHopperBot", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYHopperBot);
                this.columnmZHopperBot = new global::System.Data.DataColumn("mZHopperBot", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZHopperBot);
                this.columnmYHopperTop = new global::System.Data.DataColumn("mYHopperTop", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYHopperTop);
                this.columnmZHopperTop = new global::System.Data.DataColumn("mZHopperTop", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZHopperTop);
                this.columnmYTopSideBottomOuter = new global::System.Data.DataColumn("mYTopSideBottomOuter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYTopSideBottomOuter);
                this.columnmZTopSideBottomOuter = new global::System.Data.DataColumn("mZTopSideBottomOuter", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZTopSideBottomOuter);
                this.columnmYTopSideBottomFlatInner = new global::System.Data.DataColumn("mYTopSideBottomFlatInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYTopSideBottomFlatInner);
                this.columnmZTopSideBottomFlatInner = new global::System.Data.DataColumn("mZTopSideBottomFlatInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZTopSideBottomFlatInner);
                this.columnmYTopSideBottomInner = new global::System.Data.DataColumn("mYTopSideBottomInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYTopSideBottomInner);
                this.columnmZTopSideBottomInner = new global::System.Data.DataColumn("mZTopSideBottomInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZTopSideBottomInner);
                this.columnmYTopSideTopInner = new global::System.Data.DataColumn("mYTopSideTopInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmYTopSideTopInner);
                this.columnmZTopSideTopInner = new global::System.Data.DataColumn("mZTopSideTopInner", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmZTopSideTopInner);
                this.columnmCSPosClosestToMidShip = new global::System.Data.DataColumn("mCSPosClosestToMidShip", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCSPosClosestToMidShip);
                this.columnmCSPosClosestToMidLength = new global::System.Data.DataColumn("mCSPosClosestToMidLength", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCSPosClosestToMidLength);
                this.columnmIsCellular = new global::System.Data.DataColumn("mIsCellular", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsCellular);
                this.columnmMidLengthB = new global::System.Data.DataColumn("mMidLengthB", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMidLengthB);
                this.columnmInboardVol = new global::System.Data.DataColumn("mInboardVol", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInboardVol);
                this.columnmNoBoundaryToSea = new global::System.Data.DataColumn("mNoBoundaryToSea", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNoBoundaryToSea);
                this.columnmBreadthOfHoldBH = new global::System.Data.DataColumn("mBreadthOfHoldBH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmBreadthOfHoldBH);
                this.columnmLengthOfFlatIBl0 = new global::System.Data.DataColumn("mLengthOfFlatIBl0", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLengthOfFlatIBl0);
                this.columnmLengthOfHoldlH = new global::System.Data.DataColumn("mLengthOfHoldlH", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLengthOfHoldlH);
                this.columnCCompartment_Id.Namespace = "http://tempuri.org/CompAndLoadsDS.xsd";
                this.columnmUseMaxPointHeel.AllowDBNull = false;
                this.columnmUseMaxPointHeel.DefaultValue = ((object)(false));
                this.ExtendedProperties.Add("typedName", "CCompGeometryAttr");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CCompGeometryAttr NewCCompGeometryAttr() {
                return ((CCompGeometryAttr)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CCompGeometryAttr(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CCompGeometryAttr);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CCompGeometryAttrChanged != null)) {
                    this.CCompGeometryAttrChanged(this, new CCompGeometryAttrChangeEvent(((CCompGeometryAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CCompGeometryAttrChanging != null)) {
                    this.CCompGeometryAttrChanging(this, new CCompGeometryAttrChangeEvent(((CCompGeometryAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CCompGeometryAttrDeleted != null)) {
                    this.CCompGeometryAttrDeleted(this, new CCompGeometryAttrChangeEvent(((CCompGeometryAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CCompGeometryAttrDeleting != null)) {
                    this.CCompGeometryAttrDeleting(this, new CCompGeometryAttrChangeEvent(((CCompGeometryAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveCCompGeometryAttr(CCompGeometryAttr row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                CompAndLoadsDS ds = new CompAndLoadsDS();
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
                attribute2.FixedValue = "CCompGeometryAttrDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema current = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            current.Write(s2);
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CCompAttrDataTable : global::System.Data.TypedTableBase<CCompAttr> {
            
            private global::System.Data.DataColumn columnCCompartment_Id;
            
            private global::System.Data.DataColumn columnmGroup;
            
            private global::System.Data.DataColumn columnmGroupNo;
            
            private global::System.Data.DataColumn columnmCategory;
            
            private global::System.Data.DataColumn columnmCSRCompartmentType;
            
            private global::System.Data.DataColumn columnmPosCode;
            
            private global::System.Data.DataColumn columnmMh;
            
            private global::System.Data.DataColumn columnmMhd;
            
            private global::System.Data.DataColumn columnmWaterBallast;
            
            private global::System.Data.DataColumn columnmOilCargo;
            
            private global::System.Data.DataColumn columnmLiquidCargo;
            
            private global::System.Data.DataColumn columnmHeavyLiquidCargo;
            
            private global::System.Data.DataColumn columnmBulkCargo;
            
            private global::System.Data.DataColumn columnmRestrictedFilling;
            
            private global::System.Data.DataColumn columnmCoating;
            
            private global::System.Data.DataColumn columnmCoatingHeight;
            
            private global::System.Data.DataColumn columnmBallastWaterExchange;
            
            private global::System.Data.DataColumn columnmHeatingCoil;
            
            private global::System.Data.DataColumn columnmCoatEnvUser;
            
            private global::System.Data.DataColumn columnmCoatProtUser;
            
            private global::System.Data.DataColumn columnmCoatEnvType;
            
            private global::System.Data.DataColumn columnmCoatProtType;
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnmMemberInfoTag;
            
            private global::System.Data.DataColumn columnmRecoatedAtConv;
            
            private global::System.Data.DataColumn columnmCoatProtTypeConv;
            
            private global::System.Data.DataColumn columnmCoatProtUserConv;
            
            private global::System.Data.DataColumn columnmPrismaticHold;
            
            private global::System.Data.DataColumn columnmVesselArea;
            
            private global::System.Data.DataColumn columnmFillingHeightSloshing;
            
            private global::System.Data.DataColumn columnmPressureValveFitted;
            
            private global::System.Data.DataColumn columnmDensitySloshing;
            
            private global::System.Data.DataColumn columnmIsTankEmptyingOverpressure;
            
            private global::System.Data.DataColumn columnmP0TankEmptyingOverpressure;
            
            private global::System.Data.DataColumn columnmSeaChestBlowOutPress;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public CCompAttrDataTable() {
                this.TableName = "CCompAttr";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal CCompAttrDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected CCompAttrDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn CCompartment_IdColumn {
                get {
                    return this.columnCCompartment_Id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mGroupColumn {
                get {
                    return this.columnmGroup;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mGroupNoColumn {
                get {
                    return this.columnmGroupNo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mCategoryColumn {
                get {
                    return this.columnmCategory;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mCSRCompartmentTypeColumn {
                get {
                    return this.columnmCSRCompartmentType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mPosCodeColumn {
                get {
                    return this.columnmPosCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mMhColumn {
                get {
                    return this.columnmMh;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn mMhdColumn {
                get {
                    return this.columnmMhd;
                }
            }
        }
    }
}
#pragma warning restore 1591
