/*
 * Descriptions of five Tmax methods. They differ in whether Qmax stays constant or changes with
 * speed, and in whether the DFT is used directly or an excitation coefficient table is used.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public static class TmaxMethodsDescription
    {
        public const string GLmethod = "Qmax is corrected according to propeller law (n^2)";
        public const string SpeedChangingMethod = "Use DFT directly - Qmax changes";
        public const string SpeedConstantMethod = "Use DFT directly - Qmax is constant";
        public const string IACSmethod = "Use excitation coefficient table - Qmax is constant";
        public const string IACSmethodSpeedChange = "Use excitation coefficient table - Qmax changes";
    }
}
