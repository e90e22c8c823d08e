/*
 * Samples a super-elliptical hole outline and returns it as a single polyline centred on the
 * origin in the XY plane. Convert steps t upward from 0 and maps each value through x = a·sgn(cos
 * t)·|cos t|^(2/n) and y = b·sgn(sin t)·|sin t|^(2/n), where n is the exponent.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;

namespace OcxImport.OcxGeometryConverter.ParametricHole2DConverters
{
    public class SuperEllipticalConverter : ParametricHole2DConverterBase
    {
        private SuperElliptical SuperElliptical { get; }

        public override OcxCurve Convert()
        {
            const int numberOfPoints = 100;
            const double tMin = 0;
            const double tMax = 2 * Math.PI;
            var points = new List<Point3D>();
            // The step is 2π/99, so about 100 samples cover the full turn, the first at t = 0.
            var deltaT = tMax / (numberOfPoints - 1);
            // Half of Height is passed as the x scale and half of Width as the y scale.
            var height = SuperElliptical.Height / 2;
            var width = SuperElliptical.Width / 2;
            for (var t = tMin; t <= tMax; t += deltaT)
            {
                points.Add(new Point3D(XValueFunction(t, SuperElliptical.Exponent, height), YValueFunction(t, SuperElliptical.Exponent, width)));
            }

            return new OcxCurve
            {
                Segments = new List<PolyLine3D>
                {
                    new PolyLine3D
                    {
                        Points3D = points,
                    }
                }
            };
        }

        /// <summary>
        /// Sign with a dead band: values within the distance tolerance of zero give 0, so cos t
        /// near π/2 yields an x of exactly 0.
        /// </summary>
        private double SgnFunction(double w)
        {
            if (w < -Vessel.DistanceToleranceInMeter)
                return -1.0;
            return w > Vessel.DistanceToleranceInMeter ? 1.0 : 0.0;
        }

        /// <summary>
        /// Example: n = 2, a = 3, t = 0 gives 1^1·3·1 = 3. An exponent of 2 traces an ordinary
        /// ellipse, and larger exponents give squarer shapes.
        /// </summary>
        private double XValueFunction(double t, double n, double a)
        {
            var cosT = Math.Cos(t);
            return Math.Pow(Math.Abs(cosT), 2 / n) * a * SgnFunction(cosT);
        }

        private double YValueFunction(double t, double n, double b)
        {
            var sinT = Math.Sin(t);
            return Math.Pow(Math.Abs(sinT), 2 / n) * b * SgnFunction(sinT);
        }

        public SuperEllipticalConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel,
            IOcxConverterFactory dexConverterFactory, SuperElliptical superElliptical)
            : base(model, geometryService, vessel, dexConverterFactory)
        {
            SuperElliptical = superElliptical;
        }

        protected override void Validate()
        {
        }
    }
}
