using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.TSCF;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORNauticusHullTSCF.Tests
{
    public class CouplingForcesTests
    {
        private static string MakeFile(string dir, string name)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00\n");
            return path;
        }

        private static CouplingForcesApplier MakeApplier(out string outFem)
        {
            string dir = Path.Combine(Path.GetTempPath(), "tscf_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            outFem = Path.Combine(dir, "out.FEM");
            return new CouplingForcesApplier(new List<string> { "        PROGRAM:  TSCF" }, MakeFile(dir, "hold.FEM"),
                SifConverter.ConvertToSin(MakeFile(dir, "R.FEM")), outFem, "SUPPORTS", "TANKS", 0.1);
        }

        [Fact]
        public void ApplyFailsWhenCargoTankSetIsMissing()
        {
            string outFem;
            CouplingForcesApplier applier = MakeApplier(out outFem);
            Assert.True(applier.ReadDataSources());
            Assert.False(applier.ApplyCouplingForces());
        }

        [Fact]
        public void WriteResultingFemFileWritesStep2File()
        {
            string outFem;
            CouplingForcesApplier applier = MakeApplier(out outFem);
            applier.ReadDataSources();
            applier.WriteResultingFemFile();
            Assert.True(File.Exists(outFem));
        }

        /// <summary>A formatted SIF record: the name, then four 16-wide fields a line.</summary>
        private static string Rec(string name, params double[] values)
        {
            string text = name.PadRight(8);
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0 && i % 4 == 0)
                {
                    text += "\n" + new string(' ', 8);
                }
                text += values[i].ToString("0.00000000E+00", CultureInfo.InvariantCulture).PadLeft(16);
            }
            return text + "\n";
        }

        private static string Td(string name, int id, string text)
        {
            return Rec(name, 4, id, 100 + text.Length, 0) + "        " + text + "\n";
        }

        // Nodes 1-6 carry the tank (element 1: a 1 x 1 wall at x = 2, normal +x; element 2: a 2 x 1 floor at z = 0,
        // normal +z); elements 3 and 4 are vertical trusses down to nodes 7 and 8. External element numbers are 101-104.
        private static readonly string Mesh =
            Rec("IDENT", 1, 1, 3, 0) +
            Rec("GCOORD", 1, 0, 0, 0) + Rec("GCOORD", 2, 2, 0, 0) + Rec("GCOORD", 3, 2, 1, 0) + Rec("GCOORD", 4, 0, 1, 0) +
            Rec("GCOORD", 5, 2, 1, 1) + Rec("GCOORD", 6, 2, 0, 1) + Rec("GCOORD", 7, 0, 0, -1) + Rec("GCOORD", 8, 2, 1, -1) +
            Rec("GELMNT1", 101, 1, 24, 0, 2, 3, 5, 6) + Rec("GELMNT1", 102, 2, 24, 0, 1, 2, 3, 4) +
            Rec("GELMNT1", 103, 3, 10, 0, 7, 1) + Rec("GELMNT1", 104, 4, 10, 0, 8, 3) +
            Td("TDLOAD", 1, "LC_A") + Td("TDLOAD", 2, "LC_B");

        /// <summary>
        /// The program on a hold model of its own: step 1 holds the sets, gravity fields and truss axial forces, the
        /// source FEM the tank pressures. By hand, with a minimum friction coefficient of 0.4:
        /// LC_A: tank pressures give (100, 0, 100) (100 on the 1 m2 wall, 50 on the 2 m2 floor); the compressed trusses
        /// carry -300 and -100, so the tank mass is (-400 - 100) / -10 = 50 and the horizontal force (50 * 1 + 100,
        /// 50 * 2) = (150, 100), |F| = 180.28 > 0.4 * 400: friction limits each truss to its axial force * 0.4 along the
        /// direction (0.832, 0.555): upper node 1 gets -120 * dir, node 7 +120 * dir, node 3 -40 * dir, node 8 +40 * dir.
        /// LC_B: floor pressure 30 gives (0, 0, 60); truss 3 carries -200, truss 4 is in tension (+50, no load); mass
        /// (-200 - 60) / -10 = 26, force (0, 26 * 3) = (0, 78) below 0.4 * 200, so truss 3 takes it all: node 1 (0, -78),
        /// node 7 (0, 78).
        /// </summary>
        [Fact]
        public void ProgramWritesStep2FemWithCouplingForcesOfTheSupports()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tscf_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string step1 = Path.Combine(dir, "step1.FEM");
            File.WriteAllText(step1, Mesh +
                Rec("GSETMEMB", 7, 1, 1, 2, 0, 1, 2) + Rec("GSETMEMB", 7, 2, 1, 2, 0, 3, 4) +
                Td("TDSETNAM", 1, "TANKS") + Td("TDSETNAM", 2, "SUPPORTS") +
                Rec("BGRAV", 1, 0, 0, 0, 1, 2, -10) + Rec("BGRAV", 2, 0, 0, 0, 0, 3, -10) +
                Rec("RVFORCES", 6, 1, 3, 1, 1, -300) + Rec("RVFORCES", 6, 1, 4, 1, 1, -100) +
                Rec("RVFORCES", 6, 2, 3, 1, 1, -200) + Rec("RVFORCES", 6, 2, 4, 1, 1, 50) +
                Rec("IEND", 0, 0, 0, 0));
            string step1Sin = SifConverter.ConvertToSin(step1);
            string source = Path.Combine(dir, "hold.FEM");
            File.WriteAllText(source, Mesh +
                Rec("MISOSEL", 1, 2.1e11, 0.3, 7850, 0, 1.2e-5, 0, 3.55e8) +
                Rec("BEUSLO", 1, 1, 0, 0, 1, 4, 0, 1, 100, 100, 100, 100) + Rec("BEUSLO", 1, 1, 0, 0, 2, 4, 0, 1, 50, 50, 50, 50) +
                Rec("BEUSLO", 2, 1, 0, 0, 2, 4, 0, 1, 30, 30, 30, 30) +
                Rec("IEND", 0, 0, 0, 0));
            string step2 = Path.Combine(dir, "step2.FEM");
            string input = Path.Combine(dir, "TSCF_input.txt");
            FEMCommands_TSCF.CreateTSCFInputFile(input, source, step1Sin, step2, "SUPPORTS", "TANKS", 0.4);

            typeof(CouplingForcesApplier).Assembly.EntryPoint.Invoke(null, new object[] { new[] { input } });

            string[] lines = File.ReadAllLines(step2);
            Assert.StartsWith("IDENT", lines.First());
            Assert.Equal("IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00", lines.Last());
            Assert.Equal(8, lines.Count(l => l.StartsWith("GCOORD")));
            Assert.Single(lines, l => l.StartsWith("MISOSEL"));
            // BNLOAD: load case, type, complex, layer, node, 6 dofs, then Fx, Fy, Fz, Mx, My, Mz.
            var loads = Records(lines, "BNLOAD").Select(r => new[] { r[0], r[4], r[6], r[7], r[8] })
                .OrderBy(r => r[0]).ThenBy(r => r[1]).ToList();
            double[][] expected =
            {
                new[] { 1, 1, -99.84, -66.6, 0 }, new[] { 1, 3, -33.28, -22.2, 0 },
                new[] { 1, 7, 99.84, 66.6, 0 }, new[] { 1, 8, 33.28, 22.2, 0 },
                new[] { 2, 1, 0, -78.0, 0 }, new[] { 2, 7, 0, 78.0, 0 },
            };
            Assert.Equal(expected.Length, loads.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    Assert.Equal(expected[i][j], loads[i][j], 3);
                }
            }
        }

        [Fact]
        public void PressuresOfALaterLoadCaseAreKeptAcrossACaseWithoutPressures()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tscf_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string fem = Path.Combine(dir, "loads.FEM");
            File.WriteAllText(fem, Mesh + Rec("BEUSLO", 1, 1, 0, 0, 1, 4, 0, 1, 100, 100, 100, 100) +
                Rec("BEUSLO", 3, 1, 0, 0, 1, 4, 0, 1, 30, 30, 30, 30) + Rec("BEUSLO", 3, 1, 0, 0, 2, 4, 0, 1, 30, 30, 30, 30) +
                Rec("IEND", 0, 0, 0, 0));
            var file = SifStreamFactory.GetInstance().OpenDirectAccess(SifConverter.ConvertToSin(fem));
            var loader = new LoadCardLoader<GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads.Beuslo>(SifStreamFactory.GetInstance().AquireReader(file));

            loader.Load(1);
            loader.Load(2);
            var case3 = loader.Load(3);
            file.Close();

            Assert.True(case3.ContainsKey(1));
            Assert.True(case3.ContainsKey(2));
        }

        /// <summary>The fields of each record of the card name in a formatted file.</summary>
        private static List<double[]> Records(string[] lines, string name)
        {
            var records = new List<double[]>();
            for (int i = 0; i < lines.Length; i++)
            {
                if (!lines[i].StartsWith(name))
                {
                    continue;
                }
                var fields = new List<double>();
                for (int k = i; k < lines.Length && (k == i || lines[k].Substring(0, 8).Trim().Length == 0); k++)
                {
                    for (int start = 8; start + 16 <= lines[k].Length; start += 16)
                    {
                        fields.Add(double.Parse(lines[k].Substring(start, 16), CultureInfo.InvariantCulture));
                    }
                }
                records.Add(fields.ToArray());
            }
            return records;
        }

        [Fact]
        public void SecondOrderShellAreaAndNormalUseCornerNodes()
        {
            // 8-node shell over a 2 x 3 rectangle: corners at every second node, midside nodes between.
            double[,] xy = { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 2, 1.5 }, { 2, 3 }, { 1, 3 }, { 0, 3 }, { 0, 1.5 } };
            List<Node> nodes = new List<Node>();
            for (int i = 0; i < 8; i++)
            {
                nodes.Add(new Node(i + 1, new Vector(xy[i, 0], xy[i, 1], 5.0)));
            }
            Shell shell = new Shell(1, nodes);
            Assert.Equal(6.0, shell.Area, 9);
            Assert.Equal(1.0, shell.Normal.z, 9);
        }
    }
}
