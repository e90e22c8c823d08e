/*
 * Declares a 2D load point that exposes its position as an IPoint2D.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface ILoadPoint2D
    {
        IPoint2D Point { get; }
    }
}
