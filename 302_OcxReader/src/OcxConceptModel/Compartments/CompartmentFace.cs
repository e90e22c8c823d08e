/*
 * Pairs an unbounded surface with the list of OcxCurve objects bounding one face.
 */
using OBBEBEX.One.Geometry;
using System.Collections.Generic;

namespace OcxReader.OcxConceptModel.Compartments
{
    public class CompartmentFace
    {
        public UnboundedGeometry Surface { get; set; }
        public List<OcxCurve> FaceBoundaryCurve { get; set; }
    }
}
