using GALDALOR.ShipRules.Common;

public enum MCutOutType : int
{
    Elliptical = 0,
    Circular = 1,
}

public enum MEnumDoubleBottomStressesCategory : int
{
    General = 0,
    InnerBottom = 1,
    OuterBottom = 2,
    // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
    Hull,
    Primary,
    HullSupporting,
}

/// <summary>
/// Values start at 1, so 0 is not a defined option.
/// </summary>
public enum MEnumSpacingCalcOption : int
{
    Rule = 1,
    HULS = 2,
}

/// <summary>
/// This attribute exposes the enum to the rule interface under the name EnumStiffenerGroup.
/// </summary>
[RuleInterfaceVisible("EnumStiffenerGroup", "object", false, "Stiffener type")]
public enum MEnumStiffenerGroup : int
{
    Undefined = 0,
    Flatbar = 1,
    Bulb = 2,
    Angle = 3,
    Tbar = 4,
    // Girders, which the global ULS calculation (288) groups apart; appended.
    Girder = 5,
}

public enum MEnumStiffenerManufact : int
{
    Undefined = 0,
    Rolled = 1,
    Composite = 2,
}

public enum MEnumTransverseFrameTypeHULS : int
{
    Undefined = 0,
    DeepGirder = 1,
    Floors = 2,
    RigidFrame = 3,
}

public enum MWeldingType : int
{
    DoubleContinuous = 0,
    IntermOrChain = 1,
    Partial = 2,
}
