using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.TSCF;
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
                MakeFile(dir, "R1.SIN"), outFem, "SUPPORTS", "TANKS", 0.1);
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
