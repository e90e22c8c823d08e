/*
 * Builds the arrow mesh by revolving a half-profile around the axis from Start to End each time
 * the geometry is rebuilt.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// An arrow from <see cref="Start"/> to <see cref="End"/>: a rod of <see cref="Diameter"/> and a cone head twice as
    /// wide, <see cref="HeadLength"/> diameters long.
    /// </summary>
    public class ArrowModel : MeshGeometryModel
    {
        private Point3D start;
        private Point3D end;
        private double headLength = 3;
        private double diameter = 1;

        public ArrowModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public Point3D Start
        {
            get { return this.start; }
            set { this.SetValue(ref this.start, value, nameof(this.Start)); }
        }

        public Point3D End
        {
            get { return this.end; }
            set { this.SetValue(ref this.end, value, nameof(this.End)); }
        }

        public double HeadLength
        {
            get { return this.headLength; }
            set { this.SetValue(ref this.headLength, value, nameof(this.HeadLength)); }
        }

        public double Diameter
        {
            get { return this.diameter; }
            set { this.SetValue(ref this.diameter, value, nameof(this.Diameter)); }
        }

        protected override void UpdateGeometry()
        {
            double length = this.start.DistanceTo(this.end);
            // Coincident Start and End leave no axis to revolve around, so the arrow has no
            // geometry.
            if (length <= 0)
            {
                this.Geometry = null;
                return;
            }

            // A head longer than the arrow takes the whole length.
            double head = System.Math.Min(this.headLength * this.diameter, length);
            // Pairs of distance along the axis and radius: the rod at half the diameter, a step
            // out to the full diameter where the head starts, then down to 0 at the tip. With the
            // defaults and length 10 the head is 3, so the rod ends at 7; with length 2 the head
            // is 2 and the rod vanishes.
            var profile = new[]
            {
                new Point(0, 0), new Point(0, this.diameter / 2), new Point(length - head, this.diameter / 2),
                new Point(length - head, this.diameter), new Point(length, 0)
            };
            var builder = new SaMeshGeometryBuilder(true);
            // The axis vector runs from Start to End, so the tip of the profile lands on End.
            builder.AddSurfaceOfRevolution(profile, this.start, this.end - this.start, new double[profile.Length], 18, true);
            this.Geometry = builder.ToMeshGeometry(this.Factory);
        }
    }
}
