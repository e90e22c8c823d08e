/*
 * These tests save a complete hull model to an HMX file and read it back. They then import it as a
 * new vessel and check that ship data, compartments, loads and cross sections all arrive. They
 * also check how a typical transverse bulkhead is registered and what CSR-H ship data exports.
 * ShipWithData builds on CsisExchangeTests.Rv5Ship and Hold, and the cross section comes from
 * Section2dlxTests.Bottom. The file test registers a folder for vessel V2 and deletes its file in
 * finally blocks, so no state leaks between tests.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Obrezo.Hull.CrossSection;
using Xunit;

namespace GALDALORNauticusHull.Tests
{
    public class HullModelFileTests
    {
        // An RV5 ship whose principal, ship and material data are all set (zero where not given).
        private static CsisShip ShipWithData()
        {
            CsisShip ship = CsisExchangeTests.Rv5Ship("V1");
            // Activator.CreateInstance on a value type gives its default, 0 or false, so no value
            // column stays null. Auto-increment columns are skipped because the table generates
            // them.
            foreach (System.Data.DataRow row in new System.Data.DataRow[] { ship.ShipData.CVesselPrincipleDataAttr, ship.ShipData.CVesselShipDataAttr, ship.ShipData.CVesselMaterialAttr })
                foreach (System.Data.DataColumn c in row.Table.Columns)
                    if (row.IsNull(c) && c.DataType.IsValueType && !c.AutoIncrement)
                        row[c] = Activator.CreateInstance(c.DataType);
            ship.ShipData.CVesselPrincipleDataAttr.mRuleEdition = 202107;
            // The same 250000 comes back as mLpp after import and as Lbp in the CSR-H export
            // below.
            ship.ShipData.CVesselPrincipleDataAttr.mLpp = 250000;
            return ship;
        }

        [Fact]
        public void SavedHullModelIsReadAndImportedAsANewVessel()
        {
            CsisShip ship = ShipWithData();
            CsisExchangeTests.Hold(ship);
            new[] { new HullModelLoadCondition { Name = "Heavy", ConditionType = HullModelLoadConditionConditionType.Flooding,
                CompLoad = new[] { new CompLoad { CompId = "H1", Item = new CompLoadHBulkEmptyHolds { BulkCargoMass = 5000 } } } } }.ToCsis(ship);
            var csc = new CrossSectionComponent { Ship = ship };
            var cs = new MCrossSection();
            // The section brings frames 80 to 90 and one Bottom panel. The extra extent repeats
            // that range on the cross section model.
            Converter2DLX.ConvertFrom2dlxObject(Section2dlxTests.Bottom(), cs);
            cs.Extents.Add(new MExtent { FromFrameNo = "80", ToFrameNo = "90" });
            var extent = new MCrossSectionExtent();
            extent.CrossSections.Add(cs);
            csc.CrossSectionExtents.Add(extent);

            // The random name keeps parallel runs apart. The extensionless path serves as V2's
            // vessel folder and the same path plus ".hmx" as the file.
            string dir = Path.Combine(Path.GetTempPath(), "hmx165_" + Guid.NewGuid().ToString("N"));
            string file = dir + ".hmx";
            try
            {
                csc.SaveHMX(file);
                HullModel hmx = CrossSectionComponentExtensions.ReadHMX(file);
                Assert.Equal("V1", hmx.ShipData.VesselId);
                Assert.Equal(RuleSet.RV5, Assert.IsType<RV5Type>(hmx.ShipData.Item).ApplicableRules.RuleSet);
                Assert.Equal("80", Assert.Single(hmx.CrossSections).POSITION.FromFrame);

                // Import of V2 needs its vessel folder registered first. The finally block removes
                // it again.
                HullPath.SpecialVesselFolder_Add("V2", dir);
                CrossSectionComponent imported = ConvertHMX.MakeHullModelFromHMX(hmx, "V2");

                Assert.True(imported.Ship.ShipData.IsGALRETO());
                Assert.Equal(250000.0, imported.Ship.ShipData.CVesselPrincipleDataAttr.mLpp);
                Assert.Equal("H1", imported.Ship.CompAndLoads.DataSet.CCompartmentTable[0].mId);
                MCrossSectionExtent ext = Assert.Single(imported.CrossSectionExtents);
                Assert.Equal("CrossSection1", ext.ScriptId);
                Assert.Equal("Bottom", Assert.Single(Assert.Single(ext.CrossSections).Panels).Name);
                // The extent's FromFrame 80 becomes a transverse bulkhead position.
                Assert.Equal("80", imported.Ship.ShipData.DataSet.CTransBulkPositions[0].mPos);
                Assert.Equal(8, imported.Ship.CompAndLoads.DataSet.CCompLoadAttrTable[0].mCompLoadType);
                Assert.Contains("<HBulkEmptyHolds", File.ReadAllText(file));
            }
            finally
            {
                HullPath.SpecialVesselFolder_Remove("V2");
                // File.Delete does not throw when the file was never written.
                File.Delete(file);
            }
        }

        [Fact]
        public void TypicalBulkheadIsRegisteredAtItsPositionAndLinkedToTheExtent()
        {
            var csc = new CrossSectionComponent { Ship = CsisExchangeTests.Rv5Ship("V1") };

            // The bulkhead is built at frame 12, and its position row points to the cross section
            // script id "Extent1".
            MCrossSection bhd = ConvertHMX.MakeOneTypTransBhd(csc, 1, Section2dlxTests.Bottom(), "12", "Extent1");

            ShipDataDS.CTransBulkPositionsRow pos = csc.Ship.ShipData.DataSet.CTransBulkPositions[0];
            Assert.Equal("12", pos.mPos);
            Assert.Equal("Extent1", pos.mCrossSectionScriptID);
            Assert.Equal(bhd.ScriptId, pos.mTypTransStruct);
            // The script id is derived from the position, so frame 12 gives a name starting with
            // TypCorrBulk12.
            Assert.StartsWith("TypCorrBulk12", bhd.ScriptId);
            Assert.True(bhd.IsMirrored);
            Assert.True(Assert.Single(csc.TransBulkheadExtents).IsTransverseBulkhead);
        }

        [Fact]
        public void CsrhShipDataExportsItsTankNotationAndRefusesOtherShipTypes()
        {
            CsisShip ship = ShipWithData();
            // Rule category 50 with a chemicals and oil tanker notation gives a CSR-H tanker.
            ship.ShipData.CVesselClassNotationsAttr.mRuleCategory = 50;
            ship.ShipData.CVesselClassNotationsAttr.mTanker = (int)Tankers.Types.ChemicalsAndOil;
            var csc = new CrossSectionComponent { Ship = ship };

            HullModel hmx = ConvertHMX.ConvertToHMXObject(csc);

            Assert.Equal(VesselType.Tanker, hmx.ShipData.ShipType);
            CSRHType csrh = Assert.IsType<CSRHType>(hmx.ShipData.Item);
            Assert.Equal(RuleSet.CSRHarmonized, csrh.ApplicableRules.RuleSet);
            Assert.Equal(TankNotation.chemicalsandoil, Assert.IsType<TankOptionsType>(csrh.ApplicableRules.Item).Notation);
            Assert.Equal(250000.0, csrh.MainDimensions.Lbp);

            ship.ShipData.CVesselClassNotationsAttr.mTanker = 0;
            // With mTanker 0 the ship is neither a tanker nor a bulk carrier, so export throws.
            Assert.Equal("CSR-H ship must be tanker or bulk carrier.", Assert.Throws<Exception>(() => ConvertHMX.ConvertToHMXObject(csc)).Message);
        }
    }
}
