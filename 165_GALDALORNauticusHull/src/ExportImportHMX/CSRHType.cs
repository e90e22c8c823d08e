namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CSR-HType")]
    public partial class CSRHType {
        
        private ApplicableRulesCSRHType applicableRulesField;
        
        private MainDimensionsType mainDimensionsField;
        
        private GeneralShipDataType generalShipDataField;
        
        private MaterialDataDataType materialDataField;
        
        private IceClassDataType iceClassDataField;
        
        public ApplicableRulesCSRHType ApplicableRules {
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
    }
}
