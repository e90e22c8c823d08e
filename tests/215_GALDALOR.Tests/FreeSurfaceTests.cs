using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace _215_GALDALOR.Tests
{
    public class FreeSurfaceTests : IDisposable
    {
        // The box hull of BoxHullTests (10 x 4 m, keel at z = -2) in kg and metres, its waterline at z = 0: a 2 m draft, 80 m3.
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lcf215_" + Guid.NewGuid().ToString("N"));

        public FreeSurfaceTests() => BoxHullTests.WriteBox(folder);

        public void Dispose() => Directory.Delete(folder, true);

        // A 6 x 2 x 2 tank on the bottom (x 2..8, y -1..1, z -2..0), half full of 1000 kg/m3 fluid: 12000 kg at z = -1.5.
        // The load case does not join compartments to its analysis load case, so the tank is put there.
        private class Tank : ICompartment
        {
            private readonly IVolumeIntegrator volume;

            public Tank()
            {
                var builder = new TriangularMesh3DBuilder();
                Point3D C(int i, int j, int k) => new Point3D(i == 0 ? 2 : 8, j == 0 ? -1 : 1, k == 0 ? -2 : 0);
                builder.AddQuad(C(0, 0, 0), C(0, 1, 0), C(1, 1, 0), C(1, 0, 0));
                builder.AddQuad(C(0, 0, 1), C(1, 0, 1), C(1, 1, 1), C(0, 1, 1));
                builder.AddQuad(C(0, 0, 0), C(1, 0, 0), C(1, 0, 1), C(0, 0, 1));
                builder.AddQuad(C(0, 1, 0), C(0, 1, 1), C(1, 1, 1), C(1, 1, 0));
                builder.AddQuad(C(0, 0, 0), C(0, 0, 1), C(0, 1, 1), C(0, 1, 0));
                builder.AddQuad(C(1, 0, 0), C(1, 1, 0), C(1, 1, 1), C(1, 0, 1));
                volume = new VolumeIntegrator(builder.ToMesh(), false);
            }

            public double IntactFillingFraction { get; set; }
            public double FillingFraction { get; set; } = 0.5;
            public double FluidDensity => 1000;
            public double Volume => 24;
            public Point3D CenterOfVolume => Point3D.Undefined;
            public bool IsDamaged { get; set; }
            public bool HasFreeSurface { get; set; } = true;
            public bool IsFloodedByOpening { get; set; }
            public bool IsDeckTank => false;
            public IEnumerable<IOpening> Openings => new IOpening[0];
            public double FloodedPermeability => 1;
            public double IntactPermeability => 1;
            public bool PlateThicknessCorrection => false;
            public Point3D FluidCenterOfGravity => Point3D.Undefined;
            public int Id => 1;
            public IVolumeIntegrator GetVolumeIntegrator() => volume;
            public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection) => throw new NotSupportedException();
            public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true) => throw new NotSupportedException();
            public ICompartment Clone() => (ICompartment)MemberwiseClone();
            public void Initialize(ILoadCase loadCase) { }
        }

        // 82000 kg in all, its centre of gravity at (xG, 0, -0.5): with the tank, 70000 kg dry at z = (-41000 + 18000) / 70000.
        private LoadCase Box(bool tank, double xG = 5)
        {
            var loadCase = new LoadCase
            {
                Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = (tank ? 70000 : 82000) * Mass.Kilogram,
                DryCenterOfGravity = new Point3D(xG, 0, tank ? -23.0 / 70 : -0.5).ToPosition3D(Length.Metre)
            };
            loadCase.Initialize();
            if (tank)
                loadCase.AnalysisLoadCase.Compartments.Add(new Tank());
            return loadCase;
        }

        private static double M(Length l) => l.ConvertTo(Length.Metre);

        [Fact]
        public void TheDryMetacentricHeightsAreThoseBeforeTheFreeSurfaceCorrection()
        {
            // KB = 1, KG = 1.5: dry GM = KB + BM - KG = 1 + 4^2/12/2 - 1.5 = 1/6 across and 1 + 10^2/12/2 - 1.5 = 11/3 along.
            // The tank's free surface (i = 6 x 2^3/12 = 4 across, 2 x 6^3/12 = 36 along) lowers them by i rho_f / (rho V).
            var dry = Box(false).GetResults();
            Assert.Equal(1.0 / 6, M(dry.TransverseDryMetacentricHeight), 6);
            Assert.Equal(1.0 / 6, M(dry.WeakDryMetacentricHeight), 6);
            Assert.Equal(0, M(dry.FreeSurfaceCorrection), 6);

            var slack = Box(true).GetResults();
            var across = 4 * 1000 / (1025 * 80.0);
            var along = 36 * 1000 / (1025 * 80.0);
            Assert.Equal(across, M(slack.FreeSurfaceCorrection), 6);
            Assert.Equal(across, M(slack.WeakFreeSurfaceCorrection), 6);
            Assert.Equal(along, M(slack.LongitudinalFreeSurfaceCorrection), 6);
            Assert.Equal(1.0 / 6, M(slack.TransverseDryMetacentricHeight), 6);
            Assert.Equal(1.0 / 6, M(slack.WeakDryMetacentricHeight), 6);
            Assert.Equal(11.0 / 3, M(slack.LongitudinalDryMetacentricHeight), 6);
            Assert.Equal(1.0 / 6 - across, M(slack.TransverseMetacentricHeight), 6);
            // The tank holds 12000 kg of the 82000 kg; the results are about the load case's rotation axis.
            Assert.Equal(12000, slack.CompartmentContentMass.ConvertTo(Mass.Kilogram), 3);
            Assert.Equal(Vector3D.UnitX, slack.RotationAxis);
        }

        private StabilityAnalysisContext Analyse(LoadCase loadCase, params double[] angles)
        {
            var context = new StabilityAnalysisContext
            {
                Name = "Stab", RotationAxis = Vector3D.UnitX, FreeTrim = true, HeelAngles = angles.Select(a => a * Angle.Degree).ToList(), LoadCase = loadCase
            };
            var task = new StabilityAnalysisTask();
            task.Execute(new Scope(task, context), context);
            return context;
        }

        [Fact]
        public void TheFreeSurfaceCorrectionOfTheRightingArmIsThatOfTheFluidShiftingInTheTank()
        {
            // Heeled 10 degrees, the wall-sided box with its fluid held (solid) has GZ = sin(heel) (GM + BM/2 tan^2(heel)) with
            // GM = 1/6 and BM = 2/3, turning back against the positive heel; the fluid shifting in the wall-sided tank takes
            // i rho_f / (rho V) sin(heel) (1 + tan^2(heel)/2) off it.
            var context = Analyse(Box(true), 0, 10);

            var heel = Math.PI / 18;
            var tan = Math.Tan(heel);
            var result = context.Results[1];
            Assert.Equal(-Math.Sin(heel) * (1.0 / 6 + tan * tan / 3), M(result.RightingArmWithoutFreeSurfaceCorrection), 4);
            Assert.Equal(4 * 1000 / (1025 * 80.0) * Math.Sin(heel) * (1 + tan * tan / 2), M(result.FreeSurfaceRightingArmCorrection), 4);
            Assert.Equal(0, M(context.Results[0].FreeSurfaceRightingArmCorrection), 6);
        }

        [Fact]
        public void TheLateralTrimIsTheTrimThatBalancesTheBoxAboutItsBreadth()
        {
            // The centre of gravity 0.1 m forward of the centre of buoyancy: the wall-sided box trims bow down (about +y, the
            // axis square to the rotation axis x) until tan(t) (GM_L + BM_L/2 tan^2(t)) = 0.1, with GM_L = 11/3 and BM_L = 25/6.
            var context = Analyse(Box(false, 5.1), 0);

            var t = 0.1 / (11.0 / 3);
            for (var i = 0; i < 5; i++)
                t = 0.1 / (11.0 / 3 + 25.0 / 12 * t * t);
            Assert.Equal(Math.Atan(t) * 180 / Math.PI, context.Results[0].LateralTrim.ConvertTo(Angle.Degree), 2);
        }
    }
}
