namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// Fuel tuning mode of an engine's excitation, stored as its description text in the tuning
    /// mode setting; an empty setting falls back to CyclinderPressure.
    /// </summary>
    public enum FuelModeEnum
    {
        Diesel,
        DualFuel,
        Mixed,
        CyclinderPressure
    }
}
