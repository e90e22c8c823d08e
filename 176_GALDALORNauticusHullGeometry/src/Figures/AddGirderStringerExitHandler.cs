/*
 * Delegate type for a parameterless callback that returns nothing.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void AddGirderStringerExitHandler();
}
