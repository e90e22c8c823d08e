using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using System.Globalization;
using System.IO;
using System.Text;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace _215_GALDALOR.Tests
{
    public class BoxHullTests : IDisposable
    {
        // A box hull 10 m long, 4 m wide, from z = -2 to 1 (six panels of the hydro pressure load case).
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lcb215_" + Guid.NewGuid().ToString("N"));

        public BoxHullTests()
        {
            WriteBox(folder);
        }

        /// <summary>
        /// Writes the box hull's panel model BoxT1.FEM into a new folder.
        /// </summary>
        internal static void WriteBox(string folder)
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

        private LoadCaseBalancingContext Balance(double massKg)
        {
            var context = new LoadCaseBalancingContext
            {
                Name = "LC1", LisFilePath = Path.Combine(folder, "balance.lis"), StartupString = "start",
                ProgressFormatString = "{0} heel {1:0.###} trim {2:0.###}", EquilibriumFoundString = "found",
                EquilibriumNotFoundString = "no equilibrium", MassBalanceNotFoundString = "no mass balance", FaultedString = "faulted",
                LoadCase = new LoadCase
                {
                    Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, WaterlineZ = -0.5 * Length.Metre,
                    DryMass = massKg * Mass.Kilogram, DryCenterOfGravity = new Point3D(5, 0.01, -0.5).ToPosition3D(Length.Metre)
                }
            };
            var task = new LoadCaseBalancingTask();
            task.Execute(new Scope(task, context), context);
            return context;
        }

        [Fact]
        public void BalancingFloatsTheBoxAtItsDraftAndHeelsItToTheOffCentreWeight()
        {
            // 82000 kg of 1025 kg/m3 sea water in a 10 x 4 box: a draft of 2 m, so the waterline at z = 0.
            var context = Balance(82000);

            Assert.True(context.EquilibriumFound);
            Assert.Equal(0, context.WaterlineZ.ConvertTo(Length.Metre), 2);
            // GM = KB + BM - KG = 1 + 4/6 - 1.5 = 1/6; a 1 cm offset heels it about atan(0.06) = 3.4 degrees.
            Assert.InRange(Math.Abs(context.HeelAngle.ConvertTo(Angle.Degree)), 2.5, 3.5);
            Assert.Equal(0, context.TrimAngle.ConvertTo(Angle.Degree), 3);
            Assert.InRange(context.LoadCase.Displacement.ConvertTo(Mass.Kilogram), 82000 * 0.999, 82000 * 1.001);
            var lis = File.ReadAllText(context.LisFilePath);
            Assert.StartsWith("start", lis);
            Assert.Contains("LC1 heel", lis);
            Assert.Contains("found", lis);
            Assert.DoesNotContain("faulted", lis);
        }

        [Fact]
        public void AMassTheHullCannotCarryIsAFaultedMassBalance()
        {
            // The whole box displaces 10 x 4 x 3 x 1025 = 123000 kg.
            var context = Balance(150000);

            Assert.False(context.EquilibriumFound);
            var lis = File.ReadAllText(context.LisFilePath);
            Assert.Contains("no mass balance", lis);
            Assert.Contains("faulted", lis);
        }


        [Fact]
        public void UserDefinedWindForcesHeelAboutTheLateralResistanceOfTheUnderwaterProfile()
        {
            // The box balanced upright at z = 0; 1000 N of wind with its centre at z = 5 m on every table entry.
            var loadCase = new LoadCase
            {
                Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = 82000 * Mass.Kilogram,
                DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            loadCase.Initialize();
            var gz = new GzSampler().Sample(loadCase.AnalysisLoadCase, new[] { 0.0, 10.0 });
            IList<Force>[] forces = { new List<Force> { 1000 * Force.Newton, 1000 * Force.Newton }, new List<Force> { 1000 * Force.Newton, 1000 * Force.Newton } };
            IList<Length>[] heights = { new List<Length> { 5 * Length.Metre, 5 * Length.Metre }, new List<Length> { 5 * Length.Metre, 5 * Length.Metre } };
            var context = new UserDefinedWindHeelingForcesContext(UserDefinedWindHeelingMomentsType.Azimuth)
            {
                Tables = new List<UserDefinedWindHeelingForcesContext.HeelingForceTable>
                {
                    new UserDefinedWindHeelingForcesContext.HeelingForceTable(0 * Angle.Degree, null, null, new Angle[0],
                        new[] { -1 * Length.Metre, 1 * Length.Metre }, new[] { 0 * Angle.Degree, 20 * Angle.Degree }, forces, heights, null, null, null, null)
                }
            };

            var results = context.Calculate(new[] { 0 * Angle.Degree, 10 * Angle.Degree }, 0 * Angle.Degree, new StructureModel(loadCase.PanelModel.GetModel()),
                gz, Length.Metre, Torque.NewtonMetre, false, null);

            // Upright, the 10 x 2 m underwater side has its centre 1 m down: 1000 N x 6 m.
            Assert.Equal(2, results.Length);
            Assert.InRange(results[0].HeelingMoment.ConvertTo(Torque.NewtonMetre), 5940, 6060);
            Assert.Equal(-1, results[0].CenterOfLateralResistanceGlobal.Z.ConvertTo(Length.Metre), 1);
            Assert.Equal(6000 / (82000 * 9.80665), results[0].HeelingArm.ConvertTo(Length.Metre), 4);
            Assert.Equal(10, results[1].AngleOfRotation.ConvertTo(Angle.Degree), 9);
        }

        private (LoadCase LoadCase, GzSampler.ResultSet Gz) UprightBox()
        {
            var loadCase = new LoadCase
            {
                Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = 82000 * Mass.Kilogram,
                DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            loadCase.Initialize();
            return (loadCase, new GzSampler().Sample(loadCase.AnalysisLoadCase, new[] { 0.0, 10.0 }));
        }

        [Fact]
        public void WindHeelingAndThrusterForcesNeedTheHydroLicence()
        {
            // The wind heeling and thruster samplers check the hydro licence; with no licence checker all three are refused.
            var (loadCase, gz) = UprightBox();
            var structure = new StructureModel(loadCase.PanelModel.GetModel());
            var projectedArea = new ProjectedAreaWindHeelingMomentsContext { Resolution = 200, WindPressure = 500 * Pressure.Pascal };
            var shapeCoefficient = new ShapeCoefficientWindHeelingMomentsContext
            {
                WindVelocity = 10 * Velocity.MetrePerSecond, AirDensity = 1.222 * Density.KilogramPerCubicMetre, Resolution = 200,
                DefaultPlateShapeCoefficient = 1.0, HeightCoefficients = HeightCoefficients.Standard
            };

            Assert.Throws<GALDALOR.Sesam.Commons.Core.LicenseException>(() => projectedArea.Calculate(new[] { 0 * Angle.Degree }, 0 * Angle.Degree, structure, gz, Length.Metre, Torque.NewtonMetre));
            Assert.Throws<GALDALOR.Sesam.Commons.Core.LicenseException>(() => shapeCoefficient.Calculate(new[] { 0 * Angle.Degree }, 0 * Angle.Degree, structure, gz, Length.Metre, Torque.NewtonMetre));
            var thruster = new ThrusterForceContext { ThrusterModel = new SingleThrusterModel { CenterOfForce = new Point3D(5, 0, -2), MaximumForce = 1e5 }, Resolution = 1 };
            Assert.Throws<GALDALOR.Sesam.Commons.Core.LicenseException>(() => thruster.Calculate(new[] { 0 * Angle.Degree }, gz,
                new[] { new HeelingMomentResult { AngleOfRotation = 0 * Angle.Degree, HeelingMoment = 1000 * Torque.NewtonMetre } }, structure, Length.Metre, Torque.NewtonMetre, false, null));
        }

        [Fact]
        public void ThrusterLeverIsTheHeightOfTheLateralResistanceCentreAboveTheThruster()
        {
            // Thruster at z = -2 and lateral resistance centre at z = -0.5, both in the input axes: 1.5 m.
            var thruster = new SingleThrusterModel { CenterOfForce = new Point3D(5, 0, -2), MaximumForce = 1e5 };
            Assert.Equal(1.5, thruster.GetVerticalLever(Matrix3D.Identity, new Point3D(5, 0, -0.5)), 9);
        }

        [Fact]
        public void AStabilityAnalysisOfTheBoxGivesItsRightingArmCurve()
        {
            // Draft 2 m, KG 1.5 m: GM = 1 + 4/6 - 1.5 = 1/6 m; a wall-sided box has GZ = sin(heel) (GM + BM/2 tan^2(heel)).
            // The arm is the moment about the rotation axis: it turns back against a (right-hand) positive heel.
            var context = new StabilityAnalysisContext
            {
                Name = "Stab1", RotationAxis = Vector3D.UnitX, FreeTrim = true, DeckEdgePoints = new List<Point3D> { new Point3D(5, -2, 1), new Point3D(5, 2, 1) },
                HeelAngles = new List<Angle> { 0 * Angle.Degree, 2 * Angle.Degree, 10 * Angle.Degree },
                LoadCase = new LoadCase
                {
                    Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = 82000 * Mass.Kilogram,
                    DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre),
                    Openings = { new Opening { Name = "Vent", Position = new Point3D(5, -2, 0.5).ToPosition3D(Length.Metre) } }
                }
            };
            var task = new StabilityAnalysisTask();
            task.Execute(new Scope(task, context), context);

            // The vent 0.5 m above the water at the side that goes down: 0.5 cos(10) - 2 sin(10) = 0.145 m at 10 degrees
            // (the waterline of a wall-sided box stays through its centre line).
            Assert.Equal(0.5, context.Results[0].MinimumUnprotectedOpeningHeight.Value.ConvertTo(Length.Metre), 3);
            Assert.Equal(0.5 * Math.Cos(Math.PI / 18) - 2 * Math.Sin(Math.PI / 18), context.Results[2].MinimumUnprotectedOpeningHeight.Value.ConvertTo(Length.Metre), 2);
            Assert.Equal("Vent", context.Results[2].MinimumOpening);
            Assert.Null(context.Results[2].MinimumWeathertightOpeningHeight);
            // The deck edge that goes down, 1 m above the water upright: cos(10) - 2 sin(10) = 0.637 m at 10 degrees.
            Assert.Equal(Math.Cos(Math.PI / 18) - 2 * Math.Sin(Math.PI / 18), context.Results[2].DeckHeight.ConvertTo(Length.Metre), 2);
            var gz = context.Results.Select(r => r.RightingArm.ConvertTo(Length.Metre)).ToArray();
            Assert.Equal(3, gz.Length);
            Assert.Equal(0, gz[0], 3);
            Assert.Equal(-Math.Sin(2 * Math.PI / 180) / 6, gz[1], 4);
            var tan = Math.Tan(10 * Math.PI / 180);
            Assert.InRange(-gz[2], 0.98 * Math.Sin(10 * Math.PI / 180) * (1.0 / 6 + tan * tan / 3), 1.02 * Math.Sin(10 * Math.PI / 180) * (1.0 / 6 + tan * tan / 3));
            Assert.Equal(10, context.Results[2].RotationAngle.ConvertTo(Angle.Degree), 6);
            Assert.InRange(context.Results[2].DisplacementWeight.ConvertTo(Force.Newton), 82000 * 9.80665 * 0.999, 82000 * 9.80665 * 1.001);
        }
    
        [Fact]
        public void AHeelingMomentHeelsTheBoxToWhereItsArmMeetsTheRightingArm()
        {
            // The box of the test above with a constant wind heeling moment of 0.02 m x 82000 kg x g (a user table at azimuth 0,
            // square to the rotation axis x). By hand, the wall-sided arm sin(heel) (1/6 + tan^2(heel)/3) is 0.02 m at 6.71 degrees;
            // the analysis finds it on the spline through its samples.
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
            var loadCase = new LoadCase
            {
                Directory = folder, PanelModel = new PanelModel { FileName = "BoxT1.FEM" }, DryMass = 82000 * Mass.Kilogram,
                DryCenterOfGravity = new Point3D(5, 0, -0.5).ToPosition3D(Length.Metre)
            };
            loadCase.Initialize();
            var context = new StabilityAnalysisContext
            {
                Name = "Stab2", RotationAxis = Vector3D.UnitX, FreeTrim = true,
                HeelAngles = new[] { 0, 2, 4, 6, 8, 10 }.Select(a => a * Angle.Degree).ToList(),
                HeelingForces = new List<HeelingForceContext>
                {
                    new HeelingForceContext { WindHeelingMomentsContext = wind, StructureModel = new StructureModel(loadCase.PanelModel.GetModel()) }
                },
                LoadCase = loadCase
            };
            var task = new StabilityAnalysisTask();
            task.Execute(new Scope(task, context), context);

            Assert.Equal(6, context.WindHeelingResults.Count);
            Assert.All(context.Results, r => Assert.Equal(0.02, r.HeelingArm.ConvertTo(Length.Metre), 4));
            Assert.Equal(moment.ConvertTo(Torque.NewtonMetre), context.Results[3].HeelingMoment.ConvertTo(Torque.NewtonMetre), 3);
            // The area under the constant arm from upright to 10 degrees: 0.02 m x 10 degrees in radians.
            Assert.Equal(0.02 * 10 * Math.PI / 180, context.Results[5].HeelingArmArea.ConvertTo(LengthAngle.MetreRadian), 6);
            Assert.Single(context.RightingHeelingMomentIntercepts);
            Assert.Equal(6.7, context.RightingHeelingMomentIntercepts[0].ConvertTo(Angle.Degree), 1);
            // Upright, the underwater side of the box (10 x 2 m) is seen by the wind and the one above (10 x 1 m).
            Assert.InRange(context.ProjectedAreaAbove.Value.ConvertTo(Area.SquareMetre), 9.5, 10.5);
        }
}
}
