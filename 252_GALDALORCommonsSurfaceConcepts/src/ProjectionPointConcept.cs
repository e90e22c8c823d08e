/*
 * A CurvePointConceptBase subtype that adds no members and only passes parent and name to the base
 * constructor.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class ProjectionPointConcept : CurvePointConceptBase
    {
        public ProjectionPointConcept()
        {
        }

        public ProjectionPointConcept(CompositeConcept parent, string name)
            : base(parent, name)
        { }
    }
}
