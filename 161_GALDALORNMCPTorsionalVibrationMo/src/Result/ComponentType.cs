/*
 * A struct holding only string constants that name component kinds for results, from Diesel to
 * IceExcitation; each value equals its constant's name.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public struct ComponentType
    {
        public const string Diesel = "Diesel";
        public const string Propeller = "Propeller";
        public const string Coupling = "Coupling";
        public const string Motor="Motor";
        public const string Generator = "Generator";
        public const string Turbine="Turbine";
        public const string Damper = "Damper";
        public const string IceExcitation = "IceExcitation";
    }
}
