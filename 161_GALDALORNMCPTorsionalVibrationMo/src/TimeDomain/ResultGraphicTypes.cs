/*
 * String constants for time domain settings and plots: damping methods, numeric integration
 * methods, result graphic names and the time axis title. Each static class groups related choices,
 * and the values serve as labels.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    public static class DampingMethods
    {
        public const string _dominatingOrder = "Dominating order";
        public const string _criticalMode = "Critical mode";
    }

    public static class NumericMethods
    {
        public const string _newmarkMethod = "Newmark";
        public const string _rugeKuttaMethod = "Runge Kutta";
    }

    public static class ResultGraphicTypes
    {
        public const string _propellerLoad = "Propeller load";
        public const string _shaftTorque = "Torque in shaft";
        public const string _massVelocity = "Velocity";
        public const string _heatDissipate = "Heat Dissipate";
        public const string _massForce = "Mass Force";
        public const string _gasForce = "Gas Force";
    }

    public static class ResultTitles
    {
        public const string _time = "Time [s]";
    }
}
