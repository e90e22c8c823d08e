/*
 * Computes a clipped volume and a volume-weighted centre in the same way as
 * TriangularMesh3DHelperParallel, without the area. The per-piece volume and midpoint come from
 * TetrahedronHelper, and the loop is the project's own Parallel.For over single triangle indices.
 * Each iteration writes only its own slot in volume and localWeightedCenter. After the loop
 * returns, the slots are summed serially in index order, so the totals do not depend on thread
 * scheduling.
 */
using System;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using GALDALOR.Commons.Geometry;
    using OBBEBEX.One.Geometry;
    public static class TriangularMesh3DHelperParallel2
    {
        public static double GetPartVolume(TriangularMesh3D mesh, Plane plane, Point3D origin, out Point3D center)
        {
            Point3D[] pos = mesh.Positions;
            int[] ti = mesh.TriangleIndices;

            Vector3D normal = plane.Normal;
            // Only unit normals are accepted. The check is made on the squared length, so a normal
            // of length 2 throws.
            if ( Math.Abs(normal.LengthSquared-1) > 1e-12 )
            {
                throw new ArgumentException("Plane normal is not normalized.");
            }

            Double totVolume = 0;
            Point3D weightedCenter = new Point3D();

            Int32 nTriangles = mesh.TriangleCount();
            Double[] volume = new Double[nTriangles];
            Point3D[] localWeightedCenter = new Point3D[nTriangles];

            // This is GALDALOR.Commons.Geometry.Parallel, which blocks until every index has run,
            // so the summing loop below sees every slot filled.
            Parallel.For(0, nTriangles, idx =>
            {
                Point3D[] result;
                bool[] isAbove;
                Point3D[] splitSegments;

                Int32 i1 = idx * 3;

                TriangleHelper.PlaneSplit(
                    pos[ti[i1 + 0]],
                    pos[ti[i1 + 1]],
                    pos[ti[i1 + 2]],
                    normal,
                    origin,
                    out result,
                    out isAbove,
                    out splitSegments);

                localWeightedCenter[idx] = new Point3D();

                Int32 shift = 0;

                // Pieces flagged as above the plane are skipped, but shift still moves past their
                // three points.
                for (int i = 0; i < isAbove.Length; i++)
                {
                    if (!isAbove[i])
                    {
                        Double volP = TetrahedronHelper.Volume(result[shift], result[shift + 1], result[shift + 2], origin);
                        Point3D c = TetrahedronHelper.Midpoint(result[shift], result[shift + 1], result[shift + 2], origin);

                        volume[idx] += volP;
                        localWeightedCenter[idx].X += (c.X * volP);
                        localWeightedCenter[idx].Y += (c.Y * volP);
                        localWeightedCenter[idx].Z += (c.Z * volP);
                    }

                    shift += 3;
                }
            });

            // Summing serially in index order keeps the floating-point total identical from run to
            // run.
            for (Int32 i = 0; i < nTriangles; i++)
            {
                totVolume += volume[i];

                weightedCenter.X += localWeightedCenter[i].X;
                weightedCenter.Y += localWeightedCenter[i].Y;
                weightedCenter.Z += localWeightedCenter[i].Z;
            }

            if (totVolume != 0)
            {
                center = new Point3D(weightedCenter.X / totVolume, weightedCenter.Y / totVolume, weightedCenter.Z / totVolume);
            }
            else
            {
                center = Point3D.Undefined;
            }

            return totVolume;
        }
    }
}
