/*
 * Writes fixed-layout tables to a LisWriter, one WriteTable overload per kind of result:
 * compartments, stability severity scores, masses, GZ heeling moments and heeling loads. Each
 * overload passes a table title, the rows and a set of column selectors to the writer's own
 * WriteTable, then calls Endl twice on what that call returns. Quantity columns are converted to
 * plain doubles through ToStandardUnit or ToDegrees before they reach the writer. The overloads
 * share no state, so they can be called in any order.
 */
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Extension methods only; each one writes a single titled table and leaves the writer ready
    /// for further output.
    /// </summary>
    public static class LisWriterExtensions
    {
        /// <summary>
        /// Only results whose OID also occurs in compartments are written, so passing an empty
        /// compartments sequence writes a table with no rows.
        /// </summary>
        public static void WriteTable(this LisWriter lisWriter, IEnumerable<CompartmentResult> compartmentResults, IEnumerable<Compartment> compartments)
        {
            // For each result the compartments sequence is scanned with Any until a matching OID
            // is found, and the matching rows are then sorted by OID. In the Vol.Cap.m3 column, a
            // Consumable compartment shows 1 minus FullCapacityRatio and every other type shows
            // the ratio as it is, so a ratio of 0.25 is written as 0.75 for a Consumable. The
            // null-conditional selectors return null for the cell when Volume, ContentDensity,
            // Mass or Inertia is missing.
            lisWriter.WriteTable("Compartments", compartmentResults
                .Where(c => compartments.Any(m => m.OID == c.OID))
                .OrderBy(r => r.OID),
                new LisTableColumn<CompartmentResult>("COMREF", c => c.OID),
                new LisTableColumn<CompartmentResult>("Type", c => c.CompartmentType),
                new LisTableColumn<CompartmentResult>("X", c => c.Position.X.ToStandardUnit(), 4, LisUnit.Meters),
                new LisTableColumn<CompartmentResult>("Y", c => c.Position.Y.ToStandardUnit(), 4, LisUnit.Meters),
                new LisTableColumn<CompartmentResult>("Z", c => c.Position.Z.ToStandardUnit(), 4, LisUnit.Meters),
                new LisTableColumn<CompartmentResult>("Volume", c => c.Volume?.ToStandardUnit(), 4, LisUnit.CubicMeters),
                new LisTableColumn<CompartmentResult>("Vol.Cap.m3", c => c.CompartmentType == CompartmentType.Consumable ? 1 - c.FullCapacityRatio : c.FullCapacityRatio, 4, LisUnit.CubicMeters),
                new LisTableColumn<CompartmentResult>("FillFrac", c => c.FillRatio, 4),
                new LisTableColumn<CompartmentResult>("FluidDensity", c => c.ContentDensity?.ToStandardUnit(), 4, LisUnit.TonsPerCubicMeter),
                new LisTableColumn<CompartmentResult>("Mass", c => c.Mass?.ToStandardUnit(), 4, LisUnit.Tons),
                new LisTableColumn<CompartmentResult>("Ixx", c => c.Inertia?.Ixx.ToStandardUnit(), 8, LisUnit.TonsMeterSquared),
                new LisTableColumn<CompartmentResult>("Iyy", c => c.Inertia?.Iyy.ToStandardUnit(), 8, LisUnit.TonsMeterSquared),
                new LisTableColumn<CompartmentResult>("Izz", c => c.Inertia?.Izz.ToStandardUnit(), 8, LisUnit.TonsMeterSquared),
                new LisTableColumn<CompartmentResult>("Ixy", c => c.Inertia?.Ixy.ToStandardUnit(), 8, LisUnit.TonsMeterSquared),
                new LisTableColumn<CompartmentResult>("Ixz", c => c.Inertia?.Ixz.ToStandardUnit(), 8, LisUnit.TonsMeterSquared),
                new LisTableColumn<CompartmentResult>("Iyz", c => c.Inertia?.Iyz.ToStandardUnit(), 8, LisUnit.TonsMeterSquared))
            .Endl()
            .Endl();
        }

        /// <summary>
        /// Writes one row per heel angle, giving the scores of two stability rules at that angle.
        /// </summary>
        public static void WriteTable(this LisWriter lisWriter, IEnumerable<StabilityAnalysisHeelResults> results)
        {
            // A new rule instance is created for every row and every column, and each score is
            // cast to double before it is written.
            lisWriter.WriteTable("Stability Severity Index", results,
                new LisTableColumn<StabilityAnalysisHeelResults>("Angle", c => c.HeelAngle.ToDegrees()),
                new LisTableColumn<StabilityAnalysisHeelResults>("LowAreaOceanStability", c => (double)c.GetScoreFor(new LowAreaOceanStability())),
                new LisTableColumn<StabilityAnalysisHeelResults>("MarginLineImmersion", c => (double)c.GetScoreFor(new MarginLineImmersion())))
            .Endl()
            .Endl();
        }

        /// <summary>
        /// Uses the writer's tuple-based overload, where most columns are given as a selector with
        /// numbers and no header text.
        /// </summary>
        public static void WriteTable(this LisWriter lisWriter, IEnumerable<MassInfo> massInfos)
        {
            // Unlike the compartment table, Inertia, Displacement and the positions are read
            // without null-conditional access. Only DisplacementVolume and Density can yield null
            // here.
            lisWriter.WriteTable("Masses", massInfos, 8,
                (m => m.OID, 4),
                (m => m.Type, 40),
                (m => m.LCG.ToStandardUnit(), 4, LisUnit.Meters),
                (m => m.TCG.ToStandardUnit(), 4, LisUnit.Meters),
                (m => m.VCG.ToStandardUnit(), 4, LisUnit.Meters),
                (m => m.Inertia.Ixx.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Inertia.Iyy.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Inertia.Izz.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Inertia.Ixy.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Inertia.Ixz.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Inertia.Iyz.ToStandardUnit(), 4, LisUnit.TonsMeterSquared),
                (m => m.Displacement.ToStandardUnit(), 4, LisUnit.Tons),
                (m => m.DisplacementVolume?.ToStandardUnit(), 7, LisUnit.CubicMeters),
                (m => m.Density?.ToStandardUnit(), 3, LisUnit.TonsPerCubicMeter))
                .Endl()
                .Endl();
        }

        /// <summary>
        /// Writes the sampled heel angles together with the force and the heel lever of each
        /// sample.
        /// </summary>
        public static void WriteTable(this LisWriter lisWriter, IEnumerable<GzSampler.Result> results)
        {
            // If force or heelLever is missing, its selector returns null, while the angle is
            // always converted to degrees.
            lisWriter.WriteTable("Heeling Moment Table", results,
                new LisTableColumn<GzSampler.Result>("Angle", c => c.heelAngle.ToDegrees()),
                new LisTableColumn<GzSampler.Result>("Force", c => c.force?.ToStandardUnit()),
                new LisTableColumn<GzSampler.Result>(" Moment", c => c.heelLever?.ToStandardUnit())
            ).Endl()
            .Endl();
        }

        /// <summary>
        /// Writes one row per heeling load, with its arm vector split into X, Y and Z columns and
        /// its direction given as an azimuth.
        /// </summary>
        public static void WriteTable(this LisWriter lisWriter, IEnumerable<HeelingMomentResult> heelingResults)
        {
            // Only the three arm components are given explicit header text in their tuples.
            lisWriter.WriteTable("Heeling Load", heelingResults,
                (m => m.Type, 20),
                (m => m.OID, 4),
                (m => m.Force.ToStandardUnit(), 0, LisUnit.Newtons),
                ("X", m => m.ArmVector.X.ToStandardUnit(), 0, LisUnit.Meters),
                ("Y", m => m.ArmVector.Y.ToStandardUnit(), 0, LisUnit.Meters),
                ("Z", m => m.ArmVector.Z.ToStandardUnit(), 0, LisUnit.Meters),
                (m => m.Direction2D.ToAzimuth(), 3, LisUnit.UnknownOrUnitless))
                .Endl()
                .Endl();
        }
    }
}
