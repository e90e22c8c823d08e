/*
 * Tests the shared command base: reading and writing the model's unit declarations, converting
 * rule values into the XML unit system, reading the bounding box, merging zones, and static list,
 * text and polygon helpers. A private subclass makes the protected conversions callable. Each
 * conversion uses the units held by its own instance. These start as N, m, s and degrees until a
 * model is loaded or a Set call changes them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class ParentTests
    {
        /// <summary>Opens the protected conversions of the command base to the tests.</summary>
        private class Command : FEMCommands_Parent
        {
            public Command() : base(new CsisShip("V1")) { }
            public void BoundingBox(Vector pmin, Vector pmax) => GetXMLModelBoundingBox(pmin, pmax);
            public double MassToXml(double t) => massRULEtoXML(t);
            public double DensityToXml(double tPerM3) => densityRULEtoXML(tPerM3);
            public double PressureToRule(double xml) => pressureXMLtoRULE(xml);
            public double VolumeToXml(double m3) => volumeRULEtoXML(m3);
            public double AngleToXml(double deg) => angleRULEtoXML(deg);
            public double LengthToXml(double m) => lengthRULEtoXML(m);
            public double XToXml(double x) => xGLOBALtoXML(x);
            /// <summary>
            /// Gathers the zones found under the named child of node into a fresh list.
            /// </summary>
            public static List<Zone> Zones(XmlNode node, string parent) { var zones = new List<Zone>(); GetZones(node, parent, zones); return zones; }
            public static void Add(XmlNode node, string parent, Zone zone) => AddZone(node, parent, zone);
        }

        /// <summary>
        /// Pmax holds the smaller X and Y, so reading must order each axis. Coordinates are in mm.
        /// </summary>
        private const string Model =
            "<GRAPI><Admin><Units><ModelUnits length=\"mm\" force=\"kN\" angle=\"rad\" time=\"s\"/></Units></Admin>" +
            "<System><MainDimensions><ModelBoundingBox><Pmax X=\"1000\" Y=\"-500\" Z=\"2000\"/><Pmin X=\"3000\" Y=\"500\" Z=\"0\"/></ModelBoundingBox></MainDimensions></System></GRAPI>";

        [Fact]
        public void LoadedModelGivesItsUnitsAndOrderedBoundingBoxInRuleUnits()
        {
            var cmd = new Command();
            Assert.True(cmd.LoadXMLFromString(Model));
            Assert.Equal(LengthUnit.mm, cmd.GetXMLLengthUnit());
            Assert.Equal(ForceUnit.kN, cmd.GetXMLForceUnit());
            Assert.Equal(AngleUnit.rad, cmd.GetXMLAngleUnit());

            // The box is turned from mm into metres and ordered per axis, then shifted by these
            // values: x 1..3 plus 10 and z 0..2 plus 1. That gives pmin (11, -0.5, 1) and pmax
            // (13, 0.5, 3).
            cmd.SetXMLTransformation(10.0, 0.0, 1.0);
            Vector pmin = new Vector(), pmax = new Vector();
            cmd.BoundingBox(pmin, pmax);
            Assert.Equal(new[] { 11.0, -0.5, 1.0 }, new[] { pmin.x, pmin.y, pmin.z });
            Assert.Equal(new[] { 13.0, 0.5, 3.0 }, new[] { pmax.x, pmax.y, pmax.z });
        }

        [Fact]
        public void WrittenUnitsReplaceTheOldOnesAndReadBack()
        {
            var cmd = new Command();
            cmd.LoadXMLFromString(Model);
            // The Set calls only change the held units. SetXMLUnits then writes them into the
            // document, replacing the old ModelUnits so that a single element remains.
            cmd.SetXMLLengthUnit(LengthUnit.ft);
            cmd.SetXMLForceUnit(ForceUnit.lbf);
            cmd.SetXMLUnits();
            string xml = "";
            Assert.True(cmd.SaveXMLToString(ref xml));

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNodeList units = doc.SelectNodes("/GRAPI/Admin/Units/ModelUnits");
            Assert.Equal(1, units.Count);
            Assert.Equal("ft", units[0].Attributes["length"].Value);
            Assert.Equal("lbf", units[0].Attributes["force"].Value);

            var other = new Command();
            other.LoadXMLFromString(xml);
            Assert.Equal(LengthUnit.ft, other.GetXMLLengthUnit());
            Assert.Equal(ForceUnit.lbf, other.GetXMLForceUnit());
            // A command with no document loaded has nothing to save, so the call returns false.
            Assert.False(new Command().SaveXMLToString(ref xml));
        }

        [Fact]
        public void RuleValuesConvertToTheXmlUnitSystem()
        {
            var cmd = new Command(); // XML N, m, s, deg; rules t, kN, m, deg
            Assert.Equal(1000.0, cmd.MassToXml(1.0), 9);          // 1 t = 1000 N s^2/m
            Assert.Equal(1025.0, cmd.DensityToXml(1.025), 9);     // t/m^3 to kg/m^3
            Assert.Equal(0.001, cmd.PressureToRule(1.0), 12);     // N/m^2 to kN/m^2
            // Lengths are rounded to five decimals, so 1e-9 becomes 0 and 1.234567 becomes
            // 1.23457.
            Assert.Equal(0.0, cmd.LengthToXml(1e-9));
            Assert.Equal(1.23457, cmd.LengthToXml(1.234567));
            Assert.Equal(123457.0, cmd.VolumeToXml(123456.7));     // large volumes keep no decimals
            // Small volumes are rounded to six decimals.
            Assert.Equal(1.234568, cmd.VolumeToXml(1.2345678));

            // After switching units, 1.5 m becomes 1500 mm, and 180 degrees becomes pi rounded to
            // six decimals.
            cmd.SetXMLLengthUnit(LengthUnit.mm);
            cmd.SetXMLAngleUnit(AngleUnit.rad);
            Assert.Equal(1500.0, cmd.XToXml(1.5));
            Assert.Equal(Math.Round(Math.PI, 6), cmd.AngleToXml(180.0));
        }

        [Fact]
        public void ZonesAreSplitAtEveryBoundaryAndTakeTheLargestValue()
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Plate");
            doc.AppendChild(root);
            // Zones are (min, max, value). The first two overlap from 5 to 10, and the third
            // adjoins the second at 15.
            Command.Add(root, "Zones", new Zone(0.0, 10.0, 2.0));
            Command.Add(root, "Zones", new Zone(5.0, 15.0, 3.0));
            Command.Add(root, "Zones", new Zone(15.0, 20.0, 3.0));

            List<Zone> zones = Command.Zones(root, "Zones");
            // Splitting at 0, 5, 10, 15 and 20 gives 0-5 with value 2 and three pieces that take
            // the larger value 3. Those three are neighbours with equal values and come back as
            // one zone, 5-20.
            Assert.Equal(2, zones.Count);
            Assert.Equal(new[] { 0.0, 5.0, 2.0 }, new[] { zones[0].minCoord, zones[0].maxCoord, zones[0].value });
            Assert.Equal(new[] { 5.0, 20.0, 3.0 }, new[] { zones[1].minCoord, zones[1].maxCoord, zones[1].value });
        }

        [Fact]
        public void ListAndTextHelpers()
        {
            // The ends may come in either order. [0, 5] and [3, 7] share 3 to 5, a length of 2;
            // [0, 1] and [2, 3] share nothing, which gives 0.
            Assert.Equal(2.0, FEMCommands_Parent.GetOverlapLength(0, 5, 7, 3));
            Assert.Equal(0.0, FEMCommands_Parent.GetOverlapLength(0, 1, 2, 3));

            var values = new List<double> { 3.0, 1.0, 1.0005, 2.0 };
            FEMCommands_Parent.DoubleListSort(true, values);
            // After sorting, 1.0 and 1.0005 lie within the 0.001 tolerance, so only 1.0 is kept.
            FEMCommands_Parent.DoubleListDeleteIdentical(0.001, values);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, values);

            // The comma is read as a decimal point, and the surrounding blanks and the trailing
            // unit are ignored: -1.2505e3 = -1250.5.
            Assert.Equal(-1250.5, FEMCommands_Parent.ConvertStringToDouble(" -1,2505e3 m"));
            // '2nd-Deck' gets a leading underscore and its dash becomes one; a name made only of
            // '#' and '?' yields '_noName'.
            Assert.Equal("_2nd_Deck", FEMCommands_Parent.GetValidGenieName("2nd-Deck"));
            Assert.Equal("_noName", FEMCommands_Parent.GetValidGenieName("#?"));
        }

        [Fact]
        public void PolygonAreaAndTrim()
        {
            var square = new List<MNode> { new MNode(0, 0), new MNode(10, 0), new MNode(10, 10), new MNode(0, 10) };
            double yCg = 0, zCg = 0;
            // Abs makes the check independent of the sign returned for this point order; the 10 by
            // 10 square gives area 100 and centroid (5, 5).
            Assert.Equal(100.0, Math.Abs(FEMCommands_Parent.CalcualteAreaPolygon(square, ref yCg, ref zCg)), 9);
            Assert.Equal(5.0, yCg, 9);
            Assert.Equal(5.0, zCg, 9);

            // Trimming at y 5 and keeping the upper side still leaves four corners, all with Y of
            // at least 5.
            FEMCommands_Parent.TrimPolygonY(square, 5.0, true);
            Assert.Equal(4, square.Count);
            Assert.All(square, n => Assert.True(n.Y >= 5.0));
        }
    }
}
