/*
 * Internal set of four mouse move states: none, dragging, zooming and selecting.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    internal enum MouseMoveMode
    {
        None,
        Dragging,
        Zooming,
        Selecting
    }
}
