/*
 * Exercises the HGLA command's text input files through a small subclass that fixes the analysis
 * region and bulkhead positions, so values read back can be compared with constants. The first
 * test writes an input file into a fresh folder and reads every setting back. It then updates two
 * settings and checks that the z value survives. The other tests check that nothing is written
 * into a missing folder, and that a Sestra input file gets new first lines while later lines stay.
 */
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class HglaTests
    {
        /// <summary>
        /// The overrides return fixed strings that CreateHGLAInputFile writes out; the double blank
        /// in the bulkhead string checks that reading splits on runs of blanks.
        /// </summary>
        private class Hgla : FEMCommands_HGLA
        {
            public Hgla() : base(new CsisShip("V1")) { }
            public override string GetAnalysisRegion() => "midship";
            public override string GetAnalysisTransverseBulkheadPositions(List<double> bhdPos) => "57.35  78.55 99.75";
        }

        /// <summary>
        /// Random name under the temp path, created at once so that writing into it succeeds.
        /// </summary>
        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void WrittenHglaInputFileReadsBackItsSettings()
        {
            var hgla = new Hgla();
            string dir = NewDir();
            // The ship folder set here is where the ship-data path is built from: for vessel V1
            // the reader gives dir/V1/CSIS/ShipData.xml.
            HullPath.SetShipDir(dir);
            hgla.SetVesselID("V1");
            string file = hgla.CreateHGLAInputFile("A1", "loads.xml", "T1.FEM", dir, 9.4);
            Assert.Equal(Path.Combine(dir, "A1_HGLA_Input.txt"), file);

            hgla.GetHGLAInputFileData(file, out string loads, out string fem, out string region, out string outDir,
                out double zr, out string ship, out List<double> bhd, out double offset);
            Assert.Equal(new[] { "loads.xml", "T1.FEM", "midship", dir }, new[] { loads, fem, region, outDir });
            Assert.Equal(9.4, zr);
            Assert.Equal(new[] { 57.35, 78.55, 99.75 }, bhd);
            Assert.Equal(Path.Combine(dir, "V1", "CSIS", "ShipData.xml"), ship);

            // Only the loads file, FEM file and output folder are passed; the 9.4 z value is not
            // among the arguments and is checked afterwards to be unchanged.
            hgla.UpdateHGLAInputFileData(file, "new.xml", "T2.FEM", dir, "");
            hgla.GetHGLAInputFileData(file, out loads, out fem, out region, out outDir, out zr, out ship, out bhd, out offset);
            Assert.Equal(new[] { "new.xml", "T2.FEM" }, new[] { loads, fem });
            Assert.Equal(9.4, zr);
        }

        [Fact]
        public void HglaInputFileIsNotWrittenWithoutItsOutputFolder()
        {
            // The folder 'missing' is never created, so the method returns an empty string instead
            // of a file path.
            Assert.Equal("", new Hgla().CreateHGLAInputFile("A1", "l.xml", "T1.FEM", Path.Combine(NewDir(), "missing"), 0));
        }

        [Fact]
        public void SestraInputFileGetsNewPrefixes()
        {
            var hgla = new Hgla();
            string file = Path.Combine(NewDir(), "sestra.inp");
            hgla.CreateSestraInputFile(file, "T", "R");
            // The appended line stands for the rest of the file, which must survive after the INAM
            // and RNAM lines are rewritten with T2 and R2.
            File.AppendAllText(file, "CHCK 1\n");
            hgla.UpdateSestraInputFile(file, "T2", "R2");
            Assert.Equal(new[] { "INAM  T2", "RNAM  R2 NORSAM", "CHCK 1" }, File.ReadAllLines(file));
        }
    }
}
