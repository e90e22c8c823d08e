#pragma warning disable 1591

namespace GALDALOR.Commons.ImportExport.Model {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ShipMeshElements {
        
        private ShellT[] shellField;
        
        private TrussT[] trussField;
        
        private BeamT[] beamField;
        
        private decimal elementSizeField;
        
        private string aspectRatioField;
        
        private string angleDeviationField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Shell")]
        public ShellT[] Shell {
            get {
                return this.shellField;
            }
            set {
                this.shellField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Truss")]
        public TrussT[] Truss {
            get {
                return this.trussField;
            }
            set {
                this.trussField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Beam")]
        public BeamT[] Beam {
            get {
                return this.beamField;
            }
            set {
                this.beamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ElementSize {
            get {
                return this.elementSizeField;
            }
            set {
                this.elementSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string AspectRatio {
            get {
                return this.aspectRatioField;
            }
            set {
                this.aspectRatioField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        public string AngleDeviation {
            get {
                return this.angleDeviationField;
            }
            set {
                this.angleDeviationField = value;
            }
        }
    }
}
