/*
 * Combines a set of per-compartment results into one group row. The constructor copies the results
 * into a list, takes the hydro model from the loading condition, and computes total fluid mass in
 * kilograms, total free-surface area in square metres and a mass-weighted center of gravity. Those
 * values are fixed at construction, while the longitudinal, transverse and vertical COG properties
 * are recomputed through the hydro model on each read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

public class CompartmentGroupResult
{
    public CompartmentGroupResult(string groupName, LoadingCondition lc, IEnumerable<CompartmentResult> results)
    {
        // The input is copied to a list once so the three sums below walk the same items without
        // re-running the source sequence. Assigning CompartmentResults later does not update Mass,
        // FreeSurfaceArea or CenterOfGravity.
        CompartmentResults = results.ToList();
        HydroModel = lc.GetHydroModel();
        Name = groupName;
        // Each mass is converted to kilograms before summing, and the plain double is turned back
        // into a Mass, so inputs in mixed units add correctly. An empty list gives zero.
        Mass = Sum(CompartmentResults, r => r.FluidMass.ConvertTo(Mass.Kilogram)) * Mass.Kilogram;
        FreeSurfaceArea = Sum(CompartmentResults, r => r.FreeSurfaceArea.ConvertTo(QuantityTypes.Area.SquareMetre)) * QuantityTypes.Area.SquareMetre;
        CenterOfGravity = Sum(
            CompartmentResults,
            r => r.FluidMass.ConvertTo(Mass.Kilogram),
            r => r.CenterOfGravity);
    }

    [Description("COG")]
    [IgnoreInDataSource]
    public Position3D CenterOfGravity { get; private set; }

    [TableColumnOrder(3)]
    [Description("X")]
    public Length CenterOfGravityX { get { return CenterOfGravity.X; } }

    [TableColumnOrder(4)]
    [Description("Y")]
    public Length CenterOfGravityY { get { return CenterOfGravity.Y; } }

    [TableColumnOrder(5)]
    [Description("Z")]
    public Length CenterOfGravityZ { get { return CenterOfGravity.Z; } }

    [IgnoreInDataSource]
    public IList<CompartmentResult> CompartmentResults { get; set; }

    [TableColumnOrder(6)]
    [Description("A")]
    public Area FreeSurfaceArea { get; private set; }

    public HydroModel HydroModel { get; private set; }

    [Description("COG L")]
    public Length? LongitudinalCenterOfGravity { get { return HydroModel.GetLongitudinal(CenterOfGravity); } }

    [TableColumnOrder(2)]
    [Description("M")]
    public Mass Mass { get; private set; }

    [TableColumnOrder(1)]
    public string Name { get; set; }

    [Description("COG T")]
    public Length? TransverseCenterOfGravity { get { return HydroModel.GetTransverse(CenterOfGravity); } }

    [Description("COG V")]
    public Length? VerticalCenterOfGravity { get { return HydroModel.GetBaselineVertical(CenterOfGravity); } }

    private static double Sum(IEnumerable<CompartmentResult> results, System.Func<CompartmentResult, double> selector)
    {
        return results.Sum(selector);
    }

    /// <summary>
    /// Mass-weighted mean of positions, where each coordinate is sum(weight * coordinate) /
    /// sum(weight). For example, 2 kg at X = 0 m and 6 kg at X = 4 m give (2*0 + 6*4) / 8 = 3 m.
    /// </summary>
    private static Position3D Sum(IEnumerable<CompartmentResult> results, System.Func<CompartmentResult, double> f1, System.Func<CompartmentResult, Position3D> f2)
    {
        var xTotal = new Length();
        var yTotal = new Length();
        var zTotal = new Length();
        var total = 0.0;
        foreach (var result in results)
        {
            var weight = f1(result);
            var position = f2(result);
            // Zero-weight entries are skipped. If nothing remains (empty input or all weights
            // zero), the default Position3D is returned rather than dividing by zero.
            if (!weight.Equals(0.0))
            {
                xTotal += weight * position.X;
                yTotal += weight * position.Y;
                zTotal += weight * position.Z;
                total += weight;
            }
        }
        return !total.Equals(0.0) ? new Position3D(xTotal * (1 / total), yTotal * (1 / total), zTotal * (1 / total)) : default;
    }
}
