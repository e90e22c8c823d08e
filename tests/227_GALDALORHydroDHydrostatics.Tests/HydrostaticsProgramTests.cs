using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.Hydrostatics.Tests
{
    public class HydrostaticsProgramTests : IDisposable
    {
        // A box hull 10 m long (x 0..10), 4 m wide (y -2..2) from z = -2 to 1: six panels of the
        // hydro pressure load case, their outward faces counterclockwise seen from outside.
        private const double L = 10, B = 4, Keel = -2, Deck = 1;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "h227-" + Guid.NewGuid().ToString("N"));

        public HydrostaticsProgramTests()
        {
            Directory.CreateDirectory(folder);
            var corners = new[,] { { 0, -B / 2, Keel }, { L, -B / 2, Keel }, { L, B / 2, Keel }, { 0, B / 2, Keel }, { 0, -B / 2, Deck }, { L, -B / 2, Deck }, { L, B / 2, Deck }, { 0, B / 2, Deck } };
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

        /// <summary>
        /// Generates the load case template for the box (a missing load case file), then sets its mass.
        /// </summary>
        private string BoxLoadCase(double massKg, Point3D cog)
        {
            var file = Path.Combine(folder, "box.xml");
            var code = new Program().Execute(new[] { "-loadcase=" + file, "-panelModel=BoxT1.FEM", "-waterline=0m" });
            Assert.Equal(ExitCode.LoadCaseGenerated, code);
            var lc = Program.ReadLoadCase(file);
            lc.DryMass = massKg * Mass.Kilogram;
            lc.DryCenterOfGravity = cog.ToPosition3D(Length.Metre);
            Program.SaveLoadCase(lc, file);
            return file;
        }

        [Fact]
        public void BoxHullHydrostaticsMatchTheClosedForm()
        {
            var file = BoxLoadCase(82000, new Point3D(5, 0, -0.5));

            Assert.Equal(ExitCode.Ok, new Program().Execute(new[] { "-loadcase=" + file }));

            var lc = Program.ReadLoadCase(file);
            lc.Initialize();
            var r = lc.GetResults();
            var draft = -Keel;
            Assert.Equal(L * B * draft, r.DisplacementVolume.ConvertTo(Volume.CubicMetre), 6);
            Assert.Equal(1025 * L * B * draft, r.Displacement.ConvertTo(Mass.Kilogram), 3);
            Assert.Equal(L / 2, r.CenterOfBuoyancy.X.ConvertTo(Length.Metre), 6);
            Assert.Equal(0, r.CenterOfBuoyancy.Y.ConvertTo(Length.Metre), 6);
            Assert.Equal(-draft / 2, r.CenterOfBuoyancy.Z.ConvertTo(Length.Metre), 6);
            Assert.Equal(L * B, r.WaterlineArea.ConvertTo(Area.SquareMetre), 6);
            // GM = KB + BM - KG with BM = I / V, I = L B^3 / 12 across and B L^3 / 12 along.
            Assert.Equal(-1 + L * B * B * B / 12 / (L * B * draft) + 0.5, r.TransverseMetacentricHeight.ConvertTo(Length.Metre), 6);
            Assert.Equal(-1 + B * L * L * L / 12 / (L * B * draft) + 0.5, r.LongitudinalMetacentricHeight.ConvertTo(Length.Metre), 6);

            var listing = File.ReadAllText(Path.ChangeExtension(file, ".lis"));
            Assert.Contains("Displacement Volume: 80 m^3", listing);
            Assert.Contains("Waterline Area: 40 m^2", listing);
            // The input angles are printed in the degrees their format names, the results in the program's display unit (°).
            Assert.Matches(@"Heel: 0 deg\r?\n", listing);
            Assert.Matches(@"Heel: 0 °\r?\n", listing);
        }

        [Fact]
        public void BalancingSinksAndHeelsTheBoxUntilBuoyancyCarriesTheMass()
        {
            // 61500 kg is 60 m^3 of sea water (1.5 m draft); the centre of gravity off the centre line heels the box.
            var file = BoxLoadCase(61500, new Point3D(5, 0.05, -0.5));

            Assert.Equal(ExitCode.Ok, new Program().Execute(new[] { "-loadcase=" + file, "-balance=true" }));

            var listing = File.ReadAllText(Path.ChangeExtension(file, ".lis"));
            Assert.Contains("Equilibrium found", listing);
            Assert.True(File.Exists(Path.ChangeExtension(file, ".BalancingResults.csv")));
            Assert.Contains("Displacement Volume: 60 m^3", listing);
        }

        /// <summary>
        /// Writes a box of panels between the corners given, each panel in the load case given.
        /// </summary>
        private void WriteBoxFem(string name, int loadCase, double x0, double y0, double z0, double x1, double y1, double z1)
        {
            var corners = new[,] { { x0, y0, z0 }, { x1, y0, z0 }, { x1, y1, z0 }, { x0, y1, z0 }, { x0, y0, z1 }, { x1, y0, z1 }, { x1, y1, z1 }, { x0, y1, z1 } };
            var faces = new[] { new[] { 1, 4, 3, 2 }, new[] { 5, 6, 7, 8 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 4, 8, 7 }, new[] { 4, 1, 5, 8 } };
            var fem = new StringBuilder(Card("IDENT", 1, 1, 3));
            for (int i = 0; i < 8; i++)
                fem.Append(Card("GNODE", i + 1, i + 1, 6, 123456)).Append(Card("GCOORD", i + 1, corners[i, 0], corners[i, 1], corners[i, 2]));
            for (int i = 0; i < faces.Length; i++)
                fem.Append(Card("GELMNT1", 100 + i, i + 1, 24, 0, faces[i][0], faces[i][1], faces[i][2], faces[i][3]))
                   .Append(Card("BEUSLO", loadCase, 3, 0, 0, i + 1, 1, 0, 1, 1.0));
            File.WriteAllText(Path.Combine(folder, name), fem.ToString());
        }

        [Fact]
        public void TheGzCurveOfTheBoxFollowsTheWallSidedFormula()
        {
            var file = BoxLoadCase(82000, new Point3D(5, 0, -0.5));

            Assert.Equal(ExitCode.Ok, new Program().Execute(new[] { "-loadcase=" + file, "-gz=true" }));

            // Rows of angle and righting arm; at a 2 m draught GM = KB + BM - KG = 1 + 2/3 - 1.5 = 1/6 and
            // GZ = sin(phi) (GM + BM / 2 tan^2(phi)) until the deck edge goes under at 26.6 degrees.
            var rows = File.ReadAllLines(Path.ChangeExtension(file, ".GzResults.csv")).Skip(1).Select(l => l.Split(';')).ToList();
            Assert.Equal(19, rows.Count);
            foreach (var angle in new[] { 0, 5, 10, 15, 20, 25 })
            {
                var row = rows.Single(r => double.Parse(r[0], CultureInfo.InvariantCulture) == angle);
                var phi = angle * Math.PI / 180;
                Assert.Equal(Math.Sin(phi) * (1.0 / 6 + 1.0 / 3 * Math.Tan(phi) * Math.Tan(phi)), Math.Abs(double.Parse(row[4], CultureInfo.InvariantCulture)), 3);
            }
        }

        [Fact]
        public void AHalfFilledTankOfTheCompartmentModelIsCarriedAfterTheBalance()
        {
            // A 6 x 2 x 2 tank on the bottom amidships, load case 2 of its own model; the template gives it its defaults.
            WriteBoxFem("TankT1.FEM", 2, 2, -1, -2, 8, 1, 0);
            var file = Path.Combine(folder, "box.xml");
            Assert.Equal(ExitCode.LoadCaseGenerated, new Program().Execute(new[] { "-loadcase=" + file, "-panelModel=BoxT1.FEM", "-compartmentModel=TankT1.FEM", "-waterline=-0.5m" }));
            var lc = Program.ReadLoadCase(file);
            var tank = Assert.Single(lc.Compartments);
            Assert.Equal(2, tank.Id);
            Assert.Equal(0.98, tank.FloodedPermeability.Value, 6);
            Assert.Equal(900, tank.IntactFluidDensity.ConvertTo(Density.KilogramPerCubicMetre), 6);
            Assert.Equal(1025, tank.DamagedFluidDensity.ConvertTo(Density.KilogramPerCubicMetre), 6);

            // Half full of fresh water: 12 t at z = -1.5 that with the dry 70 t make 82 t at z = -0.5; the balance floats the box
            // from a 1.5 m draught to 2 m.
            tank.FillingFraction = 0.5;
            tank.IntactFluidDensity = 1000 * Density.KilogramPerCubicMetre;
            lc.DryMass = 70000 * Mass.Kilogram;
            lc.DryCenterOfGravity = new Point3D(5, 0, (-41 + 18) / 70.0).ToPosition3D(Length.Metre);
            Program.SaveLoadCase(lc, file);

            Assert.Equal(ExitCode.Ok, new Program().Execute(new[] { "-loadcase=" + file, "-balance=true" }));

            Assert.Contains("Displacement Volume: 80 m^3", File.ReadAllText(Path.ChangeExtension(file, ".lis")));
            var lines = File.ReadAllLines(Path.ChangeExtension(file, ".Compartments.csv"));
            Assert.Equal(2, lines.Length);
            // Id, fill, fluid volume, density, mass, its centre, the free surface area, its centre and level.
            var row = lines[1].Split(';').Take(13).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(new double[] { 2, 0.5, 12, 1000, 12000, 5, 0, -1.5, 12, 5, 0, -1, -1 }, row);

            // The free surface (i = 6 x 2^3 / 12 = 4 m^4) lessens GM = 1/6 by i rho_f / (rho_w V); the tank's volume, centre and
            // global free surface level as the Wadam tank card reads them.
            lc = Program.ReadLoadCase(file);
            lc.WaterlineZ = Length.Zero;
            lc.Initialize();
            var r = lc.GetResults();
            Assert.Equal(1.0 / 6 - 4 * 1000 / (1025.0 * 80), r.TransverseMetacentricHeight.ConvertTo(Length.Metre), 6);
            var cr = Assert.Single(r.CompartmentResults);
            Assert.Equal(24, cr.Volume.ConvertTo(Volume.CubicMetre), 6);
            Assert.Equal(-1, cr.CenterOfVolume.Z.ConvertTo(Length.Metre), 6);
            Assert.Equal(-1, cr.GlobalFreeSurfaceZ.ConvertTo(Length.Metre), 6);
        }

        [Fact]
        public void RunWithoutLoadCaseStopsBeforeWritingAnything()
        {
            Assert.Equal(ExitCode.LoadCaseNotSpecified, new Program().Execute(new string[0]));
            Assert.Single(Directory.GetFiles(folder));
        }

        [Fact]
        public void MissingModelFileEndsTheRunWithAnException()
        {
            var file = BoxLoadCase(1000, new Point3D(5, 0, 0));
            File.Delete(Path.Combine(folder, "BoxT1.FEM"));

            Assert.Equal(ExitCode.Exception, new Program().Execute(new[] { "-loadcase=" + file }));
            Assert.Contains("ERROR: An exception occurred", File.ReadAllText(Path.ChangeExtension(file, ".lis")));
        }
    }
}
