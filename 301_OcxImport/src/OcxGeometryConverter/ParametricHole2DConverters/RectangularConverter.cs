/*
 * Builds the outline of a rectangular hole with rounded corners, centred on the origin in the XY
 * plane. The result is one closed OcxCurve of four straight edges and four quarter-circle fillets.
 * Segments run left edge, top-left fillet, top edge, top-right fillet, right edge, bottom-right
 * fillet, bottom edge, bottom-left fillet, each starting where the previous one ends.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceGeometry;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;

namespace OcxImport.OcxGeometryConverter.ParametricHole2DConverters
{
    public class RectangularConverter : ParametricHole2DConverterBase
    {
        private Rectangular Rectangular { get; }

        public override OcxCurve Convert()
        {
            var filletRadius = Rectangular.FilletRadius;
            // Radii below minus the vessel distance tolerance are rejected. Small negatives within
            // tolerance pass and are treated as zero by the next line.
            if (filletRadius < -Vessel.DistanceToleranceInMeter)
                throw new ArgumentException("Error: radius of rectangular cutout is lesser than zero.");

            // A radius within tolerance of zero becomes 0.001, so every corner still gets a tiny
            // arc rather than a zero-length one.
            var filletRadiusCorrected = Math.Abs(filletRadius) < Vessel.DistanceToleranceInMeter ? 0.001 : filletRadius;
            var width = Rectangular.Width / 2.0;
            // width is the x of the vertical edges, and height is half the length of those edges,
            // since each fillet adds the radius above or below. Example: Width 1.0, Height 0.6 and
            // radius 0.1 give vertical edges at x = ±0.5 from y = -0.2 to 0.2, and top and bottom
            // edges at y = ±0.3 from x = -0.4 to 0.4.
            var height = (Rectangular.Height - 2.0 * filletRadiusCorrected) / 2.0;

            var pointBottomLeft = new Point3D(-width, -height);
            var pointTopLeft = new Point3D(-width, height);
            var pointTopRight = new Point3D(width, height);
            var pointBottomRight = new Point3D(width, -height);

            // Each fillet end is its corner moved inward by the radius along x and outward along
            // y, which lands it on the top or bottom edge; in the example the top-left end is
            // (-0.4, 0.3).
            var pointTopLeftFilletEnd = pointTopLeft + new Vector3D(filletRadiusCorrected, filletRadiusCorrected, 0);
            var pointBottomLeftFilletEnd = pointBottomLeft + new Vector3D(filletRadiusCorrected, -filletRadiusCorrected, 0);
            var pointTopRightFilletEnd = pointTopRight + new Vector3D(-filletRadiusCorrected, filletRadiusCorrected, 0);
            var pointBottomRightFilletEnd = pointBottomRight + new Vector3D(-filletRadiusCorrected, -filletRadiusCorrected, 0);

            var leftLine = CreateLine2D(pointBottomLeft, pointTopLeft);
            var topLeftFillet = CreateCircumArc3D(pointTopLeft, 
                RotatePointAroundZBy45(pointTopLeft, new Vector3D(filletRadiusCorrected, 0, 0)), pointTopLeftFilletEnd);

            var topLine = CreateLine2D(pointTopLeftFilletEnd, pointTopRightFilletEnd);
            var topRightFillet = CreateCircumArc3D(pointTopRightFilletEnd, 
                RotatePointAroundZBy45(pointTopRightFilletEnd, new Vector3D(0, -filletRadiusCorrected, 0)), pointTopRight);

            var rightLine = CreateLine2D(pointTopRight, pointBottomRight);
            var bottomRightFillet = CreateCircumArc3D(pointBottomRight, 
                RotatePointAroundZBy45(pointBottomRight, new Vector3D(-filletRadiusCorrected, 0, 0)), pointBottomRightFilletEnd);

            var bottomLine = CreateLine2D(pointBottomRightFilletEnd, pointBottomLeftFilletEnd);
            var bottomLeftFillet = CreateCircumArc3D(pointBottomLeftFilletEnd, 
                RotatePointAroundZBy45(pointBottomLeftFilletEnd, new Vector3D(0, filletRadiusCorrected, 0)), pointBottomLeft);

            return new OcxCurve
            {
                Segments = new List<OcxCurve>
                {
                    leftLine, topLeftFillet, topLine, topRightFillet, rightLine, bottomRightFillet,
                    bottomLine, bottomLeftFillet
                }
            };
        }

        /// <summary>
        /// The fillet centre is origin plus the shift. The arc start is turned by -π/4 about the Z
        /// axis through that centre, which gives a third point on the fillet circle. Example:
        /// top-left centre (-0.4, 0.2) with arc start (-0.5, 0.2).
        /// </summary>
        private static Point3D RotatePointAroundZBy45(Point3D origin, Vector3D originToCentreShift)
        {
            var centre = origin + originToCentreShift;
            var transMatrix = Matrix3DS.Rotation(Vector3D.UnitZ, -Math.PI / 4, centre);
            return transMatrix.Transform(origin);
        }

        public RectangularConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory, Rectangular rectangular) 
            : base(model, geometryService, vessel, dexConverterFactory)
        {
            Rectangular = rectangular;
        }

        protected override void Validate()
        {
        }
    }
}
