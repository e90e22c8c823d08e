namespace GALDALOR.Nauticus.Hull.ExportImportHMX {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StiffenerFrameData {
        
        private int endConnectionIdField;
        
        private bool endConnectionIdFieldSpecified;
        
        private int slotIdField;
        
        private bool slotIdFieldSpecified;
        
        private int weldingIdField;
        
        private bool weldingIdFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EndConnectionId {
            get {
                return this.endConnectionIdField;
            }
            set {
                this.endConnectionIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndConnectionIdSpecified {
            get {
                return this.endConnectionIdFieldSpecified;
            }
            set {
                this.endConnectionIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SlotId {
            get {
                return this.slotIdField;
            }
            set {
                this.slotIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlotIdSpecified {
            get {
                return this.slotIdFieldSpecified;
            }
            set {
                this.slotIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int WeldingId {
            get {
                return this.weldingIdField;
            }
            set {
                this.weldingIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeldingIdSpecified {
            get {
                return this.weldingIdFieldSpecified;
            }
            set {
                this.weldingIdFieldSpecified = value;
            }
        }
    }
}
