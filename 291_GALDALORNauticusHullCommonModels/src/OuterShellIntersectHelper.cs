/*
 * Cuts the hull outer shell with an axis-aligned plane at a given position and gathers the section
 * as a 3D polyline in millimetres. The public entry builds a Projection2D from the chosen
 * projection and position, then hands it to IntersectOuterShell. IntersectOuterShellGeometry skips
 * parts whose bounding box misses the plane and keeps only surfaces named with a "HULL" prefix. It
 * then passes them to IntersectPlaneSurfaces, which appends the points of the first intersection
 * curve to the shared polyline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public partial class OuterShellIntersectHelper
    {
        public static PolyLine3D IntersectOuterShellAtPosition(IEnumerable<IGeometryPart> geometryParts, double pos_meter, EnumProjection proj)
        {
            var proj2D = new Projection2D();
            // The position goes into X for XY, into Y for YZ and into Z for ZX. Any other
            // projection value gives null and no intersection is attempted.
            if (proj == EnumProjection.XY)
                proj2D.SetProjection(proj, new Point3D(pos_meter, 0, 0));
            else if (proj == EnumProjection.YZ)
                proj2D.SetProjection(proj, new Point3D(0, pos_meter, 0));
            else if (proj == EnumProjection.ZX)
                proj2D.SetProjection(proj, new Point3D(0, 0, pos_meter));
            else 
                return null;

            return IntersectOuterShell(geometryParts, proj2D, proj);
        }

        private static void IntersectOuterShellGeometry(GeometryPart part, PolyLine3D intersection, Projection2D proj2D, EnumProjection proj)
        {
            var boundingBox = part.BoundingBox;
            if (!ScantlingsIntersectHelper.IsCrossingPlane(proj2D.Plane, boundingBox.MinPoint, boundingBox.MaxPoint))
                return;

            // Sorting the faces along X-axis in point with least X-value
           EnumSortCriterion enumSortCriterion;
           // The criterion decides the order in which intersected faces are chained: increasing X
           // for XY, increasing Y for YZ and ZX. Any other projection adds nothing to the
           // polyline.
           switch (proj)
            {
                case EnumProjection.XY:
                    enumSortCriterion = EnumSortCriterion.IncreasingX;
                    break;
                case EnumProjection.YZ:
                case EnumProjection.ZX:
                    enumSortCriterion = EnumSortCriterion.IncreasingY;
                    break;
                default:
                    return;
            }

            var plane = proj2D.GetPlaneObject();

            // Only surfaces whose name starts with "HULL" are treated as outer shell; every other
            // surface of the part is ignored.
            var shellSurfaces = part.Surfaces.Where(surf => surf.Name.StartsWith("HULL")).ToList();
            // No start or end bounding planes are given, so the whole plane is intersected, and
            // Resolution.Hull sets how many internal points each curve gets.
            IntersectPlaneSurfaces(intersection, plane, shellSurfaces, enumSortCriterion, null, null, false, Resolution.Hull);
        }

        public static void IntersectPlaneSurfaces(PolyLine3D intersection, PlaneObject plane, List<Surface> surfaceList,
            EnumSortCriterion sortBy, PlaneObject startPlane, PlaneObject endPlane, bool updateVertexRefs,
            int nInternalPoints)
        {
            var curveList = new List<Curve>();
            var faceList = IntersectHelper.IntersectPlaneSurfaces(curveList, "", plane, surfaceList, sortBy, startPlane, endPlane, nInternalPoints);

            // Nothing is appended when no curve was found or when the curve and face counts
            // disagree, so the polyline keeps whatever earlier parts added.
            if (curveList.Count <= 0)
                return;

            if (curveList.Count != faceList.Count)
                return;
            // Only the first curve is used; its segment points are appended in segment order and
            // scaled from metres to millimetres, e.g. 1.25 m becomes 1250.
            var c = curveList[0];
            c.CreateCurveSegments();
            foreach (var segment in c.Segments)
            {
                var cpList = segment.GetCurvePointsOnSegment();
                foreach (var cp in cpList)
                {
                    intersection.Add(cp.X * Constants.MeterToMillimeter,
                        cp.Y * Constants.MeterToMillimeter,
                        cp.Z * Constants.MeterToMillimeter);
                }
            }
        }
    }

}
