#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.CsisModel {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ShipDataDS")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class ShipDataDS : global::System.Data.DataSet {
        
        private CVesselDataTable tableCVesselTable;
        
        private CVesselClassNotationsAttrDataTable tableCVesselClassNotationsAttrTable;
        
        private CLinkDataTable tableCLinkTable;
        
        private CLinkTypeDataTable tableCLinkTypeTable;
        
        private CVesselFlareAttrDataTable tableCVesselFlareAttrTable;
        
        private CMomentAndShearForceCurvesDataTable tableCMomentAndShearForceCurvesTable;
        
        private CCurveValuesDataTable tableCCurveValuesTable;
        
        private CDynamicAttributesDataTable tableCDynamicAttributesTable;
        
        private CVesselShipDataAttrDataTable tableCVesselShipDataAttrTable;
        
        private CVesselPrincipleDataAttrDataTable tableCVesselPrincipleDataAttrTable;
        
        private CVesselEndBhdAttrDataTable tableCVesselEndBhdAttrTable;
        
        private CVesselMomentAttrDataTable tableCVesselMomentAttrTable;
        
        private CVesselMaterialAttrDataTable tableCVesselMaterialAttrTable;
        
        private CVesselHSLCAttrDataTable tableCVesselHSLCAttrTable;
        
        private FingerprintDataTable tableFingerprint;
        
        private CTransBulkPositionsDataTable tableCTransBulkPositions;
        
        private CLowerStoolDataTable tableCLowerStool;
        
        private CUpperStoolDataTable tableCUpperStool;
        
        private CBhdStingersDataTable tableCBhdStingers;
        
        private CCorrugationsDataTable tableCCorrugations;
        
        private CCrossSectPositionsDataTable tableCCrossSectPositions;
        
        private CGirdersDataTable tableCGirders;
        
        private CStringersDataTable tableCStringers;
        
        private CLongBulkheadsDataTable tableCLongBulkheads;
        
        private CLbhdCorrugationDataTable tableCLbhdCorrugation;
        
        private CDecksDataTable tableCDecks;
        
        private CLbhdLowerStoolDataTable tableCLbhdLowerStool;
        
        private CLbhdUpperStoolDataTable tableCLbhdUpperStool;
        
        private CTypTransStructDataTable tableCTypTransStruct;
        
        private CEndConnectionsDataTable tableCEndConnections;
        
        private CMaterialsDataTable tableCMaterials;
        
        private CSlotsDataTable tableCSlots;
        
        private CIceClassDataAttrDataTable tableCIceClassDataAttr;
        
        private CLowerIceClassWaterLineDataTable tableCLowerIceClassWaterLine;
        
        private CUpperIceClassWaterLineDataTable tableCUpperIceClassWaterLine;
        
        private CPolarSubRegionsDataTable tableCPolarSubRegions;
        
        private CWeldingsDataTable tableCWeldings;
        
        private CWeldingDefaultsDataTable tableCWeldingDefaults;
        
        private CTugContactZonesDataTable tableCTugContactZones;
        
        private CCrossSectDataCacheDataTable tableCCrossSectDataCache;
        
        private CSlotTemplatesDataTable tableCSlotTemplates;
        
        private CDictionaryDataTable tableCDictionary;
        
        private CBracketTemplatesDataTable tableCBracketTemplates;
        
        private CStiffConnDefaultsDataTable tableCStiffConnDefaults;
        
        private COpeningTemplatesDataTable tableCOpeningTemplates;
        
        private global::System.Data.DataRelation relationCMomentAndShearForceCurves_CCurveValues;
        
        private global::System.Data.DataRelation relationCTransBulkPositions_CLowerStool;
        
        private global::System.Data.DataRelation relationCTransBulkPositions_CUpperStool;
        
        private global::System.Data.DataRelation relationCTransBulkPositions_CBhdStingers;
        
        private global::System.Data.DataRelation relationCTransBulkPositions_CCorrugations;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CGirders;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CStringers;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CLongBulkheads;
        
        private global::System.Data.DataRelation relationFK_CLongBulkheads_CLbhdCorrugation;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CDecks;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CLbhdLowerStool;
        
        private global::System.Data.DataRelation relationCCrossSectPositions_CLbhdUpperStool;
        
        private global::System.Data.DataRelation relationCIceClassData_LIWL;
        
        private global::System.Data.DataRelation relationCIceClassData_UIWL;
        
        private global::System.Data.DataRelation relationCIceClassDataAttr_CPolarSubRegions;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tableCVesselTable = ((CVesselDataTable)(this.Tables["CVessel"]));
            if ((initTable == true)) {
                if ((this.tableCVesselTable != null)) {
                    this.tableCVesselTable.InitVars();
                }
            }
            this.tableCVesselClassNotationsAttrTable = ((CVesselClassNotationsAttrDataTable)(this.Tables["CVesselClassNotationsAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselClassNotationsAttrTable != null)) {
                    this.tableCVesselClassNotationsAttrTable.InitVars();
                }
            }
            this.tableCLinkTable = ((CLinkDataTable)(this.Tables["CLink"]));
            if ((initTable == true)) {
                if ((this.tableCLinkTable != null)) {
                    this.tableCLinkTable.InitVars();
                }
            }
            this.tableCLinkTypeTable = ((CLinkTypeDataTable)(this.Tables["CLinkType"]));
            if ((initTable == true)) {
                if ((this.tableCLinkTypeTable != null)) {
                    this.tableCLinkTypeTable.InitVars();
                }
            }
            this.tableCVesselFlareAttrTable = ((CVesselFlareAttrDataTable)(this.Tables["CVesselFlareAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselFlareAttrTable != null)) {
                    this.tableCVesselFlareAttrTable.InitVars();
                }
            }
            this.tableCMomentAndShearForceCurvesTable = ((CMomentAndShearForceCurvesDataTable)(this.Tables["CMomentAndShearForceCurves"]));
            if ((initTable == true)) {
                if ((this.tableCMomentAndShearForceCurvesTable != null)) {
                    this.tableCMomentAndShearForceCurvesTable.InitVars();
                }
            }
            this.tableCCurveValuesTable = ((CCurveValuesDataTable)(this.Tables["CCurveValues"]));
            if ((initTable == true)) {
                if ((this.tableCCurveValuesTable != null)) {
                    this.tableCCurveValuesTable.InitVars();
                }
            }
            this.tableCDynamicAttributesTable = ((CDynamicAttributesDataTable)(this.Tables["CDynamicAttributes"]));
            if ((initTable == true)) {
                if ((this.tableCDynamicAttributesTable != null)) {
                    this.tableCDynamicAttributesTable.InitVars();
                }
            }
            this.tableCVesselShipDataAttrTable = ((CVesselShipDataAttrDataTable)(this.Tables["CVesselShipDataAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselShipDataAttrTable != null)) {
                    this.tableCVesselShipDataAttrTable.InitVars();
                }
            }
            this.tableCVesselPrincipleDataAttrTable = ((CVesselPrincipleDataAttrDataTable)(this.Tables["CVesselPrincipleDataAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselPrincipleDataAttrTable != null)) {
                    this.tableCVesselPrincipleDataAttrTable.InitVars();
                }
            }
            this.tableCVesselEndBhdAttrTable = ((CVesselEndBhdAttrDataTable)(this.Tables["CVesselEndBhdAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselEndBhdAttrTable != null)) {
                    this.tableCVesselEndBhdAttrTable.InitVars();
                }
            }
            this.tableCVesselMomentAttrTable = ((CVesselMomentAttrDataTable)(this.Tables["CVesselMomentAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselMomentAttrTable != null)) {
                    this.tableCVesselMomentAttrTable.InitVars();
                }
            }
            this.tableCVesselMaterialAttrTable = ((CVesselMaterialAttrDataTable)(this.Tables["CVesselMaterialAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselMaterialAttrTable != null)) {
                    this.tableCVesselMaterialAttrTable.InitVars();
                }
            }
            this.tableCVesselHSLCAttrTable = ((CVesselHSLCAttrDataTable)(this.Tables["CVesselHSLCAttr"]));
            if ((initTable == true)) {
                if ((this.tableCVesselHSLCAttrTable != null)) {
                    this.tableCVesselHSLCAttrTable.InitVars();
                }
            }
            this.tableFingerprint = ((FingerprintDataTable)(this.Tables["Fingerprint"]));
            if ((initTable == true)) {
                if ((this.tableFingerprint != null)) {
                    this.tableFingerprint.InitVars();
                }
            }
            this.tableCTransBulkPositions = ((CTransBulkPositionsDataTable)(this.Tables["CTransBulkPositions"]));
            if ((initTable == true)) {
                if ((this.tableCTransBulkPositions != null)) {
                    this.tableCTransBulkPositions.InitVars();
                }
            }
            this.tableCLowerStool = ((CLowerStoolDataTable)(this.Tables["CLowerStool"]));
            if ((initTable == true)) {
                if ((this.tableCLowerStool != null)) {
                    this.tableCLowerStool.InitVars();
                }
            }
            this.tableCUpperStool = ((CUpperStoolDataTable)(this.Tables["CUpperStool"]));
            if ((initTable == true)) {
                if ((this.tableCUpperStool != null)) {
                    this.tableCUpperStool.InitVars();
                }
            }
            this.tableCBhdStingers = ((CBhdStingersDataTable)(this.Tables["CBhdStingers"]));
            if ((initTable == true)) {
                if ((this.tableCBhdStingers != null)) {
                    this.tableCBhdStingers.InitVars();
                }
            }
            this.tableCCorrugations = ((CCorrugationsDataTable)(this.Tables["CCorrugations"]));
            if ((initTable == true)) {
                if ((this.tableCCorrugations != null)) {
                    this.tableCCorrugations.InitVars();
                }
            }
            this.tableCCrossSectPositions = ((CCrossSectPositionsDataTable)(this.Tables["CCrossSectPositions"]));
            if ((initTable == true)) {
                if ((this.tableCCrossSectPositions != null)) {
                    this.tableCCrossSectPositions.InitVars();
                }
            }
            this.tableCGirders = ((CGirdersDataTable)(this.Tables["CGirders"]));
            if ((initTable == true)) {
                if ((this.tableCGirders != null)) {
                    this.tableCGirders.InitVars();
                }
            }
            this.tableCStringers = ((CStringersDataTable)(this.Tables["CStringers"]));
            if ((initTable == true)) {
                if ((this.tableCStringers != null)) {
                    this.tableCStringers.InitVars();
                }
            }
            this.tableCLongBulkheads = ((CLongBulkheadsDataTable)(this.Tables["CLongBulkheads"]));
            if ((initTable == true)) {
                if ((this.tableCLongBulkheads != null)) {
                    this.tableCLongBulkheads.InitVars();
                }
            }
            this.tableCLbhdCorrugation = ((CLbhdCorrugationDataTable)(this.Tables["CLbhdCorrugation"]));
            if ((initTable == true)) {
                if ((this.tableCLbhdCorrugation != null)) {
                    this.tableCLbhdCorrugation.InitVars();
                }
            }
            this.tableCDecks = ((CDecksDataTable)(this.Tables["CDecks"]));
            if ((initTable == true)) {
                if ((this.tableCDecks != null)) {
                    this.tableCDecks.InitVars();
                }
            }
            this.tableCLbhdLowerStool = ((CLbhdLowerStoolDataTable)(this.Tables["CLbhdLowerStool"]));
            if ((initTable == true)) {
                if ((this.tableCLbhdLowerStool != null)) {
                    this.tableCLbhdLowerStool.InitVars();
                }
            }
            this.tableCLbhdUpperStool = ((CLbhdUpperStoolDataTable)(this.Tables["CLbhdUpperStool"]));
            if ((initTable == true)) {
                if ((this.tableCLbhdUpperStool != null)) {
                    this.tableCLbhdUpperStool.InitVars();
                }
            }
            this.tableCTypTransStruct = ((CTypTransStructDataTable)(this.Tables["CTypTransStruct"]));
            if ((initTable == true)) {
                if ((this.tableCTypTransStruct != null)) {
                    this.tableCTypTransStruct.InitVars();
                }
            }
            this.tableCEndConnections = ((CEndConnectionsDataTable)(this.Tables["CEndConnections"]));
            if ((initTable == true)) {
                if ((this.tableCEndConnections != null)) {
                    this.tableCEndConnections.InitVars();
                }
            }
            this.tableCMaterials = ((CMaterialsDataTable)(this.Tables["CMaterials"]));
            if ((initTable == true)) {
                if ((this.tableCMaterials != null)) {
                    this.tableCMaterials.InitVars();
                }
            }
            this.tableCSlots = ((CSlotsDataTable)(this.Tables["CSlots"]));
            if ((initTable == true)) {
                if ((this.tableCSlots != null)) {
                    this.tableCSlots.InitVars();
                }
            }
            this.tableCIceClassDataAttr = ((CIceClassDataAttrDataTable)(this.Tables["CIceClassDataAttr"]));
            if ((initTable == true)) {
                if ((this.tableCIceClassDataAttr != null)) {
                    this.tableCIceClassDataAttr.InitVars();
                }
            }
            this.tableCLowerIceClassWaterLine = ((CLowerIceClassWaterLineDataTable)(this.Tables["CLowerIceClassWaterLine"]));
            if ((initTable == true)) {
                if ((this.tableCLowerIceClassWaterLine != null)) {
                    this.tableCLowerIceClassWaterLine.InitVars();
                }
            }
            this.tableCUpperIceClassWaterLine = ((CUpperIceClassWaterLineDataTable)(this.Tables["CUpperIceClassWaterLine"]));
            if ((initTable == true)) {
                if ((this.tableCUpperIceClassWaterLine != null)) {
                    this.tableCUpperIceClassWaterLine.InitVars();
                }
            }
            this.tableCPolarSubRegions = ((CPolarSubRegionsDataTable)(this.Tables["CPolarSubRegions"]));
            if ((initTable == true)) {
                if ((this.tableCPolarSubRegions != null)) {
                    this.tableCPolarSubRegions.InitVars();
                }
            }
            this.tableCWeldings = ((CWeldingsDataTable)(this.Tables["CWeldings"]));
            if ((initTable == true)) {
                if ((this.tableCWeldings != null)) {
                    this.tableCWeldings.InitVars();
                }
            }
            this.tableCWeldingDefaults = ((CWeldingDefaultsDataTable)(this.Tables["CWeldingDefaults"]));
            if ((initTable == true)) {
                if ((this.tableCWeldingDefaults != null)) {
                    this.tableCWeldingDefaults.InitVars();
                }
            }
            this.tableCTugContactZones = ((CTugContactZonesDataTable)(this.Tables["CTugContactZones"]));
            if ((initTable == true)) {
                if ((this.tableCTugContactZones != null)) {
                    this.tableCTugContactZones.InitVars();
                }
            }
            this.tableCCrossSectDataCache = ((CCrossSectDataCacheDataTable)(this.Tables["CCrossSectDataCache"]));
            if ((initTable == true)) {
                if ((this.tableCCrossSectDataCache != null)) {
                    this.tableCCrossSectDataCache.InitVars();
                }
            }
            this.tableCSlotTemplates = ((CSlotTemplatesDataTable)(this.Tables["CSlotTemplates"]));
            if ((initTable == true)) {
                if ((this.tableCSlotTemplates != null)) {
                    this.tableCSlotTemplates.InitVars();
                }
            }
            this.tableCDictionary = ((CDictionaryDataTable)(this.Tables["CDictionary"]));
            if ((initTable == true)) {
                if ((this.tableCDictionary != null)) {
                    this.tableCDictionary.InitVars();
                }
            }
            this.tableCBracketTemplates = ((CBracketTemplatesDataTable)(this.Tables["CBracketTemplates"]));
            if ((initTable == true)) {
                if ((this.tableCBracketTemplates != null)) {
                    this.tableCBracketTemplates.InitVars();
                }
            }
            this.tableCStiffConnDefaults = ((CStiffConnDefaultsDataTable)(this.Tables["CStiffConnDefaults"]));
            if ((initTable == true)) {
                if ((this.tableCStiffConnDefaults != null)) {
                    this.tableCStiffConnDefaults.InitVars();
                }
            }
            this.tableCOpeningTemplates = ((COpeningTemplatesDataTable)(this.Tables["COpeningTemplates"]));
            if ((initTable == true)) {
                if ((this.tableCOpeningTemplates != null)) {
                    this.tableCOpeningTemplates.InitVars();
                }
            }
            this.relationCMomentAndShearForceCurves_CCurveValues = this.Relations["CMomentAndShearForceCurves_CCurveValues"];
            this.relationCTransBulkPositions_CLowerStool = this.Relations["CTransBulkPositions_CLowerStool"];
            this.relationCTransBulkPositions_CUpperStool = this.Relations["CTransBulkPositions_CUpperStool"];
            this.relationCTransBulkPositions_CBhdStingers = this.Relations["CTransBulkPositions_CBhdStingers"];
            this.relationCTransBulkPositions_CCorrugations = this.Relations["CTransBulkPositions_CCorrugations"];
            this.relationCCrossSectPositions_CGirders = this.Relations["CCrossSectPositions_CGirders"];
            this.relationCCrossSectPositions_CStringers = this.Relations["CCrossSectPositions_CStringers"];
            this.relationCCrossSectPositions_CLongBulkheads = this.Relations["CCrossSectPositions_CLongBulkheads"];
            this.relationFK_CLongBulkheads_CLbhdCorrugation = this.Relations["FK_CLongBulkheads_CLbhdCorrugation"];
            this.relationCCrossSectPositions_CDecks = this.Relations["CCrossSectPositions_CDecks"];
            this.relationCCrossSectPositions_CLbhdLowerStool = this.Relations["CCrossSectPositions_CLbhdLowerStool"];
            this.relationCCrossSectPositions_CLbhdUpperStool = this.Relations["CCrossSectPositions_CLbhdUpperStool"];
            this.relationCIceClassData_LIWL = this.Relations["CIceClassData_LIWL"];
            this.relationCIceClassData_UIWL = this.Relations["CIceClassData_UIWL"];
            this.relationCIceClassDataAttr_CPolarSubRegions = this.Relations["CIceClassDataAttr_CPolarSubRegions"];
        }
        public FingerprintDataTable Fingerprint {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableFingerprint;
            }
        }
        
        public CTransBulkPositionsDataTable CTransBulkPositions {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCTransBulkPositions;
            }
        }
        
        public CLowerStoolDataTable CLowerStool {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLowerStool;
            }
        }
        
        public CUpperStoolDataTable CUpperStool {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCUpperStool;
            }
        }
        
        public CBhdStingersDataTable CBhdStingers {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCBhdStingers;
            }
        }
        
        public CCorrugationsDataTable CCorrugations {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCCorrugations;
            }
        }
        
        public CCrossSectPositionsDataTable CCrossSectPositions {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCCrossSectPositions;
            }
        }
        
        public CGirdersDataTable CGirders {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCGirders;
            }
        }
        
        public CStringersDataTable CStringers {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCStringers;
            }
        }
        
        public CLongBulkheadsDataTable CLongBulkheads {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLongBulkheads;
            }
        }
        
        public CLbhdCorrugationDataTable CLbhdCorrugation {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLbhdCorrugation;
            }
        }
        
        public CDecksDataTable CDecks {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCDecks;
            }
        }
        
        public CLbhdLowerStoolDataTable CLbhdLowerStool {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLbhdLowerStool;
            }
        }
        
        public CLbhdUpperStoolDataTable CLbhdUpperStool {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLbhdUpperStool;
            }
        }
        
        public CTypTransStructDataTable CTypTransStruct {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCTypTransStruct;
            }
        }
        
        public CEndConnectionsDataTable CEndConnections {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCEndConnections;
            }
        }
        
        public CMaterialsDataTable CMaterials {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCMaterials;
            }
        }
        
        public CSlotsDataTable CSlots {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCSlots;
            }
        }
        
        public CIceClassDataAttrDataTable CIceClassDataAttr {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCIceClassDataAttr;
            }
        }
        
        public CLowerIceClassWaterLineDataTable CLowerIceClassWaterLine {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCLowerIceClassWaterLine;
            }
        }
        
        public CUpperIceClassWaterLineDataTable CUpperIceClassWaterLine {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCUpperIceClassWaterLine;
            }
        }
        
        public CPolarSubRegionsDataTable CPolarSubRegions {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCPolarSubRegions;
            }
        }
        
        public CWeldingsDataTable CWeldings {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCWeldings;
            }
        }
        
        public CWeldingDefaultsDataTable CWeldingDefaults {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCWeldingDefaults;
            }
        }
        
        public CTugContactZonesDataTable CTugContactZones {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCTugContactZones;
            }
        }
        
        public CCrossSectDataCacheDataTable CCrossSectDataCache {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCCrossSectDataCache;
            }
        }
        
        public CSlotTemplatesDataTable CSlotTemplates {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCSlotTemplates;
            }
        }
        
        public CDictionaryDataTable CDictionary {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCDictionary;
            }
        }
        
        public CBracketTemplatesDataTable CBracketTemplates {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCBracketTemplates;
            }
        }
        
        public CStiffConnDefaultsDataTable CStiffConnDefaults {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCStiffConnDefaults;
            }
        }
        
        public COpeningTemplatesDataTable COpeningTemplates {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                return this.tableCOpeningTemplates;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
    }
}

#pragma warning restore 1591
