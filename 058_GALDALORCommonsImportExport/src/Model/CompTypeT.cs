#pragma warning disable 1591

namespace GALDALOR.Commons.ImportExport.Model {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    public enum CompTypeT {
        
        /// <remarks/>
        Boundary,
        
        /// <remarks/>
        Limit,
        
        /// <remarks/>
        Seam,
        
        /// <remarks/>
        Curve,
        
        /// <remarks/>
        Hole,
        
        /// <remarks/>
        Notch,
        
        /// <remarks/>
        Cutout,
        
        /// <remarks/>
        Plate,
        
        /// <remarks/>
        Stiffener,
        
        /// <remarks/>
        StiffenerT,
        
        /// <remarks/>
        StiffenerFR,
        
        /// <remarks/>
        StiffenerLP,
        
        /// <remarks/>
        Faceplate,
        
        /// <remarks/>
        Pillar,
        
        /// <remarks/>
        Bracket,
        
        /// <remarks/>
        None,
    }
}
