using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class HatchCoverArrangementTests
    {
        [Fact]
        public void RenamingAnArrangementInTheGridRenamesItsLoadsOnly()
        {
            var ship = new CsisShip("V1");
            CompAndLoadsDS ds = ship.CompAndLoads.DataSet;
            var lc = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC1", 2);
            CompAndLoadsDS.CHatchCoverArr hc1 = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            CompAndLoadsDS.CHatchCoverArr hc2 = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            var load1 = csisCompAndLoadsDSF.CreateHatchCoverLoad(ds, Guid.NewGuid(), new Guid(lc.C_OID), new Guid(hc1.C_OID));
            var load2 = csisCompAndLoadsDSF.CreateHatchCoverLoad(ds, Guid.NewGuid(), new Guid(lc.C_OID), new Guid(hc2.C_OID));
            load2.mHatchCoverDescription = "HC2";

            var manager = new HatchCoverArrDataTableUpdateManager(ds.CHatchCoverArrTable, new EditCompartmentController { SelectedShip = ship });
            hc1.mName = "Hold 1 cover";
            manager.AttributeValueChanged(hc1, "mName", null, null);

            Assert.Equal("Hold 1 cover", load1.mHatchCoverDescription);
            Assert.Equal("HC2", load2.mHatchCoverDescription);
        }
    }
}
