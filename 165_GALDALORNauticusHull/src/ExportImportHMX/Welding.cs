namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Welding {
        
        private int mIdField;
        
        private bool mIdFieldSpecified;
        
        private string mNameField;
        
        private int mPanelNameField;
        
        private bool mPanelNameFieldSpecified;
        
        private int mStructuralTypeField;
        
        private bool mStructuralTypeFieldSpecified;
        
        private int mWeldingTypeField;
        
        private double mReHofDepositField;
        
        private double mT_gapField;
        
        private double mfField;
        
        private bool mfFieldSpecified;
        
        private double mLwField;
        
        private bool mLwFieldSpecified;
        
        private double mS_ctrField;
        
        private bool mS_ctrFieldSpecified;
        
        private double mL_weldField;
        
        private bool mL_weldFieldSpecified;
        
        private double l_leg_act_ShearField;
        
        private bool l_leg_act_ShearFieldSpecified;
        
        private double l_leg_act_DirectField;
        
        private bool l_leg_act_DirectFieldSpecified;
        
        public Welding() {
            this.mWeldingTypeField = 1;
            this.mReHofDepositField = 355D;
            this.mT_gapField = 2D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mId {
            get {
                return this.mIdField;
            }
            set {
                this.mIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mIdSpecified {
            get {
                return this.mIdFieldSpecified;
            }
            set {
                this.mIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mName {
            get {
                return this.mNameField;
            }
            set {
                this.mNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mPanelName {
            get {
                return this.mPanelNameField;
            }
            set {
                this.mPanelNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mPanelNameSpecified {
            get {
                return this.mPanelNameFieldSpecified;
            }
            set {
                this.mPanelNameFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mStructuralType {
            get {
                return this.mStructuralTypeField;
            }
            set {
                this.mStructuralTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mStructuralTypeSpecified {
            get {
                return this.mStructuralTypeFieldSpecified;
            }
            set {
                this.mStructuralTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int mWeldingType {
            get {
                return this.mWeldingTypeField;
            }
            set {
                this.mWeldingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(355D)]
        public double mReHofDeposit {
            get {
                return this.mReHofDepositField;
            }
            set {
                this.mReHofDepositField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(2D)]
        public double mT_gap {
            get {
                return this.mT_gapField;
            }
            set {
                this.mT_gapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mF {
            get {
                return this.mfField;
            }
            set {
                this.mfField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mFSpecified {
            get {
                return this.mfFieldSpecified;
            }
            set {
                this.mfFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mLw {
            get {
                return this.mLwField;
            }
            set {
                this.mLwField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mLwSpecified {
            get {
                return this.mLwFieldSpecified;
            }
            set {
                this.mLwFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mS_ctr {
            get {
                return this.mS_ctrField;
            }
            set {
                this.mS_ctrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mS_ctrSpecified {
            get {
                return this.mS_ctrFieldSpecified;
            }
            set {
                this.mS_ctrFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mL_weld {
            get {
                return this.mL_weldField;
            }
            set {
                this.mL_weldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mL_weldSpecified {
            get {
                return this.mL_weldFieldSpecified;
            }
            set {
                this.mL_weldFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double L_leg_act_Shear {
            get {
                return this.l_leg_act_ShearField;
            }
            set {
                this.l_leg_act_ShearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_leg_act_ShearSpecified {
            get {
                return this.l_leg_act_ShearFieldSpecified;
            }
            set {
                this.l_leg_act_ShearFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double L_leg_act_Direct {
            get {
                return this.l_leg_act_DirectField;
            }
            set {
                this.l_leg_act_DirectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool L_leg_act_DirectSpecified {
            get {
                return this.l_leg_act_DirectFieldSpecified;
            }
            set {
                this.l_leg_act_DirectFieldSpecified = value;
            }
        }
    }
}
