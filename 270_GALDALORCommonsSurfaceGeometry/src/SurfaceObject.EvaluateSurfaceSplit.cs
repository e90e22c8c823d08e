/*
 * Holds the settings for evaluating a surface split: optional start, end and click points, how
 * existing and split curves may be modified, how intersections are found, overlap tolerances, and
 * when an existing curve is kept over a new one that coincides with it. Two factory methods return
 * preset instances, and Clone copies one. The four KeepExistingCurveWhen predicates turn
 * KeepExistingCurveOptions and AllowSplittingOfNewCurve into yes/no decisions, and two of them
 * simply reuse the answers of the other two.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class EvaluateSurfaceSplitOptions
    {
        public Point3D? StartPoint { get; set; }
        public Point3D? EndPoint { get; set; }
        public Point3D? ClickStartPoint { get; set; }
        public Point3D? ClickEndPoint { get; set; }
        public ModifyCurveOptions ModifyExistingCurvesOption { get; set; } = ModifyCurveOptions.ModifyIfPossible;
        public ModifyCurveOptions ModifySplitCurvesOption { get; set; } = ModifyCurveOptions.ModifyIfPossible;
        public ImplicitIntersectionOptions FindIntersections { get; set; }
        public bool AllowSplittingOfNewCurve { get; set; }
        public bool SplitClosedCurves { get; set; }
        public bool SplitCurvesAtVertices { get; set; }
        public bool TolerantFreeEdgeCurvesAlongBorderHandling { get; set; }
        public bool AlwaysTolerant { get; set; }
        public KeepExistingCurveOptions KeepExistingCurveOptions { get; set; } = KeepExistingCurveOptions.KeepExistingCurveWhenEqualToOrCoveringNewCurve;
        public double ToleranceOverlappingCurves { get; set; } = Tolerance.Snap;
        public double ToleranceSplittingOverlappingCurves { get; set; } = Tolerance.Snap;
        public bool AddOnlyIfOverlapping { get; set; } = false;
        public bool FindExistingCurvesUsingIntersectionEntriesOnly { get; set; } = true;

        /// <summary>
        /// Returns the property initializer defaults unchanged: ModifyIfPossible for both modify
        /// options, KeepExistingCurveWhenEqualToOrCoveringNewCurve, Tolerance.Snap for both
        /// tolerances, and lookup of existing curves through intersection entries only.
        /// </summary>
        public static EvaluateSurfaceSplitOptions CreateDefaultScantlings()
        {
            return new EvaluateSurfaceSplitOptions();
        }

        /// <summary>
        /// Creates EvaluateSurfaceSplitOptions suitable for compartments topology.
        /// Use together with SurfacePrepareOptions created by CreateDefaultCompartmentTopology
        /// </summary>
        /// <returns></returns>
        public static EvaluateSurfaceSplitOptions CreateDefaultCompartmentsTopology()
        {
            return new EvaluateSurfaceSplitOptions
            {
                FindIntersections = ImplicitIntersectionOptions.FindExact,
                FindExistingCurvesUsingIntersectionEntriesOnly = false,
                KeepExistingCurveOptions = KeepExistingCurveOptions.TakeNewCurveAlways,
                AllowSplittingOfNewCurve = true,
                SplitClosedCurves = true,
                SplitCurvesAtVertices = true,
            };
        }

        public EvaluateSurfaceSplitOptions Clone()
        {
            // Shallow copy: reassigning a property on the clone leaves this instance unchanged.
            return (EvaluateSurfaceSplitOptions)this.MemberwiseClone();
        }

        public bool KeepExistingCurveWhenEqual()
        {
            // True for TryKeepExistingCurveAlways or
            // KeepExistingCurveWhenEqualToOrCoveringNewCurve; the compartments preset uses
            // TakeNewCurveAlways and so gets false.
            return KeepExistingCurveOptions == KeepExistingCurveOptions.TryKeepExistingCurveAlways ||
                    KeepExistingCurveOptions == KeepExistingCurveOptions.KeepExistingCurveWhenEqualToOrCoveringNewCurve;
        }
        public bool KeepExistingCurveWhenCoveringNew()
        {
            // An existing curve covering the new one is treated exactly like an equal one.
            return KeepExistingCurveWhenEqual();
        }
        public bool KeepExistingCurveWhenPartiallyOverlappingNew()
        {
            // Needs both TryKeepExistingCurveAlways and AllowSplittingOfNewCurve, so both presets
            // give false: the scantlings preset fails the option check, and the compartments
            // preset allows splitting but takes the new curve always.
            return KeepExistingCurveOptions == KeepExistingCurveOptions.TryKeepExistingCurveAlways &&
                    AllowSplittingOfNewCurve;
        }
        public bool KeepExistingCurveWhenCoveredByNew()
        {
            // The covered-by-new case gets the same answer as partial overlap.
            return KeepExistingCurveWhenPartiallyOverlappingNew();
        }
    }
}
