using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Maps the compartment load shown in the grid to the C_OIDs of equal compartment loads in the
    /// other selected conditions.
    /// </summary>
    internal class MultiEditCompartmentLoadDictionary
    {
        internal string VisibleCompartmentLoad { get; set; }
        internal string VisibleCompartmentAttribute { get; set; }
        internal List<string> EqualMultiSelectedCompartmentLoads { get; set; }
    }
}
