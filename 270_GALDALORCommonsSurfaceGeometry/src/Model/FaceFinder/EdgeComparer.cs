/*
 * Sorts edges meeting at one vertex by the angle each makes with a start edge, measured around the
 * plane normal after projecting every direction into the plane. The constructor fixes the vertex,
 * plane and projected start direction. Compare orders two edges by angle and, on a tie, compares
 * their directions taken slightly away from the vertex instead. Each comparison also writes the
 * angular gap onto the edges' AngleToNext and AngleToPrevious, so those values come from whichever
 * comparisons a sort happened to make.
 */
using System;
using System.Collections.Generic;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;


namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder
{
    public class EdgeComparer : IComparer<FaceFinderEdge>
    {
        /// <summary>
        /// Unit-length projected direction of the start edge; all angles are measured from it, so
        /// the start edge itself sorts at angle zero.
        /// </summary>
        private readonly Vector3D startEdgeDirection;
        private readonly Vertex vertex;
        private readonly Plane projectionPlane;

        public EdgeComparer(Vertex vertex, Plane plane, FaceFinderEdge start)
        {
            projectionPlane = plane;
            var direction = start.GetEdgeDirectionFromVertex(vertex);
            var newStartDirection = this.ProjectVectorOntoPlane(direction);
            startEdgeDirection = newStartDirection;
            this.vertex = vertex;
        }

        public int Compare(FaceFinderEdge lhs, FaceFinderEdge rhs)
        {
            // The same underlying edge compares equal without touching the angle fields.
            if (ReferenceEquals(lhs.Edge, rhs.Edge))
            {
                return 0;
            }
            var lhsdirection = lhs.GetEdgeDirectionFromVertex(vertex);
            var rhsdirection = rhs.GetEdgeDirectionFromVertex(vertex);

            lhsdirection = this.ProjectVectorOntoPlane(lhsdirection);
            rhsdirection = this.ProjectVectorOntoPlane(rhsdirection);

            // Both projected directions are normalized, so their squared lengths should agree; a
            // difference above Tolerance.SnapSquared means at least one did not come out as a unit
            // vector, and the comparison stops.
            if (Math.Abs(rhsdirection.LengthSquared - lhsdirection.LengthSquared) > Tolerance.SnapSquared)
            {
                throw new Exception("Error sorting Edges around Vertex: Error with directions");
            }

            var angleLhs = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, lhsdirection, projectionPlane.Normal);
            var angleRhs = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, rhsdirection, projectionPlane.Normal);

            // An edge along the start direction can yield an angle close to 2π; snapping it to
            // zero keeps it first instead of last.
            if (Math.Abs(angleLhs - (2 * Math.PI)) < Tolerance.Default)
            {
                angleLhs = 0.0;
            }
            if (Math.Abs(angleRhs - (2 * Math.PI)) < Tolerance.Default)
            {
                angleRhs = 0.0;
            }


            if (angleLhs < (angleRhs - Tolerance.Default))
            {
                lhs.AngleToNext = angleRhs - angleLhs;
                rhs.AngleToPrevious = angleRhs - angleLhs;
                return -1;
            }
            else if (angleLhs > (angleRhs + Tolerance.Default))
            {
                lhs.AngleToPrevious = angleLhs - angleRhs;
                rhs.AngleToNext = angleLhs - angleRhs;
                return 1;
            }
            else
            {
                // Read from the first measurement before the angles are recomputed, so it marks
                // that both edges leave the vertex along the start direction.
                var angleIsZero = Math.Abs(angleLhs) < Tolerance.Default;

                // The angles tie within Tolerance.Default, so the edges are told apart by their
                // directions a little way from the vertex, which can differ even when the
                // directions at the vertex coincide.
                lhsdirection = lhs.GetEdgeDirectionSlightlyAwayFromVertex(vertex);
                rhsdirection = rhs.GetEdgeDirectionSlightlyAwayFromVertex(vertex);

                lhsdirection = this.ProjectVectorOntoPlane(lhsdirection);
                rhsdirection = this.ProjectVectorOntoPlane(rhsdirection);

                if (Math.Abs(rhsdirection.LengthSquared - lhsdirection.LengthSquared) > Tolerance.SnapSquared)
                {
                    throw new Exception("Error sorting Edges around Vertex: Error with directions");
                }

                angleLhs = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, lhsdirection, projectionPlane.Normal);
                angleRhs = VectorMOFA.ComputeAngle2Pi(startEdgeDirection, rhsdirection, projectionPlane.Normal);

                if (angleIsZero)
                {
                    // Near zero the recomputed angles can straddle the wrap, one just above 0 and
                    // one just below 2π; the one above π sorts first and the gap crosses zero,
                    // e.g. angleLhs 0.1 and angleRhs 6.2 give 2π − 6.2 + 0.1 ≈ 0.18.
                    if (angleLhs < Math.PI && angleRhs > Math.PI)
                    {
                        lhs.AngleToPrevious = 2 * Math.PI - angleRhs + angleLhs;
                        rhs.AngleToNext = 2 * Math.PI - angleRhs + angleLhs;
                        return 1;
                    }

                    if (angleRhs < Math.PI && angleLhs > Math.PI)
                    {
                        lhs.AngleToNext = 2 * Math.PI - angleLhs + angleRhs;
                        rhs.AngleToPrevious = 2 * Math.PI - angleLhs + angleRhs;
                        return -1;
                    }

                    if (angleLhs < angleRhs)
                    {
                        lhs.AngleToNext = angleRhs - angleLhs;
                        rhs.AngleToPrevious = angleRhs - angleLhs;
                        return -1;
                    }
                    if (angleLhs > angleRhs)
                    {
                        lhs.AngleToPrevious = angleLhs - angleRhs;
                        rhs.AngleToNext = angleLhs - angleRhs;
                        return 1;
                    }
                    // Error edge seems to have equal direction
                    lhs.AngleToPrevious = 0.0; rhs.AngleToNext = 0.0;
                    return 0;
                }
                if (angleLhs < angleRhs)
                {
                    lhs.AngleToNext = angleRhs - angleLhs;
                    rhs.AngleToPrevious = angleRhs - angleLhs;
                    return -1;
                }
                if (angleLhs > angleRhs)
                {
                    lhs.AngleToPrevious = angleLhs - angleRhs;
                    rhs.AngleToNext = angleLhs - angleRhs;
                    return 1;
                }
                // Error edge seems to have equal direction
                lhs.AngleToPrevious = 0.0; rhs.AngleToNext = 0.0;
                return 0;
            }

        }

        /// <summary>
        /// Subtracts the component along the normal, v − (v·n)n, a true projection only if the
        /// normal has unit length, then normalizes through Vector3DS so only direction counts.
        /// </summary>
        private Vector3D ProjectVectorOntoPlane(Vector3D v)
        {
            Vector3D projectedVector;
            projectedVector = v - (Vector3D.DotProduct(v, projectionPlane.Normal) * projectionPlane.Normal);
            Vector3DS projectedVectorS = projectedVector;
            projectedVectorS.Normalize();
            projectedVector = projectedVectorS;
            
            return projectedVector;
        }

    }
}
