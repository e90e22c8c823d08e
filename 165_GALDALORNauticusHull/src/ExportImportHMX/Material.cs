namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Material {
        
        private int mIdField;
        
        private bool mIdFieldSpecified;
        
        private string mNameField;
        
        private double mYieldField;
        
        private double mModulusElasticityField;
        
        private double mTensileStrengthField;
        
        private double mDensityField;
        
        private double mShearModulusField;
        
        private int mMaterialTypeIdField;
        
        private bool mMaterialTypeIdFieldSpecified;
        
        public Material() {
            this.mYieldField = 235D;
            this.mModulusElasticityField = 206000D;
            this.mTensileStrengthField = 400D;
            this.mDensityField = 7850D;
            this.mShearModulusField = 79231D;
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
        [System.ComponentModel.DefaultValueAttribute(235D)]
        public double mYield {
            get {
                return this.mYieldField;
            }
            set {
                this.mYieldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(206000D)]
        public double mModulusElasticity {
            get {
                return this.mModulusElasticityField;
            }
            set {
                this.mModulusElasticityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(400D)]
        public double mTensileStrength {
            get {
                return this.mTensileStrengthField;
            }
            set {
                this.mTensileStrengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(7850D)]
        public double mDensity {
            get {
                return this.mDensityField;
            }
            set {
                this.mDensityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(79231D)]
        public double mShearModulus {
            get {
                return this.mShearModulusField;
            }
            set {
                this.mShearModulusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int mMaterialTypeId {
            get {
                return this.mMaterialTypeIdField;
            }
            set {
                this.mMaterialTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mMaterialTypeIdSpecified {
            get {
                return this.mMaterialTypeIdFieldSpecified;
            }
            set {
                this.mMaterialTypeIdFieldSpecified = value;
            }
        }
    }
}
