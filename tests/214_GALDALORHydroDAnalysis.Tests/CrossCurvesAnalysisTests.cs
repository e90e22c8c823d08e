using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class CrossCurvesAnalysisTests : IDisposable
    {
        // A box hull 10 m long, 4 m wide, keel at z = 0 (the model's origin), deck at z = 4.
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cc214_" + Guid.NewGuid().ToString("N"));

        public CrossCurvesAnalysisTests()
        {
            Directory.CreateDirectory(folder);
            var corners = new[,] { { 0, -2, 0 }, { 10, -2, 0 }, { 10, 2, 0 }, { 0, 2, 0 }, { 0, -2, 4 }, { 10, -2, 4 }, { 10, 2, 4 }, { 0, 2, 4 } };
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            var fem = new StringBuilder(Card("IDENT", 1, 1, 3));
            for (int i = 0; i < 8; i++)
                fem.Append(Card("GNODE", i + 1, i + 1, 6, 123456)).Append(Card("GCOORD", i + 1, corners[i, 0], corners[i, 1], corners[i, 2]));
            for (int i = 0; i < faces.Length; i++)
                fem.Append(Card("GELMNT1", 100 + i, i + 1, 24, 0, faces[i][0], faces[i][1], faces[i][2], faces[i][3]))
                   .Append(Card("BEUSLO", 1, 3, 0, 0, i + 1, 1, 0, 1, 1.0));
            File.WriteAllText(Path.Combine(folder, "BoxT1.FEM"), fem.ToString());
        }

        public void Dispose() => Directory.Delete(folder, true);

        private static string Card(string ident, params double[] fields)
        {
            var text = new StringBuilder(ident.PadRight(8));
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0 && i % 4 == 0)
                    text.AppendLine().Append(new string(' ', 8));
                text.Append(fields[i].ToString("E8", CultureInfo.InvariantCulture).PadLeft(16));
            }
            return text.AppendLine().ToString();
        }

        // The program creates no cross-curves analysis in an analyses folder (it allows none there); this one may stand
        // in one, so that it has a folder for its results file.
        [ConceptMultiplicity(0, 1)]
        private class PlacedCrossCurvesAnalysis : CrossCurvesAnalysis
        {
            public PlacedCrossCurvesAnalysis(CompositeConcept parent, string name) : base(parent, name) { }
        }

        [ConceptMultiplicity(0, 1)]
        private class PlacedBonJeanAnalysis : BonJeanAnalysis
        {
            public PlacedBonJeanAnalysis(CompositeConcept parent, string name) : base(parent, name) { }
        }

        [Fact]
        public void ABonJeanAnalysisOfABoxGivesEachSectionItsBreadthTimesTheDraught()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro");
            var box = new ElementModel { Name = "Box", FileName = Path.Combine(folder, "BoxT1.FEM") };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(box);
            new PanelModel(hydro, "Panels") { ElementModel = box };
            var sections = new LoadCrossSections(hydro, "Sections") { SectionPlaneType = SectionPlaneType.YZ };
            sections.Sections.Add(new LoadCrossSectionsInterval(2 * Length.Metre, 8 * Length.Metre, 3 * Length.Metre));
            ((IWorkspace)workspace).InitializeWorkspace(new MessagesOnly());
            box.Load();
            var condition = new LoadingCondition(new LoadingConditions(hydro, "LoadingConditions"), "LC");
            var analysis = new PlacedBonJeanAnalysis(new AnalysesFolder(workspace, "Analyses"), "BJ") { LoadingCondition = condition, SectionPlaneType = SectionPlaneType.YZ };
            analysis.Waterlines.Add(1 * Length.Metre);
            analysis.Waterlines.Add(2.5 * Length.Metre);

            ((IUpdatable)analysis).Update(new IChangeable[0], CancellationToken.None);

            // Breadth 4 m: area = 4 T at each of the sections x = 2, 5 and 8 m.
            Assert.Equal(6, analysis.Results.Count);
            foreach (var result in analysis.Results)
                Assert.Equal(4 * result.WaterlineZ.ConvertTo(Length.Metre), result.SectionalWaterlineArea.ConvertTo(Area.SquareMetre), 9);
            Assert.Equal(new[] { 2.0, 5, 8, 2, 5, 8 }, analysis.Results.Select(r => r.SectionPositionX.ConvertTo(Length.Metre)));
            Assert.Equal("SECL101", analysis.Results[0].SectionName);
            // Above the deck the whole section (4 m x 4 m) counts; below the keel none.
            analysis.Waterlines.Clear();
            analysis.Waterlines.Add(6 * Length.Metre);
            analysis.Waterlines.Add(-1 * Length.Metre);
            ((IUpdatable)analysis).Update(new IChangeable[0], CancellationToken.None);
            Assert.Equal(new[] { 16.0, 16, 16, 0, 0, 0 }, analysis.Results.Select(r => Math.Round(r.SectionalWaterlineArea.ConvertTo(Area.SquareMetre), 9)));
        }

        internal class MessagesOnly : GALDALOR.Commons.ComponentModel.IContainerFacade
        {
            private readonly EventAggregator messages = new EventAggregator();
            public T Resolve<T>() where T : class => messages as T;
            public object Resolve(Type interfaceType) => null;
            public T TryResolve<T>() where T : class => null;
            public object TryResolve(Type interfaceType) => null;
            public T Resolve<T>(object serviceLifeTimeID) where T : class => null;
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => null;
            public T TryResolve<T>(object serviceLifeTimeID) where T : class => null;
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => null;
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) { }
        }

        [Fact]
        public void ACrossCurvesAnalysisOfABoxGivesTheWallSidedLeverAtEachWaterlineAndHeel()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var location = new Location { Gravity = Acceleration.StandardGravity, WaterDensity = 1025 * Density.KilogramPerCubicMetre, AirDensity = 1.226 * Density.KilogramPerCubicMetre };
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro");
            // Made without unit names and then filed: the QuantityTypes stand-in parses no bare unit name ("m"), which the
            // element model's other constructor sets; without names the units are metre and kilogram.
            var box = new ElementModel { Name = "Box", FileName = Path.Combine(folder, "BoxT1.FEM") };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(box);
            new PanelModel(hydro, "Panels") { ElementModel = box };
            // Loading the hull's element model runs only in a workspace whose services are set up (only its messages here).
            ((IWorkspace)workspace).InitializeWorkspace(new MessagesOnly());
            box.Load();
            var condition = new LoadingCondition(new LoadingConditions(hydro, "LoadingConditions"), "LC") { Location = location };
            var analysis = new PlacedCrossCurvesAnalysis(new AnalysesFolder(workspace, "Analyses"), "CC") { LoadingCondition = condition };
            analysis.Waterlines.Add(1 * Length.Metre);
            analysis.Waterlines.Add(2 * Length.Metre);
            analysis.HeelAngles.Add(10 * Angle.Degree);
            analysis.HeelAngles.Add(20 * Angle.Degree);

            ((IUpdatable)analysis).Update(new IChangeable[0], CancellationToken.None);

            // The hull heels about its keel point with the water surface at the waterline's height above it, so the
            // centreline draught is T = z / cos(heel). Wall-sided box: KN = sin(heel) (KB + BM + BM tan^2(heel) / 2),
            // KB = T/2, BM = B^2/(12 T), while neither the deck edge dips nor the bilge emerges.
            Assert.Equal(4, analysis.Results.Count);
            foreach (var result in analysis.Results)
            {
                var heel = result.HeelAngle.ConvertTo(Angle.Radian);
                var t = result.WaterlineZ.ConvertTo(Length.Metre) / Math.Cos(heel);
                var bm = 16 / (12 * t);
                Assert.Equal(Math.Sin(heel) * (t / 2 + bm + bm * Math.Pow(Math.Tan(heel), 2) / 2), result.KN.ConvertTo(Length.Metre), 4);
            }
            Assert.Equal(new[] { 1.0, 1.0, 2.0, 2.0 }, analysis.Results.Select(r => r.WaterlineZ.ConvertTo(Length.Metre)));
            Assert.Equal(new[] { analysis.GetOutputFiles().Single() }, Directory.GetFiles(analysis.GetPhysicalPath(), "*.json"));
        }
    }
}
