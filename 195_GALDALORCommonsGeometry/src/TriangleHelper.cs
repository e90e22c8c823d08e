/*
 * Computes quantities of 3-D triangles (centroid, area, second moments of area in a given in-plane
 * frame) and cuts a triangle by a plane into sub-triangles plus the cut segment. Each cut is
 * stored as barycentric weight triples over the triangle's three corners, and TriangleSplitResult
 * turns those triples into 3-D points or interpolated node values. The allocating PlaneSplit
 * overloads return a fresh result holding every piece with its side of the plane. The
 * PlaneSplitContext path reuses cached arrays: set the corners, call PlaneSplit(context) for the
 * count of pieces on the non-positive side, then read them with GetSplitTrianglesFast and
 * GetSplitSegmentsFast before the next call overwrites them. Small value structs for 1-D and 2-D
 * parameters and an axis frame built from an X direction follow.
 */
using System;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Provides useful functions for dealing with triangles in 3-D space
    /// </summary>
    public static class TriangleHelper
    {
        /// <summary>
        /// Compute the midpoint of a triangle.
        /// </summary>
        /// <param name="p1">A point</param>
        /// <param name="p2">Another point</param>
        /// <param name="p3">A final point</param>
        /// <returns>The midpoint</returns>
        public static Point3D Midpoint(Point3D p1, Point3D p2, Point3D p3)
        {
            // find the middle of these three
            return new Point3D((p1.x + p2.x + p3.x) / 3.0, (p1.y + p2.y + p3.y) / 3.0, (p1.z + p2.z + p3.z) / 3.0);
        }

        /// <summary>
        /// Compute the area of a triangle.
        /// </summary>
        /// <param name="p1">First point</param>
        /// <param name="p2">Second point</param>
        /// <param name="p3">Third point</param>
        /// <returns></returns>
        public static double Area(Point3D p1, Point3D p2, Point3D p3)
        {
            // Half the length of the cross product of two edge vectors; e.g.
            // (0,0,0),(1,0,0),(0,1,0) gives cross (0,0,-1), length 1, area 0.5. Reordering the
            // vertices can only flip the vector's sign, and Length is never negative.
            return 0.5 * Vector3D.CrossProduct(p3 - p1, p2 - p1).Length;
        }

        /// <summary>
        /// Second moments of the triangle's area about center, measured in the frame of xAxis and
        /// yAxis, using the edge-sum (Green's theorem) form for a closed polygon. All three outputs
        /// stay zero when the triangle has no area seen along normal.
        /// </summary>
        public static void GetSecondMomentOfAreaTensor(Point3D center, Vector3D normal, Vector3D xAxis, Vector3D yAxis, Point3D p1,
                                                       Point3D p2, Point3D p3, out double ixx, out double ixy, out double iyy)
        {
            ixx = ixy = iyy = 0.0;

            // Scalar triple product: twice the triangle's area projected onto normal, signed by
            // winding. It is zero for a degenerate triangle or one seen edge-on along normal; its
            // sign is not used later.
            double max_error = Vector3D.DotProduct(normal, Vector3D.CrossProduct(p2 - p1, p3 - p1));
            Point3D[] vertices = new Point3D[4];
            // Repeating p1 in slot 3 closes the polygon, so the loop below can read vertices[i +
            // 1] for all three edges, including the edge from p3 back to p1.
            vertices[0] = vertices[3] = p1;

            if (max_error != 0)
            {
                vertices[1] = p2;
                vertices[2] = p3;
            }
            else { return; }

            // Each pass adds the contribution of one edge, taken together with center as a
            // triangle.
            for (int i = 0; i < 3; i++)
            {
                Vector3D vertex1 = vertices[i] - center;
                Vector3D vertex2 = vertices[i + 1] - center;

                // The values named ..x are the components along yAxis and those named ..y are
                // along xAxis, so ixx gathers squares of xAxis components, iyy squares of yAxis
                // components.
                double v1x = Vector3D.DotProduct(vertex1, yAxis);
                double v2x = Vector3D.DotProduct(vertex2, yAxis);
                double v1y = Vector3D.DotProduct(vertex1, xAxis);
                double v2y = Vector3D.DotProduct(vertex2, xAxis);
                // Twice the signed area of the triangle center, vertex1, vertex2 in the
                // xAxis/yAxis plane; an edge whose line passes through center adds nothing.
                double cross = (v1y * v2x - v2y * v1x);
                // Each edge's cross term keeps its own sign, so a center outside the triangle is
                // handled and the moments are signed by the winding in the xAxis/yAxis plane.
                iyy += (v1x * v1x + v1x * v2x + v2x * v2x) * cross;
                ixx += (v1y * v1y + v1y * v2y + v2y * v2y) * cross;
                // Edge term for the product moment; its divisor is 24 rather than 12.
                ixy += (v1y * v2x + 2.0 * v1y * v1x + 2.0 * v2y * v2x + v2y * v1x) * cross;
            }

            // Example: center at the origin, xAxis (1,0,0), yAxis (0,1,0), triangle
            // (0,0,0),(1,0,0),(0,1,0). Only the edge (1,0)-(0,1) has a non-zero cross (1), adding
            // 1 to each sum, so ixx = iyy = 1/12 and ixy = 1/24.
            ixx /= 12.0;
            iyy /= 12.0;
            ixy /= 24.0;
        }

        /// <summary>
        /// Split a 3-d triangle along a plane and classify the decomposition.
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="p3">Point 3</param>
        /// <param name="n">Normal vector of plane</param>
        /// <param name="p">Origin of plane</param>
        /// <param name="result"></param>
        /// <param name="isAbove">Which points are above the plane</param>
        /// <param name="splitSegments"></param>
        /// <returns>Whether the triangle was split by the plane</returns>
        public static bool PlaneSplit(Point3D p1, Point3D p2, Point3D p3, Vector3D n, Point3D p, out Point3D[] result, out bool[] isAbove, out Point3D[] splitSegments)
        {
            // Runs the barycentric split once, then maps its fractions onto the three corners.
            // splitSegments is null when the result has no segment fractions.
            var res = PlaneSplit(p1, p2, p3, n, p);
            isAbove = res.IsAbove;
            result = res.GetSplitTriangles(p1, p2, p3);
            splitSegments = res.GetSplitSegments(p1, p2, p3);
            return res.DidSplit;
        }

        /// <summary>
        /// Split a 3-d triangle along a plane and classify the decomposition.
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="p3">Point 3</param>
        /// <param name="n">Normal vector of plane</param>
        /// <param name="p">Origin of plane</param>
        /// <returns>Result of split</returns>
        public static TriangleSplitResult PlaneSplit(Point3D p1, Point3D p2, Point3D p3, Vector3D n, Point3D p)
        {
            // The normal is carried as a Point3D in slot 3 so all five inputs fit one array, the
            // layout the internal overload expects: corners 0-2, normal 3, origin 4.
            return PlaneSplit(new[] { p1, p2, p3, new Point3D(n.x, n.y, n.z), p });
        }

        /// <summary>
        /// Split a 3-d triangle along a plane and classify the decomposition.
        /// </summary>
        /// <param name="tp">Array of triangle points and normal and origin of plane</param>
        /// <returns></returns>
        internal static TriangleSplitResult PlaneSplit(Point3D[] tp)
        {
            Point3D origin = tp[4];
            Point3D normal = tp[3];
            var p1 = tp[0];
            var p2 = tp[1];
            var p3 = tp[2];

            // Barycentric weights of the three corners themselves; pieces that keep an original
            // corner reference these arrays.
            double[] w1 = new double[] { 1.0, 0.0, 0.0 };
            double[] w2 = new double[] { 0.0, 1.0, 0.0 };
            double[] w3 = new double[] { 0.0, 0.0, 1.0 };

            // Negated plane offset, so d + pa equals da; Intersection uses these raw dot products
            // and this offset.
            double d = -normal.x * origin.x - normal.y * origin.y - normal.z * origin.z;
            // Signed distances of the corners from the plane, scaled by the length of normal
            // because it is not normalised here.
            double da = (p1.x - origin.x) * normal.x + (p1.y - origin.y) * normal.y + (p1.z - origin.z) * normal.z;
            double db = (p2.x - origin.x) * normal.x + (p2.y - origin.y) * normal.y + (p2.z - origin.z) * normal.z;
            double dc = (p3.x - origin.x) * normal.x + (p3.y - origin.y) * normal.y + (p3.z - origin.z) * normal.z;
            double pa = p1.x * normal.x + p1.y * normal.y + p1.z * normal.z;
            double pb = p2.x * normal.x + p2.y * normal.y + p2.z * normal.z;
            double pc = p3.x * normal.x + p3.y * normal.y + p3.z * normal.z;

            // Distances within 1e-8 snap to exactly zero, so a corner grazing the plane counts as
            // on it rather than producing a sliver. The tolerance is scaled by the normal's length
            // too.
            if (da > -1e-8 && da < 1e-8) da = 0.0;
            if (db > -1e-8 && db < 1e-8) db = 0.0;
            if (dc > -1e-8 && dc < 1e-8) dc = 0.0;

            // A negative product marks an edge whose ends lie on opposite sides; a zero product
            // means one end is on the plane.
            double da_db = da * db;
            double db_dc = db * dc;
            double dc_da = dc * da;
            bool separate_a = da_db < 0.0;
            bool separate_b = db_dc < 0.0;
            bool separate_c = dc_da < 0.0;
            // Weight given to the edge's first corner at the crossing point; it is only computed
            // for edges that really cross, so the denominator is non-zero.
            double f12 = separate_a ? Intersection(pa, pb, d) : 0.0;
            double f23 = separate_b ? Intersection(pb, pc, d) : 0.0;
            double f31 = separate_c ? Intersection(pc, pa, d) : 0.0;
            double[][] result = new double[3][];
            result[0] = w1; result[1] = w2; result[2] = w3;
            // Crossing points as barycentric triples: slot 0 on edge 1-2, slot 1 on edge 2-3, slot
            // 2 on edge 3-1, each weighting only its edge's two corners.
            double[][] fractions = new[] { new[] { f12, 1.0 - f12, 0.0 }, new[] { 0.0, f23, 1 - f23 }, new[] { 1 - f31, 0.0, f31 } };

            TriangleSplitResult tr = new TriangleSplitResult();
            // Every distance is non-zero and of one sign: the whole triangle is on one side,
            // described by a single entry in IsAbove.
            if (da_db > 0.0 && db_dc > 0.0 && dc_da > 0.0)
            {
                tr.triangleFractions = result;
                tr.IsAbove = new[] { da > 0.0 };
                tr.segmentFractions = null;
                tr.didSplit = false;
                return tr;
            }

            // All corners on the plane: the triangle is reported as one piece with IsAbove false
            // and DidSplit true.
            if (dc == 0.0 && db == 0.0 && da == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { false };
                tr.segmentFractions = null;
                tr.didSplit = true;
                return tr;
            }

            // Vertex 3 alone on its side. Pieces: (1, 2, cut on 3-1) and (2, cut on 2-3, cut on
            // 3-1) beside vertices 1 and 2, and the corner triangle at vertex 3, each tagged with
            // its side.
            if (dc_da < 0.0 && db_dc < 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, fractions[2], w2, fractions[1], fractions[2], fractions[1], w3, fractions[2] };
                tr.IsAbove = new[] { da > 0.0, da > 0.0, dc > 0.0 };
                // The segment runs between the two cut points; its direction is swapped according
                // to the side vertex 3 is on.
                tr.segmentFractions = dc > 0.0 ? new[] { fractions[2], fractions[1] } : new[] { fractions[1], fractions[2] };
                tr.didSplit = true;
                return tr;
            }

            // Vertex 1 alone; same layout as above with the corners rotated one place (2, 3, 1).
            if (da_db < 0.0 && dc_da < 0.0)
            {
                tr.triangleFractions = new[] { w2, w3, fractions[0], w3, fractions[2], fractions[0], fractions[2], w1, fractions[0] };
                tr.IsAbove = new[] { db > 0.0, db > 0.0, da > 0.0 };
                tr.segmentFractions = da > 0.0 ? new[] { fractions[0], fractions[2] } : new[] { fractions[2], fractions[0] };
                tr.didSplit = true;
                return tr;
            }

            // Vertex 2 alone; corners rotated to 3, 1, 2.
            if (db_dc < 0.0 && da_db < 0.0)
            {
                tr.triangleFractions = new[] { w3, w1, fractions[1], w1, fractions[0], fractions[1], fractions[0], w2, fractions[1] };
                tr.IsAbove = new[] { dc > 0.0, dc > 0.0, db > 0.0 };
                tr.segmentFractions = db > 0.0 ? new[] { fractions[1], fractions[0] } : new[] { fractions[0], fractions[1] };
                tr.didSplit = true;
                return tr;
            }

            // Edge 1-2 lies on the plane: the triangle is kept whole on vertex 3's side, and the
            // edge is reported as a segment only when vertex 3 is on the non-positive side.
            if (da == 0.0 && db == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { dc > 0.0 };
                tr.segmentFractions = dc > 0.0 ? null : new[] { w2, w1 };
                tr.didSplit = true;
                return tr;
            }

            if (da == 0.0 && dc == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { db > 0.0 };
                tr.segmentFractions = db > 0.0 ? null : new[] { w1, w3 };
                tr.didSplit = true;
                return tr;
            }

            if (db == 0.0 && dc == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { da > 0.0 };
                tr.segmentFractions = da > 0.0 ? null : new[] { w3, w2 };
                tr.didSplit = true;
                return tr;
            }

            // Vertex 3 on the plane and edge 1-2 crossing it: two pieces share the line from
            // vertex 3 to the cut on 1-2, one on each side.
            if (dc == 0.0)
            {
                if (separate_a)
                {
                    tr.triangleFractions = new[] { w1, fractions[0], w3, w3, fractions[0], w2 };
                    tr.IsAbove = new[] { da > 0.0, db > 0.0 };
                    tr.segmentFractions = da > 0.0 ? new[] { fractions[0], w3 } : new[] { w3, fractions[0] };
                    tr.didSplit = true;
                    return tr;
                }
            }

            if (da == 0.0)
            {
                if (separate_b)
                {
                    tr.triangleFractions = new[] { w2, fractions[1], w1, w1, fractions[1], w3 };
                    tr.IsAbove = new[] { db > 0.0, dc > 0.0 };
                    tr.segmentFractions = db > 0.0 ? new[] { fractions[1], w1 } : new[] { w1, fractions[1] };
                    tr.didSplit = true;
                    return tr;
                }
            }

            if (db == 0.0)
            {
                if (separate_c)
                {
                    tr.triangleFractions = new[] { w3, fractions[2], w2, w2, fractions[2], w1 };
                    tr.IsAbove = new[] { dc > 0.0, da > 0.0 };
                    tr.segmentFractions = dc > 0.0 ? new[] { fractions[2], w2 } : new[] { w2, fractions[2] };
                    tr.didSplit = true;
                    return tr;
                }
            }

            // Left over: one corner on the plane, the other two on the same side. The triangle
            // only touches the plane at that corner and is kept whole without a segment.
            if (da == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { dc > 0.0 };
                tr.segmentFractions = null;
                tr.didSplit = true;
                return tr;
            }

            if (db == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { da > 0.0 };
                tr.segmentFractions = null;
                tr.didSplit = true;
                return tr;
            }

            if (dc == 0.0)
            {
                tr.triangleFractions = new[] { w1, w2, w3 };
                tr.IsAbove = new[] { da > 0.0 };
                tr.segmentFractions = null;
                tr.didSplit = true;
                return tr;
            }
            // For finite distances one branch above always returns; a NaN distance makes every
            // comparison false and ends here.
            throw new InvalidOperationException("Something wrong in algorithm (NaN coordinates?)");
        }

        /// <summary>
        /// Split assuming plane is defined. Return as quickly as possible, using a cached context and result
        /// </summary>
        /// <param name="context">results cached</param>
        /// <returns></returns>
        public static int PlaneSplit(PlaneSplitContext context)
        {
            // The context fields below are copied into local vars to avoid further dereferencing steps. This may be over-stringent performance microtuning.
            double ox = context.x;
            double oy = context.y;
            double oz = context.z;
            double nx = context.nx;
            double ny = context.ny;
            double nz = context.nz;
            // Same signed distances as the array overload, read from the context's cached
            // components.
            double da = (context.p0x - ox) * nx + (context.p0y - oy) * ny + (context.p0z - oz) * nz;
            double db = (context.p1x - ox) * nx + (context.p1y - oy) * ny + (context.p1z - oz) * nz;
            double dc = (context.p2x - ox) * nx + (context.p2y - oy) * ny + (context.p2z - oz) * nz;

            if (da > -1e-8 && da < 1e-8) da = 0.0;
            if (db > -1e-8 && db < 1e-8) db = 0.0;
            if (dc > -1e-8 && dc < 1e-8) dc = 0.0;
            double da_db = da * db;
            double db_dc = db * dc;
            double dc_da = dc * da;

            var result = context.Result;
            // Cleared first so every unsplit exit leaves it false; it is only true when this call
            // rewrote triangleFractions.
            result.IsTriangleChanged = false;
            // Whole triangle on one side: return 0 for the positive side and 1 for the negative.
            // No fractions are written, so callers use the original corners.
            if (da_db > 0.0 && db_dc > 0.0 && dc_da > 0.0)
            {
                result.NumberOfSegmentFractions = 0;
                return da > 0.0 ? 0 : 1;
            }

            // Coplanar triangle: 0 pieces and no segment.
            if (dc == 0.0 && db == 0.0 && da == 0.0)
            {
                result.NumberOfSegmentFractions = 0;
                return 0;
            }

            var w1 = PlaneSplitContext.w1;
            var w2 = PlaneSplitContext.w2;
            var w3 = PlaneSplitContext.w3;
            double[][] segments;
            
            // The return value counts pieces on the non-positive side; the on-plane edge is
            // reported as a segment only alongside that count of 1.
            if (da == 0.0 && db == 0.0)
            {
                // points one and two are on the plane
                segments = result.segmentFractions;
                if (dc > 0.0)
                    result.NumberOfSegmentFractions = 0;
                else
                {
                    result.NumberOfSegmentFractions = 2;
                    segments[0] = w2;
                    segments[1] = w1;
                }
                return dc > 0.0 ? 0 : 1;
            }
            if (da == 0.0 && dc == 0.0)
            {
                // points one and three are on the plane
                segments = result.segmentFractions;
                if (db > 0.0)
                    result.NumberOfSegmentFractions = 0;
                else
                {
                    result.NumberOfSegmentFractions = 2;
                    segments[0] = w1;
                    segments[1] = w3;
                }
                return db > 0.0 ? 0 : 1;
            }
            if (db == 0.0 && dc == 0.0)
            {
                // points two and three are on the plane
                segments = result.segmentFractions;
                if (da > 0.0)
                    result.NumberOfSegmentFractions = 0;
                else
                {
                    result.NumberOfSegmentFractions = 2;
                    segments[0] = w3;
                    segments[1] = w2;
                }
                return da > 0.0 ? 0 : 1;
            }

            bool separate_a = da_db < 0.0;
            bool separate_b = db_dc < 0.0;
            bool separate_c = dc_da < 0.0;

            // Negated plane offset, as in the array overload, paired with the raw dot products
            // below for Intersection.
            double pa = -nx * ox - ny * oy - nz * oz;
            double pax = context.p0x * nx + context.p0y * ny + context.p0z * nz;
            double pbx = context.p1x * nx + context.p1y * ny + context.p1z * nz;
            double pcx = context.p2x * nx + context.p2y * ny + context.p2z * nz;

            double f12 = separate_a ? Intersection(pax, pbx, pa) : 0.0;
            double f23 = separate_b ? Intersection(pbx, pcx, pa) : 0.0;
            double f31 = separate_c ? Intersection(pcx, pax, pa) : 0.0;
            // Fills the context's reusable w12, w23 and w31 arrays; the fractions written below
            // are references to them and change on the next call.
            context.SetWeights(f12, f23, f31);
            var w12 = context.w12;
            var w23 = context.w23;
            var w31 = context.w31;
            result.IsTriangleChanged = true;

            // Vertex 3 is alone. Only the triangles on the non-positive side are written: two from
            // the 1-2 side when da <= 0, and the corner at vertex 3 when dc <= 0. triangleCount counts them
            // and pos is the next free slot.
            if (dc_da < 0.0 && db_dc < 0.0)
            {
                // special case 1
                int triangleCount;
                int pos;
                double[][] tri = result.triangleFractions;
                if (da <= 0.0)
                {
                    tri[0] = w1; tri[1] = w2; tri[2] = w31;
                    tri[3] = w2; tri[4] = w23; tri[5] = w31;
                    pos = 6; triangleCount = 2;
                }
                else
                {
                    triangleCount = pos = 0;
                }
                if (dc <= 0.0)
                {
                    triangleCount++;
                    tri[pos++] = w23; tri[pos++] = w3; tri[pos] = w31;
                }
                result.NumberOfSegmentFractions = 2;
                segments = result.segmentFractions;
                // Segment order flips with the side of vertex 3, matching the array overload.
                if (dc > 0.0)
                {
                    segments[0] = w31; segments[1] = w23;
                }
                else
                {
                    segments[0] = w23; segments[1] = w31;
                }
                // Only the first triangleCount * 3 slots of triangleFractions are valid; later
                // slots may hold values from earlier calls.
                return triangleCount;
            }
            
            // Vertex 1 alone; the layout is rotated to 2, 3, 1 and the count is again 2 or 1.
            if (da_db < 0.0 && dc_da < 0.0)
            {
                // special case 2
                int triangleCount;
                int pos;
                double[][] tri = result.triangleFractions;
                if (db <= 0.0)
                {
                    tri[0] = w2; tri[1] = w3; tri[2] = w12;
                    tri[3] = w3; tri[4] = w31; tri[5] = w12;
                    pos = 6; triangleCount = 2;
                }
                else
                {
                    triangleCount = pos = 0;
                }
                if (da <= 0.0)
                {
                    triangleCount++;
                    tri[pos++] = w31; tri[pos++] = w1; tri[pos] = w12;
                }
                result.NumberOfSegmentFractions = 2;
                segments = result.segmentFractions;
                if (da > 0.0)
                {
                    segments[0] = w12; segments[1] = w31;
                }
                else
                {
                    segments[0] = w31; segments[1] = w12;
                }
                return triangleCount;
            }
            
            // Vertex 2 alone; corners rotated to 3, 1, 2.
            if (db_dc < 0.0 && da_db < 0.0)
            {
                // special case 3
                int triangleCount;
                int pos;
                double[][] tri = result.triangleFractions;
                if (dc <= 0.0)
                {
                    tri[0] = w3; tri[1] = w1; tri[2] = w23;
                    tri[3] = w1; tri[4] = w12; tri[5] = w23;
                    pos = 6; triangleCount = 2;
                }
                else
                {
                    triangleCount = pos = 0;
                }
                if (db <= 0.0)
                {
                    triangleCount++;
                    tri[pos++] = w12; tri[pos++] = w2; tri[pos] = w23;
                }
                result.NumberOfSegmentFractions = 2;
                segments = result.segmentFractions;
                if (db > 0.0)
                {
                    segments[0] = w23; segments[1] = w12;
                }
                else
                {
                    segments[0] = w12; segments[1] = w23;
                }
                return triangleCount;
            }
            // Vertex 3 on the plane with edge 1-2 crossing: da and db have opposite signs, so
            // exactly one of the two single-triangle branches runs and the count is 1.
            if (dc == 0.0)
            {
                if (separate_a)
                {
                    int triangleCount;
                    int pos;
                    double[][] tri = result.triangleFractions;
                    if (da <= 0.0)
                    {
                        triangleCount = 1;
                        tri[0] = w1;
                        tri[1] = w12;
                        tri[2] = w3;
                        pos = 3;
                    }
                    else
                    {
                        triangleCount = pos = 0;
                    }
                    if (db <= 0.0)
                    {
                        triangleCount++;
                        tri[pos++] = w3;
                        tri[pos++] = w12;
                        tri[pos] = w2;
                    }
                    result.NumberOfSegmentFractions = 2;
                    segments = result.segmentFractions;
                    if (da > 0.0)
                    {
                        segments[0] = w12;
                        segments[1] = w3;
                    }
                    else
                    {
                        segments[0] = w3;
                        segments[1] = w12;
                    }
                    return triangleCount;
                }
            }
            
            // Vertex 1 on the plane with edge 2-3 crossing; same pattern with corners rotated.
            if (da == 0.0)
            {
                if (separate_b)
                {
                    int triangleCount;
                    int pos;
                    double[][] tri = result.triangleFractions;
                    if (db <= 0.0)
                    {
                        triangleCount = 1;
                        tri[0] = w2;
                        tri[1] = w23;
                        tri[2] = w1;
                        pos = 3;
                    }
                    else
                    {
                        triangleCount = 0;
                        pos = 0;
                    }
                    if (dc <= 0.0)
                    {
                        triangleCount++;
                        tri[pos++] = w1;
                        tri[pos++] = w23;
                        tri[pos] = w3;
                    }
                    result.NumberOfSegmentFractions = 2;
                    segments = result.segmentFractions;
                    if (db > 0.0)
                    {
                        segments[0] = w23;
                        segments[1] = w1;
                    }
                    else
                    {
                        segments[0] = w1;
                        segments[1] = w23;
                    }
                    return triangleCount;
                }
            }

            // Vertex 2 on the plane with edge 3-1 crossing.
            if (db == 0.0)
            {
                if (separate_c)
                {
                    int triangleCount;
                    int pos;
                    double[][] tri = result.triangleFractions;
                    if (dc <= 0.0)
                    {
                        triangleCount = 1;
                        tri[0] = w3;
                        tri[1] = w31;
                        tri[2] = w2;
                        pos = 3;
                    }
                    else
                    {
                        triangleCount = 0;
                        pos = 0;
                    }
                    if (da <= 0.0)
                    {
                        triangleCount++;
                        tri[pos++] = w2;
                        tri[pos++] = w31;
                        tri[pos] = w1;
                    }
                    result.NumberOfSegmentFractions = 2;
                    segments = result.segmentFractions;
                    if (dc > 0.0)
                    {
                        segments[0] = w31;
                        segments[1] = w2;
                    }
                    else
                    {
                        segments[0] = w2;
                        segments[1] = w31;
                    }
                    return triangleCount;
                }
            }
            // One corner touches the plane and the others share a side: the triangle is unchanged,
            // counted by the side of a non-zero corner.
            result.IsTriangleChanged = false;
            if (da == 0.0)
            {
                result.NumberOfSegmentFractions = 0;
                return dc > 0.0 ? 0 : 1;
            }
            if (db == 0.0)
            {
                result.NumberOfSegmentFractions = 0;
                return da > 0.0 ? 0 : 1;
            }
            if (dc == 0.0)
            {
                result.NumberOfSegmentFractions = 0;
                return da > 0.0 ? 0 : 1;
            }
            // Reached only when a distance is NaN, as in the array overload.
            throw new InvalidOperationException("Something wrong in algorithm (NaN coordinates?)");
        }

        /// <summary>
        /// Point where segment a-b meets the plane, with da and db raw dot products with the normal
        /// and d the negated offset; t runs from 0 at a to 1 at b.
        /// </summary>
        private static Point3D Intersection(Point3D a, Point3D b, double da, double db, double d, out double t)
        {
            t = (-d - da) / (db - da);
            Point3D p = a + (b - a) * t;
            return p;
        }

        private static double Intersection(double da, double db, double d)
        {
            // Returns db / (db - da) for the signed distances, the weight on the first corner.
            // Example: signed distances 1 and -3 give t = 1 + 1/(-4) = 0.75, and 0.75*1 +
            // 0.25*(-3) = 0.
            double t = 1 + (d + da) / (db - da);
            return t;
        }

        /// <summary>
        /// Context for repeated finite state operations; all results are cached to prevent minor allocations/deallocations.
        /// This does introduce fragility/programmer-error/difficulty-in-understanding.
        /// </summary>
        public class PlaneSplitContext
        {
            /// <summary>
            /// Shared by every context; the results hold references to these arrays, so writing
            /// into them would change every result.
            /// </summary>
            internal static double[] w1 = new[] { 1.0, 0.0, 0.0 };
            internal static double[] w2 = new[] { 0.0, 1.0, 0.0 };
            internal static double[] w3 = new[] { 0.0, 0.0, 1.0 };
            /// <summary>
            /// Reused by every PlaneSplit(context) call; its arrays are overwritten each time.
            /// </summary>
            public TriangleSplitResult Result;

            private Point3D p0;
            private Point3D p1;
            private Point3D p2;
            internal double nx;
            internal double ny;
            internal double nz;
            /// <summary>
            /// Plane origin components.
            /// </summary>
            internal double x;
            internal double y;
            internal double z;
            /// <summary>
            /// Flat copies of the corners, kept in step by the P0-P2 setters and read by the fast
            /// split and point mapping.
            /// </summary>
            internal double p0x;
            internal double p0y;
            internal double p0z;
            internal double p1x;
            internal double p1y;
            internal double p1z;
            internal double p2x;
            internal double p2y;
            internal double p2z;

            /// <summary>
            /// Crossing-point weights, rewritten by SetWeights on every split that crosses.
            /// </summary>
            internal double[] w12 = new double[3];
            internal double[] w23 = new double[3];
            internal double[] w31 = new double[3];
            
            /// <summary>
            /// Sets the corners through the properties so the cached components are filled at once.
            /// </summary>
            public PlaneSplitContext(Point3D p0, Point3D p1, Point3D p2, Vector3D normal, Point3D origin)
            {
                P0 = p0;
                P1 = p1;
                P2 = p2;
                Result = new TriangleSplitResult();
                nx = normal.x;
                ny = normal.y;
                nz = normal.z;
                x = origin.x;
                y = origin.y;
                z = origin.z;
            }

            /// <summary>
            /// Leaves the corner components at zero; set P0, P1 and P2 before splitting.
            /// </summary>
            public PlaneSplitContext(Vector3D normal, Point3D origin)
            {
                Result = new TriangleSplitResult();
                nx = normal.x;
                ny = normal.y;
                nz = normal.z;
                x = origin.x;
                y = origin.y;
                z = origin.z;
            }

            /// <summary>
            /// Same layout as the fractions array in the allocating overload: each triple weights
            /// only the two corners of its edge.
            /// </summary>
            internal void SetWeights(double f12, double f23, double f31)
            {
                w12[0] = f12;
                w12[1] = 1.0 - f12;
                w12[2] = 0.0;

                w23[0] = 0.0;
                w23[1] = f23;
                w23[2] = 1 - f23;

                w31[0] = 1 - f31;
                w31[1] = 0.0;
                w31[2] = f31;
            }

            public Point3D P0
            {
                get { return p0; }
                set
                {
                    // Storing the point and its components together keeps the cache and the
                    // property consistent; the other setters do the same.
                    p0 = value;
                    p0x = value.x;
                    p0y = value.y;
                    p0z = value.z;
                }
            }

            public Point3D P1
            {
                get { return p1; }
                set
                {
                    p1 = value;
                    p1x = value.x;
                    p1y = value.y;
                    p1z = value.z;
                }
            }

            public Point3D P2
            {
                get { return p2; }
                set
                {
                    p2 = value;
                    p2x = value.x;
                    p2y = value.y;
                    p2z = value.z;
                }
            }
        }

        /// <summary>
        /// The result of the splitting of a finite element triangle - fraction lists keep track of the barycentric fraction of segments or full triangles. 
        /// Points in these lists are converted to 3-D points in SplitSegments and SplitTriangles, respectively.
        /// </summary>
        public class TriangleSplitResult
        {
            /// <summary>
            /// Holds barycentric weights for the points of the split triangles, three per triangle
            /// </summary>
            internal double[][] triangleFractions = new double[9][];
            /// <summary>
            /// Holds barycentric weights for the end points of the split segment
            /// </summary>
            internal double[][] segmentFractions = new double[2][];
            /// <summary>
            /// How many entries of segmentFractions the fast path filled: 0 or 2.
            /// </summary>
            internal int NumberOfSegmentFractions;
            /// <summary>
            /// Is each point above (>0) or below (&lt;0) the splitting plane
            /// </summary>
            internal bool[] isAbove = new bool[3];
            /// <summary>
            /// 3-D points corresponding to triangle fractions
            /// </summary>
            internal Point3D[] SplitTriangles = new Point3D[9];
            /// <summary>
            /// 3-D points corresponding to segment fractions
            /// </summary>
            internal Point3D[] SplitSegments = new Point3D[2];
            /// <summary>
            /// Backing field for DidSplit, set only by the allocating overload.
            /// </summary>
            internal bool didSplit;
            /// <summary>
            /// Set only by the fast path: true when this call wrote new fractions.
            /// </summary>
            internal bool IsTriangleChanged;

            /// <summary>
            /// Did the splitting process split the triangle
            /// </summary>
            public bool DidSplit
            {
                get { return didSplit; }
                set { didSplit = value; }
            }

            /// <summary>
            /// Get 3-D points corresponding to points in increasing positive relative to a plane
            /// </summary>
            /// <param name="p1">First point of triangle corresponding to first point created by splitting</param>
            /// <param name="p2">Second point of triangle corresponding to second point created by splitting</param>
            /// <param name="p3">Third point of triangle corresponding to third point created by splitting</param>
            /// <returns></returns>
            public Point3D[] GetSplitTriangles(Point3D p1, Point3D p2, Point3D p3)
            {
                // Maps every stored fraction, so the point array has one entry per fraction, three
                // per piece.
                return GetSplitPoints(new[] { p1, p2, p3 }, triangleFractions);
            }

            internal Point3D[] GetSplitTriangles(Point3D[] tri)
            {
                return GetSplitPoints(tri, triangleFractions);
            }

            public Point3D[] GetSplitTrianglesFast(PlaneSplitContext context, int nTriangles)
            {
                var splitTriangles = SplitTriangles;
                // Writes into the reused SplitTriangles array; nTriangles should be the count
                // returned by PlaneSplit(context), at most 3 for nine slots.
                for (int i = 0; i < nTriangles * 3; i++)
                {
                    var fraction = triangleFractions[i];
                    var w12 = fraction[0];
                    var w23 = fraction[1];
                    var w31 = fraction[2];
                    // Barycentric combination of the cached corners; e.g. weights (0.75, 0.25, 0)
                    // give the point a quarter of the way from corner 0 toward corner 1.
                    splitTriangles[i].x = w12 * context.p0x + w23 * context.p1x + w31 * context.p2x;
                    splitTriangles[i].y = w12 * context.p0y + w23 * context.p1y + w31 * context.p2y;
                    splitTriangles[i].z = w12 * context.p0z + w23 * context.p1z + w31 * context.p2z;
                }
                return splitTriangles;
            }
            
            /// <summary>
            /// Get 3-D points corresponding to segments
            /// </summary>
            /// <param name="p1">First point of triangle corresponding to first point created by splitting</param>
            /// <param name="p2">Second point of triangle corresponding to second point created by splitting</param>
            /// <param name="p3">Third point of triangle corresponding to third point created by splitting</param>
            /// <returns></returns>
            public Point3D[] GetSplitSegments(Point3D p1, Point3D p2, Point3D p3)
            {
                // Returns null when segmentFractions is null, as in the unsplit and touching cases
                // of the allocating overload.
                return GetSplitPoints(new[] { p1, p2, p3 }, segmentFractions);
            }

            public Point3D[] GetSplitSegments(Point3D[] tri)
            {
                return GetSplitPoints(tri, segmentFractions);
            }

            public Point3D[] GetSplitSegmentsFast(PlaneSplitContext context)
            {
                var splitSegments = SplitSegments;
                // Uses NumberOfSegmentFractions, so only the fast path's count is honoured; the
                // array returned is shared and reused.
                for (int i = 0; i < NumberOfSegmentFractions; i++)
                {
                    var fraction = segmentFractions[i];
                    var w12 = fraction[0];
                    var w23 = fraction[1];
                    var w31 = fraction[2];
                    splitSegments[i].x = w12 * context.p0x + w23 * context.p1x + w31 * context.p2x;
                    splitSegments[i].y = w12 * context.p0y + w23 * context.p1y + w31 * context.p2y;
                    splitSegments[i].z = w12 * context.p0z + w23 * context.p1z + w31 * context.p2z;
                }
                return splitSegments;
            }

            /// <summary>
            /// Interpolates per-corner values (one per vertex) at each split point with the same
            /// weights used for positions.
            /// </summary>
            public double[] GetNodeValues(double v1, double v2, double v3)
            {
                return SplitNodeValues(v1, v2, v3, triangleFractions);
            }

            /// <summary>
            /// Get/Set which of three points are "above" or "below" the splitting plane
            /// </summary>
            public bool[] IsAbove
            {
                get { return isAbove; }
                set { isAbove = value; }
            }

            /// <summary>
            /// Get/Set barycentric weights for the end points of the split segment.
            /// </summary>
            public double[][] SegmentFractions
            {
                get { return segmentFractions; }
                set { segmentFractions = value; }
            }

            /// <summary>
            /// Get/Set fractions corresponding to each of three points (up to nine points)
            /// </summary>
            public double[][] TriangleFractions
            {
                get { return triangleFractions; }
                set { triangleFractions = value; }
            }

            private static Point3D[] GetSplitPoints(Point3D[] tri, double[][] fractions)
            {
                // A null fraction list means no points of that kind, reported as null.
                if (fractions == null)
                {
                    return null;
                }
                var splits = new Point3D[fractions.Length];
                for (int i = 0; i < fractions.Length; i++)
                {
                    var fraction = fractions[i];
                    var w12 = fraction[0];
                    var w23 = fraction[1];
                    var w31 = fraction[2];
                    // Weights are applied to the corner coordinates in order, so tri must list the
                    // corners in the order the split used.
                    splits[i] = new Point3D(w12 * tri[0].X + w23 * tri[1].X + w31 * tri[2].X, w12 * tri[0].Y + w23 * tri[1].Y + w31 * tri[2].Y, w12 * tri[0].Z + w23 * tri[1].Z + w31 * tri[2].Z);
                }
                return splits;
            }

            private static double[] SplitNodeValues(double v1, double v2, double v3, double[][] nodeFractions)
            {
                var splits = new double[nodeFractions.Length];
                for (int i = 0; i < nodeFractions.Length; i++)
                {
                    var fraction = nodeFractions[i];
                    // Unfilled slots are skipped and leave 0 in the output.
                    if (fraction != null)
                    {
                        var w12 = fraction[0];
                        var w23 = fraction[1];
                        var w31 = fraction[2];
                        splits[i] = w12 * v1 + w23 * v2 + w31 * v3;
                    }
                }
                return splits;
            }
        }
    }

    /// <summary>
    /// Represents a one-dimensional point.
    /// </summary>
    public struct Parameter1D
    {
        /// <summary>
        /// Initializes an instance of <see cref="Parameter1D"/>.
        /// </summary>
        /// <param name="param"></param>
        public Parameter1D(double param) : this()
        {
           
            // The this() chain zero-initialises the struct so the auto-property setter may be
            // called in the constructor.
            Parameter = param;
        }

        /// <summary>
        /// The one-dimensional parameter.
        /// </summary>
        public double Parameter { get; private set; }
    }

    /// <summary>
    /// Represents a two-dimensional point.
    /// </summary>
    public struct Parameter2D
    {
        /// <summary>
        /// Initializes an instance of <see cref="Parameter2D"/>.
        /// </summary>
        /// <param name="u"></param>
        /// <param name="v"></param>
        public Parameter2D(double u, double v) : this()
        {
            
            // The this() chain lets both auto-properties be assigned before the struct is fully
            // initialised.
            U = u;
            V = v;
        }

        /// <summary>
        /// The U-component of the two-dimensional parameter.
        /// </summary>
        public double U { get; private set; }
        /// <summary>
        /// The V-component of the two-dimensional parameter.
        /// </summary>
        public double V { get; private set; }
    }

    /// <summary>
    /// Represents an orientation in three-dimensional space.
    /// </summary>
    public struct Orientation3D
    {
        /// <summary>
        /// Initializes an instance of <see cref="Orientation3D"/>.
        /// </summary>
        /// <param name="x"></param>
        public Orientation3D(Vector3D x) : this()
        {
            // World Z is the default reference for building a frame around x.
            X = x;
            Z = new Vector3D(0.0, 0.0, 1.0);
            var crossed = Vector3D.CrossProduct(X, Z);
            // When x is parallel to world Z the cross product vanishes, so world Y is used
            // instead; e.g. x = (0,0,2) ends with Z pointing along +Y.
            if (crossed.Length == 0.0)
            {
                Z = new Vector3D(0.0, 1.0, 0.0);
            }
            var xn = X;
            xn.Normalize();
            var zn = Z;
            zn.Normalize();
            // temp is perpendicular to both X and the reference, giving the Y direction.
            var temp = Vector3D.CrossProduct(Z, X);
            temp.Normalize();
            // Rebuilding Z as X × temp makes it perpendicular to X within the plane of X and the
            // reference; e.g. x = (1,1,0) gives temp along (-1,1,0) and Z along (0,0,1).
            Z = Vector3D.CrossProduct(X, temp);
            Z.Normalize();
        }

        /// <summary>
        /// Initializes an instance of <see cref="Orientation3D"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        public Orientation3D(Vector3D x, Vector3D z) : this()
        {
            X = x;
            Z = z;
            var xn = X;
            xn.Normalize();
            var zn = Z;
            zn.Normalize();
            // Same rebuild as the single-axis constructor, with the given z as the reference, so
            // the stored Z is perpendicular to X even when z was not.
            var temp = Vector3D.CrossProduct(Z, X);
            temp.Normalize();
            Z = Vector3D.CrossProduct(X, temp);
            Z.Normalize();
        }

        /// <summary>
        /// X-axis.
        /// </summary>
        public Vector3D X { get; private set; }
        /// <summary>
        /// Y-axis.
        /// </summary>
        public Vector3D Y
        {
            // Computed on every read from Z and X, so it stays perpendicular to both.
            get { return Vector3D.CrossProduct(Z, X); }
        }

        /// <summary>
        /// Z-axis.
        /// </summary>
        public Vector3D Z { get; private set; }
    }
}
