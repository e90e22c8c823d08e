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
        Progressive,
        [Description("Geislinger Coupling")]
        TorqueLimiter,
        [Description("Solid")]
        Solid,
        [Description("Fluid")]
        Fluid,
        [Description("Proportional")]
        Proportional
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
        Genset,
        [Description("Synthesis")]
        Synthesis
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
        None,
        [Description("Holzer")]
        Holzer,
        [Description("Lewis")]
        Lewis,
        [Description("Modified Lewis")]
        ModifiedLewis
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

    /// <summary>A curve given by data points (the standard curve) or by a polynomial (a custom curve file).</summary>
    public enum CurveMethodEnum
    {
        [Description("Standard")]
        DataPoints,
        [Description("Custom")]
        PolynomialFunction
    }

    /// <summary>Names of the electric motor's torque curve properties, one per curve method.</summary>
    public enum ElectricMotorTorqueCurveTypeEnum
    {
        [Description("KnucklePoint")]
        DataPoints,
        [Description("TorqueCurvePath")]
        PolynomialFunction
    }

    /// <summary>How a diesel engine's crank throw and cylinder damping is given.</summary>
    public enum EngineDampingModelEnum
    {
        [Description("Default")]
        Default,
        [Description("Input")]
        Input,
        [Description("User")]
        User,
        [Description("Simplified")]
        Simplified
    }

    /// <summary>How a hydraulic damper stiffness' damping is given.</summary>
    public enum ViscousDampingModelEnum
    {
        [Description("Dynamic")]
        Dynamic,
        [Description("Data points")]
        DataPoints
    }

    /// <summary>How a reciprocating pump's excitation is given: design orders and amplitudes, or a numerical data file.</summary>
    public enum PumpExcitationMethodTypeEnum
    {
        [Description("Design")]
        Design,
        [Description("Numerical")]
        Numerical
    }

    /// <summary>Acceptance criteria methods of a shaft (texts of Utility.AcceptanceCriteriaMethodType).</summary>
    public enum AcceptanceCriteriaMethodTypeEnum
    {
        [Description("Fixed")]
        Fixed,
        [Description("IACS UR M68")]
        IACS,
        [Description("Custom")]
        Custom,
        [Description("NKL")]
        NKL
    }

    /// <summary>Acceptance criteria methods without IACS (texts of Utility.AcceptanceCriteriaMethodWithoutIacs).</summary>
    public enum AcceptanceCriteriaMethodWithoutIacsEnum
    {
        [Description("Fixed")]
        Fixed,
        [Description("Custom")]
        Custom,
        [Description("LR class")]
        LRClass
    }

    /// <summary>Property names of the fixed acceptance criteria (Utility.FixedAcceptanceCriteriaType) and their factors.</summary>
    public enum FixedAcceptanceCriteriaTypeEnum
    {
        [Description("MaxVibratoryStress")]
        MaxVibratoryStress,
        [Description("MaxDissipatedHeat")]
        MaxDissipatedHeat,
        [Description("MaxVibratoryTorque")]
        MaxVibratoryTorque,
        [Description("MaxDampingTorque")]
        MaxDampingTorque,
        [Description("ShaftTypeReductionFactor")]
        ShaftTypeReductionFactor,
        [Description("DampingTorqueFactor")]
        DampingTorqueFactor,
        [Description("AccFactor")]
        AccFactor,
        [Description("VibratoryTorqueFactor")]
        VibratoryTorqueFactor
    }

    /// <summary>Property names of the custom acceptance criteria (Utility.CustomAcceptanceCriteriaType).</summary>
    public enum CustomAcceptanceCriteriaTypeEnum
    {
        [Description("VibratoryStressLimit")]
        IACSAcceptanceCriteria,
        [Description("DissipatedHeatLimit")]
        UserDissipatedHeatCriteria,
        [Description("VibratoryTorqueLimit")]
        UserVibratoryTorqueCriteria,
        [Description("DampingTorqueLimit")]
        UserDampingTorqueCriteria
    }

    /// <summary>Shaft types of Utility.ShaftType.</summary>
    public enum ShaftTypeEnum
    {
        [Description("Intermediate shafts")]
        TypeI,
        [Description("Thrust shafts external to engines")]
        TypeII,
        [Description("Propeller shafts (aft of inbord seal)")]
        TypeIII,
        [Description("Propeller shafts (fwd of inbord seal)")]
        TypeIV
    }

    /// <summary>Coupling damping types of Utility.CouplingDampingType.</summary>
    public enum CouplingDampingTypeEnum
    {
        [Description("Geislinger damping")]
        Continuous,
        [Description("General damping")]
        Automatic
    }

    /// <summary>Coupling oil supply types of Utility.CouplingOilSupplyType.</summary>
    public enum CouplingOilSupplyTypeEnum
    {
        [Description("With pressurized oil supply")]
        ConnectedToShaft,
        [Description("Without pressurized oil supply")]
        NotConnectedToShaft
    }
}
