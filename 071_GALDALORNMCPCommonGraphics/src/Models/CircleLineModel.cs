/*
 * Draws a circle as a closed line model. Diameter and Center are stored through the base SetValue,
 * and the UpdateGeometry override samples the circle in the plane at Center.X, then turns the
 * points into line geometry with the stored factory.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using System;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class CircleLineModel : LineModel
    {
        public CircleLineModel(IGraphicsFactory factory) : base(factory)
        {
            Factory = factory;
        }

        private double diameter;
        private Point3D center;
        /// <summary>
        /// Kept here because UpdateGeometry passes it to ToLineGeometry.
        /// </summary>
        protected IGraphicsFactory Factory;

        public double Diameter
        {
            get => this.diameter;
            set => SetValue(ref this.diameter, value, nameof(Diameter));
        }

        public Point3D Center
        {
            get => this.center;
            set => SetValue(ref this.center, value, nameof(Center));
        }

        protected override void UpdateGeometry()
        {
            // One point per degree, radius half the diameter, e.g. Diameter 2 at the origin gives
            // (0,0,1) at i = 0 and (0,1,0) at i = 90.
            var half = Diameter / 2.0;
            var linePositions = new Point3D[360];
            for (var i = 0; i < 360; i++)
            {
                var angle = i * Math.PI / 180;

                var x = Center.X;
                var y = Center.Y + half * Math.Sin(angle);
                var z = Center.Z + half * Math.Cos(angle);

                linePositions[i] = new Point3D(x, y, z);
            }

            var line = new LineGeometryBuilder();
            line.AddClosedPolyline(linePositions);
            Geometry = line.ToLineGeometry(this.Factory);
        }
    }
}
