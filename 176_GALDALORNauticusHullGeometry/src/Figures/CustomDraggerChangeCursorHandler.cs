/*
 * Delegate type for a callback given a single error flag.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void CustomDraggerChangeCursorHandler(bool error);
}
