#pragma warning disable 1591

namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FlareAreaType {
        
        private bool mHasLargeFlareField;

        private bool mHasLargeFlareFieldSpecified;

        private double mZDeckFPField;

        private bool mZDeckFPFieldSpecified;

        private double mWaterplaneAreaAtTSCField;

        private bool mWaterplaneAreaAtTSCFieldSpecified;

        private double mWLAreaField;

        private bool mWLAreaFieldSpecified;

        private double mDeckAreaField;

        private bool mDeckAreaFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mHasLargeFlare {
            get {
                return this.mHasLargeFlareField;
            }
            set {
                this.mHasLargeFlareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mHasLargeFlareSpecified {
            get {
                return this.mHasLargeFlareFieldSpecified;
            }
            set {
                this.mHasLargeFlareFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mZDeckFP {
            get {
                return this.mZDeckFPField;
            }
            set {
                this.mZDeckFPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mZDeckFPSpecified {
            get {
                return this.mZDeckFPFieldSpecified;
            }
            set {
                this.mZDeckFPFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mWaterplaneAreaAtTSC {
            get {
                return this.mWaterplaneAreaAtTSCField;
            }
            set {
                this.mWaterplaneAreaAtTSCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mWaterplaneAreaAtTSCSpecified {
            get {
                return this.mWaterplaneAreaAtTSCFieldSpecified;
            }
            set {
                this.mWaterplaneAreaAtTSCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mWLArea {
            get {
                return this.mWLAreaField;
            }
            set {
                this.mWLAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mWLAreaSpecified {
            get {
                return this.mWLAreaFieldSpecified;
            }
            set {
                this.mWLAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mDeckArea {
            get {
                return this.mDeckAreaField;
            }
            set {
                this.mDeckAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mDeckAreaSpecified {
            get {
                return this.mDeckAreaFieldSpecified;
            }
            set {
                this.mDeckAreaFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApplicableRulesRV5Type {
        
        private object itemField;
        
        private ClassNotationType classNotationOptionsField;
        
        private RuleSet ruleSetField;
        
        private int ruleEditionField;

        private IceType iceTypeField;
        
        private bool iceTypeFieldSpecified;

        private bool twoIslandsField;
        
        private bool twoIslandsFieldSpecified;
        
        public ApplicableRulesRV5Type() {
            this.ruleSetField = RuleSet.RV5;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(BulkOptionsType))]
        [System.Xml.Serialization.XmlElementAttribute("ContainerOptions", typeof(ContainerOptionsType))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(TankOptionsType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public ClassNotationType ClassNotationOptions {
            get {
                return this.classNotationOptionsField;
            }
            set {
                this.classNotationOptionsField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RuleEdition {
            get {
                return this.ruleEditionField;
            }
            set {
                this.ruleEditionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public IceType IceType {
            get {
                return this.iceTypeField;
            }
            set {
                this.iceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IceTypeSpecified {
            get {
                return this.iceTypeFieldSpecified;
            }
            set {
                this.iceTypeFieldSpecified = value;
            }
        }
  
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool TwoIslands {
            get {
                return this.twoIslandsField;
            }
            set {
                this.twoIslandsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TwoIslandsSpecified {
            get {
                return this.twoIslandsFieldSpecified;
            }
            set {
                this.twoIslandsFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RV5Type  {
        
        private ApplicableRulesRV5Type applicableRulesField;
        
        private MainDimensionsType mainDimensionsField;
        
        private GeneralShipDataType generalShipDataField;
        
        private MaterialDataDataType materialDataField;

        private IceClassDataType iceClassDataField;

        private FlareAreaType flareAreaField;

        private LargeDeckOpeningsType largeDeckOpeningsField;

        public ApplicableRulesRV5Type ApplicableRules {
            get {
                return this.applicableRulesField;
            }
            set {
                this.applicableRulesField = value;
            }
        }
        
        public MainDimensionsType MainDimensions {
            get {
                return this.mainDimensionsField;
            }
            set {
                this.mainDimensionsField = value;
            }
        }
        
        public GeneralShipDataType GeneralShipData {
            get {
                return this.generalShipDataField;
            }
            set {
                this.generalShipDataField = value;
            }
        }
        
        public MaterialDataDataType MaterialData {
            get {
                return this.materialDataField;
            }
            set {
                this.materialDataField = value;
            }
        }

        public IceClassDataType IceClassData {
            get {
                return this.iceClassDataField;
            }
            set {
                this.iceClassDataField = value;
            }
        }

        public FlareAreaType FlareArea
        {
            get
            {
                return this.flareAreaField;
            }
            set
            {
                this.flareAreaField = value;
            }
        }

        public LargeDeckOpeningsType LargeDeckOpenings {
            get {
                return this.largeDeckOpeningsField;
            }
            set {
                this.largeDeckOpeningsField = value;
            }
        }

    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IceClassDataType {
        
        private decimal shipLengthLiField;

        private bool shipLengthLiFieldSpecified;

        private decimal shipBreadthBuiField;
        
        private bool shipBreadthBuiFieldSpecified;
        
        private decimal foreFootAftPosField;

        private bool foreFootAftPosFieldSpecified;

        private decimal upperBowRegionAftStartField;
        
        private bool upperBowRegionAftStartFieldSpecified;
        
        private decimal doubleBottomHeightField;
        
        private bool doubleBottomHeightFieldSpecified;

        private double iceDisplacementUpperWlField;

        private bool iceDisplacementUpperWlFieldSpecified;

        private double iceDisplacementLowerWlField;

        private bool iceDisplacementLowerWlFieldSpecified;

        private decimal uiwlAftField;

        private bool uiwlAftFieldSpecified;

        private decimal uiwlAftZField;

        private bool uiwlAftZFieldSpecified;

        private decimal liwlAftField;

        private bool liwlAftFieldSpecified;

        private decimal liwlAftZField;
        
        private bool liwlAftZFieldSpecified;
        
        private decimal uiwlMidField;
        
        private bool uiwlMidFieldSpecified;
        
        private decimal uiwlMidZField;

        private bool uiwlMidZFieldSpecified;

        private decimal liwlMidField;
        
        private bool liwlMidFieldSpecified;
        
        private decimal liwlMidZField;

        private bool liwlMidZFieldSpecified;

        private decimal uiwlFwdField;
        
        private bool uiwlFwdFieldSpecified;
        
        private decimal uiwlFwdZField;

        private bool uiwlFwdZFieldSpecified;

        private decimal liwlFwdField;
        
        private bool liwlFwdFieldSpecified;
        
        private decimal liwlFwdZField;

        private bool liwlFwdZFieldSpecified;

        private decimal minAllowedForwardDraftField;

        private bool minAllowedForwardDraftFieldSpecified;

        private bool isIceBreakerField;
        
        private bool isIceBreakerFieldSpecified;
        
        private bool isIntendedForAsternOperationField;
        
        private bool isIntendedForAsternOperationFieldSpecified;

        private bool isPoddedPropulsionField;
        
        private bool isPoddedPropulsionFieldSpecified;
        
        private bool hasEffectiveProtectionField;

        private bool hasEffectiveProtectionFieldSpecified;

        private decimal abrasionIncrementField;

        private bool abrasionIncrementFieldSpecified;

        private bool bowIsDesignedForIceField;
        
        private bool bowIsDesignedForIceFieldSpecified;
        
        private decimal uiwlParallelAftXField;
        
        private bool uiwlParallelAftXFieldSpecified;
        
        private decimal uiwlParallelFwdXField;
        
        private bool uiwlParallelFwdXFieldSpecified;
        
        private decimal liwlParallelAftXField;

        private bool liwlParallelAftXFieldSpecified;

        private decimal liwlParallelFwdXField;
        
        private bool liwlParallelFwdXFieldSpecified;
        
        private double waterLineAngleAtB4Field;

        private bool waterLineAngleAtB4FieldSpecified;

        private double waterLineAngleAtB4LowerWlField;
        
        private bool waterLineAngleAtB4LowerWlFieldSpecified;
        
        private double stemRakeAtClField;
        
        private bool stemRakeAtClFieldSpecified;
        
        private double stemRakeAtClLowerWlField;

        private bool stemRakeAtClLowerWlFieldSpecified;

        private double stemRakeAtB4Field;
        
        private bool stemRakeAtB4FieldSpecified;
        
        private double stemRakeAtB4LowerWlField;
        
        private bool stemRakeAtB4LowerWlFieldSpecified;
        
        private double upperIceWlBowAreaField;

        private bool upperIceWlBowAreaFieldSpecified;

        private double lowerIceWlBowAreaField;
        
        private bool lowerIceWlBowAreaFieldSpecified;
        
        private int numberOfPropellersField;
        
        private bool numberOfPropellersFieldSpecified;
        
        private decimal propellerDiameterField;

        private bool propellerDiameterFieldSpecified;

        private double actMachineryPowerField;

        private bool actMachineryPowerFieldSpecified;

        private PropellerType icePropellerTypeField;
        
        private bool icePropellerTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ShipLengthLi {
            get {
                return this.shipLengthLiField;
            }
            set {
                this.shipLengthLiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShipLengthLiSpecified {
            get {
                return this.shipLengthLiFieldSpecified;
            }
            set {
                this.shipLengthLiFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ShipBreadthBui {
            get {
                return this.shipBreadthBuiField;
            }
            set {
                this.shipBreadthBuiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShipBreadthBuiSpecified {
            get {
                return this.shipBreadthBuiFieldSpecified;
            }
            set {
                this.shipBreadthBuiFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ForeFootAftPos {
            get {
                return this.foreFootAftPosField;
            }
            set {
                this.foreFootAftPosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForeFootAftPosSpecified {
            get {
                return this.foreFootAftPosFieldSpecified;
            }
            set {
                this.foreFootAftPosFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UpperBowRegionAftStart {
            get {
                return this.upperBowRegionAftStartField;
            }
            set {
                this.upperBowRegionAftStartField = value;
            }

        }

        [System.Xml.Serialization.XmlIgnoreAttribute()] 
        public bool UpperBowRegionAftStartSpecified {
            get {
                return this.upperBowRegionAftStartFieldSpecified;
            }
            set {
                this.upperBowRegionAftStartFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DoubleBottomHeight {
            get {
                return this.doubleBottomHeightField;
            }
            set {
                this.doubleBottomHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DoubleBottomHeightSpecified {
            get {
                return this.doubleBottomHeightFieldSpecified;
            }
            set {
                this.doubleBottomHeightFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IceDisplacementUpperWl {
            get {
                return this.iceDisplacementUpperWlField;
            }
            set {
                this.iceDisplacementUpperWlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IceDisplacementUpperWlSpecified {
            get {
                return this.iceDisplacementUpperWlFieldSpecified;
            }
            set {
                this.iceDisplacementUpperWlFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IceDisplacementLowerWl {
            get {
                return this.iceDisplacementLowerWlField;
            }
            set {
                this.iceDisplacementLowerWlField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IceDisplacementLowerWlSpecified {
            get {
                return this.iceDisplacementLowerWlFieldSpecified;
            }
            set {
                this.iceDisplacementLowerWlFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlAft {
            get {
                return this.uiwlAftField;
            }
            set {
                this.uiwlAftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlAftSpecified {
            get {
                return this.uiwlAftFieldSpecified;
            }
            set {
                this.uiwlAftFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlAftZ {
            get {
                return this.uiwlAftZField;
            }
            set {
                this.uiwlAftZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlAftZSpecified {
            get {
                return this.uiwlAftZFieldSpecified;
            }
            set {
                this.uiwlAftZFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlAft {
            get {
                return this.liwlAftField;
            }
            set {
                this.liwlAftField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlAftSpecified {
            get {
                return this.liwlAftFieldSpecified;
            }
            set {
                this.liwlAftFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlAftZ {
            get {
                return this.liwlAftZField;
            }
            set {
                this.liwlAftZField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlAftZSpecified {
            get {
                return this.liwlAftZFieldSpecified;
            }
            set {
                this.liwlAftZFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlMid {
            get {
                return this.uiwlMidField;
            }
            set {
                this.uiwlMidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlMidSpecified {
            get {
                return this.uiwlMidFieldSpecified;
            }
            set {
                this.uiwlMidFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlMidZ {
            get {
                return this.uiwlMidZField;
            }
            set {
                this.uiwlMidZField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlMidZSpecified {
            get {
                return this.uiwlMidZFieldSpecified;
            }
            set {
                this.uiwlMidZFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlMid {
            get {
                return this.liwlMidField;
            }
            set {
                this.liwlMidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlMidSpecified {
            get {
                return this.liwlMidFieldSpecified;
            }
            set {
                this.liwlMidFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlMidZ {
            get {
                return this.liwlMidZField;
            }
            set {
                this.liwlMidZField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlMidZSpecified {
            get {
                return this.liwlMidZFieldSpecified;
            }
            set {
                this.liwlMidZFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlFwd {
            get {
                return this.uiwlFwdField;
            }
            set {
                this.uiwlFwdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlFwdSpecified {
            get {
                return this.uiwlFwdFieldSpecified;
            }
            set {
                this.uiwlFwdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlFwdZ {
            get {
                return this.uiwlFwdZField;
            }
            set {
                this.uiwlFwdZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlFwdZSpecified {
            get {
                return this.uiwlFwdZFieldSpecified;
            }
            set {
                this.uiwlFwdZFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlFwd {
            get {
                return this.liwlFwdField;
            }
            set {
                this.liwlFwdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlFwdSpecified {
            get {
                return this.liwlFwdFieldSpecified;
            }
            set {
                this.liwlFwdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlFwdZ {
            get {
                return this.liwlFwdZField;
            }
            set {
                this.liwlFwdZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlFwdZSpecified {
            get {
                return this.liwlFwdZFieldSpecified;
            }
            set {
                this.liwlFwdZFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MinAllowedForwardDraft {
            get {
                return this.minAllowedForwardDraftField;
            }
            set {
                this.minAllowedForwardDraftField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinAllowedForwardDraftSpecified {
            get {
                return this.minAllowedForwardDraftFieldSpecified;
            }
            set {
                this.minAllowedForwardDraftFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsIceBreaker {
            get {
                return this.isIceBreakerField;
            }
            set {
                this.isIceBreakerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsIceBreakerSpecified {
            get {
                return this.isIceBreakerFieldSpecified;
            }
            set {
                this.isIceBreakerFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsIntendedForAsternOperation {
            get {
                return this.isIntendedForAsternOperationField;
            }
            set {
                this.isIntendedForAsternOperationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsIntendedForAsternOperationSpecified {
            get {
                return this.isIntendedForAsternOperationFieldSpecified;
            }
            set {
                this.isIntendedForAsternOperationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsPoddedPropulsion {
            get {
                return this.isPoddedPropulsionField;
            }
            set {
                this.isPoddedPropulsionField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPoddedPropulsionSpecified {
            get {
                return this.isPoddedPropulsionFieldSpecified;
            }
            set {
                this.isPoddedPropulsionFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool HasEffectiveProtection {
            get {
                return this.hasEffectiveProtectionField;
            }
            set {
                this.hasEffectiveProtectionField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasEffectiveProtectionSpecified {
            get {
                return this.hasEffectiveProtectionFieldSpecified;
            }
            set {
                this.hasEffectiveProtectionFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal AbrasionIncrement {
            get {
                return this.abrasionIncrementField;
            }
            set {
                this.abrasionIncrementField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AbrasionIncrementSpecified {
            get {
                return this.abrasionIncrementFieldSpecified;
            }
            set {
                this.abrasionIncrementFieldSpecified = value;
            }

        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BowIsDesignedForIce {
            get {
                return this.bowIsDesignedForIceField;
            }
            set {
                this.bowIsDesignedForIceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BowIsDesignedForIceSpecified {
            get {
                return this.bowIsDesignedForIceFieldSpecified;
            }
            set {
                this.bowIsDesignedForIceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlParallelAftX {
            get {
                return this.uiwlParallelAftXField;
            }
            set {
                this.uiwlParallelAftXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlParallelAftXSpecified {
            get {
                return this.uiwlParallelAftXFieldSpecified;
            }
            set {
                this.uiwlParallelAftXFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal UiwlParallelFwdX {
            get {
                return this.uiwlParallelFwdXField;
            }
            set {
                this.uiwlParallelFwdXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UiwlParallelFwdXSpecified {
            get {
                return this.uiwlParallelFwdXFieldSpecified;
            }
            set {
                this.uiwlParallelFwdXFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlParallelAftX {
            get {
                return this.liwlParallelAftXField;
            }
            set {
                this.liwlParallelAftXField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlParallelAftXSpecified {
            get {
                return this.liwlParallelAftXFieldSpecified;
            }
            set {
                this.liwlParallelAftXFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal LiwlParallelFwdX {
            get {
                return this.liwlParallelFwdXField;
            }
            set {
                this.liwlParallelFwdXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiwlParallelFwdXSpecified {
            get {
                return this.liwlParallelFwdXFieldSpecified;
            }
            set {
                this.liwlParallelFwdXFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLineAngleAtB4 {
            get {
                return this.waterLineAngleAtB4Field;
            }
            set {
                this.waterLineAngleAtB4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterLineAngleAtB4Specified {
            get {
                return this.waterLineAngleAtB4FieldSpecified;
            }
            set {
                this.waterLineAngleAtB4FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WaterLineAngleAtB4LowerWl {
            get {
                return this.waterLineAngleAtB4LowerWlField;
            }
            set {
                this.waterLineAngleAtB4LowerWlField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaterLineAngleAtB4LowerWlSpecified {
            get {
                return this.waterLineAngleAtB4LowerWlFieldSpecified;
            }
            set {
                this.waterLineAngleAtB4LowerWlFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StemRakeAtCl {
            get {
                return this.stemRakeAtClField;
            }
            set {
                this.stemRakeAtClField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StemRakeAtClSpecified {
            get {
                return this.stemRakeAtClFieldSpecified;
            }
            set {
                this.stemRakeAtClFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StemRakeAtClLowerWl {
            get {
                return this.stemRakeAtClLowerWlField;
            }
            set {
                this.stemRakeAtClLowerWlField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StemRakeAtClLowerWlSpecified {
            get {
                return this.stemRakeAtClLowerWlFieldSpecified;
            }
            set {
                this.stemRakeAtClLowerWlFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StemRakeAtB4 {
            get {
                return this.stemRakeAtB4Field;
            }
            set {
                this.stemRakeAtB4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StemRakeAtB4Specified {
            get {
                return this.stemRakeAtB4FieldSpecified;
            }
            set {
                this.stemRakeAtB4FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StemRakeAtB4LowerWl {
            get {
                return this.stemRakeAtB4LowerWlField;
            }
            set {
                this.stemRakeAtB4LowerWlField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StemRakeAtB4LowerWlSpecified {
            get {
                return this.stemRakeAtB4LowerWlFieldSpecified;
            }
            set {
                this.stemRakeAtB4LowerWlFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double UpperIceWlBowArea {
            get {
                return this.upperIceWlBowAreaField;
            }
            set {
                this.upperIceWlBowAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UpperIceWlBowAreaSpecified {
            get {
                return this.upperIceWlBowAreaFieldSpecified;
            }
            set {
                this.upperIceWlBowAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LowerIceWlBowArea {
            get {
                return this.lowerIceWlBowAreaField;
            }
            set {
                this.lowerIceWlBowAreaField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LowerIceWlBowAreaSpecified {
            get {
                return this.lowerIceWlBowAreaFieldSpecified;
            }
            set {
                this.lowerIceWlBowAreaFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfPropellers {
            get {
                return this.numberOfPropellersField;
            }
            set {
                this.numberOfPropellersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfPropellersSpecified {
            get {
                return this.numberOfPropellersFieldSpecified;
            }
            set {
                this.numberOfPropellersFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PropellerDiameter {
            get {
                return this.propellerDiameterField;
            }
            set {
                this.propellerDiameterField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PropellerDiameterSpecified {
            get {
                return this.propellerDiameterFieldSpecified;
            }
            set {
                this.propellerDiameterFieldSpecified = value;
            }

        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ActMachineryPower {
            get {
                return this.actMachineryPowerField;
            }
            set {
                this.actMachineryPowerField = value;
            }

        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActMachineryPowerSpecified {
            get {
                return this.actMachineryPowerFieldSpecified;
            }
            set {
                this.actMachineryPowerFieldSpecified = value;
            }

        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PropellerType IcePropellerType {
            get {
                return this.icePropellerTypeField;
            }
            set {
                this.icePropellerTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IcePropellerTypeSpecified {
            get {
                return this.icePropellerTypeFieldSpecified;
            }
            set {
                this.icePropellerTypeFieldSpecified = value;
            }
        }
        
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ApplicableRulesCSR-HType")]
    public partial class ApplicableRulesCSRHType {
        
        private object itemField;
        
        private ClassNotationType classNotationOptionsField;
        
        private RuleSet ruleSetField;
        
        private int ruleEditionField;

        private IceType iceTypeField;
        
        private bool iceTypeFieldSpecified;
        
        public ApplicableRulesCSRHType() {
            this.ruleSetField = RuleSet.CSRHarmonized;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BulkOptions", typeof(BulkOptionsType))]
        [System.Xml.Serialization.XmlElementAttribute("TankOptions", typeof(TankOptionsType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public ClassNotationType ClassNotationOptions {
            get {
                return this.classNotationOptionsField;
            }
            set {
                this.classNotationOptionsField = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public IceType IceType {
            get {
                return this.iceTypeField;
            }
            set {
                this.iceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IceTypeSpecified {
            get {
                return this.iceTypeFieldSpecified;
            }
            set {
                this.iceTypeFieldSpecified = value;
            }
        }

    }
}

#pragma warning restore 1591
