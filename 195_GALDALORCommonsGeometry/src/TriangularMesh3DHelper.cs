namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using System;
    using GALDALOR.Commons.Geometry;
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Volume and area calculations on a TriangularMesh3D.
    /// </summary>
    public static class TriangularMesh3DHelper
    {
        /// <summary>
        /// Volume and centre of volume of a closed mesh, from tetrahedra with their apex at origin.
        /// </summary>
        public static VolumeResult GetVolumeResult(TriangularMesh3D mesh, Point3D origin, bool parallel, bool correctForSurfaceThickness)
        {
            var options = new VolumeIntegrationOptions { CenterOfIntegration = origin, CorrectForSurfaceThickness = correctForSurfaceThickness };
            return new VolumeIntegrator(mesh, parallel).Integrate(null, options);
        }

        /// <summary>
        /// Volume below the plane with the given normal through origin, and its centre.
        /// </summary>
        public static double GetPartVolume(TriangularMesh3D mesh, Plane plane, Point3D origin, out Point3D center, bool parallel)
        {
            if (parallel)
            {
                return TriangularMesh3DHelperParallel40.GetPartVolume(mesh, plane, origin, out center);
            }

            Point3D[] positions = mesh.Positions;
            int[] indices = mesh.TriangleIndices;
            double volume = 0;
            Vector3D weightedCenter = Vector3D.Zero;
            for (int idx = 0; idx < mesh.TriangleCount(); idx++)
            {
                Point3D[] result;
                bool[] isAbove;
                Point3D[] splitSegments;
                int i1 = idx * 3;
                TriangleHelper.PlaneSplit(positions[indices[i1]], positions[indices[i1 + 1]], positions[indices[i1 + 2]], plane.Normal, origin, out result, out isAbove, out splitSegments);
                for (int i = 0, shift = 0; i < isAbove.Length; i++, shift += 3)
                {
                    if (!isAbove[i])
                    {
                        double v = TetrahedronHelper.Volume(result[shift], result[shift + 1], result[shift + 2], origin);
                        volume += v;
                        weightedCenter += v * (Vector3D)TetrahedronHelper.Midpoint(result[shift], result[shift + 1], result[shift + 2], origin);
                    }
                }
            }

            center = volume != 0 ? (Point3D)(weightedCenter / volume) : Point3D.Undefined;
            return volume;
        }

        /// <summary>
        /// Volume below the plane, its centre, and optionally the area the mesh cuts out of the
        /// plane with its centre.
        /// </summary>
        public static double GetPartVolumeAndArea(TriangularMesh3D mesh, OrientedPlane plane, bool calculateArea, out Point3D center, out double area, out Point3D centerOfArea, bool parallel)
        {
            var options = new VolumeIntegrationOptions { CenterOfIntegration = plane.Position, CalculateArea = calculateArea };
            VolumeIntegrationResult result = new VolumeIntegrator(mesh, parallel).Integrate(plane, options);
            center = result.CenterOfVolume;
            area = result.Area;
            centerOfArea = result.CenterOfArea;
            return result.Volume;
        }

        public static double GetSurfaceArea(TriangularMesh3D mesh)
        {
            double area = 0;
            for (int i = 0; i < mesh.TriangleCount(); i++)
            {
                Point3D p0, p1, p2;
                mesh.GetTriangle(i, out p0, out p1, out p2);
                area += TriangleHelper.Area(p0, p1, p2);
            }

            return area;
        }

        /// <summary>
        /// Signed second moments, in the plane's own axes about planeOrigin, of the triangle from
        /// planeOrigin over one cut segment: X is the integral of y², Y of x², XY minus that of xy.
        /// </summary>
        public static void GetSecondMomentOfAreaTensor(OrientedPlane plane, Point3D planeOrigin, Point3D segmentStart, Point3D segmentEnd,
            out double secondMomentOfAreaX, out double secondMomentOfAreaXY, out double secondMomentOfAreaY)
        {
            Matrix3D toPlane = plane.InputToGlobal;
            Point3D o = toPlane.Transform(planeOrigin);
            Vector3D a = toPlane.Transform(segmentStart) - o;
            Vector3D b = toPlane.Transform(segmentEnd) - o;
            // In plane coordinates the cut lies in z = 0, so the depth of the points is dropped.
            double ixx, ixy, iyy;
            TriangleHelper.GetSecondMomentOfAreaTensor(Point3D.Origin, Vector3D.UnitZ, Vector3D.UnitX, Vector3D.UnitY, Point3D.Origin,
                new Point3D(a.x, a.y, 0), new Point3D(b.x, b.y, 0), out ixx, out ixy, out iyy);
            secondMomentOfAreaX = iyy;
            secondMomentOfAreaY = ixx;
            secondMomentOfAreaXY = -ixy;
        }
    }
}
