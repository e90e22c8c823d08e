/*
 * Round-trips the LMLA and TSCF key=value input files through their create and read methods on
 * temp files, and checks the LMLA reader's parsing rules on a hand-written file. Keys that are
 * absent from a file come back as defaults: 500 for the temperature gradient, 20 for the angle
 * tolerance, false for the flags, and -1 for the TSCF friction. After finally deletes the file,
 * each reader is called once more and must return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class InputFileTests
    {
        private static string TempFile() => Path.Combine(Path.GetTempPath(), "265_" + Guid.NewGuid().ToString("N") + ".txt");

        [Fact]
        public void LmlaInputFileRoundTripsSettingsAndSkipsExampleLines()
        {
            string file = TempFile();
            try
            {
                // The last argument is the translation as one blank-separated string of x, y and
                // z, read back later as a Vector.
                Assert.True(FEMCommands_LMLA.CreateLMLAInputFile(file, "glo.sin", "loc.fem", "res.fem", 0.25, 15.0, true, "10.0 2.0 -3.0"));
                Assert.True(FEMCommands_LMLA.ReadLMLAInputFile(file, out string sin, out string fem, out string res, out double distTol, out double angleTol,
                    out Vector translation, out bool distribute, out double temperatureGradient, out bool distTemp, out bool distSupport,
                    out string contactSet, out string loadsForState, out string supportType, out double friction, out string tankSet, out bool wave));

                Assert.Equal("glo.sin", sin);
                Assert.Equal("loc.fem", fem);
                Assert.Equal("res.fem", res);
                Assert.Equal(0.25, distTol, 9);
                Assert.Equal(15.0, angleTol, 9);
                Assert.True(distribute);
                Assert.Equal(new[] { 10.0, 2.0, -3.0 }, new[] { translation.x, translation.y, translation.z });
                // keys never written keep their defaults
                Assert.Equal(500.0, temperatureGradient);
                Assert.False(distTemp || distSupport || wave);
                Assert.Equal("", supportType);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void LmlaReaderTakesOnlyExactKeysAndYesForFlags()
        {
            string file = TempFile();
            try
            {
                // Only exact keys count. The '//' line is not read, so the file name stays empty.
                // The word 'true' is not taken as yes, so distribute stays false. 'YES' and 'yes'
                // both set their flag, and text after '//' on a value line is ignored.
                File.WriteAllLines(file, new[]
                {
                    "//--glo_sin=commented.sin",
                    "--distribute_support=YES",
                    "--distribute=true",
                    "--waveLoad=yes // trailing comment",
                    "--supportType=contact",
                });
                Assert.True(FEMCommands_LMLA.ReadLMLAInputFile(file, out string sin, out _, out _, out _, out double angleTol, out _, out bool distribute,
                    out _, out _, out bool distSupport, out _, out _, out string supportType, out _, out _, out bool wave));
                Assert.Equal("", sin);
                // No angle key is present, so the tolerance keeps its default of 20.
                Assert.Equal(20.0, angleTol);
                Assert.False(distribute);
                Assert.True(distSupport);
                Assert.True(wave);
                Assert.Equal("contact", supportType);
            }
            finally { File.Delete(file); }
            // The file was deleted in finally, so reading fails and returns false.
            Assert.False(FEMCommands_LMLA.ReadLMLAInputFile(file, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _));
        }

        [Fact]
        public void TranslationStringKeepsEmptySlots()
        {
            // Slots are split on single blanks, so the double blank yields an empty middle slot.
            // That slot is read as 0 for y, which moves 4.5 into z and leaves the fourth slot, 7,
            // unused.
            Vector t = FEMCommands_LMLA.GetTranslationFromString("10.0  4.5 7");
            Assert.Equal(10.0, t.x);
            Assert.Equal(0.0, t.y);
            Assert.Equal(4.5, t.z);
        }

        [Fact]
        public void TscfInputFileRoundTripsAndMissingFrictionIsMinusOne()
        {
            string file = TempFile();
            try
            {
                // The values are written in this order and must come back in the same order
                // through the reader's out parameters.
                Assert.True(FEMCommands_TSCF.CreateTSCFInputFile(file, "hold.fem", "step1.sin", "step2.fem", "SUPPORTS", "TANKS", 0.15));
                Assert.True(FEMCommands_TSCF.ReadTSCFInputFile(file, out string fem, out string sin1, out string fem2, out string supports, out string tanks, out double friction));
                Assert.Equal(new[] { "hold.fem", "step1.sin", "step2.fem", "SUPPORTS", "TANKS" }, new[] { fem, sin1, fem2, supports, tanks });
                Assert.Equal(0.15, friction, 9);

                // A file holding only the source key: the source is read, and the missing friction
                // comes back as -1.
                File.WriteAllText(file, "--source_fem=a.fem\n");
                Assert.True(FEMCommands_TSCF.ReadTSCFInputFile(file, out fem, out _, out _, out _, out _, out friction));
                Assert.Equal("a.fem", fem);
                Assert.Equal(-1, friction);
            }
            finally { File.Delete(file); }
            // Reading the deleted file returns false.
            Assert.False(FEMCommands_TSCF.ReadTSCFInputFile(file, out _, out _, out _, out _, out _, out _));
        }
    }
}
