using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORShipRulesCommon.Tests
{
    public class IceStructureTests
    {
        [Fact]
        public void BalticPlateRequirementAddsAbrasionAndNeedsAYieldStress()
        {
            double t = IceClassStructuralRequirements.IceBalticPlateRequirement(4, true, 800, 2.0, 315, 2.0);
            double tMore = IceClassStructuralRequirements.IceBalticPlateRequirement(4, true, 800, 3.0, 315, 2.0);
            Assert.True(t > 2.0);
            Assert.True(tMore > t);
            Assert.Equal(0.0, IceClassStructuralRequirements.IceBalticPlateRequirement(4, true, 800, 2.0, 0, 2.0));
        }
    }
}
