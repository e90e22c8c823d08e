using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Force and moment results for integration of given section with pressure field from 2D potential.
    /// </summary>
    public class SectionSurfaceIntegrationResults
    {
        public Vector3D BuoyancyForce { get; set; }
        public Vector3D BuoyancyMoment { get; set; }
    }
}
