/*
 * Base for the ways a SurfaceConcept's geometry can be defined. Each subclass fills a given
 * Surface in Evaluate, resolves its references, reports the concepts it depends on through
 * GetSources, copies itself onto another concept, decides what happens when a referenced surface
 * is deleted, and can repair its own data in Heal.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
  public abstract class SurfaceDefinition : WorkspaceObject
  {
    public abstract void Evaluate(Surface surface);

    public abstract void UpdateReferences();

    public abstract override void UpdateDataFlowRelations();

    internal abstract IEnumerable<ISortableObject> GetSources();

    public abstract SurfaceDefinition CreateCopy(SurfaceConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping);

    internal abstract void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteParent, out bool updateTargets);

    internal abstract void Heal();

    public override void PerformAction(IDataFlowSource[] sourceArray)
    {
    }
  }
}
