/*
 * Holds the switches and values that steer a volume integration, and Clone copies them so that one
 * set can change without affecting another. A new instance has every flag false, Density 0 and
 * CenterOfIntegration at the origin.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    public class VolumeIntegrationOptions
    {
        public bool CalculateArea { get; set; }
        public bool CalculateMass { get; set; }
        public bool CalculateSecondMoment { get; set; }
        public bool CorrectForSurfaceThickness { get; set; }
        public bool CorrectOppositeSideOfSurface { get; set; }
        public double Density { get; set; }
        /// <summary>
        /// The point a new VolumeIntegrationResult is built around; defaults to the origin.
        /// </summary>
        public Point3D CenterOfIntegration { get; set; } = Point3D.Origin;
        public bool LogTriangleResults { get; set; }
        public bool CalculateBoundsOfIntegratedVolume { get; set; }
        public bool CalculateBoundsOfPlaneIntersection { get; set; }

        /// <summary>
        /// Copies all ten properties, so any property added to the class needs a line here too or
        /// clones will lose it.
        /// </summary>
        public VolumeIntegrationOptions Clone()
        {
            return new VolumeIntegrationOptions {
                CalculateArea = CalculateArea,
                CalculateMass = CalculateMass,
                CalculateSecondMoment = CalculateSecondMoment,
                CorrectForSurfaceThickness = CorrectForSurfaceThickness,
                CorrectOppositeSideOfSurface = CorrectOppositeSideOfSurface,
                Density = Density,
                CenterOfIntegration = CenterOfIntegration,
                LogTriangleResults = LogTriangleResults,
                CalculateBoundsOfIntegratedVolume = CalculateBoundsOfIntegratedVolume,
                CalculateBoundsOfPlaneIntersection = CalculateBoundsOfPlaneIntersection
            };
        }
    } // class VolumeIntegrationOptions
} // namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
