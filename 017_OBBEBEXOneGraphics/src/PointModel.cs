/*
 * Supports drawing points as markers. PointGeometryBuilder collects positions and snapshots them
 * into a PointGeometry that has vertices but no index collection. PointModel adds a marker Size
 * and Color, both stored through SetValue, on top of the geometry handling it inherits from
 * GeometryModel.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    public class PointGeometry : Geometry
    {
        public PointGeometry(IGraphicsFactory factory)
            : base(typeof(IPointGeometryImplementor), factory)
        {
        }
    }

    /// <summary>
    /// Collects points and builds a <see cref="PointGeometry"/>.
    /// </summary>
    public class PointGeometryBuilder
    {
        private readonly List<Point3D> positions = new List<Point3D>();

        public void Add(Point3D point)
        {
            this.positions.Add(point);
        }

        public PointGeometry ToPointGeometry(IGraphicsFactory factory)
        {
            // ToArray copies the list, so adding points afterwards leaves geometries already built
            // unchanged.
            return new PointGeometry(factory) { Vertices = new VertexCollection(factory) { Positions = this.positions.ToArray() } };
        }
    }

    /// <summary>
    /// Draws the points of its geometry as markers of one colour and size.
    /// </summary>
    public class PointModel : GeometryModel
    {
        /// <summary>
        /// A change to either field goes through SetValue under a name UpdateModel doesn't skip,
        /// which reaches the empty base UpdateGeometry. Defaults are size 1 in black.
        /// </summary>
        private double size = 1;
        private Color color = Colors.Black;

        public PointModel(IGraphicsFactory factory)
            : base(typeof(IPointModelImplementor), factory)
        {
        }

        public double Size
        {
            get { return this.size; }
            set { this.SetValue(ref this.size, value, nameof(this.Size)); }
        }

        public Color Color
        {
            get { return this.color; }
            set { this.SetValue(ref this.color, value, nameof(this.Color)); }
        }
    }
}
