/*
 * Checks two operations on a FEM text model written to a temporary file: reading load-case names
 * and set names from it, and copying it while keeping only chosen load cases. Both tests write the
 * shared Model array to a fresh file. The copy test then compares the target file line by line, so
 * its expected array encodes two things: the renumbering (case 9 becomes 1) and which following
 * lines travel with each record. Files are deleted in finally, and the reader test then reuses the
 * deleted path to check the missing-file message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class FemFileTests
    {
        /// <summary>
        /// A GUID in the name gives every call its own file, so tests running in parallel never
        /// share one.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), "265_" + Guid.NewGuid().ToString("N") + ".FEM");

        // a 14-character numeric field at the given column
        private static string Field(string record, int column, double value)
            => record.PadRight(column) + value.ToString("0.00000000E+00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(14) + "  0.000000E+00";

        /// <summary>
        /// Records are laid out as the reader expects. A TDLOAD has its id at column 26 and its
        /// name on the next line. TDSETNAM is followed by the set name. BGRAV and BEUSLO carry the
        /// load-case id at column 10. Lines starting with '++', and the keyword-less field line,
        /// continue the record above them.
        /// </summary>
        private static readonly string[] Model =
        {
            "IDENT     1.00000000E+00",
            Field("TDLOAD", 26, 7),
            "Sea pressure",
            Field("TDLOAD", 26, 9),
            "Still water",
            "TDSETNAM  4.00000000E+00",
            "  SUPPORTS  ",
            Field("BGRAV", 10, 7),
            "++  gravity line of case 7",
            Field("BGRAV", 10, 9),
            "++  gravity line of case 9",
            Field("BEUSLO", 10, 9),
            Field("", 26, 5),
            "++  data 1-4",
            "++  data 5",
            "IEND",
        };

        [Fact]
        public void ReadsLoadCasesAndSetsFromFemFile()
        {
            string file = TempFile();
            try
            {
                File.WriteAllLines(file, Model);
                // Keys 7 and 9 come from the numbers in the TDLOAD fields and the names from the
                // lines after them. The set name comes back without the blanks around '  SUPPORTS
                // '.
                Assert.True(FEMCommands_TSCF.ReadLoadsAndSetsFromFEMFile(file, out Dictionary<int, string> loads, out List<string> sets, out string message));
                Assert.Equal("", message);
                Assert.Equal("Sea pressure", loads[7]);
                Assert.Equal("Still water", loads[9]);
                Assert.Equal(new[] { "SUPPORTS" }, sets);

                // a repeated load case id is an error
                File.WriteAllLines(file, new[] { Model[1], Model[2], Model[1], Model[2] });
                // Model[1] and Model[2] written twice give TDLOAD 7 two times, so the call returns
                // false and fills message.
                Assert.False(FEMCommands_TSCF.ReadLoadsAndSetsFromFEMFile(file, out _, out _, out message));
                Assert.NotEqual("", message);
            }
            finally { File.Delete(file); }
            // Runs after finally has deleted the file, so the reader sees a missing path and
            // reports it through the message instead of returning true.
            Assert.False(FEMCommands_TSCF.ReadLoadsAndSetsFromFEMFile(file, out _, out _, out string missing));
            Assert.Contains("was not found", missing);
        }

        [Fact]
        public void CopyFemFileKeepsSelectedCasesRenumberedWithTheirContinuationLines()
        {
            // Two separate temp names keep the copy from writing over its own source.
            string source = TempFile(), target = TempFile();
            try
            {
                File.WriteAllLines(source, Model);
                // Keeping only case 9 drops TDLOAD 7 with its name line, and BGRAV 7 with its '++'
                // line. References to 9 are renumbered to 1 by position in the list. IDENT, the
                // set records and IEND are copied unchanged. The 5 in the keyword-less line under
                // BEUSLO is data, not a case id, so it stays 5.
                Assert.True(FEMCommands_TSCF.CopyFEMFile(source, target, new List<int> { 9 }, out string message));
                string[] lines = File.ReadAllLines(target);
                Assert.Equal(new[]
                {
                    "IDENT     1.00000000E+00",
                    Field("TDLOAD", 26, 1),
                    "Still water",
                    "TDSETNAM  4.00000000E+00",
                    "  SUPPORTS  ",
                    Field("BGRAV", 10, 1),
                    "++  gravity line of case 9",
                    Field("BEUSLO", 10, 1),
                    Field("", 26, 5),
                    "++  data 1-4",
                    "++  data 5",
                    "IEND",
                }, lines);

                // case 9 left out: its element load and both continuation lines are dropped
                Assert.True(FEMCommands_TSCF.CopyFEMFile(source, target, new List<int> { 7 }, out message));
                lines = File.ReadAllLines(target);
                // Keeping only case 7 leaves out BEUSLO, which refers to case 9, together with the
                // lines that continue it. IEND still closes the file.
                Assert.DoesNotContain("++  data 5", lines);
                Assert.Equal("IEND", lines[lines.Length - 1]);
            }
            finally { File.Delete(source); File.Delete(target); }
        }
    }
}
