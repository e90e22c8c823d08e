/*
 * Checks how hatch cover loads are created per loading condition and how an edit of one load is
 * carried to the equal load of the other selected conditions. Arrangements are made through
 * csisCompAndLoadsDSF and named, then CreateNewHatchCoverLoads makes the loads of one condition
 * for a given rule category. CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions is called
 * after a field of one load has changed, with the field name, the selected conditions and a value,
 * and the tests expect it to change the matching loads in the other conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class HatchCoverLoadTests
    {
        /// <summary>
        /// Creates an arrangement row and sets its name and number of covers; in the first test the
        /// load type of its hatch cover load follows this cover count.
        /// </summary>
        private static CompAndLoadsDS.CHatchCoverArr NewArrangement(CompAndLoadsDS ds, string name, int covers)
        {
            CompAndLoadsDS.CHatchCoverArr arr = csisCompAndLoadsDSF.CreateHatchCoverArrangement(ds, Guid.NewGuid());
            arr.mName = name;
            arr.mNoOfHatchCovers = covers;
            return arr;
        }

        [Fact]
        public void EachArrangementGetsOneLoadAndAnEditReachesTheEqualLoadOfTheOtherCondition()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC1", 2);
            var lc2 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC2", 2);
            var arrs = new List<CompAndLoadsDS.CHatchCoverArr> { NewArrangement(ds, "HC1", 2), NewArrangement(ds, "HC2", 0) };

            // hatch cover loads are made for rule categories 4 and 5 only
            Assert.Empty(MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc1, arrs, 3));
            List<CompAndLoadsDS.CHatchCoverLoad> loads1 = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc1, arrs, 4);
            // One load per arrangement, in list order: the arrangement with 2 covers gets load
            // type 0, the one with 0 covers gets type -1.
            Assert.Equal(new[] { 0, -1 }, loads1.Select(l => l.mLoadType));
            // A second call for a condition that already has its loads creates none, so the loads
            // are never doubled.
            Assert.Empty(MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc1, arrs, 4));
            // LC2 gets its loads under category 5, and they still match those of LC1 by
            // arrangement.
            List<CompAndLoadsDS.CHatchCoverLoad> loads2 = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc2, arrs, 5);

            loads1[0].mLoadIntensity = 35.0;
            MultiEditOfHatchCoverLoads.CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions(loads1[0], "mLoadIntensity",
                new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 }, 0.0);
            // Only the load of the same arrangement, HC1, takes the new intensity; the HC2 load of
            // LC2 keeps a null intensity.
            Assert.Equal(35.0, loads2[0].mLoadIntensity);
            Assert.True(loads2[1].IsmLoadIntensityNull());
        }

        [Fact]
        public void AClearedIntensityReachesTheEqualLoadOfTheOtherCondition()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC1", 2);
            var lc2 = csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, "LC2", 2);
            var arrs = new List<CompAndLoadsDS.CHatchCoverArr> { NewArrangement(ds, "HC1", 2) };
            CompAndLoadsDS.CHatchCoverLoad load1 = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc1, arrs, 4)[0];
            CompAndLoadsDS.CHatchCoverLoad load2 = MultiEditOfHatchCoverLoads.CreateNewHatchCoverLoads(ds, lc2, arrs, 4)[0];
            load1.mLoadIntensity = load2.mLoadIntensity = 35.0;

            // Setting the field to null counts as an edit too; 35.0, the value both loads held
            // before, is passed, and load2 is cleared as well.
            load1.SetmLoadIntensityNull();
            MultiEditOfHatchCoverLoads.CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions(load1, "mLoadIntensity",
                new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 }, 35.0);
            Assert.True(load2.IsmLoadIntensityNull());
        }
    }
}
