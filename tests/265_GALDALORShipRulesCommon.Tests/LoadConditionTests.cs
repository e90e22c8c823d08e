/*
 * Checks how the load-condition command turns ship data into GRAPI XML. Heavy units of a selected
 * load condition become four corner point loads that carry weight and inertia forces, and a
 * surface load becomes a pressure polygon on its plates. A subclass exposes the protected writers.
 * Each test loads an empty model string, writes into it and parses the saved string to inspect the
 * result. A last test checks that structure-type codes map to cross-section segment positions and
 * back.
 */
using System.Linq;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class LoadConditionTests
    {
        /// <summary>Opens the load-condition command's writers to the tests.</summary>
        private class Command : FEMCommands_LoadConditions
        {
            public Command(CsisShip ship) : base(ship) { }
            public void CopyHeavyUnits() => CopyHeavyUnitLoadsToXml();
            /// <summary>
            /// Sets the target load condition first, then queues the load and writes the queued
            /// loads; the result is read back under that same LoadCondition node.
            /// </summary>
            public void WriteSurfaceLoads(GRAPI.LoadConditionType lc, SurfaceLoad load)
            {
                XmlCurrentLoadCase = lc;
                AddSurfaceLoad(load);
                CreateXMLSurfaceLoads();
            }
        }

        // an empty model in the command's default XML units (N, m)
        private const string Model = "<GRAPI><System><LoadConditions/></System></GRAPI>";

        /// <summary>
        /// The row's CLoadCondition_Id, assigned when it is added to the table, is the key point
        /// loads use to join this condition.
        /// </summary>
        private static CompAndLoadsDS.CLoadCondition AddLoadCondition(CsisShip ship, string id, string name)
        {
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CLoadCondition lc = ds.CLoadConditionTable.NewCLoadCondition();
            lc.C_OID = id;
            lc.mName = name;
            ds.CLoadConditionTable.Rows.Add(lc);
            return lc;
        }

        /// <summary>A load object of the given mass (t) at the COG (mm) with its first point giving the footprint (mm) and its load condition.</summary>
        private static void AddHeavyUnit(CsisShip ship, CompAndLoadsDS.CLoadCondition lc, string name, double mass, double x, double y, double z,
                                         double length, double breadth, double footHeight, string accelerations)
        {
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CLoadObject obj = ds.CLoadObjectTable.NewCLoadObject();
            obj.mName = name;
            obj.mMass = mass;
            obj.mXcog = x;
            obj.mYcog = y;
            obj.mZcog = z;
            // The acceleration vector is kept as text such as '<0; 1.0; 0>' in mAssemblyId.
            obj.mAssemblyId = accelerations;
            ds.CLoadObjectTable.Rows.Add(obj);

            // The point is tied to the object through CLoadObject_Id, and the point load names it
            // by C_OID; that point load row is what links the unit to lc.
            CompAndLoadsDS.CPoint point = ds.CPointTable.NewCPoint();
            point.C_OID = name + "-P1";
            point.mXPos = length;
            point.mYPos = breadth;
            point.mZPos = footHeight;
            point.CLoadObject_Id = obj.CLoadObject_Id;
            ds.CPointTable.Rows.Add(point);

            CompAndLoadsDS.CPointLoad load = ds.CPointLoadTable.NewCPointLoad();
            load.rPoint = point.C_OID;
            load.CLoadCondition_Id = lc.CLoadCondition_Id;
            ds.CPointLoadTable.Rows.Add(load);
        }

        /// <summary>
        /// Saving to a string and parsing it again lets the assertions see exactly what would be
        /// saved.
        /// </summary>
        private static XmlDocument Saved(FEMCommands_Parent cmd)
        {
            string xml = "";
            Assert.True(cmd.SaveXMLToString(ref xml));
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void HeavyEquipmentOfTheSelectedLoadConditionIsWrittenAsItsLoadCaseWithFootprintCornerLoads()
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS.CLoadCondition harbour = AddLoadCondition(ship, "LC1", "Harbour 1");
            // A second condition with its own unit, never selected, checks that only selected
            // conditions are exported.
            CompAndLoadsDS.CLoadCondition other = AddLoadCondition(ship, "LC2", "Not exported");
            // a 10 t crane pedestal 4 m x 2 m standing on the deck at z = 20 m, heeled by 1 m/s2 sideways
            AddHeavyUnit(ship, harbour, "Eq crane", 10.0, 50000, 0, 22000, 4000, 2000, 20000, "<0; 1.0; 0>");
            AddHeavyUnit(ship, other, "Eq winch", 5.0, 60000, 0, 21000, 2000, 2000, 20000, "<0; 0; 0>");

            var cmd = new Command(ship);
            Assert.True(cmd.LoadXMLFromString(Model));
            // Only LC1 is selected, so the 5 t winch in LC2 is skipped and exactly one
            // LoadCondition is written.
            cmd.AddCSISLoadConditionID("LC1");
            cmd.CopyHeavyUnits();

            XmlNodeList lcs = Saved(cmd).SelectNodes("/GRAPI/System/LoadConditions/LoadCondition");
            Assert.Equal(1, lcs.Count);
            var lc = (XmlElement)lcs[0];
            Assert.Equal("LC1", lc.GetAttribute("LoadConditionID"));
            Assert.Equal("Heavy Unit or Equipment load", lc.GetAttribute("Description"));

            var loads = lc.SelectNodes("PointLoad").Cast<XmlElement>().ToList();
            Assert.Equal(4, loads.Count);
            // weight 10 t * 9.81 = 98.1 kN shared by the four corners; the inertia force of 10 kN toward -y, 2 m
            // above the footprint, tips the unit toward -y: 10 kN * 2 m / 2 m breadth, 5 kN more on each -y corner
            double Fz(XmlElement l) => double.Parse(l.GetAttribute("FZ"), System.Globalization.CultureInfo.InvariantCulture);
            double Y(XmlElement l) => double.Parse(((XmlElement)l.SelectSingleNode("Position")).GetAttribute("Y"), System.Globalization.CultureInfo.InvariantCulture);
            // Every corner sits at the footprint height of 20000 mm, written as 20 m. Each corner
            // carries a quarter of the 10 kN sideways force, -2500 N.
            foreach (XmlElement l in loads)
            {
                var pos = (XmlElement)l.SelectSingleNode("Position");
                Assert.Equal(20.0, double.Parse(pos.GetAttribute("Z"), System.Globalization.CultureInfo.InvariantCulture), 6);
                Assert.Equal(-2500.0, double.Parse(l.GetAttribute("FY"), System.Globalization.CultureInfo.InvariantCulture), 6);
                // A quarter of the weight is -24525 N. The two -y corners get 5000 N more downward
                // (-29525) and the two +y corners 5000 N less (-19525).
                double expectedFz = -98100.0 / 4 + (Y(l) < 0 ? -5000.0 : 5000.0);
                Assert.Equal(expectedFz, Fz(l), 6);
            }
            // The tipping pair cancels out, so the four FZ values still add up to the full weight.
            Assert.Equal(-98100.0, loads.Sum(Fz), 6);
            // Corners lie at the COG x of 50000 mm plus or minus half the 4000 mm length, written
            // in metres as 48 and 52.
            Assert.Equal(new[] { 48.0, 52.0 }, loads.Select(l => double.Parse(((XmlElement)l.SelectSingleNode("Position")).GetAttribute("X"), System.Globalization.CultureInfo.InvariantCulture)).Distinct().OrderBy(v => v));
        }

        [Fact]
        public void SurfaceLoadIsWrittenAsAPressurePolygonOnItsPlatesInXmlUnits()
        {
            var ship = new CsisShip("V1");
            var cmd = new Command(ship);
            Assert.True(cmd.LoadXMLFromString(Model));
            XmlDocument doc = cmd.GetGRAPIDoc().Document;
            var lcNode = doc.SelectSingleNode("/GRAPI/System/LoadConditions").AppendChild(doc.CreateElement("LoadCondition"));

            var load = new SurfaceLoad(null);
            load.AddPolygonPoint(new Vector(10, -2, 15), 12.5);   // kN/m2
            load.AddPolygonPoint(new Vector(14, -2, 15), 12.5);
            load.AddPolygonPoint(new Vector(14, 2, 15), 20.0);
            load.AddPlateID("Deck1");
            // Deck1 is added twice so that the check at the end can show it is written only once.
            load.AddPlateID("Deck1");
            cmd.WriteSurfaceLoads(new GRAPI.LoadConditionType(lcNode), load);

            XmlNode written = Saved(cmd).SelectSingleNode("/GRAPI/System/LoadConditions/LoadCondition/SurfacePressureLoad");
            var points = written.SelectNodes("Polygon/PolygonPoint").Cast<XmlElement>().ToList();
            // Pressures in kN/m2 are written in the model's N/m2, so 12.5 becomes 12500;
            // coordinates are already in metres and stay 10 and 14.
            Assert.Equal(new[] { "12500", "12500", "20000" }, points.Select(p => p.GetAttribute("p")));
            Assert.Equal(new[] { "10", "14", "14" }, points.Select(p => p.GetAttribute("X")));
            Assert.Equal(1, written.SelectNodes("Plates/Plate[@PlateId='Deck1']").Count);
        }

        [Fact]
        public void StructureTypeCodesRoundTripThroughTheirSegmentPositions()
        {
            // Every listed code must come back unchanged from its two segment positions.
            int[] codes = { 101, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123,
                            124, 125, 126, 127, 128, 129, 130, 131, 132, 143, 144, 145, 146, 147, 148, 201, 202, 204, 205, 206, 207, 208 };
            foreach (int code in codes)
            {
                FEMCommands_CrossSections.GetCrossSectionSegmentPositionsFromStructureType(code, out var level1, out var level2);
                Assert.Equal(code, FEMCommands_CrossSections.GetCrossSectionSegmentStructureTypeFromPositions(level1, level2));
            }
            // An unlisted code such as 999 gives positions that map back to 0.
            FEMCommands_CrossSections.GetCrossSectionSegmentPositionsFromStructureType(999, out var l1, out var l2);
            Assert.Equal(0, FEMCommands_CrossSections.GetCrossSectionSegmentStructureTypeFromPositions(l1, l2));
        }
    }
}
