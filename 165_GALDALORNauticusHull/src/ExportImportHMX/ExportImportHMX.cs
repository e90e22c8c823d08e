namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRH {
        
        private HullModelShipDataCSRHApplicableRules applicableRulesField;
        
        private HullModelShipDataCSRHMainDimensions mainDimensionsField;
        
        private HullModelShipDataCSRHGeneralShipData generalShipDataField;
        
        private MaterialDataShip materialDataField;
        
        public HullModelShipDataCSRHApplicableRules ApplicableRules {
            get {
                return this.applicableRulesField;
            }
            set {
                this.applicableRulesField = value;
            }
        }
        
        public HullModelShipDataCSRHMainDimensions MainDimensions {
            get {
                return this.mainDimensionsField;
            }
            set {
                this.mainDimensionsField = value;
            }
        }
        
        public HullModelShipDataCSRHGeneralShipData GeneralShipData {
            get {
                return this.generalShipDataField;
            }
            set {
                this.generalShipDataField = value;
            }
        }
        
        public MaterialDataShip MaterialData {
            get {
                return this.materialDataField;
            }
            set {
                this.materialDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRHApplicableRules {
        
        private object itemField;
        
        private RuleSet ruleSetField;
        
        private int ruleEditionField;
        
        public HullModelShipDataCSRHApplicableRules() {
            this.ruleSetField = RuleSet.CSRHarmonized;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(HullModelShipDataCSRHApplicableRulesBulkOptions))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(HullModelShipDataCSRHApplicableRulesTankOptions))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(RuleSet.CSRHarmonized)]
        public RuleSet RuleSet {
            get {
                return this.ruleSetField;
            }
            set {
                this.ruleSetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RuleEdition {
            get {
                return this.ruleEditionField;
            }
            set {
                this.ruleEditionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRHApplicableRulesBulkOptions {
        
        private BulkNotation notationField;
        
        private string emptyHoldsField;
        
        private string ballastHoldsField;
        
        private double maxCargoDensityField;
        
        private bool maxCargoDensityFieldSpecified;
        
        private bool noMpField;
        
        private bool noMpFieldSpecified;
        
        private double gRABField;
        
        private bool gRABFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BulkNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmptyHolds {
            get {
                return this.emptyHoldsField;
            }
            set {
                this.emptyHoldsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BallastHolds {
            get {
                return this.ballastHoldsField;
            }
            set {
                this.ballastHoldsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxCargoDensity {
            get {
                return this.maxCargoDensityField;
            }
            set {
                this.maxCargoDensityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCargoDensitySpecified {
            get {
                return this.maxCargoDensityFieldSpecified;
            }
            set {
                this.maxCargoDensityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoMp {
            get {
                return this.noMpField;
            }
            set {
                this.noMpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoMpSpecified {
            get {
                return this.noMpFieldSpecified;
            }
            set {
                this.noMpFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GRAB {
            get {
                return this.gRABField;
            }
            set {
                this.gRABField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GRABSpecified {
            get {
                return this.gRABFieldSpecified;
            }
            set {
                this.gRABFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRHApplicableRulesTankOptions {
        
        private TankNotation notationField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TankNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRHMainDimensions {
        
        private double lbpField;
        
        private bool lbpFieldSpecified;
        
        private double lField;
        
        private bool lFieldSpecified;
        
        private double lllField;
        
        private bool lllFieldSpecified;
        
        private double lllForwardXField;
        
        private bool lllForwardXFieldSpecified;
        
        private double bField;
        
        private bool bFieldSpecified;
        
        private double dField;
        
        private bool dFieldSpecified;
        
        private double dllField;
        
        private bool dllFieldSpecified;
        
        private double tField;
        
        private bool tFieldSpecified;
        
        private double cbField;
        
        private bool cbFieldSpecified;
        
        private double cwbField;
        
        private bool cwbFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lbp {
            get {
                return this.lbpField;
            }
            set {
                this.lbpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LbpSpecified {
            get {
                return this.lbpFieldSpecified;
            }
            set {
                this.lbpFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double L {
            get {
                return this.lField;
            }
            set {
                this.lField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LSpecified {
            get {
                return this.lFieldSpecified;
            }
            set {
                this.lFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lll {
            get {
                return this.lllField;
            }
            set {
                this.lllField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllSpecified {
            get {
                return this.lllFieldSpecified;
            }
            set {
                this.lllFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LllForwardX {
            get {
                return this.lllForwardXField;
            }
            set {
                this.lllForwardXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllForwardXSpecified {
            get {
                return this.lllForwardXFieldSpecified;
            }
            set {
                this.lllForwardXFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BSpecified {
            get {
                return this.bFieldSpecified;
            }
            set {
                this.bFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSpecified {
            get {
                return this.dFieldSpecified;
            }
            set {
                this.dFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Dll {
            get {
                return this.dllField;
            }
            set {
                this.dllField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DllSpecified {
            get {
                return this.dllFieldSpecified;
            }
            set {
                this.dllFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TSpecified {
            get {
                return this.tFieldSpecified;
            }
            set {
                this.tFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cb {
            get {
                return this.cbField;
            }
            set {
                this.cbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CbSpecified {
            get {
                return this.cbFieldSpecified;
            }
            set {
                this.cbFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cwb {
            get {
                return this.cwbField;
            }
            set {
                this.cwbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CwbSpecified {
            get {
                return this.cwbFieldSpecified;
            }
            set {
                this.cwbFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataCSRHGeneralShipData {
        
        private double maxServiceSpeedField;
        
        private double minNormBalDraughtField;
        
        private double heavyBalDraughtField;
        
        private double deepestEqWLDamagedField;
        
        private double slammingDraughtEmptyField;
        
        private double slammingDraughtFullField;
        
        private bool deadWeightLT50000Field;
        
        private FreeboardType freeboardTypeField;
        
        private bool bilgKeelField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxServiceSpeed {
            get {
                return this.maxServiceSpeedField;
            }
            set {
                this.maxServiceSpeedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinNormBalDraught {
            get {
                return this.minNormBalDraughtField;
            }
            set {
                this.minNormBalDraughtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraught {
            get {
                return this.heavyBalDraughtField;
            }
            set {
                this.heavyBalDraughtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DeepestEqWLDamaged {
            get {
                return this.deepestEqWLDamagedField;
            }
            set {
                this.deepestEqWLDamagedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtEmpty {
            get {
                return this.slammingDraughtEmptyField;
            }
            set {
                this.slammingDraughtEmptyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtFull {
            get {
                return this.slammingDraughtFullField;
            }
            set {
                this.slammingDraughtFullField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DeadWeightLT50000 {
            get {
                return this.deadWeightLT50000Field;
            }
            set {
                this.deadWeightLT50000Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FreeboardType FreeboardType {
            get {
                return this.freeboardTypeField;
            }
            set {
                this.freeboardTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BilgKeel {
            get {
                return this.bilgKeelField;
            }
            set {
                this.bilgKeelField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MaterialDataShip {
        
        private double eField;
        
        private bool eFieldSpecified;
        
        private double sigmaFBottField;
        
        private bool sigmaFBottFieldSpecified;
        
        private double sigmaFDeckField;
        
        private bool sigmaFDeckFieldSpecified;
        
        private double sigmaFMidField;
        
        private bool sigmaFMidFieldSpecified;
        
        private double hSSteelBottomField;
        
        private bool hSSteelBottomFieldSpecified;
        
        private double hSSteelDeckField;
        
        private bool hSSteelDeckFieldSpecified;
        
        private string limHS_FromField;
        
        private string limHS_ToField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double E {
            get {
                return this.eField;
            }
            set {
                this.eField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ESpecified {
            get {
                return this.eFieldSpecified;
            }
            set {
                this.eFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFBott {
            get {
                return this.sigmaFBottField;
            }
            set {
                this.sigmaFBottField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFBottSpecified {
            get {
                return this.sigmaFBottFieldSpecified;
            }
            set {
                this.sigmaFBottFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFDeck {
            get {
                return this.sigmaFDeckField;
            }
            set {
                this.sigmaFDeckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFDeckSpecified {
            get {
                return this.sigmaFDeckFieldSpecified;
            }
            set {
                this.sigmaFDeckFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFMid {
            get {
                return this.sigmaFMidField;
            }
            set {
                this.sigmaFMidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFMidSpecified {
            get {
                return this.sigmaFMidFieldSpecified;
            }
            set {
                this.sigmaFMidFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HSSteelBottom {
            get {
                return this.hSSteelBottomField;
            }
            set {
                this.hSSteelBottomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HSSteelBottomSpecified {
            get {
                return this.hSSteelBottomFieldSpecified;
            }
            set {
                this.hSSteelBottomFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HSSteelDeck {
            get {
                return this.hSSteelDeckField;
            }
            set {
                this.hSSteelDeckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HSSteelDeckSpecified {
            get {
                return this.hSSteelDeckFieldSpecified;
            }
            set {
                this.hSSteelDeckFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LimHS_From {
            get {
                return this.limHS_FromField;
            }
            set {
                this.limHS_FromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LimHS_To {
            get {
                return this.limHS_ToField;
            }
            set {
                this.limHS_ToField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ShipDataGeneral {
        
        private ShipDataGeneralApplicableRules applicableRulesField;
        
        private ShipDataGeneralMainDimensions mainDimensionsField;
        
        private ShipDataGeneralGeneralShipData generalShipDataField;
        
        private MaterialDataShip materialDataField;
        
        public ShipDataGeneralApplicableRules ApplicableRules {
            get {
                return this.applicableRulesField;
            }
            set {
                this.applicableRulesField = value;
            }
        }
        
        public ShipDataGeneralMainDimensions MainDimensions {
            get {
                return this.mainDimensionsField;
            }
            set {
                this.mainDimensionsField = value;
            }
        }
        
        public ShipDataGeneralGeneralShipData GeneralShipData {
            get {
                return this.generalShipDataField;
            }
            set {
                this.generalShipDataField = value;
            }
        }
        
        public MaterialDataShip MaterialData {
            get {
                return this.materialDataField;
            }
            set {
                this.materialDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralApplicableRules {
        
        private object itemField;
        
        private RuleSet ruleSetField;
        
        private int ruleEditionField;
        
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(ShipDataGeneralApplicableRulesBulkOptions))]
        [System.Xml.Serialization.XmlElementAttribute("ContainerOptions", typeof(ShipDataGeneralApplicableRulesContainerOptions))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(ShipDataGeneralApplicableRulesTankOptions))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RuleSet RuleSet {
            get {
                return this.ruleSetField;
            }
            set {
                this.ruleSetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RuleEdition {
            get {
                return this.ruleEditionField;
            }
            set {
                this.ruleEditionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralApplicableRulesBulkOptions {
        
        private BulkNotation notationField;
        
        private string emptyHoldsField;
        
        private string ballastHoldsField;
        
        private double maxCargoDensityField;
        
        private bool maxCargoDensityFieldSpecified;
        
        private bool noMpField;
        
        private bool noMpFieldSpecified;
        
        private double gRABField;
        
        private bool gRABFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BulkNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmptyHolds {
            get {
                return this.emptyHoldsField;
            }
            set {
                this.emptyHoldsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BallastHolds {
            get {
                return this.ballastHoldsField;
            }
            set {
                this.ballastHoldsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxCargoDensity {
            get {
                return this.maxCargoDensityField;
            }
            set {
                this.maxCargoDensityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCargoDensitySpecified {
            get {
                return this.maxCargoDensityFieldSpecified;
            }
            set {
                this.maxCargoDensityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoMp {
            get {
                return this.noMpField;
            }
            set {
                this.noMpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoMpSpecified {
            get {
                return this.noMpFieldSpecified;
            }
            set {
                this.noMpFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GRAB {
            get {
                return this.gRABField;
            }
            set {
                this.gRABField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GRABSpecified {
            get {
                return this.gRABFieldSpecified;
            }
            set {
                this.gRABFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralApplicableRulesContainerOptions {
        
        private bool largeDeckOpeningsField;
        
        private bool largeDeckOpeningsFieldSpecified;
        
        private bool slenderShipField;
        
        private bool slenderShipFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LargeDeckOpenings {
            get {
                return this.largeDeckOpeningsField;
            }
            set {
                this.largeDeckOpeningsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LargeDeckOpeningsSpecified {
            get {
                return this.largeDeckOpeningsFieldSpecified;
            }
            set {
                this.largeDeckOpeningsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SlenderShip {
            get {
                return this.slenderShipField;
            }
            set {
                this.slenderShipField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlenderShipSpecified {
            get {
                return this.slenderShipFieldSpecified;
            }
            set {
                this.slenderShipFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralApplicableRulesTankOptions {
        
        private TankNotation notationField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TankNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralMainDimensions {
        
        private double lbpField;
        
        private bool lbpFieldSpecified;
        
        private double lField;
        
        private bool lFieldSpecified;
        
        private double lllField;
        
        private bool lllFieldSpecified;
        
        private double lllForwardXField;
        
        private bool lllForwardXFieldSpecified;
        
        private double bField;
        
        private bool bFieldSpecified;
        
        private double dField;
        
        private bool dFieldSpecified;
        
        private double dllField;
        
        private bool dllFieldSpecified;
        
        private double tField;
        
        private bool tFieldSpecified;
        
        private double cbField;
        
        private bool cbFieldSpecified;
        
        private double cwbField;
        
        private bool cwbFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lbp {
            get {
                return this.lbpField;
            }
            set {
                this.lbpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LbpSpecified {
            get {
                return this.lbpFieldSpecified;
            }
            set {
                this.lbpFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double L {
            get {
                return this.lField;
            }
            set {
                this.lField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LSpecified {
            get {
                return this.lFieldSpecified;
            }
            set {
                this.lFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lll {
            get {
                return this.lllField;
            }
            set {
                this.lllField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllSpecified {
            get {
                return this.lllFieldSpecified;
            }
            set {
                this.lllFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LllForwardX {
            get {
                return this.lllForwardXField;
            }
            set {
                this.lllForwardXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllForwardXSpecified {
            get {
                return this.lllForwardXFieldSpecified;
            }
            set {
                this.lllForwardXFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BSpecified {
            get {
                return this.bFieldSpecified;
            }
            set {
                this.bFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double D {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSpecified {
            get {
                return this.dFieldSpecified;
            }
            set {
                this.dFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Dll {
            get {
                return this.dllField;
            }
            set {
                this.dllField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DllSpecified {
            get {
                return this.dllFieldSpecified;
            }
            set {
                this.dllFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TSpecified {
            get {
                return this.tFieldSpecified;
            }
            set {
                this.tFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cb {
            get {
                return this.cbField;
            }
            set {
                this.cbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CbSpecified {
            get {
                return this.cbFieldSpecified;
            }
            set {
                this.cbFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cwb {
            get {
                return this.cwbField;
            }
            set {
                this.cwbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CwbSpecified {
            get {
                return this.cwbFieldSpecified;
            }
            set {
                this.cwbFieldSpecified = value;
            }
        }
    }
}
