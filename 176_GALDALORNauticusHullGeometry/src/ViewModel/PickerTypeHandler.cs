/*
 * Delegate type for a callback receiving a direction string.
 */
namespace GALDALOR.Nauticus.HullGeometry.ViewModel
{
    public delegate void PickerTypeHandler(string direction);
}
