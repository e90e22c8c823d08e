/*
 * Round-trips SIF card data through the decoder's readers, writers and indexed adapter, mostly
 * using a small text model of two nodes and one beam element. SifReader parses a stream into
 * cards. SifWriter and the writer from SifFileWriterAdaptiveFactory produce files that are read
 * back by SifReader or by the adapter from SifModelFileAdapterFactory, which also counts cards and
 * looks them up by type and reference numbers. xUnit builds a new instance for each test, so each
 * test gets its own temp folder, created in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using Xunit;

namespace OBBEBEX.Sesam.Sif.Decoder.Tests
{
    public class SifDecoderTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name keeps each instance's folder apart from those of other runs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sif134-" + Guid.NewGuid().ToString("N"));

        // IDENT, two nodes with coordinates, one two-node beam element.
        private const string Model =
            "IDENT    1.00000000E+00  1.00000000E+00  3.00000000E+00  0.00000000E+00\n" +
            "GNODE    1.00000000E+00  1.00000000E+00  6.00000000E+00  1.23456000E+05\n" +
            "GNODE    2.00000000E+00  2.00000000E+00  6.00000000E+00  1.23456000E+05\n" +
            "GCOORD   1.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00\n" +
            "GCOORD   2.00000000E+00  1.50000000E+00 -2.50000000E+00  3.25000000E+00\n" +
            "GELMNT1  1.00000000E+00  1.00000000E+00  1.50000000E+01  0.00000000E+00\n" +
            "         1.00000000E+00  2.00000000E+00\n" +
            "IEND     0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00\n";

        public SifDecoderTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a folder still in use does not fail the test.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private FileInfo WriteModel(string name = "model.FEM")
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllText(path, Model);
            return new FileInfo(path);
        }

        [Fact]
        public void SifReaderReadsCardsWithContinuationLines()
        {
            using (var reader = new SifReader(File.OpenRead(WriteModel().FullName)))
            {
                var cards = reader.ReadAllCards();
                // Idents are trimmed before comparison, so padding in the name field does not
                // matter.
                Assert.Equal(new[] { "IDENT", "GNODE", "GNODE", "GCOORD", "GCOORD", "GELMNT1", "IEND" }, cards.Select(c => c.Ident.Trim()).ToArray());
                // cards[4] is the second GCOORD: node 2 at 1.5, -2.5, 3.25.
                Assert.Equal(new[] { 2.0, 1.5, -2.5, 3.25 }, cards[4].Data);
                // Every line gives four fields; missing ones read as zero.
                Assert.Equal(new[] { 1.0, 1.0, 15.0, 0.0, 1.0, 2.0, 0.0, 0.0 }, cards[5].Data);
            }
        }

        [Fact]
        public void AdapterIndexesModelAndReadsCardsByIndex()
        {
            using (var adapter = SifModelFileAdapterFactory.GetIndexedModelBase(WriteModel(), _folder, 1, false))
            {
                // The lower-case type name still counts both GCOORD cards.
                Assert.Equal(2, adapter.GetCount("gcoord"));
                // Cards come back length first: the count of values, then the values; ReadExt puts the
                // number of cards before them.
                var card = adapter.ReadCard("GCOORD", new long[] { 2 }).Single();
                // The leading 5 is the array's own length: four values plus the length field.
                Assert.Equal(new[] { 5.0, 2.0, 1.5, -2.5, 3.25 }, card.Data);
                // One card, then its length 9: the eight values read from the two GELMNT1 lines,
                // zero-padded, plus the length field.
                Assert.Equal(new[] { 1.0, 9.0, 1.0, 1.0, 15.0, 0.0, 1.0, 2.0, 0.0, 0.0 }, adapter.ReadExt("GELMNT1", new long[] { 1 }));
                // Both GNODE cards come back.
                Assert.Equal(2, adapter.ReadAll("GNODE", 2).Count);
                // Unknown types give zero and empty results instead of throwing.
                Assert.Equal(0, adapter.GetCount("BEUSLO"));
                Assert.Empty(adapter.ReadCard("BEUSLO", new long[] { 1 }));
            }
        }

        [Fact]
        public void FileTypeAndMissingFileAreReported()
        {
            Assert.Equal(CoreDefinitions.SifFileType.SifType, WriteModel().GetSifFileType());
            // A missing model file makes the factory throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() =>
                SifModelFileAdapterFactory.GetIndexedModelBase(new FileInfo(Path.Combine(_folder, "none.FEM")), _folder, 1, false));
        }
    
        [Fact]
        public void SifWriterCardsReadBackBySifReader()
        {
            var path = Path.Combine(_folder, "written.FEM");
            var writer = new SifWriter(File.Create(path));
            writer.WriteCard("GCOORD", new[] { 7.0, 1.25, -3.5, 1.0e6 });
            // Six values spread over two lines; the reader pads the second line to four fields, as
            // asserted below.
            writer.WriteCard("GELMNT1", new[] { 1.0, 1.0, 15.0, 0.0, 1.0, 2.0 });
            // Close ends writing before the same path is opened for reading.
            writer.Close();

            using (var reader = new SifReader(File.OpenRead(path)))
            {
                var cards = reader.ReadAllCards();
                Assert.Equal(new[] { 7.0, 1.25, -3.5, 1.0e6 }, cards[0].Data);
                Assert.Equal("GELMNT1", cards[1].Ident.Trim());
                Assert.Equal(new[] { 1.0, 1.0, 15.0, 0.0, 1.0, 2.0, 0.0, 0.0 }, cards[1].Data);
            }
        }

        [Fact]
        public void SifWriterKeepsInfiniteValuesInTheirFields()
        {
            var path = Path.Combine(_folder, "infinite.FEM");
            var values = new[] { 7.0, double.PositiveInfinity, double.NegativeInfinity, 2.5 };
            // Writing runs on its own task, so a write that never ends shows up as a failed
            // ten-second wait instead of stopping the test run.
            var write = Task.Run(() =>
            {
                var writer = new SifWriter(File.Create(path));
                writer.WriteCard("RVNODDIS", values);
                writer.Close();
            });
            Assert.True(write.Wait(TimeSpan.FromSeconds(10)), "Writing an infinite value did not end.");

            using (var reader = new SifReader(File.OpenRead(path)))
            {
                // Both infinities must come back as themselves, in their original positions.
                Assert.Equal(values, reader.ReadAllCards()[0].Data);
            }
        }

        [Fact]
        public void SinFileWrittenByAdaptiveWriterIsReadBackByAdapter()
        {
            var sin = Path.Combine(_folder, "model.SIN");
            var writer = SifFileWriterAdaptiveFactory.Create(sin, 100);
            // The GCOORD table is set up before any of its rows are written.
            writer.CreateTab("GCOORD", new long[] { 2, 0, 0 }, 2);
            writer.Write("GCOORD", new[] { 1.0, 0.0, 0.0, 0.0 }, true);
            writer.Write("GCOORD", new[] { 2.0, 1.5, -2.5, 3.25 }, true);
            writer.Close();

            using (var adapter = SifModelFileAdapterFactory.GetIndexedModelBase(new FileInfo(sin), _folder, 1, false))
            {
                Assert.Equal(2, adapter.GetCount("GCOORD"));
                // The .SIN file gives the same length-first card for node 2 as the text model
                // does.
                Assert.Equal(new[] { 5.0, 2.0, 1.5, -2.5, 3.25 }, adapter.ReadCard("GCOORD", new long[] { 2 }).Single().Data);
            }
        }

        [Fact]
        public void SinFileWithTwoReferenceDataTypesIsIndexedByBothReferences()
        {
            // BSELL takes its two indices from fields 1-2, BNLOAD from fields 1 and 5.
            var sin = Path.Combine(_folder, "loads.SIN");
            var writer = SifFileWriterAdaptiveFactory.Create(sin, 100);
            writer.CreateTab("BSELL", new long[] { 1, 2, 0 }, 1);
            writer.Write("BSELL", new[] { 1.0, 2.0, 0.0, 0.0 }, true);
            writer.CreateTab("BNLOAD", new long[] { 1, 3, 0 }, 1);
            // BNLOAD's first value is 1 and its fifth is 3, giving the reference pair (1, 3) read
            // back below.
            writer.Write("BNLOAD", new[] { 1.0, 1.0, 0.0, 0.0, 3.0, 6.0, 5.5, 0.0 }, true);
            writer.Close();

            using (var adapter = SifModelFileAdapterFactory.GetIndexedModelBase(new FileInfo(sin), _folder, 1, false))
            {
                Assert.Equal(1, adapter.GetCount("BSELL"));
                // Data[0] holds the length, so Data[7] is the seventh value written, 5.5.
                Assert.Equal(5.5, adapter.ReadCard("BNLOAD", new long[] { 1, 3 }).Single().Data[7]);
            }
        }
    }
}
