/*
 * Plain data holder for one element's properties: identifiers, type name, centre of gravity, mass,
 * six inertia components, and mesh quality measures such as aspect ratio, angles, minimum edge
 * length and relative Jacobi. It has no behaviour, and every value is freely settable without
 * checks.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

internal class ElementInfo
{
    public double AspectRatio { get; set; }

    public Length COGx { get; set; }

    public Length COGy { get; set; }

    public Length COGz { get; set; }

    public int ElementNumber { get; set; }

    public string ElementType { get; set; }

    public int ExternalElementNumber { get; set; }

    public double FreeRelativeChordHeight { get; set; }

    public Torque Ix { get; set; }

    public Torque Ixy { get; set; }

    public Torque Ixz { get; set; }

    public Torque Iy { get; set; }

    public Torque Iyz { get; set; }

    public Torque Iz { get; set; }

    public Mass Mass { get; set; }

    public Angle MaximumAngle { get; set; }

    public Angle MinimumAngle { get; set; }

    public Length MinimumEdgeLength { get; set; }

    public Angle NormalDifference { get; set; }

    public double RelativeJacobi { get; set; }
}
