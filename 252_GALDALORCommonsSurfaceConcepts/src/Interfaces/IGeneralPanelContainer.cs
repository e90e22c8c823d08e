using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    /// <summary>
    /// A panel on a 3D surface, can be transformed from other panels 
    /// </summary>
    public interface IGeneralPanelContainer : IRelationalObject
    {
        string ScriptableName { get; }
        string Name { get; }
        void BuildGeometry(IGraphicsMeshGenerator service, BuildGeometryOptions options);
        /// <summary>
        /// While suspended, geometry rebuilds are deferred; Begin and End calls are expected to be
        /// paired.
        /// </summary>
        bool IsBuildGeometrySuspended { get; }
        void BeginSuspendBuildGeometry();
        void EndSuspendBuildGeometry();
        IPanel ScantlingsPanel { get; }

    }
}
