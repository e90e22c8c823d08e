/*
 * Enums for where targets are calculated, hog or sag, and whether moment correction applies. The
 * HBM and VBM enums reuse the numbers of the matching TargetCalculationPositionEnum members, so
 * casts between them keep the same meaning.
 */
namespace HGLA.Base
{
    public enum TargetCalculationPositionEnum
    {
        Undefined = 0,
        MaxWithinMidHold,
        MaxWithin04LAmidships,
        AtAllWFandBHDPositions,
        At05LFromAE,
        AtBothTransverseBHDs,
        MaxBetween03Land065L,
        AtMiddleOfMidHold
    }

    public enum TargetCalculationPositionEnumHBM
    {
        AtMiddleOfMidHold = 7,
        AtAllWFandBHDPositions = 3,
    }

    public enum TargetCalculationPositionEnumVBM
    {
        MaxWithinMidHold = 1,
        AtAllWFandBHDPositions = 3,
    }
    
    public enum HogSagEnum
    {
        Hog = 0,
        Sag = 1
    }
    
    public enum MomentCorrectionEnum
    {
        No = 0,
        Yes = 1
    }
}
