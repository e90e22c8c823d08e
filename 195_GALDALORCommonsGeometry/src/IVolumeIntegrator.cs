namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Describes an interface which supports numerical volume integration of the 
    /// surface to which it reflects.
    /// </summary>
    public interface IVolumeIntegrator
    {
        /// <summary>
        /// Returns the axis aligned bounding box of the surface.
        /// </summary>
        Rect3D GetBounds();

        /// <summary>
        /// Numerically computes low order moments of the region enclosed by the structure.
        /// </summary>
        VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options);
    }
}
