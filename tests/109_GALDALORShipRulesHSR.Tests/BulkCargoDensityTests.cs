using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.HSR;
using Xunit;

namespace GALDALORShipRulesHSR109.Tests
{
    public class BulkCargoDensityTests
    {
        [Theory]
        // homogeneous design condition: the full-hold mass over the full-hold volume
        [InlineData(LoadingTypeEnum.Homogenous, 12000.0, 1.5)]
        // other design conditions: MHD plus 10% of MH over the full-hold volume
        [InlineData(LoadingTypeEnum.Alternate, 12000.0, 1.275)]
        public void DesignDensityFollowsTheLoadingCondition(LoadingTypeEnum condition, double mFull, double expected)
        {
            var cmd = new HSRFEMCommands_LoadConditions(new CsisShip("V1"));
            Assert.Equal(expected, cmd.GetBulkCargoDensity(5, false, condition, 2000.0, 10000.0, 0.0, mFull, 8000.0), 3);
        }
    }
}
