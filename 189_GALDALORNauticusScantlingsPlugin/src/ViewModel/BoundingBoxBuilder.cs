/*
 * Collects up to two distinct values per axis and uses them to narrow a given box. Union keeps
 * each axis of the passed box only within the collected pair. An axis with fewer than two distinct
 * values leaves that axis of the box unchanged.
 */
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Geometry;

namespace  GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class BoundingBoxBuilder
    {
        /// <summary>
        /// NaN marks a slot that has not been filled yet.
        /// </summary>
        private double x1 = double.NaN;
        private double y1 = double.NaN;
        private double z1 = double.NaN;
        private double x2 = double.NaN;
        private double y2 = double.NaN;
        private double z2 = double.NaN;

        private bool IsDefinedX
        {
            get { return !double.IsNaN(x1) && !double.IsNaN(x2); }
        }
        private bool IsDefinedY
        {
            get { return !double.IsNaN(y1) && !double.IsNaN(y2); }
        }
        private bool IsDefinedZ
        {
            get { return !double.IsNaN(z1) && !double.IsNaN(z2); }
        }

        public void AddX(double val)
        {
            // The first value goes to x1. A larger value replaces x2 even if x2 was larger. A
            // smaller value moves x1 into x2 and takes its place. A value equal to x1 is ignored.
            // For example, adding 5, 3, 4 gives x1=3, x2=5, then x2=4.
            if (double.IsNaN(x1)) x1 = val;
            else if (val > x1) x2 = val;
            else if (val < x1)
            {
                x2 = x1;
                x1 = val;
            }
        }
        public void AddY(double val)
        {
            if (double.IsNaN(y1)) y1 = val;
            else if (val > y1) y2 = val;
            else if (val < y1)
            {
                y2 = y1;
                y1 = val;
            }
        }
        public void AddZ(double val)
        {
            if (double.IsNaN(z1)) z1 = val;
            else if (val > z1) z2 = val;
            else if (val < z1)
            {
                z2 = z1;
                z1 = val;
            }
        }

        public BoundingBox Union(BoundingBox bb)
        {
            Point3D pointMin = bb.MinPoint;
            Point3D pointMax = bb.MaxPoint;

            BoundingBox unionBox = new BoundingBox();

            // Each axis takes the larger of the two lower bounds and the smaller of the two upper
            // bounds. For example, a box X range of 0..10 with collected 2 and 5 gives 2..5. With
            // collected 8 and 12 it gives 8..10.
            unionBox.SetBoundingBox(IsDefinedX ? Math.Max(pointMin.X, Math.Min(x1, x2)) : pointMin.X, IsDefinedY ? Math.Max(pointMin.Y, Math.Min(y1, y2)) : pointMin.Y, IsDefinedZ ? Math.Max(pointMin.Z, Math.Min(z1, z2)) : pointMin.Z, IsDefinedX ? Math.Min(pointMax.X, Math.Max(x1, x2)) : pointMax.X, IsDefinedY ? Math.Min(pointMax.Y, Math.Max(y1, y2)) : pointMax.Y, IsDefinedZ ? Math.Min(pointMax.Z, Math.Max(z1, z2)) : pointMax.Z);

            return unionBox;
        }
    }
}
