using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using Xunit;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;

namespace GALDALORNauticusHullRuleCalculat.Tests
{
    public class HullGirderPropertiesTests
    {
        // a 200 m ship (rule length) with frames every 1000 mm from AP
        private static Ship NewShip(int ruleCategory)
        {
            var ship = new Ship();
            ship.CreateNew("V1");
            ship.CsisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = ruleCategory;
            ship.CsisShip.ShipData.CVesselPrincipleDataAttr.mLrule = 200.0;
            FrameTableDS ds = ship.CsisShip.FrameTable.DataSet;
            FrameTableDS.CFrametable tbl = csisFrameTableDSF.UpdateFrameTable(ds, "V1", 0.0, true, true, false, "", "", "", 0.0);
            csisFrameTableDSF.NewFrameSection(ds, tbl, "0", 1000.0, 0);
            return ship;
        }

        // the value the curve of the given kind holds at x (mm from AP)
        private static double Value(CsisShip ship, BendingMomentSetDSF.HullGirderPropertyCurves kind, double x) =>
            BendingMomentSetDSF.GetHullGirderPropertiesCurve(ship.ShipData.DataSet, kind).GetCCurveValuesRows().Single(v => v.mXAP == x).mValueByUser;

        [Fact]
        public void MidshipInputGivesTheHullGirderCurvesAlongTheShip()
        {
            CsisShip ship = NewShip(50).CsisShip;

            // Zn 8.5 m, Iy 120 m4, Iz 300 m4, deck corner 18 m, VD 17.5 m, inner bottom 1.6 m at midship
            HullGirderProperties.MakeCurvesFromMidshipInput(ship, 8.5, 120.0, 300.0, 18.0, 17.5, 1.6);

            // Zn and the inner bottom keep their midship value to the ends
            Assert.Equal(8.5, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z, 100000.0));
            Assert.Equal(8.5, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z, 0.0));
            Assert.Equal(1.6, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL, 200000.0));
            // the moments of inertia hold at 0.3L and 0.7L and fall to half at 0.1L, 0.9L and the perpendiculars
            Assert.Equal(120.0, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50, 60000.0));
            Assert.Equal(60.0, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50, 20000.0));
            Assert.Equal(150.0, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50, 200000.0));
            Assert.Equal(18.0, Value(ship, BendingMomentSetDSF.HullGirderPropertyCurves.ZDeckCorner, 180000.0));
            Assert.True(HullGirderProperties.IsCurvesOK(ship));
        }

        [Fact]
        public void SlopeIsEstimatedFromThePanelPosition()
        {
            Assert.Equal(0.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.V_BOTTOM, MEnumLevel2.Undefined));
            Assert.Equal(60.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.BILGE, MEnumLevel2.Undefined));
            Assert.Equal(90.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.SideShellPort, MEnumLevel2.Undefined));
            // a position the estimate does not list counts as flat
            Assert.Equal(0.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.WEATHERDECK, MEnumLevel2.Undefined));
            // a forward member turns flat plating upright and leaves sloped plating as it is
            Assert.Equal(90.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.Floor, MEnumLevel2.DECK_PLATE_FWD));
            Assert.Equal(60.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.BILGE, MEnumLevel2.DECK_PLATE_FWD));
            Assert.Equal(90.0, PressCalcBase.EstimateSlopeDeg(MEnumLevel1.BILGE, MEnumLevel2.FOLLOW_PLATE_FWD));
        }

        [Fact]
        public void LoadingConditionsAreThoseOfTheShipsRuleSet()
        {
            Ship hm = NewShip(50);
            CompAndLoadsDS.CLoadConditionDataTable table = hm.CsisShip.CompAndLoads.DataSet.CLoadConditionTable;
            foreach (var type in new[] { LoadConditionTypeEnum.HSRPrescriptive, LoadConditionTypeEnum.DNVRV5Prescriptive, LoadConditionTypeEnum.HSRFatigue })
            {
                CompAndLoadsDS.CLoadCondition row = table.NewCLoadCondition();
                row.mType = (int)type;
                row.mName = type.ToString();
                table.AddCLoadCondition(row);
            }

#pragma warning disable CS0618
            var calc = new LsmReqCalc { Ship = hm.CsisShip };
#pragma warning restore CS0618
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 8 }, calc.LoadScenarios.Select(s => s.Key));
            Assert.Equal(new[] { "HSRPrescriptive" }, calc.LoadingConditionsAll.Select(c => c.mName));

            hm.CsisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory = 60;
            calc.UpdateLoadScenarios();
            Assert.Equal(new[] { "DNVRV5Prescriptive" }, calc.LoadingConditionsAll.Select(c => c.mName));
            Assert.Contains(calc.LoadScenarios, s => s.Key == 7 && s.Value == "Testing S");
        }
    }
}
