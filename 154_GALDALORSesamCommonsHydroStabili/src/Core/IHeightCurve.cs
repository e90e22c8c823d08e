namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Curve of a height, such as an opening or the waterline, against heel angle.
    /// </summary>
    public interface IHeightCurve : IAngularCurve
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
        /// Obtain the crossing value for the height limit, between the sample angles
        /// </summary>
        /// <param name="fromAngle"></param>
        /// <param name="toAngle"></param>
        /// <returns></returns>
        double GetHeightCrossing(double heightLimit, double fromAngle, double toAngle);
    }
}
