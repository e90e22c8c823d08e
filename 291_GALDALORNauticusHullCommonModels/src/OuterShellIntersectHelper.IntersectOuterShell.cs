/*
 * Collects into one 3D polyline the outer shell cut of every geometry part that exposes a concept.
 * Each part appends its cut to the shared polyline through IntersectOuterShellGeometry.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public partial class OuterShellIntersectHelper
    {
        private static class Constants
        {
            /// <summary>
            /// Multiply metres by this to get millimetres.
            /// </summary>
            public const double MeterToMillimeter = 1000.0;
        }

        /// <summary>
        /// The outer shell cut of all geometry parts in the plane, in millimetres.
        /// </summary>
        private static PolyLine3D IntersectOuterShell(IEnumerable<IGeometryPart> geometryParts, Projection2D proj2D, EnumProjection proj)
        {
            var intersection = new PolyLine3D();
            // Parts that don't implement IGeometryPartConcept are skipped; with none left, the
            // empty polyline is returned.
            foreach (var part in geometryParts.OfType<IGeometryPartConcept>())
            {
                IntersectOuterShellGeometry(part.GetGeometryPart(), intersection, proj2D, proj);
            }
            return intersection;
        }
    }
}
