/*
 * Enums for the shear force correction mode, where a target is taken from or applied (aft
 * bulkhead, forward bulkhead or calculated) and the cargo hold region. Arguments.CargoHoldRegion
 * produces the region values by parsing the hold text.
 */
namespace HGLA.Base
{
    public enum ShearForceCorrectionEnum
    {
        No = 0,
        Yes = 1,
        OnlyIfTargetExceeded = 2
    }

    public enum TargetTMPositionEnum
    {
        AftBhd = 0,
        FwdBhd = 1,
        Calculate = 2,
        NA = 3
    }
    
    public enum ApplicationPositionTargetVSFEnum
    {
        AftBhd = 0,
        FwdBhd = 1,
        Calculate = 2
    }
    
    public enum CargoHoldRegion
    {
        Aft = 0,
        Midship = 1,
        Forward = 2,
        AftmostCargoHold = 3,
        ForemostCargoHold = 4,
    }
}
