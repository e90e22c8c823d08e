/*
 * Declares a parameterless, void-returning delegate type used as a change-notification callback.
 */
namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Passes no arguments, so handlers must read any changed state elsewhere.
    /// </summary>
    public delegate void CalculationStandardChangedEventHandler();
}
