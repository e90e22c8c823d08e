using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// A panel which is defined on a curve instead of a rectangular area
    /// </summary>
    public interface ICrossSectionPanel
    {
        /// <summary>
        /// Name used when the panel is referenced from script commands.
        /// </summary>
        string ScriptableName { get; set; }
        void BuildGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null);
        void UpdateRelations();
        /// <summary>
        /// Called after mirroring; the mappings relate original objects to their mirrored copies.
        /// </summary>
        void UpdateAfterMirroringIfInCentreLine(ICopyMappings surfaceMap);
        void UpdateAfterUnMirroringIfInCentreLine();
    }
}
