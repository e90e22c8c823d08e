using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// How the blade is given: by its main geometry (introduction), with more information (FEM
    /// results at the critical sections), or position based (ice class fatigue by positions).
    /// </summary>
    public enum InputTypeEnum
    {
        [ParameterDescription(DisplayName = "Introduction geometry")]
        IntroductionGeometry = 0,
        [ParameterDescription(DisplayName = "More informed")]
        MoreInformed = 1,
        [ParameterDescription(DisplayName = "Position based")]
        PositionBased = 2
    }
}
