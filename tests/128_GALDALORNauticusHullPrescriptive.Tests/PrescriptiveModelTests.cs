/*
 * Builds a closed rectangular hull section from four plated walls, runs the hull girder object
 * generator and then the capacity model task on it, and checks the prescriptive model the task
 * attaches to the section. Wall gives each wall its own panel, one straight segment between two
 * new nodes, a position tag and a 15 mm plate. The test hands the section and the ship to the task
 * through named context entries. It then reads the result back as the section's prescriptive
 * analysis object.
 */
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Tasks;
using Weldetec.TaskExecution;
using Xunit;

namespace GALDALORNauticusHullPrescriptive128.Tests
{
    public class PrescriptiveModelTests
    {
        /// <summary>
        /// A section 20 m wide and 12 m deep, plated 15 mm thick.
        /// </summary>
        private const double B = 20000, H = 12000, T = 15; // mm

        private static void Wall(GeometryBase geo, MCrossSection cs, string name, MEnumLevel1 position, double y1, double z1, double y2, double z2)
        {
            var panel = new MPanel();
            cs.AddPanel(panel, name);
            var segment = new MSegment(panel, geo.AddNode(cs, y1, z1), geo.AddNode(cs, y2, z2), MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            // The plate flags asserted later (IsBottom, IsSide, IsStrengthDeck) are expected to
            // follow this tag.
            segment.Level1Position = position;
            int status = 0;
            new MPlate(ref panel, y1, z1, y2, z2, T, ref status) { BendingEfficiency = 100 };
        }

        [Fact]
        public void CapacityModelTaskBuildsThePrescriptiveModelOfAHullSection()
        {
            var cs = new MCrossSection { IsSymmetric = false };
            var geo = new GeometryBase { CrossSection = cs };
            // The walls run in a loop, each starting where the last one ends: the bottom from y =
            // -10000 to 10000 at z = 0, up the port side, back across the deck at z = 12000 and
            // down the starboard side.
            Wall(geo, cs, "Bottom", MEnumLevel1.GBOTTOM, -B / 2, 0, B / 2, 0);
            Wall(geo, cs, "SidePort", MEnumLevel1.SIDE, B / 2, 0, B / 2, H);
            Wall(geo, cs, "Deck", MEnumLevel1.STRDECK, B / 2, H, -B / 2, H);
            Wall(geo, cs, "SideStarboard", MEnumLevel1.SIDE, -B / 2, H, -B / 2, 0);
            var ship = new Ship();
            ship.CreateNew("V1");
            // The load points of the plates follow the ship's rule category (ordinary plating, S11A).
            ship.CsisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = (int)GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.Scantling_Ordinary_plate_S11A_2016;
            new CreateHgObjects_Generator().RunCreateHgObjects(cs, null, ship);

            var context = new BasicTaskExecutionContext();
            context["Section"] = cs;
            context["Ship"] = ship;
            // CrossSection names the context key under which the section was stored above.
            new CreateCapacityModels { CrossSection = "Section" }.Execute(context);

            var model = (PrCrossSection)cs.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
            Assert.Equal(4, model.prPanels.Count);
            // Panels are found by the start of their script id; Single fails unless each wall has
            // exactly one panel and one plate.
            PrPlate Plate(string panel) => model.prPanels.Single(p => p.Panel.ScriptId.StartsWith(panel)).AllPrPlates.Single();
            Assert.True(Plate("Bottom").IsBottom);
            Assert.True(Plate("SidePort").IsSide);
            Assert.True(Plate("Deck").IsStrengthDeck);
            Assert.False(Plate("Deck").IsBottom);

            // Ordinary plating (S11A): the load point of an elementary plate panel is at the middle of
            // its length; on the flat bottom and deck it lies on the plating, at mid-breadth here.
            var bottomEpp = Plate("Bottom").EPPs.First();
            Assert.Equal((bottomEpp.StartPoint.Y + bottomEpp.EndPoint.Y) / 2, bottomEpp.LCP.Position.Y, 6);
            Assert.Equal(0, bottomEpp.LCP.Position.Z, 6);
            Assert.All(Plate("Deck").EPPs, epp => Assert.Equal(H, epp.LCP.Position.Z, 6));

            // The hold spans the whole breadth between the sides at mid-depth, all in millimetres.
            Assert.Equal(B, model.GetCargoHoldBreadthAtz(H / 2), 6);
        }
    }
}
