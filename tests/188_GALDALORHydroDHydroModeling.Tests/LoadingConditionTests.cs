using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class LoadingConditionTests : IDisposable
    {
        // A box hull 10 m long (x 0..10, the perpendiculars at its ends), 4 m wide, keel (baseline) at z = 0, deck at z = 4.
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lc188_" + Guid.NewGuid().ToString("N"));

        public LoadingConditionTests()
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

        // Evaluates the hydrostatics of the condition as its update does (the update's render request needs a view).
        private class EvaluatedCondition : LoadingCondition
        {
            public EvaluatedCondition(CompositeConcept parent, string name) : base(parent, name) { }

            public void Evaluate() => Update(CancellationToken.None);
        }

        private EvaluatedCondition Box()
        {
            var workspace = new Workspace { Name = "WS" };
            ((IWorkspace)workspace).SetFileName(Path.Combine(folder, "WS.hyd"));
            var hydro = new HydroModel(new HydroModelsFolder(workspace, "HydroModels"), "Hydro") { APx = 0 * Length.Metre, FPx = 10 * Length.Metre, BaselineZ = 0 * Length.Metre };
            var box = new ElementModel { Name = "Box", FileName = Path.Combine(folder, "BoxT1.FEM") };
            ((ICompositeConcept)new ModelsFolder(workspace, "Models")).Add(box);
            new PanelModel(hydro, "Panels") { ElementModel = box };
            ((IWorkspace)workspace).InitializeWorkspace(new MessagesOnly());
            box.Load();
            var location = new Location { Gravity = 10 * Acceleration.MetrePerSecondSquared, WaterDepth = 100 * Length.Metre, WaterDensity = 1000 * Density.KilogramPerCubicMetre, AirDensity = 1.2 * Density.KilogramPerCubicMetre };
            return new EvaluatedCondition(new LoadingConditions(hydro, "LoadingConditions"), "LC") { Location = location };
        }

        [Theory]
        [InlineData(0)]
        [InlineData(10)]
        public void ABoxFloatedByItsDraftsDisplacesItsLengthTimesBreadthTimesTheMeanDraft(double heel)
        {
            // Drafts 1 m aft and 2 m fore (trim 0.1 m per metre): the water in the wall-sided box is a trapezoidal prism of
            // 10 x 4 x (1 + 2) / 2 = 60 m^3 whatever the heel, as long as the waterline stays between keel and deck.
            var condition = Box();
            condition.LoadingConditionType = LoadingConditionType.Drafts;
            condition.DraftAft = 1 * Length.Metre;
            condition.DraftFore = 2 * Length.Metre;
            condition.HeelAngle = heel * Angle.Degree;

            var results = condition.CreateLoadCase().GetResults();

            Assert.Equal(60, results.DisplacementVolume.ConvertTo(Volume.CubicMetre), 6);
        }

        [Fact]
        public void AWaterlineAndTrimGiveTheDraftsAtWhichTheBoxFloats()
        {
            // The origin 1 m deep with the box trimmed by tan(trim) = 0.1 stem down: along the keel the water stands
            // 1 / cos(trim) = sqrt(1.01) m above it at the aft perpendicular and 1 m more at the forward one (10 m on), and
            // the box holds 10 x 4 x (Ta + Tf) / 2 of water.
            var condition = Box();
            condition.WaterLineZ = 1 * Length.Metre;
            condition.TrimAngle = Math.Atan(0.1) * Angle.Radian;
            condition.HeelAngle = 0 * Angle.Degree;

            Assert.Equal(Math.Sqrt(1.01), condition.DraftAft.Value.ConvertTo(Length.Metre), 9);
            Assert.Equal(Math.Sqrt(1.01) + 1, condition.DraftFore.Value.ConvertTo(Length.Metre), 9);
            Assert.Equal(40 * (Math.Sqrt(1.01) + 0.5), condition.CreateLoadCase().GetResults().DisplacementVolume.ConvertTo(Volume.CubicMetre), 6);
        }

        [Fact]
        public void AMassMatrixGivenInGlobalAxesIsMovedToTheInputOrigin()
        {
            // 1000 kg lumped at the global origin (the water surface above the input origin, which is 2 m deep): about
            // the global axes it has no inertia; about the input origin 2 m below it, Ix = Iy = m 2^2 = 4000 kg m^2.
            var condition = Box();
            condition.WaterLineZ = 2 * Length.Metre;
            var mass = new MassModel(condition, "Mass")
            {
                MassModelType = MassModelType.MassMatrixTable,
                UserSpecifiedMassMatrixTableCoordinateSystemType = MassModelMassMatrixTableCoordinateSystemType.Global
            };
            for (var i = 0; i < 3; i++)
            {
                mass.MassMatrixTable[i, i] = 1000 * Mass.Kilogram;
            }

            var matrix = mass.GetMassMatrix();

            Assert.Equal(2, matrix.CenterOfGravity.Z, 9);
            Assert.Equal(4000, matrix.Ix, 6);
            Assert.Equal(4000, matrix.Iy, 6);
            Assert.Equal(0, matrix.Iz, 6);
        }

        [Fact]
        public void TheCriticalAzimuthOfABoxIsThatOfItsLongitudinalAxis()
        {
            // The box 10 m long and 4 m wide floating 1 m deep with 40 t at z = 1 m is least stable about its length
            // (GM = 0.5 + 4^2 / 12 - 1 = 0.833 m across, 0.5 + 10^2 / 12 - 1 = 7.83 m along): the x axis, whose azimuth
            // (as rotation axes are given: (sin a, cos a, 0)) is 90 degrees, or 270 for the opposite sense.
            var condition = Box();
            condition.WaterLineZ = 1 * Length.Metre;
            condition.HeelAngle = 0 * Angle.Degree;
            condition.TrimAngle = 0 * Angle.Degree;
            var mass = new MassModel(condition, "Mass") { MassModelType = MassModelType.PointMassTable };
            mass.PointMasses.Add(new PointMass { X = 5 * Length.Metre, Y = 0 * Length.Metre, Z = 1 * Length.Metre, Mass = 40000 * Mass.Kilogram });

            condition.Evaluate();

            Assert.Equal(90, condition.CriticalAzimuth.Value.ConvertTo(Angle.Degree) % 180, 6);
        }

        [Fact]
        public void AMassGivenForATankWithAFillingFractionReferenceIsKept()
        {
            // A mass that does not give the referenced fraction drops the reference; the mass given stays.
            var content = new CompartmentContent { ActualFluidDensity = 1000 * Density.KilogramPerCubicMetre };
            content.FillingFraction = new FillingFraction { Value = 50 * Fraction.Percent };

            content.FluidMass = 5000 * Mass.Kilogram;

            Assert.False(content.FillingFraction.HasValue);
            Assert.Equal(5000, content.FluidMass.ConvertTo(Mass.Kilogram), 9);
        }
    }
}
