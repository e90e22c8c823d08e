/*
 * Base for definitions that build the geometry of a SurfaceObjectConcept. Evaluate takes no
 * surface argument because subclasses write into their parent concept, reached through
 * ParentConcept. Data-flow relations are left empty here, so subclasses register their inputs
 * through their own property-change handling instead.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
  public abstract class SurfaceObjectDefinition : WorkspaceObject
  {
    /// <summary>
    /// Yields null when the parent is missing or is not a SurfaceObjectConcept, so subclasses must
    /// check it before use.
    /// </summary>
    protected SurfaceObjectConcept ParentConcept => this.GetParent() as SurfaceObjectConcept;

    public abstract void Evaluate();

    public abstract void SetProperties();

    public abstract void UpdateReferences();

    internal abstract IEnumerable<ISortableObject> GetSources();

    public abstract SurfaceObjectDefinition CreateCopy(SurfaceObjectConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping);

    public override void PerformAction(IDataFlowSource[] sourceArray)
    {
    }

    internal abstract void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteParent, out bool updateTargets);

    public override void UpdateDataFlowRelations()
    {
    }
  }
}
