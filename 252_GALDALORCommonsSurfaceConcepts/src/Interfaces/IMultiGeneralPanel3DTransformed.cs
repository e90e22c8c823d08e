/*
 * A contract for an object that builds one panel from several general panels. It exposes the
 * multi-panel transformation, the panel list, a reference-surface flag, a symmetry setting and a
 * name. It also provides panel mirroring with copy mappings, and geometry building through a mesh
 * generator.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    /// <summary>
    /// A multi general panel 3D which transforms multiple general panels to a new panel
    /// </summary>
    public interface IMultiGeneralPanel3DTransformed
    {
        GeneralMultiPanel3DTransformation ReferencePanel { get; }
        BoolParameter UseReferenceSurface { get; }
        string Name { get; set; }
        EnumParameter<EnumSymmetry> Symmetry { get; }
        RelationalList<GeneralPanel3DBase> Panels { get; }
        GeneralPanel3DBase MirrorPanel(GeneralPanel3DBase panel, ICopyMappings mapping);
        /// <summary>
        /// Options default to null, so callers may leave them out.
        /// </summary>
        void BuildGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null);
    }
}
