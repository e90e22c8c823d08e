/*
 * Tests the single-panel fatigue model: importing a Genie XML export into an FEF_Model, saving and
 * reopening it, equality, refusing bad exports, reading element data and stresses from a SIN
 * result file written on the spot, and the geometry helpers that turn stresses towards a weld
 * normal. GenieXml is the shared input, and the refusal test derives its bad variants from it with
 * string replacement. WriteResultFile builds a one-element model in m and Pa whose numbers the
 * stress test then expects back in mm and MPa.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using OBBEBEX.Sesam.Sif.Decoder;
using Xunit;

namespace GALDALORNauticusHullSinglePanelF.Tests
{
    public class SinglePanelFatigueTests
    {
        /// <summary>
        /// The four hot-spot elements are listed out of order (ids 14, 11, 13, 12); by u and v they
        /// are 11 at (0,0), 12 at (1,0), 13 at (0,1) and 14 at (1,1), the order the import test
        /// expects.
        /// </summary>
        private const string GenieXml =
            "<model><units length=\"mm\"/><joints>" +
            "<joint type=\"RoundedHopperKnuckleJoint\" mesh_type=\"CoarseMesh\"><hotspots>" +
            "<hotspot type=\"Flange\" name=\"HS1\" description=\"knuckle\"><elements side=\"Lower\" nu=\"2\" nv=\"2\">" +
            "<element u=\"1\" v=\"1\" elementId=\"14\"/><element u=\"0\" v=\"0\" elementId=\"11\"/>" +
            "<element u=\"0\" v=\"1\" elementId=\"13\"/><element u=\"1\" v=\"0\" elementId=\"12\"/>" +
            "</elements></hotspot></hotspots>" +
            "<beam_hotspots><beam_hotspot type=\"FreeEdge\"><elements nu=\"1\"><element u=\"0\" elementId=\"20\"/></elements></beam_hotspot></beam_hotspots>" +
            "</joint></joints></model>";

        private static string TempFile(string content)
        {
            // Every call makes a new GUID-named file; the caller deletes it in finally.
            string file = Path.Combine(Path.GetTempPath(), "spf187_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, content);
            return file;
        }

        [Fact]
        public void GenieExportGivesSortedHotSpotsThatSurviveSaveAndOpen()
        {
            string genie = TempFile(GenieXml);
            string saved = Path.Combine(Path.GetTempPath(), "spf187_" + Guid.NewGuid().ToString("N") + ".fef");
            try
            {
                var model = new FEF_Model();
                model.ImportGenieXML(genie);

                Assert.Equal(LengthUnits.mm, model.SinLengthUnit);
                Assert.Equal(2, model.HotSpotList.Count);
                // A Flange hot spot on a rounded hopper knuckle joint becomes a cruciform flange
                // marked as a bent hopper knuckle, and side Lower maps to Surface.lower.
                var flange = Assert.IsType<HotSpotCruciformFlange>(model.HotSpotList[0]);
                Assert.True(flange.IsBentHopperKnuckle);
                Assert.Equal(Surface.lower, flange.SurfaceOfWeld);
                // The elements come out ordered by v and then by u, giving 11, 12, 13, 14 from the
                // shuffled XML.
                Assert.Equal(new[] { 11, 12, 13, 14 }, flange.ElementList.ConvertAll(e => e.elementNumber).ToArray());
                Assert.Equal(FEMFatigueHotSpotType.FreeEdge, model.HotSpotList[1].Type);

                model.Save(saved);
                // The reopened model must keep the Genie file path, the hot-spot name and type,
                // and the beam hot spot's element 20.
                FEF_Model back = FEF_Model.Open(saved);
                Assert.Equal(genie, back.GenieXmlFile);
                Assert.Equal("HS1", back.HotSpotList[0].Name);
                Assert.IsType<HotSpotCruciformFlange>(back.HotSpotList[0]);
                Assert.Equal(20, back.HotSpotList[1].ElementList[0].elementNumber);
            }
            finally
            {
                File.Delete(genie);
                File.Delete(saved);
            }
        }

        [Fact]
        public void ModelsWithTheSameContentAreEqualAndOthersAreNot()
        {
            var model = new FEF_Model { VesselId = "V1", SinFile = "a.SIN" };

            Assert.True(model.Equals(new FEF_Model { VesselId = "V1", SinFile = "a.SIN" }));
            Assert.False(model.Equals(new FEF_Model { VesselId = "V2", SinFile = "a.SIN" }));
            // Comparing with null returns false instead of throwing.
            Assert.False(model.Equals((FEF_Model)null));
        }

        [Fact]
        public void GenieExportWithBadHotSpotOrMissingElementIsRefused()
        {
            // Renaming the joint to Butt makes the Flange hot spot unsupported, and removing the
            // (0,1) element leaves a gap that the error names by its u and v.
            string webOnTypeA = TempFile(GenieXml.Replace("RoundedHopperKnuckleJoint", "Butt"));
            string missing = TempFile(GenieXml.Replace("<element u=\"0\" v=\"1\" elementId=\"13\"/>", ""));
            try
            {
                Exception e = Assert.Throws<Exception>(() => new FEF_Model().ImportGenieXML(webOnTypeA));
                Assert.Contains("Hot spot type is not supported: Flange", e.Message);
                e = Assert.Throws<Exception>(() => new FEF_Model().ImportGenieXML(missing));
                Assert.Contains("u = 0, v = 1", e.Message);
            }
            finally
            {
                File.Delete(webOnTypeA);
                File.Delete(missing);
            }
        }

        /// <summary>
        /// A result file in m and Pa, written with the project's SIN writer: plate element 11 (internal 1), 50 mm square,
        /// 12 mm thick, yield 355 MPa; result case 1 named for Homogeneous BSRP-1 with stresses (sxx, syy, txy) of
        /// (100, 20, 5) MPa at its lower point and (140, 40, 15) MPa at its upper point.
        /// </summary>
        private static string WriteResultFile()
        {
            string sin = Path.Combine(Path.GetTempPath(), "spf187_" + Guid.NewGuid().ToString("N") + ".SIN");
            var writer = SifFileWriterAdaptiveFactory.Create(sin, 100);
            // Each table is declared with its dimensions and record count before its records are
            // written.
            Action<string, long[], double[][]> table = (name, dims, records) =>
            {
                writer.CreateTab(name, dims, records.Length);
                foreach (double[] record in records)
                {
                    writer.Write(name, record, true);
                }
            };
            // Four nodes at the corners of a 0.05 m square, which the reader turns into the
            // expected 50 mm element width.
            table("GCOORD", new long[] { 4, 0, 0 }, new[]
            {
                new[] { 1, 0, 0, 0.0 }, new[] { 2, 0.05, 0, 0 }, new[] { 3, 0.05, 0.05, 0 }, new[] { 4, 0, 0.05, 0 },
            });
            table("GELMNT1", new long[] { 1, 0, 0 }, new[] { new double[] { 11, 1, 24, 0, 1, 2, 3, 4 } });
            table("GELREF1", new long[] { 1, 0, 0 }, new[] { new double[] { 1, 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 } });
            // The 0.012 m thickness is expected back as 12 mm.
            table("GELTH", new long[] { 1, 0, 0 }, new[] { new[] { 1, 0.012, 5 } });
            // The last value, 3.55e8 Pa, is expected back as a yield strength of 355 MPa.
            table("MISOSEL", new long[] { 1, 0, 0 }, new[] { new[] { 1, 2.1e11, 0.3, 7850, 0, 1.2e-5, 0, 3.55e8 } });
            table("RDSTRESS", new long[] { 1, 0, 0 }, new[] { new double[] { 6, 1, 3, 1, 2, 4 } });
            // Two points through the thickness (IJKDIM 20001), the identity as their transformation.
            table("RDPOINTS", new long[] { 1, 1, 0 }, new[] { new[] { 26, 1, 1, 0, 24, 2, 20001, 1, 0,
                1, 0.025, 0.025, -0.006, 2, 0.025, 0.025, 0.006, 1, 0, 0, 0, 1, 0, 0, 0, 1 } });
            // Stresses are in Pa: 100e6, 20e6 and 5e6 for the lower point and 140e6, 40e6 and 15e6
            // for the upper point.
            table("RVSTRESS", new long[] { 1, 1, 0 }, new[] { new[] { 11, 1, 1, 1, 1, 100e6, 20e6, 5e6, 140e6, 40e6, 15e6 } });
            writer.CreateTab("TDRESREF", new long[] { 1, 0, 0 }, 1);
            writer.WriteText("TDRESREF", 1, new List<string> { "H_LC1_F_x_BSR_1P" });
            // Closing the writer finishes the file before the reader opens it.
            writer.Close();
            return sin;
        }

        [Fact]
        public void HotSpotStressesAndElementDataComeFromTheResultFile()
        {
            // Declaring m and Pa for the SIN file is what makes the expected values come back
            // scaled to mm and MPa.
            var fef = new FEF_Model { SinFile = WriteResultFile(), SinLengthUnit = LengthUnits.m, SinStressUnit = StressUnits.Pa, GeneralData = new FEMFatigueGeneralData() };
            fef.GeneralData.FillLoadCases();
            fef.GeneralData.LoadConditions.Add(new FEMFatigueLoadCondition { Name = "Homogeneous" });
            // The two constructor arguments may be null for the reading methods this test calls.
            var logic = new SinglePanelFatigue(null, null);

            Assert.True(logic.ReadResultCasesFromSIN(fef));
            Assert.Equal("H_LC1_F_x_BSR_1P", fef.GeneralData.ResultCaseDictionary.Single().Name);
            // Result case 1 is linked to load case BSRP-1 of the Homogeneous load condition.
            Assert.Equal(1, fef.GeneralData.LoadConditions[0].SINResultCaseNumbers.Single(r => r.LoadCase == "BSRP-1").ResultCaseNumber);

            // The same element at the four corners of the hot spot, so the weld normal runs along its edge x = 0.
            var hotSpot = new HotSpotCruciformFlange { SurfaceOfWeld = Surface.upper, ElementList = new List<FEMFatigueElement>() };
            foreach (int uv in new[] { 0, 1, 2, 3 })
            {
                // uv % 2 and uv / 2 give (0,0), (1,0), (0,1) and (1,1) for 0 to 3.
                hotSpot.ElementList.Add(new FEMFatigueElement { u = uv % 2, v = uv / 2, elementNumber = 11 });
            }
            var warnings = new List<string>();
            // Problems are collected into the list passed by ref instead of being thrown.
            logic.ReadStressesForHotSpot(fef, hotSpot, ref warnings);

            Assert.Equal(50, hotSpot.ElementWidth, 4);
            Assert.Equal(12, hotSpot.Thickness_t1_net50, 4);
            Assert.Equal(355, hotSpot.MinYieldStrength, 4);
            Assert.Empty(warnings);
            // Upper surface (140, 40, 15), membrane the mean of both (120, 30, 10), turned 90 degrees to the weld normal.
            FEMFatigueStresses stresses = hotSpot.ElementList[0].StressList.Single(s => s.LoadCase == "BSRP-1");
            // Turning 90 degrees swaps the normal stresses and negates the shear: upper (140, 40,
            // 15) becomes (40, 140, -15), and membrane (120, 30, 10) becomes (30, 120, -10).
            Assert.Equal(new[] { 40, 140, -15, 30, 120, -10.0 },
                new[] { stresses.sigX, stresses.sigY, stresses.tauXY, stresses.sigXmemb, stresses.sigYmemb, stresses.tauXYmemb }.Select(x => Math.Round(x, 4)).ToArray());
            // BSRS-1 has no result case in the file, so its stresses stay zero.
            Assert.Equal(0, hotSpot.ElementList[0].StressList.Single(s => s.LoadCase == "BSRS-1").sigX);
        }

        [Fact]
        public void StressesTurnToTheWeldNormalInThePlaneOnly()
        {
            var trans = new FEMFatigueStressTransformation();
            var s = new FEMFatigueStresses { sigX = 100, sigY = 20, tauXY = 5, sigXmemb = 80, sigYmemb = 10, tauXZ = 3, tauYZ = 7 };

            // A normal of (0, 2, 0) lies along y, a 90 degree turn: sigX and sigY swap, tauXY
            // turns from 5 to -5, and the out-of-plane shears (3, 7) become (7, -3).
            trans.AlignXWithWeldNormalLine(s, new Matrix3D(0, 0, 0), new[] { 0.0, 2.0, 0.0 });

            Assert.Equal(20, s.sigX, 9);
            Assert.Equal(100, s.sigY, 9);
            Assert.Equal(-5, s.tauXY, 9);
            Assert.Equal(10, s.sigXmemb, 9);
            Assert.Equal(80, s.sigYmemb, 9);
            Assert.Equal(7, s.tauXZ, 9);
            Assert.Equal(-3, s.tauYZ, 9);
            // A normal with a z component is out of the plane and throws.
            Assert.Throws<Exception>(() => trans.AlignXWithWeldNormalLine(s, new Matrix3D(0, 0, 0), new[] { 0.0, 1.0, 1.0 }));
        }

        [Fact]
        public void NormalVectorRunsAlongTheSharedEdge()
        {
            // Quad a spans x 0..50 and quad b spans x -50..0; they share the edge from (0,0,0) to
            // (0,50,0), and the expected vector (0, -50, 0) has that edge's length.
            double[] a = { 0, 0, 0, 50, 0, 0, 50, 50, 0, 0, 50, 0 };
            double[] b = { 0, 0, 0, 0, 50, 0, -50, 50, 0, -50, 0, 0 };
            Assert.Equal(new[] { 0.0, -50.0, 0.0 }, SinglePanelFatigue.CalculateNormalVector(1, a, 2, b));
            // An element sharing no edge with the first one throws.
            Assert.Throws<Exception>(() => SinglePanelFatigue.CalculateNormalVector(1, a, 3, new double[] { 9, 9, 9, 8, 8, 8 }));
        }
    }
}
