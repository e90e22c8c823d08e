/*
 * Writes two small GRAPI models that differ in a compartment plate's corrosion addition, in a
 * plate outside any compartment, and in the load condition draught. It then runs the diff and
 * checks that the log holds exactly the expected lines. The draughts differ by only 0.0005 and
 * produce no line, which the count of three proves. A second test points both inputs at a file
 * that does not exist and expects the load failure in the log.
 */
using System.IO;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class XmlDiffTests
    {
        /// <summary>
        /// Only the corrosion addition, the plates outside compartments and the draught vary;
        /// everything else is the same in both models and yields no log line.
        /// </summary>
        private static string Model(string corrAdd, string systemPlates, string draught) =>
            "<GRAPI><Admin><Units><ModelUnits length=\"mm\" force=\"N\" angle=\"rad\" time=\"s\"/></Units></Admin><System>" +
            "<Compartments><Compartment CompartmentName=\"WBT1\"><PointInCompartment X=\"1000\" Y=\"0\" Z=\"500\"/>" +
            "<Plates PlateID=\"PL1\" StructureType=\"3\" CorrosionAddition=\"" + corrAdd + "\" WetSurface=\"Ballast\"/></Compartment></Compartments>" +
            systemPlates +
            "<LoadConditions><LoadCondition LoadConditionName=\"LC1\" Draught=\"" + draught + "\" DesignCondition=\"Seagoing\"/></LoadConditions>" +
            "</System></GRAPI>";

        [Fact]
        public void DifferencesBetweenTwoModelsAreLogged()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file1 = Path.Combine(dir, "a.xml"), file2 = Path.Combine(dir, "b.xml"), log = Path.Combine(dir, "diff.log");
            // File 1 has plate PL9 outside any compartment and file 2 has none, which gives both
            // the count line (1,0) and the not-found line.
            File.WriteAllText(file1, Model("1.5", "<Plates PlateID=\"PL9\"/>", "12000"));
            File.WriteAllText(file2, Model("2", "", "12000.0005"));

            new XMLDiff(file1, file2, log).CheckDifferences();

            string[] lines = File.ReadAllLines(log);
            Assert.Contains("Corrosion addition is different for plate PL1 (1.5,2)", lines);
            Assert.Contains("Number of plates not included in any compartments is different (1,0)", lines);
            Assert.Contains("PL9 was not found in XML file 2", lines);
            Assert.Equal(3, lines.Length);
        }

        [Fact]
        public void MissingFileIsReportedInTheLog()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string log = Path.Combine(dir, "diff.log");

            // Both paths name a file that is never created, so loading fails and that failure is
            // the line the log is expected to contain.
            new XMLDiff(Path.Combine(dir, "none.xml"), Path.Combine(dir, "none.xml"), log).CheckDifferences();

            Assert.Contains("Was not able to load XML file: " + Path.Combine(dir, "none.xml"), File.ReadAllLines(log));
        }
    }
}
