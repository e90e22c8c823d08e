/*
 * Stiffener variant that adds a list of references to edge curves.
 */
using System.Collections.Generic;

namespace OcxReader.OcxConceptModel;

public class EdgeReinforcement : StiffenerBase
{
    public List<OcxItemPtr> EdgeCurveRef { get; set; }
}
