namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5 {
        
        private HullModelShipDataRV5ApplicableRules applicableRulesField;
        
        private HullModelShipDataRV5MainDimensions mainDimensionsField;
        
        private HullModelShipDataRV5GeneralShipData generalShipDataField;
        
        private MaterialDataShip materialDataField;
        
        /// <remarks/>
        public HullModelShipDataRV5ApplicableRules ApplicableRules {
            get {
                return this.applicableRulesField;
            }
            set {
                this.applicableRulesField = value;
            }
        }
        
        /// <remarks/>
        public HullModelShipDataRV5MainDimensions MainDimensions {
            get {
                return this.mainDimensionsField;
            }
            set {
                this.mainDimensionsField = value;
            }
        }
        
        /// <remarks/>
        public HullModelShipDataRV5GeneralShipData GeneralShipData {
            get {
                return this.generalShipDataField;
            }
            set {
                this.generalShipDataField = value;
            }
        }
        
        /// <remarks/>
        public MaterialDataShip MaterialData {
            get {
                return this.materialDataField;
            }
            set {
                this.materialDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5ApplicableRules {
        
        private object itemField;
        
        private RuleSet ruleSetField;
        
        private int ruleEditionField;

        public HullModelShipDataRV5ApplicableRules() {
            this.ruleSetField = RuleSet.RV5;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ContainerOptions", typeof(HullModelShipDataRV5ApplicableRulesContainerOptions))]
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(HullModelShipDataRV5ApplicableRulesBulkOptions))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(HullModelShipDataRV5ApplicableRulesTankOptions))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(RuleSet.RV5)]
        public RuleSet RuleSet {
            get {
                return this.ruleSetField;
            }
            set {
                this.ruleSetField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5ApplicableRulesBulkOptions {
        
        private BulkNotation notationField;
        
        private string emptyHoldsField;
        
        private string ballastHoldsField;
        
        private double maxCargoDensityField;
        
        private bool maxCargoDensityFieldSpecified;
        
        private bool noMpField;
        
        private bool noMpFieldSpecified;
        
        private double gRABField;
        
        private bool gRABFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BulkNotation Notation {
            get {
                return this.notationField;
            }
            set {
                this.notationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmptyHolds {
            get {
                return this.emptyHoldsField;
            }
            set {
                this.emptyHoldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BallastHolds {
            get {
                return this.ballastHoldsField;
            }
            set {
                this.ballastHoldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxCargoDensity {
            get {
                return this.maxCargoDensityField;
            }
            set {
                this.maxCargoDensityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCargoDensitySpecified {
            get {
                return this.maxCargoDensityFieldSpecified;
            }
            set {
                this.maxCargoDensityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoMp {
            get {
                return this.noMpField;
            }
            set {
                this.noMpField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoMpSpecified {
            get {
                return this.noMpFieldSpecified;
            }
            set {
                this.noMpFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GRAB {
            get {
                return this.gRABField;
            }
            set {
                this.gRABField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5ApplicableRulesContainerOptions {
        
        private bool largeDeckOpeningsField;
        
        private bool largeDeckOpeningsFieldSpecified;
        
        private bool slenderShipField;
        
        private bool slenderShipFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LargeDeckOpenings {
            get {
                return this.largeDeckOpeningsField;
            }
            set {
                this.largeDeckOpeningsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LargeDeckOpeningsSpecified {
            get {
                return this.largeDeckOpeningsFieldSpecified;
            }
            set {
                this.largeDeckOpeningsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SlenderShip {
            get {
                return this.slenderShipField;
            }
            set {
                this.slenderShipField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5ApplicableRulesTankOptions {
        
        private TankNotation notationField;
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5MainDimensions {
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lbp {
            get {
                return this.lbpField;
            }
            set {
                this.lbpField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LSpecified {
            get {
                return this.lFieldSpecified;
            }
            set {
                this.lFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lll {
            get {
                return this.lllField;
            }
            set {
                this.lllField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllSpecified {
            get {
                return this.lllFieldSpecified;
            }
            set {
                this.lllFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LllForwardX {
            get {
                return this.lllForwardXField;
            }
            set {
                this.lllForwardXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllForwardXSpecified {
            get {
                return this.lllForwardXFieldSpecified;
            }
            set {
                this.lllForwardXFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double B {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DllSpecified {
            get {
                return this.dllFieldSpecified;
            }
            set {
                this.dllFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TSpecified {
            get {
                return this.tFieldSpecified;
            }
            set {
                this.tFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cb {
            get {
                return this.cbField;
            }
            set {
                this.cbField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CbSpecified {
            get {
                return this.cbFieldSpecified;
            }
            set {
                this.cbFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cwb {
            get {
                return this.cwbField;
            }
            set {
                this.cwbField = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class HullModelShipDataRV5GeneralShipData {
        
        private double maxServiceSpeedField;
        
        private double minNormBalDraughtField;
        
        private double heavyBalDraughtField;
        
        private double deepestEqWLDamagedField;
        
        private double slammingDraughtEmptyField;
        
        private double slammingDraughtFullField;
        
        private bool deadWeightLT50000Field;
        
        private FreeboardType freeboardTypeField;
        
        private bool bilgKeelField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxServiceSpeed {
            get {
                return this.maxServiceSpeedField;
            }
            set {
                this.maxServiceSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinNormBalDraught {
            get {
                return this.minNormBalDraughtField;
            }
            set {
                this.minNormBalDraughtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraught {
            get {
                return this.heavyBalDraughtField;
            }
            set {
                this.heavyBalDraughtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DeepestEqWLDamaged {
            get {
                return this.deepestEqWLDamagedField;
            }
            set {
                this.deepestEqWLDamagedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtEmpty {
            get {
                return this.slammingDraughtEmptyField;
            }
            set {
                this.slammingDraughtEmptyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtFull {
            get {
                return this.slammingDraughtFullField;
            }
            set {
                this.slammingDraughtFullField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DeadWeightLT50000 {
            get {
                return this.deadWeightLT50000Field;
            }
            set {
                this.deadWeightLT50000Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FreeboardType FreeboardType {
            get {
                return this.freeboardTypeField;
            }
            set {
                this.freeboardTypeField = value;
            }
        }
        
        /// <remarks/>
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
}
