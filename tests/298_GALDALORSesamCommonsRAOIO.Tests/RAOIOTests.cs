using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.RAO.Analysis;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Sesam.Commons.RAO.IO.Tests
{
    public class RAOIOTests
    {
        private static DataStorage Storage(TempFolder folder)
        {
            return new DataStorage(folder.Path, "rao.txt", ',', folder.Path, new StreamWriter(new MemoryStream()));
        }

        private static RAOValue Rao(double heading, double omega)
        {
            return new RAOValue { Heading = heading, WaveFrequency = omega, DopplerShiftedWaveFrequency = omega,
                RealAcceleration = new double[6], ImaginaryAcceleration = new double[6] };
        }

        [Fact]
        public void ReadAndParseInputFile_ReadsCardsCompletesAxesAndSortsRows()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllLines(folder.At("rao.txt"), new[]
                {
                    "chlenhmd,80.5", "SUPELMNO,4", "LCAOFFST,20", "CALFLUGS", "WTRDEPTH,300",
                    "XCOMPGLB,2,0,0", "YCOMPGLB,0,1,0", "a comment line",
                    "30,0.5,1,0,0,0,0,0,0,0,2,90,0,0",
                    "0,0.5,1,0,0,0,0,0,0,0,2,90,0,0",
                    "0,0.9,1,0,0,0,0,0,0,0,2,90,0,0"
                });
                var d = Storage(folder);
                ReadRAOInputFile.DataStorage = d;

                ReadRAOInputFile.ReadAndParseInputFile();

                Assert.False(d.FatalErrorOccurred);
                Assert.Equal(80.5, d.CharacteristicLengthOfHydroModel);
                Assert.Equal(4, d.SuperElementNo);
                Assert.Equal(20, d.OffsetInLoadCaseNumber);
                Assert.Equal(300.0, d.WaterDepth);
                Assert.Equal(9.81, d.Gravity);
                Assert.True(d.CalculateFluctuatingGravity);
                Assert.Equal("SIN", d.CalculateFluctuatingGravityRadOrSin);
                // z = x cross y from the two axes given; the super element axes default to global.
                Assert.Equal(new Vector3D(0, 0, 2), d.MotionReferencePointUnitCoordinatesInGlobalCoordinates.Z);
                Assert.Equal(Vector3D.UnitZ, d.SuperElementUnitCoordinatesInGlobalCoordinates.Z);
                // Heading ascending, then frequency descending; rotations in degrees become radians.
                Assert.Equal(new[] { "0/0.9", "0/0.5", "30/0.5" }, d.RaoValues.Select(r => r.Heading + "/" + r.WaveFrequency));
                Assert.Equal(1.0, d.RaoValues[0].Amplitude[0]);
                Assert.Equal(2.0 * Math.PI / 180.0, d.RaoValues[0].Amplitude[4], 12);
                Assert.Equal(Math.PI / 2, d.RaoValues[0].PhaseRad[4], 12);
            }
        }

        [Fact]
        public void ReadAndParseInputFile_KeepsAFractionalWaterDepth()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllLines(folder.At("rao.txt"), new[] { "WTRDEPTH,50.5", "0,0.5,1,0,0,0,0,0,0,0,2,90,0,0" });
                var d = Storage(folder);
                ReadRAOInputFile.DataStorage = d;

                ReadRAOInputFile.ReadAndParseInputFile();

                Assert.Equal(50.5, d.WaterDepth);
            }
        }

        [Fact]
        public void ReadAndParseInputFile_MissingFileIsFatal()
        {
            using (var folder = new TempFolder())
            {
                var d = Storage(folder);
                ReadRAOInputFile.DataStorage = d;

                ReadRAOInputFile.ReadAndParseInputFile();

                Assert.True(d.FatalErrorOccurred);
            }
        }

        [Fact]
        public void WriteLFEMFile_WritesIdentABrigacPerRaoNumberedFromTheOffsetAndIend()
        {
            using (var folder = new TempFolder())
            {
                var d = Storage(folder);
                d.SuperElementNo = 3;
                d.OffsetInLoadCaseNumber = 100;
                d.SuperElementOriginInGlobalCoordinates = new Vector3D(1, 2, 3);
                d.RaoValues = new List<RAOValue> { Rao(0, 0.9), Rao(0, 0.5) };
                d.RaoValues[1].RealAcceleration[2] = -0.25;
                d.RaoValues[1].ImaginaryAcceleration[5] = 0.5;
                WriteLFEMFile.DataStorage = d;

                WriteLFEMFile.Write();

                string[] lines = folder.ReadLines("L3.FEM");
                Assert.Equal(new[] { "IDENT", "BRIGAC", "BRIGAC", "IEND" }, lines.Where(l => l[0] != ' ').Select(l => l.Substring(0, 8).Trim()));
                Assert.Equal(12, lines.Length);
                Assert.StartsWith("IDENT     1.00000000E+00  3.00000000E+00  3.00000000E+00", lines[0]);
                Assert.StartsWith("BRIGAC    1.01000000E+02", lines[1]);
                Assert.StartsWith("BRIGAC    1.02000000E+02  0.00000000E+00  1.00000000E+00", lines[6]);
                Assert.Equal("          1.00000000E+00  2.00000000E+00  3.00000000E+00  0.00000000E+00", lines[7]);
                Assert.Equal("          0.00000000E+00  0.00000000E+00 -2.50000000E-01  0.00000000E+00", lines[8]);
                Assert.Equal("          0.00000000E+00  0.00000000E+00  0.00000000E+00  5.00000000E-01", lines[10]);
            }
        }

        [Fact]
        public void SestraInput_FiveFrequenciesAHeadingKeepEveryValue()
        {
            using (var folder = new TempFolder())
            {
                var d = Storage(folder);
                d.SuperElementNo = 1;
                d.OffsetInLoadCaseNumber = 10;
                d.WaterDepth = 150;
                d.RaoValues = new[] { 0.0, 90.0 }.SelectMany(h => new[] { 1.0, 0.8, 0.6, 0.4, 0.2 }.Select(w => Rao(h, w * 2 * Math.PI))).ToList();
                Sesinp.DataStorage = d;

                Sesinp.SestraInput();

                SestraCard[] cards;
                using (var reader = new StreamReader(new FileStream(folder.At("S1.FEM"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    cards = SestraCardsIO.ReadSestraInputFile(reader);
                }
                Assert.Equal(new[] { "LOHI", "SEAS", "FRLO", "LCOM", "LOHI", "SEAS", "FRLO", "LCOM" }, cards.Select(c => c.Name));
                Assert.Equal(new[] { 2.0, 0.0, 1.0, 1.0, 0.8, 0.6, 0.4, 0.2 }, cards[6].Data);
                Assert.Equal(new[] { 2.0, 0.0, 1.0, 16, 17, 18, 19, 20 }, cards[7].Data);
                Assert.Equal(90.0, cards[5].Data[5]);
                Assert.Equal(150.0, cards[5].Data[8]);
            }
        }
    }
}
