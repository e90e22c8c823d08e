/*
 * Lists the propeller types, each a mix of controllable or fixed pitch, open or ducted, and
 * reversibility or drive. The first eight members carry ParameterDescription labels and the last
 * four carry none.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Values 0 to 3 are the controllable-pitch types and 4 to 7 are the fixed-pitch types. Within
    /// each group, open and ducted alternate.
    /// </summary>
    public enum PropellerTypeEnum
    {
        [ParameterDescription(DisplayName = "Controllable pitch, open")]
        ControllablePitchOpen = 0,
        [ParameterDescription(DisplayName = "Controllable pitch, ducted")]
        ControllablePitchDucted = 1,
        [ParameterDescription(DisplayName = "Controllable pitch, open, reversible")]
        ControllablePitchOpenReversible = 2,
        [ParameterDescription(DisplayName = "Controllable pitch, ducted, reversible")]
        ControllablePitchDuctedReversible = 3,
        [ParameterDescription(DisplayName = "Fixed pitch, open, driven by diesel engine")]
        FixedPitchOpen = 4,
        [ParameterDescription(DisplayName = "Fixed pitch, ducted, driven by diesel engine")]
        FixedPitchDucted = 5,
        [ParameterDescription(DisplayName = "Fixed pitch, open, driven by turbine of electric motor")]
        FixedPitchOpenMotor = 6,
        [ParameterDescription(DisplayName = "Fixed pitch, ducted, driven by turbine of electric motor")]
        FixedPitchDuctedMotor = 7,
        /// <summary>
        /// This member and the three after it have no explicit value, so they take 8, 9, 10 and 11
        /// in order. Inserting a member above them would shift these numbers. They also carry no
        /// ParameterDescription, so they have no DisplayName from it.
        /// </summary>
        KortNozzle,
        NakashimaPropeller,
        LipsPropeller,
        ConventionalGP
    }

}
