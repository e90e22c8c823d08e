using System;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS;
using Xunit;

namespace GALDALORSesamConverters.Tests
{
    /// <summary>The SNS generation of the converters: its own models, readers, writers and driver.</summary>
    public class SnsConverterTests
    {
        private static NastranObjectModel ReadBdf(string path, RecordingLogger logger)
        {
            var nom = new NastranObjectModel();
            Assert.True(new NastranBdfReader().LoadBDFData(path, new Progress(), logger, nom));
            return nom;
        }

        [Fact]
        public void BdfReaderAndWriter_KeepGridsAndShell()
        {
            var dir = Files.NewDirectory();
            var bdf = Path.Combine(dir, "plate.bdf");
            File.WriteAllLines(bdf, Files.PlateBdf);
            var logger = new RecordingLogger();
            var nom = ReadBdf(bdf, logger);
            Assert.Equal(new[] { 1, 2, 3, 4 }, nom._arGRID.Select(g => g.Id));

            var copy = Path.Combine(dir, "copy.bdf");
            Assert.True(NastranBdfWriter.WriteBDFData(copy, nom, new Progress(), logger));
            var again = ReadBdf(copy, logger);

            Assert.Equal(new[] { 0.0, 1.0, 1.0, 0.0 }, again._arGRID.Select(g => g.X));
            Assert.Equal(new[] { 1, 2, 3, 4 }, again._arCQUAD4.Single().Nodes);
        }

        [Fact]
        public void BdfReader_TemprbKeepsEndAAndEndBSectionTemperatures()
        {
            var bdf = Path.Combine(Files.NewDirectory(), "temp.bdf");
            File.WriteAllLines(bdf, new[]
            {
                "BEGIN BULK",
                Files.Card("TEMPRB", 1, 10, "1.", "2.", "3.", "4.", "5.", "6."),
                Files.Card("", "11.", "12.", "13.", "14.", "21.", "22.", "23.", "24."),
                "ENDDATA",
            });
            var temprb = ReadBdf(bdf, new RecordingLogger())._arTEMPRB.Single();

            Assert.Equal(new[] { 11.0, 12.0, 13.0, 14.0 }, new[] { temprb.TCA, temprb.TDA, temprb.TEA, temprb.TFA });
            Assert.Equal(new[] { 21.0, 22.0, 23.0, 24.0 }, new[] { temprb.TCB, temprb.TDB, temprb.TEB, temprb.TFB });
        }

        [Fact]
        public void BeamProfile_I1SectionIsAddedToTheModel()
        {
            var som = new SesamObjectModel();
            var i1 = new GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements.Pbeaml(3, 1, "I1", 2, 8, 1, 5);

            var section = new GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters.I1ProfileConverter()
                .CreateProfileSection("I1", 3, i1, som, new RecordingLogger());

            Assert.Same(section, som._arGIORH.Single());
        }

        [Fact]
        public void FemReaderAndWriter_KeepNodesAndCoordinates()
        {
            var dir = Files.NewDirectory();
            var fem = Path.Combine(dir, "nodes.FEM");
            File.WriteAllLines(fem, new[]
            {
                "GNODE     1.00000000E+00  1.00000000E+00  6.00000000E+00  1.23456000E+05",
                "GCOORD    1.00000000E+00  2.50000000E+00 -1.00000000E+00  0.00000000E+00",
                "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00",
            });
            var logger = new RecordingLogger();
            var som = new SesamObjectModel();
            Assert.True(new SesamFemReader(som).LoadFEMData(fem, new Progress(), logger));

            var copy = Path.Combine(dir, "copy.FEM");
            Assert.True(som.WriteToFem(copy, 0, new Progress(), logger));
            var again = new SesamObjectModel();
            Assert.True(new SesamFemReader(again).LoadFEMData(copy, new Progress(), logger));

            Assert.Equal(2.5, again._arGCOORD.Single().XCOORD);
            Assert.Equal(-1.0, again._arGCOORD.Single().YCOORD);
        }

        [Fact]
        public void FemReader_ReadsTheLoadCaseNameOfATdRecordTheSifApiWriterWrote()
        {
            var dir = Files.NewDirectory();
            var reference = Path.Combine(dir, "reference.FEM");
            File.WriteAllLines(reference, new[]
            {
                "IDENT     1.00000000E+00  1.00000000E+00  3.00000000E+00  0.00000000E+00",
                "GCOORD    1.00000000E+00  2.50000000E+00 -1.00000000E+00  0.00000000E+00",
                "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00",
            });
            var fem = Path.Combine(dir, "written.FEM");
            // A load case name as the programs pass it on: the name first among the text lines.
            var tdload = new OBBEBEX.Sesam.SifApi.DataTypes.Tdload(7, "WAVE_HOG", "") { Gstext = new System.Collections.Generic.List<string> { "WAVE_HOG" } };
            using (var writer = new GALDALOR.Nauticus.SifWrapper.SifApiWriter(reference, fem, false))
            {
                writer.WriteCards(new System.Collections.Generic.List<OBBEBEX.Sesam.SifApi.DataTypes.Card> { tdload });
                writer.WriteToFEM();
            }

            var som = new SesamObjectModel();
            Assert.True(new SesamFemReader(som).LoadFEMData(fem, new Progress(), new RecordingLogger()));

            var read = som._arTDLOAD.Single();
            Assert.Equal(7, read.LID);
            Assert.Equal("WAVE_HOG", read.NAME.Trim());
        }

        [Fact]
        public void SessionFile_ALongElementListIsReadBackWhole()
        {
            var dir = Files.NewDirectory();
            var ses = Path.Combine(dir, "groups.ses");
            var elements = Enumerable.Range(1, 20).Select(i => 100 + 2 * i).ToList();
            var group = new GALDALOR.Sesam.Converters.SNS.NastranModel.Groups
            {
                NAME = "Decks", NODE1 = new[] { 5 }, NODE2 = new[] { 5 }, EID1 = elements, EID2 = elements,
            };
            var logger = new RecordingLogger();

            Assert.True(new SessionFileWriter().WriteSessionFile(ses, new System.Collections.Generic.List<GALDALOR.Sesam.Converters.SNS.NastranModel.Groups> { group }, new Progress(), logger));
            var read = new NastranObjectModel();
            Assert.True(new SessionFileReader().LoadSession(ses, new Progress(), logger, read));

            Assert.Equal(elements, read._arGROUP.Single().EID1);
        }

        [Fact]
        public void MainConvertClass_RefusedLicenceStopsBothDirectionsBeforeWriting()
        {
            var dir = Files.NewDirectory();
            var bdf = Path.Combine(dir, "plate.bdf");
            File.WriteAllLines(bdf, Files.PlateBdf);
            var fem = Path.Combine(dir, "plate.FEM");
            var convert = new MainConvertClass(new Progress(), new RecordingLogger());

            var refused = Assert.Throws<UnauthorizedAccessException>(() =>
                convert.Run(MainConvertClass.TypeNastranBdfToSesamFem, bdf, fem, null, Path.Combine(dir, "plate.log")));
            Assert.Contains("NAS_SES", refused.Message);
            Assert.False(File.Exists(fem));

            File.WriteAllLines(fem, new[] { "GNODE     1.00000000E+00  1.00000000E+00  6.00000000E+00  1.23456000E+05" });
            var back = Path.Combine(dir, "back.bdf");
            refused = Assert.Throws<UnauthorizedAccessException>(() =>
                convert.Run(MainConvertClass.TypeSesamFemToNastranBdf, fem, back, null, Path.Combine(dir, "back.log")));
            Assert.Contains("SES_NAS", refused.Message);
            Assert.False(File.Exists(back));
        }
    }
}
