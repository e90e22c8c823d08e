/*
 * Classifies a structural element from the corners of its bounding box by comparing its X, Y and Z
 * extents with fractions of d and b and with each other. The checks for bulkheads, decks and
 * girders each test one shape rule on its own, so a box may pass more than one check or none. The
 * X helpers test where a box lies along X.
 */
using OBBEBEX.One.Geometry;
using System;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
    public class StructureSolver
    {        
        public static bool IsTransverseBulkhead(Point3D minPoint, Point3D maxPoint, double d, double b)
        {
            double deltaX = maxPoint.X - minPoint.X;
            double deltaY = maxPoint.Y - minPoint.Y;
            double deltaZ = maxPoint.Z - minPoint.Z;
            // Example: with d = 10 and b = 20, a box 0.5 by 9 by 7 passes, because 7 > 6, 9 > 8
            // and 0.5 < 0.15 × 9 = 1.35.
            return deltaZ > 0.6 * d && deltaY > 0.8 * b / 2 && deltaX < 0.15 * Math.Max(deltaY, deltaZ);
        }
        public static bool IsLongitudinalBulkhead(Point3D minPoint, Point3D maxPoint, double d, double b)
        {
            double deltaX = maxPoint.X - minPoint.X;
            double deltaY = maxPoint.Y - minPoint.Y;
            double deltaZ = maxPoint.Z - minPoint.Z;
            // b is not used here, so only the height and the thinness in Y against the larger of
            // the X and Z extents count.
            return deltaZ > 0.8 * d && deltaY < 0.15 * Math.Max(deltaX, deltaZ);
        }
        public static bool IsDeck(Point3D minPoint, Point3D maxPoint, double d, double b)
        {
            double deltaX = maxPoint.X - minPoint.X;
            double deltaY = maxPoint.Y - minPoint.Y;
            double deltaZ = maxPoint.Z - minPoint.Z;
            // d is not used, so a deck needs only half-width coverage in Y and to be thin in Z
            // against its larger plan extent.
            return deltaY > 0.8 * b / 2 && deltaZ < 0.15 * Math.Max(deltaX, deltaY);
        }
        public static bool IsGirder(Point3D minPoint, Point3D maxPoint, double d, double b)
        {
            double deltaX = maxPoint.X - minPoint.X;
            double deltaY = maxPoint.Y - minPoint.Y;
            double deltaZ = maxPoint.Z - minPoint.Z;
            // The bounds use <=, so a box exactly 0.2 d high still counts, and its X extent must
            // exceed both other extents.
            return deltaZ <= 0.2 * d && deltaY <= 0.2 * b / 2 && deltaX > Math.Max(deltaY, deltaZ);
        }
        public static bool IsXWithin(Point3D min, Point3D max, double xPos)
        {            
            // The range is widened by Tolerance.Snap at both ends, so a position just outside the
            // box still counts as within.
            return xPos >= (min.X - GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap) && xPos <= (max.X + GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap);
        }
        public static bool IsXSmall(Point3D minPoint, Point3D maxPoint)
        {
            double deltaX = maxPoint.X - minPoint.X;
            double deltaY = maxPoint.Y - minPoint.Y;
            double deltaZ = maxPoint.Z - minPoint.Z;
            return deltaX < 0.15 * Math.Max(deltaY, deltaZ);
        }
        public static bool IsBetweenX(double xStart, double xEnd, Point3D minPoint, Point3D maxPoint)
        {
            // Unlike IsXWithin, this applies no tolerance, and the whole box must lie inside
            // xStart to xEnd, ends included.
            return minPoint.X >= xStart && maxPoint.X <= xEnd;
        }
    }
}
