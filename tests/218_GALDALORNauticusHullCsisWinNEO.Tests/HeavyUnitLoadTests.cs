/*
 * Checks heavy unit point loads when two loading conditions are edited together. The loads are
 * shown through PointLoadsProxy, a table built over the load object table. Each load is created
 * through MultiEditOfHeavyUnitLoads and then given its mass and centre of gravity both on its
 * proxy row and on its LoadObject, so matching and rereading see the same values. The test then
 * checks the row filter for loads common to both conditions, the mass proposed for a new default
 * load and the rows read back from the data set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class HeavyUnitLoadTests
    {
        private static PointLoadProxy NewLoad(CompAndLoadsDS ds, CompAndLoadsDS.CLoadCondition lc, DataView view, double mass, double x)
        {
            PointLoadProxy load = MultiEditOfHeavyUnitLoads.CreateHeavyUnitPointLoad(lc, view, ds);
            // Each value goes to the proxy row and to the load object behind it; the reread at the
            // end of the test sees only what was written to the load object table.
            load.mMass = load.LoadObject.mMass = mass;
            load.mXcog = load.LoadObject.mXcog = x;
            load.mYcog = load.LoadObject.mYcog = 0.0;
            load.mZcog = load.LoadObject.mZcog = 20000.0;
            return load;
        }

        [Fact]
        public void HeavyUnitLoadsAddedToTwoConditionsShowOnlyTheCommonOnesAndReadBackFromTheDataSet()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC1", 2);
            var lc2 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC2", 2);
            var view = new DataView(new PointLoadsProxy(ds.CLoadObjectTable));

            PointLoadProxy common = NewLoad(ds, lc1, view, 120.0, 50000.0);
            // The X positions differ by 200 mm, so this LC2 load counts as equal to the first one.
            NewLoad(ds, lc2, view, 120.0, 50200.0); // within the 499 mm tolerance: the same load
            // A second LC1 load, of mass 80, has no equal in LC2, so it stays out of the common
            // filter.
            NewLoad(ds, lc1, view, 80.0, 50000.0);
            var both = new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 };

            // The IN list opens with -1 and then holds only the id of the LC1 load that has an
            // equal in LC2.
            Assert.Equal("LoadObject_Id IN ( -1, " + common.LoadObject_Id + " )",
                MultiEditOfHeavyUnitLoads.GetFilterForCommonHeavyUnitLoadsForMultipleLoadingConditions(lc1, both, view.Table.Rows));
            // The highest mass among the loads is 120, and the proposed mass is one above it: 121.
            Assert.Equal(121.0, MultiEditOfHeavyUnitLoads.GetHighestUniqueMassForNewDefaultLoad(both, ds));

            var reread = new PointLoadsProxy(ds.CLoadObjectTable);
            Assert.Equal(3, reread.Rows.Count);
            var first = (PointLoadProxy)reread.Rows[0];
            Assert.Equal(lc1.CLoadCondition_Id, first.CLoadCondition_Id);
            Assert.Equal(120.0, first.mMass);
            Assert.Equal("<none>", first.mFootPrint);
        }
    }
}
