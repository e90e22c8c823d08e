/*
 * Tests that design loads and load combinations are built per load case and that a combination is
 * static only when all its loads are, and tests that hull geometry curve edits propagate to the
 * curve points.
 */
using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class ModelTests
    {
        [Fact]
        public void DesignLoadsAreMadePerLoadCaseAndMakeACombinationStaticOnlyWhenAllAreStatic()
        {
            // GetMany makes one design load per case, in the order given, each with the bending
            // moment factor 0.8, a shear force factor of 1.0 and the hogging shape.
            var loads = DesignLoad.GetMany(new[] { HSRLoadCaseEnum.Static, HSRLoadCaseEnum.HSM_1 }, HSRHogSagEnum.Hog, 0.8).ToList();
            Assert.Equal(new[] { HSRLoadCaseEnum.Static, HSRLoadCaseEnum.HSM_1 }, loads.Select(l => l.LoadCase).ToArray());
            Assert.All(loads, l => Assert.Equal((0.8, 1.0, HSRHogSagEnum.Hog), (l.BendingMomentFactor, l.ShearForceFactor, l.BendingMomentShape)));

            var combination = new LoadCombinationForMpv();
            // A combination with no loads counts as static.
            Assert.True(combination.IsStatic());
            combination.DesignLoads.AddRange(loads);
            // One dynamic load, HSM_1, is enough to make the combination not static.
            Assert.False(combination.IsStatic());
        }

        [Fact]
        public void CurveTypeAndHeightEditedInTheGridReachTheCurvePoints()
        {
            var ds = new HullGeometryDS();
            var curve = ds.CHullGeometryCurve.NewCHullGeometryCurveRow();
            ds.CHullGeometryCurve.AddCHullGeometryCurveRow(curve);
            curve.mType = (int)HullGeometryCurveTypeEnum.Waterline;
            curve.mZ = 4000;
            var point = ds.CHullGeometryCurvePoint.NewCHullGeometryCurvePointRow();
            ds.CHullGeometryCurvePoint.AddCHullGeometryCurvePointRow(point);
            point.CCurve_Id = curve.CCurve_Id;
            point.mZ = 4000;
            point.mParentCurveType = (int)HullGeometryCurveTypeEnum.Waterline;
            var manager = new HullGeometryCurveDataTableUpdateManager(ds.CHullGeometryCurve);

            curve.mZ = 6000;
            // With non-null lists the change isn't copied to the points. With null lists the new
            // height 6000 reaches them.
            manager.AttributeValueChanged(curve, "mZ", new ArrayList(), new ArrayList());
            Assert.Equal(4000, point.mZ);
            manager.AttributeValueChanged(curve, "mZ", null, null);
            Assert.Equal(6000, point.mZ);

            curve.mType = (int)HullGeometryCurveTypeEnum.DeckCorner;
            manager.AttributeValueChanged(curve, "mType", null, null);
            // A type change is copied into each point's mParentCurveType.
            Assert.Equal((int)HullGeometryCurveTypeEnum.DeckCorner, point.mParentCurveType);
        }
    }
}
