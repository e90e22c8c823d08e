using GALDALOR.Sesam.Commons.Hydro.StabilityRules;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Righting or heeling arm curve against heel angle.
    /// </summary>
    public interface ILeverCurve : IAngularCurve
    {
        /// <summary>
        /// Obtain the down crossing of zero.
        /// I.e. the maximum down crossing angle, in case of multiple.
        /// </summary>
        double GetZeroDownCrossingAngle();

        /// <summary>
        /// Obtain the up crossing of zero.
        /// I.e. the maximum up crossing angle, in case of multiple.
        /// </summary>
        /// <returns></returns>
        double GetZeroUpCrossingAngle();

        /// <summary>
        /// Both intercept methods return NaN when no crossing with the other curve is accepted.
        /// </summary>
        double GetFirstIntercept(ILeverCurve momentCurve);
        double GetSecondIntercept(ILeverCurve momentCurve);
    }
}
