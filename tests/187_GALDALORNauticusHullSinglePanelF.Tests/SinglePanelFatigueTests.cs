using System;
using System.IO;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using Xunit;

namespace GALDALORNauticusHullSinglePanelF.Tests
{
    public class SinglePanelFatigueTests
    {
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
                var flange = Assert.IsType<HotSpotCruciformFlange>(model.HotSpotList[0]);
                Assert.True(flange.IsBentHopperKnuckle);
                Assert.Equal(Surface.lower, flange.SurfaceOfWeld);
                Assert.Equal(new[] { 11, 12, 13, 14 }, flange.ElementList.ConvertAll(e => e.elementNumber).ToArray());
                Assert.Equal(FEMFatigueHotSpotType.FreeEdge, model.HotSpotList[1].Type);

                model.Save(saved);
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
        public void GenieExportWithBadHotSpotOrMissingElementIsRefused()
        {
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

        [Fact]
        public void StressesTurnToTheWeldNormalInThePlaneOnly()
        {
            var trans = new FEMFatigueStressTransformation();
            var s = new FEMFatigueStresses { sigX = 100, sigY = 20, tauXY = 5, sigXmemb = 80, sigYmemb = 10 };

            trans.AlignXWithWeldNormalLine(s, new Matrix3D(0, 0, 0), new[] { 0.0, 2.0, 0.0 });

            Assert.Equal(20, s.sigX, 9);
            Assert.Equal(100, s.sigY, 9);
            Assert.Equal(-5, s.tauXY, 9);
            Assert.Equal(10, s.sigXmemb, 9);
            Assert.Equal(80, s.sigYmemb, 9);
            Assert.Throws<Exception>(() => trans.AlignXWithWeldNormalLine(s, new Matrix3D(0, 0, 0), new[] { 0.0, 1.0, 1.0 }));
        }

        [Fact]
        public void NormalVectorRunsAlongTheSharedEdge()
        {
            double[] a = { 0, 0, 0, 50, 0, 0, 50, 50, 0, 0, 50, 0 };
            double[] b = { 0, 0, 0, 0, 50, 0, -50, 50, 0, -50, 0, 0 };
            Assert.Equal(new[] { 0.0, -50.0, 0.0 }, SinglePanelFatigue.CalculateNormalVector(1, a, 2, b));
            Assert.Throws<Exception>(() => SinglePanelFatigue.CalculateNormalVector(1, a, 3, new double[] { 9, 9, 9, 8, 8, 8 }));
        }
    }
}
