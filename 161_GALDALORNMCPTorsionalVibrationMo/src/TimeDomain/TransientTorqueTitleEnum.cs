using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain
{
    /// <summary>
    /// Titles of the load case's transient torque column and of the dialog it opens; the dialog
    /// tells the calculation type from its title, so the column titles and the dialog titles that
    /// mean the same calculation share one text.
    /// </summary>
    public enum TransientTorqueTitleEnum
    {
        [Description("Ice Torque Excitation")]
        SimulationTransientTorque,
        [Description("Ice Torque Excitation")]
        IceTorqueTimeDomain,
        [Description("External Torque Excitation")]
        ShortCircuitSimulation,
        [Description("External Torque Excitation")]
        ExternalTorqueExcitation,
        [Description("Ice and Short Circuit Excitation")]
        ShortCircuitAndIceSimulation,
        [Description("Ice and Short Circuit Excitation")]
        IceExcitationAndShortCircuitSimulation
    }
}
