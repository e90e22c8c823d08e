namespace GALDALOR.Nauticus.Hull.CsisModel {
    using System;
    
    
    public partial class ShipDataDS : global::System.Data.DataSet {

        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CVesselMaterialAttrDataTable : global::System.Data.TypedTableBase<CVesselMaterialAttr> {
            private global::System.Data.DataColumn columnmShipID;

            private global::System.Data.DataColumn columnmE;

            private global::System.Data.DataColumn columnmSigmaFDeck;

            private global::System.Data.DataColumn columnmSigmaFBott;

            private global::System.Data.DataColumn columnmSigmaFMid;

            private global::System.Data.DataColumn columnmFrameStartHS;

            private global::System.Data.DataColumn columnmFrameEndHS;

            private global::System.Data.DataColumn columnmEntireShipHS;

            private global::System.Data.DataColumn columnmHSSteelBottom;

            private global::System.Data.DataColumn columnmHSSteelDeck;

            private global::System.Data.DataColumn columnC_OID;

            private global::System.Data.DataColumn columnmMaterialIdAboveDeck;
        }

        public partial class CVesselMomentAttrDataTable : global::System.Data.TypedTableBase<CVesselMomentAttr> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mWave_Harbour_SAGColumn {
                get {
                    return this.columnmWave_Harbour_SAG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mWave_Harbour_HOGColumn {
                get {
                    return this.columnmWave_Harbour_HOG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mWave_Flood_SAGColumn {
                get {
                    return this.columnmWave_Flood_SAG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mWave_Flood_HOGColumn {
                get {
                    return this.columnmWave_Flood_HOG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public global::System.Data.DataColumn mWave_TorsionColumn {
                get {
                    return this.columnmWave_Torsion;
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
            public CVesselMomentAttr this[int index] {
                get {
                    return ((CVesselMomentAttr)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselMomentAttrChangeEventHandler CVesselMomentAttrChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselMomentAttrChangeEventHandler CVesselMomentAttrChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselMomentAttrChangeEventHandler CVesselMomentAttrDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public event CVesselMomentAttrChangeEventHandler CVesselMomentAttrDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void AddCVesselMomentAttr(CVesselMomentAttr row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CVesselMomentAttr AddCVesselMomentAttr(string mShipID, double mUtfactSWSag, double mUtfactSWHog, double mSWSag, double mSWHog, double mWMSag, double mWMHog, bool mSaggingMinHogging, double mTorsionalBimomentWave, double mTorsionalBimomentSW, double mHorizontalWave, bool mOffshoreOSC102Req, bool mOffshoreUseOSC102, string C_OID, double mSWSagHarbour, double mSWHogHarbour, double mSWFatFullLoad, double mSWFatBallast, double mSWFatHBallast, double mSWFatAlternate, double mSWFatHomogenous, double mSWFloodSag, double mSWFloodHog, double mShearSWPositiveHarbour, double mShearSWNegativeHarbour, double mShearWPositiveHarbour, double mShearWNegativeHarbour, double mShearSWPositive, double mShearSWNegative, double mShearWPositive, double mShearWNegative, double mShearSWPositiveFlood, double mShearSWNegativeFlood, double mShearWPositiveFlood, double mShearWNegativeFlood, double mSW_Torsion, double mWave_FAT_FullLoad, double mWave_FAT_Ballast, double mWave_FAT_HBallast, double mWave_FAT_Alternate, double mWave_FAT_Homo, double mWave_FAT_Horizontal, double mWave_FAT_Torsion, double mWave_FAT_SAG, double mWave_FAT_HOG, double mWave_Harbour_SAG, double mWave_Harbour_HOG, double mWave_Flood_SAG, double mWave_Flood_HOG, double mWave_Torsion) {
                CVesselMomentAttr rowCVesselMomentAttr = ((CVesselMomentAttr)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mShipID,
                        mUtfactSWSag,
                        mUtfactSWHog,
                        mSWSag,
                        mSWHog,
                        mWMSag,
                        mWMHog,
                        mSaggingMinHogging,
                        mTorsionalBimomentWave,
                        mTorsionalBimomentSW,
                        mHorizontalWave,
                        mOffshoreOSC102Req,
                        mOffshoreUseOSC102,
                        C_OID,
                        mSWSagHarbour,
                        mSWHogHarbour,
                        mSWFatFullLoad,
                        mSWFatBallast,
                        mSWFatHBallast,
                        mSWFatAlternate,
                        mSWFatHomogenous,
                        mSWFloodSag,
                        mSWFloodHog,
                        mShearSWPositiveHarbour,
                        mShearSWNegativeHarbour,
                        mShearWPositiveHarbour,
                        mShearWNegativeHarbour,
                        mShearSWPositive,
                        mShearSWNegative,
                        mShearWPositive,
                        mShearWNegative,
                        mShearSWPositiveFlood,
                        mShearSWNegativeFlood,
                        mShearWPositiveFlood,
                        mShearWNegativeFlood,
                        mSW_Torsion,
                        mWave_FAT_FullLoad,
                        mWave_FAT_Ballast,
                        mWave_FAT_HBallast,
                        mWave_FAT_Alternate,
                        mWave_FAT_Homo,
                        mWave_FAT_Horizontal,
                        mWave_FAT_Torsion,
                        mWave_FAT_SAG,
                        mWave_FAT_HOG,
                        mWave_Harbour_SAG,
                        mWave_Harbour_HOG,
                        mWave_Flood_SAG,
                        mWave_Flood_HOG,
                        mWave_Torsion};
                rowCVesselMomentAttr.ItemArray = columnValuesArray;
                this.Rows.Add(rowCVesselMomentAttr);
                return rowCVesselMomentAttr;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                CVesselMomentAttrDataTable cln = ((CVesselMomentAttrDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CVesselMomentAttrDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal void InitVars() {
                this.columnmShipID = base.Columns["mShipID"];
                this.columnmUtfactSWSag = base.Columns["mUtfactSWSag"];
                this.columnmUtfactSWHog = base.Columns["mUtfactSWHog"];
                this.columnmSWSag = base.Columns["mSWSag"];
                this.columnmSWHog = base.Columns["mSWHog"];
                this.columnmWMSag = base.Columns["mWMSag"];
                this.columnmWMHog = base.Columns["mWMHog"];
                this.columnmSaggingMinHogging = base.Columns["mSaggingMinHogging"];
                this.columnmTorsionalBimomentWave = base.Columns["mTorsionalBimomentWave"];
                this.columnmTorsionalBimomentSW = base.Columns["mTorsionalBimomentSW"];
                this.columnmHorizontalWave = base.Columns["mHorizontalWave"];
                this.columnmOffshoreOSC102Req = base.Columns["mOffshoreOSC102Req"];
                this.columnmOffshoreUseOSC102 = base.Columns["mOffshoreUseOSC102"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnmSWSagHarbour = base.Columns["mSWSagHarbour"];
                this.columnmSWHogHarbour = base.Columns["mSWHogHarbour"];
                this.columnmSWFatFullLoad = base.Columns["mSWFatFullLoad"];
                this.columnmSWFatBallast = base.Columns["mSWFatBallast"];
                this.columnmSWFatHBallast = base.Columns["mSWFatHBallast"];
                this.columnmSWFatAlternate = base.Columns["mSWFatAlternate"];
                this.columnmSWFatHomogenous = base.Columns["mSWFatHomogenous"];
                this.columnmSWFloodSag = base.Columns["mSWFloodSag"];
                this.columnmSWFloodHog = base.Columns["mSWFloodHog"];
                this.columnmShearSWPositiveHarbour = base.Columns["mShearSWPositiveHarbour"];
                this.columnmShearSWNegativeHarbour = base.Columns["mShearSWNegativeHarbour"];
                this.columnmShearWPositiveHarbour = base.Columns["mShearWPositiveHarbour"];
                this.columnmShearWNegativeHarbour = base.Columns["mShearWNegativeHarbour"];
                this.columnmShearSWPositive = base.Columns["mShearSWPositive"];
                this.columnmShearSWNegative = base.Columns["mShearSWNegative"];
                this.columnmShearWPositive = base.Columns["mShearWPositive"];
                this.columnmShearWNegative = base.Columns["mShearWNegative"];
                this.columnmShearSWPositiveFlood = base.Columns["mShearSWPositiveFlood"];
                this.columnmShearSWNegativeFlood = base.Columns["mShearSWNegativeFlood"];
                this.columnmShearWPositiveFlood = base.Columns["mShearWPositiveFlood"];
                this.columnmShearWNegativeFlood = base.Columns["mShearWNegativeFlood"];
                this.columnmSW_Torsion = base.Columns["mSW_Torsion"];
                this.columnmWave_FAT_FullLoad = base.Columns["mWave_FAT_FullLoad"];
                this.columnmWave_FAT_Ballast = base.Columns["mWave_FAT_Ballast"];
                this.columnmWave_FAT_HBallast = base.Columns["mWave_FAT_HBallast"];
                this.columnmWave_FAT_Alternate = base.Columns["mWave_FAT_Alternate"];
                this.columnmWave_FAT_Homo = base.Columns["mWave_FAT_Homo"];
                this.columnmWave_FAT_Horizontal = base.Columns["mWave_FAT_Horizontal"];
                this.columnmWave_FAT_Torsion = base.Columns["mWave_FAT_Torsion"];
                this.columnmWave_FAT_SAG = base.Columns["mWave_FAT_SAG"];
                this.columnmWave_FAT_HOG = base.Columns["mWave_FAT_HOG"];
                this.columnmWave_Harbour_SAG = base.Columns["mWave_Harbour_SAG"];
                this.columnmWave_Harbour_HOG = base.Columns["mWave_Harbour_HOG"];
                this.columnmWave_Flood_SAG = base.Columns["mWave_Flood_SAG"];
                this.columnmWave_Flood_HOG = base.Columns["mWave_Flood_HOG"];
                this.columnmWave_Torsion = base.Columns["mWave_Torsion"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            private void InitClass() {
                this.columnmShipID = new global::System.Data.DataColumn("mShipID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShipID);
                this.columnmUtfactSWSag = new global::System.Data.DataColumn("mUtfactSWSag", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUtfactSWSag);
                this.columnmUtfactSWHog = new global::System.Data.DataColumn("mUtfactSWHog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUtfactSWHog);
                this.columnmSWSag = new global::System.Data.DataColumn("mSWSag", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWSag);
                this.columnmSWHog = new global::System.Data.DataColumn("mSWHog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWHog);
                this.columnmWMSag = new global::System.Data.DataColumn("mWMSag", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWMSag);
                this.columnmWMHog = new global::System.Data.DataColumn("mWMHog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWMHog);
                this.columnmSaggingMinHogging = new global::System.Data.DataColumn("mSaggingMinHogging", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSaggingMinHogging);
                this.columnmTorsionalBimomentWave = new global::System.Data.DataColumn("mTorsionalBimomentWave", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTorsionalBimomentWave);
                this.columnmTorsionalBimomentSW = new global::System.Data.DataColumn("mTorsionalBimomentSW", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTorsionalBimomentSW);
                this.columnmHorizontalWave = new global::System.Data.DataColumn("mHorizontalWave", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHorizontalWave);
                this.columnmOffshoreOSC102Req = new global::System.Data.DataColumn("mOffshoreOSC102Req", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreOSC102Req);
                this.columnmOffshoreUseOSC102 = new global::System.Data.DataColumn("mOffshoreUseOSC102", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOffshoreUseOSC102);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnmSWSagHarbour = new global::System.Data.DataColumn("mSWSagHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWSagHarbour);
                this.columnmSWHogHarbour = new global::System.Data.DataColumn("mSWHogHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWHogHarbour);
                this.columnmSWFatFullLoad = new global::System.Data.DataColumn("mSWFatFullLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFatFullLoad);
                this.columnmSWFatBallast = new global::System.Data.DataColumn("mSWFatBallast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFatBallast);
                this.columnmSWFatHBallast = new global::System.Data.DataColumn("mSWFatHBallast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFatHBallast);
                this.columnmSWFatAlternate = new global::System.Data.DataColumn("mSWFatAlternate", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFatAlternate);
                this.columnmSWFatHomogenous = new global::System.Data.DataColumn("mSWFatHomogenous", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFatHomogenous);
                this.columnmSWFloodSag = new global::System.Data.DataColumn("mSWFloodSag", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFloodSag);
                this.columnmSWFloodHog = new global::System.Data.DataColumn("mSWFloodHog", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSWFloodHog);
                this.columnmShearSWPositiveHarbour = new global::System.Data.DataColumn("mShearSWPositiveHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWPositiveHarbour);
                this.columnmShearSWNegativeHarbour = new global::System.Data.DataColumn("mShearSWNegativeHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWNegativeHarbour);
                this.columnmShearWPositiveHarbour = new global::System.Data.DataColumn("mShearWPositiveHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWPositiveHarbour);
                this.columnmShearWNegativeHarbour = new global::System.Data.DataColumn("mShearWNegativeHarbour", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWNegativeHarbour);
                this.columnmShearSWPositive = new global::System.Data.DataColumn("mShearSWPositive", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWPositive);
                this.columnmShearSWNegative = new global::System.Data.DataColumn("mShearSWNegative", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWNegative);
                this.columnmShearWPositive = new global::System.Data.DataColumn("mShearWPositive", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWPositive);
                this.columnmShearWNegative = new global::System.Data.DataColumn("mShearWNegative", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWNegative);
                this.columnmShearSWPositiveFlood = new global::System.Data.DataColumn("mShearSWPositiveFlood", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWPositiveFlood);
                this.columnmShearSWNegativeFlood = new global::System.Data.DataColumn("mShearSWNegativeFlood", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearSWNegativeFlood);
                this.columnmShearWPositiveFlood = new global::System.Data.DataColumn("mShearWPositiveFlood", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWPositiveFlood);
                this.columnmShearWNegativeFlood = new global::System.Data.DataColumn("mShearWNegativeFlood", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmShearWNegativeFlood);
                this.columnmSW_Torsion = new global::System.Data.DataColumn("mSW_Torsion", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSW_Torsion);
                this.columnmWave_FAT_FullLoad = new global::System.Data.DataColumn("mWave_FAT_FullLoad", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_FullLoad);
                this.columnmWave_FAT_Ballast = new global::System.Data.DataColumn("mWave_FAT_Ballast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_Ballast);
                this.columnmWave_FAT_HBallast = new global::System.Data.DataColumn("mWave_FAT_HBallast", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_HBallast);
                this.columnmWave_FAT_Alternate = new global::System.Data.DataColumn("mWave_FAT_Alternate", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_Alternate);
                this.columnmWave_FAT_Homo = new global::System.Data.DataColumn("mWave_FAT_Homo", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_Homo);
                this.columnmWave_FAT_Horizontal = new global::System.Data.DataColumn("mWave_FAT_Horizontal", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_Horizontal);
                this.columnmWave_FAT_Torsion = new global::System.Data.DataColumn("mWave_FAT_Torsion", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_Torsion);
                this.columnmWave_FAT_SAG = new global::System.Data.DataColumn("mWave_FAT_SAG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_SAG);
                this.columnmWave_FAT_HOG = new global::System.Data.DataColumn("mWave_FAT_HOG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_FAT_HOG);
                this.columnmWave_Harbour_SAG = new global::System.Data.DataColumn("mWave_Harbour_SAG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_Harbour_SAG);
                this.columnmWave_Harbour_HOG = new global::System.Data.DataColumn("mWave_Harbour_HOG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_Harbour_HOG);
                this.columnmWave_Flood_SAG = new global::System.Data.DataColumn("mWave_Flood_SAG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_Flood_SAG);
                this.columnmWave_Flood_HOG = new global::System.Data.DataColumn("mWave_Flood_HOG", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_Flood_HOG);
                this.columnmWave_Torsion = new global::System.Data.DataColumn("mWave_Torsion", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmWave_Torsion);
                this.columnmShipID.AllowDBNull = false;
                this.columnmUtfactSWSag.DefaultValue = ((double)(0));
                this.columnmUtfactSWHog.DefaultValue = ((double)(0));
                this.columnmSWSag.DefaultValue = ((double)(0));
                this.columnmSWHog.DefaultValue = ((double)(0));
                this.columnmWMSag.DefaultValue = ((double)(0));
                this.columnmWMHog.DefaultValue = ((double)(0));
                this.columnmSaggingMinHogging.DefaultValue = false;
                this.columnmTorsionalBimomentWave.DefaultValue = ((double)(0));
                this.columnmTorsionalBimomentSW.DefaultValue = ((double)(0));
                this.columnmHorizontalWave.DefaultValue = ((double)(0));
                this.columnmOffshoreOSC102Req.DefaultValue = false;
                this.columnmOffshoreUseOSC102.DefaultValue = false;
                this.columnC_OID.DefaultValue = "";
                this.columnmSWSagHarbour.DefaultValue = ((double)(0));
                this.columnmSWHogHarbour.DefaultValue = ((double)(0));
                this.ExtendedProperties.Add("typedName", "CVesselMomentAttr");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public CVesselMomentAttr NewCVesselMomentAttr() {
                return ((CVesselMomentAttr)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CVesselMomentAttr(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(CVesselMomentAttr);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CVesselMomentAttrChanged != null)) {
                    this.CVesselMomentAttrChanged(this, new CVesselMomentAttrChangeEvent(((CVesselMomentAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CVesselMomentAttrChanging != null)) {
                    this.CVesselMomentAttrChanging(this, new CVesselMomentAttrChangeEvent(((CVesselMomentAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CVesselMomentAttrDeleted != null)) {
                    this.CVesselMomentAttrDeleted(this, new CVesselMomentAttrChangeEvent(((CVesselMomentAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CVesselMomentAttrDeleting != null)) {
                    this.CVesselMomentAttrDeleting(this, new CVesselMomentAttrChangeEvent(((CVesselMomentAttr)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public void RemoveCVesselMomentAttr(CVesselMomentAttr row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                ShipDataDS ds = new ShipDataDS();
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
                attribute2.FixedValue = "CVesselMomentAttrDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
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
