/*
 * Declares a 2D vector with X, Y, length and squared length, plus void Normalize and Negate.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface IVector2D
    {
        double X { get; }
        double Y { get; }
        double Length { get; }
        double LengthSquared { get; }

        void Normalize();
        void Negate();
    }
}
