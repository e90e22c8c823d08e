/*
 * A target value paired with the position it applies at.
 */
namespace HGLA.Base
{
    public interface ITargetOnPosition
    {
        double Position { get; }

        double TargetValue { get; }
    }
}
