using GALDALOR.Nauticus.Hull.CsisModel;
namespace GALDALOR.Nauticus.Hull.ExportImportHMX
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class ContainerOptionsType
    {
        private bool largeDeckOpeningsTypeField;

        private bool largeDeckOpeningsTypeFieldSpecified;

        private bool slenderShipField;

        private bool slenderShipFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LargeDeckOpeningsType
        {
            get
            {
                return this.largeDeckOpeningsTypeField;
            }

            set
            {
                this.largeDeckOpeningsTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LargeDeckOpeningsTypeSpecified
        {
            get
            {
                return this.largeDeckOpeningsTypeFieldSpecified;
            }

            set
            {
                this.largeDeckOpeningsTypeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SlenderShip
        {
            get
            {
                return this.slenderShipField;
            }

            set
            {
                this.slenderShipField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlenderShipSpecified
        {
            get
            {
                return this.slenderShipFieldSpecified;
            }

            set
            {
                this.slenderShipFieldSpecified = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class TankOptionsType
    {
        private TankNotation notationField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TankNotation Notation
        {
            get
            {
                return this.notationField;
            }

            set
            {
                this.notationField = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class ClassNotationType
    {
        private double gammaWH_VField;

        private bool gammaWH_VFieldSpecified;

        private double gammaWH_AlphaField;

        private bool gammaWH_AlphaFieldSpecified;

        private bool useGammaDUField;

        private bool useGammaDUFieldSpecified;

        private double gammaDUField;

        private bool gammaDUFieldSpecified;

        private RestrictedServiceTypes serviceCodeField;

        private bool serviceCodeFieldSpecified;

        private bool enhServiceProgramField;

        private bool enhServiceProgramFieldSpecified;

        private bool specialOperationsApplicableField;

        private bool specialOperationsApplicableFieldSpecified;

        private bool allowIGCLoadsField;

        private bool allowIGCLoadsFieldSpecified;

        private bool hMONGField;

        private bool hMONGFieldSpecified;

        private bool wIVField;

        private bool wIVFieldSpecified;

        private bool longCentreCargoHoldField;

        private bool longCentreCargoHoldFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GammaWH_V
        {
            get
            {
                return this.gammaWH_VField;
            }

            set
            {
                this.gammaWH_VField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GammaWH_VSpecified
        {
            get
            {
                return this.gammaWH_VFieldSpecified;
            }

            set
            {
                this.gammaWH_VFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GammaWH_Alpha
        {
            get
            {
                return this.gammaWH_AlphaField;
            }

            set
            {
                this.gammaWH_AlphaField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GammaWH_AlphaSpecified
        {
            get
            {
                return this.gammaWH_AlphaFieldSpecified;
            }

            set
            {
                this.gammaWH_AlphaFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UseGammaDU
        {
            get
            {
                return this.useGammaDUField;
            }

            set
            {
                this.useGammaDUField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseGammaDUSpecified
        {
            get
            {
                return this.useGammaDUFieldSpecified;
            }

            set
            {
                this.useGammaDUFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GammaDU
        {
            get
            {
                return this.gammaDUField;
            }

            set
            {
                this.gammaDUField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GammaDUSpecified
        {
            get
            {
                return this.gammaDUFieldSpecified;
            }

            set
            {
                this.gammaDUFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RestrictedServiceTypes ServiceCode
        {
            get
            {
                return this.serviceCodeField;
            }

            set
            {
                this.serviceCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServiceCodeSpecified
        {
            get
            {
                return this.serviceCodeFieldSpecified;
            }

            set
            {
                this.serviceCodeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnhServiceProgram
        {
            get
            {
                return this.enhServiceProgramField;
            }

            set
            {
                this.enhServiceProgramField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnhServiceProgramSpecified
        {
            get
            {
                return this.enhServiceProgramFieldSpecified;
            }

            set
            {
                this.enhServiceProgramFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SpecialOperationsApplicable
        {
            get
            {
                return this.specialOperationsApplicableField;
            }

            set
            {
                this.specialOperationsApplicableField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpecialOperationsApplicableSpecified
        {
            get
            {
                return this.specialOperationsApplicableFieldSpecified;
            }

            set
            {
                this.specialOperationsApplicableFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AllowIGCLoads
        {
            get
            {
                return this.allowIGCLoadsField;
            }

            set
            {
                this.allowIGCLoadsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowIGCLoadsSpecified
        {
            get
            {
                return this.allowIGCLoadsFieldSpecified;
            }

            set
            {
                this.allowIGCLoadsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool HMONG
        {
            get
            {
                return this.hMONGField;
            }

            set
            {
                this.hMONGField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HMONGSpecified
        {
            get
            {
                return this.hMONGFieldSpecified;
            }

            set
            {
                this.hMONGFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool WIV
        {
            get
            {
                return this.wIVField;
            }

            set
            {
                this.wIVField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WIVSpecified
        {
            get
            {
                return this.wIVFieldSpecified;
            }

            set
            {
                this.wIVFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LongCentreCargoHold
        {
            get
            {
                return this.longCentreCargoHoldField;
            }

            set
            {
                this.longCentreCargoHoldField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LongCentreCargoHoldSpecified
        {
            get
            {
                return this.longCentreCargoHoldFieldSpecified;
            }

            set
            {
                this.longCentreCargoHoldFieldSpecified = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class MELVENIXType
    {
        private ApplicableRulesMELVENIXType applicableRulesField;

        private MainDimensionsType mainDimensionsField;

        private GeneralShipDataType generalShipDataTypeField;

        private MaterialDataDataType materialDataField;

        public ApplicableRulesMELVENIXType ApplicableRules
        {
            get
            {
                return this.applicableRulesField;
            }

            set
            {
                this.applicableRulesField = value;
            }
        }

        public MainDimensionsType MainDimensions
        {
            get
            {
                return this.mainDimensionsField;
            }

            set
            {
                this.mainDimensionsField = value;
            }
        }

        public GeneralShipDataType GeneralShipDataType
        {
            get
            {
                return this.generalShipDataTypeField;
            }

            set
            {
                this.generalShipDataTypeField = value;
            }
        }

        public MaterialDataDataType MaterialData
        {
            get
            {
                return this.materialDataField;
            }

            set
            {
                this.materialDataField = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class MainDimensionsType
    {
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
        public double Lbp
        {
            get
            {
                return this.lbpField;
            }

            set
            {
                this.lbpField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LbpSpecified
        {
            get
            {
                return this.lbpFieldSpecified;
            }

            set
            {
                this.lbpFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double L
        {
            get
            {
                return this.lField;
            }

            set
            {
                this.lField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LSpecified
        {
            get
            {
                return this.lFieldSpecified;
            }

            set
            {
                this.lFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lll
        {
            get
            {
                return this.lllField;
            }

            set
            {
                this.lllField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllSpecified
        {
            get
            {
                return this.lllFieldSpecified;
            }

            set
            {
                this.lllFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LllForwardX
        {
            get
            {
                return this.lllForwardXField;
            }

            set
            {
                this.lllForwardXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LllForwardXSpecified
        {
            get
            {
                return this.lllForwardXFieldSpecified;
            }

            set
            {
                this.lllForwardXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double B
        {
            get
            {
                return this.bField;
            }

            set
            {
                this.bField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BSpecified
        {
            get
            {
                return this.bFieldSpecified;
            }

            set
            {
                this.bFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double D
        {
            get
            {
                return this.dField;
            }

            set
            {
                this.dField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSpecified
        {
            get
            {
                return this.dFieldSpecified;
            }

            set
            {
                this.dFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Dll
        {
            get
            {
                return this.dllField;
            }

            set
            {
                this.dllField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DllSpecified
        {
            get
            {
                return this.dllFieldSpecified;
            }

            set
            {
                this.dllFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T
        {
            get
            {
                return this.tField;
            }

            set
            {
                this.tField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TSpecified
        {
            get
            {
                return this.tFieldSpecified;
            }

            set
            {
                this.tFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cb
        {
            get
            {
                return this.cbField;
            }

            set
            {
                this.cbField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CbSpecified
        {
            get
            {
                return this.cbFieldSpecified;
            }

            set
            {
                this.cbFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Cwb
        {
            get
            {
                return this.cwbField;
            }

            set
            {
                this.cwbField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CwbSpecified
        {
            get
            {
                return this.cwbFieldSpecified;
            }

            set
            {
                this.cwbFieldSpecified = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class GeneralShipDataType
    {
        private double maxServiceSpeedField;

        private double minNormBalDraughtField;

        private double heavyBalDraughtField;

        private double deepestEqWLDamagedField;

        private double slammingDraughtEmptyField;

        private double slammingDraughtFullField;

        private bool deadWeightLT50000Field;

        private FreeboardType freeboardTypeField;

        private bool bilgKeelField;

        private double minDraughtAPField;

        private bool minDraughtAPFieldSpecified;

        private double minDraughtFPField;

        private bool minDraughtFPFieldSpecified;

        private double normBalDraughtAPField;

        private bool normBalDraughtAPFieldSpecified;

        private double normBalDraughtFPField;

        private bool normBalDraughtFPFieldSpecified;

        private double heavyBalDraughtAPField;

        private bool heavyBalDraughtAPFieldSpecified;

        private double heavyBalDraughtFPField;

        private bool heavyBalDraughtFPFieldSpecified;

        private double tdField;

        private bool tdFieldSpecified;

        private double t_FfField;

        private bool t_FfFieldSpecified;

        private double t_FeField;

        private bool t_FeFieldSpecified;

        private bool rollDampingField;

        private bool rollDampingFieldSpecified;

        private int numDecksAbove07DField;

        private bool numDecksAbove07DFieldSpecified;

        private bool bulkCargoLessThan1p78Field;

        private bool bulkCargoLessThan1p78FieldSpecified;

        private double zBulkheadDeckField;

        private bool zBulkheadDeckFieldSpecified;

        private double cafField;

        private bool cafFieldSpecified;

        private double zDeckAtFPField;

        private bool zDeckAtFPFieldSpecified;

        private double awpFwdField;

        private bool awpFwdFieldSpecified;

        private double adkFwdField;

        private bool adkFwdFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxServiceSpeed
        {
            get
            {
                return this.maxServiceSpeedField;
            }

            set
            {
                this.maxServiceSpeedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinNormBalDraught
        {
            get
            {
                return this.minNormBalDraughtField;
            }

            set
            {
                this.minNormBalDraughtField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraught
        {
            get
            {
                return this.heavyBalDraughtField;
            }

            set
            {
                this.heavyBalDraughtField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DeepestEqWLDamaged
        {
            get
            {
                return this.deepestEqWLDamagedField;
            }

            set
            {
                this.deepestEqWLDamagedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtEmpty
        {
            get
            {
                return this.slammingDraughtEmptyField;
            }

            set
            {
                this.slammingDraughtEmptyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SlammingDraughtFull
        {
            get
            {
                return this.slammingDraughtFullField;
            }

            set
            {
                this.slammingDraughtFullField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool DeadWeightLT50000
        {
            get
            {
                return this.deadWeightLT50000Field;
            }

            set
            {
                this.deadWeightLT50000Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FreeboardType FreeboardType
        {
            get
            {
                return this.freeboardTypeField;
            }

            set
            {
                this.freeboardTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BilgKeel
        {
            get
            {
                return this.bilgKeelField;
            }

            set
            {
                this.bilgKeelField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinDraughtAP
        {
            get
            {
                return this.minDraughtAPField;
            }

            set
            {
                this.minDraughtAPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinDraughtAPSpecified
        {
            get
            {
                return this.minDraughtAPFieldSpecified;
            }

            set
            {
                this.minDraughtAPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinDraughtFP
        {
            get
            {
                return this.minDraughtFPField;
            }

            set
            {
                this.minDraughtFPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinDraughtFPSpecified
        {
            get
            {
                return this.minDraughtFPFieldSpecified;
            }

            set
            {
                this.minDraughtFPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormBalDraughtAP
        {
            get
            {
                return this.normBalDraughtAPField;
            }

            set
            {
                this.normBalDraughtAPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormBalDraughtAPSpecified
        {
            get
            {
                return this.normBalDraughtAPFieldSpecified;
            }

            set
            {
                this.normBalDraughtAPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormBalDraughtFP
        {
            get
            {
                return this.normBalDraughtFPField;
            }

            set
            {
                this.normBalDraughtFPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormBalDraughtFPSpecified
        {
            get
            {
                return this.normBalDraughtFPFieldSpecified;
            }

            set
            {
                this.normBalDraughtFPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraughtAP
        {
            get
            {
                return this.heavyBalDraughtAPField;
            }

            set
            {
                this.heavyBalDraughtAPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeavyBalDraughtAPSpecified
        {
            get
            {
                return this.heavyBalDraughtAPFieldSpecified;
            }

            set
            {
                this.heavyBalDraughtAPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraughtFP
        {
            get
            {
                return this.heavyBalDraughtFPField;
            }

            set
            {
                this.heavyBalDraughtFPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeavyBalDraughtFPSpecified
        {
            get
            {
                return this.heavyBalDraughtFPFieldSpecified;
            }

            set
            {
                this.heavyBalDraughtFPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Td
        {
            get
            {
                return this.tdField;
            }

            set
            {
                this.tdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TdSpecified
        {
            get
            {
                return this.tdFieldSpecified;
            }

            set
            {
                this.tdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T_Ff
        {
            get
            {
                return this.t_FfField;
            }

            set
            {
                this.t_FfField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool T_FfSpecified
        {
            get
            {
                return this.t_FfFieldSpecified;
            }

            set
            {
                this.t_FfFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T_Fe
        {
            get
            {
                return this.t_FeField;
            }

            set
            {
                this.t_FeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool T_FeSpecified
        {
            get
            {
                return this.t_FeFieldSpecified;
            }

            set
            {
                this.t_FeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RollDamping
        {
            get
            {
                return this.rollDampingField;
            }

            set
            {
                this.rollDampingField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RollDampingSpecified
        {
            get
            {
                return this.rollDampingFieldSpecified;
            }

            set
            {
                this.rollDampingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumDecksAbove07D
        {
            get
            {
                return this.numDecksAbove07DField;
            }

            set
            {
                this.numDecksAbove07DField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumDecksAbove07DSpecified
        {
            get
            {
                return this.numDecksAbove07DFieldSpecified;
            }

            set
            {
                this.numDecksAbove07DFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BulkCargoLessThan1p78
        {
            get
            {
                return this.bulkCargoLessThan1p78Field;
            }

            set
            {
                this.bulkCargoLessThan1p78Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BulkCargoLessThan1p78Specified
        {
            get
            {
                return this.bulkCargoLessThan1p78FieldSpecified;
            }

            set
            {
                this.bulkCargoLessThan1p78FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZBulkheadDeck
        {
            get
            {
                return this.zBulkheadDeckField;
            }

            set
            {
                this.zBulkheadDeckField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZBulkheadDeckSpecified
        {
            get
            {
                return this.zBulkheadDeckFieldSpecified;
            }

            set
            {
                this.zBulkheadDeckFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Caf
        {
            get
            {
                return this.cafField;
            }

            set
            {
                this.cafField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CafSpecified
        {
            get
            {
                return this.cafFieldSpecified;
            }

            set
            {
                this.cafFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double zDeckAtFP
        {
            get
            {
                return this.zDeckAtFPField;
            }

            set
            {
                this.zDeckAtFPField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool zDeckAtFPSpecified
        {
            get
            {
                return this.zDeckAtFPFieldSpecified;
            }

            set
            {
                this.zDeckAtFPFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AwpFwd
        {
            get
            {
                return this.awpFwdField;
            }

            set
            {
                this.awpFwdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AwpFwdSpecified
        {
            get
            {
                return this.awpFwdFieldSpecified;
            }

            set
            {
                this.awpFwdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AdkFwd
        {
            get
            {
                return this.adkFwdField;
            }

            set
            {
                this.adkFwdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdkFwdSpecified
        {
            get
            {
                return this.adkFwdFieldSpecified;
            }

            set
            {
                this.adkFwdFieldSpecified = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class MaterialDataDataType
    {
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
        public double E
        {
            get
            {
                return this.eField;
            }

            set
            {
                this.eField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ESpecified
        {
            get
            {
                return this.eFieldSpecified;
            }

            set
            {
                this.eFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFBott
        {
            get
            {
                return this.sigmaFBottField;
            }

            set
            {
                this.sigmaFBottField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFBottSpecified
        {
            get
            {
                return this.sigmaFBottFieldSpecified;
            }

            set
            {
                this.sigmaFBottFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFDeck
        {
            get
            {
                return this.sigmaFDeckField;
            }

            set
            {
                this.sigmaFDeckField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFDeckSpecified
        {
            get
            {
                return this.sigmaFDeckFieldSpecified;
            }

            set
            {
                this.sigmaFDeckFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double SigmaFMid
        {
            get
            {
                return this.sigmaFMidField;
            }

            set
            {
                this.sigmaFMidField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SigmaFMidSpecified
        {
            get
            {
                return this.sigmaFMidFieldSpecified;
            }

            set
            {
                this.sigmaFMidFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HSSteelBottom
        {
            get
            {
                return this.hSSteelBottomField;
            }

            set
            {
                this.hSSteelBottomField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HSSteelBottomSpecified
        {
            get
            {
                return this.hSSteelBottomFieldSpecified;
            }

            set
            {
                this.hSSteelBottomFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HSSteelDeck
        {
            get
            {
                return this.hSSteelDeckField;
            }

            set
            {
                this.hSSteelDeckField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HSSteelDeckSpecified
        {
            get
            {
                return this.hSSteelDeckFieldSpecified;
            }

            set
            {
                this.hSSteelDeckFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LimHS_From
        {
            get
            {
                return this.limHS_FromField;
            }

            set
            {
                this.limHS_FromField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LimHS_To
        {
            get
            {
                return this.limHS_ToField;
            }

            set
            {
                this.limHS_ToField = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public class LargeDeckOpeningsType
    {
        private bool mLargeDeckOpeningsField;

        private bool mLargeDeckOpeningsFieldSpecified;

        private double mDistanceAPfwdERBhdField;

        private bool mDistanceAPfwdERBhdFieldSpecified;

        private double mMaxStaticTorsionalMomentField;

        private bool mMaxStaticTorsionalMomentFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mLargeDeckOpenings
        {
            get
            {
                return this.mLargeDeckOpeningsField;
            }

            set
            {
                this.mLargeDeckOpeningsField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mLargeDeckOpeningsSpecified
        {
            get
            {
                return this.mLargeDeckOpeningsFieldSpecified;
            }

            set
            {
                this.mLargeDeckOpeningsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mDistanceAPfwdERBhd
        {
            get
            {
                return this.mDistanceAPfwdERBhdField;
            }

            set
            {
                this.mDistanceAPfwdERBhdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mDistanceAPfwdERBhdSpecified
        {
            get
            {
                return this.mDistanceAPfwdERBhdFieldSpecified;
            }

            set
            {
                this.mDistanceAPfwdERBhdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mMaxStaticTorsionalMoment
        {
            get
            {
                return this.mMaxStaticTorsionalMomentField;
            }

            set
            {
                this.mMaxStaticTorsionalMomentField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mMaxStaticTorsionalMomentSpecified
        {
            get
            {
                return this.mMaxStaticTorsionalMomentFieldSpecified;
            }

            set
            {
                this.mMaxStaticTorsionalMomentFieldSpecified = value;
            }
        }
    }
}
