using System;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace _215_GALDALOR.Tests
{
    public class EquilibriumHeelTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "eq215_" + Guid.NewGuid().ToString("N"));

        public EquilibriumHeelTests() => BoxHullTests.WriteBox(folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void TheRulesReadTheHeelAtWhichTheBoxRestsWithItsWeightOffTheCentreLine()
        {
            // The box of BoxHullTests (10 x 4 m, draft 2 m, KG 1.5 m: GM = 1/6 m, BM = 2/3 m) with its centre of gravity off the
            // centre line at y = -0.05 m, entered upright (the load case's heel 0). Wall-sided, it rests where
            // tan(heel) (1/6 + tan^2(heel)/3) = 0.05: tan(heel) = 0.26344, a heel of 14.76 degrees with the -y side down (positive
            // about x, as the rules read the other angles).
            var context = new StabilityAnalysisContext
            {
                Name = "Stab1", RotationAxis = Vector3D.UnitX, FreeTrim = true,
                HeelAngles = Enumerable.Range(0, 7).Select(i => 5 * i * Angle.Degree).ToList(),
                LoadCase = new LoadCase
                {
                    Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = 82000 * Mass.Kilogram,
                    DryCenterOfGravity = new Point3D(5, -0.05, -0.5).ToPosition3D(Length.Metre)
                }
            };
            var task = new StabilityAnalysisTask();
            task.Execute(new Scope(task, context), context);

            IStabilityRulesInput input = new TransformedStabilityRuleCheckInput(context, 0);

            Assert.InRange(input.EquilibriumInclinationAngle, 14.7, 14.8);
        }
    }
}
