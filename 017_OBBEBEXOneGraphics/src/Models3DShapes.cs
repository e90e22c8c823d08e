/*
 * Builds parametric 3D shapes whose mesh is regenerated from their parameters. Each shape stores
 * its parameters through Set, which calls SetValue. When GeometryModel.UpdateModel sees those
 * names, it calls UpdateGeometry: a fresh MeshGeometryBuilder, the subclass's Build, and the
 * result assigned to Geometry, which is itself one of the names UpdateModel skips. Round parts all
 * come from AddFrustum, which sweeps a ring of Divisions + 1 points from one end to the other and
 * passes the two rings to AddRegularMesh as a two-row grid.
 */
using System;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A mesh model whose mesh is built from its shape properties (see <see cref="Build"/>) when they change.
    /// </summary>
    public abstract class ShapeModel : GeometryModel
    {
        /// <summary>
        /// Default of 12 segments around each ring; AddFrustum reads the field directly.
        /// </summary>
        private int divisions = 12;

        protected ShapeModel(IGraphicsFactory factory)
            : base(typeof(IMeshGeometryModelImplementor), factory)
        {
        }

        /// <summary>
        /// Segments around round shapes.
        /// </summary>
        public int Divisions
        {
            get { return this.divisions; }
            set { this.SetValue(ref this.divisions, value, nameof(this.Divisions)); }
        }

        /// <summary>
        /// Gives the one-line setters of derived shapes the same SetValue path that Divisions uses.
        /// </summary>
        protected T Set<T>(ref T field, T value, string name)
        {
            this.SetValue(ref field, value, name);
            return value;
        }

        /// <summary>
        /// A new builder each time means the previous mesh is replaced entirely, never extended.
        /// </summary>
        protected override void UpdateGeometry()
        {
            var builder = new MeshGeometryBuilder();
            this.Build(builder);
            this.Geometry = builder.ToMeshGeometry(this.Factory);
        }

        protected abstract void Build(MeshGeometryBuilder builder);

        /// <summary>
        /// Adds the side of a frustum from p0 (diameter d0) to p1 (diameter d1).
        /// </summary>
        protected void AddFrustum(MeshGeometryBuilder builder, Point3D p0, Point3D p1, double d0, double d1)
        {
            // Coincident end points would give a zero vector to normalize, so such a frustum adds
            // nothing.
            var axis = p1 - p0;
            if (axis.Length == 0)
            {
                return;
            }

            axis.Normalize();
            // The helper vector is Z unless the axis lies within about 26° of Z (|Z| ≥ 0.9), in
            // which case it is X, so it is never near parallel to the axis. For axis (0,0,1), X is
            // chosen and u = (0,1,0).
            var u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            // axis and u are orthogonal unit vectors, so v is already unit length. For the example
            // above, v = (−1,0,0).
            var v = Vector3D.CrossProduct(axis, u);
            // The column count is Divisions + 1 because the last angle equals 2π and repeats the
            // first point, which closes the seam with a duplicate column.
            var points = new Point3D[2, this.divisions + 1];
            for (var j = 0; j <= this.divisions; j++)
            {
                var a = 2 * Math.PI * j / this.divisions;
                var r = (u * Math.Cos(a)) + (v * Math.Sin(a));
                // Each ring has radius d/2 around its end point; a diameter of 0 collapses the
                // ring to the point, which gives a pointed tip.
                points[0, j] = p0 + (r * (d0 / 2));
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

        public Point3D Start { get => this.start; set => this.Set(ref this.start, value, nameof(this.Start)); }

        public Point3D End { get => this.end; set => this.Set(ref this.end, value, nameof(this.End)); }

        public double InnerDiameter { get => this.innerDiameter; set => this.Set(ref this.innerDiameter, value, nameof(this.InnerDiameter)); }

        public double OuterDiameter { get => this.outerDiameter; set => this.Set(ref this.outerDiameter, value, nameof(this.OuterDiameter)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // Only the outer wall is built here; no end caps are added between the walls.
            this.AddFrustum(builder, this.start, this.end, this.outerDiameter, this.outerDiameter);
            if (this.innerDiameter > 0)
            {
                // Running from End to Start negates the axis and u but keeps v, so the inner ring
                // goes round the opposite way. InnerDiameter 0 or less adds no inner wall.
                this.AddFrustum(builder, this.end, this.start, this.innerDiameter, this.innerDiameter);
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

        public Point3D Bottom { get => this.bottom; set => this.Set(ref this.bottom, value, nameof(this.Bottom)); }

        public Point3D Top { get => this.top; set => this.Set(ref this.top, value, nameof(this.Top)); }

        public double BottomDiameter { get => this.bottomDiameter; set => this.Set(ref this.bottomDiameter, value, nameof(this.BottomDiameter)); }

        public double TopDiameter { get => this.topDiameter; set => this.Set(ref this.topDiameter, value, nameof(this.TopDiameter)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // TopDiameter defaults to 0, so an unset cone ends in a point at Top.
            this.AddFrustum(builder, this.bottom, this.top, this.bottomDiameter, this.topDiameter);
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

        public Point3D Start { get => this.start; set => this.Set(ref this.start, value, nameof(this.Start)); }

        public Point3D End { get => this.end; set => this.Set(ref this.end, value, nameof(this.End)); }

        public double Diameter { get => this.diameter; set => this.Set(ref this.diameter, value, nameof(this.Diameter)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // The neck sits 80% of the way along. For Start (0,0,0) and End (0,0,10), it is at
            // (0,0,8): the shaft spans 0–8 at Diameter, and the head spans 8–10, narrowing from 2
            // × Diameter to 0.
            var neck = this.start + ((this.end - this.start) * 0.8);
            this.AddFrustum(builder, this.start, neck, this.diameter, this.diameter);
            this.AddFrustum(builder, neck, this.end, 2 * this.diameter, 0);
        }
    }

    public class SphereModel : ShapeModel
    {
        private Point3D center;
        private double diameter = 1;

        public SphereModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Center { get => this.center; set => this.Set(ref this.center, value, nameof(this.Center)); }

        public double Diameter { get => this.diameter; set => this.Set(ref this.diameter, value, nameof(this.Diameter)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // The sphere mesh comes entirely from the builder, using the same Divisions as the
            // frustums.
            builder.AddSphere(this.center, this.diameter, this.Divisions);
        }
    }

    /// <summary>
    /// A rectangle around Center in the plane normal to UpDirection, Length along LengthDirection.
    /// </summary>
    public class RectangleModel : ShapeModel
    {
        private Point3D center;
        private Vector3D upDirection = new Vector3D(0, 0, 1);
        private Vector3D lengthDirection = new Vector3D(1, 0, 0);
        private double length = 1;
        private double width = 1;

        public RectangleModel(IGraphicsFactory factory) : base(factory) { }

        public Point3D Center { get => this.center; set => this.Set(ref this.center, value, nameof(this.Center)); }

        public Vector3D UpDirection { get => this.upDirection; set => this.Set(ref this.upDirection, value, nameof(this.UpDirection)); }

        public Vector3D LengthDirection { get => this.lengthDirection; set => this.Set(ref this.lengthDirection, value, nameof(this.LengthDirection)); }

        public double Length { get => this.length; set => this.Set(ref this.length, value, nameof(this.Length)); }

        public double Width { get => this.width; set => this.Set(ref this.width, value, nameof(this.Width)); }

        internal Point3D[] GetCorners()
        {
            // l is the unit length direction and w = UpDirection × l. With the defaults (up Z,
            // length X), w = (0,1,0), and Length 1 and Width 1 around the origin give (−.5,−.5,0),
            // (.5,−.5,0), (.5,.5,0), (−.5,.5,0).
            var l = this.lengthDirection;
            l.Normalize();
            var w = Vector3D.CrossProduct(this.upDirection, l);
            w.Normalize();
            l *= this.length / 2;
            w *= this.width / 2;
            return new[] { this.center - l - w, this.center + l - w, this.center + l + w, this.center - l + w };
        }

        protected override void Build(MeshGeometryBuilder builder)
        {
            var c = this.GetCorners();
            // Rows {c0, c1} and {c3, c2} make a 2×2 grid, which is one quad over the rectangle.
            builder.AddRegularMesh(new[,] { { c[0], c[1] }, { c[3], c[2] } });
        }
    }

    /// <summary>
    /// The edges of a rectangle (as RectangleModel places it) drawn as tubes of the diameter.
    /// </summary>
    public class RectangleFrameModel : RectangleModel
    {
        private double diameter = 0.1;

        public RectangleFrameModel(IGraphicsFactory factory) : base(factory) { }

        public double Diameter { get => this.diameter; set => this.Set(ref this.diameter, value, nameof(this.Diameter)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // Four tubes from each corner to the next, where i + 1 wraps to corner 0 after corner
            // 3, so the frame closes.
            var c = this.GetCorners();
            for (var i = 0; i < 4; i++)
            {
                this.AddFrustum(builder, c[i], c[(i + 1) % 4], this.diameter, this.diameter);
            }
        }
    }

    public class CuboidModel : ShapeModel
    {
        private Rect3D rectangle;

        public CuboidModel(IGraphicsFactory factory) : base(factory) { }

        public Rect3D Rectangle { get => this.rectangle; set => this.Set(ref this.rectangle, value, nameof(this.Rectangle)); }

        protected override void Build(MeshGeometryBuilder builder)
        {
            var r = this.rectangle;
            // Each 0 or 1 argument picks the minimum or maximum side on that axis; P(1,1,1) is the
            // corner opposite the rectangle's origin.
            Point3D P(int i, int j, int k) => new Point3D(r.X + (i * r.SizeX), r.Y + (j * r.SizeY), r.Z + (k * r.SizeZ));
            // The four side walls: a bottom ring (k = 0) and a top ring (k = 1) of five points
            // each, with the first point repeated to close the band.
            builder.AddRegularMesh(new[,] { { P(0, 0, 0), P(1, 0, 0), P(1, 1, 0), P(0, 1, 0), P(0, 0, 0) }, { P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1), P(0, 0, 1) } });
            // The bottom face steps along y within a row and along x between rows; the top face
            // below swaps that order, so the two caps are wound opposite ways.
            builder.AddRegularMesh(new[,] { { P(0, 0, 0), P(0, 1, 0) }, { P(1, 0, 0), P(1, 1, 0) } });
            builder.AddRegularMesh(new[,] { { P(0, 0, 1), P(1, 0, 1) }, { P(0, 1, 1), P(1, 1, 1) } });
        }
    }

    /// <summary>
    /// Three arrows along the axes of the model's placement, of the given length and diameter; the axis texts are for
    /// the view to show.
    /// </summary>
    public class CoordinateSystemModel : ShapeModel
    {
        private double length = 1;
        private double diameter = 0.1;

        public CoordinateSystemModel(IGraphicsFactory factory) : base(factory) { }

        public double Length { get => this.length; set => this.Set(ref this.length, value, nameof(this.Length)); }

        public double Diameter { get => this.diameter; set => this.Set(ref this.diameter, value, nameof(this.Diameter)); }

        /// <summary>
        /// The texts, TextSize and TextColor are plain properties outside SetValue, so setting them
        /// triggers no rebuild, and Build never reads them.
        /// </summary>
        public string TextX { get; set; } = "X";

        public string TextY { get; set; } = "Y";

        public string TextZ { get; set; } = "Z";

        public double TextSize { get; set; }

        public Color TextColor { get; set; }

        protected override void Build(MeshGeometryBuilder builder)
        {
            // The arrows always start at the origin along unit X, Y and Z. Each has a shaft to 80%
            // of Length and a head twice the diameter narrowing to 0, as in ArrowModel.
            var o = new Point3D(0, 0, 0);
            foreach (var axis in new[] { new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1) })
            {
                var neck = o + (axis * (0.8 * this.length));
                this.AddFrustum(builder, o, neck, this.diameter, this.diameter);
                this.AddFrustum(builder, neck, o + (axis * this.length), 2 * this.diameter, 0);
            }
        }
    }

    /// <summary>
    /// A mesh model of a given geometry (a regular grid of points built by the caller).
    /// </summary>
    public class RegularMeshModel : GeometryModel
    {
        /// <summary>
        /// No UpdateGeometry override, so its mesh is only what a caller assigns to Geometry.
        /// </summary>
        public RegularMeshModel(IGraphicsFactory factory) : base(typeof(IMeshGeometryModelImplementor), factory) { }
    }
}
