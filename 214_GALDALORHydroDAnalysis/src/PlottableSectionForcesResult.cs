/*
 * Holds one time sample of section loads, with three force components and three moment components,
 * each typed by quantity.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis;

public class PlottableSectionForcesResult
{
    public Time Time { get; set; }
    public Force ForceX { get; set; }
    public Force ForceY { get; set; }
    public Force ForceZ { get; set; }
    public Torque MomentX { get; set; }
    public Torque MomentY { get; set; }
    public Torque MomentZ { get; set; }
}
