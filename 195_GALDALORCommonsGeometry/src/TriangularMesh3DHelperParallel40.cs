/*
 * A variant of TriangularMesh3DHelperParallel2 that runs the per-triangle loop on the Task
 * Parallel Library instead of the project's own Parallel class. The split, the per-slot
 * accumulation and the serial reduction follow the same path. Each iteration owns one slot in
 * volume and localWeightedCenter, so no locking is needed. The centre is the sum of the
 * volume-weighted midpoints divided by the total volume.
 */
using System;
using System.Threading.Tasks;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using GALDALOR.Commons.Geometry;
    using OBBEBEX.One.Geometry;
    public static class TriangularMesh3DHelperParallel40
    {
        public static double GetPartVolume(TriangularMesh3D mesh, Plane plane, Point3D origin, out Point3D center)
        {
            Vector3D normal = plane.Normal;
            // The same unit-normal precondition as the thread-pool variant, checked before any
            // work starts.
            if ( Math.Abs(normal.LengthSquared-1) > 1e-12 )
            {
                throw new ArgumentException("Plane normal is not normalized.");
            }

            Double totVolume = 0;
            Point3D weightedCenter = new Point3D();

            Int32 nTriangles = mesh.TriangleCount();
            Double[] volume = new Double[nTriangles];
            Point3D[] localWeightedCenter = new Point3D[nTriangles];

            // Read once before the loop, so every iteration indexes these local arrays rather than
            // going back through mesh.
            var meshPositions = mesh.Positions;
            var meshTriangleIndices = mesh.TriangleIndices;

            // Fully qualified because GALDALOR.Commons.Geometry, imported above, has its own
            // Parallel class. The call returns only after all iterations finish, and it rethrows
            // any exception from the body wrapped in an AggregateException.
            System.Threading.Tasks.Parallel.For(0, nTriangles, idx =>
            {
                Point3D[] result;
                bool[] isAbove;
                Point3D[] splitSegments;

                Int32 i1 = idx * 3;

                TriangleHelper.PlaneSplit(
                    meshPositions[meshTriangleIndices[i1 + 0]],
                    meshPositions[meshTriangleIndices[i1 + 1]],
                    meshPositions[meshTriangleIndices[i1 + 2]],
                    normal,
                    origin,
                    out result,
                    out isAbove,
                    out splitSegments);

                // Each slot starts at the origin before the weighted midpoints of its pieces are
                // added.
                localWeightedCenter[idx] = Point3D.Origin;

                Int32 shift = 0;

                for (int i = 0; i < isAbove.Length; i++)
                {
                    if (!isAbove[i])
                    {
                        Double volP = TetrahedronHelper.Volume(result[shift], result[shift + 1], result[shift + 2], origin);
                        volume[idx] += volP;

                        Point3D c = TetrahedronHelper.Midpoint(result[shift], result[shift + 1], result[shift + 2], origin);

                        localWeightedCenter[idx].X += (c.X * volP);
                        localWeightedCenter[idx].Y += (c.Y * volP);
                        localWeightedCenter[idx].Z += (c.Z * volP);
                    }

                    shift += 3;
                }
            });

            for (Int32 i = 0; i < nTriangles; i++)
            {
                totVolume += volume[i];
                weightedCenter.X += localWeightedCenter[i].X;
                weightedCenter.Y += localWeightedCenter[i].Y;
                weightedCenter.Z += localWeightedCenter[i].Z;
            }

            // A zero total volume, for example from an empty mesh, gives Point3D.Undefined instead
            // of a division by zero.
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
