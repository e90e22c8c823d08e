namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Enumeration for the different interface file format
    /// </summary>
    public enum InterfaceFormat
    {
        /// <summary>
        /// The interface is in the xml format.
        /// </summary>
        RuleInterfaceXML = 0,

        /// <summary>
        ///The interface format is XSD
        /// </summary>
        XSD = 1,
    }
} 
