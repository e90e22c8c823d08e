using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.ConnectionConfigurations;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Use direct pillar rule-set according to DIN-30 standard  to calculate the extension of pillars.
    /// </summary>
    public class Pillar : StiffenerBase
    {
        /// <summary>
        /// Connection configurations and penetrations of the pillar; either list may be absent.
        /// </summary>
        public List<ConnectionConfiguration> ConnectionConfiguration { get; set; }
        public List<Penetration> Penetrations { get; set; }
        /// <summary>
        /// Contour of held out area on this stiffeners surface, typical a hole for weight reduction
        /// </summary>
        public CutBy CutBy { get; set; }
        /// <summary>
        /// The related bounding geometry
        /// </summary>
        public LimitedBy LimitedBy { get; set; }
    }
}
