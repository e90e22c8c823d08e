using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore {
    
    /// <summary>
    /// Attribute used to mark XML type as not documented. It is useful when the XSD schema is not yet finished and field names contains "_" (which is illegal in UX model elements) .
    /// </summary>
    public class NotDocumentedAttribute: Attribute {
    }
}
