using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    // Settings of the torsional vibration model as enums; their descriptions are the texts the model
    // stores (PitchType, CouplingType and LoadCaseSettings of Utility where those hold them).

    public enum PitchTypeEnum
    {
        [Description("Fixed pitch")]
        Fixed,
        [Description("Controllable pitch")]
        Controllable
    }

    public enum CouplingTypeEnum
    {
        [Description("Linear")]
        Linear,
        [Description("Progressive")]
        Progressive
    }

    public enum LoadCaseSettingsEnum
    {
        [Description("Generator set - variable torque load and MIP")]
        VariableTorque,
        [Description("Generator set - constant torque load and MIP")]
        ConstantTorque,
        [Description("Rigid rotor")]
        RigidRotor,
        [Description("Propeller law - full pitch")]
        TorqueDriven,
        [Description("Propeller law - zero pitch")]
        Pitch,
        [Description("Generator set - constant speed and variable MIP")]
        Genset
    }

    /// <summary>
    /// How propeller damping is found: integrated or empirical at one speed, empirical over the
    /// speed range, or none.
    /// </summary>
    public enum DampingModelEnum
    {
        [Description("Integrate at single speed")]
        IntegrateAtSingleSpeed,
        [Description("Emperical at single speed")]
        EmpericalAtSingleSpeed,
        [Description("Emperical multi speed")]
        EmpericalMultiSpeed,
        [Description("None")]
        None
    }

    /// <summary>
    /// How a barred speed range is set: the standard clearance around the critical speed.
    /// </summary>
    public enum BarredSpeedMethodEnum
    {
        [Description("Standard clearance")]
        StandardClearance,
        [Description("None")]
        None,
        [Description("Recommended")]
        Recommended,
        [Description("Manual")]
        Manual
    }
}
