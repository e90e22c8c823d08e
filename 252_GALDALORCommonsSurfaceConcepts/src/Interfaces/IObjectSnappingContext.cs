/*
 * A contract that supplies snapping data for a panel: the surfaces to snap to, reading and adding
 * intersection curves per surface and panel, intersection tests and web-root lookup.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IObjectSnappingContext
    {
        IEnumerable<SurfaceConceptBase> GetSurfacesToSnapTo();
        List<Curve> GetIntersectionCurves(SurfaceConceptBase surfaceToSnapTo, IPanel panel);
        void AddIntersectionCurves(SurfaceConceptBase surfaceToSnapTo, IPanel panel, List<Curve> curves);
        bool IsSnapObjectIntersecting(IObjectSnappableTo objectToSnapTo, IPanel panel);
        /// <summary>
        /// pointToSnap is passed by reference, so an implementation may change it, while pRoot is
        /// output only.
        /// </summary>
        bool TryGetWebRootAndSnapPoint(IObjectSnappableTo longStiff, out Point3D pRoot, ref Point3D pointToSnap);
    }
}
