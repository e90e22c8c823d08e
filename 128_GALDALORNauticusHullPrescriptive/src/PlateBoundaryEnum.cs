/*
 * Lists the plate edge support conditions, numbered 1 to 3.
 */
namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public enum PlateBoundaryEnum
    {
        FreeEdge = 1,
        SimpleSupport = 2,
        ClampedEdge = 3
    }
}
