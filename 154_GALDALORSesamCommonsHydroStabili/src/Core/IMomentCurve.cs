using GALDALOR.Sesam.Commons.Hydro.StabilityRules;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Moment curve against heel angle, with the same crossing queries as ILeverCurve but typed to
    /// moment curves.
    /// </summary>
    public interface IMomentCurve : IAngularCurve
    {
        /// <summary>
        /// Obtain the down crossing of zero.
        /// I.e. the maximum down crossing angle, in case of multiple.
        /// </summary>
        /// <returns></returns>
        double GetZeroDownCrossingAngle();

        /// <summary>
        /// Obtain the up crossing of zero.
        /// I.e. the maximum up crossing angle, in case of multiple.
        /// </summary>
        /// <returns></returns>
        double GetZeroUpCrossingAngle();

        /// <summary>
        /// Both intercept methods return NaN when no crossing is accepted.
        /// </summary>
        double GetFirstIntercept(IMomentCurve momentCurve);
        double GetSecondIntercept(IMomentCurve momentCurve);
    }
}
