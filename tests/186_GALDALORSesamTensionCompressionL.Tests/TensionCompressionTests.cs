/*
 * Exercises the tension/compression library against real files: cards are written with SifWriter
 * into a per-test temporary folder and read back with SifReader, so each assertion checks what the
 * library leaves on disk. Control data comes from command-line switches or a protocol file and
 * goes through InterpretControlData, whose result then drives the FEM split and the load-file
 * merge. The two rerun tests first fill the output names with longer files, so any stale tail left
 * after a rewrite would show up as extra cards. The last test swaps the static version-manager
 * locator and puts the saved one back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.ApplicationVersionManager.Core;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.TensionCompression.Library;
using Xunit;

namespace GALDALOR.Sesam.TensionCompression.Library.Tests
{
    public class TensionCompressionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own GUID-named folder
        /// and no files are shared between tests.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tc_" + Guid.NewGuid().ToString("N"));

        public TensionCompressionTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Recursive delete removes everything the test wrote, including the split and merged
            // outputs, after each test.
            Directory.Delete(_dir, true);
        }

        private void WriteFem(string name, params SifCard[] cards)
        {
            // Disposing the writer closes the file before any later ReadFem or library call opens
            // it.
            using (var writer = new SifWriter(File.Create(Path.Combine(_dir, name))))
            {
                foreach (var card in cards)
                {
                    writer.WriteCard(card);
                }
            }
        }

        private List<SifCard> ReadFem(string name)
        {
            var cards = new List<SifCard>();
            using (var reader = new SifReader(File.OpenRead(Path.Combine(_dir, name))))
            {
                // ReadCard returns null at the end of the file, which ends the loop.
                for (var card = reader.ReadCard(); card != null; card = reader.ReadCard())
                {
                    cards.Add(card);
                }
            }
            return cards;
        }

        private static SifCard Card(string ident, params double[] data) => new SifCard(ident, data);

        [Fact]
        public void SifReader_ReadsWrittenCardsWithContinuationLines()
        {
            // The element card is written with six values but is expected back with eight, the
            // last two zero, so the reader keeps padding that the written layout carries.
            WriteFem("ModelT1.FEM", Card("GCOORD", 1, 0.5, -2.25e3, 1e-7), Card("GELMNT1", 1, 1, 10, 2, 5, 6));
            // Raw text is appended after the writer has closed: a DATE card with one number, then
            // a line starting with blanks that is expected to add no card of its own.
            File.AppendAllText(Path.Combine(_dir, "ModelT1.FEM"), "DATE     1.00000000E+00\n        some free text line\n");

            var cards = ReadFem("ModelT1.FEM");

            Assert.Equal(new[] { "GCOORD", "GELMNT1", "DATE" }, cards.Select(c => c.Ident));
            Assert.Equal(new[] { 1, 0.5, -2.25e3, 1e-7 }, cards[0].Data);
            Assert.Equal(new double[] { 1, 1, 10, 2, 5, 6, 0, 0 }, cards[1].Data);
            Assert.Equal(new double[] { 1 }, cards[2].Data);
        }

        [Fact]
        public void ExtractSifFilePrefix_SplitsFemName()
        {
            // The name splits before the final T and its digits: MyModelT12.FEM gives prefix
            // MyModel and number 12, while a lowercase name with no T number gives a null prefix.
            var prefix = new ExtractSifFilePrefix(Path.Combine("jobs", "MyModelT12.FEM"));
            Assert.Equal("MyModel", prefix.FileNamePrefix);
            Assert.Equal("12", prefix.FileNameNumber);
            Assert.Null(new ExtractSifFilePrefix("model.fem").FileNamePrefix);
            // The load file name is the model name with T swapped for L, keeping the number.
            Assert.Equal("MyModelL3.FEM", TensionCompressionHelper.GetLoadFileName("MyModelT3.FEM"));
        }

        [Fact]
        public void ControlData_FromCommandLineAndFile()
        {
            // The range 3-5 expands to 3, 4 and 5, and with 1 the set comes out sorted as 1, 3, 4,
            // 5; the SIN name is derived from ModelT2 as ModelR2.
            var data = TensionCompressionHelper.GetTheControlData(new[] { "-TCLOADCASES", "3-5,1", "-FEMFILENAME", "ModelT2.FEM" });
            var control = new InterpretControlData(data);
            Assert.Equal(new[] { 1, 3, 4, 5 }, control.LoadCases);
            Assert.Equal("ModelR2.SIN", control.SinFileName);

            var protocol = Path.Combine(_dir, "tc.txt");
            // A protocol file holds KEY=VALUE lines, and RESULTFILENAME replaces the SIN name that
            // would otherwise be derived from the FEM name.
            File.WriteAllLines(protocol, new[] { "TCLOADCASES=2", "FEMFILENAME=ModelT1.FEM", "RESULTFILENAME=out.SIN" });
            var fromFile = new InterpretControlData(TensionCompressionHelper.GetTheControlData(new[] { "-INPUTFILE", protocol }));
            Assert.Equal(new[] { 2 }, fromFile.LoadCases);
            Assert.Equal("out.SIN", fromFile.SinFileName);
        }

        [Fact]
        public void InterpretCommandLine_InputFileFollowedBySwitches()
        {
            // Switches after the input file are turned into KEY=VALUE strings with the leading
            // dash dropped, kept apart from the file name.
            var commandLine = new InterpretCommandLine(new[] { "-INPUTFILE", "tc.txt", "-TCLOADCASES", "3" });
            Assert.Equal("tc.txt", commandLine.Filename);
            Assert.Equal(new[] { "TCLOADCASES=3" }, commandLine.ControlData);
        }

        [Fact]
        public void SifCardModifier_DetectsTensionCompressionAndLoadCases()
        {
            // A value of 3 in Data[3] counts as tension/compression, a value of 1 does not.
            Assert.True(Card("GELMNT1", 1, 1, 10, 3).IsTensionCompression());
            Assert.False(Card("GELMNT1", 1, 1, 10, 1).IsTensionCompression());
            // For TDLOAD the load case sits in Data[1], which SetLoadCaseNumber overwrites in
            // place; a card with no load case gives -1.
            var tdload = Card("TDLOAD", 4, 7);
            Assert.Equal(7, tdload.GetLoadCaseNumber());
            tdload.SetLoadCaseNumber(1);
            Assert.Equal(1, tdload.Data[1]);
            Assert.Equal(-1, Card("GNODE", 1).GetLoadCaseNumber());
        }

        [Fact]
        public void ReadAndSplitFemFile_SplitsModelAndLoadCases()
        {
            // Load cases 2, 5 and 9 are carried as Data[0] of the BNLOAD cards, and only 2 and 5
            // are picked for tension/compression.
            WriteFem("ModelT1.FEM", Card("IDENT", 1, 1, 3), Card("GNODE", 1, 1, 6, 123456),
                Card("GELMNT1", 1, 1, 10, 2), Card("BNLOAD", 2, 1, 1, 0), Card("BNLOAD", 5, 1, 1, 0),
                Card("BNLOAD", 9, 1, 1, 0), Card("IEND", 0));
            var control = new InterpretControlData(new[] { "TCLOADCASES=2,5", "FEMFILENAME=ModelT1.FEM", "FOLDERPATH=" + _dir });

            var split = new ReadAndSplitFemFile(control);
            split.ExecuteSplit();

            // Both flags are set because cases were picked and case 9 was left over.
            Assert.True(split.TensionCompressionAnalysis);
            Assert.True(split.StandardLinearAnalysis);
            // The model part keeps every non-load card, IDENT and IEND included, under the TC_0
            // prefix.
            Assert.Equal(new[] { "IDENT", "GNODE", "GELMNT1", "IEND" }, ReadFem("TC_0ModelT1.FEM").Select(c => c.Ident));
            var load5 = ReadFem("TC_5ModelL1.FEM");
            Assert.Equal(new[] { "IDENT", "BNLOAD", "IEND" }, load5.Select(c => c.Ident));
            // Case 5 gets its own load file, where its load case is renumbered to 1.
            Assert.Equal(1, load5[1].Data[0]);
            // The leftover case 9 goes to the TC_0 load file and keeps its number.
            Assert.Equal(9, ReadFem("TC_0ModelL1.FEM")[1].Data[0]);
            // Result file names are keyed by the original load case number.
            Assert.Equal("TC_2ModelR1.SIN", split.ResultOutputFiles[2]);
        }

        [Fact]
        public void ReadAndSplitFemFile_RerunOverLongerOutputFiles()
        {
            // Twenty GNODE cards make every stale output longer than what the split will write.
            var longFile = Enumerable.Range(1, 20).Select(i => Card("GNODE", i, i, 6, 123456)).ToArray();
            WriteFem("TC_0ModelT1.FEM", longFile);
            WriteFem("TC_5ModelL1.FEM", longFile);
            WriteFem("TC_0ModelL1.FEM", longFile);
            WriteFem("ModelT1.FEM", Card("IDENT", 1, 1, 3), Card("GNODE", 1, 1, 6, 123456),
                Card("BNLOAD", 5, 1, 1, 0), Card("BNLOAD", 9, 1, 1, 0), Card("IEND", 0));
            var control = new InterpretControlData(new[] { "TCLOADCASES=5", "FEMFILENAME=ModelT1.FEM", "FOLDERPATH=" + _dir });

            new ReadAndSplitFemFile(control).ExecuteSplit();

            // Only the new cards remain, so the outputs were rewritten from the start rather than
            // overwritten in part.
            Assert.Equal(new[] { "IDENT", "GNODE", "IEND" }, ReadFem("TC_0ModelT1.FEM").Select(c => c.Ident));
            Assert.Equal(new[] { "IDENT", "BNLOAD", "IEND" }, ReadFem("TC_5ModelL1.FEM").Select(c => c.Ident));
            Assert.Equal(new[] { "IDENT", "BNLOAD", "IEND" }, ReadFem("TC_0ModelL1.FEM").Select(c => c.Ident));
        }

        [Fact]
        public void AddAdditionalLoadFiles_MergesModelAndLoadFile()
        {
            // Both files carry IDENT and IEND; the merged file keeps one of each, with the load
            // cards placed before the single IEND.
            WriteFem("ModelT1.FEM", Card("IDENT", 1), Card("GNODE", 1), Card("IEND", 0));
            WriteFem("ModelL1.FEM", Card("IDENT", 1), Card("BNLOAD", 1), Card("IEND", 0));
            var control = new InterpretControlData(new[] { "FEMFILENAME=ModelT1.FEM", "FOLDERPATH=" + _dir });

            Assert.True(TensionCompressionHelper.AdditionalLoadFilePresent(control));
            Assert.True(TensionCompressionHelper.AddAdditionalLoadFiles(control));

            // After the merge the control data points at the merged file, so later steps read that
            // instead of the model file.
            Assert.Equal("MRG_ModelT1.FEM", control.MasterFemFile);
            Assert.Equal(new[] { "IDENT", "GNODE", "BNLOAD", "IEND" }, ReadFem("MRG_ModelT1.FEM").Select(c => c.Ident));
        }

        [Fact]
        public void AddAdditionalLoadFiles_RerunOverLongerMergedFile()
        {
            // A longer stale merged file checks that the merge replaces the whole file.
            WriteFem("MRG_ModelT1.FEM", Enumerable.Range(1, 20).Select(i => Card("GNODE", i, i, 6, 123456)).ToArray());
            WriteFem("ModelT1.FEM", Card("IDENT", 1), Card("GNODE", 1), Card("IEND", 0));
            WriteFem("ModelL1.FEM", Card("IDENT", 1), Card("BNLOAD", 1), Card("IEND", 0));
            var control = new InterpretControlData(new[] { "FEMFILENAME=ModelT1.FEM", "FOLDERPATH=" + _dir });

            Assert.True(TensionCompressionHelper.AddAdditionalLoadFiles(control));

            Assert.Equal(new[] { "IDENT", "GNODE", "BNLOAD", "IEND" }, ReadFem("MRG_ModelT1.FEM").Select(c => c.Ident));
        }

        [Fact]
        public void ExternalApp_FindsSestraAndTensionCompressionThroughVersionManager()
        {
            // Registry auto-update is turned off before the single Sestra version is registered in
            // memory.
            var context = new MemoryDataContext();
            context.SetAutoUpdateFromRegistrySetting(false);
            var installDir = Path.Combine(_dir, "Sestra");
            context.RegisterAppVersion(new Application
            {
                Name = "Sestra", VersionNumber = "10.0", Platform = "64", IsDefault = true,
                InstallDir = installDir, ExeFilePath = Path.Combine(installDir, "sestra.exe")
            });
            // The locator is static, so the previous default is saved and restored in finally even
            // if an assertion fails.
            var saved = AppVersionServiceLocator.Default;
            AppVersionServiceLocator.Default = new AppVersionService(context);
            try
            {
                var app = new TensionCompressionExternalApp();
                Assert.True(app.GetTensionCompressionApplication());
                Assert.Equal(Path.Combine(installDir, "sestra.exe"), app.SestraExeFilePath);
                // The TensionCompression executable is expected under TC\bin inside the Sestra
                // install folder.
                Assert.Equal(Path.Combine(installDir, "TC", "bin", "TensionCompression.exe"), app.TensionCompressionExeFilePath);
            }
            finally
            {
                AppVersionServiceLocator.Default = saved;
            }
        }
    }
}
