/*
 * Defines mesh models whose geometry comes from shape properties. MeshGeometryModel takes a mesh
 * the caller builds, while ShapeModel subclasses store their fields through Set, which marks each
 * change as affecting geometry, and rebuild in UpdateGeometry by running Build into a fresh
 * builder with normals. Pipes, cones, arrows and rectangle frames are made of AddFrustum sides,
 * which are open tubes between two points, and the cuboid adds its walls and faces as regular
 * meshes.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A model of a mesh geometry the caller builds (see <see cref="MeshGeometryBuilder"/>).
    /// </summary>
    public class MeshGeometryModel : GeometryModel
    {
        public MeshGeometryModel(IGraphicsFactory factory)
            : base(factory)
        {
        }
    }

    /// <summary>
    /// A mesh model whose mesh is built from its shape properties (see <see cref="Build"/>) when they change.
    /// </summary>
    public abstract class ShapeModel : GeometryModel
    {
        /// <summary>
        /// Twelve segments around is the default for every subclass.
        /// </summary>
        private int divisions = 12;

        protected ShapeModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Segments around round shapes.
        /// </summary>
        public int Divisions
        {
            get { return divisions; }
            set { SetValue(ref divisions, value, "Divisions", PropertyChangeFlags.AffectsGeometry); }
        }

        protected void Set<T>(ref T field, T value, string name)
        {
            SetValue(ref field, value, name, PropertyChangeFlags.AffectsGeometry);
        }

        protected override void UpdateGeometry()
        {
            // A new builder each time, so the old mesh is replaced and not extended.
            var builder = new MeshGeometryBuilder(true, false);
            Build(builder);
            Geometry = builder.ToMeshGeometry(Factory);
        }

        protected abstract void Build(MeshGeometryBuilder builder);

        /// <summary>
        /// Adds the side of a frustum from p0 (diameter d0) to p1 (diameter d1).
        /// </summary>
        protected void AddFrustum(MeshGeometryBuilder builder, Point3D p0, Point3D p1, double d0, double d1)
        {
            var axis = p1 - p0;
            // Coincident end points add nothing.
            if (axis.Length == 0)
            {
                return;
            }

            axis.Normalize();
            // The reference is Z unless the axis is close to Z, where X is used instead, so the
            // cross product never comes from nearly parallel vectors.
            var u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            // axis and u are perpendicular unit vectors, so v is a unit vector, and u and v span
            // the plane of each ring.
            var v = Vector3D.CrossProduct(axis, u);
            // Two rings of divisions + 1 points; the last point repeats the first at 2 pi, so the
            // tube closes without a closed flag. With 12 divisions that is 26 vertices and 24
            // triangles.
            var points = new Point3D[2, divisions + 1];
            for (var j = 0; j <= divisions; j++)
            {
                var a = 2 * Math.PI * j / divisions;
                var r = (u * Math.Cos(a)) + (v * Math.Sin(a));
                points[0, j] = p0 + (r * (d0 / 2));
                // A diameter of 0 collapses a ring to one point, which makes the tip of a cone or
                // arrow head.
                points[1, j] = p1 + (r * (d1 / 2));
            }

            builder.AddRegularMesh(points);
        }
    }

    public class PipeModel : ShapeModel
    {
        private Point3D start;
        private Point3D end;
        private double innerDiameter;
        private double outerDiameter = 1;

        public PipeModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Start { get { return start; } set { Set(ref start, value, "Start"); } }

        public Point3D End { get { return end; } set { Set(ref end, value, "End"); } }

        public double InnerDiameter { get { return innerDiameter; } set { Set(ref innerDiameter, value, "InnerDiameter"); } }

        public double OuterDiameter { get { return outerDiameter; } set { Set(ref outerDiameter, value, "OuterDiameter"); } }

        protected override void Build(MeshGeometryBuilder builder)
        {
            AddFrustum(builder, start, end, outerDiameter, outerDiameter);
            if (innerDiameter > 0)
            {
                // A second tube, traced from end to start, adds the inner wall only when an inner
                // diameter is given.
                AddFrustum(builder, end, start, innerDiameter, innerDiameter);
            }
        }
    }

    public class ConeModel : ShapeModel
    {
        private Point3D bottom;
        private Point3D top;
        private double bottomDiameter = 1;
        private double topDiameter;

        public ConeModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Bottom { get { return bottom; } set { Set(ref bottom, value, "Bottom"); } }

        public Point3D Top { get { return top; } set { Set(ref top, value, "Top"); } }

        public double BottomDiameter { get { return bottomDiameter; } set { Set(ref bottomDiameter, value, "BottomDiameter"); } }

        public double TopDiameter { get { return topDiameter; } set { Set(ref topDiameter, value, "TopDiameter"); } }

        protected override void Build(MeshGeometryBuilder builder)
        {
            AddFrustum(builder, bottom, top, bottomDiameter, topDiameter);
        }
    }

    /// <summary>
    /// A shaft from Start with a head (a cone twice as wide, a fifth of the length) ending at End.
    /// </summary>
    public class ArrowModel : ShapeModel
    {
        private Point3D start;
        private Point3D end;
        private double diameter = 1;

        public ArrowModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Start { get { return start; } set { Set(ref start, value, "Start"); } }

        public Point3D End { get { return end; } set { Set(ref end, value, "End"); } }

        public double Diameter { get { return diameter; } set { Set(ref diameter, value, "Diameter"); } }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // The neck lies at 80% of the way; from (0, 0, 0) to (0, 0, 10) it is at (0, 0, 8).
            var neck = start + ((end - start) * 0.8);
            AddFrustum(builder, start, neck, diameter, diameter);
            // The head widens to twice the shaft diameter at the neck and narrows to a point at
            // End.
            AddFrustum(builder, neck, end, 2 * diameter, 0);
        }
    }

    /// <summary>
    /// The edges of a rectangle around Center in the plane normal to UpDirection, Length along LengthDirection,
    /// drawn as tubes of the diameter.
    /// </summary>
    public class RectangleFrameModel : ShapeModel
    {
        private Point3D center;
        private Vector3D upDirection = new Vector3D(0, 0, 1);
        private Vector3D lengthDirection = new Vector3D(1, 0, 0);
        private double length = 1;
        private double width = 1;
        private double diameter = 0.1;

        public RectangleFrameModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Center { get { return center; } set { Set(ref center, value, "Center"); } }

        public Vector3D UpDirection { get { return upDirection; } set { Set(ref upDirection, value, "UpDirection"); } }

        public Vector3D LengthDirection { get { return lengthDirection; } set { Set(ref lengthDirection, value, "LengthDirection"); } }

        public double Length { get { return length; } set { Set(ref length, value, "Length"); } }

        public double Width { get { return width; } set { Set(ref width, value, "Width"); } }

        public double Diameter { get { return diameter; } set { Set(ref diameter, value, "Diameter"); } }

        protected override void Build(MeshGeometryBuilder builder)
        {
            var l = lengthDirection;
            l.Normalize();
            // The width axis is UpDirection crossed with the length axis; with the defaults,
            // length 4 and width 2, the half-vectors are (2, 0, 0) and (0, 1, 0).
            var w = Vector3D.CrossProduct(upDirection, l);
            w.Normalize();
            l *= length / 2;
            w *= width / 2;
            // The corners go around the rectangle in order, so with those values they are (-2,
            // -1), (2, -1), (2, 1) and (-2, 1) at the center's height.
            var c = new[] { center - l - w, center + l - w, center + l + w, center - l + w };
            for (var i = 0; i < 4; i++)
            {
                // The modulo joins the fourth corner back to the first, which closes the frame.
                AddFrustum(builder, c[i], c[(i + 1) % 4], diameter, diameter);
            }
        }
    }

    /// <summary>
    /// A box: the axis-aligned rectangle of space it fills.
    /// </summary>
    public class CuboidModel : ShapeModel
    {
        private Rect3D rectangle;

        public CuboidModel(IGraphicsFactory factory) : base(factory) { }

        public Rect3D Rectangle { get { return rectangle; } set { Set(ref rectangle, value, "Rectangle"); } }

        protected override void Build(MeshGeometryBuilder builder)
        {
            var r = rectangle;
            // Each index picks the low or high end on its axis; P(1, 0, 1) is (X + SizeX, Y, Z +
            // SizeZ).
            Point3D P(int i, int j, int k) => new Point3D(r.X + (i * r.SizeX), r.Y + (j * r.SizeY), r.Z + (k * r.SizeZ));
            // The four walls: a bottom ring and a top ring of five points, where the fifth repeats
            // the first to close the loop, giving four quads.
            builder.AddRegularMesh(new[,] { { P(0, 0, 0), P(1, 0, 0), P(1, 1, 0), P(0, 1, 0), P(0, 0, 0) }, { P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1), P(0, 0, 1) } });
            // The bottom face; its rows step along X and its columns along Y, so by the AddGrid
            // rule its triangles face +Z.
            builder.AddRegularMesh(new[,] { { P(0, 0, 0), P(0, 1, 0) }, { P(1, 0, 0), P(1, 1, 0) } });
            // The top face has rows and columns swapped relative to the bottom, so its triangles
            // face -Z.
            builder.AddRegularMesh(new[,] { { P(0, 0, 1), P(1, 0, 1) }, { P(0, 1, 1), P(1, 1, 1) } });
        }
    }
}
