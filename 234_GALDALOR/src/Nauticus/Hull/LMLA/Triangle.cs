using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Represents a triangle.
    /// </summary>
    public class Triangle
    {
        #region Private Fields
        private readonly Vector _p0;
        private readonly Vector _p1;
        private readonly Vector _p2;
        private Vector _normal;
        private Vector _centre;
        #endregion

        #region Constructions
        /// <summary>
        /// Constructor takes three vectors that represents the commers of the triangle.
        /// The point most be specified commmon in order.
        /// </summary>
        /// <param name="p1">The first vertex.</param>
        /// <param name="p2">The second vertex.</param>
        /// <param name="p3">The third vertex.</param>
        public Triangle(Vector p1, Vector p2, Vector p3)
        {
            _p0 = p1;
            _p1 = p2;
            _p2 = p3;
            _centre = null;
        }

        /// <summary>
        /// Constructor takes three vectors that represents the commers of the triangle
        /// and a normal.
        /// The point most be specified common in order. Ownership of the normal object
        /// is transfered.
        /// </summary>
        /// <param name="p1">The first vertex.</param>
        /// <param name="p2">The second vertex.</param>
        /// <param name="p3">The third vertex.</param>
        /// <param name="normal">The normal of the triangle.</param>
        public Triangle(Vector p1, Vector p2, Vector p3, Vector normal)
        {
            _p0 = p1;
            _p1 = p2;
            _p2 = p3;
            _normal = normal;
            _centre = null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Area of the triangle
        /// </summary>
        public double Area
        {
            get
            { 
                Vector a = new Vector(_p0, _p1);
                Vector b = new Vector(_p0, _p2);
                Vector c = Vector.cross(a, b);
                // Half the length of the cross product of two edge vectors, e.g. legs 3 and 4 at a
                // right angle give 6.
                double area = (double)(0.5 * c.length());
                return area;
            }
        }

        /// <summary>
        /// Returns a coordinate for the centre of the plate
        /// </summary>
        public Vector Centre
        {
            get
            {
                if (_centre == null)
                {
                    _centre = new Vector();
                    _centre.add(_p0);
                    _centre.add(_p1);
                    _centre.add(_p2);
                    _centre.scale(1.0 / 3.0);                    
                }
                // A copy is returned so callers can scale it, as Shell does, without changing the
                // cache.
                return new Vector(_centre);
            }
        }

        /// <summary>
        /// Returns <code>true</code> if this triangle is degenerated
        /// </summary>
        /// <returns>True if <code>p0.equals(p1)</code>,
        /// <code>p1.equals(p2)</code>, or <code>p2.equals(p0)</code>,
        /// is true. Otherwise false.</returns>
        public bool Degenerated
        {
            get
            {
                // Degenerate only when two vertices are equal; three distinct points on one line
                // are not caught, and their normal has zero length.
                if (_p0.Equals(_p1) || _p1.Equals(_p2) || _p2.Equals(_p0))
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
        }

        /// <summary>
        /// Unit normal for this triangle
        /// </summary>
        public Vector Normal
        {
            get
            {
                if (_normal == null)
                {
                    Vector v1 = new Vector(_p1, _p0);
                    Vector v2 = new Vector(_p2, _p0);
                    _normal = Vector.cross(v1, v2);
                    _normal.unit();
                }
                // The cached instance itself is returned, so a caller that changes it changes this
                // triangle's normal.
                return _normal;
            }
        }

        /// <summary>
        /// Vertice 0 - Read Only
        /// </summary>
        public Vector P0
        {
            get { return _p0; }
        }

        /// <summary>
        /// Vertice 1 - Read Only
        /// </summary>
        public Vector P1
        {
            get { return _p1; }
        }

        /// <summary>
        /// Vertice 2 - Read Only
        /// </summary>
        public Vector P2
        {
            get { return _p2; }
        }

        /// <summary>
        /// Returns an array with the three corner points
        /// </summary>
        public Vector[] Points
        {
            get
            { return new Vector[] { _p0, _p1, _p2 };} 
        }

        /// <summary>
        /// Returns an array of the base triangle vertex normals
        /// </summary>
        public Vector[] VertexNormals
        {
            get
            {
                Vector normal = this.Normal;
                return new Vector[] { normal, normal, normal }; //The three vertex normals are all the same
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Calculates the length of the z-distance from the point to the plane
        /// in the direction of the normal.
        /// </summary>
        /// <param name="point">Given vector</param>
        /// <returns></returns>
        public double DistancePointToPlane(Vector point)
        {
            if (point == null)
            { return 0.0; }

            LocalSystem local = new LocalSystem(this.P0, this.P1, this.P2);
            Vector localPoint = new Vector();
            local.PointGlobalToLocal(point, localPoint);
            // Absolute out-of-plane coordinate in the triangle's local system, so the side of the
            // plane is lost.
            return System.Math.Abs(localPoint.z);
        }

        /// <summary>
        /// Checks if a given point and the proected point are within a defined tolerance
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public bool IsProjectedPointInside(Vector point, double tol)
        {
            if (point == null)
            {
                return false;
            }
            List<Vector> local = new List<Vector>();
            local.AddRange(Points);
            // The points are listed twice so the index n+2 wraps round; each pass builds a system
            // on edge n and tests the point against it.
            local.AddRange(Points);

            bool retVal = true;
            for (int n = 0; n < 3 && retVal; n++)
            {
                LocalSystem ls = new LocalSystem(local[n], local[n + 1], local[n + 2]);
                Vector pLocal = new Vector();
                ls.PointGlobalToLocal(point, pLocal);
                // A point is taken as inside when no edge puts it more than tol on its negative
                // local y side; this depends on how LocalSystem orients y.
                if (pLocal.y < -tol)
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        #endregion
    }
}
