/*
 * Builds the mesh for the wireframe of a box. UpdateGeometry takes the eight corners of Rectangle
 * and adds a closed rod of Diameter along each edge whose length is above zero. It then stores the
 * result through the base class's Geometry property. Both properties are set through SetValue.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics.View
{
    /// <summary>
    /// The twelve edges of a box, each drawn as a rod of <see cref="Diameter"/>.
    /// </summary>
    public class CuboidFrameModel : MeshGeometryModel
    {
        private Rect3D rectangle;
        private double diameter = 0.01;

        public CuboidFrameModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public Rect3D Rectangle
        {
            get { return this.rectangle; }
            set { this.SetValue(ref this.rectangle, value, nameof(this.Rectangle)); }
        }

        public double Diameter
        {
            get { return this.diameter; }
            set { this.SetValue(ref this.diameter, value, nameof(this.Diameter)); }
        }

        protected override void UpdateGeometry()
        {
            var r = this.rectangle;
            var builder = new SaMeshGeometryBuilder(true);
            var corners = new Point3D[8];
            for (int i = 0; i < 8; i++)
            {
                // Bit 0 of the corner index adds SizeX, bit 1 adds SizeY and bit 2 adds SizeZ. For
                // example, i = 5 (binary 101) gives (X + SizeX, Y, Z + SizeZ).
                corners[i] = new Point3D(r.X + ((i & 1) != 0 ? r.SizeX : 0), r.Y + ((i & 2) != 0 ? r.SizeY : 0), r.Z + ((i & 4) != 0 ? r.SizeZ : 0));
            }

            // Corners that differ in one coordinate bit share an edge.
            for (int i = 0; i < 8; i++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    // OR only turns bits on, so each edge is built once, from its lower corner;
                    // when i already has the bit, j equals i and is skipped. Eight corners times
                    // three bits, halved, gives twelve edges.
                    int j = i | bit;
                    double length = corners[i].DistanceTo(corners[j]);
                    // A zero size on an axis makes its edges zero length, so a flat box gets no
                    // empty rods.
                    if (j != i && length > 0)
                    {
                        // The profile goes from the axis out to half the diameter, along the edge
                        // and back to the axis; revolved around the edge, it gives a capped rod.
                        var profile = new[] { new Point(0, 0), new Point(0, this.diameter / 2), new Point(length, this.diameter / 2), new Point(length, 0) };
                        builder.AddSurfaceOfRevolution(profile, corners[i], corners[j] - corners[i], new double[profile.Length], 8, true);
                    }
                }
            }

            this.Geometry = builder.ToMeshGeometry(this.Factory);
        }
    }
}
