/*
 * Holds a geometry restriction together with the intersect plane it applies to, as a workspace
 * object that can be created either standalone or under a named composite concept.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
  public class LimitRestrictionConcept : WorkspaceObject
  {
    public LimitRestrictionConcept()
    {
    }

    public LimitRestrictionConcept(CompositeConcept parent, string name)
      : base(parent, name)
    {
    }

    public GeometryRestrictions Restriction { get; set; }

    public EnumIntersectPlane RestrictionPlane { get; set; }

    public override void PerformAction(IDataFlowSource[] sourceArray)
    {
    }
  }
}
