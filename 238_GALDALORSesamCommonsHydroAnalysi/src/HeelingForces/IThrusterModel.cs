/*
 * Thruster contract that gives the thruster force for a floating position and a wind force, and a
 * vertical lever for a given centre of lateral resistance.
 */
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public interface IThrusterModel
    {
        double GetThrusterForce(Matrix3D inputToGlobalTransform, double windForce);

        double GetVerticalLever(Matrix3D inputToGlobalTransform, Point3D centerOfLateralResistance);
    }
}
