using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    /// <summary>
    /// Contains static methods for working with polygons.
    /// </summary>
    public static class PolygonHelper
    {
        /// <summary>
        /// Returns the area of a polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The area.</returns>
        public static double GetArea( IList<Point> polygon )
        {
            // Shoelace sum over consecutive vertex pairs only; the closing edge from the last
            // point back to the first is never added, so the result is the true area only when the
            // list repeats its first point at the end.
            double area = 0;
            int numOfPoints = polygon.Count;
            
            // With fewer than two points the loop does not run and the area is 0.
            for( int i = 0; i + 1 < numOfPoints; i++ )
                area += polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y;

            // The sign follows the winding: counter-clockwise vertices give a positive area,
            // clockwise a negative one. Example: (0,0),(1,0),(1,1),(0,1),(0,0) gives 2 * 0.5 = 1.
            return area * 0.5;
        }

        /// <summary>
        /// Returns the center of gravity of a polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The center.</returns>
        public static Point GetCentroid( IList<Point> polygon )
        {
            double totalArea = 0;
            double My = 0;
            double Mz = 0;
            int numOfPoints = polygon.Count;

            // Like GetArea, the closing edge is not added, so the polygon must be closed by
            // repeating its first point.
            for( int i = 0; i + 1 < numOfPoints; i++ ) {
                My += ( polygon[i].X + polygon[i + 1].X ) * ( polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y );
                Mz += ( polygon[i].Y + polygon[i + 1].Y ) * ( polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y );
                // totalArea holds twice the signed area, so the return divides by 3 * totalArea
                // (Cx = sum / (6A) with A = totalArea / 2).
                totalArea += polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y;
            }

            // A degenerate or unclosed polygon with zero summed area divides by zero here and
            // yields NaN or infinity instead of throwing.
            return new Point( My / 3 / totalArea, Mz / 3 / totalArea );
        }

        /// <summary>
        /// Returns the average of the vertices of a polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The point.</returns>
        public static Point3D GetCenter( IList<Point3D> polygon )
        {
            double x = 0;
            double y = 0;
            double z = 0;

            foreach( Point3D p in polygon ) {
                x += p.X;
                y += p.Y;
                z += p.Z;
            }

            int vertexCount = polygon.Count;
            // An empty list leaves the sums at zero and returns the origin rather than dividing by
            // zero.
            if( vertexCount != 0 ) {
                x /= vertexCount;
                y /= vertexCount;
                z /= vertexCount;
            }
            return new Point3D( x, y, z );
        }

        /// <summary>
        /// Returns the average of the vertices of a polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The point.</returns>
        public static Point GetCenter( IList<Point> polygon )
        {
            double x = 0;
            double y = 0;

            foreach( var p in polygon ) {
                x += p.X;
                y += p.Y;
            }

            int vertexCount = polygon.Count;
            // An empty list returns (0,0).
            if( vertexCount != 0 ) {
                x /= vertexCount;
                y /= vertexCount;
            }
            return new Point( x, y );
        }

        /// <summary>
        /// Returns the normal direction of all vertices of a polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The normal vector.</returns>
        public static Vector3D GetNormal( IList<Point3D> polygon )
        {
            double dirX = 0.0;
            double dirY = 0.0;
            double dirZ = 0.0;

            // Throws for an empty list; vertex 0 is the apex of a fan of triangles.
            var origin = polygon[0];
            for( int i = 1; i + 1 < polygon.Count; i++ ) {
                var p1 = polygon[i];
                var p2 = polygon[i + 1];
                // Each triangle contributes its cross product, weighted by its area, so a triangle
                // with collinear or repeated vertices adds nothing; the direction follows the
                // vertex winding.
                var direction = Vector3D.CrossProduct( p1 - origin, p2 - origin );
                dirX += direction.X;
                dirY += direction.Y;
                dirZ += direction.Z;
            }
            // If every triangle is degenerate, or the contributions cancel, the sum is the zero
            // vector before normalizing.
            return new Vector3D( dirX, dirY, dirZ ).Normalized();
        }

        /// <summary>
        /// Triangulates the polygon. The indices of the triangles are being put in <paramref name="indices"/>.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="indices">The indices of the triangles.</param>
        /// <returns>The number of triangles.</returns>
        public static int TriangulatePolygon( IList<int> polygon, IList<int> indices )
        {
            return TriangulatePolygon( polygon, indices, false );
        }

        /// <summary>
        /// Triangulates the polygon. The indices of the triangles are being put in <paramref name="indices"/>.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="indices">The indices of the triangles.</param>
        /// <param name="reverse">A value indicating whether to produce triangles which are ordered counter clockwise.</param>
        /// <returns>The number of triangles.</returns>
        public static int TriangulatePolygon( IList<int> polygon, IList<int> indices, bool reverse )
        {
            // With reverse set, the first and third corners swap, flipping the winding of every
            // triangle; the middle corner stays.
            Action<int, int, int> addTriangle = ( int p1, int p2, int p3 ) => {
                indices.Add( polygon[reverse ? p3 : p1] );
                indices.Add( polygon[p2] );
                indices.Add( polygon[reverse ? p1 : p3] );
            };

            int numOfPoints = polygon.Count;
            // Fixed patterns for 8, 6, 4 and 3 points: the outer corners are cut off first and the
            // remaining inner polygon is split last.
            if( numOfPoints == 8 ) {
                addTriangle( 0, 1, 7 );
                addTriangle( 1, 2, 3 );
                addTriangle( 3, 4, 5 );
                addTriangle( 5, 6, 7 );
                // The last two triangles cover the inner quadrilateral made of points 1, 3, 5 and
                // 7.
                addTriangle( 7, 1, 5 );
                addTriangle( 3, 5, 1 );
                return 6;
            } else if( numOfPoints == 6 ) {
                addTriangle( 0, 1, 5 );
                addTriangle( 1, 2, 3 );
                addTriangle( 3, 4, 5 );
                addTriangle( 1, 3, 5 );
                return 4;
            } else if( numOfPoints == 4 ) {
                addTriangle( 0, 1, 2 );
                addTriangle( 2, 3, 0 );
                return 2;
            } else if( numOfPoints == 3 ) {
                addTriangle( 0, 1, 2 );
                return 1;
            }

            // Fan triangulation
            int numOfTriangles = 0;
            // Fan from vertex 0 gives n - 2 triangles; fewer than 3 points add nothing and return
            // 0. The modulo never wraps because j + 2 < n.
            for( int j = 0; j + 2 < numOfPoints; j++ ) {
                int k = ( j + 1 ) % numOfPoints;
                int l = ( j + 2 ) % numOfPoints;
                addTriangle( 0, k, l );
                numOfTriangles++;
            }
            return numOfTriangles;
        }

        /// <summary>
        /// Whether the point lies in the plane of the (planar) polygon, within the tolerance, and inside it or on an
        /// edge within the tolerance. The test is made in the coordinate plane the polygon's normal points most along.
        /// </summary>
        public static bool IsPointInPolygon( Point3D point, Point3D[] polygon, double tolerance ) {
            if( polygon.Length < 3 ) {
                return false;
            }
            var normal = GetNormal( polygon );
            if( normal.Length > 0 ) {
                normal.Normalize();
                if( Math.Abs( Vector3D.DotProduct( point - polygon[0], normal ) ) > tolerance ) {
                    return false;
                }
            }
            // Drops the coordinate the normal points most along.
            var ax = Math.Abs( normal.X );
            var ay = Math.Abs( normal.Y );
            var az = Math.Abs( normal.Z );
            Func<Point3D, Point> project = ax >= ay && ax >= az ? p => new Point( p.Y, p.Z ) : ay >= az ? p => new Point( p.X, p.Z ) : p => new Point( p.X, p.Y );
            var pt = project( point );
            var inside = false;
            for( int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++ ) {
                var a = project( polygon[i] );
                var b = project( polygon[j] );
                var edge = b - a;
                var t = edge.LengthSquared > 0 ? Math.Max( 0, Math.Min( 1, ( ( pt - a ).X * edge.X + ( pt - a ).Y * edge.Y ) / edge.LengthSquared ) ) : 0;
                if( ( pt - new Point( a.X + t * edge.X, a.Y + t * edge.Y ) ).Length <= tolerance ) {
                    return true;
                }
                if( ( a.Y > pt.Y ) != ( b.Y > pt.Y ) && pt.X < ( b.X - a.X ) * ( pt.Y - a.Y ) / ( b.Y - a.Y ) + a.X ) {
                    inside = !inside;
                }
            }
            return inside;
        }
    } // class PolygonHelper
} // namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
