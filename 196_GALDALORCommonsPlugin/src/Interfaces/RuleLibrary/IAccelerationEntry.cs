/*
 * Declares one acceleration entry: a point X, Y, Z and acceleration values Ax, AY, AZ, all
 * settable.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.RuleLibrary
{
    public interface IAccelerationEntry
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double Ax { get; set; }
        double AY { get; set; }
        double AZ { get; set; }
    }
}
