/*
 * Delegate type for a callback receiving a gridLine string, a grid object and a GridPickerMode.
 */
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void CoordinateObjectSelectedHandler(string gridLine, object gridObject, GridPickerMode gridPickerMode);
}
