namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipDataGeneralGeneralShipData {
        
        private double maxServiceSpeedField;
        
        private bool maxServiceSpeedFieldSpecified;
        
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
        
        private double deepestEqWLDamagedField;
        
        private bool deepestEqWLDamagedFieldSpecified;
        
        private bool deadWeightLT50000Field;
        
        private bool deadWeightLT50000FieldSpecified;
        
        private FreeboardType freeboardTypeField;
        
        private bool freeboardTypeFieldSpecified;
        
        private bool bilgKeelField;
        
        private bool bilgKeelFieldSpecified;
        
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxServiceSpeedSpecified {
            get {
                return this.maxServiceSpeedFieldSpecified;
            }
            set {
                this.maxServiceSpeedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinDraughtAP {
            get {
                return this.minDraughtAPField;
            }
            set {
                this.minDraughtAPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinDraughtAPSpecified {
            get {
                return this.minDraughtAPFieldSpecified;
            }
            set {
                this.minDraughtAPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinDraughtFP {
            get {
                return this.minDraughtFPField;
            }
            set {
                this.minDraughtFPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinDraughtFPSpecified {
            get {
                return this.minDraughtFPFieldSpecified;
            }
            set {
                this.minDraughtFPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormBalDraughtAP {
            get {
                return this.normBalDraughtAPField;
            }
            set {
                this.normBalDraughtAPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormBalDraughtAPSpecified {
            get {
                return this.normBalDraughtAPFieldSpecified;
            }
            set {
                this.normBalDraughtAPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormBalDraughtFP {
            get {
                return this.normBalDraughtFPField;
            }
            set {
                this.normBalDraughtFPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NormBalDraughtFPSpecified {
            get {
                return this.normBalDraughtFPFieldSpecified;
            }
            set {
                this.normBalDraughtFPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraughtAP {
            get {
                return this.heavyBalDraughtAPField;
            }
            set {
                this.heavyBalDraughtAPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeavyBalDraughtAPSpecified {
            get {
                return this.heavyBalDraughtAPFieldSpecified;
            }
            set {
                this.heavyBalDraughtAPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HeavyBalDraughtFP {
            get {
                return this.heavyBalDraughtFPField;
            }
            set {
                this.heavyBalDraughtFPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeavyBalDraughtFPSpecified {
            get {
                return this.heavyBalDraughtFPFieldSpecified;
            }
            set {
                this.heavyBalDraughtFPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Td {
            get {
                return this.tdField;
            }
            set {
                this.tdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TdSpecified {
            get {
                return this.tdFieldSpecified;
            }
            set {
                this.tdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T_Ff {
            get {
                return this.t_FfField;
            }
            set {
                this.t_FfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool T_FfSpecified {
            get {
                return this.t_FfFieldSpecified;
            }
            set {
                this.t_FfFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double T_Fe {
            get {
                return this.t_FeField;
            }
            set {
                this.t_FeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool T_FeSpecified {
            get {
                return this.t_FeFieldSpecified;
            }
            set {
                this.t_FeFieldSpecified = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeepestEqWLDamagedSpecified {
            get {
                return this.deepestEqWLDamagedFieldSpecified;
            }
            set {
                this.deepestEqWLDamagedFieldSpecified = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadWeightLT50000Specified {
            get {
                return this.deadWeightLT50000FieldSpecified;
            }
            set {
                this.deadWeightLT50000FieldSpecified = value;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeboardTypeSpecified {
            get {
                return this.freeboardTypeFieldSpecified;
            }
            set {
                this.freeboardTypeFieldSpecified = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BilgKeelSpecified {
            get {
                return this.bilgKeelFieldSpecified;
            }
            set {
                this.bilgKeelFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RollDamping {
            get {
                return this.rollDampingField;
            }
            set {
                this.rollDampingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RollDampingSpecified {
            get {
                return this.rollDampingFieldSpecified;
            }
            set {
                this.rollDampingFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumDecksAbove07D {
            get {
                return this.numDecksAbove07DField;
            }
            set {
                this.numDecksAbove07DField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumDecksAbove07DSpecified {
            get {
                return this.numDecksAbove07DFieldSpecified;
            }
            set {
                this.numDecksAbove07DFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BulkCargoLessThan1p78 {
            get {
                return this.bulkCargoLessThan1p78Field;
            }
            set {
                this.bulkCargoLessThan1p78Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BulkCargoLessThan1p78Specified {
            get {
                return this.bulkCargoLessThan1p78FieldSpecified;
            }
            set {
                this.bulkCargoLessThan1p78FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZBulkheadDeck {
            get {
                return this.zBulkheadDeckField;
            }
            set {
                this.zBulkheadDeckField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZBulkheadDeckSpecified {
            get {
                return this.zBulkheadDeckFieldSpecified;
            }
            set {
                this.zBulkheadDeckFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Caf {
            get {
                return this.cafField;
            }
            set {
                this.cafField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CafSpecified {
            get {
                return this.cafFieldSpecified;
            }
            set {
                this.cafFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double zDeckAtFP {
            get {
                return this.zDeckAtFPField;
            }
            set {
                this.zDeckAtFPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool zDeckAtFPSpecified {
            get {
                return this.zDeckAtFPFieldSpecified;
            }
            set {
                this.zDeckAtFPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AwpFwd {
            get {
                return this.awpFwdField;
            }
            set {
                this.awpFwdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AwpFwdSpecified {
            get {
                return this.awpFwdFieldSpecified;
            }
            set {
                this.awpFwdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AdkFwd {
            get {
                return this.adkFwdField;
            }
            set {
                this.adkFwdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdkFwdSpecified {
            get {
                return this.adkFwdFieldSpecified;
            }
            set {
                this.adkFwdFieldSpecified = value;
            }
        }
    }
}
