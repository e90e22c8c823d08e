using System;
using System.IO;
using HGLA.Base;
using HGLA.Main;
using Xunit;

namespace HGLAMain.Tests
{
    public class InputParserTests
    {
        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string WriteConfig(string dir, params string[] lines)
        {
            string config = Path.Combine(dir, "hgla.cfg");
            File.WriteAllLines(config, lines);
            return config;
        }

        [Fact]
        public void ConfigFileOptionsAreParsedWithoutComments()
        {
            string dir = TempDir();
            string fem = Path.Combine(dir, "HullT1.FEM");
            File.WriteAllText(fem, "");
            string config = WriteConfig(dir,
                "// hull girder load adjustment",
                "--hold=Midship",
                "--fem=" + fem + "   // the model",
                "",
                "--output_path=" + Path.Combine(dir, "out"),
                "--rule_loads=" + fem,
                "--z_r=1.5",
                "--blk=10.2 30.6",
                "-D");

            var arguments = InputParser.ParseInputFile(new[] { "--config_file", config });

            Assert.Equal(CargoHoldRegion.Midship, arguments.CargoHoldRegion);
            Assert.Equal(fem, arguments.InputFilePath);
            Assert.Equal(1.5, arguments.Zr);
            Assert.Equal(new[] { "10.2", "30.6" }, arguments.BlksPos);
            Assert.True(arguments.DetailedExports);
            Assert.Equal(7.85, arguments.Density);
            Assert.True(Directory.Exists(Path.Combine(dir, "out")));
        }

        [Fact]
        public void MissingOrIncompleteInputIsRejected()
        {
            string dir = TempDir();
            Assert.Throws<InvalidDataException>(() => InputParser.ParseInputFile(new[] { "-c", Path.Combine(dir, "none.cfg") }));
            Assert.Throws<InvalidDataException>(() => InputParser.ParseInputFile(new string[0]));

            // --z_r is required; the message carries what validation found.
            string config = WriteConfig(dir, "--hold=aft", "--blk=1", "--fem=x", "--output_path=" + dir, "--rule_loads=x");
            var error = Assert.Throws<InvalidDataException>(() => InputParser.ParseInputFile(new[] { "-c", config }));
            Assert.StartsWith("Failed to parse input.", error.Message);
            Assert.Contains("-z_r", error.Message);

            Assert.Throws<InvalidDataException>(() => InputParser.ParseArguments(new[] { "--density=heavy" }));
        }

        [Fact]
        public void LoadsFileNameTurnsTheTrailingTNumberIntoL()
        {
            Env.OuputPath = "out";
            Assert.EndsWith("CSRH_HullL3.FEM", FemFileNameBuilder.GetLoadsFemFilePath("HullT3.FEM"));
            Assert.EndsWith("CSRH_Hull.FEM", FemFileNameBuilder.GetLoadsFemFilePath("Hull.FEM"));
            Assert.EndsWith("CSRH_HullT3_node_positions.TXT", FemFileNameBuilder.GetNodePositionFilePath("HullT3.FEM"));
        }
    }
}
