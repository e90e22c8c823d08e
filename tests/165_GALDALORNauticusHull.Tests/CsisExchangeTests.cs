/*
 * These tests convert ship data between the CSIS datasets and the HMX exchange classes, in both
 * directions: frame tables, compartments, load conditions and material limits. Rv5Ship and Hold
 * build a shared fixture that the hull model file tests also reuse. An import is checked by
 * reading the dataset rows it fills, and an export is checked by converting those rows back.
 * Import requires an empty target: a second import of compartments or loads throws.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Obrezo.Hull.CrossSection;
using Xunit;
using CompartmentType = GALDALOR.Nauticus.Hull.ExportImportHMX.CompartmentType;

namespace GALDALORNauticusHull.Tests
{
    public class CsisExchangeTests
    {
        // An RV5 ship (rule category 60) with a frame table: frame 0 at the AP, 800 mm up to frame 10, then 700 mm.
        internal static CsisShip Rv5Ship(string id)
        {
            var ship = new CsisShip(id);
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = 60;
            // Each spacing entry applies from its FrameNo onward. Frame 12 therefore lies at 10 ×
            // 800 + 2 × 700 = 9400 mm from the AP.
            ship.FrameTable.FromHMX(new HullModelFrameTable
            {
                FrameRef = HullModelFrameTableFrameRef.AP,
                FrameOffset = 0,
                Spacing = new[] { new HullModelFrameTableSpacing { FrameNo = "0", Spacing = 0.8m }, new HullModelFrameTableSpacing { FrameNo = "10", Spacing = 0.7m } }
            });
            return ship;
        }

        /// <summary>
        /// Builds a dry bulk hold with id H1 whose bounding box runs from X 8000 mm (frame 10) to
        /// 9400 mm (frame 12) under the Rv5Ship frame table. Later asserts depend on these numbers.
        /// </summary>
        internal static CompAndLoadsDS.CCompartment Hold(CsisShip ship)
        {
            CompAndLoadsDS.CCompartment hold = CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, "Hold 1");
            hold.mId = "H1";
            // Index 0 relies on NewCompartment having created the attribute, bounding box and
            // geometry child rows.
            CompAndLoadsDS.CCompAttr attr = hold.GetCCompAttrRows()[0];
            attr.mCSRCompartmentType = (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold;
            attr.mHeatingCoil = false;
            attr.mPressureValveFitted = true;
            CompAndLoadsDS.CBoundingBox box = hold.GetCBoundingBoxRows()[0];
            box.mBBoxMinX = 8000; box.mBBoxMaxX = 9400; box.mBBoxMinY = 0; box.mBBoxMaxY = 10000; box.mBBoxMinZ = 1500; box.mBBoxMaxZ = 20000;
            CompAndLoadsDS.CCompGeometryAttr geo = hold.GetCCompGeometryAttrRows()[0];
            geo.mUseMaxPointHeel = true;
            geo.mMaxPointInHeelAft_X = 8000; geo.mMaxPointInHeelPort_Y = 9000; geo.mMaxPointInHeelPort_Z = 19000; geo.mMaxPointInHeelSB_Y = -9000; geo.mMaxPointInHeelSB_Z = 19000;
            return hold;
        }

        [Fact]
        public void FrameTableSignFollowsReferenceEndAndNumberingDirection()
        {
            CsisShip ship = Rv5Ship("V1");
            Assert.Equal(9400.0, ship.FrameTable.CFrametable.GetPosOfFrameNo("12"), 6);

            HullModelFrameTable ft = ship.FrameTable.ToHMX();
            Assert.Equal(HullModelFrameTableFrameRef.AP, ft.FrameRef);
            Assert.Equal(new[] { 0.8m, 0.7m }, ft.Spacing.Select(s => s.Spacing));

            // Fore and aft references store the offset with opposite signs: FP with offset -3 is
            // held as mFrame0Fwd with offset 3, and export gives -3 again.
            ship.FrameTable.FromHMX(new HullModelFrameTable { FrameRef = HullModelFrameTableFrameRef.FP, FrameOffset = -3 });
            Assert.False(ship.FrameTable.CFrametable.mFrame0AP);
            Assert.True(ship.FrameTable.CFrametable.mFrame0Fwd);
            Assert.Equal(3.0, ship.FrameTable.CFrametable.mFrame0Offset);
            // The new table has no spacing, so the two rows from Rv5Ship must be gone and not
            // merged.
            Assert.Empty(ship.FrameTable.CFrametable.GetCFrameSectionRows());
            Assert.Equal(-3.0, ship.FrameTable.ToHMX().FrameOffset);
        }

        [Fact]
        public void CompartmentsExportAndImportIntoAnEmptyShipOnly()
        {
            CsisShip source = Rv5Ship("V1");
            Hold(source);

            Compartment x = Assert.Single(source.CompAndLoads.ToHMXCompartments(source));
            Assert.Equal("H1", x.Id);
            Assert.Equal(CompartmentType.DryBulkCargoHold, x.Type);
            // PortY comes from mMaxPointInHeelPort_Y, which the hold set at its aft end.
            Assert.Equal(9000, x.Geometry.HighestPointsInHeel.AftEnd.PortY);
            Assert.IsType<RV5_CompartmentData>(x.Item);

            CsisShip target = Rv5Ship("V2");
            new[] { x }.ToCsis(target);

            CompAndLoadsDS.CCompartment comp = CompartmentsDSF.GetCompartmentById(target.CompAndLoads.DataSet, "H1");
            Assert.Equal("Hold 1", comp.mName);
            // mBulkCargo and mWaterBallast are not copied; import derives them from the
            // DryBulkCargoHold type.
            Assert.True(comp.GetCCompAttrRows()[0].mBulkCargo);
            Assert.False(comp.GetCCompAttrRows()[0].mWaterBallast);
            Assert.Equal(9400.0, comp.GetCBoundingBoxRows()[0].mBBoxMaxX);
            Assert.True(comp.GetCCompGeometryAttrRows()[0].mUseMaxPointHeel);
            // The forward frame name is found from MaxX 9400 through the target's own frame table,
            // which is the same as the source's, giving frame 12.
            Assert.Equal("#12", comp.GetCMOLocationRows()[0].mFrameNoFwdEnd);
            // The target now has compartments, so the same import is refused with a plain
            // Exception.
            Assert.Equal("Compartments already defined.", Assert.Throws<Exception>(() => new[] { x }.ToCsis(target)).Message);
        }

        [Fact]
        public void LoadConditionsImportWithRuleSetCodesAndExportWithCompartmentIds()
        {
            CsisShip ship = Rv5Ship("V1");
            Hold(ship);
            var condition = new HullModelLoadCondition
            {
                Name = "Heavy", ConditionType = HullModelLoadConditionConditionType.Prescriptive, LoadingType = HullModelLoadConditionLoadingType.FullLoad,
                Draught = 12, FillingOfHolds = HullModelLoadConditionFillingOfHolds.Partlyfilled, FillingOfHoldsSpecified = true,
                CompLoad = new[] { new CompLoad { CompId = "H1", Item = new CompLoadHBulkEmptyHolds { Density = 3.0, BulkCargoMass = 5000, FillingHeight = 12000 } } }
            };

            new[] { condition }.ToCsis(ship);

            CompAndLoadsDS.CLoadCondition lc = ship.CompAndLoads.DataSet.CLoadConditionTable[0];
            // The CSIS rows store integer codes. These expected values fix the mapping from the
            // enum members and values given above, so any change to the code tables shows up here.
            Assert.Equal(27, lc.mType);
            Assert.Equal(1, lc.mLoadingType);
            // The single Draught of 12 is stored as the aft draught.
            Assert.Equal(12.0, lc.mTAft);
            Assert.Equal(2, lc.mDensityType);
            CompAndLoadsDS.CCompLoadAttr attr = lc.GetCCompLoadRows()[0].GetCCompLoadAttrRows()[0];
            Assert.Equal(8, attr.mCompLoadType);
            Assert.Equal(5000.0, attr.mBulkCargoMass);
            // FillingHeight is stored as the filling height to the top of the hatch.
            Assert.Equal(12000.0, attr.mFillingHeightTopOfHatch);

            HullModelLoadCondition back = Assert.Single(ship.CompAndLoads.ToHMXLoads(ship));
            Assert.Equal(HullModelLoadConditionConditionType.Prescriptive, back.ConditionType);
            Assert.Equal(HullModelLoadConditionLoadingType.FullLoad, back.LoadingType);
            CompLoad load = Assert.Single(back.CompLoad);
            Assert.Equal("H1", load.CompId);
            // On export Info carries the compartment name looked up from CompId.
            Assert.Equal("Hold 1", load.Info);
            Assert.Equal(5000.0, Assert.IsType<CompLoadHBulkEmptyHolds>(load.Item).BulkCargoMass);
            Assert.Equal("Loads already defined.", Assert.Throws<Exception>(() => new[] { condition }.ToCsis(ship)).Message);
        }

        [Fact]
        public void ConditionTypeNeedsACsrhOrRv5Ship()
        {
            var ship = new CsisShip("V1");
            // Rule category 1, unlike the 60 set by Rv5Ship, is one the ConditionType conversion
            // does not handle.
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = 1;
            var condition = new HullModelLoadCondition { Name = "C", ConditionType = HullModelLoadConditionConditionType.Fatigue };

            Assert.Throws<NotImplementedException>(() => new[] { condition }.ToCsis(ship));
        }

        [Fact]
        public void MaterialLimitsSwitchBetweenPartialAndEntireHighStrengthShip()
        {
            var ship = new CsisShip("V1");
            ShipDataDS.CVesselMaterialAttr mat = ship.ShipData.CVesselMaterialAttr;

            // Only LimHS_From is given, so the ship is treated as partly high strength, with no
            // aft frame limit. SigmaFDeck is passed but must leave mSigmaFDeck at 0.
            mat.FromHMX(new MaterialDataDataType { E = 206000, ESpecified = true, SigmaFDeck = 355, LimHS_From = "40" });
            Assert.Equal(206000.0, mat.mE);
            Assert.Equal(0.0, mat.mSigmaFDeck);
            Assert.False(mat.mEntireShipHS);
            Assert.Equal("", mat.mFrameEndHS);

            MaterialDataDataType x = mat.ToHMX();
            Assert.Equal("40", x.LimHS_From);
            Assert.Null(x.LimHS_To);

            // With no limits at all the whole ship is high strength, and export writes no limits.
            mat.FromHMX(new MaterialDataDataType());
            Assert.True(mat.mEntireShipHS);
            Assert.Null(mat.ToHMX().LimHS_From);
        }
    }
}
