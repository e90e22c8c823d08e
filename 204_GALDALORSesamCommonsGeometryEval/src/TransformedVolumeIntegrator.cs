/*
 * Wraps another integrator that works in model space and presents it in input space through a
 * model-to-input matrix. The constructor stores the matrix and its inverse once. GetBounds maps
 * the inner bounds forward, while Integrate maps the plane and the centre of integration backward,
 * runs the inner integrator, then maps the result's centre of area and centre of volume forward
 * again.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    /// <summary>
    /// Transforms properties into a different coordinate space. The
    /// <see cref="IVolumeIntegrator"/> is used for the integration but this class takes
    /// care of both the options and the result.
    /// </summary>
    public class TransformedVolumeIntegrator : IVolumeIntegrator
    {
        private readonly IVolumeIntegrator volumeIntegrator;
        private readonly Matrix3D modelToInputTransform;
        private readonly Matrix3D inputToModelTransform;

        public TransformedVolumeIntegrator( IVolumeIntegrator volumeIntegrator, Matrix3D modelToInput )
        {
            this.volumeIntegrator = volumeIntegrator;

            modelToInputTransform = modelToInput;
            // Computed once here so that every Integrate call reuses it.
            inputToModelTransform = modelToInput.Inverse();
        }

        #region IVolumeIntegrator Members

        /// <inheritdoc />
        public Rect3D GetBounds()
        {
            return Rect3D.Transform( volumeIntegrator.GetBounds(), modelToInputTransform );
        }

        public VolumeIntegrationResult Integrate( OrientedPlane plane, VolumeIntegrationOptions options )
        {
            // A null plane stays null, so the inner integrator chooses its own default.
            OrientedPlane planeInModelSpace = plane?.Transform( inputToModelTransform );
            // Cloned so the caller's options keep their input-space centre.
            VolumeIntegrationOptions optionsInModelSpace = options.Clone();
            optionsInModelSpace.CenterOfIntegration = inputToModelTransform.Transform( options.CenterOfIntegration );
            VolumeIntegrationResult resultInModelSpace = volumeIntegrator.Integrate( planeInModelSpace, optionsInModelSpace );

            // Only these two points are mapped back; other values come back as the inner
            // integrator computed them.
            resultInModelSpace.CenterOfArea = modelToInputTransform.Transform( resultInModelSpace.CenterOfArea );
            resultInModelSpace.CenterOfVolume = modelToInputTransform.Transform( resultInModelSpace.CenterOfVolume );
            return resultInModelSpace;
        }

        #endregion
    } // class TransformedVolumeIntegrator
} // namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
