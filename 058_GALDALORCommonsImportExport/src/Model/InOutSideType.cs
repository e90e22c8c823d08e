#pragma warning disable 1591

namespace GALDALOR.Commons.ImportExport.Model {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    public enum InOutSideType {
        
        /// <remarks/>
        In,
        
        /// <remarks/>
        Out,
    }
}
