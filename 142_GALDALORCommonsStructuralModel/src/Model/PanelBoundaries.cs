/*
 * Start and end boundaries of a panel along each global axis; StartX is the default.
 */
namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum PanelBoundaries
    {
        StartX,
        StartY,
        StartZ,
        EndX,
        EndY,
        EndZ
    }

}
