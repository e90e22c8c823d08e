/*
 * Describes a triangle by three vertex vectors and derives area, centroid, unit normal, distance
 * to its plane and a point-in-triangle test from them. The vertices are kept as the given objects.
 * Centre and Normal are computed on first use and cached, so later changes to the vertex objects
 * do not update them. The point tests build a LocalSystem from vertices and read the point's local
 * coordinates: z for the distance to the plane, y for the side of each edge.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    public class Triangle
    {
        #region Private methods

        private readonly Vector _p0;
        private readonly Vector _p1;
        private readonly Vector _p2;
        private readonly Vector[] _vertexNormals;
        private Vector _normal;
        private Vector _centre;

        #endregion

        #region Constructions/De-Constructions

        public Triangle(Vector p1, Vector p2, Vector p3)
        {
            _p0 = p1;
            _p1 = p2;
            _p2 = p3;
            _centre = null;
        }

        /// <summary>
        /// The given normal is stored as is and is not made unit length here.
        /// </summary>
        public Triangle(Vector p1, Vector p2, Vector p3, Vector normal)
        {
            _p0 = p1;
            _p1 = p2;
            _p2 = p3;
            _normal = normal;
            _centre = null;
        }

        #endregion 

        #region Public methods

        public double Area
        {
            get
            {
                Vector local_p0_p1 = new Vector(_p0, _p1);
                Vector local_p0_p2 = new Vector(_p0, _p2);
                Vector cross = Vector.cross(local_p0_p1, local_p0_p2);
                // Half the length of the edge cross product. Example: vertices (0,0,0), (1,0,0),
                // (0,1,0) give a cross product of length 1, so the area is 0.5.
                return 0.5 * cross.length();
            }
        }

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
                    // Average of the three vertices. Example: (0,0,0), (3,0,0), (0,3,0) give
                    // (1,1,0). A new vector is returned each call, so callers cannot alter the
                    // cache.
                    _centre.scale(1.0 / 3.0);
                }

                return new Vector(_centre);
            }
        }

        public bool Degenerated
        {
            get
            {
                // Only coincident vertices are detected; three distinct collinear points are not
                // flagged here.
                if (_p0.Equals(_p1) || _p1.Equals(_p2) || _p2.Equals(_p0))
                {
                    return true;
                }

                return false;
            }
        }

        public Vector Normal
        {
            get
            {
                if (_normal == null)
                {
                    // Both edges point the opposite way to those in Area; the two sign flips
                    // cancel in the cross product, so the normal has the same direction as Area's
                    // cross product.
                    Vector a = new Vector(_p1, _p0);
                    Vector b = new Vector(_p2, _p0);
                    _normal = Vector.cross(a, b);
                    _normal.unit();
                }

                // Unlike Centre, the cached vector object itself is returned.
                return _normal;
            }
        }

        public Vector P0
        {
            get { return _p0; }
        }

        public Vector P1
        {
            get { return _p1; }
        }

        public Vector P2
        {
            get { return _p2; }
        }

        public Vector[] Points
        {
            get
            {
                // A new array each call, but holding the same vertex objects.
                Vector[] points = { _p0, _p1, _p2 };
                return points;
            }
        }

        public Vector[] VertexNormals
        {
            get
            {
                if (_vertexNormals != null)
                {
                    return _vertexNormals;
                }

                // Without per-vertex normals, every vertex gets the face normal.
                Vector normal = Normal;
                Vector[] defaultVertexNormal = {normal, normal, normal};
                return defaultVertexNormal;
            }
        }

        public double DistancePointToPlane(Vector point)
        {
            // A null point yields a distance of 0.
            if (point == null)
            {
                return 0;
            }

            LocalSystem localSystem = new LocalSystem(P0, P1, P2);
            Vector localPoint = new Vector();
            localSystem.PointGlobalToLocal(point, localPoint);
            // The distance is the absolute local z coordinate, so points on either side of the
            // plane give the same value.
            return Math.Abs(localPoint.z);
        }

        public bool IsProjectedPointInside(Vector point, double tol)
        {
            if (point == null)
            {
                return false;
            }

            // The vertex list is doubled so that indices i+1 and i+2 wrap around: i=0 uses
            // p0,p1,p2, i=1 uses p1,p2,p0, and i=2 uses p2,p0,p1, giving one local system per
            // edge.
            List<Vector> polygon = new List<Vector>();
            polygon.AddRange(Points);
            polygon.AddRange(Points);

            bool isInside = true;
            for (int i = 0; i < 3 && isInside; i++)
            {
                LocalSystem localSystem = new LocalSystem(polygon[i], polygon[i + 1], polygon[i + 2]);
                Vector localPoint = new Vector();
                localSystem.PointGlobalToLocal(point, localPoint);
                // The point is rejected once its local y falls below -tol for any edge, and the
                // loop stops there. A positive tol accepts points slightly outside the triangle,
                // and a negative one demands a margin inside.
                if (localPoint.y < -tol)
                {
                    isInside = false;
                }
            }

            return isInside;
        }

        #endregion
    }
}
