using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace _215_GALDALOR.Tests
{
    public class LoadCaseResultsTests : IDisposable
    {
        // The box hull of BoxHullTests: 10 x 4 m, keel at z = -2, 82000 kg float it at a 2 m draft (B 1 m above the keel).
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lcr215_" + Guid.NewGuid().ToString("N"));

        public LoadCaseResultsTests() => BoxHullTests.WriteBox(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private LoadCase Box(double zG, Mass massUnit, double heel = 0)
        {
            var loadCase = new LoadCase
            {
                Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM", MassUnit = massUnit }, DryMass = 82000 * Mass.Kilogram,
                DryCenterOfGravity = new Point3D(5, 0, zG).ToPosition3D(Length.Metre), Heel = heel * Angle.Degree
            };
            loadCase.Initialize();
            return loadCase;
        }

        [Fact]
        public void TheHeightOfGravityAboveBuoyancyIsNegativeWithTheCentreOfGravityBelow()
        {
            // G 0.5 m above the keel, B 1 m above it: G lies 0.5 m below B.
            Assert.Equal(-0.5, Box(-1.5, Mass.Kilogram).GetResults().GravityToBuoyancyHeight.ConvertTo(Length.Metre), 6);
        }

        [Fact]
        public void TheRightingArmOfTheResultsIsTakenAboutTheRotationAxisOfTheLoadCase()
        {
            // Heeled 10 degrees about x with the waterline through its centre line, the wall-sided box keeps its 80 m3; its
            // righting arm about x is sin(heel) (GM + BM/2 tan^2(heel)) with GM = 1/6 m and BM = 2/3 m, turning back against
            // the positive heel.
            var tan = Math.Tan(Math.PI / 18);
            Assert.Equal(-Math.Sin(Math.PI / 18) * (1.0 / 6 + tan * tan / 3), Box(-0.5, Mass.Kilogram, 10).GetResults().RightingArm.ConvertTo(Length.Metre), 6);
        }

        [Fact]
        public void AUserDefinedHeelingMomentOfAModelInTonnesGivesTheArmInMetres()
        {
            // The model's masses in tonnes: a moment of 0.02 m x 82000 kg x g is an arm of 0.02 m whatever the mass unit.
            var loadCase = Box(-0.5, Mass.Tonne);
            var gz = new GzSampler().Sample(loadCase.AnalysisLoadCase, new[] { 0.0, 10.0 });
            var moment = 0.02 * 82000 * 9.80665 * Torque.NewtonMetre;
            IList<Torque>[] items = { new List<Torque> { moment, moment }, new List<Torque> { moment, moment } };
            var wind = new UserDefinedWindHeelingMomentsContext(UserDefinedWindHeelingMomentsType.Azimuth)
            {
                Tables = new List<UserDefinedWindHeelingMomentsContext.HeelingMomentTable>
                {
                    new UserDefinedWindHeelingMomentsContext.HeelingMomentTable(0 * Angle.Degree, null, null, new Angle[0],
                        new[] { -1 * Length.Metre, 1 * Length.Metre }, new[] { 0 * Angle.Degree, 20 * Angle.Degree }, items, null, null)
                }
            };

            var results = wind.Calculate(new[] { 0 * Angle.Degree, 10 * Angle.Degree }, 0 * Angle.Degree, new StructureModel(loadCase.PanelModel.GetModel()),
                gz, loadCase.LengthUnit, loadCase.TorqueUnit, false, null);

            Assert.Equal(0.02, results[0].HeelingArm.ConvertTo(Length.Metre), 4);
            Assert.Equal(0.02, results[1].HeelingArm.ConvertTo(Length.Metre), 4);
        }
    }
}
