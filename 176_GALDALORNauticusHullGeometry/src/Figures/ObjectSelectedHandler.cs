/*
 * Delegate type for a callback receiving a single scriptableName string.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void ObjectSelectedHandler(string scriptableName);
}
