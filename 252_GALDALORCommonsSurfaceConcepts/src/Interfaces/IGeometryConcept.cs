using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    /// <summary>
    /// A geometry concept, either we can have a surface or a curve concept
    /// </summary>
    public interface IGeometryConcept : ISortableObject, IRelationalObject
    {
        string ScriptableName { get; }
        void BuildGeometry();
        /// <summary>
        /// Tells this concept that a referenced concept is being deleted; the out flags report
        /// whether this concept must be deleted too and whether its targets need updating.
        /// </summary>
        void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets);
    }
}
