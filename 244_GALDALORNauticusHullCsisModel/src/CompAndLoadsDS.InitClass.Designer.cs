namespace GALDALOR.Nauticus.Hull.CsisModel {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class CompAndLoadsDS : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass() {
            this.DataSetName = "CompAndLoadsDS";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/CompAndLoadsDS.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableCPanel = new CPanelDataTable();
            base.Tables.Add(this.tableCPanel);
            this.tableCCompartmentTable = new CCompartmentDataTable();
            base.Tables.Add(this.tableCCompartmentTable);
            this.tableCCompGeometryAttrTable = new CCompGeometryAttrDataTable();
            base.Tables.Add(this.tableCCompGeometryAttrTable);
            this.tableCCompAttrTable = new CCompAttrDataTable();
            base.Tables.Add(this.tableCCompAttrTable);
            this.tableCBoundingBoxTable = new CBoundingBoxDataTable();
            base.Tables.Add(this.tableCBoundingBoxTable);
            this.tableCMOLocationTable = new CMOLocationDataTable();
            base.Tables.Add(this.tableCMOLocationTable);
            this.tableCPointInTankTable = new CPointInTankDataTable();
            base.Tables.Add(this.tableCPointInTankTable);
            this.tableCCell = new CCellDataTable();
            base.Tables.Add(this.tableCCell);
            this.tableCContainerBayTable = new CContainerBayDataTable();
            base.Tables.Add(this.tableCContainerBayTable);
            this.tableCGeometryPoint = new CGeometryPointDataTable();
            base.Tables.Add(this.tableCGeometryPoint);
            this.tableCLoadObjectTable = new CLoadObjectDataTable();
            base.Tables.Add(this.tableCLoadObjectTable);
            this.tableCPointTable = new CPointDataTable();
            base.Tables.Add(this.tableCPointTable);
            this.tableCLoadConditionTable = new CLoadConditionDataTable();
            base.Tables.Add(this.tableCLoadConditionTable);
            this.tableCCompLoadTable = new CCompLoadDataTable();
            base.Tables.Add(this.tableCCompLoadTable);
            this.tableCCompLoadAttrTable = new CCompLoadAttrDataTable();
            base.Tables.Add(this.tableCCompLoadAttrTable);
            this.tableCPointLoadTable = new CPointLoadDataTable();
            base.Tables.Add(this.tableCPointLoadTable);
            this.tableCHatchCoverLoadTable = new CHatchCoverLoadDataTable();
            base.Tables.Add(this.tableCHatchCoverLoadTable);
            this.tableCHatchCoverReactionForce = new CHatchCoverReactionForceDataTable();
            base.Tables.Add(this.tableCHatchCoverReactionForce);
            this.tableCDistributedLoad = new CDistributedLoadDataTable();
            base.Tables.Add(this.tableCDistributedLoad);
            this.tableCWheelLoad = new CWheelLoadDataTable();
            base.Tables.Add(this.tableCWheelLoad);
            this.tableCWheelLoadApplicationArea = new CWheelLoadApplicationAreaDataTable();
            base.Tables.Add(this.tableCWheelLoadApplicationArea);
            this.tableCAcceleration = new CAccelerationDataTable();
            base.Tables.Add(this.tableCAcceleration);
            this.tableCDynamicSeaPressure = new CDynamicSeaPressureDataTable();
            base.Tables.Add(this.tableCDynamicSeaPressure);
            this.tableCCraneLoads = new CCraneLoadsDataTable();
            base.Tables.Add(this.tableCCraneLoads);
            this.tableCDynamicAttributesTable = new CDynamicAttributesDataTable();
            base.Tables.Add(this.tableCDynamicAttributesTable);
            this.tableCLinkTable = new CLinkDataTable();
            base.Tables.Add(this.tableCLinkTable);
            this.tableCLinkTypeTable = new CLinkTypeDataTable();
            base.Tables.Add(this.tableCLinkTypeTable);
            this.tableFingerprint = new FingerprintDataTable();
            base.Tables.Add(this.tableFingerprint);
            this.tableCComp2D = new CComp2DDataTable();
            base.Tables.Add(this.tableCComp2D);
            this.tableCCell2D = new CCell2DDataTable();
            base.Tables.Add(this.tableCCell2D);
            this.tableCTrvBhdRef = new CTrvBhdRefDataTable();
            base.Tables.Add(this.tableCTrvBhdRef);
            this.tableCContainerArrTable = new CContainerArrDataTable();
            base.Tables.Add(this.tableCContainerArrTable);
            this.tableCContainerTable = new CContainerDataTable();
            base.Tables.Add(this.tableCContainerTable);
            this.tableCHatchCoverArrTable = new _CHatchCoverArrTable();
            base.Tables.Add(this.tableCHatchCoverArrTable);
            this.tableCStopperTable = new CStopperDataTable();
            base.Tables.Add(this.tableCStopperTable);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CCompGeometryAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompGeometryAttrTable.CCompartment_IdColumn});
            this.tableCCompGeometryAttrTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CCompAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompAttrTable.CCompartment_IdColumn});
            this.tableCCompAttrTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CBoundingBox", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCBoundingBoxTable.CCompartment_IdColumn});
            this.tableCBoundingBoxTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CMOLocation", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMOLocationTable.CCompartment_IdColumn});
            this.tableCMOLocationTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CPointInTank", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointInTankTable.CCompartment_IdColumn});
            this.tableCPointInTankTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CCompartment_CCell", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCell.CCompartment_IdColumn});
            this.tableCCell.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CContainerBay", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCContainerBayTable.CCompartment_IdColumn});
            this.tableCContainerBayTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompartment_CGeometryPoint", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGeometryPoint.CCompartment_IdColumn});
            this.tableCGeometryPoint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CLoadObject_CPoint", new global::System.Data.DataColumn[] {
                        this.tableCLoadObjectTable.CLoadObject_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointTable.CLoadObject_IdColumn});
            this.tableCPointTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CLoadCondition_CCompLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompLoadTable.CLoadCondition_IdColumn});
            this.tableCCompLoadTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CCompLoad_CCompLoadAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompLoadTable.CCompLoad_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompLoadAttrTable.CCompLoad_IdColumn});
            this.tableCCompLoadAttrTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CLoadCondition_CPointLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointLoadTable.CLoadCondition_IdColumn});
            this.tableCPointLoadTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CPointCPointLoad", new global::System.Data.DataColumn[] {
                        this.tableCPointTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointLoadTable.rPointColumn});
            this.tableCPointLoadTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CLoadCondition_CHatchCoverLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverLoadTable.CLoadCondition_IdColumn});
            this.tableCHatchCoverLoadTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CLoadCondition_CHatchCoverReactionForce", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverReactionForce.CLoadCondition_IdColumn});
            this.tableCHatchCoverReactionForce.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CLoadCondition_CDistributedLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDistributedLoad.CLoadCondition_IdColumn});
            this.tableCDistributedLoad.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CLoadCondition_CWheelLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCWheelLoad.CLoadCondition_IdColumn});
            this.tableCWheelLoad.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CWheelLoad_CWheelLoadApplicationArea", new global::System.Data.DataColumn[] {
                        this.tableCWheelLoad.CWheelLoad_idColumn}, new global::System.Data.DataColumn[] {
                        this.tableCWheelLoadApplicationArea.CWheelLoad_idColumn});
            this.tableCWheelLoadApplicationArea.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CLoadCondition_CAcceleration", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCAcceleration.CLoadCondition_IdColumn});
            this.tableCAcceleration.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CLoadCondition_CDynamicSeaPressure", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDynamicSeaPressure.CLoadCondition_IdColumn});
            this.tableCDynamicSeaPressure.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CLoadCondition_CCraneLoads", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCraneLoads.CLoadCondition_IdColumn});
            this.tableCCraneLoads.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_CCell2D_CTrvBhdRef", new global::System.Data.DataColumn[] {
                        this.tableCCell2D.CCell2D_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCTrvBhdRef.CCell2D_IdColumn});
            this.tableCTrvBhdRef.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CContainer_CContainerArr", new global::System.Data.DataColumn[] {
                        this.tableCContainerArrTable.CContainerArr_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCContainerTable.CContainerArr_IdColumn});
            this.tableCContainerTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("CHatchCoverArr_CStopper", new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverArrTable.CHatchCoverArr_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCStopperTable.CHatchCoverArr_IdColumn});
            this.tableCStopperTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;

            this.relationCCompartment_CCompGeometryAttr = new global::System.Data.DataRelation("CCompartment_CCompGeometryAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompGeometryAttrTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CCompGeometryAttr.Nested = true;
            this.Relations.Add(this.relationCCompartment_CCompGeometryAttr);
            this.relationCCompartment_CCompAttr = new global::System.Data.DataRelation("CCompartment_CCompAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompAttrTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CCompAttr.Nested = true;
            this.Relations.Add(this.relationCCompartment_CCompAttr);
            this.relationCCompartment_CBoundingBox = new global::System.Data.DataRelation("CCompartment_CBoundingBox", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCBoundingBoxTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CBoundingBox.Nested = true;
            this.Relations.Add(this.relationCCompartment_CBoundingBox);
            this.relationCCompartment_CMOLocation = new global::System.Data.DataRelation("CCompartment_CMOLocation", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMOLocationTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CMOLocation.Nested = true;
            this.Relations.Add(this.relationCCompartment_CMOLocation);
            this.relationCCompartment_CPointInTank = new global::System.Data.DataRelation("CCompartment_CPointInTank", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointInTankTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CPointInTank.Nested = true;
            this.Relations.Add(this.relationCCompartment_CPointInTank);
            this.relationFK_CCompartment_CCell = new global::System.Data.DataRelation("FK_CCompartment_CCell", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCell.CCompartment_IdColumn}, false);
            this.relationFK_CCompartment_CCell.Nested = true;
            this.Relations.Add(this.relationFK_CCompartment_CCell);
            this.relationCCompartment_CContainerBay = new global::System.Data.DataRelation("CCompartment_CContainerBay", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCContainerBayTable.CCompartment_IdColumn}, false);
            this.relationCCompartment_CContainerBay.Nested = true;
            this.Relations.Add(this.relationCCompartment_CContainerBay);
            this.relationCCompartment_CGeometryPoint = new global::System.Data.DataRelation("CCompartment_CGeometryPoint", new global::System.Data.DataColumn[] {
                        this.tableCCompartmentTable.CCompartment_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGeometryPoint.CCompartment_IdColumn}, false);
            this.relationCCompartment_CGeometryPoint.Nested = true;
            this.Relations.Add(this.relationCCompartment_CGeometryPoint);
            this.relationCLoadObject_CPoint = new global::System.Data.DataRelation("CLoadObject_CPoint", new global::System.Data.DataColumn[] {
                        this.tableCLoadObjectTable.CLoadObject_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointTable.CLoadObject_IdColumn}, false);
            this.relationCLoadObject_CPoint.Nested = true;
            this.Relations.Add(this.relationCLoadObject_CPoint);
            this.relationCLoadCondition_CCompLoad = new global::System.Data.DataRelation("CLoadCondition_CCompLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompLoadTable.CLoadCondition_IdColumn}, false);
            this.relationCLoadCondition_CCompLoad.Nested = true;
            this.Relations.Add(this.relationCLoadCondition_CCompLoad);
            this.relationCCompLoad_CCompLoadAttr = new global::System.Data.DataRelation("CCompLoad_CCompLoadAttr", new global::System.Data.DataColumn[] {
                        this.tableCCompLoadTable.CCompLoad_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCompLoadAttrTable.CCompLoad_IdColumn}, false);
            this.relationCCompLoad_CCompLoadAttr.Nested = true;
            this.Relations.Add(this.relationCCompLoad_CCompLoadAttr);
            this.relationCLoadCondition_CPointLoad = new global::System.Data.DataRelation("CLoadCondition_CPointLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointLoadTable.CLoadCondition_IdColumn}, false);
            this.relationCLoadCondition_CPointLoad.Nested = true;
            this.Relations.Add(this.relationCLoadCondition_CPointLoad);
            this.relationCPointCPointLoad = new global::System.Data.DataRelation("CPointCPointLoad", new global::System.Data.DataColumn[] {
                        this.tableCPointTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPointLoadTable.rPointColumn}, false);
            this.Relations.Add(this.relationCPointCPointLoad);
            this.relationFK_CLoadCondition_CHatchCoverLoad = new global::System.Data.DataRelation("FK_CLoadCondition_CHatchCoverLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverLoadTable.CLoadCondition_IdColumn}, false);
            this.relationFK_CLoadCondition_CHatchCoverLoad.Nested = true;
            this.Relations.Add(this.relationFK_CLoadCondition_CHatchCoverLoad);
            this.relationCLoadCondition_CHatchCoverReactionForce = new global::System.Data.DataRelation("CLoadCondition_CHatchCoverReactionForce", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverReactionForce.CLoadCondition_IdColumn}, false);
            this.relationCLoadCondition_CHatchCoverReactionForce.Nested = true;
            this.Relations.Add(this.relationCLoadCondition_CHatchCoverReactionForce);
            this.relationFK_CLoadCondition_CDistributedLoad = new global::System.Data.DataRelation("FK_CLoadCondition_CDistributedLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDistributedLoad.CLoadCondition_IdColumn}, false);
            this.relationFK_CLoadCondition_CDistributedLoad.Nested = true;
            this.Relations.Add(this.relationFK_CLoadCondition_CDistributedLoad);
            this.relationFK_CLoadCondition_CWheelLoad = new global::System.Data.DataRelation("FK_CLoadCondition_CWheelLoad", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCWheelLoad.CLoadCondition_IdColumn}, false);
            this.relationFK_CLoadCondition_CWheelLoad.Nested = true;
            this.Relations.Add(this.relationFK_CLoadCondition_CWheelLoad);
            this.relationFK_CWheelLoad_CWheelLoadApplicationArea = new global::System.Data.DataRelation("FK_CWheelLoad_CWheelLoadApplicationArea", new global::System.Data.DataColumn[] {
                        this.tableCWheelLoad.CWheelLoad_idColumn}, new global::System.Data.DataColumn[] {
                        this.tableCWheelLoadApplicationArea.CWheelLoad_idColumn}, false);
            this.relationFK_CWheelLoad_CWheelLoadApplicationArea.Nested = true;
            this.Relations.Add(this.relationFK_CWheelLoad_CWheelLoadApplicationArea);
            this.relationFK_CLoadCondition_CAcceleration = new global::System.Data.DataRelation("FK_CLoadCondition_CAcceleration", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCAcceleration.CLoadCondition_IdColumn}, false);
            this.relationFK_CLoadCondition_CAcceleration.Nested = true;
            this.Relations.Add(this.relationFK_CLoadCondition_CAcceleration);
            this.relationFK_CLoadCondition_CDynamicSeaPressure = new global::System.Data.DataRelation("FK_CLoadCondition_CDynamicSeaPressure", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDynamicSeaPressure.CLoadCondition_IdColumn}, false);
            this.relationFK_CLoadCondition_CDynamicSeaPressure.Nested = true;
            this.Relations.Add(this.relationFK_CLoadCondition_CDynamicSeaPressure);
            this.relationCLoadCondition_CCraneLoads = new global::System.Data.DataRelation("CLoadCondition_CCraneLoads", new global::System.Data.DataColumn[] {
                        this.tableCLoadConditionTable.CLoadCondition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCraneLoads.CLoadCondition_IdColumn}, false);
            this.relationCLoadCondition_CCraneLoads.Nested = true;
            this.Relations.Add(this.relationCLoadCondition_CCraneLoads);
            this.relationFK_CCell2D_CTrvBhdRef = new global::System.Data.DataRelation("FK_CCell2D_CTrvBhdRef", new global::System.Data.DataColumn[] {
                        this.tableCCell2D.CCell2D_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCTrvBhdRef.CCell2D_IdColumn}, false);
            this.Relations.Add(this.relationFK_CCell2D_CTrvBhdRef);
            this.relationCContainer_CContainerArr = new global::System.Data.DataRelation("CContainer_CContainerArr", new global::System.Data.DataColumn[] {
                        this.tableCContainerArrTable.CContainerArr_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCContainerTable.CContainerArr_IdColumn}, false);
            this.relationCContainer_CContainerArr.Nested = true;
            this.Relations.Add(this.relationCContainer_CContainerArr);
            this.relationCHatchCoverArr_CStopper = new global::System.Data.DataRelation("CHatchCoverArr_CStopper", new global::System.Data.DataColumn[] {
                        this.tableCHatchCoverArrTable.CHatchCoverArr_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCStopperTable.CHatchCoverArr_IdColumn}, false);
            this.relationCHatchCoverArr_CStopper.Nested = true;
            this.Relations.Add(this.relationCHatchCoverArr_CStopper);
            this.relationFK_CComp2D_CCell2D = new global::System.Data.DataRelation("FK_CComp2D_CCell2D", new global::System.Data.DataColumn[] {
                        this.tableCComp2D.CComp2D_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCCell2D.CComp2D_IdColumn}, false);
            this.relationFK_CComp2D_CCell2D.Nested = true;
            this.Relations.Add(this.relationFK_CComp2D_CCell2D);
            this.relationFK_CCell2D_CPanel = new global::System.Data.DataRelation("FK_CCell2D_CPanel", new global::System.Data.DataColumn[] {
                        this.tableCCell2D.CCell2D_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPanel.CCell2D_IdColumn}, false);
            this.Relations.Add(this.relationFK_CCell2D_CPanel);
            this.relationCCell_CPanel = new global::System.Data.DataRelation("CCell_CPanel", new global::System.Data.DataColumn[] {
                        this.tableCCell.CCell_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPanel.CCell_IdColumn}, false);
            this.Relations.Add(this.relationCCell_CPanel);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeCPanel() {
            return false;
        }
    }
}
