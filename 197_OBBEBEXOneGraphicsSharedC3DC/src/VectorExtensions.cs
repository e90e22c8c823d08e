using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivex.SelvaVan;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>Class VectorExtensions.</summary>
    public static class VectorExtensions
    {
        /// <summary>Converts to doublearr.</summary>
        /// <param name="points">The points.</param>
        /// <returns>DoubleArr.</returns>
        public static DoubleArr ToDoubleArr(this IList<Point> points)
        {
            // Points are flattened as x0, y0, x1, y1, so capacity is twice the count.
            DoubleArr doubleArr = new DoubleArr(points.Count * 2);
            foreach (Point p in points)
            {
                doubleArr.Add(p.X);
                doubleArr.Add(p.Y);
            }
            return doubleArr;
        }

        /// <summary>Converts to vec2farr.</summary>
        /// <param name="points">The points.</param>
        /// <returns>Vec2fArr.</returns>
        public static Vec2fArr ToVec2fArr(this IList<Point> points)
        {
            Vec2fArr vec2fArr = new Vec2fArr(points.Count);
            foreach (Point p in points)
            {
                vec2fArr.Add(new Vec2f((float)p.X, (float)p.Y));
            }
            return vec2fArr;
        }

        /// <summary>Converts to uintarr.</summary>
        /// <param name="indices">The indices.</param>
        /// <returns>UIntArr.</returns>
        public static UIntArr ToUIntArr(this IList<int> indices)
        {
            UIntArr uintArr = new UIntArr(indices.Count);
            foreach (int i in indices)
            {
                uintArr.Add((UInt32)i);
            }
            return uintArr;
        }

        /// <summary>Converts to array uintarr.</summary>
        /// <param name="indices">The indices.</param>
        /// <returns>ArrUIntArr.</returns>
        public static ArrUIntArr ToArrUIntArr(this IList<int> indices)
        {
            // Indices are read in pairs, one two-element array per pair; an odd count reads past
            // the end at the last pair.
            ArrUIntArr arrUintArr = new ArrUIntArr(indices.Count / 2);
            for (int i = 0; i < indices.Count; i += 2)
            {
                // Negative indices wrap to large unsigned values in the cast.
                arrUintArr.Add(new UIntArr() { (UInt32)indices[i], (UInt32)indices[i + 1] });
            }
            return arrUintArr;
        }

        /// <summary>
        /// Converts to one.
        /// </summary>
        /// <param name="m">The Mat4d.</param>
        /// <returns>Matrix3D.</returns>
        public static Matrix3D ToOne(this Mat4d m)
        {
            // Mat4d is read column by column into Matrix3D rows, transposing between the two
            // layouts; translation in column 3 ends up in OffsetX, OffsetY and OffsetZ.
            return new Matrix3D(
                m.rowCol(0, 0), m.rowCol(1, 0), m.rowCol(2, 0), m.rowCol(3, 0),
                m.rowCol(0, 1), m.rowCol(1, 1), m.rowCol(2, 1), m.rowCol(3, 1),
                m.rowCol(0, 2), m.rowCol(1, 2), m.rowCol(2, 2), m.rowCol(3, 2),
                m.rowCol(0, 3), m.rowCol(1, 3), m.rowCol(2, 3), m.rowCol(3, 3));
        }

        /// <summary>
        /// Converts to mat4d.
        /// </summary>
        /// <param name="m">The matrix.</param>
        /// <returns>Mat4d.</returns>
        public static Mat4d ToMat4d(this Matrix3D m)
        {
            // Inverse of ToOne: OffsetX..OffsetZ go back into the fourth column.
            return new Mat4d(
                m.M11, m.M21, m.M31, m.OffsetX,
                m.M12, m.M22, m.M32, m.OffsetY,
                m.M13, m.M23, m.M33, m.OffsetZ,
                m.M14, m.M24, m.M34, m.M44);
        }

        /// <summary>
        /// Converts to one.
        /// </summary>
        /// <param name="bb">The boundingbox.</param>
        /// <returns>Rect3D.</returns>
        public static Rect3D ToOne(this BoundingBox bb)
        {
            // An invalid box becomes Rect3D.Empty rather than a rectangle from meaningless
            // extremes.
            if (bb.IsValid)
            {
                return new Rect3D(ToPoint3D(bb.Minimum), ToPoint3D(bb.Maximum));
            }
            return Rect3D.Empty;
        }

        /// <summary>
        /// Converts to point3d.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>Point3D.</returns>
        public static Point3D ToPoint3D(this Vec3d v)
        {
            return new Point3D(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Converts to point3ds.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>System.Collections.Generic.IEnumerable&lt;Point3D&gt;.</returns>
        public static IEnumerable<Point3D> ToPoint3Ds(this IList<Point> points)
        {
            return points.Select(ToPoint3D);
        }

        /// <summary>
        /// Converts to point3d.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>Point3D.</returns>
        public static Point3D ToPoint3D(Point point)
        {
            // 2D points are placed on the z = 0 plane.
            return new Point3D(point.X, point.Y, 0);
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="ray">The ray.</param>
        /// <returns>Ray.</returns>
        public static Ray ToRay(this Ray3D ray)
        {
            return new Ray { Origin = ray.Origin.ToVec3d(), Direction = ray.Direction.ToVec3d() };
        }

        /// <summary>
        /// Converts to one.
        /// </summary>
        /// <param name="r">The ray.</param>
        /// <returns>Ray3D.</returns>
        public static Ray3D ToRay3D(this Ray r)
        {
            return new Ray3D(ToPoint3D(r.Origin), ToVector3D(r.Direction));
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>Vec3d.</returns>
        public static Vec3d ToVec3d(this Vector3D v)
        {
            return new Vec3d(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns>Vec3d.</returns>
        public static Vec3d ToVec3d(this Point3D p)
        {
            return new Vec3d(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>Vec3dArr.</returns>
        public static Vec3dArr ToVec3dArr(this IList<Point3D> points)
        {
            Vec3dArr arr = new Vec3dArr(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                arr.Add(points[i].ToVec3d());
            }
            return arr;
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="height">The height.</param>
        /// <returns>Vec3dArr.</returns>
        public static Vec3dArr ToVec3dArr(this IList<Point3D> points, double height)
        {
            Vec3dArr arr = new Vec3dArr(points.Count);
            foreach (Point3D point in points)
            {
                // Flips y for window coordinates with the origin at the top: with height 600, y =
                // 100 becomes 500.
                arr.Add(new Vec3d(point.X, height - point.Y, point.Z));
            }
            return arr;
        }

        /// <summary>
        /// Converts to c3dc.
        /// </summary>
        /// <param name="vectors">The vectors.</param>
        /// <returns>Vec3dArr.</returns>
        public static Vec3dArr ToVec3dArr(this IList<Vector3D> vectors)
        {
            Vec3dArr arr = new Vec3dArr(vectors.Count);
            for (int i = 0; i < vectors.Count; i++)
            {
                arr.Add(vectors[i].ToVec3d());
            }
            return arr;
        }

        /// <summary>
        /// Converts to one.
        /// </summary>
        /// <param name="v">The vector.</param>
        /// <returns>Vector3D.</returns>
        public static Vector3D ToVector3D(this Vec3d v)
        {
            return new Vector3D(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Converts to c3dcplane.
        /// </summary>
        /// <param name="p">The arg.</param>
        /// <returns>Plane.</returns>
        public static global::Ixrivex.SelvaVan.Plane ToC3DCPlane(this OBBEBEX.One.Geometry.Plane p)
        {
            // Plane coefficients are copied as they stand, so both sides must use the same
            // equation form.
            return new global::Ixrivex.SelvaVan.Plane(p.A, p.B, p.C, p.D);
        }
    }
}
