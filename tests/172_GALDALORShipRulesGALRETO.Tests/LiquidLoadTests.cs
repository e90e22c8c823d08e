/*
 * Tests for the GALRETO load-condition commands. They create compartment liquid loads in a ship's
 * data set, write those loads into a GRAPI XML document as pressure scripts, and work out bulk
 * cargo density for a hold. HarbourConditionWithBallastTank builds a ship with one ballast
 * compartment and a static harbour load condition. It then loads the matching GRAPI model and
 * appends a load condition as the current XML target. The tests read back the script that
 * CreateXMLLiquidLoad stores as base64.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.GALRETO;
using Xunit;

namespace GALDALORShipRulesGALRETO172.Tests
{
    public class LiquidLoadTests
    {
        // a ballast tank 20 m long, 20 m wide, from the baseline to 14 m, in the command's default XML units (m)
        private const string Model =
            "<GRAPI><System><Compartments><Compartment CompartmentID='0c000000-0000-0000-0000-000000000001' CompartmentName='WB 1'>" +
            "<BoundingBox><Pmin X='0' Y='-10' Z='0'/><Pmax X='20' Y='10' Z='14'/></BoundingBox>" +
            "<PointInCompartment X='10' Y='0' Z='7'/></Compartment></Compartments><LoadConditions/></System></GRAPI>";

        /// <summary>
        /// The compartment's ID and name match those in Model, which links the data-set compartment
        /// to the XML compartment.
        /// </summary>
        private static (GALRETOFEMCommands_LoadConditions cmd, CompAndLoadsDS.CLoadCondition lc, CompAndLoadsDS.CCompartment comp) HarbourConditionWithBallastTank(bool valveFitted)
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            CompAndLoadsDS.CCompartment comp = ds.CCompartmentTable.NewCCompartment();
            comp.C_OID = "0c000000-0000-0000-0000-000000000001";
            comp.mName = "WB 1";
            ds.CCompartmentTable.Rows.Add(comp);
            CompAndLoadsDS.CCompAttr attr = ds.CCompAttrTable.NewCCompAttr();
            attr.CCompartment = comp;
            attr.mPressureValveFitted = valveFitted;
            ds.CCompAttrTable.Rows.Add(attr);
            // Setting the type to ballast water tank makes the written liquid TypeOfLiquid
            // WaterBallast.
            CompartmentsDSF.SetCSISCompartmentCSRType(comp, CSRCompartmentTypeEnum.BallastWaterTank);

            CompAndLoadsDS.CLoadCondition lc = ds.CLoadConditionTable.NewCLoadCondition();
            lc.C_OID = Guid.NewGuid().ToString();
            lc.mName = "Harbour";
            lc.mLoadCase = (int)HSRLoadCaseEnum.Static;
            lc.mAnalysisType = (int)HSRLoadScenarioEnum.Harbour_S;
            ds.CLoadConditionTable.Rows.Add(lc);

            var cmd = new GALRETOFEMCommands_LoadConditions(ship);
            Assert.True(cmd.LoadXMLFromString(Model));
            // CreateXMLLiquidLoad writes into the current load case, so one must be appended and
            // set before it is called.
            cmd.XmlCurrentLoadCase = cmd.GetGRAPIRoot().System2.First.LoadConditions.First.LoadCondition.Append();
            return (cmd, lc, comp);
        }

        /// <summary>
        /// Decodes the base64 text of the pressure function into the script that is checked.
        /// </summary>
        private static string Script(XmlElement liquidLoad) =>
            Encoding.UTF8.GetString(Convert.FromBase64String(liquidLoad.SelectSingleNode("NormalPressure/JSFunction").InnerText));

        [Fact]
        public void BallastLoadOfAHarbourConditionIsWrittenAsStaticHeadWithTheValveSetting()
        {
            var (cmd, lc, comp) = HarbourConditionWithBallastTank(valveFitted: true);
            // water ballast filled to the tank top, with a 30 kN/m2 valve
            CompAndLoadsDS.CCompLoad load = cmd.CreateCSISLiquidLoad(lc, comp, CompLoadTypeEnum.WB, 1.025, 30.0, 14.0);
            // The first load for the compartment in this condition is created.
            Assert.NotNull(load);
            Assert.Null(cmd.CreateCSISLiquidLoad(lc, comp, CompLoadTypeEnum.WB, 1.025, 30.0, 14.0)); // one load per compartment
            // The 14 m filling height is stored in mm, as 14000.
            Assert.Equal(14000.0, load.GetCCompLoadAttrRows()[0].mFillingHeightTopOfHatch);

            // Writes the load into the appended XML load condition as a liquid cargo load.
            cmd.CreateXMLLiquidLoad(load, lc);

            var liquid = (XmlElement)cmd.GetGRAPIDoc().Document.SelectSingleNode("//LoadCondition/CompartmentLoad/LiquidCargoLoad");
            Assert.Equal("WaterBallast", liquid.GetAttribute("TypeOfLiquid"));
            string script = Script(liquid);
            // A density of 1.025 is written as 1025 kg/m3, so the value passed in is in t/m3.
            Assert.Contains("rho = 1025 kg/m3;", script);
            Assert.Contains("z_top = 14 m;", script);
            Assert.Contains("Pls = rho * g * (z_top - z);", script);
            // The valve is fitted, so the 30 kN/m2 setting is added as P0.
            Assert.Contains("P0 = 30 kN/m2;", script);
            Assert.Contains("P = Pls + P0;", script);
            Assert.DoesNotContain("Pld", script); // a harbour condition has no acceleration term
        }

        [Theory]
        // design conditions: the displacement mass (MHD) over the hold volume, or a larger specified mass
        [InlineData(5, false, LoadingTypeEnum.Homogenous, 20000.0, 30000.0, 0.0, 1.5)]
        [InlineData(5, false, LoadingTypeEnum.Homogenous, 20000.0, 30000.0, 40000.0, 2.0)]
        // other design conditions take the hold mass, never below 0.7
        [InlineData(-7, false, LoadingTypeEnum.Ballast, 10000.0, 30000.0, 0.0, 0.7)]
        [InlineData(-7, false, LoadingTypeEnum.Ballast, 30000.0, 30000.0, 0.0, 1.5)]
        // fatigue: the hold mass with no floor
        [InlineData(5, true, LoadingTypeEnum.Homogenous, 10000.0, 30000.0, 0.0, 0.5)]
        // other hold contents carry no bulk density
        [InlineData(3, false, LoadingTypeEnum.Homogenous, 20000.0, 30000.0, 0.0, 0.0)]
        public void BulkCargoDensityOfAHold(int content, bool fatigue, LoadingTypeEnum condition, double mh, double mhd, double specified, double expected)
        {
            // The tank and its valve play no part in this calculation. The helper only supplies a
            // command object.
            var (cmd, _, _) = HarbourConditionWithBallastTank(valveFitted: false);
            // The eighth argument is 20000 in every row, and each expected value is a mass divided
            // by it: 30000 / 20000 = 1.5, the specified 40000 / 20000 = 2.0, 10000 / 20000 = 0.5
            // raised to 0.7 or left as 0.5 for fatigue.
            Assert.Equal(expected, cmd.GetBulkCargoDensity(content, fatigue, condition, mh, mhd, 0.0, 0.0, 20000.0, specified), 3);
        }
    }
}
