using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.FrameTable.Plugin;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using Xunit;
using FrameTable = GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable;

namespace GALDALOR.Commons.SurfaceGeometry.Tests
{
    /// <summary>
    /// The bow impact angles and pressures of the angles window and its scan, over a flared bow plate of the hull form:
    /// the plane y = 4 - 0.3 (x - 10) + 0.1 z between x = 10 and 20 m, z = 0 and 10 m, whose waterlines run in at
    /// atan 0.3 to the centreline and whose sections lean out from the vertical. The rule library is the tests' own (the
    /// program's needs a loaded rule project and the docking service, whose WPF types Mono can't load): it takes the
    /// points and gives each a pressure from its impact angle and its depth below the deck.
    /// </summary>
    [Collection("Workspace")]
    public class AnglesAndPressuresTests
    {
        internal class RuleService : IRunAnalysesCommandProvider, IRuleCalculationsInprocService, IRuleLibrary
        {
            public readonly List<IBowImpactEntry> Calculated = new List<IBowImpactEntry>();

            private class Entry : IBowImpactEntry
            {
                public bool IsValidEntry { get; set; }
                public double X { get; set; }
                public double Z { get; set; }
                public double DeckCornerZ { get; set; }
                public double DeckCornerY { get; set; }
                public double waterlineAngle { get; set; }
                public double impactAngle { get; set; }
                public double B_Waterline { get; set; }
                public double Pbi { get; set; }
                public double C_f { get; set; }
                public double C { get; set; }
                public double h_0 { get; set; }
                public string LoadingConditionName { get; set; }
            }

            // a pressure from the impact angle and the depth below the deck, named by the condition it comes from
            public void CalculateBowImpactPressures(List<IBowImpactEntry> points, out string errorMessage)
            {
                errorMessage = "";
                foreach (var point in points.Where(p => p.IsValidEntry))
                {
                    point.Pbi = point.impactAngle * 10 + (point.DeckCornerZ - point.Z);
                    point.LoadingConditionName = "Full load";
                }
                Calculated.AddRange(points);
            }

            public IBowImpactEntry NewBowImpactEntry() => new Entry();
            public IRuleLibrary RuleLibrary => this;
            public ICommand RunAnalysesCommand => null;
            public bool IsCalculating => false;
            public bool TaskModelsLoaded => true;
            public string SelectedRules => "";
            public string RuleEdition => "";
            public Ship GetShip() => null;
            public void RunCrossSectionAnalysesJobs(ICrossSectionPart currentCrossSectionPart) => throw new NotSupportedException();
            public void RunTransverseBulkheadAnalysesJobs(ITransverseBulkheadPart currentTransverseBulkheadPart) => throw new NotSupportedException();
            public void CalculateAccelerations(List<IAccelerationEntry> points) => throw new NotSupportedException();
            public IAccelerationEntry NewAccelerationEntry() => throw new NotSupportedException();
            public void CalculateBEffectiveYielding(List<IStiffenerActualPropertiesEntry> stiffenerProps) => throw new NotSupportedException();
            public void CalculateStiffenerActualProperties(List<IStiffenerActualPropertiesEntry> stiffenerProps) => throw new NotSupportedException();
            public IStiffenerActualPropertiesEntry NewStiffenerActualPropertiesEntry() => throw new NotSupportedException();
        }

        private static readonly double WaterlineAngle = Math.Atan(0.3) * 180 / Math.PI;

        // across the waterline the plate moves out 0.1 / |(0.3, 1)| for each metre up
        private static readonly double FlareAngle = Math.Atan(0.1 / Math.Sqrt(1.09)) * 180 / Math.PI;

        /// <summary>The tests' rule service, which the tests' program container holds where the program's holds its own.</summary>
        internal static readonly RuleService Rules = new RuleService();

        public AnglesAndPressuresTests(Workspace workspace)
        {
            if (!PluginWorkspace.CurrentInstance().Children.OfType<GeometryPartConceptModel>().Any(p => p.Name == "Bow"))
            {
                var part = CreateGeometryPartCommand.Create("Bow");
                var corners = new[] { new PointInput(10, 4, 0), new PointInput(10, 5, 10), new PointInput(20, 2, 10), new PointInput(20, 1, 0) };
                CreatePolygonCommand.Create(part, "Flare", corners.ToList()).OuterShell = true;
                GeometryAsyncService.Service.WaitForPatchMeshingToFinish();

                // frames 1 m apart from x = 0
                new FrameTablePlugin().Initialize(ProgramContainer.Get());
                var frameTable = workspace.Service.CreateConcept<FrameTable>(workspace.Service.CurrentWorkspace);
                frameTable.CsisFrameTable = new CsisFrameTable(workspace.Service.CurrentWorkspace.VesselId);
                frameTable.CsisFrameTable.DataSet.CFrameSectionTable.AddCFrameSection(frameTable.CsisFrameTable.CFrametable, "", "", 0, "V1", "Stern", 1000, 0, "", "");
                frameTable.RemapIndices();
            }
        }

        [Fact]
        public void PointOfTheBow_GetsTheHullBreadthAnglesAndPressureInItsRow()
        {
            var entry = new AnglePressureEntry { XVal = "#15", ZVal = "5000" };

            entry.Calculate(FrameTable, 10000, true);

            // the deck corner at x = 15 m is 3.5 m out; the point at z = 5 m is 3 m out
            var point = Rules.Calculated.Last();
            Assert.Equal(new[] { 15.0, 5.0, 10.0, 3.5 }, new[] { point.X, point.Z, point.DeckCornerZ, Math.Round(point.DeckCornerY, 6) });
            Assert.Equal("3000", entry.YVal);
            Assert.Equal(Format(WaterlineAngle), entry.WaterlineAngle);
            // the OBBEBEX rules take 90 degrees less the flare angle
            Assert.Equal(Format(FlareAngle), entry.FlareAngle);
            Assert.Equal(Format(90 - FlareAngle), entry.ImpactAngle);
            Assert.Equal(Format((90 - FlareAngle) * 10 + 5), entry.P);
            Assert.Equal("Full load", entry.LCName);
            Assert.Equal(string.Join(",", "#15", "3000", "5000", entry.WaterlineAngle, entry.ImpactAngle, entry.P), entry.RuleCalculatorText);
        }

        [Fact]
        public void PointOfTheBow_UnderOtherRules_HasTheFlareAngleAsImpactAngle()
        {
            var entry = new AnglePressureEntry { XVal = "#12", ZVal = "2000" };

            entry.Calculate(FrameTable, 10000, false);

            Assert.Equal("3600", entry.YVal);
            Assert.Null(entry.FlareAngle);
            Assert.Equal(Format(FlareAngle), entry.ImpactAngle);
            Assert.Equal(Format(FlareAngle * 10 + 8), entry.P);
        }

        [Fact]
        public void PointOffTheHull_IsClearedAndAHeightThatIsNoNumberChangesNothing()
        {
            var entry = new AnglePressureEntry { XVal = "#15", ZVal = "5000" };
            entry.Calculate(FrameTable, 10000, true);

            entry.XVal = "#12";
            entry.ZVal = "5 m";
            entry.Calculate(FrameTable, 10000, true);
            Assert.Equal("3000", entry.YVal);

            entry.XVal = "#25";
            entry.ZVal = "5000";
            entry.Calculate(FrameTable, 10000, true);
            Assert.False(Rules.Calculated.Last().IsValidEntry);
            Assert.Null(entry.YVal);
            Assert.Null(entry.P);
            Assert.Null(entry.RuleCalculatorText);
        }

        [Fact]
        public void Scan_GivesTenByTenPointsFromTbalToTheDeckWithTheirPressures()
        {
            var scan = new AnglesScanningViewModel(11, 20, 1, 10);

            Assert.Equal(new[] { 10.0, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, scan.ScanningEntries.Select(e => Math.Round(e.Z, 9)));
            Assert.Equal("X=11000", scan.XPos1);
            Assert.Equal("X=20000", scan.XPos10);
            var point = scan.ScanningEntries[5].BiPoints[4];
            Assert.Equal(new[] { 15.0, 5.0 }, new[] { Math.Round(point.X, 9), point.Z });
            Assert.Equal(WaterlineAngle, point.waterlineAngle, 6);
            Assert.Equal(FlareAngle, point.impactAngle, 6);
            Assert.Equal(FlareAngle * 10 + 5, point.Pbi, 6);
            Assert.All(scan.ScanningEntries, e => Assert.Equal(10, e.BiPoints.Count));
            Assert.Equal(scan.ScanningEntries.SelectMany(e => e.BiPoints), Rules.Calculated.Skip(Rules.Calculated.Count - 100));
        }

        private static FrameTable FrameTable => PluginWorkspace.CurrentInstance().Children.OfType<FrameTable>().First();

        private static string Format(double value) => value.ToString("0.0", CultureInfo.InvariantCulture);
    }
}
