#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.CsisModel {
    
    
    public partial class CompAndLoadsDS : global::System.Data.DataSet {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CContainerDataTable CContainerTable {
            get {
                return this.tableCContainerTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public _CHatchCoverArrTable CHatchCoverArrTable {
            get {
                return this.tableCHatchCoverArrTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CStopperDataTable CStopperTable {
            get {
                return this.tableCStopperTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public override global::System.Data.DataSet Clone() {
            CompAndLoadsDS cln = ((CompAndLoadsDS)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["CPanel"] != null)) {
                    base.Tables.Add(new CPanelDataTable(ds.Tables["CPanel"]));
                }
                if ((ds.Tables["CCompartment"] != null)) {
                    base.Tables.Add(new CCompartmentDataTable(ds.Tables["CCompartment"]));
                }
                if ((ds.Tables["CCompGeometryAttr"] != null)) {
                    base.Tables.Add(new CCompGeometryAttrDataTable(ds.Tables["CCompGeometryAttr"]));
                }
                if ((ds.Tables["CCompAttr"] != null)) {
                    base.Tables.Add(new CCompAttrDataTable(ds.Tables["CCompAttr"]));
                }
                if ((ds.Tables["CBoundingBox"] != null)) {
                    base.Tables.Add(new CBoundingBoxDataTable(ds.Tables["CBoundingBox"]));
                }
                if ((ds.Tables["CMOLocation"] != null)) {
                    base.Tables.Add(new CMOLocationDataTable(ds.Tables["CMOLocation"]));
                }
                if ((ds.Tables["CPointInTank"] != null)) {
                    base.Tables.Add(new CPointInTankDataTable(ds.Tables["CPointInTank"]));
                }
                if ((ds.Tables["CCell"] != null)) {
                    base.Tables.Add(new CCellDataTable(ds.Tables["CCell"]));
                }
                if ((ds.Tables["CContainerBay"] != null)) {
                    base.Tables.Add(new CContainerBayDataTable(ds.Tables["CContainerBay"]));
                }
                if ((ds.Tables["CGeometryPoint"] != null)) {
                    base.Tables.Add(new CGeometryPointDataTable(ds.Tables["CGeometryPoint"]));
                }
                if ((ds.Tables["CLoadObject"] != null)) {
                    base.Tables.Add(new CLoadObjectDataTable(ds.Tables["CLoadObject"]));
                }
                if ((ds.Tables["CPoint"] != null)) {
                    base.Tables.Add(new CPointDataTable(ds.Tables["CPoint"]));
                }
                if ((ds.Tables["CLoadCondition"] != null)) {
                    base.Tables.Add(new CLoadConditionDataTable(ds.Tables["CLoadCondition"]));
                }
                if ((ds.Tables["CCompLoad"] != null)) {
                    base.Tables.Add(new CCompLoadDataTable(ds.Tables["CCompLoad"]));
                }
                if ((ds.Tables["CCompLoadAttr"] != null)) {
                    base.Tables.Add(new CCompLoadAttrDataTable(ds.Tables["CCompLoadAttr"]));
                }
                if ((ds.Tables["CPointLoad"] != null)) {
                    base.Tables.Add(new CPointLoadDataTable(ds.Tables["CPointLoad"]));
                }
                if ((ds.Tables["CHatchCoverLoad"] != null)) {
                    base.Tables.Add(new CHatchCoverLoadDataTable(ds.Tables["CHatchCoverLoad"]));
                }
                if ((ds.Tables["CHatchCoverReactionForce"] != null)) {
                    base.Tables.Add(new CHatchCoverReactionForceDataTable(ds.Tables["CHatchCoverReactionForce"]));
                }
                if ((ds.Tables["CDistributedLoad"] != null)) {
                    base.Tables.Add(new CDistributedLoadDataTable(ds.Tables["CDistributedLoad"]));
                }
                if ((ds.Tables["CWheelLoad"] != null)) {
                    base.Tables.Add(new CWheelLoadDataTable(ds.Tables["CWheelLoad"]));
                }
                if ((ds.Tables["CWheelLoadApplicationArea"] != null)) {
                    base.Tables.Add(new CWheelLoadApplicationAreaDataTable(ds.Tables["CWheelLoadApplicationArea"]));
                }
                if ((ds.Tables["CAcceleration"] != null)) {
                    base.Tables.Add(new CAccelerationDataTable(ds.Tables["CAcceleration"]));
                }
                if ((ds.Tables["CDynamicSeaPressure"] != null)) {
                    base.Tables.Add(new CDynamicSeaPressureDataTable(ds.Tables["CDynamicSeaPressure"]));
                }
                if ((ds.Tables["CCraneLoads"] != null)) {
                    base.Tables.Add(new CCraneLoadsDataTable(ds.Tables["CCraneLoads"]));
                }
                if ((ds.Tables["CDynamicAttributes"] != null)) {
                    base.Tables.Add(new CDynamicAttributesDataTable(ds.Tables["CDynamicAttributes"]));
                }
                if ((ds.Tables["CLink"] != null)) {
                    base.Tables.Add(new CLinkDataTable(ds.Tables["CLink"]));
                }
                if ((ds.Tables["CLinkType"] != null)) {
                    base.Tables.Add(new CLinkTypeDataTable(ds.Tables["CLinkType"]));
                }
                if ((ds.Tables["Fingerprint"] != null)) {
                    base.Tables.Add(new FingerprintDataTable(ds.Tables["Fingerprint"]));
                }
                if ((ds.Tables["CComp2D"] != null)) {
                    base.Tables.Add(new CComp2DDataTable(ds.Tables["CComp2D"]));
                }
                if ((ds.Tables["CCell2D"] != null)) {
                    base.Tables.Add(new CCell2DDataTable(ds.Tables["CCell2D"]));
                }
                if ((ds.Tables["CTrvBhdRef"] != null)) {
                    base.Tables.Add(new CTrvBhdRefDataTable(ds.Tables["CTrvBhdRef"]));
                }
                if ((ds.Tables["CContainerArr"] != null)) {
                    base.Tables.Add(new CContainerArrDataTable(ds.Tables["CContainerArr"]));
                }
                if ((ds.Tables["CContainer"] != null)) {
                    base.Tables.Add(new CContainerDataTable(ds.Tables["CContainer"]));
                }
                if ((ds.Tables["CHatchCoverArr"] != null)) {
                    base.Tables.Add(new _CHatchCoverArrTable(ds.Tables["CHatchCoverArr"]));
                }
                if ((ds.Tables["CStopper"] != null)) {
                    base.Tables.Add(new CStopperDataTable(ds.Tables["CStopper"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tableCPanel = ((CPanelDataTable)(base.Tables["CPanel"]));
            if ((initTable == true)) {
                if ((this.tableCPanel != null)) {
                    this.tableCPanel.InitVars();
                }
            }
            this.tableCCompartmentTable = ((CCompartmentDataTable)(base.Tables["CCompartment"]));
            if ((initTable == true)) {
                if ((this.tableCCompartmentTable != null)) {
                    this.tableCCompartmentTable.InitVars();
                }
            }
            this.tableCCompGeometryAttrTable = ((CCompGeometryAttrDataTable)(base.Tables["CCompGeometryAttr"]));
            if ((initTable == true)) {
                if ((this.tableCCompGeometryAttrTable != null)) {
                    this.tableCCompGeometryAttrTable.InitVars();
                }
            }
            this.tableCCompAttrTable = ((CCompAttrDataTable)(base.Tables["CCompAttr"]));
            if ((initTable == true)) {
                if ((this.tableCCompAttrTable != null)) {
                    this.tableCCompAttrTable.InitVars();
                }
            }
            this.tableCBoundingBoxTable = ((CBoundingBoxDataTable)(base.Tables["CBoundingBox"]));
            if ((initTable == true)) {
                if ((this.tableCBoundingBoxTable != null)) {
                    this.tableCBoundingBoxTable.InitVars();
                }
            }
            this.tableCMOLocationTable = ((CMOLocationDataTable)(base.Tables["CMOLocation"]));
            if ((initTable == true)) {
                if ((this.tableCMOLocationTable != null)) {
                    this.tableCMOLocationTable.InitVars();
                }
            }
            this.tableCPointInTankTable = ((CPointInTankDataTable)(base.Tables["CPointInTank"]));
            if ((initTable == true)) {
                if ((this.tableCPointInTankTable != null)) {
                    this.tableCPointInTankTable.InitVars();
                }
            }
            this.tableCCell = ((CCellDataTable)(base.Tables["CCell"]));
            if ((initTable == true)) {
                if ((this.tableCCell != null)) {
                    this.tableCCell.InitVars();
                }
            }
            this.tableCContainerBayTable = ((CContainerBayDataTable)(base.Tables["CContainerBay"]));
            if ((initTable == true)) {
                if ((this.tableCContainerBayTable != null)) {
                    this.tableCContainerBayTable.InitVars();
                }
            }
            this.tableCGeometryPoint = ((CGeometryPointDataTable)(base.Tables["CGeometryPoint"]));
            if ((initTable == true)) {
                if ((this.tableCGeometryPoint != null)) {
                    this.tableCGeometryPoint.InitVars();
                }
            }
            this.tableCLoadObjectTable = ((CLoadObjectDataTable)(base.Tables["CLoadObject"]));
            if ((initTable == true)) {
                if ((this.tableCLoadObjectTable != null)) {
                    this.tableCLoadObjectTable.InitVars();
                }
            }
            this.tableCPointTable = ((CPointDataTable)(base.Tables["CPoint"]));
            if ((initTable == true)) {
                if ((this.tableCPointTable != null)) {
                    this.tableCPointTable.InitVars();
                }
            }
            this.tableCLoadConditionTable = ((CLoadConditionDataTable)(base.Tables["CLoadCondition"]));
            if ((initTable == true)) {
                if ((this.tableCLoadConditionTable != null)) {
                    this.tableCLoadConditionTable.InitVars();
                }
            }
            this.tableCCompLoadTable = ((CCompLoadDataTable)(base.Tables["CCompLoad"]));
            if ((initTable == true)) {
                if ((this.tableCCompLoadTable != null)) {
                    this.tableCCompLoadTable.InitVars();
                }
            }
            this.tableCCompLoadAttrTable = ((CCompLoadAttrDataTable)(base.Tables["CCompLoadAttr"]));
            if ((initTable == true)) {
                if ((this.tableCCompLoadAttrTable != null)) {
                    this.tableCCompLoadAttrTable.InitVars();
                }
            }
            this.tableCPointLoadTable = ((CPointLoadDataTable)(base.Tables["CPointLoad"]));
            if ((initTable == true)) {
                if ((this.tableCPointLoadTable != null)) {
                    this.tableCPointLoadTable.InitVars();
                }
            }
            this.tableCHatchCoverLoadTable = ((CHatchCoverLoadDataTable)(base.Tables["CHatchCoverLoad"]));
            if ((initTable == true)) {
                if ((this.tableCHatchCoverLoadTable != null)) {
                    this.tableCHatchCoverLoadTable.InitVars();
                }
            }
            this.tableCHatchCoverReactionForce = ((CHatchCoverReactionForceDataTable)(base.Tables["CHatchCoverReactionForce"]));
            if ((initTable == true)) {
                if ((this.tableCHatchCoverReactionForce != null)) {
                    this.tableCHatchCoverReactionForce.InitVars();
                }
            }
            this.tableCDistributedLoad = ((CDistributedLoadDataTable)(base.Tables["CDistributedLoad"]));
            if ((initTable == true)) {
                if ((this.tableCDistributedLoad != null)) {
                    this.tableCDistributedLoad.InitVars();
                }
            }
            this.tableCWheelLoad = ((CWheelLoadDataTable)(base.Tables["CWheelLoad"]));
            if ((initTable == true)) {
                if ((this.tableCWheelLoad != null)) {
                    this.tableCWheelLoad.InitVars();
                }
            }
            this.tableCWheelLoadApplicationArea = ((CWheelLoadApplicationAreaDataTable)(base.Tables["CWheelLoadApplicationArea"]));
            if ((initTable == true)) {
                if ((this.tableCWheelLoadApplicationArea != null)) {
                    this.tableCWheelLoadApplicationArea.InitVars();
                }
            }
            this.tableCAcceleration = ((CAccelerationDataTable)(base.Tables["CAcceleration"]));
            if ((initTable == true)) {
                if ((this.tableCAcceleration != null)) {
                    this.tableCAcceleration.InitVars();
                }
            }
            this.tableCDynamicSeaPressure = ((CDynamicSeaPressureDataTable)(base.Tables["CDynamicSeaPressure"]));
            if ((initTable == true)) {
                if ((this.tableCDynamicSeaPressure != null)) {
                    this.tableCDynamicSeaPressure.InitVars();
                }
            }
            this.tableCCraneLoads = ((CCraneLoadsDataTable)(base.Tables["CCraneLoads"]));
            if ((initTable == true)) {
                if ((this.tableCCraneLoads != null)) {
                    this.tableCCraneLoads.InitVars();
                }
            }
            this.tableCDynamicAttributesTable = ((CDynamicAttributesDataTable)(base.Tables["CDynamicAttributes"]));
            if ((initTable == true)) {
                if ((this.tableCDynamicAttributesTable != null)) {
                    this.tableCDynamicAttributesTable.InitVars();
                }
            }
            this.tableCLinkTable = ((CLinkDataTable)(base.Tables["CLink"]));
            if ((initTable == true)) {
                if ((this.tableCLinkTable != null)) {
                    this.tableCLinkTable.InitVars();
                }
            }
            this.tableCLinkTypeTable = ((CLinkTypeDataTable)(base.Tables["CLinkType"]));
            if ((initTable == true)) {
                if ((this.tableCLinkTypeTable != null)) {
                    this.tableCLinkTypeTable.InitVars();
                }
            }
            this.tableFingerprint = ((FingerprintDataTable)(base.Tables["Fingerprint"]));
            if ((initTable == true)) {
                if ((this.tableFingerprint != null)) {
                    this.tableFingerprint.InitVars();
                }
            }
            this.tableCComp2D = ((CComp2DDataTable)(base.Tables["CComp2D"]));
            if ((initTable == true)) {
                if ((this.tableCComp2D != null)) {
                    this.tableCComp2D.InitVars();
                }
            }
            this.tableCCell2D = ((CCell2DDataTable)(base.Tables["CCell2D"]));
            if ((initTable == true)) {
                if ((this.tableCCell2D != null)) {
                    this.tableCCell2D.InitVars();
                }
            }
            this.tableCTrvBhdRef = ((CTrvBhdRefDataTable)(base.Tables["CTrvBhdRef"]));
            if ((initTable == true)) {
                if ((this.tableCTrvBhdRef != null)) {
                    this.tableCTrvBhdRef.InitVars();
                }
            }
            this.tableCContainerArrTable = ((CContainerArrDataTable)(base.Tables["CContainerArr"]));
            if ((initTable == true)) {
                if ((this.tableCContainerArrTable != null)) {
                    this.tableCContainerArrTable.InitVars();
                }
            }
            this.tableCContainerTable = ((CContainerDataTable)(base.Tables["CContainer"]));
            if ((initTable == true)) {
                if ((this.tableCContainerTable != null)) {
                    this.tableCContainerTable.InitVars();
                }
            }
            this.tableCHatchCoverArrTable = ((_CHatchCoverArrTable)(base.Tables["CHatchCoverArr"]));
            if ((initTable == true)) {
                if ((this.tableCHatchCoverArrTable != null)) {
                    this.tableCHatchCoverArrTable.InitVars();
                }
            }
            this.tableCStopperTable = ((CStopperDataTable)(base.Tables["CStopper"]));
            if ((initTable == true)) {
                if ((this.tableCStopperTable != null)) {
                    this.tableCStopperTable.InitVars();
                }
            }
            this.relationCCompartment_CCompGeometryAttr = this.Relations["CCompartment_CCompGeometryAttr"];
            this.relationCCompartment_CCompAttr = this.Relations["CCompartment_CCompAttr"];
            this.relationCCompartment_CBoundingBox = this.Relations["CCompartment_CBoundingBox"];
            this.relationCCompartment_CMOLocation = this.Relations["CCompartment_CMOLocation"];
            this.relationCCompartment_CPointInTank = this.Relations["CCompartment_CPointInTank"];
            this.relationFK_CCompartment_CCell = this.Relations["FK_CCompartment_CCell"];
            this.relationCCompartment_CContainerBay = this.Relations["CCompartment_CContainerBay"];
            this.relationCCompartment_CGeometryPoint = this.Relations["CCompartment_CGeometryPoint"];
            this.relationCLoadObject_CPoint = this.Relations["CLoadObject_CPoint"];
            this.relationCLoadCondition_CCompLoad = this.Relations["CLoadCondition_CCompLoad"];
            this.relationCCompLoad_CCompLoadAttr = this.Relations["CCompLoad_CCompLoadAttr"];
            this.relationCLoadCondition_CPointLoad = this.Relations["CLoadCondition_CPointLoad"];
            this.relationCPointCPointLoad = this.Relations["CPointCPointLoad"];
            this.relationFK_CLoadCondition_CHatchCoverLoad = this.Relations["FK_CLoadCondition_CHatchCoverLoad"];
            this.relationCLoadCondition_CHatchCoverReactionForce = this.Relations["CLoadCondition_CHatchCoverReactionForce"];
            this.relationFK_CLoadCondition_CDistributedLoad = this.Relations["FK_CLoadCondition_CDistributedLoad"];
            this.relationFK_CLoadCondition_CWheelLoad = this.Relations["FK_CLoadCondition_CWheelLoad"];
            this.relationFK_CWheelLoad_CWheelLoadApplicationArea = this.Relations["FK_CWheelLoad_CWheelLoadApplicationArea"];
            this.relationFK_CLoadCondition_CAcceleration = this.Relations["FK_CLoadCondition_CAcceleration"];
            this.relationFK_CLoadCondition_CDynamicSeaPressure = this.Relations["FK_CLoadCondition_CDynamicSeaPressure"];
            this.relationCLoadCondition_CCraneLoads = this.Relations["CLoadCondition_CCraneLoads"];
            this.relationFK_CCell2D_CTrvBhdRef = this.Relations["FK_CCell2D_CTrvBhdRef"];
            this.relationCContainer_CContainerArr = this.Relations["CContainer_CContainerArr"];
            this.relationCHatchCoverArr_CStopper = this.Relations["CHatchCoverArr_CStopper"];
            this.relationFK_CComp2D_CCell2D = this.Relations["FK_CComp2D_CCell2D"];
            this.relationFK_CCell2D_CPanel = this.Relations["FK_CCell2D_CPanel"];
            this.relationCCell_CPanel = this.Relations["CCell_CPanel"];
        }
    }
}

#pragma warning restore 1591
