/*
 * Static helpers for cross-section work: one cuts a structural part at a given x position into a
 * 2D intersection, the other builds an x-direction projection placed at a given x position in
 * meters.
 */
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    public static class CapacityModelHelper
    {
        public static Intersection2D CreateIntersection(StructuralPartModel structuralPart, double xPos)
        {
            // The cut is computed by ScantlingsIntersectHelper.IntersectXGeneral and returned as
            // is.
            Intersection2D intersection2D = ScantlingsIntersectHelper.IntersectXGeneral(structuralPart, xPos);

            return intersection2D;
        }

        public static Projection2D GetXProjectionAt(double xPositionInMeters)
        {
            Projection2D projection = new Projection2D();
            // Only the x coordinate of the point carries the requested position; y and z are set
            // to zero.
            projection.SetProjection(EnumProjection.X,
                new Point3D(xPositionInMeters, 0, 0));

            return projection;
        }
    }
}
