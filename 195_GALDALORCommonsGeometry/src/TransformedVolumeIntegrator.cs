namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Integrates volume over already transformed integrator.
    /// </summary>
    public class TransformedVolumeIntegrator : IVolumeIntegrator
    {
        /// <summary>
        /// Underlying volume integrator
        /// </summary>
        private readonly IVolumeIntegrator volumeIntegrator;

        /// <summary>
        /// Transformation matrix
        /// </summary>
        private Matrix3D transform;

        /// <summary>
        /// Inverse transformation matrix (cached)
        /// </summary>
        private Matrix3D inverseTransform;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformedVolumeIntegrator"/> class. 
        /// </summary>
        /// <param name="volumeIntegrator">
        /// Integrator to be applied with transformation on it.
        /// </param>
        /// <param name="transformation">
        /// Transformation matrix to transform given integrator
        /// </param>
        public TransformedVolumeIntegrator(IVolumeIntegrator volumeIntegrator, Matrix3D transformation)
        {
            this.volumeIntegrator = volumeIntegrator;
            this.transform = transformation;
            // The inverse is computed once here. A singular matrix leaves it unusable for
            // Integrate, although GetBounds uses only the forward matrix.
            this.inverseTransform = transformation;
            this.inverseTransform.Invert();
        }

        /// <summary>
        /// Return transformed bounding box of underlying integrator.
        /// </summary>
        /// <returns>
        /// Transformed bounding box by transformation matrix.
        /// </returns>
        public Rect3D GetBounds()
        {
            return Rect3D.Transform(this.volumeIntegrator.GetBounds(), this.transform);
        }

        /// <summary>
        /// Calculated area and volume with transformed integrator.
        /// </summary>
        /// <param name="plane">
        /// Plane to be transformed and applied over underlying integrator.
        /// </param>
        /// <param name="options">
        /// Options to be used on center of integration. If null, default options will be used.
        /// </param>
        /// <returns>
        /// Result of integration in transformed space.
        /// </returns>
        public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            // The plane is mapped back into the wrapped integrator's space. A null plane is passed
            // on, and the wrapped integrator then picks its own default plane.
            var invPlane = plane != null ? plane.Transform(this.inverseTransform) : null;

            if (options == null)
            {
                options = new VolumeIntegrationOptions();
            }

            // The options are cloned so that the caller's centre is not overwritten by the
            // inverse-mapped one.
            var invOptions = options.Clone();
            invOptions.CenterOfIntegration = this.inverseTransform.Transform(options.CenterOfIntegration);
            var result =  this.volumeIntegrator.Integrate(invPlane, invOptions);
            // Only the centres are mapped forward. Volume, area and second moments are returned
            // unchanged, so they are exact only if the transform preserves lengths.
            result.CenterOfArea = this.transform.Transform(result.CenterOfArea);
            result.CenterOfVolume = this.transform.Transform(result.CenterOfVolume);
            return result;
        }
    }
}
