/*
 * Measures the part of a triangle mesh on the not-above side of a plane through origin, along with
 * its volume-weighted centre and, optionally, the area of the cut. The triangles are split into
 * one contiguous block per processor. A ThreadPool work item sums each block into its own
 * PartVolumeData. The caller waits for all blocks, adds the partial sums and divides the weighted
 * centre by the total volume. Each triangle is cut by TriangleHelper.PlaneSplit, and every piece
 * not above the plane forms a signed tetrahedron with origin as its apex.
 */
using System;
using System.Threading;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    public static class TriangularMesh3DHelperParallel
    {
        /// <summary>
        /// Holds a block's input (first triangle and count) and its output sums. Each work item
        /// writes only its own instance, so no locking is needed.
        /// </summary>
        private class PartVolumeData
        {
            internal Int32 NumberOfTriangles;
            internal Int32 TriangleIndex;
            internal Double Area;
            internal Double PartVolume;
            internal Point3D Center;
        }

        public static double GetPartVolume(TriangularMesh3D mesh, Plane plane, Point3D origin, out Point3D center)
        {
            Double _area;
            return GetPartVolumeAndArea(mesh, plane, origin, false, out center, out _area);
        }

        public static double GetPartVolumeAndArea(TriangularMesh3D mesh, Plane plane, Point3D origin, Boolean calculateArea, out Point3D center, out Double area)
        {
            Point3D[] pos = mesh.Positions;
            int[] ti = mesh.TriangleIndices;
            area = 0;
            // The split uses this normal but passes origin as the plane point, so plane.Position
            // plays no part here.
            Vector3D normal = plane.Normal;

            Double totVolume = 0;
            Point3D weightedCenter = new Point3D();

            Int32 nCores = Environment.ProcessorCount;
            PartVolumeData[] partVolumeData = new PartVolumeData[nCores];
            AutoResetEvent threadCompletionEvent = new AutoResetEvent(false);
            Int32 threadCompletionCount = 0;

            WaitCallback InnerWorkBody = (d) => 
            {
                var data = d as PartVolumeData;

                if ( data == null )
                {
                    return;
                }

                Int32 idxStart = data.TriangleIndex;
                Int32 nTri = data.NumberOfTriangles;
                Point3D _weightedCenter = Point3D.Origin;
                Double _totVolume = 0;
                Double _area = 0;

                for (var idx = 0; idx < nTri; idx++)
                {
                    Point3D[] result;
                    bool[] isAbove;
                    Point3D[] splitSegments;

                    Int32 i1 = (idx + idxStart) * 3;

                    TriangleHelper.PlaneSplit(
                        pos[ti[i1 + 0]],
                        pos[ti[i1 + 1]],
                        pos[ti[i1 + 2]],
                        normal,
                        origin,
                        out result,
                        out isAbove,
                        out splitSegments);

                    // result holds three points for each entry of isAbove, so shift advances past
                    // every piece, whether it is kept or skipped.
                    Int32 shift = 0;

                    for (int i = 0; i < isAbove.Length; i++)
                    {
                        if (!isAbove[i])
                        {
                            Point3D o = result[shift];
                            Point3D o1 = result[shift + 1];
                            Point3D o2 = result[shift + 2];

                            double p4x = o.x - origin.x;
                            double p4y = o.y - origin.y;
                            double p4z = o.z - origin.z;

                            double p1x = o1.x - origin.x;
                            double p1y = o1.y - origin.y;
                            double p1z = o1.z - origin.z;

                            double p2x = o2.x - origin.x;
                            double p2y = o2.y - origin.y;
                            double p2z = o2.z - origin.z;

                            // Signed volume of the tetrahedron with apex origin, as the triple
                            // product p4 . (p1 x p2) divided by 6. Example: origin (0,0,0), o =
                            // (1,0,0), o1 = (0,1,0) and o2 = (0,0,1) give volP = 1/6. Because the
                            // apex lies in the cutting plane, cap faces on that plane would add no
                            // volume.
                            double volP = (p4z * (p1x * p2y - p1y * p2x) + p4y * (p1z * p2x - p1x * p2z) +
                                           p4x * (p1y * p2z - p1z * p2y)) / 6;

                            _totVolume += volP;
                            // A tetrahedron's centroid is the mean of its four vertices, (0.25,
                            // 0.25, 0.25) in the example above. It is weighted by volP so that the
                            // final division by the total volume gives the volume centroid.
                            Double tc = (o.x + o1.x + o2.x + origin.x) / 4;
                            Double tyc = (o.y + o1.y + o2.y + origin.y) / 4;
                            Double tzc = (o.z + o1.z + o2.z + origin.z) / 4;
                            _weightedCenter.X += tc * volP;
                            _weightedCenter.Y += tyc * volP;
                            _weightedCenter.Z += tzc * volP;
                        }

                        shift += 3;
                    }

                    if (calculateArea && splitSegments != null)
                    {
                        Double e1x = splitSegments[0].X - origin.X;
                        Double e1y = splitSegments[0].Y - origin.Y;
                        Double e1z = splitSegments[0].Z - origin.Z;

                        Double e2x = splitSegments[1].X - origin.X;
                        Double e2y = splitSegments[1].Y - origin.Y;
                        Double e2z = splitSegments[1].Z - origin.Z;

                        // Half the cross product of the cut-segment endpoints taken relative to
                        // origin, projected on normal. This is the signed area of the triangle
                        // from origin to the segment, and these areas add up over the cut line.
                        _area += (0.5) * ((e1y * e2z - e1z * e2y) * normal.X + (e1z * e2x - e1x * e2z) * normal.Y + (e1x * e2y - e1y * e2x) * normal.Z);
                    }
                }

                data.Center = _weightedCenter;
                data.PartVolume = _totVolume;
                data.Area = _area;

                Interlocked.Increment(ref threadCompletionCount);
                threadCompletionEvent.Set();
            };

            // Integer division, with the remainder going to the last block. Example: 10 triangles
            // on 4 processors give blocks of 2, 2, 2 and 4. With fewer triangles than processors
            // this is 0, and the last block takes every triangle.
            Int32 nTriPerCore = mesh.TriangleCount() / nCores;

            for (Int32 i = 0; i < nCores; i++)
            {
                Int32 nTri = i < nCores - 1 ? nTriPerCore : mesh.TriangleCount() - i * nTriPerCore;
                partVolumeData[i] = new PartVolumeData()
                {
                    TriangleIndex = i * nTriPerCore,
                    NumberOfTriangles = nTri
                };
                ThreadPool.QueueUserWorkItem(InnerWorkBody, partVolumeData[i]);
            }

            // Every block increments the count before setting the event, so this loop ends only
            // after all nCores blocks have stored their sums.
            while (threadCompletionCount < nCores)
            {
                threadCompletionEvent.WaitOne();
            }

            for (int i = 0; i < nCores; i++)
            {
                PartVolumeData tuple = partVolumeData[i];
                totVolume += tuple.PartVolume;
                weightedCenter.X += tuple.Center.X;
                weightedCenter.Y += tuple.Center.Y;
                weightedCenter.Z += tuple.Center.Z;
                area += tuple.Area;
            }

            // A zero total, for example when no piece lies below the plane, leaves the centre
            // undefined rather than dividing by zero.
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
