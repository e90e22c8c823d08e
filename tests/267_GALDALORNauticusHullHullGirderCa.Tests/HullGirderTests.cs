using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.Model;
using Weldetec.TaskExecution;
using Xunit;

namespace GALDALORNauticusHullHullGirderCa.Tests
{
    public class HullGirderTests
    {
        private const double B = 10000, H = 5000, T = 20; // mm

        /// <summary>One straight panel from (y1, z1) to (y2, z2) carrying one plate of thickness T over its length.</summary>
        private static void Wall(GeometryBase geo, MCrossSection cs, string name, double y1, double z1, double y2, double z2)
        {
            var panel = new MPanel();
            cs.AddPanel(panel, name);
            new MSegment(panel, geo.AddNode(cs, y1, z1), geo.AddNode(cs, y2, z2), MEnumForm.Straight, 0, MEnumRotationDirection.NoRotation);
            int status = 0;
            new MPlate(ref panel, y1, z1, y2, z2, T, ref status) { BendingEfficiency = 100 };
        }

        /// <summary>A circular arc panel of radius R from (y1, z1) to (y2, z2) turning the given way, with one plate of thickness T.</summary>
        private static void Arc(GeometryBase geo, MCrossSection cs, string name, double y1, double z1, double y2, double z2, double r, MEnumRotationDirection direction)
        {
            var panel = new MPanel();
            cs.AddPanel(panel, name);
            new MSegment(panel, geo.AddNode(cs, y1, z1), geo.AddNode(cs, y2, z2), MEnumForm.Circular, r, direction);
            int status = 0;
            new MPlate(ref panel, y1, z1, y2, z2, T, ref status) { BendingEfficiency = 100 };
        }

        private static HgCrossSection Calculate(MCrossSection cs)
        {
            var ship = new Ship();
            ship.CreateNew("V1");
            new CreateHgObjects_Generator().RunCreateHgObjects(cs, null, ship);
            new CalculateNeutralAxisAndMomentOfInertia_Generator().RunCalculateHullGirderProperties(ship, cs, MEnumEfficiencyType.Bending, true, 0.0, new RuleErrorList());
            return (HgCrossSection)cs.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
        }

        /// <summary>A closed box girder B wide and H high with walls of thickness T, in full or as its port half mirrored about the centreline.</summary>
        private static MCrossSection Box(bool mirrored)
        {
            var cs = new MCrossSection { IsSymmetric = mirrored };
            var geo = new GeometryBase { CrossSection = cs };
            double yMin = mirrored ? 0 : -B / 2;
            Wall(geo, cs, "Bottom", yMin, 0, B / 2, 0);
            Wall(geo, cs, "SidePort", B / 2, 0, B / 2, H);
            Wall(geo, cs, "Deck", B / 2, H, yMin, H);
            if (!mirrored) Wall(geo, cs, "SideStarboard", -B / 2, H, -B / 2, 0);
            return cs;
        }

        [Fact]
        public void ThinTubeOfTwoArcsTurningEitherWayHasPiRCubedT()
        {
            const double R = 2000, Z0 = 3000;
            var cs = new MCrossSection { IsSymmetric = false };
            var geo = new GeometryBase { CrossSection = cs };
            Arc(geo, cs, "Upper", R, Z0, -R, Z0, R, MEnumRotationDirection.CounterClockwise);
            Arc(geo, cs, "Lower", R, Z0, -R, Z0, R, MEnumRotationDirection.Clockwise);

            HgCrossSection hg = Calculate(cs);

            Assert.Equal(Z0, hg.Centroid.Z, 1);
            Assert.Equal(2 * System.Math.PI * R * T / 100, hg.Area, 1);                  // cm^2
            Assert.Equal(System.Math.PI * R * R * R * T / 1e12, hg.Iy, 4);              // m^4
        }

        [Fact]
        public void BoxGirderHasTheClosedFormNeutralAxisMomentOfInertiaAndSectionModulus()
        {
            HgCrossSection hg = Calculate(Box(false));

            // thin-walled box on its mid lines: flanges B*T at z = 0 and H, webs T*H
            double area = 2 * B * T + 2 * H * T;
            double iy = 2 * (B * T * T * T / 12 + B * T * (H / 2) * (H / 2)) + 2 * (T * H * H * H / 12);
            Assert.Equal(area / 100, hg.Area, 6);                                   // cm^2
            Assert.Equal(H / 2, hg.Centroid.Z, 3);                                  // mm
            Assert.Equal(iy / 1e12, hg.Iy, 6);                                      // m^4
            Assert.Equal(iy / (H / 2) / 1e9, hg.Iy / ((H - hg.Centroid.Z) / 1000), 6); // deck section modulus, m^3
        }

        [Fact]
        public void MirroredHalfBoxGivesTheValuesOfTheFullBox()
        {
            HgCrossSection full = Calculate(Box(false));
            HgCrossSection half = Calculate(Box(true));

            Assert.Equal(full.Area, half.Area, 6);
            Assert.Equal(full.Centroid.Z, half.Centroid.Z, 3);
            Assert.Equal(full.Iy, half.Iy, 6);
        }
    }
}
