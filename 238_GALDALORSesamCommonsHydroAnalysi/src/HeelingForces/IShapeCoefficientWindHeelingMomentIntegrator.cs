/*
 * Contract for integrating wind force and heeling moment for a transformed body at a given
 * projection azimuth and rotation angle.
 */
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public interface IShapeCoefficientWindHeelingMomentIntegrator
    {
        ShapeCoefficientWindHeelingMomentResult Integrate(Matrix3D inputToGlobalTransformation, double projectionAzimuth, double rotationalAngle);
    }
}
