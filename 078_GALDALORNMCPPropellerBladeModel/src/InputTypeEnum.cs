using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// What the blade belongs to: a main propulsion propeller, or a tunnel thruster (stored as
    /// IntroductionGeometry, the name the 14.5 file converter reads to add the thruster type).
    /// </summary>
    public enum InputTypeEnum
    {
        [ParameterDescription(DisplayName = "Main propulsion")]
        MainPropulsion = 0,
        [ParameterDescription(DisplayName = "Tunnel thruster")]
        IntroductionGeometry = 1
    }
}
