/*
 * Holds the small choice lists for a propeller's setup: where it sits, how many critical sections
 * there are and whether its pitch is fixed or controllable. Each member carries a
 * ParameterDescription label to show for it.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// All five labels and values here are identical in PropellerLocationBalticEnum.
    /// </summary>
    public enum PropellerLocationEnum
    {
        [ParameterDescription(DisplayName = "Centre")]
        LocationSingleScrewCenter = 0,
        [ParameterDescription(DisplayName = "Wing")]
        LocationWing = 1,
        [ParameterDescription(DisplayName = "Pulling propeller")]
        LocationPulling = 2,
        [ParameterDescription(DisplayName = "Bow mounted propeller")]
        LocationBowMounted = 3,
        [ParameterDescription(DisplayName = "Stern first operation (DAV)")]
        SternFirstOperation = 4,

    }

    /// <summary>
    /// This type repeats PropellerLocationEnum member for member but is a separate type. Moving a
    /// value between the two needs an explicit cast through its number, and that cast only works
    /// while both keep the same values.
    /// </summary>
    public enum PropellerLocationBalticEnum
    {
        [ParameterDescription(DisplayName = "Centre")]
        LocationSingleScrewCenter = 0,
        [ParameterDescription(DisplayName = "Wing")]
        LocationWing = 1,
        [ParameterDescription(DisplayName = "Pulling propeller")]
        LocationPulling = 2,
        [ParameterDescription(DisplayName = "Bow mounted propeller")]
        LocationBowMounted = 3,
        [ParameterDescription(DisplayName = "Stern first operation (DAV)")]
        SternFirstOperation = 4,
    }

    /// <summary>
    /// Each member's value equals its section count, so casting it to int gives 1, 2 or 3. The
    /// default value 0 matches no member.
    /// </summary>
    public enum NumOfCriticalSectionEnum
    {
        [ParameterDescription(DisplayName = "1")]
        Section1 = 1,
        [ParameterDescription(DisplayName = "2")]
        Section2 = 2,
        [ParameterDescription(DisplayName = "3")]
        Section3 = 3
    }

    /// <summary>
    /// The default value, 0, is FixedPitch.
    /// </summary>
    public enum ThrusterTypeEnum
    {
        [ParameterDescription(DisplayName = "Fixed pitch")]
        FixedPitch=0,
        [ParameterDescription(DisplayName = "Controllable pitch")]
        ControllablePitch=1
    }
}
