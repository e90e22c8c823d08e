using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;
using HeelRow = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityAnalysisResultsTests : IDisposable
    {
        // A box hull 10 m long, 4 m wide, from z = -2 to 1 (six panels of the hydro pressure load case).
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sar214_" + Guid.NewGuid().ToString("N"));

        public StabilityAnalysisResultsTests()
        {
            Directory.CreateDirectory(folder);
            var corners = new[,] { { 0, -2, -2 }, { 10, -2, -2 }, { 10, 2, -2 }, { 0, 2, -2 }, { 0, -2, 1 }, { 10, -2, 1 }, { 10, 2, 1 }, { 0, 2, 1 } };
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

        [Fact]
        public void LoadCaseResultsCarryTheAnalysisRowsWindHeelingAndAnalyzedPosition()
        {
            var loadCase = new LoadCase
            {
                Id = "LC1", Name = "LC1", Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" },
                WaterlineZ = -0.5 * Length.Metre, Heel = 2 * Angle.Degree, DryMass = 82000 * Mass.Kilogram
            };
            loadCase.Initialize();
            Assert.Null(StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(loadCase));

            var context = new StabilityAnalysisContext
            {
                Name = "Stab1", InitialConditionChoice = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisInitialCondition.Equilibrium,
                HeelingForces = new System.Collections.Generic.List<HeelingForceContext> { new HeelingForceContext { WindHeelingMomentsContext = new UserDefinedWindHeelingMomentsContext() } },
                LoadCase = loadCase
            };
            context.Results.Add(new HeelRow { RotationAngle = 10 * Angle.Degree, RightingArm = 0.3 * Length.Metre });
            context.WindHeelingResults.Add(new HeelingMomentResult { AngleOfRotation = 10 * Angle.Degree, HeelingMoment = 5000 * Torque.NewtonMetre });

            var results = new StabilityAnalysisResults();
            results.LoadCaseResults.Add(StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(loadCase));
            var r = results.LoadCaseResults.Single();

            Assert.Equal("LC1", r.Id);
            Assert.Equal(StabilityAnalysisInitialCondition.Equilibrium, r.InitialConditionChoice);
            var row = r.Results.Single();
            Assert.Equal(10, row.RotationAngle.ConvertTo(Angle.Degree), 9);
            Assert.Equal(0.3, row.RightingArm.ConvertTo(Length.Metre), 9);
            Assert.Equal(0.3, r.Results.Single().ToGzResults().RightingArm.ConvertTo(Length.Metre), 9);
            var wind = r.WindHeelingResults.Single();
            Assert.Same(r, wind.ParentLoadCaseResult);
            Assert.Equal(5000, wind.HeelingMoment.ConvertTo(Torque.NewtonMetre), 6);
            Assert.Equal(context.WindHeelingMoments.Single().Method, r.WindHeelingMomentMethod.Single());
            // The analyzed position is the load case's evaluated floating position.
            Assert.Equal(2, r.Heel.ConvertTo(Angle.Degree), 6);
            Assert.Equal(-0.5, r.WaterlineZ.ConvertTo(Length.Metre), 6);
        }
    }
}
