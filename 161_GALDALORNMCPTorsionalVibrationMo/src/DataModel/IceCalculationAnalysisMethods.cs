/*
 * Labels for the two ice analysis methods; the steady-state constant holds the label Frequency
 * domain.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public static class IceCalculationAnalysisMethods
    {
        public const string _timeDomainMethod = "Time domain";
        public const string _steadyStateMethod = "Frequency domain";
    }
}
