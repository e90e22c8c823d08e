/*
 * Pairs a node ID with one pressure value, used for per-corner arrays of surface pressure.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

public struct PressureInNode
{
    public PressureInNode(int nodeId, double pressure) : this()
    {
        this.NodeId = nodeId;
        this.Pressure = pressure;
    }

    public int NodeId { get; set; }
    public double Pressure { get; set; }
}
