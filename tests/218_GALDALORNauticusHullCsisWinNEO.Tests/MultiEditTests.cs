/*
 * Checks the multi-edit helpers that find crane loads and compartment loads that are equal across
 * several selected loading conditions. For each group of equal loads a helper keeps the id of the
 * visible load, from the first condition, and the ids of its equals in the other conditions. A row
 * filter built from the visible ids lets a DataView show one row per group. After the edit dialog
 * changes the visible load, the update helper copies its values to the equals. Crane loads with an
 * SWL of 0 count as default loads, for which the next free X position is computed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class MultiEditTests
    {
        private static CompAndLoadsDS.CLoadCondition NewLc(CompAndLoadsDS ds, string name)
        {
            return csisCompAndLoadsDSF.CreateLoadCondition(ds, Guid.NewGuid(), "V1", 1, name, 2);
        }

        /// <summary>
        /// Creates a crane load in the condition and gives every other field the same value, so
        /// cranes made here differ only in SWL and X.
        /// </summary>
        private static CompAndLoadsDS.CCraneLoadsRow NewCrane(CompAndLoadsDS ds, CompAndLoadsDS.CLoadCondition lc, double swl, double x)
        {
            CompAndLoadsDS.CCraneLoadsRow c = csisCompAndLoadsDSF.CreateCraneLoad(ds, new Guid(lc.C_OID));
            c.mSwlForce = swl;
            c.mMomentArm = 0.0;
            c.mDirectionAngle = 90.0;
            c.mXPos = x;
            c.mYPos = 1000.0;
            c.mZPos = 2000.0;
            return c;
        }

        [Fact]
        public void NewDefaultCraneGoesPastHighestDefaultPosition()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = NewLc(ds, "LC1");
            var lc2 = NewLc(ds, "LC2");
            // Default loads sit at X 0 in LC1 and at X 3 in LC2; the highest is 3, so the new one
            // goes at 3 + 1 = 4.
            NewCrane(ds, lc1, 0.0, 0.0);
            NewCrane(ds, lc2, 0.0, 3.0);
            NewCrane(ds, lc2, 50.0, 9.0); // not a default load: its SWL is set

            var lcs = new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 };
            Assert.Equal(4.0, MultiEditOfCraneLoads.GetHighestUniquePositionForNewDefaultLoad(lcs, ds));
            // With no conditions there are no default loads, and the position is 0.
            Assert.Equal(0.0, MultiEditOfCraneLoads.GetHighestUniquePositionForNewDefaultLoad(new List<CompAndLoadsDS.CLoadCondition>(), ds));
        }

        [Fact]
        public void EqualCraneLoadsInAllConditionsAreFoundFilteredAndCopied()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = NewLc(ds, "LC1");
            var lc2 = NewLc(ds, "LC2");
            var a = NewCrane(ds, lc1, 10.0, 5.0);
            var b = NewCrane(ds, lc2, 10.0, 5.0);
            NewCrane(ds, lc1, 20.0, 7.0); // has no match in LC2
            var lcs = new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 };

            // Only the pair with SWL 10 at X 5 is in both conditions; the LC1 load is the visible
            // one and the LC2 load is its equal.
            List<MultiEditCraneLoadDictionary> common = MultiEditOfCraneLoads.GetCommonCraneLoadsForMultipleLoadingConditions(lcs);
            Assert.Single(common);
            Assert.Equal(a.CCraneLoad_Id, common[0].VisibleCraneLoad);
            Assert.Equal(new List<int> { b.CCraneLoad_Id }, common[0].EqualMultiSelectedCraneLoads);

            // the filter selects the visible load in a DataView
            var view = new DataView(ds.CCraneLoads) { RowFilter = MultiEditOfCraneLoads.GetFilterForCommonCraneLoadsForMultipleLoadingConditions(lcs) };
            Assert.Single(view);
            Assert.Equal(a.CCraneLoad_Id, ((CompAndLoadsDS.CCraneLoadsRow)view[0].Row).CCraneLoad_Id);

            // an edit of the visible load reaches its equal in the other condition
            a.mSwlForce = 33.0;
            // The update copies a's changed SWL to b, and b stays in LC2.
            MultiEditOfCraneLoads.UpdateCommonCraneLoadsAfterUseOfEditDialog(common, ds);
            Assert.Equal(33.0, b.mSwlForce);
            Assert.Equal(lc2.CLoadCondition_Id, b.CLoadCondition_Id);
            // Seen from LC1, the equals of a are the loads in the other conditions, here b alone.
            Assert.Equal(new[] { b }, MultiEditOfCraneLoads.GetMatchingCraneLoadsInOtherLoadConditions(a, common, lc1).ToArray());
        }

        [Fact]
        public void NoCommonCraneLoadsGiveAFilterThatSelectsNothing()
        {
            var ds = new CompAndLoadsDS();
            var lc1 = NewLc(ds, "LC1");
            var lc2 = NewLc(ds, "LC2");
            NewCrane(ds, lc1, 10.0, 5.0);
            var lcs = new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 };

            Assert.Empty(MultiEditOfCraneLoads.GetCommonCraneLoadsForMultipleLoadingConditions(lcs));
            // With nothing in common the filter still parses and matches no row.
            var view = new DataView(ds.CCraneLoads) { RowFilter = MultiEditOfCraneLoads.GetFilterForCommonCraneLoadsForMultipleLoadingConditions(lcs) };
            Assert.Empty(view);
        }

        /// <summary>
        /// Creates a compartment load and its attribute row; the top reference point is the same
        /// for all, so loads differ only in compartment and load type.
        /// </summary>
        private static CompAndLoadsDS.CCompLoadAttr NewCompLoad(CompAndLoadsDS ds, CompAndLoadsDS.CLoadCondition lc, Guid comp, int loadType)
        {
            CompAndLoadsDS.CCompLoad load = csisCompAndLoadsDSF.CreateCompLoad(ds, Guid.NewGuid(), new Guid(lc.C_OID), comp);
            CompAndLoadsDS.CCompLoadAttr attr = CompartmentLoadsDSF.CCompLoadAttr(load, true);
            attr.mCompLoadType = loadType;
            attr.mReferencePointLoadTop = "101";
            return attr;
        }

        [Fact]
        public void CompartmentLoadsMatchOnCompartmentAndSetFields()
        {
            var ds = new CompAndLoadsDS();
            Guid tank = Guid.NewGuid(), hold = Guid.NewGuid();
            foreach (Guid g in new[] { tank, hold })
            {
                // Compartment rows with the given ids are added before any load points at them.
                CompAndLoadsDS.CCompartment c = ds.CCompartmentTable.NewCCompartment();
                c.C_OID = g.ToString();
                ds.CCompartmentTable.AddCCompartment(c);
            }
            var lc1 = NewLc(ds, "LC1");
            var lc2 = NewLc(ds, "LC2");
            var t1 = NewCompLoad(ds, lc1, tank, 1);
            var t2 = NewCompLoad(ds, lc2, tank, 1);
            NewCompLoad(ds, lc1, hold, 1);
            // The hold loads differ in load type, so only the tank pair is common.
            NewCompLoad(ds, lc2, hold, 2); // other load type: no match
            var lcs = new List<CompAndLoadsDS.CLoadCondition> { lc1, lc2 };

            var common = MultiEditOfCompartmentLoads.GetCommonCompartmentLoadsForMultipleLoadingConditions(lcs);
            Assert.Single(common);
            // The group holds the C_OIDs of the compartment load rows, while the filter lists the
            // C_OID of the visible load's attribute row.
            Assert.Equal(t1.CCompLoad.C_OID, common[0].VisibleCompartmentLoad);
            Assert.Equal(new List<string> { t2.CCompLoad.C_OID }, common[0].EqualMultiSelectedCompartmentLoads);
            Assert.Equal("C_OID IN ( '" + t1.C_OID + "' )", MultiEditOfCompartmentLoads.GetFilterForCommonCompartmentsForMultipleLoadingConditions(lcs));
        }
    }
}
