namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Compartment {
        
        private CompartmentGeneral generalField;
        
        private object itemField;
        
        private HatchData hatchField;
        
        private CompartmentGeometry geometryField;
        
        private string nameField;
        
        private CompartmentType typeField;
        
        private string idField;
        
        public CompartmentGeneral General {
            get {
                return this.generalField;
            }
            set {
                this.generalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CSRH", typeof(CSRH_CompartmentData))]
        [System.Xml.Serialization.XmlElementAttribute("RV5", typeof(RV5_CompartmentData))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public HatchData Hatch {
            get {
                return this.hatchField;
            }
            set {
                this.hatchField = value;
            }
        }
        
        public CompartmentGeometry Geometry {
            get {
                return this.geometryField;
            }
            set {
                this.geometryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CompartmentType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
