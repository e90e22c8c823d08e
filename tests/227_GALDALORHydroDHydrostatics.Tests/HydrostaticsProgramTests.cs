using System;
using System.Globalization;
using System.IO;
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
